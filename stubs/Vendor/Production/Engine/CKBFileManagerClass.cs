// Stand-in for the vendor's product library file manager: the files stored in the product library (CKBFileStore).
using System;
using System.IO;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class CKBFileManagerClass : ICKBFileManager
    {
        private readonly CKBFileStore m_oStore;

        internal CKBFileManagerClass(CKBFileStore oStore)
        {
            m_oStore = oStore;
        }

        public ICKBFileCollection GetAll()
        {
            CKBFileCollectionClass oFiles = new CKBFileCollectionClass();
            foreach (IRow ipRow in m_oStore.Rows(CKBFileStore.FileTableName, null))
                oFiles.Add(new CKBFileClass(m_oStore, ipRow.OID));
            return oFiles;
        }

        /// <summary>A new checked-in file; the file of that name in the source folder, when there is one, is stored as its
        /// first version (0.1).</summary>
        public ICKBFile CreateCKBFile(string sName, string sDescription, string sExtension, string sSourceLocation, string sComment, object ipTrackCancel)
        {
            IRow ipRow = m_oStore.Table(CKBFileStore.FileTableName).CreateRow();
            CKBFileStore.Set(ipRow, "NAME", sName);
            CKBFileStore.Set(ipRow, "DESCRIPTION", sDescription);
            CKBFileStore.Set(ipRow, "EXTENSION", sExtension);
            CKBFileStore.Set(ipRow, "STATUS", 0);
            ipRow.Store();
            CKBFileClass oFile = new CKBFileClass(m_oStore, ipRow.OID);
            string sPath = Path.Combine(sSourceLocation ?? "", sName);
            if (!string.IsNullOrEmpty(sSourceLocation) && File.Exists(sPath))
                oFile.AddVersion(new tagCDBVersionData { Major = 0, Minor = 1 }, File.ReadAllBytes(sPath));
            return oFile;
        }

        /// <summary>Removes the file, its versions and its relationships to catalog entries.</summary>
        public void DeleteCKBFile(ICKBFile ipFile)
        {
            CKBFileClass oFile = ipFile as CKBFileClass;
            if (oFile == null)
                return;
            m_oStore.Delete(CKBFileStore.VersionTableName, "FILEID = " + oFile.FileID);
            m_oStore.Delete(CKBFileStore.EntryFileTableName, "FILEID = " + oFile.FileID);
            m_oStore.Table(CKBFileStore.FileTableName).GetRow(oFile.FileID).Delete();
        }
    }
}
