/*
 * Checks a tool and a worker that move sounding labels, on a fresh store of sounding points with
 * an integer RuleID field, a linked annotation class and three representation rules added in
 * order. The first test drives the tool with mouse events at screen pixels converted from map
 * points. It then checks the label's text, its position, its leader anchor and the sounding's
 * rule, and that the position survives saving and reopening. The second test calls the worker
 * directly, first with every option on and then with none. It checks that a sounding whose RuleID
 * is -1 keeps it.
 */
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Tools;
using Xunit;

namespace Tests.P003
{
    /// <summary>
    /// Shares the collection with the other application tests, so xUnit runs them one after another
    /// rather than in parallel.
    /// </summary>
    [Collection(NauticalStore.Collection)]
    public class MoveAnnotationTests
    {
        /// <summary>
        /// Reads RuleID back from the store by OID, so the value reflects what the tool or worker
        /// stored, not the in-memory feature.
        /// </summary>
        private static int Rule(IFeatureClass soundings, int oid)
        {
            return System.Convert.ToInt32(soundings.GetFeature(oid).get_Value(soundings.FindField("RuleID")));
        }

        // J3.27: a selected sounding label dragged away from its sounding gets brackets, a leader line to the sounding
        // and the sounding's "out of place" symbol (its representation rule).
        [Fact]
        public void DraggedSoundingLabelGetsBracketsLeaderAndOutOfPlaceSymbol()
        {
            // One point class, SoundingsP, with an integer RuleID field; its first feature starts
            // on rule 1.
            IFeatureWorkspace ws = NauticalStore.Create("SoundingsP:point:RuleID=i");
            IFeatureClass soundings = ws.OpenFeatureClass("SoundingsP");
            IFeatureClass anno = CartographyTestSupport.LinkedAnnotationClass(ws, soundings, "SoundingsPAnno");
            IFeature sounding = (IFeature)NauticalStore.Add(ws, "SoundingsP", NauticalStore.Point(10, 50), "RuleID", 1);
            // The label "12" sits 0.2 east and north of its sounding at (10, 50).
            CartographyTestSupport.Annotate(anno, sounding, "12", NauticalStore.Point(10.2, 50.2));

            var app = NauticalStore.Application(ws);
            RepresentationRulesClass rules = new RepresentationRulesClass();
            // The assertions take these rules to have IDs 1, 2 and 3 in the order added: 1 plain,
            // 2 out of place, 3 no symbol.
            foreach (string name in new[] { "Sounding", "I11 Sounding out of place", "No Symbol Point" })
                rules.set_Name(rules.Add(new RepresentationRuleClass()), name);
            ((IGeoFeatureLayer)NauticalStore.Layer(app, "SoundingsP")).Renderer = new RepresentationRendererClass
            {
                RepresentationClass = new GdbRepresentationClass(soundings, "SoundingsP_Rep", "RuleID", rules)
            };
            IFeatureLayer annoLayer = CartographyTestSupport.ShowAsAnnotation(app, "SoundingsPAnno", "SoundingsP");
            IMap map = ((IMxDocument)app.Document).FocusMap;
            // The extent 0..20 by 40..60 holds both the label (10.2, 50.2) and the drop point (14,
            // 53), so both convert to pixels inside the display.
            IEnvelope extent = new EnvelopeClass();
            extent.PutCoords(0, 40, 20, 60);
            ((IActiveView)map).Extent = extent;
            ((IEditor)app.FindExtensionByName("ESRI Object Editor")).StartEditing((IWorkspace)ws);
            ((IFeatureSelection)annoLayer).SelectFeatures(null, esriSelectionResultEnum.esriSelectionResultNew, false);
            CartographyTestSupport.NewEditorWrapper();

            MoveAnnotationTool tool = new MoveAnnotationTool();
            tool.OnCreate(app);
            Assert.True(tool.Enabled);
            tool.OnClick();
            tool.OnClick();
            // Single fails unless exactly one options dialog is open after the two clicks.
            Form options = Application.OpenForms.Cast<Form>().Single(f => f is ESRI.Production.Nautical.Dialogs.MoveAnnotationPropertiesDialog);
            int x, y;
            IDisplayTransformation transformation = ((IActiveView)map).ScreenDisplay.DisplayTransformation;
            // The press lands on the label's own point so that the tool picks it up.
            transformation.FromMapPoint(NauticalStore.Point(10.2, 50.2), out x, out y);
            tool.OnMouseDown(1, 0, x, y);
            transformation.FromMapPoint(NauticalStore.Point(14, 53), out x, out y);
            tool.OnMouseMove(1, 0, x, y);
            // Release at the same pixel as the last move, so the drop point is (14, 53).
            tool.OnMouseUp(1, 0, x, y);
            tool.Deactivate();
            Assert.False(options.Visible);

            IAnnotationFeature label = (IAnnotationFeature)anno.GetFeature(1);
            ITextElement text = (ITextElement)label.Annotation;
            Assert.Equal("(12)", text.Text);
            // Precision 1 rounds both sides to one decimal place, allowing for pixel rounding of
            // the drop point.
            Assert.Equal(14, ((IPoint)((IElement)text).Geometry).X, 1);
            ILineCallout leader = (ILineCallout)((IFormattedTextSymbol)text.Symbol).Background;
            // The leader is anchored on the sounding itself, not on the label's old place.
            Assert.Equal(10, leader.AnchorPoint.X, 6);
            Assert.Equal(50, leader.AnchorPoint.Y, 6);
            // Rule 2 is the out-of-place rule added second.
            Assert.Equal(2, Rule(soundings, sounding.OID));

            // The label keeps its place in the store once the edits are saved and the store is opened again.
            ((IEditor)app.FindExtensionByName("ESRI Object Editor")).StopEditing(true);
            GdbStore.Forget(((IWorkspace)ws).PathName);
            // Compares the reopened label with the dropped element's point to six places.
            IFeature saved = ((IFeatureWorkspace)GdbStore.Open(((IWorkspace)ws).PathName)).OpenFeatureClass("SoundingsPAnno").GetFeature(1);
            IPoint at = (IPoint)((IAnnotationFeature)saved).Annotation.Geometry, dropped = (IPoint)((IElement)text).Geometry;
            Assert.Equal(dropped.X, at.X, 6);
            Assert.Equal(dropped.Y, at.Y, 6);
        }

