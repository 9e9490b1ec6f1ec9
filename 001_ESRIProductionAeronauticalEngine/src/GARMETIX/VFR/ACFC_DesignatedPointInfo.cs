/*
 * Turns geodatabase rows and features into plain record objects for designated points, navaid
 * systems, ATS routes, enroute information, designated-point/navaid links and airway floors. Each
 * constructor takes a row and a dictionary that maps field names to column indexes, and reads each
 * value through WorkspaceUtilities.GetValue with "" or 0 as the fallback. A field name missing
 * from the dictionary makes the indexer throw KeyNotFoundException. The route record works out a
 * route type from several coded fields and sets two flags from it. The airway-floor record splits
 * a comma-separated description into floor entries, each parsed from "value unit" or "distance
 * unit value unit" text.
 */
using System.Linq;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;
using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
    /// <summary>
    /// Record for a designated point: its GFID, ident, name and a copy of its shape.
    /// </summary>
    internal class ACFC_DesignatedPointInfo
    {
        public string GFID { get; private set; }
        public string Ident { get; private set; }
        public string Name { get; private set; }
        public ESRI.ArcGIS.Geometry.IGeometry Geometry { get; private set; }

        public ACFC_DesignatedPointInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            this.GFID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["GFID"], "");
            this.Ident = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["IDENT_TXT"], "");
            this.Name = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["NAME_TXT"], "");
            // The row must also be an IFeature, because the result of the cast is dereferenced
            // directly. ShapeCopy gives this record a geometry separate from the row's own shape.
            this.Geometry = (ipRow as IFeature).ShapeCopy;
        }

        /// <summary>
        /// Returning GFID means lists and debug views show the point's identifier.
        /// </summary>
        public override string ToString()
        {
            return GFID;
        }
    }

    /// <summary>
    /// Same fields as the designated point but with no geometry, so a plain table row is enough
    /// here.
    /// </summary>
    internal class ACFC_NavaidSystemInfo
    {
        public string GFID { get; private set; }
        public string Ident { get; private set; }
        public string Name { get; private set; }

        public ACFC_NavaidSystemInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            this.GFID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["GFID"], "");
            this.Ident = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["IDENT_TXT"], "");
            this.Name = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["NAME_TXT"], "");
        }

        public override string ToString()
        {
            return GFID;
        }
    }

    /// <summary>
    /// Record for one ATS route feature. RouteType is derived from coded fields, and
    /// UseRoutePortion and IsLFMF are derived from RouteType.
    /// </summary>
    internal class ACFC_ATSRouteInfo
    {
        public string GFID { get; private set; }
        public string RoutePortionID { get; private set; }
        public string EnrouteInformationID { get; private set; }
        public string StartPointID { get; private set; }
        public string EndPointID { get; private set; }
        public string Ident { get; private set; }
        public double ChangeOverDistance { get; private set; }
        public AirwayFlareRouteType RouteType { get; private set; }
        public double LeftWidth { get; private set; }
        public double RightWidth { get; private set; }
        public ESRI.ArcGIS.Geometry.IGeometry Geometry { get; private set; }
       
        //RoutePortion members
        public bool UseRoutePortion { get; private set; }
        public bool IsLFMF { get; private set; }

        public ACFC_ATSRouteInfo(IFeature ipFeature, Dictionary<string, int> ipFieldIndexDictionary)
        {
            this.GFID = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["GFID"], "");
            this.RoutePortionID = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["ROUTEPORTION_ID"], "");
            this.StartPointID = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["STARTPOINT_ID"], "");
            this.Ident = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["IDENT_TXT"], "");
            this.EnrouteInformationID = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["ENROUTEINFORMATION_ID"], "");
            this.EndPointID = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["ENDPOINT_ID"], "");
            this.ChangeOverDistance = WorkspaceUtilities.GetValue<double>(ipFeature, ipFieldIndexDictionary["COPDIST_VAL"], 0);
            this.LeftWidth = WorkspaceUtilities.GetValue<double>(ipFeature, ipFieldIndexDictionary["WIDTHLEFT_VAL"], 0);
            this.RightWidth = WorkspaceUtilities.GetValue<double>(ipFeature, ipFieldIndexDictionary["WIDTHRIGHT_VAL"], 0);
            // RouteType has to be assigned before PopulateLFMF_RoutePortion runs on the next
            // lines, because that method switches on it.
            this.RouteType = GetRouteType(ipFeature, ipFieldIndexDictionary["DATASOURCE_TXT"], ipFieldIndexDictionary["ROUTETYPE_CODE"], ipFieldIndexDictionary["LEVEL_CODE"], ipFieldIndexDictionary["FREQUENCYCLASS_CODE"]);
            this.Geometry = ipFeature.ShapeCopy;
            PopulateLFMF_RoutePortion();
        }

        /// <summary>
        /// ForeignRoutes, RNAV, JetRoutes, Other and any unlisted value set UseRoutePortion true
        /// and IsLFMF false. UHF_VHF sets both false. LF_MF sets UseRoutePortion false and IsLFMF
        /// true.
        /// </summary>
        void PopulateLFMF_RoutePortion()
        {
            IsLFMF = false;
            switch (RouteType)
            {
                case AirwayFlareRouteType.ForeignRoutes:
                case AirwayFlareRouteType.RNAV:
                case AirwayFlareRouteType.JetRoutes:
                case AirwayFlareRouteType.Other:
                    this.UseRoutePortion = true;
                    break;
                case AirwayFlareRouteType.UHF_VHF:
                    this.UseRoutePortion = false;
                    IsLFMF = false;
                    break;
                case AirwayFlareRouteType.LF_MF:
                    this.UseRoutePortion = false;
                    IsLFMF = true;
                    break;
                default:
                    this.UseRoutePortion = true;
                    break;
            }
        }

        /// <summary>
        /// Walks a decision tree over four fields and starts from Other, so any branch that doesn't
        /// match keeps Other. For example, datasource "", route type "conv", level "b" and
        /// frequency class "b" trace through CONV, then L/B, then B, and give LF_MF. Route type
        /// "CONV" with an empty level code stays Other.
        /// </summary>
        AirwayFlareRouteType GetRouteType(IFeature ipFeature, int iDataSource_TxtIndex, int iRouteType_CodeIndex, int iLevel_CodeIndex, int iFrequencyClass_CodeIndex)
        {
            AirwayFlareRouteType routeType = AirwayFlareRouteType.Other;
            try
            {
                object objValue = ipFeature.get_Value(iDataSource_TxtIndex);
                string datasource = objValue == null ? "" : objValue.ToString();
                // A datasource of "ADDE" in any case decides ForeignRoutes, and none of the other
                // codes are read.
                if (!string.IsNullOrEmpty(datasource) && datasource.Equals("ADDE", System.StringComparison.InvariantCultureIgnoreCase))
                {
                    routeType = AirwayFlareRouteType.ForeignRoutes;
                }
                else
                {
                    objValue = ipFeature.get_Value(iRouteType_CodeIndex);
                    string route_type = objValue == null ? "" : objValue.ToString();
                    if (!string.IsNullOrEmpty(route_type))
                    {
                        if (route_type.ToUpper() == "RNAV")
                        {
                            routeType = AirwayFlareRouteType.RNAV;
                        }
                        else if (route_type.ToUpper() == "CONV")
                        {
                            objValue = ipFeature.get_Value(iLevel_CodeIndex);
                            string level_code = objValue == null ? "" : objValue.ToString();
                            if (!string.IsNullOrEmpty(level_code))
                            {
                                if (level_code.ToUpper() == "U")
                                {
                                    routeType = AirwayFlareRouteType.JetRoutes;
                                }
                                else if (level_code.ToUpper() == "L" || level_code.ToUpper() == "B")
                                {
                                    objValue = ipFeature.get_Value(iFrequencyClass_CodeIndex);
                                    string frequencyClass_code = objValue == null ? "" : objValue.ToString();
                                    if (!string.IsNullOrEmpty(frequencyClass_code))
                                    {
                                        if (frequencyClass_code.ToUpper() == "A")
                                        {
                                            routeType = AirwayFlareRouteType.UHF_VHF;
                                        }
                                        else if (frequencyClass_code.ToUpper() == "B")
                                        {
                                            routeType = AirwayFlareRouteType.LF_MF;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }                
            }
            catch (System.Exception ex)
            {
                // A failure while reading values is passed to the shared exception handler rather
                // than thrown. The method then returns whatever type had been set before the
                // failure, which is Other unless a later step failed.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return routeType;
        }
    }

    /// <summary>
    /// Record for an enroute information row: its GFID, dogleg point id and a distance that
    /// defaults to 0.
    /// </summary>
    internal class ACFC_EnrouteInformationInfo
    {
        public string GFID { get; private set; }
        public string DogLegPoint_ID { get; private set; }
        public double Distance { get; private set; }

        public ACFC_EnrouteInformationInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            this.GFID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["GFID"], "");
            this.DogLegPoint_ID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["DoglegPoint_Id"], "");
            this.Distance = WorkspaceUtilities.GetValue<double>(ipRow, ipFieldIndexDictionary["DISTANCE_VAL"], 0);
        }
    }

    /// <summary>
    /// Link record that pairs a designated point with a navaid system by their GFIDs.
    /// </summary>
    internal class ACFC_DesigPt_NavSysInfo
    {
        public string DesignatedPointGFID { get; private set; }
        public string NavaidSystemGFID { get; private set; }
        public ACFC_DesigPt_NavSysInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            this.DesignatedPointGFID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["DESIGNATEDPOINT_ID"], "");
            this.NavaidSystemGFID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["NAVAIDSYSTEM_ID"], "");
        }
    }

    /// <summary>
    /// Record for an airway floor row: the route, its start and end points, and the floor entries
    /// parsed from DESCRIPTION_TXT.
    /// </summary>
    internal class ACFC_AirwayFloorsInfo
    {
        public string RouteIdent { get; private set; }
        public string StartPointID { get; private set; }
        public string EndPointID { get; private set; }
        public string StartIdent { get; private set; }
        public string EndIdent { get; private set; }
        public int StartPointType { get; private set; }
        public int EndPointType { get; private set; }
        public string Description { get; private set; }
        public List<ACFC_FloorDescription> FloorDescriptionList { get; private set; }
        public bool IsValid { get; private set; }
        /// <summary>
        /// The constructor sets these to -999. They keep that value until a caller assigns them, so
        /// -999 can be told apart from a real distance of 0.
        /// </summary>
        public double StartDistance { get; set; }
        public double EndDistance { get; set; }

        /// <summary>
        /// These two indexes are never set in this class, so they stay 0 until a caller sets them.
        /// </summary>
        public int StartGeometryIndex { get; set; }
        public int EndGeometryIndex { get; set; }

        public ACFC_AirwayFloorsInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            this.RouteIdent = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["ROUTEIDENT_TXT"], "");
            this.StartPointID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["STARTPOINT_ID"], "");
            this.StartIdent = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["STARTPOINTIDENT_TXT"], "");
            // The code is read as a short with a fallback of 0 and then widened to int.
            this.StartPointType = System.Convert.ToInt32(WorkspaceUtilities.GetValue<short>(ipRow, ipFieldIndexDictionary["STARTPOINTTYPE_CODE"], 0));
            this.EndPointID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["ENDPOINT_ID"], "");
            this.EndIdent = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["ENDPOINTIDENT_TXT"], "");
            this.EndPointType = System.Convert.ToInt32(WorkspaceUtilities.GetValue<short>(ipRow, ipFieldIndexDictionary["ENDPOINTTYPE_CODE"], 0));
            this.Description = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["DESCRIPTION_TXT"], "");

            // This has to run after Description is read, because the parsing works on that
            // property.
            PopulateFloorDescriptions();

            StartDistance = -999;
            EndDistance = -999;
        }

        /// <summary>
        /// Each comma-separated piece becomes one ACFC_FloorDescription. For "1000 AGL, 5 MILES
        /// 2000 MSL" the second piece keeps its leading space, but that space is dropped later when
        /// the piece is split on spaces with RemoveEmptyEntries.
        /// </summary>
        void PopulateFloorDescriptions()
        {
            FloorDescriptionList = new List<ACFC_FloorDescription>();
            if (!string.IsNullOrEmpty(Description))
            {
                List<string> descriptionList = Description.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries).ToList();
                foreach (string sub in descriptionList)
                {
                    FloorDescriptionList.Add(new ACFC_FloorDescription(sub));
                }
            }
            // The record is valid only if there is at least one entry and every entry is valid. An
            // empty or comma-only description gives an empty list and so IsValid is false.
            IsValid = (FloorDescriptionList.Count > 0 && FloorDescriptionList.Where(o => o.IsValid == false).Count() == 0);
        }
    }

    /// <summary>
    /// One parsed floor entry: a floor height with its unit, plus an optional leading distance with
    /// its unit.
    /// </summary>
    internal class ACFC_FloorDescription
    {
        public double Distance { get; private set; }
        public double Floor { get; private set; }
        public ESRI.ArcGIS.esriSystem.esriUnits DistanceUOM { get; private set; }
        public string FloorUOM { get; private set; }
        public bool IsValid { get; private set; }
        public bool HasDistance { get; private set; }

        /// <summary>
        /// The parameterless form gives a floor of 12 with unit AGL. IsValid and HasDistance stay
        /// false, and Distance stays 0.
        /// </summary>
        public ACFC_FloorDescription()
        {
            Floor = 12;
            FloorUOM = "AGL";
        }

        /// <summary>
        /// Only two or four space-separated tokens are accepted. Any other count leaves IsValid
        /// false. For example, "3 MILES 1200 agl" parses the distance from "3 MILES" and then the
        /// floor from "1200 agl".
        /// </summary>
        public ACFC_FloorDescription(string sDescription)
        {
            IsValid = false;
            HasDistance = false;
            if (!string.IsNullOrEmpty(sDescription))
            {
                List<string> pieces = sDescription.Split(" ".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries).ToList();
                if (pieces.Count == 2)
                {
                    IsValid = PopulateFloor(pieces[0], pieces[1]);
                }
                else if (pieces.Count == 4)
                {
                    if (PopulateDistance(pieces[0], pieces[1]))
                    {
                        IsValid = PopulateFloor(pieces[2], pieces[3]);
                        // HasDistance becomes true once the distance parses, even if the floor
                        // that follows fails and IsValid stays false.
                        HasDistance = true;
                    }
                }
            }
        }

        /// <summary>
        /// Floor and FloorUOM are stored whenever the number parses, even when the unit is not AGL
        /// or MSL, so an invalid entry can still hold values. The unit is upper-cased first, so
        /// "msl" is accepted. double.TryParse uses the current culture.
        /// </summary>
        bool PopulateFloor(string strFloor, string strFloorUOM)
        {
            bool isValid = false;
            double dFloor = 0;
            if (double.TryParse(strFloor, out dFloor))
            {
                Floor = dFloor;
                FloorUOM = strFloorUOM.ToUpper();
                switch (FloorUOM)
                {
                    case "AGL":
                    case "MSL":
                        isValid = true;
                        break;
                }
            }
            return isValid;
        }

        /// <summary>
        /// The unit text is first mapped through AeroEnumUtilities. If the result is
        /// esriUnknownUnits, "MILES" in any case is taken as nautical miles. Any other unknown unit
        /// returns false, but Distance keeps the parsed number.
        /// </summary>
        bool PopulateDistance(string strDistance, string strUOM)
        {
            double dDistance = 0;
            if (double.TryParse(strDistance, out dDistance))
            {
                Distance = dDistance;
                this.DistanceUOM = AeroEnumUtilities.GetUnitsFromText(strUOM);
                if (DistanceUOM != ESRI.ArcGIS.esriSystem.esriUnits.esriUnknownUnits)
                {
                    return true;
                }
                else if (strUOM.ToUpper() == "MILES")
                {
                    DistanceUOM = ESRI.ArcGIS.esriSystem.esriUnits.esriNauticalMiles;
                    return true;
                }
            }
            return false;
        }
    }
}
