/*
 * Declares an IUnknown-based COM contract that maps a source feature class and its fields to
 * destination ones and turns attribute values into new values before and after, with every call
 * except Name receiving an IXMLFile. Calls bind by vtable slot in declaration order, so reordering
 * members breaks callers.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[Guid("8CA9CD17-EBAF-437D-8064-4E676024C967")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IBatchCopyAndPasteStrategy
	{
		/// <summary>
		/// PreserveSig is not set, so a failing HRESULT from any method here reaches .NET callers
		/// as a COMException rather than a return code.
		/// </summary>
		void GetDestinationFeatureClass([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Geodatabase.IFeatureClass pSourceFC, [MarshalAs(UnmanagedType.Interface)] out ESRI.ArcGIS.Geodatabase.IFeatureClass ppDestinationFC, [In, MarshalAs(UnmanagedType.Interface)] ESRI.Production.Engine.IXMLFile pXMLFile, [In] bool bSilent);

		void GetDestinationField([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Geodatabase.IField pSourceField, [In, MarshalAs(UnmanagedType.Interface)] ESRI.Production.Engine.IXMLFile pXMLFile, out int lDestinationIndex, [MarshalAs(UnmanagedType.Interface)] out ESRI.ArcGIS.Geodatabase.IField ppDestField);

		/// <summary>
		/// Attribute values cross as VARIANTs, so the object may be a boxed number, a string, or
		/// null for an empty VARIANT.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Struct)]
		object PreProcessAttribute([In, MarshalAs(UnmanagedType.Interface)] ESRI.Production.Engine.IXMLFile pXMLFile, [In, MarshalAs(UnmanagedType.Struct)] object vInAttribute, [In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Geodatabase.IField pDestinationField);

		[return: MarshalAs(UnmanagedType.Struct)]
		object PostProcessAttribute([In, MarshalAs(UnmanagedType.Interface)] ESRI.Production.Engine.IXMLFile pXMLFile, [In, MarshalAs(UnmanagedType.Struct)] object vInAttribute);

		/// <summary>
		/// The name is an in/out BSTR, so the implementation may replace the string the caller
		/// passed.
		/// </summary>
		void Name([In, Out, MarshalAs(UnmanagedType.BStr)] ref string sName);
	}
}
