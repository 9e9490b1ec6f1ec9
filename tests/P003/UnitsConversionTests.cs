/*
 * Drives the units conversion dialog end to end on a store whose DBS_FC_VVT table names SOUNDP's
 * depth field, and in one case its elevation field. RunConversion starts an edit session and
 * selects soundings by a where clause. It then steps the form past its first page, checks the
 * first node of the layer tree, clicks the given unit options and applies, expecting exactly one
 * message. Each test reads the converted values and the orig_ copies back from the SOUNDP table.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Dialogs;
using Xunit;

namespace Tests.P003
{
    /// <summary>
    /// Shares NauticalStore's collection, so these tests run one at a time with the other tests
    /// that use that store.
    /// </summary>
    [Collection(NauticalStore.Collection)]
    public class UnitsConversionTests
    {
        // J3.11: the depths of the selected soundings are converted from feet to metres, the old values kept in orig_<field>.
        [Fact]
        public void SelectedDepthsAreConvertedFromFeetAndTheOldValuesKept()
        {
            IFeatureWorkspace ws = NauticalStore.Create("DBS_FC_VVT:table:FEATURECLASS,ELEVATION,DEPTH", "SOUNDP:point:DEP=d,orig_DEP=d");
            // The VVT row names DEP as SOUNDP's depth field.
            NauticalStore.Add(ws, "DBS_FC_VVT", null, "FEATURECLASS", "SOUNDP", "DEPTH", "DEP");
            NauticalStore.Add(ws, "SOUNDP", NauticalStore.Point(1, 1), "DEP", 10.0, "orig_DEP", 0.0);
            NauticalStore.Add(ws, "SOUNDP", NauticalStore.Point(2, 2), "DEP", 20.0, "orig_DEP", 0.0);
            NauticalStore.Add(ws, "SOUNDP", NauticalStore.Point(3, 3), "DEP", 30.0, "orig_DEP", 0.0);
            // OBJECTID < 3 selects only the first two soundings, so the third one must stay as it
            // was.
            UnitsConversionForm form = RunConversion(ws, "OBJECTID < 3", "optDepthFeet");

            // The form is no longer visible once Apply has run.
            Assert.False(form.Visible);
            ITable table = ws.OpenTable("SOUNDP");
            Func<int, string, double> value = (oid, field) => Convert.ToDouble(table.GetRow(oid).get_Value(table.FindField(field)));
            // Feet to metres is a factor of 0.3048: 10 ft is 3.048 m, asserted as 3.0, and 20 ft
            // is 6.096 m, asserted as 6.1. The unselected 30 is untouched.
            Assert.Equal(new[] { 3.0, 6.1, 30.0 }, new[] { value(1, "DEP"), value(2, "DEP"), value(3, "DEP") });
            // Each orig_DEP takes the depth from before the conversion; the third row keeps its
            // initial 0.
            Assert.Equal(new[] { 10.0, 20.0, 0.0 }, new[] { value(1, "orig_DEP"), value(2, "orig_DEP"), value(3, "orig_DEP") });
        }

        // A sounding without a depth is logged and skipped, and one with an empty orig_DEP is converted: neither
        // stops the run.
        [Fact]
        public void EmptyDepthOrOrigFieldDoesNotStopTheConversion()
        {
            IFeatureWorkspace ws = NauticalStore.Create("DBS_FC_VVT:table:FEATURECLASS,ELEVATION,DEPTH", "SOUNDP:point:DEP=d,orig_DEP=d");
            NauticalStore.Add(ws, "DBS_FC_VVT", null, "FEATURECLASS", "SOUNDP", "DEPTH", "DEP");
            // The first sounding has no depth; the second has no orig_DEP.
            NauticalStore.Add(ws, "SOUNDP", NauticalStore.Point(1, 1), "DEP", DBNull.Value, "orig_DEP", 0.0);
            NauticalStore.Add(ws, "SOUNDP", NauticalStore.Point(2, 2), "DEP", 20.0, "orig_DEP", DBNull.Value);
            ITable table = ws.OpenTable("SOUNDP");

            // An empty where clause selects both soundings.
            RunConversion(ws, "", "optDepthFeet");

            // The empty depth stays DBNull rather than being written as a number.
            Assert.IsType<DBNull>(table.GetRow(1).get_Value(table.FindField("DEP")));
            Assert.Equal(6.1, Convert.ToDouble(table.GetRow(2).get_Value(table.FindField("DEP"))));
            // The empty orig_DEP is filled with the old depth, as on any other row.
            Assert.Equal(20.0, Convert.ToDouble(table.GetRow(2).get_Value(table.FindField("orig_DEP"))));
        }

        // Where the decimal separator is a comma, a 10 ft elevation still becomes 3.1 m and a 12.7 ft depth 3.6 m.
        [Fact]
        public void ConversionIsRightWhereTheDecimalSeparatorIsAComma()
        {
            IFeatureWorkspace ws = NauticalStore.Create("DBS_FC_VVT:table:FEATURECLASS,ELEVATION,DEPTH", "SOUNDP:point:DEP=d,orig_DEP=d,HDH=d,orig_HDH=d");
            // Here the VVT row also names HDH as the elevation field, so depth and elevation are
            // both converted.
            NauticalStore.Add(ws, "DBS_FC_VVT", null, "FEATURECLASS", "SOUNDP", "DEPTH", "DEP", "ELEVATION", "HDH");
            NauticalStore.Add(ws, "SOUNDP", NauticalStore.Point(1, 1), "DEP", 12.7, "orig_DEP", 0.0, "HDH", 10.0, "orig_HDH", 0.0);
            ITable table = ws.OpenTable("SOUNDP");

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                RunConversion(ws, "", "optDepthFeet", "optElevFeet");
            }
            finally
            {
                // Restored in finally, so that later tests run under the original culture even if
                // the conversion throws.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Equal(3.6, Convert.ToDouble(table.GetRow(1).get_Value(table.FindField("DEP"))));
            Assert.Equal(3.1, Convert.ToDouble(table.GetRow(1).get_Value(table.FindField("HDH"))));
        }

        /// <summary>Runs the conversion on the soundings the where clause selects with the options given and answers
        /// the closing question, the one message shown.</summary>
        private static UnitsConversionForm RunConversion(IFeatureWorkspace ws, string where, params string[] options)
        {
            // Each run builds its own application on the given store.
            var app = NauticalStore.Application(ws);
            ((IEditor)app.FindExtensionByName("ESRI Object Editor")).StartEditing((IWorkspace)ws);
            ((IFeatureSelection)NauticalStore.Layer(app, "SOUNDP")).SelectFeatures(new QueryFilterClass { WhereClause = where }, esriSelectionResultEnum.esriSelectionResultNew, false);

            UnitsConversionCommand command = new UnitsConversionCommand();
            command.OnCreate(app);
            command.OnClick();
            // The command leaves the form open in OpenForms, and exactly one such form must be
            // found there.
            UnitsConversionForm form = Application.OpenForms.OfType<UnitsConversionForm>().Single();
            FormAndCellTestSupport.Click(form, "btnNext");
            ((TreeView)FormAndCellTestSupport.Field(form, "trvFLayers")).Nodes[0].Checked = true;
            // Each option control is clicked in the order given, for example optDepthFeet and then
            // optElevFeet in the comma test.
            foreach (string option in options)
                FormAndCellTestSupport.Click(form, option);
            // Run returns the messages shown while Apply runs, and exactly one is allowed.
            Assert.Single(NauticalStore.Run(() => FormAndCellTestSupport.Click(form, "btnApply")));
            return form;
        }
    }
}
