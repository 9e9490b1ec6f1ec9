using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ESRI.Production.Aviation.WelreTo.MultiFeatures
{
    /// <summary>
    /// Every public member passes exceptions to ExceptionHandler and returns a default value
    /// (false, null, -1 or 0) instead of throwing, so callers must check the result.
    /// </summary>
    [Guid("9E59C2EC-668D-4D08-AC18-C8FE17A0EFFC")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("FeatureCollection_NET.FeatureCollection")]
    [ComVisible(true)]
    public class FeatureCollection : IFeatureCollection, IFeatureChangesListener
    {
        //member variables
        private IMultiFeatureClassAdapter m_pMultiFeatureClassAdapter;
        private IFeature m_pMultiFeature;
        /// <summary>
        /// Add, Remove and the load scan keep the filled slots packed at positions 1 to m_lCount.
        /// </summary>
        private int m_lCount; //total number of features in this multi feature e.g. 6
        private ITraceDebugger m_pDebugger;
        /// <summary>
        /// Keyed by source feature OID. It is filled by Add, SetFeature and loading, and emptied
        /// entry by entry only in Remove.
        /// </summary>
        private Dictionary<int, IFeature> m_pFeatureCache;

        public FeatureCollection()
        {
            try
            {
                //constructor
                m_pDebugger = new TraceDebuggerClass();
                modUtilities.InitDebugger(m_pDebugger);
                m_pFeatureCache = new Dictionary<int, IFeature>();

                m_pDebugger.TurnOff();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
        ~FeatureCollection()
        {
            //destructor
            //nothing
        }

        public bool FeatureChanged(IFeature pFeature)
        {
            //Call whenever a feature, within the multifeature, is changed
            //Then, the multifeature cache should be updated
            try
            {
                m_pDebugger.PrintDebug(Resources.FCollFeatChanged);
                m_pDebugger.AddIndent();
                m_pDebugger.PrintDebug(string.Format(Resources.MulFeatOID, m_pMultiFeature.OID.ToString()));
                m_pDebugger.PrintDebug(string.Format(Resources.FeatOID, pFeature.OID.ToString()));
                // Updates the multifeature fields in memory only. Unlike SetFeature, it does not
                // stamp LastUpdate or store the record.
                var changed = CopyFeatureToPosition(GetFeaturePosition(pFeature), pFeature);
                m_pDebugger.PrintDebug(string.Format(Resources.FeatChanged, changed.ToString()));
                m_pDebugger.RemoveIndent();
                m_pDebugger.PrintDebug(Resources.FCollFeatChangedLeave);

                return changed;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return false;
        }

        public bool Add(IFeature pFeature, int lIndex = -1) //optional lIndex param
        {
            List<TempValue> pTemp = null; //feature information to copy
            try
            {
                m_pDebugger.PrintDebug(Resources.FCollAddEnter);
                m_pDebugger.AddIndent();
                m_pDebugger.PrintDebug(string.Format(Resources.MulFeatOID, m_pMultiFeature.OID.ToString()));
                m_pDebugger.PrintDebug(string.Format(Resources.FeatOID, pFeature.OID.ToString()));

                // Positions are 1-based and must stay packed. With 3 features, lIndex can be at
                // most 4, and a full record (count equal to capacity) accepts nothing.
                if (m_lCount == m_pMultiFeatureClassAdapter.MultiFeatureCapacity || lIndex > m_lCount + 1)
                {
                    return false; //maximum number of features reached
                }

                if (lIndex == -1) //add to the back
                {
                    lIndex = m_lCount + 1; //1 based position
                }

                //from the last to the current lIndex copy each from its position to n+1
                for (int x = m_lCount; x >= lIndex; x--)
                {
                    pTemp = GetTempForFeatureAtPosition(x);
                    CopyToPositionFromTemp(x + 1, pTemp);
                }

                //copy the feature to lIndex
                CopyFeatureToPosition(lIndex, pFeature);
                m_lCount++; //increment the count of actual features

                //cache
                if (!m_pFeatureCache.ContainsKey(pFeature.OID))
                {
                    m_pFeatureCache.Add(pFeature.OID, pFeature);
                }

                m_pDebugger.RemoveIndent();
                m_pDebugger.PrintDebug(Resources.FCollAddRemove);

                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return false;
        }

        public void Clear() //removes all the features from the multi feature
        {
            try
            {
                //go backwards to increase speed
                for (int x = Count; x >= 1; x--)
                {
                    Remove(x);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public int Count //get property, is read only
        {
            get { return m_lCount; }
        }

        public IFeature MultiFeature //get/set property
        {
            get { return m_pMultiFeature; }
            set
            {
                try
                {
                    //Get and Set are called when a multi feature is loaded and saved
                    m_pMultiFeature = value;

                    //dictionary to ensure there are no dups
                    Dictionary<int, string> oids;
                    int x;
                    string fieldName;
                    bool blnRemoved;
                    IFeatureClass pSourceclass = m_pMultiFeatureClassAdapter.SourceFeatureClass;

                    oids = new Dictionary<int, string>();
                    // MultiFeatureClassAdapter must be set before this property, since capacity,
                    // field names and the source class all come from it.
                    m_lCount = m_pMultiFeatureClassAdapter.MultiFeatureCapacity;
                    bool blnDup = false;

                    blnRemoved = false;
                    string sOIDField = pSourceclass.OIDFieldName;

                    //loop backwards, slightly quicker than forwards
                    for (x = m_pMultiFeatureClassAdapter.MultiFeatureCapacity; x > 0; x--)
                    {
                        //could be just the OBJECTID field
                        // or CLASSOBJECT1..n 
                        // or OBJECTID2..n
                        // or TEXTLBL[A..X], NP1..3, NT1..2 for multitext

                        fieldName = m_pMultiFeatureClassAdapter.MultiFields.GetFieldName(x, sOIDField);
                        var posField1 = m_pMultiFeature.Fields.FindField(fieldName);
                        if (!Utilities.GetValueIsNull(m_pMultiFeature.get_Value(posField1)))
                        {
                            if (Convert.ToInt32(m_pMultiFeature.get_Value(posField1)) != -9999 && Convert.ToInt32(m_pMultiFeature.get_Value(posField1)) != 0)
                            {
                                // Because the scan runs downwards, the first copy of an OID met is
                                // the one at the highest position. Any copy found lower down is
                                // removed, and the slots above it shift down by one.
                                if (oids.ContainsKey(Convert.ToInt32(m_pMultiFeature.get_Value(posField1))))
                                {
                                    //remove later occurences of the same OID
                                    m_pDebugger.PrintDebug(string.Format(Resources.RemFeatInMid, x.ToString()));
                                    Remove(x);
                                    blnRemoved = true;
                                }
                                else
                                {
                                    oids.Add(Convert.ToInt32(m_pMultiFeature.get_Value(posField1)), null);
                                    blnDup = true;
                                }
                            }
                        }

                        // A slot counts as empty when its OID field is null, 0 or -9999. blnDup
                        // turns true once any filled slot has been seen above this one, so an
                        // empty slot with a filled one above it is a gap in the middle and is
                        // closed by Remove. An empty slot with nothing filled above it is a
                        // trailing slot, so it is only cleared and the count drops by one.
                        if (Utilities.GetValueIsNull(m_pMultiFeature.get_Value(posField1)) || Convert.ToInt32(m_pMultiFeature.get_Value(posField1)) == -9999 || Convert.ToInt32(m_pMultiFeature.get_Value(posField1)) == 0)
                        {
                            if (GetFeature(x) == null) //feature doesn't exist in the GDB
                            {
                                if (blnDup) //shouldn't exist until there has been a duplicate!
                                {
                                    m_pDebugger.PrintDebug(string.Format(Resources.RemFeatInMid, x.ToString()));
                                    Remove(x);
                                    blnRemoved = true; //remove! - bug FC-SDCM_TS_Graphic FID=54781
                                }
                                else
                                {
                                    m_pDebugger.PrintDebug(string.Format(Resources.RemFeatInEnd, x.ToString()));
                                    //it shouldn't exist, so why is it valid?? 
                                    //so clear out valid values - is only two fields though...so applies to last field as well...
                                    blnRemoved = ClearFeatureAtPosition(x); //blnRemoved is true if the multi feature fields were fixed
                                    m_lCount--; //decrement the number of feature in this multi feature
                                }
                            }
                        }
                    }

                    // Store only runs when the scan changed a field, so loading a record that is
                    // already consistent writes nothing. LastUpdate is stamped just before the
                    // save.
                    if (blnRemoved) //update
                    {
                        //if changes were made update LastUpdate & save back to the actual database
                        var pDataset = (IDataset)m_pMultiFeature.Class;
                        m_pMultiFeature.set_Value(m_pMultiFeature.Fields.FindField("LastUpdate"), DateTime.Now);
                        var pMapEditSessionHelper = new EditSessionHelper(pDataset.Workspace as IWorkspaceEdit);
                        pMapEditSessionHelper.StartEditing(false);
                        m_pMultiFeature.Store();
                        pMapEditSessionHelper.StopEditing(true);
                    }


                    // Rebuilds the cache for positions 1 to count. Entries that are already cached
                    // are kept as they are.
                    x = 1; //update the object_cache just in case
                    while (x <= m_lCount)
                    {
                        var pFeature = GetFeature(x);
                        if (pFeature != null)
                        {
                            if (!m_pFeatureCache.ContainsKey(pFeature.OID))
                            {
                                m_pFeatureCache.Add(pFeature.OID, pFeature);
                            }
                        }
                        x++;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(m_pMultiFeature.OID.ToString());
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
            }
        }

        public IMultiFeatureClassAdapter MultiFeatureClassAdapter //get/set property
        {
            get { return m_pMultiFeatureClassAdapter; }
            set { m_pMultiFeatureClassAdapter = value; }
        }

        public IMultiFields MultiFields //get property
        {
            get
            {
                return m_pMultiFeatureClassAdapter.MultiFields;
            }
        }

        public Object get_Value(int lFeaturePos, string sFieldName)
        {
            IFeature pTempFeature = null;
            try
            {
                // for key fields like CLASSOBJECT1, TEXTLBLA1 etc.
                var key = m_pMultiFeatureClassAdapter.MultiFields.GetFieldName(lFeaturePos, sFieldName); //sFieldName is in the base format
                // FC Issue 670: if the key field is not there, then try to read it from the cache instead
                if (m_pMultiFeature.Fields.FindField(key) == -1)
                {
                    int featureOID = Convert.ToInt32(get_Value(lFeaturePos, m_pMultiFeatureClassAdapter.SourceFeatureClass.OIDFieldName));
                    if (m_pFeatureCache.ContainsKey(featureOID))
                    {
                        pTempFeature = m_pFeatureCache[featureOID];
                        return pTempFeature.get_Value(pTempFeature.Fields.FindField(sFieldName));
                    }
                }
                else
                {
                    return m_pMultiFeature.get_Value(m_pMultiFeature.Fields.FindField(key));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            //not sure what to return if the field/feature doesn't exist...
            return 0;
        }

        public void Delete() //deletes this multi feature and removes the pointer
        {
            try
            {
                // Deletes the stored row. The count and cache are not reset.
                m_pMultiFeature.Delete();
                m_pMultiFeature = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public IFeature GetFeature(int lFeaturePos)
        {
            IFeatureClass pSourceFeatureClass = null;
            IFeature pSourceFeature = null;
            try
            {
                //get the actual boundary feature
                pSourceFeatureClass = m_pMultiFeatureClassAdapter.SourceFeatureClass;
                pSourceFeature = null;
                //check if the actual feature exists, otherwise the OID field would be empty and/or equal null/-9999
                if (lFeaturePos > 0 && !Utilities.GetValueIsNull(get_Value(lFeaturePos, pSourceFeatureClass.OIDFieldName)))
                {
                    if (Convert.ToInt32(get_Value(lFeaturePos, pSourceFeatureClass.OIDFieldName)) != 0 && Convert.ToInt32(get_Value(lFeaturePos, pSourceFeatureClass.OIDFieldName)) != -9999)
                    {
                        // check the feature cache if the feature already exist
                        int featureOID = Convert.ToInt32(get_Value(lFeaturePos, pSourceFeatureClass.OIDFieldName));
                        if (m_pFeatureCache.ContainsKey(featureOID))
                        {
                            pSourceFeature = m_pFeatureCache[featureOID];
                        }
                        else
                        {
                            pSourceFeature = pSourceFeatureClass.GetFeature(featureOID);
                        }
                        return pSourceFeature;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return null;
        }


        public void Remove(int lFeaturePosition) //removes a feature from the collection
        {
            List<TempValue> pTemp = null; //information to copy to the featurePosition
            try
            {
                //change everything at nFeaturePosition onwards to the thing after it
                //e.g. 1,2,3,4,5,6 -> 2,3,4,5,6,6 -> 3,3,4,5,6,6 -> 4,3,4,5,6,6 -> 5,3,4,5,6,6 -> 6,3,4,5,6,6

                bool blnNullVal;
                int lOID = -1;
                // Positions beyond the count are ignored. Nothing is stored here, so the caller
                // must save the record.
                if (lFeaturePosition <= m_lCount)
                {
                    blnNullVal = Utilities.GetValueIsNull(get_Value(lFeaturePosition, m_pMultiFeatureClassAdapter.SourceFeatureClass.OIDFieldName));
                    if (!blnNullVal)
                    {
                        lOID = Convert.ToInt32(get_Value(lFeaturePosition, m_pMultiFeatureClassAdapter.SourceFeatureClass.OIDFieldName));
                    }

                    ClearFeatureAtPosition(lFeaturePosition);
                    if (!blnNullVal)
                    {
                        if (m_pFeatureCache.ContainsKey(lOID))
                        {
                            m_pFeatureCache.Remove(lOID);
                        }
                    }

                    // With 4 features, removing position 2 clears slot 2, copies 3 into 2 and 4
                    // into 3, then clears slot 4, leaving a count of 3. The cache entry for the
                    // removed OID is dropped first, while its OID can still be read.
                    for (int x = lFeaturePosition + 1; x <= m_lCount; x++)
                    {
                        pTemp = GetTempForFeatureAtPosition(x);
                        CopyToPositionFromTemp(x - 1, pTemp);
                    }

                    //remove the last bit of info
                    ClearFeatureAtPosition(m_lCount);
                    m_lCount--;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public int GetFeaturePosition(IFeature pFeature)
        {
            try
            {
                // Searches every slot up to capacity, not just up to the count, and returns the
                // first match. It returns -1 when the OID is not present.
                for (int x = 1; x <= m_pMultiFeatureClassAdapter.MultiFeatureCapacity; x++)
                {
                    var fieldName = m_pMultiFeatureClassAdapter.MultiFields.GetFieldName(x, m_pMultiFeatureClassAdapter.SourceFeatureClass.OIDFieldName);
                    if (Convert.ToInt32(m_pMultiFeature.get_Value(m_pMultiFeature.Fields.FindField(fieldName))) == pFeature.OID)
                    {
                        return x;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return -1;
        }

        public void Move(int lFromIndex, int lToIndex)
        {
            List<TempValue> pTemp = null; //tempValue to move?
            try
            {
                //move the feature from one position to another
                //fills the gap

                if (lFromIndex <= m_lCount && lToIndex <= m_lCount && lFromIndex != lToIndex)
                {
                    //get the feature information that is going to be overwritten
                    pTemp = GetTempForFeatureAtPosition(lFromIndex);

                    //copy the non changed feature in the intermediate positions
                    if (lFromIndex > lToIndex)
                    {
                        //e.g. fromIndex = 5, toIndex = 2
                        //back to front
                        for (int x = lFromIndex - 1; x >= lToIndex; x--)
                        {
                            var pTemp1 = GetTempForFeatureAtPosition(x);
                            CopyToPositionFromTemp(x + 1, pTemp1);
                        }
                    }
                    else if (lToIndex > lFromIndex)
                    {
                        //e.g. fromIndex = 2, toIndex = 5
                        //front to back
                        for (int x = lFromIndex + 1; x <= lToIndex; x++)
                        {
                            var pTemp1 = GetTempForFeatureAtPosition(x);
                            CopyToPositionFromTemp(x - 1, pTemp1);
                        }
                    }
                    //copy from the current position to the toIndex
                    CopyToPositionFromTemp(lToIndex, pTemp);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public void SetFeature(int lFeaturePos, IFeature pFeature) //changes IFeature - can be used to update boundaries
        {
            try
            {
                m_pDebugger.PrintDebug(Resources.FCollSetEnter);
                m_pDebugger.AddIndent();
                m_pDebugger.PrintDebug(string.Format(Resources.MulFeatOID, m_pMultiFeature.OID.ToString()));
                m_pDebugger.PrintDebug(string.Format(Resources.FeatOID, pFeature.OID.ToString()));

                // update one feature contained inside the multifeature
                if (CopyFeatureToPosition(lFeaturePos, pFeature))
                {
                    //if changes were made update LastUpdate & save back to the actual database
                    m_pMultiFeature.set_Value(m_pMultiFeature.Fields.FindField("LastUpdate"), DateTime.Now);
                    var pMapEditSessionHelper = new EditSessionHelper(m_pMultiFeature.Class as IFeatureClass);
                    pMapEditSessionHelper.StartEditing(false);
                    m_pMultiFeature.Store();
                    pMapEditSessionHelper.StopEditing(true);

                    //update the cache
                    if (!m_pFeatureCache.ContainsKey(pFeature.OID))
                    {
                        m_pFeatureCache.Add(pFeature.OID, pFeature);
                    }
                }

                m_pDebugger.RemoveIndent();
                m_pDebugger.PrintDebug(Resources.FCollSetLeave);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public void Swap(int lFeaturePos1, int lFeaturePos2)
        {
            List<TempValue> pInfoPos1 = null;
            List<TempValue> pInfoPos2 = null;
            try
            {
                // Both slots are read before either is written, so neither side is lost.
                pInfoPos1 = GetTempForFeatureAtPosition(lFeaturePos1);
                pInfoPos2 = GetTempForFeatureAtPosition(lFeaturePos2);

                //copy info, but don't call copy feature, do it manually, so that it doesn't save back
                CopyToPositionFromTemp(lFeaturePos1, pInfoPos2);
                CopyToPositionFromTemp(lFeaturePos2, pInfoPos1);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public bool CopyFeatureToPosition(int lFeaturePosition, IFeature pFeature) //copies a feature to required position
        {
            bool changed = false;
            try
            {
                m_pDebugger.PrintDebug(Resources.CopyFeatToPosEnter);
                m_pDebugger.AddIndent();

                changed = CopyToPositionFromTemp(lFeaturePosition, GetTempForFeature(pFeature));

                m_pDebugger.PrintDebug(string.Format(Resources.CopyFeatToPos, changed.ToString()));
                m_pDebugger.RemoveIndent();
                m_pDebugger.PrintDebug(Resources.CopyFeatToPosLeave);
                return changed;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return changed;
        }

        public List<TempValue> GetTempForFeatureAtPosition(int lFeaturePosition) //collect all the values of the actual feature in this multifeature
        {
            List<TempValue> pTemp = new List<TempValue>(); //stores the TempValues, and is returned
            IFeatureClass pBoundaryClass = null; //get the fields from here
            TempValue pTempVal = null;
            try
            {
                //colelcts all the values of the actual feature in this multifeature
                pBoundaryClass = m_pMultiFeatureClassAdapter.SourceFeatureClass;

                for (int x = 0; x <= pBoundaryClass.Fields.FieldCount - 1; x++)
                {
                    var keyField = m_pMultiFeatureClassAdapter.MultiFields.GetFieldName(lFeaturePosition, pBoundaryClass.Fields.get_Field(x).Name); //name in multipart feature class

                    //some fields do not appear in all multifeatures e.g. TXT fields in Isogonic Multipurpose
                    if (m_pMultiFeature.Fields.FindField(keyField) > -1)
                    {
                        pTempVal = new TempValue(pBoundaryClass.Fields.get_Field(x).Name, m_pMultiFeature.get_Value(m_pMultiFeature.Fields.FindField(keyField)));
                        pTemp.Add(pTempVal);
                    }
                }
                return pTemp;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return null;
        }

        public List<TempValue> GetTempForFeature(IFeature pFeature) //collects all the values of the feature
        {
            List<TempValue> pTemp = new List<TempValue>();
            int xBoundaryField;
            TempValue pTempVal = null;
            try
            {
                //collects all the values of the feature
                for (xBoundaryField = 0; xBoundaryField <= pFeature.Fields.FieldCount - 1; xBoundaryField++)
                {
                    //Ignore the FeatureGUID as Oracle can't store it in a multifeature
                    //Ignore the Shape field, as its required=true, and therefore will never be empty
                    if (pFeature.Fields.get_Field(xBoundaryField).Type != esriFieldType.esriFieldTypeGlobalID && pFeature.Fields.get_Field(xBoundaryField).Type != esriFieldType.esriFieldTypeGeometry)
                    {
                        pTempVal = new TempValue(pFeature.Fields.get_Field(xBoundaryField).Name, pFeature.get_Value(xBoundaryField));
                        pTemp.Add(pTempVal);
                    }
                }
                return pTemp;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// Writes values held under base field names into the fields for the given position. It
        /// changes the record in memory only and never calls Store.
        /// </summary>
        public bool CopyToPositionFromTemp(int lFeaturePosition, List<TempValue> pTempFeature) //for undo
        {
            TempValue pTempValue = null; //this value...for the existing feature
            bool changed = false;
            try
            {
                m_pDebugger.PrintDebug(Resources.CopyToPosFrmTempEnter);
                m_pDebugger.AddIndent();
                for (int x = 0; x < pTempFeature.Count(); x++) //for each of the temp values stored
                {
                    pTempValue = pTempFeature[x];

                    // this field matches the temp value
                    var fieldName = m_pMultiFeatureClassAdapter.MultiFields.GetFieldName(lFeaturePosition, pTempValue.FieldName);
                    var posField2 = m_pMultiFeature.Fields.FindField(fieldName);
                    // Base fields with no counterpart at this position in the multifeature are
                    // skipped.
                    if (posField2 > -1) //if it belongs in this multifeature
                    {
                        // ToString comparison catches value changes, and the two null checks catch
                        // a switch between null and a value whose text matches. Only fields that
                        // differ are written, so the result is true only if something changed.
                        if (m_pMultiFeature.get_Value(posField2).ToString() != pTempValue.FieldValue.ToString() ||
                            (Utilities.GetValueIsNull(m_pMultiFeature.get_Value(posField2)) && !Utilities.GetValueIsNull(pTempValue.FieldValue)) ||
                             (!Utilities.GetValueIsNull(m_pMultiFeature.get_Value(posField2)) && Utilities.GetValueIsNull(pTempValue.FieldValue)))
                        {
                            m_pDebugger.PrintDebug(string.Format(Resources.NameChangedToTemp, m_pMultiFeature.Fields.get_Field(posField2).Name, lFeaturePosition.ToString(), pTempValue.FieldValue.ToString()));
                            changed = true;
                            m_pMultiFeature.set_Value(m_pMultiFeature.Fields.FindField(fieldName), pTempValue.FieldValue);
                        }
                    }
                }
                m_pDebugger.PrintDebug(string.Format(Resources.CopyToPosFrmTemp, changed.ToString()));
                m_pDebugger.RemoveIndent();
                m_pDebugger.PrintDebug(Resources.CopyToPosFrmTempLeave);
                return changed;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return changed;
        }

        public bool ClearFeatureAtPosition(int lFeaturePosition) //removes the feature and parts at the given position
        {
            IFields pFields = null; //reference to fields of multipart
            bool empty = false;
            try
            {
                //does not save back to database

                pFields = m_pMultiFeatureClassAdapter.SourceFeatureClass.Fields; //all fields are the same across the feature classes
                for (int x = 0; x <= pFields.FieldCount - 1; x++)
                {
                    var fieldName = m_pMultiFeatureClassAdapter.MultiFields.GetFieldName(lFeaturePosition, pFields.get_Field(x).Name);
                    int posField1 = m_pMultiFeature.Fields.FindField(fieldName);
                    if (posField1 > -1)
                    {
                        // Strings are reset to "UNK", while small integer, integer and single
                        // fields are reset to -9999. Other field types keep their values. The
                        // result is true only when at least one field actually had to change.
                        if (m_pMultiFeature.Fields.get_Field(posField1).Type == esriFieldType.esriFieldTypeString)
                        {
                            if (Utilities.GetValueIsNull(m_pMultiFeature.get_Value(posField1)) || m_pMultiFeature.get_Value(posField1).ToString() != "UNK")
                            {
                                m_pMultiFeature.set_Value(posField1, "UNK");
                                empty = true;
                            }
                        }
                        else if (m_pMultiFeature.Fields.get_Field(posField1).Type == esriFieldType.esriFieldTypeSmallInteger ||
                                 m_pMultiFeature.Fields.get_Field(posField1).Type == esriFieldType.esriFieldTypeInteger ||
                                 m_pMultiFeature.Fields.get_Field(posField1).Type == esriFieldType.esriFieldTypeSingle)
                        {
                            if (Utilities.GetValueIsNull(m_pMultiFeature.get_Value(posField1)) || Convert.ToInt32(m_pMultiFeature.get_Value(posField1)) != -9999)
                            {
                                m_pMultiFeature.set_Value(posField1, -9999);
                                empty = true;
                            }
                        }
                    }
                }

                return empty;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return false;
        }
    }
}
