// Stand-in for the host's StyleGallery coclass (framework): the style files added to it. A style file is a database
// with a table a style class ("Representation Rules", "Marker Symbols", ...), a row an item (NAME, CATEGORY); the
// stand-in reads a style kept as a geodatabase store file (GdbStore). Its symbols are not kept, so only the items of the
// "Representation Rules" class hold an object (a representation rule item with a plain rule); any other file lists no
// items.
using System;
using System.Collections.Generic;
using System.IO;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Framework
{
    [System.Runtime.InteropServices.Guid("5C3B0149-6DFF-48FD-BB9B-4FE9C3825E9E")]
    public class StyleGalleryClass : IStyleGallery, IStyleGalleryStorage, StyleGallery
    {
        private readonly List<string> m_files = new List<string>();

        public int FileCount { get { return m_files.Count; } }
        public string get_File(int Index) { return m_files[Index]; }
        public string TargetFile { get; set; }

        /// <summary>The "Styles" folder beside the running program.</summary>
        public string DefaultStylePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styles") + Path.DirectorySeparatorChar; }
        }

        public void AddFile(string fileName) { if (!m_files.Contains(fileName)) m_files.Add(fileName); }
        public IEnumBSTR get_Categories(string Index) { return new EnumBSTRClass(new string[0]); }
        /// <summary>The items of a style class in a style file, of one category (all when the category name is empty).</summary>
        public IEnumStyleGalleryItem get_Items(string className, string styleFile, string categoryName)
        {
            List<IStyleGalleryItem> items = new List<IStyleGalleryItem>();
            ESRI.ArcGIS.Geodatabase.ITable table = null;
            try
            {
                if (!string.IsNullOrEmpty(styleFile) && File.Exists(styleFile))
                    table = ((ESRI.ArcGIS.Geodatabase.IFeatureWorkspace)ESRI.ArcGIS.Geodatabase.GdbStore.Open(styleFile)).OpenTable(className);
            }
            catch (Exception)
            {
                // Not a style the stand-in reads, or no such class in it.
            }
            if (table != null)
            {
                int name = table.FindField("NAME"), category = table.FindField("CATEGORY");
                ESRI.ArcGIS.Geodatabase.ICursor cursor = table.Search(null, false);
                for (ESRI.ArcGIS.Geodatabase.IRow row = cursor.NextRow(); row != null; row = cursor.NextRow())
                {
                    string itemCategory = category < 0 ? "" : Convert.ToString(row.get_Value(category));
                    if (!string.IsNullOrEmpty(categoryName) && itemCategory != categoryName) continue;
                    object item = className == "Representation Rules" ? new RepresentationRuleItemClass(new RepresentationRuleClass()) : null;
                    items.Add(new ServerStyleGalleryItemClass(name < 0 ? "" : Convert.ToString(row.get_Value(name)), itemCategory, item));
                }
            }
            return new EnumStyleGalleryItemClass(items);
        }

        private class EnumStyleGalleryItemClass : IEnumStyleGalleryItem
        {
            private readonly List<IStyleGalleryItem> m_items;
            private int m_next;

            public EnumStyleGalleryItemClass(List<IStyleGalleryItem> items) { m_items = items; }
            public IStyleGalleryItem Next() { return m_next < m_items.Count ? m_items[m_next++] : null; }
            public void Reset() { m_next = 0; }
        }
    }
}
