using System;
using System.Collections.Generic;

namespace Custom.Fiscal.RUSProtocolAPI.Utils
{
    /// <summary>
    /// Splits a GS1 code into its fields, in the order they stand. Fixed-length fields (01, 8005)
    /// take their length; the others (21, 91, 92, 93) run to the next group separator (char 29)
    /// or to the end of the code.
    /// </summary>
    public static class GS1Parser
    {
        /// <summary>
        /// An application identifier: its number, as ToString gives it, and the length of that number.
        /// </summary>
        public class AI
        {
            public AI(string number, int dataLength)
            {
                Number = number;
                DataLength = dataLength;
            }

            public string Number { get; }
            public int LengthOfAI { get { return Number.Length; } }
            /// <summary>
            /// Fixed data length, or 0 for a field ended by the group separator.
            /// </summary>
            public int DataLength { get; }

            public override string ToString()
            {
                return Number;
            }
        }

        private const char GS = (char)29;

        private static readonly AI[] knownAIs =
        {
            new AI("01", 14), new AI("21", 0), new AI("8005", 6), new AI("91", 0), new AI("92", 0), new AI("93", 0)
        };

        /// <summary>
        /// Parses the code up to the first field it can't read; with throwException that field
        /// throws a FormatException instead.
        /// </summary>
        public static Dictionary<AI, string> Parse(string data, bool throwException)
        {
            Dictionary<AI, string> fields = new Dictionary<AI, string>();
            string code = data.TrimEnd('\r', '\n');
            int position = 0;
            while (position < code.Length)
            {
                if (code[position] == GS)
                {
                    position++;
                    continue;
                }
                AI ai = Array.Find(knownAIs, item => string.CompareOrdinal(code, position, item.Number, 0, item.LengthOfAI) == 0);
                int start = position + (ai == null ? 0 : ai.LengthOfAI);
                int end = ai == null ? -1 : ai.DataLength > 0 ? start + ai.DataLength : code.IndexOf(GS, start);
                if (ai != null && end < 0)
                    end = code.Length;
                if (ai == null || end > code.Length || end == start)
                {
                    if (throwException)
                        throw new FormatException(string.Format("GS1 code not readable at position {0}", position));
                    break;
                }
                fields[ai] = code.Substring(start, end - start);
                position = end;
            }
            return fields;
        }
    }
}
