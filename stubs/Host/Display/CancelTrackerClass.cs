// Stand-in for the host's CancelTracker coclass (display): a cancel tracker no user can press; Continue()
// is true until Cancel() is called, and its progressor (if set) is shown and hidden by the caller.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Display
{
    [ComVisible(true), Guid("6B8D0F2A-4C5E-4A97-B1D3-8D0F2A4C6E73")]
    public class CancelTrackerClass : ITrackCancel, CancelTracker
    {
        private bool m_cancelled;

        public IProgressor Progressor { get; set; }
        public bool CancelOnClick { get; set; }
        public bool CancelOnKeyPress { get; set; }
        public int CheckTime { get; set; }

        public bool Continue() { return !m_cancelled; }
        public void Cancel() { m_cancelled = true; }
        public void Reset() { m_cancelled = false; }
    }
}
