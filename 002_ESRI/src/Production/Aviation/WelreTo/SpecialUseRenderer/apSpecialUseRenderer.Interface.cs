using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.SpecialUseRenderer
{
    //AP1B used to have a symbol size of 4,999,999,999sm, but that changed to 4,000,000,000. We didn't account for this when we went from ArcMap
    //to ArcPro. That's why this is hard-coded now.
    public partial class apSpecialUseRenderer : IAeroProcess
    {
        private ITrackCancel m_pTrackCancel;
        private IProductionDatabase m_pProductionDatabase;
        private IPCatInstanceList m_ipPCatInstanceList;
        /// <summary>
        /// Set in Init from the cancel tracker's progressor, and used for both loading and
        /// per-chart progress.
        /// </summary>
        private IStepProgressor m_pStepProg;
        private IToolResultStatisticCollection m_ipToolResultStatisticCollection;
        private const double c_lSuaSymbolWidthPageInches = 0.075;
        private IFeatureClass m_ipSpecialUseAirspaceFeatureClass;
        private ISpatialReference m_pSpRefEqArea;

        /// <summary>
        /// Keys for the per-chart counts stored in each tool result statistic.
        /// </summary>
        private const string c_strFeaturesToProcess = "Features to Process";
        private const string c_strFeaturesUpToDate = "Features Up-to-date";
        private const string c_strFeaturesUpdated = "Features Updated";
    }
}
