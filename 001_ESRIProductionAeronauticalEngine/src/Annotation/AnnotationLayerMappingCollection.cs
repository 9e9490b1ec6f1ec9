/*
 * Keeps an ordered, index-addressed list of annotation layer mappings and finds the mapping for a
 * given annotation sublayer. Get, Set, Insert and RemoveAt act on positions in the underlying
 * list, and Add appends and reports the new size. Assign and Clone build copies by cloning each
 * mapping through IClone, and IsEqual compares two collections item by item in order.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Collections;
using ESRI.Production.Engine;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// This class represents the IAnnotationLayerMappingCollection interface, which is a custom collection 
    /// for holding IAnnotationLayerMapping.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C22ECDDD-BB27-45DA-8509-9CE7779E3E31")]
    [ProgId("ESRI.Production.Aeronautical.Engine.Annotation.AnnotationLayerMappingCollection")]
    [ComVisible(true)]
    sealed class AnnotationLayerMappingCollection : IAnnotationLayerMappingCollection, IClone
    {
        #region Member Variables

        /// <summary>
        /// Order matters: IsEqual compares by position, and FindAnnotationLayerMapping returns the
        /// first match.
        /// </summary>
        private IList<IAnnotationLayerMapping> m_ipInnerList = new List<IAnnotationLayerMapping>();

        #endregion

        #region individual access	
        /// <summary>
        /// Set the Item at a particular index in the collection
        /// </summary>
        public void SetItem(IAnnotationLayerMapping ipValue, int iIndex)
        {
            // The index must already exist; an out-of-range index throws straight to the caller,
            // since this method has no catch.
            m_ipInnerList[iIndex] = ipValue;
        }

        /// <summary>
        /// Property to get items from the collection
        /// </summary>
        public IAnnotationLayerMapping GetItem(int iIndex)
        {
            return m_ipInnerList[iIndex]; 
        }

        /// <summary>
        /// Add an AnnotationLayerMapping to the collection
        /// </summary>
        public int Add(IAnnotationLayerMapping ipValue)
        {
            try
            {
                m_ipInnerList.Add(ipValue);
                // Returns the size after adding, so the first item gives 1, which is the new
                // item's index plus one. A return of 0 means the add failed and HandleException
                // returned.
                return m_ipInnerList.Count;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
            return 0;
        }

        /// <summary>
        /// Insert an AnnotationLayerMapping into the Collection
        /// </summary>
        public void Insert(int iIndex, IAnnotationLayerMapping ipValue)
        {
            try
            {
                // iIndex may equal Count to append; larger or negative values throw and go to the
                // handler.
                m_ipInnerList.Insert(iIndex, ipValue);
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }

        /// <summary>
        /// Get the count of AnnotationLayerMappings contained in the collection
        /// </summary>
        public int Count
        {
            get
            {
                return m_ipInnerList.Count;
            }
        }

        /// <summary>
        /// Remove an AnnotationLayerMapping from the Collection
        /// </summary>
        public void RemoveAt(int iIndex)
        {
            m_ipInnerList.RemoveAt(iIndex);
        }

        public void CopyTo(IAnnotationLayerMapping[] ipArray, int iIndex)
        {
            m_ipInnerList.CopyTo(ipArray, iIndex);
        }

        #endregion

        #region individual enumeration
        /// <summary>
        /// Hidden from COM, so COM clients walk the collection with Count and GetItem.
        /// </summary>
        [ComVisible(false)]
        public System.Collections.Generic.IEnumerator<IAnnotationLayerMapping> GetEnumerator()
        {
            // Reads Count on each pass instead of using the list's own enumerator, so changes made
            // while iterating raise no exception. Removing an item during a loop skips the item
            // that shifts into its place.
            for (int iCount = 0; iCount < m_ipInnerList.Count; iCount++)
            {
                yield return m_ipInnerList[iCount];
            }
        }

        #endregion

        #region IAnnotationLayerMappingCollection Members
       
        /// <summary>
        /// find an AnnotationSublayerMapping item by annotation sublayer
        /// </summary>
        /// <param name="ipAnnotationSublayer">IAnnotationSublayer</param>
        /// <returns>IAnnotationLayerMapping</returns>
        public IAnnotationLayerMapping FindAnnotationLayerMapping(IAnnotationSublayer ipAnnotationSublayer)
        {
            foreach (IAnnotationLayerMapping ipAnnotationLayerMapping in m_ipInnerList)
            {
                // Compares sublayer references; the first mapping holding the same instance wins.
                if (ipAnnotationLayerMapping.AnnoSubLayer == ipAnnotationSublayer)
                {
                    return ipAnnotationLayerMapping;
                }
            }

            // Null when no mapping uses that sublayer.
            return null;
        }

        #endregion

        #region IClone Members

        /// <summary>
        /// Clone an existing instance of an annotation layer mapping collection
        /// </summary>
        public void Assign(IClone ipSrc)
        {
            try
            {
                // Because the list is cleared first, a failure part way through leaves only the
                // items copied so far.
                m_ipInnerList.Clear();

                IAnnotationLayerMappingCollection ipOtherAnnotationLayerMappingCollection = (IAnnotationLayerMappingCollection)ipSrc;
                int iCount = ipOtherAnnotationLayerMappingCollection.Count;
                for (int iIndex = 0; iIndex < iCount; iIndex++)
                {
                    IAnnotationLayerMapping ipAnnotationLayerMapping = ipOtherAnnotationLayerMappingCollection.GetItem(iIndex);
                    // Every item must implement IClone. AnnotationLayerMapping.Clone re-runs its
                    // constructor, so each copy re-queries its null map-ID object IDs from the
                    // annotation feature class.
                    IClone ipClone = (IClone)ipAnnotationLayerMapping;
                    m_ipInnerList.Add((IAnnotationLayerMapping)ipClone.Clone());
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }

        /// <summary>
        /// Make a copy of AnnotationLayerMappingCollection
        /// </summary>
        public IClone Clone()
        {
            IAnnotationLayerMappingCollection newLayerMappingCollection = new AnnotationLayerMappingCollection();
            try
            {
                foreach (IAnnotationLayerMapping ipAnnotationLayerMapping in m_ipInnerList)
                {
                    IClone ipClone = (IClone)ipAnnotationLayerMapping;
                    // The copies share the source layer and sublayer references with the
                    // originals; only the mapping objects are new.
                    newLayerMappingCollection.Add((IAnnotationLayerMapping)ipClone.Clone());
                }
            }
            catch(Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
            // On an exception, the returned collection holds the items cloned before it.
            return (IClone)newLayerMappingCollection;
        }

        /// <summary>
        /// compare this Collection with another Clone object
        /// </summary>
        public bool IsEqual(IClone ipOther)
        {
            try
            {
                IAnnotationLayerMappingCollection Other = ipOther as IAnnotationLayerMappingCollection;
                // A different type, null or a different size is never equal.
                if (Other == null || Other.Count != this.Count)
                {
                    return false;
                }
                for (int iIndex = 0; iIndex < this.Count; iIndex++)
                {
                    IClone ipClone = (IClone)this.GetItem(iIndex);
                    // Items are compared at matching positions, so the same mappings in another
                    // order are not equal.
                    if (!ipClone.IsEqual((IClone)Other.GetItem(iIndex)))
                        return false;
                }

                return true;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }

            // Reached only after an exception, if HandleException returns.
            return false;
        }

        /// <summary>
        /// compare this Collection with another Clone object
        /// </summary>
        public bool IsIdentical(IClone ipOther)
        {
            // True only for the same object instance; IsEqual is the value comparison.
            return ipOther == (IClone)this;
        }

        #endregion
    }
}
