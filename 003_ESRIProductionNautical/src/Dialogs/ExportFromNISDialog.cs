/*
 * Collects the inputs for generating a QC cell (a cell name, an extraction scale, an output folder
 * and a TG1 features flag) and builds from them the full output path shown in labelOutputFile. The
 * OK button is enabled only while the folder, cell name and scale boxes all hold text, and the
 * TextChanged handlers keep it and the label in step. The last output folder is read from the
 * project's nautical properties on Load and written back on OK. Closing through OK clears the
 * inherited m_blnWasCanceled flag, which Load sets to true, so the caller can tell whether the
 * user confirmed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.Production.Engine;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using ESRI.Production.Nautical.Properties;
using System.IO;
using PropertyManager = ESRI.Production.Engine.PropertyManager;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// COM-visible dialog with no generated class interface, so COM clients reach it only through
    /// IExportFromNISDialog.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("94D00822-4AB9-4C08-AB42-26B532508C5F")]
    [ComVisible(true)]
    public class ExportFromNISDialog : BaseDialog, IExportFromNISDialog
    {
        /// <summary>
        /// OK starts disabled because all three text boxes still need text; the window title comes
        /// from the localized resource rather than the designer text.
        /// </summary>
        public ExportFromNISDialog()
        {
            InitializeComponent();
            buttonOK.Enabled = false;
            this.Text = Resources.GenerateQCCell;
        }

        /// <summary>
        /// Shows a folder picker seeded with the current folder and writes the choice back only if
        /// a test file can be created there.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = textBoxOutputFolder.Text;
            // The picker reopens after each read-only warning, so the loop ends only on a writable
            // folder, a cancelled picker or an exception.
            while (true)
            {
                try
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        if (HasAccessToWrite(dialog.SelectedPath))
                        {
                            textBoxOutputFolder.Text = dialog.SelectedPath;
                            if (textBoxCellName.Text.Length > 0)
                            {
                                labelOutputFile.Text = textBoxOutputFolder.Text;

                                // Adds a separator only when one is missing, so both "C:\Out" and
                                // "C:\Out\" with cell "AB12" give "C:\Out\AB12.000".
                                if (labelOutputFile.Text[labelOutputFile.Text.Length - 1] != '\\')
                                    labelOutputFile.Text += "\\";

                                labelOutputFile.Text += textBoxCellName.Text + ".000";
                            }
                            break;
                        }
                        else
                        {
                            MessageBox.Show(Resources.ReadOnlyFolder, Resources.GenerateQCCell);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    // Any failure while browsing leaves the folder box as it was and ends the loop
                    // without a message.
                    break;
                }
            }
        }

        /// <summary>
        /// Tests write access by creating a probe file in the folder and returns false on any
        /// exception, such as access denied or a missing path.
        /// </summary>
        private bool HasAccessToWrite(string path)
        {
            try
            {
                // DeleteOnClose removes the probe file once the empty using block disposes the
                // stream, and the one-byte buffer keeps the test cheap.
                using (File.Create(Path.Combine(path, "TestWriteAccess.txt"), 1,
                    FileOptions.DeleteOnClose)) { }
                return true;
            }
            catch
            {
                return false;
            }
        }


        #region Public properties

        public string CellName
        {
            get { return textBoxCellName.Text; }
        }

        public int ExtractionScale
        {
            // Parses the scale box, which keystrokes limit to digits; OK stays disabled while this
            // box is empty.
            get { return int.Parse(textBoxExtractionScale.Text); }
        }

        public string OutputFile
        {
            // Returns the composed folder-plus-cell path, or an empty string while either the
            // folder or the cell name is empty.
            get { return labelOutputFile.Text; }
        }

        public string OutputFolder
        {
            get 
            { 
                return textBoxOutputFolder.Text; 
            }
        }

        public bool TG1Features
        {
            get { return checkBoxTG1Features.Checked; }
        }
        #endregion

        /// <summary>
        /// Confirms the dialog. An existing output file is deleted only after a Yes answer, and
        /// both a No answer and a failed delete leave the dialog open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(OutputFile))
            {
                if (MessageBox.Show(Resources.FileExistsOverwritePrompt, Resources.FileExistsPromptTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    try
                    {
                        System.IO.File.Delete(OutputFile);
                    }
                    catch
                    {
                        MessageBox.Show(String.Format(Resources.FailedToDeleteFile, OutputFile), Resources.Error);
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            // The folder is saved only after any overwrite question has been settled, so a
            // cancelled overwrite does not change the stored location.
            SaveExportLocationToInfoDB();
            m_blnWasCanceled = false;
            Close();
        }

        /// <summary>
        /// Filling the folder box here raises textBoxOutputFolder_TextChanged. The flag is set to
        /// true so that closing by any route other than OK counts as a cancel.
        /// </summary>
        private void ExportFromNISDialog_Load(object sender, EventArgs e)
        {
            textBoxOutputFolder.Text = LoadExportLocationFromInfoDB();
            m_blnWasCanceled = true;
        }

        /// <summary>
        /// Returns the stored output folder, or an empty string if the property has never been
        /// saved.
        /// </summary>
        private string LoadExportLocationFromInfoDB()
        {
            string locationPath = "";

            IPropertyManager pPropertyManager = new PropertyManager();
            if (pPropertyManager.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                                                    Constants.PM_PROPERTY_GENERATE_QC_CELL_OUTPUT_PATH))
            {
                locationPath = pPropertyManager.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                                                                    Constants.PM_PROPERTY_GENERATE_QC_CELL_OUTPUT_PATH);
            }

            return locationPath;
        }

        /// <summary>
        /// Stores the folder text, not the full file path, so the next Load pre-fills only the
        /// folder.
        /// </summary>
        private void SaveExportLocationToInfoDB()
        {
            IPropertyManager pPropertyManager = new PropertyManager();

            pPropertyManager.SetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                                                Constants.PM_PROPERTY_GENERATE_QC_CELL_OUTPUT_PATH,
                                                textBoxOutputFolder.Text);
        }

        /// <summary>
        /// Rebuilds the output path from the folder and cell name, for example "D:\Cells" and
        /// "GB5X01" give "D:\Cells\GB5X01.000". If either box is empty it clears the path and
        /// disables OK.
        /// </summary>
        private void textBoxOutputFolder_TextChanged(object sender, EventArgs e)
        {
            if (textBoxOutputFolder.Text.Length > 0 && textBoxCellName.Text.Length > 0)
            {
                labelOutputFile.Text = textBoxOutputFolder.Text;

                if (labelOutputFile.Text[labelOutputFile.Text.Length - 1] != '\\')
                    labelOutputFile.Text += "\\";

                labelOutputFile.Text += textBoxCellName.Text + ".000";

                // Enables OK only if the scale box also has text. It never disables here, because
                // textBoxExtractionScale_TextChanged clears the button whenever the scale is
                // empty.
                if (textBoxExtractionScale.Text.Length > 0 &&
                    textBoxOutputFolder.Text.Length > 0)
                {
                    buttonOK.Enabled = true;
                }
            }
            else
            {
                labelOutputFile.Text = "";
                buttonOK.Enabled = false;
            }

            // The folder box can be narrower than the path, so the tooltip shows the full text.
            toolTip.SetToolTip(textBoxOutputFolder, textBoxOutputFolder.Text);
        }

        /// <summary>
        /// Applies the same rebuild and enable rules as textBoxOutputFolder_TextChanged, but does
        /// not update the folder tooltip.
        /// </summary>
        private void textBoxCellName_TextChanged(object sender, EventArgs e)
        {
            if (textBoxOutputFolder.Text.Length > 0 && textBoxCellName.Text.Length > 0)
            {
                labelOutputFile.Text = textBoxOutputFolder.Text;

                if (labelOutputFile.Text[labelOutputFile.Text.Length - 1] != '\\')
                    labelOutputFile.Text += "\\";

                labelOutputFile.Text += textBoxCellName.Text + ".000";

                if (textBoxExtractionScale.Text.Length > 0 &&
                    textBoxOutputFolder.Text.Length > 0)
                {
                    buttonOK.Enabled = true;
                }
            }
            else
            {
                labelOutputFile.Text = "";
                buttonOK.Enabled = false;
            }
        }

        private void textBoxExtractionScale_KeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
            // Character 8 is backspace, so editing still works while all other non-digit keys are
            // swallowed.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)8)
                e.Handled = true;
        }

        private void textBoxExtractionScale_TextChanged(object sender, EventArgs e)
        {
            if (textBoxExtractionScale.Text.Length > 0 &&
                textBoxOutputFolder.Text.Length > 0 &&
                textBoxCellName.Text.Length > 0)
            {
                buttonOK.Enabled = true;
            }
            else
            {
                buttonOK.Enabled = false;
            }
        }

        private void textBoxCellName_KeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
            // Limits cell names to letters and digits, plus backspace, because the name becomes
            // part of the file name before ".000".
            if (!char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != (char)8)
                e.Handled = true;
        }

        private void labelOutputFile_TextChanged(object sender, EventArgs e)
        {
            toolTip.SetToolTip(labelOutputFile, labelOutputFile.Text);
        }

        #region Designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBoxTG1Features;
        private System.Windows.Forms.TextBox textBoxExtractionScale;
        private System.Windows.Forms.TextBox textBoxCellName;
        private System.Windows.Forms.TextBox textBoxOutputFolder;
        private System.Windows.Forms.Label labelOutputFile;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// Disposing the components container also disposes the tooltip, which was created with
        /// that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportFromNISDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxTG1Features = new System.Windows.Forms.CheckBox();
            this.textBoxExtractionScale = new System.Windows.Forms.TextBox();
            this.textBoxCellName = new System.Windows.Forms.TextBox();
            this.textBoxOutputFolder = new System.Windows.Forms.TextBox();
            this.labelOutputFile = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // checkBoxTG1Features
            // 
            resources.ApplyResources(this.checkBoxTG1Features, "checkBoxTG1Features");
            this.checkBoxTG1Features.Name = "checkBoxTG1Features";
            this.checkBoxTG1Features.UseVisualStyleBackColor = true;
            // 
            // textBoxExtractionScale
            // 
            resources.ApplyResources(this.textBoxExtractionScale, "textBoxExtractionScale");
            this.textBoxExtractionScale.Name = "textBoxExtractionScale";
            this.textBoxExtractionScale.TextChanged += new System.EventHandler(this.textBoxExtractionScale_TextChanged);
            this.textBoxExtractionScale.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxExtractionScale_KeyPress);
            // 
            // textBoxCellName
            // 
            resources.ApplyResources(this.textBoxCellName, "textBoxCellName");
            this.textBoxCellName.Name = "textBoxCellName";
            this.textBoxCellName.TextChanged += new System.EventHandler(this.textBoxCellName_TextChanged);
            this.textBoxCellName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxCellName_KeyPress);
            // 
            // textBoxOutputFolder
            // 
            this.textBoxOutputFolder.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.textBoxOutputFolder, "textBoxOutputFolder");
            this.textBoxOutputFolder.Name = "textBoxOutputFolder";
            this.textBoxOutputFolder.TextChanged += new System.EventHandler(this.textBoxOutputFolder_TextChanged);
            // 
            // labelOutputFile
            // 
            resources.ApplyResources(this.labelOutputFile, "labelOutputFile");
            this.labelOutputFile.Name = "labelOutputFile";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 100;
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 100;
            this.toolTip.ReshowDelay = 20;
            // 
            // ExportFromNISDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelOutputFile);
            this.Controls.Add(this.textBoxOutputFolder);
            this.Controls.Add(this.textBoxCellName);
            this.Controls.Add(this.textBoxExtractionScale);
            this.Controls.Add(this.checkBoxTG1Features);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.DialogText = "Generate QC Cell";
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportFromNISDialog";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.ExportFromNISDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
