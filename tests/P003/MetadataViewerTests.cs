/*
 * Checks the metadata viewer on a product that has two stored versions: edition 1 update 0, marked
 * published, and edition 1 update 1, not marked published. The viewer is opened modeless and its
 * private fields and handlers are reached by reflection. The test selects a version in the tree,
 * raises the version's context menu the way a right click would, and clicks Publish. It then asks
 * the metadata manager whether the update is now the last published version.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Nautical.Metadata;
using Xunit;
using Constants = ESRI.Production.Nautical.Constants;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class MetadataViewerTests
    {
        // J3.4: the versions of a product are listed by edition and update; a version picked is shown; the last,
        // unexported-to-the-public version is published from its menu, and the product library keeps it published.
        [Fact]
        public void VersionsAreListedShownAndTheLastPublished()
        {
            // Builds a product library holding one ENC product named US5TEST over a one-unit
            // square.
            IFeatureWorkspace pl = ProductLibraryTestSupport.Library("ENC", ProductLibraryTestSupport.Square(0, 0, 1), "US5TEST");
            var app = ProductLibraryTestSupport.Application(NauticalStore.Create("Nautical/LIGHTS:point:OBJNAM"), pl);
            IProductLibrary library = ProductLibraryTestSupport.ProductLibrary(app);
            IPCatProduct product = ((IPCatProductCollection)((IPCatEnvironment)library.FindComponentByName("PCatEnvironment"))
                .GetDescendants(pcatEntryLevel.pcatEntryLevelProduct, null)).Item(0);
            IProductMetadataManager metadata = new ProductMetadataManagerClass();
            metadata.Initialize();
            // Two versions are stored: update 0 marked published and update 1 marked not
            // published, so only the second can be offered for publishing.
            metadata.SetMetadata(product, 1, 0, false, pltsNauticalCreationType.NewDataSet, ProductLibraryTestSupport.Metadata(pltsSolution.ENCSolutionType,
                "DSNM", "US5TEST", "EDTN", 1, "UPDN", 0, "CreationType", pltsNauticalCreationType.NewDataSet, "Published", Constants.NAUTICAL_PUBLISHED_DOMAIN_TRUE));
            metadata.SetMetadata(product, 1, 1, false, pltsNauticalCreationType.Update, ProductLibraryTestSupport.Metadata(pltsSolution.ENCSolutionType,
                "DSNM", "US5TEST", "EDTN", 1, "UPDN", 1, "CreationType", pltsNauticalCreationType.Update, "Published", Constants.NAUTICAL_PUBLISHED_DOMAIN_FALSE));

            // The viewer is shown modeless so the test keeps running. Each DoEvents call lets the
            // tree load or react to a selection before it is read.
            MetadataViewerDialog viewer = new MetadataViewerDialog();
            viewer.Initialize(library, (IPCatEntry)product);
            ((IDialog)viewer).DoModeless();
            Application.DoEvents();
            TreeView tree = ProductLibraryTestSupport.Field<TreeView>(viewer, "m_oMetadataTreeView");
            // The tree is expected to have one root node holding exactly one child, and that child
            // is the update.
            Assert.Equal(1, tree.Nodes.Count);
            TreeNode update = tree.Nodes[0].Nodes.Cast<TreeNode>().Single();
            // The root node is expected to have no context menu, so no publish command is offered
            // on it.
            Assert.Null(tree.Nodes[0].ContextMenu);

            tree.SelectedNode = update;
            Application.DoEvents();
            MetadataControl shown = ProductLibraryTestSupport.Field<MetadataControl>(viewer, "m_metadataControl");
            // Selecting the update node is expected to show that version in the metadata control,
            // so UPDN reads 1.
            Assert.Equal(1, Convert.ToInt32(((IProductCommonMetadata)shown.ProductMetadata).UPDN.Value));

            // A right click is imitated by calling the viewer's private click handler directly
            // with a right-button event for the update node.
            Invoke(viewer, "m_oMetadataTreeView_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(update, MouseButtons.Right, 1, 0, 0));
            // OnPopup is protected on ContextMenu, so it is called by reflection to raise the
            // Popup event as if the menu had opened.
            typeof(Menu).Assembly.GetType("System.Windows.Forms.ContextMenu").GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(update.ContextMenu, new object[] { EventArgs.Empty });
            // The publish item is found by its resource text, so this lookup follows any change to
            // that text.
            MenuItem publish = update.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == ESRI.Production.Nautical.Properties.Resources.PublishCommand);
            // Clicking Publish is expected to open only the window titled with the publisher
            // resource.
            Assert.Equal(new[] { ESRI.Production.Nautical.Properties.Resources.NauticalPublisherTitle }, NauticalStore.Run(publish.PerformClick));
            viewer.Close();

            // After publishing, the last published version is expected to be update 1 rather than
            // update 0.
            INauticalMetadata published = metadata.GetLastPublished(product);
            Assert.Equal(1, Convert.ToInt32(((IProductCommonMetadata)published).UPDN.Value));
        }

        /// <summary>
        /// Looks up only non-public instance methods on the owner's runtime type. If the name is
        /// not found, GetMethod returns null and the Invoke call throws.
        /// </summary>
        private static void Invoke(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }
    }
}
