// Stand-in for the host's geoprocessing values (geodatabase): what a value of a tool parameter shares:
// its text form, emptiness and data type.
using System;

namespace ESRI.ArcGIS.Geodatabase
{
    public abstract class GPValueBase : IGPValue
    {
        public abstract IGPDataType DataType { get; }
        public abstract string GetAsText();
        protected abstract void SetText(string text);
        public abstract bool IsEmpty();
        public abstract void Empty();

        /// <summary>Sets the value from text; a message (error) when the text does not fit the type, else null.</summary>
        public IGPMessage SetAsText(string text)
        {
            try
            {
                if (string.IsNullOrEmpty(text)) Empty(); else SetText(text);
                return null;
            }
            catch (FormatException e)
            {
                return new GPMessageClass { Type = esriGPMessageType.esriGPMessageTypeError, Description = e.Message };
            }
        }
    }
}
