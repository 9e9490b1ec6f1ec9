// The host's part, as the desktop host plays it for its add-ins: registration of the add-in assemblies, the
// application with its document on a store file, and running one component as the host runs it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ArcCatalog;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.SystemUI;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;

namespace HostExample
{
    public static class AddInHost
    {
        /// <summary>Loads each add-in assembly and registers it as registration would.</summary>
        public static List<Assembly> LoadAddIns(IEnumerable<string> paths, TextWriter log)
        {
            List<Assembly> loaded = new List<Assembly>();
            foreach (string path in paths)
            {
                Assembly a = Assembly.LoadFrom(Path.GetFullPath(path));
                int n = Register(a);
                log.WriteLine("loaded {0}: {1} registration function(s) called", Path.GetFileName(path), n);
                loaded.Add(a);
            }
            return loaded;
        }

        /// <summary>Calls the [ComRegisterFunction] method of each COM-visible class (its own or the nearest
        /// base class's), with the class's registry key or its Type, as registration does.</summary>
        public static int Register(Assembly assembly)
        {
            int called = 0;
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            foreach (Type t in types)
            {
                // A class without a [Guid] has no CLSID here (Mono gives it none), so nothing can create it by one.
                if (!t.IsClass || t.IsAbstract || !t.IsPublic || !ComVisible(t) || t.GUID == Guid.Empty) continue;
                MethodInfo register = null;
                for (Type b = t; b != null && register == null; b = b.BaseType)
                    register = b.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.IsDefined(typeof(ComRegisterFunctionAttribute), false));
                if (register == null) continue;
                ParameterInfo[] ps = register.GetParameters();
                object arg = ps.Length == 1 && ps[0].ParameterType == typeof(string)
                    ? (object)string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", t.GUID.ToString().ToUpperInvariant())
                    : t;
                // Registration writes the class's key (with its Implemented Categories) before calling the function; a
                // user who may not write Mono's machine registry (see README) registers without it.
                try { Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(string.Format(@"CLSID\{{{0}}}\Implemented Categories", t.GUID.ToString().ToUpperInvariant())).Close(); }
                catch (System.Security.SecurityException) { }
                register.Invoke(null, new[] { arg });
                called++;
            }
            return called;
        }

        /// <summary>A class is COM-visible by its own [ComVisible], else by its assembly's (visible when unset).</summary>
        private static bool ComVisible(Type t)
        {
            ComVisibleAttribute v = (ComVisibleAttribute)Attribute.GetCustomAttribute(t, typeof(ComVisibleAttribute), false)
                ?? (ComVisibleAttribute)Attribute.GetCustomAttribute(t.Assembly, typeof(ComVisibleAttribute));
            return v == null || v.Value;
        }

        /// <summary>The application with a document whose focus map has a layer for each feature class of the
        /// store (and a table for each table), its page layout and status bar; the editor, the vendor's production
        /// framework (its product library on the store) and production editor, and the registered extensions are
        /// started.</summary>
        public static ApplicationClass CreateApplication(IWorkspace workspace, TextWriter log)
        {
            ApplicationClass app = new ApplicationClass(Path.GetFileNameWithoutExtension(workspace.PathName) + ".mxd");
            IMap map = ((IMxDocument)app.Document).FocusMap;
            List<FeatureLayerClass> layers = new List<FeatureLayerClass>();
            foreach (IDataset ds in Datasets(workspace))
            {
                IFeatureClass fc = ds as IFeatureClass;
                if (fc != null)
                {
                    FeatureLayerClass layer = fc.FeatureType == esriFeatureType.esriFTAnnotation ? new FDOGraphicsLayerClass() : new FeatureLayerClass();
                    layer.FeatureClass = fc;
                    layer.Name = ds.Name;
                    map.AddLayer(layer);
                    layers.Add(layer);
                }
                else if (ds is ITable)
                    ((IStandaloneTableCollection)map).AddStandaloneTable(new StandaloneTableClass { Table = (ITable)ds });
            }
            // The data view opens on the full extent of the layers.
            IEnvelope full = null;
            foreach (IEnvelope aoi in layers.Select(l => l.AreaOfInterest).Where(e => e != null && !e.IsEmpty))
                if (full == null) full = aoi.Envelope; else full.Union(aoi);
            if (full != null) ((IActiveView)map).Extent = full;
            // Feature-linked annotation is drawn for the layer of the features it is related to.
            foreach (FDOGraphicsLayerClass anno in layers.OfType<FDOGraphicsLayerClass>())
            {
                IEnumRelationshipClass relationships = anno.FeatureClass.get_RelationshipClasses(esriRelRole.esriRelRoleDestination);
                relationships.Reset();
                for (IRelationshipClass r = relationships.Next(); r != null && anno.AssociatedLayer == null; r = relationships.Next())
                    anno.AssociatedLayer = layers.FirstOrDefault(l => ((IDataset)l.FeatureClass).Name == ((IDataset)r.OriginClass).Name);
            }
            app.AddExtension(new EditorClass());
            app.AddExtension(new FrameworkExtensionClass(new ProductLibraryClass(workspace, "")));
            app.AddExtension(new PLTSEditorClass());
            foreach (string clsid in ComponentRegistry.ClassesIn("MxExtension"))
            {
                try { app.AddExtension((IExtension)ComponentRegistry.CreateInstance(clsid)); }
                catch (Exception e) { log.WriteLine("extension {0} did not start: {1}", clsid, (e.InnerException ?? e).Message); }
            }
            // The user turns the product extensions on (Customize > Extensions): each checks out its licence.
            foreach (IExtension extension in app.Extensions)
            {
                IExtensionConfig config = extension as IExtensionConfig;
                if (config != null) config.State = esriExtensionState.esriESEnabled;
                log.WriteLine("extension \"{0}\" started{1}", extension.Name, config == null ? "" : ", " + State(config));
            }
            log.WriteLine("document {0}: {1} layer(s), {2} table(s)", app.Document.Title, map.LayerCount, ((IStandaloneTableCollection)map).StandaloneTableCount);
            return app;
        }

