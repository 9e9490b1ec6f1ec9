/*
 * Keeps one shared wrapper around the application's Editor extension. It starts, stops and
 * abandons edit sessions and edit operations, and lists the edit selection. GetInstance creates
 * the wrapper on its first call by finding the extension through the application; every later call
 * returns that same wrapper and ignores its argument. Session calls are guarded by the editor's
 * edit state, so starting while editing or stopping while not editing does nothing. Operation
 * calls go straight to the editor and also keep a local flag for workspaces that cannot report
 * whether an operation is open.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop
{
    public sealed class EditorWrapper
    {
        /// <summary>
        /// Created by the first GetInstance call and only assigned there while null, so it is never
        /// replaced afterwards.
        /// </summary>
        private static EditorWrapper m_ipEditorWrapper;
        /// <summary>
        /// Set by StartEditOperation and cleared by StopEditOperation and BreakEditOperation; it is
        /// read only when the edit workspace does not implement IWorkspaceEdit2, so operations
        /// begun on Editor directly are not reflected in it.
        /// </summary>
        private Boolean m_blnIsEditOperationStarted;

        public static EditorWrapper GetInstance(IApplication application)
        {
            if (m_ipEditorWrapper == null)
            {
                m_ipEditorWrapper = new EditorWrapper(application);
            }

            return m_ipEditorWrapper;
        }

        private EditorWrapper(IApplication application)
        {
            Application = application;

            UID uidEditorExtension = new UIDClass();
            // Identifies the Editor extension by ProgID for the lookup on the next line.
            uidEditorExtension.Value = "esriEditor.Editor";

            Editor = (IEditor)Application.FindExtensionByCLSID(uidEditorExtension);
        }

        private IApplication Application { get; set; }

        public IEditor Editor
        {
            get; private set;
        }

        public bool IsEditSessionStarted
        {
            get { return Editor.EditState == esriEditState.esriStateEditing; }
        }

        public void StartEditSession(IWorkspace workspace)
        {
            // The edit session must be stopped first before starting a new one.
            if (!IsEditSessionStarted)
            {
                // If a session is already open, this call is skipped even when workspace differs
                // from the one being edited.
                Editor.StartEditing(workspace);
            }
        }

        public void StopEditSession(Boolean blnSaveChanges = true)
        {
            // If the edit session has not been stopped yet.
            if (IsEditSessionStarted)
            {
                // blnSaveChanges defaults to true, so a bare call keeps the session's edits;
                // BreakEditSession is the variant that discards them.
                Editor.StopEditing(blnSaveChanges);
            }
        }

        public void BreakEditSession()
        {
            // If the edit session has not been stopped yet.
            if (IsEditSessionStarted)
            {
                Editor.StopEditing(false);
            }
        }

        public bool IsEditOperationStarted
        {
            get
            {
                // Outside an edit session this reports false, whatever the local flag holds.
                if (IsEditSessionStarted)
                {
                    var ipEditWorkspace2 = Editor.EditWorkspace as IWorkspaceEdit2;

                    // If the used workspace (the geodatabase) does not implement
                    // the IWorkspaceEdit2 member function IsInEditOperation,
                    // then return the m_blnIsEditOperationStarted member variable.
                    return ipEditWorkspace2 == null
                        ? m_blnIsEditOperationStarted
                        : ipEditWorkspace2.IsInEditOperation;
                }

                return false;
            }
        }

        public void StartEditOperation()
        {
            Editor.StartOperation();
            m_blnIsEditOperationStarted = true;
        }

        public void StopEditOperation(String strTitle)
        {
            Editor.StopOperation(strTitle);
            m_blnIsEditOperationStarted = false;
        }

        public void BreakEditOperation()
        {
            Editor.AbortOperation();
            m_blnIsEditOperationStarted = false;
        }

        public IWorkspace EditWorkspace
        {
	        get
	        {
                return Editor == null ? null : Editor.EditWorkspace;
	        }
        }

        public IEnumerable<IFeature> GetSelectedFeatures()
        {
            // Because this is an iterator, the selection is fetched only when enumeration begins,
            // not when the method is called.
            IEnumFeature ipEditSelection = Editor.EditSelection;

            if (ipEditSelection != null)
            {
                // Reset rewinds the enumerator so each enumeration starts at the first selected
                // feature.
                ipEditSelection.Reset();
                IFeature ipFeature;
                while ((ipFeature = ipEditSelection.Next()) != null)
                    yield return ipFeature;
            }
        }
    }
}
