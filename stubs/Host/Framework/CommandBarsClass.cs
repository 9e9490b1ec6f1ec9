// Stand-in for the host's command bars (framework): finds a command by "{CLSID}", ProgID or UID among the
// loaded classes and hands out its command item; the command is created and given OnCreate(application)
// the first time it is found, as the host does when it loads a registered command.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.Framework
{
    [System.Runtime.InteropServices.Guid("B5A5157E-5BA9-4B38-BDE7-08D2ADB6C513")]
    public class CommandBarsClass : ICommandBars
    {
        private readonly IApplication m_app;
        private readonly Dictionary<string, CommandItemClass> m_items = new Dictionary<string, CommandItemClass>(StringComparer.OrdinalIgnoreCase);

        public CommandBarsClass(IApplication app) { m_app = app; }

        public ICommandItem Find(object identifier, bool noRecurse = false, bool noCreate = false)
        {
            string id = identifier is IUID ? Convert.ToString(((IUID)identifier).Value) : Convert.ToString(identifier);
            int subType = identifier is IUID ? ((IUID)identifier).SubType : 0;
            string key = id + "|" + subType;
            CommandItemClass item;
            if (m_items.TryGetValue(key, out item)) return item;
            if (noCreate) return null;
            Type t = ComponentRegistry.FindType(id);
            if (t == null || !typeof(ICommand).IsAssignableFrom(t)) return null;
            ICommand command = (ICommand)Activator.CreateInstance(t);
            ICommandSubType st = command as ICommandSubType;
            if (st != null && subType > 0) st.SetSubType(subType);
            command.OnCreate(m_app);
            item = new CommandItemClass(command, ComponentRegistry.ClsidOf(t.GUID.ToString("B")), subType);
            m_items[key] = item;
            return item;
        }
    }
}