        private static string State(IExtensionConfig config)
        {
            return config.State == esriExtensionState.esriESEnabled ? "enabled"
                : config.State == esriExtensionState.esriESUnavailable ? "unavailable (licence refused)" : "disabled";
        }

        /// <summary>Names the store as the aeronautical production database, as the user's Aviation properties
        /// keep it (the vendor's property manager), before the add-ins first ask for it.</summary>
        public static void SetProductionDatabase(IWorkspace workspace)
        {
            new PropertyManagerClass().SetBlobProperty("PLTS AERO PROPERTIES", "AeroPDWorkspace", ((IDataset)workspace).FullName);
        }

        /// <summary>The feature classes and tables of a workspace, those in feature datasets included.</summary>
        public static List<IDataset> Datasets(IWorkspace workspace)
        {
            List<IDataset> all = new List<IDataset>();
            foreach (esriDatasetType type in new[] { esriDatasetType.esriDTFeatureClass, esriDatasetType.esriDTTable, esriDatasetType.esriDTFeatureDataset })
            {
                IEnumDataset e = workspace.get_Datasets(type);
                e.Reset();
                for (IDataset ds = e.Next(); ds != null; ds = e.Next())
                {
                    if (type != esriDatasetType.esriDTFeatureDataset) { all.Add(ds); continue; }
                    IEnumDataset sub = ds.Subsets;
                    sub.Reset();
                    for (IDataset s = sub.Next(); s != null; s = sub.Next()) if (s is IFeatureClass) all.Add(s);
                }
            }
            return all;
        }

        /// <summary>Selects the features of a layer that meet a where clause, as a user would (Select By Attributes).</summary>
        public static int SelectWhere(IApplication app, string layerName, string whereClause)
        {
            IMap map = ((IMxDocument)app.Document).FocusMap;
            IEnumLayer layers = map.get_Layers(null, true);
            layers.Reset();
            for (ILayer l = layers.Next(); l != null; l = layers.Next())
            {
                if (!string.Equals(l.Name, layerName, StringComparison.OrdinalIgnoreCase) || !(l is IFeatureSelection)) continue;
                IQueryFilter filter = new QueryFilterClass();
                filter.WhereClause = whereClause;
                IFeatureSelection sel = (IFeatureSelection)l;
                sel.SelectFeatures(filter, esriSelectionResultEnum.esriSelectionResultNew, false);
                ((ISelectionEvents)map).SelectionChanged();
                return sel.SelectionSet.Count;
            }
            throw new ArgumentException("No layer named " + layerName);
        }

