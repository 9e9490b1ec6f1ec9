/*
 * COM collection contract with three methods that add, remove and clear IProductExportItem
 * entries. No method here reads items back.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[Guid("EFCAC350-FD97-45DB-B806-BB8B39A146D8")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IEnumProductExportItems
	{
		void Add([MarshalAs(UnmanagedType.Interface)] IProductExportItem ipExportItem);

		void Clear();

		void Remove([MarshalAs(UnmanagedType.Interface)] IProductExportItem ipExportItem);
	}
}
