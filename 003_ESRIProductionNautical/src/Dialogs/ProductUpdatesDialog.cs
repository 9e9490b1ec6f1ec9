using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Dialogs
{
    #region Documentation

    /// <summary>Dialog used to inform user of product updates available.</summary> 

    #endregion

    [Guid("BF58EC3C-A1CE-4c08-994F-DEB993C37AF5")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public partial class ProductUpdatesDialog : BaseDialog, IProductUpdatesDialog
    {
        // Member variables
        pltsProductUpdateType m_eUpdateType = pltsProductUpdateType.pltsProductUpdateTypeNone;
        int m_iCount = 0;

        #region Public Methods

        #region Constructors

        #region Documentation

        /// <summary>Constructor for the ProductUpdatesDialog class.</summary> 
        #endregion

        public ProductUpdatesDialog()
        {
            // Default the cancel flag to true; the apply buttons set the flag to false
            // when the user chooses which updates to apply.
            m_blnWasCanceled = true;
            InitializeComponent();
        }

        #endregion

        #region Documentation

        /// <summary>Handles the Click event of the Cancel button.</summary> 
        /// <param name="sender">A System.Object representing the object invoking the method.</param> 
        /// <param name="e">The event argument of type System.EventArgs.</param> 

        #endregion

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // This path leaves m_blnWasCanceled alone, so it stays true as the constructor set it.
            m_eUpdateType = pltsProductUpdateType.pltsProductUpdateTypeNone;
            // The dialog is hidden rather than closed. The caller reads the chosen type after
            // DoModal returns.
            Hide();
        }

        #region Documentation

        /// <summary>Handles the Click event of the Apply All button.</summary> 
        /// <param name="sender">A System.Object representing the object invoking the method.</param> 
        /// <param name="e">The event argument of type System.EventArgs.</param> 

        #endregion

        private void m_btnApplyAll_Click(object sender, EventArgs e)
        {
            m_blnWasCanceled = false;
            m_eUpdateType = pltsProductUpdateType.pltsProductUpdateTypeAll;
            Hide();
        }

        #region Documentation

        /// <summary>Handles the Click event of the Apply Oldest button.</summary> 
        /// <param name="sender">A System.Object representing the object invoking the method.</param> 
        /// <param name="e">The event argument of type System.EventArgs.</param> 

        #endregion

        private void m_btnApplyOldest_Click(object sender, EventArgs e)
        {
            m_blnWasCanceled = false;
            m_eUpdateType = pltsProductUpdateType.pltsProductUpdateTypeOldest;
            Hide();
        }

        #endregion

        #region Methods

        #region Documentation

        /// <summary>Shows the dialog modally and returns which updates the user chose to apply.</summary> 
        #endregion

        public pltsProductUpdateType DoModal2(int hWndParent)
        {
            try
            {
                // The grid must be filled through Initialize before this call. Otherwise both
                // apply buttons stay enabled over an empty list.
                base.DoModal(hWndParent);
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(Resources.ESRINauticalProductUpdate, exc);
            }

            // If DoModal throws, the exception is handled here and the current type is still
            // returned. That is None unless a button had already set it.
            return m_eUpdateType;
        }

        #region Documentation

        /// <summary>Method to initilize the Product Updates Dialog</summary> 
        #endregion

        public void Initialize(IPNReplicationHistoryCollection pPNReplicationHistoryCollection)
        {
            InitializeUpdatesGrid(pPNReplicationHistoryCollection);
            // With 0 or 1 packages, Apply All is disabled because it would do nothing beyond Apply
            // Oldest. Apply Oldest is disabled only when there are 0 packages.
            if (m_ugUpdates.Rows.Count <= 1)
            {
                m_btnApplyAll.Enabled = false;
            }
            if (m_ugUpdates.Rows.Count <= 0)
            {
                m_btnApplyOldest.Enabled = false;
            }
        }

        #region Documentation

        /// <summary>Creates a datatable to house the product updates and 
        /// identify what goes in each column.</summary> 
        #endregion

        private DataTable CreateDataTable()
        {
            DataTable table = new DataTable();
            // These resource names are also used as keys when the rows are filled, so the two
            // places must stay the same.
            table.Columns.Add(Resources.ProdUpdateTableFileName, typeof(string));
            table.Columns.Add(Resources.ProdUpdateTableCreationDate, typeof(string));

            return table;
        }

        #region Documentation

        /// <summary>Method to initilize the grid that displays the updated files.</summary> 
        #endregion

        private void InitializeUpdatesGrid(IPNReplicationHistoryCollection pPNReplicationHistoryCollection)
        {
            try
            {
                DataTable table = CreateDataTable();

                int iCount = pPNReplicationHistoryCollection.Count;
                bool isFirst = true;
                for (int i = 0; i < iCount; i++)
                {
                    IPNReplicationHistory replicationHistory = pPNReplicationHistoryCollection.Item(i);
                    // Only the first history item sets the replica name. With an empty collection
                    // the text box keeps its earlier value.
                    if (isFirst == true)
                    {
                        m_txtReplica.Text = replicationHistory.ReplicaName;
                        isFirst = false;
                    }
                    DataRow row = table.NewRow();
                    row[Resources.ProdUpdateTableFileName] = replicationHistory.CKBFile.Name;
                    row[Resources.ProdUpdateTableCreationDate] = replicationHistory.CreationDate;
                    table.Rows.Add(row);
                    m_iCount++;
                }

                // The grid is bound once, after all rows are in the table.
                m_ugUpdates.DataSource = table;
            }
            catch (Exception)
            {
                // Rethrowing keeps the original stack trace, so any failure reaches the caller of
                // Initialize.
                throw;
            }
        }

        #endregion
    }
}
