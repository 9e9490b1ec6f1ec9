/*
 * Exposes the diagram effects' sizes, names and parsing values as read-only application settings.
 * The one shared instance comes from Default, and each property looks up its value in the settings
 * store by its own name. When the configuration file gives no value, the property gets the text of
 * its DefaultSettingValue, converted to the property's type. Application scope leaves every
 * property without a setter, so values change only by editing the configuration.
 */
using System.Configuration;

namespace ESRI.Production.Nautical.GeometricEffects.Diagram
{
    /// <summary>
    /// Sizes and names of the diagram geometric effects. A diagram is a dot and a ring round the
    /// point with one arrow for each azimuth/speed pair of the attribute text, the arrow
    /// MillimetersInKnot long for each knot and numbered from PairSequence.
    /// </summary>
    internal sealed class DiagramSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that reads from several threads are serialized; as a
        /// static readonly field it is built once, when the class is first used.
        /// </summary>
        private static readonly DiagramSettings defaultInstance = (DiagramSettings)Synchronized(new DiagramSettings());

        public static DiagramSettings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Diagram A")]
        public string DiagramNameA
        {
            // The indexer key must equal the property name exactly; a key with no matching setting
            // throws SettingsPropertyNotFoundException when read.
            get { return (string)this["DiagramNameA"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Diagram B")]
        public string DiagramNameB
        {
            get { return (string)this["DiagramNameB"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("0")]
        public int CountSkippedValuesDiagramA
        {
            get { return (int)this["CountSkippedValuesDiagramA"]; }
        }

        /// <summary>
        /// The defaults fit together: split on SeparatorSymbol, DefaultParameterValuesB "A;0;0;0"
        /// gives four values, and skipping these two leaves "0;0", the same two values as
        /// DefaultParameterValuesA, which skips none.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("2")]
        public int CountSkippedValuesDiagramB
        {
            get { return (int)this["CountSkippedValuesDiagramB"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("0;0")]
        public string DefaultParameterValuesA
        {
            get { return (string)this["DefaultParameterValuesA"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("A;0;0;0")]
        public string DefaultParameterValuesB
        {
            get { return (string)this["DefaultParameterValuesB"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue(";")]
        public char SeparatorSymbol
        {
            // The stored text is converted to a char, so it has to be exactly one character.
            get { return (char)this["SeparatorSymbol"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("0;1;2;3;4;5;6;7;8;9;10;11;12")]
        public string PairSequence
        {
            get { return (string)this["PairSequence"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("3")]
        public float MillimetersInKnot
        {
            // Worked example: at the default of 3, a speed of 2.5 knots gives an arrow 7.5 mm
            // long.
            get { return (float)this["MillimetersInKnot"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("0.5")]
        public float DotRadiusInMillimetres
        {
            get { return (float)this["DotRadiusInMillimetres"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("5")]
        public float CircleRadiusInMillimetres
        {
            get { return (float)this["CircleRadiusInMillimetres"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("1")]
        public float LabelShiftInMillimeters
        {
            get { return (float)this["LabelShiftInMillimeters"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("0.2")]
        public float LineWidthInMillimeters
        {
            get { return (float)this["LineWidthInMillimeters"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("2")]
        public float ArrowSideLengthInMillimetres
        {
            get { return (float)this["ArrowSideLengthInMillimetres"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("1.5")]
        public float ArrowWidthInMillimetres
        {
            get { return (float)this["ArrowWidthInMillimetres"]; }
        }

        /// <summary>
        /// The version written first when an effect is saved.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("1")]
        public int Version
        {
            get { return (int)this["Version"]; }
        }
    }
}
