using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace ESRI.Production.Nautical.Controls
{
    /// <summary>
    /// Class to define the Custom Editor UIEditor that will be assigned to properties in the App.Settings file
    /// Needed when the designer needs a user interface for selecting files
    /// </summary>
    [Guid("0876A4A0-469B-4414-B140-94420F393505")]
    public class NauticalFileUITypeEditor : System.Drawing.Design.UITypeEditor
    {
        private string m_sSelectedPath;

        /// <summary>
        /// Prepare the UI Editor style, modal for this case
        /// </summary>
        /// <param name="context">Context of this editor on Click</param>
        /// <returns>The style of the UITypeEditor</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal puts an ellipsis button in the property grid that opens the dialog in
            // EditValue.
            return UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// Opens an OpenFile Dialog and returns the selected value
        /// </summary>
        /// <param name="context">Context of this editor on Click</param>
        /// <param name="provider">Service provider, just for generic Designers</param>
        /// <param name="value">Value of the setting we're changing</param>
        /// <returns>The selected file path, or the original value if none was selected</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = Properties.Resources.SelectS57ImportCell;
            // On the first use this is null, so the dialog falls back to its own default folder.
            ofd.InitialDirectory = m_sSelectedPath;
            // Entries are label|pattern pairs, so this offers two choices: *.000 files and all
            // files.
            ofd.Filter = "S-57 files |*.000|All files|*.*";
            // With false, the process's current directory stays at the folder the user browsed to.
            ofd.RestoreDirectory = false;
            ofd.Multiselect = false;
            // Update the value to the selected file path and return it.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                m_sSelectedPath = ofd.InitialDirectory;
                return ofd.FileName;
            }

            // If file not selected, we return the original setting.
            return value;
        }
    }
}
