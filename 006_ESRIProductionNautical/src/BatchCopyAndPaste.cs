using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of BatchCopyAndPasteClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("8034D106-9278-4CC4-8E22-FCE846C93BED")]
	[CoClass(typeof(BatchCopyAndPasteClass))]
	public interface BatchCopyAndPaste : IBatchCopyAndPaste
	{
	}
}
