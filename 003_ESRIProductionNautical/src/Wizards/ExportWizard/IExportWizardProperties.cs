using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Wizards.ExportWizard
{
    /// <summary>
    /// The settings of an export the export wizard gathers; its pages reach them through
    /// IExportWizardPropertiesInternal.
    /// </summary>
    [Guid("5A759B15-B00B-48AD-98BC-D5A3F63A7AB6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IExportWizardProperties
    {
    }
}
