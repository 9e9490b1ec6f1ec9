using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.CartoUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using System.Data;
using System.IO;
using System.Collections;

namespace ESRI.Production.Nautical.Common.Utilities
{
    /// <summary>
    /// Utility class for carto event and ECO objects
    /// </summary>
    public static class CartoUtility
    {
        #region Feature Layer

        /// <summary>
        /// Finds the rows.
        /// </summary>
        /// <param name="featureLayer">The input feature layer.</param>
        /// <param name="queryFilter">The input query filter.</param>
        /// <param name="selectionOnly">if set to <c>true</c> only find features in the feature layer's selection set.</param>
        /// <returns>The row enumeration.</returns>
        public static IEnumerable<IRow> FindRows(
            this IFeatureLayer featureLayer, IQueryFilter queryFilter, bool selectionOnly)
        {
            // The OBJECTID field (usually) should be included in the out fields of the query filter.
            ICursor cursor = null;
            // Either path returns a lazy cursor; rows are only read as the caller enumerates the
            // result.
            if (!selectionOnly)
            {
                // Recycling is off so each returned row is a separate object and may be kept after
                // the loop moves on.
                cursor = (ICursor) featureLayer.FeatureClass.Search(queryFilter, false);
            }
            else
            {
                ((IFeatureSelection) featureLayer).SelectionSet.Search(queryFilter, false, out cursor);
            }

            return DatabaseUtility.GetRows(cursor);
        }

        /// <summary>
        /// Finds the features.
        /// </summary>
        /// <param name="queryFilter">The query filter.</param>
        /// <param name="recycling">True to recycle the feature buffer.</param>
        /// <returns>The feature enumeration.</returns>
        public static IEnumerable<IFeature> FindFeatures(this IFeatureClass featureClass, IQueryFilter queryFilter,
            bool recycling = false)
        {
            // The OBJECTID field (usually) should be included in the out fields of the query filter.
            return DatabaseUtility.GetRows((ICursor) featureClass.Search(queryFilter, recycling)).Cast<IFeature>();
        }

        #endregion

        #region Selection Set

        /// <summary>
        /// Finds the rows.
        /// </summary>
        /// <param name="selectionSet">The input selection set.</param>
        /// <param name="queryFilter">The input query filter.</param>
        /// <returns>The row enumeration.</returns>
        public static IEnumerable<IRow> FindSelectedRows(this ISelectionSet selectionSet, IQueryFilter queryFilter)
        {
            // The OBJECTID field (usually) should be included in the out fields of the query filter.
            ICursor cursor;
            // Recycling is off, so each row is a separate object.
            selectionSet.Search(queryFilter, false, out cursor);
            return DatabaseUtility.GetRows(cursor);
        }

        /// <summary>
        /// Finds the rows for update.
        /// </summary>
        /// <param name="queryFilter">The query filter.</param>
        /// <returns>The row enumeration.</returns>
        public static IEnumerable<IRow> UpdateSelectedRows(this ISelectionSet2 selectionSet, IQueryFilter queryFilter)
        {
            // The OBJECTID field (usually) should be included in the out fields of the query filter.
            ICursor cursor = null;
            // Update returns an update cursor, so rows from it can be written back or deleted
            // through that cursor.
            selectionSet.Update(queryFilter, false, out cursor);
            return DatabaseUtility.GetRows(cursor);
        }

        /// <summary>
        /// Removes by OID.
        /// </summary>
        /// <param name="oid">The OID of the feature to remove from the selection set.</param>
        public static void Remove(this ISelectionSet selectionSet, int oid)
        {
            // RemoveList takes a count and a reference to the first OID; a count of one removes
            // just this OID.
            selectionSet.RemoveList(1, ref oid);
        }

        #endregion

        #region Map

        /// <summary>
        /// Gets the layers. The layer enumeration is released when the enumeration ends or is disposed.
        /// </summary>
        /// <typeparam name="TLayer">The type of Layer to return.</typeparam>
        /// <param name="map">The map.</param>
        /// <returns>The layer enumeration.</returns>
        public static IEnumerable<TLayer> GetLayers<TLayer>(this IMap map)
        {
            IEnumLayer enumLayer = null;
            try
            {
                UID uid = new UIDClass();
                // Layers are filtered by the interface GUID of TLayer, so TLayer must be a COM
                // interface such as IFeatureLayer; braced "B" format is the form UID expects.
                uid.Value = typeof(TLayer).GUID.ToString("B");
                // True makes the search recurse into group layers, so nested layers are included.
                enumLayer = map.Layers[uid, true];
                enumLayer.Reset();

                // The enumeration ends at the first null from Next, so a null layer inside the map
                // cannot be returned.
                for (TLayer layer = (TLayer) enumLayer.Next(); layer != null; layer = (TLayer) enumLayer.Next())
                {
                    yield return layer;
                }
            }
            finally
            {
                // Runs when the caller finishes or disposes the enumeration; one that stops early
                // and never disposes keeps the COM enumerator alive.
                DotNETUtility.Release(enumLayer);
            }
        }

