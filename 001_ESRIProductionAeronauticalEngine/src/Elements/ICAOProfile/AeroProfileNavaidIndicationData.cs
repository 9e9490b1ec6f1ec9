/*
 * Wraps a navaid indication row, which is either a distance or a bearing from a navaid. Its fields
 * are read through ElementData and turned into a text label and a drawing course. GetLabel joins
 * the indication's value with the ident of NavaidSystemInfo, which callers assign through its
 * public setter. Save writes the base data, then a version integer, then a presence flag and, when
 * present, the NavaidSystemInfo object; Load reads them back in the same order. StoreUpdates,
 * CompareData, GetElementDataListToRegister and both update flags first run the base behaviour and
 * then add in NavaidSystemInfo when it is not null.
 */
using System;
using System.Collections.Generic;

using ESRI.ArcGIS;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Engine;

using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
    /// <summary>
    /// COM-visible with no generated class interface; both constructors record this type's Guid in
    /// m_guidCLSID.
    /// </summary>
    [Guid("64213CE8-D22C-47C2-B04A-7B8F78D45ADD")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AeroProfileNavaidIndicationData : AeroProfileData
    {
        /// <summary>
        /// Internal Member Variables
        /// </summary>
        const string m_c_strDegreeCharacter = "°";

        public string GFID
        {
            get
            {
                return this.ElementData.GetFieldValue<string>("GFID", "");
            }
        }

        public string NAVAIDSYSTEM_ID
        {
            get
            {
                return ElementData.GetFieldValue<string>("NAVAIDSYSTEM_ID", "");
            }
        }

        public bool IsDistance 
        {
            get
            {
                // A SUBTYPE_CODE of 1 marks a distance indication; any other value, including the
                // default 0 read for a missing value, is handled as a bearing.
                return (ElementData.GetFieldValue<int>("SUBTYPE_CODE", 0)) == 1;
            }
        }

        public double Distance 
        {
            get
            {
                // -999 is the sentinel for a missing DISTANCE_VAL; GetLabel checks for it before
                // formatting.
                return ElementData.GetFieldValue<double>("DISTANCE_VAL", -999d);
            }
        }

        public string DISTANCE_UOM
        {
            get
            {
                return ElementData.GetFieldValue<string>("DISTANCE_UOM", "");
            }
        }

        public double Angle 
        {
            get
            {
                // Uses the same -999 sentinel as Distance; GetLabel and DrawCourse both test for
                // it before using the angle.
                return ElementData.GetFieldValue<double>("BEARING_VAL", -999d);
            }
        }

        public string BEARINGANGLE_TYPE 
        {
            get
            {
                return ElementData.GetFieldValue<string>("BEARINGANGLE_TYPE", "");
            }
        }

        public string INDICATIONDIRECTION_TYPE 
        {
            get
            {
                return ElementData.GetFieldValue<string>("INDICATIONDIRECTION_TYPE", "");
            }
        }

        public string GetLabel(IAeroICAOProfileElementSettings ipSettings)
        {
            string strLabel = "";
            // A missing NavaidSystemInfo gives an empty ident instead of an exception, so the
            // label still carries the value.
            string strIdent = NavaidSystemInfo == null ? "" : NavaidSystemInfo.Ident;
            // Distance
            if (IsDistance == true)
            {
                // Rounds to one decimal and formats with at least one decimal digit and no forced
                // integer digit: 12.34 gives "12.3" and 0.5 gives ".5". The sentinel gives an
                // empty distance, but the label is still built around it.
                string strDist = Distance==-999 ? "" : Math.Round(Distance, 1).ToString(".0###");
                // The settings choose the layout. With distance first, 12.3 and ident ABC give
                // "12.3 DME ABC"; otherwise they give "ABC DME 12.3".
                if (ipSettings.IdentDisplayOrder == aeroProfileIdentDisplayOrder.aeroPIDODistFirst)
                {
                    strLabel = strDist + " DME " + strIdent;
                }
                else
                {
                    strLabel = strIdent + " DME " + strDist;
                }
            }
            // Bearing
            else
            {
                // Rounds to a whole number and pads with leading zeros to three digits, so 45.6
                // gives "046".
                string strArg = Angle == -999 ? "" : Math.Round(Angle, 0).ToString("0##");
                // A bearing with no value returns an empty label, unlike the distance case, which
                // still returns the DME text.
                if (string.IsNullOrEmpty(strArg)) return "";

                // Compares case-insensitively. A radial at 46 with ident ABC gives "R-046 ABC";
                // any other type gives "046° ABC".
                if (BEARINGANGLE_TYPE.ToUpper() == "RAD")
                {
                    strLabel = "R-" + strArg + " " + strIdent;
                }
                else
                {
                    strLabel = strArg + m_c_strDegreeCharacter + " " + strIdent;
                }
            }

            return strLabel;
        }

        /// <summary>
        /// Version written by Save right after the base data, ahead of the NavaidSystemInfo block.
        /// </summary>
        private int m_iVersion = 0;

        public double DrawCourse
        {
            get
            {
                // For FROM indications, an angle over 180 is reduced by 180, and any other angle
                // is increased by 180. Example: 200 gives 20 and 90 gives 270. TO
                // indications keep the angle as it is.
                return (Angle == -999) ? -999 : (INDICATIONDIRECTION_TYPE == "FROM" ? ((Angle > 180) ? Angle - 180 : Angle + 180) : Angle);
            }
        }

        /// <summary>
        /// Reference record for the navaid system. It supplies Ident to GetLabel and is persisted,
        /// stored, compared and registered along with this record.
        /// </summary>
        public AeroProfileReferenceClassInfo NavaidSystemInfo { get; set; }

        /// <summary>
        /// Create NavaidIndication
        /// </summary>
        /// <param name="row"></param>
        /// <param name="ipFieldList"></param>
        /// <returns></returns>
        public static AeroProfileNavaidIndicationData Create(IRow row, List<IAeroUIElementField> ipFieldList)
        {
            return new AeroProfileNavaidIndicationData(row, ipFieldList);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AeroProfileNavaidIndicationData()
        {
            this.m_guidCLSID = this.GetType().GUID;
        }

        public AeroProfileNavaidIndicationData(IRow row, List<IAeroUIElementField> ipFieldList)
            : base(row, ipFieldList, "NavaidIndication")
        {
            this.m_guidCLSID = this.GetType().GUID;
        }

        public override void Load(IStream pstm)
        {
            base.Load(pstm);

            // A negative version stops reading after the base data and leaves NavaidSystemInfo
            // unset. Save writes m_iVersion, which is 0.
            int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);
            if (iVersion < 0)
                return;
            else
            {
                // The 'as' cast gives null if the stored object is of another type.
                this.NavaidSystemInfo = LoadPersistData(pstm) as AeroProfileReferenceClassInfo;
            }
        }

        public override void Save(IStream pstm, int fClearDirty)
        {
            base.Save(pstm, fClearDirty);

            m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
            // Written after the version so that Load finds it at the same position.
            SavePersistData(pstm, this.NavaidSystemInfo);
        }

        private void SavePersistData(IStream pstm, IPersist persist)
        {
            // A leading boolean records whether an object follows, so a null reference is saved
            // without an object and loads back as null.
            if (persist == null)
            {
                m_oPersistStreamHelper.SaveBoolean(pstm, false);
            }
            else
            {
                m_oPersistStreamHelper.SaveBoolean(pstm, true);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, persist);
            }
        }

        private IPersist LoadPersistData(IStream pstm)
        {
            // Reads the flag written by SavePersistData; false means no object follows in the
            // stream.
            bool bExist = m_oPersistStreamHelper.ReadBoolean(pstm);
            if (bExist == true)
                return m_oPersistStreamHelper.ReadObjectSafely(pstm);
            else
                return null;
        }

        public override bool StoreUpdates(ESRI.ArcGIS.Geodatabase.IWorkspace workspace)
        {
            bool bRet = base.StoreUpdates(workspace);
            // Short-circuits: if the base store fails, the navaid info is not stored and false is
            // returned.
            if (this.NavaidSystemInfo != null) bRet = bRet && this.NavaidSystemInfo.StoreUpdates(workspace);
            return bRet;
        }

        public override void CompareData(AeroProfileData aeroProfileData)
        {
            base.CompareData(aeroProfileData); //First compare ElementData in feature

            if (NavaidSystemInfo != null && aeroProfileData != null)
            {
                this.NavaidSystemInfo.CompareData((aeroProfileData as AeroProfileNavaidIndicationData).NavaidSystemInfo);
            }
        }

        public override List<AeroElementData> GetElementDataListToRegister()
        {
            // Starts from the base list and appends the navaid info's entries, so they are
            // registered together with this record.
            List<AeroElementData> ipElementDataList = base.GetElementDataListToRegister();

            if (this.NavaidSystemInfo != null)
            {
                ipElementDataList.AddRange(this.NavaidSystemInfo.GetElementDataListToRegister());
            }

            return ipElementDataList;
        }

        public override bool IsDatabaseUpdated
        {
            get
            {
                bool bUpdated = base.IsDatabaseUpdated;
                if (this.NavaidSystemInfo != null)
                {
                    // The record counts as changed in the database when either it or its navaid
                    // info has changed.
                    bUpdated = bUpdated || this.NavaidSystemInfo.IsDatabaseUpdated;
                }
                return bUpdated;
            }
        }

        public override bool IsUpdated
        {
            get
            {
                bool bUpdated = base.IsUpdated;
                if (this.NavaidSystemInfo != null)
                {
                    // Same rule as IsDatabaseUpdated, applied to the in-memory updated flag.
                    bUpdated = bUpdated || this.NavaidSystemInfo.IsUpdated;
                }
                return bUpdated;
            }
        }
    }
}
