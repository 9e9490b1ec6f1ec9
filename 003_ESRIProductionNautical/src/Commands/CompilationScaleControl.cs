/*
 * Lets the user edit a compilation scale as a whole number and stores it as a nautical property.
 * Initialize must run first: it attaches to the shared NauticalProperties object, subscribes once
 * to its saved event and loads the stored value into the text box. Typing is limited to digits.
 * Enter, Tab, or the first mouse-leave after SetCompletionNotify commits the text through
 * setValue. setValue writes the value only when it changed and then tells the nautical extension.
 * m_uiCompilationScale always holds the last committed value, which invalid input and Ctrl+Z fall
 * back to.
 */
#pragma warning disable CA1416 // Validate platform compatibility
#pragma warning disable CA2200
#pragma warning disable CA2122
#pragma warning disable CA1068
#pragma warning disable CA1806
#pragma warning disable CA1416
#pragma warning disable CA1060

using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.SystemUI;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.GeoDatabaseDistributed;
using ESRI.ArcGIS.Display;
using System.Xml.XPath;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Version;

using ESRI.ArcGIS.AxControls;

namespace ESRI.Production.Nautical.Commands
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CompilationScaleControl : UserControl
    {
        #region Private Variables

        private Dialogs.NauticalProperties m_oNauticalEnvironment = null;
        /// <summary>
        /// Last committed scale; restored when input is empty or does not parse, and on Ctrl+Z.
        /// </summary>
        private uint m_uiCompilationScale;
        private String m_sPropName;
        private String m_sNauticalProps;
        private ICompletionNotify m_complete;
        /// <summary>
        /// Set by SetCompletionNotify and cleared on the next mouse-leave, so that leave commits
        /// only once.
        /// </summary>
        private bool m_focused;
        private IApplication m_ipApp;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txbCompScale;
        private System.Windows.Forms.ToolTip toolTip1;

        # endregion
        
        #region Constructor

        public CompilationScaleControl()
        {
            InitializeComponent();
            toolTip1.SetToolTip(txbCompScale, Properties.Resources.NauticalCompilationScaleToolTip);
        }

        # endregion

        public void Initialize(IApplication app, String sNauticalProps, String sPropName)
        {
            // Guard keeps repeated Initialize calls from adding duplicate NauticalPropertiesSaved
            // handlers.
            if (m_oNauticalEnvironment == null)
            {
                m_oNauticalEnvironment = Dialogs.NauticalProperties.GetInstance(false);
                m_oNauticalEnvironment.NauticalPropertiesSaved += new Dialogs.NauticalProperties.NauticalPropertiesSavedEvent(NauticalPropertiesSavedListener);
            }
            // Reset so the box shows "0" when no stored property exists.
            m_uiCompilationScale = 0;
            m_sNauticalProps = sNauticalProps;
            m_sPropName = sPropName;
            m_ipApp = app;
            getValue();
        }

        public void SetEnabled(bool bEnabled)
        {
            txbCompScale.Enabled = bEnabled;
        }

        public void SetCompletionNotify(ICompletionNotify complete)
        {
            m_complete = complete;
            m_focused = true;
        }

        #region Private Methods

        private void txbCompScale_KeyPress(object sender, KeyPressEventArgs e)
        {
            //ignore non-numeric input
            if (!Char.IsDigit(e.KeyChar) && Convert.ToInt32(e.KeyChar) != 8)
            {
                // Character 8 is Backspace and passes through; any other non-digit is swallowed.
                // Pasted text bypasses this check, so KeyDown and setValue deal with it.
                e.Handled = true;
            }
        }

        private void txbCompScale_KeyUp(object sender, KeyEventArgs e)
        {
            //If Enter or Tab keys pressed, set value
            if (e.KeyValue == 9 || e.KeyValue == 13)
            {
                // Key values 9 and 13 are Tab and Enter.
                setValue();
            }
        }

        private void txbCompScale_KeyDown(object sender, KeyEventArgs e)
        {
            //If Ctrl+Z pressed, undo
            if (e.Control && e.KeyValue == 90)
            {
                // Key value 90 is Z; this restores the last committed value, not an edit history.
                txbCompScale.Text = Convert.ToString(m_uiCompilationScale);
                e.Handled = true;
            }

            // If Ctrl+V, paste a positive integer
            if (e.Control && e.KeyValue == 86)
            {
                // Key value 86 is V. Clipboard text "25000" replaces the box's text and marks the
                // key handled; "-5" or "abc" fails the check and the event is left unhandled.
                int value = -1;
                if (Int32.TryParse(Clipboard.GetText(), out value) && value > 0)
                {
                    txbCompScale.Text = Convert.ToString(value);
                    e.Handled = true;
                }
            }
        }

        private void txbCompScale_MouseLeave(object sender, EventArgs e)
        {
            if (m_focused)
            {
                m_focused = false;
                setValue();
            }
        }

        private void getValue()
        {
            if (m_oNauticalEnvironment.PropertyManager.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_COMP_SCALE_VALUE))
            {
                // The property is stored as a double; Convert.ToUInt32 rounds it, so 12000.6
                // becomes 12001, and it throws OverflowException for negative values.
                m_uiCompilationScale = Convert.ToUInt32(m_oNauticalEnvironment.PropertyManager.GetDoubleProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_COMP_SCALE_VALUE));
            }
            txbCompScale.Text = Convert.ToString(m_uiCompilationScale);
        }

        private void setValue()
        {
            // The completion callback fires before validation, so it runs even when the input is
            // then rejected.
            if (m_complete != null)
            {
                m_complete.SetComplete();
            }
            //If empty text box, restore the previous value and exit
            if (string.IsNullOrEmpty(txbCompScale.Text))
            {
                txbCompScale.Text = Convert.ToString(m_uiCompilationScale);
                return;
            }

            uint uiTemp;
            // Digits alone can still overflow a uint, e.g. "5000000000"; such text is replaced by
            // the previous value.
            if (!uint.TryParse(txbCompScale.Text, out uiTemp))
            {
                txbCompScale.Text = Convert.ToString(m_uiCompilationScale);
                return;
            }
            //If new value is distinct from the old value, update environment
            if (uiTemp != m_uiCompilationScale)
            {
                // An unchanged value skips the write, but the extension below is still notified.
                m_uiCompilationScale = uiTemp;
                m_oNauticalEnvironment.PropertyManager.SetDoubleProperty(m_sNauticalProps, m_sPropName, uiTemp);
            }
            //notify the nautical extension of the compilation scale
            try
            {
                if (m_ipApp != null)
                {
                    // If the extension is not found or does not implement INauticalExtension,
                    // nothing is notified.
                    INauticalExtension pNauticalExtension = m_ipApp.FindExtensionByName(Constants.HC_EXTENSION_NAUTICAL_EDIT) as INauticalExtension;
                    if (pNauticalExtension != null)
                    {
                        pNauticalExtension.ChangeCompScale();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in the lookup or in ChangeCompScale are reported rather than rethrown;
                // the property write above has already happened.
                ESRI.Production.Engine.ExceptionHandler.HandleException(Properties.Resources.NauticalCompilationScaleCommandName, ex);
            }
        }

        private void NauticalPropertiesSavedListener()
        {
            // Reloads after properties are saved elsewhere, overwriting any uncommitted text in
            // the box.
            getValue();
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components owns the tooltip, so disposing it releases the tooltip as well.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txbCompScale = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // txbCompScale
            // 
            this.txbCompScale.AcceptsTab = true;
            this.txbCompScale.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbCompScale.Location = new System.Drawing.Point(0, 0);
            this.txbCompScale.Name = "txbCompScale";
            this.txbCompScale.Size = new System.Drawing.Size(150, 20);
            this.txbCompScale.TabIndex = 0;
            this.txbCompScale.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txbCompScale_KeyDown);
            this.txbCompScale.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txbCompScale_KeyPress);
            this.txbCompScale.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txbCompScale_KeyUp);
            this.txbCompScale.MouseLeave += new System.EventHandler(this.txbCompScale_MouseLeave);
            // 
            // CompilationScaleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txbCompScale);
            this.Name = "CompilationScaleControl";
            this.Size = new System.Drawing.Size(150, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