        /// <summary>
        /// Gets the standalone tables.
        /// </summary>
        /// <param name="map">The map.</param>
        /// <returns>The standalone table enumeration.</returns>
        public static IEnumerable<IStandaloneTable> GetStandaloneTables(this IMap map)
        {
            // The count is read again on every pass, so tables added or removed while enumerating
            // change the range.
            for (var i = 0; i < ((IStandaloneTableCollection) map).StandaloneTableCount; i++)
            {
                IStandaloneTable standaloneTable = ((IStandaloneTableCollection) map).StandaloneTable[i];
                yield return standaloneTable;
            }
        }

        /// <summary>
        /// Gets the items in the map.
        /// </summary>
        /// <param name="map">The map.</param>
        /// <returns>The item enumeration.</returns>
        public static IEnumerable<object> GetItems(this IMap map)
        {
            // All layers come first, then standalone tables; callers must type-test each item.
            return map.GetLayers<ILayer>().Select(layer => layer as object).Concat(map.GetStandaloneTables().Select(table => table as object));
        }

        /// <summary>
        /// Gets all feature layers, and wraps them in a <see cref="FeatureLayerWrapper"/>.
        /// </summary>
        /// <param name="map">The map.</param>
        /// <returns>The wrapped feature layer enumeration.</returns>
        public static IEnumerable<FeatureLayerWrapper> GetFeatureLayerWrappers(this IMap map)
        {
            // Layers with a broken data source have no feature class and are skipped rather than
            // wrapped.
            foreach (IFeatureLayer layer in map.GetLayers<IFeatureLayer>().Where(layer => layer.FeatureClass != null))
            {
                yield return FeatureLayerWrapper.CreateInstance(layer);
            }
        }

        /// <summary>
        /// Creates a feature layer for the feature class.
        /// </summary>
        /// <param name="featureClass">The feature class.</param>
        /// <param name="name">The name.</param>
        /// <returns>The feature layer.</returns>
        public static IFeatureLayer CreateFeatureLayer(IFeatureClass featureClass, string name)
        {
            return new FeatureLayerClass { FeatureClass = featureClass, Name = name };
        }

        #endregion

        #region Feature Class

        /// <summary>
        /// Gets the spatial filter.
        /// </summary>
        /// <param name="featureClass">The feature class.</param>
        /// <param name="geometry">The geometry.</param>
        /// <param name="filterSpatialReference">The filter spatial reference.</param>
        /// <returns>The spatial filter.</returns>
        public static ISpatialFilter GetSpatialFilter(
            this IFeatureClass featureClass, IGeometry geometry, esriSpatialRelEnum filterSpatialReference)
        {
            // The filter searches the class's own shape field, so it only fits this feature class
            // or one with the same shape field name.
            return new SpatialFilterClass
                   {
                       Geometry = geometry,
                       SpatialRel = filterSpatialReference,
                       GeometryField = featureClass.ShapeFieldName
                   };
        }

        #endregion

        #region Ease of Use / Wrapper Methods

        /// <summary>
        /// Finds the feature layer by name.
        /// </summary>
        /// <param name="map">The map.</param>
        /// <param name="layerName">Name of the layer.</param>
        /// <param name="ignoreCase">Ignore case when comparing the layer name or not</param>
        /// <returns>The feature layer.</returns>
        public static IFeatureLayer FindFeatureLayerByName(this IMap map, string layerName, bool ignoreCase = false)
        {
            return map.FindFeatureLayersByName(layerName, ignoreCase).FirstOrDefault();
        }

        /// <summary>
        /// Finds the feature layers by name.
        /// </summary>
        /// <param name="map">The map.</param>
        /// <param name="layerName">Name of the layer.</param>
        /// <param name="ignoreCase">Ignore case when comparing the layer name or not</param>
        /// <returns>The feature layer enumeration.</returns>
        public static IEnumerable<IFeatureLayer> FindFeatureLayersByName(this IMap map, string layerName, bool ignoreCase = false)
        {
            // A layer matches on its plain name or on the name qualified for the layer's
            // workspace, so both forms of the name find it. A layer without a feature class (a
            // broken data source) is skipped.
            return map.GetLayers<IFeatureLayer>().Where(l => l.FeatureClass != null && (string.Compare(l.Name, layerName, ignoreCase) == 0 || string.Compare(l.Name, DatabaseUtility.GetFullDatasetName(((IDataset) l.FeatureClass).Workspace, layerName), ignoreCase) == 0));
        }

