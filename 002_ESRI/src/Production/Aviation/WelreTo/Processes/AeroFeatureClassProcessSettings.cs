/*
 * Holds persistable settings that map integer process IDs to lists of feature class names. The
 * constructor records the CLSID from the type's GUID and fills a default table of 16 entries. Save
 * writes a version, the entry count, and then each key, its list count and its names. Load reads
 * them back in the same order and replaces the whole table. GetFeatureClassList looks up one ID,
 * and GetStringRepresentation renders the table as C# collection-initializer text. Each method
 * routes exceptions to ExceptionHandler.
 */
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo.Processes
{
    [Guid("54E73986-8437-4A2F-86D7-68E31219100F")] 
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AeroFeatureClassProcessSettings : StorableObject
    {
        /// <summary>
        /// The field is public and keyed by process ID. One feature class name can appear under
        /// several IDs; for example, "ATSRoutes" is listed under 18, 362, 25 and others.
        /// </summary>
        public Dictionary<int, List<string>> m_ipProcess_FeatureClassListDictionary;
        /// <summary>
        /// Save writes this version first, and Load reads entry data only when the stored version
        /// is 1 or higher.
        /// </summary>
        private int m_lngVersion = 1;

        public AeroFeatureClassProcessSettings()
        {
            try
            {
                // Takes the CLSID from the Guid attribute of the runtime type, so a subclass would
                // record its own GUID.
                m_guidCLSID = this.GetType().GUID;
                InitializeSettings();
            }
            catch (Exception ex) { ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
        }

        private void InitializeSettings()
        {
            // Builds a fresh dictionary of the default IDs each time. Load later discards this
            // table when settings are read from a stream.
            m_ipProcess_FeatureClassListDictionary = new Dictionary<int, List<string>>()
            {
                { 1002, 
                    new List<string>()
                        {
                            "AirBoundaryArea"
                        }
                },
                { 1004, 
                    new List<string>()
                        {
                            "NAVAIDS" ,
                            "Waypoints"
                        }
                },

                { 18, 
                    new List<string>()
                        {
                            "ATSRoutes"
                        }
                },
                { 362, 
                    new List<string>()
                        {
                            "ATSRoutes",
                            "Waypoints"
                        }
                },

                { 25, 
                    new List<string>()
                        {
                            "ATSRoutes"
                        }
                },

                { 20, 
                    new List<string>()
                        {
                            "ATSRoutes"
                        }
                },

                { 1325, 
                    new List<string>()
                        {
                            "ATSRoutes",
                            "NAVAIDS" ,
                            "Waypoints"
                        }
                },

                { 1322, 
                    new List<string>()
                        {
                            "NAVAIDS" ,
                            "Waypoints"
                        }
                },

                { 1324, 
                    new List<string>()
                        {
                            "ChartNotes",
                            "NAVAIDS"
                        }
                },

                { 1323, 
                    new List<string>()
                        {
                            "HoldingPattern"
                        }
                },

                { 17, 
                    new List<string>()
                        {
                            "NAVAIDS" ,
                            "Waypoints"
                        }
                },

                { 346, 
                    new List<string>()
                        {
                            "Airports" ,
                            "ATSRoutes"
                        }
                },

                { 1003, 
                    new List<string>()
                        {
                            "AirBoundaryArea"
                        }
                },

                { 24, 
                    new List<string>()
                        {
                            "ATSRoutes" ,
                            "Waypoints"
                        }
                },

                { 22, 
                    new List<string>()
                        {
                            "ATSRoutes" ,
                            "Waypoints"
                        }
                },

                { 1330, 
                    new List<string>()
                        {
                            "ATSRoutes",
                            "NAVAIDS" ,
                            "Waypoints"
                        }
                }
            };

        }

        #region IPersistVariant
        public override void Save(IStream pstm, int fClearDirty)
        {
            try
            {
                // Base state is written before this class's data, and Load reads it in the same
                // order; the two must stay in step.
                base.Save(pstm, fClearDirty);
                m_oPersistStreamHelper.SaveInt32(pstm, m_lngVersion);

                // For each entry the layout is key, list count, then the names. For entry 362 that
                // means 362, 2, "ATSRoutes", "Waypoints".
                m_oPersistStreamHelper.SaveInt32(pstm, m_ipProcess_FeatureClassListDictionary.Count);
                foreach (var pSubGroup in m_ipProcess_FeatureClassListDictionary)
                {
                    m_oPersistStreamHelper.SaveInt32(pstm, pSubGroup.Key);
                    m_oPersistStreamHelper.SaveInt32(pstm, pSubGroup.Value.Count);
                    foreach (var pFeatureClassName in pSubGroup.Value)
                    {
                        m_oPersistStreamHelper.SaveString(pstm, pFeatureClassName);
                    }
                }
            }
            catch (Exception ex) { ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
        }

        public override void Load(IStream pstm)
        {
            try
            {
                base.Load(pstm);
                int lngVersion = m_oPersistStreamHelper.ReadInt32(pstm);
                // The defaults are dropped here. A stored version below 1 leaves the table empty,
                // and an exception partway through leaves only the entries read so far.
                m_ipProcess_FeatureClassListDictionary = new Dictionary<int, List<string>>();
                if (lngVersion >= 1)
                {
                    int iCount = m_oPersistStreamHelper.ReadInt32(pstm);
                    for (int i = 0; i < iCount; i++)
                    {
                        int iGroupID = m_oPersistStreamHelper.ReadInt32(pstm);
                        int iSubCount = m_oPersistStreamHelper.ReadInt32(pstm);
                        List<string> pList = new List<string>();
                        for (int j = 0; j < iSubCount; j++)
                        {
                            pList.Add(m_oPersistStreamHelper.ReadString(pstm));
                        }
                        // Assigning through the indexer means a key repeated in the stream
                        // overwrites the earlier list instead of throwing.
                        m_ipProcess_FeatureClassListDictionary[iGroupID] = pList;
                    }
                }
            }
            catch (Exception ex) { ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
        }
        #endregion

        /// <summary>
        /// Entry 18 renders as { 18, new List&lt;string&gt;() {"ATSRoutes"} }. Entries are joined
        /// by commas and the whole is wrapped in braces, so an empty table gives "{}".
        /// </summary>
        public string GetStringRepresentation()
        {
            string sStr = "";
            List<string> pReturnedList = new List<string>();
            foreach (var item in m_ipProcess_FeatureClassListDictionary)
            {
                List<string> pValues = item.Value;
                pReturnedList.Add("{ " + string.Format("{0}, {1}", item.Key, "new List<string>() {" + string.Join(",", ((string[])pValues.Select(o => "\"" + o + "\"")
                    .ToArray<string>())) + "}") + " }");
            }
            sStr = string.Format("{0}", "{" + string.Join(",", pReturnedList.ToArray<string>()) + "}");
            return sStr;
        }

        /// <summary>
        /// An unknown ID returns a new empty list that is not stored. A known ID returns the stored
        /// list itself, so a caller's changes to it alter these settings.
        /// </summary>
        public List<string> GetFeatureClassList(int iProcessID)
        {
            if(!m_ipProcess_FeatureClassListDictionary.ContainsKey(iProcessID))
            {
                return new List<string>();
            }
            return m_ipProcess_FeatureClassListDictionary[iProcessID];
        }
    }
}
