// Stand-in for the host's FeatureClassDescription coclass (geodatabase): the fields a new feature class
// needs (OBJECTID and a polygon SHAPE field without a spatial reference).
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("2A4C6E80-B1D3-4F57-9A1C-4C6E80B1D375")]
    public class FeatureClassDescriptionClass : ObjectClassDescriptionClass, FeatureClassDescription
    {
        public override IFields RequiredFields
        {
            get
            {
                IFieldsEdit f = (IFieldsEdit)base.RequiredFields;
                FieldClass shape = FieldClass.Make("SHAPE", esriFieldType.esriFieldTypeGeometry, 0);
                GeometryDefClass g = new GeometryDefClass();
                g.GeometryType = esriGeometryType.esriGeometryPolygon;
                shape.GeometryDef = g;
                f.AddField(shape);
                return (IFields)f;
            }
        }
    }
}
