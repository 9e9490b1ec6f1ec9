// Stand-in for the vendor's feature builder parameter coclass: a named input or output of a construction function,
// with its kind, units and value (reset to its default value).
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public class FBParameterClass : IFBParameter
    {
        private object m_vDefaultValue;

        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public string Description { get; private set; }
        public object Value { get; set; }

        /// <summary>The parameter this one refers to (e.g. the point an azimuth is measured from).</summary>
        public string ReferenceParameterName { get; private set; }
        public pltsFBMeasurementType MeasurementType { get; private set; }
        public pltsFBParameterType ParameterType { get; private set; }
        public esriDirectionUnits AngularUnits { get; private set; }
        public pltsFBLinearUnits LinearUnits { get; private set; }
        public bool Hidden { get; private set; }
        public pltsFBValueType ValueType { get; private set; }
        /// <summary>The enumeration the value is taken from (pltsFBParameterListEnumerations), or null.</summary>
        public object Enumeration { get; private set; }

        public void Initialize(string sDisplayName, string sName, string sDescription, string sReferenceParameterName,
            pltsFBMeasurementType eMeasurementType, pltsFBParameterType eParameterType, esriDirectionUnits eAngularUnits,
            pltsFBLinearUnits eLinearUnits, bool bHidden, pltsFBValueType eValueType, object vDefaultValue)
        {
            Set(sDisplayName, sName, sDescription, sReferenceParameterName, eMeasurementType, eParameterType, eAngularUnits, eLinearUnits, bHidden, vDefaultValue);
            ValueType = eValueType;
        }

        public void InitializeEnum(string sDisplayName, string sName, string sDescription, string sReferenceParameterName,
            pltsFBMeasurementType eMeasurementType, pltsFBParameterType eParameterType, esriDirectionUnits eAngularUnits,
            pltsFBLinearUnits eLinearUnits, bool bHidden, object eEnumeration, object vDefaultValue)
        {
            Set(sDisplayName, sName, sDescription, sReferenceParameterName, eMeasurementType, eParameterType, eAngularUnits, eLinearUnits, bHidden, vDefaultValue);
            Enumeration = eEnumeration;
        }

        /// <summary>A magnetic variation parameter: its value is the declination at the reference point.</summary>
        public void InitializeMagVar(string sDisplayName, string sName, string sDescription, string sReferenceParameterName,
            pltsFBMeasurementType eMeasurementType, pltsFBParameterType eParameterType, esriDirectionUnits eAngularUnits,
            pltsFBLinearUnits eLinearUnits, bool bHidden, pltsFBValueType eValueType, object vDefaultValue)
        {
            Initialize(sDisplayName, sName, sDescription, sReferenceParameterName, eMeasurementType, eParameterType, eAngularUnits, eLinearUnits, bHidden, eValueType, vDefaultValue);
        }

        private void Set(string sDisplayName, string sName, string sDescription, string sReferenceParameterName,
            pltsFBMeasurementType eMeasurementType, pltsFBParameterType eParameterType, esriDirectionUnits eAngularUnits,
            pltsFBLinearUnits eLinearUnits, bool bHidden, object vDefaultValue)
        {
            DisplayName = sDisplayName;
            Name = sName;
            Description = sDescription;
            ReferenceParameterName = sReferenceParameterName;
            MeasurementType = eMeasurementType;
            ParameterType = eParameterType;
            AngularUnits = eAngularUnits;
            LinearUnits = eLinearUnits;
            Hidden = bHidden;
            m_vDefaultValue = vDefaultValue;
            Value = vDefaultValue;
        }

        public void Reset()
        {
            Value = m_vDefaultValue;
        }

        /// <summary>A copy with its own value (a value that can clone itself is cloned).</summary>
        internal FBParameterClass Copy()
        {
            FBParameterClass oCopy = (FBParameterClass)MemberwiseClone();
            IClone ipClone = Value as IClone;
            if (ipClone != null)
                oCopy.Value = ipClone.Clone();
            return oCopy;
        }
    }
}
