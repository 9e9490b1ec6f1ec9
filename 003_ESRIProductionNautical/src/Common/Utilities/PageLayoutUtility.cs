/*
 * Helpers for placing elements on an ArcGIS page layout. They enumerate its graphics, size a map
 * surround frame from its queried point size, create a map frame, and move an element's envelope
 * to a corner of the focus map's frame or to the page centre. AlignElement shifts an envelope in
 * place. The two IPageLayout extensions shift the element's envelope and then assign it back as
 * the element's geometry. WindowWrapper exposes a raw window handle as an IWin32Window.
 */
using System;
using System.Collections.Generic;

using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Nautical.Common.Utilities
{
    public static class PageLayoutUtility
    {
        public const short PAGE_ORIENTATION_PORTRAIT = 1;
        public const short PAGE_ORIENTATION_LANDSCAPE = 2;
        public enum AlignmentPosition
        { 
            TopLeft,
            TopRight,
            BottomLeft,
            BottomRight
        }

        public static IEnumerable<IElement> GetElements(this IPageLayout ipPageLayout)
        {
            IGraphicsContainer ipGraphicsContainer = (IGraphicsContainer)ipPageLayout;

            // Reset runs only when iteration starts, because the method is lazy. It rewinds the
            // container's shared cursor, so two enumerations running at once over the same layout
            // would disturb each other.
            ipGraphicsContainer.Reset();
            IElement ipElement;
            while ((ipElement = ipGraphicsContainer.Next()) != null)
                yield return ipElement;
        }

        /// <summary>
        /// Calculate the MapSurroundFrame's Envelope
        /// </summary>
        /// <param name="ipMapSurroundFrame"></param>
        /// <param name="units">to convert from Points to your desired output.</param>
        /// <returns></returns>
        public static IEnvelope CalculateEnvelope(this IMapSurroundFrame ipMapSurroundFrame, esriUnits units)
        {
            // A null frame gives a null envelope rather than an exception, so callers must check
            // the result.
            if (ipMapSurroundFrame == null)
                return null;

            IQuerySize ipQuerySize = (IQuerySize)ipMapSurroundFrame.MapSurround;
            double width = 0, height = 0;
            // QuerySize reports the surround's size in points, which is then converted with
            // MathUtility's fixed factors. For example, 144 by 72 with esriInches gives 2 by 1,
            // and a unit missing from that switch keeps the point values.
            ipQuerySize.QuerySize(ref width, ref height);

            width = MathUtility.ConvertPointsToUnits(width, units);
            height = MathUtility.ConvertPointsToUnits(height, units);

            // The envelope sits at the origin 0,0, so only its size matters until a caller moves
            // it.
            IEnvelope envelope = new EnvelopeClass
            {
                XMin = 0,
                YMin = 0,
                XMax = width,
                YMax = height
            };

            return envelope;
        }

        /// <summary>
        /// Create and add a map frame (for new map) to pageLayout.
        /// width and height is in points.
        /// </summary>
        /// <param name="ipPageLayout"></param>
        /// <param name="ipMap"></param>
        /// <param name="strNewMapFrameName"></param>
        /// <param name="dWidth"></param>
        /// <param name="dHeight"></param>
        public static IMapFrame CreateMapFrame(
            IPageLayout ipPageLayout, 
            IMap ipMap, 
            string strNewMapFrameName, 
            double dWidth, double dHeight )
        {
            IEnvelope ipEnvelope = new EnvelopeClass();
            // The new frame's lower-left corner is at the page origin, and its size is taken
            // exactly as passed.
            ipEnvelope.PutCoords(0, 0, dWidth, dHeight);

            IMapFrame mapFrame = new MapFrameClass
            {
                Geometry = ipEnvelope,
                Map = ipMap,
                Name = strNewMapFrameName
            };

            ((IGraphicsContainer)ipPageLayout).AddElement((IElement)mapFrame, 0);
            return mapFrame;
        }

        public static void AlignElement(IEnvelope ipMainEnvelope, IEnvelope ipAlignmentEnvelope, AlignmentPosition alignmentPosition)
        {
            // Move shifts by an offset rather than to an absolute spot. The corners meet only if
            // the aligned envelope starts at 0,0. For example, a 30x20 envelope at the origin,
            // with main XMax 110 and YMax 200, is shifted by (80,180) for TopRight, so its corner
            // lands at (110,200).
            double width = ipAlignmentEnvelope.Width;
            double height = ipAlignmentEnvelope.Height;

            ITransform2D ipTransform2D = (ITransform2D)ipAlignmentEnvelope;

            switch (alignmentPosition)
            {
                case AlignmentPosition.TopLeft:
                    ipTransform2D.Move(ipMainEnvelope.XMin, ipMainEnvelope.YMax - height);
                    break;
                case AlignmentPosition.TopRight:
                    ipTransform2D.Move(ipMainEnvelope.XMax - width, ipMainEnvelope.YMax - height);
                    break;
                case AlignmentPosition.BottomLeft:
                    ipTransform2D.Move(ipMainEnvelope.XMin, ipMainEnvelope.YMin);
                    break;
                case AlignmentPosition.BottomRight:
                    ipTransform2D.Move(ipMainEnvelope.XMax - width, ipMainEnvelope.YMin);
                    break;
                // Reached only by an enum value outside the four named ones, which is then treated
                // as BottomLeft.
                default:
                    ipTransform2D.Move(ipMainEnvelope.XMin, ipMainEnvelope.YMin);
                    break;
            }
        }

        /// <summary>
        /// AlignElementRelatedToFocusMapFrame in page layout.
        /// </summary>
        /// <param name="ipPageLayout"></param>
        /// <param name="ipAlignmentElement"></param>
        public static void AlignElementRelatedToFocusMapFrame(
            this IPageLayout ipPageLayout, 
            IElement ipAlignmentElement, AlignmentPosition alignmentPosition)
        {
            // find focus's MapFrame
            IElement ipMapElement = (IElement)(ipPageLayout as IGraphicsContainer).FindFrame((ipPageLayout as IActiveView).FocusMap);

            // clone the new alignment element geometry
            IEnvelope cloneAlignmentEnvelope = ipAlignmentElement.Geometry.Envelope;

            // Only the local envelope is shifted here; the element keeps its old position until
            // the assignment below. After that the element's geometry is this rectangle.
            AlignElement(ipMapElement.Geometry.Envelope, cloneAlignmentEnvelope, alignmentPosition);

            // move alignment element to new its location.
            ipAlignmentElement.Geometry = cloneAlignmentEnvelope;
        }

        /// <summary>
        /// MoveElementToCenterPageLayout in page layout.
        /// </summary>
        /// <param name="ipPageLayout"></param>
        /// <param name="ipAlignmentElement"></param>
        public static void MoveElementToCenterPageLayout(this IPageLayout ipPageLayout, IElement ipAlignmentElement)
        {
            // The centroid of the layout's visible extent is used as an offset. The element's
            // lower-left corner reaches the centre only when its envelope starts at 0,0.
            IPoint centerPoint = ((IArea)((IActiveView)ipPageLayout).Extent).Centroid;

            IEnvelope cloneAlignmentEnvelope = ipAlignmentElement.Geometry.Envelope;
            ((ITransform2D)cloneAlignmentEnvelope).Move(centerPoint.X, centerPoint.Y);

            // Assigning the shifted envelope back is what actually moves the element.
            ipAlignmentElement.Geometry = cloneAlignmentEnvelope;
        }

    }

    // Create a IWin32Window from a system handle.
    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        /// <summary>
        /// The handle is stored exactly as given, and this class never releases it.
        /// </summary>
        private IntPtr m_hWnd;

        public WindowWrapper(IntPtr handle)
        {
            m_hWnd = handle;
        }

        public IntPtr Handle
        {
            get { return m_hWnd; }
        }
    }
}
