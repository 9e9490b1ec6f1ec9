/*
 * Draws special use airspace polygons in one of two ways, chosen by comparing each feature's area
 * in an equal-area projection with a threshold that grows with the square of the display scale.
 * Small features get a circle marker at the centroid, and larger ones get a hatched band running
 * just inside the boundary. Draw stores the display and scale, then asks
 * GetDrawingSymbolForFeature for a symbol and GetGeometryToDraw for a shape for each feature. Both
 * of those read m_dblScale, so Draw must run first. Drawing symbols are read from the four legend
 * groups, which Load and Save persist in order.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Aeronautical;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
	#region Class Definition

	/// <summary>
	/// Registered for COM with no generated class interface; the ProgId string is the same one the
	/// ID property returns.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("0CA76307-A208-49aa-A840-664A1AAFD933")]
	[ProgId("SUARenderer.SpecUseAirRenderer")]
	public class SpecUseAirRenderer : StorableObject, IFeatureRenderer, ILegendInfo
	{
		#region class members

		//Marker Symbols for point rendering
		#region "symbol property members"

		//error
		private ISimpleMarkerSymbol m_pErrorSym;
		//SUA
		private ISimpleMarkerSymbol m_pMSym_SUA;
		// MOA
		private ISimpleMarkerSymbol m_pMSym_MOA;
		
		// Polygon rendering
		//border
		private ISimpleLineSymbol pLineSym;
		//MOA
		private ISimpleFillSymbol m_pFSym_MOA;

		//SUA POLY
		private ICmykColor	m_pColor_SUA;
		/// <summary>
		/// Hatch for large SUAS polygons; GetDrawingSymbolForFeature rebinds it to the symbol held
		/// by legend group 1, after which it refers to that legend symbol object.
		/// </summary>
		private ILineFillSymbol m_pLSym_SUA;
        
		//MOA POLY
		private ICmykColor	m_pColor_MOA;
		/// <summary>
		/// Hatch for large non-SUAS polygons; rebound in the same way to the symbol of legend group
		/// 0.
		/// </summary>
		private ILineFillSymbol m_pLSym_MOA;

		private ICmykColor  m_pColor_outline;
		private ICmykColor pColor;

		#endregion

		/// <summary>
		/// Set on each Draw call; only its scale ratio is read afterwards.
		/// </summary>
		private IDisplay m_pDisplay;

		//Create a fake symbol to use for rendering graphics
		private ISimpleFillSymbol m_pFakeSymbol;

		/// <summary>
		/// Indexed by role: 0 non-SUAS hatch, 1 SUAS hatch, 2 non-SUAS marker, 3 SUAS marker.
		/// Drawing reads class 0 of each group, so this order must agree with Load, Save and
		/// GetDrawingSymbolForFeature.
		/// </summary>
		private ILegendGroup[] m_pLegendGroup = new ILegendGroup[4];
		/// <summary>
		/// Scale ratio captured by Draw, and the source of both the area threshold and the band
		/// width. It stays 0 until the first Draw, which makes both of those values 0.
		/// </summary>
		private double m_dblScale;
		private ISpatialReference m_pSpRefEqArea;

		/// <summary>
		/// Width of the hatched band on the page, in inches; GetBufferWidth turns it into ground
		/// meters.
		/// </summary>
		private const double c_lSuaSymbolWidthPageInches = 0.075;
		#endregion
		
		#region constructors and destructors

		public SpecUseAirRenderer()
		{
			try
			{
				// Stores the class GUID in the field inherited from StorableObject.
				m_guidCLSID = this.GetType().GUID;

				#region Renderer Definitions

				// Declare projected coord system (equal area projection in meters) for area calculation and buffering
				ISpatialReferenceFactory pSpatialReferenceFactory = new SpatialReferenceEnvironment();
				m_pSpRefEqArea = pSpatialReferenceFactory.CreateProjectedCoordinateSystem(102017);
				
				m_pColor_SUA = DisplayUtilities.Color_BuildCMYK(54,43,0,0); 
				m_pColor_MOA = DisplayUtilities.Color_BuildCMYK(0,19,27,24);

				IColor m_pColor_NULL = DisplayUtilities.Color_BuildNullColor();

				m_pMSym_SUA = new SimpleMarkerSymbolClass();
				m_pMSym_SUA.Size = 4.75;
				m_pMSym_SUA.Color = m_pColor_SUA;
				m_pMSym_SUA.Style = esriSimpleMarkerStyle.esriSMSCircle;

				m_pMSym_MOA = new SimpleMarkerSymbolClass();
				m_pMSym_MOA.Size = 4.75;
				m_pMSym_MOA.Color = m_pColor_MOA;
				m_pMSym_MOA.Style = esriSimpleMarkerStyle.esriSMSCircle;
				
				pLineSym = new SimpleLineSymbolClass();
				// A zero-width, null-style line with a null colour, so the hatch fills that use it
				// as outline draw no border.
				pLineSym.Width = 0;
				pLineSym.Style = esriSimpleLineStyle.esriSLSNull;
				pLineSym.Color = m_pColor_NULL;

				//Line Fill symbol for SUA SUAS class
				m_pLSym_SUA = new LineFillSymbolClass();
				m_pLSym_SUA.Color = m_pColor_SUA;
				// Default angle only; for large features the angle is replaced per feature from
				// the symbol_angle field.
				m_pLSym_SUA.Angle = 45;
				m_pLSym_SUA.Offset = 0;
				m_pLSym_SUA.Separation = 2.5;
				m_pLSym_SUA.LineSymbol.Width = 0.5;
				m_pLSym_SUA.Outline = pLineSym;

				m_pLSym_MOA = new LineFillSymbolClass();
				m_pLSym_MOA.Color = m_pColor_MOA;
				m_pLSym_MOA.Angle = 45;
				m_pLSym_MOA.Offset = 0;
				m_pLSym_MOA.Separation = 2.5;
				m_pLSym_MOA.LineSymbol.Width = 0.5;
				m_pLSym_MOA.Outline = pLineSym;

				// Simple Fill symbol for MOA class
				m_pFSym_MOA = new SimpleFillSymbolClass();
				m_pFSym_MOA.Color = m_pColor_MOA;
				m_pFSym_MOA.Style = esriSimpleFillStyle.esriSFSSolid;
				m_pFSym_MOA.Outline = null;
				
				pColor = DisplayUtilities.Color_BuildCMYK(0,100,100,0);

				m_pErrorSym = new SimpleMarkerSymbolClass();
				m_pErrorSym.Size = 6;
				m_pErrorSym.Color = pColor;
				m_pErrorSym.Style = esriSimpleMarkerStyle.esriSMSCircle;

				// Create a Fake Symbol for Rendering CAD Graphics
				ISimpleLineSymbol pSimpleLineSymOutline = new SimpleLineSymbolClass();
				pSimpleLineSymOutline.Style = esriSimpleLineStyle.esriSLSSolid;
				pSimpleLineSymOutline.Color = m_pColor_SUA;
				ICmykColor pCmykColorFill = new CmykColorClass();
				pCmykColorFill.NullColor = true;
				// A hollow fill with a solid SUA-coloured outline; get_SymbolByFeature hands out
				// this object, rescaling its outline width on each call.
				m_pFakeSymbol = new SimpleFillSymbolClass();
				m_pFakeSymbol.Style = esriSimpleFillStyle.esriSFSNull;
				m_pFakeSymbol.Color = pCmykColorFill;
				m_pFakeSymbol.Outline = pSimpleLineSymOutline;

				// Build legend
				m_pLegendGroup[0] = new LegendGroupClass();
				m_pLegendGroup[0].Editable = true;
				// Only group 0 gets a heading and is marked editable; neither is set on the other
				// three groups.
				m_pLegendGroup[0].Heading = Properties.Resources.SpecialUseAirspace;
				
				ILegendClass pLegendClass = new LegendClassClass();
				pLegendClass.Symbol = (ISymbol) m_pLSym_MOA;
				pLegendClass.Label = Properties.Resources.MOALAreas;
				m_pLegendGroup[0].AddClass(pLegendClass);
				m_pLegendGroup[0].Visible = true;
                
				pLegendClass = new LegendClassClass();
				pLegendClass.Symbol = (ISymbol) m_pLSym_SUA;
				pLegendClass.Label = Properties.Resources.SUALAreas;
                
				m_pLegendGroup[1] = new LegendGroupClass();
				m_pLegendGroup[1].AddClass(pLegendClass);
				m_pLegendGroup[1].Visible = true;
                
				pLegendClass = new LegendClassClass();
				pLegendClass.Symbol = (ISymbol) m_pMSym_MOA;
				pLegendClass.Label = Properties.Resources.MOASAreas;
                
				m_pLegendGroup[2] = new LegendGroupClass();
				m_pLegendGroup[2].AddClass(pLegendClass);
				m_pLegendGroup[2].Visible = true;
                
				pLegendClass = new LegendClassClass();
				pLegendClass.Symbol = (ISymbol) m_pMSym_SUA;
				pLegendClass.Label = Properties.Resources.SUASAreas;
                
				m_pLegendGroup[3] = new LegendGroupClass();
				m_pLegendGroup[3].AddClass(pLegendClass);
				m_pLegendGroup[3].Visible = true;
				#endregion

			}
			catch (Exception exp)
			{
				// An exception here leaves any symbols and legend groups not yet built unset; the
				// error is reported and construction still completes.
				ExceptionHandler.HandleException(this.GetType().Namespace, exp);
				// Exit gracefully
			}
		}
		#endregion

		#region "IFeatureRenderer Members"
		//
		//Implementation of IFeatureRenderer
		//
		/////////////////////////////////////////

		public IFeatureIDSet ExclusionSet
		{
			// Assignments are ignored, so no feature is excluded from drawing.
			set
			{
				//do nothing
			}
		}

		public bool get_RenderPhase(esriDrawPhase DrawPhase)
		{
			// Drawing happens only in the geography phase.
			return (DrawPhase == esriDrawPhase.esriDPGeography);
		}


		public bool CanRender(IFeatureClass featClass, IDisplay Display)
		{
			// Renders only polygon feature classes
			try
			{
				// Returns true only for polygon classes, since the drawing code casts each shape
				// to a polygon.
				return (featClass.ShapeType == esriGeometryType.esriGeometryPolygon);
			}
			catch (Exception exp)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, exp);
				// Exit gracefully
				return false;
			}
		}


		public void Draw(IFeatureCursor Cursor, esriDrawPhase DrawPhase, IDisplay Display,
			ITrackCancel TrackCancel)
		{
			try
			{
				m_pDisplay = Display;
				m_dblScale = m_pDisplay.DisplayTransformation.ScaleRatio;
				
				IFeature pFeature = null;
				// Stops at the end of the cursor or once TrackCancel reports cancellation.
				while ((pFeature=Cursor.NextFeature()) != null && TrackCancel.Continue())
				{
					// Get Symbol to draw for this feature
					ISymbol pDrawSymbol = this.GetDrawingSymbolForFeature(pFeature);

					// Get Geometry to draw for this feature
					IGeometry pGeo = this.GetGeometryToDraw(pFeature, Display.DisplayTransformation.SpatialReference);

					// The symbol is null when the feature has no fc_subtype field, and the
					// geometry is null when building the band fails; either way the feature is
					// skipped.
					if (pDrawSymbol != null && pGeo != null)
					{
						// SetupDC must come before Draw, and ResetDC must follow it before the
						// next feature's symbol sets up the device context.
						pDrawSymbol.SetupDC(Display.hDC, Display.DisplayTransformation);
						pDrawSymbol.Draw(pGeo);
						pDrawSymbol.ResetDC();
					}

					if (pFeature != null)
					{
						// Releases the COM reference immediately instead of waiting for garbage
						// collection.
						System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
						pFeature = null;					
					}
				}
			}
			catch (Exception exp)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, exp);
				// Exit gracefully
			}
		}

		public void PrepareFilter(IFeatureClass fc, IQueryFilter queryFilter)
		{
			// All fields are requested because symbol choice and error messages read fc_subtype,
			// symbol_angle, Ident and MAPID by name.
			queryFilter.SubFields = "*";
		}

		public ISymbol get_SymbolByFeature(IFeature Feature)
		{
			// Returns the hollow outline symbol, not the symbol that Draw paints with.
			return GetFakeSymbolForFeature(Feature);
		}

		#endregion

		#region "ILegendInfo Members"
		//
		//Implementation of ILegendInfo
		//
		/////////////////////////////////////////
		public int LegendGroupCount
		{
			// Must match the length of m_pLegendGroup.
			get { return 4; }
		}

		public ILegendItem LegendItem
		{
			get { return null; }
		}

		public bool SymbolsAreGraduated
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		public ILegendGroup get_LegendGroup(int Index)
		{
			// Index must be 0 to 3; any other value throws from the array access.
			return m_pLegendGroup[Index];
		}
		#endregion

		#region "IStorableObject Members"

		public UID ID
		{
			get
			{
				UID pUID = new UIDClass();
				pUID.Value="SUARenderer.SpecUseAirRenderer";

				return pUID;
			}
		}
		#endregion "IStorableObject Members"

		#region "persistance"
		//
		// IPersistVariant methods for class persistence
		//
		/////////////////////////////

		public override void Load(IStream stream)
		{
			try
			{
				//call base implementation
				base.Load(stream);

				//Read Legend objects
				m_pLegendGroup[0] = (ILegendGroup)m_oPersistStreamHelper.ReadObjectSafely(stream);
				// Groups are read in the same index order Save writes them. The loaded groups
				// replace those built in the constructor, so the saved legend symbols are what
				// Draw uses.
				m_pLegendGroup[1] = (ILegendGroup)m_oPersistStreamHelper.ReadObjectSafely(stream);
				m_pLegendGroup[2] = (ILegendGroup)m_oPersistStreamHelper.ReadObjectSafely(stream);
				m_pLegendGroup[3] = (ILegendGroup)m_oPersistStreamHelper.ReadObjectSafely(stream);
			}
			catch (Exception exp)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, exp);
				// Exit gracefully
			}
		}

		public override void Save(IStream stream, Int32 fClearDirty)
		{
			try
			{
				//call base implementation
				base.Save(stream, fClearDirty);

				//Write Legend objects
				m_oPersistStreamHelper.SaveObjectSafely(stream, m_pLegendGroup[0] as IPersist);
				// Written in index order 0 to 3, the order Load expects.
				m_oPersistStreamHelper.SaveObjectSafely(stream, m_pLegendGroup[1] as IPersist);
				m_oPersistStreamHelper.SaveObjectSafely(stream, m_pLegendGroup[2] as IPersist);
				m_oPersistStreamHelper.SaveObjectSafely(stream, m_pLegendGroup[3] as IPersist);
			}
			catch (Exception exp)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, exp);
				// Exit gracefully
			}
		}
		#endregion

		#region Private Methods

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Contact method author for information")]
		private ISymbol	GetDrawingSymbolForFeature(IFeature pFeature)
		{
			try
			{
				// Uses the same threshold and area test as GetGeometryToDraw, so both methods pick
				// marker or polygon alike. At exact equality, however, this method returns a hatch
				// while GetGeometryToDraw returns the simplified full shape.
				double dblMinAreaToRenderAsPoly = GetMinimumAreaToRenderAsPoly();
				IGeometry pGeoClone = pFeature.ShapeCopy;
				// Project needs the source spatial reference on the copy; the copy is then
				// projected to equal-area so that Area is measured in meters.
				pGeoClone.SpatialReference = pFeature.Shape.SpatialReference;
				pGeoClone.Project(m_pSpRefEqArea);
				IArea pArea = (IArea) pGeoClone;
				double trueArea = pArea.Area;
				
				// Get a fresh copy of the feature to use for rendering
				pGeoClone = pFeature.ShapeCopy;
				pGeoClone.SpatialReference = pFeature.Shape.SpatialReference;
				IPolygon pPolygon			 = (IPolygon) pGeoClone;
				ITopologicalOperator2 pComplexityTestOp = (ITopologicalOperator2) pPolygon;
				pArea = (IArea) pPolygon;
				ISymbol pSymbolToReturn = null;

				int iSUAType = pFeature.Fields.FindField("fc_subtype");
				int iSymbolAngle = pFeature.Fields.FindField("symbol_angle");
		
				// A missing fc_subtype field leaves the symbol null, so Draw skips the feature.
				if (iSUAType > -1)
				{
					if (trueArea < dblMinAreaToRenderAsPoly)
					{
						// Any subtype other than SUAS gets the non-SUAS marker from group 2.
						if (Convert.ToInt32(pFeature.get_Value(iSUAType)) == (int)aeroSpecialUseAirspaceSubtype.SUAS)
						{
							pSymbolToReturn = m_pLegendGroup[3].get_Class(0).Symbol;
						}
						else
						{
							pSymbolToReturn = m_pLegendGroup[2].get_Class(0).Symbol;
						}
					}
					else
					{
						if (Convert.ToInt32(pFeature.get_Value(iSUAType)) == (int)aeroSpecialUseAirspaceSubtype.SUAS)
						{
							// Because the field is rebound to the legend's own symbol, the
							// per-feature angle is written onto that shared symbol and stays there
							// until the next large feature.
							m_pLSym_SUA = (ILineFillSymbol) m_pLegendGroup[1].get_Class(0).Symbol;
							m_pLSym_SUA.Angle = Convert.ToDouble(pFeature.get_Value(iSymbolAngle));
							pSymbolToReturn = (ISymbol) m_pLSym_SUA;
						}
						else
						{
							m_pLSym_MOA = (ILineFillSymbol) m_pLegendGroup[0].get_Class(0).Symbol;
							m_pLSym_MOA.Angle = Convert.ToDouble(pFeature.get_Value(iSymbolAngle));
							pSymbolToReturn = (ISymbol) m_pLSym_MOA;
						}
					}
				}
				return pSymbolToReturn;
			}
			catch (Exception exp)
			{
				// Shows a message box with OID, Ident and MAPID for each failing call, then falls
				// back to the error marker.
				MessageBox.Show(String.Format(Properties.Resources.SUADrawingError, pFeature.OID, pFeature.get_Value(pFeature.Fields.FindField("Ident")), pFeature.get_Value(pFeature.Fields.FindField("MAPID"))));
				ExceptionHandler.HandleException(this.GetType().Namespace, exp);
				// Exit gracefully
			}

			return (ISymbol) m_pErrorSym;
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Contact method author for information")]
		private IGeometry GetGeometryToDraw(IFeature pFeature, ISpatialReference pMapSpatialReference)
		{
			try
			{
				double dblMinAreaToRenderAsPoly = GetMinimumAreaToRenderAsPoly();
				// Negative, so SafeBuffer shrinks the polygon inward by the band width.
				double dblTolerance = GetBufferWidth() * -1;

				// Get a fresh copy of the feature to use for rendering
				IGeometry pGeoClone = pFeature.ShapeCopy;
				pGeoClone.SpatialReference = pFeature.Shape.SpatialReference;
				// Projected to equal-area so that both the area and the buffer distance are in
				// meters.
				pGeoClone.Project(m_pSpRefEqArea);
				IArea pArea = (IArea) pGeoClone;
				double trueArea = pArea.Area;

				IPolygon pPolygon			 = (IPolygon) pGeoClone;
				ITopologicalOperator2 pComplexityTestOp = (ITopologicalOperator2) pPolygon;
				pArea = (IArea) pPolygon;
				
				// Small features become a centroid point taken from a fresh copy that has not been
				// projected.
				if (trueArea < dblMinAreaToRenderAsPoly)
				{
					// Want centroid point
					pArea = (IArea) pFeature.ShapeCopy;
					pGeoClone = pArea.Centroid;
				}
				else if (trueArea > dblMinAreaToRenderAsPoly)
				{
					// buffer inward from the boundary
					IPolygon pPolygonOuter = SafeBuffer(pPolygon, dblTolerance);
					if (pPolygonOuter != null)
					{
						IArea pOuterArea = (IArea) pPolygonOuter;
						// Zero area means the inward buffer consumed the whole polygon, for
						// example a strip narrower than twice the band width, so the full shape is
						// drawn instead.
						if (pOuterArea.Area == 0)
						{
							pGeoClone = pFeature.ShapeCopy;
							pGeoClone.Project(pMapSpatialReference);
						}
						else
						{

							pArea = (IArea) pPolygon;
							// Builds the band from the equal-area polygon as the outer edge and
							// the shrunken polygon as its holes.
							pGeoClone = GetPolyToRender(pPolygon as IPolygon3, pPolygonOuter as IPolygon3, pMapSpatialReference);						
						}
					}
					else
					{
						pGeoClone = pFeature.ShapeCopy;
						pGeoClone.Project(pMapSpatialReference);
					}
				}
				else
				{
					// Reached only when the area exactly equals the threshold; the shape is
					// simplified but not projected to the map reference.
					pGeoClone = pFeature.ShapeCopy;

					// clean up geometry before rendering
					pComplexityTestOp = (ITopologicalOperator2) pGeoClone;
					pComplexityTestOp.IsKnownSimple = false;
					pComplexityTestOp.Simplify();
				}

				return pGeoClone;
			}
			catch (Exception exp)
			{
				MessageBox.Show(String.Format(Properties.Resources.SUADrawingError, pFeature.OID, pFeature.get_Value(pFeature.Fields.FindField("Ident")), pFeature.get_Value(pFeature.Fields.FindField("MAPID"))));
				ExceptionHandler.HandleException(this.GetType().Namespace, exp);
				// Exit gracefully
				IArea pArea = (IArea) pFeature.ShapeCopy;
				// Falls back to the centroid of a copy that has not been projected.
				return pArea.Centroid;
			}
		}

		// Use this method for constant minimum rendered area
		private double GetMinimumAreaToRenderAsPoly()
		{
			// Threshold in square meters, growing with the square of the scale. At 1:500,000 it is
			// 1.52E-05 × 2.5E11 = 3.8E6, so features smaller than that draw as markers.
			return 1.52E-05 * Math.Pow(m_dblScale, 2); 
		}

		/// <summary>
		/// Page inches times scale gives ground inches, and 0.304/12 converts inches to meters. At
		/// 1:500,000 this gives 500000 × 0.075 × 0.304 / 12 = 950 m.
		/// </summary>
		private double GetBufferWidth()
		{
			// Convert scale into meters on the ground
			return (m_dblScale * c_lSuaSymbolWidthPageInches * 0.304/12);
		}

		// polygons with holes written out as clock/counter clock
		private IGeometry GetPolyToRender(IPolygon3 pOuterPoly, IPolygon3 pInnerPoly, ISpatialReference pSpRefMap)
		{
			try
			{
				// The result is assembled ring by ring. ArcObjects reads clockwise rings as
				// exteriors and counterclockwise rings as holes.
				IGeometryCollection IPolyCom = new PolygonClass();
				int i;

				// Add exterior ring of outer poly
				int iExteriorRingCount = pOuterPoly.ExteriorRingCount;
				IRing []ppOuterExtRings = new IRing[iExteriorRingCount];
				// Fills the array starting at element 0. With zero exterior rings the index
				// throws, and the catch returns null, so Draw skips the feature.
				pOuterPoly.QueryExteriorRingsEx(iExteriorRingCount, out ppOuterExtRings[0]);
				IRing pExpandedOuterRing = ppOuterExtRings[0];

				// find the largest ring, don't use first by default
				IArea pAreaChecker = (IArea) pExpandedOuterRing;
				double dblLargestAreaFound = pAreaChecker.Area;
				// Only the largest exterior ring of the equal-area polygon is kept as the band's
				// outer edge.
				for (i = 1; i <= iExteriorRingCount - 1; i++)
				{
                    IRing pIExtRing = ppOuterExtRings[i];
					pAreaChecker = (IArea) pIExtRing;
					double dblCurrentArea = pAreaChecker.Area;
                    if (dblCurrentArea > dblLargestAreaFound)
                    {
                        pExpandedOuterRing = pIExtRing;
                        dblLargestAreaFound = dblCurrentArea;
                    }
                }

				IPolyCom.AddGeometry(pExpandedOuterRing, Type.Missing, Type.Missing);

				// Add inner rings of inner poly
				IPolygon3 pOrigPoly = pInnerPoly;
				pAreaChecker = (IArea) pOrigPoly;
				iExteriorRingCount = pOrigPoly.ExteriorRingCount;
				ppOuterExtRings = new IRing[iExteriorRingCount];
				pOrigPoly.QueryExteriorRingsEx(iExteriorRingCount, out ppOuterExtRings[0]); 

				for (i = 0; i <= iExteriorRingCount-1; i++)
				{
					IRing pIExtRing = ppOuterExtRings[i];
					// Reversing the orientation turns each exterior ring of the shrunken polygon
					// into a hole, leaving a band between the two boundaries.
					pIExtRing.ReverseOrientation();
					IPolyCom.AddGeometry(pIExtRing, Type.Missing, Type.Missing);
				}
				
				IGeometry pGeo = (IGeometry) IPolyCom;
				pGeo.SpatialReference = pOuterPoly.SpatialReference;
				// IPolyCom and pGeo are the same object, so the value returned is the projected
				// polygon.
				pGeo.Project(pSpRefMap);

				return ((IGeometry) IPolyCom);
			}
			catch (Exception exp)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, exp);
				// Exit gracefully
				return null;
			}
		}

		// utility function convert polygon into outer ring polygon

		private IPolygon SafeBuffer(IGeometry pGeo, double dblTolerance)
		{

			try
			{
				IBufferConstruction pBuffer = new BufferConstructionClass();
				IGeometryCollection pGeoBufferColl = new GeometryBagClass();
				// want a polygon offset from the master boundary
	            
				IGeometry pSourceFeature = new GeometryBagClass();
				IGeometryCollection pSourceBag = (IGeometryCollection) pSourceFeature;
				pSourceFeature.SpatialReference = pGeo.SpatialReference;
				object m_oMissing = Type.Missing;
				// The geometry is placed in a bag because ConstructBuffers takes an enumeration of
				// geometries.
				pSourceBag.AddGeometry(pGeo, ref m_oMissing, ref m_oMissing);

				// get buffer zone
				pBuffer.ConstructBuffers((IEnumGeometry) pSourceFeature, dblTolerance, pGeoBufferColl);

				IGeometry pBufferGeo = pBuffer.Buffer(pGeo, dblTolerance);
				
				// Return graphics

				if (pGeoBufferColl.GeometryCount > 0)
				{
					// Only the first output polygon is returned. An empty result falls through to
					// null, and GetGeometryToDraw then draws the full shape.
					return (IPolygon) pGeoBufferColl.get_Geometry(0);
				}
                
			}
			catch (Exception exp)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, exp);
				// Exit gracefully
			}
			
			return null;
		}

		// Create a fake symbol for the purposes of rendering
		private ISymbol GetFakeSymbolForFeature(IFeature pFeature)
		{
			try
				// Adjust the outline width on the standard fake symbol to match on any given new display scale
				// 1/300 is the width of 0.0557 inches at 1:300 scale.  May need to expand to other scales/widths.
			{
				ILineSymbol pOutLine = m_pFakeSymbol.Outline;
				// At 1:500,000 the band width is 950 m, which makes the outline width about 3.17.
				// Before any Draw call the scale is 0, so the width is 0.
				pOutLine.Width = GetBufferWidth()/300;
				m_pFakeSymbol.Outline = pOutLine;
				return (ISymbol) m_pFakeSymbol;
			}
			catch (Exception exp)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, exp);
				// Exit gracefully
				return null;
			}
		}

		#endregion
	}
	#endregion
}
