namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Units of nautical values: depth and height units (pltsMetres...), the linear units of
    /// positions and distances (pltsL_...) and the physical units of measured values. pltsFathoms
    /// is the two-part unit fathoms and feet; pltsL_Fathoms is fathoms and fractions.
    /// </summary>
    public enum pltsNauticalUnits
    {
        pltsNone = 0,
        pltsNU_unknown = pltsNone,
        pltsUnknown_Unit = pltsNone,
        pltsMetres = 1,
        pltsFathoms = 2,
        pltsFeet = 3,
        pltsSeaMiles = 4,
        pltsCascades = 5,
        pltsUSSurveyFeet = 6,
        pltsL_Metres = 11,
        pltsL_Fathoms = 12,
        pltsL_Feet = 13,
        pltsL_SeaMiles = 14,
        pltsL_Cascades = 15,
        pltsL_Degrees = 16,
        pltsL_MinutesArc = 17,
        pltsL_SecondsArc = 18,
        pltsL_USSurveyFeet = 19,
        pltsL_Cables = 20,
        pltsCelsius = 31,
        pltsFahrenheit = 32,
        pltsKelvin = 33,
        pltsMilliliterPerkilogram = 34,
        pltsAmpere = 35,
        pltsVolt = 36,
        pltsMilliampere = 37,
        pltsMillivolt = 38,
        pltsKilogramPercubicmetre = 39,
        pltsGramPercubiccentimetre = 40,
        pltsSiemenPermetre = 41,
        pltsEntireUnit = 42,
        pltsHighvoltage = 43,
        pltsLowvoltage = 44,
        pltsPracticalSalinityUnit = 45
    }
}
