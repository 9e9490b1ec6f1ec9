/*
 * Collects the inputs for checking out a replica: a versioned source workspace and one of its
 * versions, a target file geodatabase, a replica name and an extraction filter. The load handler
 * fills the scale band list. Browsing for the source workspace fills the version list and gathers
 * existing replica and version names. Browsing for the target validates the folder and seeds the
 * replica name, which the ReplicaName setter sanitizes and deconflicts against those names. OK
 * checks every input and closes with DialogResult.OK, after which the caller reads the public
 * getters; App must be assigned before any browse or SQL button is used, since those handlers use
 * m_pApp.hWnd.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using System.Runtime.InteropServices;

using System.IO;

using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.GeoDatabaseDistributed; // GeoDataServerClass
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.Production.Nautical.Engine;

namespace ESRI.Production.Nautical.Dialogs
{
    public partial class CheckoutReplicaInputsDialog : Form
    {
        #region Instance variables

        private IApplication m_pApp;

        /// <summary>
        /// Source of the scale band list loaded in the Load handler.
        /// </summary>
        private NauticalEngineUtils m_oEngineUtils = new NauticalEngineUtilsClass();

        // SDE Connection

        GxDialog m_oFGDBGXDialog   = new GxDialogClass();      // browsing for the target file geodatabase
        GxDialog m_oSDEGXDialog    = new GxDialogClass();   // browsing for the target SDE workspace
        IGxObjectFilter m_oFGDBFilter = new GxFilterFileGeodatabasesClass();
        IGxObjectFilter m_oSDEFilter  = new GxFilterWorkspacesClass();
        /// <summary>
        /// Set only by browseSDEButton_Click, and cleared again when the workspace is not versioned
        /// or lists no versions; its null state also gates the SQL button.
        /// </summary>
        IWorkspace m_oSDEWorkspace;
        /// <summary>
        /// Assigned only after the chosen folder passes the write, read-only and existing-replica
        /// checks.
        /// </summary>
        string m_sTargetFGDB = ""; // var to hold path to the target file.gdb
        /// <summary>
        /// Keyed by full version name and holds every version, including DEFAULT, although DEFAULT
        /// never appears in the combo box.
        /// </summary>
        Dictionary<string, IVersionInfo> m_DictVersions = new Dictionary<string, IVersionInfo>();

        /// <summary>
        /// Replica names, uppercased, and version names, with any owner prefix before the last '.'
        /// removed; DeconflictReplicaName compares against them case-insensitively.
        /// </summary>
        List<string> m_ListExistingReplicasAndVersions = new List<string>();
        /// <summary>
        /// Cleared whenever a new source workspace is chosen, so the SQL builder is re-initialized
        /// with that workspace on its next use.
        /// </summary>
        bool m_bSQLBuilderDlgInitialized      = false;
        private string m_sReplicaName;
        /// <summary>
        /// Created once and reused, so the builder keeps its state between openings.
        /// </summary>
        private SQLBuilderDialog m_oSQLBuilderDlg = new SQLBuilderDialog();

        /// <summary>
        /// Separate from the designer tooltip and used only for the version combo box.
        /// </summary>
        private ToolTip m_toolTip = new ToolTip();

        #endregion

        #region Constructor

        public CheckoutReplicaInputsDialog()
        {
            // Builds the controls before the browse dialogs are set up; the designer also wires
            // the event handlers here.
            InitializeComponent();

            // Connection to SDE database
            m_oFGDBGXDialog.ObjectFilter = m_oFGDBFilter;
            // Restricts each browse dialog to its own kind of object: file geodatabases for the
            // target, workspaces for the source.
            m_oFGDBGXDialog.Title        = ESRI.Production.Nautical.Properties.Resources.BrowseDestinationFGDB;
            m_oSDEGXDialog.ObjectFilter  = m_oSDEFilter;
            m_oSDEGXDialog.Title         = ESRI.Production.Nautical.Properties.Resources.BrowseSDEConnection;

        }

        #endregion

        #region Hookup to ESRI objects

        /// <summary>
        /// Needed for the window handle passed to the browse dialogs, the workspace factory and the
        /// SQL builder.
        /// </summary>
        public IApplication App
        {
            set { m_pApp = value; }
        }

        public IWorkspace SDEWorkspace
        {
            get { return m_oSDEWorkspace; }

            private set { }
        }

        public string TargetFGDB
        {
            get { return m_sTargetFGDB; }

            private set { }
        }

        /// <summary>
        /// Read live from the check box, which the designer leaves checked.
        /// </summary>
        public bool FilterRelationships
        {
            get { return cbFilterRelationships.Checked; }
            private set { }
        }


        /// <summary>
        /// Built from the selected scale band or taken verbatim from the custom text box, depending
        /// on which radio button is checked.
        /// </summary>
        public string WhereClause
        {
            get 
            {
                if (scalebandRadioButton.Checked)
                {
                    // Conflated rows need only the lower scale bound, while other rows, including
                    // those with a null flag, are limited to the band. For items 22000, 90000 and
                    // 350000 with 22000 selected, the result is (IS_CONFLATE = 1 AND
                    // PLTS_COMP_SCALE >= 22000) OR ((IS_CONFLATE = 0 OR IS_CONFLATE IS NULL) AND
                    // (PLTS_COMP_SCALE >= 22000 AND PLTS_COMP_SCALE < 90000)).
                    string sQry = "(IS_CONFLATE = 1 AND PLTS_COMP_SCALE >= " + LargestScale.ToString() +
                        ") OR ((IS_CONFLATE = 0 OR IS_CONFLATE IS NULL) AND (PLTS_COMP_SCALE >= " + LargestScale.ToString();

                    // SmallestScale is -1 when the last band is selected, so that band gets no
                    // upper bound.
                    if (SmallestScale > 0)
                        sQry += " AND PLTS_COMP_SCALE < " + SmallestScale.ToString();

                    sQry += "))";

                    return sQry;
                }
                else
                    return customExtractionTextBox.Text;
            }
            private set {  }
        }

        private int LargestScale
        {
            // okButton_Click refuses a scale band extraction with no band selected, so the value
            // read after OK comes from a real item.
            get { return Convert.ToInt32(scalebandComboBox.SelectedItem); }
        }

        private int SmallestScale
        {
            get 
            {
                // The next item in the list acts as the exclusive upper bound of the selected
                // band, and the last item has no next item.
                if (scalebandComboBox.SelectedIndex == scalebandComboBox.Items.Count - 1)
                    return -1;

                return Convert.ToInt32(scalebandComboBox.Items[scalebandComboBox.SelectedIndex + 1]); 
            }
        }

        public IVersionInfo SelectedVersion
        {
            get 
            {
                // Every combo item was added from m_DictVersions' keys, so a selected item always
                // finds its entry.
                if (versionComboBox.SelectedItem != null)
                    return m_DictVersions[versionComboBox.SelectedItem.ToString()];
                else
                    return null; 
            }
            private set { }
        }

        public string ReplicaName
        {
            get { return m_sReplicaName; }
            // Every assignment, whether from the target browse or the text box losing focus, is
            // sanitized, made unique and written back to the text box.
            private set 
            {
                // Each character that is not a letter or digit becomes an underscore, so "Chart
                // 1-A" becomes "Chart_1_A".
                m_sReplicaName = value;

                // Filter out non alphanumeric characters
                m_sReplicaName = new string(m_sReplicaName.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());

                // Update replica/version name to be unique
                DeconflictReplicaName();

                // Update text box to match value
                replicaNameTextBox.Text = m_sReplicaName;
                // Forces the box to repaint at once with the adjusted name.
                replicaNameTextBox.Refresh();
            }
        }

        #endregion

        #region Form methods that need to stay as code and can't be in designer

        private void versionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clearing DroppedDown on each key press keeps the list closed while the user types with
        /// auto-complete.
        /// </summary>
        private void versionComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Don't let keyboard events open the drop-down.
            versionComboBox.DroppedDown = false;
        }

        private void versionComboBox_DropDownClosed(object sender, EventArgs e)
        {
            // Removes a tooltip left over from DrawItem once the list is closed.
            m_toolTip.Hide(versionComboBox);
        }

        private void versionComboBox_MouseEnter(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            // The full text is shown only when its measured width is greater than the combo box
            // width.
            if (comboBox != null)
            {
                // Get the item text
                string itemText = comboBox.GetItemText(comboBox.Text);

                // Find out how wide the text is.
                if (TextRenderer.MeasureText(itemText, comboBox.Font).Width > comboBox.Width)
                {
                    // Show tool tip
                    m_toolTip.Show(itemText, comboBox);
                }
            }
        }

        // This event occurs when the mouse pointer moves out of the ComboBox.
        private void versionComboBox_MouseLeave(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            if (comboBox != null)
            {
                // Hide the tool tip
                m_toolTip.Hide(comboBox);
            }
        }

        // Use combobox item as tooltip if the item text is wider than the combobox.
        private void versionComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index below zero means there is no item to draw.
            if (e.Index < 0)
                return;

            string itemText = versionComboBox.GetItemText(versionComboBox.Items[e.Index]);

            // Draw the background of the ListBox control for each item.
            e.DrawBackground();

            // Draw the current item text
            using (SolidBrush brush = new SolidBrush(e.ForeColor))
            {
                // Owner drawing replaces the default rendering, so the background, text and focus
                // rectangle must all be drawn here.
                e.Graphics.DrawString(itemText, e.Font, brush, e.Bounds);
            }

            // Determine the size of the text
            SizeF textSize = TextRenderer.MeasureText(itemText, e.Font);

            // Only the highlighted item gets a tooltip, and only when it is too wide; it appears
            // below the item and stays for four seconds.
            if (((e.State & DrawItemState.Selected) == DrawItemState.Selected) && textSize.Width > versionComboBox.Width)
            {
                // Show tool tip
                m_toolTip.Show(itemText, versionComboBox, e.Bounds.Left, e.Bounds.Bottom, 4000);
            }

            // Draw the focus rectangle if the mouse hovers over an item.
            e.DrawFocusRectangle();
        }

        private void browseFGDBButton_Click(object sender, EventArgs e)
        {
            IEnumGxObject pEnum;

            // Nothing happens if the user cancels the browse dialog.
            if (m_oFGDBGXDialog.DoModalOpen(m_pApp.hWnd, out pEnum))
            {
                pEnum.Reset();

                IGxObject obj = pEnum.Next();

                string sFGDBPath = obj.FullName;
                if (obj != null && sFGDBPath.Length > 0)
                {
                    bool bCanWrite = true;
                    try
                    {
                        // Creating and at once disposing a delete-on-close file in the chosen
                        // folder tests write access; any exception counts as no access.
                        using (File.Create(Path.Combine(sFGDBPath, "TestWriteAccess.txt"), 1, FileOptions.DeleteOnClose)) { }
                    }
                    catch { bCanWrite = false; }

                    if (!bCanWrite)
                    {
                        MessageBox.Show(global::ESRI.Production.Nautical.Properties.Resources.ReadOnlyFolder
                            , global::ESRI.Production.Nautical.Properties.Resources.Error
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Error);
                        return;
                    }

                    // Make sure user didn't selected a read-only fgdb
                    FileInfo oFileInfo = new FileInfo(sFGDBPath + Path.DirectorySeparatorChar + "gdb");
                    // Checks the read-only attribute of the "gdb" file inside the chosen folder.
                    if (oFileInfo.IsReadOnly)
                    {
                        MessageBox.Show(global::ESRI.Production.Nautical.Properties.Resources.ReadOnlyFile
                            , global::ESRI.Production.Nautical.Properties.Resources.Error
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Error);
                        return;
                    }

                    // Opens the target, which the replica check below needs.
                    IWorkspace oTargetWorkspace = new FileGDBWorkspaceFactoryClass().OpenFromFile(sFGDBPath, m_pApp.hWnd);

                    if (oTargetWorkspace == null)
                    {
                        MessageBox.Show(global::ESRI.Production.Nautical.Properties.Resources.ErrOpenTargetWorkspace
                            , global::ESRI.Production.Nautical.Properties.Resources.Error
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Error);
                        return;
                    }

                    // Check whether the file geodatabase already contains a replica
                    GeoDataServerClass oServer = new GeoDataServerClass();
                    oServer.InitWithWorkspace(oTargetWorkspace);
                    // A target that already holds any replica is rejected.
                    if ((oServer as IGeoDataServer).Replicas.Count > 0)
                    {
                        MessageBox.Show(global::ESRI.Production.Nautical.Properties.Resources.TargetContainsReplica
                            , global::ESRI.Production.Nautical.Properties.Resources.Error
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Error);
                        return;
                    }

                    // Each early return above leaves the previous target path and text unchanged.
                    m_sTargetFGDB = obj.FullName;
                    targetFGDBTextbox.Text = m_sTargetFGDB;

                    // The folder base name seeds the replica name; the setter sanitizes it and
                    // makes it unique against the source names gathered so far.
                    ReplicaName = obj.BaseName;
                }
            }
        }

        private void browseSDEButton_Click(object sender, EventArgs e)
        {
            IEnumGxObject pEnum;

            if (m_oSDEGXDialog.DoModalOpen(m_pApp.hWnd, out pEnum))
            {
                // The cursor object is released with FinalReleaseComObject at the end of the
                // handler.
                IMouseCursor cursor = new MouseCursorClass();
                cursor.SetCursor(2);

                pEnum.Reset();

                IGxObject obj = pEnum.Next();

                if (obj != null)
                {
                    // Cleared before opening, so a failed open leaves the workspace null and leads
                    // to the error branch below.
                    m_oSDEWorkspace = null;

                    try { m_oSDEWorkspace = obj.InternalObjectName.Open() as IWorkspace; }
                    catch { }


                    if (m_oSDEWorkspace != null)
                    {
                        // The text box is cleared first and filled with the connection name only
                        // after every check passes.
                        SDEWkspTextbox.Text = "";

                        IVersionedWorkspace versionWorkspace = m_oSDEWorkspace as IVersionedWorkspace;
                        // A source that is not versioned cannot supply versions, so it is rejected
                        // and the version list is disabled.
                        if (versionWorkspace == null)
                        {
                            MessageBox.Show(global::ESRI.Production.Nautical.Properties.Resources.SDEWorkspaceNotVersioned
                                , global::ESRI.Production.Nautical.Properties.Resources.Error
                                , MessageBoxButtons.OK
                                , MessageBoxIcon.Error);
                            m_oSDEWorkspace = null;
                            versionComboBox.Enabled = false;
                            return;
                        }

                        // Get and display the list of versions to use as the source for the replica
                        m_DictVersions.Clear();
                        // The dictionary and the list are rebuilt together so that each combo item
                        // maps to a dictionary entry.
                        versionComboBox.Items.Clear();
                        IEnumVersionInfo enumVersion = versionWorkspace.Versions;
                        enumVersion.Reset();
             
                        IVersionInfo oVersion = null;
                        int iVersionCount = 0;
                        while ((oVersion = enumVersion.Next()) != null)
                        {
                            m_DictVersions[oVersion.VersionName] = oVersion;
                            // Skip adding DEFAULT to the list
                            if (oVersion.VersionName != versionWorkspace.DefaultVersion.VersionName) 
                                versionComboBox.Items.Add(oVersion.VersionName); // Save the version name (x.y } as the dictionary key to make it easier to get the IVersionInfo object

                            // The counter includes DEFAULT, so the no-versions error appears only
                            // when the enumeration yields nothing at all.
                            iVersionCount++;
                        }

                        if (iVersionCount == 0)
                        {
                            MessageBox.Show(global::ESRI.Production.Nautical.Properties.Resources.NoVersionsExist
                                , global::ESRI.Production.Nautical.Properties.Resources.Error
                                , MessageBoxButtons.OK
                                , MessageBoxIcon.Error);
                            m_oSDEWorkspace = null;
                            versionComboBox.Enabled = false;
                            return;
                        }

                        // Reached only after the workspace is known to have versions.
                        versionComboBox.Enabled = true;

                        SDEWkspTextbox.Text = obj.Name;

                        // Get the list of existing replica and version names to deconflict the new replica name
                        m_ListExistingReplicasAndVersions.Clear();

                        GeoDataServerClass oGeoDataServerObject = new GeoDataServerClass();
                        oGeoDataServerObject.InitWithWorkspace(m_oSDEWorkspace);
                        IGPReplicas geoReplicas = (oGeoDataServerObject as IGeoDataServer).Replicas;
                        // Names like "SDE.MyReplica" are stored as "MYREPLICA", keeping only the
                        // part after the last '.'.
                        int iReplicaCount = geoReplicas.Count;
                        {
                            for (int r = 0; r < iReplicaCount; r++)
                            {
                                string sReplicaName = geoReplicas.get_Element(r).Name.ToUpper();

                                if (sReplicaName.Contains('.'))
                                    sReplicaName = sReplicaName.Substring(sReplicaName.LastIndexOf('.') + 1);

                                m_ListExistingReplicasAndVersions.Add(sReplicaName);
                            }
                        }
                        {
                            // Version names are stripped the same way but keep their case; the
                            // case-insensitive comparison in DeconflictReplicaName makes that
                            // harmless.
                            IEnumVersionInfo pEnumVersionInfo = (m_oSDEWorkspace as IVersionedWorkspace).Versions;
                            IVersionInfo pVersionInfo = null;
                            while ((pVersionInfo = pEnumVersionInfo.Next()) != null)
                            {
                                string sVersionName = pVersionInfo.VersionName;
                                if (sVersionName.Contains('.'))
                                    sVersionName = sVersionName.Substring(sVersionName.LastIndexOf('.') + 1);

                                m_ListExistingReplicasAndVersions.Add(sVersionName);
                            }
                        }

                        // The SQL button's state depends on the workspace, which has just changed.
                        ToggleEnabledExtractionInputs();

                        m_bSQLBuilderDlgInitialized = false; // If SQL Builder already opened and user then chooses a 
                                                             // different SDE connection, need to update the dialog state and its connection.

                        DeconflictReplicaName();
                    }
                    else
                    {
                        MessageBox.Show(global::ESRI.Production.Nautical.Properties.Resources.ErrOpenSDEConnection
                            , global::ESRI.Production.Nautical.Properties.Resources.Error
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Error);

                        SDEWkspTextbox.Text = "";
                    }

                }
                // Releases the cursor whether or not a workspace was opened.
                Marshal.FinalReleaseComObject(cursor);
                cursor = null;
            }
        }

        private void CheckoutReplicaInputsDialog_Load(object sender, EventArgs e)
        {
            IMouseCursor cursor = new MouseCursorClass();
            cursor.SetCursor(2);

            // Populate the scaleband combobox
            IBandCollection pBands = m_oEngineUtils.LoadScaleBands();
            // Items are added in the order LoadScaleBands returns them; SmallestScale relies on
            // that order, taking the next item as the band's upper limit.
            for (int i = 0; i < pBands.Count; i++)
                scalebandComboBox.Items.Add(pBands.Item(i));

            //Initialize and show the dialog
            this.Opacity = 100;

            Marshal.FinalReleaseComObject(cursor);
            cursor = null;

            // Custom draw the version list box so the tool tip can focus on the selected item
            versionComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            // Owner drawing and these two handlers are attached here, after the designer setup, so
            // the tooltip can follow the highlighted item.
            versionComboBox.DrawItem += new DrawItemEventHandler(versionComboBox_DrawItem);
            versionComboBox.DropDownClosed += new EventHandler(versionComboBox_DropDownClosed);
        }

        /// <summary>
        /// Inputs are checked in a fixed order and the first failure shows a warning and leaves the
        /// dialog open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // Check inputs and return false if user made an invalid selection
            if (SDEWkspTextbox.Text == null || SDEWkspTextbox.Text.Length == 0 || m_oSDEWorkspace == null)
            {
                MessageBox.Show(global::ESRI.Production.Nautical.Properties.Resources.EmptySDEConnection,
                    global::ESRI.Production.Nautical.Properties.Resources.InvalidSourceGDB,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The version must be chosen from the list, since SelectedVersion looks it up by the
            // selected item.
            if (versionComboBox.SelectedItem == null)
            {
                MessageBox.Show(global::ESRI.Production.Nautical.Properties.Resources.MissingVersionSelection, 
                    global::ESRI.Production.Nautical.Properties.Resources.InvalidSelectionCaption, 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // In custom mode the where clause text is not checked here, so any text, including
            // none, passes.
            if (scalebandRadioButton.Checked && scalebandComboBox.SelectedItem == null)
            {
                MessageBox.Show(global::ESRI.Production.Nautical.Properties.Resources.MissingScalebandInput,
                    global::ESRI.Production.Nautical.Properties.Resources.InvalidSelectionCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (targetFGDBTextbox.Text == null || targetFGDBTextbox.Text.Length == 0)
            {
                MessageBox.Show(global::ESRI.Production.Nautical.Properties.Resources.MissingTargetFGDB,
                    global::ESRI.Production.Nautical.Properties.Resources.InvalidSelectionCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // ReplicaName is the sanitized value written by the setter, not the raw text box
            // contents.
            if (ReplicaName == null || ReplicaName.Length == 0)
            {
                MessageBox.Show(global::ESRI.Production.Nautical.Properties.Resources.MissingReplicaName,
                    global::ESRI.Production.Nautical.Properties.Resources.InvalidSelectionCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // If you get here then the selection is valid
            Close();
            // Close is called before DialogResult is set to OK; the caller reads this value to
            // decide whether to use the inputs.
            DialogResult = DialogResult.OK;
        }

        private void replicaNameTextBox_TextChanged(object sender, EventArgs e)
        {
        }

        private void replicaNameTextBox_Leave(object sender, EventArgs e)
        {
            // Routing the typed text through the setter sanitizes and deconflicts it once editing
            // ends.
            ReplicaName = replicaNameTextBox.Text;
        }

        /// <summary>
        /// Appends or increments a numeric suffix until the name matches no existing replica or
        /// version. Each assignment to ReplicaName calls this method again through the setter, so
        /// the loop is recursive: if "Chart_1_A" and "Chart_1_A_1" both exist, it yields
        /// "Chart_1_A_1" and then "Chart_1_A_2".
        /// </summary>
        private void DeconflictReplicaName()
        {
            string sLastName = ReplicaName;

            // A null or empty name, as before any target is chosen, is left as it is.
            if (sLastName != null && sLastName.Length > 0 && m_ListExistingReplicasAndVersions.Contains(sLastName, StringComparer.OrdinalIgnoreCase))
            {
                int iNameIndex = 0;
                string sNewReplica = ReplicaName;

                // A name already ending in underscore plus digits has that suffix parsed and
                // removed, so "Chart_1_A_1" gives index 1 and base "Chart_1_A".
                if (Regex.IsMatch(sLastName, @".*_[\d]+$"))
                {
                    iNameIndex = int.Parse(sLastName.Substring(sLastName.LastIndexOf('_') + 1));
                    sNewReplica = ReplicaName.Substring(0, ReplicaName.LastIndexOf('_'));
                }

                // A name with no suffix starts from index 0 and gets "_1".
                sNewReplica += "_" + (iNameIndex + 1).ToString();
                ReplicaName = sNewReplica;
            }
        }

        private void customExtractionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            ToggleEnabledExtractionInputs();
        }

        private void scalebandRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            ToggleEnabledExtractionInputs();
        }

        /// <summary>
        /// Both radio buttons call this, so the inputs of the unchecked mode are disabled.
        /// </summary>
        private void ToggleEnabledExtractionInputs()
        {
            scalebandComboBox.Enabled = scalebandRadioButton.Checked;
            customExtractionTextBox.Enabled = !scalebandRadioButton.Checked;
            // The SQL builder is initialized with the source workspace, so its button needs one.
            sqlButton.Enabled = !scalebandRadioButton.Checked && m_oSDEWorkspace != null;
        }

        /// <summary>
        /// The tooltip repeats the full clause, which may be too long to read in the box.
        /// </summary>
        private void customExtractionTextBox_TextChanged(object sender, EventArgs e)
        {
            customExtractionTooltip.SetToolTip(customExtractionTextBox, customExtractionTextBox.Text);
        }

        private void sqlButton_Click(object sender, EventArgs e)
        {
            // The builder is initialized once per chosen workspace; browseSDEButton_Click clears
            // the flag when the source changes.
            if (!m_bSQLBuilderDlgInitialized)
            {
                m_oSQLBuilderDlg.Initialize(m_oSDEWorkspace, m_pApp);
                m_bSQLBuilderDlgInitialized = true;
            }

            m_oSQLBuilderDlg.ShowDialog(m_pApp.hWnd);

            // An empty clause from the builder leaves the current custom text unchanged.
            if (m_oSQLBuilderDlg.WhereClause.Length > 0)
                customExtractionTextBox.Text = m_oSQLBuilderDlg.WhereClause;
        }
        #endregion
    }
}
