/*
 * Copies one row's from-ID, near-ID, distance and optional angle into a small read-only record.
 * The caller supplies the column positions.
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
    class ObstacleDistance
    {
        public int FromID { get; private set; }
        public int NearID { get; private set; }
        public double Distance { get; private set; }
        public double Angle { get; private set; }

        public ObstacleDistance(IRow ipRow, int iFromIDIndex, int iNearIDIndex, int iDistanceIndex, int iNearAngleIndex = -1)
        {
            Distance = WorkspaceUtilities.GetValue<double>(ipRow, iDistanceIndex, null);
            FromID = WorkspaceUtilities.GetValue<int>(ipRow, iFromIDIndex, null);
            NearID = WorkspaceUtilities.GetValue<int>(ipRow, iNearIDIndex, null);
            if (iNearAngleIndex >= 0)
            {
                // The angle is shifted by -90, and a negative result gets 720 added. For example,
                // a raw 30 gives -60 and then 660, while a raw 120 gives 30. With the default
                // index of -1, Angle stays 0.
                Angle = WorkspaceUtilities.GetValue<double>(ipRow, iNearAngleIndex, null) - 90;
                if (Angle < 0)
                {
                    Angle += 360 * 2;
                }
            }
        }
    }
}
