using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geoprocessing;


using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Engine;
using ESRI.Production.Aviation.WelreTo.Properties;

namespace ESRI.Production.Aviation.WelreTo.DVOF
{
    [ComVisible(true), Guid("36DF936D-3B99-499F-AF78-634A680BD56E"), ClassInterface(ClassInterfaceType.None)]
    public class mod_GlobalVars
    {
        #region Public Constants/enums

        /// <summary>
        /// Integer denoted that a given DVOF code is the only VOID in a file
        /// </summary>
        public const int MULTIPLE_FILE_FLAG = 512;

        /// <summary>
        /// Integer denoted that a given DVOF code is a VOID with multiple obstructions
        /// </summary>
        public const int MULTIPLE = 1;

        /// <summary>
        /// Integer denoted that a given DVOF code is a SOLO VOID obstacle, i.e. the only one there 
        /// </summary>
        public const int SOLO = 0;

        /// <summary>
        /// Integer denoted that a given DVOF code is to be shown on the map
        /// </summary>
        public const int SHOW = 1;

        /// <summary>
        /// Integer denoted that a given DVOF code should NOT be shown on the map
        /// </summary>
        public const int DONT_SHOW = 0;

        /// <summary>
        /// Integer denoted that when comparing a given DVOF code to a written summary code an error was found
        /// </summary>
        public const int ADD_ERROR = 0;

        /// <summary>
        /// Boolean for if a given DVOF was either elevation, latitude, longitude, or height has changed;  input must match what is in an existing summary
        /// </summary>
        public const int CHANGE = 1;

        /// <summary>
        /// Boolean for if a given DVOF does not have any changes; input must match what is in an existing summary
        /// </summary>
        public const int NO_CHANGE = 2;

        /// <summary>
        /// Buffer distance for showing that collocated obstructions share the same VOID number.  
        /// </summary>
        public const double BUFFER_DISTANCE = 18520;

        #endregion

        #region Private Constants

        /// <summary>
        /// This variable is used to make sure that for what ever line the code is reading from the DVOF, at a minimum it has the following number of characters
        /// </summary>
        public const int MIN_NUM_DVOF_CHARS = 96;
        /// <summary>
        /// Total number of fields in a DVOF file
        /// </summary>
        public const int NUM_FIELDS = 6;
        /// <summary>
        /// Beginning of the VOID string in a DVOF
        /// </summary>
        public const int VOIDENT_FIELD = 0;
        /// <summary>
        /// Beginning of the HGT HEIGHT IN AGL string in a DVOF
        /// </summary>
        public const int HEIGHT_AGL_FIELD = 1;
        /// <summary>
        /// Beginning of the HEIGHT AMSL string in a DVOF
        /// </summary>
        public const int HEIGHT_AMSL_FIELD = 2;
        /// <summary>
        /// Beginning of the LATITUDE string in a DVOF
        /// </summary>
        public const int LATITUDE_FIELD = 3;
        /// <summary>
        /// Beginning of the LONGITUDE string in a DVOF
        /// </summary>
        public const int LONGITUDE_FIELD = 4;
        /// <summary>
        /// Beginning of the LASTUPDATE string n a DVOF in the Transaction field
        /// </summary>
        public const int LASTUPDATE_FIELD = 5;
        /// <summary>
        /// Length of VOIDENT string in the DVOF
        /// </summary>
        public const int VOIDENT_LENGTH = 11;
        /// <summary>
        /// Length of the HEIGHT AGL (SFC) string in the DVOF
        /// </summary>
        public const int HEIGHT_AGL_LENGTH = 4;
        /// <summary>
        /// Length of the HEIGHT AMSL string in the DVOF
        /// </summary>
        public const int HEIGHT_AMSL_LENGTH = 5;
        /// <summary>
        /// Length of the LATITUDE stirng in the DVOF
        /// </summary>
        public const int LATITUDE_LENGTH = 7;
        /// <summary>
        /// Length of the LONGITUDE string in the DVOF
        /// </summary>
        public const int LONGITUDE_LENGTH = 8;
        /// <summary>
        /// Length of the Transaction string in the DVOF
        /// </summary>
        public const int TRANS_LENGTH = 1;
        /// <summary>
        /// Beginning of VOID string in the DVOF
        /// </summary>
        public const int VOIDENT_START = 1;
        /// <summary>
        /// Beginning of the HGT HEIGHT IN (AGL) string in the DVOF
        /// </summary>
        public const int HEIGHT_AGL_START = 44;
        /// <summary>
        /// Beginning of the HEIGHT AMSL string in the DVOF
        /// </summary>
        public const int HEIGHT_AMSL_START = 48;
        /// <summary>
        /// Beginning of the LATITUDE string in the DVOF
        /// </summary>
        public const int LATITUDE_START = 28;
        /// <summary>
        /// Beginning of the LONGITUDE string in the DVOF
        /// </summary>
        public const int LONGITUDE_START = 36;
        /// <summary>
        /// Beginning of the Transaction string in the DVOF
        /// </summary>
        public const int TRANS_START = 67;

