/*
 * Builds a polyline through a set of points by a nearest-neighbour walk from a start point to an
 * end point. Callers add points into a stored multipoint, set the spatial reference and then call
 * one of the two create methods. Both create methods add the end point to the stored set and
 * simplify it. At each step the current point is removed and the nearest remaining point is
 * joined, until the end point is reached. Errors are reported through ExceptionHandler and give a
 * null result.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Properties;


namespace ESRI.Production.Nautical.Commands
{
    [ComVisible(false)]
    [Guid("680ADE47-2992-4a95-AF01-323D28ADBE06")]
    public class PolylinePoints
    {
        public PolylinePoints()
        {
            // A MultipointClass is used so the same object serves as a point collection, a
            // multipoint and a topological operator.
            m_ipPolylinePoints = new MultipointClass();
        }

        public void AddPoints(IPointCollection ipAddPoints)
        {
            // Appends to the stored set; repeated calls accumulate points.
            m_ipPolylinePoints.AddPointCollection(ipAddPoints);
        }

        public IPointCollection PolylinePointCollection
        {
            get { return m_ipPolylinePoints; }
        }

        public ISpatialReference SpatialReference
        {
            get { return m_ipSpatialReference; }
            set { m_ipSpatialReference = value; }
        }

        public IPolyline CreatePolylineBetweenPoints(IPoint ipStartPoint, IPoint ipEndPoint)
        {
            try
            {
                object omissing = Type.Missing;

                // The end point is added to the stored set so the walk can reach it. Each create
                // call adds it again.
                m_ipPolylinePoints.AddPoint(ipEndPoint, ref omissing, ref omissing);
                IMultipoint ipMultipoint = m_ipPolylinePoints as IMultipoint;
                ipMultipoint.SpatialReference = m_ipSpatialReference;

                ITopologicalOperator ipTopologicalOp = ipMultipoint as ITopologicalOperator;
                // Simplify also removes duplicate coincident points from the multipoint.
                ipTopologicalOp.Simplify();
                ipMultipoint = ipTopologicalOp as IMultipoint;

                ESRI.ArcGIS.Geometry.ISegment ipSegment = new ESRI.ArcGIS.Geometry.LineClass();
                ipSegment.SpatialReference = m_ipSpatialReference;

                IPoint ipToPoint, ipFromPoint = ipStartPoint;
                ipSegment.FromPoint = ipStartPoint;

                // Find closest point and use it to create the line segment
                ipToPoint = new PointClass();
                ipToPoint.SpatialReference = m_ipSpatialReference;

                //determine the neareast point to the start point

                ipToPoint = (RemovePoint(ipMultipoint, ipFromPoint) as IProximityOperator).ReturnNearestPoint(ipFromPoint, esriSegmentExtension.esriNoExtension);
                // The first segment runs from the start point to its nearest remaining point, e.g.
                // start (0,0) with points (1,0), (2,0) and end (3,0) gives (0,0)→(1,0).
                ipSegment.ToPoint = ipToPoint;

                // Create Polyline
                ISegmentCollection ipPolyline = new PolylineClass();
                ipPolyline.AddSegment(ipSegment, ref omissing, ref omissing);

                // Keep searching until the last point is connected to the polyline
                IRelationalOperator ipRelationalOp = ipEndPoint as IRelationalOperator;
                // Uses spatial equality, not object identity, so the loop ends when a segment
                // lands on the end point's coordinates.
                while (!ipRelationalOp.Equals(ipSegment.ToPoint))
                {
                    // Create new segment setting the FromPoint to the previous line segments ToPoint
                    ipSegment = new ESRI.ArcGIS.Geometry.LineClass();
                    ipSegment.SpatialReference = m_ipSpatialReference;

                    // Removes the point just reached so the walk never returns to it; the
                    // remaining set shrinks by one each step.
                    IProximityOperator ipProximityOperator = RemovePoint(ipMultipoint, ipToPoint) as IProximityOperator;
                    ipFromPoint = ipToPoint;
                    ipSegment.FromPoint = ipFromPoint;

                    ipToPoint = ipProximityOperator.ReturnNearestPoint(ipFromPoint, esriSegmentExtension.esriNoExtension);
                    ipSegment.ToPoint = ipToPoint;

                    ipPolyline.AddSegment(ipSegment, ref omissing, ref omissing);
                    // Keeps the reduced set for the next search.
                    ipMultipoint = ipProximityOperator as IMultipoint;
                }

                return ipPolyline as IPolyline;
            }
            catch (Exception ex)
            {
                // Any failure yields null, so callers must check the result.
                ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
                return null;
            }
        }

        public IPolyline CreatePolyline(IPoint ipStartPoint, IPoint ipEndPoint)
        {
            try
            {
                object omissing = Type.Missing;

                m_ipPolylinePoints.AddPoint(ipEndPoint, ref omissing, ref omissing);
                IMultipoint ipMultipoint = m_ipPolylinePoints as IMultipoint;
                ipMultipoint.SpatialReference = m_ipSpatialReference;

                ITopologicalOperator ipTopologicalOp = (ITopologicalOperator)ipMultipoint as ITopologicalOperator;
                ipTopologicalOp.Simplify();
                ipMultipoint = ipTopologicalOp as IMultipoint;
                // The simplified set replaces the stored one, so duplicate points are dropped for
                // later calls too.
                m_ipPolylinePoints = ipMultipoint as IPointCollection;

                // Fewer than three distinct points, for example only one added point plus the end
                // point, returns null without building a line.
                if (3 > m_ipPolylinePoints.PointCount)
                {
                    return null;
                }

                ISegmentCollection ipPolyline = new PolylineClass();

                IPoint ipToPoint, ipFromPoint = ipStartPoint;

                // Find closest point to start
                ipToPoint = new PointClass();
                ipToPoint.SpatialReference = m_ipSpatialReference;

                // Finds the point nearest to the start point; no segment is drawn from the start
                // point itself.
                ipToPoint = (RemovePoint(ipMultipoint, ipFromPoint) as IProximityOperator).ReturnNearestPoint(ipFromPoint, esriSegmentExtension.esriNoExtension);

                // Remove from start to first point
                ipFromPoint = ipToPoint;
                // The walk begins at that nearest point, which is removed so it is not chosen
                // again.
                IProximityOperator ipProximityOperator = RemovePoint(ipMultipoint, ipFromPoint) as IProximityOperator;
                ipMultipoint = ipProximityOperator as IMultipoint;

                // Find from start or first point to the next nearest all the way to the end
                ipToPoint = ipProximityOperator.ReturnNearestPoint(ipFromPoint, esriSegmentExtension.esriNoExtension);

                // Keep searching until the last point is connected to the polyline
                IRelationalOperator ipRelationalOp = ipEndPoint as IRelationalOperator;
                // The loop stops as soon as the next nearest point is the end point. For start
                // (0,0), points (1,0), (2,0), (3,0) and end (4,0), the segments are (1,0)→(2,0)
                // and (2,0)→(3,0).
                while (!ipRelationalOp.Equals(ipToPoint))
                {
                    // Create new segment setting the FromPoint to the previous line segments ToPoint
                    ESRI.ArcGIS.Geometry.ISegment ipSegment = new ESRI.ArcGIS.Geometry.LineClass();
                    ipSegment.SpatialReference = m_ipSpatialReference;

                    ipSegment.FromPoint = ipFromPoint;
                    ipSegment.ToPoint = ipToPoint;

                    // Add to polyline
                    ipPolyline.AddSegment(ipSegment, ref omissing, ref omissing);

                    // Get ready for next line segment
                    ipFromPoint = ipToPoint;
                    // Removes the new from-point and searches the reduced set for the next nearest
                    // point.
                    ipProximityOperator = RemovePoint(ipMultipoint, ipFromPoint) as IProximityOperator;
                    ipToPoint = ipProximityOperator.ReturnNearestPoint(ipFromPoint, esriSegmentExtension.esriNoExtension);
                    ipMultipoint = ipProximityOperator as IMultipoint;
                }

                return ipPolyline as IPolyline;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
                return null;
            }
        }

        #region private methods

        /// <summary>
        /// Returns the multipoint minus every point equal to the given one, using a topological
        /// difference with a one-point multipoint.
        /// </summary>
        private IMultipoint RemovePoint(IMultipoint ipMultipoint, IPoint ipPoint)
        {
            ITopologicalOperator ipTopologicalOp = ipMultipoint as ITopologicalOperator;
            object omissing = Type.Missing;

            try
            {
                IMultipoint ipRemoveMultiPoint = new MultipointClass();
                IPointCollection ipPointCollection = new MultipointClass();
                ipPointCollection.AddPoint(ipPoint, ref omissing, ref omissing);
                
                return ipTopologicalOp.Difference(ipPointCollection as IMultipoint) as IPointCollection as IMultipoint;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
                return null;
            }
        }
        #endregion
     
        #region private members
        /// <summary>
        /// Holds the added points plus the end points, as used by the create methods.
        /// </summary>
        private IPointCollection m_ipPolylinePoints;
        /// <summary>
        /// Applied to the multipoint and each new segment so their coordinates are compared in one
        /// reference.
        /// </summary>
        private ISpatialReference m_ipSpatialReference;
        #endregion

    }
}
