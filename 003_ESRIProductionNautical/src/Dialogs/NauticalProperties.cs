using ESRI.Production.Engine;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// The nautical environment settings shared by the tools: one instance, reading and writing
    /// the project properties through the property manager, with an event for listeners to
    /// reload after the settings are saved.
    /// </summary>
    public class NauticalProperties
    {
        public delegate void NauticalPropertiesSavedEvent();

        public event NauticalPropertiesSavedEvent NauticalPropertiesSaved;

        private static NauticalProperties s_oInstance;
        private readonly IPropertyManager m_ipPropertyManager = new PropertyManagerClass();

        private NauticalProperties()
        {
        }

        /// <summary>
        /// The shared instance; bCreateNew replaces it with a fresh one.
        /// </summary>
        public static NauticalProperties GetInstance(bool bCreateNew)
        {
            if (s_oInstance == null || bCreateNew)
            {
                s_oInstance = new NauticalProperties();
            }
            return s_oInstance;
        }

        public IPropertyManager PropertyManager
        {
            get { return m_ipPropertyManager; }
        }
    }
}
