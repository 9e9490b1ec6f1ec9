using System;
using System.Data;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Helpers of the aeronautical data loading: which chart a master feature belongs on, the
    /// attributes and position of the chart copies, dateline geometry and waypoint notes.
    /// </summary>
    public class DatabaseLoadingUtils
    {
        /// <summary>
        /// A master feature belongs on a chart when its shape meets the chart's area of interest.
        /// </summary>
        public static bool DoesFeatureBelongOnChart(IFeature pMasterFeature, IPCatInstance pPCatInstance)
        {
            IGeometry ipShape = pMasterFeature.ShapeCopy;
            IGeometry ipAOI = (pPCatInstance.RelatedAOIs == null || pPCatInstance.RelatedAOIs.Count == 0) ? null : pPCatInstance.RelatedAOIs.Item(0).Shape;
            if (ipShape == null || ipShape.IsEmpty || ipAOI == null)
                return false;
            return !((IRelationalOperator)ipAOI).Disjoint(ipShape);
        }

        /// <summary>
        /// Attributes the chart copy of a master feature: the master's attributes when
        /// <paramref name="bCopyMasterAttributes"/> is set, then the loaded values of the fields of
        /// the same names, the chart's MAPID, the master's ObjectID (MasterOID) and the chart type.
        /// </summary>
        public static void AttributeChartFeature2(IFeature pChartFeature, DataRow Flds, string sMapID, string sChartType, int iMasterOID,
            string sClassName, bool bCopyMasterAttributes, IFeature pMasterFeature)
        {
            IFields ipFields = pChartFeature.Fields;
            for (int i = 0; i < ipFields.FieldCount; i++)
            {
                IField ipField = ipFields.get_Field(i);
                if (!ipField.Editable || ipField.Type == esriFieldType.esriFieldTypeOID || ipField.Type == esriFieldType.esriFieldTypeGeometry)
                    continue;
                if (bCopyMasterAttributes && pMasterFeature != null)
                {
                    int iMaster = pMasterFeature.Fields.FindField(ipField.Name);
                    if (iMaster >= 0)
                        pChartFeature.set_Value(i, pMasterFeature.get_Value(iMaster));
                }
                if (Flds != null && Flds.Table.Columns.Contains(ipField.Name))
                    pChartFeature.set_Value(i, Flds[ipField.Name]);
            }
            SetValue(pChartFeature, "MAPID", sMapID);
            SetValue(pChartFeature, "MasterOID", iMasterOID);
            SetValue(pChartFeature, "ChartType", sChartType);
        }

        /// <summary>
        /// Moves a point feature to the longitude and latitude loaded for it (dlong/dlat, or
        /// wgs_long/wgs_lat).
        /// </summary>
        public static void MovePointFeature(IFeature pFeature, DataRow Flds)
        {
            string sX = Flds.Table.Columns.Contains("dlong") ? "dlong" : "wgs_long";
            string sY = Flds.Table.Columns.Contains("dlat") ? "dlat" : "wgs_lat";
            if (!Flds.Table.Columns.Contains(sX) || !Flds.Table.Columns.Contains(sY) || Flds[sX] is DBNull || Flds[sY] is DBNull)
                return;
            IPoint ipPoint = pFeature.ShapeCopy as IPoint;
            if (ipPoint == null)
                return;
            ipPoint.PutCoords(Convert.ToDouble(Flds[sX]), Convert.ToDouble(Flds[sY]));
            pFeature.Shape = ipPoint;
        }

        /// <summary>
        /// A line or area that crosses the dateline (its longitudes span more than half the world) is
        /// made continuous by carrying its western longitudes past 180.
        /// </summary>
        public static void UpdateDatelineGeometry(IFeature pFeature)
        {
            IGeometry ipShape = pFeature.ShapeCopy;
            IGeometryCollection ipParts = ipShape as IGeometryCollection;
            if (ipParts == null || ipShape.IsEmpty || ipShape.Envelope.Width <= 180 || !(ipShape is IPolyline || ipShape is IPolygon))
                return;
            IGeometryCollection ipNewShape = (ipShape is IPolygon) ? (IGeometryCollection)new PolygonClass() : new PolylineClass();
            object missing = Type.Missing;
            for (int iPart = 0; iPart < ipParts.GeometryCount; iPart++)
            {
                IPointCollection ipPoints = (IPointCollection)ipParts.get_Geometry(iPart);
                IPointCollection ipNewPart = (ipPoints is IRing) ? (IPointCollection)new RingClass() : new PathClass();
                for (int i = 0; i < ipPoints.PointCount; i++)
                {
                    IPoint ipPoint = ipPoints.get_Point(i);
                    if (ipPoint.X < 0)
                        ipPoint.X += 360;
                    ipNewPart.AddPoint(ipPoint, ref missing, ref missing);
                }
                ipNewShape.AddGeometry((IGeometry)ipNewPart, ref missing, ref missing);
            }
            ((IGeometry)ipNewShape).SpatialReference = ipShape.SpatialReference;
            pFeature.Shape = (IGeometry)ipNewShape;
        }

        /// <summary>
        /// The waypoint note shown on the chart: the original note, trimmed ("" when there is none).
        /// </summary>
        public static string GetWptNote(string sOriginalNote, string sChartType, bool bIsHighChart)
        {
            return sOriginalNote == null ? string.Empty : sOriginalNote.Trim();
        }

        private static void SetValue(IFeature pFeature, string sField, object oValue)
        {
            int i = pFeature.Fields.FindField(sField);
            if (i >= 0)
                pFeature.set_Value(i, oValue ?? DBNull.Value);
        }
    }
}
