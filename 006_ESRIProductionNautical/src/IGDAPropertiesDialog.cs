/*
 * COM contract for a dialog with three read/write values, two doubles and a bool, each with its
 * own get and set accessor and its own pair of DispIds.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	[Guid("84BCD35E-E5F1-40E2-AEF3-3AB2FFF61EA3")]
	public interface IGDAPropertiesDialog
	{
		[DispId(1610678272)]
		double DryingHeight
		{
			get;
			[param: In]
			set;
		}

		[DispId(1610678274)]
		double DeepestDepthBand
		{
			get;
			[param: In]
			set;
		}

		[DispId(1610678276)]
		bool MergeDepthAreas
		{
			get;
			[param: In]
			set;
		}
	}
}
