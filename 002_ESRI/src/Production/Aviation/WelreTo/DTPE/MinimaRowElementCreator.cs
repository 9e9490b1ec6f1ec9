/*
 * Lays out one minima table row as a single group element: the approach text cell, then one cell
 * per visible category, each boxed in a frame of the row's height. GetElement asks a
 * MinimaCellElementCreator for every cell and moves an x cursor right by each cell's width. If any
 * category cell needed more than one line, it rebuilds them all with that line count as the
 * minimum. CenterElements then aligns every cell vertically on the approach cell, and
 * FrameElements draws a rectangle around each cell using the width stored on the element and the
 * tallest cell's height. GetApproachTextWidth only measures the approach text.
 */
using System;
using System.Collections.Generic;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
   public class MinimaRowElementCreator
   {
      /// <summary>
      /// Row data; GetElement resets it and walks its cells on every call.
      /// </summary>
      private MinimaTableRow m_oRowData;

      private IDisplay m_ipDisplay;

      /// <summary>
      /// Supplies the category list that sets both the number of columns and the order in which
      /// cells are requested.
      /// </summary>
      private MinimaTableProperties m_ipProperties;

      public MinimaRowElementCreator(IDisplay ipDisplay, MinimaTableRow oRowData, MinimaTableProperties oProperties)
      {
         m_ipDisplay = ipDisplay;
         m_oRowData = oRowData;
         m_ipProperties = oProperties;
      }

      /// <summary>
      /// Measures how wide the approach text is once fitted into dAllowedWidth, with one as the
      /// minimum line count; the element is built under a throwaway name and discarded. Returns -1
      /// if measuring fails, including when the fit fails and yields null.
      /// </summary>
      public double GetApproachTextWidth(double dAllowedWidth, double x, double y)
      {
         try
         {
            MinimaCellElementCreator oApproachCell = new MinimaCellElementCreator (m_ipDisplay, m_oRowData.ApproachText, 1, "placeholder", m_oRowData.Copter);

            bool bDecreasedFont;

            int iLines;

            IElement ipCand = oApproachCell.GetElement(dAllowedWidth, x, y, 1, out bDecreasedFont, out iLines);

            double dWidth, dHeight, dXMin, dYMin;

            QueryElementDimensions(ipCand, out dWidth, out dHeight, out dXMin, out dYMin);

            return dWidth;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return -1;
      }


      /// <summary>
      /// Builds the framed row group. bDecreasedFont reports whether any category cell shrank its
      /// font while being fitted with no minimum line count.
      /// </summary>
      public IElement GetElement(double dAllowedWidth, double dApproachWidth, double x, double y, out bool bDecreasedFont)
      {
         bDecreasedFont = false;
         try
         {
            List<MinimaCellElementCreator> oCellElementCreators = new List<MinimaCellElementCreator>();

            MinimaCellElementCreator oApproachCell = new MinimaCellElementCreator (m_ipDisplay, m_oRowData.ApproachText, 1, DTPEResources.MTApproachElementName, m_oRowData.Copter);

            bool bDecreasedFontApproach;

            int iTextLines;

            // The approach cell gets its own fixed width and no minimum line count, and its
            // font-reduction flag is not passed on.
            IElement ipCand = oApproachCell.GetElement(dApproachWidth, x, y, 0, out bDecreasedFontApproach, out iTextLines);

            // The remaining width is shared equally among categories. Example: allowed 500,
            // approach 200 and five categories give 60 per column, so a cell merged across two
            // columns gets 120.
            double dCatWidth = (dAllowedWidth - dApproachWidth) / m_ipProperties.Categories.Length;

            m_oRowData.Reset();

            MinimaTableCell oCell = m_oRowData.NextCell(m_ipProperties.Categories);
            while (oCell != null)
            {
               // Cells absorbed by a neighbour's merge are hidden, and the neighbour's MergeCount
               // already covers their columns.
               if (oCell.Visible)
               {
                  oCellElementCreators.Add(new MinimaCellElementCreator(m_ipDisplay, oCell.Label, oCell.MergeCount, oCell.Category.ToString(), m_oRowData.Copter));
               }
               oCell = m_oRowData.NextCell(m_ipProperties.Categories);
            }

            List<IElement> oElements = new List<IElement>();

            // Category cells start right after the approach column.
            double dCatXMin = x + dApproachWidth;

            int iMaxLines = 0;

            foreach (MinimaCellElementCreator oCellCreator in oCellElementCreators) 
            {

               bool bLocalDecreased;

               int iLinesForCell;

               IElement ipCatCand = oCellCreator.GetElement(dCatWidth, dCatXMin, y, 0, out bLocalDecreased, out iLinesForCell);

               // The cursor advances by every column the cell spans, which keeps later cells
               // aligned with their categories.
               dCatXMin += (dCatWidth * oCellCreator.MergeCount);

               if (iLinesForCell > iMaxLines)
               {
                  iMaxLines = iLinesForCell;
               }

               if (bLocalDecreased)
               {
                  bDecreasedFont = true;
               }

               oElements.Add(ipCatCand);
            }

            // Second pass: every category cell is rebuilt with iMaxLines as its minimum, so
            // unmerged cells in the row share one line count. Example: if one cell needed 3 lines,
            // a cell that fits on one line is still laid out on 3. Merged cells are exempt because
            // GetElement ignores the minimum for them.
            if (iMaxLines > 1)
            {
               oElements.Clear();

               dCatXMin = x + dApproachWidth;

               foreach (MinimaCellElementCreator oCellCreator in oCellElementCreators)
               {

                  bool bLocalDecreased;

                  int iLinesForCell;

                  IElement ipCatCand = oCellCreator.GetElement(dCatWidth, dCatXMin, y, iMaxLines, out bLocalDecreased, out iLinesForCell);

                  dCatXMin += (dCatWidth * oCellCreator.MergeCount);

                  oElements.Add(ipCatCand);
               }
            }

            // The approach element must be at index 0, because CenterElements aligns everything on
            // the first element.
            oElements.Insert(0, ipCand);

            // The tallest cell's height becomes the height of every frame.
            double dRowHeight = CenterElements(oElements);

            IElement ipReturnElement = FrameElements(oElements, dRowHeight);

            IGroupElement ipGroupElement = new GroupElementClass();

            ipGroupElement.AddElement(ipReturnElement);

            foreach (IElement ipElement in oElements)
            {
               ipGroupElement.AddElement(ipElement);
            }

            IElementProperties ipGroupProperties = (IElementProperties)ipGroupElement;

            ipGroupProperties.Name = m_oRowData.ApproachText;

            return (IElement)ipGroupElement;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return null;
      }

      /// <summary>
      /// Bounds of the element as drawn on m_ipDisplay; the outputs stay -1 when the query fails,
      /// including for a null element.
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
      /// Returns the largest cell height and aligns all vertical centres. The first element is
      /// lifted by half its own height, and its new centre becomes the target every element is
      /// shifted to, including itself with a zero move. Example: a first element 20 high at YMin
      /// 100 moves to YMin 110, giving centre 120. A cell 40 high at YMin 100 stays put, and one 10
      /// high at YMin 100 moves up 15.
      /// </summary>
      private double CenterElements(List<IElement> oElements) 
      {
         try
         {
            double dMaxHeight = 0;

            double dWidth, dHeight, dXMin, dYMin;

            foreach (IElement ipElement in oElements)
            {
               QueryElementDimensions(ipElement, out dWidth, out dHeight, out dXMin, out dYMin);

               if (dHeight > dMaxHeight)
               {
                  dMaxHeight = dHeight;
               }
            }

            QueryElementDimensions(oElements[0], out dWidth, out dHeight, out dXMin, out dYMin);

            ITransform2D ipXForm = (ITransform2D)oElements[0];

            ipXForm.Move(0, dHeight / 2.0);

            QueryElementDimensions(oElements[0], out dWidth, out dHeight, out dXMin, out dYMin);

            double dCenter = dYMin + dHeight / 2.0;

            foreach (IElement ipElement in oElements)
            {
               QueryElementDimensions(ipElement, out dWidth, out dHeight, out dXMin, out dYMin);

               double dOtherCenter = dYMin + dHeight / 2.0;

               ipXForm = (ITransform2D)ipElement;

               ipXForm.Move(0, dCenter - dOtherCenter);
            }

            return dMaxHeight;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return -1;
      }


      /// <summary>
      /// Returns a group with one frame rectangle per element, each using the row height and that
      /// element's CustomProperty as its width. Every element in the list must have gone through
      /// TransformElement, since the cast fails on any other CustomProperty.
      /// </summary>
      private IElement FrameElements(List<IElement> oElements, double dRowHeight) 
      {
         try
         {
            IGroupElement ipGroupElement = new GroupElementClass();

            foreach (IElement ipElement in oElements)
            {
               IEnvelope ipEnv = new EnvelopeClass();

               ipElement.QueryBounds(m_ipDisplay, ipEnv);

               IElementProperties ipProp = (IElementProperties)ipElement;

               double dWidth = (double)ipProp.CustomProperty;

               ipGroupElement.AddElement(FrameSingleElement(ipEnv, dRowHeight, dWidth ));
            }

            return ipGroupElement as IElement;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return null;
      }


      private IElement FrameSingleElement(IEnvelope ipEnv, double dHeight, double dWidth) 
      {
         try
         {
            // Grows the envelope equally on both sides to the target size. Example: text 40 wide
            // in a 60-wide cell gets 10 extra on the left and 10 on the right.
            double dWidthDiff = (dWidth - ipEnv.Width) / 2;
            double dHeightDiff = (dHeight - ipEnv.Height) / 2;

            ipEnv.XMin = ipEnv.XMin - dWidthDiff;
            ipEnv.XMax = ipEnv.XMax + dWidthDiff;
            ipEnv.YMin = ipEnv.YMin - dHeightDiff;
            ipEnv.YMax = ipEnv.YMax + dHeightDiff;

            IElement ipRectangleElement = new RectangleElementClass();
            ipRectangleElement.Geometry = ipEnv;
            IFillShapeElement ipFillSE = ipRectangleElement as IFillShapeElement;

            ISimpleFillSymbol ipSimpleFillSymbol = new SimpleFillSymbolClass();
            // The null fill style leaves the rectangle hollow, so only the black outline at the
            // configured line weight shows.
            ipSimpleFillSymbol.Style = esriSimpleFillStyle.esriSFSNull;

            ILineSymbol ipOutLineSym = new SimpleLineSymbolClass();
            ipOutLineSym.Width = SizeConstants.LineWeight;

            IRgbColor ipColor = new RgbColorClass();
            ipColor.Red = ipColor.Green = ipColor.Blue = 0;
            ipOutLineSym.Color = ipColor;

            ipSimpleFillSymbol.Outline = ipOutLineSym;
            ipFillSE.Symbol = ipSimpleFillSymbol;

            return ipRectangleElement;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return null;
      }

   }
}
