/*
 * Holds one filter condition, made of a column, a joining column and a typed value, and renders
 * the value as an SQL comparison. WartoscSql parses only bracketed values. WartoscSqlExp parses
 * plain values and treats doubled special characters as literals. The Kolumna and LacznikX objects
 * are hidden from JavaScriptSerializer, while Zmienna and Lacznik expose their Header strings
 * instead.
 */
namespace CustomGrid
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Web.Script.Serialization;
    using CustomGrid;

    public class WarunekLinia
    {

        [ScriptIgnore]
        public Kolumna Kolumna { get; set; }

        [ScriptIgnore]
        public Kolumna LacznikX { get; set; }



        public string Wartosc { get; set; }

        [ScriptIgnore]
        public string WartoscSql
        {

            get
            {

                // Only a value wrapped in [ ] is parsed, and any other value, including null,
                // compares for equality. The checks run in the order wildcard, list, range, so
                // [a*,b] gives LIKE 'a%,b' and [1-5] gives BETWEEN '1' AND '5'.
                if (Wartosc != null && Wartosc.StartsWith("[") && Wartosc.EndsWith("]"))
                {

                    // usuń nawiasy kwadratowe
                    string w = Wartosc.Substring(1, Wartosc.Length - 2);

                    if (Regex.IsMatch(w, @"(?<!/)[_\?%\*]"))
                    {
                        return " LIKE '" + w.Replace("?", "_").Replace("*", "%").Replace("'", "''") + "'";
                    }


                    string[] tab = Regex.Split(w, @"(?<!/),");
                    if (tab.Length > 1)
                    {
                        return " IN (" + String.Join(",", tab.Select(s => "'" + s.Replace("'", "''") + "'")) + ")";
                    }

                    string[] minmax = Regex.Split(w.Trim(), @"(?<!/)-");
                    if (minmax.Length > 1)
                    {
                        // [-5] gives <= '5' and [5-] gives >= '5'.
                        if (String.IsNullOrWhiteSpace(minmax[0])) return " <= '" + minmax[1].Replace("'", "''") + "'";
                        if (String.IsNullOrWhiteSpace(minmax[1])) return " >= '" + minmax[0].Replace("'", "''") + "'";
                        return " BETWEEN '" + minmax[0].Replace("'", "''") + "' AND '" + minmax[1].Replace("'", "''") + "'";
                    }
                }
                return " = '" + (Wartosc ?? "").Replace("'", "''") + "'";

            }

        }

        internal String WartoscSqlExp
        {
            get
            {
                // Doubling a special character escapes it. The pair becomes / plus the character,
                // which the (?<!/) lookbehind ignores, and the / is removed afterwards. So a**b
                // gives = 'a*b' while ab* gives LIKE 'ab%'. Wartosc must not be null here.
                string tmp = Wartosc.Replace("__", "/_").Replace("??", "/?").Replace("%%", "/%").Replace("**", "/*");
                if (Regex.IsMatch(tmp, @"(?<!/)[_\?%\*]"))
                {
                    tmp = tmp.Replace("/_", "_").Replace("/?", "?").Replace("/%", "%").Replace("/*", "*");
                    return " LIKE '" + tmp.Replace("?", "_").Replace("*", "%").Replace("'", "''") + "'";
                }



                tmp = tmp.Replace("/_", "_").Replace("/?", "?").Replace("/%", "%").Replace("/*", "*");
                // ,, escapes a comma the same way, so x,y gives IN ('x','y') while x,,y gives =
                // 'x,y'.
                tmp = tmp.Replace(",,", "/,");
                if (Regex.IsMatch(tmp, @"(?<!/),"))
                {
                    string[] tab = Regex.Split(tmp, @"(?<!/),");
                    return " IN (" + String.Join(",", tab.Select(s => "'" + s.Replace("'", "''").Replace("/,", ",") + "'")) + ")";
                }



                tmp = tmp.Replace("/,", ",");
                // -- escapes a dash, while 1-5 gives BETWEEN '1' AND '5'.
                tmp = tmp.Replace("--", "/-");
                if (Regex.IsMatch(tmp.Trim(), @"(?<!/)-"))
                {
                    string[] minmax = Regex.Split(tmp.Trim(), @"(?<!/)-");
                    if (String.IsNullOrWhiteSpace(minmax[0])) return " <= '" + minmax[1].Replace("/-", "-").Replace("'", "''") + "'";
                    if (String.IsNullOrWhiteSpace(minmax[1])) return " >= '" + minmax[0].Replace("/-", "-").Replace("'", "''") + "'";
                    return " BETWEEN '" + minmax[0].Replace("/-", "-").Replace("'", "''") + "' AND '" + minmax[1].Replace("/-", "-").Replace("'", "''") + "'";
                }


                tmp = tmp.Replace("/-", "-");
                // A value with spaces matches its words in order with anything between them, so a
                // b gives LIKE '%a%b%'.
                if (tmp.Contains(" ")) return " LIKE '%" + tmp.Replace(' ', '%').Replace("'", "''") + "%'";

                return " = '" + tmp.Replace("'", "''") + "'";
            }
        }


        /// <summary>
        /// Puts the joining column's SqlColumn and then the column's SqlColumn before the
        /// comparison, so both Kolumna and LacznikX must be set.
        /// </summary>
        public string WarunekSql { get => LacznikX.SqlColumn + " " + Kolumna.SqlColumn + " " + WartoscSql; }


        public String Zmienna
        {
            get => Kolumna.Header;
            // Setting this creates a new Kolumna holding only Header, so any SqlColumn on the
            // previous object is lost; Lacznik behaves the same way.
            set => Kolumna = new Kolumna { Header = value };
        }

        public String Lacznik
        {
            get => LacznikX.Header;
            set => LacznikX = new Kolumna { Header = value };
        }




    }


}
