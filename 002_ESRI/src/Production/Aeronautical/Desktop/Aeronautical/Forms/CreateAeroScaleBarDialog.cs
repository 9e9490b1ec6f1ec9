/*
 * Lets the user set division count, division value and a target width, then list scale bars by
 * letter, orientation and two place names, and adds matching AeroScaleBar elements to the page
 * layout. The grid rows are built by the Create and Delete buttons and checked by IsValid when
 * editing ends and again before anything is built. On OK, each row first gets a trial bar that
 * loses divisions until it fits the width. The leftover width then pushes the row's letter symbols
 * outward. One or two real bars are then cloned from those settings, placed by letter and
 * orientation, and added to the layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace ESRI.Production.Aeronautical.Desktop.Aeronautical.Forms
{
    /// <summary>
    /// View definition for the create AeroScaleBar element dialog.
    /// View used to create a AeroScaleBar element and add it to the page layout.
    /// </summary>
    [ComVisible(true)]
    [Guid("1A8DB100-4746-4211-BA57-C0A1FEE4D380")]
    public class CreateAeroScaleBarDialog : BaseDialog
    {
        private System.ComponentModel.IContainer components;

        private TableLayoutPanel tableLayoutPanel1;
        private Label label2;
        private Label label1;
        /// <summary>
        /// Each row describes one scale bar, or a top and bottom pair: letter, orientation and two
        /// place names; rows come only from btnCreate because AllowUserToAddRows is false.
        /// </summary>
        private DataGridView m_oDataGridView;
        private TableLayoutPanel tableLayoutPanel2;
        private Button btnOK;
        private Button btnCancel;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel6;
        private TableLayoutPanel tableLayoutPanel4;
        private Button btnCreate;
        private Button btnDelete;
        private Button btnSettings;
        private NumericUpDown numDivNum;
        private NumericUpDown numDivisionValue;
        private Label label3;
        private DataGridViewComboBoxColumn colLetter;
        private DataGridViewComboBoxColumn colOrientation;
        private DataGridViewTextBoxColumn colPlacenameA;
        private DataGridViewTextBoxColumn colPlacenameB;
        private Label label5;
        private Label label4;
        private TextBox textBox1;

        /// <summary>
        /// X offsets added to m_c_XStart when placing a bar by its letter; A–D and E–H share the
        /// offsets 0, 10, 20 and 30. Blank, "I" and "J" have no entry, so such bars stay at the
        /// view centre.
        /// </summary>
        Dictionary<string, double> m_ipLetterOffsetDicitonary = new Dictionary<string, double> { { "A", 0 }, { "B", 10 }, { "C", 20 }, { "D", 30 }, { "E", 0 }, { "F", 10 }, { "G", 20 }, { "H", 30 } };
        /// <summary>
        /// Lower-left X that a lettered bar is moved to, before its letter offset is added; letter
        /// "C" gives 20 + 6.65 = 26.65.
        /// </summary>
        private const double m_c_XStart = 6.65;
        /// <summary>
        /// Lower-left Y for a bar whose orientation is top (isNorth true).
        /// </summary>
        private const double m_c_YTop = 20.57;
        /// <summary>
        /// Lower-left Y for a bar whose orientation is bottom.
        /// </summary>
        private const double m_c_YBottom = 1.05;
        

        public CreateAeroScaleBarDialog()
        {
            InitializeComponent();
        }

        private void KeyPress_Validate(object sender, KeyPressEventArgs e)
        {
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            try
            {
                // The new row starts with a blank letter and "Both", then copies from the row
                // above if there is one.
                int rowNo = m_oDataGridView.Rows.Add();
                m_oDataGridView[colLetter.Index, rowNo].Value = "";
                m_oDataGridView[colOrientation.Index, rowNo].Value = "Both";
                if(rowNo>=1)
                {
                   DataGridViewComboBoxCell previousCell = (DataGridViewComboBoxCell)m_oDataGridView[colLetter.Index, rowNo-1];
                   // The new row takes the item after the previous row's letter, so rows added
                   // after an "A" row run A, B, C and so on. If the previous letter is blank
                   // (index 0) or the last item "J", the new row keeps its blank letter.
                   int  index = previousCell.Items.IndexOf(previousCell.Value);
                   if(index>0 && index < previousCell.Items.Count-1)
                   {
                      m_oDataGridView[colLetter.Index, rowNo].Value = previousCell.Items[index+1];
                   }
                   m_oDataGridView[colOrientation.Index,rowNo].Value = m_oDataGridView[colOrientation.Index, rowNo - 1].Value;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Runs backward because removing a row shrinks SelectedRows; going from the end
                // keeps the remaining indices valid.
                for (int i = m_oDataGridView.SelectedRows.Count - 1; i >= 0; i--)
                {
                    m_oDataGridView.Rows.Remove(m_oDataGridView.SelectedRows[i]);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!IsValid())
                {
                    MessageBox.Show("Cannot Be Empty", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Works on a clone so the division edits below stay local to this dialog's bars
                // and leave the shared desktop settings unchanged.
                AeroScaleBarSettings scaleBarSettings = (AeronauticalDesktopProperties.AeroScaleBarSettings.Clone()) as AeroScaleBarSettings;
                scaleBarSettings.NumberOfDivisions = Convert.ToDouble(numDivNum.Value);
                scaleBarSettings.DivisionValue = Convert.ToDouble(numDivisionValue.Value);
                if (string.IsNullOrEmpty(textBox1.Text))
                {
                   MessageBox.Show("Width Cannot be empty", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                   return;
                }
                // Parsed with the current culture, the same culture whose decimal and group
                // separators textBox1_KeyPress lets through.
                double scaleBarWidth = Convert.ToDouble(textBox1.Text);
                if (scaleBarWidth == 0)
                {
                    MessageBox.Show("Width Cannot be empty", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                   return;
                }
                // Finds the map frame of the focus map on the page layout; every bar built below
                // is tied to this frame as its map surround.
                IPLTSUtils m_PLTSUtils = new PLTSUtilsClass();
                IActiveView activeView = DotNetArcApplicationProperties.PageLayout as IActiveView;
                IMapFrame mapFrame = m_PLTSUtils.GraphicsContainer_FindMapFrame(activeView as IGraphicsContainer, DotNetArcApplicationProperties.FocusMap);
                IScreenDisplay screenDisplay = activeView.ScreenDisplay;
                (activeView as IGraphicsContainer).Reset();
                // Starts one past the number of AeroScaleBar elements already on the layout, so
                // new names continue the sequence; with two existing bars the first new one gets
                // suffix 3.
                int counter = 1;
                IElement element = (activeView as IGraphicsContainer).Next();
                while (element != null)
                {
                    if (element is IAeroScaleBar)
                    {
                        counter++;
                    }
                    element = (activeView as IGraphicsContainer).Next();
                }

                //MapFrame center point
                IPoint location = new PointClass();
                location.X = 0;
                location.Y = 0;
                // Every bar is first activated at the centre of the current view extent, then
                // moved by letter afterwards.
                location = (activeView.Extent.Envelope as IArea).Centroid;

                // IsValid has already rejected empty orientation and place-name cells, so the
                // ToString reads below get text; the letter may be blank.
                for (int i = 0; i < m_oDataGridView.Rows.Count; i++)
                {
                    AeroScaleBarSettings aeroSettings = (scaleBarSettings.Clone()) as AeroScaleBarSettings;
                    string strOrientation = m_oDataGridView[colOrientation.Index, i].Value.ToString();
                    // Any orientation outside the three cases keeps these defaults: one bar,
                    // placed as top.
                    int numOfScaleBars = 1;
                    
                    bool isNorth = true;
                    switch(strOrientation.ToUpper())
                    {
                        case "BOTH":
                        {
                            numOfScaleBars = 2;
                            break;
                        }
                        case "TOP":
                        {
                            numOfScaleBars = 1;
                            isNorth = true;
                            break;
                        }
                        case "BOTTOM":
                        {
                            numOfScaleBars = 1;
                            isNorth = false;
                            break;
                        }
                    }
                    // Create new AeroScaleBar
                    IAeroScaleBar scaleBar = new AeroScaleBarClass();
                    (scaleBar as IMapSurroundFrame).MapFrame = mapFrame;
                    // This trial bar is activated only so its envelope width can be measured and
                    // is never added to the layout; the loop below refits it.
                    scaleBar.AeroScaleBarSettings = aeroSettings as IAeroScaleBarSettings;

                    // Explicitly set the division value first otherwise two divisions would be always drawn
                    scaleBar.DivisionValue = aeroSettings.DivisionValue;
                    scaleBar.Letter = m_oDataGridView[colLetter.Index,i].Value.ToString();
                    scaleBar.PlacenameA = m_oDataGridView[colPlacenameA.Index,i].Value.ToString();
                    scaleBar.PlacenameB = m_oDataGridView[colPlacenameB.Index,i].Value.ToString();
                    // Measured with top orientation whatever the row says; the real bars get their
                    // orientation later.
                    scaleBar.OrientationTop = true;
                    (scaleBar as IElement).Geometry = location;
                    (scaleBar as IElement).Activate(screenDisplay);
                    (scaleBar as IElementProperties).Name = AeronauticalDesktop.DispAeroScaleBar + (counter).ToString();

                    //Adjust the ScaleBar widht
                    double deltaWidth = scaleBarWidth - (scaleBar as IElement).Geometry.Envelope.Width;
                    // Drops one division per pass until the bar is no wider than the requested
                    // width, leaving deltaWidth at or above zero. Example: target 4, 10 divisions
                    // measure 4.6, 9 measure 4.14, 8 measure 3.68, so the loop stops at 8 with
                    // deltaWidth 0.32.
                    while (deltaWidth < 0)
                    {
                        // That was too large try it with one division less
                        aeroSettings.NumberOfDivisions = aeroSettings.NumberOfDivisions - 1;
                        scaleBar.AeroScaleBarSettings = aeroSettings as IAeroScaleBarSettings;
                        scaleBar.DivisionValue = aeroSettings.DivisionValue;
                        scaleBar.Letter = m_oDataGridView[colLetter.Index, i].Value.ToString();
                        scaleBar.PlacenameA = m_oDataGridView[colPlacenameA.Index, i].Value.ToString();
                        scaleBar.PlacenameB = m_oDataGridView[colPlacenameB.Index, i].Value.ToString();
                        scaleBar.OrientationTop = true;
                        (scaleBar as IElement).Geometry = location;
                        (scaleBar as IElement).Activate(screenDisplay);
                        (scaleBar as IElementProperties).Name = AeronauticalDesktop.DispAeroScaleBar + (counter).ToString();
                        deltaWidth = scaleBarWidth - (scaleBar as IElement).Geometry.Envelope.Width;
                    }
                    //Adjust the Letter "A" position to offset half the deltaWidth.
                    IUnitConverter unitConverter = new ESRI.ArcGIS.esriSystem.UnitConverterClass();
                    // The leftover width is treated as inches, converted to millimetres and split
                    // between the two sides. Example: 0.2 in becomes 5.08 mm, so each letter moves
                    // 2.54 mm.
                    double scaleAdjustment = unitConverter.ConvertUnits(deltaWidth, esriUnits.esriInches, esriUnits.esriMillimeters)/2;
                    ITextSymbol textObjectA = aeroSettings.LetterATextSymbol;
                    ITextSymbol textObjectARight = aeroSettings.LetterARightTextSymbol;
                    (textObjectA as ISimpleTextSymbol).XOffset = ((textObjectA as ISimpleTextSymbol).XOffset - scaleAdjustment);
                    (textObjectARight as ISimpleTextSymbol).XOffset = ((textObjectARight as ISimpleTextSymbol).XOffset + scaleAdjustment);
                    // Written back through the setters so the settings cloned for the real bars
                    // carry the shifted offsets: the left letter moves left and the right letter
                    // moves right.
                    aeroSettings.LetterATextSymbol = textObjectA;
                    aeroSettings.LetterARightTextSymbol = textObjectARight;

                    // "Both" runs twice: the first pass uses isNorth true and the second flips it
                    // to bottom; "Top" or "Bottom" runs once with the value the switch set.
                    for (int j = 0; j < numOfScaleBars; j++)
                    {
                        if (j >= 1)
                        {
                            //Create other scaleBar
                            isNorth = !isNorth;
                        }
                        //Changing letter alignment between the scale bars.
                        aeroSettings = (aeroSettings.Clone()) as AeroScaleBarSettings;
                        textObjectA = aeroSettings.LetterATextSymbol;
                        textObjectARight = aeroSettings.LetterARightTextSymbol;
                        // Top bars align their letters to the bottom of the text box and bottom
                        // bars to the top. Each pass re-clones the settings so the two bars of a
                        // pair do not share one settings object.
                        textObjectA.VerticalAlignment = isNorth?esriTextVerticalAlignment.esriTVABottom :esriTextVerticalAlignment.esriTVATop;
                        textObjectARight.VerticalAlignment = isNorth? esriTextVerticalAlignment.esriTVABottom : esriTextVerticalAlignment.esriTVATop;
                        aeroSettings.LetterATextSymbol = textObjectA;
                        aeroSettings.LetterARightTextSymbol = textObjectARight;
                        // Create new AeroScaleBar
                        IAeroScaleBar scaleBarA = new AeroScaleBarClass();
                        (scaleBarA as IMapSurroundFrame).MapFrame = mapFrame;
                        scaleBarA.AeroScaleBarSettings = aeroSettings as IAeroScaleBarSettings;

                        // Explicitly set the division value first otherwise two divisions would be always drawn
                        scaleBarA.DivisionValue = aeroSettings.DivisionValue;
                        scaleBarA.Letter = m_oDataGridView[colLetter.Index, i].Value.ToString();
                        scaleBarA.PlacenameA = m_oDataGridView[colPlacenameA.Index, i].Value.ToString();
                        scaleBarA.PlacenameB = m_oDataGridView[colPlacenameB.Index, i].Value.ToString();
                        // This real bar takes its orientation from the pass, unlike the trial bar,
                        // which always used top.
                        scaleBarA.OrientationTop = isNorth;
                        (scaleBarA as IElement).Geometry = location;
                        (scaleBarA as IElement).Activate(screenDisplay);
                        (scaleBarA as IElementProperties).Name = AeronauticalDesktop.DispAeroScaleBar + (counter).ToString();

                        //Setting scale bar position by letter
                        string strLetter = m_oDataGridView[colLetter.Index, i].Value.ToString();
                        double offset;
                        // The lookup is upper-cased; a missing letter leaves offset 0 and
                        // hasOffset false, so the offset and Y computed next go unused.
                        bool hasOffset = m_ipLetterOffsetDicitonary.TryGetValue(strLetter.ToUpper(), out offset);
                        offset += m_c_XStart;
                        double orientation = isNorth ? m_c_YTop : m_c_YBottom;
                        // The lower-left corner after activation at the view centre. Moving by the
                        // difference puts that corner exactly at (offset, orientation), e.g.
                        // (16.65, 1.05) for a bottom "B" bar.
                        IPoint pt = (scaleBarA as IElement).Geometry.Envelope.LowerLeft;
                        // A letter with no offset, such as a blank, leaves the bar at the view centre.
                        if (hasOffset)
                            (scaleBarA as ITransform2D).Move(offset - pt.X, orientation - pt.Y);
                        //Increment counter
                        counter++;
                        (activeView as IGraphicsContainer).AddElement(scaleBarA as IElement, 0);
                    }
                }

                // With no rows, one bar is added at the view centre with only its map frame,
                // geometry and name set; no settings, letter or place names are assigned here.
                if (m_oDataGridView.Rows.Count == 0)
                {
                    IAeroScaleBar scaleBar = new AeroScaleBarClass();
                    (scaleBar as IMapSurroundFrame).MapFrame = mapFrame;

                    // Activate the Scale Bar
                    (scaleBar as IElement).Geometry = location;
                    (scaleBar as IElement).Activate(screenDisplay);
                    (scaleBar as IElementProperties).Name = AeronauticalDesktop.DispAeroScaleBar + (counter).ToString();
                    counter++;
                    (activeView as IGraphicsContainer).AddElement(scaleBar as IElement, 0);
                }
                // Redraws only the graphics phase so the new elements appear without a full map
                // redraw.
                activeView.PartialRefresh(esriViewDrawPhase.esriViewGraphics, null, null);

                // Reached only when every bar was built; an exception skips Close, reports through
                // ExceptionHandler and leaves the dialog open.
                Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            try
            {
                ElementSettingsPropertyPageDialog propertyPage = new ElementSettingsPropertyPageDialog();
                propertyPage.Text = AeronauticalDesktop.DispAeroScaleBar;
                propertyPage.Initialize(AeroReferenceUtilities.ProductionDatabase, "AeroScaleBar");
                // Opens the element settings page for "AeroScaleBar" modally over this dialog,
                // keyed to the production database.
                propertyPage.DoModal(this.Handle.ToInt32());
            }
            catch (Exception ex)
            {
               ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

       

        private void m_oDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {            
            // Called only to refresh the cell error markers after each edit; the result is ignored
            // here and checked again by btnOK_Click.
            IsValid();
        }

        private bool IsValid()
        {
            // Stays true unless an empty cell is found; if an exception is handled, the value
            // reached so far is returned.
            bool isValid = true;
            try
            {
                foreach (DataGridViewRow oDataGridViewRow in m_oDataGridView.Rows)
                {
                    // Iterate through the cells
                    foreach (DataGridViewCell oDataGridViewCell in oDataGridViewRow.Cells)
                    {
                        // Is this not the Letter column?
                        if (oDataGridViewCell.OwningColumn.Name != colLetter.Name)
                        {
                            // Cleared first so a cell that has been filled loses the marker an
                            // earlier check gave it.
                            oDataGridViewCell.ErrorText = "";
                            // EditedFormattedValue includes text still being edited, so a cell
                            // being typed in is judged by what it currently shows.
                            if (string.IsNullOrEmpty((string)oDataGridViewCell.EditedFormattedValue))
                            {
                                oDataGridViewCell.ErrorText = "Cannot Be Empty";
                                isValid = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return isValid;
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                NumberFormatInfo numberFormatInfo = CultureInfo.CurrentCulture.NumberFormat;
                string decimalSeparator = numberFormatInfo.NumberDecimalSeparator;
                string groupSeparator = numberFormatInfo.NumberGroupSeparator;
                string negativeSign = numberFormatInfo.NegativeSign;

                string keyInput = e.KeyChar.ToString();

                // Allows digits, the culture's decimal and group separators, and backspace;
                // setting Handled for any other key keeps it out of the box.
                if (char.IsDigit(e.KeyChar) || keyInput.Equals(decimalSeparator) || keyInput.Equals(groupSeparator)
                   || (e.KeyChar == '\b'))
                {
                    // Digit, Decimal separator, or group separator.
                }
                else
                {
                    // Handle other characters.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls from resources and wires the handlers. Divisions start
        /// at 10; division value starts at 50 with a maximum of 100000. The letter list is blank
        /// plus A–J, orientation is Both, Top or Bottom, and Enter and Escape map to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateAeroScaleBarDialog));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label5 = new Label();
            this.label4 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.numDivNum = new NumericUpDown();
            this.numDivisionValue = new NumericUpDown();
            this.label3 = new Label();
            this.textBox1 = new TextBox();
            this.m_oDataGridView = new DataGridView();
            this.colLetter = new DataGridViewComboBoxColumn();
            this.colOrientation = new DataGridViewComboBoxColumn();
            this.colPlacenameA = new DataGridViewTextBoxColumn();
            this.colPlacenameB = new DataGridViewTextBoxColumn();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.btnSettings = new Button();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.tableLayoutPanel6 = new TableLayoutPanel();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.btnCreate = new Button();
            this.btnDelete = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDivNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDivisionValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oDataGridView)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label5, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.numDivNum, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.numDivisionValue, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBox1, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // numDivNum
            // 
            resources.ApplyResources(this.numDivNum, "numDivNum");
            this.numDivNum.Name = "numDivNum";
            this.numDivNum.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // numDivisionValue
            // 
            resources.ApplyResources(this.numDivisionValue, "numDivisionValue");
            this.numDivisionValue.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numDivisionValue.Name = "numDivisionValue";
            this.numDivisionValue.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.KeyPress += new KeyPressEventHandler(this.textBox1_KeyPress);
            // 
            // m_oDataGridView
            // 
            this.m_oDataGridView.AllowUserToAddRows = false;
            this.m_oDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.m_oDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_oDataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.colLetter,
                this.colOrientation,
                this.colPlacenameA,
                this.colPlacenameB});
            resources.ApplyResources(this.m_oDataGridView, "m_oDataGridView");
            this.m_oDataGridView.Name = "m_oDataGridView";
            this.m_oDataGridView.CellEndEdit += new DataGridViewCellEventHandler(this.m_oDataGridView_CellEndEdit);
            // 
            // colLetter
            // 
            this.colLetter.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.colLetter, "colLetter");
            this.colLetter.Items.AddRange(new object[] {
                "",
                "A",
                "B",
                "C",
                "D",
                "E",
                "F",
                "G",
                "H",
                "I",
                "J"});
            this.colLetter.Name = "colLetter";
            // 
            // colOrientation
            // 
            resources.ApplyResources(this.colOrientation, "colOrientation");
            this.colOrientation.Items.AddRange(new object[] {
                "Both",
                "Top",
                "Bottom"});
            this.colOrientation.Name = "colOrientation";
            // 
            // colPlacenameA
            // 
            resources.ApplyResources(this.colPlacenameA, "colPlacenameA");
            this.colPlacenameA.Name = "colPlacenameA";
            // 
            // colPlacenameB
            // 
            resources.ApplyResources(this.colPlacenameB, "colPlacenameB");
            this.colPlacenameB.Name = "colPlacenameB";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.btnOK, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnCancel, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnSettings, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnSettings
            // 
            resources.ApplyResources(this.btnSettings, "btnSettings");
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.UseVisualStyleBackColor = true;
            this.btnSettings.Click += new EventHandler(this.btnSettings_Click);
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel6, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel2, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
            this.tableLayoutPanel6.Controls.Add(this.tableLayoutPanel4, 0, 1);
            this.tableLayoutPanel6.Controls.Add(this.m_oDataGridView, 0, 0);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.btnCreate, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnDelete, 2, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // btnCreate
            // 
            resources.ApplyResources(this.btnCreate, "btnCreate");
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new EventHandler(this.btnCreate_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // CreateAeroScaleBarDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tableLayoutPanel3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateAeroScaleBarDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDivNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDivisionValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oDataGridView)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
