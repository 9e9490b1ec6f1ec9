/*
 * Converts a geodatabase model version object into three read-only values: a product type, a
 * dotted version string and a revision number. The default constructor starts the type at UNKNOWN.
 * The other constructor chains to it and then calls Initialize. Initialize can be called again
 * later and overwrites the fields.
 */
using System;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.DataAccess
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    sealed class AeroPDVersionInfo : IAeroPDVersionInfo
    {
        /// <summary>
        /// Holds UNKNOWN until Initialize sees a model name that matches one of the known cases.
        /// </summary>
        private AeroPDType m_Type;
        /// <summary>
        /// Stays null when Initialize gets a null version or a version with no model.
        /// </summary>
        private string m_Version;
        private int m_Revision;
        public AeroPDVersionInfo()
        {
            m_Type = AeroPDType.UNKNOWN;
        }


        public AeroPDVersionInfo(ICKBModelVersion ipVersion) : this()
        {
            Initialize(ipVersion);
        }

        public AeroPDType Type
        {
            get
            {
                return m_Type;
            }
        }

        public string Version
        {
            get
            {
                return m_Version;
            }
        }
	
        public int Revision
        {
            get 
            { 
                return  m_Revision;
            }
        }

        #region Public Members
        /// <summary>
        /// Does nothing when ipVersion or its Model is null, so the earlier values remain. Errors
        /// are passed to ExceptionHandler with this namespace instead of being thrown.
        /// </summary>
        public void Initialize(ICKBModelVersion ipVersion)
        {
            try
            {
                if (ipVersion != null && ipVersion.Model != null)
                {
                    string modelName = ipVersion.Model.Name;

                    tagCDBVersionData tgCDBVersionData = ipVersion.Version;
                    // Joins the parts with dots, so Major 10, Minor 2 and Edition 1 give "10.2.1".
                    m_Version = tgCDBVersionData.Major.ToString() + "." + tgCDBVersionData.Minor.ToString() + "." + tgCDBVersionData.Edition.ToString();
                    // If this conversion throws, the catch below runs. m_Version keeps its new
                    // value, but m_Revision and m_Type keep their earlier ones.
                    m_Revision = Convert.ToInt32(tgCDBVersionData.Revision);
                    // The name is upper-cased and trimmed before matching, so " ais charting "
                    // maps to CHARTING.
                    switch (modelName.ToUpper().Trim())
                    {
                        case "AIS":
                            m_Type = AeroPDType.AIS;
                            break;
                        case "CHARTING":
                        case "AIS CHARTING":
                            m_Type = AeroPDType.CHARTING;
                            break;
                        case "ZALTELIO":
                            m_Type = AeroPDType.ZALTELIO;
                            break;
                        case "EUROCONTROL":
                            m_Type = AeroPDType.EUROCONTROL;
                            break;
                        default:
                            m_Type = AeroPDType.UNKNOWN;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);

            }
        }

        #endregion
    }
}
