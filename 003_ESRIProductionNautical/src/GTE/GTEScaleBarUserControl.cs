/*
 * Edits two scale bar settings objects in place, so the dialog's changes land directly in the
 * objects the caller passed. InitSettings stores those objects with the reference scale and
 * alignment list, resets the three per-alignment background colors, builds the color palettes, and
 * then fills every control from the settings. After that, each change handler writes its control's
 * value back into GteScaleBarSettings or GteScaleBarStyleSettings without a null check, so the
 * handlers rely on InitSettings having run. The four division-count handlers share one rule: the
 * weighted total in CurrentDivisionCount may not exceed c_intMaxDivisionCount.
 */
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine;
using ESRI.Production.Nautical.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.GTE
{
    [Guid("746A7CA7-DD04-4908-BC4F-DA4F04F628C2")]
    public partial class GTEScaleBarUserControl : UserControl
    {
        #region Constants

        /// <summary>
        /// Bounds applied by FontSizeComboBox_TextChanged to typed sizes; InitControls also uses
        /// them to fill the size list, which runs from 2 to 48 because its loop stops below the
        /// maximum.
        /// </summary>
        private const int c_intMinFontSize = 2;
        private const int c_intMaxFontSize = 49;
        /// <summary>
        /// Upper limit for CurrentDivisionCount; each division-count handler lowers its own
        /// control's value when an edit would push the total past it.
        /// </summary>
        private const int c_intMaxDivisionCount = 1000;
        private const int c_intMinDivisionWidth = 0;

        #endregion

        #region Members

        /// <summary>
        /// Background colors are kept per alignment, so switching alignment shows that alignment's
        /// own color. InitSettings resets them to transparent for horizontal and white for both
        /// vertical sides.
        /// </summary>
        private int m_intHorizontalBackgroundColor;
        private int m_intVerticalLeftBackgroundColor;
        private int m_intVerticalRightBackgroundColor;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the scale bar settings.
        /// </summary>
        public GTEScaleBarSettings GteScaleBarSettings { get; private set; }

        /// <summary>
        /// Gets the scale bar style settings.
        /// </summary>
        public GTEScaleBarStyleSettings GteScaleBarStyleSettings { get; private set; }

        /// <summary>
        /// Gets the reference scale.
        /// </summary>
        public double ReferenceScale { get; private set; }

        /// <summary>
        /// Gets the scale bar alignments.
        /// </summary>
        public List<KeyValuePair<GTEScaleBarAlignment, string>> GteScaleBarAlignments { get; private set; }

        /// <summary>
        /// Gets the symbol color palette.
        /// </summary>
        public IColorPalette SymbolColorPalette { get; private set; }

        /// <summary>
        /// Gets the background color palette.
        /// </summary>
        public IColorPalette BackgroundColorPalette { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is background color enabled.
        /// </summary>
        public bool IsBackgroundColorEnabled { get; private set; }

        /// <summary>
        /// Gets the current division count.
        /// </summary>
        private int CurrentDivisionCount
        {
            get
            {
                // Major and minor parts count as divisions times subdivisions, added together.
                // Example: 10 major with 50 subdivisions gives 500; 20 minor with 30 subdivisions
                // gives 600; the total is 1100.
                return (int)((MinDivisionCountNumericUpDown.Value * MinSubDivisionCountNumericUpDown.Value) +
                    (MaxDivisionCountNumericUpDown.Value * MaxSubDivisionCountNumericUpDown.Value));
            }
        }

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>
        /// The color of the background.
        /// </value>
        public int BackgroundColor
        {
            get
            {
                // Reads the color stored for the current alignment; any value not listed falls
                // back to the horizontal color.
                switch (GteScaleBarStyleSettings.GteScaleBarAlignment)
                {
                    case GTEScaleBarAlignment.VerticalLeft:
                        return m_intVerticalLeftBackgroundColor;
                    case GTEScaleBarAlignment.VerticalRight:
                        return m_intVerticalRightBackgroundColor;
                    case GTEScaleBarAlignment.Horizontal:
                    default:
                        return m_intHorizontalBackgroundColor;
                }
            }

            set
            {
                // The value is kept for the current alignment even when background color is
                // disabled. It is copied into the style settings only when enabled, so hiding the
                // button stops changes reaching the settings.
                switch (GteScaleBarStyleSettings.GteScaleBarAlignment)
                {
                    case GTEScaleBarAlignment.VerticalLeft:
                        m_intVerticalLeftBackgroundColor = value;
                        break;
                    case GTEScaleBarAlignment.VerticalRight:
                        m_intVerticalRightBackgroundColor = value;
                        break;
                    case GTEScaleBarAlignment.Horizontal:
                    default:
                        m_intHorizontalBackgroundColor = value;
                        break;
                }

                if (IsBackgroundColorEnabled)
                {
                    GteScaleBarStyleSettings.BackgroundColor = value;
                }
            }
        }
        #endregion

        #region Constructor

        public GTEScaleBarUserControl()
        {
            InitializeComponent();

            // Enabled by default; InitSettings reads this flag to decide whether the background
            // label and button are shown, so calling SetEnabledColorControls(false) beforehand
            // hides them.
            IsBackgroundColorEnabled = true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the settings.
        /// </summary>
        /// <param name="oGteScaleBarSettings">The o gte scale bar settings.</param>
        /// <param name="oGteScaleBarStyleSettings">The o gte scale bar style settings.</param>
        /// <param name="dReferenceScale">The d reference scale.</param>
        /// <param name="oGteScaleBarAlignments">The o gte scale bar alignments.</param>
        public void InitSettings(GTEScaleBarSettings oGteScaleBarSettings, GTEScaleBarStyleSettings oGteScaleBarStyleSettings,
            double dReferenceScale, List<KeyValuePair<GTEScaleBarAlignment, string>> oGteScaleBarAlignments)
        {
            GteScaleBarSettings = oGteScaleBarSettings;
            GteScaleBarStyleSettings = oGteScaleBarStyleSettings;
            ReferenceScale = dReferenceScale;
            GteScaleBarAlignments = oGteScaleBarAlignments;

            // These defaults are reset on every InitSettings call, discarding any background
            // colors picked earlier.
            m_intHorizontalBackgroundColor = Color.Transparent.ToArgb();
            m_intVerticalLeftBackgroundColor = Color.White.ToArgb();
            m_intVerticalRightBackgroundColor = Color.White.ToArgb();

            SymbolColorPalette = CreateColorPalette();
            BackgroundColorPalette = CreateColorPalette();

            BackgroundLabel.Visible = IsBackgroundColorEnabled;
            BackgroundColorButton.Visible = IsBackgroundColorEnabled;

            // SetEnabledMidDivisionItems must follow InitControls so the minor width and
            // subdivision controls match the minor count just loaded.
            InitControls();
            SetEnabledMidDivisionItems();
        }

        /// <summary>
        /// Sets the color buttons enabled/disabled.
        /// </summary>
        /// <param name="blnIsEnabled">if set to <c>true</c> [BLN is enabled].</param>
        public void SetEnabledColorControls(bool blnIsEnabled)
        {
            // Only visibility changes here; the flag also decides whether the BackgroundColor
            // setter and the alignment handler write into the style settings.
            IsBackgroundColorEnabled = blnIsEnabled;
            BackgroundLabel.Visible = IsBackgroundColorEnabled;
            BackgroundColorButton.Visible = IsBackgroundColorEnabled;
        }

        #endregion

        #region Events
        private bool IsDigit(object sender, KeyPressEventArgs e)
        {
            // Only the first character of the culture's decimal separator is checked, so input is
            // accepted with the user's local separator, matching double.TryParse in the
            // TextChanged handlers.
            char chrDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray().First();

            // Despite its name, this returns true for a key that should be rejected: anything
            // other than a control key, a digit or the decimal separator.
            if (!char.IsControl(e.KeyChar)
                && !char.IsDigit(e.KeyChar)
                && e.KeyChar != chrDecimalSeparator)
            {
                return true;
            }
            else if (e.KeyChar == chrDecimalSeparator
                && (sender as TextBox).Text.Contains(chrDecimalSeparator))
            {
                return true;
            }

            return false;
        }

        private void WidthTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Setting Handled to true discards the key, so only digits, one separator and editing
            // keys such as backspace reach the box.
            e.Handled = IsDigit(sender, e);
        }
        #endregion

        #region MidDivision Events

        private void SetEnabledMidDivisionItems()
        {
            // A minor count of zero means no minor part, so its width and subdivision inputs are
            // disabled.
            bool blnEnabled = (MinDivisionCountNumericUpDown.Value != 0);
            MinDivisionWidthTextBox.Enabled = blnEnabled;
            MinSubDivisionCountNumericUpDown.Enabled = blnEnabled;
        }

        private void MinDivisionCountNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (CurrentDivisionCount > c_intMaxDivisionCount)
            {
                // Solves for the largest minor count that fits under the cap with the other three
                // values fixed. With 500 from the major part and 30 minor subdivisions: (1000 -
                // 500) / 30 = 16.67, floored to 16, giving 480 + 500 = 980.
                decimal dMinDivisionCount = (c_intMaxDivisionCount -
                                   (int)(MaxDivisionCountNumericUpDown.Value * MaxSubDivisionCountNumericUpDown.Value)) /
                                    MinSubDivisionCountNumericUpDown.Value;
                // Setting Value raises ValueChanged again; that nested call sees a total within
                // the cap and stores the clipped value, after which this call stores the same
                // value.
                MinDivisionCountNumericUpDown.Value = Math.Floor(dMinDivisionCount);
            }

            SetEnabledMidDivisionItems();

            GteScaleBarSettings.MinDivisionCount = (int)MinDivisionCountNumericUpDown.Value;
        }

        private void MaxSubDivisionCountNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (CurrentDivisionCount > c_intMaxDivisionCount)
            {
                // Same cap as in the minor-count handler, solved for major subdivisions: (1000 -
                // minor total) / major count, floored. With 600 from the minor part and 10 major
                // divisions, 400 / 10 gives 40 subdivisions.
                decimal dMaxSubDivisionCount = (c_intMaxDivisionCount -
                                   (int)(MinDivisionCountNumericUpDown.Value * MinSubDivisionCountNumericUpDown.Value)) /
                                    MaxDivisionCountNumericUpDown.Value;
                MaxSubDivisionCountNumericUpDown.Value = Math.Floor(dMaxSubDivisionCount);
            }

            GteScaleBarSettings.MaxSubDivisionCount = (int)MaxSubDivisionCountNumericUpDown.Value;
        }

        private void MaxDivisionCountNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (CurrentDivisionCount > c_intMaxDivisionCount)
            {
                // Solved for the major count: (1000 - minor total) / major subdivisions, floored.
                // With a minor total of 600 and 50 subdivisions, 400 / 50 gives 8.
                decimal dMaxDivisionCount = (c_intMaxDivisionCount -
                                   (int)(MinDivisionCountNumericUpDown.Value * MinSubDivisionCountNumericUpDown.Value)) /
                                    MaxSubDivisionCountNumericUpDown.Value;
                MaxDivisionCountNumericUpDown.Value = Math.Floor(dMaxDivisionCount);
            }

            GteScaleBarSettings.MaxDivisionCount = (int)MaxDivisionCountNumericUpDown.Value;
        }

        private void MinSubDivisionCountNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (CurrentDivisionCount > c_intMaxDivisionCount)
            {
                // Solved for minor subdivisions: (1000 - major total) / minor count, floored. With
                // a major total of 500 and 20 minor divisions, 500 / 20 gives 25.
                decimal dMinSubDivisionCount = (c_intMaxDivisionCount -
                                   (int)(MaxDivisionCountNumericUpDown.Value * MaxSubDivisionCountNumericUpDown.Value)) /
                                    MinDivisionCountNumericUpDown.Value;
                MinSubDivisionCountNumericUpDown.Value = Math.Floor(dMinSubDivisionCount);
            }

            GteScaleBarSettings.MinSubDivisionCount = (int)MinSubDivisionCountNumericUpDown.Value;
        }

        private void MaxDivisionWidthTextBox_TextChanged(object sender, EventArgs e)
        {
            // An emptied box is refilled with "0", which raises TextChanged again and stores a
            // width of zero through the parse below.
            if (string.IsNullOrEmpty(MaxDivisionWidthTextBox.Text))
            {
                MaxDivisionWidthTextBox.Text = 0.ToString();
            }

            double dValue;
            // Text that does not parse, such as pasted letters that bypass the key filter, is
            // replaced with the last stored width, so the setting keeps its previous value.
            if (double.TryParse(MaxDivisionWidthTextBox.Text, out dValue))
            {
                GteScaleBarSettings.MaxDivisionWidth = dValue;
            }
            else
            {
                MaxDivisionWidthTextBox.Text = GteScaleBarSettings.MaxDivisionWidth.ToString();
            }
        }

        private void MinDivisionWidthTextBox_TextChanged(object sender, EventArgs e)
        {
            // Same handling as the major width: empty becomes "0", and unparseable text reverts to
            // the stored minimum width.
            if (string.IsNullOrEmpty(MinDivisionWidthTextBox.Text))
            {
                MinDivisionWidthTextBox.Text = 0.ToString();
            }

            double dValue;
            if (double.TryParse(MinDivisionWidthTextBox.Text, out dValue))
            {
                GteScaleBarSettings.MinDivisionWidth = dValue;
            }
            else
            {
                MinDivisionWidthTextBox.Text = GteScaleBarSettings.MinDivisionWidth.ToString();
            }
        }

        #endregion

        #region Format Events

        private void UnitCaptionTextBox_TextChanged(object sender, EventArgs e)
        {
            GteScaleBarSettings.UnitCaption = UnitCaptionTextBox.Text;
        }

        private void UnitsComboBox_TextChanged(object sender, EventArgs e)
        {
            // SelectedValue is the esriUnits Unit member of the bound UnitWrapper. Selecting a
            // unit also overwrites any custom caption with the unit's display name in upper case.
            GteScaleBarSettings.Units = (esriUnits)UnitsComboBox.SelectedValue;
            UnitCaptionTextBox.Text = UnitsComboBox.Text.ToUpper();
        }

        private void AlignmentComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The background color shown and stored depends on the alignment, so the button is
            // invalidated and updated at once to repaint with the new alignment's color.
            GteScaleBarStyleSettings.GteScaleBarAlignment = (GTEScaleBarAlignment)AlignmentComboBox.SelectedValue;
            if (IsBackgroundColorEnabled)
            {
                GteScaleBarStyleSettings.BackgroundColor = BackgroundColor;
                BackgroundColorButton.Invalidate();
                BackgroundColorButton.Update();
            }
        }

        #endregion

        #region Symbol Events

        private void FontNameComboBox_TextChanged(object sender, EventArgs e)
        {
            // Text is used rather than SelectedItem; when FontNameComboBox is bound in
            // InitControls, this stores the name of whichever family is selected at that moment.
            GteScaleBarStyleSettings.FontName = FontNameComboBox.Text;
        }

        private void FontSizeComboBox_TextChanged(object sender, EventArgs e)
        {
            int intValue;
            // Non-integer text reverts to the stored size and returns, and the reverting
            // assignment raises this handler again with a valid number.
            if (int.TryParse(FontSizeComboBox.Text, out intValue) == false)
            {
                FontSizeComboBox.Text = GteScaleBarStyleSettings.FontSize.ToString();
                return;
            }
            else if (intValue < c_intMinFontSize)
            {
                FontSizeComboBox.Text = c_intMinFontSize.ToString();
                intValue = c_intMinFontSize;
            }
            else if (intValue > c_intMaxFontSize)
            {
                FontSizeComboBox.Text = c_intMaxFontSize.ToString();
                intValue = c_intMaxFontSize;
            }

            GteScaleBarStyleSettings.FontSize = intValue;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the color palette.
        /// </summary>
        /// <returns></returns>
        private IColorPalette CreateColorPalette()
        {
            // Fills an ArcObjects set with every color from
            // GTEScaleBarUtility.GetColorsFromStyleGallery and wraps it in a palette; a separate
            // palette is built for symbol and for background.
            ISet oColorSet = new SetClass();

            foreach (IColor oColor in GTEScaleBarUtility.GetColorsFromStyleGallery())
            {
                oColorSet.Add(oColor);
            }

            IColorPalette oColorPalette = new ColorPaletteClass();
            oColorPalette.ColorSet = oColorSet;

            return oColorPalette;
        }

        /// <summary>
        /// Paints the color on button.
        /// </summary>
        /// <param name="e">The PaintEventArgs.</param>
        /// <param name="color">The color.</param>
        private void PaintColorOnButton(PaintEventArgs e, Color color)
        {
            // Draws a gray-bordered swatch of the given color, a gray and white divider line, and
            // a small black triangle, using fixed pixel offsets sized for the 40 by 25 buttons.
            Graphics graphics = e.Graphics;
            Pen pen = new Pen(Color.Gray);
            SolidBrush solidBrush = new SolidBrush(color);

            graphics.DrawRectangle(pen, new Rectangle(3, 3, 19, 17));
            graphics.FillRectangle(solidBrush, new Rectangle(4, 4, 18, 16));

            graphics.DrawLine(new Pen(Color.Gray), new Point(26, 3), new Point(26, 20));
            graphics.DrawLine(new Pen(Color.White), new Point(27, 3), new Point(27, 20));

            graphics.FillPolygon(new SolidBrush(Color.Black), new Point[3] { new Point(30, 12), new Point(32, 15), new Point(35, 12) });
        }

        #endregion

        #region Control Events

        private void ColorButton_Paint(object sender, PaintEventArgs e)
        {
            // Painting can happen before InitSettings supplies the style settings, so nothing is
            // drawn until they exist.
            if (GteScaleBarStyleSettings != null)
            {
                PaintColorOnButton(e, Color.FromArgb(GteScaleBarStyleSettings.FontColor));
            }
        }

        private void BackgroundColorButton_Paint(object sender, PaintEventArgs e)
        {
            if (GteScaleBarStyleSettings != null)
            {
                // Paints the color for the current alignment, which is not necessarily the value
                // in the style settings when background color is disabled.
                PaintColorOnButton(e, Color.FromArgb(BackgroundColor));
            }
        }

        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <param name="button">The button.</param>
        /// <param name="colorPalette">The color palette.</param>
        /// <param name="inputColor">Color of the input.</param>
        /// <returns></returns>
        private IColor GetColor(Button button, IColorPalette colorPalette, IColor inputColor)
        {
            if (button == null)
                return null;

            // The palette menu needs screen coordinates, so the button's client area is converted
            // and copied into the ArcObjects tagRECT structure used to place the popup.
            Rectangle oControlRectangle = button.RectangleToScreen(button.ClientRectangle);

            tagRECT oTagRect = new tagRECT();
            oTagRect.left = oControlRectangle.Left;
            oTagRect.right = oControlRectangle.Right;
            oTagRect.bottom = oControlRectangle.Bottom;
            oTagRect.top = oControlRectangle.Top;

            // TrackPopupMenu is passed the control's window handle and returns true when the user
            // picks a color. A cancelled menu yields null, and the callers then leave the settings
            // unchanged.
            if (colorPalette.TrackPopupMenu(ref oTagRect, inputColor, false, this.Handle.ToInt32()))
            {
                return colorPalette.Color;
            }

            return null;
        }

        private void SymbolColorButton_Click(object sender, EventArgs e)
        {
            Button oButton = sender as Button;

            // The current font color is converted to an ArcObjects color so the palette opens with
            // it as the input; the chosen color is stored back as an ARGB integer.
            IColor oOutputColor = GetColor(oButton, SymbolColorPalette,
                DisplayUtility.ConvertToEsriColor(Color.FromArgb(GteScaleBarStyleSettings.FontColor), true));

            if (oOutputColor != null)
            {
                GteScaleBarStyleSettings.FontColor =
                    DisplayUtility.ConvertToSystemColor(oOutputColor).ToArgb();

                oButton.Invalidate();
            }
        }

        private void BackgroundColorButton_Click(object sender, EventArgs e)
        {
            Button oButton = sender as Button;

            IColor oOutputColor = GetColor(oButton, SymbolColorPalette,
                DisplayUtility.ConvertToEsriColor(BackgroundColor, true));

            if (oOutputColor != null)
            {
                // Assigning through BackgroundColor stores the color for the current alignment
                // and, when enabled, in the style settings.
                BackgroundColor = DisplayUtility.ConvertToSystemColor(oOutputColor).ToArgb();

                oButton.Invalidate();
            }
        }

        /// <summary>
        /// Initializes the controls.
        /// </summary>
        private void InitControls()
        {
            ReferenceScaleTextBox.Text = ReferenceScale.ToString();
            TypeTextBox.Text = GteScaleBarSettings.m_strTypeName;

            // Caption and unit are read before the combo box is bound, because binding and
            // selecting raise UnitsComboBox_TextChanged, which overwrites the caption with the
            // unit name. The saved caption is then put back.
            string strUnitCaption = GteScaleBarSettings.UnitCaption;
            esriUnits oUnit = GteScaleBarSettings.Units;

            UnitsComboBox.DisplayMember = DotNETUtility.PropertyName<UnitWrapper, string>(x => x.FullName);
            UnitsComboBox.ValueMember = DotNETUtility.PropertyName<UnitWrapper, esriUnits>(x => x.Unit);
            UnitsComboBox.DataSource = ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine.UnitWrapper.GetLineUnit().ToArray();
            UnitsComboBox.SelectedValue = oUnit;
            UnitCaptionTextBox.Text = strUnitCaption;

            // Each assignment raises its ValueChanged handler, so the cap on CurrentDivisionCount
            // is checked against whatever the other three controls hold at that moment.
            MaxDivisionCountNumericUpDown.Value = GteScaleBarSettings.MaxDivisionCount;
            MaxDivisionWidthTextBox.Text = GteScaleBarSettings.MaxDivisionWidth.ToString();
            MaxSubDivisionCountNumericUpDown.Value = GteScaleBarSettings.MaxSubDivisionCount;
            MinDivisionCountNumericUpDown.Value = GteScaleBarSettings.MinDivisionCount;
            MinDivisionWidthTextBox.Text = GteScaleBarSettings.MinDivisionWidth.ToString();
            MinSubDivisionCountNumericUpDown.Value = GteScaleBarSettings.MinSubDivisionCount;

            // If no entry matches the current alignment, FirstOrDefault returns a default pair,
            // and FindStringExact below then finds no match.
            KeyValuePair<GTEScaleBarAlignment, string> oAlignment =
                GteScaleBarAlignments.FirstOrDefault(p => p.Key == GteScaleBarStyleSettings.GteScaleBarAlignment);

            AlignmentComboBox.DisplayMember = DotNETUtility.PropertyName<KeyValuePair<GTEScaleBarAlignment, string>, string>(x => x.Value);
            AlignmentComboBox.ValueMember = DotNETUtility.PropertyName<KeyValuePair<GTEScaleBarAlignment, string>, GTEScaleBarAlignment>(x => x.Key);
            AlignmentComboBox.DataSource = GteScaleBarAlignments;

            // Selection is made by the display text of the matching pair; when no entry is found
            // (-1), the selection made by data binding is kept.
            int intAlignment = AlignmentComboBox.FindStringExact(oAlignment.Value);
            if (intAlignment != -1)
            {
                AlignmentComboBox.SelectedIndex = intAlignment;
            }

            // Name and size are captured before the combo boxes are bound, since binding raises
            // the TextChanged handlers that write into the style settings. Restoring the text
            // afterwards puts the original values back.
            string strFontName = GteScaleBarStyleSettings.FontName;
            string strFontSize = GteScaleBarStyleSettings.FontSize.ToString();

            // Get the installed fonts collection.
            List<FontFamily> fontFamilies = new List<FontFamily>();
            InstalledFontCollection installedFonts = new InstalledFontCollection();
            // Get an array of the system's font families.
            FontFamily[] systemFontFamilies = installedFonts.Families;

            // Loop through the array of font families, adding only those that support a regular font style.
            for (int intFontFamilyIndex = 0; intFontFamilyIndex < systemFontFamilies.Length; intFontFamilyIndex++)
            {
                // Only families with a regular style are offered, so picking a family from the
                // list gives one that supports regular text.
                if (systemFontFamilies[intFontFamilyIndex].IsStyleAvailable(FontStyle.Regular))
                {
                    fontFamilies.Add(systemFontFamilies[intFontFamilyIndex]);
                }
            }

            // Set the data source of the list box to the filtered list of font families.
            FontNameComboBox.DataSource = fontFamilies;
            // Display the font family name to the user.
            FontNameComboBox.DisplayMember = DotNETUtility.PropertyName<FontFamily, string>(x => x.Name);

            // FontNameComboBox is a drop-down list, so this selects the matching family; a name
            // that is not installed leaves the bound selection as it is.
            FontNameComboBox.Text = strFontName;

            for (int intIndex = c_intMinFontSize; intIndex < c_intMaxFontSize; intIndex++)
            {
                FontSizeComboBox.Items.Add(intIndex);
            }

            // Assigning the saved size runs FontSizeComboBox_TextChanged, which stores it in the
            // style settings, clamped to 2 through 49.
            FontSizeComboBox.Text = strFontSize;
        }
        #endregion
    }
}
