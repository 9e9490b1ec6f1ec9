/*
 * Holds shared string constants for the DTPE tools: manifest resource names of embedded images,
 * geodatabase table and field names, basis code values and font names. Because they are const
 * fields, each name is spelled in one place, and a change to the data model or the resource layout
 * only has to be made here.
 */
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
    public class DTPEConstants
    {
        /// <summary>
        /// Each value is a full manifest resource name made of the namespace, the DTPE_Images
        /// folder and the file name. It must match the embedded file's path exactly, or looking up
        /// the resource stream finds nothing.
        /// </summary>
        public const string AOIAssistantbmp = @"ESRI.Production.Aviation.WelreTo.DTPE.DTPE_Images.AOIAssistantCommand.bmp";
        public const string TerminalProcedureCMDbmp = @"ESRI.Production.Aviation.WelreTo.DTPE.DTPE_Images.TerminalProcedureCMD.bmp";
        public const string clsSurroundElementPlacementToolbmp = @"ESRI.Production.Aviation.WelreTo.DTPE.DTPE_Images.clsSurroundElementPlacementTool.bmp";
        public const string SurroundElementPlacementBaseCommandbmp = @"ESRI.Production.Aviation.WelreTo.DTPE.DTPE_Images.SurroundElementPlacementBaseCommand.bmp";
        public const string TerminalQueryBuilderbmp = @"ESRI.Production.Aviation.WelreTo.DTPE.DTPE_Images.TerminalQueryBuilder.bmp";
        public const string MinimaTableIconbmp = @"ESRI.Production.Aviation.WelreTo.DTPE.DTPE_Images.MinimaTableIcon.bmp";
        public const string arrow_downico = @"ESRI.Production.Aviation.WelreTo.DTPE.DTPE_Images.arrow_down.ico";

    }

    #region PBBTableNames

    /// <summary>
    /// Table names as stored in the geodatabase, all written in upper case.
    /// </summary>
    public class PBBTableNames
    {
        public const string TerminalProcedure = @"TERMINALPROCEDURE";
        public const string MinimaApproach = @"MINIMAAPPROACH";
        public const string ADHP_ThresholdCarto = @"ADHPTHRESHOLD_C";
        public const string ADHP_Threshold = @"ADHPTHRESHOLD";
        public const string ADHP_SurfaceArea = @"ADHPSURFACEAREA";
        public const string ADHP_SurfacePoint = @"ADHPSURFACEPOINT";
        public const string ADHP = @"ADHP";
        public const string NotesCarto = @"NOTES_C";
        public const string Notes = @"NOTES";
    }

    /// <summary>
    /// Field names are mixed case, unlike the table names, and each spelling must match the schema
    /// it is looked up in.
    /// </summary>
    public class PBBFieldNames
    {
        public const string AltminLabel = @"Altmin_Lbl";
        public const string Remarks = @"Remarks_Txt";
        public const string ApproachLight = @"ApproachLight_Lbl";
        public const string Note = @"Note_Lbl";
        public const string GFID = @"GFID";
        public const string TerminalProcedureID = @"TerminalProcedure_ID";
        public const string Type_Code = @"Type_Code";
        public const string MasterID = @"Master_ID";
        public const string Elevation = @"Elev_Val";
        public const string BasisCode = @"basis_code";
        public const string TDZElevation = @"TDZElev_Val";
        public const string SurfacePointID = @"ADHPSURFACEPOINT_ID";
        public const string SurfaceAreaID = @"ADHPSURFACEAREA_ID";
        public const string Length = @"Length_Val";
        public const string StripLength = @"StripLength_Val";
        public const string OffsetLength = @"OffsetLength_Val";
        public const string Designator = @"Designator_Txt";

    }

    /// <summary>
    /// Short code values kept as plain strings so they can be compared directly with stored text.
    /// </summary>
    public class BasisCodes
    {
        public const string THRE = "THRE";
        public const string TDZE = "TDZE";

    }

    /// <summary>
    /// Font family names as the system lists them; the first two contain spaces and must be given
    /// exactly.
    /// </summary>
    public class PBBFontNames
    {
        public const string TWCenMT = @"Tw Cen MT";
        public const string MSMincho = @"MS Mincho";
        public const string DTPE = @"DTPE_01";

    }

    #endregion
}
