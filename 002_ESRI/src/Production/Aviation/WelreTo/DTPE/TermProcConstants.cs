/*
 * Holds two shared numeric settings for terminal procedures as static fields, not constants, so
 * any caller can reassign them for the whole process.
 */
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
    #region Terminal Procedures 
    public static class TermProcConstants
    {
        /// <summary>
        /// Being static rather than const, the value is read when used, so every reader sees any
        /// reassignment.
        /// </summary>
        public static double RadiusPI = 0.7176;
        public static double Climbrate = 500;
    }
    #endregion
}