        // The options turned off take brackets and leader away and give the sounding the no-symbol rule; a sounding
        // drawn with a free representation keeps it.
        [Fact]
        public void OptionsOffUndoBracketsAndLeaderAndFreeRepresentationsAreKept()
        {
            IFeatureWorkspace ws = NauticalStore.Create("SoundingsP:point:RuleID=i");
            IFeatureClass soundings = ws.OpenFeatureClass("SoundingsP");
            IFeatureClass anno = CartographyTestSupport.LinkedAnnotationClass(ws, soundings, "SoundingsPAnno");
            IFeature ruled = (IFeature)NauticalStore.Add(ws, "SoundingsP", NauticalStore.Point(10, 50), "RuleID", 1);
            // RuleID -1 gives this sounding no rule from the list; its label "(7" already has an
            // opening bracket.
            IFeature free = (IFeature)NauticalStore.Add(ws, "SoundingsP", NauticalStore.Point(12, 50), "RuleID", -1);
            CartographyTestSupport.Annotate(anno, ruled, "12", NauticalStore.Point(10.2, 50.2));
            CartographyTestSupport.Annotate(anno, free, "(7", NauticalStore.Point(12.2, 50.2));
            var app = NauticalStore.Application(ws);
            RepresentationRulesClass rules = new RepresentationRulesClass();
            foreach (string name in new[] { "Sounding", "I11 Sounding out of place", "No Symbol Point" })
                rules.set_Name(rules.Add(new RepresentationRuleClass()), name);
            ((IGeoFeatureLayer)NauticalStore.Layer(app, "SoundingsP")).Renderer = new RepresentationRendererClass
            {
                RepresentationClass = new GdbRepresentationClass(soundings, "SoundingsP_Rep", "RuleID", rules)
            };
            IFeatureLayer annoLayer = CartographyTestSupport.ShowAsAnnotation(app, "SoundingsPAnno", "SoundingsP");
            ((IEditor)app.FindExtensionByName("ESRI Object Editor")).StartEditing((IWorkspace)ws);
            ((IFeatureSelection)annoLayer).SelectFeatures(null, esriSelectionResultEnum.esriSelectionResultNew, false);
            CartographyTestSupport.NewEditorWrapper();
            // NewEditorWrapper is called before GetInstance hands the worker the editor wrapper.
            MoveAnnotationWorker worker = new MoveAnnotationWorker((IMxDocument)app.Document, ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop.EditorWrapper.GetInstance(app));

            worker.Execute(new ESRI.Production.Nautical.Dialogs.MoveAnnotationProperties { IsBracketsNeeded = true, IsLeaderLineNeeded = true, IsSymbologyNeeded = true }, new PolygonClass());
            // The half-bracketed "(7" is completed to "(7)", not wrapped again.
            Assert.Equal("(7)", ((ITextElement)((IAnnotationFeature)anno.GetFeature(2)).Annotation).Text);
            Assert.Equal(2, Rule(soundings, ruled.OID));
            Assert.Equal(-1, Rule(soundings, free.OID));

            // Default properties switch every option off.
            worker.Execute(new ESRI.Production.Nautical.Dialogs.MoveAnnotationProperties(), new PolygonClass());
            ITextElement text = (ITextElement)((IAnnotationFeature)anno.GetFeature(1)).Annotation;
            // Brackets come off: "(12)" from the previous run is back to "12".
            Assert.Equal("12", text.Text);
            Assert.Null(((IFormattedTextSymbol)text.Symbol).Background);
            // Rule 3, the no-symbol rule, replaces rule 2.
            Assert.Equal(3, Rule(soundings, ruled.OID));
        }
    }
}
