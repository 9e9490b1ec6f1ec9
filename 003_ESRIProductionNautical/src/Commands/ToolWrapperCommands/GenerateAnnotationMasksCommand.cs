/*
 * Registers a COM command that runs the GenerateAnnotationMasks geoprocessing tool from the
 * Nautical Tools toolbox, whose folder is built from the production apps directory plus
 * ArcToolbox\Toolboxes.
 */
using System.IO;
using ESRI.ArcGIS.ADF.CATIDs;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands.ToolWrapperCommands
{
    [ComVisible(true)]
    [Guid("8EFD98BA-6407-4549-AE2A-6A595D1EB7F7")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Commands.GenerateAnnotationMasksCommand")]
    public class GenerateAnnotationMasksCommand : BaseGPToolWrapperMXCommand
    {
        #region Constructors

        public GenerateAnnotationMasksCommand()
            : base("GenerateAnnotationMasks", "Nautical Tools", Path.Combine( ResourceUtilities.GetDirectoryPath(productionDirectoryPath.AppsDir) , "ArcToolbox\\Toolboxes"))
        {
            // The command's category is set from resources after the base constructor has run.
            m_category = Resources.NauticalToolsCategoryName;
        }

        #endregion Constructors
    }
}
