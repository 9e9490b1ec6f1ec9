// Stand-in for the host's replica storage (geodatabase): one replica registered in a GdbStore, on the parent
// (the enterprise store it was made from) or the child side (the store it was checked out to); saved with the
// store (<Replicas><Replica ..><Dataset ../></Replica>).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbReplicaDef : IGPReplica
    {
        public string Name { get; set; }
        /// <summary>"Parent" or "Child".</summary>
        public string Role;
        /// <summary>The parent version the replica was made from.</summary>
        public string Version;
        /// <summary>The store file of the other side.</summary>
        public string Partner;
        public int ModelType;
        public int AccessType;
        public bool SingleGeneration;
        public string QueryGeometry;
        public DateTime Created = DateTime.Now;
        /// <summary>The replica's datasets: name and definition query.</summary>
        public readonly List<KeyValuePair<string, string>> Datasets = new List<KeyValuePair<string, string>>();

        public XElement ToXml()
        {
            XElement e = new XElement("Replica", new XAttribute("name", Name), new XAttribute("role", Role ?? ""),
                new XAttribute("version", Version ?? ""), new XAttribute("partner", Partner ?? ""),
                new XAttribute("modelType", ModelType), new XAttribute("accessType", AccessType),
                new XAttribute("singleGeneration", SingleGeneration), new XAttribute("created", Created.ToString("o", CultureInfo.InvariantCulture)));
            if (QueryGeometry != null) e.Add(new XAttribute("queryGeometry", QueryGeometry));
            foreach (KeyValuePair<string, string> d in Datasets)
                e.Add(new XElement("Dataset", new XAttribute("name", d.Key), new XAttribute("defQuery", d.Value ?? "")));
            return e;
        }

        public static GdbReplicaDef FromXml(XElement e)
        {
            GdbReplicaDef r = new GdbReplicaDef
            {
                Name = (string)e.Attribute("name"),
                Role = (string)e.Attribute("role"),
                Version = (string)e.Attribute("version"),
                Partner = (string)e.Attribute("partner"),
                ModelType = (int?)e.Attribute("modelType") ?? 0,
                AccessType = (int?)e.Attribute("accessType") ?? 0,
                SingleGeneration = (bool?)e.Attribute("singleGeneration") ?? false,
                QueryGeometry = (string)e.Attribute("queryGeometry")
            };
            if (e.Attribute("created") != null)
                r.Created = DateTime.Parse((string)e.Attribute("created"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            foreach (XElement d in e.Elements("Dataset"))
                r.Datasets.Add(new KeyValuePair<string, string>((string)d.Attribute("name"), (string)d.Attribute("defQuery")));
            return r;
        }
    }
}
