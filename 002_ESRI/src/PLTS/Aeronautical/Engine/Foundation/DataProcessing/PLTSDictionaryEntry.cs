using System;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Engine;
using System.Runtime.InteropServices;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
    /// <summary>
    /// A class to hold a PLTS dictionary entry pair consisting of a search text field and the replacement
    /// text field along with an optional OID for better record keeping on storage.
    /// </summary>
    [ComVisible(true), Guid("89cbea97-a6f6-41ba-aae9-af41f3bfad97")]
    public class PLTSDictionaryEntry : IPLTSDictionaryEntry
    {
        /// <summary>
        /// Plain storage. No setter changes DirtyState; FormDictionary sets it to false after
        /// loading.
        /// </summary>
        string m_searchText;
        string m_replacementText;
        /// <summary>
        /// Stored in the entries table's Type field as an integer.
        /// </summary>
        pltsRegularExpressionMatchType m_matchType;
        /// <summary>
        /// The entry row's OID from a load. Save does not write it back; new rows get new OIDs.
        /// </summary>
        int m_objectID;
        bool m_dirty;
             
        [DispId(1)]
        public String SearchText
        {
            get
            {
                return m_searchText;
            } 
            set
            {
                m_searchText = value;
            } 
        } // SearchText

        [DispId(2)]
       public String ReplacementText
        {
            get
            {
                return m_replacementText;
            }
            set
            {
                m_replacementText = value;
            }//value
        } // ReplacementText

        [DispId(3)]
        public pltsRegularExpressionMatchType MatchType
        {
            get
            {
                return m_matchType;
            }
            set
            {
                m_matchType = value;
            } // value
        } // MatchType

        [DispId(4)]
        public int OID
        {
            get
            {
                return m_objectID;
            }//get
            set
            {
                m_objectID = value;
            }//set
        } // OID

        [DispId(5)]
        public bool DirtyState
        {
            get
            {
                return m_dirty;
            }
            set
            {
                m_dirty = value;
            }
        } // DirtyState
    } // PLTSDictionaryEntry
} // namespace
