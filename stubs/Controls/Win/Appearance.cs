// Stand-in for the control suite's appearance: colours, font, alignment and image of an element, kept as set.
using System.Drawing;

namespace Infragistics.Win
{
    public class Appearance
    {
        public Appearance()
        {
            FontData = new FontData();
        }

        public Appearance(string key) : this()
        {
            Key = key;
        }

        public string Key { get; set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public object Image { get; set; }
        public FontData FontData { get; private set; }
        public string ForceApplyResources { get; set; }

        public void ResetBackColor()
        {
            BackColor = Color.Empty;
        }

        /// <summary>Releases the appearance (it holds nothing to release).</summary>
        public void Dispose()
        {
        }
    }
}
