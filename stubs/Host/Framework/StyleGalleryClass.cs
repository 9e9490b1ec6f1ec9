// Stand-in for the host's StyleGallery coclass (framework): the style files added to it. A style file is a
// database of symbols the stand-in cannot read, so its galleries list no items.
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

        public void AddFile(string p1) { if (!m_files.Contains(p1)) m_files.Add(p1); }
        public IEnumBSTR get_Categories(string Index) { return new EnumBSTRClass(new string[0]); }
        public IEnumStyleGalleryItem get_Items(string p1, string p2, string p3) { return new EnumStyleGalleryItemClass(); }

        private class EnumStyleGalleryItemClass : IEnumStyleGalleryItem
        {
            public IStyleGalleryItem Next() { return null; }
            public void Reset() { }
        }
    }
}
