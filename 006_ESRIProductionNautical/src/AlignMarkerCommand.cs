using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of AlignMarkerCommandClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("FCB64155-29C0-4D0A-94BF-74CE5AFD7A68")]
	[CoClass(typeof(AlignMarkerCommandClass))]
	public interface AlignMarkerCommand : IAlignMarkerCommand
	{
	}
}
