/*
 * Declares a COM-visible, index-based list of feature annotation statistics. It supports get and
 * set by position, append, insert, removal, copying to an array, and a generic enumerator.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.Collections;
using ESRI.Production.Engine;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Aeronautical.Engine.Annotation;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// The annotation statistics of the feature layers of a run.
    /// </summary>
    [ComVisible(true)]
    [Guid("153E0EF7-3714-449D-A9FA-2C50F2FCB5A9")]
    public interface IAnnotateMapFeatureStatisticsCollection
    {
        IAnnotateMapFeatureStatistics GetItem(int iIndex);
        void SetItem(int iIndex, IAnnotateMapFeatureStatistics ipAnnotateMapFeaturesStatistics);
        int Add(IAnnotateMapFeatureStatistics ipValue);
        void Insert(int iIndex, IAnnotateMapFeatureStatistics ipValue);
        int Count { get; }
        void RemoveAt(int iIndex);
        void CopyTo(IAnnotateMapFeatureStatistics[] ipArray, int iIndex);
        /// <summary>
        /// A public GetEnumerator returning the generic IEnumerator is enough for C# code to use
        /// foreach on the collection.
        /// </summary>
        System.Collections.Generic.IEnumerator<IAnnotateMapFeatureStatistics> GetEnumerator();
    }
}

