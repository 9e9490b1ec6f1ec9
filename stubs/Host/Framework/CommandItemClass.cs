// Stand-in for the host's command item (framework): a command on a command bar; executing it clicks the
// command when it is enabled; a tool becomes the application's current tool.
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.Framework
{
    [System.Runtime.InteropServices.Guid("61E1B98A-407B-4F75-A06C-AC277411B816")]
    public class CommandItemClass : ICommandItem
    {
        private readonly string m_clsid;
        private readonly int m_subType;

        public CommandItemClass(ICommand command, string clsid, int subType)
        {
            Command = command;
            m_clsid = clsid;
            m_subType = subType;
        }

        public ICommand Command { get; private set; }
        public string Caption { get { return Command.Caption; } }
        public string Name { get { return Command.Name; } }
        public string Category { get { return Command.Category; } }
        public esriCommandTypes Type { get { return Command is ITool ? esriCommandTypes.esriCmdTypeTool : Command is IToolControl ? esriCommandTypes.esriCmdTypeToolControl : esriCommandTypes.esriCmdTypeCommand; } }

        public UID ID
        {
            get { UID u = new UIDClass(); u.Value = m_clsid; u.SubType = m_subType; return u; }
        }

        public void Execute()
        {
            if (!Command.Enabled) return;
            if (Command is ITool && ApplicationClass.Current != null) ApplicationClass.Current.CurrentTool = this;
            Command.OnClick();
        }
    }
}
