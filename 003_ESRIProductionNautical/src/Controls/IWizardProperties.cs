using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Controls
{
    /// <summary>
    /// A wizard sheet whose pages read their shared properties from it.
    /// </summary>
    [ComVisible(false)]
    public interface IWizardProperties
    {
    }
}
