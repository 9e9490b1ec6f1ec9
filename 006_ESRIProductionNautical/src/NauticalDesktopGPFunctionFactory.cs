using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of NauticalDesktopGPFunctionFactoryClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("9691F3BB-14B8-4A06-A40C-0A60EAEE4C62")]
	[CoClass(typeof(NauticalDesktopGPFunctionFactoryClass))]
	public interface NauticalDesktopGPFunctionFactory : ESRI.ArcGIS.Geoprocessing.IGPFunctionFactory
	{
	}
}
