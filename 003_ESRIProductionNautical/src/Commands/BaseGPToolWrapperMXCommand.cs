/*
 * Wraps a geoprocessing tool stored in a toolbox file as an ArcMap command. The constructor finds
 * and opens the tool. On success it copies the tool's display name, description and help details
 * into the command's caption, tooltip, message and help fields. If the tool can't be opened, the
 * command keeps the missing-tool caption. A click hands the opened tool to a GP tool command
 * helper, which invokes it, and any failure is reported under the tool name.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.GeoprocessingUI;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Properties;
using System;
using System.IO;

namespace ESRI.Production.Nautical.Commands
{
    public abstract class BaseGPToolWrapperMXCommand : PLTSBaseMxCommand
    {
        private const string TOOLBOX_FILE_EXTENSION = "tbx";

        public string ToolName { get; protected set; }

        public string ToolBoxName { get; protected set; }

        protected IGPTool Tool { get; set; }

        public BaseGPToolWrapperMXCommand(string toolName, string toolBoxName, string toolBoxPath)
        {
            m_caption = Resources.MissingGPToolCommandCaption;
            
            // ToolName and ToolBoxName must be assigned before LoadToolFromPath runs, because it
            // reads both to build the file name and to open the toolbox and tool.
            this.ToolName = toolName;
            this.ToolBoxName = toolBoxName;

            this.Tool = LoadToolFromPath(toolBoxPath);
            if (this.Tool != null)
            {
                if (this.Tool is IGPFunctionTool)
                {
                    (this.Tool as IGPFunctionTool).Function.FullName.ToString();
                }

                m_bitmap = Resources.GeoprocessingToolBitmap;
                m_name = this.Tool.DisplayName;
                m_caption = this.Tool.DisplayName;
                m_toolTip = this.Tool.DisplayName;
                m_message = this.Tool.Description;

                // Help file and context are read in their own swallowed block, so a tool whose
                // help properties throw still gives a command with its name and description set.
                try
                {
                    m_helpFile = this.Tool.HelpFile;
                    m_helpID = this.Tool.HelpContext;
                }
                catch { }
            }
        }

        public override void OnClick()
        {
            // A new helper is created on every click and released in finally, whether Invoke
            // succeeds or throws.
            GPToolCommandHelperClass commandHelper = new GPToolCommandHelperClass();

            try
            {
                commandHelper.SetTool(this.Tool);
                commandHelper.Invoke(null);
                return;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.ToolName, ex);
            }
            finally
            {
                ESRI.Production.Nautical.Common.Utilities.DotNETUtility.Release(commandHelper);
            }
        }

        protected IGPTool LoadToolFromPath(string toolBoxPath)
        {
            // ChangeExtension appends or replaces the extension, so "Charts" and "Charts.old" both
            // become "Charts.tbx".
            string toolboxFileName = Path.ChangeExtension(this.ToolBoxName, TOOLBOX_FILE_EXTENSION);

            // The given folder is tried first; the system toolbox folder is tried when the file is
            // absent there, and when neither holds it the method returns null without reporting
            // anything.
            if (!File.Exists(Path.Combine(toolBoxPath, toolboxFileName)))
            {
                if (File.Exists(Path.Combine(ArcDesktopUtility.GetSystemToolBoxPath(), toolboxFileName)))
                {
                    toolBoxPath = ArcDesktopUtility.GetSystemToolBoxPath();
                }
                else
                {
                    return null;
                }
            }

            IToolboxWorkspace toolboxWorkspace = null;
            IToolbox toolBox = null;

            try
            {
                IWorkspaceFactory toolboxWorkspaceFactory = new ToolboxWorkspaceFactoryClass();
                // The toolbox workspace is opened on the folder, not the file; the toolbox and
                // then the tool are looked up by name inside it, and any failure is passed to the
                // exception handler and yields null.
                toolboxWorkspace = (IToolboxWorkspace)toolboxWorkspaceFactory.OpenFromFile(toolBoxPath, 0);
                toolBox = toolboxWorkspace.OpenToolbox(this.ToolBoxName);

                return toolBox.OpenTool(this.ToolName);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.ToolName, ex);
            }

            return null;
        }
    }
}
