/*
 * Gives the user five actions on restricted airspace data: create, import, export, draw and
 * cancel. Create hides this dialog and opens frmRASInput once that form's PopulateForm succeeds.
 * Import and export pass the RASPanelLUT table to ModUtilities, and import wraps the change in an
 * edit session. Draw places a new RestrictedAirspaceElement at the centre of the current view on
 * the page layout. Each handler sends any exception, with this type's namespace, to
 * ExceptionHandler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aviation.WelreTo.RasOverflowBox
{
    public class frmRAScmd : BaseDialog
    {
        /// <summary>
        /// Holds designer-created components so that Dispose can release them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCreateTable;
        private System.Windows.Forms.Button btnImportFile;
        private System.Windows.Forms.Button btnExportFile;
        private System.Windows.Forms.Button btnDrawTable;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        public frmRAScmd()
        {
            InitializeComponent();
        }

        private void btnCreateTable_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is hidden before the input form is built, so when PopulateForm
                // returns false neither form stays visible.
                Hide();
                frmRASInput frmRASInput = new frmRASInput();
                bool PopulateFormResult = frmRASInput.PopulateForm();

                if (PopulateFormResult == true)
                {
                    // The local Bitmap has the same name as the button field and hides it inside
                    // this block. If the resource name does not match an embedded resource, no
                    // stream is found, the Bitmap constructor throws, and the catch below handles
                    // it.
                    Bitmap btnCreateTable = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("ESRI.Production.Aviation.WelreTo.Images.Aero_RestrictedAirspace.png"));
                    IntPtr Hicon = btnCreateTable.GetHicon();
                    frmRASInput.Icon = Icon.FromHandle(Hicon);
                    frmRASInput.ShowDialog();

                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

        }

        private void btnImportFile_Click(object sender, EventArgs e)
        {
            try
            {
                // Imports the RASPanelLUT mdb file.

                ESRI.ArcGIS.Geodatabase.IWorkspace RasWorkspace = AeroReferenceUtilities.ProductionDatabase.Workspace;
                // The same workspace is cast to IWorkspaceEdit below; a workspace that does not
                // support these interfaces throws InvalidCastException here.
                ESRI.ArcGIS.Geodatabase.IFeatureWorkspace RasFeatureWorkspace = (ESRI.ArcGIS.Geodatabase.IFeatureWorkspace)RasWorkspace;
                ESRI.ArcGIS.Geodatabase.ITable RASTable = AeroReferenceUtilities.ProductionDatabase.OpenTable("RASPanelLUT");
                // Table edits run inside an edit session on the production workspace, and
                // edits are saved only after a successful import.
                EditSessionHelper esHelper = new EditSessionHelper((ESRI.ArcGIS.Geodatabase.IWorkspaceEdit)RasFeatureWorkspace);
                esHelper.StartEditing(true);
                // This flag tracks whether the session still has to be discarded. The finally
                // block stops editing without saving when the import fails, returns early or
                // throws.
                bool editing = true;
                try
                {
                    // Return the import RAS file, message.
                    if (ModUtilities.ImportRASFile(RASTable))
                    {
                        MessageBox.Show(Properties.Resources.ImportTableFinished);
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.ImportTableNotCompleted);
                        // Returning here skips Hide, so the dialog stays open after a failed
                        // import while the finally block discards the edits.
                        return;
                    }
                    // The flag is cleared before saving so the finally block does not call
                    // StopEditing a second time, even if saving throws.
                    editing = false;
                    esHelper.StopEditing(true);
                }
                finally
                {
                    if (editing)
                    {
                        esHelper.StopEditing(false);
                    }
                }
                Hide();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        private void btnExportFile_Click(object sender, EventArgs e)
        {

            try
            {
                // Exports the RASPanelLUT mdb file.
                ESRI.ArcGIS.Geodatabase.IWorkspace RasWorkspace = AeroReferenceUtilities.ProductionDatabase.Workspace;
                ESRI.ArcGIS.Geodatabase.IFeatureWorkspace RasFeatureWorkspace = (ESRI.ArcGIS.Geodatabase.IFeatureWorkspace)RasWorkspace;
                // Export only reads the table, so no edit session is opened.
                ESRI.ArcGIS.Geodatabase.ITable RASTable = AeroReferenceUtilities.ProductionDatabase.OpenTable("RASPanelLUT");

                // Return the export RAS file, message.
                if (ModUtilities.ExportRASFile(RASTable))
                {
                    MessageBox.Show(Properties.Resources.ExportTableFinished);
                    Hide();
                }
                else
                {
                    MessageBox.Show(Properties.Resources.ExportTableNotCompleted);
                    // On failure the dialog stays open so the user can retry.
                    return;
                }
                Hide();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        private void btnDrawTable_Click(object sender, EventArgs e)
        {
            try
            {
               
                ESRI.ArcGIS.Carto.IGraphicsContainer pGC;
                // If the page layout is not a graphics container, the method returns without
                // hiding the dialog.
                ESRI.ArcGIS.Carto.IMapDocument pMapDoc = (ESRI.ArcGIS.Carto.IMapDocument)ESRI.Production.Desktop.FrameworkUtilities.GetCurrentDocument();
                pGC = pMapDoc.PageLayout as ESRI.ArcGIS.Carto.IGraphicsContainer;
                if (pGC == null) return;
                IRestrictedAirspc ele = new RestrictedAirspaceElement();
                IElement pEleT = (IElement)ele;
                // The element is activated against the layout's screen display before its geometry
                // is read for the centroid below.
                pEleT.Activate((DotNetArcApplicationProperties.PageLayout as IActiveView).ScreenDisplay);
                ESRI.ArcGIS.Geometry.ITransform2D pTran = (ESRI.ArcGIS.Geometry.ITransform2D)pEleT;
                ESRI.ArcGIS.Geometry.IArea pArea = (ESRI.ArcGIS.Geometry.IArea)pEleT.Geometry;
                ESRI.ArcGIS.Geometry.IArea pCurentExtent = (ESRI.ArcGIS.Geometry.IArea)pMapDoc.ActiveView.Extent;
                // The offset is the view extent's centroid minus the element's centroid. For
                // example, an extent centroid of (10,8) and an element centroid of (2,3) give a
                // move of (8,5), which centres the element in the view.
                pTran.Move(pCurentExtent.Centroid.X - pArea.Centroid.X, pCurentExtent.Centroid.Y - pArea.Centroid.Y);
                // Adding the element and then refreshing the page layout's active view makes it
                // appear at once.
                pGC.AddElement(pEleT, 0);
                ESRI.ArcGIS.Carto.IActiveView pActiveView = (ESRI.ArcGIS.Carto.IActiveView)pGC;
                pActiveView.Refresh();
                Hide();

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike the other actions, Cancel closes the dialog instead of hiding it.
                Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out one column: label, create, import, export, draw and cancel in rows 0 to 5. Text
        /// and sizes come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRAScmd));
            this.label1 = new System.Windows.Forms.Label();
            this.btnCreateTable = new System.Windows.Forms.Button();
            this.btnImportFile = new System.Windows.Forms.Button();
            this.btnExportFile = new System.Windows.Forms.Button();
            this.btnDrawTable = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnCreateTable
            // 
            resources.ApplyResources(this.btnCreateTable, "btnCreateTable");
            this.btnCreateTable.Name = "btnCreateTable";
            this.btnCreateTable.UseVisualStyleBackColor = true;
            this.btnCreateTable.Click += new System.EventHandler(this.btnCreateTable_Click);
            // 
            // btnImportFile
            // 
            resources.ApplyResources(this.btnImportFile, "btnImportFile");
            this.btnImportFile.Name = "btnImportFile";
            this.btnImportFile.UseVisualStyleBackColor = true;
            this.btnImportFile.Click += new System.EventHandler(this.btnImportFile_Click);
            // 
            // btnExportFile
            // 
            resources.ApplyResources(this.btnExportFile, "btnExportFile");
            this.btnExportFile.Name = "btnExportFile";
            this.btnExportFile.UseVisualStyleBackColor = true;
            this.btnExportFile.Click += new System.EventHandler(this.btnExportFile_Click);
            // 
            // btnDrawTable
            // 
            resources.ApplyResources(this.btnDrawTable, "btnDrawTable");
            this.btnDrawTable.Name = "btnDrawTable";
            this.btnDrawTable.UseVisualStyleBackColor = true;
            this.btnDrawTable.Click += new System.EventHandler(this.btnDrawTable_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.btnCreateTable, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnDrawTable, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnImportFile, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnExportFile, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // frmRAScmd
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRAScmd";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
