/*
 * Captures a navaid feature's geometry, identifier and optional client key as plain values that
 * remain usable after the feature is released.
 */
using System;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;

namespace ESRI.Production.Aviation.WelreTo
{
    public class Navaid_FFRFeature
    {
        public string NavIdent
        {
            get;
            private set;
        }

        public string ClientKey
        {
            get;
            private set;
        }
        
        public IGeometry FeatureGeometry
        {
            get;
            private set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ipFeature">Navaid feature</param>
        /// <param name="iNavIdentIndex">Navigation identifier index</param>
        /// <param name="iClientKeyIndex">Client key index, -1 if not available</param>
        public Navaid_FFRFeature(IFeature ipFeature, int iNavIdentIndex, int iClientKeyIndex = -1)
        {
            try
            {
                // ShapeCopy returns a separate geometry, so the snapshot does not share the
                // feature's shape object.
                FeatureGeometry = ipFeature.ShapeCopy;
                NavIdent = SummaryTableUtilities.GetValue<string>(ipFeature, iNavIdentIndex, "");
                // An index of -1 means there is no client key field and gives an empty key.
                ClientKey = ((iClientKeyIndex == -1) ? "" : SummaryTableUtilities.GetValue<string>(ipFeature, iClientKeyIndex, ""));
            }
            catch (Exception ex)
            {
                // The error is handled, not rethrown, so properties set before the failure keep
                // their values and the rest stay null.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
    }
}
