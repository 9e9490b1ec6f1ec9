/*
 * Holds the masters and collections gathered by the relationship code, which fills the internal
 * fields, and exposes them through COM enumerators.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The masters and collections found by the relationship manager.
    /// </summary>
    [ComVisible(true), Guid("5DCDE0CC-21EA-4899-9E2D-603172BA3907"), ClassInterface(ClassInterfaceType.None)]
    public class RelationshipSetClass : IRelationshipSet
    {
        internal readonly List<IMaster> Masters = new List<IMaster>();
        internal readonly EnumCollectionClass Collections = new EnumCollectionClass();

        public IEnumMaster EnumMaster
        {
            // A new enumerator over the Masters list is built on every read.
            get { return new EnumMasterClass(Masters); }
        }

        public IEnumCollection EnumCollection
        {
            get { return Collections; }
        }
    }
}
