// Stand-in for the host's SpatialReferenceEnvironment coclass: the factory of coordinate systems, units,
// projections and parameters by their factory codes.
using System;
using System.IO;

namespace ESRI.ArcGIS.Geometry
{
    [System.Runtime.InteropServices.Guid("13C0F42C-E54E-44FF-806C-22110E9AE856")]
    public class SpatialReferenceEnvironmentClass : ISpatialReferenceFactory3, SpatialReferenceEnvironment
    {
        public IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int gcsType)
        {
            return SpatialReferences.CreateGeographic(gcsType);
        }

        public IProjectedCoordinateSystem CreateProjectedCoordinateSystem(int pcsType)
        {
            return SpatialReferences.CreateProjected(pcsType);
        }

        public IUnit CreateUnit(int unitType)
        {
            string name;
            double per;
            if (SpatialReferences.AngularUnit(unitType, out name, out per))
                return new AngularUnitClass(unitType);
            return new LinearUnitClass(unitType);
        }

        public IProjection CreateProjection(int projectionType)
        {
            return new ProjectionClass(projectionType);
        }

        public IParameter CreateParameter(int parameterType)
        {
            return new ParameterClass(parameterType);
        }
    }
}
