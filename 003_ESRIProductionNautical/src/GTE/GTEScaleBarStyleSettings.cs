using System;
using ESRI.Production.Nautical.Common.Utilities;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ESRI.Production.Nautical.GTE
{
    /// <summary>
    /// Represents the GTE scale bar wizard page style settings.
    /// </summary>
    [Guid("421445FB-53F4-4684-8DCF-286DE57D47DE")]
    public class GTEScaleBarStyleSettings : ICloneable, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the scalebar alignment.
        /// </summary>
        /// <value>The scale bar alignment.</value>
        public GTEScaleBarAlignment GteScaleBarAlignment
        {
            get
            {
                return m_eGteScaleBarAlignment;
            }
            set
            {
                m_eGteScaleBarAlignment = value;
                // The event fires on every assignment, even when the new value equals the old one.
                // The null check skips raising it when nothing is subscribed.
                if (null != PropertyChanged)
                    PropertyChanged(this, new PropertyChangedEventArgs(DotNETUtility.PropertyName<GTEScaleBarStyleSettings, GTEScaleBarAlignment>(x => x.GteScaleBarAlignment)));
            }
        }
        /// <summary>
        /// Gets or sets the name of the font.
        /// </summary>
        /// <value>The name of the font.</value>
        public string FontName
        {
            get
            {
                return m_strFontName;
            }
            set
            {
                m_strFontName = value;
                if (null != PropertyChanged)
                    PropertyChanged(this, new PropertyChangedEventArgs(DotNETUtility.PropertyName<GTEScaleBarStyleSettings, string>(x => x.FontName)));
            }
        }
        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        /// <value>The size of the font.</value>
        public int FontSize
        {
            get
            {
                return m_intFontSize;
            }
            set
            {
                m_intFontSize = value;
                if (null != PropertyChanged)
                    PropertyChanged(this, new PropertyChangedEventArgs(DotNETUtility.PropertyName<GTEScaleBarStyleSettings, int>(x => x.FontSize)));
            }
        }
        /// <summary>
        /// Gets or sets the color of the font.
        /// </summary>
        /// <value>The color of the font.</value>
        public int FontColor
        {
            get
            {
                return m_intFontColor;
            }
            set
            {
                m_intFontColor = value;
                if (null != PropertyChanged)
                    PropertyChanged(this, new PropertyChangedEventArgs(DotNETUtility.PropertyName<GTEScaleBarStyleSettings, int>(x => x.FontColor)));
            }
        }
        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>The color of the background.</value>
        public int BackgroundColor
        {
            get
            {
                return m_intBackgroundColor;
            }
            set
            {
                m_intBackgroundColor = value;
                if (null != PropertyChanged)
                    PropertyChanged(this, new PropertyChangedEventArgs(DotNETUtility.PropertyName<GTEScaleBarStyleSettings, int?>(x => x.BackgroundColor)));
            }
        }

        /// <summary>
        /// The alignment of the scalebar.
        /// </summary>
        private GTEScaleBarAlignment m_eGteScaleBarAlignment;
        /// <summary>
        /// The name of the scalebar font.
        /// </summary>
        private string m_strFontName;
        /// <summary>
        /// The point size of the scalebar font.
        /// </summary>
        private int m_intFontSize;
        /// <summary>
        /// The color of the scalebar font.
        /// </summary>
        private int m_intFontColor;
        /// <summary>
        /// The background color of the scalebar.
        /// </summary>
        private int m_intBackgroundColor;

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // This uses the same five fields as Equals, so equal settings hash alike, and a null
            // font name hashes as an empty string. XOR lets values cancel: font color 255 with
            // background 0 hashes the same as font color 0 with background 255.
            return ((int)m_eGteScaleBarAlignment ^ m_intFontSize ^ m_intFontColor
                ^ m_intBackgroundColor ^ (m_strFontName ?? String.Empty).GetHashCode());
        }
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            GTEScaleBarStyleSettings otherScaleBarStyleSettings = obj as GTEScaleBarStyleSettings;
            // Font names compare by exact, case-sensitive value, so a null name and an empty name
            // are unequal here even though they hash alike. Any field added to the class must be
            // added both here and to GetHashCode.
            if ((otherScaleBarStyleSettings != null)
                && (m_eGteScaleBarAlignment == otherScaleBarStyleSettings.m_eGteScaleBarAlignment)
                && (m_intFontSize == otherScaleBarStyleSettings.m_intFontSize)
                && (m_intFontColor == otherScaleBarStyleSettings.m_intFontColor)
                && (m_intBackgroundColor == otherScaleBarStyleSettings.m_intBackgroundColor)
                && (m_strFontName == otherScaleBarStyleSettings.m_strFontName))
                return true;
            return false;
        }

        /// <summary>
        /// Creates a value copy of the current object.
        /// </summary>
        /// <returns>The created value copy.</returns>
        public object Clone()
        {
            // A shallow copy is enough because every field is a value type or a string. The
            // event's delegate is copied too, so setting a property on the clone notifies the
            // original's subscribers.
            return this.MemberwiseClone();
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// This is raised synchronously from each setter, after the field already holds the new
        /// value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }

}
