/*
 * Declares the COM-visible contract for grouping obstacles into obstacle-group features within an
 * area of interest; both methods report their outcome as a string.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using ESRI.ArcGIS.AnalysisTools;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
    /// <summary>
    /// Groups obstacles into obstacle-group features.
    /// </summary>
    [ComVisible(true)]
    [Guid("B5E513B0-F75F-4313-8996-F2BAB3D1E13D")]
    public interface IAggregateObstacles
    {
        /// <summary>
        /// Takes the workspace as an IWorkspace.
        /// </summary>
        string Initialize(IWorkspace ipWorkspace);
        /// <summary>
        /// The search radius and the minimum area each come with their own esriUnits, so the two
        /// need not share a unit; the built-up input is typed as object.
        /// </summary>
        string AggregateObstacles(IGeometry ipAOIGeometry, Object ipBuiltUpLayerOrFeatureClass, Double dSearchRadius, esriUnits eSearchUnits, Double dblMinimumArea, esriUnits eAreaUnits, String sMapID_Txt, IToolResultStatisticCollection ipToolResultStatisticCollection, ITrackCancel ipTrackCancel);
    }
}

