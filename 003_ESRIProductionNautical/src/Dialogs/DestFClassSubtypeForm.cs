/*
 * A modal picker over a drop-down list that the caller fills through cmbFeatureClassSubtype. The
 * first entry is preselected when the form loads, and OK copies the chosen entry's text into
 * DestinationCode.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Dialogs
{
	/// <summary>
	/// Picks the destination layer and subtype of a notice to mariners action from the entries
	/// "Layer [code:Subtype]" its caller lists; DestinationCode is the entry chosen (empty when
	/// cancelled).
	/// </summary>
	[ComVisible(false)]
	public class DestFClassSubtypeForm : Form
	{
		internal ComboBox cmbFeatureClassSubtype;
		private Button m_btnOK;
		private Button m_btnCancel;

		public DestFClassSubtypeForm()
		{
			InitializeComponent();
			// Cancel leaves this empty value in place, so an empty DestinationCode means nothing
			// was picked.
			DestinationCode = string.Empty;
		}

		public string DestinationCode { get; private set; }

		private void btnOK_Click(object sender, EventArgs e)
		{
			// When the list has no entries, SelectedItem is null and the result stays empty even
			// after OK.
			DestinationCode = cmbFeatureClassSubtype.SelectedItem == null ? string.Empty : cmbFeatureClassSubtype.SelectedItem.ToString();
		}

		private void DestFClassSubtypeForm_Load(object sender, EventArgs e)
		{
			if (cmbFeatureClassSubtype.Items.Count > 0)
				cmbFeatureClassSubtype.SelectedIndex = 0;
		}

		private void InitializeComponent()
		{
			Label lblSubtype = new Label();
			cmbFeatureClassSubtype = new ComboBox();
			m_btnOK = new Button();
			m_btnCancel = new Button();
			SuspendLayout();

			lblSubtype.SetBounds(12, 12, 360, 16);
			lblSubtype.Text = Properties.Resources.TargetLayerFieldName;
			cmbFeatureClassSubtype.SetBounds(12, 32, 360, 21);
			cmbFeatureClassSubtype.DropDownStyle = ComboBoxStyle.DropDownList;
			m_btnOK.SetBounds(212, 64, 75, 24);
			m_btnOK.Text = "OK";
			m_btnOK.DialogResult = DialogResult.OK;
			m_btnOK.Click += new EventHandler(btnOK_Click);
			m_btnCancel.SetBounds(297, 64, 75, 24);
			m_btnCancel.Text = "Cancel";
			m_btnCancel.DialogResult = DialogResult.Cancel;

			AcceptButton = m_btnOK;
			CancelButton = m_btnCancel;
			ClientSize = new System.Drawing.Size(384, 98);
			Controls.AddRange(new Control[] { lblSubtype, cmbFeatureClassSubtype, m_btnOK, m_btnCancel });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Properties.Resources.NoticeToMariners;
			Load += new EventHandler(DestFClassSubtypeForm_Load);
			ResumeLayout(false);
		}
	}
}
