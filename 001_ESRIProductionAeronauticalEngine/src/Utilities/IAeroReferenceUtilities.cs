using System.Runtime.InteropServices;
using System;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// The aeronautical reference context (product library, production database) for scripts.
    /// </summary>
    [ComVisible(true)]
    [Guid("D6CFAD8B-F870-4630-807A-5DF938C22034")]
    public interface IAeroReferenceUtilities
    {
        IAeroPDVersionInfo AeroPDVersion { get; }
        ESRI.Production.Engine.IProductionDatabase ProductionDatabase { get; }
    }
}

