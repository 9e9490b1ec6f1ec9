// Stand-in for the vendor framework's base modeless dialog: a base dialog meant to stay open beside the application.
namespace ESRI.Production.Engine
{
    public class BaseModelessDialog : BaseDialog
    {
    }
}
