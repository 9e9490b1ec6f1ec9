/*
 * Declares a COM-visible record that links a source feature layer to an annotation sublayer, with
 * load and change flags, definition queries, object id lists, a map id field name and counts.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using System.Linq;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// Maps a feature layer to its annotation layer and class.
    /// </summary>
    [ComVisible(true)]
    [Guid("9C61B2E0-A28D-4AB7-8ACE-5C460DEC4462")]
    public interface IAnnotationLayerMapping
    {
        /// <summary>
        /// LayerMappingInfoCollection skips a mapping whose source layer is null, and
        /// SourceFeatureLayerHelper passes this sublayer to the feature selector.
        /// </summary>
        IAnnotationSublayer AnnoSubLayer { get; set; }
        /// <summary>
        /// SourceFeatureLayerHelper compares this layer between the copied and the original
        /// mapping; where the two differ, it records the copy's layer so the statistics can point
        /// back at the original.
        /// </summary>
        IGeoFeatureLayer SourceFeatureLayer { get; set; }
        bool FeatureLinked { get; set; }
        int InvalidAnnoFeatureCount { get; set; }
        bool MultipleLayersLoaded { get; set; }
        /// <summary>
        /// SourceFeatureLayerHelper sets this to true on every copied mapping that has a source
        /// layer.
        /// </summary>
        bool LayerLoaded { get; set; }
        bool DisplayAnnotationChanged { get; set; }
        bool LayerVisibilityChanged { get; set; }
        string OriginalDefinitionQuery { get; set; }
        string CombinedDefinitionQuery { get; set; }
        int FeatureToCreateCount { get; set; }
        /// <summary>
        /// The ids are set from an IEnumIDs here but read back through OIDs as a string.
        /// </summary>
        void SetOIDs(IEnumIDs ipEnumIDs);
        string OIDs { get; set; }
        string MapIDFieldName { get; set; }
        string NullOIDs { get; set; }
        int NullOIDCount { get; set; }
    }
}

