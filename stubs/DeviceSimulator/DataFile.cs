// Device simulator: a plain stand-in for the controller. This reads the data file that seeds its
// holding registers and log records.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DeviceSimulator
{
    /// <summary>
    /// Data file lines:
    ///   address: value value ...   consecutive holding registers from address (decimal or 0x hex)
    ///   address: "text"            two characters a register, high byte first, odd length padded with 0
    ///   record N: value value ...  log record N; more "record N:" lines append to it
    /// '#' starts a comment; blank lines are ignored.
    /// </summary>
    internal static class DataFile
    {
        /// <summary>
        /// Writes the register lines into registers and returns the records by number.
        /// Throws FormatException naming the line on a bad line.
        /// </summary>
        public static Dictionary<ushort, ushort[]> Load(string[] lines, ushort[] registers, int maxRecordLength)
        {
            Dictionary<ushort, List<ushort>> records = new Dictionary<ushort, List<ushort>>();
            for (int i = 0; i < lines.Length; i++)
            {
                int lineNumber = i + 1;
                string line = lines[i].Trim();
                if (line.Length == 0 || line[0] == '#')
                {
                    continue;
                }
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    throw Error(lineNumber, "expected 'address:' or 'record N:'");
                }
                string key = line.Substring(0, colon).Trim();
                List<ushort> values = ParseValues(line.Substring(colon + 1).Trim(), lineNumber);
                if (key.StartsWith("record ", StringComparison.Ordinal))
                {
                    ushort number = ParseNumber(key.Substring(7).Trim(), lineNumber);
                    List<ushort> record;
                    if (!records.TryGetValue(number, out record))
                    {
                        record = new List<ushort>();
                        records.Add(number, record);
                    }
                    record.AddRange(values);
                    if (record.Count > maxRecordLength)
                    {
                        throw Error(lineNumber,
                            "record " + number + " is longer than " + maxRecordLength + " registers");
                    }
                }
                else
                {
                    ushort address = ParseNumber(key, lineNumber);
                    if (address + values.Count > registers.Length)
                    {
                        throw Error(lineNumber, "values run past register 65535");
                    }
                    values.CopyTo(registers, address);
                }
            }
            Dictionary<ushort, ushort[]> result = new Dictionary<ushort, ushort[]>();
            foreach (KeyValuePair<ushort, List<ushort>> record in records)
            {
                result.Add(record.Key, record.Value.ToArray());
            }
            return result;
        }

        private static List<ushort> ParseValues(string text, int lineNumber)
        {
            List<ushort> values = new List<ushort>();
            if (text.StartsWith("\"", StringComparison.Ordinal))
            {
                int end = text.IndexOf('"', 1);
                if (end < 0)
                {
                    throw Error(lineNumber, "text has no closing quote");
                }
                string rest = text.Substring(end + 1).Trim();
                if (rest.Length > 0 && rest[0] != '#')
                {
                    throw Error(lineNumber, "unexpected '" + rest + "' after the text");
                }
                // Two characters a register, high byte first; characters are taken as 8-bit.
                string chars = text.Substring(1, end - 1);
                for (int i = 0; i < chars.Length; i += 2)
                {
                    int high = (byte)chars[i];
                    int low = i + 1 < chars.Length ? (byte)chars[i + 1] : 0;
                    values.Add((ushort)((high << 8) | low));
                }
            }
            else
            {
                int hash = text.IndexOf('#');
                if (hash >= 0)
                {
                    text = text.Substring(0, hash);
                }
                foreach (string word in text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    values.Add(ParseNumber(word, lineNumber));
                }
            }
            if (values.Count == 0)
            {
                throw Error(lineNumber, "no values");
            }
            return values;
        }

        // Decimal or 0x hex, 0 to 65535.
        private static ushort ParseNumber(string word, int lineNumber)
        {
            ushort value;
            bool ok;
            if (word.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                ok = ushort.TryParse(word.Substring(2), NumberStyles.AllowHexSpecifier,
                    CultureInfo.InvariantCulture, out value);
            }
            else
            {
                ok = ushort.TryParse(word, NumberStyles.None, CultureInfo.InvariantCulture, out value);
            }
            if (!ok)
            {
                throw Error(lineNumber, "'" + word + "' is not a number from 0 to 65535");
            }
            return value;
        }

        private static FormatException Error(int lineNumber, string message)
        {
            return new FormatException("Data file line " + lineNumber + ": " + message + ".");
        }
    }
}
