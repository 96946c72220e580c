/*
 * Checks FdbConvert's conversions between the page size and charset values and their text and
 * numbers. Valid values survive a round trip. Text that is not a number, a number that is not a
 * page size, an undefined enum value and a charset name in the wrong case each give
 * ArgumentException. The default code page depends on the process locale.
 */
using System;
using PortretFirebirdLibrary;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>The conversions behind the wizard's page size and charset lists.</summary>
    public class FdbConvertTests
    {
        [Fact]
        public void PageSizeTextRoundTrips()
        {
            FdbPageSize pageSize = FdbConvert.StringToFdbPageSize("4096");

            Assert.Equal(FdbPageSize.PageSize4096, pageSize);
            Assert.Equal(4096, FdbConvert.FdbPageSizeToInt32(pageSize));
            Assert.Equal("4096", FdbConvert.FdbPageSizeToString(pageSize));
        }

        [Fact]
        public void PageSizeTextThatIsNotANumberIsRefused()
        {
            // "4K" is not a number at all.
            Assert.Throws<ArgumentException>(() => FdbConvert.StringToFdbPageSize("4K"));
        }

        [Fact]
        public void NumberThatIsNotAPageSizeIsRefused()
        {
            // 3000 is a number but matches no page size.
            Assert.Throws<ArgumentException>(() => FdbConvert.Int32ToFdbPageSize(3000));
        }

        [Fact]
        public void UndefinedPageSizeValueIsRefused()
        {
            // The cast yields an enum value with no defined member.
            Assert.Throws<ArgumentException>(() => FdbConvert.FdbPageSizeToInt32((FdbPageSize)99));
        }

        [Fact]
        public void CharsetTextRoundTrips()
        {
            Assert.Equal("UTF8", FdbConvert.FdbCharsetToString(FdbConvert.StringToFdbCharset("UTF8")));
        }

        [Fact]
        public void CharsetTextIsCaseSensitive()
        {
            // Lower-case text is refused, so the name must match exactly.
            Assert.Throws<ArgumentException>(() => FdbConvert.StringToFdbCharset("win1251"));
        }

        [Fact]
        public void DefaultCodePageOfTheWindows1251LocaleIsWin1251()
        {
            // Needs LANG=ru_RU.windows-1251 from env.sh, as every FDB connection does.
            Assert.Equal("WIN1251", FdbConvert.GetDefaultCodePageString());
        }
    }
}
