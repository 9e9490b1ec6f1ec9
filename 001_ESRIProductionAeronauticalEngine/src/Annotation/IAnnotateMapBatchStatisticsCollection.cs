/*
 * Declares a COM-visible, list-like collection of batch statistics with indexed access, insertion,
 * removal, copying and enumeration.
 */
using System.Runtime.InteropServices;
using System;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// The statistics of the batches of an annotation run.
    /// </summary>
    [ComVisible(true)]
    [Guid("608814B4-7908-4861-9628-0097E2AA163A")]
    public interface IAnnotateMapBatchStatisticsCollection
    {
        /// <summary>
        /// SetItem takes the value before the index, the reverse of the order Insert uses.
        /// </summary>
        void SetItem(IAnnotateMapBatchStatistics ipValue, int iIndex);
        IAnnotateMapBatchStatistics GetItem(int iIndex);
        /// <summary>
        /// Add returns an int, while Insert returns nothing.
        /// </summary>
        int Add(IAnnotateMapBatchStatistics ipValue);
        void Insert(int iIndex, IAnnotateMapBatchStatistics ipValue);
        int Count { get; }
        void RemoveAt(int iIndex);
        void CopyTo(IAnnotateMapBatchStatistics[] ipArray, int iIndex);
        System.Collections.Generic.IEnumerator<IAnnotateMapBatchStatistics> GetEnumerator();
    }
}

