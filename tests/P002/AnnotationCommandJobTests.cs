/*
 * Tests of two annotation commands, run against a file geodatabase that holds one annotation
 * class. Each test adds annotations with a balloon callout, a bordered line callout or no
 * background, starts the host application on the store, and drives the command through its own
 * window as a user would. The first test picks a colour in the background-symbol dialog, then
 * reads each annotation back to check its background colour. The second selects one annotation,
 * enters class margins and that annotation's own margin in the margins window, applies them, and
 * reads every annotation's margins. Both tests check that no exception was recorded and that the
 * edit session ended.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo;
using Tests.P001;
using Tests.P003;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.25 and J2.26, the annotation commands: the background symbol colour of the map's annotation, and the
    /// annotation margins window.
    /// </summary>
    public class AnnotationCommandJobTests
    {
        /// <summary>An annotation of the class at a point, its text with the given background.</summary>
        private static int Annotation(IFeatureClass annotation, double x, ITextBackground background)
        {
            ITextElement text = new TextElementClass();
            text.Text = "ZUE";
            ITextSymbol symbol = new TextSymbolClass();
            ((IFormattedTextSymbol)symbol).Background = background;
            text.Symbol = symbol;
            IPoint anchor = new PointClass();
            anchor.PutCoords(x, 1);
            ((IElement)text).Geometry = anchor;
            // The workspace is saved after each feature is stored, so every annotation is written
            // before the host application starts on the store.
            IFeature feature = annotation.CreateFeature();
            ((IAnnotationFeature)feature).Annotation = (IElement)text;
            feature.Store();
            GdbStore.Save(((IDataset)annotation).Workspace);
            return feature.OID;
        }

        /// <summary>
        /// Reads the annotation back by class name and OID and returns its symbol's background,
        /// which is null for an annotation stored without one.
        /// </summary>
        private static ITextBackground Background(IFeatureWorkspace ws, string className, int oid)
        {
            IElement element = ((IAnnotationFeature)ws.OpenFeatureClass(className).GetFeature(oid)).Annotation;
            return ((IFormattedTextSymbol)((ITextElement)element).Symbol).Background;
        }

        [Fact]
        public void BackgroundSymbolCommandColoursTheBackgroundsOfTheMapsAnnotation()
        {
            string path;
            IFeatureWorkspace ws = HiderJobTests.MakeStore(out path);
            IFeatureClass annotation = AnnotationConversionTests.CreateAnnotationClass(ws, "NavaidAnno");
            // The three annotations sit at x 1, 2 and 3: a balloon callout, a line callout given a
            // fill border so it has a colour to change, and one with no background.
            int balloon = Annotation(annotation, 1, new BalloonCalloutClass());
            ILineCallout bordered = new LineCalloutClass();
            bordered.Border = new SimpleFillSymbolClass();
            int line = Annotation(annotation, 2, (ITextBackground)bordered);
            int plain = Annotation(annotation, 3, null);
            ApplicationClass app = HiderJobTests.StartHost(ws);
            // The specification database is the user's Aviation setting, chosen on its page.
            PropertiesPageJobTests.SetSpecificationDatabase(app, path);

            // The handler is cleared first so that LastException afterwards can come only from
            // this command's run.
            ESRI.Production.Engine.ExceptionHandler.Clear();
            UpdateBackgroundSymbolCommand command = new UpdateBackgroundSymbolCommand();
            command.OnCreate(app);
            Assert.True(command.Enabled);
            string caption = null;
            // RunDialogs runs OnClick and passes each shown form to the callback, which handles
            // only the background form: it records the caption, sets the colour and accepts. The
            // collected messages must be empty, so no message box appeared.
            List<string> messages = StoreAndDialogTestSupport.RunDialogs(command.OnClick, form =>
            {
                if (!(form is AeroAnnoMultiUserForm)) return false;
                caption = form.Text;
                // The colour the user picks in the colour dialog.
                ((AeroAnnoMultiUserForm)form).BackgroundColor = Color.FromArgb(200, 30, 10);
                form.AcceptButton.PerformClick();
                return true;
            });

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Empty(messages);
            Assert.Equal(ESRI.Production.Aeronautical.Desktop.AeronauticalDesktopConstants.UpdateSymColorCaption, caption);
            // The edit session was saved (the store file keeps the annotation's text, not its element's symbol).
            Assert.False(((IWorkspaceEdit)ws).IsBeingEdited());
            IFeatureWorkspace saved = ws;
            // The balloon's colour lives on its fill symbol and the line callout's on its border.
            // All six channels go into one string so that a failure shows both colours at once.
            IRgbColor balloonColor = (IRgbColor)((IBalloonCallout)Background(saved, "NavaidAnno", balloon)).Symbol.Color;
            IRgbColor lineColor = (IRgbColor)((ILineCallout)Background(saved, "NavaidAnno", line)).Border.Color;
            Assert.Equal("200 30 10; 200 30 10", string.Format("{0} {1} {2}; {3} {4} {5}", balloonColor.Red, balloonColor.Green, balloonColor.Blue,
                lineColor.Red, lineColor.Green, lineColor.Blue));
            Assert.Null(Background(saved, "NavaidAnno", plain));
        }

        /// <summary>
        /// Reads the annotation element's margins in the order left, top, right, bottom, joined by
        /// spaces, e.g. "1.5 1.5 1.5 1.5".
        /// </summary>
        private static string Margins(IFeatureWorkspace ws, string className, int oid)
        {
            double left, top, right, bottom;
            ((ITextMargins)((IAnnotationFeature)ws.OpenFeatureClass(className).GetFeature(oid)).Annotation).QueryMargins(out left, out top, out right, out bottom);
            return string.Join(" ", left, top, right, bottom);
        }

        [Fact]
        public void MarginsWindowSetsTheMarginsOfAClassAndOfItsSelectedAnnotations()
        {
            string path;
            IFeatureWorkspace ws = HiderJobTests.MakeStore(out path);
            IFeatureClass annotation = AnnotationConversionTests.CreateAnnotationClass(ws, "NavaidAnno");
            int other = Annotation(annotation, 1, new BalloonCalloutClass());
            int selected = Annotation(annotation, 2, new BalloonCalloutClass());
            int plain = Annotation(annotation, 3, null);
            ApplicationClass app = HiderJobTests.StartHost(ws);
            // Only the annotation at x 2 is selected, so the window lists just that one under the
            // class.
            HostExample.AddInHost.SelectWhere(app, "NavaidAnno", "OBJECTID = " + selected);

            ESRI.Production.Engine.ExceptionHandler.Clear();
            ModifyMarginsCommand command = new ModifyMarginsCommand();
            command.OnCreate(app);
            Assert.True(command.Enabled);
            // The first click opens the margins window and checks the command; a second click
            // later hides it.
            command.OnClick();
            Assert.True(command.Checked);

            // The window lists the annotation class with its selected annotation. The user gives the class margins of
            // 1.5, the selected annotation a left margin of 4, and applies them.
            Form window = Application.OpenForms.Cast<Form>().Single(f => f.Visible && f.Text == ESRI.Production.Aviation.WelreTo.Properties.Resources.ModifyMargins);
            Func<string, Control> find = name => window.Controls.Find(name, true).Single();
            TreeView tree = (TreeView)find("treeMargins");
            TreeNode layer = tree.Nodes.Cast<TreeNode>().Single();
            // Each node's text gives the OID and the current margins, all zero before anything is
            // applied.
            Assert.Equal(new[] { selected + " Top:0 Bottom:0 Left:0 Right:0" }, layer.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // With the class node selected, the four boxes edit the class margins. Selecting the
            // annotation node afterwards edits only that annotation, so the left value of 4
            // applies to it alone.
            tree.SelectedNode = layer;
            foreach (string margin in new[] { "numTop", "numBottom", "numLeft", "numRight" })
                ((NumericUpDown)find(margin)).Value = 1.5m;
            tree.SelectedNode = layer.Nodes[0];
            ((NumericUpDown)find("numLeft")).Value = 4;
            ((Button)find("btnApply")).PerformClick();

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            // The unselected annotation takes the class margins of 1.5. The selected one keeps its
            // own values: left 4 and the rest 0, not the class's 1.5.
            Assert.Equal("1.5 1.5 1.5 1.5", Margins(ws, "NavaidAnno", other));
            Assert.Equal("4 0 0 0", Margins(ws, "NavaidAnno", selected));
            // A text without a background has no margins.
            Assert.Equal("0 0 0 0", Margins(ws, "NavaidAnno", plain));
            // Applying the margins also ends the edit session.
            Assert.False(((IWorkspaceEdit)ws).IsBeingEdited());

            // A second click hides the window.
            command.OnClick();
            Assert.False(command.Checked);
            Assert.False(window.Visible);
        }
    }
}
