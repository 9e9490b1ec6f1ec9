// Stand-in for the vendor framework's product library file handler: the check-out state of a stored file.
using ESRI.Production.Engine;

namespace ESRI.Production.Desktop
{
    public static class CKBFileHandler
    {
        /// <summary>The states of a stored file.</summary>
        public enum pltsCKBFileStatus
        {
            checkedIn = 0,
            esriProductionFileStatusCheckedIn = 0,
            esriProductionFileStatusCheckedOut = 1,
            notFound = 2
        }

        public static pltsCKBFileStatus GetStatus(ICKBFile ipFile)
        {
            if (ipFile == null)
                return pltsCKBFileStatus.notFound;
            return ipFile.Status == ckbFileStatus.ESRIProductionCKBFileCheckedOut
                ? pltsCKBFileStatus.esriProductionFileStatusCheckedOut : pltsCKBFileStatus.checkedIn;
        }
    }
}
