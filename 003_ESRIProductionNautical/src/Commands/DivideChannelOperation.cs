/*
 * Drives the divide-channel tool through COM, returning an empty string on success and a resource
 * message otherwise. The expected order is Initalize with a map, CreateChannelFeature from the
 * current selection, PlaceCornerPoint for each corner click, then Execute to split the polygon and
 * replace the feature. Execute, PlaceCornerPoint and NumPointsPlaced all use m_pChannelFeature,
 * which is null until CreateChannelFeature has run. ClearLabels disables the channel so its corner
 * graphics are removed.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Commands
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("EEE84CF7-30AD-452d-9CCD-D2FC453C7636")]
	[ComVisible(true)]
	public class DivideChannelOperation : IDivideChannelOperation
	{
		private IMap m_ipMap;
		private IActiveView m_ipActiveView;
		/// <summary>
		/// Set by CreateChannelFeature and shared by all later calls; it is kept even when the
		/// corner check fails.
		/// </summary>
		private ChannelFeature m_pChannelFeature = null;	

		public DivideChannelOperation()
		{			
		}

		public void Initalize(IMap map)
		{
			try
			{
				Map = map;
				m_ipActiveView = map as IActiveView;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
			}
		}

		public IMap Map
		{
			get { return m_ipMap; }
			set { m_ipMap = value; }
		}
		public void ClearLabels()
		{
			try
			{
				if (m_pChannelFeature != null)
				{
					m_pChannelFeature.Enabled = false;
					m_ipActiveView.Refresh();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
			}
		}
		/// <summary>
		/// Only the first selected feature is used; it must be a polygon whose channel reports at
		/// least four possible corners, otherwise the selection is cleared and an error message
		/// returned.
		/// </summary>
		public string CreateChannelFeature()
		{			
			try
			{
				bool bSuccessful = false;
				IEnumFeature ipEnumFeature = Map.FeatureSelection as IEnumFeature;				
				ipEnumFeature.Reset();
				((IEnumFeatureSetup) ipEnumFeature).AllFields = true;
				IFeature ipFeature = ipEnumFeature.Next();
				if (ipFeature != null)
				{
					//only create channel features for polygons
					if (ipFeature.Shape.GeometryType == esriGeometryType.esriGeometryPolygon)
					{
						m_pChannelFeature = new ChannelFeature(ipFeature, Map);
						if (m_pChannelFeature.PotentialCornerCount() >= 4)
						{							
							bSuccessful = true;
						}
					}
				}
				if (bSuccessful == false)
				{					
					Map.ClearSelection();
					return Resources.DivideChannelToolERROR_UnableToCreateChannel;
				}
				else
				{
					m_ipActiveView.Refresh();
				}
			}
			catch (Exception ex)
			{					
				ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
				return Resources.DivideChannelToolERROR_ExceptionCreatingChannelFeature;			
			}
			return "";
		}

		/// <summary>
		/// Does nothing and returns an empty string unless the channel is enabled with exactly four
		/// points placed.
		/// </summary>
		public string Execute(int iNumDivisions,int iResolution, int iDivideMethod)
		{
			try
			{
				string returnString = "";				
				IPolygon ipNewPoly = new PolygonClass();
				IGeometryCollection ipNewPolyCollection = new GeometryBag() as IGeometryCollection;
				if (m_pChannelFeature.Enabled == true)
				{					
					if (m_pChannelFeature.NumPointsPlaced == 4)
					{
						ISpatialReference ipSRef = m_pChannelFeature.Feature.Shape.SpatialReference;
						(ipNewPolyCollection as IGeometryBag).SpatialReference = ipSRef;						
						// Method 1 splits without a resolution; any other value uses the
						// resolution-based split.
						if (iDivideMethod == 1)
						{							
							returnString = m_pChannelFeature.CreateSplitPoly3(ref ipNewPolyCollection, iNumDivisions);
						}
						else
						{
							returnString = m_pChannelFeature.CreateSplitPoly4(ref ipNewPolyCollection, iNumDivisions,iResolution);
						}						

						if (returnString == "")
						{
							// The selection is cleared only after the replacement succeeds.
							if (ReplaceFeature(m_pChannelFeature.Feature,ipNewPolyCollection) == true)
							{
								if (Map.SelectionCount > 0)
								{
									Map.ClearSelection();
								}
							}
							else
							{
								return Resources.DivideChannelToolERROR_ReplaceFeatureFailed;
							}
						}
						else
						{
							return returnString;
						}
					}
				}
				m_ipActiveView.Refresh();

			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
				return Resources.DivideChannelToolERROR_ExceptionExecutingDivideChannel;
			}
			return "";
		}

		public void PlaceCornerPoint(IPoint ipPoint, bool bAnchor, int iSearchPixels)
		{
			try
			{
				// The search distance is passed by reference to CloserPoint.
				double dSearchDistance = iSearchPixels + .01;
				CornerPoint pCornerPoint =null;
				CornerPoint pThisCornerPoint = null;
				bool bMatchFound = false;
				if (m_pChannelFeature.Enabled == true)
				{
					pThisCornerPoint = m_pChannelFeature.CloserPoint(ipPoint,ref  dSearchDistance);
					if (pThisCornerPoint != null)
					{
						pCornerPoint = pThisCornerPoint;
						bMatchFound = true;
					}
				}
				if (bMatchFound)
				{
					// bAnchor chooses between making the found corner the anchor and toggling it
					// as a selected corner.
					if (bAnchor)
					{
						m_pChannelFeature.SetAnchor(pCornerPoint);
					}
					else
					{
						m_pChannelFeature.SetSelected(pCornerPoint);
					}
					m_ipActiveView.Refresh();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
			}
		}

		/// <summary>
		/// Reports 0 while the channel is disabled.
		/// </summary>
		public int NumPointsPlaced
		{
			get
			{
				if (m_pChannelFeature.Enabled == true)
				{
					return m_pChannelFeature.NumPointsPlaced;
				}
				return 0;
			}
		}

		/// <summary>
		/// Creates one feature per polygon in the same class, copying every editable attribute
		/// except the shape, name, long name and nautical OID fields, then deletes the original.
		/// </summary>
		private bool ReplaceFeature(IFeature ipFeature, IGeometryCollection ipNewPolygons)
		{
			bool bSuccessful = false;
			try
			{
				IFeatureClass ipNewFeatClass = ipFeature.Table as IFeatureClass;                
				string strShapeField = ipNewFeatClass.ShapeFieldName;
				string strNameField = Resources.DivideChannelToolNameFieldName;
				string strLongNameField = Resources.DivideChanneToolLongNameFieldName;
				string strFeatureOID = Resources.DivideChannelToolNauticalOIDFieldName;
				IField ipField = null;
				IGeometry ipGeometry = new PolygonClass();
				for (int i = 0; i < ipNewPolygons.GeometryCount; i++)
				{
					IFeature ipNewFeature = ipNewFeatClass.CreateFeature();
					//Populate the fields
					for (int j = 0; j < ipNewFeature.Fields.FieldCount; j++)
					{
						ipField = ipNewFeature.Fields.get_Field(j);
						if (ipField.Editable == true)
						{
							if (false == ipField.Name.Equals(strShapeField))
							{
								if (false == ipField.Name.Equals(strNameField) && false == ipField.Name.Equals(strLongNameField) && false == ipField.Name.Equals(strFeatureOID))
								{
									// Copying by index j works because the new feature belongs to
									// the same class and so has the same field layout.
									ipNewFeature.set_Value(j, ipFeature.get_Value(j));
								}
							}
						}
					}
					ipGeometry = ipNewPolygons.get_Geometry(i) as IGeometry;					
					ipNewFeature.Shape = ipGeometry as IGeometry;
					ipNewFeature.Store();										
				}
				// Reached only after every new feature is stored; an exception earlier returns
				// false and leaves the original in place.
				ipFeature.Delete();				
				bSuccessful = true;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
			}			
			return bSuccessful;
		}

	}
}
