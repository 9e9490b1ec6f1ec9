/*
 * Builds a file geodatabase holding a charted radial-bearing feature class, the tables it is
 * joined to and coded value domains for each make-up field, then runs FixMakeupEngine over every
 * charted radial and checks the codes it writes. The one Codes table both creates the domains and
 * gives the expected codes, so the two stay in step. Two radials are set up: one from a VOR whose
 * reference point is the start of a route, and one from an NDB whose reference point starts no
 * route.
 */
using System.IO;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.11: fix make-up values of the chart's radial bearings, worked out from the route, navaid and holding
    /// tables the engine joins.
    /// </summary>
    public class FixMakeupTests
    {
        /// <summary>
        /// These keys tie the rows together: RadialBearing_C.MASTER_ID names a RadialBearing GFID,
        /// whose NAVAIDSYSTEM_ID names a NavaidSystem row and whose REFERENCEPOINT_ID is compared
        /// with ATSRoute.STARTPOINT_ID.
        /// </summary>
        private const string OnRoute = "{11111111-0000-0000-0000-000000000001}";
        private const string FromNdb = "{11111111-0000-0000-0000-000000000002}";
        private const string Fix = "{22222222-0000-0000-0000-000000000001}";
        private const string Ndb = "{33333333-0000-0000-0000-000000000001}";
        private const string Vor = "{33333333-0000-0000-0000-000000000002}";
        private const string Map = "ENR-1";

        /// <summary>
        /// The first entry of each array is the domain name and the rest are its value names in
        /// code order.
        /// </summary>
        private static readonly string[][] Codes =
        {
            new[] { "Code_Makeup_Symbol", "No Symbol", "Arrow End", "Arrow Start", "No Arrowhead", "ILS Medium", "Back Course Medium" },
            new[] { "Code_Makeup_Bearing", "No Bearing", "Bearing", "Inverse Bearing" },
            new[] { "Code_Makeup_FacArrow", "No Facility Arrow", "Facility Arrow Right", "Facility Arrow Left" },
            new[] { "Code_Makeup_FacBoat", "No Facility Boat" },
            new[] { "Code_Makeup_DME", "No DME Boat", "DME Boat Bottom Right" },
            new[] { "Code_MakeUp_Color", "Black", "Brown", "Blue" }
        };

        /// <summary>The code a domain gives a name (codes are 0, 1, 2, ... in the order above).</summary>
        private static short Code(string domain, string name)
        {
            // Example: Code("Code_Makeup_Symbol", "Arrow Start") finds index 3 and returns 2. An
            // unknown name gives -2 and an unknown domain gives -1, and no domain uses either
            // code, so a misspelled name makes the assertion fail.
            foreach (string[] d in Codes)
                if (d[0] == domain)
                    return (short)(System.Array.IndexOf(d, name) - 1);
            return -1;
        }

        [Fact]
        public void FixMakeup_OnRouteAndNdbRadialsGetTheirSymbolBearingAndColor()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "fix.gdb");
            IFeatureWorkspace workspace = TestStore.Create(gdb,
                "RadialBearing_C:point:MASTER_ID=g,MAPID_TXT,COLOR_CODE=h,DME_CODE=h,FACILITYARROW_CODE=h,FACILITYBOAT_CODE=h,BEARING_CODE=h,SYMBOL_CODE=h",
                "RadialBearing:table:COURSE_VAL=d,DISTHORZ_VAL=d,NAVAIDSYSTEM_ID=g,REFERENCEPOINTCLASS_CODE=i,REFERENCEPOINT_ID=g",
                "ATSRoute:table:STARTPOINT_ID=g,ENDPOINT_ID=g,MAGTRACK_VAL=d,REVERSEMAGTRACK_VAL=d",
                "NavaidSystem:table:SUBTYPE_CODE=i",
                "NavaidComponent:table:USEBACKCOURSE_CODE",
                "NavaidAssociation:table:NAVAIDSYSTEM_ID=g,NAVAIDCOMPONENT_ID=g",
                "HoldingPattern:table:NAVAIDSYSTEM_ID=g,OUTBOUNDCOURSETYPE_CODE");
            foreach (string[] d in Codes)
            {
                ICodedValueDomain domain = new CodedValueDomainClass();
                ((IDomain)domain).Name = d[0];
                ((IDomain)domain).FieldType = esriFieldType.esriFieldTypeSmallInteger;
                // Index 0 holds the domain name, so the name at index i gets code i - 1, matching
                // Code.
                for (int i = 1; i < d.Length; i++)
                    domain.AddCode((short)(i - 1), d[i]);
                ((IWorkspaceDomains)workspace).AddDomain((IDomain)domain);
            }

            // A VOR radial defining a fix on a route (its course is the route's track), and an NDB radial off any route.
            TestStore.Add(workspace, "NavaidSystem", null, "GFID", Vor, "SUBTYPE_CODE", 7);
            TestStore.Add(workspace, "NavaidSystem", null, "GFID", Ndb, "SUBTYPE_CODE", 3);
            // Its REFERENCEPOINT_ID equals the route's STARTPOINT_ID below. Its course is 91 while
            // the route's track is 90.
            TestStore.Add(workspace, "RadialBearing", null, "GFID", OnRoute, "COURSE_VAL", 91.0, "DISTHORZ_VAL", 0.0, "NAVAIDSYSTEM_ID", Vor, "REFERENCEPOINTCLASS_CODE", 1, "REFERENCEPOINT_ID", Fix);
            // This reference point matches no ATSRoute row, so this radial is off any route.
            TestStore.Add(workspace, "RadialBearing", null, "GFID", FromNdb, "COURSE_VAL", 200.0, "DISTHORZ_VAL", 0.0, "NAVAIDSYSTEM_ID", Ndb, "REFERENCEPOINTCLASS_CODE", 1, "REFERENCEPOINT_ID", "{99999999-0000-0000-0000-000000000009}");
            // Only STARTPOINT_ID links this route to a radial. Its end point matches no row.
            TestStore.Add(workspace, "ATSRoute", null, "STARTPOINT_ID", Fix, "ENDPOINT_ID", "{88888888-0000-0000-0000-000000000008}", "MAGTRACK_VAL", 90.0, "REVERSEMAGTRACK_VAL", 270.0);
            // Add returns the new object id, which is later read back with GetFeature.
            int onRoute = TestStore.Add(workspace, "RadialBearing_C", TestStore.Point(0, 0), "MASTER_ID", OnRoute, "MAPID_TXT", Map);
            int fromNdb = TestStore.Add(workspace, "RadialBearing_C", TestStore.Point(1, 1), "MASTER_ID", FromNdb, "MAPID_TXT", Map);

            // One progressor is shared by the cancel tracker, the engine and the domain reader.
            IStepProgressor progressor = new StepProgressorClass();
            ITrackCancel cancel = new CancelTrackerClass();
            cancel.Progressor = progressor;
            FixMakeupEngine engine = new FixMakeupEngine(workspace, Map, progressor);
            FixMakeupDomains domains = new FixMakeupDomains((IWorkspaceDomains)workspace, progressor);
            IFeatureClass charted = workspace.OpenFeatureClass("RadialBearing_C");
            // A null filter selects every charted radial, so both features are processed in one
            // call.
            ISelectionSet selection = charted.Select(null, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, (IWorkspace)workspace);

            // Codes that were NULL get values, so the annotation must be made again.
            Assert.True(engine.PopulateFixMakeupValues(selection, domains, null, cancel));

            IFeature route = charted.GetFeature(onRoute);
            Assert.Equal(Code("Code_Makeup_Symbol", "No Symbol"), Value(route, "SYMBOL_CODE"));
            Assert.Equal(Code("Code_Makeup_Bearing", "No Bearing"), Value(route, "BEARING_CODE"));
            Assert.Equal(Code("Code_Makeup_FacArrow", "Facility Arrow Right"), Value(route, "FACILITYARROW_CODE"));
            Assert.Equal(Code("Code_MakeUp_Color", "Black"), Value(route, "COLOR_CODE"));
            Assert.Equal(Code("Code_Makeup_DME", "No DME Boat"), Value(route, "DME_CODE"));

            // The NDB radial's DME code is not checked.
            IFeature ndb = charted.GetFeature(fromNdb);
            Assert.Equal(Code("Code_Makeup_Symbol", "Arrow Start"), Value(ndb, "SYMBOL_CODE"));
            Assert.Equal(Code("Code_Makeup_Bearing", "Inverse Bearing"), Value(ndb, "BEARING_CODE"));
            Assert.Equal(Code("Code_Makeup_FacArrow", "No Facility Arrow"), Value(ndb, "FACILITYARROW_CODE"));
            Assert.Equal(Code("Code_MakeUp_Color", "Brown"), Value(ndb, "COLOR_CODE"));
        }

        /// <summary>
        /// Convert.ToInt16 throws on DBNull, so a field the engine left NULL fails the test with an
        /// exception rather than comparing unequal.
        /// </summary>
        private static short Value(IFeature feature, string field)
        {
            return System.Convert.ToInt16(feature.get_Value(feature.Fields.FindField(field)));
        }

    }
}
