/*
 * Wraps one procedure leg row of an ICAO profile and, at construction, looks up its start and end
 * leg points, reference features, and navaid distance and angle indications in caller-supplied
 * lists, matched by GFID. Drawing code asks it for symbols, labels, altitude text and scale
 * values. Many of these fall back to the previous fix's end-side data when the start-side data is
 * empty, so callers must pass fixes in sequence. Initialize derives a procedure phase and flags
 * from the transition text, both after construction and after Load. Storing, comparing,
 * registering, change tracking and stream persistence are passed on to each of the eight related
 * child objects that is present.
 */
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
  /// <summary>
  /// COM-visible profile element for one procedure leg fix. It keeps references to its start and
  /// end leg point data, and to the reference, distance and angle objects found for each end. Those
  /// children travel with it through storage, comparison and persistence.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("41C50795-E0CA-413D-9CD1-21A1BB516865")]
  public class AeroProfileProcedureLegFixData : AeroProfileData
  {
    /// <summary>
    /// Stream format version written by Save. Load reads the four indication objects only when the
    /// stored version is at least 1.
    /// </summary>
    private int m_iVersion = 1;
    /// <summary>
    /// Backing field for Checked. It is persisted by Save, and Initialize forces it to true for a
    /// FINAL transition.
    /// </summary>
    private bool _Checked = false;
    /// <summary>
    /// Leg point row whose position code is START and whose ProcedureLegGFID equals this leg's
    /// GFID. It is null when no such row was supplied.
    /// </summary>
    public AeroProfileProcedureLegPointData StartProcLegPointData { get; private set; }
    public AeroProfileProcedureLegPointData EndProcLegPointData { get; private set; }

    /// <summary>
    /// Reference feature matched on the start leg point's ReferenceID and ReferenceClass. Several
    /// methods fall back to the previous fix's EndReferencePointData when this is null or its class
    /// is empty.
    /// </summary>
    public AeroProfileReferenceClassInfo StartReferencePointData { get; private set; }
    public AeroProfileReferenceClassInfo EndReferencePointData { get; private set; }

    /// <summary>
    /// Navaid indications are split by their IsDistance flag. Distance ones feed DistVal and
    /// GetidentLabel, and angle ones feed DisplayCourseVal.
    /// </summary>
    public AeroProfileNavaidIndicationData StartDistanceIndicationData { get; private set; }
    public AeroProfileNavaidIndicationData EndDistanceIndicationData { get; private set; }
    public AeroProfileNavaidIndicationData StartAngleIndicationData { get; private set; }
    public AeroProfileNavaidIndicationData EndAngleIndicationData { get; private set; }


    public string GFID
    {
      get
      {
        return ElementData.GetFieldValue<string>("GFID", "");
      }
    }

    /// <summary>
    /// Builds the list label from ident, a localized phase prefix and the sequence number. For
    /// IdentText "X1", transition "FINAL" and sequence 20 it gives "X1  &lt;final prefix&gt; 20",
    /// with two spaces after the ident. Unlike Initialize, the match here is case-sensitive. Any
    /// other transition value leaves the prefix empty, and the result is then an empty string.
    /// </summary>
    public string DisplayName
    {
      get
      {
        string prefix = string.Empty;
        string sDisplayName = string.Empty;
        switch (TransitionIdentTxt)
        {
          case "APPROACH":
            prefix = AeronauticalEngine.ProfileProcedureLegFIxElementApproachTransition;
            break;
          case "FINAL":
            prefix = AeronauticalEngine.ProfileProcedureLegFixElementFinalTransition;
            break;
          case "MISSED":
            prefix = AeronauticalEngine.ProfileProcedureLegFixElementMissedTransition;
            break;
          case "MISSED_P":
            prefix = AeronauticalEngine.ProfileProcedureLegFixElementPrimaryMissedTransition;
            break;
          case "MISSED_S":
            prefix = AeronauticalEngine.ProfileProcedureLegFIxElementSecondaryMissedTransition;
            break;
        }
        if (prefix.Length > 0)
        {
          sDisplayName = string.Format("{0}  {1} {2}", IdentText, prefix, ArincSequenceVal);
        }
        return sDisplayName;
      }
    }
    
    public string TransitionIdentTxt
    {
      get
      {
        return ElementData.GetFieldValue<string>("TRANSITIONIDENT_TXT", "");
      }
    }
    public string TypeCode
    {
      get
      {
        return ElementData.GetFieldValue<string>("TYPE_CODE", "");
      }
    }
    /// <summary>
    /// Role fix code of the start leg point, or an empty string when there is no start point.
    /// EndRollfixCode gives the same value for the end point.
    /// </summary>
    public string RollfixCode
    {
      get
      {
        if (StartProcLegPointData != null)
        {
          return StartProcLegPointData.RoleFixCode;
        }
        else
          return "";
      }
    }
    /// <summary>
    /// A "HF" type code makes both HasCone and HasLocalizer return false.
    /// </summary>
    public bool IsHoldFix => TypeCode == "HF";

    /// <summary>
    /// Chooses the vertical line symbol for this fix. A cone always gets the default vertical
    /// symbol. Otherwise a NavaidSystem start reference, or the previous fix's end reference when
    /// the start class is empty, gets PVNoFixLineSym, and everything else gets the default symbol.
    /// </summary>
    public ESRI.ArcGIS.Display.ICartographicLineSymbol GetSymbol(IAeroICAOProfileElementSettings iCAOProfileElementSettings, AeroProfileProcedureLegFixData previousFixData)
    {
      var startRefClass = StartReferencePointData?.ReferenceClass;
      if (string.IsNullOrEmpty(startRefClass))
        startRefClass = previousFixData?.EndReferencePointData?.ReferenceClass;

      if (HasCone(previousFixData))
        return iCAOProfileElementSettings.DefaultVerticalLineSymbol;
      else if(startRefClass == "NavaidSystem")
      {
        return iCAOProfileElementSettings.PVNoFixLineSym;
      }
      else
        return iCAOProfileElementSettings.DefaultVerticalLineSymbol;
    }

    /// <summary>
    /// True only when three things hold: the fix is not a hold fix, its effective start reference
    /// is a NavaidSystem of subtype 1, and the subtype of the navaid system linked to its distance
    /// indication is one of the listed codes. Both the reference and the distance indication fall
    /// back to the previous fix's end side when the start side is missing.
    /// </summary>
    public bool HasCone(AeroProfileProcedureLegFixData previousFixData)
    {
      if(IsHoldFix)
        return false;

      var startRefClass = StartReferencePointData?.ReferenceClass;
      int subTypeCode = -1;
      // The subtype is taken from whichever reference supplied the class. It stays -1 when that
      // class is not NavaidSystem, so the subtype test below fails.
      if (string.IsNullOrEmpty(startRefClass))
      {
        startRefClass = previousFixData?.EndReferencePointData?.ReferenceClass;
        if (!string.IsNullOrEmpty(startRefClass) )
        {
          if(startRefClass == "NavaidSystem")
          {
            subTypeCode = previousFixData.EndReferencePointData.SubTypeCode;
          }
        }
      }
      else
      {
        if (startRefClass == "NavaidSystem")
        {
          subTypeCode = StartReferencePointData.SubTypeCode;
        }
      }

      // Must be a navaidSystem
      if (startRefClass != "NavaidSystem")
        return false;

      const int sysSubtypeVASI = 1;
      if (subTypeCode != sysSubtypeVASI)
        return false;

      // The nullable casts turn any missing link in the chain into null, which triggers the
      // fallback. If both sides are null, the result is false.
      var navaidSysSubtypeNdbNdbDme = (int?)(StartDistanceIndicationData?.NavaidSystemInfo?.SubTypeCode);
      if (!navaidSysSubtypeNdbNdbDme.HasValue)
        navaidSysSubtypeNdbNdbDme = (int?)(previousFixData?.EndDistanceIndicationData?.NavaidSystemInfo?.SubTypeCode);
      if (navaidSysSubtypeNdbNdbDme.HasValue)
      {
        switch (navaidSysSubtypeNdbNdbDme.Value)
        {
          case 4:
          case 5:
          case 6:
          case 8:
          case 9:
          case 15:
          case 16:
            return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Only the end reference point is consulted here. When it is a NavaidSystem of subtype 13, 14
    /// or 15 the result is true. A missing or non-navaid reference leaves the subtype at -1 and
    /// gives false.
    /// </summary>
    public bool HasLocalizer(AeroProfileProcedureLegFixData previousFixData)
    {
      if (IsHoldFix)
        return false;

      var startRefClass = EndReferencePointData?.ReferenceClass;
      int subTypeCode = -1;
      if (string.IsNullOrEmpty(startRefClass))
      {
      }
      else
      {
        if (startRefClass == "NavaidSystem")
        {
          subTypeCode = EndReferencePointData.SubTypeCode;
        }
      }

      switch (subTypeCode)
      {
        case  13:
        case  14:
        case  15:
          return true;
      }
      return false;
    }


    /// <summary>
    /// Missed-approach fixes draw their path with PLMissedAppLineSym, and every other fix uses
    /// InitialFixLineSymbol.
    /// </summary>
    public ESRI.ArcGIS.Display.ICartographicLineSymbol GetPathSymbol(IAeroICAOProfileElementSettings iCAOProfileElementSettings)
    {
      if (!IsMissedApporachFix)
        return iCAOProfileElementSettings.InitialFixLineSymbol;
      else
        return iCAOProfileElementSettings.PLMissedAppLineSym;
    }
    
    /// <summary>
    /// True for every phase other than APPROACH and FINAL, so MISSED, MISSED_P and MISSED_S all
    /// count as missed approach.
    /// </summary>
    public bool IsMissedApporachFix => ProcedurePhase != ProcedurePhaseEnum.APPROACH && ProcedurePhase != ProcedurePhaseEnum.FINAL;

    /// <summary>
    /// Picks the marker by role code, using the previous fix's end role code when this fix has
    /// none. FAF and VDP get their configured symbols. Any other code gets a copy of the final
    /// approach fix symbol with size 2 and a null color.
    /// </summary>
    public ESRI.ArcGIS.Display.IMarkerSymbol GetRoleFixMarkerSymbol(IAeroICAOProfileElementSettings iCAOProfileElementSettings, AeroProfileProcedureLegFixData previousFixData)
    {
      var roleFixCode = RollfixCode;
      if (string.IsNullOrEmpty(roleFixCode) && previousFixData != null)
      {
        roleFixCode = previousFixData.EndRollfixCode;
      }
      ESRI.ArcGIS.Display.IMarkerSymbol markerSym = null;
      if ("FAF" == roleFixCode)
      {
        markerSym = iCAOProfileElementSettings.FinalAppFixSym;
      }
      else if ("VDP" == roleFixCode)
      {
        markerSym = iCAOProfileElementSettings.VisualDescentPointSym;
      }
      else
      {
        // The clone is needed because the settings symbol object is shared. Changing Size and
        // Color on it directly would alter every FAF marker drawn afterwards.
        markerSym = (iCAOProfileElementSettings.FinalAppFixSym as IClone).Clone() as ESRI.ArcGIS.Display.IMarkerSymbol;
        markerSym.Size = 2;
        markerSym.Color = ESRI.Production.Engine.DisplayUtilities.Color_BuildNullColor();
      }
      return markerSym;
    }

    /// <summary>
    /// Stacks up to three lines: role fix code, point identity label and distance label, each taken
    /// from the previous fix's end side when empty here. Empty entries and the literal "OTHER" are
    /// dropped. For example, "FAF", "RW09" and a distance label of "5.0" join into three
    /// newline-separated lines.
    /// </summary>
    public string GetidentLabel(IAeroICAOProfileElementSettings iCAOProfileElementSettings, AeroProfileProcedureLegFixData previousAeroProfileProcedureLegFixData)
    {
      string strlabel;
      var Role_Fix_Code = System.Convert.ToString(RollfixCode);
      var Procedure_Point_identity_label = System.Convert.ToString(ProcedurePointIdentityLabel);
      if (previousAeroProfileProcedureLegFixData != null)
      {
        // If the identity is empty and not processing the first record,
        // Use the previous records identitity
        Role_Fix_Code = string.IsNullOrEmpty(Role_Fix_Code) ? previousAeroProfileProcedureLegFixData.EndRollfixCode : Role_Fix_Code;
        Procedure_Point_identity_label = string.IsNullOrEmpty(Procedure_Point_identity_label) ? previousAeroProfileProcedureLegFixData.EndProcedurePointIdentityLabel : Procedure_Point_identity_label;
      }
      var identityList = new List<string> { Role_Fix_Code, Procedure_Point_identity_label};

      var sDistance = StartDistanceIndicationData?.GetLabel(iCAOProfileElementSettings);
      if (string.IsNullOrEmpty(sDistance))
      {
        sDistance = previousAeroProfileProcedureLegFixData?.EndDistanceIndicationData?.GetLabel(iCAOProfileElementSettings);
      }
      identityList.Add(sDistance);
      identityList.RemoveAll(o => string.IsNullOrEmpty(o) || o == "OTHER");
      strlabel = string.Join(Environment.NewLine, identityList.ToArray());
      return strlabel;
    }

    /// <summary>
    /// Set by the caller rather than computed here. Both constructors start it at -999, and
    /// GetScaleLabel shows it whenever DIST_VAL is present.
    /// </summary>
    public double DistanceFromRunway { get; set; }

    /// <summary>
    /// The DIST_VAL field only decides whether a label is drawn; the text itself comes from
    /// DistanceFromRunway rounded to one decimal, so 5.26 shows as "5.3". A DIST_VAL of -999, the
    /// read default, yields an empty label.
    /// </summary>
    public string GetScaleLabel(IAeroICAOProfileElementSettings iCAOProfileElementSettings)
    {
      var strlabel = "";
      var distScale = ElementData.GetFieldValue<double>("DIST_VAL", -999d);
      if (distScale != -999)
      {
        strlabel = string.Format("{0}", Math.Round(DistanceFromRunway,1));
      }
      return strlabel;

    }

    /// <summary>
    /// Maps the vertical description code to bar placement. LA and GA give BELOW, L and B give
    /// BOTH, and BH gives ABOVE. Any other code, including empty, gives NONE.
    /// </summary>
    public AltitudeBarEnum GetAltitudeBarEnum
    {
      get
      {
        var barEnum = AltitudeBarEnum.NONE;
        switch (DescrDistVertCode)
        {
          case "LA":
          case "GA":
            barEnum = AltitudeBarEnum.BELOW;
            break;
          case "L":
          case "B":
            barEnum = AltitudeBarEnum.BOTH;
            break;
          case "BH":
            barEnum = AltitudeBarEnum.ABOVE;
            break;
        }
        return barEnum;
      }
    }
    public bool HasJaggedLeaderLine => DescrDistVertCode == "GA" || DescrDistVertCode == "GI";
    public string AltitudeText => GetAltitudeText() ?? "";

    /// <summary>
    /// With no ALTDISTVERTLOWER_VAL value, returns the upper display text alone. Otherwise the
    /// lower value is appended in parentheses on a new line, so "FL50" and 3000 give "FL50" over
    /// "(3000)".
    /// </summary>
    private string GetAltitudeText()
    {
      var distVal = ElementData.GetFieldValue<double>("ALTDISTVERTLOWER_VAL", -999d);
      if (distVal == -999)
      {
        return DistVertUpperDispalyVal ?? "";
      }
      return $"{this.DistVertUpperDispalyVal}{Environment.NewLine}({distVal})";
    }

    public bool Checked
    {
      get
      {
        return _Checked;
      }
      set
      {
        _Checked = value;
      }
    }
    /// <summary>
    /// Stores this row, then each present child in a fixed order. The &amp;&amp; operator
    /// short-circuits, so once any store returns false, the remaining children are not asked to
    /// store.
    /// </summary>
    public override bool StoreUpdates(ESRI.ArcGIS.Geodatabase.IWorkspace workspace)
    {
      bool bResult = base.StoreUpdates(workspace);
      if (StartProcLegPointData != null)
        bResult = bResult && StartProcLegPointData.StoreUpdates(workspace);
      if (EndProcLegPointData != null)
        bResult = bResult && EndProcLegPointData.StoreUpdates(workspace);
      if (StartReferencePointData != null)
        bResult = bResult && StartReferencePointData.StoreUpdates(workspace);
      if (EndReferencePointData != null)
        bResult = bResult && EndReferencePointData.StoreUpdates(workspace);
      if (StartDistanceIndicationData != null)
        bResult = bResult && StartDistanceIndicationData.StoreUpdates(workspace);
      if (EndDistanceIndicationData != null)
        bResult = bResult && EndDistanceIndicationData.StoreUpdates(workspace);
      if (StartAngleIndicationData != null)
        bResult = bResult && StartAngleIndicationData.StoreUpdates(workspace);
      if (EndAngleIndicationData != null)
        bResult = bResult && EndAngleIndicationData.StoreUpdates(workspace);

      return bResult;
    }

    /// <summary>
    /// The argument is expected to be another fix of this type. Each present child is compared with
    /// the matching child of that fix, which may be null there.
    /// </summary>
    public override void CompareData(AeroProfileData aeroProfileData)
    {
      base.CompareData(aeroProfileData);
      if (StartProcLegPointData != null)
      {
        StartProcLegPointData.CompareData((aeroProfileData as AeroProfileProcedureLegFixData).StartProcLegPointData);
      }
      if (EndProcLegPointData != null)
      {
        EndProcLegPointData.CompareData((aeroProfileData as AeroProfileProcedureLegFixData).EndProcLegPointData);
      }
      if (StartReferencePointData != null)
      {
        StartReferencePointData.CompareData((aeroProfileData as AeroProfileProcedureLegFixData).StartReferencePointData);
      }
      if (EndReferencePointData != null)
      {
        EndReferencePointData.CompareData((aeroProfileData as AeroProfileProcedureLegFixData).EndReferencePointData);
      }
      if (StartAngleIndicationData != null)
      {
        StartAngleIndicationData.CompareData((aeroProfileData as AeroProfileProcedureLegFixData).StartAngleIndicationData);
      }
      if (EndAngleIndicationData != null)
      {
        EndAngleIndicationData.CompareData((aeroProfileData as AeroProfileProcedureLegFixData).EndAngleIndicationData);
      }
      if (StartDistanceIndicationData != null)
      {
        StartDistanceIndicationData.CompareData((aeroProfileData as AeroProfileProcedureLegFixData).StartDistanceIndicationData);
      }
      if (EndDistanceIndicationData != null)
      {
        EndDistanceIndicationData.CompareData((aeroProfileData as AeroProfileProcedureLegFixData).EndDistanceIndicationData);
      }
    }

    /// <summary>
    /// Extends the base list with every present child's elements, so registering this fix also
    /// registers all its related rows.
    /// </summary>
    public override List<AeroElementData> GetElementDataListToRegister()
    {
      List<AeroElementData> elementDataList = base.GetElementDataListToRegister();

      if (StartProcLegPointData != null)
      {
        elementDataList.AddRange(StartProcLegPointData.GetElementDataListToRegister());
      }
      if (EndProcLegPointData != null)
      {
        elementDataList.AddRange(EndProcLegPointData.GetElementDataListToRegister());
      }
      if (StartReferencePointData != null)
      {
        elementDataList.AddRange(StartReferencePointData.GetElementDataListToRegister());
      }
      if (EndReferencePointData != null)
      {
        elementDataList.AddRange(EndReferencePointData.GetElementDataListToRegister());
      }
      if (StartAngleIndicationData != null)
      {
        elementDataList.AddRange(StartAngleIndicationData.GetElementDataListToRegister());
      }
      if (EndAngleIndicationData != null)
      {
        elementDataList.AddRange(EndAngleIndicationData.GetElementDataListToRegister());
      }
      if (StartDistanceIndicationData != null)
      {
        elementDataList.AddRange(StartDistanceIndicationData.GetElementDataListToRegister());
      }
      if (EndDistanceIndicationData != null)
      {
        elementDataList.AddRange(EndDistanceIndicationData.GetElementDataListToRegister());
      }
      return elementDataList;
    }

    /// <summary>
    /// True when this row or any present child reports a database update. The || operator
    /// short-circuits, so children after the first true one are not queried.
    /// </summary>
    public override bool IsDatabaseUpdated
    {
      get
      {
        bool bResult = base.IsDatabaseUpdated;
        if (StartProcLegPointData != null)
        {
          bResult = bResult || StartProcLegPointData.IsDatabaseUpdated;
        }
        if (EndProcLegPointData != null)
        {
          bResult = bResult || EndProcLegPointData.IsDatabaseUpdated;
        }
        if (StartReferencePointData != null)
        {
          bResult = bResult || StartReferencePointData.IsDatabaseUpdated;
        }
        if (EndReferencePointData != null)
        {
          bResult = bResult || EndReferencePointData.IsDatabaseUpdated;
        }
        if (StartAngleIndicationData != null)
        {
          bResult = bResult || StartAngleIndicationData.IsDatabaseUpdated;
        }
        if (EndAngleIndicationData != null)
        {
          bResult = bResult || EndAngleIndicationData.IsDatabaseUpdated;
        }
        if (StartDistanceIndicationData != null)
        {
          bResult = bResult || StartDistanceIndicationData.IsDatabaseUpdated;
        }
        if (EndDistanceIndicationData != null)
        {
          bResult = bResult || EndDistanceIndicationData.IsDatabaseUpdated;
        }
        return bResult;
      }
    }

    /// <summary>
    /// Same roll-up as IsDatabaseUpdated, but for in-memory edits.
    /// </summary>
    public override bool IsUpdated
    {
      get
      {
        bool bResult = base.IsUpdated;
        if (StartProcLegPointData != null)
        {
          bResult = bResult || StartProcLegPointData.IsUpdated;
        }
        if (EndProcLegPointData != null)
        {
          bResult = bResult || EndProcLegPointData.IsUpdated;
        }
        if (StartReferencePointData != null)
        {
          bResult = bResult || StartReferencePointData.IsUpdated;
        }
        if (EndReferencePointData != null)
        {
          bResult = bResult || EndReferencePointData.IsUpdated;
        }
        if (StartAngleIndicationData != null)
        {
          bResult = bResult || StartAngleIndicationData.IsUpdated;
        }
        if (EndAngleIndicationData != null)
        {
          bResult = bResult || EndAngleIndicationData.IsUpdated;
        }
        if (StartDistanceIndicationData != null)
        {
          bResult = bResult || StartDistanceIndicationData.IsUpdated;
        }
        if (EndDistanceIndicationData != null)
        {
          bResult = bResult || EndDistanceIndicationData.IsUpdated;
        }
        return bResult;
      }
    }

    public string EndRollfixCode
    {
      get
      {
        if (EndProcLegPointData != null)
        {
          return EndProcLegPointData.RoleFixCode;
        }
        else
          return "";
      }
    }
  
    /// <summary>
    /// Prefers the DIST_VAL field and falls back to the start distance indication's Distance. The
    /// result stays -999 when neither exists.
    /// </summary>
    public double DistVal
    {
      get
      {
        var distVal = ElementData.GetFieldValue<double>("DIST_VAL", -999d);
        if (distVal == -999)
        {
          if (StartDistanceIndicationData != null)
          {
            distVal = StartDistanceIndicationData.Distance;
          }
        }
        return distVal;
      }
    }
    public double DistScaleVal
    {
      get => ElementData.GetFieldValue<double>("DIST_VAL", -999d);
    }
    public double EndDistVal
    {
      get
      {
        if (EndDistanceIndicationData != null)
        {
          return EndDistanceIndicationData.Distance;
        }
        else
          return -999;
      }
    }
    /// <summary>
    /// True whenever DIST_VAL holds a value other than the -999 read default. This is the same test
    /// GetScaleLabel uses.
    /// </summary>
    public bool DrawScaleBarDistance => ElementData.GetFieldValue<double>("DIST_VAL", -999d) != -999;

    public double CourseVal
    {
      get
      {
        return ElementData.GetFieldValue<double>("COURSE_VAL", -999d);
      }
    }


    /// <summary>
    /// A stored course is rounded to a whole number, so 87.6 shows as "88". Without one, the start
    /// angle indication's label is used, then the previous fix's end angle label. The result is
    /// null when neither object exists.
    /// </summary>
    public string DisplayCourseVal(AeroProfileProcedureLegFixData oPreviousFixData, IAeroICAOProfileElementSettings iCAOProfileElementSettings)
    {
      var courseVal = ElementData.GetFieldValue<double>("COURSE_VAL", -999d);
      if (courseVal == -999)
      {
        string angleLabel = StartAngleIndicationData?.GetLabel(iCAOProfileElementSettings);
        if (string.IsNullOrEmpty(angleLabel))
        {
          angleLabel = oPreviousFixData?.EndAngleIndicationData?.GetLabel(iCAOProfileElementSettings);
        }
        return angleLabel;
      }
      else
      {
        return string.Format("{0}", Math.Round(courseVal));
      }
    }

    public double VerticalAngleVal
    {
      get
      {
        return ElementData.GetFieldValue<double>("VERTICALANGLE_VAL", -999d);
      }
    }

    public string DescrDistVertCode
    {
      get
      {
        return ElementData.GetFieldValue<string>("DESCRDISTVERT_CODE", "");
      }
    }

    public string DistVertLowerUom
    {
      get
      {
        return ElementData.GetFieldValue<string>("DISTVERTLOWER_UOM", "");
      }
    }
    /// <summary>
    /// Altitude in feet-like units: a flight level value is multiplied by 100 by GetAltitudeValue,
    /// and other units pass through unchanged.
    /// </summary>
    public double DistVertLowerVal
    {
      get => GetAltitudeValue("DISTVERTLOWER_VAL", DistVertLowerUom);
    }
    public string DistVertUpperUom
    {
      get
      {
        return ElementData.GetFieldValue<string>("DISTVERTUPPER_UOM", "");
      }
    }

    public double DistVertUpperVal
    {
      get => GetAltitudeValue("DISTVERTUPPER_VAL", DistVertUpperUom);
    }
    public string DistVertUpperDispalyVal
    {
      get => AlititudeDisplayText("DISTVERTUPPER_VAL", DistVertUpperUom) ?? "";
    }
    public string DistVertLowerDispalyVal
    {
      get => AlititudeDisplayText("DISTVERTLOWER_VAL", DistVertLowerUom) ?? "";
    }

    /// <summary>
    /// Formats the raw field value. Only flight levels get their unit as a prefix, so 50 with "FL"
    /// gives "FL50" and 3000 with another unit gives "3000". A missing value is formatted as "-999"
    /// rather than left empty.
    /// </summary>
    public string AlititudeDisplayText(string sFieldName, string sUOM)
    {
      var fVal = ElementData.GetFieldValue<double>(sFieldName, -999d);
      var sVal = string.Format("{0}", fVal);
      if ((fVal != -999) && string.Equals(sUOM, "FL"))
      {
        sVal = string.Format("{0}{1}", sUOM, fVal);
      }
      return sVal;
    }


    /// <summary>
    /// Converts flight levels by multiplying by 100, so FL 50 becomes 5000. The -999 read default
    /// and values in other units are returned unchanged.
    /// </summary>
    public double GetAltitudeValue(string sFieldName, string sUOM)
    {
      var fVal = ElementData.GetFieldValue<double>(sFieldName, -999d);
      if ((fVal != -999) && string.Equals(sUOM, "FL"))
      {
        fVal = fVal * 100;
      }
      return fVal;
    }


    public double ArincSequenceVal
    {
      get
      {
        return ElementData.GetFieldValue<double>("ARINCSEQUENCE_VAL", -999d);
      }
    }
    public string IdentText
    {
      get
      {
        return ElementData.GetFieldValue<string>("IDENT_TXT", "");
      }
    }

    /// <summary>
    /// Not persisted. Initialize rebuilds it from TransitionIdentTxt after construction and after
    /// Load, and an unmatched transition leaves it unchanged.
    /// </summary>
    private ProcedurePhaseEnum m_eProcedurePhase;
    [Browsable(false)]
    public ProcedurePhaseEnum ProcedurePhase
    {
      get
      {
        return m_eProcedurePhase;
      }
      set
      {
        m_eProcedurePhase = value;
      }
    }
    /// <summary>
    /// Set to true by Initialize for APPROACH and FINAL transitions; nothing in this class clears
    /// it.
    /// </summary>
    private bool m_bMustTouchTray;
    public bool MustTouchTray
    {
      get
      {
        return m_bMustTouchTray;
      }
      set
      {
        m_bMustTouchTray = value;
      }
    }

    /// <summary>
    /// Prefixes "RW" when the reference's ident comes from the DESIGNATOR_TXT field, so ident "09"
    /// becomes "RW09". It is empty when there is no start reference.
    /// </summary>
    public string ProcedurePointIdentityLabel
    {
      get
      {
        if (StartReferencePointData != null)
        {
          return $"{(StartReferencePointData.IdentFieldName == "DESIGNATOR_TXT" ? "RW" : "")}{StartReferencePointData.Ident}";
        }
        else
          return "";
      }
    }
    public string EndProcedurePointIdentityLabel
    {
      get
      {
        if (EndReferencePointData != null)
        {
          return $"{(EndReferencePointData.IdentFieldName == "DESIGNATOR_TXT" ? "RW" : "")}{EndReferencePointData.Ident}";
        }
        else
          return "";
      }
    }


    /// <summary>
    /// Parameterless constructor used when the object is rebuilt from a stream. The CLSID is taken
    /// from the class Guid attribute.
    /// </summary>
    public AeroProfileProcedureLegFixData()
    {
      this.m_guidCLSID = this.GetType().GUID;
      DistanceFromRunway = -999;
    }

    /// <summary>
    /// Builds the fix from a ProcedureLeg row and pre-loaded lookup lists. Each lookup takes the
    /// first match only, and any lookup may yield null. The lists themselves must not be null when
    /// lookups run on them.
    /// </summary>
    public AeroProfileProcedureLegFixData(ESRI.ArcGIS.Geodatabase.IRow row, List<IAeroUIElementField> ipFieldList, List<AeroProfileProcedureLegPointData> procedureLegPointList, List<AeroProfileReferenceClassInfo> refClassInfoList, List<AeroProfileNavaidIndicationData> navaidIndicationList) : base(row, ipFieldList, "ProcedureLeg")
    {

      this.m_guidCLSID = this.GetType().GUID;
      DistanceFromRunway = -999;
      var sGFID = ElementData.GetFieldValue<string>("GFID", "");
      // Position codes are upper-cased before comparison, so "start" and "Start" both match.
      StartProcLegPointData = procedureLegPointList.FirstOrDefault(o => o.ProcedureLegGFID == sGFID && o.Position_Code.ToUpper() == "START");
      EndProcLegPointData = procedureLegPointList.FirstOrDefault(o => o.ProcedureLegGFID == sGFID && o.Position_Code.ToUpper() == "END");

      if (StartProcLegPointData != null)
      {
        StartReferencePointData = refClassInfoList.FirstOrDefault(o => o.GFID == StartProcLegPointData.ReferenceID && o.ReferenceClass == StartProcLegPointData.ReferenceClass);
        StartDistanceIndicationData = navaidIndicationList.FirstOrDefault(o => o.GFID == StartProcLegPointData.DISTANCEINDICATION_ID && o.IsDistance);
        StartAngleIndicationData = navaidIndicationList.FirstOrDefault(o => o.GFID == StartProcLegPointData.ANGLEINDICATION_ID && o.IsDistance==false);
        // Indications are linked to their navaid systems here, which HasCone depends on for the
        // subtype check.
        SetNavaidInfoForNavaidIndication(StartDistanceIndicationData, refClassInfoList);
        SetNavaidInfoForNavaidIndication(StartAngleIndicationData, refClassInfoList);
      }
      if (EndProcLegPointData != null)
      {
        EndReferencePointData = refClassInfoList.FirstOrDefault(o => o.GFID == EndProcLegPointData.ReferenceID && o.ReferenceClass == EndProcLegPointData.ReferenceClass);
        EndDistanceIndicationData = navaidIndicationList.FirstOrDefault(o => o.GFID == EndProcLegPointData.DISTANCEINDICATION_ID && o.IsDistance);
        EndAngleIndicationData = navaidIndicationList.FirstOrDefault(o => o.GFID == EndProcLegPointData.ANGLEINDICATION_ID && o.IsDistance == false);
        SetNavaidInfoForNavaidIndication(EndDistanceIndicationData, refClassInfoList);
        SetNavaidInfoForNavaidIndication(EndAngleIndicationData, refClassInfoList);
      }

      Initialize();
    }

    /// <summary>
    /// Replaces the indication's NavaidSystemInfo with the first reference info whose GFID equals
    /// its NAVAIDSYSTEM_ID. The info becomes null when none matches, and a null indication is
    /// skipped.
    /// </summary>
    private void SetNavaidInfoForNavaidIndication(AeroProfileNavaidIndicationData aeroProfileNavaidIndicationData, List<AeroProfileReferenceClassInfo> refClassInfoList)
    {
      if (aeroProfileNavaidIndicationData != null)
      {
        aeroProfileNavaidIndicationData.NavaidSystemInfo = refClassInfoList.FirstOrDefault(o => o.GFID == aeroProfileNavaidIndicationData.NAVAIDSYSTEM_ID);
      }
    }

    /// <summary>
    /// Case-insensitive mapping from transition text to phase. APPROACH and FINAL also set
    /// MustTouchTray, and FINAL also sets Checked.
    /// </summary>
    private void Initialize()
    {
      if ("APPROACH" == TransitionIdentTxt.ToUpper())
      {
        this.ProcedurePhase = ProcedurePhaseEnum.APPROACH;
        this.MustTouchTray = true;
      }
      else if ("FINAL" == TransitionIdentTxt.ToUpper())
      {
        this.ProcedurePhase = ProcedurePhaseEnum.FINAL;
        this.Checked = true;
        this.MustTouchTray = true;
      }
      else if ("MISSED_P" == TransitionIdentTxt.ToUpper())
      {
        this.ProcedurePhase = ProcedurePhaseEnum.MISSED_P;
      }
      else if ("MISSED_S" == TransitionIdentTxt.ToUpper())
      {
        this.ProcedurePhase = ProcedurePhaseEnum.MISSED_S;
      }
      else if ("MISSED" == TransitionIdentTxt.ToUpper())
      {
        this.ProcedurePhase = ProcedurePhaseEnum.MISSED;
      }
    }

    /// <summary>
    /// Write order must match Load exactly: version, start point, start reference, end point, end
    /// reference, Checked, then the four indications. Any exception is passed to the shared handler
    /// and not rethrown, which can leave a partly written stream.
    /// </summary>
    public override void Save(IStream pstm, int fClearDirty)
    {
      base.Save(pstm, fClearDirty);
      try
      {
        m_oPersistStreamHelper.SaveInt32(pstm, this.m_iVersion);
        SavePersistData(pstm, StartProcLegPointData);
        SavePersistData(pstm, StartReferencePointData);
        SavePersistData(pstm, EndProcLegPointData);
        SavePersistData(pstm, EndReferencePointData);
        m_oPersistStreamHelper.SaveBoolean(pstm, Checked);
        SavePersistData(pstm, StartDistanceIndicationData);
        SavePersistData(pstm, StartAngleIndicationData);
        SavePersistData(pstm, EndDistanceIndicationData);
        SavePersistData(pstm, EndAngleIndicationData);

      }
      catch (System.Exception exception)
      {
        ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, exception);
      }
    }

    /// <summary>
    /// Each child is preceded by a presence flag, so a null child takes one boolean in the stream
    /// and Load can restore it as null.
    /// </summary>
    private void SavePersistData(IStream pstm, IPersist persist)
    {
      if (persist == null)
      {
        m_oPersistStreamHelper.SaveBoolean(pstm, false);
      }
      else
      {
        m_oPersistStreamHelper.SaveBoolean(pstm, true);
        m_oPersistStreamHelper.SaveObjectSafely(pstm, persist);
      }
    }
    /// <summary>
    /// Reads the presence flag written by SavePersistData and reads an object only when the flag is
    /// true.
    /// </summary>
    private IPersist LoadPersistData(IStream pstm)
    {
      var hasPersistData = m_oPersistStreamHelper.ReadBoolean(pstm);
      if (hasPersistData)
      {
        return m_oPersistStreamHelper.ReadObjectSafely(pstm) as IPersist;
      }

      return null;
    }

    /// <summary>
    /// Reads in the same order Save writes. Streams older than version 1 leave the four indications
    /// unset. Initialize runs last, so a FINAL fix ends with Checked true whatever value was
    /// stored.
    /// </summary>
    public override void Load(IStream pstm)
    {
      base.Load(pstm);
      try
      {
        var nVersion = m_oPersistStreamHelper.ReadInt32(pstm);
        if (nVersion >= 0)
        {
          StartProcLegPointData = LoadPersistData(pstm) as AeroProfileProcedureLegPointData;
          StartReferencePointData = LoadPersistData(pstm) as AeroProfileReferenceClassInfo;
          EndProcLegPointData = LoadPersistData(pstm) as AeroProfileProcedureLegPointData;
          EndReferencePointData = LoadPersistData(pstm) as AeroProfileReferenceClassInfo;
          this.Checked = m_oPersistStreamHelper.ReadBoolean(pstm);
        }

        if (nVersion >= 1)
        {
          StartDistanceIndicationData = LoadPersistData(pstm) as AeroProfileNavaidIndicationData;
          StartAngleIndicationData = LoadPersistData(pstm) as AeroProfileNavaidIndicationData;
          EndDistanceIndicationData = LoadPersistData(pstm) as AeroProfileNavaidIndicationData;
          EndAngleIndicationData = LoadPersistData(pstm) as AeroProfileNavaidIndicationData;
        }
        this.Initialize();
      }
      catch (System.Exception exception)
      {
        ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, exception);
      }
    }

    /// <summary>
    /// Factory that forwards all arguments to the row constructor.
    /// </summary>
    public static AeroProfileProcedureLegFixData Create(ESRI.ArcGIS.Geodatabase.IRow row, List<IAeroUIElementField> ipFieldList, List<AeroProfileProcedureLegPointData> procedureLegPointList, List<AeroProfileReferenceClassInfo> refClassInfoList, List<AeroProfileNavaidIndicationData> navaidIndicationList)
    {
      return new AeroProfileProcedureLegFixData(row, ipFieldList, procedureLegPointList, refClassInfoList, navaidIndicationList);
    }
  }
}
