using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// Has no Guid or ComVisible attribute, unlike the other classes here.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Aeronautical.Engine.Annotation.AnnotationFeatureCollection")]
    sealed class AnnotationFeatureCollection : IAnnotationFeatureCollection
    {
        #region Member Variables

        /// <summary>
        /// Items are kept in insertion order, with no null or duplicate checks.
        /// </summary>
        private IList<IAnnotationFeature2> m_ipInnerList = new List<IAnnotationFeature2>();

        #endregion

        #region individual access	
        /// <summary>
        /// Set the Item at a particular index in the collection
        /// </summary>
        public void SetItem(IAnnotationFeature2 ipValue, int iIndex)
        {
            // The value comes before the index here, the reverse of Insert.
            m_ipInnerList[iIndex] = ipValue;
        }

        /// <summary>
        /// Property to get items from the collection
        /// </summary>
        public IAnnotationFeature2 GetItem(int iIndex)
        {
            return m_ipInnerList[iIndex];
        }

        /// <summary>
        /// Add an IAnnotationFeature2 to the collection
        /// </summary>
        public int Add(IAnnotationFeature2 ipValue)
        {
            try
            {
                m_ipInnerList.Add(ipValue);
                // Returns the new count, not the added item's index; 0 means the add failed.
                return m_ipInnerList.Count;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
            return 0;
        }

        /// <summary>
        /// Insert an IAnnotationFeature2 into the Collection
        /// </summary>
        public void Insert(int iIndex, IAnnotationFeature2 ipValue)
        {
            try
            {
                m_ipInnerList.Insert(iIndex, ipValue);
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }

        /// <summary>
        /// Get the count of IAnnotationFeature2 contained in the collection
        /// </summary>
        public int Count
        {
            get
            {
                return m_ipInnerList.Count;
            }
        }

        /// <summary>
        /// Remove an IAnnotationFeature2 from the Collection
        /// </summary>
        public void RemoveAt(int iIndex)
        {
            m_ipInnerList.RemoveAt(iIndex);
        }

        public void CopyTo(IAnnotationFeature2[] ipArray, int iIndex)
        {
            m_ipInnerList.CopyTo(ipArray, iIndex);
        }

        #endregion

        #region individual enumeration
        /// <summary>
        /// Hidden from COM; COM clients walk the collection using Count and GetItem.
        /// </summary>
        [ComVisible(false)]
        public System.Collections.Generic.IEnumerator<IAnnotationFeature2> GetEnumerator()
        {
            // Count is read on every pass, so removing items while enumerating shortens the walk
            // without throwing.
            for (int iCount = 0; iCount < m_ipInnerList.Count; iCount++)
            {
                yield return m_ipInnerList[iCount];
            }
        }

        #endregion
    }
}
