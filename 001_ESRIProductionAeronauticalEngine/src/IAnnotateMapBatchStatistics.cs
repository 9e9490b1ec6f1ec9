/*
 * Declares the read-only, COM-visible statistics of one annotation batch: the batch name,
 * per-feature statistics in a collection, and any further values in a property set.
 */
using System.Runtime.InteropServices;
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// The statistics of one annotation batch.
    /// </summary>
    [ComVisible(true)]
    [Guid("417DDE48-4954-4522-91DE-E1DEC82CC1AE")]
    public interface IAnnotateMapBatchStatistics
    {
        IAnnotateMapFeatureStatisticsCollection AnnotateMapFeatureStatisticsCollection { get; }
        IPropertySet CustomStatistics { get; }
        string BatchName { get; }
    }
}