        /// <summary>Creates a component by "{CLSID}" or ProgID and sets it going as the host does; returns what
        /// kind of component it was.</summary>
        public static string Run(ApplicationClass app, string id, RunOptions options, TextWriter log)
        {
            Type type = ComponentRegistry.FindType(id);
            if (type == null) throw new ArgumentException("No class registered as " + id);
            string categories = string.Join(", ", ComponentRegistry.CategoriesOf(type.GUID.ToString("B")).ToArray());
            log.WriteLine("component {0} ({1}){2}", type.FullName, type.GUID.ToString("B").ToUpperInvariant(), categories.Length > 0 ? " in " + categories : "");

            if (typeof(IDockableWindowDef).IsAssignableFrom(type))
            {
                UID uid = new UIDClass();
                uid.Value = type.GUID.ToString("B");
                IDockableWindow w = app.GetDockableWindow(uid);
                w.Show(true);
                log.WriteLine("dockable window \"{0}\" shown: {1}", w.Caption, w.IsVisible());
                return "dockable window";
            }

            bool catalog = options.CatalogSelection != null || categories.Contains("GxCommands");
            object component;
            ICommandItem item = null;
            if (!typeof(ICommand).IsAssignableFrom(type))
                component = Activator.CreateInstance(type);
            else if (catalog)
            {
                // A catalog command gets the catalog application with the store (or one of its datasets) selected.
                IGxObject selected = GxItem.For(options.StorePath, null);
                if (!string.IsNullOrEmpty(options.CatalogSelection))
                    selected = new GxDatasetItem(selected, (IDataset)((IFeatureWorkspace)GdbStore.Open(options.StorePath)).OpenTable(options.CatalogSelection));
                log.WriteLine("catalog: {0} selected", selected.FullName);
                component = Activator.CreateInstance(type);
                ((ICommand)component).OnCreate(new GxApplicationClass(selected));
            }
            else
            {
                // The application's command bars hold the one instance of a command, created with OnCreate(application).
                UID uid = new UIDClass();
                uid.Value = type.GUID.ToString("B");
                item = app.CommandBars.Find(uid);
                component = item.Command;
            }
            if (component is IExtension)
            {
                app.AddExtension((IExtension)component);
                log.WriteLine("extension \"{0}\" started", ((IExtension)component).Name);
                return "extension";
            }
            if (component is IGPFunctionFactory)
                return RunFunction((IGPFunctionFactory)component, options, log);
            if (component is IToolBarDef || component is IMenuDef)
            {
                ListItems(component, log);
                return component is IMenuDef ? "menu" : "toolbar";
            }
            ICommand command = component as ICommand;
            if (command == null) throw new ArgumentException(type.FullName + " is not a command, tool, toolbar, menu, dockable window or extension");
            if (!command.Enabled)
            {
                // What a command's Enabled usually looks at: the edit session, the selection, the active view, the licences.
                IMxDocument doc = app.Document as IMxDocument;
                IEditor editor = (IEditor)app.FindExtensionByName("ESRI Object Editor");
                string refused = string.Join(", ", app.Extensions.OfType<IExtensionConfig>()
                    .Where(c => c.State == esriExtensionState.esriESUnavailable).Select(c => ((IExtension)c).Name).ToArray());
                log.WriteLine("command \"{0}\" is disabled ({1}, {2} feature(s) selected, {3} view{4})", command.Caption,
                    editor.EditState == esriEditState.esriStateEditing ? "editing" : "not editing",
                    doc.FocusMap.SelectionCount, doc.ActiveView is IPageLayout ? "layout" : "data",
                    refused.Length > 0 ? ", licence refused: " + refused : "");
                return "disabled";
            }
            ITool tool = command as ITool;
            for (int click = 0; click < Math.Max(1, options.Clicks); click++)
            {
                // A tool clicked becomes the current tool.
                if (tool != null) app.CurrentTool = item ?? new CommandItemClass(command, type.GUID.ToString("B"), 0);
                command.OnClick();
            }
            log.WriteLine("{0} \"{1}\" clicked{2}", tool != null ? "tool" : "command", command.Caption, options.Clicks > 1 ? " " + options.Clicks + " times" : "");
            if (tool != null && options.MousePoints.Count > 0)
                Mouse(app, tool, options.MousePoints, log);
            return tool != null ? "tool" : "command";
        }

