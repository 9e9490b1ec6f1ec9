using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Finds where a product keeps the features of an S-57 object class: the feature class of the
    /// object's geometry (Area, Line, Point) and the subtype named by the object's acronym.
    /// </summary>
    [Guid("D8E9A3B5-5392-4301-97B7-B7A41AF0191A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGDBManager
    {
        void GetFeatureClassNameFromCode(string sObjectCode, string sObjectType, out string sFeatureClassName, out string sSubtypeName);
    }
}
