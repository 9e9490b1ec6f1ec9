using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using Xunit;
using Xunit.Sdk;

// The stand-in host keeps one process-wide current application, as the real host does; tests that
// create applications must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Tests.CloseFormsAfterTest]

namespace Tests
{
    /// <summary>
    /// A form that a test leaves open (a dockable window, a dialog shown modeless) is closed after it, so that the
    /// next test, which finds its dialogs in Application.OpenForms, sees only its own; the user's Aviation settings
    /// (production and specification databases, process-wide) that a test made are forgotten, so that the next
    /// test's command gates see only its own; and the engine forgets what it found in that test's stores (the data model
    /// of its production database, its product catalog), as in a new process.
    /// </summary>
    public sealed class CloseFormsAfterTestAttribute : BeforeAfterTestAttribute
    {
        public override void After(MethodInfo methodUnderTest)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            new PropertyManagerClass().DeleteProperty("PLTS AERO PROPERTIES", "AeroPDWorkspace");
            new PropertyManagerClass().DeleteProperty("PLTS AERO PROPERTIES", "CURRENT_TRANSSPEC_WORKSPACE");
            AeroReferenceUtilities.AeronauticalPDWorkspace = null;
            AeronauticalEngineProperties.CurrentTransSpecWorkspace = null;
            foreach (string cache in new[] { "m_ipAeroPDVersionInfo", "m_ipCurrentDataModelVersion", "m_ipPCatEnvironment", "m_ipWorkspace" })
                typeof(AeroReferenceUtilities).GetField(cache, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
