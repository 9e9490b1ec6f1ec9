/*
 * Models navaid features and the multinavaid features that group up to five of them. It also
 * offers OID membership checks and hash sums for comparing the two. NavaidsRow reads one navaid
 * feature, keeps its copied, buffered and projected shapes and its Y, and builds a
 * MultiNavaids_Navaid from that same feature. MultiNavaidsRow is built in one of two ways: by
 * reading numbered navaid slots from a stored multinavaid feature, taking each slot's Y from a
 * NavaidsRow dictionary keyed by OID, or by grouping a list of NavaidsRow objects. Both ways drop
 * duplicate OIDs and sort the navaids with CompareTo. The hash methods add field hashes together,
 * so a row's hash does not depend on the order of its navaids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using System.Data;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.MultiNavaids
{
    /// <summary>
    /// Snapshot of one navaid feature: attributes are read through a field-name-to-index map,
    /// passing "UNK" or null as the fallback, plus several copies of the shape.
    /// </summary>
    public class NavaidsRow
    {
        public int OID { get; private set; }

        public MultiNavaids_Navaid MultiNavaids_Navaid { get; private set; }

        public IGeometry FeatureGeometry { get; private set; }

        public IGeometry ProjectedGeometry { get; private set; }

        public IGeometry BufferedGeometry { get; private set; }

        public string NAME { get; private set; }

        public string WGS_LAT { get; private set; }

        public string WGS_LONG { get; private set; }

        public string SPECIAL_EXCLUSION { get; private set; }

        public string PRODUCT { get; private set; }

        public double Y { get; private set; }

        public double BufferValue { get; private set; }

        /// <summary>
        /// dBufferValue is passed to Utilities.GetBufferedGeometry and kept in BufferValue;
        /// ipProjectionSpatialReference is the target of the projected copy. Any exception goes to
        /// ExceptionHandler instead of propagating, so properties after the failing step keep their
        /// defaults.
        /// </summary>
        public NavaidsRow(IFeature ipFeature, Dictionary<string, int> oDicNavaidFields,
            Dictionary<string, int> oDicMultiNavaids_NavaidFields, double dBufferValue, ISpatialReference ipProjectionSpatialReference)
        {
            try
            {
                OID = ipFeature.OID;

                NAME = ipFeature.GetValue<string>(oDicNavaidFields["Name"], null);
                WGS_LAT = ipFeature.GetValue<string>(oDicNavaidFields["wgs_lat"], "UNK");
                WGS_LONG = ipFeature.GetValue<string>(oDicNavaidFields["wgs_long"], "UNK");
                // Each geometry is made from its own ShapeCopy, so buffering or projecting leaves
                // FeatureGeometry unchanged.
                FeatureGeometry = ipFeature.ShapeCopy;
                BufferedGeometry = Utilities.GetBufferedGeometry(ipFeature.ShapeCopy, dBufferValue);
                ProjectedGeometry = Utilities.GetProjectedGeometry(ipFeature.ShapeCopy, ipProjectionSpatialReference);
                // -9999 marks a missing shape; the navaid built next carries this Y, which
                // CompareTo uses for ordering.
                Y = (FeatureGeometry != null) ? (FeatureGeometry as IPoint).Y : -9999;
                
                SPECIAL_EXCLUSION = ipFeature.GetValue<string>(oDicNavaidFields["special_exclusion"], null);
                PRODUCT = ipFeature.GetValue<string>(oDicNavaidFields["Product"], null);

                // Built from the same feature with a separate field map, so the navaid's
                // slot-style fields come from this navaid feature itself.
                MultiNavaids_Navaid = new MultiNavaids_Navaid(ipFeature, oDicMultiNavaids_NavaidFields, Y);

                BufferValue = dBufferValue;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
    }

    /// <summary>
    /// One navaid's attributes, as held in a multinavaid slot or a navaid feature; -9999 and "UNK"
    /// mark missing values, and its ordering decides which navaid a multinavaid lists first.
    /// </summary>
    public class MultiNavaids_Navaid : IComparable<MultiNavaids_Navaid>
    {
        public int OID { get; private set; }

        public aeroNavaidsSubtype FC_SUBTYPE { get; private set; }

        public int OPR_HOURS { get; private set; }

        public string FREQ { get; private set; }

        public string NAV_IDENT { get; private set; }

        public string CHANNEL { get; private set; }

        public int OUT_OF_SRVC { get; private set; }

        public int VOICE { get; private set; }

        public string FREQ_PROT { get; private set; }

        public int WPT_NAV_FLAG { get; private set; }

        public string TACAN_DME_MODE { get; private set; }

        public int MULT_PROT { get; private set; }

        public int RNAV { get; private set; }

        public string PAIRED_FREQ { get; private set; }

        public bool IsHighFrequency { get; private set; }

        public double Y { get; private set; }


        /// <summary>
        /// Used when reading a multinavaid slot: the OID comes from an "OID" field if the map has
        /// one, else from "OBJECTID". A negative OID still reads all other slot fields, with Y
        /// -9999, so the caller can see a slot that holds a subtype but no navaid OID. Otherwise Y
        /// is taken from the NavaidsRow with that OID, so sorting and hashing use the same Y as the
        /// navaid built from the navaid feature; it is -9999 if no such row exists.
        /// </summary>
        public MultiNavaids_Navaid(IFeature ipFeature, Dictionary<string, int> oDicNavaidFields, Dictionary<int, NavaidsRow> ipNavaidsRowDictionary)
        {
            try
            {

                if (oDicNavaidFields.ContainsKey("OID"))
                {
                    OID = ipFeature.GetValue<int>(oDicNavaidFields["OID"], -9999);
                }
                else
                {
                    OID = ipFeature.GetValue<int>(oDicNavaidFields["OBJECTID"], -9999);
                }


                if (OID < 0)
                {
                    PopulateMembers(ipFeature, oDicNavaidFields, -9999);

                    return;
                }

                double dblY = -9999;

                if (ipNavaidsRowDictionary.ContainsKey(OID))
                {
                    dblY = ipNavaidsRowDictionary[OID].Y;
                }

                PopulateMembers(ipFeature, oDicNavaidFields, dblY);
                

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Takes Y directly; unlike the other constructor, a negative OID resets every field to the
        /// empty values instead of reading them.
        /// </summary>
        public MultiNavaids_Navaid(IFeature ipFeature, Dictionary<string, int> oDicNavaidFields, double dblY)
        {
            try
            {
                if (oDicNavaidFields.ContainsKey("OID"))
                {
                    OID = ipFeature.GetValue<int>(oDicNavaidFields["OID"], -9999);
                }
                else
                {
                    OID = ipFeature.GetValue<int>(oDicNavaidFields["OBJECTID"], -9999);
                }


                if (OID < 0)
                {
                    GetEmptyNavaid();

                    return;
                }

                PopulateMembers(ipFeature, oDicNavaidFields, dblY);
                
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// The subtype is the raw integer cast to aeroNavaidsSubtype. RNAV falls back to 0 here,
        /// while GetEmptyNavaid sets it to -9999.
        /// </summary>
        private void PopulateMembers(IFeature ipFeature, Dictionary<string, int> oDicNavaidFields, double dblY)
        {
            FC_SUBTYPE = (aeroNavaidsSubtype)ipFeature.GetValue<int>(oDicNavaidFields["fc_subtype"], -9999);
            OPR_HOURS = ipFeature.GetValue<int>(oDicNavaidFields["opr_hours"], -9999);
            FREQ = ipFeature.GetValue<string>(oDicNavaidFields["freq"], "UNK");
            NAV_IDENT = ipFeature.GetValue<string>(oDicNavaidFields["nav_ident"], "UNK");
            CHANNEL = ipFeature.GetValue<string>(oDicNavaidFields["channel"], "UNK");
            OUT_OF_SRVC = ipFeature.GetValue<int>(oDicNavaidFields["out_of_srvc"], -9999);
            VOICE = ipFeature.GetValue<int>(oDicNavaidFields["voice"], -9999);
            FREQ_PROT = ipFeature.GetValue<string>(oDicNavaidFields["freq_prot"], "UNK");
            WPT_NAV_FLAG = ipFeature.GetValue<int>(oDicNavaidFields["wpt_nav_flg"], -9999);
            TACAN_DME_MODE = ipFeature.GetValue<string>(oDicNavaidFields["tacan_dme_mode"], "UNK");
            MULT_PROT = ipFeature.GetValue<int>(oDicNavaidFields["mult_prot"], -9999);
            RNAV = ipFeature.GetValue<int>(oDicNavaidFields["RNAV"], 0);
            PAIRED_FREQ = ipFeature.GetValue<string>(oDicNavaidFields["paired_freq"], "UNK"); 
            // Every subtype other than LF_NDB and NDB_DME counts as high frequency, including
            // whatever -9999 casts to.
            IsHighFrequency = ((FC_SUBTYPE != aeroNavaidsSubtype.LF_NDB) && (FC_SUBTYPE != aeroNavaidsSubtype.NDB_DME));
            Y = dblY;
        }

        /// <summary>
        /// Produces a placeholder with OID -9999, a NULL subtype and "UNK" strings; Y is not set
        /// and stays 0.
        /// </summary>
        public MultiNavaids_Navaid()
        {
            GetEmptyNavaid();
        }

        private void GetEmptyNavaid()
        {
            OID = -9999;

            FC_SUBTYPE = aeroNavaidsSubtype.NULL;

            OPR_HOURS = -9999;

            FREQ = "UNK";

            NAV_IDENT = "UNK";

            CHANNEL = "UNK";

            OUT_OF_SRVC = -9999;

            VOICE = -9999;

            FREQ_PROT = "UNK";

            WPT_NAV_FLAG = -9999;

            TACAN_DME_MODE = "UNK";

            MULT_PROT = -9999;

            RNAV = -9999;

            PAIRED_FREQ = "UNK";

            IsHighFrequency = false;
        }

        /// <summary>
        /// Ordering used by List.Sort in MultiNavaidsRow. When the flags differ, a navaid whose
        /// WPT_NAV_FLAG is 1 comes before the other. With equal flags, high frequency comes before
        /// low. With equal flag and band, the higher Y comes first. A null other sorts first, since
        /// this returns 1.
        /// </summary>
        public int CompareTo(MultiNavaids_Navaid other)
        {
            int iValue = 1;

            if (other == null)
            {
                return iValue;
            }

            // If both navaids share the on-route flag and the same frequency band, order them by 
            // descending Y coordinate:
            if ((WPT_NAV_FLAG == other.WPT_NAV_FLAG) && ((IsHighFrequency && other.IsHighFrequency) || (!IsHighFrequency && !other.IsHighFrequency)))
            {
                // Example: Y 40 against 35 compares to 1, which is negated to -1, so the navaid at
                // 40 sorts first.
                iValue = (Y.CompareTo(other.Y)) * -1;
            }
            else if (WPT_NAV_FLAG == other.WPT_NAV_FLAG)
            {
                iValue = (IsHighFrequency) ? -1 : 1;
            }
            else
            {
                iValue = (WPT_NAV_FLAG == 1) ? -1 : 1;
            }

            return iValue;
        }

        /// <summary>
        /// Adds every field's hash, Y included, so two navaids built from different features agree
        /// only when all these values agree; string fields are hashed directly.
        /// </summary>
        public override int GetHashCode()
        {
            int iHash = 0;
            iHash += this.OID.GetHashCode();
            iHash += this.FC_SUBTYPE.GetHashCode();
            iHash += this.OPR_HOURS.GetHashCode();
            iHash += this.FREQ.GetHashCode();
            iHash += this.NAV_IDENT.GetHashCode();
            iHash += this.CHANNEL.GetHashCode();
            iHash += this.OUT_OF_SRVC.GetHashCode();
            iHash += this.VOICE.GetHashCode();
            iHash += this.FREQ_PROT.GetHashCode();
            iHash += this.WPT_NAV_FLAG.GetHashCode();
            iHash += this.TACAN_DME_MODE.GetHashCode();
            iHash += this.MULT_PROT.GetHashCode();
            iHash += this.RNAV.GetHashCode();
            iHash += this.PAIRED_FREQ.GetHashCode();
            iHash += this.IsHighFrequency.GetHashCode();
            iHash += this.Y.GetHashCode();
            

            return iHash;
        }

        /// <summary>
        /// Identity-only hash: just the OID, so attribute changes do not affect it.
        /// </summary>
        public int GetHashCodeBasic()
        {
            int iHash = 0;
            iHash += this.OID.GetHashCode();
            return iHash;
        }
    }

    /// <summary>
    /// A multinavaid with up to five distinct navaids kept in sorted order, plus the name and
    /// location read from the feature or taken from its leading navaid.
    /// </summary>
    public class MultiNavaidsRow
    {
        public int OID { get; private set; }

        public int SHOWIT { get; private set; }

        public string WGS_LAT { get; private set; }

        public string WGS_LONG { get; private set; }

        public string NAME { get; private set; }

        public string PRODUCT { get; private set; }

        public string SPECIAL_EXCLUSION { get; private set; }

        public IGeometry FeatureGeometry { get; private set; }

        public MultiNavaidsRowStatus RowStatus { get; private set; }

        /// <summary>
        /// Navaids in CompareTo order after construction; index 0 is the leading navaid.
        /// </summary>
        private List<MultiNavaids_Navaid> m_ipMultiNavaids_NavaidsList;

        /// <summary>
        /// OIDs already added, used to skip duplicates and to answer membership checks; it holds
        /// only non-negative OIDs.
        /// </summary>
        private List<int> m_ipNavaidOIDList;

        public void UpdateStatus(MultiNavaidsRowStatus eStatus)
        {
            RowStatus = eStatus;
        }
        
        /// <summary>
        /// True only when the first listed navaid has WPT_NAV_FLAG 1; this relies on CompareTo
        /// placing flag-1 navaids ahead of the others.
        /// </summary>
        public bool HasOnrouteNavaid
        {
            get
            {
                if ((m_ipMultiNavaids_NavaidsList == null) || (m_ipMultiNavaids_NavaidsList.Count == 0) || (m_ipMultiNavaids_NavaidsList[0].WPT_NAV_FLAG != 1))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Position is 1-based: position 1 returns the first navaid. Example: with three navaids,
        /// position 4 becomes index 3, which is not below Count 3, so null is returned.
        /// </summary>
        public MultiNavaids_Navaid GetNavaidAtPosition(int iIndex)
        {
            iIndex--;

            if ((m_ipMultiNavaids_NavaidsList != null) && (m_ipMultiNavaids_NavaidsList.Count > iIndex))
            {
                return m_ipMultiNavaids_NavaidsList[iIndex];
            }

            return null;
        }

        /// <summary>
        /// Sum of each navaid's full hash; a null or empty list gives 0, and the order of the
        /// navaids does not change the result.
        /// </summary>
        public int GetNavaidsListHashCode()
        {
            int iHash = 0;

            if (m_ipMultiNavaids_NavaidsList == null)
            {
                return 0;
            }

            foreach (MultiNavaids_Navaid oNavaid in m_ipMultiNavaids_NavaidsList)
            {
                iHash += oNavaid.GetHashCode();
            }

            return iHash;
        }

        /// <summary>
        /// Same sum, but using only each navaid's OID hash.
        /// </summary>
        public int GetNavaidsListBasicHashCode()
        {
            int iHash = 0;

            if (m_ipMultiNavaids_NavaidsList == null)
            {
                return 0;
            }

            foreach (MultiNavaids_Navaid oNavaid in m_ipMultiNavaids_NavaidsList)
            {
                iHash += oNavaid.GetHashCodeBasic();
            }

            return iHash;
        }

        /// <summary>
        /// Reads a stored multinavaid feature. oDicInternalNavaidsDictionary maps slot numbers 1 to
        /// 5 to each slot's field map, and ipNavaidsRowDictionary supplies the Y of each referenced
        /// navaid. The row starts as Obsolete.
        /// </summary>
        public MultiNavaidsRow(IFeature ipFeature, Dictionary<string, int> oDicMultiNavaidFields,
            Dictionary<int, Dictionary<string, int>> oDicInternalNavaidsDictionary, Dictionary<int, NavaidsRow> ipNavaidsRowDictionary)
        {
            try
            {
                m_ipMultiNavaids_NavaidsList = new List<MultiNavaids_Navaid>();

                m_ipNavaidOIDList = new List<int>();

                this.OID = ipFeature.OID;

                this.SHOWIT = ipFeature.GetValue<int>(oDicMultiNavaidFields["ShowIt"], null);
                this.WGS_LAT = ipFeature.GetValue<string>(oDicMultiNavaidFields["wgs_lat"],null);
                this.WGS_LONG = ipFeature.GetValue<string>(oDicMultiNavaidFields["wgs_long"],null);
                this.NAME = ipFeature.GetValue<string>(oDicMultiNavaidFields["Name"],null);
                this.PRODUCT = ipFeature.GetValue<string>(oDicMultiNavaidFields["Product"], null);
                this.SPECIAL_EXCLUSION = ipFeature.GetValue<string>(oDicMultiNavaidFields["special_exclusion"], null);
                RowStatus = MultiNavaidsRowStatus.Obsolete;

                // Slots are read in order, and the scan stops at the first slot with a negative
                // OID, so any later slots are ignored. Example: slots holding OIDs 12, 12 and 30,
                // then an empty slot, give two navaids, 12 and 30.
                for (int iCounter = 1; iCounter < 6; iCounter++)
                {
                    MultiNavaids_Navaid oNavaid = new MultiNavaids_Navaid(ipFeature, oDicInternalNavaidsDictionary[iCounter], ipNavaidsRowDictionary);
                    // A slot with a subtype but no usable OID marks the row Updated.
                    if ((oNavaid.FC_SUBTYPE != aeroNavaidsSubtype.NULL) && (oNavaid.OID < 0))
                    {
                        UpdateStatus(MultiNavaidsRowStatus.Updated);
                    }

                    if (oNavaid.OID < 0)
                    {
                        break;
                    }
                    else
                    {
                        if (!m_ipNavaidOIDList.Contains(oNavaid.OID))
                        {
                            m_ipMultiNavaids_NavaidsList.Add(oNavaid);
                            m_ipNavaidOIDList.Add(oNavaid.OID);
                        }
                    }
                }

                if (m_ipMultiNavaids_NavaidsList.Count > 1) //If several navaids exist, sort them
                {
                    m_ipMultiNavaids_NavaidsList.Sort();
                }
                else if (m_ipMultiNavaids_NavaidsList.Count == 0) //If no navaids exist, mark the multinavaid feature as obsolete
                {
                    // An empty list resets the row to Obsolete even if a slot had marked it
                    // Updated.
                    RowStatus = MultiNavaidsRowStatus.Obsolete;
                }

                FeatureGeometry = ipFeature.ShapeCopy;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Builds a row from a group of navaid rows. A non-negative iOID gives status Updated and a
        /// negative one gives New. Rows with negative or repeated OIDs are left out of the navaid
        /// list.
        /// </summary>
        public MultiNavaidsRow(int iOID, List<NavaidsRow> ipNavaidsList)
        {
            try
            {
                OID = iOID;

                m_ipMultiNavaids_NavaidsList = new List<MultiNavaids_Navaid>();

                m_ipNavaidOIDList = new List<int>();

                foreach (NavaidsRow oNavRow in ipNavaidsList)
                {
                    if ((oNavRow.OID >= 0) && !m_ipNavaidOIDList.Contains(oNavRow.OID))
                    {
                        m_ipMultiNavaids_NavaidsList.Add(oNavRow.MultiNavaids_Navaid);
                        m_ipNavaidOIDList.Add(oNavRow.OID);
                    }
                }

                NavaidsRow oOnrouteNavaidsRow = null;

                if (m_ipMultiNavaids_NavaidsList.Count > 1)
                {
                    m_ipMultiNavaids_NavaidsList.Sort();

                    // After sorting, the leading navaid's OID picks its NavaidsRow back out of the
                    // input; that row supplies the name, product, exclusion and shape.
                    var vOnrouteNavaidsRowList = ipNavaidsList.Where(oNavRow => oNavRow.OID == m_ipMultiNavaids_NavaidsList[0].OID).ToList();

                    oOnrouteNavaidsRow = vOnrouteNavaidsRowList[0];
                }
                else
                {
                    // With one navaid or none, the first input row leads, even if its OID was left
                    // out as negative.
                    oOnrouteNavaidsRow = ipNavaidsList[0];
                }

                NAME = oOnrouteNavaidsRow.NAME;
                SPECIAL_EXCLUSION = oOnrouteNavaidsRow.SPECIAL_EXCLUSION;
                PRODUCT = oOnrouteNavaidsRow.PRODUCT;
                // Coordinates are copied only when the leading navaid has flag 1; otherwise both
                // become "UNK".
                WGS_LAT = (oOnrouteNavaidsRow.MultiNavaids_Navaid.WPT_NAV_FLAG == 1) ? oOnrouteNavaidsRow.WGS_LAT : "UNK";
                WGS_LONG = (oOnrouteNavaidsRow.MultiNavaids_Navaid.WPT_NAV_FLAG == 1) ? oOnrouteNavaidsRow.WGS_LONG : "UNK";
                FeatureGeometry = oOnrouteNavaidsRow.FeatureGeometry;
                RowStatus = (iOID >= 0) ? MultiNavaidsRowStatus.Updated : MultiNavaidsRowStatus.New;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Returns true as soon as any given navaid's OID is in this row; returns false for an
        /// empty list or after a handled exception.
        /// </summary>
        public bool NavaidsExistInMultiNavaid(List<NavaidsRow> ipNavaidsList)
        {
            bool blRetVal = false;

            try
            {
                foreach (NavaidsRow oNavaid in ipNavaidsList)
                {
                    if (NavaidExistInMultiNavaid(oNavaid))
                    {
                        return true;
                    }
                }
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return blRetVal;
        }

        /// <summary>
        /// Null navaids and OID -9999 return false without a lookup.
        /// </summary>
        public bool NavaidExistInMultiNavaid(NavaidsRow ipNavaid)
        {
            bool blRetVal = false;

            try
            {
                if ((ipNavaid != null) && (ipNavaid.OID != -9999))
                {
                    return m_ipNavaidOIDList.Contains(ipNavaid.OID);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return blRetVal;
        }

        /// <summary>
        /// Identity hash built from OID, NAME and the navaid OIDs; coordinates and navaid
        /// attributes are left out.
        /// </summary>
        public int GetHashCodeBasic()
        {
            int iHash = 0;
            iHash = this.OID.GetHashCode() + this.NAME.GetHashCode();

            int iNavaidHash = GetNavaidsListBasicHashCode();
            iHash += iNavaidHash;

            return iHash;
        }

        /// <summary>
        /// Full hash: adds the point's X and Y when the shape is a non-empty point, then every
        /// navaid's full hash and the coordinate strings.
        /// </summary>
        public override int GetHashCode()
        {
            int iHash = 0;
            iHash = this.OID.GetHashCode() + this.NAME.GetHashCode();
            
            if ((FeatureGeometry != null) && (FeatureGeometry is IPoint) && (!FeatureGeometry.IsEmpty))
            {
                iHash += (FeatureGeometry as IPoint).X.GetHashCode();
                iHash += (FeatureGeometry as IPoint).Y.GetHashCode();
            }

            int iNavaidHash = GetNavaidsListHashCode();
            iHash += iNavaidHash;

            // Null or empty coordinates hash as "UNK", so they match a row whose value is
            // literally "UNK", such as the second constructor sets for navaids without flag 1.
            if (string.IsNullOrEmpty(WGS_LAT))
            {
                iHash += "UNK".GetHashCode();
            }
            else
            {
                iHash += WGS_LAT.GetHashCode();
            }

            if (string.IsNullOrEmpty(WGS_LONG))
            {
                iHash += "UNK".GetHashCode();
            }
            else
            {
                iHash += WGS_LONG.GetHashCode();
            }

            return iHash;
        }
    }
}
