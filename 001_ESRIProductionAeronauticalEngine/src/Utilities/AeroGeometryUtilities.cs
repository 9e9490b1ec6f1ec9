/*
 * Reduces polylines in geographic coordinates to two-point straight or geodesic lines, and tests
 * whether stored features already have that shape. CrossesDateline flags a line whose end
 * longitudes are more than 340 degrees apart. AdjustForDateline uses that test to push the to
 * point past plus or minus 180 and rebuild a one-segment polyline. GetStraightLineFromPolyline
 * chooses two end points and asks GetGeodesicLineFromPoints for a geodesic between them, falling
 * back to a plain segment. AreGeometriesStraightLines rebuilds each feature of a cursor that way
 * and compares the result with the original shape.
 */
using System;
using System.Linq;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
   #region internal Classes

   internal class AeroGeometryUtilities
   {
      public AeroGeometryUtilities()
      {
      }
      #region internal Methods

      /// <summary>
      /// CrossesDateline
      /// Dateline = 180 degrees
      /// </summary>
      /// <param name="ipGeometry"></param>        
      /// <returns></returns>
      public static bool CrossesDateline(IGeometry ipGeometry)
      {
         // The result stays false for any polyline whose ends are close in longitude, and also
         // when reading the points fails.
         bool blnCrossesDateline = false;
         if (ipGeometry.GeometryType == esriGeometryType.esriGeometryPolyline)
         {
            try
            {
               IPolyline ipPolyline = (IPolyline)ipGeometry;
               IPoint ipFromPoint = ipPolyline.FromPoint;
               IPoint ipToPoint = ipPolyline.ToPoint;
               // Only the two end points are compared, and interior vertices are ignored; for
               // example, 170 to -175 differ by 345 and count as crossing, while 10 to -20 differ
               // by 30 and do not.
               if (Math.Abs(ipFromPoint.X - ipToPoint.X) > 340)
               {
                  blnCrossesDateline = true;
               }
            }
            catch (Exception ex)
            {
               ExceptionHandler.HandleException(typeof(AeroGeometryUtilities).GetType().Namespace, ex);
            }
         }
         else
         {
            // This throw sits outside the try block, so callers receive it for any geometry that
            // is not a polyline.
            throw new UnsupportedGeometryException("The ipGeometry type is not ipPolyline");
         }

         return blnCrossesDateline;
      }

      /// <summary>
      /// AdjustForDateline sets the polyline with to point longitude where the longitude is normalized 
      /// to be continous.
      /// EX:  -179 lon = 181
      /// </summary>
      /// <param name="ipGeometry"></param>        
      /// <returns></returns>
      public static IGeometry AdjustForDateline(IGeometry ipGeometry)
      {
         try 
         {
            // Non-polyline input makes CrossesDateline throw; the catch below handles that and the
            // method returns null.
            if (CrossesDateline(ipGeometry))
            {

               IPolyline ipPolyline = (IPolyline)ipGeometry;
               IPoint ipFromPoint = ipPolyline.FromPoint;
               IPoint ipToPoint = ipPolyline.ToPoint;

               if ((ipFromPoint.X > 0) && (ipToPoint.X < 0))
               {
                  // Moves the to point past 180 so longitude stays continuous, e.g. from 170 to
                  // -175 gives 180 + (180 - 175) = 185.
                  ipToPoint.X = 180 + (180 - Math.Abs(ipToPoint.X));
               }
               else if ((ipFromPoint.X < 0) && (ipToPoint.X > 0))
               {

                  // A from point at exactly -180 is handled apart from other western starts: the
                  // to point is placed at -180 plus its distance from 180, so a to point of 175
                  // becomes -175.
                  if (ipFromPoint.X == -180)
                  {
                     ipToPoint.X = ipFromPoint.X + Math.Abs(180 - ipToPoint.X);
                  }
                  else
                  {
                     // Otherwise the to point goes below -180, e.g. from -170 to 175 gives -180 -
                     // 5 = -185.
                     ipToPoint.X = -180 - Math.Abs(180 - ipToPoint.X);
                  }
               }

               // Rebuild the geometry. Polyline
               ILine ipLine = new LineClass();

               // The segment is built from the adjusted from and to points, so the result always
               // has just one segment.
               ipLine.PutCoords(ipFromPoint, ipToPoint);

               IGeometryCollection ipGeometryCollection = new PolylineClass();

               ISegmentCollection ipSegmentCollection = new PathClass();

               object o = Type.Missing;
               // Type.Missing for the before and after arguments appends the segment at the end of
               // the new path.
               ipSegmentCollection.AddSegment((ISegment)ipLine, ref o, ref o);

               ipGeometryCollection.AddGeometry((IGeometry)ipSegmentCollection, ref o, ref o);

               ipPolyline = (IPolyline)ipGeometryCollection;
               // The input's spatial reference is set on the new polyline so it matches the
               // geometry it replaces.
               ipPolyline.SpatialReference = ipGeometry.SpatialReference;

               return ipPolyline;

            }
            else
            {
               // A line that does not cross is returned as the same instance, unchanged.
               return ipGeometry;
            }
         }
         catch( Exception ex )
         {
            ExceptionHandler.HandleException(typeof(AeroGeometryUtilities).GetType().Namespace, ex);
            return null;
         }
      }

      /// <summary>
      /// checks if geometry is a staight line or has multiple segments
      /// </summary>
      /// <param name="ipPolyline"></param>
      /// <returns></returns>
      public static IPolyline GetStraightLineFromPolyline(IPolyline ipPolyline)
      {
         // Remains null, and is returned as null, if any step before the geodesic or fallback
         // construction throws.
         IPolyline ipGeodesicPolyline = null;
         try
         {
            IPoint ipFromPoint = ipPolyline.FromPoint;
            IPoint ipToPoint = ipPolyline.ToPoint;

            IGeometryCollection ipGeometryCollection = ipPolyline as IGeometryCollection;
            // Only multipart polylines look for end points among vertices that lie on the
            // envelope's corners.
            if ((ipGeometryCollection != null) && (ipGeometryCollection.GeometryCount > 1))
            {
               ipFromPoint = null;
               ipToPoint = null;

               double dbXmax = ipPolyline.Envelope.XMax;
               double dbXmin = ipPolyline.Envelope.XMin;
               double dbYmax = ipPolyline.Envelope.YMax;
               double dbYmin = ipPolyline.Envelope.YMin;

               // An XMax shifted past 180 is wrapped back by 360, for example 185 becomes -175, so
               // it can match vertices stored in the normal range.
               if (dbXmax > 180)
               {
                  dbXmax -= 360;
               }
               // only do this if the geometry has continuos attributes (Crosses dateline)
               IPointCollection ipPointCollection = ipPolyline as IPointCollection;
               for (int i = 0; i < ipPointCollection.PointCount; ++i)
               {
                  IPoint ipPoint = ipPointCollection.get_Point(i);

                  // A vertex matches when it sits on a corner of the envelope. The first match
                  // becomes the from point, and each later match overwrites the to point, so the
                  // last corner found wins.
                  if ((ipPoint.X == dbXmax || ipPoint.X == dbXmin) && (ipPoint.Y == dbYmax || ipPoint.Y == dbYmin))
                  {
                     if (ipFromPoint == null)
                     {
                        ipFromPoint = (ipPoint as IClone).Clone() as IPoint;
                     }
                     else
                     {
                        ipToPoint = (ipPoint as IClone).Clone() as IPoint;
                     }
                  }
               }
            }

            // Just use the end points at this time to simplyfy
            if (ipFromPoint == null || ipToPoint == null)
            {
               // Fewer than two corner vertices were found. The choice then falls to whichever
               // pair gives the longer geodesic: the polyline's own ends, or the end of the first
               // part and the start of the last part.
               if ((ipGeometryCollection != null) && (ipGeometryCollection.GeometryCount > 1))
               {
                  ipFromPoint = ipPolyline.FromPoint;
                  ipToPoint = ipPolyline.ToPoint;

                  IPolyline ipSegpolyline = GetGeodesicLineFromPoints(ipFromPoint, ipToPoint);

                  IPoint ipMyFromPoint = (ipGeometryCollection.get_Geometry(0) as IPath).ToPoint;
                  IPoint ipMyToPoint = (ipGeometryCollection.get_Geometry(ipGeometryCollection.GeometryCount - 1) as IPath).FromPoint;

                  IPolyline ipMyPolyLine = GetGeodesicLineFromPoints(ipMyFromPoint, ipMyToPoint);

                  // If either geodesic could not be built, the polyline's own end points are kept.
                  if ((ipMyPolyLine != null) && (ipSegpolyline != null) && (ipMyPolyLine.Length > ipSegpolyline.Length))
                  {
                     ipFromPoint = (ipMyFromPoint as IClone).Clone() as IPoint;
                     ipToPoint = (ipMyToPoint as IClone).Clone() as IPoint;
                  }
               }
            }

            // The plain segment is built before the geodesic attempt so that the fallback below
            // can reuse it.
            ILine ipLine = new LineClass();

            ipLine.PutCoords(ipFromPoint, ipToPoint);

            // SEC will error, not all lines can be converted to s geodesic line use try and catch
            try
            {
               ipGeodesicPolyline = GetGeodesicLineFromPoints(ipFromPoint, ipToPoint);
            }
            catch (Exception)
            {

            }

            // Just try to create stragith line
            if (ipGeodesicPolyline == null)
            {
               // Fallback: a one-path, one-segment polyline between the chosen points, with the
               // input's spatial reference.
               IGeometryCollection ipGeometryCollection2 = new PolylineClass();

               ISegmentCollection ipSegmentCollection = new PathClass();

               object o = Type.Missing;
               ipSegmentCollection.AddSegment((ISegment)ipLine, ref o, ref o);

               ipGeometryCollection2.AddGeometry((IGeometry)ipSegmentCollection, ref o, ref o);

               ipGeodesicPolyline = (IPolyline)ipGeometryCollection2;
               ipGeodesicPolyline.SpatialReference = ipPolyline.SpatialReference;
            }

            ITopologicalOperator ipTop = (ITopologicalOperator)ipGeodesicPolyline;

            // Required, geometry attribute will not write without this
            ipTop.Simplify();



         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(typeof(AeroGeometryUtilities).Namespace, ex);
         }

         return ipGeodesicPolyline;
      }

      /// <summary>
      /// Builds a geodesic line densified by angle with parameter 15.0 and no linear unit, then
      /// returns a clone of it. Any failure returns null rather than throwing.
      /// </summary>
      private static IPolyline GetGeodesicLineFromPoints(IPoint ipFromPoint, IPoint ipToPoint)
      {
         IPolyline ipPolyline = null;
         try
         {
            IPolyline ipVariant = new PolylineClass();

            IConstructGeodetic ipConGeo = (IConstructGeodetic)ipVariant;

            ipConGeo.ConstructGeodeticLineFromPoints(esriGeodeticType.esriGeodeticTypeGeodesic, ipFromPoint, ipToPoint, null, esriCurveDensifyMethod.esriCurveDensifyByAngle, 15.0);

            ipPolyline = (ipVariant as IClone).Clone() as IPolyline;
         }
         catch (Exception)
         {
         }

         return ipPolyline;
      }

      /// <summary>
      /// Checks if all the geometries from a Feature Cursor are all straight Lines or contain multiple segments
      /// </summary>
      /// <param name="ipFeatureCursor"></param>
      /// <returns></returns>
      public static bool AreGeometriesStraightLines(IFeatureCursor ipFeatureCursor)
      {
         // False when the cursor is null or any step throws, and true for a non-null cursor with
         // no features.
         bool blnStraightLines = false;
         try
         {
            if (ipFeatureCursor != null)
            {
               IFeature ipFeature = null;
               blnStraightLines = true;
               while ((ipFeature = ipFeatureCursor.NextFeature()) != null)
               {
                  // Make a straight line
                  IPolyline ipPolyline = ipFeature.ShapeCopy as IPolyline;
                  IPolyline ipStraightLine = GetStraightLineFromPolyline(ipPolyline);
                  ITopologicalOperator ipOp = ipPolyline as ITopologicalOperator;
                  // An empty symmetric difference means the feature already matches its rebuilt
                  // straight line. The first feature that does not match ends the loop with false.
                  IGeometry ipGeometry = ipOp.SymmetricDifference(ipStraightLine);
                  if (!ipGeometry.IsEmpty)
                  {
                     blnStraightLines = false;
                     break;
                  }
               }
            }

         }
         catch (Exception ex)
         {
            blnStraightLines = false;
            ExceptionHandler.HandleException(typeof(AeroGeometryUtilities).Namespace, ex);
         }

         return blnStraightLines;
      }


      #endregion internal Methods
   }
   #endregion internal Classes
}
