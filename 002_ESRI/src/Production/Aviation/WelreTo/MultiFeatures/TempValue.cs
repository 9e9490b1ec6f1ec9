/*
 * Pairs one field name with a value of any type.
 */
namespace ESRI.Production.Aviation.WelreTo.MultiFeatures
{
	public class TempValue
	{
		public string FieldName { get; set; }
		/// <summary>
		/// Typed as object, so null is accepted too.
		/// </summary>
		public object FieldValue { get; set; }

		public TempValue(string sFieldName, object oFieldValue)
		{
			this.FieldName = sFieldName;
			this.FieldValue = oFieldValue;
		}

	}
}
