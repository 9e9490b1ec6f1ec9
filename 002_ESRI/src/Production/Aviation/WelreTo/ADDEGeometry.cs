/*
 * Reads one boundary row into plain coordinates. ADDEGeometry takes the shape code, the from, to
 * and center longitude/latitude pairs and the radius from a DataRow, and builds an ADDEPoint only
 * when both columns of a pair are non-null. IsLine marks every shape code other than L, R, C and A
 * as a straight segment. IsCoincident and OffSet let a caller find two geometries that share
 * endpoints in opposite directions and shift one start point slightly west so they no longer match
 * exactly.
 */
using System;
using System.Data;

namespace ESRI.Production.Aviation.WelreTo
{
    class ADDEPoint
    {
        public double Longitude { get; private set; }
        public double Latitude { get; private set; }

        public ADDEPoint(DataRow oDataRow, string sLongitude, string sLatitude)
        {
            Longitude = Convert.ToDouble(oDataRow[sLongitude]);
            Latitude = Convert.ToDouble(oDataRow[sLatitude]);
        }

        public void OffSet()
        {
            // Moves only the longitude, by 0.0001 in the row's longitude units; the latitude is
            // left alone.
            Longitude -= 0.0001;
        }
    }

    class ADDEGeometry
    {
        public string Type { get; private set; }
        public ADDEPoint FromPoint { get; private set; }
        public ADDEPoint ToPoint { get; private set; }
        public ADDEPoint CenterPoint { get; private set; }
        public double Radius { get; private set; }
        public bool IsLine { get; private set; }

        public ADDEGeometry(DataRow oDataRow)
        {
            // Trim matters because the codes below are compared exactly: an untrimmed "L " would
            // not match "L" and would count as a line.
            Type = oDataRow["shape"].ToString().Trim();
            if ((!Utilities.GetValueIsNull(oDataRow["wgs_dlat1"])) && (!Utilities.GetValueIsNull(oDataRow["wgs_dlong1"])))
            {
                FromPoint = new ADDEPoint(oDataRow, "wgs_dlong1", "wgs_dlat1");
            }
            else
            {
                FromPoint = null;
            }
            if ((!Utilities.GetValueIsNull(oDataRow["wgs_dlat2"])) && (!Utilities.GetValueIsNull(oDataRow["wgs_dlong2"])))
            {
                ToPoint = new ADDEPoint(oDataRow, "wgs_dlong2", "wgs_dlat2");
            }
            else
            {
                ToPoint = null;
            }
            if ((!Utilities.GetValueIsNull(oDataRow["wgs_dlat0"])) && (!Utilities.GetValueIsNull(oDataRow["wgs_dlong0"])))
            {
                CenterPoint = new ADDEPoint(oDataRow, "wgs_dlong0", "wgs_dlat0");
            }
            else
            {
                CenterPoint = null;
            }
            // Radius stays 0 when radius1 is null.
            if ((!Utilities.GetValueIsNull(oDataRow["radius1"])))
            {
                Radius = Convert.ToDouble(oDataRow["radius1"]);
            }

            // Every code outside L, R, C and A, including an empty one, counts as a line; for
            // example "H" and "B" both give IsLine true.
            IsLine = true;
            switch (Type)
            {
                case "L":
                case "R":
                case "C":
                case "A":
                    IsLine = false;
                    break;
            }
        }

        public bool IsCoincident(ADDEGeometry oTestGeom)
        {
            // True when this end equals the test's start and this start equals the test's end,
            // using exact double equality; both geometries need their from and to points, since
            // none is checked for null.
            return (oTestGeom.FromPoint.Latitude == ToPoint.Latitude) && (oTestGeom.FromPoint.Longitude == ToPoint.Longitude) &&
                (FromPoint.Latitude == oTestGeom.ToPoint.Latitude) && (FromPoint.Longitude == oTestGeom.ToPoint.Longitude);
        }

        public void OffSet()
        {
            FromPoint.OffSet();
        }
    }
}
