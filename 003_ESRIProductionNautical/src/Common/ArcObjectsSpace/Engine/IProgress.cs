using System;

namespace ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine
{
    /// <summary>
    /// A progress display for a stepped operation that the user may cancel.
    /// </summary>
    public interface IProgress
    {
        String Caption { get; set; }
        String Description { get; set; }
        Boolean IsCancelEnabled { get; set; }
        Boolean Aborted { get; }
        void Start(Int32 stepCount);
        void Stop();
        Boolean DoSteps(Int32 stepCount);
        void ShowDialog();
    }
}
