/*
 * Reads an ISO 8211 file into a table of field definitions and a list of data records, and writes
 * that table back out. Read splits each record into tagged byte blocks with ReadRecordFields. The
 * first record's blocks become definitions through ParseDefinition and ExpandFormats, and later
 * blocks are decoded against them by ParseField and ParseSubfield. Write rebuilds the descriptive
 * record from Definitions, encodes fields with EncodeField, and lays out leader, directory and
 * field area in WriteRecord, so Definitions must cover every tag before records are decoded or
 * encoded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Reads and writes ISO/IEC 8211 files, the encapsulation of S-57 exchange files: a data
    /// descriptive record (the field definitions) followed by data records.
    /// </summary>
    internal sealed class Iso8211File
    {
        private const byte UnitTerminator = 0x1F;
        private const byte FieldTerminator = 0x1E;

        public Iso8211File()
        {
            Definitions = new Dictionary<string, Iso8211FieldDefinition>();
            Records = new List<List<Iso8211Field>>();
        }

        public Dictionary<string, Iso8211FieldDefinition> Definitions { get; private set; }

        /// <summary>
        /// One list per data record, with fields in file order; the descriptive record is not
        /// included.
        /// </summary>
        public List<List<Iso8211Field>> Records { get; private set; }

        #region Reading

        public static Iso8211File Read(string sPath)
        {
            byte[] abData = File.ReadAllBytes(sPath);
            Iso8211File oFile = new Iso8211File();
            int iPos = 0;
            bool bFirst = true;
            // Reading stops when a full 24-byte leader doesn't fit, or when the record length is 0
            // (ParseInt's result for non-numeric text) or runs past the end.
            while (iPos + 24 <= abData.Length)
            {
                int iRecordLength = ParseInt(abData, iPos, 5);
                if (iRecordLength <= 0 || iPos + iRecordLength > abData.Length)
                {
                    break;
                }
                List<KeyValuePair<string, byte[]>> lstFields = ReadRecordFields(abData, iPos);
                if (bFirst)
                {
                    // Leader characters 10 and 11 give the count of control characters before each
                    // field description, which ParseDefinition skips; tag "0000" is the file
                    // control field, not a definition.
                    int iFieldControlLength = ParseInt(abData, iPos + 10, 2);
                    foreach (KeyValuePair<string, byte[]> kvp in lstFields)
                    {
                        if (kvp.Key != "0000")
                        {
                            oFile.Definitions[kvp.Key] = ParseDefinition(kvp.Key, kvp.Value, iFieldControlLength);
                        }
                    }
                    bFirst = false;
                }
                else
                {
                    List<Iso8211Field> lstRecord = new List<Iso8211Field>();
                    foreach (KeyValuePair<string, byte[]> kvp in lstFields)
                    {
                        Iso8211FieldDefinition oDefinition;
                        // A field whose tag has no definition is dropped silently.
                        if (oFile.Definitions.TryGetValue(kvp.Key, out oDefinition))
                        {
                            lstRecord.Add(ParseField(oDefinition, kvp.Value));
                        }
                    }
                    oFile.Records.Add(lstRecord);
                }
                iPos += iRecordLength;
            }
            return oFile;
        }

        private static List<KeyValuePair<string, byte[]>> ReadRecordFields(byte[] abData, int iStart)
        {
            // Leader characters 12 to 16 give where the field area starts, and characters 20, 21
            // and 23 give the digit widths of each entry's length, position and tag.
            int iBase = ParseInt(abData, iStart + 12, 5);
            int iSizeLength = abData[iStart + 20] - '0';
            int iSizePosition = abData[iStart + 21] - '0';
            int iSizeTag = abData[iStart + 23] - '0';
            List<KeyValuePair<string, byte[]>> lstFields = new List<KeyValuePair<string, byte[]>>();
            int iEntry = iStart + 24;
            // Entries follow the 24-byte leader until a field terminator; with tag 4, length 3 and
            // position 4, each entry is 11 bytes, and positions count from the start of the field
            // area.
            while (abData[iEntry] != FieldTerminator)
            {
                string sTag = Encoding.ASCII.GetString(abData, iEntry, iSizeTag);
                int iLength = ParseInt(abData, iEntry + iSizeTag, iSizeLength);
                int iPosition = ParseInt(abData, iEntry + iSizeTag + iSizeLength, iSizePosition);
                byte[] abField = new byte[iLength];
                Array.Copy(abData, iStart + iBase + iPosition, abField, 0, iLength);
                lstFields.Add(new KeyValuePair<string, byte[]>(sTag, abField));
                iEntry += iSizeTag + iSizeLength + iSizePosition;
            }
            return lstFields;
        }

        private static Iso8211FieldDefinition ParseDefinition(string sTag, byte[] abField, int iFieldControlLength)
        {
            // The description is name, labels and formats split by unit terminators, with a
            // missing part becoming empty; a leading "*" marks a repeating group and labels split
            // on "!", so "*YCOO!XCOO" is repeating with two labels.
            string sText = Encoding.ASCII.GetString(abField, iFieldControlLength, abField.Length - iFieldControlLength).TrimEnd((char)FieldTerminator);
            string[] asParts = sText.Split((char)UnitTerminator);
            string sName = asParts.Length > 0 ? asParts[0] : "";
            string sDescriptor = asParts.Length > 1 ? asParts[1] : "";
            string sFormats = asParts.Length > 2 ? asParts[2] : "";
            bool bRepeating = sDescriptor.StartsWith("*");
            string[] asLabels = sDescriptor.TrimStart('*').Split(new[] { '!' }, StringSplitOptions.RemoveEmptyEntries);
            string[] asFormats = sFormats.Length > 0 ? Iso8211FieldDefinition.ExpandFormats(sFormats) : new string[0];
            return new Iso8211FieldDefinition(sTag, sName, bRepeating, asLabels, asFormats);
        }

        private static Iso8211Field ParseField(Iso8211FieldDefinition oDefinition, byte[] abField)
        {
            Iso8211Field oField = new Iso8211Field(oDefinition.Tag);
            int iEnd = abField.Length;
            if (iEnd > 0 && abField[iEnd - 1] == FieldTerminator)
            {
                iEnd--;
            }
            int iPos = 0;
            // Without formats, the whole field, less its terminator, is kept as one string.
            if (oDefinition.Formats.Length == 0)
            {
                oField.Rows.Add(new object[] { Encoding.ASCII.GetString(abField, 0, iEnd) });
                return oField;
            }
            // Each pass reads one value per format into a row; a repeating field keeps reading
            // rows while bytes remain, so 16 bytes under b24,b24 give two rows.
            do
            {
                object[] aoRow = new object[oDefinition.Formats.Length];
                for (int i = 0; i < oDefinition.Formats.Length; i++)
                {
                    aoRow[i] = ParseSubfield(oDefinition.Formats[i], abField, ref iPos, iEnd);
                }
                oField.Rows.Add(aoRow);
            }
            while (oDefinition.Repeating && iPos < iEnd);
            return oField;
        }

        private static object ParseSubfield(string sFormat, byte[] abField, ref int iPos, int iEnd)
        {
            char cType = sFormat[0];
            if (cType == 'b')
            {
                // For binary formats the second character is 1 for unsigned or 2 for signed, and
                // the third is the width in bytes.
                int iSigned = sFormat[1] - '0';
                int iWidth = sFormat[2] - '0';
                long lValue = 0;
                // Least significant byte first: 0x34 0x12 under b12 gives 0x1234 = 4660.
                for (int i = iWidth - 1; i >= 0; i--)
                {
                    lValue = (lValue << 8) | abField[iPos + i];
                }
                iPos += iWidth;
                if (iSigned == 2)
                {
                    int iBits = iWidth * 8;
                    // Two's complement: if the width's top bit is set, 2^bits is subtracted, so
                    // 0xFF 0xFF under b22 gives 65535 - 65536 = -1.
                    if ((lValue & (1L << (iBits - 1))) != 0)
                    {
                        lValue -= 1L << iBits;
                    }
                }
                return lValue;
            }
            int iFixed = FixedWidth(sFormat);
            if (cType == 'B')
            {
                // A bit-string width is in bits, so B(40) takes 5 bytes.
                int iBytes = iFixed / 8;
                byte[] abBits = new byte[iBytes];
                Array.Copy(abField, iPos, abBits, 0, iBytes);
                iPos += iBytes;
                return abBits;
            }
            string sValue;
            if (iFixed > 0)
            {
                // The value is clipped at the field end, though the position still advances by the
                // full width.
                sValue = Encoding.ASCII.GetString(abField, iPos, Math.Min(iFixed, iEnd - iPos));
                iPos += iFixed;
            }
            else
            {
                // Variable-width text runs to the next unit terminator or the field end and is
                // decoded as UTF-8; the position then steps past the terminator.
                int iStop = iPos;
                while (iStop < iEnd && abField[iStop] != UnitTerminator)
                {
                    iStop++;
                }
                sValue = Encoding.UTF8.GetString(abField, iPos, iStop - iPos);
                iPos = iStop + 1;
            }
            return sValue;
        }

        private static int FixedWidth(string sFormat)
        {
            int iOpen = sFormat.IndexOf('(');
            // Takes the number between the first "(" and the last character: "A(2)" gives 2,
            // "B(40)" gives 40, and a format with no "(" gives 0, meaning variable width.
            return iOpen < 0 ? 0 : int.Parse(sFormat.Substring(iOpen + 1, sFormat.Length - iOpen - 2), CultureInfo.InvariantCulture);
        }

        private static int ParseInt(byte[] abData, int iStart, int iLength)
        {
            int iValue;
            return int.TryParse(Encoding.ASCII.GetString(abData, iStart, iLength).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue) ? iValue : 0;
        }

        #endregion

        #region Writing

        /// <summary>
        /// Writes the definitions and records; each record's first field is its record identifier.
        /// </summary>
        public void Write(string sPath)
        {
            using (FileStream oStream = new FileStream(sPath, FileMode.Create, FileAccess.Write))
            {
                List<KeyValuePair<string, byte[]>> lstDdr = new List<KeyValuePair<string, byte[]>>();
                // The file control field "0000" always leads, so Definitions need not hold it.
                lstDdr.Add(new KeyValuePair<string, byte[]>("0000", Encoding.ASCII.GetBytes("0000;&   " + (char)FieldTerminator)));
                foreach (Iso8211FieldDefinition oDefinition in Definitions.Values)
                {
                    // Each description opens with nine control characters, matching the "09" this
                    // record's leader declares; the first character is 0 for tag 0001, 2 for
                    // repeating fields and 1 otherwise.
                    string sControls = (oDefinition.Tag == "0001" ? "0000;&   " : (oDefinition.Repeating ? "2600;&   " : "1600;&   "));
                    // Formats go out expanded, e.g. "(A(2),b14,b14)", which ExpandFormats reads
                    // back to the same list.
                    string sText = sControls + oDefinition.Name + (char)UnitTerminator
                        + (oDefinition.Repeating ? "*" : "") + string.Join("!", oDefinition.Labels) + (char)UnitTerminator
                        + "(" + string.Join(",", oDefinition.Formats) + ")" + (char)FieldTerminator;
                    lstDdr.Add(new KeyValuePair<string, byte[]>(oDefinition.Tag, Encoding.ASCII.GetBytes(sText)));
                }
                WriteRecord(oStream, lstDdr, true);
                foreach (List<Iso8211Field> lstRecord in Records)
                {
                    List<KeyValuePair<string, byte[]>> lstFields = new List<KeyValuePair<string, byte[]>>();
                    foreach (Iso8211Field oField in lstRecord)
                    {
                        // A field whose tag is missing from Definitions throws
                        // KeyNotFoundException.
                        lstFields.Add(new KeyValuePair<string, byte[]>(oField.Tag, EncodeField(Definitions[oField.Tag], oField)));
                    }
                    WriteRecord(oStream, lstFields, false);
                }
            }
        }

        private static byte[] EncodeField(Iso8211FieldDefinition oDefinition, Iso8211Field oField)
        {
            MemoryStream oBuffer = new MemoryStream();
            foreach (object[] aoRow in oField.Rows)
            {
                for (int i = 0; i < oDefinition.Formats.Length; i++)
                {
                    string sFormat = oDefinition.Formats[i];
                    // A short row or a null value writes 0 for binary subfields and empty text
                    // otherwise.
                    object oValue = i < aoRow.Length ? aoRow[i] : null;
                    if (sFormat[0] == 'b')
                    {
                        int iWidth = sFormat[2] - '0';
                        long lValue = oValue == null ? 0 : Convert.ToInt64(oValue, CultureInfo.InvariantCulture);
                        // Least significant byte first, the reverse of ParseSubfield: -1 under b22
                        // becomes 0xFF 0xFF, and bits beyond the width are cut off.
                        for (int k = 0; k < iWidth; k++)
                        {
                            oBuffer.WriteByte((byte)((lValue >> (8 * k)) & 0xFF));
                        }
                    }
                    else if (sFormat[0] == 'B')
                    {
                        byte[] abBits = (byte[])oValue;
                        oBuffer.Write(abBits, 0, abBits.Length);
                    }
                    else
                    {
                        string sValue = oValue == null ? "" : Convert.ToString(oValue, CultureInfo.InvariantCulture);
                        int iFixed = FixedWidth(sFormat);
                        // Fixed-width text is space-padded or cut, so under A(2) "ABC" becomes
                        // "AB" and "7" becomes "7 "; variable text is followed by a unit
                        // terminator.
                        byte[] abText = Encoding.UTF8.GetBytes(iFixed > 0 ? sValue.PadRight(iFixed).Substring(0, iFixed) : sValue);
                        oBuffer.Write(abText, 0, abText.Length);
                        if (iFixed == 0)
                        {
                            oBuffer.WriteByte(UnitTerminator);
                        }
                    }
                }
            }
            oBuffer.WriteByte(FieldTerminator);
            return oBuffer.ToArray();
        }

        private static void WriteRecord(Stream oStream, List<KeyValuePair<string, byte[]>> lstFields, bool bDescriptive)
        {
            int iFieldArea = 0;
            foreach (KeyValuePair<string, byte[]> kvp in lstFields)
            {
                iFieldArea += kvp.Value.Length;
            }
            // Both digit widths equal the digit count of the field area total, which every field
            // length and position fits within.
            int iSizeLength = Math.Max(1, iFieldArea.ToString(CultureInfo.InvariantCulture).Length);
            int iSizePosition = iSizeLength;
            // Each entry is a 4-character tag plus both numbers, with one byte more for the
            // terminator: fields of 30 and 70 bytes give area 100, widths 3, directory 2*(4+3+3)+1
            // = 21, base 45 and total 145.
            int iDirectory = lstFields.Count * (4 + iSizeLength + iSizePosition) + 1;
            int iBase = 24 + iDirectory;
            int iTotal = iBase + iFieldArea;
            StringBuilder oLeader = new StringBuilder();
            // The leader layout matches ReadRecordFields: length at 0-4, base at 12-16, the two
            // widths, a '0' and tag width 4 at 20-23; the "09" at 10-11 of the descriptive leader
            // is the control length.
            oLeader.Append(iTotal.ToString("D5", CultureInfo.InvariantCulture));
            oLeader.Append(bDescriptive ? "3LE1 09" : " D     ");
            oLeader.Append(iBase.ToString("D5", CultureInfo.InvariantCulture));
            oLeader.Append(bDescriptive ? " ! " : "   ");
            oLeader.Append(iSizeLength).Append(iSizePosition).Append('0').Append('4');
            byte[] abLeader = Encoding.ASCII.GetBytes(oLeader.ToString());
            oStream.Write(abLeader, 0, abLeader.Length);
            int iPosition = 0;
            foreach (KeyValuePair<string, byte[]> kvp in lstFields)
            {
                // Positions are cumulative offsets within the field area, in the same order the
                // field bytes follow.
                byte[] abEntry = Encoding.ASCII.GetBytes(kvp.Key
                    + kvp.Value.Length.ToString("D" + iSizeLength, CultureInfo.InvariantCulture)
                    + iPosition.ToString("D" + iSizePosition, CultureInfo.InvariantCulture));
                oStream.Write(abEntry, 0, abEntry.Length);
                iPosition += kvp.Value.Length;
            }
            oStream.WriteByte(FieldTerminator);
            foreach (KeyValuePair<string, byte[]> kvp in lstFields)
            {
                oStream.Write(kvp.Value, 0, kvp.Value.Length);
            }
        }

        #endregion
    }
}
