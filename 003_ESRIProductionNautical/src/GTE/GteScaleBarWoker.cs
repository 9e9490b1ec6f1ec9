/*
 * Fills an ArcGIS graphic table template with a scale bar laid out as a grid: one caption cell at
 * each end, one cell per subdivision between them, and three levels for labels, tick marks and the
 * bar. BuildGraphicTable prepares the table's data content, unit scaling and builder, then
 * FillGteGenericTableTemplate sizes the grid and runs the sizing, border, height, caption and
 * label steps in that order. The steps address cells as (level, cell along the bar) and write
 * through delegate fields. The Reversed methods map those coordinates onto a vertical table whose
 * rows count up from the bottom.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.Connection.Local;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.GTE
{
	/// <summary>
	/// Implements a functionality to build a scale bar by the graphic table.
	/// </summary>
	public sealed partial class GTEScaleBarWoker
	{
		#region Private consts

		/// <summary>
		/// Height of the bar level in millimetres, converted to points in SetLevelHeight.
		/// </summary>
		private const int c_intRowHeightMillimeter = 1;

		private const float c_fDefaultLineWidth = 0.5f;

		/// <summary>
		/// Height given to the tick mark level, passed to the table without conversion.
		/// </summary>
		private const int c_intMarkRowHeight = 3;

		/// <summary>
		/// Cells reserved at each end of the bar for the unit caption; division cells start at this
		/// index.
		/// </summary>
		private const int c_intUnitCaptionCoulmnCount = 1;

		private const int c_intLevelCount = 3;

		private const string c_strHighestLetter = "Q";

		#endregion

		#region Private fields

		private GTEScaleBarSettings m_oGteScaleBarSettings;

		private GTEScaleBarStyleSettings m_oGteScaleBarStyleSettings;

		private IGteGenericTableTemplate m_ipGteGenericTableTemplate;

		private SetLevelHeightSize m_setLevelHeightSizeDelegate;

		private SetCellWidthSize m_setCellWidthSizeDelegate;

		private SetCellBorder m_setCellBorderDelegate;

		private GetCellContent m_getCellContentDelegate;

		private InsertCell m_insertCell;
		#endregion

		#region Properties

		private int ExtremeCellCount => c_intUnitCaptionCoulmnCount;

		private int LevelCount => c_intLevelCount;

		private bool IsFlipped => m_oGteScaleBarStyleSettings.GteScaleBarAlignment == GTEScaleBarAlignment.VerticalRight;

		private bool IsHorizontal => m_oGteScaleBarStyleSettings.GteScaleBarAlignment == GTEScaleBarAlignment.Horizontal;

		/// <summary>
		/// Only VerticalRight reverses the level order, putting the bar at level 0 and labels at
		/// level 2; Horizontal and VerticalLeft put labels at 0, marks at 1 and the bar at 2.
		/// </summary>
		private int ScaleBarLevelIndex => IsFlipped ? 0 : 2;

		private int LabelLevelIndex => IsFlipped ? 2 : 0;

		private int UnitCaptionLevelIndex => LabelLevelIndex;

		private int MarkLevelIndex => IsFlipped ? ScaleBarLevelIndex + 1 : ScaleBarLevelIndex - 1;

		/// <summary>
		/// Text angle for captions and labels: 90 for VerticalLeft, 270 for VerticalRight, and 0
		/// for Horizontal or any other value.
		/// </summary>
		private double RotationAngle
		{
			get
			{
				switch (m_oGteScaleBarStyleSettings.GteScaleBarAlignment)
				{
					case GTEScaleBarAlignment.VerticalRight:
						return 270;
					case GTEScaleBarAlignment.VerticalLeft:
						return 90;
					case GTEScaleBarAlignment.Horizontal:
					default:
						return 0;
				}
			}
		}

		/// <summary>
		/// Cells along the bar are every subdivision of both division groups plus the two caption
		/// cells; for example, 3 major divisions of 2 and 1 minor division of 5 give 6 + 5 + 2 =
		/// 13.
		/// </summary>
		private int RequiredColumnCount
		{
			get
			{
				int intMaxDivisionCount = m_oGteScaleBarSettings.MaxDivisionCount * m_oGteScaleBarSettings.MaxSubDivisionCount;
				int intMinDivisionCount = m_oGteScaleBarSettings.MinDivisionCount * m_oGteScaleBarSettings.MinSubDivisionCount;

				return intMaxDivisionCount + intMinDivisionCount + 2;
			}
		}

		#endregion

		#region Delegates

		/// <summary>
		/// The delegates let the filling steps address cells as (level, cell along the bar),
		/// whatever the table's orientation.
		/// </summary>
		private delegate IGteCellContentElements GetCellContent(int i, int j);

		private delegate void InsertCell(int intIndex, int intCount);

		private delegate void SetCellBorder(int i, int j, gteBorderType eBorderType, ILineSymbol ipBorderSymbol);

		private delegate void SetCellWidthSize(int intCellIndex, double dSize);

		private delegate void SetLevelHeightSize(int intCellIndex, double dSize);

		#endregion

		#region Ctor(s)

		/// <summary>
		/// Initialize instance and empty properties
		/// </summary>
		/// <param name="oGteScaleBarSettings">Scale bar settings container</param>
		/// <param name="oGteScaleBarStyleSettings">Scale bar style settings container</param>
		public GTEScaleBarWoker(GTEScaleBarSettings oGteScaleBarSettings, GTEScaleBarStyleSettings oGteScaleBarStyleSettings)
		{
			// Both containers are required because every layout step reads them.
			if (oGteScaleBarSettings == null)
			{
				throw new ArgumentNullException(Resources.ArgumentNullExceptionMessage);
			}
			if (oGteScaleBarStyleSettings == null)
			{
				throw new ArgumentNullException(Resources.ArgumentNullExceptionMessage);
			}

			m_oGteScaleBarSettings = oGteScaleBarSettings;
			m_oGteScaleBarStyleSettings = oGteScaleBarStyleSettings;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Fill in graphic table by the scale bar
		/// </summary>
		/// <param name="ipGraphicTable">Graphic table</param>
		public void BuildGraphicTable(IGraphicTable ipGraphicTable)
		{
			// A null table is ignored rather than rejected.
			if (ipGraphicTable is null)
			{
				return;
			}

			IMap ipFocusMap = ((IMxDocument) ArcApplication.Application.Document).FocusMap;
			IGteUnitScaler ipGteUnitScaler;
			IGteTableBuilder ipGteTableBuilder;

			// A table without data content gets an empty, non-synchronizing composite definition
			// bound to the focus map.
			if (((IGraphicTableContent) ipGraphicTable).DataContentDefinition is null)
			{
				GteCompositeDataContentDefinitionClass oGteCompositeDataContentDefinition = new GteCompositeDataContentDefinitionClass();
				oGteCompositeDataContentDefinition.Map = ipFocusMap;
				oGteCompositeDataContentDefinition.fields = new GteTableFieldsClass();
				oGteCompositeDataContentDefinition.AutoSynchronize = false;
				((IGraphicTableContent) ipGraphicTable).DataContentDefinition = oGteCompositeDataContentDefinition;
			}

			// Scaling is switched on only along the bar: the along-bar axis uses XY units and is
			// auto-scaled against the focus map, while the cross axis stays in centimetres.
			IGteUnitScalingOptions ipGteUnitScalingOptions = (IGteUnitScalingOptions) ipGraphicTable;
			ipGteUnitScaler = ipGteUnitScalingOptions.Scaler ?? new GteUnitScalerClass();
			ipGteUnitScaler.ReferenceMap = ipFocusMap;
			ipGteUnitScaler.AutoScaling = true;
			ipGteUnitScalingOptions.Scaler = ipGteUnitScaler;
			ipGteUnitScalingOptions.EnableScaling = true;
			ipGteUnitScalingOptions.XUnits = IsHorizontal ? gteUnits.XY : gteUnits.Centimeters;
			ipGteUnitScalingOptions.YUnits = IsHorizontal ? gteUnits.Centimeters : gteUnits.XY;
			ipGteUnitScalingOptions.ScaleDimensions = IsHorizontal ? gteScaleDimensions.X : gteScaleDimensions.Y;

			// An existing builder and template are reused when present, otherwise new ones are
			// created; the template is emptied in FillGteGenericTableTemplate before it is
			// refilled.
			ipGteTableBuilder = ipGraphicTable.TableBuilder ?? new GteInteractiveTableBuilderClass();

			m_ipGteGenericTableTemplate = ((IGteInteractiveTableBuilder) ipGteTableBuilder).Template ?? new GteGenericTableTemplateClass();

			// The template is filled before it is assigned back to the builder and the builder to
			// the table; InvalidateDataContent at the end marks the table content for rebuilding
			// from it.
			FillGteGenericTableTemplate();

			((IGteInteractiveTableBuilder) ipGteTableBuilder).Template = m_ipGteGenericTableTemplate;
			ipGraphicTable.TableBuilder = ipGteTableBuilder;
			SetBackgroundColor(ipGraphicTable);
			((IGraphicTableContent) ipGraphicTable).InvalidateDataContent();
		}

		private void SetBackgroundColor(IGraphicTable ipGraphicTable)
		{
			// A background is added only when the table has none, so an existing one is kept; it
			// is a fill in the style's ARGB background colour with a transparent outline.
			if (((IFrameProperties) ipGraphicTable).Background != null)
			{
				return;
			}

			ISymbolBackground ipSymbolBackground = new SymbolBackgroundClass();

			IColor ipBackgroundColor =
				DisplayUtility.ConvertToEsriColor(Color.FromArgb(m_oGteScaleBarStyleSettings.BackgroundColor), true);
			IColor ipTransparent = DisplayUtility.ConvertToEsriColor(Color.Transparent, true);
			ISimpleLineSymbol ipSimpleLineSymbol = new SimpleLineSymbolClass { Color = ipTransparent };
			ISimpleFillSymbol ipSimpleFillSymbol = new SimpleFillSymbolClass
			{
				Color = ipBackgroundColor,
				Outline = ipSimpleLineSymbol
			};

			ipSymbolBackground.FillSymbol = ipSimpleFillSymbol;
			((IFrameProperties) ipGraphicTable).Background = (IBackground) ipSymbolBackground;
		}

		private void FillGteGenericTableTemplate()
		{
			// SetRotationSupport runs first because every later step writes through the delegate
			// fields, which must be assigned by then.
			SetRotationSupport();

			SetDefaultBorderSymbol();

			m_ipGteGenericTableTemplate.Empty();
			m_ipGteGenericTableTemplate.AddRows(IsHorizontal ? LevelCount : RequiredColumnCount);
			m_ipGteGenericTableTemplate.AddColumns(IsHorizontal ? RequiredColumnCount : LevelCount);

			// SetLabel runs last because it inserts cells, while the index arithmetic of the
			// earlier steps assumes the grid before any insertion.
			SetScaleBarCellSize();
			SetBorder();
			SetLevelHeight();
			SetUnitCaption();
			SetLabel();
		}

		private void SetDefaultBorderSymbol()
		{

			// The default border symbol and its colour are read, the colour's Transparency is set
			// to 0, and both are assigned back so the template receives the changed values.
			ILineSymbol innerLineSymbol = m_ipGteGenericTableTemplate.DefaultBorderSymbol;

			IColor lineBorder = innerLineSymbol.Color;
			lineBorder.Transparency = 0;
			innerLineSymbol.Color = lineBorder;

			m_ipGteGenericTableTemplate.DefaultBorderSymbol = innerLineSymbol;
		}

		private void SetScaleBarCellSize()
		{
			// Each subdivision cell gets its page width: division width divided by subdivisions,
			// then by dCoefficient, the map scale over the points in one unit. At scale 10000 with
			// MinDivisionWidth 100 and 5 subdivisions, each minor cell gets 20 units times
			// points-per-unit divided by 10000; minor cells start at index 1 and major cells
			// follow them.
			double dMapScale = ((IMxDocument) ArcApplication.Application.Document).FocusMap.MapScale;
			double dCoefficient = dMapScale / MathUtility.ConvertUnitsToPoints(1, m_oGteScaleBarSettings.Units);

			double dMinDivisionElementSize = m_oGteScaleBarSettings.MinDivisionWidth / m_oGteScaleBarSettings.MinSubDivisionCount / dCoefficient;
			int intTotalMinDivisionCount = m_oGteScaleBarSettings.MinDivisionCount * m_oGteScaleBarSettings.MinSubDivisionCount;

			for (int i = 0; i < intTotalMinDivisionCount; i++)
			{
				m_setCellWidthSizeDelegate.Invoke(ExtremeCellCount + i, dMinDivisionElementSize);
			}

			double dMaxDivisionElementSize = m_oGteScaleBarSettings.MaxDivisionWidth / m_oGteScaleBarSettings.MaxSubDivisionCount / dCoefficient;
			int intTotalMaxDivisionCount = m_oGteScaleBarSettings.MaxDivisionCount * m_oGteScaleBarSettings.MaxSubDivisionCount;

			for (int i = intTotalMinDivisionCount; i < intTotalMinDivisionCount + intTotalMaxDivisionCount; i++)
			{
				m_setCellWidthSizeDelegate.Invoke(ExtremeCellCount + i, dMaxDivisionElementSize);
			}
		}

		private ISimpleLineSymbol CreateSimpleLineSymbol()
		{
			// Border lines use the RGB of the font colour, dropping alpha, at width 0.5.
			Color color = Color.FromArgb(m_oGteScaleBarStyleSettings.FontColor);
			return new SimpleLineSymbolClass
			{
				Color = new RgbColorClass
				{
					Red = color.R,
					Green = color.G,
					Blue = color.B
				},
				Width = c_fDefaultLineWidth
			};
		}

		private void SetBorder()
		{
			// Every subdivision cell on the bar level is outlined first; ticks on the mark level
			// follow.
			ISimpleLineSymbol ipSimpleLineSymbol = CreateSimpleLineSymbol();

			gteBorderType eCellType = gteBorderType.Outline;

			int intTotalDivisionCellCount = m_oGteScaleBarSettings.MinSubDivisionCount * m_oGteScaleBarSettings.MinDivisionCount + m_oGteScaleBarSettings.MaxSubDivisionCount * m_oGteScaleBarSettings.MaxDivisionCount;
			for (int j = ExtremeCellCount; j < ExtremeCellCount + intTotalDivisionCellCount; j++)
			{
				m_setCellBorderDelegate.Invoke(ScaleBarLevelIndex, j, eCellType, ipSimpleLineSymbol);
			}

			// Tick marks are drawn as one border edge on the mark level, on the leading edge of
			// the cell where each division starts.
			eCellType = IsHorizontal ? gteBorderType.Left : gteBorderType.Bottom;

			// One tick marks the start of each minor division: cells 1, 1 + MinSubDivisionCount,
			// and so on.
			for (int i = 0; i < m_oGteScaleBarSettings.MinDivisionCount; i++)
			{
				m_setCellBorderDelegate.Invoke(MarkLevelIndex, ExtremeCellCount + i * m_oGteScaleBarSettings.MinSubDivisionCount, eCellType, ipSimpleLineSymbol);
			}

			// This is the first cell of the major group. The major loop is inclusive, so its last
			// tick falls on the right caption cell, whose leading edge is the bar's end; with 1
			// minor division of 5 and 3 major divisions of 2, ticks fall on cells 1, 6, 8, 10 and
			// 12.
			int intSeparatorLength = ExtremeCellCount + m_oGteScaleBarSettings.MinDivisionCount * m_oGteScaleBarSettings.MinSubDivisionCount;

			for (int i = 0; i <= m_oGteScaleBarSettings.MaxDivisionCount; i++)
			{
				m_setCellBorderDelegate.Invoke(MarkLevelIndex, intSeparatorLength + i * m_oGteScaleBarSettings.MaxSubDivisionCount, eCellType, ipSimpleLineSymbol);
			}
		}

		private IGteCellTextElement CreateGteCellTextElement(string strText, double dAngle)
		{
			// The text uses the style's font name, size and RGB font colour, and is rotated by
			// dAngle.
			Font oFont = new Font(m_oGteScaleBarStyleSettings.FontName, m_oGteScaleBarStyleSettings.FontSize);
			Color oColor = Color.FromArgb(m_oGteScaleBarStyleSettings.FontColor);
			IRgbColor ipRgbColor = new RgbColorClass { Red = oColor.R, Green = oColor.G, Blue = oColor.B };

			ITextSymbol ipTextSymbol = new TextSymbolClass
			{
				Font = Converter.ToStdFont(oFont),
				Color = ipRgbColor,
				Angle = dAngle
			};

			return new GteCellTextElementClass { Text = strText, TextSymbol = ipTextSymbol };
		}

		private void SetUnitCaption()
		{
			// The unit caption goes in both end cells on the caption level, and each end cell is
			// widened to fit it; without a UnitCaption, the upper-cased full name of the matching
			// line unit is used.
			string strText = m_oGteScaleBarSettings.UnitCaption ??
				UnitWrapper.GetLineUnit().FirstOrDefault(uw => uw.Unit == m_oGteScaleBarSettings.Units).FullName.ToUpper();

			Font oFont = new Font(m_oGteScaleBarStyleSettings.FontName, m_oGteScaleBarStyleSettings.FontSize);
			Size ipSize = TextRenderer.MeasureText(strText, oFont);

			// These are logical indexes 0 and the last cell along the bar; for vertical tables the
			// Reversed delegates map them to the bottom and top rows.
			int intLeftCellIndex = 0;
			int intRightCellIndex = IsHorizontal ? m_ipGteGenericTableTemplate.ColumnsCount - c_intUnitCaptionCoulmnCount : m_ipGteGenericTableTemplate.RowsCount - 1;

			int intIndent = m_oGteScaleBarStyleSettings.FontSize / 2;

			IGteCellTextElement ipTextElement = CreateGteCellTextElement(strText, RotationAngle);
			IGteCellElementAlignment ipCellElementAlignment = (IGteCellElementAlignment) ipTextElement;

			IMap ipFocusMap = ((IMxDocument) ArcApplication.Application.Document).FocusMap;

			if (IsHorizontal)
			{
				ipCellElementAlignment.HorizontalAlignment = gteCEHorzAlignmentType.Right;
				ipCellElementAlignment.VerticalAlignment = gteCEVertAlignmentType.Bottom;
			}
			else
			{
				ipCellElementAlignment.VerticalAlignment = gteCEVertAlignmentType.Bottom;
				ipCellElementAlignment.HorizontalAlignment = m_oGteScaleBarStyleSettings.GteScaleBarAlignment == GTEScaleBarAlignment.VerticalRight
					? gteCEHorzAlignmentType.Right
					: gteCEHorzAlignmentType.Left;
			}

			// The left end cell width is the caption width plus half the width of the leftmost
			// label, the full minor length, which is centred on the first tick and overhangs into
			// this cell; pixels are converted to points and half the font size is subtracted.
			string strRightMargin = (m_oGteScaleBarSettings.MinDivisionWidth * m_oGteScaleBarSettings.MinDivisionCount).ToString();
			double dRightMargin = ipSize.Width + TextRenderer.MeasureText(strRightMargin, oFont).Width / 2d;
			m_setCellWidthSizeDelegate.Invoke(intLeftCellIndex, MathUtility.ConvertPixelToPoints(dRightMargin) - intIndent);

			m_getCellContentDelegate.Invoke(UnitCaptionLevelIndex, intLeftCellIndex).AddElement((IGteCellContentElement) ipTextElement);

			if (IsHorizontal)
			{
				ipCellElementAlignment.HorizontalAlignment = gteCEHorzAlignmentType.Left;
				ipCellElementAlignment.VerticalAlignment = gteCEVertAlignmentType.Bottom;
			}
			else
			{
				ipCellElementAlignment.VerticalAlignment = gteCEVertAlignmentType.Top;
				ipCellElementAlignment.HorizontalAlignment = m_oGteScaleBarStyleSettings.GteScaleBarAlignment == GTEScaleBarAlignment.VerticalRight
					? gteCEHorzAlignmentType.Right
					: gteCEHorzAlignmentType.Left;
			}

			// The right end cell is sized the same way from the last label, the full major length.
			string strLeftMargin = (m_oGteScaleBarSettings.MaxDivisionWidth * m_oGteScaleBarSettings.MaxDivisionCount).ToString();
			double dLeftMargin = ipSize.Width + TextRenderer.MeasureText(strLeftMargin, oFont).Width / 2d;
			m_setCellWidthSizeDelegate.Invoke(intRightCellIndex, MathUtility.ConvertPixelToPoints(dLeftMargin) - intIndent);

			m_getCellContentDelegate.Invoke(UnitCaptionLevelIndex, intRightCellIndex).AddElement((IGteCellContentElement) ipTextElement);

		}

		///  <param name="strLabel">Label string</param>
		///  <param name="intRowIndex">Row index</param>
		///  <param name="intCellIndex">Start cell index for the label</param>
		private void SetLabelToCell(string strLabel, int intRowIndex, int intCellIndex)
		{
			// A zero-width cell is inserted at the tick position and the label is centred in it,
			// so the text straddles the tick without widening the bar; the insertion shifts every
			// later cell by one.
			m_insertCell(intCellIndex, 1);
			m_setCellWidthSizeDelegate(intCellIndex, 0d);
			IGteCellContentElements ipCellContentElements = m_getCellContentDelegate.Invoke(intRowIndex, intCellIndex);
			IGteCellTextElement ipTextElement = CreateGteCellTextElement(strLabel, RotationAngle);

			IGteCellElementAlignment ipCellElementAlignment = (IGteCellElementAlignment) ipTextElement;

			if (IsHorizontal)
			{
				ipCellElementAlignment.HorizontalAlignment = gteCEHorzAlignmentType.Center;
				ipCellElementAlignment.VerticalAlignment = gteCEVertAlignmentType.Bottom;
			}
			else
			{
				ipCellElementAlignment.VerticalAlignment = gteCEVertAlignmentType.Center;
				ipCellElementAlignment.HorizontalAlignment = m_oGteScaleBarStyleSettings.GteScaleBarAlignment == GTEScaleBarAlignment.VerticalRight
					? gteCEHorzAlignmentType.Right
					: gteCEHorzAlignmentType.Left;
			}

			ipCellContentElements.AddElement((IGteCellContentElement) ipTextElement);
		}

		private void SetLabel()
		{
			// Each label goes before its tick. Minor labels count down from the full minor length
			// to one division width, and major labels count up from 0. Each step adds one to the
			// index for the previous insertion; with 1 minor division of 5 and 3 major divisions
			// of 2, labels are inserted at 1, 7, 10, 13 and 16.
			int intCellIndex = ExtremeCellCount;

			for (int i = 0; i < m_oGteScaleBarSettings.MinDivisionCount; i++)
			{
				string strText = ((m_oGteScaleBarSettings.MinDivisionCount - i) * m_oGteScaleBarSettings.MinDivisionWidth).ToString();
				SetLabelToCell(strText, LabelLevelIndex, intCellIndex);
				intCellIndex += m_oGteScaleBarSettings.MinSubDivisionCount;
				intCellIndex++;
			}

			for (int i = 0; i <= m_oGteScaleBarSettings.MaxDivisionCount; i++)
			{
				string strText = (m_oGteScaleBarSettings.MaxDivisionWidth * i).ToString();
				SetLabelToCell(strText, LabelLevelIndex, intCellIndex);
				intCellIndex += m_oGteScaleBarSettings.MaxSubDivisionCount;
				intCellIndex++;
			}
		}

		private void SetLevelHeight()
		{
			// The bar level is 1 mm tall and the mark level is 3, while the label level takes the
			// measured pixel height of a sample letter in the style font, converted to points.
			m_setLevelHeightSizeDelegate(ScaleBarLevelIndex, MathUtility.ConvertUnitsToPoints(c_intRowHeightMillimeter, esriUnits.esriMillimeters));

			m_setLevelHeightSizeDelegate(MarkLevelIndex, c_intMarkRowHeight);
			Font ipFont = new Font(m_oGteScaleBarStyleSettings.FontName, m_oGteScaleBarStyleSettings.FontSize);
			Size ipSize = TextRenderer.MeasureText(c_strHighestLetter, ipFont);

			m_setLevelHeightSizeDelegate(LabelLevelIndex, MathUtility.ConvertPixelToPoints(ipSize.Height));
		}

		/// <summary>
		/// Set the specified size to the cell from right side (reversed integer)
		/// </summary>
		/// <param name="intCellIndex">Index of the cell from right side</param>
		/// <param name="dSize">Size</param>
		private void SetReversedRowHeight(int intCellIndex, double dSize)
		{
			// Logical index k becomes row RowsCount - 1 - k, so index 0 is the bottom row.
			m_ipGteGenericTableTemplate.RowHeight[m_ipGteGenericTableTemplate.RowsCount - 1 - intCellIndex] = dSize;
		}

		/// <summary>
		/// Set cell border style reversed cell's Y direction
		/// </summary>
		/// <param name="i">Row index</param>
		/// <param name="j">Cell index</param>
		/// <param name="eBorderType">Cell type</param>
		/// <param name="ipBorderSymbol">Border symbol</param>
		private void SetReversedCellBorder(int i, int j, gteBorderType eBorderType, ILineSymbol ipBorderSymbol)
		{
			// The axes are swapped: level i becomes the column and cell j becomes the row counted
			// from the bottom, so with 10 rows, cell 1 of level 2 is row 8, column 2.
			m_ipGteGenericTableTemplate.SetCellBorder(m_ipGteGenericTableTemplate.RowsCount - 1 - j, i, eBorderType, ipBorderSymbol);
		}

		/// <summary>
		/// Get cell content reversed cell's Y direction
		/// </summary>
		/// <param name="i">Row index</param>
		/// <param name="j">Cell index from right direction</param>
		/// <returns>Cell content</returns>
		private IGteCellContentElements GetReversedCellContent(int i, int j)
		{
			// Uses the same mapping as SetReversedCellBorder.
			return m_ipGteGenericTableTemplate.GetCellContent(m_ipGteGenericTableTemplate.RowsCount - 1 - j, i);
		}

		/// <summary>
		/// Insert cell reversed column's direction
		/// </summary>
		/// <param name="intIndex">Cell index from right direction</param>
		/// <param name="intCount">Count to insert</param>
		private void InsertReversedRows(int intIndex, int intCount)
		{
			// Inserting at RowsCount - intIndex keeps the mapping consistent: with 10 rows and
			// index 1 the new row lands at 9, and once there are 11 rows logical index 1 maps to
			// 11 - 1 - 1 = 9, the new row.
			m_ipGteGenericTableTemplate.InsertRows(m_ipGteGenericTableTemplate.RowsCount - intIndex, intCount);
		}

		#endregion
	}

}
