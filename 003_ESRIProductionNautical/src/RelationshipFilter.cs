/*
 * Pairs the text a filter shows with the value code used to match it. The dialog's combo box
 * displays FilterDisplay and reads FilterValue.
 */
namespace ESRI.Production.Nautical
{
	public class RelationshipFilter
	{
		private string m_sFilterDisplay;
		private string m_sFilterValue;

		public RelationshipFilter(string sDisplay, string sValue)
		{
			m_sFilterDisplay = sDisplay;
			m_sFilterValue = sValue;
		}

		public string FilterDisplay
		{
			get { return m_sFilterDisplay; }
			set { m_sFilterDisplay = value; }
		}

		public string FilterValue
		{
			get { return m_sFilterValue; }
			set { m_sFilterValue = value; }
		}
	}
}
