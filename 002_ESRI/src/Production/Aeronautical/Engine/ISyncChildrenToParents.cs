/*
 * Declares a COM-visible sync step that callers configure through three properties, then run with
 * Sync.
 */
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.DataProcessing;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Synchronizes child rows with their parent rows.
    /// </summary>
    [ComVisible(true)]
    [Guid("A7F3E39A-FA39-4210-B90E-725CF71FB422")]
    public interface ISyncChildrenToParents
    {
        IParentFinder ParentFinder { get; set; }
        IReviewerWriter ReviewerWriter { get; set; }
        ITrackCancel TrackCancel { get; set; }
        /// <summary>
        /// The result distinguishes no errors, errors and cancelled.
        /// </summary>
        pltsProcessExecuteResult Sync();
    }
}
