/*
 * Lets the user build a list of export jobs in a grid, where each row pairs an exporter picked in
 * a combo column with an output file name and a settings button. The constructor fills the format
 * list by creating each class registered in a component category and keeping those that implement
 * IExport, keyed by their Name. Picking a format creates a fresh exporter, restores its saved
 * registry settings, sizes its pixel bounds from the active view, and gives the row a default file
 * name. Rows that share a format get numbered suffixes. On Next, incomplete rows are dropped,
 * duplicate file names cancel navigation, settings are written back to the registry, and the
 * exporters are handed to the wizard properties.
 */
namespace ESRI.Production.Nautical.Dialogs
{
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.Controls;
    using ESRI.ArcGIS.Display;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Geometry;
    using ESRI.ArcGIS.Output;
    using ESRI.Production.Engine;
    using ESRI.Production.Nautical;
    using ESRI.Production.Nautical.Controls;
    using ESRI.Production.Nautical.Properties;
    using ESRI.Production.Nautical.Wizards.ExportWizard;
    using Constants = ESRI.Production.Nautical.Constants;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [Guid("C80F9B54-88B6-49B7-9724-F89BC22BBCBA")]
    public class ExportFormatPage : WizardPage
    {
        private DataGridViewButtonColumn colExportSettings;
        private DataGridViewComboBoxColumn colExportFormat;
        private DataGridViewTextBoxColumn colName;
        private ComboBox m_oCombo;
        /// <summary>
        /// These indices match the order columns are added in InitializeComponent: format, file
        /// name, then the settings button.
        /// </summary>
        private const int EXPORT_FORMAT_COLUMN = 0;
        private const int EXPORT_SETTINGS_COLUMN = 2;
        private const int FILENAME_COLUMN = 1;
        private IContainer components = null;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        /// <summary>
        /// Maps an exporter's display name, as shown in the combo column, to the CLSID used to
        /// create a new instance when that format is picked.
        /// </summary>
        private Dictionary<string, Guid> m_dictExporters = new Dictionary<string, Guid>();
        /// <summary>
        /// Keyed by row object rather than index, so every row removal must also remove its entry
        /// here. The value stays null until a format is chosen.
        /// </summary>
        private Dictionary<DataGridViewRow, ESRI.ArcGIS.Output.IExport> m_dictSelectedExports = new Dictionary<DataGridViewRow, ESRI.ArcGIS.Output.IExport>();
        /// <summary>
        /// Set in CellBeginEdit because later events (EditingControlShowing, the combo's
        /// SelectedValueChanged) do not carry the cell position.
        /// </summary>
        private int m_iEditCol = -1;
        private int m_iEditRow = -1;
        private IExportWizardPropertiesInternal m_ipExportWizardPropsInternal;
        /// <summary>
        /// Product alias, used in the page title and as the default export file name.
        /// </summary>
        private string m_sProductName = "";
        private Button btnAdd;
        private Button btnRemove;
        private GroupBox groupBox1;

        public ExportFormatPage()
        {
            base.Title = Resources.ExportFormatPageTitle;
            base.Subtitle = Resources.ExportFormatPageSubtitle;
            this.InitializeComponent();
            this.colExportFormat.ValueType = typeof(string);
            // Each class in the category is instantiated only to test whether it implements
            // IExport and to read its name.
            IComponentCategoryEnum clSIDsInCategory = CategoryManager.GetCLSIDsInCategory(new Guid("{66A7ECF7-9BE1-4E77-A8C7-42D3C62A2590}"));
            clSIDsInCategory.Reset();
            while (clSIDsInCategory.MoveNext())
            {
                // A class that fails to create or read is logged and skipped, so one bad
                // registration does not empty the list.
                try
                {
                    object exporterObject = RegistryHelper.CreateObjectFromCLSID(clSIDsInCategory.Current);
                    if (exporterObject is ESRI.ArcGIS.Output.IExport)
                    {
                        ESRI.ArcGIS.Output.IExport export = exporterObject as ESRI.ArcGIS.Output.IExport;
                        this.colExportFormat.Items.Add(export.Name);
                        this.m_dictExporters.Add(export.Name, clSIDsInCategory.Current);
                    }
                }
                catch (Exception exception)
                {
                    ExceptionHandler.WriteMessage(base.GetType().Namespace, exception.Message);
                }
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Rows come only from this button because AllowUserToAddRows is false. The null entry
            // marks a row with no exporter yet.
            int index = this.dataGridView1.Rows.Add();
            this.m_dictSelectedExports[this.dataGridView1.Rows[index]] = null;
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in this.dataGridView1.SelectedRows)
            {
                this.m_dictSelectedExports.Remove(row);
                this.dataGridView1.Rows.Remove(row);
            }
        }

