/*
 * Dialog that lets the user pick a product from the product library tree, then runs a front panel
 * update for it against the graphics container and workspace given to the constructor. Selecting a
 * node resets the remembered selection and enables OK only when the node's entry is a product. OK
 * hands that product to FrontPanelUpdate, turns two recognised failure messages into warning
 * boxes, and closes the dialog; Cancel just closes it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo.FrontPanelUpdate;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using Infragistics.Win.UltraWinTree;

namespace ESRI.PLTS.Aero.Desktop.Forms
{
    /// <summary>
    /// Constructs the form that handles the Update Front Panel Element extension
    /// </summary>
    public class FrontPanelElementUpdateForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button OkUpdateButton;
        private System.Windows.Forms.Button CancelUpdateButton;
        private System.ComponentModel.Container components;
        private IGraphicsContainer m_graphicsContainer = null;
        private IWorkspace m_gdbWorkspace = null;
        private IPCatSeries m_ipPCatSeries = null;
        private IPCatClass m_ipPCatClass = null;
        private PCatTreeViewControl pCatTreeViewControl;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Set only while a product node is selected, and passed to FrontPanelUpdate on OK; every
        /// new selection that has an entry resets it to null first.
        /// </summary>
        private IPCatProduct m_ipPCatProduct = null;

        /// <summary>
        /// Only builds the designer controls; the public constructor chains here before storing its
        /// arguments.
        /// </summary>
        private FrontPanelElementUpdateForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructs a new instance of the Update FP Element Form
        /// </summary>
        /// <param name="graphicsContainer">The current graphics container</param>
        /// <param name="workspace">The workspace where the extension will make updates</param>
        public FrontPanelElementUpdateForm(IGraphicsContainer graphicsContainer, IWorkspace workspace)
            : this()
        {
            m_graphicsContainer = graphicsContainer;
            m_gdbWorkspace = workspace;

            // Subscribed before Initialize fills the tree from the product library, so the handler
            // is in place before any node can be chosen.
            this.pCatTreeViewControl.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(pCatTreeViewControl_AfterSelect);
            this.pCatTreeViewControl.Initialize(AeroReferenceUtilities.ProductLibrary);
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrontPanelElementUpdateForm));
            this.OkUpdateButton = new System.Windows.Forms.Button();
            this.CancelUpdateButton = new System.Windows.Forms.Button();
            this.pCatTreeViewControl = new ESRI.Production.Desktop.PCatTreeViewControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pCatTreeViewControl)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkUpdateButton
            // 
            resources.ApplyResources(this.OkUpdateButton, "OkUpdateButton");
            this.OkUpdateButton.Name = "OkUpdateButton";
            this.OkUpdateButton.Click += new System.EventHandler(this.OkUpdateButton_Click);
            // 
            // CancelUpdateButton
            // 
            resources.ApplyResources(this.CancelUpdateButton, "CancelUpdateButton");
            this.CancelUpdateButton.Name = "CancelUpdateButton";
            this.CancelUpdateButton.Click += new System.EventHandler(this.CancelUpdateButton_Click);
            // 
            // pCatTreeViewControl
            // 
            this.pCatTreeViewControl.Ascending = true;
            this.pCatTreeViewControl.AutoCheck = false;
            this.pCatTreeViewControl.AutoExpand = false;
            resources.ApplyResources(this.pCatTreeViewControl, "pCatTreeViewControl");
            this.pCatTreeViewControl.Name = "pCatTreeViewControl";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.pCatTreeViewControl, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.OkUpdateButton, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.CancelUpdateButton, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // FrontPanelElementUpdateForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.tableLayoutPanel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FrontPanelElementUpdateForm";
            ((System.ComponentModel.ISupportInitialize)(this.pCatTreeViewControl)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void CancelUpdateButton_Click(object sender, EventArgs e)
        {
            this.Close();
            base.Dispose();
        }

        private void pCatTreeViewControl_AfterSelect(object sender, SelectEventArgs e)
        {
            // When no node or no entry is selected, the stored selection and the OK button state
            // are left as they were.
            if (this.pCatTreeViewControl.SelectedNode != null && this.pCatTreeViewControl.SelectedNode.Entry != null)
            {
                // Disabling and clearing first stops a product chosen earlier from staying active
                // after another node is picked; class and series nodes return early with OK still
                // disabled.
                this.OkUpdateButton.Enabled = false;

                //clear
                m_ipPCatClass = null;
                m_ipPCatSeries = null;
                m_ipPCatProduct = null;

                if (this.pCatTreeViewControl.SelectedNode.Entry is IPCatClass)
                {
                    m_ipPCatClass = this.pCatTreeViewControl.SelectedNode.Entry as IPCatClass;
                    return;
                }

                if (this.pCatTreeViewControl.SelectedNode.Entry is IPCatSeries)
                {
                    m_ipPCatSeries = this.pCatTreeViewControl.SelectedNode.Entry as IPCatSeries;
                    return;
                }

                if (this.pCatTreeViewControl.SelectedNode.Entry is IPCatProduct)
                {
                    m_ipPCatProduct = this.pCatTreeViewControl.SelectedNode.Entry as IPCatProduct;

                    this.OkUpdateButton.Enabled = (m_ipPCatProduct != null);
                }
            }
        }

        private void OkUpdateButton_Click(object sender, EventArgs e)
        {
            FrontPanelUpdate fpUpdate = new FrontPanelUpdate(m_graphicsContainer, m_gdbWorkspace);
            try
            {
                fpUpdate.Update(m_ipPCatProduct);
            }
            catch (NullReferenceException ne)
            {
                // Only a NullReferenceException whose message equals FrontPanelDataWasNull becomes
                // a warning; the format receives a line break as argument 0 and the product name
                // as argument 1. Any other one is rethrown, and the general catch below does not
                // see it, because an exception thrown from one catch clause is never caught by a
                // sibling clause.
                if (ne.Message.Equals(Resources.FrontPanelDataWasNull))
                {
                    MessageBox.Show(string.Format(Resources.FPInfoMissing, Environment.NewLine, m_ipPCatProduct.Name), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    throw ne;
                }
            }
            catch (Exception ex)
            {
                // Messages beginning with the FPElementsMissing resource are shown unchanged in a
                // warning box; all others are rethrown.
                if (ex.Message.StartsWith(Resources.FPElementsMissing))
                {
                    MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    throw ex;
                }
            }
            

            // Reached after success or after a shown warning, so the dialog closes in both cases.
            this.Close();
            base.Dispose();
        }
    }
}
