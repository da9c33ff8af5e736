/*
 * Pins the SQL fragments built from filter text. ObliczWarunek handles one column's value list,
 * ObliczLinijke a whole [Header]value line, and GetIdemy id lists from a marked table; the last
 * tests cover the two value translations of WarunekLinia.
 */
using System;
using System.Data;
using Xunit;

namespace CustomGrid.Tests
{
    public class PytaniaSqlTests
    {
        /// <summary>
        /// Values split on spaces and commas and quotes are doubled. A-b is a closed range and an
        /// open end drops one bound, ^ takes the rest literally, and * and ? become % and _.
        /// </summary>
        [Theory]
        [InlineData(" ", "x = ''")]
        [InlineData("a b,O'Neil", "x ='a' or x ='b' or x ='O''Neil'")]
        [InlineData("1-5,-3,7-", "x >='1' and x <='5' or x <='3' or x >='7'")]
        [InlineData("1-5,7", "x >='1' and x <='5' or x ='7'")]
        [InlineData("^-5", "x ='-5'")]
        [InlineData("a*,b?c,d%,e_", "x like 'a%' or x like 'b_c' or x like 'd%' or x like 'e_'")]
        public void ObliczWarunek(string linia, string sql) => Assert.Equal(sql, PytaniaSQL.ObliczWarunek("x", linia));

        /// <summary>
        /// A concat(...) column is compared upper-cased, with the value wrapped in % on both sides.
        /// </summary>
        [Fact]
        public void ObliczWarunek_ConcatColumn_IsAnUpperCaseLike() =>
            Assert.Equal("upper(concat(a,b)) like '%KOW%'", PytaniaSQL.ObliczWarunek("concat(a,b)", "kow"));

        static readonly Kolumna[] Grupy = { new Kolumna("Nazwa", "d.nazwa"), new Kolumna("Kwota", "d.kwota") };

        [Fact]
        public void ObliczLinijke_JoinsByHeaderOrSqlName_AndRejectsAnUnknownColumn()
        {
            Assert.Equal("(d.nazwa like 'ab%') or (d.kwota >='1' and d.kwota <='2')", PytaniaSQL.ObliczLinijke("[Nazwa]ab*[lub][Kwota]1-2", Grupy));
            // Items may name a column by header or by SQL name; [bez] wraps what comes before it
            // in parentheses and adds and not.
            Assert.Equal("((d.kwota ='5') or (d.nazwa ='x')) and not (d.nazwa ='y')", PytaniaSQL.ObliczLinijke("[d.kwota]5[lub][Nazwa]x[bez][Nazwa]y", Grupy));
            Assert.Throws<ArgumentException>(() => PytaniaSQL.ObliczLinijke("[Miasto]x", Grupy));
        }

        [Fact]
        public void GetIdemy_ListsTheUnmarkedOrTheMarkedIds()
        {
            var dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("zaznacz");
            dt.Rows.Add("1", "0");
            dt.Rows.Add("2", "1");
            dt.Rows.Add("3", "0");

            // With no flag, the unmarked ids (zaznacz 0) come in the idd in form. True gives the
            // marked ids bare, and false gives the marked ids in that form. Clone copies no rows,
            // so its list is empty.
            Assert.Equal(" idd in (1,3)", PytaniaSQL.GetIdemy(dt));
            Assert.Equal("2", PytaniaSQL.GetIdemy(dt, true));
            Assert.Equal(" idd in (2)", PytaniaSQL.GetIdemy(dt, false));
            Assert.Equal(" idd in ()", PytaniaSQL.GetIdemy(dt.Clone()));
        }

        [Theory]
        [InlineData("[a*]", " LIKE 'a%'")]
        [InlineData("[a,b]", " IN ('a','b')")]
        [InlineData("[1-5]", " BETWEEN '1' AND '5'")]
        [InlineData("[-5]", " <= '5'")]
        [InlineData("[1-]", " >= '1'")]
        [InlineData("O'Neil", " = 'O''Neil'")]
        public void WarunekLinia_WartoscSql(string wartosc, string sql) => Assert.Equal(sql, new WarunekLinia { Wartosc = wartosc }.WartoscSql);

        /// <summary>
        /// In WartoscSqlExp a doubled *, _, comma or hyphen stands for the literal character, and
        /// spaces make a LIKE with % around and between the words.
        /// </summary>
        [Theory]
        [InlineData("a*b", " LIKE 'a%b'")]
        [InlineData("a**b", " = 'a*b'")]
        [InlineData("a__b*", " LIKE 'a_b%'")]
        [InlineData("a,b", " IN ('a','b')")]
        [InlineData("a,,b", " = 'a,b'")]
        [InlineData("1-5", " BETWEEN '1' AND '5'")]
        [InlineData("1--5", " = '1-5'")]
        [InlineData("a b", " LIKE '%a%b%'")]
        public void WarunekLinia_WartoscSqlExp(string wartosc, string sql) => Assert.Equal(sql, new WarunekLinia { Wartosc = wartosc }.WartoscSqlExp);
    }
}
