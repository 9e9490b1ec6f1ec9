/*
 * Declares the COM-visible statistics of annotating one source feature layer through one
 * annotation sublayer: placed, unplaced and all annotation as selection sets, their counts and
 * linked annotation info.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// The annotation statistics of one feature layer.
    /// </summary>
    [ComVisible(true)]
    [Guid("4209502A-A423-4306-B1B8-866B911F90A7")]
    public interface IAnnotateMapFeatureStatistics
    {
        ILinkedAnnotationInfoCollection LinkedAnnotationInfoCollection { get; }
        ISelectionSet PlacedAnnotation { get; }
        ISelectionSet UnplacedAnnotation { get; }
        ISelectionSet AllAnnotation { get; }
        /// <summary>
        /// SourceFeatureLayerHelper uses this layer as the key that maps statistics from copied
        /// mappings back to the caller's layer.
        /// </summary>
        IGeoFeatureLayer SourceFeatureLayer { get; }
        IAnnotationSublayer AnnotationSublayer { get; }
        int InvalidAnnotationCount { get; }
        /// <summary>
        /// Failure is the only settable member; SourceFeatureLayerHelper copies it separately onto
        /// the statistics it rebuilds, because the constructor it calls takes no failure text.
        /// </summary>
        string Failure { get; set; }
        int PlacedAnnotationCount { get; }
        int UnplacedAnnotationCount { get; }
        int FeatureToCreateCount { get; }
    }
}

