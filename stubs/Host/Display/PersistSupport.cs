// Part of the display and carto stand-ins (not a host type): how symbols, colours, fonts, elements,
// renderers and label classes persist themselves on a host stream (IPersistStream, on the bytes of a
// MemoryBlobStream): each field by name, with plain values as they are, geometries and spatial references as
// geometry text, persistable objects (with their class name) and lists of them in turn; references to live
// displays and the like are not kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Display
{
    public static class PersistSupport
    {
        private const byte Null = 0, Value = 1, Geometry = 2, SpatialReference = 3, Persisted = 4, List = 5, Dictionary = 6;

        private static Stream StreamOf(IStream pstm)
        {
            // Only a MemoryBlobStreamClass is accepted and any other IStream throws, whereas host
            // objects persist on any COM stream.
            MemoryBlobStreamClass blob = pstm as MemoryBlobStreamClass;
            if (blob == null) throw new ArgumentException("The stream can't be read or written.", "pstm");
            return blob.Stream;
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).OrderBy(f => f.Name))
                    if (!f.IsInitOnly || IsCollection(f.FieldType)) yield return f;
        }

        private static bool IsCollection(Type t) { return typeof(IList).IsAssignableFrom(t) || typeof(IDictionary).IsAssignableFrom(t); }

        public static void Save(object o, IStream pstm)
        {
            BinaryWriter w = new BinaryWriter(StreamOf(pstm));
            List<FieldInfo> fields = Fields(o.GetType()).Where(f => Kept(f.GetValue(o))).ToList();
            w.Write(fields.Count);
            foreach (FieldInfo f in fields)
            {
                // The layout is this stub's own, with each field keyed by class and field name, so
                // streams the host writes can't be loaded here and the host can't read these.
                w.Write(f.DeclaringType.Name + "." + f.Name);
                Write(w, pstm, f.GetValue(o));
            }
        }

        public static void Load(object o, IStream pstm)
        {
            BinaryReader r = new BinaryReader(StreamOf(pstm));
            Dictionary<string, FieldInfo> fields = Fields(o.GetType()).ToDictionary(f => f.DeclaringType.Name + "." + f.Name);
            int n = r.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                string name = r.ReadString();
                FieldInfo f;
                fields.TryGetValue(name, out f);
                object v = Read(r, pstm, f == null ? null : f.GetValue(o));
                if (f == null) continue;
                if (!f.IsInitOnly) f.SetValue(o, v);
                else if (v is Array && f.GetValue(o) is Array && ((Array)v).Length == ((Array)f.GetValue(o)).Length)
                    Array.Copy((Array)v, (Array)f.GetValue(o), ((Array)v).Length);
            }
        }

        /// <summary>What a field keeps: plain values, geometries, persistable objects and their lists.</summary>
        private static bool Kept(object v)
        {
            return v == null || v is string || v.GetType().IsPrimitive || v is decimal || v is Enum || v is IGeometry || v is ISpatialReference
                || v is IPersistStream || v is IList || v is IDictionary;
        }

        private static void Write(BinaryWriter w, IStream pstm, object v)
        {
            if (v == null || !Kept(v)) { w.Write(Null); return; }
            if (v is IGeometry) { w.Write(Geometry); w.Write(GeometryText.Write((IGeometry)v)); return; }
            if (v is ISpatialReference) { w.Write(SpatialReference); w.Write(GeometryText.WriteSpatialReference((ISpatialReference)v)); return; }
            if (v is IPersistStream) { w.Write(Persisted); w.Write(v.GetType().AssemblyQualifiedName); ((IPersistStream)v).Save(pstm, 0); return; }
            if (v is IDictionary)
            {
                IDictionary d = (IDictionary)v;
                w.Write(Dictionary); w.Write(d.Count);
                foreach (DictionaryEntry e in d) { Write(w, pstm, e.Key); Write(w, pstm, e.Value); }
                return;
            }
            if (v is IList)
            {
                IList l = (IList)v;
                w.Write(List); w.Write(v is Array ? v.GetType().AssemblyQualifiedName : ""); w.Write(l.Count);
                foreach (object e in l) Write(w, pstm, e);
                return;
            }
            w.Write(Value);
            w.Write(v.GetType().AssemblyQualifiedName);
            w.Write(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
        }

        private static object Read(BinaryReader r, IStream pstm, object current)
        {
            byte tag = r.ReadByte();
            switch (tag)
            {
                case Null: return null;
                case Geometry: return GeometryText.Read(r.ReadString());
                case SpatialReference: return GeometryText.ReadSpatialReference(r.ReadString());
                case Persisted:
                    {
                        object o = Activator.CreateInstance(Type.GetType(r.ReadString(), true), true);
                        ((IPersistStream)o).Load(pstm);
                        return o;
                    }
                case Dictionary:
                    {
                        int n = r.ReadInt32();
                        IDictionary d = current as IDictionary;
                        if (d != null) d.Clear();
                        for (int i = 0; i < n; i++)
                        {
                            object k = Read(r, pstm, null), v = Read(r, pstm, null);
                            if (d != null) d[k] = v;
                        }
                        return d;
                    }
                case List:
                    {
                        string arrayType = r.ReadString();
                        int n = r.ReadInt32();
                        List<object> items = new List<object>();
                        for (int i = 0; i < n; i++) items.Add(Read(r, pstm, null));
                        if (arrayType.Length > 0)
                        {
                            Array a = Array.CreateInstance(Type.GetType(arrayType, true).GetElementType(), n);
                            for (int i = 0; i < n; i++) a.SetValue(items[i], i);
                            return a;
                        }
                        IList l = current as IList;
                        if (l != null) { l.Clear(); foreach (object o in items) l.Add(o); }
                        return l;
                    }
                default:
                    {
                        Type t = Type.GetType(r.ReadString(), true);
                        string s = r.ReadString();
                        return t.IsEnum ? Enum.Parse(t, s) : Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
                    }
            }
        }
    }
}
