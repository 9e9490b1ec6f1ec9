// Stand-in for the host's DEFeatureClass (geodatabase): a feature class data element, held as its catalog path.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("0A2C4E6B-8D1F-4B35-97C9-2C4E6B8D0F51")]
    public class DEFeatureClass : GPValueBase, IDataElement
    {
        public string CatalogPath { get; set; }
        public string Name { get; set; }
        public virtual string Type { get { return "Feature Class"; } set { } }

        public override IGPDataType DataType { get { return new DEFeatureClassType(); } }
        public override string GetAsText() { return CatalogPath ?? ""; }

        protected override void SetText(string text)
        {
            CatalogPath = text;
            string p = text.Replace('/', '\\');
            Name = p.Substring(p.LastIndexOf('\\') + 1);
        }

        public override bool IsEmpty() { return string.IsNullOrEmpty(CatalogPath); }
        public override void Empty() { CatalogPath = null; Name = null; }
    }
}
