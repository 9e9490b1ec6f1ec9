using System.ComponentModel;

namespace ESRI.Production.Nautical.Controls
{
    /// <summary>
    /// Arguments of a page's WizardNext and WizardBack events; setting Cancel keeps the wizard on
    /// the page.
    /// </summary>
    public class WizardPageEventArgs : CancelEventArgs
    {
    }
}
