/*
 * Turns user-typed filter text into SQL WHERE fragments and collects selected row ids into id
 * lists. ObliczLinijke scans a line made of bracketed column names, values and operator tags. It
 * maps each column name to its SQL column through the Kolumna array and hands each value to
 * ObliczWarunek. ObliczWarunek splits the value into equality, LIKE and range terms joined by or.
 * The GetIdemy overloads read the zaznacz and id columns of a DataTable and build a
 * comma-separated id list, in one case wrapped as an idd in clause.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace CustomGrid
{
    public class PytaniaSQL
    {
        /// <summary>
        /// Comma and space separate values, and each value becomes one term joined to the previous
        /// one by or. A value containing ? _ * or % becomes a LIKE pattern, one containing -
        /// becomes a range, and ^- gives a literal dash. For example zmienna kol with linia a,b*
        /// gives kol ='a' or kol like 'b%'. Only a comma closes a wildcard or range value into its
        /// LIKE or range term.
        /// </summary>
        public static String ObliczWarunek(String zmienna, String linia)
        {
            // A blank line gives a term matching only an empty value rather than an empty string.
            if (linia.Trim().Length == 0) return zmienna + " = ''";
            // The trailing comma flushes the last value; it also means the two-character read for
            // ^- always has a following character.
            linia = linia + ",";
            // s accumulates the result, t the current value and sr the lower bound of a range;
            // s_and_or stays empty until the first term, so no leading or is written.
            String s = "";
            String t = "";
            String s_and_or = "";
            String sr = "";
            Boolean flag_min_max = false;
            Boolean flag_like = false;


            for (int i = 0; i < linia.Length; i++)
            {
                if (linia.Substring(i, 1) == "," && flag_like)
                {
                    s = s + s_and_or + zmienna + " like '" + t.Replace("'", "''") + "'";
                    t = "";
                    s_and_or = " or ";
                    flag_like = false;
                }
                else if (linia.Substring(i, 1) == "," && flag_min_max)
                {
                    // A value like -5 leaves sr empty and gives only an upper bound, kol <='5'.
                    if (sr.Length == 0)
                    {
                        s = s + s_and_or + zmienna + " <='" + t.Replace("'", "''") + "'";
                        t = "";
                        sr = "";
                        s_and_or = " or ";
                    }
                    else if (t.Length == 0)
                    {
                        // A value like 5- leaves t empty and gives only a lower bound, kol >='5'.
                        s = s + s_and_or + zmienna + " >='" + sr.Replace("'", "''") + "'";
                        t = "";
                        sr = "";
                        s_and_or = " or ";
                    }
                    else
                    {
                        // A value like 10-20 gives kol >='10' and kol <='20'.
                        s = s + s_and_or + zmienna + " >='" + sr.Replace("'", "''") + "' and " + zmienna + " <='" + t.Replace("'", "''") + "'";
                        t = "";
                        sr = "";
                        s_and_or = " or ";
                    }
                    flag_min_max = false;
                }
                else if (linia.Substring(i, 1) == "," || linia.Substring(i, 1) == " ")
                {
                    // The length check keeps Substring(0, 6) in range. A column expression
                    // starting with concat is matched case-insensitively anywhere inside it, so ab
                    // gives upper(concat...) like '%AB%'.
                    if (zmienna.Length > 5 && zmienna.Substring(0, 6) == "concat")
                    {
                        t = "%" + t.ToUpper() + "%";
                        s = s + s_and_or + "upper(" + zmienna + ") like '" + t.Replace("'", "''") + "'";

                    }
                    else
                    {
                        s = s + s_and_or + zmienna + " ='" + t.Replace("'", "''") + "'";

                    }
                    t = "";
                    s_and_or = " or ";
                }
                else if (linia.PadRight(1).Substring(i, 2) == "^-")
                {
                    t += "-";
                    i++;
                }
                else if (linia.Substring(i, 1) == "-")
                {
                    // The text before the dash becomes the lower bound, and t then collects the
                    // upper bound.
                    flag_min_max = true;
                    sr = t;
                    t = "";
                }
                else if (linia.Substring(i, 1) == "?" || linia.Substring(i, 1) == "_")
                {
                    flag_like = true;
                    t += "_";
                }
                else if (linia.Substring(i, 1) == "*" || linia.Substring(i, 1) == "%")
                {
                    flag_like = true;
                    t += "%";
                }
                else
                {
                    t += linia.Substring(i, 1);
                }

            }

            return s;
        }


        /// <summary>
        /// Expects text such as [Nazwa]ab*[lub][Kod]5-9. Each condition is a bracketed column name
        /// followed by its value, and [i], [lub] or [bez] between conditions mean and, or and and
        /// not. With a column headed Nazwa on SQL column nazwa and one headed Kod on kod, the
        /// result is (nazwa like 'ab%') or (kod &gt;='5' and kod &lt;='9').
        /// </summary>
        public static String ObliczLinijke(String linia, Kolumna[] grupy)
        {
            // trybTOP is the parser state: empty between tokens, poczatekWyrazenia while reading a
            // bracket's name, and poczatekWarunku while reading a condition's value.
            String trybTOP = "";
            String s1 = "";
            String @operator = "";
            String wyrazenie = "";
            String warunek = "";
            // A value ends only at the next [, so the appended [END] closes the last value and
            // then stops the loop.
            linia = linia + "[END]";
            for (int i = 0; i < linia.Length; i++)
            {

                if (trybTOP == "")
                {
                    // Characters outside brackets between tokens are skipped.
                    if (s1.Length == 0 & linia.Substring(i, 1) != "[")
                    {
                        continue;
                    }
                    else if (s1.Length == 0 & linia.Substring(i, 1) == "[")
                    {
                        trybTOP = "poczatekWyrazenia";
                    }
                }

                else if (trybTOP == "poczatekWyrazenia")
                {
                    if (linia.Substring(i, 1) == "]")
                    {
                        if (s1 == "END")
                        {
                            break;
                        }
                        else if (s1 == "i" || s1 == "lub" || s1 == "bez")
                        {
                            trybTOP = "";
                            @operator = s1;
                            s1 = "";

                        }
                        else
                        {
                            // Any other name is a column, and s1 keeps it until its value has been
                            // read.
                            trybTOP = "poczatekWarunku";

                        }
                    }
                    else
                    {
                        s1 = s1 + linia.Substring(i, 1);
                    }
                }

                else if (trybTOP == "poczatekWarunku")
                {
                    if (linia.Substring(i, 1) == "[")
                    {
                        trybTOP = "";
                        String kolumnaSql = null;
                        // A match on Header is tried first, then a match on SqlColumn itself; when
                        // several columns match, the last one wins.
                        for (int x = 0; x < grupy.Length; x++)
                        {
                            if (grupy[x].Header == s1)
                            {
                                kolumnaSql = grupy[x].SqlColumn;
                            }
                        }
                        if (kolumnaSql == null)
                        {
                            for (int x = 0; x < grupy.Length; x++)
                            {
                                if (grupy[x].SqlColumn == s1)
                                {
                                    kolumnaSql = grupy[x].SqlColumn;
                                }
                            }
                        }
                        if (kolumnaSql == null)
                        {
                            throw new ArgumentException("Nieznana kolumna: " + s1, nameof(linia));
                        }
                        s1 = kolumnaSql;
                        // The condition built so far is parenthesized before combining, so chains
                        // nest left to right, and bez becomes and not. Without a preceding
                        // operator tag, the new condition replaces the accumulated one.
                        if (@operator.Length > 0 && warunek.Length > 0)
                        {
                            warunek = "(" + warunek + ")";

                            String w1 = PytaniaSQL.ObliczWarunek(s1, wyrazenie);
                            warunek = warunek + (@operator == "i" ? " and " : (@operator == "lub") ? " or " : " and not ") + "(" + w1 + ")";
                        }
                        else
                        {
                            warunek = PytaniaSQL.ObliczWarunek(s1, wyrazenie);
                        }
                        s1 = "";
                        wyrazenie = "";
                        @operator = "";
                        trybTOP = "";
                        // Stepping back lets the empty state reread this [ as the start of the
                        // next bracket.
                        i--;
                    }
                    else
                    {
                        wyrazenie = wyrazenie + linia.Substring(i, 1);
                    }
                }
            }

            return warunek;
        }

        /// <summary>
        /// Collects the ids of rows whose zaznacz is 0 into idd in (...), and with no such rows the
        /// list is empty. A call with only a DataTable resolves to this overload, because C#
        /// prefers it over one that needs a default argument.
        /// </summary>
        public static string GetIdemy(DataTable dt)
        {
            String s = "";
            for (int x = 0; x < dt.Rows.Count; x++) if (dt.Rows[x]["zaznacz"].ToString() == "0") s += dt.Rows[x]["id"].ToString() + ",";
            // Drops the trailing comma left by the loop.
            if (s.Length != 0) s = s.Remove(s.Length - 1);
            s = " idd in (" + s + ")";
            return s;
        }

        /// <summary>
        /// Collects the ids of rows whose zaznacz is 1 and returns the bare comma list, wrapped as
        /// idd in only when korekty is false. This overload is reached only when korekty is passed
        /// explicitly.
        /// </summary>
        public static String GetIdemy(DataTable dt, Boolean korekty = true)
        {
            String s = "";
            for (int x = 0; x < dt.Rows.Count; x++) if (dt.Rows[x]["zaznacz"].ToString() == "1") s += dt.Rows[x]["id"].ToString() + ",";
            if (s.Length != 0) s = s.Remove(s.Length - 1);
            if (korekty == false) s = " idd in (" + s + ")";
            return s;
        }

    }
}
