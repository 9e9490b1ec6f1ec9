/*
 * Brings one annotation feature into line with a map scale by running a fixed sequence of calls on
 * a COM annotation utilities object. It reads the class's existing reference scale and gives the
 * feature geometry. It fills empty flag fields, then adjusts leader tolerance, accent bar gap,
 * leader width, sizes, word spacing and margins, in that order. Sizes are updated directly or
 * through the anno updater, depending on whether the annotation class returns a source feature
 * class. Any exception goes to the exception handler and is not rethrown, so callers are not told
 * of a failure.
 */
using System;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Engine;

using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
	/// Implementation of class to resize anno as a function of map scale
	/// </summary>
	internal class AnnoMapScaleHelper : IAnnoMapScaleHelper
	{
        public void UpdateAnnoForMapScale(IAnnotationFeature2 ipAnnotationFeature, int iMapScale, IDisplay ipDisplay, IPCatInstance ipPCatInstance, string sShowItFieldName)
        {
             try
             {
                 IComAnnotationUtilities ipComAnnotationUtils = new ComAnnotationUtilitiesClass();

                IFeature ipFeature = ipAnnotationFeature as IFeature;

                // Read before any resize so the calls below can scale from this old reference
                // scale to iMapScale. Later it is cast to int, so a fractional reference scale is
                // truncated.
                double previousRefScale = ipComAnnotationUtils.GetReferenceScale(ipFeature.Class as IFeatureClass);

                //We will be using the size of the annotation to resize the anno points. 
                ipComAnnotationUtils.GiveGeometryToAnnoFeatureWithoutGeometry(ipAnnotationFeature as IFeature, ipDisplay.DisplayTransformation.SpatialReference);

                 IFields ipFields = ipFeature.Class.Fields;
                 // FindField returns -1 when a field is absent, so either field may be missing and
                 // its default step is then skipped.
                 int idxAnnoSizeChange = ipFields.FindField("AnnoSizeChange");
                 int idxShowItField = ipFields.FindField(sShowItFieldName);

                 if (idxAnnoSizeChange != -1)
                 {
                     // get_Value returns DBNull for an empty field, not null, so this default is
                     // applied when the value is null or DBNull.
                     if (ipFeature.get_Value(idxAnnoSizeChange) == null || Convert.IsDBNull(ipFeature.get_Value(idxAnnoSizeChange)))
                     {
                         // An existing value, including 0, is left as it is; only an empty one is
                         // set to 0.
                         ipFeature.set_Value(idxAnnoSizeChange, 0);
                     }
                 }
                 if (idxShowItField != -1)
                 {
                     if (ipFeature.get_Value(idxShowItField) == null || Convert.IsDBNull(ipFeature.get_Value(idxShowItField)))
                     {
                         // The caller-named show-it field defaults to 1 in the same way. If
                         // sShowItFieldName names no field, nothing is set.
                         ipFeature.set_Value(idxShowItField, 1);
                     }
                 }

                
                 //Adjusts leader tolerance for the output annotation resulting from ConvertToAeroSignText
                 ipComAnnotationUtils.AdjustLeaderTolerance(ipAnnotationFeature as IAnnotationFeature, iMapScale, previousRefScale, ipDisplay);

                 // Here is the magic method to resize the symbol       
                 IToolResultStatistic ipToolResultStat = new ToolResultStatisticClass();

                 // These two resize calls record into the same ipToolResultStat, which is later
                 // handed to AnnoUpdater_Refire when a source class exists.
                 ipComAnnotationUtils.ResizeFeatureAccentBarGap(ipFeature, iMapScale, (int)previousRefScale, ipDisplay, ipToolResultStat);

                 ipComAnnotationUtils.ResizeFeatureLeaderWidthFunction(ipFeature, iMapScale, (int)previousRefScale, ipDisplay, ipToolResultStat);

                IFeatureClass fc = ipComAnnotationUtils.GetSourceFeatureClass(ipFeature.Class as IFeatureClass);

                // When no source feature class is returned, sizes are updated here only if
                // AnnoFeatureNeedsResizing reports true.
                if (fc == null)
                {
                    bool needsResize = ipComAnnotationUtils.AnnoFeatureNeedsResizing(ipAnnotationFeature as IAnnotationFeature);
                    if (needsResize)
                    {
                        ipComAnnotationUtils.UpdateAnnoSizes(ipFeature, iMapScale);

                    }
                }
                 


                ipComAnnotationUtils.SetWordSpacing(ipFeature, ipDisplay, 100);

                // The source class is looked up again after word spacing. With no source class,
                // UpdateAnnoSizes runs here regardless of the earlier check. With a source class,
                // AnnoUpdater_Refire is used instead.
                fc = ipComAnnotationUtils.GetSourceFeatureClass(ipFeature.Class as IFeatureClass);

                if (fc == null)
                {
                    ipComAnnotationUtils.UpdateAnnoSizes(ipFeature, iMapScale);
                }
                else
                {
                    ipComAnnotationUtils.AnnoUpdater_Refire(ipAnnotationFeature as IAnnotationFeature, ipToolResultStat, iMapScale, ipDisplay);
                }
                

                // Margins are adjusted last, after every size and spacing change.
                ipComAnnotationUtils.AdjustAnnoMargins(ipAnnotationFeature as IFeature, iMapScale, ipDisplay);


             }
             catch (Exception ex)
             {
				 // The error is logged under this class's namespace and swallowed. Steps after the
				 // failing call are skipped, and the feature keeps whatever changes were already
				 // made.
				 ExceptionHandler.HandleException(this.GetType().Namespace, ex);
             }
        }
	}
}
