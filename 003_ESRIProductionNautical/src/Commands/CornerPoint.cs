/*
 * Represents one candidate corner of a channel polygon as a green marker in the map's graphics
 * container, with an optional numbered text label shown when it is selected. Enabling and
 * disabling adds and removes the marker, SetSelected replaces the label, and GetDistance measures
 * screen pixels to support click hit-testing.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Commands
{
	[ComVisible(false)]
	[Guid("9DC87BA0-E045-497e-A92C-6B8464269887")]
	public class CornerPoint
	{
		public CornerPoint(IMap map)
		{

			m_ipActiveView = map as IActiveView;
			m_ipPoint = new PointClass();
			m_ipElement = new MarkerElementClass();
			m_bEnabled = true;
			m_bSelected = false;

			var sym = new SimpleMarkerSymbol();

			var kIrgbColour = new RgbColor
			{
				Red = 115,
				Green = 178,
				Blue = 115
			};

			sym.Color = kIrgbColour;

			m_ipElement.Symbol = sym;
		}

		#region Public Methods
		public bool Enabled
		{
			get { return m_bEnabled; }
			// Disabling also clears selection and removes the marker and label, but only if it was
			// enabled; enabling adds the marker at index 0.
			set
			{
				if (value == false)
				{
					m_bSelected = false;
					if (m_bEnabled == true)
					{
						Clear();
					}
				}
				else
				{
					m_ipActiveView.GraphicsContainer.AddElement((IElement) m_ipElement, 0);
				}
				m_bEnabled = value;
			}
		}

		public IPoint Point
		{
			// Moves the marker with the point, because the element holds the point as its
			// geometry.
			set
			{
				m_ipPoint = value;
				((IElement) m_ipElement).Geometry = m_ipPoint;
			}
			get { return m_ipPoint; }
		}

		/// <summary>
		/// Any existing label is deleted first, so at most one label from this corner remains; a
		/// new one is drawn only when selected.
		/// </summary>
		public void SetSelected(bool selected, int selectionNumber)
		{
			try
			{
				m_bSelected = selected;

				IGraphicsContainer graphicsCont = m_ipActiveView.GraphicsContainer;

				if ((graphicsCont != null))
				{
					graphicsCont.Reset();
					IElement element = graphicsCont.Next();

					while ((element != null))
					{
						if ((element == m_ipTxtElement))
						{
							graphicsCont.DeleteElement(element);
						}

						element = graphicsCont.Next();
					}
				}

				if (m_bSelected)
				{
					var font = new stdole.StdFontClass() as stdole.IFontDisp;
					
					font.Name = "Arial";
					font.Size = 16;
					font.Bold = true;

					var color = new RgbColor
					{
						Red = 0,
						Blue = 0,
						Green = 0
					};
					
					var textSym = new TextSymbolClass
					{
						Size = 16,
						Font = font,
						Color = color
					};

					m_ipTxtElement = new TextElementClass();					
					// The label shows selectionNumber, e.g. 2 for the second selected corner.
					m_ipTxtElement.Text = selectionNumber.ToString();
					m_ipTxtElement.ScaleText = true;
					m_ipTxtElement.Symbol = textSym;
					((IElement) m_ipTxtElement).Geometry = m_ipPoint;
					graphicsCont.AddElement((IElement) m_ipTxtElement, 0);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
			}
		}

		public bool GetSelected()
		{
			return m_bSelected;
		}

		/// <summary>
		/// Converts both map points to device pixels and returns their straight-line pixel
		/// distance; for pixels (10,20) and (13,24) this is 5. Returns Double.MaxValue if the
		/// conversion throws.
		/// </summary>
		public double GetDistance(IPoint ipSelPoint)
		{
			double dDistance = Double.MaxValue;

			try
			{
				IPoint selPointScreen = new PointClass();
				IPoint cornerPointScreen = new PointClass();

				int iX;
				int iY;
				m_ipActiveView.ScreenDisplay.DisplayTransformation.FromMapPoint(m_ipPoint, out iX, out iY);

				selPointScreen.X = iX;
				selPointScreen.Y = iY;

				m_ipActiveView.ScreenDisplay.DisplayTransformation.FromMapPoint(ipSelPoint, out iX, out iY);

				cornerPointScreen.X = iX;
				cornerPointScreen.Y = iY;

				dDistance = Math.Sqrt(Math.Pow(cornerPointScreen.X - selPointScreen.X, 2) +
				Math.Pow(cornerPointScreen.Y - selPointScreen.Y, 2));
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
			}

			return dDistance;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Walks the whole graphics container and deletes this corner's marker and label, leaving
		/// other elements in place.
		/// </summary>
		private void Clear()
		{
			try
			{
				IGraphicsContainer graphicsCont = m_ipActiveView.GraphicsContainer;

				if ((graphicsCont != null))
				{
					graphicsCont.Reset();
					IElement element = graphicsCont.Next();

					while ((element != null))
					{
						if ((element == m_ipElement) || (element == m_ipTxtElement))
						{
							graphicsCont.DeleteElement(element);
						}
						element = graphicsCont.Next();
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
			}
		}

		#endregion

		#region Private member variables

		private IActiveView m_ipActiveView;
		private IPoint m_ipPoint;
		private IMarkerElement m_ipElement;
		private ITextElement m_ipTxtElement;
		private bool m_bEnabled;
		private bool m_bSelected;

		#endregion
	}
}
