using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of TrackDeleteCommandClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("09F8A661-1FB5-40FD-A8B3-C7AF8F209532")]
	[CoClass(typeof(TrackDeleteCommandClass))]
	public interface TrackDeleteCommand : ITrackDeleteCommand
	{
	}
}
