/*
 * Checks that the production database has the feature classes and fields the waypoint tools read,
 * and tells the user through message boxes what is missing. Both checks open classes from
 * AeroReferenceUtilities.ProductionDatabase and rely on Utilities.GetFieldsValid, which returns
 * true or throws MissingFieldException. The missing-field branch shows the names from the
 * exception message and leads to a false result.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Checks on the waypoint and route feature classes of the production database.
    /// </summary>
    [Guid("676A17DF-B2BA-4FE6-A7EB-EC1A925D7F0E")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisibleAttribute(true)]
    public class WptUtilities
    {
        /// <summary>
        /// Tests that the Waypoints feature class exists and has the fields needed for waypoint notes.
        /// </summary>
        /// <returns>Return True if the fields exist.</returns>
        public static bool CheckWptNotes()
        {
            var multiExt = false;

            try
            {
                // A null result means the class is not in the workspace, so the user is warned and
                // the check fails.
                var feat = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "Waypoints");

                if (feat == null)
                {
                    MessageBox.Show(string.Format(Resources.FeatureClassDoesnotExists, "Waypoints"), Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                var fields = new[] { "notes", "original_note", "usage_code" };
                try
                {
                    // GetFieldsValid returns true or throws, so a missing field is reported in the
                    // catch below.
                    multiExt = Utilities.GetFieldsValid(feat.Fields, fields);
                }
                catch (MissingFieldException exc)
                {
                    MessageBox.Show(string.Format(Resources.MissingField, exc.Message, "Waypoints"));
                    // multiExt is still false here, because the assignment above never completed,
                    // so this returns false.
                    return multiExt ? true : false;
                }
                return multiExt;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(WptUtilities).Namespace, exc);
                return false;
            }
        }

        /// <summary>
        /// Passes only when Waypoints has both note fields and ATSRoutes has every listed route
        /// field. The first failure shows its message and returns false without checking the rest.
        /// Other exceptions are logged and also give false.
        /// </summary>
        public bool CheckWptSymbology()
        {
            var blnValid1 = false;
            var blnValid2 = false;

            try
            {
                var ipPltsUtils = new PLTSUtilsClass();
                var feat = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "Waypoints");

                if (feat == null)
                {
                    MessageBox.Show(string.Format(Resources.FeatureClassDoesnotExists, "Waypoints"), Resources.Waypointsymbology, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                var Wptfields = new[] { "notes", "original_note" };
                try
                {
                    blnValid1 = Utilities.GetFieldsValid(feat.Fields, Wptfields);
                }
                catch (MissingFieldException exc)
                {
                    MessageBox.Show(string.Format(Resources.MissingField, exc.Message, "Waypoints"));
                    return false;
                }

                // feat is reused for the second class, now that the Waypoints fields have passed.
                feat = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "ATSRoutes");

                if (feat == null)
                {
                    MessageBox.Show(string.Format(Resources.FeatureClassDoesnotExists, "ATSRoutes"), Resources.Waypointsymbology, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                var vortacfields = new[] { "wpt1_ident", "wpt2_ident", "wpt1_key", "wpt2_key", "flt_level", "freq_class", "wpt1_desc_1", "wpt2_desc_1", "wpt_mra", "wpt_mca", "wpt1_desc_3", "wpt2_desc_3" };
                try
                {
                    blnValid2 = Utilities.GetFieldsValid(feat.Fields, vortacfields);
                }
                catch (MissingFieldException exc)
                {
                    MessageBox.Show(string.Format(Resources.MissingField, exc.Message, "ATSRoutes"));
                    return false;
                }
                // Both flags are true when this line is reached, because each failed check has
                // already returned.
                return blnValid1 && blnValid2 ? true : false;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(WptUtilities).Namespace, exc);
                return false;
            }
        }
    }
}
