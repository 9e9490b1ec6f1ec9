/*
 * Declares the master/slave operations in three groups: rule checks that ask about a class and
 * subtype code, queries and edits of the links between single features named by class and UID, and
 * the pair NeedToSwapMasters and SwapMasters, which test and then carry out a change of master at
 * one place. Nothing here says where the rules or links are stored.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Master/slave relationships of a production database: which features may be masters and
    /// slaves, and the links between them. Features are named by their class and UID.
    /// </summary>
    [Guid("94A3213A-3C7C-427B-99CB-695B75E3CEA5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMasterSlaveManager
    {
        /// <summary>
        /// These checks take a subtype code and answer for a whole kind of feature; the members
        /// taking a UID answer for one feature.
        /// </summary>
        bool CanBeMaster(string sFeatureClassName, int lSubtypeCode);
        bool CanBeSlave(string sFeatureClassName, int lSubtypeCode);
        bool IsLightFeature(string sFeatureClassName, int lSubtypeCode);
        IStringArray GetMasterFeatureClassNames();
        bool IsMasterFeature(string sFeatureClassName, string sUID);
        bool IsSlaveFeature(string sFeatureClassName, string sUID);
        ISet GetSlaveFeatures(string sMasterFeatureClassName, string sMasterUID);
        ISet AvailableSlaves(string sMasterFeatureClassName, string sMasterUID);
        void AddMasterSlaveRelationship(string sMasterFeatureClassName, string sMasterUID, string sSlaveFeatureClassName, string sSlaveUID);
        void RemoveMasterSlaveRelationship(string sMasterFeatureClassName, string sMasterUID, string sSlaveFeatureClassName, string sSlaveUID);
        void RemoveAllSlaves(string sMasterFeatureClassName, string sMasterUID);
        bool NeedToSwapMasters(string sMasterFeatureClassName, string sMasterUID, string sFeatureClassName, string sUID);
        void SwapMasters(string sMasterFeatureClassName, string sMasterUID, string sFeatureClassName, string sUID);
    }
}
