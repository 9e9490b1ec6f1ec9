/*
 * Base class for every node in the relationship tree. At construction it captures the application,
 * its map document, an editor wrapper and a mouse cursor. The product configuration is reached
 * through the root WorkspaceNode, and the feature manager is found lazily. MakeInEditSession runs
 * a subclass's action as one edit operation, then repopulates the tree.
 */
using System;
using System.Windows.Forms;
using ESRI.Production.Nautical.Common.ArcObjectsSpace;
using Infragistics.Win.UltraWinTree;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop;

namespace ESRI.Production.Nautical
{
    public class RelationshipTreeNode : UltraTreeNode
    {
        protected const string c_sUIDFieldName = "UID";
        protected const int c_intNoSubtypeCode = 99999;
        private ESRI.Production.Desktop.IFeatureManager m_ipFeatureManager;

        /// <summary>
        /// Empty by default; subclasses override it to fill the node's context menu.
        /// </summary>
        public virtual void BuildContextMenu(ContextMenu pNodeContextMenu)
        {
        }

        public ESRI.ArcGIS.Framework.IApplication Application { get; private set; }
        public IMxDocument MxDocument { get; private set; }
        public EditorWrapper EditorWrapper { get; private set; }
        public IMouseCursor MouseCursor { get; private set; }
        public Infragistics.Win.UltraWinTree.UltraTree Tree
        {
            get { return Control; }
        }

        /// <summary>
        /// Found once through the editor extension located by its CLSID, then cached in
        /// m_ipFeatureManager for later calls.
        /// </summary>
        protected ESRI.Production.Desktop.IFeatureManager FeatureManager
        {
            get
            {
                if (m_ipFeatureManager == null)
                {
                    UID lvUID = new UIDClass();
                    lvUID.Value = "{570A23BD-BE00-4c86-AB1E-B8D6809BC577}";
                    ESRI.Production.Desktop.IPLTSEditor Editor = Application.FindExtensionByCLSID(lvUID) as ESRI.Production.Desktop.IPLTSEditor;
                    m_ipFeatureManager = Editor.FeatureManager;
                }
                return m_ipFeatureManager;
            }
        }

        public WorkspaceNode ParentWorkspaceNode
        {
            get { return RootNode as WorkspaceNode; }
        }
        
        /// <summary>
        /// Null when the root node is not a WorkspaceNode, for example before the node sits under
        /// one.
        /// </summary>
        public WorkspaceProductConfig ProductConfig
        {
            get
            {
                var rootNode = (RootNode as WorkspaceNode);
                if(rootNode == null)
                    return null;
                return rootNode.ProductConfig;
            }
        }

        protected bool IsEditing
        {
            get
            {
                return ESRI.Production.Desktop.DesktopUtilities.Application_InEditSession(Application);
            }
        }

        /// <summary>
        /// A null application throws ArgumentNullException from Init before Text is set.
        /// </summary>
        public RelationshipTreeNode(ESRI.ArcGIS.Framework.IApplication ipApplication, string sText = "")
        {
            Init(ipApplication);
            this.Text = sText;
        }

        private void Init(ESRI.ArcGIS.Framework.IApplication ipApplication)
        {
            if (ipApplication == null)
                throw new ArgumentNullException("ipApplication");

            this.Application = ipApplication;
            MxDocument = ipApplication.Document as IMxDocument;
            EditorWrapper = EditorWrapper.GetInstance(this.Application);
            MouseCursor = new MouseCursorClass();
        }

        /// <summary>
        /// Does nothing outside an edit session. Otherwise the action runs between
        /// StartEditOperation and StopEditOperation with the given caption, with an hourglass
        /// cursor shown meanwhile.
        /// </summary>
        protected void MakeInEditSession(Action RelationAction, string caption, bool blnRefreshTreeView = true)
        {
            if (!EditorWrapper.IsEditSessionStarted) return;

            MouseCursor.SetCursor(2);//change the cursor to an hour glass

            IWorkspaceEdit pWEdit = null;
            pWEdit = EditorWrapper.EditWorkspace as IWorkspaceEdit;
            // Recorded before the operation starts, so the catch calls StopEditSession only when
            // the workspace was not already being edited.
            bool bWasBeingEdited = pWEdit.IsBeingEdited();

            try
            {
                pWEdit.StartEditOperation();

				//This function was added to allow for custom master/slave assignment actions
	            RelationAction.Invoke();

                EditorWrapper.StopEditOperation(caption);

                // The tree is rebuilt only after the operation completes; Tree must be a
                // RelationshipTree, or the cast throws into the catch.
                if (blnRefreshTreeView == true && Tree != null)
                {                   
                    ((RelationshipTree)Tree).PopulateTree();
                }

                MouseCursor.SetCursor(0);//set cursor back to default
            }
            catch (Exception ex)
            {
                // On failure the operation is broken off, the cursor is restored and the
                // exception is reported.
                EditorWrapper.BreakEditOperation();
                if (bWasBeingEdited == false)
                {
                    EditorWrapper.StopEditSession(false);
                }               
                MouseCursor.SetCursor(0);//set cursor back to default
                ESRI.Production.Engine.ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, ex);
            }
        }
    }
}
