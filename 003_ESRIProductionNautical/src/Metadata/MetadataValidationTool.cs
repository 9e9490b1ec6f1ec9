/*
 * Presents metadata items as dynamic, editable properties for TypeDescriptor-based consumers.
 * DynamicTypeDescriptor holds MetadataCustomProperty objects, and its GetProperties(Attribute[])
 * wraps each one in a MetadataCustomPropertyDescriptor. That descriptor reads and writes the
 * wrapped property's Value directly. When a property is marked as a combo, the descriptor's
 * converter is a CommandTypeConverter, which supplies coded-domain names as an exclusive pick list
 * and formats type 7 values as dates. Validation messages set on each property are read back
 * through the IDataErrorInfo indexer, keyed by category and name.
 */
namespace ESRI.Production.Nautical.Metadata
{
    /// <summary>
    /// Converter returned by MetadataCustomProperty.TConverter for combo properties. It depends on
    /// the context's PropertyDescriptor being a MetadataCustomPropertyDescriptor to find the domain
    /// and data type.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CommandTypeConverter : System.ComponentModel.StringConverter 
    {
        /// <summary>
        /// Gets a value indicating whether this object supports a standard set of values 
        /// that can be picked from a list.
        /// </summary>
        /// <param name="ipContext">An object that provides a format context, which can be 
        /// used to extract additional information about the environment from which this converter is invoked.</param>
        /// <returns>True if the object represented by ipContext supports a standard set of values that can be picked from a list.</returns>
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext ipContext)
        {
            // Standard values are advertised for every context, and the list itself comes from
            // GetStandardValues.
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the property support only standard values.
        /// </summary>
        /// <param name="ipContext">An object that provides a format context, which can be 
        /// used to extract additional information about the environment from which this converter is invoked.</param>
        /// <returns>True if the list of standard values returned from GetStandardValues is an exclusive list.</returns>
        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext ipContext)
        {
            // The list is exclusive, so only the offered names can be chosen and free text is not
            // accepted.
            return true;
        }

        /// <summary>
        /// Converts the given value object to the specified type.
        /// </summary>
        /// <param name="ipContext">An object that provides a format context, which can be 
        /// used to extract additional information about the environment this converter is being invoked from.</param>
        /// <param name="culture">The System.Globalization.CultureInfo to use as the current culture.</param>
        /// <param name="oValue">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext ipContext, System.Globalization.CultureInfo culture, object oValue, System.Type destinationType)
        {
            // Only a type 7 value being converted to string through a
            // MetadataCustomPropertyDescriptor is handled here. Every other combination falls
            // through to StringConverter.
            if (ipContext != null)
            {
                MetadataCustomPropertyDescriptor oMetadataCustomPropertyDescriptor = ipContext.PropertyDescriptor as MetadataCustomPropertyDescriptor;
                if (oMetadataCustomPropertyDescriptor != null)
                {
                    // The empty-string check skips the "" that the MetadataCustomProperty
                    // constructor stores for missing values that are read-only or not type 7. A
                    // non-empty value reaching the cast below must already be a DateTime.
                    if (oMetadataCustomPropertyDescriptor.CustomProperty.Type == 7 && destinationType == typeof(string) && oValue != null && oValue.ToString() != "")
                    {
                        System.DateTime oDateTime = (System.DateTime)oValue;

                        // A value with any non-zero hour, minute or second is shown with date and
                        // time. A midnight value, such as the constructor's DateTime.Today
                        // default, is shown as date only. Milliseconds alone do not count as a
                        // time part.
                        if (oDateTime.Hour > 0 || oDateTime.Minute > 0 || oDateTime.Second > 0)
                        {
                            // Formats with the current thread culture; the culture argument is not
                            // used here.
                            return oDateTime.ToString();
                        }
                        else
                        {
                            // The fixed ja-JP culture gives its short-date pattern, which puts the
                            // year first, whatever the user's culture is.
                            System.Globalization.CultureInfo oCultureInfo = new System.Globalization.CultureInfo ("ja-JP");
                            return oDateTime.ToString("d",oCultureInfo);
                        }
                    }
                }
            }

            // StringConverter's default conversion.
            return base.ConvertTo(ipContext, culture, oValue, destinationType);
        }

