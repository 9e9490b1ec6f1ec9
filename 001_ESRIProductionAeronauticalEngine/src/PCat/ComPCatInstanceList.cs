using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.PCat
{
    /// <summary>
    /// Represents a strong type collection of IPCatInstance.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("CF7EF2E3-B454-41e8-9E3A-035F776BC4D6")]
    public sealed class ComPCatInstanceList : IPCatInstanceList
    {
        #region Private Members
        /// <summary>
        /// All members forward to this list, so path lookup and clearing follow its rules.
        /// </summary>
        private PCatInstanceList m_ipPCatInstanceList;
        #endregion

        /// <summary>
        /// Creates a new instance of the PCatInstanceList.
        /// </summary>
        public ComPCatInstanceList()
        {
            m_ipPCatInstanceList = new PCatInstanceList();
        }

        #region IPCatInstanceList Members

        /// <summary>
        /// Adds a new entry in the collection.
        /// </summary>
        /// <param name="pPCatInstance"><see cref="IPCatInstance"/> to add.</param>
        public void Add(IPCatInstance pPCatInstance)
        {
            m_ipPCatInstanceList.Add(pPCatInstance);
        }

        /// <summary>
        /// Gets/sets the initial capacity of the collection as a hint. The collection dynamically enlarges as needed.
        /// </summary>
        public int Capacity
        {
            get
            {
                return m_ipPCatInstanceList.Capacity;
            }
            set
            {
                // A value below Count throws from the underlying List.
                m_ipPCatInstanceList.Capacity = value;
            }
        }

        /// <summary>
        /// Removes all entries from the collection.
        /// </summary>
        public void Clear()
        {
            m_ipPCatInstanceList.Clear();
        }

        /// <summary>
        /// Gets the number of entries in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return m_ipPCatInstanceList.Count;
            }
        }

        /// <summary>
        /// Returns an <see cref="IPCatInstance"/> in the collection at the specified index.
        /// </summary>
        /// <param name="iIndex">Item index</param>
        /// <returns>The <see cref="IPCatInstance"/> at the index.</returns>
        public IPCatInstance Item(int iIndex)
        {
            // An index outside 0 to Count-1 throws from the underlying List.
            return m_ipPCatInstanceList.Item(iIndex);
        }

        /// <summary>
        /// Contains an instance path in the collection
        /// </summary>
        /// <param name="sPath">The path of the instance to check for existance in the collection.</param>
        /// <returns><b>true</b> If the path exits, otherwise <b>false</b>.</returns>
        public bool ContainsPath(string sPath)
        {
            // Matching ignores case because both stored paths and the query are upper-cased.
            return m_ipPCatInstanceList.ContainsPath(sPath);
        }
        #endregion
    }

    /// <summary>
    /// Strongly typed collection of IPCatInstance
    /// </summary>
    [ComVisible(false)]
    class PCatInstanceList : List<IPCatInstance>, IPCatInstanceList
    {
        #region private Members
        /// <summary>
        /// Holds one entry per non-null item added through Add; duplicate paths are kept, and
        /// entries are removed only by Clear.
        /// </summary>
        private StringCollection m_oInstancePathCollection = new StringCollection();
        #endregion

        #region IPCatAccountList Members

        /// <summary>
        /// Ctor
        /// </summary>
        public PCatInstanceList()
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="collection">Collection of PCat instances</param> 
        public PCatInstanceList(IEnumerable<IPCatInstance> collection)
            : base(collection)
        {
            // Record the paths of the items loaded by the base constructor, as Add does.
            foreach (IPCatInstance ipPCatInstance in this)
            {
                try
                {
                    if (ipPCatInstance != null)
                    {
                        m_oInstancePathCollection.Add(ipPCatInstance.PCatID.Path.ToUpper());
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }
        }
        #endregion

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="ipPCatInstanceCollection">IPCatInstanceCollection to load the list with.</param>
        public PCatInstanceList(IPCatInstanceCollection ipPCatInstanceCollection) : base((ipPCatInstanceCollection == null) ? 2 : ipPCatInstanceCollection.Count + 2)
        {
            try
            {
                if (ipPCatInstanceCollection != null)
                {
                    //Loop through the collection and add each member into the list.
                    for (int iCounter = 0; iCounter < ipPCatInstanceCollection.Count; iCounter++)
                    {
                        Add(ipPCatInstanceCollection.Item(iCounter));
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure part way through leaves the items added so far in place.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="ipCDRInstanceCollection">ICDRInstanceCollection to use for populating our PCatInstance list.</param>
        public PCatInstanceList(ICDRInstanceCollection ipCDRInstanceCollection) : base((ipCDRInstanceCollection == null) ? 2 : ipCDRInstanceCollection.Count + 2)
        {
            try
            {
                if (ipCDRInstanceCollection != null)
                {
                    ICDRInstance pCurCDRInstance = null;
                    IPCatInstance pCurPCatInstance = null;
                    //Loop through the collection and add each member into the list.
                    for (int iCounter = 0; iCounter < ipCDRInstanceCollection.Count; iCounter++)
                    {
                        pCurCDRInstance = ipCDRInstanceCollection.Item(iCounter);
                        // Null CDR instances and those without a PCat instance are skipped, so
                        // Count may be lower than the source count.
                        if (pCurCDRInstance != null)
                        {
                            pCurPCatInstance = pCurCDRInstance.PCatInstance;
                            if (pCurPCatInstance != null)
                            {
                                Add(pCurPCatInstance);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        #region IPCatInstanceList Members

        /// <summary>
        /// Returns an <see cref="IPCatInstance"/> in the collection at the specified index.
        /// </summary>
        /// <param name="i">Item index</param>
        /// <returns>The <see cref="IPCatInstance"/> at the index.</returns>
        public IPCatInstance Item(int i)
        {
            return this[i];
        }

        /// <summary>
        /// Checks if the collection contains the specified path.
        /// </summary>
        /// <param name="sPath">The path of the instance to check for existance in the collection.</param>
        /// <returns><b>true</b> If the path exits, otherwise <b>false</b>.</returns>
        public bool ContainsPath(string sPath)
        {
            bool bContains = false;
            try
            {
                if (sPath != null)
                {
                    // Upper-casing uses the current culture, the same as Add, so lookups match the
                    // stored form.
                    bContains = m_oInstancePathCollection.Contains(sPath.ToUpper());
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return bContains;
        }
        #endregion

        /// <summary>
        /// Adds an <see cref="IPCatInstance"/> to the list. This method over-rides the List<T> base class implementation; as a result, we can
        /// also access items by the Path index.
        /// </summary>
        /// <param name="ipPCatInstance">PCatInstance to add.</param>
        public void Add(IPCatInstance ipPCatInstance)
        {
            try
            {
                // The item is stored before its path; if reading the path throws, the item stays
                // in the list without a path entry and the error is handled here.
                base.Add(ipPCatInstance);

                // Null entries are allowed in the list but have no path.
                if (ipPCatInstance != null)
                {
                    m_oInstancePathCollection.Add(ipPCatInstance.PCatID.Path.ToUpper());
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Removes all entries and their paths from the list.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            m_oInstancePathCollection.Clear();
        }


        #region IPCatInstanceList Members


        /// <summary>
        /// Explicit interface implementation mapping to the inherited List capacity.
        /// </summary>
        int IPCatInstanceList.Capacity
        {
            get
            {
                return Capacity;
            }
            set
            {
                Capacity = value;
            }
        }

 
        #endregion
    }
}
