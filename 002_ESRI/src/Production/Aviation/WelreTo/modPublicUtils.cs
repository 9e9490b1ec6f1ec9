/*
 * Static helpers for ArcGIS aviation editing that tie route and segment rows to their annotation
 * features and keep annotation visibility fields in step with the source rows. AnnoHide calls
 * GetRelatedAnnotation, which queries an annotation class by its feature-ID field (plus MAPID when
 * present), then writes a short value into a chosen field. HideTotalDistAnno walks a selection set
 * of routes, reaches each route's annotation through a relationship class such as one returned by
 * FindRelationshipClass, and copies the ShowIt value across. Most methods catch every exception,
 * pass it to ExceptionHandler and return null or an empty string, so callers must test results
 * instead of relying on exceptions.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.Production.Desktop;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;

using ESRI.ArcGIS.Framework;

using System.Data;
#endregion

namespace ESRI.Production.Aviation.WelreTo
{
    #region COM ClassInterface and GUID definition

    // COM registration with a fixed GUID; ClassInterfaceType.None means COM clients get no
    // generated class interface for this type.
    [ComVisible(true)]
    [Guid("8B3C05A9-82F7-447D-A89B-958F979B24D9")]
    [ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    #endregion
    public class modPublicUtils
    {
        #region Start Variables

        public const short GWL_HWNDPARENT = -8;

        #region Variables for ArcFM Solutions
        /// <summary>
        /// Instance field; none of the static methods in this class read or write it.
        /// </summary>
        public ESRI.ArcGIS.Geodatabase.IFeatureClass g_pATSRoutesFC = null;
        #endregion

        #endregion

        #region Private Functions

        /// <summary>
        /// Returns the qualified name of an ATSRoutes class built from the first waypoint class's
        /// catalog and schema, but only when both waypoint workspaces open the very same ATSRoutes
        /// object reference; otherwise it returns an empty string.
        /// </summary>
        public static string getLinkedATSRoutesFCName(IFeatureClass pWpt1FC, IFeatureClass pWpt2FC)
        {
            try
            {
                IDataset pDs1 = (IDataset)pWpt1FC;
                IFeatureWorkspace pFeatWrksp1 = (IFeatureWorkspace)pDs1.Workspace;
                IDataset pDs2 = (IDataset)pWpt2FC;
                IFeatureWorkspace pFeatWrksp2 = (IFeatureWorkspace)pDs2.Workspace;
                String ATSRouteFCName = string.Empty;

                // Get the first SQL Syntax object (used to format the qualified names below)
                ISQLSyntax pSQL = (ISQLSyntax)pFeatWrksp1;

                // Parse the constituent parts of their name
                string FCCat1, FCSchema1, FCTable1, FCCat2, FCSchema2, FCTable2;
                // Only the catalog and schema parts are used below; the table name is replaced by
                // ATSRoutes.
                pSQL.ParseTableName(pDs1.Name, out FCCat1, out FCSchema1, out FCTable1);

                // Get the second SQL Syntax object (used to format the qualified names below)
                ISQLSyntax pSQL2 = (ISQLSyntax)pFeatWrksp2;
                pSQL2.ParseTableName(pDs2.Name, out FCCat2, out FCSchema2, out FCTable2);

                ATSRouteFCName = pSQL.QualifyTableName(FCCat1, FCSchema1, "ATSRoutes");

                // The == compares object references, not names. Any failure opening either class
                // lands in the catch block, which also ends in an empty string.
                if (pFeatWrksp1.OpenFeatureClass(ATSRouteFCName) == pFeatWrksp2.OpenFeatureClass(pSQL2.QualifyTableName(FCCat2, FCSchema2, "ATSRoutes")))
                {
                    return ATSRouteFCName;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace, ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Keeps reopening the browse dialog, parented to hWnd, until the user picks an annotation
        /// feature class or the dialog yields null, which is returned as is.
        /// </summary>
        public static IFeatureClass GetAnnoClass(string sTitle, int hWnd)
        {
            try
            {
                IPLTSDesktopUtils pPLTSDesktopUtils = new PLTSDesktopUtilsClass();
                IFeatureClass pFC = pPLTSDesktopUtils.BrowseForFeatureClass(hWnd, sTitle, Properties.Resources.Select, "");

                // Non-annotation choices trigger a message and another browse; only null or an
                // annotation class leaves the loop.
                while ((pFC != null) && (pFC.FeatureType != esriFeatureType.esriFTAnnotation))
                {
                    MessageBox.Show(Properties.Resources.PlsSelValidAnnotFC);
                    //C2008-0130
                    //locate the featureclass
                    pFC = pPLTSDesktopUtils.BrowseForFeatureClass(hWnd, sTitle, Properties.Resources.Select, "");
                }

                return pFC;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// Writes iFieldValue into sFieldName on the segment's annotation feature. No annotation or
        /// a missing field (FindField gives -1) leaves everything untouched, and Store runs only
        /// when the stored value differs, so unchanged rows are not rewritten.
        /// </summary>
        public static void AnnoHide(ATSAnnoHiderRow pFeature, IFeatureClass pAnnoClass, string sFieldName, short iFieldValue)
        {
            try
            {
                IFeature pAnno = GetRelatedAnnotation(pFeature, pAnnoClass);

                if (pAnno == null)
                {
                    return;
                }

                int iIndex = pAnnoClass.Fields.FindField(sFieldName);

                // Convert.ToInt16 throws on DBNull or on values outside the short range; such
                // errors reach the catch, which shows a warning box and logs.
                if (iIndex != -1 && (Convert.ToInt16(pAnno.get_Value(iIndex)) != iFieldValue))
                {
                    pAnno.set_Value(iIndex, iFieldValue);
                    pAnno.Store();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format(Properties.Resources.UpdtAnnoErrorMessage, ex.Message), Properties.Resources.AnnoErrorTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

                ExceptionHandler.HandleException(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace, ex);
            }
        }

        /// <summary>
        /// Builds a cancel tracker that cancels on key press but not on click, and creates a spiral
        /// progress dialog for it parented to hWnd; returns null if creation fails.
        /// </summary>
        private static ITrackCancel GetCancelTracker(string strTitle, int hWnd)
        {
            try
            {
                ITrackCancel pTrackCancel;
                pTrackCancel = new CancelTrackerClass();
                pTrackCancel.CancelOnClick = false;
                pTrackCancel.CancelOnKeyPress = true;
                IProgressDialogFactory pProgFac = new ProgressDialogFactoryClass();
                IProgressDialog2 pProgressDlg;
                pProgressDlg = (IProgressDialog2)pProgFac.Create(pTrackCancel, hWnd);
                pProgressDlg.Animation = esriProgressAnimationTypes.esriProgressSpiral;
                pProgressDlg.Title = strTitle;
                pProgressDlg.CancelEnabled = true;
                return pTrackCancel;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// Scans relationship classes in which pDestinationClass plays the destination role and
        /// returns the first whose origin alias name equals pOriginClass's alias name; null when
        /// none match or on error.
        /// </summary>
        public static IRelationshipClass FindRelationshipClass(IObjectClass pOriginClass, IObjectClass pDestinationClass)
        {
            try
            {
                IEnumRelationshipClass pEnumRelClass;
                IRelationshipClass pRelClass;
                pEnumRelClass = pDestinationClass.get_RelationshipClasses(esriRelRole.esriRelRoleDestination);
                pRelClass = pEnumRelClass.Next();

                while (pRelClass != null)
                {
                    if (pRelClass.OriginClass.AliasName == pOriginClass.AliasName)
                    {
                        return pRelClass;
                    }
                    pRelClass = pEnumRelClass.Next();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// Copies each selected route's ShowIt value onto its related total-distance annotation. An
        /// empty selection returns at once; a null tracker is replaced so Continue() still works
        /// without any UI.
        /// </summary>
        public static void HideTotalDistAnno(ISelectionSet pRoutesToProcess, IRelationshipClass pRelationshipClass, ITrackCancel pTrackCancel)
        {
            ICursor pCursor = null;
            IFeatureCursor pFCursor = null;
            IFeature pFeature = null;
            IFeature pAnno = null;

            try
            {
                if (pRoutesToProcess.Count == 0)
                {
                    return;
                }

                IStepProgressor pStepProgressor = null;

                if (pTrackCancel == null)
                {
                    pTrackCancel = new CancelTrackerClass();
                }
                else
                {
                    if (pTrackCancel.Progressor != null)
                    {
                        if (pTrackCancel.Progressor is IProgressDialog2)
                        {
                            IProgressDialog2 pDialog = (IProgressDialog2)pTrackCancel.Progressor;
                            pDialog.Description = Properties.Resources.HideTotDistAnno;
                            pDialog.ShowDialog();
                        }

                        if (pTrackCancel.Progressor is IStepProgressor)
                        {
                            pStepProgressor = (IStepProgressor)pTrackCancel.Progressor;
                            pStepProgressor.Message = Properties.Resources.HideTotDistAnno;
                            pStepProgressor.MinRange = 0;
                            // One step per route, e.g. 25 selected routes give a 0..25 range
                            // advanced by 1 each loop.
                            pStepProgressor.MaxRange = pRoutesToProcess.Count;
                            pStepProgressor.StepValue = 1;
                            pStepProgressor.Show();
                        }
                    }
                }

                // Clears any earlier cancel state so the loop does not stop before the first row.
                pTrackCancel.Reset();
                // Recycling cursor: the same row object is reused on each NextFeature, which is
                // fine because every feature is fully handled before the next fetch.
                pRoutesToProcess.Search(null, true, out pCursor);
                pFCursor = (IFeatureCursor)pCursor;
                pFeature = pFCursor.NextFeature();
                // The ShowIt index is read once from the first feature and reused, since all rows
                // come from the same selection set's class.
                int iShowItIndex = pFeature.Fields.FindField("ShowIt");

                while (pFeature != null && pTrackCancel.Continue())
                {
                    if (pStepProgressor != null) pStepProgressor.Step();
                    // Only the first related object is considered per route.
                    pAnno = GetRelatedTotalDistanceAnno(pFeature, pRelationshipClass);

                    if (pAnno != null)
                    {
                        int iAnnoShowItIndex = pAnno.Fields.FindField("ShowIt");

                        // object.Equals compares the boxed field values, so Store runs only when
                        // the annotation's ShowIt actually differs.
                        if (!object.Equals(pAnno.get_Value(iAnnoShowItIndex), pFeature.get_Value(iShowItIndex)))
                        {
                            pAnno.set_Value(iAnnoShowItIndex, pFeature.get_Value(iShowItIndex));
                            pAnno.Store();
                        }
                    }
                    pFeature = pFCursor.NextFeature();
                }

                if (pStepProgressor != null) pStepProgressor.Hide();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace, ex);
            }
            finally
            {
                // pCursor and pFCursor refer to the same cursor; clearing pCursor first leaves the
                // single FinalReleaseComObject call on pFCursor.
                pAnno = null;
                pFeature = null;
                pCursor = null;
                if (pFCursor != null)
                {
                    Marshal.FinalReleaseComObject(pFCursor);
                    pFCursor = null;
                }
                if (pCursor != null)
                {
                    Marshal.FinalReleaseComObject(pCursor);
                    pCursor = null;
                }
            }
        }

        /// <summary>
        /// Returns the first object related to the route as an IFeature, or null when the related
        /// set is empty; a related row that is not a feature fails the cast and also yields null.
        /// </summary>
        private static IFeature GetRelatedTotalDistanceAnno(IFeature pATSRoute, IRelationshipClass pRelationshipClass)
        {
            try
            {
                ISet pSetRelatedObj;
                pSetRelatedObj = pRelationshipClass.GetObjectsRelatedToObject(pATSRoute);

                return (IFeature)pSetRelatedObj.Next();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// Picks the first bearing row whose FeatureID equals the segment's OID and whose
        /// annotation class name matches case-insensitively, e.g. "atsroutes" matches "ATSRoutes";
        /// returns null when nothing matches.
        /// </summary>
        public static BearingAnnoRow GetRelatedBearingRow(ATSAnnoHiderRow oSegment, string strFeatureClassName, List<BearingAnnoRow> oBearingAnnoList)
        {
            BearingAnnoRow oRetVal = null;
            List<BearingAnnoRow> oRows = oBearingAnnoList.Where(i => i.FeatureID == oSegment.OID && i.AnnotationClassName.ToUpper() == strFeatureClassName.ToUpper()).ToList<BearingAnnoRow>();

            if (oRows.Count > 0)
            {
                return oRows[0];
            }

            return oRetVal;
        }

        /// <summary>
        /// Finds the annotation feature linked to the source row through the annotation class
        /// extension's feature-ID field. A missing extension throws and is caught, giving null; a
        /// non-annotation extension shows an error box and returns null.
        /// </summary>
        public static IFeature GetRelatedAnnotation(ATSAnnoHiderRow pSourceFeature, IFeatureClass pAnnoFeatureClass)
        {
            try
            {
                if (pAnnoFeatureClass.Extension == null)
                {
                    throw new ArgumentNullException(Properties.Resources.GetRelatedAnnotation, Properties.Resources.FCNotHaveAnnoClsExt);
                }

                if (!(pAnnoFeatureClass.Extension is IAnnoClass))
                {
                    MessageBox.Show(Properties.Resources.FCNotAnnoFC, Properties.Resources.GetRelatedAnnotation, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }

                //Get the IAnnoClass from AnnoFeatureClass Extension
                IAnnoClass pAnnoClass = (IAnnoClass)pAnnoFeatureClass.Extension;

                //Create the queryfilter using the feature class extensions properties
                IQueryFilter pAnnoQueryFilter = new QueryFilterClass();
                pAnnoQueryFilter.SubFields = "*";
                // Yields a clause such as "FeatureID = 42", using whatever name the extension's
                // feature-ID field has.
                pAnnoQueryFilter.WhereClause = string.Format("{0} = {1}",
                    pAnnoFeatureClass.Fields.get_Field(pAnnoClass.FeatureIDFieldIndex).Name,
                    pSourceFeature.OID);

                // With a MAPID field the clause grows to e.g. "FeatureID = 42 AND MAPID = 'A1'";
                // doubling single quotes turns a map id like O'B into 'O''B' so it stays one
                // literal.
                if (pAnnoFeatureClass.Fields.FindField("MAPID") != -1)	// ANNO class has MAPIDs
                {
                    pAnnoQueryFilter.WhereClause = string.Format("{0} AND {1} = '{2}'", pAnnoQueryFilter.WhereClause, "MAPID", Convert.ToString((object)pSourceFeature.MapId).Replace("'", "''"));
                }

                //Search and return the cursor.
                IFeatureCursor pAnnoCursor = pAnnoFeatureClass.Search(pAnnoQueryFilter, false);
                // Only the first matching annotation is returned; further matches are ignored.
                return pAnnoCursor.NextFeature();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// When the progressor is a progress dialog, sets its description and shows it; other
        /// progressors are left unchanged.
        /// </summary>
        public static void InitProgDialog(IProgressor pProgressor, string strDescription, int lngMaxRange)
        {
            try
            {
                if (pProgressor is IProgressDialog2)
                {
                    IProgressDialog2 pProgessDlg = (IProgressDialog2)pProgressor;
                    pProgessDlg.Description = strDescription;
                    pProgessDlg.ShowDialog();
                }
                if (pProgressor is IStepProgressor)
                {
                    IStepProgressor pStepProgessor = (IStepProgressor)pProgressor;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace, ex);
            }
        }
        #endregion
    }
}
