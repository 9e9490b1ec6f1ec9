/*
 * Shows a modeless settings form for dividing a channel: the number of divisions, a search radius
 * in pixels, a division method, and a resolution level. The constructor reads each setting from a
 * property manager, falls back to a constant when a property is absent, parses and range-checks
 * the values, and derives the resolution from the stored slider tic. Load copies the fields into
 * the controls, and the equal-distance radio handler enables or disables the resolution controls
 * and clamps the division count to the chosen method's maximum. Continue writes the control values
 * back to the fields and the property manager and then hides the form. Cancel resets the controls
 * from the fields and the last saved method. Callers read the results through read-only
 * properties, which hold what the constructor or Continue stored, except DivideMethod, which
 * follows the radio buttons as they change.
 */
using System.Windows.Forms;
using ESRI.Production.Engine;
using PropertyManager = ESRI.Production.Engine.PropertyManager;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands
{
    /// <summary>
    /// Summary description for DivideChannelSettingsDialog.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("BDC10D72-DF9B-44b0-A009-C9C9C370EC37")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DivideChannelSettingsDialog : BaseModelessDialog, IDivideChannelSettingsDialog
    {
        private int m_iNumDivisions;             //The number of divisions 
        private int m_iSearchPixels;             //The search radius
        /// <summary>
        /// Only the value 1 selects the equal-distance limit in MaxDivisions and the equal-distance
        /// button in Cancel; any other value is treated as Thiessen.
        /// </summary>
        private int m_iDivideMethod;             //The divide method 1 = EqualDistance  2 = Thiessen
        /// <summary>
        /// Expected to lie within the trackbar's range of 1 to 8; ResolutionFromTic turns it into
        /// m_iResolution.
        /// </summary>
        private int m_iResolutionTic;            //The resolution tic for the slider bar
        private int m_iResolution;               //The resolution for the thiessen method
        private int m_iMaxDivisionsED;           //The Max number of divisions for equal distance method
        private int m_iMaxDivisionsT;            //The Max number of divisions for thiessen method
        /// <summary>
        /// Updated only by the constructor and by Continue, so Cancel can undo radio-button changes
        /// made since the last Continue.
        /// </summary>
        private int m_iSavedDivideMethod;        //The divide method last saved, restored on cancel

        /// <summary>
        /// Read in the constructor and written in Continue; both use the same project key for every
        /// setting.
        /// </summary>
        private IPropertyManager m_ipPropertyManager;

        #region Constructor
        public DivideChannelSettingsDialog()
        {
            // Each temporary holds either the stored property text or the hard-coded constant, and
            // is parsed only after all six have been gathered.
            string sTempNumDivisions= "";             
            string sTempSearchPixels= "";             
            string sTempDivideMethod= "";            
            string sTempResTic= "";
            string sTempMaxDivisionsED = "";
            string sTempMaxDivisionsT = "";
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            try
            {
                // Each block below follows the same pattern: read the property as a string if it
                // exists, otherwise take the matching constant.
                m_ipPropertyManager = new PropertyManager();
                // initialize class variables from the property manager
                if (m_ipPropertyManager.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_NUMDIVISIONS))
                {
                    sTempNumDivisions = m_ipPropertyManager.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_NUMDIVISIONS);
                }
                else
                {
                    sTempNumDivisions = Constants.HC_DIVIDECHANNEL_NUMDIVISIONS;
                }
                if (m_ipPropertyManager.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_SEARCHPIXELS))
                {
                    sTempSearchPixels = m_ipPropertyManager.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_SEARCHPIXELS);
                }
                else
                {
                    sTempSearchPixels = Constants.HC_DIVIDECHANNEL_SEARCHPIXELS;
                }
                if (m_ipPropertyManager.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_DIVIDEMETHOD))
                {
                    sTempDivideMethod = m_ipPropertyManager.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_DIVIDEMETHOD);
                }
                else
                {
                    sTempDivideMethod = Constants.HC_DIVIDECHANNEL_DIVIDEMETHOD;
                }
                if (m_ipPropertyManager.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_RESOLUTIONTIC))
                {
                    sTempResTic = m_ipPropertyManager.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_RESOLUTIONTIC);
                }
                else
                {
                    sTempResTic = Constants.HC_DIVIDECHANNEL_RESOLUTIONTIC;
                }
                if (m_ipPropertyManager.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_MAXDIVISIONS_ED))
                {
                    sTempMaxDivisionsED = m_ipPropertyManager.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_MAXDIVISIONS_ED);
                }
                else
                {
                    sTempMaxDivisionsED = Constants.HC_DIVIDECHANNEL_MAXDIVISIONS_ED;
                }
                if (m_ipPropertyManager.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_MAXDIVISIONS_T))
                {
                    sTempMaxDivisionsT = m_ipPropertyManager.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_MAXDIVISIONS_T);
                }
                else
                {
                    sTempMaxDivisionsT = Constants.HC_DIVIDECHANNEL_MAXDIVISIONS_T;
                }

                // The two maxima and the divide method are parsed first because
                // IsValidNumDivisions reads MaxDivisions, which depends on DivideMethod; moving
                // these lines below the check would compare against zero limits.
                m_iMaxDivisionsED = ConvertStringToInt(sTempMaxDivisionsED);
                m_iMaxDivisionsT = ConvertStringToInt(sTempMaxDivisionsT);
                m_iDivideMethod = ConvertStringToInt(sTempDivideMethod);
                m_iSavedDivideMethod = m_iDivideMethod;
                // With method 1 and an equal-distance maximum of 20, the text "12" passes and is
                // parsed; "1" or "25" falls to the else branch.
                if (IsValidNumDivisions(sTempNumDivisions))
                {
                    m_iNumDivisions = ConvertStringToInt(sTempNumDivisions); 
                }
                else
                {
                    // This fallback matches the initial value the designer gives
                    // DivisionsNumericUpDown.
                    m_iNumDivisions = 4;
                }
                if (IsValidSearchPixels(sTempSearchPixels))
                {
                    m_iSearchPixels = ConvertStringToInt(sTempSearchPixels);
                }
                else
                {
                    // This fallback matches the initial value the designer gives
                    // SearchNumericUpDown.
                    m_iSearchPixels = 7;
                }
                // The tic is not range-checked here; a tic outside 1 to 8 still gives a resolution
                // of 17 through the default case.
                m_iResolutionTic = ConvertStringToInt(sTempResTic);
                // get the resolution based on the  tic
                m_iResolution = ResolutionFromTic(m_iResolutionTic);
            }
            catch (System.Exception exc)
            {
                // Convert.ToInt32 throws on text that does not parse, so any field that would have
                // been assigned after the failure keeps its default of zero.
                ExceptionHandler.HandleException(Resources.ESRINauticalDivideChannelTool, exc);
            }
        }
        #endregion

        #region clean up
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion //clean up

        #region Properties

        public int NumDivisions
        {
            get 
            {
                return m_iNumDivisions;
            }
        }

        public int SearchPixels
        {
            get
            {
                return m_iSearchPixels;
            }
        }

        public int DivideMethod
        {
            get
            {
                return m_iDivideMethod;
            }
        }

        public int Resolution
        {
            get
            {
                return m_iResolution;
            }
        }

        public int MaxDivisions
        {
            get
            {
                // This tracks m_iDivideMethod as it changes with the radio buttons, so the limit
                // can change before Continue is pressed.
                if (this.DivideMethod == 1)
                {
                    return m_iMaxDivisionsED;
                }
                else
                {
                    return m_iMaxDivisionsT;
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Calls the Base Class method
        /// </summary>
        public void Show()
        {            
            base.Show();
        }

        /// <summary>
        /// Calls the Base Class method
        /// </summary>
        public void Hide()
        {
            base.Hide();
        }

        /// <summary>
        /// Validates the number of divisions. The range must be between 2 and MaxDivisions
        /// </summary>
        private bool IsValidNumDivisions(string sText)
        {
            bool bValid = false;
            // Allowing at most two characters rejects "100" before parsing; "-5" passes the length
            // test but fails the lower bound.
            if (sText.Length < 3)  //sText must have fewer than three letters
            {
                long lValue = System.Convert.ToInt32(sText);
                // Conversion happens before the range test, so two-character text that is not
                // numeric throws here instead of returning false.
                if (lValue >= 2 && lValue <= this.MaxDivisions)
                {
                    bValid = true;
                }
            }
            return bValid;
        }

        /// <summary>
        /// Validates the search pixels. The range must be between 1 and 100
        /// </summary>
        private bool IsValidSearchPixels(string sText)
        {
            bool bValid = false;
            // At most three characters: "100" passes the range, "101" fails it, and "1000" is
            // rejected by length before parsing.
            if (sText.Length < 4)  //sText must have fewer than four letters
            {
                long lValue = System.Convert.ToInt32(sText);
                if (lValue >= 1 && lValue <= 100)
                {
                    bValid = true;
                }
            }
            return bValid;
        }


        private int ConvertStringToInt(string sText)
        {
            int lValue = 0;
            // Throws FormatException for non-numeric text and OverflowException beyond the int
            // range; every caller relies on an enclosing try/catch.
            lValue = System.Convert.ToInt32(sText);
            return lValue;
        }

        /// <summary>
        /// Cancel button resets the settings 
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // reset the local fields and the UI fields
            if (m_iSavedDivideMethod == 1)
            {
                // Checking either button fires rbnEqualDistance_CheckedChanged when the state
                // changes, because the two buttons share a group box; that handler updates
                // m_iDivideMethod and may clamp the division count.
                rbnEqualDistance.Checked = true;
            }
            else
            {
                rbnTheissen.Checked = true;
            }
            // Set explicitly as well, because the handler does not fire when the button being
            // checked is already checked.
            m_iDivideMethod = m_iSavedDivideMethod;
            // These fields change only in the constructor and in Continue, so any control edits
            // made since then are discarded.
            DivisionsNumericUpDown.Value = m_iNumDivisions;
            SearchNumericUpDown.Value = m_iSearchPixels;
            tbrResolution.Value = m_iResolutionTic;
            this.Hide();
        }

        /// <summary>
        /// The continue button validates of the values in the fields and 
        /// saves the values back to the property manger
        /// </summary>
        private void btnContinue_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.IWin32Window owner = NativeWindow.FromHandle(this.Handle);

            bool valid = true;
            // Starts as equal distance and becomes "2" whenever the equal-distance button is not
            // checked.
            string sTempDivideMethod = "1";
            try
            {
                //get the UI values into class fields
                m_iNumDivisions = (int)DivisionsNumericUpDown.Value;
                // set the property manager values
                m_ipPropertyManager.SetLongProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_NUMDIVISIONS, m_iNumDivisions);
                //get the UI value for search pixles
                m_iSearchPixels = (int)SearchNumericUpDown.Value;
                // The division count and search pixels are stored as long properties, while the
                // method and tic are stored as strings; the constructor reads all of them back as
                // strings and parses them.
                m_ipPropertyManager.SetLongProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_SEARCHPIXELS, m_iSearchPixels);
                //get the UI value for divide method
                if (rbnEqualDistance.Checked == false)
                {
                    sTempDivideMethod = "2";
                }
                m_iDivideMethod = ConvertStringToInt(sTempDivideMethod);
                // Saving here makes a later Cancel restore this choice rather than the one loaded
                // at construction.
                m_iSavedDivideMethod = m_iDivideMethod;
                m_ipPropertyManager.SetStringProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_DIVIDEMETHOD, sTempDivideMethod);
                //get the UI value for the resolution tic
                m_iResolutionTic = tbrResolution.Value;
                // get the resolution based on the  tic
                m_iResolution = ResolutionFromTic(m_iResolutionTic);
                // set the property manager values
                m_ipPropertyManager.SetStringProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_DIVIDECHANNEL_RESOLUTIONTIC, m_iResolutionTic.ToString());
                
                // all the dialog values are valid so close the dialog
                if (valid)
                {
                   // Hiding keeps the same instance alive, so its fields and controls are still in
                   // place the next time Show is called.
                   Hide(); 
                }
            }
            catch (System.Exception exc)
            {
                // The form stays open, and any setting written before the failure remains in both
                // the fields and the property manager.
                ExceptionHandler.HandleException(Resources.ESRINauticalDivideChannelTool, exc);
            }
        }

        /// <summary>
        /// Maps slider positions 1 to 8 to the listed resolutions; for example, tic 2 gives 11, and
        /// any value outside 1 to 8 gives 17, the same as tic 3.
        /// </summary>
        private int ResolutionFromTic(int iTic)
        {
            int iResolution = 0;
            switch (iTic)
            {
                case 1:
                    iResolution = 5;
                    break;
                case 2:
                    iResolution = 11;
                    break;
                case 3:
                    iResolution = 17;
                    break;
                case 4:
                    iResolution = 29;
                    break;
                case 5:
                    iResolution = 43;
                    break;
                case 6:
                    iResolution = 61;
                    break;
                case 7:
                    iResolution = 73;
                    break;
                case 8:
                    iResolution = 89;
                    break;
                default:
                    iResolution = 17;
                    break;
            }
            return iResolution;
        }

        private void DivideChannelSettingsDialog_Load(object sender, System.EventArgs e)
        {
            // The division count is set before the radio buttons, so a clamp triggered by checking
            // the Thiessen button applies to the loaded value.
            DivisionsNumericUpDown.Value = m_iNumDivisions;
            SearchNumericUpDown.Value = m_iSearchPixels;
            // The resolution label, slider and min/max labels are enabled only for the Thiessen
            // method, matching the rule in the radio handler.
            if (m_iDivideMethod == 1)
            {
                rbnEqualDistance.Checked = true;
                lblResolution.Enabled = false;
                tbrResolution.Enabled = false;
                lblMin.Enabled = false;
                lblMax.Enabled = false;
            }
            else
            {
                rbnTheissen.Checked = true;
                lblResolution.Enabled = true;
                tbrResolution.Enabled = true;
                lblMin.Enabled = true;
                lblMax.Enabled = true;
            }
            // Set last; the trackbar only accepts values within its designer range of 1 to 8.
            tbrResolution.Value = m_iResolutionTic;
        }

        /// <summary>
        /// Only rbnEqualDistance is wired to this handler, and it fires on both check and uncheck,
        /// so it also covers switching to Thiessen.
        /// </summary>
        private void rbnEqualDistance_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rbnEqualDistance.Checked)
            {
                m_iDivideMethod = 1;
                lblResolution.Enabled = false;
                tbrResolution.Enabled = false;
                lblMin.Enabled = false;
                lblMax.Enabled = false;
            }
            else
            {
                m_iDivideMethod = 2;
                lblResolution.Enabled = true;
                tbrResolution.Enabled = true;
                lblMin.Enabled = true;
                lblMax.Enabled = true;
            }
            // If the MaxDivisions are less than the current divisions
            // we need to adjust the divisions to the new Max
            if (DivisionsNumericUpDown.Value > MaxDivisions)
            {
                DivisionsNumericUpDown.Value = MaxDivisions;
            }
        }
        #endregion Methods

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DivideChannelSettingsDialog));
            this.lblDivisions = new System.Windows.Forms.Label();
            this.lblSearch = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnContinue = new System.Windows.Forms.Button();
            this.lblResolution = new System.Windows.Forms.Label();
            this.tbrResolution = new System.Windows.Forms.TrackBar();
            this.lblMin = new System.Windows.Forms.Label();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblDivideMethod = new System.Windows.Forms.Label();
            this.gbxDivideMethod = new System.Windows.Forms.GroupBox();
            this.rbnEqualDistance = new System.Windows.Forms.RadioButton();
            this.rbnTheissen = new System.Windows.Forms.RadioButton();
            this.DivisionsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.SearchNumericUpDown = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.tbrResolution)).BeginInit();
            this.gbxDivideMethod.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DivisionsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SearchNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDivisions
            // 
            resources.ApplyResources(this.lblDivisions, "lblDivisions");
            this.lblDivisions.Name = "lblDivisions";
            // 
            // lblSearch
            // 
            resources.ApplyResources(this.lblSearch, "lblSearch");
            this.lblSearch.Name = "lblSearch";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnContinue
            // 
            resources.ApplyResources(this.btnContinue, "btnContinue");
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.UseVisualStyleBackColor = true;
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // lblResolution
            // 
            resources.ApplyResources(this.lblResolution, "lblResolution");
            this.lblResolution.Name = "lblResolution";
            // 
            // tbrResolution
            // 
            resources.ApplyResources(this.tbrResolution, "tbrResolution");
            this.tbrResolution.Maximum = 8;
            this.tbrResolution.Minimum = 1;
            this.tbrResolution.Name = "tbrResolution";
            this.tbrResolution.Tag = global::ESRI.Production.Nautical.Properties.Resources.PublisherDialogName;
            this.tbrResolution.Value = 2;
            // 
            // lblMin
            // 
            resources.ApplyResources(this.lblMin, "lblMin");
            this.lblMin.Name = "lblMin";
            // 
            // lblMax
            // 
            resources.ApplyResources(this.lblMax, "lblMax");
            this.lblMax.Name = "lblMax";
            // 
            // lblDivideMethod
            // 
            resources.ApplyResources(this.lblDivideMethod, "lblDivideMethod");
            this.lblDivideMethod.Name = "lblDivideMethod";
            // 
            // gbxDivideMethod
            // 
            this.gbxDivideMethod.Controls.Add(this.rbnEqualDistance);
            this.gbxDivideMethod.Controls.Add(this.rbnTheissen);
            resources.ApplyResources(this.gbxDivideMethod, "gbxDivideMethod");
            this.gbxDivideMethod.Name = "gbxDivideMethod";
            this.gbxDivideMethod.TabStop = false;
            // 
            // rbnEqualDistance
            // 
            resources.ApplyResources(this.rbnEqualDistance, "rbnEqualDistance");
            this.rbnEqualDistance.Checked = true;
            this.rbnEqualDistance.Name = "rbnEqualDistance";
            this.rbnEqualDistance.TabStop = true;
            this.rbnEqualDistance.UseVisualStyleBackColor = true;
            this.rbnEqualDistance.CheckedChanged += new System.EventHandler(this.rbnEqualDistance_CheckedChanged);
            // 
            // rbnTheissen
            // 
            resources.ApplyResources(this.rbnTheissen, "rbnTheissen");
            this.rbnTheissen.Name = "rbnTheissen";
            this.rbnTheissen.UseVisualStyleBackColor = true;
            // 
            // DivisionsNumericUpDown
            // 
            resources.ApplyResources(this.DivisionsNumericUpDown, "DivisionsNumericUpDown");
            this.DivisionsNumericUpDown.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.DivisionsNumericUpDown.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.DivisionsNumericUpDown.Name = "DivisionsNumericUpDown";
            this.DivisionsNumericUpDown.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // SearchNumericUpDown
            // 
            resources.ApplyResources(this.SearchNumericUpDown, "SearchNumericUpDown");
            this.SearchNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.SearchNumericUpDown.Name = "SearchNumericUpDown";
            this.SearchNumericUpDown.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            // 
            // DivideChannelSettingsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.SearchNumericUpDown);
            this.Controls.Add(this.DivisionsNumericUpDown);
            this.Controls.Add(this.lblDivisions);
            this.Controls.Add(this.lblSearch);
            this.Controls.Add(this.lblDivideMethod);
            this.Controls.Add(this.gbxDivideMethod);
            this.Controls.Add(this.lblResolution);
            this.Controls.Add(this.tbrResolution);
            this.Controls.Add(this.lblMin);
            this.Controls.Add(this.lblMax);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnContinue);
            this.DialogText = "Divide Channel Settings";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DivideChannelSettingsDialog";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.DivideChannelSettingsDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tbrResolution)).EndInit();
            this.gbxDivideMethod.ResumeLayout(false);
            this.gbxDivideMethod.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DivisionsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SearchNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code 

        #region private members
            private System.ComponentModel.IContainer components;
            private Label lblDivisions;
            private Label lblSearch;
            private Button btnCancel;
            private Button btnContinue;
            private Label lblResolution;
            /// <summary>
            /// The designer sets the range to 1 to 8, matching the cases handled by
            /// ResolutionFromTic.
            /// </summary>
            private TrackBar tbrResolution;
            private Label lblMin;
            private Label lblMax;
            private Label lblDivideMethod;
            private GroupBox gbxDivideMethod;
            private RadioButton rbnTheissen;
            private RadioButton rbnEqualDistance;
            /// <summary>
            /// The designer sets a range of 2 to 20 with a start value of 4; changing the method
            /// may lower the value to MaxDivisions.
            /// </summary>
            private NumericUpDown DivisionsNumericUpDown;
            /// <summary>
            /// The designer sets a minimum of 1 and leaves the maximum at the NumericUpDown default
            /// of 100, the same upper bound IsValidSearchPixels uses.
            /// </summary>
            private NumericUpDown SearchNumericUpDown;
        #endregion
    }
}
