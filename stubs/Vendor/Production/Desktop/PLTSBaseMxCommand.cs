// Stand-in for the vendor framework's PLTSBaseMxCommand base class: a map-view command bound to a product extension.
namespace ESRI.Production.Desktop
{
    public abstract class PLTSBaseMxCommand : PLTSBaseCommand
    {
        protected PLTSBaseMxCommand(string sProductName, string sExtensionName) : base(sProductName, sExtensionName)
        {
        }

        /// <summary>A command bound to no product extension.</summary>
        protected PLTSBaseMxCommand() : base(null, null)
        {
        }
    }
}
