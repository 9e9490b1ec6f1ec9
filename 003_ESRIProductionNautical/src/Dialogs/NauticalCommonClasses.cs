/*
 * Holds data for the nautical dialogs. ClsFC carries one dataset's name, checked state, selection
 * count and its elevation and depth field names. FileAttachment wraps a file path and, through
 * IDataErrorInfo, reports when that file is too large to attach.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.IO;

using ESRI.Production.Nautical.Properties;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Solution.AddIns.Desktop;

namespace ESRI.Production.Nautical.Dialogs
{
    [Guid("2C6C51E2-D0BE-4B33-A2FD-9BE42F1E70EC")]
    public class ClsFC
    {
        /// <summary>
        /// Both field-name arrays start empty rather than null, so callers can read Length or loop
        /// over them without a null check.
        /// </summary>
        public ClsFC()
        {
            colOfElevFields = new string[0];
            colOfDepthFields = new string[0];
        }
        public bool CheckedOn { get; set; }

        public string[] colOfElevFields { get; set; }
        public string[] colOfDepthFields { get; set; }
        public IDataset Dataset { get; set; }
        public string Name { get; set; }

        public int FeaturesSelected { get; set; }
    }





    public class FileAttachment : IDataErrorInfo
    {
        private const int MEGABYTE = 1048576;
        /// <summary>
        /// Stays null when the path did not exist at construction time; every member below checks
        /// for null and falls back to an empty string or false.
        /// </summary>
        FileInfo m_oFileInfo;

        public FileAttachment(string fileNameWithPath)
        {
            // check to see if the file exists, then assign it to a file info object
            if (File.Exists(fileNameWithPath))
            {
                m_oFileInfo = new FileInfo(fileNameWithPath);
            }
        }

        /// <summary>
        /// FileName Property
        /// </summary>
        public string FileName
        {
            get
            {
                if (m_oFileInfo != null)
                {
                    return m_oFileInfo.Name;
                }

                return "";
            }
        }

        /// <summary>
        /// Path Property
        /// </summary>
        public string Path
        {
            get
            {
                if (m_oFileInfo != null)
                {
                    return m_oFileInfo.DirectoryName;
                }

                return "";
            }
        }


        /// <summary>
        /// IsEqual method
        /// </summary>
        public bool IsEqual(FileInfo rhsFileInfo)
        {
            bool bIsEqual = false;

            if (rhsFileInfo != null && this.m_oFileInfo != null)
            {
                // Compares only the file name, ordinal and case-sensitive, so files with the same
                // name in different folders count as equal.
                if (rhsFileInfo.Name.Equals(this.m_oFileInfo.Name))
                {
                    bIsEqual = true;
                }
            }

            return bIsEqual;
        }

        #region IDataErrorInfo Members
        string IDataErrorInfo.Error
        {
            get
            {
                if (m_oFileInfo != null)
                {
                    // The limit is 100 * 1048576 = 104857600 bytes; integer division truncates the
                    // size in the message, so a 110000000-byte file reports 104.
                    if (m_oFileInfo.Length > (MEGABYTE * 100))
                    {
                        return string.Format(Resources.LargeAttachmentFileSize, m_oFileInfo.Length / MEGABYTE);
                    }
                }

                return "";
            }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                // Returns null for every column, so no per-field errors are ever reported.
                return null;
            }
        }
        #endregion

    }
}
