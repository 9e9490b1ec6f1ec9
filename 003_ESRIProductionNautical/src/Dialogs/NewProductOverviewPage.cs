/*
 * Builds the first page of the new-product wizard. On load it takes the entry properties from the
 * owning wizard, fills the labels from resources and writes a bulleted list of the coming steps,
 * with a chart layout or an S57 layout chosen by solution type. The checkbox stores a hide flag
 * for the current solution type in the property manager, and the wizard's Initialize reads that
 * flag to decide whether to add this page. The link opens a topic in a compiled help file under
 * the help directory. The checkbox handler relies on the entry-properties field that the load
 * handler sets.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common;
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Nautical.Engine;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// The NewProductWizard is a designed to be the first page people see when going through the
    /// New Product UI for Nautical S57 and Chart Panels.  
    /// </summary>
    /// <remarks>
    /// This page should give them information about what the wizard will contain. It should also
    /// have a checkbox that allows the user to determine whether or not to show this page.
    /// </remarks>
    [Guid("60DC170C-9CB8-47BA-AB63-96DAC44E758F")]
    public class NewProductOverviewPage : WizardPage
    {
        /// <summary>
        /// Set in OverviewPage_Load from the owning wizard and read again by the checkbox handler
        /// to pick which hide flag to write.
        /// </summary>
        private INauticalEntryProperties m_ipNauticalEntryProperties;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.CheckBox DontShowWelcomePageCheckbox;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Label introductionLabel;
        private System.Windows.Forms.Label introductionLabel2;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label m_oEnvironmentTypeLabel;

        /// <summary>
        /// NewProductOverviewPage Constructor - sets up the page with the title and subtitle
        /// text described by properties.
        /// </summary>
        public NewProductOverviewPage()
        {
            // Title and subtitle are set before InitializeComponent, so they come from the
            // resource strings rather than the designer.
            Title = Properties.Resources.NPWOverviewPageTitle;
            Subtitle = Properties.Resources.NPWOverviewPageSubTitle;

            InitializeComponent();            
        }

        private void OverviewPage_Load(object sender, EventArgs e)
        {
            BaseWizardSheet wizard = GetWizard();

            // The cast throws InvalidCastException if the page is hosted by any sheet other than
            // NewProductWizard.
            m_ipNauticalEntryProperties = ((NewProductWizard)wizard).NauticalEntryProperties;

            introductionLabel.Text = Properties.Resources.NPWOverviewPageIntroductionText;
            introductionLabel2.Text = Properties.Resources.NPWOverviewPageLinkLabelText;
            // The environment-type label is always cleared here and never filled elsewhere in this
            // class.
            m_oEnvironmentTypeLabel.Text = "";

            // Chart solutions get a nested list in which the AOI and panel-metadata steps sit
            // under the chart-panel creation step; other solutions get a flat four-step list.
            if (((INauticalEngineUtils)new NauticalEngineUtilsClass()).IsChartType(
                m_ipNauticalEntryProperties.Metadata.SolutionType))
            {
                richTextBox1.Clear();
                // After Clear the caret is at the end, so each SelectedText assignment appends a
                // paragraph in order.
                richTextBox1.SelectedText = Properties.Resources.
                    NPWOverviewPageBulletTextProductMetadataInformation + "\n";
                richTextBox1.SelectedText = Properties.Resources.
                    NPWOverviewPageBulletTextChartPanelCreationProcess + "\n";
                // SelectionIndent applies to the text inserted after it, so only the next two
                // paragraphs are indented 15 pixels.
                richTextBox1.SelectionIndent = 15;
                richTextBox1.SelectedText = Properties.Resources.
                    NPWOverviewPageBulletTextAOISelection + "\n";
                richTextBox1.SelectedText = Properties.Resources.
                    NPWOverviewPageBulletTextPanelMetadata + "\n";
                // Resetting to 0 keeps the summary step at the outer level.
                richTextBox1.SelectionIndent = 0;
                richTextBox1.SelectedText = Properties.Resources.
                    NPWOverviewPageBulletTextSummary + "\n";
            }
            else
            {
                richTextBox1.Clear();
                // Assigning Lines replaces the whole text with four unindented paragraphs.
                richTextBox1.Lines = new string[] { 
                    Properties.Resources.NPWOverviewPageBulletTextAOISelection, 
                    Properties.Resources.NPWOverviewPageBulletTextProductNameDefinition, 
                    Properties.Resources.NPWOverviewPageBulletTextProductMetadataInformation, Properties.Resources.NPWOverviewPageBulletTextSummary};
            }

            // Selecting everything before turning on SelectionBullet marks every paragraph as a
            // bullet, including the indented ones.
            richTextBox1.SelectAll();
            richTextBox1.SelectionBullet = true;
        }

        /// <summary>
        /// OverviewPage_SetActive
        /// </summary>
        /// <param name="sender">Handled to sender</param>
        /// <param name="e">CancelEventArgs</param>
        private void OverviewPage_SetActive(object sender, CancelEventArgs e)
        {
            // Only Next is enabled, because this page is the first one added to the wizard.
            SetWizardButtons(WizardButtons.Next);
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {            
            // The directory may come back with or without a trailing backslash. The check below
            // makes the appended file name join correctly either way.
            string sHelpPath = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.HelpDir);

            if (!sHelpPath.EndsWith("\\"))
            {
                sHelpPath += "\\";
            }

            sHelpPath += "help\\ArcInfoMain.chm";

            // The file URL is the help file, and sTopic is passed unchanged as the topic to open
            // within it.
            string sPath = "file://" + sHelpPath;

            string sTopic = "Nautical_Solution.chm::/010600000312000000.htm";

            Help.ShowHelp(this, sPath, sTopic);
        }

        /// <summary>
        /// Event handling for the Show This Page Next Time Checkbox
        /// state changing.
        /// </summary>
        /// <param name="sender"> source of the event</param>
        /// <param name="e">event arguments</param>
        private void DontShowWelcomePageCheckbox_CheckedChanged(
            object sender, EventArgs e)
        {
            // The handler writes the flag on every change, true when checked and false when
            // unchecked, so unchecking the box restores the page the next time the wizard starts.
            IPropertyManager pm = new PropertyManagerClass();

            if (DontShowWelcomePageCheckbox.Checked == true)
            {
                // This test lists the CSType and CSIType values directly. It matches the test in
                // the wizard's Initialize, so the page writes the same flag that the wizard later
                // reads.
                if (m_ipNauticalEntryProperties.Metadata.SolutionType ==
                    NauticalSolutionType.CSType ||
                    m_ipNauticalEntryProperties.Metadata.SolutionType ==
                    NauticalSolutionType.CSIType)
                {
                    pm.SetBooleanProperty(
                        Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                        Constants.PM_PROPERTY_HIDE_CHART_NPW_OVERVIEW_PAGE,
                        true);
                }
                else
                {
                    pm.SetBooleanProperty(
                        Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                        Constants.PM_PROPERTY_HIDE_S57_NPW_OVERVIEW_PAGE,
                        true);
                }
            }
            else
            {
                if (m_ipNauticalEntryProperties.Metadata.SolutionType ==
                    NauticalSolutionType.CSType ||
                    m_ipNauticalEntryProperties.Metadata.SolutionType ==
                    NauticalSolutionType.CSIType)
                {
                    pm.SetBooleanProperty(
                        Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                        Constants.PM_PROPERTY_HIDE_CHART_NPW_OVERVIEW_PAGE,
                        false);
                }
                else
                {
                    pm.SetBooleanProperty(
                        Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                        Constants.PM_PROPERTY_HIDE_S57_NPW_OVERVIEW_PAGE,
                        false);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit dispose. The base class is still called
            // on both paths.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NewProductOverviewPage));
            this.DontShowWelcomePageCheckbox = new System.Windows.Forms.CheckBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.introductionLabel = new System.Windows.Forms.Label();
            this.introductionLabel2 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.m_oEnvironmentTypeLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // DontShowWelcomePageCheckbox
            // 
            resources.ApplyResources(this.DontShowWelcomePageCheckbox, "DontShowWelcomePageCheckbox");
            this.DontShowWelcomePageCheckbox.Name = "DontShowWelcomePageCheckbox";
            this.DontShowWelcomePageCheckbox.UseVisualStyleBackColor = true;
            this.DontShowWelcomePageCheckbox.CheckedChanged += new System.EventHandler(this.DontShowWelcomePageCheckbox_CheckedChanged);
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.TabStop = false;
            // 
            // introductionLabel
            // 
            resources.ApplyResources(this.introductionLabel, "introductionLabel");
            this.introductionLabel.Name = "introductionLabel";
            // 
            // introductionLabel2
            // 
            resources.ApplyResources(this.introductionLabel2, "introductionLabel2");
            this.introductionLabel2.Name = "introductionLabel2";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // m_oEnvironmentTypeLabel
            // 
            resources.ApplyResources(this.m_oEnvironmentTypeLabel, "m_oEnvironmentTypeLabel");
            this.m_oEnvironmentTypeLabel.Name = "m_oEnvironmentTypeLabel";
            // 
            // NewProductOverviewPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_oEnvironmentTypeLabel);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.introductionLabel2);
            this.Controls.Add(this.DontShowWelcomePageCheckbox);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.introductionLabel);
            this.Name = "NewProductOverviewPage";
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.OverviewPage_SetActive);
            this.Load += new System.EventHandler(this.OverviewPage_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
