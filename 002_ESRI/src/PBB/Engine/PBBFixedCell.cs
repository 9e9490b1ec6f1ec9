/*
 * Places one text cell in a box of fixed size. The text is built and rejected if it is wider than
 * the box, then moved so its center matches the box's center, and framed.
 */
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aviation.WelreTo.DTPE;

namespace PBB.Engine
{
	public class PBBFixedCell:PBBCell
	{
		public PBBFixedCell(string data,
			PBBStyle style,
			bool isFrameVisible,
			IDisplay display,
			double top, 
			double left, 
			double width, 
			double height):
			base(data,style,isFrameVisible,display,top,left)
		{
			m_width = width;
			m_height = height;
		}

		public override IElement GetElement()
		{
			IElement textElement = GetTextElement();
			IEnvelope envelope = GetEnvelope(textElement);

			// The width is rounded to two decimals first; for example, 1.004 in a box of width 1.0
			// passes.
			if (Math.Round(envelope.Width, 2) > m_width)
			{
				throw new PBBGeometryException(DTPEResources.PBBCellTooWide);
			}

			double dx = m_left + (m_width / 2) - (envelope.XMin + (envelope.Width / 2));
			double dy = m_top - (m_height / 2) - (envelope.YMax - (envelope.Height / 2));
			MoveElement(textElement, dx, dy);

			return FrameElement(textElement);
		}
	}
}
