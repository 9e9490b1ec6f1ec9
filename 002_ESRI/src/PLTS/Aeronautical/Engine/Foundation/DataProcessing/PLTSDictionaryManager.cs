using System;
using System.Collections.Generic;
using System.Collections;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
    /// <summary>
    /// This class holds the PLTSDictionaries in memory and loads them from and saves them to a workspace.
    /// </summary>
    [ComVisible(true), Guid("49a71954-d4fc-43b6-aafd-54c2a29d7840")]
    public class PLTSDictionaryManager : IPLTSDictionaryManager, IDatabaseIO
    {
        /// <summary>
        /// Static, so every manager instance, and every factory, shares one set of dictionaries.
        /// The keys are dictionary names upper-cased.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, IPLTSDictionary> m_pltsDictionaries;

        /// <summary>
        /// Keyed by the workspace PathName upper-cased. Only the presence of a key matters; the
        /// value is always true.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, bool> m_loadedWorkspaces;
               
        /// <summary>
        /// Creates the in-memory collections of dictionaries and loaded workspaces.
        /// </summary>
        static PLTSDictionaryManager()
        {
            m_pltsDictionaries = new System.Collections.Generic.Dictionary<string, IPLTSDictionary>();
            m_loadedWorkspaces = new System.Collections.Generic.Dictionary<string, bool>();
        } // PLTSDictionaryManager()

        /// <summary>
        /// Gets the Key's of the currently loaded m_pltsDictionaries
        /// </summary>
        /// <returns>ICollection if the m_pltsDictionaries are loaded, otherwise null</returns>
        [DispId(1)]
        public System.Collections.ICollection Keys
        {
            get
            {
                ICollection keys = null;
                try
                {
                    if (m_pltsDictionaries != null)
                    {
                        // A live view whose keys are the upper-cased names, not the dictionaries'
                        // Name values.
                        keys = m_pltsDictionaries.Keys;
                    } // if
                } // try
                catch (System.Exception ex)
                {
                    ExceptionHandler.HandleException("PLTSDictionaryManager", ex);
                }//catch
                finally
                {
                } // finally
                return keys;
            } // get
        } // Keys

        /// <summary>
        /// Returns dictionary given the key as the name.
        /// </summary>
        /// <param name="name">Key to the m_pltsDictionaries</param>
        /// <returns>If the key exists return a dictionary otherwise return null.</returns>
        [DispId(2)]
        public IPLTSDictionary GetDictionary(String name)
        {
            bool exists = false;
            IPLTSDictionary pltsDictionary = null;
            try
            {
                if ((m_pltsDictionaries != null) && (name != ""))
                {
                    // Upper-casing makes the lookup case-insensitive, matching how AddDictionary
                    // stores keys.
                    exists = m_pltsDictionaries.TryGetValue(name.ToUpper(), out pltsDictionary);
                }//if
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionaryManager", ex);
            } // catch
            finally
            {
            } // finally
            return pltsDictionary;
        } // GetDictionary

        /// <summary>
        /// Clears the m_pltsDictionaries and the list of loaded workspaces.
        /// </summary>
        /// <remarks>Clears the static property m_pltsDictionaries</remarks>
        [DispId(3)]
        public void Clear()
        {
            try
            {
                if ((m_pltsDictionaries != null) && (m_loadedWorkspaces != null))
                {
                    m_pltsDictionaries.Clear();
                    // Clearing the workspace list too lets the next Initialize reload from the
                    // tables.
                    m_loadedWorkspaces.Clear();
                } // if
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionaryManager", ex);
            } // catch
            finally
            {
            } // finally
        } // Clear

        /// <summary>
        /// Removes a dictionary with key given by name from the dictionary list.  Also clears the loaded workspaces list
        /// in order to force to creation of a new dictionary on the workspace.
        /// </summary>
        /// <param name="name">The name of the dictionary to remove from in-memory.</param>
        [DispId(4)]
        public void RemoveDictionary(String name)
        {
            try
            {
                if ((m_pltsDictionaries != null) && (m_loadedWorkspaces != null) && (name != ""))
                {
                    m_pltsDictionaries.Remove(name.ToUpper());
                    // Every workspace is forgotten, not just one, so isLoaded turns false
                    // everywhere. The next factory Initialize reloads and can bring the removed
                    // dictionary back from the tables.
                    m_loadedWorkspaces.Clear();
                } // if
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionaryManager", ex);
            } // catch
            finally
            {
            } // finally
        } // RemoveDictionary

        /// <summary>
        /// Adds a dictionary with key given by name to the dictionary list.  
        /// </summary>
        /// <param name="newDictionary">A pltsDictionary to add to this collection.</param>
        /// <remarks>If more than one dictionary has the same key, only the last dictionary will be saved.</remarks>
        [DispId(5)]
        public void AddDictionary(IPLTSDictionary newDictionary)
        {
            try
            {
                if ((m_pltsDictionaries != null) && (newDictionary != null) && (newDictionary.Name != null))
                {
                    // The indexer replaces an existing entry. Names differing only in case, e.g.
                    // "Abbrev" and "ABBREV", share one slot.
                    m_pltsDictionaries[newDictionary.Name.ToUpper()] = newDictionary;
                } // if
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionaryManager", ex);
            } // catch
            finally
            {
            } // finally
        } // AddDictionary

        /// <summary>
        /// Implements the Load method of the IDatabaseIO Interface.  This method determines if the workspace passed in
        /// is available and valid. The two tables that are required must be available in the workspace.
        /// </summary>
        /// <param name="workspace">The workspace in which to operate.</param>
        /// <returns>returns true if load was successful (i.e. the database table was available, false otherwise.</returns>
        [DispId(8)]
        public bool Load(IWorkspace workspace)
        {
            bool loaded = false;
            try
            {
                // Load merges into what is already in memory; it does not clear first. A
                // dictionary with the same name as a names row is replaced.
                if ((m_pltsDictionaries != null) && (workspace != null) && (m_loadedWorkspaces != null))
                {

                    ITable namesTable,entriesTable;
                    IRow namesRow;
                    ICursor namesCursor;
                    IQueryFilter qf = new QueryFilterClass();
                    qf.WhereClause = "";

                    
                    namesTable = GeodatabaseUtilities.Workspace_OpenTable(workspace,AeroZalteLioTableNames.pltsDictionaryNames);
                    entriesTable = GeodatabaseUtilities.Workspace_OpenTable(workspace,AeroZalteLioTableNames.pltsDictionaryEntries);
                    if ((namesTable != null) && (entriesTable != null))
                    {
                        namesCursor = namesTable.Search(qf, false);
                        if (namesCursor != null)
                        {
                            namesRow = namesCursor.NextRow();
                            while (namesRow != null)
                            {
                                // Form the name of the dictionary to create in memory.
                                PLTSDictionary newDict = new PLTSDictionary();
                                PLTSDictionaryUtilites.FormDictionary(newDict, namesRow, entriesTable);
                                // When several name rows share a name, the last one read wins.
                                AddDictionary(newDict);                                
                                namesRow = namesCursor.NextRow();
                            } // while namesRow

                            // mark this workspace as loaded from a database source versus creating 
                            // a dataset from scratch
                            m_loadedWorkspaces[workspace.PathName.ToUpper()] = true;
                            loaded = true;
                            // Frees the cursor so the names table is not held by it.
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(namesCursor);
                        } // if namesCursor
                    } // if nameTable,entriesTable
                } // if
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionaryManager", ex);
            } // catch
            finally
            {
            } // finally
            return loaded;
        } // Load

        /// <summary>
        /// Implements the Save method of the IDatabaseIO Interface.  This method determines if the workspace passed in
        /// is available and valid. The two tables that are required must be available in the workspace. The current 
        /// dictionary names are deleted and all dictionaries in memory are written again.
        /// </summary>
        /// <param name="workspace">The workspace in which to operate.</param>
        [DispId(9)]
        public void Save(IWorkspace workspace)
        {
            try
            {
                if ((workspace != null) && (m_pltsDictionaries != null))
                {
                    ITable dictNamesTable, dictEntriesTable;
                    dictNamesTable = GeodatabaseUtilities.Workspace_OpenTable(workspace,AeroZalteLioTableNames.pltsDictionaryNames);
                    dictEntriesTable = GeodatabaseUtilities.Workspace_OpenTable(workspace,AeroZalteLioTableNames.pltsDictionaryEntries);

                    if ((dictNamesTable != null) && (dictEntriesTable != null))
                    {
                        int textFieldIndex = dictEntriesTable.Fields.FindField("Search_Text");
                        int replFieldIndex = dictEntriesTable.Fields.FindField("Replacement_Text");
                        int typeFieldIndex = dictEntriesTable.Fields.FindField("Type");
                        int dictIndex = dictEntriesTable.Fields.FindField("DictionaryOID");
                        int nameFieldIndex = dictNamesTable.Fields.FindField("Name");
                        int nameOIDFieldIndex = dictNamesTable.Fields.FindField("OBJECTID");                        

                        IWorkspaceEdit workspaceEdit;
                        IRow namesRow, entriesRow;
                       
                        IPLTSDictionary thisDictionary;
                        System.Collections.ICollection keys, entryKeys;
                        IPLTSDictionaryEntry thisEntry;
                        int rowCount;
                        bool localEditing = false;
                        
                        // Throws InvalidCastException for a workspace without edit support. The
                        // error is handled and nothing is saved.
                        workspaceEdit = (IWorkspaceEdit)workspace;
                        // An edit session is started only if none is open, and only a session
                        // started here is closed. A caller's own session stays open for the caller
                        // to finish.
                        if (!workspaceEdit.IsBeingEdited())
                        {
                            localEditing = true;
                            workspaceEdit.StartEditing(false);
                        } // if
                        workspaceEdit.StartEditOperation();
                        // Remove all the rows in the names table so we can start with a fresh batch of information.
                        dictNamesTable.DeleteSearchedRows(null);

                        // Get all the keys to the dictionaries
                        keys = m_pltsDictionaries.Keys;
                                    
                        foreach(string dictionaryKey in keys)
                        {
                            thisDictionary = m_pltsDictionaries[dictionaryKey.ToUpper()];
                                        
                            // Create the names row for this dictionary.
                            if (thisDictionary != null)
                            {
                                namesRow = dictNamesTable.CreateRow();
                                // Written in the dictionary's own case; only the in-memory key is
                                // upper-cased.
                                namesRow.set_Value(nameFieldIndex, thisDictionary.Name);
                                namesRow.Store();
                                       
                                // Create the entries for this dictionary.  Tie the ID of the entry to the ID of the name row.
                                rowCount = (int)namesRow.get_Value(nameOIDFieldIndex);
                                        
                                // Get all the keys to the entries
                                entryKeys = thisDictionary.Keys;
                                        
                                foreach (string id in entryKeys)
                                {
                                    thisEntry = thisDictionary.GetEntry(id);
                                    entriesRow = dictEntriesTable.CreateRow();
                                    entriesRow.set_Value(textFieldIndex, thisEntry.SearchText);
                                    entriesRow.set_Value(replFieldIndex, thisEntry.ReplacementText);
                                    entriesRow.set_Value(typeFieldIndex, thisEntry.MatchType);
                                    entriesRow.set_Value(dictIndex, rowCount);
                                    entriesRow.Store();
                                } // entryKeys
                            } // if thisDictionary
                        } // for keys
                        workspaceEdit.StopEditOperation();
                        if (localEditing)
                        {
                            // Passing true saves the edits made in the session started here.
                            workspaceEdit.StopEditing(true);
                        } // if
                    } // if dictNamesTable, dictEntriesTable
                } // if valid input and total dictionaries exist
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionaryManager", ex);
            } // catch
            finally
            {
            } // finally
        } // Save

        /// <summary>
        /// Return whether or not the workspace has been loaded.
        /// </summary>
        /// <param name="workspace">The workspace to check.</param>
        /// <returns>true if the workspace pathname has been inserted into the loaded workspaces collection.</returns>
        [DispId(10)]
        public bool isLoaded(IWorkspace workspace)
        {
            bool loaded = false;
            
            try
            {
                // The Count check returns false before workspace is touched when nothing has been
                // loaded.
                if ((m_pltsDictionaries != null) && (m_loadedWorkspaces != null) && (m_loadedWorkspaces.Count > 0))
                {
                    loaded = m_loadedWorkspaces.ContainsKey(workspace.PathName.ToUpper());
                } // if
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionaryManager", ex);
            } // catch
            finally
            {
            } // finally
            return loaded;
        } // isLoaded
    } // class PLTSDictionaryManager
}// NameSpace
