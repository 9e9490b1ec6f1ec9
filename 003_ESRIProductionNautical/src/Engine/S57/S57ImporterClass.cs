using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Imports an S-57 cell into a feature dataset. Each feature record goes into the feature class
    /// named as its object class acronym (LIGHTS, DEPARE, ...), its attributes into the fields named
    /// as the attribute acronyms (OBJNAM, VALDCO, ...). The object and attribute codes are looked up
    /// in the S-57 object catalogue as installed with the GDAL data files (s57objectclasses.csv,
    /// s57attributes.csv). Features without a class, and values that do not fit their field, are
    /// reported in the log and flagged as warnings.
    /// </summary>
    [ComVisible(true), Guid("5E3F7C21-7D4B-4C1E-9A57-2B6F0D8E4A13"), ClassInterface(ClassInterfaceType.None)]
    public class S57ImporterClass : IS57Importer
    {
        /// <summary>Where the S-57 object catalogue files are looked for.</summary>
        public static readonly string[] CatalogueFolders = { "/usr/share/gdal", "/usr/local/share/gdal", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gdal") };

        private static Dictionary<int, string> s_dicObjectClasses;
        private static Dictionary<int, string> s_dicAttributes;

        public int hWnd { get; set; }

        public IS57File S57File { get; set; }

        public bool LoggedErrorsOrWarnings { get; private set; }

        /// <summary>
        /// Reads the cell; with bIncludeERs its update files (.001, .002, ... beside it) are applied
        /// in order.
        /// </summary>
        public void LoadS57File(string sFilePath, bool bIncludeERs, object vTraceDebugger, ITrackCancel ipTrackCancel)
        {
            S57Cell oCell = S57Cell.Load(sFilePath);
            S57File = oCell;
            Trace(vTraceDebugger, "Read " + sFilePath + ": " + oCell.Features.Count + " feature record(s)");
            if (bIncludeERs)
            {
                AddERsToS57File(sFilePath, oCell, vTraceDebugger, ipTrackCancel);
            }
        }

        /// <summary>
        /// Applies the update files of the cell at sFilePath to a cell already read.
        /// </summary>
        public void AddERsToS57File(string sFilePath, IS57File ipS57File, object vTraceDebugger, ITrackCancel ipTrackCancel)
        {
            S57Cell oCell = (S57Cell)ipS57File;
            for (int iUpdate = 1; iUpdate < 1000; iUpdate++)
            {
                string sUpdate = Path.ChangeExtension(sFilePath, iUpdate.ToString("000", CultureInfo.InvariantCulture));
                if (!File.Exists(sUpdate))
                {
                    break;
                }
                oCell.ApplyUpdate(sUpdate);
                Trace(vTraceDebugger, "Applied update " + sUpdate);
            }
            S57File = oCell;
        }

        /// <summary>
        /// Writes the features of the cell into the classes of the feature dataset.
        /// </summary>
        public void WriteS57ToDatabase(IFeatureDataset ipFeatureDataset, IFieldToConversionMappingCollection ipFieldToConversionMappingCollection, object vTraceDebugger, ITrackCancel ipTrackCancel)
        {
            S57Cell oCell = (S57Cell)S57File;
            LoadCatalogue();

            Dictionary<string, IFeatureClass> dicClasses = new Dictionary<string, IFeatureClass>(StringComparer.OrdinalIgnoreCase);
            IEnumDataset ipSubsets = ((IDataset)ipFeatureDataset).Subsets;
            ipSubsets.Reset();
            for (IDataset ipDataset = ipSubsets.Next(); ipDataset != null; ipDataset = ipSubsets.Next())
            {
                IFeatureClass ipClass = ipDataset as IFeatureClass;
                if (ipClass != null)
                {
                    dicClasses[UnqualifiedName(ipDataset.Name)] = ipClass;
                }
            }

            Dictionary<string, int> dicCounts = new Dictionary<string, int>();
            foreach (S57Cell.Feature oFeature in oCell.Features)
            {
                string sAcronym;
                if (!s_dicObjectClasses.TryGetValue(oFeature.OBJL, out sAcronym))
                {
                    Warn(vTraceDebugger, "Feature record " + oFeature.RCID + ": unknown object class code " + oFeature.OBJL);
                    continue;
                }
                IFeatureClass ipClass;
                if (!dicClasses.TryGetValue(sAcronym, out ipClass))
                {
                    Warn(vTraceDebugger, "Feature record " + oFeature.RCID + " (" + sAcronym + "): no feature class " + sAcronym + " in the dataset");
                    continue;
                }
                if (oFeature.Spatials.Count == 0)
                {
                    Warn(vTraceDebugger, "Feature record " + oFeature.RCID + " (" + sAcronym + "): no geometry");
                    continue;
                }

                IFeature ipFeature = ipClass.CreateFeature();
                ipFeature.Shape = oCell.GetGeometry(oFeature, ((IGeoDataset)ipClass).SpatialReference);
                foreach (KeyValuePair<int, string> oAttribute in oFeature.Attributes)
                {
                    string sAttribute;
                    if (!s_dicAttributes.TryGetValue(oAttribute.Key, out sAttribute))
                    {
                        continue;
                    }
                    int iField = ipFeature.Fields.FindField(sAttribute);
                    if (iField < 0)
                    {
                        continue;
                    }
                    try
                    {
                        ipFeature.set_Value(iField, FieldValue(ipFeature.Fields.get_Field(iField), oAttribute.Value));
                    }
                    catch (FormatException)
                    {
                        Warn(vTraceDebugger, "Feature record " + oFeature.RCID + " (" + sAcronym + "): " + sAttribute + " = '" + oAttribute.Value + "' does not fit its field");
                    }
                }
                ipFeature.Store();

                int iCount;
                dicCounts.TryGetValue(sAcronym, out iCount);
                dicCounts[sAcronym] = iCount + 1;
            }

            foreach (KeyValuePair<string, int> oCount in dicCounts)
            {
                Trace(vTraceDebugger, oCount.Key + ": " + oCount.Value + " feature(s) imported");
            }
        }

        private static object FieldValue(IField ipField, string sValue)
        {
            switch (ipField.Type)
            {
                case esriFieldType.esriFieldTypeSmallInteger:
                case esriFieldType.esriFieldTypeInteger:
                    return int.Parse(sValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
                case esriFieldType.esriFieldTypeSingle:
                case esriFieldType.esriFieldTypeDouble:
                    return double.Parse(sValue, NumberStyles.Float, CultureInfo.InvariantCulture);
                default:
                    return sValue;
            }
        }

        private static string UnqualifiedName(string sName)
        {
            return sName.Substring(sName.LastIndexOf('.') + 1);
        }

        private void Warn(object vTraceDebugger, string sMessage)
        {
            LoggedErrorsOrWarnings = true;
            Trace(vTraceDebugger, "WARNING: " + sMessage);
        }

        private static void Trace(object vTraceDebugger, string sMessage)
        {
            ITraceDebugger ipTraceDebugger = vTraceDebugger as ITraceDebugger;
            if (ipTraceDebugger != null)
            {
                ipTraceDebugger.PrintDebug(sMessage);
            }
        }

        /// <summary>The S-57 object classes (code to acronym) of the catalogue.</summary>
        internal static Dictionary<int, string> ObjectClasses
        {
            get { LoadCatalogue(); return s_dicObjectClasses; }
        }

        /// <summary>The S-57 attributes (code to acronym) of the catalogue.</summary>
        internal static Dictionary<int, string> Attributes
        {
            get { LoadCatalogue(); return s_dicAttributes; }
        }

        /// <summary>
        /// Reads the codes and acronyms of the S-57 object classes and attributes once.
        /// </summary>
        private static void LoadCatalogue()
        {
            if (s_dicObjectClasses != null)
            {
                return;
            }
            foreach (string sFolder in CatalogueFolders)
            {
                string sObjects = Path.Combine(sFolder, "s57objectclasses.csv");
                string sAttributes = Path.Combine(sFolder, "s57attributes.csv");
                if (File.Exists(sObjects) && File.Exists(sAttributes))
                {
                    s_dicAttributes = ReadCodes(sAttributes);
                    s_dicObjectClasses = ReadCodes(sObjects);
                    return;
                }
            }
            throw new FileNotFoundException("The S-57 object catalogue (s57objectclasses.csv, s57attributes.csv) is not installed.");
        }

        /// <summary>
        /// Code (first column) to acronym (third column) of a catalogue file; the header row and
        /// quoted names are read as they come.
        /// </summary>
        private static Dictionary<int, string> ReadCodes(string sPath)
        {
            Dictionary<int, string> dicCodes = new Dictionary<int, string>();
            foreach (string sLine in File.ReadAllLines(sPath))
            {
                List<string> lstColumns = SplitCsv(sLine);
                int iCode;
                if (lstColumns.Count > 2 && int.TryParse(lstColumns[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out iCode))
                {
                    dicCodes[iCode] = lstColumns[2];
                }
            }
            return dicCodes;
        }

        private static List<string> SplitCsv(string sLine)
        {
            List<string> lstColumns = new List<string>();
            System.Text.StringBuilder oColumn = new System.Text.StringBuilder();
            bool bQuoted = false;
            foreach (char c in sLine)
            {
                if (c == '"')
                {
                    bQuoted = !bQuoted;
                }
                else if (c == ',' && !bQuoted)
                {
                    lstColumns.Add(oColumn.ToString());
                    oColumn.Clear();
                }
                else
                {
                    oColumn.Append(c);
                }
            }
            lstColumns.Add(oColumn.ToString());
            return lstColumns;
        }
    }
}
