/*
 * A WinForms user control that pairs a caption with a drop-down list of nautical units and keeps
 * the chosen unit in the property manager. Initialize fills the list from the given enum values
 * and preselects the stored unit, or the first item when nothing is stored. Choosing a unit saves
 * it under the project name and property name, then passes it to the first unit-conversion custom
 * object of the nautical edit extension's product configuration. Initialize must run before any
 * selection, because the change handler relies on the property name and the application.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;
using static ESRI.Production.Nautical.StaticUtilities;

namespace ESRI.Production.Nautical.Commands
{
    /// <summary>
    /// Winforms Control for 'pltsNauticalUnits'
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class UnitsDropdownControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Label lblCaption;
        private ComboBox cmbDropdown;

        IS57Utils m_ipS57utils;
        IPropertyManager m_ipPropertyManager;

        /// <summary>
        /// The integer value of the unit last read or saved, compared against each new selection so
        /// the same unit is not written twice.
        /// </summary>
        int m_iCurrentUnit;
        /// <summary>
        /// The key used with the property manager, which also decides whether HUNI, DUNI or PUNI is
        /// set on the conversion object.
        /// </summary>
        string m_sPropName;
        IApplication m_ipApp;

        /// <summary>
        /// Constructor
        /// </summary>
        public UnitsDropdownControl()
        {
            m_ipS57utils = new S57Utils();
            m_ipPropertyManager = new ESRI.Production.Engine.PropertyManager();

            // With -1, any real unit counts as a change, so the first selection is always saved.
            m_iCurrentUnit = -1; // invalid

            InitializeComponent();
        }

        /// <summary>
        /// Set the caption, the stored property name and the units offered in the list
        /// </summary>
        public void Initialize(string sLabel, string sPropName,ArrayList arrItems, IApplication ipApp)
        {
            lblCaption.Text = sLabel;
            m_sPropName = sPropName;
            // The application is stored before the list is filled because setting SelectedIndex
            // below fires the change handler, which looks up the edit extension through it.
            m_ipApp = ipApp;

            if (m_ipPropertyManager.DoesPropertyExist(Resources.PLTSUnitSelectionProjectName, m_sPropName))
            {
                // If the stored unit is not among arrItems, nothing is selected, and the fallback
                // below is skipped because the value is not negative.
                m_iCurrentUnit = m_ipPropertyManager.GetLongProperty(Resources.PLTSUnitSelectionProjectName, m_sPropName);
            }

            int count = arrItems.Count;
            for (int i = 0; i < count; i++)
            {
                pltsNauticalUnits unit = (pltsNauticalUnits)arrItems[i];
                string sType = EnumToString.NauticalUnitsToString(unit);
                cmbDropdown.Items.Add(sType);

                // When the stored unit matches, the handler fires but sees no change and writes
                // nothing.
                if ((int)unit == m_iCurrentUnit)
                {
                    cmbDropdown.SelectedIndex = i;
                }
            }

            if (m_iCurrentUnit < 0 && count > 0)
            {
                // With no stored value this selection fires the handler, which saves the first
                // unit and pushes it to the conversion object.
                cmbDropdown.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// dispose
        /// </summary>
        /// <param name="disposing"></param>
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
            this.lblCaption = new Label();
            this.cmbDropdown = new ComboBox();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Location = new System.Drawing.Point(4, 4);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(0, 13);
            this.lblCaption.TabIndex = 0;
            // 
            // cmbDropdown
            // 
            this.cmbDropdown.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDropdown.FormattingEnabled = true;
            this.cmbDropdown.Location = new System.Drawing.Point(36, 1);
            this.cmbDropdown.Name = "cmbDropdown";
            this.cmbDropdown.Size = new System.Drawing.Size(146, 21);
            this.cmbDropdown.TabIndex = 1;
            this.cmbDropdown.SelectedValueChanged += new EventHandler(this.cmbDropdown_SelectedValueChanged);
            this.cmbDropdown.DropDownClosed += new EventHandler(this.cmbDropdown_DropDownClosed);
            // 
            // UnitsDropdownControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.cmbDropdown);
            this.Controls.Add(this.lblCaption);
            this.Name = "UnitsDropdownControl";
            this.Size = new System.Drawing.Size(183, 24);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void cmbDropdown_SelectedValueChanged(object sender, EventArgs e)
        {
            if (cmbDropdown.SelectedItem == null)
                return;

            string sText = cmbDropdown.SelectedItem.ToString();
            pltsNauticalUnits unit = StringToEnum.StringToNauticalUnits(sText);

            int iUnit = (int)unit;

            // This check stops repeated writes, for example when DropDownClosed runs the handler
            // again for the same unit.
            if (iUnit != m_iCurrentUnit)
            {
                // set the value in pm
                m_ipPropertyManager.SetLongProperty(Resources.PLTSUnitSelectionProjectName, m_sPropName, iUnit);

                // update the value to the storage object
                m_iCurrentUnit = iUnit;

                IEditExtension editExt = (IEditExtension)
                    ((IExtensionManager)m_ipApp).FindExtension(Constants.HC_EXTENSION_NAUTICAL_EDIT);

                // Without a configuration or workspace, the unit is still saved in the property
                // manager but no conversion object is updated.
                if (editExt.ProductConfiguration != null &&
                    editExt.ProductConfiguration.Workspace != null)
                {
                    IPopulateCustomFieldsCollection ipPCFC = editExt.ProductConfiguration as IPopulateCustomFieldsCollection;

                    for (int i = 0; i < ipPCFC.Count; i++)
                    {
                        IPopulateCustomFields pcf = ipPCFC.Item(i);

                        if (pcf is IUnitConversionCustObj)
                        {
                            IUnitConversionCustObj ipUCCO = pcf as IUnitConversionCustObj;

                            // By this point the property manager already holds the value, so an
                            // unknown property name throws only after the save.
                            if (m_sPropName == Resources.PLTSUnitSelectionHUNIProperty)
                                ipUCCO.HUNI = unit;
                            else if (m_sPropName == Resources.PLTSUnitSelectionDUNIProperty)
                                ipUCCO.DUNI = unit;
                            else if (m_sPropName == Resources.PLTSUnitSelectionPUNIProperty)
                                ipUCCO.PUNI = unit;
                            else
                                throw new Exception("Unexpected unit conversion property name!");

                            // Only the first unit-conversion object found in the collection gets
                            // the new unit.
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enables or disables the caption and the dropdown
        /// </summary>
        /// <param name="bEnabled"></param>
        public void SetEnabled(bool bEnabled)
        {
            this.lblCaption.Enabled = bEnabled;
            cmbDropdown.Enabled = bEnabled;
        }

        private void cmbDropdown_DropDownClosed(object sender, EventArgs e)
        {
            // The handler ignores its arguments, so passing null is enough.
            cmbDropdown_SelectedValueChanged(sender, null);
        }
    }
}
