// Stand-in for the control suite's grid layout: bands, value lists and the display settings, kept as set.
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridLayout
    {
        public UltraGridLayout()
        {
            Bands = new BandsCollection();
            BandsSerializer = new BandsSerializer(Bands);
            // This stub's grid reads only AllowUpdate from the layout's override, and nothing else
            // set here changes how it shows, unlike the control suite's layout.
            Override = new UltraGridOverride();
            GroupByBox = new GroupByBox();
            ValueLists = new ValueListsCollection();
        }

        public BandsCollection Bands { get; private set; }
        public BandsSerializer BandsSerializer { get; private set; }
        public UltraGridOverride Override { get; private set; }
        public GroupByBox GroupByBox { get; private set; }
        public ValueListsCollection ValueLists { get; private set; }
        public EmptyRowSettings EmptyRowSettings { get; } = new EmptyRowSettings();
        public Infragistics.Win.Appearance Appearance { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public AutoFitStyle AutoFitStyle { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public TabNavigation TabNavigation { get; set; }
        public ViewStyle ViewStyle { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }
    }
}
