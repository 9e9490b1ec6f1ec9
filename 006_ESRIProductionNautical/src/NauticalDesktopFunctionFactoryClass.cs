/*
 * Declares the creatable COM class for a geoprocessing function factory that also exposes a system
 * toolbox location. Every member is extern and runs in the native object named by the Guid.
 * Functions, their names and their environments are fetched through the factory members, and the
 * toolbox path is read and written through PathName.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("75CEB7A2-C06D-4A3A-A651-7DF182CDC2E9")]
	public class NauticalDesktopFunctionFactoryClass : NauticalDesktopFunctionFactory, ESRI.ArcGIS.Geoprocessing.IGPFunctionFactory, ESRI.ArcGIS.Geodatabase.IGPSystemToolboxLocation
	{
		//
		// IGPFunctionFactory Item
		//

		public virtual extern ESRI.ArcGIS.esriSystem.UID CLSID { [return: MarshalAs(UnmanagedType.Interface)] get; }
		public virtual extern string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }
		public virtual extern string Alias { [return: MarshalAs(UnmanagedType.BStr)] get; }
		/// <summary>
		/// Function lookups take the name as a BSTR and return ArcGIS objects as COM interface
		/// pointers.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		extern public virtual ESRI.ArcGIS.Geoprocessing.IGPFunction GetFunction([In][MarshalAs(UnmanagedType.BStr)] string Name);
		[return: MarshalAs(UnmanagedType.Interface)]
		extern public virtual ESRI.ArcGIS.Geodatabase.IGPName GetFunctionName([In][MarshalAs(UnmanagedType.BStr)] string Name);
		[return: MarshalAs(UnmanagedType.Interface)]
		extern public virtual ESRI.ArcGIS.Geodatabase.IEnumGPName GetFunctionNames();
		[return: MarshalAs(UnmanagedType.Interface)]
		extern public virtual ESRI.ArcGIS.Geoprocessing.IEnumGPEnvironment GetFunctionEnvironments();

		//
		// IGPSystemToolboxLocation Item
		//

		public virtual extern string PathName
		{
			// The setter takes the path in as a BSTR, and the getter returns one.
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
}
