// Stand-in for the vendor's feature builder geometry properties helper coclass: the parameter lists of the geodesic
// circle and of the buffered segment, as FBFunctionUtilities reads them.
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public class FBGeometryPropertiesHelperClass : IFBGeometryPropertiesHelper
    {
        internal const string CenterPointName = "CenterPoint";
        internal const string RadiusName = "Radius";
        internal const string FromPointName = "FromPoint";
        internal const string ToPointName = "ToPoint";
        internal const string LeftBufferName = "LeftBuffer";
        internal const string RightBufferName = "RightBuffer";
        internal const string EndTypeName = "EndType";

        public IFBEnvironment Environment { get; set; }

        public IFBParameterList CreateFBGeodesicCircleParameters(IFBPointProperties ipCenterPoint, double dRadius,
            esriDirectionUnits eAngularUnits, pltsFBLinearUnits eLinearUnits)
        {
            IFBParameterList ipList = new FBParameterListClass();
            ipList.Add(Parameter(CenterPointName, pltsFBMeasurementType.pltsFBMeasurementTypePoint, eAngularUnits, eLinearUnits, pltsFBValueType.pltsFBValueTypePoint, ipCenterPoint));
            ipList.Add(Parameter(RadiusName, pltsFBMeasurementType.pltsFBMeasurementTypeDistance, eAngularUnits, eLinearUnits, pltsFBValueType.pltsFBValueTypeDouble, dRadius));
            return ipList;
        }

        public IFBParameterList CreateBufferedSegmentParameters2(IFBPointProperties ipFromPoint, IFBPointProperties ipToPoint,
            double dLeftBuffer, double dRightBuffer, pltsFBBufferEndType eEndType, esriDirectionUnits eAngularUnits, pltsFBLinearUnits eLinearUnits)
        {
            IFBParameterList ipList = new FBParameterListClass();
            ipList.Add(Parameter(FromPointName, pltsFBMeasurementType.pltsFBMeasurementTypePoint, eAngularUnits, eLinearUnits, pltsFBValueType.pltsFBValueTypePoint, ipFromPoint));
            ipList.Add(Parameter(ToPointName, pltsFBMeasurementType.pltsFBMeasurementTypePoint, eAngularUnits, eLinearUnits, pltsFBValueType.pltsFBValueTypePoint, ipToPoint));
            ipList.Add(Parameter(LeftBufferName, pltsFBMeasurementType.pltsFBMeasurementTypeDistance, eAngularUnits, eLinearUnits, pltsFBValueType.pltsFBValueTypeDouble, dLeftBuffer));
            ipList.Add(Parameter(RightBufferName, pltsFBMeasurementType.pltsFBMeasurementTypeDistance, eAngularUnits, eLinearUnits, pltsFBValueType.pltsFBValueTypeDouble, dRightBuffer));
            ipList.Add(Parameter(EndTypeName, pltsFBMeasurementType.pltsFBMeasurementTypeOther, eAngularUnits, eLinearUnits, pltsFBValueType.esriFBVTInvalid, eEndType));
            return ipList;
        }

        private static IFBParameter Parameter(string sName, pltsFBMeasurementType eMeasurementType, esriDirectionUnits eAngularUnits,
            pltsFBLinearUnits eLinearUnits, pltsFBValueType eValueType, object vValue)
        {
            IFBParameter ipParameter = new FBParameterClass();
            ipParameter.Initialize(sName, sName, sName, "", eMeasurementType, pltsFBParameterType.pltsFBParameterTypeUserInput,
                eAngularUnits, eLinearUnits, false, eValueType, vValue);
            return ipParameter;
        }
    }
}
