/*
 * Registers a COM-visible tool-options command in the CDB tool options category. Its caption,
 * name, message and bitmap come from resources. Enabled and Apply defer to the base class, and
 * DisplayConfigForm reports OK without showing any form. The private helpers work against the
 * production framework's product library. They find CKB files by name regardless of case, and
 * delete a CKB file together with its product catalog relationships before saving the library.
 * They also read the connected user and work out the owner of the S-57 product table. Finally,
 * they check whether the current user is a product catalog administrator and reach the framework
 * extension and its CKB file manager.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Display;
using System.Timers;

using ESRI.Production.Engine;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Desktop;
using ESRI.Production.Nautical.Common.Desktop;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Common.Controls;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands
{
    [Guid("E1597197-4678-4608-9933-1D5C58A407FD")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Commands.CDROwnerToolOptionsCommand")]
    [ComVisible(true)]
    public class CDROwnerToolOptionsCommand : ESRI.Production.Desktop.BaseCDBToolOptionsCommand
    {
        private string m_sCommandName;
        private string m_sCommandMessage;

        public CDROwnerToolOptionsCommand()
        {
            this.m_sCommandName = Resources.CDROwner_CommandName;
            this.m_sCommandMessage = Resources.CDROwner_CommandMessage;

            this.m_caption = m_sCommandName;
            this.m_name = m_sCommandName;
            this.m_message = m_sCommandMessage;
            // This category string groups the command with the other CDB tool options commands
            // when commands are listed by category.
            this.m_category = "PLTS CDB Tool Options Commands";
            this.m_bitmap = Resources.ProductLibraryConfigureSetCDROwnerWorkspace2;
        }

        #region BaseCommand Overrides

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
        }

        public override void Apply()
        {
            base.Apply();
        }

        /// <summary>
        /// OK is returned immediately, so no configuration dialog appears for this command.
        /// </summary>
        protected override DialogResult DisplayConfigForm()
        {
            return DialogResult.OK;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Names are compared after ToUpper on both sides, so the match ignores case. The loop
        /// stops at the first hit, and an empty collection gives false.
        /// </summary>
        private bool DoesCKBFileAlreadyExist(String sFileName, ICKBFileManager ipCKBFileMgr)
        {
            ICKBFileCollection ckbFiles = ipCKBFileMgr.GetAll();
            for (int i = 0; i < ckbFiles.Count; ++i)
            {
                if (ckbFiles.Item(i).Name.ToUpper() == sFileName.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each matching CKB file first loses every relationship to product catalog entries and is
        /// then deleted. The loop does not stop at the first match, so every file whose name
        /// matches ignoring case is removed.
        /// </summary>
        private void DeleteCKBFile(String sFileName, ICKBFileManager ipCKBFileManager, IFrameworkExtension ipFrameworkExt)
        {
            IProductLibrary pl = ipFrameworkExt.ProductLibrary;
            // Relationships live in the "PCatEnvironment" component, while the CKB files
            // themselves come from the manager of the "PLEnvironment" component.
            IPCatEntryFileRelationshipManager pCKBRelMgr =
                ((pl as IProductEnvironment).FindComponentByName("PCatEnvironment") as IPCatEnvironment)
                    .PCatEntryFileRelationshipManager;
            ICKBFileCollection ckbFiles = ipCKBFileManager.GetAll();
            for (int i = 0; i < ckbFiles.Count; ++i)
            {
                ICKBFile curCKBFile = ckbFiles.Item(i);
                if (curCKBFile.Name.ToUpper() == sFileName.ToUpper())
                {
                    IPCatEntryFileRelationshipCollection assocColl = pCKBRelMgr.GetRelationshipsByCKBFile(curCKBFile);
                    // A null relationship collection means there is nothing to unlink, and the
                    // file is deleted directly.
                    if (assocColl != null)
                    {
                        for (int j = 0; j < assocColl.Count; ++j)
                        {
                            IPCatEntryFileRelationship assoc = assocColl.Item(j);
                            pCKBRelMgr.DeleteEntryFileRelationship(assoc);
                        }
                    }
                    ipCKBFileManager.DeleteCKBFile(curCKBFile);
                }
            }
            // The product library is saved once after the loop, even when no file matched.
            pl.Save(null, null);
        }

        private String GetUserName(IWorkspace ipWorkspace)
        {
            // The workspace must implement IDatabaseConnectionInfo, as a database connection does;
            // otherwise the as-cast yields null and reading ConnectedUser throws.
            return (ipWorkspace as IDatabaseConnectionInfo).ConnectedUser;
        }

        private String GetOwnerName(IWorkspace ipWorkspace)
        {
            IS57ProductTableManager pProductTableManager = new S57ProductTableManagerClass();
            // Finds the fully qualified name of the S-57 product table in the workspace, such as
            // "db.owner.table", so that its parts can be split below.
            String name = GeodatabaseUtilities.Workspace_FindQualifiedDatasetName(ipWorkspace,
                    ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTTable, pProductTableManager.ProductTableName);
            String qualifier1, qualifier2, qualifier3;
            (ipWorkspace as ISQLSyntax).ParseTableName(name, out qualifier1, out qualifier2, out qualifier3);
            // ParseTableName splits the qualified name into database, owner and table; the second
            // part is the owner, so "db.owner.table" gives "owner".
            return qualifier2;
        }

        private bool IsPLAdmin(IFrameworkExtension ipFrameworkExt)
        {
            IProductLibrary pl = ipFrameworkExt.ProductLibrary;
            // Administrator status comes from the product catalog environment component of the
            // product library.
            return ((ipFrameworkExt.ProductLibrary as IProductEnvironment).FindComponentByName("PCatEnvironment") as IPCatEnvironment).IsAdministrator;
        }

        private IFrameworkExtension GetFrameworkExtension()
        {
            // Returns null when no extension with that name is loaded or when it does not
            // implement IFrameworkExtension.
            return new ArcApplicationPropertiesClass().ExtensionManager.FindExtension(Constants.HC_PRODUCTIONFRAMEWORK_EXTENSION_NAME) as IFrameworkExtension;
        }

        private ICKBFileManager GetCKBFileManager(IFrameworkExtension ipFrameworkExtension)
        {
            return ((ipFrameworkExtension.ProductLibrary as IProductEnvironment).FindComponentByName("PLEnvironment") as IPLEnvironment).CKBFileManager;
        }
        #endregion
    }
}
