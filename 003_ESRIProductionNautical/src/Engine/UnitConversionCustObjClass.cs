using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The units in which the values of new features are entered: metres until set otherwise.
    /// </summary>
    [ComVisible(true), Guid("C68BDFDD-5706-4AAF-9958-B485C8169862"), ClassInterface(ClassInterfaceType.None)]
    public class UnitConversionCustObjClass : IUnitConversionCustObj, IPopulateCustomFields
    {
        public UnitConversionCustObjClass()
        {
            DUNI = pltsNauticalUnits.pltsMetres;
            HUNI = pltsNauticalUnits.pltsMetres;
            PUNI = pltsNauticalUnits.pltsL_Metres;
        }

        public pltsNauticalUnits DUNI { get; set; }
        public pltsNauticalUnits HUNI { get; set; }
        public pltsNauticalUnits PUNI { get; set; }

        /// <summary>The product whose features are entered.</summary>
        public void Initialize(IProductConfiguration ipProductConfiguration)
        {
            m_ipProductConfiguration = ipProductConfiguration;
        }

        private IProductConfiguration m_ipProductConfiguration;

        /// <summary>The Product Library (CKB) the application works with; none set throws.</summary>
        public IProductLibrary GetCKB()
        {
            IExtensionManager ipExtensions = new ArcApplicationPropertiesClass().ExtensionManager;
            IFrameworkExtension ipFramework = ipExtensions == null ? null : ipExtensions.FindExtension(Constants.HC_PRODUCTIONFRAMEWORK_EXTENSION_NAME) as IFrameworkExtension;
            if (ipFramework == null || ipFramework.ProductLibrary == null || ipFramework.ProductLibrary.Workspace == null)
            {
                throw new InvalidOperationException("No Product Library is set.");
            }
            return ipFramework.ProductLibrary;
        }

        /// <summary>
        /// Takes the depth, height and position units chosen in the unit selection (where chosen);
        /// a chosen value that is no unit throws.
        /// </summary>
        public void ValidateUnitSettings()
        {
            DUNI = ChosenUnits(Properties.Resources.PLTSUnitSelectionDUNIProperty, DUNI);
            HUNI = ChosenUnits(Properties.Resources.PLTSUnitSelectionHUNIProperty, HUNI);
            PUNI = ChosenUnits(Properties.Resources.PLTSUnitSelectionPUNIProperty, PUNI);
        }

        private static pltsNauticalUnits ChosenUnits(string sProperty, pltsNauticalUnits eDefault)
        {
            IPropertyManager ipPropertyManager = new PropertyManagerClass();
            if (!ipPropertyManager.DoesPropertyExist(Properties.Resources.PLTSUnitSelectionProjectName, sProperty))
            {
                return eDefault;
            }
            int iUnits = ipPropertyManager.GetLongProperty(Properties.Resources.PLTSUnitSelectionProjectName, sProperty);
            if (!Enum.IsDefined(typeof(pltsNauticalUnits), iUnits) || iUnits == (int)pltsNauticalUnits.pltsNone)
            {
                throw new InvalidOperationException(sProperty + ": " + iUnits);
            }
            return (pltsNauticalUnits)iUnits;
        }
    }
}
