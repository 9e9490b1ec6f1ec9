namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// A combo box item that shows a text and carries an object.
    /// </summary>
    public class ObjectComboBoxItem
    {
        public ObjectComboBoxItem(string sText, object oCustomObject)
        {
            Text = sText;
            CustomObject = oCustomObject;
        }

        /// <summary>
        /// The text shown in the list.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// The object the item stands for.
        /// </summary>
        public object CustomObject { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
