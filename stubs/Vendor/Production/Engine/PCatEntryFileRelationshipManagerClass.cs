// Stand-in for the vendor's product catalog entry-file relationship manager: the files related to catalog entries
// (rows of PLTS_PCAT_ENTRY_FILE, an entry known by its PCat ID path).
using System;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class PCatEntryFileRelationshipManagerClass : IPCatEntryFileRelationshipManager
    {
        private readonly CKBFileStore m_oStore;

        internal PCatEntryFileRelationshipManagerClass(CKBFileStore oStore)
        {
            m_oStore = oStore;
        }

        public PCatEntryFileRelationshipManagerClass(IWorkspace ipWorkspace) : this(new CKBFileStore(ipWorkspace))
        {
        }

        public IPCatEntryFileRelationship CreateEntryFileRelationship(IPCatEntry ipEntry, ICKBFile ipFile)
        {
            CKBFileClass oFile = (CKBFileClass)ipFile;
            IRow ipRow = m_oStore.Table(CKBFileStore.EntryFileTableName).CreateRow();
            CKBFileStore.Set(ipRow, "ENTRYPATH", ipEntry.PCatID.Path);
            CKBFileStore.Set(ipRow, "FILEID", oFile.FileID);
            ipRow.Store();
            return new PCatEntryFileRelationshipClass(ipRow.OID, ipEntry.PCatID.Path, ipFile);
        }

        public void DeleteEntryFileRelationship(IPCatEntryFileRelationship ipRelationship)
        {
            PCatEntryFileRelationshipClass oRelationship = ipRelationship as PCatEntryFileRelationshipClass;
            if (oRelationship != null)
                m_oStore.Delete(CKBFileStore.EntryFileTableName, "OBJECTID = " + oRelationship.RelationshipID);
        }

        public IPCatEntryFileRelationshipCollection GetRelationshipsByEntry(IPCatEntry ipEntry)
        {
            return Find("ENTRYPATH = '" + ipEntry.PCatID.Path.Replace("'", "''") + "'");
        }

        public IPCatEntryFileRelationshipCollection GetRelationshipsByCKBFile(ICKBFile ipFile)
        {
            return Find("FILEID = " + ((CKBFileClass)ipFile).FileID);
        }

        private IPCatEntryFileRelationshipCollection Find(string sWhereClause)
        {
            PCatEntryFileRelationshipCollectionClass oResult = new PCatEntryFileRelationshipCollectionClass();
            foreach (IRow ipRow in m_oStore.Rows(CKBFileStore.EntryFileTableName, sWhereClause))
                oResult.Add(new PCatEntryFileRelationshipClass(ipRow.OID, Convert.ToString(CKBFileStore.Get(ipRow, "ENTRYPATH")),
                    new CKBFileClass(m_oStore, Convert.ToInt32(CKBFileStore.Get(ipRow, "FILEID")))));
            return oResult;
        }

        /// <summary>The first file related to the entry whose name ends with the extension, or null.</summary>
        internal ICKBFile FindFile(IPCatEntry ipEntry, string sExtension)
        {
            IPCatEntryFileRelationshipCollection ipRelationships = GetRelationshipsByEntry(ipEntry);
            for (int i = 0; i < ipRelationships.Count; i++)
            {
                ICKBFile ipFile = ipRelationships.Item(i).CKBFile;
                if (ipFile.Name.EndsWith(sExtension, StringComparison.OrdinalIgnoreCase))
                    return ipFile;
            }
            return null;
        }
    }
}
