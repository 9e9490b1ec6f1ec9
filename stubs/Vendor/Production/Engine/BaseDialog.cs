// Stand-in for the vendor framework's base dialog: a plain form whose caption is its dialog text.
using System;
using System.Windows.Forms;

namespace ESRI.Production.Engine
{
    public class BaseDialog : Form, IDialog
    {
        public BaseDialog()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        /// <summary>True until a derived dialog accepts (its OK sets it false).</summary>
        protected bool m_blnWasCanceled = true;

        /// <summary>True once a derived dialog's OK was pressed.</summary>
        protected bool m_blnWasOKed;

        public bool WasCanceled
        {
            get { return m_blnWasCanceled; }
        }

        /// <summary>Shows the dialog modally, owned by the given window handle (0: no owner).</summary>
        public virtual void DoModal(int hWndParent)
        {
            if (hWndParent == 0)
                ShowDialog();
            else
                ShowDialog(NativeWindow.FromHandle(new IntPtr(hWndParent)));
        }

        public void DoModeless()
        {
            Show();
        }

        /// <summary>The caption of the dialog.</summary>
        public string DialogText
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
