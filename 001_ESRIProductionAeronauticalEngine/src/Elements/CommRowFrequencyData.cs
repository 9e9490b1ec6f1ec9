/*
 * Reads a frequency record's transmission value and its prefix and suffix description texts from
 * the current field values of an AeroElementData record.
 */
using System;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    class CommRowFrequencyData
    {
        public double FrequencyValue { get; private set; }
        public string PrefixText { get; private set; }
        public string SuffixText { get; private set; }

        public CommRowFrequencyData(AeroElementData oFrequencyData)
        {
            // A failure in any field read or in the conversion goes to ExceptionHandler;
            // properties set before the failure keep their values, and later ones stay at their
            // defaults.
            try
            {
                FrequencyValue = Convert.ToDouble(oFrequencyData.GetFieldData("FREQTRANS_VAL").UpdatedValue.ToString());
                PrefixText = oFrequencyData.GetFieldData("FreqDescPrefix_Txt").UpdatedValue.ToString();
                SuffixText = oFrequencyData.GetFieldData("FreqDescSuffix_Txt").UpdatedValue.ToString();
            }
            catch(Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
    }
}
