// Stand-in for the host's progress dialog and step progressor (framework): range, position, step and
// message held; shown or hidden; nothing is drawn. The progress dialog factory hands these out.
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Framework
{
    [System.Runtime.InteropServices.Guid("0C6AB05E-C952-4908-9198-C20DEB3ABFAC")]
    public class StepProgressorClass : IStepProgressor, IProgressor, IProgressDialog2
    {
        public int MinRange { get; set; }
        public int MaxRange { get; set; } = 100;
        public int StepValue { get; set; } = 1;
        public int Position { get; set; }
        public string Message { get; set; }
        public bool Visible { get; private set; }
        public bool CancelEnabled { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public esriProgressAnimationTypes Animation { get; set; }
        public ITrackCancel TrackCancel { get; set; }

        public int OffsetPosition(int offsetValue)
        {
            int old = Position;
            Position = System.Math.Max(MinRange, System.Math.Min(MaxRange, Position + offsetValue));
            return old;
        }

        public void Step() { OffsetPosition(StepValue); }
        public void Show() { Visible = true; }
        public void Hide() { Visible = false; }
        public void ShowDialog() { Visible = true; }
        public void HideDialog() { Visible = false; }
    }
}
