// Stand-in for the desktop host application (framework): the one application object of the process, with
// its map document, status bar, extensions, dockable windows, command bars and current tool. Components
// are found by CLSID or ProgID among the loaded assemblies (ESRI.ArcGIS.ADF.ComponentRegistry), as the
// host finds registered COM classes. The host example creates it.
//
//     ApplicationClass app = new ApplicationClass("x.mxd");      // becomes ApplicationClass.Current (AppRef)
//     app.AddExtension(new EditorClass());                       // Startup(app) is called
//     IDockableWindow w = app.GetDockableWindow(uid);            // created from a registered IDockableWindowDef
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Framework
{
    [System.Runtime.InteropServices.Guid("0AEAACF5-BB9B-44F9-A4D2-2D29EB38B6B3")]
    public class ApplicationClass : IApplication, IMxApplication, IDockableWindowManager, IObjectFactory, IExtensionManager, AppRef
    {
        private readonly List<IExtension> m_extensions = new List<IExtension>();
        private readonly Dictionary<string, DockableWindowClass> m_windows = new Dictionary<string, DockableWindowClass>(StringComparer.OrdinalIgnoreCase);
        private readonly StatusBarClass m_statusBar = new StatusBarClass();
        private MxDocumentClass m_document;

        public static IApplication Current { get; internal set; }

        public ApplicationClass() : this("Untitled") { }

        public ApplicationClass(string documentTitle)
        {
            Current = this;
            CommandBars = new CommandBarsClass(this);
            m_document = new MxDocumentClass(this, documentTitle);
        }

        public IDocument Document { get { return m_document; } }
        public IStatusBar StatusBar { get { return m_statusBar; } }
        public int hWnd { get { return 0; } }
        public string Caption { get { return m_document.Title + " - Map"; } }
        public string Name { get { return "Map"; } }
        public ICommandItem CurrentTool { get; set; }
        public CommandBarsClass CommandBars { get; private set; }
        public void RefreshWindow() { }

        public IAppDisplay Display { get { return new AppDisplayClass(m_document); } }
        public ISelectionEnvironment SelectionEnvironment { get; } = new SelectionEnvironmentClass();

        // Extensions
        public IList<IExtension> Extensions { get { return m_extensions; } }

        public void AddExtension(IExtension extension)
        {
            object init = this;
            extension.Startup(ref init);
            m_extensions.Add(extension);
        }

        public IExtension FindExtensionByCLSID(UID extensionCLSID)
        {
            string id = Convert.ToString(extensionCLSID.Value);
            Type wanted = ComponentRegistry.FindType(id);
            foreach (IExtension e in m_extensions)
                if (wanted != null ? wanted.IsInstanceOfType(e) : string.Equals(ComponentRegistry.ProgIdOf(e.GetType()), id, StringComparison.OrdinalIgnoreCase))
                    return e;
            return null;
        }

        public IExtension FindExtensionByName(string extensionName)
        {
            foreach (IExtension e in m_extensions) if (e.Name == extensionName) return e;
            return null;
        }

        /// <summary>IExtensionManager: an extension by its name, or by its CLSID or ProgID (a UID).</summary>
        public IExtension FindExtension(object nameOrID)
        {
            UID uid = nameOrID as UID;
            return uid != null ? FindExtensionByCLSID(uid) : FindExtensionByName(Convert.ToString(nameOrID));
        }

        // Dockable windows: created from a registered IDockableWindowDef the first time they are asked for.
        public IDockableWindow GetDockableWindow(UID guid)
        {
            string id = Convert.ToString(guid.Value);
            DockableWindowClass w;
            if (m_windows.TryGetValue(id, out w)) return w;
            Type t = ComponentRegistry.FindType(id);
            if (t == null || !typeof(IDockableWindowDef).IsAssignableFrom(t)) return null;
            IDockableWindowDef def = (IDockableWindowDef)Activator.CreateInstance(t);
            def.OnCreate(this);
            w = new DockableWindowClass(def, guid);
            m_windows[id] = w;
            return w;
        }

        // IObjectFactory: a class by "{CLSID}" or ProgID, created in the application's process.
        public object Create(string progID) { return ComponentRegistry.CreateInstance(progID); }
    }
}
