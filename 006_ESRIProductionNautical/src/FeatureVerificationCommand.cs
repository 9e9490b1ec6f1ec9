using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of FeatureVerificationCommandClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("C65614C5-3F8D-45BD-9065-967A74F6D9CD")]
	[CoClass(typeof(FeatureVerificationCommandClass))]
	public interface FeatureVerificationCommand : IFeatureVerificationCommand
	{
	}
}
