// Stand-in for the vendor's product catalog entry-file relationship: a file related to a catalog entry.
namespace ESRI.Production.Engine
{
    public class PCatEntryFileRelationshipClass : IPCatEntryFileRelationship
    {
        internal PCatEntryFileRelationshipClass(int lRelationshipID, string sEntryPath, ICKBFile ipFile)
        {
            RelationshipID = lRelationshipID;
            EntryPath = sEntryPath;
            CKBFile = ipFile;
        }

        /// <summary>The relationship's row in PLTS_PCAT_ENTRY_FILE.</summary>
        internal int RelationshipID { get; private set; }

        /// <summary>The path of the entry (its PCat ID path).</summary>
        internal string EntryPath { get; private set; }

        public ICKBFile CKBFile { get; private set; }
    }
}
