/*
 * Exposes AeroReferenceUtilities' version info and production database through a COM-visible
 * instance, because that static class is internal and cannot be created; each read goes through
 * the static getters.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A6C706F5-EC68-4F71-BB34-3431ED233A8E")]
    public class ComAeroReferenceUtilities : IAeroReferenceUtilities
    {
        #region IAeroReferenceUtilities Members
        public IAeroPDVersionInfo AeroPDVersion
        {
            get { return AeroReferenceUtilities.AeroPDVersionInfo; }
        }

        public ESRI.Production.Engine.IProductionDatabase ProductionDatabase
        {
            get { return AeroReferenceUtilities.ProductionDatabase; }
        }
        #endregion
    }
}
