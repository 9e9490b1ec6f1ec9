using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The configuration of a nautical product in its production database: the support tables
    /// (frel, srel, collections, ...) are the database's tables of those names, the common fields
    /// keep their names, the features lie in the database's first feature dataset, and features
    /// must be verified before they are posted. The relationship manager names features by their
    /// NAME and then their subtype (FCSUBTYPE). New features' values are entered in the units its populator holds.
    /// </summary>
    [ComVisible(true), Guid("7834DB37-1E3C-4704-8FD8-AE664C07F3F1"), ClassInterface(ClassInterfaceType.None)]
    public class ProductConfigurationClass : IProductConfiguration, IRelationshipConfiguration, IProductWorkspace, IPopulateCustomFieldsCollection
    {
        private readonly IWorkspace m_ipWorkspace;
        private readonly pltsSolution m_eSolution;
        private readonly IPopulateCustomFields[] m_aipCustomFields = { new UnitConversionCustObjClass() };

        public ProductConfigurationClass(IWorkspace ipWorkspace, pltsSolution eSolution)
        {
            m_ipWorkspace = ipWorkspace;
            m_eSolution = eSolution;
        }

        public IWorkspace Workspace
        {
            get { return m_ipWorkspace; }
        }

        public string Product
        {
            get { return new EnumToStringConverterClass().SolutionToString(m_eSolution); }
        }

        public string FeatureDataset
        {
            get
            {
                if (m_ipWorkspace == null)
                {
                    return "";
                }
                IEnumDatasetName ipNames = m_ipWorkspace.get_DatasetNames(esriDatasetType.esriDTFeatureDataset);
                IDatasetName ipName = ipNames.Next();
                return ipName == null ? "" : ipName.Name;
            }
        }

        public bool ImportMultipleProducts
        {
            get { return false; }
        }

        public bool RequireVerifyValue
        {
            get { return true; }
        }

        /// <summary>The database's table for the support table key, as named there: the key itself,
        /// or the key with the PLTS_ prefix (frel: PLTS_FREL, MasterSlaves: PLTS_MASTER_SLAVES).</summary>
        public string GetSupportTable(string sTableKey)
        {
            if (m_ipWorkspace != null)
            {
                foreach (string sName in new[] { sTableKey, "PLTS_" + sTableKey, "PLTS_" + Regex.Replace(sTableKey, "(?<=[a-z])(?=[A-Z])", "_") })
                {
                    string sQualified = new PLTSUtilsClass().Workspace_FindQualifiedDatasetName(m_ipWorkspace, esriDatasetType.esriDTTable, sName);
                    if (!string.IsNullOrEmpty(sQualified))
                    {
                        return sQualified;
                    }
                }
            }
            return sTableKey;
        }

        public string GetCommonField(string sFieldKey)
        {
            return sFieldKey;
        }

        public string PrimaryDisplayField
        {
            get { return Constants.COMMON_FIELD_NAME; }
        }

        public string SecondaryDisplayField
        {
            get { return Constants.HC_FIELD_FCSUBTYPE; }
        }

        public int SecondaryFieldLength
        {
            get { return 10; }
        }

        /// <summary>The populators of new features' custom fields: the units of their values.</summary>
        public int Count
        {
            get { return m_aipCustomFields.Length; }
        }

        public IPopulateCustomFields Item(int lIndex)
        {
            return m_aipCustomFields[lIndex];
        }

        public IFeatureClass OpenFeatureClass(string sName)
        {
            return ((IFeatureWorkspace)m_ipWorkspace).OpenFeatureClass(sName);
        }

        public IFeatureDataset OpenFeatureDataset(string sName)
        {
            return ((IFeatureWorkspace)m_ipWorkspace).OpenFeatureDataset(sName);
        }

        public ITable OpenTable(string sName)
        {
            return ((IFeatureWorkspace)m_ipWorkspace).OpenTable(sName);
        }
    }
}
