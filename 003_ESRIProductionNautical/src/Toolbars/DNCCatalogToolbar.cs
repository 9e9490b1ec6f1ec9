/*
 * Defines the ArcCatalog toolbar for DNC, which holds one command added by ProgID. Its COM
 * registration functions place the CLSID key under the ArcCatalog command-bar category instead of
 * the ArcMap one.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Toolbars {
  [Guid("ae92a516-7ff6-4879-88b3-700e6d4074af")]
  [ClassInterface(ClassInterfaceType.None)]
  [ProgId("NauticalDNC.DNCCatalogToolbar")]
  [ComVisible(true)]
  public sealed class DNCCatalogToolbar : BaseToolbar {
    #region COM Registration Function(s)
    [ComRegisterFunction()]
    [ComVisible(false)]
    static void RegisterFunction(Type registerType) {
      ArcGISCategoryRegistration(registerType);
    }

    [ComUnregisterFunction()]
    [ComVisible(false)]
    static void UnregisterFunction(Type registerType) {
      ArcGISCategoryUnregistration(registerType);
    }

    private static void ArcGISCategoryRegistration(Type registerType) {
      // GxCommandBars is the ArcCatalog category. Registering through MxCommandBars instead would
      // list this toolbar in ArcMap and not in ArcCatalog.
      GxCommandBars.Register(string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID));
    }
    private static void ArcGISCategoryUnregistration(Type registerType) {
      GxCommandBars.Unregister(string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID));
    }
    #endregion

    public DNCCatalogToolbar() {
      AddItem("ESRI.Production.Nautical.Commands.DuplicatedNotesCommand");
    }

    public override string Caption {
      // This uses the same resource string as the ArcMap DNC toolbar, so both toolbars show the
      // same title.
      get { return Resources.DNCToolbarName; }
    }
    public override string Name {
      get { return Resources.DNCToolbarName; }
    }
  }
}
