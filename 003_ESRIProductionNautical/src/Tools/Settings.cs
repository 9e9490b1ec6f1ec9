using System.Configuration;

namespace ESRI.Production.Nautical.Tools
{
    /// <summary>
    /// User settings of the nautical tools, kept between sessions.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// True when the user asked not to be warned again that a representation rule the move
        /// annotation tool needs is missing.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool MoveAnnotationToolDoNotShowWarning
        {
            get { return (bool)this["MoveAnnotationToolDoNotShowWarning"]; }
            set { this["MoveAnnotationToolDoNotShowWarning"] = value; }
        }
    }
}
