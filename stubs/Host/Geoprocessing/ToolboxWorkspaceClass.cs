// Stand-in for the host's toolbox workspace (geoprocessing): a folder whose "<name>.tbx" files are toolboxes.
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("C458D9CF-72E5-421E-8760-99DC5664A11A")]
    public class ToolboxWorkspaceClass : IWorkspace, IToolboxWorkspace
    {
        private readonly string m_folder;
        private readonly IWorkspaceFactory m_factory;

        public ToolboxWorkspaceClass(string folder, IWorkspaceFactory factory)
        {
            m_folder = folder;
            m_factory = factory;
        }

        /// <summary>The toolbox "<name>.tbx" of the folder; a name without the file raises an error.</summary>
        public IToolbox OpenToolbox(string Name)
        {
            string path = Path.Combine(m_folder, Path.ChangeExtension(Name, "tbx"));
            if (!File.Exists(path))
                throw new COMException("No toolbox " + Name + " in " + m_folder, unchecked((int)0x80040351));
            return new ToolboxClass(path);
        }

        public string PathName { get { return m_folder; } }
        public esriWorkspaceType Type { get { return esriWorkspaceType.esriFileSystemWorkspace; } }
        public IWorkspaceFactory WorkspaceFactory { get { return m_factory; } }

        public IPropertySet ConnectionProperties
        {
            get { return m_factory.ReadConnectionPropertiesFromFile(m_folder); }
        }

        public IEnumDatasetName get_DatasetNames(esriDatasetType DatasetType) { return new GdbEnum(Enumerable.Empty<object>()); }
        public IEnumDataset get_Datasets(esriDatasetType DatasetType) { return new GdbEnum(Enumerable.Empty<object>()); }
        public bool IsDirectory() { return true; }
        public bool Exists() { return Directory.Exists(m_folder); }

        public void ExecuteSQL(string sqlStmt)
        {
            throw new COMException("A toolbox workspace runs no SQL.", unchecked((int)0x80004001));
        }
    }
}
