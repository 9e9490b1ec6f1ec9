/*
 * Orders tree nodes by the margin entry held in each node's Tag. Layer entries sort by layer
 * index, and feature entries sort by OID.
 */
using System.Collections;

namespace ESRI.Production.Aviation.WelreTo.Forms
{
    /// <summary>
    /// Used to sort the ultra tree nodes in the modify margin window
    /// </summary>
    class ModifyMarginNodeComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            ModifyMarginAnnoNodeFeature xMarginProp = ((x as Infragistics.Win.UltraWinTree.UltraTreeNode).Tag as ModifyMarginAnnoNodeFeature);
            ModifyMarginAnnoNodeFeature yMarginProp = ((y as Infragistics.Win.UltraWinTree.UltraTreeNode).Tag as ModifyMarginAnnoNodeFeature);
            // Only x is checked. A nonnegative index marks a layer entry, so indexes 0 and 2 sort
            // in that order, while feature entries with index -1 compare OIDs.
            if (xMarginProp.LayerIndex >= 0)
            {
                return xMarginProp.LayerIndex.CompareTo(yMarginProp.LayerIndex);
            }
            else
            {
                return xMarginProp.OID.CompareTo(yMarginProp.OID);
            }
        }
    }
}
