/*
 * Finds candidate corner vertices on a channel polygon's exterior ring, tracks up to four corners
 * a caller places among them, and cuts the polygon into equal strips between those corners. The
 * constructor finds candidates by testing the turn angle at each vertex, widening the tolerance
 * until at least four are found; CloserPoint, SetAnchor and SetSelected then let a caller pick
 * among them. Placed corners are kept twice: m_ipSelectedCorner in pick order with the anchor at
 * index 0, and m_ipOrderedCorner in the order ReorderList meets them walking the ring from that
 * anchor, which is the order GetRingSide and the split methods rely on. CreateSplitPoly3 and
 * CreateSplitPoly4 both need four ordered corners and build iNumDivisions - 1 cutting lines
 * running from side 1-2 to side 3-4. They cut the shape piece by piece into the caller's geometry
 * collection and return an empty string on success or a resource message on failure.
 */
using System;
using System.Collections;
using Geometry = ESRI.ArcGIS.Geometry;
using VB = Microsoft.VisualBasic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Engine;
using dispESRI = ESRI.ArcGIS.Display;
using engESRI = ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands
{
	/// <summary>
	/// Holds one channel feature together with its map, the candidate corners found on its boundary
	/// and the corners placed on it; every CornerPoint created here is given the map, and
	/// ReorderList refreshes the map's active view after each change.
	/// </summary>
	[ComVisible(false)]
	[GuidAttribute("2ADD4867-05BE-490a-A6B2-D28E59432812")]
	public class ChannelFeature
	{
		#region Private Enums

		/// <summary>
		/// Indexes into the two four-slot corner arrays; NUM_CORNERS (4) sizes them and caps how
		/// many corners can be placed.
		/// </summary>
		private enum CornerNum
		{
			CORNER1 = 0,
			CORNER2,
			CORNER3,
			CORNER4,
			NUM_CORNERS
		}

		/// <summary>
		/// Selects which side GetClosestVertex walks: SIDE23 runs from m_ipOrderedCorner[1] to
		/// m_ipOrderedCorner[2], and every other value from m_ipOrderedCorner[3] to
		/// m_ipOrderedCorner[0].
		/// </summary>
		private enum FeatureSide
		{
			SIDE12 = 0,
			SIDE23,
			SIDE34,
			SIDE41,
			NUM_SIDES
		}

		#endregion

		#region Private Variables

		private IMap m_ipMap;
		private IActiveView m_ipActiveView;
		private IFeature m_ipFeature;
		/// <summary>
		/// Shape as read from the feature; candidate detection, ReorderList, GetNumSegments and the
		/// final cuts all work on its first exterior ring.
		/// </summary>
		private Geometry.IGeometry m_ipChannelShape;
		/// <summary>
		/// Separate shape copy that CreateSimplifiedPolygon simplifies in place, so
		/// m_ipChannelShape keeps its original vertices.
		/// </summary>
		private Geometry.IGeometry m_ipChannelShapeCopy;
		/// <summary>
		/// Every line, point and polygon built in this class is given this reference so relational
		/// and topological operations work in one coordinate system.
		/// </summary>
		private Geometry.ISpatialReference m_ipSpatialReference;
		/// <summary>
		/// Simplified form of the shape copy; GetRingSide and GetSymetricalGeometry walk its first
		/// exterior ring, so corner coordinates have to match vertices on it exactly.
		/// </summary>
		private Geometry.IPolygon4 m_ipSimplifiedPoly;

		/// <summary>
		/// Candidate corners as CornerPoint objects, appended in the order their vertices occur
		/// along the exterior ring; empty when no tolerance up to 40 produced four candidates.
		/// </summary>
		private System.Collections.ArrayList m_pPotentialCornerPtList;
		/// <summary>
		/// Placed corners in pick order, rotated by SetAnchor so index 0 is the anchor from which
		/// ReorderList starts walking; ReorderList reads the first m_iNumPointsPlaced slots.
		/// </summary>
		private CornerPoint[] m_ipSelectedCorner;
		/// <summary>
		/// The placed corners sorted by where they occur walking the exterior ring forward from the
		/// anchor; CornerNum values index this array in GetRingSide, GetLength and the split
		/// methods.
		/// </summary>
		private CornerPoint[] m_ipOrderedCorner;
		/// <summary>
		/// Number of filled slots in m_ipSelectedCorner, from 0 to 4; each new corner raises it
		/// until it reaches 4, and disabling the object resets it to 0.
		/// </summary>
		private int m_iNumPointsPlaced;
		/// <summary>
		/// Slot of the most recently written corner, -1 when none; the next new corner goes to this
		/// value plus one, wrapping from 4 back to 0.
		/// </summary>
		private int m_iLastCornerPlacedIndex;

		private bool m_bEnabled;

		#endregion

		#region Constructor, Destructor

		/// <summary>
		/// Captures the feature's shape and spatial reference, builds the simplified polygon, and
		/// fills both corner arrays with four placeholder CornerPoint objects so later code can
		/// index all four slots before any corner is placed; then it searches for candidate
		/// corners.
		/// </summary>
		public ChannelFeature(IFeature feature, IMap map)
		{
			m_ipMap = map;
			m_ipActiveView = map as IActiveView;
			m_ipFeature = feature;
			m_ipChannelShape = feature.Shape;
			m_ipChannelShapeCopy = feature.ShapeCopy;
			m_ipSpatialReference = feature.Shape.SpatialReference;

			CreateSimplifiedPolygon();

			m_bEnabled = true;
			m_iNumPointsPlaced = 0;
			m_iLastCornerPlacedIndex = -1;

			m_ipSelectedCorner = new CornerPoint[(int)CornerNum.NUM_CORNERS];
			m_ipOrderedCorner = new CornerPoint[(int)CornerNum.NUM_CORNERS];
			for (int i = 0; i < (int)CornerNum.NUM_CORNERS; i++)
			{
				m_ipSelectedCorner[i] = new CornerPoint(m_ipMap);
				m_ipOrderedCorner[i] = new CornerPoint(m_ipMap);
			}

			new CornerPoint(m_ipMap);

			// Retries detection with a growing tolerance i: MakesCorner accepts a vertex whose
			// angle lies below 135 + i or above 225 - i degrees, so i = 0 keeps vertices that turn
			// more than 45 degrees and i = 40 keeps those turning more than 5. A failed pass
			// disables and clears its candidates so passes never pile up; if pass 40 still finds
			// fewer than four, the list ends empty.
			m_pPotentialCornerPtList = new System.Collections.ArrayList(4);
			for (int i = 0; i <= 40; i++)
			{
				CreatePotentialCorners(i);
				if (m_pPotentialCornerPtList.Count >= 4)
					break;

				//If less than 4 were found, disable all points and start the process over again
				//with a bigger angle change boundary
				for (int j = 0; j < m_pPotentialCornerPtList.Count; j++)
				{
					(m_pPotentialCornerPtList[j] as CornerPoint).Enabled = false;
				}
				m_pPotentialCornerPtList.Clear();
			}
		}

		#endregion

		#region Public Properties/Functions

		public bool Enabled
		{
			get
			{
				return m_bEnabled;
			}
			// Disabling resets the placed count and the last slot and disables every corner marker
			// through ClearElements; enabling again just sets the flag and restores nothing.
			set
			{
				m_bEnabled = value;
				if (!m_bEnabled)
				{
					m_iNumPointsPlaced = 0;
					m_iLastCornerPlacedIndex = -1;
					ClearElements();
				}
			}
		}

		/// <summary>
		/// distance is both input and output: pass the largest distance worth accepting, and it
		/// comes back as the distance to the nearest enabled candidate closer than that. Returns
		/// null, leaving distance unchanged, when no enabled candidate is strictly closer; on an
		/// exception the error is reported and the best match found so far is returned.
		/// </summary>
		public CornerPoint CloserPoint(ESRI.ArcGIS.Geometry.IPoint ipSelPoint, ref double distance)
		{
			CornerPoint pCloseCorner = null;
			try
			{
				for (int i = 0; i < m_pPotentialCornerPtList.Count; i++)
				{
					CornerPoint pCorner = m_pPotentialCornerPtList[i] as CornerPoint;
					if (pCorner.Enabled)
					{
						double dTemp = pCorner.GetDistance(ipSelPoint);
						if (dTemp < distance)		//if distance is smaller than current smallest
						{
							distance = dTemp;
							pCloseCorner = pCorner; //save as the closest
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
			}

			return pCloseCorner;
		}

		/// <summary>
		/// True once any corner has been placed, whether or not ReorderList managed to order it.
		/// </summary>
		public bool GetSelected()
		{
			bool bSelected = false;
			if (m_iNumPointsPlaced > 0)
			{
				bSelected = true;
			}

			return bSelected;
		}

		public int NumPointsPlaced
		{
			get
			{
				// Counts ordered corners still marked selected among the first m_iNumPointsPlaced
				// slots. ReorderList deselects slots 1 onward and reselects the corners it meets
				// on its ring walk, so this can be lower than m_iNumPointsPlaced when a placed
				// corner is not reached on that walk.
				int iNum = 0;

				//refine the count to those actually placed
				for (int i = 0; i < m_iNumPointsPlaced; i++)
				{
					if (m_ipOrderedCorner[i].GetSelected())
						iNum++;
				}

				return iNum;
			}
		}

		public IFeature Feature
		{
			get
			{
				return m_ipFeature;
			}
			set
			{
				m_ipFeature = value;
				CreateSimplifiedPolygon();
			}
		}

		public int PotentialCornerCount()
		{
			return m_pPotentialCornerPtList.Count;
		}

		/// <summary>
		/// Returns null when index is at or past the end of the candidate list; otherwise the entry
		/// is returned cast to IPoint.
		/// </summary>
		public ESRI.ArcGIS.Geometry.IPoint GetPotentialCorner(int index)
		{
			ESRI.ArcGIS.Geometry.IPoint loc = null;

			if (m_pPotentialCornerPtList.Count > index)
				loc = m_pPotentialCornerPtList[index] as ESRI.ArcGIS.Geometry.IPoint;

			return loc;
		}

		/// <summary>
		/// Makes pCorner the anchor at m_ipSelectedCorner[0] and reorders. Corners are matched by
		/// comparing Point with ==, which on interface types is reference equality, so pCorner has
		/// to carry the same point object as a placed or candidate corner; equal coordinates alone
		/// do not match.
		/// </summary>
		public void SetAnchor(CornerPoint pCorner)
		{
			try
			{
				CornerPoint pTempCorner;
				CornerPoint[] pSortedCorner = new CornerPoint[(int)CornerNum.NUM_CORNERS];
				int i, j, iTempIdx;

				// Next free slot: one past the last written slot, wrapping to 0 after slot 3.
				int iCurLastindex = m_iLastCornerPlacedIndex + 1;
				bool bReplaceOnly = false;
				if (iCurLastindex >= (int)CornerNum.NUM_CORNERS)
				{
					iCurLastindex = 0;
				}

				// If pCorner is already placed, the placed corners are rotated so it comes first;
				// at index 0 it is already the anchor and the method returns with nothing changed.
				// Example: placed [A, B, C] with pCorner as C at index 2 gives [C, A, B].
				for (i = 0; i < m_iNumPointsPlaced; i++)
				{
					if (m_ipSelectedCorner[i].Point == pCorner.Point)
					{
						bReplaceOnly = true;

						if (i == 0)
						{
							return;
						}

						iTempIdx = i;
						//sort the points so that the new corner is first
						for (j = 0; j < m_iNumPointsPlaced; j++)
						{
							pSortedCorner[j] = m_ipSelectedCorner[iTempIdx];
							iTempIdx++;
							if (iTempIdx >= m_iNumPointsPlaced)
							{
								iTempIdx = 0;
							}
						}

						for (j = 0; j < m_iNumPointsPlaced; j++)
						{
							m_ipSelectedCorner[j] = pSortedCorner[j];
						}

						ReorderList();
					}
				}

				//if an existing corner wasn't selected, check all potential corners
				if (!bReplaceOnly)
				{
					for (i = 0; i < m_pPotentialCornerPtList.Count; i++)
					{
						pTempCorner = m_pPotentialCornerPtList[i] as CornerPoint;
						if (pCorner.Point == pTempCorner.Point)
						{
							if (m_iNumPointsPlaced < (int)CornerNum.NUM_CORNERS)
							{
								m_iNumPointsPlaced++;
								m_iLastCornerPlacedIndex = iCurLastindex;
							}
							else
							{
								m_ipSelectedCorner[0].SetSelected(false, 0);
							}

							m_ipSelectedCorner[iCurLastindex] = pTempCorner;

							// Rotates so the slot just written becomes index 0. Example: placed
							// [A, B] with last slot 1; new corner C goes into slot 2, the count
							// becomes 3, and the rotation gives [C, A, B].
							iTempIdx = iCurLastindex;
							//sort the points so that the new corner is first
							for (j = 0; j < m_iNumPointsPlaced; j++)
							{
								pSortedCorner[j] = new CornerPoint(m_ipMap);
							}

							for (j = 0; j < m_iNumPointsPlaced; j++)
							{
								pSortedCorner[j] = m_ipSelectedCorner[iTempIdx];
								iTempIdx++;
								if (iTempIdx >= m_iNumPointsPlaced)
								{
									iTempIdx = 0;
								}
							}

							for (j = 0; j < m_iNumPointsPlaced; j++)
							{
								m_ipSelectedCorner[j] = pSortedCorner[j];
							}

							ReorderList();
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
			}
		}

		/// <summary>
		/// Adds pCorner in the next slot without making it the anchor, then reorders; matching uses
		/// point references as in SetAnchor. Once four corners are placed, writes go round the
		/// slots in turn, so after slot 3 the next write lands in slot 0 and replaces the anchor.
		/// </summary>
		public void SetSelected(CornerPoint pCorner)
		{
			try
			{
				CornerPoint pTempCorner;

				int iCurLastindex = m_iLastCornerPlacedIndex + 1;
				if (iCurLastindex >= (int)CornerNum.NUM_CORNERS)
				{
					iCurLastindex = 0;
				}

				// A corner already sitting in a slot other than the next one is taken out of that
				// slot, which gets a fresh placeholder at (0, 0), so the corner ends up in the
				// next slot; picking the anchor itself returns with nothing changed.
				for (int i = 0; i < m_iNumPointsPlaced; i++)
				{
					if (m_ipSelectedCorner[i].Point == pCorner.Point && i != iCurLastindex)
					{
						if (i == 0)
						{
							return;
						}

						m_ipSelectedCorner[i].SetSelected(false, 0);
						m_ipSelectedCorner[i] = new CornerPoint(m_ipMap);
						m_ipSelectedCorner[i].Point.X = 0;
						m_ipSelectedCorner[i].Point.Y = 0;
					}
				}

				for (int i = 0; i < m_pPotentialCornerPtList.Count; i++)
				{
					pTempCorner = m_pPotentialCornerPtList[i] as CornerPoint;
					if (pCorner.Point == pTempCorner.Point)
					{
						// With four placed, the corner now in the target slot is deselected before
						// it is overwritten.
						if (m_iNumPointsPlaced < (int)CornerNum.NUM_CORNERS)
						{
							m_iNumPointsPlaced++;
						}
						else
						{
							m_ipSelectedCorner[iCurLastindex].SetSelected(false, 0);
						}

						m_ipSelectedCorner[iCurLastindex] = pTempCorner;
						m_iLastCornerPlacedIndex = iCurLastindex;

						ReorderList();
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
			}
		}

		/// <summary>
		/// Cuts the channel into iNumDivisions strips with lines whose points sit at equal
		/// fractions of the way from side 1-4 to side 2-3. With iNumDivisions of 1 no cut is made
		/// and nothing is added; values below 1 fail when the arrays are sized and return the
		/// exception message.
		/// </summary>
		public string CreateSplitPoly3(ref ESRI.ArcGIS.Geometry.IGeometryCollection ipCreatedPolyCollection, int iNumDivisions)
		{
			try
			{
				int i, j;

				ESRI.ArcGIS.Geometry.IRing pSimpExtGeometry;
				ESRI.ArcGIS.Geometry.IRing pExtGeometry;

				m_ipSimplifiedPoly.QueryExteriorRingsEx(1, out pSimpExtGeometry);
				(m_ipChannelShape as ESRI.ArcGIS.Geometry.IPolygon4).QueryExteriorRingsEx(1, out pExtGeometry);

				int iNumPoints = NumPointsPlaced;

				// Uses the ordered count rather than m_iNumPointsPlaced because GetRingSide reads
				// m_ipOrderedCorner.
				if (iNumPoints != 4)
				{
					return Properties.Resources.DivideChannelToolERROR_MustSelect4Corners;
				}

				//Retrieve the channel sides
				ESRI.ArcGIS.Geometry.IPolyline pSpecialRingSide = GetRingSide(CornerNum.CORNER1, CornerNum.CORNER4);
				ESRI.ArcGIS.Geometry.IPolyline pSpecialRingSide2 = GetRingSide(CornerNum.CORNER2, CornerNum.CORNER3);
				ESRI.ArcGIS.Geometry.ISegmentCollection pSegColl1 = pSpecialRingSide as ESRI.ArcGIS.Geometry.ISegmentCollection;
				ESRI.ArcGIS.Geometry.ISegmentCollection pSegColl2 = pSpecialRingSide2 as ESRI.ArcGIS.Geometry.ISegmentCollection;

				ESRI.ArcGIS.Geometry.IPolyline pStaticSpecialRingSide2 = GetRingSide(CornerNum.CORNER2, CornerNum.CORNER3);
				ESRI.ArcGIS.Geometry.IPolyline pStaticSpecialRingSide1 = GetRingSide(CornerNum.CORNER1, CornerNum.CORNER4);
				ESRI.ArcGIS.Geometry.ISegmentCollection pStaticSegColl1 = pStaticSpecialRingSide2 as ESRI.ArcGIS.Geometry.ISegmentCollection;
				ESRI.ArcGIS.Geometry.ISegmentCollection pStaticSegColl2 = pStaticSpecialRingSide1 as ESRI.ArcGIS.Geometry.ISegmentCollection;

				// Side 1-2 runs from corner 1 to corner 2 and side 3-4 from corner 4 to corner 3,
				// so the ith step on each lies at the same fraction across the channel.
				ESRI.ArcGIS.Geometry.IPolyline pChannelSide12 = GetRingSide(CornerNum.CORNER1, CornerNum.CORNER2);
				ESRI.ArcGIS.Geometry.IPolyline pChannelSide34 = GetRingSide(CornerNum.CORNER4, CornerNum.CORNER3);

				// Slot i collects the points of cutting line i, iNumDivisions - 1 lines in all.
				ESRI.ArcGIS.Geometry.ISegmentCollection[] pSegCollection = new ESRI.ArcGIS.Geometry.ISegmentCollection[iNumDivisions - 1];
				ESRI.ArcGIS.Geometry.IPointCollection[] pPointCollection = new ESRI.ArcGIS.Geometry.IPointCollection[iNumDivisions - 1];

				ESRI.ArcGIS.Geometry.IPoint ipEndPoint1 = null, ipNewPoint1 = null, ipNewPoint2 = null;
				double dSegLength;

				int iSegmentIndex1 = 0, iSegmentIndex2 = 0;
				double dDistanceAlongCurve1 = 0, dDistanceFromCurve1 = 0,
					dDistanceAlongCurve2 = 0, dDistanceFromCurve2 = 0;

				bool bRightSide = false, bIsVertex1 = false, bIsVertex2 = false;

				int iPart1Cut = 0, iPart2Cut = 0;

				// Type.Missing for the before and after arguments of AddPoint and AddSegment
				// appends at the end of the collection.
				object missing = Type.Missing;

				//Placed the collection of points to split the side of the feature into equal segments
				//Points will get successively added into the multipoint collection so as not to mess
				//up the ordering of the points
				if (iNumPoints >= 4)
				{
					dSegLength = pChannelSide12.Length / iNumDivisions;

					ipEndPoint1 = null;
					for (i = 0; i < iNumDivisions - 1; i++)
					{
						ipEndPoint1 = new Geometry.PointClass();
						pChannelSide12.QueryPoint(ESRI.ArcGIS.Geometry.esriSegmentExtension.esriNoExtension, dSegLength * (i + 1),
							false, ipEndPoint1);

						if (ipEndPoint1 != null)
						{
							pPointCollection[i] = new ESRI.ArcGIS.Geometry.MultipointClass();
							pPointCollection[i].AddPoint(ipEndPoint1, ref missing, ref missing);
						}
					}
				}
				else if (iNumPoints == 3)
				{
					//In this case we actually have only placed 3 points and that's ok
					//Since we are splitting on the same points anyway we can just
					//use any of the four corners
					for (i = 0; i < iNumDivisions - 1; i++)
					{
						pPointCollection[i] = new ESRI.ArcGIS.Geometry.MultipointClass();
						pPointCollection[i].AddPoint(m_ipOrderedCorner[0].Point, ref missing, ref missing);
					}
				}

				//Cut the channel sides at the locations of the placed points (this will help in determining
				//where split points will most appropriately go along the "sections" of the channel
				//During this process, divide up the sides into equal segment portions and assign those points
				//to the respective multipoints in the point collection array
				for (i = 0; i < (pSegColl1.SegmentCount - 1); i++)
				{
					// Gives the 2-3 copy a vertex opposite each interior vertex of side 1-4.
					// SplitAtPoint projects the vertex onto it; when its first out flag is false,
					// the projected point is inserted by hand: the first segment whose running
					// length reaches the point's distance along the curve is ended at that point,
					// and a new segment from the point to the old end is added right after it.
					pStaticSpecialRingSide2.SplitAtPoint(pSegColl1.get_Segment(i).ToPoint, true, false,
						out bIsVertex2, out iPart2Cut, out iSegmentIndex2);

					if (!bIsVertex2)
					{
						ipNewPoint2 = new Geometry.PointClass();
						pStaticSpecialRingSide2.QueryPointAndDistance(ESRI.ArcGIS.Geometry.esriSegmentExtension.esriNoExtension,
							pSegColl1.get_Segment(i).ToPoint, false, ipNewPoint2, ref dDistanceAlongCurve2,
							ref dDistanceFromCurve2, ref bRightSide);

						ESRI.ArcGIS.Geometry.ISegment ipTempSegment = new Geometry.LineClass();
						ipTempSegment.SpatialReference = m_ipSpatialReference;

						object indexhold = new object();
						double curLength = 0;
						for (j = 0; j < (pStaticSegColl1.SegmentCount - 1); j++)
						{
							curLength = curLength + pStaticSegColl1.get_Segment(j).Length;
							if (curLength >= dDistanceAlongCurve2)
							{
								indexhold = j;
								ipTempSegment.ToPoint = pStaticSegColl1.get_Segment(j).ToPoint;
								ipTempSegment.FromPoint = ipNewPoint2;
								pStaticSegColl1.get_Segment(j).ToPoint = ipNewPoint2;
								pStaticSegColl1.AddSegment(ipTempSegment, ref missing, ref indexhold);
								break;
							}
						}
					}
				}
				for (i = 0; i < (pSegColl2.SegmentCount - 1); i++)
				{
					// Same again in the other direction: side 2-3's interior vertices are
					// projected onto the 1-4 copy.
					pStaticSpecialRingSide1.SplitAtPoint(pSegColl2.get_Segment(i).ToPoint, true, false,
						out bIsVertex1, out iPart1Cut, out iSegmentIndex1);

					if (!bIsVertex1)
					{
						ipNewPoint1 = new Geometry.PointClass();
						pStaticSpecialRingSide1.QueryPointAndDistance(ESRI.ArcGIS.Geometry.esriSegmentExtension.esriNoExtension,
							pSegColl2.get_Segment(i).ToPoint, false, ipNewPoint1, ref dDistanceAlongCurve1,
							ref dDistanceFromCurve1, ref bRightSide);

						ESRI.ArcGIS.Geometry.ISegment ipTempSegment = new Geometry.LineClass();
						ipTempSegment.SpatialReference = m_ipSpatialReference;

						object indexhold = new object();
						double curLength = 0;
						for (j = 0; j < (pStaticSegColl2.SegmentCount - 1); j++)
						{
							curLength = curLength + pStaticSegColl2.get_Segment(j).Length;
							if (curLength >= dDistanceAlongCurve1)
							{
								indexhold = j;
								ipTempSegment.ToPoint = pStaticSegColl2.get_Segment(j).ToPoint;
								ipTempSegment.FromPoint = ipNewPoint1;
								pStaticSegColl2.get_Segment(j).ToPoint = ipNewPoint1;
								pStaticSegColl2.AddSegment(ipTempSegment, ref missing, ref indexhold);
								break;
							}
						}
					}
				}

				// From here the copies carrying the inserted vertices are read, so the kth segment
				// end on one side can be paired with the kth on the other.
				pSpecialRingSide2 = pStaticSpecialRingSide2;
				pSpecialRingSide = pStaticSpecialRingSide1; //Switch these back

				pSegColl2 = pSpecialRingSide2 as ESRI.ArcGIS.Geometry.ISegmentCollection;
				pSegColl1 = pSpecialRingSide as ESRI.ArcGIS.Geometry.ISegmentCollection;

				//Find the number of loops that need to go through (max segments)
				//But only if we are expanding the point collection array (which is only if the number
				//of corner points is > 2)
				int iMaxNumSegments;
				// iMaxNumSegments takes the smaller of the two segment counts, so pairing stops
				// where the side with fewer segments runs out.
				if (pSegColl1.SegmentCount < pSegColl2.SegmentCount)
					iMaxNumSegments = pSegColl1.SegmentCount;
				else
					iMaxNumSegments = pSegColl2.SegmentCount;

				for (i = 0; i < (iMaxNumSegments - 1); i++)
				{
					ESRI.ArcGIS.Geometry.IPolyline pBoundPolyline = new Geometry.PolylineClass();
					pBoundPolyline.FromPoint = pSegColl1.get_Segment(i).ToPoint;
					pBoundPolyline.ToPoint = pSegColl2.get_Segment(i).ToPoint;

					dSegLength = pBoundPolyline.Length / iNumDivisions;

					for (j = 0; j < (iNumDivisions - 1); j++)
					{
						ipEndPoint1 = new Geometry.PointClass();
						pBoundPolyline.QueryPoint(ESRI.ArcGIS.Geometry.esriSegmentExtension.esriNoExtension, dSegLength * (j + 1), false, ipEndPoint1);
						if (ipEndPoint1 != null)
						{
							pPointCollection[j].AddPoint(ipEndPoint1, ref missing, ref missing);
						}
					}
				}

				//Now add in the points from side 34
				dSegLength = pChannelSide34.Length / iNumDivisions;
				// Last point of each cutting line is the matching equal step along side 3-4.
				ipEndPoint1 = null;
				for (i = 0; i < (iNumDivisions - 1); i++)
				{
					ipEndPoint1 = new Geometry.PointClass();
					pChannelSide34.QueryPoint(ESRI.ArcGIS.Geometry.esriSegmentExtension.esriNoExtension, dSegLength * (i + 1),
						false, ipEndPoint1);

					if (ipEndPoint1 != null)
					{
						pPointCollection[i].AddPoint(ipEndPoint1, ref missing, ref missing);
					}
				}

				//Clear out any duplicates in the point collection
				for (i = 0; i < (iNumDivisions - 1); i++)
				{
					// Removes points with exactly equal coordinates so repeated points do not
					// become zero-length segments.
					for (j = 0; j < (pPointCollection[i].PointCount - 1); j++)
					{
						ESRI.ArcGIS.Geometry.IPoint pPoint1 = pPointCollection[i].get_Point(j);
						for (int k = 0; k < (pPointCollection[i].PointCount - 1); k++)
						{
							if (j != k)
							{
								ESRI.ArcGIS.Geometry.IPoint pPoint2 = pPointCollection[i].get_Point(k);

								if (pPoint1.X == pPoint2.X && pPoint1.Y == pPoint2.Y)
								{
									pPointCollection[i].RemovePoints(k, 1);
								}
							}
						}
					}
				}

				//Construct the bounding polylines
				for (i = 0; i < (iNumDivisions - 1); i++)
				{
					// Joins each line's points in the order they were added: side 1-2, the
					// connectors, then side 3-4.
					pSegCollection[i] = new ESRI.ArcGIS.Geometry.PolylineClass();
					for (j = 0; j < pPointCollection[i].PointCount - 1; j++)
					{
						ESRI.ArcGIS.Geometry.ISegment ipTempSegment = new Geometry.LineClass();
						ipTempSegment.FromPoint = pPointCollection[i].get_Point(j);
						ipTempSegment.ToPoint = pPointCollection[i].get_Point(j + 1);
						pSegCollection[i].AddSegment(ipTempSegment, ref missing, ref missing);
					}
				}

				//Cut the shape using the bounding polylines
				ESRI.ArcGIS.Geometry.ITopologicalOperator4 pTopoOp4 =
					(m_ipChannelShape as ESRI.ArcGIS.Geometry.IPolygon4) as ESRI.ArcGIS.Geometry.ITopologicalOperator4;

				ESRI.ArcGIS.Geometry.IPolyline pPolyLine;
				for (i = 0; i < iNumDivisions - 1; i++)
				{
					pPolyLine = pSegCollection[i] as ESRI.ArcGIS.Geometry.IPolyline;

					// The cutter takes the channel's spatial reference before Simplify so
					// simplification and the cut use the channel's tolerance.
					pPolyLine.SpatialReference = m_ipSpatialReference;
					(pPolyLine as ESRI.ArcGIS.Geometry.ITopologicalOperator3).IsKnownSimple = false;
					(pPolyLine as ESRI.ArcGIS.Geometry.ITopologicalOperator3).Simplify();

					ESRI.ArcGIS.Geometry.IGeometry pNewPiece;
					ESRI.ArcGIS.Geometry.IGeometry pOldPiece = new Geometry.PolygonClass();
					pOldPiece.SpatialReference = m_ipSpatialReference;
					pNewPiece = new Geometry.PolygonClass();
					pNewPiece.SpatialReference = m_ipSpatialReference;
					pTopoOp4.Cut(pPolyLine, out pOldPiece, out pNewPiece);

					//Add this new piece into the passed feature
					ipCreatedPolyCollection.AddGeometry(pNewPiece, ref missing, ref missing);

					if (i < iNumDivisions - 2)
					{
						// Before the remainder is cut again, its first exterior ring is closed if
						// open and the remainder is simplified.
						ESRI.ArcGIS.Geometry.IRing tmpGeom = new ESRI.ArcGIS.Geometry.RingClass();
						(pOldPiece as ESRI.ArcGIS.Geometry.IPolygon4).QueryExteriorRingsEx(1, out tmpGeom);

						if (!tmpGeom.IsClosed)
							tmpGeom.Close();

						pTopoOp4 = pOldPiece as ESRI.ArcGIS.Geometry.ITopologicalOperator4;
						pTopoOp4.IsKnownSimple = false;
						pTopoOp4.Simplify();
					}
					else
					{
						// The last cut also stores its left remainder, which is the final strip.
						pOldPiece.SpatialReference = m_ipSpatialReference;
						ipCreatedPolyCollection.AddGeometry(pOldPiece, ref missing, ref missing);
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
				return Properties.Resources.DivideChannelToolERROR_ExceptionExecutingDivideChannel;
			}

			return "";
		}

		/// <summary>
		/// Divides the channel the same way as CreateSplitPoly3, but each cutting line is built
		/// from points where buffer lines made by ChannelFeatureBuffers around sides 1-4 and 2-3
		/// meet, at the given iResolution. Each line is drawn on screen as it is built and checked
		/// against the sides and against the other lines before any cut is made, so a failed check
		/// returns its message with nothing added to the collection.
		/// </summary>
		public string CreateSplitPoly4(ref ESRI.ArcGIS.Geometry.IGeometryCollection ipCreatedPolyCollection,
			int iNumDivisions, int iResolution)
		{
			try
			{
				ESRI.ArcGIS.Geometry.IRing pSimpExtGeometry;
				ESRI.ArcGIS.Geometry.IRing pExtGeometry;

				m_ipSimplifiedPoly.QueryExteriorRingsEx(1, out pSimpExtGeometry);
				(m_ipChannelShape as ESRI.ArcGIS.Geometry.IPolygon4).QueryExteriorRingsEx(1, out pExtGeometry);

				// One cut per boundary between pieces: 4 divisions need 3 cuts.
				int iNumCuts = iNumDivisions - 1;

				if (NumPointsPlaced != 4)
				{
					return Properties.Resources.DivideChannelToolERROR_MustSelect4Corners;
				}

				//Retrieve the channel sides
				ESRI.ArcGIS.Geometry.IPolyline pChnlSide14 = GetRingSide(CornerNum.CORNER1, CornerNum.CORNER4);
				ESRI.ArcGIS.Geometry.IPolyline pChnlSide23 = GetRingSide(CornerNum.CORNER2, CornerNum.CORNER3);

				ESRI.ArcGIS.Geometry.IPolyline pChnlSide12 = GetRingSide(CornerNum.CORNER1, CornerNum.CORNER2);
				ESRI.ArcGIS.Geometry.IPolyline pChnlSide34 = GetRingSide(CornerNum.CORNER4, CornerNum.CORNER3);

				// Straight two-vertex copies of sides 1-2 and 3-4 joining their end corners, so
				// equal steps are measured along the chord rather than along the side itself.
				ESRI.ArcGIS.Geometry.IPolyline pTempChnlSide12 = new Geometry.PolylineClass();
				ESRI.ArcGIS.Geometry.IPolyline pTempChnlSide34 = new Geometry.PolylineClass();
				pTempChnlSide12.SpatialReference = m_ipSpatialReference;
				pTempChnlSide34.SpatialReference = m_ipSpatialReference;
				pTempChnlSide12.FromPoint = pChnlSide12.FromPoint;
				pTempChnlSide12.ToPoint = pChnlSide12.ToPoint;
				pTempChnlSide34.FromPoint = pChnlSide34.FromPoint;
				pTempChnlSide34.ToPoint = pChnlSide34.ToPoint;

				double dTotalLength1 = pTempChnlSide12.Length;
				double dTotalLength2 = pTempChnlSide34.Length;

				ESRI.ArcGIS.Geometry.IPolyline[] pCuttingPolyline = new ESRI.ArcGIS.Geometry.IPolyline[iNumCuts];
				ESRI.ArcGIS.Geometry.IPolyline pCurLine = new ESRI.ArcGIS.Geometry.PolylineClass();
				pCurLine.SpatialReference = m_ipSpatialReference;

				double dNewPosition = 0;
				//Now place similarly spaced points along side 1-2 and 3-4
				for (int i = 0; i < iNumCuts; i++)
				{
					// After all splits, vertex i of the chord is the ith division point, measured
					// from its start. Example: a chord 100 long with 4 divisions gets vertices at
					// 25, 50 and 75, at indices 1, 2 and 3.
					dNewPosition = dTotalLength1 / iNumDivisions * (i + 1);
					pTempChnlSide12.SplitAtDistance(dNewPosition, false, false, out bool bSplitOccurred, out int iIndex, out int iSegmentIndex);
					// A failed split returns before anything is drawn or added to the collection.
					if (!bSplitOccurred)
					{
						//couldn't split.
						return Properties.Resources.DivideChannelToolERROR_FailedToSplitChannel;
					}
				}

				for (int i = 0; i < iNumCuts; i++)
				{
					dNewPosition = dTotalLength2 / iNumDivisions * (i + 1);
					pTempChnlSide34.SplitAtDistance(dNewPosition, false, false, out bool bSplitOccurred, out int iIndex, out int iSegmentIndex);
					if (!bSplitOccurred)
					{
						//couldn't split.
						return Properties.Resources.DivideChannelToolERROR_FailedToSplitChannel;
					}
				}

				//--------------------
				//Generate line points between side 14 and 23 so that parallel straight lines can be drawn between
				//the ends of the lines generated using side 14 and side 23

				ESRI.ArcGIS.Geometry.IPointCollection pTopPts = pTempChnlSide12 as ESRI.ArcGIS.Geometry.IPointCollection;
				ESRI.ArcGIS.Geometry.IPointCollection pBotPts = pTempChnlSide34 as ESRI.ArcGIS.Geometry.IPointCollection;
				ESRI.ArcGIS.Geometry.IPointCollection pTopIntersect = new ESRI.ArcGIS.Geometry.PolylineClass();
				ESRI.ArcGIS.Geometry.IPointCollection pBottomIntersect = new ESRI.ArcGIS.Geometry.PolylineClass();
				ESRI.ArcGIS.Geometry.IPoint pTopPt = new ESRI.ArcGIS.Geometry.PointClass();
				ESRI.ArcGIS.Geometry.IPoint pBotPt = new ESRI.ArcGIS.Geometry.PointClass();
				pTopPt.SpatialReference = m_ipSpatialReference;
				pBotPt.SpatialReference = m_ipSpatialReference;

				ESRI.ArcGIS.Geometry.IProximityOperator pTopProximity = pChnlSide12 as ESRI.ArcGIS.Geometry.IProximityOperator;
				ESRI.ArcGIS.Geometry.IProximityOperator pBotProximity = pChnlSide34 as ESRI.ArcGIS.Geometry.IProximityOperator;

				object missing = Type.Missing;
				double dMaxApproxLineLength = 0;
				// The longer of sides 1-4 and 2-3 is handed to ExtendPolyline with each cutting
				// line.
				if (pChnlSide14.Length > pChnlSide23.Length)
				{
					dMaxApproxLineLength = pChnlSide14.Length;
				}
				else
				{
					dMaxApproxLineLength = pChnlSide23.Length;
				}

				//Add corresponding point from side 1-2 like this >> ||=||=||=||=||, then from 3-4 to create a perpendicular line to
				//side 14 and 23
				for (int i = 1; i < iNumDivisions; i++)
				{
					// Each chord division point is moved to the nearest point on the real side 1-2
					// or 3-4, giving the two ends that cutting line i - 1 is built between.
					pTopPt = pTopProximity.ReturnNearestPoint(pTopPts.get_Point(i), ESRI.ArcGIS.Geometry.esriSegmentExtension.esriNoExtension);
					pBotPt = pBotProximity.ReturnNearestPoint(pBotPts.get_Point(i), ESRI.ArcGIS.Geometry.esriSegmentExtension.esriNoExtension);
					pTopIntersect.AddPoint(pTopPt, ref missing, ref missing);
					pBottomIntersect.AddPoint(pBotPt, ref missing, ref missing);
				}

				//--------------

				ESRI.ArcGIS.Geometry.ITopologicalOperator pOriginalRing = m_ipChannelShape as ESRI.ArcGIS.Geometry.ITopologicalOperator;

				// Built once from the feature's current shape and sides 1-4 and 2-3, then reused
				// for every cut.
				ChannelFeatureBuffers channelBuffers = new ChannelFeatureBuffers(m_ipFeature.Shape, pChnlSide14, pChnlSide23);

				for (int i = 1; i < iNumDivisions; i++)
				{
					// Buffer lines for cut i of iNumDivisions at iResolution; the two collections
					// are read pairwise by index below.
					channelBuffers.CreateBufferLines(iNumDivisions, i, iResolution);

					Geometry.IGeometryCollection pSide14BufferLines = channelBuffers.Side14BufferLines;
					Geometry.IGeometryCollection pSide23BufferLines = channelBuffers.Side23BufferLines;

					int iNumBuffers = channelBuffers.BufferCount;

					dispESRI.IScreenDisplay pGraphics = m_ipActiveView.ScreenDisplay;
					// Draws straight to the screen with no cache, so the markers and lines below
					// appear as a preview while the cutting lines are worked out.
					pGraphics.StartDrawing(pGraphics.hDC, (short)dispESRI.esriScreenCache.esriNoScreenCache);
					PolylinePoints polylinePoints = new PolylinePoints();
					polylinePoints.SpatialReference = m_ipSpatialReference;

					// Pair j of buffer lines is intersected into points. Points are collected from
					// the first pair that meets up to the first later pair that does not, where
					// the scan stops; pairs before the first meeting add nothing.
					bool bTouched = false;
					bool bFinishedFound = false;
					for (int j = 0; j < iNumBuffers && !bFinishedFound; j++)
					{
						Geometry.IGeometry pBuffered = pSide14BufferLines.get_Geometry(j);
						Geometry.IGeometry pBuffered2 = pSide23BufferLines.get_Geometry(j);

						pBuffered.SpatialReference = m_ipSpatialReference;
						pBuffered2.SpatialReference = m_ipSpatialReference;

						Geometry.IPointCollection pIntersectPointCollection =
							(pBuffered as Geometry.ITopologicalOperator).Intersect(pBuffered2,
							Geometry.esriGeometryDimension.esriGeometry0Dimension) as Geometry.IPointCollection;

						int intersectioncount = pIntersectPointCollection.PointCount;
						if (intersectioncount > 0)
						{
							if (!bTouched)
							{
								bTouched = true;
							}
							polylinePoints.AddPoints(pIntersectPointCollection);
						}
						else
						{
							if (bTouched)
							{
								bFinishedFound = true;
							}
						}
					}

					// Blue diamonds of size 6 mark every collected intersection point.
					dispESRI.SimpleMarkerSymbolClass pMarkSym = new dispESRI.SimpleMarkerSymbolClass();
					pMarkSym.Size = 6.0;
					dispESRI.IRgbColor rgb = new dispESRI.RgbColorClass();
					rgb.Red = 0;
					rgb.Green = 0;
					rgb.Blue = 255;
					pMarkSym.Color = rgb;
					pMarkSym.Style = dispESRI.esriSimpleMarkerStyle.esriSMSDiamond;
					dispESRI.ISymbol pSym = pMarkSym as dispESRI.ISymbol;
					pGraphics.SetSymbol(pSym);

					dispESRI.IDisplayTransformation tran = pGraphics.DisplayTransformation;

					for (int k = 0; k < polylinePoints.PolylinePointCollection.PointCount; k++)
					{
						Geometry.IPoint point = polylinePoints.PolylinePointCollection.get_Point(k);
						pGraphics.DrawPoint(point);
					}

					// Builds the cutting line from the collected points between this cut's two
					// side points; a null result ends the drawing and is reported as a resolution
					// that is too low.
					pCurLine = polylinePoints.CreatePolyline(pTopIntersect.get_Point(i - 1),
						pBottomIntersect.get_Point(i - 1));

					if (pCurLine == null)
					{
						pGraphics.FinishDrawing();
						return Properties.Resources.DivideChannelToolERROR_ResolutionIsTooLow;
					}

					pCurLine.SpatialReference = m_ipSpatialReference;

					Geometry.IPolyline pClone = (pCurLine as ESRI.ArcGIS.esriSystem.IClone).Clone() as Geometry.IPolyline;
					// The clone is extended and drawn in green together with sides 1-4 and 2-3.
					ESRI.ArcGIS.Geometry.IGeometry pDuplicateLine = channelBuffers.ExtendPolyline(pClone, dMaxApproxLineLength);

					dispESRI.IColor pLineColor = new dispESRI.RgbColorClass
					{
						Red = 0,
						Green = 255,
						Blue = 0
					};
					dispESRI.ISymbol pLineSym = new dispESRI.SimpleLineSymbolClass
					{
						Color = pLineColor
					};
					pGraphics.SetSymbol(pLineSym);
					pGraphics.DrawPolyline(pDuplicateLine);
					pGraphics.DrawPolyline(pChnlSide14);
					pGraphics.DrawPolyline(pChnlSide23);

					pGraphics.FinishDrawing();
					Geometry.IRelationalOperator pRelOp = pDuplicateLine as Geometry.IRelationalOperator;
					// The extended line has to stay clear of sides 1-4 and 2-3: crossing,
					// overlapping or touching either one returns the matching message, tested in
					// that order.
					if (pRelOp.Crosses(pChnlSide14) || pRelOp.Crosses(pChnlSide23))
					{
						return Properties.Resources.DivideChannelToolERROR_ChannelSplitLinesCrossChannelSides;
					}
					else if (pRelOp.Overlaps(pChnlSide14) || pRelOp.Overlaps(pChnlSide23))
					{
						return Properties.Resources.DivideChannelToolERROR_ChannelSplitLinesOverlapChannelSides;
					}
					else if (pRelOp.Touches(pChnlSide14) || pRelOp.Touches(pChnlSide23))
					{
						return Properties.Resources.DivideChannelToolERROR_ChannelSplitLinesTouchChannelSides;
					}

					// Clipping the extended line to the channel polygon gives the cross-section
					// used as cutter i - 1.
					ESRI.ArcGIS.Geometry.IPolyline pCrossSection =
						pOriginalRing.Intersect(pDuplicateLine, ESRI.ArcGIS.Geometry.esriGeometryDimension.esriGeometry1Dimension) as ESRI.ArcGIS.Geometry.IPolyline;
					pCrossSection.SpatialReference = m_ipSpatialReference;
					pCuttingPolyline[i - 1] = pCrossSection;
				}

				// Each pair of cutters is checked once, i against every later j; for 3 cuts the
				// pairs are (0,1), (0,2) and (1,2). A crossing, overlap or touch ends the method
				// before any cut.
				for (int i = 0; i < iNumCuts; i++)
				{
					ESRI.ArcGIS.Geometry.IRelationalOperator pRelOp = pCuttingPolyline[i] as ESRI.ArcGIS.Geometry.IRelationalOperator;

					for (int j = i + 1; j < iNumCuts; j++)
					{
						if (pRelOp.Crosses(pCuttingPolyline[j]))
						{
							return Properties.Resources.DivideChannelToolERROR_ChannelSplitLinesCross;
						}
						else if (pRelOp.Overlaps(pCuttingPolyline[j]))
						{
							return Properties.Resources.DivideChannelToolERROR_ChannelSplitLinesOverlap;
						}
						else if (pRelOp.Touches(pCuttingPolyline[j]))
						{
							return Properties.Resources.DivideChannelToolERROR_ChannelSplitLinesTouch;
						}
					}
				}

				//Cut the shape using the bounding polylines
				ESRI.ArcGIS.Geometry.ITopologicalOperator4 pTopoOp4 =
					(m_ipChannelShape as ESRI.ArcGIS.Geometry.IPolygon4) as ESRI.ArcGIS.Geometry.ITopologicalOperator4;

				ESRI.ArcGIS.Geometry.IPolyline pPolyLine = new ESRI.ArcGIS.Geometry.PolylineClass();
				pPolyLine.SpatialReference = m_ipSpatialReference;

				// Same progressive cutting as CreateSplitPoly3: the right-hand piece of each cut
				// is stored, the left remainder is simplified and cut next, and the last cut
				// stores both.
				for (int i = 0; i < iNumCuts; i++)
				{
					pPolyLine = pCuttingPolyline[i];

					ESRI.ArcGIS.Geometry.IGeometry pNewPiece;
					ESRI.ArcGIS.Geometry.IGeometry pOldPiece = new Geometry.PolygonClass();
					pOldPiece.SpatialReference = m_ipSpatialReference;
					pNewPiece = new Geometry.PolygonClass();
					pNewPiece.SpatialReference = m_ipSpatialReference;
					pTopoOp4.Cut(pPolyLine, out pOldPiece, out pNewPiece);

					//Add this new piece into the passed feature
					ipCreatedPolyCollection.AddGeometry(pNewPiece, ref missing, ref missing);

					if (i < iNumCuts - 1)
					{
						ESRI.ArcGIS.Geometry.IRing tmpGeom = new ESRI.ArcGIS.Geometry.RingClass();
						tmpGeom.SpatialReference = m_ipSpatialReference;

						(pOldPiece as ESRI.ArcGIS.Geometry.IPolygon4).QueryExteriorRingsEx(1, out tmpGeom);

						if (!tmpGeom.IsClosed)
							tmpGeom.Close();

						pTopoOp4 = pOldPiece as ESRI.ArcGIS.Geometry.ITopologicalOperator4;
						pTopoOp4.IsKnownSimple = false;
						pTopoOp4.Simplify();
					}
					else
					{
						pOldPiece.SpatialReference = m_ipSpatialReference;
						ipCreatedPolyCollection.AddGeometry(pOldPiece, ref missing, ref missing);
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
				return Properties.Resources.DivideChannelToolERROR_ExceptionExecutingDivideChannel;
			}

			return "";
		}

		#endregion

		#region Private Functions

		/// <summary>
		/// Sums segment lengths along the feature's first exterior ring from the vertex at
		/// fromCorner forward to the one at toCorner, matching by exact coordinates. When several
		/// segments start at fromCorner the last one wins; returns 0 when fromCorner is not on the
		/// ring. Example: segments 3, 4 and 5 long, where fromCorner starts the first and toCorner
		/// ends the second, give 7.
		/// </summary>
		private double GetLength(CornerNum fromCorner, CornerNum toCorner)
		{
			double dReturnValue = 0;

			ESRI.ArcGIS.Geometry.IPolygon4 pTempPolygon = m_ipFeature.Shape as ESRI.ArcGIS.Geometry.IPolygon4;
			ESRI.ArcGIS.Geometry.IRing pTempExtRing;
			int iFromStartIndex = -1;
			int i;
			bool bFound = false;

			try
			{
				pTempPolygon.QueryExteriorRingsEx(1, out pTempExtRing);
				ESRI.ArcGIS.Geometry.ISegmentCollection pSegColl = pTempExtRing as ESRI.ArcGIS.Geometry.ISegmentCollection;

				//find the start point
				for (i = 0; i < pSegColl.SegmentCount; i++)
				{
					if (pSegColl.get_Segment(i).FromPoint.X == m_ipOrderedCorner[(int)fromCorner].Point.X &&
						pSegColl.get_Segment(i).FromPoint.Y == m_ipOrderedCorner[(int)fromCorner].Point.Y)
					{
						iFromStartIndex = i;
					}
				}

				i = iFromStartIndex;

				//now add up segment lengths until toPoint is found.
				while (!bFound && iFromStartIndex >= 0)
				{
					dReturnValue += pSegColl.get_Segment(i).Length;

					if (pSegColl.get_Segment(i).ToPoint.X == m_ipOrderedCorner[(int)toCorner].Point.X &&
						pSegColl.get_Segment(i).ToPoint.Y == m_ipOrderedCorner[(int)toCorner].Point.Y)
					{
						bFound = true;
					}
					else
					{
						i++;
						if (i >= pSegColl.SegmentCount)
						{
							i = 0;
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
			}

			return dReturnValue;
		}

		/// <summary>
		/// Counts segments from fromCorner forward to toCorner on m_ipChannelShape's ring, walking
		/// as GetLength does; returns 0 when fromCorner is not found and 1 when the segment
		/// starting at fromCorner already ends at toCorner.
		/// </summary>
		private int GetNumSegments(CornerNum fromCorner, CornerNum toCorner)
		{
			int iReturnValue = 0;

			ESRI.ArcGIS.Geometry.IPolygon4 pTempPolygon = m_ipChannelShape as ESRI.ArcGIS.Geometry.IPolygon4;
			ESRI.ArcGIS.Geometry.IRing pTempExtRing;
			int iFromStartIndex = -1;
			int i;
			bool bFound = false;

			try
			{
				pTempPolygon.QueryExteriorRingsEx(1, out pTempExtRing);
				ESRI.ArcGIS.Geometry.ISegmentCollection pSegColl = pTempExtRing as ESRI.ArcGIS.Geometry.ISegmentCollection;

				//find the start point
				for (i = 0; i < pSegColl.SegmentCount; i++)
				{
					if (pSegColl.get_Segment(i).FromPoint.X == m_ipOrderedCorner[(int)fromCorner].Point.X &&
						pSegColl.get_Segment(i).FromPoint.Y == m_ipOrderedCorner[(int)fromCorner].Point.Y)
					{
						iFromStartIndex = i;
					}
				}

				i = iFromStartIndex;

				//now add up segments until toPoint is found.
				while (!bFound && iFromStartIndex >= 0)
				{
					iReturnValue++;

					if (pSegColl.get_Segment(i).ToPoint.X == m_ipOrderedCorner[(int)toCorner].Point.X &&
						pSegColl.get_Segment(i).ToPoint.Y == m_ipOrderedCorner[(int)toCorner].Point.Y)
					{
						bFound = true;
					}
					else
					{
						i++;
						if (i >= pSegColl.SegmentCount)
						{
							i = 0;
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
			}

			return iReturnValue;
		}

		/// <summary>
		/// Tests each ring vertex once: the vertex starting segment i is judged from segment i
		/// leaving it and segment i - 1 turned round to point back from it, with segment 0 paired
		/// with the last segment because the ring closes there. Angles come from straight lines
		/// between segment ends, so a curved segment counts as its chord. Each vertex that passes
		/// becomes an enabled candidate, appended in ring order.
		/// </summary>
		private void CreatePotentialCorners(double angleChange)
		{
			try
			{
				double iangleChange = angleChange;

				ESRI.ArcGIS.Geometry.IRing pExtGeometry;
				(m_ipChannelShape as ESRI.ArcGIS.Geometry.IPolygon4).QueryExteriorRingsEx(1, out pExtGeometry);

				CornerPoint pCorner;
				ESRI.ArcGIS.Geometry.ISegmentCollection ipSegCollection = pExtGeometry as ESRI.ArcGIS.Geometry.ISegmentCollection;

				int i;

				ESRI.ArcGIS.Geometry.ILine pLine1 = new Geometry.LineClass();
				ESRI.ArcGIS.Geometry.ILine pLine2 = new Geometry.LineClass();
				pLine1.SpatialReference = m_ipSpatialReference;
				pLine2.SpatialReference = m_ipSpatialReference;
				pLine1.FromPoint = ipSegCollection.get_Segment(0).FromPoint;
				pLine1.ToPoint = ipSegCollection.get_Segment(0).ToPoint;
				pLine2.FromPoint = ipSegCollection.get_Segment(ipSegCollection.SegmentCount - 1).ToPoint;
				pLine2.ToPoint = ipSegCollection.get_Segment(ipSegCollection.SegmentCount - 1).FromPoint;
				if (MakesCorner(pLine1, pLine2, iangleChange))
				{
					pCorner = new CornerPoint(m_ipMap);
					pCorner.Point = pLine1.FromPoint;
					pCorner.Enabled = true;
					m_pPotentialCornerPtList.Add(pCorner);
				}

				for (i = 1; i < ipSegCollection.SegmentCount; i++)
				{
					pLine1.FromPoint = ipSegCollection.get_Segment(i).FromPoint;
					pLine1.ToPoint = ipSegCollection.get_Segment(i).ToPoint;
					pLine2.FromPoint = ipSegCollection.get_Segment(i - 1).ToPoint;
					pLine2.ToPoint = ipSegCollection.get_Segment(i - 1).FromPoint;

					if (MakesCorner(pLine1, pLine2, iangleChange))
					{
						pCorner = new CornerPoint(m_ipMap);
						pCorner.Point = pLine1.FromPoint;
						pCorner.Enabled = true;
						m_pPotentialCornerPtList.Add(pCorner);
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
			}
		}

		private bool MakesCorner(ESRI.ArcGIS.Geometry.ILine ipLine1, ESRI.ArcGIS.Geometry.ILine ipLine2, double AngleChange)
		{
			try
			{
				// A negative difference between the outgoing line and the reversed incoming line
				// is raised by 2 pi before conversion to degrees; a straight run gives 180.
				// Example: outgoing at 90 degrees and reversed incoming at 0 gives 90, a corner;
				// outgoing at 0 and reversed incoming at 180 gives -180, raised to 180, not a
				// corner.
				double dAngleDiff = ipLine1.Angle - ipLine2.Angle;

				if (dAngleDiff < 0)
				{
					dAngleDiff = dAngleDiff + (2 * Math.PI);
				}

				double dAngleDegrees = dAngleDiff * (180 / Math.PI);

				// AngleChange narrows the straight band of 135 to 225 degrees from both ends: any
				// angle outside 135 + AngleChange to 225 - AngleChange counts as a corner.
				if ((dAngleDegrees < (180 - 45) + AngleChange) || (dAngleDegrees > (180 + 45) - AngleChange))
				{
					return true;
				}

				return false;
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
				return false;
			}
		}

		/// <summary>
		/// Disables the four selected slots, the four ordered slots and every candidate; the fixed
		/// indices rely on both arrays holding four entries, as the constructor makes them.
		/// </summary>
		private void ClearElements()
		{
			try
			{
				m_ipSelectedCorner[0].Enabled = false;
				m_ipSelectedCorner[1].Enabled = false;
				m_ipSelectedCorner[2].Enabled = false;
				m_ipSelectedCorner[3].Enabled = false;

				m_ipOrderedCorner[0].Enabled = false;
				m_ipOrderedCorner[1].Enabled = false;
				m_ipOrderedCorner[2].Enabled = false;
				m_ipOrderedCorner[3].Enabled = false;

				for (int i = 0; i < m_pPotentialCornerPtList.Count; i++)
				{
					(m_pPotentialCornerPtList[i] as CornerPoint).Enabled = false;
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
			}
		}

		/// <summary>
		/// Rebuilds m_ipOrderedCorner by walking the ring forward from the anchor
		/// m_ipSelectedCorner[0] until it comes back round to it, appending each other placed
		/// corner as its vertex is reached and numbering the selections 1 to 4 by position.
		/// Example: ring vertices V0 to V9, anchor V2 and placed corners V8 then V5 give the order
		/// V2, V5, V8. If the anchor is not a ring vertex, just slot 0 is set.
		/// </summary>
		private void ReorderList()
		{
			try
			{
				ESRI.ArcGIS.Geometry.IRing pExtGeometry;
				(m_ipChannelShape as ESRI.ArcGIS.Geometry.IPolygon4).QueryExteriorRingsEx(1, out pExtGeometry);

				ESRI.ArcGIS.Geometry.IPoint ipPointCollection;
				ESRI.ArcGIS.Geometry.ISegmentCollection ipSegCollection = pExtGeometry as ESRI.ArcGIS.Geometry.ISegmentCollection;

				int i;
				int iFromStartIndex = -1;
				int iOrderPos = 1;
				bool bFinished = false;

				for (i = 0; i < ipSegCollection.SegmentCount; i++)
				{
					ipPointCollection = ipSegCollection.get_Segment(i).FromPoint;
					if (ipPointCollection.X == m_ipSelectedCorner[0].Point.X &&
						ipPointCollection.Y == m_ipSelectedCorner[0].Point.Y)
					{
						iFromStartIndex = i;
					}
				}

				// Clears the old numbering of slots 1 onward before the walk reassigns them.
				for (i = 1; i < m_iNumPointsPlaced; i++)
				{
					m_ipOrderedCorner[i].SetSelected(false, 0);
				}

				i = iFromStartIndex;
				m_ipOrderedCorner[0] = m_ipSelectedCorner[0];
				m_ipOrderedCorner[0].SetSelected(true, 1);
				while (!bFinished && iFromStartIndex >= 0)
				{
					ipPointCollection = ipSegCollection.get_Segment(i).ToPoint;

					if (ipPointCollection.X == m_ipSelectedCorner[0].Point.X &&
						ipPointCollection.Y == m_ipSelectedCorner[0].Point.Y)
					{
						bFinished = true;
					}
					else
					{
						if (m_iNumPointsPlaced > 1)
						{
							if (ipPointCollection.X == m_ipSelectedCorner[1].Point.X &&
								ipPointCollection.Y == m_ipSelectedCorner[1].Point.Y)
							{
								m_ipOrderedCorner[iOrderPos] = m_ipSelectedCorner[1];
								m_ipOrderedCorner[iOrderPos].SetSelected(true, iOrderPos + 1);
								iOrderPos++;
							}

							if (m_iNumPointsPlaced > 2)
							{
								if (ipPointCollection.X == m_ipSelectedCorner[2].Point.X &&
									ipPointCollection.Y == m_ipSelectedCorner[2].Point.Y)
								{
									m_ipOrderedCorner[iOrderPos] = m_ipSelectedCorner[2];
									m_ipOrderedCorner[iOrderPos].SetSelected(true, iOrderPos + 1);
									iOrderPos++;
								}

								if (m_iNumPointsPlaced > 3)
								{
									if (ipPointCollection.X == m_ipSelectedCorner[3].Point.X &&
										ipPointCollection.Y == m_ipSelectedCorner[3].Point.Y)
									{
										m_ipOrderedCorner[iOrderPos] = m_ipSelectedCorner[3];
										m_ipOrderedCorner[iOrderPos].SetSelected(true, iOrderPos + 1);
										iOrderPos++;
									}
								}
							}
						}

						i++;
						if (i >= ipSegCollection.SegmentCount)
						{
							i = 0;
						}
					}
				}

				// Redraws the map so the new numbering shows.
				m_ipActiveView.Refresh();
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
			}
		}

		/// <summary>
		/// Inserts a vertex at distance along the segments measured from the start of segment
		/// startIndex, wrapping past the last segment to 0; the segment containing that distance is
		/// split there and replaced by its two parts, so later segment indices grow by one.
		/// Example: from index 0 over segments 10 and 20 long, distance 25 splits the second
		/// segment 15 from its start.
		/// </summary>
		private void AddVertex(ESRI.ArcGIS.Geometry.ISegmentCollection ipSegCollection, int startIndex, double distance)
		{
			try
			{
				double dCurLength = 0;
				double dSegLength;
				bool bFinished = false;
				int iCurIndex = startIndex;
				ESRI.ArcGIS.Geometry.ISegment pNewSeg1, pNewSeg2;
				ESRI.ArcGIS.Geometry.ISegmentCollection pNewSegCollection = new Geometry.PolylineClass();
				object o = Type.Missing;

				while (!bFinished)
				{
					dSegLength = ipSegCollection.get_Segment(iCurIndex).Length;
					if ((dCurLength + dSegLength) >= distance)
					{
						ipSegCollection.get_Segment(iCurIndex).SplitAtDistance(distance - dCurLength, false, out pNewSeg1, out pNewSeg2);
						pNewSegCollection.AddSegment(pNewSeg1, ref o, ref o);
						pNewSegCollection.AddSegment(pNewSeg2, ref o, ref o);
						ipSegCollection.ReplaceSegmentCollection(iCurIndex, 1, pNewSegCollection);
						bFinished = true;
					}
					else
					{
						dCurLength = dCurLength + dSegLength;
						iCurIndex++;
						if (iCurIndex >= ipSegCollection.SegmentCount)
						{
							iCurIndex = 0;
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
			}
		}

		/// <summary>
		/// Finds the point at distance from startIndex, walking to higher indices, or with reverse
		/// to lower ones measuring each segment from its end. Returns null once more segments than
		/// the collection holds have been passed without reaching the distance. Example in reverse:
		/// from index 5 (length 10) with index 4 (length 8) and distance 13, segment 5 is passed
		/// and the point lies 3 back from the end of segment 4.
		/// </summary>
		private ESRI.ArcGIS.Geometry.IPoint FindPointAlongSegCollection(ESRI.ArcGIS.Geometry.ISegmentCollection ipSegCollection, int startIndex, double distance, bool reverse)
		{
			double dCurLength = 0;
			double dSegLength;
			bool bFinished = false;
			int iCurIndex = startIndex;
			int iChecks = 0;
			ESRI.ArcGIS.Geometry.IPoint pRetPoint = null;

			try
			{
				while (!bFinished)
				{
					dSegLength = ipSegCollection.get_Segment(iCurIndex).Length;
					if ((dCurLength + dSegLength) >= distance)
					{
						pRetPoint = new Geometry.PointClass();
						pRetPoint.SpatialReference = m_ipSpatialReference;

						if (!reverse)
						{
							ipSegCollection.get_Segment(iCurIndex).QueryPoint(ESRI.ArcGIS.Geometry.esriSegmentExtension.esriNoExtension,
								distance - dCurLength, false, pRetPoint);
						}
						else
						{
							ipSegCollection.get_Segment(iCurIndex).QueryPoint(ESRI.ArcGIS.Geometry.esriSegmentExtension.esriNoExtension,
								dSegLength - (distance - dCurLength), false, pRetPoint);
						}

						bFinished = true;
					}
					else
					{
						dCurLength = dCurLength + dSegLength;
						if (reverse == false)
						{
							iCurIndex++;
							if (iCurIndex >= ipSegCollection.SegmentCount)
							{
								iCurIndex = 0;
							}
						}
						else
						{
							iCurIndex--;
							if (iCurIndex < 0)
							{
								iCurIndex = ipSegCollection.SegmentCount - 1;
							}
						}

						iChecks++;
						if (iChecks > ipSegCollection.SegmentCount) //didn't find point
						{
							bFinished = true;
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
			}

			return pRetPoint;
		}

		private void CreateSimplifiedPolygon()
		{
			try
			{
				// The cast yields the copy object itself, so simplifying m_ipSimplifiedPoly
				// simplifies m_ipChannelShapeCopy too.
				m_ipSimplifiedPoly = m_ipChannelShapeCopy as ESRI.ArcGIS.Geometry.IPolygon4;
				(m_ipSimplifiedPoly as ESRI.ArcGIS.Geometry.ITopologicalOperator).Simplify();

				ESRI.ArcGIS.Geometry.IRing pExtGeometry;
				m_ipSimplifiedPoly.QueryExteriorRingsEx(1, out pExtGeometry);
				ESRI.ArcGIS.Geometry.ISegmentCollection ipSegCollection = pExtGeometry as ESRI.ArcGIS.Geometry.ISegmentCollection;

				ESRI.ArcGIS.Geometry.ISegment pCurSeg;
				ESRI.ArcGIS.Geometry.ILine[] pLineArray;
				double dIntervalLength;
				int j = 0;

				for (int i = 0; i < ipSegCollection.SegmentCount; i++)
				{
					pCurSeg = ipSegCollection.get_Segment(i);
					// For each Bezier, circular or elliptic segment, Densify is called with a step
					// of one hundredth of the curve's length, for example 2.5 for a curve 250
					// long.
					if (pCurSeg.GeometryType == ESRI.ArcGIS.Geometry.esriGeometryType.esriGeometryBezier3Curve ||
						pCurSeg.GeometryType == ESRI.ArcGIS.Geometry.esriGeometryType.esriGeometryCircularArc ||
						pCurSeg.GeometryType == ESRI.ArcGIS.Geometry.esriGeometryType.esriGeometryEllipticArc)
					{
						//This will densify the curve so the updating of the corner as the user moves the cursor will move
						//along the curve
						dIntervalLength = pCurSeg.Length / 100;
						pLineArray = new Geometry.ILine[20];
						((Geometry.IGeometryBridge)new Geometry.GeometryEnvironmentClass()).Densify
							(pCurSeg, dIntervalLength, ref j, ref pLineArray);
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
			}
		}

		/// <summary>
		/// Adds vertices so sides 1-2 and 3-0 of the simplified ring carry matching vertices at the
		/// same fractions of their lengths. With three corners placed, the ordered corners shift up
		/// one slot so corner 0 fills slots 0 and 1. Running lengths of each side's intermediate
		/// vertices are recorded, and each fraction from one side is then added on the other.
		/// </summary>
		private void GetSymetricalGeometry(ref ESRI.ArcGIS.Geometry.IPolygon4 ipPoly)
		{
			try
			{
				ESRI.ArcGIS.Geometry.IRing pExtGeometry;
				m_ipSimplifiedPoly.QueryExteriorRingsEx(1, out pExtGeometry);
				ESRI.ArcGIS.Geometry.ISegmentCollection ipSegCollection = pExtGeometry as ESRI.ArcGIS.Geometry.ISegmentCollection;

				int i, j = 0;
				int iCorner1Index = -1, iCorner2Index = -1;
				int iStartIndex1 = -1, iEndIndex1 = -1;
				double dLength1 = 0;
				double dLength2 = 0;
				double dSegmentLength;
				bool bFound = false;
				ESRI.ArcGIS.Geometry.IPoint ipSegPoint;
				System.Collections.ArrayList ipLengthList1 = new System.Collections.ArrayList(4);
				System.Collections.ArrayList ipLengthList2 = new System.Collections.ArrayList(4);

				if (NumPointsPlaced == 3)
				{
					m_ipOrderedCorner[3] = m_ipOrderedCorner[2];
					m_ipOrderedCorner[2] = m_ipOrderedCorner[1];
					m_ipOrderedCorner[1] = m_ipOrderedCorner[0];
				}

				//Find the start and end index for the first ring
				for (i = 0; i < ipSegCollection.SegmentCount; i++)
				{
					ipSegPoint = ipSegCollection.get_Segment(i).FromPoint;
					if (ipSegPoint.X == m_ipOrderedCorner[1].Point.X &&
						ipSegPoint.Y == m_ipOrderedCorner[1].Point.Y)
					{
						iCorner1Index = i;
					}
					if (ipSegPoint.X == m_ipOrderedCorner[0].Point.X &&
						ipSegPoint.Y == m_ipOrderedCorner[0].Point.Y)
					{
						if (i == 0)
						{
							iEndIndex1 = ipSegCollection.SegmentCount - 1;
						}
						else
						{
							iEndIndex1 = i - 1;
						}
					}
					if (ipSegPoint.X == m_ipOrderedCorner[2].Point.X &&
						ipSegPoint.Y == m_ipOrderedCorner[2].Point.Y)
					{
						if (i == 0)
						{
							iStartIndex1 = ipSegCollection.SegmentCount - 1;
						}
						else
						{
							iStartIndex1 = i - 1;
						}
					}
				}

				// Walks backward from the segment ending at corner 0 to the one starting at corner
				// 3; dLength1 ends as that side's full length and the list holds the running
				// length at each intermediate vertex.
				i = iEndIndex1;

				while (!bFound && iEndIndex1 >= 0)
				{
					dLength1 += ipSegCollection.get_Segment(i).Length;
					if (ipSegCollection.get_Segment(i).FromPoint.X == m_ipOrderedCorner[3].Point.X &&
						ipSegCollection.get_Segment(i).FromPoint.Y == m_ipOrderedCorner[3].Point.Y)
					{
						bFound = true;
					}
					else
					{
						ipLengthList1.Add(dLength1);
						j++;

						i--;
						if (i < 0)
						{
							i = ipSegCollection.SegmentCount - 1;
						}
					}
				}

				// Same for side 1-2, backward from the segment ending at corner 2 to the one
				// starting at corner 1.
				i = iStartIndex1;
				bFound = false;

				while (!bFound && iStartIndex1 >= 0)
				{
					dLength2 += ipSegCollection.get_Segment(i).Length;
					if (ipSegCollection.get_Segment(i).FromPoint.X == m_ipOrderedCorner[1].Point.X &&
						ipSegCollection.get_Segment(i).FromPoint.Y == m_ipOrderedCorner[1].Point.Y)
					{
						bFound = true;
					}
					else
					{
						ipLengthList2.Add(dLength2);
						j++;

						i--;
						if (i < 0)
						{
							i = ipSegCollection.SegmentCount - 1;
						}
					}
				}

				i = iEndIndex1;
				j = 0;
				bFound = false;

				while (iEndIndex1 >= 0 && j < ipLengthList1.Count)
				{
					// Scales each running length to the other side and adds it forward from corner
					// 1. Example: side 3-0 is 100 long with vertices 30 and 70 from corner 0 and
					// side 1-2 is 50 long, so vertices go in 15 and 35 from corner 1.
					dSegmentLength = (double)ipLengthList1[j] * (dLength2 / dLength1);
					AddVertex(ipSegCollection, iCorner1Index, dSegmentLength);
					j++;
					i--;
					if (i < 0)
					{
						i = ipSegCollection.SegmentCount - 1;
					}
				}

				//here we go again
				for (i = 0; i < ipSegCollection.SegmentCount; i++)
				{
					// Corner 3's segment index is looked up again because the insertions on side
					// 1-2 can shift it.
					ipSegPoint = ipSegCollection.get_Segment(i).FromPoint;
					if (ipSegPoint.X == m_ipOrderedCorner[3].Point.X &&
						ipSegPoint.Y == m_ipOrderedCorner[3].Point.Y)
					{
						iCorner2Index = i;
					}
				}

				i = iStartIndex1;
				j = 0;
				bFound = false;

				while (iStartIndex1 >= 0 && j < ipLengthList2.Count)
				{
					dSegmentLength = (double)ipLengthList2[j] * (dLength1 / dLength2);
					AddVertex(ipSegCollection, iCorner2Index, dSegmentLength);
					j++;
					i--;
					if (i < 0)
					{
						i = ipSegCollection.SegmentCount - 1;
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
			}
		}

		/// <summary>
		/// Returns the vertex nearest ipPoint by straight-line distance among the interior vertices
		/// of one side: walking forward from the start corner, each segment's end point counts
		/// until it equals the end corner, so both corners are left out. Returns null when the side
		/// has a single segment or its start corner is not found.
		/// </summary>
		private ESRI.ArcGIS.Geometry.IPoint GetClosestVertex(ESRI.ArcGIS.Geometry.ISegmentCollection ipSegCollection,
			Geometry.IPoint ipPoint, FeatureSide side)
		{
			ESRI.ArcGIS.Geometry.IPoint ipSegPoint;
			ESRI.ArcGIS.Geometry.IPoint ipRetPoint = null;
			ESRI.ArcGIS.Geometry.IPoint ipMatchPoint;
			double dMinDistance = double.MaxValue;
			double dDistance;
			int i;
			int iCorner1Index = -1, iCorner2Index = -1;
			bool bFound = false;

			try
			{
				for (i = 0; i < ipSegCollection.SegmentCount; i++)
				{
					ipSegPoint = ipSegCollection.get_Segment(i).FromPoint;
					if (ipSegPoint.X == m_ipOrderedCorner[1].Point.X &&
						ipSegPoint.Y == m_ipOrderedCorner[1].Point.Y)
					{
						iCorner1Index = i;
					}
					if (ipSegPoint.X == m_ipOrderedCorner[3].Point.X &&
						ipSegPoint.Y == m_ipOrderedCorner[3].Point.Y)
					{
						iCorner2Index = i;
					}
				}

				if (side == FeatureSide.SIDE23)
				{
					i = iCorner1Index;
					ipMatchPoint = m_ipOrderedCorner[2].Point;
				}
				else
				{
					i = iCorner2Index;
					ipMatchPoint = m_ipOrderedCorner[0].Point;
				}

				while (!bFound && i >= 0)
				{
					ipSegPoint = ipSegCollection.get_Segment(i).ToPoint;
					if (ipSegPoint.X == ipMatchPoint.X &&
						ipSegPoint.Y == ipMatchPoint.Y)
					{
						bFound = true;
					}
					else
					{
						dDistance = System.Math.Sqrt(System.Math.Pow((ipPoint.X - ipSegPoint.X), 2) +
							System.Math.Pow((ipPoint.Y - ipSegPoint.Y), 2));
						if (dDistance < dMinDistance)
						{
							dMinDistance = dDistance;
							ipRetPoint = ipSegPoint;
						}

						i++;
						if (i >= ipSegCollection.SegmentCount)
						{
							i = 0;
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
			}

			return ipRetPoint;
		}

		/// <summary>
		/// Copies the simplified ring's segments between two ordered corners into a new polyline
		/// running from startCorner to endCorner, matching corners by exact coordinates. Forward
		/// pairs walk to higher indices from the segment starting at startCorner; reversed pairs
		/// walk to lower indices from the segment ending at startCorner and add each segment turned
		/// round. Example: with C1 ending s0 and C4 starting s4 among s0 to s5, CORNER1 to CORNER4
		/// adds s0, s5 and s4 reversed, running C1 to C4.
		/// </summary>
		private ESRI.ArcGIS.Geometry.IPolyline GetRingSide(CornerNum startCorner, CornerNum endCorner)
		{
			try
			{
				ESRI.ArcGIS.Geometry.ISegmentCollection ipSegCollection = new Geometry.PolylineClass();

				ESRI.ArcGIS.Geometry.IRing pExtGeometry;
				bool bSwitch = false;
				m_ipSimplifiedPoly.QueryExteriorRingsEx(1, out pExtGeometry);

				if (startCorner > endCorner || (startCorner == CornerNum.CORNER1 && endCorner == CornerNum.CORNER4))
				{
					//In this case we are working backwards C3 -> C2
					//so we need to reverse the segments when we add them.
					bSwitch = true;
				}

				ESRI.ArcGIS.Geometry.ISegmentCollection ipExtSegColl = pExtGeometry as ESRI.ArcGIS.Geometry.ISegmentCollection;
				int i;
				int iStartIndex = -1;
				int iEndIndex = -1;

				ESRI.ArcGIS.Geometry.IPoint ipTempPoint;
				object missing = Type.Missing;
				for (i = 0; i < ipExtSegColl.SegmentCount; i++)
				{
					if (bSwitch)
					{
						ipTempPoint = ipExtSegColl.get_Segment(i).ToPoint;
					}
					else
					{
						ipTempPoint = ipExtSegColl.get_Segment(i).FromPoint;
					}

					if (ipTempPoint.X == m_ipOrderedCorner[(int)startCorner].Point.X &&
						ipTempPoint.Y == m_ipOrderedCorner[(int)startCorner].Point.Y)
					{
						iStartIndex = i;
					}

					if (ipTempPoint.X == m_ipOrderedCorner[(int)endCorner].Point.X &&
						ipTempPoint.Y == m_ipOrderedCorner[(int)endCorner].Point.Y)
					{
						iEndIndex = i;
					}
				}

				i = iStartIndex;

				// Stops on reaching the segment found for endCorner without adding it; in the
				// forward case that segment starts at endCorner, in the reverse case it ends
				// there. Equal indices give an empty polyline.
				while (i != iEndIndex)
				{
					//If we are going in reverse order, the addSegment calls are a little bit different
					//First we need to create a new line segment, then switch the current from and to
					//points before appending it
					if (bSwitch)
					{
						ESRI.ArcGIS.Geometry.ISegment pNewSeg = new Geometry.LineClass();
						pNewSeg.SpatialReference = m_ipSpatialReference;
						ESRI.ArcGIS.Geometry.ISegment pExistingSeg = ipExtSegColl.get_Segment(i);
						pNewSeg.ToPoint = pExistingSeg.FromPoint;
						pNewSeg.FromPoint = pExistingSeg.ToPoint;
						ipSegCollection.AddSegment(pNewSeg, ref missing, ref missing);
						i--;
						if (i < 0)
						{
							i = ipExtSegColl.SegmentCount - 1;
						}
					}
					else
					{
						ipSegCollection.AddSegment(ipExtSegColl.get_Segment(i), ref missing, ref missing);
						i++;
						if (i >= ipExtSegColl.SegmentCount)
						{
							i = 0;
						}
					}
				}
				return ipSegCollection as ESRI.ArcGIS.Geometry.IPolyline;
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.DivideChannelToolStr, ex);
				return null;
			}
		}

		#endregion

	}
}
