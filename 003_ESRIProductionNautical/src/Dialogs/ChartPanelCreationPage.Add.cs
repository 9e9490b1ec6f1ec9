using System;
using System.Windows.Forms;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical.Dialogs
{
  public partial class ChartPanelCreationPage
  {
    /// <summary>
    /// Adds a chart panel: a new instance of the product (its metadata under a new instance ID),
    /// defined in its own instance wizard. A finished wizard gives the panel its row; a cancelled
    /// one adds nothing.
    /// </summary>
    private void addButton_Click(object sender, EventArgs e)
    {
      INauticalMetadata ipInstanceMetadata = new NauticalMetadataClass(m_ipNauticalEntryProperties.Metadata.SolutionType, true);
      IMetadataItem ipInstanceID = (ipInstanceMetadata as IInstanceCommonMetadata).InstanceID;
      ipInstanceID.Value = Guid.NewGuid().ToString("B").ToUpperInvariant();
      ipInstanceMetadata.SetItem(ipInstanceID.ElementName, ipInstanceID);

      NewInstanceWizard oNewInstanceWizard = new NewInstanceWizard();
      oNewInstanceWizard.Initialize(m_ipAppRef, m_hWnd, ipInstanceMetadata, m_ipNauticalEntryProperties);
      (oNewInstanceWizard as IDialog).DoModal(m_hWnd);
      if ((oNewInstanceWizard as IDialog).WasCanceled)
      {
        (oNewInstanceWizard as IDisposable).Dispose();
        return;
      }

      (m_ipNauticalEntryProperties.Metadata as IInstanceMetadataManager).SetMetadata(ipInstanceMetadata);
      object oPanelTitle = (ipInstanceMetadata as IInstanceChartMetadata).PanelTitle.Value;
      DataGridViewRow row = dataGridView1.Rows[dataGridView1.Rows.Add(oPanelTitle == null ? "" : oPanelTitle.ToString())];
      RowData oRowData;
      oRowData.NewInstanceWizard = oNewInstanceWizard;
      oRowData.InstanceMetadata = ipInstanceMetadata;
      m_dictRowDataMap[row] = oRowData;
    }
  }
}
