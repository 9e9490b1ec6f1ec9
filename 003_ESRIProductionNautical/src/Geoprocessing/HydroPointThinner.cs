/*
 * Thins sounding points by spatial binning and depth priority, then copies the features that keep
 * points into an output feature class. Thinning opens the cursors and the shared feature buffer
 * and calls Thinning_2. Thinning_2 stores its inputs in member fields and dispatches on shape type
 * to Thin_SinglePoint or Thin_MultiPoint. Those two lay a grid over the input extent and keep one
 * candidate per cell. They pass the candidates to Thin_Engine, then reread the input and insert
 * features whose points came back with hit set to 2. Thin_Engine_2 runs the same selection without
 * the grid, and the methods pass state through the member fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using ESRI.ArcGIS;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Geoprocessing
{
    /// <summary>
    /// COM-visible with a fixed GUID, and ClassInterfaceType.None exposes it to COM clients only
    /// through IHydroPointThinner.
    /// </summary>
    [GuidAttribute("1E56F25D-E94D-4343-B8A5-5E9875F5B25F")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class HydroPointThinner: IHydroPointThinner
    {
        //Internal Variables
        private IFeatureClass m_ipInFeatureClass = null;                // Input FeatureClass m_ipInFeatureClass can have subtypes
        private IFeatureClass m_ipOutFeatureClass = null;               // Output FeatureClass can have subtypes
        private IFeatureCursor m_ipInFeatureCursor = null;              // Input FeatureCursor
        private IFeatureCursor m_ipOutFeatureCursor = null;             // Output FeatureCursor
        /// <summary>
        /// Created once in Thinning from the output class and reused for every insert; Thinning_2
        /// reads its Class to find the output feature class, so it must be set before Thinning_2
        /// runs.
        /// </summary>
        private IFeatureBuffer m_ipOutFeatureBuffer = null;             // Output FeatureBuffer
        private IQueryFilter m_ipInQueryFilter = null;                  // Selects Subset For Processing
        /// <summary>
        /// Parallel to m_dBandRadius: index k gives band k's depth threshold and its radius, and
        /// the engine reads both with one band counter.
        /// </summary>
        private double[] m_dBandMin;                                    // Minimum Depths for Bands              
        private double[] m_dBandRadius;                                 // Radius in Map Units to Select
        private double m_iScale;                                        // Scale
        private bool m_bDeepBiased;                                     // Whether to keep the deeper or shallower points
        /// <summary>
        /// Grid size set by Thin_SinglePoint or Thin_MultiPoint and read by Thin_Engine to clip its
        /// neighbour search, so it must describe the same grid as the ipBins array passed to the
        /// engine.
        /// </summary>
        private int m_iXbins;                                           // number of bins in x direction
        private int m_iYbins;                                           // number of bins in y direction
        /// <summary>
        /// When null, nothing checks for cancellation; when set, the feature loops and engine loops
        /// return early as soon as Continue reports false, leaving the work partly done.
        /// </summary>
        private ITrackCancel m_ipTrackcancel;                           // Progress Bar Checker
        private IFeature m_ipFeature;                                   // Current Feature
        /// <summary>
        /// Running maximum of multipoint point counts, starting at zero and never reset between
        /// calls; Thin_MultiPoint divides by it to give each vertex a distinct fractional id.
        /// </summary>
        private int m_iMaxMultiPointNumber;                             // Maximum number of points per multipoint

        // Default Constructor for COM Clients
        public HydroPointThinner()
        {
            m_ipTrackcancel = null;
        }

        // Optional Constructor - accepting progress bar
        public HydroPointThinner(ITrackCancel trackcancel)
        {
            // The cancel tracker is optional; a null tracker leaves the cancel checks switched
            // off, as with the default constructor.
            m_ipTrackcancel = trackcancel;
        }

        //Method Used For Thinning
        public void Thinning(
            ref IFeatureClass ipInFeatureClass,
            ref IFeatureClass ipOutFeatureClass,
            double iScale,
            bool bDeepBiased,
            ref double[] dBandMin,
            ref double[] dBandRadius)
        {
            try
            {
                // Both classes are needed up front: the output class supplies the feature buffer
                // and insert cursor, the input class the search cursor.
                if (ipInFeatureClass == null || ipOutFeatureClass == null)
                {
                    throw new Exception(Resources.ErrorCannotOpenInputOutputFC);
                }

                m_ipInFeatureClass = ipInFeatureClass;
                m_ipOutFeatureClass = ipOutFeatureClass;
                m_ipOutFeatureBuffer = ipOutFeatureClass.CreateFeatureBuffer();

                m_ipInQueryFilter = null;
                m_ipInFeatureCursor = ipInFeatureClass.Search(m_ipInQueryFilter, true);
                // Insert cursor with buffering turned on, so inserted rows are written in batches
                // and need the Flush below.
                m_ipOutFeatureCursor = ipOutFeatureClass.Insert(true);

                // Thinning_2 overwrites this ref argument with a search cursor over the output
                // class, while m_ipOutFeatureCursor keeps the insert cursor; the copy lets the two
                // be told apart afterwards.
                IFeatureCursor ipReturnedCursor = m_ipOutFeatureCursor;
                Thinning_2(ref m_ipInFeatureClass, ref m_ipInQueryFilter, ref ipReturnedCursor, iScale, bDeepBiased, ref dBandMin, ref dBandRadius);
                // Only the replacement search cursor is released here; the insert cursor is
                // released in finally.
                if (ipReturnedCursor != null && ipReturnedCursor != m_ipOutFeatureCursor)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ipReturnedCursor);

                // A cancel returns before Flush, so the buffered inserts are not flushed on that
                // path.
                if (m_ipTrackcancel != null && !m_ipTrackcancel.Continue())
                    return;

                m_ipOutFeatureCursor.Flush();
            }
            catch (COMException comExc)
            {
                throw comExc;
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs on success, cancel and error alike, releasing whatever cursors the fields
                // hold at that point.
                if (m_ipInFeatureCursor != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ipInFeatureCursor);
                if (m_ipOutFeatureCursor != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ipOutFeatureCursor);
            }
        }

        //Method Used For Thinning (with FC append Support)
        public void Thinning_2(
            ref IFeatureClass ipInFeatureClass,
            ref IQueryFilter ipInQueryFilter,
            ref IFeatureCursor ipOutFeatureCursor,
            double iScale,
            bool bDeepBiased,
            ref double[] dBandMin,
            ref double[] dBandRadius)
        {
            try
            {
                m_ipInFeatureClass = ipInFeatureClass;
                m_ipInQueryFilter = ipInQueryFilter;
                m_ipInFeatureCursor = ipInFeatureClass.Search(ipInQueryFilter, true);
                // The thin methods insert m_ipOutFeatureBuffer through this cursor, so the
                // caller's cursor must be an insert cursor on the class that owns that buffer.
                m_ipOutFeatureCursor = ipOutFeatureCursor;
                m_iScale = iScale;
                m_dBandMin = dBandMin;
                m_dBandRadius = dBandRadius;
                m_bDeepBiased = bDeepBiased;
                m_ipFeature = null;

                //  Process Single Point Or Multipoint 
                if (ipInFeatureClass.ShapeType == esriGeometryType.esriGeometryPoint)
                {
                    Thin_SinglePoint();
                }

                if (ipInFeatureClass.ShapeType == esriGeometryType.esriGeometryMultipoint)
                {
                    Thin_MultiPoint();
                }
                // Refresh Top Level Cursor 
                IFeatureClass ipNewOutFC = ((IFeature)m_ipOutFeatureBuffer).Class as IFeatureClass;
                // The caller's cursor is replaced by a recycling search cursor over every row of
                // the output class, so the caller gets back a reading cursor instead of the insert
                // cursor it passed in.
                ipOutFeatureCursor = ipNewOutFC.Search(null, true);
            }
            catch (COMException comExc)
            {
                throw comExc;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        #region THIN SINGLE POINT
        //  This Method Will Load The Input Points Into The Bins        
        //  And Call The Engine To Thin Them
        private void Thin_SinglePoint()
        {
            try
            {
                // The bins span the full extent of the input class, not just the rows the query
                // filter selects.
                IGeoDataset ipGeoDataset = m_ipInFeatureClass as IGeoDataset;
                double xmin = ipGeoDataset.Extent.XMin;
                double ymin = ipGeoDataset.Extent.YMin;
                double ydiff = ipGeoDataset.Extent.Height;
                double xdiff = ipGeoDataset.Extent.Width;

                //  Find The Appropriate Bin Size From The Smallest Radius
                double dMinRad = 1000000;
                // Zero radii are skipped; if every radius is zero, dMinRad stays at 1,000,000.
                for (int i = 0; i < m_dBandRadius.Length; i++)
                {
                    if (m_dBandRadius[i] != 0)
                    {
                        dMinRad = Math.Min(dMinRad, m_dBandRadius[i]);
                    }
                }

                // The bin edge is half the smallest radius. Example: width 1000 and radii {20, 50,
                // 0} give bindiff 10 and m_iXbins = (int)(1000/10)+1 = 101, so each real bin is
                // 1000/101 ≈ 9.9 wide, a little under bindiff.
                double bindiff = dMinRad / 2;
                m_iXbins = (int)(xdiff / bindiff) + 1;
                m_iYbins = (int)(ydiff / bindiff) + 1;
                IHydroPoint[,] ipBins = new HydroPoint[m_iYbins, m_iXbins];

                // load points into bins
                m_ipInFeatureCursor = m_ipInFeatureClass.Search(m_ipInQueryFilter, true);
                IFeature ipFeature = m_ipInFeatureCursor.NextFeature();
                while (ipFeature != null)
                {
                    IPoint ipPoint = ipFeature.Shape as IPoint;
                    // Scales the point's offset within the extent to a bin index. Example: xmin 0,
                    // width 1000, 101 bins and x = 455 give (int)(0.455*101) = 45; a point on the
                    // max edge gives exactly 101, which the clamp below folds into bin 100.
                    int ybin = (int)(Math.Abs(ipPoint.Y - ymin) / ydiff * m_iYbins);
                    int xbin = (int)(Math.Abs(ipPoint.X - xmin) / xdiff * m_iXbins);

                    if (ybin == m_iYbins)
                        ybin = m_iYbins - 1;
                    if (xbin == m_iXbins)
                        xbin = m_iXbins - 1;

                    // Each bin keeps one candidate: the largest Z when deep-biased, otherwise the
                    // smallest; on equal Z the point read first stays.
                    if ((ipBins[ybin, xbin] == null) ||
                        ((m_bDeepBiased == true) && (ipPoint.Z > ipBins[ybin, xbin].Z)) ||
                        ((m_bDeepBiased == false) && (ipPoint.Z < ipBins[ybin, xbin].Z)))
                    {
                        // HydroPoint takes OID, Y, X, Z in that order and records its bin, which
                        // Thin_Engine uses as the centre of its neighbour search.
                        ipBins[ybin, xbin] = new HydroPoint(ipFeature.OID, ipPoint.Y, ipPoint.X, ipPoint.Z);
                        ipBins[ybin, xbin].xbin = xbin;
                        ipBins[ybin, xbin].ybin = ybin;
                    }

                    if (m_ipTrackcancel != null && !m_ipTrackcancel.Continue())
                        return;
                    ipFeature = m_ipInFeatureCursor.NextFeature();
                }

                // prepare for call to thinning engine
                int numPts = 0;
                // Counts the filled bins so the candidate array can be sized exactly.
                for (int ldy = 0; ldy < m_iYbins; ldy++)
                {
                    for (int ldx = 0; ldx < m_iXbins; ldx++)
                    {
                        if (ipBins[ldy, ldx] != null)
                            numPts++;
                    }
                }

                // put input points into HydroPointArray
                IHydroPoint[] ipHydroPoints = new HydroPoint[numPts];
                int ptnum = 0;

                // Candidates are copied row by row; the array and the grid hold the same point
                // objects, so hit values set through either are seen by both.
                for (int ldy = 0; ldy < m_iYbins; ldy++)
                {
                    for (int ldx = 0; ldx < m_iXbins; ldx++)
                    {
                        if (ipBins[ldy, ldx] != null)
                        {
                            ipHydroPoints[ptnum] = ipBins[ldy, ldx];
                            ptnum++;
                        }
                    }
                }

                // Call The Thinning Engine
                Thin_Engine(ref ipHydroPoints, ref ipBins, ref m_dBandMin, ref m_dBandRadius, m_bDeepBiased);


                // put thinned points' oids into hashtable - ignore the deleted ones
                Hashtable symparams = new Hashtable();
                // hit 2 marks a kept candidate, and only those OIDs become keys.
                for (int j = 0; j < ipHydroPoints.Length; j++)
                {
                    IHydroPoint point = ipHydroPoints[j];
                    if (point.hit == 2)
                    {
                        symparams.Add(point.OID, "");
                    }
                }

                // get original point values into feature buffer
                int iFIndex = m_ipInFeatureCursor.Fields.FieldCount;
                // A second pass rereads the full rows, because the bins hold only the OID and the
                // coordinates.
                m_ipInFeatureCursor = m_ipInFeatureClass.Search(m_ipInQueryFilter, true);
                ipFeature = m_ipInFeatureCursor.NextFeature();

                while (ipFeature != null)
                {
                    // The OID is cast to double because the keys came from HydroPoint OIDs, and a
                    // boxed int never equals a boxed double key.
                    if (symparams.ContainsKey((double)ipFeature.OID))
                    {
                        for (int i = 0; i < iFIndex; i++)
                        {
                            IField ipField = m_ipOutFeatureBuffer.Fields.get_Field(i);
                            // Geometry and OID fields are skipped: the shape is set separately
                            // below, and the output class assigns its own OID.
                            if ((ipField.Type != esriFieldType.esriFieldTypeGeometry) && (ipField.Type != esriFieldType.esriFieldTypeOID))
                            {
                                int iPos = ipFeature.Fields.FindField(ipField.Name);
                                if (iPos != -1)
                                {
                                    if (!(ipFeature.get_Value(iPos) is DBNull))
                                    {
                                        m_ipOutFeatureBuffer.set_Value(i, ipFeature.get_Value(iPos));
                                    }
                                    else
                                    {
                                        m_ipOutFeatureBuffer.set_Value(i, DBNull.Value);
                                    }
                                }
                            }
                        }
                        // A cancel here returns before the current feature is inserted.
                        if (m_ipTrackcancel != null && !m_ipTrackcancel.Continue())
                            return;

                        m_ipOutFeatureBuffer.set_Value(iFIndex, ipFeature.OID);
                        // The source shape is copied whole, so a kept point keeps its original
                        // geometry.
                        m_ipOutFeatureBuffer.Shape = ipFeature.Shape;
                        // m_ipOutFeatureBuffer is reused for every insert; every copied field is
                        // set again for each feature, nulls included.
                        m_ipFeature = m_ipOutFeatureCursor.InsertFeature(m_ipOutFeatureBuffer) as IFeature;
                    }
                    ipFeature = m_ipInFeatureCursor.NextFeature();
                }

            }
            catch (COMException comExc)
            {
                throw comExc;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        #endregion

        #region THIN MULTIPOINT
        //  This Method Will Load The Input MultiPoints Into The Bins        
        //  And Call The Engine To Thin Them
        private void Thin_MultiPoint()
        {
            try
            {
                // Uses the same grid set-up as Thin_SinglePoint, but every vertex of every
                // multipoint is binned.
                IGeoDataset ipGeoDataset = m_ipInFeatureClass as IGeoDataset;
                double xmin = ipGeoDataset.Extent.XMin;
                double ymin = ipGeoDataset.Extent.YMin;
                double ydiff = ipGeoDataset.Extent.Height;
                double xdiff = ipGeoDataset.Extent.Width;

                //  Find The Appropriate Bin Size From The Smallest Radius
                double dMinRad = 1000000;
                for (int i = 0; i < m_dBandRadius.Length; i++)
                {
                    if (m_dBandRadius[i] != 0)
                    {
                        dMinRad = Math.Min(dMinRad, m_dBandRadius[i]);
                    }
                }

                double bindiff = dMinRad / 2;
                m_iXbins = (int)(xdiff / bindiff) + 1;
                m_iYbins = (int)(ydiff / bindiff) + 1;
                IHydroPoint[,] ipBins = new HydroPoint[m_iYbins, m_iXbins];

                // Load Points Into Bins
                m_ipInFeatureCursor = m_ipInFeatureClass.Search(m_ipInQueryFilter, true);
                IFeature ipFeature = m_ipInFeatureCursor.NextFeature();

                int numPts = 0;
                while (ipFeature != null)
                {
                    IPointCollection ipMpoint = ipFeature.Shape as IPointCollection;
                    for (int i = 0; i < ipMpoint.PointCount; i++)
                    {
                        // The maximum is updated before any vertex of this feature is divided by
                        // it, so the divisor is never zero.
                        if (ipMpoint.PointCount > m_iMaxMultiPointNumber)
                        {
                            m_iMaxMultiPointNumber = ipMpoint.PointCount;
                        }
                        IPoint ipPoint = ipMpoint.get_Point(i);
                        int ybin = (int)(Math.Abs(ipPoint.Y - ymin) / ydiff * m_iYbins);
                        int xbin = (int)(Math.Abs(ipPoint.X - xmin) / xdiff * m_iXbins);

                        if (ybin == m_iYbins)
                            ybin = m_iYbins - 1;
                        if (xbin == m_iXbins)
                            xbin = m_iXbins - 1;

                        if ((ipBins[ybin, xbin] == null) ||
                        ((m_bDeepBiased == true) && (ipPoint.Z > ipBins[ybin, xbin].Z)) ||
                        ((m_bDeepBiased == false) && (ipPoint.Z < ipBins[ybin, xbin].Z)))
                        {
                            // Each vertex gets a pseudo-id of OID plus i divided by the running
                            // maximum. Example: OID 7 with 4 points and a maximum of 4 gives 7,
                            // 7.25, 7.5 and 7.75. Because i stays below the maximum, the fraction
                            // never reaches 1, and the integer part recovers the feature later.
                            ipBins[ybin, xbin] = new HydroPoint((double)ipFeature.OID + ((double)i / m_iMaxMultiPointNumber), ipPoint.Y, ipPoint.X, ipPoint.Z);
                            ipBins[ybin, xbin].xbin = xbin;
                            ipBins[ybin, xbin].ybin = ybin;
                        }
                        numPts++;
                    }

                    if (m_ipTrackcancel != null && !m_ipTrackcancel.Continue())
                        return;
                    ipFeature = m_ipInFeatureCursor.NextFeature();
                }

                // Prepare For Call To Thinning Engine
                int numPts2 = 0;
                for (int ldy = 0; ldy < m_iYbins; ldy++)
                {
                    for (int ldx = 0; ldx < m_iXbins; ldx++)
                    {
                        if (ipBins[ldy, ldx] != null)
                            numPts2++;
                    }
                }

                // Put Input Points Into HydroPointArray
                IHydroPoint[] ipHydroPoints = new HydroPoint[numPts2];
                int ptnum = 0;

                for (int ldy = 0; ldy < m_iYbins; ldy++)
                {
                    for (int ldx = 0; ldx < m_iXbins; ldx++)
                    {
                        if (ipBins[ldy, ldx] != null)
                        {
                            ipHydroPoints[ptnum] = ipBins[ldy, ldx];
                            ptnum++;
                        }
                    }
                }

                // Call The Thinning Engine
                Thin_Engine(ref ipHydroPoints, ref ipBins, ref m_dBandMin, ref m_dBandRadius, m_bDeepBiased);


                // Insert Kept Points Into New FC
                int iFIndex = m_ipInFeatureCursor.Fields.FieldCount;
                // A second pass rebuilds each multipoint from the kept vertices.
                m_ipInFeatureCursor = m_ipInFeatureClass.Search(m_ipInQueryFilter, true);
                ipFeature = m_ipInFeatureCursor.NextFeature();
                while (ipFeature != null)
                {
                    bool bInsert = false;
                    IPointCollection ipMpoint = ipFeature.Shape as IPointCollection;
                    // The shape's points are removed and then refilled with only the kept
                    // vertices, so an output multipoint is a subset of its source.
                    ipMpoint.RemovePoints(0, ipMpoint.PointCount);

                    // Each feature scans the whole candidate array, so this pass costs features
                    // times candidates; vertices are matched by the integer part of their
                    // pseudo-id.
                    for (int j = 0; j < ipHydroPoints.Length; j++)
                    {
                        IHydroPoint point = ipHydroPoints[j];
                        if (ipFeature.OID == (int)point.OID && point.hit == 2)
                        {
                            // Kept vertices are rebuilt from the stored X, Y and Z and appended in
                            // the engine's sorted order, not in the original vertex order.
                            IPoint ipNewPoint = new PointClass();
                            ipNewPoint.Y = point.Y;
                            ipNewPoint.X = point.X;
                            ipNewPoint.Z = point.Z;
                            object missing = Type.Missing;
                            ipMpoint.AddPoint(ipNewPoint, ref missing, ref missing);
                            bInsert = true;
                        }
                    }
                    // A feature with no kept vertex is not written at all.
                    if (bInsert == true)
                    {
                        for (int i = 0; i < iFIndex; i++)
                        {
                            IField ipField = m_ipOutFeatureBuffer.Fields.get_Field(i);
                            if ((ipField.Type != esriFieldType.esriFieldTypeGeometry) && (ipField.Type != esriFieldType.esriFieldTypeOID))
                            {
                                int iPos = ipFeature.Fields.FindField(ipField.Name);
                                if (iPos != -1)
                                {
                                    if (!(ipFeature.get_Value(iPos) is DBNull))
                                    {
                                        m_ipOutFeatureBuffer.set_Value(i, ipFeature.get_Value(iPos));
                                    }
                                    else
                                    {
                                        m_ipOutFeatureBuffer.set_Value(i, DBNull.Value);
                                    }
                                }
                            }
                        }

                        m_ipOutFeatureBuffer.set_Value(iFIndex, ipFeature.OID);
                        m_ipOutFeatureBuffer.Shape = ipMpoint as IMultipoint;
                        m_ipFeature = m_ipOutFeatureCursor.InsertFeature(m_ipOutFeatureBuffer) as IFeature;
                    }

                    // The cancel check comes after the insert, so the current feature is already
                    // written when it returns.
                    if (m_ipTrackcancel != null && !m_ipTrackcancel.Continue())
                        return;
                    ipFeature = m_ipInFeatureCursor.NextFeature();
                }

            }
            catch (COMException comExc)
            {
                throw comExc;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        #endregion

        #region THINNING ENGINE
        // Thinning Code - Sounding Selection Methods

        // Method That Implements The Thinning Algorithm  
        public void Thin_Engine(ref IHydroPoint[] ipHydroPoints, ref IHydroPoint[,] ipBins,
            ref double[] dBandMin, ref double[] dBandRadius, bool bDeepBiased)
        {
            // Index into the band arrays for the band in force; it only ever increases.
            int iBand = 0;

            try
            {
                // Sort Points By Depth
                DepthSorter depthsorter = new DepthSorter();
                // Sorts in place, so the caller's array is reordered too. The array is reversed
                // unless deep-biased. The band logic below moves through the bands in one
                // direction only, so it depends on this order and on dBandMin being listed to
                // match it.
                Array.Sort(ipHydroPoints, depthsorter);
                if (bDeepBiased == false)
                {
                    Array.Reverse(ipHydroPoints);
                }

                // Find Minimum Of All The Minimum Depths And Maximum Of All The Minimum Depths 
                double dMinZ = 1000000;
                double dMaxZ = -1000000;
                // The loop runs to dBandRadius.Length but reads dBandMin, so both arrays must have
                // the same length.
                for (int i = 0; i < dBandRadius.Length; i++)
                {
                    dMinZ = Math.Min(dMinZ, dBandMin[i]);
                    dMaxZ = Math.Max(dMaxZ, dBandMin[i]);
                }

                // Check That The First Point Z Value Lies Within The Minimum Depths, Depending On Direction
                if (bDeepBiased == true)
                {
                    // An empty candidate array makes ipHydroPoints[0] throw. This range check
                    // ensures some threshold is at or below the first Z, which stops the while
                    // loop inside the array. Example: dBandMin {100, 50, 0} and a first Z of 70
                    // start at band 1.
                    if (dMinZ > ipHydroPoints[0].Z)
                    {
                        throw new Exception(Resources.ErrorSmallestMinZOutOfRange);
                    }
                    while ((dBandMin[iBand] > ipHydroPoints[0].Z) && (iBand != dBandMin.Length))
                    {
                        iBand++;
                    }
                }
                else
                {
                    // The mirror case needs some threshold at or above the first Z. Example:
                    // dBandMin {0, 50, 100} and a first Z of 70 step past 0 and 50 and stop at
                    // band 2.
                    if (dMaxZ < ipHydroPoints[0].Z)
                    {
                        throw new Exception(Resources.ErrorLargestMinZOutOfRange);
                    }
                    while ((dBandMin[iBand] < ipHydroPoints[0].Z) && (iBand != dBandMin.Length))
                    {
                        iBand++;
                    }
                }


                // Put OID And Index In Hash Table
                Hashtable nummap = new Hashtable();
                // Maps each candidate's OID to its index after sorting. Hashtable.Add throws on a
                // repeated key, so candidate OIDs must be distinct, which the pseudo-ids provide
                // for multipoints.
                for (int i = 0; i < ipHydroPoints.Length; i++)
                {
                    IHydroPoint point = ipHydroPoints[i];
                    nummap.Add(point.OID, i);
                }

                // Used For Calculating Search Radius (In This Case Must Be Same As Bin) 
                double dMinRad = 1000000;
                for (int i = 0; i < dBandRadius.Length; i++)
                {
                    if (dBandRadius[i] != 0)
                    {
                        dMinRad = Math.Min(dMinRad, dBandRadius[i]);
                    }
                }
                double bindiff = dMinRad / 2;

                // Initial Search Radius

                int iNumBinsToSearch;
                // The search reach is the radius in bins, rounded up. Example: bindiff 10 and
                // radius 20 leave remainder 0 and give 2 bins; radius 25 has IEEERemainder 5 and
                // gives (int)2.5 + 1 = 3 bins.
                if (Math.IEEERemainder(dBandRadius[iBand], bindiff) == 0)
                {
                    iNumBinsToSearch = (int)(dBandRadius[iBand] / bindiff);
                }
                else
                {
                    iNumBinsToSearch = (int)(dBandRadius[iBand] / bindiff) + 1;
                }

                // This Section Of Code Will Run Through Each Point And Select The Points To Be Kept
                for (int i = 0; i < ipHydroPoints.Length; i++)
                {

                    // Cancel Checker
                    if (m_ipTrackcancel != null)
                    {
                        if (!m_ipTrackcancel.Continue())
                        {
                            return;
                        }
                    }

                    IHydroPoint currPoint = ipHydroPoints[i];
                    // hit 0 means undecided, 1 dropped by a kept neighbour, 2 kept; an undecided
                    // point reached in sort order is kept because nothing before it suppressed it.
                    if (currPoint.hit == 0)
                    {

                        currPoint.hit = 2;
                        // Verify That The Z Ranges Are Correct - ONE DIRECTION ONLY
                        if ((bDeepBiased == true && currPoint.Z < dBandMin[iBand]) ||
                            (bDeepBiased == false && currPoint.Z > dBandMin[iBand]))
                        {
                            // A kept point past the current threshold moves the band on by exactly
                            // one step, even if its Z has passed several thresholds.
                            iBand++;

                            // Make Sure iBand is Still Valid
                            if (iBand >= dBandMin.Length)
                            {
                                // With no band left, this point and every later one are kept
                                // without further thinning.
                                for (int j = i; j < ipHydroPoints.Length; j++)
                                {
                                    currPoint = ipHydroPoints[j];
                                    currPoint.hit = 2;
                                }
                                break;
                            }

                            if (Math.IEEERemainder(dBandRadius[iBand], bindiff) == 0)
                            {
                                iNumBinsToSearch = (int)(dBandRadius[iBand] / bindiff);
                            }
                            else
                            {
                                iNumBinsToSearch = (int)(dBandRadius[iBand] / bindiff) + 1;
                            }
                        }

                        // Find All Points Within The Search Radius
                        int centerXbin = currPoint.xbin;
                        int centerYbin = currPoint.ybin;
                        // Scans a square of bins around the kept point's own bin, clipped to the
                        // grid; the circle test below decides the actual overlap.
                        for (int ybin = centerYbin - iNumBinsToSearch; ybin <= centerYbin + iNumBinsToSearch; ybin++)
                        {
                            for (int xbin = centerXbin - iNumBinsToSearch; xbin <= centerXbin + iNumBinsToSearch; xbin++)
                            {
                                if ((xbin >= 0) && (xbin < m_iXbins) && (ybin >= 0) && (ybin < m_iYbins))
                                {
                                    if (ipBins[ybin, xbin] != null)
                                    {
                                        // Skips the kept point's own bin entry.
                                        if (ipBins[ybin, xbin].OID != currPoint.OID)
                                        {
                                            double dSearOID = ipBins[ybin, xbin].OID;
                                            // Finds the candidate-array entry through its OID; it
                                            // is the same object the bin holds.
                                            int searchindex = (int)nummap[dSearOID];
                                            IHydroPoint searchpoint = ipHydroPoints[searchindex];

                                            // Only undecided points are marked, so a kept point is
                                            // never demoted; OverLapCircle is given the current
                                            // band's radius.
                                            if (searchpoint.hit == 0 && searchpoint.OverLapCircle(currPoint, dBandRadius[iBand]))
                                            {
                                                searchpoint.hit = 1;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (COMException comExc)
            {
                throw comExc;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        // Method That Implements The Thinning Algorithm  
        public void Thin_Engine_2(ref IHydroPoint[] ipHydroPoints,
            ref double[] dBandMin, ref double[] dBandRadius, bool bDeepBiased)
        {
            // Makes the same selection as Thin_Engine without the grid: each kept point is tested
            // against every later point in sort order, so the cost grows with the square of the
            // point count, and m_iXbins and m_iYbins are not read.
            try
            {
                int iBand = 0;

                // Sort Points By Depth
                DepthSorter depthsorter = new DepthSorter();
                Array.Sort(ipHydroPoints, depthsorter);
                if (bDeepBiased == false)
                {
                    Array.Reverse(ipHydroPoints);
                }

                // Find Minimum Of All The Minimum Depths And Maximum Of All The Minimum Depths 
                double dMinZ = 1000000;
                double dMaxZ = -1000000;
                for (int i = 0; i < dBandRadius.Length; i++)
                {
                    dMinZ = Math.Min(dMinZ, dBandMin[i]);
                    dMaxZ = Math.Max(dMaxZ, dBandMin[i]);
                }

                // Check That The First Point Z Value Lies Within The Minimum Depths, Depending On Direction
                if (bDeepBiased == true)
                {
                    // Same range guard as Thin_Engine: it ensures the band search below stops
                    // inside dBandMin, and an empty array throws at ipHydroPoints[0].
                    if (dMinZ > ipHydroPoints[0].Z)
                    {
                        throw new Exception(Resources.ErrorSmallestMinZOutOfRange);
                    }
                    while ((dBandMin[iBand] > ipHydroPoints[0].Z) && (iBand != dBandMin.Length))
                    {
                        iBand++;
                    }
                }
                else
                {
                    if (dMaxZ < ipHydroPoints[0].Z)
                    {
                        throw new Exception(Resources.ErrorLargestMinZOutOfRange);
                    }
                    while ((dBandMin[iBand] < ipHydroPoints[0].Z) && (iBand != dBandMin.Length))
                    {
                        iBand++;
                    }
                }

                // This Section Of Code Will Run Through Each Point And Select The Points To Be Kept
                for (int i = 0; i < ipHydroPoints.Length; i++)
                {

                    // Cancel Checker
                    if (m_ipTrackcancel != null)
                    {
                        if (!m_ipTrackcancel.Continue())
                        {
                            return;
                        }
                    }

                    IHydroPoint currPoint = ipHydroPoints[i];
                    if (currPoint.hit == 0)
                    {

                        currPoint.hit = 2;
                        // Verify That The Z Ranges Are Correct - ONE DIRECTION ONLY
                        if ((bDeepBiased == true && currPoint.Z < dBandMin[iBand]) ||
                            (bDeepBiased == false && currPoint.Z > dBandMin[iBand]))
                        {
                            // There is no search reach to recompute here, because the band radius
                            // is read directly for each comparison.
                            iBand++;

                            // Make Sure iBand is Still Valid
                            if (iBand >= dBandMin.Length)
                            {
                                for (int j = i; j < ipHydroPoints.Length; j++)
                                {
                                    currPoint = ipHydroPoints[j];
                                    currPoint.hit = 2;
                                }
                                break;
                            }
                        }

                        // Mark Following Points Within Radius
                        for (int j = i + 1; j < ipHydroPoints.Length; j++)
                        {
                            // Only later points are tested, because earlier ones are already
                            // decided. A point already at 1 is just set again, and no later point
                            // is at 2 yet, since the band-exhaust loop breaks out.
                            IHydroPoint ipCandidatePoint = ipHydroPoints[j];
                            if (ipCandidatePoint.OverLapCircle(currPoint, dBandRadius[iBand]))
                            {
                                ipCandidatePoint.hit = 1;
                            }
                        }
                    }

                }

            }
            catch (COMException comExc)
            {
                throw comExc;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        #endregion
    }
}
