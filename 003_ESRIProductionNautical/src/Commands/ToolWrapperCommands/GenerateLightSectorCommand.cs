/*
 * A COM-visible command that runs the GenerateLightSector geoprocessing tool. The constructor
 * gives the base wrapper three things: the tool's name, the toolbox name, and the Toolboxes folder
 * under the applications directory.
 */
using System.Runtime.InteropServices;
using System.IO;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands.ToolWrapperCommands
{
    /// <summary>
    /// The fixed Guid and ProgId are how COM registration and clients find this command, so
    /// changing either makes it a different command to them.
    /// </summary>
    [ComVisible(true)]
    [Guid("7B3543DD-9D2E-46F3-9BF2-5B217E5CB9BD")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Commands.GenerateLightSectorCommand")]
    public class GenerateLightSectorCommand : BaseGPToolWrapperMXCommand
    {
        #region Constructors

        /// <summary>
        /// Launches the GenerateLightSector tool from the Nautical Tools toolbox under the
        /// applications directory.
        /// </summary>
        public GenerateLightSectorCommand() :
            base("GenerateLightSector", "Nautical Tools", Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.AppsDir), "ArcToolbox\\Toolboxes"))
        {
            // This runs after the base constructor, so the category from the resources replaces
            // any value the base set.
            m_category = Resources.NauticalToolsCategoryName;
        }

        #endregion Constructors
    }
}
