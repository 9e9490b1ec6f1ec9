// Stand-in for the host's GPToolCommandHelper coclass (GeoprocessingUI): opens a geoprocessing tool's dialog
// for the user to fill: a plain window titled with the tool's name and showing its description, from which
// nothing is run. Invoking without a tool raises an error.
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Geoprocessing;

namespace ESRI.ArcGIS.GeoprocessingUI
{
    [System.Runtime.InteropServices.Guid("9A8DDEB9-C768-40A2-ACD7-6F34B8A06BD6")]
    public class GPToolCommandHelperClass : IGPToolCommandHelper
    {
        public IGPTool Tool { get; private set; }
        public void SetTool(IGPTool tool) { Tool = tool; }
        public void Invoke(object parameters)
        {
            if (Tool == null) throw new COMException("No tool is set.", unchecked((int)0x80004003));
            Form dialog = new Form { Text = Tool.DisplayName, Name = Tool.Name, StartPosition = FormStartPosition.CenterScreen };
            dialog.Controls.Add(new Label { Text = Tool.Description ?? "", Dock = DockStyle.Fill });
            dialog.Show();
        }
    }
}
