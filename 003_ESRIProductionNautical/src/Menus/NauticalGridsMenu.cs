/*
 * Defines the nautical grids menu with four items: three are given as literal class id strings and
 * one is taken from a command type's GUID.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.Production.Nautical.Commands.ToolWrapperCommands;


namespace ESRI.Production.Nautical.Menus
{
    /// <summary>
    /// Summary description for NauticalGridsMenu.
    /// </summary>
    [Guid("DB982A5A-B074-4e49-A3B0-958F73C1C259")]
    [ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class NauticalGridsMenu : BaseMenuDef
    {
        /// <summary>
        /// The literal ids must keep the braced form that ToString("B") produces, so all four
        /// entries reach the host in one format. List order gives positions 0 to 3, the first two
        /// entries are flagged false, and the last two are flagged true.
        /// </summary>
        public NauticalGridsMenu() : base(Nautical.Properties.Resources.NauticalGridsMenuCaption, 
                                          Nautical.Properties.Resources.NauticalGridsMenuName, 
                                          new List<ItemDefInfo>()
                                              {
                                                  new ItemDefInfo(false, "{D14F8F04-8395-42fd-B8B1-EEDA72235F1D}"),//GenerateMercatorGrid
                                                  new ItemDefInfo(false, "{8973C69C-CAC1-4cad-B993-B16E3ECF83B3}"),//GenerateGridsAndGraticuleses
                                                  new ItemDefInfo(true, "{742699F6-5109-434b-AE3C-C55DE27AACC9}"),//GenerateProjectedGrid
                                                  new ItemDefInfo(true, typeof (MakeGridsAndGraticulesLayerCommand).GUID.ToString("B"))//GenerateGridAndGraticuleLayers
                                              })
        {
        }
    }
}
