/*
 * Gathers two inputs for loading areas of interest: S-57 cell paths the user adds through file
 * dialogs, and the product classes the user checks. The classes are read from the product library
 * of the Production Framework extension. Setting App fills the class list. The class objects are
 * kept at the same indexes as the checked list's entries, so SelectedPCatClassNodes can map
 * checked indexes back to objects. Callers read InputCellPaths and SelectedPCatClassNodes after
 * OK.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Framework;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// Asks which S-57 cells (.000 files) to read and for which product classes of the product
    /// library the AOIs of those cells are loaded (into PL_&lt;class&gt;_AOI).
    /// </summary>
    [ComVisible(false)]
    public class PLAOILoaderDialog : Form
    {
        private IApplication m_ipApp;
        /// <summary>
        /// Parallel to m_lstPCatClasses.Items: entry i of the checked list names m_lstClasses[i].
        /// LoadPCatClasses clears and fills both lists together to keep that pairing.
        /// </summary>
        private readonly List<IPCatClass> m_lstClasses = new List<IPCatClass>();

        private ListBox m_lstCells;
        private Button m_btnAdd;
        private Button m_btnRemove;
        private CheckedListBox m_lstPCatClasses;
        private Button m_btnOK;
        private Button m_btnCancel;

        public PLAOILoaderDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The application; setting it lists the product classes of its product library.
        /// </summary>
        public IApplication App
        {
            get { return m_ipApp; }
            set
            {
                m_ipApp = value;
                // Every set reloads the list and drops any earlier checks; a null application
                // leaves the list empty.
                LoadPCatClasses();
            }
        }

        /// <summary>
        /// The paths of the cells chosen.
        /// </summary>
        public IList<string> InputCellPaths
        {
            get
            {
                // Built fresh on each read, in list order, from the item texts.
                List<string> lstPaths = new List<string>();
                foreach (object oItem in m_lstCells.Items)
                {
                    lstPaths.Add(oItem.ToString());
                }
                return lstPaths;
            }
        }

        /// <summary>
        /// The product classes checked.
        /// </summary>
        public IList<IPCatClass> SelectedPCatClassNodes
        {
            get
            {
                List<IPCatClass> lstSelected = new List<IPCatClass>();
                foreach (int iIndex in m_lstPCatClasses.CheckedIndices)
                {
                    // Relies on the index pairing that LoadPCatClasses keeps.
                    lstSelected.Add(m_lstClasses[iIndex]);
                }
                return lstSelected;
            }
        }

        private void AddCells(IEnumerable<string> cellPaths)
        {
            foreach (string sPath in cellPaths)
            {
                // Duplicates are skipped by string equality, so a file picked twice is listed
                // once, but paths that differ only in case are both kept.
                if (!m_lstCells.Items.Contains(sPath))
                {
                    m_lstCells.Items.Add(sPath);
                }
            }
        }

        private void LoadPCatClasses()
        {
            m_lstClasses.Clear();
            m_lstPCatClasses.Items.Clear();
            // Any link in this chain may be missing. A null anywhere leaves both lists empty
            // instead of throwing.
            IFrameworkExtension ipFrameworkExt = m_ipApp == null ? null : m_ipApp.FindExtensionByName("Production Framework") as IFrameworkExtension;
            IProductLibrary ipProductLibrary = ipFrameworkExt == null ? null : ipFrameworkExt.ProductLibrary;
            IPCatEnvironment ipPCatEnvironment = ipProductLibrary == null ? null : ipProductLibrary.FindComponentByName("PCatEnvironment") as IPCatEnvironment;
            if (ipPCatEnvironment == null)
            {
                return;
            }
            IPCatSolutionCollection ipSolutions = ipPCatEnvironment.Solutions;
            // A solution with no related classes adds nothing, and a class related to two
            // solutions gets two entries.
            for (int s = 0; s < ipSolutions.Count; s++)
            {
                IPCatClassCollection ipClasses = ipSolutions.Item(s).RelatedClasses;
                for (int c = 0; c < ipClasses.Count; c++)
                {
                    m_lstClasses.Add(ipClasses.Item(c));
                    // Shown as solution name, then " : ", then class name; for example, solution A
                    // with class B appears as "A : B".
                    m_lstPCatClasses.Items.Add(ipSolutions.Item(s).Name + " : " + ipClasses.Item(c).Name);
                }
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog oDialog = new OpenFileDialog())
            {
                oDialog.Title = Properties.Resources.PLAOILoader;
                oDialog.Filter = "S-57 cells (*.000)|*.000";
                oDialog.Multiselect = true;
                // Cancelling the file dialog adds nothing; a multi-file pick adds every new path
                // in the order the dialog returns them.
                if (oDialog.ShowDialog(this) == DialogResult.OK)
                {
                    AddCells(oDialog.FileNames);
                }
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The selected items are copied first because removing items while enumerating
            // SelectedItems would change the collection being enumerated.
            List<object> lstSelected = new List<object>();
            foreach (object oItem in m_lstCells.SelectedItems)
            {
                lstSelected.Add(oItem);
            }
            foreach (object oItem in lstSelected)
            {
                m_lstCells.Items.Remove(oItem);
            }
        }

        private void InitializeComponent()
        {
            Label lblCells = new Label();
            Label lblClasses = new Label();
            m_lstCells = new ListBox();
            m_btnAdd = new Button();
            m_btnRemove = new Button();
            m_lstPCatClasses = new CheckedListBox();
            m_btnOK = new Button();
            m_btnCancel = new Button();
            SuspendLayout();

            lblCells.SetBounds(12, 9, 360, 16);
            lblCells.Text = "S-57 cells:";
            m_lstCells.SetBounds(12, 28, 360, 120);
            m_lstCells.SelectionMode = SelectionMode.MultiExtended;
            m_btnAdd.SetBounds(380, 28, 80, 24);
            m_btnAdd.Text = "Add...";
            m_btnAdd.Click += new EventHandler(btnAdd_Click);
            m_btnRemove.SetBounds(380, 58, 80, 24);
            m_btnRemove.Text = "Remove";
            m_btnRemove.Click += new EventHandler(btnRemove_Click);

            lblClasses.SetBounds(12, 156, 360, 16);
            lblClasses.Text = "Product classes:";
            m_lstPCatClasses.SetBounds(12, 175, 360, 120);
            m_lstPCatClasses.CheckOnClick = true;

            m_btnOK.SetBounds(300, 305, 80, 24);
            m_btnOK.Text = "OK";
            m_btnOK.DialogResult = DialogResult.OK;
            m_btnCancel.SetBounds(386, 305, 80, 24);
            m_btnCancel.Text = "Cancel";
            m_btnCancel.DialogResult = DialogResult.Cancel;

            AcceptButton = m_btnOK;
            CancelButton = m_btnCancel;
            ClientSize = new System.Drawing.Size(475, 340);
            Controls.AddRange(new Control[] { lblCells, m_lstCells, m_btnAdd, m_btnRemove, lblClasses, m_lstPCatClasses, m_btnOK, m_btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Properties.Resources.PLAOILoader;
            ResumeLayout(false);
        }
    }
}
