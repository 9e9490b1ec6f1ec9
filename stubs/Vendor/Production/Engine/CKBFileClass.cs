// Stand-in for the vendor's product library file: a file stored in the product library with its versions. Checking
// it out writes its current version to a folder and marks it checked out to this user and workstation; checking in
// stores the file of that folder as a new version; undoing the check-out marks it checked in again.
using System;
using System.Collections.Generic;
using System.IO;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class CKBFileClass : ICKBFile
    {
        private readonly CKBFileStore m_oStore;

        internal CKBFileClass(CKBFileStore oStore, int lFileID)
        {
            m_oStore = oStore;
            FileID = lFileID;
        }

        /// <summary>The file's row in PLTS_CKB_FILE.</summary>
        internal int FileID { get; private set; }

        private IRow Row
        {
            get { return m_oStore.Table(CKBFileStore.FileTableName).GetRow(FileID); }
        }

        private string Text(string sField)
        {
            return Convert.ToString(CKBFileStore.Get(Row, sField));
        }

        private void Update(string sField, object oValue)
        {
            IRow ipRow = Row;
            CKBFileStore.Set(ipRow, sField, oValue);
            ipRow.Store();
        }

        public string Name { get { return Text("NAME"); } }
        public string Editor { get { return Text("EDITOR"); } }
        public string Workstation { get { return Text("WORKSTATION"); } }

        public ckbFileStatus Status
        {
            get { return Convert.ToInt32(CKBFileStore.Get(Row, "STATUS") ?? 0) == 1 ? ckbFileStatus.ESRIProductionCKBFileCheckedOut : ckbFileStatus.ESRIProductionCKBFileCheckedIn; }
        }

        public string CheckoutLocation
        {
            get { return Text("CHECKOUTLOCATION"); }
            set { Update("CHECKOUTLOCATION", value); }
        }

        /// <summary>The highest stored version, or null.</summary>
        public ICKBFileVersion CurrentVersion
        {
            get
            {
                CKBFileVersionClass oCurrent = null;
                foreach (CKBFileVersionClass oVersion in Versions())
                    if (oCurrent == null || Compare(oVersion.Version, oCurrent.Version) > 0)
                        oCurrent = oVersion;
                return oCurrent;
            }
        }

        private IEnumerable<CKBFileVersionClass> Versions()
        {
            foreach (IRow ipRow in m_oStore.Rows(CKBFileStore.VersionTableName, "FILEID = " + FileID))
            {
                tagCDBVersionData tVersion = new tagCDBVersionData
                {
                    Major = Convert.ToUInt32(CKBFileStore.Get(ipRow, "MAJOR") ?? 0),
                    Minor = Convert.ToUInt32(CKBFileStore.Get(ipRow, "MINOR") ?? 0),
                    Edition = Convert.ToUInt32(CKBFileStore.Get(ipRow, "EDITION") ?? 0),
                    Revision = Convert.ToUInt32(CKBFileStore.Get(ipRow, "REVISION") ?? 0)
                };
                yield return new CKBFileVersionClass(ipRow.OID, tVersion);
            }
        }

        private static int Compare(tagCDBVersionData a, tagCDBVersionData b)
        {
            int i = a.Major.CompareTo(b.Major);
            if (i == 0) i = a.Minor.CompareTo(b.Minor);
            if (i == 0) i = a.Edition.CompareTo(b.Edition);
            if (i == 0) i = a.Revision.CompareTo(b.Revision);
            return i;
        }

        /// <summary>The stored version with the same major, minor, edition and revision, or null.</summary>
        public ICKBFileVersion GetVersion(tagCDBVersionData tVersion)
        {
            foreach (CKBFileVersionClass oVersion in Versions())
                if (Compare(oVersion.Version, tVersion) == 0)
                    return oVersion;
            return null;
        }

        public void DeleteVersion(ICKBFileVersion ipVersion)
        {
            CKBFileVersionClass oVersion = ipVersion as CKBFileVersionClass;
            if (oVersion != null)
                m_oStore.Table(CKBFileStore.VersionTableName).GetRow(oVersion.VersionID).Delete();
        }

        /// <summary>Writes the current version to the folder (refused when the file is checked out or the local file exists
        /// and may not be overwritten) and marks the file checked out.</summary>
        public bool CheckOut(string sLocation, object ipTrackCancel, bool bOverwrite)
        {
            if (Status == ckbFileStatus.ESRIProductionCKBFileCheckedOut)
                return false;
            string sPath = Path.Combine(sLocation ?? "", Name);
            if (File.Exists(sPath) && !bOverwrite)
                return false;
            CKBFileVersionClass oCurrent = CurrentVersion as CKBFileVersionClass;
            if (oCurrent != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(sPath)));
                byte[] content = CKBFileStore.Get(m_oStore.Table(CKBFileStore.VersionTableName).GetRow(oCurrent.VersionID), "CONTENT") as byte[];
                File.WriteAllBytes(sPath, content ?? new byte[0]);
            }
            IRow ipRow = Row;
            CKBFileStore.Set(ipRow, "STATUS", 1);
            CKBFileStore.Set(ipRow, "EDITOR", Environment.UserName);
            CKBFileStore.Set(ipRow, "WORKSTATION", Environment.MachineName);
            CKBFileStore.Set(ipRow, "CHECKOUTLOCATION", sLocation);
            ipRow.Store();
            return true;
        }

        public void UndoCheckOut()
        {
            IRow ipRow = Row;
            CKBFileStore.Set(ipRow, "STATUS", 0);
            CKBFileStore.Set(ipRow, "EDITOR", null);
            CKBFileStore.Set(ipRow, "WORKSTATION", null);
            ipRow.Store();
        }

        /// <summary>Stores the file of the check-out folder as the version (replacing a stored version of that number), then
        /// marks the file checked in unless it is kept checked out.</summary>
        public void CheckInAsVersion(tagCDBVersionData tVersion, string sComment, object ipTrackCancel, bool bKeepCheckedOut, bool bKeepLocalCopy, bool bForce)
        {
            string sPath = Path.Combine(CheckoutLocation ?? "", Name);
            if (!File.Exists(sPath))
                throw new FileNotFoundException("The checked out file is missing.", sPath);
            ICKBFileVersion ipExisting = GetVersion(tVersion);
            if (ipExisting != null)
                DeleteVersion(ipExisting);
            AddVersion(tVersion, File.ReadAllBytes(sPath));
            if (!bKeepLocalCopy && !bKeepCheckedOut)
                File.Delete(sPath);
            if (!bKeepCheckedOut)
                UndoCheckOut();
        }

        internal void AddVersion(tagCDBVersionData tVersion, byte[] content)
        {
            IRow ipRow = m_oStore.Table(CKBFileStore.VersionTableName).CreateRow();
            CKBFileStore.Set(ipRow, "FILEID", FileID);
            CKBFileStore.Set(ipRow, "MAJOR", (int)tVersion.Major);
            CKBFileStore.Set(ipRow, "MINOR", (int)tVersion.Minor);
            CKBFileStore.Set(ipRow, "EDITION", (int)tVersion.Edition);
            CKBFileStore.Set(ipRow, "REVISION", (int)tVersion.Revision);
            CKBFileStore.Set(ipRow, "CONTENT", content);
            ipRow.Store();
        }

        public override bool Equals(object obj)
        {
            CKBFileClass oOther = obj as CKBFileClass;
            return oOther != null && oOther.FileID == FileID && oOther.m_oStore.Workspace == m_oStore.Workspace;
        }

        public override int GetHashCode() { return FileID; }
    }
}
