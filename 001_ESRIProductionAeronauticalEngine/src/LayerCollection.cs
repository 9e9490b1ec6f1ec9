/*
 * A COM-visible list of map layers, exposed only through ILayerCollection and backed by one
 * in-memory list. Initialize fills it from a map, optionally keeping only the layers a predicate
 * accepts, such as those in IncludeLayersMethods. The other members read or edit the list by
 * position or by layer. Add, Insert, Remove, Initialize and AddCollection hand exceptions to
 * ExceptionHandler, while the positional accessors let out-of-range errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Carto;

using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Layer collection class.  Includes methods to filter the layer list
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("4CC53943-D9AB-4a55-A560-50C3233AC7FD")]
    [ComVisible(true), ProgId("ESRI.Production.Aeronautical.Engine.LayerCollection")]
    public sealed class LayerCollection : ILayerCollection
    {
        #region Private Members
        /// <summary>
        /// Holds layers in insertion order; nothing here rejects duplicates or null entries.
        /// </summary>
        private IList<ILayer> m_ipInnerList = new List<ILayer>();
        #endregion

        #region Constructors
        public LayerCollection()
        {
        }

        public LayerCollection(IMap ipMap, IncludeLayer includeLayerMethod)
        {
            Initialize(ipMap, includeLayerMethod);
        }
        #endregion

        #region ILayerCollection Members

        /// <summary>
        /// Appends to whatever the list already holds, so calling it twice on one map adds every
        /// accepted layer twice.
        /// </summary>
        public void Initialize(IMap ipMap, IncludeLayer includeLayerMethod)
        {
            try
            {
                if (ipMap.LayerCount > 0)
                {
                    // A null UID selects layers of every type, and true descends into group
                    // layers, so nested layers are offered to the filter too.
                    IEnumLayer ipEnumLayer = ipMap.get_Layers(null, true);
                    ILayer ipLayer = ipEnumLayer.Next();
                    while (ipLayer != null)
                    {
                        // A null filter keeps every layer.
                        if (includeLayerMethod == null || includeLayerMethod(ipLayer, ipMap))
                            m_ipInnerList.Add(ipLayer);
                        ipLayer = ipEnumLayer.Next();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public void SetItem(ESRI.ArcGIS.Carto.ILayer ipValue, int iIndex)
        {
            m_ipInnerList[iIndex] = ipValue;
        }

        public ILayer GetItem(int iIndex)
        {
            return m_ipInnerList[iIndex];
        } 

        #endregion

        #region IList Members

        public int Add(ILayer ipValue)
        {
            try
            {
                m_ipInnerList.Add(ipValue);
                // Returns the new count, not the index: adding to an empty collection returns 1,
                // and a failure returns 0.
                return m_ipInnerList.Count;
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                return 0;
            }
        }

        public int IndexOf(ILayer ipValue)
        {
            return m_ipInnerList.IndexOf(ipValue);
        }

        public void Insert(int iIndex, ILayer ipValue)
        {
            try
            {
                m_ipInnerList.Insert(iIndex, ipValue);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public void Remove(ILayer ipValue)
        {
            try
            {
                m_ipInnerList.Remove(ipValue);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public bool Contains(ILayer ipValue)
        {
            return m_ipInnerList.Contains(ipValue);
        }

        #endregion

        #region ICollection Members

        public int Count
        {
            get { return m_ipInnerList.Count; }
        }

        public void RemoveAt(int iIndex)
        {
            m_ipInnerList.RemoveAt(iIndex);
        }

        public void CopyTo(ILayer[] ipArray, int iIndex)
        {
            m_ipInnerList.CopyTo(ipArray, iIndex);
        }

        public void AddCollection(ILayerCollection ipLayerCollection)
        {
            try
            {
                // Count is read once, so appending a collection to itself terminates: three layers
                // become six.
                int iCount = ipLayerCollection.Count;
                for (int i = 0; i < iCount; i++)
                {
                    ILayer ipLayer = ipLayerCollection.GetItem(i);
                    Add(ipLayer);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        [ComVisible(false)]
        public IEnumerator<ILayer> GetEnumerator()
        {
            // Count is re-read on each pass and no version check is made, so edits during
            // enumeration change what is yielded instead of throwing as the List enumerator would.
            for (int i = 0; i < m_ipInnerList.Count; i++)
            {
                yield return m_ipInnerList[i];
            }
        }
        #endregion
    }
}
