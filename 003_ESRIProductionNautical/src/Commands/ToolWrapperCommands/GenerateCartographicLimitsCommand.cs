/*
 * Registers a COM command that runs the GenerateCartographicLimits geoprocessing tool from the
 * Nautical Tools toolbox, found under ArcToolbox\Toolboxes in the production apps directory.
 */
using System.Runtime.InteropServices;
using System.IO;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands.ToolWrapperCommands
{
    [ComVisible(true)]
    [Guid("386F4353-9FBB-4CC6-B85E-F23A07831E4B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Commands.GenerateCartographicLimitsCommand")]
    public class GenerateCartographicLimitsCommand : BaseGPToolWrapperMXCommand
    {
        #region Constructors

        public GenerateCartographicLimitsCommand() :
            base("GenerateCartographicLimits", "Nautical Tools", Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.AppsDir),"ArcToolbox\\Toolboxes"))
        {
            // The command's category comes from the shared resource string, the same one the
            // annotation masks command uses.
            m_category = Resources.NauticalToolsCategoryName;
        }

        #endregion Constructors
    }
}
