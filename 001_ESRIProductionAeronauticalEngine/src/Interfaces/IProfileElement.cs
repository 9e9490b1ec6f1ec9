/*
 * Declares the pieces for editing and drawing profile elements: enums for field controls, field
 * kinds and table kinds, and field, table and relationship descriptors that map element data onto
 * geodatabase tables. It also declares display enums for marker beacons, localizers and ident
 * order, and the ICAO profile settings of sizes and symbols.
 */
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    /// Explicit values fix each control kind's number, from 0 for read-only text to 3 for yes/no,
    /// whatever the member order.
    /// </summary>
    public enum aeroFieldControlType
    {
        //Read Only text  
        aeroFCTReadOnlyText = 0,
        //Text
        aeroFCTText = 1,
        //Coded value combo box
        aeroFCTDomain = 2,
        //Yes No controls e.g checkbox
        aeroFCTBool = 3
    }

    /// <summary>
    /// Values are set explicitly: string is 0, number is 1 and constant is 2.
    /// </summary>
    public enum aeroUIElementFieldType
    {
        aeroUIEFTString = 0,
        aeroUIEFTNumber = 1,
        aeroUIEFTConstant = 2
    }

    /// <summary>
    /// Distinguishes a feature class (0) from a plain table (1) for IAeroUIElementTable.TableType.
    /// </summary>
    public enum aeroUIElementTableType
    {
        aeroUIETTFeatureClass = 0,
        aeroUIETTTable = 1
    }

    /// <summary>
    /// Describes one field for the UI: whether it is required and visible, its index, its kind and
    /// geodatabase data type, and a default value.
    /// </summary>
    public interface IAeroUIElementField
    {
        string Name { get; set; }
        bool Required { get; set; }
        bool Visible { get; set; }
        int FieldIndex { get; set; }
        aeroUIElementFieldType FieldType { get; set; }
        /// <summary>
        /// Maps string keys to values, which a field shown as an aeroFCTDomain coded-value combo
        /// box can draw from.
        /// </summary>
        Dictionary<string, object> CodedValueDictionary { get; set; }
        object DefaultValue { get; set; }
        ESRI.ArcGIS.Geodatabase.esriFieldType FieldDataType { get; set; }
        bool RequiresRecreate{ get; set; }
		List<string> RequiresValueList { get; set; }
    }

    /// <summary>
    /// Describes one feature class or table: Initialize reads an ITable, fields are added one at a
    /// time, and they can be listed or fetched by name.
    /// </summary>
    public interface IAeroUIElementTable
    {
        string Name { get; set; }
        aeroUIElementTableType TableType { get; set; }
        void AddField(IAeroUIElementField oUIField);
        void Initialize(ESRI.ArcGIS.Geodatabase.ITable ipTable);
        List<IAeroUIElementField> GetAllFields();
        IAeroUIElementField GetField(string sName);
    }

    /// <summary>
    /// Pairs a source table and a destination table through one field each. Initialize receives the
    /// source element data, the candidate tables and the workspace, and SQLQuery and PostFixClause
    /// hold query text.
    /// </summary>
    public interface IAeroUIElementRelationShip
    {
        IAeroUIElementTable SourceTable { get; set; }
        IAeroUIElementTable DestinationTable { get; set; }
        IAeroUIElementField SourceField { get; set; }
        IAeroUIElementField DestinationField { get; set; }
        void Initialize(Engine.Elements.AeroElementData oSourceData, List<IAeroUIElementTable> ipTables, ESRI.ArcGIS.Geodatabase.IWorkspace ipWorkspace);
        string SQLQuery { get; set; }
        string PostFixClause { get; set; }
    }

    public enum aeroProfileMarkerBeaconType
    {
        aeroPMBRadioMarkerBeacon = 0,
        aeroPMBCollocatedRadioMarkerBeacon = 1,
        aeroPMBCollocatedDMEMarkerBeacon = 2
    }

    public enum aeroProfileLocalizerDisplayStyle
    {
        aeroPLDSAcross = 0,
        aeroPLDSFlat = 1
    }
    public enum aeroProfileIdentDisplayOrder
    {
        aeroPIDODistFirst = 0,
        aeroPIDODistLast = 1
    }

    /// <summary>
    /// Holds the ICAO profile drawing settings; ProfileDimensionUnits is the only unit setting, and
    /// the rest are sizes, a percentage offset, fonts, colours and symbols.
    /// </summary>
    public interface IAeroICAOProfileElementSettings
    {
        aeroElementLinearUnits ProfileDimensionUnits { get; set; }
        double ProfileWidth { get; set; }
        double ProfileHeight { get; set; }

        IFillSymbol ProfileFrameFillSymbol { get; set; }
        double ProfileBottomMargin { get; set; }

        ICartographicLineSymbol TrayLineSymbol { get; set; }
        IFillSymbol RunwaySymbol { get; set; }

        double RunwayWidth { get; set; }
        double RunwayHeight { get; set; }
        double RunwayMarginOffsetPercent { get; set; }

        stdole.IFontDisp ScaleBarDistanceLabelFont { get; set; }
        ICartographicLineSymbol DefaultVerticalLineSymbol { get; set; }
        ICartographicLineSymbol PVNoFixLineSym { get; set; }
        ICartographicLineSymbol InitialFixLineSymbol { get; set; }
        ICartographicLineSymbol PLMissedAppLineSym { get; set; }

        IMarkerSymbol FinalAppFixSym { get; set; }
        IMarkerSymbol VisualDescentPointSym { get; set; }
        IMarkerSymbol HeadingArrowSym { get; set; }
        stdole.IFontDisp AltitudeFont { get; set; }
        ICartographicLineSymbol AltitudeBarSymbol { get; set; }
        ICartographicLineSymbol LeaderLineSymbol { get; set; }
        IRgbColor DefaultColor { get; set; }
        ITextSymbol AltitudeTextSymbol { get; set; }
        ITextSymbol HeadingTextSymbol { get; set; }

        //Stacking properties
        ITextSymbol IdentTextSymbol { get; set; }
        ITextSymbol DistanceTextSymbol { get; set; }
        aeroProfileIdentDisplayOrder IdentDisplayOrder { get; set; }

        //Localizer Shape properties
        aeroProfileLocalizerDisplayStyle LocalizerDisplayStyle { get; set; }

        //ILSMLS Symbols
        IFillSymbol ILSMLSSymbol { get; set; }
        IFillSymbol MarkerBeaconSymbol { get; set; }
    }
}
