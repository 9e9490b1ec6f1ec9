namespace ESRI.Production.Aviation.WelreTo.RasOverflowBox
{
    #region enums
    // Elements that have a length dimension
    internal enum LengthDim
    {
        HGT,
        FROM,
        ALTIN,
        TO,
        ALTEX,
        PI1
    }

    // Elements that have an angle dimension
    internal enum AngleDim
    {
        /// <summary>
        /// Values are implicit, so DA1 is 0 and PI2 is 20; inserting a member renumbers every one
        /// after it.
        /// </summary>
        DA1,
        D1,
        DA2,
        D2,
        DA3,
        D3,
        DA4,
        D4,
        DA5,
        D5,
        DA6,
        D6,
        DA7,
        D7,
        DA8,
        D8,
        DA9,
        D9,
        DA10,
        D10,
        PI2
    }

    // Symbol types from the RASPanelLUT
    internal enum ElmType
    {
        RBV,
        RBVA,
        RBVMSA,
        RBVRING,
        RBVRINGA,
        RBVRINGMSA,
        PC,
        TAR
    }

    #endregion Enums

}
