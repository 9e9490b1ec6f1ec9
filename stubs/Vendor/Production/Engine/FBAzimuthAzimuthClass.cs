// Stand-in for the vendor's feature builder azimuth-azimuth function coclass: the lines from two points along their
// azimuths to where the azimuths meet (within the spatial cutoff, meters).
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public class FBAzimuthAzimuthClass : BaseFBFunction
    {
        internal const string Point1Name = "InPoint1";
        internal const string Point2Name = "InPoint2";
        internal const string Azimuth1Name = "InAzimuth1";
        internal const string Azimuth2Name = "InAzimuth2";

        private static readonly IFBParameterList s_ipParameterList = CreateParameters();

        public FBAzimuthAzimuthClass()
            : base("FBAzimuthAzimuth", "Azimuth Azimuth", "", 0)
        {
        }

        private static IFBParameterList CreateParameters()
        {
            IFBParameterList ipList = new FBParameterListClass();
            Add(ipList, "Point 1", Point1Name, pltsFBMeasurementType.pltsFBMeasurementTypePoint, pltsFBValueType.pltsFBValueTypePoint, null);
            Add(ipList, "Point 2", Point2Name, pltsFBMeasurementType.pltsFBMeasurementTypePoint, pltsFBValueType.pltsFBValueTypePoint, null);
            Add(ipList, "Azimuth 1", Azimuth1Name, pltsFBMeasurementType.pltsFBMeasurementTypeAngle, pltsFBValueType.pltsFBValueTypeDouble, 0.0);
            Add(ipList, "Azimuth 2", Azimuth2Name, pltsFBMeasurementType.pltsFBMeasurementTypeAngle, pltsFBValueType.pltsFBValueTypeDouble, 0.0);
            Add(ipList, "Spatial Cutoff", Constants.SpatialCutoff, pltsFBMeasurementType.pltsFBMeasurementTypeDistance, pltsFBValueType.pltsFBValueTypeDouble, 0.0);
            return ipList;
        }

        private static void Add(IFBParameterList ipList, string sDisplayName, string sName, pltsFBMeasurementType eMeasurementType, pltsFBValueType eValueType, object vDefault)
        {
            IFBParameter ipParameter = new FBParameterClass();
            ipParameter.Initialize(sDisplayName, sName, sDisplayName, "", eMeasurementType, pltsFBParameterType.pltsFBParameterTypeUserInput,
                esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLinearUnitsMeters, false, eValueType, vDefault);
            ipList.Add(ipParameter);
        }

        public override IFBParameterList ParameterInfo
        {
            get { return s_ipParameterList.Clone(); }
        }

        public override bool Execute(IFBFunctionSettings ipFBFunctionSettings, ref IFBParameterList ipParameterList, ref IGPMessages ipMessages)
        {
            if (!base.Execute(ipFBFunctionSettings, ref ipParameterList, ref ipMessages))
                return false;
            m_ipFBGeometryCollection.RemoveAll();
            IFBFunctionUtilities ipUtilities = new FBFunctionUtilitiesClass();
            ipUtilities.Environment = m_ipFBEnvironment;
            IFBPointProperties ipPoint1 = ipParameterList.GetParameterByName(Point1Name).Value as IFBPointProperties;
            IFBGeometryCollection ipResult = ipUtilities.AzimuthAzimuth(ipFBFunctionSettings.GetSpatialLibrary(), ref ipParameterList,
                ipPoint1.Point.SpatialReference, m_strDisplayName, "", "");
            for (int i = 0; i < ipResult.Count; i++)
            {
                IFBGeometry ipGeometry = ipResult.GetFBGeometry(i);
                AddProperties(ref ipGeometry, ipParameterList);
                m_ipFBGeometryCollection.Add(ipGeometry);
            }
            return m_ipFBGeometryCollection.Count > 0;
        }

        public override bool Validate(IFBParameterList ipParameterList, ref IGPMessages ipMessages)
        {
            return base.Validate(ipParameterList, ref ipMessages)
                && ValidatePointsForNull(ipParameterList, ref ipMessages, Point1Name, Point2Name);
        }
    }
}
