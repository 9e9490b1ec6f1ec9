// Stand-in for the vendor framework's localized property description: the string of the given key in the
// resource class given by type.
using System;
using System.ComponentModel;

namespace ESRI.Production.Desktop
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PLTSDescriptionAttribute : DescriptionAttribute
    {
        public PLTSDescriptionAttribute(string key, Type resourceType)
            : base(PLTSResourceLookup.GetString(resourceType, key) ?? key)
        {
        }
    }
}
