/*
 * Builds an S-57 exchange file in memory and writes it once, at the end of Export. Export first
 * fixes the edition and update numbers from the dataset type, resets the shared writing state and
 * adds the DSID record, plus the DSPM record for a cell. ReadFeatures then turns each exportable
 * feature into an ExportFeature of integer coordinates and attribute codes. A cell goes through
 * WriteCoverage and WriteFeature; an update goes through WriteUpdate, which rebuilds the previous
 * state from the files on disk and writes only inserts, deletions and attribute modifications.
 * WriteFeature and WriteVector share the record counter, the id counter and the per-kind counts,
 * which the DSSI row and the product metadata read after all records are added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Writes an S-57 exchange file (ISO 8211) of a product from its production database. The
    /// features are those of the feature classes named as S-57 object class acronyms (DEPARE,
    /// LIGHTS, ...) that meet the extraction query and lie in the coverage; their fields named as
    /// attribute acronyms give the attributes (the codes from the S-57 catalogue, see
    /// S57ImporterClass). A new data set, new edition or reissue is a whole cell with the coverage
    /// (M_COVR) areas; an update holds what changed since the cell and its updates read from the
    /// output folder (features inserted, deleted, or modified: attributes replaced, or deleted and
    /// inserted again when their geometry changed); a cancellation is an update with edition 0.
    /// Each feature has its own vector records (an isolated node for a point, an edge between two
    /// connected nodes for each path or ring). The product metadata gets the edition, update and
    /// record counts of the file.
    /// </summary>
    [ComVisible(true), Guid("B3357C16-9CF4-4008-BED1-4BEAE896EB7F"), ClassInterface(ClassInterfaceType.None)]
    public class NewExporterClass : INewExporter
    {
        /// <summary>
        /// Each coordinate is multiplied by this and rounded to a long before writing (see
        /// Coordinate), so 12.3456789 becomes 123456789; both factors are also written into the
        /// DSPM record.
        /// </summary>
        private const int COMF = 10000000;
        /// <summary>
        /// Written as the DSPM SOMF value only; nothing here scales values with it.
        /// </summary>
        private const int SOMF = 10;
        /// <summary>The meta object classes (M_COVR, ...) are coded from 300 to 399.</summary>
        private const int FirstMetaObjectCode = 300;
        private const int LastMetaObjectCode = 399;
        /// <summary>The records an update inserts are numbered from its update number times this, apart from those of the cell.</summary>
        private const int UpdateRecordBase = 1000000;

        /// <summary>
        /// A feature read from the database or built for coverage, held until written: object code,
        /// primitive (1 point, 2 line, 3 area as Primitive gives), identifier pair, attributes
        /// keyed by code, and coordinates per part.
        /// </summary>
        private class ExportFeature
        {
            public int OBJL;
            public int PRIM;
            public long FIDN;
            public int FIDS;
            /// <summary>
            /// Sorted by code, so ATTF rows come out in ascending attribute code order.
            /// </summary>
            public SortedDictionary<int, string> Attributes = new SortedDictionary<int, string>();
            /// <summary>
            /// One list per point set, path or ring; each point is {X, Y} already multiplied by
            /// COMF.
            /// </summary>
            public List<List<long[]>> Parts = new List<List<long[]>>();
        }

        /// <summary>
        /// Writing state used by the methods below; Export resets all of it before writing, so one
        /// instance can export several times in turn.
        /// </summary>
        private Iso8211File m_oFile;
        /// <summary>
        /// Last ISO 8211 record number handed out by RecordId.
        /// </summary>
        private int m_iRecord;
        /// <summary>
        /// Next RCID for vector and feature records alike, so ids are unique across both kinds
        /// within the file.
        /// </summary>
        private int m_iNextId;
        /// <summary>
        /// Agency code from AGEN, written into the DSID and every FOID.
        /// </summary>
        private int m_iAgency;
        /// <summary>
        /// RVER of each feature record written: 1 in a cell, 2 in an update.
        /// </summary>
        private int m_iFeatureVersion;
        /// <summary>
        /// Record counts by DSSI label (NOGR, NOMR, NOIN, NOCN, NOED); a label never counted reads
        /// as 0 through Count.
        /// </summary>
        private readonly Dictionary<string, int> m_dicCounts = new Dictionary<string, int>();

        public void Export(string sBaseDataSetName, IWorkspace ipWorkspace, IProductS57Metadata ipProductMetadata, IInstanceS57Metadata ipInstanceMetadata,
            int iCreationType, string sOutputFolder, IGeometry ipCoverage, IGeometry ipNoCoverage, string sExtractionQuery,
            IStatusDialog ipStatusDialog, ITrackCancel ipTrackCancel, ITraceDebugger ipDebugger)
        {
            // The dataset type decides below between writing a whole cell and writing an update.
            pltsS57DatasetType eDatasetType = new NauticalEngineUtilsClass().CreationTypeToS57DatasetType((pltsNauticalCreationType)iCreationType);
            // Missing or unparsable stored numbers count as 0 (see Number).
            int iEdition = Number(ipProductMetadata.EDTN.Value);
            int iUpdate = Number(ipProductMetadata.UPDN.Value);
            // Example: stored EDTN 0 gives edition 1 and update 0 for a new data set; EDTN 3 gives
            // edition 4 and update 0 for rep; EDTN 3 and UPDN 4 give edition 3 and update 5 for an
            // update or cancellation; any other type keeps both as stored.
            switch (eDatasetType)
            {
                case pltsS57DatasetType.newDataset:
                    iEdition = Math.Max(iEdition, 1);
                    iUpdate = 0;
                    break;
                case pltsS57DatasetType.rep:
                    iEdition++;
                    iUpdate = 0;
                    break;
                case pltsS57DatasetType.update:
                case pltsS57DatasetType.cancel:
                    iUpdate++;
                    break;
            }
            // The file name depends on the update number, so the numbers must be final before this
            // call.
            string sFileName = new S57ExporterClass().CreateS57FileName(eDatasetType, iUpdate, sBaseDataSetName);
            bool bUpdate = eDatasetType == pltsS57DatasetType.update || eDatasetType == pltsS57DatasetType.cancel;
            // TryParse leaves m_iAgency at 0 when AGEN is empty or not a whole number.
            int.TryParse(Convert.ToString(ipProductMetadata.AGEN.Value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out m_iAgency);

            m_oFile = NewFile();
            m_iRecord = 0;
            // Ids in an update start at its number times UpdateRecordBase, e.g. 3000001 for update
            // 3. This keeps new records clear of earlier ids as long as each file adds fewer than
            // a million records.
            m_iNextId = bUpdate ? iUpdate * UpdateRecordBase + 1 : 1;
            m_iFeatureVersion = bUpdate ? 2 : 1;
            m_dicCounts.Clear();

            // Values follow the DSID labels in NewFile: RCNM 10, RCID 1, EXPP 2 for an update and
            // 1 otherwise, INTU, DSNM, EDTN (0 for a cancellation), UPDN, UADT, ISDT, STED, PRSP,
            // PSDN, PRED, PROF, AGEN and COMT.
            Iso8211Field oDsid = Field("DSID", 10, 1, bUpdate ? 2 : 1, Number(ipProductMetadata.INTU.Value), sFileName,
                (eDatasetType == pltsS57DatasetType.cancel ? 0 : iEdition).ToString(CultureInfo.InvariantCulture), iUpdate.ToString(CultureInfo.InvariantCulture),
                Date(ipProductMetadata.UADT.Value), Date(ipProductMetadata.ISDT.Value), "03.1", Number(ipProductMetadata.PRSP.Value, 1), "", "2.0",
                Number(ipProductMetadata.PROF.Value, 1), m_iAgency, "");
            // Left empty here and filled after all records exist, because it needs the final
            // counts; this same object is already part of the first record.
            Iso8211Field oDssi = new Iso8211Field("DSSI");
            List<Iso8211Field> lstDsid = new List<Iso8211Field> { RecordId(), oDsid, oDssi };
            m_oFile.Records.Add(lstDsid);
            // Only a cell carries the parameter record; its values follow the DSPM labels, and
            // DUNI, HUNI and PUNI default to 1 when unparsable.
            if (!bUpdate)
            {
                IInstanceCommonMetadata ipInstanceUnits = (IInstanceCommonMetadata)ipInstanceMetadata;
                m_oFile.Records.Add(new List<Iso8211Field> { RecordId(), Field("DSPM", 20, 1, 2, 0, 0, Number(ipInstanceMetadata.CSCL.Value),
                    Number(ipInstanceUnits.DUNI.Value, 1), Number(ipInstanceUnits.HUNI.Value, 1), Number(ipInstanceUnits.PUNI.Value, 1), 1, COMF, SOMF, "") });
            }

            // A cancellation writes no features, only the header record with edition 0.
            if (eDatasetType != pltsS57DatasetType.cancel)
            {
                List<ExportFeature> lstFeatures = ReadFeatures(ipWorkspace, ipCoverage, sExtractionQuery, ipDebugger);
                if (bUpdate)
                {
                    WriteUpdate(lstFeatures, Path.Combine(sOutputFolder, sBaseDataSetName), iUpdate, ipDebugger);
                }
                else
                {
                    // Coverage areas are written before the features, so they take the lowest ids
                    // after the headers.
                    WriteCoverage(ipCoverage, 1);
                    WriteCoverage(ipNoCoverage, 2);
                    foreach (ExportFeature oFeature in lstFeatures)
                    {
                        WriteFeature(oFeature, 1);
                    }
                }
            }

            // Columns follow the DSSI labels: DSTR 2, AALL 1, NALL 2, then the counts, with NOCR,
            // NOLR and NOFA written as 0.
            oDssi.Rows.Add(new object[] { 2, 1, 2, Count("NOMR"), 0, Count("NOGR"), 0, Count("NOIN"), Count("NOCN"), Count("NOED"), 0 });
            string sPath = Path.Combine(sOutputFolder, sFileName);
            // Nothing reaches disk before this point; a failure earlier leaves no file and no
            // metadata change.
            m_oFile.Write(sPath);
            if (ipDebugger != null)
            {
                ipDebugger.PrintDebug(sPath + ": " + Count("NOGR") + " feature record(s), " + Count("NOMR") + " meta record(s)");
            }

            // The metadata receives the computed edition even for a cancellation, whose file
            // carries edition 0.
            INauticalMetadata ipMetadata = (INauticalMetadata)ipProductMetadata;
            SetItem(ipMetadata, "EDTN", iEdition);
            SetItem(ipMetadata, "UPDN", iUpdate);
            foreach (string sCount in new[] { "NOMR", "NOGR", "NOLR", "NOIN", "NOCN", "NOED" })
            {
                SetItem(ipMetadata, sCount, Count(sCount));
            }
        }

        #region Reading the database

        /// <summary>
        /// The features of the workspace's feature classes that are S-57 object classes, meet the
        /// extraction query and lie in the coverage.
        /// </summary>
        private List<ExportFeature> ReadFeatures(IWorkspace ipWorkspace, IGeometry ipCoverage, string sExtractionQuery, ITraceDebugger ipDebugger)
        {
            // Acronym-to-code lookups, built on each call from the code-to-acronym tables.
            Dictionary<string, int> dicObjectCodes = Reverse(S57ImporterClass.ObjectClasses);
            Dictionary<string, int> dicAttributeCodes = Reverse(S57ImporterClass.Attributes);
            List<ExportFeature> lstFeatures = new List<ExportFeature>();
            foreach (IFeatureClass ipFeatureClass in FeatureClasses(ipWorkspace))
            {
                string sName = ((IDataset)ipFeatureClass).Name;
                // Drops any qualifier up to the last dot and upper-cases the rest, so a class
                // named db.owner.depare looks up DEPARE.
                sName = sName.Substring(sName.LastIndexOf('.') + 1).ToUpperInvariant();
                int iObjl;
                // Meta classes are skipped even when their names match; M_COVR areas come only
                // from the coverage geometries.
                if (!dicObjectCodes.TryGetValue(sName, out iObjl) || IsMeta(iObjl))
                {
                    Print(ipDebugger, sName + ": not an S-57 object class, not exported");
                    continue;
                }
                ISpatialFilter ipFilter = new SpatialFilterClass();
                // A null query becomes empty, which selects by location alone. Each feature
                // intersecting the coverage is taken with its whole shape, including ones that
                // reach past it.
                ipFilter.WhereClause = sExtractionQuery ?? "";
                ipFilter.Geometry = ipCoverage;
                ipFilter.GeometryField = ipFeatureClass.ShapeFieldName;
                ipFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                IFeatureCursor ipCursor;
                // If Search throws, for instance on a query that does not suit this class, the
                // class is skipped and the export goes on.
                try
                {
                    ipCursor = ipFeatureClass.Search(ipFilter, false);
                }
                catch (Exception ex)
                {
                    Print(ipDebugger, sName + ": the extraction query does not apply (" + ex.Message + "), not exported");
                    continue;
                }
                IFields ipFields = ipFeatureClass.Fields;
                // FindField gives -1 when the class lacks the field, which makes the fallbacks
                // below apply.
                int iFidn = ipFields.FindField("FIDN");
                int iFids = ipFields.FindField("FIDS");
                for (IFeature ipFeature = ipCursor.NextFeature(); ipFeature != null; ipFeature = ipCursor.NextFeature())
                {
                    IGeometry ipShape = ipFeature.ShapeCopy;
                    // Features without geometry are left out, so each written feature has vectors
                    // to point at.
                    if (ipShape == null || ipShape.IsEmpty)
                    {
                        continue;
                    }
                    ExportFeature oFeature = new ExportFeature();
                    oFeature.OBJL = iObjl;
                    // Without a FIDN value the object id is used, and without FIDS the object
                    // code. So feature 57 with neither field gets FIDN 57 and FIDS equal to its
                    // class's code, and WriteUpdate matches it by that pair.
                    oFeature.FIDN = iFidn >= 0 && !(ipFeature.get_Value(iFidn) is DBNull) ? Convert.ToInt64(ipFeature.get_Value(iFidn), CultureInfo.InvariantCulture) : ipFeature.OID;
                    oFeature.FIDS = iFids >= 0 && !(ipFeature.get_Value(iFids) is DBNull) ? Convert.ToInt32(ipFeature.get_Value(iFids), CultureInfo.InvariantCulture) : iObjl;
                    for (int i = 0; i < ipFields.FieldCount; i++)
                    {
                        int iAttl;
                        object oValue = ipFeature.get_Value(i);
                        // Only fields whose upper-cased name is an attribute acronym count. Null,
                        // DBNull and values that convert to an empty string are not kept, which
                        // WriteUpdate treats as a removed attribute when the previous version had
                        // it.
                        if (dicAttributeCodes.TryGetValue(ipFields.get_Field(i).Name.ToUpperInvariant(), out iAttl) && oValue != null && !(oValue is DBNull))
                        {
                            string sValue = Convert.ToString(oValue, CultureInfo.InvariantCulture);
                            if (sValue != "")
                            {
                                oFeature.Attributes[iAttl] = sValue;
                            }
                        }
                    }
                    oFeature.PRIM = Primitive(ipShape);
                    oFeature.Parts = Parts(ipShape);
                    lstFeatures.Add(oFeature);
                }
            }
            return lstFeatures;
        }

        /// <summary>
        /// Lazily yields the top-level feature classes first, then the feature classes inside each
        /// feature dataset; other subset types are passed over.
        /// </summary>
        private static IEnumerable<IFeatureClass> FeatureClasses(IWorkspace ipWorkspace)
        {
            IEnumDataset ipDatasets = ipWorkspace.get_Datasets(esriDatasetType.esriDTFeatureClass);
            for (IDataset ipDataset = ipDatasets.Next(); ipDataset != null; ipDataset = ipDatasets.Next())
            {
                yield return (IFeatureClass)ipDataset;
            }
            ipDatasets = ipWorkspace.get_Datasets(esriDatasetType.esriDTFeatureDataset);
            for (IDataset ipDataset = ipDatasets.Next(); ipDataset != null; ipDataset = ipDatasets.Next())
            {
                IEnumDataset ipSubsets = ipDataset.Subsets;
                for (IDataset ipSubset = ipSubsets.Next(); ipSubset != null; ipSubset = ipSubsets.Next())
                {
                    if (ipSubset is IFeatureClass)
                    {
                        yield return (IFeatureClass)ipSubset;
                    }
                }
            }
        }

        private static int Primitive(IGeometry ipShape)
        {
            // Points and multipoints get 1, polylines 2, and everything else, polygons included,
            // 3.
            switch (ipShape.GeometryType)
            {
                case esriGeometryType.esriGeometryPoint:
                case esriGeometryType.esriGeometryMultipoint:
                    return 1;
                case esriGeometryType.esriGeometryPolyline:
                    return 2;
                default:
                    return 3;
            }
        }

        /// <summary>The geometry's coordinates in the file's units: one part a point, path or ring.</summary>
        private static List<List<long[]>> Parts(IGeometry ipShape)
        {
            List<List<long[]>> lstParts = new List<List<long[]>>();
            // A multipoint becomes one part holding all its points, which WriteFeature writes as a
            // single isolated node with several coordinates.
            if (ipShape is IPoint)
            {
                lstParts.Add(new List<long[]> { Coordinate((IPoint)ipShape) });
                return lstParts;
            }
            if (ipShape is IMultipoint)
            {
                lstParts.Add(Coordinates((IPointCollection)ipShape));
                return lstParts;
            }
            // Paths of a polyline or rings of a polygon, each read as a point collection; a ring's
            // closing point is kept here and dropped by WriteFeature.
            IGeometryCollection ipParts = (IGeometryCollection)ipShape;
            for (int i = 0; i < ipParts.GeometryCount; i++)
            {
                lstParts.Add(Coordinates((IPointCollection)ipParts.get_Geometry(i)));
            }
            return lstParts;
        }

        private static List<long[]> Coordinates(IPointCollection ipPoints)
        {
            List<long[]> lstPoints = new List<long[]>();
            for (int i = 0; i < ipPoints.PointCount; i++)
            {
                lstPoints.Add(Coordinate(ipPoints.get_Point(i)));
            }
            return lstPoints;
        }

        private static long[] Coordinate(IPoint ipPoint)
        {
            // Math.Round rounds exact halves to even; e.g. X -3.12345678 gives -31234567.8, which
            // rounds to -31234568.
            return new[] { (long)Math.Round(ipPoint.X * COMF), (long)Math.Round(ipPoint.Y * COMF) };
        }

        #endregion

        #region Writing

        /// <summary>
        /// Field definitions every file starts with, one for each tag the writer emits. In the ISO
        /// 8211 formats, A is text, R is real, b1n and b2n are unsigned and signed binary of n
        /// bytes, and B(40) is a 40-bit string.
        /// </summary>
        private static Iso8211File NewFile()
        {
            Iso8211File oFile = new Iso8211File();
            Define(oFile, "0001", "ISO/IEC 8211 Record Identifier", false, new[] { "" }, new[] { "b12" });
            Define(oFile, "DSID", "Data set identification field", false,
                new[] { "RCNM", "RCID", "EXPP", "INTU", "DSNM", "EDTN", "UPDN", "UADT", "ISDT", "STED", "PRSP", "PSDN", "PRED", "PROF", "AGEN", "COMT" },
                new[] { "b11", "b14", "b11", "b11", "A", "A", "A", "A(8)", "A(8)", "R(4)", "b11", "A", "A", "b11", "b12", "A" });
            Define(oFile, "DSSI", "Data set structure information field", false,
                new[] { "DSTR", "AALL", "NALL", "NOMR", "NOCR", "NOGR", "NOLR", "NOIN", "NOCN", "NOED", "NOFA" },
                new[] { "b11", "b11", "b11", "b14", "b14", "b14", "b14", "b14", "b14", "b14", "b14" });
            Define(oFile, "DSPM", "Data set parameter field", false,
                new[] { "RCNM", "RCID", "HDAT", "VDAT", "SDAT", "CSCL", "DUNI", "HUNI", "PUNI", "COUN", "COMF", "SOMF", "COMT" },
                new[] { "b11", "b14", "b11", "b11", "b11", "b14", "b11", "b11", "b11", "b11", "b14", "b14", "A" });
            Define(oFile, "VRID", "Vector record identifier field", false, new[] { "RCNM", "RCID", "RVER", "RUIN" }, new[] { "b11", "b14", "b12", "b11" });
            // Repeating fields (true) take one row per pointer, coordinate or attribute.
            Define(oFile, "VRPT", "Vector record pointer field", true, new[] { "NAME", "ORNT", "USAG", "TOPI", "MASK" }, new[] { "B(40)", "b11", "b11", "b11", "b11" });
            Define(oFile, "SG2D", "2-D coordinate field", true, new[] { "YCOO", "XCOO" }, new[] { "b24", "b24" });
            Define(oFile, "FRID", "Feature record identifier field", false, new[] { "RCNM", "RCID", "PRIM", "GRUP", "OBJL", "RVER", "RUIN" },
                new[] { "b11", "b14", "b11", "b11", "b12", "b12", "b11" });
            Define(oFile, "FOID", "Feature object identifier field", false, new[] { "AGEN", "FIDN", "FIDS" }, new[] { "b12", "b14", "b12" });
            Define(oFile, "ATTF", "Feature record attribute field", true, new[] { "ATTL", "ATVL" }, new[] { "b12", "A" });
            Define(oFile, "FSPT", "Feature record to spatial record pointer field", true, new[] { "NAME", "ORNT", "USAG", "MASK" }, new[] { "B(40)", "b11", "b11", "b11" });
            return oFile;
        }

        private static void Define(Iso8211File oFile, string sTag, string sName, bool bRepeating, string[] asLabels, string[] asFormats)
        {
            // Indexed by tag, so defining a tag twice keeps the last definition.
            oFile.Definitions[sTag] = new Iso8211FieldDefinition(sTag, sName, bRepeating, asLabels, asFormats);
        }

        private static Iso8211Field Field(string sTag, params object[] aoValues)
        {
            Iso8211Field oField = new Iso8211Field(sTag);
            // The values form one row, matched by position to the definition's labels.
            oField.Rows.Add(aoValues);
            return oField;
        }

        private Iso8211Field RecordId()
        {
            // Pre-increment, so the first record is 1 and numbers follow the order in which
            // records are added.
            return Field("0001", ++m_iRecord);
        }

        private static byte[] Name(int iRcnm, int iRcid)
        {
            // Five bytes for the B(40) NAME: RCNM in the first byte, then RCID in BitConverter's
            // byte order. On little-endian machines RCNM r and RCID 5 give r, 5, 0, 0, 0.
            byte[] abName = new byte[5];
            abName[0] = (byte)iRcnm;
            BitConverter.GetBytes(iRcid).CopyTo(abName, 1);
            return abName;
        }

        private void AddCount(string sCount)
        {
            // Count returns 0 for an unseen label, so the first call stores 1.
            m_dicCounts[sCount] = Count(sCount) + 1;
        }

        private int Count(string sCount)
        {
            int iCount;
            m_dicCounts.TryGetValue(sCount, out iCount);
            return iCount;
        }

        /// <summary>Writes a vector record with its coordinates (and the nodes an edge runs between).</summary>
        private int WriteVector(int iRcnm, List<long[]> lstPoints, int iStartNode, int iEndNode)
        {
            // The id is taken before the record is built and returned, so callers can point at it
            // from VRPT or FSPT.
            int iRcid = m_iNextId++;
            // VRID values are RCNM, RCID, RVER 1 and RUIN 1: vector records are written as inserts
            // here.
            List<Iso8211Field> lstRecord = new List<Iso8211Field> { RecordId(), Field("VRID", iRcnm, iRcid, 1, 1) };
            if (iRcnm == S57Cell.RCNM_VE)
            {
                Iso8211Field oVrpt = new Iso8211Field("VRPT");
                // The start node row has TOPI 1 and the end node row TOPI 2, with ORNT, USAG and
                // MASK set to 255; for a ring both rows name the same node.
                oVrpt.Rows.Add(new object[] { Name(S57Cell.RCNM_VC, iStartNode), 255, 255, 1, 255 });
                oVrpt.Rows.Add(new object[] { Name(S57Cell.RCNM_VC, iEndNode), 255, 255, 2, 255 });
                lstRecord.Add(oVrpt);
            }
            // An edge with only its two end points has no interior points and gets no SG2D field.
            if (lstPoints.Count > 0)
            {
                Iso8211Field oSg2d = new Iso8211Field("SG2D");
                foreach (long[] alPoint in lstPoints)
                {
                    // Y comes before X, as the SG2D labels YCOO and XCOO order them.
                    oSg2d.Rows.Add(new object[] { alPoint[1], alPoint[0] });
                }
                lstRecord.Add(oSg2d);
            }
            m_oFile.Records.Add(lstRecord);
            // Each vector record raises one count: isolated nodes NOIN, connected nodes NOCN,
            // anything else NOED.
            AddCount(iRcnm == S57Cell.RCNM_VI ? "NOIN" : iRcnm == S57Cell.RCNM_VC ? "NOCN" : "NOED");
            return iRcid;
        }

        /// <summary>Writes a feature record (inserted) with the vector records of its geometry.</summary>
        private void WriteFeature(ExportFeature oFeature, int iRuin)
        {
            Iso8211Field oFspt = new Iso8211Field("FSPT");
            // A point or multipoint writes only its first part, as one isolated node.
            if (oFeature.PRIM == 1)
            {
                oFspt.Rows.Add(new object[] { Name(S57Cell.RCNM_VI, WriteVector(S57Cell.RCNM_VI, oFeature.Parts[0], 0, 0)), 255, 255, 255 });
            }
            else
            {
                for (int i = 0; i < oFeature.Parts.Count; i++)
                {
                    List<long[]> lstPart = oFeature.Parts[i];
                    // Each part gets a start node at its first point; an area's ring ends at that
                    // same node, while a path gets its own end node at its last point.
                    int iStart = WriteVector(S57Cell.RCNM_VC, lstPart.GetRange(0, 1), 0, 0);
                    int iEnd = oFeature.PRIM == 3 ? iStart : WriteVector(S57Cell.RCNM_VC, lstPart.GetRange(lstPart.Count - 1, 1), 0, 0);
                    // The edge keeps the points between first and last. A ring of 5 points (the
                    // last repeating the first) gives a node at point 0 and an edge with points 1
                    // to 3; a 2-point path gives two nodes and an edge with no points.
                    int iEdge = WriteVector(S57Cell.RCNM_VE, lstPart.GetRange(1, Math.Max(0, lstPart.Count - 2)), iStart, iEnd);
                    // FSPT row: edge NAME, ORNT 1, USAG 1 for an area's first ring and 2 for its
                    // others, 255 for paths, and MASK 255.
                    oFspt.Rows.Add(new object[] { Name(S57Cell.RCNM_VE, iEdge), 1, oFeature.PRIM == 3 ? (i == 0 ? 1 : 2) : 255, 255 });
                }
            }
            // The feature's RCID is drawn after those of its vectors, so it is higher than theirs;
            // GRUP is 3 for meta objects and 2 otherwise.
            List<Iso8211Field> lstRecord = new List<Iso8211Field> { RecordId(),
                Field("FRID", S57Cell.RCNM_FE, m_iNextId++, oFeature.PRIM, IsMeta(oFeature.OBJL) ? 3 : 2, oFeature.OBJL, m_iFeatureVersion, iRuin),
                Field("FOID", m_iAgency, oFeature.FIDN, oFeature.FIDS) };
            // ATTF is left out when the feature has no attributes; FSPT is always the last field.
            if (oFeature.Attributes.Count > 0)
            {
                Iso8211Field oAttf = new Iso8211Field("ATTF");
                foreach (KeyValuePair<int, string> kvp in oFeature.Attributes)
                {
                    oAttf.Rows.Add(new object[] { kvp.Key, kvp.Value });
                }
                lstRecord.Add(oAttf);
            }
            lstRecord.Add(oFspt);
            m_oFile.Records.Add(lstRecord);
            // Meta features count toward NOMR, all others toward NOGR.
            AddCount(IsMeta(oFeature.OBJL) ? "NOMR" : "NOGR");
        }

        /// <summary>One M_COVR area (CATCOV 1 coverage, 2 no coverage) for each polygon of the geometry.</summary>
        private void WriteCoverage(IGeometry ipGeometry, int iCatcov)
        {
            if (ipGeometry == null || ipGeometry.IsEmpty)
            {
                return;
            }
            // The coverage and no-coverage areas get FIDN 1 and 2 and FIDS the M_COVR code, so
            // each keeps the same FOID in every cell.
            ExportFeature oCoverage = new ExportFeature();
            oCoverage.OBJL = S57Cell.OBJL_M_COVR;
            oCoverage.PRIM = 3;
            oCoverage.FIDN = iCatcov;
            oCoverage.FIDS = S57Cell.OBJL_M_COVR;
            oCoverage.Attributes[S57Cell.ATTL_CATCOV] = iCatcov.ToString(CultureInfo.InvariantCulture);
            // All rings of the geometry go into this one feature; WriteFeature gives the first
            // usage 1 and the rest usage 2.
            oCoverage.Parts = Parts(ipGeometry);
            WriteFeature(oCoverage, 1);
        }

        /// <summary>
        /// Writes what changed since the cell and its updates (before this one) in the output folder:
        /// features no longer there are deleted, new ones inserted, changed attributes replaced, and
        /// features whose geometry changed deleted and inserted again.
        /// </summary>
        private void WriteUpdate(List<ExportFeature> lstFeatures, string sBasePath, int iUpdate, ITraceDebugger ipDebugger)
        {
            Dictionary<string, S57Cell.Feature> dicPrevious = new Dictionary<string, S57Cell.Feature>();
            S57Cell oPrevious = null;
            // The cell and its updates are found as the base name plus .000, .001 and so on;
            // update 3, for example, reads .000, then .001 and .002 in that order.
            string sCell = sBasePath + ".000";
            if (File.Exists(sCell))
            {
                oPrevious = S57Cell.Load(sCell);
                for (int i = 1; i < iUpdate; i++)
                {
                    string sFile = sBasePath + "." + i.ToString("D3", CultureInfo.InvariantCulture);
                    // A missing earlier update is skipped silently, so the rebuilt previous state
                    // then lacks its changes.
                    if (File.Exists(sFile))
                    {
                        oPrevious.ApplyUpdate(sFile);
                    }
                }
                // Meta objects are left out of the comparison, so an update never deletes,
                // reinserts or modifies M_COVR.
                foreach (S57Cell.Feature oFeature in oPrevious.Features.Where(f => !IsMeta(f.OBJL)))
                {
                    // Keyed by FIDN/FIDS, e.g. "57/42"; a later feature with the same key replaces
                    // an earlier one.
                    dicPrevious[Key(oFeature.FIDN, oFeature.FIDS)] = oFeature;
                }
            }
            else
            {
                // With no cell, dicPrevious stays empty, so oPrevious is never used below and
                // every feature is inserted.
                Print(ipDebugger, sCell + " not found: every feature is new");
            }

            HashSet<string> setCurrent = new HashSet<string>();
            foreach (ExportFeature oFeature in lstFeatures)
            {
                string sKey = Key(oFeature.FIDN, oFeature.FIDS);
                // Each key seen now is recorded, so only features absent from the database are
                // deleted at the end.
                setCurrent.Add(sKey);
                S57Cell.Feature oOld;
                if (!dicPrevious.TryGetValue(sKey, out oOld))
                {
                    WriteFeature(oFeature, 1);
                    continue;
                }
                // The old geometry is rebuilt from the loaded vectors and reduced to the same
                // integer parts as the new one before comparing.
                List<List<long[]>> lstOldParts = Parts(oPrevious.GetGeometry(oOld, null));
                // A change of object class, primitive or any compared coordinate replaces the
                // feature: the old record and its vectors are deleted, and the new one is inserted
                // with fresh ids.
                if (oOld.OBJL != oFeature.OBJL || oOld.PRIM != oFeature.PRIM || Geometry(lstOldParts, oFeature.PRIM) != Geometry(oFeature.Parts, oFeature.PRIM))
                {
                    WriteDelete(oOld);
                    WriteFeature(oFeature, 1);
                    continue;
                }
                // New or changed attributes are written with their value; attributes the old
                // version had and the new one lacks are written with an empty value.
                Iso8211Field oAttf = new Iso8211Field("ATTF");
                foreach (KeyValuePair<int, string> kvp in oFeature.Attributes)
                {
                    string sOld;
                    if (!oOld.Attributes.TryGetValue(kvp.Key, out sOld) || sOld != kvp.Value)
                    {
                        oAttf.Rows.Add(new object[] { kvp.Key, kvp.Value });
                    }
                }
                foreach (int iAttl in oOld.Attributes.Keys.Where(k => !oFeature.Attributes.ContainsKey(k)))
                {
                    oAttf.Rows.Add(new object[] { iAttl, "" });
                }
                // Unchanged features write nothing. A changed one gets a modify record (RUIN 3)
                // that carries the old RCID and only the ATTF rows, with no spatial pointers.
                if (oAttf.Rows.Count > 0)
                {
                    m_oFile.Records.Add(new List<Iso8211Field> { RecordId(),
                        Field("FRID", S57Cell.RCNM_FE, oOld.RCID, oOld.PRIM, 2, oOld.OBJL, m_iFeatureVersion, 3), oAttf });
                    AddCount("NOGR");
                }
            }
            // Previous features whose key never appeared in the database are deleted.
            foreach (KeyValuePair<string, S57Cell.Feature> kvp in dicPrevious.Where(p => !setCurrent.Contains(p.Key)))
            {
                WriteDelete(kvp.Value);
            }
        }

        private void WriteDelete(S57Cell.Feature oFeature)
        {
            // Deletion by the old RCID with RUIN 2; the record carries no FOID, attributes or
            // pointers.
            m_oFile.Records.Add(new List<Iso8211Field> { RecordId(), Field("FRID", S57Cell.RCNM_FE, oFeature.RCID, oFeature.PRIM, 2, oFeature.OBJL, m_iFeatureVersion, 2) });
            AddCount("NOGR");
            // Each vector the old feature pointed to is deleted as well and counted by its kind,
            // as in WriteVector.
            foreach (S57Cell.SpatialPointer oPointer in oFeature.Spatials)
            {
                m_oFile.Records.Add(new List<Iso8211Field> { RecordId(), Field("VRID", oPointer.RCNM, oPointer.RCID, 2, 2) });
                AddCount(oPointer.RCNM == S57Cell.RCNM_VI ? "NOIN" : oPointer.RCNM == S57Cell.RCNM_VC ? "NOCN" : "NOED");
            }
        }

        /// <summary>The coordinates as compared between versions (a point feature by its first point, as it is read back).</summary>
        private static string Geometry(List<List<long[]>> lstParts, int iPrim)
        {
            // E.g. a path (10,20),(30,40) gives "10,20 30,40 |"; the bar after each part keeps
            // parts apart, so splitting a path changes the text.
            StringBuilder oText = new StringBuilder();
            foreach (List<long[]> lstPart in lstParts)
            {
                foreach (long[] alPoint in iPrim == 1 ? lstPart.Take(1) : lstPart)
                {
                    oText.Append(alPoint[0]).Append(',').Append(alPoint[1]).Append(' ');
                }
                oText.Append('|');
            }
            return oText.ToString();
        }

        #endregion

        private static bool IsMeta(int iObjl)
        {
            // Inclusive range: 300 and 399 are meta, 299 and 400 are not.
            return iObjl >= FirstMetaObjectCode && iObjl <= LastMetaObjectCode;
        }

        private static string Key(long lFidn, int iFids)
        {
            // E.g. FIDN 57 and FIDS 42 give "57/42"; the separator keeps pairs such as 5/742 and
            // 57/42 apart.
            return lFidn.ToString(CultureInfo.InvariantCulture) + "/" + iFids.ToString(CultureInfo.InvariantCulture);
        }

        private static Dictionary<string, int> Reverse(Dictionary<int, string> dicCodes)
        {
            Dictionary<string, int> dicReverse = new Dictionary<string, int>(StringComparer.Ordinal);
            foreach (KeyValuePair<int, string> kvp in dicCodes)
            {
                // Acronyms are matched case-sensitively; if two codes share one, the later in
                // enumeration order wins.
                dicReverse[kvp.Value] = kvp.Key;
            }
            return dicReverse;
        }

        private static int Number(object oValue, int iDefault = 0)
        {
            int iValue;
            // Null, or anything that does not parse as a whole number, gives the default: "12a" or
            // 1.5 gives 0, or 1 where callers pass that.
            return oValue != null && int.TryParse(Convert.ToString(oValue, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue) ? iValue : iDefault;
        }

        private static string Date(object oValue)
        {
            // Non-dates, nulls included, give an empty string; a date gives eight digits for year,
            // month and day.
            return oValue is DateTime ? ((DateTime)oValue).ToString("yyyyMMdd", CultureInfo.InvariantCulture) : "";
        }

        private static void SetItem(INauticalMetadata ipMetadata, string sElement, object oValue)
        {
            // The item is fetched, changed and set back under the same element name.
            IMetadataItem ipItem = ipMetadata.GetItem(sElement);
            ipItem.Value = oValue;
            ipMetadata.SetItem(sElement, ipItem);
        }

        private static void Print(ITraceDebugger ipDebugger, string sMessage)
        {
            // Debug output is optional; without a debugger, messages are dropped.
            if (ipDebugger != null)
            {
                ipDebugger.PrintDebug(sMessage);
            }
        }
    }
}
