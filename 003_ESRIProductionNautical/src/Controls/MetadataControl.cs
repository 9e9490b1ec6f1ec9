/*
 * Builds one grid property for each metadata element, taken from the product and, where asked,
 * from each of its instances. All the properties go into a single descriptor that each Initialize
 * call replaces and hands to the grid as its selected object. The instance metadata objects are
 * kept in display order so they can later be passed back to the product's instance manager. A grid
 * edit goes through SetValue, which converts the text by the element's type and writes only values
 * that convert.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Metadata;

namespace ESRI.Production.Nautical.Controls
{
    /// <summary>
    /// Shows a product's metadata, and that of its instances, as a property grid: one category for
    /// the product and one for each instance, each named by its title element's value. Edited values
    /// are checked against their element's type (whole numbers, dates) and written back to their
    /// metadata; values that do not fit are counted as invalid and not written.
    /// </summary>
    public class MetadataControl : UserControl
    {
        /// <summary>Elements whose values are dates (VT_DATE) and whole numbers (VT_I4); the others are text (VT_BSTR).</summary>
        private static readonly string[] s_asDateElements = { "ISDT", "UADT", "EditionDate" };
        /// <summary>
        /// DataType checks the date list before this one, so a name in both lists would be a date.
        /// CreationType and Published are also in the fixed list, so they show as read-only
        /// numbers.
        /// </summary>
        private static readonly string[] s_asNumberElements = { "EDTN", "UPDN", "INTU", "PRSP", "PROF", "EXPP", "NOMR", "NOCN", "NOGR", "NOLR", "NOIN", "NOED",
            "CSCL", "DUNI", "HUNI", "PUNI", "PanelScale", "Published", "CreationType" };
        /// <summary>Elements the wizards and the engine set, never the user.</summary>
        private static readonly string[] s_asFixedElements = { "ProductID", "InstanceID", "CreationType", "Published" };

        /// <summary>
        /// These are the COM VARIANT type codes that DataType assigns and TryConvert switches on.
        /// </summary>
        private const ushort VT_I4 = 3;
        private const ushort VT_DATE = 7;
        private const ushort VT_BSTR = 8;

        private readonly PropertyGrid m_oPropertyGrid;
        /// <summary>
        /// This is replaced rather than cleared by each display call, and reassigning
        /// SelectedObject is what makes the grid show the new set.
        /// </summary>
        private DynamicTypeDescriptor m_oProperties = new DynamicTypeDescriptor();
        private INauticalMetadata m_ipProductMetadata;
        /// <summary>
        /// The instance metadata shown, in display order. Edits are written straight into these
        /// objects, and MergeInstanceMetadataToProduct hands them back to the product.
        /// </summary>
        private readonly List<INauticalMetadata> m_lstInstanceMetadata = new List<INauticalMetadata>();

        public MetadataControl()
        {
            m_oPropertyGrid = new PropertyGrid();
            m_oPropertyGrid.Dock = DockStyle.Fill;
            m_oPropertyGrid.ToolbarVisible = false;
            m_oPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(PropertyGrid_PropertyValueChanged);
            Controls.Add(m_oPropertyGrid);
        }

        /// <summary>The product metadata shown (null when only an instance is shown).</summary>
        public INauticalMetadata ProductMetadata
        {
            get { return m_ipProductMetadata; }
        }

        /// <summary>The number of shown values that do not fit their element.</summary>
        public int InvalidMetadataCount
        {
            get
            {
                int iCount = 0;
                // Counts every category, product and instances alike. SetValue sets Invalid when
                // an edit does not convert and clears it when one does.
                for (int i = 0; i < m_oProperties.Count; i++)
                {
                    if (m_oProperties[i].Invalid)
                        iCount++;
                }
                return iCount;
            }
        }

        /// <summary>The shown properties (the metadata items as the grid holds them).</summary>
        internal DynamicTypeDescriptor MetadataProperties
        {
            get { return m_oProperties; }
        }

        /// <summary>
        /// The title element's name doubles as the category when the product has no value for it.
        /// The null instance title makes Display leave out the instances.
        /// </summary>
        public void InitializeForOnlyProductDisplay(INauticalMetadata ipProductMetadata, string sTitleElement, bool bReadOnly, bool bUseBsb)
        {
            Display(ipProductMetadata, CategoryName(ipProductMetadata, sTitleElement, sTitleElement), null, bReadOnly);
        }

        /// <summary>
        /// This builds the grid directly instead of through Display, and with no product.
        /// ProductMetadata then returns null and MergeInstanceMetadataToProduct returns without
        /// writing, since it needs the product's instance manager.
        /// </summary>
        public void InitializeForSingleInstanceDisplay(INauticalMetadata ipInstanceMetadata, string sTitleElement, bool bReadOnly, bool bUseBsb)
        {
            m_ipProductMetadata = null;
            m_lstInstanceMetadata.Clear();
            m_oProperties = new DynamicTypeDescriptor();
            m_lstInstanceMetadata.Add(ipInstanceMetadata);
            AddProperties(ipInstanceMetadata, CategoryName(ipInstanceMetadata, sTitleElement, InstanceName(ipInstanceMetadata)), bReadOnly);
            m_oPropertyGrid.SelectedObject = m_oProperties;
        }

        /// <summary>
        /// Here the product is categorised by its own title element and each instance by
        /// sInstanceTitleElement, falling back to its InstanceName.
        /// </summary>
        public void InitializeForWholeProductDisplay(INauticalMetadata ipProductMetadata, string sProductTitleElement, string sInstanceTitleElement, bool bReadOnly, bool bUseBsb)
        {
            Display(ipProductMetadata, CategoryName(ipProductMetadata, sProductTitleElement, sProductTitleElement), sInstanceTitleElement, bReadOnly);
        }

        public void InitializeForWholeProductDisplay(IPCatProduct ipPCatProduct, INauticalMetadata ipProductMetadata, bool bReadOnly, bool bUseBsb)
        {
            // The product's category is the catalog product's alias. The empty instance title
            // element makes CategoryName fall back to each instance's InstanceName.
            Display(ipProductMetadata, ipPCatProduct.Alias, "", bReadOnly);
        }

        /// <summary>Selects the first value that does not fit its element.</summary>
        public void SelectFirstInvalidMetadata()
        {
            // The search starts at the grid's root, reached by climbing parents from the selected
            // item. With nothing selected there is no root, and nothing gets selected.
            GridItem oRoot = m_oPropertyGrid.SelectedGridItem;
            while (oRoot != null && oRoot.Parent != null)
            {
                oRoot = oRoot.Parent;
            }
            GridItem oInvalid = oRoot == null ? null : FindInvalid(oRoot);
            if (oInvalid != null)
            {
                oInvalid.Select();
            }
        }

        /// <summary>Stores the shown instances' metadata back into the product's.</summary>
        public void MergeInstanceMetadataToProduct()
        {
            // When there is no product, or it does not manage instance metadata, the cast gives
            // null and nothing is written.
            IInstanceMetadataManager ipManager = m_ipProductMetadata as IInstanceMetadataManager;
            if (ipManager == null)
                return;
            foreach (INauticalMetadata ipInstance in m_lstInstanceMetadata)
            {
                // Every listed instance is handed back, edited or not.
                ipManager.SetMetadata(ipInstance);
            }
        }

        /// <summary>
        /// The product under the given category and its instances under their titles
        /// (sInstanceTitleElement, "" for their IDs); a null title element shows the product alone.
        /// </summary>
        private void Display(INauticalMetadata ipProductMetadata, string sProductCategory, string sInstanceTitleElement, bool bReadOnly)
        {
            m_ipProductMetadata = ipProductMetadata;
            m_lstInstanceMetadata.Clear();
            m_oProperties = new DynamicTypeDescriptor();
            if (ipProductMetadata != null)
            {
                AddProperties(ipProductMetadata, sProductCategory, bReadOnly);
                IInstanceMetadataManager ipManager = ipProductMetadata as IInstanceMetadataManager;
                // A null title element shows the product alone, while an empty one still lists the
                // instances, named by InstanceName.
                if (ipManager != null && sInstanceTitleElement != null)
                {
                    INauticalMetadataCollection ipInstances = ipManager.GetAllInstanceMetadata();
                    // The collection is walked with Next until it returns null, and Reset first
                    // makes the walk start at the first instance.
                    ipInstances.Reset();
                    for (INauticalMetadata ipInstance = ipInstances.Next(); ipInstance != null; ipInstance = ipInstances.Next())
                    {
                        m_lstInstanceMetadata.Add(ipInstance);
                        AddProperties(ipInstance, CategoryName(ipInstance, sInstanceTitleElement, InstanceName(ipInstance)), bReadOnly);
                    }
                }
            }
            m_oPropertyGrid.SelectedObject = m_oProperties;
        }

        private void AddProperties(INauticalMetadata ipMetadata, string sCategory, bool bReadOnly)
        {
            // There is one setter per metadata object, bound to its own SetItem, so each property
            // writes back into the metadata it came from.
            MetadataPropertySetter oSetter = new MetadataPropertySetter(ipMetadata.SetItem);
            foreach (string sElement in ipMetadata.ElementNames)
            {
                IMetadataItem ipItem = ipMetadata.GetItem(sElement);
                // With bReadOnly every element is fixed; otherwise only the IDs and the elements
                // the engine sets are.
                bool bFixed = bReadOnly || Array.IndexOf(s_asFixedElements, sElement) >= 0;
                m_oProperties.Add(new MetadataCustomProperty(sElement, ipItem.Value, bFixed, true, false, sElement, "", sCategory, null, DataType(sElement), ipItem, oSetter));
            }
        }

        /// <summary>
        /// For example, ISDT gives VT_DATE, EDTN gives VT_I4, and any name in neither list gives
        /// VT_BSTR.
        /// </summary>
        private static ushort DataType(string sElement)
        {
            if (Array.IndexOf(s_asDateElements, sElement) >= 0)
                return VT_DATE;
            if (Array.IndexOf(s_asNumberElements, sElement) >= 0)
                return VT_I4;
            return VT_BSTR;
        }

        private static string CategoryName(INauticalMetadata ipMetadata, string sTitleElement, string sDefault)
        {
            // An empty or null title element skips the lookup. A title that is null or prints as
            // empty also falls back to sDefault, so a category is never blank unless sDefault is.
            object oTitle = string.IsNullOrEmpty(sTitleElement) ? null : ipMetadata.GetItem(sTitleElement).Value;
            return oTitle == null || oTitle.ToString() == "" ? sDefault : oTitle.ToString();
        }

        private static string InstanceName(INauticalMetadata ipInstance)
        {
            IInstanceCommonMetadata ipCommon = ipInstance as IInstanceCommonMetadata;
            // The InstanceID value names the instance when there is one. Otherwise a generic chart
            // or S-57 label is used, chosen by the solution type.
            object oId = ipCommon == null ? null : ipCommon.InstanceID.Value;
            if (oId != null)
                return oId.ToString();
            return new NauticalEngineUtilsClass().IsChartType(ipInstance.SolutionType) ? Properties.Resources.InstanceChartMetadata : Properties.Resources.InstanceS57Metadata;
        }

        /// <summary>
        /// Checks the edited value against its element's type and writes it to the metadata when it
        /// fits; otherwise marks it invalid.
        /// </summary>
        private void PropertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // Only properties built by AddProperties are handled; any other changed item is
            // ignored.
            MetadataCustomPropertyDescriptor oDescriptor = e.ChangedItem.PropertyDescriptor as MetadataCustomPropertyDescriptor;
            if (oDescriptor != null)
            {
                // The grid has already stored the edit in the property, so its current value is
                // the new one.
                SetValue(oDescriptor.CustomProperty, oDescriptor.CustomProperty.Value);
            }
        }

        /// <summary>Sets a shown property's value as the grid does when the user edits it.</summary>
        internal void SetValue(MetadataCustomProperty oProperty, object oValue)
        {
            // The property keeps what was typed even when it is rejected, so the grid does not
            // lose the user's text.
            oProperty.Value = oValue;
            object oItemValue;
            if (!TryConvert(oProperty, oValue, out oItemValue))
            {
                oProperty.Invalid = true;
                oProperty.ValidateMsg = Properties.Resources.InvalidValue;
                // A rejected value leaves the metadata item as it was, so the metadata never holds
                // text of the wrong type.
                return;
            }
            oProperty.Invalid = false;
            oProperty.ValidateMsg = "";
            IMetadataItem ipItem = oProperty.MetadataItem;
            ipItem.Value = oItemValue;
            // The item is updated first and then passed, under its element name, to the SetItem of
            // the metadata it belongs to.
            oProperty.MetadataPropertySetFunction(ipItem.ElementName, ipItem);
        }

        private static bool TryConvert(MetadataCustomProperty oProperty, object oValue, out object oItemValue)
        {
            oItemValue = null;
            // All checks run on the trimmed text, so " 12 " becomes 12 for a number element and a
            // text element stores its value without the outer spaces.
            string sText = oValue == null ? "" : oValue.ToString().Trim();
            // A domain entry whose key matches the text wins over the type check and stores the
            // domain's value, not the text.
            if (oProperty.DomainDictionary != null && oProperty.DomainDictionary.ContainsKey(sText))
            {
                oItemValue = oProperty.DomainDictionary[sText];
                return true;
            }
            if (sText == "")
            {
                // Empty text is accepted only for text elements, and then stores null rather than
                // an empty string.
                return oProperty.Type == VT_BSTR;
            }
            switch (oProperty.Type)
            {
                case VT_I4:
                    int iValue;
                    // Integer style allows only an optional sign and digits, so "12.5" or "1,000"
                    // is rejected.
                    if (!int.TryParse(sText, NumberStyles.Integer, CultureInfo.CurrentCulture, out iValue))
                        return false;
                    oItemValue = iValue;
                    return true;
                case VT_DATE:
                    if (oValue is DateTime)
                    {
                        oItemValue = oValue;
                        return true;
                    }
                    DateTime dtValue;
                    // Text the current culture cannot read gets a second try with the Japanese
                    // culture's formats before it is rejected.
                    if (!DateTime.TryParse(sText, CultureInfo.CurrentCulture, DateTimeStyles.None, out dtValue)
                        && !DateTime.TryParse(sText, new CultureInfo("ja-JP"), DateTimeStyles.None, out dtValue))
                        return false;
                    oItemValue = dtValue;
                    return true;
                default:
                    oItemValue = sText;
                    return true;
            }
        }

        private static GridItem FindInvalid(GridItem oItem)
        {
            // Checks an item before its children, depth first, so the first invalid property in
            // grid order is found. Category rows have no such descriptor and are only descended
            // into.
            MetadataCustomPropertyDescriptor oDescriptor = oItem.PropertyDescriptor as MetadataCustomPropertyDescriptor;
            if (oDescriptor != null && oDescriptor.CustomProperty.Invalid)
                return oItem;
            foreach (GridItem oChild in oItem.GridItems)
            {
                GridItem oFound = FindInvalid(oChild);
                if (oFound != null)
                    return oFound;
            }
            return null;
        }
    }
}
