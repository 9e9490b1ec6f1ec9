// Stand-in for a tool of a toolbox (geoprocessing): its names, description and help, as its toolbox lists them.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("E7544A03-EF27-4BB6-BD63-D79EB94428E8")]
    public class GPToolClass : IGPTool
    {
        public GPToolClass(string name, string displayName, string description, string helpFile, int helpContext)
        {
            Name = name;
            DisplayName = displayName;
            Description = description;
            HelpFile = helpFile;
            HelpContext = helpContext;
        }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public string Description { get; private set; }
        public string HelpFile { get; private set; }
        public int HelpContext { get; private set; }
    }
}
