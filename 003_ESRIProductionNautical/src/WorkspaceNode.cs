/*
 * Serves as the root tree node for one workspace in an Infragistics tree and fills its child group
 * nodes with collection and master/slave entries read from the geodatabase. The constructor takes
 * the application and a WorkspaceProductConfig. That config's managers and settings later supply
 * rows, slave sets, display fields, field lengths and support table names to the fill methods. The
 * fill methods find their target group among this node's nodes (the first CollectionGroupNode or
 * MasterSlaveGroupNode), so those groups must already sit beneath this node, and the node must be
 * in a tree. Each fill method brackets its work with BeginUpdate and EndUpdate and reports any
 * exception through ExceptionHandler instead of throwing it. Three public fields hold copied
 * nodes, and HasCopiedNodes reports whether any is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.esriSystem;
using Infragistics.Win.UltraWinTree;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Workspace root node of relationship manager tree
    /// </summary>
    public class WorkspaceNode
         : Infragistics.Win.UltraWinTree.UltraTreeNode
    {
        #region Constants

        /// <summary>
        /// Key passed to ProdConfig.GetSupportTable to get the name of the support table used for
        /// collections.
        /// </summary>
        private const string c_sCollectionsTableName = "collections";
        /// <summary>
        /// Common-field key that ProdConfig.GetCommonField resolves to the real name of the field
        /// holding each feature's UID.
        /// </summary>
        private const string c_sUIDFieldName = "UID";

        #endregion

        #region Fields
        /// <summary>
        /// Public and not assigned anywhere in this class; HasCopiedNodes treats any non-null one
        /// of the three as a copied node.
        /// </summary>
        public MasterNode m_pCopiedMasterNode = null;
        public CollectionNode m_pCopiedCollectionNode = null;
        public CollectionMemberNode m_pCopiedComponentNode = null;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public WorkspaceNode(ESRI.ArcGIS.Framework.IApplication ipApplication, WorkspaceProductConfig productConfig)
        {
            // Both arguments are checked before use because the Text computation below
            // dereferences ProductConfig.Workspace.
            if (productConfig == null)
            {
                throw new ArgumentNullException("productConfig");
            }

            if (ipApplication == null)
            {
                throw new ArgumentNullException("ipApplication");
            }

            Application = ipApplication;
            // The Text below differs by workspace kind. A versioned workspace shows
            // "VersionName.Name", so version "DEFAULT" on dataset "gdb" gives "DEFAULT.gdb"; any
            // other workspace shows its BrowseName. In both cases the workspace must implement
            // IDataset or the cast throws.
            ProductConfig = productConfig;

            // Set Text
            if ((ProductConfig.Workspace) is ESRI.ArcGIS.Geodatabase.IVersion)
                this.Text =
                        ((ESRI.ArcGIS.Geodatabase.IVersion)(ProductConfig.Workspace)).VersionName +
                        "." +
                        ((ESRI.ArcGIS.Geodatabase.IDataset)(ProductConfig.Workspace)).Name;
            else
                this.Text = ((ESRI.ArcGIS.Geodatabase.IDataset)(ProductConfig.Workspace)).BrowseName;
        }

        #endregion

        #region Properties


        /// <summary>
        /// Property for application
        /// </summary>
        public ESRI.ArcGIS.Framework.IApplication Application
        {
            // Set only by the constructor after its null check, so it is non-null once
            // construction succeeds; every node created by the fill methods receives it.
            get;
            private set;
        }

        #region Product Config Property

        /// <summary>
        /// Property for WorkspaceProductConfig
        /// </summary>
        public WorkspaceProductConfig ProductConfig
        {
            // Set only by the constructor. The fill methods read CollectionsManager, ProdConfig,
            // RelationshipConfig, MasterSlaveManager and SecondaryFieldLength from it.
            get;
            private set;
        }

        #endregion

        #region Collection Group Node Property

        /// <summary>
        /// Property for CollectionGroupNode
        /// </summary>
        public CollectionGroupNode CollectionGroupNode
        {
            // Re-queried on every read with no caching. Returns the first CollectionGroupNode
            // among the nodes EnumerableNodes yields for this node, or null when there is none, in
            // which case the fill methods' Insert calls throw.
            get
            {
                return
                (from CollectionGroupNode nodeCollectionGroup in this.EnumerableNodes().OfType<CollectionGroupNode>()
                 select nodeCollectionGroup).FirstOrDefault();
            }
        }

        #endregion

        #region Master Slave Group Node Property

        /// <summary>
        /// Property for MasterSlaveGroupNode
        /// </summary>
        public MasterSlaveGroupNode MasterSlaveGroupNode
        {
            // Same lookup as CollectionGroupNode but for the first MasterSlaveGroupNode, re-run on
            // every read.
            get
            {
                return
                  (from MasterSlaveGroupNode nodeMasterSlaveGroup in this.EnumerableNodes().OfType<MasterSlaveGroupNode>()
                   select nodeMasterSlaveGroup).FirstOrDefault();
            }
        }

        #endregion

        #region Tree Property

        public Infragistics.Win.UltraWinTree.UltraTree Tree
        {
            get
            {
                // The UltraTree control this node belongs to. It is null until the node is added
                // to a tree, and all three fill methods call BeginUpdate and IsUpdating on it.
                return this.Control;
            }
        }

        #endregion

        #endregion

        #region Public Import891 Methods

        /// <summary>
        /// Adds Collection Nodes to tree
        /// </summary>
        /// <param name="pEnumCollection">Enumeration of Collections</param>
        /// <param name="blnIsMultipleRep">mutlirep</param>
        /// <param name="blnCheckcollectionType">Not all collections should be automatically added</param>
        public void AddToCollectionsTree(IEnumCollection pEnumCollection, bool blnIsMultipleRep, bool blnCheckcollectionType = false, bool blnSupportTable = false)
        {
            // ipFeature is declared outside the loops and is reassigned only when blnSupportTable
            // is true. Otherwise it stays null for every member row.
            ICollection pCollection = null;
            ESRI.ArcGIS.Geodatabase.IFeature ipFeature = null;
            try
            {
                // Suspends tree redrawing while nodes are added. The finally block ends the update
                // even when an exception stops the loop partway, and any nodes added before the
                // failure stay in the tree.
                this.Tree.BeginUpdate();

                // Collections are read by index from 0 to Count-1, and null entries are skipped.
                for (int i = 0; i < pEnumCollection.Count; i++)
                {
                    pCollection = pEnumCollection.get_Collection(i);

                    if (pCollection != null)
                    {

                        // With blnCheckcollectionType true, collections whose Type cast to int
                        // equals 999 are left out; with false, every non-null collection is added.
                        if ((blnCheckcollectionType == false) || ((int)pCollection.Type) != 999)
                        {
                            string sUID;
                            string sName;
                            string sTableName;

                            sUID = pCollection.UID;

                            // rowCollection is null when the manager has no row for the collection
                            // name; the else branch then builds the label from the UID and
                            // collection type. The support table name is fetched either way
                            // because FeatureInfo uses it.
                            IRow rowCollection = ProductConfig.CollectionsManager.GetCollectionRow(pCollection.CollectionName);
                            sTableName = ProductConfig.ProdConfig.GetSupportTable(c_sCollectionsTableName);

                            if (rowCollection != null)
                            {
                                string sFieldName;
                                sFieldName = ProductConfig.RelationshipConfig.PrimaryDisplayField;
                                // Labels take the form "primary {secondary}". For example, primary
                                // value "Buoy 7" with subtype name "Lateral" gives "Buoy 7
                                // {Lateral}", with the secondary part passed through
                                // GetSecondaryFieldDisplayValue along with SecondaryFieldLength.
                                sName = Convert.ToString(rowCollection.get_Value(rowCollection.Fields.FindField(sFieldName)));

                                sFieldName = ProductConfig.RelationshipConfig.SecondaryDisplayField;

                                ISubtypes iSubtypes = rowCollection.Table as ISubtypes;

                                int nSecondaryFieldLength = ProductConfig.RelationshipConfig.SecondaryFieldLength;

                                int n;

                                //if the secondary display field is not present, use the table name
                                if ((n = rowCollection.Fields.FindField(sFieldName)) < 0)
                                {
                                    sName += " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(sTableName, nSecondaryFieldLength) + "}";
                                }
                                else
                                {
                                    // When the field exists, its value is converted to an int,
                                    // treated as a subtype code and mapped to its subtype name.
                                    // This needs the table to implement ISubtypes; otherwise
                                    // iSubtypes is null and the call throws into the catch.
                                    sName += " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(iSubtypes.get_SubtypeName(Convert.ToInt32(rowCollection.get_Value(n))), nSecondaryFieldLength) + "}";
                                }
                            }
                            else
                            {
                                // Without a row, no display fields are read. The label is the
                                // collection UID followed by the collection type text in braces.
                                sName = pCollection.UID + " {" + RelationManagerUtility.GetCollectionType(pCollection.Type) + "}";
                            }

                            IFeatureInfo elementInfo = null;


                            // When no collection row was found in the branch above, -1 stands in
                            // for the OID.
                            elementInfo = new FeatureInfo(sUID, sTableName, rowCollection != null ? rowCollection.OID : -1);

                            // The node carries the collection's Type and, on the next line, its
                            // name copied from the collection.
                            CollectionNode nodeCollection = new CollectionNode(Application, sName, elementInfo, pCollection.Type);

                            nodeCollection.CollectionName = pCollection.CollectionName;

                            // When blnIsMultipleRep is true, the node is still built and filled
                            // with members, but this method does not insert it into the tree.
                            if (!blnIsMultipleRep)
                            {
                                // Inserting at index 0 places each later collection above earlier
                                // ones, so the group lists collections in reverse of enumeration
                                // order.
                                CollectionGroupNode.Nodes.Insert(0, nodeCollection);
                            }

                            // Enumerate component IDs in collection

                            ESRI.ArcGIS.esriSystem.ISet setFeatures;
                            // Reset is called before the first Next so enumeration starts at the
                            // first member, whatever position the set was left in.
                            setFeatures = pCollection.GetFeatures();
                            setFeatures.Reset();
                            ESRI.ArcGIS.Geodatabase.IRow row;
                            while ((row = setFeatures.Next() as IRow) != null)
                            {
                                int iField;

                                // The UID field position is resolved from each row's own fields,
                                // because the members of one collection can come from different
                                // tables.
                                iField = row.Fields.FindField(ProductConfig.ProdConfig.GetCommonField(c_sUIDFieldName));
                                sUID = Convert.ToString(row.get_Value(iField));

                                // With blnSupportTable true, a non-feature row is labelled with
                                // the collections support table name and a feature row with its
                                // own unqualified dataset name. With false, every row uses its own
                                // unqualified dataset name.
                                if (blnSupportTable)
                                {
                                    if ((ipFeature = row as ESRI.ArcGIS.Geodatabase.IFeature) == null)
                                    {
                                        sTableName = ProductConfig.ProdConfig.GetSupportTable(c_sCollectionsTableName);
                                    }
                                    else
                                    {
                                        sTableName = RelationManagerUtility.Dataset_GetUnqualifiedDatasetName((ESRI.ArcGIS.Geodatabase.IDataset)row.Table);
                                    }
                                }
                                else
                                {
                                    sTableName = RelationManagerUtility.Dataset_GetUnqualifiedDatasetName((ESRI.ArcGIS.Geodatabase.IDataset)row.Table);
                                }

                                // Get secondary display value
                                {
                                    string sFieldName;

                                    sFieldName = ProductConfig.RelationshipConfig.PrimaryDisplayField;
                                    // sName is reused for the member label here; the collection
                                    // node already holds its own name, so overwriting it is
                                    // harmless.
                                    sName = Convert.ToString(row.get_Value(row.Fields.FindField(sFieldName)));

                                    sFieldName = ProductConfig.RelationshipConfig.SecondaryDisplayField;

                                    ISubtypes iSubtypes = row.Table as ISubtypes;

                                    int nSecondaryFieldLength = ProductConfig.RelationshipConfig.SecondaryFieldLength;

                                    int n;

                                    //if the secondary display field is not present, use the table name
                                    if ((n = row.Fields.FindField(sFieldName)) < 0)
                                    {
                                        sName += " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(sTableName, nSecondaryFieldLength) + "}";
                                    }
                                    else
                                    {
                                        sName += " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(iSubtypes.get_SubtypeName(Convert.ToInt32(row.get_Value(n))), nSecondaryFieldLength) + "}";
                                    }
                                }

                                // Links the member node back to its source row by UID, table name
                                // and OID.
                                FeatureInfo featureInfoComponent = new FeatureInfo(sUID, sTableName, row.OID);

                                CollectionMemberNode nodeCollectionMember = new CollectionMemberNode(Application, sName, featureInfoComponent);

                                // ipFeature is null when blnSupportTable is false or the row is
                                // not a feature. So CollectionName is left unset only for feature
                                // rows in support-table mode, and in that case it is set to the
                                // member's UID.
                                if (ipFeature == null) nodeCollectionMember.CollectionName = sUID;

                                // Members are appended at Count and so keep set order, unlike
                                // collections, which are prepended.
                                nodeCollection.Nodes.Insert(nodeCollection.Nodes.Count, nodeCollectionMember);

                            } // while enumerate UIDs
                        }
                    }
                }
            }
            catch (Exception eError)
            {
                // Any exception, such as a null iSubtypes or a failing COM call, is reported here
                // rather than thrown, so the caller does not learn that the tree was only partly
                // filled.
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, eError);
            }
            finally
            {
                // EndUpdate is called only when an update is in progress.
                if (this.Tree.IsUpdating)
                {
                    this.Tree.EndUpdate();
                }
            }
        }
        #endregion
        #region Public Nautical Methods

        /// <summary>
        /// Adds master nodes to tree
        /// </summary>
        public void AddToMasterSlaveTree(ESRI.ArcGIS.esriSystem.ISet pMasterSet, string sMasterFeatureClassName)
        {

            ESRI.ArcGIS.Geodatabase.IFeature ipMasterPossibleFeature = null;
            ESRI.ArcGIS.Geodatabase.IFeature ipSlaveFeature = null;
            try
            {
                // The master set is reset first so every member is read from the start.
                pMasterSet.Reset();

                this.Tree.BeginUpdate();

                // The loop ends at the first element that is not an IFeature, because the 'as'
                // cast yields null and null is the stop condition.
                while ((ipMasterPossibleFeature = pMasterSet.Next() as ESRI.ArcGIS.Geodatabase.IFeature) != null)
                {
                    string sDisplayName;
                    string sUID;
                    string sFeatureClassName;

                    int iField = ipMasterPossibleFeature.Fields.FindField(ProductConfig.ProdConfig.GetCommonField(c_sUIDFieldName));
                    sUID = Convert.ToString(ipMasterPossibleFeature.get_Value(iField));
                    // Masters are labelled and recorded with the class name passed in, while each
                    // slave below reads its own class name from its feature.
                    sFeatureClassName = sMasterFeatureClassName;

                    string sFieldName;
                    sFieldName = ProductConfig.RelationshipConfig.PrimaryDisplayField;
                    sDisplayName = Convert.ToString(ipMasterPossibleFeature.get_Value(ipMasterPossibleFeature.Fields.FindField(sFieldName)));

                    sFieldName = ProductConfig.RelationshipConfig.SecondaryDisplayField;

                    ISubtypes iSubtypes = ipMasterPossibleFeature.Table as ISubtypes;

                    int nSecondaryFieldLength = ProductConfig.RelationshipConfig.SecondaryFieldLength;

                    int n;

                    //if the secondary display field is not present, use the table name
                    if ((n = ipMasterPossibleFeature.Fields.FindField(sFieldName)) < 0)
                    {
                        sDisplayName += " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(sFeatureClassName, nSecondaryFieldLength) + "}";
                    }
                    else
                    {
                        sDisplayName += " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(iSubtypes.get_SubtypeName(Convert.ToInt32(ipMasterPossibleFeature.get_Value(n))), nSecondaryFieldLength) + "}";
                    }

                    MasterNode nodeMaster = new MasterNode(Application, sDisplayName, new FeatureInfo(sUID, sMasterFeatureClassName, ipMasterPossibleFeature.OID));
                    // IsPoint records whether the master's shape is a point geometry.
                    nodeMaster.IsPoint = ipMasterPossibleFeature.Shape.GeometryType == esriGeometryType.esriGeometryPoint;
                    // Masters are prepended, so the group shows them in reverse of set order;
                    // slaves are appended beneath each master in set order.
                    MasterSlaveGroupNode.Nodes.Insert(0, nodeMaster);

                    SlaveNode nodeSlave;

                    // Slaves are fetched by master class name and master UID. After this call,
                    // sUID and sFeatureClassName are reused for each slave.
                    ESRI.ArcGIS.esriSystem.ISet pSlaveSet = ProductConfig.MasterSlaveManager.GetSlaveFeatures(sMasterFeatureClassName, sUID);
                    pSlaveSet.Reset();
                    while ((ipSlaveFeature = pSlaveSet.Next() as ESRI.ArcGIS.Geodatabase.IFeature) != null)
                    {
                        iField = ipSlaveFeature.Fields.FindField(ProductConfig.ProdConfig.GetCommonField(c_sUIDFieldName));
                        sUID = Convert.ToString(ipSlaveFeature.get_Value(iField));
                        // Uses each slave's own unqualified feature class name, so one master can
                        // show slaves from several classes.
                        sFeatureClassName = RelationManagerUtility.FeatureClass_GetUnqualifiedDatasetName(ipSlaveFeature.Class as ESRI.ArcGIS.Geodatabase.IFeatureClass);

                        sFieldName = ProductConfig.RelationshipConfig.PrimaryDisplayField;
                        sDisplayName = Convert.ToString(ipSlaveFeature.get_Value(ipSlaveFeature.Fields.FindField(sFieldName)));

                        sFieldName = ProductConfig.RelationshipConfig.SecondaryDisplayField;

                        iSubtypes = ipSlaveFeature.Table as ISubtypes;

                        nSecondaryFieldLength = ProductConfig.RelationshipConfig.SecondaryFieldLength;

                        //if the secondary display field is not present, use the table name
                        if ((n = ipSlaveFeature.Fields.FindField(sFieldName)) < 0)
                        {
                            sDisplayName += " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(sFeatureClassName, nSecondaryFieldLength) + "}";
                        }
                        else
                        {
                            sDisplayName += " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(iSubtypes.get_SubtypeName(Convert.ToInt32(ipSlaveFeature.get_Value(n))), nSecondaryFieldLength) + "}";
                        }
                        nodeSlave = new SlaveNode(Application, sDisplayName, new FeatureInfo(sUID, sFeatureClassName, ipSlaveFeature.OID));
                        nodeMaster.Nodes.Insert(nodeMaster.Nodes.Count, nodeSlave);
                    }//while

                    //add a place holder for potential slaves at the end of the master
                    if (nodeMaster != null)
                        nodeMaster.Nodes.Insert(nodeMaster.Nodes.Count, new PotentialSlaveGroupNode(Application));

                }//while over the master set
            }
            catch (Exception eError)
            {
                // Reported like the collection fill: a failure stops the remaining masters, and
                // the nodes added so far stay in the tree.
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, eError);
            }
            finally
            {
                if (this.Tree.IsUpdating)
                {
                    this.Tree.EndUpdate();
                }
            }

        }


        /// <summary>
        /// Adds master nodes to tree
        /// </summary>
        public void AddToMasterSlaveTree(IEnumMaster pEnumMaster)
        {

            IMaster master = null;
            ISlave slave = null;

            try
            {
                // Unlike the set overload, display and secondary names come ready-made from
                // IMaster and ISlave, and the secondary length is
                // ProductConfig.SecondaryFieldLength rather than the RelationshipConfig value.
                pEnumMaster.Reset();

                this.Tree.BeginUpdate();

                while ((master = pEnumMaster.Next()) != null)
                {
                    string sDisplayName;
                    string sUID;
                    string sFeatureClassName;

                    sUID = master.NOID;

                    // A master with no Feature is skipped entirely: no node is added for it and
                    // its slaves are not listed.
                    if (master.Feature != null)
                    {
                        sFeatureClassName = master.FeatureClassName;
                        sDisplayName = master.DisplayName;

                        sDisplayName = sDisplayName + " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(master.SecondaryName, ProductConfig.SecondaryFieldLength) + "}";

                        MasterNode nodeMaster;
                        nodeMaster = new MasterNode(Application, sDisplayName, new FeatureInfo(sUID, sFeatureClassName, master.Feature.OID));
                        nodeMaster.IsPoint = master.Feature.Shape.GeometryType == esriGeometryType.esriGeometryPoint;
                        // Prepended like the set overload, so masters appear in reverse of
                        // enumeration order.
                        MasterSlaveGroupNode.Nodes.Insert(0, nodeMaster);

                        SlaveNode nodeSlave;

                        IEnumSlave enumSlave = master.EnumSlave;
                        enumSlave.Reset();
                        while ((slave = enumSlave.Next()) != null)
                        {
                            sUID = slave.NOID;
                            sFeatureClassName = slave.FeatureClassName;

                            sDisplayName = slave.DisplayName;
                            sDisplayName = sDisplayName + " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(slave.SecondaryName, ProductConfig.SecondaryFieldLength) + "}";

                            // Each slave's OID is read through its Feature. An exception here
                            // reaches the catch and stops all remaining masters as well.
                            nodeSlave = new SlaveNode(Application, sDisplayName, new FeatureInfo(sUID, sFeatureClassName, slave.Feature.OID));

                            // Appended, so slaves keep enumeration order, and the potential-slave
                            // placeholder added after the loop always ends up last.
                            nodeMaster.Nodes.Insert(nodeMaster.Nodes.Count, nodeSlave);
                        }//while

                        //add a place holder for potential slaves at the end of the master
                        if (nodeMaster != null)
                            nodeMaster.Nodes.Insert(nodeMaster.Nodes.Count, new PotentialSlaveGroupNode(Application));
                    }
                }//while over the master set
            }
            catch (Exception eError)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, eError);
            }
            finally
            {
                if (this.Tree.IsUpdating)
                {
                    this.Tree.EndUpdate();
                }
            }

        }


        /// <summary>
        /// True when any of the three copied-node fields is non-null. The fields are public, so any
        /// code holding this node can set or clear them.
        /// </summary>
        public bool HasCopiedNodes()
        {
            return null != m_pCopiedMasterNode || null != m_pCopiedCollectionNode || null != m_pCopiedComponentNode;
        }
        #endregion

    }
}
