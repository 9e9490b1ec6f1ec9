/*
 * Declares a COM-visible writer of reviewer records over a settable reviewer session.
 */
using System.Runtime.InteropServices;
using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Reviewer.Public.Engine;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aeronautical.Engine.DataProcessing
{
    /// <summary>
    /// Writes reviewer records for features.
    /// </summary>
    [ComVisible(true)]
    [Guid("0A3CE9EB-0688-45D7-8CA8-73A458EAD2FF")]
    public interface IReviewerWriter
    {
        IRevSession RevSession { get; set; }
        string GetReviewerID(IFeature feature);
        /// <summary>
        /// Writing a record and committing records are separate calls, each reporting its outcome
        /// as a bool.
        /// </summary>
        bool WriteReviewerRecord(IFeature feature, string check, string status);
        bool CommitReviewerRecords();
    }
}

