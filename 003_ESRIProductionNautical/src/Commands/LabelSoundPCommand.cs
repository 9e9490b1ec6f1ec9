using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Utilities;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands
{
    //IMPORTANT NOTES: If you change the class name "LabelSoundPCommand" to another name, do not forget to update the
    //ProgID attribute applied to this class. With respect to the GUID, you obtain it from the GuidGen tool that comes 
    //with Visual Studio.
    [Guid("2d509a71-ade8-41f3-b1bb-ec0d077167e9")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Commands.LabelSoundPCommand")]
    [ComVisible(true)]
    public sealed class LabelSoundPCommand : PLTSBaseMxCommand
    {
        #region Class Constructor
        /// <summary>
        /// Command that labels and symbolizes every layer matched by the "SoundP" name for
        /// labeling; it is enabled only while the Nautical extension is on and at least one such
        /// layer exists.
        /// </summary>
        public LabelSoundPCommand()
            : base(" ", Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            m_category = Resources.NauticalCategory;
            m_caption = Resources.LabelSoundP;
            m_message = Resources.LabelSoundPMsg;
            m_toolTip = Resources.LabelSoundPTooltip;
            m_name = "NauticalDNC_LabelSoundPLayers";
            m_bitmap = Resources.SoundP2;
            m_helpFile = Resources.HelpFile;
            m_helpID = 99950007;
            m_ipPltsDesktopUtils = new PLTSDesktopUtilsClass();
        }
        #endregion

        #region Class Overriden Methods
        /// <summary>
        /// Occurs when this command is created
        /// </summary>
        /// <param name="hook">Instance of the application</param>
        public override void OnCreate(object hook)
        {
            // The base call must run first, since Application is set from the hook there; when it
            // stays null the document and map fields stay null too.
            base.OnCreate(hook);

            if (Application == null)
                return;

            //Get the IMxDocument of the application
            m_ipMxDoc = Application.Document as IMxDocument;

            //Get the IMap of the focus map
            m_ipMap = m_ipMxDoc.FocusMap;
        }
        /// <summary>
        /// Occurs when this command is clicked
        /// </summary>
        public override void OnClick()
        {
            try
            {
                m_ipMxDoc = Application.Document as IMxDocument;
                m_ipMap = m_ipMxDoc.FocusMap;
                // The layer list is looked up again on each click rather than cached, so layers
                // added or removed since Enabled was last checked are honored.
                IList<ILayer> layers = LabelUtilities.GetLayersForLabeling(Application,
                    "SoundP");
                // A null or empty list ends the click without refreshing the view.
                if (layers == null || layers.Count <= 0)
                    return;

                for (int i = 0; i < layers.Count; i++)
                {
                    ILayer layer = layers[i];

                    //Create labels for the valsou features
                    LabelUtilities.LabelFeatures(layer, LabelUtilities.DNCLayerType.dncLTSoundP, m_ipMap);
                    // Symbolizing follows labeling for each layer, so both are applied before the
                    // single refresh below.
                    LabelUtilities.SymbolizeFeatures(layer);
                }

                //Refresh the active view
                m_ipMxDoc.ActivatedView.Refresh();
                // Updating contents after the refresh makes the table of contents show the new
                // symbology as well as the map.
                m_ipMxDoc.UpdateContents();
            }
            catch (Exception ex)
            {
                // Any failure from lookup, labeling or refresh ends up here, so the click never
                // throws back into ArcMap; layers already done keep their changes.
                ExceptionsUtilities.HandleException(ex);
            }
        }

        #endregion

        #region Overriden Class Properties
        /// <summary>
        /// Occurs when this command has to be enabled or disabled
        /// </summary>
        public override bool Enabled
        {
            get
            {
                //Check if the Nautical extension is enabled
                try
                {
                    // The extension check comes before the layer search so the cheaper tests
                    // short-circuit it when the extension is off.
                    if (base.Enabled &&
                        m_ipPltsDesktopUtils != null &&
                        m_ipPltsDesktopUtils.Extension_IsEnabled(Constants.HC_NAUTICAL_EXTENSION_NAME,
                        (AppRef)Application))
                    {
                        IList<ILayer> layers = LabelUtilities.GetLayersForLabeling(Application,
                            "SoundP");
                        if (layers == null || layers.Count <= 0)
                            return false;

                        return true;
                    }
                }
                catch
                {
                    // Any exception, including a failed cast of Application to AppRef, disables
                    // the command rather than surfacing an error.
                    return false;
                }

                return false;
            }
        }

        #endregion

        #region Class Private Methods
        //This method in meant to register the AddIn within ArcGIS
        [ComRegisterFunction(), ComVisible(false)]
        private static void RegisterFunction(Type registerType)
        {
            ArcGISCategoryRegistration(registerType);
        }

        [ComUnregisterFunction(), ComVisible(false)]
        private static void UnregisterFunction(Type registerType)
        {
            ArcGISCategoryUnregistration(registerType);
        }

        private static void ArcGISCategoryRegistration(Type registerType)
        {
            // The doubled braces emit literal braces, giving a key such as
            // HKEY_CLASSES_ROOT\CLSID\{2d509a71-...}.
            MxCommands.Register(string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}",
                registerType.GUID));
        }
        private static void ArcGISCategoryUnregistration(Type registerType)
        {
            MxCommands.Unregister(string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}",
                registerType.GUID));
        }

        #endregion

        #region Class Private Members
        private IPLTSDesktopUtils m_ipPltsDesktopUtils;
        private IMap m_ipMap;
        private IMxDocument m_ipMxDoc;
        #endregion
    }
}
