// Stand-in for the host's ObjectStream coclass (system library): an object is written to its stream as its type
// name and its own IPersistStream data, and read back the same way.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("2C1B4E7A-6D3F-4B58-9E20-7A4C1D6F3B85")]
    public class ObjectStreamClass : IObjectStream
    {
        public IStream Stream { get; set; }

        public object LoadObject(ref Guid riid, object pUnkOuter)
        {
            BinaryReader reader = new BinaryReader(((MemoryBlobStreamClass)Stream).Stream);
            IPersistStream ipObject = (IPersistStream)Activator.CreateInstance(Type.GetType(reader.ReadString(), true));
            ipObject.Load(Stream);
            return ipObject;
        }

        public void SaveObject(object pUnk)
        {
            BinaryWriter writer = new BinaryWriter(((MemoryBlobStreamClass)Stream).Stream);
            writer.Write(pUnk.GetType().AssemblyQualifiedName);
            writer.Flush();
            ((IPersistStream)pUnk).Save(Stream, 0);
        }
    }
}
