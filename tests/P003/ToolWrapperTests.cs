using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Commands.ToolWrapperCommands;
using Tests.Host;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class ToolWrapperTests
    {
        // J3.31: the wrapper takes its tool from its toolbox, the Nautical Tools toolbox installed with the add-in or the
        // vendor's Production Mapping Tools, and opens the tool's dialog.
        [Fact]
        public void WrapperOpensTheDialogOfItsToolboxTool()
        {
            var app = NauticalStore.Application(NauticalStore.Create());
            BaseGPToolWrapperMXCommand[] wrappers = { new GenerateAnnotationMasksCommand(), new MagneticCalculatorCommand() };
            string[] tools = { "Generate Annotation Masks", "Magnetic Calculator" };
            for (int i = 0; i < wrappers.Length; i++)
            {
                wrappers[i].OnCreate(app);
                Assert.Equal(tools[i], wrappers[i].Caption);
                wrappers[i].OnClick();
                Form dialog = Application.OpenForms.Cast<Form>().Single(f => f.Text == tools[i]);
                dialog.Close();
            }
        }

        // J3.31: the host's system toolbox, Cartography Tools, is found beside the host program's bin folder (the host
        // example's; a test host has none), and the wrapper opens its tool's dialog.
        [Fact]
        public void SystemToolboxWrapperOpensTheDialogOfItsTool()
        {
            string output = HostExampleTests.Start(Path.Combine(Path.GetTempPath(), "p003-" + System.Guid.NewGuid().ToString("N") + ".gdb"),
                "ESRI.Production.Nautical.Commands.MakeGridsAndGraticulesLayerCommand");
            Assert.Contains("window \"Make Grids And Graticules Layer\" (Form)", output);
        }
    }
}
