/*
 * Builds sets of offset lines across a channel polygon, growing inward from two opposite sides
 * named 14 and 23. The constructor runs Initalize, which simplifies both sides, sets a common
 * buffer size from the spacing between the sides, and swaps the buffer operators over to extended
 * copies of the sides. CreateBufferLines then buffers each side by growing multiples of a step and
 * clips each buffer to the channel. It keeps only the buffer boundary that crosses the channel
 * interior, and stores those lines in one geometry bag per side. The bags and count are readable
 * only after CreateBufferLines has run.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands
{
	[ComVisible(false)]	
	[Guid("F09E56A6-2490-4180-93AF-6F0DA516B67D")]
	public partial class ChannelFeatureBuffers
	{
		#region Private Member Variables

		/// <summary>
		/// Polygon that every buffer is clipped against; its spatial reference is copied onto each
		/// produced geometry.
		/// </summary>
		private IGeometry m_ipChannelShape;
		private ISpatialReference m_ipSpatialReference;
		private IPolyline m_ipSide14;
		private IPolyline m_ipSide23;
		/// <summary>
		/// Rebuilt as new bags on each CreateBufferLines call, so earlier results are dropped
		/// rather than appended to.
		/// </summary>
		private IGeometryCollection m_ipSide14BufferLines;
		private IGeometryCollection m_ipSide23BufferLines;

		/// <summary>
		/// Number of loop passes that produced a line on both sides; both bags hold this many lines
		/// unless AddBufferLine failed for one.
		/// </summary>
		private int m_iBufferCount;
		/// <summary>
		/// After Initalize these point at the extended clones, not at the passed sides, unless
		/// Initalize returned early.
		/// </summary>
		private ITopologicalOperator m_ipSide14TopoOp;
		private ITopologicalOperator m_ipSide23TopoOp;
		private double m_dBufferStep14;
		private double m_dBufferStep23;
		/// <summary>
		/// Average of the two corner distances; stays 0 when either distance is not positive.
		/// </summary>
		private double m_dBufferSize;

		#endregion

		#region Constructor

		public ChannelFeatureBuffers(IGeometry ipChannelShape, IPolyline ipSide14, IPolyline ipSide23)
		{
			Initalize(ipChannelShape,ipSide14,ipSide23);
		}
		#endregion

		#region Public Methods

		public IGeometryCollection Side14BufferLines
		{
			get { return m_ipSide14BufferLines; }
		}

		public IGeometryCollection Side23BufferLines
		{
			get { return m_ipSide23BufferLines; }
		}

		public int BufferCount
		{
			get { return m_iBufferCount; }
		}

		public void CreateBufferLines(int iNumDivisions, int iDivision, int iResolution)
		{
			try
			{	
				ITopologicalOperator channelTopoOp = m_ipChannelShape as ITopologicalOperator;
				IGeometry channelBoundary = channelTopoOp.Boundary;
				m_ipSide14BufferLines = new GeometryBag() as IGeometryCollection;
				m_ipSide23BufferLines = new GeometryBag() as IGeometryCollection;								

				m_iBufferCount = 0;

				// Copied to double so iDiv/iNumDiv is a real ratio; with ints, 1/4 would truncate
				// to 0.
				double iDiv = iDivision;
				double iNumDiv = iNumDivisions;
				// The two steps split one unit of m_dBufferSize/iResolution by the division ratio,
				// e.g. size 100, resolution 10, division 1 of 4 gives step14 = 10*0.25 = 2.5 and
				// step23 = 10*0.75 = 7.5.
				double iBufferStep14 = (m_dBufferSize/iResolution) * (iDiv/iNumDiv);
				double iBufferStep23 = (m_dBufferSize/iResolution) * (1 - (iDiv/iNumDiv)); 

				bool bLastBuffer = false;
				m_iBufferCount = 0;
				while (bLastBuffer==false)
				{					
					// Pass k buffers at (k+1) times the step, so side 14 lines sit at 2.5, 5, 7.5
					// and so on in the example above.
					IGeometry ipSide14BufferPoly = m_ipSide14TopoOp.Buffer((m_iBufferCount+1) * iBufferStep14);
					IGeometry ipSide23BufferPoly = m_ipSide23TopoOp.Buffer((m_iBufferCount+1) * iBufferStep23);
					ipSide14BufferPoly.SpatialReference = m_ipSpatialReference;
					ipSide23BufferPoly.SpatialReference = m_ipSpatialReference;
					// Clip the buffer to the channel, take the clipped outline, then remove the
					// parts lying on the channel boundary, leaving only the line across the
					// interior.
					IGeometry ipSide14Intersect = channelTopoOp.Intersect(ipSide14BufferPoly, esriGeometryDimension.esriGeometry2Dimension);
					IGeometry ipSide23Intersect = channelTopoOp.Intersect(ipSide23BufferPoly, esriGeometryDimension.esriGeometry2Dimension);
					ITopologicalOperator side14IntersectTopo = ipSide14Intersect as ITopologicalOperator;
					ITopologicalOperator side23IntersectTopo = ipSide23Intersect as ITopologicalOperator;
					IGeometry ipSide14BoundaryIntersect = side14IntersectTopo.Boundary;
					IGeometry ipSide23BoundaryIntersect = side23IntersectTopo.Boundary;
					ITopologicalOperator side14BoundaryIntersectTopo = ipSide14BoundaryIntersect as ITopologicalOperator;
					ITopologicalOperator side23BoundaryIntersectTopo = ipSide23BoundaryIntersect as ITopologicalOperator;
					IGeometry ipSide14Lines = side14BoundaryIntersectTopo.Difference(channelBoundary);
					IGeometry ipSide23Lines = side23BoundaryIntersectTopo.Difference(channelBoundary);
					
					// The loop ends as soon as either side yields nothing, so both sides stop at
					// the same count even if one could go further.
					if (ipSide14Lines.IsEmpty || ipSide23Lines.IsEmpty)
					{
						bLastBuffer = true;
					}
					else
					{
						ipSide14Lines.SpatialReference = m_ipSpatialReference;
						ipSide23Lines.SpatialReference = m_ipSpatialReference;
						AddBufferLine(ipSide14Lines, 14);
						AddBufferLine(ipSide23Lines, 23);
						m_iBufferCount++;
					}
				}
			}
			catch (Exception ex)
			{
				// An exception ends the loop; lines already added stay in the bags and the count
				// keeps its last value.
				ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
			}

		}
		#endregion

		#region Private Methods

		private void Initalize(IGeometry ipChannelShape, IPolyline ipSide14, IPolyline ipSide23)
		{

			m_ipChannelShape = ipChannelShape;
			m_ipSpatialReference = m_ipChannelShape.SpatialReference;
			
			m_ipSide14 = ipSide14;
			m_ipSide23 = ipSide23;

			m_ipSide14TopoOp = m_ipSide14 as ITopologicalOperator;
			m_ipSide23TopoOp = m_ipSide23 as ITopologicalOperator;

			// Simplify works on the passed polylines themselves before their end points are read.
			m_ipSide14TopoOp.Simplify();
			m_ipSide23TopoOp.Simplify();

			IPoint ipSide14From = m_ipSide14.FromPoint;
			IPoint ipSide23From = m_ipSide23.FromPoint;
			IPoint ipSide23To = m_ipSide23.ToPoint;
			IPoint ipSide14To = m_ipSide14.ToPoint;

			// Each side is measured from the start point of the opposite side, giving two
			// estimates of the channel width.
			double dSide14StartCorner = CalculateBufferSize(ipSide23From, m_ipSide14);
			double dSide23StartCorner = CalculateBufferSize(ipSide14From, m_ipSide23);

			//Side14 is opposite of Side 23.  Therefore we want to use the same buffer size
			//we get the average to satisfy
			if (dSide14StartCorner <= 0 || dSide23StartCorner <= 0)
				return;

			m_dBufferSize = (dSide14StartCorner + dSide23StartCorner)/2;
			// Cloned so the extension works on copies while m_ipSide14 and m_ipSide23 keep the
			// simplified originals.
			IClone ipClonableSide14 = m_ipSide14 as IClone;
			IClone ipClonableSide23 = m_ipSide23 as IClone;
			// Clone the lines 

			IPolyline ipSide14Clone = ipClonableSide14.Clone() as IPolyline;
			IPolyline ipSide23Clone = ipClonableSide23.Clone() as IPolyline;

            // Extend the lines
			IPolyline ipExtendedSide14 = ExtendPolyline(ipSide14Clone, m_dBufferSize);
            IPolyline ipExtendedSide23 = ExtendPolyline(ipSide23Clone, m_dBufferSize);

            m_ipSide14TopoOp = ipExtendedSide14 as ITopologicalOperator;
            m_ipSide23TopoOp = ipExtendedSide23 as ITopologicalOperator;
		}

		/// <summary>
		/// Cleans one clipped line and adds it to the bag chosen by iSide: 14 goes to side 14, any
		/// other value to side 23.
		/// </summary>
		private void AddBufferLine(IGeometry ipBufferLine, int iSide)
		{

			object missingType = Type.Missing;
			try
			{
				ITopologicalOperator topo = ipBufferLine as ITopologicalOperator;
				topo.Simplify();

				ISegmentCollection segments = ipBufferLine as ISegmentCollection;
				bool segRemoved = false;
				// Closed segments are removed in place; the index advances only when nothing was
				// removed, because removal shifts the next segment into slot i.
				for (int i = 0; i < segments.SegmentCount;)
				{
					if (segments.get_Segment(i).IsClosed == true)
					{
						segments.RemoveSegments(i, 1, false);
						segRemoved = true;
					}
					else
					{
						//only increment if we didn't remove segment otherwise
						//we will skip one
						i++;
					}
				}
				
				IPolyline ip = segments as IPolyline;
				
				// Simplify again only when removal may have left the path structure changed.
				if (segRemoved)
				{
					ITopologicalOperator toposeg = ip as ITopologicalOperator;
					toposeg.Simplify();
				}

				IGeometry cloneLine = ip as IGeometry;
				cloneLine.SpatialReference = m_ipSpatialReference;

				if (iSide == 14)
				{
					m_ipSide14BufferLines.AddGeometry(cloneLine, ref missingType, ref missingType);					
				}
				else
				{
					m_ipSide23BufferLines.AddGeometry(cloneLine, ref missingType, ref missingType);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
			}
		}

		/// <summary>
		/// Refines a distance from a point to a polyline by rebuffering until the point touches the
		/// buffer outline.
		/// </summary>
		private double CalculateBufferSize(IPoint ipPoint, IPolyline ipPolyline)
		{
			IRelationalOperator ipRelateOp = ipPoint as IRelationalOperator;
			IProximityOperator ipProxOp = ipPoint as IProximityOperator;
			double dDist = ipProxOp.ReturnDistance(ipPolyline);
			ITopologicalOperator ip = ipPolyline as ITopologicalOperator;
            IPolygon ipBufferPoly = ip.Buffer(dDist) as IPolygon;
			ipBufferPoly.SpatialReference = m_ipSpatialReference;
			bool bErr = false;
			try
			{
				// Each pass moves the distance by the gap between point and buffer: shrinking when
				// the point lies within it, growing otherwise.
				while (ipRelateOp.Touches(ipBufferPoly) == false && bErr==false)
				{
					double dModDist = ipProxOp.ReturnDistance(ipBufferPoly);
					// A zero gap stops the loop and the current distance is returned as is.
					if (dModDist == 0)
					{
						bErr = true;
					}
					else if (ipRelateOp.Within(ipBufferPoly) == true)
					{
						dDist = dDist - dModDist;
					}
					else
					{
						dDist = dDist + dModDist;
					}
					ipBufferPoly = ip.Buffer(dDist) as IPolygon;
					ipBufferPoly.SpatialReference = m_ipSpatialReference;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
			}
			// Also reached after an exception, returning the last distance tried.
			return dDist;
		}
		#endregion
	}
}
