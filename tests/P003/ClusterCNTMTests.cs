using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Dialogs;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class ClusterCNTMTests
    {
        // J3.21: the notice file is read into the NTM form as the NTM command opens it; adding the notice's light
        // creates it at the notice's position in the target layer, with the subtype of that layer.
        [Fact]
        public void NoticeToAddALightCreatesItAtItsPosition()
        {
            IFeatureWorkspace ws = NauticalStore.Create("DBS_FC_VVT:table:FEATURECLASS", "LIGHTS:point:FCSUBTYPE=i,NAME");
            ISubtypes subtypes = (ISubtypes)ws.OpenFeatureClass("LIGHTS");
            subtypes.SubtypeFieldName = "FCSUBTYPE";
            subtypes.AddSubtype(3, "Light");
            NauticalStore.Add(ws, "DBS_FC_VVT", null, "FEATURECLASS", "LIGHTS");
            string notices = Path.Combine(Path.GetTempPath(), "p003c-" + Guid.NewGuid().ToString("N"), "notices.tab");
            Directory.CreateDirectory(Path.GetDirectoryName(notices));
            File.WriteAllLines(notices, new[] { "Chart\tAction\tSubject\tNoticeDate\tXY",
                "12345\tADD\tLight established\t2024-01-15\t45 30 0.0 N;122 15 0.0 W" });
            var app = NauticalStore.Application(ws);
            IEditor editor = (IEditor)app.FindExtensionByName("ESRI Object Editor");
            editor.StartEditing((IWorkspace)ws);
            NTMCommand command = new NTMCommand();
            command.OnCreate(app);

            // As NTMCommand.OnClick opens it once the notice file is chosen.
            NTMForm form = new NTMForm();
            form.SelectedWorkspace = ((IWorkspace)ws).PathName;
            form.Application = app;
            form.DBS_FC_VVT = ws.OpenTable("DBS_FC_VVT");
            form.NTMTextFile = notices;
            form.Editor = editor;
            form.InitForm();
            form.Show();
            ((ComboBox)ClusterCTestSupport.Field(form, "m_cmbTargetLayer")).SelectedItem = "LIGHTS";
            DataGridView grid = (DataGridView)ClusterCTestSupport.Field(form, "m_gridView");
            Assert.Equal("Light established", grid[form.m_iColumnIDSubject, 0].Value);
            grid.Rows[0].Selected = true;
            var dialogs = NauticalStore.Run(() => ClusterCTestSupport.Click(form, "m_addToolStripMenuItem"));
            form.Close();

            Assert.Empty(dialogs);
            IFeatureClass lights = ws.OpenFeatureClass("LIGHTS");
            Assert.Equal(1, lights.FeatureCount(null));
            IFeature light = lights.GetFeature(1);
            Assert.Equal(-122.25, ((IPoint)light.Shape).X, 6);
            Assert.Equal(45.5, ((IPoint)light.Shape).Y, 6);
            Assert.Equal(3, Convert.ToInt32(light.get_Value(light.Fields.FindField("FCSUBTYPE"))));
        }

        // The positions of a notice: "deg min sec H" halves, latitude first, signed by their hemisphere.
        [Fact]
        public void NoticePositionsAreReadLatitudeFirst()
        {
            Assert.True(NTMForm.VerifyCoordinates("45 30 10.0 N;122 15 5.0 W"));
            Assert.False(NTMForm.VerifyCoordinates("45 30 N;122 15 5.0 W"));
            NTMProperties properties = new NTMProperties();
            Assert.Equal(-122.25, properties.ConvertDMSToDD("122 15 0.0 W"), 9);
            Assert.Equal(45.5, properties.ConvertDMSToDD("45 30 0.0 N"), 9);
        }
    }
}
