// Stand-in for the host's name objects (geodatabase): a workspace name or a dataset name of a GdbStore
// (IName, IDatasetName, IFeatureClassName, IWorkspaceName); Open() opens what it names.
using System;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbName : IName, IDatasetName, IFeatureClassName, IWorkspaceName, IFeatureDatasetName, IRelationshipClassName, IPersistStream,
        IWorkspaceName2
    {
        private GdbWorkspace m_workspace;
        private string m_name;
        private esriDatasetType m_type;
        private bool m_isWorkspace;
        private string m_pathName;
        private string m_progID;
        private IPropertySet m_connection;
        private esriFeatureType m_featureType = esriFeatureType.esriFTSimple;
        private esriGeometryType m_shapeType;
        private string m_shapeFieldName;
        private IDatasetName m_featureDatasetName;

        /// <summary>The name of a dataset of a workspace.</summary>
        public GdbName(GdbWorkspace workspace, string name, esriDatasetType type)
        {
            m_workspace = workspace;
            m_name = name;
            m_type = type;
            GdbClassDef def = type == esriDatasetType.esriDTFeatureClass && workspace != null ? workspace.Store.FindClass(name) : null;
            if (def != null)
            {
                m_featureType = def.FeatureType;
                m_shapeType = def.ShapeType;
                m_shapeFieldName = def.ShapeFieldName;
                if (!string.IsNullOrEmpty(def.DatasetName)) m_featureDatasetName = new GdbName(workspace, def.DatasetName, esriDatasetType.esriDTFeatureDataset);
            }
        }

        /// <summary>The name of a workspace (a store file).</summary>
        public GdbName(GdbWorkspace workspace)
        {
            m_workspace = workspace;
            m_isWorkspace = true;
            m_pathName = workspace.PathName;
            m_name = workspace.PathName;
        }

        /// <summary>The name of a workspace not opened yet.</summary>
        public GdbName(string pathName, string progID)
        {
            m_isWorkspace = true;
            m_pathName = pathName;
            m_name = pathName;
            m_progID = progID;
        }

        /// <summary>A name to be read back from a stream.</summary>
        public GdbName() : this("", null)
        {
        }

        // A name persists as what it names: a workspace by its path and factory, a dataset by its
        // workspace's path and factory, its name and type (the workspace is opened again on loading).
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void IsDirty() { }
        /// <summary>
        /// The size is always reported as zero, while IPersistStream.GetSizeMax is meant to give an
        /// upper bound on the bytes Save writes.
        /// </summary>
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }

        public void Save(IStream pstm, int fClearDirty)
        {
            // Save and Load reach the bytes through MemoryBlobStreamClass.Stream, so they accept
            // only that stream class and throw InvalidCastException for any other IStream, which
            // the host's names accept.
            System.IO.BinaryWriter w = new System.IO.BinaryWriter(((MemoryBlobStreamClass)pstm).Stream);
            w.Write(m_isWorkspace);
            w.Write((m_isWorkspace ? m_pathName : m_workspace.PathName) ?? "");
            w.Write(WorkspaceFactoryProgID ?? "");
            w.Write(m_name ?? "");
            w.Write((int)m_type);
        }

        public void Load(IStream pstm)
        {
            System.IO.BinaryReader r = new System.IO.BinaryReader(((MemoryBlobStreamClass)pstm).Stream);
            m_isWorkspace = r.ReadBoolean();
            m_pathName = r.ReadString();
            string progID = r.ReadString();
            m_progID = progID == "" ? null : progID;
            string name = r.ReadString();
            m_type = (esriDatasetType)r.ReadInt32();
            m_name = m_isWorkspace ? m_pathName : name;
            if (!m_isWorkspace)
                m_workspace = (GdbWorkspace)new GdbName(m_pathName, m_progID).Open();
        }

        public string NameString
        {
            get { return m_isWorkspace ? m_pathName : m_name; }
            set { m_name = value; }
        }

        public object Open()
        {
            if (m_isWorkspace)
            {
                if (m_workspace != null) return m_workspace;
                return WorkspaceFactory.OpenFromFile(m_pathName, 0);
            }
            return m_workspace.OpenDataset(m_name, m_type);
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public esriDatasetType Type { get { return m_type; } }

        public string Category
        {
            get { return m_type == esriDatasetType.esriDTFeatureClass ? "Feature Class" : m_type == esriDatasetType.esriDTFeatureDataset ? "Feature Dataset" : m_type == esriDatasetType.esriDTRelationshipClass ? "Relationship Class" : "Table"; }
        }

        public IWorkspaceName WorkspaceName
        {
            get { return m_isWorkspace ? this : m_workspace != null ? new GdbName(m_workspace) : null; }
            set
            {
                GdbName n = value as GdbName;
                if (n != null && n.m_workspace != null) m_workspace = n.m_workspace;
                else if (value != null) m_workspace = (GdbWorkspace)((IName)value).Open();
            }
        }

        public IEnumDatasetName SubsetNames
        {
            get
            {
                if (m_type != esriDatasetType.esriDTFeatureDataset || m_workspace == null) return new GdbEnum(new object[0]);
                return m_workspace.SubsetNames(m_name);
            }
        }

        public IEnumDatasetName FeatureClassNames
        {
            get
            {
                if (m_type != esriDatasetType.esriDTFeatureDataset || m_workspace == null) return new GdbEnum(new object[0]);
                return new GdbEnum(m_workspace.SubsetsOf(m_name).Where(d => d.Type == esriDatasetType.esriDTFeatureClass).Select(d => (object)new GdbName(m_workspace, d.Name, d.Type)));
            }
        }

        public bool IsAttributed
        {
            get
            {
                GdbRelDef r = m_workspace != null ? m_workspace.Store.FindRelationship(m_name) : null;
                return r != null && r.IsAttributed;
            }
        }

        public esriFeatureType FeatureType
        {
            get { return m_featureType; }
            set { m_featureType = value; }
        }

        public esriGeometryType ShapeType
        {
            get { return m_shapeType; }
            set { m_shapeType = value; }
        }

        public string ShapeFieldName
        {
            get { return m_shapeFieldName; }
            set { m_shapeFieldName = value; }
        }

        public IDatasetName FeatureDatasetName
        {
            get { return m_featureDatasetName; }
            set { m_featureDatasetName = value; }
        }

        /// <summary>IWorkspaceName2: the connection string of a workspace name, "DATABASE=" and its path.</summary>
        public string ConnectionString
        {
            get { return "DATABASE=" + PathName; }
        }

        public string PathName
        {
            get { return m_pathName; }
            set { m_pathName = value; m_name = value; }
        }

        public string WorkspaceFactoryProgID
        {
            get { return m_progID ?? (m_workspace != null ? GdbWorkspaceFactory.ProgIDOf(m_workspace.Store.Kind) : null); }
            set { m_progID = value; }
        }

        public IPropertySet ConnectionProperties
        {
            get { return m_connection ?? (m_workspace != null ? m_workspace.ConnectionProperties : null); }
            set { m_connection = value; }
        }

        esriWorkspaceType IWorkspaceName.Type
        {
            get { return m_workspace != null ? m_workspace.Type : WorkspaceFactory.WorkspaceType; }
        }

        public IWorkspaceFactory WorkspaceFactory
        {
            get
            {
                if (m_workspace != null) return GdbWorkspaceFactory.ForKind(m_workspace.Store.Kind);
                return GdbWorkspaceFactory.ForProgID(m_progID, m_pathName);
            }
        }
    }
}
