// Stand-in for the control suite's font description of an appearance: the settings are kept; nothing is drawn.
namespace Infragistics.Win
{
    public class FontData
    {
        public string Name { get; set; }
        public float SizeInPoints { get; set; }
        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Italic { get; set; }
        public DefaultableBoolean Underline { get; set; }
    }
}
