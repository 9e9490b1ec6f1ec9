using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of BatchCopyAndPasteCommandClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("E071193C-F314-4035-84E3-1BCA712C4506")]
	[CoClass(typeof(BatchCopyAndPasteCommandClass))]
	public interface BatchCopyAndPasteCommand : IBatchCopyAndPasteCommand
	{
	}
}
