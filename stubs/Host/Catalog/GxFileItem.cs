// Stand-in for the host's file objects (catalog): a file on disk that is not a geodatabase.
namespace ESRI.ArcGIS.Catalog
{
    public class GxFileItem : GxItem, IGxFile
    {
        public GxFileItem(string path, IGxObject parent) : base(path, parent)
        {
        }

        public override string Category
        {
            get
            {
                string ext = System.IO.Path.GetExtension(FullName);
                return ext.Length > 1 ? ext.Substring(1).ToUpperInvariant() + " File" : "File";
            }
        }

        public string Path
        {
            get { return FullName; }
            set { }
        }
    }
}
