using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of NauticalDesktopFunctionFactoryClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("D33D7F0E-C551-4052-A7E0-12640985CA68")]
	[CoClass(typeof(NauticalDesktopFunctionFactoryClass))]
	public interface NauticalDesktopFunctionFactory : ESRI.ArcGIS.Geoprocessing.IGPFunctionFactory
	{
	}
}
