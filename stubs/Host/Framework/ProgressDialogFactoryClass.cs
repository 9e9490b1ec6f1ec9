// Stand-in for the host's ProgressDialogFactory coclass (framework): makes a progress dialog tied to the
// cancel tracker (it becomes the tracker's progressor).
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Framework
{
    [System.Runtime.InteropServices.Guid("6F8BD918-AB2E-4AEA-8B7A-88EF1C0D1EBB")]
    public class ProgressDialogFactoryClass : IProgressDialogFactory
    {
        public IStepProgressor Create(ITrackCancel trackCancel, int hWnd)
        {
            StepProgressorClass p = new StepProgressorClass { TrackCancel = trackCancel };
            if (trackCancel != null) trackCancel.Progressor = p;
            return p;
        }
    }
}
