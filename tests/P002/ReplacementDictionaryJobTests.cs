/*
 * Builds file geodatabases that hold dictionary name and entry tables plus an Airports table, then
 * drives PLTSDictionaryManager through load, apply, save and reload. MakeStore writes the rows
 * both tests start from, and Names reads the NAME column back for comparison. The first test
 * checks how many dictionaries and entries are loaded, how text-match and regular-expression
 * entries rewrite a string and a table's rows, and that saving into a second store reproduces the
 * same dictionaries and entries. The second test adds an exact-match entry ending in a period.
 */
using System;
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using Tests.P001;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.22/J2.43 replacement dictionaries: the dictionary manager loads the dictionaries of a chart store
    /// (pltsDictionaryNames, pltsDictionaryEntries), applies one to a text field of a table and saves them back.
    /// </summary>
    public class ReplacementDictionaryJobTests
    {
        /// <summary>
        /// Two dictionaries: Abbreviations holds a text-match entry and a regular-expression entry,
        /// and Other holds one exact-match entry. Each entry points at its dictionary through
        /// DictionaryOID, the ID that TestStore.Add returned for the dictionary's name row. Each of
        /// the three Airports names tests a different case of the matching rules.
        /// </summary>
        private static IFeatureWorkspace MakeStore(string path)
        {
            IFeatureWorkspace workspace = TestStore.Create(path,
                "pltsDictionaryNames:table:Name",
                "pltsDictionaryEntries:table:Search_Text,Replacement_Text,Type=i,DictionaryOID=i",
                "Airports:table:NAME");
            int abbreviations = TestStore.Add(workspace, "pltsDictionaryNames", null, "Name", "Abbreviations");
            TestStore.Add(workspace, "pltsDictionaryEntries", null, "Search_Text", "INTERNATIONAL", "Replacement_Text", "INTL",
                "Type", (int)pltsRegularExpressionMatchType.pltsTextMatch, "DictionaryOID", abbreviations);
            TestStore.Add(workspace, "pltsDictionaryEntries", null, "Search_Text", "airport", "Replacement_Text", "ARPT",
                "Type", (int)pltsRegularExpressionMatchType.pltsRegularExpresstion, "DictionaryOID", abbreviations);
            int other = TestStore.Add(workspace, "pltsDictionaryNames", null, "Name", "Other");
            TestStore.Add(workspace, "pltsDictionaryEntries", null, "Search_Text", "X", "Replacement_Text", "Y",
                "Type", (int)pltsRegularExpressionMatchType.pltsExactMatch, "DictionaryOID", other);
            TestStore.Add(workspace, "Airports", null, "NAME", "ZURICH INTERNATIONAL AIRPORT");
            TestStore.Add(workspace, "Airports", null, "NAME", "INTERNATIONALE Airport");
            TestStore.Add(workspace, "Airports", null, "NAME", "International field");
            return workspace;
        }

        /// <summary>
        /// Returns the NAME of every row in the order the cursor gives them; the assertion compares
        /// that order with the order in which the rows were added.
        /// </summary>
        private static string[] Names(ITable table)
        {
            ICursor cursor = table.Search(null, false);
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            for (IRow row = cursor.NextRow(); row != null; row = cursor.NextRow())
                names.Add((string)row.get_Value(row.Fields.FindField("NAME")));
            return names.ToArray();
        }

        [Fact]
        public void TheDictionariesOfTheStoreAreLoadedAppliedAndSaved()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "charts.gdb");
            IFeatureWorkspace workspace = MakeStore(path);
            PLTSDictionaryManager manager = new PLTSDictionaryManager();
            // The manager is emptied before loading, so the key count below reflects only this
            // store's two dictionaries.
            manager.Clear();

            Assert.True(manager.Load((IWorkspace)workspace));
            Assert.True(manager.isLoaded((IWorkspace)workspace));
            Assert.Equal(2, manager.Keys.Count);
            IPLTSDictionary abbreviations = manager.GetDictionary("Abbreviations");
            Assert.Equal(2, abbreviations.EntryCount);

            // Text match: whole word, case kept; regular expression: whole word, any case.
            Assert.Equal("ZURICH INTL ARPT", abbreviations.ApplyToString("ZURICH INTERNATIONAL AIRPORT"));
            // Rewrites the Airports NAME values in place. ZURICH INTERNATIONAL AIRPORT loses both
            // long words. INTERNATIONALE Airport keeps INTERNATIONALE, because the text match
            // needs a whole word, but its Airport matches the regular expression whatever the
            // case. International field stays as it is, because the text match keeps case.
            Assert.True(abbreviations.Apply(workspace.OpenTable("Airports"), "NAME", null));
            Assert.Equal(new[] { "ZURICH INTL ARPT", "INTERNATIONALE ARPT", "International field" }, Names(workspace.OpenTable("Airports")));

            // Saved into another store and read back: the same dictionaries and entries.
            string copyPath = Path.Combine(dir, "copy.gdb");
            IFeatureWorkspace copy = TestStore.Create(copyPath,
                "pltsDictionaryNames:table:Name",
                "pltsDictionaryEntries:table:Search_Text,Replacement_Text,Type=i,DictionaryOID=i");
            // The copy has only the two dictionary tables. Save writes 2 name rows and 3 entry
            // rows, so the Other dictionary's entry is included.
            manager.Save((IWorkspace)copy);
            Assert.Equal(2, copy.OpenTable("pltsDictionaryNames").RowCount(null));
            Assert.Equal(3, copy.OpenTable("pltsDictionaryEntries").RowCount(null));
            manager.Clear();
            Assert.True(manager.Load((IWorkspace)copy));
            // The name is asked for in capitals, although it is stored as Abbreviations; the
            // lookup these assertions rely on ignores case, and the reloaded entry keeps its match
            // type.
            IPLTSDictionaryEntry entry = manager.GetDictionary("ABBREVIATIONS").GetEntry("airport");
            Assert.Equal("ARPT", entry.ReplacementText);
            Assert.Equal(pltsRegularExpressionMatchType.pltsRegularExpresstion, entry.MatchType);
        }

        [Fact]
        public void APeriodInAnExactEntryMatchesOnlyAPeriod()
        {
            IFeatureWorkspace workspace = MakeStore(Path.Combine(TestStore.NewDirectory(), "charts.gdb"));
            int saints = TestStore.Add(workspace, "pltsDictionaryNames", null, "Name", "Saints");
            TestStore.Add(workspace, "pltsDictionaryEntries", null, "Search_Text", "ST.", "Replacement_Text", "SAINT",
                "Type", (int)pltsRegularExpressionMatchType.pltsExactMatch, "DictionaryOID", saints);
            PLTSDictionaryManager manager = new PLTSDictionaryManager();
            manager.Clear();

            Assert.True(manager.Load((IWorkspace)workspace));
            // STOCKHOLM begins with ST but not with ST., so only the token with a literal period
            // becomes SAINT.
            Assert.Equal("SAINT LOUIS STOCKHOLM", manager.GetDictionary("Saints").ApplyToString("ST. LOUIS STOCKHOLM"));
        }
    }
}
