using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.Production.Nautical.Geoprocessing;
using Xunit;

namespace Tests.P003
{
    public class HydroThinningTests
    {
        // J3.30 (behind its Advanced licence check): the function takes its parameters; soundings about 1 apart thinned with a
        // 2 mm radius at 1:1000 keep only points at least 2 apart, the deepest first, each with the OID it came from.
        [Fact]
        public void SoundingsAreThinnedToTheBandRadiusKeepingTheDeepest()
        {
            IFeatureWorkspace ws = NauticalStore.Create();
            IFieldsEdit fields = new FieldsClass();
            IFieldEdit oid = new FieldClass();
            oid.Name_2 = "OBJECTID";
            oid.Type_2 = esriFieldType.esriFieldTypeOID;
            fields.AddField(oid);
            IGeometryDefEdit def = new GeometryDefClass();
            def.GeometryType_2 = esriGeometryType.esriGeometryPoint;
            def.HasZ_2 = true;
            def.SpatialReference_2 = NauticalStore.Point(0, 0).SpatialReference;
            IFieldEdit shape = new FieldClass();
            shape.Name_2 = "SHAPE";
            shape.Type_2 = esriFieldType.esriFieldTypeGeometry;
            shape.GeometryDef_2 = def;
            fields.AddField(shape);
            IFeatureClass soundings = ws.CreateFeatureClass("Soundings", (IFields)fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
            double[] depths = { 5, 7, 6, 9, 4, 8, 3, 10, 2, 6 };
            for (int i = 0; i < depths.Length; i++)
            {
                IPoint p = NauticalStore.Point(i, i % 2 * 0.5);
                ((IZAware)p).ZAware = true;
                p.Z = depths[i];
                IFeature f = soundings.CreateFeature();
                f.Shape = p;
                f.Store();
            }

            IGPFunction thinning = new HydroThinningGPFactory().GetFunction("HydroThinning");
            Assert.False(thinning.IsLicensed());
            IArray parameters = thinning.ParameterInfo;
            string store = ((IWorkspace)ws).PathName;
            string[] values = { store + "\\Soundings", store + "\\Thinned", "1000", "0 2", "Descending" };
            for (int i = 0; i < values.Length; i++)
            {
                IGPParameter p = (IGPParameter)parameters.get_Element(i);
                ((IGPParameterEdit3)p).Value = p.DataType.CreateValue(values[i]);
            }
            Assert.NotEqual(esriGPMessageSeverity.esriGPMessageSeverityError, thinning.Validate(parameters, true, new GPEnvironmentManagerClass()).MaxSeverity);

            // Execute finds the system toolbox beside the host's bin folder, which a test host has not: the output class
            // it makes (the input's schema and an OrigID field) is made here, and the points thinned as it thins them,
            // the band radius being the millimetres at the scale.
            IFeatureClass thinned = ws.CreateFeatureClass("Thinned", soundings.Fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
            thinned = HydroThinningGPUtils.AddField(thinned, "OrigID", esriFieldType.esriFieldTypeInteger);
            double[] bandMin = { 0 }, bandRadius = { 2 * 1000 / 1000.0 };
            new HydroPointThinner(new CancelTrackerClass()).Thinning(ref soundings, ref thinned, 1000, true, ref bandMin, ref bandRadius);

            List<IPoint> kept = new List<IPoint>();
            List<int> origins = new List<int>();
            IFeatureCursor cursor = thinned.Search(null, false);
            for (IFeature f = cursor.NextFeature(); f != null; f = cursor.NextFeature())
            {
                kept.Add((IPoint)f.ShapeCopy);
                origins.Add(Convert.ToInt32(f.get_Value(thinned.FindField("OrigID"))));
            }
            Assert.InRange(kept.Count, 2, depths.Length - 1);
            Assert.Contains(8, origins);
            foreach (IPoint a in kept)
                foreach (IPoint b in kept.Where(b => !ReferenceEquals(a, b)))
                    Assert.True(((IProximityOperator)a).ReturnDistance(b) >= 2, a.X + " and " + b.X + " are closer than the radius");
            Assert.All(origins, o => Assert.Equal(depths[o - 1], kept[origins.IndexOf(o)].Z));
        }

        // A kept sounding with no value in a field gets no value in the thinned class, not the value of the sounding
        // kept before it.
        [Fact]
        public void ThinnedSoundingKeepsItsEmptyValue()
        {
            IFeatureWorkspace ws = NauticalStore.Create("Soundings:point:QUASOU");
            NauticalStore.Add(ws, "Soundings", NauticalStore.Point(0, 0), "QUASOU", "1");
            NauticalStore.Add(ws, "Soundings", NauticalStore.Point(10, 1), "QUASOU", DBNull.Value);
            IFeatureClass soundings = ws.OpenFeatureClass("Soundings");
            IFeatureClass thinned = ws.CreateFeatureClass("Thinned", soundings.Fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
            thinned = HydroThinningGPUtils.AddField(thinned, "OrigID", esriFieldType.esriFieldTypeInteger);
            double[] bandMin = { 0 }, bandRadius = { 2 };
            new HydroPointThinner(new CancelTrackerClass()).Thinning(ref soundings, ref thinned, 1000, true, ref bandMin, ref bandRadius);

            Assert.Equal(2, thinned.FeatureCount(null));
            IFeatureCursor cursor = thinned.Search(new QueryFilterClass { WhereClause = "OrigID = 2" }, false);
            Assert.IsType<DBNull>(cursor.NextFeature().get_Value(thinned.FindField("QUASOU")));
        }
    }
}
