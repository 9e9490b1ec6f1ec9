using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Collections;
using ESRI.Production.Engine;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// This class represent IAnnotateMapFeatureStatisticsCollection
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("CE72A6A1-ACC2-4A65-AEFA-86F4466E28CB")]
    [ProgId("ESRI.Production.Aeronautical.Engine.Annotation.AnnotateMapFeatureStatisticsCollection")]
    [ComVisible(true)]
    sealed class AnnotateMapFeatureStatisticsCollection : IAnnotateMapFeatureStatisticsCollection
    {
        #region Member Variables

        /// <summary>
        /// Items are kept in insertion order; there is no duplicate check and null entries are
        /// accepted.
        /// </summary>
        private IList<IAnnotateMapFeatureStatistics> m_ipInnerList = new List<IAnnotateMapFeatureStatistics>();

        #endregion

        #region individual access	
        /// <summary>
        /// Property to get items from the collection
        /// </summary>
        public IAnnotateMapFeatureStatistics GetItem(int iIndex)
        {
            // An out-of-range index throws ArgumentOutOfRangeException straight to the caller,
            // because this method has no handler.
            return m_ipInnerList[iIndex];
        }

        /// <summary>
        /// Set the Item at a particular index in the collection
        /// </summary>
        public void SetItem(int iIndex, IAnnotateMapFeatureStatistics ipAnnotateMapFeaturesStatistics)
        {
            m_ipInnerList[iIndex] = ipAnnotateMapFeaturesStatistics;
        }

        /// <summary>
        /// Add an IAnnotateMapFeatureStatistics to the collection
        /// </summary>
        public int Add(IAnnotateMapFeatureStatistics ipValue)
        {
            try
            {
                m_ipInnerList.Add(ipValue);
                // Returns the new count, which is one more than the index of the added item, not
                // the index itself; 0 is returned only when the add failed.
                return m_ipInnerList.Count;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
            return 0;
        }

        /// <summary>
        /// Insert an IAnnotateMapFeatureStatistics into the Collection
        /// </summary>
        public void Insert(int iIndex, IAnnotateMapFeatureStatistics ipValue)
        {
            try
            {
                // An index may equal Count to append; anything beyond that is caught and reported
                // rather than thrown.
                m_ipInnerList.Insert(iIndex, ipValue);
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }

        /// <summary>
        /// Get the count of IAnnotateMapFeatureStatistics contained in the collection
        /// </summary>
        public int Count
        {
            get
            {
                return m_ipInnerList.Count;
            }
        }

        /// <summary>
        /// Remove an IAnnotateMapFeatureStatistics from the Collection
        /// </summary>
        public void RemoveAt(int iIndex)
        {
            m_ipInnerList.RemoveAt(iIndex);
        }

        /// <summary>
        /// Copy the IAnnotateMapFeatureStats from the internal collections
        /// </summary>
        public void CopyTo(IAnnotateMapFeatureStatistics[] ipArray, int iIndex)
        {
            m_ipInnerList.CopyTo(ipArray, iIndex);
        }

        #endregion

        #region individual enumeration
        /// <summary>
        /// Hidden from COM, so COM clients must walk the collection using Count and GetItem.
        /// </summary>
        [ComVisible(false)]
        public System.Collections.Generic.IEnumerator<IAnnotateMapFeatureStatistics> GetEnumerator()
        {
            // Count is read on every pass, so removing items during enumeration shortens the walk
            // instead of throwing as a List enumerator would.
            for (int iCount = 0; iCount < m_ipInnerList.Count; iCount++)
            {
                yield return m_ipInnerList[iCount];
            }
        }

        #endregion
    }
}
