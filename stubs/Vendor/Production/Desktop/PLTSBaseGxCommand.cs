// Stand-in for the vendor framework's PLTSBaseGxCommand base class: a catalog-view command bound to a product extension.
namespace ESRI.Production.Desktop
{
    public abstract class PLTSBaseGxCommand : PLTSBaseCommand
    {
        protected PLTSBaseGxCommand(string sProductName, string sExtensionName) : base(sProductName, sExtensionName)
        {
        }

        /// <summary>A command bound to no product extension.</summary>
        protected PLTSBaseGxCommand() : base(null, null)
        {
        }
    }
}
