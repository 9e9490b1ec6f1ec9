/*
 * Creates, lays out and wires the property input controls of the product name definition page,
 * keeping them in a list in creation order alongside the page's own Controls collection. Each
 * control's TabIndex equals its position, and CalcNewControlLocationY stacks it below all earlier
 * controls, so controls must be added in display order and removed only all together. Each
 * control's Tag is an XmlNode whose attributes drive its width and text length limit. Text and
 * selection changes refresh the page's output name and Next button. For filtered text boxes,
 * KeyDown classifies each key into flags that the following KeyPress handler reads to drop
 * unwanted characters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Dialogs
{
    class NPWPropertyControlArray : System.Collections.CollectionBase
    {
        #region Constants

        private const int CBO_TXT_X = 20;
        private const int CBO_WIDTH = 240;
        private const int FIRST_CBO_TXT_Y = 40;
        private const int CONTROL_SPACING_Y = 25;
        /// <summary>
        /// With CBO_WIDTH at 240, this gives 24 characters per text box line in AddTextBox.
        /// </summary>
        private const int PROPERTY_CHAR_WIDTH_FACTOR = 10;
        private const int PROPERTY_CHAR_HEIGHT_FACTOR = 20;
        private const int TXT_MAX_NUM_LINES = 3;

        #endregion

        #region Members

        private NewProductS57ProductNameDefinitionPage m_oNewProductDialog;

        ////members used to manage application of custom key mapping to the various
        //// dialog text box controls
        private bool m_bNonAlphaNumericKeyEntered;
        /// <summary>
        /// These flags are shared by all text boxes in the array and are reset by KeyDown on every
        /// key, so they describe the key whose KeyPress follows.
        /// </summary>
        private bool m_bUnderscoreEntered;
        private bool m_bBackKeyEntered;

        #endregion //Members

        #region Constructors

        public NPWPropertyControlArray(
            NewProductS57ProductNameDefinitionPage newProductDialog)
        {
            m_oNewProductDialog = newProductDialog;
        }
        #endregion
        #region Properties

        public Control this[int index]
        {
            get
            {
                return ((Control)(List[index]));
            }
        }

        #endregion

        #region Public Methods

        public void AddComboBox(string[] items, object oTag)
        {
            int y = 0;
            int i = 0;
            ComboBox oNewCbo = null;

            oNewCbo = new ComboBox();
            List.Add(oNewCbo);
            m_oNewProductDialog.Controls.Add(oNewCbo);

            oNewCbo.Tag = oTag;
            // TabIndex must be set before CalcNewControlLocationY runs, because that method sums
            // the heights of the controls ahead of this index.
            oNewCbo.TabIndex = this.Count - 1;

            y = CalcNewControlLocationY(oNewCbo);

            oNewCbo.Location = new Point(CBO_TXT_X, y);
            // The Tag must be an XmlNode with a field attribute; otherwise this line throws.
            string field = (oNewCbo.Tag as XmlNode).Attributes.GetNamedItem("field").Value;
            // The agen and country fields, matched case-insensitively, get double width, 480.
            if (field.ToLower() == "agen" || field.ToLower()=="country")
            {
                oNewCbo.Width = 2 * CBO_WIDTH ;
            }
            else
            {
                oNewCbo.Width = CBO_WIDTH;
            }
            // DropDownList limits the choice to the supplied items.
            oNewCbo.DropDownStyle = ComboBoxStyle.DropDownList;

            //populate
            for (i = 0; i <= items.Length - 1; i++)
            {
                oNewCbo.Items.Add(items[i]);
            }

            oNewCbo.SelectedIndexChanged +=
                new System.EventHandler(this.SelectedIndexChanged);
        }

        public void AddFreeTextBox(int iNumChars, object oTag)
        {
            // Free text boxes get no key filtering, only the length limit set through MaxLength.
            AddTextBox(iNumChars, oTag).TextChanged += new System.EventHandler(this.TextChanged);

        }

        public void AddAlphaNumericTextBox(int iNumChars, object oTag)
        {
            TextBox oNewTxt = AddTextBox(iNumChars, oTag);
            oNewTxt.TextChanged +=
                new System.EventHandler(this.TextChanged);
            oNewTxt.KeyDown +=
                new System.Windows.Forms.KeyEventHandler(this.KeyDown);
            oNewTxt.KeyPress +=
                new System.Windows.Forms.KeyPressEventHandler(this.AlphaNumericKeyPress);

        }

        public void AddAlphaNumericUnderscoreTextBox(int iNumChars, object oTag)
        {
            TextBox oNewTxt = AddTextBox(iNumChars, oTag);
            // Replaces the width that AddTextBox chose with 480, while keeping its height and
            // multiline settings.
            oNewTxt.Width = (2 * CBO_WIDTH);
            oNewTxt.TextChanged +=
                new System.EventHandler(this.TextChanged);
            oNewTxt.KeyDown +=
                new System.Windows.Forms.KeyEventHandler(this.KeyDown);
            oNewTxt.KeyPress +=
                new System.Windows.Forms.KeyPressEventHandler(this.AlphaNumericUnderscoreKeyPress);

        }

        public void AddEnglishAlphaNumericTextBox(int iNumChars, object oTag)
        {
            TextBox oNewTxt = AddTextBox(iNumChars, oTag);
            oNewTxt.TextChanged +=
                new System.EventHandler(this.TextChanged);
            oNewTxt.KeyDown +=
                new System.Windows.Forms.KeyEventHandler(this.KeyDown);
            oNewTxt.KeyPress +=
                new System.Windows.Forms.KeyPressEventHandler(this.EnglishAlphaNumericKeyPress);

        }

        public void RemoveControls()
        {
            // Removes from the end so each removal leaves earlier indexes unchanged, taking every
            // control off both the page and the list.
            while (this.Count > 0)
            {
                m_oNewProductDialog.Controls.Remove(this[this.Count - 1]);
                List.RemoveAt(this.Count - 1);
            }
        }

        #endregion

        public int ControlSpacingY
        {
            get { return CONTROL_SPACING_Y; }
        }

        #region Private Members

        private TextBox AddTextBox(int iNumChars, object oTag)
        {
            double dNumCharsPerLine = 0;
            int iNumLines = 0;
            int y = 0;
            TextBox oNewTxt = null;

            oNewTxt = new TextBox();
            List.Add(oNewTxt);
            m_oNewProductDialog.Controls.Add(oNewTxt);

            oNewTxt.Tag = oTag;
            oNewTxt.TabIndex = this.Count - 1;

            // This runs before the height below is set, which is fine because only the heights of
            // earlier controls are summed.
            y = CalcNewControlLocationY(oNewTxt);

            oNewTxt.Location = new Point(CBO_TXT_X, y);
            oNewTxt.Height = 21;

            // The integer division happens first, so this is 24.0.
            dNumCharsPerLine = (double)(CBO_WIDTH / PROPERTY_CHAR_WIDTH_FACTOR);
            oNewTxt.MaxLength = iNumChars;
            // Worked widths: 2 characters give 14 + 1*10 = 24, 5 give 14 + 50 = 64, 8 give 80, and
            // anything above 24 uses the full 240 width across several lines.
            if (iNumChars <= 3)
            {
                oNewTxt.Width = Convert.ToInt32(14 + ((double)(iNumChars - 1) * PROPERTY_CHAR_WIDTH_FACTOR));
            }
            else if (iNumChars == 5)
            {
                oNewTxt.Width = Convert.ToInt32(14 + ((double)(iNumChars) * PROPERTY_CHAR_WIDTH_FACTOR));
            }
                
            else if (iNumChars <= dNumCharsPerLine)
            {
                oNewTxt.Width = iNumChars * PROPERTY_CHAR_WIDTH_FACTOR;
            }
            else
            {
                oNewTxt.Width = Convert.ToInt32(dNumCharsPerLine * PROPERTY_CHAR_WIDTH_FACTOR);
                // Convert.ToInt32 rounds to nearest, with ties to even. So 30 characters give
                // 1.25, then 1, then 2 lines at height 40; 60 characters give 2.5, then 2, then 3
                // lines; and 100 characters give 4.17, then 4, then 5, capped at 3 lines with
                // height 60.
                iNumLines = Convert.ToInt32(iNumChars / dNumCharsPerLine) + 1;
                if (iNumLines > TXT_MAX_NUM_LINES)
                {
                    oNewTxt.Height = TXT_MAX_NUM_LINES * PROPERTY_CHAR_HEIGHT_FACTOR;
                }
                else
                {
                    oNewTxt.Height = iNumLines * PROPERTY_CHAR_HEIGHT_FACTOR;
                }
                oNewTxt.ScrollBars = ScrollBars.Vertical;
                oNewTxt.Multiline = true;
                oNewTxt.WordWrap = true;
            }
            return oNewTxt;
        }

        private void SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Any change in a combo box or text box rebuilds the output product name and
            // re-evaluates the Next button.
            m_oNewProductDialog.UpdateOutputProductName();
            m_oNewProductDialog.EnableNext();
        }

        private void TextChanged(object sender, System.EventArgs e)
        {
            m_oNewProductDialog.UpdateOutputProductName();
            m_oNewProductDialog.EnableNext();
        }

        private void KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // All three flags are reset first so nothing carries over from the previous key.
            m_bUnderscoreEntered = false;  
            m_bNonAlphaNumericKeyEntered = true;
            m_bBackKeyEntered = false;

            // Letters are matched by key code, so Shift+letter passes too; Shift+top-row digit
            // does not, since those keys type symbols.
            if ((e.KeyCode >= System.Windows.Forms.Keys.D0 & e.KeyCode <=
                System.Windows.Forms.Keys.D9 & e.Shift == false) |   // 0 to 9 (shift off)
                (e.KeyCode >= System.Windows.Forms.Keys.NumPad0 & e.KeyCode <=
                    System.Windows.Forms.Keys.NumPad9) |   // 0 to 9 (number pad)
                (e.KeyCode >= System.Windows.Forms.Keys.A & e.KeyCode <=
                    System.Windows.Forms.Keys.Z))     // a to z
            {
                m_bNonAlphaNumericKeyEntered = false;
                return;
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Back)  // back
            {
                // Backspace leaves the non-alphanumeric flag set, but this flag exempts it in the
                // KeyPress handlers.
                m_bBackKeyEntered = true;
                return;
            }
            else 
            {
               
                // Shift+minus, which types an underscore, is flagged so the KeyPress handlers let
                // it through; any other key keeps only the non-alphanumeric flag set.
                if (e.KeyCode == Keys.OemMinus && 
                    (e.Modifiers & Keys.Shift)==Keys.Shift)
                {
                    m_bUnderscoreEntered = true;
                }
                else
                    return;
                
            }

        }
        private void AlphaNumericKeyPress(object sender, 
            System.Windows.Forms.KeyPressEventArgs e)
        {
            TextBox oTxt = null;
            int TextLength = 0;
            
            oTxt = (TextBox)sender;
            XmlNode oXmlNode = (XmlNode)oTxt.Tag;
            // The limit comes from the Tag's length attribute. For example, with length 4 and text
            // ABCD, typing E is dropped but backspace still works.
            TextLength = GetTextPropertyLength(oXmlNode);

            // Drops the character when KeyDown found a key that is neither letter, digit,
            // backspace nor Shift+minus.
            if (m_bNonAlphaNumericKeyEntered && !m_bUnderscoreEntered && !m_bBackKeyEntered)
            {
                e.Handled = true;
                
            }
            else if (oTxt.Text.Length >= TextLength & !m_bBackKeyEntered)
                e.Handled = true;
                                        
            
            // Runs on every key press, including dropped ones.
            m_oNewProductDialog.EnableNext();
        }

        private void AlphaNumericUnderscoreKeyPress(object sender,
           System.Windows.Forms.KeyPressEventArgs e)
        {
            TextBox oTxt = null;
            int TextLength = 0;

            oTxt = (TextBox)sender;
            XmlNode oXmlNode = (XmlNode)oTxt.Tag;
            TextLength = GetTextPropertyLength(oXmlNode);

            // The rules are the same as in AlphaNumericKeyPress; underscore acceptance comes from
            // the KeyDown flags, not from this handler.
            if (m_bNonAlphaNumericKeyEntered && !m_bUnderscoreEntered && !m_bBackKeyEntered)
            {
                e.Handled = true;

            }
            else if (oTxt.Text.Length >= TextLength & !m_bBackKeyEntered)
                e.Handled = true;


            m_oNewProductDialog.EnableNext();
        }

        private void EnglishAlphaNumericKeyPress(object sender, 
            System.Windows.Forms.KeyPressEventArgs e)
        {
            // Accepts one ASCII letter, digit or backspace (\b inside a character class). Accented
            // letters and the underscore are dropped here before the shared checks run.
            System.Text.RegularExpressions.Regex objAlphaNumPattern =
                new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9\b]$");

            if (!objAlphaNumPattern.IsMatch(e.KeyChar.ToString()))
            {
                e.Handled = true;
                return;
            }

            // Characters that pass still go through the KeyDown flags and the length limit.
            AlphaNumericKeyPress(sender, e);
        }

        internal int GetTextPropertyLength(XmlNode node)
        {
            int iMaxLength = 0;
            try
            {
                iMaxLength = Convert.ToInt32(node.Attributes.GetNamedItem("length").Value);
            }
            catch (Exception e)
            {
                // On a missing or non-numeric attribute, the error is reported and 0 is returned,
                // which makes the length check drop every key except backspace.
                ESRI.Production.Engine.ExceptionHandler.HandleException(Resources.PropertyControlArray, e);
            }

            return iMaxLength;
        }

        private int CalcNewControlLocationY(Control oNewControl)
        {
            int y = FIRST_CBO_TXT_Y;
            int i = 0;
            // Adds each earlier control's height plus 25 spacing. For example, after one text box
            // of height 21, the next control starts at 40 + 21 + 25 = 86.
            for (i = 0; i < oNewControl.TabIndex; ++i)
            {
                y += this[i].Height + ControlSpacingY;
            }
            return y;
        }
        #endregion
    }
}