        private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            this.m_iEditRow = e.RowIndex;
            this.m_iEditCol = e.ColumnIndex;
        }

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative RowIndex is the header row. Rows with no chosen format have no exporter,
            // so their settings button does nothing.
            if ((e.RowIndex >= 0) && (e.ColumnIndex == EXPORT_SETTINGS_COLUMN))
            {
                ESRI.ArcGIS.Output.IExport exportObject = this.m_dictSelectedExports[this.dataGridView1.Rows[e.RowIndex]];
                if (exportObject != null)
                {
                    ExportOptionsDialog dialog = new ExportOptionsDialog(exportObject);
                    // The page's own handle is used as the owner, so the options dialog is modal
                    // to the wizard.
                    NativeWindow window = NativeWindow.FromHandle(base.Handle);
                    dialog.ShowDialog(window);
                }
            }
        }

        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Only file-name edits trigger the extension and existing-file check. Format edits are
            // handled by the combo handler instead.
            if (this.m_iEditCol == FILENAME_COLUMN)
            {
                this.FileNameChanged(this.m_iEditRow);
            }
        }

        private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses its editing control between edits. Comparing against the stored
            // combo keeps the handler from being subscribed again to the same instance.
            if ((this.m_iEditCol == EXPORT_FORMAT_COLUMN) && (this.m_oCombo != e.Control))
            {
                this.m_oCombo = e.Control as ComboBox;
                this.m_oCombo.SelectedValueChanged += new EventHandler(this.oCombo_SelectedValueChanged);
            }
        }

        private void ExportFormatPage_Load(object sender, EventArgs e)
        {
            BaseWizardSheet wizard = base.GetWizard();
            // Assumes the hosting wizard is an ExportWizard. The properties supply the product,
            // the output paths and the application.
            this.m_ipExportWizardPropsInternal = (wizard as ExportWizard).ExportWizardProperties as IExportWizardPropertiesInternal;
            this.m_sProductName = this.m_ipExportWizardPropsInternal.PCatProduct.Alias;
            base.Title = this.m_sProductName + " " + Resources.ExportFormatPageTitle;
            // BSB is removed from both the combo items and the name map, so it can be neither
            // shown nor created.
            if (!new NauticalEngineUtilsClass().IsBsbEnabled(this.m_ipExportWizardPropsInternal.PCatProduct))
            {
                this.colExportFormat.Items.Remove("BSB");
                this.m_dictExporters.Remove("BSB");
            }
        }

        private void ExportFormatPage_SetActive(object sender, CancelEventArgs e)
        {
            base.SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
        }

        private void ExportFormatPage_WizardNext(object sender, WizardPageEventArgs e)
        {
            bool duplicateFound = false;
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                // Rows missing a format or a file name are discarded. After RemoveAt, the next row
                // shifts into index i, so i-- makes the loop recheck that index. For example, two
                // blank rows at 0 and 1 are both removed.
                if ((this.dataGridView1.Rows[i].Cells[EXPORT_FORMAT_COLUMN].Value == null) || ((this.dataGridView1.Rows[i].Cells[FILENAME_COLUMN].Value == null) || (this.dataGridView1.Rows[i].Cells[FILENAME_COLUMN].Value.ToString() == "")))
                {
                    this.m_dictSelectedExports.Remove(this.dataGridView1.Rows[i]);
                    this.dataGridView1.Rows.RemoveAt(i);
                    i--;
                }
            }
            // Each row's name plus extension is compared with every later row. As rows are
            // visited, their export paths are set under the temp output folder. The first
            // duplicate shows a message, cancels, and ends both loops.
            for (int j = 0; (j < this.dataGridView1.Rows.Count) && !duplicateFound; j++)
            {
                ESRI.ArcGIS.Output.IExport export = this.m_dictSelectedExports[this.dataGridView1.Rows[j]];
                string fileName = this.dataGridView1[FILENAME_COLUMN, j].Value.ToString();
                fileName = fileName + this.GetExportFileExtension(export);
                export.ExportFileName = this.m_ipExportWizardPropsInternal.OutputPathTempFolder + fileName;
                for (int k = j + 1; k < this.dataGridView1.Rows.Count; k++)
                {
                    ESRI.ArcGIS.Output.IExport otherExport = this.m_dictSelectedExports[this.dataGridView1.Rows[k]];
                    string otherFileName = this.dataGridView1[FILENAME_COLUMN, k].Value.ToString();
                    otherFileName = otherFileName + this.GetExportFileExtension(otherExport);
                    if (fileName == otherFileName)
                    {
                        MessageBox.Show(string.Format(Resources.DuplicateOutputFile, fileName), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        e.Cancel = true;
                        duplicateFound = true;
                        break;
                    }
                }
            }
            if (this.m_dictSelectedExports.Count == 0)
            {
                MessageBox.Show(Resources.NoExportsSpecified, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                e.Cancel = true;
            }
            // This runs even after a cancel, so ExportFiles and the registry settings are updated
            // whatever the validation result.
            List<KeyValuePair<DataGridViewRow, ESRI.ArcGIS.Output.IExport>> selectedExports = this.m_dictSelectedExports.ToList<KeyValuePair<DataGridViewRow, ESRI.ArcGIS.Output.IExport>>();
            List<ESRI.ArcGIS.Output.IExport> exportFiles = new List<ESRI.ArcGIS.Output.IExport>();
            foreach (KeyValuePair<DataGridViewRow, ESRI.ArcGIS.Output.IExport> pair in selectedExports)
            {
                exportFiles.Add(pair.Value);
                ISettingsInRegistry registry = pair.Value as ISettingsInRegistry;
                if (registry != null)
                {
                    string realVersion = ResourceUtilities.GetRealVersion(productionSolutionName.psnNautical);
                    // Uses the same registry key that oCombo_SelectedValueChanged restores from,
                    // so settings carry over to the next exporter of that type.
                    registry.StoreForCurrentUser(@"Software\ESRI\Desktop" + realVersion + @"\Export\ExportObjectsParams");
                }
            }
            this.m_ipExportWizardPropsInternal.ExportFiles = exportFiles;
        }

        private void FileNameChanged(int iRow)
        {
            object fileName = this.dataGridView1.Rows[iRow].Cells[FILENAME_COLUMN].Value;
            string formatName = (string)this.dataGridView1.Rows[iRow].Cells[EXPORT_FORMAT_COLUMN].Value;
            // While the combo is still being edited, the committed cell value may be empty, so the
            // value shown in the editor is used instead.
            if ((formatName == null) || (this.dataGridView1.Rows[iRow].Cells[EXPORT_FORMAT_COLUMN].Value == ""))
            {
                formatName = (string)this.dataGridView1.Rows[iRow].Cells[EXPORT_FORMAT_COLUMN].EditedFormattedValue;
            }
            if ((fileName != null) && (formatName != null) && (this.m_dictSelectedExports[this.dataGridView1.Rows[iRow]] != null))
            {
                // The path is joined by plain concatenation, so OutputPath must already end with a
                // separator. For example, OutputPath "C:\out\", name "Chart" and a ".pdf"
                // extension give "C:\out\Chart.pdf".
                string outFile = this.m_ipExportWizardPropsInternal.OutputPath + fileName.ToString() + this.GetExportFileExtension(this.m_dictSelectedExports[this.dataGridView1.Rows[iRow]]);
                ESRI.ArcGIS.Output.IExport export = this.m_dictSelectedExports[this.dataGridView1.Rows[iRow]];
                export.ExportFileName = outFile;
                // BSB exporters use their own overload of the existing-file prompt. A false result
                // clears the name, and WizardNext later drops that row.
                if (export is IExportBSB)
                {
                    if (!NauticalUtils.FileAlreadyExistsPrompt(export as IExportBSB))
                    {
                        this.dataGridView1.Rows[iRow].Cells[FILENAME_COLUMN].Value = "";
                    }
                }
                else if (!NauticalUtils.FileAlreadyExistsPrompt(outFile))
                {
                    this.dataGridView1.Rows[iRow].Cells[FILENAME_COLUMN].Value = "";
                }
            }
        }

        private string GetExportFileExtension(ESRI.ArcGIS.Output.IExport ipExport)
        {
            // The extension is taken from the last filter segment with its first character
            // removed. For example, "PDF (*.pdf)|*.pdf" gives the segment "*.pdf" and the
            // extension ".pdf".
            string[] strArray = ipExport.Filter.Split(new char[] { '|' });
            return strArray[strArray.Length - 1].Remove(0, 1);
        }

        /// <summary>
        /// Designer-style layout. The AddRange column order fixes the three column index constants,
        /// and the page events are wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(ExportFormatPage));
            this.groupBox1 = new GroupBox();
            this.btnRemove = new Button();
            this.btnAdd = new Button();
            this.dataGridView1 = new DataGridView();
            this.colExportFormat = new DataGridViewComboBoxColumn();
            this.colExportSettings = new DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.colName = new DataGridViewTextBoxColumn();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)this.dataGridView1).BeginInit();
            base.SuspendLayout();
            this.groupBox1.Controls.Add(this.btnRemove);
            this.groupBox1.Controls.Add(this.btnAdd);
            this.groupBox1.Controls.Add(this.dataGridView1);
            manager.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            manager.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            manager.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.colExportFormat, this.colName, this.colExportSettings });
            manager.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dataGridView1_CellBeginEdit);
            this.dataGridView1.CellContentClick += new DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.CellEndEdit += new DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dataGridView1_EditingControlShowing);
            manager.ApplyResources(this.colExportFormat, "colExportFormat");
            this.colExportFormat.Name = "colExportFormat";
            this.colExportFormat.Resizable = DataGridViewTriState.True;
            this.colExportFormat.SortMode = DataGridViewColumnSortMode.Automatic;
            this.colExportSettings.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            manager.ApplyResources(this.colExportSettings, "colExportSettings");
            this.colExportSettings.Name = "colExportSettings";
            this.colExportSettings.Resizable = DataGridViewTriState.False;
            this.colExportSettings.Text = ". . .";
            this.colExportSettings.UseColumnTextForButtonValue = true;
            this.dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            manager.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            manager.ApplyResources(this.colName, "colName");
            this.colName.Name = "colName";
            this.colName.SortMode = DataGridViewColumnSortMode.NotSortable;
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.groupBox1);
            base.Name = "ExportFormatPage";
            base.SetActive += new CancelEventHandler(this.ExportFormatPage_SetActive);
            base.WizardNext += new WizardPageEventHandler(this.ExportFormatPage_WizardNext);
            base.Load += new EventHandler(this.ExportFormatPage_Load);
            this.groupBox1.ResumeLayout(false);
            ((ISupportInitialize)this.dataGridView1).EndInit();
            base.ResumeLayout(false);
        }

        private void oCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            string key = (string)(sender as DataGridViewComboBoxEditingControl).EditingControlFormattedValue;
            // Every selection creates a new exporter instance, replacing whatever object and
            // settings the row held before.
            object exporterObject = RegistryHelper.CreateObjectFromCLSID(this.m_dictExporters[key]) as ESRI.ArcGIS.Output.IExport;
            ISettingsInRegistry registry = exporterObject as ISettingsInRegistry;
            if (registry != null)
            {
                string realVersion = ResourceUtilities.GetRealVersion(productionSolutionName.psnNautical);
                registry.RestoreForCurrentUser(@"Software\ESRI\Desktop" + realVersion + @"\Export\ExportObjectsParams");
            }
            // m_iEditRow was captured in CellBeginEdit, which fires before the editing control is
            // shown.
            this.m_dictSelectedExports[this.dataGridView1.Rows[this.m_iEditRow]] = exporterObject as ESRI.ArcGIS.Output.IExport;
            IMxDocument document = this.m_ipExportWizardPropsInternal.Application.Document as IMxDocument;
            ESRI.ArcGIS.Output.IExport export = exporterObject as ESRI.ArcGIS.Output.IExport;
            tagRECT exportFrame = document.ActiveView.ExportFrame;
            // Only right and bottom are scaled, and truncation rounds down. For example, if
            // Resolution were twice the default DPI, a frame with right 800 and bottom 600 would
            // become 1600 by 1200 pixels.
            double resolutionScale = (double)export.Resolution / Constants.HC_WINDOWS_DEFAULT_DPI;
            exportFrame.bottom = (int)Math.Truncate(exportFrame.bottom * resolutionScale);
            exportFrame.right = (int)Math.Truncate(exportFrame.right * resolutionScale);
            IEnvelope envelope = new EnvelopeClass();
            envelope.PutCoords(exportFrame.left, exportFrame.top, exportFrame.right, exportFrame.bottom);
            export.PixelBounds = envelope;
            string productName = this.m_sProductName;
            // Any name the user typed for this row is overwritten by the product name.
            this.dataGridView1.Rows[this.m_iEditRow].Cells[FILENAME_COLUMN].Value = productName;
            List<int> rowIndexes = new List<int>();
            rowIndexes.Add(this.m_iEditRow);
            // The edited row is added explicitly because its committed cell value may not equal
            // the new key yet. Only other rows are matched by their committed value.
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                if (((i != this.m_iEditRow) && ((string)this.dataGridView1.Rows[i].Cells[EXPORT_FORMAT_COLUMN].Value) == key))
                {
                    rowIndexes.Add(i);
                }
            }
            // Sorting makes suffixes follow grid order. For example, editing row 2 when row 0
            // already has the same format gives [0,2], so row 0 gets "Name_1" and row 2 gets
            // "Name_2".
            rowIndexes.Sort();
            if (rowIndexes.Count > 1)
            {
                for (int j = 0; j < rowIndexes.Count; j++)
                {
                    this.dataGridView1.Rows[rowIndexes[j]].Cells[FILENAME_COLUMN].Value = productName + "_" + (j + 1);
                    // Each renamed row gets a new export path and is re-checked for an existing
                    // file.
                    this.FileNameChanged(rowIndexes[j]);
                }
            }
            else
            {
                this.FileNameChanged(this.m_iEditRow);
            }
        }

        /// <summary>
        /// Win32 imports for reparenting a native window and changing its show state.
        /// </summary>
        [DllImport("user32", EntryPoint="SetParent")]
        private static extern int SetParent(IntPtr hwndChild, IntPtr hwndNewParent);
        [DllImport("user32", EntryPoint="ShowWindow")]
        private static extern int ShowWindow(IntPtr hwnd, int nCmdShow);
    }
}
