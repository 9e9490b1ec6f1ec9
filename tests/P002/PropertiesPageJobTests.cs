using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Engine;
using HostExample;
using Tests.P001;
using Tests.P003;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.23 aviation properties page (BELVEDORPropertyPage with AviationBELVEDORPropertiesForm): the page shows the
    /// aviation properties in its grid; an edit made there is saved, when the page is applied, to the user's
    /// properties, from which the properties are read back.
    /// </summary>
    public class PropertiesPageJobTests
    {
        /// <summary>The grid entry of the property of that name, as the user finds it in the grid.</summary>
        private static GridItem Item(PropertyGrid grid, string property)
        {
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            return Items(root).Single(i => i.PropertyDescriptor != null && i.PropertyDescriptor.Name == property);
        }

        private static System.Collections.Generic.IEnumerable<GridItem> Items(GridItem item)
        {
            foreach (GridItem child in item.GridItems)
            {
                yield return child;
                foreach (GridItem grandChild in Items(child)) yield return grandChild;
            }
        }

        /// <summary>The page as the host shows it for the application: its form, with the grid.</summary>
        private static PropertyGrid Open(BELVEDORPropertyPage page, ISet objects)
        {
            page.SetObjects(objects);
            Form form = (Form)Control.FromHandle(new IntPtr(page.Activate()));
            return form.Controls.OfType<PropertyGrid>().Single();
        }

        /// <summary>The user picks the specification database on the page: the ellipsis of its property opens the catalog
        /// browse dialog, where the database is chosen.</summary>
        private static void ChooseSpecificationDatabase(PropertyGrid grid, string path)
        {
            grid.SelectedGridItem = Item(grid, "CurrentTransSpecWorkspace");
            Control view = StoreAndDialogTestSupport.Descendants(grid).Single(c => c.GetType().Name == "PropertyGridView");
            StoreAndDialogTestSupport.RunDialogs(() => view.GetType().GetMethod("DialogButtonClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(view, new object[] { view, EventArgs.Empty }), form =>
            {
                ESRI.ArcGIS.CatalogUI.GxDialogForm browse = form as ESRI.ArcGIS.CatalogUI.GxDialogForm;
                if (browse == null) return false;
                browse.Navigate(Path.GetDirectoryName(path));
                browse.Controls.OfType<TextBox>().ElementAt(1).Text = Path.GetFileName(path);
                browse.AcceptButton.PerformClick();
                return true;
            });
        }

        /// <summary>The specification database set as the user sets it: chosen on the application's aviation properties
        /// page, which is applied.</summary>
        internal static void SetSpecificationDatabase(ApplicationClass app, string path)
        {
            ISet objects = new SetClass();
            objects.Add(app);
            BELVEDORPropertyPage page = new BELVEDORPropertyPage();
            ChooseSpecificationDatabase(Open(page, objects), path);
            page.Apply();
        }

        [Fact]
        public void AnEditOnThePageIsSavedAndReadBack()
        {
            string dir = TestStore.NewDirectory();
            IWorkspace spec = (IWorkspace)TestStore.Create(Path.Combine(dir, "spec.gdb"), "nav:table:ident");
            IWorkspace ws = (IWorkspace)TestStore.Create(Path.Combine(dir, "aero.gdb"), "Navaids:point:IDENT");
            ApplicationClass app = AddInHost.CreateApplication(ws, TextWriter.Null);
            // The user's properties as saved before: no specification database, hot keys off.
            AeronauticalEngineProperties.HotKeysEnabled = false;
            AeronauticalEngineProperties.Save();
            ExceptionHandler.Clear();

            try
            {
                ISet objects = new SetClass();
                objects.Add(app);
                BELVEDORPropertyPage page = new BELVEDORPropertyPage();
                // The page is offered only while the Aviation Charting extension is on, which its licence refuses: the
                // try begins behind it, with the page the host would show.
                Assert.False(page.Applies(objects));
                PropertyGrid grid = Open(page, objects);
                Assert.Null(Item(grid, "CurrentTransSpecWorkspace").Value);
                Assert.False(page.IsPageDirty);

                // The user picks the specification database, turns the hot keys on (a double click on the value) and
                // applies the page.
                ChooseSpecificationDatabase(grid, spec.PathName);
                Assert.Equal(spec.PathName, ((IWorkspace)Item(grid, "CurrentTransSpecWorkspace").Value).PathName);
                Assert.True(page.IsPageDirty);
                GridItem hotKeys = Item(grid, "HotKeysEnabled");
                hotKeys.GetType().GetMethod("ToggleValue").Invoke(hotKeys, null);
                Assert.True(page.IsPageDirty);
                page.Apply();
                Assert.False(page.IsPageDirty);

                // Read back: the engine reloads the saved properties (as when the production database changes), and a
                // new page shows them.
                AeronauticalEngineProperties.HotKeysEnabled = false;
                AeronauticalEngineProperties.CurrentTransSpecWorkspace = null;
                AeronauticalEngineProperties.AeronauticalProperties_OnPDChange();
                Assert.True(new PropertyManagerClass().GetBooleanProperty(AeronauticalEngineProperties.PLTSAeroPropertiesProjectName, "HOTKEYS_ENABLED"));
                Assert.True(AeronauticalEngineProperties.HotKeysEnabled);
                Assert.Equal(spec.PathName, AeronauticalEngineProperties.CurrentTransSpecWorkspace.PathName);
                GridItem reloaded = Item(Open(new BELVEDORPropertyPage(), objects), "HotKeysEnabled");
                Assert.Equal(true, reloaded.Value);
                Assert.Null(ExceptionHandler.LastException);
            }
            finally
            {
                // The user's properties as before the test.
                AeronauticalEngineProperties.CurrentTransSpecWorkspace = null;
                AeronauticalEngineProperties.HotKeysEnabled = false;
                AeronauticalEngineProperties.Save();
            }
        }
    }
}
