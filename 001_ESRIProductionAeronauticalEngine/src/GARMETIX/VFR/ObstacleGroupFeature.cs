/*
 * Represents one obstacle group, either read back from an existing group row or built from a list
 * of DOF obstacles, and writes its attributes to a feature or feature buffer. The list constructor
 * picks the highest and second-highest obstacles by elevation and takes the group geometry from
 * the highest. It derives the status, description, wind-turbine flag and symbol code from those
 * two obstacles and from the whole group. Values of -999 and empty strings act as no-value markers
 * that PopulateAttibutes flags when writing. IsEqual compares exactly the attributes that
 * PopulateAttibutes writes, ignoring geometry, the GFID list and OID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Engine.VFR;

namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
    class ObstacleGroupFeature
    {
        #region Properties
        /// <summary>
        /// Neither constructor sets this flag, so it starts false, and nothing in this class reads
        /// it.
        /// </summary>
        public bool Processed { get; set; }
        public double Height1_Val { get; private set; }
        public double Height2_Val { get; private set; }
        public double SearchRadius_Val { get; private set; }
        public bool WindTurbine_Code { get; private set; }
        public string Light1_Txt { get; private set; }
        public string Light2_Txt { get; private set; }
        public string GroupStatus_Code { get; private set; }
        public string DescrType_Txt { get; private set; }      
        public int Symbol_Code { get; private set; }
        public double Elev1_Val { get; private set; }
        public double Elev2_Val { get; private set; }
        /// <summary>
        /// After the row constructor this is null until AddObstacleGFIDToGroup creates it. The list
        /// constructor fills it with every obstacle's GFID in input order.
        /// </summary>
        public System.Collections.Generic.List<string> ObstacleGFIDList { get; private set; }
        /// <summary>
        /// ObstacleGeometry and OID can be set publicly. The row constructor sets OID from the row
        /// (-1 without an object ID) but leaves the geometry null.
        /// </summary>
        public IGeometry ObstacleGeometry { get; set; }
        public string ObstacleGroupGFID { get; private set; }
        public int OID { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Reads a stored group from a row. ipFieldIndices must contain all eleven upper-case field
        /// names, because indexing a missing key throws KeyNotFoundException. Numeric fields pass
        /// -999 as their default, text fields pass the empty string, and status passes "O".
        /// </summary>
        public ObstacleGroupFeature(IRow ipRow, Dictionary<string, int> ipFieldIndices)
        {
            Height1_Val = WorkspaceUtilities.GetValue<double>(ipRow, ipFieldIndices["HEIGHT1_VAL"], -999);
            Height2_Val = WorkspaceUtilities.GetValue<double>(ipRow, ipFieldIndices["HEIGHT2_VAL"], -999);
            Light1_Txt = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndices["LIGHT1_TXT"], "");
            Light2_Txt = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndices["LIGHT2_TXT"], "");
            SearchRadius_Val = WorkspaceUtilities.GetValue<double>(ipRow, ipFieldIndices["SEARCHRADIUS_VAL"], -999);
            short shWindTurbineCode = WorkspaceUtilities.GetValue<short>(ipRow, ipFieldIndices["WINDTURBINE_CODE"], 0);
            // Only a stored value of 1 counts as a wind turbine. Any other short, including the 0
            // default, gives false.
            WindTurbine_Code = shWindTurbineCode == 1;
            GroupStatus_Code = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndices["GROUPSTATUS_CODE"], "O");
            Symbol_Code = Convert.ToInt32(WorkspaceUtilities.GetValue<short>(ipRow, ipFieldIndices["SYMBOL_CODE"], 0));
            Elev1_Val = WorkspaceUtilities.GetValue<double>(ipRow, ipFieldIndices["ELEV1_VAL"], -999);
            Elev2_Val = WorkspaceUtilities.GetValue<double>(ipRow, ipFieldIndices["ELEV2_VAL"], -999);
            DescrType_Txt = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndices["DESCRTYPE_TXT"], "");
            OID = ipRow.HasOID ? ipRow.OID : -1;
        }

        /// <summary>
        /// Requires at least one obstacle. With an empty list no highest obstacle is found, and
        /// reading its Geometry throws. A single obstacle becomes the highest, with no second.
        /// </summary>
        public ObstacleGroupFeature(System.Collections.Generic.List<DOF> ipObstacleList, double dblSearchRadius)
        {
            DOF dofHighestObstacle = null;
            DOF dofSecondHighestObstacle = null;

            if (ipObstacleList.Count != 1)
            {
                // OrderByDescending is a stable sort, so obstacles of equal elevation keep their
                // input order.
                var sortedObstacles = ipObstacleList.OrderByDescending(o => o.Elev_Val).ToList();
                foreach (var oCurrentDOF in sortedObstacles)
                {
                    // Each pass gathers every obstacle that shares the current elevation. For
                    // example, elevations 500, 400, 400 give the 500 as highest on the first pass
                    // and the first 400 as second on the next pass. Elevations 500, 500, 300 give
                    // both 500s, in input order, on the first pass and stop.
                    var oCurrentObstacles = sortedObstacles.Where(o => o.Elev_Val == oCurrentDOF.Elev_Val).ToList();
                    if (oCurrentObstacles.Count == 1)
                    {
                        if (dofHighestObstacle == null)
                            dofHighestObstacle = oCurrentObstacles[0];
                        else
                        {
                            dofSecondHighestObstacle = oCurrentObstacles[0];
                            //Both highest and second highest obstacles identified, exit.
                            break;
                        }
                    }
                    else if (oCurrentObstacles.Count >= 2)
                    {
                        // Re-sorting by the same key keeps the tie order, so [0] and [1] are the
                        // first two tied obstacles in input order.
                        oCurrentObstacles = oCurrentObstacles.OrderByDescending(o => o.Elev_Val).ToList();

                        if (dofHighestObstacle == null)
                        {
                            dofHighestObstacle = oCurrentObstacles[0];
                            dofSecondHighestObstacle = oCurrentObstacles[1];
                        }
                        else
                            dofSecondHighestObstacle = oCurrentObstacles[0];

                        //Both highest and second highest obstacles identified, exit.
                        break;
                    }
                }
            }
            else
                dofHighestObstacle = ipObstacleList[0];

            // The GFID list covers the whole group, not just the two obstacles whose values are
            // exported.
            ObstacleGFIDList = ipObstacleList.Select(o => o.GFID).ToList();
            ObstacleGeometry = dofHighestObstacle.Geometry;
            SearchRadius_Val = dblSearchRadius;
            PopulateObstacleGroupFeatureAttributes(dofHighestObstacle, dofSecondHighestObstacle, ipObstacleList);
        }

        /// <summary>
        /// Creates the list on first use, because the row constructor leaves it null. Duplicates
        /// are not checked.
        /// </summary>
        public void AddObstacleGFIDToGroup(String sGFID)
        {
            if (ObstacleGFIDList == null)
                ObstacleGFIDList = new System.Collections.Generic.List<string>();

            ObstacleGFIDList.Add(sGFID);
        }

        /// <summary>
        /// Copies the elevation, height and lighting of the top obstacle into the 1 fields and of
        /// the runner-up into the 2 fields. Without a runner-up, the 2 fields get the -999 and
        /// empty-string markers. Status and description are computed from the whole group, while
        /// the wind-turbine flag looks only at these two obstacles.
        /// </summary>
        private void PopulateObstacleGroupFeatureAttributes(DOF oHighestObstacle, DOF oSecondHighestObstacle, List<DOF> ipObstacleList)
        {
            List<DOF> listExportObstacles = new List<DOF>();
            if (oHighestObstacle != null)
            {
                Elev1_Val = oHighestObstacle.Elev_Val;
                Height1_Val = oHighestObstacle.Height_Val;
                Light1_Txt = oHighestObstacle.LightingDescr_Txt;
                listExportObstacles.Add(oHighestObstacle);
            }

            if (oSecondHighestObstacle != null)
            {
                Elev2_Val = oSecondHighestObstacle.Elev_Val;
                Height2_Val = oSecondHighestObstacle.Height_Val;
                Light2_Txt = oSecondHighestObstacle.LightingDescr_Txt;
                listExportObstacles.Add(oSecondHighestObstacle);
            }
            else
            {
                Elev2_Val = -999;
                Height2_Val = -999;
                Light2_Txt = "";
            }

            GroupStatus_Code = GetGroupStatus(ipObstacleList, oHighestObstacle);
            // Joins the distinct obstacle types other than TOWER (compared in upper case) with
            // "|". For example, TOWER, WINDMILL, BLDG, WINDMILL gives "WINDMILL|BLDG".
            DescrType_Txt = string.Join("|", ipObstacleList.Where(o => o.ObsType.ToUpper() != "TOWER").Select(o => o.ObsType).Distinct().ToArray());
            WindTurbine_Code = listExportObstacles.Where(o => o.ObsType.ToUpper() == "WINDMILL").Count() > 0;
            Symbol_Code = GetSymbolCode(oHighestObstacle, oSecondHighestObstacle);
        }

        /// <summary>
        /// With one obstacle, the result is its own status. With two, it is "U" if either is "U",
        /// otherwise "O". With three or more, it is "U" if the highest is "U"; otherwise it is "O"
        /// only when more than one obstacle is "O". For example, a highest of "O" with two "U"
        /// others gives "U".
        /// </summary>
        private string GetGroupStatus(List<DOF> ipAllObs, DOF oHighestObstacle)
        {
            int cnt = ipAllObs.Count;
            switch (cnt)
            {
                case 1:
                    return oHighestObstacle.Status;
                case 2:
                    return (ipAllObs.Where(o => o.Status == "U").Count() > 0) ? "U" : "O";

                default:
                    //3 or more obstacles in group
                    if (oHighestObstacle.Status == "U")
                        return "U";
                    else
                        return ipAllObs.Where(o => o.Status == "O").Count() > 1 ? "O" : "U";
            }
        }

        /// <summary>
        /// Builds a sum from the obstacles' SymbolCode values and maps it to a symbol number. Any
        /// sum not listed in the switch gives 0.
        /// </summary>
        private int GetSymbolCode(DOF oHighestObstacle, DOF oSecondHighestObstacle)
        {
            int iSymbol = 0;
            int iSum = oHighestObstacle.SymbolCode;


            // With a runner-up, the sum is the top code plus 8 plus the runner-up code. A further
            // 16 is added when the codes differ and the top obstacle's LongitudeDeg is not greater
            // than the runner-up's. For example, codes 2 and 2 give 12, which maps to symbol 2.
            // Codes 1 and 2, with the top obstacle at a lower or equal longitude, give 27, which
            // maps to symbol 5.
            if (oSecondHighestObstacle != null)
            {
                iSum += 8;
                iSum += oSecondHighestObstacle.SymbolCode;
                if (oHighestObstacle.SymbolCode != oSecondHighestObstacle.SymbolCode)
                {
                    iSum += oHighestObstacle.LongitudeDeg <= oSecondHighestObstacle.LongitudeDeg ? 16 : 0;
                }
            }
            else if (oHighestObstacle.Group_Code == 1)
            {
                //for lighted vertical or light/non-lighted groups
                iSum += 8;
                // A lone obstacle with Group_Code 1 counts its own code twice. Code 2 gives 2 + 8
                // + 2 = 12, the same sum as a pair of code-2 obstacles.
                iSum += oHighestObstacle.SymbolCode;
            }

            switch (iSum)
            {
                case 0:
                    iSymbol = 0;
                    break;
                case 2:
                    iSymbol = 1;
                    break;
                case 12:
                    iSymbol = 2;
                    break;
                case 1:
                    iSymbol = 3;
                    break;
                case 10:
                    iSymbol = 4;
                    break;
                case 27:
                    iSymbol = 5;
                    break;
                case 11:
                    iSymbol = 6;
                    break;
                case 6:
                    iSymbol = 7;
                    break;
                case 5:
                    iSymbol = 8;
                    break;
                case 20:
                    iSymbol = 9;
                    break;
                case 18:
                    iSymbol = 10;
                    break;
                case 32:
                    iSymbol = 11;
                    break;
                case 16:
                    iSymbol = 12;
                    break;
                case 30:
                    iSymbol = 13;
                    break;
                case 14:
                    iSymbol = 14;
                    break;
                case 15:
                    // Sums 15 and 31 are further split on the top obstacle's Lighted_Code.
                    iSymbol = (oHighestObstacle.Lighted_Code == 1)?18:17;
                    break;
                case 31:
                    iSymbol = (oHighestObstacle.Lighted_Code == 1) ? 15 : 16;
                    break;
                case 35:
                    iSymbol = 19;
                    break;
                case 19:
                    iSymbol = 20; 
                    break;
                case 64:
                    iSymbol = 21;
                    break;
                case 136:
                    iSymbol = 22;
                    break;
                case 68:
                    iSymbol = 23;
                    break;
                case 140:
                case 144:
                    iSymbol = 24;
                    break;
                default:
                    iSymbol = 0;
                    break;

            }


            return iSymbol;
        }

        /// <summary>
        /// Writes the eleven attributes to an existing feature. The final argument marks -999
        /// numbers and empty strings. Wind turbine (as 1 or 0), status and symbol are always
        /// written as values. This method neither sets the geometry nor stores the feature.
        /// </summary>
        public void PopulateAttibutes(IFeature ipFeature, Dictionary<string, int> ipFieldIndices)
        {
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["HEIGHT1_VAL"], Height1_Val, Height1_Val == -999);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["HEIGHT2_VAL"], Height2_Val, Height2_Val == -999);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["LIGHT1_TXT"], Light1_Txt, string.IsNullOrEmpty(Light1_Txt));
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["LIGHT2_TXT"], Light2_Txt, string.IsNullOrEmpty(Light2_Txt));
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["SEARCHRADIUS_VAL"], SearchRadius_Val, SearchRadius_Val == -999);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["WINDTURBINE_CODE"], WindTurbine_Code ? 1 : 0);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["GROUPSTATUS_CODE"], GroupStatus_Code);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["SYMBOL_CODE"], Symbol_Code);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["ELEV1_VAL"], Elev1_Val, Elev1_Val == -999);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["ELEV2_VAL"], Elev2_Val, Elev2_Val == -999);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["DESCRTYPE_TXT"], DescrType_Txt, string.IsNullOrEmpty(DescrType_Txt));
        }

        /// <summary>
        /// Performs the same field writes as the IFeature overload, but on a feature buffer, so the
        /// two overloads must change together.
        /// </summary>
        public void PopulateAttibutes(IFeatureBuffer ipFeature, Dictionary<string, int> ipFieldIndices)
        {
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["HEIGHT1_VAL"], Height1_Val, Height1_Val == -999);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["HEIGHT2_VAL"], Height2_Val, Height2_Val == -999);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["LIGHT1_TXT"], Light1_Txt, string.IsNullOrEmpty(Light1_Txt));
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["LIGHT2_TXT"], Light2_Txt, string.IsNullOrEmpty(Light2_Txt));
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["SEARCHRADIUS_VAL"], SearchRadius_Val, SearchRadius_Val == -999);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["WINDTURBINE_CODE"], WindTurbine_Code ? 1 : 0);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["GROUPSTATUS_CODE"], GroupStatus_Code);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["SYMBOL_CODE"], Symbol_Code);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["ELEV1_VAL"], Elev1_Val, Elev1_Val == -999);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["ELEV2_VAL"], Elev2_Val, Elev2_Val == -999);
            WorkspaceUtilities.SetValue(ipFeature, ipFieldIndices["DESCRTYPE_TXT"], DescrType_Txt, string.IsNullOrEmpty(DescrType_Txt));
        }

        /// <summary>
        /// Compares the written attributes field by field. Doubles are compared exactly, so
        /// recomputed values must match bit for bit. oGroupFeature must not be null.
        /// </summary>
        public bool IsEqual(ObstacleGroupFeature oGroupFeature)
        {
            bool bIsEqual = true;

            bIsEqual = bIsEqual && (this.Height1_Val == oGroupFeature.Height1_Val);
            bIsEqual = bIsEqual && (this.Height2_Val == oGroupFeature.Height2_Val);
            bIsEqual = bIsEqual && (this.Light1_Txt == oGroupFeature.Light1_Txt);
            bIsEqual = bIsEqual && (this.Light2_Txt == oGroupFeature.Light2_Txt);
            bIsEqual = bIsEqual && (this.SearchRadius_Val == oGroupFeature.SearchRadius_Val);
            bIsEqual = bIsEqual && (this.WindTurbine_Code == oGroupFeature.WindTurbine_Code);
            bIsEqual = bIsEqual && (this.GroupStatus_Code == oGroupFeature.GroupStatus_Code);
            bIsEqual = bIsEqual && (this.Symbol_Code == oGroupFeature.Symbol_Code);
            bIsEqual = bIsEqual && (this.Elev1_Val == oGroupFeature.Elev1_Val);
            bIsEqual = bIsEqual && (this.Elev2_Val == oGroupFeature.Elev2_Val);
            bIsEqual = bIsEqual && (this.DescrType_Txt == oGroupFeature.DescrType_Txt);

            return bIsEqual;
        }
        #endregion
    }
}
