// Stand-in for the catalog application: the application object catalog commands get, with the
// object selected in the catalog tree (a geodatabase or one of its datasets), its status bar and extensions.
// It has no map document. The host example creates it for a catalog command.
using System.Collections.Generic;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.ArcCatalog
{
    [System.Runtime.InteropServices.Guid("6F0A1C2B-83D4-4E5F-A9B6-2C7D8E9F0A1B")]
    public class GxApplicationClass : IApplication, IGxApplication, IObjectFactory, IExtensionManager
    {
        private readonly List<IExtension> m_extensions = new List<IExtension>();
        private readonly StatusBarClass m_statusBar = new StatusBarClass();

        public GxApplicationClass(IGxObject selected)
        {
            SelectedObject = selected;
            ApplicationClass.Current = this;
        }

        public IGxObject SelectedObject { get; set; }
        public IGxObject Location { get { return SelectedObject == null ? null : SelectedObject.Parent ?? SelectedObject; } }
        public IDocument Document { get { return null; } }
        public IStatusBar StatusBar { get { return m_statusBar; } }
        public int hWnd { get { return 0; } }
        public string Caption { get { return "Catalog"; } }
        public string Name { get { return "Catalog"; } }
        public ICommandItem CurrentTool { get; set; }
        public void RefreshWindow() { }

        public void AddExtension(IExtension extension)
        {
            object init = this;
            extension.Startup(ref init);
            m_extensions.Add(extension);
        }

        public IExtension FindExtensionByCLSID(UID extensionCLSID)
        {
            System.Type wanted = ComponentRegistry.FindType(System.Convert.ToString(extensionCLSID.Value));
            foreach (IExtension e in m_extensions) if (wanted != null && wanted.IsInstanceOfType(e)) return e;
            return null;
        }

        public IExtension FindExtensionByName(string extensionName)
        {
            foreach (IExtension e in m_extensions) if (e.Name == extensionName) return e;
            return null;
        }

        public object Create(string progID) { return ComponentRegistry.CreateInstance(progID); }

        /// <summary>An extension by name, or by the CLSID or ProgID a UID holds.</summary>
        public IExtension FindExtension(object nameOrID)
        {
            IUID uid = nameOrID as IUID;
            if (uid != null) { UID u = new UIDClass(); u.Value = uid.Value; return FindExtensionByCLSID(u); }
            return FindExtensionByName(System.Convert.ToString(nameOrID));
        }
    }
}
