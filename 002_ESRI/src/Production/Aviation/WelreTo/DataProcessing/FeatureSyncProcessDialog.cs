/*
 * Builds a set of synchronization criteria: which feature classes in a geodatabase workspace take
 * part, and which of each class's editable fields are included or excluded. On load, the dialog
 * scans standalone feature classes and those inside feature datasets. Each eligible class is
 * recorded in the excluded table list with all its fields excluded, and is listed unchecked.
 * Checking a class or a field moves its record between the included and excluded lists of the
 * shared SyncCriteria. The criteria can be saved to or restored from XML, and a restore is checked
 * against the live schema. Workspace must be set before the form is shown, because the Load
 * handler reads it.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;
using ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing;

namespace ESRI.Production.Aviation.WelreTo.DataProcessing
{
	/// <summary>
	/// Modal editor for a SyncCriteria; after the form closes, the caller reads the SyncCriteria
	/// property, which is null if the user pressed Cancel.
	/// </summary>
	public class FeatureSyncProcessDialog : Form
	{

		/// <summary>
		/// Workspace that the Load handler, PopulateFieldBox and the retrieve check open feature
		/// classes from; it is not null-checked before use.
		/// </summary>
		IWorkspace m_ws = null;

		/// <summary>
		/// Field names left out of every field loop, compared ignoring case; the shown code adds no
		/// names, so no fields are skipped unless something adds them.
		/// </summary>
		StringCollection m_hiddenFields = new StringCollection();
		/// <summary>
		/// Shared criteria that every handler edits in place; Retrieve replaces it with a
		/// deserialized object, and Cancel sets it to null.
		/// </summary>
		SyncCriteria m_syncCriteria = null;	
		/// <summary>
		/// Index in lvFeatureClasses of the class whose fields are shown, or -1 for none; it lets
		/// selection changes be detected and tells ItemCheck whether the field list must be
		/// re-enabled or greyed.
		/// </summary>
		int m_fcSelectedIndex = -1;
        /// <summary>
        /// Header text passed to the missing-field and missing-class messages that Retrieve writes;
        /// it is set in the Load handler.
        /// </summary>
        string mc_messageHeader;

		private IContainer components = null;
		private ListView lvFields;
		private ColumnHeader headField;
		private ListView lvFeatureClasses;
		private ColumnHeader headFeatureClass;
		private Label label1;
		private Label label2;
		private Button cmdSave;
		private Button cmdRetrieve;
		private Button cmdOK;
		private Button cmdCancel;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel3;
		private TableLayoutPanel tableLayoutPanel2;
		private TableLayoutPanel tableLayoutPanel4;
		private TableLayoutPanel tableLayoutPanel5;

		public FeatureSyncProcessDialog()
		{
			InitializeComponent();
			m_syncCriteria = new SyncCriteria();
		}
		
		// Properties
		public IWorkspace Workspace
		{
			get
			{
				return m_ws;
			}
			set
			{
				try
				{
					m_ws = value;
				}
				catch (Exception ex)
				{
					ExceptionHandler.HandleException(this.GetType().Namespace, ex);
				}
			}
		}

		/// <summary>
		/// Read-only result of the dialog; it returns null after Cancel.
		/// </summary>
		public SyncCriteria SyncCriteria
		{
			get
			{
				return m_syncCriteria;
			}
		}

		// Event Handlers

		private void FeatureSyncAeroProcessDialog_Load(object sender, EventArgs e)
		{
			try
			{
                 // The header must be set here, before any Retrieve, because the retrieve check
                 // passes it to every message it writes.
                 mc_messageHeader = ESRI.Production.Aviation.WelreTo.Properties.Resources.RetrieveSyncCriteria;

				// for each FC in the workspace, add the FC and all its editable fields to the sync criteria				
			
				// Standalone FCs
				IEnumDataset fcDS = m_ws.get_Datasets(
					esriDatasetType.esriDTFeatureClass);
				// Standalone feature classes come first; classes nested in feature datasets are
				// handled by the second loop below.
				IDataset ds = fcDS.Next();
				 
				TableData td = null;
				IFeatureClass fc = null;

				while (null != ds)
				{
					string uDsName = WorkspaceUtilities.GetDatasetLessUser(ds);

                    // Names starting with REL_ or ANNO_, or ending with _REL or _ANNO, are skipped
                    // in any letter case; for example "Runway_Anno" is skipped.
                    if (!uDsName.ToUpper().StartsWith("REL_") && !uDsName.ToUpper().EndsWith("_REL")
                        && !uDsName.ToUpper().StartsWith("ANNO_") && !uDsName.ToUpper().EndsWith("_ANNO"))
                    {
                        fc = GeodatabaseUtilities.Workspace_OpenFeatureClass(m_ws, uDsName);

                        // Only classes that have MAPID and CLIENT_KEY fields and at least one
                        // MASTER row are offered; see EligibleFeatureClass.
                        if ((null != fc) && EligibleFeatureClass(fc))
                        {
                            td = new TableData(uDsName);
                            //add all fields except those listed in the exclude list
                            for (int i = 0; i < fc.Fields.FieldCount; i++)
                            {
                                IField field = fc.Fields.get_Field(i);
                                // Every editable field that is not hidden starts out excluded, so
                                // a fresh class contributes no included fields until the user
                                // checks one.
                                if (field.Editable && !ContainsCaseInsensitive(m_hiddenFields, field.Name))
                                {
                                    td.AddExcludedFieldName(field.Name);
                                }
                            }
                            // Each listed class starts in the excluded table list, matching its
                            // unchecked box in the list view.
                            m_syncCriteria.AddExcludedTableData(td);


                            ListViewItem newItem = new ListViewItem();
                            newItem.Text = td.TableName;
                            lvFeatureClasses.Items.Add(newItem);
                        }
                    }

					ds = fcDS.Next();
				}

				// Now for any in Feature Datasets
				IEnumDataset feaDSDS = m_ws.get_Datasets(
					esriDatasetType.esriDTFeatureDataset);
				ds = feaDSDS.Next();
				IEnumDataset child;

				while (null != ds)
				{
					// Subsets yields the classes inside one feature dataset; the same filters and
					// setup as the standalone loop apply to them.
					child = ds.Subsets;
					IDataset chDs = child.Next();

					while (null != chDs)
					{
                        string uChDsName = WorkspaceUtilities.GetDatasetLessUser(chDs);

                        if (!uChDsName.ToUpper().StartsWith("REL_") && !uChDsName.ToUpper().EndsWith("_REL")
                            && !uChDsName.ToUpper().StartsWith("ANNO_") && !uChDsName.ToUpper().EndsWith("_ANNO"))
                        {
                            fc = GeodatabaseUtilities.Workspace_OpenFeatureClass(m_ws, uChDsName);

                            if ((null != fc) && EligibleFeatureClass(fc))
                            {
                                td = new TableData(uChDsName);

                                //add all fields except those listed in the exclude list
                                for (int i = 0; i < fc.Fields.FieldCount; i++)
                                {
                                    IField field = fc.Fields.get_Field(i);
                                    if (field.Editable && !ContainsCaseInsensitive(m_hiddenFields, field.Name))
                                    {
                                        td.AddExcludedFieldName(field.Name);
                                    }
                                }
                                m_syncCriteria.AddExcludedTableData(td);

                                ListViewItem newItem = new ListViewItem();
                                newItem.Text = td.TableName;
                                lvFeatureClasses.Items.Add(newItem);
                            }
                        }

						chDs = child.Next();
					}
					ds = feaDSDS.Next();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			try
			{
				// The criteria are left as edited, so the caller reads them through the
				// SyncCriteria property.
				this.Hide();
				Close();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			try
			{
				// Clearing the criteria is how the caller learns that the dialog was cancelled.
				m_syncCriteria = null;
				this.Hide();
				Close();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}
		}

		private void cmdSave_Click(object sender, EventArgs e)
		{
			try
			{
				string filePath = null;

				SaveFileDialog saveDlg = new SaveFileDialog();
				saveDlg.AddExtension = true;
				saveDlg.DefaultExt = "xml";
				saveDlg.Filter = "XML Serialization files (*.xml)|*.xml";
				saveDlg.FilterIndex = 0;
				saveDlg.OverwritePrompt = true;
				saveDlg.ValidateNames = true;

				if (saveDlg.ShowDialog() == DialogResult.OK)
				{
					filePath = saveDlg.FileName;
					Stream fileStream = null;
					bool opened = true;

					try
					{
						// FileMode.Create truncates an existing file, which the overwrite prompt
						// above has already confirmed with the user.
						fileStream = File.Open(filePath, FileMode.Create);
					}
					catch
					{
						opened = false;
						MessageBox.Show(Resources.FileNotCreated);
					}

					if (opened)
					{
						SyncCriteriaSerialization serialSyncCriteria =
							new SyncCriteriaSerialization();
						// PreSerialize turns the live criteria into the serializable form that
						// XmlSerializer writes.
						serialSyncCriteria.PreSerialize(m_syncCriteria);

						XmlSerializer ser = new XmlSerializer(serialSyncCriteria.GetType());
						ser.Serialize(fileStream, serialSyncCriteria);
						fileStream.Close(); 
						MessageBox.Show(String.Format(Resources.FileCreated, filePath));
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}
		}

		private void cmdRetrieve_Click(object sender, EventArgs e)
		{
			try
			{
				string filePath = null;
				bool retrieved = false;

				OpenFileDialog openDlg = new OpenFileDialog();
				openDlg.AddExtension = false;
				openDlg.CheckFileExists = true;
				openDlg.CheckPathExists = true;
				openDlg.Filter = "XML Serialization files (*.xml)|*.xml";
				openDlg.FilterIndex = 0;
				openDlg.Multiselect = false;
				openDlg.ShowReadOnly = false;
				openDlg.ValidateNames = true;

				if (openDlg.ShowDialog() == DialogResult.OK)
				{
					filePath = openDlg.FileName;
					Stream fileStream = null;
					bool opened = true;

					try
					{
						fileStream = File.Open(filePath, FileMode.Open);
					}
					catch
					{
						opened = false;
						MessageBox.Show(Resources.FileNotOpened);
					}

					if (opened)
					{
						SyncCriteriaSerialization serialSyncCriteria =
							new SyncCriteriaSerialization();

						XmlSerializer ser = new XmlSerializer(serialSyncCriteria.GetType());
						XmlReaderSettings readerSettings = new XmlReaderSettings();
						// DTDs are refused and no resolver is set, so the reader fetches no
						// external entities while it reads the file.
						readerSettings.DtdProcessing = DtdProcessing.Prohibit;
						readerSettings.XmlResolver = null;
						XmlReader reader = XmlReader.Create(fileStream, readerSettings);
						serialSyncCriteria = ((SyncCriteriaSerialization)(ser.Deserialize(
							reader)));
						if (null != serialSyncCriteria)
						{
							// The list views are reset before m_syncCriteria is replaced.
							// Unchecking items runs lvFeatureClasses_ItemCheck, which edits
							// whichever criteria object is current, so resetting afterwards would
							// alter the loaded criteria.
							ResetListViews();
							m_syncCriteria = serialSyncCriteria.PostDeserialize();
							retrieved = true;
						}
						fileStream.Close();
					}
				}

				// Checks the loaded criteria against the live schema. Every listed class must
				// appear in one of the table lists, and every editable, non-hidden field of that
				// class must appear in its included or excluded field list. Each gap is written as
				// a message and marks the load as incomplete.
				if (retrieved)
				{
 					bool incomplete = false;

					foreach (ListViewItem fc in lvFeatureClasses.Items)
					{
						string fcName = fc.Text;
						int includedItemIndex = m_syncCriteria.IndexOfIncludedTableData(fcName);
						int excludedItemIndex = m_syncCriteria.IndexOfExcludedTableData(fcName);

						// The included list takes precedence, so a class found in both lists is
						// treated as checked.
						if (includedItemIndex >= 0)
						{
							// Setting Checked raises lvFeatureClasses_ItemCheck, which updates the
							// table lists of the newly loaded criteria.
							fc.Checked = true;
							IFeatureClass fCls = GeodatabaseUtilities.Workspace_OpenFeatureClass(m_ws, fcName);

							//add all fields except those listed in the exclude list
							for (int i = 0; i < fCls.Fields.FieldCount; i++)
							{
								if (fCls.Fields.get_Field(i).Editable
									&& !ContainsCaseInsensitive(m_hiddenFields,
									fCls.Fields.get_Field(i).Name))
								{
									string fieldName = fCls.Fields.get_Field(i).Name;
									ITableData tDat = m_syncCriteria.GetIncludedTableData(
										includedItemIndex);

									if ((tDat.IndexOfIncludedFieldName(fieldName) < 0)
										&& (tDat.IndexOfExcludedFieldName(fieldName) < 0))
									{
                                        ExceptionHandler.WriteMessage(this.GetType().Namespace,
                                        ErrorMessages.MissingFieldFromFC(mc_messageHeader,
                                        fieldName, fcName, ""));

										incomplete = true;
									}
								}
							}
						}
						else if (excludedItemIndex >= 0)
						{
							fc.Checked = false;
							IFeatureClass fCls = GeodatabaseUtilities.Workspace_OpenFeatureClass(m_ws, fcName);

							//add all fields except those listed in the exclude list
							for (int i = 0; i < fCls.Fields.FieldCount; i++)
							{
								if (fCls.Fields.get_Field(i).Editable
									&& !ContainsCaseInsensitive(m_hiddenFields,
									fCls.Fields.get_Field(i).Name))
								{
									string fieldName = fCls.Fields.get_Field(i).Name;
									ITableData tDat = m_syncCriteria.GetExcludedTableData(
										excludedItemIndex);

									if ((tDat.IndexOfIncludedFieldName(fieldName) < 0)
										&& (tDat.IndexOfExcludedFieldName(fieldName) < 0))
									{
                                        ExceptionHandler.WriteMessage(this.GetType().Namespace,
                                        ErrorMessages.MissingFieldFromFC(mc_messageHeader, 
                                        fieldName, fcName, ""));
										

										incomplete = true;
									}
								}
							}
						}
						else
						{
							fc.Checked = false;

                            ExceptionHandler.WriteMessage(this.GetType().Namespace, 
                            ErrorMessages.MissingFC(mc_messageHeader, fcName, ""));
                            

							incomplete = true;
						}
					}

					if (incomplete)
					{
						MessageBox.Show(String.Format(Resources.XMLFileIncomplete, 
							filePath, Environment.NewLine, Environment.NewLine));
					}

					MessageBox.Show(String.Format(Resources.FileRetrieved, filePath));
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}
		}

		/// <summary>
		/// Tracks the selected feature class and rebuilds the field list only when the selection
		/// has actually changed, passing the class's checked state so the fields are drawn enabled
		/// or greyed.
		/// </summary>
		private void lvFeatureClasses_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				int tempIndex;

				if (lvFeatureClasses.SelectedItems.Count == 0)
				{
					tempIndex = -1;
				}
				else
				{
					tempIndex = lvFeatureClasses.SelectedIndices[0];
				}

				// if selected feature class changed, repopulate the field list
				if (tempIndex != m_fcSelectedIndex)
				{
					m_fcSelectedIndex = tempIndex;

					bool tempChk = false;

					if (m_fcSelectedIndex >= 0)
					{
						tempChk = lvFeatureClasses.Items[m_fcSelectedIndex].Checked;
					}
					PopulateFieldBox(tempChk);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}
		}

		/// <summary>
		/// e.NewValue is the state about to be applied. Checking moves the class's TableData from
		/// the excluded to the included list, and unchecking does the reverse, so each class's
		/// field choices travel with it. If no record exists in the source list, an empty TableData
		/// named after the class is added instead.
		/// </summary>
		private void lvFeatureClasses_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			try
			{
				ITableData td;
				string fcName = 
					lvFeatureClasses.Items[e.Index].Text;

				//Find the table in both locations
				if (e.NewValue == CheckState.Checked)
				{
					int excludedTableIndex = m_syncCriteria.IndexOfExcludedTableData(
						fcName);

					if (excludedTableIndex >= 0)
					{
						td = m_syncCriteria.GetExcludedTableData(excludedTableIndex);
						m_syncCriteria.RemoveExcludedTableData(fcName);
					}
					else
					{
						td = new TableData();
						td.TableName = fcName;
					}
					m_syncCriteria.AddIncludedTableData(td);

					// Only the visible field list needs updating, and only when the toggled class
					// is the selected one; other classes are redrawn when they are next selected.
					if (e.Index == m_fcSelectedIndex)
					{
						foreach(ListViewItem field in lvFields.Items)
						{
							field.BackColor = SystemColors.Window;
						}
						lvFields.Enabled = true;
					}

				}
				if (e.NewValue == CheckState.Unchecked)
				{
					if (e.Index == m_fcSelectedIndex)
					{
						lvFields.Enabled = false;
						foreach(ListViewItem field in lvFields.Items)
						{
							field.BackColor = SystemColors.Control;
						}
					}

					int includedTableIndex = m_syncCriteria.IndexOfIncludedTableData(
						fcName);

					//unchecking an empty feature class
					//should still add it to the Excluded vector in m_syncCriteria
					if (includedTableIndex >= 0)
					{
						td = m_syncCriteria.GetIncludedTableData(includedTableIndex);

						// remove the td from the included table
						m_syncCriteria.RemoveIncludedTableData(fcName);
					}
					else
					{
						td = new TableData();
						td.TableName = fcName;
					}
					m_syncCriteria.AddExcludedTableData(td);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}
		}

		/// <summary>
		/// Moves a field name between the included and excluded field lists of the selected class's
		/// TableData. If the class is in both table lists, the excluded record wins because it is
		/// looked up second. The record is then written back through Replace.
		/// </summary>
		private void lvFields_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			try
			{
				ITableData td = null;
				// Fields are only shown for the selected class, so the first selected item is
				// taken as their owner.
				string fcName = lvFeatureClasses.SelectedItems[0].Text;
				string fieldName = lvFields.Items[e.Index].Text;

				int includedItemIndex = m_syncCriteria.IndexOfIncludedTableData(
					fcName);
				int excludedItemIndex = m_syncCriteria.IndexOfExcludedTableData(
					fcName);

				if (includedItemIndex >= 0)
				{
					td = m_syncCriteria.GetIncludedTableData(includedItemIndex);
				}

				if (excludedItemIndex >= 0)
				{
					td = m_syncCriteria.GetExcludedTableData(excludedItemIndex);
				}

				if (null != td)
				{
					if (e.NewValue == CheckState.Checked)
					{
						td.RemoveExcludedFieldName(fieldName);
						td.AddIncludedFieldName(fieldName);
					}


					if (e.NewValue == CheckState.Unchecked)
					{
						td.RemoveIncludedFieldName(fieldName);
						td.AddExcludedFieldName(fieldName);
					}
				}
				if (includedItemIndex >= 0)
				{
					m_syncCriteria.ReplaceIncludedTableData(td);
				}

				if (excludedItemIndex >= 0)
				{
					m_syncCriteria.ReplaceExcludedTableData(td);
				}
			}

			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}
		}
		
		// Other private methods

		//Need to send in the chk, we can't write it back in one fell swoop
		private void PopulateFieldBox(bool chk)
		{
			try
			{
				if (m_fcSelectedIndex < 0)
				{
					lvFields.Items.Clear();
					lvFields.Enabled = false;
					return;
				}

				string fcName = lvFeatureClasses.Items[m_fcSelectedIndex].Text;

				IFeatureClass fCls = GeodatabaseUtilities.Workspace_OpenFeatureClass(m_ws, 
					fcName);

				bool include;
				int includedIndex = m_syncCriteria.IndexOfIncludedTableData(fcName); 
				int excludedIndex = m_syncCriteria.IndexOfExcludedTableData(fcName);
				ITableData tDat;

				if (includedIndex >= 0)
				{
					tDat = m_syncCriteria.GetIncludedTableData(includedIndex);
				}
				else if (excludedIndex >= 0)
				{
					tDat = m_syncCriteria.GetExcludedTableData(excludedIndex);
				}
				else
				{
					tDat = null;
				}

				lvFields.Items.Clear();
				//make the edit boxes disabled, since the subfields aren't there
				if (!chk)
				{
					lvFields.Enabled = false;
				}

				//add all fields except those listed in the exclude list
				for (int i = 0; i < fCls.Fields.FieldCount; i++)
				{
					if (fCls.Fields.get_Field(i).Editable
						&& !ContainsCaseInsensitive(m_hiddenFields,
						fCls.Fields.get_Field(i).Name))
					{
						if ((null != tDat) && (tDat.IndexOfIncludedFieldName(fCls.Fields.get_Field(i).Name) >= 0))
						{
							include = true;

						}
						else
						{
							include = false;
						}

						ListViewItem itm = new ListViewItem();
						itm.Text = fCls.Fields.get_Field(i).Name;
						lvFields.Items.Add(itm);

						if (!chk)
						{
							itm.BackColor = SystemColors.Control;
						}

						// Setting Checked here raises lvFields_ItemCheck when the state changes,
						// which records the same choice in the class's TableData.
						lvFields.Items[lvFields.Items.IndexOf(itm)].Checked = include;
					}
				}
				if (chk)
				{
					lvFields.Enabled = true;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}
		}

		// to ignore case during comparisons especially strings entered by users
		private bool ContainsCaseInsensitive(StringCollection col, string str)
		{
			bool contains = false;
			try
			{
				string strUpper = str.ToUpper();
				foreach (string s in col)
				{
					if (strUpper == s.ToUpper())
					{
						contains = true;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}
			return contains;
		}

		private void lvFields_SelectedIndexChanged(object sender, EventArgs e)
		{
			// don't allow anything to be selected
			lvFields.SelectedItems.Clear();
		}
		
		/// <summary>
		/// Returns true only when the class has both a MAPID and a CLIENT_KEY field and at least
		/// one row whose MAPID is 'MASTER'. A missing field makes FieldIndex throw, which is turned
		/// into false here, and a failed count is reported and also yields false.
		/// </summary>
		private bool EligibleFeatureClass(IFeatureClass featureClass)
		{
			bool eligible = false;

			try
			{
				if (null != featureClass)
				{
					IQueryFilter filter;
                    
					try
					{
						int mapIdIdx = FieldIndex(featureClass.Fields, "MAPID");
						int ckIdx = FieldIndex(featureClass.Fields, "CLIENT_KEY");
					}
					catch
					{
						return false;
					}

					filter = new QueryFilter();
					filter.WhereClause = "MAPID = 'MASTER'";
					if (0 < featureClass.FeatureCount(filter))
					{
						eligible = true;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}

			return eligible;
		}
        
		/// <summary>
		/// Clears the field list and selection, sets m_fcSelectedIndex to -1 and unchecks every
		/// class; the unchecks run lvFeatureClasses_ItemCheck for classes that were checked.
		/// </summary>
		private void ResetListViews()
		{
			try
			{
				lvFields.Items.Clear();
				lvFeatureClasses.SelectedItems.Clear();
				m_fcSelectedIndex = -1;
				foreach (ListViewItem lvi in lvFeatureClasses.Items)
				{
					lvi.Checked = false;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}
		}
        
        /// <summary>
        /// Returns the field's index or throws. The finally block throws whenever the index stays
        /// below zero: when fields is null, when the name is empty, or when FindField returns -1.
        /// For example, a class without MAPID gives "Missing [MAPID] field from table!".
        /// </summary>
        private int FieldIndex(IFields fields, string fieldName)
        {
            int fieldIndex = -1;
            try
            {
                if (null != fields && "" != fieldName)
                {
                    fieldIndex = fields.FindField(fieldName);
                }
            }
            finally
            {
                if (fieldIndex < 0)
                {
                    throw new Exception("Missing [" + fieldName + "] field from table!");
                }
            }
            return fieldIndex;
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
		/// Both list views use check boxes, single selection and no header. The left panel holds
		/// the class list with Retrieve and Save, and the right panel holds the field list with OK
		/// and Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FeatureSyncProcessDialog));
			this.lvFields = new ListView();
			this.headField = new ColumnHeader();
			this.lvFeatureClasses = new ListView();
			this.headFeatureClass = new ColumnHeader();
			this.label1 = new Label();
			this.label2 = new Label();
			this.cmdSave = new Button();
			this.cmdRetrieve = new Button();
			this.cmdOK = new Button();
			this.cmdCancel = new Button();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.tableLayoutPanel3 = new TableLayoutPanel();
			this.tableLayoutPanel2 = new TableLayoutPanel();
			this.tableLayoutPanel4 = new TableLayoutPanel();
			this.tableLayoutPanel5 = new TableLayoutPanel();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.tableLayoutPanel5.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvFields
			// 
			this.lvFields.CheckBoxes = true;
			this.lvFields.Columns.AddRange(new ColumnHeader[] { this.headField });
			resources.ApplyResources(this.lvFields, "lvFields");
			this.lvFields.HeaderStyle = ColumnHeaderStyle.None;
			this.lvFields.MultiSelect = false;
			this.lvFields.Name = "lvFields";
			this.lvFields.UseCompatibleStateImageBehavior = false;
			this.lvFields.View = View.Details;
			this.lvFields.ItemCheck += new ItemCheckEventHandler(this.lvFields_ItemCheck);
			this.lvFields.SelectedIndexChanged += new EventHandler(this.lvFields_SelectedIndexChanged);
			// 
			// headField
			// 
			resources.ApplyResources(this.headField, "headField");
			// 
			// lvFeatureClasses
			// 
			this.lvFeatureClasses.CheckBoxes = true;
			this.lvFeatureClasses.Columns.AddRange(new ColumnHeader[] { this.headFeatureClass });
			resources.ApplyResources(this.lvFeatureClasses, "lvFeatureClasses");
			this.lvFeatureClasses.HeaderStyle = ColumnHeaderStyle.None;
			this.lvFeatureClasses.MultiSelect = false;
			this.lvFeatureClasses.Name = "lvFeatureClasses";
			this.lvFeatureClasses.UseCompatibleStateImageBehavior = false;
			this.lvFeatureClasses.View = View.Details;
			this.lvFeatureClasses.ItemCheck += new ItemCheckEventHandler(this.lvFeatureClasses_ItemCheck);
			this.lvFeatureClasses.SelectedIndexChanged += new EventHandler(this.lvFeatureClasses_SelectedIndexChanged);
			// 
			// headFeatureClass
			// 
			resources.ApplyResources(this.headFeatureClass, "headFeatureClass");
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cmdSave
			// 
			resources.ApplyResources(this.cmdSave, "cmdSave");
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Click += new EventHandler(this.cmdSave_Click);
			// 
			// cmdRetrieve
			// 
			resources.ApplyResources(this.cmdRetrieve, "cmdRetrieve");
			this.cmdRetrieve.Name = "cmdRetrieve";
			this.cmdRetrieve.Click += new EventHandler(this.cmdRetrieve_Click);
			// 
			// cmdOK
			// 
			resources.ApplyResources(this.cmdOK, "cmdOK");
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			resources.ApplyResources(this.cmdCancel, "cmdCancel");
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.lvFeatureClasses, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel3.Controls.Add(this.cmdRetrieve, 1, 0);
			this.tableLayoutPanel3.Controls.Add(this.cmdSave, 2, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel4, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.label2, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.lvFields, 0, 1);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
			this.tableLayoutPanel4.Controls.Add(this.cmdOK, 1, 0);
			this.tableLayoutPanel4.Controls.Add(this.cmdCancel, 2, 0);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			// 
			// tableLayoutPanel5
			// 
			resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
			this.tableLayoutPanel5.Controls.Add(this.tableLayoutPanel1, 0, 0);
			this.tableLayoutPanel5.Controls.Add(this.tableLayoutPanel2, 1, 0);
			this.tableLayoutPanel5.Name = "tableLayoutPanel5";
			// 
			// FeatureSyncProcessDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel5);
			this.Name = "FeatureSyncProcessDialog";
			this.Load += new EventHandler(this.FeatureSyncAeroProcessDialog_Load);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel5.ResumeLayout(false);
			this.tableLayoutPanel5.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
