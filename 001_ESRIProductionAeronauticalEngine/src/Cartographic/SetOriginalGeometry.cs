using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.Cartographic
{
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class SetOriginalGeometry
    {
        /// <summary>
        /// Resets the selected features to the geometry of their master features
        /// </summary>
        /// <param name="selectSet">A selection set to run against the feature layer</param>
        public string SetSelectionOriginalGeometry(ISelectionSet selectSet, ITrackCancel trackCancel, IToolResultStatisticCollection ipToolResults)
        {
            // The success message is replaced by the exception's message when an exception is
            // caught below; the exception is also logged by the exception handler.
            string success = AeronauticalEngine.ReturnSuccessMessage;
            bool blnRunTool = true;

            try
            {
                ISelectionSet2 ipSelSet = selectSet as ISelectionSet2;

                if (ipSelSet != null)
                {
                    //get the session enviroment
                    IPDEnvironment pdEnv = AeroReferenceUtilities.PDEnvironment;
                    ICursor ipCursor;
                    // Opens an update cursor over the selection so each reset feature can be
                    // written back through UpdateFeature.
                    ipSelSet.Update(null, false, out ipCursor);

                    if (blnRunTool && ipCursor != null)
                    {
                        //setup a counter to create a statistic for SetOriginalGeom
                        long lngLinesReset = 0;

                        IFeatureCursor ipFeatureCur = ipCursor as IFeatureCursor;

                        IFeature ipFeature = ipFeatureCur.NextFeature();
                        IFeature ipMasterFeature = null;
                        IPropertySet ipPropertySet;
                        IToolResultStatistic ipToolResultStat = null;

                        while (blnRunTool && ipFeature != null)
                        {
                            //update the line counter for the statistics
                            lngLinesReset++;

                            // Returns null when no master feature is found; such features are left
                            // unchanged and are not written back.
                            ipMasterFeature = CartographicUtilities.GetAISMasterFeature(ipFeature);

                            if (ipMasterFeature != null)
                            {
                                CopyGeometry(ipMasterFeature, ref ipFeature);

                                //we need to set the RouteOffSet equal to 0. Since the original lines will not be smoothed or short changed during processing
                                int fieldIndex = ipFeature.Fields.FindField("RouteOffset_Val");
                                if (fieldIndex >= 0)
                                {
                                    ipFeature.set_Value(fieldIndex, 0);
                                }

                                // Writes the new shape and offset through the update cursor; this
                                // only persists if the caller has an edit session open.
                                ipFeatureCur.UpdateFeature(ipFeature);
                            }

                            ipFeature = ipFeatureCur.NextFeature();
                            // Cancellation is checked after the next feature is fetched, so the
                            // current feature is always finished before the loop stops.
                            if (trackCancel != null)
                            {
                                if (!trackCancel.Continue())
                                {
                                    blnRunTool = false;
                                }
                            }

                        }//End While

                        // The statistic is added even after a cancel, and then it carries the
                        // partial count.
                        ipToolResultStat = new ToolResultStatisticClass();
                        ipToolResultStat.GroupKeyword = AeronauticalEngine.LineBypassGroupKeyword;
                        ipToolResultStat.LayerName = AeronauticalEngine.LineBypassResetLines;
                        ipPropertySet = new PropertySetClass();
                        ipPropertySet.SetProperty(AeronauticalEngine.LineBypassLinesReset, lngLinesReset);
                        ipToolResultStat.PropertySet = ipPropertySet;
                        ipToolResults.Add(ipToolResultStat);
                    }//End If
                }
            }
            catch (Exception ex)
            {
                //log the message
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                success = ex.Message;
            }

            ////return success or failure
            return success;
        }


        /// <summary>
        /// Copies the geometry from one feature to another
        /// </summary>
        /// <param name="parentFeature">contains the origianl geometry</param>
        /// <param name="childFeature">the chart feature</param>
        public void CopyGeometry(IFeature parentFeature, ref IFeature childFeature)
        {
            try
            {
                if (parentFeature != null && childFeature != null)
                {
                    //dont copy if the geometry types are different.
                    if (parentFeature.ShapeCopy.GeometryType == childFeature.ShapeCopy.GeometryType)
                    {
                        // ShapeCopy returns a fresh copy, so assigning it to the child does not
                        // share a geometry object with the master.
                        IGeometry parentGeom = parentFeature.ShapeCopy;

                        parentGeom.SpatialReference = parentFeature.ShapeCopy.SpatialReference;

                        childFeature.Shape = parentGeom;
                    }

                }
            } 
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

    }
}
