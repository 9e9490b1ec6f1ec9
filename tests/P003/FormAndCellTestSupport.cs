using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Engine;

namespace Tests.P003
{
    /// <summary>
    /// What the tests of the nautical data jobs share: driving the dialogs a job opens as a user would, and small
    /// S-57 cells made by the part's own ISO 8211 writer.
    /// </summary>
    internal static class FormAndCellTestSupport
    {
        /// <summary>Runs an action; each form it opens is handed once to the handler, which fills it in and
        /// returns true when it closed it (or left it open on purpose); modal forms it declines are closed.
        /// Gives back the captions of the forms seen.</summary>
        public static List<string> Drive(Action action, Func<Form, bool> handler)
        {
            List<string> seen = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            using (Timer timer = new Timer { Interval = 150 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (handled.Contains(f) || !f.Visible) continue;
                        handled.Add(f);
                        seen.Add(f.Text);
                        Form form = f;
                        form.BeginInvoke(new MethodInvoker(() => { if (!handler(form) && form.Modal) form.Close(); }));
                    }
                };
                timer.Start();
                action();
            }
            return seen;
        }

        /// <summary>Clicks a button (or radio button) the form keeps in a field, as the user does.</summary>
        public static void Click(object form, string field)
        {
            object control = Field(form, field);
            control.GetType().GetMethod("PerformClick", Type.EmptyTypes).Invoke(control, null);
        }

        public static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>Writes an S-57 cell in WGS 84: a closed edge around the ring (x, y pairs) with an M_COVR area
        /// (CATCOV 1) on it, and a light (LIGHTS, OBJNAM) at each point given as (x, y, name).</summary>
        public static void WriteCell(string path, int scale, double[] ring, params object[] lights)
        {
            const int comf = 10000000;
            Iso8211File file = new Iso8211File();
            Define(file, "0001", "Record identifier", false, new[] { "" }, new[] { "b12" });
            Define(file, "DSID", "Data set identification field", false, new[] { "RCNM", "RCID", "DSNM", "EDTN", "UPDN", "PRSP" }, new[] { "b11", "b14", "A", "A", "A", "b11" });
            Define(file, "DSPM", "Data set parameter field", false, new[] { "RCNM", "RCID", "CSCL", "DUNI", "HUNI", "PUNI", "COMF", "SOMF" }, new[] { "b11", "b14", "b14", "b11", "b11", "b11", "b14", "b14" });
            Define(file, "VRID", "Vector record identifier field", false, new[] { "RCNM", "RCID", "RVER", "RUIN" }, new[] { "b11", "b14", "b12", "b11" });
            Define(file, "SG2D", "2-D coordinate field", true, new[] { "YCOO", "XCOO" }, new[] { "b24", "b24" });
            Define(file, "FRID", "Feature record identifier field", false, new[] { "RCNM", "RCID", "PRIM", "GRUP", "OBJL", "RVER", "RUIN" }, new[] { "b11", "b14", "b11", "b11", "b12", "b12", "b11" });
            Define(file, "ATTF", "Feature record attribute field", true, new[] { "ATTL", "ATVL" }, new[] { "b12", "A" });
            Define(file, "FSPT", "Feature record to spatial record pointer field", true, new[] { "NAME", "ORNT", "USAG", "MASK" }, new[] { "B(40)", "b11", "b11", "b11" });
            file.Records.Add(new List<Iso8211Field> { Row("0001", 1), Row("DSID", 10, 1, Path.GetFileName(path), "1", "0", 1),
                Row("DSPM", 20, 1, scale, 1, 1, 1, comf, 10) });

            Iso8211Field edge = new Iso8211Field("SG2D");
            for (int p = 0; p < ring.Length; p += 2)
                edge.Rows.Add(new object[] { (long)(ring[p + 1] * comf), (long)(ring[p] * comf) });
            file.Records.Add(new List<Iso8211Field> { Row("0001", 2), Row("VRID", 130, 1, 1, 1), edge });
            file.Records.Add(new List<Iso8211Field> { Row("0001", 3), Row("FRID", 100, 1, 3, 1, 302, 1, 1),
                Row("ATTF", 18, "1"), Row("FSPT", Name(130, 1), 1, 1, 255) });

            for (int i = 0; i < lights.Length; i += 3)
            {
                int id = 10 + i;
                Iso8211Field node = new Iso8211Field("SG2D");
                node.Rows.Add(new object[] { (long)(Convert.ToDouble(lights[i + 1]) * comf), (long)(Convert.ToDouble(lights[i]) * comf) });
                file.Records.Add(new List<Iso8211Field> { Row("0001", id), Row("VRID", 110, id, 1, 1), node });
                file.Records.Add(new List<Iso8211Field> { Row("0001", id + 1), Row("FRID", 100, id, 1, 1, 75, 1, 1),
                    Row("ATTF", 116, (string)lights[i + 2]), Row("FSPT", Name(110, id), 1, 1, 255) });
            }
            file.Write(path);
        }

        /// <summary>Writes an update file of a cell written by WriteCell: the light at index i (0, 1, ...) deleted.</summary>
        public static void WriteUpdateDeletingLight(string path, int light)
        {
            Iso8211File file = new Iso8211File();
            Define(file, "0001", "Record identifier", false, new[] { "" }, new[] { "b12" });
            Define(file, "FRID", "Feature record identifier field", false, new[] { "RCNM", "RCID", "PRIM", "GRUP", "OBJL", "RVER", "RUIN" }, new[] { "b11", "b14", "b11", "b11", "b12", "b12", "b11" });
            file.Records.Add(new List<Iso8211Field> { Row("0001", 1), Row("FRID", 100, 10 + 3 * light, 1, 1, 75, 2, 2) });
            file.Write(path);
        }

        private static byte[] Name(int rcnm, int rcid)
        {
            byte[] name = new byte[5];
            name[0] = (byte)rcnm;
            BitConverter.GetBytes(rcid).CopyTo(name, 1);
            return name;
        }

        private static void Define(Iso8211File file, string tag, string name, bool repeating, string[] labels, string[] formats)
        {
            file.Definitions[tag] = new Iso8211FieldDefinition(tag, name, repeating, labels, formats);
        }

        private static Iso8211Field Row(string tag, params object[] values)
        {
            Iso8211Field field = new Iso8211Field(tag);
            field.Rows.Add(values);
            return field;
        }
    }
}
