/*
 * Adds a toolbar of nautical DNC commands to ArcMap and makes it available there. When the
 * assembly is registered or unregistered for COM, the registration functions build this class's
 * CLSID registry path and add it to, or remove it from, the ArcMap command-bar category. The
 * constructor fills the toolbar in display order. Caption and Name both return the same resource
 * string.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Toolbars {
  [Guid("46868407-eb4e-43a0-ab92-7f2963aac50d")]
  [ClassInterface(ClassInterfaceType.None)]
  [ProgId("NauticalDNC.DNCArcMapToolbar")]
  [ComVisible(true)]
  public sealed class DNCArcMapToolbar : BaseToolbar {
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
      // The doubled braces in the format string produce literal braces. The class GUID therefore
      // yields the key HKEY_CLASSES_ROOT\CLSID\{46868407-eb4e-43a0-ab92-7f2963aac50d}.
      MxCommandBars.Register(string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID));
    }
    private static void ArcGISCategoryUnregistration(Type registerType) {
      MxCommandBars.Unregister(string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID));
    }
    #endregion

    public DNCArcMapToolbar() {
      AddItem("ESRI.Production.Nautical.Commands.CreateDQYCommand");
      // AddItem accepts an item either by ProgID or by CLSID in braces, and this list uses both
      // forms.
      AddItem("{a5131444-4a05-48ce-b060-cf0f891956c4}");
      // BeginGroup starts a new group with the next item added. The five calls here split the
      // seven items into five groups. Moving a call changes where the separators fall.
      BeginGroup();
      AddItem("ESRI.Production.Nautical.Commands.UnitsConversionCommand");
      BeginGroup();
      AddItem("ESRI.Production.Nautical.Commands.LabelSoundPCommand");
      AddItem("ESRI.Production.Nautical.Commands.LabelBotcharPCommand");
      AddItem("ESRI.Production.Nautical.Commands.GroupLayersByThemeCommand");
      BeginGroup();
      AddItem("ESRI.Production.Nautical.Commands.NTMCommand");
      AddItem("ESRI.Production.Nautical.Commands.ParserCommand");
      BeginGroup();
      AddItem("{7F8032E9-9AEC-4CBE-BFEA-967DFD00166B}");
    }

    public override string Caption {
      get { return Resources.DNCToolbarName; }
    }
    public override string Name {
      get { return Resources.DNCToolbarName; }
    }
  }
}
