/*
 * Declares the carto exception manager. It loads exceptions from a workspace and holds
 * ICartoExceptionInfo per instance and feature class. It saves GFID arrays under one exception
 * type, and it answers the exception type for a GFID, for a carto feature, or for a master feature
 * within an instance.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    [Guid("D4B4CEF9-2042-4a6a-AFC7-3804417F4BF5")] [ComVisible(true)]
    public enum pltsCartoExceptionType : uint
    {
        /// <summary>
        /// Values are implicit uints: Exclude is 0, Include is 1 and None is 2.
        /// </summary>
        pltsCETExclude, pltsCETInclude, pltsCETNone
    }
    [ComVisible(false)]
    public interface ICartoExceptionManager
    {
        void Add(string strInstanceId, string strFCName, ICartoExceptionInfo ipCartoExceptionInfo);
        void SaveExceptions(string strFCName, string strInstanceId, string[] strGFIDs, pltsCartoExceptionType enumCartoExceptionType);
        string[] GetAllInstanceNames();
        ICartoExceptionInfo GetCartoExceptionInfo(string strInstanceId);
        ICartoExceptionInfo GetCartoExceptionInfo(string strInstanceId, string strFCName);
        pltsCartoExceptionType GetCartoExceptionType(string strGFID, string strInstanceId);
        pltsCartoExceptionType GetCartoExceptionType(IFeature ipCartoFeature);
        pltsCartoExceptionType GetCartoExceptionType(IFeature ipMasterFeature, string strInstanceId);
        void Clear();
        void Load(IWorkspace ipPDWorkspace);
    }
}
