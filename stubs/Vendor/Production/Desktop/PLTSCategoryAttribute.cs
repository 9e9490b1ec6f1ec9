// Stand-in for the vendor framework's localized property category: the category text is the string of the given
// key in the resource class given by type.
using System;
using System.ComponentModel;

namespace ESRI.Production.Desktop
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PLTSCategoryAttribute : CategoryAttribute
    {
        private readonly Type m_resourceType;

        public PLTSCategoryAttribute(string key, Type resourceType) : base(key)
        {
            m_resourceType = resourceType;
        }

        public PLTSCategoryAttribute(string key, int order, Type resourceType) : this(key, resourceType)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return PLTSResourceLookup.GetString(m_resourceType, value) ?? value;
        }
    }
}
