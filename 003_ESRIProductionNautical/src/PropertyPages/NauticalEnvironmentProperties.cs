/*
 * Presents the nautical settings of one product-library catalog entry in a property grid and
 * writes them back to that entry. The constructor loads the entry's property set and, by
 * reflection on the attribute objects, decides which grid rows are read-only or visible.
 * RefreshPropertyValues then resolves the workspace and owner, walking up parent entries until one
 * stores a workspace. Save serializes the current values into the entry's set and writes that set
 * back. Assigning a workspace name opens the workspace, derives privileges and candidate owners
 * from its tables and domains, and may pick the owner. The nested converters and the editor turn
 * these values into grid text, drop-down lists and an edit dialog.
 */
#region Namespaces

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#endregion Namespaces

namespace ESRI.Production.Nautical.PropertyPages
{
    /// <summary>
    /// Wraps one catalog entry for display; the grid reads and writes the properties below, and
    /// changes reach the entry only when Save is called.
    /// </summary>
    [ComVisible(false)]
    public class NauticalEnvironmentProperties
    {
        /// <summary>
        /// Utility object shared by the workspace setter, the table-owner lookup and the
        /// database-name parsing.
        /// </summary>
        IPLTSUtils m_ipPLTSUtils;
        /// <summary>
        /// The entry being edited; set once in the constructor and never null after it, because a
        /// null argument throws.
        /// </summary>
        IPCatEntry m_ipPCatEntry;
        /// <summary>
        /// Reads and writes entry-level nautical property sets; GetNISProperty also uses it for
        /// each parent entry it visits.
        /// </summary>
        INauticalPLPropertyManager m_ipNauticalPLProperyManager;
        /// <summary>
        /// Working property set for this entry only; Save writes every value into it, so a
        /// workspace inherited from a parent ends up stored on this entry as well.
        /// </summary>
        IPropertySet m_ipPCatEntryPropertySet;
        /// <summary>
        /// Currently held open workspace; the getters of CDRWorkspace and CDRWorkspaceType both
        /// derive from it, and it changes only through the CDRWorkspace setter.
        /// </summary>
        IWorkspace m_ipNISWorkspace;
        /// <summary>
        /// Result of the last CDRWorkspace assignment; true only when the new workspace differs
        /// from the held one.
        /// </summary>
        bool m_boolNISChanged;
        string m_strNISOwner;
        /// <summary>
        /// Whether the version table in the workspace is editable; filled by SetUpCDRProperties and
        /// shown as text through CDBWorkspacePrivilegesConverter.
        /// </summary>
        bool m_boolNISPrivileges;
        /// <summary>
        /// Owners that hold their own version table in the workspace; feeds the owner drop-down and
        /// stays null until a workspace has been set up.
        /// </summary>
        StringCollection m_oNISOwnersCollection;
        bool m_bUseBSB;
        /// <summary>
        /// Set in the constructor when the entry is a class of a chart solution type; Save writes
        /// UseBSB only when this is true.
        /// </summary>
        bool m_bIsChartClassPCatEntry;

        #region public properties

        /// <summary>
        /// Hidden by default; the constructor switches Browsable on, and sets ReadOnly by
        /// editability, for chart classes only.
        /// </summary>
        [PLTSCategoryAttribute("CHARTCATEGORY", 3, typeof(Resources))]
        [PLTSDisplayNameAttribute("USEBSBDISPLAY", 1, typeof(Resources))]
        [PLTSDescriptionAttribute("USEBSBDESCRIPTION", typeof(Resources))]
        [Browsable(false)]
        [ReadOnly(false)]
        public bool UseBSB
        {
            get { return m_bUseBSB; }
            set { m_bUseBSB = value; }
        }

