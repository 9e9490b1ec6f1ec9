// Stand-in for the vendor framework's localized property display name: the string of the given key in the
// resource class given by type.
using System;
using System.ComponentModel;

namespace ESRI.Production.Desktop
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PLTSDisplayNameAttribute : DisplayNameAttribute
    {
        public PLTSDisplayNameAttribute(string key, Type resourceType)
            : base(PLTSResourceLookup.GetString(resourceType, key) ?? key)
        {
        }

        public PLTSDisplayNameAttribute(string key, int order, Type resourceType) : this(key, resourceType)
        {
        }
    }
}
