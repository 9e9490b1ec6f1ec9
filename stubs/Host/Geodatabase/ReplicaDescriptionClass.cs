// Stand-in for the host's ReplicaDescription coclass (geodatabase): the tables of a data extraction, the
// target workspace, and each table's filter (definition query, query geometry).
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("83ABCE6C-F072-4280-A176-2A093C78E42E")]
    public class ReplicaDescriptionClass : IReplicaDescription, IReplicaFilterDescriptionEdit
    {
        private readonly List<IName> m_tables = new List<IName>();
        private readonly List<bool> m_usesDefQuery = new List<bool>();
        private readonly List<string> m_defQuery = new List<string>();
        private readonly List<bool> m_usesGeometry = new List<bool>();
        private readonly List<esriRowsType> m_rowsType = new List<esriRowsType>();

        public IWorkspaceName TargetWorkspaceName { get; private set; }

        /// <summary>
        /// This stub never reads ExtractionType, while the host's replica description records the
        /// kind of data extraction it is given.
        /// </summary>
        public void Init(IEnumName SourceNames, IWorkspaceName TargetWorkspaceName, bool UseQueryGeometry, esriDataExtractionType ExtractionType)
        {
            this.TargetWorkspaceName = TargetWorkspaceName;
            m_tables.Clear();
            SourceNames.Reset();
            for (IName n = SourceNames.Next(); n != null; n = SourceNames.Next())
            {
                m_tables.Add(n);
                m_usesDefQuery.Add(false);
                m_defQuery.Add("");
                m_usesGeometry.Add(UseQueryGeometry);
                m_rowsType.Add(esriRowsType.esriRowsTypeFilter);
            }
        }

        public esriReplicaModelType ReplicaModelType { get; set; }
        public int TableNameCount { get { return m_tables.Count; } }
        public IName get_TableName(int Index) { return m_tables[Index]; }

        public IGeometry Geometry { get; set; }
        public esriSpatialRelEnum SpatialRelation { get; set; }
        public bool get_TableUsesDefQuery(int Index) { return m_usesDefQuery[Index]; }
        public void set_TableUsesDefQuery(int Index, bool Value) { m_usesDefQuery[Index] = Value; }
        public string get_TableDefQuery(int Index) { return m_defQuery[Index]; }
        public void set_TableDefQuery(int Index, string Value) { m_defQuery[Index] = Value; }
        public bool get_TableUsesQueryGeometry(int Index) { return m_usesGeometry[Index]; }
        public void set_TableUsesQueryGeometry(int Index, bool Value) { m_usesGeometry[Index] = Value; }
        public esriRowsType get_RowsType(int Index) { return m_rowsType[Index]; }
        public void set_RowsType(int Index, esriRowsType Value) { m_rowsType[Index] = Value; }
    }
}
