using System;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Nautical;

namespace Tests.P003
{
    /// <summary>
    /// Stores and user actions for the relationship manager, replica and dialog jobs.
    /// </summary>
    internal static class StoreAndDialogTestSupport
    {
        /// <summary>A nautical production database: product table, feature relationships, collections (subtypes
        /// C_AGGR, C_ASSO), master/slave rules (a BOYLAT buoy is master of LIGHTS and TOPMAR) and the aids to
        /// navigation (subtypes BOYLAT 1, LIGHTS 2, TOPMAR 3).</summary>
        public static IFeatureWorkspace RelationshipStore()
        {
            IFeatureWorkspace ws = NauticalStore.Create("PLTS_PRODUCT:table:PRSP=i",
                "PLTS_FREL:table:SRC_FC,SRC_UID,DEST_FC,DEST_UID,RIND=i",
                "PLTS_COLLECTIONS:table:NOID,UID,NAME,FCSUBTYPE=i,VERIFIED=i",
                "PLTS_MASTER_SLAVES:table:MASTER_FC,MASTER_SUBTYPE=i,SLAVE_FC,SLAVE_SUBTYPE=i",
                "Nautical/AidsToNavigationP:point:UID,NAME,FCSUBTYPE=i");
            NauticalStore.Add(ws, "PLTS_PRODUCT", null, "PRSP", 1);
            Subtypes((ISubtypes)ws.OpenTable("PLTS_COLLECTIONS"), "C_AGGR", "C_ASSO");
            Subtypes((ISubtypes)ws.OpenTable("AidsToNavigationP"), "BOYLAT", "LIGHTS", "TOPMAR");
            NauticalStore.Add(ws, "PLTS_MASTER_SLAVES", null, "MASTER_FC", "AidsToNavigationP", "MASTER_SUBTYPE", 1, "SLAVE_FC", "AidsToNavigationP", "SLAVE_SUBTYPE", 2);
            NauticalStore.Add(ws, "PLTS_MASTER_SLAVES", null, "MASTER_FC", "AidsToNavigationP", "MASTER_SUBTYPE", 1, "SLAVE_FC", "AidsToNavigationP", "SLAVE_SUBTYPE", 3);
            return ws;
        }

        private static void Subtypes(ISubtypes subtypes, params string[] names)
        {
            subtypes.SubtypeFieldName = "FCSUBTYPE";
            for (int i = 0; i < names.Length; i++)
                subtypes.AddSubtype(i + 1, names[i]);
        }

        /// <summary>Creates classes in a store, each "[Dataset/]Name:point|polygon|table:FIELD,FIELD=i,..." as
        /// NauticalStore.Create takes them.</summary>
        public static void CreateClasses(IFeatureWorkspace ws, params string[] classes)
        {
            IFeatureWorkspace made = NauticalStore.Create(classes);
            IEnumDataset all = ((IWorkspace)made).get_Datasets(esriDatasetType.esriDTAny);
            for (IDataset ds = all.Next(); ds != null; ds = all.Next())
            {
                if (ds.Type == esriDatasetType.esriDTFeatureDataset)
                {
                    IFeatureDataset dataset = ((IWorkspace2)ws).get_NameExists(esriDatasetType.esriDTFeatureDataset, ds.Name)
                        ? ws.OpenFeatureDataset(ds.Name) : ws.CreateFeatureDataset(ds.Name, ((IGeoDataset)ds).SpatialReference);
                    IEnumDataset subsets = ds.Subsets;
                    for (IDataset s = subsets.Next(); s != null; s = subsets.Next())
                        dataset.CreateFeatureClass(s.Name, ((IFeatureClass)s).Fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
                }
                else if (ds is IFeatureClass)
                    ws.CreateFeatureClass(ds.Name, ((IFeatureClass)ds).Fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
                else
                    ws.CreateTable(ds.Name, ((ITable)ds).Fields, null, null, "");
            }
        }

        /// <summary>Runs an action; the dialog on top (the last modal one opened) is handed to the handler at each
        /// tick of a timer, from the message loop, to take one step on it as a user would (it gives true); the
        /// others (message boxes) are closed. Gives back the message texts.</summary>
        public static System.Collections.Generic.List<string> RunDialogs(Action action, Func<Form, bool> step)
        {
            System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f.Opacity > 0);
                    if (top == null) return;
                    top.BeginInvoke((Action)(() =>
                    {
                        if (top.IsDisposed || !top.Visible || step(top)) return;
                        messages.Add(MessageText(top));
                        top.Close();
                    }));
                };
                timer.Start();
                action();
            }
            return messages;
        }

