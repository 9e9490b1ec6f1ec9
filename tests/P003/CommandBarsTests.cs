using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using ESRI.Production.Nautical.Menus;
using Xunit;

namespace Tests.P003
{
    public class CommandBarsTests
    {
        private class ItemDef : IItemDef
        {
            public bool Group { get; set; }
            public string ID { get; set; }
            public int SubType { get; set; }
        }

        // J3.33: the seven toolbars and four menus list their items; each item that is a command, tool or menu of the
        // add-in is found by its ID and made, with its caption (the others are the host's, the production
        // framework's or the native nautical commands).
        [Fact]
        public void ToolbarsAndMenusListTheAddInsCommands()
        {
            Assembly nautical = typeof(NauticalMenu).Assembly;
            Type[] bars = nautical.GetTypes().Where(t => !t.IsAbstract &&
                (typeof(IToolBarDef).IsAssignableFrom(t) || typeof(IMenuDef).IsAssignableFrom(t))).ToArray();
            Assert.Equal(11, bars.Length);
            Dictionary<string, List<string>> own = new Dictionary<string, List<string>>();
            List<string> hostFolderless = new List<string>();
            foreach (Type bar in bars)
            {
                object def = Activator.CreateInstance(bar);
                IToolBarDef toolbar = def as IToolBarDef;
                IMenuDef menu = def as IMenuDef;
                List<string> captions = own[bar.Name] = new List<string>();
                for (int i = 0; i < (toolbar != null ? toolbar.ItemCount : menu.ItemCount); i++)
                {
                    ItemDef item = new ItemDef();
                    if (toolbar != null) toolbar.GetItemInfo(i, item); else menu.GetItemInfo(i, item);
                    Type type = ComponentRegistry.FindType(item.ID);
                    if (type == null || type.Assembly != nautical) continue;
                    object component;
                    try { component = Activator.CreateInstance(type); }
                    catch (TargetInvocationException e) when (e.InnerException is ArgumentOutOfRangeException)
                    {
                        // The host's system toolbox folder is found beside the host program's bin folder, which
                        // a test host has not (the host example has).
                        hostFolderless.Add(type.Name);
                        continue;
                    }
                    captions.Add(component is ICommand ? ((ICommand)component).Caption : ((IMenuDef)component).Caption);
                }
            }

            Assert.Equal(new[] { "MakeGridsAndGraticulesLayerCommand" }, hostFolderless.ToArray());
            Assert.All(own.Values.SelectMany(c => c), c => Assert.False(string.IsNullOrEmpty(c)));
            Assert.Equal(new[] { "Notes Editor", "Units conversion", "Label SoundP Layers", "Label BotcharP Layers" }, own["DNCArcMapToolbar"].Skip(1).Take(4).ToArray());
            Assert.Equal(new[] { "Generate Light Sector", "Generate Cartographic Limits", "Generate Annotation Masks" },
                own["NauticalGeoprocessingMenu"].Take(3).ToArray());
            Assert.Contains("Move annotation", own["NauticalEditingCartographyToolbar"]);
            Assert.Equal(31, own.Values.Sum(c => c.Count));

        }
    }
}
