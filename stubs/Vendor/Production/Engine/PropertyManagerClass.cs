// Stand-in for the vendor framework's PropertyManager coclass: the user's properties, held for the life of the process.
using System;
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class PropertyManagerClass : IPropertyManager, PropertyManager
    {
        private static readonly Dictionary<string, object> s_properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        private static string Key(string sProject, string sProperty)
        {
            return sProject + "\u0001" + sProperty;
        }

        private static object Get(string sProject, string sProperty)
        {
            lock (s_properties)
            {
                object value;
                if (!s_properties.TryGetValue(Key(sProject, sProperty), out value))
                    throw new ArgumentException("Property " + sProperty + " of " + sProject + " does not exist.");
                return value;
            }
        }

        private static void Set(string sProject, string sProperty, object value)
        {
            lock (s_properties)
            {
                s_properties[Key(sProject, sProperty)] = value;
            }
        }

        public bool DoesPropertyExist(string sProject, string sProperty)
        {
            lock (s_properties)
            {
                return s_properties.ContainsKey(Key(sProject, sProperty));
            }
        }

        public void DeleteProperty(string sProject, string sProperty)
        {
            lock (s_properties)
            {
                s_properties.Remove(Key(sProject, sProperty));
            }
        }

        public string GetStringProperty(string sProject, string sProperty) { return Convert.ToString(Get(sProject, sProperty)); }
        public void SetStringProperty(string sProject, string sProperty, string sValue) { Set(sProject, sProperty, sValue); }
        public bool GetBooleanProperty(string sProject, string sProperty) { return Convert.ToBoolean(Get(sProject, sProperty)); }
        public void SetBooleanProperty(string sProject, string sProperty, bool bValue) { Set(sProject, sProperty, bValue); }
        public int GetLongProperty(string sProject, string sProperty) { return Convert.ToInt32(Get(sProject, sProperty)); }
        public void SetLongProperty(string sProject, string sProperty, int lValue) { Set(sProject, sProperty, lValue); }
        public double GetDoubleProperty(string sProject, string sProperty) { return Convert.ToDouble(Get(sProject, sProperty)); }
        public void SetDoubleProperty(string sProject, string sProperty, double dValue) { Set(sProject, sProperty, dValue); }
        public ESRI.ArcGIS.esriSystem.IPersist GetBlobProperty(string sProject, string sProperty) { return Get(sProject, sProperty) as ESRI.ArcGIS.esriSystem.IPersist; }
        public void SetBlobProperty(string sProject, string sProperty, object pValue) { Set(sProject, sProperty, pValue); }
    }
}
