using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    ///	An object used for controlling how various text may be replaced in a replacement 
    ///	dictionary table.
    /// </summary>
    [
        Guid("ad4860b0-4022-4b6f-adec-e4aa625c03c7"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
    ]
    public interface IPLTSDictionary
    {
        /// <summary>
        ///	The name of the dictionary file
        /// </summary>
        [DispId(1)]
        string Name { get; set; }

        /// <summary>
        ///	The number of entries in the dictionary
        /// </summary>
        [DispId(2)]
        int EntryCount { get; }

        /// <summary>
        ///	An object that enumerates all the keys in the dictionary
        /// </summary>
        [DispId(3)]
        ICollection Keys { get; }

        /// <summary>
        /// The corresponding OID of this object in the Geodatabase table that stored this object. 
        /// </summary>
        [DispId(4)]
        int OID { get; set; }

        /// <summary>
        ///	Returns the PLTSDictionaryEntry that corresponds to a targetted text string
        /// </summary>
        [DispId(5)]
        IPLTSDictionaryEntry GetEntry(string text);

        /// <summary>
        ///	Adds a dictionary entry to the dictionary
        /// </summary>
        [DispId(6)]
        void AddEntry(IPLTSDictionaryEntry dictionaryEntry);

        /// <summary>
        ///	Removes a dictionary entry from the dictionary
        /// </summary>
        [DispId(7)]
        void RemoveEntry(string entryKey);

        /// <summary>
        ///	Removes all entries from dictionary.
        /// </summary>
        [DispId(8)]
        void Clear();

        /// <summary>
        /// Execute the replacements listed in the current dictionary on the field value of a table.
        /// Only ReplacementText of type string or integer is supported.
        /// </summary>
        /// <param name="table">A target table on wich the replacement is to be executed on field: FieldName.</param>
        /// <param name="fieldName">Refers to field of the targetted table.</param>
        /// <param name="trackCancel">An object that controls whether this operation may be cancelled.</param>
        /// <returns>True if the replacement execution is successfull.</returns>
        [DispId(9)]
        bool Apply(ITable table, string fieldName, ITrackCancel trackCancel);

        /// <summary>
        /// Applies the first matching dictionary entry on the given string
        /// </summary>
        [DispId(10)]
        string ApplyToString(string text);
    }
}
