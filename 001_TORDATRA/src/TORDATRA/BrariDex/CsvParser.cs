using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public static class CsvParser
    {
        /// <summary>
        /// Reads a CSV whose header is "id" then one language code per column, and stores each
        /// row's text in that language under its id. Quoted fields may hold commas, line breaks
        /// and doubled quotes. Rows with no text in that language are skipped, so an existing
        /// entry is kept. With clearFirst the dictionary is replaced by a new one of the given
        /// capacity.
        /// </summary>
        public static void ParseLocalizationCSV(string csv, string languageCode, ref Dictionary<string, string> strings, bool clearFirst, int capacity)
        {
            if (clearFirst || strings == null)
            {
                strings = new Dictionary<string, string>(capacity);
            }

            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            int languageColumn = -1;
            bool isHeader = true;
            bool inQuotes = false;

            // A byte order mark at the start is not part of the first field.
            int start = csv.Length > 0 && csv[0] == '\uFEFF' ? 1 : 0;

            // The end of the text acts as one last line break.
            for (int i = start; i <= csv.Length; i++)
            {
                bool isEnd = i == csv.Length;
                char c = isEnd ? '\n' : csv[i];

                if (inQuotes && !isEnd)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (i + 1 < csv.Length && csv[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else if (c == '"')
                {
                    inQuotes = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Length = 0;
                }
                else if (c == '\n')
                {
                    row.Add(field.ToString());
                    field.Length = 0;

                    if (isHeader)
                    {
                        isHeader = false;
                        languageColumn = row.FindIndex(code => string.Equals(code.Trim(), languageCode, StringComparison.OrdinalIgnoreCase));
                        if (languageColumn < 1)
                        {
                            Debug.LogErrorFormat("Language '{0}' is not a column of the localization CSV", languageCode);
                            return;
                        }
                    }
                    else if (row.Count > languageColumn && row[0].Trim().Length > 0 && row[languageColumn].Length > 0)
                    {
                        strings[row[0].Trim()] = row[languageColumn];
                    }

                    row.Clear();
                }
                else if (c != '\r')
                {
                    field.Append(c);
                }
            }
        }
    }
}
