// Stand-in for the host's DataExtraction coclass (distributed geodatabase): copies the rows of each table of a
// replica description that meet its filter (definition query; query geometry for feature classes) into the
// table of the same name of the target workspace, and saves the target.
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.GeoDatabaseDistributed
{
    [ComVisible(true), Guid("D6B825C8-84B8-47DE-8D9B-1638D17F524E")]
    public class DataExtractionClass : IDataExtraction
    {
        /// <summary>
        /// ReuseSchema is ignored in this stub, so rows always go into a table of the same name
        /// that must already exist in the target; ArcObjects instead creates the target schema when
        /// ReuseSchema is false.
        /// </summary>
        public void Extract(IReplicaDescription Description, bool ReuseSchema)
        {
            ReplicaDescriptionClass rd = (ReplicaDescriptionClass)Description;
            IWorkspace target = (IWorkspace)((IName)rd.TargetWorkspaceName).Open();
            for (int i = 0; i < rd.TableNameCount; i++)
            {
                ITable source = (ITable)rd.get_TableName(i).Open();
                string name = ((IDataset)source).Name;
                ITable copy = ((IFeatureWorkspace)target).OpenTable(name.Substring(name.LastIndexOf('.') + 1));
                IQueryFilter filter;
                if (rd.get_TableUsesQueryGeometry(i) && rd.Geometry != null && source is IFeatureClass)
                {
                    ISpatialFilter spatial = new SpatialFilterClass();
                    spatial.Geometry = rd.Geometry;
                    spatial.GeometryField = ((IFeatureClass)source).ShapeFieldName;
                    spatial.SpatialRel = rd.SpatialRelation;
                    filter = spatial;
                }
                else filter = new QueryFilterClass();
                if (rd.get_TableUsesDefQuery(i)) filter.WhereClause = rd.get_TableDefQuery(i);

                ICursor rows = source.Search(filter, false);
                for (IRow row = rows.NextRow(); row != null; row = rows.NextRow())
                {
                    IRow added = copy.CreateRow();
                    for (int f = 0; f < added.Fields.FieldCount; f++)
                    {
                        IField field = added.Fields.get_Field(f);
                        int from = row.Fields.FindField(field.Name);
                        if (from < 0 || field.Type == esriFieldType.esriFieldTypeOID || !field.Editable) continue;
                        object value = row.get_Value(from);
                        if (field.Type == esriFieldType.esriFieldTypeGeometry && value is ESRI.ArcGIS.esriSystem.IClone)
                            value = ((ESRI.ArcGIS.esriSystem.IClone)value).Clone();
                        added.set_Value(f, value);
                    }
                    added.Store();
                }
            }
            GdbStore.Save(target);
        }
    }
}
