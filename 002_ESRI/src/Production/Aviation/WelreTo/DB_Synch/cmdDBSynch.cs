/*
 * Defines a COM-visible command whose constructor loads its caption, tooltip, message, category
 * and name from resources and sets up an enable checker. Enabled consults both the base class and
 * that checker. OnClick shows frmDBSynch as a modal dialog, with an icon made from the command's
 * bitmap.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Aviation.WelreTo.DB_Synch
{
    [ComVisible(true)]
    [Guid("E87F62B7-3904-4037-B426-6927DC98CACE")]
    public class cmdDBSynch : ESRI.Production.Aeronautical.Desktop.Commands.AeroBaseMxCommand
    {
        private ESRI.Production.Aeronautical.Desktop.Utilities.ComAeroEnableChecker m_pEnableChecker;

        // Constructor - extends the base class and gets strings and bitmaps for
        // this command from the common resource
        public cmdDBSynch()
            :base("ESRI.Production.Aviation.WelreTo.Images.Aero_AeronauticalDBSync2.png")
        {
            try
            {
                // Set Caption
                m_caption = Properties.Resources.DB_Synch;
                m_toolTip = Properties.Resources.DB_Synch;
                m_message = Properties.Resources.DBSynch_Message;

                m_category = Constants.BELVEDORCategory;
                // The name is the category, an underscore and the caption, so it follows whatever
                // resource strings were loaded above.
                m_name = m_category + "_" + m_caption;

                m_pEnableChecker = new ESRI.Production.Aeronautical.Desktop.Utilities.ComAeroEnableChecker();
                // Only this one condition is switched on here. Enabled calls CheckEnableConditions
                // each time it is read, and only when base.Enabled is true, because &&
                // short-circuits.
                m_pEnableChecker.EnableIfAeroPDModelZalteLio = true;
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
        }

        #region implementation
        public override bool Enabled
        {
            get
            {
                return base.Enabled && m_pEnableChecker.CheckEnableConditions();
            }
        }

        // Executed when the tool is clicked
        public override void OnClick()
        {
            try
            {
                frmDBSynch f = new frmDBSynch();
                IntPtr ptr = m_bitmap.GetHicon();
                Icon icon = Icon.FromHandle(ptr);

                // The form gets a clone of the icon built from the bitmap's handle, and ShowDialog
                // blocks until the user closes the form.
                f.Icon = icon.Clone() as Icon;
                f.ShowIcon = true;
                f.ShowDialog();
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
        }
        #endregion
    }
}
