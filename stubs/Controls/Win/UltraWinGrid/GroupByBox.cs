// Stand-in for the control suite's group-by box of a grid: its settings, kept as set.
namespace Infragistics.Win.UltraWinGrid
{
    public class GroupByBox
    {
        public Infragistics.Win.Appearance Appearance { get; set; }
        public Infragistics.Win.Appearance BandLabelAppearance { get; set; }
        public Infragistics.Win.Appearance PromptAppearance { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public bool Hidden { get; set; }
        public string Prompt { get; set; }
    }
}