        /// <summary>
        /// Determines whether [is layer on map] [the specified map].
        /// </summary>
        /// <param name="map">The map.</param>
        /// <param name="layerName">Name of the layer.</param>
        /// <param name="ignoreCase">Ignore case when comparing the layer name or not</param>
        /// <returns>True if the layer is on the map.</returns>
        public static bool IsLayerOnMap(this IMap map, string layerName, bool ignoreCase = false)
        {
            // Same matching rule as FindFeatureLayersByName, but stops at the first hit.
            return map.GetLayers<IFeatureLayer>().Any(l => l.FeatureClass != null && (string.Compare(l.Name, layerName, ignoreCase) == 0 || string.Compare(l.Name, DatabaseUtility.GetFullDatasetName(((IDataset) l.FeatureClass).Workspace, layerName), ignoreCase) == 0));
        }

        /// <summary>
        /// Reads the feature renderer.
        /// </summary>
        /// <param name="xmlFileName">Name of the XML file.</param>
        /// <param name="rendererName">Name of the renderer.</param>
        /// <returns>The feature renderer.</returns>
        public static IFeatureRenderer ReadFeatureRenderer(string xmlFileName, string rendererName)
        {
            // A missing file yields null rather than an exception; so does a name not present in
            // the file or a stored object that is not a renderer.
            if (!File.Exists(xmlFileName))
            {
                return null;
            }

            string xmlString = File.ReadAllText(xmlFileName);
            return xmlString.DeserializePropertySet().GetProperty(rendererName) as IFeatureRenderer;
        }

        /// <summary>
        /// Writes the feature renderer.
        /// </summary>
        /// <param name="featureRenderer">The feature renderer.</param>
        /// <param name="xmlFileName">Name of the XML file.</param>
        /// <param name="rendererName">Name of the renderer.</param>
        public static void WriteFeatureRenderer(this IFeatureRenderer featureRenderer, string xmlFileName, string rendererName)
        {
            var propertySet = new PropertySetClass();
            // The file holds one property set with only this renderer, so writing overwrites any
            // other renderers stored in the same file.
            propertySet.SetProperty(rendererName, featureRenderer);
            string xmlString = propertySet.SerializePropertySet();
            File.WriteAllText(xmlFileName, xmlString);
        }

        #endregion
        /// <summary>
        /// Copies over the annotation properties from one annotation layer to another.
        /// </summary>
        /// <param name="destGeoFeatureLayer">The destination geo feature layer.</param>
        /// <param name="sourceAnnotaionPropertirs">The source annotation properties.</param>
        public static void SetAnnotationProperties(this IGeoFeatureLayer destGeoFeatureLayer,
                                                                  IAnnotateLayerPropertiesCollection sourceAnnotaionPropertirs)
        {
            // Names of every field on the destination class; each label expression below must only
            // reference names from this list.
            var destFeatureClassFields = destGeoFeatureLayer.FeatureClass.Fields.GetFields().Select(f => f.Name).ToArray();
            // Validates all label classes before assigning anything, so the destination is either
            // given the whole source collection or left unchanged.
            foreach (ILabelEngineLayerProperties2 labelEngineLayerProperties in sourceAnnotaionPropertirs.GetLabelEngineLayerProperties())
            {
                string expression = labelEngineLayerProperties.Expression;
                var annotationExpressionEngine = labelEngineLayerProperties.ExpressionParser;

                IAnnotationExpressionParser annotationExpressionParser;
                if (labelEngineLayerProperties.IsExpressionSimple)
                {
                    // A simple expression is a field expression with no code body, so it is parsed
                    // as an expression rather than as a FindLabel function.
                    annotationExpressionParser = annotationExpressionEngine.SetExpression("", expression);
                }
                else
                {
                    // An advanced expression is code whose entry point must be named FindLabel;
                    // its attributes are read from that function.
                    annotationExpressionParser = annotationExpressionEngine.SetCode(expression, "FindLabel");
                }

                int line = 0;
                int start = 0;
                string error = "";
                // A parse error is only reported here and does not stop the copy; the attribute
                // check below still runs on whatever the parser produced.
                annotationExpressionParser.LastError(ref line, ref start, ref error);
                if (error.Length > 0)
                {
                    ESRI.Production.Engine.ExceptionHandler.WriteMessage("NauticalDesktop:GenerateSourceDiagram", "Labeling expression is wrong");
                }

                // One field used by any label class that is missing on the destination aborts the
                // whole copy, not just that class.
                for (int i = 0; i < annotationExpressionParser.AttributeCount; i++)
                {
                    if (!destFeatureClassFields.Contains(annotationExpressionParser.get_Attribute(i)))
                    {
                        // Returns without touching the destination, so a partial field match
                        // leaves the existing annotation properties in place.
                        return; 
                    }
                }

            }

            // Assigns the source collection itself rather than a copy, so both layers may then
            // share the same label settings.
            destGeoFeatureLayer.AnnotationProperties = sourceAnnotaionPropertirs;
        }

