/*
 * Exposes a geoprocessing tool from a toolbox file as a catalog command. The constructor records
 * the tool and toolbox names and then loads the tool. It looks for the toolbox first under the
 * given folder and then under the system toolbox folder. On success it copies the tool's display
 * name, description and help details into the command's metadata. If loading fails, the
 * missing-tool caption stays. OnClick hands the loaded tool to a geoprocessing command helper and
 * runs it. Any error goes to the production exception handler, and the COM helper is always
 * released.
 */
using System;
using System.IO;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.GeoprocessingUI;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands
{
    public class BaseGPToolWrapperGXCommand : PLTSBaseGxCommand
    {
        #region Fields

        /// <summary>
        /// Path.ChangeExtension adds or replaces the extension, so a toolbox name of "Nautical"
        /// becomes "Nautical.tbx".
        /// </summary>
        const string TOOLBOX_FILE_EXTENSION = "tbx";

        #endregion

        #region Properties

        public string ToolName { get; protected set; }
        public string ToolBoxName { get; protected set; }

        protected IGPTool Tool { get; set; }

        #endregion

        #region Constructors

        public BaseGPToolWrapperGXCommand(string toolName, string toolBoxName, string toolBoxPath)
            : base()
        {
            // default values for metadata item
            m_caption = Resources.MissingGPToolCommandCaption;

            // Both names must be set before LoadToolFromPath runs, because that method reads
            // ToolName and ToolBoxName rather than taking them as arguments.
            ToolName = toolName;
            ToolBoxName = toolBoxName;

            // try to load the inner tool
            Tool = LoadToolFromPath(toolBoxPath);
            // When no tool was found, the command keeps the missing-tool caption and the base
            // class's other defaults.
            if (Tool != null)
            {
                if (Tool is IGPFunctionTool)
                {
                    var name = ((IGPFunctionTool)Tool).Function.FullName;
                }

                // update metadata with loaded tool
                m_bitmap = Resources.GeoprocessingToolBitmap;
                m_name = Tool.DisplayName;
                m_caption = Tool.DisplayName;
                m_toolTip = Tool.DisplayName;
                m_message = Tool.Description;

                // Any exception while reading help information is swallowed, which leaves the help
                // fields at their defaults.
                try // in case the tool does not have a help doc
                {
                    m_helpFile = Tool.HelpFile;
                    m_helpID = Tool.HelpContext;
                }
                catch
                {}
            }
        }
        #endregion

        #region Utilities Methods
        public override void OnClick()
        {
            GPToolCommandHelperClass toolCmd = new GPToolCommandHelperClass();
            try
            {
                toolCmd.SetTool(Tool);
                toolCmd.Invoke(null);
            }
            catch (Exception ex)
            {
                // Failures while setting or invoking the tool are reported under the tool's name
                // and are not rethrown.
                Production.Engine.ExceptionHandler.HandleException(ToolName, ex);
            }
            finally
            {
                // This runs in finally, so the COM helper is released whether or not the
                // invocation threw.
                DotNETUtility.Release(toolCmd);
            }
        }

        protected IGPTool LoadToolFromPath(string toolBoxPath)
        {
            var tbxFileName = Path.ChangeExtension(ToolBoxName, TOOLBOX_FILE_EXTENSION);

            var preferredPath = Path.Combine(toolBoxPath, tbxFileName);
            // The preferred folder wins; the system toolbox folder is checked only when the file
            // is missing there. If neither folder holds the file, null is returned.
            if (!File.Exists(preferredPath))
            {
                var systemToolBoxPath = Path.Combine(ArcDesktopUtility.GetSystemToolBoxPath(), tbxFileName);
                if (File.Exists(systemToolBoxPath))
                {
                    // The folder variable is reassigned so that the workspace below opens on the
                    // system toolbox folder rather than on the caller's folder.
                    toolBoxPath = ArcDesktopUtility.GetSystemToolBoxPath();
                }
                else
                {
                    return null;
                }
            }

            try
            {
                var gpWorkspaceFactory = new ToolboxWorkspaceFactoryClass();
                // The toolbox workspace is the containing folder; the toolbox inside it is then
                // opened by ToolBoxName and the tool by ToolName.
                var tbxWorkspace = (IToolboxWorkspace)gpWorkspaceFactory.OpenFromFile(toolBoxPath, 0);
                var gpToolBox = tbxWorkspace.OpenToolbox(ToolBoxName);
                return gpToolBox.OpenTool(ToolName);
            }
            catch (Exception e)
            {
                // Open errors are reported and fall through to a null result, so the constructor
                // treats the tool as missing.
                Production.Engine.ExceptionHandler.HandleException(ToolName, e);
            }

            return null;

        }
        #endregion
    }
}
