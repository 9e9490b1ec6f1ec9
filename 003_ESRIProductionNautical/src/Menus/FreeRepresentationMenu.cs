/*
 * Defines the free representation menu, taking its caption and name from resources and its six
 * items from a fixed list of class id strings.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Menus
{

    /// <summary>
    /// Summary description for Nautical Free Representation Tools menu.
    /// </summary>
    [Guid("D8E9719C-0C07-4cfb-A2C5-D7FCE9519AF7")]
    [ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class FreeRepresentationMenu : BaseMenuDef
    {
        /// <summary>
        /// This list is static, so every instance of the menu hands the same list to the base
        /// class. The list order is the order in which items are reported by position, and each
        /// string reaches the host unchanged as an item id in braced form.
        /// </summary>
        private static readonly List<ItemDefInfo> m_ipItemDefInfos = new List<ItemDefInfo>() { 
                                                                            new ItemDefInfo(false, "{1ED8AD85-FA1E-4F68-AC40-83449238E0E4}"),
                                                                            new ItemDefInfo(false, "{1991745E-B98E-40C3-892D-685DFFC525FA}"),
                                                                            new ItemDefInfo(false, "{0D5BDAC8-CDD4-4FFB-B2BB-D69C2CE6DFEA}"),
                                                                            new ItemDefInfo(false, "{A0EF6FE6-DF62-4620-BF42-9602E5D99756}"),
                                                                            new ItemDefInfo(false, "{E90F5A46-59D5-4BBE-92E3-A894B063813C}"),
                                                                            new ItemDefInfo(false, "{FB0C029E-C288-469B-8DA1-62EBF140ACEC}"),
                                                                        };

        /// <summary>
        /// No other setup is needed; all the behaviour comes from the base class.
        /// </summary>
        public FreeRepresentationMenu() : base(Nautical.Properties.Resources.FreeRepresentationMenuCaption, Nautical.Properties.Resources.FreeRepresentationMenuName, m_ipItemDefInfos)
        {
        }
    }
}
