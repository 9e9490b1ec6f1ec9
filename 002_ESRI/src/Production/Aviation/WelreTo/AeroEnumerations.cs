using System;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Defines the various types of changes to features in Aero.
    /// </summary>
    public enum aeroTypeofChange
    {
        /// <summary>
        /// This edit adds a change.
        /// </summary>
        aeroAdd = 1,

        /// <summary>
        /// This edit modifies a change.
        /// </summary>
        aeroModify = 2,

        /// <summary>
        /// This edit deletes a change.
        /// </summary>
        aeroDelete = 3
    }

    /// <summary>
    /// Defines the ATS route mid-segment annotation abbreviation values.
    /// </summary>
    public enum aeroATSMidSegAnnoAbbr
    {
        /// <summary>
        /// Sets the String annotation value to default string and test if IDENT, FlightLevels, and Segment distance are null.
        /// </summary>
        None = 0,

        /// <summary>
        /// Sets the String annotation value to IDENT (Designator) value.
        /// </summary>
        IdentOnly = 1,

        /// <summary>
        /// Sets the String annotation value to IDENT | FlightLevels value.
        /// </summary>
        IdentFlightLevels = 2,

        /// <summary>
        /// Sets the String annotation value to combination of IDENT and Segment value.
        /// </summary>
        IdentSegmentDist = 3,

        /// <summary>
        /// Sets the String annotation value to only FlightLevels value.
        /// </summary>
        FlightLevOnly = 4,

        /// <summary>
        /// Sets the String annotation value to combination of FlightLevels and Segment value.
        /// </summary>
        FlightLevSegmentDist = 5,

        /// <summary>
        /// Sets the String annotation value to combination of Segment value.
        /// </summary>
        SegmentDistOnly = 6,

        /// <summary>
        /// Sets the String annotation value to MFA only.
        /// </summary>
        MFAOnly = 7,

        /// <summary>
        /// Sets the String annotation value to combination of MFA and IDEN.
        /// </summary>
        MFAIdent = 8,

        /// <summary>
        /// Sets the String annotation value to combination of MFA, IDEN and Segment.
        /// </summary>
        MFAIdentSegDist = 9,

        /// <summary>
        /// Sets the String annotation value to MFA and Segment.
        /// </summary>
        MFASegDist = 10,

        /// <summary>
        /// Sets the String annotation value to inverted flight levels
        /// </summary>
        FlipFlightLevels = 11,

        /// <summary>
        /// Sets the String annotation value to <--or-->  inverted
        /// </summary>
        FlipOnewayArrow = 12,

        /// <summary>
        /// Sets the String annotation to combination of flight levels and <--or--> both inverted
        /// </summary>
        FlipLevelsAndArrow = 13,

        /// <summary>
        /// Sets the String annotation value to <--or--> and IDEN both inversed
        /// </summary>
        FlipArrowIdentOnly = 14,

        /// <summary>
        /// Sets the String annotation value to combination of <--or--> and IDEN both inverted and segment no inversion
        /// </summary>
        FlipArrowIdentSegDist = 15,

        /// <summary>
        /// Sets the String annotation value to combination of <--or--> and IDEN both inverted and FlightLevels no inversion
        /// </summary>
        FlipArrowIdentFlightLevels = 16,

        /// <summary>
        /// Sets the String annotation value to combination of <--or--> and MFA and IDEN both inverted
        /// </summary>
        FlipArrowMFAIdent = 17,

        /// <summary>
        /// Sets the String annotation value to combination of <--or--> and MFA and IDEN and Segment both inverted and segment not inverted
        /// </summary>
        FlipArrowMFAIdentSegDist = 18,

        /// <summary>
        /// Sets the String annotation value to combination of FlipFlightLevels and Segment and not inverted
        /// </summary>
        FlipFlightLevelsNoSegDist = 19,

        /// <summary>
        /// Sets the String annotation value to the arrow only.
        /// </summary>
        ArrowOnly = 20
    }

    /// <summary>
    /// Defines the acceptable values for the ATS Waypoint annotation abbreviation.
    /// </summary>
    public enum aeroATSWptAnnoAbbr
    {
        /// <summary>
        /// Null (-1) lies outside the 0 to 7 range of real choices, so it stays apart from None
        /// (0), which is itself a choice.
        /// </summary>
        None = 0, 
        TOnly = 1,
        BearingAbove = 2,
        BearingBelow = 3,
        /// <summary>
        /// Each inverted form sits four above its plain one: TOnly 1 gives InvertTOnly 5,
        /// BearingAbove 2 gives 6, BearingBelow 3 gives 7. InvertArrowAndT has no plain partner.
        /// </summary>
        InvertArrowAndT = 4,
        InvertTOnly = 5,
        InvertBearingAbove = 6,
        InvertBearingBelow = 7,
        Null = -1
    }

    /// <summary>
    /// Defines the acceptable values for the ATS MFA change flag.
    /// </summary>
    public enum aeroATS_MFAChangeFlag
    {
        /// <summary>
        /// Both (3) equals Wpt1 (1) | Wpt2 (2). Null is -1, whose bits are all set, so a bitwise
        /// test such as (flag &amp; Wpt1) != 0 is true for Null too.
        /// </summary>
        None = 0,
        Wpt1 = 1,
        Wpt2 = 2,
        Both = 3,
        Null = -1
    }

    /// <summary>
    /// Defines the acceptable values for the Enroute MRA/MCA waypoint subtypes.
    /// </summary>
    public enum aeroATS_MRA_MCAFlag
    {
        /// <summary>
        /// As in aeroATS_MFAChangeFlag, Both (3) equals Wpt1 | Wpt2, but this type has no Null
        /// member.
        /// </summary>
        None = 0,
        Wpt1 = 1,
        Wpt2 = 2,
        Both = 3
    }

    /// <summary>
    /// Defines the acceptable values for the Airport Lighting field.
    /// </summary>
    public enum aeroAirportLighting
    {
        None = 0,
        Available = 1,
        PilotControlled = 2,
        OnRequest = 3,
        PilotControlledOnRequest = 4
    }

    /// <summary>
    /// Defines the acceptable values for the Airport Special VFR field.
    /// </summary>
    public enum aeroAirportSpecialVFR
    {
        NotAvailable = 0,
        Available = 1
    }

    /// <summary>
    /// Defines the acceptable values for the Facility Locator field.
    /// </summary>
    public enum aeroFacilityLocator
    {
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// Defines the acceptable values for the AeroHoldingPatternSubtype enumeration.
    /// </summary>
    public enum aeroHoldingPatternSubtype
    {
        /// <summary>
        /// RightTurns is 0, the default of the enum, so an unassigned value reads as right turns.
        /// </summary>
        RightTurns = 0,
        LeftTurns = 1
    }

    /// <summary>
    /// Defines the valid degree spacing values for ORTCA symbol.
    /// </summary>
    public enum aeroORTCADegreeSpacing
    {
        OneByOne = 0,
        TwoByTwo = 1
    }

    /// <summary>
    /// Defines the LandBoundaries Area Subteypes valid values.
    /// </summary>
    public enum aeroLandBoundaryAreasSubtype
    {
        FrenchBndLine = 0,
        EnlargeArea = 1,
        AuSzSwBnd = 2,
        TimeZone = 3,
        /// <summary>
        /// InternationalBnd (5) is declared before OverlapArea (4). The values are explicit, so the
        /// order has no effect, and Enum.GetValues still returns them by value.
        /// </summary>
        InternationalBnd = 5,
        OverlapArea = 4,
        NonFreeFlyZone = 6,
        DefactoBdry = 7,
        RussianUSMaritime = 8,
        GermanDeconfliction = 9
    }

    /// <summary>
    /// Defines the LandBoundaries lines Status valid values.
    /// </summary>
    public enum aeroLandBndStatus
    {
        NonDefacto = 0,
        DefactoBnd = 1
    }

    /// <summary>
    /// Defines the MTROffset valid values.
    /// </summary>
    public enum aeroMTROffset
    {
        Above = 0,
        Below = 1
    }

    /// <summary>
    /// Defines the MTR point position valid values.
    /// </summary>
    public enum aeroMTRPointPosition
    {
        aeroMTRPointPositionSingle = 0,
        aeroMTRPointPositionOnroute = 1,
        aeroMTRPointPositionOffroute = 2,
        Null = -1
    }

    /// <summary>
    /// Defines the Navigational Flag changes values
    /// </summary>
    public enum aeroShowIt
    {
        /// <summary>
        /// Yes is 1 and No is 0. Null (-1) stands for no value, and Enum.GetValues lists it last
        /// because it sorts by unsigned magnitude.
        /// </summary>
        Yes = 1,
        No = 0,
        Null = -1
    }

    /// <summary>
    /// Defines the special exclusion types.
    /// </summary>
    public enum aeroSpecialExclusions
    {
        None = 0,
        Enroute = 1,
        AACDTD = 2,
        AP1B = 3,
        TermProc = 4,
        ASM = 5,
        CFMU = 6,
        CRCO = 7
    }

    /// <summary>
    /// Defines the SpecialUseAirspace Subteypes valid values.
    /// </summary>
    public enum aeroSpecialUseAirspaceSubtype
    {
        SUAS = 0,
        MOA = 1,
        Null = -1
    }

    /// <summary>
    /// Defines the values for a Waypoint Flag type
    /// </summary>
    public enum aeroWaypointFlagType
    {
        /// <summary>
        /// Left and Right alternate in pairs: MRA 1 and 2, MCA 3 and 4, Both 5 and 6. So Left is
        /// always odd and Right even, and None (0) is neither.
        /// </summary>
        None = 0,
        MRALeft = 1,
        MRARight = 2,
        MCALeft = 3,
        MCARight = 4,
        BothLeft = 5,
        BothRight = 6
    }

    /// <summary>
    /// Defines the values for a Waypoint FlagConlor
    /// </summary>
    public enum aeroWaypointFlagColor
    {
        Brown = 0,
        Black = 1,
        Blue = 2
    }

    /// <summary>
    /// Members are declared by name, not by value. Each value is explicit, so reordering the lines
    /// changes no value.
    /// </summary>
    public enum aeroATSRouteSubtype
    {
        AltRteStructure = 4,
        Direct = 2,
        IFR = 3,
        LF_Advisory = 8,
        LF_ATS = 0,
        LF_Oceanic = 5,
        UHF_ATS = 1,
        UHF_Oceanic = 6,
        VHF_Advisory = 7,
        RNAV_Rte = 9
    }

    /// <summary>
    /// Defines the values for the ATS Route reporting exceptions.
    /// </summary>
    public enum aeroATSRouteReportingExceptions
    {
        /// <summary>
        /// NotRequiredEastOrWest is its own value. Combining EastBound (0) and WestBound (1)
        /// bitwise gives 1, which is WestBound, so these values cannot be combined.
        /// </summary>
        NotRequiredEastBound = 0,
        NotRequiredWestBound = 1,
        NotRequiredEastOrWest = 2
    }

    /// <summary>
    /// Defines the values for the ATS Route status.
    /// </summary>
    public enum aeroATSRouteStatus
    {
        /// <summary>
        /// Usable is 0, so a default or unassigned status reads as usable.
        /// </summary>
        Unusable = 1,
        Usable = 0
    }

    public enum enumMTRRouteStyle
    {
        Normal = 0,
        AlternateEntry = 1,
        AlternateExit = 2
    }

    /// <summary>
    /// Subtypes for aero ATS Waypoints
    /// </summary>
    public enum aeroWaypointsSubtype
    {
        Chover = 3,
        CompRepPt = 0,
        MileageBreakdown = 2,
        NonComRepPt = 1,
        RNAV_FlyBy_Wpt = 4,
        RNAV_FlyOver_Wpt = 5,
        RNAV_FlyBy_NoComWpt = 6,
        RNAV_FlyOver_NoComWpt = 7
    }
    /// <summary>
    /// Subtypes for CNF ATS Waypoints
    /// CNF or NoCNF is stored in subtype
    /// </summary>
    public enum aeroWaypointsCNF
    {
        ///<summary>
        ///Reporting Point
        ///</summary>
        ReportingPoint = 0,
        ///<summary>
        ///Computer Nav Fix
        ///</summary>
        ComputerNavFix = 1
    }
    /// <summary>
    /// Subtypes for NoCNF
    ///</summary>
    public enum aeroWaypointsNoCNF
    {        
        /// <summary>
        /// Changeover Point
        /// </summary>
        ChangeoverPoint = 0       
    }
    /// <summary>
    /// Defines the values for the ATS Waypoint colocated with a Navaid
    /// </summary>
    public enum aeroWaypointNavColocated
    {
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// Defines the values for the ATS Route Crusie Level
    /// </summary>
    public enum aeroATSRouteCruiseLevel 
    {
        /// <summary>
        /// A levels take 0 and 1 and B levels take 2 and 3. Left is even and Right is odd, the
        /// reverse of aeroWaypointFlagType, where Left is odd.
        /// </summary>
        ALeft = 0,
        ARight = 1,
        BLeft = 2,
        BRight = 3
    }
    /// <summary>
    /// Defines the values for the ATS Route Width Type 
    /// </summary>
    public enum aeroATSWidthType
    {
        aeroAdvisoryRoute = 0,
        aeroAirspace = 1
    }

    /// <summary>
    /// Defines the values for the ATS Route Navaid Off/On Route flags.
    /// </summary>
    public enum aeroNavaidOnATSRoute
    {
        OffRoute = 0,
        OnRoute = 1
    }

    /// <summary>
    /// Defines the values for a Navaid Frequency Protection
    /// </summary>
    public enum aeroNavaidFreqProt
    {
        SingleOrNone = 0,
        Multiple = 1
    }

    /// <summary>
    /// Defines the values for the Navaid operating hours
    /// </summary>
    public enum aeroNavaidOperatingHours
    {
        Continuous = 0,
        NonContinuous = 1
    }

    /// <summary>
    /// Defines the values for the Navaid service status
    /// </summary>
    public enum aeroNavaidServiceStatus
    {
        /// <summary>
        /// OutOfService is 0, so an unassigned status reads as out of service rather than in
        /// service.
        /// </summary>
        OutOfService = 0,
        InService = 1,
        OnTest = 2
    }

    /// <summary>
    /// Defines the values for Navaid Voice
    /// </summary>
    public enum aeroNavaidVoice
    {
        /// <summary>
        /// Here Available is 0 and NotAvailable is 1, the reverse of aeroAirportSpecialVFR, so 1
        /// does not mean available across these types.
        /// </summary>
        Available = 0,
        NotAvailable = 1
    }

    /// <summary>
    /// Defines the values for navaids subtypes.
    /// </summary>
    public enum aeroNavaidsSubtype
    {
        /// <summary>
        /// The empty marker here is -9999, not the -1 used by most other enums, including
        /// aeroNavaidsSymbology.NULL. Casting -1 to this type gives an undefined value.
        /// </summary>
        NULL = -9999,
        VORTAC = 0,
        VOR = 1,
        VOR_DME = 2,
        TACAN = 3,
        LF_NDB = 4,
        UHF_NDB = 5,
        NDB_DME = 6,
        DME = 7,     
    }

    /// <summary>
    /// Defines the values for navaids subtypes symbology.
    /// </summary>
    public enum aeroNavaidsSymbology
    {
        /// <summary>
        /// Values follow subtype times 100, plus 10 when on route, plus 1 for compulsory or 2 for
        /// MB. Example: VOR_DME (2), compulsory, on route gives 200 + 10 + 1 = 211, and TACAN (3)
        /// off route gives 300.
        /// </summary>
        NULL = -1,
        /// <summary>
        /// VORTAC_OffRoute is 0, which is also the enum default, so an unset value reads as this
        /// symbol.
        /// </summary>
        VORTAC_OffRoute = 0,
        VORTAC_NonCompulsory_OnRoute = 10,
        VORTAC_Compulsory_OnRoute = 11,
        VORTAC_MB_OnRoute = 12,
        VOR_OffRoute = 100,
        VOR_NonCompulsory_OnRoute = 110,
        VOR_Compulsory_OnRoute = 111,
        VOR_MB_OnRoute = 112,
        VOR_DME_OffRoute = 200,
        VOR_DME_NonCompulsory_OnRoute = 210,
        VOR_DME_Compulsory_OnRoute = 211,
        VOR_DME_MB_OnRoute = 212,
        TACAN_OffRoute = 300,
        TACAN_NonCompulsory_OnRoute = 310,
        TACAN_Compulsory_OnRoute = 311,
        TACAN_MB_OnRoute = 312,
        LF_NDB_OffRoute = 400,
        LF_NDB_NonCompulsory_OnRoute = 410,
        LF_NDB_Compulsory_OnRoute = 411,
        LF_NDB_MB_OnRoute = 412,
        UHF_NDB_OffRoute = 500,
        UHF_NDB_NonCompulsory_OnRoute = 510,
        UHF_NDB_Compulsory_OnRoute = 511,
        UHF_NDB_MB_OnRoute = 512,
        NDB_DME_OffRoute = 600,
        NDB_DME_NonCompulsory_OnRoute = 610,
        NDB_DME_Compulsory_OnRoute = 611,
        NDB_DME_MB_OnRoute = 612,
        DME_OffRoute = 700,
        DME_NonCompulsory_OnRoute = 710,
        DME_Compulsory_OnRoute = 711,
        DME_MB_OnRoute = 712,       
    }

    /// <summary>
    /// Defines the acceptable values for the Airport Subtype field.
    /// </summary>
    public enum aeroAirportsSubtype
    {
        Civil = 0,
        JointCivilMil = 1,
        Military = 2,
        Heliport = 3
    }

    /// <summary>
    /// Defines the acceptable values for the Airspace (Controlled and Uncontrolled) Subtype field.
    /// </summary>
    /// <remarks>
    /// There's no Vale for Airspace becasue the Subtypes are CA and UA
    /// </remarks>
    public enum aeroAirspaceSubtype
    {
        Controlled = 0,
        Uncontrolled = 1
    }
    /// <summary>
    /// Defines the land boundaries annotation acceptable values.
    /// </summary>
    public enum aeroAnnoIsAbbreviated
    {
        No = 0,
        AbbrPanel = 1,
        AbbrNoPanel = 2
    }

    /// <summary>
    /// Defines the land boundaries annotation acceptable values.
    /// </summary>
    public enum aeroAnnoIsAbbrWithPanel
    {
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// Defines the Air Boundary Areas Subteypes valid values.
    /// </summary>
    public enum aeroAirBoundaryAreasSubtype
    {
        BufferZone = 0,
        CTASector = 1,
        CTA = 2,
        AA = 3,
        ADIZ = 4,
        ARTCC = 5,
        ControlZone = 6,
        FIR = 7,
        RADAR = 8,
        TCASector = 9,
        TCA = 10,
        UTA = 11,
        UIR = 12,
        Corridor = 13,
        Altimeter = 14,
        RVSM = 15,
        LTA = 16,
        SRA = 17,
        ModeC = 18,
        Disputed = 19
    }

    /// <summary>
    /// Zero means unavailable or unapproved and is the default, so an unassigned value reads as
    /// unavailable.
    /// </summary>
    public enum aeroZalteLioTerminalProcedures
    {
        UnavailableUnapproved = 0,
        AvailableApproved = 1
    }

    /// <summary>
    /// Defines the Grid Features SubType valid values.
    /// </summary>
    public enum aeroGridsSubtype
    {
        Graticule = 0,
        RangeMarker = 1
    }

    /// <summary>
    /// Defines the Navigation Composition Rose valid values.
    /// </summary>
    public enum aeroNavCompRoseStatus
    {
        None = 0,
        ArrowOnly = 1,
        FullRose = 2
    }
}
