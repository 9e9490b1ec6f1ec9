/*
 * Declares a COM-visible, list-like collection of annotation layer mappings, with a lookup by
 * annotation sublayer.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.Collections;
using ESRI.Production.Engine;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// The annotation layer mappings of a map.
    /// </summary>
    [ComVisible(true)]
    [Guid("AB063023-9EAB-4641-A14D-6790A857FCB9")]
    public interface IAnnotationLayerMappingCollection
    {
        /// <summary>
        /// SetItem takes the value before the index, the reverse of the order Insert uses.
        /// </summary>
        void SetItem(IAnnotationLayerMapping ipValue, int iIndex);
        /// <summary>
        /// LayerMappingInfoCollection and SourceFeatureLayerHelper read the items by index from 0
        /// to Count and skip any that are null.
        /// </summary>
        IAnnotationLayerMapping GetItem(int iIndex);
        int Add(IAnnotationLayerMapping ipValue);
        void Insert(int iIndex, IAnnotationLayerMapping ipValue);
        int Count { get; }
        void RemoveAt(int iIndex);
        void CopyTo(IAnnotationLayerMapping[] ipArray, int iIndex);
        System.Collections.Generic.IEnumerator<IAnnotationLayerMapping> GetEnumerator();
        /// <summary>
        /// Finds the mapping by its annotation sublayer rather than by position.
        /// </summary>
        IAnnotationLayerMapping FindAnnotationLayerMapping(IAnnotationSublayer ipAnnotationSublayer);
    }
}

