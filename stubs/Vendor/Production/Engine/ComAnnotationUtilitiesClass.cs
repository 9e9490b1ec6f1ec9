// Stand-in for the vendor framework's annotation utilities: the annotation class extension and labeling properties
// of an annotation sublayer, and the feature class (and map layer) a feature-linked annotation class is linked to.
// Map-scale updates resize an annotation's text element by the ratio of the class's reference scale (its extension
// property ReferenceScale; 0 when absent, which leaves sizes as they are) to the new map scale: its symbol size,
// callout leader tolerance, leader width and text margins follow that ratio.
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Engine
{
    public class ComAnnotationUtilitiesClass : IComAnnotationUtilities
    {
        public IAnnotationClassExtension GetAnnotationClassExtensionFromSublayer(IAnnotationSublayer ipAnnotationSublayer)
        {
            IFeatureLayer ipLayer = ipAnnotationSublayer.Parent as IFeatureLayer;
            return ipLayer == null || ipLayer.FeatureClass == null ? null : ipLayer.FeatureClass.Extension as IAnnotationClassExtension;
        }

        /// <summary>The labeling properties of the sublayer's annotation class (at its class id).</summary>
        public IAnnotateLayerProperties GetAnnotateLayerPropertiesForSublayer(IAnnotationSublayer ipAnnotationSublayer)
        {
            IAnnotationClassExtension ipExtension = GetAnnotationClassExtensionFromSublayer(ipAnnotationSublayer);
            IAnnotateLayerPropertiesCollection ipProperties = ipExtension == null ? null : ipExtension.AnnoProperties;
            int iClassID = ipAnnotationSublayer.AnnotationClassID;
            if (ipProperties == null || iClassID < 0 || iClassID >= ipProperties.Count)
                return null;
            IAnnotateLayerProperties ipItem;
            IElementCollection ipPlaced, ipUnplaced;
            ipProperties.QueryItem(iClassID, out ipItem, out ipPlaced, out ipUnplaced);
            return ipItem;
        }

        public IFeatureClass GetSourceFeatureClass(IFeatureClass ipAnnotationFeatureClass)
        {
            IAnnotationClassExtension ipExtension = ipAnnotationFeatureClass == null ? null : ipAnnotationFeatureClass.Extension as IAnnotationClassExtension;
            return ipExtension == null ? null : ipExtension.LinkedFeatureClass;
        }

        public IFeatureClass GetSourceFeatureClassBySublayer(IAnnotationSublayer ipAnnotationSublayer)
        {
            IFeatureLayer ipLayer = ipAnnotationSublayer.Parent as IFeatureLayer;
            return ipLayer == null ? null : GetSourceFeatureClass(ipLayer.FeatureClass);
        }

        /// <summary>The map's feature layer of the feature class an annotation layer is linked to.</summary>
        public IFeatureLayer GetSourceFeatureLayerByLayer(ILayer ipAnnotationLayer, IMap ipMap)
        {
            IFeatureLayer ipAnnoLayer = ipAnnotationLayer as IFeatureLayer;
            IFeatureClass ipSource = ipAnnoLayer == null ? null : GetSourceFeatureClass(ipAnnoLayer.FeatureClass);
            if (ipSource == null || ipMap == null)
                return null;
            for (int i = 0; i < ipMap.LayerCount; i++)
            {
                IFeatureLayer ipLayer = ipMap.get_Layer(i) as IFeatureLayer;
                if (ipLayer != null && ipLayer.FeatureClass == ipSource)
                    return ipLayer;
            }
            return null;
        }
            private static double Ratio(double dblFrom, double dblTo)
        {
            return dblFrom > 0 && dblTo > 0 ? dblFrom / dblTo : 1.0;
        }

        private static ITextElement TextOf(IFeature ipFeature)
        {
            IAnnotationFeature ipAnno = ipFeature as IAnnotationFeature;
            return ipAnno == null ? null : ipAnno.Annotation as ITextElement;
        }

        private static void WriteBack(IFeature ipFeature, ITextElement ipText, ITextSymbol ipSymbol)
        {
            ipText.Symbol = ipSymbol;
            ((IAnnotationFeature)ipFeature).Annotation = (IElement)ipText;
        }

        private static IEnvelope BoundsOf(ITextElement ipTextElement, IDisplay ipDisplay)
        {
            IEnvelope ipBounds = new EnvelopeClass();
            ((IElement)ipTextElement).QueryBounds(ipDisplay, ipBounds);
            return ipBounds;
        }

        public double GetTextBoxWidth(ITextElement ipTextElement, IDisplay ipDisplay)
        {
            IEnvelope ipBounds = BoundsOf(ipTextElement, ipDisplay);
            return ipBounds.IsEmpty ? 0 : ipBounds.Width;
        }

        public double GetTextElementTextHeight(ITextElement ipTextElement, IDisplay ipDisplay)
        {
            IEnvelope ipBounds = BoundsOf(ipTextElement, ipDisplay);
            return ipBounds.IsEmpty ? 0 : ipBounds.Height;
        }

        public double GetReferenceScale(IFeatureClass ipAnnotationFeatureClass)
        {
            IClass ipClass = ipAnnotationFeatureClass as IClass;
            IPropertySet ipProps = ipClass == null ? null : ipClass.ExtensionProperties;
            if (ipProps == null) return 0;
            try { return System.Convert.ToDouble(ipProps.GetProperty("ReferenceScale"), System.Globalization.CultureInfo.InvariantCulture); }
            catch { return 0; }
        }

        /// <summary>An annotation feature without a shape gets the bounds of its element as its shape.</summary>
        public void GiveGeometryToAnnoFeatureWithoutGeometry(IFeature ipFeature, ISpatialReference ipSpatialReference)
        {
            IAnnotationFeature ipAnno = ipFeature as IAnnotationFeature;
            if (ipAnno == null || ipAnno.Annotation == null) return;
            if (ipFeature.Shape != null && !ipFeature.Shape.IsEmpty) return;
            IGeometry ipGeometry = ipAnno.Annotation.Geometry;
            if (ipGeometry == null || ipGeometry.IsEmpty) return;
            IEnvelope ipEnvelope = ipGeometry.Envelope;
            if (ipEnvelope.Width == 0 || ipEnvelope.Height == 0) ipEnvelope.Expand(1, 1, false);
            IPolygon ipPolygon = new PolygonClass();
            ((ISegmentCollection)ipPolygon).SetRectangle(ipEnvelope);
            if (ipSpatialReference != null) ipPolygon.SpatialReference = ipSpatialReference;
            ipFeature.Shape = ipPolygon;
        }

        public void AdjustLeaderTolerance(IAnnotationFeature ipAnnotationFeature, int iMapScale, double dblPreviousReferenceScale, IDisplay ipDisplay)
        {
            ITextElement ipText = TextOf(ipAnnotationFeature as IFeature);
            IFormattedTextSymbol ipSymbol = ipText == null ? null : ipText.Symbol as IFormattedTextSymbol;
            ICallout ipCallout = ipSymbol == null ? null : ipSymbol.Background as ICallout;
            if (ipCallout == null) return;
            ipCallout.LeaderTolerance *= Ratio(dblPreviousReferenceScale, iMapScale);
            WriteBack((IFeature)ipAnnotationFeature, ipText, (ITextSymbol)ipSymbol);
        }

        /// <summary>The stand-in's callouts draw no accent bar, so there is no gap to resize.</summary>
        public void ResizeFeatureAccentBarGap(IFeature ipFeature, int iMapScale, int iPreviousReferenceScale, IDisplay ipDisplay, IToolResultStatistic ipStatistic)
        {
        }

        public void ResizeFeatureLeaderWidthFunction(IFeature ipFeature, int iMapScale, int iPreviousReferenceScale, IDisplay ipDisplay, IToolResultStatistic ipStatistic)
        {
            ITextElement ipText = TextOf(ipFeature);
            IFormattedTextSymbol ipSymbol = ipText == null ? null : ipText.Symbol as IFormattedTextSymbol;
            ILineCallout ipCallout = ipSymbol == null ? null : ipSymbol.Background as ILineCallout;
            if (ipCallout == null || ipCallout.LeaderLine == null) return;
            ILineSymbol ipLeader = ipCallout.LeaderLine;
            ipLeader.Width *= Ratio(iPreviousReferenceScale, iMapScale);
            ipCallout.LeaderLine = ipLeader;
            WriteBack(ipFeature, ipText, (ITextSymbol)ipSymbol);
        }

        public bool AnnoFeatureNeedsResizing(IAnnotationFeature ipAnnotationFeature)
        {
            ITextElement ipText = ipAnnotationFeature == null ? null : ipAnnotationFeature.Annotation as ITextElement;
            return ipText != null && ipText.Symbol != null && ipText.Symbol.Size > 0;
        }

        public void UpdateAnnoSizes(IFeature ipFeature, int iMapScale)
        {
            ITextElement ipText = TextOf(ipFeature);
            if (ipText == null || ipText.Symbol == null) return;
            double dblRatio = Ratio(GetReferenceScale(ipFeature.Class as IFeatureClass), iMapScale);
            if (dblRatio == 1.0) return;
            ITextSymbol ipSymbol = ipText.Symbol;
            ipSymbol.Size *= dblRatio;
            WriteBack(ipFeature, ipText, ipSymbol);
        }

        public void SetWordSpacing(IFeature ipFeature, IDisplay ipDisplay, double dblWordSpacing)
        {
            ITextElement ipText = TextOf(ipFeature);
            IFormattedTextSymbol ipSymbol = ipText == null ? null : ipText.Symbol as IFormattedTextSymbol;
            if (ipSymbol == null) return;
            ipSymbol.WordSpacing = dblWordSpacing;
            WriteBack(ipFeature, ipText, (ITextSymbol)ipSymbol);
        }

        /// <summary>Feature-linked annotation is brought to the new scale the same way as unlinked annotation.</summary>
        public void AnnoUpdater_Refire(IAnnotationFeature ipAnnotationFeature, IToolResultStatistic ipStatistic, int iMapScale, IDisplay ipDisplay)
        {
            UpdateAnnoSizes(ipAnnotationFeature as IFeature, iMapScale);
        }

        public void AdjustAnnoMargins(IFeature ipFeature, int iMapScale, IDisplay ipDisplay)
        {
            ITextElement ipText = TextOf(ipFeature);
            IFormattedTextSymbol ipSymbol = ipText == null ? null : ipText.Symbol as IFormattedTextSymbol;
            ITextMargins ipMargins = ipSymbol == null ? null : ipSymbol.Background as ITextMargins;
            if (ipMargins == null) return;
            double r = Ratio(GetReferenceScale(ipFeature.Class as IFeatureClass), iMapScale);
            ipMargins.PutMargins(ipMargins.LeftMargin * r, ipMargins.TopMargin * r, ipMargins.RightMargin * r, ipMargins.BottomMargin * r);
            WriteBack(ipFeature, ipText, (ITextSymbol)ipSymbol);
        }

        /// <summary>Resizes and stores every annotation feature of the set for the map scale; returns the set of
        /// the features updated (null when the set is null or the run is cancelled).</summary>
        public ISelectionSet UpdateAnnotation(ISelectionSet2 ipSelectionSet, ITrackCancel ipTrackCancel, IDisplay ipDisplay, IPCatInstance ipPCatInstance, double dblMapScale, IToolResultStatistic ipStatistic)
        {
            ISelectionSet ipSet = ipSelectionSet as ISelectionSet;
            if (ipSet == null) return null;
            ISelectionSet ipUpdated = ipSet.Select(null, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionEmpty, null);
            ICursor ipCursor;
            ipSet.Search(null, false, out ipCursor);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
            {
                if (ipTrackCancel != null && !ipTrackCancel.Continue()) return null;
                IFeature ipFeature = ipRow as IFeature;
                if (!(ipFeature is IAnnotationFeature)) continue;
                try
                {
                    UpdateAnnoSizes(ipFeature, (int)dblMapScale);
                    ipFeature.Store();
                    ipUpdated.Add(ipFeature.OID);
                }
                catch (System.Exception ex)
                {
                    if (ipStatistic != null) ipStatistic.AddError(ipFeature.OID + ": " + ex.Message);
                }
            }
            return ipUpdated;
        }

        /// <summary>A selection set holds no resource the stand-in must free.</summary>
        public void DeleteSelectionSet(ISelectionSet ipSelectionSet)
        {
        }
    }
}
