/*
 * Declares a second creatable COM geoprocessing function factory with its own base type and Guid,
 * without the toolbox location interface. Its extern members forward to the native object.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// FCanCreate marks the class as creatable from its type library.
	/// </summary>
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("01AD9CB4-D3DF-4997-B044-FF86D052D92F")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class NauticalDesktopGPFunctionFactoryClass : NauticalDesktopGPFunctionFactory, ESRI.ArcGIS.Geoprocessing.IGPFunctionFactory
	{
		//
		// IGPFunctionFactory Item
		//

		public virtual extern ESRI.ArcGIS.esriSystem.UID CLSID { [return: MarshalAs(UnmanagedType.Interface)] get; }
		public virtual extern string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }
		public virtual extern string Alias { [return: MarshalAs(UnmanagedType.BStr)] get; }
		/// <summary>
		/// GetFunction and GetFunctionName take the function name as a BSTR, while the enumerator
		/// getters take no arguments.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		extern public virtual ESRI.ArcGIS.Geoprocessing.IGPFunction GetFunction([In][MarshalAs(UnmanagedType.BStr)] string Name);
		[return: MarshalAs(UnmanagedType.Interface)]
		extern public virtual ESRI.ArcGIS.Geodatabase.IGPName GetFunctionName([In][MarshalAs(UnmanagedType.BStr)] string Name);
		[return: MarshalAs(UnmanagedType.Interface)]
		extern public virtual ESRI.ArcGIS.Geodatabase.IEnumGPName GetFunctionNames();
		[return: MarshalAs(UnmanagedType.Interface)]
		extern public virtual ESRI.ArcGIS.Geoprocessing.IEnumGPEnvironment GetFunctionEnvironments();
	}
}
