using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Facts about nautical products. A Product Library entry's solution is named by its class
    /// (ENC, NIS, NauticalPaper, ...); its production database (CDR) and BSB setting are among the
    /// nautical settings of the entry.
    /// </summary>
    [ComVisible(true), Guid("C535F0DB-1D97-4488-AAB9-7CCB7149912E"), ClassInterface(ClassInterfaceType.None)]
    public class NauticalEngineUtilsClass : INauticalEngineUtils, NauticalEngineUtils
    {
        public pltsSolution GetSolutionTypeFromPCatEntry(IPCatEntry ipPCatEntry)
        {
            if (ipPCatEntry == null || ipPCatEntry.PCatID == null)
            {
                return pltsSolution.pltsUnknown;
            }
            return new StringToEnumConverterClass().StringToSolution(ipPCatEntry.PCatID.ClassName);
        }

        /// <summary>The chart solutions (computed scale and chart image) make charts; every other one cells.</summary>
        public bool IsChartType(pltsSolution eSolution)
        {
            return eSolution == NauticalSolutionType.CSType || eSolution == NauticalSolutionType.CSIType;
        }

        public bool IsS57Type(pltsSolution eSolution)
        {
            return eSolution != pltsSolution.pltsUnknown && eSolution != pltsSolution.pltsInvalidSolution && !IsChartType(eSolution) && eSolution != pltsSolution.Bsb;
        }

        public bool IsBsbEnabled(IPCatEntry ipPCatEntry)
        {
            IPropertySet ipProperties = new NauticalPLPropertyManagerClass().GetNauticalPLEntryProperties(ipPCatEntry);
            if (ipProperties == null || !HasProperty(ipProperties, Constants.USE_BSB))
            {
                return false;
            }
            return Convert.ToBoolean(ipProperties.GetProperty(Constants.USE_BSB));
        }

        /// <summary>
        /// The entry's production database: its CDR WORKSPACE setting, a workspace, a workspace name
        /// or the persisted bytes of one.
        /// </summary>
        public IWorkspace GetCDRWorkspace(IPCatEntry ipPCatEntry)
        {
            IPropertySet ipProperties = new NauticalPLPropertyManagerClass().GetNauticalPLEntryProperties(ipPCatEntry);
            if (ipProperties == null || !HasProperty(ipProperties, Constants.PM_PROPERTY_CDR_WORKSPACE))
            {
                return null;
            }
            object oValue = ipProperties.GetProperty(Constants.PM_PROPERTY_CDR_WORKSPACE);
            if (oValue is byte[])
            {
                IMemoryBlobStream ipStream = new MemoryBlobStreamClass();
                byte[] abValue = (byte[])oValue;
                ((IMemoryBlobStreamVariant)ipStream).ImportFromVariant(abValue);
                oValue = new PersistStreamHelperClass().ReadObject((IStream)ipStream);
            }
            if (oValue is IName)
            {
                oValue = ((IName)oValue).Open();
            }
            return oValue as IWorkspace;
        }

        /// <summary>
        /// Unit conversion and rounding rules are available where the workspace has their three
        /// tables.
        /// </summary>
        public bool IsUCRRAvailable(IWorkspace ipWorkspace)
        {
            IWorkspace2 ipWorkspace2 = ipWorkspace as IWorkspace2;
            if (ipWorkspace2 == null)
            {
                return false;
            }
            return ipWorkspace2.get_NameExists(esriDatasetType.esriDTTable, Constants.HC_TABLE_UCE_CONVERSIONS)
                && ipWorkspace2.get_NameExists(esriDatasetType.esriDTTable, Constants.HC_TABLE_UCE_MAPPINGS)
                && ipWorkspace2.get_NameExists(esriDatasetType.esriDTTable, Constants.HC_TABLE_UCE_ROUNDING_RULES);
        }

        /// <summary>The kind of S-57 exchange file an export of the given kind writes.</summary>
        public pltsS57DatasetType CreationTypeToS57DatasetType(pltsNauticalCreationType eCreationType)
        {
            switch (eCreationType)
            {
                case pltsNauticalCreationType.NewDataSet:
                case pltsNauticalCreationType.Edition:
                    return pltsS57DatasetType.newDataset;
                case pltsNauticalCreationType.NewEdition:
                    return pltsS57DatasetType.rep;
                case pltsNauticalCreationType.Update:
                    return pltsS57DatasetType.update;
                case pltsNauticalCreationType.Reissue:
                    return pltsS57DatasetType.reiss;
                case pltsNauticalCreationType.Cancel:
                    return pltsS57DatasetType.cancel;
                default:
                    return pltsS57DatasetType.none;
            }
        }

        /// <summary>
        /// The scale bands of the nautical products, read from Nautical\ScaleBands.xml in the
        /// product's install folder.
        /// </summary>
        public Engine.IBandCollection LoadScaleBands()
        {
            string sPath = Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.esriProductionProductInstallDir), "Nautical", "ScaleBands.xml");
            if (!File.Exists(sPath))
            {
                throw new FileNotFoundException(Properties.Resources.NPWErrorScaleBandsDirectory, sPath);
            }
            return new Engine.BandCollectionClass(XElement.Load(sPath).Elements("ScaleBand").Select(e => double.Parse(e.Value, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The Product Library's AOI feature class of a product class: PL_&lt;class&gt;_AOI (qualified
        /// as the library's tables are), or null when the library has none.
        /// </summary>
        public IFeatureClass GetAOIFeatureClassForPCatClass(IProductLibrary ipProductLibrary, IPCatClass ipPCatClass)
        {
            IWorkspace ipWorkspace = ipProductLibrary.Workspace;
            string sName = GeodatabaseUtilities.Workspace_FindQualifiedDatasetName(ipWorkspace, esriDatasetType.esriDTFeatureClass, "PL_" + ipPCatClass.Name + "_AOI");
            return string.IsNullOrEmpty(sName) ? null : ((IFeatureWorkspace)ipWorkspace).OpenFeatureClass(sName);
        }

        private static bool HasProperty(IPropertySet ipProperties, string sName)
        {
            object oNames;
            object oValues;
            ipProperties.GetAllProperties(out oNames, out oValues);
            return oNames is Array && Array.IndexOf((Array)oNames, sName) >= 0;
        }
    }
}
