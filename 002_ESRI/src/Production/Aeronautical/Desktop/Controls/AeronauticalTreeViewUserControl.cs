/*
 * Builds a check-box tree from the product catalog of a product library, nesting classes, series,
 * products and instances, each node keyed by its catalog path and tagged with its catalog object.
 * Initialize must run first. Checks made by the user or by CheckInstance pass through one
 * AfterCheck handler, which either cascades them down the tree or, in single-check mode, clears
 * the other charts, and then raises AfterLayerCheckChanged once. InstanceListToProcess reads the
 * result by walking the whole tree for checked nodes that are tagged as instances.
 */
using System;
using System.Windows.Forms;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Engine;
using Infragistics.Win.UltraWinTree;

namespace ESRI.Production.Aeronautical.Desktop.Controls
{
    /// <summary>
    /// The chart tree of the aeronautical dialogs: the product catalog's classes, series, products
    /// and instances (charts) with check boxes; the checked instances are the charts to process.
    /// </summary>
    public class AeronauticalTreeViewUserControl : UserControl
    {
        private readonly TreeView m_treeView;
        /// <summary>
        /// Set while the handler itself changes check states; the AfterCheck events those changes
        /// raise then return at once.
        /// </summary>
        private bool m_bChecking;

        /// <summary>
        /// Raised after a node was checked or unchecked.
        /// </summary>
        public event EventHandler<NodeEventArgs> AfterLayerCheckChanged;

        public AeronauticalTreeViewUserControl()
        {
            m_treeView = new TreeView();
            m_treeView.CheckBoxes = true;
            m_treeView.Dock = DockStyle.Fill;
            m_treeView.AfterCheck += TreeView_AfterCheck;
            Controls.Add(m_treeView);
            AllowMultipleCheck = true;
        }

        /// <summary>
        /// Whether more than one chart may be checked at a time.
        /// </summary>
        public bool AllowMultipleCheck { get; set; }

        /// <summary>
        /// Fills the tree from the product catalog of the product library; false when the library has no
        /// product catalog.
        /// </summary>
        public bool Initialize(IProductLibrary ipProductLibrary)
        {
            // The tree is cleared first, so calling Initialize again rebuilds it instead of adding
            // to it; on a false return the tree stays empty.
            m_treeView.Nodes.Clear();
            IPCatEnvironment ipPCatEnvironment = (ipProductLibrary == null) ? null : ipProductLibrary.FindComponentByName(ProductionMappingConstants.PCatEnvironmentName) as IPCatEnvironment;
            if (ipPCatEnvironment == null)
                return false;
            // Solutions get no node of their own: the classes of every solution become top-level
            // nodes.
            for (int i = 0; i < ipPCatEnvironment.Solutions.Count; i++)
            {
                IPCatSolution ipSolution = ipPCatEnvironment.Solutions.Item(i);
                for (int j = 0; j < ipSolution.RelatedClasses.Count; j++)
                {
                    IPCatClass ipClass = ipSolution.RelatedClasses.Item(j);
                    UltraTreeNode classNode = AddNode(m_treeView.Nodes, ipClass.PCatID.Path, ipClass.Name, ipClass);
                    for (int k = 0; k < ipClass.RelatedSeries.Count; k++)
                    {
                        IPCatSeries ipSeries = ipClass.RelatedSeries.Item(k);
                        UltraTreeNode seriesNode = AddNode(classNode.Nodes, ipSeries.PCatID.Path, ipSeries.Name, ipSeries);
                        for (int l = 0; l < ipSeries.RelatedProducts.Count; l++)
                        {
                            IPCatProduct ipProduct = ipSeries.RelatedProducts.Item(l);
                            UltraTreeNode productNode = AddNode(seriesNode.Nodes, ipProduct.PCatID.Path, ipProduct.Name, ipProduct);
                            for (int m = 0; m < ipProduct.RelatedInstances.Count; m++)
                            {
                                IPCatInstance ipInstance = ipProduct.RelatedInstances.Item(m);
                                AddNode(productNode.Nodes, ipInstance.PCatID.Path, ipInstance.Name, ipInstance);
                            }
                        }
                    }
                }
            }
            m_treeView.ExpandAll();
            return true;
        }

        /// <summary>
        /// The checked charts.
        /// </summary>
        public IPCatInstanceList InstanceListToProcess()
        {
            IPCatInstanceList ipList = new ComPCatInstanceList();
            // The tree is walked depth-first, so the list follows tree order; a checked chart is
            // taken whether or not its parents are checked.
            Collect(m_treeView.Nodes, ipList);
            return ipList;
        }

        /// <summary>
        /// Checks the chart with the given path (as the user would).
        /// </summary>
        public bool CheckInstance(string sPath)
        {
            TreeNode[] nodes = m_treeView.Nodes.Find(sPath, true);
            foreach (TreeNode node in nodes)
            {
                // Only a node tagged with an instance is checked; if several such nodes are found
                // for the path, only the first one is checked.
                if (node.Tag is IPCatInstance)
                {
                    // Setting Checked raises AfterCheck, so the cascade or single-check rule and
                    // AfterLayerCheckChanged run just as they do for a click.
                    node.Checked = true;
                    return true;
                }
            }
            return false;
        }

        private static UltraTreeNode AddNode(TreeNodeCollection nodes, string sKey, string sText, object oTag)
        {
            UltraTreeNode node = new UltraTreeNode(sKey, sText);
            node.Tag = oTag;
            nodes.Add(node);
            return node;
        }

        private static void Collect(TreeNodeCollection nodes, IPCatInstanceList ipList)
        {
            foreach (TreeNode node in nodes)
            {
                IPCatInstance ipInstance = node.Tag as IPCatInstance;
                if (ipInstance != null && node.Checked)
                    ipList.Add(ipInstance);
                Collect(node.Nodes, ipList);
            }
        }

        private void TreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Without this guard, each child checked by SetChildren or chart cleared by
            // UncheckOthers would run the handler again and raise the event again.
            if (m_bChecking)
                return;
            m_bChecking = true;
            try
            {
                // A checked parent checks its charts; a single-check tree keeps only the newest chart.
                if (AllowMultipleCheck)
                    SetChildren(e.Node.Nodes, e.Node.Checked);
                else if (e.Node.Checked && e.Node.Tag is IPCatInstance)
                    UncheckOthers(m_treeView.Nodes, e.Node);
            }
            finally
            {
                m_bChecking = false;
            }
            // Raised once per change by the user or by CheckInstance, after the flag is cleared;
            // nested changes made by the handler return before reaching here.
            if (AfterLayerCheckChanged != null)
                AfterLayerCheckChanged(this, new NodeEventArgs(e.Node as UltraTreeNode));
        }

        private static void SetChildren(TreeNodeCollection nodes, bool bChecked)
        {
            foreach (TreeNode node in nodes)
            {
                // Unchecking a parent also unchecks every descendant, because the same state is
                // pushed to the whole subtree.
                node.Checked = bChecked;
                SetChildren(node.Nodes, bChecked);
            }
        }

        private static void UncheckOthers(TreeNodeCollection nodes, TreeNode keep)
        {
            foreach (TreeNode node in nodes)
            {
                // Only chart nodes are cleared; class, series and product nodes keep their check.
                if (node != keep && node.Tag is IPCatInstance)
                    node.Checked = false;
                UncheckOthers(node.Nodes, keep);
            }
        }
    }
}
