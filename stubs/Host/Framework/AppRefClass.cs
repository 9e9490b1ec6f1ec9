// Stand-in for the host's AppRef coclass (framework): a reference to the running application
// (ApplicationClass.Current), usable wherever the application is.
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Framework
{
    /// <summary>
    /// Every member forwards to ApplicationClass.Current, which is read again on each call, so it
    /// follows the most recently created application.
    /// </summary>
    [System.Runtime.InteropServices.Guid("2EDFA74B-81E8-4DE0-B359-B57092ECD3C2")]
    public class AppRefClass : IAppRef, AppRef
    {
        private static IApplication App
        {
            get
            {
                if (ApplicationClass.Current == null) throw new System.Runtime.InteropServices.COMException("The application is not running.");
                return ApplicationClass.Current;
            }
        }

        public IDocument Document { get { return App.Document; } }
        public IStatusBar StatusBar { get { return App.StatusBar; } }
        public int hWnd { get { return App.hWnd; } }
        public string Caption { get { return App.Caption; } }
        public string Name { get { return App.Name; } }
        public ICommandItem CurrentTool { get { return App.CurrentTool; } set { App.CurrentTool = value; } }
        public IExtension FindExtensionByCLSID(UID extensionCLSID) { return App.FindExtensionByCLSID(extensionCLSID); }
        public IExtension FindExtensionByName(string extensionName) { return App.FindExtensionByName(extensionName); }
        public void RefreshWindow() { App.RefreshWindow(); }
    }
}
