/*
 * Declares COM-visible helpers that turn an esriUnits value into its abbreviation or its full name
 * as text.
 */
using System.Runtime.InteropServices;
using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.AnalysisTools;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Unit names and abbreviations for scripts.
    /// </summary>
    [ComVisible(true)]
    [Guid("1DD42797-EFB7-44D8-9095-91A20E89ABEA")]
    public interface IAeroEnumUtilities
    {
        string GetAbbreviationTextFromUnits(esriUnits eUnits);
        string GetFullTextFromUnits(esriUnits eUnits);
        /// <summary>
        /// Gives its result as an IBSTRArray of strings instead of a single string.
        /// </summary>
        IBSTRArray GetFullTextFromUnitsInArray(esriUnits eUnits);
    }
}

