// Stand-in for the vendor framework's property grid: the WinForms property grid.
using System.Windows.Forms;

namespace ESRI.Production.Desktop
{
    public class PLTSPropertyGrid : PropertyGrid
    {
    }
}
