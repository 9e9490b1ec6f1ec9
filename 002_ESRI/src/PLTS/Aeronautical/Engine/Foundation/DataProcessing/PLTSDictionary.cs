using System;
using System.Collections.Generic;
using System.Collections;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using ESRI.ArcGIS.DataSourcesGDB;
using System.IO;
using System.Runtime.InteropServices;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
    /// <summary>
    /// This class defines a PLTS Dictionary consisting of one or more PLTSDictionaryEntry objects.
    /// </summary>
    [ComVisible(true), Guid("5b4f6f27-b38c-4566-826e-884519653740")]
    public class PLTSDictionary : IPLTSDictionary
    {
        string m_name;
        int m_entryCount;
        // Dictionary (of entries) tied to this name:count pair.
        Dictionary<string, IPLTSDictionaryEntry> m_pltsDictionary;
        int m_objectID;
        // Regular expression lists used to apply a dictionary to a field of text.
        ArrayList m_regularExpressions;
        ArrayList m_replacementText;
                   
        public PLTSDictionary()
        {            
            m_pltsDictionary = new Dictionary<string, IPLTSDictionaryEntry>();
        } // PLTSDictionary

        [DispId(1)]
        public string Name 
        { 
            get 
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        } //Name

        [DispId(2)]
        public int EntryCount
        {
            get
            {
                return m_entryCount;
            }
        } // EntryCount
        
        /// <summary>
        /// Collection of search text values.The Search text is the key of the dictionary.
        /// </summary>
        [DispId(3)]
        public System.Collections.ICollection Keys
        {
            get
            {
                if (m_pltsDictionary != null)
                {
                    return m_pltsDictionary.Keys;
                } // if
                return null;
            }
        } // Keys

        /// <summary>
        /// Addint OID of a data regarding the Dictionary
        /// </summary>
        [DispId(4)]
        public int OID
        {
            get
            {
                return m_objectID;
            }
            set
            {
                m_objectID = value;
            } //value
        } // OID

        /// <summary>
        /// Searchs for and returns a dictionary entry for the given text from the dictionary. 
        /// </summary>
        /// <param name="text">The text that an entry should contain.  If the text is used to arrive at
        /// the dictionary entry then return the entry otherwise return null.  If the text string is empty return null.
        /// </param>
        /// <returns>The entry containing the text if no entry then return null.</returns>
        [DispId(5)]
        public IPLTSDictionaryEntry GetEntry(String text)
        {
            IPLTSDictionaryEntry pltsDictionaryEntry = null;
            try
            {
                if ((m_pltsDictionary != null) && (text != ""))
                {
                    pltsDictionaryEntry = m_pltsDictionary[text];
                } // if
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionary", ex);
            } // catch
            finally
            {
            } // finally
            return pltsDictionaryEntry;
        } // GetEntry

        /// <summary>
        /// Places an entry into the dictionary.  Note this method does not guarantee that a larger key (replacement key)
        /// is place prior to a smaller key.  The caller must guarantee this.
        /// </summary>
        /// <param name="dictionaryEntry">The PLTSDictionaryEntry to store in the dictionary</param>
        /// <remarks>none</remarks>
        [DispId(6)]
        public void AddEntry(IPLTSDictionaryEntry dictionaryEntry)
        {
            try
            {
                if ((m_pltsDictionary != null) && (dictionaryEntry != null))
                {
                    string key = dictionaryEntry.SearchText;
                    m_pltsDictionary.Add(key,dictionaryEntry);
                    m_entryCount++;
                } // if
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionary", ex);
            } // catch
            finally
            {
            } // finally
        }//AddEntry

        /// <summary>
        /// Removes an entry from the dictionary.  
        /// </summary>
        /// <param name="entryKey">The search text indicating the key to use to remove and entry.</param>
        /// <remarks> No effect if the key cannot be found or the key is empty.</remarks>
        [DispId(7)]
        public void RemoveEntry(String entryKey)
        {
            try
            {
                if ((m_pltsDictionary != null) && (entryKey != ""))
                {
                    if (m_pltsDictionary.ContainsKey(entryKey))
                    {
                        m_pltsDictionary.Remove(entryKey);
                        m_entryCount--;
                    } // if
                } // if
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionary", ex);
            } // catch
            finally
            {
            } // finally
        } // RemoveEntry

        /// <summary>
        /// Delete all the dictionary entries for this dictionary.
        /// </summary>
        /// <remarks>none</remarks>
        [DispId(8)]
        public void Clear()
        {
            try
            {
                if (m_pltsDictionary != null)
                {
                    m_pltsDictionary.Clear();
                    m_entryCount = 0;
                } // if
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionary", ex);
            } // catch
            finally
            {
            } // finally
        } // Clear

        /// <summary>
        /// Apply the dictionary to all the rows in the given table and given field.
        /// </summary>
        /// <param name="table">The table to apply the dictionary to.</param>
        /// <param name="fieldName">The name of the field on which to apply the dictionary.</param>
        /// <param name="trackCancel">the trackCancel which provided the underlying mechanism to indicate the user wishes to stop</param>
        /// <returns>true if apply was successful.</returns>
        /// <remarks>Will only work if the field is of type text.</remarks>
        [DispId(9)]
        public bool Apply(ITable table, String fieldName, ITrackCancel trackCancel)
        {
            IStepProgressor pStepProgressor = null;
            bool bCanceled = true;

            try
            {
                if ((m_pltsDictionary != null) && (table != null) && (fieldName != ""))
                {
                    ICursor userCursor;
                    IQueryFilter qfilter = new QueryFilterClass();
                    IRow row;
                    int fieldIndex = table.Fields.FindField(fieldName);
                    InitializeApplyLists();
                    qfilter.WhereClause = "";
                    qfilter.SubFields = fieldName;
                    userCursor = table.Search(qfilter, false);
                    int tableSize = table.RowCount(qfilter);
                    row = userCursor.NextRow();

                    // set up the progress bar sice this may take a while.
                    if ((trackCancel != null) && (trackCancel.Progressor != null) && (0 < tableSize))
                    {
                         pStepProgressor = trackCancel.Progressor as IStepProgressor;
                        if (pStepProgressor != null)
                        {
                            pStepProgressor.MinRange = 0;
                            pStepProgressor.MaxRange = tableSize;
                            pStepProgressor.Position = 0;
                            pStepProgressor.StepValue = 1;
                            pStepProgressor.Message = string.Format("Processing [{0}] of <{1}>",fieldName,WorkspaceUtilities.GetDatasetLessUser((IDataset)table));
                            pStepProgressor.Show();
                        } // pStepProgressor
                        trackCancel.Reset();
                    } // if trackCancel

                    bool bRowChanged = false;
                    while ((row != null) && bCanceled)
                    {
                        bRowChanged = false;
                        for (int i = 0; i < m_regularExpressions.Count; i++)
                        {
                            System.Text.RegularExpressions.Regex currentRegEx = (System.Text.RegularExpressions.Regex)m_regularExpressions[i];                            
                            string fieldValue = row.get_Value(fieldIndex) as string;
                            if ((fieldValue != null) && (System.Text.RegularExpressions.Match.Empty != currentRegEx.Match(fieldValue)))
                            {
                                row.set_Value(fieldIndex, currentRegEx.Replace((string)row.get_Value(fieldIndex), ((string)m_replacementText[i])));
                                bRowChanged = true;
                            } // if
                        }//for
                        
                        // Only store the row if it was changed.
                        if (bRowChanged)
                        {
                            row.Store();
                        } // if bRowChanged
                        
                        row = userCursor.NextRow();
                        
                        // See if the user wants to stop this time consuming process.
                        if ((trackCancel != null) && (!trackCancel.Continue()))
                        {
                            bCanceled = false;
                            trackCancel.Cancel();
                        } // if
                    } // while

                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(userCursor);
                } // if valid input
            } // try
            catch (System.Exception ex)
            {
                bCanceled = false;
                ExceptionHandler.HandleException("PLTSDictionary", ex);
            } // catch
            finally
            {
                if (pStepProgressor != null)
                {
                    pStepProgressor.Hide();
                } // if pStepProgressor
            } // finally
            return bCanceled;
        } // Apply

        /// <summary>
        /// Apply the dictionary to the given string.
        /// </summary>
        /// <param name="text">The text on which to apply the dictionary to.</param>
        /// <returns>The modified text</returns>
        [DispId(10)]
        public String ApplyToString(string text)
        {
            try
            {
                if ( m_pltsDictionary != null )
                {
                    InitializeApplyLists();
                    for (int i = 0; i < m_regularExpressions.Count; i++)
                        {
                            System.Text.RegularExpressions.Regex currentRegEx = (System.Text.RegularExpressions.Regex)m_regularExpressions[i];                            
                            text = currentRegEx.Replace(text, ((string)m_replacementText[i])); 
                        }//for            
                } // if dictionary
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionary", ex);
            } // catch
            finally
            {
            } // finally
            
            return text;
        } // ApplyToString

        private void InitializeApplyLists()
        {
            try
            {
                if (m_pltsDictionary != null)
                {
                    // Get all the keys in the dictionary.
                    ICollection keys = m_pltsDictionary.Keys;

                    // Instantiate the regular expression run time objects.
                    m_regularExpressions = new ArrayList();
                    m_replacementText = new ArrayList();
                    
                    // Walk the dictionary keys 
                    IPLTSDictionaryEntry entry;
                    System.Text.RegularExpressions.RegexOptions fullOptions = System.Text.RegularExpressions.RegexOptions.IgnoreCase;
                    string searchPattern;
                    foreach (string key in keys)
                    {
                        // Get the dictionary entry.
                        entry = GetEntry(key);
                        pltsRegularExpressionMatchType entryMatchType = entry.MatchType;
                        switch (entryMatchType)
                        {
                            case pltsRegularExpressionMatchType.pltsWildcardMatch:
                                {
                                    searchPattern = entry.SearchText;

                                    // Now create a valid regular expression.
                                    System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(searchPattern,fullOptions);

                                    // Add this regular expression to the end of the list so the replacement strings will be
                                    // in synch with the regular expressions.
                                    m_regularExpressions.Add(regEx);
                                    m_replacementText.Add(entry.ReplacementText);
                                } // c1
                                break;
                            case pltsRegularExpressionMatchType.pltsExactMatch:
                                {
                                    searchPattern = System.Text.RegularExpressions.Regex.Escape(entry.SearchText);
                                    System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(searchPattern);
                                    m_regularExpressions.Add(regEx);
                                    m_replacementText.Add(entry.ReplacementText);
                                }//c2
                                break;
                            case pltsRegularExpressionMatchType.pltsRegularExpresstion:
                                {
                                    // Add match start and end characters around the search text to
                                    // force it to match the whole word.
                                    searchPattern = "\\b" + entry.SearchText+"\\b";
                                    System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(searchPattern,fullOptions);
                                    m_regularExpressions.Add(regEx);
                                    m_replacementText.Add(entry.ReplacementText);                                    
                                }//c3
                                break;
                            case pltsRegularExpressionMatchType.pltsTextMatch:
                                {
                                    // Add match start and end characters around the search text to
                                    // force it to match the whole word.
                                    searchPattern = "\\b" + System.Text.RegularExpressions.Regex.Escape(entry.SearchText)+"\\b";
                                    System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(searchPattern);
                                    m_regularExpressions.Add(regEx);
                                    m_replacementText.Add(entry.ReplacementText);                                    
                                }//c4
                                break;
                        }//switch 
                    }// for
                } // if has dictionary 
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionary", ex);
            } // catch
            finally
            {
            } // finally
        } // InitializeApplyLists
    } // PLTSDictionary
} // namespace
