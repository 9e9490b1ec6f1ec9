/*
 * Property page for chart indicator elements. Initialize clones the target element, and every
 * control then edits that clone. The radio buttons set orientation 1 to 6 and show the matching
 * bitmap, the symbol selector sets the fill symbol, and a text element property sheet sets the
 * text and its symbol. Apply copies those four values back onto the target and calls
 * ElementChanged. The add button adds the clone's graphics and deletes the original element from
 * the active view's graphics container. ChartIndicatorsPage wraps the form as a COM element
 * property page registered for IChartIndicator.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CartoUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DisplayUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;
using ESRI.Production.Desktop;
using System.Drawing;

namespace ESRI.Production.Aviation.WelreTo.Map_Surround_Elements
{
  [ComVisible(true)]
  [Guid("F5FAC381-A0DC-4BAA-BDC3-A93B36D1BDB7")]
  [ClassInterface(ClassInterfaceType.None)]
  public class ChartIndicatorProperties : ESRI.Production.Desktop.BasePropertyPageForm
  {
    #region Private Members

    /// <summary>
    /// Working copy that every control edits and Apply reads from; the ChartIndicator property can
    /// replace it.
    /// </summary>
    IChartIndicator m_pCI;
    // The element the page was opened for, which is the one in the graphics container.
    IChartIndicator m_pOriginalCI;

    /// <summary>
    /// The six orientation bitmaps are loaded once and shared by radio_CheckedChanged and
    /// PopulatePage.
    /// </summary>
    private System.Drawing.Bitmap m_oChartIndicatorsUpLeftBitmap;
    private System.Drawing.Bitmap m_oChartIndicatorsUpRightBitmap;
    private System.Drawing.Bitmap m_oChartIndicatorsLeftBitmap;
    private System.Drawing.Bitmap m_oChartIndicatorsRightBitmap;
    private System.Drawing.Bitmap m_oChartIndicatorsDownLeftBitmap;
    private System.Drawing.Bitmap m_oChartIndicatorsDownRightBitmap;

    #endregion

    #region Constructors

    public ChartIndicatorProperties()
    {
      InitializeComponent();

      // If a resource name does not match an embedded resource, the stream is null, the Bitmap
      // constructor throws, and the page cannot be created.
      m_oChartIndicatorsUpLeftBitmap = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream("ESRI.Production.Aviation.WelreTo.Images.ChartIndicatorUpLeft(C55385).bmp"));
      m_oChartIndicatorsUpRightBitmap = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream("ESRI.Production.Aviation.WelreTo.Images.ChartIndicatorUpRight(C55385).bmp"));
      m_oChartIndicatorsLeftBitmap = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream("ESRI.Production.Aviation.WelreTo.Images.ChartIndicatorLeft(C55385).bmp"));
      m_oChartIndicatorsRightBitmap = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream("ESRI.Production.Aviation.WelreTo.Images.ChartIndicatorRight(C55385).bmp"));
      m_oChartIndicatorsDownLeftBitmap = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream("ESRI.Production.Aviation.WelreTo.Images.ChartIndicatorDownLeft(C55385).bmp"));
      m_oChartIndicatorsDownRightBitmap = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream("ESRI.Production.Aviation.WelreTo.Images.ChartIndicatorDownRight(C55385).bmp"));
    }
    #endregion

    #region Overriden Class Methods
    /// <summary>
    /// ipUnknown must implement IChartIndicator; this cast sits outside any try block, so a
    /// mismatch throws to the caller.
    /// </summary>
    public override void Initialize(object ipUnknown)
    {
      IChartIndicator pOriginalProperties = (IChartIndicator)ipUnknown;
      m_pOriginalCI = pOriginalProperties;

      // FillSymbol and Orientation are copied again from the original onto the clone, while Text
      // and TextSymbol come only from the clone.
      m_pCI = (pOriginalProperties as IClone).Clone() as IChartIndicator;
      m_pCI.FillSymbol = pOriginalProperties.FillSymbol;
      m_pCI.Orientation = pOriginalProperties.Orientation;

      // PopulatePage reads m_pCI.Orientation, so it must run after the clone is set.
      PopulatePage();

    }

    /// <summary>
    /// ipUnknown is the element being applied to. When there is no working copy, nothing is copied,
    /// but the page is still marked clean.
    /// </summary>
    public override void Apply(object ipUnknown)
    {

      try
      {
        if (m_pCI != null)
        {
        // A target that is not an IChartIndicator throws here; the catch reports it, and SetClean
        // is skipped.
        IChartIndicator pQAOrg = (IChartIndicator)ipUnknown;
        pQAOrg.FillSymbol = m_pCI.FillSymbol;
        pQAOrg.Orientation = m_pCI.Orientation;
        pQAOrg.Text = m_pCI.Text;
        pQAOrg.TextSymbol = m_pCI.TextSymbol;

      
        (pQAOrg as IAeroBaseElement).ElementChanged();
        }

        // Marks the page unchanged once the edits are written.
        SetClean();
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }

    }

    #endregion

    #region Event Handlers

    private void cmdAdd_Click(object sender, EventArgs e)
    {
      try
      {
        // The element's graphics are added first, and only then is the element the page was opened
        // for (not the page's clone) deleted from the active view's graphics container.
        IElementGraphics pEG = (IElementGraphics)m_pCI;
        pEG.AddElementGraphics();

        // If the current document is not an IMxDocument, pDoc is null and the next line throws
        // into the catch, after the graphics were already added.
        IMxDocument pDoc = FrameworkUtilities.GetCurrentDocument() as IMxDocument;

        IGraphicsContainer pGC = pDoc.ActiveView.GraphicsContainer;
        IElement pChartIndicatorElement = (IElement)m_pOriginalCI;

        pGC.DeleteElement(pChartIndicatorElement);

        MessageBox.Show(Resources.ElementAddedtoDisplay, Resources.CharIndicator, 
            MessageBoxButtons.OK, MessageBoxIcon.Information);

        if (pEG != null)
        {
          // The page's own element and the original are only let go here, not released: the page
          // keeps them in its fields for later edits and Apply. The document references are
          // released only on the success path; if an exception occurs, they are left to the runtime.
          pEG = null;
        }
        if (pDoc != null)
        {
          // Releases the runtime callable wrapper's hold on the COM document so it is not left to
          // garbage collection.
          System.Runtime.InteropServices.Marshal.ReleaseComObject(pDoc);
          pDoc = null;
        }
        if (pGC != null)
        {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(pGC);
          pGC = null;
        }
        if (pChartIndicatorElement != null)
        {
          pChartIndicatorElement = null;
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }
    }

    private void cmdArrowSymbol_Click(object sender, EventArgs e)
    {
      try
      {
        // The selector starts with the current fill symbol, and the chosen symbol is read back
        // from index 0.
        ISymbolSelector pSymbolSelector = new ESRI.ArcGIS.DisplayUI.SymbolSelectorClass();
        pSymbolSelector.AddSymbol((ISymbol)m_pCI.FillSymbol);

        // SelectSymbol returns false when the dialog is cancelled, and then the fill symbol and
        // page state stay as they were.
        if (pSymbolSelector.SelectSymbol(this.Handle.ToInt32()))
        {
          m_pCI.FillSymbol = (IFillSymbol)pSymbolSelector.GetSymbolAt(0);
            DrawSymbols();
            SetDirty();
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }
    }

    private void DrawSymbols()
    {
      try
      {
        // The symbol is rendered at the preview box's size and returned as a bitmap handle; 0
        // means no bitmap, and the old preview is kept.
        int iBitmap = DisplayUtilities.Symbol_GetBitmap(m_pCI.FillSymbol as ISymbol, this.picColor.Height, this.picColor.Width);
        if (iBitmap != 0)
        {
          picColor.Image = Image.FromHbitmap(new IntPtr(iBitmap));
          picColor.Refresh();
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }
    }

    /// <summary>
    /// Shared by all six radio buttons. CheckedChanged fires for the button being cleared too, and
    /// that call returns early, so each change sets Orientation once.
    /// </summary>
    private void radio_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        RadioButton pRadio = sender as RadioButton;
        if (pRadio == null ||  pRadio.Checked == false)
          return;

        // iPos is a 0-based position and Orientation is stored 1-based. For example, radioDownLeft
        // gives iPos 3 and Orientation 4. A name that matches no case leaves iPos 0, which sets
        // Orientation 1 without changing the picture.
        int iPos=0;

        switch (pRadio.Name)
      {
        case "radioLeft":
            picRight.Image = m_oChartIndicatorsLeftBitmap;
            iPos = 0;
            break;
        case "radioUpLeft" :
            picRight.Image = m_oChartIndicatorsUpLeftBitmap;
            iPos = 1;
            break;
        case "radioRight":
            picRight.Image = m_oChartIndicatorsRightBitmap;
            iPos = 2;
            break;
          case "radioDownLeft":
            picRight.Image = m_oChartIndicatorsDownLeftBitmap;
            iPos = 3;
            break;
        case "radioUpRight":
            picRight.Image = m_oChartIndicatorsUpRightBitmap;
            iPos = 4;
            break;
          case "radioDownRight":
            picRight.Image = m_oChartIndicatorsDownRightBitmap;
            iPos = 5;
            break;
      }

        m_pCI.Orientation = iPos+1;

        SetDirty();

      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }

    }

    private void btnText_Click(object sender, EventArgs e)
    {
      try
      {
        // A temporary text element carries the current text and text symbol into the standard text
        // element property page.
        ITextElement pTextElement = new ESRI.ArcGIS.Carto.TextElementClass();

        pTextElement.Text = m_pCI.Text;
        pTextElement.Symbol = m_pCI.TextSymbol;

        IComPropertySheet pCompPropSheet = new ESRI.ArcGIS.Framework.ComPropertySheetClass();
        IComPropertyPage pCompPropPage = new ESRI.ArcGIS.CartoUI.TextElementPropertyPageClass();
        pCompPropSheet.AddPage(pCompPropPage);
        pCompPropSheet.Title = "Chart Indicator Text";

        // Setup a Set with the text element.
        ESRI.ArcGIS.esriSystem.ISet pEditSet = new ESRI.ArcGIS.esriSystem.SetClass();
        // Rewinding the set puts its cursor at the start before the property sheet enumerates it.
        pEditSet.Add(pTextElement);

        // Rewind the set.
        pEditSet.Reset();
        bool bRes = pCompPropSheet.EditProperties(pEditSet, this.Handle.ToInt32());

        // EditProperties returns true only when the user confirms, and only then are the edited
        // text and symbol copied back.
        if (bRes)
        {
            m_pCI.Text = pTextElement.Text;
            m_pCI.TextSymbol = pTextElement.Symbol;

            SetDirty();
        }

      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }

    }

    /// <summary>
    /// Maps Orientation-1 to the same order radio_CheckedChanged uses. Checking a radio button
    /// raises radio_CheckedChanged, which sets the same orientation again and calls SetDirty.
    /// Values outside 1 to 6 match no case, so the designer's default picture stays and no button
    /// is checked.
    /// </summary>
    public void PopulatePage()
    {
      try
      {
        switch (m_pCI.Orientation-1)
        {
          case 0:
            picRight.Image = m_oChartIndicatorsLeftBitmap;
            radioLeft.Checked = true;
            break;
          case 1:
            picRight.Image = m_oChartIndicatorsUpLeftBitmap;
            radioUpLeft.Checked = true;
            break;
          case 2:
            picRight.Image = m_oChartIndicatorsRightBitmap;
            radioRight.Checked = true;
            break;
          case 3:
            picRight.Image = m_oChartIndicatorsDownLeftBitmap;
            radioDownLeft.Checked = true;
            break;
          case 4:
            picRight.Image = m_oChartIndicatorsUpRightBitmap;
            radioUpRight.Checked = true;
            break;
          case 5:
            picRight.Image = m_oChartIndicatorsDownRightBitmap;
            radioDownRight.Checked = true;
            break;
        }

      // Shows the fill symbol preview, whatever the orientation was.
      DrawSymbols();
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }

    }

    #endregion

    #region Public Members

    /// <summary>
    /// Setting this replaces only the working copy; m_pOriginalCI, which cmdAdd_Click deletes,
    /// keeps the element passed to Initialize.
    /// </summary>
    public IChartIndicator ChartIndicator
    {
      get { return m_pCI; }
      set { m_pCI = value; }
    }

    #endregion

    #region Component Designer generated code

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.RadioButton radioUpLeft;
    private System.Windows.Forms.RadioButton radioUpRight;
    private System.Windows.Forms.PictureBox picRight;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Disposes the designer's component container before the base class cleanup.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartIndicatorProperties));
      this.label1 = new System.Windows.Forms.Label();
      this.radioUpLeft = new System.Windows.Forms.RadioButton();
      this.radioUpRight = new System.Windows.Forms.RadioButton();
      this.picRight = new System.Windows.Forms.PictureBox();
      this.radioLeft = new System.Windows.Forms.RadioButton();
      this.radioRight = new System.Windows.Forms.RadioButton();
      this.radioDownLeft = new System.Windows.Forms.RadioButton();
      this.radioDownRight = new System.Windows.Forms.RadioButton();
      this.label2 = new System.Windows.Forms.Label();
      this.picColor = new System.Windows.Forms.PictureBox();
      this.cmdArrowSymbol = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label3 = new System.Windows.Forms.Label();
      this.cmdAdd = new System.Windows.Forms.Button();
      this.panel1 = new System.Windows.Forms.Panel();
      this.btnText = new System.Windows.Forms.Button();
      this.label4 = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.picRight)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picColor)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // radioUpLeft
      // 
      resources.ApplyResources(this.radioUpLeft, "radioUpLeft");
      this.radioUpLeft.Name = "radioUpLeft";
      this.radioUpLeft.TabStop = true;
      this.radioUpLeft.UseVisualStyleBackColor = true;
      this.radioUpLeft.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
      // 
      // radioUpRight
      // 
      resources.ApplyResources(this.radioUpRight, "radioUpRight");
      this.radioUpRight.Name = "radioUpRight";
      this.radioUpRight.TabStop = true;
      this.radioUpRight.UseVisualStyleBackColor = true;
      this.radioUpRight.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
      // 
      // picRight
      // 
      this.picRight.Image = global::ESRI.Production.Aviation.WelreTo.Properties.Resources.ChartIndicatorUpRight_C55385_;
      resources.ApplyResources(this.picRight, "picRight");
      this.picRight.Name = "picRight";
      this.picRight.TabStop = false;
      // 
      // radioLeft
      // 
      resources.ApplyResources(this.radioLeft, "radioLeft");
      this.radioLeft.Name = "radioLeft";
      this.radioLeft.TabStop = true;
      this.radioLeft.UseVisualStyleBackColor = true;
      this.radioLeft.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
      // 
      // radioRight
      // 
      resources.ApplyResources(this.radioRight, "radioRight");
      this.radioRight.Name = "radioRight";
      this.radioRight.TabStop = true;
      this.radioRight.UseVisualStyleBackColor = true;
      this.radioRight.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
      // 
      // radioDownLeft
      // 
      resources.ApplyResources(this.radioDownLeft, "radioDownLeft");
      this.radioDownLeft.Name = "radioDownLeft";
      this.radioDownLeft.TabStop = true;
      this.radioDownLeft.UseVisualStyleBackColor = true;
      this.radioDownLeft.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
      // 
      // radioDownRight
      // 
      resources.ApplyResources(this.radioDownRight, "radioDownRight");
      this.radioDownRight.Name = "radioDownRight";
      this.radioDownRight.TabStop = true;
      this.radioDownRight.UseVisualStyleBackColor = true;
      this.radioDownRight.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // picColor
      // 
      resources.ApplyResources(this.picColor, "picColor");
      this.picColor.Name = "picColor";
      this.picColor.TabStop = false;
      // 
      // cmdArrowSymbol
      // 
      resources.ApplyResources(this.cmdArrowSymbol, "cmdArrowSymbol");
      this.cmdArrowSymbol.Name = "cmdArrowSymbol";
      this.cmdArrowSymbol.UseVisualStyleBackColor = true;
      this.cmdArrowSymbol.Click += new System.EventHandler(this.cmdArrowSymbol_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.label3);
      this.groupBox1.Controls.Add(this.cmdAdd);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // cmdAdd
      // 
      resources.ApplyResources(this.cmdAdd, "cmdAdd");
      this.cmdAdd.Name = "cmdAdd";
      this.cmdAdd.UseVisualStyleBackColor = true;
      this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.radioUpLeft);
      this.panel1.Controls.Add(this.radioUpRight);
      this.panel1.Controls.Add(this.picRight);
      this.panel1.Controls.Add(this.radioLeft);
      this.panel1.Controls.Add(this.radioRight);
      this.panel1.Controls.Add(this.radioDownRight);
      this.panel1.Controls.Add(this.radioDownLeft);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // btnText
      // 
      resources.ApplyResources(this.btnText, "btnText");
      this.btnText.Name = "btnText";
      this.btnText.UseVisualStyleBackColor = true;
      this.btnText.Click += new System.EventHandler(this.btnText_Click);
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // ChartIndicatorProperties
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnText);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.cmdArrowSymbol);
      this.Controls.Add(this.picColor);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Name = "ChartIndicatorProperties";
      ((System.ComponentModel.ISupportInitialize)(this.picRight)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picColor)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    private RadioButton radioLeft;
    private RadioButton radioRight;
    private RadioButton radioDownLeft;
    private RadioButton radioDownRight;
    private Label label2;
    private PictureBox picColor;
    private System.ComponentModel.IContainer components;
    private Button cmdArrowSymbol;
    private GroupBox groupBox1;
    private Label label3;
    private Button cmdAdd;
    private Panel panel1;
    private Button btnText;
    private Label label4;
  }

  /// <summary>
  /// COM-visible property page that hosts a ChartIndicatorProperties form for chart indicator
  /// elements.
  /// </summary>
  [Guid("385460FA-E1B3-4E78-B9E5-B7553059FD00")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class ChartIndicatorsPage : ESRI.Production.Desktop.BasePropertyPage
  {
    #region Private Members

    private ChartIndicatorProperties m_pFrm;
    private int m_lPriority;

    #endregion

    #region COM Registration Function(s)
    /// <summary>
    /// Called during COM registration to register the page with ElementPropertyPages. Failures are
    /// traced, not thrown, so registration continues.
    /// </summary>
    [System.Runtime.InteropServices.ComRegisterFunctionAttribute]
    public static void Reg(string regKey)
    {
      try
      { ElementPropertyPages.Register(regKey); }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(ex.ToString());
      }
    }

    /// <summary>
    /// Mirror of Reg for unregistration, with the same trace-and-continue handling.
    /// </summary>
    [System.Runtime.InteropServices.ComUnregisterFunctionAttribute]
    public static void Unreg(string regKey)
    {
      try
      { ElementPropertyPages.Unregister(regKey); }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(ex.ToString());
      }
    }

    #endregion

    #region Constructors

    public ChartIndicatorsPage()
    {
      m_lPriority = 1;
      // The interface type, the form and the title are stored in base-class fields; one form is
      // created per page object.
      m_clsType = typeof(IChartIndicator);
      m_ipForm = new ChartIndicatorProperties();

      base.Title = Resources.ChartIndicator;
      m_strTitle = Resources.ChartIndicator;
    }
    #endregion
  }
}
