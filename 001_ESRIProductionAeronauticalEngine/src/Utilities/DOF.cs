using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// This class is used to hold the DOF string that is in the DOF text file.
    /// </summary>
    class DOF
    {
        /// <summary>
        /// Gets the OID.
        /// </summary>
        /// <value>The OID.</value>
        public int OID { get; private set; }
        /// <summary>
        /// Gets the Id.
        /// </summary>
        /// <value>The Id.</value>
        public string ID { get; private set; }
        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>The status.</value>
        public string Status { get; private set; }
        /// <summary>
        /// Gets the country.
        /// </summary>
        /// <value>The country.</value>
        public string Country { get; private set; }
        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>The state.</value>
        public string State { get; private set; }
        /// <summary>
        /// Gets the city.
        /// </summary>
        /// <value>The city.</value>
        public string City { get; private set; }
        /// <summary>
        /// Gets the latitude.
        /// </summary>
        /// <value>The latitude.</value>
        public string Latitude { get; private set; }
        /// <summary>
        /// Gets the longitude.
        /// </summary>
        /// <value>The longitude.</value>
        public string Longitude { get; private set; }
        /// <summary>
        /// Gets the type of the obs.
        /// </summary>
        /// <value>The type of the obs.</value>
        public string ObsType { get; private set; }
        /// <summary>
        /// Gets the quantity_ val.
        /// </summary>
        /// <value>The quantity_ val.</value>
        public int Quantity_Val { get; private set; }
        /// <summary>
        /// Gets the group_ code.
        /// </summary>
        /// <value>The group_ code.</value>
        public int Group_Code { get; private set; }
        /// <summary>
        /// Gets the height_ val.
        /// </summary>
        /// <value>The height_ val.</value>
        public double Height_Val { get; private set; }
        /// <summary>
        /// Gets the elev_ val.
        /// </summary>
        /// <value>The elev_ val.</value>
        public double Elev_Val { get; private set; }
        /// <summary>
        /// Gets the lighting descr_ TXT.
        /// </summary>
        /// <value>The lighting descr_ TXT.</value>
        public string LightingDescr_Txt { get; private set; }
        /// <summary>
        /// Gets the lighted_ code.
        /// </summary>
        /// <value>The lighted_ code.</value>
        public int Lighted_Code { get; private set; }
        /// <summary>
        /// Gets the geo accuracy_ val.
        /// </summary>
        /// <value>The geo accuracy_ val.</value>
        public double GeoAccuracy_Val { get; private set; }
        /// <summary>
        /// Gets the geo accuracy_ UOM.
        /// </summary>
        /// <value>The geo accuracy_ UOM.</value>
        public string GeoAccuracy_UOM { get; private set; }
        /// <summary>
        /// Gets the elev accuracy_ val.
        /// </summary>
        /// <value>The elev accuracy_ val.</value>
        public double ElevAccuracy_Val { get; private set; }
        /// <summary>
        /// Gets the marking descr_ TXT.
        /// </summary>
        /// <value>The marking descr_ TXT.</value>
        public string MarkingDesc_Txt { get; private set; }
        /// <summary>
        /// Gets the GARMETIX study.
        /// </summary>
        /// <value>The GARMETIX study.</value>
        public string GARMETIXStudy { get; private set; }
        /// <summary>
        /// Gets the action.
        /// </summary>
        /// <value>The action.</value>
        public string Action { get; private set; }
        /// <summary>
        /// Gets the date.
        /// </summary>
        /// <value>The date.</value>
        public string Date { get; private set; }
        /// <summary>
        /// Gets the chk sum.
        /// </summary>
        /// <value>The chk sum.</value>
        public string chkSum { get; private set; }
        /// <summary>
        /// Gets the latitude deg.
        /// </summary>
        /// <value>The latitude deg.</value>
        public double LatitudeDeg { get; private set; }
        /// <summary>
        /// Gets the longitude deg.
        /// </summary>
        /// <value>The longitude deg.</value>
        public double LongitudeDeg { get; private set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DOF"/> is processed.
        /// </summary>
        /// <value><c>true</c> if processed; otherwise, <c>false</c>.</value>
        public bool Processed { get; set; }
        /// <summary>
        /// Gets the effective date.
        /// </summary>
        /// <value>The effective date.</value>
        public DateTime EffectiveDate { get; private set; }
        /// <summary>
        /// Gets the remarks_ TXT.
        /// </summary>
        /// <value>The remarks_ TXT.</value>
        public string Remarks_Txt { get; private set; }
        /// <summary>
        /// Gets the geometry.
        /// </summary>
        /// <value>The geometry.</value>
        public IGeometry Geometry { get; private set; }
        /// <summary>
        /// Gets the GFID.
        /// </summary>
        /// <value>The GFID.</value>
        public string GFID { get; private set; }
        /// <summary>
        /// Gets the symbol code.
        /// </summary>
        /// <value>The symbol code.</value>
        public int SymbolCode { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DOF"/> class.
        /// </summary>
        /// <param name="ipFeature">The ip feature.</param>
        /// <param name="ipFieldIndexDictionary">The ip field index dictionary.</param>
        /// <param name="blnLoadIDOnly">if set to <c>true</c> [BLN load ID only].</param>
        public DOF(IFeature ipFeature, Dictionary<string, int> ipFieldIndexDictionary, bool blnLoadIDOnly = true)
        {
            // Reads from a stored feature. The ID and checksum are always loaded, so records can
            // be matched and compared cheaply. Every other attribute is read only when
            // blnLoadIDOnly is false, and an unknown key in ipFieldIndexDictionary throws
            // KeyNotFoundException.
            OID = ipFeature.OID;
            //Get Id
            ID = Utilities.WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["CLIENTKEY_ID"], "");
            //Get checksum
            chkSum = Utilities.WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["CRC_TXT"], "");

            // With the default blnLoadIDOnly of true, every other property keeps its type default,
            // such as null strings, zero heights and SymbolCode 0.
            if (!blnLoadIDOnly)
            {
                Latitude = Utilities.WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["LAT_TXT"], "");
                Longitude = Utilities.WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["LONG_TXT"], "");
                ObsType = Utilities.WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["DESCRTYPE_TXT"], "");
                Quantity_Val = Utilities.WorkspaceUtilities.GetValue<int>(ipFeature, ipFieldIndexDictionary["QUANTITY_VAL"], 0);
                Group_Code = Utilities.WorkspaceUtilities.GetValue<short>(ipFeature, ipFieldIndexDictionary["GROUP_CODE"], 0);
                Height_Val = Utilities.WorkspaceUtilities.GetValue<double>(ipFeature, ipFieldIndexDictionary["HEIGHT_VAL"], 0);
                Elev_Val = Utilities.WorkspaceUtilities.GetValue<double>(ipFeature, ipFieldIndexDictionary["ELEV_VAL"], 0);
                LightingDescr_Txt = Utilities.WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["LIGHTINGDESCR_TXT"], "");
                Lighted_Code = Utilities.WorkspaceUtilities.GetValue<short>(ipFeature, ipFieldIndexDictionary["LIGHTED_CODE"], 0);
                // When the field holds no value, -9999 is used as the "unknown" accuracy, which
                // matches the default that the text parsers assign.
                GeoAccuracy_Val = Utilities.WorkspaceUtilities.GetValue<double>(ipFeature, ipFieldIndexDictionary["GEOACCURACY_VAL"], -9999);
                GeoAccuracy_UOM = Utilities.WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["GEOACCURACY_UOM"], "");
                ElevAccuracy_Val = Utilities.WorkspaceUtilities.GetValue<double>(ipFeature, ipFieldIndexDictionary["ELEVACCURACY_VAL"], -9999);
                MarkingDesc_Txt = Utilities.WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["MARKINGDESCR_TXT"], "");
                GARMETIXStudy = Utilities.WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["IDENT_TXT"], "");

                //Geometry
                Geometry = ipFeature.ShapeCopy;
                // This assumes the shape is a point. With any other geometry the cast yields null
                // and reading Y throws.
                LatitudeDeg = (Geometry as IPoint).Y;
                LongitudeDeg = (Geometry as IPoint).X;
                Action = Utilities.WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["ACTION_CODE"], "");
                GFID = Utilities.WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["GFID"], "");
                Status = Utilities.WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["STATUS_CODE"], "");

                // Symbol rule: height above 999 gives 2, otherwise 1. A windmill overrides this
                // with 64, and being lit adds 4. For example, a lit 1200 tower gives 2 + 4 = 6,
                // and a lit windmill gives 68.
                SymbolCode = Height_Val > 999 ? 2 : 1;
                if (ObsType == "WINDMILL")
                {
                    SymbolCode = 64;
                }
                SymbolCode = SymbolCode + ((Lighted_Code == 1) ? 4 : 0);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DOF"/> class.
        /// </summary>
        /// <param name="sLine">The s line.</param>
        public DOF(string sLine, bool blnUpdate, int iAddedChars)
        {
            // Parses one line of the fixed column layout. iAddedChars widens the obstacle type
            // field and moves every later column right by the same amount. A line that is too
            // short throws ArgumentOutOfRangeException, and a non-numeric field makes Convert
            // throw FormatException.
            Processed = false;
            OID = -1;
            ID = sLine.Substring(0, 9).Trim();
            Status = sLine.Substring(10, 1).Trim();
            Country = sLine.Substring(12, 2).Trim();
            State = sLine.Substring(15, 2).Trim();
            City = sLine.Substring(18, 15).Trim();
            // Columns 12 to 33 span the country, state and city fields together with their
            // separator blanks. Collapsing double spaces gives a single-spaced text.
            Remarks_Txt = sLine.Substring(12, 22).Trim(); //Combine Country, State & City and trim
            // Replace makes only one pass, so a run of three or more spaces is reduced but can
            // still leave a double space behind.
            Remarks_Txt = Remarks_Txt.Replace("  ", " ").Trim();  //Format needs a single space be ween each value.

            string lat_deg_pnt = sLine.Substring(35, 2).Trim();
            string lat_min = sLine.Substring(38, 2).Trim();
            string lat_sec = sLine.Substring(41, 5).Trim();
            string lat_hemi = sLine.Substring(46, 1).Trim();

            string lon_deg_pnt = sLine.Substring(48, 3).Trim();
            string lon_min = sLine.Substring(52, 2).Trim();
            string lon_sec = sLine.Substring(55, 5).Trim();
            string lon_hemi = sLine.Substring(60, 1).Trim();

            Latitude = string.Format("{0}° {1}' {2}\" {3}", lat_deg_pnt, lat_min, lat_sec, lat_hemi);
            Longitude = string.Format("{0}° {1}' {2}\" {3}", lon_deg_pnt, lon_min, lon_sec, lon_hemi);

            //Convert this lat, lon deg, min, sec to decimal.
            LatitudeDeg = Convert.ToDouble(lat_deg_pnt) + (Convert.ToDouble(lat_min) / 60) + (Convert.ToDouble(lat_sec) / 3600);
            if (lat_hemi.ToUpper() == "S")
            {
                LatitudeDeg = LatitudeDeg * -1;
            }

            LongitudeDeg = Convert.ToDouble(lon_deg_pnt) + (Convert.ToDouble(lon_min) / 60) + (Convert.ToDouble(lon_sec) / 3600);
            if (lon_hemi.ToUpper() == "W")
            {
                LongitudeDeg = LongitudeDeg * -1;
            }

            ObsType = sLine.Substring(62, 12 + iAddedChars).Trim();

            string qty = sLine.Substring(75 + iAddedChars, 1).Trim();  //Obstruction_quantity
            // The quantity is a single character, so it ranges from 0 to 9. A blank field makes
            // Convert.ToInt32 throw FormatException.
            Quantity_Val = Convert.ToInt32(qty);
            Group_Code = Quantity_Val > 1 ? 1 : 0;

            Height_Val = Convert.ToDouble(sLine.Substring(77 + iAddedChars, 5));  //Height AGL
            Elev_Val = Convert.ToDouble(sLine.Substring(83 + iAddedChars, 5));   //Height AMSL

            string sLighting = sLine.Substring(89 + iAddedChars, 1).Trim();  //light indicator
            // The value is reset before mapping because PopulateLightAttributes sets it to 1 only
            // for the high intensity codes.
            Lighted_Code = 0;
            PopulateLightAttributes(sLighting);

            PopulateHorizontalAccuracy(sLine.Substring(91 + iAddedChars, 1));  //Horizontal_accuracy_feet
            PopulateVerticalAccuracy(sLine.Substring(93 + iAddedChars, 1));  //Vertical accuracy
            MarkingDesc_Txt = PopulateMapping(sLine.Substring(95 + iAddedChars, 1)).Trim();  //Marking or Mapping indicator
            GARMETIXStudy = sLine.Substring(97 + iAddedChars, 14).Trim();   //Garmetix-stdy-no
            Action = sLine.Substring(112 + iAddedChars, 1).Trim();  //Action-ind

            // Seven characters of year followed by day of year. For example, 2021032 gives 1 Jan
            // 2021 plus 31 days, which is 1 Feb 2021. A day of year of 0 yields 31 Dec of the
            // previous year.
            Date = sLine.Substring(114 + iAddedChars, 7);              //Julian Date
            int iYear = Convert.ToInt32(Date.Substring(0, 4));
            int iJulian = Convert.ToInt32(Date.Substring(4));
            DateTime StartOfYear = new DateTime(iYear, 1, 1);
            StartOfYear = StartOfYear.AddDays(iJulian - 1);
            EffectiveDate = StartOfYear;

            // The checksum is everything from this column to the end of the line, taken as it
            // stands and not trimmed.
            chkSum = sLine.Substring(122 + iAddedChars);

            // The same symbol rule as for features, except that windmills are not special-cased
            // here.
            SymbolCode = Height_Val > 999 ? 2 : 1;
            SymbolCode = SymbolCode + ((Lighted_Code == 1) ? 4 : 0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DOF"/> class.
        /// </summary>
        /// <param name="sLine">The s line.</param>
        public DOF(string sLine, Dictionary<string, DOFConfigSetting> settingDictionary, Dictionary<string, DOFMapping> dofMappingDictionary)
        {
            // Parses a line whose column positions come from the configuration. A key missing from
            // settingDictionary throws KeyNotFoundException. An invalid setting returns "", which
            // makes the numeric conversions below throw FormatException.
            Processed = false;
            OID = -1;
            int startIndex = settingDictionary["OAS_CODE"].StartIndexCode;
            int endIndex = settingDictionary["OBSTACLE_NUMBER"].EndIndexCode;
            // The second argument of Substring is a length, so it is derived from the end index.
            // The result is the span from OAS_CODE to OBSTACLE_NUMBER.
            ID = sLine.Substring(startIndex, endIndex - startIndex + 1).Trim(); 
            Status = settingDictionary["VERIFICATION_STATUS"].GetValue(sLine); 
            Country = settingDictionary["COUNTRY_IDENTIFIER"].GetValue(sLine); 
            State = settingDictionary["STATE_IDENTIFIER"].GetValue(sLine); 
            City = settingDictionary["CITY_NAME"].GetValue(sLine); 
            Remarks_Txt = string.Format("{0} {1} {2}", Country, State, City).Trim(); //Combine Country, State & City and trim
            Remarks_Txt = Remarks_Txt.Replace("  ", " ").Trim();  //Format needs a single space be ween each value.

            string lat_deg_pnt = settingDictionary["LATITUDE_DEGREES"].GetValue(sLine); 
            string lat_min = settingDictionary["LATITUDE_MINUTES"].GetValue(sLine); 
            string lat_sec = settingDictionary["LATITUDE_SECONDS"].GetValue(sLine); 
            string lat_hemi = settingDictionary["LATITUDE_HEMISPHERE"].GetValue(sLine); 

            string lon_deg_pnt = settingDictionary["LONGITUDE_DEGREES"].GetValue(sLine); 
            string lon_min = settingDictionary["LONGITUDE_MINUTES"].GetValue(sLine); 
            string lon_sec = settingDictionary["LONGITUDE_SECONDS"].GetValue(sLine); 
            string lon_hemi = settingDictionary["LONGITUDE_HEMISPHERE"].GetValue(sLine); 

            Latitude = string.Format("{0}° {1}' {2}\" {3}", lat_deg_pnt, lat_min, lat_sec, lat_hemi);
            Longitude = string.Format("{0}° {1}' {2}\" {3}", lon_deg_pnt, lon_min, lon_sec, lon_hemi);

            //Convert this lat, lon deg, min, sec to decimal.
            LatitudeDeg = Convert.ToDouble(lat_deg_pnt) + (Convert.ToDouble(lat_min) / 60) + (Convert.ToDouble(lat_sec) / 3600);
            if (lat_hemi.ToUpper() == "S")
            {
                LatitudeDeg = LatitudeDeg * -1;
            }

            LongitudeDeg = Convert.ToDouble(lon_deg_pnt) + (Convert.ToDouble(lon_min) / 60) + (Convert.ToDouble(lon_sec) / 3600);
            if (lon_hemi.ToUpper() == "W")
            {
                LongitudeDeg = LongitudeDeg * -1;
            }

            ObsType = settingDictionary["OBSTACLE_TYPE"].GetValue(sLine); 

            string qty = settingDictionary["QUANTITY"].GetValue(sLine); 
            Quantity_Val = Convert.ToInt32(qty);
            Group_Code = Quantity_Val > 1 ? 1 : 0;

            string agl_ht = settingDictionary["AGL_HT"].GetValue(sLine); 
            string amsl_ht = settingDictionary["AMSL_HT"].GetValue(sLine); 
            Height_Val = Convert.ToDouble(agl_ht);
            Elev_Val = Convert.ToDouble(amsl_ht);

            string sLighting = settingDictionary["LIGHTING"].GetValue(sLine); 
            Lighted_Code = 0;
            // Lighted_Code stays 0 unless the "lighted_code" mapping yields an integer for this
            // lighting key.
            PopulateLightAttributesWithMapping(dofMappingDictionary, sLighting);

            string horizontalAccuracy = settingDictionary["HORIZONTAL_ACCURACY"].GetValue(sLine); 
            string verticalAccuracy = settingDictionary["VERTICAL_ACCURACY"].GetValue(sLine); 
            PopulateHorizontalAccuracyWithMapping(dofMappingDictionary, horizontalAccuracy);
            PopulateVerticalAccuracyWithMapping(dofMappingDictionary, verticalAccuracy);
            string sMark_Ind = settingDictionary["MARK_INDICATOR"].GetValue(sLine); 
            // Returns null when the MarkIndicator mapping or the key is missing.
            MarkingDesc_Txt = GetValueFromDictionaryAndMapping(dofMappingDictionary, "MarkIndicator", sMark_Ind);
            GARMETIXStudy = settingDictionary["FAASTUDY_NUMBER"].GetValue(sLine); 
            Action = settingDictionary["ACTION"].GetValue(sLine); 

            Date = settingDictionary["JULIAN_DATE"].GetValue(sLine); //Julian Date
            int iYear = Convert.ToInt32(Date.Substring(0, 4));
            int iJulian = Convert.ToInt32(Date.Substring(4));
            DateTime StartOfYear = new DateTime(iYear, 1, 1);
            StartOfYear = StartOfYear.AddDays(iJulian - 1);
            EffectiveDate = StartOfYear;
            // The checksum is computed here, not read from the line. The parsed fields are joined
            // with single spaces, then MD5 is taken over the UTF-8 bytes and written as 32
            // uppercase hex characters. Changing the order or the choice of fields changes every
            // checksum, so stored values would no longer match.
            string chk = ID+" "+Status+" "+Country+" "+State+" "+City+" "+lat_deg_pnt+" "+lat_min+" "+lat_sec+" "+lat_hemi+" "+lon_deg_pnt+" "+lon_min+" "+lon_sec+" "+lon_hemi+" "+ObsType+" "+qty+" "+agl_ht+" "+amsl_ht+" "+sLighting+" "+horizontalAccuracy+" "+verticalAccuracy+" "+sMark_Ind+" "+GARMETIXStudy+" "+Date;
            using (MD5 md5 = MD5.Create())
            {
                chkSum = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(chk))).Replace("-", string.Empty);
            }

            SymbolCode = Height_Val > 999 ? 2 : 1;
            SymbolCode = SymbolCode + ((Lighted_Code == 1) ? 4 : 0);


        }

        /// <summary>
        /// Populates the light attributes with mapping.
        /// </summary>
        /// <param name="dofMappingDictionary">The dof mapping dictionary.</param>
        /// <param name="sLighting">The s lighting.</param>
        private void PopulateLightAttributesWithMapping(Dictionary<string, DOFMapping> dofMappingDictionary, string sLighting)
        {
            LightingDescr_Txt = GetValueFromDictionaryAndMapping(dofMappingDictionary, "lighting", sLighting);  //Lighting indicator
            var lighted_CodeKeyValue = GetValueFromDictionaryAndMapping(dofMappingDictionary, "lighted_code", sLighting);
            int iLight = -1;
            if (int.TryParse(lighted_CodeKeyValue, out iLight))
            {
                Lighted_Code = iLight;
            }
        }

        /// <summary>
        /// Looks up a value in two stages. The mapping name is matched case-insensitively against
        /// the dictionary keys, then the key inside that mapping is matched the same way. Either
        /// miss returns null. A null keyName throws.
        /// </summary>
        private string GetValueFromDictionaryAndMapping(Dictionary<string, DOFMapping> dofMappingDictionary, string settingName, string keyName)
        {
            var settingKey = dofMappingDictionary.Keys.Where(o => o.ToLower() == settingName.ToLower()).Select(o => o).FirstOrDefault();
            if (!string.IsNullOrEmpty(settingKey))
            {
                var mapping = dofMappingDictionary[settingKey];
                return mapping.KeyValues.Where(o => o.Key.ToLower() == keyName.ToLower()).Select(o => o.Value).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Populates the mapping.
        /// </summary>
        /// <param name="sMapping">The s mapping.</param>
        /// <returns></returns>
        private string PopulateMapping(string sMapping)
        {
            // Codes that are not listed are returned unchanged, so the raw character passes
            // through.
            string sLighting = sMapping;
            switch (sMapping)
            {
                case "P":
                    sLighting = "Orange or Orange and White Paint";
                    break;
                case "W":
                    sLighting = "White Paint Only";
                    break;
                case "M":
                    sLighting = "Marked";
                    break;
                case "F":
                    sLighting = "Flag Marker";
                    break;
                case "S":
                    sLighting = "Spherical Marker";
                    break;
                case "N":
                    sLighting = "None";
                    break;
                case "U":
                    sLighting = "Unknown";
                    break;
            }
            return sLighting;
        }

        /// <summary>
        /// Gets the point.
        /// </summary>
        /// <param name="ipSpatialReference">The ip spatial reference.</param>
        /// <returns></returns>
        public IGeometry GetPoint(ISpatialReference ipSpatialReference)
        {
            // ArcObjects points take X first, so longitude goes before latitude.
            IPoint ipPoint = new PointClass();
            ipPoint.PutCoords(LongitudeDeg, LatitudeDeg);
            ipPoint.SpatialReference = ipSpatialReference;
            return ipPoint;
        }

        /// <summary>
        /// Populates the light attributes.
        /// </summary>
        /// <param name="sLighting">The s lighting.</param>
        private void PopulateLightAttributes(string sLighting)
        {
            // Only the H and S codes mark the obstacle as lit, which adds 4 to SymbolCode. An
            // unknown code leaves LightingDescr_Txt unset.
            switch (sLighting)
            {
                case "R":
                case "r":
                    LightingDescr_Txt = "Red";
                    break;
                case "D":
                case "d":
                    LightingDescr_Txt = "Medium intensity White Strobe & Red";
                    break;
                case "H":
                case "h":
                    LightingDescr_Txt = "High Intensity White Strobe & Red";
                    Lighted_Code = 1;
                    break;
                case "M":
                case "m":
                    LightingDescr_Txt = "Medium Intensity White Strobe";
                    break;
                case "S":
                case "s":
                    LightingDescr_Txt = "High Intensity White Strobe";
                    Lighted_Code = 1;
                    break;
                case "F":
                case "f":
                    LightingDescr_Txt = "Flood";
                    break;
                case "C":
                case "c":
                    LightingDescr_Txt = "Dual Medium Catenary";
                    break;
                case "W":
                case "w":
                    LightingDescr_Txt = "Synchronized Red Lighting";
                    break;
                case "L":
                case "l":
                    LightingDescr_Txt = "Lighted (Type Unknown)";
                    break;
                case "N":
                case "n":
                    LightingDescr_Txt = "None";
                    break;
                case "U":
                case "u":
                    LightingDescr_Txt = "Unknown";
                    break;
                default:
                    Lighted_Code = 0;
                    break;
            }
        }

        private void PopulateHorizontalAccuracyWithMapping(Dictionary<string, DOFMapping> dofMappingDictionary, string sHorizAccuracy)
        {
            // The value and its unit come from two separate mappings that share the same raw key.
            string horizontalAccuracy = GetValueFromDictionaryAndMapping(dofMappingDictionary, "HorizontalAccuracy", sHorizAccuracy);
            string horizontalAccuracyUOM = GetValueFromDictionaryAndMapping(dofMappingDictionary, "HorizontalAccuracyUOM", sHorizAccuracy);
            // An empty or missing mapping leaves GeoAccuracy_Val at its default of 0, not at
            // -9999.
            if (!string.IsNullOrEmpty(horizontalAccuracy))
            {
                if (horizontalAccuracy.ToLower().Trim()=="unknown")
                {
                    GeoAccuracy_Val = -9999;
                }
                else
                {
                    double dHorizVal = -9999;
                    // If parsing fails, TryParse sets dHorizVal to 0, overwriting the -9999
                    // initial value.
                    double.TryParse(horizontalAccuracy, out dHorizVal);
                    GeoAccuracy_Val = dHorizVal;
                    GeoAccuracy_UOM = horizontalAccuracyUOM;
                }
            }
        }
        private void PopulateVerticalAccuracyWithMapping(Dictionary<string, DOFMapping> dofMappingDictionary, string sVerticalAccuracy)
        {
            // The mapping name must match the configuration spelling exactly, apart from case. The
            // misspelled name is the one being looked up.
            string verticalAccuracy = GetValueFromDictionaryAndMapping(dofMappingDictionary, "VertictalAccuracy", sVerticalAccuracy);
            if (!string.IsNullOrEmpty(verticalAccuracy))
            {
                if (verticalAccuracy.ToLower().Trim() == "unknown")
                {
                    ElevAccuracy_Val = -9999;
                }
                else
                {
                    double dVertVal = -9999;
                    // If parsing fails, dVertVal becomes 0, not -9999.
                    double.TryParse(verticalAccuracy, out dVertVal);
                    ElevAccuracy_Val = dVertVal;
                }
            }
        }

        /// <summary>
        /// Populates the horizontal accuracy.
        /// </summary>
        /// <param name="sHorizAccuracy">The s horiz accuracy.</param>
        private void PopulateHorizontalAccuracy(string sHorizAccuracy)
        {
            switch (sHorizAccuracy)
            {
                case "1":
                    GeoAccuracy_Val = 20;
                    GeoAccuracy_UOM = "FT";
                    break;
                case "2":
                    GeoAccuracy_Val = 50;
                    GeoAccuracy_UOM = "FT";
                    break;
                case "3":
                    GeoAccuracy_Val = 100;
                    GeoAccuracy_UOM = "FT";
                    break;
                case "4":
                    GeoAccuracy_Val = 250;
                    GeoAccuracy_UOM = "FT";
                    break;
                case "5":
                    GeoAccuracy_Val = 500;
                    GeoAccuracy_UOM = "FT";
                    break;
                case "6":
                    GeoAccuracy_Val = 1000;
                    GeoAccuracy_UOM = "FT";
                    break;
                case "7":
                    // 5 * 0.1 in nautical miles, which is 0.5 NM.
                    GeoAccuracy_Val = 5 * 0.1;
                    GeoAccuracy_UOM = "NM";
                    break;
                case "8":
                    GeoAccuracy_Val = 1;
                    GeoAccuracy_UOM = "NM";
                    break;
                default:
                    // Any other code stores -9999 as unknown and leaves GeoAccuracy_UOM null.
                    GeoAccuracy_Val = -9999;
                    break;
            }
        }

        //Populate the vertical accuracy
        //MSL vertical accuracy nominal value in feet. -
        //Value Values US 
        //A     ±3
        //B     ±10
        //C     ±20
        //D     ±50
        //E     ±125
        //F     ±250
        //G     ±500
        //H     ±1000
        private void PopulateVerticalAccuracy(string sVertAccuracy)
        {
            switch (sVertAccuracy)
            {
                case "A":
                    ElevAccuracy_Val = 3;
                    break;
                case "B":
                    ElevAccuracy_Val = 10;
                    break;
                case "C":
                    ElevAccuracy_Val = 20;
                    break;
                case "D":
                    ElevAccuracy_Val = 50;
                    break;
                case "E":
                    ElevAccuracy_Val = 125;
                    break;
                case "F":
                    ElevAccuracy_Val = 250;
                    break;
                case "G":
                    ElevAccuracy_Val = 500;
                    break;
                case "H":
                    ElevAccuracy_Val = 1000;
                    break;
                default:
                    ElevAccuracy_Val = -9999;
                    break;
            }
        }
    }
}
