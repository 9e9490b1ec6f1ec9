/*
 * Builds a wizard page where the user defines a new S-57 product name, then writes that name, an
 * agency code and a usage value into the wizard's nautical entry metadata. On load it reads a
 * products XML file whose path comes from property manager settings. It fills a hidden product
 * combo and, for the selected product, creates one combo box or text box per configured property,
 * with labels, through the NPW control arrays. The generated name is built from the product value
 * and the property controls in configured order and shown in a read-only box. Next depends on that
 * name, on a snapshot of control values and on an agency selection. On Next, the name is checked
 * against existing products in the series before any metadata is written.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using ESRI.Production.Nautical.Controls;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using System.Xml;
using System.Runtime.InteropServices;
using System.Drawing;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Engine.Interop;
using Point = System.Drawing.Point;

namespace ESRI.Production.Nautical.Dialogs
{
    [Guid("3B8F213D-9C7C-4748-9D15-20469F65D35D")]
    public class NewProductS57ProductNameDefinitionPage : WizardPage
    {
        #region Constants
        /// <summary>
        /// Compared, after lowercasing the "field" attribute, to find the agency combo box in
        /// EnableNext and in the Next handler.
        /// </summary>
        private const string AGENCY_FIELD = "agen";
        /// <summary>
        /// Compared case-sensitively to a property's "field" attribute; a matching combo adds only
        /// the last character of its selected domain value to the name.
        /// </summary>
        private const string USAGE_FIELD = "intu";
        private const string COMMENT_FIELD = "comt";
        /// <summary>
        /// Pixels per character used to size the new name box from the expected name length; for
        /// example, a 10-character name gives a 120-pixel box.
        /// </summary>
        private const int NEW_PRODUCT_NAME_CHAR_WIDTH_FACTOR = 12;
        /// <summary>
        /// A label is placed this many pixels above the top of the dynamic control it describes.
        /// </summary>
        private const int CONTROL_LABEL_GAP_Y = 20;
        #endregion Constants

        #region Private Variables

        /// <summary>
        /// Supplied by the wizard on load; holds the metadata the Next handler writes and the AOI
        /// set used for the geographic position field.
        /// </summary>
        private INauticalEntryProperties m_ipNauticalEntryProperties;
        /// <summary>
        /// Whole products document; the domain lists for combo properties are looked up in it by
        /// element name.
        /// </summary>
        private XmlDocument m_oXmlDoc;
        /// <summary>
        /// "Product" elements in document order; an index into this list is the same as the
        /// matching index in cboProduct.
        /// </summary>
        private XmlNodeList m_oProductsXmlNodeList;
        /// <summary>
        /// Property nodes of the selected product. Code that reads this list and
        /// m_propertyControlArray with one index expects each property to have produced exactly one
        /// control.
        /// </summary>
        private XmlNodeList m_oPropertiesXmlNodeList;
        /// <summary>
        /// Text of each dynamic control as it stood at the last snapshot; IsControlValueModified
        /// compares against it to decide whether Next may be enabled.
        /// </summary>
        private System.String[] m_PropertyValuesArray;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.ComboBox cboProduct;

        // for dynamic controls
        private NPWPropertyControlArray m_propertyControlArray;
        /// <summary>
        /// Labels kept parallel to m_propertyControlArray; UpdateFieldOptions reads both with the
        /// same index.
        /// </summary>
        private NPWPropertyControlLabelArray m_propertyControlLabelArray;
        private Panel paFixedControls;
        private TextBox txtNewProductName;
        private Label lblNewProductName;

        #endregion Private Variables
        #region Private Methods

        private void UpdateFieldOptions()
        {
            // Every flag below is true. The method therefore enables and shows the product combo,
            // the new name label and box, and each dynamic control and its label. It then relays
            // out the page, retakes the value snapshot and re-evaluates Next, so values already in
            // the controls no longer count as changes.
            bool bNontidalSeries = true;
            bool bFreezeProduct = true;
            bool bShowNewProductName = true;
            bool bFreezeNewProductName = true;
            bool bShowPropertyControls = true;
            bool bEnablePropertyControls = true;

            // set Product Combo Box
            cboProduct.Enabled = bFreezeProduct;
            txtNewProductName.Enabled = bFreezeNewProductName;

            // Product Combo Box label and control
            lblProduct.Visible = bNontidalSeries;
            cboProduct.Visible = bNontidalSeries;

            // New Product Name label and control
            lblNewProductName.Visible = bShowNewProductName;
            txtNewProductName.Visible = bShowNewProductName;

            // set controls for each property
            for (int i = 0; i < m_propertyControlArray.Count; i++)
            {
                Control ctrl = m_propertyControlArray[i];
                Control label = m_propertyControlLabelArray[i];

                if (ctrl != null)
                {
                    // Null slots in the control array are skipped rather than dereferenced.
                    ctrl.Enabled = bEnablePropertyControls;
                    ctrl.Visible = bShowPropertyControls;
                }
                if (label != null)
                {
                    label.Visible = bShowPropertyControls;
                }
            }

            AdjustFixedControls();

            InitializePropertyValuesArray();

            EnableNext();
        }

        // update output product name based on inputs
        internal void UpdateOutputProductName()
        {
            // Walks the selected product's properties in order. It inserts the product's "value"
            // attribute just before the property whose index equals the product's position, then
            // appends the value of each property marked for the name. For example, take position 1
            // and properties: an agency combo, a usage combo and a 4-character text box holding
            // "ab" with case "u". The name is then the agency domain value, the product value, the
            // usage value's last character, "AB" and two spaces.
            string sOutputProductName = "";
            int iComboBoxIndex = 0;
            int iProductNamePosition = 0;
            bool bValueInserted = false;
            int iNumSpaces = 0;
            string sPropertyLengthValue = "";
            string sPropertyCaseValue = "";
            TextBox oTextBox = null;

            try
            {
                iProductNamePosition = GetProductNamePosition(cboProduct.SelectedIndex);
                sOutputProductName = "";

                // for each property, append it to the new product name if it's supposed to be part of the naming scheme

                for (int iIndex = 0; iIndex <= m_oPropertiesXmlNodeList.Count - 1; )
                {
                    // The pass that inserts the product value does not advance the index, so the
                    // same property is handled on the next pass. A position of -1 (from "n/a"), or
                    // any position no property index reaches, leaves the product value out.
                    if ((iIndex == iProductNamePosition) && (bValueInserted == false))
                    {
                        sOutputProductName = sOutputProductName + m_oProductsXmlNodeList[cboProduct.SelectedIndex].Attributes.GetNamedItem("value").Value.ToString();
                        bValueInserted = true;
                    }
                    else
                    {
                        if (PropertyValueIsInProductName(iIndex) == true)
                        {
                            // logic different for combo box vs text box
                            Control oCtrl = m_propertyControlArray[iIndex];
                            // Each dynamic control carries its property node in Tag, and the
                            // control is read by the same index as the property.
                            XmlNode oXmlNode = (XmlNode)oCtrl.Tag;
                            // This is an exact type test: only a plain ComboBox takes the combo
                            // path, and every other control is cast to TextBox.
                            if (oCtrl.GetType() == typeof(ComboBox))
                            {
                                // get selected item of combo box
                                iComboBoxIndex = ((ComboBox)oCtrl).SelectedIndex;
                                // for usage field add only last letter of selected item
                                if (oXmlNode.Attributes.GetNamedItem("field").Value == USAGE_FIELD)
                                {
                                    // add last letter of selected item
                                    if (iComboBoxIndex == -1)
                                    {
                                        // An unselected usage combo yields one space. This keeps
                                        // the name length stable, but Next stays blocked because
                                        // EnableNext rejects names containing spaces.
                                        sOutputProductName += " ";
                                    }
                                    else
                                    {
                                        string strValue = GetPropertyDomainItemValue(oXmlNode, iComboBoxIndex);
                                        // Only the final character of the selected domain value is
                                        // used; for example, a value "ab3" adds "3".
                                        sOutputProductName += strValue[strValue.Length - 1];
                                    }
                                }
                                else
                                {
                                    // for other fields add full selected item, or blanks if nothing is selected
                                    if (iComboBoxIndex == -1)
                                    {
                                        // With nothing selected, blanks as wide as the first
                                        // domain value stand in, matching the length
                                        // GetOutputProductNameFinalLength counts for combos.
                                        iNumSpaces = GetPropertyDomainItemValue(oXmlNode, 0).Length;
                                        sOutputProductName += MakeSpaceString(iNumSpaces);
                                    }
                                    else
                                    {
                                        // The domain "value" at the combo's selected index is
                                        // appended, not the "value - description" item text, so
                                        // combo items must stay in domain order.
                                        sOutputProductName += GetPropertyDomainItemValue(oXmlNode, iComboBoxIndex);
                                    }
                                }
                            }
                            else
                            {
                                // get textbox
                                oTextBox = (TextBox)oCtrl;

                                // add underscore sign to begining and trailing end of georef field
                                bool bGeographicPositionField = false;
                                if (oXmlNode.Attributes.GetNamedItem("field").Value == "GeographicPosition")
                                {
                                    bGeographicPositionField = true;
                                }

                                iNumSpaces = 0;
                                // A "length" of "N/A" means no padding. Otherwise the text is
                                // padded up to that length; text already at or over it gets none,
                                // because MakeSpaceString returns an empty string for zero or
                                // negative counts.
                                sPropertyLengthValue = m_oPropertiesXmlNodeList[iIndex].Attributes.GetNamedItem("length").Value;
                                if (sPropertyLengthValue != "N/A")
                                {
                                    iNumSpaces = Convert.ToInt32(sPropertyLengthValue) - oTextBox.Text.Length;
                                }


                                // case conversion
                                sPropertyCaseValue = m_oPropertiesXmlNodeList[iIndex].Attributes.GetNamedItem("case").Value;

                                if (bGeographicPositionField)
                                {
                                    // The geographic position value is wrapped in underscores on
                                    // both sides, with the closing one placed after any padding.
                                    sOutputProductName += "_";
                                }

                                if (sPropertyCaseValue.ToLower() == "u")
                                {
                                    sOutputProductName += oTextBox.Text.ToUpper();
                                }
                                else if (sPropertyCaseValue.ToLower() == "l")
                                {
                                    sOutputProductName += oTextBox.Text.ToLower();
                                }
                                else
                                {
                                    sOutputProductName += oTextBox.Text;
                                }

                                // pad a short fixed-length value with spaces
                                sOutputProductName += MakeSpaceString(iNumSpaces);

                                if (bGeographicPositionField)
                                {
                                    sOutputProductName += "_";
                                }
                            }
                        }
                        iIndex++;
                    }
                }

                // show generated name in the new product name control
                txtNewProductName.Text = sOutputProductName;
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing attribute or a Tag that is not an XmlNode, is
                // reported through ExceptionHandler and leaves the box unchanged.
                ExceptionHandler.HandleException(Properties.Resources.NPWTitle, ex);
            }
        }

        // disable or enable 'next' button of wizard

        internal void EnableNext()
        {
            // Next starts enabled, and each later check can only turn it off. When the name box is
            // shown, the name must be non-empty and free of spaces. Some control's text must also
            // differ from the snapshot, and the first control whose field is the agency field must
            // have a selection.
            GetWizard().NextButton.Enabled = true;

            if (lblNewProductName.Visible && txtNewProductName.Visible)
            {
                // Spaces come from the padding of unselected combos and short text values, so a
                // name that still contains blanks cannot be accepted.
                GetWizard().NextButton.Enabled = (!(txtNewProductName.Text.Length == 0) && !txtNewProductName.Text.Contains(" "));
            }

            // don't allow user to advance unless some values are changed
            if (!IsControlValueModified())
            {
                GetWizard().NextButton.Enabled = false;
            }

            // don't allow user to advance if agency is not selected
            for (int i = 0; i < m_propertyControlArray.Count; i++)
            {
                // Every dynamic control's Tag must be an XmlNode with a "field" attribute. The
                // loop stops at the first agency control, which is expected to be a ComboBox.
                if (((XmlNode)m_propertyControlArray[i].Tag).Attributes.GetNamedItem("field").Value.ToLower() == AGENCY_FIELD)
                {
                    ComboBox ctrlAgency = m_propertyControlArray[i] as ComboBox;
                    if (ctrlAgency.SelectedItem == null)
                    {
                        GetWizard().NextButton.Enabled = false;
                        return;
                    }
                    else
                    {
                        break;

                    }
                }
            }

        }

        // read Products.config file and load into XmlDocument
        private void LoadProductsXml()
        {
            // The path is built from three parts: the solution directory, the product XML
            // directory setting and the products config file name setting. A load failure is
            // reported and leaves m_oXmlDoc null or empty, so InitProductCombo fails next and
            // reports its own error.
            try
            {
                IPropertyManager oPropertyMgr = new PropertyManagerClass();

                // construct path
                string sProductXmlDirectory = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.Solution);
                // A backslash is added only when the part so far does not already end with one.
                if (!sProductXmlDirectory.EndsWith(@"\"))
                {
                    sProductXmlDirectory += @"\";
                }
                sProductXmlDirectory += oPropertyMgr.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_PRODUCT_XML_DIRECTORY);
                if (!sProductXmlDirectory.EndsWith(@"\"))
                {
                    sProductXmlDirectory += @"\";
                }
                sProductXmlDirectory += oPropertyMgr.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_PRODUCTS_CONFIG_FILENAME);

                // load xml file
                m_oXmlDoc = new XmlDocument();
                m_oXmlDoc.Load(sProductXmlDirectory);

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Properties.Resources.NPWTitle, ex);
            }
        }

        // generate product combo box with list of product names from Products.config
        private void InitProductCombo()
        {
            // Each item reads "value - description" from a Product element, so combo index i and
            // m_oProductsXmlNodeList[i] refer to the same product.
            string sProductValue = "";
            string sProductDescription = "";

            try
            {
                // Searches the whole document, so Product elements at any depth are listed, in
                // document order.
                m_oProductsXmlNodeList = m_oXmlDoc.GetElementsByTagName("Product");
                for (int i = 0; i <= m_oProductsXmlNodeList.Count - 1; i++)
                {
                    XmlNode oProductXmlNode = m_oProductsXmlNodeList[i];
                    sProductValue = oProductXmlNode.Attributes.GetNamedItem("value").Value;
                    sProductDescription = oProductXmlNode.Attributes.GetNamedItem("description").Value;
                    cboProduct.Items.Add(sProductValue + " - " + sProductDescription);
                }
                // Selecting index 0 raises SelectedIndexChanged when the combo had no selection,
                // which already runs UpdateControls. The explicit call below runs it again;
                // UpdateControls starts by calling RemoveControls and RemoveControlLabels on the
                // arrays.
                cboProduct.SelectedIndex = 0;

                UpdateControls();

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Properties.Resources.NPWTitle, ex);
            }
        }

        private string GetDomainValueTag(XmlNode Node)
        {
            // Prefers "value" over "digram", and returns an empty name when neither attribute is
            // present.
            if (Node.Attributes.GetNamedItem("value") != null)
                return "value";
            else if (Node.Attributes.GetNamedItem("digram") != null)
                return "digram";
            else
                return "";
        }

        private string GetDomainDescriptionTag(XmlNode Node)
        {
            // Prefers "description" over "entity", and returns an empty name when neither
            // attribute is present.
            if (Node.Attributes.GetNamedItem("description") != null)
                return "description";
            else if (Node.Attributes.GetNamedItem("entity") != null)
                return "entity";
            else
                return "";
        }

        private string[] GetDomainList(XmlNodeList NodeList)
        {
            // An empty node list gives an empty array. The attribute names are chosen from the
            // first node only, and every node is read with those same two names; a node with value
            // "AB" and description "Example" becomes "AB - Example".
            string[] result = new string[NodeList.Count];

            if (NodeList.Count == 0)
                return result;

            string value = null;
            string description = null;

            string sValueTag = GetDomainValueTag(NodeList[0]);
            string sDescTag = GetDomainDescriptionTag(NodeList[0]);

            for (int i = 0; i < NodeList.Count; i++)
            {
                value = NodeList[i].Attributes.GetNamedItem(sValueTag).Value;
                description = NodeList[i].Attributes.GetNamedItem(sDescTag).Value;

                result[i] = value + " - " + description;
            }

            return result;
        }

        // for detecting whether or not the value in the controls are changed
        // populate the m_PropertyValuesArray with value of current propery controls
        private void InitializePropertyValuesArray()
        {
            // Records each control's Text by index; a null slot in the control array leaves its
            // entry null.
            int iControlArrayElementsCount = m_propertyControlArray.Count;
            m_PropertyValuesArray = new string[iControlArrayElementsCount];

            for (int i = 0; i < iControlArrayElementsCount; i++)
            {
                Control oCtrl = m_propertyControlArray[i];
                if (oCtrl != null)
                {
                    m_PropertyValuesArray[i] = oCtrl.Text;
                }
            }
        }

        // detect whether or not the value in the controls are changed
        // compare value inside m_PropertyValuesArray with current property control value
        // return true if ANY changes are detected in the property controls, false otherwise
        private bool IsControlValueModified()
        {
            // Iterates over the snapshot's length, so the snapshot must be retaken whenever the
            // control array is rebuilt, as UpdateControls does. Any text difference, including a
            // new combo selection, returns true at once; with no controls it returns false.
            int iControlArrayElementsCount = m_PropertyValuesArray.Length;
            String sControlArrayValue;

            for (int i = 0; i < iControlArrayElementsCount; i++)
            {
                // Get current property control value
                Control oCtrl = m_propertyControlArray[i];
                if (oCtrl != null)
                {
                    sControlArrayValue = oCtrl.Text;

                    // Compare property control value with value in m_PropertyValuesArray
                    // if any change is detected, return true
                    if (m_PropertyValuesArray[i] != sControlArrayValue)
                    {
                        return true;
                    }
                }
            }

            // No chage between the value in the Controls and value inside m_PropertyValueArray
            return false;
        }

        // rebuild the dynamic property controls for the product selected in the product combo

        private void UpdateControls()
        {
            // Rebuilds the dynamic controls for the product selected in cboProduct. It removes the
            // old controls and labels, adds a control and label per recognised property, relays
            // out, regenerates the name, retakes the snapshot and re-evaluates Next. This order
            // makes the snapshot hold the freshly built defaults.
            XmlNode oProductXmlNode = null;
            XmlNode oPropertyXmlNode = null;
            string sControlDescription = "";
            string sControlType = "";
            int iNumProperties = 0;
            string sDomainTag = "";
            XmlNodeList XmlPropertyNodeList = null;
            string[] sControlItemArray = null;
            string sLengthValue = "";
            int iLabelYPosition = 0;

            try
            {

                // delete dynamic controls
                m_propertyControlArray.RemoveControls();
                m_propertyControlLabelArray.RemoveControlLabels();

                // get properties for selected product
                oProductXmlNode = m_oProductsXmlNodeList[cboProduct.SelectedIndex];
                // Properties are the child nodes of the product element's first child.
                m_oPropertiesXmlNodeList = oProductXmlNode.FirstChild.ChildNodes;
                iNumProperties = m_oPropertiesXmlNodeList.Count;

                // Add controls to dynamic control property.
                for (int i = 0; i < iNumProperties; i++)
                {
                    oPropertyXmlNode = m_oPropertiesXmlNodeList[i];
                    sControlDescription = oPropertyXmlNode.Attributes.GetNamedItem("description").Value;
                    sControlType = oPropertyXmlNode.Attributes.GetNamedItem("controltype").Value;

                    if (sControlType.ToLower() == "combo")
                    {
                        sDomainTag = oPropertyXmlNode.Attributes.GetNamedItem("domaintag").Value;
                        // The domain list comes from the first element anywhere in the document
                        // named by "domaintag", so products naming the same tag share one list.
                        XmlPropertyNodeList = m_oXmlDoc.GetElementsByTagName(sDomainTag)[0].ChildNodes;
                        sControlItemArray = GetDomainList(XmlPropertyNodeList);

                        m_propertyControlArray.AddComboBox(sControlItemArray, oPropertyXmlNode);

                        // The label goes CONTROL_LABEL_GAP_Y pixels above the control just added;
                        // for example, a control at Y 120 gets its label at Y 100.
                        iLabelYPosition = m_propertyControlArray[m_propertyControlArray.Count - 1].Location.Y - CONTROL_LABEL_GAP_Y;

                        m_propertyControlLabelArray.AddControlLabel(sControlDescription, iLabelYPosition);
                    }
                    else if (sControlType.ToLower() == "freetext" || sControlType.ToLower() == "alphanumerictext" || sControlType.ToLower() == "alphanumerictextunderscore" || sControlType.ToLower() == "englishalphanumerictext")
                    {
                        // Text properties have their "length" parsed as an integer here, and it is
                        // shown in the label, e.g. "(4 characters)". Controltypes other than combo
                        // and these four text types get no control and no label.
                        sLengthValue = oPropertyXmlNode.Attributes.GetNamedItem("length").Value;

                        if (sControlType.ToLower() == "freetext")
                        {
                            m_propertyControlArray.AddFreeTextBox(Convert.ToInt32(sLengthValue), oPropertyXmlNode);
                        }
                        else if (sControlType.ToLower() == "alphanumerictext")
                        {
                            m_propertyControlArray.AddAlphaNumericTextBox(Convert.ToInt32(sLengthValue), oPropertyXmlNode);
                        }
                        else if (sControlType.ToLower() == "alphanumerictextunderscore")
                        {
                            m_propertyControlArray.AddAlphaNumericUnderscoreTextBox(Convert.ToInt32(sLengthValue), oPropertyXmlNode);
                        }
                        else
                        {
                            m_propertyControlArray.AddEnglishAlphaNumericTextBox(Convert.ToInt32(sLengthValue), oPropertyXmlNode);
                        }
                        iLabelYPosition = m_propertyControlArray[m_propertyControlArray.Count - 1].Location.Y - CONTROL_LABEL_GAP_Y;

                        m_propertyControlLabelArray.AddControlLabel(sControlDescription + " (" + sLengthValue + " characters)", iLabelYPosition);
                    }
                }

                AdjustFixedControls();

                // update output product name based on inputs
                UpdateOutputProductName();

                InitializePropertyValuesArray();

                EnableNext();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Properties.Resources.NPWTitle, ex);
            }
        }

        private void AdjustFixedControls()
        {
            // Places the fixed panel directly below the last dynamic control and stacks the name
            // label and box inside it using the control array's spacing. It then sizes the name
            // box from the expected name length and sets the page height to end one spacing below
            // the panel.
            int iSpacingY = 0;              // Vertical spacing between dynamic controls
            int iLastControlBottomY = 0;    // Bottom Y location for the very last dynamic control

            try
            {
                // Runs only after a product's properties are loaded, and needs at least one
                // dynamic control since it reads the last one.
                if (m_oPropertiesXmlNodeList != null)
                {
                    iSpacingY = m_propertyControlArray.ControlSpacingY;

                    int iControlArrayElementsCount = m_propertyControlArray.Count;
                    // The last control in the array is taken as the lowest one on the page.
                    iLastControlBottomY = m_propertyControlArray[iControlArrayElementsCount - 1].Location.Y +
                                            m_propertyControlArray[iControlArrayElementsCount - 1].Height;

                    // Compute paFixControls position

                    paFixedControls.Location = new Point(paFixedControls.Location.X, iLastControlBottomY);

                    // Y positions here are relative to the panel. With spacing 10, a 13-pixel
                    // label and a 20-pixel box, the label sits at 10, the box at 23, and the panel
                    // is 53 high.
                    int iCurrentHeightSum = 0;

                    iCurrentHeightSum += iSpacingY;

                    if (lblNewProductName.Visible && txtNewProductName.Visible)
                    {
                        lblNewProductName.Location = new Point(lblNewProductName.Location.X, iCurrentHeightSum);

                        iCurrentHeightSum += lblNewProductName.Height;

                        txtNewProductName.Location = new Point(txtNewProductName.Location.X, iCurrentHeightSum);

                        iCurrentHeightSum += txtNewProductName.Height;
                        iCurrentHeightSum += iSpacingY;
                    }


                    paFixedControls.Height = iCurrentHeightSum;

                    // Then compute Dialog height.

                    // set with of new product name control to chars x 12 pixels
                    int iNewProductNameWidth = GetOutputProductNameFinalLength() * NEW_PRODUCT_NAME_CHAR_WIDTH_FACTOR;

                    // if NPN control won't fit, set it to paFixedControls width
                    txtNewProductName.Width = (iNewProductNameWidth >= paFixedControls.Width) ? paFixedControls.Width : iNewProductNameWidth; ;
                    // center control within paFixedControls
                    int iNewProductNameLocX = (txtNewProductName.Width <= paFixedControls.Width) ? (paFixedControls.Width - txtNewProductName.Width) / 2 : 0;

                    // Only X changes here; Y was set in the stacking step above.
                    txtNewProductName.Location = new Point(iNewProductNameLocX, txtNewProductName.Location.Y);

                    // Set dialog height
                    this.Height = paFixedControls.Location.Y + paFixedControls.Height + iSpacingY;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Properties.Resources.NPWTitle, ex);
            }

        }

        // determine whether or not selected property should be part of the new product name
        private bool PropertyValueIsInProductName(int iPropertyIndex)
        {
            // True only when the property's "valueinproductname" attribute is "t" in either case.
            // A missing list, a null node or a failure gives false, and a failure is also
            // reported.
            bool bResult = false;
            XmlNode oPropertyXmlNode = null;

            try
            {
                if (m_oPropertiesXmlNodeList != null)
                {
                    oPropertyXmlNode = m_oPropertiesXmlNodeList[iPropertyIndex];

                    if (oPropertyXmlNode != null)
                    {
                        bResult = (oPropertyXmlNode.Attributes.GetNamedItem("valueinproductname").Value.ToString().ToLower() == "t");
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Properties.Resources.NPWTitle, ex);
            }

            return bResult;
        }

        // calculate length of output product name based on inputs

        private int GetOutputProductNameFinalLength()
        {
            // Follows the same walk as UpdateOutputProductName but sums lengths instead of
            // building text, so the name box can be sized before values are entered. Combos count
            // the length of their first domain value; text properties count their configured
            // length, or the current text length when it is "N/A". A 2-character product value, a
            // combo with 2-character values and a 4-character text property give 8.
            int iOutputProductNameFinalLength = 0;
            int iProductNamePosition = 0;
            int iIndex = 0;
            bool bValueInserted = false;
            string sPropertyLengthValue = "";
            int iPropertyLengthValue = 0;

            try
            {
                iProductNamePosition = GetProductNamePosition(cboProduct.SelectedIndex);

                // add length of selected product to output product name length
                // then loop through each property

                for (iIndex = 0; iIndex <= m_propertyControlArray.Count - 1; )
                {
                    // As in UpdateOutputProductName, the pass that adds the product value does not
                    // advance the index.
                    if ((iIndex == iProductNamePosition) && (bValueInserted == false))
                    {
                        iOutputProductNameFinalLength = iOutputProductNameFinalLength + m_oProductsXmlNodeList[cboProduct.SelectedIndex].Attributes.GetNamedItem("value").Value.ToString().Length;
                        bValueInserted = true;
                    }
                    else
                    {
                        // add length of property to output product name length
                        if (PropertyValueIsInProductName(iIndex) == true)
                        {
                            // Combos count their first domain value's length whether or not
                            // anything is selected.
                            if (m_propertyControlArray[iIndex].GetType() == typeof(ComboBox))
                            {
                                // get length of first element
                                iOutputProductNameFinalLength = iOutputProductNameFinalLength + GetPropertyDomainItemValue((XmlNode)m_propertyControlArray[iIndex].Tag, 0).Length;
                            }
                            else
                            {
                                // use configured length if given, actual text length otherwise
                                sPropertyLengthValue = m_oPropertiesXmlNodeList[iIndex].Attributes.GetNamedItem("length").Value;
                                if (sPropertyLengthValue != "N/A")
                                {
                                    iPropertyLengthValue = Convert.ToInt32(sPropertyLengthValue);
                                    iOutputProductNameFinalLength = iOutputProductNameFinalLength + iPropertyLengthValue;
                                }
                                else
                                {
                                    iOutputProductNameFinalLength = iOutputProductNameFinalLength + ((TextBox)m_propertyControlArray[iIndex]).Text.Length;
                                }
                            }
                        }
                        iIndex++;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Properties.Resources.NPWTitle, ex);
            }

            return iOutputProductNameFinalLength;
        }

        private string GetPropertyDomainItemValue(XmlNode PropertyNode, int iDomainItemIndex)
        {
            // Reads the "value" attribute of the item at the given index in the property's domain
            // list. An out-of-range index or a missing attribute is reported and yields an empty
            // string.
            string sPropertyDomainItemValue = "";
            string sDomainTag = "";

            try
            {
                sDomainTag = PropertyNode.Attributes.GetNamedItem("domaintag").Value;
                // The index refers to the child nodes of the domain element, the same nodes
                // GetDomainList turned into combo items.
                sPropertyDomainItemValue = m_oXmlDoc.GetElementsByTagName(sDomainTag)[0].ChildNodes[iDomainItemIndex].Attributes.GetNamedItem("value").Value;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Properties.Resources.NPWTitle, ex);
            }

            return sPropertyDomainItemValue;
        }

        private int GetProductNamePosition(int iProductIndex)
        {
            // "n/a" in any case, or a failure to read or parse the position, gives -1. That
            // matches no property index, so the product value is left out of the name.
            int iProductNamePosition = -1;
            string sProductNamePosition = "";

            try
            {
                sProductNamePosition = m_oProductsXmlNodeList[iProductIndex].Attributes.GetNamedItem("position").Value;
                if (sProductNamePosition.ToLower() == "n/a")
                {
                    iProductNamePosition = -1;
                }
                else
                {
                    iProductNamePosition = Convert.ToInt32(sProductNamePosition);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Properties.Resources.NPWTitle, ex);
            }

            return iProductNamePosition;
        }

        // return string (of length number passed in)
        private string MakeSpaceString(int iNumSpaces)
        {
            // Zero or negative counts give an empty string; 3 gives three spaces.
            string sSpaceString = "";

            for (int i = 0; i <= iNumSpaces - 1; i++)
            {
                sSpaceString += " ";
            }

            return sSpaceString;
        }

        #endregion Private Methods
        #region Member Methods

        public NewProductS57ProductNameDefinitionPage()
        {
            Title = Properties.Resources.NPWS57ProductDefinitionPageTitle;
            Subtitle = Properties.Resources.NPWS57ProductDefinitionPageSubTitle;

            // The designer controls exist before the control arrays are created, and each array is
            // given this page.
            InitializeComponent();

            // new product dynamic control arrays
            // controls with these array names will be deleted and regenerated dyanmic when a new produce is slected
            m_propertyControlArray = new NPWPropertyControlArray(this);
            m_propertyControlLabelArray = new NPWPropertyControlLabelArray(this);
        }

        // The finalizer
        ~NewProductS57ProductNameDefinitionPage()
        {
            // Only clears references held by the page.
            m_propertyControlArray = null;
            m_propertyControlLabelArray = null;

            m_oXmlDoc = null;
            m_oProductsXmlNodeList = null;
            m_oPropertiesXmlNodeList = null;
        }

        #endregion Member Methods
        #region Event Handlers

        private void S57ProductDefinitionPage_SetActive(object sender, CancelEventArgs e)
        {
            // Back is requested here, and EnableNext then sets Next from the page's current state.
            SetWizardButtons(ESRI.Production.Nautical.Controls.WizardButtons.Back);

            EnableNext();
        }

        private void NewProductS57ProductNameDefinitionPage_WizardNext(object sender, ESRI.Production.Nautical.Controls.WizardPageEventArgs e)
        {
            try
            {
                // PCatEntry must be an IPCatSeries. When the series already contains a product
                // with the generated name, e.Cancel keeps the wizard on this page and nothing is
                // written.
                IPCatProduct oPcatProduct = (m_ipNauticalEntryProperties.PCatEntry as IPCatSeries).GetProductByName(txtNewProductName.Text);
                if (oPcatProduct != null)
                {
                    MessageBox.Show(txtNewProductName.Text + " " + Properties.Resources.NPWProductAlreadyExists, Properties.Resources.NPWTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }

                string sAgencyValue = "";

                // The agency code is the first two characters of the selected item text; for
                // example, "AB - Example" gives "AB". With no agency control or no selection, an
                // empty string is stored.
                for (int i = 0; i < m_propertyControlArray.Count; i++)
                {
                    if (((XmlNode)m_propertyControlArray[i].Tag).Attributes.GetNamedItem("field").Value.ToLower() == AGENCY_FIELD)
                    {
                        ComboBox ctrlAgency = m_propertyControlArray[i] as ComboBox;
                        if (ctrlAgency.SelectedItem == null)
                        {
                            break;
                        }
                        else
                        {
                            sAgencyValue = ctrlAgency.SelectedItem.ToString();
                            // Item text shorter than three characters is kept whole.
                            if (sAgencyValue.Length > 2)
                            {
                                sAgencyValue = sAgencyValue.Substring(0, 2);
                            }
                            break;
                        }
                    }
                }

                IMetadataItem agency = ((IProductS57Metadata)m_ipNauticalEntryProperties.Metadata).AGEN;
                agency.Value = sAgencyValue;
                m_ipNauticalEntryProperties.Metadata.SetItem(agency.ElementName, agency);

                // The usage value is read from the control at index 1, which must be a ComboBox
                // with a selection. Its first character is stored as an integer for S57Edit, as a
                // string for NTMSDPMerge, and otherwise prefixed with "10" and parsed, so "3 -
                // ..." gives 103.
                if (m_ipNauticalEntryProperties.Metadata.SolutionType == pltsSolution.pltsSolutionS57Edit)
                {
                    IMetadataItem usage = ((IProductS57Metadata)m_ipNauticalEntryProperties.Metadata).INTU;
                    usage.Value = Convert.ToInt32(((ComboBox)m_propertyControlArray[1]).SelectedItem.ToString().Substring(0, 1));
                    m_ipNauticalEntryProperties.Metadata.SetItem(usage.ElementName, usage);
                }
                else if (m_ipNauticalEntryProperties.Metadata.SolutionType == pltsSolution.pltsSolutionNTMSDPMerge)
                {
                    IMetadataItem usage = ((IProductS57Metadata)m_ipNauticalEntryProperties.Metadata).INTU;
                    usage.Value = ((ComboBox)m_propertyControlArray[1]).SelectedItem.ToString().Substring(0, 1);
                    m_ipNauticalEntryProperties.Metadata.SetItem(usage.ElementName, usage);

                }
                else
                {
                    IMetadataItem usage = ((IProductS57Metadata)m_ipNauticalEntryProperties.Metadata).INTU;
                    string sUsageValue = ((ComboBox)m_propertyControlArray[1]).SelectedItem.ToString().Substring(0, 1);
                    string sUsageTemp = "10" + sUsageValue; // prefix the usage digit with 10
                    usage.Value = Convert.ToInt32(sUsageTemp);
                    m_ipNauticalEntryProperties.Metadata.SetItem(usage.ElementName, usage);

                }

                //i metadata set product name to new product name
                IMetadataItem dsnm = ((IProductS57Metadata)m_ipNauticalEntryProperties.Metadata).DSNM;
                dsnm.Value = txtNewProductName.Text;
                m_ipNauticalEntryProperties.Metadata.SetItem(dsnm.ElementName, dsnm);

                // The same name is also written into each instance metadata item, and each item is
                // saved back through SetMetadata.
                IInstanceMetadataManager im = (IInstanceMetadataManager)m_ipNauticalEntryProperties.Metadata;
                INauticalMetadataCollection iInstanceMetadataCol = im.GetAllInstanceMetadata();

                for (int i = 0; i < iInstanceMetadataCol.Count; i++)
                {
                    // Next is called once per counted item, so the loop visits Count items.
                    INauticalMetadata inm = iInstanceMetadataCol.Next();

                    IMetadataItem instanceDsnmItem = ((IInstanceS57Metadata)inm).DSNM;
                    instanceDsnmItem.Value = txtNewProductName.Text;

                    inm.SetItem(instanceDsnmItem.ElementName, instanceDsnmItem);
                    im.SetMetadata(inm);
                }
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box and also reported; e.Cancel is not set on this
                // path.
                MessageBox.Show(ex.Source + ex.Message, Properties.Resources.NPWTitle);
                ExceptionHandler.HandleException(Properties.Resources.NPWTitle, ex);
            }

        }

        private void NewProductS57ProductNameDefinitionPage_Load(object sender, EventArgs e)
        {
            try
            {
                BaseWizardSheet oWizard;

                // The wizard must be a NewProductWizard; its NauticalEntryProperties are read once
                // here.
                oWizard = GetWizard();

                //Retrieve m_nauticalEntryProperties from wizard
                m_ipNauticalEntryProperties = (oWizard as ESRI.Production.Nautical.Dialogs.NewProductWizard).NauticalEntryProperties;

                lblProduct.Text = Properties.Resources._NewProductDialog_Product;
                lblNewProductName.Text = Properties.Resources._NewProductDialog_NewProductName;

                // read xml file and load up xml document
                LoadProductsXml();

                // InitProductCombo builds controls for the first product; UpdateFieldOptions then
                // shows them and retakes the snapshot.
                InitProductCombo();

                UpdateFieldOptions();

                pltsSolution ipSolution = m_ipNauticalEntryProperties.Metadata.SolutionType;
                // Maps the solution type to a fixed position in the product combo, so Product
                // elements must appear in this order in the config file. A change of selection
                // raises SelectedIndexChanged and rebuilds the controls; unlisted types keep the
                // first product.
                switch (ipSolution)
                {
                    case pltsSolution.pltsSolutionNoaaTerr:
                        cboProduct.SelectedItem = cboProduct.Items[0];
                        break;
                    case pltsSolution.pltsSolutionPDFTerr:
                        cboProduct.SelectedItem = cboProduct.Items[1];
                        break;
                    case pltsSolution.pltsSolutionStandardHC:
                        cboProduct.SelectedItem = cboProduct.Items[2];
                        break;
                    case pltsSolution.pltsSolutionNoaaHarborTerr:
                        cboProduct.SelectedItem = cboProduct.Items[3];
                        break;
                    case pltsSolution.pltsSolutionNoaaHarborHC:
                        cboProduct.SelectedItem = cboProduct.Items[4];
                        break;
                    case pltsSolution.pltsSolutionPDFHarbor:
                        cboProduct.SelectedItem = cboProduct.Items[5];
                        break;
                    case pltsSolution.pltsSolutionS57Terr:
                        cboProduct.SelectedItem = cboProduct.Items[6];
                        break;
                    case pltsSolution.pltsSolutionBSN:
                        cboProduct.SelectedItem = cboProduct.Items[7];
                        break;
                    case pltsSolution.pltsSolutionS57Edit:
                        cboProduct.SelectedItem = cboProduct.Items[8];
                        break;
                    case pltsSolution.pltsSolutionNTMSDPMerge:
                        cboProduct.SelectedItem = cboProduct.Items[9];
                        break;
                    case pltsSolution.pltsSolutionNTDeltaMerge:
                        cboProduct.SelectedItem = cboProduct.Items[10];
                        break;
                }

                // If it's not a BSN product set the agency product property value as default
                if (m_ipNauticalEntryProperties.Metadata.SolutionType != pltsSolution.pltsSolutionBSN &&
                    m_ipNauticalEntryProperties.Metadata.SolutionType != pltsSolution.pltsSolutionNTDeltaMerge)
                {
                    // If agency product property is found, select it in the Agency (agen) combo box
                    PropertyManagerClass propertyManager = new PropertyManagerClass();
                    int iTemp;

                    // The control at index 0 is taken to be the agency combo. The stored default
                    // is compared with each item's full text, and when none matches, the first
                    // item is selected.
                    int iComboboxCount = ((ComboBox)m_propertyControlArray[0]).Items.Count;

                    string sAgencyDefault = propertyManager.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_AGENCY);
                    for (iTemp = 0; iTemp < iComboboxCount; iTemp++)
                    {
                        if (sAgencyDefault == ((ComboBox)m_propertyControlArray[0]).Items[iTemp].ToString())
                        {
                            break;
                        }
                    }

                    int iSetAgencyIndex = -1;
                    // The loop ends with iTemp equal to the count only when no item matched.
                    if (iTemp == iComboboxCount)
                    {
                        iSetAgencyIndex = 0;
                    }
                    else
                    {
                        iSetAgencyIndex = iTemp;
                    }
                    ((ComboBox)m_propertyControlArray[0]).SelectedItem = ((ComboBox)m_propertyControlArray[0]).Items[iSetAgencyIndex];
                }

                // These defaults are set after the last snapshot, so they can count as changes and
                // let Next be enabled without user edits. Only the first control whose field is
                // "GeographicPosition" is filled, and it must be a TextBox.
                for (int i = 0; i < m_propertyControlArray.Count; i++)
                {
                    Control oCtrl = m_propertyControlArray[i];
                    if (((XmlNode)oCtrl.Tag).Attributes.GetNamedItem("field").Value == "GeographicPosition")
                    {
                        ((TextBox)oCtrl).Text = CalculateGeorefFromAOI();
                        break;
                    }
                }

                // The product combo is hidden in every case, since the product has already been
                // chosen from the solution type.
                lblProduct.Visible = false;
                cboProduct.Visible = false;
            }
            catch (Exception ex)
            {

                System.Windows.Forms.MessageBox.Show(ex.Source + ex.Message, Properties.Resources.NPWTitle);
                ExceptionHandler.HandleException(Properties.Resources.NPWTitle, ex);
            }


        }

        private void cboProduct_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each selection change rebuilds all dynamic controls, discarding entered values.
            UpdateControls();
        }

        private void NewProductS57ProductNameDefinitionPage_Enter(object sender, EventArgs e)
        {
            // Re-evaluates Next whenever focus enters the page.
            EnableNext();
        }

        private string CalculateGeorefFromAOI()
        {
            // Returns an empty string when there is no AOI set. Otherwise it unions the extents of
            // all AOI features and builds a code from the lower-left corner, treating coordinates
            // as degrees.
            string result = "";
            if (m_ipNauticalEntryProperties.NauticalAOISet != null)
            {
                IEnvelope pAOIExtent = new EnvelopeClass();
                INauticalAOI pNauticalAOI = null;

                m_ipNauticalEntryProperties.NauticalAOISet.Reset();

                // Reset first so the enumeration starts at the first AOI.
                while ((pNauticalAOI = m_ipNauticalEntryProperties.NauticalAOISet.Next() as INauticalAOI) != null)
                {
                    pAOIExtent.Union(pNauticalAOI.Feature.Extent);
                }

                // Shifting by 180 and 90 makes both coordinates non-negative; for example, XMin
                // -75.5 and YMin 38.25 become 104.5 and 128.25.
                double dMinX = (pAOIExtent.XMin + 180);
                double dMinY = (pAOIExtent.YMin + 90);

                // Whole 15-degree bands: 104.5 gives 6, and 128.25 gives 8.
                int iMinX15 = (int)(dMinX / 15);
                int iMinY15 = (int)(dMinY / 15);

                // Whole degrees within the band: 104.5 minus 90 gives 14, and 128.25 minus 120
                // gives 8.
                int iMinX15X1 = (int)((dMinX) - (iMinX15 * 15));
                int iMinY15X1 = (int)((dMinY) - (iMinY15 * 15));

                char[] list15 = new char[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'J', 'K', 'L', 'M', 'N', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' };

                char cZone1 = list15[iMinX15];
                char cZone2 = list15[iMinY15];
                char cZone3 = list15[iMinX15X1];
                char cZone4 = list15[iMinY15X1];

                result = new string(new char[] { cZone1, cZone2, cZone3, cZone4 });

                int iMinX = (int)Math.Floor(dMinX);
                int iMinY = (int)Math.Floor(dMinY);

                double dRemainingMinX = dMinX - iMinX;
                double dRemainingMinY = dMinY - iMinY;

                // The fractional degree becomes whole minutes: 0.5 gives 30 and 0.25 gives 15, so
                // the example ends as "GJQJ3015".
                int iMinXInDegree = (int)(dRemainingMinX * 60);
                int iMinYInDegree = (int)(dRemainingMinY * 60);

                // "D2" pads single-digit minutes with a leading zero, so 5 becomes "05".
                result += iMinXInDegree.ToString("D2") + iMinYInDegree.ToString("D2");
            }


            return result;
        }

        #endregion Event Handlers

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on the disposing path, before the base class
            // cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProductS57ProductNameDefinitionPage));
            this.lblProduct = new System.Windows.Forms.Label();
            this.cboProduct = new System.Windows.Forms.ComboBox();
            this.paFixedControls = new System.Windows.Forms.Panel();
            this.txtNewProductName = new System.Windows.Forms.TextBox();
            this.lblNewProductName = new System.Windows.Forms.Label();
            this.paFixedControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblProduct
            // 
            resources.ApplyResources(this.lblProduct, "lblProduct");
            this.lblProduct.Name = "lblProduct";
            // 
            // cboProduct
            // 
            this.cboProduct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProduct.FormattingEnabled = true;
            resources.ApplyResources(this.cboProduct, "cboProduct");
            this.cboProduct.Name = "cboProduct";
            this.cboProduct.SelectedIndexChanged += new System.EventHandler(this.cboProduct_SelectedIndexChanged);
            // 
            // paFixedControls
            // 
            this.paFixedControls.Controls.Add(this.txtNewProductName);
            this.paFixedControls.Controls.Add(this.lblNewProductName);
            resources.ApplyResources(this.paFixedControls, "paFixedControls");
            this.paFixedControls.Name = "paFixedControls";
            // 
            // txtNewProductName
            // 
            resources.ApplyResources(this.txtNewProductName, "txtNewProductName");
            this.txtNewProductName.Name = "txtNewProductName";
            this.txtNewProductName.ReadOnly = true;
            this.txtNewProductName.TabStop = false;
            // 
            // lblNewProductName
            // 
            resources.ApplyResources(this.lblNewProductName, "lblNewProductName");
            this.lblNewProductName.Name = "lblNewProductName";
            // 
            // NewProductS57ProductNameDefinitionPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.paFixedControls);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.cboProduct);
            this.Name = "NewProductS57ProductNameDefinitionPage";
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.S57ProductDefinitionPage_SetActive);
            this.WizardNext += new ESRI.Production.Nautical.Controls.WizardPageEventHandler(this.NewProductS57ProductNameDefinitionPage_WizardNext);
            this.Load += new System.EventHandler(this.NewProductS57ProductNameDefinitionPage_Load);
            this.Enter += new System.EventHandler(this.NewProductS57ProductNameDefinitionPage_Enter);
            this.paFixedControls.ResumeLayout(false);
            this.paFixedControls.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
