namespace ESRI.Production.Nautical
{
    using System;
    using System.Runtime.InteropServices;
    using ESRI.ArcGIS.ADF.CATIDs;
    using ESRI.ArcGIS.Editor;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// The nautical edit extension: follows the editor's edit sessions, holding the edited
    /// workspace and its product configuration, hands out the unit converter and rounders of that
    /// workspace's unit conversion and rounding tables, and raises Refresh for the relationship
    /// views. Silence and Wake suspend and resume its work while other tools edit in bulk.
    /// </summary>
    [ComSourceInterfaces("ESRI.Production.Nautical.IRelationshipEvents\0\0"), Guid("F8E2B692-1144-457B-BFB7-A6B23605F351"), ClassInterface(ClassInterfaceType.None), ProgId("ESRI.Production.Nautical.EditExtension")]
    public class EditExtensionClass : EditExtension, IEditExtension, IRelationshipEvents_Event, INauticalExtension, IExtension
    {
        private IApplication m_ipApplication;
        private IEditor m_ipEditor;
        private bool m_bSilent;

        public event IRelationshipEvents_RefreshEventHandler Refresh;

        [ComRegisterFunction, ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            MxExtension.Register(string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID));
        }

        [ComUnregisterFunction, ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            MxExtension.Unregister(string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID));
        }

        public string Name
        {
            get { return Constants.HC_EXTENSION_NAUTICAL_EDIT; }
        }

        /// <summary>
        /// Starts following the editor of the application it is loaded in.
        /// </summary>
        public void Startup(ref object initializationData)
        {
            m_ipApplication = initializationData as IApplication;
            if (m_ipApplication == null)
            {
                return;
            }
            UID ipEditorUID = new UIDClass();
            ipEditorUID.Value = "esriEditor.Editor";
            m_ipEditor = m_ipApplication.FindExtensionByCLSID(ipEditorUID) as IEditor;
            IEditEvents_Event ipEditEvents = m_ipEditor as IEditEvents_Event;
            if (ipEditEvents != null)
            {
                ipEditEvents.OnStartEditing += StartEditing;
                ipEditEvents.OnStopEditing += delegate(bool bSave) { StopEditing(); };
            }
        }

        public void Shutdown()
        {
            StopEditing();
            m_ipEditor = null;
            m_ipApplication = null;
        }

        public virtual void Silence()
        {
            m_bSilent = true;
        }

        public virtual void Wake()
        {
            m_bSilent = false;
        }

        public virtual void WakeAsLicensed(IProductConfiguration ipProductConfiguration)
        {
            ProductConfiguration = ipProductConfiguration;
            Wake();
        }

        /// <summary>
        /// The rounder of the given rounding rule of the edited workspace's rounding tables.
        /// </summary>
        public virtual ESRI.Production.Engine.IUnitsRounder GetUnitsRounder(int lRoundingRule)
        {
            IFeatureWorkspace ipWorkspace = (IFeatureWorkspace)Workspace;
            return new UnitsRounderClass(ipWorkspace.OpenTable(Constants.HC_TABLE_UCE_ROUNDING_RULES), ipWorkspace.OpenTable(Constants.HC_TABLE_UCE_MAPPINGS),
                ipWorkspace.OpenTable(Constants.HC_TABLE_UCE_CONVERSIONS), lRoundingRule);
        }

        /// <summary>
        /// The converter of the edited workspace's unit conversions.
        /// </summary>
        public virtual ESRI.Production.Engine.IUnitsConverter GetUnitsConverter()
        {
            return new UnitsConverterClass(((IFeatureWorkspace)Workspace).OpenTable(Constants.HC_TABLE_UCE_CONVERSIONS));
        }

        public virtual void StopEditing()
        {
            Workspace = null;
            ProductConfiguration = null;
        }

        /// <summary>
        /// Takes on the editor's workspace and, unless silenced, its product configuration.
        /// </summary>
        public virtual void StartEditing()
        {
            if (m_ipEditor == null)
            {
                return;
            }
            Workspace = m_ipEditor.EditWorkspace;
            if (!m_bSilent && Workspace != null)
            {
                ProductConfiguration = new ProductConfigurationManagerClass().LoadProductFromWorkspace(Workspace);
                if (Refresh != null)
                {
                    Refresh();
                }
            }
        }

        /// <summary>
        /// The compilation scale now set in the nautical properties, read when it changes.
        /// </summary>
        public virtual void ChangeCompScale()
        {
            IPropertyManager ipPropertyManager = new PropertyManagerClass();
            CompilationScale = ipPropertyManager.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_COMP_SCALE_VALUE)
                ? ipPropertyManager.GetDoubleProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_COMP_SCALE_VALUE) : 0;
        }

        public double CompilationScale { get; private set; }

        public bool IsPosting { get; set; }

        public IProductConfiguration ProductConfiguration { get; private set; }

        public IWorkspace Workspace { get; private set; }
    }
}
