/*
 * Base filter that holds a string key, set at construction or through Initialize, and leaves the
 * test of whether an IElement passes to subclasses that override Accept.
 */
using System;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo.FrontPanelUpdate
{
    [ComVisible(false)]
    public class ElementFilter : IElementFilter
    {

        #region Variable declarations

        protected IElement m_element;
        protected string m_key;

        #endregion

        public ElementFilter()
        {
            m_key = "";
            m_element = null;
        }

        public ElementFilter(string key)
        {
            m_key = key;
        }

        /// <summary>
        /// Overwrites any earlier key, so a filter built with the parameterless constructor can be
        /// given its key later.
        /// </summary>
        public void Initialize(string key)
        {
            m_key = key;
        }

        public virtual bool Accept(IElement element)
        {
            // Calling Accept on a plain ElementFilter always throws.
            throw new Exception("This function must be overridden.");
        }

        public string GetKey()
        {
            return m_key;
        }
    }
}
