// Stand-in for the vendor product catalog's entries: one node of the solution / class / series / product / instance tree.
// An entry is of its level only (a product is an IPCatProduct and no IPCatClass): Create makes the level's class.
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public class PCatEntryClass : IPCatEntry, IPCatSpatialReference, IProductEntry
    {
        private readonly PCatEntryCollection m_children = new PCatEntryCollection();
        private readonly PCatEntryCollection m_aois = new PCatEntryCollection();

        public PCatEntryClass(pcatEntryLevel eLevel, string sName, IPCatID ipPCatID, PCatEntryClass pParent)
        {
            Level = eLevel;
            Name = sName;
            PCatID = ipPCatID;
            Parent = pParent;
            if (pParent != null)
                pParent.m_children.Add(this);
        }

        /// <summary>An entry of the level: a solution, class, series, product or instance.</summary>
        public static PCatEntryClass Create(pcatEntryLevel eLevel, string sName, IPCatID ipPCatID, PCatEntryClass pParent)
        {
            switch (eLevel)
            {
                case pcatEntryLevel.pcatEntryLevelSolution: return new PCatSolutionEntryClass(sName, ipPCatID, pParent);
                case pcatEntryLevel.pcatEntryLevelClass: return new PCatClassEntryClass(sName, ipPCatID, pParent);
                case pcatEntryLevel.pcatEntryLevelSeries: return new PCatSeriesEntryClass(sName, ipPCatID, pParent);
                case pcatEntryLevel.pcatEntryLevelProduct: return new PCatProductEntryClass(sName, ipPCatID, pParent);
                case pcatEntryLevel.pcatEntryLevelInstance: return new PCatInstanceEntryClass(sName, ipPCatID, pParent);
                default: return new PCatEntryClass(eLevel, sName, ipPCatID, pParent);
            }
        }

        public pcatEntryLevel Level { get; private set; }
        public PCatEntryClass Parent { get; private set; }
        public string Name { get; private set; }
        public IPCatID PCatID { get; private set; }

        /// <summary>The product's ID (its PCat ID).</summary>
        public IPCatID ID { get { return PCatID; } }

        /// <summary>The child entries (classes of a solution, series of a class, ...).</summary>
        public PCatEntryCollection Children { get { return m_children; } }

        public void AddAOI(IPCatAOI ipAOI) { m_aois.Add(ipAOI); }

        public IPCatClassCollection RelatedClasses { get { return m_children; } }
        public IPCatSeriesCollection RelatedSeries { get { return m_children; } }
        public IPCatProductCollection RelatedProducts { get { return m_children; } }
        public IPCatInstanceCollection RelatedInstances { get { return m_children; } }
        public IPCatAOICollection RelatedAOIs { get { return m_aois; } }

        public IPCatClass ParentClass { get { return Parent as IPCatClass; } }
        public IPCatSeries ParentSeries { get { return Parent as IPCatSeries; } }
        public IPCatProduct ParentProduct { get { return Parent as IPCatProduct; } }
        public IPCatEntry ParentEntry { get { return Parent; } }

        public IPCatClass GetClassByName(string sName)
        {
            for (int i = 0; i < m_children.Count; i++)
            {
                IPCatClass ipClass = ((IPCatClassCollection)m_children).Item(i);
                if (string.Equals(ipClass.Name, sName, System.StringComparison.OrdinalIgnoreCase))
                    return ipClass;
            }
            return null;
        }

        /// <summary>The series' product of that name, or null.</summary>
        public IPCatProduct GetProductByName(string sName)
        {
            for (int i = 0; i < m_children.Count; i++)
            {
                IPCatProduct ipProduct = ((IPCatProductCollection)m_children).Item(i);
                if (string.Equals(ipProduct.Name, sName, System.StringComparison.OrdinalIgnoreCase))
                    return ipProduct;
            }
            return null;
        }

        /// <summary>The instance's spatial reference: that of its first AOI.</summary>
        internal IPCatSpatialReference InstanceSpatialReference { get { return m_aois.Count > 0 ? this : null; } }

        ISpatialReference IPCatSpatialReference.SpatialReference
        {
            get
            {
                IGeometry ipShape = ((IPCatAOICollection)m_aois).Item(0).Shape;
                return ipShape == null ? null : ipShape.SpatialReference;
            }
        }

        public override string ToString() { return Name; }

        /// <summary>The instance's description; empty unless set.</summary>
        public string Description { get; set; } = "";
        /// <summary>The product's type; none unless set.</summary>
        public IPCatEntryType ProductType { get; set; }

        /// <summary>The environment the entry was read into (the library's files of the entry).</summary>
        internal PCatEnvironmentClass Environment { get; set; }

        private string m_sAlias;
        private IPCatClassVersion m_ipClassVersion;

        /// <summary>The entry's alias (its name unless one is stored or set); a set alias is written when the library is saved.</summary>
        public string Alias
        {
            get { return string.IsNullOrEmpty(m_sAlias) ? Name : m_sAlias; }
            set
            {
                m_sAlias = value;
                AliasChanged = true;
            }
        }

        internal bool AliasChanged { get; set; }

        /// <summary>The alias read from the catalog.</summary>
        internal void SetStoredAlias(string sAlias) { m_sAlias = sAlias; }

        /// <summary>The product's reference code; empty unless stored.</summary>
        public string ReferenceCode { get; set; } = "";

        /// <summary>The product's map document: its related library file (.mxd), or null.</summary>
        public ICKBFile MXD { get { return Environment == null ? null : Environment.FindFile(this, ".mxd"); } }

        /// <summary>The instance's database: its related library file (a zipped file geodatabase, .zip), or null.</summary>
        public ICKBDatabase Database
        {
            get
            {
                ICKBFile ipFile = Environment == null ? null : Environment.FindFile(this, ".zip");
                return ipFile == null ? null : new CKBDatabaseClass(ipFile);
            }
        }

        /// <summary>The class's current version.</summary>
        public IPCatClassVersion DefaultClassVersion
        {
            get { return m_ipClassVersion ?? (m_ipClassVersion = new PCatClassVersionClass(Name)); }
        }

        /// <summary>The class's data model version: the stand-in library keeps no data models, so none.</summary>
        public ICKBModelVersion DefaultDataModelVersion { get { return null; } }

        /// <summary>Undoes the check-out of the product's map document and of its instances' databases.</summary>
        public void UndoCheckOut(ESRI.ArcGIS.esriSystem.ITrackCancel ipTrackCancel, ESRI.ArcGIS.Geodatabase.IGPMessages ipMessages)
        {
            ICKBFile ipMXD = MXD;
            if (ipMXD != null && ipMXD.Status == ckbFileStatus.ESRIProductionCKBFileCheckedOut)
                ipMXD.UndoCheckOut();
            for (int i = 0; i < m_children.Count; i++)
            {
                ICKBDatabase ipDatabase = ((IPCatInstanceCollection)m_children).Item(i).Database;
                if (ipDatabase != null && ipDatabase.Database.Status == ckbFileStatus.ESRIProductionCKBFileCheckedOut)
                    ipDatabase.Database.UndoCheckOut();
            }
        }
    }
}
