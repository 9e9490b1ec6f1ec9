// Stand-in for the vendor framework's product library: a workspace whose PCAT_INSTANCE class is the product catalog.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class ProductLibraryClass : IProductLibrary
    {
        private IPCatEnvironment m_ipPCatEnvironment;

        private IPLEnvironment m_ipPLEnvironment;

        /// <summary>A library to be initialized with its owner and workspace.</summary>
        public ProductLibraryClass()
        {
            Owner = string.Empty;
        }

        public ProductLibraryClass(IWorkspace ipWorkspace, string sOwner)
        {
            Workspace = ipWorkspace;
            Owner = sOwner ?? string.Empty;
        }

        public IWorkspace Workspace { get; private set; }

        public string Owner { get; private set; }

        /// <summary>The product catalog environment, the library environment and the data model versions (asked for by
        /// their component names); no other component.</summary>
        public object FindComponentByName(string sName)
        {
            if (sName == "CKBModelVersionManager")
                return new CKBModelVersionManagerClass(Workspace);
            if (sName == "PLEnvironment")
            {
                if (m_ipPLEnvironment == null)
                    m_ipPLEnvironment = new PLEnvironmentClass(Workspace);
                return m_ipPLEnvironment;
            }
            if (sName == "PNEnvironment")
                return new PNEnvironmentClass();
            if (sName == "PCatEnvironment")
            {
                if (m_ipPCatEnvironment == null)
                    m_ipPCatEnvironment = new PCatEnvironmentClass(Workspace);
                return m_ipPCatEnvironment;
            }
            return null;
        }

        /// <summary>The library's components, found by name as FindComponentByName finds them.</summary>
        public IComponentManager ComponentManager { get { return new ComponentManagerClass(this); } }

        public void Initialize(string sOwner, IWorkspace ipWorkspace)
        {
            Owner = sOwner ?? string.Empty;
            Workspace = ipWorkspace;
            Refresh();
        }

        /// <summary>The library's table of that name.</summary>
        public ITable OpenTable(string sName)
        {
            return ((IFeatureWorkspace)Workspace).OpenTable(sName);
        }

        /// <summary>The catalog and files are read again when next asked for.</summary>
        public void Refresh()
        {
            m_ipPCatEnvironment = null;
            m_ipPLEnvironment = null;
        }

        /// <summary>Writes the catalog's changes (product aliases) and saves the library's store.</summary>
        public void Save(ESRI.ArcGIS.esriSystem.ITrackCancel ipTrackCancel, IGPMessages ipMessages)
        {
            PCatEnvironmentClass oPCat = m_ipPCatEnvironment as PCatEnvironmentClass;
            if (oPCat != null)
                oPCat.Save();
            GdbStore.Save(Workspace);
        }

        IProductComponent IProductEnvironment.FindComponentByName(string sName)
        {
            return FindComponentByName(sName) as IProductComponent;
        }
    }
}
