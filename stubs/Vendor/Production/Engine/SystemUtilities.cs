// Stand-in for the vendor framework's SystemUtilities: unit conversion (through the host's unit converter), stream
// rewinding, GUID creation and log file names under the production log folder.
using System;
using System.IO;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Engine
{
    public static class SystemUtilities
    {
        public static double Units_ConvertUnits(double dValue, esriUnits eInUnits, esriUnits eOutUnits)
        {
            return new UnitConverterClass().ConvertUnits(dValue, eInUnits, eOutUnits);
        }

        public static void Stream_SeekStreamToBeginning(IStream ipStream)
        {
            MemoryBlobStreamClass ipBlob = ipStream as MemoryBlobStreamClass;
            if (ipBlob != null)
                ipBlob.Stream.Position = 0;
        }

        /// <summary>A new GUID in registry form, with or without braces.</summary>
        public static string System_CreateGUID(bool blnWithBraces)
        {
            return Guid.NewGuid().ToString(blnWithBraces ? "B" : "D").ToUpper();
        }

        /// <summary>A time-stamped log file path in the production log folder.</summary>
        public static string XMLFile_GetLogFileName(string sProductName, string sToolName, string sSuffix)
        {
            string sFileName = string.Format("{0}_{1}_{2}_{3:yyyyMMdd_HHmmss}.log", sProductName, sToolName, sSuffix, DateTime.Now);
            return Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.productionLogs), sFileName);
        }
    }
}
