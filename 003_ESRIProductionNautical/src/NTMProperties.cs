/*
 * Holds parameters such as a destination feature class and subtype, a distance, a width and a
 * radius unit, and parses delimited text into coordinate, angle and radius lists. The Set methods
 * split the input strings into lists. CoordItem turns one stored coordinate from degrees, minutes
 * and seconds into decimal degrees and projects it into the focus map's spatial reference.
 * TransformAngle turns an angle measured against a reference angle into a non-negative value.
 * CoordItem needs Application and MxDocument to be set first, because it creates geometry through
 * the application and reads the focus map.
 */
using System.IO;
using System;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataSourcesOleDB;
using ESRI.Production.Editor;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Editor.IceEditor.PropertySheets;
using ESRI.ProductionDiagnostics;
using ESRI.Production.Nautical.ConfigurationManager.UIs;
using ESRI.Production.Nautical.ConfigurationManager;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Engine.Interop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Nautical.ReviewerItem;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using System.Windows.Forms;

namespace ESRI.Production.Nautical
{
    [Guid("A1889677-E4AA-4747-9892-1F0D83C89B83")]
    public class NTMProperties
    {
        private IApplication m_pApp = null;
        private IMxDocument m_pMxDoc = null;
        private IEditor m_pEditor = null;

        private string m_sXY = null;
        private string m_sDestFClass = null;
        private long m_lDestSubtype;

        /// <summary>
        /// Distance and Width start at -1 until a caller sets them.
        /// </summary>
        private double m_dDistance = -1;
        private double m_dWidth = -1;

        private IList<string> m_colCoords = null;
        private IList<double> m_colAngles = null;
        private IList<double> m_colRadius = null;
        private IList<double> m_colSortedRadius = null;
        private double m_dAngle;
        private double m_dBearing;
        private double m_dRadius;
        private string m_sRadiusUnit;

        #region public variables
        public IApplication Application
        {
            get
            {
                return m_pApp;
            }
            set
            {
                m_pApp = value;
            }
        }
        public IEditor Editor
        {
            get
            {
                return m_pEditor;
            }
            set
            {
                m_pEditor = value;
            }
        }
        public IMxDocument MxDocument
        {
            get
            {
                return m_pMxDoc;
            }
            set
            {
                m_pMxDoc = value;
            }
        }
        public string XY
        {
            get
            {
                return m_sXY;
            }
            set
            {
                m_sXY = value;
            }
        }
        public string DestinationFeatureClass
        {
            get
            {
                return m_sDestFClass;
            }
            set
            {
                m_sDestFClass = value;
            }
        }
        public long DestinationFeatureSubtype
        {
            get
            {
                return m_lDestSubtype;
            }
            set
            {
                m_lDestSubtype = value;
            }
        }
        public double Distance
        {
            get
            {
                return m_dDistance;
            }
            set
            {
                m_dDistance = value;
            }
        }
        public double Width
        {
            get
            {
                return m_dWidth;
            }
            set
            {
                m_dWidth = value;
            }
        }
        public string RadiusUnit
        {
            get
            {
                return m_sRadiusUnit;
            }
            set
            {
                m_sRadiusUnit = value;
            }
        }
        public IList<string> CoordinateCollection
        {
            get
            {
                return m_colCoords;
            }
            set
            {
                m_colCoords = value;
            }
        }
        public IList<double> AngleCollection
        {
            get
            {
                return m_colAngles;
            }
            set
            {
                m_colAngles = value;
            }
        }
        public IList<double> RadiusCollection
        {
            get
            {
                return m_colRadius;
            }
            set
            {
                m_colRadius = value;
            }
        }
        public IList<double> SortedRadiusCollection
        {
            get
            {
                return m_colSortedRadius;
            }
            set
            {
                m_colSortedRadius = value;
            }
        }
        /// <summary>
        /// The count properties return 0 while their list is still null, so callers can check them
        /// before any Set method has run.
        /// </summary>
        public int CoordCollectionCount
        {
            get
            {
                if ( m_colCoords == null )
                    return 0;

                return m_colCoords.Count;
            }
        }
        public int AngleCollectionCount
        {
            get
            {
                if (m_colAngles == null)
                    return 0;

                return m_colAngles.Count;
            }
        }
        public int RadiusCollectionCount
        {
            get
            {
                if (m_colRadius == null)
                    return 0;

                return m_colRadius.Count;
            }
        }
        #endregion public variables

        public NTMProperties()
        {

        }

        #region conversion methods
        public void SetCoordinates(string strCoords)
        {
            // Splits on "|" and drops empty entries, so "a||b|" gives two coordinates. A null
            // string throws.
            var tmpCoord = strCoords.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            m_colCoords = tmpCoord.ToList();
        }

        public void SetAngles(string strAngles)
        {
            // Angles are separated by "!" and parsed with the current culture's number format.
            // Entries that do not parse are dropped, so list positions can differ from input
            // positions: "10!x!20" gives [10, 20].
            var tmpAngle = strAngles.Split(new string[] { "!" }, StringSplitOptions.RemoveEmptyEntries);
            m_colAngles = new List<double>();
            for (int i = 0; i < tmpAngle.Length; i++)
            {
                double dAngle;
                if (double.TryParse(tmpAngle[i], out dAngle))
                    m_colAngles.Add(dAngle);
            }
        }

