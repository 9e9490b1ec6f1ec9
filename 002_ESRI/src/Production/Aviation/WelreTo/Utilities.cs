/*
 * Shared helpers for the tools in this namespace. They cover field lookups that throw
 * MissingFieldException naming the absent fields, null tests, point buffering and projection in an
 * azimuthal equidistant system, progress dialogs with cancel trackers, a trace logger, and
 * single-field writes that stamp LastUpdate. GetBufferedGeometry and GetProjectedGeometry share
 * one static projected coordinate system that is created on first use and re-centred by each call,
 * so each changes it for the other. Most methods catch exceptions, pass them to ExceptionHandler
 * and return a fallback, while CreateProgressDialog and the field lookups let exceptions reach the
 * caller.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;


using ESRI.Production.Engine;

using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;

using Infragistics.Win.UltraWinTree;

using IAppRef = ESRI.ArcGIS.Framework.IAppRef;
using IProgressDialog2 = ESRI.ArcGIS.Framework.IProgressDialog2;
using ProgressDialogFactoryClass = ESRI.ArcGIS.Framework.ProgressDialogFactoryClass;
using IProgressDialogFactory = ESRI.ArcGIS.Framework.IProgressDialogFactory;
using esriProgressAnimationTypes = ESRI.ArcGIS.Framework.esriProgressAnimationTypes;
using IApplication = ESRI.ArcGIS.Framework.IApplication;


namespace ESRI.Production.Aviation.WelreTo
{
    [Guid("4B6F6076-0E01-40A4-A1ED-3EF388D4F8CD")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisibleAttribute(true)]
    public class Utilities
    {
        /// <summary>
        /// Created by whichever of the two point methods runs first; each later call overwrites its
        /// central meridian and latitude of origin.
        /// </summary>
        private static IProjectedCoordinateSystem3 m_ipPCSToProjectTo;

        /// <summary>
        /// Maps each name to its field index, and only returns when every field exists. Otherwise
        /// it throws MissingFieldException naming the missing fields: for names "a" and "b" with
        /// "b" absent, the list is "b". Repeated names collapse to one key, and an empty array
        /// gives an empty map.
        /// </summary>
        public static Dictionary<string, int> GetFieldIndices(IFields ipFields, string[] sFieldNames, out bool blnValid)
        {
            Dictionary<string, int> dictFieldIndices = new Dictionary<string, int>();
            blnValid = true;
            foreach (string sFieldName in sFieldNames)
            {
                dictFieldIndices[sFieldName] = ipFields.FindField(sFieldName);
            }

            if (dictFieldIndices.Count(kv => kv.Value < 0) > 0)
            {
                blnValid = false;
                var missingName = dictFieldIndices.Where(kv => kv.Value < 0).Select(kv => kv.Key);
                throw new MissingFieldException(String.Format(AeronauticalEngine.FixMakeupMissingFieldList, String.Join(",", missingName.ToArray())));
            }
            return dictFieldIndices;
        }

        /// <summary>
        ///  Checks that all the named fields exist; throws a MissingFieldException listing those that don't.
        /// </summary>
        /// <param name="ipFields"> List of Fields</param>
        /// <param name="sFieldNames">Names of the fields to look for</param>
        public static bool GetFieldsValid(IFields ipFields, string[] sFieldNames)
        {
            Dictionary<string, int> dictFieldIndices = new Dictionary<string, int>();
            bool blnValid = true;
            foreach (string sFieldName in sFieldNames)
            {
                dictFieldIndices[sFieldName] = ipFields.FindField(sFieldName);
            }

            if (dictFieldIndices.Count(kv => kv.Value < 0) > 0)
            {
                blnValid = false;
                var missingName = dictFieldIndices.Where(kv => kv.Value < 0).Select(kv => kv.Key);
                throw new MissingFieldException(String.Format(AeronauticalEngine.FixMakeupMissingFieldList, String.Join(",", missingName.ToArray())));
            }
            // This is true whenever the method returns, because a missing field always surfaces as
            // the exception above.
            return blnValid;
        }

        /// <summary>
        /// Tests to see if the value is either NULL or the DBNull.value.
        /// </summary>
        public static bool GetValueIsNull(object oVal)
        {
            return oVal == null || oVal == DBNull.Value ? true : false;
        }

        /// <summary>
        /// Returns the value as a string, or an empty string when it is NULL or DBNull.
        /// </summary>
        public static string NzString(object oVal)
        {
            return GetValueIsNull(oVal) ? string.Empty : oVal.ToString();
        }

        /// <summary>
        /// Buffers only points; any other geometry, or null, is returned unchanged. The point is
        /// projected in place into an azimuthal equidistant system centred on it, so the caller's
        /// point object ends up in projected coordinates, and dBufferDistance is in that system's
        /// linear unit. If an error occurs before Buffer, the input geometry is returned.
        /// </summary>
        public static IGeometry GetBufferedGeometry(IGeometry ipGeometry, double dBufferDistance)
        {
            IGeometry ipBufferedGeom = ipGeometry;
            try
            {
                if (ipBufferedGeom == null)
                    return ipBufferedGeom;

                if (ipBufferedGeom is IPoint)    //project to azimuthal equidistant before buffering
                {
                    if (m_ipPCSToProjectTo == null)
                    {
                        ISpatialReferenceFactory2 ipSpatialReferenceFactory = new SpatialReferenceEnvironmentClass();
                        // An azimuthal equidistant system keeps distances from its centre true, so
                        // a buffer around the centre point has the same radius in every direction.
                        m_ipPCSToProjectTo = (IProjectedCoordinateSystem3)ipSpatialReferenceFactory.CreateProjectedCoordinateSystem((int)esriSRProjCSType.esriSRProjCS_Sphere_AzimuthalEquidistant);
                    }
                    // The central meridian is set from the point's X and the latitude of origin
                    // from its Y, so X and Y are taken to be a longitude and latitude in degrees.
                    m_ipPCSToProjectTo.set_CentralMeridian(false, (ipGeometry as IPoint).X);
                    m_ipPCSToProjectTo.LatitudeOfOrigin = (ipGeometry as IPoint).Y;
                    ipGeometry.Project(m_ipPCSToProjectTo);
                    var ipBufferOp = ipGeometry as ITopologicalOperator;
                    // The buffer polygon stays in this projected system; it is not projected back.
                    ipBufferedGeom = ipBufferOp.Buffer(dBufferDistance);
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException("Utilities", exc);
            }
            return ipBufferedGeom;
        }

        /// <summary>
        /// Builds a cancel tracker tied to a progress dialog owned by window iHWnd; cancelling
        /// works by key press, not by click. The dialog is set up but not shown here. If setup
        /// fails, the error is logged and the tracker is still returned.
        /// </summary>
        public static ITrackCancel GetCancelTracker(int iHWnd, string strTitle)
        {
            ITrackCancel ipTrackCancel = new CancelTrackerClass();
            try
            {
                ipTrackCancel.CancelOnClick = false;
                ipTrackCancel.CancelOnKeyPress = true;

                IProgressDialogFactory pProgDialogFactory = new ProgressDialogFactoryClass();

                var pStepProg = pProgDialogFactory.Create(ipTrackCancel, iHWnd) as IProgressDialog2;

                pStepProg.Animation = esriProgressAnimationTypes.esriProgressSpiral;
                pStepProg.CancelEnabled = true;
                pStepProg.Title = strTitle;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException("Utilities", exc);
            }
            return ipTrackCancel;
        }

        /// <summary>
        /// Creates, titles and shows a cancellable progress dialog with no owner window, then
        /// returns its step progressor for the caller to advance. Exceptions are not caught here.
        /// </summary>
        public static IStepProgressor CreateProgressDialog(ITrackCancel ipCancelTracker, string strToolName)
        {
            IProgressDialogFactory pProgDialogFactory = new ProgressDialogFactoryClass();
            IStepProgressor pStepProgressor = pProgDialogFactory.Create(ipCancelTracker, 0);
            IProgressDialog2 pProgressDlg = pStepProgressor as IProgressDialog2;
            pProgressDlg.Animation = esriProgressAnimationTypes.esriProgressSpiral;
            pProgressDlg.Title = strToolName;

            pProgressDlg = (IProgressDialog2)pStepProgressor;
            pProgressDlg.CancelEnabled = true;
            pProgressDlg.ShowDialog();
            // Resetting after showing clears any cancel left on the tracker from an earlier run,
            // so the new run does not stop at once.
            ipCancelTracker.Reset();
            return pStepProgressor;
        }

        /// <summary>
        /// Returns a trace debugger that writes to a file in the debug log folder when blnDebug is
        /// set, and in the user log folder otherwise. On failure the error is logged and the
        /// debugger is still returned, possibly not turned on.
        /// </summary>
        public static ITraceDebugger InitDebugger(string strLogFileName, bool blnDebug)
        {
            ITraceDebugger ipTrace = new TraceDebuggerClass();
            try
            {
                ipTrace.SetIndentSize(4);
                string strLogPath = blnDebug ? AeroLogPaths.GetDebugLogPath() : AeroLogPaths.GetUserLogPath();
                // Folder and file name are joined by plain concatenation, so the folder path is
                // used exactly as returned, with no separator added.
                ipTrace.SetDebugFile(strLogPath + strLogFileName);
                ipTrace.TurnOn();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(AeronauticalUpdateUtilities).Namespace, exc);
            }
            return ipTrace;
        }

        /// <summary>
        /// Writes one field value and stores the feature only when the text forms differ, also
        /// setting LastUpdate to the current time if the class has that field. Passing iFieldIndx
        /// skips the name lookup, and -1 means look up sFieldName. A missing field changes nothing,
        /// and any exception, including one from a null value, is logged and not rethrown.
        /// </summary>
        public static void StoreFeature(IFeature pFeature, object value, string sFieldName, int iFieldIndx = -1)
        {
            try
            {
                var iDateTimeIx = -1; ;
                if (pFeature != null)
                {
                    iDateTimeIx = pFeature.Fields.FindField("LastUpdate");
                }
                if (iFieldIndx == -1)
                {
                    iFieldIndx = pFeature.Fields.FindField(sFieldName);
                }
                if (iFieldIndx != -1)
                {
                    // The comparison uses ToString on both sides. So an int 5 and a string "5"
                    // match, and a DBNull field matches an empty string; neither case writes
                    // anything.
                    if (pFeature.Value[iFieldIndx].ToString() != value.ToString())
                    {
                        if (iDateTimeIx != -1)
                            pFeature.Value[iDateTimeIx] = DateTime.Now;
                        pFeature.Value[iFieldIndx] = value;
                        pFeature.Store();
                    }
                }
            }
            catch (MissingFieldException exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            catch (InvalidCastException exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
        }

        /// <summary>
        /// Uses the same comparison and assignments as StoreFeature but does not call Store.
        /// Returns true when it changed the feature in memory, leaving Store to the caller. Returns
        /// false when nothing differs, the field is missing or an exception was logged.
        /// </summary>
        public static bool NeedToStoreFeature(IFeature pFeature, object value, string sFieldName, int iFieldIndx = -1)
        {
            try
            {
                var iDateTimeIx = -1; ;
                if (pFeature != null)
                {
                    iDateTimeIx = pFeature.Fields.FindField("LastUpdate");
                }
                if (iFieldIndx == -1)
                {
                    iFieldIndx = pFeature.Fields.FindField(sFieldName);
                }
                if (iFieldIndx != -1)
                {
                    if (pFeature.Value[iFieldIndx].ToString() != value.ToString())
                    {
                        if (iDateTimeIx != -1)
                            pFeature.Value[iDateTimeIx] = DateTime.Now;
                        pFeature.Value[iFieldIndx] = value;
                        return true;
                    }
                }
            }
            catch (MissingFieldException exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            catch (InvalidCastException exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            return false;
        }

        /// <summary>
        /// Projects a point geometry into the given projected coordinate system, or into an azimuthal equidistant one centred on the point when none is given.
        /// </summary>
        /// <param name="ipGeometry">Geometry to project</param>
        /// <param name="ipProjectionSpatialReference">Projected coordinate system to project to</param>
        internal static IGeometry GetProjectedGeometry(IGeometry ipGeometry, ISpatialReference ipProjectionSpatialReference)
        {
            IGeometry ipBufferedGeom = ipGeometry;
            try
            {
                if (ipBufferedGeom == null)
                    return ipBufferedGeom;

                // Any geometry that is not a point is returned unprojected.
                if (ipBufferedGeom is IPoint)
                {
                    if (m_ipPCSToProjectTo == null)
                    {
                        ISpatialReferenceFactory2 ipSpatialReferenceFactory = new SpatialReferenceEnvironmentClass();
                        m_ipPCSToProjectTo = (IProjectedCoordinateSystem3)ipSpatialReferenceFactory.CreateProjectedCoordinateSystem((int)esriSRProjCSType.esriSRProjCS_Sphere_AzimuthalEquidistant);
                    }
                    m_ipPCSToProjectTo.set_CentralMeridian(false, (ipGeometry as IPoint).X);
                    // Unlike buffering, the latitude of origin is 0 and only the central meridian
                    // follows the point. This also changes the shared system GetBufferedGeometry
                    // uses, until that method re-centres it.
                    m_ipPCSToProjectTo.LatitudeOfOrigin = 0;
                    // A supplied spatial reference is used only when it is a projected one; null
                    // or a geographic one falls back to the azimuthal system. The point is
                    // projected in place, and that same object is returned.
                    if (ipProjectionSpatialReference == null || !(ipProjectionSpatialReference is IProjectedCoordinateSystem))
                        ipGeometry.Project(m_ipPCSToProjectTo);
                    else
                        ipGeometry.Project(ipProjectionSpatialReference);
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException("Utilities", exc);
            }
            return ipBufferedGeom;
        }
    }
}
