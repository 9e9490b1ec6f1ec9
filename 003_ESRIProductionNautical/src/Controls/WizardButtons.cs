using System;

namespace ESRI.Production.Nautical.Controls
{
    /// <summary>
    /// The buttons of a wizard sheet a page can enable; combined with |.
    /// </summary>
    [Flags]
    public enum WizardButtons
    {
        None = 0,
        Back = 1,
        Next = 2,
        Finish = 4
    }
}
