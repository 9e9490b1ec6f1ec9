using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Names the field of a multi-feature that holds a value of the source feature at a position.
    /// </summary>
    [ComVisible(true)]
    [Guid("15AF98CB-74D2-4CD5-B7BD-06D178D94DE6")]
    public interface IMultiFields
    {
        string GetFieldName(int lFeaturePosition, string sFieldName);
    }
}