        /// <summary>
        /// Setting this opens the workspace and may change owner and privileges, so
        /// RefreshProperties.All makes the grid re-read every row afterwards.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [PLTSCategoryAttribute("CDRCATEGORY", 3, typeof(Resources))]
        [PLTSDisplayNameAttribute("CDRWORKSPACEDISPLAY", 1, typeof(Resources))]
        [PLTSDescriptionAttribute("CDRWORKSPACEDESCRIPTION", typeof(Resources))]
        [TypeConverter(typeof(WorkspaceStringConverter))]
        [Editor(typeof(CDRWorkspacePathEditor), typeof(UITypeEditor))]
        [Browsable(true)]
        [ReadOnly(false)]
        public IWorkspaceName CDRWorkspace
        {
            get
            {
                // The name is rebuilt from the open workspace on each read, so the getter returns
                // null whenever no workspace is held.
                if (m_ipNISWorkspace != null)
                {
                    return (m_ipNISWorkspace as IDataset).FullName as IWorkspaceName;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                IWorkspace ipNewWorkspace = null;
                IWorkspaceName ipNewWorkspaceName = value;
                if (ipNewWorkspaceName != null)
                {
                    // Opening the name connects to the workspace; if it throws, the setter ends
                    // with the held workspace unchanged, and GetNISProperty catches the exception
                    // to show an error.
                    ipNewWorkspace = (ipNewWorkspaceName as IName).Open() as IWorkspace;
                }

                // Decides whether the workspace changed: held and new both null means no change;
                // exactly one null means a change; both set means a change only when the utility
                // reports them unequal. For example, assigning null while a workspace is held
                // marks a change and clears it.
                if (m_ipNISWorkspace != null)
                {
                    if (ipNewWorkspace == null)
                    {
                        m_boolNISChanged = true;
                    }
                    else
                    {
                        m_boolNISChanged = m_ipPLTSUtils.Workspace_IsWorkspaceEqual(m_ipNISWorkspace, ipNewWorkspace) ? false : true;
                    }
                }
                else if (ipNewWorkspace != null)
                {
                    m_boolNISChanged = true;
                }
                else
                {
                    m_boolNISChanged = false;
                }

                // Only a real change replaces the workspace and recomputes owners and privileges,
                // so re-assigning an equal workspace keeps the chosen owner intact.
                if (m_boolNISChanged)
                {
                    m_ipNISWorkspace = ipNewWorkspace;

                    SetUpCDRProperties();
                }
            }
        }

        /// <summary>
        /// Plain string chosen from CDROwners; SetUpCDRProperties may set it, and Save stores an
        /// empty string when it is null or empty.
        /// </summary>
        [PLTSCategoryAttribute("CDRCATEGORY", 3, typeof(Resources))]
        [PLTSDisplayNameAttribute("CDROWNERDISPLAY", 2, typeof(Resources))]
        [PLTSDescriptionAttribute("CDROWNERDESCRIPTION", typeof(Resources))]
        [TypeConverter(typeof(CDBOwnersConverter))]
        [Browsable(true)]
        [ReadOnly(false)]
        public string CDROwner
        {
            get { return m_strNISOwner; }
            set { m_strNISOwner = value; }
        }

        /// <summary>
        /// Exposes the open workspace so WorkspaceTypeStringConverter can show its kind; it has no
        /// setter, so the row cannot change the workspace.
        /// </summary>
        [PLTSCategoryAttribute("CDRCATEGORY", 3, typeof(Resources))]
        [PLTSDisplayNameAttribute("CDRWORKSPACETYPEDISPLAY", 3, typeof(Resources))]
        [PLTSDescriptionAttribute("CDRWORKSPACETYPEDESCRIPTION", typeof(Resources))]
        [TypeConverter(typeof(WorkspaceTypeStringConverter))]
        [Browsable(true)]
        [ReadOnly(false)]
        public IWorkspace CDRWorkspaceType
        {
            get
            {
                return m_ipNISWorkspace;
            }
        }

        /// <summary>
        /// Hidden list used only as the source of the owner drop-down in CDBOwnersConverter.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(false)]
        public StringCollection CDROwners
        {
            get { return m_oNISOwnersCollection; }
        }

        /// <summary>
        /// No setter; the value comes from SetUpCDRProperties, and the converter shows a not-set
        /// text while no workspace is held.
        /// </summary>
        [PLTSCategoryAttribute("CDRCATEGORY", 3, typeof(Resources))]
        [PLTSDisplayNameAttribute("CDRPRIVILEGESDISPLAY", 4, typeof(Resources))]
        [PLTSDescriptionAttribute("CDRPRIVILEGESDESCRIPTION", typeof(Resources))]
        [TypeConverter(typeof(CDBWorkspacePrivilegesConverter))]
        [Browsable(true)]
        [ReadOnly(false)]
        public bool CDRPrivileges
        {
            get { return m_boolNISPrivileges; }
        }

        #endregion

        /// <summary>
        /// Throws on a null entry. The rest of the constructor configures the grid attributes first
        /// and only then loads the entry's property set.
        /// </summary>
        public NauticalEnvironmentProperties(IPCatEntry ipPCatEntry)
        {
            if (ipPCatEntry == null)
                throw (new Exception("Invalid argument!"));

            m_ipPCatEntry = ipPCatEntry;

            IArcApplicationProperties pArcApp = new ArcApplicationPropertiesClass();

            // The catalog environment is found by component name in the production framework
            // extension's product library; only its administrator flag is used here.
            IPCatEnvironment pEnv = (pArcApp.ExtensionManager.FindExtension(Constants.HC_PRODUCTIONFRAMEWORK_EXTENSION_NAME) as IFrameworkExtension).ProductLibrary.FindComponentByName("PCatEnvironment") as IPCatEnvironment;

            // This block will make the ArcGIS Maritime - Nautical Solution entry the property "CDRWorkspace" readonly, which
            // prevents the user from copying and pasting onto this entry - but allows the copy and paste
            // onto the rest of the tree
            // The attributes keep their value in a private field (a property's backing field on Mono).
            ReadOnlyAttribute oCDRReadOnlyAttr = (ReadOnlyAttribute)TypeDescriptor.GetProperties(this.GetType())["CDRWorkspace"].Attributes[typeof(ReadOnlyAttribute)];
            // The attribute objects come from the type's cached descriptors and are shared by
            // later lookups, so writing the field changes what the grid shows for every instance;
            // each new instance therefore sets it again.
            FieldInfo CDRWorkspaceReadOnlyField = oCDRReadOnlyAttr.GetType().GetField("isReadOnly", BindingFlags.Instance | BindingFlags.NonPublic)
                ?? oCDRReadOnlyAttr.GetType().GetField("<IsReadOnly>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
            ReadOnlyAttribute oCDROwnerReadOnlyAttr = (ReadOnlyAttribute)TypeDescriptor.GetProperties(this.GetType())["CDROwner"].Attributes[typeof(ReadOnlyAttribute)];
            FieldInfo CDROwnerReadOnlyField = oCDROwnerReadOnlyAttr.GetType().GetField("isReadOnly", BindingFlags.Instance | BindingFlags.NonPublic)
                ?? oCDROwnerReadOnlyAttr.GetType().GetField("<IsReadOnly>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);

            // The workspace and owner rows are locked when the entry sits below production level
            // for a non-administrator, or when the tree reports it as not editable; otherwise both
            // are unlocked explicitly, because the shared flag may still hold a previous
            // instance's value.
            if (((int)m_ipPCatEntry.PCatID.EntryLevel < (int)PCatEntryLevel.pcatEntryLevelProduction && pEnv.IsAdministrator == false) ||
                PNTreeNodeUtils.IsEditable(m_ipPCatEntry) == false)
            {
                CDRWorkspaceReadOnlyField.SetValue(oCDRReadOnlyAttr, true);
                CDROwnerReadOnlyField.SetValue(oCDROwnerReadOnlyAttr, true);
            }
            else
            {
                CDRWorkspaceReadOnlyField.SetValue(oCDRReadOnlyAttr, false);
                CDROwnerReadOnlyField.SetValue(oCDROwnerReadOnlyAttr, false);
            }

            // Handle UseBSB being visible and editable on Chart Class level of the PCAT tree only. Works consistently
            // with the NIS properties which are visible/invisible only at certain PCAT levels.
            PropertyDescriptor oUseBSBPropDesc = TypeDescriptor.GetProperties(this.GetType())["UseBSB"];
            // Browsable is written through its private field as well, trying the same two kinds of
            // field name.
            BrowsableAttribute oUseBSBReadOnlyAttr = (BrowsableAttribute)oUseBSBPropDesc.Attributes[typeof(BrowsableAttribute)];
            FieldInfo oUseBSBField = oUseBSBReadOnlyAttr.GetType().GetField("browsable", BindingFlags.Instance | BindingFlags.NonPublic)
                ?? oUseBSBReadOnlyAttr.GetType().GetField("<Browsable>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);

            // Only a catalog class can qualify; its solution type is derived from the entry and
            // tested for a chart type.
            if (m_ipPCatEntry is IPCatClass)
            {
                NauticalEngineUtilsClass udtNautEngUtilsCls = new NauticalEngineUtilsClass();
                pltsSolution udtSolType = udtNautEngUtilsCls.GetSolutionTypeFromPCatEntry(m_ipPCatEntry);
                if (udtNautEngUtilsCls.IsChartType(udtSolType))
                {
                    m_bIsChartClassPCatEntry = true;
                    // Show BSB option
                    oUseBSBField.SetValue(oUseBSBReadOnlyAttr, true);

                    // UseBSB's read-only flag follows only the editability check, without the
                    // level and administrator test used for the workspace rows.
                    ReadOnlyAttribute oUseBSBReadOnlyAttr2 = (ReadOnlyAttribute)oUseBSBPropDesc.Attributes[typeof(ReadOnlyAttribute)];
                    FieldInfo oUseBSBField2 = oUseBSBReadOnlyAttr2.GetType().GetField("isReadOnly", BindingFlags.Instance | BindingFlags.NonPublic)
                ?? oUseBSBReadOnlyAttr2.GetType().GetField("<IsReadOnly>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);

                    if (PNTreeNodeUtils.IsEditable(m_ipPCatEntry))
                    {
                        // Editable
                        oUseBSBField2.SetValue(oUseBSBReadOnlyAttr2, false);
                    }
                    else
                    {
                        oUseBSBField2.SetValue(oUseBSBReadOnlyAttr2, true);
                    }
                }
                else
                {
                    // Hide BSB option for any other classes
                    oUseBSBField.SetValue(oUseBSBReadOnlyAttr, false);
                }
            }
            else
            {
                // Hide BSB option for entries other than the Chart Class
                oUseBSBField.SetValue(oUseBSBReadOnlyAttr, false);
            }

            // The property set load swallows any failure, and a null result is replaced by an
            // empty set, so Save always has a set to write into.
            m_ipPLTSUtils = new PLTSUtilsClass();
            m_ipNauticalPLProperyManager = new NauticalPLPropertyManagerClass();
            try
            {
                m_ipPCatEntryPropertySet = m_ipNauticalPLProperyManager.GetNauticalPLEntryProperties(m_ipPCatEntry);
            }
            catch
            {
            }
            if (m_ipPCatEntryPropertySet == null)
                m_ipPCatEntryPropertySet = new PropertySetClass();
        }

        /// <summary>
        /// Returns the entry passed to the constructor.
        /// </summary>
        public IPCatEntry GetPCatEntry()
        {
            return m_ipPCatEntry;
        }

        ///<summary>Refresh property values by loading the CDRWorkspace and CDROwner properties from
        /// the PCat entry's PropertySet.</summary>
        public void RefreshPropertyValues()
        {
            // Hourglass cursor is shown while property sets are read, which may involve several
            // parent entries.
            IMouseCursor ipMouseCursor = NauticalUtils.SetHourglassMouseCursor();
            try
            {
                // Reloads from the entry so values saved since construction are picked up; a
                // failure leaves null, which GetNISProperty treats as a signal to look at the
                // parent.
                m_ipPCatEntryPropertySet = m_ipNauticalPLProperyManager.GetNauticalPLEntryProperties(m_ipPCatEntry);
            }
            catch
            {
                m_ipPCatEntryPropertySet = null;
            }
            // Runs before the empty fallback set is created below, so a failed load walks up the
            // tree instead of stopping at an empty set.
            GetNISProperty();

            if (m_ipPCatEntryPropertySet != null)
            {
                object oNames, oValues;

                m_ipPCatEntryPropertySet.GetAllProperties(out oNames, out oValues);

                string[] strNames = oNames as string[];
                // A missing key means false; a stored value is cast directly to bool.
                if (strNames.Contains<string>(Constants.USE_BSB))
                {
                    this.UseBSB = (bool)m_ipPCatEntryPropertySet.GetProperty(Constants.USE_BSB);
                }
                else
                {
                    this.UseBSB = false;
                }
            }
            else
            {
                // The empty set keeps Save usable after a failed load.
                m_ipPCatEntryPropertySet = new PropertySetClass();
            }

            // Release mouse.
            Marshal.FinalReleaseComObject(ipMouseCursor);
            ipMouseCursor = null;
        }

        ///<summary>Load the CDRWorkspace and CDROwner properties from the pCatEntry property set.</summary>
        private void GetNISProperty()
        {
            // Resetting first goes through the setter, so any held workspace is dropped and the
            // owner cleared; the empty old path then makes any workspace found below count as new.
            CDRWorkspace = null;
            CDROwner = "";

            IPropertySet ipPropSet = m_ipPCatEntryPropertySet;
            IPCatEntry ipEntry = m_ipPCatEntry;
            bool boolRequiredPropertiesFound = false;
            // Walks from the entry toward the root; each pass either finds a set holding the
            // workspace key with a non-null blob and stops, or moves to the parent. For example,
            // entry without the key, parent with a null blob, grandparent with a blob: two moves
            // up, then the grandparent supplies workspace and owner. Reaching the root without a
            // match leaves the workspace null and the owner empty.
            while (ipEntry != null && boolRequiredPropertiesFound == false)
            {
                if (ipPropSet == null)
                {
                    // Psuedo-up the property set by going to the parent.
                    ipEntry = ipEntry.ParentEntry;
                    if (ipEntry != null)
                    {
                        ipPropSet = m_ipNauticalPLProperyManager.
                            GetNauticalPLEntryProperties(ipEntry);
                    }
                    else
                    {
                        ipPropSet = null;
                    }
                    // continue re-tests the loop condition, which ends the walk once the parent is
                    // null.
                    continue;
                }

                object oNames, oValues;
                ipPropSet.GetAllProperties(out oNames, out oValues);
                string[] strName = oNames as string[];
                // A set without the workspace key sends the walk to the parent, in the else branch
                // below.
                if (strName.Contains<string>(Constants.PM_PROPERTY_CDR_WORKSPACE))
                {
                    IPersistStreamHelper pPersistStreamHelper = new PersistStreamHelperClass();

                    // The blob is the byte form written by Save; a null value counts as not set,
                    // and the search continues upward.
                    byte[] oBlob = (byte[])ipPropSet.GetProperty(Constants.PM_PROPERTY_CDR_WORKSPACE);
                    if (oBlob == null)
                    {
                        // Move up the tree.
                        ipEntry = ipEntry.ParentEntry;
                        if (ipEntry != null)
                        {
                            ipPropSet = m_ipNauticalPLProperyManager.
                                GetNauticalPLEntryProperties(ipEntry);
                        }
                        else
                        {
                            ipPropSet = null;
                        }
                        continue;
                    }
                    // Marked found before decoding, so the walk stops at this entry even if the
                    // blob does not yield a name.
                    boolRequiredPropertiesFound = true;
                    IMemoryBlobStream pMemoryBlobStream = new MemoryBlobStreamClass();
                    // Reverse of Save: the bytes are loaded into a memory stream and the persisted
                    // name object is read back; passing the first element by ref means an empty
                    // array throws at the index.
                    pMemoryBlobStream.ImportFromMemory(ref oBlob[0], (uint)oBlob.Length);
                    IName ipWorkspaceName = pPersistStreamHelper.ReadObject(pMemoryBlobStream) as IName;

                    // If the object read back is not a name, neither workspace nor owner is set,
                    // and the walk still ends here.
                    if (ipWorkspaceName != null)
                    {
                        try
                        {
                            // Paths are compared so the setter, which opens the workspace and is
                            // where failures come from, runs only for a different path.
                            string strOldCDRWorkspacePathName = (CDRWorkspace != null) ? CDRWorkspace.PathName : "";
                            IWorkspaceName ipNewCDRWorkspaceName = ipWorkspaceName as IWorkspaceName;
                            string strNewCDRWorkspacePathName = ipNewCDRWorkspaceName.PathName;
                            if (strOldCDRWorkspacePathName != strNewCDRWorkspacePathName)
                            {
                                CDRWorkspace = ipNewCDRWorkspaceName;
                            }
                        }
                        catch (Exception)
                        {
                            // On failure the workspace is cleared and a message box reports it;
                            // the owner is still read below.
                            CDRWorkspace = null;
                            MessageBox.Show(null, Resources.ErrorCantOpenCDRWorkspace, Constants.PM_PROJECT_NAUTICAL_PROPERTIES, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // The owner comes from the same set as the workspace and is read after the
                        // workspace setter ran, so a stored owner overrides one that
                        // SetUpCDRProperties may have picked.
                        if (strName.Contains<string>(Constants.PM_PROPERTY_CDR_OWNER))
                        {
                            CDROwner = (string)ipPropSet.GetProperty(Constants.PM_PROPERTY_CDR_OWNER);
                        }
                        else
                        {
                            CDROwner = "";
                        }
                    }
                }
                else
                {
                    // Attempt to look further up the tree.
                    ipEntry = ipEntry.ParentEntry;
                    if (ipEntry != null)
                    {
                        ipPropSet = m_ipNauticalPLProperyManager.
                            GetNauticalPLEntryProperties(ipEntry);
                    }
                    else
                    {
                        ipPropSet = null;
                    }
                }
            } // While
        }

        /// <summary>
        /// Writes the current values into this entry's working set and then to the entry itself;
        /// nothing reaches the entry before the final write.
        /// </summary>
        public void Save()
        {
            if (CDRWorkspace != null)
            {
                // Only a value that also implements IName is persisted; otherwise the workspace
                // key keeps whatever the working set already held.
                IName pName = CDRWorkspace as IName;
                if (pName != null)
                {
#pragma warning disable 618
                    PersistStreamHelperClass pPersistStreamHelper = new PersistStreamHelperClass();
#pragma warning restore 618
                    IMemoryBlobStream mbStream = new MemoryBlobStreamClass();
                    // Persists the name into a memory stream; the returned byte count must equal
                    // the stream size, or the save stops before anything, owner and UseBSB
                    // included, is written to the entry.
                    uint size = pPersistStreamHelper.SaveObject(mbStream, pName as IPersist);

                    if (mbStream.Size != size)
                    {
                        MessageBox.Show(Resources.FailedToSaveNISWorkspace, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, new Exception("Failed to save NIS workspace"));
                        return;
                    }
                    object vStream;
                    (mbStream as IMemoryBlobStreamVariant).ExportToVariant(out vStream);

                    // The variant exported from the stream is a byte array, the same form
                    // GetNISProperty decodes.
                    byte[] oStream = (byte[])vStream;
                    m_ipPCatEntryPropertySet.SetProperty(Constants.PM_PROPERTY_CDR_WORKSPACE, oStream);
                }
            }
            else
            {
                // Blank the cdr workspace property.
                m_ipPCatEntryPropertySet.SetProperty(Constants.PM_PROPERTY_CDR_WORKSPACE, null);
            }
            // Null and empty owners are both stored as an empty string.
            if (CDROwner != null && CDROwner != "")
            {
                m_ipPCatEntryPropertySet.SetProperty(Constants.PM_PROPERTY_CDR_OWNER, CDROwner);
            }
            else
            {
                // Blank the cdr owner property.
                m_ipPCatEntryPropertySet.SetProperty(Constants.PM_PROPERTY_CDR_OWNER, "");
            }
            // For entries that are not chart classes the UseBSB key keeps whatever the loaded set
            // held.
            if (m_bIsChartClassPCatEntry)
            {
                m_ipPCatEntryPropertySet.SetProperty(Constants.USE_BSB, UseBSB);
            }
            m_ipNauticalPLProperyManager.WriteNauticalPLPropertiesToEntry(m_ipPCatEntry, m_ipPCatEntryPropertySet);
        }

        /// <summary>
        /// Derives privileges and candidate owners from the version table in the held workspace;
        /// with no workspace it only clears the owner. Any exception goes to the shared handler and
        /// leaves the earlier values in place.
        /// </summary>
        private void SetUpCDRProperties()
        {
            try
            {
                if (m_ipNISWorkspace != null)
                {
                    // A null qualified table name or dataset name means the table was not found,
                    // and nothing is updated.
                    string strTableName = GeodatabaseUtilities.Workspace_GetQualifiedTableName(m_ipNISWorkspace, Constants.HC_TABLE_DATAMODELVERSION);
                    if (strTableName != null)
                    {
                        IDatasetName ipDatasetName = GeodatabaseUtilities.Workspace_OpenDatasetName(m_ipNISWorkspace, strTableName);
                        if (ipDatasetName != null)
                        {
                            ITable ipTable = (ipDatasetName as IName).Open() as ITable;
                            m_boolNISPrivileges = m_ipPLTSUtils.Table_IsEditable(ipTable);
                            // Owners are listed from the table's workspace, which GetTableOwners
                            // reaches through the opened table.
                            m_oNISOwnersCollection = this.GetTableOwners(ipTable);
                            // With exactly one candidate it is chosen automatically; with none or
                            // several the current owner is kept.
                            if (m_oNISOwnersCollection.Count == 1)
                            {
                                this.CDROwner = m_oNISOwnersCollection[0];
                            }
                        }
                    }
                }
                else
                {
                    CDROwner = null;
                }
            }
            catch (Exception ex)
            {
                // Errors from opening the table or reading owners are reported through the handler
                // instead of reaching the property setter.
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Lists the owners that have their own copy of the given table. Candidates are gathered
        /// from the owners of every domain in the workspace, without duplicates, and each is kept
        /// only if a table of the same unqualified name exists under it. A null table returns null.
        /// </summary>
        private StringCollection GetTableOwners(ITable ipTable)
        {
            StringCollection oOwnersCollection = null;
            try
            {
                if (ipTable != null)
                {
                    IDataset ipTableDataset = (IDataset)ipTable;
                    IWorkspace ipWorkspace = ipTableDataset.Workspace;
                    IEnumDomain ipEnumDomain = ((IWorkspaceDomains2)ipWorkspace).Domains;
                    StringCollection oAllOwnersCollection = new StringCollection();
                    ipEnumDomain.Reset();
                    IDomain ipDomain = ipEnumDomain.Next();
                    while (ipDomain != null)
                    {
                        if (!oAllOwnersCollection.Contains(ipDomain.Owner))
                        {
                            oAllOwnersCollection.Add(ipDomain.Owner);
                        }
                        ipDomain = ipEnumDomain.Next();
                    }

                    // Exceptions before this point return null; later ones return the owners
                    // collected so far.
                    oOwnersCollection = new StringCollection();
                    string strDatabaseName = this.GetDatabaseName(ipTable);
                    ISQLSyntax ipSQLSyntax = (ISQLSyntax)ipWorkspace;
                    string strQualifiedName;
                    // Strips any qualifier: for "OWNER.TBL" the last dot is at 5, so the substring
                    // starts at 6 with length 9 - 5 - 1 = 3, giving "TBL"; a name without a dot
                    // gives -1 and keeps the whole name.
                    int indexOfLastDot = ipTableDataset.Name.LastIndexOf('.');
                    string strTableNameWithoutOwner = ipTableDataset.Name.Substring(indexOfLastDot + 1,
                        ipTableDataset.Name.Length - indexOfLastDot - 1);
                    IWorkspace2 ipWorkspace2 = (IWorkspace2)ipWorkspace;
                    foreach (string strOwner in oAllOwnersCollection)
                    {
                        // The database part from GetDatabaseName is combined with each candidate
                        // owner using the workspace's own SQL syntax.
                        strQualifiedName = ipSQLSyntax.QualifyTableName(strDatabaseName, strOwner,
                            strTableNameWithoutOwner);
                        // Only table datasets are checked, so an owner with another kind of
                        // dataset under that name is not listed.
                        if (ipWorkspace2.get_NameExists(esriDatasetType.esriDTTable, strQualifiedName))
                        {
                            oOwnersCollection.Add(strOwner);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return oOwnersCollection;
        }

        /// <summary>
        /// Returns the database part of the table's fully qualified name, or null when the table is
        /// null or any step throws.
        /// </summary>
        private string GetDatabaseName(ITable ipTable)
        {
            string strDBName = null;
            try
            {
                if (ipTable != null)
                {
                    IDataset ipTableDataset = (IDataset)ipTable;
                    IWorkspace ipWorkspace = ipTableDataset.Workspace;
                    ISQLSyntax ipSQLSyntax = (ISQLSyntax)ipWorkspace;
                    string TableName = ipTableDataset.Name;
                    TableName = TableName.Substring(TableName.LastIndexOf('.') + 1);
                    // The unqualified name is resolved again in the workspace, so the parsed name
                    // carries the qualifiers the workspace itself uses.
                    string strResolvedTableName = m_ipPLTSUtils.Workspace_FindQualifiedDatasetName(ipWorkspace, esriDatasetType.esriDTTable, TableName);
                    string strID;
                    string strSchema;
                    // ParseTableName splits the resolved name into three parts; only the first is
                    // returned.
                    ipSQLSyntax.ParseTableName(strResolvedTableName, out strDBName, out strSchema, out strID);
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return strDBName;
        }

        #region inner classes
        /// <summary>
        /// Shows a workspace name as its path; any other value, null included, shows a prompt to
        /// click and edit.
        /// </summary>
        internal class WorkspaceStringConverter : StringConverter
        {
            public WorkspaceStringConverter()
                : base()
            {
            }
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true; // display drop down
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Conversion only yields strings, matching CanConvertTo.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (value != null && destinationType == typeof(string) && value is IWorkspaceName)
                {
                    return (value as IWorkspaceName).PathName;
                }
                return "Click to edit property";
            }
        }

        /// <summary>
        /// Modal editor for the workspace row, holding its own utility objects; its two private
        /// helpers create or upgrade a production database in a chosen workspace and return true
        /// when the operation was cancelled, rejected or failed.
        /// </summary>
        internal class CDRWorkspacePathEditor : UITypeEditor
        {
            IPLTSUtils m_ipPLTSUtils;
            INauticalEngineUtils m_ipNauticalEngineUtils;
            public CDRWorkspacePathEditor()
                : base()
            {
                m_ipPLTSUtils = new PLTSUtilsClass();
                m_ipNauticalEngineUtils = new NauticalEngineUtilsClass();
            }

            // Displays the UI for value selection.
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                // Uses the Modal value to display a modal dialog box.
                if (context.PropertyDescriptor.IsReadOnly == false)
                {
                    // Read-only rows get no edit button.
                    return UITypeEditorEditStyle.Modal;
                }
                else
                {
                    // We shouldn't get here - as the clicking event is shut down when read only.
                    return UITypeEditorEditStyle.None;
                }
            }

            /// <summary>
            /// Asks for confirmation and a configuration keyword, creates the production database
            /// schema in the workspace, then sets the default model version of a matching catalog
            /// class. Returns true on cancel, an invalid schema or a caught COM error; false on
            /// success or any other dialog result.
            /// </summary>
            private bool CreateCDRWorkspace(IWorkspace ipWorkspace, IProgressDialog2 ipProgressDialog,
                IStepProgressor ipStepProgressor, ITrackCancel ipTrackCancel, IGPMessages ipGPMessages,
                object value)
            {
                WorkspaceUpgradeDialog oDialog = new WorkspaceUpgradeDialog();
                oDialog.Initialize(ipWorkspace, Resources.CDRUpgradeDatabaseCaption, Resources.CDRUpgradeDatabaseConfirmation, true);
                DialogResult dlgResult = oDialog.ShowDialog();
                if (dlgResult == DialogResult.OK)
                {
                    // The progress dialog is created only after confirmation and linked to the
                    // cancel tracker that the create step receives.
                    ipProgressDialog = CDBDesktopUtilities.CreateCreateDialog(0, 1, false);
                    ipStepProgressor = ipProgressDialog as IStepProgressor;
                    ipTrackCancel.Progressor = ipStepProgressor;

                    ipProgressDialog.ShowDialog();
                    try
                    {
                        // The first table dataset supplies the name parts used below; a null or
                        // non-table result stops with an error and returns true.
                        IDataset ipDatasetTable = ipWorkspace.get_Datasets(esriDatasetType.esriDTTable).Next();
                        if (!(ipDatasetTable is ITable))
                        {
                            MessageBox.Show(Resources.PDUpgradeFailedInvalidSchema, Resources.PLCannotUpgrade, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ipProgressDialog.HideDialog();
                            return true;
                        }

                        // The second out value of ParseTableName is what both the create call and
                        // the later open use as the database name.
                        string strClassSchema, strTableName, strTableId;
                        (ipWorkspace as ISQLSyntax).ParseTableName(ipDatasetTable.Name, out strClassSchema, out strTableName, out strTableId);

                        // A one-entry solution list is passed to the create call.
                        IBSTRArray ipSolutions = new BSTRArrayClass();
                        ipSolutions.AddString("ArcGIS Maritime");

                        UpgradeUtilities.ProductionDatabase_CreateWorkspace(ipWorkspace, strTableName,
                            oDialog.ConfigurationKeyword, ipSolutions, ipGPMessages, ipTrackCancel);

                        IPropertyManager ipPropertyManager = new PropertyManagerClass();
                        // The property manager supplies the platform product table name; the
                        // default value of its PRSP field, converted to an integer, selects the
                        // solution value.
                        string strPlatformTableName = ipPropertyManager.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION,
                            Constants.PM_PROPERTY_PLTS_PRODUCT_TABLE);
                        IFields ipFields = m_ipPLTSUtils.Workspace_OpenTable(ipWorkspace, strPlatformTableName).Fields;
                        pltsSolution pltsSolution = (pltsSolution)Convert.ToInt32(ipFields.get_Field(ipFields.FindField("PRSP")).DefaultValue);

                        IFrameworkExtension ipProductionFramework = (new ArcApplicationPropertiesClass().ExtensionManager.FindExtension(
                            Constants.HC_PRODUCTIONFRAMEWORK_EXTENSION_NAME)) as IFrameworkExtension;
                        IPCatEnvironment pEnv = ipProductionFramework.ProductLibrary.FindComponentByName("PCatEnvironment") as IPCatEnvironment;

                        int iSolutionCollCount = pEnv.Solutions.Count;
                        bool boolBreakSolutionLoop = false;
                        // Searches every solution's related classes for the first class whose name
                        // matches the detected solution; the flag stops both loops after that
                        // match, whether or not a model version could be set.
                        for (int iSolution = 0; iSolution < iSolutionCollCount && !boolBreakSolutionLoop; iSolution++)
                        {
                            IPCatSolution pSol = (IPCatSolution)pEnv.Solutions.Entry(iSolution);
                            var count = pSol.RelatedClasses.Count;
                            for (var iClass = 0; iClass < count && !boolBreakSolutionLoop; iClass++)
                            {
                                IPCatClass pClass = (IPCatClass)pSol.RelatedClasses.Entry(iClass);
                                // Only two solution values can match; for any other value no class
                                // matches, no model version is set, and the creation still returns
                                // false as a success.
                                if ((pltsSolution == pltsSolution.pltsSolutionNIS && pClass.Name == "NIS") ||
                                    (pltsSolution == pltsSolution.pltsSolutionINIS && pClass.Name == "INIS"))
                                {
                                    boolBreakSolutionLoop = true;

                                    ICKBModelVersion ipDefaultModelVersion = pClass.DefaultDataModelVersion;
                                    if (ipDefaultModelVersion == null)
                                    {
                                        MessageBox.Show(Resources.ProductClassMissingDMV, Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                    else
                                    {
                                        // Opens the newly created production database so the
                                        // class's default model version can be made active in it.
                                        IProductionDatabase ipDatabase = new ProductionDatabaseWorkspaceFactoryClass().OpenFromWorkspace(ipWorkspace, strTableName);
                                        m_ipPLTSUtils.ProductionDatabase_SetActiveModelVersion(ipDatabase, ipProductionFramework.ProductLibrary, ipDefaultModelVersion);
                                    }
                                }
                            } // end for all the classes within the solution
                        } // end for all the solutions within the PCat environment
                        // successfully upgraded everything
                        ipProgressDialog.Description = Resources.CDRWorkspaceUpgradeFinish;
                        // Success sets a finish message; the finally block hides the dialog in
                        // every case.
                        ipProgressDialog.CancelEnabled = true;
                        return false;
                    }
                    catch (COMException ex)
                    {
                        // The error codes choose between the table-exists message and the
                        // schema-lock message; any other COM error shows nothing and still returns
                        // true. Exceptions of other types leave the method after the finally
                        // block.
                        if (unchecked((int)0x80040353) == ex.ErrorCode || unchecked((int)0x800473ED) == ex.ErrorCode)
                        {
                            MessageBox.Show(Resources.PDUpgradeFailedTableExistsError, Resources.PLCannotUpgrade, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else if (unchecked((int)0x80040216) == ex.ErrorCode)
                        {
                            CDBDesktopUtilities.ShowSchemaLockConflictMessage(false);
                        }
                        ipProgressDialog.HideDialog();
                        return true;
                    }
                    finally
                    {
                        ipProgressDialog.HideDialog();
                    }
                }
                else if (dlgResult == DialogResult.Cancel)
                {
                    // do nothing
                    return true;
                }
                // Reached only for dialog results other than OK and Cancel.
                return false;
            }

            /// <summary>
            /// Checks whether the workspace's production database is current and offers an upgrade
            /// when it is out of date. Returns true after a cancel or a caught COM error, false
            /// otherwise, including the unsupported case, where only a message is shown.
            /// </summary>
            private bool UpgradeCDRWorkspace(IProductionDatabaseWorkspaceFactory ipFactory, IWorkspace ipWorkspace,
                int iUpgradeCount, IProgressDialog2 ipProgressDialog, IStepProgressor ipStepProgressor,
                ITrackCancel ipTrackCancel, IGPMessages ipGPMessages, object value)
            {
                // Same name parsing as in CreateCDRWorkspace; here the first table dataset must
                // exist, since its Name is read without a check.
                IDataset ipDatasetTable = ipWorkspace.get_Datasets(esriDatasetType.esriDTTable).Next();
                string strClassSchema, strTableName, strTableId;
                (ipWorkspace as ISQLSyntax).ParseTableName(ipDatasetTable.Name, out strClassSchema, out strTableName, out strTableId);

                // Check if the workspace needs to be upgraded
                productionWorkspaceVersionStatus udtUpToDateState = ipFactory.IsUpToDate(ipWorkspace, strTableName);
                // Out of date is the only status that leads to an upgrade; up to date and any
                // other status reach default and return false.
                switch (udtUpToDateState)
                {
                    case productionWorkspaceVersionStatus.productionDBVersionNotSupported:
                        MessageBox.Show(Resources.CDRWorkspaceVersionNotSupported, Resources.CDRWorkspaceVersionNotSupportedCaption, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        break;
                    case productionWorkspaceVersionStatus.productionDBVersionOutOfDate:

                        WorkspaceUpgradeDialog oDialog = new WorkspaceUpgradeDialog();
                        oDialog.Initialize(ipWorkspace, Resources.CDRWorkspaceUpgradeCaption,
                            Resources.CDRWorkspaceUpgrade, true);
                        DialogResult dlgResult = oDialog.ShowDialog();

                        // On OK the progress dialog is sized from 0 to iUpgradeCount steps and
                        // tied to the cancel tracker.
                        if (dlgResult == DialogResult.OK)
                        {
                            // create the Progress dialog.
                            ipProgressDialog = CDBDesktopUtilities.CreateUpgradeDialog(0, Convert.ToInt32(iUpgradeCount), false);
                            ipStepProgressor = ipProgressDialog as IStepProgressor;
                            ipTrackCancel.Progressor = ipStepProgressor;
                            ipProgressDialog.ShowDialog();
                            IPropertyManager pPropMan = new PropertyManagerClass();
                            // The project-level workspace blob is saved first so the finally block
                            // can put it back whether the upgrade succeeds or throws; while the
                            // upgrade runs, the property points to this workspace.
                            IPersist ipPersistWSName = null;
                            // Back up the existing production database property.
                            if (pPropMan.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                                Constants.PM_PROPERTY_CDR_WORKSPACE))
                            {
                                ipPersistWSName = pPropMan.GetBlobProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                                    Constants.PM_PROPERTY_CDR_WORKSPACE);
                            }
                            try
                            {
                                IDataset pDataset = (IDataset)ipWorkspace;
                                // Action the upgrade.
                                // Switch in the new production database property.
                                if (pDataset.FullName != null)
                                {
                                    pPropMan.SetBlobProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                                        Constants.PM_PROPERTY_CDR_WORKSPACE, pDataset.FullName as IPersist);
                                }
                                // The upgrade receives the parsed database name, the keyword
                                // chosen in the dialog, and the message and cancel objects passed
                                // in.
                                UpgradeUtilities.ProductionDatabase_UpgradeWorkspace(ipWorkspace,
                                    strTableName, oDialog.ConfigurationKeyword,
                                    ipGPMessages, ipTrackCancel);
                            }
                            catch (COMException ex)
                            {
                                // The error codes choose a message for an existing table, a
                                // missing table or a schema lock conflict; for every COM error the
                                // dialog is hidden and true returned, after the finally block
                                // restores the property.
                                if (unchecked((int)0x80040353) == ex.ErrorCode)
                                {
                                    MessageBox.Show(Resources.PDUpgradeFailedTableExistsError,
                                        Resources.PLCannotUpgrade, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                if (unchecked((int)0x800473EC) == ex.ErrorCode)
                                {
                                    MessageBox.Show(Resources.PDUpgradeFailedMissingTable,
                                        Resources.PLCannotUpgrade, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else if (unchecked((int)0x80040216) == ex.ErrorCode)
                                {
                                    CDBDesktopUtilities.ShowSchemaLockConflictMessage(false);
                                }
                                ipProgressDialog.HideDialog();
                                return true;
                            }
                            finally
                            {
                                // Switch back the orginal production database property.
                                pPropMan.SetBlobProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                                    Constants.PM_PROPERTY_CDR_WORKSPACE, ipPersistWSName);
                            }

                            // Successfully upgraded so we get here.
                            ipProgressDialog.Description = Resources.CDRWorkspaceUpgradeFinish;
                            // The finish description is set just before the dialog is hidden.
                            ipProgressDialog.CancelEnabled = true;
                            ipProgressDialog.HideDialog();
                        }
                        else if (dlgResult == DialogResult.Cancel)
                        {
                            // do nothing
                            return true;
                        }
                        break;
                    default:
                        break;
                }
                // Reached after success, after an unsupported-version message, or after a dialog
                // result other than OK and Cancel.
                return false;
            }
        }

        /// <summary>
        /// Supplies the owner drop-down from the instance's CDROwners; for any other instance the
        /// base converter's list is used.
        /// </summary>
        internal class CDBOwnersConverter : PLTSBaseStringConverter
        {
            public CDBOwnersConverter()
                : base()
            {
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                NauticalEnvironmentProperties oNauticalEnvProperties = context.Instance as NauticalEnvironmentProperties;
                if (oNauticalEnvProperties != null)
                {
                    return new StandardValuesCollection(oNauticalEnvProperties.CDROwners);
                }
                else
                {
                    return base.GetStandardValues(context);
                }
            }
        }

        /// <summary>
        /// Shows a workspace's kind as a localized alias; the list is indexed by the workspace's
        /// Type value, so its order must follow the numeric order of that enumeration.
        /// </summary>
        internal class WorkspaceTypeStringConverter : StringConverter
        {
            private StringCollection m_oTypeAliasStringColl;
            public WorkspaceTypeStringConverter()
                : base()
            {
                m_oTypeAliasStringColl = new StringCollection();
                m_oTypeAliasStringColl.Add(Resources.NauticalPropertyWSTypeFileSystem);
                m_oTypeAliasStringColl.Add(Resources.NauticalPropertyWSTypeLocal);
                m_oTypeAliasStringColl.Add(Resources.NauticalPropertyWSTypeRemote);
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return true;
                }
                return (base.CanConvertTo(context, destinationType));
            }
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (value != null && destinationType == typeof(string) && value is IWorkspace)
                {
                    // For example, a Type value of 1 picks the second alias, the local one; a
                    // value above 2 is outside the list and throws.
                    return m_oTypeAliasStringColl[Convert.ToInt32((value as IWorkspace).Type)];
                }
                // Null and non-workspace values show the not-set text.
                return Resources.NauticalPropertyWorkspaceNotSet;
            }
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
            /// <summary>
            /// The drop-down lists the three aliases, but the row has no setter, so a choice does
            /// not change the workspace.
            /// </summary>
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new StandardValuesCollection(m_oTypeAliasStringColl);
            }
        }

        /// <summary>
        /// Turns the privileges flag into text: false converts to index 0, the read-only text, and
        /// true to index 1, the read-write text.
        /// </summary>
        internal class CDBWorkspacePrivilegesConverter : StringConverter
        {
            private string[] m_strPrivileges;
            public CDBWorkspacePrivilegesConverter()
                : base()
            {
                m_strPrivileges = new string[]{Resources.NauticalPropertyPrivilegesReadOnly,
                    Resources.NauticalPropertyPrivilegesReadWrite};
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return true;
                }
                return (base.CanConvertTo(context, destinationType));
            }

            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (value is bool && destinationType == typeof(string))
                {
                    // Requires the grid context to hold a NauticalEnvironmentProperties; while no
                    // workspace is set, the flag is ignored and the not-set text is shown.
                    if ((context.Instance as NauticalEnvironmentProperties).CDRWorkspace == null)
                    {
                        return Resources.NauticalPropertyWorkspaceNotSet;
                    }
                    return m_strPrivileges[Convert.ToInt32(value)];
                }
                // Non-bool values and other target types fall back to the base string conversion.
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
        #endregion
    }
}
