// Stand-in for the host's UnitConverter CoClass interface (esriSystem).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComImport, Guid("F14D3C64-3270-451D-9B3F-BDD51DBFA83D"), CoClass(typeof(UnitConverterClass))]
    public interface UnitConverter : IUnitConverter
    {
    }
}
