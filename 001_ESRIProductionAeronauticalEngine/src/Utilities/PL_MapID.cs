namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using ESRI.Production.Engine;

    /// <summary>
    /// ID to elements of one feature class in one pipeline
    /// <remarks>
    /// This class stores the entire MapID, and its various elements by name.
    /// </remarks>
    /// </summary>
    public class PL_MapID
    {
        #region Properties

        /// <summary>Gets the solution part of the map id</summary>
        public string Solution { get; private set; }

        /// <summary>Gets the class part of the map id</summary>
        public string Class { get; private set; }

        /// <summary>Gets the series part of the map id</summary>
        public string Series { get; private set; }

        /// <summary>Gets the product part of the map id</summary>
        public string Product { get; private set; }

        /// <summary>Gets the instance part of the map id</summary>
        public string Instance { get; private set; }

        /// <summary>Gets the AOI part of the map id</summary>
        public string AOI { get; private set; }

        /// <summary>Gets whether this mapID is valid for this production line</summary>
        public bool Valid { get; private set; }

        /// <summary>
        /// Gets the class name with "PL_" in front, for example class "CHARTS" gives "PL_CHARTS".
        /// It is set only for a valid map id.
        /// </summary>
        public string Class_FCName { get; private set; }
        #endregion

        #region Constructors

        /// <summary>Constructs a new instance of PL_MapID</summary>
        /// <param name="strMapID">string containing the map id to be parsed.</param>
        public PL_MapID(string strMapID)
        {
            try
            {
                // Splitting on the characters of "::" splits on each ':' on its own. So "A::B"
                // gives "A", "", "B", and the levels sit at indexes 0, 2, 4, 6, 8 and 10.
                string[] astrMapID = strMapID.Split("::".ToCharArray());

                // At least 9 parts are needed to reach the instance at index 8. Shorter ids fill
                // the levels they reach and are marked invalid.
                if (astrMapID.Length < 9)
                {
                    Valid = false;
                    if (!(astrMapID.Length < 1)) Solution = astrMapID[0].ToUpper();
                    if (!(astrMapID.Length < 3)) Class = astrMapID[2].ToUpper();
                    if (!(astrMapID.Length < 5)) Series = astrMapID[4].ToUpper();
                    if (!(astrMapID.Length < 7)) Product = astrMapID[6].ToUpper();
                }
                else
                {
                    Valid = true;
                    Solution = astrMapID[0].ToUpper();
                    Class = astrMapID[2].ToUpper();
                    Series = astrMapID[4].ToUpper();
                    Product = astrMapID[6].ToUpper();
                    Instance = astrMapID[8].ToUpper();
                    // The AOI is optional here: 9 or 10 parts give an empty AOI, and 11 or more
                    // give the part at index 10.
                    AOI = astrMapID.Length < 11 ? "" : astrMapID[10].ToUpper();
                    Class_FCName = string.Format("{0}{1}", "PL_", Class);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>Constructs a new instance of PL_MapID</summary>
        /// <param name="strMapID">The map id to be parsed</param>
        /// <param name="sAOI">The AOI id part of map id</param>
        public PL_MapID(string strMapID, string sAOI)
        {
            try
            {
                // Appending the AOI means a complete five-level id splits into exactly 11 parts.
                // Any other count is invalid and leaves all parts null.
                strMapID = string.Format("{0}::{1}", strMapID, sAOI);
                string[] astrMapID = strMapID.Split("::".ToCharArray());
                if (astrMapID.Length != 11)
                {
                    Valid = false;
                }
                else
                {
                    Valid = true;
                    Solution = astrMapID[0].ToUpper(); 
                    Class = astrMapID[2].ToUpper();
                    Series = astrMapID[4].ToUpper();
                    Product = astrMapID[6].ToUpper();
                    Instance = astrMapID[8].ToUpper();
                    AOI = astrMapID[10].ToUpper();
                    Class_FCName = string.Format("{0}{1}", "PL_", Class);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Gets a string that contains the MapID with only the parts up to the level designated
        /// </summary>
        /// <param name="oEntryLevel">The Production Framework Entry level of the element in the database</param>
        /// <returns>The map id string up to the designated level; empty if the map id is not valid</returns>
        public string GetMapIDStringAtLevel(ESRI.Production.Engine.pcatEntryLevel oEntryLevel)
        {
            // Stays "" when the id is invalid, so invalid ids yield an empty string at every
            // level.
            string sRetVal = "";
            try
            {
                if (Valid)
                {
                    // Each test relies on the entry level enum rising from Solution to AOI, so
                    // higher levels include all lower parts. For example, the Product level gives
                    // "SOL::CLS::SER::PRD".
                    if (oEntryLevel >= ESRI.Production.Engine.pcatEntryLevel.pcatEntryLevelSolution)
                    {
                        sRetVal = Solution;
                    }
                    if (oEntryLevel >= ESRI.Production.Engine.pcatEntryLevel.pcatEntryLevelClass)
                    {
                        sRetVal = string.Format("{0}{1}{2}", sRetVal, "::", Class);
                    }
                    if (oEntryLevel >= ESRI.Production.Engine.pcatEntryLevel.pcatEntryLevelSeries)
                    {
                        sRetVal = string.Format("{0}{1}{2}", sRetVal, "::", Series);
                    }
                    if (oEntryLevel >= ESRI.Production.Engine.pcatEntryLevel.pcatEntryLevelProduct)
                    {
                        sRetVal = string.Format("{0}{1}{2}", sRetVal, "::", Product);
                    }
                    if (oEntryLevel >= ESRI.Production.Engine.pcatEntryLevel.pcatEntryLevelInstance)
                    {
                        sRetVal = string.Format("{0}{1}{2}", sRetVal, "::", Instance);
                    }
                    if (oEntryLevel >= ESRI.Production.Engine.pcatEntryLevel.pcatEntryLevelAOI)
                    {
                        sRetVal = string.Format("{0}{1}{2}", sRetVal, "::", AOI);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return sRetVal;
        }

        /// <summary>
        /// Find out whether the MapID contains the designated elements.
        /// </summary>
        /// <param name="strCompareMapID">The potential match map id or map id subset.</param>
        public bool Contains(string strCompareMapID)
        {
            try
            {
                // Upper-cased because the stored parts are upper-cased. A null argument throws
                // here and ends in a false result.
                strCompareMapID = strCompareMapID.ToUpper();
                // Tries every level from Solution to AOI inclusive. A match at any one prefix
                // level counts as contained.
                for (int i = (int)ESRI.Production.Engine.pcatEntryLevel.pcatEntryLevelSolution; i < (int)ESRI.Production.Engine.pcatEntryLevel.pcatEntryLevelAOI + 1; i++)
                {
                    ESRI.Production.Engine.pcatEntryLevel oLevel = (ESRI.Production.Engine.pcatEntryLevel)i;
                    //Has the contains statement for each level
                    if (strCompareMapID == GetMapIDStringAtLevel(oLevel))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return false;
        }

        #endregion
    }
}
