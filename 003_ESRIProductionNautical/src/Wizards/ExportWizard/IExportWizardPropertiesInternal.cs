using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Output;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Dialogs;

namespace ESRI.Production.Nautical.Wizards.ExportWizard
{
    /// <summary>
    /// The export wizard's settings as its pages read and set them: the product and its last
    /// version, the kind of export chosen, the metadata of the export, the output folder, the
    /// export files and attachments.
    /// </summary>
    [ComVisible(false)]
    public interface IExportWizardPropertiesInternal
    {
        bool Initialize(int hWnd, IPCatProduct ipPCatProduct, ICKBFileCollection pCKBFileCollection, ESRI.ArcGIS.Framework.IApplication ipApp);
        int hWnd { get; }
        IProductLibrary ProductLibrary { get; }
        IPCatProduct PCatProduct { get; }
        string ProductName { get; }
        pltsSolution ProductType { get; }
        string WizardTitle { get; }
        List<ObjectComboBoxItem> CreationTypes { get; }
        ObjectComboBoxItem SelectedCreationType { get; set; }
        INauticalMetadata PreviousProductMetadata { get; set; }
        INauticalMetadata ExportProductMetadata { get; set; }
        string OutputPath { get; set; }
        string OutputPathTempFolder { get; }
        BindingList<FileAttachment> FileAttachments { get; set; }
        List<KeyValuePair<string, IWorkspace>> InstanceWorkspaces { get; set; }
        ESRI.ArcGIS.Framework.IApplication Application { get; set; }
        List<IExport> ExportFiles { get; set; }
        int LastEdition { get; set; }
        int LastUpdate { get; set; }
        bool IsSampleExport { get; set; }
        bool IsSelectedCreationTypeChanged { get; set; }
        bool FoundZipFileRelationship { get; set; }
        void SetExportMetadataByExportType(pltsNauticalCreationType eCreationType);
    }
}
