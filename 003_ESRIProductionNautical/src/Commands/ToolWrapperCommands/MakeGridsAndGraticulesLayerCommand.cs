/*
 * Registers a COM command that runs the MakeGridsAndGraticulesLayer tool from the Cartography
 * Tools toolbox, found through the system toolbox path that ArcDesktopUtility returns rather than
 * a production directory.
 */
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.ArcGIS.ADF.CATIDs;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Commands.ToolWrapperCommands
{
    [ComVisible(true)]
    [Guid("00C0449C-AC0B-4ABD-9252-86073AA74B98")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Commands.MakeGridsAndGraticulesLayerCommand")]
    public class MakeGridsAndGraticulesLayerCommand : BaseGPToolWrapperMXCommand
    {
        #region Constructors

        public MakeGridsAndGraticulesLayerCommand()
            : base("MakeGridsAndGraticulesLayer", "Cartography Tools", ArcDesktopUtility.GetSystemToolBoxPath())
        {

        }

        #endregion Constructors
    }
}
