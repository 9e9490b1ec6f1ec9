// Stand-in for the vendor framework's annotation utilities: the annotation class extension and labeling properties
// of an annotation sublayer, and the feature class (and map layer) a feature-linked annotation class is linked to.
// Map-scale updates resize an annotation's text element by the ratio of the class's reference scale (its extension
// property ReferenceScale; 0 when absent, which leaves sizes as they are) to the new map scale: its symbol size,
// callout leader tolerance, leader width and text margins follow that ratio.
// Updating feature-linked annotation refreshes it from its feature: its text is made again from the feature's
// attributes by the label class of its annotation class id (its expression, through the label expression engine);
// annotation whose feature no longer exists is not updated but handed back, and deleting that set deletes it.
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
            ((IAnnotationFeature)ipFeature).Annotation = ipText;
        }

        private static IEnvelope BoundsOf(ITextElement ipTextElement, IDisplay ipDisplay)
        {
            IEnvelope ipBounds = new EnvelopeClass();
            ipTextElement.QueryBounds(ipDisplay, ipBounds);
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
            IClass ipClass = ipAnnotationFeatureClass;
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
            WriteBack((IFeature)ipAnnotationFeature, ipText, ipSymbol);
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
            WriteBack(ipFeature, ipText, ipSymbol);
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
            WriteBack(ipFeature, ipText, ipSymbol);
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
            WriteBack(ipFeature, ipText, ipSymbol);
        }

        /// <summary>Refreshes (feature-linked: text from its feature) and resizes for the map scale, and stores, every
        /// annotation feature of the set; gives back the set of the feature-linked annotation whose feature no longer
        /// exists, which is left as it was (null when the set is null or the run is cancelled).</summary>
        public ISelectionSet UpdateAnnotation(ISelectionSet2 ipSelectionSet, ITrackCancel ipTrackCancel, IDisplay ipDisplay, IPCatInstance ipPCatInstance, double dblMapScale, IToolResultStatistic ipStatistic)
        {
            ISelectionSet ipSet = ipSelectionSet;
            if (ipSet == null) return null;
            ISelectionSet ipOrphans = ipSet.Select(null, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionEmpty, null);
            IFeatureClass ipAnnotationClass = ipSet.Target as IFeatureClass;
            IFeatureClass ipSource = GetSourceFeatureClass(ipAnnotationClass);
            ICursor ipCursor;
            ipSet.Search(null, false, out ipCursor);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
            {
                if (ipTrackCancel != null && !ipTrackCancel.Continue()) return null;
                IFeature ipFeature = ipRow as IFeature;
                if (!(ipFeature is IAnnotationFeature)) continue;
                try
                {
                    int iLinkedID = ((IAnnotationFeature)ipFeature).LinkedFeatureID;
                    if (ipSource != null && iLinkedID >= 0)
                    {
                        IFeature ipLinked = null;
                        try { ipLinked = ipSource.GetFeature(iLinkedID); }
                        catch (System.Exception) { }
                        if (ipLinked == null)
                        {
                            ipOrphans.Add(ipFeature.OID);
                            continue;
                        }
                        RefreshText(ipFeature, ipAnnotationClass, ipLinked);
                    }
                    UpdateAnnoSizes(ipFeature, (int)dblMapScale);
                    ipFeature.Store();
                }
                catch (System.Exception ex)
                {
                    if (ipStatistic != null) ipStatistic.AddError(ipFeature.OID + ": " + ex.Message);
                }
            }
            return ipOrphans;
        }

        /// <summary>The text the label class of the annotation's class id makes from the linked feature now.</summary>
        private static void RefreshText(IFeature ipFeature, IFeatureClass ipAnnotationClass, IFeature ipLinked)
        {
            ITextElement ipText = TextOf(ipFeature);
            IAnnotationClassExtension ipExtension = ipAnnotationClass.Extension as IAnnotationClassExtension;
            IAnnotateLayerPropertiesCollection ipProperties = ipExtension == null ? null : ipExtension.AnnoProperties;
            int iClassIndex = ipAnnotationClass.FindField("AnnotationClassID");
            object oClassID = iClassIndex < 0 ? null : ipFeature.get_Value(iClassIndex);
            int iClassID = oClassID == null || oClassID is System.DBNull ? 0 : System.Convert.ToInt32(oClassID);
            if (ipText == null || ipProperties == null || iClassID < 0 || iClassID >= ipProperties.Count) return;
            IAnnotateLayerProperties ipItem;
            IElementCollection ipPlaced, ipUnplaced;
            ipProperties.QueryItem(iClassID, out ipItem, out ipPlaced, out ipUnplaced);
            ILabelEngineLayerProperties2 ipLabel = ipItem as ILabelEngineLayerProperties2;
            if (ipLabel == null || string.IsNullOrEmpty(ipLabel.Expression)) return;
            IAnnotationExpressionEngine ipEngine = ipLabel.ExpressionParser ?? new AnnotationVBScriptEngineClass();
            IAnnotationExpressionParser ipParser = ipLabel.IsExpressionSimple ? ipEngine.SetExpression("", ipLabel.Expression) : ipEngine.SetCode(ipLabel.Expression, "FindLabel");
            ipText.Text = ipParser.FindLabel(ipLinked);
            WriteBack(ipFeature, ipText, ipText.Symbol);
        }

        /// <summary>Deletes the features of the set.</summary>
        public void DeleteSelectionSet(ISelectionSet ipSelectionSet)
        {
            if (ipSelectionSet == null) return;
            System.Collections.Generic.List<IRow> ipRows = new System.Collections.Generic.List<IRow>();
            ICursor ipCursor;
            ipSelectionSet.Search(null, false, out ipCursor);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
                ipRows.Add(ipRow);
            foreach (IRow ipRow in ipRows)
                ipRow.Delete();
        }
    }
}
