/*
 * Defines a three-item ArcMap toolbar through the BaseMxToolbarDef contract. The base constructor
 * receives the caption, the name and the item count, and the host then calls GetItemInfo for each
 * index to read that item's definition from a static list.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Toolbars {
  [Guid("4CD301D3-E19E-493B-B8E5-85332B0B49D0")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public sealed class NauticalBSBToolbar : BaseMxToolbarDef {
    /// <summary>
    /// ToString("B") formats the command's GUID as a braced CLSID string, matching the literal
    /// entries. Because the list is static, all instances share it.
    /// </summary>
    private static readonly List<ItemDefInfo> m_ipItemDefInfos =
      new List<ItemDefInfo>() {
        new ItemDefInfo(true, "{002D33B0-64E1-4285-8344-B830C045E2E6}"), // SelectionTool,
        new ItemDefInfo(false, "{540D8ACF-B684-4A3C-BD63-36B15A9D9897}"), //SnapBSBFeaturesToolControl
        new ItemDefInfo(false, typeof(BSBToggleLinksVisibilityCommand).GUID.ToString("B"))
      };
    public NauticalBSBToolbar()
      : base(Resources.NauticalBSBToolbarCaption,
             Resources.NauticalBSBToolbarName,
             m_ipItemDefInfos.Count) {
    }
    /// <summary>
    /// Valid indexes run from 0 to Count - 1, the count given to the base constructor. The method
    /// does no bounds check of its own.
    /// </summary>
    public override void GetItemInfo(int index, IItemDef itemDef) {
      itemDef.ID = m_ipItemDefInfos[index].ID;
      itemDef.Group = m_ipItemDefInfos[index].Group;
      itemDef.SubType = m_ipItemDefInfos[index].SubType;
    }
  }
}
