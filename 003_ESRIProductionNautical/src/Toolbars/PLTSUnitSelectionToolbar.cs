/*
 * Defines a COM-visible ArcMap toolbar of three fixed items, each identified only by a literal
 * class ID. The host asks GetItemInfo for each position in turn and gets that slot's ID with no
 * group start.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.SystemUI;
using ESRI.Production.Desktop;

namespace ESRI.Production.Nautical.Toolbars
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C6C7005D-6D04-4dc6-BA26-63098CAFDF22")]
    [ComVisible(true)]
    public sealed class PLTSUnitSelectionToolbar : BaseMxToolbarDef
    {
        public PLTSUnitSelectionToolbar() : base(Properties.Resources.PLTSUnitSelectionToolbarCaption,
            Properties.Resources.PLTSUnitSelectionToolbarName, 3)
        { }

        public override void GetItemInfo(int pos, IItemDef itemDef)
        {
            // The count of 3 passed to the base constructor must match these cases. Any other pos
            // matches no case and leaves itemDef unchanged.
            switch (pos)
            {
                case 0:
                    itemDef.Group = false;
                    itemDef.ID = "{75459F87-A77A-4ff4-BE1E-AAB558BC68B5}";
                    break;

                case 1:
                    itemDef.Group = false;
                    itemDef.ID = "{81991E14-F7E6-42d4-9914-AEA7E4028621}";
                    break;

                case 2:
                    itemDef.Group = false;
                    itemDef.ID = "{6949C069-F614-469e-96E0-021B0D2C747E}";
                    break;
            }
        }
    }
}
