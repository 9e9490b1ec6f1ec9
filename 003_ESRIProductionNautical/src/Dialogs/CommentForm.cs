/*
 * A fixed-size modal dialog with a multiline, vertically scrolling box for the comment text. OK
 * and Cancel, also reached by Enter and Escape, close it with the matching dialog result.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Dialogs
{
	/// <summary>
	/// Edits the comment of a notice to mariners row.
	/// </summary>
	[ComVisible(false)]
	public class CommentForm : Form
	{
		private TextBox m_txtComment;
		private Button m_btnOK;
		private Button m_btnCancel;

		public CommentForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Reads and writes the text box directly, so a caller sets it before showing the form and
		/// reads it back after OK.
		/// </summary>
		public string Comment
		{
			get { return m_txtComment.Text; }
			set { m_txtComment.Text = value; }
		}

		private void InitializeComponent()
		{
			m_txtComment = new TextBox();
			m_btnOK = new Button();
			m_btnCancel = new Button();
			SuspendLayout();

			m_txtComment.SetBounds(12, 12, 360, 120);
			m_txtComment.Multiline = true;
			m_txtComment.ScrollBars = ScrollBars.Vertical;
			m_btnOK.SetBounds(212, 142, 75, 24);
			m_btnOK.Text = "OK";
			m_btnOK.DialogResult = DialogResult.OK;
			m_btnCancel.SetBounds(297, 142, 75, 24);
			m_btnCancel.Text = "Cancel";
			m_btnCancel.DialogResult = DialogResult.Cancel;

			AcceptButton = m_btnOK;
			CancelButton = m_btnCancel;
			ClientSize = new System.Drawing.Size(384, 176);
			Controls.AddRange(new Control[] { m_txtComment, m_btnOK, m_btnCancel });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Properties.Resources.Comment;
			ResumeLayout(false);
		}
	}
}
