using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;

namespace UpdateGeodatabaseSchema
{
    /// <summary>
    /// Obtains the product licence and the extension licences the program asks for, and releases
    /// them at shutdown.
    /// </summary>
    internal class LicenseInitializer
    {
        private IAoInitialize m_AoInitialize;
        private readonly List<esriLicenseExtensionCode> m_checkedOutExtensions = new List<esriLicenseExtensionCode>();

        /// <summary>
        /// Initializes the first product of the list that is available, then checks out the
        /// extensions. True when a product is initialized and at least one of the extensions is
        /// checked out (one of them is enough to run).
        /// </summary>
        public bool InitializeApplication(esriLicenseProductCode[] productCodes, esriLicenseExtensionCode[] extensionLics)
        {
            m_AoInitialize = new AoInitializeClass();

            bool productInitialized = false;
            esriLicenseProductCode initializedProduct = 0;
            foreach (esriLicenseProductCode productCode in productCodes)
            {
                if (m_AoInitialize.IsProductCodeAvailable(productCode) == esriLicenseStatus.esriLicenseAvailable
                    && m_AoInitialize.Initialize(productCode) == esriLicenseStatus.esriLicenseCheckedOut)
                {
                    productInitialized = true;
                    initializedProduct = productCode;
                    break;
                }
            }
            if (!productInitialized)
            {
                return false;
            }

            foreach (esriLicenseExtensionCode extensionCode in extensionLics)
            {
                if (m_AoInitialize.IsExtensionCodeAvailable(initializedProduct, extensionCode) == esriLicenseStatus.esriLicenseAvailable
                    && m_AoInitialize.CheckOutExtension(extensionCode) == esriLicenseStatus.esriLicenseCheckedOut)
                {
                    m_checkedOutExtensions.Add(extensionCode);
                }
            }

            return extensionLics.Length == 0 || m_checkedOutExtensions.Count > 0;
        }

        /// <summary>
        /// Checks the extensions back in and shuts the licence down; nothing is done when no
        /// initialization was tried.
        /// </summary>
        public void ShutdownApplication()
        {
            if (m_AoInitialize == null)
            {
                return;
            }

            foreach (esriLicenseExtensionCode extensionCode in m_checkedOutExtensions)
            {
                m_AoInitialize.CheckInExtension(extensionCode);
            }
            m_checkedOutExtensions.Clear();
            m_AoInitialize.Shutdown();
            m_AoInitialize = null;
        }
    }
}
