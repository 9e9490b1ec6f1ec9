/*
 * Defines the nautical cartography editing toolbar for ArcMap with twelve items drawn from menus,
 * tools and editor commands. As in the other BaseMxToolbarDef toolbars here, the static list
 * supplies both the item count given to the base constructor and each definition that GetItemInfo
 * reads by position.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Menus;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Nautical.Tools;

namespace ESRI.Production.Nautical.Toolbars {
  [Guid("9D68C9E6-828A-4fb4-A51E-45CF39280EFC")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public sealed class NauticalEditingCartographyToolbar : BaseMxToolbarDef {
    /// <summary>
    /// This list identifies items in three ways: by a type's GUID formatted with "B", by literal
    /// braced CLSIDs, and by ProgID strings such as esriEditor.ToolRotate. Entries whose first
    /// argument is true match the places where a new group is expected. The list order is the
    /// display order.
    /// </summary>
    private static readonly List<ItemDefInfo> m_ipItemDefInfos =
      new List<ItemDefInfo>() {
        new ItemDefInfo(false, typeof( FreeRepresentationMenu ).GUID.ToString( "B" )), 
        new ItemDefInfo(false, "{43E58C82-FEDF-4E1A-9137-DE91D32A6E10}"), //Offset Tool Command 
        new ItemDefInfo(false, "{DF93E6F6-20A5-4D6A-BCB5-EE48FAC7B4E9}"), //Attribute Column Extension Tool Command
        new ItemDefInfo(true, "esriEditor.ToolInsertControl"),
        new ItemDefInfo(false, "esriEditor.ToolDeleteControl"),
        new ItemDefInfo(false, "esriEditor.ToolRotate"),
        new ItemDefInfo(false, "{DF71E076-B15E-437A-B274-866993D495B2}"), // Change Multipoint SYmbol Tool
        new ItemDefInfo(false, "{1A5F513A-FBB8-481B-A239-8BF063A63E1B}"), // Change Marker Symbol Command
        new ItemDefInfo(true, "{A264AEFF-5B04-4184-9251-D11069BEBD96}"), //Annotation Editor
        new ItemDefInfo(true, "{3B883F4A-D150-4BD6-900B-FD43C8ABF5C4}"), //AnnotationEditorMenu
        new ItemDefInfo(false, typeof (MoveAnnotationTool).GUID.ToString("B")),
        new ItemDefInfo(true, "{A855EDD7-B642-4D88-A9BB-6592760BBFAD}") //OdinArrowMenu        
    };
    public NauticalEditingCartographyToolbar()
      : base(Resources.NauticalEditingCartographyToolbarCaption,
             Resources.NauticalEditingCartographyToolbarName,
             m_ipItemDefInfos.Count) {
    }
    /// <summary>
    /// Each property is copied from the entry at pos. The host is expected to pass pos only within
    /// the list's range.
    /// </summary>
    public override void GetItemInfo(int pos, IItemDef itemDef) {
      itemDef.Group = m_ipItemDefInfos[pos].Group;
      itemDef.ID = m_ipItemDefInfos[pos].ID;
      itemDef.SubType = m_ipItemDefInfos[pos].SubType;
    }
  }
}
