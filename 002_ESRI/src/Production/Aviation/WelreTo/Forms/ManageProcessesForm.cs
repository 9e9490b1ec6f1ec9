/*
 * Lets a user edit the processes stored in the ProcessInfo and ProcessStatus tables: which
 * registered process component backs each row, each row's name and description, and the products
 * it applies to. Initialize must run before the form loads, because Load reads the rows, status
 * rows and product map it supplies. Load matches each row to the components found in the process
 * component category and lists the unmatched components as available. The list buttons change only
 * in-memory rows and the pending added and deleted dictionaries; Apply writes them to both tables
 * in one edit session, deleting first, then inserting, then updating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;

using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;

namespace ESRI.Production.Aviation.WelreTo.Forms
{
	public class ManageProcessesForm : BaseDialog
	{
		#region Members...

		/// <summary>
		/// Rows already in the ProcessInfo table, keyed by ID; the ID is the table's OBJECTID, as
		/// the delete and update steps in Apply show.
		/// </summary>
		Dictionary<int, ProcessInfoRow> m_ipProcessInfoDictionary;
		/// <summary>
		/// Status rows the caller loaded; Load groups them by ProcessID to find each row's original
		/// products.
		/// </summary>
		List<ProcessStatusRow> m_ipProcessStatusList;
		List<WorkFlowProcessesRow> m_ipWorkFlowProcessesList;

		/// <summary>
		/// Opened by Initialize and written only inside the edit session in
		/// cmdCustomProcessApply_Click.
		/// </summary>
		ITable m_ipProcessInfoTable;
		ITable m_ipProcessStatusTable;

		/// <summary>
		/// Index in lstProcessToUpdate of the row whose text boxes and product checks are on
		/// screen, so UpdateProducts can save them before the selection moves; -1 means there is
		/// nothing to save.
		/// </summary>
		int m_iPreviousSelectedIndex = -1;

		/// <summary>
		/// Rows from the table that the user removed, deleted by ID on Apply; cmdAddFromCat_Click
		/// takes a row back out if it is re-added before Apply.
		/// </summary>
		Dictionary<int, ProcessInfoRow> m_ipDeletedProcessesList = new Dictionary<int, ProcessInfoRow>();
		/// <summary>
		/// Rows moved from the available list this session, keyed by their temporary ID; Apply
		/// inserts them as new rows and skips them in the update pass.
		/// </summary>
		Dictionary<int, ProcessInfoRow> m_ipAddedProcessesList = new Dictionary<int, ProcessInfoRow>();
		
		/// <summary>
		/// Maps each product name, as listed in lstProduct, to the map IDs that get one status row
		/// each when that product is assigned to a process.
		/// </summary>
		Dictionary<string, List<string>> m_ipClassMapIDDictionary;


		ProcessInfoRow m_oPreviousProcessInfoRow;

		//We want to keep track of the valid process that exist in the Process Info table
		//Once we have that count, we want to compare the count with the number of processes in the dictionary so we can
		//Disable the Add button if no new aeronautical components have been registered
		//Otherwise, we would have to check through the dictionary each time the user goes through all the process linked to the ProcessInfo table.
		int m_iValidProcesses = 0;

		/// <summary>
		/// Components from the category, keyed "{CLSID}" in upper case; after Load it holds only
		/// components that no row references.
		/// </summary>
		Dictionary<string, IAeroProcess> m_ipAllProcessesDictionary;

		#endregion

		#region Constructors...

		public ManageProcessesForm()
		{
			InitializeComponent();
		}

		#endregion

		/// <summary>
		/// Fills the product checklist, the current rows and the available components. A row counts
		/// as valid when its upper-cased Class_ID matches a catalog key, and each match is removed
		/// from the catalog. For example, with row IDs 3 and 7 and two unmatched components, the
		/// components become available rows with temporary IDs 8 and 9.
		/// </summary>
		private void ManageProcessesForm_Load(object sender, EventArgs e)
		{
			lstProduct.Items.Clear();
			lstProcessToUpdate.Items.Clear();

			m_ipAllProcessesDictionary = GetList<IAeroProcess>(IAeroProcessComponenetCategory.GetCatID());
			foreach (string strMapID in m_ipClassMapIDDictionary.Keys)
			{
				lstProduct.Items.Add(strMapID);
			}
			//Find the max value of all processes and assign it to int nMaxId
			int nMaxId = m_ipProcessInfoDictionary.Values.Max(n => n.ID) + 1;

			foreach (ProcessInfoRow oRow in m_ipProcessInfoDictionary.Values)
			{
				// Products and OriginalProducts start equal, so GetProductsModified reports no
				// change until the user edits the product checks.
				List<string> ipProducts = GetProducts(oRow);
				oRow.Products = ipProducts;
				oRow.OriginalProducts = ipProducts;

				oRow.IsValid = m_ipAllProcessesDictionary.ContainsKey(oRow.Class_ID.ToUpper());

				if (oRow.IsValid)
				{
					m_iValidProcesses++;
					m_ipAllProcessesDictionary.Remove(oRow.Class_ID.ToUpper());
				}


				lstProcessToUpdate.Items.Add(oRow);
			}

			foreach (string strCLSID in m_ipAllProcessesDictionary.Keys)
			{
				IAeroProcess ipAeroProcess = m_ipAllProcessesDictionary[strCLSID];

				Guid oCLSID = new Guid(strCLSID);
				string strProgID = RegistryHelper.GetProgIDFromCLSID(oCLSID);
				ProcessInfoRow loRow = new ProcessInfoRow(nMaxId, ipAeroProcess.Name, strProgID, ipAeroProcess.Description, strCLSID);
				loRow.IsValid = true;
				nMaxId++;
				lstAvailableProcesses.Items.Add(loRow);
			}

			// Disables Add when the number of catalog entries left equals the valid-row count;
			// lstAvailableProcesses_SelectedIndexChanged sets it again whenever the available
			// selection changes.
			if (m_ipAllProcessesDictionary.Count == m_iValidProcesses)
			{
				cmdAddFromCat.Enabled = false;
			}
		}

		private bool GetProductsModified(ProcessInfoRow oProcessInfoRow)
		{
			return GetProductsModified(oProcessInfoRow.Products, oProcessInfoRow.OriginalProducts);

		}

		/// <summary>
		/// Compares two product lists as sets of upper-cased names, so order and case do not count
		/// but duplicates do; for example, "B","a" and "A","b" both become "A,B" and give false.
		/// Both lists are sorted in place.
		/// </summary>
		private bool GetProductsModified(List<string> ipNewProducts, List<string> ipOriginalProducts)
		{
			PLTSAlphanumericComparer oAlphaComparer = new PLTSAlphanumericComparer();
			ipNewProducts.Sort(oAlphaComparer);
			ipOriginalProducts.Sort(oAlphaComparer);

			string strProducts = string.Join(",", ipNewProducts.ToArray()).ToUpper();
			string strOriginalProducts = string.Join(",", ipOriginalProducts.ToArray()).ToUpper();
			return !(strProducts.Equals(strOriginalProducts));
		}
		/// <summary>
		/// Must be called before the form is shown; the rows and lists passed in are used as they
		/// are and are changed by the form.
		/// </summary>
		public void Initialize(Dictionary<int, ProcessInfoRow> ipProcessInfoDictionary, List<ProcessStatusRow> iProcessStatusList, Dictionary<string, List<string>> ipClassMapIDDictionary)
		{
			m_ipProcessInfoDictionary = ipProcessInfoDictionary;
			m_ipProcessStatusList = iProcessStatusList;
			m_ipProcessInfoTable = GeodatabaseUtilities.Workspace_OpenTable(AeroReferenceUtilities.ProductionDatabase.Workspace, "ProcessInfo");
			m_ipProcessStatusTable = GeodatabaseUtilities.Workspace_OpenTable(AeroReferenceUtilities.ProductionDatabase.Workspace, "ProcessStatus");
			m_ipClassMapIDDictionary = ipClassMapIDDictionary;
		}

		/// <summary>
		/// Saves the previous row's edits before loading the new row, so the order of these first
		/// two steps matters. Link is enabled only for rows whose class is not registered; Delete
		/// is enabled for any selected row.
		/// </summary>
		private void lstProcessToUpdate_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateProducts();

			m_iPreviousSelectedIndex = lstProcessToUpdate.SelectedIndex;

			ProcessInfoRow oProcessInfoRow = lstProcessToUpdate.SelectedItem as ProcessInfoRow;

			cmdDelete.Enabled = false;
			cmdLinkProcess.Enabled = false;

			if (oProcessInfoRow != null)
			{
				txtDescription.Text = oProcessInfoRow.Description;
				txtName.Text = oProcessInfoRow.Name;
				List<string> ipMapIDList = oProcessInfoRow.Products;

				for (int i = 0; i < lstProduct.Items.Count; i++)
				{
					lstProduct.SetItemChecked(i, ipMapIDList.Contains(lstProduct.Items[i].ToString()));
				}

				cmdLinkProcess.Enabled = !oProcessInfoRow.IsValid;
				cmdDelete.Enabled = true;
			}
		}

		/// <summary>
		/// Writes the text boxes and checked products back into the row at
		/// m_iPreviousSelectedIndex. Callers must keep that index pointing at the same row, which
		/// is why cmdDelete_Click resets it after removing an item.
		/// </summary>
		private void UpdateProducts()
		{
			if (m_iPreviousSelectedIndex >= 0)
			{
				ProcessInfoRow oProcessInfoRow = lstProcessToUpdate.Items[m_iPreviousSelectedIndex] as ProcessInfoRow;
				oProcessInfoRow.SetName(txtName.Text);
				oProcessInfoRow.SetDescription(txtDescription.Text);
				oProcessInfoRow.Products = GetSelectedProducts();
			}
		}

		/// <summary>
		/// Returns the distinct products of the status rows whose ProcessID equals the row's ID, in
		/// ascending order; a row with no status rows gets an empty list.
		/// </summary>
		private List<string> GetProducts(ProcessInfoRow oRow)
		{
			var items =
	m_ipProcessStatusList
		.Where(dbo => dbo.ProcessID == oRow.ID)
		.Select(dbo => dbo.Product)
		.Distinct()
		.OrderBy(name => name);

			var itemList = items.ToList();

			return itemList;
		}

		/// <summary>
		/// Returns a list of the products selected from lstProduct
		/// </summary>
		/// <returns></returns>
		private List<string> GetSelectedProducts()
		{
			// Products come back in lstProduct order, and an empty list means nothing is checked.
			List<string> ipList = new List<string>();
			for (int i = 0; i < lstProduct.Items.Count; i++)
			{
				if (lstProduct.GetItemChecked(i))
				{
					ipList.Add(lstProduct.Items[i].ToString());
				}

			}
			return ipList;
		}

		/// <summary>
		/// Builds a dictionary of the category's components, keyed by CLSID in upper case inside
		/// braces. A component that fails to be created or cast is passed to ExceptionHandler and
		/// left out, as is a duplicate CLSID, whose Add throws inside the inner try. The result is
		/// never null, but it may be partial if enumeration fails.
		/// </summary>
		public static Dictionary<string, T> GetList<T>(Guid inCompCatGuid)
		{
			Dictionary<string, T> ipResultDictionary = null;

			try
			{
				// Get the requested components.
				ipResultDictionary = new Dictionary<string, T>();

				IComponentCategoryEnum ipIDs = ESRI.Production.Engine.CategoryManager.GetCLSIDsInCategory(inCompCatGuid);

				ipIDs.Reset();
				while (ipIDs.MoveNext())
				{
					Guid strCompId = ipIDs.Current;
					T ipComp;

					object anObject = new object();
					string guidkey = strCompId.ToString();

					try
					{
						anObject = RegistryHelper.CreateObjectFromCLSID(strCompId);
						if (anObject != null)
						{
							try
							{
								ipComp = (T)anObject;
								if (ipComp != null)
								{
									ipResultDictionary.Add("{" + strCompId.ToString().ToUpper() + "}", ipComp);
								}
							}
							catch (Exception exInner)
							{
								ExceptionHandler.HandleException("test", exInner);
							}
						}
					}
					catch (Exception exInner2)
					{
						ExceptionHandler.HandleException("test", exInner2);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException("test", ex);
			}

			return ipResultDictionary;
		}

		/// <summary>
		/// Moves the selected row to the available list. Resetting the index first stops
		/// UpdateProducts from writing the text boxes into whatever row moves into the removed
		/// row's slot, so unsaved edits to the removed row are dropped.
		/// </summary>
		private void cmdDelete_Click(object sender, EventArgs e)
		{
			if (lstProcessToUpdate.SelectedIndex >= 0)
			{
				ProcessInfoRow oRow = lstProcessToUpdate.SelectedItem as ProcessInfoRow;
				m_iPreviousSelectedIndex = -1;
				lstAvailableProcesses.Items.Add(oRow);

				// A row added this session was never stored, so it is only taken off the pending
				// insert list; a stored row is queued for deletion instead.
				if (m_ipAddedProcessesList.ContainsKey(oRow.ID)) //Remove added Processes from this list...
				{
					m_ipAddedProcessesList.Remove(oRow.ID);
				}
				else //If the items exists in the ProcessInfo table add it to the list for removal on Update
				{
					m_ipDeletedProcessesList.Add(oRow.ID, oRow);
				}

				lstProcessToUpdate.Items.Remove(lstProcessToUpdate.SelectedItem);
			}
		}

		private void lstAvailableProcesses_SelectedIndexChanged(object sender, EventArgs e)
		{
			cmdAddFromCat.Enabled = false;
			if (lstAvailableProcesses.SelectedIndex >= 0)
			{
				cmdAddFromCat.Enabled = true;
			}
		}

		/// <summary>
		/// Points the selected row at the selected available component by copying its class ID,
		/// name, description and class name. The row keeps its own ID, so Apply updates it in
		/// place, and the component is removed from the available list.
		/// </summary>
		private void cmdLinkProcess_Click(object sender, EventArgs e)
		{
			if (lstAvailableProcesses.SelectedIndex >= 0 && lstProcessToUpdate.SelectedIndex >= 0)
			{
				(lstProcessToUpdate.SelectedItem as ProcessInfoRow).SetClass_ID((lstAvailableProcesses.SelectedItem as ProcessInfoRow).Class_ID);
				(lstProcessToUpdate.SelectedItem as ProcessInfoRow).SetName((lstAvailableProcesses.SelectedItem as ProcessInfoRow).Name);
				(lstProcessToUpdate.SelectedItem as ProcessInfoRow).SetDescription((lstAvailableProcesses.SelectedItem as ProcessInfoRow).Description);
				(lstProcessToUpdate.SelectedItem as ProcessInfoRow).SetClassName((lstAvailableProcesses.SelectedItem as ProcessInfoRow).ClassName);
				lstAvailableProcesses.Items.Remove(lstAvailableProcesses.SelectedItem);
			}
		}

		private void cmdAddFromCat_Click(object sender, EventArgs e)
		{
			if (lstAvailableProcesses.SelectedIndex >= 0)
			{
				ProcessInfoRow oAvailableRow = lstAvailableProcesses.SelectedItem as ProcessInfoRow;
				// Appending does not shift indices, so the index stays on the selected row and its
				// pending edits are still saved to it.
				m_iPreviousSelectedIndex = lstProcessToUpdate.SelectedIndex;
				lstAvailableProcesses.Items.Remove(oAvailableRow);
				lstProcessToUpdate.Items.Add(oAvailableRow);

				// A row that came back from the deleted list already exists in the table, so
				// re-adding it only cancels its deletion.
				if (m_ipDeletedProcessesList.ContainsKey(oAvailableRow.ID))
				{
					m_ipDeletedProcessesList.Remove(oAvailableRow.ID);
				}
				else
				{
					m_ipAddedProcessesList.Add(oAvailableRow.ID, oAvailableRow);
				}
			}
		}

		/// <summary>
		/// Saves the on-screen edits first, then applies all pending changes in one edit session,
		/// which StopEditing(true) ends. An exception is passed to ExceptionHandler before Close
		/// runs, so the dialog stays open.
		/// </summary>
		private void cmdCustomProcessApply_Click(object sender, EventArgs e)
		{
			try
			{
				UpdateProducts();
				EditSessionHelper oEditSessionHelper = new EditSessionHelper(m_ipProcessInfoTable);
				oEditSessionHelper.StartEditing(false);
				String[] strNamesArray = new string[] { "Name", "ClassName", "Description", "PROC_CLSID" };
				String[] strProcessStatusNamesArray = new string[] { "MapID", "Product", "Status", "ProcID" };
				Dictionary<string, int> ipProcessInfoFieldIndicesDictionary = SummaryTableUtilities.GetFieldIndices(m_ipProcessInfoTable.Fields, strNamesArray, true);
				Dictionary<string, int> ipProcessStatusFieldIndicesDictionary = SummaryTableUtilities.GetFieldIndices(m_ipProcessStatusTable.Fields, strProcessStatusNamesArray, true);

				//Delete First
				if (m_ipDeletedProcessesList.Count > 0)
				{
					List<string> lstIdsToDelete = new List<string>();
					foreach (ProcessInfoRow oRow in m_ipDeletedProcessesList.Values)
					{
						// For IDs 3 and 7 this builds "OBJECTID IN (3,7)" for ProcessInfo and
						// "ProcID IN (3,7)" for ProcessStatus, so each removed process also loses
						// its status rows.
						lstIdsToDelete.Add(oRow.ID.ToString());
					}
					string strWhereInList = string.Join(",", lstIdsToDelete.ToArray());
					string strWhereClauseProcessInfo = string.Format("{0} IN ({1})", "OBJECTID", strWhereInList);
					string strWhereClauseProcessStatus = string.Format("{0} IN ({1})", "ProcID", strWhereInList);
					IQueryFilter ipQueryFilter = new QueryFilterClass();
					ipQueryFilter.WhereClause = strWhereClauseProcessInfo;
					m_ipProcessInfoTable.DeleteSearchedRows(ipQueryFilter);
					ipQueryFilter.WhereClause = strWhereClauseProcessStatus;
					m_ipProcessStatusTable.DeleteSearchedRows(ipQueryFilter);

				}

				//Add Second
				if (m_ipAddedProcessesList.Count > 0)
				{
					foreach (ProcessInfoRow oModifiedRow in m_ipAddedProcessesList.Values)
					{
						ESRI.ArcGIS.Geodatabase.IRow oRow = m_ipProcessInfoTable.CreateRow();
						oRow.set_Value(ipProcessInfoFieldIndicesDictionary["Name"], oModifiedRow.Name);
						oRow.set_Value(ipProcessInfoFieldIndicesDictionary["ClassName"], oModifiedRow.ClassName);
						oRow.set_Value(ipProcessInfoFieldIndicesDictionary["Description"], oModifiedRow.Description);
						oRow.set_Value(ipProcessInfoFieldIndicesDictionary["PROC_CLSID"], oModifiedRow.Class_ID);
						oRow.Store();

						// The status rows must use the OID assigned by the table, not the row's
						// temporary ID, so Store has to run before this.
						int iNewProcessID = oRow.OID;
						List<string> ipProducts = oModifiedRow.Products;
						for (int i = 0; i < ipProducts.Count; i++)
						{
							string strProduct = ipProducts[i];
							// A product with no entry in the map dictionary gets no status rows.
							if (m_ipClassMapIDDictionary.ContainsKey(strProduct))
							{
								List<string> ipMapIDList = m_ipClassMapIDDictionary[strProduct];
								AddProductsToStatusTable(ipProcessStatusFieldIndicesDictionary, iNewProcessID, strProduct, ipMapIDList);
							}
						}

						System.Runtime.InteropServices.Marshal.ReleaseComObject(oRow);
						oRow = null;
					}
				}

				if (m_ipProcessInfoDictionary.Count > 0)
				{

					Dictionary<int, ProcessInfoRow> ipModifiedProcessInfoDictionary = new Dictionary<int, ProcessInfoRow>();
					Dictionary<int, ProcessInfoRow> ipProductsModifiedDictionary = new Dictionary<int, ProcessInfoRow>();
					for (int i = 0; i < lstProcessToUpdate.Items.Count; i++)
					{
						ProcessInfoRow oRow = lstProcessToUpdate.Items[i] as ProcessInfoRow;
						// Added rows were written above, so only stored rows are checked for field
						// or product changes.
						if (!m_ipAddedProcessesList.ContainsKey(oRow.ID))
						{
							if (oRow.Modified)
							{
								ipModifiedProcessInfoDictionary.Add(oRow.ID, oRow);
							}

							if (GetProductsModified(oRow))
							{
								ipProductsModifiedDictionary.Add(oRow.ID, oRow);
							}
						}
					}
					IRow ipRow = null;

					if (ipModifiedProcessInfoDictionary.Count > 0)
					{
						// Walks every row of ProcessInfo with an update cursor and rewrites only
						// those whose OID was modified; each row is released before the next is
						// fetched.
						ESRI.ArcGIS.Geodatabase.ICursor ipCursor = m_ipProcessInfoTable.Update(null, false);
						ipRow = ipCursor.NextRow();
						while (ipRow != null)
						{
							int iOID = ipRow.OID;
							if (ipModifiedProcessInfoDictionary.ContainsKey(iOID))
							{
								ProcessInfoRow oModifiedRow = ipModifiedProcessInfoDictionary[iOID];
								ipRow.set_Value(ipProcessInfoFieldIndicesDictionary["Name"], oModifiedRow.Name);
								ipRow.set_Value(ipProcessInfoFieldIndicesDictionary["ClassName"], oModifiedRow.ClassName);
								ipRow.set_Value(ipProcessInfoFieldIndicesDictionary["Description"], oModifiedRow.Description);
								ipRow.set_Value(ipProcessInfoFieldIndicesDictionary["PROC_CLSID"], oModifiedRow.Class_ID);
								ipRow.Store();
							}
							System.Runtime.InteropServices.Marshal.ReleaseComObject(ipRow);
							ipRow = null;
							ipRow = ipCursor.NextRow();
						}
					}

					if (ipProductsModifiedDictionary.Count > 0)
					{
						string strDeleteWhere = "";
						foreach (int iOID in ipProductsModifiedDictionary.Keys)
						{
							ProcessInfoRow oModifiedRow = ipProductsModifiedDictionary[iOID];

							// The differences are computed with case-sensitive matching, while
							// GetProductsModified compares upper-cased names. Added products get
							// new status rows; removed ones are collected into a single delete.
							List<string> ipAddedProducts = GetListOfItemsMissing(oModifiedRow.Products, oModifiedRow.OriginalProducts);
							List<string> ipDeletedProducts = GetListOfItemsMissing(oModifiedRow.OriginalProducts, oModifiedRow.Products);
							for (int i = 0; i < ipAddedProducts.Count; i++)
							{
								string strProduct = ipAddedProducts[i];
								if (m_ipClassMapIDDictionary.ContainsKey(strProduct))
								{
									List<string> ipMapIDList = m_ipClassMapIDDictionary[strProduct];
									AddProductsToStatusTable(ipProcessStatusFieldIndicesDictionary, oModifiedRow.ID, strProduct, ipMapIDList);
								}
							}

							if (ipDeletedProducts.Count > 0)
							{
								// Quotes are doubled for SQL; for ID 5 losing "A'B" and "C" this
								// gives "(ProcID = 5 AND PRODUCT IN ('A''B','C'))", and clauses
								// for further rows are joined with OR.
								string strProducts = "'" + string.Join("','", ipDeletedProducts.Select(p => (p ?? string.Empty).Replace("'", "''")).ToArray()) + "'";
								string strWhereClause = string.Format("({0} = {1} AND {2} IN ({3}))", "ProcID", oModifiedRow.ID, "PRODUCT", strProducts);
								strDeleteWhere = (string.IsNullOrEmpty(strDeleteWhere)) ? strWhereClause : string.Format("{0} OR {1}", strDeleteWhere, strWhereClause);
							}


						}
						if (!string.IsNullOrEmpty(strDeleteWhere))
						{
							IQueryFilter ipQueryFilter = new QueryFilterClass();
							ipQueryFilter.WhereClause = strDeleteWhere;
							m_ipProcessStatusTable.DeleteSearchedRows(ipQueryFilter);
						}
					}
				}
				oEditSessionHelper.StopEditing(true);

				m_blnWasCanceled = false;
				m_blnWasOKed = true;
				Close();

			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}
		}

		/// <summary>
		/// Inserts one status row per map ID, giving each the product name, the process ID and the
		/// status "1"; an empty map ID list inserts nothing.
		/// </summary>
		private void AddProductsToStatusTable(System.Collections.Generic.Dictionary<string, int> oProcessStatusFieldIndicesDictionary, int iNewProcessID, string strProductClassName, List<string> ipMapIDList)
		{
			IRow oRow = null;
			for (int i = 0; i < ipMapIDList.Count; i++)
			{
				oRow = m_ipProcessStatusTable.CreateRow();
				oRow.set_Value(oProcessStatusFieldIndicesDictionary["MapID"], ipMapIDList[i]);
				oRow.set_Value(oProcessStatusFieldIndicesDictionary["Product"], strProductClassName);
				oRow.set_Value(oProcessStatusFieldIndicesDictionary["ProcID"], iNewProcessID);
				oRow.set_Value(oProcessStatusFieldIndicesDictionary["Status"], "1");
				oRow.Store();
				System.Runtime.InteropServices.Marshal.ReleaseComObject(oRow);
				oRow = null;
			}
		}



		/// <summary>
		/// Returns the items of the source list that the compare list does not contain, in source
		/// order and keeping duplicates; matching is case-sensitive.
		/// </summary>
		private List<string> GetListOfItemsMissing(List<string> ipSourceList, List<string> ipCompareList)
		{
			List<string> ipList = new List<string>();
			try
			{

				for (int i = 0; i < ipSourceList.Count; i++)
				{
					if (!ipCompareList.Contains(ipSourceList[i]))
						ipList.Add(ipSourceList[i]);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
			}
			return ipList;
		}

		/// <summary>
		/// The designer also gives this button DialogResult Cancel and makes it the form's
		/// CancelButton, so Escape runs it too.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			m_blnWasCanceled = true;
			this.Close();
		}


		/// <summary>
		/// Opens the feature class map dialog modally with this form as its owner, passing it the
		/// same row dictionary this form edits.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			using (ManageProcessFeatureClassMap oManager = new ManageProcessFeatureClassMap())
			{
				oManager.Initialize(m_ipProcessInfoDictionary);
				System.Windows.Forms.DialogResult result = oManager.ShowDialog(System.Windows.Forms.NativeWindow.FromHandle(this.Handle));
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

		#region Windows Form Designer generated code

		public System.Windows.Forms.Label Label2;
		public System.Windows.Forms.Label Label3;
		public System.Windows.Forms.Label Label5;
		public System.Windows.Forms.Label Label7;
		public System.Windows.Forms.Button cmdCustomProcessApply;
		public System.Windows.Forms.TextBox txtName;
		public System.Windows.Forms.TextBox txtDescription;
		public System.Windows.Forms.ListBox lstProcessToUpdate;
		public System.Windows.Forms.CheckedListBox lstProduct;
		public System.Windows.Forms.Button cmdAddFromCat;
		public System.Windows.Forms.Button cmdDelete;
		public System.Windows.Forms.Button cmdLinkProcess;
		public System.Windows.Forms.ListBox lstAvailableProcesses;
		private IContainer components;

		/// <summary>
		/// Two list boxes sit in tableLayoutPanel1 with Add, Link and Delete in the middle column;
		/// the name, description and product checklist sit in tableLayoutPanel2. Apply is the
		/// form's AcceptButton, so Enter runs it.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageProcessesForm));
			this.Label2 = new System.Windows.Forms.Label();
			this.Label3 = new System.Windows.Forms.Label();
			this.Label5 = new System.Windows.Forms.Label();
			this.Label7 = new System.Windows.Forms.Label();
			this.cmdCustomProcessApply = new System.Windows.Forms.Button();
			this.txtName = new System.Windows.Forms.TextBox();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.lstProcessToUpdate = new System.Windows.Forms.ListBox();
			this.lstProduct = new System.Windows.Forms.CheckedListBox();
			this.cmdAddFromCat = new System.Windows.Forms.Button();
			this.cmdDelete = new System.Windows.Forms.Button();
			this.cmdLinkProcess = new System.Windows.Forms.Button();
			this.lstAvailableProcesses = new System.Windows.Forms.ListBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.button1 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// Label2
			// 
			this.Label2.BackColor = System.Drawing.SystemColors.Control;
			this.Label2.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.Label2, "Label2");
			this.Label2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label2.Name = "Label2";
			// 
			// Label3
			// 
			this.Label3.BackColor = System.Drawing.SystemColors.Control;
			this.Label3.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.Label3, "Label3");
			this.Label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label3.Name = "Label3";
			// 
			// Label5
			// 
			resources.ApplyResources(this.Label5, "Label5");
			this.Label5.BackColor = System.Drawing.SystemColors.Control;
			this.Label5.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label5.Name = "Label5";
			// 
			// Label7
			// 
			this.Label7.BackColor = System.Drawing.SystemColors.Control;
			this.Label7.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.Label7, "Label7");
			this.Label7.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label7.Name = "Label7";
			// 
			// cmdCustomProcessApply
			// 
			this.cmdCustomProcessApply.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCustomProcessApply.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.cmdCustomProcessApply, "cmdCustomProcessApply");
			this.cmdCustomProcessApply.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCustomProcessApply.Name = "cmdCustomProcessApply";
			this.cmdCustomProcessApply.UseVisualStyleBackColor = false;
			this.cmdCustomProcessApply.Click += new System.EventHandler(this.cmdCustomProcessApply_Click);
			// 
			// txtName
			// 
			this.txtName.AcceptsReturn = true;
			this.txtName.BackColor = System.Drawing.SystemColors.Window;
			this.txtName.Cursor = System.Windows.Forms.Cursors.IBeam;
			resources.ApplyResources(this.txtName, "txtName");
			this.txtName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtName.Name = "txtName";
			// 
			// txtDescription
			// 
			this.txtDescription.AcceptsReturn = true;
			this.txtDescription.BackColor = System.Drawing.SystemColors.Window;
			this.txtDescription.Cursor = System.Windows.Forms.Cursors.IBeam;
			resources.ApplyResources(this.txtDescription, "txtDescription");
			this.txtDescription.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtDescription.Name = "txtDescription";
			// 
			// lstProcessToUpdate
			// 
			this.lstProcessToUpdate.BackColor = System.Drawing.SystemColors.Window;
			this.lstProcessToUpdate.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.lstProcessToUpdate, "lstProcessToUpdate");
			this.lstProcessToUpdate.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lstProcessToUpdate.Name = "lstProcessToUpdate";
			this.tableLayoutPanel1.SetRowSpan(this.lstProcessToUpdate, 5);
			this.lstProcessToUpdate.SelectedIndexChanged += new System.EventHandler(this.lstProcessToUpdate_SelectedIndexChanged);
			// 
			// lstProduct
			// 
			this.lstProduct.BackColor = System.Drawing.SystemColors.Window;
			this.lstProduct.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.lstProduct, "lstProduct");
			this.lstProduct.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lstProduct.Name = "lstProduct";
			this.tableLayoutPanel2.SetRowSpan(this.lstProduct, 3);
			// 
			// cmdAddFromCat
			// 
			this.cmdAddFromCat.BackColor = System.Drawing.SystemColors.Control;
			this.cmdAddFromCat.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.cmdAddFromCat, "cmdAddFromCat");
			this.cmdAddFromCat.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdAddFromCat.Name = "cmdAddFromCat";
			this.cmdAddFromCat.UseVisualStyleBackColor = false;
			this.cmdAddFromCat.Click += new System.EventHandler(this.cmdAddFromCat_Click);
			// 
			// cmdDelete
			// 
			resources.ApplyResources(this.cmdDelete, "cmdDelete");
			this.cmdDelete.BackColor = System.Drawing.SystemColors.Control;
			this.cmdDelete.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdDelete.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.UseVisualStyleBackColor = false;
			this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
			// 
			// cmdLinkProcess
			// 
			this.cmdLinkProcess.BackColor = System.Drawing.SystemColors.Control;
			this.cmdLinkProcess.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.cmdLinkProcess, "cmdLinkProcess");
			this.cmdLinkProcess.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdLinkProcess.Name = "cmdLinkProcess";
			this.cmdLinkProcess.UseVisualStyleBackColor = false;
			this.cmdLinkProcess.Click += new System.EventHandler(this.cmdLinkProcess_Click);
			// 
			// lstAvailableProcesses
			// 
			this.lstAvailableProcesses.BackColor = System.Drawing.SystemColors.Window;
			this.lstAvailableProcesses.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.lstAvailableProcesses, "lstAvailableProcesses");
			this.lstAvailableProcesses.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lstAvailableProcesses.Name = "lstAvailableProcesses";
			this.tableLayoutPanel1.SetRowSpan(this.lstAvailableProcesses, 5);
			this.lstAvailableProcesses.SelectedIndexChanged += new System.EventHandler(this.lstAvailableProcesses_SelectedIndexChanged);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.tableLayoutPanel2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.lstProduct, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.Label2, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.Label7, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.txtDescription, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.txtName, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.Label3, 0, 2);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.lstProcessToUpdate, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.lstAvailableProcesses, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.cmdAddFromCat, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.cmdLinkProcess, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.cmdDelete, 1, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.tableLayoutPanel1);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel3.Controls.Add(this.btnCancel, 3, 0);
			this.tableLayoutPanel3.Controls.Add(this.cmdCustomProcessApply, 2, 0);
			this.tableLayoutPanel3.Controls.Add(this.button1, 0, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
			this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel3, 0, 3);
			this.tableLayoutPanel4.Controls.Add(this.groupBox2, 0, 1);
			this.tableLayoutPanel4.Controls.Add(this.groupBox1, 0, 2);
			this.tableLayoutPanel4.Controls.Add(this.Label5, 0, 0);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// ManageProcessesForm
			// 
			this.AcceptButton = this.cmdCustomProcessApply;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.tableLayoutPanel4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ManageProcessesForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.ManageProcessesForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		/// <summary>
		/// Layout containers and the button that opens the map dialog; only InitializeComponent
		/// uses them.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		public System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
		private System.Windows.Forms.Button button1;
	}
}
