/*
 * Declares obstacle table column resize modes: all columns, all but the header, the header only,
 * or fixed.
 */
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    public enum aeroObstacelTableColumnResize
    {
        aeroOTCRAll,
        aeroOTCRAllExceptHeader,
        aeroOTCRHeader,
        aeroOTCRFixed
    }
}
