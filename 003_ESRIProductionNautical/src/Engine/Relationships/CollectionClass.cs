/*
 * Presents one collection as a live view over the relationship manager's frel table. It keeps only
 * its name and type, and each count, test, add and remove asks the manager to re-read or rewrite
 * the peer links whose source is this collection. Nothing is cached, so separate instances with
 * the same name always agree. Member rows are looked up only in GetFeatures.
 */
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A collection of the relationship manager: its members are the rows its links in the
    /// feature relationship table point at.
    /// </summary>
    [ComVisible(true), Guid("252C3BBE-A8B5-45A9-9DC3-3976D43D54A8"), ClassInterface(ClassInterfaceType.None)]
    public class CollectionClass : ICollection
    {
        private readonly RelationshipManagerClass m_manager;

        internal CollectionClass(RelationshipManagerClass manager, string sCollectionName, pltsCollectionType eType)
        {
            m_manager = manager;
            CollectionName = sCollectionName;
            Type = eType;
        }

        public string UID
        {
            get { return CollectionName; }
        }

        public string CollectionName { get; private set; }

        public pltsCollectionType Type { get; private set; }

        public int Count
        {
            // Counts links, not rows found, so a link whose destination row no longer exists still
            // counts here, while GetFeatures leaves it out.
            get { return m_manager.MemberLinks(CollectionName).Count(); }
        }

        public ISet GetFeatures()
        {
            ISet ipSet = new SetClass();
            foreach (RelationshipManagerClass.FrelRow link in m_manager.MemberLinks(CollectionName).ToList())
            {
                IRow ipRow = m_manager.FindRow(link.DestClass, link.DestUID);
                if (ipRow != null)
                {
                    ipSet.Add(ipRow);
                }
            }
            return ipSet;
        }

        public bool FeatureExists(string sFeatureClassName, string sUID)
        {
            return m_manager.MemberLinks(CollectionName).Any(l => l.IsDestination(sFeatureClassName, sUID));
        }

        public void AddFeature(string sFeatureClassName, string sUID)
        {
            // The check keeps a member from being linked twice, since AddMember itself does not
            // check.
            if (!FeatureExists(sFeatureClassName, sUID))
            {
                m_manager.AddMember(CollectionName, sFeatureClassName, sUID);
            }
        }

        public void RemoveFeature(string sFeatureClassName, string sUID)
        {
            m_manager.RemoveMember(CollectionName, sFeatureClassName, sUID);
        }
    }
}
