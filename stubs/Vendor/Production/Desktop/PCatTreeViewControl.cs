// Stand-in for the vendor framework's product catalog tree control: a tree of the product library's catalog
// (solutions, classes, series, products and instances), each node holding its catalog entry; it tells when the
// selected node changes.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ESRI.Production.Engine;
using Infragistics.Win.UltraWinTree;

namespace ESRI.Production.Desktop
{
    public class PCatTreeViewControl : UserControl, ISupportInitialize
    {
        /// <summary>A node of the catalog tree: its entry.</summary>
        public class PCatTreeNode : UltraTreeNode
        {
            public PCatTreeNode(IPCatEntry ipEntry, string sName)
                : base(ipEntry == null || ipEntry.PCatID == null ? sName : ipEntry.PCatID.Path, sName)
            {
                Entry = ipEntry;
            }

            public IPCatEntry Entry { get; private set; }
        }

        private readonly UltraTree m_oTree = new UltraTree { Dock = DockStyle.Fill, HideSelection = false };

        public PCatTreeViewControl()
        {
            Controls.Add(m_oTree);
            m_oTree.AfterSelect += (sender, e) =>
            {
                AfterNodeSelectEventHandler handler = AfterSelect;
                if (handler != null)
                    handler(this, new SelectEventArgs(m_oTree.SelectedNodes));
            };
        }

        public bool Ascending { get; set; }
        public bool AutoCheck { get; set; }
        public bool AutoExpand { get; set; }

        /// <summary>The selected catalog node, or null.</summary>
        public PCatTreeNode SelectedNode
        {
            get { return m_oTree.ActiveNode as PCatTreeNode; }
        }

        public new event AfterNodeSelectEventHandler AfterSelect;

        /// <summary>Fills the tree with the catalog of the product library.</summary>
        public void Initialize(IProductLibrary ipProductLibrary)
        {
            m_oTree.BeginUpdate();
            try
            {
                m_oTree.Nodes.Clear();
                IPCatEnvironment ipEnvironment = ipProductLibrary == null ? null : ipProductLibrary.FindComponentByName("PCatEnvironment") as IPCatEnvironment;
                if (ipEnvironment == null)
                    return;
                IPCatSolutionCollection ipSolutions = ipEnvironment.Solutions;
                for (int s = 0; s < ipSolutions.Count; s++)
                {
                    IPCatSolution ipSolution = ipSolutions.Item(s);
                    PCatTreeNode oSolution = Add(m_oTree.Nodes, ipSolution as IPCatEntry, ipSolution.Name);
                    for (int c = 0; c < ipSolution.RelatedClasses.Count; c++)
                    {
                        IPCatClass ipClass = ipSolution.RelatedClasses.Item(c);
                        PCatTreeNode oClass = Add(oSolution.Nodes, ipClass, ipClass.Name);
                        for (int r = 0; r < ipClass.RelatedSeries.Count; r++)
                        {
                            IPCatSeries ipSeries = ipClass.RelatedSeries.Item(r);
                            PCatTreeNode oSeries = Add(oClass.Nodes, ipSeries as IPCatEntry, ipSeries.Name);
                            for (int p = 0; p < ipSeries.RelatedProducts.Count; p++)
                            {
                                IPCatProduct ipProduct = ipSeries.RelatedProducts.Item(p);
                                PCatTreeNode oProduct = Add(oSeries.Nodes, ipProduct, ipProduct.Name);
                                for (int i = 0; i < ipProduct.RelatedInstances.Count; i++)
                                {
                                    IPCatInstance ipInstance = ipProduct.RelatedInstances.Item(i);
                                    Add(oProduct.Nodes, ipInstance as IPCatEntry, ipInstance.Name);
                                }
                            }
                        }
                    }
                }
                if (Ascending)
                    m_oTree.Sort();
                if (AutoExpand)
                    m_oTree.ExpandAll();
            }
            finally
            {
                m_oTree.EndUpdate();
            }
        }

        private static PCatTreeNode Add(TreeNodesCollection oNodes, IPCatEntry ipEntry, string sName)
        {
            PCatTreeNode oNode = new PCatTreeNode(ipEntry, sName);
            oNodes.Add(oNode);
            return oNode;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