        #endregion

        #region Public Variables

        public static IProgressDialogFactory g_pProgDlgFact;
        public static IProgressDialog2 g_pProgDlg;
        public static IStepProgressor g_pStepProg;
        public static ITrackCancel g_pTrackCancel;

        #endregion
    }

    /***************************************************************************************
     * the DVOF 
     * The DVOF is where we originally get all our obstruction information
     * The odd looking section_start, in the mod_GlobalVars section, are the positions to 
     * pull out the information in which we need. THIS IS A STANDARD FROM THE GARMETIX.
     ***************************************************************************************/

    /// <summary>
    /// The DVOF is where we originally get all our obstruction information
    /// The odd looking section_start, in the mod_GlobalVars section, are the positions to 
    /// pull out the information in which we need. THIS IS A STANDARD FROM THE GARMETIX.
    /// </summary>
    public class DVOFFeature
    {
        #region Public Properties

        public string ClientKey { get; private set; }

        public string MapID { get; private set; }

        public int ShowIt { get; private set; }
         
        public int Height { get; private set; }

        public int Elev { get; private set; }

        public int IsMulti { get; private set; }

        public int OID { get; set; }
        
        public IGeometry FeatureShape { get; private set; }

        /// <summary>
        /// Stores the buffer around the obstruction shape used to test for collocation
        /// </summary>
        public IGeometry BufferedGeometry { get; private set; }

