/*
 * Static conversion helpers for the browser layer. They trim and compare text, parse and format
 * numbers and dates with the current culture, and fall back to invariant culture when a date lies
 * outside the culture's calendar. They also map memo icon types to and from colors, hex names and
 * localized names. The easy-search pair EasySearchKeywordToSearchConditionValue and
 * EasySearchConditionValueToSearchKeyword switch on a property's Format type and call the boolean,
 * memo-color, date and number helpers, so a keyword typed in the UI becomes a condition value and
 * back. ConvertPropertyValueToObject builds on the trim and Parse helpers to turn edited text into
 * typed values, and it maps failed parses to null. The eight color fields drive the color and hex
 * mappings, and the only mutable state is a search-property-name converter created lazily on first
 * use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Browser 用コンバートユーティリティ クラス
    /// </summary>
    public static class CDtBrowserConvertUtility
    {
        #region フィールド

        /// <summary>付箋の色 グレー</summary>
        public static readonly Color MEMO_COLOR_GRAY = Color.FromArgb(255, 153, 153, 153);
        /// <summary>付箋の色 オレンジ</summary>
        public static readonly Color MEMO_COLOR_ORANGE = Color.FromArgb(255, 255, 85, 0);
        /// <summary>付箋の色 ブルー</summary>
        public static readonly Color MEMO_COLOR_BLUE = Color.FromArgb(255, 0, 0, 255);
        /// <summary>付箋の色 レッド</summary>
        public static readonly Color MEMO_COLOR_RED = Color.FromArgb(255, 255, 0, 0);
        /// <summary>付箋の色 イエロー</summary>
        public static readonly Color MEMO_COLOR_YELLOW = Color.FromArgb(255, 255, 221, 0);
        /// <summary>付箋の色 グリーン</summary>
        public static readonly Color MEMO_COLOR_GREEN = Color.FromArgb(255, 0, 221, 0);
        /// <summary>付箋の色 シアン</summary>
        public static readonly Color MEMO_COLOR_CYAN = Color.FromArgb(255, 0, 221, 255);
        /// <summary>付箋の色 マジェンダ</summary>
        public static readonly Color MEMO_COLOR_MAGENTA = Color.FromArgb(255, 255, 0, 255);

        /// <summary>検索用プロパティ名に コンバートする クラス</summary>
        private static CDtSearchPropertyNameConverter s_searchPropertyNameConverter = null;
        #endregion

        #region Member
        /// <summary>
        /// 文字の前後にある¥t、全角空白、半角空白を取り除く
        /// </summary>
        /// <param name="i_targetValue">対象の文字</param>
        /// <returns>処理後の文字</returns>
        public static string TrimWhiteSpaceAndTab(string i_targetValue)
        {
            // Null and empty input both come back as an empty string, so callers never receive
            // null from this method.
            if (string.IsNullOrEmpty(i_targetValue))
            {
                return string.Empty;
            }
            char[] trimTargets = { ' ', '　', '\t' };

            return i_targetValue.Trim(trimTargets);
        }

        /// <summary>
        /// 文字の前後にある全角空白、半角空白を取り除く
        /// </summary>
        /// <param name="i_targetValue">対象の文字</param>
        /// <returns>処理後の文字</returns>
        public static string TrimWhiteSpace(string i_targetValue)
        {
            // Null, empty and whitespace-only input all return an empty string, never null.
            if (string.IsNullOrWhiteSpace(i_targetValue))
            {
                return string.Empty;
            }

            // Trim with no arguments removes every Unicode whitespace character, so full-width
            // spaces, tabs and line breaks at either end are removed too. This is a wider set than
            // TrimWhiteSpaceAndTab strips.
            return i_targetValue.Trim();
        }

        /// <summary>
        /// 2つの文字列を比較する（文字の前後にある全角空白、半角空白を取り除く）
        /// </summary>
        /// <param name="i_newValue">新しい値</param>
        /// <param name="i_previousValue">古い値</param>
        /// <returns>2つ文字列を比較した後、内容が変わらないならばTrue、変わったならばFalse</returns>
        public static bool EqualsTrimmedString(string i_newValue, string i_previousValue)
        {
            // Null and blank values count as the same, so this returns true only when both sides
            // are blank. Only two non-blank values are actually compared.
            if (string.IsNullOrWhiteSpace(i_newValue) || string.IsNullOrWhiteSpace(i_previousValue))
            {
                return string.IsNullOrWhiteSpace(i_newValue) && string.IsNullOrWhiteSpace(i_previousValue);
            }

            string trimedNewValue = i_newValue.Trim();
            string trimedPreviousValue = i_previousValue.Trim();
            // The comparison is culture-sensitive and case-sensitive, so "ABC" and "abc" still
            // count as changed.
            if (trimedNewValue.Equals(trimedPreviousValue, StringComparison.CurrentCulture))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// プロパティの名前が長さ制限以上の場合は 末尾の文字を削除する
        /// </summary>
        /// <param name="i_name">対象のプロパティの名前</param>
        /// <param name="i_maxLength">文字の最大長さ</param>
        /// <returns>コンバートした文字列</returns>
        public static string RemoveOverLength(string i_name, int i_maxLength)
        {
            // Length is counted in text elements, so a base letter plus its combining mark counts
            // once, while each pass removes one UTF-16 char and then recounts. With a limit of 3,
            // "abcde" loses "e" and then "d" and returns "abc"; a string already within the limit
            // comes back unchanged.
            while (StringInfo.ParseCombiningCharacters(i_name).Length > i_maxLength)
            {
                i_name = i_name.Substring(0, i_name.Length - 1);
            }

            return i_name;
        }

        /// <summary>
        /// 文字列中に含まれる全ての改行コード（LF、CR、CRLF）置換を行なう
        /// （CR+LFに置換）
        /// 置換処理の例外発生時は何もしない
        /// </summary>
        /// <param name="i_noteText">対象文字列</param>
        /// <returns>置換後の文字列</returns>
        public static string ReplaceNewLineToCRLF(string i_noteText)
        {
            try
            {
                // Null and empty input are returned as they are, so null stays null here.
                if (string.IsNullOrEmpty(i_noteText))
                {
                    return i_noteText;
                }

                // The CRLF alternative comes first, so an existing CR LF pair is matched as one
                // break and not doubled. For example "a\rb\nc\r\nd" becomes "a\r\nb\r\nc\r\nd".
                return Regex.Replace(i_noteText, "\r\n|\r|\n", "\r\n");
            }
            catch (RegexMatchTimeoutException ex)
            {
                // 置換時に正規表現でタイムアウトが発生
                CDtDefines.Logger.LogErrorException(ex);
                // On a regex timeout the error is logged and the untouched input is returned, so
                // callers get the original line breaks instead of an exception.
                return i_noteText;
            }
        }

        /// <summary>
        /// 対象の文字を double 型へコンバートする
        /// </summary>
        /// <param name="i_value">対象の文字</param>
        /// <returns>コンバートした値</returns>
        public static double ParseToDouble(string i_value)
        {
            // 前後の空白を削除しパース
            return double.Parse(
                i_value,
                NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign |
                NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent,
                CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 対象の文字を int 型へコンバートする
        /// </summary>
        /// <param name="i_value">対象の文字</param>
        /// <returns>コンバートした値</returns>
        public static int ParseToInt32(string i_value)
        {
            // The flags accept surrounding whitespace, a sign, group separators, a decimal point
            // and an exponent in the current culture. For an int the fractional digits must be
            // zero, so "1,200.0" gives 1200 under en-US while "12.5" throws OverflowException;
            // unparsable text throws FormatException.
            return int.Parse(
                i_value,
                NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign |
                NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent,
                CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 対象の文字を decimal 型へコンバートする
        /// </summary>
        /// <param name="i_value">対象の文字</param>
        /// <returns>コンバートした値</returns>
        public static decimal ParseToDecimal(string i_value)
        {
            // Same flags as ParseToInt32 and ParseToDouble, so under en-US "  -1,234.5 " gives
            // -1234.5 and "1e3" gives 1000. Text beyond the decimal range throws
            // OverflowException.
            return decimal.Parse(
                i_value,
                NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign |
                NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent,
                CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 対象の文字を DateTime 型へコンバートする
        /// </summary>
        /// <param name="i_value">対象の文字</param>
        /// <returns>コンバートした値</returns>
        /// <see cref="ParseToDateTimeUtc"/>
        /// <see cref="ParseToDateTimeLocal"/>
        public static DateTime ParseToDateTime(string i_value)
        {
            // Parsing follows the current culture's date patterns, so the same text can give a
            // different value or a FormatException under another culture. The result's Kind is
            // Unspecified when the text carries no offset or zone.
            return Convert.ToDateTime(i_value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 対象の文字を DateTime 型へコンバートする
        /// </summary>
        /// <param name="i_value">対象の文字</param>
        /// <returns>コンバートした値</returns>
        public static DateTime ParseToDateTimeInvariantCulture(object i_value)
        {
            // Unlike ParseToDateTime this takes any object. A string is parsed with invariant
            // patterns, so the result does not change with the user's culture, and a DateTime
            // value passes through as it is.
            return Convert.ToDateTime(i_value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 対象の文字を DateTime 型へコンバートする
        /// </summary>
        /// <param name="i_value">対象の文字</param>
        /// <returns>コンバートした値</returns>
        public static DateTime ParseToDateTimeUtc(object i_value)
        {
            // Parsing uses the current culture, so this method and ParseToDateTimeLocal read text
            // the same way and differ only in the Kind handling below.
            DateTime transValue = Convert.ToDateTime(i_value, CultureInfo.CurrentCulture);

            // 値がUTCでなかった場合はUTCに変換する
            if (transValue.Kind != DateTimeKind.Utc)
            {
                // ToUniversalTime treats both Local and Unspecified values as local time. An
                // offset-less "09:00" parsed on a UTC+9 machine therefore becomes 00:00 with Kind
                // Utc.
                transValue = transValue.ToUniversalTime();
            }

            return transValue;
        }

        /// <summary>
        /// 対象の文字を DateTime 型へコンバートする
        /// </summary>
        /// <param name="i_value">対象の文字</param>
        /// <returns>コンバートした値</returns>
        public static DateTime ParseToDateTimeLocal(object i_value)
        {
            DateTime transValue = Convert.ToDateTime(i_value, CultureInfo.CurrentCulture);

            // 値がLocalでなかった場合はLocalに変換する
            if (transValue.Kind != DateTimeKind.Local)
            {
                // ToLocalTime treats Unspecified as UTC, the opposite of ParseToDateTimeUtc. An
                // offset-less "00:00" on a UTC+9 machine becomes 09:00 local, while a value
                // already Local is returned unconverted.
                transValue = transValue.ToLocalTime();
            }

            return transValue;
        }

        /// <summary>
        /// 対象の文字を、カルチャ情報を反映した DateTime 型へコンバートする
        /// </summary>
        /// <param name="i_dateTime">対象の日付</param>
        /// <returns>コンバートした値</returns>
        public static DateTime ParseToCurrentCultureDateTime(DateTime i_dateTime)
        {
            // フォーマット文字列のパースはカルチャ情報を参照するため、日本語の場合yyyy.MM.ddの形で文字列生成する必要が有る
            DateTime dateTime;
            // The value is moved to local time (Unspecified counts as UTC), written out in the
            // current culture's default pattern and read back with the same culture. That default
            // pattern has no fractional seconds, so milliseconds are dropped and the result's Kind
            // is Unspecified.
            if (!DateTime.TryParse(i_dateTime.ToLocalTime().ToString(Thread.CurrentThread.CurrentCulture), out dateTime))
            {
                // 変換に失敗したら、変換元を返す
                dateTime = i_dateTime.ToLocalTime();
            }

            return dateTime;
        }

        /// <summary>
        /// 対象の文字を Date 型へコンバートする
        /// </summary>
        /// <remarks>
        /// 引数に渡された 日付文字列 が 日付形式 の場合のみ出力形式 (yyyy/MM/dd) へ変換して返却する。
        /// 上記以外の場合は空文字を返却する。
        /// </remarks>
        /// <param name="i_dateTimeStr">日付文字列</param>
        /// <returns>コンバートした値</returns>
        public static string ParseToDateOnlyStr(string i_dateTimeStr)
        {
            try
            {
                // The keyword is read through ParseToDateTime, so it follows the current culture's
                // date patterns.
                var dateTime = ParseToDateTime(i_dateTimeStr);

                // 日付形式かどうかチェック
                if (dateTime.Hour != 0 ||
                    dateTime.Minute != 0 ||
                    dateTime.Second != 0)
                {
                    // Text with a time part such as "10:30" is rejected here. Milliseconds are not
                    // checked, so only hour, minute and second decide.
                    return string.Empty;
                }

                // 出力形式へ変換
                return dateTime.ToShortDateString();
            }
            // 変換に失敗したら空文字を返す
            catch (FormatException)
            {
                // Only FormatException is caught. An empty result means the keyword was not a
                // plain date, and EasySearchKeywordToSearchConditionValue passes that empty value
                // on as its result.
                return string.Empty;
            }
        }

        /// <summary>
        /// 対象の文字を string 型へコンバートする
        /// </summary>
        /// <param name="i_value">対象の文字</param>
        /// <returns>コンバートした値</returns>
        public static string ParseToString(double i_value)
        {
            // The current culture's decimal separator is used and no group separators are added,
            // so 1234.5 becomes "1234,5" under de-DE.
            return Convert.ToString(i_value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 対象の文字を string 型へコンバートする
        /// </summary>
        /// <param name="i_value">対象の文字</param>
        /// <returns>コンバートした値</returns>
        public static string ParseToString(int i_value)
        {
            return Convert.ToString(i_value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 対象の文字を string 型へコンバートする
        /// </summary>
        /// <param name="i_value">対象の文字</param>
        /// <returns>コンバートした値</returns>
        public static string ParseToString(decimal i_value)
        {
            return Convert.ToString(i_value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 対象の文字を string 型へコンバートする
        /// </summary>
        /// <param name="i_value">対象の文字</param>
        /// <returns>コンバートした値</returns>
        public static string ParseToString(object i_value)
        {
            try
            {
                // A null value gives an empty string here. Other values are formatted through
                // their own culture-aware formatting.
                return Convert.ToString(i_value, CultureInfo.CurrentCulture);
            }
            catch (ArgumentOutOfRangeException)
            {
                // A DateTime outside the range the current culture's calendar supports throws
                // ArgumentOutOfRangeException. Only that case is retried with invariant culture;
                // any other type rethrows the original exception with its stack kept.
                if (i_value is DateTime)
                {
                    return Convert.ToString(i_value, CultureInfo.InvariantCulture);
                }

                throw;
            }
        }

        /// <summary>
        /// 対象の文字を string 型へコンバートする
        /// </summary>
        /// <param name="i_value">対象の文字</param>
        /// <param name="i_format">変換書式</param>
        /// <param name="i_cultureInfo">カルチャ情報</param>
        /// <returns>コンバートした値</returns>
        public static string ParseToString(DateTime i_value, string i_format, IFormatProvider i_cultureInfo)
        {
            try
            {
                if (string.IsNullOrEmpty(i_format))
                {
                    // A null or empty format falls back to the provider's default general pattern.
                    return i_value.ToString(i_cultureInfo);
                }

                return i_value.ToString(i_format, i_cultureInfo);
            }
            catch (ArgumentOutOfRangeException)
            {
                // 日付が範囲外の場合は変換できない。
                // その時はInvariantCultureに置き換えて変換を行う。
                if (string.IsNullOrEmpty(i_format))
                {
                    return i_value.ToString(CultureInfo.InvariantCulture);
                }

                // The same format is kept and only the provider changes to invariant, so
                // out-of-range dates come out with invariant month names and separators.
                return i_value.ToString(i_format, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// 対象の文字を string 型へ文字列フォーマットして返す
        /// </summary>
        /// <param name="i_format">変換書式</param>
        /// <param name="i_value">対象の文字</param>
        /// <returns>コンバートした値</returns>
        public static string ParseToString(string i_format, int i_value)
        {
            // The format string decides the layout, so "{0:N0}" with 1234 gives "1,234" under
            // en-US. A malformed format throws FormatException to the caller.
            return string.Format(CultureInfo.CurrentCulture, i_format, i_value);
        }

        /// <summary>
        /// 対象の文字をカルチャ情報に合わせて string 型へコンバートして返す
        /// </summary>
        /// <param name="i_invariantValue">対象の文字</param>
        /// <returns>カルチャ情報に合わせてコンバートした値</returns>
        public static string ParseToCurrentCulture(string i_invariantValue)
        {
            string convertingStr = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(i_invariantValue))
                {
                    // The text is read as an invariant decimal and written back with the current
                    // culture, so "1234.5" becomes "1234,5" under de-DE. Null or empty input
                    // leaves the result empty.
                    convertingStr = ParseToString(Convert.ToDecimal(i_invariantValue, CultureInfo.InvariantCulture));
                }
            }
            catch (FormatException)
            {
                // 小数に変換できない場合（メタデータが不正な場合など）は、変換後の値を空にします
            }
            catch (OverflowException)
            {
                // 小数に変換範囲を超える場合は、変換後の値を空にします
            }

            // Unparsable and out-of-range input is swallowed above, so the result is either
            // converted text or empty, never null.
            return convertingStr;
        }

        /// <summary>
        /// 付箋の種類を、付箋の色に変換する
        /// </summary>
        /// <param name="i_memoIconType">付箋の種類</param>
        /// <returns>付箋の色</returns>
        public static System.Drawing.Color MemoIconTypeToColor(DtMemoIconType i_memoIconType)
        {
            // Gray is the starting value, so None, Unknown or any other unmatched value also maps
            // to gray.
            Color memoColor = MEMO_COLOR_GRAY;

            switch (i_memoIconType)
            {
                case DtMemoIconType.Gray:
                    memoColor = MEMO_COLOR_GRAY;
                    break;
                case DtMemoIconType.Orange:
                    memoColor = MEMO_COLOR_ORANGE;
                    break;
                case DtMemoIconType.Blue:
                    memoColor = MEMO_COLOR_BLUE;
                    break;
                case DtMemoIconType.Red:
                    memoColor = MEMO_COLOR_RED;
                    break;
                case DtMemoIconType.Yellow:
                    memoColor = MEMO_COLOR_YELLOW;
                    break;
                case DtMemoIconType.Green:
                    memoColor = MEMO_COLOR_GREEN;
                    break;
                case DtMemoIconType.Cyan:
                    memoColor = MEMO_COLOR_CYAN;
                    break;
                case DtMemoIconType.Magenta:
                    memoColor = MEMO_COLOR_MAGENTA;
                    break;
            }

            return memoColor;
        }

        /// <summary>
        /// 付箋の色を、付箋の種類に変換する
        /// </summary>
        /// <param name="i_memoIconColor">付箋の色</param>
        /// <returns>付箋の種類</returns>
        public static DtMemoIconType MemoIconColorToType(System.Drawing.Color i_memoIconColor)
        {
            // None is only a placeholder, because every branch below assigns a value. The result
            // is therefore one of the eight color types or Unknown.
            DtMemoIconType memoType = DtMemoIconType.None;

            // Colors are compared through ToArgb so that only channel values count. Color.Equals
            // would also compare names, and a named color with the same channels would then fail
            // to match.
            if (MEMO_COLOR_GRAY.ToArgb().Equals(i_memoIconColor.ToArgb()))
            {
                memoType = DtMemoIconType.Gray;
            }
            else if (MEMO_COLOR_ORANGE.ToArgb().Equals(i_memoIconColor.ToArgb()))
            {
                memoType = DtMemoIconType.Orange;
            }
            else if (MEMO_COLOR_BLUE.ToArgb().Equals(i_memoIconColor.ToArgb()))
            {
                memoType = DtMemoIconType.Blue;
            }
            else if (MEMO_COLOR_RED.ToArgb().Equals(i_memoIconColor.ToArgb()))
            {
                memoType = DtMemoIconType.Red;
            }
            else if (MEMO_COLOR_YELLOW.ToArgb().Equals(i_memoIconColor.ToArgb()))
            {
                memoType = DtMemoIconType.Yellow;
            }
            else if (MEMO_COLOR_GREEN.ToArgb().Equals(i_memoIconColor.ToArgb()))
            {
                memoType = DtMemoIconType.Green;
            }
            else if (MEMO_COLOR_CYAN.ToArgb().Equals(i_memoIconColor.ToArgb()))
            {
                memoType = DtMemoIconType.Cyan;
            }
            else if (MEMO_COLOR_MAGENTA.ToArgb().Equals(i_memoIconColor.ToArgb()))
            {
                memoType = DtMemoIconType.Magenta;
            }
            else
            {
                memoType = DtMemoIconType.Unknown;
            }

            return memoType;
        }

        /// <summary>
        /// 付箋の16進表記を、付箋の種類に変換する
        /// </summary>
        /// <param name="i_memoIconHexadecimal">付箋の16進表記</param>
        /// <returns>付箋の種類</returns>
        public static DtMemoIconType MemoIconHexadecimalToType(string i_memoIconHexadecimal)
        {
            // As in MemoIconColorToType, the result is never None. A match yields a color type,
            // and anything else, including null, yields Unknown.
            DtMemoIconType memoType = DtMemoIconType.None;

            // The Name of a color built with FromArgb is its ARGB value as eight hex digits, so
            // red here is "ffff0000". The comparison ignores case, so "FFFF0000" matches too.
            if (MEMO_COLOR_GRAY.Name.Equals(i_memoIconHexadecimal, StringComparison.OrdinalIgnoreCase))
            {
                memoType = DtMemoIconType.Gray;
            }
            else if (MEMO_COLOR_ORANGE.Name.Equals(i_memoIconHexadecimal, StringComparison.OrdinalIgnoreCase))
            {
                memoType = DtMemoIconType.Orange;
            }
            else if (MEMO_COLOR_BLUE.Name.Equals(i_memoIconHexadecimal, StringComparison.OrdinalIgnoreCase))
            {
                memoType = DtMemoIconType.Blue;
            }
            else if (MEMO_COLOR_RED.Name.Equals(i_memoIconHexadecimal, StringComparison.OrdinalIgnoreCase))
            {
                memoType = DtMemoIconType.Red;
            }
            else if (MEMO_COLOR_YELLOW.Name.Equals(i_memoIconHexadecimal, StringComparison.OrdinalIgnoreCase))
            {
                memoType = DtMemoIconType.Yellow;
            }
            else if (MEMO_COLOR_GREEN.Name.Equals(i_memoIconHexadecimal, StringComparison.OrdinalIgnoreCase))
            {
                memoType = DtMemoIconType.Green;
            }
            else if (MEMO_COLOR_CYAN.Name.Equals(i_memoIconHexadecimal, StringComparison.OrdinalIgnoreCase))
            {
                memoType = DtMemoIconType.Cyan;
            }
            else if (MEMO_COLOR_MAGENTA.Name.Equals(i_memoIconHexadecimal, StringComparison.OrdinalIgnoreCase))
            {
                memoType = DtMemoIconType.Magenta;
            }
            else
            {
                memoType = DtMemoIconType.Unknown;
            }

            return memoType;
        }

        /// <summary>
        /// Easy 検索で入力したキーワードを検索条件値に変換する。
        /// </summary>
        /// <param name="i_itemProperty">検索したいプロパティ</param>
        /// <param name="i_easySearchKeyword">Easy検索で入力したキーワード</param>
        /// <returns>検索条件値</returns>
        [CLSCompliant(false)]
        public static string EasySearchKeywordToSearchConditionValue(CDtItemProperty i_itemProperty, string i_easySearchKeyword)
        {
            string searchConditionValue = string.Empty;
            // A null property yields an empty value, which is also the result for any Format type
            // not handled below.
            if (null == i_itemProperty)
            {
                return searchConditionValue;
            }

            if (i_itemProperty.Format.Equals(typeof(bool)))
            {
                // The property with this id uses the memo variant, which recognizes only the first
                // localized word and gives "True" or empty. Every other bool property also maps
                // the second word to "False".
                if (i_itemProperty.Item == "Selnevel.elroVo.HasMemo")
                {
                    searchConditionValue = ConvertStringToMemoBooleanStr(i_easySearchKeyword);
                }
                else
                {
                    searchConditionValue = ConvertStringToBooleanStr(i_easySearchKeyword);
                }
            }
            else if (i_itemProperty.Format.Equals(typeof(Color)))
            {
                // The keyword is matched against the localized memo color names and becomes the
                // enum member name, such as "Gray".
                searchConditionValue = memoColorStringToMemoColorConditionName(i_easySearchKeyword);
            }
            else if (i_itemProperty.Format.Equals(typeof(DateTime)))
            {
                // Microsoftの仕様では日付検索は「<」「>」「=」「&&」「||」のみが可能
                // iWDTでは「<」「>」の2項演算子には対応していないため、日付は常に完全一致で検索する
                searchConditionValue = ParseToDateOnlyStr(i_easySearchKeyword);
            }
            else if (i_itemProperty.Format.Equals(typeof(double))
                || i_itemProperty.Format.Equals(typeof(decimal)))
            {
                // Double and decimal properties are normalized through double parsing, and an
                // unparsable keyword gives empty.
                searchConditionValue = ConvertSearchNumberStr(i_easySearchKeyword, DtSearchValueType.DoubleType);
            }
            else if (i_itemProperty.Format.Equals(typeof(long))
                || i_itemProperty.Format.Equals(typeof(ulong))
                || i_itemProperty.Format.Equals(typeof(int))
                || i_itemProperty.Format.Equals(typeof(uint)))
            {
                // Integer properties are parsed as long or ulong and rewritten in the current
                // culture, so "1,234" under en-US becomes "1234".
                searchConditionValue = ConvertSearchNumberStr(i_easySearchKeyword, DtSearchValueType.NumberType);
            }
            else if (i_itemProperty.Format.Equals(typeof(string)))
            {
                // For a choice property the keyword must be contained in ChoiceItems, otherwise
                // the condition stays empty. Free-text strings pass through unchanged.
                if (CDtBrowserCheckUtility.IsChoiceProperty(i_itemProperty))
                {
                    if (i_itemProperty.ChoiceItems.Contains(i_easySearchKeyword))
                    {
                        searchConditionValue = i_easySearchKeyword;
                    }
                }
                else
                {
                    searchConditionValue = i_easySearchKeyword;
                }
            }

            return searchConditionValue;
        }

        /// <summary>
        /// Reverse of MemoColorConditionNameToMemoColorString: it compares the keyword with the
        /// eight localized strings found in application resources by key and returns the matching
        /// DtMemoIconType name, or empty when none matches. Equals here is ordinal and
        /// case-sensitive, and a key whose resource is missing gives null, which never equals a
        /// string.
        /// </summary>
        private static string memoColorStringToMemoColorConditionName(string i_memoColorString)
        {
            string retValue = string.Empty;

            if (i_memoColorString.Equals(
                Application.Current.TryFindResource("GL_FLV_0042_0001") as string))
            {
                retValue = DtMemoIconType.Gray.ToString();
            }
            else if (i_memoColorString.Equals(
                Application.Current.TryFindResource("GL_FLV_0042_0002") as string))
            {
                retValue = DtMemoIconType.Orange.ToString();
            }
            else if (i_memoColorString.Equals(
                Application.Current.TryFindResource("GL_FLV_0042_0003") as string))
            {
                retValue = DtMemoIconType.Blue.ToString();
            }
            else if (i_memoColorString.Equals(
                Application.Current.TryFindResource("GL_FLV_0042_0004") as string))
            {
                retValue = DtMemoIconType.Red.ToString();
            }
            else if (i_memoColorString.Equals(
                Application.Current.TryFindResource("GL_FLV_0042_0005") as string))
            {
                retValue = DtMemoIconType.Yellow.ToString();
            }
            else if (i_memoColorString.Equals(
                Application.Current.TryFindResource("GL_FLV_0042_0006") as string))
            {
                retValue = DtMemoIconType.Green.ToString();
            }
            else if (i_memoColorString.Equals(
                Application.Current.TryFindResource("GL_FLV_0042_0007") as string))
            {
                retValue = DtMemoIconType.Cyan.ToString();
            }
            else if (i_memoColorString.Equals(
                Application.Current.TryFindResource("GL_FLV_0042_0008") as string))
            {
                retValue = DtMemoIconType.Magenta.ToString();
            }

            return retValue;
        }

        /// <summary>
        /// 数値の文字列を検索条件用へ変換する
        /// </summary>
        /// <param name="i_numberStr">数値文字列</param>
        /// <param name="i_valueType">値タイプ</param>
        /// <returns>変換後の文字列</returns>
        public static string ConvertSearchNumberStr(string i_numberStr, DtSearchValueType i_valueType)
        {
            string ret = string.Empty;

            try
            {
                // いったん数値として読み取り、今の Culture で文字として出力し直す。
                // （日本以外の小数点で検索させるため）
                double TmpValue;
                // DoubleType uses ParseToDouble with its broader flags, including exponents. Every
                // other value type takes the integer path below.
                if (DtSearchValueType.DoubleType.Equals(i_valueType))
                {
                    TmpValue = ParseToDouble(i_numberStr);
                }
                else
                {
                    long signedValue;
                    // long is tried first, and text that fails, such as a value above
                    // long.MaxValue, is retried as ulong. If that also fails, the exception goes
                    // to the catches below. For example "12.5" fails the long parse because its
                    // fraction is non-zero, and ulong.Parse then throws OverflowException, so the
                    // result is empty.
                    if (long.TryParse(i_numberStr, NumberStyles.Number, CultureInfo.CurrentCulture, out signedValue))
                    {
                        TmpValue = signedValue;
                    }
                    else
                    {
                        TmpValue = ulong.Parse(i_numberStr, NumberStyles.Number, CultureInfo.CurrentCulture);
                    }
                }

                // Both paths end as a double and go through ParseToString(double), so the output
                // uses the current culture's decimal separator and no group separators.
                ret = ParseToString(TmpValue);
            }
            catch (FormatException ex)
            {
                // Failures are logged and the empty result is returned. ArgumentException also
                // covers a null keyword, which the parse calls reject with ArgumentNullException.
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (OverflowException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }

            return ret;
        }

        /// <summary>
        /// ブーリアン型文字列を検索条件値に変換する
        /// </summary>
        /// <param name="i_booleanStr">ブーリアン型文字列</param>
        /// <returns>検索条件値</returns>
        public static string ConvertStringToBooleanStr(string i_booleanStr)
        {
            // Input that matches neither localized word, including null, leaves the result empty.
            string boolValue = string.Empty;

            // ブーリアン型の場合のみ検索条件設定
            if (i_booleanStr == CDtBrowserLocalizeData.Instance.GetProperty(
                "GL_FLV_0012_0015"))
            {
                // bool.ToString gives "True", so the condition value is this fixed literal
                // whatever the UI language.
                boolValue = true.ToString();
            }
            else if (i_booleanStr == CDtBrowserLocalizeData.Instance.GetProperty(
                "GL_FLV_0012_0016"))
            {
                boolValue = false.ToString();
            }

            return boolValue;
        }

        /// <summary>
        /// ブーリアン型文字列を付箋検索条件値に変換する
        /// </summary>
        /// <param name="i_booleanStr">ブーリアン型文字列</param>
        /// <returns>検索条件値</returns>
        public static string ConvertStringToMemoBooleanStr(string i_booleanStr)
        {
            string boolValue = string.Empty;

            // ブーリアン型の場合のみ検索条件設定
            if (i_booleanStr == CDtBrowserLocalizeData.Instance.GetProperty(
                "GL_FLV_0012_0015"))
            {
                // Only the first localized word maps, to "True", so the second word and anything
                // else give empty for the memo property.
                boolValue = true.ToString();
            }

            return boolValue;
        }

        /// <summary>
        /// 検索条件値をEasy検索に入力する値に変換する。
        /// </summary>
        /// <param name="i_itemProperty">検索したいプロパティ</param>
        /// <param name="i_easySearchKeyword">検索条件値</param>
        /// <returns>Easy検索に入力する値</returns>
        [CLSCompliant(false)]
        public static string EasySearchConditionValueToSearchKeyword(CDtItemProperty i_itemProperty, string i_easySearchKeyword)
        {
            // The reverse mapping changes only bool and Color values. Date, number and string
            // conditions are already in keyword form and pass through unchanged, and unhandled
            // Format types or a null property give empty.
            string searchKeyword = string.Empty;
            if (null == i_itemProperty)
            {
                return searchKeyword;
            }

            if (i_itemProperty.Format.Equals(typeof(bool)))
            {
                // Mirrors the forward mapping, so the memo property shows only the first localized
                // word, for "True".
                if (i_itemProperty.Item == "Selnevel.elroVo.HasMemo")
                {
                    searchKeyword = ConvertMemoBooleanStrToString(i_easySearchKeyword);
                }
                else
                {
                    searchKeyword = ConvertBooleanStrToString(i_easySearchKeyword);
                }
            }
            else if (i_itemProperty.Format.Equals(typeof(Color)))
            {
                searchKeyword = MemoColorConditionNameToMemoColorString(i_easySearchKeyword);
            }
            else if (i_itemProperty.Format.Equals(typeof(DateTime)))
            {
                searchKeyword = i_easySearchKeyword;
            }
            else if (i_itemProperty.Format.Equals(typeof(double))
                || i_itemProperty.Format.Equals(typeof(decimal)))
            {
                searchKeyword = i_easySearchKeyword;
            }
            else if (i_itemProperty.Format.Equals(typeof(long))
                || i_itemProperty.Format.Equals(typeof(ulong))
                || i_itemProperty.Format.Equals(typeof(int))
                || i_itemProperty.Format.Equals(typeof(uint)))
            {
                searchKeyword = i_easySearchKeyword;
            }
            else if (i_itemProperty.Format.Equals(typeof(string)))
            {
                searchKeyword = i_easySearchKeyword;
            }

            return searchKeyword;
        }

        /// <summary>
        /// 付箋検索条件値を付箋の文字列に変換する
        /// </summary>
        /// <param name="i_memoColorConditionName">付箋の検索条件値</param>
        /// <returns>付箋の文字列</returns>
        public static string MemoColorConditionNameToMemoColorString(string i_memoColorConditionName)
        {
            string retValue = string.Empty;

            // The name is compared case-sensitively with each enum member's ToString, such as
            // "Gray". A resource that is missing or not a string makes the result null, not empty.
            if (i_memoColorConditionName == DtMemoIconType.Gray.ToString())
            {
                retValue = Application.Current.TryFindResource("GL_FLV_0042_0001") as string;
            }
            else if (i_memoColorConditionName == DtMemoIconType.Orange.ToString())
            {
                retValue = Application.Current.TryFindResource("GL_FLV_0042_0002") as string;
            }
            else if (i_memoColorConditionName == DtMemoIconType.Blue.ToString())
            {
                retValue = Application.Current.TryFindResource("GL_FLV_0042_0003") as string;
            }
            else if (i_memoColorConditionName == DtMemoIconType.Red.ToString())
            {
                retValue = Application.Current.TryFindResource("GL_FLV_0042_0004") as string;
            }
            else if (i_memoColorConditionName == DtMemoIconType.Yellow.ToString())
            {
                retValue = Application.Current.TryFindResource("GL_FLV_0042_0005") as string;
            }
            else if (i_memoColorConditionName == DtMemoIconType.Green.ToString())
            {
                retValue = Application.Current.TryFindResource("GL_FLV_0042_0006") as string;
            }
            else if (i_memoColorConditionName == DtMemoIconType.Cyan.ToString())
            {
                retValue = Application.Current.TryFindResource("GL_FLV_0042_0007") as string;
            }
            else if (i_memoColorConditionName == DtMemoIconType.Magenta.ToString())
            {
                retValue = Application.Current.TryFindResource("GL_FLV_0042_0008") as string;
            }

            return retValue;
        }

        /// <summary>
        /// ブーリアン型文字列を画面表示文言に変換する。
        /// </summary>
        /// <param name="i_booleanStr">ブーリアン型文字列</param>
        /// <returns>画面表示文言</returns>
        public static string ConvertBooleanStrToString(string i_booleanStr)
        {
            // Only the exact strings "True" and "False" from bool.ToString match, so "true" in
            // lower case or null gives empty.
            string boolValue = string.Empty;

            // ブーリアン型の場合のみ検索条件設定
            if (i_booleanStr == true.ToString())
            {
                boolValue = CDtBrowserLocalizeData.Instance.GetProperty(
                    "GL_FLV_0012_0015");
            }
            else if (i_booleanStr == false.ToString())
            {
                boolValue = CDtBrowserLocalizeData.Instance.GetProperty(
                    "GL_FLV_0012_0016");
            }

            return boolValue;
        }

        /// <summary>
        /// 付箋用のブーリアン型文字列を画面表示文言に変換する。
        /// </summary>
        /// <param name="i_booleanStr">ブーリアン型文字列</param>
        /// <returns>画面表示文言</returns>
        public static string ConvertMemoBooleanStrToString(string i_booleanStr)
        {
            // Only "True" maps to the first localized word, and "False" gives empty, matching
            // ConvertStringToMemoBooleanStr.
            string boolValue = string.Empty;

            // ブーリアン型の場合のみ検索条件設定
            if (i_booleanStr == true.ToString())
            {
                boolValue = CDtBrowserLocalizeData.Instance.GetProperty(
                    "GL_FLV_0012_0015");
            }

            return boolValue;
        }

        /// <summary>
        /// ページ番号をページ位置に変換する
        /// </summary>
        /// <param name="i_targetPages">変換してほしいページ番号のリスト</param>
        /// <returns>ページ位置 のリスト</returns>
        public static IList<int> ConvertPageIndexList(IList<int> i_targetPages)
        {
            Collection<int> pageIndexList = new Collection<int>();

            if (null != i_targetPages)
            {
                foreach (var targetPage in i_targetPages)
                {
                    // Page numbers are taken as 1-based and each is shifted down by one with no
                    // range check. [1, 3] gives [0, 2], a 0 gives -1, and null input gives an
                    // empty list, never null.
                    pageIndexList.Add(targetPage - 1);
                }
            }

            return pageIndexList;
        }

        /// <summary>
        /// プロパティの名前 を 検索用プロパティ名に コンバートする
        /// </summary>
        /// <param name="i_itemPropertyName">コンバートするプロパティの名前</param>
        /// <returns>コンバートした文字列</returns>
        public static string ItemPropertyNameToSearchPropertyName(string i_itemPropertyName)
        {
            if (string.IsNullOrEmpty(i_itemPropertyName))
            {
                return string.Empty;
            }

            // The converter is created on the first non-empty call and reused for all later calls.
            if (null == s_searchPropertyNameConverter)
            {
                s_searchPropertyNameConverter = new CDtSearchPropertyNameConverter();
            }

            // The name and its runtime type are passed with a null parameter and culture. A result
            // that is not a string comes back as null.
            return s_searchPropertyNameConverter.Convert(i_itemPropertyName, i_itemPropertyName.GetType(), null, null) as string;
        }

        /// <summary>
        /// プロパティの値を、コンバートした値に変換する
        /// </summary>
        /// <param name="i_value">対象のプロパティ</param>
        /// <returns>コンバートした値</returns>
        public static string ConvertItemPropertyValueToString(object i_value)
        {
            // A thin pass-through to CDtMetaDataInfo, like the next two methods, so their rules
            // live there.
            return CDtMetaDataInfo.ConvertItemPropertyValueToString(i_value);
        }

        /// <summary>
        /// プロパティの値を、コンバートした値に変換する
        /// </summary>
        /// <param name="i_value">対象のプロパティ</param>
        /// <param name="i_convertToType">変換できる値の型</param>
        /// <returns>コンバートした値</returns>
        public static object ConvertStringToItemPropertyValue(string i_value, Type i_convertToType)
        {
            return CDtMetaDataInfo.ConvertStringToItemPropertyValue(i_value, i_convertToType);
        }

        /// <summary>
        /// プロパティの型名から、型に変換する
        /// </summary>
        /// <param name="i_typeName">変換前のプロパティの型名</param>
        /// <returns>コンバートした型</returns>
        public static Type ConvertStringToType(string i_typeName)
        {
            return CDtMetaDataInfo.GetTypeFromTypeName(i_typeName);
        }

        /// <summary>
        /// 日時のミリ秒を丸める。
        /// </summary>
        /// <param name="i_dateTime">ミリ秒を含む日時</param>
        /// <returns>丸めた日時</returns>
        public static DateTime RoundDateTimeMillisecond(DateTime i_dateTime)
        {
            DateTime dt = i_dateTime;
            // Half a second rounds up: 12:00:00.500 becomes 12:00:01 and 12:00:00.499 becomes
            // 12:00:00. Only whole milliseconds are removed, so ticks finer than a millisecond are
            // kept.
            if (i_dateTime.Millisecond >= 500)
            {
                // 0001/01/01 などの場合は例外が発生するのでマイナスでAddMillisecondsを実行する
                dt = i_dateTime.AddMilliseconds(0 - i_dateTime.Millisecond);
                // The second is added after the milliseconds are removed, so a value at .999 lands
                // exactly on the next second.
                dt = dt.AddSeconds(1);
            }
            else
            {
                // 0001/01/01 などの場合は例外が発生するのでマイナスでAddMillisecondsを実行する
                dt = i_dateTime.AddMilliseconds(0 - i_dateTime.Millisecond);
            }

            return dt;
        }

        /// <summary>
        /// 値をオブジェクトに変換する。
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <param name="i_type">型</param>
        /// <param name="i_value">値</param>
        /// <returns>変換結果</returns>
        public static object ConvertPropertyValueToObject(string i_propertyId, Type i_type, object i_value)
        {
            // A null property id or a null value gives null before any type check.
            if (i_propertyId == null)
            {
                return null;
            }

            if (null == i_value)
            {
                return null;
            }

            object retValue;
            // This is an exact type check, so only a string value goes through trimming and
            // parsing. Every other value takes the branch further down.
            if (typeof(string).Equals(i_value.GetType()))
            {
                string strValue = i_value as string;

                if (typeof(double).Equals(i_type))
                {
                    // Spaces and tabs are stripped first, and parse failures become null. For
                    // example "  " trims to an empty string, which throws FormatException and
                    // returns null.
                    string transValue = TrimWhiteSpaceAndTab(strValue);
                    try
                    {
                        retValue = ParseToDouble(transValue);
                    }
                    catch (FormatException)
                    {
                        retValue = null;
                    }
                    catch (OverflowException)
                    {
                        retValue = null;
                    }
                }
                else if (typeof(int).Equals(i_type))
                {
                    string transValue = TrimWhiteSpaceAndTab(strValue);
                    try
                    {
                        // ParseToInt32 accepts a decimal point, so "12.0" gives 12, while "12.5"
                        // overflows and gives null.
                        retValue = ParseToInt32(transValue);
                    }
                    catch (FormatException)
                    {
                        retValue = null;
                    }
                    catch (OverflowException)
                    {
                        retValue = null;
                    }
                }
                else if (typeof(decimal).Equals(i_type))
                {
                    string transValue = TrimWhiteSpaceAndTab(strValue);
                    try
                    {
                        retValue = ParseToDecimal(transValue);
                    }
                    catch (FormatException)
                    {
                        retValue = null;
                    }
                    catch (OverflowException)
                    {
                        retValue = null;
                    }
                }
                else if (typeof(DateTime).Equals(i_type))
                {
                    string transValue = TrimWhiteSpaceAndTab(strValue);
                    try
                    {
                        // Text is parsed with the current culture and normalized to UTC, and an
                        // offset-less time counts as local.
                        retValue = ParseToDateTimeUtc(transValue);
                    }
                    catch (FormatException)
                    {
                        retValue = null;
                    }
                    catch (OverflowException)
                    {
                        retValue = null;
                    }
                }
                else
                {
                    string retStrValue = string.Empty;
                    // For this id the wider Trim is used, so all Unicode whitespace at both ends
                    // is removed. Other ids strip only half-width spaces, full-width spaces and
                    // tabs.
                    if (i_propertyId.Equals("Selnevel.elroVo.FileLeafName"))
                    {
                        retStrValue = strValue.Trim();
                    }
                    else
                    {
                        retStrValue = TrimWhiteSpaceAndTab(strValue);
                    }
                    // Text for any other target type is returned as the trimmed string and is
                    // never parsed.
                    return retStrValue;
                }
            }
            else
            {
                if (typeof(DateTime).Equals(i_type))
                {
                    // A non-string value is converted through Convert.ToDateTime and then to UTC.
                    // Exceptions here are not caught and reach the caller.
                    return ParseToDateTimeUtc(i_value);
                }

                if (typeof(CDtItemExtensionProperty).Equals(i_type))
                {
                    // The value is cast without a type check, so it must really be this type
                    // whenever the type argument says so.
                    CDtItemExtensionProperty strValue = (CDtItemExtensionProperty)i_value;
                    if (null != strValue
                        && DtExtensionPropertyType.CCabChoice == strValue.PropertyType)
                    {
                        // A CCabChoice value is read as invariant decimal text, rewritten in the
                        // current culture and then recursed as a string so it is trimmed. Text
                        // that is not a number becomes an empty string, not null.
                        string strConvertValue = ParseToCurrentCulture(strValue.Value as string);
                        return ConvertPropertyValueToObject(i_propertyId, typeof(string), strConvertValue);
                    }
                    else if (null != strValue
                        && DtExtensionPropertyType.MultiChoice == strValue.PropertyType)
                    {
                        // A MultiChoice value is recursed with a string target. A string value is
                        // trimmed, a null value gives null, and any other value type reaches the
                        // final return unchanged.
                        return ConvertPropertyValueToObject(i_propertyId, typeof(string), strValue.Value);
                    }

                    // A null property, or an extension property of any other type, gives null.
                    return null;
                }

                // Other non-string values are returned unchanged and are not converted to the
                // target type.
                return i_value;
            }

            // Reached only from the double, int, decimal and DateTime branches, which set retValue
            // either to the parsed value or to null.
            return retValue;
        }
        #endregion
    }
}
