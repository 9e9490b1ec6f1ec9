/*
 * Builds the tree node for a feature that can be attached as a slave to the master node two levels
 * above it. Its context menu offers zoom, either loading the feature's layer or adding the feature
 * to the selection, and Add to Master. AddToMaster asks MasterSlaveManager whether the two
 * features should swap roles, then either swaps them or records a new master-slave relationship.
 * It then replaces this node with a plain SlaveNode under the master.
 */
namespace ESRI.Production.Nautical
{
    using ESRI.ArcGIS.Framework;
    using ESRI.Production.Engine;
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [ComVisible(false)]
    public class PotentialSlaveNode : SlaveNode
    {
        public PotentialSlaveNode(IApplication ipApplication, string sText, IFeatureInfo pFeatureInfo) : base(ipApplication, sText, pFeatureInfo)
        {
        }

        /// <summary>
        /// The layer check here tests only this feature's own class, unlike the collection node,
        /// which checks all of its members.
        /// </summary>
        public override void BuildContextMenu(ContextMenu pNodeContextMenu)
        {
            try
            {
                EventHandler value;
                // The edit state is read once, before the menu is built, and decides whether Add
                // to Master is enabled.
                bool isEditing = base.IsEditing;
                pNodeContextMenu.MenuItems.Clear();
                value = new EventHandler(this.ZoomTo);
                pNodeContextMenu.MenuItems.Add(Properties.Resources.ZoomTo, value);
                if (!this.IsFCInMap(base.FeatureInfo.FeatureClassName))
                {
                    value = new EventHandler(this.AddLayerToMap);
                    pNodeContextMenu.MenuItems.Add(Properties.Resources.LoadLayers, value);
                }
                else
                {
                    value = new EventHandler(this.Slave_AddtoSelected);
                    pNodeContextMenu.MenuItems.Add(Properties.Resources.AddToSelected, value);
                }
                pNodeContextMenu.MenuItems.Add("-");
                value = new EventHandler(this.AvailableSlave_AddtoMaster);
                // Add to Master is always listed but can be clicked only while editing.
                pNodeContextMenu.MenuItems.Add(Properties.Resources.AddToMaster, value).Enabled = isEditing;
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, exception);
            }
        }

        /// <summary>
        /// Runs AddToMaster as an edit operation labelled with the Add to Master resource string.
        /// </summary>
        private void AvailableSlave_AddtoMaster(object sender, EventArgs e)
        {
            base.MakeInEditSession(new Action(this.AddToMaster), Properties.Resources.AddToMasterOperation, true);
        }

        /// <summary>
        /// The master is the grandparent node, because this node sits under an intermediate group
        /// node beneath the master. Either branch stores the relationship with the master's class
        /// and id first and this feature's class and id second.
        /// </summary>
        public void AddToMaster()
        {
            try
            {
                MasterNode parent = base.Parent.Parent as MasterNode;
                if (base.ProductConfig.MasterSlaveManager.NeedToSwapMasters(parent.FeatureInfo.FeatureClassName, parent.FeatureInfo.FeatureId, base.FeatureInfo.FeatureClassName, base.FeatureInfo.FeatureId))
                {
                    base.ProductConfig.MasterSlaveManager.SwapMasters(parent.FeatureInfo.FeatureClassName, parent.FeatureInfo.FeatureId, base.FeatureInfo.FeatureClassName, base.FeatureInfo.FeatureId);
                }
                else
                {
                    base.ProductConfig.MasterSlaveManager.AddMasterSlaveRelationship(parent.FeatureInfo.FeatureClassName, parent.FeatureInfo.FeatureId, base.FeatureInfo.FeatureClassName, base.FeatureInfo.FeatureId);
                }
                // The new SlaveNode goes into the master's children at the index of this node's
                // parent, so it sits just before the group holding the potential slaves. For
                // example, if that group is child 2 of the master, the slave becomes child 2 and
                // the group moves to 3. This node is then removed from the group.
                parent.Nodes.Insert(this.Parent.Index, new SlaveNode(this.Application, this.Text, base.FeatureInfo));
                base.Remove();
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, exception);
            }
        }
    }
}
