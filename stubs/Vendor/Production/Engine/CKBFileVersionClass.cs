// Stand-in for the vendor's product library file version: a stored version of a file (its number).
namespace ESRI.Production.Engine
{
    public class CKBFileVersionClass : ICKBFileVersion
    {
        internal CKBFileVersionClass(int lVersionID, tagCDBVersionData tVersion)
        {
            VersionID = lVersionID;
            Version = tVersion;
        }

        /// <summary>The version's row in PLTS_CKB_FILE_VERSION.</summary>
        internal int VersionID { get; private set; }

        public tagCDBVersionData Version { get; private set; }
    }
}
