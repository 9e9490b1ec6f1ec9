using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Desktop.Utilities
{
    /// <summary>
    /// Checks the conditions under which an aeronautical command is enabled. Each flag that is set
    /// adds one condition; all of them must hold.
    /// </summary>
    [ComVisible(true)]
    [Guid("270EF2C1-3398-4FFB-B18E-56F471F1C288")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ComAeroEnableChecker : IAeroEnableChecker
    {
        /// <summary>Disabled while the focus view is the data view (not the page layout).</summary>
        public bool DisableIfDataView { get; set; }

        /// <summary>Disabled while the production database is being edited.</summary>
        public bool DisableIfEditSessionInProgress { get; set; }

        /// <summary>Disabled while the production database is not being edited.</summary>
        public bool DisableIfEditSessionNotInProgress { get; set; }

        /// <summary>Enabled only when the production database implements the ZalteLio model.</summary>
        public bool EnableIfAeroPDModelZalteLio { get; set; }

        /// <summary>Enabled only when a production database of any aeronautical model is set.</summary>
        public bool EnableIfAeroPDModelAny { get; set; }

        public bool CheckEnableConditions()
        {
            try
            {
                IWorkspace ipWorkspace = (AeroReferenceUtilities.ProductionDatabase == null) ? null : AeroReferenceUtilities.ProductionDatabase.Workspace;
                if ((EnableIfAeroPDModelAny || EnableIfAeroPDModelZalteLio) && ipWorkspace == null)
                {
                    return false;
                }
                if (EnableIfAeroPDModelZalteLio && AeroReferenceUtilities.AeroPDVersionInfo.Type != AeroPDType.ZALTELIO)
                {
                    return false;
                }
                if (DisableIfEditSessionInProgress || DisableIfEditSessionNotInProgress)
                {
                    IWorkspaceEdit ipWorkspaceEdit = ipWorkspace as IWorkspaceEdit;
                    bool bEditing = ipWorkspaceEdit != null && ipWorkspaceEdit.IsBeingEdited();
                    if (DisableIfEditSessionInProgress && bEditing)
                    {
                        return false;
                    }
                    if (DisableIfEditSessionNotInProgress && !bEditing)
                    {
                        return false;
                    }
                }
                if (DisableIfDataView)
                {
                    IMxDocument ipMxDocument = ESRI.Production.Desktop.FrameworkUtilities.GetCurrentApplication().Document as IMxDocument;
                    if (ipMxDocument == null || !(ipMxDocument.ActiveView is IPageLayout))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
                return false;
            }
        }
    }
}
