namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The nautical solution (product type) of a Product Library entry. The S-57 product
    /// specifications keep the codes stored in a product's PRSP metadata (Constants.*SolutionType);
    /// the other solutions are numbered from 1001, the chart solution (computed scale, chart panels) being 1003
    /// and the chart image solution 1004, as the product and instance wizards treat them. The export
    /// wizard knows the chart solution as the one exported to BSB and other layout formats (Bsb).
    /// </summary>
    public enum pltsSolution
    {
        pltsInvalidSolution = -1,
        pltsUnknown = 0,
        pltsSolutionUnknown = pltsUnknown,
        ENCSolutionType = Constants.ENCSolutionType,
        MFFSolutionType = Constants.MFFSolutionType,
        RALSolutionType = Constants.RALSolutionType,
        LBOSolutionType = Constants.LBOSolutionType,
        CLBSolutionType = Constants.CLBSolutionType,
        ESBSolutionType = Constants.ESBSolutionType,
        SBOSolutionType = Constants.SBOSolutionType,
        AMLSolutionType = Constants.AMLSolutionType,
        IDENCSolutionType = Constants.IDENCSolutionType,
        pltsSolutionNIS = 1001,
        pltsSolutionINIS = 1002,
        pltsSolutionNauticalPaper = 1009,
        pltsSolutionNauticalRaster = 1010,
        Bsb = pltsNSDIFra,
        pltsS57HC = 1006,
        pltsS57MCS = 1007,
        pltsS57HEOS = 1008,
        pltsNSDIFra = 1003,
        pltsFraS101Folder = 1004,
        pltsSolutionS57Edit = 1011,
        pltsSolutionS57Terr = 1012,
        pltsSolutionNoaaTerr = 1013,
        pltsSolutionPDFTerr = 1014,
        pltsSolutionStandardHC = 1015,
        pltsSolutionNoaaHarborTerr = 1016,
        pltsSolutionNoaaHarborHC = 1017,
        pltsSolutionPDFHarbor = 1018,
        pltsSolutionBSN = 1019,
        pltsSolutionNTMSDPMerge = 1020,
        pltsSolutionNTDeltaMerge = 1021,
        pltsSolutionRNC = 1022,
        pltsSolutionRNCecdis = 1023,
        pltsSolutionRecPracticeTide = 1024,
        pltsSolutionRecPracticeWater = 1025,
        pltsSolutionRecPracticeCurrent = 1026,
        pltsSolutionRecPracticeIRCS = 1027,
        pltsSolutionRecPracticeIROC = 1028,
        pltsSolutionRecPracticeWatL = 1029,
        MaritimeBoundaryGCS = 1030,
        MaritimeBoundaryPCS = 1031,
        HarbourChartPendingGCS = 1032,
        HarbourChartPendingPCS = 1033,
        Sentry = 1034
    }
}
