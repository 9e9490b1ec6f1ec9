// Stand-in for the vendor framework's base string converter of property grid values: the framework's string converter.
using System.ComponentModel;

namespace ESRI.Production.Desktop
{
    public class PLTSBaseStringConverter : StringConverter
    {
    }
}
