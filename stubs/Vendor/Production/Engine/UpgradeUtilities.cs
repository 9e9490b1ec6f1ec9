// Stand-in for the vendor framework's production database upgrade utilities: create or upgrade the production
// schema of a workspace for the given solutions. The stand-in's production schema has a single version and no
// tables of its own (see ProductionDatabaseWorkspaceFactoryClass), so creating and upgrading step the progressor,
// report to the messages and save the workspace's store; a cancelled tracker stops before anything is done.
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public static class UpgradeUtilities
    {
        public static void ProductionDatabase_CreateWorkspace(IWorkspace ipWorkspace, string sTableName, string sConfigurationKeyword,
            IBSTRArray ipSolutions, IGPMessages ipMessages, ITrackCancel ipTrackCancel)
        {
            if (ipWorkspace == null)
                throw new ArgumentNullException("ipWorkspace");
            if (ipTrackCancel != null && !ipTrackCancel.Continue())
                return;
            int iSolutions = ipSolutions == null ? 0 : ipSolutions.Count;
            for (int i = 0; i < iSolutions; i++)
                Report(ipMessages, "Production database schema for " + ipSolutions.GetString(i) + " created (" + sTableName + ").");
            Finish(ipWorkspace, ipTrackCancel);
        }

        public static void ProductionDatabase_UpgradeWorkspace(IWorkspace ipWorkspace, string sTableName, string sConfigurationKeyword,
            IGPMessages ipMessages, ITrackCancel ipTrackCancel)
        {
            if (ipWorkspace == null)
                throw new ArgumentNullException("ipWorkspace");
            if (ipTrackCancel != null && !ipTrackCancel.Continue())
                return;
            Report(ipMessages, "Production database schema is up to date (" + sTableName + ").");
            Finish(ipWorkspace, ipTrackCancel);
        }

        private static void Report(IGPMessages ipMessages, string sMessage)
        {
            if (ipMessages != null)
                ipMessages.AddMessage(sMessage);
        }

        private static void Finish(IWorkspace ipWorkspace, ITrackCancel ipTrackCancel)
        {
            GdbStore.Save(ipWorkspace);
            IStepProgressor ipProgressor = ipTrackCancel == null ? null : ipTrackCancel.Progressor as IStepProgressor;
            if (ipProgressor != null)
                ipProgressor.Step();
        }
    }
}
