/*
 * Checks that the production database holds the NAVAIDS and Waypoints feature classes with the
 * fields needed for navaid on/off status. At the first missing class or field it warns the user
 * with a message box and returns false. AeroReferenceUtilities.ProductionDatabase must already be
 * set.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using System.Windows.Forms;
using System;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aviation.WelreTo
{
  [ClassInterface(ClassInterfaceType.None),
  Guid("2FB91F31-1A25-43FF-8FA4-692EE6E144E6"),
  ComVisible(true)]
  public class NavUtilities
  {
    public bool CheckNavRouteStat()
    {
      bool bNAVAIDSHasField = false;
      bool bWaypointsHasField = false;

      IFeatureClass pNavaidsFC;
      try
      {
        // If ProductionDatabase is null this access throws; the outer catch handles it and returns
        // false.
        pNavaidsFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "NAVAIDS");
        if (pNavaidsFC == null)
        {
          MessageBox.Show(String.Format(Properties.Resources.FeatureClassDoesnotExists, "NAVAIDS"), Properties.Resources.NavaidOnOffStatus, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return false;
        }

        // Fields are checked through Utilities.GetFieldsValid; a MissingFieldException it throws
        // is shown with its message and ends the check.
        string[] asFields = { "wpt_nav_flg", "client_key", "rose_status", "Name" };
        try
        {
          bNAVAIDSHasField = Utilities.GetFieldsValid(pNavaidsFC.Fields, asFields);
        }
        catch (MissingFieldException ex)
        {
          MessageBox.Show(string.Format(Properties.Resources.MissingField, ex.Message, "ATSRoutes"));
          return false;
        }

        IFeatureClass pWaypointsFC;
        pWaypointsFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "Waypoints");
        if (pWaypointsFC == null)
        {
          MessageBox.Show(String.Format(Properties.Resources.FeatureClassDoesnotExists, "Waypoints"), Properties.Resources.NavaidOnOffStatus, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return false;
        }

        string[] asFields1 = { "nav_coflag", "NavFlagKey" };
        try
        {
          bWaypointsHasField = Utilities.GetFieldsValid(pWaypointsFC.Fields, asFields1);
        }
        catch (MissingFieldException ex)
        {
          MessageBox.Show(string.Format(Properties.Resources.MissingField, ex.Message, "ATSRoutes"));
          return false;
        }

        // True only when both field checks passed; any other exception is handled by the outer
        // catch and also gives false.
        return ((!bNAVAIDSHasField || !bWaypointsHasField) ? false : true);
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(NavUtilities).Namespace, ex);
        return false;
      }
    }

  }
}