        /// <summary>
        /// Gets the label engine layer properties.
        /// </summary>
        /// <param name="annotateLayerPropertiesCollection">The annotate layer properties collection.</param>
        /// <returns>The label engine layer properties enumeration.</returns>
        public static IEnumerable<ILabelEngineLayerProperties2> GetLabelEngineLayerProperties(this IAnnotateLayerPropertiesCollection annotateLayerPropertiesCollection)
        {
            for (int i = 0; i < annotateLayerPropertiesCollection.Count; i++)
            {
                IAnnotateLayerProperties annotateLayerProperties;
                IElementCollection placedElements;
                IElementCollection unplacedElements;
                // Placed and unplaced element collections are required out parameters and are not
                // used.
                annotateLayerPropertiesCollection.QueryItem(i, out annotateLayerProperties, out placedElements, out unplacedElements);

                // The cast throws if any item in the collection is not a label engine properties
                // object.
                yield return (ILabelEngineLayerProperties2) annotateLayerProperties;
            }
        }

        /// <summary>
        /// Gets the related feature class.
        /// </summary>
        /// <param name="annoFeature">The anno feature.</param>
        /// <returns>The related feature class.</returns>
        public static IFeatureClass GetRelatedFeatureClass(this IAnnotationFeature annoFeature)
        {
            // Throws if the feature's class has no annotation extension; a class with one but no
            // linked feature class gives null.
            IAnnotationClassExtension annoClassExtension = (IAnnotationClassExtension) ((IFeature) annoFeature).Class.Extension;
            return annoClassExtension.LinkedFeatureClass;
        }

        /// <summary>
        /// Gets the linked feature.
        /// </summary>
        /// <param name="annoFeature">The anno feature.</param>
        /// <returns>The linked feature.</returns>
        public static IFeature GetLinkedFeature(this IAnnotationFeature annoFeature)
        {
            // Despite the name, this is the OID of the linked feature, passed to GetFeature below.
            int linkedFeatureIndex = annoFeature.LinkedFeatureID;
            IFeatureClass relatedFeatureClass = annoFeature.GetRelatedFeatureClass();
            // Annotation not linked to a feature class returns null instead of failing.
            if (relatedFeatureClass == null)
            {
                return null;
            }

            return relatedFeatureClass.GetFeature(linkedFeatureIndex);
        }

        /// <summary>
        /// Gets the selected OIDs.
        /// </summary>
        /// <param name="selectionSet">The selection set.</param>
        /// <returns>The OID enumeration.</returns>
        public static IEnumerable<int> GetSelectedOIDs(this ISelectionSet selectionSet)
        {
            IEnumIDs enumIds = selectionSet.IDs;
            enumIds.Reset();

            var oid = enumIds.Next();
            // Next returns -1 once the IDs are exhausted, which ends the enumeration; an empty
            // selection yields nothing.
            while (oid != -1)
            {
                yield return oid;
                oid = enumIds.Next();
            }
        }

        /// <summary>
        /// Gets the elements.
        /// </summary>
        /// <param name="graphicsContainer">The graphics container.</param>
        /// <returns>The element enumeration.</returns>
        public static IEnumerable<IElement> GetElements(this IGraphicsContainer graphicsContainer)
        {
            // Reset is needed because the container keeps one shared position; running two
            // enumerations over it at once makes them interfere.
            graphicsContainer.Reset();

            IElement possiblePolyignElement = graphicsContainer.Next();
            while (possiblePolyignElement != null)
            {
                yield return possiblePolyignElement;
                possiblePolyignElement = graphicsContainer.Next();
            }
        }
    }
}
