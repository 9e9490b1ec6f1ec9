using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.StandIn;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// Every dialog of the aviation add-in that is in the build can be made: its layout and texts come from
    /// its resources (ApplyResources), which must be embedded under the form's name.
    /// </summary>
    public class FormsTests
    {
        [Fact]
        public void EveryFormOfTheAddInIsMadeFromItsResources()
        {
            ComObjectRelease.Install();
            Type[] forms = typeof(ESRI.Production.Aviation.WelreTo.Constants).Assembly.GetTypes()
                .Where(t => typeof(Form).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .ToArray();
            // These read the production database's workspace in their constructor: their commands are enabled only
            // with one open, which only the vendor's product library registers.
            string[] needProductionDatabase = { "frmATSDistAnnoHider", "frmMidSegAnnoHider", "frmATSWPTAnnoHider", "NavaidSymbologyForm" };
            List<string> failures = new List<string>();
            foreach (Type type in forms)
            {
                if (needProductionDatabase.Contains(type.Name)) continue;
                try
                {
                    using (Form form = (Form)Activator.CreateInstance(type))
                    {
                        Assert.NotNull(form.Text);
                    }
                }
                catch (Exception e)
                {
                    Exception inner = e.InnerException ?? e;
                    failures.Add(type.FullName + ": " + inner.GetType().Name + " " + inner.Message);
                }
            }
            Assert.True(forms.Length > 20, forms.Length + " forms");
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }
    }
}
