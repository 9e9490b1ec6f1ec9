using System;
using ESRI.Production.Desktop;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;

using System.ComponentModel;
using System.Drawing.Design;
using ESRI.Production.Aeronautical.Desktop;

using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Retrieves and modifies the aeronautical property values
    /// </summary>
    [ComVisible(true),
     Guid("2B0B2970-1788-454E-B3B5-269AD2D04E35"), ClassInterface(ClassInterfaceType.None)]
    public class AviationBELVEDORProperties : IAviationBELVEDORProperties
    {
        /// <summary>
        /// Default Constructor: Initialize class properties with default aeronautical engine properties
        /// </summary>
        public AviationBELVEDORProperties()
        {
            try
            {
                // Seeds the page from the engine's current global values, so the grid opens
                // showing the settings in effect. A failure leaves the defaults: a null workspace
                // and false.
                CurrentTransSpecWorkspace = AeronauticalEngineProperties.CurrentTransSpecWorkspace;
                HotKeysEnabled = AeronauticalEngineProperties.HotKeysEnabled;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return;
        }

        #region Property Interface Definitions
        /// <summary>
        /// The converter shows the workspace as its PathName in the grid. The editor makes the grid
        /// offer a modal picker button for this property.
        /// </summary>
        [TypeConverter(typeof(AeroTransSpecWorkspaceConverter))]
        [Editor(typeof(PLTSAeroTransSpecWorkspaceUITypeEditor), typeof(UITypeEditor))]
        [PLTSCategory("CatGeneral", typeof(AeronauticalDesktop))]
        [PLTSDisplayName("DispTransSpecDB", typeof(ESRI.Production.Aviation.WelreTo.Properties.Resources))]
        [PLTSDescription("DescTransSpecDB", typeof(ESRI.Production.Aviation.WelreTo.Properties.Resources))]
        public IWorkspace CurrentTransSpecWorkspace
        {
            // Plain auto-properties. Changes stay local to this object until Commit copies them to
            // the engine.
            get;
            set;
        }

        [PLTSCategory("CatGeneral", typeof(AeronauticalDesktop))]
        [PLTSDisplayName("DispHotKeysEnabled", typeof(ESRI.Production.Aviation.WelreTo.Properties.Resources))]
        [PLTSDescription("DescHotKeysEnabled", typeof(ESRI.Production.Aviation.WelreTo.Properties.Resources))]
        public bool HotKeysEnabled
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Sets the class properties onto the environment global properties
        /// </summary>
        public void Commit()
        {
            try
            {
                // The values are assigned before Save so that Save writes the new settings.
                // Hotkeys are reassigned only after saving so that they pick up the new
                // HotKeysEnabled value.
                AeronauticalEngineProperties.HotKeysEnabled = HotKeysEnabled;
                AeronauticalEngineProperties.CurrentTransSpecWorkspace = CurrentTransSpecWorkspace;
                AeronauticalEngineProperties.Save();

                // If Save throws, this step is skipped. The engine properties stay updated in
                // memory but the hotkeys do not.
                PLTSAeronauticalHotKeys.AssignAeroHotKeys();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return;
        }

        #region Custom UITypeEditors
        /// <summary>
        /// Implements a custom UITypeEditor for TransSpec Workspace
        /// </summary>
        internal class PLTSAeroTransSpecWorkspaceUITypeEditor : UITypeEditor
        {
            public PLTSAeroTransSpecWorkspaceUITypeEditor()
            {
            }

            /// <summary>
            /// Allows for a modal representation of the TransSpec Workspace picker
            /// </summary>
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                // Modal style makes the grid show an ellipsis button instead of an inline text
                // box.
                return UITypeEditorEditStyle.Modal;
            }

            /// <summary>
            /// Opens the catalog browse dialog for a geodatabase and returns its workspace, or the
            /// old value when none is chosen.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                IGxDialog dialog = new GxDialogClass();
                dialog.Title = Properties.Resources.SelectWorkspace;
                dialog.AllowMultiSelect = false;
                dialog.ObjectFilter = (IGxObjectFilter)new GxFilterWorkspacesClass();
                IEnumGxObject selection;
                if (dialog.DoModalOpen(0, out selection) && selection != null)
                {
                    IGxDatabase database = selection.Next() as IGxDatabase;
                    if (database != null)
                        return database.Workspace;
                }
                return value;
            }
        }
        #endregion

        #region Custom TypeConverters
        /// <summary>
        /// Implements a custom UITypeConverter for TransSpec Workspace
        /// </summary>
        internal class AeroTransSpecWorkspaceConverter : PLTSBaseStringConverter
        {
            public AeroTransSpecWorkspaceConverter()
            {
            }

            /// <summary>
            /// Checks to see if the conversion type being passed in is supported by this converter
            /// </summary>
            /// <param name="context"></param>
            /// <param name="destinationType">Type specifying the convert to type. Only accepts System.String.</param>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                // String is accepted unconditionally. ConvertTo falls back to the base class for
                // values that are not workspaces.
                if (destinationType == typeof(System.String))
                {
                    return true;
                }

                return base.CanConvertTo(context, destinationType);
            }

            /// <summary>
            /// Converts the TranSpec Workspace from Workspace object to string type
            /// </summary>
            /// <param name="context"></param>
            /// <param name="culture"></param>
            /// <param name="value">Workspace to convert</param>
            /// <param name="destinationType">Type specifying the convert to type. Only accepts System.String.</param>
            public override Object ConvertTo(ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture, Object value, Type destinationType)
            {
                if ((value != null) && (destinationType == typeof(System.String))
                    && (value is IWorkspace))
                {
                    // A workspace is shown by its path. Null or non-workspace values go to the
                    // base converter.
                    return (value as IWorkspace).PathName;
                }

                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
        #endregion
    }
}
