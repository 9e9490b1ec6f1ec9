// Stand-in for the host's toolbox (geoprocessing). A toolbox file is XML here, listing its tools:
//   <Toolbox Alias="..."><Tool Name="..." DisplayName="..." Description="..." HelpFile="..." HelpContext="0"/></Toolbox>
// A tool whose entry names a Function (the ProgID of an IGPFunction class) is run by the Geoprocessor through it.
// Opening a tool gives its GPToolClass; a name not listed raises an error.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("36A9164A-6540-4C31-B633-4E45BDD33D13")]
    public class ToolboxClass : IToolbox
    {
        private readonly XmlDocument m_document = new XmlDocument();

        public ToolboxClass(string path)
        {
            m_document.Load(path);
        }

        public IGPTool OpenTool(string Name)
        {
            foreach (XmlElement tool in m_document.DocumentElement.SelectNodes("Tool"))
            {
                if (!string.Equals(tool.GetAttribute("Name"), Name, StringComparison.OrdinalIgnoreCase)) continue;
                string display = tool.GetAttribute("DisplayName");
                string context = tool.GetAttribute("HelpContext");
                return new GPToolClass(tool.GetAttribute("Name"), display.Length > 0 ? display : tool.GetAttribute("Name"),
                    tool.GetAttribute("Description"), tool.GetAttribute("HelpFile"),
                    context.Length > 0 ? int.Parse(context, CultureInfo.InvariantCulture) : 0);
            }
            throw new COMException("The toolbox has no tool " + Name, unchecked((int)0x80040351));
        }
    }
}
