/*
 * Builds a small S-57 cell on disk as ISO 8211 records and checks what the M_COVR loader reads
 * back from it. The private Cell helper defines the field layouts, writes a header record with the
 * compilation scale and coordinate factor, then writes one vector record and one feature record
 * per ring. The test passes two rings, a 2 by 1 rectangle and a triangle, and checks their areas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Engine;
using Xunit;

namespace Tests.P003
{
    public class S57CoverageTests
    {
        // The coverage the AOI loader (J3.5) takes from an S-57 cell: its compilation scale, the M_COVR areas with
        // CATCOV 1 as coverage and those with CATCOV 2 as no coverage, their rings built from the edges they point at.
        [Fact]
        public void CellCoverageIsReadFromItsMCOVRAreas()
        {
            // A fresh name in the temp directory for each run; the ".000" extension marks it as a
            // base cell.
            string path = Path.Combine(Path.GetTempPath(), "p003-" + Guid.NewGuid().ToString("N") + ".000");
            // Ring one is the rectangle (0,0) to (2,1), area 2; ring two is a triangle with base
            // 0.5 along y = 0.25 and height 0.5, area 0.5 × 0.5 × 0.5 = 0.125.
            Cell(path, 22000, new[] { 0.0, 0, 2, 0, 2, 1, 0, 1, 0, 0 }, new[] { 0.5, 0.25, 1, 0.25, 1, 0.75, 0.5, 0.25 });

            int scale;
            IGeometryBag coverage, noCoverage;
            // The loader fills the scale and both geometry bags through out parameters.
            new S57UtilsClass().LoadMCOVRFromS57File(path, null, out scale, out coverage, out noCoverage);

            Assert.Equal(22000, scale);
            Assert.Equal(1, ((IGeometryCollection)coverage).GeometryCount);
            Assert.Equal(1, ((IGeometryCollection)noCoverage).GeometryCount);
            // Math.Abs lets the check hold whichever winding the loader gives the ring, since the
            // sign of a ring's area follows its orientation.
            Assert.Equal(2.0, Math.Abs(((IArea)((IGeometryCollection)coverage).get_Geometry(0)).Area), 6);
            Assert.Equal(0.125, Math.Abs(((IArea)((IGeometryCollection)noCoverage).get_Geometry(0)).Area), 6);
        }

        /// <summary>Writes a cell with one closed edge a ring (x, y pairs) and an M_COVR area on each, CATCOV 1 then 2.</summary>
        private static void Cell(string path, int scale, params double[][] rings)
        {
            // Coordinates are stored as integers of the real value times this factor, the same
            // value written as COMF in DSPM, so 0.25 becomes 2,500,000.
            const int comf = 10000000;
            Iso8211File file = new Iso8211File();
            // Every field a record uses must be defined here before Write, because each definition
            // supplies the labels and binary formats its values are encoded with.
            Define(file, "0001", "Record identifier", false, new[] { "" }, new[] { "b12" });
            Define(file, "DSID", "Data set identification field", false, new[] { "RCNM", "RCID", "DSNM", "EDTN", "UPDN", "PRSP" }, new[] { "b11", "b14", "A", "A", "A", "b11" });
            Define(file, "DSPM", "Data set parameter field", false, new[] { "RCNM", "RCID", "CSCL", "DUNI", "HUNI", "PUNI", "COMF", "SOMF" }, new[] { "b11", "b14", "b14", "b11", "b11", "b11", "b14", "b14" });
            Define(file, "VRID", "Vector record identifier field", false, new[] { "RCNM", "RCID", "RVER", "RUIN" }, new[] { "b11", "b14", "b12", "b11" });
            Define(file, "SG2D", "2-D coordinate field", true, new[] { "YCOO", "XCOO" }, new[] { "b24", "b24" });
            Define(file, "FRID", "Feature record identifier field", false, new[] { "RCNM", "RCID", "PRIM", "GRUP", "OBJL", "RVER", "RUIN" }, new[] { "b11", "b14", "b11", "b11", "b12", "b12", "b11" });
            Define(file, "ATTF", "Feature record attribute field", true, new[] { "ATTL", "ATVL" }, new[] { "b12", "A" });
            Define(file, "FSPT", "Feature record to spatial record pointer field", true, new[] { "NAME", "ORNT", "USAG", "MASK" }, new[] { "B(40)", "b11", "b11", "b11" });
            // The header record: DSID carries the dataset name US5TEST, and DSPM carries the scale
            // as CSCL and the coordinate factor as COMF.
            file.Records.Add(new List<Iso8211Field> { Field("0001", 1), Field("DSID", 10, 1, "US5TEST", "1", "0", 1),
                Field("DSPM", 20, 1, scale, 1, 1, 1, comf, 10) });
            for (int i = 0; i < rings.Length; i++)
            {
                Iso8211Field sg2d = new Iso8211Field("SG2D");
                for (int p = 0; p < rings[i].Length; p += 2)
                    sg2d.Rows.Add(new object[] { (long)(rings[i][p + 1] * comf), (long)(rings[i][p] * comf) });
                // The vector record gets RCNM 130 and RCID i + 1, the two values the feature's
                // pointer below must match.
                file.Records.Add(new List<Iso8211Field> { Field("0001", 2 + i), Field("VRID", 130, i + 1, 1, 1), sg2d });
                byte[] name = new byte[5];
                name[0] = 130;
                // The pointer name is the vector record's RCNM byte followed by its RCID's four
                // bytes as BitConverter gives them.
                BitConverter.GetBytes(i + 1).CopyTo(name, 1);
                // The feature record has object class 302 and attribute 18 set to "1" for the
                // first ring and "2" for the second; record ids 2 + i and 10 + i stay distinct for
                // up to eight rings.
                file.Records.Add(new List<Iso8211Field> { Field("0001", 10 + i), Field("FRID", 100, i + 1, 3, 1, 302, 1, 1),
                    Field("ATTF", 18, (i + 1).ToString()), Field("FSPT", name, 1, 1, 255) });
            }
            file.Write(path);
        }

        private static void Define(Iso8211File file, string tag, string name, bool repeating, string[] labels, string[] formats)
        {
            // Assigning by tag replaces any earlier definition with the same tag.
            file.Definitions[tag] = new Iso8211FieldDefinition(tag, name, repeating, labels, formats);
        }

        /// <summary>
        /// Makes a field holding a single row; the repeating SG2D field instead gets one row per
        /// point added directly.
        /// </summary>
        private static Iso8211Field Field(string tag, params object[] values)
        {
            Iso8211Field field = new Iso8211Field(tag);
            field.Rows.Add(values);
            return field;
        }
    }
}
