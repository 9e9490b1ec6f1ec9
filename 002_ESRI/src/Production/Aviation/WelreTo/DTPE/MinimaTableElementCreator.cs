using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
    /// <summary>
    /// Builds the minimums table as one group element: one element per data row stacked bottom-up
    /// from the frame's bottom, with the category header on top.
    /// </summary>
    public class MinimaTableElementCreator 
    {
        private IGraphicsContainer m_ipGC;
        private IDisplay m_ipDisplay;

        public MinimaTableElementCreator(IGraphicsContainer ipGC, IDisplay ipDisplay)
        {
            this.m_ipGC = ipGC;
            this.m_ipDisplay = ipDisplay;
        }

        #region Create Element Methods
        /// <summary>
        /// bDecreasedFont is true if any data row's element came back with a decreased font. On any
        /// exception the handler runs and null is returned.
        /// </summary>
        public IElement CreateElement(IMapFrame ipFrame, IMapFrame ipAirportSketchFrame, MinimaTableData oData, MinimaTableProperties oProperties, out bool bDecreasedFont)
        {
            bDecreasedFont = false;

            try
            {
                // Calculate the frame's left and bottom location on the page
                // Note: We don't use the frame's location info to determine the return element width or height because this 
                // information depends on the number of rows in the table and it is not available at this point in the process. 
                // Because of the number of rows, the return element width will probably be longer than the frame's width.
                IElement ipFrameElement = ipFrame as IElement;
                double dFrameWidth;
                double dFrameHeight;
                double dFrameLeft;
                double dFrameBottom;
                this.QueryElementDimensions(ipFrameElement, out dFrameWidth, out dFrameHeight, out dFrameLeft, out dFrameBottom);

                // Capture the data rows to add to the element. 
                List<MinimaTableRow> oRows = new List<MinimaTableRow>();
                // Rows are ordered before Reset so that NextRow walks them in the configured
                // order.
                oData.OrderRows(oProperties.Order);
                oData.Reset();
                for (MinimaTableRow ipRow = oData.NextRow(); ipRow != null; ipRow = oData.NextRow())
                {
                    MinimaTableRow ipRowToAdd = ipRow;
                    // Merging changes the row in place, so oData's own rows are merged too.
                    ipRowToAdd.MergeCells(oProperties.Categories);

                    oRows.Add(ipRowToAdd);
                }

                // Stacking starts at the bottom, so reversing puts the first ordered row at the
                // top of the table.
                oRows.Reverse();

                // Create elements for each row separately, then move the elements to stack them together to create the MinimaTable element.
                // This approach allows us to move dynamic elements as necessary, for example for a row with the secondary minimums change. 
                List<IElement> eleArray = new List<IElement>();

                // Start adjusting positions at the frame's bottom and left.
                double dBottom = dFrameBottom;

                // Create an element for the header row so that we can find out what the maximum approach text width will be. 
                // This will make all approach text the same length
                MinimaTableRow ipCategoryCharacterRow = new MinimaTableRow(oProperties, oData.Copter);
                MinimaRowElementCreator catRowCreator = new MinimaRowElementCreator(this.m_ipDisplay, ipCategoryCharacterRow, oProperties);
                // The header row is measured first because its category text can be wider than any
                // data row's approach text.
                double dMaxApproachWidth = catRowCreator.GetApproachTextWidth(SizeConstants.Width, dFrameLeft, dBottom); 

                // Find the largest approach text width to use in the creation of each element.
                foreach (MinimaTableRow thisRow in oRows)
                {
                    MinimaRowElementCreator rowCreator = new MinimaRowElementCreator(this.m_ipDisplay, thisRow, oProperties);
                    double dWidth = rowCreator.GetApproachTextWidth(SizeConstants.Width, dFrameLeft, dBottom);
                    if (dWidth > dMaxApproachWidth)
                    {
                        dMaxApproachWidth = dWidth;
                    }
                }

                // Example: if the widest approach text is 1.2 units, every row is built with
                // 1.2278.
                dMaxApproachWidth += SizeConstants.Buffer; // to account for slight differences between row text widths

                // Variable used to maintain a separation between the description rows and the columnar row
                bool bAdjustSecondaryRows = false;

                // Each row is moved so that its bottom sits at dBottom, and dBottom then becomes
                // that row's top. The next row stacks directly above it.
                foreach (MinimaTableRow thisRow in oRows)
                {
                    double dRowWidth;
                    double dRowHeight;
                    double dRowLeft;
                    double dRowBottom;

                    // Set the flag to adjust additional elements right if we have hit a new secondary row, which will need to create 
                    // another row element for the new secondary header row.
                    bAdjustSecondaryRows = bAdjustSecondaryRows || thisRow.Secondary;

                    MinimaRowElementCreator rowCreator = new MinimaRowElementCreator(this.m_ipDisplay, thisRow, oProperties);
                    // A secondary header is inserted above a run of secondary rows. It is placed
                    // at the first non-secondary row that follows, which sits higher because of
                    // the reversal.
                    if (!thisRow.Secondary && bAdjustSecondaryRows) // Insert a new secondary header row
                    {
                        bAdjustSecondaryRows = false;
                        MinimaTableRow headerRow = new MinimaTableRow(oProperties.SecondaryMinimum);
                        MinimaRowElementCreator headerRowCreator = new MinimaRowElementCreator(this.m_ipDisplay, headerRow, oProperties);
                        bool b1;
                        // The header uses the full 3.3125 width rather than dMaxApproachWidth, so
                        // its text is not split into category columns. Its decreased-font flag is
                        // ignored.
                        IElement headerRowElement = headerRowCreator.GetElement(SizeConstants.Width, SizeConstants.Width, dFrameLeft, dBottom, out b1);
                        this.AdjustYPosition(headerRowElement, dBottom);
                        dBottom = this.QueryElementDimensions(headerRowElement, out dRowWidth, out dRowHeight, out dRowLeft, out dRowBottom);
                        eleArray.Add(headerRowElement);
                    }

                    bool decreased;
                    // Every data row gets the same approach width, so the category columns line up
                    // across rows.
                    IElement ipRowElement = rowCreator.GetElement(SizeConstants.Width, dMaxApproachWidth, dFrameLeft, dBottom, out decreased);
                    if (decreased)
                    {
                        bDecreasedFont = true;
                    }
                    this.AdjustYPosition(ipRowElement, dBottom);
                    dBottom = this.QueryElementDimensions(ipRowElement, out dRowWidth, out dRowHeight, out dRowLeft, out dRowBottom);
                    eleArray.Add(ipRowElement);
                }

                // Create the header element so that we can find out how tall the data rows will turn out 
                // in order to align the header element's position with the first data row.
                eleArray.Add(this.CreateHeader(dMaxApproachWidth, dFrameLeft, dBottom, oProperties, oData));

                // To create the Minima Table, add all the elements that make up the MinimaTable to a group element.
                // The group element tells us the overall dimensions before we move the last row (the header row) into position. 
                IGroupElement ipGroup = new GroupElementClass();
                foreach (IElement thisElement in eleArray)
                {
                    // Elements are grouped in stacking order, bottom row first and header last.
                    ipGroup.AddElement(thisElement);
                }

                // Set Name and CustomProperty, so that ProMapAndChartImporter can recognize this MinimaTable from a GraphicsContainerElement object.
                IElementProperties ipGroupEleProp = ipGroup as IElementProperties;
                // The name and the custom property set are what other code uses to recognise this
                // group as a minima table.
                ipGroupEleProp.Name = "Minima Table";
                ipGroupEleProp.CustomProperty = oProperties.GetPropertySet();

                IElement returnElement = ipGroup as IElement;

                // Move the returnElement to the vicinity of the airport sketch in the map first, which will make ProMapAndChartImporter to skip the filtering process.
                this.SnapToAirportSketch(returnElement, ipAirportSketchFrame);

                // Return the group element
                return returnElement;
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
            return null;
        }
        #endregion

        #region Private (Helper) Methods
        /// <summary>
        /// Moves the element vertically so that its bottom equals y, and leaves x unchanged.
        /// </summary>
        private void AdjustYPosition(IElement ipEle, double y)
        {
            try
            {
                // Reposition the element in relation to the new row in the MinimaTable
                double dWidth;
                double dHeight;
                double dLeft;
                double dBottom;
                this.QueryElementDimensions(ipEle, out dWidth, out dHeight, out dLeft, out dBottom);

                ITransform2D ipXform = ipEle as ITransform2D;
                ipXform.Move(0, y - dBottom);
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
        }

        /// <summary>
        /// Snap the MinimaTable element vertically to the bottom of the airport sketch frame
        /// </summary>
        private void SnapToAirportSketch(IElement ipReturnElement, IMapFrame ipAirportSketchFrame)
        {
            try
            {
                // Determine what the airport sketch frame's dimensions and location are
                IElement ipSketchElement = ipAirportSketchFrame as IElement;
                double dSketchWidth;
                double dSketchHeight;
                double dSketchLeft;
                double dSketchBottom;
                this.QueryElementDimensions(ipSketchElement, out dSketchWidth, out dSketchHeight, out dSketchLeft, out dSketchBottom);

                // Determine what the return element's dimensions are
                double dReturnWidth;
                double dReturnHeight;
                double dReturnLeft;
                double dReturnBottom;
                this.QueryElementDimensions(ipReturnElement, out dReturnWidth, out dReturnHeight, out dReturnLeft, out dReturnBottom);

                // Find the delta between the bottom of the airport sketch frame and the bottom of the return element.
                double dY = dSketchBottom - dReturnBottom;//snap to bottom of sketch frame

                // Move the return element
                ITransform2D ipXform = ipReturnElement as ITransform2D;
                ipXform.Move(0, dY);
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
        }

        /// <summary>
        /// Placed with its bottom at dBottom, which is the top of the last stacked row. Its
        /// decreased-font flag is not reported to the caller.
        /// </summary>
        private IElement CreateHeader(double dApproachWidth, double dLeft, double dBottom, MinimaTableProperties oProperties, MinimaTableData oData)
        {
            try
            {
                MinimaTableRow ipCategoryCharacterRow = new MinimaTableRow(oProperties, oData.Copter);
                MinimaRowElementCreator rowCreator = new MinimaRowElementCreator(this.m_ipDisplay, ipCategoryCharacterRow, oProperties);
                bool decreased;
                IElement ipRowElement = rowCreator.GetElement(SizeConstants.Width, dApproachWidth, dLeft, dBottom, out decreased);
                return ipRowElement;
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }

            return null;
        }

        /// <summary>
        /// Query the dimensions for object ipElement; width, height, xmin, and ymin
        /// </summary>
        /// <returns>Return the max Y for the element's bounds in case it is not already known</returns>
        private double QueryElementDimensions(IElement ipElement, out double dWidth, out double dHeight, out double dXMin, out double dYMin)
        {
            //initialize return values to negative to make it clear that the dimensions have not been set
            dWidth = -1;
            dHeight = -1;
            dXMin = -1;
            dYMin = -1;

            try
            {
                IEnvelope ipEnvelope = new EnvelopeClass();
                ipElement.QueryBounds(this.m_ipDisplay, ipEnvelope);
                dWidth = ipEnvelope.Width;
                dHeight = ipEnvelope.Height;
                dXMin = ipEnvelope.XMin;
                dYMin = ipEnvelope.YMin;
                return ipEnvelope.YMax;
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }

            return -1;
        }
        #endregion
    }
}
