using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    class DGAirspaceRow
    {
        #region Public Properties

        /// <summary>
        /// Gets the airspace GUID
        /// </summary>
        public string AirspaceGUID
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the Lower Limit
        /// </summary>
        public double LowerLimit
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Upper Limit
        /// </summary>
        public double UpperLimit
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Lower Limit in meters
        /// </summary>
        public double LowerLimitInM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Upper Limit in meters
        /// </summary>
        public double UpperLimitInM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Lower Limit UOM
        /// </summary>
        public string LowerLimitUOM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Upper Limit UOM
        /// </summary>
        public string UpperLimitUOM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Spatial Data of the Airspace
        /// </summary>
        public IGeometry AirspaceGeometry
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DGAirspaceRow"/> class
        /// </summary>
        /// <param name="ipFeature">The Feature to construct the instance from</param>
        /// <param name="oFieldIndexDictionary">The Field - index mapping Dictionary</param>
        public DGAirspaceRow(IFeature ipFeature, Dictionary<string, int> oFieldIndexDictionary)
        {
            // Any failure here, including a missing key in the field dictionary, is handled and
            // leaves the remaining properties at their defaults (null, 0), so a partly filled row
            // can still be returned.
            try
            {
                // Get the Airspace GUID
                AirspaceGUID = WorkspaceUtilities.GetValue<string>(ipFeature, oFieldIndexDictionary["GFID"], null);

                // Read the columns 
                LowerLimit = WorkspaceUtilities.GetValue<double>(ipFeature, oFieldIndexDictionary["DISTVERTLOWER_VAL"], -1d);
                // A null limit reads as -1, which the metre conversion keeps as -1.
                UpperLimit = WorkspaceUtilities.GetValue<double>(ipFeature, oFieldIndexDictionary["DISTVERTUPPER_VAL"], -1d);
                // Null units read as empty strings, which the conversion treats as unknown.
                LowerLimitUOM = WorkspaceUtilities.GetValue<string>(ipFeature, oFieldIndexDictionary["DISTVERTLOWER_UOM"], "");
                UpperLimitUOM = WorkspaceUtilities.GetValue<string>(ipFeature, oFieldIndexDictionary["DISTVERTUPPER_UOM"], "");
                
                // Convert the Limits to meters
                LowerLimitInM = ConvertToMeters(LowerLimit, LowerLimitUOM);
                // Both limits must be read before converting, since each conversion depends on its
                // own value and unit pair.
                UpperLimitInM = ConvertToMeters(UpperLimit, UpperLimitUOM);

                // Read the geometry
                AirspaceGeometry = ipFeature.ShapeCopy;

            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Converts the first parameter to meters
        /// </summary>
        /// <param name="dblValue">The distance value</param>
        /// <param name="strUOM">The Distance UOM</param>
        /// <returns>The distance in meters</returns>
        private double ConvertToMeters(double dblValue, string strUOM)
        {
            // Starts at 0 so any unit outside M, FL and FT yields 0 metres.
            double dblConvertedValue = 0;
            try
            {
                // Negative values, including the -1 default for a null limit, pass through
                // unconverted so callers can still tell a missing limit from a real one.
                if (dblValue < 0)
                    return dblValue;

                // An empty or unrecognised unit leaves the result at 0, so an unknown unit reads
                // as ground level rather than as missing.
                if (!string.IsNullOrEmpty(strUOM))
                {
                    // Unit matching ignores case, so "ft", "Ft" and "FT" all convert as feet.
                    switch (strUOM.ToUpper())
                    {
                        case "M":
                            // Converting metres to metres keeps every unit on the same conversion
                            // path; the value comes back unchanged.
                            dblConvertedValue = SystemUtilities.Units_ConvertUnits(dblValue, esriUnits.esriMeters, esriUnits.esriMeters);
                            break;
                        case "FL":
                            dblConvertedValue = SystemUtilities.Units_ConvertUnits(dblValue, esriUnits.esriFeet, esriUnits.esriMeters);
                            // A flight level is hundreds of feet, so the feet-to-metre result is
                            // scaled by 100; FL 95 gives 95 ft = 28.956 m, times 100 = 2895.6 m.
                            dblConvertedValue = dblConvertedValue * 100;
                            break;
                        case "FT":
                            dblConvertedValue = SystemUtilities.Units_ConvertUnits(dblValue, esriUnits.esriFeet, esriUnits.esriMeters);
                            break;
                    }
                }
            }
            catch(Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
            // If the conversion throws, the handled exception still lets 0 be returned.
            return dblConvertedValue;
        }

        #endregion
    }

    /// <summary>
    /// Represents AirspaceAssociation Table entry
    /// </summary>
    class DGAirspaceAssociationRow
    {
        #region Public Properties

        /// <summary>
        /// Gets the first member GUID
        /// </summary>
        public string FirstMemberGUID
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the second member GUID
        /// </summary>
        public string SecondMemberGUID
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the Sequence number
        /// </summary>
        public int SequenceVal
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the Operation code
        /// </summary>
        public aeroDGOperationCode OpCode
        {
            get;
            private set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DGAirspaceAssociationRow"/> class
        /// </summary>
        /// <param name="ipRow">The IRow object</param>
        /// <param name="oFieldIndexDictionary">The Field Index Dictionary</param>
        public DGAirspaceAssociationRow(IRow ipRow, Dictionary<string, int> oFieldIndexDictionary)
        {
            // A failure is handled here, so the row may be left with null GUIDs, Base as the
            // operation code (the enum default, not Other) and a sequence of 0.
            try
            {
                // Gets the first and second GUID
                FirstMemberGUID = WorkspaceUtilities.GetValue<string>(ipRow, oFieldIndexDictionary["FIRSTMEMBER_ID"], null);
                SecondMemberGUID = WorkspaceUtilities.GetValue<string>(ipRow, oFieldIndexDictionary["SECONDMEMBER_ID"], null);

                // Read the operation code in string format
                string strOpCode = WorkspaceUtilities.GetValue<string>(ipRow, oFieldIndexDictionary["OPR_CODE"], null);
                // A null or unmatched operation string maps to Other rather than throwing.
                OpCode = GetOpCode(strOpCode);

                // Read the seqVal
                object seqVal = ipRow.get_Value(oFieldIndexDictionary["NUMSEQ_VAL"]);
                // The raw value is read directly so a null sequence can be stored as -1 instead of
                // failing the integer conversion.
                if (seqVal == null || seqVal == DBNull.Value)
                {
                    SequenceVal = -1;
                }
                else
                {
                    // Convert.ToInt32 rounds fractional numeric values to the nearest integer and
                    // throws if the value is out of the Int32 range.
                    SequenceVal = Convert.ToInt32(seqVal);
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }

        }

        #endregion

        #region Private Method

        /// <summary>
        /// Gets the operation code in enumerated format
        /// </summary>
        /// <param name="strOpCode">The operation code in string format</param>
        /// <returns>The operation code in enumerated format</returns>
        private aeroDGOperationCode GetOpCode(string strOpCode)
        {
            if(strOpCode != null)
            {
                // Matching ignores case but needs the exact abbreviated codes, so "SUBTRACT" or
                // "INTERSECT" map to Other.
                switch (strOpCode.ToUpper())
                {
                    case "BASE":
                        return aeroDGOperationCode.Base;
                    case "UNION":
                        return aeroDGOperationCode.Union;
                    case "SUBTR":
                        return aeroDGOperationCode.Subtract;
                    case "INTERS":
                        return aeroDGOperationCode.Intersect;
                    case "SAMEEXT":
                        return aeroDGOperationCode.SameExtent;
                    default:
                        return aeroDGOperationCode.Other;
                }
            }
            // A null operation code is treated the same as an unrecognised one.
            return aeroDGOperationCode.Other;
        }

        #endregion
    }
}
