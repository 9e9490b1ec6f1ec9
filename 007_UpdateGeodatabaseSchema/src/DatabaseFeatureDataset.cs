/*
 * Holds a feature dataset's short name, taken either from an XML element or from a geodatabase
 * feature dataset.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.Geodatabase;

namespace UpdateGeodatabaseSchema
{
    public class DatabaseFeatureDataset
    {
        public string Name { get; private set; }

        public DatabaseFeatureDataset(XElement oDataset)
        {
            // Finds the first child element called Name, ignoring case; if there is none, the name
            // becomes empty.
            XElement oNameElement = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "Name".ToLower());
            string sName = (oNameElement != null) ? oNameElement.Value : "";
            // Keeps only the text after the last dot, so "owner.Roads" becomes "Roads" and a name
            // without dots stays whole.
            Name = sName.Split(".".ToCharArray()).ToList().Last();
        }

        public DatabaseFeatureDataset(IFeatureDataset ipFeatureDataset)
        {
            string sName = ipFeatureDataset.Name;
            Name = sName.Split(".".ToCharArray()).ToList().Last();
        }
    }
}
