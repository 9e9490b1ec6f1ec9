/*
 * Provides the helper steps for building a source diagram. It recreates a polygon feature class in
 * a workspace or feature dataset. It finds or creates a named, scaled-down map frame on the page
 * layout. It selects rows by subtype and finds feature layers by name through nested group layers.
 * It loads a layer file's renderer and annotation settings, keeping a serialized copy in the
 * user's documents that is reused while the layer file's last write time is unchanged. The methods
 * share no state, so they can be called in any order.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Properties;
using Path = System.IO.Path;


namespace ESRI.Production.Nautical.Commands.SourceDiagramCommads
{
    /// <summary>
    /// Contains utility methods used in SourceDiagramCommand and SourceDiagramWorker class'es
    /// </summary>
    internal static class SourceDiagramUtility
    {
        #region Internal Static Methods

        /// <summary>
        /// Deletes previously created feature class and creates new one.
        /// </summary>
        /// <param name="featureClassFactory"></param>
        /// <param name="strFeatureClassName"></param>
        /// <param name="fields"></param>
        /// <param name="spatialReference"></param>
        /// <param name="strCommandName"></param>
        /// <returns></returns>
        public static IFeatureClass CreateFeatureClass(object featureClassFactory, string strFeatureClassName, 
            IField[] fields, ISpatialReference spatialReference, string strCommandName)
        {
            // Stays null unless creation succeeds, so the finally block only touches a class that
            // was actually created.
            IFeatureClass ipFeatureClass = null;
            try
            {
                // Only a workspace or a feature dataset can host the new class; any other object
                // returns null without a message.
                if (!(featureClassFactory is IWorkspace) && !(featureClassFactory is IFeatureDataset))
                    return null;

                // A feature dataset is reduced to its workspace so the existence check and the
                // delete run against the geodatabase itself.
                IWorkspace ipWorkspace = featureClassFactory is IWorkspace
                                             ? featureClassFactory as IWorkspace : (featureClassFactory as IFeatureDataset).Workspace;

                if (DatabaseUtility.DatasetExists(ipWorkspace, strFeatureClassName))
                {
                    // An exclusive schema lock is requested before the delete; if it cannot be
                    // obtained, the exception goes to the catch block and the user is shown the
                    // locked-class message.
                    var schemaLock = DatabaseUtility.OpenTable(ipWorkspace, strFeatureClassName) as ISchemaLock;
                    schemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                    DatabaseUtility.DeleteTable(ipWorkspace, strFeatureClassName);
                }
                // The same polygon schema is built either directly in the workspace or inside the
                // given feature dataset, depending on what the caller passed.
                if (featureClassFactory is IWorkspace)
                {
                    ipFeatureClass = DatabaseUtility.CreateFeatureClass(ipWorkspace, strFeatureClassName,
                                                                        esriGeometryType.esriGeometryPolygon, fields,
                                                                        spatialReference);
                }
                else
                {
                    ipFeatureClass = DatabaseUtility.CreateFeatureClassWithinDataset(featureClassFactory as IFeatureDataset, strFeatureClassName, 
                            esriGeometryType.esriGeometryPolygon, fields, spatialReference);
                }
            }
            catch
            {
                // Every failure in this method, whether from the lock, the delete or the create,
                // is reported as the class being locked, formatted with the class name, and the
                // caller receives null.
                MessageBox.Show(string.Format(Resources.NauticalSourceDiagramFeatureclassIsLocked, strFeatureClassName), strCommandName);
                return null;
            }
            finally
            {
                // This runs after both the return paths; a class created here is left holding a
                // shared schema lock before it is handed back.
                if (ipFeatureClass != null)
                {
                    var schemaLock = ipFeatureClass as ISchemaLock;
                    schemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                }
            }
            return ipFeatureClass;
        }

        /// <summary>
        /// Creates a new <see cref="IMapFrame"/> object.
        /// </summary>
        /// <param name="pageLayout"></param>
        /// <param name="strMapName"></param>
        /// <param name="intScaleFactor"></param>
        /// <returns></returns>
        public static IMapFrame CreateMapFrame(IPageLayout pageLayout, string strMapName, int intScaleFactor)
        {
            // An existing frame whose map has exactly this name is reused, so repeated runs add to
            // the same frame instead of stacking new ones.
            IMapFrame ipMapFrame = PageLayoutUtility.GetElements(pageLayout).Where(elm => elm is IMapFrame).
                                       Where(elm => ((IMapFrame) elm).Map.Name == strMapName).
                                       FirstOrDefault() as IMapFrame;
            IMap ipMap = (pageLayout as IActiveView).FocusMap;
            if (ipMapFrame == null)
            {
                // The new frame's size comes from the focus map's own frame on the page; for
                // example, a 20 by 15 frame with a factor of 10 gives a 2 by 1.5 frame.
                IEnvelope ipPageEnvelope = ((pageLayout as IGraphicsContainer).FindFrame(ipMap) as IElement).Geometry.Envelope;
                var scaledWidth = (ipPageEnvelope.Width)/intScaleFactor;
                var scaledHeight = (ipPageEnvelope.Height)/intScaleFactor;

                // The new map takes the focus map's spatial reference, so the diagram is drawn in
                // the same coordinate system as the main map.
                ipMapFrame = PageLayoutUtility.CreateMapFrame(pageLayout, new MapClass() {SpatialReference = ipMap.SpatialReference},
                                                              strMapName, scaledWidth, scaledHeight);
                // The new frame is placed at the centre of the page; an existing frame keeps its
                // position.
                PageLayoutUtility.MoveElementToCenterPageLayout(pageLayout, ipMapFrame as IElement);
            }
            return ipMapFrame;
        }

        /// <summary>
        /// Obtains source feature class <see cref="IRow"/>'es filtered by specified subtype
        /// </summary>
        /// <param name="ipFeatureClass"></param>
        /// <param name="subtypeFieldName"></param>
        /// <param name="strSubtypeCodedName"></param>
        /// <returns></returns>
        public static IRow[] GetFilteredRows(IFeatureClass ipFeatureClass, string subtypeFieldName, string strSubtypeCodedName)
        {
            string sqlFieldName = subtypeFieldName; 
            // The subtype name is resolved to its coded value; -1 means no match, and the method
            // returns null rather than running a query.
            int intSubtioeCodedValue = DatabaseUtility.GetSubtypeCodedValue(ipFeatureClass, strSubtypeCodedName, sqlFieldName);
            if (intSubtioeCodedValue == -1) return null;

            // The workspace's SQL syntax supplies the delimiters around the field name; for
            // example, field SUBTYPE and code 3 give the clause prefix + SUBTYPE + suffix + "=3".
            var sqlSyntax = ((IDataset) ipFeatureClass).Workspace as ISQLSyntax;
            var ipQueryFilter = new QueryFilterClass
                                    {
                                        WhereClause =
                                            string.Format("{0}{1}{2}={3}", DatabaseUtility.GetSqlFieldPrefix(sqlSyntax),
                                                          sqlFieldName, DatabaseUtility.GetSqlFieldSuffix(sqlSyntax),
                                                          intSubtioeCodedValue)
                                    };

            // The rows are gathered into an array, so the result does not depend on a live cursor.
            return DatabaseUtility.FindRows((ITable) ipFeatureClass, ipQueryFilter).ToArray();
        }

        /// <summary>
        /// Obtains <see cref="IFeatureRenderer"/> renderer from specified layer file.
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public static RendererProperties? GetRendererProperties(string strFileName)
        {
            // The layer file is looked up by name in the symbology folder under the production
            // apps directory; if it is missing, null is returned before any cache work.
            var sFileName = Path.Combine(Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.AppsDir), Resources.SymbologyPath), strFileName);

            if (!File.Exists(sFileName)) return null;

            // The file's last write time, as text, is the cache key; any change to the layer file
            // makes the stored copy stale.
            string layerFileInfo = new FileInfo(sFileName).LastWriteTime.ToString();

            string strRootDirectory = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.ProductionUserDocDirectoryInDocuments);
            string strTempSymbologyPath = Path.Combine(strRootDirectory, ESRI.Production.Nautical.Properties.Resources.TempSymbologyPath);
            // The cache file keeps the layer file's name but takes a different extension, inside a
            // temp symbology folder under the user's production documents directory.
            string strTempSymbologyFilePath = Path.Combine(strTempSymbologyPath, Path.GetFileName(sFileName));
            strTempSymbologyFilePath = Path.ChangeExtension(strTempSymbologyFilePath, Resources.NauticalSourceDiagramTempFileExtension);
            try
            {
                if (File.Exists(strTempSymbologyFilePath))
                {
                    string readAllText = File.ReadAllText(strTempSymbologyFilePath);
                    string strLayerFileInfo = ArcXmlUtility.DeserializePropertySet(readAllText).GetProperty(Resources.NauticalSourceDiagramLayerFileInfoName) as string;

                    // The stored copy is used only when its key matches exactly; a missing or
                    // different key falls through to reading the layer file.
                    if (!string.IsNullOrEmpty(strLayerFileInfo) && string.Compare(strLayerFileInfo, layerFileInfo) == 0)
                    {
                        var ipFeatureRenderer = ArcXmlUtility.DeserializePropertySet(readAllText).GetProperty(Resources.NauticalSourceDiagramLayerRendererName) as IFeatureRenderer;
                        var ipAnnotateLayerPropertiesCollection = ArcXmlUtility.DeserializePropertySet(readAllText).GetProperty(Resources.NauticalSourceDiagramLayerAnnotationName) as IAnnotateLayerPropertiesCollection;
                        var displayAnnotation = ArcXmlUtility.DeserializePropertySet(readAllText).GetProperty(Resources.NauticalSourceDiagramLayerDisplayAnnottionName);
                        // The cached result is returned only when all three stored values are
                        // present; a partial entry is ignored and rebuilt from the layer file.
                        if (ipFeatureRenderer != null && ipAnnotateLayerPropertiesCollection != null && displayAnnotation != null)
                            return new RendererProperties
                                {
                                    FeatureRenderer = ipFeatureRenderer,
                                    AnnotateLayerPropertiesCollection = ipAnnotateLayerPropertiesCollection,
                                    DisplayAnnotation = (bool) displayAnnotation
                                };
                    }
                }
            }
            catch(System.Exception ex)
            {
                // A damaged cache file is reported and then bypassed; the method goes on to read
                // the layer file.
                ExceptionHandler.HandleException("SourceDiagramUtility", ex);
            }

            Thread.Sleep(1);
            var ipGxLayer = new GxLayerClass {Path = sFileName};
            // Opening the path as a catalog layer object yields the layer; if no layer can be
            // produced, null is returned.
            ILayer ipLayer = ipGxLayer.Layer;
            if (ipLayer == null)
                return null;

            var ipPropertySet = new PropertySetClass();
            
            ipPropertySet.SetProperty(Resources.NauticalSourceDiagramLayerFileInfoName, layerFileInfo);
            // The layer must be a geo feature layer; the cast throws for other layer types, and
            // this section has no handler for that.
            ipPropertySet.SetProperty(Resources.NauticalSourceDiagramLayerRendererName, ((IGeoFeatureLayer)ipLayer).Renderer);
            ipPropertySet.SetProperty(Resources.NauticalSourceDiagramLayerAnnotationName, ((IGeoFeatureLayer)ipLayer).AnnotationProperties);
            ipPropertySet.SetProperty(Resources.NauticalSourceDiagramLayerDisplayAnnottionName, ((IGeoFeatureLayer)ipLayer).DisplayAnnotation);

            // The renderer, annotation properties, display flag and cache key are serialized
            // together into one text property set, which the cache read above expects.
            string str = ArcXmlUtility.SerializePropertySet(ipPropertySet);
            try
            {
                // The cache is written only when the documents root exists and is writable; the
                // result below is returned whether or not the write succeeds.
                if (Directory.Exists(strRootDirectory) && DotNETUtility.HasWritePermissionOnDir(strRootDirectory))    
                {
                    if (!Directory.Exists(strTempSymbologyPath))
                        Directory.CreateDirectory(strTempSymbologyPath);
                    File.WriteAllText(strTempSymbologyFilePath, str); 
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("SourceDiagramUtility", ex);
            }

            // On a cache miss, the values come straight from the loaded layer, not from the text
            // that was just written.
            return new RendererProperties()
                {
                    FeatureRenderer = ((IGeoFeatureLayer)ipLayer).Renderer,
                    AnnotateLayerPropertiesCollection = ((IGeoFeatureLayer)ipLayer).AnnotationProperties,
                    DisplayAnnotation = ((IGeoFeatureLayer)ipLayer).DisplayAnnotation
                };
        }

        /// <summary>
        /// Find <see cref="IFeatureLayer"/> in <see cref="ICompositeLayer"/>
        /// </summary>
        /// <param name="ipCompositeLayer"></param>
        /// <param name="layerName"></param>
        /// <returns></returns>
        private static IFeatureLayer CheckCompositeLayer(ICompositeLayer ipCompositeLayer, string layerName)
        {
            // Children are searched depth first in their stored order, and the first match ends
            // the search, so with duplicate names the earliest one in that order wins.
            for (var i = 0; i < ipCompositeLayer.Count; i++)
            {
                ILayer ipLayer = ipCompositeLayer.get_Layer(i);
                // Group layers are never matched by their own name; only the feature layers inside
                // them can be returned.
                if (ipLayer is ICompositeLayer)
                {
                    IFeatureLayer ipFeatureLayer = CheckCompositeLayer(ipLayer as ICompositeLayer, layerName);
                    if (ipFeatureLayer != null) return ipFeatureLayer;
                }
                else if (ipLayer is IFeatureLayer)
                {
                    IFeatureLayer ipFeatureLayer = CheckFeatureLayer(ipLayer, layerName);
                    if (ipFeatureLayer != null) return ipFeatureLayer;
                }
            }
            return null;
        }

        /// <summary>
        /// Find <see cref="IFeatureLayer"/> in IFeatureLayer"/>
        /// </summary>
        /// <param name="ipLayer"></param>
        /// <param name="layerName"></param>
        /// <returns></returns>
        private static IFeatureLayer CheckFeatureLayer(ILayer ipLayer, string layerName)
        {
            // The name comparison ignores case and culture, so "Soundings" matches "SOUNDINGS".
            if (ipLayer is IFeatureLayer &&
                string.Equals((ipLayer).Name, layerName, StringComparison.OrdinalIgnoreCase))
            {
                return ipLayer as IFeatureLayer;
            }
            return null;
        }

        /// <summary>
        /// Find <see cref="IFeatureLayer"/> by name
        /// </summary>
        /// <param name="ipMap">TOC map</param>
        /// <param name="layerName">Name of the layer to search</param>
        /// <returns></returns>
        public static IFeatureLayer FindFeatureLayerByName(IMap ipMap, string layerName)
        {
            // Top-level layers are visited in map order, and each group is fully searched before
            // the next top-level layer; an empty map or no match returns null.
            for (var i = 0; i < ipMap.LayerCount; i++)
            {
                ILayer ipLayer = ipMap.get_Layer(i);
                // A layer that is both a group and a feature layer takes only the group branch, so
                // its own name is not tested.
                if (ipLayer is ICompositeLayer)
                {
                    IFeatureLayer ipFeatureLayer = CheckCompositeLayer(ipLayer as ICompositeLayer, layerName);
                    if (ipFeatureLayer != null) return ipFeatureLayer;
                }
                else if (ipLayer is IFeatureLayer)
                {
                    IFeatureLayer ipFeatureLayer = CheckFeatureLayer(ipLayer, layerName);
                    if (ipFeatureLayer != null) return ipFeatureLayer;
                }
            }
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Carries what GetRendererProperties reads from a layer file or its cache: the feature
    /// renderer, the label settings and whether labels are shown. Callers receive it as a nullable
    /// value, where null means nothing could be loaded.
    /// </summary>
    public struct RendererProperties
    {
        public IFeatureRenderer FeatureRenderer { get; set; }
        public IAnnotateLayerPropertiesCollection AnnotateLayerPropertiesCollection { get; set; }
        public bool DisplayAnnotation { get; set; }
    }
}
