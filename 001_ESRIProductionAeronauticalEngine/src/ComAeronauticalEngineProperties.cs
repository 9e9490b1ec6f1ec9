/*
 * Stateless COM-facing IAeronauticalProperties. Each member forwards to the static
 * AeronauticalEngineProperties, except AeroPDVersionInfo, which reads AeroReferenceUtilities
 * instead. As a result, every instance sees and changes the same shared settings.
 */
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine
{
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Aeronautical.Engine.ComAeronauticalProperties")]
    internal sealed class ComAeronauticalEngineProperties : IAeronauticalProperties
    {
        public ComAeronauticalEngineProperties()
        {
        }

        public string LogFileDirectory
        {
            get
            {
                return AeronauticalEngineProperties.LogFileDirectory;
            }
            set
            {
                AeronauticalEngineProperties.LogFileDirectory = value;
            }
        }

        public IAeroPDVersionInfo AeroPDVersionInfo
        {
            get
            {
                // The value comes from AeroReferenceUtilities, not from
                // AeronauticalEngineProperties.AeroPDVersionInfo, so the two may return different
                // objects.
                return AeroReferenceUtilities.AeroPDVersionInfo;
            }
        }

        public IMasterCartoFCPairManager MasterCartoFCPairManager
        {
            get
            {
                return AeronauticalEngineProperties.MasterCartoFCPairManager;
            }
        }

        public ICartoExceptionManager CartoExceptionManager
        {
            get
            {
                return AeronauticalEngineProperties.CartoExceptionManager;
            }
        }

        public IWorkspace AeronauticalProductionWorkspace
        {
            get
            {
                return AeronauticalEngineProperties.AeronauticalProductionWorkspace;
            }
            set
            {
                // Goes through the static setter, so the change-flag logic there applies and the
                // next Save resets the PD environment.
                AeronauticalEngineProperties.AeronauticalProductionWorkspace = value;
            }
        }
    }
}
