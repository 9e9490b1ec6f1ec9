// Stand-in for the host's subtype storage (geodatabase): code, name, and per-field domain names and
// default values of one subtype of a class of a GdbStore.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbSubtype
    {
        public int Code;
        public string Name;
        public readonly Dictionary<string, string> DomainNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, object> DefaultValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public GdbSubtype(int code, string name)
        {
            Code = code;
            Name = name;
        }
    }
}
