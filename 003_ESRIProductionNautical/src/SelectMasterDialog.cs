/*
 * Shows a list of master keys and lets the user pick one. A caller passes an enumerator and count
 * to InitializeList, which fills the list box, sizes its horizontal scroll to the widest entry and
 * disables OK. Choosing an item enables OK. Clicking OK stores the chosen text, clears
 * m_blnWasCanceled and hides the form, after which SelectedMaster returns it; until then it
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("601C12BA-E14E-4ce1-B921-F0EFB6A67961")]
	public class SelectMasterDialog : BaseDialog, ISelectMasterDialog
	{

		#region constructor/destructor/ Dispose
		public SelectMasterDialog()
		{
			this.InitializeComponent();
			m_sSelectedMaster = null;
		}
		~SelectMasterDialog()
		{
			m_sSelectedMaster = null;
		}

		public void InitializeList(IEnumerator pMasterKeys, int intCount)
		{
			if (pMasterKeys != null)
			{
				String[] strMasters = new String[intCount];

				// Rewinds the enumerator so filling starts from the first key even if the caller
				// already advanced it.
				pMasterKeys.Reset();
				for (int i = 0; i < intCount; i++)
				{
					// If the enumerator yields fewer keys than intCount, the array is trimmed to
					// the count read, so AddRange receives no null slots; for example, intCount 5
					// with 3 keys gives a length-3 array.
					if(!(pMasterKeys.MoveNext()))
					{
						Array.Resize(ref strMasters, i);
						break;
					}
					// Each key must be a string, or this cast throws InvalidCastException.
					strMasters[i] = (string)pMasterKeys.Current;
				}
				MasterListBox.Items.AddRange(strMasters);
				int intMaxLength = 0;
				string strMaxString = null;
				for(int i =0; i < MasterListBox.Items.Count; i++)
				{
                    if (MasterListBox.Items[i].ToString().Length > intMaxLength)
					{
                        strMaxString = MasterListBox.Items[i].ToString();
						intMaxLength = strMaxString.Length;
					}
				}
				MasterListBox.HorizontalScrollbar = true;
				// The widest entry's pixel width in the list font becomes the horizontal extent,
				// so the scrollbar can reveal the whole of the longest key.
				int iExtent = (int) MasterListBox.CreateGraphics().MeasureString(strMaxString, MasterListBox.Font).Width;
				MasterListBox.HorizontalExtent = iExtent;
				// OK stays disabled until SelectedIndexChanged enables it.
				cmdOK.Enabled = false;
			}
		}
		#endregion

		#region private members
		private string m_sSelectedMaster;
		#endregion

		#region Public members
		public string SelectedMaster
        {
			get
            {
				return m_sSelectedMaster;
			}
		}
		#endregion
		
        #region Dispose
        private bool m_bDisposed = false;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods
        // Event handler for the OK dialog button - this method hides the dialog.
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (this.MasterListBox.SelectedItem != null)
            {
                m_sSelectedMaster = this.MasterListBox.SelectedItem.ToString();
                m_blnWasCanceled = false;
                // Hiding rather than closing keeps the instance alive, so SelectedMaster can still
                // be read afterwards.
                this.Hide();
            }
        }

        /// <summary>
        /// Event handler for the listSelectedItem Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MasterListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.cmdOK.Enabled = true;
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Form designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.MasterListBox = new System.Windows.Forms.ListBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // MasterListBox
            // 
            this.MasterListBox.FormattingEnabled = true;
            this.MasterListBox.Location = new System.Drawing.Point(13, 13);
            this.MasterListBox.Name = "MasterListBox";
            this.MasterListBox.Size = new System.Drawing.Size(259, 212);
            this.MasterListBox.TabIndex = 0;
            this.MasterListBox.SelectedIndexChanged += new System.EventHandler(this.MasterListBox_SelectedIndexChanged);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(196, 227);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = Resources.SelectMasterDialogCommandOK;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // SelectMasterDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.MasterListBox);
            this.DialogText = Resources.SelectMasterDialogCaption;
            this.Name = "Jordan";
            this.Text = Resources.SelectMasterDialogCaption;
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox MasterListBox;
        private System.Windows.Forms.Button cmdOK;

        #endregion
	}
}
