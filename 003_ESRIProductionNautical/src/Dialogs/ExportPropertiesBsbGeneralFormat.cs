/*
 * Handles export properties for BSB exports as a COM component. On COM registration it adds the
 * class to a component category. It accepts only exports that implement IExportBSB. When given
 * one, it sets the export's resolution to a fixed DPI. It sends property editing to the default
 * export properties dialog. IsValidObject should be checked before SetObject, because SetObject
 * casts the export without checking.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.OutputUI;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.esriSystem;
using System.Runtime.InteropServices;
using ESRI.Production.Nautical;

namespace ESRI.Production.Nautical.Dialogs
{
[
	Guid("01C4EE86-CB71-49AE-906D-B9629A6A357F"),
	ClassInterface(ClassInterfaceType.None),
	ProgId("ESRI.Production.Nautical.ExportPropertiesBsbGeneralFormat")
]
	[ComVisible(true)]
public class ExportPropertiesBsbGeneralFormat: IExportPropertiesDialog, IExportPropertiesRouter 
{
    #region COMRegistration
	[ComRegisterFunction]
	[ComVisible(false)]
	static void RegisterFunction(String sKey)
	{
        
		// Remove the "CLSID\\" from the given key
		String sSubKey = sKey.Remove(0,18) + @"\" + "Implemented Categories";
		// The key is opened writable under ClassesRoot; if it is missing, nothing is registered.
		Microsoft.Win32.RegistryKey rk =
			Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sSubKey, true);
		if (rk != null) 
		{
			rk.CreateSubKey("{AE54680B-8099-4A93-8C29-6D727FBCF11A}");
		}
        
	}

	[ComUnregisterFunction]
	[ComVisible(true)]
	static void UnregisterFunction(String sKey)
	{
        
		// Remove the "CLSID\\" from the given key
		String sSubKey = sKey.Remove(0,18) + @"\" + "Implemented Categories";
		Microsoft.Win32.RegistryKey rk =
			Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sSubKey, true);
		if (rk != null) 
		{
			// DeleteSubKey throws if the category subkey is absent, so unregistering twice fails.
			rk.DeleteSubKey("{AE54680B-8099-4A93-8C29-6D727FBCF11A}");
		}
        
	}
	#endregion 
    //Private MemberVariables
    private IExport m_ipExport = null;
    private IExportBSB m_ipExportBsb = null;

    //Constructor 
    public ExportPropertiesBsbGeneralFormat() { }
    //Destructor
    ~ExportPropertiesBsbGeneralFormat()
    {
        m_ipExport = null;
        m_ipExportBsb = null;
    }
    
    public bool IsValidObject(IExport pIExport)
    {
        bool bIsValid = false;
        // Any export not implementing IExportBSB is rejected.
        if (pIExport is IExportBSB)  
            bIsValid = true;
        return bIsValid;
    }
    public void SetObject(IExport pObject)
    {
        m_ipExport = pObject;
        // The resolution is written before the cast, so a non-BSB export is changed before the
        // cast throws.
        m_ipExport.Resolution = Constants.HC_BSB_DPI;
        m_ipExportBsb = (IExportBSB)m_ipExport;
    }
    public int hWnd
    {
        // Zero means this class supplies no window of its own.
        get { return 0; }
    }
    public int Priority
    {
        get { return -10; }
    }
    public ESRI.ArcGIS.esriSystem.UID ExportPropertiesClass
    {
        get 
        {
            UIDClass ipUid = new UIDClass();
            // Property editing goes to the default dialog, named by its ProgID.
            ipUid.Value = "esriOutputUI.DefaultExportPropertiesDialog";
            return ipUid; 
        }
    }
}
}
