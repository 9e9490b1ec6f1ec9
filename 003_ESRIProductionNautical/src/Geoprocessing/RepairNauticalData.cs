/*
 * Runs as a geoprocessing function. The framework reads Name, DisplayName and ParameterInfo to
 * describe the tool, then passes the parameter values to Execute. Execute opens the workspace and
 * checks every requested repair name before changing anything. It then removes orphan
 * relationships inside one edit session and reports how many it removed. A thrown exception
 * becomes a GP error message instead of leaving Execute.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;

namespace ESRI.Production.Nautical.Geoprocessing
{
    /// <summary>
    /// The Repair Nautical Data tool of the Nautical Tools toolbox: repairs a nautical production
    /// database. Parameters: the database (a workspace or its path) and the repairs to make, of which
    /// REMOVE_ORPHAN_RELATIONSHIPS deletes the feature relationships whose source or destination is
    /// not in the database.
    /// </summary>
    [ComVisible(true), Guid("AF1DEF2C-DAB7-4537-844D-E335FD380041"), ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Geoprocessing.RepairNauticalData")]
    public class RepairNauticalData : IGPFunction
    {
        /// <summary>
        /// The only repair name Execute accepts. It is compared after trimming but with case, so
        /// "remove_orphan_relationships" is rejected.
        /// </summary>
        private const string c_sRemoveOrphanRelationships = "REMOVE_ORPHAN_RELATIONSHIPS";

        public string Name
        {
            get { return "RepairNauticalData"; }
        }

        public string DisplayName
        {
            get { return "Repair Nautical Data"; }
        }

        public string MetadataFile
        {
            get { return null; }
        }

        public IName FullName
        {
            get
            {
                // A new name object is built from Name and DisplayName each time FullName is read.
                IGPName ipName = new GPFunctionNameClass();
                ipName.Name = Name;
                ipName.DisplayName = DisplayName;
                return ipName as IName;
            }
        }

        public IArray ParameterInfo
        {
            get
            {
                IArray ipParameters = new ArrayClass();
                // Both parameters are required input strings in this order; Execute reads them by
                // index 0 and 1, so reordering this array changes which value is taken as the
                // workspace.
                foreach (string sName in new[] { "in_workspace", "repairs" })
                {
                    IGPParameterEdit3 ipParameter = new GPParameterClass() as IGPParameterEdit3;
                    ipParameter.Name = sName;
                    ipParameter.DisplayName = sName;
                    ipParameter.DataType = new GPStringTypeClass();
                    ipParameter.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
                    ipParameter.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;
                    ipParameters.Add(ipParameter);
                }
                return ipParameters;
            }
        }

        public UID DialogCLSID
        {
            get { return null; }
        }

        public int HelpContext
        {
            get { return 0; }
        }

        public string HelpFile
        {
            get { return null; }
        }

        public bool IsLicensed()
        {
            return true;
        }

        public IGPMessages Validate(IArray ipParamvalues, bool bUpdateValues, IGPEnvironmentManager ipEnvMgr)
        {
            // No parameter is checked here; Execute does all the checking when it runs.
            return new GPMessagesClass();
        }

        public void Execute(IArray ipParamvalues, ITrackCancel ipTrackCancel, IGPEnvironmentManager ipEnvMgr, IGPMessages ipMessages)
        {
            try
            {
                object oWorkspace = Value(ipParamvalues, 0);
                // Value turns GP values into text, so only a raw workspace object in the array
                // takes the first branch; any text is opened as a file geodatabase path, and a
                // path that fails to open lands in the catch.
                IWorkspace ipWorkspace = oWorkspace as IWorkspace ?? new FileGDBWorkspaceFactoryClass().OpenFromFile(Convert.ToString(oWorkspace), 0);
                string sRepairs = Convert.ToString(Value(ipParamvalues, 1)) ?? "";
                // An empty repairs value splits into one empty item, which fails the name check
                // and gives "Unknown repair: ". Repeating the valid name passes and still runs the
                // removal once.
                foreach (string sRepair in sRepairs.Split(';'))
                {
                    if (sRepair.Trim() != c_sRemoveOrphanRelationships)
                    {
                        ipMessages.AddError(1, "Unknown repair: " + sRepair);
                        // Returning on the first unknown name means nothing in the workspace is
                        // edited unless every name is valid.
                        return;
                    }
                }

                RelationshipManagerClass oRelationships = new RelationshipManagerClass();
                // The relationship manager is given the product configuration loaded from the same
                // workspace it works on.
                oRelationships.InitializeManager(ipWorkspace, new ProductConfigurationManagerClass().LoadProductFromWorkspace(ipWorkspace));
                IWorkspaceEdit ipEdit = (IWorkspaceEdit)ipWorkspace;
                // StartEditing(false) opens a session without undo and redo; the removals are
                // saved only by StopEditing(true).
                ipEdit.StartEditing(false);
                int iRemoved = oRelationships.RemoveOrphanRelationships();
                ipEdit.StopEditing(true);
                ipMessages.AddMessage(iRemoved + " orphan relationship(s) removed");
            }
            catch (Exception ex)
            {
                // Error code 2 marks a thrown exception, against code 1 for an unknown repair
                // name.
                ipMessages.AddError(2, ex.Message);
            }
        }

        private static object Value(IArray ipParamvalues, int iIndex)
        {
            // An index past the end gives null instead of throwing. Null converts to empty text,
            // so a missing workspace fails to open and a missing repairs value fails the name
            // check.
            object oValue = iIndex < ipParamvalues.Count ? ipParamvalues.get_Element(iIndex) : null;
            IGPValue ipValue = oValue as IGPValue;
            return ipValue != null ? ipValue.GetAsText() : oValue;
        }

        public object GetRenderer(IGPParameter pParam)
        {
            return null;
        }
    }
}
