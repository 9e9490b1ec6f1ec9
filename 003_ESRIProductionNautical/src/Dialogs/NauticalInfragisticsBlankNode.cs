/*
 * Defines three node types for an Infragistics UltraTree: a placeholder node, a node bound to a
 * geodatabase dataset, and subtype nodes that sit under a dataset node. Each RefreshNode sets the
 * node's Text from data stored on it, and the dataset node's refresh also refreshes every child,
 * so Dataset or SubtypeName should be set before refreshing. OnDispose releases image collections
 * and appearance objects before calling the base; the dataset and subtype nodes dispose their
 * child nodes first. Refresh failures are rethrown as a new Exception with a resource message and
 * the original as inner exception.
 */
using System;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Infragistics.Win.UltraWinTree;

namespace ESRI.Production.Nautical.Dialogs
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class NauticalInfragisticsBlankNode : Infragistics.Win.UltraWinTree.UltraTreeNode
    {
        public NauticalInfragisticsBlankNode()
            : base()
        {
        }

        protected override void OnDispose()
        {
            // Releases only this node's images and appearance objects; unlike the other two node
            // types it disposes no children and no expanded-node appearance.
            this.LeftImages.Dispose();
            this.RightImages.Dispose();
            this.Override.ActiveNodeAppearance.Dispose();
            this.Override.NodeAppearance.Dispose();
            this.Override.HotTrackingNodeAppearance.Dispose();
            this.Override.SelectedNodeAppearance.Dispose();
            this.Override.Dispose();
            base.OnDispose();
        }

        public void RefreshNode()
        {
            try
            {
                // The label is Resources.None wrapped in angle brackets and spaces.
                this.Text = "< " + Resources.None + " >";
            }
            catch (Exception ex)
            {
                throw new Exception(Resources.ErrorUnableRefreshBlankNode, ex);
            }
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class NauticalInfragisticsDatasetNode : Infragistics.Win.UltraWinTree.UltraTreeNode
    {
        /// <summary>
        /// Stays null until the Dataset setter runs; Equals and WorkspaceName throw while it is
        /// null, and RefreshNode fails on Name and rethrows.
        /// </summary>
        private IDataset m_ipDataset = null;

        public NauticalInfragisticsDatasetNode()
            : base()
        {
        }

        protected override void OnDispose()
        {
            // Child nodes are disposed by index before this node's own appearance objects and
            // before the base disposal.
            for (int nIndex = 0; nIndex < this.Nodes.Count; nIndex++)
            {
                this.Nodes[nIndex].Dispose();
            }
            this.LeftImages.Dispose();
            this.RightImages.Dispose();
            this.Override.ActiveNodeAppearance.Dispose();
            this.Override.NodeAppearance.Dispose();
            this.Override.ExpandedNodeAppearance.Dispose();
            this.Override.HotTrackingNodeAppearance.Dispose();
            this.Override.SelectedNodeAppearance.Dispose();
            this.Override.Dispose();
            base.OnDispose();
        }

        public void RefreshNode()
        {
            try
            {
                // Expands all descendants, then labels the node with the dataset's Name.
                this.ExpandAll();
                this.Text = m_ipDataset.Name;
                if (this.Nodes.Count > 0)
                {
                    // Each child is cast with as, so any child that is not a subtype node gives
                    // null and fails the whole refresh, which then surfaces as
                    // ErrorUnableRefreshFCNode.
                    for (int nIndex = 0; nIndex < this.Nodes.Count; nIndex++)
                    {
                        (this.Nodes[nIndex] as NauticalInfragisticsSubtypeNode).RefreshNode();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(Resources.ErrorUnableRefreshFCNode, ex);
            }
        }

        public IDataset Dataset
        {
            set { m_ipDataset = value; }
            get { return m_ipDataset; }
        }

        /// <summary>
        /// Overload rather than an override of object.Equals: the table name must match exactly,
        /// while WorkspaceName only needs to occur inside the connection string, so "Charts"
        /// matches any connection string containing "Charts".
        /// </summary>
        public Boolean Equals(String DatasetName, String WorkspaceName)
        {
            if (m_ipDataset == null)
            {
                throw new Exception(Resources.ErrorNodeDatasetUninitialized);
            }

            if (GeodatabaseUtilities.Table_GetName(m_ipDataset as ITable) == DatasetName)
            {
                // The workspace is viewed as an IDataset to reach its FullName, which is cast to
                // IWorkspaceName2 for ConnectionString; Contains is a case-sensitive substring
                // test.
                if (((IWorkspaceName2)(m_ipDataset.Workspace as IDataset).FullName).ConnectionString.Contains(WorkspaceName))
                {
                    return true;
                }
            }
            return false;
        }

        public String WorkspaceName
        {
            get
            {
                if (m_ipDataset == null)
                {
                    throw new Exception(Resources.ErrorNodeDatasetUninitialized);
                }
                // Returns the workspace dataset's Name, not the connection string that Equals
                // searches.
                return ((m_ipDataset.Workspace as IDataset).Name);
            }
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class NauticalInfragisticsSubtypeNode : Infragistics.Win.UltraWinTree.UltraTreeNode
    {
        /// <summary>
        /// Defaults hold until the setters run, so refreshing an unset node gives it an empty
        /// label.
        /// </summary>
        private int m_nSubtypeCode = 0;
        private string m_sSubtypeFieldName = "";
        private string m_sSubtypeName = "";

        public NauticalInfragisticsSubtypeNode()
            : base()
        {
        }

        protected override void OnDispose()
        {
            for (int nIndex = 0; nIndex < this.Nodes.Count; nIndex++)
            {
                this.Nodes[nIndex].Dispose();
            }
            this.LeftImages.Dispose();
            this.RightImages.Dispose();
            this.Override.ActiveNodeAppearance.Dispose();
            this.Override.NodeAppearance.Dispose();
            this.Override.ExpandedNodeAppearance.Dispose();
            this.Override.HotTrackingNodeAppearance.Dispose();
            this.Override.SelectedNodeAppearance.Dispose();
            this.Override.Dispose();
            base.OnDispose();
        }

        public void RefreshNode()
        {
            try
            {
                this.Text = m_sSubtypeName;
            }
            catch (Exception ex)
            {
                // Unlike the other node types, the failure is also passed to ExceptionHandler
                // under the nautical extension name before being wrapped and rethrown.
                ExceptionHandler.HandleException(Constants.HC_NAUTICAL_EXTENSION_NAME, ex);
                throw new Exception(Resources.ErrorUnableRefreshSubtypeNode, ex);
            }
        }

        public String SubtypeName
        {
            set { m_sSubtypeName = value; }
            get { return m_sSubtypeName; }
        }

        /// <summary>
        /// Field name and code are only stored and returned; no other code here reads them.
        /// </summary>
        public String SubtypeFieldName
        {
            set { m_sSubtypeFieldName = value; }
            get { return m_sSubtypeFieldName; }
        }

        public int SubtypeCode
        {
            set { m_nSubtypeCode = value; }
            get { return m_nSubtypeCode; }
        }
    }
}
