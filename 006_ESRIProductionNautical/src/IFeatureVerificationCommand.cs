using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The command-specific interface of the native FeatureVerificationCommand command; it declares no member of its own.
	/// </summary>
	[ComImport]
	[Guid("253E3A0E-E84E-452A-A7C5-F1CD74C62ABA")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IFeatureVerificationCommand
	{
	}
}
