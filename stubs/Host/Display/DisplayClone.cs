// Part of the display stand-ins (not a host type): the copy a symbol, colour or callout makes of itself
// (IClone): its fields copied, the symbols, colours and fonts it holds copied in turn.
using System;
using System.Reflection;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Display
{
    public static class DisplayClone
    {
        private static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static IClone Copy(object o) { return (IClone)CopyObject(o); }

        private static object CopyObject(object o)
        {
            object copy = s_memberwise.Invoke(o, null);
            for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(copy);
                    if (v is IClone) f.SetValue(copy, ((IClone)v).Clone());
                    else if (v is stdole.StdFontClass) f.SetValue(copy, CopyObject(v));
                }
            return copy;
        }

        /// <summary>Takes over the fields of another object of the same class.</summary>
        public static void Assign(object target, object src)
        {
            if (src == null || src.GetType() != target.GetType()) throw new ArgumentException("Cannot assign from a different class.");
            IClone copy = Copy(src);
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(target, f.GetValue(copy));
        }

        /// <summary>Equal when of the same class with equal fields (held symbols and colours compared in turn).</summary>
        public static bool Equal(object a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a == null || b == null || a.GetType() != b.GetType()) return false;
            for (Type t = a.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object x = f.GetValue(a), y = f.GetValue(b);
                    if (x is IClone || x is stdole.StdFontClass) { if (!Equal(x, y)) return false; }
                    else if (!Equals(x, y)) return false;
                }
            return true;
        }
    }
}
