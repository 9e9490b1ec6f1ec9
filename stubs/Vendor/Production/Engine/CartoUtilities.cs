// Stand-in for the vendor framework's CartoUtilities: graphic elements built from a geometry and a symbol, and the
// layers of a map found by name or by feature class name, on the host's carto stand-ins.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public static class CartoUtilities
    {
        public static ITextElement Element_BuildTextElement(IPoint ipPoint, ITextSymbol ipTextSymbol, string sText, double dAngle)
        {
            ITextElement ipTextElement = new TextElementClass();
            if (ipTextSymbol != null)
            {
                ITextSymbol ipSymbol = (ITextSymbol)((ESRI.ArcGIS.esriSystem.IClone)ipTextSymbol).Clone();
                ipSymbol.Angle = dAngle;
                ipTextElement.Symbol = ipSymbol;
            }
            ipTextElement.Text = sText;
            ipTextElement.Geometry = ipPoint;
            return ipTextElement;
        }

        public static IFillShapeElement Element_BuildPolygonElement(IPolygon ipPolygon, IFillSymbol ipFillSymbol)
        {
            IFillShapeElement ipElement = new PolygonElementClass();
            ((IElement)ipElement).Geometry = ipPolygon;
            if (ipFillSymbol != null)
                ipElement.Symbol = ipFillSymbol;
            return ipElement;
        }

        public static ILineElement Element_BuildPolylineElement(IPolyline ipPolyline, ILineSymbol ipLineSymbol)
        {
            ILineElement ipElement = new LineElementClass();
            ((IElement)ipElement).Geometry = ipPolyline;
            if (ipLineSymbol != null)
                ipElement.Symbol = ipLineSymbol;
            return ipElement;
        }

        /// <summary>The layers of the map, group layers' members included when bSearchGroups.</summary>
        internal static IEnumerable<ILayer> Map_GetLayers(IMap ipMap, bool bSearchGroups)
        {
            for (int i = 0; i < ipMap.LayerCount; i++)
                foreach (ILayer ipLayer in Layer_GetLayers(ipMap.get_Layer(i), bSearchGroups))
                    yield return ipLayer;
        }

        private static IEnumerable<ILayer> Layer_GetLayers(ILayer ipLayer, bool bSearchGroups)
        {
            yield return ipLayer;
            ICompositeLayer ipComposite = ipLayer as ICompositeLayer;
            if (bSearchGroups && ipComposite != null)
                for (int i = 0; i < ipComposite.Count; i++)
                    foreach (ILayer ipMember in Layer_GetLayers(ipComposite.get_Layer(i), true))
                        yield return ipMember;
        }

        public static ILayer Map_GetLayerFromName(IMap ipMap, string sLayerName, bool bSearchGroups)
        {
            foreach (ILayer ipLayer in Map_GetLayers(ipMap, bSearchGroups))
                if (string.Equals(ipLayer.Name, sLayerName, StringComparison.OrdinalIgnoreCase))
                    return ipLayer;
            return null;
        }

        /// <summary>The first feature layer (groups searched) whose feature class has the given (unqualified) name and
        /// geometry type (esriGeometryAny: any); when bSelectableOnly, only a selectable layer.</summary>
        public static IFeatureLayer Map_GetFeatureLayerFromFeatureClassName(IMap ipMap, string sClassName, esriGeometryType eGeometryType, bool bSelectableOnly)
        {
            string sName = Unqualify(sClassName);
            foreach (ILayer ipLayer in Map_GetLayers(ipMap, true))
            {
                IFeatureLayer ipFeatureLayer = ipLayer as IFeatureLayer;
                if (ipFeatureLayer == null || ipFeatureLayer.FeatureClass == null || (bSelectableOnly && !ipFeatureLayer.Selectable))
                    continue;
                if (eGeometryType != esriGeometryType.esriGeometryAny && ipFeatureLayer.FeatureClass.ShapeType != eGeometryType)
                    continue;
                if (string.Equals(Unqualify(((IDataset)ipFeatureLayer.FeatureClass).Name), sName, StringComparison.OrdinalIgnoreCase))
                    return ipFeatureLayer;
            }
            return null;
        }

        /// <summary>The first feature layer (groups searched) with the given layer name and geometry type (esriGeometryAny:
        /// any); when bSelectableOnly, only a selectable layer.</summary>
        public static IFeatureLayer Map_GetFeatureLayer(IMap ipMap, string sLayerName, esriGeometryType eGeometryType, bool bSelectableOnly)
        {
            foreach (ILayer ipLayer in Map_GetLayers(ipMap, true))
            {
                IFeatureLayer ipFeatureLayer = ipLayer as IFeatureLayer;
                if (ipFeatureLayer == null || ipFeatureLayer.FeatureClass == null || (bSelectableOnly && !ipFeatureLayer.Selectable))
                    continue;
                if (eGeometryType != esriGeometryType.esriGeometryAny && ipFeatureLayer.FeatureClass.ShapeType != eGeometryType)
                    continue;
                if (string.Equals(ipFeatureLayer.Name, sLayerName, StringComparison.OrdinalIgnoreCase))
                    return ipFeatureLayer;
            }
            return null;
        }

        internal static string Unqualify(string sName)
        {
            int iDot = sName.LastIndexOf('.');
            return iDot < 0 ? sName : sName.Substring(iDot + 1);
        }
    }
}
