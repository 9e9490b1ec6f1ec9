/*
 * Keeps metadata as a map from element name to a loosely typed value, plus a list of nested
 * instance metadata. The constructor seeds each element of the product or instance list with null.
 * GetItem wraps the current value in a new item, and SetItem writes a value back, so changing a
 * returned item has no effect until it goes through SetItem. BackupMetadataState takes a snapshot
 * of the values and of deep copies of the instances, and RestoreMetadataState returns to it. ToXml
 * and FromXml work recursively and record each value's TypeCode so the value can be rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The metadata of a product version, or of one of its instances: elements by name, each
    /// getter handing out a copy that SetItem stores back. A product's metadata holds its
    /// instances' metadata too. It is written to and read from XML (ToXml, FromXml) with each
    /// value's type.
    /// </summary>
    [ComVisible(true), Guid("AD5AA3C9-5D95-42B0-89A5-E800FB8F5321"), ClassInterface(ClassInterfaceType.None)]
    public class NauticalMetadataClass : INauticalMetadata, IProductCommonMetadata, IProductS57Metadata, IProductChartMetadata,
        IInstanceMetadataManager, IInstanceCommonMetadata, IInstanceS57Metadata, IInstanceChartMetadata
    {
        /// <summary>The elements of a product version's metadata.</summary>
        public static readonly string[] ProductElements = { "ProductID", "DSNM", "EDTN", "UPDN", "UADT", "ISDT", "INTU", "AGEN", "PRSP", "PROF", "EXPP",
            "NOMR", "NOCN", "NOGR", "NOLR", "NOIN", "NOED", "CreationType", "Published", "ChartTitle", "EditionDate" };

        /// <summary>The elements of an instance's metadata.</summary>
        public static readonly string[] InstanceElements = { "InstanceID", "DSNM", "CSCL", "DUNI", "HUNI", "PUNI", "PanelTitle", "PanelScale" };

        /// <summary>
        /// A null value means the element is unset, and ToXml skips it. SetItem and FromXml can add
        /// names that are not in m_asElements.
        /// </summary>
        private Dictionary<string, object> m_dicValues = new Dictionary<string, object>();
        /// <summary>
        /// Holds instance-level objects owned by this metadata. They are stored as copies, so a
        /// caller's object is never kept.
        /// </summary>
        private List<NauticalMetadataClass> m_lstInstances = new List<NauticalMetadataClass>();
        /// <summary>
        /// This stays null until BackupMetadataState runs, and RestoreMetadataState does nothing
        /// while it is null.
        /// </summary>
        private Dictionary<string, object> m_dicBackupValues;
        private List<NauticalMetadataClass> m_lstBackupInstances;
        /// <summary>
        /// Fixed at construction. It lists the seeded elements and is what ElementNames reports.
        /// </summary>
        private readonly string[] m_asElements;

        public NauticalMetadataClass(pltsSolution eSolution, bool bInstance)
        {
            SolutionType = eSolution;
            IsInstance = bInstance;
            // bInstance chooses the element list, and it also chooses the XML tag, "Instance" or
            // "Product", that FromXml uses to tell the two kinds apart.
            m_asElements = bInstance ? InstanceElements : ProductElements;
            foreach (string sElement in m_asElements)
            {
                // Seeding with null means the names exist before any value is set, and ToXml
                // leaves them out until they have a value.
                m_dicValues[sElement] = null;
            }
        }

        public bool IsInstance { get; private set; }

        public pltsSolution SolutionType { get; set; }

        public string[] ElementNames
        {
            // The array is cloned so a caller cannot change the shared static arrays through the
            // result.
            get { return (string[])m_asElements.Clone(); }
        }

        public IMetadataItem GetItem(string sElementName)
        {
            object oValue;
            // For an unknown name, oValue stays null, so the caller gets an item with a null Value
            // instead of an exception.
            m_dicValues.TryGetValue(sElementName, out oValue);
            return new MetadataItemClass(sElementName, oValue);
        }

        public void SetItem(string sElementName, IMetadataItem ipItem)
        {
            // Only the item's Value is used and its ElementName is ignored, so the value is stored
            // under sElementName.
            m_dicValues[sElementName] = ipItem.Value;
        }

        public void BackupMetadataState()
        {
            // The entries are copied but not the objects they refer to. The instances, however,
            // are deep-copied, so editing them later does not change the backup.
            m_dicBackupValues = new Dictionary<string, object>(m_dicValues);
            m_lstBackupInstances = m_lstInstances.Select(m => m.Copy()).ToList();
        }

        public void RestoreMetadataState()
        {
            if (m_dicBackupValues != null)
            {
                m_dicValues = new Dictionary<string, object>(m_dicBackupValues);
                // Copying again leaves the backup untouched, so the same snapshot can be restored
                // more than once.
                m_lstInstances = m_lstBackupInstances.Select(m => m.Copy()).ToList();
            }
        }

        /// <summary>A deep copy: the same values and instances.</summary>
        public NauticalMetadataClass Copy()
        {
            // The constructor seeds nulls, and then the whole value map is replaced. The copy
            // therefore has exactly the source's keys, including any extra names.
            NauticalMetadataClass oCopy = new NauticalMetadataClass(SolutionType, IsInstance);
            oCopy.m_dicValues = new Dictionary<string, object>(m_dicValues);
            // Instances are copied recursively, so editing the copy's instances does not affect
            // the source.
            oCopy.m_lstInstances = m_lstInstances.Select(m => m.Copy()).ToList();
            return oCopy;
        }

        #region Product and instance elements

        /// <summary>
        /// Both kinds of metadata expose every accessor. An instance asked for a product element
        /// such as EDTN has no such key, so it returns an item with a null Value.
        /// </summary>
        public IMetadataItem ProductID { get { return GetItem("ProductID"); } }
        public IMetadataItem DSNM { get { return GetItem("DSNM"); } }
        public IMetadataItem EDTN { get { return GetItem("EDTN"); } }
        public IMetadataItem UPDN { get { return GetItem("UPDN"); } }
        public IMetadataItem UADT { get { return GetItem("UADT"); } }
        public IMetadataItem ISDT { get { return GetItem("ISDT"); } }
        public IMetadataItem INTU { get { return GetItem("INTU"); } }
        public IMetadataItem AGEN { get { return GetItem("AGEN"); } }
        public IMetadataItem PRSP { get { return GetItem("PRSP"); } }
        public IMetadataItem PROF { get { return GetItem("PROF"); } }
        public IMetadataItem EXPP { get { return GetItem("EXPP"); } }
        public IMetadataItem NOMR { get { return GetItem("NOMR"); } }
        public IMetadataItem NOCN { get { return GetItem("NOCN"); } }
        public IMetadataItem NOGR { get { return GetItem("NOGR"); } }
        public IMetadataItem NOLR { get { return GetItem("NOLR"); } }
        public IMetadataItem NOIN { get { return GetItem("NOIN"); } }
        public IMetadataItem NOED { get { return GetItem("NOED"); } }
        public IMetadataItem CreationType { get { return GetItem("CreationType"); } }
        public IMetadataItem Published { get { return GetItem("Published"); } }
        public IMetadataItem ChartTitle { get { return GetItem("ChartTitle"); } }
        public IMetadataItem EditionDate { get { return GetItem("EditionDate"); } }
        public IMetadataItem InstanceID { get { return GetItem("InstanceID"); } }
        public IMetadataItem CSCL { get { return GetItem("CSCL"); } }
        public IMetadataItem DUNI { get { return GetItem("DUNI"); } }
        public IMetadataItem HUNI { get { return GetItem("HUNI"); } }
        public IMetadataItem PUNI { get { return GetItem("PUNI"); } }
        public IMetadataItem PanelTitle { get { return GetItem("PanelTitle"); } }
        public IMetadataItem PanelScale { get { return GetItem("PanelScale"); } }

        #endregion

        #region Instances

        /// <summary>The instances' metadata, read from the first one.</summary>
        public INauticalMetadataCollection GetAllInstanceMetadata()
        {
            // Each stored instance is cast to INauticalMetadata, in list order. That order is
            // insertion order, and a replaced instance keeps its position.
            return new NauticalMetadataCollectionClass(m_lstInstances.Cast<INauticalMetadata>());
        }

        /// <summary>Stores the instance's metadata, in place of the one with its InstanceID.</summary>
        public void SetMetadata(INauticalMetadata ipInstanceMetadata)
        {
            // The argument must be a NauticalMetadataClass, or the cast throws
            // InvalidCastException. Storing a copy means later edits by the caller do not reach
            // the stored instance.
            NauticalMetadataClass oInstance = ((NauticalMetadataClass)ipInstanceMetadata).Copy();
            // IDs are compared as invariant text, so the number 5 and the string "5" match. A null
            // ID converts to "", so instances without an ID match each other.
            string sId = Convert.ToString(oInstance.InstanceID.Value, CultureInfo.InvariantCulture);
            // Only the first instance with a matching ID is replaced. When none matches, the
            // instance is appended.
            int iIndex = m_lstInstances.FindIndex(m => Convert.ToString(m.InstanceID.Value, CultureInfo.InvariantCulture) == sId);
            if (iIndex >= 0)
            {
                m_lstInstances[iIndex] = oInstance;
            }
            else
            {
                m_lstInstances.Add(oInstance);
            }
        }

        public void DeleteMetadataByID(string sInstanceID)
        {
            // Every instance whose ID text equals sInstanceID is removed. Passing null removes
            // nothing, because a missing ID converts to "" and not to null.
            m_lstInstances.RemoveAll(m => Convert.ToString(m.InstanceID.Value, CultureInfo.InvariantCulture) == sInstanceID);
        }

        #endregion

        #region XML

        public XElement ToXml()
        {
            // The solution is written as the integer value of the enum, and FromXml parses it back
            // with int.Parse.
            XElement oElement = new XElement(IsInstance ? "Instance" : "Product", new XAttribute("Solution", (int)SolutionType));
            foreach (KeyValuePair<string, object> kvp in m_dicValues)
            {
                if (kvp.Value == null)
                {
                    continue;
                }
                // An enum value is written as its integer and typed Int32, so after a round trip
                // it comes back as an Int32 and not as the enum.
                object oValue = kvp.Value is Enum ? Convert.ToInt32(kvp.Value) : kvp.Value;
                // Dates use the "o" round-trip format so their kind and full precision are kept.
                // Other values use the invariant culture, so 1.5 is written as "1.5" even where
                // the locale uses a decimal comma.
                string sText = oValue is DateTime ? ((DateTime)oValue).ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(oValue, CultureInfo.InvariantCulture);
                // The Type attribute holds the TypeCode name, such as "Int32", "Double", "String"
                // or "DateTime", which FromXml parses back.
                oElement.Add(new XElement("Item", new XAttribute("Name", kvp.Key), new XAttribute("Type", Type.GetTypeCode(oValue.GetType()).ToString()), sText));
            }
            foreach (NauticalMetadataClass oInstance in m_lstInstances)
            {
                // Each instance is written as a nested element after this element's items, so
                // FromXml finds the items and the instances as separate sets of children.
                oElement.Add(oInstance.ToXml());
            }
            return oElement;
        }

        public static NauticalMetadataClass FromXml(XElement oElement)
        {
            // The element's name decides whether the result is an instance or a product. A missing
            // Solution attribute makes this line throw.
            NauticalMetadataClass oMetadata = new NauticalMetadataClass((pltsSolution)int.Parse(oElement.Attribute("Solution").Value, CultureInfo.InvariantCulture), oElement.Name == "Instance");
            foreach (XElement oItem in oElement.Elements("Item"))
            {
                TypeCode eType = (TypeCode)Enum.Parse(typeof(TypeCode), oItem.Attribute("Type").Value);
                // RoundtripKind matches the "o" format used by ToXml, so a UTC time is read back
                // as UTC. All other values are converted from invariant text to the recorded
                // TypeCode.
                object oValue = eType == TypeCode.DateTime
                    ? DateTime.Parse(oItem.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                    : Convert.ChangeType(oItem.Value, eType, CultureInfo.InvariantCulture);
                // This overwrites the seeded null, and a name that is not in the element list is
                // added as a new key.
                oMetadata.m_dicValues[oItem.Attribute("Name").Value] = oValue;
            }
            foreach (XElement oInstance in oElement.Elements("Instance"))
            {
                // Nested instances are rebuilt recursively, in the order they appear in the
                // document.
                oMetadata.m_lstInstances.Add(FromXml(oInstance));
            }
            return oMetadata;
        }

        #endregion
    }
}
