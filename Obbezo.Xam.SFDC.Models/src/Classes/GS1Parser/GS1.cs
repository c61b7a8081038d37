/*
 * Turns a scanned GS1 element string into a map from application identifier to value. The
 * identifier table is built once, when the class is first used. Parse skips an optional symbology
 * prefix, then loops: it finds the identifier at the current position, cuts its value by fixed
 * length or up to the next group separator, checks the value and stores it. Every failure inside
 * Parse is a FormatException. Parse either rethrows it or returns the fields it has read so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obbezo.Xam.SFDC.Models.Classes.GS1Parser
{
    /// <summary>
    /// Splits a scanned GS1 element string (GS1-128, GS1 DataMatrix, GS1 QR, GS1 DataBar) into its
    /// application identifiers and values, following the application identifier table of the GS1
    /// General Specifications. Fixed-length fields end after their length (a separator after one
    /// is skipped); variable-length fields end at a group separator (how scanners send FNC1) or at
    /// the end of the data.
    /// </summary>
    public static class GS1
    {
        /// <summary>
        /// One GS1 application identifier: its number, its data title and the length of its data.
        /// A field whose MinLength equals MaxLength has a fixed length.
        /// </summary>
        public class AII
        {
            public AII(string ai, string description, int minLength, int maxLength, bool numeric)
            {
                AI = ai;
                Description = description;
                MinLength = minLength;
                MaxLength = maxLength;
                Numeric = numeric;
            }

            /// <summary>
            /// These are the 2 to 4 digits matched at the front of a field; Parse moves past
            /// exactly this many characters.
            /// </summary>
            public string AI { get; }

            public string Description { get; }

            public int MinLength { get; }

            public int MaxLength { get; }

            /// <summary>
            /// Digits only.
            /// </summary>
            public bool Numeric { get; }

            /// <summary>
            /// For example, "(01) GTIN".
            /// </summary>
            public override string ToString() => $"({AI}) {Description}";
        }

        /// <summary>
        /// ASCII 29 (GS), which scanners send for an FNC1 that ends a field.
        /// </summary>
        public static readonly char[] GroupSeparators = { (char)29 };

        /// <summary>
        /// AIM symbology identifiers of the GS1 symbologies, which a scanner may put in front of
        /// the data.
        /// </summary>
        static readonly string[] SymbologyIdentifiers = { "]C1", "]e0", "]d2", "]Q3", "]J1" };

        /// <summary>
        /// ToDictionary throws on a repeated AI string, so a duplicate entry added to BuildTable
        /// would make the first use of GS1 fail with a TypeInitializationException.
        /// </summary>
        static readonly Dictionary<string, AII> AIs = BuildTable();

        static Dictionary<string, AII> BuildTable()
        {
            var list = new List<AII>();
            // The defaults differ: Fixed fields are numeric unless told otherwise, and Variable
            // fields are not numeric unless told otherwise.
            void Fixed(string ai, string title, int length, bool numeric = true) =>
                list.Add(new AII(ai, title, length, length, numeric));
            void Variable(string ai, string title, int minLength, int maxLength, bool numeric = false) =>
                list.Add(new AII(ai, title, minLength, maxLength, numeric));

            Fixed("00", "SSCC", 18);
            Fixed("01", "GTIN", 14);
            Fixed("02", "CONTENT", 14);
            Variable("10", "BATCH/LOT", 1, 20);
            Fixed("11", "PROD DATE", 6);
            Fixed("12", "DUE DATE", 6);
            Fixed("13", "PACK DATE", 6);
            Fixed("15", "BEST BEFORE or BEST BY", 6);
            Fixed("16", "SELL BY", 6);
            Fixed("17", "USE BY or EXPIRY", 6);
            Fixed("20", "VARIANT", 2);
            Variable("21", "SERIAL", 1, 20);
            Variable("22", "CPV", 1, 20);
            Variable("235", "TPX", 1, 28);
            Variable("240", "ADDITIONAL ID", 1, 30);
            Variable("241", "CUST. PART No.", 1, 30);
            Variable("242", "MTO VARIANT", 1, 6, true);
            Variable("243", "PCN", 1, 20);
            Variable("250", "SECONDARY SERIAL", 1, 30);
            Variable("251", "REF. TO SOURCE", 1, 30);
            Variable("253", "GDTI", 13, 30);
            Variable("254", "GLN EXTENSION COMPONENT", 1, 20);
            Variable("255", "GCN", 13, 25, true);
            Variable("30", "VAR. COUNT", 1, 8, true);

            // Measures: the fourth digit is the number of decimals in the six-digit value.
            var measures = new[] { (310, 316), (320, 337), (340, 357), (360, 369) };
            // Each range gives ten AIs per number; for example (310, 316) yields 3100 to 3169, and
            // the four ranges give 530 measure entries in all.
            foreach (var (first, last) in measures)
                for (int ai = first; ai <= last; ai++)
                    for (int decimals = 0; decimals <= 9; decimals++)
                        Fixed($"{ai}{decimals}", "MEASURE", 6);

            Variable("37", "COUNT", 1, 8, true);
            // For each decimal digit this makes 3900 to 3909, 3910 to 3919 and so on through 3959,
            // the same pattern as the measures.
            for (int decimals = 0; decimals <= 9; decimals++)
            {
                Variable($"390{decimals}", "AMOUNT", 1, 15, true);
                Variable($"391{decimals}", "AMOUNT (ISO)", 4, 18, true);
                Variable($"392{decimals}", "PRICE", 1, 15, true);
                Variable($"393{decimals}", "PRICE (ISO)", 4, 18, true);
                Fixed($"394{decimals}", "PRCNT OFF", 4);
                Fixed($"395{decimals}", "PRICE/UoM", 6);
            }
            Variable("400", "ORDER NUMBER", 1, 30);
            Variable("401", "GINC", 1, 30);
            Fixed("402", "GSIN", 17);
            Variable("403", "ROUTE", 1, 30);
            // This adds 410 to 417, eight three-digit GLN fields of 13 digits each.
            for (int ai = 410; ai <= 417; ai++)
                Fixed(ai.ToString(), "GLN", 13);
            Variable("420", "SHIP TO POST", 1, 20);
            Variable("421", "SHIP TO POST (ISO)", 4, 12);
            Fixed("422", "ORIGIN", 3);
            Variable("423", "COUNTRY - INITIAL PROCESS", 3, 15, true);
            Fixed("424", "COUNTRY - PROCESS", 3);
            Variable("425", "COUNTRY - DISASSEMBLY", 3, 15, true);
            Fixed("426", "COUNTRY - FULL PROCESS", 3);
            Variable("427", "ORIGIN SUBDIVISION", 1, 3);
            Fixed("7001", "NSN", 13);
            Variable("7002", "MEAT CUT", 1, 30);
            Fixed("7003", "EXPIRY TIME", 10);
            Variable("7004", "ACTIVE POTENCY", 1, 4, true);
            Variable("7005", "CATCH AREA", 1, 12);
            Fixed("7006", "FIRST FREEZE DATE", 6);
            Variable("7007", "HARVEST DATE", 6, 12, true);
            Variable("7008", "AQUATIC SPECIES", 1, 3);
            Variable("7009", "FISHING GEAR TYPE", 1, 10);
            Variable("7010", "PROD METHOD", 1, 2);
            Variable("7020", "REFURB LOT", 1, 20);
            Variable("7021", "FUNC STAT", 1, 20);
            Variable("7022", "REV STAT", 1, 20);
            Variable("7023", "GIAI - ASSEMBLY", 1, 30);
            // This adds 7030 to 7039; the last digit goes only into the title.
            for (int s = 0; s <= 9; s++)
                Variable($"703{s}", "PROCESSOR # " + s, 4, 30);
            for (int ai = 710; ai <= 715; ai++)
                Variable(ai.ToString(), "NHRN", 1, 20);
            Fixed("8001", "DIMENSIONS", 14);
            Variable("8002", "CMT No.", 1, 20);
            Variable("8003", "GRAI", 14, 30);
            Variable("8004", "GIAI", 1, 30);
            Fixed("8005", "PRICE PER UNIT", 6);
            Fixed("8006", "ITIP", 18);
            Variable("8007", "IBAN", 1, 34);
            Variable("8008", "PROD TIME", 8, 12, true);
            Variable("8009", "OPTSEN", 1, 50);
            Variable("8010", "CPID", 1, 30);
            Variable("8011", "CPID SERIAL", 1, 12, true);
            Variable("8012", "VERSION", 1, 20);
            Variable("8013", "GMN", 1, 25);
            Fixed("8017", "GSRN - PROVIDER", 18);
            Fixed("8018", "GSRN - RECIPIENT", 18);
            Variable("8019", "SRIN", 1, 10, true);
            Variable("8020", "REF No.", 1, 25);
            Fixed("8026", "ITIP CONTENT", 18);
            Variable("8110", "COUPON", 1, 70);
            Fixed("8111", "POINTS", 4);
            Variable("8112", "PAPERLESS COUPON", 1, 70);
            Variable("8200", "PRODUCT URL", 1, 70);
            Variable("90", "INTERNAL", 1, 30);
            // This adds 91 to 99 with up to 90 characters each, beside 90, which takes up to 30.
            for (int ai = 91; ai <= 99; ai++)
                Variable(ai.ToString(), "INTERNAL", 1, 90);

            // The result is keyed by the AI string, which is what Parse looks up with substrings
            // of the data.
            return list.ToDictionary(a => a.AI);
        }

        /// <summary>
        /// Reads the AIs of the element string in order. On a value that breaks the table (unknown
        /// AI, too short, too long, letters in a numeric field, a repeated AI) it throws a
        /// FormatException when throwException is set; otherwise it stops there and returns the
        /// fields read so far.
        /// </summary>
        public static Dictionary<AII, string> Parse(string data, bool throwException = false)
        {
            // Keys are the shared AII instances from the table, so the same AI always maps to the
            // same key, and the duplicate check below relies on that.
            var result = new Dictionary<AII, string>();
            try
            {
                // Null or empty input goes through the same catch as other errors: an empty
                // result, or a throw when throwException is set.
                if (string.IsNullOrEmpty(data))
                    throw new FormatException("No GS1 data.");

                int pos = 0;
                // The match is an ordinal prefix match. For example, "]d20109501101530003" starts
                // reading at position 3.
                var identifier = SymbologyIdentifiers.FirstOrDefault(s => data.StartsWith(s, StringComparison.Ordinal));
                if (identifier != null)
                    pos = identifier.Length;

                while (pos < data.Length)
                {
                    // Separators between fields are skipped, such as one after a fixed-length
                    // field or one at the start.
                    if (GroupSeparators.Contains(data[pos]))
                    {
                        pos++;
                        continue;
                    }

                    AII ai = null;
                    // Lengths 2, 3 and 4 are tried in order, and the first hit wins. For
                    // "3103000250": "31" and "310" are not in the table, so "3103" is found and
                    // "000250" is its six-digit value. Near the end of the data, longer lengths
                    // that would run past it are not tried.
                    for (int length = 2; length <= 4 && ai == null && pos + length <= data.Length; length++)
                        AIs.TryGetValue(data.Substring(pos, length), out ai);
                    if (ai == null)
                        throw new FormatException($"No GS1 application identifier at position {pos} of '{data}'.");
                    pos += ai.AI.Length;

                    int end;
                    if (ai.MinLength == ai.MaxLength)
                    {
                        // A fixed field takes exactly MaxLength characters, whether or not a
                        // separator follows.
                        end = pos + ai.MaxLength;
                        if (end > data.Length)
                            throw new FormatException($"AI {ai.AI} needs {ai.MaxLength} characters.");
                    }
                    else
                    {
                        // A variable field runs to the next separator or to the end of the data.
                        // For "10AB-123" followed by GS and "17140704", the value is "AB-123" and
                        // pos then stops on the separator.
                        end = data.IndexOfAny(GroupSeparators, pos);
                        if (end < 0)
                            end = data.Length;
                    }

                    string value = data.Substring(pos, end - pos);
                    // For a fixed field the length test cannot fail, because end was set from
                    // MaxLength. It is the separator test that rejects a field shortened by an
                    // early GS.
                    if (value.Length < ai.MinLength || value.Length > ai.MaxLength || value.IndexOfAny(GroupSeparators) >= 0)
                        throw new FormatException($"AI {ai.AI} takes {ai.MinLength} to {ai.MaxLength} characters, not '{value}'.");
                    // Only ASCII '0' to '9' count as digits here.
                    if (ai.Numeric && !value.All(c => c >= '0' && c <= '9'))
                        throw new FormatException($"AI {ai.AI} takes digits only, not '{value}'.");
                    if (result.ContainsKey(ai))
                        throw new FormatException($"AI {ai.AI} appears twice.");

                    result.Add(ai, value);
                    // After a variable field, pos sits on the separator, and the next pass of the
                    // loop skips it.
                    pos = end;
                }
            }
            catch (FormatException)
            {
                // A bare throw keeps the original stack trace. Without throwException, the fields
                // parsed before the bad one are kept.
                if (throwException)
                    throw;
            }
            return result;
        }
    }
}
