/*
 * Static helpers for aeronautical update work. They do coordinate math, look up a mapping in an
 * Access specification database through OLE DB, set attributes on features, and queue annotation
 * review items when an Air Boundary Area feature is added, deleted, moved or has its attributes
 * changed. The three annotation methods find candidate annotation features by spatial
 * intersection, by a TEXTSTRING LIKE pattern, or by both. They skip features whose ShowIt is not 1
 * and write a row through ModReviewerTools.Write2ReviewerTbl at the centroid of the annotation's
 * envelope. Two of them write only when CheckInclusionNote says the chart type, looked up in PCat
 * from the annotation's MapID, is missing from the boundary's inclusion_note. Every method catches
 * its own exceptions, passes them to ExceptionHandler and, where it returns a value, falls back to
 * null, 0, -1, false or Normal.
 */
using System.Runtime.InteropServices;
using ESRI.Production.Engine;
using ESRI.Production.Desktop;
using System.Windows.Forms;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Infragistics.Win;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using System.Data;
using System.IO;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geoprocessing;
using System;
using ESRI.ArcGIS.Catalog;

namespace ESRI.Production.Aviation.WelreTo
{
  /// <summary>
  /// Holds only static members; the COM attributes register the class under the fixed GUID with no
  /// generated class interface.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None),
  Guid("4CF4A881-02E9-4A5B-9220-040EF4A182A7"),
  ComVisible(true)]
  public class AeronauticalUpdateUtilities
  {
    /// <summary>
    /// Opens an ACE OLE DB connection to the file named by DBName and returns it already open. The
    /// caller owns it and must dispose it, as ImportFilesExists does. On any failure the error goes
    /// to ExceptionHandler and null is returned.
    /// </summary>
    public static OleDbConnection OpenADODB(string DBName)
    {
      OleDbConnection objInfo = new OleDbConnection();

      try
      {
        string strProviderInfo = String.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0}", DBName);
        objInfo.ConnectionString = strProviderInfo;
        objInfo.Open();
        return objInfo;
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }
      finally
      {
        // Clearing the local does not affect the connection handed back, because the return value
        // is taken before finally runs.
        objInfo = null;
      }

      return null;
    }

    /// <summary>
    /// Runs SQLStr on an already open connection and fills a new DataTable with every returned row.
    /// If the command or fill fails it returns null, so callers that read Rows from the result will
    /// throw.
    /// </summary>
    public static DataTable OpenRecordSet(OleDbConnection DBName, string SQLStr)
    {
      DataTable dt = new DataTable();
      try
      {
        OleDbCommand tcommand = new OleDbCommand(SQLStr, DBName);
        OleDbDataAdapter objDataAdapter = new OleDbDataAdapter(tcommand);
        objDataAdapter.Fill(dt);
        return dt;

      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }
      finally
      {
        dt = null;
      }

      return null;

    }

    /// <summary>
    /// Straight-line distance between (x1, y1) and (x2, y2), with both X values passed first; e.g.
    /// (3, 0) and (0, 4) give dx 3, dy -4 and a result of 5.
    /// </summary>
    public static double CalcRadius(double x1, double x2, double y1, double y2)
    {
      try
      {
        double dx = x1 - x2;
        double dy = y1 - y2;

        return Math.Sqrt((Math.Pow(dx,2)) + (Math.Pow(dy, 2)));

      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }

      return 0;
    }

    /// <summary>
    /// Returns true when File2FCMapping in SpecDB maps FC2Import (compared case-insensitively with
    /// outputfc) to an ImportFile value that matches at least one file in FilePath. ImportFile is
    /// used as a GetFiles search pattern, so wildcards are honoured. A database that cannot be
    /// opened, a missing folder or any other error is handled and gives false.
    /// </summary>
    public static bool ImportFilesExists(string FilePath, string SpecDB, string FC2Import)
    {

      OleDbConnection DBConn = null;
      DataTable Tbl;
      DirectoryInfo dirInfo;

      try
      {
        dirInfo = new DirectoryInfo(FilePath);
        DBConn = OpenADODB(SpecDB);

        Tbl = OpenRecordSet(DBConn, "select * from File2FCMapping");
        foreach (DataRow TblRow in Tbl.Rows)
        {
          if (TblRow["outputfc"].ToString().ToUpper() == FC2Import.ToUpper() && !Utilities.GetValueIsNull(TblRow["ImportFile"]))
          {
            var strFile = TblRow["ImportFile"].ToString();
            foreach (FileInfo file in dirInfo.GetFiles(strFile))
            {
              if (file.Exists)
              {
                return true;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }
      finally
      {
        // The connection is disposed on every path, including the early return from inside the
        // loop.
        if (DBConn != null)
        {
          DBConn.Dispose();
        }
        DBConn = null;
        Tbl = null;
        dirInfo = null;
      }

      return false;
    }

    /// <summary>
    /// Gives the same value as CalcRadius, since taking Abs first does not change the squares.
    /// </summary>
    public static double GetDistance(double x1, double x2, double y1, double y2)
    {
      try
      {
        //compute the 2D (x, y) distance

        double dx = Math.Abs(x1 - x2);
        double dy = Math.Abs(y1 - y2);

        return Math.Sqrt(Math.Pow(dx, 2) + (Math.Pow(dy, 2)));

      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }

      return 0;
    }

    /// <summary>
    /// Counts the characters after the first '.' in Number. For "12.345" the dot is at index 2, so
    /// pos is 3 and the result is 6 - 3 = 3. "12." gives 0, a string with no dot gives -1, and null
    /// also ends in -1 after the exception is handled.
    /// </summary>
    public static int GetPrecision(string Number)
    {
      try
      {
        if ((Number.IndexOf(".", 0, System.StringComparison.OrdinalIgnoreCase) + 1) != 0)
        {
          int pos = Number.IndexOf(".", 0, System.StringComparison.OrdinalIgnoreCase) + 1;
          return (Number.Length - pos);
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }

      return -1;
    }

    /// <summary>
    /// True only when (x2, y2) lies strictly inside the box of half-width dx and half-height dy
    /// around (x1, y1). A point on an edge fails: x1 10, dx 1 and x2 11 make 11 &gt; 11 false.
    /// </summary>
    public static bool PointsWithinDelta(double x1, double x2, double y1, double y2, double dx, double dy)
    {
      try
      {
        if (((x1+dx) > x2) && ((x1-dx) < x2) && ((y1+dy) > y2) && ((y1-dy) < y2))
          return true;
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }

      return false;
    }

    /// <summary>
    /// Method that performs a check to see if a master feature already exists in the Master_Changes or MasterFeatures_Areas feature class
    /// </summary>
    /// <param name="sSQLString">Select SQL statement to perform check</param>
    /// <param name="FC">Feature class (Master_Changes or MasterFeateras_Areas) on which you want to perform the check</param>
    /// <returns>True if a MASTER feature exists or False if no MASTER feature exists with the input SQL statement</returns>
    public static bool MasterFeatureAlreadyExists(string sSQLString, IFeatureClass FC)
    {
      try
      {
        IQueryFilter2 qf2 = new QueryFilterClass();
        qf2.WhereClause = sSQLString;
        // The MASTER condition is joined with AND, which binds tighter than OR. A caller clause
        // containing OR must therefore be parenthesised for every branch to be limited to MASTER
        // rows.
        qf2.WhereClause = qf2.WhereClause + " AND MAPID = 'MASTER'";
        int iCount = FC.FeatureCount(qf2);
        if (iCount > 0)
        {
          return true;
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }

      return false;
    }

    /// <summary>
    /// Writes a one-letter direction into sDirField, doing nothing if the field is absent. A larger
    /// from-X gives W and a smaller one gives E. Only equal X values let Y decide: S/N normally, or
    /// E/W with bUseEWOnly. For example, from (5, 10) to (5, 3) gives S, or E with bUseEWOnly.
    /// Identical points reach the last branch and get N, or W with bUseEWOnly.
    /// </summary>
    public static void SetDirectionField(IFeature pFeature, IPoint pFromPoint, IPoint pToPoint, string sDirField, bool bUseEWOnly)
    {
      try
      {
        int iDir = pFeature.Fields.FindField(sDirField);
        if (iDir != -1)
        {
          if (pFromPoint.X > pToPoint.X)
          {
            pFeature.set_Value(iDir, "W");
          }
          else if (pFromPoint.X < pToPoint.X)
          {
            pFeature.set_Value(iDir, "E");
          }
          else
          {
            string sDirPos, sDirNeg;
            if (bUseEWOnly)
            {
              sDirPos = "E";
              sDirNeg = "W";
            }
            else
            {
              sDirPos = "S";
              sDirNeg = "N";
            }

            if (pFromPoint.Y > pToPoint.Y)
            {
              pFeature.set_Value(iDir, sDirPos);
            }
            else
            {
              pFeature.set_Value(iDir, sDirNeg);
            }
          }
        }

      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }

    }

    /// <summary>
    /// Sets CartoWidth to 1 when WIDTH_L or WIDTH_R in Flds exceeds 5, otherwise to 0. Null widths
    /// count as 0, so WIDTH_L 3 and WIDTH_R 6 give 1. If Flds lacks either column the lookup
    /// throws, is handled, and the feature is left unchanged.
    /// </summary>
    public static void SetCartoWidth(IFeature pFeature, DataRow Flds)
    {

      try
      {
        //see if the feature has the cartowidth field
        int iCartoWidth = pFeature.Fields.FindField("CartoWidth");
        if (iCartoWidth != -1)
        {
          double dLeftWidth;
          double dLeftDistance = 0;
          dLeftWidth = 0;
          if (!Utilities.GetValueIsNull(Flds["WIDTH_L"]))
          {
            dLeftDistance = Convert.ToDouble(Flds["WIDTH_L"]);
          }
          if (!Utilities.GetValueIsNull(Flds["WIDTH_R"]))
          {
            dLeftWidth = Convert.ToDouble(Flds["WIDTH_R"]);
          }
          double dCartoWidth = 0;
          if (dLeftDistance > 5 || dLeftWidth > 5)
          {
            dCartoWidth = 1;
          }
          pFeature.set_Value(pFeature.Fields.FindField("CartoWidth"), dCartoWidth);
        }

      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }

    }

    /// <summary>
    /// While an alternate route is in progress (bStartAltRoute true), usage code 0 gives
    /// AlternateEntry and any other code gives AlternateExit. Otherwise enumStyle is returned
    /// unchanged.
    /// </summary>
    public static enumMTRRouteStyle DetermineRouteStyle(Int32 lUsageCode, bool bStartAltRoute, enumMTRRouteStyle enumStyle)
    {
      try
      {
        if (bStartAltRoute)
        {
          if (lUsageCode == 0)
          {
            return enumMTRRouteStyle.AlternateEntry;
          }
          else
          {
            //after the start of the alternate route a usagecode other than 0 identifys it as AlternateExit
            return enumMTRRouteStyle.AlternateExit;
          }
        }
        else
        {
          return enumStyle;
        }

      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }

      return enumMTRRouteStyle.Normal;
    }

    /// <summary>
    /// Queues a reviewer entry for each shown annotation that intersects the added or deleted
    /// boundary and whose chart type is absent from the boundary's inclusion_note. sAddOrDel "A"
    /// picks the added-feature message; any other value is treated as a deletion. It returns
    /// without writing anything when an argument is null, no PCat environment is available, the
    /// feature has no shape, or nothing intersects.
    /// </summary>
    public static void FindAnnoForAirBndryAddOrDelete(IFeature pFeature, IFeatureClass pAnnoFC, string sAddOrDel)
    {
      try
      {
        if ((pFeature == null) || (pAnnoFC == null))
          return;

        IPCatEnvironment pPCatEnv = null;
        if (AeroReferenceUtilities.ProductLibrary != null || AeroReferenceUtilities.ProductionDatabase != null)
        {
          pPCatEnv = AeroReferenceUtilities.PCatEnvironment;
        }
        else
        {
          return;
        }
        if (pPCatEnv == null)
          return;

        // ShapeCopy returns a copy, so simplifying it in place before the spatial query leaves the
        // stored feature geometry untouched.
        IGeometry pFeatureGeom = pFeature.ShapeCopy;
        if (pFeatureGeom == null)
          return;
        ITopologicalOperator pTopOp = (ITopologicalOperator)pFeatureGeom;
        pTopOp.Simplify();
        pTopOp = null;
        //relate the geometry we got and find the anno feature that intersects this geometry feature
        ISpatialFilter pSpFilter = new SpatialFilterClass();
        pSpFilter.Geometry = pFeatureGeom;
        pSpFilter.GeometryField = "SHAPE";
        pSpFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
        IFeatureCursor pOldAreas = pAnnoFC.Search(pSpFilter, false);
        IFeature pIntFeat = pOldAreas.NextFeature();
        if (pIntFeat == null)
        {
          return;
        }
        // The ShowIt and MapID indices are read from the first intersecting feature and reused for
        // every later one, which holds because all of them come from pAnnoFC.
        int iClientKeyIdx = pFeature.Fields.FindField("client_key");
        int iBdrySector = pFeature.Fields.FindField("bdry_sector");
        int iBdryName = pFeature.Fields.FindField("Name");
        int iShowIt = pIntFeat.Fields.FindField("ShowIt");
        int iInclNote = pFeature.Fields.FindField("inclusion_note");
        int iMapID = pIntFeat.Fields.FindField("MapID");
        string sErrorDesc;
        if (sAddOrDel == "A")
        {
          sErrorDesc = "Annotation feature may need to be updated with information for newly added Air Boundary Area feature with OID " + pFeature.OID + " and Client Key " + pFeature.get_Value(iClientKeyIdx);
        }
        else
        {
          sErrorDesc = "Annotation feature may need to be modified to reflect the deletion of Air Boundary Area feature with Name " + pFeature.get_Value(iBdryName);
          // A null or UNK sector is left out of the deletion message.
          if (!Utilities.GetValueIsNull(pFeature.get_Value(iBdrySector)))
          {
            if (pFeature.get_Value(iBdrySector).ToString() != "UNK")
            {
              sErrorDesc = sErrorDesc + " and Sector " + pFeature.get_Value(iBdrySector);
            }
          }
        }
        while (pIntFeat != null)
        {
          //do not provide an indication if the anno feature does not show on the chart
          if (Convert.ToInt32(pIntFeat.get_Value(iShowIt)) == 1)
          {
            if (!Utilities.GetValueIsNull(pIntFeat.get_Value(iMapID)))
            {
              //get the chart type from the PCat MapID found for the annotation feature
              IPCatEntry pCatEntry;
              // The MapID text is used as a PCat path; a null entry leaves pInstance null and this
              // annotation is skipped.
              pCatEntry = pPCatEnv.GetPCatEntryByPath((pIntFeat.get_Value(iMapID)).ToString());
              IPCatInstance pInstance;
              pInstance = (IPCatInstance)pCatEntry;
              if (pInstance != null)
              {
                string strChartType;
                strChartType = PCatUtilities.GetChartType(pInstance);
                // Without an inclusion_note nothing is written for this annotation.
                if (!Utilities.GetValueIsNull(pFeature.get_Value(iInclNote)))
                {
                  string strInclNote = pFeature.get_Value(iInclNote).ToString();

                  bool bProcessAnno = CheckInclusionNote(strInclNote, strChartType);

                  if (pIntFeat.Shape != null)
                  {
                    IEnvelope pEnv = pIntFeat.Shape.Envelope;
                    IArea pArea = (IArea)pEnv;
                    if (pArea != null)
                    {
                      IPoint pErrPoint = pArea.Centroid;
                      if (bProcessAnno)
                      {
                        ModReviewerTools.Write2ReviewerTbl(pIntFeat, sErrorDesc, pErrPoint, pAnnoFC, "");
                      }
                    }
                  }
                }

              }
            }  
          }  
          pIntFeat = pOldAreas.NextFeature();

        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }
    }

    /// <summary>
    /// Flags annotations that may need moving after an Air Boundary Area geometry edit. Candidates
    /// must match the feature's Name and sector in TEXTSTRING and must intersect the old or the new
    /// shape. pAnnoFC must belong to a feature dataset, because that dataset's workspace hosts the
    /// selection sets.
    /// </summary>
    public static void FindAnnoForAirBndryGeometryMod(IGeometry pOldGeometry, IFeature pNewFeature, IFeatureClass pAnnoFC)
    {
      try
      {
        ISpatialFilter pOldSpFilter, pNewSpFilter;
        ICursor pCursor;
        IFeatureCursor pOldAreas;
        ISelectionSet pOldSet, pNewSet, pFCSet, pTempSet, pErrSet;
        IFeature pIntFeat;
        IQueryFilter pQueryFilter;
        string sWhereClause;
        IArea pArea;
        IEnvelope pEnv;
        IPoint pErrPoint;
        string sAirBdryErrDesc, sInclusionNote, strChartType;
        bool bErrorIndicator = false;
        pQueryFilter = new QueryFilterClass();
        IPCatInstance pInstance;
        IPCatEnvironment pPCatEnv;
        IPCatEntry pCatEntry;
        // Builds the LIKE pattern from Name, then the sector when present and not UNK, each
        // followed by % and with single quotes doubled. For example, Name AA210101 and sector A
        // give TEXTSTRING LIKE '%AA210101%A%'.
        sWhereClause = pNewFeature.get_Value(pNewFeature.Fields.FindField("Name")) + "%";
        sWhereClause = sWhereClause.Replace("'", "''");

        // fix issue for 3CD Compare where AA210101 sector A issue report AA2101011 sector A is being generated
        System.Text.RegularExpressions.RegexOptions options = System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase;
        System.Text.RegularExpressions.Regex getRegEx = new System.Text.RegularExpressions.Regex(@"[ \\t]", options);

        if (!Utilities.GetValueIsNull(pNewFeature.get_Value(pNewFeature.Fields.FindField("bdry_sector"))))
        {
          if (pNewFeature.get_Value(pNewFeature.Fields.FindField("bdry_sector")).ToString() != "UNK")
          {
            sWhereClause = sWhereClause + pNewFeature.get_Value(pNewFeature.Fields.FindField("bdry_sector")).ToString().Replace("'", "''") + "%";
          }
        }
        // Characters matched by getRegEx are turned into % wildcards as well.
        sWhereClause = getRegEx.Replace(sWhereClause, "%");
        sWhereClause = "TEXTSTRING LIKE '%" + sWhereClause + "'";
        pQueryFilter.WhereClause = sWhereClause;
        
        pFCSet = pAnnoFC.Select(pQueryFilter, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, pAnnoFC.FeatureDataset.Workspace);

        // Simplify changes pOldGeometry in place, so the caller's geometry object is simplified as
        // a side effect; the new shape is simplified on a copy.
        ITopologicalOperator pTopOp = (ITopologicalOperator)pOldGeometry;
        pTopOp.Simplify();
        pTopOp = null;
        IGeometry pNewGeometry = pNewFeature.ShapeCopy;
        pTopOp = (ITopologicalOperator)pNewGeometry;
        pTopOp.Simplify();
        pTopOp = null;
        pOldSpFilter = new SpatialFilterClass();
        pOldSpFilter.Geometry = pOldGeometry;
        pOldSpFilter.GeometryField = pAnnoFC.ShapeFieldName;
        pOldSpFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
        pNewSpFilter = new SpatialFilterClass();
        pNewSpFilter.Geometry = pNewGeometry;
        pNewSpFilter.GeometryField = pAnnoFC.ShapeFieldName;
        pNewSpFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
        pOldSet = pAnnoFC.Select(pOldSpFilter, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, pAnnoFC.FeatureDataset.Workspace);
        pNewSet = pAnnoFC.Select(pNewSpFilter, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, pAnnoFC.FeatureDataset.Workspace);
        // The union gives annotations touching the old or new footprint. Intersecting it with the
        // text matches keeps only annotations that both name this boundary and lie on either
        // footprint.
        pOldSet.Combine(pNewSet, esriSetOperation.esriSetUnion, out pTempSet);
        pFCSet.Combine(pTempSet, esriSetOperation.esriSetIntersection, out pErrSet);

        pQueryFilter.WhereClause = "";
        // The empty where clause makes Search return every member of pErrSet.
        pErrSet.Search(pQueryFilter, false, out pCursor);
        pOldAreas = (IFeatureCursor)pCursor;
        pIntFeat = pOldAreas.NextFeature();
        sAirBdryErrDesc = "Annotation feature may need to be moved or deleted due to geometry change to Air Boundary Area feature with OID " + pNewFeature.OID + " and Client Key " + pNewFeature.get_Value(pNewFeature.Fields.FindField("client_key"));
        while (pIntFeat != null)
        {
          bErrorIndicator = false;
          if (Convert.ToInt32(pIntFeat.get_Value(pIntFeat.Fields.FindField("ShowIt"))) == 1)
          {
            //get the chart type from the PCat MapID found for the annotation feature
            if (AeroReferenceUtilities.ProductLibrary != null)
            {
              // Without a product library no chart type is looked up and bErrorIndicator stays
              // false, so nothing is written for this annotation.
              pPCatEnv = AeroReferenceUtilities.PCatEnvironment;
              if (!Utilities.GetValueIsNull(pIntFeat.get_Value(pIntFeat.Fields.FindField("MAPID"))))
              {
                pCatEntry = pPCatEnv.GetPCatEntryByPath((pIntFeat.get_Value(pIntFeat.Fields.FindField("MAPID"))).ToString());
                pInstance = (IPCatInstance)pCatEntry;
                strChartType = PCatUtilities.GetChartType(pInstance);
                if (!Utilities.GetValueIsNull(pNewFeature.get_Value(pNewFeature.Fields.FindField("inclusion_note"))))
                {
                  sInclusionNote = pNewFeature.get_Value(pNewFeature.Fields.FindField("inclusion_note")).ToString();
                  // bErrorIndicator is reset for each feature, so a feature with no MAPID, or a
                  // null note, is not flagged.
                  bErrorIndicator = CheckInclusionNote(sInclusionNote, strChartType);
                }
              }
            }
            if (pIntFeat.Shape != null)
            {
              // The reviewer point is the centroid of the annotation's bounding envelope.
              pEnv = pIntFeat.Shape.Envelope;
              pArea = (IArea)pEnv;
              pErrPoint = pArea.Centroid;
              if (bErrorIndicator)
              {
                ModReviewerTools.Write2ReviewerTbl(pIntFeat, sAirBdryErrDesc, pErrPoint, pAnnoFC, "");
              }
            }
          }
          pIntFeat = pOldAreas.NextFeature();
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }
    }

    /// <summary>
    /// After an attribute change, flags shown annotations whose TEXTSTRING matches sWhereClause,
    /// with no spatial test and no inclusion-note check. sWhereClause is a text value: each space
    /// becomes %, a leading % is added, and there is no trailing %. The text must therefore end
    /// with the last token; e.g. "AA210101 A" gives TEXTSTRING LIKE '%AA210101%A'.
    /// </summary>
    public static void FindAnnoForAirBndryAttributeMod(string sWhereClause, IFeature pFeature, IFeatureClass pAnnoFC)
    {
      try
      {
        IQueryFilter pQueryFilter = new QueryFilterClass();
        string sSQLStr;
        IFeatureCursor pAreaCur;
        IFeature pIntFeat;
        IArea pArea;
        IEnvelope pEnv;
        IPoint pErrPoint;
        string sErrorDesc;

        // fix issue for 3CD Compare where AA210101 sector A issue report AA2101011 sector A is being generated
        System.Text.RegularExpressions.RegexOptions options = System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase;
        System.Text.RegularExpressions.Regex getRegEx = new System.Text.RegularExpressions.Regex(@" ", options);
        sErrorDesc = "Annotation feature may need to be modfied to reflect Attribute modification to Air Boundary Area with OID " + pFeature.OID + " and Client_Key " + pFeature.get_Value(pFeature.Fields.FindField("client_key"));
        
        sSQLStr = getRegEx.Replace(sWhereClause, "%");
        sSQLStr = "TEXTSTRING LIKE '%" + sSQLStr + "'";
        pQueryFilter.WhereClause = sSQLStr;
        pAreaCur = pAnnoFC.Search(pQueryFilter, false);
        pIntFeat = pAreaCur.NextFeature();
        while (pIntFeat != null)
        {
          // Annotations without a shape are skipped before ShowIt is read.
          if (pIntFeat.Shape != null)
          {
            pEnv = pIntFeat.Shape.Envelope;
            pArea = (IArea)pEnv;
            pErrPoint = pArea.Centroid;
            //do not provide an indication if the anno feature does not show on the chart
            if (Convert.ToInt32(pIntFeat.get_Value(pIntFeat.Fields.FindField("ShowIt"))) == 1)
            {
              ModReviewerTools.Write2ReviewerTbl(pIntFeat, sErrorDesc, pErrPoint, pAnnoFC, "");
            }
          }
          pIntFeat = pAreaCur.NextFeature();
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }
    }

    /// <summary>
    /// Returns true, meaning the annotation should be flagged, when sChartType does not occur in
    /// sInclusionNote. Note "ENR" with chart "TAC" gives true, while note "TAC, ENR" gives false.
    /// It is a plain substring search, so a chart type inside a longer word counts as present. An
    /// empty chart type is always found and gives false; a null argument is handled and also gives
    /// false.
    /// </summary>
    public static bool CheckInclusionNote(string sInclusionNote, string sChartType)
    {
      try
      {
        if (sInclusionNote.IndexOf(sChartType) < 0)
        {
          return true;
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, ex);
      }

      return false;

    }

  }
}
