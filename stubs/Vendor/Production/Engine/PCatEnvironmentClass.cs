// Stand-in for the vendor product catalog environment. The product library's catalog is read from the
// PCAT_INSTANCE feature class of its workspace: one row a chart, with its solution, class, series,
// product and instance names, its path (the chart's MAPID), scales, its description, and its area of interest as shape.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class PCatEnvironmentClass : IPCatEnvironment, IProductComponent
    {
        /// <summary>The name of the catalog feature class in the product library workspace.</summary>
        public const string CatalogClassName = "PCAT_INSTANCE";

        private readonly PCatEntryCollection m_solutions = new PCatEntryCollection();
        private readonly Dictionary<string, IPCatEntry> m_entriesByPath = new Dictionary<string, IPCatEntry>(StringComparer.OrdinalIgnoreCase);

        private readonly IWorkspace m_ipWorkspace;
        private PCatEntryFileRelationshipManagerClass m_oFileRelationships;
        private PCatClassVersionDatasetRelationshipManagerClass m_oClassVersionDatasets;

        public PCatEnvironmentClass(IWorkspace ipWorkspace)
        {
            m_ipWorkspace = ipWorkspace;
            Name = "PCatEnvironment";
            m_oClassVersionDatasets = PCatClassVersionDatasetRelationshipManagerClass.Of(ipWorkspace);
            IFeatureClass ipCatalog = null;
            try
            {
                ipCatalog = ((IFeatureWorkspace)ipWorkspace).OpenFeatureClass(CatalogClassName);
            }
            catch (Exception)
            {
            }
            if (ipCatalog == null)
                return;

            Dictionary<string, PCatEntryClass> nodes = new Dictionary<string, PCatEntryClass>(StringComparer.OrdinalIgnoreCase);
            IFeatureCursor ipCursor = ipCatalog.Search(null, false);
            IFeature ipRow = ipCursor.NextFeature();
            while (ipRow != null)
            {
                string sSolution = Text(ipRow, "SOLUTION");
                string sClass = Text(ipRow, "CLASSNAME");
                string sSeries = Text(ipRow, "SERIESNAME");
                string sProduct = Text(ipRow, "PRODUCTNAME");
                string sInstance = Text(ipRow, "INSTANCENAME");
                string sPath = Text(ipRow, "PATH");

                PCatEntryClass pSolution = Node(nodes, pcatEntryLevel.pcatEntryLevelSolution, sSolution, null, sSolution, "", "", "", "");
                PCatEntryClass pClass = Node(nodes, pcatEntryLevel.pcatEntryLevelClass, sClass, pSolution, sSolution + "::" + sClass, sClass, "", "", "");
                PCatEntryClass pSeries = Node(nodes, pcatEntryLevel.pcatEntryLevelSeries, sSeries, pClass, pClass.PCatID.Path + "::" + sSeries, sClass, sSeries, "", "");
                PCatEntryClass pProduct = Node(nodes, pcatEntryLevel.pcatEntryLevelProduct, sProduct, pSeries, pSeries.PCatID.Path + "::" + sProduct, sClass, sSeries, sProduct, "");
                string sName = Text(ipRow, "NAME");
                PCatEntryClass pInstance = PCatEntryClass.Create(pcatEntryLevel.pcatEntryLevelInstance, string.IsNullOrEmpty(sName) ? sInstance : sName,
                    new PCatIDClass(sPath, sClass, sSeries, sProduct, sInstance), pProduct);
                pInstance.AddAOI(new PCatAOIClass(ipRow.ShapeCopy, Number(ipRow, "MAPSCALE"), Number(ipRow, "REFERENCESCALE")));
                pInstance.Environment = this;
                pInstance.Description = Text(ipRow, "DESCRIPTION");
                if (Text(ipRow, "INSTANCEALIAS").Length > 0)
                    pInstance.SetStoredAlias(Text(ipRow, "INSTANCEALIAS"));
                if (Text(ipRow, "PRODUCTALIAS").Length > 0 && !pProduct.AliasChanged)
                    pProduct.SetStoredAlias(Text(ipRow, "PRODUCTALIAS"));
                if (Text(ipRow, "REFERENCECODE").Length > 0)
                    pProduct.ReferenceCode = Text(ipRow, "REFERENCECODE");
                m_entriesByPath[sPath] = pInstance;
                ipRow = ipCursor.NextFeature();
            }
        }

        public string Name { get; private set; }

        public IPCatSolutionCollection Solutions { get { return m_solutions; } }

        /// <summary>The chart of the focus map; the host (or a caller) sets it.</summary>
        public IPCatInstance FocusMapPCatInstance { get; set; }

        public IPCatEntry GetPCatEntryByPath(string sPath)
        {
            IPCatEntry ipEntry;
            return (sPath != null && m_entriesByPath.TryGetValue(sPath, out ipEntry)) ? ipEntry : null;
        }

        /// <summary>All entries of the given level below the given entry (below every solution when null).</summary>
        public object GetDescendants(pcatEntryLevel eLevel, IPCatEntry pEntry)
        {
            PCatEntryCollection result = new PCatEntryCollection();
            if (pEntry is PCatEntryClass)
                Collect((PCatEntryClass)pEntry, eLevel, result);
            else
                for (int i = 0; i < m_solutions.Count; i++)
                    Collect((PCatEntryClass)((IPCatSolutionCollection)m_solutions).Item(i), eLevel, result);
            return result;
        }

        private static void Collect(PCatEntryClass pEntry, pcatEntryLevel eLevel, PCatEntryCollection result)
        {
            for (int i = 0; i < pEntry.Children.Count; i++)
            {
                PCatEntryClass pChild = (PCatEntryClass)pEntry.Children.Entry(i);
                if (pChild.Level == eLevel)
                    result.Add(pChild);
                else if (pChild.Level < eLevel)
                    Collect(pChild, eLevel, result);
            }
        }

        private PCatEntryClass Node(Dictionary<string, PCatEntryClass> nodes, pcatEntryLevel eLevel, string sName, PCatEntryClass pParent,
            string sPath, string sClass, string sSeries, string sProduct, string sInstance)
        {
            PCatEntryClass pNode;
            if (!nodes.TryGetValue(eLevel + ":" + sPath, out pNode))
            {
                pNode = PCatEntryClass.Create(eLevel, sName, new PCatIDClass(sPath, sClass, sSeries, sProduct, sInstance), pParent);
                pNode.Environment = this;
                nodes[eLevel + ":" + sPath] = pNode;
                if (pParent == null)
                    m_solutions.Add(pNode);
                m_entriesByPath[sPath] = pNode;
            }
            return pNode;
        }

        private static string Text(IRow ipRow, string sField)
        {
            int i = ipRow.Fields.FindField(sField);
            object o = i < 0 ? null : ipRow.get_Value(i);
            return (o == null || o is DBNull) ? string.Empty : o.ToString();
        }

        private static double Number(IRow ipRow, string sField)
        {
            int i = ipRow.Fields.FindField(sField);
            object o = i < 0 ? null : ipRow.get_Value(i);
            return (o == null || o is DBNull) ? 0.0 : Convert.ToDouble(o);
        }

        /// <summary>The stand-in library has one user, who administers it.</summary>
        public bool IsAdministrator { get { return true; } }

        public IPCatEntryFileRelationshipManager PCatEntryFileRelationshipManager
        {
            get { return m_oFileRelationships ?? (m_oFileRelationships = new PCatEntryFileRelationshipManagerClass(m_ipWorkspace)); }
        }

        public IPCatPermissionManager PCatPermissionManager { get { return new PCatPermissionManagerClass(); } }

        public IPCatClassVersionDatasetRelationshipManager PCatClassVersionDatasetRelationshipManager { get { return m_oClassVersionDatasets; } }

        /// <summary>The entry's first related library file with the extension, or null.</summary>
        internal ICKBFile FindFile(IPCatEntry ipEntry, string sExtension)
        {
            return ((PCatEntryFileRelationshipManagerClass)PCatEntryFileRelationshipManager).FindFile(ipEntry, sExtension);
        }

        /// <summary>Writes the aliases set on products to their catalog rows (PRODUCTALIAS, added when missing).</summary>
        internal void Save()
        {
            IFeatureClass ipCatalog;
            try
            {
                ipCatalog = ((IFeatureWorkspace)m_ipWorkspace).OpenFeatureClass(CatalogClassName);
            }
            catch (Exception)
            {
                return;
            }
            foreach (IPCatEntry ipEntry in m_entriesByPath.Values)
            {
                PCatEntryClass pProduct = ipEntry as PCatEntryClass;
                if (pProduct == null || pProduct.Level != pcatEntryLevel.pcatEntryLevelProduct || !pProduct.AliasChanged)
                    continue;
                if (ipCatalog.FindField("PRODUCTALIAS") < 0)
                {
                    IFieldEdit ipField = new FieldClass();
                    ipField.Name_2 = "PRODUCTALIAS";
                    ipField.Type_2 = esriFieldType.esriFieldTypeString;
                    ipField.Length_2 = 255;
                    ipCatalog.AddField(ipField);
                }
                IQueryFilter ipFilter = new QueryFilterClass
                {
                    WhereClause = "CLASSNAME = '" + Quote(pProduct.PCatID.ClassName) + "' AND SERIESNAME = '" + Quote(pProduct.PCatID.SeriesName)
                        + "' AND PRODUCTNAME = '" + Quote(pProduct.PCatID.ProductName) + "'"
                };
                IFeatureCursor ipCursor = ipCatalog.Update(ipFilter, false);
                int iAlias = ipCatalog.FindField("PRODUCTALIAS");
                for (IFeature ipRow = ipCursor.NextFeature(); ipRow != null; ipRow = ipCursor.NextFeature())
                {
                    ipRow.set_Value(iAlias, pProduct.Alias);
                    ipCursor.UpdateFeature(ipRow);
                }
                pProduct.AliasChanged = false;
            }
        }

        private static string Quote(string s) { return (s ?? "").Replace("'", "''"); }
    }
}
