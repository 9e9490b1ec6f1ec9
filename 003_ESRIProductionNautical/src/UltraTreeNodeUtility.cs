/*
 * Extension methods that expose a tree's or a node's child collection as a lazily yielded
 * sequence, so LINQ can be used on it.
 */
using System.Collections.Generic;
using Infragistics.Win.UltraWinTree;

namespace ESRI.Production.Nautical 
{
    public static class UltraTreeNodeUtility
    {

        /// <summary>
        /// Items are read by index at each step, so changes made to the collection during
        /// enumeration affect what is yielded.
        /// </summary>
        public static IEnumerable<UltraTreeNode> ToEnumerable(this TreeNodesCollection treeNodesCollection)
        {
            for (var i = 0; i < treeNodesCollection.Count; i++)
            {
                yield return treeNodesCollection[i];
            }
        }

        public static IEnumerable<UltraTreeNode> EnumerableNodes(this UltraTree tree)
        {
            return tree.Nodes.ToEnumerable();
        }

        public static IEnumerable<UltraTreeNode> EnumerableNodes(this UltraTreeNode node)
        {
            return node.Nodes.ToEnumerable();
        }
    }
}
