// Stand-in for the vendor framework's PersistStreamHelper coclass (the persist stream helper of StorableObject): reads and writes values and
// persistable objects on a host stream (the bytes of a MemoryBlobStream). An object is written with its type name
// and its own IPersistStream data; an object that can't persist itself is written as null.
using System;
using System.IO;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Engine
{
    public class PersistStreamHelperClass : IPersistStreamHelper
    {
        private static Stream GetStream(IStream pstm)
        {
            MemoryBlobStreamClass ipBlob = pstm as MemoryBlobStreamClass;
            if (ipBlob == null)
                throw new ArgumentException("The stream can't be read or written.", "pstm");
            return ipBlob.Stream;
        }

        private static BinaryReader Reader(IStream pstm) { return new BinaryReader(GetStream(pstm)); }
        private static BinaryWriter Writer(IStream pstm) { return new BinaryWriter(GetStream(pstm)); }

        public bool ReadBoolean(IStream pstm) { return Reader(pstm).ReadBoolean(); }
        public double ReadDouble(IStream pstm) { return Reader(pstm).ReadDouble(); }
        public int ReadInt32(IStream pstm) { return Reader(pstm).ReadInt32(); }
        public long ReadInt64(IStream pstm) { return Reader(pstm).ReadInt64(); }
        public short ReadInt16(IStream pstm) { return Reader(pstm).ReadInt16(); }
        public IPersist ReadObject(IStream pstm) { return ReadObjectSafely(pstm); }
        public IPersist ReadObject(IMemoryBlobStream pstm) { return ReadObjectSafely((IStream)pstm); }
        public string ReadString(IStream pstm) { return Reader(pstm).ReadBoolean() ? Reader(pstm).ReadString() : null; }

        public void SaveBoolean(IStream pstm, bool value) { Writer(pstm).Write(value); }
        public void SaveDouble(IStream pstm, double value) { Writer(pstm).Write(value); }
        public void SaveInt32(IStream pstm, int value) { Writer(pstm).Write(value); }
        public void SaveInt64(IStream pstm, long value) { Writer(pstm).Write(value); }
        public void SaveInt16(IStream pstm, short value) { Writer(pstm).Write(value); }
        public void SaveObject(IStream pstm, object value) { SaveObjectSafely(pstm, value); }

        public void SaveString(IStream pstm, string value)
        {
            BinaryWriter writer = Writer(pstm);
            writer.Write(value != null);
            if (value != null)
                writer.Write(value);
        }

        /// <summary>Writes the object to the blob stream; the number of bytes written.</summary>
        public uint SaveObject(IMemoryBlobStream pstm, IPersist value)
        {
            Stream stream = GetStream((IStream)pstm);
            long lStart = stream.Position;
            SaveObjectSafely((IStream)pstm, value);
            return (uint)(stream.Position - lStart);
        }

        public void SaveObjectSafely(IStream pstm, object value)
        {
            IPersistStream ipPersist = value as IPersistStream;
            SaveString(pstm, ipPersist == null ? null : value.GetType().AssemblyQualifiedName);
            if (ipPersist != null)
                ipPersist.Save(pstm, 0);
        }

        public IPersist ReadObjectSafely(IStream pstm)
        {
            string sTypeName = ReadString(pstm);
            if (sTypeName == null)
                return null;
            IPersistStream ipPersist = (IPersistStream)Activator.CreateInstance(Type.GetType(sTypeName, true));
            ipPersist.Load(pstm);
            return ipPersist;
        }
    }
}
