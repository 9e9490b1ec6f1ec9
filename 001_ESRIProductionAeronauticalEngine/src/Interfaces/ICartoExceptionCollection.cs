/*
 * Declares a COM string-key collection with add, a membership test, a count, and a removal that
 * reports success as a bool.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    [Guid("BD32AE2E-CBFC-43a8-AFCD-64539DC6FD26")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICartoExceptionCollection
    {
        void Add(string key);
        bool Contains(string key);
        int Count{get;}
		bool Remove(string item);
    }
}
