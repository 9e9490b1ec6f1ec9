/*
 * Turns one minima table cell's text into a text element that fits a given width, trying narrower
 * layouts one after another. The constructor rewrites the raw text first. GetElement builds a
 * candidate with CreateTextElement, measures it against the display with QueryElementDimensions,
 * and falls back from one line to two (SplitToTwoLines), then three (SplitToThreeLines), then
 * three lines with smaller fonts (ReduceFontSize). The accepted candidate goes through
 * TransformElement, which shifts it and records the cell width that the row builder later reads to
 * draw the cell frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
   public class MinimaCellElementCreator
   {
      /// <summary>
      /// Text after the constructor's rewriting; every layout attempt in GetElement starts from
      /// this value.
      /// </summary>
      private string m_sDataString;

      /// <summary>
      /// Display against which candidate bounds are measured, so all widths compared in GetElement
      /// come from it.
      /// </summary>
      private IDisplay m_ipDisplay;

      /// <summary>
      /// Name stamped on the finished element by TransformElement.
      /// </summary>
      private string m_sElementName;

      public MinimaCellElementCreator(IDisplay ipDisplay, string sData, int iMergeCount, string sElementName, bool bCopter)
      {
         try
         {
            m_ipDisplay = ipDisplay;

            m_sDataString = sData;

            MergeCount = iMergeCount;

            m_sElementName = sElementName;

            // A cell holding the ">NA<" marker, matched case-insensitively, is replaced outright:
            // cells merged across several columns and copter rows get the long wording, and a
            // single-column cell gets the short one.
            if (sData.ToUpper().Contains(">NA<"))
            {
               if (iMergeCount > 1 || bCopter)
               {
                  m_sDataString = "NOT AUTHORIZED";
               }
               else
               {
                  m_sDataString = "NA";
               }
            }
            // Puts a line break right after a leading SIDESTEP keyword, so that word sits on its
            // own line.
            if (sData.StartsWith("SIDESTEP")) 
            {
               m_sDataString = sData.Replace("SIDESTEP", "SIDESTEP" + Environment.NewLine);
            }
            // A trailing '+' is dropped from the displayed text, e.g. "ABC+" becomes "ABC".
            if (sData.EndsWith("+")) 
            {
               m_sDataString = sData.Remove(sData.Length-1);
            }
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
      }


      /// <summary>
      /// Number of category columns this cell spans; GetElement multiplies the allowed width by it.
      /// </summary>
      public int MergeCount
      {
         get;
         private set;
      }


      /// <summary>
      /// Returns the first layout whose measured width fits dAllowedWidth * MergeCount. iLines
      /// reports which stage won: 1 to 3 lines, or 4 for the reduced-font stage, which is also the
      /// only stage that sets bDecreasedFont. iMinLines lets the row builder force unmerged cells
      /// to use at least that many lines; merged cells ignore it. On any failure the handler runs,
      /// null is returned and iLines stays -1.
      /// </summary>
      public IElement GetElement(double dAllowedWidth, double x, double y, int iMinLines, out bool bDecreasedFont, out int iLines)
      {
         bDecreasedFont = false;
         iLines = -1;

         try
         {
            double dTotalAllowedWidth = dAllowedWidth * MergeCount;

            string sText = m_sDataString;

            IElement ipCandidate = CreateTextElement(sText, x, y);

            double dWidth, dHeight, dXMin, dYMin;

            QueryElementDimensions(ipCandidate, out dWidth, out dHeight, out dXMin, out dYMin);

            // Example: with iMinLines = 3 and MergeCount = 1, the one- and two-line candidates are
            // skipped even if they fit, and the three-line candidate is taken if it fits.
            if (dWidth <= dTotalAllowedWidth)
            {
               if (iMinLines < 2 || MergeCount > 1)
               {
                  iLines = 1;

                  return TransformElement(ipCandidate, x, y, dXMin, dYMin, dTotalAllowedWidth);
               }
            }

            string sText2 = SplitToTwoLines(sText);

            ipCandidate = CreateTextElement(sText2, x, y);

            QueryElementDimensions(ipCandidate, out dWidth, out dHeight, out dXMin, out dYMin);

            if (dWidth <= dTotalAllowedWidth)
            {
               if (iMinLines < 3 || MergeCount > 1)
               {
                  iLines = 2;

                  return TransformElement(ipCandidate, x, y, dXMin, dYMin, dTotalAllowedWidth);
               }
            }

            string sText3 = SplitToThreeLines(sText);

            ipCandidate = CreateTextElement(sText3, x, y);

            QueryElementDimensions(ipCandidate, out dWidth, out dHeight, out dXMin, out dYMin);

            if (dWidth <= dTotalAllowedWidth)
            {
               if (iMinLines < 4 || MergeCount > 1)
               {
                  iLines = 3;

                  return TransformElement(ipCandidate, x, y, dXMin, dYMin, dTotalAllowedWidth);
               }
            }

            // The last resort works on the three-line text; ReduceFontSize yields an empty string
            // when it cannot shrink that text, and the check below treats this as failure.
            string sText4 = ReduceFontSize(sText3);

            ipCandidate = CreateTextElement(sText4, x, y);

            QueryElementDimensions(ipCandidate, out dWidth, out dHeight, out dXMin, out dYMin);

            if (!string.IsNullOrEmpty(sText4) && dWidth <= dTotalAllowedWidth)
            {
               iLines = 4;

               bDecreasedFont = true;

               return TransformElement(ipCandidate, x, y, dXMin, dYMin, dTotalAllowedWidth);
            }

            // Thrown so that it reaches the catch below, which means the caller sees null rather
            // than an exception.
            throw new MinimaGeometryException(DTPEResources.MTCouldNotReduce);

         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return null;
      }


      /// <summary>
      /// Each candidate is a new element at (x, y) with the shared text symbol; nothing is reused
      /// between layout attempts.
      /// </summary>
      private IElement CreateTextElement(string sText, double x, double y) 
      {
         try
         {
            ITextElement ipTextElement = new TextElementClass();

            ipTextElement.Text = sText;

            ipTextElement.Symbol = StyleConstants.GetTextSymbol();

            IElement ipElement = (IElement)ipTextElement;

            IPoint ipPoint = new PointClass();

            ipPoint.X = x;
            ipPoint.Y = y;

            ipElement.Geometry = ipPoint;

            return ipElement;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return null;
      }


      /// <summary>
      /// Reads the element's bounds as drawn on m_ipDisplay; all four outputs stay -1 if the query
      /// fails.
      /// </summary>
      private void QueryElementDimensions(IElement ipElement, out double dWidth, out double dHeight, out double dXMin, out double dYMin)
      {
         dWidth = -1;
         dHeight = -1;
         dXMin = -1;
         dYMin = -1;
         try
         {
            IEnvelope ipEnv = new EnvelopeClass();

            ipElement.QueryBounds(m_ipDisplay, ipEnv);

            dWidth = ipEnv.Width;
            dHeight = ipEnv.Height;
            dXMin = ipEnv.XMin;
            dYMin = ipEnv.YMin;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
      }


      /// <summary>
      /// Inserts one line break before the second '&lt;' in the text. Example:
      /// "&lt;a&gt;X&lt;/a&gt;&lt;b&gt;Y&lt;/b&gt;" splits into "a&gt;X", "/a&gt;", "b&gt;Y" and
      /// "/b&gt;", then rejoins as "&lt;a&gt;X", a newline, and "&lt;/a&gt;&lt;b&gt;Y&lt;/b&gt;".
      /// Text with fewer than two non-empty fragments comes back unchanged.
      /// </summary>
      private string SplitToTwoLines(string sText) 
      {
         try
         {
            string[] data = sText.Split(new char[] { '<' }, StringSplitOptions.RemoveEmptyEntries);

            if (data.Length < 2)
            {
               return sText;
            }

            data[0] += Environment.NewLine;

            string sOut = "";
            foreach (string sSplit in data)
            {
               sOut += "<" + sSplit;
            }
            return sOut;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return string.Empty;
      }


      /// <summary>
      /// Builds on the two-line form and then starts a new line before every '(', so the line count
      /// grows with the number of parentheses. Returns an empty string on failure.
      /// </summary>
      private string SplitToThreeLines(string sText) 
      {
         try
         {
            string sText2 = SplitToTwoLines(sText);

            return sText2.Replace("(", Environment.NewLine + "(");
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return string.Empty;
      }


      /// <summary>
      /// Parses the text as XML with no resolver, so nothing external is fetched, and lowers the
      /// size attribute of every fnt element at any depth by one, e.g. 8 becomes 7. Fewer than two
      /// fnt elements, text that is not well-formed XML with a single root, or a fnt element
      /// without size all end in the handler and an empty string.
      /// </summary>
      private string ReduceFontSize(string sText) 
      {
         try
         {
            System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();

            xDoc.XmlResolver = null;

            xDoc.LoadXml(sText);

            System.Xml.XmlNodeList oFontList = xDoc.SelectNodes("//fnt");

            if (oFontList.Count < 2)
            {
               throw new MinimaException (DTPEResources.MTReduceFontSize);
            }
            foreach (System.Xml.XmlNode oNode in oFontList)
            {
               System.Xml.XmlNode oSize = oNode.Attributes.GetNamedItem("size");

               double dSize = Convert.ToDouble(oSize.Value);

               dSize = dSize - 1;

               oSize.Value = Convert.ToString(dSize);
            }
            return xDoc.OuterXml;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return string.Empty;
      }


      /// <summary>
      /// Moves the element right by half of dWidth, the full cell width, and saves that width in
      /// CustomProperty. FrameElements in the row builder casts it back to double to size the
      /// frame, so it must stay a double. Example: text placed at x = 300 in a 120-wide cell moves
      /// 60 to the right, to 360.
      /// </summary>
      private IElement TransformElement(IElement ipElement, double x, double y, double dXMin, double dYMin, double dWidth)
      {
         try
         {
            double dXMove = dWidth / 2;
            double dYMove = 0;

            ITransform2D ipXForm = (ITransform2D)ipElement;
            ipXForm.Move(dXMove, dYMove);

            IElementProperties ipProp = (IElementProperties)ipElement;

            ipProp.CustomProperty = dWidth;
            ipProp.Name = m_sElementName;

            return ipElement;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return null;
      }


   }
}
