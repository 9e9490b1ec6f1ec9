// Stand-in for the vendor framework's production database desktop utilities: the progress dialogs that follow
// the creation or upgrade of a production database (the host's progress dialog, stepped over the given range),
// and the message shown when a schema lock prevents it.
using System.Windows.Forms;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Desktop
{
    public static class CDBDesktopUtilities
    {
        public static IProgressDialog2 CreateCreateDialog(int iMinRange, int iMaxRange, bool bCancelEnabled)
        {
            return CreateDialog("Creating Production Database", "Creating the production database schema...", iMinRange, iMaxRange, bCancelEnabled);
        }

        public static IProgressDialog2 CreateUpgradeDialog(int iMinRange, int iMaxRange, bool bCancelEnabled)
        {
            return CreateDialog("Upgrading Production Database", "Upgrading the production database schema...", iMinRange, iMaxRange, bCancelEnabled);
        }

        /// <summary>Tells the user the schema is locked by another user or application (bWarning: as a warning rather than an error).</summary>
        public static void ShowSchemaLockConflictMessage(bool bWarning)
        {
            MessageBox.Show("The operation could not be completed because a schema lock could not be obtained. "
                + "Another user or application may be using the data.", "Schema Lock Conflict", MessageBoxButtons.OK,
                bWarning ? MessageBoxIcon.Warning : MessageBoxIcon.Error);
        }

        private static IProgressDialog2 CreateDialog(string sTitle, string sDescription, int iMinRange, int iMaxRange, bool bCancelEnabled)
        {
            IStepProgressor ipProgressor = new ProgressDialogFactoryClass().Create(new CancelTrackerClass(), 0);
            ipProgressor.MinRange = iMinRange;
            ipProgressor.MaxRange = iMaxRange;
            ipProgressor.StepValue = 1;
            IProgressDialog2 ipDialog = (IProgressDialog2)ipProgressor;
            ipDialog.Title = sTitle;
            ipDialog.Description = sDescription;
            ipDialog.CancelEnabled = bCancelEnabled;
            return ipDialog;
        }
    }
}
