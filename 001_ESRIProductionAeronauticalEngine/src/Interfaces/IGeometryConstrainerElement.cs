/*
 * Declares an element whose geometry is bound by an ElementConstrainerEnvironment. Constrain takes
 * an IPropertySet2 of parameters, and flags control editing, visibility and hiding beside the
 * read-only ID and element.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    public interface IGeometryConstrainerElement
    {
        string ID { get; }

        string DisplayName { get; set; }

        ElementConstrainerEnvironment Constrainer { get; }
        
        IGeometry ElementGeometry { get; set; }

        IElement Element { get; }

        bool IsEditable { get; set; }

        bool IsVisible { get; set; }

        bool Hidden { get; set; }

        void Constrain(IPropertySet2 ipParameters);
    }
}
