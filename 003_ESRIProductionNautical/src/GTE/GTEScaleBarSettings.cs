/*
 * Holds one set of scale bar division settings: a type name, a scale, units with a caption, and
 * minimum and maximum counts and widths for divisions and subdivisions. Each public setter except
 * TypeName and Scale stores its value and then raises PropertyChanged, so a bound view can follow
 * edits. Equals and GetHashCode compare every stored field, and Clone gives a field-by-field copy
 * to edit apart from the original. With public read/write members, XmlSerializer can write the
 * object to XML and read it back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

using ESRI.Production.Nautical.Common.Utilities;

namespace ESRI.Production.Nautical.GTE
{
    /// <summary>
    /// The Guid attribute gives the class a fixed COM identity that does not change between builds.
    /// </summary>
    [Guid("9CC44FBE-0AE2-4F13-9666-56FB1CC9CC6A")]
    public class GTEScaleBarSettings : ICloneable, INotifyPropertyChanged
    {
        #region Constants

        /// <summary>
        /// Two widths count as equal in Equals when they differ by less than this amount, so tiny
        /// floating-point drift does not make two settings unequal.
        /// </summary>
        private const double PRECISION = 1E-6;

        #endregion Constants

        #region Class Memebers

        private ESRI.ArcGIS.esriSystem.esriUnits m_eUnits;
        private string m_strUnitCaption;
        private int m_intMaxDivisionCount;
        private int m_intMaxSubDivisionCount;
        private double m_dMaxDivisionWidth;
        private int m_intMinDivisionCount;
        private int m_intMinSubDivisionCount;
        /// <summary>
        /// This holds a double despite its name, and Equals compares it with the same tolerance as
        /// the maximum width.
        /// </summary>
        private double m_intMinDivisionWidth;

        #endregion Class Memebers

        #region Public Properties

        /// <summary>
        /// These two are auto-properties, so setting them raises no PropertyChanged, and
        /// XmlSerializer writes them under the element names TypeName and Scale rather than their
        /// member names.
        /// </summary>
        [XmlElement(ElementName = "TypeName")]
        public string m_strTypeName { get; set; }
        [XmlElement(ElementName = "Scale")]
        public int m_intScale { get; set; }

        /// <summary>
        /// Like the other notifying setters, this one raises PropertyChanged on every assignment,
        /// even when the new value equals the old one.
        /// </summary>
        public ESRI.ArcGIS.esriSystem.esriUnits Units
        {
            get
            {
                return m_eUnits;
            }
            set
            {
                m_eUnits = value;

                // The event is null when nobody has subscribed, so the check stops a
                // NullReferenceException. The event name comes from passing a lambda that selects
                // the property to DotNETUtility.PropertyName.
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(DotNETUtility.PropertyName<GTEScaleBarSettings, ESRI.ArcGIS.esriSystem.esriUnits>(x => x.Units)));
            }
        }

        public string UnitCaption
        {
            get
            {
                return m_strUnitCaption;
            }
            set
            {
                m_strUnitCaption = value;

                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(DotNETUtility.PropertyName<GTEScaleBarSettings, string>(x => x.UnitCaption)));
            }
        }

        public int MinDivisionCount
        {
            get
            {
                return m_intMinDivisionCount;
            }
            set
            {
                m_intMinDivisionCount = value;

                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(DotNETUtility.PropertyName<GTEScaleBarSettings, int>(x => x.MinDivisionCount)));
            }
        }

        public int MinSubDivisionCount
        {
            get
            {
                return m_intMinSubDivisionCount;
            }
            set
            {
                m_intMinSubDivisionCount = value;

                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(DotNETUtility.PropertyName<GTEScaleBarSettings, int>(x => x.MinSubDivisionCount)));
            }
        }

        public double MinDivisionWidth
        {
            get
            {
                return m_intMinDivisionWidth;
            }
            set
            {
                m_intMinDivisionWidth = value;

                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(DotNETUtility.PropertyName<GTEScaleBarSettings, double>(x => x.MinDivisionWidth)));
            }
        }

        public int MaxDivisionCount
        {
            get
            {
                return m_intMaxDivisionCount;
            }
            set
            {
                m_intMaxDivisionCount = value;

                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(DotNETUtility.PropertyName<GTEScaleBarSettings, int>(x => x.MaxDivisionCount)));
            }
        }

        public int MaxSubDivisionCount
        {
            get
            {
                return m_intMaxSubDivisionCount;
            }
            set
            {
                m_intMaxSubDivisionCount = value;

                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(DotNETUtility.PropertyName<GTEScaleBarSettings, int>(x => x.MaxSubDivisionCount)));
            }
        }

        public double MaxDivisionWidth
        {
            get
            {
                return m_dMaxDivisionWidth;
            }
            set
            {
                m_dMaxDivisionWidth = value;

                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(DotNETUtility.PropertyName<GTEScaleBarSettings, double>(x => x.MaxDivisionWidth)));
            }
        }

        #endregion Public Properties

        /// <summary>
        /// The as cast yields null for a null argument or another type, and Equals then returns
        /// false. Strings are compared by value, so two null captions match.
        /// </summary>
        public override bool Equals(object obj)
        {
            GTEScaleBarSettings objToCompare = obj as GTEScaleBarSettings;

            // The counts, scale, units and strings must match exactly, but widths only need to be
            // within PRECISION. For example, maximum widths of 2.0 and 2.0000005 differ by 5E-7,
            // which is under 1E-6, so they still match.
            if (null != objToCompare &&
                m_intScale == objToCompare.m_intScale &&
                m_intMaxDivisionCount == objToCompare.m_intMaxDivisionCount && 
                m_intMaxSubDivisionCount == objToCompare.m_intMaxSubDivisionCount && 
                m_intMinDivisionCount == objToCompare.m_intMinDivisionCount &&
                m_intMinSubDivisionCount == objToCompare.m_intMinSubDivisionCount &&
                PRECISION > System.Math.Abs(m_dMaxDivisionWidth - objToCompare.m_dMaxDivisionWidth) &&
                PRECISION > System.Math.Abs(m_intMinDivisionWidth - objToCompare.m_intMinDivisionWidth) &&
                m_strTypeName == objToCompare.m_strTypeName &&
                m_eUnits == objToCompare.m_eUnits &&
                m_strUnitCaption == objToCompare.m_strUnitCaption)
                return true;

            return false;
        }

        /// <summary>
        /// The hash XORs the units cast to int, the scale, the four counts and the hashes of both
        /// widths and both strings.
        /// </summary>
        public override int GetHashCode()
        {
            // A null type name or caption is hashed as an empty string, so a missing value does
            // not throw.
            return ((int)m_eUnits)
                ^ m_intScale
                ^ m_intMaxDivisionCount
                ^ m_intMaxSubDivisionCount
                ^ m_intMinDivisionCount
                ^ m_intMinSubDivisionCount
                ^ m_dMaxDivisionWidth.GetHashCode()
                ^ m_intMinDivisionWidth.GetHashCode()
                ^ (m_strTypeName ?? string.Empty).GetHashCode()
                ^ (m_strUnitCaption ?? string.Empty).GetHashCode();
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. The strings are shared, but they cannot be
        /// changed, and the enum and numbers are copied. The delegate field behind PropertyChanged
        /// is copied too, so the clone starts with the same subscribers.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// XmlSerializer does not write events, so subscribers are not saved with the settings.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
