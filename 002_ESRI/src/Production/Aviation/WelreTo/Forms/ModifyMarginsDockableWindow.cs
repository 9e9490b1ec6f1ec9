/*
 * Hosts ModifyMarginsControl as a dockable window of the desktop application, and adds or removes
 * the class in the dockable-window component category when it is registered or unregistered for
 * COM. One control is created with the window definition. The host reads ChildHWND to embed it,
 * calls OnCreate with the application hook to initialize it and OnDestroy to dispose it. UserData
 * hands the same instance to code that finds the window.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.Forms
{
    /// <summary>
    /// The annotation margins window that ModifyMarginsCommand toggles: it lists the annotation
    /// classes of the focus map with the selected annotations of each, and sets the margins of a
    /// whole class or of single annotations.
    /// </summary>
    [ComVisible(true)]
    [Guid("E2B00ADB-AE46-4802-82B5-41749A09525F")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ModifyMarginsDockableWindow")]
    public sealed class ModifyMarginsDockableWindow : IDockableWindowDef
    {
        #region COM Registration Function(s)

        [ComRegisterFunction()]
        [ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            // The key is the class's CLSID path; the doubled braces make Format write literal
            // braces around the GUID.
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            MxDockableWindows.Register(regKey);
        }

        [ComUnregisterFunction()]
        [ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            MxDockableWindows.Unregister(regKey);
        }

        #endregion

        private ModifyMarginsControl m_oControl = new ModifyMarginsControl();

        #region IDockableWindowDef Members

        public int ChildHWND
        {
            // Reading Handle creates the control's native window if it does not exist yet, and the
            // handle is narrowed to the int the interface requires.
            get { return m_oControl.Handle.ToInt32(); }
        }

        public void OnCreate(object hook)
        {
            try
            {
                // The hook is cast with as, so a hook that is not an IApplication reaches
                // Initialize as null.
                m_oControl.Initialize(hook as IApplication);
            }
            catch (Exception ex)
            {
                // Exceptions go to the shared handler with this namespace as their source and are
                // not rethrown.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public void OnDestroy()
        {
            m_oControl.Dispose();
        }

        public string Caption
        {
            get { return Properties.Resources.ModifyMargins; }
        }

        public string Name
        {
            // Code that looks this window up by name must build the same string.
            get { return Constants.BELVEDORCategory + "_ModifyMarginsWindow"; }
        }

        /// <summary>
        /// The control inside the window.
        /// </summary>
        public object UserData
        {
            get { return m_oControl; }
        }

        #endregion
    }
}
