/*
 * Wraps an IWorkspaceEdit so callers can open an edit operation whether or not the workspace is
 * already being edited, and close only what they opened. StartEditing records whether it began the
 * session. StopEditing stops the operation and also stops the session only in that case. Call
 * StartEditing before StopEditing on the same instance. Errors go to ExceptionHandler instead of
 * propagating.
 */
using System;

using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine
{
    internal class EditSessionHelper
    {
        /// <summary>
        /// The cast to IDataset throws for a table that is not a dataset. The "as" conversion gives
        /// null when the workspace lacks IWorkspaceEdit, and later calls then fail inside their
        /// exception handlers.
        /// </summary>
        public EditSessionHelper(ITable ipTable) : this(((IDataset)ipTable).Workspace as IWorkspaceEdit)
        {

        }

        public EditSessionHelper(IFeatureClass ipFeatureClass) : this(((IDataset)ipFeatureClass).Workspace as IWorkspaceEdit)
        {

        }

        public EditSessionHelper(IWorkspaceEdit ipWorkspaceEdit)
        {
            m_ipWorkspaceEdit = ipWorkspaceEdit;
        }

        public void StartEditing(Boolean blnWithUndoRedo)
        {
            try
            {
                // Example: if a caller already has the workspace in an edit session, the flag is
                // false and only an operation is started, so StopEditing leaves the outer session
                // open.
                if (m_ipWorkspaceEdit.IsBeingEdited())
                    m_blnStartedEditing = false;
                else
                {
                    m_blnStartedEditing = true;
                    m_ipWorkspaceEdit.StartEditing(blnWithUndoRedo);
                }

                m_ipWorkspaceEdit.StartEditOperation();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public void StopEditing(Boolean blnSaveEdits)
        {
            try
            {
                // If no session is active any more, nothing is stopped. The blnSaveEdits argument
                // matters only when this instance started the session.
                if (m_ipWorkspaceEdit.IsBeingEdited())
                {
                    m_ipWorkspaceEdit.StopEditOperation();

                    if (m_blnStartedEditing)
                        m_ipWorkspaceEdit.StopEditing(blnSaveEdits);
                    // else -- nested edit session
                }
                // else -- no edit session
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private IWorkspaceEdit m_ipWorkspaceEdit;
        /// <summary>
        /// True only when the last StartEditing call began the edit session itself.
        /// </summary>
        private Boolean m_blnStartedEditing;
    }
}
