using System.Linq;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
   /// <summary>
   /// Utility class that contains a UID for the Element (as used in the Element Tags) and a possible modified 
   /// ESRI.ArcGIS.Carto.IElement.Geometry property to compare with others.
   /// The Element will always be the original object in the passed in graphics (at the time of the constructor).
   /// If an Geometry is set it will then be used in the geometry evaluation methods of this class.
   /// </summary>
   internal class ConstrainedElement
   {
      #region Members
      /// <summary>
      /// Tracks an element by its ID inside this graphics container instead of holding the element,
      /// so every lookup searches the container again.
      /// </summary>
      private IGraphicsContainer m_ipGraphics;
      private string m_strElementID;
      private IGeometry m_ipModifiedGeometry;
      private IGeometry m_ipRevertGeometry;
      private GeometryConstraintResultEnum m_enumStatus = GeometryConstraintResultEnum.NoResult;
      #endregion Members

      #region Constructors
      /// <summary>
      /// The constructor is the only time the ESRI.ArcGIS.Carto.IElement can be passed in.
      /// </summary>
      /// <param name="Element"></param>
      /// <param name="Graphics"></param>
      internal ConstrainedElement(IElement Element, IGraphicsContainer Graphics)
      {
         m_ipGraphics = Graphics;
         // The ID is either the constrainer element's ID or the element name; elements that share
         // one resolve to the first match.
         m_strElementID = GetUID(Element);

         //save off the original geometry just in case
         IGeometry ipOriginalGeometry = null;
         if (Element is ESRI.Production.Aeronautical.Engine.Interfaces.IGeometryConstrainerElement)
         {
           
            ipOriginalGeometry = (Element as ESRI.Production.Aeronautical.Engine.Interfaces.IGeometryConstrainerElement).ElementGeometry;
         }
         else
         {
            ipOriginalGeometry = Element.Geometry;
         }
         IClone ipClone = ipOriginalGeometry as IClone;
         // The revert geometry is a clone taken at construction, so later edits to the element do
         // not change it.
         m_ipRevertGeometry = ipClone.Clone() as IGeometry;
        
      }

      #endregion Constructors

      #region Internal Properties
      internal string ID
      {
         get
         {
            return m_strElementID;
         }
      }

      internal IElement Element
      {
         get
         {
            // Searches the container on every access and gives null once the element is gone.
            return GetElement(m_strElementID, m_ipGraphics);
         }
      }

      internal IGeometry Geometry
      {
         get
         {
            IGeometry ipGeometry = null;
            // With no element found this returns null, even if a modified geometry has been set.
            var element = Element;
            if (element != null)
            {
               if (element is ESRI.Production.Aeronautical.Engine.Interfaces.IGeometryConstrainerElement)
               {
                  ipGeometry = (element as ESRI.Production.Aeronautical.Engine.Interfaces.IGeometryConstrainerElement).ElementGeometry;
               }
               else
               {
                  ipGeometry = Element.Geometry;
               }

               // If the Modified geometry was filled....
               if (m_ipModifiedGeometry != null)
               {
                  // set it because we want to return that instead of the original.
                  ipGeometry = m_ipModifiedGeometry;
               }
            }

            return ipGeometry;
         }
         set
         {
            // Setting stores an override only; the element in the container is left as it is.
            m_ipModifiedGeometry = value;
         }
      }

      internal IGeometry RevertGeometry
      {
         get
         {
            return m_ipRevertGeometry;
         }
         set
         {
            m_ipRevertGeometry = value;
         }
      }
      internal GeometryConstraintResultEnum Status
      {
         get
         {
            return m_enumStatus;
         }
         set
         {
            m_enumStatus = value;
         }
      }

      #endregion Internal Properties

      #region Internal Methods
      /// <summary>
      /// Resets modified geometry and the status member variables.
      /// </summary>
      internal void Reset()
      {
         m_ipModifiedGeometry = null;
         // The revert geometry is not cleared here.
         m_enumStatus = GeometryConstraintResultEnum.NoResult;
      }

      #endregion Internal Methods

      #region Private Methods
      /// <summary>
      /// Returns the ID of a geometry constrainer element, otherwise the Name property of the IElementProperties obtained from the ipElement passed in.
      /// </summary>
      /// <param name="ipElement"></param>
      /// <returns></returns>
      internal static string GetUID(IElement ipElement)
      {
         string strUID = "";
         ESRI.Production.Aeronautical.Engine.Interfaces.IGeometryConstrainerElement ipGeoConstraintElement = ipElement as ESRI.Production.Aeronautical.Engine.Interfaces.IGeometryConstrainerElement;

         if (ipGeoConstraintElement != null)
         {
            strUID = ipGeoConstraintElement.ID;
         }
         else
         {
            IElementProperties3 ipElementProps = ipElement as IElementProperties3;
            // Elements that are neither constrainer elements nor IElementProperties3 make this
            // throw on null.
            strUID = ipElementProps.Name;
         }

         return strUID;
      }

      internal static IElement GetElement(string strID, IGraphicsContainer ipGraphics)
      {
         IElement ipElement = null;
         if (ipGraphics != null)
         {
            // Reset and Next restart enumeration of the shared container, so interleaved walks
            // over it interfere with each other.
            ipGraphics.Reset();
            ipElement = ipGraphics.Next();
            while (ipElement != null)
            {
               if (GetUID(ipElement) == strID)
               {
                  break;
               }
               else if (ipElement is IGroupElement3)
               {
                  // recurse through the next group element
                  ipElement = GetElement(strID, (ipElement as IGroupElement3).Elements);
                  if (ipElement != null)
                  {
                     break;
                  }
               }
               // When a group search finds nothing, the walk continues at the group's next
               // sibling.
               ipElement = ipGraphics.Next();
            }
         }
         return ipElement;
      }
      internal static IElement GetElement(string strID, IEnumElement ipGraphics)
      {
         IElement ipElement = null;
         if (ipGraphics != null)
         {
            ipGraphics.Reset();
            ipElement = ipGraphics.Next();
            while (ipElement != null)
            {
               if (GetUID(ipElement) == strID)
               {
                  break;
               }
               else if (ipElement is IGroupElement3)
               {
                  // recurse through the next group element
                  ipElement = GetElement(strID, (ipElement as IGroupElement3).Elements);
                  if (ipElement != null)
                  {
                     break;
                  }
               }
               ipElement = ipGraphics.Next();
            }
         }
         return ipElement;
      }


      #endregion Private Methods
   }
}
