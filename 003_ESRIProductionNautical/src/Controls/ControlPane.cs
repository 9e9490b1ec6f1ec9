using System.Windows.Forms;

namespace ESRI.Production.Nautical.Controls
{
    /// <summary>
    /// The area of a wizard sheet in which the active page is shown.
    /// </summary>
    public class ControlPane : Panel
    {
    }
}
