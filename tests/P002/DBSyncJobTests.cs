using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.StandIn;
using ESRI.Production.Aviation.WelreTo.DB_Synch;
using HarmonyLib;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.18 DB sync (cmdDBSynch, frmDBSynch): Analyze builds its output database through Office Access and reads
    /// the dump through OleDb. Neither is here: Mono has no OleDb, and the click stops at its first line that
    /// makes an OleDb connection (before its try block, so the error leaves the handler).
    /// </summary>
    public class DBSyncJobTests
    {
        private static void SetText(Form form, string field, string text)
        {
            ((Control)form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form)).Text = text;
        }

        /// <summary>
        /// Mono's OleDbConnection constructor throws, yet the half-made connection is finalized and its Dispose throws
        /// again on the finalizer thread, which ends the test process. Its Dispose is skipped: there is nothing to close.
        /// </summary>
        public static bool SkipDispose() { return false; }

        [Fact]
        public void AnalyzeStopsAtItsFirstOleDbConnection()
        {
            ComObjectRelease.Install();
            new Harmony("tests.oledb-finalizer").Patch(
                typeof(OleDbConnection).GetMethod("Dispose", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(bool) }, null),
                prefix: new HarmonyMethod(typeof(DBSyncJobTests).GetMethod("SkipDispose")));
            string dir = Path.Combine(Path.GetTempPath(), "p002-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            ESRI.Production.Engine.ExceptionHandler.Clear();
            using (frmDBSynch form = new frmDBSynch())
            {
                SetText(form, "txtAeroGDB", Path.Combine(dir, "aero.gdb"));
                SetText(form, "txtNGADB", Path.Combine(dir, "dump.mdb"));
                TargetInvocationException e = Assert.Throws<TargetInvocationException>(() =>
                    form.GetType().GetMethod("cmdAnalyze_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(form, new object[] { form, EventArgs.Empty }));
                Assert.IsType<NotImplementedException>(e.InnerException);
                Assert.Contains("OleDb", e.InnerException.Message);
                Assert.Contains("OleDbConnection", e.InnerException.StackTrace);
            }
            Assert.False(File.Exists(Path.Combine(dir, "sync_output.mdb")));
        }

        /// <summary>
        /// Past the OleDb reads: the dump rows of a special use airspace (one feature, several rows, sorted by key) are
        /// judged a key group at a time against the Aero keys; the last group, too.
        /// </summary>
        [Fact]
        public void TheLastGroupOfAirspaceRowsIsJudgedToo()
        {
            DataTable dump = new DataTable();
            DataTable output = new DataTable();
            foreach (string column in new[] { "suas_ident", "suas_sctr" })
            {
                dump.Columns.Add(column);
                output.Columns.Add(column);
            }
            output.Columns.Add("action");
            dump.Rows.Add("R1", "A");
            dump.Rows.Add("R1", "A");
            dump.Rows.Add("R2", "A");
            ESRI.Production.Engine.ExceptionHandler.Clear();
            using (frmDBSynch form = new frmDBSynch())
                form.GetType().GetMethod("WriteOutput", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { new List<string> { "R2A" }, dump, output, "SpecialUseAirspace" });

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            // R1 is new in the dump (its rows copied in), R2 is in both: no row of it, and no deletion.
            Assert.Equal(new[] { "R1,A,", "R1,A," }, output.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
        }
    }
}
