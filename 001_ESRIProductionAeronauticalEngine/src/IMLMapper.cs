/*
 * Declares a COM-visible lookup from MasterList keys, given as UID, to names, field indexes,
 * tables and feature classes.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Maps MasterList table and field keys to the names of a production database.
    /// </summary>
    [ComVisible(true)]
    [Guid("ABEE1AAC-58E0-428E-9590-333AE60512D5")]
    public interface IMLMapper
    {
        IFeatureClass GetCDRFeatureClass(UID pKey);
        ITable GetCDRTable(UID pKey);
        /// <summary>
        /// Unlike GetCDRFeatureClass and GetCDRTable, GetFeatureClass and GetTable take an owner
        /// name and the workspace to open from.
        /// </summary>
        IFeatureClass GetFeatureClass(UID pKey, string sOwnerName, IWorkspace pWorkspace);
        int GetFieldIndex(UID pKey, ITable pTable);
        string GetName(UID pKey);
        ITable GetTable(UID pKey, string sOwnerName, IWorkspace pWorkspace);
    }
}

