using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Engine
{
    #region Interfaces

    ///<summary>A new ELEMENT interface that all Aero elements may have.</summary>
    [Guid("59901C94-1F59-4421-A4E3-42688A3E2ACF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true)]
    public interface IAeroBaseElement
    {
        ///<summary>Updates an element based on property values since construction.</summary>
        void BuildElement();
        ///<summary>The geometry for this element, used at the COP optimizer.</summary>
        IGeometry BuildGeometry { get; }
        ///<summary>Adds a child element.</summary>
        void Add(IElement ipElement);
        ///<summary>Re-creates the geomery and child elements (if possible) from the master data, 
        ///skipping strike test.</summary>
        void ElementChanged();

        ///<summary>Determines if an element is locked at the COP generalization workflow.</summary>
        bool IsLocked { get; set; }
        ///<summary>Determines if an element geometry/leader can be transformed at Pan, Zoom and Rotation.</summary>
        bool AutoTransformable { get; set; }

        ///<summary>Passes a user-defined value through a tool to an element.</summary>
        object ElementCustomProperty { get; set; }

        ///<summary>Used to communicate the shape and behavior of an element 
        ///to calling applications.</summary>
        string ElementName { get; set; }
        ///<summary>Used to communicate the shape and behavior of an element 
        ///to calling applications.</summary>
        string ElementType { get; set; }

        ///<summary>Determines the element reference scale with respect to leaders.</summary>
        double ElementReferenceScale { get; set; }
        
        ///<summary>A performance hack so that elements with points or families of points can 
        ///pre-draw them for use by their children.</summary>
        IDisplay CachedDisplay { get; }

        ///<summary>Identifies the anchor point of an element's leader.</summary>
        IPoint LeaderAnchorPoint { get; set; }
        ///<summary>Identifies the tolerance of the distance between the 
        ///Anchor Point and the element to prevent trivial leaders from drawing.</summary>
        double LeaderTolerance { get; set; }
        ///<summary>Identifies the line symbol used to draw the element's leader.</summary>
        ILineSymbol LeaderSymbol { get; set; }
        ///<summary>Determines the reference scale at which the leader length is evaluated.</summary>
        double LeaderReferenceScale { get; set; }
    }

    #endregion
}
