// Stand-in for the host's MemoryBlobStream coclass (system library): bytes in memory, also the IStream
// that persisted objects write to (readers and writers reach the bytes through Stream).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("4F6A8C0E-2B3D-4E75-97B9-6A8C0E2B4D51")]
    public class MemoryBlobStreamClass : IMemoryBlobStream, IMemoryBlobStreamVariant, IStream
    {
        private MemoryStream m_stream = new MemoryStream();

        /// <summary>The bytes, positioned where the last read or write ended.</summary>
        public MemoryStream Stream { get { return m_stream; } }

        public uint Size { get { return (uint)m_stream.Length; } }

        /// <summary>Takes Size bytes from the caller's "ref bytes[0]".</summary>
        public unsafe void ImportFromMemory(ref byte Data, uint Size)
        {
            byte[] b = new byte[Size];
            fixed (byte* p = &Data)
            {
                for (int i = 0; i < b.Length; i++) b[i] = p[i];
            }
            m_stream = new MemoryStream();
            m_stream.Write(b, 0, b.Length);
            m_stream.Position = 0;
        }

        public void SaveToFile(string fileName)
        {
            File.WriteAllBytes(fileName, m_stream.ToArray());
        }

        public void LoadFromFile(string fileName)
        {
            m_stream = new MemoryStream();
            byte[] b = File.ReadAllBytes(fileName);
            m_stream.Write(b, 0, b.Length);
            m_stream.Position = 0;
        }

        public void ExportToVariant(out object Value)
        {
            Value = m_stream.ToArray();
        }

        public void ImportFromVariant(object Value)
        {
            byte[] b = Value as byte[] ?? new byte[0];
            m_stream = new MemoryStream();
            m_stream.Write(b, 0, b.Length);
            m_stream.Position = 0;
        }
    }
}
