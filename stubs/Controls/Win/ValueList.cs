// Stand-in for the control suite's value list: the values a grid cell offers, each with its text.
namespace Infragistics.Win
{
    public class ValueList
    {
        public ValueList()
        {
            ValueListItems = new ValueListItemsCollection();
        }

        public string Key { get; set; }

        public ValueListItemsCollection ValueListItems { get; private set; }
    }
}
