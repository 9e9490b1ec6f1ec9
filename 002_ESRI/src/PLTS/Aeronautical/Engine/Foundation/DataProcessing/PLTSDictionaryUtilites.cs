using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Engine;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
    /// <summary>
    /// A public class used for creating dictionary entries from tables of search/replacement text.
    /// </summary>    
   public  class PLTSDictionaryUtilites
    {
       /// <summary>
        /// Create a new pltsDictionary from the dictionary in the <see cref="IRow">Names Row</see> and the 
        /// <see cref="ITable">Dictionary Table</see>.
        /// </summary>
        /// <param name="newDict">A newly instantiated instance of type PLTS_Dictionary.  This METHOD fills this newly 
        /// created object with the necessary information from the load.
        /// </param>
        /// <param name="dictInfo">The row that has name and ID of the dictionary.</param>
        /// <param name="dictEntries">The actual entries belonging to the dictionary updated from load with column info
        /// from pltsResource.</param> 
       public static void FormDictionary(PLTSDictionary newDict, IRow dictInfo, ITable dictEntries)
       {
           try
           {
               if ((newDict != null) && (dictInfo != null) && (dictEntries != null))
               {
                   // Fills newDict from one names row and the entry rows whose DictionaryOID
                   // equals that row's OID.
                   int nameFieldIndex = dictInfo.Fields.FindField("Name");
                   int searchFieldIndex = dictEntries.Fields.FindField("Search_Text");
                   int replacementFieldIndex = dictEntries.Fields.FindField("Replacement_Text");
                   int typeFieldIndex = dictEntries.Fields.FindField("Type");

                   ICursor dictEntriesCursor;
                   IRow dictionaryEntryRow;
                   IQueryFilter qf;

                   // A null Name value throws here, leaving newDict unnamed; AddDictionary then
                   // ignores it.
                   string dictionaryName = (string)dictInfo.get_Value(nameFieldIndex);
                   // For example, OID 12 gives "DictionaryOID = 12", the link Save writes into
                   // each entry row.
                   string id = "DictionaryOID = " + dictInfo.OID;

                   qf = new QueryFilterClass();                  
                   qf.WhereClause = id;

                   // Setup the dictionary name 
                   newDict.Name = dictionaryName;
                   newDict.OID = dictInfo.OID;

                   dictEntriesCursor = dictEntries.Search(qf, false);
                   dictionaryEntryRow = dictEntriesCursor.NextRow();
                   string searchText;
                   string replacementText;
                   int matchType;
                   pltsRegularExpressionMatchType matchEnumType;
                   while (dictionaryEntryRow != null)
                   {
                       PLTSDictionaryEntry dictEntry = new PLTSDictionaryEntry();
                       searchText = (string)dictionaryEntryRow.get_Value(searchFieldIndex);
                       replacementText = (string)dictionaryEntryRow.get_Value(replacementFieldIndex);
                       matchType = (int)dictionaryEntryRow.get_Value(typeFieldIndex);
                       // Enum.ToObject does not check the value. Numbers outside the enum still
                       // load, but InitializeApplyLists gives them no regex.
                       matchEnumType = (pltsRegularExpressionMatchType)System.Enum.ToObject(typeof(pltsRegularExpressionMatchType), matchType);
                       dictEntry.SearchText = searchText;
                       dictEntry.ReplacementText = replacementText;
                       dictEntry.MatchType = matchEnumType;
                       dictEntry.OID = dictionaryEntryRow.OID;
                       // False because the entry matches its stored row.
                       dictEntry.DirtyState = false;
                       // If the search text repeats within a dictionary, AddEntry keeps the first
                       // entry and handles the error, and the loop goes on.
                       newDict.AddEntry(dictEntry);
                       dictionaryEntryRow = dictEntriesCursor.NextRow();
                   } // while dictionary

                   // Hsve to free the cursor to allow the dictionary entries table to be updated/deleted if need be.
                   System.Runtime.InteropServices.Marshal.FinalReleaseComObject(dictEntriesCursor);
               } // if inputs valid
           } // try
           catch (System.Exception ex)
           {
               ExceptionHandler.HandleException("PLTSDictionaryUtilites", ex);
           } // catch
           finally
           {
           } // finally
       } // FormDictionary
    } // PLTSDictionaryUtilites
} // namespace
