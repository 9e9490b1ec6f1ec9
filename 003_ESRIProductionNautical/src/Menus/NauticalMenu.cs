/*
 * Defines the main nautical menu, with a caption and name from resources and three items whose ids
 * come from the GUIDs of one tool type and two command types.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Commands.EncCommands;

namespace ESRI.Production.Nautical.Menus
{
    /// <summary>
    /// Summary description for Nautical menu.
    /// </summary>
    [Guid("090350FC-4D7F-41d8-812C-A81116C7FF8E")]
    [ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class NauticalMenu : BaseMenuDef
    {
        /// <summary>
        /// List order fixes item positions 0 to 2. Each id follows its type's GUID, so a changed
        /// GUID needs no edit here. The first entry is the only one flagged false.
        /// </summary>
        public NauticalMenu()
            : base(Nautical.Properties.Resources.NauticalMenuCaption, Nautical.Properties.Resources.NauticalMenuName, new List<ItemDefInfo>() { new ItemDefInfo(false, typeof(DivideChannelTool).GUID.ToString("B")), //DivideChannelTool
                                                                                                                                                    new ItemDefInfo(true, typeof(GenerateDepthAreasCommandClass).GUID.ToString("B")), //GenerateDepthAreasCommandClass
                                                                                                                                                    new ItemDefInfo(true, typeof(GenerateLandAreasCommandClass).GUID.ToString("B")) //GenerateLandAreasCommandClass 
                                                                                   })
        {
        }
    }
}
