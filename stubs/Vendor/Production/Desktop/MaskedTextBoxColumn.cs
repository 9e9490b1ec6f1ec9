// Stand-in for the vendor framework's masked text box column of a data grid view: a text box column.
using System.Windows.Forms;

namespace ESRI.Production.Desktop
{
    public class MaskedTextBoxColumn : DataGridViewTextBoxColumn
    {
    }
}
