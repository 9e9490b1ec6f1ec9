/*
 * Stores and reads nautical metadata for each product version in a geodatabase table. Initialize
 * opens or creates the table and must run first, because every other method uses m_ipTable. Each
 * reader goes through Rows, which scans the table for the product's path and sorts by edition and
 * then update, so the last row is the highest version; Metadata turns that row's XML back into an
 * object. SetMetadata writes a row, and CreateMetadataFromExisting works out the next version's
 * numbers without touching the table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Keeps the metadata of every version of the products in the Product Library: one row a
    /// version in the library's PLTS_NAUTICAL_METADATA table (made when first needed), with the
    /// product's path, edition, update, creation type, published flag and the metadata as XML.
    /// </summary>
    [ComVisible(true), Guid("8AF3D18D-0332-464A-B9C7-E35F6F36C1E0"), ClassInterface(ClassInterfaceType.None)]
    public class ProductMetadataManagerClass : IProductMetadataManager, ProductMetadataManager
    {
        public const string MetadataTableName = "PLTS_NAUTICAL_METADATA";

        private ITable m_ipTable;

        /// <summary>Opens the metadata table of the application's Product Library.</summary>
        public void Initialize()
        {
            // The Production Framework extension supplies the Product Library, and the table lives
            // in that library's workspace.
            IFrameworkExtension ipFramework = new ArcApplicationPropertiesClass().ExtensionManager.FindExtension(Constants.HC_PRODUCTIONFRAMEWORK_EXTENSION_NAME) as IFrameworkExtension;
            IWorkspace ipWorkspace = ipFramework.ProductLibrary.Workspace;
            IFeatureWorkspace ipFeatureWorkspace = (IFeatureWorkspace)ipWorkspace;
            // An existing table is used as it is, and its fields are not checked against the ones
            // created below.
            if (((IWorkspace2)ipWorkspace).get_NameExists(esriDatasetType.esriDTTable, MetadataTableName))
            {
                m_ipTable = ipFeatureWorkspace.OpenTable(MetadataTableName);
                return;
            }
            IFieldsEdit ipFields = new FieldsClass();
            ipFields.AddField(NewField("OBJECTID", esriFieldType.esriFieldTypeOID, 4));
            ipFields.AddField(NewField("PRODUCT", esriFieldType.esriFieldTypeString, 255));
            ipFields.AddField(NewField("EDITION", esriFieldType.esriFieldTypeInteger, 4));
            ipFields.AddField(NewField("UPDATE_NUMBER", esriFieldType.esriFieldTypeInteger, 4));
            ipFields.AddField(NewField("CREATION_TYPE", esriFieldType.esriFieldTypeInteger, 4));
            ipFields.AddField(NewField("PUBLISHED", esriFieldType.esriFieldTypeInteger, 4));
            // METADATA holds the whole XML document as one string, which is why its length is so
            // large.
            ipFields.AddField(NewField("METADATA", esriFieldType.esriFieldTypeString, 1000000));
            m_ipTable = ipFeatureWorkspace.CreateTable(MetadataTableName, (IFields)ipFields, null, null, "");
        }

        private static IField NewField(string sName, esriFieldType eType, int iLength)
        {
            IFieldEdit ipField = new FieldClass();
            ipField.Name_2 = sName;
            ipField.Type_2 = eType;
            ipField.Length_2 = iLength;
            return (IField)ipField;
        }

        private IEnumerable<IRow> Rows(IPCatProduct ipProduct)
        {
            string sPath = ipProduct.PCatID.Path;
            int iProduct = m_ipTable.FindField("PRODUCT");
            List<IRow> lstRows = new List<IRow>();
            // With a non-recycling cursor (false), each NextRow gives its own row object; the rows
            // are kept in a list after the cursor moves on, so this matters.
            ICursor ipCursor = m_ipTable.Search(null, false);
            IRow ipRow;
            while ((ipRow = ipCursor.NextRow()) != null)
            {
                // Rows match on the product's catalog path, ignoring case; a null PRODUCT value
                // converts to an empty string and matches no non-empty path.
                if (string.Equals(Convert.ToString(ipRow.get_Value(iProduct), CultureInfo.InvariantCulture), sPath, StringComparison.OrdinalIgnoreCase))
                {
                    lstRows.Add(ipRow);
                }
            }
            // OrderBy is stable, so rows with the same edition and update keep their cursor order
            // and LastOrDefault takes the last of them. Example: (2,1), (1,5), (2,0) sort to
            // (1,5), (2,0), (2,1).
            return lstRows.OrderBy(r => Number(r, "EDITION")).ThenBy(r => Number(r, "UPDATE_NUMBER"));
        }

        private int Number(IRow ipRow, string sField)
        {
            object oValue = ipRow.get_Value(m_ipTable.FindField(sField));
            // A null or DBNull value counts as 0, so a row with no EDITION sorts before edition 1.
            return oValue == null || oValue is DBNull ? 0 : Convert.ToInt32(oValue, CultureInfo.InvariantCulture);
        }

        private INauticalMetadata Metadata(IRow ipRow)
        {
            // A null row, meaning nothing matched, gives null instead of an error.
            return ipRow == null ? null : NauticalMetadataClass.FromXml(XElement.Parse(Convert.ToString(ipRow.get_Value(m_ipTable.FindField("METADATA")), CultureInfo.InvariantCulture)));
        }

        public INauticalMetadataInfoCollection GetAllVersions(IPCatProduct ipProduct)
        {
            List<INauticalMetadataInfo> lstInfos = new List<INauticalMetadataInfo>();
            foreach (IRow ipRow in Rows(ipProduct))
            {
                INauticalMetadataInfo ipInfo = new NauticalMetadataInfoClass();
                // The creation type is cast straight back from the stored integer, reversing the
                // (int) cast in SetMetadata.
                ipInfo.Initialize(ipProduct, Number(ipRow, "EDITION"), Number(ipRow, "UPDATE_NUMBER"), (pltsNauticalCreationType)Number(ipRow, "CREATION_TYPE"), Number(ipRow, "PUBLISHED"));
                lstInfos.Add(ipInfo);
            }
            return new NauticalMetadataInfoCollectionClass(lstInfos);
        }

        public INauticalMetadata GetLastPublished(IPCatProduct ipProduct)
        {
            // Among the product's rows flagged as published, takes the one with the highest
            // edition and update; returns null when none is published.
            return Metadata(Rows(ipProduct).LastOrDefault(r => Number(r, "PUBLISHED") == Constants.NAUTICAL_PUBLISHED_DOMAIN_TRUE));
        }

        public INauticalMetadata GetLatestVersion(IPCatProduct ipProduct)
        {
            // Takes the highest edition and then the highest update; returns null when the product
            // has no rows.
            return Metadata(Rows(ipProduct).LastOrDefault());
        }

        public INauticalMetadata GetMetadataByInfo(INauticalMetadataInfo ipInfo)
        {
            // Finds the product through the info and compares only edition and update, so an info
            // from GetAllVersions finds its own row again.
            return Metadata(Rows(ipInfo.Product).LastOrDefault(r => Number(r, "EDITION") == ipInfo.Edition && Number(r, "UPDATE_NUMBER") == ipInfo.Update));
        }

        /// <summary>
        /// Stores the metadata as the given version of the product: in place of the stored one
        /// when bReplace is set and the version exists, as a new row otherwise. Where a version
        /// was stored more than once (an export of the version the product was created as), its
        /// newest row is the version.
        /// </summary>
        public void SetMetadata(IPCatProduct ipProduct, int iEdition, int iUpdate, bool bReplace, pltsNauticalCreationType eCreationType, INauticalMetadata ipMetadata)
        {
            // Without bReplace, or when no row has this edition and update, a new row is made, so
            // repeated calls can leave several rows for one version.
            IRow ipRow = bReplace ? Rows(ipProduct).LastOrDefault(r => Number(r, "EDITION") == iEdition && Number(r, "UPDATE_NUMBER") == iUpdate) : null;
            if (ipRow == null)
            {
                ipRow = m_ipTable.CreateRow();
            }
            // The published flag is read from the metadata itself; a null value is stored as the
            // undefined domain value.
            object oPublished = ((IProductCommonMetadata)ipMetadata).Published.Value;
            ipRow.set_Value(m_ipTable.FindField("PRODUCT"), ipProduct.PCatID.Path);
            ipRow.set_Value(m_ipTable.FindField("EDITION"), iEdition);
            ipRow.set_Value(m_ipTable.FindField("UPDATE_NUMBER"), iUpdate);
            ipRow.set_Value(m_ipTable.FindField("CREATION_TYPE"), (int)eCreationType);
            ipRow.set_Value(m_ipTable.FindField("PUBLISHED"), oPublished == null ? Constants.NAUTICAL_PUBLISHED_DOMAIN_UNDEFINED : Convert.ToInt32(oPublished, CultureInfo.InvariantCulture));
            ipRow.set_Value(m_ipTable.FindField("METADATA"), ((NauticalMetadataClass)ipMetadata).ToXml().ToString(SaveOptions.DisableFormatting));
            // Nothing reaches the table until Store is called.
            ipRow.Store();
        }

        /// <summary>
        /// The metadata of the next version: a new edition counts the edition up and the update
        /// back to 0; an update or a cancellation counts the update up; a re-issue keeps both.
        /// </summary>
        public INauticalMetadata CreateMetadataFromExisting(INauticalMetadata ipMetadata, pltsNauticalCreationType eCreationType)
        {
            // Works on a copy, so the caller's metadata keeps its numbers; missing EDTN or UPDN
            // values start from 0.
            NauticalMetadataClass oNext = ((NauticalMetadataClass)ipMetadata).Copy();
            int iEdition = Convert.ToInt32(oNext.EDTN.Value ?? 0, CultureInfo.InvariantCulture);
            int iUpdate = Convert.ToInt32(oNext.UPDN.Value ?? 0, CultureInfo.InvariantCulture);
            // Example from edition 3, update 2: NewEdition gives 4 and 0, Update or Cancel gives 3
            // and 3, and Reissue or any other type keeps 3 and 2.
            switch (eCreationType)
            {
                case pltsNauticalCreationType.NewEdition:
                    iEdition++;
                    iUpdate = 0;
                    break;
                case pltsNauticalCreationType.Update:
                case pltsNauticalCreationType.Cancel:
                    iUpdate++;
                    break;
            }
            oNext.SetItem("EDTN", new MetadataItemClass("EDTN", iEdition));
            oNext.SetItem("UPDN", new MetadataItemClass("UPDN", iUpdate));
            oNext.SetItem("CreationType", new MetadataItemClass("CreationType", eCreationType));
            return oNext;
        }

        public void DeleteLatestVersion(IPCatProduct ipProduct)
        {
            // Deletes the row with the highest edition and update; does nothing when the product
            // has no rows.
            IRow ipRow = Rows(ipProduct).LastOrDefault();
            if (ipRow != null)
            {
                ipRow.Delete();
            }
        }
    }
}
