/*
 * Converts between the FdbPageSize and FdbCharset enums and their integer or text forms, and maps
 * the operating system's default code page to a Firebird charset name. The page-size string
 * conversions are built on the Int32 ones: FdbPageSizeToString formats the result of
 * FdbPageSizeToInt32, and StringToFdbPageSize parses the text and then calls Int32ToFdbPageSize.
 * The converters accept only five page sizes, from 1024 to 16384, and only two charsets, WIN1251
 * and UTF8. They throw ArgumentException for anything else, while GetDefaultCodePageString throws
 * a plain Exception for an unlisted code page. No state is kept, so the methods can be called in
 * any order.
 */
using System;
using System.Text;

namespace PortretFirebirdLibrary
{
    /// <summary>
    /// Класс, используемый для хранения статических методов, 
    /// которые конвертируют FdbPageSize и FdbCharset в различные данные.
    /// </summary>
    public static class FdbConvert
    {
        //Методы класса FdbConvert.

        /// <summary>
        /// Конвертирует FdbPageSize в соответствующий Int32.
        /// </summary>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public static Int32 FdbPageSizeToInt32(FdbPageSize pageSize)
        {
            // Each enum member maps to its size in bytes; a value outside the five members, such
            // as an integer cast to the enum, falls through to the throw.
            switch (pageSize)
            {
                case FdbPageSize.PageSize1024:
                    {
                        return 1024;
                    }
                case FdbPageSize.PageSize2048:
                    {
                        return 2048;
                    }
                case FdbPageSize.PageSize4096:
                    {
                        return 4096;
                    }
                case FdbPageSize.PageSize8192:
                    {
                        return 8192;
                    }
                case FdbPageSize.PageSize16384:
                    {
                        return 16384;
                    }
            }

            throw new ArgumentException("Unknown FdbPageSize value!");
        }

        /// <summary>
        /// Конвертирует FdbPageSize в соответствующую String.
        /// </summary>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public static String FdbPageSizeToString(FdbPageSize pageSize)
        {
            // Example: PageSize4096 gives 4096 and then "4096"; an unknown value throws inside
            // FdbPageSizeToInt32 before anything is formatted.
            return FdbPageSizeToInt32(pageSize).ToString();
        }

        /// <summary>
        /// Конвертирует Int32 в соответствующий FdbPageSize.
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static FdbPageSize Int32ToFdbPageSize(Int32 x)
        {
            // Only these exact sizes are accepted, with no rounding: 4096 maps to PageSize4096,
            // while 3000 or 32768 throws.
            switch (x)
            {
                case 1024:
                    {
                        return FdbPageSize.PageSize1024;
                    }
                case 2048:
                    {
                        return FdbPageSize.PageSize2048;
                    }
                case 4096:
                    {
                        return FdbPageSize.PageSize4096;
                    }
                case 8192:
                    {
                        return FdbPageSize.PageSize8192;
                    }
                case 16384:
                    {
                        return FdbPageSize.PageSize16384;
                    }
            }

            throw new ArgumentException("Int32 value can not be converted to FdbPageSize!");
        }

        /// <summary>
        /// Конвертирует String в соответствующий FdbPageSize.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static FdbPageSize StringToFdbPageSize(String str)
        {
            Int32 x = 0;

            // TryParse does not throw, so null, "" or "abc" reach the throw below; "4000" parses
            // but then throws from Int32ToFdbPageSize with a different message.
            if (Int32.TryParse(str, out x))
            {
                return Int32ToFdbPageSize(x);
            }

            throw new ArgumentException("String can not be parsed to Int32 value!");
        }

        /// <summary>
        /// Конвертирует FdbCharset в соответствующую String.
        /// </summary>
        /// <param name="charSet"></param>
        /// <returns></returns>
        public static String FdbCharsetToString(FdbCharset charSet)
        {
            // The returned names match the strings StringToFdbCharset accepts, so a round trip
            // gives back the same member.
            switch (charSet)
            {
                case FdbCharset.WIN1251:
                    {
                        return "WIN1251";
                    }
                case FdbCharset.UTF8:
                    {
                        return "UTF8";
                    }
            }

            throw new ArgumentException("Unknown FdbCharset value!");
        }

        /// <summary>
        /// Конвертирует String в соответствующий FdbCharset.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static FdbCharset StringToFdbCharset(String str)
        {
            // The match is exact and case-sensitive, so "utf8" throws; a null string matches no
            // case and also throws.
            switch (str)
            {
                case "WIN1251":
                    {
                        return FdbCharset.WIN1251;
                    }
                case "UTF8":
                    {
                        return FdbCharset.UTF8;
                    }
            }

            throw new ArgumentException("String can not be parsed to FdbCharset value!");
        }

        /// <summary>
        /// Возвращает текстовое представление кодовой страницы, установленной в операционной системе.
        /// </summary>
        /// <returns></returns>
        public static String GetDefaultCodePageString()
        {
            // On .NET Framework this is the system ANSI code page, while on .NET Core and later
            // Encoding.Default is UTF-8 (65001), which reaches the throw below.
            Int32 codePage = Encoding.Default.CodePage;

            // WIN1252 and ISO8859_1 have no FdbCharset member, so StringToFdbCharset would reject
            // this result; it is meant for use as a raw charset name.
            switch (codePage)
            {
                case 1251:
                    {
                        return "WIN1251";
                    }
                case 1252:
                    {
                        return "WIN1252";
                    }
                case 28591:
                    {
                        return "ISO8859_1";
                    }
            }

            throw new Exception("Unknown default codepage!");
        }
    }
}
