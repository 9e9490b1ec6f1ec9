// Stand-in for the host's relationship class storage (geodatabase): the definition and rules of one
// relationship class of a GdbStore. Attributed and many-to-many classes keep their relationships as
// rows of a class (TableClass: origin and destination foreign keys, then the attribute fields); the
// others through the destination's (one-to-one/many) foreign key.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbRelDef
    {
        public string Name;
        public int ID;
        public string DatasetName;
        public string OriginClassName;
        public string DestinationClassName;
        public string ForwardPathLabel;
        public string BackwardPathLabel;
        public esriRelCardinality Cardinality;
        public esriRelNotification Notification;
        public bool IsComposite;
        public bool IsAttributed;
        public string OriginPrimaryKey;
        public string DestinationPrimaryKey;
        public string OriginForeignKey;
        public string DestinationForeignKey;
        public readonly List<RelationshipRuleClass> Rules = new List<RelationshipRuleClass>();
        public GdbClassDef TableClass;

        /// <summary>True when the relationships are rows of <see cref="TableClass"/>.</summary>
        public bool HasTable
        {
            get { return IsAttributed || Cardinality == esriRelCardinality.esriRelCardinalityManyToMany; }
        }

        public XElement ToXml()
        {
            XElement e = new XElement("RelationshipClass",
                new XAttribute("name", Name), new XAttribute("id", ID),
                new XAttribute("origin", OriginClassName ?? ""), new XAttribute("destination", DestinationClassName ?? ""),
                new XAttribute("cardinality", Cardinality.ToString()), new XAttribute("notification", Notification.ToString()),
                new XAttribute("composite", IsComposite), new XAttribute("attributed", IsAttributed));
            Set(e, "dataset", DatasetName); Set(e, "forward", ForwardPathLabel); Set(e, "backward", BackwardPathLabel);
            Set(e, "originPrimaryKey", OriginPrimaryKey); Set(e, "destinationPrimaryKey", DestinationPrimaryKey);
            Set(e, "originForeignKey", OriginForeignKey); Set(e, "destinationForeignKey", DestinationForeignKey);
            if (TableClass != null) e.Add(new XAttribute("table", TableClass.Name));
            foreach (RelationshipRuleClass r in Rules)
            {
                e.Add(new XElement("Rule", new XAttribute("id", r.ID), new XAttribute("help", r.Helpstring ?? ""),
                    new XAttribute("originClassID", r.OriginClassID), new XAttribute("originSubtypeCode", r.OriginSubtypeCode),
                    new XAttribute("originMinimumCardinality", r.OriginMinimumCardinality), new XAttribute("originMaximumCardinality", r.OriginMaximumCardinality),
                    new XAttribute("destinationClassID", r.DestinationClassID), new XAttribute("destinationSubtypeCode", r.DestinationSubtypeCode),
                    new XAttribute("destinationMinimumCardinality", r.DestinationMinimumCardinality), new XAttribute("destinationMaximumCardinality", r.DestinationMaximumCardinality)));
            }
            return e;
        }

        private static void Set(XElement e, string n, string v)
        {
            if (v != null) e.Add(new XAttribute(n, v));
        }

        public static GdbRelDef FromXml(XElement e, GdbStore store)
        {
            GdbRelDef r = new GdbRelDef();
            r.Name = (string)e.Attribute("name");
            r.ID = (int)e.Attribute("id");
            r.DatasetName = (string)e.Attribute("dataset");
            r.OriginClassName = (string)e.Attribute("origin");
            r.DestinationClassName = (string)e.Attribute("destination");
            r.ForwardPathLabel = (string)e.Attribute("forward");
            r.BackwardPathLabel = (string)e.Attribute("backward");
            r.Cardinality = (esriRelCardinality)Enum.Parse(typeof(esriRelCardinality), (string)e.Attribute("cardinality"));
            r.Notification = (esriRelNotification)Enum.Parse(typeof(esriRelNotification), (string)e.Attribute("notification"));
            r.IsComposite = (bool)e.Attribute("composite");
            r.IsAttributed = (bool)e.Attribute("attributed");
            r.OriginPrimaryKey = (string)e.Attribute("originPrimaryKey");
            r.DestinationPrimaryKey = (string)e.Attribute("destinationPrimaryKey");
            r.OriginForeignKey = (string)e.Attribute("originForeignKey");
            r.DestinationForeignKey = (string)e.Attribute("destinationForeignKey");
            if (e.Attribute("table") != null) r.TableClass = store.FindClass((string)e.Attribute("table"));
            foreach (XElement re in e.Elements("Rule"))
            {
                RelationshipRuleClass rule = new RelationshipRuleClass();
                rule.ID = (int)re.Attribute("id");
                rule.Helpstring = (string)re.Attribute("help");
                rule.OriginClassID = (int)re.Attribute("originClassID");
                rule.OriginSubtypeCode = (int)re.Attribute("originSubtypeCode");
                rule.OriginMinimumCardinality = (int)re.Attribute("originMinimumCardinality");
                rule.OriginMaximumCardinality = (int)re.Attribute("originMaximumCardinality");
                rule.DestinationClassID = (int)re.Attribute("destinationClassID");
                rule.DestinationSubtypeCode = (int)re.Attribute("destinationSubtypeCode");
                rule.DestinationMinimumCardinality = (int)re.Attribute("destinationMinimumCardinality");
                rule.DestinationMaximumCardinality = (int)re.Attribute("destinationMaximumCardinality");
                r.Rules.Add(rule);
            }
            return r;
        }
    }
}