        public bool Updated { get; set; }
        public bool IsDelete { get; set; }
        public string CollocatedFeature { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The field map must contain every key read below, or the indexer throws
        /// KeyNotFoundException. Missing values fall back to empty strings, DONT_SHOW, SOLO or 0.
        /// </summary>
        public DVOFFeature(IFeature ipFeature, System.Collections.Generic.Dictionary<string, int> ipFieldIndices, IProjectedCoordinateSystem ipProjectSpatialReference)
        {
            ClientKey = SummaryTableUtilities.GetValue<string>(ipFeature, ipFieldIndices["client_key"], "");
            MapID = SummaryTableUtilities.GetValue<string>(ipFeature, ipFieldIndices["MAPID"], "");
            ShowIt = SummaryTableUtilities.GetValue<int>(ipFeature, ipFieldIndices["ShowIt"], mod_GlobalVars.DONT_SHOW);
            Height = SummaryTableUtilities.GetValue<int>(ipFeature, ipFieldIndices["hgt"], 0);
            Elev = SummaryTableUtilities.GetValue<int>(ipFeature, ipFieldIndices["elev"], 0);
            IsMulti = SummaryTableUtilities.GetValue<int>(ipFeature, ipFieldIndices["IsMult"], mod_GlobalVars.SOLO);
            OID = SummaryTableUtilities.GetValue<int>(ipFeature, ipFieldIndices["OBJECTID"], 0);

            IGeometry ipOriginalShape = ipFeature.ShapeCopy;

            FeatureShape = ipOriginalShape;

            // Cloning before Project keeps ShapeCopy unprojected in FeatureShape.
            IGeometry ipProjectedShape = ((IClone)ipOriginalShape).Clone() as IGeometry;
            ipProjectedShape.Project(ipProjectSpatialReference);

            // The buffer is taken on a projected clone, so FeatureShape keeps the feature's own
            // spatial reference. The buffer distance 9260 is half of BUFFER_DISTANCE (18520), in
            // the projection's linear units. Two buffers of this radius touch when their points
            // are 18520 apart.
            BufferedGeometry = ((ITopologicalOperator)ipProjectedShape).Buffer(9260);

            Updated = false;
            IsDelete = false;
        }

        /// <summary>
        /// Builds a record from one fixed-width obstacle data line. Each Substring offset is the
        /// matching 1-based *_START constant in mod_GlobalVars minus one, and each length matches
        /// its *_LENGTH constant. For example, HEIGHT_AGL_START 44 becomes index 43, and
        /// TRANS_START 67 becomes index 66. The line must therefore hold at least 67 characters, or
        /// Substring throws.
        /// </summary>
        public DVOFFeature(string sLine, ISpatialReference ipWGS84SpatialReference, IProjectedCoordinateSystem ipProjectSpatialReference)
        {
            ClientKey = sLine.Substring(0, mod_GlobalVars.VOIDENT_LENGTH);

            Height = System.Convert.ToInt32(sLine.Substring(43, mod_GlobalVars.HEIGHT_AGL_LENGTH));

            MapID = "";
            IsMulti = 0;
            ShowIt = 0;

            string sTemp = sLine.Substring(47, mod_GlobalVars.HEIGHT_AMSL_LENGTH);


            // An elevation field containing "und" in any case stores 0 instead of throwing in
            // Convert.ToInt32. Any other non-numeric text still throws.
            if (sTemp.ToLower().IndexOf("und") < 0)
            {
                Elev = System.Convert.ToInt32(sTemp);
            }
            else
            {
                Elev = 0;
            }


            // The latitude field is 7 characters and the longitude field is 8. ConvertCoords pads
            // the shorter one so both parse with the same degree, minute and second layout.
            double dLatitude = ConvertCoords(sLine.Substring(27, mod_GlobalVars.LATITUDE_LENGTH));
            double dLongitude = ConvertCoords(sLine.Substring(35, mod_GlobalVars.LONGITUDE_LENGTH));

            #region  build WGS_1984 point
            IPoint ipPoint = new PointClass();
            ipPoint.Y = dLatitude;
            ipPoint.X = dLongitude;
            ipPoint.SpatialReference = ipWGS84SpatialReference;
            FeatureShape = ipPoint;
            #endregion

            #region project and buffer
            // As in the feature constructor, the point is projected on a clone, so FeatureShape
            // stays in WGS 1984.
            IPoint ipProjectedPoint = ((IClone)ipPoint).Clone() as IPoint;
            ipProjectedPoint.Project(ipProjectSpatialReference);
            BufferedGeometry = ((ITopologicalOperator)ipProjectedPoint).Buffer(9260);
            #endregion

            // -1 marks a record read from the file that has no row in the feature class yet.
            OID = -1;

            Updated = false;

            string sTransaction = sLine.Substring(66, mod_GlobalVars.TRANS_LENGTH);

            // Only "X" or "x" marks a deletion. Any other transaction character, including a
            // blank, is treated as an add or change.
            switch (sTransaction.ToUpper())
            {
                case "X":
                    IsDelete = true;
                    break;
                default:
                    IsDelete = false;
                    break;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This method is called when the DVOF tool analyzes since it is the company STANDARD to denote NON-NAS BAK files for each obstruction
        /// if we have this change based on a NON-NAS BAK file, this means if it gets deleted but added back to the DVOF then we are in the clear
        /// this is because we don't want this deleted guy to be in our summary at all (if we have this a true delete, we will have to have it left in
        /// the summary as Deleted, ShowIt = 0).
        /// </summary>
        /// <param name="blnIsMulti"></param>
        /// <param name="blnShowIt"></param>
        public void UpdateMultiandShowIt(bool blnIsMulti, bool blnShowIt)
        {
            // The flags are stored as 1 and 0, matching SHOW/DONT_SHOW and MULTIPLE/SOLO. Updated
            // is set only when a value actually changes.
            int flgIsmulti = blnIsMulti ? 1 : 0;
            int flgShowIt = blnShowIt ? 1 : 0;

            if (IsMulti != flgIsmulti)
            {
                IsMulti = flgIsmulti;
                Updated = true;
            }

            if (ShowIt != flgShowIt)
            {
                ShowIt = flgShowIt;
                Updated = true;
            }
        }

        /// <summary>
        /// Copies another record under a new MapID. Both geometries are cloned because each
        /// instance's finalizer releases its own COM geometries. Sharing them would release the
        /// same object twice. CollocatedFeature is not copied and starts null.
        /// </summary>
        public DVOFFeature(DVOFFeature oDVOFFeature, string sMapID)
        {
            ClientKey = oDVOFFeature.ClientKey;
            MapID = sMapID;
            ShowIt = oDVOFFeature.ShowIt;
            Height = oDVOFFeature.Height;
            Elev = oDVOFFeature.Elev;
            IsMulti = oDVOFFeature.IsMulti;
            OID = oDVOFFeature.OID;
            FeatureShape = ((IClone)(oDVOFFeature.FeatureShape)).Clone() as IGeometry;
            BufferedGeometry = ((IClone)(oDVOFFeature.BufferedGeometry)).Clone() as IGeometry;
            Updated = oDVOFFeature.Updated;
            IsDelete = oDVOFFeature.IsDelete;
        }

        #endregion

        #region Private Methods
        private double ConvertCoords(string sCoordinate)
        {
            try
            {
                double dCoordinate = 0;

                // Pads a 7-character latitude to the 8-character DDDMMSSH layout. For example,
                // "453015N" becomes "0453015N". That parses as 45 + 30/60 + 15/3600 = 45.504167
                // degrees.
                if (sCoordinate.Length == 7)
                    sCoordinate = "0" + sCoordinate;
                else if (sCoordinate.Length != 8)
                    MessageBox.Show(WelreTo.Properties.Resources.DVOF_UnValicCoord);

                double dDegrees = System.Convert.ToDouble(sCoordinate.Substring(0, 3));
                double dMinutes = System.Convert.ToDouble(sCoordinate.Substring(3, 2)) / 60;
                double dSeconds = System.Convert.ToDouble(sCoordinate.Substring(5, 2)) / 3600;

                // Worked example: "1223045W" gives 122 + 30/60 + 45/3600 = 122.5125, which the W
                // suffix turns into -122.5125.
                dCoordinate = dDegrees + dMinutes + dSeconds;

                string sDirection = sCoordinate.Substring(7);

                // A hemisphere letter other than N, S, E or W returns 0 after the message. A parse
                // failure also returns 0, through the catch. The point then lands on the zero axis
                // instead of stopping the load.
                if (sDirection.ToUpper() == "S" || sDirection.ToUpper() == "W")
                    dCoordinate *= -1;
                else if (sDirection.ToUpper() != "N" && sDirection.ToUpper() != "E")
                {
                    MessageBox.Show(WelreTo.Properties.Resources.DVOF_UnValicCoord);
                    return 0;
                }

                return dCoordinate;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(mod_Utilities).Namespace, ex);
            }

            return 0;
        }
        #endregion


        /// <summary>
        /// Merges a later record into this one and sets Updated when anything changes.
        /// </summary>
        public void Update(DVOFFeature oUpdateFeature)
        {
            //Take as gospel that the new feature should become the current feature
            if (oUpdateFeature.IsDelete)
            {
                // A delete returns before any other comparison, so height, elevation and location
                // changes carried on a deleting record are ignored.
                IsDelete = true;
                Updated = true;
                return;
            }

            if (Elev != oUpdateFeature.Elev)
            {
                Elev = oUpdateFeature.Elev;
                Updated = true;
            }

            if (Height != oUpdateFeature.Height)
            {
                Height = oUpdateFeature.Height;
                Updated = true;
            }

            // Coordinates are compared at 7 decimal places, so tiny differences after parsing or
            // projection do not count as a move. The casts require both shapes to be points, or
            // this throws.
            if ((System.Math.Round(((IPoint)FeatureShape).X, 7) != System.Math.Round(((IPoint)oUpdateFeature.FeatureShape).X, 7))
                ||
                System.Math.Round(((IPoint)FeatureShape).Y,  7) != System.Math.Round(((IPoint)oUpdateFeature.FeatureShape).Y, 7))
            {
                // The buffer is replaced together with the point, so the collocation test follows
                // the new location.
                FeatureShape = ((IClone)(oUpdateFeature.FeatureShape)).Clone() as IGeometry;
                BufferedGeometry = ((IClone)(oUpdateFeature.BufferedGeometry)).Clone() as IGeometry;
                Updated = true;
            }
        }


        /// <summary>
        /// Releases the COM geometries this instance owns. Clones are used wherever geometry is
        /// taken from another record, so this never frees another record's objects.
        /// </summary>
        ~DVOFFeature()
        {
            if (FeatureShape != null)
            {
                Marshal.ReleaseComObject(FeatureShape);
                FeatureShape = null;
            }

            if (BufferedGeometry != null)
            {
                Marshal.ReleaseComObject(BufferedGeometry);
                BufferedGeometry = null;
            }
        }

        public override string ToString()
        {
            // FeatureShape must be a point. Otherwise poPoint is null and reading Y throws.
            IPoint poPoint = FeatureShape as IPoint;

            double dblLat = poPoint.Y;
            double dblLon = poPoint.X;
            // The values are joined with no separator, and the coordinates use the current
            // culture's default number format.
            return this.ClientKey + this.Height.ToString() + this.Elev.ToString() + dblLat.ToString() + dblLon.ToString();
        }
    }
}
