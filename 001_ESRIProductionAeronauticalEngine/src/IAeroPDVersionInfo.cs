using System.Runtime.InteropServices;
using System;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// The kind and version of the aeronautical production database.
    /// </summary>
    [ComVisible(true)]
    [Guid("5A07D953-F1A1-4790-A5E4-DBF573D56845")]
    public interface IAeroPDVersionInfo
    {
        AeroPDType Type { get; }
        string Version { get; }
        int Revision { get; }
        void Initialize(ICKBModelVersion ipVersion);
    }
}

