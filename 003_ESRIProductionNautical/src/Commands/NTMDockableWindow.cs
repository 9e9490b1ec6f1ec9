using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Nautical.Commands
{
	/// <summary>
	/// The Notices to Mariners dockable window that NTMCommand finds by its CLSID and keeps hidden
	/// while the NTM form floats over the application; the NTM form hands it on (DocWindow) to tell
	/// whether the notices are shown.
	/// </summary>
	[Guid("f1d563f9-9d4e-4eb8-bf7d-03157ce0db7d")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ESRI.Production.Nautical.Commands.NTMDockableWindow")]
	[ComVisible(true)]
	public sealed class NTMDockableWindow : IDockableWindowDef
	{
		[ComRegisterFunction()]
		[ComVisible(false)]
		static void RegisterFunction(Type registerType)
		{
			string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
			ESRI.ArcGIS.ADF.CATIDs.MxDockableWindows.Register(regKey);
		}

		[ComUnregisterFunction()]
		[ComVisible(false)]
		static void UnregisterFunction(Type registerType)
		{
			string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
			ESRI.ArcGIS.ADF.CATIDs.MxDockableWindows.Unregister(regKey);
		}

		private readonly UserControl m_oChild = new UserControl();

		public int ChildHWND
		{
			get { return m_oChild.Handle.ToInt32(); }
		}

		public void OnCreate(object hook)
		{
		}

		public void OnDestroy()
		{
			m_oChild.Dispose();
		}

		public string Caption
		{
			get { return ESRI.Production.Nautical.Properties.Resources.NoticeToMariners; }
		}

		public string Name
		{
			get { return "NauticalSolution_NoticeToMarinersWindow"; }
		}

		public object UserData
		{
			get { return null; }
		}
	}
}
