using System.Linq;
using System.Windows.Forms;
using ESRI.Production.Nautical.Commands.ToolWrapperCommands;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class ClusterDToolWrapperTests
    {
        // J3.31: the wrapper takes its tool from the Nautical Tools toolbox installed with the add-in and opens the
        // tool's dialog.
        [Fact]
        public void WrapperOpensTheDialogOfItsToolboxTool()
        {
            var app = NauticalStore.Application(NauticalStore.Create());
            GenerateAnnotationMasksCommand masks = new GenerateAnnotationMasksCommand();
            masks.OnCreate(app);
            Assert.Equal("Generate Annotation Masks", masks.Caption);
            masks.OnClick();
            Form dialog = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Generate Annotation Masks");
            dialog.Close();
        }
    }
}
