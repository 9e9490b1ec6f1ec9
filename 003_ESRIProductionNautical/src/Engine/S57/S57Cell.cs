/*
 * Reads an S-57 exchange file through Iso8211File into data set properties, a list of feature
 * records and a dictionary of vector records, and builds ArcGIS geometry for a feature on request.
 * Load passes every record of the base file to AddRecord. ApplyUpdate then inserts, deletes or
 * modifies features and vectors according to each record's RUIN. GetGeometry turns a feature's
 * spatial pointers into a point, paths or rings, using EdgePoints to follow edges to their
 * connected nodes. Coordinates are divided by COMF as they are read, so a vector read before the
 * DSPM field is scaled by the constructor's default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// An S-57 exchange file read into its data set identification (DSID), parameters (DSPM),
    /// spatial (vector) records and feature records, with the geometry of a feature built from
    /// the edges and nodes it points to.
    /// </summary>
    internal sealed class S57Cell : IS57File, IS57DSID, IS57DSPM
    {
        /// <summary>
        /// These are the record name codes of the S-57 standard: feature, isolated node, connected
        /// node and edge. The connected node and edge codes are used to find the parts of a
        /// feature's geometry.
        /// </summary>
        public const int RCNM_FE = 100;
        public const int RCNM_VI = 110;
        public const int RCNM_VC = 120;
        public const int RCNM_VE = 130;
        public const int OBJL_M_COVR = 302;
        public const int ATTL_CATCOV = 18;

        /// <summary>A feature record: object class, primitive, attributes and spatial pointers.</summary>
        internal sealed class Feature
        {
            public int RCID;
            /// <summary>
            /// This is the geometric primitive: GetGeometry builds a point for 1, a polygon for 3
            /// and a polyline for any other value.
            /// </summary>
            public int PRIM;
            public int OBJL;
            public int AGEN;
            public long FIDN;
            public int FIDS;
            /// <summary>
            /// Maps an attribute code (ATTL) to its value (ATVL) as text; a later row with the same
            /// code replaces the earlier one.
            /// </summary>
            public readonly Dictionary<int, string> Attributes = new Dictionary<int, string>();
            /// <summary>
            /// Kept in record order, which sets the order in which GetGeometry chains the edges.
            /// </summary>
            public readonly List<SpatialPointer> Spatials = new List<SpatialPointer>();
        }

        /// <summary>A pointer of a feature to a vector record, with its orientation and usage.</summary>
        internal struct SpatialPointer
        {
            public int RCNM;
            public int RCID;
            /// <summary>
            /// A value of 2 means the edge is walked from its end node back to its start node.
            /// </summary>
            public int ORNT;
            public int USAG;
        }

        /// <summary>
        /// A vector record holds its coordinates, already divided by COMF. For an edge it also
        /// holds the ids of its nodes and their topology indicators, in parallel lists at the same
        /// index.
        /// </summary>
        private sealed class Vector
        {
            public readonly List<double[]> Points = new List<double[]>();
            public readonly List<int> PointerIds = new List<int>();
            public readonly List<int> PointerTopi = new List<int>();
        }

        /// <summary>
        /// Keyed by Key(RCNM, RCID), so a node and an edge with the same RCID stay apart; a later
        /// record with the same key replaces the earlier one.
        /// </summary>
        private readonly Dictionary<long, Vector> m_dicVectors = new Dictionary<long, Vector>();

        public S57Cell()
        {
            DSNM = "";
            // These defaults hold until a DSPM field sets the factors; with 10000000, an integer
            // coordinate of 123456789 becomes 12.3456789.
            COMF = 10000000;
            SOMF = 10;
            Features = new List<Feature>();
        }

        public string DSNM { get; set; }
        public int EDTN { get; set; }
        public int UPDN { get; set; }
        public int PRSP { get; set; }
        public int CSCL { get; set; }
        public int DUNI { get; set; }
        public int HUNI { get; set; }
        public int PUNI { get; set; }
        public int COMF { get; set; }
        public int SOMF { get; set; }
        public List<Feature> Features { get; private set; }

        /// <summary>The data set identification and parameters of the cell, read from its DSID and DSPM fields.</summary>
        public IS57DSID DSID { get { return this; } }
        public IS57DSPM DSPM { get { return this; } }

        /// <summary>
        /// Applies an update file (.001, .002, ...) of the cell: a feature or vector record with
        /// update instruction RUIN 1 is inserted, 2 deleted, 3 modified (the attributes and the
        /// coordinates the update carries replace those of the record).
        /// </summary>
        public void ApplyUpdate(string sPath)
        {
            Iso8211File oFile = Iso8211File.Read(sPath);
            foreach (List<Iso8211Field> lstRecord in oFile.Records)
            {
                Iso8211Field oFrid = lstRecord.Find(f => f.Tag == "FRID");
                Iso8211Field oVrid = lstRecord.Find(f => f.Tag == "VRID");
                // Feature and vector records are told apart by their identity field, and the
                // update instruction and id are read from its first row.
                Iso8211Field oId = oFrid ?? oVrid;
                int iRuin = oId == null ? 1 : GetInt(oFile, oId, 0, "RUIN");
                // A record with no identity field, such as an update's DSID record, goes through
                // AddRecord. Its DSID and DSPM values then overwrite those of the cell, so UPDN
                // becomes the update's number.
                if (oId == null || iRuin == 1)
                {
                    AddRecord(oFile, lstRecord);
                    continue;
                }
                int iRcid = GetInt(oFile, oId, 0, "RCID");
                if (oFrid != null)
                {
                    // Features are matched by RCID alone, taking the first in the list; an update
                    // for a record that is not held is skipped.
                    Feature oFeature = Features.Find(f => f.RCID == iRcid);
                    if (oFeature == null)
                    {
                        continue;
                    }
                    if (iRuin == 2)
                    {
                        Features.Remove(oFeature);
                        continue;
                    }
                    foreach (Iso8211Field oField in lstRecord.FindAll(f => f.Tag == "ATTF"))
                    {
                        for (int r = 0; r < oField.Rows.Count; r++)
                        {
                            string sValue = Convert.ToString(Get(oFile, oField, r, "ATVL"), CultureInfo.InvariantCulture);
                            int iAttl = GetInt(oFile, oField, r, "ATTL");
                            // An empty value in a modifying ATTF row removes the attribute; any
                            // other value replaces or adds it.
                            if (string.IsNullOrEmpty(sValue))
                            {
                                oFeature.Attributes.Remove(iAttl);
                            }
                            else
                            {
                                oFeature.Attributes[iAttl] = sValue;
                            }
                        }
                    }
                    continue;
                }
                // Vectors are keyed by record name and id, so the RCNM of the update's VRID is
                // needed to find the record.
                long lKey = Key(GetInt(oFile, oVrid, 0, "RCNM"), iRcid);
                Vector oVector;
                if (!m_dicVectors.TryGetValue(lKey, out oVector))
                {
                    continue;
                }
                if (iRuin == 2)
                {
                    m_dicVectors.Remove(lKey);
                    continue;
                }
                foreach (Iso8211Field oField in lstRecord.FindAll(f => f.Tag == "SG2D" || f.Tag == "SG3D"))
                {
                    // Each coordinate field replaces the vector's points with its own rows, scaled
                    // by the current COMF.
                    oVector.Points.Clear();
                    for (int r = 0; r < oField.Rows.Count; r++)
                    {
                        oVector.Points.Add(new[] { (double)GetInt(oFile, oField, r, "XCOO") / COMF, (double)GetInt(oFile, oField, r, "YCOO") / COMF });
                    }
                }
            }
        }

        public static S57Cell Load(string sPath)
        {
            Iso8211File oFile = Iso8211File.Read(sPath);
            S57Cell oCell = new S57Cell();
            foreach (List<Iso8211Field> lstRecord in oFile.Records)
            {
                oCell.AddRecord(oFile, lstRecord);
            }
            return oCell;
        }

        /// <summary>
        /// Finds the position of the label among the subfield labels defined for the field's tag,
        /// then returns that column of the given row. Returns null when the tag defines no such
        /// label.
        /// </summary>
        private static object Get(Iso8211File oFile, Iso8211Field oField, int iRow, string sLabel)
        {
            int i = oFile.Definitions[oField.Tag].IndexOf(sLabel);
            return i < 0 ? null : oField.Rows[iRow][i];
        }

        /// <summary>
        /// Text is trimmed and parsed with the invariant culture, so " 12 " gives 12 and text that
        /// is not an integer gives 0. A missing subfield also gives 0, and other values go through
        /// Convert.ToInt32.
        /// </summary>
        private static int GetInt(Iso8211File oFile, Iso8211Field oField, int iRow, string sLabel)
        {
            object o = Get(oFile, oField, iRow, sLabel);
            int iValue;
            if (o is string)
            {
                return int.TryParse(((string)o).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue) ? iValue : 0;
            }
            return o == null ? 0 : Convert.ToInt32(o, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// RCNM goes into the high 32 bits and RCID, cast to uint, into the low 32, so a negative
        /// id does not spread its sign into the RCNM bits. For example, RCNM 130 with RCID 5 gives
        /// 130 × 2^32 + 5 = 558345748485.
        /// </summary>
        private static long Key(int iRcnm, int iRcid)
        {
            return ((long)iRcnm << 32) | (uint)iRcid;
        }

        /// <summary>
        /// Fields are handled in record order: FRID and VRID create the current feature or vector,
        /// and FOID, ATTF, FSPT, SG2D, SG3D and VRPT fill the one created last. These fields must
        /// therefore follow their identity field within the same record.
        /// </summary>
        private void AddRecord(Iso8211File oFile, List<Iso8211Field> lstRecord)
        {
            Feature oFeature = null;
            Vector oVector = null;
            foreach (Iso8211Field oField in lstRecord)
            {
                switch (oField.Tag)
                {
                    case "DSID":
                        DSNM = Convert.ToString(Get(oFile, oField, 0, "DSNM"), CultureInfo.InvariantCulture);
                        EDTN = GetInt(oFile, oField, 0, "EDTN");
                        UPDN = GetInt(oFile, oField, 0, "UPDN");
                        PRSP = GetInt(oFile, oField, 0, "PRSP");
                        break;
                    case "DSPM":
                        CSCL = GetInt(oFile, oField, 0, "CSCL");
                        DUNI = GetInt(oFile, oField, 0, "DUNI");
                        HUNI = GetInt(oFile, oField, 0, "HUNI");
                        PUNI = GetInt(oFile, oField, 0, "PUNI");
                        COMF = GetInt(oFile, oField, 0, "COMF");
                        SOMF = GetInt(oFile, oField, 0, "SOMF");
                        break;
                    // The new vector replaces any vector held under the same key, which is how a
                    // RUIN 1 update of an existing record takes effect.
                    case "VRID":
                        oVector = new Vector();
                        m_dicVectors[Key(GetInt(oFile, oField, 0, "RCNM"), GetInt(oFile, oField, 0, "RCID"))] = oVector;
                        break;
                    case "SG2D":
                    case "SG3D":
                        for (int r = 0; r < oField.Rows.Count; r++)
                        {
                            // Only X and Y are kept, even for SG3D, and each integer is divided by
                            // the COMF in force at this point.
                            oVector.Points.Add(new[] { (double)GetInt(oFile, oField, r, "XCOO") / COMF, (double)GetInt(oFile, oField, r, "YCOO") / COMF });
                        }
                        break;
                    case "VRPT":
                        for (int r = 0; r < oField.Rows.Count; r++)
                        {
                            // NAME holds the record name in byte 0 and the record id in bytes 1 to
                            // 4, read in the machine's byte order. Only the id is kept here,
                            // because EdgePoints looks every node up as a connected node.
                            byte[] abName = (byte[])Get(oFile, oField, r, "NAME");
                            oVector.PointerIds.Add(BitConverter.ToInt32(abName, 1));
                            oVector.PointerTopi.Add(GetInt(oFile, oField, r, "TOPI"));
                        }
                        break;
                    case "FRID":
                        oFeature = new Feature();
                        oFeature.RCID = GetInt(oFile, oField, 0, "RCID");
                        oFeature.PRIM = GetInt(oFile, oField, 0, "PRIM");
                        oFeature.OBJL = GetInt(oFile, oField, 0, "OBJL");
                        // The feature is added at once, so it stays in the list even when its
                        // record has no FSPT; the importer skips such features.
                        Features.Add(oFeature);
                        break;
                    case "FOID":
                        oFeature.AGEN = GetInt(oFile, oField, 0, "AGEN");
                        oFeature.FIDN = GetInt(oFile, oField, 0, "FIDN");
                        oFeature.FIDS = GetInt(oFile, oField, 0, "FIDS");
                        break;
                    case "ATTF":
                        for (int r = 0; r < oField.Rows.Count; r++)
                        {
                            oFeature.Attributes[GetInt(oFile, oField, r, "ATTL")] = Convert.ToString(Get(oFile, oField, r, "ATVL"), CultureInfo.InvariantCulture);
                        }
                        break;
                    case "FSPT":
                        for (int r = 0; r < oField.Rows.Count; r++)
                        {
                            byte[] abName = (byte[])Get(oFile, oField, r, "NAME");
                            SpatialPointer oPointer = new SpatialPointer();
                            oPointer.RCNM = abName[0];
                            oPointer.RCID = BitConverter.ToInt32(abName, 1);
                            oPointer.ORNT = GetInt(oFile, oField, r, "ORNT");
                            oPointer.USAG = GetInt(oFile, oField, r, "USAG");
                            oFeature.Spatials.Add(oPointer);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The coordinates of an edge from its start node, through its own points, to its end node.
        /// </summary>
        private List<double[]> EdgePoints(int iRcid)
        {
            // Throws KeyNotFoundException when the edge, or one of the nodes it points to, is not
            // held.
            Vector oEdge = m_dicVectors[Key(RCNM_VE, iRcid)];
            // The list is new, so GetGeometry can reverse it without reordering the stored points.
            List<double[]> lstPoints = new List<double[]>();
            // TOPI 1 marks the start node and 2 the end node. The first pointer of each kind is
            // used, and a missing one leaves that end out.
            int iStart = oEdge.PointerTopi.IndexOf(1);
            int iEnd = oEdge.PointerTopi.IndexOf(2);
            if (iStart >= 0)
            {
                lstPoints.AddRange(m_dicVectors[Key(RCNM_VC, oEdge.PointerIds[iStart])].Points);
            }
            lstPoints.AddRange(oEdge.Points);
            if (iEnd >= 0)
            {
                lstPoints.AddRange(m_dicVectors[Key(RCNM_VC, oEdge.PointerIds[iEnd])].Points);
            }
            return lstPoints;
        }

        /// <summary>
        /// The feature's geometry: a point for a point feature, a polyline of its edges for a line,
        /// a polygon of the rings its edges close for an area.
        /// </summary>
        public IGeometry GetGeometry(Feature oFeature, ISpatialReference ipSpatialReference)
        {
            object missing = Type.Missing;
            // A point feature takes the first point of the vector named by its first pointer; a
            // feature with no pointers fails here.
            if (oFeature.PRIM == 1)
            {
                SpatialPointer oPointer = oFeature.Spatials[0];
                double[] adPoint = m_dicVectors[Key(oPointer.RCNM, oPointer.RCID)].Points[0];
                IPoint ipPoint = new PointClass();
                ipPoint.SpatialReference = ipSpatialReference;
                ipPoint.PutCoords(adPoint[0], adPoint[1]);
                return ipPoint;
            }
            IPointCollection ipPath = null;
            // Areas collect their edges into rings of a polygon; lines and any other primitive
            // collect them into paths of a polyline.
            IGeometryCollection ipParts = oFeature.PRIM == 3 ? (IGeometryCollection)new PolygonClass() : (IGeometryCollection)new PolylineClass();
            List<double[]> lstRing = new List<double[]>();
            foreach (SpatialPointer oPointer in oFeature.Spatials)
            {
                List<double[]> lstEdge = EdgePoints(oPointer.RCID);
                // Reversing makes the edge start where the previous one ended; the shared node is
                // then dropped so that it appears only once.
                if (oPointer.ORNT == 2)
                {
                    lstEdge.Reverse();
                }
                if (lstRing.Count > 0 && SamePoint(lstRing[lstRing.Count - 1], lstEdge[0]))
                {
                    lstEdge.RemoveAt(0);
                }
                lstRing.AddRange(lstEdge);
                bool bClosed = lstRing.Count > 2 && SamePoint(lstRing[0], lstRing[lstRing.Count - 1]);
                // For a line, each edge becomes its own path at once, so lstRing is empty at every
                // step and no node is dropped. For an area, edges are chained until the first and
                // last points meet: edges A–B, B–C and C–A close one ring A, B, C, A after the
                // third. Edges still open when the pointers run out are not added.
                if (oFeature.PRIM != 3 || bClosed)
                {
                    ipPath = oFeature.PRIM == 3 ? (IPointCollection)new RingClass() : (IPointCollection)new PathClass();
                    foreach (double[] adPoint in lstRing)
                    {
                        IPoint ipPoint = new PointClass();
                        ipPoint.PutCoords(adPoint[0], adPoint[1]);
                        ipPath.AddPoint(ipPoint, ref missing, ref missing);
                    }
                    ipParts.AddGeometry((IGeometry)ipPath, ref missing, ref missing);
                    lstRing.Clear();
                }
            }
            // The spatial reference is set here on the whole polygon or polyline; the points of
            // its parts are built without one.
            IGeometry ipGeometry = (IGeometry)ipParts;
            ipGeometry.SpatialReference = ipSpatialReference;
            return ipGeometry;
        }

        private static bool SamePoint(double[] a, double[] b)
        {
            // Compares coordinates on each axis within 1e-9, in the units left after dividing by
            // COMF.
            return Math.Abs(a[0] - b[0]) < 1e-9 && Math.Abs(a[1] - b[1]) < 1e-9;
        }
    }
}
