using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// A list of product instances (charts), looked up by position or by path.
    /// </summary>
    [ComVisible(true)]
    [Guid("0F5E55E0-FAE3-44C7-A233-F70DD0B45CE7")]
    public interface IPCatInstanceList
    {
        void Add(IPCatInstance pPCatInstance);
        int Capacity { get; set; }
        void Clear();
        int Count { get; }
        IPCatInstance Item(int iIndex);
        bool ContainsPath(string sPath);
    }
}
