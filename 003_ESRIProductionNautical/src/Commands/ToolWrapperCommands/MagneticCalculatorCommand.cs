/*
 * Registers a COM command that runs the MagneticCalculator tool from the Production Mapping Tools
 * toolbox, located under the production mapping directory instead of the apps directory used by
 * the nautical commands.
 */
using System.Runtime.InteropServices;
using System.IO;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical.Commands.ToolWrapperCommands
{
    [ComVisible(true)]
    [Guid("E371A5D1-2497-49E1-8FA6-4728C820C89B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Commands.MagneticCalculatorCommand")]
    public class MagneticCalculatorCommand : BaseGPToolWrapperMXCommand
    {
        #region Constructors

        public MagneticCalculatorCommand() :
           base("MagneticCalculator", "Production Mapping Tools", Path.Combine( ResourceUtilities.GetDirectoryPath(productionDirectoryPath.pmDirectory) ,"ArcToolbox\\Toolboxes"))
        {
        }

        #endregion Constructors
    }
}
