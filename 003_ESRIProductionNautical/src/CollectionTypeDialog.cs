/*
 * Shows a fixed dialog where the user picks aggregation or association from an option set, and
 * exposes the choice through CollectionType. OK maps the checked item to an enum value, clears the
 * base dialog's canceled flag and hides the form. Cancel resets the choice to unknown and hides
 * it. Callers read CollectionType once the form is hidden.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;


namespace ESRI.Production.Nautical
{
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]

    [System.Runtime.InteropServices.GuidAttribute("31806334-6EBE-42ee-91A4-AD4903AF1E8D")]
    [System.Runtime.InteropServices.ComVisible(true)]
	public class CollectionTypeDialog : ESRI.Production.Engine.BaseDialog, ICollectionTypeDialog
	{
		#region Private members
        private pltsCollectionType m_eCollType;
		
		private bool m_bDisposed;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet OptionsetCollType;
		private UltraButton btnOk;
		private UltraButton btnCancel;
		private System.Windows.Forms.GroupBox groupBoxCollType;
		private System.ComponentModel.IContainer components;
		#endregion

		public CollectionTypeDialog()
		{
			
			InitializeComponent();
		}
		#region Public Properties
		public pltsCollectionType CollectionType
		{
			get
			{
				return m_eCollType;
			}
		}
		#endregion	
        #region Event handlers
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // The match is on DisplayText, which ApplyResources sets from the localized resources,
            // not on DataValue. If the resource display names differ from the item texts, the
            // choice falls through to unknown.
            if (OptionsetCollType.CheckedItem.DisplayText == Properties.Resources.AggregationDisplayName)
            {
                this.m_eCollType = pltsCollectionType.pltsCollectionTypeAggregation;
            }
            else if (OptionsetCollType.CheckedItem.DisplayText == Properties.Resources.AssociationDisplayName)
            {
                this.m_eCollType = pltsCollectionType.pltsCollectionTypeAssociation;
            }
            else
            {
                this.m_eCollType = pltsCollectionType.pltsCollectionTypeUnknown;
            }
            // Only OK clears the canceled flag, and Cancel leaves it unchanged. Hide keeps the
            // form alive so the caller can still read the result.
            this.m_blnWasCanceled = false;
            this.Hide();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Cancel always reports unknown, even if the user had checked an option.
            this.m_eCollType = pltsCollectionType.pltsCollectionTypeUnknown;
            this.Hide();
        }
		#endregion

		#region IDisposable - member functions
		protected override void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls no-ops, so components and the base dialog are
			// disposed only once.
			if (!m_bDisposed)
			{
				if (disposing)
				{
					if (components != null)
					{
						components.Dispose();
					}
				}
                base.Dispose(disposing);
				m_bDisposed = true;
			}
		}
        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollectionTypeDialog));
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            this.OptionsetCollType = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.groupBoxCollType = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.OptionsetCollType)).BeginInit();
            this.groupBoxCollType.SuspendLayout();
            this.SuspendLayout();
            // 
            // OptionsetCollType
            // 
            this.OptionsetCollType.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.OptionsetCollType.CheckedIndex = 0;
            this.OptionsetCollType.ItemAppearance = appearance1;
            valueListItem1.DataValue = "Aggregation";
            resources.ApplyResources(valueListItem1, "valueListItem1");
            valueListItem2.DataValue = "Association";
            resources.ApplyResources(valueListItem2, "valueListItem2");
            this.OptionsetCollType.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
            this.OptionsetCollType.ItemSpacingVertical = 12;
            resources.ApplyResources(this.OptionsetCollType, "OptionsetCollType");
            this.OptionsetCollType.Name = "OptionsetCollType";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBoxCollType
            // 
            this.groupBoxCollType.Controls.Add(this.btnCancel);
            this.groupBoxCollType.Controls.Add(this.btnOk);
            this.groupBoxCollType.Controls.Add(this.OptionsetCollType);
            resources.ApplyResources(this.groupBoxCollType, "groupBoxCollType");
            this.groupBoxCollType.Name = "groupBoxCollType";
            this.groupBoxCollType.TabStop = false;
            // 
            // CollectionTypeDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.groupBoxCollType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CollectionTypeDialog";
            ((System.ComponentModel.ISupportInitialize)(this.OptionsetCollType)).EndInit();
            this.groupBoxCollType.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