        /// <summary>Mouse down at the first map point, moves through the others, up at the last; the points of a
        /// drag are those the display's rubber-band trackers read.</summary>
        private static void Mouse(IApplication app, ITool tool, IList<IPoint> points, TextWriter log)
        {
            IActiveView view = ((IMxDocument)app.Document).ActiveView;
            ESRI.ArcGIS.Display.ScreenDisplayClass screen = view.ScreenDisplay as ESRI.ArcGIS.Display.ScreenDisplayClass;
            if (screen != null) { screen.TrackPoints.Clear(); screen.TrackPoints.AddRange(points); }
            for (int i = 0; i < points.Count; i++)
            {
                int x, y;
                view.ScreenDisplay.DisplayTransformation.FromMapPoint(points[i], out x, out y);
                if (i == 0) tool.OnMouseDown(1, 0, x, y);
                if (i > 0 || points.Count == 1) tool.OnMouseMove(1, 0, x, y);
                if (i == points.Count - 1) tool.OnMouseUp(1, 0, x, y);
                log.WriteLine("mouse {0} at {1},{2} (pixel {3},{4})", i == 0 ? "down" : i == points.Count - 1 ? "up" : "move", points[i].X, points[i].Y, x, y);
            }
        }

        /// <summary>The factory's function (the one named, else its first) run with the parameter values given, in
        /// order, as the tool dialog runs it: validated, then executed if its licence is there.</summary>
        private static string RunFunction(IGPFunctionFactory factory, RunOptions options, TextWriter log)
        {
            string name = options.FunctionName;
            if (name == null)
            {
                IEnumGPName names = factory.GetFunctionNames();
                names.Reset();
                IGPName first = names.Next();
                name = first == null ? null : first.Name;
            }
            IGPFunction function = name == null ? null : factory.GetFunction(name);
            if (function == null) throw new ArgumentException("The factory " + factory.Name + " has no function " + name);
            IArray parameters = function.ParameterInfo;
            for (int i = 0; i < parameters.Count && i < options.Parameters.Count; i++)
            {
                IGPParameter p = (IGPParameter)parameters.get_Element(i);
                ((IGPParameterEdit3)p).Value = p.DataType.CreateValue(options.Parameters[i]);
                log.WriteLine("  {0} = {1}", p.Name, options.Parameters[i]);
            }
            log.WriteLine("function {0} of {1}", function.Name, factory.Name);
            IGPEnvironmentManager environment = new GPEnvironmentManagerClass();
            PrintMessages(function.Validate(parameters, true, environment), log);
            if (!function.IsLicensed())
            {
                log.WriteLine("function {0} is not licensed: not run", function.Name);
                return "function not licensed";
            }
            IGPMessages messages = new GPMessagesClass();
            function.Execute(parameters, new ESRI.ArcGIS.Display.CancelTrackerClass(), environment, messages);
            PrintMessages(messages, log);
            return "function";
        }

        private static void PrintMessages(IGPMessages messages, TextWriter log)
        {
            for (int i = 0; messages != null && i < messages.Count; i++)
                if (!string.IsNullOrEmpty(messages.GetMessage(i).Description))
                    log.WriteLine("  {0}: {1}", messages.GetMessage(i).Type, messages.GetMessage(i).Description);
        }

        private static void ListItems(object bar, TextWriter log)
        {
            IToolBarDef t = bar as IToolBarDef;
            IMenuDef m = bar as IMenuDef;
            int count = t != null ? t.ItemCount : m.ItemCount;
            log.WriteLine("{0} \"{1}\": {2} item(s)", m != null ? "menu" : "toolbar", t != null ? t.Caption : m.Caption, count);
            for (int i = 0; i < count; i++)
            {
                ItemDef item = new ItemDef();
                if (t != null) t.GetItemInfo(i, item); else m.GetItemInfo(i, item);
                Type it = ComponentRegistry.FindType(item.ID);
                string caption = "(not found)";
                if (it != null && typeof(ICommand).IsAssignableFrom(it))
                {
                    try { caption = ((ICommand)Activator.CreateInstance(it)).Caption; }
                    catch (Exception e) { caption = "(" + (e.InnerException ?? e).Message + ")"; }
                }
                log.WriteLine("  {0}{1} {2}", item.Group ? "| " : "", item.ID, caption);
            }
        }

        private class ItemDef : IItemDef
        {
            public bool Group { get; set; }
            public string ID { get; set; }
            public int SubType { get; set; }
        }
    }

    public class RunOptions
    {
        public List<IPoint> MousePoints = new List<IPoint>();
        public List<string> Parameters = new List<string>();
        public string StorePath;
        public string CatalogSelection;
        public string FunctionName;
        public int Clicks = 1;
    }
}
