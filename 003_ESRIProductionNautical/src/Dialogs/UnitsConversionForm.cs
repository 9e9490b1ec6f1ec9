/*
 * Runs a two-step dialog that converts the stored depth and elevation values of chosen features in
 * the editor's workspace according to unit options, and writes the outcome for each field to a CSV
 * log. Init reads which fields hold depths and elevations from the DBS_FC_VVT table, keeps only
 * classes whose layers are in the focus map and come from the edit workspace, and finds the
 * DQYAREA layers. The first panel picks features either from the selection already on the map or
 * from DQYAREA polygons checked by source_id. Next selects the features contained in the union of
 * those polygons and switches to the second panel, where classes and units are chosen. Apply runs
 * the per-feature conversion inside one edit operation, while the static DepthConvert_,
 * ElevConvert_ and DNCRounder methods hold the arithmetic, several of them returning -999999 when
 * a value cannot be converted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Editor;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

using ESRI.Production.Nautical.Engine;
using System.Reflection;
using System.IO;
using System.Globalization;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;

namespace ESRI.Production.Nautical.Dialogs
{
  [System.Runtime.InteropServices.GuidAttribute("0CC26F79-1194-4FA9-AD3B-FB3A7951000C")]
  public partial class UnitsConversionForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// Depth bits are powers of two, so they combine with the elevation and survey bits into one
    /// int, and LoopThruFeaturesAndCalc sets at most one depth bit. Example: Fathoms with elevation
    /// Feet and Survey gives 1 | 16 | 32 = 49.
    /// </summary>
    public enum UnitsDepthType
    {
      None = 0,
      Fathoms = 1,
      Feet = 2,
      FathomsFeet = 4,
      FathomsFractions = 8
    }

    /// <summary>
    /// Uses bit 16, so it never overlaps a depth bit in the combined value.
    /// </summary>
    public enum UnitsElevationsType
    {
      None = 0,
      Feet = 16
    }

    /// <summary>
    /// Bit 32. ConvertFields reads it only in the Fathoms, Feet and FathomsFeet depth branches,
    /// never for FathomsFractions or for elevations.
    /// </summary>
    public enum UnitsSurveyType
    {
      None = 0,
      Survey = 32
    }

    /// <summary>
    /// Editor, application, document, focus map and edit workspace are captured by Init, and every
    /// other method assumes Init has run and returned true.
    /// </summary>
    private IEditor m_ipEditor = null;
    private IApplication m_ipApp = null;
    private IMxDocument m_ipDoc = null;
    private IMap m_ipMap = null;
    private IWorkspace m_ipEditWorkspace = null;

    /// <summary>
    /// Every class listed in DBS_FC_VVT with depth or elevation fields, loaded in the map or not;
    /// SelectionOfLayers walks this list.
    /// </summary>
    private IList<ClsFC> m_listOfFCObjs = null;
    /// <summary>
    /// Subset of m_listOfFCObjs whose layer is in the focus map. It holds the same ClsFC objects,
    /// so FeaturesSelected and CheckedOn written through either list are seen through both.
    /// </summary>
    private IList<ClsFC> m_listFilteredFCcls = null;
    /// <summary>
    /// DQYAREA layers from the edit workspace, found once in Init; SelectDQYBySourceId looks them
    /// up again on each call.
    /// </summary>
    private IList<IFeatureLayer> m_listDQYAreas = null;
    /// <summary>
    /// Total of selected features over the filtered classes at Init time; above zero, the dialog
    /// starts in selected-set mode.
    /// </summary>
    private long m_lSelectFeatures = 0;
    /// <summary>
    /// Log writer opened by DefineOutputLogFile on each Apply and closed on every exit from
    /// btnApply_Click, or else by the finalizer.
    /// </summary>
    private StreamWriter m_streamWriter = null;
    private string m_sLogFileName = string.Empty;

    /// <summary>
    /// Set while PopulateListviewWithDQYSourceIds adds items, so lvDQYSourceIDs_ItemChecked leaves
    /// the map selection alone during filling.
    /// </summary>
    private bool m_bSuspend;

    //events
    private IDocumentEvents_Event m_ipDocEvent = null;
    /// <summary>
    /// Delegates are kept in fields so that the very same instances can be removed from the COM
    /// event sources in the finalizer.
    /// </summary>
    private IDocumentEvents_NewDocumentEventHandler m_ipNewDocHandler = null;
    private IDocumentEvents_CloseDocumentEventHandler m_ipCloseDocHandler = null;

    private IEditEvents_Event m_ipEditEvents = null;
    private IEditEvents_OnStopEditingEventHandler m_ipStopEditingEventHandler = null;

    private IActiveViewEvents_Event m_ipAVEvents = null;
    private IActiveViewEvents_SelectionChangedEventHandler m_ipAVSelChangeEventHandler = null;

    /// <summary>
    /// Only the first panel, groupBox1, shows at start; btnNext_Click swaps to grpConvert and
    /// btnBack_Click swaps back.
    /// </summary>
    public UnitsConversionForm()
    {
      InitializeComponent();
      grpConvert.Visible = false;
    }

    /// <summary>
    /// Takes the edit workspace of the editor, reads its depth and elevation fields from DBS_FC_VVT
    /// and keeps the classes loaded in the focus map; false (with a message) when none is loaded.
    /// The form closes itself when the document changes or the edit session stops.
    /// </summary>
    public bool Init(IApplication ipApp, IEditor ipEditor)
    {
      m_ipApp = ipApp;
      m_ipEditor = ipEditor;
      m_ipDoc = ipApp.Document as IMxDocument;
      m_ipMap = m_ipDoc.FocusMap;
      m_ipEditWorkspace = ipEditor.EditWorkspace;

      // Needs the edit workspace to be a feature workspace that holds DBS_FC_VVT. The result
      // contains every listed class, whether loaded or not.
      m_listOfFCObjs = ReadDBS_FC_VVT(m_ipEditWorkspace as IFeatureWorkspace);
      // Drops classes that have no matching feature layer from the edit workspace in the focus
      // map, and attaches that layer to each class kept as its Dataset.
      m_listFilteredFCcls = FilterFCclses();
      // An empty result stops here before any event is subscribed. Load reads m_listDQYAreas,
      // which stays null on this path, so the form may only be shown after a true return.
      if (m_listFilteredFCcls.Count == 0)
      {
        MessageBox.Show(Properties.Resources.NoLayersMessage, Properties.Resources.UnitsConversion);
        return false;
      }
      m_listDQYAreas = GetDQYAreas();
      // Counted after filtering, so only selections in loaded, convertible classes decide the
      // start mode.
      m_lSelectFeatures = IsThereASelectedSet();

      m_ipDocEvent = m_ipDoc as IDocumentEvents_Event;
      m_ipNewDocHandler = new IDocumentEvents_NewDocumentEventHandler(OnNewDocument);
      m_ipCloseDocHandler = new IDocumentEvents_CloseDocumentEventHandler(OnCloseDocument);
      m_ipDocEvent.NewDocument += m_ipNewDocHandler;
      m_ipDocEvent.CloseDocument += m_ipCloseDocHandler;

      m_ipEditEvents = ipEditor as IEditEvents_Event;
      m_ipStopEditingEventHandler = new IEditEvents_OnStopEditingEventHandler(OnStopEditing);
      m_ipEditEvents.OnStopEditing += m_ipStopEditingEventHandler;

      m_ipAVEvents = m_ipMap as IActiveViewEvents_Event;
      m_ipAVSelChangeEventHandler = new IActiveViewEvents_SelectionChangedEventHandler(ActiveViewSelectionChanged);
      m_ipAVEvents.SelectionChanged += m_ipAVSelChangeEventHandler;
      return true;
    }

    /// <summary>
    /// Runs only at garbage collection, so the event sinks stay live until then.
    /// Each unsubscribe is guarded, because the COM source may already be released.
    /// </summary>
    ~UnitsConversionForm()
    {
      // Closes the log writer if an Apply ever opened one.
      if (m_streamWriter != null)
      {
        m_streamWriter.Close();
      }
      m_sLogFileName = string.Empty;

      if (m_ipDocEvent != null && m_ipNewDocHandler != null)
      {
        try
        {
          m_ipDocEvent.NewDocument -= m_ipNewDocHandler;
        }
        catch { }
      }

      if (m_ipDocEvent != null && m_ipCloseDocHandler != null)
      {
        try
        {
          m_ipDocEvent.CloseDocument -= m_ipCloseDocHandler;
        }
        catch { }
      }

      if (m_ipEditEvents != null && m_ipStopEditingEventHandler != null)
      {
        try
        {
          m_ipEditEvents.OnStopEditing -= m_ipStopEditingEventHandler;
        }
        catch { }
      }

      if (m_ipAVEvents != null && m_ipAVSelChangeEventHandler != null)
      {
        m_ipAVEvents.SelectionChanged -= m_ipAVSelChangeEventHandler;
      }
    }

    /// <summary>
    /// Converts one depth or elevation field of one feature, copying the old value into
    /// orig_&lt;field&gt; first, and writes one CSV line for every outcome except a zero value.
    /// sDepthOrElev must be exactly "Depth" or "Elev", and iChoosenUnits is the OR of the unit
    /// enums. Example: a Depth field holding 10, with Fathoms and no Survey, becomes 18.3; 10 is
    /// stored in orig_, the feature is stored, and the new value is logged.
    /// </summary>
    public static void ConvertFields(string sDepthOrElev, string sFieldName, IFeature ipFeature, string sDsName, 
                                     System.IO.StreamWriter streamWriter, int iChoosenUnits)
    {
      // -999999 is the not-converted marker. It survives only when no conversion branch matches or
      // the chosen converter rejects the value.
      double dNewConvertedValue = -999999;
      double dOriginalValue;
      string sGFID;
      string sSubtypeName;

      int iFieldIndex = ipFeature.Fields.FindField(sFieldName);
      int iFldIndexOrig = ipFeature.Fields.FindField("orig_" + sFieldName);
      int iGFIDIndex = ipFeature.Fields.FindField("GFID");
      int iSubTypesIndex = ipFeature.Fields.FindField("FCsubtype");

      // A missing field is logged and the feature is left unchanged. The messages differ, so the
      // log tells which of the two fields is absent.
      if (iFieldIndex == -1 && iFldIndexOrig == -1) //will not have any info in txt log file if a feature class does not have elevation or depth fields
      {
        streamWriter.WriteLine(sDsName + ",fields not found," + sFieldName + ",orig_" + sFieldName);
        return;
      }

      if (iFieldIndex == -1)
      {
        streamWriter.WriteLine(sDsName + ",ipField not found," + sFieldName);
        return;
      }

      object oOriginalValue = ipFeature.get_Value(iFieldIndex);
      if (oOriginalValue == null || oOriginalValue is DBNull)
      {
        streamWriter.WriteLine(sDsName + ",null value," + sFieldName);
        return;
      }
      dOriginalValue = Convert.ToDouble(oOriginalValue);

      if (iFldIndexOrig == -1)
      {
        streamWriter.WriteLine(sDsName + ",ipField not found, orig_" + sFieldName);
        return;
      }

      // A zero value ends processing with no log line, so zero never reaches orig_.
      if (dOriginalValue == 0) //don't populate orig_xxx with a 0
        return;
      if (iGFIDIndex != -1)
      {
        sGFID = ipFeature.get_Value(iGFIDIndex).ToString();
      }
      else
      {
        sGFID = "No GFID ipField";
      }

      // The subtype name comes from the feature's subtype code when the class has subtypes;
      // otherwise a fixed text goes into the log.
      ISubtypes ipSubtypes = ipFeature.Class as ISubtypes;

      if (ipSubtypes.HasSubtype)
      {
        IRowSubtypes ipRowSubtypes = ipFeature as IRowSubtypes;

        sSubtypeName = ipSubtypes.get_SubtypeName(ipRowSubtypes.SubtypeCode);
      }
      else
      {
        sSubtypeName = "No FCsubtype ipField";
      }

      IField ipField = ipFeature.Fields.get_Field(iFieldIndex);
      IDomain ipDomain = ipField.Domain;
      string sConvertInfo, sOriginalValue;
      string sUnits = "";

      // sUnits is only the label for the log line. It is chosen by the first set bit in the order
      // Fathoms, Feet, FathomsFeet, FathomsFractions, and because LoopThruFeaturesAndCalc sets one
      // depth bit at most, the label matches the branch used below.
      if (sDepthOrElev == "Depth")
      {
        if ((iChoosenUnits & (int)UnitsDepthType.Fathoms) != 0)
        {
          sUnits = "fathoms";
        }
        else if ((iChoosenUnits & (int)UnitsDepthType.Feet) != 0)
        {
          sUnits = "feet";
        }
        else if ((iChoosenUnits & (int)UnitsDepthType.FathomsFeet) != 0)
        {
          sUnits = "fathomsandfeet";
        }
        else if ((iChoosenUnits & (int)UnitsDepthType.FathomsFractions) != 0)
        {
          sUnits = "fathomsandfractions";
        }
      }
      else
      {
        if ((iChoosenUnits & (int)UnitsElevationsType.Feet) != 0)
        {
          sUnits = "feet";
        }
      }
      // This is the common start of every log line written after this point. The original value
      // uses the en-US two-decimal format, so 12.5 is written as 12.50.
      sConvertInfo = sDsName + "," + sGFID + "," + sSubtypeName + "," + ipField.Name + "," + sUnits + "," + sDepthOrElev + "," + dOriginalValue.ToString("F", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));

      object oValueUnderOrigName = ipFeature.get_Value(iFldIndexOrig);
      // An orig_ value other than -99999 or 0 (null counts as 0) marks the field as converted
      // before. A successful run copies the non-zero original there, so a second Apply on the same
      // feature is logged as NOT CONVERTED instead of converting twice.
      double dValueUnderOrigName = (oValueUnderOrigName is DBNull) ? 0 : Convert.ToDouble(oValueUnderOrigName);

      if (dValueUnderOrigName != -99999 && dValueUnderOrigName != 0)
      {
        streamWriter.WriteLine(sConvertInfo
                              + ",NOT CONVERTED,Did not dConvert ORIG_"
                              + ipField.Name + " because this ipField is already populated with ("
                              + dValueUnderOrigName.ToString("F", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) +
                              ") not (-99999 or 0)");
        return;
      }

      // A value of -9 is left alone in every field except ZV2. ZV2 is skipped only when it has a
      // domain; a ZV2 of -9 without a domain goes on to conversion.
      if (dOriginalValue == -9)
      {
        if (ipField.Name.ToUpper() == "ZV2")
        {
          if (ipDomain != null)
          {
            streamWriter.WriteLine(sConvertInfo + ",NOT CONVERTED, Did not dConvert because present value is set to -9 and has a defined DOMAIN");
            return;
          }
        }
        else
        {
          streamWriter.WriteLine(sConvertInfo + ",NOT CONVERTED,Did not dConvert because present value is set to -9");
          return;
        }
      }

      //Process Unit conversion
      if (sDepthOrElev == "Elev")
      {
        if ((iChoosenUnits & (int)UnitsElevationsType.Feet) != 0)
        {
          dNewConvertedValue = ElevConvert_Feet(dOriginalValue, ipField.Name);
        }
      }
      else if (sDepthOrElev == "Depth")
      {
        // FathomsFractions is checked first and ignores the Survey bit, while the other three pick
        // the survey-table converter when Survey is set. Example: Feet with Survey calls
        // DepthConvert_FeetTABLE3, and Feet without Survey calls DepthConvert_Feet.
        if ((iChoosenUnits & (int)UnitsDepthType.FathomsFractions) != 0)
        {
          dNewConvertedValue = DepthConvert_FathomsFractions(dOriginalValue);
        }
        else if ((iChoosenUnits & (int)UnitsDepthType.FathomsFeet) != 0)
        {
          if ((iChoosenUnits & (int)UnitsSurveyType.Survey) != 0)
            dNewConvertedValue = DepthConvert_FathomsFeetTABLE3(dOriginalValue);
          else
            dNewConvertedValue = DepthConvert_FathomsFeetOrFathomsOnly(dOriginalValue);
        }
        else if ((iChoosenUnits & (int)UnitsDepthType.Fathoms) != 0)
        {
          if ((iChoosenUnits & (int)UnitsSurveyType.Survey) != 0)
            dNewConvertedValue = DepthConvert_FathomsTABLE3(dOriginalValue);
          else
            dNewConvertedValue = DepthConvert_FathomsFeetOrFathomsOnly(dOriginalValue);
        }
        else if ((iChoosenUnits & (int)UnitsDepthType.Feet) != 0)
        {
          if ((iChoosenUnits & (int)UnitsSurveyType.Survey) != 0)
            dNewConvertedValue = DepthConvert_FeetTABLE3(dOriginalValue);
          else
            dNewConvertedValue = DepthConvert_Feet(dOriginalValue);
        }
      }

      // orig_ receives the current value before the field is overwritten; swapping these two
      // set_Value calls would save the converted value in both fields. Store runs once per
      // converted field, so a feature with two converted fields is stored twice.
      if (dNewConvertedValue != -999999)
      {
        ipFeature.set_Value(iFldIndexOrig, ipFeature.get_Value(iFieldIndex));
        ipFeature.set_Value(iFieldIndex, dNewConvertedValue);
        ipFeature.Store();

        // New values use the general en-US format, unlike the two-decimal original, so 18.3 is
        // written as 18.3.
        sOriginalValue = sConvertInfo + "," + dNewConvertedValue.ToString("G", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
      }
      else
      {
        sOriginalValue = sConvertInfo + ",NOT CONVERTED,Did not dConvert because this value does not fit the requirements for this type of conversion";
      }
      streamWriter.WriteLine(sOriginalValue);
    }

    /// <summary>
    /// Turns feet into metres (× 0.3048) and rounds. The six named fields keep one decimal and
    /// every other field a whole number. Example: 20 ft gives 6.096, which becomes 6.1 for HSB and
    /// 6 for any other field.
    /// </summary>
    public static double ElevConvert_Feet(double dInValue, string sFieldName)
    {
      double dToMeterResult = -999999;
      double dRoundToHalfResult;

      dToMeterResult = dInValue * 0.3048;

      if ((sFieldName.ToUpper() == "OHC") || (sFieldName.ToUpper() == "MVC") || (sFieldName.ToUpper() == "SHC") || (sFieldName.ToUpper() == "HSB") || (sFieldName.ToUpper() == "DEP") || (sFieldName.ToUpper() == "HDH"))
      {
        dRoundToHalfResult = FormatNumber(FormatNumber(dToMeterResult, 2), 1);
      }
      else
      {
        dRoundToHalfResult = FormatNumber(dToMeterResult, 0);
      }

      // A result that rounds to zero is raised to the smallest kept step for its field group.
      // Example: 0.1 ft gives 0.03048, which rounds to 0.0 for the six fields and is replaced by
      // 0.3; 1 ft gives 0 for other fields and is replaced by 1.
      if (dRoundToHalfResult == 0)
      {
        if ((sFieldName.ToUpper() == "OHC") || (sFieldName.ToUpper() == "MVC") || (sFieldName.ToUpper() == "SHC") || (sFieldName.ToUpper() == "HSB") || (sFieldName.ToUpper() == "DEP") || (sFieldName.ToUpper() == "HDH"))
        {
          dRoundToHalfResult = 0.3;
        }
        else
        {
          dRoundToHalfResult = 1;
        }
      }

      return dRoundToHalfResult;
    }

    /// <summary>
    /// Accepts only whole fathoms or quarter, half and three-quarter fractions, and converts them
    /// as plain fathoms; any other fraction returns -999999. Example: 3.75 gives 3.75 × 1.8288 ≈
    /// 6.858, which DNCRounder turns into 6.8, while 3.3 is rejected.
    /// </summary>
    public static double DepthConvert_FathomsFractions(double dInValue)
    {
      double dResult = -999999;
      double dWholeNum = Math.Truncate(dInValue);
      double dDecimal = dInValue - dWholeNum;

      if ((dDecimal == .25) || (dDecimal == .75) || (dDecimal == .5) || (dDecimal == 0))
      {
        dResult = DepthConvert_Fathoms(dInValue);
      }
      else
      {
        dResult = -999999;
      }

      return dResult;
    }

    /// <summary>
    /// Multiplies fathoms by 1.8288 and rounds with DNCRounder. Three exact products are cut to
    /// their whole part instead. Example: 20 fathoms gives 36.576, which DNCRounder cuts to 36
    /// because its first decimal is below 8.
    /// </summary>
    public static double DepthConvert_Fathoms(double dInValue)
    {
      double dResult = -999999;
      double dTemp;

      dTemp = dInValue * 1.8288;

      if (dTemp == 4114.8)
      {
        dResult = 4114;
      }
      else if (dTemp == 5257.8)
      {
        dResult = 5257;
      }
      else if (dTemp == 6400.8)
      {
        dResult = 6400;
      }
      else
      {
        dResult = DNCRounder(dTemp);
      }
      return dResult;
    }

    /// <summary>
    /// Splits the input into whole fathoms and one feet digit, taken from the input formatted to
    /// one decimal. It then scales the fathoms by 1.875 and the digit by 0.3125 and adds them.
    /// Below 17 fathoms the sum gets half-step rounding; from 17 up it is rounded to one decimal.
    /// Example: 5.3 gives 9.375 + 0.9375 = 10.3125, rounded to 10.3, and its tenth digit 3 makes
    /// the result 10.5.
    /// </summary>
    public static double DepthConvert_FathomsFeetTABLE3(double dInValue)
    {
      double dFathoms = Math.Truncate(dInValue);
      string sPart = dInValue.ToString("F1", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
      int tenthPartPos = sPart.IndexOf('.');
      int i;
      double iAfterDecimal = int.TryParse(tenthPartPos != -1 ? sPart.Substring(tenthPartPos + 1, 1) : "", out i) ? (double)i : 0.0;

      double OrigFathoms = dFathoms;
      double dRoundToHalfResult = -999999;

      dFathoms *= 1.875; //Need just two digit xx.xx here for feet.
      iAfterDecimal *= 0.3125;

      if (OrigFathoms < 17)
      {
        dRoundToHalfResult = dFathoms + iAfterDecimal;

        // After the first pass the value has one decimal, so the two- and three-decimal passes
        // keep it as it is.
        for (int i2 = 1; i2 <= 3; i2++)
        {
          dRoundToHalfResult = FormatNumber(dRoundToHalfResult, i2);
        }

        // The tenth digit picks the step. A digit of 8 or 9 adds 0.5 and rounds to one decimal, 3
        // to 7 gives the whole part plus 0.5, and 0 to 2 keeps the whole part. Example: 10.3
        // becomes 10.5 and 10.2 becomes 10.
        sPart = dRoundToHalfResult.ToString("F2", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
        tenthPartPos = sPart.IndexOf('.');

        int iTenthPart;
        if (int.TryParse((tenthPartPos != -1 ? sPart.Substring(tenthPartPos + 1, 1) : ""), out iTenthPart))
        {
          if (iTenthPart >= 8)
            dRoundToHalfResult = FormatNumber(dRoundToHalfResult + 0.5, 1);

          if ((iTenthPart <= 7) && (iTenthPart >= 3))
            dRoundToHalfResult = Math.Truncate(dRoundToHalfResult) + 0.5;

          if (iTenthPart <= 2)
            dRoundToHalfResult = Math.Truncate(dRoundToHalfResult);
        }
        else
        {
          dRoundToHalfResult = Math.Truncate(dRoundToHalfResult);
        }
      }
      else
      {
        dRoundToHalfResult = FormatNumber(dFathoms + iAfterDecimal, 1);
      }

      return dRoundToHalfResult;
    }

    /// <summary>
    /// Chooses between the two plain converters by the first three decimals of the input. Any
    /// non-zero digit there means fathoms and feet; otherwise the value is plain fathoms. Example:
    /// 12.0 and 12.0004 go to DepthConvert_Fathoms, and 12.3 goes to DepthConvert_FathomsFeet.
    /// </summary>
    public static double DepthConvert_FathomsFeetOrFathomsOnly(double dInValue)
    {
      string sPart = dInValue.ToString("0.0000", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
      int tenthPartPos = sPart.IndexOf('.');
      string sFeet = tenthPartPos != -1 ? sPart.Substring(tenthPartPos + 1, 3) : "";

      int i;
      if (int.TryParse(sFeet, out i) && i != 0)
        return DepthConvert_FathomsFeet(dInValue);
      else
        return DepthConvert_Fathoms(dInValue);
    }

    /// <summary>
    /// Reads the first decimal digit as feet when it is 0 to 5 and returns -999999 for 6 to 9. A
    /// second digit of 9 adds one foot, so 12.29 counts as 3 feet. Fathoms × 6 + feet is turned
    /// into metres and passed to DNCRounder. Example: 12.3 gives 0.3048 × 75 = 22.86, which rounds
    /// to 22.8.
    /// </summary>
    public static double DepthConvert_FathomsFeet(double dInValue)
    {
      double dResult = -999999;
      double dFathoms = Math.Truncate(dInValue);
      string sPart = dInValue.ToString("G", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
      int dotPos = sPart.IndexOf('.');
      string sNum = sPart.Substring(dotPos + 1, sPart.Length - dotPos - 1);
      int iNum = 0;
      int.TryParse(sNum, out iNum);
      int iValue = 9;

      if (int.TryParse(sNum.Substring(0, 1), out iValue) && iValue <= 5)
      {
        int.TryParse(sNum.Substring(0, 1), out iNum);

        if (sNum.Length > 1)
        {
          int iSecondaryValue = -1;
          int.TryParse(sNum.Substring(1, 1), out iSecondaryValue);
          if (iSecondaryValue == 9) iNum++;
        }

        dResult = DNCRounder(0.3048 * (dFathoms * 6 + iNum));
      }
      return dResult;
    }

    /// <summary>
    /// Below 17 fathoms the input goes through the fathoms-and-feet table; from 17 up it is scaled
    /// by 1.875 and passed to DNCRounder. Example: 20 gives 37.5, which DNCRounder cuts to 37
    /// because its first decimal is below 8.
    /// </summary>
    public static double DepthConvert_FathomsTABLE3(double dInValue)
    {
      double dResult = -999999;

      if (dInValue < 17)
      {
        dResult = DepthConvert_FathomsFeetTABLE3(dInValue);
      }
      else
      {
        dResult = DNCRounder(dInValue * 1.875);
      }
      return dResult;
    }

    /// <summary>
    /// Scales feet by 0.3125. Below 99 the result gets the same half-step rounding as
    /// DepthConvert_FathomsFeetTABLE3; from 99 up it is rounded to one decimal. Example: 7 gives
    /// 2.1875, rounded to 2.2 and then cut to 2; 11 gives 3.4375, rounded to 3.4 and moved to 3.5;
    /// 101 gives 31.5625, rounded to 31.6.
    /// </summary>
    public static double DepthConvert_FeetTABLE3(double dInValue)
    {
      double dResult = dInValue * 0.3125;

      if (dInValue < 99)
      {
        for (int i = 1; i <= 3; i++)
        {
          dResult = FormatNumber(dResult, i);
        }

        string sPart = dResult.ToString("G", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
        int tenthPartPos = sPart.ToString().IndexOf('.');
        int iTenthPart;

        // TryParse fails only when the rounded value has no decimal point because it is already
        // whole, and truncating it then leaves it unchanged.
        if (int.TryParse((tenthPartPos != -1 ? sPart.ToString().Substring(tenthPartPos + 1, 1) : ""), out iTenthPart))
        {
          if (iTenthPart >= 8)
            dResult = FormatNumber((dResult + 0.5), 1);

          if ((iTenthPart <= 7) && (iTenthPart >= 3))
            dResult = Math.Truncate(dResult) + 0.5;

          if (iTenthPart <= 2)
            dResult = Math.Truncate(dResult);
        }
        else
        {
          dResult = Math.Truncate(dResult);
        }
      }
      else
      {
        dResult = FormatNumber(dResult, 1);
      }

      return dResult;
    }

    /// <summary>
    /// Rounds feet to a whole number (a fraction below 0.8 is dropped, 0.8 or more adds one),
    /// converts that to metres and rounds with DNCRounder. Only the first decimal counts, raised by
    /// one when the second decimal is 9. Example: 12.85 becomes 13, then 3.9624, then 3.9; 12.5
    /// becomes 12, then 3.6576, then 3.6.
    /// </summary>
    public static double DepthConvert_Feet(double dInValue)
    {
      double dResult;
      double dWholeNum = Math.Truncate(dInValue);
      string sPart = dInValue.ToString("G", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
      int tenthPartPos = sPart.IndexOf('.');
      string sTenth = tenthPartPos != -1 ? sPart.Substring(tenthPartPos + 1, sPart.Length - tenthPartPos - 1) : "";
      int iTenth = 0;
      int.TryParse(sTenth, out iTenth);
      double dHundreths;
      double dWhichHasGreaterEffect;

      if (sTenth.Length > 1)
      {
        int iHundreths = 0;
        int.TryParse(sTenth.Substring(1, 1), out iHundreths);
        int.TryParse(sTenth.Substring(0, 1), out iTenth);

        if (iHundreths == 9) iTenth++;
      }

      dHundreths = 0;
      // ToString("##") writes nothing for 0, so a value without decimals yields a fraction of 0
      // here.
      double.TryParse("0." + iTenth.ToString("##"), NumberStyles.Float, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out dHundreths);

      if (Math.Abs(dHundreths) < Math.Abs(.8))
      {
        iTenth = 0;
      }
      else
      {
        dWholeNum++;
        iTenth = 0;
      }

      dWhichHasGreaterEffect = 0;
      // The whole number is rebuilt as text ending in ".". For a whole part of 0, "##" writes
      // nothing and "." does not parse, so the fallback of 0.32808399 ft is used, which comes out
      // as 0.1 after the metre factor and DNCRounder. Example: 0.3 ft gives 0.1.
      sPart = dWholeNum.ToString("##") + "." + iTenth.ToString("##");

      if (!double.TryParse(sPart, NumberStyles.Float, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out dWhichHasGreaterEffect) || dWhichHasGreaterEffect == 0)
      {
        dWhichHasGreaterEffect = 0.32808399;
      }

      dWhichHasGreaterEffect *= 0.3048;
      dResult = DNCRounder(dWhichHasGreaterEffect);

      return dResult;
    }

    /// <summary>
    /// Rounds by reading the decimal digits of the general en-US text. Above 30 it keeps the whole
    /// part and adds one when the first decimal is 8 or 9; up to 30 it keeps one decimal and adds
    /// 0.1 when the second decimal is 8 or 9. A value with no decimal point comes back unchanged.
    /// Examples: 45.87 gives 46, 45.79 gives 45, 18.288 gives 18.3 and 12.346 gives 12.3.
    /// </summary>
    public static double DNCRounder(double dConvert)
    {
      double dWholeNum2 = Math.Truncate(dConvert);
      string sPart = dConvert.ToString("G", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
      int tenthPartPos = sPart.IndexOf('.');
      string sTenth = tenthPartPos != -1 ? sPart.Substring(tenthPartPos + 1, sPart.Length - tenthPartPos - 1) : "";

      double dResult = -999999;

      if (sTenth.Length == 0)
      {
        dResult = dConvert;
      }
      else if (dConvert > 30)
      {
        if (int.Parse(sTenth.Substring(0, 1)) >= 8)
        {
          dResult = dWholeNum2 + 1;
        }
        else
        {
          dResult = dWholeNum2;
        }
      }
      else if (sTenth.Length > 1)
      {
        if (int.Parse(sTenth.Substring(1, 1)) >= 8)
        {
          dResult = dWholeNum2 + (double.Parse(sTenth.Substring(0, 1)) / 10) + 0.1;
        }
        else
        {
          dResult = dWholeNum2 + (double.Parse(sTenth.Substring(0, 1)) / 10);
        }
      }
      else
      {
        dResult = dWholeNum2;
      }

      return dResult;
    }

    private void UnitsConversionForm_Load(object sender, EventArgs e)
    {
      toolStripStatusLabel1.Text = "Edit Wksp: " + m_ipEditWorkspace.PathName;

      // The list is filled before the mode is chosen, so the DQY branch below can uncheck existing
      // items.
      PopulateListviewWithDQYSourceIds(m_listDQYAreas); //listview of DQYAreas (source id's) found in edit workspace

      // A selection present at Init wins. The dialog starts in selected-set mode and calls that
      // option's click handler directly to set the label and buttons.
      if (m_lSelectFeatures > 0)
      {
        optSelectedSet.Enabled = true;
        optSelectedSet.Checked = true;
        optSelectedSet_Click(null, null);
      }
      else
      {
        // With no DQY areas and no selection, neither mode is checked and the source-id list stays
        // disabled.
        if (m_listDQYAreas.Count == 0) //if no DQY areas were found, then...
        {
          lvDQYSourceIDs.Enabled = false;
        }
        else //if any DQY Areas were found, then...
        {
          // Checking optDQY raises optDQY_CheckedChanged, which clears the map selection, disables
          // the selected-set option and unchecks every source id.
          optDQY.Checked = true;
          lvDQYSourceIDs.Enabled = true;
          lblSelectionType.Text = Properties.Resources.SelectWithDqyarea;
          optDQY_Click(null, null);

          // Next stays disabled until a source id is checked, as handled in
          // lvDQYSourceIDs_ItemChecked.
          btnNext.Enabled = false;
          if (lvDQYSourceIDs.Items.Count > 0)
          {
            lvDQYSourceIDs.Items[0].Selected = false;
          }
        }
      }
    }

    /// <summary>
    /// Selected-set mode works from the selection already on the map, so the source-id list is
    /// disabled and Next is available at once.
    /// </summary>
    private void optSelectedSet_Click(object sender, EventArgs e)
    {
      lblSelectionType.Text = Properties.Resources.SelectedFeatures;
      lvDQYSourceIDs.Enabled = false;
      btnNext.Enabled = true;
    }

    private void optDQY_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Fires on both checking and unchecking; only the checked transition does any work.
    /// </summary>
    private void optDQY_CheckedChanged(object sender, EventArgs e)
    {
      if (!optDQY.Checked)
        return;

      // The map selection is cleared first, so only DQY features checked afterwards drive the
      // selection by containment.
      m_ipMap.ClearSelection();
      m_ipDoc.ActivatedView.Refresh();

      lblSelectionType.Text = "Select with Dqyarea";

      lvDQYSourceIDs.Enabled = true;
      // Once DQY mode is active, selected-set mode cannot be chosen again.
      optSelectedSet.Enabled = false;

      if (m_listDQYAreas.Count > 0)
      {
        // Unchecking a checked item raises lvDQYSourceIDs_ItemChecked, which subtracts that source
        // id from the DQY selection and disables Next once nothing is checked.
        for (int i = 0; i < lvDQYSourceIDs.Items.Count; i++)
        {
          lvDQYSourceIDs.Items[i].Checked = false;
        }
      }
      else
      {
        btnNext.Enabled = false;
      }
    }

    /// <summary>
    /// Apply stays possible only while depth or elevation has a non-default unit, and every depth
    /// click resets the survey choice.
    /// </summary>
    private void optDepthDefault_Click(object sender, EventArgs e)
    {
      if ((optDepthDefault.Checked) && (optElevDefault.Checked))
      {
        btnApply.Enabled = false;
      }

      UpdateSurveyOptions();
    }

    private void optElevDefault_Click(object sender, EventArgs e)
    {
      if ((optDepthDefault.Checked) && (optElevDefault.Checked))
      {
        btnApply.Enabled = false;
      }
    }

    /// <summary>
    /// Shared by all four non-default depth options.
    /// </summary>
    private void optDepthNotDefault_Click(object sender, EventArgs e)
    {
      UpdateSurveyOptions();
      btnApply.Enabled = true;
    }

    private void optElevFeet_Click(object sender, EventArgs e)
    {
      btnApply.Enabled = true;
    }

    /// <summary>
    /// Clears every row selection at once, so only the check boxes carry meaning in the source-id
    /// list.
    /// </summary>
    private void lvDQYSourceIDs_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
    {
      if (e.IsSelected)
      {
        e.Item.Selected = false;
      }
    }

    /// <summary>
    /// Mirrors each check change into the map: checking adds the DQYAREA features with that
    /// source_id to the layer selection, and unchecking subtracts them.
    /// </summary>
    private void lvDQYSourceIDs_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
      if (m_bSuspend)
        return;

      if (e.Item.Checked)
      {
        SelectDQYBySourceId(e.Item.Text, esriSelectionResultEnum.esriSelectionResultAdd);
      }
      else //being unchecked
      {
        SelectDQYBySourceId(e.Item.Text, esriSelectionResultEnum.esriSelectionResultSubtract);
      }

      // allUnchecked counts the checked items; Next is enabled while any item is checked.
      int allUnchecked = 0;

      for (int i = 0; i < lvDQYSourceIDs.Items.Count; i++)
      {
        if (lvDQYSourceIDs.Items[i].Checked)
          allUnchecked++;
      }

      if (allUnchecked > 0)
        btnNext.Enabled = true;
      else
        btnNext.Enabled = false;

      e.Item.Selected = false;
    }

    private void btnApply_Click(object sender, EventArgs e)
    {
      // A new timestamped log is opened for each Apply, before the edit operation starts.
      DefineOutputLogFile();

      IMouseCursor ipMouseCursor = new MouseCursorClass();
      try
      {
        ipMouseCursor.SetCursor(2);

        // All field changes fall into one edit operation, so they undo as one step. On any
        // exception the operation is aborted, the log is closed and the exception is passed on,
        // while the finally block still restores the cursor.
        m_ipEditor.StartOperation();
        try
        {
          LoopThruFeaturesAndCalc();
        }
        catch
        {
          m_ipEditor.AbortOperation();
          if (m_streamWriter != null)
          {
            m_streamWriter.Close();
          }
          throw;
        }
        m_ipEditor.StopOperation("Conversion of Units");

        toolStripStatusLabel1.Text = "Done conversion";
      }
      finally
      {
        ipMouseCursor.SetCursor(0);
      }

      // Both answers close the log writer. Closing before Notepad starts flushes the buffered
      // lines to the file that Notepad then opens.
      if (MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.ViewLogFile, ESRI.Production.Nautical.Properties.Resources.UnitsConversion,
                             MessageBoxButtons.YesNo) == DialogResult.Yes)
      {
        if (m_streamWriter != null && !string.IsNullOrEmpty(m_sLogFileName))
        {
          m_streamWriter.Close();
          Process.Start("notepad.exe", m_sLogFileName);
        }
      }
      else if (m_streamWriter != null)
      {
        m_streamWriter.Close();
      }

      // The form closes after one Apply.
      this.Close();
    }

    private void btnNext_Click(object sender, EventArgs e)
    {
      // In DQY mode this is the union of the selected DQY polygons; in selected-set mode
      // SelectionOfLayers ignores it. Any failure while building it gives null.
      IGeometry ipSelectGeom = GetUnionOfSelectedDQYFeatures() as IGeometry;

      // In DQY mode this adds the features contained in the union to the selection, and in both
      // modes it records each class's selected count in FeaturesSelected.
      SelectionOfLayers(ipSelectGeom);
      m_ipDoc.ActivatedView.Refresh();

      int nFeaturesSelected = 0;
      for (int i = 0; i < m_listFilteredFCcls.Count; i++)
      {
        ClsFC pClsFCobj = (ClsFC)m_listFilteredFCcls[i];
        nFeaturesSelected += pClsFCobj.FeaturesSelected;
        // Every class starts unchecked on the second panel, matching the freshly built tree.
        pClsFCobj.CheckedOn = false;
      }

      // With nothing selected, the dialog stays on the first panel.
      if (nFeaturesSelected == 0)
      {
        MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.NoFeaturesSelect);
        return;
      }

      // All unit options stay disabled until a class is checked; UpdateOptionButtons2 then enables
      // them from the fields of the checked classes.
      optElevDefault.Enabled = false;
      optElevFeet.Enabled = false;
      optDepthDefault.Enabled = false;
      optDepthFathoms.Enabled = false;
      optDepthFeet.Enabled = false;
      optDepthFathomsAndFeet.Enabled = false;
      optDepthFathomsAndFractions.Enabled = false;
      optSurveyDefault.Enabled = false;
      optSurvey1972.Enabled = false;

      trvFLayers.Nodes.Clear();
      // Enables the depth and elevation group boxes when any loaded class has such fields, then
      // lists only the classes with selected features.
      UpdateOptionButtons();
      UpdateTreeViewWithFLayers();

      groupBox1.Visible = false;
      grpConvert.Visible = true;
    }

    private void btnBack_Click(object sender, EventArgs e)
    {
      groupBox1.Visible = true;
      grpConvert.Visible = false;

      // In DQY mode the map selection is rebuilt from the list, because Next added the contained
      // features of other layers to it.
      if (optDQY.Checked) //select back dqy source ids again
      {
        m_ipMap.ClearSelection();
        m_ipDoc.ActiveView.Refresh();

        for (int i = lvDQYSourceIDs.Items.Count - 1; i >= 0; i--) //reverse order loop for Proper Cumulative order re-selection
        {
          if (lvDQYSourceIDs.Items[i].Checked)
          {
            SelectDQYBySourceId(lvDQYSourceIDs.Items[i].Text, esriSelectionResultEnum.esriSelectionResultAdd);
          }
          else //being unchecked
          {
            SelectDQYBySourceId(lvDQYSourceIDs.Items[i].Text, esriSelectionResultEnum.esriSelectionResultSubtract);
          }
        }
      }

      // Leaving the second panel also unchecks every class and disables Apply.
      btnClearAll_Click(null, null);
    }

    /// <summary>
    /// Unchecking nodes can raise trvFLayers_AfterCheck, and CheckedOn is then also set to false
    /// directly for every class, including those without a node.
    /// </summary>
    private void btnClearAll_Click(object sender, EventArgs e)
    {
      for (int i = 0; i < trvFLayers.Nodes.Count; i++)
      {
        trvFLayers.Nodes[i].Checked = false;
      }

      for (int i = 0; i < m_listFilteredFCcls.Count; i++)
      {
        ClsFC pClsFC = (ClsFC)m_listFilteredFCcls[i];
        pClsFC.CheckedOn = false;
      }

      // With no class checked, UpdateOptionButtons2 resets depth and elevation to default and
      // disables their options.
      UpdateOptionButtons2();
      btnApply.Enabled = false;
    }

    /// <summary>
    /// Finds the class for the node by its name, stores the check state, recomputes which unit
    /// options are available, and then sets Apply through UpdateApplyCmd.
    /// </summary>
    private void trvFLayers_AfterCheck(object sender, TreeViewEventArgs e)
    {
      for (int i = 0; i < m_listFilteredFCcls.Count; i++)
      {
        ClsFC pClsFC = (ClsFC)m_listFilteredFCcls[i];
        if (e.Node.Text == pClsFC.Name)
        {
          pClsFC.CheckedOn = e.Node.Checked;
        }
      }
      UpdateOptionButtons2();
      UpdateApplyCmd();
    }

    /// <summary>
    /// Checking each node raises trvFLayers_AfterCheck, and CheckedOn is set here as well.
    /// Afterwards Apply is set from the unit options, so it is enabled only when depth or elevation
    /// has a non-default choice.
    /// </summary>
    private void btnSelAll_Click(object sender, EventArgs e)
    {
      for (int i = 0; i < trvFLayers.Nodes.Count; i++)
      {
        trvFLayers.Nodes[i].Checked = true;

        for (int j = 0; j < m_listFilteredFCcls.Count; j++)
        {
          if (m_listFilteredFCcls[j].Name == trvFLayers.Nodes[i].Text)
          {
            m_listFilteredFCcls[j].CheckedOn = true;
          }
        }
      }
      UpdateOptionButtons2();

      if ((optDepthDefault.Checked) && (optElevDefault.Checked))
      {
        btnApply.Enabled = false;
      }
      else
      {
        btnApply.Enabled = true;
      }
    }

    private void OnNewDocument()  //event
    {
      this.Close();
    }

    private void OnCloseDocument() //event
    {
      this.Close();
    }

    public void OnStopEditing(bool save)//event
    {
      this.Close();
    }

    public void ActiveViewSelectionChanged()   //event
    {
    }

    /// <summary>
    /// Shows the depth and elevation field lists of the selected class in lblItems, joined with " ,
    /// ", or "None" for an empty list. Example: depth ZV2 with elevations HSB and DEP gives
    /// "Depths: ZV2  Elevations: HSB , DEP".
    /// </summary>
    private void trvFLayers_AfterSelect(object sender, TreeViewEventArgs e)
    {
      for (int i = 0; i < m_listFilteredFCcls.Count; i++)
      {
        ClsFC pClsFC = (ClsFC)m_listFilteredFCcls[i];
        if (m_listFilteredFCcls[i].Name == e.Node.Text)
        {
          //Show the field names in the status strip
          string sDepthFields = "Depths: None";

          for (int j = 0; j < pClsFC.colOfDepthFields.Length; j++)
          {
            if (j == 0)
              sDepthFields = "Depths: " + pClsFC.colOfDepthFields[j];
            else
              sDepthFields = sDepthFields + " , " + pClsFC.colOfDepthFields[j];
          }

          string sElevFields = "Elevations: None";

          for (int j = 0; j < pClsFC.colOfElevFields.Length; j++)
          {
            if (j == 0)
              sElevFields = "Elevations: " + pClsFC.colOfElevFields[j];
            else
              sElevFields = sElevFields + " , " + pClsFC.colOfElevFields[j];
          }

          lblItems.Text = sDepthFields + "  " + sElevFields;
        }
      }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Returns one ClsFC for each DBS_FC_VVT row whose ELEVATION or DEPTH cell holds a
    /// comma-separated list of field names, with the FEATURECLASS cell as its name. Example: a row
    /// with DEPTH "ZV2" and a null ELEVATION yields the depth fields {ZV2} and no elevation fields.
    /// </summary>
    public static IList<ClsFC> ReadDBS_FC_VVT(IFeatureWorkspace ipFws)
    {
      IList<ClsFC> listOfFCObjs = new List<ClsFC>();
      string sVVTTableName = "DBS_FC_VVT";
      string sElevFieldName = "ELEVATION";
      string sDepthFieldName = "DEPTH";
      string sFCFieldName = "FEATURECLASS";
      ITable ipVVTTable = null;

      IEnumDataset ipEnumDataset = (ipFws as IWorkspace).get_Datasets(esriDatasetType.esriDTTable);
      ipEnumDataset.Reset();
      IDataset ipDataset = ipEnumDataset.Next();
      IPLTSUtils ipPLTSUtils = new PLTSUtilsClass();
      ITable ipTable = null;

      // The table is found by its name through PLTSUtils, compared in upper case, so the stored
      // name may have any case; the first match ends the search.
      while (ipDataset != null)
      {
        ipTable = ipDataset as ITable;
        if (ipPLTSUtils.Table_GetName(ipTable).ToUpper() == sVVTTableName)
        {
          ipVVTTable = ipTable;
          break;
        }
        ipDataset = ipEnumDataset.Next();
      }

      IQueryFilter ipQueryFilter = new QueryFilterClass();
      // The query filters out rows where both lists are null.
      ipQueryFilter.WhereClause = "NOT(" + sElevFieldName + " IS NULL) or NOT(" + sDepthFieldName + " IS NULL)";
      ICursor ipCursor = ipVVTTable.Search(ipQueryFilter, false);
      IRow ipRow = ipCursor != null ? ipCursor.NextRow() : null;
      string sFCName = "";
      string sElevFields = "";
      string sDepthFields = "";

      while (ipRow != null)
      {
        sFCName = "";
        sElevFields = "";
        sDepthFields = "";
        string[] elevFields = new string[0];
        string[] depthFields = new string[0];

        int iFCIndex = ipVVTTable.FindField(sFCFieldName);
        // A null cell comes back as DBNull, whose ToString is empty, so it leaves the matching
        // list empty.
        if (iFCIndex != -1 && ipRow.get_Value(iFCIndex) != null)
        {
          sFCName = ipRow.get_Value(iFCIndex).ToString();
        }

        int iElevIndex = ipVVTTable.FindField(sElevFieldName);
        if (iElevIndex != -1 && ipRow.get_Value(iElevIndex) != null)
        {
          sElevFields = ipRow.get_Value(iElevIndex).ToString();
        }

        int iDepthIndex = ipVVTTable.FindField(sDepthFieldName);
        if (iDepthIndex != -1 && ipRow.get_Value(iDepthIndex) != null)
        {
          sDepthFields = ipRow.get_Value(iDepthIndex).ToString();
        }

        if (!string.IsNullOrEmpty(sElevFields))
        {
          elevFields = sElevFields.Split(new char[] { ',' });
        }

        if (!string.IsNullOrEmpty(sDepthFields))
        {
          depthFields = sDepthFields.Split(new char[] { ',' });
        }

        // Rows with only empty text in both cells are skipped as well.
        if (!string.IsNullOrEmpty(sElevFields) || !string.IsNullOrEmpty(sDepthFields))
        {
          ClsFC pClsFC = new ClsFC();
          pClsFC.Name = sFCName;
          pClsFC.colOfElevFields = elevFields;
          pClsFC.colOfDepthFields = depthFields;
          listOfFCObjs.Add(pClsFC);
        }

        ipRow = ipCursor.NextRow();
      }

      return listOfFCObjs;
    }

    /// <summary>
    /// Keeps the order of m_listOfFCObjs and the same ClsFC instances. The Dataset attached is the
    /// map layer itself, so later selection reads go through that layer.
    /// </summary>
    private IList<ClsFC> FilterFCclses()
    {
      IList<ClsFC> listFiltered = new List<ClsFC>();
      IDataset ipDataset;
      ClsFC pClsFC;

      for (int i = 0; i < m_listOfFCObjs.Count; i++)
      {
        pClsFC = m_listOfFCObjs[i];
        ipDataset = IsDatasetLoaded(pClsFC);
        if (ipDataset != null)
        {
          pClsFC.Dataset = ipDataset;
          listFiltered.Add(pClsFC);
        }
      }
      return listFiltered;
    }

    /// <summary>
    /// Walks every layer of the given UID type, including those inside group layers, and returns
    /// the first feature layer whose table name matches the class name, ignoring case and
    /// surrounding spaces, and whose workspace path equals the edit workspace path, ignoring case.
    /// Returns null when nothing matches.
    /// </summary>
    private IDataset IsDatasetLoaded(ClsFC pClsFC)
    {
      UID ipUID = new UIDClass();
      ipUID.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";
      IEnumLayer ipEnumLayer = m_ipMap.get_Layers(ipUID, true);
      ipEnumLayer.Reset();

      IDataset ipDataset;
      IPLTSUtils ipPLTSUtils = new PLTSUtilsClass();
      ITable ipTable = null;
      ILayer ipLayer = ipEnumLayer.Next();

      while (ipLayer != null)
      {
        if (ipLayer is IFeatureLayer)
        {
          ipDataset = ipLayer as IDataset;
          ipTable = ipDataset as ITable;
          if (pClsFC.Name.Trim().ToUpper() == ipPLTSUtils.Table_GetName(ipTable).Trim().ToUpper() &&
              ipDataset.Workspace.PathName.ToUpper() == m_ipEditWorkspace.PathName.ToUpper())
          {
            return ipDataset;
          }
        }
        ipLayer = ipEnumLayer.Next();
      }
      return null;
    }

    /// <summary>
    /// Collects layers whose table is DQYAREA and whose workspace path matches the edit workspace.
    /// Several such layers may be found, and each one takes part in source-id selection.
    /// </summary>
    private IList<IFeatureLayer> GetDQYAreas()
    {
      IList<IFeatureLayer> listDQYAreas = new List<IFeatureLayer>();
      IFeatureLayer ipFeatureLayer;
      IDataset ipDataset;
      UID ipUID = new UIDClass();
      ipUID.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";
      IEnumLayer ipEnumLayer = m_ipMap.get_Layers(ipUID, true);
      ipEnumLayer.Reset();
      IPLTSUtils ipPLTSUtils = new PLTSUtilsClass();

      ipFeatureLayer = ipEnumLayer.Next() as IFeatureLayer;
      while (ipFeatureLayer != null)
      {
        ipDataset = ipFeatureLayer as IDataset;
        ITable ipTable = ipDataset as ITable;
        if (ipPLTSUtils.Table_GetName(ipTable).Trim().ToUpper() == "DQYAREA" &&
            ipDataset.Workspace.PathName.ToUpper() == m_ipEditWorkspace.PathName.ToUpper())
        {
          listDQYAreas.Add(ipFeatureLayer);
        }
        ipFeatureLayer = ipEnumLayer.Next() as IFeatureLayer;
      }
      return listDQYAreas;
    }

    /// <summary>
    /// Sums the selection counts of the filtered classes, read through their layers; the result is
    /// 0 when nothing is selected.
    /// </summary>
    private long IsThereASelectedSet()
    {
      long lSelectedCount = 0;
      ITableSelection ipTableSelection;

      for (int i = 0; i < m_listFilteredFCcls.Count; i++)
      {
        ipTableSelection = m_listFilteredFCcls[i].Dataset as ITableSelection;
        lSelectedCount += ipTableSelection.SelectionSet.Count;
      }
      return lSelectedCount;
    }

    /// <summary>
    /// Lists each distinct source_id found in any DQY layer once, using dictionary keys to drop
    /// duplicates. Layers without a source_id field add nothing, and items are added unchecked.
    /// </summary>
    private void PopulateListviewWithDQYSourceIds(IList<IFeatureLayer> ipCollDQYs)
    {
      if (ipCollDQYs == null || ipCollDQYs.Count <= 0)
        return;

      IFeatureCursor ipFeatureCursor;
      IDictionary<int, string> sourceIds = new Dictionary<int, string>();

      for (int i = 0; i < ipCollDQYs.Count; i++)
      {
        IFeatureClass ipFeatureClass = ipCollDQYs[i].FeatureClass;
        int iSourceIdIndex = ipFeatureClass.Fields.FindField("source_id");
        ipFeatureCursor = ipFeatureClass.Search(null, false);

        if (iSourceIdIndex != -1)
        {
          IFeature ipFeature = ipFeatureCursor != null ? ipFeatureCursor.NextFeature() : null;
          while (ipFeature != null)
          {
            int iSourceId = Convert.ToInt32(ipFeature.get_Value(iSourceIdIndex));
            sourceIds[iSourceId] = "source_id";
            ipFeature = ipFeatureCursor.NextFeature();
          }
        }
      }

      lvDQYSourceIDs.Items.Clear();
      m_bSuspend = true;
      foreach (int iSourceId in sourceIds.Keys)
      {
        lvDQYSourceIDs.Items.Add(iSourceId.ToString());
      }
      m_bSuspend = false;
    }

    /// <summary>
    /// Every depth change resets the survey choice to default. Both survey options are enabled only
    /// for Fathoms, Feet, and Fathoms and Feet, the three depth choices whose conversion reads the
    /// Survey bit.
    /// </summary>
    private void UpdateSurveyOptions()
    {
      optSurveyDefault.Checked = true;
      optSurveyDefault.Enabled = optDepthFathomsAndFeet.Checked || optDepthFeet.Checked || optDepthFathoms.Checked;
      optSurvey1972.Enabled = optDepthFathomsAndFeet.Checked || optDepthFeet.Checked || optDepthFathoms.Checked;
    }

    /// <summary>
    /// Adds or subtracts the features with that Source_id in every DQY layer; text that is not an
    /// integer does nothing. The geo-selection phase is refreshed before and after each change, so
    /// both the old and the new selection are redrawn.
    /// </summary>
    private void SelectDQYBySourceId(string sSourceID, esriSelectionResultEnum eSelResult)
    {
      int iSourceID;
      if (!int.TryParse(sSourceID, out iSourceID))
        return;

      IActiveView ipActiveView = m_ipMap as IActiveView;
      IQueryFilter ipQueryFilter = new QueryFilterClass();
      ipQueryFilter.WhereClause = "Source_id = " + iSourceID.ToString(CultureInfo.InvariantCulture);

      IList<IFeatureLayer> listDQYAreas = GetDQYAreas();
      for (int i = 0; i < listDQYAreas.Count; i++)
      {
        IFeatureSelection ipFeatureSelection = listDQYAreas[i] as IFeatureSelection;
        ipActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeoSelection, null, null);
        ipFeatureSelection.SelectFeatures(ipQueryFilter, eSelResult, false);
        ipActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeoSelection, null, null);
      }
    }

    /// <summary>
    /// Creates a new CSV in the temp folder, named from the current day, month, year, hour, minute
    /// and second, and writes the full date and time as its first line. Each call replaces
    /// m_streamWriter.
    /// </summary>
    private void DefineOutputLogFile()
    {
      string sTempPath = Path.GetTempPath();
      m_sLogFileName = "UnitConversionLog" + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".csv";
      m_sLogFileName = Path.Combine(sTempPath, m_sLogFileName);
      m_streamWriter = File.CreateText(m_sLogFileName);
      m_streamWriter.WriteLine(DateTime.Now.ToString("F"));
    }

    /// <summary>
    /// For every checked class it walks the layer's current selection, writes a header line, builds
    /// the unit flags from the option buttons, and calls ConvertFields for each depth field and
    /// then each elevation field of every selected feature. Depth fields are skipped while depth is
    /// on default, and elevation fields likewise. Example: Feet depth with Survey and no elevation
    /// gives 2 | 32 = 34.
    /// </summary>
    private void LoopThruFeaturesAndCalc()
    {
      IDataset ipDataset;
      IFeatureCursor ipFeatureCursor;
      IPLTSUtils ipPLTSUtils = new PLTSUtilsClass();
      ClsFC pClsFC;

      for (int i = 0; i < m_listFilteredFCcls.Count; i++)
      {
        pClsFC = m_listFilteredFCcls[i];
        string sSurveyOption;
        if (optSurvey1972.Checked)
          sSurveyOption = "Using Post 1972 US Survey";
        else
          sSurveyOption = "NOT Using Post 1972 US Survey";

        if (!pClsFC.CheckedOn)
          continue;

        ipDataset = pClsFC.Dataset;
        ICursor ipCursor;
        (ipDataset as ITableSelection).SelectionSet.Search(null, false, out ipCursor);
        ipFeatureCursor = ipCursor as IFeatureCursor;

        // A missing cursor and a missing first feature both log the class as having no selection
        // and move on.
        if (ipFeatureCursor == null)
        {
          m_streamWriter.WriteLine(ipDataset.Name + ",No features select");
          continue;
        }

        m_streamWriter.WriteLine("Feature Class,GFID,Subtype,Field,Conversion Option (" + sSurveyOption + "),Conversion Type,Original Value,New Converted Value,Comments");

        string[] depthFields = new string[0];
        string[] elevFields = new string[0];

        // The field lists come from the entry whose name matches the table name of the class's
        // layer, ignoring case; with several matches the last one wins.
        for (int j = 0; j < m_listFilteredFCcls.Count; j++)
        {
          ClsFC pClsFCobj = m_listFilteredFCcls[j];
          if (pClsFCobj.Name.ToUpper() == ipPLTSUtils.Table_GetName(ipDataset as ITable).ToUpper())
          {
            depthFields = pClsFCobj.colOfDepthFields;
            elevFields = pClsFCobj.colOfElevFields;
          }
        }

        int iElevUnits = optElevFeet.Checked ? (int)UnitsElevationsType.Feet : (int)UnitsElevationsType.None;
        int iSurveyUnits = optSurvey1972.Checked ? (int)UnitsSurveyType.Survey : (int)UnitsSurveyType.None;
        // The nested conditional picks at most one depth bit.
        int iDepthUnits = optDepthFathoms.Checked ? (int)UnitsDepthType.Fathoms
                        : optDepthFeet.Checked ? (int)UnitsDepthType.Feet
                        : optDepthFathomsAndFeet.Checked ? (int)UnitsDepthType.FathomsFeet
                        : optDepthFathomsAndFractions.Checked ? (int)UnitsDepthType.FathomsFractions
                        : (int)UnitsDepthType.None;
        int iChoosenUnits = iElevUnits | iSurveyUnits | iDepthUnits;

        IFeature ipFeature = ipFeatureCursor.NextFeature();
        if (ipFeature == null)
        {
          m_streamWriter.WriteLine(ipDataset.Name + ",No features select");
          continue;
        }

        while (ipFeature != null)
        {
          if (!optDepthDefault.Checked)
          {
            for (int j = 0; j < depthFields.Length; j++)
            {
              ConvertFields("Depth", depthFields[j], ipFeature, ipDataset.Name, m_streamWriter, iChoosenUnits);
            }
          }

          if (!optElevDefault.Checked)
          {
            for (int j = 0; j < elevFields.Length; j++)
            {
              ConvertFields("Elev", elevFields[j], ipFeature, ipDataset.Name, m_streamWriter, iChoosenUnits);
            }
          }

          ipFeature = ipFeatureCursor.NextFeature();
        }
      }
    }

    /// <summary>
    /// Rounds by formatting to the given number of decimals in en-US and parsing the text back, so
    /// the result rounds the same way as the displayed text; Math.Round is used only if parsing
    /// fails. Example: FormatNumber(6.096, 2) gives 6.1.
    /// </summary>
    private static double FormatNumber(double dNum, int iNumDigitsAfterDecimal)
    {
      double dResult;
      if (!double.TryParse(dNum.ToString("F" + iNumDigitsAfterDecimal.ToString(), System.Globalization.CultureInfo.CreateSpecificCulture("en-US")),
                           NumberStyles.Float, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out dResult))
      {
        dResult = Math.Round(dNum, iNumDigitsAfterDecimal);
      }
      return dResult;
    }

    /// <summary>
    /// Copies every selected polygon feature of the DQY layers in the edit workspace into a
    /// geometry bag and builds one polygon from their union, skipping shapes that are not polygons.
    /// Any exception along the way makes it return null.
    /// </summary>
    private IGeometry GetUnionOfSelectedDQYFeatures()
    {
      IGeometry ipUnionGeom = null;
      IDataset ipDataset;
      IPLTSUtils ipPLTSUtils = new PLTSUtilsClass();
      ITable ipTable = null;
      IFeatureCursor ipFeatureCursor = null;
      IFeature ipFeature;
      IGeometryCollection ipGeomBag = new GeometryBagClass();
      UID ipUID = new UIDClass();

      try
      {
        ipUID.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";
        IEnumLayer ipEnumLayer = m_ipMap.get_Layers(ipUID, true);
        ipEnumLayer.Reset();
        IFeatureLayer ipFeatureLayer = ipEnumLayer.Next() as IFeatureLayer;

        while (ipFeatureLayer != null)
        {
          ipDataset = ipFeatureLayer as IDataset;
          ipTable = ipDataset as ITable;
          if (ipPLTSUtils.Table_GetName(ipTable).ToUpper() == "DQYAREA" &&
              ipDataset.Workspace.PathName.ToUpper() == m_ipEditWorkspace.PathName.ToUpper())
          {
            ICursor ipCursor;
            (ipFeatureLayer as IFeatureSelection).SelectionSet.Search(null, false, out ipCursor);
            ipFeatureCursor = ipCursor as IFeatureCursor;
            ipFeature = ipFeatureCursor.NextFeature();
            while (ipFeature != null)
            {
              if (ipFeature.Shape.GeometryType == esriGeometryType.esriGeometryPolygon)
              {
                object missingBefore = Type.Missing;
                object missingAfter = Type.Missing;
                ipGeomBag.AddGeometry(ipFeature.ShapeCopy, ref missingBefore, ref missingAfter);
              }
              ipFeature = ipFeatureCursor.NextFeature();
            }
          }
          ipFeatureLayer = ipEnumLayer.Next() as IFeatureLayer;
        }

        IEnumGeometry ipEnumGeom = ipGeomBag as IEnumGeometry;
        IPolygon ipPolygon = new PolygonClass();
        (ipPolygon as ITopologicalOperator).ConstructUnion(ipEnumGeom);
        ipUnionGeom = ipPolygon;
      }
      catch
      {
      }
      return ipUnionGeom;
    }

    /// <summary>
    /// Walks the feature layers of the edit workspace whose table matches any class read from
    /// DBS_FC_VVT. In DQY mode it adds each feature the geometry contains to that layer's
    /// selection. In both modes it then stores the layer's selection count in the matching ClsFC,
    /// which btnNext_Click and UpdateTreeViewWithFLayers read. Map events are delayed while
    /// selecting, and the finally block releases them and restores the cursor even when a step
    /// fails.
    /// </summary>
    private void SelectionOfLayers(IGeometry ipGeom)
    {
      IMouseCursor ipMouseCursor = new MouseCursorClass();
      try
      {
        ipMouseCursor.SetCursor(2);
        m_ipMap.DelayEvents(true);
        lblSelectionStatus.Visible = true;

        IPLTSUtils ipPLTSUtils = new PLTSUtilsClass();
        UID ipUID = new UIDClass();
        ipUID.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";
        ITable ipTable = null;
        IFeatureClass ipFeatureClass;
        IDataset ipDataset;

        IEnumLayer ipEnumLayer = m_ipMap.get_Layers(ipUID, true);
        ipEnumLayer.Reset();
        IFeatureLayer ipFeatureLayer = ipEnumLayer.Next() as IFeatureLayer;

        while (ipFeatureLayer != null)
        {
          ipDataset = ipFeatureLayer as IDataset;
          ipTable = ipDataset as ITable;
          if (ipDataset.Workspace == m_ipEditWorkspace)
          {
            for (int i = 0; i < m_listOfFCObjs.Count; i++)
            {
              ClsFC pClsFC = m_listOfFCObjs[i];
              if (pClsFC.Name.ToUpper() == ipPLTSUtils.Table_GetName(ipTable).ToUpper())
              {
                ipFeatureClass = ipFeatureLayer.FeatureClass;

                if (optDQY.Checked)
                {
                  ISpatialFilter ipSpatialFilter = new SpatialFilterClass();
                  ipSpatialFilter.Geometry = ipGeom;
                  ipSpatialFilter.GeometryField = ipFeatureClass.ShapeFieldName;
                  ipSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelContains;

                  IFeatureCursor ipFeatureCursor = ipFeatureClass.Search(ipSpatialFilter, true);
                  lblSelectionStatus.Text = "Selecting...";
                  IFeature ipFeature = ipFeatureCursor.NextFeature();
                  while (ipFeature != null)
                  {
                    m_ipMap.SelectFeature(ipFeatureLayer, ipFeature);
                    ipFeature = ipFeatureCursor.NextFeature();
                  }
                }

                ITableSelection ipTableSelection = ipDataset as ITableSelection;
                // In selected-set mode this count is simply the selection that was already on the
                // layer.
                pClsFC.FeaturesSelected = ipTableSelection.SelectionSet.Count;
              }
            }
          }
          ipFeatureLayer = ipEnumLayer.Next() as IFeatureLayer;
        }

        lblSelectionStatus.Visible = false;
        lblSelectionStatus.Text = "";
      }
      finally
      {
        ipMouseCursor.SetCursor(0);
        m_ipMap.DelayEvents(false);
      }
    }

    /// <summary>
    /// Enables the depth group box when any loaded class lists depth fields, and the elevation
    /// group box likewise, whether or not that class has selected features.
    /// </summary>
    private void UpdateOptionButtons()
    {
      string[] depthFields = new string[0];
      string[] elevFields = new string[0];
      int nDepthFields = 0;
      int nElevFields = 0;

      for (int i = 0; i < m_listFilteredFCcls.Count; i++)
      {
        ClsFC pClsFC = m_listFilteredFCcls[i];
        depthFields = pClsFC.colOfDepthFields;
        elevFields = pClsFC.colOfElevFields;
        nDepthFields += depthFields.Length;
        nElevFields += elevFields.Length;
      }

      if (nDepthFields > 0)
        groupBox4.Enabled = true;
      else
        groupBox4.Enabled = false;

      if (nElevFields > 0)
        groupBox5.Enabled = true;
      else
        groupBox5.Enabled = false;
    }

    /// <summary>
    /// Adds one node for each loaded class with selected features. The node text is the class name,
    /// which every tree handler uses to find the ClsFC again.
    /// </summary>
    private void UpdateTreeViewWithFLayers()
    {
      for (int i = 0; i < m_listFilteredFCcls.Count; i++)
      {
        if (m_listFilteredFCcls[i].FeaturesSelected > 0)
        {
          trvFLayers.Nodes.Add(m_listFilteredFCcls[i].Name);
        }
      }
    }

    /// <summary>
    /// Counts depth and elevation fields over the checked nodes only. A kind with no fields is
    /// forced back to default and its options are disabled, so LoopThruFeaturesAndCalc never
    /// converts that kind; a kind with fields has all its options enabled. Example: checking only a
    /// class with elevation fields leaves depth on default and disabled.
    /// </summary>
    private void UpdateOptionButtons2()
    {
      int nDepthFields = 0;
      int nElevFields = 0;
      bool bElevEnabled, bDepthEnabled;

      for (int i = 0; i < trvFLayers.Nodes.Count; i++)
      {
        if (trvFLayers.Nodes[i].Checked)
        {
          for (int j = 0; j < m_listFilteredFCcls.Count; j++)
          {
            ClsFC pClsFC = m_listFilteredFCcls[j];
            if (trvFLayers.Nodes[i].Text == pClsFC.Name)
            {
              nDepthFields += pClsFC.colOfDepthFields.Length;
              nElevFields += pClsFC.colOfElevFields.Length;
            }
          }
        }
      }

      bElevEnabled = true;
      if (nElevFields <= 0)
      {
        bElevEnabled = false;
        optElevDefault.Checked = true;
      }
      optElevDefault.Enabled = bElevEnabled;
      optElevFeet.Enabled = bElevEnabled;

      bDepthEnabled = true;
      if (nDepthFields <= 0)
      {
        bDepthEnabled = false;
        optDepthDefault.Checked = true;
      }
      optDepthDefault.Enabled = bDepthEnabled;
      optDepthFathoms.Enabled = bDepthEnabled;
      optDepthFathomsAndFeet.Enabled = bDepthEnabled;
      optDepthFathomsAndFractions.Enabled = bDepthEnabled;
      optDepthFeet.Enabled = bDepthEnabled;
    }

    /// <summary>
    /// Enables Apply when at least one source id is checked in the first panel's list.
    /// </summary>
    private void UpdateApplyCmd()
    {
      int nChecked = 0;
      for (int i = 0; i < lvDQYSourceIDs.Items.Count; i++)
      {
        if (lvDQYSourceIDs.Items[i].Checked)
          nChecked++;
      }
      btnApply.Enabled = nChecked != 0;
    }
  }
}
