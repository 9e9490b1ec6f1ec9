/*
 * Runs an external Python script that turns a chosen input text file into an NTM output file, then
 * reports the result from the script's log. The browse handler fills the input box and proposes an
 * output path beside it. The OK handler checks both paths and reads a Notepad registry setting to
 * decide whether to run the script or open the input in Notepad. When it runs the script, it finds
 * Python and the script, runs it hidden, waits for it, and then scans a log named after the output
 * for an error marker. The Application property supplies the window handle used when that log is
 * opened.
 */
namespace ESRI.Production.Nautical.Dialogs
{
    using ESRI.ArcGIS;
    using ESRI.ArcGIS.ADF;
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geometry;
    using ESRI.ArcGIS.Output;
    using ESRI.ArcGIS.SystemUI;
    using ESRI.Production.Desktop;
    using ESRI.Production.Engine;
    using ESRI.Production.Nautical;
    using ESRI.Production.Nautical.Engine;
    using ESRI.Production.Nautical.Utilities;
    using Microsoft.Win32;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [Guid("8FD4AEC7-DAF6-4642-86B1-a7d17929136a")]
    public class NTMParserForm : Form
    {
        private IPLTSUtils m_ipPLTSUtils;
        /// <summary>
        /// Provides the text-file browse dialog used by btnBrowse_Click.
        /// </summary>
        private IPLTSDesktopUtils m_ipPLTSDesktopUtils;
        /// <summary>
        /// Host application; its hWnd is passed to ShellExecute when the error log is opened.
        /// </summary>
        private IApplication m_ipApp;
        private IContainer components=null;
        private TextBox m_txtBELVEDORIn;
        private Label label_;
        private Button m_btnBrowse;
        private Label label1;
        private TextBox m_txtNTMOut;
        private Button m_btnOK;
        private Button m_btnCancel;

