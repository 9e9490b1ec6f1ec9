/*
 * Starts the application by checking out an ArcGIS Advanced license with the Aviation Charting and
 * Aviation Airports extensions. If that succeeds, it opens the schema update form; if not, it
 * shows an error box. In both cases the licenses are released before exiting.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;

namespace UpdateGeodatabaseSchema
{
    static class Program
    {
        /// <summary>
        /// Static field, so the same initializer both checks out and later releases the licenses.
        /// </summary>
        private static LicenseInitializer m_AOLicenseInitializer = new LicenseInitializer();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            {
                //ESRI License Initializer generated code.
                //Do not make any call to ArcObjects after ShutdownApplication()
                if (m_AOLicenseInitializer.InitializeApplication(new[] {esriLicenseProductCode.esriLicenseProductCodeAdvanced}
                , new esriLicenseExtensionCode[] { esriLicenseExtensionCode.esriLicenseExtensionCodeAviationCharting , esriLicenseExtensionCode.esriLicenseExtensionCodeAviationAirports}))
                {
                    // These settings must come before Application.Run creates the first window.
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new FormUpdateGeodatabaseModel());
                }
                else
                {
                    // Without the required licenses no form opens, and the message names the
                    // needed products.
                    System.Windows.Forms.MessageBox.Show(
                      "Unable to get license to start the application. Application requires ArcGIS Advanced Desktop with Aviation Charting or Aviation Airports license.", "Update Geodatabase Schema", 
                      MessageBoxButtons.OK,
                      MessageBoxIcon.Hand);
                }
                // Reached after the form closes or after the error box, so the license is always
                // released, and no ArcObjects call may follow it.
                m_AOLicenseInitializer.ShutdownApplication();
            }


        }
    }
}
