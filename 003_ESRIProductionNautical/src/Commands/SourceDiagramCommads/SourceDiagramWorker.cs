/*
 * Builds a source diagram layer. The features of a restrictive layer are unioned into one area.
 * Source features that intersect it are grouped by the value of a chosen field, and each group
 * becomes one polygon, clipped to that area, in a freshly recreated feature class. That class is
 * then added as a layer to a smaller map frame on the page layout. An instance is made through
 * CreateInstance and then run with Execute. Each step returns null when it cannot go on, which
 * ends Execute early with no layer added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands.SourceDiagramCommads
{
    /// <summary>
    /// Makes preparation and creates feature representing SOURCE_filter values
    /// </summary>
    [Guid("F7C605E3-7AE9-46DE-99E5-6A0116B58231")]
    public sealed class SourceDiagramWorker : ISourceDiagramWorker
    {
        #region Constants

        /// <summary>
        /// The new diagram frame gets one tenth of the width and height of the main map frame.
        /// </summary>
        public const int SOURCE_DIAGRAM_FRAME_SCALE_FACTOR = 10;

        #endregion

        #region Properties

        public FeatureLayerWrapper RestrictiveFeatureLayerWrapper { get; private set; }
        public FeatureLayerWrapper SourceFeatureLayerWrapper { get; private set; }
        public IField UnionField { get; private set; }
        public IPageLayout PageLayout { get; private set; }
        public string SourceDiagramLayerName { get; private set; }
        public string SourceDiagramMapName { get; private set; }
        /// <summary>
        /// Set to true only after the diagram layer has been added to the map; it stays false when
        /// Execute ends early.
        /// </summary>
        public bool TOCItemsWereChanged { get; private set; }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Creates new <see cref="ISourceDiagramWorker"/> instance
        /// </summary>
        /// <param name="restrictiveFeatureLayerWrapper"></param>
        /// <param name="sourceFeatureLayerWrapper"></param>
        /// <param name="unionField"></param>
        /// <param name="strDestinationLayerName"></param>
        /// <param name="strDestinationMapName"></param>
        /// <param name="pageLayout"></param>
        /// <returns></returns>
        public static SourceDiagramWorker CreateInstance(FeatureLayerWrapper restrictiveFeatureLayerWrapper,
                                                         FeatureLayerWrapper sourceFeatureLayerWrapper,
                                                         IField unionField, string strDestinationLayerName,
                                                         string strDestinationMapName, IPageLayout pageLayout)
        {
            // Any null argument, or an empty layer or map name, gives null instead of an
            // exception, so callers must check the result before calling Execute.
            if (restrictiveFeatureLayerWrapper == null) return null;
            if (sourceFeatureLayerWrapper == null) return null;
            if (string.IsNullOrEmpty(strDestinationLayerName)) return null;
            if (string.IsNullOrEmpty(strDestinationMapName)) return null;
            if (unionField == null) return null;
            if (pageLayout == null) return null;

            return new SourceDiagramWorker
                {
                    RestrictiveFeatureLayerWrapper = restrictiveFeatureLayerWrapper,
                    SourceFeatureLayerWrapper = sourceFeatureLayerWrapper,
                    UnionField = unionField,
                    SourceDiagramLayerName = strDestinationLayerName,
                    SourceDiagramMapName = strDestinationMapName,
                    PageLayout = pageLayout
                };
        }

        /// <summary>
        /// Executes preparation and creation of source diagram
        /// </summary>
        public void Execute()
        {
            // The steps depend on one another: the restrictive area selects the source rows, the
            // rows give the groups, and the groups fill the new class.
            IGeometry ipGeometry = GetRestrictiveGeometry();
            if (ipGeometry == null)
                return;
            IEnumerable<IRow> rows = GetFilteredRows(ipGeometry);
            if (rows == null)
                return;
            Dictionary<object, List<IGeometry>> geometriesByFieldValue = GroupGeometriesByFieldValue(rows);
            if (geometriesByFieldValue == null)
                return;

            // The destination class is rebuilt in the source layer's workspace, with one attribute
            // field copying the union field's name and type, and the source class's spatial
            // reference; any existing class with that name is deleted first.
            IFeatureClass ipFeatureClass = SourceDiagramUtility.CreateFeatureClass(SourceFeatureLayerWrapper.Workspace,
                                                                                   SourceDiagramLayerName,
                                                                                   new[]
                                                                                       {
                                                                                           DatabaseUtility.CreateField(
                                                                                               UnionField.Name,
                                                                                               UnionField.Type)
                                                                                       },
                                                                                   ((IGeoDataset) SourceFeatureLayerWrapper.FeatureLayer.
                                                                                       FeatureClass).SpatialReference,
                                                                                   Resources.SourceDiagramMessageCaption);
            if (ipFeatureClass == null)
                return;

            // Features are written before the layer is created and added, so the layer is complete
            // when it appears in the map.
            FillDestinationFeatureClass(ipFeatureClass, geometriesByFieldValue, ipGeometry);
            IMapFrame ipMapFrame = SourceDiagramUtility.CreateMapFrame(PageLayout, SourceDiagramMapName,
                                                                       SOURCE_DIAGRAM_FRAME_SCALE_FACTOR);
            IMap ipMap = ipMapFrame.Map;
            ipMap.AddLayer((ILayer) CartoUtility.CreateFeatureLayer(ipFeatureClass, SourceDiagramLayerName));
            TOCItemsWereChanged = true;
        }

        #endregion

        #region Private Instance Methods

        /// <summary>
        /// Obtains restrictive <see cref="IGeometry"/>
        /// </summary>
        /// <returns></returns>
        private IGeometry GetRestrictiveGeometry()
        {
            // The area is the union of every restrictive row the wrapper returns for a null
            // filter.
            var ipOutputSpatialReference = ((IGeoDataset) ((IFeatureLayer) RestrictiveFeatureLayerWrapper.Item).FeatureClass).SpatialReference;
            IRow[] restricteRows = RestrictiveFeatureLayerWrapper.GetRows(null, true).ToArray();
            // ShapeCopy gives each feature's shape as a copy, so the union does not operate on the
            // features' own geometries.
            return
                GeometryUtility.Union(
                    new List<IGeometry>(
                        RestrictiveFeatureLayerWrapper.GetRows(null, true).Cast<IFeature>().Select(
                            feature => feature.ShapeCopy).Cast<IGeometry>()));
        }
        
        /// <summary>
        /// Obtains SOURCE_DIAGRAM <see cref="IRow"/>'s intersected with extent
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        private IEnumerable<IRow> GetFilteredRows(IGeometry geometry)
        {
            ISpatialReference ipOutputSpatialReference =
                ((IGeoDataset) ((IFeatureLayer) SourceFeatureLayerWrapper.Item).FeatureClass).SpatialReference;

            // The restrictive area is projected into the source class's coordinate system and
            // simplified, so the spatial filter compares geometries in one system.
            IGeometry ipProjectedGeometry = GeometryUtility.Simplify(GeometryUtility.ProjectGeometry(geometry,
                                                                                                     ipOutputSpatialReference));
            ISpatialFilter ipSpatialFilter =
                CartoUtility.GetSpatialFilter(((IFeatureLayer) SourceFeatureLayerWrapper.Item).FeatureClass,
                                              ipProjectedGeometry, esriSpatialRelEnum.esriSpatialRelIntersects);
            IRow[] ipRows = SourceFeatureLayerWrapper.GetRows(ipSpatialFilter, false).ToArray();
            // When no source feature intersects the area, the user is told and null stops Execute
            // before any class is deleted or created.
            if (ipRows.Count() == 0)
            {
                MessageBox.Show(Resources.SourceDiagramSourceFeaturesAreMissing, Resources.SourceDiagramMessageCaption);
                return null;
            }
            return ipRows;
        }

        /// <summary>
        /// Groups passed <see cref="IGeometry"/>'ies by UNION field value 
        /// </summary>
        /// <param name="rows"></param>
        /// <returns></returns>
        private Dictionary<object, List<IGeometry>> GroupGeometriesByFieldValue(IEnumerable<IRow> rows)
        {
            var dicFieldValueGeometryPairs = new Dictionary<object, List<IGeometry>>();

            // The union field is located in the source table; if it is not found, null stops
            // Execute.
            int intUnionField = SourceFeatureLayerWrapper.Table.FindField(UnionField.Name);
            if (intUnionField == -1)
                return null;

            foreach (IRow ipRow in rows)
            {
                object ipValue = DatabaseUtility.GetValue(ipRow, intUnionField);
                // Rows with a null value in the union field are left out of the diagram.
                if (ipValue != null)
                {
                    // Keys are compared by the boxed values' equality, so two rows each holding 5
                    // in the field share one list.
                    if (!dicFieldValueGeometryPairs.ContainsKey(ipValue))
                        dicFieldValueGeometryPairs.Add(ipValue, new List<IGeometry>());
                    dicFieldValueGeometryPairs[ipValue].Add(((IFeature) ipRow).ShapeCopy);
                }
            }
            return dicFieldValueGeometryPairs;
        }

        /// <summary>
        /// Fills destination feature class with the values, created by geometry unions, grouped by field value 
        /// </summary>
        /// <param name="destinationFeatureClass"></param>
        /// <param name="geometriesByFieldValue"></param>
        /// <param name="restrictiveGeometry"></param>
        private void FillDestinationFeatureClass(IFeatureClass destinationFeatureClass,
                                                 Dictionary<object, List<IGeometry>> geometriesByFieldValue,
                                                 IGeometry restrictiveGeometry)
        {
            // If the copied field is not found in the new class, nothing is written and the class
            // stays empty.
            int intUnionField = ((ITable) destinationFeatureClass).FindField(UnionField.Name);
            if (intUnionField == -1)
                return;

            // The restrictive area is projected into the destination class's coordinate system,
            // which was taken from the source class when the class was created.
            var ipProjectedRestrictiveGeometry = GeometryUtility.ProjectGeometry(restrictiveGeometry,
                                                                                 ((IGeoDataset) destinationFeatureClass).SpatialReference);

            foreach (var pair in geometriesByFieldValue)
            {
                // One feature is written per distinct field value; for example, values A with
                // three shapes and B with one give two features.
                IRow row = ((ITable)destinationFeatureClass).CreateRow();
                DatabaseUtility.SetValue(row, intUnionField, pair.Key);

                // Each group's shapes are merged and then cut to the restrictive area, so no
                // diagram polygon extends past it.
                var geometry = GeometryUtility.GetGeometryIntersection(
                    GeometryUtility.Union(pair.Value),
                    ipProjectedRestrictiveGeometry);

                ((IFeature)row).Shape = geometry;
                row.Store();
            }
        }

        #endregion
    }
}
