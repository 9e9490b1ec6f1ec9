// The add-ins' start: plays the desktop host for the add-ins (see README.md beside this file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace HostExample
{
    /// <summary>
    /// Carries out one run: it reads the arguments, loads the add-ins and opens the store, then
    /// prepares the application (edit session, layout view, selections). It runs one component
    /// while its dialogs are answered, then reports what changed in graphics, selection and row
    /// counts, and saves the store if it changed.
    /// </summary>
    public static class Program
    {
        private const string Usage =
            "usage: HostExample <store file> (<ProgID or {CLSID}> | --list) [--addin <dll>]... [--select <layer> <where clause>]\n" +
            "                   [--mouse <x>,<y>]... [--function <name>] [--param <value>]... [--catalog [<dataset>]] [--layout] [--accept]\n" +
            "                   [--production-database] [--edit] [--clicks <n>]";

        [STAThread]
        public static int Main(string[] args)
        {
            RunOptions options = new RunOptions();
            // The store and the component id are required. Exit code 2 means usage (too few
            // arguments or an unknown option), 1 means the component failed, and 0 means success.
            if (args.Length < 2) { Console.Error.WriteLine(Usage); return 2; }
            string store = args[0], id = args[1];
            options.StorePath = store;
            List<string> addins = new List<string>();
            List<string[]> selections = new List<string[]>();
            bool accept = false, layout = false, productionDatabase = false, edit = false;
            for (int i = 2; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--addin": addins.Add(args[++i]); break;
                    // --select takes the next two arguments: a layer name, then a where clause.
                    // Each pair is applied in order after the application exists.
                    case "--select": selections.Add(new[] { args[++i], args[++i] }); break;
                    case "--mouse": options.MousePoints.Add(ParsePoint(args[++i])); break;
                    case "--param": options.Parameters.Add(args[++i]); break;
                    case "--function": options.FunctionName = args[++i]; break;
                    case "--accept": accept = true; break;
                    case "--layout": layout = true; break;
                    case "--production-database": productionDatabase = true; break;
                    case "--edit": edit = true; break;
                    case "--clicks": options.Clicks = int.Parse(args[++i]); break;
                    // The dataset after --catalog is optional. If no argument follows, or the next
                    // one starts with "--", CatalogSelection is set to the empty string instead of
                    // staying unset.
                    case "--catalog": options.CatalogSelection = i + 1 < args.Length && !args[i + 1].StartsWith("--") ? args[++i] : ""; break;
                    default: Console.Error.WriteLine(Usage); return 2;
                }
            }
            // With no --addin given, the two default DLLs beside the executable are loaded. Any
            // that are absent are dropped, so the list may stay empty.
            if (addins.Count == 0)
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                addins.AddRange(new[] { "ESRIAviation.dll", "ESRIProductionNautical.dll" }.Select(n => Path.Combine(dir, n)).Where(File.Exists));
            }

            TextWriter log = Console.Out;
            ESRI.ArcGIS.StandIn.ComObjectRelease.Install();
            AddInHost.LoadAddIns(addins, log);
            // --list in the id position prints every registered class by sorted category and
            // returns before the store is opened.
            if (id == "--list")
            {
                foreach (string category in ComponentRegistry.Categories.OrderBy(c => c))
                    foreach (string clsid in ComponentRegistry.ClassesIn(category))
                        log.WriteLine("{0}\t{1}\t{2}", category, clsid, ComponentRegistry.FindType(clsid) == null ? "(abstract or not loaded)" : ComponentRegistry.FindType(clsid).FullName);
                return 0;
            }

            IWorkspace workspace = GdbStore.Open(store);
            // Row counts are taken before the run so they can be compared with the counts taken
            // after it.
            Dictionary<string, int> before = RowCounts(workspace);
            if (productionDatabase)
            {
                AddInHost.SetProductionDatabase(workspace);
                log.WriteLine("aeronautical production database: {0}", workspace.PathName);
            }
            ApplicationClass app = AddInHost.CreateApplication(workspace, log);
            ESRI.ArcGIS.Editor.IEditor editor = (ESRI.ArcGIS.Editor.IEditor)app.FindExtensionByName("ESRI Object Editor");
            // An edit session is opened before the component runs, so its edits go through the
            // editor. The session is stopped with saving at the end.
            if (edit) editor.StartEditing(workspace);
            if (layout) ((ESRI.ArcGIS.ArcMapUI.IMxDocument)app.Document).ActiveView = (ESRI.ArcGIS.Carto.IActiveView)((ESRI.ArcGIS.ArcMapUI.IMxDocument)app.Document).PageLayout;
            foreach (string[] s in selections)
                log.WriteLine("selected {0} feature(s) of {1} where {2}", AddInHost.SelectWhere(app, s[0], s[1]), s[0], s[1]);

            // Index 0 holds the page layout element count and index 1 the focus map graphics
            // count.
            int[] graphicsBefore = Graphics(app);
            // The watcher starts its WinForms timer now. The timer ticks only while this STA
            // thread pumps messages, for example inside a modal dialog's loop, so dialogs the
            // component opens are still handled.
            DialogWatcher watcher = new DialogWatcher(log, accept);
            try
            {
                AddInHost.Run(app, id, options, log);
            }
            catch (Exception e)
            {
                // Only the first inner exception is unwrapped when one exists; otherwise the
                // exception's own message is logged.
                log.WriteLine("failed: {0}", (e.InnerException ?? e).Message);
                return 1;
            }
            finally
            {
                // Runs on both success and failure, so windows left open are reported and closed
                // either way.
                watcher.Stop();
            }

            int[] graphicsAfter = Graphics(app);
            if (graphicsAfter[0] != graphicsBefore[0]) log.WriteLine("layout: {0} element(s), was {1}", graphicsAfter[0], graphicsBefore[0]);
            if (graphicsAfter[1] != graphicsBefore[1]) log.WriteLine("map graphics: {0} element(s), was {1}", graphicsAfter[1], graphicsBefore[1]);
            ESRI.ArcGIS.ArcMapUI.IMxDocument document = (ESRI.ArcGIS.ArcMapUI.IMxDocument)app.Document;
            log.WriteLine("selected: {0} feature(s), {1} element(s) in the active view", document.FocusMap.SelectionCount,
                ((ESRI.ArcGIS.Carto.IGraphicsContainerSelect)document.ActiveView.GraphicsContainer).ElementSelectionCount);
            // Read from the editor state rather than the --edit flag, so a session the component
            // itself started is also saved.
            bool edited = editor.EditState == ESRI.ArcGIS.Editor.esriEditState.esriStateEditing;
            if (edited) editor.StopEditing(true);
            GdbStore store0 = GdbStore.Of(workspace);
            Dictionary<string, int> after = RowCounts(workspace);
            // The union of both key sets catches tables that appear or disappear. A missing name
            // leaves 0, so a new table with 5 rows logs "5 row(s), was 0".
            foreach (string name in after.Keys.Union(before.Keys).OrderBy(n => n))
            {
                int b, a;
                before.TryGetValue(name, out b);
                after.TryGetValue(name, out a);
                if (a != b) log.WriteLine("{0}: {1} row(s), was {2}", name, a, b);
            }
            bool dirty = store0.Dirty;
            // Dirty is read after the edit session is stopped, so changes saved by the session are
            // included.
            if (dirty) GdbStore.Save(workspace);
            log.WriteLine(edited ? "edit session saved: {0}" : dirty ? "store edited: saved {0}" : "store not edited", workspace.PathName);
            return 0;
        }

        /// <summary>The number of elements on the page layout and in the focus map's graphics.</summary>
        private static int[] Graphics(ApplicationClass app)
        {
            ESRI.ArcGIS.ArcMapUI.IMxDocument document = (ESRI.ArcGIS.ArcMapUI.IMxDocument)app.Document;
            int[] counts = new int[2];
            ESRI.ArcGIS.Carto.IGraphicsContainer[] containers = { (ESRI.ArcGIS.Carto.IGraphicsContainer)document.PageLayout, (ESRI.ArcGIS.Carto.IGraphicsContainer)document.FocusMap };
            for (int i = 0; i < 2; i++)
            {
                // Reset rewinds the container so the Next loop counts from its first element.
                containers[i].Reset();
                while (containers[i].Next() != null) counts[i]++;
            }
            return counts;
        }

        private static IPoint ParsePoint(string text)
        {
            // "12.5,40" gives x 12.5 and y 40. Invariant culture means '.' is the decimal mark,
            // and the comma only separates the two values.
            string[] xy = text.Split(',');
            IPoint p = new PointClass();
            p.PutCoords(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture));
            return p;
        }

        private static Dictionary<string, int> RowCounts(IWorkspace workspace)
        {
            Dictionary<string, int> counts = new Dictionary<string, int>();
            foreach (IDataset ds in AddInHost.Datasets(workspace))
                counts[ds.Name] = ((ITable)ds).RowCount(null);
            return counts;
        }
    }

    /// <summary>Reports each window a component opens and closes the modal ones (Cancel, or the form's accept
    /// button with --accept), so that a run never waits for a user.</summary>
    public class DialogWatcher
    {
        /// <summary>
        /// The timer polls every 300 ms on the UI thread.
        /// </summary>
        private readonly Timer m_timer = new Timer { Interval = 300 };
        /// <summary>
        /// Each form is reported and answered only once, even though it stays in OpenForms across
        /// ticks.
        /// </summary>
        private readonly HashSet<Form> m_seen = new HashSet<Form>();
        private readonly TextWriter m_log;
        private readonly bool m_accept;

        public DialogWatcher(TextWriter log, bool accept)
        {
            m_log = log;
            m_accept = accept;
            m_timer.Tick += delegate { Check(); };
            m_timer.Start();
        }

        private void Check()
        {
            // The forms are copied first because answering or closing a form changes OpenForms
            // during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                // A hidden form is not added to the set, so it is reported on a later tick once it
                // becomes visible.
                if (!f.Visible || !m_seen.Add(f)) continue;
                string text = string.Join(" ", f.Controls.Cast<Control>().Where(c => c is Label).Select(c => c.Text).ToArray());
                // Mono's message box draws its text itself: read it from the form.
                System.Reflection.FieldInfo message = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                // When that field exists, its text replaces the text joined from the labels.
                if (message != null) text = Convert.ToString(message.GetValue(f));
                m_log.WriteLine("{0} \"{1}\" ({2}){3}", f.Modal ? "dialog" : "window", f.Text, f.GetType().Name, text.Length > 0 ? ": " + text : "");
                // Modeless windows are only reported here. Stop closes them.
                if (!f.Modal) continue;
                // With --accept, the form's accept button is clicked. Otherwise, setting
                // DialogResult on a modal form ends its dialog loop.
                if (m_accept && f.AcceptButton != null) f.AcceptButton.PerformClick();
                else f.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>Stops watching; the modeless windows still open are reported and closed.</summary>
        public void Stop()
        {
            // A last check catches windows opened since the previous tick before the timer stops.
            Check();
            m_timer.Stop();
            // The forms are copied first because Close removes each form from OpenForms.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
        }
    }
}
