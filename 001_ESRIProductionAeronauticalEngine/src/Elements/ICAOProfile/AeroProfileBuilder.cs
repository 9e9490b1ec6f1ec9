/*
 * Builds and refreshes a vertical profile diagram of a terminal procedure as a group of graphic
 * elements on a page layout. The workspace constructor reads the terminal procedure and its
 * procedure legs from the geodatabase. If the layout already holds a profile group, it also
 * compares that group's saved data with the database. GenerateProfile then either lays out a new
 * frame, tray, runway, fix lines, paths, arrows and labels from scratch, or restyles the elements
 * of the existing group in place. Each drawing step also records geometry constraint rules in a
 * shared list, which CreateGeometryConstraints registers with the frame's constrainer environment
 * and then empties, so all rules must be gathered before that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.AnalysisTools;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.CartographyTools;

using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
    public class AeroProfileBuilder
    {
        /// <summary>
        /// Horizontal length of the short path drawn for a hold fix, also subtracted as a reserve
        /// in the spacing calculations; it starts in inches and UpdatePageAndProfileUnits converts
        /// it to page units once.
        /// </summary>
        private double m_dHoldFixPathWidth = 0.6; //inches on the page
        /// <summary>
        /// Lower-left corner of the profile frame on the page, in inches until the one-time
        /// conversion to page units; the tray and runway positions are derived from it as well.
        /// </summary>
        private double m_dGlobalOriginX = 1.75; //inches
        private double m_dGlobalOriginY = 3.0; //inches

        /// <summary>
        /// Percentage of the profile height kept free above the top of the fix lines and left out
        /// of the altitude scale; with a 4-inch profile this reserves 1.2 inches.
        /// </summary>
        private const double m_dTopMarginPercent = 30.0;

        /// <summary>
        /// Names written through IElementProperties3.Name on the created group and its members.
        /// </summary>
        private const string m_sProfileName = "ICAO Profile";
        private const string m_sProfileFrameName = "Profile Frame";
        private const string m_sProfileProcedureLegFixName = "Procedure Leg Fix";
        private const string m_sProfileProcedureLegPathName = "Procedure Leg Path";
        private const string m_sProfileTrayName = "Tray";
        private const string m_sProfileRunwayName = "Runway";
        private const string m_sAltitudeTextName = "Altitude Text";
        private const string m_sIdentTextName = "Identity Text";
        private const string m_sScaleBarTextName = "Scale Bar Text";

        /// <summary>
        /// Profile height, width and tray surface height in page units, recomputed from the
        /// settings on every UpdatePageAndProfileUnits call; the tray surface height comes from the
        /// settings' bottom margin.
        /// </summary>
        private double m_dProfileHeight = 0.0;
        private double m_dProfileWidth = 0.0;
        private double m_dTraySurfaceHeight = 0.0;
        private const double m_dSideMarginPercent = 10.0;

        /// <summary>
        /// Offsets of altitude labels from their role fix markers, in inches until converted; the
        /// GI pair is used when a fix has a jagged leader line, and for hold-fix labels, which go
        /// below the marker instead of above it.
        /// </summary>
        private double m_dAltitudeLabelOffsetX = 0.15; // in inches
        private double m_dAltitudeLabelOffsetY = 0.05; // in inches
        private double m_dGIAltitudeLabelOffsetX = 0.20; // in inches
        private double m_dGIAltitudeLabelOffsetY = 0.20; // in inches

        /// <summary>
        /// Vertical gap of an ident label above the top of its fix line, and of a distance label
        /// from the bottom; the distance value is negative, so that label sits 0.10 inch below the
        /// line.
        /// </summary>
        private double m_dIdentLabelOffsetY = 0.01; // in inches 
        private double m_dDistanceLabelOffsetY = -0.10; // in inches 

        IPLTSUtils ipPLTSUtils = new ESRI.Production.Engine.PLTSUtilsClass();

        /// <summary>
        /// Terminal procedure first read by LoadData and later replaced by a clone of the one
        /// handed to GenerateProfile; its GFID identifies the frame, tray and runway elements.
        /// </summary>
        private AeroProfileTerminalProcedureData m_oTerminalProcedureDatabaseData = null;
        public AeroProfileTerminalProcedureData TerminalProcedureDatabaseData
        {
            get { return this.m_oTerminalProcedureDatabaseData; }
        }

        private AeroProfileFrameElement m_oProfileFrame = null;
        /// <summary>
        /// All procedure legs with their fix data: filled by LoadData in phase then ARINC sequence
        /// order, and refilled with clones by GenerateProfile; the drawing methods use only the
        /// legs whose Checked flag is set.
        /// </summary>
        private List<AeroProfileProcedureLegFixData> m_oProcedureLegFixDatabaseData = null;
        public List<AeroProfileProcedureLegFixData> ProcedureLegDatabaseData
        {
            get { return this.m_oProcedureLegFixDatabaseData; }
        }

        /// <summary>
        /// Legs that the saved profile had checked but that the database no longer returns; only
        /// the workspace constructor adds to it.
        /// </summary>
        private List<AeroProfileProcedureLegFixData> m_oProcedureLegFixDatabaseMissingData = new List<AeroProfileProcedureLegFixData>();
        public List<AeroProfileProcedureLegFixData> ProcedureLegDatabaseMissingData
        {
            get { return this.m_oProcedureLegFixDatabaseMissingData; }
        }

        private AeroProfileTrayElement m_oProfileTray = null;
        private AeroProfileRunwayElement m_oRunway = null;

        /// <summary>
        /// The profile group on the page, either found on the layout or created by
        /// GenerateNewProfile; it is emptied and refilled on every GenerateProfile call.
        /// </summary>
        private ESRI.ArcGIS.Carto.IGroupElement m_ipProfileElement = null;
        /// <summary>
        /// Every profile element the builder knows, searched by GFID and type to link paths, labels
        /// and shapes; constraint rules are resolved against this list, so an element missing from
        /// it has its rules dropped.
        /// </summary>
        private List<AeroProfileBaseElement> m_ipAeroProfileBaseElementList = new List<AeroProfileBaseElement>();

        private string m_sTerminalProcedureQueryDefinition = null;

        private IPageLayout m_ipPageLayout = null;
        private IAeroICAOProfileElementSettings m_ipProfileSettings = null;
        /// <summary>
        /// Set by GetProfileDirection before anything is positioned; it decides on which side of
        /// the frame the runway sits and in which direction the fixes are stepped away from it.
        /// </summary>
        private ProfileDirectionEnum m_eProfileDirection = ProfileDirectionEnum.LeftToRight;
        /// <summary>
        /// Pending constraint rules, created new in GenerateProfile and emptied by
        /// CreateGeometryConstraints; the rule helpers add to it, so it must exist before any
        /// drawing method runs.
        /// </summary>
        private List<AeroProfileGeometryConstraintRule> m_oGeometryConstraintRules = null;
        /// <summary>
        /// Phase sets used to split the checked legs into missed-approach, final and approach
        /// groups; missed and approach legs are further grouped by IdentText.
        /// </summary>
        private List<ProcedurePhaseEnum> m_ipMissedProcedurePhaseEnumList = new List<ProcedurePhaseEnum>() { ProcedurePhaseEnum.MISSED, ProcedurePhaseEnum.MISSED_P, ProcedurePhaseEnum.MISSED_S };
        private List<ProcedurePhaseEnum> m_ipFinalProcedurePhaseEnumList = new List<ProcedurePhaseEnum>() { ProcedurePhaseEnum.FINAL };
        private List<ProcedurePhaseEnum> m_ipApproachProcedurePhaseEnumList = new List<ProcedurePhaseEnum>() { ProcedurePhaseEnum.APPROACH };

        /// <summary>
        /// Page units are read from the layout in the constructor; profile units come from the
        /// settings' dimension units. GetProfileToPageValue and GetPageTolerance convert into page
        /// units.
        /// </summary>
        private esriUnits m_ePageUnits = esriUnits.esriInches;
        private esriUnits m_eProfileUnits = esriUnits.esriInches;
        /// <summary>
        /// Page distance between neighbouring non-missed fixes (or per unit of DistVal when
        /// distances are used); set by CalculateHorizontalDistancePercent together with the
        /// missed-approach spacing.
        /// </summary>
        private double m_dHorizontalDistancePercent = 0.0;
        private double m_dMissedHorizontalDistancePercent = 0.0;
        /// <summary>
        /// Page units per unit of altitude above m_dRunwayElevation, set by
        /// CalculateVerticalDistancePercent; CreateProcedureLegElements multiplies a fix's upper
        /// altitude minus the elevation by it.
        /// </summary>
        private double m_dVerticalDistancePercent = 0.0;
        private double m_dRunwayElevation = 0.0;
        /// <summary>
        /// When true, spacing is scaled by each leg's DistVal and each approach group restarts from
        /// the end of the finals; when false, fixes are evenly spaced and approach groups follow
        /// one another.
        /// </summary>
        private bool m_blnUseDistance = false;
        /// <summary>
        /// Guards the one-time inch-to-page conversion of the offset fields; each later
        /// UpdatePageAndProfileUnits call would otherwise convert the converted values again.
        /// </summary>
        private bool m_blnOffsetsInPageUnits = false;

        /// <summary>
        /// True once a frame element is held, whether the constructor found it on the layout or
        /// GenerateProfile created or looked it up.
        /// </summary>
        public bool ProfileExists
        {
            get
            {
                return this.m_oProfileFrame != null;
            }
        }

        /// <summary>
        /// Constraints live in the frame's environment, so before any frame exists this returns
        /// null and CreateGeometryConstraints cannot run.
        /// </summary>
        public ElementConstrainerEnvironment ElementConstrainerEnvironment
        {
            get
            {
                if (this.m_oProfileFrame != null)
                {
                    return this.m_oProfileFrame.ElementConstrainerEnvironment;
                }
                else
                {
                    return null;
                }

            }
        }
        /// <summary>
        /// Leaves the layout, leg list and terminal procedure unset; GenerateProfile relies on the
        /// layout and leg list that the workspace constructor provides.
        /// </summary>
        public AeroProfileBuilder()
        {
        }
        /// <summary>
        /// Loads the database data, then looks for an existing profile group on the layout and
        /// reconciles the legs saved in its frame with the freshly read ones.
        /// </summary>
        public AeroProfileBuilder(IWorkspace ipWorkspace, string sTerminalProcedureQueryDefinition, IPageLayout ipPagelayout)
        {
            this.m_sTerminalProcedureQueryDefinition = sTerminalProcedureQueryDefinition;
            this.m_oProcedureLegFixDatabaseMissingData.Clear();
            this.m_ipPageLayout = ipPagelayout;
            // Page units must be known before any conversion, so they are read ahead of loading
            // and drawing.
            this.m_ePageUnits = this.m_ipPageLayout.Page.Units;
            this.m_oProcedureLegFixDatabaseData = this.LoadData(ipWorkspace);
            // Walks the layout's top-level elements in container order and stops at the first
            // whose custom property carries ICAO profile settings; if none does, ipElement ends as
            // null and no reconciliation takes place.
            IGraphicsContainer ipGraphicsContainer = (IGraphicsContainer)ipPagelayout;
            ipGraphicsContainer.Reset();
            IElement ipElement = ipGraphicsContainer.Next();
            while (ipElement != null)
            {
                IAeroICAOProfileElementSettings ipIcaoProfileElementSettings = (ipElement as IElementProperties3).CustomProperty as IAeroICAOProfileElementSettings;
                if (ipIcaoProfileElementSettings != null)
                {
                    break;
                }
                ipElement = ipGraphicsContainer.Next();
            }
            if (ipElement != null)
            {
                this.m_ipProfileElement = ipElement as IGroupElement;
                // The list is cleared because GetProfileElements only appends; it recurses into
                // nested groups and collects every profile element of this group.
                this.m_ipAeroProfileBaseElementList.Clear();
                this.GetProfileElements(ipElement as IGroupElement);
                this.m_oProfileFrame = this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o is AeroProfileFrameElement) as AeroProfileFrameElement;
                if (this.m_oProfileFrame != null)
                {
                    // The database copy of the terminal procedure is compared with the copy stored
                    // in the existing frame.
                    this.m_oTerminalProcedureDatabaseData.CompareData(this.m_oProfileFrame.TerminalProcedure);
                    // Saved legs are matched to database legs by object ID. A matched database leg
                    // takes over the saved Checked flag; an unmatched saved leg is marked deleted
                    // and, if it was checked, listed as missing. Example: saved legs 5 and 7 both
                    // checked, database returns only 5, so leg 7 is marked deleted and reported as
                    // missing.
                    foreach (AeroProfileProcedureLegFixData oOldProcedureLegData in this.m_oProfileFrame.ProcedureLegList)
                    {
                        var oNewProceduredLeg = this.m_oProcedureLegFixDatabaseData.FirstOrDefault(o => o.ElementData.OID == oOldProcedureLegData.ElementData.OID);
                        if (oNewProceduredLeg != null)
                        {
                            oNewProceduredLeg.CompareData(oOldProcedureLegData);
                            oNewProceduredLeg.Checked = oOldProcedureLegData.Checked; //CheckStatus
                        }
                        else
                        {
                            oOldProcedureLegData.DataStatus = aeroProfileDataStatus.aeroPDSDeleted; //Deleted
                            if (oOldProcedureLegData.Checked)
                            {
                                this.m_oProcedureLegFixDatabaseMissingData.Add(oOldProcedureLegData);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the settings and derives page-unit sizes from them. Profile height, width and
        /// bottom margin are recomputed on each call; the fixed offsets are converted only the
        /// first time. Example: 100 millimetres of height on an inch page becomes about 3.94.
        /// </summary>
        private void UpdatePageAndProfileUnits(IAeroICAOProfileElementSettings oProfileSettings)
        {
            this.m_ipProfileSettings = oProfileSettings;
            // A dimension unit other than these four leaves m_eProfileUnits at its previous value,
            // which starts as inches.
            switch (this.m_ipProfileSettings.ProfileDimensionUnits)
            {
                case aeroElementLinearUnits.aeroElementMillimeters:
                    this.m_eProfileUnits = esriUnits.esriMillimeters;
                    break;
                case aeroElementLinearUnits.aeroElementCentimeters:
                    this.m_eProfileUnits = esriUnits.esriCentimeters;
                    break;
                case aeroElementLinearUnits.aeroElementInches:
                    this.m_eProfileUnits = esriUnits.esriInches;
                    break;
                case aeroElementLinearUnits.aeroElementPoints:
                    this.m_eProfileUnits = esriUnits.esriPoints;
                    break;
            }
            this.m_dProfileHeight = this.GetProfileToPageValue(this.m_ipProfileSettings.ProfileHeight);
            this.m_dProfileWidth = this.GetProfileToPageValue(this.m_ipProfileSettings.ProfileWidth);
            this.m_dTraySurfaceHeight = this.GetProfileToPageValue(this.m_ipProfileSettings.ProfileBottomMargin);

            // The offset defaults are declared in inches; on a centimetre page the 0.6-inch hold
            // path width becomes 1.524, and the flag below stops a second conversion.
            if (!this.m_blnOffsetsInPageUnits)
            {
                this.m_dHoldFixPathWidth = this.GetPageTolerance(this.m_dHoldFixPathWidth);

                this.m_dGlobalOriginX = this.GetPageTolerance(this.m_dGlobalOriginX);
                this.m_dGlobalOriginY = this.GetPageTolerance(this.m_dGlobalOriginY);

                this.m_dAltitudeLabelOffsetX = this.GetPageTolerance(this.m_dAltitudeLabelOffsetX);
                this.m_dAltitudeLabelOffsetY = this.GetPageTolerance(this.m_dAltitudeLabelOffsetY);

                this.m_dGIAltitudeLabelOffsetX = this.GetPageTolerance(this.m_dGIAltitudeLabelOffsetX);
                this.m_dGIAltitudeLabelOffsetY = this.GetPageTolerance(this.m_dGIAltitudeLabelOffsetY);

                this.m_dIdentLabelOffsetY = this.GetPageTolerance(this.m_dIdentLabelOffsetY);

                this.m_dDistanceLabelOffsetY = this.GetPageTolerance(this.m_dDistanceLabelOffsetY);
                this.m_blnOffsetsInPageUnits = true;
            }

        }

        /// <summary>
        /// Main entry point. Settings come first because every size and offset depends on them. The
        /// procedure and legs are cloned, so values written while drawing, such as
        /// DistanceFromRunway, land on the builder's copies and not on the caller's objects.
        /// </summary>
        public IElement GenerateProfile(AeroProfileTerminalProcedureData aeroProfileTerminalProcedureData, List<AeroProfileProcedureLegFixData> ipProcLegDataList, bool blnNew, IAeroICAOProfileElementSettings ipSettings)
        {
            this.UpdatePageAndProfileUnits(ipSettings);

            this.m_oTerminalProcedureDatabaseData = (aeroProfileTerminalProcedureData as IClone).Clone() as AeroProfileTerminalProcedureData;
            // Requires the leg list created by the workspace constructor.
            this.m_oProcedureLegFixDatabaseData.Clear();
            foreach (AeroProfileProcedureLegFixData oData in ipProcLegDataList)
            {
                this.m_oProcedureLegFixDatabaseData.Add((oData as IClone).Clone() as AeroProfileProcedureLegFixData);
            }
            this.m_ipAeroProfileBaseElementList.Clear();

            // A new rule list for this run; CreateGeometryConstraints empties it again at the end.
            this.m_oGeometryConstraintRules = new List<AeroProfileGeometryConstraintRule>();

            // Same search as in the constructor: the first top-level element whose custom property
            // holds ICAO profile settings is the existing profile.
            IGraphicsContainer ipGraphicsContainer = (IGraphicsContainer)m_ipPageLayout;
            ipGraphicsContainer.Reset();
            IElement ipElement = ipGraphicsContainer.Next();
            while (ipElement != null)
            {
                IAeroICAOProfileElementSettings ipIcaoProfileElementSettings = (ipElement as IElementProperties3).CustomProperty as IAeroICAOProfileElementSettings;
                if (ipIcaoProfileElementSettings != null)
                {
                    break;
                }
                ipElement = ipGraphicsContainer.Next();
            }

            // Stays true unless an existing profile is updated in place; it decides whether the
            // group is added to the layout and whether old constraints are cleared.
            bool blnIsNew = true;

            if (ipElement != null)
            {
                // With blnNew the existing group is removed from the layout and replaced by a
                // freshly laid out one; otherwise the existing group keeps its geometry and only
                // its styling and texts are refreshed.
                if (blnNew)
                {
                    ipGraphicsContainer.DeleteElement(ipElement);
                    this.GenerateNewProfile();
                }
                else
                {
                    blnIsNew = false;
                    this.GenerateUpdatedProfile(ipElement);
                }
            }
            else
            {
                this.GenerateNewProfile();
            }

            // The group is emptied and refilled from the element list. In the update case that
            // list holds the group's own collected elements plus newly built localizer and beacon
            // shapes.
            this.m_ipProfileElement.ClearElements();
            this.AddElementsToProfileElement();
            (this.m_ipProfileElement as IElement).Activate((this.m_ipPageLayout as IActiveView).ScreenDisplay);

            // Only a new group is inserted into the layout, at index 0; an updated group is
            // already in the container.
            if (blnIsNew)
            {
                ipGraphicsContainer.AddElement(this.m_ipProfileElement as IElement, 0);
            }

            // Runs after the group is filled and activated. For a new profile the environment is
            // cleared first; for an update the existing constraints stay and only the rules
            // gathered in this run are added.
            this.CreateGeometryConstraints(blnIsNew);
            (ipGraphicsContainer as IActiveView).Refresh();

            return this.m_ipProfileElement as IElement;
        }

        /// <summary>
        /// Lays out a complete new profile. Order matters: direction before the frame and tray
        /// because it decides the runway side. Tray and runway geometry come before horizontal
        /// spacing, which is measured from their envelopes. The vertical scale sets the runway
        /// elevation used for every fix height. Legs are drawn before paths because paths look up
        /// role fix elements by GFID.
        /// </summary>
        private void GenerateNewProfile()
        {
            IGraphicsContainer ipGraphicsContainer = m_ipPageLayout as IGraphicsContainer;

            this.m_ipProfileElement = new GroupElementClass();
            (this.m_ipProfileElement as IElementProperties3).Name = m_sProfileName;

            (this.m_ipProfileElement as IElementProperties3).CustomProperty = this.m_ipProfileSettings;

            IGraphicsContainer ipContainer = (IGraphicsContainer)m_ipPageLayout;
            ipContainer.Reset();
            IDisplay ipDisplay = (this.m_ipPageLayout as IActiveView).ScreenDisplay;

            // The frame gets a new constrainer environment bound to the layout's screen display
            // and graphics container; ElementConstrainerEnvironment returns it, and
            // CreateGeometryConstraints registers rules in it.
            this.m_oProfileFrame = new AeroProfileFrameElement(new ElementConstrainerEnvironment(ipDisplay, ipContainer), m_oTerminalProcedureDatabaseData, m_oProcedureLegFixDatabaseData, this.m_oTerminalProcedureDatabaseData.GFID, this.m_sTerminalProcedureQueryDefinition);
            (this.m_oProfileFrame as IElementProperties3).Name = AeroProfileBuilder.m_sProfileFrameName;

            this.m_oProfileTray = new AeroProfileTrayElement(m_oTerminalProcedureDatabaseData.GFID);
            (this.m_oProfileTray as IElementProperties3).Name = AeroProfileBuilder.m_sProfileTrayName;

            this.m_oRunway = new AeroProfileRunwayElement(m_oTerminalProcedureDatabaseData.GFID);
            (this.m_oRunway as IElementProperties3).Name = AeroProfileBuilder.m_sProfileRunwayName;

            // Frame, tray and runway are listed first so that the rules referring to their IDs can
            // be resolved later, and so that AddILSMLSElement can find the runway.
            this.m_ipAeroProfileBaseElementList.Add(this.m_oProfileFrame);
            this.m_ipAeroProfileBaseElementList.Add(this.m_oProfileTray);
            this.m_ipAeroProfileBaseElementList.Add(this.m_oRunway);

            this.m_eProfileDirection = this.GetProfileDirection();

            this.DrawProfileFrame();
            this.DrawProfileTray();
            this.m_dHorizontalDistancePercent = this.CalculateHorizontalDistancePercent();
            this.m_dVerticalDistancePercent = this.CalculateVerticalDistancePercent();
            this.UpdateProcedureLegScaleDistance();
            this.DrawProcedureLegs();
            this.DrawProcedureLegPaths();
        }

        /// <summary>
        /// Adds the listed elements to the group by type in a fixed order: frame, runway, tray,
        /// beacon and localizer shapes, fix lines, paths, role fixes, text, leader lines and
        /// arrows. Within one type the list order is kept, and an element of any other type is not
        /// added.
        /// </summary>
        private void AddElementsToProfileElement()
        {
            this.AddElements(this.m_ipAeroProfileBaseElementList.Where(o => o is AeroProfileFrameElement));
            this.AddElements(this.m_ipAeroProfileBaseElementList.Where(o => o is AeroProfileRunwayElement));
            this.AddElements(this.m_ipAeroProfileBaseElementList.Where(o => o is AeroProfileTrayElement));
            this.AddElements(this.m_ipAeroProfileBaseElementList.Where(o => o is AeroProfileMarkerBeaconElement));
            this.AddElements(this.m_ipAeroProfileBaseElementList.Where(o => o is AeroProfileILSMLSElement));
            this.AddElements(this.m_ipAeroProfileBaseElementList.Where(o => o is AeroProfileProcedureLegFixElement));
            this.AddElements(this.m_ipAeroProfileBaseElementList.Where(o => o is AeroProfileProcedureLegPathElement));
            this.AddElements(this.m_ipAeroProfileBaseElementList.Where(o => o is AeroProfileRoleFixElement));
            this.AddElements(this.m_ipAeroProfileBaseElementList.Where(o => o is AeroProfileTextElement));
            this.AddElements(this.m_ipAeroProfileBaseElementList.Where(o => o is AeroProfileLeaderLineElement));
            this.AddElements(this.m_ipAeroProfileBaseElementList.Where(o => o is AeroProfileArrowElement));
        }

        private void AddElements(IEnumerable<AeroProfileBaseElement> enumerable)
        {
            foreach (var element in enumerable)
            {
                this.m_ipProfileElement.AddElement(element);
            }
        }

        /// <summary>
        /// Gives each checked final and approach leg a cumulative DistanceFromRunway. Finals are
        /// summed in descending ARINC sequence, and each approach group (by IdentText) continues
        /// from the finals' total. Example: finals with DistScaleVal 1.2, 3.0 and -999 get 1.2, 4.2
        /// and no new value; an approach group of 2.5 then gets 6.7. Missed legs are not given a
        /// distance here.
        /// </summary>
        private void UpdateProcedureLegScaleDistance()
        {
            List<AeroProfileProcedureLegFixData> ipCheckedProcedureLegFixData = this.m_oProcedureLegFixDatabaseData.Where(o => o.Checked).ToList();
            List<AeroProfileProcedureLegFixData> ipOrderedFinalProcedureLegFixData = ipCheckedProcedureLegFixData.Where(o => m_ipFinalProcedurePhaseEnumList.Contains(o.ProcedurePhase)).OrderByDescending(o => o.ArincSequenceVal).ToList();
            Dictionary<string, List<AeroProfileProcedureLegFixData>> ipOrderedApproachProcedureLegFixDataDictionary =
                ipCheckedProcedureLegFixData.Where(o => m_ipApproachProcedurePhaseEnumList.Contains(o.ProcedurePhase)).GroupBy(p => p.IdentText)
                                    .ToDictionary(g => g.Key, g => g.OrderByDescending(o => o.ArincSequenceVal).ToList());

            double dblCurrentMasterScaleDisntance = 0;

            dblCurrentMasterScaleDisntance = UpdateProceLegDistance(ipOrderedFinalProcedureLegFixData, dblCurrentMasterScaleDisntance);

            foreach (KeyValuePair<string, List<AeroProfileProcedureLegFixData>> ipOrderedApproachProcedureLegFixData in ipOrderedApproachProcedureLegFixDataDictionary)
            {
                // Each approach group starts from the same finals' total; one group's result is
                // not carried into the next.
                double dblCurrentScaleDisntance = UpdateProceLegDistance(ipOrderedApproachProcedureLegFixData.Value, dblCurrentMasterScaleDisntance);
            }
        }

        /// <summary>
        /// Adds up DistScaleVal along the list and stores each running total on its leg; the value
        /// -999 means no distance, so that leg is skipped and keeps its old DistanceFromRunway.
        /// Returns the final total so callers can continue from it.
        /// </summary>
        private double UpdateProceLegDistance(List<AeroProfileProcedureLegFixData> ipFixDataList, double dblScaleDistance)
        {
            foreach (AeroProfileProcedureLegFixData oCurrentFixData in ipFixDataList)
            {
                if (oCurrentFixData.DistScaleVal == -999) continue;
                dblScaleDistance = dblScaleDistance + oCurrentFixData.DistScaleVal;
                oCurrentFixData.DistanceFromRunway = dblScaleDistance;
            }
            return dblScaleDistance;
        }

        /// <summary>
        /// Draws a path out of each non-hold checked fix, ordered by ascending ARINC sequence. Each
        /// approach group's last fix leads to the first final fix. The last final fix leads to the
        /// first fix of the first missed group, or to the runway corner when there is none. Each
        /// missed group takes the last final fix as the previous fix for its course text. Indexing
        /// the final list needs at least one checked final leg.
        /// </summary>
        private void DrawProcedureLegPaths()
        {
            List<AeroProfileProcedureLegFixData> ipCheckedProcedureLegFixData = this.m_oProcedureLegFixDatabaseData.Where(o => o.Checked).ToList();
            List<AeroProfileProcedureLegFixData> ipOrderedFinalProcedureLegFixDataList = ipCheckedProcedureLegFixData.Where(o => m_ipFinalProcedurePhaseEnumList.Contains(o.ProcedurePhase)).OrderBy(o => o.ArincSequenceVal).ToList();
            Dictionary<string, List<AeroProfileProcedureLegFixData>> ipOrderedApproachProcedureLegFixDataDictionary =
                ipCheckedProcedureLegFixData.Where(o => m_ipApproachProcedurePhaseEnumList.Contains(o.ProcedurePhase)).GroupBy(p => p.IdentText)
                                    .ToDictionary(g => g.Key, g => g.OrderBy(o => o.ArincSequenceVal).ToList());
            Dictionary<string, List<AeroProfileProcedureLegFixData>> ipOrderedMissedProcedureLegFixDataDictionary =
                ipCheckedProcedureLegFixData.Where(o => m_ipMissedProcedurePhaseEnumList.Contains(o.ProcedurePhase)).GroupBy(p => p.IdentText)
                                    .ToDictionary(g => g.Key, g => g.OrderBy(o => o.ArincSequenceVal).ToList());

            foreach (KeyValuePair<string, List<AeroProfileProcedureLegFixData>> ipOrderedApproachProcedureLegFixData in ipOrderedApproachProcedureLegFixDataDictionary)
            {
                DrawProcedureLegPathList(ipOrderedApproachProcedureLegFixData.Value, ipOrderedFinalProcedureLegFixDataList[0], null);
            }
            AeroProfileProcedureLegFixData oMissedApproachStartData = ipOrderedMissedProcedureLegFixDataDictionary.Count == 0 ? null : ipOrderedMissedProcedureLegFixDataDictionary.First().Value[0];
            DrawProcedureLegPathList(ipOrderedFinalProcedureLegFixDataList, oMissedApproachStartData, null);
            foreach (KeyValuePair<string, List<AeroProfileProcedureLegFixData>> ipOrderedApproachProcedureLegFixData in ipOrderedMissedProcedureLegFixDataDictionary)
            {
                DrawProcedureLegPathList(ipOrderedApproachProcedureLegFixData.Value,
                    null,
                    ipOrderedFinalProcedureLegFixDataList[ipOrderedFinalProcedureLegFixDataList.Count - 1]);
            }
        }

        /// <summary>
        /// Neighbours come from the list, and at the two ends from oNextFixData and
        /// oPreviousFixData. Hold fixes draw nothing themselves but still act as a neighbour to the
        /// fixes beside them.
        /// </summary>
        private void DrawProcedureLegPathList(List<AeroProfileProcedureLegFixData> ipFixDataList, AeroProfileProcedureLegFixData oNextFixData = null, AeroProfileProcedureLegFixData oPreviousFixData = null)
        {
            for (int i = 0; i < ipFixDataList.Count; i++)
            {
                AeroProfileProcedureLegFixData oCurrentFixData = ipFixDataList[i];
                AeroProfileProcedureLegFixData oNextData = null;
                AeroProfileProcedureLegFixData oPreviousData = null;

                if (i == ipFixDataList.Count - 1)
                {
                    oNextData = oNextFixData;
                }
                else
                {
                    oNextData = ipFixDataList[i + 1];
                }

                if (i == 0)
                {
                    oPreviousData = oPreviousFixData;
                }
                else
                {
                    oPreviousData = ipFixDataList[i - 1];
                }

                if (oCurrentFixData.IsHoldFix) continue;

                // The current fix is expected to have a role fix element already; the next one is
                // looked up only when there is a next fix.
                AeroProfileRoleFixElement oCurrentRoleFixElement = this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.GFID == oCurrentFixData.GFID && o is AeroProfileRoleFixElement) as AeroProfileRoleFixElement;
                AeroProfileRoleFixElement oNextRoleFixElement = oNextData == null ? null : this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.GFID == oNextData.GFID && o is AeroProfileRoleFixElement) as AeroProfileRoleFixElement;

                IPoint ipCurrentFixPoint = (oCurrentRoleFixElement.Element.Geometry as IPoint);
                // The runway's top corner on the side the fixes come from: upper-left when drawing
                // left to right, upper-right otherwise.
                IPoint ipRunwayPoint = (this.m_eProfileDirection == ProfileDirectionEnum.LeftToRight) ? this.m_oRunway.ElementGeometry.Envelope.UpperLeft : this.m_oRunway.ElementGeometry.Envelope.UpperRight;

                // Used when no next role fix element exists: a missed approach fix heads to the
                // climbing point from GetMissedApproachPoint, any other fix heads to the runway
                // corner. A next fix drawn by CreateHoldFixElements has no role fix element of its
                // own, so it falls back here too.
                IPoint ipnextFixPoint = oCurrentFixData.IsMissedApporachFix ? GetMissedApproachPoint(ipCurrentFixPoint) : ipRunwayPoint;
                IPoint ipNextPoint = oNextRoleFixElement == null ? ipnextFixPoint : oNextRoleFixElement?.Element?.Geometry as IPoint;

                // The polyline becomes the element geometry; the ILine with the same endpoints
                // supplies the angle and the ratio positions for the heading label and the arrow.
                IPolyline ipPolyLine = new PolylineClass()
                {
                    FromPoint = ipCurrentFixPoint,
                    ToPoint = ipNextPoint
                };

                ILine ipLine = new LineClass()
                {
                    FromPoint = ipCurrentFixPoint,
                    ToPoint = ipNextPoint
                };

                ILineElement ipLineElement = new LineElementClass();
                (ipLineElement as IElement).Geometry = ipPolyLine;

                AeroProfileProcedureLegPathElement oAeroProfileProcedureLegPathElement = new AeroProfileProcedureLegPathElement(oCurrentFixData.GFID)
                {
                    LineElement = ipLineElement,
                    LineSymbol = oCurrentFixData.GetPathSymbol(this.m_ipProfileSettings),
                    DisplayName = oCurrentFixData.DisplayName,
                };

                // Holds the path's start to its role fix and, if there is a next role fix, its end
                // to that one; the 0.01 tolerances are inches, converted in GetPropertySet.
                this.m_oGeometryConstraintRules.Add(GetTouchesFromConstraint(oAeroProfileProcedureLegPathElement.ID, oCurrentRoleFixElement.ID, dblToTolerance: 0.01, dblFromTolerance: 0.01, dblTolerance: 0.01));
                if (oNextRoleFixElement != null) this.m_oGeometryConstraintRules.Add(GetTouchesToConstraint(oAeroProfileProcedureLegPathElement.ID, oNextRoleFixElement.ID, dblToTolerance: 0.01, dblFromTolerance: 0.01, dblTolerance: 0.01));

                this.AddElement(oAeroProfileProcedureLegPathElement);

                //Course/Magnetic Heading Label
                double dblPathAngle = 0d;
                // For right-to-left profiles the text angle is the line angle plus 180, and the
                // same 180 is kept as RotationOffset on the text and the arrow. Example: a path at
                // 190 degrees gets text at 370, the same as 10.
                if (ProfileDirectionEnum.RightToLeft == this.m_eProfileDirection)
                {
                    dblPathAngle = 180d;
                }
                double dblHeadiingtextAngle = MathUtilities.RadiansToDegrees(ipLine.Angle) + dblPathAngle;

                // An empty course still gets a text element, with the placeholder "empty" and
                // Hidden set, so UpdateProcedureLegs can later find it by GFID and type and fill
                // it.
                string sCourseVal = oCurrentFixData.DisplayCourseVal(oPreviousData, this.m_ipProfileSettings);
                ITextElement ipCourseTextElement = new TextElementClass()
                {
                    Symbol = this.GetRotatedTextSymbol(this.m_ipProfileSettings.HeadingTextSymbol, dblHeadiingtextAngle),
                    Text = string.IsNullOrEmpty(sCourseVal) ? "empty" : sCourseVal,
                    Geometry = this.GetPathPoint(ipLine, 0.5),
                };

                AeroProfileTextElement oAeroProfileHeadingTextElement = new AeroProfileTextElement(oCurrentFixData.GFID)
                {
                    TextElementType = AeroProfileTextElementTypeEnum.Heading,
                    PathElement = oAeroProfileProcedureLegPathElement,
                    RotationOffset = dblPathAngle,
                    AltitudeBar = AltitudeBarEnum.NONE,
                    Hidden = string.IsNullOrEmpty(oCurrentFixData.DisplayCourseVal(oPreviousData, this.m_ipProfileSettings)),
                    TextElement = ipCourseTextElement,
                };
                // The label's centroid is held on the nearest point of its path with a 0.1-inch
                // tolerance; the arrow below gets the same rule.
                this.m_oGeometryConstraintRules.Add(GetCrossesConstraint(oAeroProfileHeadingTextElement.ID, oAeroProfileProcedureLegPathElement.ID,
                    dblTolerance: 0.1, dblFromTolerance: 0.1, dblToTolerance: 0.1, eFromConstrainMethod: GeometryConstraintMethodEnum.Centroid, eToConstrainMethod: GeometryConstraintMethodEnum.Nearest)); //Crosses         line

                this.AddElement(oAeroProfileHeadingTextElement);

                //Arrow
                IMarkerSymbol ipArrowSymbol = (this.m_ipProfileSettings.HeadingArrowSym as IClone).Clone() as IMarkerSymbol;
                ipArrowSymbol.Angle = MathUtilities.RadiansToDegrees(ipLine.Angle);

                IMarkerElement ipHeadingMarkerElement = new MarkerElementClass()
                {
                    Geometry = this.GetPathPoint(ipLine, oCurrentFixData.IsMissedApporachFix ? 1d : 0.75),
                };

                AeroProfileArrowElement oAeroProfileArrowElement = new AeroProfileArrowElement(oCurrentFixData.GFID)
                {
                    MarkerElement = ipHeadingMarkerElement,
                    MarkerSymbol = ipArrowSymbol,
                    PathElement = oAeroProfileProcedureLegPathElement,
                    RotationOffset = dblPathAngle,
                    IsVisible = oCurrentFixData.IsMissedApporachFix ? oNextData == null : true
                };

                this.m_oGeometryConstraintRules.Add(GetCrossesConstraint(oAeroProfileArrowElement.ID, oAeroProfileProcedureLegPathElement.ID,
                    dblTolerance: 0.1, dblFromTolerance: 0.1, dblToTolerance: 0.1, eFromConstrainMethod: GeometryConstraintMethodEnum.Centroid, eToConstrainMethod: GeometryConstraintMethodEnum.Nearest)); //Crosses         line

                this.AddElement(oAeroProfileArrowElement);


            }
        }

        /// <summary>
        /// QueryPoint with asRatio true treats dDistance as a fraction of the length, so 0.5 is the
        /// midpoint; extending tangents lets ratios outside 0 to 1 return points on the extended
        /// line.
        /// </summary>
        private IGeometry GetPathPoint(ILine ipLine, double dDistance)
        {
            IPoint ipPoint = new PointClass();
            ipLine.QueryPoint(esriSegmentExtension.esriExtendTangents, dDistance, true, ipPoint);
            return ipPoint;
        }

        /// <summary>
        /// Returns a rotated copy and leaves the settings symbol unchanged, so each label can have
        /// its own angle.
        /// </summary>
        private ITextSymbol GetRotatedTextSymbol(ITextSymbol inputTextSymbol, double dblAngle)
        {
            ITextSymbol ipRotingTextSymbol = (inputTextSymbol as IClone).Clone() as ITextSymbol;
            ipRotingTextSymbol.Angle = dblAngle;
            return ipRotingTextSymbol;
        }

        /// <summary>
        /// Moves m_dMissedHorizontalDistancePercent outward from the start, then rotates 15 degrees
        /// about the start: counterclockwise for left to right, clockwise otherwise, so the point
        /// ends up above the start either way. Example: start (5, 2), distance 1, left to right, so
        /// (6, 2) becomes about (5.966, 2.259).
        /// </summary>
        private IPoint GetMissedApproachPoint(IPoint ipStartPoint)
        {
            double dir = (this.m_eProfileDirection == ProfileDirectionEnum.LeftToRight) ? 1 : -1;
            IPoint missedApproachPoint = new PointClass()
            {
                X = ipStartPoint.X + this.m_dMissedHorizontalDistancePercent * dir,
                Y = ipStartPoint.Y
            };
            double degreesAngle = 15 * dir;
            double radians = (Math.PI / 180) * degreesAngle;
            (missedApproachPoint as ITransform2D).Rotate(ipStartPoint, radians);

            return missedApproachPoint;
        }

        /// <summary>
        /// Places every checked fix. Fix lines run from the tray surface up to the frame bottom
        /// plus the profile height minus the top margin. Final and approach fixes step away from
        /// the runway edge in descending ARINC sequence. Missed fixes step the other way from the
        /// same edge in ascending sequence.
        /// </summary>
        private void DrawProcedureLegs()
        {
            List<AeroProfileProcedureLegFixData> ipCheckedProcedureLegFixData = this.m_oProcedureLegFixDatabaseData.Where(o => o.Checked).ToList();
            List<AeroProfileProcedureLegFixData> ipOrderedFinalProcedureLegFixData = ipCheckedProcedureLegFixData.Where(o => m_ipFinalProcedurePhaseEnumList.Contains(o.ProcedurePhase)).OrderByDescending(o => o.ArincSequenceVal).ToList();
            Dictionary<string, List<AeroProfileProcedureLegFixData>> ipOrderedApproachProcedureLegFixDataDictionary =
                ipCheckedProcedureLegFixData.Where(o => m_ipApproachProcedurePhaseEnumList.Contains(o.ProcedurePhase)).GroupBy(p => p.IdentText)
                                    .ToDictionary(g => g.Key, g => g.OrderByDescending(o => o.ArincSequenceVal).ToList());
            Dictionary<string, List<AeroProfileProcedureLegFixData>> ipOrderedMissedProcedureLegFixDataDictionary =
                ipCheckedProcedureLegFixData.Where(o => m_ipMissedProcedurePhaseEnumList.Contains(o.ProcedurePhase)).GroupBy(p => p.IdentText)
                                    .ToDictionary(g => g.Key, g => g.OrderBy(o => o.ArincSequenceVal).ToList());

            // Example: height 4, tray surface 0.5, frame bottom at 3.0 gives lines from 3.5 up to
            // 3 + (4 - 1.2) = 5.8.
            double dblTopMarginValue = (m_dTopMarginPercent * this.m_dProfileHeight) / 100;
            double dblProcedureLegFixBottom = this.m_oProfileFrame.ElementGeometry.Envelope.YMin + this.m_dTraySurfaceHeight;
            double dblProcedureLegFixTop = this.m_oProfileFrame.ElementGeometry.Envelope.YMin + (this.m_dProfileHeight - dblTopMarginValue);
            // Fixes start from the runway edge facing the approach: its XMin for left to right,
            // its XMax otherwise.
            double dblCurrentX = (this.m_eProfileDirection == ProfileDirectionEnum.LeftToRight) ? this.m_oRunway.ElementGeometry.Envelope.XMin : this.m_oRunway.ElementGeometry.Envelope.XMax;

            double dblCurrentMasterX = this.DrawProcedureLegList(ipOrderedFinalProcedureLegFixData,
                dblProcedureLegFixBottom, dblProcedureLegFixTop, dblCurrentX);

            // Each approach group starts where the finals ended. Without distances the master X
            // then moves on, so the next group continues past this one. With distances every group
            // restarts from the end of the finals.
            foreach (KeyValuePair<string, List<AeroProfileProcedureLegFixData>> ipOrderedApproachProcedureLegFixData in ipOrderedApproachProcedureLegFixDataDictionary)
            {
                double dblCurrentMapproachMasterX = dblCurrentMasterX;
                dblCurrentMapproachMasterX = this.DrawProcedureLegList(ipOrderedApproachProcedureLegFixData.Value, dblProcedureLegFixBottom, dblProcedureLegFixTop, dblCurrentMapproachMasterX);
                if (!this.m_blnUseDistance) dblCurrentMasterX = dblCurrentMapproachMasterX;
            }

            foreach (KeyValuePair<string, List<AeroProfileProcedureLegFixData>> ipOrderedMissedProcedureLegFixData in ipOrderedMissedProcedureLegFixDataDictionary)
            {
                double dblCurrentMapproachMasterX = dblCurrentX;
                // Element [0] of the descending final list is the final leg with the highest ARINC
                // sequence; it is passed as the previous fix of each missed group's first fix, so
                // at least one checked final leg is needed.
                dblCurrentMapproachMasterX = this.DrawMissedProcedureLegList(ipOrderedMissedProcedureLegFixData.Value, dblProcedureLegFixBottom, dblProcedureLegFixTop, dblCurrentMapproachMasterX, ipOrderedFinalProcedureLegFixData[0]);
                if (!this.m_blnUseDistance) dblCurrentX = dblCurrentMapproachMasterX;
            }

        }

        /// <summary>
        /// Steps X by spacing times dir before placing each fix, so the first fix is already one
        /// step from dCurrentX. With the list in descending sequence, item i+1 comes earlier in the
        /// procedure and serves as the previous fix. Example: left to right, start 6.65, spacing
        /// 1.5, three fixes at 5.15, 3.65 and 2.15; returns 2.15.
        /// </summary>
        private double DrawProcedureLegList(List<AeroProfileProcedureLegFixData> ipFixDataList, double dBottomY, double dTopY, double dCurrentX)
        {
            int dir = (this.m_eProfileDirection == ProfileDirectionEnum.LeftToRight) ? -1 : 1;

            for (int i = 0; i < ipFixDataList.Count; i++)
            {
                AeroProfileProcedureLegFixData oCurrentFixData = ipFixDataList[i];
                AeroProfileProcedureLegFixData oPreviousFixData = null;

                if (i != ipFixDataList.Count - 1)
                {
                    oPreviousFixData = ipFixDataList[i + 1];
                }

                double dblSpaceAmount = 0;
                if (this.m_blnUseDistance)
                {
                    dblSpaceAmount = (oCurrentFixData.DistVal * this.m_dHorizontalDistancePercent);
                }
                else
                {
                    dblSpaceAmount = (this.m_dHorizontalDistancePercent);
                }
                // A hold fix gets a zero step, so it shares its X with the fix placed just before
                // it in this list.
                dblSpaceAmount = oCurrentFixData.IsHoldFix ? 0d : dblSpaceAmount;

                dCurrentX = dCurrentX + dblSpaceAmount * dir;

                double dblBottomX = dCurrentX;
                double dblTopX = dCurrentX;

                if (oCurrentFixData.IsHoldFix)
                {
                    // The connected fix is the one placed just before, at the same X; a hold fix
                    // first in the list has none, and nothing is drawn for it.
                    AeroProfileProcedureLegFixData oConnectedFixData = i == 0 ? null : ipFixDataList[i - 1];
                    if (oConnectedFixData != null)
                    {
                        this.CreateHoldFixElements(dBottomY, dTopY, oCurrentFixData, oConnectedFixData, dblBottomX, dblTopX);
                    }
                    continue;
                }

                this.CreateProcedureLegElements(dBottomY, dTopY, oCurrentFixData, oPreviousFixData, dblBottomX, dblTopX);
            }
            return dCurrentX;
        }

        /// <summary>
        /// Each element added this way also gets a rule keeping it within the frame; rules are only
        /// resolved in CreateGeometryConstraints, so the element just has to be listed before that
        /// runs.
        /// </summary>
        private void AddElement(AeroProfileBaseElement aeroProfileBaseElement)
        {
            this.AddFrameConstraint(aeroProfileBaseElement.ID);
            this.m_ipAeroProfileBaseElementList.Add(aeroProfileBaseElement);
        }

        /// <summary>
        /// Builds one fix: its line, a role fix marker at the scaled altitude, optional localizer
        /// and beacon shapes, an altitude label with either a leader line or an offset rule, an
        /// ident label above and a distance label below. The line and marker are listed before the
        /// shape helpers run because those helpers look them up in the list.
        /// </summary>
        private void CreateProcedureLegElements(double dBottomY, double dTopY, AeroProfileProcedureLegFixData oCurrentFixData, AeroProfileProcedureLegFixData oPreviousFixData, double dBottomX, double dTopX)
        {
            int dir = (this.m_eProfileDirection == ProfileDirectionEnum.LeftToRight) ? -1 : 1;

            AeroProfileProcedureLegFixElement oProcedureLegFixElement = this.CreateProcedureLegFixElement(dBottomY, dTopY, oCurrentFixData, oPreviousFixData, dBottomX, dTopX);
            this.AddElement(oProcedureLegFixElement);


            // Height above the runway elevation, clamped at zero so lower fixes sit on the tray
            // surface. Example: elevation 500, upper altitude 3500, scale 0.00046 gives 1.38 above
            // the tray surface.
            double dblRoleFixHeight = oCurrentFixData.DistVertUpperVal - this.m_dRunwayElevation;
            if (dblRoleFixHeight < 0) dblRoleFixHeight = 0;
            double dblyRoleFixY = dblRoleFixHeight * this.m_dVerticalDistancePercent + this.m_dTraySurfaceHeight + this.m_oProfileFrame.ElementGeometry.Envelope.YMin;
            AeroProfileRoleFixElement oRoleFixElement = this.GetRoleFixElement(dBottomX, dblyRoleFixY, oCurrentFixData, oPreviousFixData);
            // Keeps the marker touching its fix line at their nearest points.
            this.m_oGeometryConstraintRules.Add(GetTouchesConstraint(oRoleFixElement.ID, oProcedureLegFixElement.ID, eFromConstrainMethod: GeometryConstraintMethodEnum.Nearest, eToConstrainMethod: GeometryConstraintMethodEnum.Nearest, dblTolerance: 0.01, dblFromTolerance: 0.01, dblToTolerance: 0.02));
            this.AddElement(oRoleFixElement);

            // The sign flips with the direction: left to right (dir -1) puts the label at +offset,
            // to the right of the fix line; right to left puts it to the left.
            double altitudeLabelOffetX = -1 * (dir * (oCurrentFixData.HasJaggedLeaderLine ? this.m_dGIAltitudeLabelOffsetX : this.m_dAltitudeLabelOffsetX));
            double altitudeLabelOffetY = oCurrentFixData.HasJaggedLeaderLine ? this.m_dGIAltitudeLabelOffsetY : this.m_dAltitudeLabelOffsetY;

            double dblAltitudeLabelX = dBottomX + altitudeLabelOffetX;
            double dblAlitudeLabelY = dblyRoleFixY + altitudeLabelOffetY;

            // Whether a localizer or beacon shape is drawn depends on the previous fix as well as
            // this one.
            if (oCurrentFixData.HasLocalizer(oPreviousFixData))
            {
                this.AddILSMLSElement(oCurrentFixData);
            }
            if (oCurrentFixData.HasCone(oPreviousFixData))
            {
                this.AddMarkerBeaconElement(oCurrentFixData);
            }

            AeroProfileTextElement oAeroProfileAltitudeTextElement = this.GetAltitudeTextElement(oCurrentFixData, dblAltitudeLabelX, dblAlitudeLabelY);
            this.AddElement(oAeroProfileAltitudeTextElement);

            // With a jagged leader line, two custom rules sharing one property set that holds the
            // marker and the label tie the line to both. Otherwise an offset rule keeps the label
            // at the same offsets it was placed with.
            if (oCurrentFixData.HasJaggedLeaderLine)
            {
                AeroProfileLeaderLineElement oLeaderLineElement = this.DrawJaggedLeaderLine(oCurrentFixData, dBottomX, dblyRoleFixY, dblAltitudeLabelX, dblAlitudeLabelY);
                PropertySetClass pPropertySet = new PropertySetClass();
                pPropertySet.SetProperty("RoleFix", oRoleFixElement);
                pPropertySet.SetProperty("Altitude", oAeroProfileAltitudeTextElement);

                this.m_oGeometryConstraintRules.Add(new AeroProfileGeometryConstraintRule(oLeaderLineElement.ID, oRoleFixElement.ID, GeometryConstraintEnum.Custom, pPropertySet, false));
                this.m_oGeometryConstraintRules.Add(new AeroProfileGeometryConstraintRule(oLeaderLineElement.ID, oAeroProfileAltitudeTextElement.ID, GeometryConstraintEnum.Custom, pPropertySet, false));

                this.AddElement(oLeaderLineElement);
            }
            else
            {
                this.m_oGeometryConstraintRules.Add(this.GetOffsetXYConstraint(oAeroProfileAltitudeTextElement.ID, oRoleFixElement.ID, eFromConstrainMethod: GeometryConstraintMethodEnum.Nearest, eToConstrainMethod: GeometryConstraintMethodEnum.Nearest, dblOffsetX: altitudeLabelOffetX, dblOffsetY: altitudeLabelOffetY));
            }

            //Ident Text
            if (!oCurrentFixData.IsHoldFix)
            {
                // The offset rule keeps the ident label m_dIdentLabelOffsetY above its fix line
                // when the line moves; offsets are already in page units and are not converted
                // again.
                double dblIdentLabelY = dTopY + this.m_dIdentLabelOffsetY;
                AeroProfileTextElement oAeroProfileIdentTextElement = this.GetIdentTextElement(oCurrentFixData, oPreviousFixData, dBottomX, dblIdentLabelY);
                this.m_oGeometryConstraintRules.Add(this.GetOffsetYConstraint(oAeroProfileIdentTextElement.ID, oProcedureLegFixElement.ID, dblOffsetY: this.m_dIdentLabelOffsetY));
                this.AddElement(oAeroProfileIdentTextElement);
            }

            //Distance Text
            if (!oCurrentFixData.IsHoldFix)
            {
                // The rule measures from the fix line's From point, which is its bottom, so the
                // negative offset keeps the distance label below the line.
                double dblDistanceLabelY = dBottomY + this.m_dDistanceLabelOffsetY;

                AeroProfileTextElement oAeroProfileDistanceTextElement = this.GetDistanceTextElement(oCurrentFixData, dBottomX, dblDistanceLabelY);
                this.m_oGeometryConstraintRules.Add(this.GetOffsetYConstraint(oAeroProfileDistanceTextElement.ID, oProcedureLegFixElement.ID, eToConstrainMethod: GeometryConstraintMethodEnum.From, dblOffsetY: this.m_dDistanceLabelOffsetY));
                this.AddElement(oAeroProfileDistanceTextElement);
            }
        }

        /// <summary>
        /// Builds the localizer shape between a fix's role fix and the runway, 0.1 inch wide in
        /// page units. If either element is not in the list, nothing is added and the new shape is
        /// discarded.
        /// </summary>
        private void AddILSMLSElement(AeroProfileProcedureLegFixData oCurrentFixData)
        {
            AeroProfileILSMLSElement oILSMLSElement = new AeroProfileILSMLSElement(oCurrentFixData.GFID);
            AeroProfileRoleFixElement oRoleFixElement = this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.GFID == oCurrentFixData.GFID && o is AeroProfileRoleFixElement) as AeroProfileRoleFixElement;
            AeroProfileRunwayElement oRunway = this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o is AeroProfileRunwayElement) as AeroProfileRunwayElement;
            if (oRoleFixElement == null || oRunway == null) return;

            oILSMLSElement.ProfileDirection = this.m_eProfileDirection;
            oILSMLSElement.LocalizerDisplayStyle = this.m_ipProfileSettings.LocalizerDisplayStyle;

            double width = this.GetPageTolerance(0.1);
            IGeometry ipGeometry = oILSMLSElement.GetGeometry(oRoleFixElement, oRunway, width);
            IPolygonElement ipPolygon = new PolygonElementClass();
            (ipPolygon as IElement).Geometry = ipGeometry;
            (ipPolygon as IFillShapeElement).Symbol = this.m_ipProfileSettings.ILSMLSSymbol;
            oILSMLSElement.PolygonElement = ipPolygon;
            oILSMLSElement.FillSymbol = this.m_ipProfileSettings.ILSMLSSymbol;
            oILSMLSElement.ElementChanged();
            // The property set carries the role fix, the runway (keyed by the runway element name)
            // and the width; both custom rules share it, linking the shape to the marker and the
            // runway.
            PropertySetClass pPropertySet = new PropertySetClass();
            pPropertySet.SetProperty("RoleFix", oRoleFixElement);
            pPropertySet.SetProperty(AeroProfileBuilder.m_sProfileRunwayName, oRunway);
            pPropertySet.SetProperty("Width", width);

            this.m_oGeometryConstraintRules.Add(new AeroProfileGeometryConstraintRule(oILSMLSElement.ID, oRoleFixElement.ID, GeometryConstraintEnum.Custom, pPropertySet, false));
            this.m_oGeometryConstraintRules.Add(new AeroProfileGeometryConstraintRule(oILSMLSElement.ID, oRunway.ID, GeometryConstraintEnum.Custom, pPropertySet, false));

            this.AddElement(oILSMLSElement);

        }

        /// <summary>
        /// Builds the beacon shape from the fix's line, 0.05 inch wide; the line must already be in
        /// the list, otherwise nothing is added.
        /// </summary>
        private void AddMarkerBeaconElement(AeroProfileProcedureLegFixData oCurrentFixData)
        {
            AeroProfileMarkerBeaconElement oMarkerElement = new AeroProfileMarkerBeaconElement(oCurrentFixData.GFID);
            AeroProfileProcedureLegFixElement oFixElement = this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.GFID == oCurrentFixData.GFID && o is AeroProfileProcedureLegFixElement) as AeroProfileProcedureLegFixElement;
            if (oFixElement == null) return;

            double width = this.GetPageTolerance(0.05);
            IGeometry ipGeometry = oMarkerElement.GetGeometry(oFixElement, width);
            IPolygonElement ipPolygon = new PolygonElementClass();
            (ipPolygon as IElement).Geometry = ipGeometry;
            (ipPolygon as IFillShapeElement).Symbol = this.m_ipProfileSettings.MarkerBeaconSymbol;
            oMarkerElement.PolygonElement = ipPolygon;
            oMarkerElement.FillSymbol = this.m_ipProfileSettings.MarkerBeaconSymbol;
            PropertySetClass pPropertySet = new PropertySetClass();
            pPropertySet.SetProperty("Fix", oFixElement);
            pPropertySet.SetProperty("Width", width);

            this.m_oGeometryConstraintRules.Add(new AeroProfileGeometryConstraintRule(oMarkerElement.ID, oFixElement.ID, GeometryConstraintEnum.Custom, pPropertySet, false));

            this.AddElement(oMarkerElement);
        }

        /// <summary>
        /// Draws a hold fix: a hidden, non-editable fix line, an altitude label below the connected
        /// fix's marker, and a short horizontal path centred on that marker. Example: marker at X
        /// 4.0 and width 0.6 give a path from 4.3 to 3.7 at the marker's Y.
        /// </summary>
        private void CreateHoldFixElements(double dBottomY, double dTopY, AeroProfileProcedureLegFixData oCurrentFixData, AeroProfileProcedureLegFixData oConnectedFixData, double dBottomX, double dTopX)
        {
            int dir = (this.m_eProfileDirection == ProfileDirectionEnum.LeftToRight) ? -1 : 1;

            AeroProfileProcedureLegFixElement oProcedureLegFixElement = this.CreateProcedureLegFixElement(dBottomY, dTopY, oCurrentFixData, null, dBottomX, dTopX);

            this.AddElement(oProcedureLegFixElement);

            AeroProfileRoleFixElement oRoleFixElement = this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.GFID == oConnectedFixData.GFID && o is AeroProfileRoleFixElement) as AeroProfileRoleFixElement;
            // The fix line is already listed even if this returns early because the connected fix
            // has no marker.
            if (oRoleFixElement == null) return;
            double roleFixY = ((oRoleFixElement.MarkerElement as IElement).Geometry as IPoint).Y;

            double altitudeLabelOffetX = -1 * (dir * this.m_dGIAltitudeLabelOffsetX);
            // Negative Y places this label below the connected marker, unlike regular altitude
            // labels, which go above.
            double altitudeLabelOffetY = -1 * this.m_dGIAltitudeLabelOffsetY;
            double altitudeLabelX = dBottomX + altitudeLabelOffetX;
            double altitudeLabelY = roleFixY + altitudeLabelOffetY;

            AeroProfileTextElement oAeroProfileAltitudeTextElement = this.GetAltitudeTextElement(oCurrentFixData, altitudeLabelX, altitudeLabelY);

            this.AddElement(oAeroProfileAltitudeTextElement);
            this.m_oGeometryConstraintRules.Add(this.GetOffsetXYConstraint(oAeroProfileAltitudeTextElement.ID, oRoleFixElement.ID,
                                                            eFromConstrainMethod: GeometryConstraintMethodEnum.Nearest,
                                                            eToConstrainMethod: GeometryConstraintMethodEnum.Nearest,
                                                            dblOffsetX: altitudeLabelOffetX, dblOffsetY: altitudeLabelOffetY));

            double markerSymbolCenter = ((oRoleFixElement.MarkerElement as IElement).Geometry as IPoint).X;

            IPoint holdFixPathUpperLeft = new PointClass()
            {
                X = markerSymbolCenter + (this.m_dHoldFixPathWidth / 2),
                Y = roleFixY
            };

            IPoint holdFixPathUpperRight = new PointClass()
            {
                X = markerSymbolCenter - (this.m_dHoldFixPathWidth / 2),
                Y = roleFixY,
            };

            IPolyline ipPolyLine = new PolylineClass()
            {
                FromPoint = holdFixPathUpperLeft,
                ToPoint = holdFixPathUpperRight
            };

            ILineElement ipLineElement = new LineElementClass();
            (ipLineElement as IElement).Geometry = ipPolyLine;

            AeroProfileProcedureLegPathElement oAeroProfileProcedureLegPathElement = new AeroProfileProcedureLegPathElement(oCurrentFixData.GFID)
            {
                LineElement = ipLineElement,
                LineSymbol = oCurrentFixData.GetPathSymbol(this.m_ipProfileSettings),
                DisplayName = oCurrentFixData.DisplayName,
            };

            // Ties the path's centroid to the nearest point of the connected marker, using the
            // offset rule type without offset values.
            this.m_oGeometryConstraintRules.Add(GetHoldFixConstraint(oAeroProfileProcedureLegPathElement.ID, oRoleFixElement.ID));

            this.AddElement(oAeroProfileProcedureLegPathElement);

        }

        /// <summary>
        /// The leader line runs from the label anchor to the marker, with the zigzag built by
        /// ReDrawJaggedLeaderLine.
        /// </summary>
        private AeroProfileLeaderLineElement DrawJaggedLeaderLine(AeroProfileProcedureLegFixData oCurrentFixData, double dBottomX, double dblRoleFixY, double dblAltitudeLabelX, double dblAlitudeLabelY)
        {
            IPoint ipStartPoint = new PointClass()
            {
                X = dblAltitudeLabelX,
                Y = dblAlitudeLabelY
            };
            IPoint ipEndPoint = new PointClass()
            {
                X = dBottomX,
                Y = dblRoleFixY
            };
            IGeometry ipLeaderLineGeometry = this.ReDrawJaggedLeaderLine(ipStartPoint, ipEndPoint);
            ILineElement ipLeaderLineElement = new LineElementClass();
            (ipLeaderLineElement as IElement).Geometry = ipLeaderLineGeometry;
            ipLeaderLineElement.Symbol = this.m_ipProfileSettings.LeaderLineSymbol as ILineSymbol;

            AeroProfileLeaderLineElement oAeroProfileLeaderLineElement = new AeroProfileLeaderLineElement(oCurrentFixData.GFID)
            {
                LeaderLineElement = ipLeaderLineElement
            };

            return oAeroProfileLeaderLineElement;
        }

        /// <summary>
        /// Creates the altitude label at the given point; it is hidden when the text is empty or
        /// "-999", and its altitude bar style comes from the leg data.
        /// </summary>
        private AeroProfileTextElement GetAltitudeTextElement(AeroProfileProcedureLegFixData oCurrentFixData, double dblAltitudeLabelX, double dblAlitudeLabelY)
        {
            IPoint ipAltitudeTextstartPoint = new PointClass()
            {
                X = dblAltitudeLabelX,
                Y = dblAlitudeLabelY
            };
            string altitudeText = oCurrentFixData.AltitudeText;
            ITextElement ipAltitudeTextElement = new TextElementClass();
            (ipAltitudeTextElement as IElement).Geometry = ipAltitudeTextstartPoint;
            ipAltitudeTextElement.Text = altitudeText;
            ipAltitudeTextElement.Symbol = this.m_ipProfileSettings.AltitudeTextSymbol;

            AeroProfileTextElement oAeroProfileAltitudeTextElement = new AeroProfileTextElement(oCurrentFixData.GFID)
            {
                TextElementType = AeroProfileTextElementTypeEnum.Altitude,
                AltitudeBarSymbol = this.m_ipProfileSettings.AltitudeBarSymbol,
                Hidden = string.IsNullOrEmpty(altitudeText) || altitudeText.Equals("-999"),
                AltitudeBar = oCurrentFixData.GetAltitudeBarEnum,
                TextElement = ipAltitudeTextElement
            };
            (oAeroProfileAltitudeTextElement as IElementProperties3).Name = AeroProfileBuilder.m_sAltitudeTextName;

            return oAeroProfileAltitudeTextElement;
        }

        /// <summary>
        /// Empty ident text is replaced by the placeholder "empty" and hidden; the value "-999.0"
        /// is hidden as well.
        /// </summary>
        private AeroProfileTextElement GetIdentTextElement(AeroProfileProcedureLegFixData oCurrentFixData, AeroProfileProcedureLegFixData oPreviousFixData, double dblIdentLabelX, double dblIdentLabelY)
        {
            IPoint ipIdentTextstartPoint = new PointClass()
            {
                X = dblIdentLabelX,
                Y = dblIdentLabelY
            };
            string identText = oCurrentFixData.GetidentLabel(this.m_ipProfileSettings, oPreviousFixData);
            ITextElement ipIdentTextElement = new TextElementClass();
            (ipIdentTextElement as IElement).Geometry = ipIdentTextstartPoint;
            ipIdentTextElement.Text = string.IsNullOrEmpty(identText) ? "empty" : identText;
            ipIdentTextElement.Symbol = this.m_ipProfileSettings.IdentTextSymbol;

            AeroProfileTextElement oAeroProfileIdentTextElement = new AeroProfileTextElement(oCurrentFixData.GFID)
            {
                TextElementType = AeroProfileTextElementTypeEnum.Ident,
                AltitudeBarSymbol = this.m_ipProfileSettings.AltitudeBarSymbol,
                Hidden = string.IsNullOrEmpty(identText) || identText.Equals("-999.0"),
                AltitudeBar = AltitudeBarEnum.NONE,
                TextElement = ipIdentTextElement
            };
            (oAeroProfileIdentTextElement as IElementProperties3).Name = AeroProfileBuilder.m_sIdentTextName;

            return oAeroProfileIdentTextElement;
        }

        /// <summary>
        /// The distance label is hidden when empty, when it reads "-999.0", or on a missed approach
        /// fix; it is marked not editable and named after the engine's distance label name.
        /// </summary>
        private AeroProfileTextElement GetDistanceTextElement(AeroProfileProcedureLegFixData oCurrentFixData, double dblDistanceLabelX, double dblDistanceLabelY)
        {
            IPoint ipDistanceTextstartPoint = new PointClass()
            {
                X = dblDistanceLabelX,
                Y = dblDistanceLabelY
            };
            string distanceText = oCurrentFixData.GetScaleLabel(this.m_ipProfileSettings);
            ITextElement ipDistanceTextElement = new TextElementClass();
            (ipDistanceTextElement as IElement).Geometry = ipDistanceTextstartPoint;
            ipDistanceTextElement.Text = string.IsNullOrEmpty(distanceText) ? "empty" : distanceText;
            ipDistanceTextElement.Symbol = this.m_ipProfileSettings.DistanceTextSymbol;

            AeroProfileTextElement oAeroProfileDistanceTextElement = new AeroProfileTextElement(oCurrentFixData.GFID)
            {
                TextElementType = AeroProfileTextElementTypeEnum.Distance,
                AltitudeBarSymbol = this.m_ipProfileSettings.AltitudeBarSymbol,
                Hidden = (string.IsNullOrEmpty(distanceText) || distanceText.Equals("-999.0")) || oCurrentFixData.IsMissedApporachFix,
                AltitudeBar = AltitudeBarEnum.NONE,
                TextElement = ipDistanceTextElement,
                IsEditable = false,
                DisplayName = AeronauticalEngine.ProfileDistanceLabelName,
            };
            (oAeroProfileDistanceTextElement as IElementProperties3).Name = AeronauticalEngine.ProfileDistanceLabelName;

            return oAeroProfileDistanceTextElement;
        }

        /// <summary>
        /// Every drawn fix gets a marker at its X and scaled altitude; for hold fixes it is hidden
        /// but still created, so lookups by GFID find it.
        /// </summary>
        private AeroProfileRoleFixElement GetRoleFixElement(double dBottomX, double dblRoleFixY, AeroProfileProcedureLegFixData oCurrentFixData, AeroProfileProcedureLegFixData oPreviousFixData)
        {
            IPoint ipRoleFixStartPoint = new PointClass()
            {
                X = dBottomX,
                Y = dblRoleFixY
            };
            AeroProfileRoleFixElement oRoleFixElement = new AeroProfileRoleFixElement(oCurrentFixData.GFID);
            oRoleFixElement.MarkerElement = new MarkerElementClass();
            (oRoleFixElement.MarkerElement as IElement).Geometry = ipRoleFixStartPoint;
            oRoleFixElement.MarkerSymbol = oCurrentFixData.GetRoleFixMarkerSymbol(this.m_ipProfileSettings, oPreviousFixData);
            oRoleFixElement.Hidden = oCurrentFixData.IsHoldFix;
            return oRoleFixElement;
        }

        /// <summary>
        /// Unlike DrawProcedureLegList, X is recorded before stepping, so the first missed fix sits
        /// right on dCurrentX, and steps go the other way. The previous fix is the item before it,
        /// or oFinalFixData for the first. Hold fixes go through the normal builder with a zero
        /// step. Example: start 6.65, spacing 0.4, two fixes at 6.65 and 7.05; returns 7.45.
        /// </summary>
        private double DrawMissedProcedureLegList(List<AeroProfileProcedureLegFixData> ipFixDataList, double dBottomY, double dTopY, double dCurrentX, AeroProfileProcedureLegFixData oFinalFixData)
        {
            int dir = (this.m_eProfileDirection == ProfileDirectionEnum.LeftToRight) ? 1 : -1;

            for (int i = 0; i < ipFixDataList.Count; i++)
            {
                AeroProfileProcedureLegFixData oCurrentFixData = ipFixDataList[i];
                AeroProfileProcedureLegFixData oPreviousFixData = null;
                if (i != 0)
                {
                    oPreviousFixData = ipFixDataList[i - 1];
                }
                else
                {
                    oPreviousFixData = oFinalFixData;
                }

                double dblSpaceAmount = 0;
                if (this.m_blnUseDistance)
                {
                    dblSpaceAmount = (oCurrentFixData.DistVal * this.m_dMissedHorizontalDistancePercent);
                }
                else
                {
                    dblSpaceAmount = (this.m_dMissedHorizontalDistancePercent);
                }
                dblSpaceAmount = oCurrentFixData.IsHoldFix ? 0d : dblSpaceAmount;

                double dblBottomX = dCurrentX;
                double dblTopX = dCurrentX;

                dCurrentX = dCurrentX + dblSpaceAmount * dir;

                this.CreateProcedureLegElements(dBottomY, dTopY, oCurrentFixData, oPreviousFixData, dblBottomX, dblTopX);
            }
            return dCurrentX;
        }

        /// <summary>
        /// Builds a fix's vertical line with its From point at the bottom, which the tray and frame
        /// rules anchor on; the symbol depends on the previous fix, and LineSymbol keeps a clone of
        /// it.
        /// </summary>
        private AeroProfileProcedureLegFixElement CreateProcedureLegFixElement(double dBottomY, double dTopY, AeroProfileProcedureLegFixData oCurrentFixData, AeroProfileProcedureLegFixData oPreviousFixData, double dBottomX, double dTopX)
        {
            AeroProfileProcedureLegFixElement oProcedureLegFixElement = new AeroProfileProcedureLegFixElement(oCurrentFixData.GFID);

            ILineElement ipLineElement = new LineElementClass();

            IPoint ipBottomPoint = new PointClass()
            {
                X = dBottomX,
                Y = dBottomY
            };

            IPoint ipTopPoint = new PointClass()
            {
                X = dTopX,
                Y = dTopY
            };

            IPolyline ipPolyLine = new PolylineClass()
            {
                FromPoint = ipBottomPoint,
                ToPoint = ipTopPoint
            };

            (ipLineElement as IElement).Geometry = ipPolyLine;
            ipLineElement.Symbol = oCurrentFixData.GetSymbol(this.m_ipProfileSettings, oPreviousFixData) as ILineSymbol;

            oProcedureLegFixElement.ProcedureLedData = oCurrentFixData;

            (oProcedureLegFixElement as IElementProperties3).Name = AeroProfileBuilder.m_sProfileProcedureLegFixName;

            oProcedureLegFixElement.LineElement = ipLineElement;
            oProcedureLegFixElement.LineSymbol = (ipLineElement.Symbol as IClone).Clone() as ICartographicLineSymbol;

            oProcedureLegFixElement.IsEditable = !oCurrentFixData.IsHoldFix;
            oProcedureLegFixElement.IsVisible = !oCurrentFixData.IsHoldFix;


            this.AddFrameConstraint(oProcedureLegFixElement.ID);
            // A leg that must touch the tray has its bottom held on the tray line; any other leg
            // is only kept above the tray.
            if (oCurrentFixData.MustTouchTray)
            {
                this.AddTrayConstraint(oProcedureLegFixElement.ID);
            }
            else
            {
                this.AddAboveTrayConstraint(oProcedureLegFixElement.ID);
            }

            return oProcedureLegFixElement;
        }

        /// <summary>
        /// Keeps the positions of existing elements and refreshes only symbols, texts, hidden flags
        /// and the localizer and beacon shapes. The frame is found by the terminal procedure's GFID
        /// and must exist. Legs are not re-sorted here, so groups follow the order of the list
        /// given to GenerateProfile.
        /// </summary>
        private void GenerateUpdatedProfile(IElement ipIcaoElement)
        {
            this.GetProfileElements(ipIcaoElement as IGroupElement);
            IGraphicsContainer ipGraphicsContainer = m_ipPageLayout as IGraphicsContainer;

            IGraphicsContainer ipGc = (IGraphicsContainer)m_ipPageLayout;
            ipGc.Reset();


            this.m_eProfileDirection = this.GetProfileDirection();

            //update profile frame

            this.m_oProfileFrame = this.GetProfileElementByType<AeroProfileFrameElement>(this.m_oTerminalProcedureDatabaseData.GFID).FirstOrDefault() as AeroProfileFrameElement;
            this.m_oProfileFrame.TerminalProcedure = this.m_oTerminalProcedureDatabaseData;
            this.m_oProfileFrame.ProcedureLegList = this.m_oProcedureLegFixDatabaseData;

            List<AeroProfileProcedureLegFixData> ipCheckedProcedureLegFixData = this.m_oProcedureLegFixDatabaseData.Where(o => o.Checked).ToList();
            List<AeroProfileProcedureLegFixData> ipOrderedFinalProcedureLegFixData = ipCheckedProcedureLegFixData.Where(o => m_ipFinalProcedurePhaseEnumList.Contains(o.ProcedurePhase)).ToList();
            Dictionary<string, List<AeroProfileProcedureLegFixData>> ipOrderedApproachProcedureLegFixDataDictionary =
                ipCheckedProcedureLegFixData.Where(o => m_ipApproachProcedurePhaseEnumList.Contains(o.ProcedurePhase)).GroupBy(p => p.IdentText)
                                    .ToDictionary(g => g.Key, g => g.ToList());
            Dictionary<string, List<AeroProfileProcedureLegFixData>> ipOrderedMissedProcedureLegFixDataDictionary =
                ipCheckedProcedureLegFixData.Where(o => m_ipMissedProcedurePhaseEnumList.Contains(o.ProcedurePhase)).GroupBy(p => p.IdentText)
                                    .ToDictionary(g => g.Key, g => g.ToList());

            // Cumulative distances are recomputed before the distance labels are re-read from the
            // leg data.
            this.UpdateProcedureLegScaleDistance();

            //remove Loc and Cone, they will be added back automaticaly, no need to update
            this.m_ipAeroProfileBaseElementList.RemoveAll(o => (o is AeroProfileILSMLSElement));
            this.m_ipAeroProfileBaseElementList.RemoveAll(o => (o is AeroProfileMarkerBeaconElement));

            AeroProfileProcedureLegFixData oArrivalFixData = null;

            // After the loop oArrivalFixData is the last leg of the last approach group, which
            // becomes the previous leg of the first final leg; with no approach group it stays
            // null.
            foreach (string sGroupKey in ipOrderedApproachProcedureLegFixDataDictionary.Keys)
            {
                oArrivalFixData = null;
                List<AeroProfileProcedureLegFixData> ipOrdederdAircraftArrivalProcedureLegFixData = ipOrderedApproachProcedureLegFixDataDictionary[sGroupKey];
                oArrivalFixData = this.UpdateProcedureLegs(ipOrdederdAircraftArrivalProcedureLegFixData, null);
            }
            AeroProfileProcedureLegFixData oAircraftFinalFixData = this.UpdateProcedureLegs(ipOrderedFinalProcedureLegFixData, oArrivalFixData);
            foreach (string sGroupKey in ipOrderedMissedProcedureLegFixDataDictionary.Keys)
            {
                List<AeroProfileProcedureLegFixData> ipOrderedMissedProcedureLegFixData = ipOrderedMissedProcedureLegFixDataDictionary[sGroupKey];
                // Each missed group gets its own clone of the last final leg as its previous leg.
                AeroProfileProcedureLegFixData oAircraftMissedFinalFixData = (oAircraftFinalFixData as IClone).Clone() as AeroProfileProcedureLegFixData;

                this.UpdateProcedureLegs(ipOrderedMissedProcedureLegFixData, oAircraftMissedFinalFixData);
            }
            //Terminal Procedure Tray Properties
            AeroProfileTrayElement oAeroProfileTrayElement =
                this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.GFID == m_oTerminalProcedureDatabaseData.GFID && o is AeroProfileTrayElement) as AeroProfileTrayElement;
            // Tray, runway and frame are restyled from the current settings only when an element
            // with this procedure's GFID is found.
            if (oAeroProfileTrayElement != null)
            {
                oAeroProfileTrayElement.LineSymbol = this.m_ipProfileSettings.TrayLineSymbol;
                oAeroProfileTrayElement.ElementChanged();
            }
            //Terminal Procedure Runway Properties
            AeroProfileRunwayElement oAeroProfileRunwayElement =
                this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.GFID == m_oTerminalProcedureDatabaseData.GFID && o is AeroProfileRunwayElement) as AeroProfileRunwayElement;
            if (oAeroProfileRunwayElement != null)
            {
                oAeroProfileRunwayElement.FillSymbol = this.m_ipProfileSettings.RunwaySymbol;
                oAeroProfileRunwayElement.ElementChanged();
            }
            //Terminal Procedure Profile Frame Properties
            AeroProfileFrameElement oAeroProfileFrameElement =
                this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.GFID == m_oTerminalProcedureDatabaseData.GFID && o is AeroProfileFrameElement) as AeroProfileFrameElement;
            if (oAeroProfileFrameElement != null)
            {
                oAeroProfileFrameElement.FillSymbol = this.m_ipProfileSettings.ProfileFrameFillSymbol;
                oAeroProfileFrameElement.ElementChanged();
            }

            IActiveView ipPageActiveView = (ipGraphicsContainer as IActiveView);
            ipPageActiveView.Refresh();
        }

        /// <summary>
        /// Refreshes each element of each leg, found by GFID and type; any element not found is
        /// skipped. Each leg becomes the previous leg of the next one. Returns the last leg, or the
        /// given previous leg when the list is empty.
        /// </summary>
        private AeroProfileProcedureLegFixData UpdateProcedureLegs(List<AeroProfileProcedureLegFixData> ipProcedureLegList, AeroProfileProcedureLegFixData previousAeroProfileProcedureLegFixData)
        {
            foreach (AeroProfileProcedureLegFixData oProcedureLegFixData in ipProcedureLegList)
            {
                //Fix Symbol
                AeroProfileProcedureLegFixElement oAeroProfileProcedureLegFixElement =
                    this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.GFID == oProcedureLegFixData.GFID && o is AeroProfileProcedureLegFixElement) as AeroProfileProcedureLegFixElement;
                if (oAeroProfileProcedureLegFixElement != null)
                {
                    oAeroProfileProcedureLegFixElement.LineSymbol = oProcedureLegFixData.GetSymbol(this.m_ipProfileSettings, previousAeroProfileProcedureLegFixData);
                    oAeroProfileProcedureLegFixElement.ElementChanged();
                }

                //Path Symbol
                AeroProfileProcedureLegPathElement oAeroProfileProcedureLegPathElement =
                    this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.GFID == oProcedureLegFixData.GFID && o is AeroProfileProcedureLegPathElement) as AeroProfileProcedureLegPathElement;
                if (oAeroProfileProcedureLegPathElement != null)
                {
                    oAeroProfileProcedureLegPathElement.LineSymbol = oProcedureLegFixData.GetPathSymbol(this.m_ipProfileSettings);
                    oAeroProfileProcedureLegPathElement.ElementChanged();
                }

                //Altitude Text And AltitudeText Properties (IsHidden/AltitudeBar)
                AeroProfileTextElement oAeroProfileAltitudeTextElement = this.GetProfileTextElement(oProcedureLegFixData.GFID, AeroProfileTextElementTypeEnum.Altitude);
                if (oAeroProfileAltitudeTextElement != null)
                {
                    string strAltitue = oProcedureLegFixData.AltitudeText;
                    oAeroProfileAltitudeTextElement.TextElementType = AeroProfileTextElementTypeEnum.Altitude;
                    oAeroProfileAltitudeTextElement.AltitudeBarSymbol = this.m_ipProfileSettings.AltitudeBarSymbol;
                    oAeroProfileAltitudeTextElement.Hidden = string.IsNullOrEmpty(strAltitue) || strAltitue.Equals("-999");
                    oAeroProfileAltitudeTextElement.AltitudeBar = oProcedureLegFixData.GetAltitudeBarEnum;
                    oAeroProfileAltitudeTextElement.TextElement.Text = strAltitue;
                    oAeroProfileAltitudeTextElement.TextSymbol = this.m_ipProfileSettings.AltitudeTextSymbol;
                    oAeroProfileAltitudeTextElement.ElementChanged();
                }

                //Ident Text
                string strIdentLabelText = oProcedureLegFixData.GetidentLabel(this.m_ipProfileSettings, previousAeroProfileProcedureLegFixData);

                AeroProfileTextElement oAeroProfileIdentTextElement = this.GetProfileTextElement(oProcedureLegFixData.GFID, AeroProfileTextElementTypeEnum.Ident);
                if (oAeroProfileIdentTextElement != null)
                {
                    oAeroProfileIdentTextElement.TextElement.Text = string.IsNullOrEmpty(strIdentLabelText) ? "empty" : strIdentLabelText;
                    oAeroProfileIdentTextElement.TextSymbol = this.m_ipProfileSettings.IdentTextSymbol;
                    oAeroProfileIdentTextElement.Hidden = string.IsNullOrEmpty(strIdentLabelText) || strIdentLabelText.Equals("-999.0");
                    oAeroProfileIdentTextElement.ElementChanged();
                }

                //Course
                string sCourseVal = oProcedureLegFixData.DisplayCourseVal(previousAeroProfileProcedureLegFixData, this.m_ipProfileSettings);
                AeroProfileTextElement oAeroProfileHeadingTextElement = this.GetProfileTextElement(oProcedureLegFixData.GFID, AeroProfileTextElementTypeEnum.Heading);
                if (oAeroProfileHeadingTextElement != null)
                {
                    oAeroProfileHeadingTextElement.Hidden = string.IsNullOrEmpty(sCourseVal);
                    // The stored angle is kept and reapplied because the fresh settings clone
                    // would otherwise replace the label's rotation.
                    double dblAngle = oAeroProfileHeadingTextElement.TextSymbol.Angle;
                    oAeroProfileHeadingTextElement.TextSymbol = (this.m_ipProfileSettings.HeadingTextSymbol as IClone).Clone() as ITextSymbol;
                    oAeroProfileHeadingTextElement.TextSymbol.Angle = dblAngle;
                    oAeroProfileHeadingTextElement.TextElement.Text = string.IsNullOrEmpty(sCourseVal) ? "empty" : sCourseVal;
                    oAeroProfileHeadingTextElement.ElementChanged();
                }

                //RoleFix
                AeroProfileRoleFixElement oAeroProfileRoleFixElement = this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.GFID == oProcedureLegFixData.GFID && o is AeroProfileRoleFixElement) as AeroProfileRoleFixElement;
                if (oAeroProfileRoleFixElement != null)
                {
                    oAeroProfileRoleFixElement.MarkerSymbol = oProcedureLegFixData.GetRoleFixMarkerSymbol(this.m_ipProfileSettings, previousAeroProfileProcedureLegFixData);
                    oAeroProfileRoleFixElement.ElementChanged();
                }

                //Distance
                AeroProfileTextElement oAeroProfileDistanceTextElement = this.GetProfileTextElement(oProcedureLegFixData.GFID, AeroProfileTextElementTypeEnum.Distance);
                string sDistanceLabelText = oProcedureLegFixData.GetScaleLabel(this.m_ipProfileSettings);
                if (oAeroProfileDistanceTextElement != null)
                {
                    oAeroProfileDistanceTextElement.Hidden = (string.IsNullOrEmpty(sDistanceLabelText) || sDistanceLabelText.Equals("-999.0")) || oProcedureLegFixData.IsMissedApporachFix;
                    oAeroProfileDistanceTextElement.TextElement.Text = string.IsNullOrEmpty(sDistanceLabelText) ? "empty" : sDistanceLabelText;
                    oAeroProfileDistanceTextElement.TextSymbol = this.m_ipProfileSettings.DistanceTextSymbol;
                    oAeroProfileDistanceTextElement.ElementChanged();
                }

                //Arrow
                AeroProfileArrowElement oAeroProfileArrowElement =
                   this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.GFID == oProcedureLegFixData.GFID && o is AeroProfileArrowElement) as AeroProfileArrowElement;
                if (oAeroProfileArrowElement != null)
                {
                    IMarkerSymbol ipNewArrowSymbol = (this.m_ipProfileSettings.HeadingArrowSym as IClone).Clone() as IMarkerSymbol;
                    // The new arrow symbol takes the old angle, so the arrow keeps pointing along
                    // its path.
                    ipNewArrowSymbol.Angle = oAeroProfileArrowElement.MarkerSymbol.Angle;
                    oAeroProfileArrowElement.MarkerSymbol = ipNewArrowSymbol;
                    oAeroProfileArrowElement.ElementChanged();
                }

                if (oProcedureLegFixData.HasCone(previousAeroProfileProcedureLegFixData))
                {
                    this.AddMarkerBeaconElement(oProcedureLegFixData);
                }
                if (oProcedureLegFixData.HasLocalizer(previousAeroProfileProcedureLegFixData))
                {
                    this.AddILSMLSElement(oProcedureLegFixData);
                }
                previousAeroProfileProcedureLegFixData = oProcedureLegFixData;
            }

            return previousAeroProfileProcedureLegFixData;
        }

        /// <summary>
        /// Depth-first collection of the profile elements inside a group; nested groups are walked
        /// and any other element is ignored. It appends, so callers clear the list first.
        /// </summary>
        private void GetProfileElements(IGroupElement element)
        {
            for (int i = 0; i < element.ElementCount; i++)
            {
                IElement curElement = element.get_Element(i);
                if (curElement is AeroProfileBaseElement)
                {
                    this.m_ipAeroProfileBaseElementList.Add(curElement as AeroProfileBaseElement);
                }
                else if (curElement is IGroupElement)
                {
                    this.GetProfileElements(curElement as IGroupElement);
                }
            }
        }

        /// <summary>
        /// Elements with the given GFID whose runtime type is T.
        /// </summary>
        private List<AeroProfileBaseElement> GetProfileElementByType<T>(string sGFID)
        {
            return this.m_ipAeroProfileBaseElementList.Where(o => o.GFID == sGFID && o is T).ToList<AeroProfileBaseElement>();

        }

        /// <summary>
        /// First text element with this GFID and label type, or null if there is none.
        /// </summary>
        private AeroProfileTextElement GetProfileTextElement(string sGFID, AeroProfileTextElementTypeEnum elementTypeEnum)
        {
            return this.m_ipAeroProfileBaseElementList.Where(o => o is AeroProfileTextElement && o.GFID == sGFID && (o as AeroProfileTextElement).TextElementType == elementTypeEnum).FirstOrDefault() as AeroProfileTextElement;
        }

        /// <summary>
        /// Builds the frame rectangle with its lower-left corner at the global origin, in page
        /// units, adding points in the order lower-left, upper-left, upper-right, lower-right.
        /// Example: origin (1.75, 3.0) with a 6 by 4 profile spans x 1.75 to 7.75 and y 3.0 to 7.0.
        /// </summary>
        private void DrawProfileFrame()
        {
            //create profile frame polygon
            double dblX = this.m_dGlobalOriginX;
            double dblY = this.m_dGlobalOriginY;
            double dblheight = this.m_dProfileHeight;
            double dblwidth = this.m_dProfileWidth;

            IFillSymbol ipFillSymbol = this.m_ipProfileSettings.ProfileFrameFillSymbol;

            IPoint ipLowerPoint = new PointClass();
            ipLowerPoint.X = dblX;
            ipLowerPoint.Y = dblY;

            IPoint ipUpperLoint = new PointClass();
            ipUpperLoint.X = ipLowerPoint.X;
            ipUpperLoint.Y = ipLowerPoint.Y + dblheight;

            IPoint ipRightUpperPoint = new PointClass();
            ipRightUpperPoint.X = ipUpperLoint.X + dblwidth;
            ipRightUpperPoint.Y = ipUpperLoint.Y;

            IPoint ipRightLowerPoint = new PointClass();
            ipRightLowerPoint.X = ipRightUpperPoint.X;
            ipRightLowerPoint.Y = ipRightUpperPoint.Y - dblheight;

            ESRI.ArcGIS.Geometry.IPointCollection ipPointCollection = new ESRI.ArcGIS.Geometry.PolygonClass();
            ipPointCollection.AddPoint(ipLowerPoint, Type.Missing, Type.Missing);
            ipPointCollection.AddPoint(ipUpperLoint, Type.Missing, Type.Missing);
            ipPointCollection.AddPoint(ipRightUpperPoint, Type.Missing, Type.Missing);
            ipPointCollection.AddPoint(ipRightLowerPoint, Type.Missing, Type.Missing);

            IPolygonElement ipPolygonElement = new PolygonElementClass();
            (ipPolygonElement as IFillShapeElement).Symbol = ipFillSymbol;
            (ipPolygonElement as IElement).Geometry = ipPointCollection as IGeometry;

            this.m_oProfileFrame.PolygonElement = ipPolygonElement;
            this.m_oProfileFrame.FillSymbol = ipFillSymbol;

        }

        private void DrawProfileTray()
        {

            // Tray Line Geometry

            double dblXOrigin1 = this.m_dGlobalOriginY + this.m_dTraySurfaceHeight;
            double dblMargin = (m_dSideMarginPercent * this.m_dProfileWidth) / 100;
            double dblXOrigin2 = this.m_dGlobalOriginX;
            double dblYOrigin2 = dblXOrigin1;
            double dblXOrigin3 = this.m_dGlobalOriginX + this.m_dProfileWidth;
            double dblYOrigin3 = dblXOrigin1;

            ICartographicLineSymbol ipLineSymbol = this.m_ipProfileSettings.TrayLineSymbol;

            // Runway Geometry

            double dblRunwayWidth = this.GetProfileToPageValue(this.m_ipProfileSettings.RunwayWidth);
            double dblRunwayHeight = this.GetProfileToPageValue(this.m_ipProfileSettings.RunwayHeight);

            m_oRunway.MarginOffsetPercent = this.m_ipProfileSettings.RunwayMarginOffsetPercent;

            // The runway margin is a percentage of the profile width. Left to right: the runway
            // ends that margin inside the right frame edge; otherwise it starts that margin inside
            // the left edge. Example: origin 1.75, width 6, 5% gives 0.3; with runway width 0.8 it
            // spans 6.65 to 7.45.
            double dblRunwayMarginOffset = (m_oRunway.MarginOffsetPercent * this.m_dProfileWidth) / 100;

            double dblOriginX1 = 0;
            if (m_eProfileDirection == ProfileDirectionEnum.LeftToRight)
            {
                dblOriginX1 = this.m_dGlobalOriginX + this.m_dProfileWidth - (dblRunwayMarginOffset + dblRunwayWidth);
            }
            else
            {
                dblOriginX1 = this.m_dGlobalOriginX + dblRunwayMarginOffset;
            }

            // The runway's top edge lies on the tray line and it extends down by the runway
            // height.
            double dblOriginY1 = dblXOrigin1 - dblRunwayHeight;

            IFillSymbol ipFillSymbol = m_ipProfileSettings.RunwaySymbol;
            m_oRunway.FillSymbol = ipFillSymbol;

            IPoint ipLowerPoint = new PointClass();
            ipLowerPoint.X = dblOriginX1;
            ipLowerPoint.Y = dblOriginY1;

            IPoint ipUpperLoint = new PointClass();
            ipUpperLoint.X = ipLowerPoint.X;
            ipUpperLoint.Y = ipLowerPoint.Y + dblRunwayHeight;

            IPoint ipRightUpperPoint = new PointClass();
            ipRightUpperPoint.X = ipUpperLoint.X + dblRunwayWidth;
            ipRightUpperPoint.Y = ipUpperLoint.Y;

            IPoint ipRightLowerPoint = new PointClass();
            ipRightLowerPoint.X = ipRightUpperPoint.X;
            ipRightLowerPoint.Y = ipRightUpperPoint.Y - dblRunwayHeight;

            ESRI.ArcGIS.Geometry.IPointCollection ipPointCollection = new ESRI.ArcGIS.Geometry.PolygonClass();
            ipPointCollection.AddPoint(ipLowerPoint, Type.Missing, Type.Missing);
            ipPointCollection.AddPoint(ipUpperLoint, Type.Missing, Type.Missing);
            ipPointCollection.AddPoint(ipRightUpperPoint, Type.Missing, Type.Missing);
            ipPointCollection.AddPoint(ipRightLowerPoint, Type.Missing, Type.Missing);

            IPolygonElement ipPolygonElement = new PolygonElementClass();
            (ipPolygonElement as IElement).Geometry = ipPointCollection as IGeometry;

            this.m_oRunway.PointCollection = ipPolygonElement;

            //Draw Tray
            ILineElement ipLineElement = new LineElementClass();
            ipLineElement.Symbol = ipLineSymbol as ILineSymbol;
            IPolyline ipPolyline = new PolylineClass();

            IPoint ipPoint1 = new PointClass();
            ipPoint1.X = dblXOrigin2;
            ipPoint1.Y = dblYOrigin2;

            IPoint ipPoint2 = new PointClass();
            ipPoint2.X = dblXOrigin3;
            ipPoint2.Y = dblYOrigin3;

            // The tray polyline gets four vertices, at 0, 33%, 66% and 100% of the width, so it
            // has three segments; segment index 2 used by the rules below is the right-hand third.
            IPointCollection4 iPointCollection = ipPolyline as IPointCollection4;

            iPointCollection.AddPoint(ipPoint1, Type.Missing, Type.Missing);

            IPoint ipMidPoint1 = new PointClass();
            // the mid points on the tray are to avoid the constraint bug which is perpendicular to the tray when tray changes
            ipMidPoint1.X = ipPoint1.X + 0.33 * (ipPoint2.X - ipPoint1.X);
            ipMidPoint1.Y = ipPoint1.Y;
            iPointCollection.AddPoint(ipMidPoint1, Type.Missing, Type.Missing);

            IPoint ipMidPoint2 = new PointClass();
            //the mid points on the tray are to avoid the constraint bug which is perpendicular to the tray when tray changes
            ipMidPoint2.X = ipPoint1.X + 0.66 * (ipPoint2.X - ipPoint1.X);
            ipMidPoint2.Y = ipPoint2.Y;
            iPointCollection.AddPoint(ipMidPoint2, Type.Missing, Type.Missing);

            iPointCollection.AddPoint(ipPoint2, Type.Missing, Type.Missing);

            (ipLineElement as IElement).Geometry = ipPolyline;

            this.m_oProfileTray.LineElement = ipLineElement;
            this.m_oProfileTray.LineSymbol = ipLineSymbol;

            //### Generate Profile Tray and Profile Frame Constraints
            PropertySetClass ipPropertySet = new PropertySetClass();
            ipPropertySet.SetProperty(GeometryConstrainer.ToleranceValue, 0.01d);
            ipPropertySet.SetProperty(GeometryConstrainer.FromConstraintMethod, GeometryConstraintMethodEnum.Segment);
            ipPropertySet.SetProperty(GeometryConstrainer.FromConstraintMethodValue, 2d);
            ipPropertySet.SetProperty(GeometryConstrainer.ToConstraintMethod, GeometryConstraintMethodEnum.Segment);
            ipPropertySet.SetProperty(GeometryConstrainer.ToConstraintMethodValue, (this.m_eProfileDirection == ProfileDirectionEnum.LeftToRight) ? 2d : 0d);
            AeroProfileGeometryConstraintRule oTrayConstraint = new AeroProfileGeometryConstraintRule(this.m_oProfileTray.ID, this.m_oProfileFrame.ID, GeometryConstraintEnum.Within, ipPropertySet, false); // Within
            this.m_oGeometryConstraintRules.Add(oTrayConstraint);

            AeroProfileGeometryConstraintRule oRunwayConstraint = new AeroProfileGeometryConstraintRule(this.m_oRunway.ID, this.m_oProfileTray.ID, GeometryConstraintEnum.Overlaps, ipPropertySet, false);
            this.m_oGeometryConstraintRules.Add(oRunwayConstraint);
        }

        /// <summary>
        /// Converts a value in inches to page units. Example: 0.1 inch is 2.54 on a millimetre
        /// page.
        /// </summary>
        private double GetPageTolerance(double dblInputValue)
        {
            return ESRI.Production.Engine.SystemUtilities.Units_ConvertUnits(dblInputValue, esriUnits.esriInches, this.m_ePageUnits);
        }

        /// <summary>
        /// Converts a value in the settings' profile units to page units.
        /// </summary>
        private double GetProfileToPageValue(double dblInputValue)
        {
            return ESRI.Production.Engine.SystemUtilities.Units_ConvertUnits(dblInputValue, this.m_eProfileUnits, this.m_ePageUnits);
        }

        /// <summary>
        /// Splits the tray length on the approach side of the runway, less half the hold path width
        /// plus 0.1, among the checked non-hold, non-missed fixes (2 if there are none). Missed
        /// spacing splits the length beyond the runway's approach edge among the checked missed
        /// fixes (1 if none). Example: 6.65 - 1.75 - 0.4 = 4.5 over 3 fixes gives 1.5.
        /// </summary>
        private double CalculateHorizontalDistancePercent()
        {
            double dblHorizontalDistancePercent = 0.0;
            List<AeroProfileProcedureLegFixData> ipCheckedProcedureLegFixData = this.m_oProcedureLegFixDatabaseData.Where(o => o.Checked && !o.IsHoldFix && !this.m_ipMissedProcedurePhaseEnumList.Contains(o.ProcedurePhase)).ToList();
            List<AeroProfileProcedureLegFixData> MissedProcedureLegFixData = this.m_oProcedureLegFixDatabaseData.Where(o => o.Checked && this.m_ipMissedProcedurePhaseEnumList.Contains(o.ProcedurePhase)).ToList();

            double dblProfileHorizontalDistance = 0;
            double dblMissedProfileHorizontalDistance = 0;

            if (this.m_eProfileDirection == ProfileDirectionEnum.LeftToRight)
            {
                // don't use role fix since it is twice the size of the fix pass and it is not well integrated
                dblProfileHorizontalDistance = (this.m_oRunway.ElementGeometry.Envelope.XMin - this.m_oProfileTray.ElementGeometry.Envelope.XMin) - (this.m_dHoldFixPathWidth / 2 + 0.1);

                dblMissedProfileHorizontalDistance = (this.m_oProfileTray.ElementGeometry.Envelope.XMax - this.m_oRunway.ElementGeometry.Envelope.XMin) - (this.m_dHoldFixPathWidth / 2);
            }
            else
            {
                dblProfileHorizontalDistance = (this.m_oProfileTray.ElementGeometry.Envelope.XMax - this.m_oRunway.ElementGeometry.Envelope.XMax) - (this.m_dHoldFixPathWidth / 2 + 0.1);
                dblMissedProfileHorizontalDistance = (this.m_oRunway.ElementGeometry.Envelope.XMax - this.m_oProfileTray.ElementGeometry.Envelope.XMin) - (this.m_dHoldFixPathWidth / 2);
            }

            int intNoOfCheckedFixesCount = ipCheckedProcedureLegFixData.Count == 0 ? 2 : ipCheckedProcedureLegFixData.Count;
            int intNoOfMissedCheckedFixesCount = MissedProcedureLegFixData.Count == 0 ? 1 : MissedProcedureLegFixData.Count;


            this.m_dMissedHorizontalDistancePercent = dblMissedProfileHorizontalDistance / intNoOfMissedCheckedFixesCount;
            dblHorizontalDistancePercent = dblProfileHorizontalDistance / intNoOfCheckedFixesCount;
            return dblHorizontalDistancePercent;
        }

        /// <summary>
        /// Runway elevation is the lower altitude of the final leg with the highest ARINC sequence.
        /// The scale maps the span from that elevation up to the highest upper or lower altitude of
        /// the checked non-hold, non-missed legs onto the height left after the top margin and
        /// tray. Example: 2.3 usable, max 5500, elevation 500 gives 0.00046. At least one such
        /// final leg is needed.
        /// </summary>
        private double CalculateVerticalDistancePercent()
        {
            List<AeroProfileProcedureLegFixData> ipVerticalDataList = this.m_oProcedureLegFixDatabaseData.Where(o => o.Checked && !o.IsHoldFix && !this.m_ipMissedProcedurePhaseEnumList.Contains(o.ProcedurePhase)).ToList();
            List<AeroProfileProcedureLegFixData> ipMaxVerticalDataList = this.m_oProcedureLegFixDatabaseData.Where(o => o.Checked && !o.IsHoldFix && !this.m_ipMissedProcedurePhaseEnumList.Contains(o.ProcedurePhase)).ToList();
            List<AeroProfileProcedureLegFixData> ipOrderedCheckedProcedureLegFixData = ipVerticalDataList.Where(o => m_ipFinalProcedurePhaseEnumList.Contains(o.ProcedurePhase)).OrderByDescending(o => o.ArincSequenceVal).ToList();
            this.m_dRunwayElevation = ipOrderedCheckedProcedureLegFixData[0].DistVertLowerVal;

            double dblTopMarginValue = (m_dTopMarginPercent * this.m_dProfileHeight) / 100;
            double dblProfileVerticalDistance = this.m_dProfileHeight - (dblTopMarginValue + this.m_dTraySurfaceHeight);

            double dblMaxDistUpperVal = ipVerticalDataList.Max(o => o.DistVertUpperVal);
            double dblMaxDistLowerVal = ipMaxVerticalDataList.Max(o => o.DistVertLowerVal);

            double dblMaxDistance = dblMaxDistUpperVal > dblMaxDistLowerVal ? dblMaxDistUpperVal : dblMaxDistLowerVal;

            return dblProfileVerticalDistance / (dblMaxDistance - this.m_dRunwayElevation);
        }

        /// <summary>
        /// Builds a zigzag from the label to the marker. It starts at 5% along, steps to a
        /// perpendicular point 0.03 off the 55% mark, then to one on the opposite side off the 45%
        /// mark, and ends at 95%. Positions are ratios of the start-to-end line.
        /// </summary>
        private IGeometry ReDrawJaggedLeaderLine(IPoint ipStartPoint, IPoint ipEndPoint)
        {
            ILine ipLine = new LineClass();
            ipLine.FromPoint = ipStartPoint;
            ipLine.ToPoint = ipEndPoint;

            IConstructPoint2 ipConstructPoint1 = new PointClass();
            ipConstructPoint1.ConstructAlong(ipLine, esriSegmentExtension.esriNoExtension, 0.05, true);
            IConstructPoint2 ipConstructPoint2 = new PointClass();
            ipConstructPoint2.ConstructAlong(ipLine, esriSegmentExtension.esriNoExtension, 0.55, true);

            IConstructPoint2 ipConstructPoint3 = new PointClass();
            ipConstructPoint3.ConstructAlong(ipLine, esriSegmentExtension.esriNoExtension, 0.45, true);

            IConstructPoint2 ipConstructPoint4 = new PointClass();
            ipConstructPoint4.ConstructPerpendicular(ipLine as ESRI.ArcGIS.Geometry.ISegment, esriSegmentExtension.esriNoExtension, ipConstructPoint2 as ESRI.ArcGIS.Geometry.IPoint, 0.03, true);

            IConstructPoint2 ipConstructPoint5 = new PointClass();
            ipConstructPoint5.ConstructPerpendicular(ipLine as ESRI.ArcGIS.Geometry.ISegment, esriSegmentExtension.esriNoExtension, ipConstructPoint3 as ESRI.ArcGIS.Geometry.IPoint, -0.03, true);
            IConstructPoint2 ipConstructPoint6 = new PointClass();
            ipConstructPoint6.ConstructAlong(ipLine, esriSegmentExtension.esriNoExtension, 0.95, true);

            IPointCollection ipPointCollection = new PolylineClass();
            ipPointCollection.AddPoint(ipConstructPoint1 as IPoint, Type.Missing, Type.Missing);
            ipPointCollection.AddPoint(ipConstructPoint4 as IPoint, Type.Missing, Type.Missing);
            ipPointCollection.AddPoint(ipConstructPoint5 as IPoint, Type.Missing, Type.Missing);
            ipPointCollection.AddPoint(ipConstructPoint6 as IPoint, Type.Missing, Type.Missing);

            return ipPointCollection as IGeometry;
        }

        /// <summary>
        /// Looks at the course of the final leg with the lowest ARINC sequence, the last one after
        /// the descending sort. A course from 180 up to but not including 360 means right to left;
        /// anything else, such as 90 or 360, keeps left to right. Needs at least one checked final
        /// leg.
        /// </summary>
        private ProfileDirectionEnum GetProfileDirection()
        {
            ProfileDirectionEnum eDirection = ProfileDirectionEnum.LeftToRight;

            List<AeroProfileProcedureLegFixData> ipCheckedProcedureLegFixData = this.m_oProcedureLegFixDatabaseData.Where(o => o.Checked).ToList();
            List<AeroProfileProcedureLegFixData> ipOrderedCheckedProcedureLegFixData = ipCheckedProcedureLegFixData.Where(o => m_ipFinalProcedurePhaseEnumList.Contains(o.ProcedurePhase)).OrderByDescending(o => o.ArincSequenceVal).ToList();

            if (ipOrderedCheckedProcedureLegFixData[ipOrderedCheckedProcedureLegFixData.Count - 1].CourseVal >= 180 && ipOrderedCheckedProcedureLegFixData[ipOrderedCheckedProcedureLegFixData.Count - 1].CourseVal < 360)
            {
                eDirection = ProfileDirectionEnum.RightToLeft;
            }
            return eDirection;
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal, turning AB'C into AB''C; null
        /// or empty input is returned as is.
        /// </summary>
        private static string EscapeSqlLiteral(string sValue)
        {
            return string.IsNullOrEmpty(sValue) ? sValue : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Reads the terminal procedure, then its leg points, then any navaid indications, the
        /// reference class records and finally the legs, each built from the previous results. A
        /// missing terminal procedure raises ICAOProfileException to the caller. Other exceptions
        /// go to ExceptionHandler and the list is returned as built so far, empty unless the legs
        /// were already read.
        /// </summary>
        private List<AeroProfileProcedureLegFixData> LoadData(IWorkspace ipWorkspace)
        {
            List<AeroProfileProcedureLegFixData> oProcedureLegFixList = new List<AeroProfileProcedureLegFixData>();
            try
            {
                AeroICAOProfileDataDefinition oAeroICAOProfileDataDefinition = new AeroICAOProfileDataDefinition();
                IAeroQualifiedName ipQualifiedName = new AeroQualifiedName(ipWorkspace, false);

                //Terminal Procedure
                ESRI.ArcGIS.Geodatabase.ITable ipTerminalProcedureTable = ipQualifiedName.GetTable("TerminalProcedure");
                IAeroUIElementTable ipTerminalProcedureTableDefinition = oAeroICAOProfileDataDefinition.GetTableDefinition("TerminalProcedure");
                ipTerminalProcedureTableDefinition.Initialize(ipTerminalProcedureTable);

                // Only the first row returned by the query definition is used as the terminal
                // procedure.
                ICursor ipTerminalProcedureCursor = WorkspaceUtilities.GetCursor(ipTerminalProcedureTable, this.m_sTerminalProcedureQueryDefinition, true);
                IRow ipTerminalProcedureRow = ipTerminalProcedureCursor.NextRow();
                if (ipTerminalProcedureRow != null)
                {
                    this.m_oTerminalProcedureDatabaseData = AeroProfileTerminalProcedureData.Create2(ipTerminalProcedureRow, ipTerminalProcedureTableDefinition.GetAllFields());
                }

                if (this.m_oTerminalProcedureDatabaseData == null)
                {
                    throw new ICAOProfileException(AeronauticalEngine.Error_Profile_TPnotfound);
                }

                // Legs and leg points are selected with a filter of the form TERMINALPROCEDURE_ID
                // = 'gfid', with the GFID escaped.
                string sICAOProfileWhereClause = string.Format("{0} = '{1}'", "TERMINALPROCEDURE_ID", EscapeSqlLiteral(this.m_oTerminalProcedureDatabaseData.GFID));

                //ProcedureLegPoint
                IFeatureClass ipProcedureLegFixPointClass = ipQualifiedName.GetFeatureClass("ProcedureLegPoint");
                IAeroUIElementTable ipProcedureLegPointTableDefinition = oAeroICAOProfileDataDefinition.GetTableDefinition("ProcedureLegPoint");
                ipProcedureLegPointTableDefinition.Initialize(ipProcedureLegFixPointClass as ESRI.ArcGIS.Geodatabase.ITable);

                List<AeroProfileProcedureLegPointData> ipProcedureLegPointList = WorkspaceUtilities.GetDataList<AeroProfileProcedureLegPointData>(ipProcedureLegFixPointClass as ESRI.ArcGIS.Geodatabase.ITable, ipProcedureLegPointTableDefinition.GetAllFields(),
                    sICAOProfileWhereClause,
                    AeroProfileProcedureLegPointData.Create);

                //NavaidIndication

                List<string> ipNavaidIndicationGFIDList = ipProcedureLegPointList.Where(o => !string.IsNullOrEmpty(o.ANGLEINDICATION_ID)).Select(o => "'" + EscapeSqlLiteral(o.ANGLEINDICATION_ID) + "'").Distinct().ToList();
                ipNavaidIndicationGFIDList.AddRange(ipProcedureLegPointList.Where(o => !string.IsNullOrEmpty(o.DISTANCEINDICATION_ID)).Select(o => "'" + EscapeSqlLiteral(o.DISTANCEINDICATION_ID) + "'").Distinct().ToList());
                List<AeroProfileNavaidIndicationData> ipNavaidIndicationList = new List<AeroProfileNavaidIndicationData>();
                List<string> ipListPossibleNavaidIds = new List<string>();

                if (ipNavaidIndicationGFIDList.Count > 0)
                {
                    ESRI.ArcGIS.Geodatabase.ITable ipNavaidIndicationTable = ipQualifiedName.GetTable("NavaidIndication");
                    IAeroUIElementTable ipNavaidIndicationTableDefinition = oAeroICAOProfileDataDefinition.GetTableDefinition("NavaidIndication");
                    ipNavaidIndicationTableDefinition.Initialize(ipNavaidIndicationTable);

                    string sNavIndicaitonWhereClause = "GFID IN (" + string.Join(",", ipNavaidIndicationGFIDList.ToArray()) + ")";
                    ipNavaidIndicationList = WorkspaceUtilities.GetDataList<AeroProfileNavaidIndicationData>(ipNavaidIndicationTable, ipNavaidIndicationTableDefinition.GetAllFields(),
                                                sNavIndicaitonWhereClause,
                                                AeroProfileNavaidIndicationData.Create);
                    // The quoted navaid system IDs of the indications found; a non-empty list
                    // makes NavaidSystem one of the reference classes read below.
                    ipListPossibleNavaidIds = ipNavaidIndicationList.Where(o => !string.IsNullOrEmpty(o.NAVAIDSYSTEM_ID)).Select(o => "'" + EscapeSqlLiteral(o.NAVAIDSYSTEM_ID) + "'").ToList();
                }
                //Reference Class
                List<AeroProfileReferenceClassInfo> ipListReferenceClassInfo = new List<AeroProfileReferenceClassInfo>();

                List<string> ipListDistinctReferenceClass = ipProcedureLegPointList.Select(o => o.ReferenceClass).Distinct().ToList();

                if (ipListPossibleNavaidIds.Count > 0 && !ipListDistinctReferenceClass.Contains("NavaidSystem"))
                {
                    ipListDistinctReferenceClass.Add("NavaidSystem");
                }

                foreach (string strRefClass in ipListDistinctReferenceClass)
                {
                    // Gives the ident field name for this reference class. When NavaidSystem was
                    // added only because of an indication, no point carries that class, so this
                    // lookup finds nothing and the field is IDENT_TXT, as a NavaidSystem point gives.
                    AeroProfileProcedureLegPointData oProcedureLegPoint = ipProcedureLegPointList.FirstOrDefault(o => o.ReferenceClass == strRefClass);
                    // IN list of the reference IDs of the points whose reference class is this
                    // one.
                    string sWhereClause = string.Format("{0} IN ({1})", "GFID", string.Join(",", ipProcedureLegPointList.Where(o => o.ReferenceClass == strRefClass).Select(o => string.Format("'{0}'", EscapeSqlLiteral(o.ReferenceID))).ToArray()));

                    //Special for Navaid system (UIDesign)
                    if (string.Equals(strRefClass, "NavaidSystem", StringComparison.InvariantCultureIgnoreCase) && ipListPossibleNavaidIds.Count > 0)
                    {
                        ipListPossibleNavaidIds.AddRange(ipProcedureLegPointList.Where(o => o.ReferenceClass == strRefClass).Select(o => string.Format("'{0}'", EscapeSqlLiteral(o.ReferenceID))).ToList());
                        string strtmp = string.Join(",", ipListPossibleNavaidIds.Distinct().ToArray());
                        sWhereClause = "GFID IN (" + strtmp + ")";
                    }

                    ESRI.ArcGIS.Geodatabase.ITable ipReferenceClassTable = ipQualifiedName.GetDataset(strRefClass) as ESRI.ArcGIS.Geodatabase.ITable;
                    IAeroUIElementTable ipReferenceClassTableDefinition = oAeroICAOProfileDataDefinition.GetTableDefinition(strRefClass);
                    ipReferenceClassTableDefinition.Initialize(ipReferenceClassTable);

                    ipListReferenceClassInfo.AddRange(
                        GetDataList<AeroProfileReferenceClassInfo>(ipReferenceClassTable, ipReferenceClassTableDefinition.GetAllFields(),
                        sWhereClause,
                        strRefClass,
                        oProcedureLegPoint != null ? oProcedureLegPoint.IdentFieldName : "IDENT_TXT",
                        AeroProfileReferenceClassInfo.Create));
                }

                //Procedure Leg
                IFeatureClass ipProcedureLegFixClass = ipQualifiedName.GetFeatureClass("ProcedureLeg");
                IAeroUIElementTable ipProcedureLegTableDefinition = oAeroICAOProfileDataDefinition.GetTableDefinition("ProcedureLeg");
                ipProcedureLegTableDefinition.Initialize(ipProcedureLegFixClass as ESRI.ArcGIS.Geodatabase.ITable);

                oProcedureLegFixList = GetDataList<AeroProfileProcedureLegFixData>(ipProcedureLegFixClass as ESRI.ArcGIS.Geodatabase.ITable, ipProcedureLegTableDefinition.GetAllFields(),
                    sICAOProfileWhereClause, ipProcedureLegPointList, ipListReferenceClassInfo, ipNavaidIndicationList,
                    AeroProfileProcedureLegFixData.Create);

                // Orders legs by phase and then by ARINC sequence; the drawing methods later
                // re-sort within each phase group.
                oProcedureLegFixList = oProcedureLegFixList.OrderBy(x => x.ProcedurePhase).ThenBy(x => x.ArincSequenceVal).ToList();
            }
            catch (Exception exc)
            {
                // Profile exceptions are rethrown, so a missing terminal procedure makes the
                // constructor fail.
                if (exc is ICAOProfileException)
                    throw exc;
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
            return oProcedureLegFixList;
        }

        /// <summary>
        /// Reads each row matched by the filter into an item through the factory, passing the table
        /// name and ident field name; items keep cursor order.
        /// </summary>
        private static List<T> GetDataList<T>(ESRI.ArcGIS.Geodatabase.ITable ipTable, List<IAeroUIElementField> ipFieldList, string strWhereClause, string sTableName, string sIdentFieldName,
            Func<IRow, List<IAeroUIElementField>, string, string, T> construct)
        {
            List<T> items = new List<T>();
            ICursor ipCursor = WorkspaceUtilities.GetCursor(ipTable, strWhereClause, true);
            IRow ipDataRow = ipCursor.NextRow();
            while (ipDataRow != null)
            {
                items.Add(construct(ipDataRow, ipFieldList, sTableName, sIdentFieldName));
                ipDataRow = ipCursor.NextRow();
            }
            return items;
        }

        /// <summary>
        /// Same row loop, with the factory given the leg points, reference class records and navaid
        /// indications needed to assemble each leg.
        /// </summary>
        private static List<T> GetDataList<T>(ESRI.ArcGIS.Geodatabase.ITable ipTable, List<IAeroUIElementField> ipFieldList, string strWhereClause, List<AeroProfileProcedureLegPointData> procedureLegPointList, List<AeroProfileReferenceClassInfo> refClassInfoList, List<AeroProfileNavaidIndicationData> navaidIndicationList,
            Func<IRow, List<IAeroUIElementField>, List<AeroProfileProcedureLegPointData>, List<AeroProfileReferenceClassInfo>, List<AeroProfileNavaidIndicationData>, T> construct)
        {
            List<T> items = new List<T>();
            ICursor ipCursor = WorkspaceUtilities.GetCursor(ipTable, strWhereClause, true);
            IRow ipDataRow = ipCursor.NextRow();

            while (ipDataRow != null)
            {
                items.Add(construct(ipDataRow, ipFieldList, procedureLegPointList, refClassInfoList, navaidIndicationList));
                ipDataRow = ipCursor.NextRow();
            }
            return items;
        }

        /// <summary>
        /// Registers each pending rule whose constrained and constraining element IDs are both in
        /// the element list; a rule with an unknown ID is skipped without error. Rules flagged
        /// Disabled are added with forward enforcement turned off.
        /// </summary>
        private void CreateGeometryConstraints(bool blnIsNew = true)
        {
            if (blnIsNew)
            {
                // A new profile starts with an empty environment, so rules from a deleted group do
                // not remain.
                this.ElementConstrainerEnvironment.Clear();
            }

            foreach (var oConstraint in m_oGeometryConstraintRules)
            {
                IElement ipConstrainedElement = this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.ID == oConstraint.ConstrainedId);
                IElement ipConstrainedByElement = this.m_ipAeroProfileBaseElementList.FirstOrDefault(o => o.ID == oConstraint.ConstrainedById);

                if (ipConstrainedElement != null && ipConstrainedByElement != null)
                {
                    // The index returned by Add identifies the rule when turning off its forward
                    // enforcement.
                    int index = this.ElementConstrainerEnvironment.Add(ipConstrainedElement, ipConstrainedByElement, oConstraint.GeometryContraint, oConstraint.PropertySet);
                    if (oConstraint.Disabled)
                    {
                        this.ElementConstrainerEnvironment.EnableForward(index, false);
                    }

                }
            }
            // Emptied so the same rules are not registered twice on the next run.
            this.m_oGeometryConstraintRules.Clear();
        }

        /// <summary>
        /// The constrained element's From point touches the nearest point of the other element; the
        /// three tolerances are in inches.
        /// </summary>
        private AeroProfileGeometryConstraintRule GetTouchesFromConstraint(string sConstrainedId, string sConstrainedById,
            double dblTolerance = 0.01, double dblFromTolerance = 0.01, double dblToTolerance = 0.01)
        {
            return GetTouchesConstraint(sConstrainedId, sConstrainedById, GeometryConstraintMethodEnum.From, GeometryConstraintMethodEnum.Nearest,
                dblTolerance, dblFromTolerance, dblToTolerance);
        }

        /// <summary>
        /// Same as the From variant but anchored on the constrained element's To point.
        /// </summary>
        private AeroProfileGeometryConstraintRule GetTouchesToConstraint(string sConstrainedId, string sConstrainedById,
            double dblTolerance = 0.01, double dblFromTolerance = 0.01, double dblToTolerance = 0.01)
        {
            return GetTouchesConstraint(sConstrainedId, sConstrainedById, GeometryConstraintMethodEnum.To, GeometryConstraintMethodEnum.Nearest,
                dblTolerance, dblFromTolerance, dblToTolerance);
        }

        /// <summary>
        /// Keeps the element's From point within the frame, with 0.01-inch tolerances.
        /// </summary>
        private void AddFrameConstraint(string sConstrainedId)
        {

            this.m_oGeometryConstraintRules.Add(GetConstraint(GeometryConstraintEnum.Within, sConstrainedId, this.m_oProfileFrame.ID, GeometryConstraintMethodEnum.From, GeometryConstraintMethodEnum.Nearest, 0.01, 0.01, 0.01));
        }

        /// <summary>
        /// Holds the element's From point on the tray with an overall tolerance of 0.02 inch.
        /// </summary>
        private void AddTrayConstraint(string sConstrainedId)
        {
            this.m_oGeometryConstraintRules.Add(GetTouchesFromConstraint(sConstrainedId, this.m_oProfileTray.ID, 0.02, 0.01, 0.01));
        }

        /// <summary>
        /// Keeps the element above the tray line, comparing nearest points.
        /// </summary>
        private void AddAboveTrayConstraint(string sConstrainedId)
        {
            this.m_oGeometryConstraintRules.Add(GetConstraint(GeometryConstraintEnum.Above, sConstrainedId, this.m_oProfileTray.ID, GeometryConstraintMethodEnum.Nearest, GeometryConstraintMethodEnum.Nearest, 0.01, 0.01, 0.01));
        }

        /// <summary>
        /// Mirror of AddAboveTrayConstraint with the Below relation.
        /// </summary>
        private void AddBelowTrayConstraint(string sConstrainedId)
        {
            this.m_oGeometryConstraintRules.Add(GetConstraint(GeometryConstraintEnum.Below, sConstrainedId, this.m_oProfileTray.ID, GeometryConstraintMethodEnum.Nearest, GeometryConstraintMethodEnum.Nearest, 0.01, 0.01, 0.01));
        }

        /// <summary>
        /// Touches rule with chosen anchor methods for both elements.
        /// </summary>
        private AeroProfileGeometryConstraintRule GetTouchesConstraint(string sConstrainedId, string sConstrainedById, GeometryConstraintMethodEnum eFromConstrainMethod, GeometryConstraintMethodEnum eToConstrainMethod, double dblTolerance = 0.01, double dblFromTolerance = 0.01, double dblToTolerance = 0.01)
        {
            return GetConstraint(GeometryConstraintEnum.Touches, sConstrainedId, sConstrainedById, eFromConstrainMethod, eToConstrainMethod, dblTolerance, dblFromTolerance, dblToTolerance);
        }

        /// <summary>
        /// Offset rule keeping a vertical gap. The offset is stored as given, already in page
        /// units, while the tolerances go through the inch conversion. The last constructor
        /// argument is true here, where the Within, Touches and Crosses rules pass false.
        /// </summary>
        private AeroProfileGeometryConstraintRule GetOffsetYConstraint(string sConstrainedId,
                    string sConstrainedById, GeometryConstraintMethodEnum eFromConstrainMethod = GeometryConstraintMethodEnum.From,
                    GeometryConstraintMethodEnum eToConstrainMethod = GeometryConstraintMethodEnum.To,
                    double dblTolerance = 0.1, double dblFromTolerance = 0.1, double dblToTolerance = 0.1, double dblOffsetY = 0.05)
        {
            IPropertySet2 pPropertySet = GetPropertySet(eFromConstrainMethod, eToConstrainMethod,
                    dblTolerance, dblFromTolerance, dblToTolerance);
            pPropertySet.SetProperty(GeometryConstrainer.OffsetY, dblOffsetY);
            AeroProfileGeometryConstraintRule oConstraint =
                new AeroProfileGeometryConstraintRule(sConstrainedId, sConstrainedById, GeometryConstraintEnum.Offset, pPropertySet, true);
            return oConstraint;
        }

        /// <summary>
        /// Same as GetOffsetYConstraint with a horizontal offset as well; the altitude labels use
        /// it with the same offsets they were placed with.
        /// </summary>
        private AeroProfileGeometryConstraintRule GetOffsetXYConstraint(string sConstrainedId, string sConstrainedById,
                    GeometryConstraintMethodEnum eFromConstrainMethod = GeometryConstraintMethodEnum.From,
                    GeometryConstraintMethodEnum eToConstrainMethod = GeometryConstraintMethodEnum.To,
                    double dblTolerance = 0.1, double dblFromTolerance = 0.1, double dblToTolerance = 0.1,
                    double dblOffsetX = 0.05, double dblOffsetY = 0.05)
        {
            IPropertySet2 pPropertySet = GetPropertySet(eFromConstrainMethod, eToConstrainMethod,
                    dblTolerance, dblFromTolerance, dblToTolerance);
            pPropertySet.SetProperty(GeometryConstrainer.OffsetY, dblOffsetY);
            pPropertySet.SetProperty(GeometryConstrainer.OffsetX, dblOffsetX);
            AeroProfileGeometryConstraintRule oConstraint =
                new AeroProfileGeometryConstraintRule(sConstrainedId, sConstrainedById, GeometryConstraintEnum.Offset, pPropertySet, true);
            return oConstraint;
        }

        /// <summary>
        /// Crosses rule used to keep heading labels and arrows on their paths; its tolerances
        /// default to 0.1 inch.
        /// </summary>
        private AeroProfileGeometryConstraintRule GetCrossesConstraint(string sConstrainedId, string sConstrainedById,
            GeometryConstraintMethodEnum eFromConstrainMethod = GeometryConstraintMethodEnum.From,
            GeometryConstraintMethodEnum eToConstrainMethod = GeometryConstraintMethodEnum.To,
            double dblTolerance = 0.1, double dblFromTolerance = 0.1, double dblToTolerance = 0.1)
        {
            AeroProfileGeometryConstraintRule oConstraint = GetConstraint(GeometryConstraintEnum.Crosses, sConstrainedId, sConstrainedById, eFromConstrainMethod, eToConstrainMethod, dblTolerance, dblFromTolerance, dblToTolerance);
            return oConstraint;
        }

        /// <summary>
        /// Offset rule without offset values, tying a hold-fix path's centroid to the nearest point
        /// of its marker with 0.1-inch tolerances.
        /// </summary>
        private AeroProfileGeometryConstraintRule GetHoldFixConstraint(string sConstrainedId, string sConstrainedById)
        {
            IPropertySet2 pPropertySet = GetPropertySet(GeometryConstraintMethodEnum.Centroid, GeometryConstraintMethodEnum.Nearest, 0.1, 0.1, 0.1);
            AeroProfileGeometryConstraintRule oConstraint =
                new AeroProfileGeometryConstraintRule(sConstrainedId, sConstrainedById, GeometryConstraintEnum.Offset, pPropertySet, true);
            return oConstraint;
        }

        /// <summary>
        /// General rule builder used by the Within, Above, Below, Touches and Crosses helpers; it
        /// passes false as the last constructor argument.
        /// </summary>
        private AeroProfileGeometryConstraintRule GetConstraint(GeometryConstraintEnum eConstraintEnum, string sConstrainedId, string sConstrainedById,
                    GeometryConstraintMethodEnum eFromConstrainMethod = GeometryConstraintMethodEnum.From,
                    GeometryConstraintMethodEnum eToConstrainMethod = GeometryConstraintMethodEnum.To,
                    double dblTolerance = 0.01, double dblFromTolerance = 0.01, double dblToTolerance = 0.01)
        {
            IPropertySet2 pPropertySet = GetPropertySet(eFromConstrainMethod, eToConstrainMethod, dblTolerance, dblFromTolerance, dblToTolerance);
            AeroProfileGeometryConstraintRule oConstraint =
                new AeroProfileGeometryConstraintRule(sConstrainedId, sConstrainedById, eConstraintEnum, pPropertySet, false);
            return oConstraint;
        }

        /// <summary>
        /// Builds the property set shared by every rule helper: the anchor methods are stored as
        /// given and the three tolerances are converted from inches to page units. Example: 0.01
        /// inch becomes 0.254 on a millimetre page.
        /// </summary>
        private IPropertySet2 GetPropertySet(GeometryConstraintMethodEnum eFromConstrainMethod, GeometryConstraintMethodEnum eToConstrainMethod,
            double dblTolerance, double dblFromTolerance, double dblToTolerance)
        {
            IPropertySet2 pPropertySet = new PropertySetClass();
            pPropertySet.SetProperty(GeometryConstrainer.ToleranceValue, this.GetPageTolerance(dblTolerance));
            pPropertySet.SetProperty(GeometryConstrainer.FromConstraintMethod, eFromConstrainMethod);
            pPropertySet.SetProperty(GeometryConstrainer.FromConstraintMethodValue, this.GetPageTolerance(dblFromTolerance));
            pPropertySet.SetProperty(GeometryConstrainer.ToConstraintMethod, eToConstrainMethod);
            pPropertySet.SetProperty(GeometryConstrainer.ToConstraintMethodValue, this.GetPageTolerance(dblToTolerance));
            return pPropertySet;
        }
    }
}