        /// <summary>
        /// Supplies the drop-down items: the coded-value names that the MetadataCustomProperty
        /// constructor collected as dictionary keys.
        /// </summary>
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext ipContext)
        {
            MetadataCustomPropertyDescriptor oMetadataCustomPropertyDescriptor = ipContext.PropertyDescriptor as MetadataCustomPropertyDescriptor;
            if (oMetadataCustomPropertyDescriptor != null)
            {
                MetadataCustomProperty oMetadataCustomProperty = oMetadataCustomPropertyDescriptor.CustomProperty;
                if (oMetadataCustomProperty != null)
                {
                    
                    if (oMetadataCustomProperty.DomainDictionary != null)
                    {
                        // The keys are display names, and the constructor also converts a stored
                        // code into its display name. That way the current Value matches one of
                        // the offered items.
                        return new System.ComponentModel.TypeConverter.StandardValuesCollection(oMetadataCustomProperty.DomainDictionary.Keys);
                    }
                }
            }
            // Returned for properties without a coded domain, including type 7 properties that
            // were forced into combo mode.
            return null;
        }
    }

    /// <summary>
    /// Collection of MetadataCustomProperty items that acts as the component handed to a
    /// TypeDescriptor consumer. Most ICustomTypeDescriptor members forward to TypeDescriptor with
    /// noCustomTypeDesc set to true. That flag makes TypeDescriptor read this class by reflection
    /// instead of calling back into these same methods.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("C765C2FF-3FC6-451F-9559-35875A46A543")]
    public class DynamicTypeDescriptor : System.Collections.CollectionBase, System.ComponentModel.ICustomTypeDescriptor, System.ComponentModel.IDataErrorInfo
    {
        public DynamicTypeDescriptor()
        {
        }

        /// <summary>
        /// Duplicates are not rejected. Any exception is passed to ExceptionHandler and not
        /// rethrown, so the caller gets no failure signal.
        /// </summary>
        public void Add(MetadataCustomProperty oMetadataCustomProperty)
        {
            try
            {
                base.List.Add(oMetadataCustomProperty);
            }
            catch (System.Exception oException)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
        }

        /// <summary>
        /// Removes only the first item whose Name (the tag) equals strName. An unknown name does
        /// nothing.
        /// </summary>
        public void Remove(string strName)
        {
            try
            {
                foreach (MetadataCustomProperty oMetadataCustomProperty in this.List)
                {
                    if (oMetadataCustomProperty.Name == strName)
                    {
                        // The list is changed while the foreach enumerator is live, so the loop
                        // must stop right away. Another MoveNext on the modified list would throw.
                        List.Remove(oMetadataCustomProperty);
                        break;
                    }
                }
            }
            catch (System.Exception oException)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
        }

        /// <summary>
        /// The getter casts, so it throws InvalidCastException if a slot holds anything other than
        /// MetadataCustomProperty.
        /// </summary>
        public MetadataCustomProperty this[int iIndex]
        {
            get
            {
                return (MetadataCustomProperty)base.List[iIndex];
            }
            set
            {
                base.List[iIndex] = value;
            }
        }

        #region IDataErrorInfo Members
        /// <summary>
        /// Null means no object-level error; errors are reported per property only.
        /// </summary>
        string System.ComponentModel.IDataErrorInfo.Error
        {
            get { return null; }
        }

        /// <summary>
        /// The key is the category and the name joined by one space; for example, category "A" and
        /// name "B" give "A B". The first match's ValidateMsg is returned. Null is returned if
        /// nothing matches or an exception is handled. Either null or the default "" means no error
        /// to IDataErrorInfo consumers.
        /// </summary>
        string System.ComponentModel.IDataErrorInfo.this[string strUniqueName]
        {
            get 
            {
                try
                {
                    MetadataCustomProperty oTargetMetadataCustomProperty = null;
                    MetadataCustomProperty oMetadataCustomProperty = null;
                    for (int iIndex = 0; iIndex < this.List.Count; iIndex++)
                    {
                        oMetadataCustomProperty = this.List[iIndex] as MetadataCustomProperty;
                        if(oMetadataCustomProperty.Category + " " + oMetadataCustomProperty.Name == strUniqueName)
                        {
                            oTargetMetadataCustomProperty = this.List[iIndex] as MetadataCustomProperty;
                            break;
                        }
                    }
                    if (oTargetMetadataCustomProperty != null)
                    {
                        return oTargetMetadataCustomProperty.ValidateMsg;
                    }
                }
                catch (System.Exception oException)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
                }
                return null;
            }
        }
        #endregion

        #region ICustomTypeDescriptor Members
        /// <summary>
        /// This and the following forwarding members return null after logging when TypeDescriptor
        /// throws. Otherwise they return the reflected description of this collection class itself.
        /// </summary>
        public string GetClassName()
        {
            string strClassName = null;
            try
            {
                strClassName = System.ComponentModel.TypeDescriptor.GetClassName(this, true);
            }
            catch (System.Exception oException)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return strClassName;
        }

        public System.ComponentModel.AttributeCollection GetAttributes()
        {
            System.ComponentModel.AttributeCollection oAttributeCollection = null;
            try
            {
                oAttributeCollection = System.ComponentModel.TypeDescriptor.GetAttributes(this, true);
            }
            catch (System.Exception oException)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return oAttributeCollection;
        }

        public string GetComponentName()
        {
            string strComponentName = null;
            try
            {
                strComponentName = System.ComponentModel.TypeDescriptor.GetComponentName(this, true);
            }
            catch (System.Exception oException)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return strComponentName;
        }

        public System.ComponentModel.TypeConverter GetConverter()
        {
            System.ComponentModel.TypeConverter typeConverter = null;
            try
            {
                typeConverter = System.ComponentModel.TypeDescriptor.GetConverter(this, true);
            }
            catch (System.Exception oException)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return typeConverter;
        }

        public System.ComponentModel.EventDescriptor GetDefaultEvent()
        {
            System.ComponentModel.EventDescriptor oEventDescriptor = null;
            try
            {
                oEventDescriptor = System.ComponentModel.TypeDescriptor.GetDefaultEvent(this, true);
            }
            catch (System.Exception oException)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return oEventDescriptor;
        }

        public System.ComponentModel.PropertyDescriptor GetDefaultProperty()
        {
            System.ComponentModel.PropertyDescriptor oPropertyDescriptor = null;
            try
            {
                oPropertyDescriptor = System.ComponentModel.TypeDescriptor.GetDefaultProperty(this, true);
            }
            catch (System.Exception oException)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return oPropertyDescriptor;
        }

        public object GetEditor(System.Type oEditorBaseType)
        {
            object oObject = null;
            try
            {
                oObject = System.ComponentModel.TypeDescriptor.GetEditor(this, oEditorBaseType, true);
            }
            catch (System.Exception oException)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return oObject;
        }

        public System.ComponentModel.EventDescriptorCollection GetEvents(System.Attribute[] oAttributes)
        {
            System.ComponentModel.EventDescriptorCollection eventDescriptorCollection = null;
            try
            {
                eventDescriptorCollection = System.ComponentModel.TypeDescriptor.GetEvents(this, oAttributes, true);
            }
            catch (System.Exception oException)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return eventDescriptorCollection;
        }

        public System.ComponentModel.EventDescriptorCollection GetEvents()
        {
            System.ComponentModel.EventDescriptorCollection eventDescriptorCollection = null;
            try
            {
                eventDescriptorCollection = System.ComponentModel.TypeDescriptor.GetEvents(this, true);
            }
            catch (System.Exception oException)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return eventDescriptorCollection;
        }

        /// <summary>
        /// Builds one descriptor per list item, in list order. The given attributes are passed to
        /// every descriptor without filtering by them, and the Visible flag is not consulted. No
        /// exception handling is done here.
        /// </summary>
        public System.ComponentModel.PropertyDescriptorCollection GetProperties(System.Attribute[] oAttributes)
        {
            System.ComponentModel.PropertyDescriptor[] propertyDescriptors = new System.ComponentModel.PropertyDescriptor[Count];

            for (int i = 0; i < Count; i++)
            {
                MetadataCustomProperty item = this[i];
                // ref only rebinds the local copy. The descriptor keeps a reference to the same
                // object that sits in the list, so edits through the descriptor change the list
                // item.
                propertyDescriptors[i] = new MetadataCustomPropertyDescriptor(ref item, oAttributes);
            }
            //return the property descriptor collection
            return new System.ComponentModel.PropertyDescriptorCollection(propertyDescriptors);
        }

        /// <summary>
        /// Unlike the overload above, this returns the reflected properties of the collection
        /// class, not the metadata items. Only callers that use the attribute overload see the
        /// dynamic properties.
        /// </summary>
        public System.ComponentModel.PropertyDescriptorCollection GetProperties()
        {
            System.ComponentModel.PropertyDescriptorCollection oPropertyDescriptorCollection = null;
            try
            {
                oPropertyDescriptorCollection = System.ComponentModel.TypeDescriptor.GetProperties(this, true);
            }
            catch (System.Exception oException)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return oPropertyDescriptorCollection;
        }

        /// <summary>
        /// Every descriptor is owned by this collection. The descriptors ignore the component
        /// argument anyway, because they hold their item directly.
        /// </summary>
        public object GetPropertyOwner(System.ComponentModel.PropertyDescriptor oPropertyDescriptor)
        {
            return this;
        }
        #endregion
    }

    /// <summary>
    /// One metadata element shown as a property: its display value, display flags, coded-domain
    /// lookup, validation state, and the IMetadataItem and setter delegate used to write defaults
    /// back.
    /// </summary>
    public class MetadataCustomProperty
    {
        /// <summary>
        /// Drives TConverter: true gives a CommandTypeConverter, false gives null. The constructor
        /// forces it on for coded domains and for type 7.
        /// </summary>
        private bool m_bCombo = false;
        private bool m_bReadOnly = false;
        private bool m_bVisible = true;
        private string m_sAlias = string.Empty;
        private string m_sCategory = "";
        private string m_sDescription = "";
        private string m_sName = string.Empty;
        private string m_sTag = "";
        private ESRI.ArcGIS.Geodatabase.IDomain m_ipDomain;
        private IMetadataItem m_ipMetadataItem = null;
        private object m_oeditor;
        private object m_oValue;
        /// <summary>
        /// Maps each coded-value name to its code. It is null unless the domain is a coded-value
        /// domain.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, object> m_dicDomainValue;
        /// <summary>
        /// Display names in the domain's code order, filled in step with m_dicDomainValue.
        /// </summary>
        private System.Collections.Generic.List<string> m_lstDomainDisplay;
        /// <summary>
        /// Data type code. Type 7 is treated as DateTime by this code, and type 3 values without a
        /// coded domain are turned into strings.
        /// </summary>
        private ushort m_usDataType = 0;
        /// <summary>
        /// Empty by default. It is read back through DynamicTypeDescriptor's IDataErrorInfo
        /// indexer.
        /// </summary>
        private string m_sValidateMsg = "";
        MetadataPropertySetter m_ipMetadataPropertySetter;
        private bool m_bInvalid = false;

        /// <summary>
        /// Name and Tag both come from strTag; Alias is kept separately and becomes the
        /// descriptor's display name. The constructor also rewrites the incoming value as described
        /// below.
        /// </summary>
        public MetadataCustomProperty(string strAlias, object oValue, bool bReadOnly, bool bVisible, bool bCombo, string strTag, string strDescription, string strCategory, ESRI.ArcGIS.Geodatabase.IDomain ipDomain, ushort usDataType, IMetadataItem ipMetadataItem, MetadataPropertySetter ipMetadataPropertySetter)
        {
            m_sAlias = strAlias;
            m_sName = strTag;
            m_oValue = oValue;
            m_bReadOnly = bReadOnly;
            m_bVisible = bVisible;
            m_bCombo = bCombo;
            m_sTag = strTag;
            m_sCategory = strCategory;
            m_sDescription = strDescription;
            m_ipDomain = ipDomain;
            m_usDataType = usDataType;
            m_ipMetadataItem = ipMetadataItem;
            m_ipMetadataPropertySetter = ipMetadataPropertySetter;


            ESRI.ArcGIS.Geodatabase.ICodedValueDomain ipCodedValueDomain = null;
            // Both the class check and the interface cast must succeed before the name/value lists
            // are built.
            if (ipDomain != null && ipDomain is ESRI.ArcGIS.Geodatabase.CodedValueDomain)
            {
                m_dicDomainValue = new System.Collections.Generic.Dictionary<string, object>();
                m_lstDomainDisplay = new System.Collections.Generic.List<string>();
                ipCodedValueDomain = ipDomain as ESRI.ArcGIS.Geodatabase.ICodedValueDomain;
                if(ipCodedValueDomain != null)
                {
                    m_bCombo = true;
                    // Each coded value is recorded. Dictionary.Add throws if two codes share a
                    // name, and that exception leaves the constructor.
                    for (int iIndex = 0; iIndex < ipCodedValueDomain.CodeCount; iIndex++)
                    {
                        string strName = ipCodedValueDomain.get_Name(iIndex);
                        object oVlaue = ipCodedValueDomain.get_Value(iIndex);

                        m_dicDomainValue.Add(strName, oVlaue); // store name and value

                        m_lstDomainDisplay.Add(strName); // display

                        // Replaces a stored code with its display name by comparing string forms.
                        // For example, a value of 2 and the entry ("N", 2) leave Value as "N". If
                        // no code matches, the raw value stays.
                        if (m_oValue != null && m_oValue.ToString() == oVlaue.ToString())
                        {
                            m_oValue = m_lstDomainDisplay[iIndex];
                        }
                    }
                }
            }

            // Type 7 is a combo even without a domain, so it gets CommandTypeConverter's date
            // formatting. Its pick list is null.
            if (usDataType == 7)
            {
                m_bCombo = true;
            }
            if (m_oValue == null)
            {
                // A missing, editable type 7 value defaults to today at midnight. It is written
                // straight back through MetadataItem.Value and the setter delegate, keyed by
                // ElementName. Building the property therefore changes the metadata, and both
                // objects must be non-null in this case.
                if (m_usDataType == 7 && m_bReadOnly == false)
                {
                    System.DateTime oDateTime = System.DateTime.Today;
                    m_oValue = oDateTime;
                    m_ipMetadataItem.Value = m_oValue;
                    m_ipMetadataPropertySetter(m_ipMetadataItem.ElementName, m_ipMetadataItem);

                }
                else
                {
                    // Every other missing value becomes "", which CommandTypeConverter.ConvertTo
                    // skips.
                    string strValue = "";
                    m_oValue = strValue;
                }
                
            }
            else
            { // Convert back from metadata to database value
                if (usDataType == 3)
                {
                    
                    // The string conversion applies only when there is no coded-value domain. With
                    // one, the value is already a display name or an unmatched raw code.
                    if (m_ipDomain == null || ipCodedValueDomain == null)
                    {
                        string strValue = m_oValue.ToString();
                        m_oValue = strValue; // The display value must be string
                    }
                }
            }
        }


        public IMetadataItem MetadataItem
        {
            get { return m_ipMetadataItem; }
        }

        /// <summary>
        /// Null unless the domain is a coded-value domain; CommandTypeConverter.GetStandardValues
        /// relies on that null.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> DomainDictionary
        {
            get { return m_dicDomainValue; }
        }

        public System.Collections.Generic.List<string> DomainDisplayList
        {
            get { return m_lstDomainDisplay; }
        }

        public string get_Tag()
        {
            return m_sTag;
        }

        public string Description
        {
            get
            {
                return m_sDescription;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return m_bReadOnly;
            }
        }

        public ESRI.ArcGIS.Geodatabase.IDomain Domain
        {
            get
            {
                return m_ipDomain;
            }
        }

        public string Name
        {
            get
            {
                return m_sName;
            }
        }

        public string Alias
        {
            get
            {
                return m_sAlias;
            }
        }

        public string Category
        {
            get
            {
                return m_sCategory;
            }
        }

        /// <summary>
        /// A new converter is created on each read. The descriptor's Converter returns this value
        /// as is, so non-combo properties report null.
        /// </summary>
        public System.ComponentModel.TypeConverter TConverter
        {
            get
            {
                if (!m_bCombo)
                    return null;

                return new CommandTypeConverter();
            }
        }

        /// <summary>
        /// Set by callers. When non-null, the descriptor's GetEditor returns it whatever editor
        /// base type is requested.
        /// </summary>
        public object UITypeEditor
        {
            get
            {
                return m_oeditor;
            }
            set
            {
                m_oeditor = value;
            }
        }

        public bool Visible
        {
            get
            {
                return m_bVisible;
            }
        }

        public ushort Type
        {
            get
            {
                return m_usDataType;
            }
        }

        /// <summary>
        /// The setter only stores the value. It neither writes to MetadataItem nor calls the setter
        /// delegate, and it does not validate.
        /// </summary>
        public object Value
        {
            get
            {
                return m_oValue;
            }
            set 
            { 
                m_oValue = value; 
            }
        }

        public string ValidateMsg
        {
            get
            {
                return m_sValidateMsg;
            }
            set
            {
                m_sValidateMsg = value;
            }
        }

        /// <summary>
        /// Exposes the delegate the constructor uses, so callers can push edited values back in the
        /// same way.
        /// </summary>
        public MetadataPropertySetter MetadataPropertySetFunction
        {
            get
            {
                return m_ipMetadataPropertySetter;
            }
        }

        /// <summary>
        /// Only stored here; nothing in this class sets or reads it.
        /// </summary>
        public bool Invalid
        {
            get
            {
                return m_bInvalid;
            }
            set
            {
                m_bInvalid = value;
            }
        }
    }

    /// <summary>
    /// Adapts one MetadataCustomProperty to PropertyDescriptor. All reads and writes go to that one
    /// object, whatever component is passed.
    /// </summary>
    public class MetadataCustomPropertyDescriptor : System.ComponentModel.PropertyDescriptor
    {
        private MetadataCustomProperty m_oMetadataCustomProperty;
        /// <summary>
        /// The base name is the Alias, but Name is overridden below to return the tag-based Name.
        /// </summary>
        public MetadataCustomPropertyDescriptor(ref MetadataCustomProperty oMetadataCustomProperty, System.Attribute[] oAttributes) : base(oMetadataCustomProperty.Alias, oAttributes)
        {
            m_oMetadataCustomProperty = oMetadataCustomProperty;
        }

        public MetadataCustomProperty CustomProperty
        {
            get { return m_oMetadataCustomProperty; }
        }

        /// <summary>
        /// Resetting is not supported, and ResetValue below does nothing.
        /// </summary>
        public override bool CanResetValue(object oComponent)
        {
            return false;
        }

        /// <summary>
        /// No component type is reported, since the value does not come from a member of any type.
        /// </summary>
        public override System.Type ComponentType
        {
            get { return null; }
        }

        /// <summary>
        /// The component is ignored; the wrapped property's current Value is returned.
        /// </summary>
        public override object GetValue(object oComponent)
        {
            return m_oMetadataCustomProperty.Value;
        }

        public override string Description
        {
            get
            {
                return m_oMetadataCustomProperty.Description;
            }
        }

        public override string Category
        {
            get
            {
                return m_oMetadataCustomProperty.Category;
            }
        }

        public override string DisplayName
        {
            get
            {
                return m_oMetadataCustomProperty.Alias;
            }
        }

        public override string Name
        {
            get
            {
                return m_oMetadataCustomProperty.Name;
            }
        }

        public override System.ComponentModel.TypeConverter Converter
        {
            get
            {
                return m_oMetadataCustomProperty.TConverter;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return m_oMetadataCustomProperty.ReadOnly;
            }
        }

        public override void ResetValue(object oComponent)
        {
        }

        /// <summary>
        /// Values are never marked for serialization.
        /// </summary>
        public override bool ShouldSerializeValue(object oComponent)
        {
            return false;
        }

        /// <summary>
        /// Stored without conversion. For coded domains this is the chosen display name, not the
        /// code.
        /// </summary>
        public override void SetValue(object oComponent, object oValue)
        {
            m_oMetadataCustomProperty.Value = oValue;
        }

        /// <summary>
        /// Reports the runtime type of the current value. For example, a DateTime default gives
        /// typeof(DateTime), and a null or converted type 3 value gives typeof(string).
        /// </summary>
        public override System.Type PropertyType
        {
            get 
            {
                System.Type ipStringClass = typeof(string);
                if (m_oMetadataCustomProperty.Value == null)
                    return ipStringClass;

                System.Type ipClass = ipStringClass;
                try
                {
                    // If GetType fails, the exception is logged and the string type in ipClass is
                    // returned.
                    ipClass = m_oMetadataCustomProperty.Value.GetType();
                    return ipClass;
                }
                catch (System.Exception oException)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
                }
                return ipClass;
            }
        }

        /// <summary>
        /// A custom editor set on the property takes priority. Otherwise the base lookup for the
        /// requested editor type is used.
        /// </summary>
        public override object GetEditor(System.Type oEditorBaseType)
        {
            try
            {
                if (m_oMetadataCustomProperty.UITypeEditor != null)
                {
                    return m_oMetadataCustomProperty.UITypeEditor;
                }
            }
            catch (System.Exception oException)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return base.GetEditor(oEditorBaseType);
        }
    }
}
