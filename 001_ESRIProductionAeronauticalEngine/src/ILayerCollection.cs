/*
 * Declares a COM-visible list of map layers set up by Initialize from a map and an IncludeLayer
 * delegate, which tells for each layer whether it belongs; the rest is list access by position or
 * by layer.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// The layers of a map chosen by an IncludeLayer method.
    /// </summary>
    [ComVisible(true)]
    [Guid("75AEE834-0AA6-4F26-886F-4E6D27E097DA")]
    public interface ILayerCollection
    {
        void Initialize(IMap ipMap, IncludeLayer includeLayerMethod);
        /// <summary>
        /// SetItem takes the layer before the index, the reverse of Insert's argument order.
        /// </summary>
        void SetItem(ESRI.ArcGIS.Carto.ILayer ipValue, int iIndex);
        ILayer GetItem(int iIndex);
        int Add(ILayer ipValue);
        int IndexOf(ILayer ipValue);
        void Insert(int iIndex, ILayer ipValue);
        void Remove(ILayer ipValue);
        bool Contains(ILayer ipValue);
        int Count { get; }
        void RemoveAt(int iIndex);
        void CopyTo(ILayer[] ipArray, int iIndex);
        void AddCollection(ILayerCollection ipLayerCollection);
        IEnumerator<ILayer> GetEnumerator();
    }
}

