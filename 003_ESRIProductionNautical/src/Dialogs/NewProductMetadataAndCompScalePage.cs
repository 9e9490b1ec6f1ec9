/*
 * Drives the wizard page where the user reviews product or instance metadata and where the
 * compilation scale is checked before extraction queries are built. When the page gains focus,
 * SetMetadataDefaults reads the compilation scale from the selected areas of interest and fills
 * empty scale, intended-usage and date items; then the metadata grid is loaded. On Next or Finish,
 * SaveData validates the grid, merges instance metadata into the product, and stores the
 * extraction queries on the shared entry properties. The m_blnNextEventCanceled flag links a
 * canceled Next or Finish to the following Enter event.
 */
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Nautical.Properties;
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Nautical.Dialogs
{
	/// <summary>
	/// Wizard page bound to one instance's metadata and to the shared entry properties. Which
	/// controls, titles and buttons it shows depends on the active wizard type and the solution
	/// type.
	/// </summary>
	public class NewProductMetadataAndCompScalePage : WizardPage
	{
		/// <summary>
		/// Shared wizard state: metadata, areas of interest, scale bands and the extraction queries
		/// this page writes.
		/// </summary>
		private INauticalEntryProperties m_ipNauticalEntryProperties;
		private INauticalMetadata m_ipInstanceMetadata;
		private string m_sInstanceID;
		private INauticalEngineUtils m_ipNauticalEngineUtils = new NauticalEngineUtilsClass();
		/// <summary>
		/// Set whenever Next or Finish is canceled. The next Enter then skips re-applying defaults
		/// and reloading the grid once and clears the flag, so the grid is not reinitialized after
		/// a canceled step.
		/// </summary>
		private bool m_blnNextEventCanceled;
		private pltsSolution m_eSolutionType = pltsSolution.pltsSolutionUnknown;
		/// <summary>
		/// Created lazily on the first advanced-button click and reused after that; SaveData passes
		/// its M_CSCLs only if it was ever created.
		/// </summary>
		NewProductExtractionQueryForm m_oProductExtractionQueryForm;
		private IContainer components;
		private MetadataControl metadataPropertyGrid;
		private Button m_oDefineMCSCLbtn;
		private CheckBox m_oPostponeDBCreationCheckBox;
		private ToolTip m_oToolTip;

		public NewProductMetadataAndCompScalePage(INauticalEntryProperties ipNauticalEntryProperties, INauticalMetadata ipInstanceMetadata)
		{
			m_ipNauticalEntryProperties = ipNauticalEntryProperties;
			m_ipInstanceMetadata = ipInstanceMetadata;
			m_eSolutionType = m_ipInstanceMetadata.SolutionType;
			m_sInstanceID = (m_ipInstanceMetadata as IInstanceCommonMetadata).InstanceID.Value.ToString();
			// The publish-instance wizard and the pltsNSDIFra solution edit a single instance, so
			// they get the instance titles; every other case edits the whole product.
			if (m_ipNauticalEntryProperties.ActiveWizardType == nauticalActiveWizardType.naPublishInstanceWizard || m_ipNauticalEntryProperties.Metadata.SolutionType == pltsSolution.pltsNSDIFra)
			{
				this.Title = Resources.NPWInstanceMetadataPageTitle;
				this.Subtitle = Resources.NPWInstanceMetadataPageSubTitle;
			}
			else
			{
				this.Title = Resources.NPWProductMetadataPageTitle;
				this.Subtitle = Resources.NPWProductMetadataPageSubTitle;
			}
			InitializeComponent();
		}

		private void NewProductMetadataPage_SetActive(object sender, CancelEventArgs e)
		{
			// Finish is offered only for the pltsNSDIFra and pltsFraS101Folder solutions outside
			// the publish wizard; in every other case the wizard goes on with Next.
			if (m_ipNauticalEntryProperties.ActiveWizardType == nauticalActiveWizardType.naPublishInstanceWizard)
				this.SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
			else if (m_ipNauticalEntryProperties.Metadata.SolutionType == pltsSolution.pltsNSDIFra || m_ipNauticalEntryProperties.Metadata.SolutionType == pltsSolution.pltsFraS101Folder)
				this.SetWizardButtons(WizardButtons.Back | WizardButtons.Finish);
			else
				this.SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
		}

		private void NewProductMetadataPage_Load(object sender, EventArgs e)
		{
			// The scale button and the postpone checkbox apply only to chart solutions; for other
			// types they are hidden and the grid is widened by 110 pixels to take their space.
			if (!m_ipNauticalEngineUtils.IsChartType(m_eSolutionType))
			{
				m_oDefineMCSCLbtn.Visible = false;
				m_oPostponeDBCreationCheckBox.Visible = false;
				metadataPropertyGrid.Width += 110;
			}

			// Adds a newline after each run of 50 characters that ends in whitespace, so the long
			// tooltip text wraps.
			Regex brk = new Regex("(.{50}\\s)");
			m_oToolTip.SetToolTip(m_oPostponeDBCreationCheckBox, brk.Replace(Resources.PostponeDBCreationTooltip,"$1\n"));
		}

		private void advancedButton_Click(object sender, EventArgs e)
		{
			if (m_oProductExtractionQueryForm == null)
			{
				m_oProductExtractionQueryForm = new NewProductExtractionQueryForm(m_ipNauticalEntryProperties);
			}
			WindowWrapper window = new WindowWrapper(Handle);
			m_oProductExtractionQueryForm.ShowDialog(window);
		}

		private void NewProductMetadataPage_Enter(object sender, EventArgs e)
		{
			// Skipped once after a canceled Next or Finish, so the reload does not run again in
			// that case.
			if (!m_blnNextEventCanceled)
			{
				SetMetadataDefaults();

				GetWizard().RefreshBanner();

				bool bsbEnabled = m_ipNauticalEngineUtils.IsBsbEnabled(m_ipNauticalEntryProperties.PCatEntry);
				IMetadataItem panelTitle;
				if (m_ipNauticalEntryProperties.ActiveWizardType == nauticalActiveWizardType.naPublishInstanceWizard || m_ipNauticalEntryProperties.Metadata.SolutionType == pltsSolution.pltsNSDIFra)
				{
					panelTitle = (m_ipInstanceMetadata as IInstanceChartMetadata).PanelTitle;
					this.metadataPropertyGrid.InitializeForSingleInstanceDisplay(m_ipInstanceMetadata, panelTitle.ElementName, false, bsbEnabled);
				}
				else
				{
					IMetadataItem dsnm = (m_ipNauticalEntryProperties.Metadata as IProductS57Metadata).DSNM;
					this.metadataPropertyGrid.InitializeForWholeProductDisplay(m_ipNauticalEntryProperties.Metadata, dsnm.ElementName, "", false, bsbEnabled);
				}
			}
			else
			{
				m_blnNextEventCanceled = false;
			}
		}

		/// <summary>
		/// Reads the compilation scale from every used area of interest that belongs to this
		/// instance, and writes it into the scale metadata only where that item is null or 0. For
		/// S57 HC, MCS and HEOS products it also derives the intended usage from the scale. For the
		/// create wizard with S57 types, empty issue and update dates are set to today.
		/// </summary>
		private void SetMetadataDefaults()
		{
			string sInstanceID = Convert.ToString((m_ipInstanceMetadata as IInstanceCommonMetadata).InstanceID.Value);
			m_ipNauticalEntryProperties.NauticalAOISet.Reset();
			INauticalAOI nauticalAoi = m_ipNauticalEntryProperties.NauticalAOISet.Next() as INauticalAOI;
			// The field index is taken from the first area of interest and reused for all the
			// others, so all of them are expected to share one schema.
			int cSclIndex = nauticalAoi.Feature.Fields.FindField(Constants.HC_FIELD_PCAT_AOI_COMPSCALE);
			bool cSclMatch = true;
			// short.MinValue marks "no scale seen yet"; it stays negative if no matching area has
			// a positive scale, and the lastCScl >= 0 test below then skips all scale defaults.
			int lastCScl = short.MinValue;
			int currentCScl = (int)short.MinValue;

			while (nauticalAoi != null)
			{
				if (nauticalAoi.UseData && nauticalAoi.PCatInstanceID == sInstanceID)
				{
					try
					{
						// Values that cannot be converted are ignored; currentCScl then keeps its
						// previous value.
						currentCScl = Convert.ToInt32(nauticalAoi.Feature.get_Value(cSclIndex));
					}
					catch { }

					if (currentCScl > 0)
					{
						// The first positive scale is kept; any different positive scale later
						// stops the scan as a mismatch. Example: 25000, 25000, 50000 gives a
						// mismatch at the third area; 25000, 0, 25000 still matches.
						if (lastCScl > 0 && lastCScl != currentCScl)
						{
							cSclMatch = false;
							break;
						}
						if (lastCScl < 0)
						{
							lastCScl = currentCScl;
						}
					}
				}

				nauticalAoi = m_ipNauticalEntryProperties.NauticalAOISet.Next() as INauticalAOI;
			}

			if (cSclMatch && lastCScl >= 0)
			{
				if (m_ipNauticalEntryProperties.ActiveWizardType == nauticalActiveWizardType.naPublishInstanceWizard || m_ipNauticalEngineUtils.IsChartType(m_ipNauticalEntryProperties.Metadata.SolutionType))
				{
					INauticalMetadata nautMetadata = null;
					if (m_ipNauticalEntryProperties.ActiveWizardType == nauticalActiveWizardType.naPublishInstanceWizard)
					{
						// In the publish wizard the product metadata is not held in the entry
						// properties, so the latest stored version of the product is loaded to
						// save the instance scale into.
						IProductMetadataManager ipMetaMgr = new ProductMetadataManagerClass();
						ipMetaMgr.Initialize();
						nautMetadata = ipMetaMgr.GetLatestVersion(m_ipNauticalEntryProperties.PCatEntry as IPCatProduct);
					}
					else
					{
						nautMetadata = m_ipNauticalEntryProperties.Metadata;
					}
					IInstanceMetadataManager instanceMetadataMgr = nautMetadata as IInstanceMetadataManager;
					IMetadataItem pCScale = (m_ipInstanceMetadata as IInstanceChartMetadata).PanelScale;
					// The scale is only filled in, never overwritten: a value the user already
					// entered is kept.
					if (pCScale.Value == null || (int)pCScale.Value == 0)
					{
						pCScale.Value = lastCScl;
						m_ipInstanceMetadata.SetItem(pCScale.ElementName, pCScale);
						instanceMetadataMgr.SetMetadata(m_ipInstanceMetadata);
					}
				}
				else
				{
					IInstanceMetadataManager ipInstMetadataMgr = m_ipNauticalEntryProperties.Metadata as IInstanceMetadataManager;
					// Non-chart products keep the compilation scale on their first instance's CSCL
					// item.
					INauticalMetadata firstInstance = ipInstMetadataMgr.GetAllInstanceMetadata().Next();
					IMetadataItem nCscl = (firstInstance as IInstanceS57Metadata).CSCL;
					if (nCscl.Value == null || (int)nCscl.Value == 0)
					{
						nCscl.Value = lastCScl;
						firstInstance.SetItem(nCscl.ElementName, nCscl);
						ipInstMetadataMgr.SetMetadata(firstInstance);
					}
					if (m_ipNauticalEntryProperties.Metadata.SolutionType == pltsSolution.pltsS57HC ||
						m_ipNauticalEntryProperties.Metadata.SolutionType == pltsSolution.pltsS57MCS ||
						m_ipNauticalEntryProperties.Metadata.SolutionType == pltsSolution.pltsS57HEOS)
					{
						IMetadataItem intendedUsage = (m_ipNauticalEntryProperties.Metadata as IProductS57Metadata).INTU;
						// Chooses the usage band from the scale. Example: 25000 is above 22500 and
						// not above 112500, so IntU6 is set; any scale above 51250000 gets IntU1.
						if (lastCScl <= 1250)
							intendedUsage.Value = (int)IntendedUseType.IntU9;

						else if (lastCScl <= 5125)
							intendedUsage.Value = (int)IntendedUseType.IntU8;

						else if (lastCScl <= 22500)
							intendedUsage.Value = (int)IntendedUseType.IntU7;

						else if (lastCScl <= 112500)
							intendedUsage.Value = (int)IntendedUseType.IntU6;

						else if (lastCScl <= 512500)
							intendedUsage.Value = (int)IntendedUseType.IntU5;

						else if (lastCScl <= 2250000)
							intendedUsage.Value = (int)IntendedUseType.IntU4;

						else if (lastCScl <= 11250000)
							intendedUsage.Value = (int)IntendedUseType.IntU3;

						else if (lastCScl <= 51250000)
							intendedUsage.Value = (int)IntendedUseType.IntU2;

						else
							intendedUsage.Value = (int)IntendedUseType.IntU1;

						m_ipNauticalEntryProperties.Metadata.SetItem(intendedUsage.ElementName, intendedUsage);
					}
				}
			}
			else if (!cSclMatch)
			{
				MessageBox.Show(Resources.SelectAOIsCompScaleMismatch, "",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			if (m_ipNauticalEntryProperties.ActiveWizardType == nauticalActiveWizardType.naCreateWizard)
			{
				// we don't have dates in S100 and shouldn't select any value for the below metadata item
				if (m_ipNauticalEngineUtils.IsS57Type(m_ipNauticalEntryProperties.Metadata.SolutionType))
				{
					IProductS57Metadata meta = m_ipNauticalEntryProperties.Metadata as IProductS57Metadata;
					IMetadataItem issueDate = meta.ISDT;
					if (issueDate.Value == null)
					{
						issueDate.Value = DateTime.Today;
						m_ipNauticalEntryProperties.Metadata.SetItem(issueDate.ElementName, issueDate);
					}

					IMetadataItem updateDate = meta.UADT;
					if (updateDate.Value == null)
					{
						updateDate.Value = DateTime.Today;
						m_ipNauticalEntryProperties.Metadata.SetItem(updateDate.ElementName, updateDate);
					}
				}
			}
		}

		/// <summary>
		/// Blocks Next while the edition is 0 and otherwise hands off to SaveData, which can still
		/// cancel.
		/// </summary>
		private void NewProductMetadataPage_WizardNext(object sender, WizardPageEventArgs e)
		{
			IProductCommonMetadata commonProdMetadata = metadataPropertyGrid.ProductMetadata as IProductCommonMetadata;
			if (commonProdMetadata != null && (int)commonProdMetadata.EDTN.Value == 0)
			{
				e.Cancel = true;
				// Prevents the Enter that follows from resetting the grid the user is correcting.
				m_blnNextEventCanceled = true;
				MessageBox.Show(Resources.NewProductEditionCannotBeZero,
					Resources.ErrorsInMetadataCaption);

				return;
			}
			SaveData(sender, e);
		}

		private void NewProductMetadataAndCompScalePage_WizardFinish(object sender, CancelEventArgs e)
		{
			SaveData(sender, e);

			// The wizard is marked as not canceled only when SaveData accepted the data.
			if (!e.Cancel)
			{
				GetWizard().WasCanceled = false;
			}
		}

		/// <summary>
		/// Shared by Next and Finish. Any validation failure or exception sets e.Cancel and
		/// m_blnNextEventCanceled, so the wizard stays on this page.
		/// </summary>
		private void SaveData(object sender, CancelEventArgs e)
		{
			try
			{
				//Check for missing metadata...
				if (metadataPropertyGrid.InvalidMetadataCount > 0)
				{
					e.Cancel = true;
					m_blnNextEventCanceled = true;
					metadataPropertyGrid.SelectFirstInvalidMetadata();
					MessageBox.Show(Resources.ErrorsInMetadata,
						Resources.ErrorsInMetadataCaption);
					return;
				}

				// Copy instance metadata to whole product...
				metadataPropertyGrid.MergeInstanceMetadataToProduct();

				int nCScl = 0;
				if (m_ipNauticalEntryProperties.ActiveWizardType == nauticalActiveWizardType.naPublishInstanceWizard || m_ipNauticalEntryProperties.Metadata.SolutionType == pltsSolution.pltsNSDIFra)
				{
					// Single-instance paths take the scale from the instance PanelScale; product
					// paths take it from the first instance's CSCL, which matches where
					// SetMetadataDefaults wrote it.
					nCScl = Convert.ToInt32((m_ipInstanceMetadata as IInstanceChartMetadata).PanelScale.Value);
				}
				else
				{
					nCScl = Convert.ToInt32((((m_ipNauticalEntryProperties.Metadata as IInstanceMetadataManager).GetAllInstanceMetadata().Next() as IInstanceS57Metadata)).CSCL.Value);
				}
				// A missing or non-positive scale (Convert.ToInt32 turns null into 0) is rejected
				// with an error below.
				if (nCScl > 0)
				{
					// The upper scale bound is the neighbouring band returned by the scale bands
					// for nCScl, rounded to an int.
					int nUpperCScl = (int)Math.Round(m_ipNauticalEntryProperties.ScaleBands.GetNextBand(nCScl, false));

					pltsSolution solutionType = m_ipNauticalEntryProperties.Metadata == null
						? pltsSolution.pltsNSDIFra
						: m_ipNauticalEntryProperties.Metadata.SolutionType;

					IPCatSeries series;
					// The entry is either the series itself or an item whose parent is the series.
					if (m_ipNauticalEntryProperties.PCatEntry is IPCatSeries)
					{
						series = ((IPCatSeries)m_ipNauticalEntryProperties.PCatEntry);
					}
					else
					{
						series = ((IPCatSeries)m_ipNauticalEntryProperties.PCatEntry.ParentEntry);
					}
					
					ISet newQueries = ((INauticalUtils)new NauticalUtils()).CreateExtractionQueries(m_ipNauticalEntryProperties.ProductLibrary,
						series, solutionType, m_sInstanceID, nCScl, nUpperCScl,
						m_oProductExtractionQueryForm == null ? null : m_oProductExtractionQueryForm.M_CSCLs
						, m_ipNauticalEntryProperties.ScaleBands
						);

					if (m_ipNauticalEntryProperties.ActiveWizardType == nauticalActiveWizardType.naPublishInstanceWizard || m_ipNauticalEntryProperties.Metadata.SolutionType == pltsSolution.pltsNSDIFra)
					{
						if (m_ipNauticalEntryProperties.ExtractionQueries == null)
						{
							m_ipNauticalEntryProperties.ExtractionQueries = new ESRI.ArcGIS.esriSystem.Set();
						}
						else
						{
							//Remove query for this instance from ExtQueries set (if it exists)...
							m_ipNauticalEntryProperties.ExtractionQueries.Reset();
							INauticalExtractionInfo nextExtQueryInfo = m_ipNauticalEntryProperties.ExtractionQueries.Next() as INauticalExtractionInfo;
							while (nextExtQueryInfo != null)
							{
								if (nextExtQueryInfo.InstanceID == m_sInstanceID)
								{
									// Reset after Remove restarts the enumeration from the first
									// element, so the loop ends only after a full pass finds no
									// query for this instance.
									m_ipNauticalEntryProperties.ExtractionQueries.Remove(nextExtQueryInfo);
									m_ipNauticalEntryProperties.ExtractionQueries.Reset();
								}
								nextExtQueryInfo = m_ipNauticalEntryProperties.ExtractionQueries.Next() as INauticalExtractionInfo;
							}
						}
						// Add in new query for this instance (should only return 1), to the existing ExtQueries set...
						newQueries.Reset();
						INauticalExtractionInfo newQuery = newQueries.Next() as INauticalExtractionInfo;
						while (newQuery != null)
						{
							// Queries for other instances in the set are kept; only this
							// instance's queries are replaced.
							m_ipNauticalEntryProperties.ExtractionQueries.Add(newQuery);
							newQuery = newQueries.Next() as INauticalExtractionInfo;
						}
					}
					else
					{
						// Seed the wizard with the extraction info, the wizard will add them to the feature class
						// genereation properties after we are finished
						m_ipNauticalEntryProperties.ExtractionQueries = newQueries;
					}

				}
				else
				{
					MessageBox.Show(Resources.NPWCompilationScaleErrorMessage, "",
						MessageBoxButtons.OK, MessageBoxIcon.Error);

					m_blnNextEventCanceled = true;
					e.Cancel = true;
					return;
				}

			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
				m_blnNextEventCanceled = true;
				e.Cancel = true;
			}
		}

		private void m_oPostponeDBCreationCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// The checkbox writes straight to the shared entry properties; nothing else on this
			// page reads the value.
			m_ipNauticalEntryProperties.PostponeDBCreation = m_oPostponeDBCreationCheckBox.Checked;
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProductMetadataAndCompScalePage));
			this.metadataPropertyGrid = new ESRI.Production.Nautical.Controls.MetadataControl();
			this.m_oDefineMCSCLbtn = new System.Windows.Forms.Button();
			this.m_oPostponeDBCreationCheckBox = new System.Windows.Forms.CheckBox();
			this.m_oToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// metadataPropertyGrid
			// 
			resources.ApplyResources(this.metadataPropertyGrid, "metadataPropertyGrid");
			this.metadataPropertyGrid.Name = "metadataPropertyGrid";
			// 
			// m_oDefineMCSCLbtn
			// 
			resources.ApplyResources(this.m_oDefineMCSCLbtn, "m_oDefineMCSCLbtn");
			this.m_oDefineMCSCLbtn.Name = "m_oDefineMCSCLbtn";
			this.m_oDefineMCSCLbtn.UseVisualStyleBackColor = true;
			this.m_oDefineMCSCLbtn.Click += new System.EventHandler(this.advancedButton_Click);
			// 
			// m_oPostponeDBCreationCheckBox
			// 
			resources.ApplyResources(this.m_oPostponeDBCreationCheckBox, "m_oPostponeDBCreationCheckBox");
			this.m_oPostponeDBCreationCheckBox.Name = "m_oPostponeDBCreationCheckBox";
			this.m_oPostponeDBCreationCheckBox.UseVisualStyleBackColor = true;
			this.m_oPostponeDBCreationCheckBox.CheckedChanged += new System.EventHandler(this.m_oPostponeDBCreationCheckBox_CheckedChanged);
			// 
			// m_oToolTip
			// 
			this.m_oToolTip.AutoPopDelay = 10000;
			this.m_oToolTip.InitialDelay = 500;
			this.m_oToolTip.ReshowDelay = 100;
			// 
			// NewProductMetadataAndCompScalePage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_oPostponeDBCreationCheckBox);
			this.Controls.Add(this.m_oDefineMCSCLbtn);
			this.Controls.Add(this.metadataPropertyGrid);
			this.Name = "NewProductMetadataAndCompScalePage";
			this.SetActive += new System.ComponentModel.CancelEventHandler(this.NewProductMetadataPage_SetActive);
			this.WizardNext += new ESRI.Production.Nautical.Controls.WizardPageEventHandler(this.NewProductMetadataPage_WizardNext);
			this.WizardFinish += new System.ComponentModel.CancelEventHandler(this.NewProductMetadataAndCompScalePage_WizardFinish);
			this.Load += new System.EventHandler(this.NewProductMetadataPage_Load);
			this.Enter += new System.EventHandler(this.NewProductMetadataPage_Enter);
			this.ResumeLayout(false);
		}
	}
}
