// Stand-in for the host's ZipArchive coclass (system library): a zip file written or read through System.IO.Compression.
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("1FA81CCC-0649-4AB8-A98E-30D6A57AF4D9")]
    public class ZipArchiveClass : IZipArchive
    {
        private ZipArchive m_archive;

        public void CreateArchive(string ArchiveName)
        {
            CloseArchive();
            m_archive = ZipFile.Open(ArchiveName, ZipArchiveMode.Create);
        }

        public void OpenArchive(string ArchiveName)
        {
            CloseArchive();
            m_archive = ZipFile.Open(ArchiveName, ZipArchiveMode.Read);
        }

        public void AddFile(string FileName)
        {
            m_archive.CreateEntryFromFile(FileName, Path.GetFileName(FileName));
        }

        public void Extract(string OutputDir)
        {
            Directory.CreateDirectory(OutputDir);
            foreach (ZipArchiveEntry entry in m_archive.Entries)
            {
                string target = Path.Combine(OutputDir, entry.FullName);
                if (string.IsNullOrEmpty(entry.Name))
                {
                    Directory.CreateDirectory(target);
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                entry.ExtractToFile(target, true);
            }
        }

        /// <summary>Extracts the one entry of that name into the folder; an entry that is not there throws.</summary>
        public void ExtractFile(string FileName, string OutputDir)
        {
            ZipArchiveEntry entry = m_archive.GetEntry(FileName);
            if (entry == null)
                throw new FileNotFoundException(FileName);
            Directory.CreateDirectory(OutputDir);
            entry.ExtractToFile(Path.Combine(OutputDir, entry.Name), true);
        }

        public void CloseArchive()
        {
            if (m_archive != null)
            {
                m_archive.Dispose();
                m_archive = null;
            }
        }
    }
}
