using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of ApplyNISUpdatesCommandClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("8C729173-8D4C-493F-8E81-EF7C2E8AF3EB")]
	[CoClass(typeof(ApplyNISUpdatesCommandClass))]
	public interface ApplyNISUpdatesCommand : IApplyNISUpdatesCommand
	{
	}
}
