// Stand-in for the host application's status bar (framework): the message of each pane and a progress bar.
// Messages set on pane 0 are written to the console, as a user would see them in the status bar.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Framework
{
    [System.Runtime.InteropServices.Guid("8337EEB0-DC86-46AC-8A31-344CEF87D8EE")]
    public class StatusBarClass : IStatusBar
    {
        private readonly Dictionary<int, string> m_messages = new Dictionary<int, string>();
        private readonly StepProgressorClass m_progress = new StepProgressorClass();

        public bool Visible { get { return true; } }
        public IStepProgressor ProgressBar { get { return m_progress; } }

        public string get_Message(int pane) { string s; return m_messages.TryGetValue(pane, out s) ? s : ""; }

        public void set_Message(int pane, string value)
        {
            m_messages[pane] = value;
            if (pane == 0 && !string.IsNullOrEmpty(value)) Console.WriteLine("[status] " + value);
        }

        public void ShowProgressBar(string Message, int min, int max, int Step, bool onePanel)
        {
            m_progress.Message = Message; m_progress.MinRange = min; m_progress.MaxRange = max; m_progress.StepValue = Step; m_progress.Position = min;
            m_progress.Show();
        }

        public void StepProgressBar() { m_progress.Step(); }
        public void HideProgressBar() { m_progress.Hide(); }
        public void PlayProgressAnimation(bool playAnim) { }
    }
}
