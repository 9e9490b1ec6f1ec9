using System;
using System.IO;
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;

namespace UpdateGeodatabaseSchema
{
    /// <summary>
    /// Lets the user pick the target geodatabase and the schema XML, compares the two and writes
    /// the report, then adds what the target lacks.
    /// </summary>
    public partial class FormUpdateGeodatabaseModel : Form
    {
        private UpdateGeodatabaseModel m_oModel;
        // One logger for the whole session: SetLogfile closes the previous file before opening the
        // next, so each compare can name its own log file.
        private readonly Logger m_oLog = new Logger();

        public FormUpdateGeodatabaseModel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The model of the last compare; null before the first one.
        /// </summary>
        public UpdateGeodatabaseModel Model
        {
            get { return m_oModel; }
        }

        private void btnBrowseTarget_Click(object sender, EventArgs e)
        {
            IGxDialog ipGxDialog = new GxDialogClass();
            ipGxDialog.Title = "Select the Target Geodatabase";
            ipGxDialog.AllowMultiSelect = false;
            ipGxDialog.ObjectFilter = new GxFilterWorkspacesClass();
            IEnumGxObject ipSelection;
            if (ipGxDialog.DoModalOpen(this.Handle.ToInt32(), out ipSelection))
            {
                txtTargetGeodatabase.Text = ipSelection.Next().FullName;
            }
        }

        private void btnBrowseSchema_Click(object sender, EventArgs e)
        {
            IGxDialog ipGxDialog = new GxDialogClass();
            ipGxDialog.Title = "Select the Schema XML Workspace Document";
            ipGxDialog.AllowMultiSelect = false;
            ipGxDialog.ObjectFilter = new GxFilterXMLFiles();
            IEnumGxObject ipSelection;
            if (ipGxDialog.DoModalOpen(this.Handle.ToInt32(), out ipSelection))
            {
                txtInputSchema.Text = ipSelection.Next().FullName;
            }
        }

        /// <summary>
        /// The log and report files go beside the schema XML unless the user names others.
        /// </summary>
        private void txtInputSchema_TextChanged(object sender, EventArgs e)
        {
            string sSchema = txtInputSchema.Text.Trim();
            if (sSchema.Length == 0)
            {
                return;
            }
            string sBase = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(sSchema)), Path.GetFileNameWithoutExtension(sSchema));
            txtLogfile.Text = sBase + "_UpdateSchema.log";
            txtReport.Text = sBase + "_ComparisonReport.txt";
        }

        /// <summary>
        /// Opens the target with the workspace factory of its kind (personal, enterprise or file
        /// geodatabase).
        /// </summary>
        private static IWorkspace OpenWorkspace(string sPath)
        {
            IWorkspaceFactory ipWorkspaceFactory;
            switch (Path.GetExtension(sPath).ToLower())
            {
                case ".mdb":
                    ipWorkspaceFactory = new AccessWorkspaceFactoryClass();
                    break;
                case ".sde":
                    ipWorkspaceFactory = new SdeWorkspaceFactoryClass();
                    break;
                default:
                    ipWorkspaceFactory = new FileGDBWorkspaceFactoryClass();
                    break;
            }
            return ipWorkspaceFactory.OpenFromFile(sPath, 0);
        }

        private void btnCompare_Click(object sender, EventArgs e)
        {
            if (!File.Exists(txtInputSchema.Text.Trim()))
            {
                MessageBox.Show("Select an existing schema XML workspace document.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (txtLogfile.Text.Trim().Length == 0 || txtReport.Text.Trim().Length == 0)
            {
                MessageBox.Show("Name the log file and the report file.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            IWorkspace ipWorkspace;
            try
            {
                ipWorkspace = OpenWorkspace(txtTargetGeodatabase.Text.Trim());
            }
            catch (Exception ex)
            {
                MessageBox.Show("The target geodatabase could not be opened." + Environment.NewLine + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            Compare(ipWorkspace, txtInputSchema.Text.Trim(), txtLogfile.Text.Trim(), txtReport.Text.Trim());
        }

        /// <summary>
        /// Compares the target with the schema and writes the report; Update is offered when the
        /// compare completed.
        /// </summary>
        public void Compare(IWorkspace ipWorkspace, string sInputSchema, string sLogfile, string sReport)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                m_oModel = new UpdateGeodatabaseModel();
                m_oModel.Log = m_oLog;
                m_oModel.Log.SetLogfile(sLogfile);
                m_oModel.LogfilePath = sLogfile;
                m_oModel.TargetWorkspace = ipWorkspace;
                m_oModel.InputSchema = sInputSchema;

                m_oModel.Compare();
                if (m_oModel.CompareComplete)
                {
                    m_oModel.WriteComparisonReport(sReport);
                    txtResults.Text = File.Exists(sReport) ? File.ReadAllText(sReport) : "";
                }
                btnUpdate.Enabled = m_oModel.CompareComplete;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            UpdateTarget();
        }

        /// <summary>
        /// Adds to the target what the last compare found missing.
        /// </summary>
        public void UpdateTarget()
        {
            if (m_oModel == null || !m_oModel.CompareComplete)
            {
                return;
            }

            Cursor = Cursors.WaitCursor;
            try
            {
                m_oModel.Update();
                txtResults.AppendText(Environment.NewLine + "Update finished. See the log file " + m_oModel.LogfilePath + "." + Environment.NewLine);
                btnUpdate.Enabled = m_oModel.CompareComplete;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
