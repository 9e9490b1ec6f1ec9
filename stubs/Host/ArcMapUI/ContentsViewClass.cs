// Stand-in for the host's table of contents (ArcMapUI): the item selected in it (a layer, a map...).
namespace ESRI.ArcGIS.ArcMapUI
{
    [System.Runtime.InteropServices.Guid("2539DD63-737A-4B5F-BD2A-1B98DC11D7ED")]
    public class ContentsViewClass : IContentsView
    {
        public string Name { get { return "Display"; } }
        public object SelectedItem { get; set; }
        public void Refresh(object Item) { }
    }
}
