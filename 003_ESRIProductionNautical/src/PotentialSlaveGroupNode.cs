/*
 * Groups potential slave nodes under one parent in the relationship tree and offers a single
 * context-menu action that adds all of them to a master. The constructor adds an empty placeholder
 * child, so the menu stays empty until the first child is a PotentialSlaveNode. The menu item is
 * enabled only during an edit session. Choosing it runs AddAvailableSlavesToMaster inside
 * MakeInEditSession, which calls AddToMaster on each PotentialSlaveNode child and then removes all
 * children.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common.Utilities;
using Infragistics.Win.UltraWinTree;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical
{
    public class PotentialSlaveGroupNode : RelationshipTreeNode
    {
        public PotentialSlaveGroupNode(ESRI.ArcGIS.Framework.IApplication ipApplication) : base(ipApplication)
        {
            this.Text = Resources.RelationshipManager_PotentialSlavesGroupName;
            // While this placeholder is the first child, BuildContextMenu returns without adding
            // any item.
            this.Nodes.Add(new UltraTreeNode());
        }

        /// <summary>
        /// Override base class method
        /// </summary>
        public override void BuildContextMenu(ContextMenu pNodeContextMenu)
        {
            try
            {
                bool bIsEditSessionStarted = this.IsEditing;
                pNodeContextMenu.MenuItems.Clear();

                // Only the first child is checked: an empty group or a group headed by the
                // placeholder gets an empty menu.
                if (this.Nodes.Count == 0 || !(this.Nodes[0] is PotentialSlaveNode))
                    return;

                EventHandler eHandlerAddToMaster = new EventHandler(AvailableSlave_AddtoMaster);
                pNodeContextMenu.MenuItems.Add(Resources.AddToMaster, eHandlerAddToMaster).Enabled = bIsEditSessionStarted;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.RelationshipManagerProjectName, ex);
            }
        }

        private void AvailableSlave_AddtoMaster(System.Object sender, System.EventArgs e)  
        {
            MakeInEditSession(AddAvailableSlavesToMaster, Resources.AddToMasterOperation);
        }

        public void AddAvailableSlavesToMaster()
        {
            try
            {
                Tree.BeginUpdate();

                // The children are copied to an array first, so the loop is not enumerating Nodes
                // while AddToMaster runs.
                this.Nodes.ToEnumerable().OfType<PotentialSlaveNode>().ToArray()
                    .ForEach(psn => psn.AddToMaster());

                this.Nodes.Clear();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.RelationshipManagerProjectName, ex);
            }
            finally
            {
                // EndUpdate runs only while the tree is in update mode, so BeginUpdate is paired
                // with it even when an exception is thrown.
                if (Tree.IsUpdating == true)
                    Tree.EndUpdate();
            }
        }
    }
}
