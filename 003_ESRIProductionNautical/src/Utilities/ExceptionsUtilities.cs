/*
 * Shows an exception to the user in an error message box titled with the extension's name, giving
 * its source, message and stack trace.
 */
namespace ESRI.Production.Nautical.Utilities
{
    using System;
    using System.Windows.Forms;
    using ESRI.Production.Nautical.Properties;

    [System.Runtime.InteropServices.GuidAttribute("6702DA09-4E4F-4DE2-B8DA-1116E04015EF")]
    public class ExceptionsUtilities
    {
        public static void HandleException(Exception e)
        {
            // The source line is left out when the exception has no source.
            string s = !string.IsNullOrEmpty(e.Source) ? "Source: " + e.Source + "\r\n" : "";
            MessageBox.Show(s + "Description: " + e.Message + "\r\nStack trace: " + e.StackTrace, Resources.NauticalSolutionExtension_Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

    }
}
