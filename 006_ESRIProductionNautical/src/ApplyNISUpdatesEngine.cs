using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of ApplyNISUpdatesEngineClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("A74857E5-3176-4673-A747-58CF0A3BFB71")]
	[CoClass(typeof(ApplyNISUpdatesEngineClass))]
	public interface ApplyNISUpdatesEngine : IApplyNISUpdatesEngine
	{
	}
}
