/*
 * Declares carto exception info: inclusion and exclusion key collections, plus Add and
 * GetExceptionInfo, which record and look up a pltsCartoExceptionType by GFID string.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    [Guid("C5CC0D38-E5AA-454c-8D49-0498B6FCACC3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICartoExceptionInfo
    {
        ICartoExceptionCollection Inclusions { get;set;}
        ICartoExceptionCollection Exclusions { get;set;}
        void Add(string strGFID, pltsCartoExceptionType enumCartoExceptionType);
        pltsCartoExceptionType GetExceptionInfo(string strGFID);
    }
}
