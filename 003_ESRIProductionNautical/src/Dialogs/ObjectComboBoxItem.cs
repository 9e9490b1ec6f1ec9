namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// A combo box entry: the text shown and the object it stands for.
    /// </summary>
    public class ObjectComboBoxItem
    {
        private readonly string m_sText;
        private readonly object m_oCustomObject;

        public ObjectComboBoxItem(string sText, object oCustomObject)
        {
            m_sText = sText;
            m_oCustomObject = oCustomObject;
        }

        public string Text
        {
            get { return m_sText; }
        }

        public object CustomObject
        {
            get { return m_oCustomObject; }
        }

        public override string ToString()
        {
            return m_sText;
        }
    }
}
