/*
 * Holds the identity of one stored version of a product (edition, update, creation type and
 * published flag), set in one Initialize call and read-only from outside after that.
 */
using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Which stored version of a product a metadata is.
    /// </summary>
    [ComVisible(true), Guid("A67C4C43-288A-4051-B88F-B970DA1C2B17"), ClassInterface(ClassInterfaceType.None)]
    public class NauticalMetadataInfoClass : INauticalMetadataInfo
    {
        public IPCatProduct Product { get; private set; }
        public int Edition { get; private set; }
        public int Update { get; private set; }
        public pltsNauticalCreationType CreationType { get; private set; }
        public int Published { get; private set; }

        /// <summary>
        /// Until this runs the properties keep their defaults, null and 0; GetAllVersions fills
        /// them from the numbers in the metadata table.
        /// </summary>
        public void Initialize(IPCatProduct ipProduct, int iEdition, int iUpdate, pltsNauticalCreationType eCreationType, int iPublished)
        {
            Product = ipProduct;
            Edition = iEdition;
            Update = iUpdate;
            CreationType = eCreationType;
            Published = iPublished;
        }
    }
}
