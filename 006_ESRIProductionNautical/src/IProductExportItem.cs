using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// One item of a product export list; it declares no member of its own.
	/// </summary>
	[ComImport]
	[Guid("0F779867-9E47-4686-B193-837A5E621942")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IProductExportItem
	{
	}
}
