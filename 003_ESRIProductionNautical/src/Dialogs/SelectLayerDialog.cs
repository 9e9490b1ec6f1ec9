/*
 * Lets the user pick one layer from a set of layers and returns it through SelectedLayer.
 * InitializeList copies the set into the list box and into m_ipLayerList in the same order, so a
 * list index identifies a layer. It also sizes the horizontal scroll extent to fit the longest
 * name and disables OK. The OK handler maps the selected index back to a layer, clears the
 * canceled flag and hides the form, so InitializeList must run before OK can be clicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using NauticalCommon = ESRI.Production.Nautical.Common;

using ESRI.ArcGIS.Carto;

using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Nautical.Dialogs
{
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("7B0FEE07-C5C7-447f-A0AB-3A5C8BB352DB")]
  [ComVisible(true)]
  public class SelectLayerDialog : ESRI.Production.Engine.BaseDialog,
                                         ISelectLayerDialog
  {
    private string m_sSelectedLayer;
    private ESRI.ArcGIS.Carto.ILayer m_ipSelectedLayer;

    /// <summary>
    /// Runs parallel to the list box items: entry i is the layer whose name is item i. It is
    /// rebuilt by each InitializeList call and emptied by the OK handler.
    /// </summary>
    private List<ILayer> m_ipLayerList;

    #region Windows Form Designer generated code

    private bool m_bDisposed;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    
    private System.Windows.Forms.ListBox LayerListBox;
    private System.Windows.Forms.Button cmdOK;
    #endregion

    public SelectLayerDialog() : base()
    {
      InitializeComponent();

      m_sSelectedLayer = null;
      m_ipSelectedLayer = null;
    }

    ~SelectLayerDialog()
    {
      m_sSelectedLayer = null;
      m_ipSelectedLayer = null;
    }
    
    public void InitializeList(ISet ipLayerSet)
    {
      if (ipLayerSet != null)
      {
        m_ipLayerList = new List<ILayer>();
        ipLayerSet.Reset();
        ILayer ipLayer;
        // Count is read before the loop, so the set is walked that many times with Next after the
        // Reset, filling the name array and the layer list together.
        string[] arrLayerName = new string[ipLayerSet.Count];
        for (int i = 0; i < ipLayerSet.Count; i++)
        {
          ipLayer = ipLayerSet.Next() as ILayer;

          arrLayerName[i] = ipLayer.Name;
          m_ipLayerList.Add(ipLayer);
        }
       
        LayerListBox.Items.Clear();
        LayerListBox.Items.AddRange(arrLayerName);

        // Picks the name with the most characters, not the most pixels, and measures it in the
        // list box font to set the scroll extent; a longest name measuring 212.6 pixels gives a
        // HorizontalExtent of 212.
        int maxLen = 0;
        string widestItem = null;
        for (int i = 0; i < LayerListBox.Items.Count; i++)
        {
          if (LayerListBox.Items[i].ToString().Length > maxLen)
          {
            widestItem = LayerListBox.Items[i].ToString();
            maxLen = widestItem.Length;
          }
        }

        LayerListBox.HorizontalScrollbar = true;
        Graphics g = LayerListBox.CreateGraphics();
        int hzSize = (int)g.MeasureString(widestItem, LayerListBox.Font).Width;
        LayerListBox.HorizontalExtent = hzSize;
        // OK stays disabled until the selection changes, and the dialog counts as canceled until
        // OK is clicked.
        this.cmdOK.Enabled = false;
        m_blnWasCanceled = true;
      }
    }

    public ILayer SelectedLayer
    {
      get
      {
        return m_ipSelectedLayer;
      }
    }
    
    private void cmdOK_Click(object sender, System.EventArgs e)
    {
      if (this.LayerListBox.SelectedItem != null)
      {
        // Works only because names and layers were added in the same order; selecting the third
        // name gives index 2 and therefore the third layer.
        m_ipSelectedLayer = m_ipLayerList[this.LayerListBox.SelectedIndex] as ILayer;
        m_sSelectedLayer = this.LayerListBox.SelectedItem.ToString();
      }

      m_blnWasCanceled = false;
      m_ipLayerList.Clear();
      Hide();
    }

    private void LayerListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.cmdOK.Enabled = true;
    }

    #region Windows Form Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (!m_bDisposed)
      {
        if (disposing && (components != null))
        {
          components.Dispose();
        }

        base.Dispose(disposing);
        m_bDisposed = true;
      }
    }

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectLayerDialog));
      this.LayerListBox = new System.Windows.Forms.ListBox();
      this.cmdOK = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // LayerListBox
      // 
      this.LayerListBox.FormattingEnabled = true;
      resources.ApplyResources(this.LayerListBox, "LayerListBox");
      this.LayerListBox.Name = "LayerListBox";
      this.LayerListBox.SelectedIndexChanged += new System.EventHandler(this.LayerListBox_SelectedIndexChanged);
      // 
      // cmdOK
      // 
      resources.ApplyResources(this.cmdOK, "cmdOK");
      this.cmdOK.Name = "cmdOK";
      this.cmdOK.UseVisualStyleBackColor = true;
      this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
      // 
      // SelectLayerDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.cmdOK);
      this.Controls.Add(this.LayerListBox);
      this.DialogText = "Select Layer";
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SelectLayerDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.ResumeLayout(false);
    }
    #endregion
  }
}