        public void SetRadius(string strRadius)
        {
            var tmpRadius = strRadius.Split(new string[] { "!" }, StringSplitOptions.RemoveEmptyEntries);
            m_colRadius = new List<double>();
            for (int i = 0; i < tmpRadius.Length; i++)
            {
                double dRadius;
                if (double.TryParse(tmpRadius[i], out dRadius))
                    m_colRadius.Add(dRadius);
            }

            // Keeps an ascending copy beside the list in input order: "30!10!20" gives
            // RadiusCollection [30, 10, 20] and SortedRadiusCollection [10, 20, 30].
            m_colSortedRadius = new List<double>(m_colRadius.OrderBy(x => x));
        }

        public void CoordItem(int index, out double dX, out double dY)
        {
            // Index must be within CoordinateCollection, and that list must have been set, or the
            // indexer throws.
            var tmpLatLong = m_colCoords[index].Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

            // The literal entry "XY" yields (0, 0) with no projection.
            if (m_colCoords[index] == "XY")
            {
                dX = 0; dY = 0;
                return;
            }

            dX = 0;
            dY = 0;
            // Parts split on ";" alternate X then Y, so "12 15 36 E;45 30 0 N" gives X 12.26 and Y
            // 45.5 before projection. With more than two parts the last pair wins; with one part Y
            // stays 0.
            for (int i = 0; i < tmpLatLong.Length; i++)
            {
                if (i % 2 == 0)
                {
                    dX = ConvertDMSToDD(tmpLatLong[i]);
                }
                else
                {
                    dY = ConvertDMSToDD(tmpLatLong[i]);
                }
            }

            // The point and the spatial reference environment are created through the
            // application's IObjectFactory by class GUID.
            string strID = typeof(PointClass).GUID.ToString("B");
            IPoint pPoint = (IPoint)(m_pApp as IObjectFactory).Create(strID);
            pPoint.PutCoords(dX, dY);

            strID = typeof(SpatialReferenceEnvironmentClass).GUID.ToString("B");
            ISpatialReferenceFactory2 spatialReferenceFactory =
                (m_pApp as IObjectFactory).Create(strID) as ISpatialReferenceFactory2;
            // The parsed values are tagged as geographic coordinates in system 4326 (WGS 1984) and
            // then projected, so dX and dY come back in the focus map's coordinates.
            pPoint.SpatialReference = spatialReferenceFactory.CreateGeographicCoordinateSystem(4326);
            pPoint.Project(m_pMxDoc.FocusMap.SpatialReference);
            dX = pPoint.X;
            dY = pPoint.Y;
        }

        /// <summary>
        /// Reads up to three space-separated numbers as degrees, minutes and seconds, dividing them
        /// by 1, 60 and 3600, and negates the sum when the fourth token is S or W. Example: "12 15
        /// 36 W" gives 12 + 0.25 + 0.01, negated to -12.26. Any failure, including having fewer
        /// than four tokens, returns 0.
        /// </summary>
        public double ConvertDMSToDD(string strDMS)
        {
            double dResult = 0;
            try
            {
                var dmsItems = strDMS.Split(' ');
                double dVal = 1;
                int index = 0;
                while (index < 3)
                {
                    try
                    {
                        var strVal = dmsItems[index].Trim();
                        // An empty token, such as one produced by two adjacent spaces, adds
                        // nothing but still uses up a position, so the numbers after it move to
                        // smaller units.
                        if (!string.IsNullOrEmpty(strVal))
                        {
                            dResult += double.Parse(strVal) / dVal;
                        }
                        dVal = dVal * 60; ;
                        ++index;
                    }
                    catch
                    {
                        // A token that does not parse loses its last character and is retried at
                        // the same position, so a trailing unit mark such as "30'" reads as 30.
                        dmsItems[index] =
                            dmsItems[index].Substring(0, dmsItems[index].Length - 1);
                    }
                }

                // The fourth token is the hemisphere; any value other than S or W leaves the sum
                // positive.
                string strNS = dmsItems[3].Trim().ToUpper();
                switch (strNS)
                {
                    case "S":
                    case "W":
                        dResult = dResult * -1;
                        break;
                    case "N":
                    case "E":
                        break; // do nothing
                    default:
                        break;
                }
            }
            catch(Exception ex)
            {
                dResult = 0;
            }
            return dResult;
        }
        #endregion conversion methods

        /// <summary>
        /// Negates the sum of both angles and adds 360 until the result is not negative; results of
        /// 360 or more are not reduced. Example: input 30 with reference 10 gives -40, which
        /// becomes 320.
        /// </summary>
        public double TransformAngle(double dInputAngle, double dRefAngle)
        {
            double dOutputAngle = -dRefAngle - dInputAngle;
            while(dOutputAngle < 0)
            {
                dOutputAngle += 360;
            }

            return dOutputAngle;
        }
    }
}
