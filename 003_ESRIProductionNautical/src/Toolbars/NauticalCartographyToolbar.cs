/*
 * Defines the nautical cartography toolbar for ArcMap with six items: two menus, editing commands,
 * a scale bar command and one more command. The item count passed to the base constructor comes
 * from the static list. GetItemInfo copies each entry's ID, Group and SubType into the definition
 * object the host supplies for that position.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Menus;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Toolbars {
  [Guid("18895724-A385-4cc8-8496-5B13E592E874")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public sealed class NauticalCartographyToolbar : BaseMxToolbarDef {
    /// <summary>
    /// The entries' order is the order on the toolbar. The base constructor reads Count from this
    /// list, so adding or removing an entry needs no other change. Items from this assembly are
    /// referenced through their types' braced GUIDs.
    /// </summary>
    private static readonly List<ItemDefInfo> m_ipItemDefInfos =
      new List<ItemDefInfo>() {
        new ItemDefInfo(false, typeof(NauticalGridsMenu).GUID.ToString("B")), 
        new ItemDefInfo(false, typeof(NauticalGeoprocessingMenu).GUID.ToString("B")), 
        new ItemDefInfo(true, "{7EDAC5E0-38CA-4817-A1EB-7613488788FB}"), //Edit Tool Command
        new ItemDefInfo(false, "{1B67ADB7-23AE-4267-B953-A9B68938DEBF}"), //Pan Mode Edit Tool Command 
        new ItemDefInfo(false, typeof(GTEScaleBarCommand).GUID.ToString("B")),
        new ItemDefInfo(true, "{A692C64D-3254-4657-88C6-BB0EF1C4945E}"), //OdinArrowsFactoryCommand
    };
    public NauticalCartographyToolbar()
      : base(Resources.NauticalCartographyToolbarCaption,
             Resources.NauticalCartographyToolbarName,
             m_ipItemDefInfos.Count) {
    }
    /// <summary>
    /// The host supplies pos between 0 and Count - 1. It fills the definition object passed in and
    /// returns nothing.
    /// </summary>
    public override void GetItemInfo(int pos, IItemDef itemDef) {      
      itemDef.ID = m_ipItemDefInfos[pos].ID;
      itemDef.Group = m_ipItemDefInfos[pos].Group;
      itemDef.SubType = m_ipItemDefInfos[pos].SubType;
    }
  }
}
