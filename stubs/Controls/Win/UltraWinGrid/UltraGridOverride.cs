// Stand-in for the control suite's grid behaviour and appearance settings; AllowUpdate and AllowAddNew are kept by
// the grid (a grid that does not allow updates is read-only), the rest is kept as set.
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridOverride
    {
        /// <summary>
        /// Appearances stay null until set in this stub, unlike the control suite, which creates an
        /// override's appearance on its first read.
        /// </summary>
        public Infragistics.Win.Appearance ActiveCellAppearance { get; set; }
        public Infragistics.Win.Appearance ActiveRowAppearance { get; set; }
        public Infragistics.Win.Appearance CardAreaAppearance { get; set; }
        public Infragistics.Win.Appearance CellAppearance { get; set; }
        public Infragistics.Win.Appearance GroupByRowAppearance { get; set; }
        public Infragistics.Win.Appearance HeaderAppearance { get; set; }
        public Infragistics.Win.Appearance RowAppearance { get; set; }
        public Infragistics.Win.Appearance TemplateAddRowAppearance { get; set; }
        public AllowAddNew AllowAddNew { get; set; }
        public AllowColMoving AllowColMoving { get; set; }
        public AllowColSwapping AllowColSwapping { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public int CellPadding { get; set; }
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public SelectType SelectTypeCell { get; set; }
        public SelectType SelectTypeCol { get; set; }
        public SelectType SelectTypeRow { get; set; }
        public TipStyle TipStyleScroll { get; set; }
    }
}
