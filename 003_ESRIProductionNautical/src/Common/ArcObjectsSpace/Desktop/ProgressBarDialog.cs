/*
 * Shows an ArcObjects progress dialog behind the IProgress interface, with a cancel tracker that
 * callers poll to learn whether the user cancelled. Caption, Description and IsCancelEnabled can
 * be set before Start. They are held in fields and copied onto the dialog when Start creates it;
 * after that, the properties read and write the dialog directly. The intended order is Start, then
 * ShowDialog and DoSteps, then Stop, with Dispose calling Stop if the dialog is still running.
 */
using System;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine;

namespace ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop
{
    public sealed class ProgressBarDialog: IProgress, IDisposable
    {
        private IApplication Application { get; set; }

        private ITrackCancel TrackCancel { get; set; }

        private IProgressDialog2 ProgressDialog { get; set; }

        /// <summary>
        /// Casts the same dialog object to its step interface, so it is only usable after Start has
        /// created the dialog.
        /// </summary>
        private IStepProgressor StepProgressor { get { return (IStepProgressor)ProgressDialog; } }

        public Boolean IsRunning { get; private set; }

        private String _caption;
        public String Caption
        {
            get
            {
                if (ProgressDialog == null) { return _caption; }
                return ProgressDialog.Title;
            }
            set
            {
                if (ProgressDialog != null)
                {
                    ProgressDialog.Title = value;
                }
                else
                {
                    _caption = value;
                }
            }
        }

        private String _description;
        public String Description
        {
            get
            {
                if (ProgressDialog == null) { return _description; }
                return ProgressDialog.Description;
            }
            set
            {
                if (ProgressDialog != null)
                {
                    ProgressDialog.Description = value;
                    // Once the dialog exists, each description is also written to the first pane
                    // of the application status bar.
                    Application.StatusBar.set_Message(0,value);
                }
                else
                {
                    _description = value;
                }
            }
        }

        private Boolean _isCancelEnabled = true;
        public Boolean IsCancelEnabled
        {
            get
            {
                if (ProgressDialog == null) { return _isCancelEnabled; }
                return ProgressDialog.CancelEnabled;
            }
            set
            {
                if (ProgressDialog != null)
                {
                    ProgressDialog.CancelEnabled = value;
                }
                else
                {
                    _isCancelEnabled = value;
                }
            }
        }

        public ProgressBarDialog(IApplication application)
        {
            Application = application;
        }

        void IProgress.Start(Int32 stepCount)
        {
            // Every Start makes a new cancel tracker and a new dialog, owned by the application
            // window through its hWnd.
            TrackCancel = new CancelTrackerClass();

            var ipProgressDialogFactory = new ProgressDialogFactoryClass();

            ProgressDialog =
                (IProgressDialog2)
                    ipProgressDialogFactory.Create(TrackCancel,
                        Application.hWnd);

            ProgressDialog.Animation = esriProgressAnimationTypes.esriProgressSpiral;
            // Pushes the values buffered before the dialog existed onto the new dialog. Since
            // ProgressDialog is now set, these setters write to the dialog, and Description also
            // reaches the status bar.
            Caption = _caption;
            Description = _description;
            IsCancelEnabled = _isCancelEnabled;
            StepProgressor.MinRange = 0;
            // The range runs from 0 to stepCount in steps of 1. With 50 steps, for example,
            // DoSteps(10) moves the bar a fifth of the way, and fifty DoSteps(1) calls fill it.
            StepProgressor.MaxRange = stepCount;
            StepProgressor.StepValue = 1;

            IsRunning = true;
        }

        void IProgress.Stop()
        {
            if (IsRunning)
            {
                ((IProgress)this).Description = String.Empty;
                ProgressDialog.HideDialog();
                IsRunning = false;
            }
        }

        Boolean IProgress.DoSteps(Int32 stepCount)
        {
            // Once the user has cancelled, the bar is not advanced and false is returned so the
            // calling loop can end.
            if (((IProgress)this).Aborted)
            {
                return false;
            }

            StepProgressor.OffsetPosition(stepCount);
            return true;
        }

        Boolean IProgress.Aborted
        {
            // The tracker's Continue turns false after cancellation, so Aborted is its inverse.
            get { return !TrackCancel.Continue(); }
        }

        void IProgress.ShowDialog()
        {
            ProgressDialog.ShowDialog();
        }

        void IDisposable.Dispose()
        {
            if (IsRunning)
            {
                ((IProgress)this).Stop();
            }
        }
    }
}