        /// <summary>
        /// Win32 ShellExecute, called with the "Open" verb to show the log file in whatever program
        /// is associated with it.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ShellExecute")]
        private static extern IntPtr ShellExecute(IntPtr hWndMain, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

        /// <summary>
        /// NTMParserForm Constructor.
        /// </summary>
        public NTMParserForm()
        {
            this.InitializeComponent();

            this.m_ipPLTSUtils = new PLTSUtilsClass();
            this.m_ipPLTSDesktopUtils = new PLTSDesktopUtilsClass();
        }

        /// <summary>
        /// Sets the Application
        /// </summary>
        public IApplication Application
        {
            get
            {
                return m_ipApp;
            }
            set
            {
                m_ipApp = value;
            }
        }

        /// <summary>
        /// NTMParserForm OK button handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The cursor changes for the whole handler, and the finally block restores it on every
            // path, including the early returns and exceptions.
            IMouseCursor ipMouse = new MouseCursorClass();

            try
            {
                ipMouse.SetCursor(2);

                // The input must be an existing file; if it is not, nothing runs and the dialog
                // stays open for correction.
                if (!File.Exists(this.m_txtBELVEDORIn.Text))
                {
                    MessageBox.Show(Properties.Resources.BELVEDORFileNotValid);
                    return;
                }

                // Only the folder of the output path has to exist; the output file itself is
                // written by the script.
                if (!Directory.Exists(Path.GetDirectoryName(this.m_txtNTMOut.Text)))
                {
                    MessageBox.Show(Properties.Resources.NTMOutPathNotValid);
                    return;
                }

                // When this Notepad key is absent, the parse goes ahead as if fWrap had no value.
                RegistryKey rkNotepad = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Notepad");
                {
                    // fWrap is read only if the key opened, so a missing key yields null instead
                    // of an exception.
                    object oFWrap = (rkNotepad != null) ? rkNotepad.GetValue("fWrap") : null;
                    bool bTryPython = true;
                    // Only a stored integer 1 switches to the Notepad branch; any other value, or
                    // no value, runs the parser.
                    if ((oFWrap != null) && ((int)oFWrap == 1))
                        bTryPython = false;

                    if (bTryPython)
                    {
                        // May be null; when the App Paths entry is present, its default value
                        // overrides the path built below.
                        RegistryKey rkPython = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\Python.exe");
                        string sArcGISVersion = "10.3";
                        // The version string stays 10.3 unless binding to Engine succeeds, in
                        // which case the active runtime's version replaces it.
                        if (RuntimeManager.Bind(ProductCode.Engine))
                        {
                            sArcGISVersion = RuntimeManager.ActiveRuntime.Version;
                        }


                        // Example: with version 10.3 the fallback is
                        // C:\Python27\ArcGIS10.3\Python.exe, and GetValue returns that fallback if
                        // the key has no default value.
                        string sPythonPath = @"C:\Python27\ArcGIS" + sArcGISVersion + @"\Python.exe";
                        if (rkPython != null)
                            sPythonPath = rkPython.GetValue("", sPythonPath) as string;

                        // Whichever path was chosen, registry or fallback, is checked here; a
                        // missing interpreter stops the run with a message and leaves the form
                        // open.
                        if (!File.Exists(sPythonPath))
                        {
                            MessageBox.Show(sPythonPath + " " + Properties.Resources.IsNotFound + "\r\n" + Properties.Resources.PythonNotInstalled);
                            return;
                        }

                        // The script is expected under the production Scripts directory, in
                        // ArcToolbox\Scripts.
                        string sScriptPath = Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.Scripts), "ArcToolbox", "Scripts", "NTMParser.py");
                        if (!File.Exists(sScriptPath))
                        {
                            MessageBox.Show(sScriptPath + " " + Properties.Resources.IsNotFound);
                            return;
                        }

                        // Create NTM file.
                        string sArgs = "\"" + sScriptPath + "\" \"" + this.m_txtBELVEDORIn.Text + "\" \"" + this.m_txtNTMOut.Text + "\" On";
                        // Each path is quoted so that spaces survive, and the trailing On is
                        // passed to the script as given. WaitForExit blocks this handler, and the
                        // UI, until the script ends, so the log is complete before it is read.
                        Process.Start(new ProcessStartInfo(sPythonPath, sArgs) { WindowStyle = ProcessWindowStyle.Hidden }).WaitForExit();

                        // Validate if there were errors during processing.
                        string sNTMOutPath = this.m_txtNTMOut.Text;
                        // The log sits beside the output with the same base name; for example,
                        // C:\charts\a_out.tab gives C:\charts\a_out.log.
                        string sLogPath = Path.Combine(Path.GetDirectoryName(sNTMOutPath), Path.GetFileNameWithoutExtension(sNTMOutPath) + ".log");
                        // The dialog closes before the log is examined; the code below still runs
                        // and reports through message boxes that have no owner form.
                        this.Close();
                        // If there is no log, no completion message is shown at all and the method
                        // just ends.
                        if (!File.Exists(sLogPath))
                            return;
                        bool bErrorsFoundInLog = false;
                        using (StreamReader sr = new StreamReader(sLogPath))
                        {
                            string sLine;
                            while ((sLine = sr.ReadLine()) != null)
                            {
                                // Matches the whole line exactly and case-sensitively, and stops
                                // reading at the first match.
                                if (sLine == "** Errors were encountered during processing... **")
                                {
                                    bErrorsFoundInLog = true;
                                    break;
                                }
                            }
                        }

                        // The summary lists the output and log paths; the error variant adds a
                        // prompt and offers Yes/No.
                        string sMessage = Properties.Resources.ParsingComplete + "\r\n \r\n" + Properties.Resources.OutputFile + sNTMOutPath;
                        sMessage = sMessage + "\r\n" + Properties.Resources.LogFile + sLogPath ;
                        if (bErrorsFoundInLog)
                        {
                            if (System.Windows.Forms.MessageBox.Show(sMessage + "\r\n \r\n" + Properties.Resources.SeeErrorLog, Properties.Resources.NTMParserCmdName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                            {
                                // Yes opens the log through the shell, with the host window as
                                // parent.
                                ShellExecute(new System.IntPtr(m_ipApp.hWnd), "Open", sLogPath, "", "", 1);
                            }
                        }
                        else System.Windows.Forms.MessageBox.Show(sMessage);
                    }
                    else // if Word Wrap enabled, launch notepad with .belvedor file as input so user can disable
                    {
                        // Runs when fWrap is 1: the user is told to turn the setting off, the
                        // input file opens in Notepad, and no parsing happens.
                        MessageBox.Show(Properties.Resources.TurnOffWordWrap, Properties.Resources.NTMParserCmdName);
                        Process.Start("notepad.exe", this.m_txtBELVEDORIn.Text);
                        this.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure, including from the registry read, the process start or the log
                // reading, goes to the shared exception handler instead of propagating.
                ExceptionsUtilities.HandleException(exc);
            }
            finally
            {
                ipMouse.SetCursor(0);
            }
        }

        /// <summary>
        /// NTMParserForm Cancel button handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Input Files Browse button handler.
        /// Handles opening the Browse For File Dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // A null or empty result means no file was chosen, and both boxes keep their
                // values.
                string sFilename = this.m_ipPLTSDesktopUtils.BrowseForTextFile(Handle.ToInt32(), Properties.Resources.SelBELVEDORFile, "OK", "");
                if (!string.IsNullOrEmpty(sFilename))
                {
                    this.m_txtBELVEDORIn.Text = sFilename;

                    // Set default NTM output as the same input file with "_out" extention
                    string sOutDir = Path.GetDirectoryName(sFilename);
                    // Example: C:\charts\a.txt proposes C:\charts\a_out.tab, which the user can
                    // still edit before OK.
                    string sOutFile = Path.GetFileNameWithoutExtension(sFilename) + "_out.tab";
                    this.m_txtNTMOut.Text = Path.Combine(sOutDir, sOutFile);
                }
            }
            catch (Exception exc)
            {
                ExceptionsUtilities.HandleException(exc);
            }
        }

        /// <summary>
        /// Form dispose method.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on explicit disposal, not from the
            // finalizer.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize Form Components.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources=new System.ComponentModel.ComponentResourceManager(typeof(NTMParserForm));
            this.m_txtBELVEDORIn = new System.Windows.Forms.TextBox();
            this.label_ = new System.Windows.Forms.Label();
            this.m_btnBrowse = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtNTMOut = new System.Windows.Forms.TextBox();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_txtBELVEDORIn
            // 
            resources.ApplyResources(this.m_txtBELVEDORIn, "m_txtBELVEDORIn");
            this.m_txtBELVEDORIn.Name = "m_txtBELVEDORIn";
            // 
            // label_
            // 
            resources.ApplyResources(this.label_, "label_");
            this.label_.Name = "label_";
            // 
            // m_btnBrowse
            // 
            resources.ApplyResources(this.m_btnBrowse, "m_btnBrowse");
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.UseVisualStyleBackColor = true;
            this.m_btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_txtNTMOut
            // 
            resources.ApplyResources(this.m_txtNTMOut, "m_txtNTMOut");
            this.m_txtNTMOut.Name = "m_txtNTMOut";
            // 
            // m_btnOK
            // 
            resources.ApplyResources(this.m_btnOK, "m_btnOK");
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // NTMParserForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_txtNTMOut);
            this.Controls.Add(this.m_btnBrowse);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_);
            this.Controls.Add(this.m_txtBELVEDORIn);
            this.Name = "NTMParserForm";
            this.ShowIcon=false;
            this.ShowInTaskbar=false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
