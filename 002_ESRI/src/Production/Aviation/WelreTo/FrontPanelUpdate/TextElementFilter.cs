/*
 * Accepts an element only when it is a text element whose text contains a match of the filter's
 * regex, and passes its key to the base ElementFilter. Patterns are compiled to ignore case and in
 * multiline mode, so ^ and $ also match at line breaks within the text.
 */
using System;

using ESRI.ArcGIS.Carto;

using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo.FrontPanelUpdate
{
    [ComVisible(false)]
    public class TextElementFilter : ElementFilter,
        ITextElementFilter
    {
        private Regex m_regex;

        public TextElementFilter(string key, string regex)
            : base(key)
        {
            SetRegex(regex);
        }

        /// <summary>
        /// Replaces the pattern that later Accept calls use.
        /// </summary>
        public void SetRegex(string regex)
        {
            m_regex = new Regex(regex,
                RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }

        public override bool Accept(IElement element)
        {
            if (element == null)
            {
                // A null element throws here rather than being treated as not matching.
                throw new System.NullReferenceException("The element passed in to Accept() was null.");
            }

            if (!(element is ITextElement))
            {
                return false;
            }
            ITextElement textElement = (ITextElement)element;

            Match match = m_regex.Match(textElement.Text);
            if (match.Success)
            {
                return true;
            }
            return false;
        }
    }
}
