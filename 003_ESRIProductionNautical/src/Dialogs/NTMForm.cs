/*
 * Shows a notice file, read through a text-file workspace, as a grid. The selected row's
 * coordinate, angle, radius, distance and width cells drive map work on the target layer chosen in
 * the combo box: adding features inside edit operations, moving a point feature, selecting a
 * nearby feature, or zooming to the coordinate and marking it with a named marker graphic. Status,
 * verification and comment menu items rewrite grid cells, and the export button writes the grid
 * back out as comma-separated text. PopulateGridTable fills the column index fields that every
 * later handler reads, so InitForm must run before the menus are used. The relocate layer and
 * properties fields carry a pending move from NTMRelocate to the relocate button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesOleDB;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using ESRI.Production.Engine;
using ESRI.Production.Nautical.Tools;
using ESRI.Production.Nautical.Utilities;

namespace ESRI.Production.Nautical.Dialogs
{
	[Guid("BE60ED2C-104C-4B28-B528-8C1CB3D7606D")]
	public partial class NTMForm : Form
	{
		/// <summary>
		/// Request codes passed to NTMTask. The menu handlers in this class pass add, relocate,
		/// select and locate. NTMTask refuses NTM_NO_ACTION and sends any code its action switch
		/// does not list, such as NTM_VERIFY, to the unknown-action message.
		/// </summary>
		public enum NTMAction
		{
			NTM_NO_ACTION = 0,
			NTM_ADD = 1,
			NTM_DELETE = 2,
			NTM_RELOCATE = 3,
			NTM_SELECT = 4,
			NTM_LOCATE = 5,
			NTM_VERIFY = 6
		}

		#region -- Private Members --
		
		IApplication												m_ipApp = null;
		IDockableWindow												m_ipDocWin = null;
		IEditor														m_ipEditor = null;
		IMxDocument													m_ipMxDoc = null;
		/// <summary>
		/// Event source of the current editor. The start-editing delegate created in InitForm is
		/// kept in the next field so that the Editor setter and Dispose detach the same delegate
		/// object they attached.
		/// </summary>
		IEditEvents_Event											m_ipEditEvents = null;
		IEditEvents_OnStartEditingEventHandler						m_ipStartEditingEventHandler = null;
		/// <summary>
		/// Focus map of the document at InitForm time, cast to its view-event interface. The three
		/// delegates below are attached to it in InitForm and detached from it in Dispose.
		/// </summary>
		IActiveViewEvents_Event										m_ipAVEvents = null;
		IActiveViewEvents_ItemAddedEventHandler						m_ipItemAddedEventHandler = null;
		IActiveViewEvents_ItemDeletedEventHandler					m_ipItemDeletedEventHandler = null;
		IActiveViewEvents_SelectionChangedEventHandler              m_ipSelChangedEventHandler = null;
		/// <summary>
		/// Lets Dispose detach the event handlers on its first call only.
		/// </summary>
		bool														m_bDisposed = false;
		/// <summary>
		/// Workspace path that target layers must belong to. Every comparison against it ignores
		/// case, and OnStartEditing replaces it with the edit workspace's path when the two differ.
		/// </summary>
		string														m_strSelWorkspace = null;
		/// <summary>
		/// Table with a FEATURECLASS column. GetLayerNames offers a layer only when the layer's
		/// table name appears in that column.
		/// </summary>
		ITable														m_ipDbsTable = null;
		/// <summary>
		/// Pending relocation. NTMRelocate stores the properties and layer here when the user
		/// answers OK to one of its prompts, and it enables the relocate button. The button handler
		/// reads them back. A Cancel, or a run that needed no prompt, clears both.
		/// </summary>
		NTMProperties												m_ipRelocateProps = null;
		ILayer														m_ipRelocateLayer = null;
		/// <summary>
		/// Name of the target layer chosen in the combo box, or empty while "&lt;Not Set&gt;" is
		/// chosen. The menu handlers look the layer up in the map by this name each time they run.
		/// </summary>
		string														m_strLayerName = null;
		bool														m_bDocWindowOpened = false;
		/// <summary>
		/// Set by the status, verify and comment edits and by add, delete and relocate. A
		/// successful export clears it.
		/// </summary>
		bool														m_bChangedSinceLastSave = false;
		/// <summary>
		/// True while SelectFeaturesFromSpecifiedLayer rebuilds the map selection. The
		/// selection-changed handler reads it to tell the form's own reselection from a selection
		/// made by the user.
		/// </summary>
		bool														m_bSelectingFeatures = false;

		private string												m_sSourceFileDir;
		private string												m_sNtmTxtFileName;
		
		NTMAction													m_oNtmAction;

		/// <summary>
		/// Width number per field name, built in PopulateGridTable. Fields outside the known list
		/// and most known names get 1000, Subject gets 2000 and Comment gets 3000.
		/// </summary>
		public IDictionary<string, int>								m_dictWidth;
		/// <summary>
		/// Fields outside the known list, mapped to their 1-based position in the table's field
		/// list. For example, an unknown third field maps to 3.
		/// </summary>
		public IDictionary<string, int>								m_dictExtraColumns;
		public int													m_iColumnRef;
		/// <summary>
		/// Grid column indices of the known fields, each -1 until PopulateGridTable finds the
		/// field. Column 0 holds the row reference number and the SHAPE field takes no column. So
		/// for table fields SHAPE, Chart, Action, the Chart index is 1 and the Action index is 2.
		/// </summary>
		public int													m_iColumnChart;
		public int													m_iColumnIDAction;
		public int													m_iColumnIDSubject;
		public int													m_iColumnIDNoticeDate;
		public int													m_iColumnIDCompletedFlag;
		public int													m_iColumnIDEditorName;
		public int													m_iColumnIDEditDate;
		public int													m_iColumnIDTargetLayer;
		public int													m_iColumnIDAngle;
		public int													m_iColumnIDDistance;
		public int													m_iColumnIDBearing;
		public int													m_iColumnIDRadius;
		public int													m_iColumnIDRadiusUnit;
		public int													m_iColumnIDWidth;
		public int													m_iColumnVerified;
		public int													m_iColumnVerName;
		public int													m_iColumnVerDate;
		public int													m_iColumnIDXY;
		public int													m_iColumnComment;
		public int													m_iColumnShift;

		/// <summary>
		/// Pair of doubles that NTMRelocate fills from NTMProperties.CoordItem. CoordItem yields
		/// the Y value first and the X value second.
		/// </summary>
		private struct NTMCoordinates
		{
			public double dX;
			public double dY;
		}

		#endregion

		#region -- Constructor and Class cleanup --
		/// <summary>
		/// Detaches the start-editing handler and the three view-event handlers before the
		/// components are disposed. m_bDisposed stops a second Dispose call from detaching again.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!m_bDisposed)
			{
				if (null != m_ipEditEvents)
				{
					if (null != m_ipStartEditingEventHandler)
					{
						m_ipEditEvents.OnStartEditing -= m_ipStartEditingEventHandler;
						m_ipEditEvents = null;
					}
				}
				if (null != m_ipAVEvents)
				{
					if (null != m_ipItemAddedEventHandler)
					{
						m_ipAVEvents.ItemAdded -= m_ipItemAddedEventHandler;
						m_ipItemAddedEventHandler = null;
					}

					if (null != m_ipItemDeletedEventHandler)
					{
						m_ipAVEvents.ItemDeleted -= m_ipItemDeletedEventHandler;
						m_ipItemDeletedEventHandler = null;
					}

					if(null != m_ipSelChangedEventHandler)
					{
						m_ipAVEvents.SelectionChanged -= m_ipSelChangedEventHandler;
						m_ipSelChangedEventHandler = null;
					}
				}
				m_bDisposed = true;
			}
			if (disposing)
			{
				if(components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}
		#endregion

		#region -- Static Functions --

		/// <summary>
		/// Creates the point through the application's object factory and sets X and Y. For a
		/// z-aware target it also sets Z to 0, so the point carries a defined Z.
		/// </summary>
		public static IPoint CreatePoint(IApplication ipApp, double dX, double dY, bool bZAware)
		{
			IPoint ipPoint = null;
			ipPoint = (IPoint)(((IObjectFactory)ipApp).Create(typeof(PointClass).GUID.ToString("B")));
			ipPoint.X = dX;
			ipPoint.Y = dY;
			if(true == bZAware)
			{
				ipPoint.Z = 0;
			}
			return ipPoint;
		}

		/// <summary>
		/// Turns each path of the polyline into a ring. The segments of a cloned path are copied
		/// into a new ring, Close joins the ring back to its start, and the rings become one
		/// polygon that SimplifyPreserveFromTo then simplifies. A null polyline gives an empty
		/// polygon. For example, an open path A-B-C-D becomes the closed ring A-B-C-D-A.
		/// </summary>
		public static IGeometryCollection CreatePolygonFromPolyline(IPolyline ipPolyline, IApplication ipApp)
		{
			IGeometryCollection ipPolygon = null;
			string sTemp = typeof(PolygonClass).GUID.ToString("B");
			ipPolygon = (IGeometryCollection)(((IObjectFactory)ipApp).Create(sTemp));

			if(null == ipPolyline)
			{
				return ipPolygon;
			}
			IGeometryCollection ipPMComps = ((IClone)ipPolyline).Clone() as IGeometryCollection;

			for(int nPMCounter = 0; nPMCounter < ipPMComps.GeometryCount; nPMCounter++)
			{
				ISegmentCollection ipSegments = (ISegmentCollection)(((IObjectFactory)ipApp).Create(typeof(RingClass).GUID.ToString("B")));
				ipSegments.AddSegmentCollection((ISegmentCollection)ipPMComps.get_Geometry(nPMCounter));
				((IRing)ipSegments).Close();
				object oMissing = Type.Missing;
				ipPolygon.AddGeometry((IGeometry)ipSegments, ref oMissing, ref oMissing);
			}
			((IPolygon)ipPolygon).SimplifyPreserveFromTo();
			return ipPolygon;
		}
		
		#endregion

		#region -- Public Properties --

		public IDockableWindow DocWindow
		{
			get {return m_ipDocWin;}
			set {m_ipDocWin = value;}
		}

		public IApplication Application
		{
			get {return m_ipApp;}
			set {m_ipApp = value;}
		}

		public string NTMTextFile
		{
			get { return m_sNtmTxtFileName; }
			set { m_sNtmTxtFileName = value; }
		}

        /// <summary>
        /// Moves the start-editing subscription from the old editor to the new one, and setting
        /// null only detaches. InitForm creates the handler and attaches it to an editor that was
        /// set before InitForm ran.
        /// </summary>
        public IEditor Editor
        {
            get { return m_ipEditor; }
            set
            {
                m_ipEditor = value;
                if (m_ipEditEvents != null)
                {
                    m_ipEditEvents.OnStartEditing -= m_ipStartEditingEventHandler;
                    m_ipEditEvents = null;
                }

                if (m_ipEditor != null)
                {
                    m_ipEditEvents = m_ipEditor as IEditEvents_Event;
                    m_ipEditEvents.OnStartEditing += m_ipStartEditingEventHandler;
                }
            }
        }

		/// <summary>
		/// Table whose FEATURECLASS column GetLayerNames queries. Without it GetLayerNames returns
		/// false, and the combo box lists only "&lt;Not Set&gt;".
		/// </summary>
		public ITable DBS_FC_VVT
		{
			get {return m_ipDbsTable;}
			set {m_ipDbsTable = value;}
		}

		public string SelectedWorkspace
		{
			get {return m_strSelWorkspace;}
			set {m_strSelWorkspace = value;}
		}

		public NTMProperties RelocateProps
		{
			get {return m_ipRelocateProps;}
			set {m_ipRelocateProps = value;}
		}

		public ILayer RelocateLayer
		{
			get {return m_ipRelocateLayer;}
			set {m_ipRelocateLayer = value;}
		}

		public bool DocWindowOpened
		{
			get {return m_bDocWindowOpened;}
			set {m_bDocWindowOpened = value;}
		}

		public bool FormLoaded { get; set; }

		/// <summary>
		/// Changing this to true raises the check box's CheckedChanged handler, which runs the
		/// command with the fixed UID. Setting it to false only unchecks the box.
		/// </summary>
		public bool NTMSelectToolChecked 
		{
			get 
			{
				return this.m_chkSelectFeature.Checked;
			}
			set
			{
				this.m_chkSelectFeature.Checked = value;
			}
		}

		#endregion

		#region -- Public Functions --

		/// <summary>
		/// Builds the controls only. InitForm must follow once the application, editor, table,
		/// workspace and file properties are set.
		/// </summary>
		public NTMForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Called once the application, editor, DBS_FC_VVT table, selected workspace and notice
		/// file are set: listens to the editor and the focus map, reads the notice file into the
		/// grid and lists the target layers (those of the workspace named in DBS_FC_VVT).
		/// </summary>
		public void InitForm()
		{
			// Every later step reads the document through this field, so Application must already
			// be set.
			m_ipMxDoc = (IMxDocument)m_ipApp.Document;

			// No column is known until the notice file names it.
			m_iColumnChart = m_iColumnIDAction = m_iColumnIDSubject = m_iColumnIDNoticeDate = -1;
			m_iColumnIDCompletedFlag = m_iColumnIDEditorName = m_iColumnIDEditDate = m_iColumnIDTargetLayer = -1;
			m_iColumnIDAngle = m_iColumnIDDistance = m_iColumnIDBearing = m_iColumnIDRadius = m_iColumnIDRadiusUnit = -1;
			m_iColumnIDWidth = m_iColumnVerified = m_iColumnVerName = m_iColumnVerDate = m_iColumnIDXY = -1;
			m_iColumnComment = m_iColumnShift = -1;

			// The delegate is kept in a field so the Editor setter and Dispose can detach this
			// same object.
			m_ipStartEditingEventHandler = new IEditEvents_OnStartEditingEventHandler(OnStartEditing);
			if (m_ipEditEvents != null)
			{
				m_ipEditEvents.OnStartEditing += m_ipStartEditingEventHandler;
			}
			// The map-level events keep the combo box in step with layers added to or removed from
			// the focus map. They also drive feature reselection while the select check box is on.
			m_ipAVEvents = m_ipMxDoc.FocusMap as IActiveViewEvents_Event;
			m_ipItemAddedEventHandler = new IActiveViewEvents_ItemAddedEventHandler(ActiveViewEvents_ItemAdded);
			m_ipItemDeletedEventHandler = new IActiveViewEvents_ItemDeletedEventHandler(ActiveViewEvents_ItemDeleted);
			m_ipSelChangedEventHandler = new IActiveViewEvents_SelectionChangedEventHandler(ActiveViewEvents_SelectionChanged);
			m_ipAVEvents.ItemAdded += m_ipItemAddedEventHandler;
			m_ipAVEvents.ItemDeleted += m_ipItemDeletedEventHandler;
			m_ipAVEvents.SelectionChanged += m_ipSelChangedEventHandler;

			m_sSourceFileDir = Path.GetDirectoryName(m_sNtmTxtFileName);
			Text = ESRI.Production.Nautical.Properties.Resources.NoticeToMariners + " - " + Path.GetFileName(m_sNtmTxtFileName);
			// The editor box starts with the Windows user name. Double-clicking makes it writable,
			// and leaving it makes it read-only again. Its text is the name that the complete and
			// verify menu items record.
			m_textBoxEditor.Text = Environment.UserName;

			ITable ipNoticesTable;
			// If the file cannot be opened or read into the grid, the user only gets a message;
			// the layer list is still built below.
			if (!OpenTextFile(m_ipApp, m_sNtmTxtFileName, out ipNoticesTable) || !PopulateGridTable(ipNoticesTable))
			{
				MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.OpenNTMFileErr + m_sNtmTxtFileName,
					ESRI.Production.Nautical.Properties.Resources.NoticeToMariners);
			}

			// Index 0 holds "<Not Set>". Selecting it below raises SelectedIndexChanged, which
			// disables the action controls until a real layer is chosen.
			m_cmbTargetLayer.Items.Clear();
			m_cmbTargetLayer.Items.Add("<Not Set>");
			IList<string> listLayerNames;
			if (GetLayerNames(m_ipApp, out listLayerNames))
			{
				foreach (string sLayerName in listLayerNames)
				{
					m_cmbTargetLayer.Items.Add(sLayerName);
				}
			}
			m_cmbTargetLayer.SelectedIndex = 0;

			// Marks the window as opened, which OnStartEditing requires before it rebuilds the
			// layer list.
			m_bDocWindowOpened = true;
			FormLoaded = true;
		}

        /// <summary>
        /// Runs when editing starts in a workspace whose path differs, ignoring case, from the
        /// selected one. It adopts that workspace and rebuilds the combo box from the feature
        /// layers that are not annotation, whose names lack "_Notes", and whose class lives in that
        /// workspace. Unlike GetLayerNames it does not consult the FEATURECLASS table, and it takes
        /// the workspace from the class itself. Editing in the same workspace leaves the list and
        /// the current choice alone.
        /// </summary>
        public void OnStartEditing()
        {
            if (m_bDocWindowOpened)
            {
                if (m_ipEditor != null)
                {
                    if (m_ipEditor.EditWorkspace != null)
                    {
                        IWorkspace ipWorkspace = null;
                        ipWorkspace = m_ipEditor.EditWorkspace;

                        if (ipWorkspace.PathName.ToUpper() != m_strSelWorkspace.ToUpper())
                        {
                            m_strSelWorkspace = ipWorkspace.PathName;

                            m_cmbTargetLayer.Items.Clear();
                            m_cmbTargetLayer.Items.Add("<Not Set>");
                            IFeatureLayer ipLayer = null;
                            IDataset ipDataset = null;
                            IEnumLayer ipEnumLayer = m_ipMxDoc.ActiveView.FocusMap.get_Layers(null, true);
                            ipEnumLayer.Reset();
                            ILayer ipTestLayer = ipEnumLayer.Next();
                            while (null != ipTestLayer)
                            {
                                ipLayer = ipTestLayer as IFeatureLayer;
                                if ((ipLayer != null) && (ipLayer.FeatureClass != null) && (ipLayer.FeatureClass.FeatureType != esriFeatureType.esriFTAnnotation) && (-1 == ipTestLayer.Name.IndexOf("_Notes")))
                                {
                                    ipDataset = (IDataset)(ipLayer.FeatureClass);
                                    if (m_strSelWorkspace.ToUpper() == ipDataset.Workspace.PathName.ToUpper())
                                    {
                                        m_cmbTargetLayer.Items.Add(ipTestLayer.Name);
                                    }
                                }
                                ipTestLayer = ipEnumLayer.Next();
                            }

                            // Resetting to "<Not Set>" disables the action controls until a layer
                            // from the new workspace is chosen.
                            m_cmbTargetLayer.SelectedIndex = 0;
                        }
                    }
                }
            }
        }

        #region -- IActiveViewEvent Functions --
        /// <summary>
        /// Adds a newly added feature layer to the combo box. This happens only while the dockable
        /// window is visible, and only for layers that are not annotation, whose names lack
        /// "_Notes", and that lie in the selected workspace. The workspace is taken from the
        /// layer's feature dataset when there is one, otherwise from the class.
        /// </summary>
        public void ActiveViewEvents_ItemAdded(object oItem)
        {
            IFeatureLayer ipLayer = oItem as IFeatureLayer;
            if ((m_ipDocWin != null) && (m_ipDocWin.IsVisible()) && (ipLayer != null) && (ipLayer.FeatureClass != null))
            {
                if ((ipLayer.FeatureClass.FeatureType != esriFeatureType.esriFTAnnotation) && (-1 == ipLayer.Name.IndexOf("_Notes")))
                {
                    IDataset ipDataset = null;

                    if (ipLayer.FeatureClass.FeatureDataset != null)
                    {
                        ipDataset = ipLayer.FeatureClass.FeatureDataset as IDataset;
                    }
                    else
                    {
                        ipDataset = (IDataset)ipLayer.FeatureClass;
                    }
                    if (m_strSelWorkspace.ToUpper() == ipDataset.Workspace.PathName.ToUpper())
                    {
                        m_cmbTargetLayer.Items.Add(ipLayer.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Removes combo entries whose text matches the deleted layer's name, ignoring case, under
        /// the same visibility and layer-type conditions as ItemAdded. Once the focus map has no
        /// layers left, it hides the dockable window.
        /// </summary>
        public void ActiveViewEvents_ItemDeleted(object item)
        {
            IFeatureLayer ipLayer = item as IFeatureLayer;
            if ((m_ipDocWin != null) && (m_ipDocWin.IsVisible()) && (ipLayer != null) && (ipLayer.FeatureClass != null))
            {
                if ((ipLayer.FeatureClass.FeatureType != esriFeatureType.esriFTAnnotation) && (-1 == ipLayer.Name.IndexOf("_Notes")))
                {
                    for (int nIIndex = 0; nIIndex < m_cmbTargetLayer.Items.Count; nIIndex++)
                    {
                        if (m_cmbTargetLayer.Items[nIIndex].ToString().ToUpper() == ipLayer.Name.ToUpper())
                        {
                            m_cmbTargetLayer.Items.RemoveAt(nIIndex);
                        }
                    }

                    if (0 == m_ipMxDoc.FocusMap.LayerCount)
                    {
                        m_ipDocWin.Show(false);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless the select check box is on. While m_bSelectingFeatures is clear, it
        /// has SelectFeaturesFromSpecifiedLayer trim the selection to the target layer; if the map
        /// had nothing selected, it unchecks the box and drops the current tool. An event that
        /// arrives while the flag is set, that is during the form's own reselection, ends select
        /// mode and clears the flag instead.
        /// </summary>
        public void ActiveViewEvents_SelectionChanged()
        {
            bool bSelected = false;

            if (!this.NTMSelectToolChecked)
            {
                return;
            }

            if (!m_bSelectingFeatures)
            {
                // A false return means there is no target layer name or no document. The user is
                // told, but bSelected is still true on that path, so select mode stays on.
                // m_bSelectingFeatures also stays set, so the next event takes the else branch.
                if (!SelectFeaturesFromSpecifiedLayer(out bSelected))
                {
                    MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.UnableSelFature,
                        ESRI.Production.Nautical.Properties.Resources.NoticeToMariners);
                }

                if (false == bSelected)
                {
                    NTMSelectToolChecked = false;
                    if (m_ipApp != null)
                    {
                        m_ipApp.CurrentTool = null;
                    }
                    return;
                }
            }
            else
            {
                NTMSelectToolChecked = false;
                if (m_ipApp != null)
                {
                    m_ipApp.CurrentTool = null;
                }
                m_bSelectingFeatures = false;
            }
        }
        #endregion
        #endregion

        #region -- Private Functions --

        #region -- Events --
        /// <summary>
        /// Keeps m_strLayerName and the action controls in step with the combo box. "&lt;Not
        /// Set&gt;" clears the name and disables the controls; any layer name is stored and enables
        /// them.
        /// </summary>
        private void cmbTargetLayer_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(m_cmbTargetLayer.SelectedItem.ToString() == "<Not Set>")
			{
				this.SetControls(false);
				m_strLayerName = "";
				return;
			}
			
			m_strLayerName = m_cmbTargetLayer.SelectedItem.ToString();
			this.SetControls(true);
			return;
		}

		/// <summary>
		/// Enables or disables the controls that need a target layer. When a row is selected, the
		/// context menu's Opening handler recomputes the add, relocate, select and status items
		/// again for that row.
		/// </summary>
		private void SetControls(bool bAction)
		{
			m_chkSelectFeature.Enabled = bAction;
			m_textBoxEditor.Enabled = bAction;
			m_addToolStripMenuItem.Enabled = bAction;
			m_relocateToolStripMenuItem.Enabled = bAction;
			m_selectToolStripMenuItem.Enabled = bAction;
			m_statusToolStripMenuItem.Enabled = bAction;
		}

		/// <summary>
		/// Opens the field dialog modally and hands it this form through NtmForm.
		/// </summary>
		private void btnListFields_Click(object sender, System.EventArgs e)
		{
			NTMFieldsForm ipFieldsForm = new NTMFieldsForm();
			ipFieldsForm.NtmForm = this;
			ipFieldsForm.ShowDialog();
		}

		/// <summary>
		/// Second step of a relocation that NTMRelocate left pending. It takes the feature the user
		/// has since selected and passes it back to NTMRelocate. If no layer is pending, it just
		/// disables the button.
		/// </summary>
		private void btnRelocate_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(null == m_ipRelocateLayer)
				{
					m_btnRelocate.Enabled = false;
					return;
				}

				IEnumFeature ipEnumFeature = null;
				ipEnumFeature = (IEnumFeature)m_ipMxDoc.FocusMap.FeatureSelection;
				ipEnumFeature.Reset();
				IFeature ipTestFeature = ipEnumFeature.Next();
				IList<IFeature> ipListFeatures = new List<IFeature>();

				DialogResult dlgResult = DialogResult.None;
				// With nothing selected, the user can press OK to keep the relocation pending and
				// go select a feature, or Cancel to drop it.
				if(null == ipTestFeature)
				{
					dlgResult = MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.NoIpFeatureSelected,
						ESRI.Production.Nautical.Properties.Resources.NoticeToMariners, MessageBoxButtons.OKCancel);
				}

				if(dlgResult == DialogResult.OK)
				{
					return;
				}
				else if(dlgResult == DialogResult.Cancel)
				{
					m_ipRelocateLayer = null;
					m_ipRelocateProps = null;
					m_btnRelocate.Enabled = false;
					return;
				}

				// The selected features are copied to a list first, so the map selection can be
				// cleared and rebuilt from them.
				ipEnumFeature.Reset();
				ipTestFeature = ipEnumFeature.Next();
				while (null != ipTestFeature)
				{
					ipListFeatures.Add(ipTestFeature);
					ipTestFeature = ipEnumFeature.Next();
				}
				// Cleared so that only features of the pending layer's class end up selected.
				m_ipMxDoc.FocusMap.ClearSelection();

				IDataset ipDataset = ((IFeatureLayer)m_ipRelocateLayer).FeatureClass as IDataset;
				bool bFirstFeatureSelected = false;
				IFeature ipFirstFeature = null;
				for(int nCounter = 0; nCounter < ipListFeatures.Count; nCounter++)
				{
					ipTestFeature = ipListFeatures[nCounter];
					
					// Only features whose class name matches the pending layer's dataset name,
					// ignoring case, are reselected. The feature after which the map first holds
					// one selected feature becomes the one to move. For example, with selected
					// features X1, T1, T2 and T as the pending class, T1 is taken.
					if(((IDataset)ipTestFeature.Class).Name.ToUpper() == ipDataset.Name.ToUpper())
					{
						m_ipMxDoc.FocusMap.SelectFeature(m_ipRelocateLayer, ipTestFeature);
					}

					if(1 == m_ipMxDoc.FocusMap.SelectionCount && !bFirstFeatureSelected)
					{
						ipFirstFeature = ipTestFeature;
						bFirstFeatureSelected = true;
					}
				}

				dlgResult = DialogResult.None;
				// No reselected features, or more than two, raise an OK/Cancel prompt whose
				// answers mean the same as above. One or two go straight on, moving the first.
				if(0 == m_ipMxDoc.FocusMap.SelectionCount)
				{
					dlgResult = MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.FeaturesDontBelong, ESRI.Production.Nautical.Properties.Resources.NoticeToMariners, MessageBoxButtons.OKCancel);
				}
				else if(2 < m_ipMxDoc.FocusMap.SelectionCount)
				{
					dlgResult = MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.MultipleFeaturesSelected, ESRI.Production.Nautical.Properties.Resources.NoticeToMariners, MessageBoxButtons.OKCancel);
				}

				if(dlgResult == DialogResult.OK)
				{
					return;
				}

				if(dlgResult == DialogResult.Cancel)
				{
					m_ipRelocateLayer = null;
					m_ipRelocateProps = null;
					m_btnRelocate.Enabled = false;
					return;
				}

				// Refresh the view
				IActiveView ipActiveView = m_ipMxDoc.FocusMap as IActiveView;
				// Redraws the geography and selection phases over the current extent before the
				// move.
				ipActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography | esriViewDrawPhase.esriViewGeoSelection, null, ipActiveView.Extent);

				// Passing the chosen feature makes NTMRelocate skip its own spatial search around
				// the first coordinate.
				NTMForm.NTMRelocate(m_ipRelocateProps, m_ipRelocateLayer, ipFirstFeature, this);
			}
			catch
			{
				// On any failure the view is redrawn, and the same command the select check box
				// runs is invoked again.
				IActiveView ipActiveView = m_ipMxDoc.FocusMap as IActiveView;
				ipActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography | esriViewDrawPhase.esriViewGeoSelection, null, ipActiveView.Extent);

				UIDClass ipUID = new UIDClass();
				ipUID.Value = "{78FFF793-98B4-11D1-873B-0000F8751720}";
				if(!DNCUtilities.CallArcMapButton(ipUID, m_ipApp.Document))
				{
					MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.SelToolFailed);
				}
			}
			return;
		}

		/// <summary>
		/// Checking the box runs the command with the fixed UID. Unchecking does nothing here;
		/// ActiveViewEvents_SelectionChanged clears the box itself when select mode ends.
		/// </summary>
		private void chkSelectFeature_CheckedChanged(object sender, EventArgs e)
		{
			if(m_chkSelectFeature.Checked)
			{
				UIDClass ipUID = new UIDClass();
				ipUID.Value = "{78FFF793-98B4-11D1-873B-0000F8751720}";
				if(!DNCUtilities.CallArcMapButton(ipUID, m_ipApp.Document))
				{
					MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.SelToolFailed);
				}
			}
		}

		/// <summary>
		/// Removes the marker graphics named "NTM Graphic Element" from the focus map.
		/// CreateNTMGraphic enables the button again when it draws one.
		/// </summary>
		private void btnDeleteNTMGraphic_Click(object sender, System.EventArgs e)
		{
			NTMForm.DeleteNTMGraphics(m_ipMxDoc);
			m_btnDeleteNTMGraphic.Enabled = false;
		}

		/// <summary>
		/// Double-clicking unlocks the editor name, and textBoxEditor_Leave locks it again when
		/// focus moves away.
		/// </summary>
		private void textBoxEditor_DoubleClick(object sender, EventArgs e)
		{
			m_textBoxEditor.ReadOnly = false;
			return;
		}
		private void textBoxEditor_Leave(object sender, EventArgs e)
		{
			m_textBoxEditor.ReadOnly = true;
			return;
		}
		/// <summary>
		/// Recomputes the context menu for the selected row each time it opens. A row counts as
		/// having geometry when an XY column exists and its cell is neither empty nor "00". If no
		/// row is selected, the row-dependent items keep their previous state.
		/// </summary>
		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			ILayer ipSelectedLayer = null;
			PLTSUtilsClass ipPltsUtils = new PLTSUtilsClass();
			bool bHasGeometry = false;
			if(!string.IsNullOrEmpty(m_strLayerName))
			{
				// The layer is looked up afresh by name. A layer removed from the map since it was
				// chosen leaves ipSelectedLayer null, which disables add, relocate, select and
				// status.
				ipSelectedLayer = ipPltsUtils.Map_GetLayerFromName(m_ipMxDoc.FocusMap, m_strLayerName, false);
			}
			this.WorkspacesInDocument();

			if(0 == m_gridView.SelectedRows.Count)
			{
				return;
			}
			DataGridViewRow ipGridRow = m_gridView.SelectedRows[0];
			if(-1 != m_iColumnIDXY)
			{
				bHasGeometry = true;
				string sStringValue = GridUtilitiesClass.StringValue(ipGridRow.Cells[m_iColumnIDXY]);
				if(sStringValue == "" || sStringValue == "00")
				{
					bHasGeometry = false;
				}
			}
			// Completion is read from the reference cell's colour, not from the flag cell.
			// PopulateGridTable and ChangeStatus paint that cell red for incomplete rows, so all
			// three places must keep the same colour rule.
			m_incompleteToolStripMenuItem.Checked = (System.Drawing.Color.Red == ipGridRow.Cells[0].Style.ForeColor);
			
			this.m_completeToolStripMenuItem1.Checked = (!m_incompleteToolStripMenuItem.Checked);
			m_addToolStripMenuItem.Enabled = (null != ipSelectedLayer);
			
			// Relocate needs a point target layer, an active edit session, a coordinate and an
			// incomplete row. m_ipEditor must be set for this test to run.
			if(null == ipSelectedLayer)
			{
				m_relocateToolStripMenuItem.Enabled = false;
			}
			else if(esriGeometryType.esriGeometryPoint == ((IFeatureLayer)ipSelectedLayer).FeatureClass.ShapeType && 
					esriEditState.esriStateEditing == m_ipEditor.EditState && true == bHasGeometry && false == m_completeToolStripMenuItem1.Checked)
			{
				m_relocateToolStripMenuItem.Enabled = true;
			}
			else
			{
				m_relocateToolStripMenuItem.Enabled = false;
			}
			
			// Select also needs a coordinate and an incomplete row. Locate needs only a coordinate
			// and works without a target layer.
			m_selectToolStripMenuItem.Enabled = ((null != ipSelectedLayer) && true == bHasGeometry && false == m_completeToolStripMenuItem1.Checked);
			m_statusToolStripMenuItem.Enabled = (null != ipSelectedLayer);
			m_locateToolStripMenuItem.Enabled = bHasGeometry;

			// Only the exact text "False" shows the row as unverified; anything else, including an
			// empty cell, ticks Verified. The verified item is enabled only for completed rows.
			if(GridUtilitiesClass.StringValue(ipGridRow.Cells[m_iColumnVerified]) == "False")
			{
				m_verifiedToolStripMenuItem.Checked = false;
				m_unverifiedToolStripMenuItem.Checked = true;
			}
			else
			{
				m_verifiedToolStripMenuItem.Checked = true;
				m_unverifiedToolStripMenuItem.Checked = false;
			}
            m_verifiedToolStripMenuItem.Enabled = m_completeToolStripMenuItem1.Checked;
		}

		private void btnExport_Click(object sender, System.EventArgs e)
		{
			ExportToFile();
			return;
		}

		/// <summary>
		/// Like the other action items, this handler only names the action; NTMTask reads the
		/// selected row and does the work.
		/// </summary>
		private void addToolStripMenuItem_Click(object sender, EventArgs e)
		{
			NTMForm.NTMAction ipAction = NTMForm.NTMAction.NTM_ADD;
			NTMTask(ipAction);
			return;
		}

		/// <summary>
		/// Marks the selected row complete under the editor box name and the chosen layer, then
		/// enables the verified item.
		/// </summary>
		private void completeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ChangeStatus(true, m_textBoxEditor.Text, m_strLayerName);
			m_verifiedToolStripMenuItem.Enabled = true;
			return;
		}

		/// <summary>
		/// Setting a row incomplete also withdraws its verification, so the row does not stay
		/// verified while incomplete.
		/// </summary>
		private void incompleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ChangeStatus(false, string.Empty, string.Empty);
			ChangeVerifyStatus(false, string.Empty, string.Empty);
			m_verifiedToolStripMenuItem.Enabled = false;
			return;
		}

		/// <summary>
		/// Records the editor box name as the verifier. ChangeVerifyStatus warns when that name
		/// equals the row's editor, but still records it.
		/// </summary>
		private void verifiedToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ChangeVerifyStatus(true, m_textBoxEditor.Text, m_strLayerName);
			return;
		}

		private void unverifiedToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ChangeVerifyStatus(false, string.Empty, string.Empty);
			return;
		}

		private void relocateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			NTMTask(NTMForm.NTMAction.NTM_RELOCATE);
			return;
		}

		private void selectToolStripMenuItem_Click(object sender, EventArgs e)
		{
			NTMTask(NTMForm.NTMAction.NTM_SELECT);
		}

		private void locateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			NTMTask(NTMForm.NTMAction.NTM_LOCATE);
			return;
		}

		private void commentToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SetComment();
			return;
		}

		/// <summary>
		/// Closing the form removes the marker graphics it drew on the focus map.
		/// </summary>
		private void NTMForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			NTMForm.DeleteNTMGraphics(m_ipMxDoc);

			return;
		}
		#endregion
		#region -- Utility Functions --

		/// <summary>
		/// Lists the feature layers a target may be picked from. A layer qualifies if it is not
		/// annotation, its name lacks "_Notes", its workspace path matches the selected workspace
		/// ignoring case, and its table name appears in the FEATURECLASS column of the lookup
		/// table. The method returns false with a null list when the document or table is missing.
		/// It also returns false on any exception, and the list may then be partly filled.
		/// </summary>
		private bool GetLayerNames(IApplication ipApp, out IList<string> listLayerNames) 
		{
			listLayerNames = null;
			bool bReturn = false;

			if(null == m_ipMxDoc || null == m_ipDbsTable)
			{
				return false;
			}

			try
			{
				listLayerNames = new List<string>();
				IDataset ipDataset_1 = m_ipDbsTable as IDataset;

				IEnumLayer ipEnumLayer = m_ipMxDoc.FocusMap.get_Layers(null, true);
				ipEnumLayer.Reset();
				ILayer ipTestLayer = ipEnumLayer.Next();
				
				IDataset ipDataset_2 = null;
				string sDatabaseName, sOwnerName, sTableName;
				sDatabaseName = string.Empty;
				sOwnerName = string.Empty;
				sTableName = string.Empty;
				ISQLSyntax ipSQLSyntax = ipDataset_1.Workspace as ISQLSyntax;
				IFeatureLayer ipFeatureLayer = null;
				while(null != ipTestLayer)
				{
					if(ipTestLayer is IFeatureLayer)
					{
						ipFeatureLayer = ipTestLayer as IFeatureLayer;
						if(null != ipFeatureLayer.FeatureClass)
						{
							if((ipFeatureLayer.FeatureClass.FeatureType != esriFeatureType.esriFTAnnotation) &&
								(-1 == ipTestLayer.Name.IndexOf("_Notes")))
							{
								ipDataset_2 = (IDataset)ipFeatureLayer.FeatureClass;
								IWorkspace ipLayerWorkspace = (ipFeatureLayer.FeatureClass.FeatureDataset != null) ?
									ipFeatureLayer.FeatureClass.FeatureDataset.Workspace : ipDataset_2.Workspace;
								if(m_strSelWorkspace.ToUpper() == ipLayerWorkspace.PathName.ToUpper())
								{
									// ParseTableName splits a possibly qualified dataset name into
									// its database, owner and table parts. Only the bare table
									// name is compared.
									ipSQLSyntax.ParseTableName(ipDataset_2.Name, out sDatabaseName, out sOwnerName, out sTableName);
									IQueryFilter ipQueryFilter = (IQueryFilter)(((IObjectFactory)ipApp).Create(
										typeof(QueryFilterClass).GUID.ToString("B")));
									// Single quotes are doubled so the name stays one SQL string
									// literal; for example, a table named A'B becomes A''B. A null
									// table name compares as an empty string.
									string sQuotedTableName = (sTableName ?? string.Empty).Replace("'", "''");
									// For remote databases both sides are wrapped in the
									// database's own UPPER function, so case does not matter
									// there. Other workspaces use plain equality.
									if(ipDataset_1.Workspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
									{
										ipQueryFilter.WhereClause = "" + ipSQLSyntax.GetFunctionName(
											esriSQLFunctionName.esriSQL_UPPER) + "(FEATURECLASS) = " + 
											ipSQLSyntax.GetFunctionName(esriSQLFunctionName.esriSQL_UPPER) + "('" + sQuotedTableName + "')";
									}
									else
									{
										ipQueryFilter.WhereClause = "FEATURECLASS = '" + sQuotedTableName + "'";
									}

									if(m_ipDbsTable.RowCount(ipQueryFilter) > 0)
									{
										listLayerNames.Add(ipFeatureLayer.Name);
									}
								}
							}
						}
					}
					ipTestLayer = ipEnumLayer.Next();
				}
				bReturn = true;
			}
			catch
			{}
			return bReturn;
		}

		/// <summary>
		/// Opens the file as a table: its folder is opened as a text-file workspace and its file
		/// name as the table inside it. A null or empty path, or any failure while opening, returns
		/// false with a null table.
		/// </summary>
		private bool OpenTextFile(IApplication ipApp, string sFilePath, out ITable ipTable)
		{
			ipTable = null;
			if(string.IsNullOrEmpty(sFilePath))
			{
				return false;
			}

			try
			{
				string sDirectoryName = System.IO.Path.GetDirectoryName(sFilePath);
				string sFileName = System.IO.Path.GetFileName(sFilePath);
				IWorkspaceFactory ipWorkspaceFactory = (IWorkspaceFactory)(((IObjectFactory)ipApp).Create(typeof(TextFileWorkspaceFactoryClass).GUID.ToString("B")));
				IFeatureWorkspace ipFeatureWorkspace = ipWorkspaceFactory.OpenFromFile(sDirectoryName, 0) as IFeatureWorkspace;
				ipTable = ipFeatureWorkspace.OpenTable(sFileName);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Rebuilds the grid from the table. It adds a Ref column, one text column per non-SHAPE
		/// field in field order, any missing tracking columns, and one row per table row. It
		/// records each known field's column index, hides all but the main columns, normalises the
		/// completed and verified cells, and colours each reference cell. Any exception returns
		/// false, leaving the grid partly built.
		/// </summary>
		private bool PopulateGridTable(ITable ipTable)
		{
			if(null == ipTable)
			{
				return false;
			}

			ICursor ipCursor = null;
			IRow ipRow = null;
			bool bCompletedFlagExist = false;
			bool bEditorNameExist = false;
			bool bEditDateExist = false;
			bool bVerNameExist = false;
			bool bVerifiedExist = false;
			bool bCommentExist = false;
			bool bVerDateExist = false;
			bool bRowCompleted = false;
			bool bRowVerified = false;

			try
			{
				m_dictWidth = new Dictionary<string, int>();
				m_dictExtraColumns = new Dictionary<string, int>();

				m_gridView.Columns.Clear();
				
				m_gridView.Columns.Add("Column0", ESRI.Production.Nautical.Properties.Resources.Ref);
				m_gridView.Columns[0].Width = 75;
				m_gridView.Columns[0].HeaderCell.Style = m_gridView.ColumnHeadersDefaultCellStyle;
				m_gridView.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

				// Grid index of the next column to add. It starts at 1 because column 0 is Ref.
				int nIColumnCounter = 1;
				string sFieldName = string.Empty;
				for(int nCounter = 0; nCounter < ipTable.Fields.FieldCount; nCounter++)
				{
					sFieldName = ipTable.Fields.get_Field(nCounter).Name;
					if(sFieldName.ToUpper() != "SHAPE")
					{
						m_gridView.Columns.Add("Column" + nIColumnCounter.ToString(), sFieldName);
						nIColumnCounter++;
					}
					// Field names are matched exactly, including case, against the resource names.
					// The index is nIColumnCounter - 1 because the counter has already moved past
					// the column just added.
					if(sFieldName == ESRI.Production.Nautical.Properties.Resources.CompletedFlag)
					{
						bCompletedFlagExist = true;
						m_iColumnIDCompletedFlag = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.EditorName)
					{
						bEditorNameExist = true;
						m_iColumnIDEditorName = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.EditDate)
					{
						bEditDateExist = true;
						m_iColumnIDEditDate = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.ChartFieldName)
					{
						m_iColumnChart = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.Action)
					{
						m_iColumnIDAction = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.Subject)
					{
						m_iColumnIDSubject = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.NoticeDate)
					{
						m_iColumnIDNoticeDate = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.TargetLayerFieldName)
					{
						m_iColumnIDTargetLayer = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.Angle)
					{
						m_iColumnIDAngle = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.Distance)
					{
						m_iColumnIDDistance = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.Bearing)
					{
						m_iColumnIDBearing = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.Radius)
					{
						m_iColumnIDRadius = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.RadiusUnit)
					{
						m_iColumnIDRadiusUnit = nIColumnCounter - 1;
					}
					else if (sFieldName == ESRI.Production.Nautical.Properties.Resources.Width)
					{
						m_iColumnIDWidth = nIColumnCounter - 1;
					}
					else if (sFieldName == ESRI.Production.Nautical.Properties.Resources.Shift)
					{
						m_iColumnShift = nIColumnCounter - 1;
					}
					else if (sFieldName == ESRI.Production.Nautical.Properties.Resources.XY)
					{
						m_iColumnIDXY = nIColumnCounter - 1;
					}
					else if (sFieldName == ESRI.Production.Nautical.Properties.Resources.Comment)
					{
						bCommentExist = true;
						m_iColumnComment = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.Verified)
					{
						bVerifiedExist = true;
						m_iColumnVerified = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.VerDate)
					{
						bVerDateExist = true;
						m_iColumnVerDate = nIColumnCounter - 1;
					}
					else if(sFieldName == ESRI.Production.Nautical.Properties.Resources.VerName)
					{
						bVerNameExist = true;
						m_iColumnVerName = nIColumnCounter - 1;
					}
					else
					{
						// Fields outside the known list get the default width and their 1-based
						// field position. A repeated unknown field name makes Add throw, so
						// PopulateGridTable then returns false.
						m_dictWidth.Add(sFieldName, 1000);
						m_dictExtraColumns.Add(sFieldName, (nCounter+1));
					}
				}

				// Tracking columns the file lacks are appended after the file's own fields, in
				// this order: completed flag, editor name, edit date, verifier name, verify date,
				// verified, comment. Each lands at the current counter; for a file with five
				// non-SHAPE fields, the completed flag column is 6.
				if(!bCompletedFlagExist)
				{
					m_gridView.Columns.Add("Column" + nIColumnCounter.ToString(), ESRI.Production.Nautical.Properties.Resources.CompletedFlag);
					m_iColumnIDCompletedFlag = nIColumnCounter;
					nIColumnCounter++;
				}
				if(!bEditorNameExist)
				{
					m_gridView.Columns.Add("Column" + nIColumnCounter.ToString(), ESRI.Production.Nautical.Properties.Resources.EditorName);
					m_iColumnIDEditorName = nIColumnCounter;
					nIColumnCounter++;
				}
				if(!bEditDateExist)
				{
					m_gridView.Columns.Add("Column" + nIColumnCounter.ToString(), ESRI.Production.Nautical.Properties.Resources.EditDate);
					m_iColumnIDEditDate = nIColumnCounter;
					nIColumnCounter++;
				}

				if(!bVerNameExist)
				{
					m_gridView.Columns.Add("Column" + nIColumnCounter.ToString(), ESRI.Production.Nautical.Properties.Resources.VerName);
					m_iColumnVerName = nIColumnCounter;
					nIColumnCounter++;
				}
				if(!bVerDateExist)
				{
					m_gridView.Columns.Add("Column" + nIColumnCounter.ToString(), ESRI.Production.Nautical.Properties.Resources.VerDate);
					m_iColumnVerDate = nIColumnCounter;
					nIColumnCounter++;
				}
				if(!bVerifiedExist)
				{
					m_gridView.Columns.Add("Column" + nIColumnCounter.ToString(), ESRI.Production.Nautical.Properties.Resources.Verified);
					m_iColumnVerified = nIColumnCounter;
					nIColumnCounter++;
				}
				if (!bCommentExist)
				{
					m_gridView.Columns.Add("Column" + nIColumnCounter.ToString(), ESRI.Production.Nautical.Properties.Resources.Comment);
					m_iColumnComment = nIColumnCounter;
					nIColumnCounter++;
				}
				
				// Only the verified, completed, chart, action, notice date and subject columns
				// stay visible. Subject gets width 150 and the others 75. Hidden columns stay in
				// the grid and are still exported.
				for(int nCounter = 1; nCounter < m_gridView.Columns.Count; nCounter++)
				{
					if( (nCounter != m_iColumnVerified) &&
						(nCounter != m_iColumnIDCompletedFlag) &&
						(nCounter != m_iColumnChart) &&
						(nCounter != m_iColumnIDAction) &&
						(nCounter != m_iColumnIDNoticeDate) &&
						(nCounter != m_iColumnIDSubject) &&
						(nCounter != m_iColumnRef))
					{
						m_gridView.Columns[nCounter].Visible = false;
					}
					else if(m_iColumnIDSubject == nCounter)
					{
						m_gridView.Columns[nCounter].Width = 150;
					}
					else
					{
						m_gridView.Columns[nCounter].Width = 75;
					}
				}

				// All rows are created up front from RowCount, then filled in cursor order. The
				// reference number is the 1-based row position.
				m_gridView.Rows.Add(ipTable.RowCount(null));
				int nIGridRow = 0;
				ipCursor = ipTable.Search(null, true);
				ipRow = ipCursor.NextRow();
				while(null != ipRow)
				{
					m_gridView[0, nIGridRow].Value = (nIGridRow + 1);
					nIColumnCounter = 1;
					for(int nCounter = 0; nCounter < ipTable.Fields.FieldCount; nCounter++)
					{
						// Values go to the grid in field order, skipping SHAPE. The appended
						// tracking columns therefore start empty in each row, apart from the flag
						// cells set below.
						if( ipTable.Fields.get_Field(nCounter).Name.ToUpper() != "SHAPE" &&
							nIColumnCounter < m_gridView.Columns.Count )
						{
							string sTemp = Convert.ToString(ipRow.get_Value(nCounter));
							// A leading '!' is dropped. ExportToFile adds one to radius and angle
							// values, so an exported file reads back unchanged; for example, "!45"
							// shows as 45.
							if(sTemp.Length > 0 && sTemp[0] == '!')
							{
								sTemp = sTemp.Substring(1);
							}
							m_gridView[nIColumnCounter, nIGridRow].Value = sTemp;
							nIColumnCounter++;
						}
					}

					if(false == bCompletedFlagExist)
					{
						bRowCompleted = false;
						m_gridView[m_iColumnIDCompletedFlag, nIGridRow].Value = "False";
					}
					else
					{
						// Only the exact text "True" counts as completed. Any other value, such as
						// "true" or an empty cell, is rewritten as "False".
						bRowCompleted = (GridUtilitiesClass.StringValue(m_gridView[m_iColumnIDCompletedFlag, nIGridRow]) == "True");
						if(!bRowCompleted)
						{
							m_gridView[m_iColumnIDCompletedFlag, nIGridRow].Value = "False";
						}
					}

					if(false == bVerifiedExist)
					{
						bRowVerified = false;
						m_gridView[m_iColumnVerified, nIGridRow].Value = "False";
					}
					else
					{
						// A row stays verified only if it is completed and marked "True". A row
						// marked verified but not completed is reset to "False".
						bRowVerified = (GridUtilitiesClass.StringValue(m_gridView[m_iColumnVerified, nIGridRow]) == "True");
						if(!bRowCompleted || !bRowVerified)
						{
							m_gridView[m_iColumnVerified, nIGridRow].Value = "False";
						}
					}

					// The reference cell's style encodes completion: red regular text for
					// incomplete rows, black bold for completed ones. The context menu reads this
					// colour back.
					if(!bRowCompleted)
					{
						DataGridViewCellStyle ipStyle = new DataGridViewCellStyle();
						ipStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
						ipStyle.ForeColor = System.Drawing.Color.Red;
						ipStyle.Font = new Font(m_gridView.DefaultCellStyle.Font.FontFamily, m_gridView.DefaultCellStyle.Font.SizeInPoints, FontStyle.Regular);
						m_gridView[0, nIGridRow].Style = ipStyle;
					}
					else
					{
						DataGridViewCellStyle ipStyle = new DataGridViewCellStyle();
						ipStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
						ipStyle.ForeColor = System.Drawing.Color.Black;
						ipStyle.Font = new Font(m_gridView.DefaultCellStyle.Font.FontFamily, m_gridView.DefaultCellStyle.Font.SizeInPoints, FontStyle.Bold);
						m_gridView[0, nIGridRow].Style = ipStyle;
					}
					nIGridRow++;
					ipRow = ipCursor.NextRow();
				}

				// Each known name gets a width, even when the file lacks that field.
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.ChartFieldName, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.Action, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.Subject, 2000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.NoticeDate, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.CompletedFlag, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.EditorName, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.EditDate, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.TargetLayerFieldName, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.Angle, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.Distance, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.Bearing, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.Radius, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.RadiusUnit, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.Width, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.Verified, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.VerName, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.VerDate, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.XY, 1000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.Comment, 3000);
				m_dictWidth.Add(ESRI.Production.Nautical.Properties.Resources.Shift, 1000);
			}
			catch
			{
				return false;
			}
			finally
			{
				// Releases the COM row and cursor on every exit path. ipRow is null after a full
				// read, so only an early exit leaves a row to release.
				if(null != ipRow)
				{
					Marshal.ReleaseComObject(ipRow);
				}
				if(null != ipCursor)
				{
					Marshal.ReleaseComObject(ipCursor);
				}
			}
			return true;
		}

		/// <summary>
		/// Moves a point feature of the target class from the first coordinate to the second.
		/// Without a given feature, it searches the class near the first coordinate and keeps the
		/// nearest hit within the view's search tolerance. An ambiguous or empty result prompts the
		/// user and, on OK, leaves the move pending for the relocate button. The move needs an
		/// active edit session and is stored as one edit operation.
		/// </summary>
		public static bool NTMRelocate(NTMProperties pNtmProps, ILayer ipLayer, IFeature ipFeature, NTMForm pForm)
		{
			IFeatureCursor ipFeatureCursor = null;
			IFeature ipFeature_1 = null;

			try
			{
				if(null == ipLayer)
				{
					return false;
				}

				// Two coordinates are required: index 0 locates the feature, and index 1 is its
				// new position.
				if(pNtmProps.CoordCollectionCount < 2)
				{
					if(pForm != null)
					{
						MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.CoordinatesNotCorrect);
					}
					return false;
				}
				IApplication ipApp = pNtmProps.Application;
				IMxDocument ipMxDoc = ipApp.Document as IMxDocument;
				// Clears the map selection first, so only the hits found below end up selected.
				ipMxDoc.FocusMap.ClearSelection();

				IEditor ipEditor = pNtmProps.Editor;
				// Moving a feature needs an edit session. The message is shown only when a form
				// was passed.
				if(ipEditor.EditState != esriEditState.esriStateEditing)
				{
					if(pForm != null)
					{
						System.Windows.Forms.MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.EditSessionNeeded);
					}
					return false;
				}

				//Geographic WGS84
				ISpatialReferenceFactory2 ipSpatialReferenceFactory = (ISpatialReferenceFactory2)(((IObjectFactory)ipApp).Create(typeof(SpatialReferenceEnvironmentClass).GUID.ToString("B")));
				ISpatialReference ipGeographicCoordinateSystemSpatialReference =  ipSpatialReferenceFactory.CreateGeographicCoordinateSystem(4326);

				// The class is found by the destination name among feature layers and must store
				// points; ipLayer is used only for selection, redraw and the pending state.
				IFeatureClass ipTargetFeatureClass = NTMForm.SetTargetFeatureClass(pNtmProps.MxDocument, pNtmProps.DestinationFeatureClass);
				if(null == ipTargetFeatureClass)
				{
					if(pForm != null)
					{
						MessageBox.Show(pNtmProps.DestinationFeatureClass + ESRI.Production.Nautical.Properties.Resources.LayerNotFound,
							ESRI.Production.Nautical.Properties.Resources.NoticeToMariners);
					}
					return false;
				}

				if(ipTargetFeatureClass.ShapeType != esriGeometryType.esriGeometryPoint)
				{
					if(pForm != null)
					{
						MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.RelocateOnlyPoint,
							ESRI.Production.Nautical.Properties.Resources.NoticeToMariners);
					}
					return false;
				}

				// Do this so the search radius is relative to the view, not page.
				tagPOINT tagPoint;
				tagPoint = new tagPOINT();
				WKSPoint wksPoint;
				wksPoint = new WKSPoint();
				// Converts the search tolerance from pixels to a map distance. With 3 pixels and
				// 10 map units per pixel, dSearchDistance is 30.
				tagPoint.x = ipMxDoc.SearchTolerancePixels;
				tagPoint.y = tagPoint.x;
				ipMxDoc.ActivatedView.ScreenDisplay.DisplayTransformation.TransformCoords(ref wksPoint, ref tagPoint, 1, (int)(esriDisplayTransformationEnum.esriTransformSize | esriDisplayTransformationEnum.esriTransformToMap));
				double dSearchDistance = wksPoint.X;

				// Convert the point coordinates to doubles
				NTMCoordinates[] ipCoords;
				ipCoords = new NTMCoordinates[pNtmProps.CoordCollectionCount];
				for(int nCounter = 0; nCounter < pNtmProps.CoordCollectionCount; nCounter++)
				{
					// CoordItem yields Y first and X second, so each entry receives dY and then
					// dX.
					pNtmProps.CoordItem(nCounter, out ipCoords[nCounter].dY, out ipCoords[nCounter].dX);
				}

				bool bMultipleFeatures = false;
				IFeature ipOriginalNTMFeature = null;
				IFeatureLayer ipFeatureLayer = null;
				IPoint ipOriginalCoordinates = (IPoint)(((IObjectFactory)ipApp).Create(typeof(PointClass).GUID.ToString("B")));

				if(null == ipFeature)
				{
					// The first coordinate, buffered by the search distance, is the area in which
					// the target class is searched.
					ipOriginalCoordinates.PutCoords(ipCoords[0].dX, ipCoords[0].dY);
					IGeometry ipGeom = ((ITopologicalOperator)ipOriginalCoordinates).Buffer(dSearchDistance);
					ipGeom.SpatialReference = ipMxDoc.FocusMap.SpatialReference;

					ISpatialFilter ipSpatialFilter = (ISpatialFilter)((IObjectFactory)ipApp).Create(typeof(SpatialFilterClass).GUID.ToString("B"));
					ipSpatialFilter.Geometry = ipGeom;
					ipSpatialFilter.SpatialRel= esriSpatialRelEnum.esriSpatialRelIntersects;

					ipFeatureCursor = ipTargetFeatureClass.Search(ipSpatialFilter, false);
					ipFeature_1 = ipFeatureCursor != null ? ipFeatureCursor.NextFeature() : null;

					// No hit at all also counts as ambiguous, so the prompt below can report that
					// nothing was found.
					if(null == ipFeature_1)
					{
						bMultipleFeatures = true;
					}
					
					int nFeatureCounter = 0;
					ipFeatureLayer = ipLayer as IFeatureLayer;
					while(null != ipFeature_1)
					{
						nFeatureCounter++;
						// A second hit marks the result as ambiguous. Each hit is also selected on
						// the layer when ipLayer is a feature layer.
						if(nFeatureCounter > 1)
						{
							bMultipleFeatures = true;
						}

						IProximityOperator ipPO_GeometryFeature = ipFeature_1.ShapeCopy as IProximityOperator;
						IPoint ipTestPoint = ipPO_GeometryFeature.ReturnNearestPoint(ipOriginalCoordinates,  esriSegmentExtension.esriNoExtension);
						ipTestPoint.SpatialReference = ipGeographicCoordinateSystemSpatialReference;
						ipTestPoint.Project(pNtmProps.MxDocument.FocusMap.SpatialReference);
						
						IProximityOperator ipPO_TestCoordinate = (IProximityOperator)ipOriginalCoordinates;
						// The acceptance distance shrinks to each accepted hit, so the nearest hit
						// wins. With a limit of 30 and hits at 20, 10 and 25, the feature at 10 is
						// kept.
						if(ipPO_TestCoordinate.ReturnDistance(ipTestPoint) < dSearchDistance)
						{
							dSearchDistance = ipPO_TestCoordinate.ReturnDistance(ipTestPoint);
							ipOriginalNTMFeature = ipFeature_1;
						}
						if(null != ipFeatureLayer)
						{
							ipMxDoc.FocusMap.SelectFeature(ipFeatureLayer, ipFeature_1);
						}
						ipFeature_1 = ipFeatureCursor.NextFeature();
					}
				}
				else
				{
					ipFeatureLayer = ipLayer as IFeatureLayer;
					if(null != ipFeatureLayer)
					{
						ipOriginalNTMFeature = ipFeature;
						ipMxDoc.FocusMap.SelectFeature(ipFeatureLayer, ipOriginalNTMFeature);
						// With a given feature, the result counts as ambiguous only if selecting
						// it left nothing selected.
						bMultipleFeatures = (ipMxDoc.FocusMap.SelectionCount == 0);
					}
				}

				if(null != ipFeatureLayer)
				{
					IActiveView ipActiveView = ipMxDoc.FocusMap as IActiveView;
					ipActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography | esriViewDrawPhase.esriViewGeoSelection, null, ipActiveView.Extent);
				}

				if(pForm != null)
				{
					DialogResult dlgResultTwo = DialogResult.None;
					// Which prompt is shown: hits still selected give the multiple-features
					// message, no feature at all gives the not-found message, and any other case
					// gives the does-not-belong message.
					if(bMultipleFeatures)
					{
						if(ipMxDoc.FocusMap.SelectionCount > 0)
						{
							dlgResultTwo = MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.MultipleFeaturesSelected,
								ESRI.Production.Nautical.Properties.Resources.NoticeToMariners, MessageBoxButtons.OKCancel);
						}
						else if (null == ipOriginalNTMFeature)
						{
							dlgResultTwo = MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.NoFeatureFound, ESRI.Production.Nautical.Properties.Resources.NoticeToMariners,
								MessageBoxButtons.OKCancel);
						}
						else
						{
							dlgResultTwo = MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.FeaturesDontBelong,
								ESRI.Production.Nautical.Properties.Resources.NoticeToMariners, MessageBoxButtons.OKCancel);
						}
					}

					// Cancel drops the pending move. OK stores the move on the form, enables the
					// relocate button and starts select mode, then returns false so the user can
					// pick the feature and press Relocate. With no prompt, any older pending move
					// is cleared and the method carries on.
					if(dlgResultTwo == DialogResult.Cancel)
					{
						pForm.m_ipRelocateLayer = null;
						pForm.m_ipRelocateProps = null;
						pForm.m_btnRelocate.Enabled = false;
						return false;
					}

					else if(dlgResultTwo == DialogResult.OK)
					{
						pForm.m_ipRelocateLayer = ipLayer;
						pForm.m_ipRelocateProps = pNtmProps;
						pForm.m_btnRelocate.Enabled = true;

						pForm.NTMSelectToolChecked = true;
						UIDClass ipUID = new UIDClass();
						ipUID.Value = "{78FFF793-98B4-11D1-873B-0000F8751720}";
						if(!DNCUtilities.CallArcMapButton(ipUID, (IDocument)ipMxDoc))
						{
							MessageBox.Show("Unable to execute the Select Tool");
						}
						return false;
					}
					else
					{
						pForm.m_ipRelocateLayer = null;
						pForm.m_ipRelocateProps = null;
						pForm.m_btnRelocate.Enabled = false;
					}
				}

				// A null feature here, from a single hit beyond the search distance or from a call
				// without a form that found nothing, ends the method without an edit.
				if(null == ipOriginalNTMFeature)
				{
					return false;
				}

				// ipDestCoordinates holds the first coordinate, where the feature is now.
				// ipOriginalCoordinates_1 holds the second, which becomes the feature's new shape
				// below.
				IPoint ipDestCoordinates = (IPoint)(((IObjectFactory)ipApp).Create(typeof(PointClass).GUID.ToString("B")));
				ipDestCoordinates.PutCoords(ipCoords[0].dX, ipCoords[0].dY);
				ipDestCoordinates.SpatialReference = ipMxDoc.FocusMap.SpatialReference;

				IPoint ipOriginalCoordinates_1 = (IPoint)(((IObjectFactory)ipApp).Create(typeof(PointClass).GUID.ToString("B")));
				ipOriginalCoordinates_1.PutCoords(ipCoords[1].dX, ipCoords[1].dY);
				ipOriginalCoordinates_1.SpatialReference = ipMxDoc.FocusMap.SpatialReference;

				// The geographic clones are used only for the message text. The feature gets the
				// unprojected second coordinate in the map's reference.
				IPoint ipDestClone = ((IClone)ipDestCoordinates).Clone() as IPoint;
				ipDestClone.Project(ipGeographicCoordinateSystemSpatialReference);
				IPoint ipOrigClone = ((IClone)ipOriginalCoordinates_1).Clone() as IPoint;
				ipOrigClone.Project(ipGeographicCoordinateSystemSpatialReference);

				ILatLonFormat ipLatlonFormat_Long = (ILatLonFormat)new LatLonFormatClass();
				ipLatlonFormat_Long.IsLatitude = true;
				ipLatlonFormat_Long.ShowDirections = true;

				ILatLonFormat ipLatlonFormat_Lat = (ILatLonFormat)new LatLonFormatClass();
				ipLatlonFormat_Lat.IsLatitude = false;
				ipLatlonFormat_Lat.ShowDirections = true;

				// The formatter with IsLatitude false formats the X values, and the one with
				// IsLatitude true formats the Y values, each with directions shown.
				INumberFormat ipNumFormat_Long = (INumberFormat)ipLatlonFormat_Lat;
				string sLongOldText = ipNumFormat_Long.ValueToString(ipDestClone.X);
				string sLongNewText = ipNumFormat_Long.ValueToString(ipOrigClone.X);
				
				INumberFormat ipNumFormat_Lat = (INumberFormat)ipLatlonFormat_Long;
				string sLatOldText = ipNumFormat_Lat.ValueToString(ipDestClone.Y);
				string sLatNewText = ipNumFormat_Lat.ValueToString(ipOrigClone.Y);

				if(pForm != null)
				{
					MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.MoveFFrom + sLongOldText + ", " + sLatOldText +
						"\r\n" + ESRI.Production.Nautical.Properties.Resources.MoveFTo + sLongNewText + ", " + sLatNewText, 
						ESRI.Production.Nautical.Properties.Resources.NoticeToMariners);
				}

				// The shape change and Store share one edit operation, so a single undo reverts
				// the move.
				ipEditor.StartOperation();
				ipOriginalNTMFeature.Shape = (IGeometry)(ipOriginalCoordinates_1);
				ipOriginalNTMFeature.Store();
				ipEditor.StopOperation("NTM Relocate");

				if(ipFeatureLayer != null)
				{
					// Refresh the selection
					ipMxDoc.FocusMap.SelectFeature(ipFeatureLayer, ipOriginalNTMFeature);
					IActiveView ipActiveView = ipMxDoc.FocusMap as IActiveView;
					ipActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography | esriViewDrawPhase.esriViewGeoSelection, null, ipActiveView.Extent);
				}
			}
			finally
			{
				// Releases the COM cursor and the feature variable on every exit path.
				if(null != ipFeature_1)
				{
					Marshal.ReleaseComObject(ipFeature_1);
				}
				if(null != ipFeatureCursor)
				{
					Marshal.ReleaseComObject(ipFeatureCursor);
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the feature class of the first feature layer, leaving out FDO graphics layers,
		/// whose name equals sLayerName ignoring case. Returns null when no layer matches.
		/// </summary>
		private static IFeatureClass SetTargetFeatureClass(IMxDocument ipMxDoc, string sLayerName)
		{ 
			IEnumLayer ipEnumLayer = ipMxDoc.FocusMap.get_Layers(null, true);
			ipEnumLayer.Reset();
			ILayer ipTestLayer = ipEnumLayer.Next();
			
			while(null != ipTestLayer)
			{
				if(ipTestLayer is IFeatureLayer && !(ipTestLayer is IFDOGraphicsLayer))
				{
					if(ipTestLayer.Name.ToUpper() == sLayerName.ToUpper())
					{
						IFeatureLayer ipFeatureLayer = (IFeatureLayer)ipTestLayer;
						return ipFeatureLayer.FeatureClass;
					}
				}
				ipTestLayer = ipEnumLayer.Next();
			}
			return null;
		}

		/// <summary>
		/// Makes ipLayer the editor's current layer with the given subtype. Returns false when any
		/// argument is missing, when the subtype is -1, or when the editor reports the layer as not
		/// editable. The long subtype is narrowed to int.
		/// </summary>
		private static bool SetTargetLayer(IEditor ipEditor, ILayer ipLayer, long lSubtype)
		{
			if(null == ipEditor || null == ipLayer || -1 == lSubtype)
			{
				return false;
			}
			IEditLayers ipEditLayers = ipEditor as IEditLayers;
			if(null == ipEditLayers || !ipEditLayers.IsEditable((IFeatureLayer)ipLayer))
			{
				return false;
			}

			ipEditLayers.SetCurrentLayer((IFeatureLayer)ipLayer, (int)lSubtype);
			return true;
		}

		/// <summary>
		/// Trims the current map selection to features of the target layer's class. It copies the
		/// selection, clears it, reselects only features whose class name matches the layer's
		/// dataset name ignoring case, and redraws the selection. bSelected is false when the map
		/// had no selection. A layer that cannot be found throws; an empty name or missing document
		/// returns false.
		/// </summary>
		bool SelectFeaturesFromSpecifiedLayer(out bool bSelected)
		{
			bSelected = true;

			m_bSelectingFeatures = true;

			if(string.IsNullOrEmpty(m_strLayerName) || m_ipMxDoc == null)
			{
				return false;
			}
			PLTSUtilsClass ipPLTSUtils = new PLTSUtilsClass();
			ILayer ipTargetLayer = ipPLTSUtils.Map_GetLayerFromName(m_ipMxDoc.FocusMap, m_strLayerName, false);
			
			if(null == ipTargetLayer)
			{
				throw new Exception(ESRI.Production.Nautical.Properties.Resources.CouldNotGetLayer);
			}

			// The selection enumerator is then set to return all fields and a separate object per
			// feature, so the list below holds distinct features.
			IDataset ipDataset = ((IFeatureLayer)ipTargetLayer).FeatureClass as IDataset;

			((IEnumFeatureSetup)m_ipMxDoc.FocusMap.FeatureSelection).AllFields = true;
			((IEnumFeatureSetup)m_ipMxDoc.FocusMap.FeatureSelection).Recycling = false;
			
			IEnumFeature ipEnumFeature = null;
			ipEnumFeature = (IEnumFeature)m_ipMxDoc.FocusMap.FeatureSelection;
			ipEnumFeature.Reset();
			
			IList<IFeature> ipListFeatures = new List<IFeature>();
			IFeature ipFeature = ipEnumFeature.Next();
			
			while(null != ipFeature)
			{
				ipListFeatures.Add(ipFeature);
				ipFeature = ipEnumFeature.Next();
			}

			if(0 == m_ipMxDoc.FocusMap.SelectionCount)
			{
				bSelected = false;
			}

			m_ipMxDoc.FocusMap.ClearSelection();

			foreach(IFeature ipInFeature in ipListFeatures)
			{
				if(((IDataset)ipInFeature.Class).Name.ToUpper() == ipDataset.Name.ToUpper())
				{
					m_ipMxDoc.FocusMap.SelectFeature(ipTargetLayer, ipInFeature);
				}
			}

			// Refresh the selection
			IActiveView ipActiveView = m_ipMxDoc.FocusMap as IActiveView;
			ipActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeoSelection, null, ipActiveView.Extent);

			// Clearing the flag ends the window in which selection events count as the form's own.
			m_bSelectingFeatures = false;

			return true;
		}

		/// <summary>
		/// Writes the subtype code into the subtype field. Each editable field other than geometry,
		/// object id, blob, global id and GFID then gets that subtype's default value. Returns
		/// false for a class without subtypes, which leaves the new feature's values as created.
		/// </summary>
		private static bool PopulateDefaultValues(IFeature ipInFeature, long lSubtypeCode)
		{
			if((null == ipInFeature)&&(-1 == lSubtypeCode))
			{
				return false;
			}

			IFeatureClass ipFeatureClass = ipInFeature.Class as IFeatureClass;
			if(null == ipFeatureClass)
				return false;

			ISubtypes ipSubtypes = null;
			ipSubtypes = ipFeatureClass as ISubtypes;
			if((null == ipSubtypes) || (!ipSubtypes.HasSubtype))
				return false;

			ipInFeature.set_Value(ipSubtypes.SubtypeFieldIndex, lSubtypeCode);
			for(int nIFieldCounter = 0; nIFieldCounter < ipInFeature.Fields.FieldCount; nIFieldCounter++)
			{
				if (ipInFeature.Fields.get_Field(nIFieldCounter).Type != esriFieldType.esriFieldTypeGeometry &&
					ipInFeature.Fields.get_Field(nIFieldCounter).Type != esriFieldType.esriFieldTypeOID &&
					ipInFeature.Fields.get_Field(nIFieldCounter).Type != esriFieldType.esriFieldTypeBlob &&
					ipInFeature.Fields.get_Field(nIFieldCounter).Type != esriFieldType.esriFieldTypeGlobalID &&
					ipInFeature.Fields.get_Field(nIFieldCounter).Name.ToUpper() != "GFID" &&
					ipInFeature.Fields.get_Field(nIFieldCounter).Editable)
				{
					if(null != ipSubtypes && ipSubtypes.HasSubtype)
					{
						ipInFeature.set_Value(nIFieldCounter, ipSubtypes.get_DefaultValue((int)lSubtypeCode, ipInFeature.Fields.get_Field(nIFieldCounter).Name));
					}
					else
					{
						ipInFeature.set_Value(nIFieldCounter, ipInFeature.Fields.get_Field(nIFieldCounter).DefaultValue);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Creates one feature in ipFC inside its own edit operation. It sets the shape, fills
		/// subtype defaults, makes the layer the editor's current target, stores the feature and
		/// zooms to it. A failure aborts the operation and returns false. With bRefreshLayer set,
		/// it also selects the new feature and redraws; the multi-feature branches of NTMAdd pass
		/// false and zoom to their combined extent instead.
		/// </summary>
		private static bool AddFeature(IEditor ipEditor, IMxDocument ipDoc, IFeatureClass ipFC, IGeometry ipGeom, 
			ILayer ipLayer, NTMProperties pNtmProps, bool bRefreshLayer, bool bZAware)
		{
			if(null == ipEditor)
			{
				System.Windows.Forms.MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.NoEditor);
				return false;
			}

			IFeature ipTempFeature = null;
			try
			{
				ipEditor.StartOperation();
				ipTempFeature = ipFC.CreateFeature();

				// A z-aware target class takes z-aware shapes, so the flag is switched on before
				// the shape is assigned.
				if(true == bZAware)
				{
					PLTSUtilsClass ipPUtils = new PLTSUtilsClass();
					ipPUtils.Geometry_MakeZAware(ipGeom, true);
				}
				
				ipTempFeature.Shape = ipGeom;
				// Defaults and the current-layer choice are applied before Store, so a single
				// Store writes both the shape and the attributes.
				NTMForm.PopulateDefaultValues(ipTempFeature, pNtmProps.DestinationFeatureSubtype);
				NTMForm.SetTargetLayer(ipEditor, ipLayer, pNtmProps.DestinationFeatureSubtype);
				ipTempFeature.Store();
			}
			catch
			{
				// A failed add aborts the open operation, so the half-created feature is not
				// committed and the finally block finds no operation left to stop.
				if(((IWorkspaceEdit2)ipEditor.EditWorkspace).IsInEditOperation)
				{
					ipEditor.AbortOperation();
				}
				return false;
			}
			finally
			{
				// Stops the operation if it is still open, under the undo name "NTM Add". After an
				// abort, no operation is open.
				if(((IWorkspaceEdit2)ipEditor.EditWorkspace).IsInEditOperation)
				{
					ipEditor.StopOperation("NTM Add");
				}
			}

			// Now process the zoom
			DNCUtilities.ZoomToFeature(ipDoc, ipTempFeature.ShapeCopy);

			if(bRefreshLayer && null != ipTempFeature)
			{
				// Refresh the selection
				ipDoc.FocusMap.SelectFeature(ipLayer, ipTempFeature);
				IActiveView ipActiveView = ipDoc.FocusMap as IActiveView;
				ipActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography | esriViewDrawPhase.esriViewGeoSelection, null, ipActiveView.Extent);
			}
			return true;
		}
			
		/// <summary>
		/// Builds a geometry for the target class from the row's values and adds it through
		/// AddFeature. The class's shape type picks a group of cases. Within the group, the counts
		/// of coordinates, angles and radii, and whether Distance and Width are set (anything but
		/// -1), pick one case. A combination that matches no case shows a message and returns
		/// false. Derived shapes are built in a projected system and then projected back into the
		/// layer's reference.
		/// </summary>
		public static bool NTMAdd(NTMProperties pNtmProps, ILayer ipLayer)
		{
			if(null == pNtmProps || null == ipLayer)
			{
				return false;
			}

			/* 
			 *  1. Use the points to set the point, polyline, or polygon
			 *  2. If the destination geometry is in the units of the current map, transforms it
			 *  3. Inserts the feature into the destination feature class using the subtype code pased.
			 */

			// Get connectivity to the project and map
			IApplication ipApp = pNtmProps.Application;
			IMxDocument ipMxDoc =(IMxDocument)ipApp.Document;
			
			UIDClass ipUID = null;

			ISpatialReferenceFactory2 ipSpatialReferenceFactory = (ISpatialReferenceFactory2)(((IObjectFactory)ipApp).Create(
			    typeof(SpatialReferenceEnvironmentClass).GUID.ToString("B")));
			// New geometries end in the layer's own spatial reference. Distances, radii and widths
			// are applied in the projected system created below before projecting back.
			ISpatialReference ipNTMSpatialReference =  
			((IGeoDataset)ipLayer).SpatialReference;
			IProjectedCoordinateSystem ipProjectedCoordinateSystem =  
			    ipSpatialReferenceFactory.CreateProjectedCoordinateSystem(53004);

			ipMxDoc.FocusMap.ClearSelection();
			ipUID = new UIDClass();

			// Get the Edit Session
			IEditor ipEditor = pNtmProps.Editor;
			// If the properties carry no editor, the editor is looked up as an extension by the
			// fixed class id.
			if(null == ipEditor)
			{
				ipUID.Value = "{F8842F20-BB23-11D0-802B-0000F8037368}";
				ipEditor = ipApp.FindExtensionByCLSID(ipUID) as IEditor;
			}

			// We need to specifically check this and end the operation.
			if(ipEditor.EditState != esriEditState.esriStateEditing)
			{
				System.Windows.Forms.MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.EditSessionNeeded,
					ESRI.Production.Nautical.Properties.Resources.NoticeToMariners); 
				return false;
			}

			// The named edit task must be set before anything is added.
			if (!DQYUtilities.SetEditTask(ipEditor, ESRI.Production.Nautical.Properties.Resources.EditTaskName))
			{
				System.Windows.Forms.MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.SetEditTaskError,
					ESRI.Production.Nautical.Properties.Resources.NoticeToMariners);
				return false;
			}

			PLTSUtilsClass ipPUtils = new PLTSUtilsClass();
			IFeatureClass ipTargetFeatureClass = NTMForm.SetTargetFeatureClass(ipMxDoc, 
				pNtmProps.DestinationFeatureClass);
			if(null == ipTargetFeatureClass)
			{
				return false;
			}

			// Whether the target class stores Z decides whether new points get a Z of 0.
			bool bZAware = ipPUtils.FeatureClass_IsZAware(ipTargetFeatureClass);
			double dLatitude = 0;
			double dLongtitude = 0;
			double dNextAngle = 0;
			double dAngFromO = 0;
			double dPriorRadius = 0;
			double dX = 0;
			double dB = 0;
			esriArcOrientation enumArcOrientation = esriArcOrientation.esriArcClockwise;
		
			IPoint ipOriginPt = CreatePoint(ipApp, 0, 0, true);
			IPoint ipOriginPtClone = CreatePoint(ipApp, 0, 0, true);
			IPoint ipEndPoint = CreatePoint(ipApp, 0, 0, true);
			IPoint ipCenterArcPoint = null;
			object oMissing = Type.Missing;
		
			IEnvelope ipTotalEnvelope = null;
			switch (ipTargetFeatureClass.ShapeType)
			{
				case esriGeometryType.esriGeometryPoint :
					// A point needs exactly one coordinate and nothing else. It keeps the
					// coordinate as given, in the layer's reference, without projection.
					if(1 == pNtmProps.CoordCollectionCount && 0 == pNtmProps.RadiusCollectionCount &&
						0 == pNtmProps.AngleCollectionCount && -1 == pNtmProps.Distance && -1 == pNtmProps.Width)
					{
						pNtmProps.CoordItem(0, out dLatitude, out dLongtitude);
						IPoint ipPoint = NTMForm.CreatePoint(ipApp, dLongtitude, dLatitude, bZAware);
						ipPoint.SpatialReference = ipNTMSpatialReference;
						IGeometry ipGeom = ipPoint as IGeometry;
						NTMForm.AddFeature(ipEditor, ipMxDoc, ipTargetFeatureClass, ipGeom, ipLayer, pNtmProps, 
							true, bZAware);
						break;
					}
					MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.UnableCreatePoint, 
						ESRI.Production.Nautical.Properties.Resources.NoticeToMariners);
					return false;
					
				case esriGeometryType.esriGeometryPolyline : {
					// Two or more coordinates, with nothing else, make a polyline through them in
					// order, also without projection.
					if(pNtmProps.CoordCollectionCount > 1 && pNtmProps.RadiusCollectionCount == 0 &&
						pNtmProps.AngleCollectionCount == 0 && -1 == pNtmProps.Distance && -1 == pNtmProps.Width)
					{
						IPointCollection ipPointCollection = (IPointCollection)(((IObjectFactory)ipApp).Create(typeof(PolylineClass).GUID.ToString("B")));
						for(int nCounter = 0; nCounter < pNtmProps.CoordCollectionCount; nCounter++)
						{
							pNtmProps.CoordItem(nCounter, out dLatitude, out dLongtitude);
							IPoint ipPointTemp = CreatePoint(ipApp, dLongtitude, dLatitude, bZAware);
							ipPointCollection.AddPoint(ipPointTemp, ref oMissing, ref oMissing);
						}
						IGeometry ipGeom = (IGeometry)(ipPointCollection);
						ipGeom.SpatialReference = ipNTMSpatialReference;
						NTMForm.AddFeature(ipEditor, ipMxDoc, ipTargetFeatureClass, ipGeom, ipLayer, pNtmProps,
							true, bZAware);
						break;
					}
					else if(1 == pNtmProps.CoordCollectionCount && 1 == pNtmProps.AngleCollectionCount &&
						-1 < pNtmProps.Distance && -1 == pNtmProps.Width && 0 == pNtmProps.RadiusCollectionCount)
					{
						// One coordinate, one angle and a distance give a single segment. The
						// start is projected, the end lies Distance along the transformed angle,
						// and the line is projected back. From (1000, 2000) with distance 500, a
						// transformed angle of 0 puts the end at (1500, 2000), and 90 puts it at
						// (1000, 2500).
						IPointCollection ipPointCollection = (IPointCollection)(((IObjectFactory)ipApp).Create(typeof(PolylineClass).GUID.ToString("B")));
						double dAngle;
						IPoint ipStartPoint;
						IPoint ipEndPoint_1;
						IGeometry ipGeom;
						pNtmProps.CoordItem(0, out dLatitude, out dLongtitude);
						ipStartPoint = NTMForm.CreatePoint(ipApp, dLongtitude, dLatitude, bZAware);
						ipStartPoint.SpatialReference = ipNTMSpatialReference;
						ipStartPoint.Project(ipProjectedCoordinateSystem);
						ipPointCollection.AddPoint(ipStartPoint, ref oMissing, ref oMissing);
						dAngle = pNtmProps.TransformAngle(pNtmProps.AngleCollection[0], 270);
						// Degrees become radians as angle * 2π / 360, so 90 gives π/2, where the
						// cosine is 0 and the sine is 1.
						dLongtitude = ipStartPoint.X + Math.Cos(dAngle * 2 * Math.PI / 360) * pNtmProps.Distance;
						dLatitude = ipStartPoint.Y + Math.Sin(dAngle * 2 * Math.PI / 360) * pNtmProps.Distance;
						ipEndPoint_1 = NTMForm.CreatePoint(ipApp, dLongtitude, dLatitude, bZAware);
						ipPointCollection.AddPoint(ipEndPoint_1, ref oMissing, ref oMissing);
						ipGeom = (IGeometry)(ipPointCollection);
						ipGeom.SpatialReference = (ISpatialReference)ipProjectedCoordinateSystem;
						ipGeom.Project(ipNTMSpatialReference);
						NTMForm.AddFeature(ipEditor, ipMxDoc, ipTargetFeatureClass, ipGeom, ipLayer, pNtmProps,
							true, bZAware);
						break;
					}
					else if(1 == pNtmProps.CoordCollectionCount && 1 <= pNtmProps.AngleCollectionCount &&
						-1 == pNtmProps.Distance && -1 == pNtmProps.Width && 1 <= pNtmProps.RadiusCollectionCount)
					{
						// One coordinate with angles and radii gives one polyline per radius and
						// angle pair: a line from the centre out to the radius at the angle, an
						// arc about the centre to the next angle, and a line back. The last angle
						// wraps to the first, so transformed angles A0, A1, A2 give slices A0 to
						// A1, A1 to A2 and A2 to A0. A single angle gives a line and a full
						// circle, with no return line.
						pNtmProps.CoordItem(0, out dLatitude, out dLongtitude);
						for(int nIRadiusCounter = 0; nIRadiusCounter < pNtmProps.RadiusCollectionCount; nIRadiusCounter++)
						{
							double dRadiusM = pNtmProps.SortedRadiusCollection[nIRadiusCounter];

							for(int nAngleCounter = 0; nAngleCounter < pNtmProps.AngleCollectionCount; nAngleCounter++)
							{
								double dAngle;
								if(pNtmProps.AngleCollectionCount > 1)
								{
									dAngle = pNtmProps.TransformAngle(pNtmProps.AngleCollection[nAngleCounter], 90);
									if(nAngleCounter == 0) 
									{
										dAngFromO = dAngle;
									}
									if(nAngleCounter == (pNtmProps.AngleCollectionCount -1))
									{
										dNextAngle = dAngFromO;
									}
									else
									{
										dNextAngle = pNtmProps.TransformAngle(pNtmProps.AngleCollection[nAngleCounter + 1], 90);
									}
								}
								else
								{
									dAngle = pNtmProps.TransformAngle(pNtmProps.AngleCollection[nAngleCounter], 90);
								}

								ILine ipLine = (ILine)((IObjectFactory)ipApp).Create(typeof(LineClass).GUID.ToString("B"));
								// The centre is projected on the first radius only; later radii
								// reuse it.
								if(nIRadiusCounter == 0)
								{
									ipOriginPt = CreatePoint(ipApp, dLongtitude, dLatitude, bZAware);
									ipOriginPt.SpatialReference = ipNTMSpatialReference;
									ipOriginPt.Project(ipProjectedCoordinateSystem);
									ipOriginPtClone = CreatePoint(ipApp, ipOriginPt.X, ipOriginPt.Y, bZAware);
								}

								// End of the radial line: the centre plus dRadiusM along the
								// angle. For example, radius 100 at 90 degrees lies 100 units
								// above the centre.
								double dEndLongtitude = ipOriginPt.X + Math.Cos(dAngle * 2 * Math.PI / 360) * dRadiusM;
								double dEndLatitude = ipOriginPt.Y + Math.Sin(dAngle * 2 * Math.PI / 360) * dRadiusM;
								ipEndPoint = CreatePoint(ipApp, dEndLongtitude, dEndLatitude, bZAware);
							
								ipLine.PutCoords(ipOriginPtClone, ipEndPoint);
							
								IPointCollection ipPointCollection = 
									(IPointCollection)(((IObjectFactory)ipApp).Create(typeof(PolylineClass).GUID.ToString("B")));
								ISegmentCollection ipSegmentCollection = (ISegmentCollection)ipPointCollection;
								ipSegmentCollection.AddSegment((ISegment)(ipLine), ref oMissing, ref oMissing);
							
								ICircularArc ipCircularArc = (ICircularArc)(((IObjectFactory)ipApp).Create(typeof(CircularArcClass).GUID.ToString("B")));

								if(pNtmProps.AngleCollectionCount > 1)
								{
									// ipCenterArcPoint is the point on the radius at the next
									// angle, and it becomes the arc's end. PutCoords takes the
									// centre first, then the from point and the to point.
									double dLatitudeEnd = ipOriginPt.X + Math.Cos(dNextAngle * 2 * Math.PI / 360) * dRadiusM;
									double dLongtitudeEnd = ipOriginPt.Y + Math.Sin(dNextAngle * 2 * Math.PI / 360) * dRadiusM;
									ipCenterArcPoint = CreatePoint(ipApp, dLatitudeEnd, dLongtitudeEnd, bZAware);
									ipCircularArc = (ICircularArc)(((IObjectFactory)ipApp).Create(typeof(CircularArcClass).GUID.ToString("B")));
									// Arc direction comes from the first two raw angles, for every
									// slice: a first angle larger than the second makes the arcs
									// counter-clockwise, otherwise they are clockwise.
									if(pNtmProps.AngleCollection[0] > pNtmProps.AngleCollection[1])
									{
										enumArcOrientation = esriArcOrientation.esriArcCounterClockwise;
									}
									else
									{
										enumArcOrientation = esriArcOrientation.esriArcClockwise;
									}
									ipCircularArc.PutCoords(ipOriginPt, ipEndPoint, ipCenterArcPoint, enumArcOrientation);
								}
								else
								{
									ipCircularArc.PutCoords(ipOriginPt, ipEndPoint, ipEndPoint, esriArcOrientation.esriArcCounterClockwise);
								}

								ipSegmentCollection.AddSegment((ISegment)ipCircularArc, ref oMissing, ref oMissing);

								if(pNtmProps.AngleCollectionCount > 1)
								{
									ipLine = (ILine)((IObjectFactory)ipApp).Create(typeof(LineClass).GUID.ToString("B"));

									IPoint ipSecondOrigin = CreatePoint(ipApp, ipOriginPt.X, ipOriginPt.Y, bZAware);
									ipLine.PutCoords(ipCenterArcPoint, ipSecondOrigin);
									ipSegmentCollection.AddSegment((ISegment)ipLine, ref oMissing, ref oMissing);
								}
								IPolyline ipSimpGeom = (IPolyline)(ipPointCollection);
								// Generalizing by a 5000th of the length thins the vertices. A
								// circle of radius 1000, with length about 6283, gets a tolerance
								// of about 1.26.
								ipSimpGeom.Generalize(ipSimpGeom.Length / 5000);
						
								IGeometry ipGeom = (IGeometry)(ipPointCollection);
								ipGeom.SpatialReference = ipProjectedCoordinateSystem;
								ipGeom.Project(ipNTMSpatialReference);

								// A failed add stops the loop and returns false. Slices already
								// added stay in the map.
								if(!NTMForm.AddFeature(ipEditor, ipMxDoc, ipTargetFeatureClass, ipGeom, ipLayer, 
									pNtmProps, false, bZAware))
								{
									return false;
								}

								// The view extent becomes the union of all the slices' envelopes.
								// Envelopes spanning 0..10 by 0..5 and 8..20 by -2..4 give 0..20
								// by -2..5.
								if(ipTotalEnvelope == null)
								{
									ipTotalEnvelope = (IEnvelope)(((IObjectFactory)ipApp).Create(typeof(EnvelopeClass).GUID.ToString("B")));
									ipTotalEnvelope.XMax = ipGeom.Envelope.XMax;
									ipTotalEnvelope.XMin = ipGeom.Envelope.XMin;
									ipTotalEnvelope.YMax = ipGeom.Envelope.YMax;
									ipTotalEnvelope.YMin = ipGeom.Envelope.YMin;
								}
								else
								{
									if(ipTotalEnvelope.XMax < ipGeom.Envelope.XMax)
									{
										ipTotalEnvelope.XMax = ipGeom.Envelope.XMax;
									}
									if(ipTotalEnvelope.XMin > ipGeom.Envelope.XMin)
									{
										ipTotalEnvelope.XMin = ipGeom.Envelope.XMin;
									}
									if(ipTotalEnvelope.YMax < ipGeom.Envelope.YMax)
									{
										ipTotalEnvelope.YMax = ipGeom.Envelope.YMax;
									}
									if(ipTotalEnvelope.YMin > ipGeom.Envelope.YMin)
									{
										ipTotalEnvelope.YMin = ipGeom.Envelope.YMin;
									}
								}
							}
						}
						// Expand with asRatio true scales the width and height by 1.2 about the
						// centre before the view is set to the envelope.
						ipTotalEnvelope.Expand(1.2, 1.2, true);
						ipMxDoc.ActivatedView.Extent = ipTotalEnvelope;
						ipMxDoc.ActivatedView.Refresh();
						break;
					}
					else if(1 == pNtmProps.CoordCollectionCount && 1 == pNtmProps.RadiusCollectionCount &&
						-1 == pNtmProps.Distance && -1 == pNtmProps.Width && 0 == pNtmProps.AngleCollectionCount)
					{
						// One coordinate and one radius give a full circle. The out variables are
						// named the other way round here, but X is still the second value from
						// CoordItem, as in every other branch.
						double dRadius_1 = pNtmProps.RadiusCollection[0];
						pNtmProps.CoordItem(0, out dLongtitude, out dLatitude);
						IPoint ipOrigin = CreatePoint(ipApp, dLatitude, dLongtitude, bZAware);
						ipOrigin.SpatialReference = ipNTMSpatialReference;
						ipOrigin.Project(ipProjectedCoordinateSystem);
						// CreateCircularArc converts the radius from RadiusUnit to metres before
						// building the circle around the projected centre.
						IPointCollection ipPointCollection = (IPointCollection)CreateCircularArc(ipApp, ipOrigin, dRadius_1, pNtmProps.RadiusUnit);
						IPolyline ipPl_1 = (IPolyline)ipPointCollection;
						ipPl_1.Generalize(ipPl_1.Length / 5000);
						IGeometry ipGeom = (IGeometry)ipPointCollection;
						ipGeom.SpatialReference = ipProjectedCoordinateSystem;
						ipGeom.Project(ipNTMSpatialReference);
						NTMForm.AddFeature(ipEditor, ipMxDoc, ipTargetFeatureClass, ipGeom, ipLayer, pNtmProps, 
							true, bZAware);
						break;
					}
					else if(1 == pNtmProps.CoordCollectionCount && 0 == pNtmProps.RadiusCollectionCount &&
						-1 < pNtmProps.Distance && -1 < pNtmProps.Width && 1 == pNtmProps.AngleCollectionCount)
					{
						// One coordinate, one angle, a distance and a width give an open
						// four-point corridor. Traced with origin (0, 0), transformed angle 0,
						// distance 100 and width 20: the midpoint is (50, 0), PA is (50, 10), PB
						// is (50, -10), QB is (150, -10) and QA is (150, 10).
						IPointCollection ipPointCollection = (IPointCollection)(((IObjectFactory)ipApp).Create(typeof(PolylineClass).GUID.ToString("B")));
						pNtmProps.CoordItem(0, out dLatitude, out dLongtitude);
						// Vessel Position
						IPoint ipOrigin = NTMForm.CreatePoint(ipApp, dLongtitude, dLatitude, bZAware);
						// Relative Bearing
						double dBearing1RadDeg = pNtmProps.TransformAngle(pNtmProps.AngleCollection[0], 270);
						ipOrigin.SpatialReference = ipNTMSpatialReference;
						ipOrigin.Project(ipProjectedCoordinateSystem);
						// Second Point
						double ipOB_Long = ipOrigin.X + Math.Cos(dBearing1RadDeg * 2 * Math.PI / 360) * 
							pNtmProps.Distance/2;
						double dOB_Lat = ipOrigin.Y + Math.Sin(dBearing1RadDeg * 2 * Math.PI / 360) * 
							pNtmProps.Distance/2;
						// Third Point
						double ipPA_Long = ipOB_Long + Math.Cos((dBearing1RadDeg+90) * 2 * Math.PI / 360) * 
							pNtmProps.Width/2;
						double dPA_Lat = dOB_Lat + Math.Sin((dBearing1RadDeg+90) * 2 * Math.PI / 360) * 
							pNtmProps.Width/2;
						IPoint ipPA = NTMForm.CreatePoint(ipApp, ipPA_Long, dPA_Lat, bZAware);
						// Fourth Point
						double ipPB_Long = ipOB_Long - Math.Cos((dBearing1RadDeg+90) * 2 * Math.PI / 360) * 
							pNtmProps.Width/2;
						double dPB_Lat = dOB_Lat - Math.Sin((dBearing1RadDeg+90) * 2 * Math.PI / 360) * 
							pNtmProps.Width/2;
						IPoint ipPB = NTMForm.CreatePoint(ipApp, ipPB_Long, dPB_Lat, bZAware);
						// Fifth Point
						double pQB_Long = ipPB_Long + Math.Cos(dBearing1RadDeg*2 * Math.PI / 360) * 
							pNtmProps.Distance;
						double dQB_Lat = dPB_Lat + Math.Sin(dBearing1RadDeg*2 * Math.PI / 360) * 
							pNtmProps.Distance;
						IPoint ipQB = NTMForm.CreatePoint(ipApp, pQB_Long, dQB_Lat, bZAware);
						// Sixth Point
						double pQA_Long = ipPA_Long + Math.Cos(dBearing1RadDeg*2 * Math.PI / 360) * 
							pNtmProps.Distance;
						double dQA_Lat = dPA_Lat + Math.Sin(dBearing1RadDeg*2 * Math.PI / 360) * 
							pNtmProps.Distance;
						IPoint ipQA = NTMForm.CreatePoint(ipApp, pQA_Long, dQA_Lat, bZAware);
						ipPointCollection.AddPoint(ipPA, ref oMissing, ref oMissing);
						ipPointCollection.AddPoint(ipPB, ref oMissing, ref oMissing);
						ipPointCollection.AddPoint(ipQB, ref oMissing, ref oMissing);
						ipPointCollection.AddPoint(ipQA, ref oMissing, ref oMissing);
						IGeometry ipGeom = (IGeometry)ipPointCollection;
						ipGeom.SpatialReference = ipProjectedCoordinateSystem;
						ipGeom.Project(ipNTMSpatialReference);
						NTMForm.AddFeature(ipEditor, ipMxDoc, ipTargetFeatureClass, ipGeom, ipLayer, pNtmProps, 
							true, bZAware);
						break;
					}
					else if(2 == pNtmProps.CoordCollectionCount && 0 == pNtmProps.RadiusCollectionCount &&
						-1 == pNtmProps.Distance && -1 < pNtmProps.Width && 0 == pNtmProps.AngleCollectionCount)
					{
						// Two coordinates and a width give the open outline of a rectangle centred
						// on the segment between them. With ends (0, 0) and (100, 0) and width 20,
						// the length is 100, dSub_1 is 0 and dSub_2 is 10, so the corners are (0,
						// 10), (0, -10), (100, -10) and (100, 10). Two identical coordinates give
						// a zero length and NaN corners.
						IPointCollection ipPointCollection = (IPointCollection)(((IObjectFactory)ipApp).Create(typeof(PolylineClass).GUID.ToString("B")));
						// Coord 1
						pNtmProps.CoordItem(0, out dB, out dX);
						IPoint ipPointOne = NTMForm.CreatePoint(ipApp, dX, dB, bZAware);
						ipPointOne.SpatialReference = ipNTMSpatialReference;
						ipPointOne.Project(ipProjectedCoordinateSystem);
						dX = ipPointOne.X;
						dB = ipPointOne.Y;
						// Coord 2
						pNtmProps.CoordItem(1, out dLatitude, out dLongtitude);
						IPoint ipPointTwo = NTMForm.CreatePoint(ipApp, dLongtitude, dLatitude, bZAware);
						ipPointTwo.SpatialReference = ipNTMSpatialReference;
						ipPointTwo.Project(ipProjectedCoordinateSystem);
						dLongtitude = ipPointTwo.X;
						dLatitude = ipPointTwo.Y;
						double ipXY_Distance = 
							Math.Sqrt(Math.Pow((dLongtitude - dX), 2) + Math.Pow((dLatitude - dB), 2));
						double dSub_1 = pNtmProps.Width/2*(dLatitude-dB)/ipXY_Distance;
						double dSub_2 = pNtmProps.Width/2*(dLongtitude-dX)/ipXY_Distance;
						IPoint ipCornerA = NTMForm.CreatePoint(ipApp, dX - dSub_1, dB + dSub_2, bZAware);
						IPoint ipCornerB = NTMForm.CreatePoint(ipApp, dX + dSub_1, dB - dSub_2, bZAware);
						IPoint ipCornerC = NTMForm.CreatePoint(ipApp, dLongtitude + dSub_1, dLatitude - dSub_2, bZAware);
						IPoint ipCornerD = NTMForm.CreatePoint(ipApp, dLongtitude - dSub_1, dLatitude + dSub_2, bZAware);
						ipPointCollection.AddPoint(ipCornerA, ref oMissing, ref oMissing);
						ipPointCollection.AddPoint(ipCornerB, ref oMissing, ref oMissing);
						ipPointCollection.AddPoint(ipCornerC, ref oMissing, ref oMissing);
						ipPointCollection.AddPoint(ipCornerD, ref oMissing, ref oMissing);
						IGeometry ipGeom = (IGeometry)ipPointCollection;
						ipGeom.SpatialReference = ipProjectedCoordinateSystem;
						ipGeom.Project(ipNTMSpatialReference);
						NTMForm.AddFeature(ipEditor, ipMxDoc, ipTargetFeatureClass, ipGeom, ipLayer, pNtmProps, 
							true, bZAware);
						break;
					}
					
					// None of the polyline cases matched the populated values.
					MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.UnableCreatePolyline, ESRI.Production.Nautical.Properties.Resources.NoticeToMariners);
					return false;
				}
				case esriGeometryType.esriGeometryPolygon: {
					// Three or more coordinates, with nothing else, give a polygon. They are
					// projected and joined in order, and CreatePolygonFromPolyline closes the path
					// into a ring.
					if(pNtmProps.CoordCollectionCount > 2 && 0 == pNtmProps.RadiusCollectionCount &&
						-1 == pNtmProps.Distance && -1 == pNtmProps.Width && 0 == pNtmProps.AngleCollectionCount)
					{
						IPointCollection ipPointCollection = (IPointCollection)(((IObjectFactory)ipApp).Create(typeof(PolylineClass).GUID.ToString("B")));

						for(int nCounter = 0; nCounter < pNtmProps.CoordCollectionCount; nCounter++)
						{
							pNtmProps.CoordItem(nCounter, out dLatitude, out dLongtitude);
							IPoint ipTestPoint = NTMForm.CreatePoint(ipApp,dLongtitude, dLatitude, bZAware);
							ipTestPoint.SpatialReference = ipNTMSpatialReference;
							ipTestPoint.Project(ipProjectedCoordinateSystem);
							ipPointCollection.AddPoint(ipTestPoint, ref oMissing, ref oMissing);
						}
						IPolygon ipPolygon = (IPolygon)NTMForm.CreatePolygonFromPolyline((IPolyline)ipPointCollection, ipApp);
						IGeometry ipGeom = ipPolygon as IGeometry;
						ipGeom.SpatialReference = ipProjectedCoordinateSystem;
						ipGeom.Project(ipNTMSpatialReference);
						NTMForm.AddFeature(ipEditor, ipMxDoc, ipTargetFeatureClass, ipGeom, ipLayer, pNtmProps,
							true, bZAware);
						break;
					}
					else if(1 == pNtmProps.CoordCollectionCount && 1 <= pNtmProps.AngleCollectionCount &&
						-1 == pNtmProps.Distance && -1 == pNtmProps.Width && 1 <= pNtmProps.RadiusCollectionCount)
					{
						// One coordinate with angles and radii gives one polygon per radius and
						// angle pair. On the first radius each piece is a wedge from the centre.
						// On later radii its inner side starts on the previous radius, so the
						// pieces form bands between consecutive radii. From the third radius on,
						// an extra arc about the centre, turning the other way, is appended from
						// the outer end point to the outer point at the next angle.
						pNtmProps.CoordItem(0, out dB, out dX);
						IPoint ipTestPoint = NTMForm.CreatePoint(ipApp, dX, dB, bZAware);
						ipTestPoint.SpatialReference = ipNTMSpatialReference;
						ipTestPoint.Project(ipProjectedCoordinateSystem);
						dX = ipTestPoint.X;
						dB = ipTestPoint.Y;
						for(int nCounter = 0; nCounter < pNtmProps.RadiusCollectionCount; nCounter++)
						{
							double dRadius_2 = pNtmProps.SortedRadiusCollection[nCounter];
							if(nCounter > 0)
							{
								dPriorRadius = pNtmProps.SortedRadiusCollection[nCounter - 1];
							}
							for(int nCounter_2 = 0; nCounter_2 < pNtmProps.AngleCollectionCount; nCounter_2++)
							{
								double dAngle;
								if(pNtmProps.AngleCollectionCount > 1)
								{
									// dNextAngle is picked before dAngFromO is set. This works
									// because the wrap back to the first angle happens only at the
									// last index, after index 0 has set dAngFromO.
									if(nCounter_2 == pNtmProps.AngleCollectionCount - 1)
									{
										dNextAngle = dAngFromO;
									}
									else
									{
										dNextAngle = pNtmProps.TransformAngle(pNtmProps.AngleCollection[nCounter_2 + 1], 90);
									}
									dAngle = pNtmProps.TransformAngle(pNtmProps.AngleCollection[nCounter_2], 90);
									if(nCounter_2 == 0)
									{
										dAngFromO = dAngle;
									}
								}
								else
								{
									dAngle = pNtmProps.TransformAngle(pNtmProps.AngleCollection[nCounter_2], 90);
								}

								ILine ipLine = (ILine)(((IObjectFactory)ipApp).Create(typeof(LineClass).GUID.ToString("B")));

								if(nCounter == 0)
								{
									ipOriginPtClone = NTMForm.CreatePoint(ipApp, dX, dB, bZAware);
									ipOriginPt = NTMForm.CreatePoint(ipApp, dX, dB, bZAware);
								}
								else
								{
									// On later radii the piece's inner start lies on the previous
									// radius at the same angle. With centre (0, 0), radii 100 and
									// then 200, and angle 0, the second pass runs from (100, 0)
									// out to (200, 0).
									dLongtitude = dX + Math.Cos(dAngle * 2 * Math.PI / 360) * dPriorRadius;
									dLatitude = dB + Math.Sin(dAngle * 2 * Math.PI / 360) * dPriorRadius;
									ipOriginPtClone = NTMForm.CreatePoint(ipApp, dLongtitude, dLatitude, bZAware);
								}

								dLongtitude = dX + Math.Cos(dAngle * 2 * Math.PI / 360) * dRadius_2;
								dLatitude = dB + Math.Sin(dAngle * 2 * Math.PI / 360) * dRadius_2;
								ipEndPoint = NTMForm.CreatePoint(ipApp, dLongtitude, dLatitude, bZAware);
								ipLine.PutCoords(ipOriginPtClone, ipEndPoint);

								IPointCollection ipPointCollection = (IPointCollection)(((IObjectFactory)ipApp).Create(
									typeof(PolylineClass).GUID.ToString("B")));

								ISegmentCollection ipSegmentCollection = (ISegmentCollection)ipPointCollection;
								ipSegmentCollection.AddSegment((ISegment)(ipLine), ref oMissing, ref oMissing);
								
								ICircularArc ipCircularArc = (ICircularArc)(((IObjectFactory)ipApp).Create(typeof(CircularArcClass).GUID.ToString("B")));

								if(pNtmProps.AngleCollectionCount > 1)
								{
									dLongtitude = dX + Math.Cos(dNextAngle * 2 * Math.PI / 360) * dRadius_2;
									dLatitude = dB + Math.Sin(dNextAngle * 2 * Math.PI / 360) * dRadius_2;
									ipCenterArcPoint = NTMForm.CreatePoint(ipApp, dLongtitude, dLatitude, bZAware);
							
									if(pNtmProps.AngleCollection[0] > pNtmProps.AngleCollection[1])
									{
										enumArcOrientation = esriArcOrientation.esriArcCounterClockwise;
									}
									else
									{
										enumArcOrientation = esriArcOrientation.esriArcClockwise;
									}
									ipCircularArc.PutCoords(ipOriginPt, ipEndPoint, ipCenterArcPoint, enumArcOrientation);
								}
								else
								{
									ipCircularArc.PutCoords(ipOriginPt, ipEndPoint, ipEndPoint, esriArcOrientation.esriArcCounterClockwise);
								}

								ipSegmentCollection.AddSegment((ISegment)ipCircularArc, ref oMissing, ref oMissing);

								if(pNtmProps.AngleCollectionCount > 1)
								{
									ipLine = (ILine)(((IObjectFactory)ipApp).Create(typeof(LineClass).GUID.ToString("B")));

									// The return line goes back to the centre on the first radius,
									// and on later radii to the previous radius at the next angle.
									if(nCounter == 0)
									{
										dLongtitude = dX;
										dLatitude = dB;
									}
									else
									{
										dLongtitude = dX + Math.Cos(dNextAngle * 2 * Math.PI / 360) * dPriorRadius;
										dLatitude = dB + Math.Sin(dNextAngle * 2 * Math.PI / 360) * dPriorRadius;
									}
									
									IPoint ipSecOrigin = NTMForm.CreatePoint(ipApp, dLongtitude, dLatitude, bZAware);
									ipLine.PutCoords(ipCenterArcPoint, ipSecOrigin);
									ipSegmentCollection.AddSegment((ISegment)ipLine, ref oMissing, ref oMissing);

									if(nCounter > 1)
									{
										ipCircularArc = (ICircularArc)(((IObjectFactory)ipApp).Create(typeof(CircularArcClass).GUID.ToString("B")));
										if(enumArcOrientation == esriArcOrientation.esriArcClockwise)
										{
											enumArcOrientation = esriArcOrientation.esriArcCounterClockwise;
										}
										else
										{
											enumArcOrientation = esriArcOrientation.esriArcClockwise;
										}
										ipCircularArc.PutCoords(ipOriginPt, ipEndPoint, ipCenterArcPoint, enumArcOrientation);
										ipSegmentCollection.AddSegment((ISegment)ipCircularArc, ref oMissing, ref oMissing);
									}
								}
							
								IPolygon ipPolygon = (IPolygon)NTMForm.CreatePolygonFromPolyline((IPolyline)ipPointCollection, ipApp);
								IPolyline ipSimpGeom = (IPolyline)ipPointCollection;
								ipSimpGeom.Generalize(ipSimpGeom.Length / 5000);
								IGeometry ipGeom = ipPolygon as IGeometry;
								ipGeom.SpatialReference = ipProjectedCoordinateSystem;
								ipGeom.Project(ipNTMSpatialReference);

								if(!NTMForm.AddFeature(ipEditor, ipMxDoc, ipTargetFeatureClass, ipGeom, ipLayer,
									pNtmProps, false, bZAware))
								{
									return false;
								}

								// The same running union of envelopes as in the polyline sector
								// case.
								if(null == ipTotalEnvelope)
								{
									ipTotalEnvelope = (IEnvelope)(((IObjectFactory)ipApp).Create(typeof(EnvelopeClass).GUID.ToString("B")));

									ipTotalEnvelope.XMax = ipGeom.Envelope.XMax;
									ipTotalEnvelope.XMin = ipGeom.Envelope.XMin;
									ipTotalEnvelope.YMax = ipGeom.Envelope.YMax;
									ipTotalEnvelope.YMin = ipGeom.Envelope.YMin;
								}
								else
								{
									if(ipTotalEnvelope.XMax < ipGeom.Envelope.XMax)
									{
										ipTotalEnvelope.XMax = ipGeom.Envelope.XMax;
									}
									if(ipTotalEnvelope.XMin > ipGeom.Envelope.XMin)
									{
										ipTotalEnvelope.XMin = ipGeom.Envelope.XMin;
									}
									if(ipTotalEnvelope.YMax < ipGeom.Envelope.YMax)
									{
										ipTotalEnvelope.YMax = ipGeom.Envelope.YMax;
									}
									if(ipTotalEnvelope.YMin > ipGeom.Envelope.YMin)
									{
										ipTotalEnvelope.YMin = ipGeom.Envelope.YMin;
									}
								}
							}
						}
						ipTotalEnvelope.Expand(1.2, 1.2, true);
						ipMxDoc.ActivatedView.Extent = ipTotalEnvelope;
						ipMxDoc.ActivatedView.Refresh();
						break;
					}
					else if(1 == pNtmProps.CoordCollectionCount && 0 == pNtmProps.AngleCollectionCount &&
						-1 == pNtmProps.Distance && -1 == pNtmProps.Width && 1 == pNtmProps.RadiusCollectionCount)
					{
						// Transform the radius in M based on the unit
						double dRadius_3 = pNtmProps.RadiusCollection[0];
						// The circle is built as a polyline by CreateCircularArc, closed into a
						// polygon, and generalized by a 5000th of its length before being
						// projected back.
						pNtmProps.CoordItem(0, out dLatitude, out dLongtitude);
						IPoint ipTestPoint = NTMForm.CreatePoint(ipApp, dLongtitude, dLatitude, bZAware);
						ipTestPoint.SpatialReference = ipNTMSpatialReference;
						ipTestPoint.Project(ipProjectedCoordinateSystem);

						IPointCollection ipPointCollection = (IPointCollection)CreateCircularArc(ipApp, ipTestPoint, dRadius_3, pNtmProps.RadiusUnit);
						IPolygon ipPolygon = (IPolygon)NTMForm.CreatePolygonFromPolyline((IPolyline)ipPointCollection, ipApp);
						((IPolycurve)ipPolygon).Generalize(((IPolycurve)ipPolygon).Length/5000);
						IGeometry ipGeom = ipPolygon as IGeometry;
						ipGeom.SpatialReference = ipProjectedCoordinateSystem;
						ipGeom.Project(ipNTMSpatialReference);

						NTMForm.AddFeature(ipEditor, ipMxDoc, ipTargetFeatureClass, ipGeom, ipLayer, pNtmProps, 
							true, bZAware);
						break;
					}
					else if(1 == pNtmProps.CoordCollectionCount && 1 == pNtmProps.AngleCollectionCount &&
						-1 < pNtmProps.Distance && -1 < pNtmProps.Width && 0 == pNtmProps.RadiusCollectionCount)
					{
						// The polygon corridor is centred on the vessel coordinate. With the
						// polyline trace's values (origin (0, 0), angle 0, distance 100, width
						// 20), it steps back half the distance to (-50, 0) and gives corners (-50,
						// 10), (-50, -10), (50, -10) and (50, 10).
						IPointCollection ipPointCollection = (IPointCollection)(((IObjectFactory)ipApp).Create(typeof(PolylineClass).GUID.ToString("B")));

						pNtmProps.CoordItem(0, out dB, out dX);
						//Vessel Coord
						IPoint ipPointOne = NTMForm.CreatePoint(ipApp, dX, dB, bZAware);
						ipPointOne.SpatialReference = ipNTMSpatialReference;
						ipPointOne.Project(ipProjectedCoordinateSystem);
						dX = ipPointOne.X;
						dB = ipPointOne.Y;
						// Relative Bearing
						double dBearing1RadDeg = pNtmProps.TransformAngle(pNtmProps.AngleCollection[0], 270);
						double ipOBLongtitude = dX - Math.Cos(dBearing1RadDeg * 2 * Math.PI / 360) * 
							pNtmProps.Distance/2;
						double dOBLatitude = dB - Math.Sin(dBearing1RadDeg * 2 * Math.PI / 360) * 
							pNtmProps.Distance/2;
						// Third Point
						double dPA_Long = ipOBLongtitude + Math.Cos((dBearing1RadDeg+90) * 2 * Math.PI / 360) * 
							pNtmProps.Width/2;
						double dPA_Lat = dOBLatitude + Math.Sin((dBearing1RadDeg+90) * 2 * Math.PI / 360) * 
							pNtmProps.Width/2;
						IPoint ipPA = NTMForm.CreatePoint(ipApp, dPA_Long, dPA_Lat, bZAware);
						// Fourth Point
						double dPBLong = ipOBLongtitude - Math.Cos((dBearing1RadDeg+90) * 2 * Math.PI / 360) * 
							pNtmProps.Width/2;
						double dPB_Lat = dOBLatitude - Math.Sin((dBearing1RadDeg+90) * 2 * Math.PI / 360) * 
							pNtmProps.Width/2;
						IPoint ipPB = NTMForm.CreatePoint(ipApp, dPBLong, dPB_Lat, bZAware);
						// Fifth Point
						double pQB_Long = dPBLong + Math.Cos(dBearing1RadDeg*2 * Math.PI / 360) * 
							pNtmProps.Distance;
						double dQB_Lat = dPB_Lat + Math.Sin(dBearing1RadDeg*2 * Math.PI / 360) * 
							pNtmProps.Distance;
						IPoint ipQB = NTMForm.CreatePoint(ipApp, pQB_Long, dQB_Lat, bZAware);
						// Sixth Point
						double dQA_Long = dPA_Long + Math.Cos(dBearing1RadDeg*2 * Math.PI / 360) * 
							pNtmProps.Distance;
						double dQA_Lat = dPA_Lat + Math.Sin(dBearing1RadDeg*2 * Math.PI / 360) * 
							pNtmProps.Distance;
						IPoint ipQA = NTMForm.CreatePoint(ipApp, dQA_Long, dQA_Lat, bZAware);
						ipPointCollection.AddPoint(ipPA, ref oMissing, ref oMissing);
						ipPointCollection.AddPoint(ipPB, ref oMissing, ref oMissing);
						ipPointCollection.AddPoint(ipQB, ref oMissing, ref oMissing);
						ipPointCollection.AddPoint(ipQA, ref oMissing, ref oMissing);
						IPolygon ipPolygon = (IPolygon)NTMForm.CreatePolygonFromPolyline((IPolyline)ipPointCollection, ipApp);
						IGeometry ipGeom = ipPolygon as IGeometry;
						ipGeom.SpatialReference = ipProjectedCoordinateSystem;
						ipGeom.Project(ipNTMSpatialReference);
						NTMForm.AddFeature(ipEditor, ipMxDoc, ipTargetFeatureClass, ipGeom, ipLayer, pNtmProps, true, bZAware);
						break;
					}
					else if(2 == pNtmProps.CoordCollectionCount && 0 == pNtmProps.AngleCollectionCount &&
						-1 == pNtmProps.Distance && -1 < pNtmProps.Width && 0 == pNtmProps.RadiusCollectionCount)
					{
						// Two coordinates and a width give the same rectangle as the polyline
						// case, closed into a polygon.
						IPointCollection ipPointCollection = (IPointCollection)(((IObjectFactory)ipApp).Create(typeof(PolylineClass).GUID.ToString("B")));
						double dLongtitude_2, dLatitude_2;
						pNtmProps.CoordItem(0, out dLatitude, out dLongtitude);
					
						IPoint ipPointOne = NTMForm.CreatePoint(ipApp, dLongtitude, dLatitude, bZAware);
						ipPointOne.SpatialReference = ipNTMSpatialReference;
						ipPointOne.Project(ipProjectedCoordinateSystem);
						dLongtitude = ipPointOne.X;
						dLatitude = ipPointOne.Y;
						pNtmProps.CoordItem(1, out dLatitude_2, out dLongtitude_2);
					
						IPoint ipPointTwo = NTMForm.CreatePoint(ipApp, dLongtitude_2, dLatitude_2, bZAware);
						ipPointTwo.SpatialReference = ipNTMSpatialReference;
						ipPointTwo.Project(ipProjectedCoordinateSystem);
						dLongtitude_2 = ipPointTwo.X;
						dLatitude_2 = ipPointTwo.Y;
					
						double dXY_Distance = Math.Sqrt(Math.Pow(dLongtitude_2 - dLongtitude, 2) + 
							Math.Pow(dLatitude_2 - dLatitude, 2));
						double dSub_1 = pNtmProps.Width/2*(dLatitude_2-dLatitude)/dXY_Distance;
						double dSub_2 = pNtmProps.Width/2*(dLongtitude_2-dLongtitude)/dXY_Distance;
					
						IPoint ipCornerA = NTMForm.CreatePoint(ipApp, dLongtitude - dSub_1, dLatitude + dSub_2, bZAware);
						IPoint ipCornerB = NTMForm.CreatePoint(ipApp, dLongtitude + dSub_1, dLatitude - dSub_2, bZAware);
						IPoint ipCornerC = NTMForm.CreatePoint(ipApp, dLongtitude_2 + dSub_1, dLatitude_2 - dSub_2, bZAware);
						IPoint ipCornerD = NTMForm.CreatePoint(ipApp, dLongtitude_2 - dSub_1, dLatitude_2 + dSub_2, bZAware);
						ipPointCollection.AddPoint(ipCornerA, ref oMissing, ref oMissing);
						ipPointCollection.AddPoint(ipCornerB, ref oMissing, ref oMissing);
						ipPointCollection.AddPoint(ipCornerC, ref oMissing, ref oMissing);
						ipPointCollection.AddPoint(ipCornerD, ref oMissing, ref oMissing);
						IPolygon ipPolygon = (IPolygon)NTMForm.CreatePolygonFromPolyline((IPolyline)ipPointCollection, ipApp);
						IGeometry ipGeom = ipPolygon as IGeometry;
						ipGeom.SpatialReference = ipProjectedCoordinateSystem;
						ipGeom.Project(ipNTMSpatialReference);
						NTMForm.AddFeature(ipEditor, ipMxDoc, ipTargetFeatureClass, ipGeom, ipLayer, pNtmProps, 
							true, bZAware);
						break;
					}

					MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.UnableCreatePolygon,
						ESRI.Production.Nautical.Properties.Resources.NoticeToMariners);
					return false;
				}
				// Only point, polyline and polygon classes are handled. The message names the
				// class and its shape type through ConvertGeomDesc.
				default:
				{
					MessageBox.Show(ipTargetFeatureClass.AliasName + ESRI.Production.Nautical.Properties.Resources.UnsupportLayerType + 
						NTMForm.ConvertGeomDesc(ipTargetFeatureClass.ShapeType) + "\r\n" + 
						ESRI.Production.Nautical.Properties.Resources.SupportedGeomTypes, 
						ESRI.Production.Nautical.Properties.Resources.NoticeToMariners);
					return false;
				}

			}

			// The final redraw runs only when the layer is a feature layer.
			if(ipLayer is IFeatureLayer)
			{
				IActiveView ipActiveView = ipMxDoc.FocusMap as IActiveView;
				ipActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography | esriViewDrawPhase.esriViewGeoSelection, null, ipActiveView.Extent);
			}
			return true;
		}

		/// <summary>
		/// Marks each coordinate of the row with a marker graphic and zooms; it changes no
		/// features. If a graphic cannot be drawn, which happens when no map document is available,
		/// the method throws.
		/// </summary>
		private bool NTMDelete(NTMProperties pNtmProps, ILayer ipLayer)
		{
			double dLat, dLong;
			IApplication ipApp;
			IMxDocument ipMxDoc;
			for(int nCounter = 0; nCounter < pNtmProps.CoordCollectionCount; nCounter++)
			{
				pNtmProps.CoordItem(nCounter, out dLat, out dLong);
				IElement ipElement = new MarkerElementClass();
				
				ipApp = pNtmProps.Application;
				ipMxDoc = ipApp.Document as IMxDocument;
				if(false == NTMForm.CreateNTMGraphic(ipApp, dLong, dLat, ipElement, this))
				{
					throw new Exception("Unable to create NTM graphic");
				}
				DNCUtilities.ZoomToFeature(ipMxDoc, ipElement.Geometry);
			}
			return true;
		}

		/// <summary>
		/// Builds a full circle of the given radius about ipCenterPt, drawn clockwise, as a
		/// one-segment polyline. Unit names are matched ignoring case, and any unlisted name means
		/// nautical miles. The radius is converted to metres, so 2 with "kilometers" gives 2000 and
		/// 1 with "feet" gives 0.3048. A null unit string throws.
		/// </summary>
		private static IPolyline CreateCircularArc(IApplication ipApp, IPoint ipCenterPt, double dRadius, 
			string strRadiusUnit)
		{
			if(null == ipCenterPt && 0 == dRadius)
			{
				return null;
			}
			IConstructCircularArc ipConstructCircularArc = (IConstructCircularArc)(((IObjectFactory)ipApp).Create(
				typeof(CircularArcClass).GUID.ToString("B")));
			IUnitConverter ipUnitConverter = (IUnitConverter)(((IObjectFactory)ipApp).Create(typeof(UnitConverterClass).GUID.ToString("B")));
			esriUnits enumUnit = esriUnits.esriNauticalMiles;
			if(strRadiusUnit.ToLower() == "inches")
			{
				enumUnit = esriUnits.esriInches;
			}
			else if(strRadiusUnit.ToLower() == "feet")
			{
				enumUnit = esriUnits.esriFeet;
			}
			else if(strRadiusUnit.ToLower() == "yards")
			{
				enumUnit = esriUnits.esriYards;
			}
			else if(strRadiusUnit.ToLower() == "miles")
			{
				enumUnit = esriUnits.esriMiles;
			}
			else if(strRadiusUnit.ToLower() == "meters")
			{
				enumUnit = esriUnits.esriMeters;
			}
			else if(strRadiusUnit.ToLower() == "kilometers")
			{
				enumUnit = esriUnits.esriKilometers;
			}
			else if(strRadiusUnit.ToLower() == "nautical miles")
			{
				enumUnit = esriUnits.esriNauticalMiles;
			}
			double dRadiusM = ipUnitConverter.ConvertUnits(dRadius, enumUnit, esriUnits.esriMeters);

			ipConstructCircularArc.ConstructCircle(ipCenterPt, dRadiusM, false);

			IPolyline ipPolyLine = (IPolyline)(((IObjectFactory)ipApp).Create(typeof(PolylineClass).GUID.ToString("B")));
			object oMissing = Type.Missing;
			((ISegmentCollection)ipPolyLine).AddSegment((ISegment)(ipConstructCircularArc), ref oMissing, ref oMissing);
			return ipPolyLine;

		}
		/// <summary>
		/// Maps a geometry type to its resource text for messages. Unlisted types give the unknown
		/// text.
		/// </summary>
		private static string ConvertGeomDesc(esriGeometryType geomType)
		{
			string sReturnType = "";
			switch(geomType)
			{
				case (esriGeometryType.esriGeometryNull) :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrNull;
					break;

				case esriGeometryType.esriGeometryPoint :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrPoint;
					break;

				case esriGeometryType.esriGeometryMultipoint :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrMultipoint;
					break;

				case esriGeometryType.esriGeometryLine :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrLine;
					break;

				case esriGeometryType.esriGeometryCircularArc :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrCircularArc;
					break;

				case esriGeometryType.esriGeometryEllipticArc :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrEllipticArc;
					break;

				case esriGeometryType.esriGeometryBezier3Curve :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrBezierCurve;
					break;

				case esriGeometryType.esriGeometryPath :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrPath;
					break;

				case esriGeometryType.esriGeometryPolyline :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrPolyline;
					break;

				case esriGeometryType.esriGeometryRing :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrRing;
					break;

				case esriGeometryType.esriGeometryPolygon :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrPolygon;
					break;

				case esriGeometryType.esriGeometryEnvelope :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrEnvelope;
					break;

				case esriGeometryType.esriGeometryAny :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrAnyValidGeometry;
					break;

				case esriGeometryType.esriGeometryBag :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrGeometryBag;
					break;

				case esriGeometryType.esriGeometryMultiPatch :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrMultiPatch;
					break;

				case esriGeometryType.esriGeometryTriangleStrip :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrTriangleStrip;
					break;

				case esriGeometryType.esriGeometryTriangleFan :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrTriangleFan;
					break;

				case esriGeometryType.esriGeometryRay :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrRay;
					break;

				default :
					sReturnType = ESRI.Production.Nautical.Properties.Resources.GeomDescrUnknown;
					break;
			}
			return sReturnType;
		}

		/// <summary>
		/// Draws a red X marker of size 10 at (dX, dY) in the focus map's graphics container and
		/// redraws. The marker is named "NTM Graphic Element" so that DeleteNTMGraphics can find
		/// it. It also enables the form's delete button. The coordinates are used as given, with no
		/// spatial reference. Returns false only when there is no map document.
		/// </summary>
		private static bool CreateNTMGraphic(IApplication ipApp, double dX, double dY, 
			ESRI.ArcGIS.Carto.IElement ipOutElement, NTMForm pForm)
		{
			IMxDocument ipMxDoc = null;
			if(null != ipApp)
			{
				ipMxDoc = ipApp.Document as IMxDocument;
			}
			if(null == ipMxDoc)
			{
				return false;
			}
			IGraphicsContainer ipGraphicsContainer = 
				ipMxDoc.FocusMap as IGraphicsContainer;

			IPoint ipPoint = (IPoint)(((IObjectFactory)ipApp).Create(typeof(PointClass).GUID.ToString("B")));
			ipPoint.PutCoords(dX, dY);

			IRgbColor ipRgbColor = 
				(IRgbColor)(((IObjectFactory)ipApp).Create(typeof(RgbColorClass).GUID.ToString("B")));
			ipRgbColor.Blue = 0;
			ipRgbColor.Red = 255;
			ipRgbColor.Green = 0;
			
			ISimpleMarkerSymbol ipSimpleMarkerSymbol = (ISimpleMarkerSymbol)(((IObjectFactory)ipApp).Create(
				typeof(SimpleMarkerSymbolClass).GUID.ToString("B")));
			ipSimpleMarkerSymbol.Angle = 0;
			ipSimpleMarkerSymbol.Color = ipRgbColor;
			ipSimpleMarkerSymbol.Size = 10;
			ipSimpleMarkerSymbol.Outline = true;
			ipSimpleMarkerSymbol.OutlineSize = 1;
			ipSimpleMarkerSymbol.OutlineColor = ipRgbColor;
			ipSimpleMarkerSymbol.Style = esriSimpleMarkerStyle.esriSMSX;

			IMarkerElement ipMarkerElement = (IMarkerElement)(((IObjectFactory)ipApp).Create(typeof(MarkerElementClass).GUID.ToString("B")));
			ipMarkerElement.Symbol = ipSimpleMarkerSymbol;
			IElement ipElement = (IElement)ipMarkerElement;
			ipElement.Geometry = (IGeometry)ipPoint;
			((IElementProperties)ipElement).Name = "NTM Graphic Element";
			ipGraphicsContainer.AddElement(ipElement, 0);
			ipMxDoc.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography | esriViewDrawPhase.esriViewGeoSelection, null, ipMxDoc.ActiveView.Extent);

			if(null != ipOutElement)
			{
				ipOutElement = ipElement;
			}
			if(pForm != null)
			{
				pForm.m_btnDeleteNTMGraphic.Enabled = true;
			}
			return true;
		}

		/// <summary>
		/// Zooms to the first coordinate and marks it with a graphic, without touching features or
		/// the edit session. The zoom area is a buffer of 100 times the pixel search tolerance
		/// converted to map units: 3 pixels at 10 map units per pixel give a radius of 3000.
		/// </summary>
		public static bool NTMLocate(NTMProperties pNtmProps, NTMForm pForm)
		{
			if(0  >= pNtmProps.CoordCollectionCount)
			{
				MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.CoordinatesNotCorrect);
				return false;
			}
			IApplication ipApp = pNtmProps.Application;
			IMxDocument ipMxDoc = ipApp.Document as IMxDocument;
			ipMxDoc.FocusMap.ClearSelection();

			double dLat, dLong;
			pNtmProps.CoordItem(0, out dLat, out dLong);

			// Do this so the search radius is relative to the view, not page.
			tagPOINT tagPoint;
			tagPoint = new tagPOINT();
			WKSPoint wksPoint;
			wksPoint = new WKSPoint();
			tagPoint.x = pNtmProps.MxDocument.SearchTolerancePixels;
			tagPoint.y = tagPoint.x;
			pNtmProps.MxDocument.ActiveView.ScreenDisplay.DisplayTransformation.TransformCoords(
				ref wksPoint, ref tagPoint, 1, (int)(esriDisplayTransformationEnum.esriTransformSize | esriDisplayTransformationEnum.esriTransformToMap));
			double dSearchRadius = wksPoint.X * 100;

			PointClass ipPoint = new PointClass();
			ipPoint.PutCoords(dLong,dLat);

			IGeometry ipGeom = ((ITopologicalOperator)ipPoint).Buffer(dSearchRadius);

			DNCUtilities.ZoomToFeature(ipMxDoc, ipGeom);

			ipMxDoc.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography | esriViewDrawPhase.esriViewGeoSelection, null, ipMxDoc.ActiveView.Extent);

			NTMForm.CreateNTMGraphic(ipApp, dLong, dLat, null, pForm);
			return true;
		}

		/// <summary>
		/// Selects a target-layer feature near the first coordinate, zooms to it, and then marks
		/// the coordinate with a graphic. Unlike NTMRelocate, it takes the first feature in cursor
		/// order that lies closer than the document's search tolerance, not the nearest one. The
		/// tolerance is used directly as the buffer radius.
		/// </summary>
		public static bool NTMSelect(NTMProperties pNtmProps, ILayer ipLayer, NTMForm pForm)
		{
			if(0  >= pNtmProps.CoordCollectionCount)
			{
				System.Windows.Forms.MessageBox.Show("Fields: Coordinates Not Populated Correctly, Exiting");
				return false;
			}

			IFeatureCursor ipFeatureCursor = null;
			IFeature ipFeature = null;
			try
			{
				IApplication ipApp = pNtmProps.Application;
				IMxDocument ipMxDoc = ipApp.Document as IMxDocument;
				ipMxDoc.FocusMap.ClearSelection();

				IFeatureClass ipFeatureClass = NTMForm.SetTargetFeatureClass(ipMxDoc, pNtmProps.DestinationFeatureClass);
				if(null == ipFeatureClass)
				{
					return false;
				}

				double dLat;
				double dLong;
				pNtmProps.CoordItem(0, out dLat, out dLong);
				// A coordinate of exactly (0, 0) is taken to mean that no row is selected.
				if(dLat == 0 && dLong == 0)
				{
					MessageBox.Show("No NTM record selected");
					return false;
				}

				double dSearchRadius = ipMxDoc.SearchTolerance;

				IPoint ipPoint = (IPoint)(((IObjectFactory)ipApp).Create(
					typeof(PointClass).GUID.ToString("B")));
				ipPoint.PutCoords(dLong, dLat);

				IGeometry ipGeom = ((ITopologicalOperator)ipPoint).Buffer(dSearchRadius);

				ISpatialFilter ipSpatialFilter = (ISpatialFilter)((IObjectFactory)ipApp).Create(typeof(SpatialFilterClass).GUID.ToString("B"));
				ipSpatialFilter.Geometry = ipGeom;
				ipSpatialFilter.SpatialRel= esriSpatialRelEnum.esriSpatialRelIntersects;

				IFeature ipOriginalNTMFeature = null;
				ipFeatureCursor = ipFeatureClass.Search(ipSpatialFilter, false);
				ipFeature = ipFeatureCursor != null ? ipFeatureCursor.NextFeature() : null;
				
				while(null != ipFeature)
				{
					IProximityOperator ipPO_GeometryFeature = ipFeature.ShapeCopy as IProximityOperator;
					IPoint ipTestPoint = ipPO_GeometryFeature.ReturnNearestPoint(ipPoint, esriSegmentExtension.esriNoExtension);

					IProximityOperator ipPO_TestCoordinate = (IProximityOperator)ipPoint;
					if(ipPO_TestCoordinate.ReturnDistance(ipTestPoint) < dSearchRadius)
					{
						dSearchRadius = ipPO_TestCoordinate.ReturnDistance(ipTestPoint);
						ipOriginalNTMFeature = ipFeature;
						break;
					}
					ipFeature = ipFeatureCursor.NextFeature();
				}

				string sMessage;
				if(null == ipOriginalNTMFeature)
				{
					// The radius is printed with more decimals the smaller it is: 0.0005 prints as
					// 0.000500, 0.05 as 0.0500 and 2.5 as 2.500.
					if(dSearchRadius < 0.001)
					{
						sMessage = dSearchRadius.ToString("0.000000");
					}
					else if(dSearchRadius < 0.1)
					{
						sMessage = dSearchRadius.ToString("0.0000");
					}
					else
					{
						sMessage = dSearchRadius.ToString("0.000");
					}
					if(pForm != null)
					{
						MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.NoFeaturesFound + " " + 
							sMessage + " " + ESRI.Production.Nautical.Properties.Resources.MapUnits + " " + pNtmProps.DestinationFeatureClass);
					}
					DNCUtilities.ZoomToFeature(ipMxDoc, ipPoint);
				}
				else
				{
					// Refresh the selection
					ipMxDoc.FocusMap.SelectFeature(ipLayer, ipOriginalNTMFeature);
					DNCUtilities.ZoomToFeature(ipMxDoc, ipOriginalNTMFeature.ShapeCopy);

					UIDClass ipUID = new UIDClass();
					ipUID.Value = "{78FFF793-98B4-11D1-873B-0000F8751720}";
					// After selecting, it invokes the command with the fixed UID, the same command
					// the select check box runs.
					DNCUtilities.CallArcMapButton(ipUID, (IDocument)pNtmProps.MxDocument);
				}

				IActiveView ipActiveView = ipMxDoc.ActiveView;
				ipActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography | esriViewDrawPhase.esriViewGeoSelection, ((IMxApplication)ipApp).SelectionEnvironment, ipActiveView.Extent);

				NTMForm.CreateNTMGraphic(ipApp, dLong, dLat, null, pForm);
			}
			finally
			{
				if(null != ipFeature)
				{
					Marshal.ReleaseComObject(ipFeature);
				}
				if(null != ipFeatureCursor)
				{
					Marshal.ReleaseComObject(ipFeatureCursor);
				}
			}
			return true;
		}

		/// <summary>
		/// Gathers the selected row into an NTMProperties object and runs the requested action on
		/// it. The edit-session, layer and coordinate checks come first, and each failure returns
		/// false after a message. A successful add, delete or relocate marks the grid as changed.
		/// </summary>
		private bool NTMTask(NTMAction pNtmAction)
		{
			if(NTMAction.NTM_NO_ACTION == pNtmAction)
			{
				return false;
			}

			PLTSUtilsClass ipPLTSUtils = new PLTSUtilsClass();
			NTMProperties ipNtmProps = new NTMProperties();
			
			ipNtmProps.Application = m_ipApp;
			ipNtmProps.MxDocument = (IMxDocument)m_ipApp.Document;
			
			UIDClass ipUID = new UIDClass();
			ipUID.Value = "{F8842F20-BB23-11D0-802B-0000F8037368}";
			ipNtmProps.Editor = m_ipApp.FindExtensionByCLSID(ipUID) as IEditor;

			// Only the first selected row is used. With no row selected, the action quietly does
			// nothing.
			int nSelRowNum = m_gridView.SelectedRows.Count > 0 ? m_gridView.SelectedRows[0].Index : -1;
			if(-1 == nSelRowNum)
			{
				return false;
			}

			// We need to specifically check this and end the operation.
			switch(pNtmAction)
			{
				// Delete and select skip the edit-session check, and the default branch lets
				// locate through. So only add, relocate and any other code need an active edit
				// session.
				case NTMForm.NTMAction.NTM_DELETE:
				case NTMForm.NTMAction.NTM_SELECT:
					break;

				default:
				{
					if(pNtmAction != NTMForm.NTMAction.NTM_LOCATE && ipNtmProps.Editor.EditState == esriEditState.esriStateNotEditing)
					{
						MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.EditSessionNeeded,
							ESRI.Production.Nautical.Properties.Resources.NoticeToMariners); 
						return false;
					}
				}
				break;
			}

			ILayer ipSelectedLayer = null;
			// Locate needs no layer. For the other actions, an empty layer name leaves
			// ipSelectedLayer null, while a name not found in the map stops with a message.
			if(pNtmAction != NTMForm.NTMAction.NTM_LOCATE && !string.IsNullOrEmpty(m_strLayerName))
			{
				ipSelectedLayer = ipPLTSUtils.Map_GetLayerFromName(ipNtmProps.MxDocument.FocusMap, m_strLayerName, false);
				if(null == ipSelectedLayer)
				{
					MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.LayerFailed,
						ESRI.Production.Nautical.Properties.Resources.NoticeToMariners); 
					return false;
				}
			}
			string sColumnAction = string.Empty;
			if(m_iColumnIDAction >= 0)
			{
				sColumnAction = GridUtilitiesClass.StringValue(m_gridView[m_iColumnIDAction, nSelRowNum]);
			}

			// The XY text is both stored as is and parsed into coordinates. VerifyCoordinates
			// below then checks its format.
			if(m_iColumnIDXY >= 0 &&
				!string.IsNullOrEmpty(GridUtilitiesClass.StringValue(m_gridView[m_iColumnIDXY, nSelRowNum])))
			{
				ipNtmProps.XY = GridUtilitiesClass.StringValue(m_gridView[m_iColumnIDXY, nSelRowNum]);
				ipNtmProps.SetCoordinates(GridUtilitiesClass.StringValue(m_gridView[m_iColumnIDXY, nSelRowNum]));
				
			}

			// Every action, locate included, needs a well-formed XY cell.
			if(!VerifyCoordinates(GridUtilitiesClass.StringValue(m_gridView[m_iColumnIDXY, nSelRowNum])))
			{
				MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.CoordsIsNotCorrect,
					ESRI.Production.Nautical.Properties.Resources.NoticeToMariners);
				return false;
			}

			if(m_iColumnIDAngle >= 0 &&
				!string.IsNullOrEmpty(GridUtilitiesClass.StringValue(m_gridView[m_iColumnIDAngle, nSelRowNum])))
			{
				ipNtmProps.SetAngles(GridUtilitiesClass.StringValue(m_gridView[m_iColumnIDAngle, nSelRowNum]));
			}

            double tryParse;
			// An index above 0 means the field exists, since column 0 is the reference column.
			// Distance and Width fall back to -1 when the field is absent or unparsable, and
			// NTMAdd reads -1 as not given; "12.5" gives 12.5, while "n/a" gives -1.
			if(m_iColumnIDDistance > 0)
			{
				ipNtmProps.Distance = double.TryParse(GridUtilitiesClass.StringValue(m_gridView[m_iColumnIDDistance, nSelRowNum]), out tryParse) ? 
                    tryParse : -1;
			}
			else
			{
                ipNtmProps.Distance = -1;
			}

			if(m_iColumnIDRadius > 0 && 
				!string.IsNullOrEmpty(GridUtilitiesClass.StringValue(m_gridView[m_iColumnIDRadius, nSelRowNum])))
			{
				ipNtmProps.SetRadius(GridUtilitiesClass.StringValue(m_gridView[m_iColumnIDRadius, nSelRowNum]));
			}

			if(m_iColumnIDWidth > 0)
			{
                ipNtmProps.Width = double.TryParse(GridUtilitiesClass.StringValue(m_gridView[m_iColumnIDWidth, nSelRowNum]), out tryParse) ? tryParse : -1;
			}
			else
			{
				ipNtmProps.Width = -1;
			}

			// RadiusUnit keeps its default when the file has no unit column.
			if(m_iColumnIDRadiusUnit > 0)
			{
				ipNtmProps.RadiusUnit = GridUtilitiesClass.StringValue(m_gridView[m_iColumnIDRadiusUnit, nSelRowNum]);
			}

			switch(pNtmAction)
			{
			case NTMForm.NTMAction.NTM_ADD:
				// Add asks the user to choose among the layer's subtypes, and -1, meaning nothing
				// was chosen, cancels. The other actions pass false, which gives the single
				// default entry and code 0 when the layer is found.
				long lSubtypeAdd = GetSubtypeValueFromUser(true);
				if(-1 == lSubtypeAdd)
				{
					return false;
				}
				ipNtmProps.DestinationFeatureSubtype = lSubtypeAdd;
				ipNtmProps.DestinationFeatureClass = m_strLayerName;
				if(!NTMAdd(ipNtmProps, ipSelectedLayer))
				{
					return false;
				}
				break;

			case NTMForm.NTMAction.NTM_DELETE:
                ipNtmProps.DestinationFeatureSubtype = GetSubtypeValueFromUser(false);
				ipNtmProps.DestinationFeatureClass = m_strLayerName;
				if(!NTMDelete(ipNtmProps, ipSelectedLayer))
				{
					return false;
				}
				break;

			case NTMForm.NTMAction.NTM_RELOCATE:
				ipNtmProps.DestinationFeatureSubtype = GetSubtypeValueFromUser(false);
				ipNtmProps.DestinationFeatureClass = m_strLayerName;
				if(!NTMRelocate(ipNtmProps, ipSelectedLayer, null, this))
				{
					return false;
				}
				break;

			case NTMForm.NTMAction.NTM_SELECT:
				ipNtmProps.DestinationFeatureSubtype = GetSubtypeValueFromUser(false);
				ipNtmProps.DestinationFeatureClass = m_strLayerName;
				if(!NTMSelect(ipNtmProps, ipSelectedLayer, this))
				{
					return false;
				}
				break;

			case NTMForm.NTMAction.NTM_LOCATE:
				if(!NTMLocate(ipNtmProps, this))
				{
					return false;
				}
				break;

			// Codes not listed above, such as NTM_VERIFY, only produce a message that includes the
			// row's action text, and NTMTask still returns true.
			default:
				MessageBox.Show(sColumnAction + ESRI.Production.Nautical.Properties.Resources.UnknownAction,
					ESRI.Production.Nautical.Properties.Resources.NoticeToMariners);
				break;
			}

			if(pNtmAction == NTMAction.NTM_ADD || pNtmAction == NTMAction.NTM_DELETE ||
				pNtmAction == NTMAction.NTM_RELOCATE)
			{
				m_bChangedSinceLastSave = true;
			}
			return true;
		}

		/// <summary>
		/// Checks the format of the XY text without parsing any numbers. It expects one or more
		/// pairs split by ';' and separated by '|', with four space-separated tokens on each side
		/// of the ';'. "1 2 3 4;5 6 7 8|9 10 11 12;13 14 15 16" passes; a trailing '|' or a side
		/// with three tokens fails. A null string throws.
		/// </summary>
		public static bool VerifyCoordinates(string sCoords)
		{
			string sCopyOfCoords = sCoords;
			string sTemp;

			bool bDone = false;
			int nIPipe = sCoords.IndexOf('|');
			string sLongitude, sLatitude;
			int nISemic;
			if(nIPipe != -1)
			{
				while(!bDone)
				{
					sTemp = sCopyOfCoords.Substring(0, nIPipe);
					sCopyOfCoords = sCopyOfCoords.Substring(nIPipe + 1);
					nISemic = sTemp.IndexOf(';');
					if(nISemic == -1)
					{
						return false;
					}
					sLongitude = sTemp.Substring(0, nISemic);
					sLatitude = sTemp.Substring(nISemic + 1);
					if(string.IsNullOrEmpty(sLongitude) || string.IsNullOrEmpty(sLatitude) ||
						sLongitude.Split(' ').Length != 4 || sLatitude.Split(' ').Length != 4)
					{
						return false;
					}
					nIPipe = sCopyOfCoords.IndexOf('|');
					if(nIPipe == -1)
					{
						nISemic = sCopyOfCoords.IndexOf(';');
						if(nISemic == -1)
						{
							return false;
						}
						sLongitude = sCopyOfCoords.Substring(0, nISemic);
						sLatitude = sCopyOfCoords.Substring(nISemic + 1);
						if(string.IsNullOrEmpty(sLongitude) || string.IsNullOrEmpty(sLatitude) ||
							sLongitude.Split(' ').Length != 4 || sLatitude.Split(' ').Length != 4)
						{
							return false;
						}
						bDone = true;
					}
				}
			}
			else
			{
				sTemp = sCoords;
				nISemic = sTemp.IndexOf(';');
				if(nISemic == -1)
				{
					return false;
				}
				sLongitude = sTemp.Substring(0, nISemic);
				sLatitude = sTemp.Substring(nISemic + 1);
				if(string.IsNullOrEmpty(sLongitude) || string.IsNullOrEmpty(sLatitude) ||
					sLongitude.Split(' ').Length != 4 || sLatitude.Split(' ').Length != 4)
				{
					return false;
				}
			}
			return true;
		}

        /// <summary>
        /// Returns a subtype code taken from entries shaped "Layer [code:name]". With the target
        /// class found, it lists the class's subtypes with two-digit codes when bInclSubtypes is
        /// set, and otherwise a single "[0:Default]" entry. Without the class, it lists each
        /// feature layer that is not annotation in the same way. A single entry is taken without
        /// asking; several open the subtype dialog.
        /// </summary>
        private long GetSubtypeValueFromUser(bool bInclSubtypes)
        {
            DestFClassSubtypeForm ipSubtypeForm = new DestFClassSubtypeForm();

            IFeatureLayer ipLayer = null;
            IFeatureClass ipFC = null;
            IEnumLayer ipEnumLayer = m_ipMxDoc.ActiveView.FocusMap.get_Layers(null, true);
            ipEnumLayer.Reset();
            ILayer ipTestLayer = ipEnumLayer.Next();
            while (null != ipTestLayer)
            {
                // Unlike the other lookups in this form, the target layer is matched here by
                // exact, case-sensitive name.
                if (ipTestLayer.Name == m_strLayerName)
                {
                    ipLayer = ipTestLayer as IFeatureLayer;
                    ipFC = ipLayer.FeatureClass;
                    break;
                }
                ipTestLayer = ipEnumLayer.Next();
            }
            int nCountValue;
            string sValueStr;
            ISubtypes ipSubtypes = null;
            if (null != ipFC)
            {
                // If the target is defined, then just list the subtypes available for this target
                if (!bInclSubtypes)
                {
                    ipSubtypeForm.cmbFeatureClassSubtype.Items.Add(m_strLayerName + " [0:Default]");
                }
                else
                {
                    ipSubtypes = ipFC as ISubtypes;
                    IEnumSubtype ipEnumSubtype = ipSubtypes.Subtypes;
                    ipEnumSubtype.Reset();
                    sValueStr = ipEnumSubtype.Next(out nCountValue);
                    while (!string.IsNullOrEmpty(sValueStr))
                    {
                        ipSubtypeForm.cmbFeatureClassSubtype.Items.Add(m_strLayerName + " [" + nCountValue.ToString("00") + 
                            ":" + ipSubtypes.get_SubtypeName(nCountValue) + "]");
                        sValueStr = ipEnumSubtype.Next(out nCountValue);
                    }
                }
            }

            // Otherwise we need to find all the target layers in the map
            else
            {
                ipEnumLayer = m_ipMxDoc.FocusMap.get_Layers(null, true);
                ipEnumLayer.Reset();
                ipTestLayer = ipEnumLayer.Next();
                while (null != ipTestLayer)
                {
                    ipLayer = ipTestLayer as IFeatureLayer;
                    if ((null != ipLayer) && (null != ipLayer.FeatureClass))
                    {
                        if (ipLayer.FeatureClass.FeatureType != esriFeatureType.esriFTAnnotation)
                        {
                            if (!bInclSubtypes)
                            {
                                ipSubtypeForm.cmbFeatureClassSubtype.Items.Add(ipLayer.Name + " [0:Default]");
                            }
                            else
                            {
                                ipFC = ipLayer.FeatureClass;
                                ipSubtypes = ipFC as ISubtypes;
                                IEnumSubtype ipEnumSubtype = ipSubtypes.Subtypes;
                                sValueStr = ipEnumSubtype.Next(out nCountValue);
                                while (!string.IsNullOrEmpty(sValueStr))
                                {
                                    ipSubtypeForm.cmbFeatureClassSubtype.Items.Add(ipLayer.Name + " [" +
                                        nCountValue.ToString("00") + ":" + ipSubtypes.get_SubtypeName(nCountValue) + "]");
                                    sValueStr = ipEnumSubtype.Next(out nCountValue);
                                }
                            }
                        }
                    }
                    ipTestLayer = ipEnumLayer.Next();
                }
            }

            string sReturnValue = "";
            if (ipSubtypeForm.cmbFeatureClassSubtype.Items.Count <= 0)
            {
                if (null != ipFC)
                {
                    return 0;
                }
                throw new Exception(ESRI.Production.Nautical.Properties.Resources.UnableLocateEditableLayers);
            }

            if (1 == ipSubtypeForm.cmbFeatureClassSubtype.Items.Count)
            {
                sReturnValue = ipSubtypeForm.cmbFeatureClassSubtype.Items[0].ToString();
            }
            else
            {
                ipSubtypeForm.ShowDialog();
                sReturnValue = ipSubtypeForm.DestinationCode;
            }
            // The code between " [" and ":" is parsed, so "Layer [03:Sub]" gives 3. An empty or
            // malformed choice gives -1, and an unparsable code gives 0. With no entries at all, a
            // found class gives 0 and a missing one throws.
            if (sReturnValue.Length == 0 || sReturnValue.IndexOf(" [") == -1 || sReturnValue.IndexOf(":") == -1)
            {
                return -1;
            }
            int nIIndex = sReturnValue.IndexOf(" [");
            long lReturn;
            if (long.TryParse(sReturnValue.Substring(nIIndex + 2, 
                sReturnValue.IndexOf(":") - nIIndex - 2),
                out lReturn))
            {
                return lReturn;
            }
            return 0;
        }

		/// <summary>
		/// Deletes the elements named "NTM Graphic Element", ignoring case, from the focus map's
		/// graphics container, then redraws. Returns the number deleted, -1 for a null document,
		/// and the count reached so far if an exception occurs after the walk has started.
		/// </summary>
		public static int DeleteNTMGraphics(IMxDocument ipMxDoc)
		{
			int nDeletedGraphicsCount = -1;
			if(null == ipMxDoc)
			{
				return nDeletedGraphicsCount;
			}
			try
			{
				IGraphicsContainer ipGraphicsContainer = ipMxDoc.FocusMap as IGraphicsContainer;
				ipGraphicsContainer.Reset();
				IElement ipElement = ipGraphicsContainer.Next();
				nDeletedGraphicsCount = 0;
				while(null != ipElement)
				{
					if(((IElementProperties)ipElement).Name.ToUpper() == "NTM GRAPHIC ELEMENT")
					{
						nDeletedGraphicsCount++;
						ipGraphicsContainer.DeleteElement(ipElement);
					}
					ipElement = ipGraphicsContainer.Next();
				}
				((IActiveView)ipMxDoc.FocusMap).PartialRefresh(esriViewDrawPhase.esriViewGeography | esriViewDrawPhase.esriViewGeoSelection, 
					null, ipMxDoc.ActiveView.Extent);
			}
			catch
			{

			}
			return nDeletedGraphicsCount;
		}
		
		#endregion

		#region -- Grid Functions --

		/// <summary>
		/// Maps a grid column index back to its resource field name, checking the known indices in
		/// a fixed order. The indices of unknown fields, of Shift and of the reference column give
		/// an empty string.
		/// </summary>
		public string GetColumnName(int colNum)
		{
			string sColName = "";
			if(m_iColumnChart == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.ChartFieldName;
			}
			else if(m_iColumnIDAction == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.Action;
			}
			else if (m_iColumnIDSubject == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.Subject;
			}
			else if (m_iColumnIDNoticeDate == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.NoticeDate;
			}
			else if (m_iColumnIDCompletedFlag == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.CompletedFlag;
			}
			else if (m_iColumnIDEditorName == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.EditorName;
			}
			else if (m_iColumnIDEditDate == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.EditDate;
			}
			else if(m_iColumnIDTargetLayer == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.TargetLayerFieldName;
			}
			else if(m_iColumnIDAngle == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.Angle;
			}
			else if (m_iColumnIDDistance == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.Distance;
			}
			else if (m_iColumnIDBearing == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.Bearing;
			}
			else if (m_iColumnIDRadius == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.Radius;
			}
			else if (m_iColumnIDRadiusUnit == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.RadiusUnit;
			}
			else if (m_iColumnIDWidth == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.Width;
			}
			else if (m_iColumnVerified == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.Verified;
			}
			else if (m_iColumnVerName == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.VerName;
			}
			else if (m_iColumnVerDate == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.VerDate;
			}
			else if (m_iColumnIDXY == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.XY;
			}
			else if (m_iColumnComment == colNum)
			{
				sColName = ESRI.Production.Nautical.Properties.Resources.Comment;
			}
			else
			{
				sColName = "";
			}
			return sColName;
		}

		/// <summary>
		/// Writes completion into each selected row; the grid allows only one. Complete sets the
		/// flag to "True", stores the editor name, today's date as yyyyMMdd and the target layer
		/// name, and paints the reference cell black and bold. Incomplete sets "False", blanks the
		/// other three cells and paints the reference cell red, which is the colour the context
		/// menu reads back.
		/// </summary>
		private void ChangeStatus(bool bCompleted, string sEditorName, string sLayerName)
		{
			foreach (DataGridViewRow ipGridRow in m_gridView.SelectedRows)
			{
				if (bCompleted)
				{
					DataGridViewCellStyle ipStyle = new DataGridViewCellStyle();
					ipStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
					ipStyle.ForeColor = System.Drawing.Color.Black;
					ipStyle.Font = new Font(m_gridView.DefaultCellStyle.Font.FontFamily, 
						m_gridView.DefaultCellStyle.Font.SizeInPoints, FontStyle.Bold);
					ipGridRow.Cells[0].Style = ipStyle;

					ipGridRow.Cells[m_iColumnIDCompletedFlag].Value = "True";
					ipGridRow.Cells[m_iColumnIDEditorName].Value = sEditorName;
					ipGridRow.Cells[m_iColumnIDEditDate].Value = System.DateTime.Now.ToString("yyyyMMdd");
					ipGridRow.Cells[m_iColumnIDTargetLayer].Value = sLayerName;
				}
				else
				{
					DataGridViewCellStyle ipStyle = new DataGridViewCellStyle();
					ipStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
					ipStyle.ForeColor = System.Drawing.Color.Red;
					ipStyle.Font = new Font(m_gridView.DefaultCellStyle.Font.FontFamily, 
						m_gridView.DefaultCellStyle.Font.SizeInPoints, FontStyle.Regular);
					ipGridRow.Cells[0].Style = ipStyle;

					ipGridRow.Cells[m_iColumnIDCompletedFlag].Value = "False";
					ipGridRow.Cells[m_iColumnIDEditorName].Value = "";
					ipGridRow.Cells[m_iColumnIDEditDate].Value = "";
					ipGridRow.Cells[m_iColumnIDTargetLayer].Value = "";
				}
			}
			m_bChangedSinceLastSave = true;
			return;
		}

		/// <summary>
		/// Sets or clears verification on the selected rows. Verifying stores the resource True
		/// text, the verifier name and today's date; unverifying stores the resource False text and
		/// blanks the name and date. A verifier whose name equals the row's editor, ignoring case,
		/// gets a warning but is still stored.
		/// </summary>
		private void ChangeVerifyStatus(bool bVerified, string sEditorName, string sLayerName)
		{
			foreach (DataGridViewRow ipGridRow in m_gridView.SelectedRows)
			{
                string editor = GridUtilitiesClass.StringValue(ipGridRow.Cells[m_iColumnIDEditorName]);
                if (bVerified)
                {
                    if (editor.ToUpper()==sEditorName.ToUpper())
                    {
                        MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.EditorVerifierSame);
                    }
                    ipGridRow.Cells[m_iColumnVerified].Value = ESRI.Production.Nautical.Properties.Resources.True;
                    ipGridRow.Cells[m_iColumnVerName].Value = sEditorName;
                    ipGridRow.Cells[m_iColumnVerDate].Value =
                        System.DateTime.Now.ToString("yyyyMMdd");
                }
                else
                {
                    ipGridRow.Cells[m_iColumnVerified].Value = ESRI.Production.Nautical.Properties.Resources.False;
                    ipGridRow.Cells[m_iColumnVerName].Value = "";
                    ipGridRow.Cells[m_iColumnVerDate].Value = "";
                }
                    
			}
			m_bChangedSinceLastSave = true;
			return;
		}

		/// <summary>
		/// Edits the selected row's comment in a modal dialog that is prefilled with the current
		/// text. Only OK writes the result back and marks the grid as changed.
		/// </summary>
		private void SetComment()
		{
			if(m_gridView.SelectedRows.Count == 0)
			{
				return;
			}
			DataGridViewRow ipGridRow = m_gridView.SelectedRows[0];
			CommentForm ipChildForm = new CommentForm();
			if(ipGridRow.Cells[m_iColumnComment].Value != null &&
				!string.IsNullOrEmpty(GridUtilitiesClass.StringValue(ipGridRow.Cells[m_iColumnComment])))
			{
				ipChildForm.Comment = GridUtilitiesClass.StringValue(ipGridRow.Cells[m_iColumnComment]);
			}
			if(ipChildForm.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			ipGridRow.Cells[m_iColumnComment].Value = ipChildForm.Comment;
			m_bChangedSinceLastSave = true;
			return;
		}

		/// <summary>
		/// Counts the distinct workspace paths of the map's feature layers, taking the feature
		/// dataset's workspace when there is one. The paths seen so far are concatenated into one
		/// string, and a path counts as new only if it is not a substring of that string; paths P,
		/// P and Q give 2.
		/// </summary>
		private int WorkspacesInDocument()
		{
			int nWorkspaceCounter = 0;
			string sWorkspace;
			string sGetWorkspace = string.Empty;
			IFeatureLayer ipFeatureLayer = null;

			IEnumLayer ipEnumLayer = m_ipMxDoc.ActiveView.FocusMap.get_Layers(null, true);
			ipEnumLayer.Reset();
			ILayer ipTestLayer = ipEnumLayer.Next();
			while(null != ipTestLayer)
			{
				ipFeatureLayer = ipTestLayer as IFeatureLayer;
				if(null != ipFeatureLayer)
				{
					if(null != ipFeatureLayer.FeatureClass.FeatureDataset)
					{
						sWorkspace = ipFeatureLayer.FeatureClass.FeatureDataset.Workspace.PathName;
					}
					else
					{
						sWorkspace = ((IDataset)ipFeatureLayer.FeatureClass).Workspace.PathName;
					}
					if(string.IsNullOrEmpty(sGetWorkspace) ||
						sGetWorkspace.IndexOf(sWorkspace) == -1)
					{
						sGetWorkspace += sWorkspace;
						nWorkspaceCounter++;
					}
				}
				ipTestLayer = ipEnumLayer.Next();
			}
			return nWorkspaceCounter;
		}

		/// <summary>
		/// Writes the header line and then every row as comma-joined text, skipping column 0, the
		/// reference number. Values containing a comma are quoted, so the columns stay aligned.
		/// </summary>
		private bool ExportToFile()
		{
			string sFilePath = "";
			SaveFileDialog ipSaveFileDialog = new SaveFileDialog();
			ipSaveFileDialog.Title = ESRI.Production.Nautical.Properties.Resources.SaveExportDlgTitle;
			ipSaveFileDialog.Filter = ESRI.Production.Nautical.Properties.Resources.TextFilter;
			ipSaveFileDialog.RestoreDirectory = true;
			// Cancelling the save dialog returns false and leaves the changed flag as it was.
			if(ipSaveFileDialog.ShowDialog() != DialogResult.OK)
			{
				return false;
			}
			sFilePath = ipSaveFileDialog.FileName;
	
			IList<string> listLines = new List<string>();
			string sLine = "";
			// The header takes its texts from column 1 on, and the trailing comma is cut off
			// below.
			for(int nCounter = 1; nCounter < m_gridView.Columns.Count;	nCounter++)
			{
				sLine += m_gridView.Columns[nCounter].HeaderText + ",";
			}
			if(sLine.Length > 0)
			{
				listLines.Add(sLine.Substring(0, sLine.Length-1));
			}
			for(int nRowCounter = 0; nRowCounter < m_gridView.Rows.Count; nRowCounter++)
			{
				sLine = "";
				for(int nCounter = 1; nCounter < m_gridView.Columns.Count; nCounter++)
				{
					// Radius and angle cells get a '!' prefix in the output line only. The prefix
					// stops the text file reader from treating the value as a number.
					string sValue = GridUtilitiesClass.StringValue(m_gridView[nCounter, nRowCounter]);
					if(nCounter == m_iColumnIDRadius || nCounter == m_iColumnIDAngle)
					{
						if (!string.IsNullOrEmpty(sValue))
						{
							sValue = "!" + sValue;
						}
					}
					// Quotes inside a quoted value are doubled, so a,"b" is written as "a,""b""".
					// Values without a comma are written as they are, even when they hold quotes.
					if(sValue.IndexOf(',') != -1)
					{
						sValue = "\"" + sValue.Replace("\"", "\"\"") + "\"";
					}
					sLine += sValue + ",";
				}
				listLines.Add(sLine.Substring(0, sLine.Length-1));
			}
			// WriteFile returns true whenever it returns; an I/O failure comes out as its own
			// exception.
			if(!WriteFile(sFilePath, listLines))
			{
				throw new Exception(ESRI.Production.Nautical.Properties.Resources.ErrorExporting2File);
			}

			// A successful export clears the changed flag.
			m_bChangedSinceLastSave = false;
			return true;
		}

		/// <summary>
		/// File.CreateText creates or overwrites the file as UTF-8 text, and one line is written
		/// per entry. The using block closes the file even if a write throws.
		/// </summary>
		private bool WriteFile(string sFileName, IList<string> listLines)
		{
			using (StreamWriter ipStreamWriter = System.IO.File.CreateText(sFileName))
			{
				foreach (string sText in listLines)
				{
					ipStreamWriter.WriteLine(sText);
				}
			}
			return true;
		}

		/// <summary>
		/// Makes the command with the fixed UID the current tool. Before that it points the command
		/// at the layer chosen in the combo box, sets new selections to replace the old one, and
		/// remembers the previous tool. It stops with a message when the command or the layer
		/// cannot be found.
		/// </summary>
		private void ActivateSelectTool()
		{
			(m_ipApp as IMxApplication).SelectionEnvironment.CombinationMethod = 
				esriSelectionResultEnum.esriSelectionResultNew;

			UID ipUID = new UIDClass();
			ipUID.Value = "{7adb7046-def1-47c6-8001-a92ad0851e45}";
			ICommandItem ipCommandItem = m_ipApp.Document.CommandBars.Find(ipUID, false, false);
			if(null == ipCommandItem)
			{
				MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.SelToolFailed);
				return;
			}

			TargetLayerSelectionTool ipSelectionTool = ipCommandItem.Command as TargetLayerSelectionTool;
			PLTSUtilsClass ipPltsUtils = new PLTSUtilsClass();

			ILayer ipTargetLayer = ipPltsUtils.Map_GetLayerFromName(m_ipMxDoc.FocusMap, 
				m_cmbTargetLayer.SelectedItem.ToString(), false);
			if(null == ipTargetLayer)
			{
				MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.LayerFailed,
					ESRI.Production.Nautical.Properties.Resources.NoticeToMariners);
				return;
			}
			ipSelectionTool.TargetLayer = ipTargetLayer as IFeatureLayer;
			
			ipSelectionTool.PreviousTool = m_ipApp.CurrentTool;
			m_ipApp.CurrentTool = ipCommandItem;
		}
		#endregion

		#endregion
		private void gridView_SelectionChanged(object sender, System.EventArgs e)
		{
		}		
	}
}
