/*
 * Declares a three-level selection state: none 0, partial 1, full 2.
 */
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    public enum aeroElementDataSelection
    {
        aeroEDSNone = 0,
        aeroEDSPartial = 1,
        aeroEDSFull = 2
    }
}
