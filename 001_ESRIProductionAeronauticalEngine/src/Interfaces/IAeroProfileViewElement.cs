/*
 * Declares a profile-view element that wraps AeroElementData, keeps a bounding box as four min/max
 * coordinates, and links into a tree through ParentElement and AddElement; aeroProfileDataStatus
 * marks data as unchanged, updated or deleted.
 */
using ESRI.Production.Aeronautical.Engine.Elements;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    public enum aeroProfileDataStatus
    {
        aeroPDSNoChange = 0,
        aeroPDSUpdated = 1,
        aeroPDSDeleted = 2
    }

    public interface IAeroProfileViewElement
    {
        AeroElementData ProfileElementData { get; set; }
        void AddElement(IAeroProfileViewElement ipRelatedElement);
        string ID { get; set; }
        double LocationXMin { get; set; }
        double LocationYMin { get; set; }
        double LocationXMax { get; set; }
        double LocationYMax { get; set; }
        void Initialize(AeroElementData oElementData);
        IAeroProfileViewElement ParentElement { get; set; }
    }
}
