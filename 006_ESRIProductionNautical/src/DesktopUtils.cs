using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of DesktopUtilsClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("E3D1EA1D-DE75-4C02-9104-A893BB0EAFA7")]
	[CoClass(typeof(DesktopUtilsClass))]
	public interface DesktopUtils : IDesktopUtils
	{
	}
}
