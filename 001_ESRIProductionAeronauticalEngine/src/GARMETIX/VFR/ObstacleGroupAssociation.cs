/*
 * Copies a row's obstacle-group GFID and obstacle GFID strings into a read-only record that links
 * an obstacle to its group. Both default to the empty string, and the record also keeps the row's
 * object ID.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Engine.VFR;

namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
    class ObstacleGroupAssociation
    {
        public string ObstacleGroupGFID { get; private set; }
        public string ObstacleGFID { get; private set; }
        public int RID { get; private set; }

        public ObstacleGroupAssociation(IRow ipRow, int iObstacleGroupGFIDIndex, int iObstacleGFIDIndex)
        {
            ObstacleGroupGFID = WorkspaceUtilities.GetValue<string>(ipRow, iObstacleGroupGFIDIndex, "");
            ObstacleGFID = WorkspaceUtilities.GetValue<string>(ipRow, iObstacleGFIDIndex, "");
            // RID is -1 for rows whose table has no object ID.
            RID = ipRow.HasOID ? ipRow.OID : -1;
        }
    }
}
