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
using Microsoft.Win32;
using Resources = ESRI.Production.Nautical.Properties.Resources;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class NTMTests
    {
        // J3.21: the notices file is parsed from its dialog into the NTM table and its log; a notice whose position
        // cannot be read is left out and the dialog asks to see the error log. The table is read into the NTM form;
        // adding the notice's light creates it at the notice's position in the target layer, with that layer's subtype.
        // The table is written beside the notices file of its name (notices.txt, notices.tab): two tables of the folder.
        [Fact]
        public void ParsedNoticeToAddALightCreatesItAtItsPosition()
        {
            IFeatureWorkspace ws = NauticalStore.Create("DBS_FC_VVT:table:FEATURECLASS", "LIGHTS:point:FCSUBTYPE=i,NAME");
            ISubtypes subtypes = (ISubtypes)ws.OpenFeatureClass("LIGHTS");
            subtypes.SubtypeFieldName = "FCSUBTYPE";
            subtypes.AddSubtype(3, "Light");
            NauticalStore.Add(ws, "DBS_FC_VVT", null, "FEATURECLASS", "LIGHTS");
            // The machine's settings, in the tests' own registry: word wrap off in Notepad.
            using (RegistryKey notepad = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Notepad"))
                notepad.SetValue("fWrap", 0);
            var app = NauticalStore.Application(ws);

            string notices;
            var messages = ParseNotices(app, out notices, "12345 ADD 2024-01-15 Light established 45 30 0.0 N 122 15 0.0 W",
                "12346 ADD 2024-01-16 Buoy established 45 30 N 122 15 5.0 W");

            Assert.EndsWith(Resources.SeeErrorLog, messages.Single());
            Assert.Equal(2, File.ReadAllLines(notices).Length);
            Assert.Contains("** Errors were encountered during processing... **", File.ReadAllLines(Path.ChangeExtension(notices, ".log")));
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
            Assert.Empty(StoreAndDialogTestSupport.RunDialogs(() => form.InitForm(), dialog => false));
            form.Show();
            ((ComboBox)FormAndCellTestSupport.Field(form, "m_cmbTargetLayer")).SelectedItem = "LIGHTS";
            DataGridView grid = (DataGridView)FormAndCellTestSupport.Field(form, "m_gridView");
            Assert.Equal("Light established", grid[form.m_iColumnIDSubject, 0].Value);
            grid.Rows[0].Selected = true;
            var dialogs = NauticalStore.Run(() => FormAndCellTestSupport.Click(form, "m_addToolStripMenuItem"));
            // Export: the save dialog is given a file name and its Save button clicked.
            string exported = Path.Combine(Path.GetDirectoryName(notices), "export.txt");
            StoreAndDialogTestSupport.RunDialogs(() => FormAndCellTestSupport.Click(form, "m_btnExport"), dialog =>
            {
                var controls = StoreAndDialogTestSupport.Descendants(dialog).ToList();
                controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = exported;
                controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "Save").PerformClick();
                return true;
            });
            form.Close();

            Assert.Contains("Light established", File.ReadAllLines(exported)[1]);
            Assert.Empty(dialogs);
            IFeatureClass lights = ws.OpenFeatureClass("LIGHTS");
            Assert.Equal(1, lights.FeatureCount(null));
            IFeature light = lights.GetFeature(1);
            Assert.Equal(-122.25, ((IPoint)light.Shape).X, 6);
            Assert.Equal(45.5, ((IPoint)light.Shape).Y, 6);
            Assert.Equal(3, Convert.ToInt32(light.get_Value(light.Fields.FindField("FCSUBTYPE"))));
        }

        // A notice's feature is added to a target layer whose class has no subtypes, with the default subtype.
        [Fact]
        public void ANoticeIsAddedToALayerWithoutSubtypes()
        {
            IFeatureWorkspace ws = NauticalStore.Create("DBS_FC_VVT:table:FEATURECLASS", "LIGHTS:point:NAME");
            NauticalStore.Add(ws, "DBS_FC_VVT", null, "FEATURECLASS", "LIGHTS");
            string notices = Path.Combine(Path.GetTempPath(), "p003c-" + Guid.NewGuid().ToString("N"), "notices.tab");
            Directory.CreateDirectory(Path.GetDirectoryName(notices));
            File.WriteAllLines(notices, new[] { "Chart\tAction\tSubject\tNoticeDate\tXY", "12345\tADD\tLight established\t2024-01-15\t45 30 0.0 N;122 15 0.0 W" });
            var app = NauticalStore.Application(ws);
            IEditor editor = (IEditor)app.FindExtensionByName("ESRI Object Editor");
            editor.StartEditing((IWorkspace)ws);
            NTMForm form = new NTMForm { SelectedWorkspace = ((IWorkspace)ws).PathName, Application = app, DBS_FC_VVT = ws.OpenTable("DBS_FC_VVT"), NTMTextFile = notices, Editor = editor };
            Assert.Empty(StoreAndDialogTestSupport.RunDialogs(() => form.InitForm(), dialog => false));
            form.Show();
            ((ComboBox)FormAndCellTestSupport.Field(form, "m_cmbTargetLayer")).SelectedItem = "LIGHTS";
            ((DataGridView)FormAndCellTestSupport.Field(form, "m_gridView")).Rows[0].Selected = true;
            Assert.Empty(NauticalStore.Run(() => FormAndCellTestSupport.Click(form, "m_addToolStripMenuItem")));
            form.Close();

            Assert.Equal(1, ws.OpenFeatureClass("LIGHTS").FeatureCount(null));
        }

        // The notices are parsed on a machine where Notepad has never kept its settings (no key of its own).
        [Fact]
        public void NoticesAreParsedWhereNotepadKeptNoSettings()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Notepad", false);
            string notices;
            ParseNotices(NauticalStore.Application(NauticalStore.Create("LIGHTS:point:NAME")), out notices,
                "12345 ADD 2024-01-15 Light established 45 30 0.0 N 122 15 0.0 W");

            Assert.Equal(2, File.ReadAllLines(notices).Length);
        }

        /// <summary>Writes the notice lines to notices.txt in a new folder and parses it with the parser dialog, python3
        /// being the interpreter, into notices.tab beside it (its path is given out); returns the messages shown.</summary>
        private static System.Collections.Generic.List<string> ParseNotices(ESRI.ArcGIS.Framework.IApplication app, out string notices, params string[] lines)
        {
            string folder = Path.Combine(Path.GetTempPath(), "p003c-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "notices.txt"), lines);
            notices = Path.Combine(folder, "notices.tab");
            using (RegistryKey python = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\Python.exe"))
                python.SetValue("", Environment.GetEnvironmentVariable("PATH").Split(':').Select(d => Path.Combine(d, "python3")).First(File.Exists));

            ParserCommand parse = new ParserCommand();
            parse.OnCreate(app);
            parse.OnClick();
            NTMParserForm parser = (NTMParserForm)FormAndCellTestSupport.Field(parse, "m_oParserForm");
            ((TextBox)FormAndCellTestSupport.Field(parser, "m_txtBELVEDORIn")).Text = Path.Combine(folder, "notices.txt");
            ((TextBox)FormAndCellTestSupport.Field(parser, "m_txtNTMOut")).Text = notices;
            return StoreAndDialogTestSupport.RunDialogs(() => FormAndCellTestSupport.Click(parser, "m_btnOK"), dialog => false);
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
