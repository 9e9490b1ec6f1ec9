using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;
using System.Collections;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    ///	Manages a collection of PLTSDictionaries 
    /// </summary>
    [
        Guid("bb9385fe-bdb5-4cd3-b407-fc677de18a8a"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
    ]
    public interface IPLTSDictionaryManager
    {
        /// <summary>
        ///	Allows object to enumerate all defined dictionaries
        /// </summary>
        [DispId(1)]
        System.Collections.ICollection Keys { get; }

        /// <summary>
        ///	Retrieves a specific dictionary defined in this object
        /// </summary>
        [DispId(2)]
        IPLTSDictionary GetDictionary(string name);

        /// <summary>
        ///	Removes all dictionaries defined in this object
        /// </summary>
        [DispId(3)]
        void Clear();

        /// <summary>
        ///	Removes a dictionary defined in this object
        /// </summary>
        [DispId(4)]
        void RemoveDictionary(string name);

        /// <summary>
        ///	Adds a dictionary defined in this object
        /// </summary>
        [DispId(5)]
        void AddDictionary(IPLTSDictionary newDictionary);
    }
}
