using System;
using System.Collections.Generic;
using System.Linq;

namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    /// <summary>
    /// A node for the SUA Category tree.
    /// </summary>
    class SUACategoryNode
    {
        /// <summary>
        /// Get the partial token for this node.
        /// </summary>
        public string Fragment { get; private set; }

        /// <summary>
        /// Get the Object IDs for all the children.
        /// </summary>
        public HashSet<int> ObjectIDs { get; private set; }

        /// <summary>
        /// Gets the child nodes.
        /// </summary>
        public Dictionary<string, SUACategoryNode> Children { get; private set; }

        /// <summary>
        /// The parent node.
        /// </summary>
        public SUACategoryNode Parent { get; private set; }

        /// <summary>
        /// Constructor to create a new node holding a single ObjectID.
        /// </summary>
        /// <param name="oid">The first object ID of the node.</param>
        /// <param name="fragment">The partial token for this node.</param>
        /// <param name="parent">The parent node, or null for a root node.</param>
        public SUACategoryNode(int oid, string fragment, SUACategoryNode parent)
        {
            // Fragment is the token this node was keyed under in its parent's Children or in the
            // tree root.
            this.Fragment = fragment;
            this.Parent = parent;
            this.Children = new Dictionary<string, SUACategoryNode>();
            this.ObjectIDs = new HashSet<int>();

            // A node never exists without at least one ObjectID, namely the record that created
            // it.
            this.ObjectIDs.Add(oid);
        }
    }

    /// <summary>
    /// A simple data structure to hold SUA ObjectIDs and their categorized state.
    /// </summary>
    public class SUAGrouping
    {
        /// <summary>
        /// Get the state that the category is in.
        /// </summary>
        public SUACategoryState State { get; private set; }

        /// <summary>
        /// Get the list of Object IDs for this category.
        /// </summary>
        public HashSet<int> ObjectIDs { get; private set; }

        /// <summary>
        /// Set the Category State and the Blue Book Object IDs for this grouping.
        /// </summary>
        /// <param name="eState">The category state of the Blue Book Object IDs in oOids.</param>
        /// <param name="oOids">The list of Object IDs defining this category grouping.</param>
        public SUAGrouping(SUACategoryState eState, HashSet<int> oOids)
        {
            this.State = eState;
            // The set is kept by reference, not copied, so a grouping may share the very set held
            // by a tree node.
            this.ObjectIDs = oOids;
        }
    }

    /// <summary>
    /// Used to classify a collection of SUA strings.
    /// </summary>
    public class SUAStringClassifier
    {
        #region Private Members

        /// <summary>
        /// The root of the tree to examine.
        /// </summary>
        Dictionary<string, SUACategoryNode> m_treeRoot;

        /// <summary>
        /// List of keywords to skip.
        /// </summary>
        readonly string[] m_keywords = { "MOA", "AREA", "ADVISORY", "DANGER", "RESTRICTED", "HIGH", "LOW", "LOWER", "UPPER" };

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public SUAStringClassifier()
        {
            this.m_treeRoot = new Dictionary<string, SUACategoryNode>();
        }
        private bool m_blnIsVFR = false;
        public SUAStringClassifier(bool blnIsVFR)
        {
            m_treeRoot= new Dictionary<string,SUACategoryNode>();
            m_blnIsVFR = blnIsVFR;
        }

        /// <summary>
        /// Get the list of reserved SUA Groupings based on the categorical tree.
        /// </summary>
        /// <returns>The list of groupings.</returns>
        public List<SUAGrouping> GetGroupings()
        {
            List<SUAGrouping> oGroupings = new List<SUAGrouping>();

            foreach (SUACategoryNode oNode in this.m_treeRoot.Values)
            {
                List<SUAGrouping> subCategories = CollectGroupings(oNode);
                oGroupings.AddRange(subCategories);
            }

            return oGroupings;
        }

        /// <summary>
        /// Classify a SUA string, using the ObjectID as an identifier.
        /// </summary>
        /// <param name="iObjectID">The ObjectID to add to the tree.</param>
        /// <param name="sName">The SUA name to classify.</param>
        public void Classify(int iObjectID, string sName)
        {
            SUAScanner oScanner = new SUAScanner(sName);
            // In VFR mode the whole name becomes a root key and the scanner still sits at position
            // 0, so InternalClassify goes on to tokenize the same name beneath it.
            string sToken = m_blnIsVFR ? sName : oScanner.next();
            // Null, empty or separator-only names are ignored and join no grouping.
            if (string.IsNullOrEmpty(sToken))
            {
                return;
            }
            // Root tokens are not checked against the keyword list, unlike deeper tokens, and keys
            // are case-sensitive.
            if (this.m_treeRoot.ContainsKey(sToken))
            {
                // InternalClassify adds the ID again; the HashSet makes that a no-op.
                this.m_treeRoot[sToken] = InternalClassify(iObjectID, oScanner, this.m_treeRoot[sToken]);
            }
            else
            {
                this.m_treeRoot[sToken] = InternalClassify(iObjectID, oScanner, new SUACategoryNode(iObjectID, sToken, null));
            }
        }

        #region Private Methods

        /// <summary>
        /// Collect the object IDs of all the given groupings.
        /// </summary>
        /// <param name="oSubGroupings">The groupings to collect from.</param>
        /// <returns>The union of the object IDs.</returns>
        HashSet<int> CollectOIDs(List<SUAGrouping> oSubGroupings)
        {
            HashSet<int> oOids = new HashSet<int>();

            foreach (SUAGrouping oSubGrouping in oSubGroupings)
            {
                oOids.UnionWith(oSubGrouping.ObjectIDs); 
            }

            return oOids;
        }

        /// <summary>
        /// Collect all the resulting groupings for the given node.
        /// </summary>
        /// <param name="oNode">The node to collect from.</param>
        /// <returns>The groupings for the node.</returns>
        List<SUAGrouping> CollectGroupings(SUACategoryNode oNode)
        {
            List<SUAGrouping> oGroupings = new List<SUAGrouping>();

            if (oNode.Children.Count == 0)
            {
                // A leaf node; the best category possible.
                // Create a grouping with the just the oids in the current node.
                oGroupings.Add(new SUAGrouping(SUACategoryState.Definite, oNode.ObjectIDs));
            }
            else
            {
                // An internal node; See if any of the child nodes have split the categories.
                // IF all the child nodes have <= 1 child node, then this is a possible category.
                // It's Definite if the categorical split is > 1, "Possible" otherwise.
                if (oNode.Children.Values.All(oSubNode => oSubNode.Children.Count <= 1))
                {
                    // Example: children "A" and "B", each with at most one child, gives Definite;
                    // a single child gives Possible.
                    SUACategoryState eState = oNode.Children.Count > 1 ? SUACategoryState.Definite : SUACategoryState.Possible;
                    oGroupings.Add(new SUAGrouping(eState, oNode.ObjectIDs));
                }
                else
                {
                    // More splitting must occur, collect all the child nodes.
                    foreach (SUACategoryNode childNode in oNode.Children.Values)
                    {
                        oGroupings.AddRange(CollectGroupings(childNode));
                    }
                }

                // Grab all object IDs in the recurison so far
                HashSet<int> oCollectedOIDs = CollectOIDs(oGroupings);
                // Get all the remaining possible OIDs for this node.
                HashSet<int> oRemainingOIDs = new HashSet<int>(oNode.ObjectIDs.Except(oCollectedOIDs));
                // If there are any left, add them in.
                if (oRemainingOIDs.Count > 0)
                {
                    // Records whose names end at this node, with no further token, form their own
                    // Definite grouping.
                    oGroupings.Add(new SUAGrouping(SUACategoryState.Definite, oRemainingOIDs));
                }
                
            }

            return oGroupings;
        }

        HashSet<int> CollectChildOIDs(SUACategoryNode oNode)
        {
            // Leaves return a copy so that callers cannot alter the node's set.
            if (oNode.Children.Count == 0)
            {
                return new HashSet<int>(oNode.ObjectIDs);
            }
            else
            {
                List<int> oOIDs = new List<int>();

                foreach (SUACategoryNode subNode in oNode.Children.Values)
                {
                    oOIDs.AddRange(CollectChildOIDs(subNode));
                }

                return new HashSet<int>(oOIDs);
            }
        }

        /// <summary>
        /// Internal classification method to recursively walk the tree.
        /// </summary>
        /// <param name="iObjectID">The current object to process.</param>
        /// <param name="oScanner">The scanner.</param>
        /// <param name="oNode">The category node.</param>
        /// <returns>The revised category node.</returns>
        SUACategoryNode InternalClassify(int iObjectID, SUAScanner oScanner, SUACategoryNode oNode)
        {
            // Every node on the path records the ID, so each node holds all records that share its
            // prefix of tokens.
            oNode.ObjectIDs.Add(iObjectID);
            string sToken = oScanner.next();

            // IsKeyword uppercases its token, so keyword matching ignores case; the empty
            // end-of-input token is no keyword and ends the loop.
            while (IsKeyword(sToken))
            {
                sToken = oScanner.next();
            }

            // An empty token means the name is used up, and the node becomes the end of this
            // record's path.
            if (!string.IsNullOrEmpty(sToken))
            {
                if (oNode.Children.ContainsKey(sToken))
                {
                    oNode.Children[sToken] = InternalClassify(iObjectID, oScanner, oNode.Children[sToken]);
                }
                else
                {
                    oNode.Children[sToken] = InternalClassify(iObjectID,
                                                               oScanner,
                                                               new SUACategoryNode(iObjectID, sToken, oNode));
                }
            }

            return oNode;
        }

        /// <summary>
        /// Determines if the specified token is a reserved word.
        /// </summary>
        /// <param name="sToken">The token to check.</param>
        /// <returns>True if the token is a reserved keyword, otherwise false.</returns>
        bool IsKeyword(string sToken)
        {
            // ToUpper follows the current culture.
            return this.m_keywords.Contains(sToken.ToUpper());
        } 

        #endregion
    }
}
