/*
 * Pairs a matched element with the key of the filter that accepted it; the parameterless
 * constructor plus Initialize lets GraphicsContainerSearch create the object before it knows the
 * key.
 */
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aviation.WelreTo.FrontPanelUpdate
{
    public class GraphicsContainerMatch : IGraphicsContainerMatch
    {
        #region Private Members

        private string m_key;
        private IElement m_element;

        #endregion

        public GraphicsContainerMatch()
        { }

        public GraphicsContainerMatch(string key, IElement element)
        {
            Initialize(key, element);
        }

        #region Public Methods

        /// <summary>
        /// Overwrites both values, so one instance can be pointed at another element and key.
        /// </summary>
        public void Initialize(string key, IElement element)
        {
            m_key = key;
            m_element = element;
        }

        #endregion

        #region IGraphicsContainerMatch Members

        public IElement GetElement()
        {
            return m_element;
        }

        public string GetKey()
        {
            return m_key;
        }

        #endregion
    }
}
