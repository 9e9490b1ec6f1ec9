/*
 * Builds and maintains facility radial line features, each joining a waypoint to the navaid it
 * references through its secondary_nav_key, keyed by waypoint OID and a map id. CreateRadial finds
 * the radial for a waypoint and map, or creates one. UpdateRadial then finds the navaid and builds
 * a navaid-to-waypoint line, reversed and trimmed differently for LF_NDB navaids. It clips the
 * line to a chart polygon through TrimLocator when one is given, and copies bearing, distance,
 * frequency and related values onto the radial. The cutback length set through RadialCutbackLength
 * is state shared by every line build, so set it before creating or updating radials. GetRadial,
 * IsValid and DeleteRadial look up, check and remove radials that already exist.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

using ESRI.Production.Engine;

using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// COM sees this class only through the interfaces it implements, because
    /// ClassInterfaceType.None suppresses an automatic class interface, and the Guid fixes its
    /// class id. The cutback length is held per instance, so one instance's setting applies to
    /// every radial it builds.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("4D6CA295-5235-4CB2-BA94-302BADD4A12A")]
    [ComVisible(true)]
    internal class FacilityRadials : IFacilityRadials
    {
        #region IFacilityRadials Members

        /// <summary>
        /// Returns the found or new radial, or null when a check fails, when updating a newly
        /// created feature fails, or on an exception. Lookup uses the pair wptOID and MAPID, and
        /// only the first match is used. pMapShape, when given, is passed on for clipping and ends
        /// up projected in place.
        /// </summary>
        public IFeature CreateRadial(IFeature pWaypoint, IFeatureClass pNavaids, IFeatureClass pFacilityRadials, string sMapid, IPolygon pMapShape = null)
        {
            try
            {
                //make sure we have all the inputs
                if (pNavaids == null)
                {
                    // A missing class argument shows an error box and aborts, while a null
                    // waypoint below returns null without any message.
                    MessageBox.Show(Properties.Resources.InvalidPointers, Properties.Resources.UnexpectedProgramError);
                    return null;
                }
                if (pFacilityRadials == null)
                {
                    MessageBox.Show(Properties.Resources.InvalidPointers, Properties.Resources.UnexpectedProgramError);
                    return null;
                }
                else //validate the input parameters
                {
                    if (pWaypoint == null)
                    {
                        return null;
                    }
                }

                // The waypoint's own class is used only for the field check below.
                IFeatureClass pWpts = (IFeatureClass)pWaypoint.Class;

                //do some field checking
                String[] pWaypointsFields = new String[] { "nav_ident", "MAPID", "ShowIt", "LastUpdate", "fc_subtype", "freq", "channel", "bearing", "distance", "facilitylocator", "wptOID", "freq_class" };
                // Each class must carry its listed fields before anything is looked up or written;
                // any missing field returns null before a feature is created.
                if (!Utilities.GetFieldsValid(pFacilityRadials.Fields, pWaypointsFields))
                {
                    return null;
                }

                String[] pNavaidFields = new String[] { "nav_ident", "channel", "freq" };
                if (!Utilities.GetFieldsValid(pNavaids.Fields, pNavaidFields))
                {
                    return null;
                }

                String[] pWptOIDsFields = new String[] { "secondary_nav_ident" };
                if (!Utilities.GetFieldsValid(pWpts.Fields, pWptOIDsFields))
                {
                    return null;
                }
                //existance checking
                IFeature pRadial;

                IQueryFilter pQF = new QueryFilterClass();
                // Quotes in the map id are doubled, so AB'C becomes the literal 'AB''C' instead of
                // ending the string early; the OID is numeric and goes in unquoted.
                pQF.WhereClause = String.Format("{0} = {1} AND {2} = '{3}'", "wptOID", pWaypoint.OID, "MAPID", EscapeQuotes(sMapid));

                // Only the first matching row is read, and FinalReleaseComObject frees the COM
                // cursor at once rather than waiting for garbage collection.
                IFeatureCursor pCursor = pFacilityRadials.Update(pQF, false);

                pRadial = pCursor.NextFeature();
                if (pCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(pCursor);
                    pCursor = null;
                }
                // bCreated records whether this call made the feature, so only a feature created
                // here is deleted when updating fails; an existing radial is still returned after
                // a failed update.
                bool bCreated = false;
                if (pRadial == null)
                {
                    pRadial = pFacilityRadials.CreateFeature();
                    bCreated = true;
                }
                if (!UpdateRadial(pRadial, pWaypoint, pNavaids, sMapid, pMapShape) && bCreated)
                {
                    pRadial.Delete();
                    return null;
                }

                return pRadial;
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, Ex);
                return null;
            }
        }

        /// <summary>
        /// Deletes the radial only while its workspace is in an edit session and returns false
        /// otherwise. A null argument or any exception also gives false. The reference passed in is
        /// not cleared.
        /// </summary>
        public bool DeleteRadial(ref IFeature pFacilityRadial)
        {
            bool bSucceeded = false;
            try
            {
                if (pFacilityRadial == null) { return false; }

                IFeatureClass pFClass = pFacilityRadial.Class as IFeatureClass;
                IDataset pDataset = pFClass as IDataset;
                IWorkspaceEdit pEdit = pDataset.Workspace as IWorkspaceEdit;

                if (pEdit.IsBeingEdited())
                {
                    pFacilityRadial.Delete();
                    bSucceeded = true;
                }
                else
                {
                    bSucceeded = false;
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, Ex);
            }
            return bSucceeded;
        }

        /// <summary>
        /// Read-only form of the lookup in CreateRadial: returns the first radial matching the
        /// waypoint OID and map id, or null when none matches or anything throws, including on a
        /// null waypoint.
        /// </summary>
        public IFeature GetRadial(IFeature pWaypoint, IFeatureClass pFacilityRadials, string sMapid)
        {
            IFeature pRet = null;

            try
            {
                IQueryFilter pQF = new QueryFilterClass();
                pQF.WhereClause = String.Format("{0} = {1} AND {2} = '{3}'", "wptOID", pWaypoint.OID, "MapID", EscapeQuotes(sMapid));

                IFeatureCursor pCursor = pFacilityRadials.Search(pQF, true);

                IFeature pFeat = pCursor.NextFeature();
                if (pFeat != null)
                {
                    pRet = pFeat;
                }

                if (pCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(pCursor);
                    pCursor = null;
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, Ex);
            }

            return pRet;
        }

        /// <summary>
        /// A radial counts as valid only when the waypoint named by its wptOID still exists and
        /// that waypoint's secondary_nav_key matches some navaid's client_key. A missing field, a
        /// null value, a missing waypoint or navaid, or any exception gives false.
        /// </summary>
        public bool IsValid(IFeature pRadial, IFeatureClass pWaypoints, IFeatureClass pNavaids)
        {
            try
            {
                int iWaypointOIDFieldID = pRadial.Fields.FindField("wptOID");
                if (iWaypointOIDFieldID == -1)
                {
                    return false;
                }
                Int32 iWaypointOID;
                if (pRadial.get_Value(iWaypointOIDFieldID) != null)
                {
                    // A DBNull value passes the null test, but Convert.ToInt32 throws on it, and
                    // the catch turns that into false.
                    iWaypointOID = Convert.ToInt32(pRadial.get_Value(iWaypointOIDFieldID));
                }
                else
                {
                    return false;
                }
                IQueryFilter pQueryFilter = new QueryFilterClass();
                // The OID field name is read from the class, so the query works whatever that
                // field is called.
                pQueryFilter.WhereClause = pWaypoints.OIDFieldName + " = " + iWaypointOID;
                IFeatureCursor pCursor = pWaypoints.Search(pQueryFilter, true);
                IFeature pWaypoint = pCursor.NextFeature();
                if (pCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(pCursor);
                    pCursor = null;
                }
                if (pWaypoint == null)
                {
                    return false;
                }

                // The key is matched as in GetRadialNavaidFromWaypoint but is neither trimmed nor
                // rejected when empty, so a null key searches for client_key = ''.
                pQueryFilter.WhereClause = string.Format("{0} = '{1}'", "client_key", EscapeQuotes(Convert.ToString(pWaypoint.get_Value(pWaypoint.Fields.FindField("secondary_nav_key")))));
                pCursor = pNavaids.Search(pQueryFilter, true);
                IFeature pNavaid = pCursor.NextFeature();
                if (pCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(pCursor);
                    pCursor = null;
                }

                return (pNavaid != null);
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, Ex);
                return false;
            }
        }

        /// <summary>
        /// Write-only: zero or negative values are stored as 0, which turns off trimming in
        /// CreateRadialLineGeometry. The value is read each time a line is built, so it must be set
        /// before CreateRadial or UpdateRadial.
        /// </summary>
        public double RadialCutbackLength
        {
            set
            {
                if (value > 0)
                {
                    m_dFFRCutbackLength = value;
                }
                else
                {
                    m_dFFRCutbackLength = 0;
                }
            }
        }

        /// <summary>
        /// Rebuilds the radial's geometry and attributes from the waypoint and its navaid, and
        /// returns false if no navaid is found or any step throws. Values are only set on the
        /// feature object; this method makes no Store call.
        /// </summary>
        public bool UpdateRadial(IFeature pFacilityRadial, IFeature pWaypoint, IFeatureClass pNavaids, string sMapid, IPolygon pMapShape = null)
        {
            try
            {
                IFeature pNavaid;
                pNavaid = GetRadialNavaidFromWaypoint(pWaypoint, pNavaids);
                if (pNavaid == null)
                {
                    return false;
                }
                IPolyline pPolyline;
                Int64 lLocator = 0;
                bool bIsFlipped = false;

                // The line runs from the navaid to the waypoint, unless the navaid is LF_NDB, in
                // which case it comes back reversed and bIsFlipped is set.
                pPolyline = BuildPolyline((ISegment)CreateRadialLineGeometry(pWaypoint, pNavaid, out bIsFlipped));

                string sFreqClass;
                // The frequency class records that flip: B for LF_NDB navaids, A for all others.
                if (bIsFlipped) sFreqClass = "B"; else sFreqClass = "A";

                if (pMapShape != null)
                {
                    // TrimLocator projects pMapShape and pPolyline to WGS 1984 in place and may
                    // replace the polyline's segments with the clipped piece, so the shape
                    // assigned next is that altered geometry. lLocator becomes 1 when a boundary
                    // crossing was cut, and 0 when none was found or on error.
                    lLocator = TrimLocator(pMapShape, pPolyline);
                }

                pFacilityRadial.Shape = pPolyline;
                return AttributeRadial(pFacilityRadial, pWaypoint, pNavaid, lLocator, sFreqClass, sMapid);
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, Ex);
                return false;
            }
        }
        #endregion IFacilityRadials Members

        #region "private functions"

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal, so N'X becomes N''X. Null
        /// passes through as null, which String.Format writes as an empty string.
        /// </summary>
        private static string EscapeQuotes(string sValue)
        {
            return sValue == null ? null : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Returns the first navaid whose client_key equals the waypoint's trimmed
        /// secondary_nav_key. A null, DBNull or blank key returns null before any query, since
        /// DBNull turns into an empty string; any exception also returns null.
        /// </summary>
        private IFeature GetRadialNavaidFromWaypoint(IFeature pWaypoint, IFeatureClass pNavaids)
        {
            try
            {
                int iNavKeyFieldID;
                string sNavKey = string.Empty;
                iNavKeyFieldID = pWaypoint.Fields.FindField("secondary_nav_key");
                if (pWaypoint.get_Value(iNavKeyFieldID) != null)
                {
                    sNavKey = pWaypoint.get_Value(iNavKeyFieldID).ToString().Trim();
                }

                if (string.IsNullOrEmpty(sNavKey)) return null;

                IQueryFilter pQueryFilter = new QueryFilterClass();
                pQueryFilter.WhereClause = string.Format("{0} = '{1}'", "client_key", EscapeQuotes(sNavKey));

                ICursor pNavaidsCursor = pNavaids.Search(pQueryFilter, false) as ICursor;

                IFeature pNavaid = pNavaidsCursor.NextRow() as IFeature;

                if (pNavaidsCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(pNavaidsCursor);
                    pNavaidsCursor = null;
                }

                return pNavaid;
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, Ex);
                return null;
            }
        }

        /// <summary>
        /// Returns a straight navaid-to-waypoint line trimmed by the cutback length, or null on
        /// exception. For an LF_NDB navaid, bIsFlipped is set, 1.5 times the cutback is removed
        /// from the navaid end, and the line is reversed to run from waypoint to navaid. For other
        /// navaids, the cutback is removed from the waypoint end.
        /// </summary>
        private ILine CreateRadialLineGeometry(IFeature pWaypoint, IFeature pNavaid, out bool bIsFlipped, [Optional]IPolygon pMapShape)
        {
            ILine pLine = new LineClass();
            bIsFlipped = false;

            try
            {
                if (pNavaid != null && pNavaid.Fields.FindField("fc_subtype") > -1)
                {
                    // The stored subtype is compared as text with the enum member's name, which is
                    // what ToString gives for an enum value.
                    if (pNavaid.get_Value(pNavaid.Fields.FindField("fc_subtype")).ToString() == aeroNavaidsSubtype.LF_NDB.ToString())
                    {
                        bIsFlipped = true;
                    }
                }

                IPoint pFromPoint;
                // ShapeCopy gives separate point objects, so setting references and projecting
                // here leaves the features' own shapes unchanged.
                IPoint pToPoint = (IPoint)pWaypoint.ShapeCopy;
                pToPoint.SpatialReference = pWaypoint.Shape.SpatialReference;

                pFromPoint = (IPoint)pNavaid.ShapeCopy;
                pFromPoint.SpatialReference = pNavaid.Shape.SpatialReference;
                pToPoint.Project(pWaypoint.Shape.SpatialReference);

                pLine.PutCoords(pFromPoint, pToPoint);

                // checking to see if we are cutting back the lines.
                ICurve pCurveToUse = (ICurve)pLine;

                if (bIsFlipped)
                {
                    // Example: a length of 10 with a cutback of 2 removes 3 units and keeps 3 to
                    // 10. When 1.5 times the cutback is not shorter than the line, the whole line
                    // is kept. Distances are in the line's coordinate units, since asRatio is
                    // false.
                    if (((m_dFFRCutbackLength * 1.5) > 0) && ((pLine.Length - (m_dFFRCutbackLength * 1.5)) > 0))
                    {
                        pLine.GetSubcurve(m_dFFRCutbackLength * 1.5, pLine.Length, false, out pCurveToUse);
                    }
                    // When no subcurve was taken, pCurveToUse is pLine itself, so the reversal is
                    // applied to that same object.
                    pCurveToUse.ReverseOrientation();
                }
                else
                {
                    // Example: a length of 10 with a cutback of 2 keeps 0 to 8, shortening the
                    // waypoint end. A cutback at or above the length leaves the line whole.
                    if ((m_dFFRCutbackLength > 0) && ((pLine.Length - m_dFFRCutbackLength) > 0))
                    {
                        pLine.GetSubcurve(0, pLine.Length - m_dFFRCutbackLength, false, out pCurveToUse);
                    }
                }
                pLine = (ILine)pCurveToUse;

                return pLine;
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, Ex);
                return null;
            }
        }

        /// <summary>
        /// Attributes the faility_radial shape file with all the pertianet data.
        /// </summary>
        /// <param name="pFacilityRadial">The p feature.</param>
        /// <param name="pWaypoint">The waypoint which is associated to the point.</param>
        /// <param name="pNavaid">The navigational device either a VOR, NDB or TACAN.</param>
        /// <param name="lLocator">The locator flag.</param>
        /// <returns>if it succeeds</returns>
        private bool AttributeRadial(IFeature pFacilityRadial, IFeature pWaypoint, IFeature pNavaid, long lLocator, string sFreqClass, string sMapId)
        {
            string sBearing = string.Empty;
            string sDistance = string.Empty;
            string sFreq = string.Empty;
            string sChannel = string.Empty;

            try
            {
                // A missing bearing field leaves the bearing empty, a present but null value is
                // written as UNK, and 000 is rewritten as 360.
                if (pWaypoint.Fields.FindField("secondary_nav_bearing") != -1)
                {
                    if (pWaypoint.get_Value(pWaypoint.Fields.FindField("secondary_nav_bearing")) != null && !(pWaypoint.get_Value(pWaypoint.Fields.FindField("secondary_nav_bearing")) is DBNull))
                    {
                        sBearing = pWaypoint.get_Value(pWaypoint.Fields.FindField("secondary_nav_bearing")).ToString();

                        if (sBearing == "000")
                        {
                            sBearing = "360";
                        }
                    }
                    else
                    {
                        sBearing = "UNK";
                    }
                }
                // Likewise, a null distance becomes the text -99999, while a missing distance
                // field leaves it empty.
                if (pWaypoint.Fields.FindField("secondary_nav_distance") != -1)
                {
                    if (pWaypoint.get_Value(pWaypoint.Fields.FindField("secondary_nav_distance")) != null && !(pWaypoint.get_Value(pWaypoint.Fields.FindField("secondary_nav_distance")) is DBNull))
                    {
                        sDistance = pWaypoint.get_Value(pWaypoint.Fields.FindField("secondary_nav_distance")).ToString();
                    }
                    else
                    {
                        sDistance = "-99999";
                    }
                }

                Int64 iVoiceFlag;
                int iFieldIndex = pNavaid.Fields.FindField("freq");
                sFreq = string.Empty;
                // These checks do not test for DBNull, but DBNull turns into an empty string, so
                // null navaid values are written as empty text.
                if (pNavaid.get_Value(iFieldIndex) != null)
                {
                    sFreq = pNavaid.get_Value(iFieldIndex).ToString();
                }

                iFieldIndex = pNavaid.Fields.FindField("nav_ident");
                string sNavIdent = string.Empty;
                if (pNavaid.get_Value(iFieldIndex) != null)
                {
                    sNavIdent = pNavaid.get_Value(iFieldIndex).ToString();
                }

                iFieldIndex = pNavaid.Fields.FindField("channel");
                sChannel = string.Empty;
                if (pNavaid.get_Value(iFieldIndex) != null)
                {
                    sChannel = pNavaid.get_Value(iFieldIndex).ToString();
                }

                iFieldIndex = pNavaid.Fields.FindField("voice");
                // voice defaults to 0 when the navaid value is null or DBNull.
                iVoiceFlag = 0;
                if (pNavaid.get_Value(iFieldIndex) != null && !(pNavaid.get_Value(iFieldIndex) is DBNull))
                {
                    iVoiceFlag = Convert.ToInt64(pNavaid.get_Value(iFieldIndex));
                }

                // Bearing, distance, frequency and channel are written as text. wptOID and MAPID
                // are the keys that CreateRadial and GetRadial later search on, and wptOID is also
                // the key IsValid uses.
                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("freq"), sFreq);
                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("channel"), sChannel);
                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("bearing"), sBearing);
                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("distance"), sDistance);
                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("wptOID"), pWaypoint.OID);
                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("nav_ident"), sNavIdent);
                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("MAPID"), sMapId);
                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("facilitylocator"), lLocator);

                // ShowIt, fc_subtype and dme_abbrit get the same fixed values on every radial.
                // LastUpdate stores local time as text in the current culture's format.
                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("ShowIt"), 1);
                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("fc_subtype"), 0);
                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("LastUpdate"), DateTime.Now.ToString());

                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("dme_abbrit"), 0);

                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("freq_class"), sFreqClass);
                pFacilityRadial.set_Value(pFacilityRadial.Fields.FindField("voice"), iVoiceFlag);

                return true;
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, Ex);
                return false;
            }
        }

        /// <summary>
        /// Clips the radial where it first crosses an edge of the chart polygon and writes the kept
        /// piece back into the caller's polyline. Both geometries are projected to WGS 1984 in
        /// place before any test, so the caller sees them in that system afterwards, even when 0 is
        /// returned after the projection.
        /// </summary>
        public Int64 TrimLocator(IPolygon pPolygon, IPolyline pPolyline)
        {
            // Cuts a polyline as it passes out of the neat lines of a chart producing a locator flag.
            // Returns zero if the radial is not cut.
            try
            {
                IGeographicCoordinateSystem pSpatialRef = GeometryUtilities.SpatialReference_GetWGS1984() as IGeographicCoordinateSystem;


                pPolygon.Project(pSpatialRef);
                pPolyline.Project(pSpatialRef);

                ISegmentCollection pPolygonSegmentCollection = (ISegmentCollection)pPolygon;

                int iSegCounter;
                IPolyline pSegmentPolyline = null;
                IGeometryCollection pIntersectionPointCollection = null;
                //step 1: (loop to find our target segment) find the *single* segment that the line crosses.
                for (iSegCounter = 0; iSegCounter < pPolygonSegmentCollection.SegmentCount; iSegCounter++)
                {
                    // A failure on one edge is reported and the loop goes on. Edges are tested in
                    // segment order, and the first with any intersection point is used, so later
                    // crossings are ignored.
                    try
                    {
                        ISegment pGeometrySegment = pPolygonSegmentCollection.get_Segment(iSegCounter);
                        // Each edge is wrapped as its own polyline so it can act as a topological
                        // operator here and as the cutter later.
                        pSegmentPolyline = BuildPolyline(pGeometrySegment);

                        ITopologicalOperator pTO = (ITopologicalOperator)pSegmentPolyline;

                        IMultipoint pMultipoint = pTO.Intersect(pPolyline, esriGeometryDimension.esriGeometry0Dimension) as IMultipoint;

                        // use multipoint to test for 0 length segment errors
                        pIntersectionPointCollection = pMultipoint as IGeometryCollection;
                        if (pIntersectionPointCollection.GeometryCount > 0)
                        {
                            //found it
                            break;
                        }
                    }
                    catch (Exception Ex)
                    {
                        ExceptionHandler.HandleException(this.GetType().Namespace, Ex);
                    }

                }

                // Null means no edge was tested without error. A count of zero means the radial
                // never meets the boundary, for example when it lies wholly inside or wholly
                // outside the chart.
                if (pIntersectionPointCollection == null)
                {
                    return 0;
                }

                if (pIntersectionPointCollection.GeometryCount == 0)
                {
                    return 0;
                }
                ITopologicalOperator pTopologicalOperator = pSegmentPolyline as ITopologicalOperator;
                // Both shapes are simplified first, so Cut gets topologically simple input.
                pTopologicalOperator.Simplify();

                // pTopologicalOperator now refers to the caller's polyline object itself, and the
                // last step writes through this reference.
                pTopologicalOperator = (ITopologicalOperator)pPolyline;
                pTopologicalOperator.Simplify();

                //step 2: cut the polyline and evaluate the left and right remains
                IGeometry outsidepiece = new PolylineClass();
                IGeometry insidepiece = new PolylineClass();
                // Cut splits the radial at the edge into its two sides. Which side lies inside the
                // chart is decided by the containment test below, not by the variable names.
                pTopologicalOperator.Cut(pSegmentPolyline, out outsidepiece, out  insidepiece);

                IRelationalOperator pROP = (IRelationalOperator)pPolygon;

                // If the polygon does not fully contain the first piece, the second piece is taken
                // without a test of its own.
                if (pROP.Contains(outsidepiece))
                {
                    pPolyline = (IPolyline)outsidepiece;
                }
                else
                {
                    pPolyline = (IPolyline)insidepiece;
                }

                // snap the end of the line back for display purposes
                IPoint pCloserEnd = new PointClass();
                // Pulls the end back 0.04 units, which are degrees here because the line is in WGS
                // 1984, so a 0.5 degree piece ends up 0.46 long. The result is one straight
                // segment from the piece's start, so any bends in the piece are dropped.
                pPolyline.QueryPoint(esriSegmentExtension.esriNoExtension, (pPolyline.Length-.04), false, pCloserEnd);
                ILine pTempLine = new LineClass();
                pTempLine.PutCoords(pPolyline.FromPoint, pCloserEnd);

                // Copying the segments into the original polyline object, rather than only
                // reassigning the local variable, is what carries the clipped line back to
                // UpdateRadial.
                pPolyline = BuildPolyline((ISegment)pTempLine);
                ((ISegmentCollection)pTopologicalOperator).SetSegmentCollection((ISegmentCollection)pPolyline);

            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, Ex);
                return 0;
            }
            // Reaching here means a crossing was found and the line rewritten, so 1 marks the
            // radial as clipped.
            return 1;
        }

        /// <summary>
        /// Wraps one segment in a new single-part polyline, or returns null on failure. It serves
        /// both for radial lines and for each polygon edge in TrimLocator.
        /// </summary>
        public IPolyline BuildPolyline(ISegment pSegment)
        {
            try
            {
                ISegmentCollection pSC = new PathClass();

                // Type.Missing for both position arguments appends the segment to the end of the
                // empty path.
                object oBefore = Type.Missing;
                object oAfter = Type.Missing;
                pSC.AddSegment(pSegment, ref oBefore, ref oAfter);
                IGeometry pGeom = (IGeometry)pSC;
                IGeometryCollection pGC = new PolylineClass();
                pGC.AddGeometries(1, ref pGeom);

                return (IPolyline)pGC;
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, Ex);
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Cutback length read by CreateRadialLineGeometry, in the line's coordinate units. It
        /// starts at 0, which means no trimming, and RadialCutbackLength clamps anything set
        /// through it to 0 or more.
        /// </summary>
        public double m_dFFRCutbackLength;
    }

}
