// Stand-in for the host's ServerStyleGalleryItem coclass (display): an item of a style: its name, category and object.
namespace ESRI.ArcGIS.Display
{
    public class ServerStyleGalleryItemClass : IStyleGalleryItem
    {
        public ServerStyleGalleryItemClass(string name, string category, object item)
        {
            Name = name;
            Category = category;
            Item = item;
        }

        public string Name { get; private set; }
        public string Category { get; private set; }
        public object Item { get; private set; }
    }
}