        /// <summary>Forgets the editor wrapper of an earlier test's application: the code keeps one for the
        /// process, as the host runs one application a process.</summary>
        public static void ForgetEditorWrapper()
        {
            typeof(ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop.EditorWrapper)
                .GetField("m_ipEditorWrapper", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, null);
        }

        /// <summary>An aid to navigation at a point.</summary>
        public static void Aid(IFeatureWorkspace ws, string uid, string name, int subtype, double x, double y)
        {
            NauticalStore.Add(ws, "AidsToNavigationP", NauticalStore.Point(x, y), "UID", uid, "NAME", name, "FCSUBTYPE", subtype);
        }

        /// <summary>Selects the features of the layer meeting the clause, as a new selection.</summary>
        public static void Select(IApplication app, string layer, string where)
        {
            IMap map = ((IMxDocument)app.Document).FocusMap;
            map.ClearSelection();
            ((IFeatureSelection)NauticalStore.Layer(app, layer)).SelectFeatures(new QueryFilterClass { WhereClause = where }, esriSelectionResultEnum.esriSelectionResultNew, false);
        }

        /// <summary>The rows of a table meeting a clause, each as "field=value,..." of the fields named.</summary>
        public static string[] Rows(IFeatureWorkspace ws, string table, string where, params string[] fields)
        {
            ITable t = ws.OpenTable(table);
            ICursor cursor = t.Search(new QueryFilterClass { WhereClause = where }, false);
            System.Collections.Generic.List<string> rows = new System.Collections.Generic.List<string>();
            for (IRow row = cursor.NextRow(); row != null; row = cursor.NextRow())
                rows.Add(string.Join(",", fields.Select(f => f + "=" + Convert.ToString(row.get_Value(row.Fields.FindField(f))))));
            rows.Sort(StringComparer.Ordinal);
            return rows.ToArray();
        }

        /// <summary>Opens the node's context menu, as a right click does, and clicks the item of that text.</summary>
        public static void ClickMenu(RelationshipTreeNode node, string item)
        {
            ContextMenu menu = new ContextMenu();
            node.BuildContextMenu(menu);
            MenuItem menuItem = menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == item);
            Assert(menuItem.Enabled, "menu item " + item + " is disabled");
            menuItem.PerformClick();
        }

        /// <summary>Runs an action; a modal dialog it opens is accepted (its "btnOk"/"cmdOK" button clicked after
        /// the given choice is made on it), message boxes are closed; gives back their captions.</summary>
        public static System.Collections.Generic.List<string> RunAccepting(Action action, Action<Form> choose = null)
        {
            System.Collections.Generic.List<string> dialogs = new System.Collections.Generic.List<string>();
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (!f.Modal || !f.Visible) continue;
                        dialogs.Add(f.Text + ": " + MessageText(f));
                        Button ok = f.Controls.Find("btnOk", true).Concat(f.Controls.Find("cmdOK", true)).OfType<Button>().FirstOrDefault();
                        if (ok == null)
                        {
                            f.Close();
                            continue;
                        }
                        if (choose != null)
                            choose(f);
                        ok.PerformClick();
                    }
                };
                timer.Start();
                action();
            }
            return dialogs;
        }

        /// <summary>Every control under a control, depth first.</summary>
        public static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }

        /// <summary>The text of a message box (Mono's message box form keeps it in a field), or "".</summary>
        public static string MessageText(Form form)
        {
            System.Reflection.FieldInfo field = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return field == null ? "" : System.Convert.ToString(field.GetValue(form));
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition) throw new InvalidOperationException(message);
        }
    }
}
