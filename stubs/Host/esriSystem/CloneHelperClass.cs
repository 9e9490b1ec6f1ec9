// Stand-in for the host's clone helper (system library): an object is copied by saving it through IPersistVariant
// (or IPersistStream) and loading what was saved into the target; two objects are equal when they save the same.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ESRI.ArcGIS.esriSystem
{
    public class CloneHelperClass : ICloneHelper, IVBCloneHelper
    {
        public bool IsEqual(IPersist pObject, IPersist pOther)
        {
            if (pObject == null || pOther == null || pObject.GetType() != pOther.GetType())
                return false;
            List<object> a = Save(pObject), b = Save(pOther);
            return a != null && b != null && a.SequenceEqual(b);
        }

        public bool IsIdentical(IPersist pObject, IPersist pOther)
        {
            return ReferenceEquals(pObject, pOther);
        }

        public void Assign(IPersist pSource, IPersist pTarget)
        {
            List<object> values = Save(pSource);
            IPersistVariant target = pTarget as IPersistVariant;
            if (values != null && target != null)
                target.Load(new ListStream(values));
            else if (pSource is IPersistStream && pTarget is IPersistStream)
            {
                MemoryBlobStreamClass stream = new MemoryBlobStreamClass();
                ((IPersistStream)pSource).Save(stream, 0);
                stream.Stream.Position = 0;
                ((IPersistStream)pTarget).Load(stream);
            }
        }

        public object Clone(IPersist pObject)
        {
            IPersist clone = (IPersist)Activator.CreateInstance(pObject.GetType());
            Assign(pObject, clone);
            return clone;
        }

        private static List<object> Save(IPersist pObject)
        {
            IPersistVariant persist = pObject as IPersistVariant;
            if (persist == null)
                return null;
            ListStream stream = new ListStream(new List<object>());
            persist.Save(stream);
            return stream.Values;
        }

        /// <summary>An in-memory variant stream: values written in order and read back in the same order.</summary>
        private class ListStream : IVariantStream
        {
            private int m_position;

            public ListStream(List<object> values) { Values = values; }

            public List<object> Values { get; private set; }

            public object Read() { return m_position < Values.Count ? Values[m_position++] : null; }

            public void Write(object Value) { Values.Add(Value); }
        }
    }
}
