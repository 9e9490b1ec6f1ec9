/*
 * Opens dialogs of the nautical library as the native code would, each modal run going through
 * RunDialogs with a callback that fills named controls and clicks a button, then reads the results
 * back from the dialog object. Find locates a control by name anywhere under a form. History and
 * Histories are small in-test implementations that feed replication histories to the
 * product-updates dialog. Some tests first create a store or write a products configuration file
 * that the dialog reads while it initialises.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Dialogs;
using Infragistics.Win.Misc;
using Xunit;

namespace Tests.P003
{
    /// <summary>J3.14: the dialogs the native nautical code opens, as it opens them and reads them back.</summary>
    [Collection(NauticalStore.Collection)]
    public class NativeDialogsTests
    {
        /// <summary>
        /// Searches nested controls too; Single throws when the name matches no control or more
        /// than one.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        // Depth areas: the values given are shown, the ones typed are handed back; a drying height above the
        // deepest depth band is refused and the dialog stays until it is mended.
        [Fact]
        public void DepthAreaSettingsAreHandedBackOnlyWhenTheDryingHeightIsNotBelowTheDeepestBand()
        {
            GDAPropertiesDialog dialog = new GDAPropertiesDialog { DryingHeight = 2, DeepestDepthBand = 20 };
            // Counts the passes of the dialog. The first OK is refused and the dialog comes back
            // for a second pass.
            int step = 0;
            System.Collections.Generic.List<string> messages = StoreAndDialogTestSupport.RunDialogs(() => dialog.DoModal(0), form =>
            {
                // Only the depth-area dialog is filled in; any other form, such as the validation
                // message, gets false.
                if (form != dialog)
                    return false;
                Assert.Equal("20", Find<TextBox>(form, "textBoxDeepestDepthBand").Text);
                // The first pass types 50, above the deepest band 20, and is refused. The second
                // pass types 5, which is accepted.
                Find<TextBox>(form, "textBoxDryingHeight").Text = step++ == 0 ? "50" : "5";
                Find<CheckBox>(form, "checkBoxMergeDepthAreas").Checked = true;
                Find<Button>(form, "buttonOK").PerformClick();
                return true;
            });

            // Exactly one validation message means only the first OK was refused.
            Assert.Equal(new[] { ESRI.Production.Nautical.Properties.Resources.GDA_DryingHeight_Validation }, messages.ToArray());
            IGDAPropertiesDialog result = dialog;
            Assert.False(((IDialog)dialog).WasCanceled);
            // Boxed values compare by type as well, so the heights must come back as doubles and
            // the flag as a bool.
            Assert.Equal(new object[] { 5.0, 20.0, true }, new object[] { result.DryingHeight, result.DeepestDepthBand, result.MergeDepthAreas });
        }

        // Workspace picker: one workspace is taken as it is; of two, the one the user picks.
        [Fact]
        public void TheWorkspacePickedFromSeveralIsHandedBack()
        {
            IWorkspace first = (IWorkspace)NauticalStore.Create("A:table:X");
            IWorkspace second = (IWorkspace)NauticalStore.Create("B:table:X");
            ISet one = new SetClass();
            one.Add(first);
            // With a single workspace in the set, no list is shown and that workspace is handed
            // back directly.
            Assert.Same(first, new SelectWorkspaceDialog().GetWorkspaceFromInputSet(0, one));

            ISet two = new SetClass();
            two.Add(first);
            two.Add(second);
            SelectWorkspaceDialog picker = new SelectWorkspaceDialog();
            IWorkspace picked = null;
            StoreAndDialogTestSupport.RunDialogs(() => picked = picker.GetWorkspaceFromInputSet(0, two), form =>
            {
                // Index 1 is the second workspace added, as the assertion below expects.
                Find<ListBox>(form, "WorkspaceListBox").SelectedIndex = 1;
                Find<Button>(form, "cmdOK").PerformClick();
                return true;
            });

            Assert.Same(second, picked);
            Assert.Equal(2, picker.Count);
        }

        // Layer picker: the layer picked by its name is handed back.
        [Fact]
        public void TheLayerPickedIsHandedBack()
        {
            ISet layers = new SetClass();
            foreach (string name in new[] { "Soundings", "Depth areas" })
                layers.Add(new FeatureLayerClass { Name = name });
            SelectLayerDialog picker = new SelectLayerDialog();
            picker.InitializeList(layers);
            StoreAndDialogTestSupport.RunDialogs(() => picker.DoModal(0), form =>
            {
                // The list holds the layers' names, so an item is picked by its name string.
                Find<ListBox>(form, "LayerListBox").SelectedItem = "Depth areas";
                Find<Button>(form, "cmdOK").PerformClick();
                return true;
            });

            Assert.False(picker.WasCanceled);
            Assert.Equal("Depth areas", picker.SelectedLayer.Name);
        }

        // Land areas: the classes of the product's S-57 objects shown in the map are chosen beforehand (land
        // areas, coastline, coverage with its CATCOV filter, depth contours, the other areas as filters).
        [Fact]
        public void LandAreaInputsStartFromTheProductsObjectClasses()
        {
            IFeatureWorkspace ws = NauticalStore.Create("PLTS_PRODUCT:table:PRSP=i", "Nautical/NaturalFeaturesA:polygon:FCSUBTYPE=i",
                "Nautical/NaturalFeaturesL:polyline:FCSUBTYPE=i", "Nautical/DepthsL:polyline:FCSUBTYPE=i", "Nautical/MetaDataA:polygon:FCSUBTYPE=i,CATCOV=i");
            NauticalStore.Add(ws, "PLTS_PRODUCT", null, "PRSP", 1);
            // Each row gives a class and then its subtype names. Codes count from 1 by position,
            // so LNDARE is 1 and LAKARE is 2.
            string[][] subtypes = { new[] { "NaturalFeaturesA", "LNDARE", "LAKARE" }, new[] { "NaturalFeaturesL", "COALNE" }, new[] { "DepthsL", "DEPCNT" }, new[] { "MetaDataA", "M_COVR" } };
            foreach (string[] s in subtypes)
            {
                ISubtypes st = (ISubtypes)ws.OpenTable(s[0]);
                st.SubtypeFieldName = "FCSUBTYPE";
                for (int i = 1; i < s.Length; i++)
                    st.AddSubtype(i, s[i]);
            }
            NauticalStore.Application(ws);
            GenerateLandAreasDialog dialog = new GenerateLandAreasDialog();
            dialog.Initialize(new ProductConfigurationManagerClass().LoadProductFromWorkspace((IWorkspace)ws));

            // The order is land areas, coastline, metadata, depth contours, each shown as "class :
            // subtype".
            Assert.Equal(new[] { "NaturalFeaturesA : LNDARE", "NaturalFeaturesL : COALNE", "MetaDataA : M_COVR", "DepthsL : DEPCNT" },
                new[] { "m_uddbLandAreasFC", "m_uddbCoastlineFC", "m_uddbMetadataFC", "m_uddbDepthContourFC" }.Select(n => Find<UltraDropDownButton>(dialog, n).Text).ToArray());
            Assert.Equal("CATCOV = 1", Find<TextBox>(dialog, "m_txtMetadataWC").Text);
            // LAKARE, code 2, is the one other area left, listed with its filter "FCSUBTYPE = 2".
            Assert.Equal(new[] { "NaturalFeaturesA,LAKARE,FCSUBTYPE = 2," }, Find<ListBox>(dialog, "m_lbxOtherFCs").Items.Cast<string>().ToArray());

            StoreAndDialogTestSupport.RunDialogs(() => dialog.DoModal(0), form =>
            {
                Find<Button>(form, "m_btnOK").PerformClick();
                return true;
            });
            Assert.False(dialog.WasCanceled);
        }

        private class History : IPNReplicationHistory
        {
            public string ReplicaName { get; set; }
            public ICKBFile CKBFile { get; set; }
            public DateTime CreationDate { get; set; }
        }

        /// <summary>
        /// Backed by a plain array: Count is its length, and Item indexes it with no bounds check
        /// of its own.
        /// </summary>
        private class Histories : IPNReplicationHistoryCollection
        {
            public History[] Items;
            public int Count { get { return Items.Length; } }
            public IPNReplicationHistory Item(int lIndex) { return Items[lIndex]; }
        }

        // Product updates: the replica's update files are listed; applying all needs two or more of them.
        [Fact]
        public void ProductUpdatesAreListedAndTheChoiceHandedBack()
        {
            IWorkspace ws = (IWorkspace)NauticalStore.Create("X:table:X");
            ICKBFileManager files = ((IPLEnvironment)new ProductLibraryClass(ws, "").FindComponentByName("PLEnvironment")).CKBFileManager;
            // Builds an update for replica cell_1 with a package file of the given name, its
            // creation day taken from the day argument.
            Func<string, int, History> update = (name, day) => new History { ReplicaName = "cell_1", CKBFile = files.CreateCKBFile(name, "", "zip", null, "", null), CreationDate = new DateTime(2024, 1, day) };

            ProductUpdatesDialog single = new ProductUpdatesDialog();
            single.Initialize(new Histories { Items = new[] { update("cell_1_1.zip", 1) } });
            // A single update leaves Apply All disabled.
            Assert.False(Find<Button>(single, "m_btnApplyAll").Enabled);

            ProductUpdatesDialog dialog = new ProductUpdatesDialog();
            dialog.Initialize(new Histories { Items = new[] { update("cell_1_2.zip", 2), update("cell_1_3.zip", 3) } });
            Assert.Equal("cell_1", Find<TextBox>(dialog, "m_txtReplica").Text);
            pltsProductUpdateType choice = pltsProductUpdateType.pltsProductUpdateTypeNone;
            StoreAndDialogTestSupport.RunDialogs(() => choice = dialog.DoModal2(0), form =>
            {
                    // The dialog returns the button's choice from DoModal2.
                    Find<Button>(form, "m_btnApplyOldest").PerformClick();
                return true;
            });

            Assert.Equal(pltsProductUpdateType.pltsProductUpdateTypeOldest, choice);
            Assert.False(dialog.WasCanceled);
        }

        // Profile properties: the agencies come from the products configuration file; OK needs an agency and a
        // FIDS between 1 and 65534.
        [Fact]
        public void TheAgencyAndFidsOfTheProfileAreChosen()
        {
            // A unique folder under the solution configuration directory keeps runs from reading
            // one another's products file.
            string folder = "p003a-" + Guid.NewGuid().ToString("N");
            string dir = Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.SOLUTION_CONFIG), folder);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "products.xml"),
                "<PRODUCTS><PRODUCERAGENCY><AGENCY value=\"US\" description=\"United States\"/><AGENCY value=\"FR\" description=\"France\"/></PRODUCERAGENCY></PRODUCTS>");
            IPropertyManager properties = new PropertyManagerClass();
            // The dialog finds the file through these two properties: the folder name and the file
            // name within it.
            properties.SetStringProperty(ESRI.Production.Nautical.Constants.PM_PROJECT_NAUTICAL_PROPERTIES, ESRI.Production.Nautical.Constants.PM_PROPERTY_PRODUCT_XML_DIRECTORY, folder);
            properties.SetStringProperty(ESRI.Production.Nautical.Constants.PM_PROJECT_NAUTICAL_SOLUTION, ESRI.Production.Nautical.Constants.PM_PROPERTY_PRODUCTS_CONFIG_FILENAME, "products.xml");

            ProfilePropertiesDialog dialog = new ProfilePropertiesDialog();
            // FIDS 70000 is above 65534, so OK starts disabled even though the agency FR is valid.
            dialog.Initialize("FR", "70000");
            Assert.Equal(new[] { "US", "FR" }, Find<ListView>(dialog, "m_lvAgency").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
            Assert.False(Find<Button>(dialog, "m_cmdOK").Enabled);
            StoreAndDialogTestSupport.RunDialogs(() => dialog.DoModal(0), form =>
            {
                // 550 lies within 1 to 65534, and FR stays selected from Initialize, so OK can
                // complete.
                Find<TextBox>(form, "m_txtFIDS").Text = "550";
                Find<Button>(form, "m_cmdOK").PerformClick();
                return true;
            });

            Assert.False(dialog.WasCanceled);
            Assert.Equal(new[] { "FR", "550" }, new[] { dialog.Agency, dialog.FIDS });
        }
    }
}
