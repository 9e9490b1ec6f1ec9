// Stand-in for the control suite's option set: one radio button an item, one checked at a time.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraOptionSet : FlowLayoutPanel, ISupportInitialize
    {
        private int m_iCheckedIndex = -1;

        public UltraOptionSet()
        {
            FlowDirection = FlowDirection.TopDown;
            Items = new ValueListItemsCollection();
        }

        public ValueListItemsCollection Items { get; private set; }
        public new UIElementBorderStyle BorderStyle { get; set; }
        public Appearance ItemAppearance { get; set; }
        public int ItemSpacingVertical { get; set; }

        public int CheckedIndex
        {
            get { return m_iCheckedIndex; }
            set
            {
                m_iCheckedIndex = value;
                for (int i = 0; i < Controls.Count; i++)
                    ((RadioButton)Controls[i]).Checked = i == value;
            }
        }

        /// <summary>The checked item, or null.</summary>
        public ValueListItem CheckedItem
        {
            get { return m_iCheckedIndex >= 0 && m_iCheckedIndex < Items.Count ? Items[m_iCheckedIndex] : null; }
        }

        public void BeginInit()
        {
        }

        /// <summary>Makes the radio buttons of the items.</summary>
        public void EndInit()
        {
            // This stub makes the radio buttons only here, so it never shows items added after
            // EndInit, unlike the control suite's option set, which shows its items as they
            // change.
            Controls.Clear();
            for (int i = 0; i < Items.Count; i++)
            {
                int index = i;
                RadioButton button = new RadioButton { Text = Items[i].DisplayText, AutoSize = true, Checked = i == m_iCheckedIndex };
                button.Margin = new Padding(3, i == 0 ? 3 : ItemSpacingVertical, 3, 3);
                button.CheckedChanged += (sender, e) => { if (((RadioButton)sender).Checked) m_iCheckedIndex = index; };
                Controls.Add(button);
            }
        }
    }
}
