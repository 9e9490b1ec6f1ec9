using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of NauticalDeleteCommandClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("8DC49457-54E5-43BA-B460-DED3B22F9A2E")]
	[CoClass(typeof(NauticalDeleteCommandClass))]
	public interface NauticalDeleteCommand : INauticalDeleteCommand
	{
	}
}
