/*
 * Sets up labeling and symbology for point layers in the ArcMap focus map. GetLayersForLabeling
 * finds layers by a name fragment. LabelFeatures replaces a geo feature layer's annotation classes
 * with label-engine classes built by GetLabelProps: four where-clause classes for soundings, or
 * one script-expression class for botchars whose expression GetBotcharLXP reads from a file.
 * GetLabelProps builds red Arial text with one allowed placement position around the point, italic
 * when the accurate flag is off and underlined when the depth flag is on. SymbolizeFeatures draws
 * the features with a red cross marker from GetCrossHairSymbol, and every method is static with no
 * shared state.
 */
namespace ESRI.Production.Nautical.Utilities
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using ESRI.ArcGIS;
    using ESRI.ArcGIS.ADF;
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.Display;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geoprocessor;
    using ESRI.ArcGIS.Geoprocessing;
    using ESRI.Production.Engine;
    using ESRI.Production.Nautical.Properties;
    using stdole;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.IO;
    /// <summary>
    /// The Guid attribute gives the class a fixed COM identity.
    /// </summary>
    [Guid("82231BA2-09D1-4485-B5BD-43C11D406C78")]
    public class LabelUtilities
    {
        /// <summary>
        /// Returns every layer whose name contains sLayerName, using case-sensitive String.IndexOf.
        /// An empty fragment matches every layer, since IndexOf("") is 0. If reading the document
        /// throws, null is returned. If a later step throws, the layers collected so far are
        /// returned.
        /// </summary>
        public static IList<ILayer> GetLayersForLabeling(IApplication ipApp, string sLayerName)
        {
            IList<ILayer> colLayers = null;

            try
            {
                IMap map = ((IMxDocument)ipApp.Document).FocusMap;
                colLayers = new List<ILayer>();
                // Iterate through layers in the Focus map
                for (int mapLyrEnum = 0; mapLyrEnum < map.LayerCount; mapLyrEnum++)
                {
                    ILayer mapLayer = map.get_Layer(mapLyrEnum);

                    // If the map layer is a composite layer, search its sublayers
                    if (mapLayer is ICompositeLayer)
                    {
                        ICompositeLayer cmpLayer = mapLayer as ICompositeLayer;
                        for (int cmpLyrCount = 0; cmpLyrCount < cmpLayer.Count; cmpLyrCount++)
                        {
                            ILayer lyr = cmpLayer.get_Layer(cmpLyrCount);
                            if (lyr.Name.IndexOf(sLayerName) != -1)
                            {
                                colLayers.Add(lyr);
                            }
                        }
                    }
                    else if (mapLayer.Name.IndexOf(sLayerName) != -1)
                    {
                        colLayers.Add(mapLayer);
                    }
                }
            }
            catch
            {
            }
            return colLayers;
        }
        /// <summary>
        /// On a null or non-geo-feature layer it shows a message box and returns without changing
        /// anything. If any label class cannot be built, it throws after the collection has already
        /// been cleared.
        /// </summary>
        public static void LabelFeatures(ILayer ipLayer, DNCLayerType dncLayerType, IMap map)
        {
            if (ipLayer == null)
            {
                MessageBox.Show(Resources.InvalidLayerRef, Resources.LabelingCaption);
                return;
            }
            if (!(ipLayer is IGeoFeatureLayer))
            {
                MessageBox.Show(ipLayer.Name + " " + Resources.IsNotGeoFeatureLayer, Resources.LabelingCaption);
                return;
            }
            if (!(ipLayer is IFeatureLayer))
            {
                MessageBox.Show(ipLayer.Name + " " + Resources.IsNotFeatureLayer, Resources.LabelingCaption);
                return;
            }
            //get the feature layer object
            IGeoFeatureLayer ipGeoFeatLayer = ipLayer as IGeoFeatureLayer;

            //get the feature layers annotation layer property collection and clear it
            IAnnotateLayerPropertiesCollection annotateLayerPropsColl = ipGeoFeatLayer.AnnotationProperties;
            // Clearing first makes a repeat call replace the classes rather than add duplicates.
            annotateLayerPropsColl.Clear();

            IAnnotateLayerProperties iapLayerProps;
            string expression;
            bool isSimple;
            string sWhereClause;
            bool bAcc;
            bool bDepth;

            // The four where clauses split features on SND = 1 versus SND <> 1 and ACC = 1 versus
            // ACC <> 1. SND <> 1 labels HDP, and SND = 1 labels HDH with bDepth set, giving
            // underlined text. ACC <> 1 clears bAcc, giving italic text. For example, a point with
            // SND = 1 and ACC = 2 falls in the last class: HDH, italic and underlined.
            if (dncLayerType == DNCLayerType.dncLTSoundP)
            {
                //get the label properties object(s) for soundings
                DNCPointPlacementPriority ptPlacementPriority = DNCPointPlacementPriority.dncPPPUpperRight;
                // FormatNumber with 1 shows the field with one digit after the decimal point, so
                // 12.34 shows as 12.3.
                expression = "FormatNumber([HDP],1)";
                isSimple = true;
                sWhereClause = "SND <> 1 and ACC = 1";
                bAcc = true;
                bDepth = false;
                iapLayerProps = GetLabelProps(ptPlacementPriority, expression, isSimple, sWhereClause, bAcc, bDepth);
                if (iapLayerProps == null)
                    throw new Exception(Resources.AnnoLayerPropsIsNULL);
                // Class names the annotation class so the four sounding classes can be told apart.
                iapLayerProps.Class = "Depth - Accurate";
                annotateLayerPropsColl.Add(iapLayerProps);

                expression = "FormatNumber([HDP],1)";
                isSimple = true;
                sWhereClause = "SND <> 1 and ACC <> 1";
                bAcc = false;
                bDepth = false;
                iapLayerProps = GetLabelProps(ptPlacementPriority, expression, isSimple, sWhereClause, bAcc, bDepth);
                if (iapLayerProps == null)
                    throw new Exception(Resources.AnnoLayerPropsIsNULL);
                iapLayerProps.Class = "Depth - Approx/Doubtful";
                annotateLayerPropsColl.Add(iapLayerProps);

                expression = "FormatNumber([HDH],1)";
                isSimple = true;
                sWhereClause = "SND = 1 and ACC = 1";
                bAcc = true;
                bDepth = true;
                iapLayerProps = GetLabelProps(ptPlacementPriority, expression, isSimple, sWhereClause, bAcc, bDepth);
                if (iapLayerProps == null)
                    throw new Exception(Resources.AnnoLayerPropsIsNULL);
                iapLayerProps.Class = "Drying Height - Accurate";
                annotateLayerPropsColl.Add(iapLayerProps);

                expression = "FormatNumber([HDH],1)";
                isSimple = true;
                sWhereClause = "SND = 1 and ACC <> 1";
                bAcc = false;
                bDepth = true;
                iapLayerProps = GetLabelProps(ptPlacementPriority, expression, isSimple, sWhereClause, bAcc, bDepth);
                if (iapLayerProps == null)
                    throw new Exception(Resources.AnnoLayerPropsIsNULL);
                iapLayerProps.Class = "Drying Height - Approx/Doubtful";
                annotateLayerPropsColl.Add(iapLayerProps);
            }

            // The botchar expression is a script function, so isSimple is false. The empty where
            // clause labels every feature. An unreadable expression file yields an empty string,
            // which makes GetLabelProps return null and this method throw.
            if (dncLayerType == DNCLayerType.dncLTBotcharP)
            {
                //get the label properties object for bottom characteristics
                DNCPointPlacementPriority ptPlacementPriority = DNCPointPlacementPriority.dncPPPUpperCenter;
                expression = GetBotcharLXP();
                isSimple = false;
                sWhereClause = "";
                bAcc = true;
                bDepth = false;
                iapLayerProps = GetLabelProps(ptPlacementPriority, expression, isSimple, sWhereClause, bAcc, bDepth);
                if (iapLayerProps == null)
                    throw new Exception(Resources.AnnoLayerPropsIsNULL);
                annotateLayerPropsColl.Add(iapLayerProps);
            }

            IAnnotationEngine annoEngine = map.AnnotationEngine;

            IAnnotateMapProperties annoMapProps;
            annoMapProps = new AnnotateMapPropertiesClass();
            annoMapProps.AnnotateLayerPropertiesCollection = annotateLayerPropsColl;

            //enable the layer's annotations
            ipGeoFeatLayer.DisplayAnnotation = true;
        }
        /// <summary>
        /// Chooses which of the two above positions GetLabelProps gives priority 1.
        /// </summary>
        public enum DNCPointPlacementPriority
        {
            dncPPPUpperRight = 0, // Right      - for Soundings
            dncPPPUpperCenter = 1, // Center      - for Botchars
        }
        public enum DNCLayerType
        {
            dncLTSoundP = 0, //Soundings
            dncLTBotcharP = 1, //Botchars
        }
        /// <summary>
        /// Returns null when the expression is null or empty, or when any step of the build throws.
        /// Each call creates new objects, so classes never share properties.
        /// </summary>
        public static IAnnotateLayerProperties GetLabelProps(DNCPointPlacementPriority ptPlacementPriority,
                                                             string expression, bool isSimple, string sWhereClause, bool bAcc, bool bDepth)
        {
            IAnnotateLayerProperties iapLayerProps = null;
            if (string.IsNullOrEmpty(expression))
                return null;
            try
            {
                // create the label engine layer properties and set the expression
                LabelEngineLayerPropertiesClass labelEngineLayerProperties = new LabelEngineLayerPropertiesClass();
                // set all of the misc settings
                IBasicOverposterLayerProperties3 basicOverposterLayerProperties = new BasicOverposterLayerPropertiesClass();
                // High feature and label weights make these labels and their points strongly
                // resist overlap. GenerateUnplacedLabels with no count restriction keeps labels
                // that cannot be placed rather than dropping them.
                basicOverposterLayerProperties.FeatureWeight = esriBasicOverposterWeight.esriHighWeight;
                basicOverposterLayerProperties.FeatureType = esriBasicOverposterFeatureType.esriOverposterPoint;
                basicOverposterLayerProperties.LabelWeight = esriBasicOverposterWeight.esriHighWeight;
                basicOverposterLayerProperties.GenerateUnplacedLabels = true;
                basicOverposterLayerProperties.NumLabelsOption = esriBasicNumLabelsOption.esriNoLabelRestrictions;
                // esriAroundPoint places labels in the positions around the point, ranked by the
                // priorities set below.
                basicOverposterLayerProperties.PointPlacementMethod = esriOverposterPointPlacementMethod.esriAroundPoint;
                basicOverposterLayerProperties.PointPlacementOnTop = false;
                // set the priorities between the different point placement options
                IPointPlacementPriorities pointPlacementPriorities = new PointPlacementPrioritiesClass();
                // Every position except the chosen one gets 0, leaving that one position with
                // priority 1. Both branches set AboveRight and AboveCenter, so every position is
                // assigned.
                pointPlacementPriorities.AboveLeft = 0;
                pointPlacementPriorities.BelowCenter = 0;
                pointPlacementPriorities.BelowLeft = 0;
                pointPlacementPriorities.BelowRight = 0;
                pointPlacementPriorities.CenterLeft = 0;
                pointPlacementPriorities.CenterRight = 0;
                if (ptPlacementPriority == DNCPointPlacementPriority.dncPPPUpperRight)
                {
                    pointPlacementPriorities.AboveRight = 1;
                    pointPlacementPriorities.AboveCenter = 0;
                }
                else
                {
                    pointPlacementPriorities.AboveRight = 0;
                    pointPlacementPriorities.AboveCenter = 1;
                }
                basicOverposterLayerProperties.PointPlacementPriorities = pointPlacementPriorities;
                // The label engine property takes the base interface, so the
                // IBasicOverposterLayerProperties3 object is cast back.
                labelEngineLayerProperties.BasicOverposterLayerProperties = basicOverposterLayerProperties as IBasicOverposterLayerProperties;
                labelEngineLayerProperties.Expression = expression;
                labelEngineLayerProperties.IsExpressionSimple = isSimple;

                // Apply the font symbology
                ESRI.ArcGIS.Display.ITextSymbol ipSym = new ESRI.ArcGIS.Display.TextSymbolClass();
                stdole.IFontDisp ipFont = new stdole.StdFontClass() as stdole.IFontDisp;
                ipFont.Name = "Arial";
                // Size 18 is in points and applies to every class this method builds.
                ipFont.Size = 18;
                ipFont.Bold = false;

                // Italic marks classes built with bAcc false, the not-accurate ones in
                // LabelFeatures.
                if (!bAcc)
                {
                    ipFont.Italic = true;
                }
                if (bDepth)
                {
                    ipFont.Underline = true;
                }

                // Only Red is set; the other channels stay at their defaults.
                ESRI.ArcGIS.Display.IRgbColor pRGB = new ESRI.ArcGIS.Display.RgbColorClass();
                pRGB.Red = 255;

                ipSym.Color = pRGB;
                ipSym.Font = ipFont;

                labelEngineLayerProperties.Symbol = ipSym;

                // create an FDO graphics layer
                IGraphicsContainer graphicsLayer = new ESRI.ArcGIS.Carto.FDOGraphicsLayerClass() as IGraphicsContainer;

                // set the feature layer's label engine layer propereties - the label engine properties are actually set on an "argument"
                iapLayerProps = labelEngineLayerProperties as IAnnotateLayerProperties;
                iapLayerProps.AddUnplacedToGraphicsContainer = true;
                iapLayerProps.CreateUnplacedElements = true;
                iapLayerProps.DisplayAnnotation = true;
                // FeatureLinked is false, so output elements are not tied to their source
                // features.
                iapLayerProps.FeatureLinked = false;
                // Only features visible in the current extent are labeled.
                iapLayerProps.LabelWhichFeatures = esriLabelWhichFeatures.esriVisibleFeatures;
                iapLayerProps.UseOutput = true;
                iapLayerProps.GraphicsContainer = graphicsLayer;
                // An empty or null clause leaves WhereClause unset, so the class labels every
                // visible feature.
                if (!string.IsNullOrEmpty(sWhereClause))
                {
                    iapLayerProps.WhereClause = sWhereClause;
                }
            }
            catch
            {
                return null;
            }
            return iapLayerProps;
        }
        /// <summary>
        /// Builds the expression file path by appending a fixed relative path to the production
        /// root directory. It returns the file's whole text, or an empty string if the path cannot
        /// be resolved or read.
        /// </summary>
        private static string GetBotcharLXP()
        {
            string sLXP = "";
            try
            {
                sLXP = File.ReadAllText(new PLTSUtilsClass().GetDirectoryPath(productionDirectoryPath.directoryRoot) + @"DNC\Cartography\Symbology\HAC-BotcharP.txt");
            }
            catch
            { }
            return sLXP;
        }
        /// <summary>
        /// Symbolizes the layer's features with a red cross hair marker
        /// </summary>
        /// <param name="ipLayer"></param>
        public static void SymbolizeFeatures(ILayer ipLayer)
        {
            // if nothing is passed in then get out
            if (ipLayer == null || !(ipLayer is IGeoFeatureLayer))
                return;

            // get the GeoFeatureLayer 
            IGeoFeatureLayer ipGeoFeatLayer = ipLayer as IGeoFeatureLayer;

            // create a simple renderer and set the symbol as a cross hair then assign the renderer to the feature layer
            ISimpleRenderer ipSimpleRen = new SimpleRendererClass();
            // If no symbol comes back, the method returns and the layer's existing renderer is
            // kept.
            ISymbol ipSym = GetCrossHairSymbol();
            if (ipSym == null)
                return;

            // set the renderer's description and label
            ipSimpleRen.Description = ipLayer.Name + " - DNC Labeling";
            ipSimpleRen.Label = ipLayer.Name + " Features";

            // assign the cross hair symbol to the renderer
            ipSimpleRen.Symbol = ipSym;

            // assign the renderer to the feature layer
            ipGeoFeatLayer.Renderer = ipSimpleRen as IFeatureRenderer;
        }
        /// <summary>
        /// Builds a new 8-point red cross marker with a 1-point red outline. It has no rotation and
        /// no offset, so the cross is centered on each point.
        /// </summary>
        private static ISymbol GetCrossHairSymbol()
        {
            SimpleMarkerSymbolClass symbol;
            IRgbColor red;
            symbol = new SimpleMarkerSymbolClass();
            red = new RgbColorClass();
            red.Red = 255;
            symbol.Angle = 0.0;
            symbol.Color = red;
            symbol.Outline = true;
            symbol.OutlineColor = red;
            symbol.OutlineSize = 1.0;
            symbol.Size = 8.0;
            symbol.Style = esriSimpleMarkerStyle.esriSMSCross;
            symbol.XOffset = 0.0;
            symbol.YOffset = 0.0;
            return symbol as ISymbol;
        }
    }
}
