using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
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
    public class ProductConfigurationClass : IProductConfiguration, IRelationshipConfiguration, IProductWorkspace, IPopulateCustomFieldsCollection, IGDBManager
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

        /// <summary>
        /// The feature class of the database whose shape is the object type's (Area: polygon, Line:
        /// polyline, Point: point) and which has a subtype named by the object code; the class whose
        /// name is the object code when none has. A COMException when there is neither.
        /// </summary>
        public void GetFeatureClassNameFromCode(string sObjectCode, string sObjectType, out string sFeatureClassName, out string sSubtypeName)
        {
            esriGeometryType eShape = sObjectType == "Area" ? esriGeometryType.esriGeometryPolygon
                : sObjectType == "Line" ? esriGeometryType.esriGeometryPolyline : esriGeometryType.esriGeometryPoint;
            List<IFeatureClass> classes = new List<IFeatureClass>();
            IEnumDataset ipDatasets = m_ipWorkspace.get_Datasets(esriDatasetType.esriDTAny);
            for (IDataset ipDataset = ipDatasets.Next(); ipDataset != null; ipDataset = ipDatasets.Next())
            {
                IEnumDataset ipSubsets = ipDataset.Type == esriDatasetType.esriDTFeatureDataset ? ipDataset.Subsets : null;
                for (IDataset ipSubset = ipSubsets == null ? ipDataset : ipSubsets.Next(); ipSubset != null; ipSubset = ipSubsets == null ? null : ipSubsets.Next())
                {
                    IFeatureClass ipClass = ipSubset as IFeatureClass;
                    if (ipClass != null && ipClass.ShapeType == eShape)
                    {
                        classes.Add(ipClass);
                    }
                }
            }
            foreach (IFeatureClass ipClass in classes)
            {
                if (GeodatabaseUtilities.Table_GetSubtypeFromName((ITable)ipClass, sObjectCode) >= 0)
                {
                    sFeatureClassName = ((IDataset)ipClass).Name;
                    sSubtypeName = sObjectCode;
                    return;
                }
            }
            foreach (IFeatureClass ipClass in classes)
            {
                if (string.Equals(GeodatabaseUtilities.Table_GetName((ITable)ipClass), sObjectCode, StringComparison.OrdinalIgnoreCase))
                {
                    sFeatureClassName = ((IDataset)ipClass).Name;
                    sSubtypeName = "";
                    return;
                }
            }
            throw new COMException("No feature class holds " + sObjectType + " " + sObjectCode, unchecked((int)0x80004005));
        }
    }
}
