/*
 * Drives the last, read-only wizard page, which shows the assembled metadata and checks for name
 * conflicts before the wizard is allowed to finish. When the page gains focus, the metadata
 * control is loaded in one of three ways: a single instance when the entry has no product
 * metadata, the whole product for chart or pltsNSDIFra solutions, or the whole product for S57. On
 * Finish, a pre-validation object checks whether a replica named after each panel title already
 * exists in the CDR workspace. Any conflict cancels Finish and lists the titles.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.Production.Nautical.Common;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical.Dialogs
{
	[GuidAttribute("8D12DA65-11B4-49F0-8484-AC2513EB9D43")]
	public class NewProductSummaryPage : WizardPage
	{
		private INauticalEntryProperties m_ipNauticalEntryProperties;
		private INauticalMetadata m_ipInstanceMetadata;

		private string m_sInstanceID;
		private INauticalEngineUtils m_ipNauticalEngineUtils = new NauticalEngineUtilsClass();
		private IContainer components;
		private GroupBox groupBox2;
		private MetadataControl metadataViewerControl;

		/// <summary>
		/// Leaves the entry properties and instance metadata unset; the Load handler fills in the
		/// entry properties from the hosting wizard.
		/// </summary>
		public NewProductSummaryPage()
		{
			// Required to initialize the control.
			this.Title = Resources.NPWProductSummaryPageTitle;
			this.Subtitle = Resources.NPWProductSummaryPageSubTitle;
			InitializeComponent();
		}

		public NewProductSummaryPage(INauticalEntryProperties ipNauticalEntryProperties,
				INauticalMetadata ipInstanceMetadata)
		{
			// Required to initialize the control.
			m_ipNauticalEntryProperties = ipNauticalEntryProperties;
			m_ipInstanceMetadata = ipInstanceMetadata;
			m_sInstanceID = (m_ipInstanceMetadata as IInstanceCommonMetadata).InstanceID.Value.ToString();
			this.Title = Resources.NPWProductSummaryPageTitle;
			this.Subtitle = Resources.NIWInstanceSummaryPageSubTitle;
			InitializeComponent();
		}

		/// <summary>
		/// As the last page, it always offers Back and Finish.
		/// </summary>
		private void NewProductSummaryPage_SetActive(object sender, CancelEventArgs e)
		{
			this.SetWizardButtons(WizardButtons.Back | WizardButtons.Finish);
		}

		private void NewProductSummaryPage_Enter(object sender, EventArgs e)
		{
			GetWizard().RefreshBanner();

			bool bsbEnabled = m_ipNauticalEngineUtils.IsBsbEnabled(m_ipNauticalEntryProperties.PCatEntry);
			IMetadataItem panelTitle;
			// A null product metadata means a single instance is shown. Chart and pltsNSDIFra
			// products are shown as a whole, titled by the chart title and by the first instance's
			// panel title.
			if (m_ipNauticalEntryProperties.Metadata == null || m_ipNauticalEntryProperties.Metadata.SolutionType == pltsSolution.pltsNSDIFra
				|| m_ipNauticalEngineUtils.IsChartType(m_ipNauticalEntryProperties.Metadata.SolutionType))
			{
				if (m_ipNauticalEntryProperties.Metadata == null)
				{
					panelTitle = ((IInstanceChartMetadata)m_ipInstanceMetadata).PanelTitle;
					this.metadataViewerControl.InitializeForSingleInstanceDisplay(m_ipInstanceMetadata, panelTitle.ElementName, true, bsbEnabled);
				}
				else
				{
					IInstanceMetadataManager metaMgr = (IInstanceMetadataManager)m_ipNauticalEntryProperties.Metadata;
					IMetadataItem datasetTitle = ((IProductChartMetadata)m_ipNauticalEntryProperties.Metadata).ChartTitle;
					IMetadataItem instanceTitle = ((IInstanceChartMetadata)metaMgr.GetAllInstanceMetadata().Next()).PanelTitle;
					this.metadataViewerControl.InitializeForWholeProductDisplay(m_ipNauticalEntryProperties.Metadata, datasetTitle.ElementName,
						instanceTitle.ElementName, true, bsbEnabled);
				}
			}
			else
			{
				IMetadataItem fname = ((IProductS57Metadata)m_ipNauticalEntryProperties.Metadata).DSNM;
				this.metadataViewerControl.InitializeForWholeProductDisplay(m_ipNauticalEntryProperties.Metadata, fname.ElementName, "", true, bsbEnabled);
			}
		}

		private void NewProductSummaryPage_Load(object sender, EventArgs e)
		{
			// Replaces whatever the constructor stored with the hosting wizard's entry properties;
			// any wizard that is not a NewProductWizard is cast as a NewInstanceWizard.
			BaseWizardSheet ip = GetWizard();
			if (ip is NewProductWizard)
				m_ipNauticalEntryProperties = (ip as NewProductWizard).NauticalEntryProperties;
			else
				m_ipNauticalEntryProperties = (ip as NewInstanceWizard).NauticalEntryProperties;
		}

		/// <summary>
		/// Collects every panel title whose replica already exists. Non-chart products with
		/// metadata are not checked, so for them the list stays empty and Finish goes ahead.
		/// </summary>
		private void NewProductSummaryPage_WizardFinish(object sender, CancelEventArgs e)
		{
			List<String> conflictingDbs = new List<string>();
			INauticalCreatePreValidation ipPreValidation = new NauticalCreatePreValidationClass();
			ipPreValidation.Initialize(new PropertyManagerClass(), m_ipNauticalEntryProperties.ProductLibrary);

			if (m_ipNauticalEntryProperties.Metadata == null)
			{
				IWorkspace ipICDRWKSP = m_ipNauticalEngineUtils.GetCDRWorkspace(m_ipNauticalEntryProperties.PCatEntry);
				string sPanelTitle = (string)((IInstanceChartMetadata)m_ipInstanceMetadata).PanelTitle.Value;
				if (ipPreValidation.DoesReplicaAlreadyExist(sPanelTitle, ipICDRWKSP))
					conflictingDbs.Add(sPanelTitle);
			}
			else
			{
				INauticalMetadata metadata = m_ipNauticalEntryProperties.Metadata;
				IInstanceMetadataManager instanceMetadataMgr = (IInstanceMetadataManager)metadata;
				INauticalMetadataCollection instanceMetadataCollection = instanceMetadataMgr.GetAllInstanceMetadata();
				instanceMetadataCollection.Reset();

				INauticalMetadata instanceMetadata;
				string sPanelTitle;
				pltsSolution solutionType = metadata.SolutionType;
				if (m_ipNauticalEngineUtils.IsChartType(solutionType))
				{
					IWorkspace ipICDRWKSP = m_ipNauticalEngineUtils.GetCDRWorkspace(m_ipNauticalEntryProperties.PCatEntry);
					// Checks each instance of a chart product against the same workspace; every
					// conflicting title is kept, so the message lists them all.
					while ((instanceMetadata = instanceMetadataCollection.Next()) != null)
					{
						sPanelTitle = (string)((IInstanceChartMetadata)instanceMetadata).PanelTitle.Value;
						if (ipPreValidation.DoesReplicaAlreadyExist(sPanelTitle, ipICDRWKSP))
							conflictingDbs.Add(sPanelTitle);
					}
				}
			}

			if (conflictingDbs.Count > 0)
			{
				String message = Resources.ErrMsgReplicaExists + Environment.NewLine;

				foreach (String title in conflictingDbs)
				{
					message += title + Environment.NewLine;
				}

				MessageBox.Show(message, Resources.ReplicaExistsCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Canceling keeps the wizard open so the user can go back and rename the
				// conflicting panels.
				e.Cancel = true;
			}
			else
			{
				GetWizard().WasCanceled = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProductSummaryPage));
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.metadataViewerControl = new ESRI.Production.Nautical.Controls.MetadataControl();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.metadataViewerControl);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// metadataViewerControl
			// 
			resources.ApplyResources(this.metadataViewerControl, "metadataViewerControl");
			this.metadataViewerControl.Name = "metadataViewerControl";
			// 
			// NewProductSummaryPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox2);
			this.Name = "NewProductSummaryPage";
			this.SetActive += new System.ComponentModel.CancelEventHandler(this.NewProductSummaryPage_SetActive);
			this.WizardFinish += new System.ComponentModel.CancelEventHandler(this.NewProductSummaryPage_WizardFinish);
			this.Load += new System.EventHandler(this.NewProductSummaryPage_Load);
			this.Enter += new System.EventHandler(this.NewProductSummaryPage_Enter);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
