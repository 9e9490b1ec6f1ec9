/*
 * Defines a COM-visible ArcMap toolbar whose items come from a static, ordered list of entries.
 * Each entry pairs a group flag with a class ID in braced form. The constructor passes the list's
 * count to the base class as the number of items. The host then calls GetItemInfo once per
 * position to copy that entry's group, ID and subtype onto the item definition, so list order is
 * toolbar order.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.SystemUI;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Menus;

namespace ESRI.Production.Nautical.Toolbars
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("9fb6fbd0-b003-4ac0-a0cd-9eb406947209")]
    [ComVisible(true)]
    public sealed class PLTSNauticalToolbar : BaseMxToolbarDef
    {
        /// <summary>
        /// The group and id information
        /// </summary>
        private static readonly List<ItemDefInfo> m_ipItemDefInfos = new List<ItemDefInfo>()
        {
            new ItemDefInfo(false, typeof(NauticalMenu).GUID.ToString("B")),
            new ItemDefInfo(false, "{31b47c0f-a669-4d7b-943c-d868e2ff64ab}"),
            new ItemDefInfo(false, typeof(BatchCopyAndPasteCommandClass).GUID.ToString("B")),
            new ItemDefInfo(false, typeof(RelationshipManagerCommand).GUID.ToString("B")),
            new ItemDefInfo(false, typeof(TrackDeleteCommandClass).GUID.ToString("B")),
            new ItemDefInfo(true, typeof (ApplyNISUpdatesCommandClass).GUID.ToString("B")),
            new ItemDefInfo(false, typeof(SelectUnVerifiedFeaturesCommand).GUID.ToString("B")),
            new ItemDefInfo(false, typeof(VerifySelectedFeaturesCommand).GUID.ToString("B")),
            new ItemDefInfo(true, "{D90B1760-95FF-11D2-8526-0000F875B9C6}"),
            new ItemDefInfo(false, typeof(S57PostCommand).GUID.ToString("B")),
            new ItemDefInfo(true, typeof(CompilationScaleCommand).GUID.ToString("B")),
            new ItemDefInfo(true, "{A999CDCE-B0FE-4501-9DE6-EA2A7E0E2018}"),
            new ItemDefInfo(true, typeof(CheckoutReplicaCommand).GUID.ToString("B")),
            new ItemDefInfo(false, "{7D93758F-90F7-423B-B02D-CBFA9FD31289}"),
        };

        public PLTSNauticalToolbar() : base(Properties.Resources.PLTSNauticalToolbarCaption,
            Properties.Resources.PLTSNauticalToolbarName, m_ipItemDefInfos.Count)
        { }

        public override void GetItemInfo(int pos, IItemDef itemDef)
        {
            // The host passes pos in the range 0 to Count-1; a value outside that range would
            // throw from the list indexer.
            itemDef.Group = m_ipItemDefInfos[pos].Group;
            itemDef.ID = m_ipItemDefInfos[pos].ID;
            itemDef.SubType = m_ipItemDefInfos[pos].SubType;
        }
    }
}
