/*
 * Runs the DQY creation dialog through its command as a user would and checks two things: the
 * features stored in the workspace, and the graphics left on the map. A second test calls the
 * degrees-minutes-seconds parser directly. The Corners helper fills the dialog's coordinate grid
 * one row per pair of strings, longitude first and latitude second. Editing must already be
 * started, with DQYAREA as the current layer, before the command is clicked, because Apply writes
 * into the editor's target layer.
 */
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical.Utilities;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class DQYTests
    {
        // J3.18: a DQY area typed as four corners (degrees minutes seconds) is shown on the map, then created in the
        // editor's target layer; a cutout typed the same way is then cut out of it.
        [Fact]
        public void AreaTypedAsCornersIsCreatedThenCutOut()
        {
            IFeatureWorkspace ws = NauticalStore.Create("DQYAREA:polygon:SOURCE_ID=i");
            var app = NauticalStore.Application(ws);
            IEditor editor = (IEditor)app.FindExtensionByName("ESRI Object Editor");
            editor.StartEditing((IWorkspace)ws);
            ((IEditLayers)editor).SetCurrentLayer(NauticalStore.Layer(app, "DQYAREA"), 0);

            CreateDQYCommand command = new CreateDQYCommand();
            command.OnCreate(app);
            command.OnClick();
            // OnClick leaves the dialog open; Single fails if no dialog, or more than one, is
            // open.
            CreateDQYDialog dialog = Application.OpenForms.OfType<CreateDQYDialog>().Single();
            // Switches the grid input to degrees minutes seconds, so the corner strings below are
            // parsed in that form.
            FormAndCellTestSupport.Click(dialog, "m_optDMS");
            // The corners (0,0), (2,0), (2,1), (0,1) make a rectangle 2 degrees wide and 1 degree
            // high, with an area of 2.
            Corners(dialog, "0 0 0 E", "0 0 0 N", "2 0 0 E", "0 0 0 N", "2 0 0 E", "1 0 0 N", "0 0 0 E", "1 0 0 N");
            // Show only draws a preview element; the name check confirms it is the first graphic
            // in the focus map.
            FormAndCellTestSupport.Click(dialog, "m_btnShow");
            IGraphicsContainer graphics = (IGraphicsContainer)((IMxDocument)app.Document).FocusMap;
            graphics.Reset();
            Assert.Equal("DQY element create", ((IElementProperties2)graphics.Next()).Name);
            FormAndCellTestSupport.Click(dialog, "m_btnApply");

            // In cutout mode the grid is cleared and refilled with the east half, x from 1 to 2,
            // so Apply subtracts it from the stored area.
            FormAndCellTestSupport.Click(dialog, "m_optCutout");
            FormAndCellTestSupport.Click(dialog, "m_btnClear");
            Corners(dialog, "1 0 0 E", "0 0 0 N", "2 0 0 E", "0 0 0 N", "2 0 0 E", "1 0 0 N", "1 0 0 E", "1 0 0 N");
            FormAndCellTestSupport.Click(dialog, "m_btnApply");
            dialog.Close();

            IFeatureClass areas = ws.OpenFeatureClass("DQYAREA");
            Assert.Equal(1, areas.FeatureCount(null));
            // Subtracting the cutout leaves the area at 2 - 1 = 1. The single feature is read by
            // object id 1.
            Assert.Equal(1.0, ((IArea)areas.GetFeature(1).Shape).Area, 6);
            // After Apply and Close, the preview graphic is no longer in the container.
            graphics.Reset();
            Assert.Null(graphics.Next());
        }

        // The corners in degrees minutes seconds: the hemisphere sets the sign, and a longitude past 180 is refused.
        [Fact]
        public void DegreesMinutesSecondsAreSignedByHemisphere()
        {
            string error;
            // 10 + 30/60 = 10.5, and the S hemisphere makes it -10.5.
            Assert.Equal(-10.5, DQYUtilities.ConvertDmsToDD("10 30 0 S", out error), 9);
            // 45 + 30/60 + 36/3600 = 45.51.
            Assert.Equal(45.51, DQYUtilities.ConvertDmsToDD("45 30 36 N", out error), 9);
            // 180°0'1" is past 180, so the call returns -999 and fills error instead of a value.
            Assert.Equal(-999, DQYUtilities.ConvertDmsToDD("180 0 1 W", out error));
            Assert.NotEmpty(error);
        }

        private static void Corners(CreateDQYDialog dialog, params string[] values)
        {
            // The grid is a private field of the dialog, fetched by name, so renaming m_gridXYs
            // breaks every call.
            DataGridView grid = (DataGridView)FormAndCellTestSupport.Field(dialog, "m_gridXYs");
            for (int i = 0; i < values.Length; i += 2)
                grid.Rows.Add(values[i], values[i + 1]);
        }
    }
}
