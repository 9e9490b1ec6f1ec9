/*
 * Finds BSB note and link elements on a page layout by parsing the XML string stored in each
 * element's CustomProperty. A text element counts as a note when its RT property is exactly "NOTE"
 * and its ELM_ID is not empty; that ELM_ID is the note's GUID. An element counts as a link when
 * its NoteGUID property is not empty, and that value names the note it belongs to.
 * GetAssociatedLinks ties links to a note by comparing these GUID strings.
 */
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical.Common.Utilities
{
    /// <summary>
    /// Utilities namespace for map series notes related methods
    /// </summary>
    public static class BSBUtilities
    {
        // NOTE PROPERTIES
        public const string XML_PROPERTY_NOTE_NAME = "//ELM_METADATA//ElementProperties//RT";
        /// <summary>
        /// The match with this mark is case-sensitive, so "note" or "Note" does not make an element
        /// a note.
        /// </summary>
        public const string XML_PROPERTY_NOTE_MARK = "NOTE";
        public const string XML_PROPERTY_NOTE_VALUE = "//ELM_METADATA//ElementProperties//ELM_ID";

        /// <summary>
        /// A non-empty value at this path is all that makes an element a link. Only GetLinks also
        /// checks the element type.
        /// </summary>
        public const string XML_PROPERTY_LINK_NAME = "//LINK_METADATA//LinkProperties//NoteGUID";

        /// <summary>
        /// GET NOTES
        /// </summary>
        public static IEnumerable<IElement> GetNotes(this IPageLayout pageLayout)
        {
            // Only text elements can be notes. The IsBSBNote test then parses each one's custom
            // XML.
            foreach (var elm in pageLayout.GetElements().Where(elm => elm is ITextElement))
            {
                if (IsBSBNote(elm))
                {
                    yield return elm;
                }
            }

            yield break;
        }

        /// <summary>
        /// GET LINKS
        /// </summary>
        /// <param name="pageLayout"></param>
        /// <returns></returns>
        public static IEnumerable<IElement> GetLinks(this IPageLayout pageLayout)
        {
            // Only marker elements are kept here. GetAssociatedLinks below does not apply this
            // filter.
            foreach (var elm in pageLayout.GetElements().Where(elm => elm is IMarkerElement))
            {
                if (IsBSBLink(elm))
                {
                    yield return elm;
                }
            }

            yield break;
        }

        /// <summary>
        /// returns true if the element is a link
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsBSBLink(IElement element)
        {
            // Elements with no string custom property, or with no NoteGUID in it, give false.
            return !string.IsNullOrEmpty(GetAssociatedNoteGUID(element));
        }

        /// <summary>
        /// returns associated note GUID
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static string GetAssociatedNoteGUID(IElement element)
        {
            // Elements without IElementProperties, or whose CustomProperty is null or not a
            // string, fall through to the null return.
            if (element is IElementProperties)
            {
                object oCustomProperty = ((IElementProperties)element).CustomProperty;
                if (oCustomProperty is string)
                {
                    // SEE IF NOTE ELEMENT
                    ESRI.ArcGIS.Geodatabase.XmlPropertySetClass xmlPropertySet = new XmlPropertySetClass();
                    xmlPropertySet.SetXml((string)oCustomProperty);
                    // A missing or empty NoteGUID ends in null, so callers never get an empty
                    // string back.
                    string xmlElementName = xmlPropertySet.SimpleGetProperty(XML_PROPERTY_LINK_NAME);

                    if (!string.IsNullOrEmpty(xmlElementName))
                    {
                        return xmlElementName;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true if it is a note element
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsBSBNote(this IElement element)
        {
            return !string.IsNullOrEmpty(GetBSBNoteGUID(element));
        }

        /// <summary>
        /// returns GUID id
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static string GetBSBNoteGUID(this IElement element)
        {
            if (element is IElementProperties)
            {
                object oCustomProperty = ((IElementProperties)element).CustomProperty;
                if (oCustomProperty is string)
                {
                    // SEE IF NOTE ELEMENT
                    ESRI.ArcGIS.Geodatabase.XmlPropertySetClass xmlPropertySet = new XmlPropertySetClass();
                    xmlPropertySet.SetXml((string)oCustomProperty);
                    string xmlElementName = xmlPropertySet.SimpleGetProperty(XML_PROPERTY_NOTE_NAME);

                    // string.Compare gives a non-zero result for a null name, so an element
                    // without RT is not a note.
                    if (string.Compare(xmlElementName, XML_PROPERTY_NOTE_MARK) == 0)
                    {
                        // The same XML is parsed a second time into a new property set to read
                        // ELM_ID.
                        ESRI.ArcGIS.Geodatabase.XmlPropertySetClass pSet2 = new XmlPropertySetClass();
                        pSet2.SetXml((string)oCustomProperty);
                        string noteGUID = pSet2.SimpleGetProperty(XML_PROPERTY_NOTE_VALUE);
                        // An element marked as a note but with no ELM_ID is still rejected, so
                        // IsBSBNote returns false for it.
                        if (!string.IsNullOrEmpty(noteGUID))
                        {
                            return noteGUID;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// GET ASSOCIATED LINKS
        /// </summary>
        /// <param name="pageLayout"></param>
        /// <param name="noteGUID"></param>
        /// <returns></returns>
        public static IEnumerable<IElement> GetAssociatedLinks(this IPageLayout pageLayout, string noteGUID)
        {
            // Every element is tested, not only markers. GetAssociatedNoteGUID returns null for
            // anything that is not a link, so a null noteGUID matches all non-link elements. The
            // query is lazy and parses the XML again each time it is enumerated.
            return pageLayout.GetElements().Where(el => GetAssociatedNoteGUID(el) == noteGUID);
        }

    }
}
