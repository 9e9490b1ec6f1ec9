// Stand-in for the vendor framework's StorableObject base class: an object that persists itself to a stream
// (IPersistStream) through its persist stream helper, and clones itself through that persistence.
using System;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Engine
{
    public abstract class StorableObject : IPersistStream, IClone
    {
        protected Guid m_guidCLSID;
        protected IPersistStreamHelper m_oPersistStreamHelper = new PersistStreamHelperClass();

        protected StorableObject()
        {
            m_guidCLSID = GetType().GUID;
        }

        public virtual void Load(IStream pstm)
        {
        }

        public virtual void Save(IStream pstm, int fClearDirty)
        {
        }

        public void GetClassID(out Guid pClassID)
        {
            pClassID = m_guidCLSID;
        }

        public void IsDirty()
        {
        }

        public void GetSizeMax(out _ULARGE_INTEGER pcbSize)
        {
            pcbSize = new _ULARGE_INTEGER();
        }

        /// <summary>A copy made by saving this object and loading a new one of its type.</summary>
        public virtual IClone Clone()
        {
            IClone ipClone = (IClone)Activator.CreateInstance(GetType());
            ipClone.Assign(this);
            return ipClone;
        }

        public virtual void Assign(IClone src)
        {
            IStream ipStream = new MemoryBlobStreamClass();
            ((IPersistStream)src).Save(ipStream, 0);
            ((MemoryBlobStreamClass)ipStream).Stream.Position = 0;
            Load(ipStream);
        }

        public virtual bool IsEqual(IClone other)
        {
            return ReferenceEquals(this, other);
        }

        public virtual bool IsIdentical(IClone other)
        {
            return ReferenceEquals(this, other);
        }
    }
}
