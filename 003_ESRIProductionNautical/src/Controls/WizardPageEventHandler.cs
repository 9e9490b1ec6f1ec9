namespace ESRI.Production.Nautical.Controls
{
    /// <summary>
    /// Handles a page's WizardNext and WizardBack events.
    /// </summary>
    public delegate void WizardPageEventHandler(object sender, WizardPageEventArgs e);
}
