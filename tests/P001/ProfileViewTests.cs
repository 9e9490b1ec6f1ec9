/*
 * Tests for the ICAO profile builder fill a small aeronautical geodatabase through TestStore and
 * load one procedure's legs with AeroProfileBuilder. They then check either the group element that
 * GenerateProfile places on a page layout or the leg data the builder read. The builder is built
 * with a where clause on TerminalProcedure, and the tests add every row before constructing it.
 * ProfileSettings is a plain property holder for the element settings interface, with each symbol
 * and font starting as a new default object so that none is null when read. DrawTurn is tested on
 * a single path element, apart from any builder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Elements;
using ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.16 (ICAO profile view): the profile of a procedure's checked legs (approach, final, missed approach) is
    /// drawn on the page layout as one group: frame, tray and runway, a fix a leg with its ident, altitude and
    /// distance, a path a leg with its course.
    /// </summary>
    public class ProfileViewTests
    {
        /// <summary>The profile settings of the chart's element tool.</summary>
        private sealed class ProfileSettings : IAeroICAOProfileElementSettings
        {
            /// <summary>
            /// Units and sizes default to zero; the generating test sets the ones that shape the
            /// layout.
            /// </summary>
            public aeroElementLinearUnits ProfileDimensionUnits { get; set; }
            public double ProfileWidth { get; set; }
            public double ProfileHeight { get; set; }
            /// <summary>
            /// Each symbol, font and color starts as a fresh library object instead of null.
            /// </summary>
            public IFillSymbol ProfileFrameFillSymbol { get; set; } = new SimpleFillSymbolClass();
            public double ProfileBottomMargin { get; set; }
            public ICartographicLineSymbol TrayLineSymbol { get; set; } = new CartographicLineSymbolClass();
            public IFillSymbol RunwaySymbol { get; set; } = new SimpleFillSymbolClass();
            public double RunwayWidth { get; set; }
            public double RunwayHeight { get; set; }
            public double RunwayMarginOffsetPercent { get; set; }
            public stdole.IFontDisp ScaleBarDistanceLabelFont { get; set; } = new stdole.StdFontClass();
            public ICartographicLineSymbol DefaultVerticalLineSymbol { get; set; } = new CartographicLineSymbolClass();
            public ICartographicLineSymbol PVNoFixLineSym { get; set; } = new CartographicLineSymbolClass();
            public ICartographicLineSymbol InitialFixLineSymbol { get; set; } = new CartographicLineSymbolClass();
            public ICartographicLineSymbol PLMissedAppLineSym { get; set; } = new CartographicLineSymbolClass();
            public IMarkerSymbol FinalAppFixSym { get; set; } = new SimpleMarkerSymbolClass();
            public IMarkerSymbol VisualDescentPointSym { get; set; } = new SimpleMarkerSymbolClass();
            public IMarkerSymbol HeadingArrowSym { get; set; } = new SimpleMarkerSymbolClass();
            public stdole.IFontDisp AltitudeFont { get; set; } = new stdole.StdFontClass();
            public ICartographicLineSymbol AltitudeBarSymbol { get; set; } = new CartographicLineSymbolClass();
            public ICartographicLineSymbol LeaderLineSymbol { get; set; } = new CartographicLineSymbolClass();
            public IRgbColor DefaultColor { get; set; } = new RgbColorClass();
            public ITextSymbol AltitudeTextSymbol { get; set; } = new TextSymbolClass();
            public ITextSymbol HeadingTextSymbol { get; set; } = new TextSymbolClass();
            public ITextSymbol IdentTextSymbol { get; set; } = new TextSymbolClass();
            public ITextSymbol DistanceTextSymbol { get; set; } = new TextSymbolClass();
            public aeroProfileIdentDisplayOrder IdentDisplayOrder { get; set; }
            public aeroProfileLocalizerDisplayStyle LocalizerDisplayStyle { get; set; }
            public IFillSymbol ILSMLSSymbol { get; set; } = new SimpleFillSymbolClass();
            public IFillSymbol MarkerBeaconSymbol { get; set; } = new SimpleFillSymbolClass();
        }

        private static IPoint Point(double x, double y)
        {
            IPoint point = new PointClass();
            point.PutCoords(x, y);
            return point;
        }

        [Fact]
        public void GenerateProfile_DrawsTheCheckedLegsOfTheProcedure()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "profile.gdb");
            // Schema for the profile: procedure, legs, leg points, and the three kinds of point
            // that legs refer to. REFERENCEPOINTCLASS_CODE is marked =h.
            IFeatureWorkspace workspace = TestStore.Create(gdb,
                "TerminalProcedure:table:DESIGNATOR_TXT,ADHP_ID,APPROACHCOURSE_VAL=d",
                "ProcedureLeg:polyline:TERMINALPROCEDURE_ID,TRANSITIONIDENT_TXT,TYPE_CODE,ROLEFIX_CODE,DIST_VAL=d,COURSE_VAL=d,VERTICALANGLE_VAL=d,"
                    + "DESCRDISTVERT_CODE,DISTVERTLOWER_UOM,DISTVERTLOWER_VAL=d,DISTVERTUPPER_UOM,DISTVERTUPPER_VAL=d,ARINCSEQUENCE_VAL=d,IDENT_TXT",
                "ProcedureLegPoint:point:TERMINALPROCEDURE_ID,PROCEDURELEG_ID,ROLEFIX_CODE,REFERENCEPOINT_ID,REFERENCEPOINTCLASS_CODE=h,POSITION_CODE",
                "DesignatedPoint:point:IDENT_TXT", "ADHPThreshold:point:DESIGNATOR_TXT", "ADHP:point:IDENT_TXT,NAME_TXT,MAGNETICVARIATION_VAL=d");
            // Nine GFIDs that differ only in their last character. The range stops at 9 because i
            // = 10 would add a digit and break the GUID form.
            string[] id = Enumerable.Range(1, 9).Select(i => "{F0000000-0000-0000-0000-00000000000" + i + "}").ToArray();
            // id[6] to id[8] are kept for the three legs.
            string procedure = id[0], airport = id[1], rosso = id[2], verde = id[3], threshold = id[4], nero = id[5];
            // An approach course of 272 points roughly west, and the text assertions below expect
            // 272 as each leg's course.
            TestStore.Add(workspace, "TerminalProcedure", null, "GFID", procedure, "DESIGNATOR_TXT", "ILS RWY 27", "ADHP_ID", airport, "APPROACHCOURSE_VAL", 272.0);
            TestStore.Add(workspace, "ADHP", Point(10, 50), "GFID", airport, "IDENT_TXT", "EADD", "NAME_TXT", "DEMO INTL", "MAGNETICVARIATION_VAL", 2.0);
            // The fixes lie on latitude 50 from east to west: ROSSO 10.3, VERDE 10.15, threshold
            // 10.05. NERO at 9.8 lies past the threshold, for the missed approach.
            TestStore.Add(workspace, "DesignatedPoint", Point(10.3, 50), "GFID", rosso, "IDENT_TXT", "ROSSO");
            TestStore.Add(workspace, "DesignatedPoint", Point(10.15, 50), "GFID", verde, "IDENT_TXT", "VERDE");
            TestStore.Add(workspace, "ADHPThreshold", Point(10.05, 50), "GFID", threshold, "DESIGNATOR_TXT", "27");
            TestStore.Add(workspace, "DesignatedPoint", Point(9.8, 50), "GFID", nero, "IDENT_TXT", "NERO");
            // Leg, phase, role, from, from class (2 designated point, 1 threshold), to, to class, distance (NM), altitude (ft), sequence.
            object[][] legs =
            {
                new object[] { id[6], "APPROACH", "IAF", rosso, 2, verde, 2, 6.0, 3000.0, 10.0 },
                new object[] { id[7], "FINAL", "FAF", verde, 2, threshold, 1, 5.0, 1600.0, 20.0 },
                new object[] { id[8], "MISSED", "MAHF", threshold, 1, nero, 2, 8.0, 4000.0, 30.0 },
            };
            // Each leg gets one ProcedureLeg row plus a START and an END leg point. The START
            // point carries the role code; the END point does not.
            foreach (object[] leg in legs)
            {
                // All three legs get identical line geometry, so the legs differ only in their
                // attributes.
                IPolyline line = new PolylineClass();
                line.FromPoint = Point(10, 50);
                line.ToPoint = Point(10.1, 50);
                // Lower and upper altitudes are both leg[8] in feet, and ARINCSEQUENCE_VAL 10, 20,
                // 30 gives the legs their order.
                TestStore.Add(workspace, "ProcedureLeg", line, "GFID", leg[0], "TERMINALPROCEDURE_ID", procedure, "TRANSITIONIDENT_TXT", leg[1], "TYPE_CODE", "TF",
                    "ROLEFIX_CODE", leg[2], "DIST_VAL", leg[7], "COURSE_VAL", 272.0, "VERTICALANGLE_VAL", 3.0, "DESCRDISTVERT_CODE", "LA",
                    "DISTVERTLOWER_UOM", "FT", "DISTVERTLOWER_VAL", leg[8], "DISTVERTUPPER_UOM", "FT", "DISTVERTUPPER_VAL", leg[8], "ARINCSEQUENCE_VAL", leg[9], "IDENT_TXT", "I27");
                TestStore.Add(workspace, "ProcedureLegPoint", Point(10, 50), "TERMINALPROCEDURE_ID", procedure, "PROCEDURELEG_ID", leg[0], "ROLEFIX_CODE", leg[2],
                    "REFERENCEPOINT_ID", leg[3], "REFERENCEPOINTCLASS_CODE", leg[4], "POSITION_CODE", "START");
                TestStore.Add(workspace, "ProcedureLegPoint", Point(10, 50), "TERMINALPROCEDURE_ID", procedure, "PROCEDURELEG_ID", leg[0],
                    "REFERENCEPOINT_ID", leg[5], "REFERENCEPOINTCLASS_CODE", leg[6], "POSITION_CODE", "END");
            }

            IPageLayout layout = new PageLayoutClass();
            // The builder reads the procedure and its legs when constructed, which is why every
            // row was added first.
            AeroProfileBuilder builder = new AeroProfileBuilder((IWorkspace)workspace, "DESIGNATOR_TXT = 'ILS RWY 27'", layout);
            Assert.Equal(3, builder.ProcedureLegDatabaseData.Count);
            // The legs the user checks (the tool's own list of them).
            List<AeroProfileProcedureLegFixData> legList = builder.ProcedureLegDatabaseData.ToList();
            foreach (var leg in legList)
                leg.Checked = true;
            // A profile 6 × 2 inches with a 0.3-inch bottom margin and a 0.5 × 0.05-inch runway.
            ProfileSettings settings = new ProfileSettings
            {
                ProfileDimensionUnits = aeroElementLinearUnits.aeroElementInches,
                ProfileWidth = 6,
                ProfileHeight = 2,
                ProfileBottomMargin = 0.3,
                RunwayWidth = 0.5,
                RunwayHeight = 0.05,
                RunwayMarginOffsetPercent = 10
            };
            IElement profile = null;
            // The profile is generated inside AnnotateFeaturesTests.WithTimeout.
            AnnotateFeaturesTests.WithTimeout(() => profile = builder.GenerateProfile(builder.TerminalProcedureDatabaseData, legList, true, settings));

            IGraphicsContainer container = (IGraphicsContainer)layout;
            // Reset puts the container's cursor at its start, so Next returns the first element,
            // which should be the generated profile.
            container.Reset();
            Assert.Same(profile, container.Next());
            // The settings object is attached to the profile element as its custom property.
            Assert.Same(settings, ((IElementProperties3)profile).CustomProperty);
            IGroupElement group = (IGroupElement)profile;
            List<string> names = Enumerable.Range(0, group.ElementCount).Select(i => ((IElementProperties3)group.get_Element(i)).Name).ToList();
            Assert.Contains("Profile Frame", names);
            Assert.Contains("Tray", names);
            Assert.Contains("Runway", names);
            // One fix element is expected per checked leg.
            Assert.Equal(3, names.Count(n => n == "Procedure Leg Fix"));
            List<AeroProfileTextElement> texts = Enumerable.Range(0, group.ElementCount).Select(i => group.get_Element(i)).OfType<AeroProfileTextElement>().ToList();
            // Returns the visible texts of one type with newlines turned into spaces, so a label
            // drawn on two lines, such as FAF over VERDE, compares as "FAF VERDE".
            System.Func<AeroProfileTextElementTypeEnum, string[]> shown = type => texts.Where(t => t.TextElementType == type && !t.Hidden)
                .Select(t => t.TextElement.Text.Replace(System.Environment.NewLine, " ")).ToArray();
            // Each fix with its role and ident, altitude and distance from the runway (5 NM to the final approach fix, 6 more to
            // the initial one); each leg with its course.
            Assert.Equal(new[] { "FAF VERDE", "IAF ROSSO", "MAHF RW27" }, shown(AeroProfileTextElementTypeEnum.Ident).OrderBy(t => t));
            Assert.Equal(new[] { "1600", "3000", "4000" }, shown(AeroProfileTextElementTypeEnum.Altitude).OrderBy(t => t));
            // Ordinal order puts "11" before "5" because '1' sorts before '5'. 11 is 5 NM to the
            // final approach fix plus the 6 NM of the approach leg.
            Assert.Equal(new[] { "11", "5" }, shown(AeroProfileTextElementTypeEnum.Distance).OrderBy(t => t));
            // No sort is needed here, since all three courses are 272.
            Assert.Equal(new[] { "272", "272", "272" }, shown(AeroProfileTextElementTypeEnum.Heading));
            // A westward approach is drawn right to left: the initial fix right of the final one, the runway left of both.
            System.Func<string, double> x = ident => texts.First(t => t.TextElementType == AeroProfileTextElementTypeEnum.Ident && t.TextElement.Text.EndsWith(ident)).ElementGeometry.Envelope.XMin;
            Assert.True(x("ROSSO") > x("VERDE"));
            // The runway's right edge must lie left of the final approach fix label.
            Assert.True(x("VERDE") > group.get_Element(names.IndexOf("Runway")).Geometry.Envelope.XMax);
        }

        [Fact]
        public void DrawTurn_CurvesThroughTheMidpointOfTheLegPath()
        {
            new ESRI.ArcGIS.Framework.ApplicationClass("profile.mxd");
            // The same segment is drawn in both directions, so the result cannot depend on which
            // end comes first.
            foreach (double[] ends in new[] { new double[] { 0, 0, 10, 4 }, new double[] { 10, 4, 0, 0 } })
            {
                IPolyline line = new PolylineClass();
                line.FromPoint = Point(ends[0], ends[1]);
                line.ToPoint = Point(ends[2], ends[3]);
                AeroProfileProcedureLegPathElement leg = new AeroProfileProcedureLegPathElement("{F0000000-0000-0000-0000-000000000001}");
                leg.LineElement = new LineElementClass();
                ((IElement)leg.LineElement).Geometry = line;

                leg.DrawTurn();

                // Point 1 is the vertex after the start. For ends (0,0) and (10,4) the midpoint is
                // ((0+10)/2, (0+4)/2) = (5, 2), checked to nine decimals in both directions.
                IPoint middle = ((IPointCollection)((IElement)leg.LineElement).Geometry).get_Point(1);
                Assert.Equal(5, middle.X, 9);
                Assert.Equal(2, middle.Y, 9);
            }
        }

        [Fact]
        public void LoadData_ReadsALegWhoseNavaidSystemIsReachedOnlyThroughAnIndication()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "profile.gdb");
            // A smaller schema in which the end leg point has an ANGLEINDICATION_ID and navaids
            // are found only through NavaidIndication.
            IFeatureWorkspace workspace = TestStore.Create(gdb,
                "TerminalProcedure:table:DESIGNATOR_TXT,ADHP_ID,APPROACHCOURSE_VAL=d",
                "ProcedureLeg:polyline:TERMINALPROCEDURE_ID,TRANSITIONIDENT_TXT,TYPE_CODE,ROLEFIX_CODE,DIST_VAL=d,ARINCSEQUENCE_VAL=d,IDENT_TXT",
                "ProcedureLegPoint:point:TERMINALPROCEDURE_ID,PROCEDURELEG_ID,ROLEFIX_CODE,REFERENCEPOINT_ID,REFERENCEPOINTCLASS_CODE=h,POSITION_CODE,ANGLEINDICATION_ID",
                "NavaidIndication:table:SUBTYPE_CODE=i,BEARING_VAL=d,NAVAIDSYSTEM_ID",
                "NavaidSystem:point:IDENT_TXT,SUBTYPE_CODE=i", "DesignatedPoint:point:IDENT_TXT");
            string[] id = Enumerable.Range(1, 6).Select(i => "{F1000000-0000-0000-0000-00000000000" + i + "}").ToArray();
            string procedure = id[0], rosso = id[1], verde = id[2], indication = id[3], navaid = id[4], leg = id[5];
            // No ADHP_ID is set, so this procedure has no airport row.
            TestStore.Add(workspace, "TerminalProcedure", null, "GFID", procedure, "DESIGNATOR_TXT", "VOR RWY 27", "APPROACHCOURSE_VAL", 272.0);
            TestStore.Add(workspace, "DesignatedPoint", Point(10.3, 50), "GFID", rosso, "IDENT_TXT", "ROSSO");
            TestStore.Add(workspace, "DesignatedPoint", Point(10.15, 50), "GFID", verde, "IDENT_TXT", "VERDE");
            // The navaid DON exists only as a NavaidSystem point; no leg point's REFERENCEPOINT_ID
            // refers to it.
            TestStore.Add(workspace, "NavaidSystem", Point(10, 50), "GFID", navaid, "IDENT_TXT", "DON", "SUBTYPE_CODE", 6);
            // The end fix is given as a bearing from the navaid; no leg point names the navaid itself.
            TestStore.Add(workspace, "NavaidIndication", null, "GFID", indication, "SUBTYPE_CODE", 2, "BEARING_VAL", 90.0, "NAVAIDSYSTEM_ID", navaid);
            IPolyline line = new PolylineClass();
            line.FromPoint = Point(10.3, 50);
            line.ToPoint = Point(10.15, 50);
            // One approach leg from ROSSO to VERDE.
            TestStore.Add(workspace, "ProcedureLeg", line, "GFID", leg, "TERMINALPROCEDURE_ID", procedure, "TRANSITIONIDENT_TXT", "APPROACH", "TYPE_CODE", "TF",
                "ROLEFIX_CODE", "IAF", "DIST_VAL", 6.0, "ARINCSEQUENCE_VAL", 10.0, "IDENT_TXT", "D27");
            TestStore.Add(workspace, "ProcedureLegPoint", Point(10.3, 50), "TERMINALPROCEDURE_ID", procedure, "PROCEDURELEG_ID", leg, "ROLEFIX_CODE", "IAF",
                "REFERENCEPOINT_ID", rosso, "REFERENCEPOINTCLASS_CODE", (short)2, "POSITION_CODE", "START");
            // The END point refers to VERDE by id and to the indication, which is the only link to
            // DON.
            TestStore.Add(workspace, "ProcedureLegPoint", Point(10.15, 50), "TERMINALPROCEDURE_ID", procedure, "PROCEDURELEG_ID", leg,
                "REFERENCEPOINT_ID", verde, "REFERENCEPOINTCLASS_CODE", (short)2, "POSITION_CODE", "END", "ANGLEINDICATION_ID", indication);

            AeroProfileBuilder builder = new AeroProfileBuilder((IWorkspace)workspace, "DESIGNATOR_TXT = 'VOR RWY 27'", new PageLayoutClass());

            // Exactly one leg is read.
            AeroProfileProcedureLegFixData read = Assert.Single(builder.ProcedureLegDatabaseData);
            Assert.Equal("VERDE", read.EndReferencePointData.Ident);
            // The navaid ident is reached as end point, then angle indication, then navaid system.
            Assert.Equal("DON", read.EndAngleIndicationData.NavaidSystemInfo.Ident);
        }
    }
}
