/*
 * Holds shared constants for aeronautical annotation: log file names, COM error codes, line widths
 * in points, annotation feature class names, and the string codes for chart type and navaid usage.
 */
using System;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    internal class AnnoConstants
    {
        public const string USER_LOG_FILE_NAME = "AeroAnnoLogFile.log";
        public const string DEBUG_LOG_FILE_NAME = "AeroAnnoDebugFile.log";

        /// <summary>
        /// Same bit pattern as E_FAIL, stored as a signed 32-bit int: 0x80004005 read as a signed
        /// value is -2147467259.
        /// </summary>
        public const int COORDS_OUT_OF_BOUNDS_ERROR_NUM = -2147467259;      //0x80004005
        public const uint E_FAIL = 0x80004005;
        public const uint E_INVALIDARG = 0x80070057;
        public const uint E_POINTER = 0x80004003;
        public const int OBJECT_REQUIRED_ERROR_NUM = 424;	//Object required
        public const double SPEC_LINE_WIDTH_POINTS = 0.504;
        public const double FSS_SPEC_LINE_WIDTH_POINTS = 1.8;
        public const string MABAS_ANNO_FC_NAME = "MABAS_ANNO";
        public const string MULTINAVAIDS_ANNO_FC_NAME = "MULTINAVAIDS";

        /// <summary>
        /// The codes are strings. Low, High and Both are single letters, while AreaArrival is a
        /// full phrase.
        /// </summary>
        public struct aeroChartType
        {
            public const string Low = "L";
            public const string High = "H";
            public const string Both = "B";
            public const string AreaArrival = "Area Arrival";
        }
        public struct aeroNavaidUsage
        {
            public const string Low = "L";
            public const string High = "H";
            public const string Both = "B";
        }
    }
}
