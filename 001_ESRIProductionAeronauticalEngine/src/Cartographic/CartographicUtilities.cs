/*
 * Links cartographic features to their master features by building two lookup caches: carto
 * features keyed by OID, and master features keyed by the text of one or more key fields. A
 * key-field or selection-set overload turns its input into a feature cursor. BuildQueryString
 * reads that cursor once, fills the carto cache and splits the distinct key values into batched
 * where clauses that select rows with MAPID = 'MASTER'. BuildCache runs each clause against the
 * carto features' own feature class and adds the matches to the master cache, while an optional
 * ITrackCancel reports progress and can stop the batches. GetAISMasterFeature and
 * AreCartoFeaturesIdenticalToMasters resolve one carto feature's master and compare shapes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.esriSystem;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Cartographic
{
  /// <summary>
  /// Utility class for cartographic operations
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  internal class CartographicUtilities
  {
    /// <summary>
    /// Default cap on how many carto features feed one query batch. The cap counts features read
    /// from the cursor, not distinct key values, so a batch can hold fewer values than this.
    /// </summary>
    private const int c_iMaxQueryKeyValues = 75;

    /// <summary>
    /// All members are static, so the private constructor keeps the class from being instantiated.
    /// </summary>
    private CartographicUtilities() { }

    /// <summary>
    /// Creates the master cache
    /// </summary>
    /// <param name="strKeyField">The key field for the cache (must be string)</param>
    /// <param name="ipCartoSelectionSet">The carto selection set</param>
    /// <param name="ipTrackCancel">The track cancel</param>
    /// <param name="oCartoFeatures">The carto feature cache</param>
    /// <param name="oMasterFeatures">The master feature cache</param>
    /// <returns></returns>
    public static bool CreateMasterCache(string strKeyField, ISelectionSet ipCartoSelectionSet, ITrackCancel ipTrackCancel,
      out Dictionary<int, IFeature> oCartoFeatures, out Dictionary<string, IFeature> oMasterFeatures)
    {
      // Uses the default batch size of c_iMaxQueryKeyValues; the overload called here turns the
      // selection set into a cursor and releases it.
      return CartographicUtilities.CreateMasterCache(strKeyField, ipCartoSelectionSet, ipTrackCancel, out oCartoFeatures, out oMasterFeatures, c_iMaxQueryKeyValues);
    }

    /// <summary>
    /// Creates the master cache
    /// </summary>
    /// <param name="strKeyField">The key field for the cache (must be string)</param>
    /// <param name="ipCartoCursor">The carto cursor</param>
    /// <param name="ipTrackCancel">The track cancel</param>
    /// <param name="oCartoFeatures">The carto feature cache</param>
    /// <param name="oMasterFeatures">The master feature cache</param>
    /// <returns>True if the process was not cancelled</returns>
    public static bool CreateMasterCache(string strKeyField, IFeatureCursor ipCartoCursor, ITrackCancel ipTrackCancel,
      out Dictionary<int, IFeature> oCartoFeatures, out Dictionary<string, IFeature> oMasterFeatures)
    {
      return CartographicUtilities.CreateMasterCache(strKeyField, ipCartoCursor, ipTrackCancel, out oCartoFeatures, out oMasterFeatures, c_iMaxQueryKeyValues);
    }

    /// <summary>
    /// Creates the master cache
    /// </summary>
    /// <param name="oKeyFieldCollection">The key field collection for the cache</param>
    /// <param name="ipCartoSelectionSet">The carto selection set</param>
    /// <param name="ipTrackCancel">The track cancel</param>
    /// <param name="oCartoFeatures">The carto feature cache</param>
    /// <param name="oMasterFeatures">The master feature cache</param>
    /// <returns>True if the process was not cancelled</returns>
    public static bool CreateMasterCache(StringCollection oKeyFieldCollection, ISelectionSet ipCartoSelectionSet, ITrackCancel ipTrackCancel,
      out Dictionary<int, IFeature> oCartoFeatures, out Dictionary<string, IFeature> oMasterFeatures)
    {
      return CartographicUtilities.CreateMasterCache(oKeyFieldCollection, ipCartoSelectionSet, ipTrackCancel, out oCartoFeatures, out oMasterFeatures, c_iMaxQueryKeyValues);
    }

    /// <summary>
    /// Creates the master cache
    /// </summary>
    /// <param name="oKeyFieldCollection">The key field collection for the cache</param>
    /// <param name="ipCartoCursor">The carto feature cursor</param>
    /// <param name="ipTrackCancel">The track cancel</param>
    /// <param name="oCartoFeatures">The carto feature cache</param>
    /// <param name="oMasterFeatures">The master feature cache</param>
    /// <returns>True if the process was not cancelled</returns>
    public static bool CreateMasterCache(StringCollection oKeyFieldCollection, IFeatureCursor ipCartoCursor, ITrackCancel ipTrackCancel,
      out Dictionary<int, IFeature> oCartoFeatures, out Dictionary<string, IFeature> oMasterFeatures)
    {
      return CartographicUtilities.CreateMasterCache(oKeyFieldCollection, ipCartoCursor, ipTrackCancel, out oCartoFeatures, out oMasterFeatures, c_iMaxQueryKeyValues);
    }

    /// <summary>
    /// Creates the master cache
    /// </summary>
    /// <param name="strKeyField">The key field for the cache (must be string)</param>
    /// <param name="ipCartoSelectionSet">The carto selection set</param>
    /// <param name="ipTrackCancel">The track cancel</param>
    /// <param name="oCartoFeatures">The carto feature cache</param>
    /// <param name="oMasterFeatures">The master feature cache</param>
    /// <param name="iMaxQueryKeyValues">The max number of key values in a query</param>
    /// <returns>True if the process was not cancelled</returns>
    public static bool CreateMasterCache(string strKeyField, ISelectionSet ipCartoSelectionSet, ITrackCancel ipTrackCancel,
      out Dictionary<int, IFeature> oCartoFeatures, out Dictionary<string, IFeature> oMasterFeatures, int iMaxQueryKeyValues)
    {
      IFeatureCursor ipCartoCursor = null;
      try
      {
        // Any failure here leaves the cursor null, and the cursor overload is still called with
        // it.
        ipCartoCursor = CartographicUtilities.GetFeatureCursorFromSelectionSet(ipCartoSelectionSet);
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(CartographicUtilities).GetType().Namespace, ex);
      }

      // The cursor is read to its end inside this call, so it is released only after the caches
      // are built.
      bool bReturn = CartographicUtilities.CreateMasterCache(strKeyField, ipCartoCursor, ipTrackCancel, out oCartoFeatures, out oMasterFeatures, iMaxQueryKeyValues);
      // The released cursor is not reached through the returned dictionaries, which hold the
      // feature objects it produced.
      if (ipCartoCursor != null)
        Marshal.FinalReleaseComObject(ipCartoCursor);
      return bReturn;
    }

    /// <summary>
    /// Creates the master cache
    /// </summary>
    /// <param name="strKeyField">The key field for the cache (must be string)</param>
    /// <param name="ipCartoCursor">The carto feature cursor</param>
    /// <param name="ipTrackCancel">The track cancel</param>
    /// <param name="oCartoFeatures">The carto feature cache</param>
    /// <param name="oMasterFeatures">The master feature cache</param>
    /// <param name="iMaxQueryKeyValues">The max number of key values in a query</param>
    /// <returns>True if the process was not cancelled</returns>
    public static bool CreateMasterCache(string strKeyField, IFeatureCursor ipCartoCursor, ITrackCancel ipTrackCancel,
      out Dictionary<int, IFeature> oCartoFeatures, out Dictionary<string, IFeature> oMasterFeatures, int iMaxQueryKeyValues)
    {
      StringCollection cKeyFieldCollection = null;
      StringCollection ipQueryCollection = null;
      IFeatureClass ipFeatureClass = null;
      oCartoFeatures = null;
      IStepProgressor stepProgressor = null;

      oMasterFeatures = null;
      bool bRunning = true;
      try
      {
        // Reads the whole cursor. It fills oCartoFeatures and returns the feature class of the
        // first carto feature, which is also searched for the masters.
        ipQueryCollection = CartographicUtilities.BuildQueryString(strKeyField, ipCartoCursor, iMaxQueryKeyValues, out oCartoFeatures, out ipFeatureClass);

        // Wraps the single key field in a collection so the shared BuildCache can be used. With
        // one field, the master cache key is that field's value alone, which matches the values
        // BuildQueryString put in its queries.
        cKeyFieldCollection = new StringCollection();
        cKeyFieldCollection.Add(strKeyField);

        // No queries means an empty cursor or a missing key field; oMasterFeatures then stays null
        // and the method returns true.
        if (ipQueryCollection != null && 0 < ipQueryCollection.Count)
        {
          if (ipTrackCancel != null && ipTrackCancel.Progressor != null)
          {
            stepProgressor = ipTrackCancel.Progressor as IStepProgressor;
            if (stepProgressor != null)
            {
              stepProgressor.MinRange = 0;
              // One step per query batch. For example, 160 carto features with a cap of 75 give
              // batches closing after features 75 and 150 plus a final one of 10, so MaxRange is
              // 3.
              stepProgressor.MaxRange = ipQueryCollection.Count;
              stepProgressor.Message = AeronauticalEngine.LinkingMastersCartos;
              stepProgressor.StepValue = 1;
              stepProgressor.Show();
            }
            // Clears any earlier cancel state so that Continue below reflects only this run.
            ipTrackCancel.Reset();
          }

          // After a cancel the loop still walks the remaining query strings but skips them through
          // bRunning.
          foreach (string strQueryString in ipQueryCollection)
          {
            if (bRunning)
            {
              // oMasterFeatures is passed by ref because BuildCache creates the dictionary on its
              // first call, and later batches add to the same instance.
              CartographicUtilities.BuildCache(cKeyFieldCollection, strQueryString, ipFeatureClass, ipTrackCancel, ref oMasterFeatures);
              // Continue is checked after each batch, so a cancel takes effect between queries,
              // never in the middle of one.
              if (ipTrackCancel != null && !ipTrackCancel.Continue())
              {
                bRunning = false;
                ipTrackCancel.Cancel();
              }
            }
          }
        }
      }

      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(CartographicUtilities).GetType().Namespace, ex);
      }
      // Returns false only when the user cancelled. An exception is passed to ExceptionHandler and
      // the method still returns the current flag, so true does not prove every batch ran.
      return bRunning;
    }

    /// <summary>
    /// Creates the master cache
    /// </summary>
    /// <param name="oKeyFieldCollection">The key field collection for the cache</param>
    /// <param name="ipCartoSelectionSet">The carto selection set</param>
    /// <param name="ipTrackCancel">The track cancel</param>
    /// <param name="oCartoFeatures">The carto feature cache</param>
    /// <param name="oMasterFeatures">The master feature cache</param>
    /// <param name="iMaxQueryKeyValues">The max number of key values in a query</param>
    /// <returns>True if the process was not cancelled</returns>
    public static bool CreateMasterCache(StringCollection oKeyFieldCollection, ISelectionSet ipCartoSelectionSet, ITrackCancel ipTrackCancel,
      out Dictionary<int, IFeature> oCartoFeatures, out Dictionary<string, IFeature> oMasterFeatures, int iMaxQueryKeyValues)
    {
      IFeatureCursor ipCartoCursor = null;
      try
      {
        ipCartoCursor = CartographicUtilities.GetFeatureCursorFromSelectionSet(ipCartoSelectionSet);
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(CartographicUtilities).GetType().Namespace, ex);
      }

      // Same as the single-field selection-set overload: cursor failures go to the handler, and a
      // null cursor is passed on.
      bool bReturn = CartographicUtilities.CreateMasterCache(oKeyFieldCollection, ipCartoCursor, ipTrackCancel, out oCartoFeatures, out oMasterFeatures, iMaxQueryKeyValues);
      if (ipCartoCursor != null)
        Marshal.FinalReleaseComObject(ipCartoCursor);
      return bReturn;
    }

    /// <summary>
    /// Creates the master cache
    /// </summary>
    /// <param name="oKeyFieldCollection">The key field collection for the cache</param>
    /// <param name="ipCartoCursor">The carto feature cursor</param>
    /// <param name="ipTrackCancel">The track cancel</param>
    /// <param name="oCartoFeatures">The carto feature cache</param>
    /// <param name="oMasterFeatures">The master feature cache</param>
    /// <param name="iMaxQueryKeyValues">The max number of key values in a query</param>
    /// <returns>True if the process was not cancelled</returns>
    public static bool CreateMasterCache(StringCollection oKeyFieldCollection, IFeatureCursor ipCartoCursor, ITrackCancel ipTrackCancel,
      out Dictionary<int, IFeature> oCartoFeatures, out Dictionary<string, IFeature> oMasterFeatures, int iMaxQueryKeyValues)
    {
      StringCollection ipQueryCollection = null;
      IFeatureClass ipFeatureClass = null;
      
      oCartoFeatures = null;
      IStepProgressor stepProgressor = null;

      oMasterFeatures = null;
      bool bRunning = true;
      try
      {
        // Returns null when the key field collection is empty, and an empty collection when a key
        // field is missing or the cursor has no features.
        ipQueryCollection = CartographicUtilities.BuildQueryString(oKeyFieldCollection, ipCartoCursor, iMaxQueryKeyValues, out oCartoFeatures, out ipFeatureClass);

        // The null test covers the empty key-field case, which otherwise would throw on Count.
        if (ipQueryCollection != null && 0 < ipQueryCollection.Count)
        {
          if (ipTrackCancel != null && ipTrackCancel.Progressor != null)
          {
            stepProgressor = ipTrackCancel.Progressor as IStepProgressor;
            if (stepProgressor != null)
            {
              stepProgressor.MinRange = 0;
              stepProgressor.MaxRange = ipQueryCollection.Count;
              stepProgressor.Message = AeronauticalEngine.LinkingMastersCartos;
              stepProgressor.StepValue = 1;
              stepProgressor.Show();
            }
            ipTrackCancel.Reset();
          }

          foreach (string strQueryString in ipQueryCollection)
          {
            if (bRunning)
            {
              // With several key fields, each master is keyed by its field values joined with '.',
              // the same composite text BuildQueryString used to remove duplicates.
              CartographicUtilities.BuildCache(oKeyFieldCollection, strQueryString, ipFeatureClass, ipTrackCancel, ref oMasterFeatures);
              if (ipTrackCancel != null && !ipTrackCancel.Continue())
              {
                bRunning = false;
                ipTrackCancel.Cancel();
              }
            }
          }
        }
      }

      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(CartographicUtilities).GetType().Namespace, ex);
      }
      finally
      {
        // Hides the progressor whether the batches finished, were cancelled or threw.
        if (stepProgressor != null)
        {
          stepProgressor.Hide();
        }
      }
      // False means cancelled. Errors are handled above and do not change the result.
      return bRunning;
    }

    /// <summary>
    /// Determines whether the carto features are identical to their masters
    /// </summary>
    /// <param name="ipCartoFeatureCursor">The carto feature cursor.</param>
    /// <returns><c>true</c> if all carto features are identical to their masters, <c>false</c> if not</returns>
    public static bool AreCartoFeaturesIdenticalToMasters(ESRI.ArcGIS.Geodatabase.IFeatureCursor ipCartoFeatureCursor)
    {
      // Starts true so that a null or empty cursor counts as identical.
      bool bReturn = true;
      try
      {
        if (ipCartoFeatureCursor != null)
        {
          IFeature ipCartoFeature = null;
          // Stops at the first carto feature that has no master or whose shape differs, leaving
          // bReturn false.
          while ((ipCartoFeature = ipCartoFeatureCursor.NextFeature()) != null)
          {
            // How the master is found depends on the product type; see GetAISMasterFeature.
            IFeature ipMasterFeature = CartographicUtilities.GetAISMasterFeature(ipCartoFeature);
            bReturn = (ipMasterFeature != null);
            if (bReturn)
            {
              // IRelationalOperator.Equals compares the two geometries spatially rather than by
              // reference. Shape copies are compared, so neither feature's geometry is changed.
              IRelationalOperator ipRelationalOperator = ipCartoFeature.ShapeCopy as IRelationalOperator;
              bReturn = ipRelationalOperator.Equals(ipMasterFeature.ShapeCopy);
              if (!bReturn)
              {
                break;
              }
            }
            else
            {
              break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(CartographicUtilities).Namespace, ex);
      }
      // If an exception is handled, the value reached before it is returned.
      return bReturn;
    }

    #region Private Methods

    /// <summary>
    /// Turns a selection set into a feature cursor over all its selected rows; returns null for a
    /// null set or on error.
    /// </summary>
    private static IFeatureCursor GetFeatureCursorFromSelectionSet(ISelectionSet ipSelectionSet)
    {
      IFeatureCursor ipReturnCursor = null;
      try
      {
        if (ipSelectionSet != null)
        {
          ICursor ipCursor = null;
          // A null filter returns every selected row. Recycling is false so each row is a separate
          // feature object, which the caller stores in the carto cache.
          ipSelectionSet.Search(null, false, out ipCursor);
          if (ipCursor != null)
            ipReturnCursor = (IFeatureCursor)ipCursor;
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(CartographicUtilities).GetType().Namespace, ex);
      }
      return ipReturnCursor;
    }

    /// <summary>
    /// Single-key-field version. It caches every carto feature by OID and builds where clauses of
    /// the form "MAPID = 'MASTER' and KEY in ('a','b')". The key field's value is cast straight to
    /// string.
    /// </summary>
    private static StringCollection BuildQueryString(string strKeyField, IFeatureCursor ipCartoCursor, int iMaxQueryKeyValues, out Dictionary<int, IFeature> oCartoFeatures, out IFeatureClass ipFeatureClass)
    {
      string strQueryString = null;
      oCartoFeatures = new Dictionary<int,IFeature>();
      ipFeatureClass = null;
      StringCollection cQueryCollection = new StringCollection();
      try
      {
        bool bReturn = false;
        // A key field that the cursor lacks sets the flag, so no queries are built and an empty
        // collection is returned.
        int iKeyField = ipCartoCursor.FindField(strKeyField);
        if (iKeyField < 0)
          bReturn = true;

        if (!bReturn)
        {
          if (ipCartoCursor != null)
          {
            IFeature ipFeature = ipCartoCursor.NextFeature();
            if (ipFeature != null)
            {
              ipFeatureClass = ipFeature.Class as IFeatureClass;
              // Shared across all batches, so each distinct key value goes into exactly one query,
              // even when the duplicate features fall into different batches.
              StringCache oProcessedKeyFields = new StringCache();

              string strKeyFieldValue;
              string strQueryPart = null;
              int iCount = 0;
              while (ipFeature != null)
              {
                // Keyed by OID, so each carto feature is held once and can later be matched to a
                // master through its key value.
                oCartoFeatures[ipFeature.OID] = ipFeature;
                strKeyFieldValue = (string)ipFeature.get_Value(iKeyField);
                if (!oProcessedKeyFields.Contains(strKeyFieldValue))
                {
                  if (strQueryPart != null)
                    strQueryPart += ",";

                  // Quotes are doubled by EscapeQueryValue so that a value containing an
                  // apostrophe stays one literal.
                  strQueryPart += "'" + EscapeQueryValue(strKeyFieldValue) + "'";
                  oProcessedKeyFields.Add(strKeyFieldValue);
                }

                ipFeature = ipCartoCursor.NextFeature();

                // The count rises for every feature, duplicates included, so a batch closes after
                // exactly iMaxQueryKeyValues features.
                if (++iCount == iMaxQueryKeyValues)
                {
                  iCount = 0;
                  // The MAPID filter picks master rows out of the same feature class that holds
                  // the carto features.
                  strQueryString = "MAPID = 'MASTER' and " + strKeyField + " in (" + strQueryPart + ")";
                  cQueryCollection.Add(strQueryString);
                  strQueryPart = null;
                }
              }

              // Adds the last partial batch. If the feature count is an exact multiple of the cap,
              // strQueryPart is already null and nothing more is added.
              if (strQueryPart != null)
              {
                strQueryString = "MAPID = 'MASTER' and " + strKeyField + " in (" + strQueryPart + ")";
                cQueryCollection.Add(strQueryString);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(CartographicUtilities).GetType().Namespace, ex);
      }

      return cQueryCollection;
    }

    /// <summary>
    /// Multi-field version: each distinct combination of key values becomes a parenthesised group
    /// of equality tests joined with "or".
    /// </summary>
    private static StringCollection BuildQueryString(StringCollection oKeyFieldCollection, IFeatureCursor ipCartoCursor, int iMaxQueryKeyValues, out Dictionary<int, IFeature> oCartoFeatures, out IFeatureClass ipFeatureClass)
    {
      string strQueryString = null;
      oCartoFeatures = new Dictionary<int, IFeature>();
      ipFeatureClass = null;
      StringCollection cQueryCollection = new StringCollection();
      try
      {
        bool bReturn = false;
        
        // An empty key list returns null instead of an empty collection; callers test for both.
        if(oKeyFieldCollection.Count == 0)
          return null;

        // Every key field is checked, and a single missing one stops the whole build.
        foreach (string strKeyField in oKeyFieldCollection)
        {
          int iKeyField = ipCartoCursor.FindField(strKeyField);
          if (iKeyField < 0)
            bReturn = true;
        }

        if (!bReturn)
        {
          if (ipCartoCursor != null)
          {
            IFeature ipFeature = ipCartoCursor.NextFeature();
            if (ipFeature != null)
            {
              ipFeatureClass = ipFeature.Class as IFeatureClass;
              // Field indexes are looked up once, before the loop, instead of once per feature.
              Dictionary<string, int> oKeyFields = new Dictionary<string, int>();
              foreach (string field in oKeyFieldCollection)
                oKeyFields[field] = ipCartoCursor.FindField(field);

              StringCache oProcessedKeyFields = new StringCache();

              string strKeyFieldValue = null;

              string strQueryPart = null;
              int iCount = 0;
              while (ipFeature != null)
              {
                oCartoFeatures[ipFeature.OID] = ipFeature;
                string strOne = null;
                string strTwo = null;
                // Builds two strings for each feature in key-field order: strOne is the SQL
                // condition and strTwo is the dot-joined key used to remove duplicates.
                foreach (string key in oKeyFieldCollection)
                {
                  string strSeperator = "";
                  // Integer values come back unquoted and string values come with a single-quote
                  // separator; any other field type gives an empty string and no quotes.
                  strKeyFieldValue = GetKeyFieldValueAsString(ipFeature, oKeyFields[key], out strSeperator);

                  if (strOne != null)
                    strOne += " and ";
                  // Example: key fields A (integer, 5) and B (string, "X") give strOne "A = 5 and
                  // B = 'X'".
                  strOne += key + " = " + strSeperator + EscapeQueryValue(strKeyFieldValue) + strSeperator;

                  if (strTwo != null)
                    strTwo += ".";
                  // The same example gives strTwo "5.X", the key BuildCache later builds for the
                  // matching master.
                  strTwo += strKeyFieldValue;
                }

                // Only the first feature with a given key combination adds a condition; later ones
                // are still cached by OID.
                if (!oProcessedKeyFields.Contains(strTwo))
                {
                  if (strQueryPart != null)
                    strQueryPart += " or ";

                  // Groups are joined with " or ", so the example batch reads "(A = 5 and B = 'X')
                  // or (...)".
                  strQueryPart += "(" + strOne + ")";
                  oProcessedKeyFields.Add(strTwo);
                }

                ipFeature = ipCartoCursor.NextFeature();

                // As in the single-field version, the batch size counts features, not distinct
                // combinations.
                if (++iCount == iMaxQueryKeyValues)
                {
                  iCount = 0;
                  // The whole "or" list is wrapped in parentheses so that it binds under the
                  // leading "and" with the MAPID test.
                  strQueryString = "MAPID = 'MASTER' and (" + strQueryPart + ")";
                  cQueryCollection.Add(strQueryString);
                  strQueryPart = null;
                }
              }

              // Adds the last partial batch.
              if (strQueryPart != null)
              {
                strQueryString = "MAPID = 'MASTER' and (" + strQueryPart + ")";
                cQueryCollection.Add(strQueryString);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(CartographicUtilities).GetType().Namespace, ex);
      }

      return cQueryCollection;
    }

    /// <summary>
    /// Runs one batch query against the carto feature class and adds each master found to
    /// oMasterFeatures. The key is the master's key-field values joined with '.', built the same
    /// way as the duplicate check in BuildQueryString.
    /// </summary>
    private static bool BuildCache(StringCollection oKeyFieldCollection, string strQueryString, IFeatureClass ipFeatureClass, ITrackCancel ipTrackCancel, ref Dictionary<string, IFeature> oMasterFeatures)
    {
      bool bKeepGoing = true;
      // Created on the first call only, so successive batches share one dictionary.
      if (oMasterFeatures == null)
      {
        oMasterFeatures = new Dictionary<string, IFeature>();
      }

      try
      {
        bool bReturn = false;

        // An empty key list or any key field missing from the class skips the query and leaves the
        // dictionary unchanged.
        if (oKeyFieldCollection.Count == 0)
          bReturn = true;

        if (!bReturn)
        {
          foreach (string strKeyField in oKeyFieldCollection)
          {
            int iKeyField = ipFeatureClass.FindField(strKeyField);
            if (iKeyField < 0)
              bReturn = true;
          }
        }

        if (!bReturn)
        {
          // A null class or query can come from an empty carto cursor; nothing is searched then.
          if (ipFeatureClass != null && strQueryString != null)
          {
            IQueryFilter ipCartoFilter = new QueryFilterClass();
            ipCartoFilter.WhereClause = strQueryString;
            // A non-recycling cursor, because each returned feature is stored in the dictionary
            // beyond this iteration.
            IFeatureCursor ipMasterCursor = ipFeatureClass.Search(ipCartoFilter, false);
            if (ipMasterCursor != null)
            {
              Dictionary<string, int> oKeyFields = new Dictionary<string, int>();
              foreach (string keyField in oKeyFieldCollection)
                oKeyFields[keyField] = ipFeatureClass.FindField(keyField);

              IFeature ipFeature = ipMasterCursor.NextFeature();
              string strBuildUniqueStringId;
              string strKeyFieldValue;
              while (ipFeature != null && bKeepGoing)
              {
                strBuildUniqueStringId = null;
                // Integer values become decimal text and string values are used as they are, so
                // the key matches the one BuildQueryString made for the carto side.
                foreach (string key in oKeyFieldCollection)
                {
                  string strSeperator = "";
                  strKeyFieldValue = GetKeyFieldValueAsString(ipFeature, oKeyFields[key], out strSeperator);
                  if (strBuildUniqueStringId != null)
                    strBuildUniqueStringId += ".";
                  strBuildUniqueStringId += strKeyFieldValue;
                }

                // The indexer overwrites, so if two masters share a key, the one read last is
                // kept.
                oMasterFeatures[strBuildUniqueStringId] = ipFeature;

                ipFeature = ipMasterCursor.NextFeature();
              }
            }
            // Releases the master cursor once it has been read, while the cached features stay in
            // the dictionary.
            Marshal.FinalReleaseComObject(ipMasterCursor);
          }
        }
      }

      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(CartographicUtilities).GetType().Namespace, ex);
      }

      return bKeepGoing;
    }

    /// <summary>
    /// Returns a key field's value as text and, through strSeperator, the quote needed to use it in
    /// a where clause: none for integers, a single quote for strings.
    /// </summary>
    private static string GetKeyFieldValueAsString(IFeature ipFeature, int iFieldIndex, out string strSeperator)
    {
      string strKeyFieldValue = "";
      IField ipField = ipFeature.Fields.get_Field(iFieldIndex);
      strSeperator = "";
      // Only integer and string fields are converted; every other type returns an empty string
      // with no separator.
      if (ipField.Type == esriFieldType.esriFieldTypeInteger)
      {
        strKeyFieldValue = ((int)ipFeature.get_Value(iFieldIndex)).ToString();
        strSeperator = "";
      }
      else if (ipField.Type == esriFieldType.esriFieldTypeString)
      {
        strKeyFieldValue = (string)ipFeature.get_Value(iFieldIndex);
        strSeperator = "'";
      }

      // For a string field the result is whatever the cast gave, so a database null would not
      // yield text here.
      return strKeyFieldValue;
    }

    /// <summary>
    /// Makes a value safe inside a single-quoted SQL literal by doubling each quote, for example
    /// it's becomes it''s. Null passes through as null.
    /// </summary>
    private static string EscapeQueryValue(string strValue)
    {
      if (strValue == null)
        return null;
      return strValue.Replace("'", "''");
    }
    #endregion

    /// <summary>
    /// Finds the master feature of one carto feature, or returns null. The lookup depends on the
    /// product type reported by AeroReferenceUtilities.
    /// </summary>
    public static IFeature GetAISMasterFeature(IFeature ipCartoFeature)
    {
      // The WithAIS type stores the master's object ID on the carto feature itself and reads the
      // master from the same feature class.
      if (AeroReferenceUtilities.AeroPDVersionInfo.Type == AeroPDType.WithAIS)
      {
        // A carto class without a MASTEROID field falls through to the null return.
        int iMasterOID = ipCartoFeature.Fields.FindField("MASTEROID");
        if (iMasterOID >= 0)
        {
          object oMaster = ipCartoFeature.get_Value(iMasterOID);
          if (oMaster != System.DBNull.Value && oMaster != null)
          {
            // A null or DBNull MASTEROID also falls through to null. A value that is present is
            // cast to int and used as the OID.
            return (ipCartoFeature.Class as IFeatureClass).GetFeature((int)oMaster);
          }
        }
      }
      else
      {
        // Other product types find the master class through the pair dictionary, matched on the
        // carto feature's own class.
        IMasterCartoFCPairManager ipMasterCartoFCPairManager = AeronauticalEngineProperties.MasterCartoFCPairManager;
        IMasterCartoFCPairDictionary pairDict = ipMasterCartoFCPairManager.GetMasterCartoFCPairDictionary();
        ITable ipTable = ipCartoFeature.Table;
        if (pairDict != null)
        {
          IMasterCartoFCPair pair = pairDict.GetByFC(ipTable as IFeatureClass);
          if (pair != null)
          {
            IFeatureClass masterFC = pair.MasterFeatureClass;
            // The carto feature's MASTER_ID text is matched against the master class's GFID field.
            int masterOIDIndex = ipTable.FindField("MASTER_ID");
            string gfid = (string)ipCartoFeature.get_Value(masterOIDIndex);
            string keyFieldMaster = "GFID";
            IQueryFilter filter = new QueryFilterClass();
            // The value is escaped because it is placed inside a quoted literal.
            filter.WhereClause = keyFieldMaster + " = '" + EscapeQueryValue(gfid) + "'";
            IFeatureCursor cursor = masterFC.Search(filter, false);
            // Only the first matching master is used, and the cursor is released right after that
            // read.
            IFeature feat = cursor.NextFeature();
            System.Runtime.InteropServices.Marshal.ReleaseComObject(cursor);
            return feat;
          }
        }
      }

      // Reached when no pair dictionary, pair, MASTEROID field or value leads to a master.
      return null;
    }
  }
}
