// Stand-in for the vendor framework's status dialog: a progress dialog (the host's, nothing drawn) with its cancel
// tracker, step progressor and the messages of the work it follows.
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    /// <summary>
    /// Wraps a cancel tracker, message list and step progressor. InitializeWithProgression swaps
    /// the placeholder progressor for the factory's one, also handed to the tracker, and copies
    /// Cancellable once, so set that first; DoModal and ProcessFinished act only when the
    /// progressor is a progress dialog.
    /// </summary>
    public class StatusDialogClass : IStatusDialog, StatusDialog, IStepProgressor
    {
        private readonly ITrackCancel m_ipTrackCancel = new CancelTrackerClass();
        private readonly IGPMessages m_ipMessages = new GPMessagesClass();
        private IProgressDialog2 m_ipProgressDialog;

        public bool Cancellable { get; set; }
        public ITrackCancel TrackCancel { get { return m_ipTrackCancel; } }
        public IGPMessages GPMessages { get { return m_ipMessages; } }

        /// <summary>Makes the dialog's progressor (stepped or batched) with its title and texts.</summary>
        public void InitializeWithProgression(string sTitle, string sCaption, string sDescription, int hWnd, productionProgressorType eProgressorType)
        {
            IStepProgressor ipProgressor = new ProgressDialogFactoryClass().Create(m_ipTrackCancel, hWnd);
            m_ipStepProgressor = ipProgressor;
            m_ipProgressDialog = ipProgressor as IProgressDialog2;
            if (m_ipProgressDialog != null)
            {
                m_ipProgressDialog.Title = sTitle;
                m_ipProgressDialog.Description = sDescription;
                m_ipProgressDialog.CancelEnabled = Cancellable;
            }
            ipProgressor.Message = sCaption;
            m_ipTrackCancel.Progressor = ipProgressor;
        }

        public void DoModal()
        {
            if (m_ipProgressDialog != null)
                m_ipProgressDialog.ShowDialog();
        }

        // The dialog's step progressor: that of its progress dialog, once initialized.
        private IStepProgressor m_ipStepProgressor = new ESRI.ArcGIS.Framework.StepProgressorClass();
        public int MinRange { get { return m_ipStepProgressor.MinRange; } set { m_ipStepProgressor.MinRange = value; } }
        public int MaxRange { get { return m_ipStepProgressor.MaxRange; } set { m_ipStepProgressor.MaxRange = value; } }
        public int StepValue { get { return m_ipStepProgressor.StepValue; } set { m_ipStepProgressor.StepValue = value; } }
        public int Position { get { return m_ipStepProgressor.Position; } set { m_ipStepProgressor.Position = value; } }
        public string Message { get { return m_ipStepProgressor.Message; } set { m_ipStepProgressor.Message = value; } }
        public int OffsetPosition(int offsetValue) { return m_ipStepProgressor.OffsetPosition(offsetValue); }
        public void Step() { m_ipStepProgressor.Step(); }
        public void Show() { m_ipStepProgressor.Show(); }
        public void Hide() { m_ipStepProgressor.Hide(); }

        public void ProcessFinished()
        {
            if (m_ipProgressDialog != null)
                m_ipProgressDialog.HideDialog();
        }
    }
}
