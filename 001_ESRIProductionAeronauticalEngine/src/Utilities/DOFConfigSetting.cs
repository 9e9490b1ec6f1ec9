using System;
using System.Collections.Generic;
using System.Linq;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// This is a class of the settings in the configuration file to read DOF file.
    /// </summary>
    internal class DOFConfigSetting
    {
        /// <summary>
        /// Gets or sets the start index.
        /// </summary>
        /// <value>The start index.</value>
        private int StartIndex { get; set; }
        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>The length.</value>
        public int Length { get; private set; }
        /// <summary>
        /// Gets or sets the end index.
        /// </summary>
        /// <value>The end index.</value>
        private int EndIndex { get; set; }
        /// <summary>
        /// Gets a value indicating whether this <see cref="DOFConfigSetting"/> is valid.
        /// </summary>
        /// <value><c>true</c> if valid; otherwise, <c>false</c>.</value>
        public bool Valid { get; private set; }
        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>The name of the property.</value>
        public string PropertyName { get; private set; }

        /// <summary>
        /// Gets the start index code.
        /// </summary>
        /// <value>The start index code.</value>
        public int StartIndexCode
        {
            get
            {
                // The configured positions are 1-based, and this converts them to 0-based for
                // Substring. For example, position 1 maps to index 0.
                return StartIndex - 1;
            }
        }
        /// <summary>
        /// Gets the end index code.
        /// </summary>
        /// <value>The end index code.</value>
        public int EndIndexCode
        {
            get
            {
                return EndIndex - 1;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DOFConfigSetting"/> class.
        /// </summary>
        /// <param name="line">The line.</param>
        public DOFConfigSetting(string line)
        {
            // The start values make EndIndex less than StartIndex, so any line that fails to parse
            // ends up with Valid as false.
            StartIndex = -1;
            EndIndex = -2;
            if (!string.IsNullOrWhiteSpace(line))
            {
                // Expected form is "start-end:NAME" or "pos:NAME". All spaces are removed first,
                // so "1 - 4 : Oas Code" becomes range 1 to 4 with the name OASCODE.
                line = line.Replace(" ", ""); //remove empty space
                List<string> lineSplitList = line.Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                if (lineSplitList.Count == 2)
                {
                    PropertyName = lineSplitList[1].Trim().ToUpper();
                    List<string> indexCodeList = lineSplitList[0].Split("-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                    int iIndex = 0;
                    switch (indexCodeList.Count)
                    {
                        case 1:
                            if (int.TryParse(indexCodeList[0], out iIndex))
                            {
                                StartIndex = iIndex;
                                EndIndex = iIndex;
                                Length = 1;
                            }
                            break;
                        case 2:
                            if (int.TryParse(indexCodeList[0], out iIndex))
                            {
                                StartIndex = iIndex;
                                if (int.TryParse(indexCodeList[1], out iIndex))
                                {
                                    EndIndex = iIndex;
                                    // A reversed range leaves Length at 0, and the Valid test
                                    // below then rejects it.
                                    if (EndIndex >= StartIndex)
                                    {
                                        Length = (EndIndex - StartIndex) + 1;
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            Valid = EndIndex >= StartIndex;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns></returns>
        public string GetValue(string line)
        {
            if (Valid)
            {
                // This throws ArgumentOutOfRangeException when the line is shorter than the
                // configured range.
                return line.Substring(StartIndexCode, Length).Trim();
            }
            return "";
        }
    }
}
