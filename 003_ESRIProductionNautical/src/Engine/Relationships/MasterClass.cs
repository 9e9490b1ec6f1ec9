/*
 * Holds a master as the relationship manager found it. Every value is fixed in the constructor and
 * exposed read-only; it neither reads the database nor checks what it is given, so a null feature
 * or empty names pass through unchanged.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A master feature found by the relationship manager, with the names it is shown by.
    /// </summary>
    [ComVisible(true), Guid("D5166447-9762-4E5F-A2DA-F9656E0C9797"), ClassInterface(ClassInterfaceType.None)]
    public class MasterClass : IMaster
    {
        /// <summary>
        /// The slave enumerator is kept as given, so its Next position is shared by every reader of
        /// this master.
        /// </summary>
        public MasterClass(string sNOID, IFeature ipFeature, string sFeatureClassName, string sDisplayName, string sSecondaryName, IEnumSlave ipEnumSlave)
        {
            NOID = sNOID;
            Feature = ipFeature;
            FeatureClassName = sFeatureClassName;
            DisplayName = sDisplayName;
            SecondaryName = sSecondaryName;
            EnumSlave = ipEnumSlave;
        }

        public string NOID { get; private set; }

        public IFeature Feature { get; private set; }

        public string FeatureClassName { get; private set; }

        public string DisplayName { get; private set; }

        public string SecondaryName { get; private set; }

        public IEnumSlave EnumSlave { get; private set; }
    }
}
