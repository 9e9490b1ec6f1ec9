using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of EditExtensionClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("1FA2FB61-D802-4D1A-AC2D-59F14331545A")]
	[CoClass(typeof(EditExtensionClass))]
	public interface EditExtension : IEditExtension
	{
	}
}
