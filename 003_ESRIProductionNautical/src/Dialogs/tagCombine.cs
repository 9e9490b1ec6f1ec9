/*
 * Holds plain data records for rounding rules. An interval covers a numeric range whose ends are
 * each either included or excluded, and carries a precision and zero-keeping flags. A rule groups
 * intervals with units and a name, and a mapping assigns one value to a range.
 */
using System.Collections.Generic;

namespace ESRI.Production.Nautical.Dialogs
{
  internal class tagMappingAbstraction
  {
    public int iSourceRowOID;

    /// <summary>
    /// When true, dMin itself belongs to the range; bMaxInclusive does the same for dMax.
    /// </summary>
    public bool bMinInclusive;
    public double dMin;
    public double dMax;
    public bool bMaxInclusive;

    public double dMapping;

    public int iID;
  }

  internal class tagIntervalAbstraction
  {
    public int iSourceRowOID;

    public bool bMinInclusive;
    public double dMin;
    public double dMax;
    public bool bMaxInclusive;
    public double dPrecision;
    public bool bPreserveLeadingZero;
    public bool bPreserveTrailingZero;

    public int iPrimaryID;
    public int iSecondaryID;
    public int iPrimary2SecondaryConvID;
  }

  internal class tagRoundingRuleAbstraction
  {
    public int iID;
    public List<tagIntervalAbstraction> Intervals;
    public pltsNauticalUnits eUnits;
    public string sName;
  }
}
