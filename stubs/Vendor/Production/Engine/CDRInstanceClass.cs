// Stand-in for the vendor framework's CDR instance: a chart a production database maintains, as its product
// library's catalog instance.
namespace ESRI.Production.Engine
{
    public class CDRInstanceClass : ICDRInstance
    {
        public CDRInstanceClass(IPCatInstance ipPCatInstance)
        {
            PCatInstance = ipPCatInstance;
        }

        public IPCatInstance PCatInstance { get; private set; }
    }
}
