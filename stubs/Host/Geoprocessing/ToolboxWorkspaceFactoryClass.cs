// Stand-in for the host's ToolboxWorkspaceFactory coclass (geoprocessing): opens a folder of toolbox files as a
// toolbox workspace (ToolboxWorkspaceClass); a toolbox is the file "<name>.tbx" in it (see ToolboxClass).
using System;
using System.IO;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("50B2B12C-1C8D-4207-9D7E-AD7946116B39")]
    public class ToolboxWorkspaceFactoryClass : IWorkspaceFactory
    {
        public IWorkspace OpenFromFile(string fileName, int hWnd)
        {
            if (string.IsNullOrEmpty(fileName) || !Directory.Exists(fileName))
                throw new COMException("No toolbox folder: " + fileName, unchecked((int)0x80040228));
            return new ToolboxWorkspaceClass(fileName, this);
        }

        public IWorkspace Open(IPropertySet ConnectionProperties, int hWnd)
        {
            return OpenFromFile(Convert.ToString(ConnectionProperties.GetProperty("DATABASE")), hWnd);
        }

        public IWorkspaceName Create(string parentDirectory, string Name, IPropertySet ConnectionProperties, int hWnd)
        {
            throw new COMException("Toolbox workspaces are folders; none is created here.", unchecked((int)0x80004001));
        }

        public bool IsWorkspace(string fileName)
        {
            return !string.IsNullOrEmpty(fileName) && Directory.Exists(fileName);
        }

        public UID GetClassID()
        {
            UID uid = new UIDClass();
            uid.Value = GetType().GUID.ToString("B").ToUpperInvariant();
            return uid;
        }

        public string get_WorkspaceDescription(bool plural)
        {
            return plural ? "Toolbox Workspaces" : "Toolbox Workspace";
        }

        public esriWorkspaceType WorkspaceType { get { return esriWorkspaceType.esriFileSystemWorkspace; } }

        public IPropertySet ReadConnectionPropertiesFromFile(string fileName)
        {
            PropertySetClass ps = new PropertySetClass();
            ps.SetProperty("DATABASE", fileName);
            return ps;
        }
    }
}
