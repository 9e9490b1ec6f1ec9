using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of AppendSoundingToSoundingGroupClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("BA7FD169-DA3A-4DD2-B31C-D0A0778C1269")]
	[CoClass(typeof(AppendSoundingToSoundingGroupClass))]
	public interface AppendSoundingToSoundingGroup : IAppendSoundingToSoundingGroup
	{
	}
}
