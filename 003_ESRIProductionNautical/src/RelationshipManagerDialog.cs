/*
 * Hosts the relationship manager panel: a filter combo box, an extent or selection-set choice, a
 * refresh button and a RelationshipTree that lists the relationships. The first call to Initialize
 * wires up the application, editor and edit-extension state. Every call then resets the session by
 * enabling the controls and clearing the tree. Document, map-version, editing, undo/redo and
 * relationship events mostly rebuild the tree through PopulateTree, usually only while the panel
 * is visible. The chosen filter becomes a pltsRelationshipType on the tree, and the radio buttons
 * set whether the tree works from the selection set.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.SystemUI;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;
using Infragistics.Win.Misc;
using ESRI.ArcGIS.esriSystem;
using System.Linq;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComVisible(true)]
	[Guid("2309AC87-E4AB-447c-B5C8-35030C150B55")]
	[ClassInterface(ClassInterfaceType.None)]
	public partial class RelationshipManagerDialog : BaseModelessDialog
	{
		private IApplication m_pApp;
		private IMxDocument m_pMxDoc;
		private ContextMenu m_pNodeContextMenu;
		private IDocumentEvents_OpenDocumentEventHandler m_oOpenDocumentEventHandler;
		private IDocumentEvents_NewDocumentEventHandler m_oNewDocumentEventHandler;
		private IDisplayTransformation m_pDisplayTransform;
		private IMap m_pMap;
		private IPageLayout m_pPageLayout;
		private IMapEvents_VersionChangedEventHandler m_oVersionChangedEventHandler;
		private IActiveViewEvents_FocusMapChangedEventHandler m_oFocusMapChangedEventHandler;
		private bool m_bInitialized = false;
		private IRelationshipEvents_RefreshEventHandler m_oRelnRefreshEventHandler;
		private IDesktopUtils m_pDesktopUtils;
		/// <summary>
		/// Filter codes stored as RelationshipFilter.FilterValue and compared in
		/// FiltersComboEditor_SelectedIndexChanged.
		/// </summary>
		private const string c_sCollectionsFilterValue = "Collection";
		private const string c_sMasterSlavesFilterValue = "MS";
		private const string c_sAllRelationshipsFilterValue = "All";
		// Editing Variables.
		private IEditExtension m_pNauticalEditExtension;
		private bool m_bDisposed = false;
		private bool m_bEventsSubscribed = false;
		private System.ComponentModel.IContainer components;
		private RelationshipTree m_pRelationshipTree;
		private UltraGroupBox LoadGroupBox;
		private UltraLabel FiltersLabel;
		private ToolTip m_pToolTip;
		/// <summary>
		/// Set once in Initialize from EditorWrapper.GetInstance, and the editing handlers read its
		/// EditWorkspace.
		/// </summary>
		public ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop.EditorWrapper EditorWrapper
		{
			get;
			private set;
		}
		private ComboBox FiltersComboEditor;
		private GroupBox groupBox1;
		private RadioButton radioButtonExtent;
		private RadioButton radioButtonSelectionSet;
		private delegate void Action();
		private bool m_blnHandleSelection = true;
		/// <summary>
		/// Both flags start true, which matches the All filter selected in the constructor.
		/// </summary>
		private bool m_bCollections = true;
		private bool m_bMasterSlaves = true;
		private Infragistics.Win.Misc.UltraButton ultraButtonRefresh;

		public RelationshipManagerDialog()
		{
			InitializeComponent();

			FiltersComboEditor.DisplayMember = "FilterDisplay";
			FiltersComboEditor.ValueMember = "FilterValue";

			// The order matters: KeyDown maps Ctrl+A, Ctrl+C and Ctrl+M to indexes 0, 1 and 2 of
			// this array.
			RelationshipFilter[] filters = 
				new RelationshipFilter[]{ 
					new RelationshipFilter(Resources.RelationshipFilterAll, c_sAllRelationshipsFilterValue),
					new RelationshipFilter(Resources.RelationshipFilterCollections, c_sCollectionsFilterValue), 
					new RelationshipFilter(Resources.RelationshipFilterMasterSlaves, c_sMasterSlavesFilterValue)};
			FiltersComboEditor.Items.AddRange(filters);

			// Need to create it to set it as ContextMenu
			m_pDesktopUtils = new DesktopUtilsClass();
			m_pNodeContextMenu = new ContextMenu();
			m_pRelationshipTree.ContextMenu = m_pNodeContextMenu;
			// InitializeComponent leaves the tree's UseSelection false while it checks the
			// selection-set radio button, so this line brings the tree in line with the radio
			// state.
			m_pRelationshipTree.UseSelection = radioButtonSelectionSet.Checked;
			KeyDown += new KeyEventHandler(RelationshipManagerDialog_KeyDown);

			FiltersComboEditor.DropDownStyle = ComboBoxStyle.DropDownList;
			// Setting the index raises SelectedIndexChanged, which sets the tree's relationship
			// type. The panel is not yet visible, so no populate happens here.
			FiltersComboEditor.SelectedIndex = 0;
		}

		private void RelationshipEvents_Refresh()
		{
			// Relies on the edit extension found in Initialize. The tree is rebuilt only while the
			// panel is visible and the extension reports that it is posting.
			if (Visible && m_pNauticalEditExtension.IsPosting)
			{
				m_pRelationshipTree.PopulateTree();
			}
		}

		private void RelationshipManagerDialog_OnStartEditing()
		{
			// if we are editing, we will allow the user to modify only relationships in edit workspace
			if (Visible)
			{
				// Hides every workspace node outside the current edit workspace. EditorWrapper is
				// set in Initialize, so this handler needs Initialize to have run first.
				foreach (WorkspaceNode node in m_pRelationshipTree.WorkspaceNodes.Where(wn => wn.ProductConfig.Workspace != EditorWrapper.EditWorkspace))
				{
					node.Visible = false;
				}
			}
		}

		private void RelationshipManagerDialog_OnStopEditing(bool saveChanges)
		{
			if (Visible)
			{
				// Undoes OnStartEditing by showing all workspace nodes again, whether or not the
				// edits were saved.
				foreach (WorkspaceNode node in m_pRelationshipTree.WorkspaceNodes)
				{
					node.Visible = true;
				}
			}
		}

		private void RelationshipManagerDialog_OnDeleteFeature(ESRI.ArcGIS.Geodatabase.IObject target)
		{
			if (Visible)
			{
				m_pRelationshipTree.DeleteNode(target);
			}
		}

		private void m_pEventDoc_NewDocument()
		{
			try
			{
				// Detaches the focus-map and version handlers from the previous document's layout
				// and map before StartDocEventListeners runs for the new document.
				StopDocEventListeners();
				StartDocEventListeners();
				if (Visible)
				{
					InitializeSession();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Resources.RelationshipManagerProjectName, ex);
			}
		}

		private void m_pEventDoc_OpenDocument()
		{
			try
			{
				StopDocEventListeners();
				StartDocEventListeners();
				if (Visible)
				{
					InitializeSession();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Resources.RelationshipManagerProjectName, ex);
			}
		}

		private void MapEvents_VersionChanged(ESRI.ArcGIS.Geodatabase.IVersion pOldVersion, ESRI.ArcGIS.Geodatabase.IVersion pNewVersion)
		{
			if (Visible)
			{
				// A version change on the focus map rebuilds the tree so that it reflects the new
				// version. The rebuild is skipped while the panel is hidden.
				m_pRelationshipTree.PopulateTree();
			}
		}

		private void RelationshipManagerDialog_KeyDown(object sender, KeyEventArgs e)
		{
			// Only a key event with the Control modifier held gets past this check.
			if (!e.Control)
				return;

			// Each key is tested separately, but KeyCode holds one value, so at most one index is
			// set per event. Changing the index raises SelectedIndexChanged.
			if (e.KeyCode == Keys.A)
				FiltersComboEditor.SelectedIndex = 0;
			if (e.KeyCode == Keys.C)
				FiltersComboEditor.SelectedIndex = 1;
			if (e.KeyCode == Keys.M)
				FiltersComboEditor.SelectedIndex = 2;
		}

		private void WorkspaceCmd_Click(object sender, EventArgs e)
		{
			EnableAllControls();
			m_pRelationshipTree.PopulateTree();
		}
		#region editor events

		public void Initialize(IApplication pApp)
		{
			// The guard limits application setup and event subscription to the first call, and
			// later calls only reset the session below.
			if (!m_bInitialized)
			{
				// Get Application object
				m_pApp = pApp;
				EditorWrapper = EditorWrapper.GetInstance(m_pApp);

				// Get Editing Extension 
				IExtension pNauticalEditExtension = m_pApp.FindExtensionByName(Constants.HC_EXTENSION_NAUTICAL_EDIT);
				m_pNauticalEditExtension = pNauticalEditExtension as IEditExtension;

				// Set up environment for RelationshipTree
				m_pRelationshipTree.SetupApplicationParameters(m_pApp);

				// Subscribe to application events
				StartEventListeners();

				m_bInitialized = true;
			}

			// Runs on every call, enabling the controls and clearing the tree, so the tree starts
			// empty each time Initialize is called.
			InitializeSession();
		}

		/// <summary>
		/// Redo event handler. Refresh tree.
		/// </summary>
		private void RelationshipManagerDialog_OnRedo()
		{
			m_pRelationshipTree.PopulateTree();
		}

		/// <summary>
		/// Undo event handler. Refresh tree.
		/// </summary>
		private void RelationshipManagerDialog_OnUndo()
		{
			m_pRelationshipTree.PopulateTree();
		}

		private void StopDocEventListeners()
		{
			// Each handler is removed only when both it and its event source are set, and it is
			// then nulled, so a second call does nothing.
			if (m_oFocusMapChangedEventHandler != null && m_pPageLayout != null)
			{
				((IActiveViewEvents_Event)m_pPageLayout).FocusMapChanged -= m_oFocusMapChangedEventHandler;
				m_oFocusMapChangedEventHandler = null;
			}
			if (m_oVersionChangedEventHandler != null && m_pMap != null)
			{
				((IMapEvents_Event)m_pMap).VersionChanged -= m_oVersionChangedEventHandler;
				m_oVersionChangedEventHandler = null;
			}
		}

		#endregion

		#region member functions

		//Enables all controls - used when a new document is opened.
		public void InitializeSession()
		{
			EnableAllControls();
			m_pRelationshipTree.ClearTree();
		}

		//Disables all controls - used when a new session is started, used on shut down as well.
		public void QuitSession()
		{
			m_pRelationshipTree.ClearTree();
			DisableAllControls();
		}

		private string GetKey(IWorkspace ipWorkspace)
		{
			// Example: a remote database workspace with path P and version V yields the key
			// "P(V)". Other workspace types use the path alone, so two versions of one connection
			// get distinct keys.
			string sKey = ipWorkspace.PathName.ToString();

			// Check if it is a versioned workspace, KnownWorkspaceRepositoy uses both version and connection properties as key
			if (ipWorkspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
			{
				IVersionedWorkspace pVerWS = (IVersionedWorkspace)ipWorkspace;
				if (pVerWS != null)
				{
					IVersion pVerion = (IVersion)pVerWS;
					sKey = ipWorkspace.PathName.ToString() + "(" + pVerion.VersionName + ")";
				}
			}

			return sKey;
		}

		private ISet BuildVisibleWorkspaceSet()
		{
			// Returns null when the document is not an IMxDocument; otherwise it returns a set,
			// which may be empty.
			IMxDocument pMxDoc = m_pApp.Document as IMxDocument;
			if (pMxDoc == null)
				return null;

			ArrayList knownKeyStrings = new ArrayList();

			// Get the Workspaces and keep track in a set
			ISet pResultWSSet = new SetClass();

			// Search visible feature layers and make list of workspaces
			UID pUID = new UIDClass();
			pUID.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";
			// The second argument makes the search recursive, so layers inside group layers are
			// included.
			IEnumLayer layers = pMxDoc.FocusMap.get_Layers(pUID, true);

			if (layers != null)
			{
				layers.Reset();
				ILayer pLayer;
				while ((pLayer = layers.Next()) != null)
				{
					IFeatureLayer pFeatLayer = pLayer as IFeatureLayer;
					// Only the layer's own Visible flag is checked, and layers without a feature
					// class are skipped.
					if (pFeatLayer != null && pFeatLayer.Visible && pFeatLayer.FeatureClass != null)
					{
						IDataset pDS = pFeatLayer.FeatureClass as IDataset;
						if (!(knownKeyStrings.Contains(GetKey(pDS.Workspace))))
						{
							pResultWSSet.Add(pDS.Workspace);
						}
					}
				}
			}
			return pResultWSSet;
		}

		public bool IsWorkspacePresent(IWorkspace ipWorkspace)
		{
			bool bReturn = false;
			// Presence is judged by GetKey, so the path and, for remote databases, the version
			// must both match a document workspace.
			string sWorkspaceToCheck = GetKey(ipWorkspace);

			IMxDocument pMXDoc = m_pApp.Document as IMxDocument;

			if (pMXDoc != null)
			{
				ISet pSearchWS = DesktopUtilities.GetDocWorkspaces(pMXDoc);
				if (pSearchWS == null)
					return false;
				pSearchWS.Reset();
				pSearchWS.Reset();
				// Stops at the first workspace whose key matches. Returns false when there is no
				// document, no workspace set or no match.
				for (int i = 0; i < pSearchWS.Count; i++)
				{
					IWorkspace pWS = pSearchWS.Next() as IWorkspace;
					string sKey = GetKey(pWS);
					if (sWorkspaceToCheck == sKey)
					{
						bReturn = true;
						break;
					}
				}
			}
			return bReturn;
		}

		public void DisableAllControls()
		{
			m_pRelationshipTree.Enabled = false;
			FiltersComboEditor.Enabled = false;
		}

		public void EnableAllControls()
		{
			m_pRelationshipTree.Enabled = true;
			FiltersComboEditor.Enabled = true;
		}
		#endregion

		#region IDisposable overrides

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The flag makes listener shutdown and tree disposal happen only once, even if Dispose
			// is called again.
			if (!this.m_bDisposed)
			{
				if (disposing)
				{
					if (components != null)
					{
						components.Dispose();
					}

					StopEventListeners();

					if (m_pRelationshipTree != null)
					{
						m_pRelationshipTree.Dispose();
					}
				}

				m_bDisposed = true;
			}

			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		private void FiltersComboEditor_SelectedIndexChanged(object sender, EventArgs e)
		{
			string filterValue = (FiltersComboEditor.SelectedItem as RelationshipFilter).FilterValue;
			// Example: the value MS sets collections false and master-slaves true, so the tree
			// type is MasterSlave. All sets both true and yields MasterSlaveCollection, and
			// Collection yields Collection.
			m_bCollections = filterValue == c_sAllRelationshipsFilterValue || filterValue == c_sCollectionsFilterValue;
			m_bMasterSlaves = filterValue == c_sAllRelationshipsFilterValue || filterValue == c_sMasterSlavesFilterValue;
			m_pRelationshipTree.RRelationNodeType = m_bCollections && m_bMasterSlaves ? pltsRelationshipType.MasterSlaveCollection :
				m_bCollections && !m_bMasterSlaves ? pltsRelationshipType.Collection : pltsRelationshipType.MasterSlave;

			// While the panel is hidden, only the type is stored, and the tree is rebuilt with it
			// on the next PopulateTree call.
			if (Visible)
			{
				m_pRelationshipTree.PopulateTree();
			}
		}

		private void ultraButtonRefresh_Click(object sender, EventArgs e)
		{
			m_pRelationshipTree.PopulateTree();
		}

		private void radioButton_CheckedChanged(object sender, EventArgs e)
		{
			// Both radio buttons share this handler, which reads only the selection-set button.
			// When that button is checked the tree uses the selection set; otherwise it uses the
			// extent option.
			m_pRelationshipTree.UseSelection = radioButtonSelectionSet.Checked;
		}

		private void RelationshipTree_MouseDown(object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// Builds the layout, taking texts and positions from resources. It wires the combo box,
		/// the refresh button and both radio buttons to their handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelationshipManagerDialog));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.LoadGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
			this.FiltersComboEditor = new System.Windows.Forms.ComboBox();
			this.FiltersLabel = new Infragistics.Win.Misc.UltraLabel();
			this.m_pToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.ultraButtonRefresh = new Infragistics.Win.Misc.UltraButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioButtonExtent = new System.Windows.Forms.RadioButton();
			this.radioButtonSelectionSet = new System.Windows.Forms.RadioButton();
			this.m_pRelationshipTree = new ESRI.Production.Nautical.RelationshipTree();
			((System.ComponentModel.ISupportInitialize)(this.LoadGroupBox)).BeginInit();
			this.LoadGroupBox.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pRelationshipTree)).BeginInit();
			this.SuspendLayout();
			// 
			// LoadGroupBox
			// 
			resources.ApplyResources(this.LoadGroupBox, "LoadGroupBox");
			this.LoadGroupBox.Controls.Add(this.FiltersComboEditor);
			this.LoadGroupBox.Controls.Add(this.FiltersLabel);
			this.LoadGroupBox.Name = "LoadGroupBox";
			// 
			// FiltersComboEditor
			// 
			resources.ApplyResources(this.FiltersComboEditor, "FiltersComboEditor");
			this.FiltersComboEditor.FormattingEnabled = true;
			this.FiltersComboEditor.Name = "FiltersComboEditor";
			this.FiltersComboEditor.SelectedIndexChanged += new System.EventHandler(this.FiltersComboEditor_SelectedIndexChanged);
			// 
			// FiltersLabel
			// 
			resources.ApplyResources(this.FiltersLabel, "FiltersLabel");
			this.FiltersLabel.Name = "FiltersLabel";
			// 
			// ultraButtonRefresh
			// 
			resources.ApplyResources(this.ultraButtonRefresh, "ultraButtonRefresh");
			appearance1.Image = global::ESRI.Production.Nautical.Properties.Resources.RefreshTree;
			appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraButtonRefresh.Appearance = appearance1;
			this.ultraButtonRefresh.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.ultraButtonRefresh.Name = "ultraButtonRefresh";
			this.m_pToolTip.SetToolTip(this.ultraButtonRefresh, resources.GetString("ultraButtonRefresh.ToolTip"));
			this.ultraButtonRefresh.Click += new System.EventHandler(this.ultraButtonRefresh_Click);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.radioButtonExtent);
			this.groupBox1.Controls.Add(this.radioButtonSelectionSet);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// radioButtonExtent
			// 
			resources.ApplyResources(this.radioButtonExtent, "radioButtonExtent");
			this.radioButtonExtent.Name = "radioButtonExtent";
			this.radioButtonExtent.UseVisualStyleBackColor = true;
			this.radioButtonExtent.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// radioButtonSelectionSet
			// 
			resources.ApplyResources(this.radioButtonSelectionSet, "radioButtonSelectionSet");
			this.radioButtonSelectionSet.Checked = true;
			this.radioButtonSelectionSet.Name = "radioButtonSelectionSet";
			this.radioButtonSelectionSet.TabStop = true;
			this.radioButtonSelectionSet.UseVisualStyleBackColor = true;
			this.radioButtonSelectionSet.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// m_pRelationshipTree
			// 
			resources.ApplyResources(this.m_pRelationshipTree, "m_pRelationshipTree");
			this.m_pRelationshipTree.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.m_pRelationshipTree.Name = "m_pRelationshipTree";
			this.m_pRelationshipTree.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
			this.m_pRelationshipTree.RRelationNodeType = default(ESRI.Production.Nautical.pltsRelationshipType);
			this.m_pRelationshipTree.UseSelection = false;
			// 
			// RelationshipManagerDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ControlBox = false;
			this.Controls.Add(this.ultraButtonRefresh);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.LoadGroupBox);
			this.Controls.Add(this.m_pRelationshipTree);
			this.DialogText = "Relationship Manager";
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RelationshipManagerDialog";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.LoadGroupBox)).EndInit();
			this.LoadGroupBox.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pRelationshipTree)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
