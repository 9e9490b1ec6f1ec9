/*
 * Registers a COM-visible command that shows the replacement dictionary form modally over the host
 * application's window, using the command's bitmap as the form's icon. The constructor only fills
 * the base command's display and help fields; all the work happens in OnClick.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Desktop.Commands;
using System.Windows.Forms;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Engine;
namespace ESRI.Production.Aviation.WelreTo
{
    [Guid("7991dfe5-c43e-43bd-9433-209b59870159")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Commands.ReplacementDictionaryCommand")]
    [ComVisible(true)]
    public class ReplacementDictionaryCommand : AeroBaseMxCommand
    {
        public ReplacementDictionaryCommand()
            : base("ESRI.Production.Aviation.WelreTo.Images.Aero_ReplacementDictionary1.png")
        {
            base.m_category = Constants.BELVEDORCategory;
            base.m_caption = Properties.Resources.ReplacementDictionary1;
            base.m_name = base.m_category + "_" + base.m_caption;
            base.m_message = Properties.Resources.ReplacementDictionaryMessage;
            base.m_toolTip = Properties.Resources.ReplacementDictionary;
            base.m_helpID = 35063;
        }

        public override void OnClick()
        {
            try
            {
                // Without an application there is no window handle to own the dialog, so a click
                // does nothing.
                if (base.Application != null)
                {
                    //set the form in the WinForm which is parent of Application
                    using (Forms.ReplacementDictionaryForm frm = new Forms.ReplacementDictionaryForm())
                    {
                        IntPtr hicon = this.m_bitmap.GetHicon();
                        frm.Icon = System.Drawing.Icon.FromHandle(hicon);
                        frm.ShowIcon = true;
                        // Wrapping the application's hWnd with NativeWindow.FromHandle makes the
                        // host window the dialog's owner; the using block disposes the form once
                        // it has closed.
                        frm.ShowDialog(NativeWindow.FromHandle((System.IntPtr)base.Application.hWnd));
                        frm.Close();
                    }
                }
            }
            catch (Exception err)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, err);
            }
        }
    }
}
