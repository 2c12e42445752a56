/*
 * Tests the StringHelper conversions, input filters, file and hex helpers, URL trimming and file
 * size formatting. The conversions return a fallback instead of throwing: -1 for the numeric
 * types, false for bools and the current time for dates.
 */
using System;
using System.IO;
using MyHelper;
using Xunit;

namespace Backend.Tests
{
    public class StringHelperTests
    {
        [Fact]
        public void Conversions_FallBackInsteadOfThrowing()
        {
            // A boxed true converts to true, while "yes" and null both give false.
            Assert.True(StringHelper.ConvertToBool((object)true));
            Assert.False(StringHelper.ConvertToBool("yes"));
            Assert.False(StringHelper.ConvertToBool((object)null));
            Assert.Equal(12, StringHelper.ConvertToInt("12"));
            // "12.5" is not an integer string, so it falls back to -1 instead of being rounded.
            Assert.Equal(-1, StringHelper.ConvertToInt("12.5"));
            Assert.Equal(-1, StringHelper.ConvertToInt((object)null));
            // ConvertToLong accepts values beyond the int range, such as 5000000000.
            Assert.Equal(5000000000L, StringHelper.ConvertToLong((object)"5000000000"));
            Assert.Equal(-1L, StringHelper.ConvertToLong((object)null));
            Assert.Equal(-1m, StringHelper.ConvertToDecimal((object)null));
            Assert.Equal(-1.0, StringHelper.ConvertToDouble((object)null));
            Assert.Equal(-1.0, StringHelper.ConvertToDouble("x"));
            // Text of "-1" gives 0 here, not the -1 fallback that the other converters return.
            Assert.Equal(1.0f, StringHelper.ConvertFloatIEEE754("1065353216"));
            Assert.Equal(0f, StringHelper.ConvertFloatIEEE754("-1"));
        }

        [Fact]
        public void ConvertToDateTime_UnboxesOrFallsBackToNow()
        {
            DateTime d = new DateTime(2020, 1, 2);
            // A boxed DateTime comes back unchanged. A string, even a valid date, gives the
            // current time, so the result must fall between before and a second reading of Now.
            Assert.Equal(d, StringHelper.ConvertToDateTime((object)d));
            DateTime before = DateTime.Now;
            Assert.InRange(StringHelper.ConvertToDateTime((object)"2020-01-02"), before, DateTime.Now);
            Assert.InRange(StringHelper.ConvertToDateTime("not a date"), before, DateTime.Now);
        }

        [Fact]
        public void Filters_RemoveSqlCommentsAndQuotesAndEscapeTags()
        {
            // Quotes and -- pairs are removed. From --- one pair goes and a single dash stays, and
            // the comment markers around x are dropped.
            Assert.Equal("ab", StringHelper.ClearInjectSQL("a'--b"));
            Assert.Equal("-", StringHelper.ClearInjectSQL("---"));
            Assert.Equal("x", StringHelper.ClearInjectSQL("/*x*/"));
            // What one removal joins, the next pass removes too.
            Assert.Equal("", StringHelper.ClearInjectSQL("-/**/-"));
            // HTML filtering escapes the angle brackets instead of removing them.
            Assert.Equal("&lt;b&gt;", StringHelper.ClearInjectHTML("<b>"));
        }

        [Fact]
        public void LoadTextFile_ReadsAFileOrGivesEmpty()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "hello");
            Assert.Equal("hello", StringHelper.LoadTextFile(file));
            File.Delete(file);
            // The file was just deleted, and a missing file gives an empty string rather than an
            // exception.
            Assert.Equal("", StringHelper.LoadTextFile(file));
        }

        [Fact]
        public void GetHex_SeparatesBytesButNotTheLast()
        {
            // Each byte becomes two uppercase hex digits, with the separator only between bytes.
            // String input is taken one character at a time, and a null array gives an empty
            // string.
            Assert.Equal("41-42", StringHelper.GetHex("AB", "-"));
            Assert.Equal("0AFF", StringHelper.GetHex(new byte[] { 10, 255 }, null));
            Assert.Equal("", StringHelper.GetHex((byte[])null, "-"));
        }

        [Fact]
        public void GetUrlHostPart_CutsAfterTheHost()
        {
            // The result ends after the host and port, slash included. A URL with no path stays
            // whole, and text with no scheme gives a loopback default.
            Assert.Equal("http://host:8080/", StringHelper.GetUrlHostPart("http://host:8080/a/b"));
            Assert.Equal("http://host", StringHelper.GetUrlHostPart("http://host"));
            Assert.Equal("http://127.0.0.1/", StringHelper.GetUrlHostPart("abc"));
        }

        [Fact]
        public void GetFileLength_ScalesToTheUnit()
        {
            // Zero keeps its own byte unit. K shows no decimals, so 1500 gives 1K, while 1572864,
            // which is 1.5 × 1024 × 1024, shows as 1.5M.
            Assert.Equal("0字节", StringHelper.GetFileLength(0));
            Assert.Equal("1K", StringHelper.GetFileLength(1500));
            Assert.Equal("1.5M", StringHelper.GetFileLength(1572864));
            Assert.Equal("2G", StringHelper.GetFileLength(2L * 1024 * 1024 * 1024));
        }
    }
}
