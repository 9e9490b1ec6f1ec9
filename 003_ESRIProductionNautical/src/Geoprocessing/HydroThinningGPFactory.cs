/*
 * Registers a COM geoprocessing function factory that publishes the single HydroThinning tool.
 * GetFunctionNames and GetFunctionName take the tool's name object from a new HydroThinningGP, and
 * GetFunction creates that tool when given the same name. PathName places the system toolbox
 * location at the engine root directory.
 */
using Microsoft.Win32;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.Production.Nautical.Properties;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.ADF;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical.Geoprocessing
{
    /// <summary>
    /// Summary description for HydroThinningGPFactory.cs.
    /// </summary>
    [Guid("d0a689f0-d338-42a8-b7cb-0e5c878a5956")]
    [ProgId("ESRI.Production.Nautical.PointThinnnerFactory")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class HydroThinningGPFactory : IGPFunctionFactory, IGPSystemToolboxLocation
    {
        /// <summary>
        /// Overwritten on every read of PathName.
        /// </summary>
        string m_sPath = "";

        #region Constructor
       
        public HydroThinningGPFactory()
        {
        }
        /// <summary>
        /// Adds the class to the GP function factories component category during COM registration;
        /// Unreg removes it on unregistration.
        /// </summary>
        [ComRegisterFunction()]
        private static void Reg(string regKey)
        {
            ESRI.ArcGIS.ADF.CATIDs.GPFunctionFactories.Register(regKey);
        }
        [ComUnregisterFunction()]
        private static void Unreg(string regKey)
        {
            ESRI.ArcGIS.ADF.CATIDs.GPFunctionFactories.Unregister(regKey);
        }

        #endregion

        #region IGPFunctionFactory Members

        public ESRI.ArcGIS.Geoprocessing.IGPFunction GetFunction(string Name)
        {
            // Exact, case-sensitive match; any other name returns null.
            if (Name == "HydroThinning")
            {
                return new HydroThinningGP();
            }
            return null;
        }

        public ESRI.ArcGIS.esriSystem.UID CLSID
        {
            get 
            { 
                UID pUID = new UIDClass();
                // Same GUID as the class's Guid attribute.
                pUID.Value = "{d0a689f0-d338-42a8-b7cb-0e5c878a5956}";
                return pUID;
            }
        }

        public ESRI.ArcGIS.Geodatabase.IEnumGPName GetFunctionNames()
        {
            IArray pFunctionArray = new EnumGPNameClass();
            pFunctionArray.Add(GetFunctionName("HydroThinning"));
            return pFunctionArray as IEnumGPName;
       }

        public string Name
        {
            get { return Resources.ESRIHydroThinningTools; }
        }

        public ESRI.ArcGIS.Geoprocessing.IEnumGPEnvironment GetFunctionEnvironments()
        {
            return null;
        }

        public string Alias
        {
            get { return Resources.ESRIHydroThinningTools; }
        }

        public ESRI.ArcGIS.Geodatabase.IGPName GetFunctionName(string Name)
        {
            // The name object comes from a new function's FullName, which also names this factory
            // as its creator.
            return GetFunction(Name).FullName as IGPName;
        }

        #endregion

        #region IGPSystemToolboxLocation

        public string PathName
        {
            get
            {
                // Recomputed on each read, so a value assigned through the setter is replaced.
                m_sPath = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.enumEngineRoot);
                return m_sPath;  
            }
            set
            {
                m_sPath = value;
            }
        }
        #endregion

    }
}
