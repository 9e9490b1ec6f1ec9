/*
 * Provides an ArcMap command that opens NTMParserForm as a modeless window owned by the ArcMap
 * main window. COM registration adds the class to the ArcMap command category through its CLSID
 * key. The command is enabled only while the base command is enabled and the nautical extension is
 * enabled for this application.
 */
using System;




using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;


using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CartoUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.DataSourcesOleDB;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.GeoDatabaseDistributed;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.GeoprocessingUI;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.OutputUI;
using ESRI.ArcGIS.SystemUI;

using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Geodatabase;
using ESRI.Production.Nautical.Desktop;
using ESRI.Production.Nautical.Desktop.Interop;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Engine.Interop;
using ESRI.Production.Nautical.Properties;
using static ESRI.Production.Nautical.StaticUtilities;
using ESRI.Production.Nautical.Utilities;
using ESRI.Production.Solution.Desktop;

using ESRI.Production.Solution.Desktop.Interop;

using ESRI.Production.Solution.Engine;
using ESRI.Production.Solution.Engine.Interop;

using ESRI.Reviewer.Public.Desktop.Interop;

using ESRI.Reviewer.Public.Engine.Interop;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

using Microsoft.Win32;

using stdole;

namespace ESRI.Production.Nautical.Commands
{
	[Guid("2a9a743f-0cc5-475e-b7ba-4174afa68684")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ESRI.Production.Nautical.Commands.ParserCommand")]
	[ComVisible(true)]
	public sealed class ParserCommand : PLTSBaseMxCommand
	{
    #region "COM Registration"
    [ComRegisterFunctionAttribute()]
    [ComVisibleAttribute(false)]
    static void RegisterFunction(Type registerType)
    {
      ParserCommand.ArcGISCategoryRegistration(registerType);
    }
    [ComUnregisterFunctionAttribute()]
    [ComVisibleAttribute(false)]
    static void UnregisterFunction(Type registerType)
    {
      ParserCommand.ArcGISCategoryUnregistration(registerType);
    }
    private static void ArcGISCategoryRegistration(Type registerType)
    {
      // The escaped braces wrap the GUID, giving a key such as
      // HKEY_CLASSES_ROOT\CLSID\{2a9a743f-...}.
      string strRegKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
      MxCommands.Register(strRegKey);
    }
    private static void ArcGISCategoryUnregistration(Type registerType)
    {
      string strRegKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
      MxCommands.Unregister(strRegKey);

    }
    #endregion

    /// <summary>
    /// Constructor for the ParserCommand command.
    /// </summary>
    public ParserCommand()
        : base(" ", Constants.HC_NAUTICAL_EXTENSION_NAME)
    {
      this.m_category = Nautical.Properties.Resources.NauticalSolutionCat;
      this.m_caption = Nautical.Properties.Resources.NTMParserCmdName;
      this.m_message = Nautical.Properties.Resources.NTMParserMsg;
      this.m_toolTip = Nautical.Properties.Resources.NTMParserCmdName;
      this.m_name = "NauticalSolution_NTMParser";

      this.m_bitmap = Nautical.Properties.Resources.ParserImg2;
      this.m_helpFile = Nautical.Properties.Resources.HelpFile;
      this.m_helpID = 99950005;
      // Kept for the extension check in Enabled.
      this.m_ipPltsDesktopUtils = new PLTSDesktopUtilsClass();
    }
    public override void OnCreate(object hook)
    {
      base.OnCreate(hook);
    }
		public override bool Enabled
		{
		  get
		  {
			try
            {
              // Null utilities, or any exception thrown by the check, make the command disabled.
              if (base.Enabled && this.m_ipPltsDesktopUtils != null && this.m_ipPltsDesktopUtils.Extension_IsEnabled(Constants.HC_NAUTICAL_EXTENSION_NAME, (AppRef)this.Application))
			  	return true;
			}
			catch
			{}
			return false;
		  }
		}
    public override void OnClick()
    {
      // Keeps at most one visible form: a click while the form is shown does nothing, and a closed
      // or hidden form is replaced by a new instance.
      if (this.m_oParserForm == null || !this.m_oParserForm.Visible)
      {
        this.m_oParserForm = new NTMParserForm();
        this.m_oParserForm.Application = this.Application;
        this.m_oParserForm.Show(NativeWindow.FromHandle((IntPtr)this.Application.hWnd));
      }
    }
    #region "Private Variables"
    private IPLTSDesktopUtils m_ipPltsDesktopUtils;

    /// <summary>
    /// The last form opened; OnClick uses its visibility to decide whether to create another.
    /// </summary>
    private NTMParserForm m_oParserForm;
    #endregion
	}
}
