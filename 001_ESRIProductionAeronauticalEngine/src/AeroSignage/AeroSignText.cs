/*
 * Holds the text and styling of one aeronautical sign and persists it to a COM stream. The object
 * is built either with fixed defaults or from an XML element: the element's child nodes are
 * copied, markup included, into Text, and colours, widths, margins, type and alignment come from
 * attributes matched without regard to case. Each attribute that is missing falls back to the same
 * value the default constructor sets. Save writes a version number and then every field in a fixed
 * order. Load reads that version and reads only the fields that existed at that version, so the
 * write order and the read order must stay the same.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;

using ESRI.Production.Engine;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AeroSignage
{
    /// <summary>
    /// Both constructors copy this GUID into m_guidCLSID through GetType().GUID, so changing it
    /// changes the class identifier the instance reports.
    /// </summary>
    [Guid("386B8F12-35AB-41A9-8DF3-BC285CB9EF26")]
    [ComVisible(true)]
    public class AeroSignText : StorableObject
    {
        #region "Constructor"

        /// <summary>
        /// Defaults are a black background with a 0.2 border, no halo, outline or margins, empty
        /// text, a callout shape, horizontally centred and bottom-aligned. The XML constructor
        /// falls back to these same values when attributes are absent.
        /// </summary>
        public AeroSignText()
        {
            this.m_guidCLSID = this.GetType().GUID;
            BackGround_Red = BackGround_Blue = BackGround_Green = 0;
            BackGround_BorderWidth = 0.2;
            TextOutline_Red = TextOutline_Blue = TextOutline_Green = 0;
            TextOutline_BorderWidth = 0;
            TextOutline_Margin = 0;
            HaloWidth = 0;
            Text = "";
            Top = Bottom = Left = Right = 0;
            SignType = aeroSignType.Callout;
            
            HorizontalAlignment = esriTextHorizontalAlignment.esriTHACenter;
            VerticalAlignment = esriTextVerticalAlignment.esriTVABottom;
        }

        /// <summary>
        /// Builds the sign from markup. For example, &lt;Sign Red="255"
        /// Type="Circle"&gt;A&lt;BR/&gt;B&lt;/Sign&gt; gives Text "A&lt;BR /&gt;B", BackGround_Red
        /// 255, SignType Circle, and defaults for everything else.
        /// </summary>
        public AeroSignText(XElement oElement)
        {
            this.m_guidCLSID = this.GetType().GUID;
            var oBuilder = new StringBuilder();

            // Fragment conformance lets the writer accept a mix of text and elements with no
            // single root. Omitting the declaration and indentation keeps Text limited to the
            // serialized children, with no added whitespace.
            var oSettings = new System.Xml.XmlWriterSettings()
            {
                OmitXmlDeclaration = true,
                Indent = false,
                IndentChars = "",
                NewLineChars = "",
                NewLineHandling = System.Xml.NewLineHandling.None,
                ConformanceLevel = System.Xml.ConformanceLevel.Fragment
            };

            // Disposing the writer at the end of the using block flushes it into oBuilder, which
            // must happen before oBuilder.ToString() is read.
            using (var oXWriter = System.Xml.XmlWriter.Create(oBuilder, oSettings))
            {
                // An element with no child nodes leaves the builder empty, so Text becomes "".
                if (oElement.FirstNode != null)
                {
                    foreach (var oChild in oElement.Nodes())
                    {
                        oChild.WriteTo(oXWriter);
                    }
                }
            }

            Text = oBuilder.ToString();

            // A colour attribute that is absent gives 0. Present values are converted with
            // Convert.ToInt32 and stored without range checks.
            BackGround_Red = GetColorValue(oElement, "Red");
            BackGround_Green = GetColorValue(oElement, "Green");
            BackGround_Blue = GetColorValue(oElement, "Blue");
            BackGround_BorderWidth = GetDoubleValue(oElement, "Width", 0.2);
            HaloWidth = GetDoubleValue(oElement, "Halo", 0);
            Top = GetDoubleValue(oElement, "Top", 0);
            Bottom = GetDoubleValue(oElement, "Bottom", 0);
            Left = GetDoubleValue(oElement, "Left", 0);
            Right = GetDoubleValue(oElement, "Right", 0);
            SignType = GetSignType(oElement);
            HorizontalAlignment = GetHorizontalAlignment(oElement);
            VerticalAlignment = GetVerticalAlignment(oElement);
            TextOutline_Red = GetColorValue(oElement, "Outline_Red");
            TextOutline_Green = GetColorValue(oElement, "Outline_Green");
            TextOutline_Blue = GetColorValue(oElement, "Outline_Blue");
            TextOutline_BorderWidth = GetDoubleValue(oElement, "Outline_Width", 0);
            TextOutline_Margin = GetDoubleValue(oElement, "Outline_Margin", 0);

        }

        /// <summary>
        /// Lower-cases VAlign, so "TOP" and "top" both match. "center" and "centre" are both
        /// accepted. A missing, empty or unknown value gives bottom, the same as the default
        /// constructor.
        /// </summary>
        private esriTextVerticalAlignment GetVerticalAlignment(XElement oElement)
        {
            var oAttribute = GetAttribute(oElement, "VAlign");
            var strAlign = (oAttribute != null && !string.IsNullOrEmpty(oAttribute.Value))? oAttribute.Value.ToLower() : "" ;
            switch (strAlign)
            {
                case "baseline": return esriTextVerticalAlignment.esriTVABaseline;
                case "bottom": return esriTextVerticalAlignment.esriTVABottom;
                case "center": return esriTextVerticalAlignment.esriTVACenter;
                case "centre": return esriTextVerticalAlignment.esriTVACenter;
                case "top": return esriTextVerticalAlignment.esriTVATop;
                default: return esriTextVerticalAlignment.esriTVABottom;
            }
        }

        /// <summary>
        /// Same scheme as the vertical case. A missing, empty or unknown HAlign value gives centre.
        /// </summary>
        private esriTextHorizontalAlignment GetHorizontalAlignment(XElement oElement)
        {
            var oAttribute = GetAttribute(oElement, "HAlign");
            var strAlign = (oAttribute != null && !string.IsNullOrEmpty(oAttribute.Value)) ? oAttribute.Value.ToLower() : "";
            switch (strAlign)
            {
                case "full": return esriTextHorizontalAlignment.esriTHAFull;
                case "left": return esriTextHorizontalAlignment.esriTHALeft;
                case "center": return esriTextHorizontalAlignment.esriTHACenter;
                case "centre": return esriTextHorizontalAlignment.esriTHACenter;
                case "right": return esriTextHorizontalAlignment.esriTHARight;
                default: return esriTextHorizontalAlignment.esriTHACenter;
            }
        }

        /// <summary>
        /// Only the value "circle", in any case, selects Circle. Any other value, or no Type
        /// attribute, gives Callout.
        /// </summary>
        private aeroSignType GetSignType(XElement oElement)
        {
            var oAttribute = GetAttribute(oElement, "Type");
            return (oAttribute != null && !string.IsNullOrEmpty(oAttribute.Value) && oAttribute.Value.ToLower() == "circle") ?  
                aeroSignType.Circle : aeroSignType.Callout;
        }

        private double GetDoubleValue(XElement oElement, string sAttributeName, double dblDefaultValue)
        {
            var oAttribute = GetAttribute(oElement, sAttributeName);
            return (oAttribute != null && !string.IsNullOrEmpty(oAttribute.Value))? System.Convert.ToDouble(oAttribute.Value) : dblDefaultValue;
        }

        /// <summary>
        /// Only a missing attribute falls back to 0. Any present value goes straight to
        /// Convert.ToInt32.
        /// </summary>
        private int GetColorValue(XElement oElement, string sAttributeName)
        {
            var oAttribute = GetAttribute(oElement, sAttributeName);
            return (oAttribute != null)? System.Convert.ToInt32(oAttribute.Value) : 0 ;
        }

        /// <summary>
        /// Compares local names only, lower-cased, so any namespace is ignored. If attributes
        /// differ only in case, such as "Red" and "red", the first one in document order wins.
        /// Returns null when nothing matches.
        /// </summary>
        public static XAttribute GetAttribute(XElement oElement, string _attributeName)
        {
            var oAttribute = oElement.Attributes().FirstOrDefault(o => o.Name.LocalName.ToLower() == _attributeName.ToLower());
            return (oAttribute != null) ? oAttribute : null ;
        }
        #endregion

        /// <summary>
        /// Only Text can be set from outside. Every other property is set only by the constructors
        /// and by Load.
        /// </summary>
        public string Text { get; set; }
        public int BackGround_Red { get; private set; }
        public int BackGround_Green { get; private set; }
        public int BackGround_Blue { get; private set; }
        public double BackGround_BorderWidth { get; private set; }
        public double HaloWidth { get; private set; }
        public double Top { get; private set; }
        public double Bottom { get; private set; }
        public double Left { get; private set; }
        public double Right { get; private set; }
        public aeroSignType SignType { get; private set; }
        public esriTextHorizontalAlignment HorizontalAlignment { get; private set; }
        public esriTextVerticalAlignment VerticalAlignment { get; private set; }

        public int TextOutline_Red { get; private set; }
        public int TextOutline_Green { get; private set; }
        public int TextOutline_Blue { get; private set; }
        public double TextOutline_BorderWidth { get; private set; }
        public double TextOutline_Margin { get; private set; }
        
        /// <summary>
        /// The version written by Save. Appending a field means raising this number, writing the
        /// field after the existing ones, and adding a matching block at the end of Load.
        /// </summary>
        private const int c_Version = 6;

        /// <summary>
        /// Writes the base object's data first, then the version, then the fields in the exact
        /// order Load reads them. Any exception is caught and passed to
        /// ExceptionHandler.HandleException with the class namespace.
        /// </summary>
        public override void Save(IStream pstm, int fClearDirty)
        {
            try
            {
                base.Save(pstm, fClearDirty);

                m_oPersistStreamHelper.SaveInt32(pstm, c_Version); // Version 0
                m_oPersistStreamHelper.SaveInt32(pstm, BackGround_Red);
                m_oPersistStreamHelper.SaveInt32(pstm, BackGround_Green);
                m_oPersistStreamHelper.SaveInt32(pstm, BackGround_Blue);
                m_oPersistStreamHelper.SaveString(pstm, Text);
                m_oPersistStreamHelper.SaveDouble(pstm, BackGround_BorderWidth); // Version 1
                m_oPersistStreamHelper.SaveDouble(pstm, HaloWidth); // Version 2
                m_oPersistStreamHelper.SaveDouble(pstm, Top); // Version 3
                m_oPersistStreamHelper.SaveDouble(pstm, Bottom); // Version 3
                m_oPersistStreamHelper.SaveDouble(pstm, Left); // Version 3
                m_oPersistStreamHelper.SaveDouble(pstm, Right); // Version 3
                // The enums are stored as their integer values. Load casts them straight back, so
                // existing enum member numbers must not change.
                m_oPersistStreamHelper.SaveInt32(pstm, (int) SignType); // Version 4
                m_oPersistStreamHelper.SaveInt32(pstm, (int) HorizontalAlignment); // Version 5
                m_oPersistStreamHelper.SaveInt32(pstm, (int)VerticalAlignment); // Version 5
                m_oPersistStreamHelper.SaveInt32(pstm, TextOutline_Red); // Version 6
                m_oPersistStreamHelper.SaveInt32(pstm, TextOutline_Green); // Version 6
                m_oPersistStreamHelper.SaveInt32(pstm, TextOutline_Blue); // Version 6
                m_oPersistStreamHelper.SaveDouble(pstm, TextOutline_BorderWidth); // Version 6
                m_oPersistStreamHelper.SaveDouble(pstm, TextOutline_Margin); // Version 6
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Reads the base data first, then the version, then field groups in the order Save wrote
        /// them. Each group is read only if the stored version is at least the version that
        /// introduced it.
        /// </summary>
        public override void Load(IStream pstm)
        {

            try
            {
                base.Load(pstm);

                // For example, a stream saved at version 2 restores the colours, text, border
                // width and halo. It stops there, and the margins, type, alignments and outline
                // keep whatever values the object already had.
                int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);
                // Every saved version writes these first four values, so any version of 0 or more
                // reads them.
                if (iVersion >= 0)
                {
                    BackGround_Red = m_oPersistStreamHelper.ReadInt32(pstm);
                    BackGround_Green = m_oPersistStreamHelper.ReadInt32(pstm);
                    BackGround_Blue = m_oPersistStreamHelper.ReadInt32(pstm);
                    Text = m_oPersistStreamHelper.ReadString(pstm);
                }

                if (iVersion >= 1)
                {
                    BackGround_BorderWidth = m_oPersistStreamHelper.ReadDouble(pstm);
                }

                if (iVersion >= 2)
                {
                    HaloWidth = m_oPersistStreamHelper.ReadDouble(pstm);
                }

                if (iVersion >= 3)
                {
                    Top = m_oPersistStreamHelper.ReadDouble(pstm);
                    Bottom = m_oPersistStreamHelper.ReadDouble(pstm);
                    Left = m_oPersistStreamHelper.ReadDouble(pstm);
                    Right = m_oPersistStreamHelper.ReadDouble(pstm);
                }

                if (iVersion >= 4)
                {
                    SignType = (aeroSignType)m_oPersistStreamHelper.ReadInt32(pstm);
                }

                if (iVersion >= 5)
                {
                    HorizontalAlignment = (esriTextHorizontalAlignment)m_oPersistStreamHelper.ReadInt32(pstm);
                    VerticalAlignment = (esriTextVerticalAlignment)m_oPersistStreamHelper.ReadInt32(pstm);
                }

                // Outline colours, width and margin were added last. Streams older than version 6
                // leave them unchanged.
                if (iVersion >= 6)
                {
                    TextOutline_Red = m_oPersistStreamHelper.ReadInt32(pstm);
                    TextOutline_Green = m_oPersistStreamHelper.ReadInt32(pstm);
                    TextOutline_Blue = m_oPersistStreamHelper.ReadInt32(pstm);
                    TextOutline_BorderWidth = m_oPersistStreamHelper.ReadDouble(pstm);
                    TextOutline_Margin = m_oPersistStreamHelper.ReadDouble(pstm);
                }

            }
            catch (Exception ex)
            {
                // A failure while reading is handled the same way as in Save. Fields read before
                // the failure keep their new values.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

    }
}
