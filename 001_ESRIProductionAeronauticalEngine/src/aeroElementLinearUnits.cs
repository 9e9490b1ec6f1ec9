namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// The page units of a chart element's sizes. Each unit is spelled several ways in the
    /// builders; every spelling of a unit has the same value.
    /// </summary>
    public enum aeroElementLinearUnits
    {
        Centimeter = 0,
        Inches = 1,
        Millimeter = 2,
        Points = 3,
        aeroELUCentimeters = Centimeter,
        aeroELUInches = Inches,
        aeroELUMillimeters = Millimeter,
        aeroELUPoints = Points,
        aeroElementCentimeters = Centimeter,
        aeroElementInches = Inches,
        aeroElementMillimeters = Millimeter,
        aeroElementPoints = Points,
        aeroElementLinearUnitCentimeters = Centimeter,
        aeroElementLinearUnitInches = Inches,
        aeroElementLinearUnitMillimeters = Millimeter,
        aeroElementLinearUnitPoints = Points,
        aeroLinearCentimeters = Centimeter,
        aeroLinearInches = Inches,
        aeroLinearMillimeters = Millimeter,
        aeroLinearPoints = Points
    }
}
