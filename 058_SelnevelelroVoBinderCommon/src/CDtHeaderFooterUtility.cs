/*
 * Maps header and footer macro formats to their placeholder strings and back, scans a
 * header/footer model for those placeholders, converts integers to Roman numerals, and sets the
 * Base64 image-output flag on every header and footer part. Two lookup tables are built once in
 * static field initializers: s_macroList (format to placeholder) and s_romanStrings (value to
 * numeral). Every method reads these tables and none changes them. The IsHeaderFooterMacro
 * overloads form a chain. The whole-model overload walks each active header/footer area, the area
 * overload walks its left, center and right parts, and the string overload does the substring
 * search with placeholders obtained through ToText.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// ヘッダフッタユーティリティクラス
    /// </summary>
    public static class CDtHeaderFooterUtility
    {
        #region フィールド/プロパティ

        /// <summary>
        /// ヘッダ・フッタマクロリスト
        /// </summary>
        private static SortedDictionary<DtHeaderFooterMacroFormat, string> s_macroList = getMacroList();

        /// <summary>
        /// ローマ数字を表す文字列辞書
        /// </summary>
        private static Dictionary<int, string> s_romanStrings = getRomanStrings();

        /// <summary>
        /// ページ番号(例:1)を表すマクロ文字列
        /// </summary>
        public const string HEADER_FOOTER_PAGE_NO = @"\t[PageNo]";

        /// <summary>
        /// ページ番号([-n-]の書式)を表すマクロ文字列
        /// </summary>
        public const string HEADER_FOOTER_PAGE_NO_WITH_HYPHEN = @"\t[-PageNo-]";

        /// <summary>
        /// ページ番号/総ページ数(例:1/20)を表すマクロ文字列
        /// </summary>
        public const string HEADER_FOOTER_PAGE_NO_TOTAL_PAGES = @"\t[PageNo/TotalPages]";

        /// <summary>
        /// 章番号-章ベースページ番号(例:1-1)を表すマクロ文字列
        /// </summary>
        public const string HEADER_FOOTER_CHAPTER_NO_PAGE_NO_IN_CHAPTER = @"\t[ChapterNo-PageNoInChapter]";

        /// <summary>
        /// 章名称(例:表紙)を表すマクロ文字列
        /// </summary>
        public const string HEADER_FOOTER_CHAPTER_NAME = @"\t[ChapterName]";

        /// <summary>
        /// 章名称-章ベースページ番号(例:表紙-i)を表すマクロ文字列
        /// </summary>
        public const string HEADER_FOOTER_CHAPTER_NAME_PAGE_NO_IN_CHAPTER = @"\t[ChapterName-PageNoInChapter]";

        /// <summary>
        /// 文書名称(例:Binderファイル)を表すマクロ文字列
        /// </summary>
        public const string HEADER_FOOTER_DOCUMENT_NAME = @"\t[DocumentName]";

        /// <summary>
        /// 短い形式の日付(例:2018/2/27)を表すマクロ文字列
        /// </summary>
        public const string HEADER_FOOTER_SHORT_DATE = @"\t[ShortDate]";

        /// <summary>
        /// 長い形式の日付(例:2018年2月27日)を表すマクロ文字列
        /// </summary>
        public const string HEADER_FOOTER_LONG_DATE = @"\t[LongDate]";

        /// <summary>
        /// 画像タグ基準文字列
        /// </summary>
        public const string HEADER_FOOTER_IMAGE = "Image";

        #endregion

        #region パブリック関数

        /// <summary>
        /// マクロ文字列かどうかを判定する。
        /// </summary>
        /// <param name="i_text">(入力値)判定する文字列</param>
        /// <returns>true -> マクロ文字列である,false -> マクロ文字列ではない</returns>
        public static bool IsHeaderFooterMacro(string i_text)
        {
            // Stays false unless the lookup below succeeds, and the finally block logs this value
            // even when an exception is rethrown.
            bool isMacro = false;
            try
            {
                // ログ出力
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_text);

                // Tests for an exact match with one whole placeholder, not for a substring.
                // Because the constants are verbatim strings, "\t" in them is a backslash followed
                // by the letter t, not a tab character, so "\t[PageNo]" must be passed with that
                // backslash.
                isMacro = s_macroList.ContainsValue(i_text);
            }
            catch (System.Exception ex)
            {
                // Any failure is logged here and rethrown unchanged with throw, so the caller
                // still sees the original stack trace.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isMacro);
            }
            // Holds the ContainsValue result from the try block, which is false only when no
            // placeholder matched.
            return isMacro;
        }

        /// <summary>
        /// 指定したヘッダフッタフォーマットに対して、マクロ文字列を含んでいるかどうかを判定する。
        /// </summary>
        /// <param name="i_headerFooter">(入力値)判定するヘッダフッタフォーマット</param>
        /// <param name="i_headerFooterMacroFormatList">(入力値)判定に使用するマクロ文字列リスト</param>
        /// <returns>true -> マクロ文字列を含む,false -> マクロ文字列を含まない</returns>
        public static bool IsHeaderFooterMacro(CDtHeaderFooter i_headerFooter, IList<DtHeaderFooterMacroFormat> i_headerFooterMacroFormatList)
        {
            // Becomes true at the first macro found. The header and footer checks below then stop
            // early, so the remaining areas are never visited.
            bool foundMacro = false;
            try
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_headerFooter, i_headerFooterMacroFormatList);

                // 前提条件チェック
                if (i_headerFooter == null)
                {
                    // ログ出力
                    ArgumentNullException exceptionObj = new ArgumentNullException("i_headerFooter", "無効なヘッダ・フッタデータが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", exceptionObj.Message);
                    throw exceptionObj;
                }
                if (i_headerFooterMacroFormatList == null)
                {
                    // ログ出力
                    ArgumentNullException exceptionObj = new ArgumentNullException("i_headerFooterMacroFormatList", "無効なマクロ情報が指定されました");
                    CDtDefines.LOGGER.LogError("{0}", exceptionObj.Message);
                    throw exceptionObj;
                }
                // An empty format list is rejected rather than treated as "no macro", matching the
                // checks in the lower overloads this method delegates to.
                if (i_headerFooterMacroFormatList.Count <= 0)
                {
                    // ログ出力
                    ArgumentException exceptionObj = new ArgumentException("無効なマクロ情報が指定されました", "i_headerFooterMacroFormatList");
                    CDtDefines.LOGGER.LogError("{0}", exceptionObj.Message);
                    throw exceptionObj;
                }

                // ヘッダ情報を検査
                if (!foundMacro)
                {
                    // Which header area is inspected depends on the setting type: the single
                    // document-wide area for EntireDocument, or every per-chapter area for
                    // EveryChapter. Any other setting type, such as None, leaves the header
                    // unchecked.
                    if (i_headerFooter.HeaderSettingType == DtHeaderFooterSettingType.EntireDocument)
                    {
                        // A null area is skipped here because the area overload throws
                        // ArgumentNullException on null.
                        if (i_headerFooter.EntireDocumentHeader != null)
                        {
                            foundMacro = CDtHeaderFooterUtility.IsHeaderFooterMacro(i_headerFooter.EntireDocumentHeader, i_headerFooterMacroFormatList);
                        }
                    }
                    else if (i_headerFooter.HeaderSettingType == DtHeaderFooterSettingType.EveryChapter)
                    {
                        // EveryChapterHeaders is read through its Values only, so the chapter
                        // range keys play no part in the result.
                        if (i_headerFooter.EveryChapterHeaders != null)
                        {
                            foreach (var headerFooterArea in i_headerFooter.EveryChapterHeaders.Values)
                            {
                                if (headerFooterArea != null)
                                {
                                    // The result is overwritten on each pass, so the early break
                                    // below is what keeps a true result from being replaced by a
                                    // later false one.
                                    foundMacro = CDtHeaderFooterUtility.IsHeaderFooterMacro(headerFooterArea, i_headerFooterMacroFormatList);
                                    if (foundMacro)
                                    {
                                        // ループを抜ける
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // フッタ情報を検査
                if (!foundMacro)
                {
                    // The footer is inspected only when no header area contained a macro, using
                    // the same per-setting-type rules as the header.
                    if (i_headerFooter.FooterSettingType == DtHeaderFooterSettingType.EntireDocument)
                    {
                        if (i_headerFooter.EntireDocumentFooter != null)
                        {
                            foundMacro = CDtHeaderFooterUtility.IsHeaderFooterMacro(i_headerFooter.EntireDocumentFooter, i_headerFooterMacroFormatList);
                        }
                    }
                    else if (i_headerFooter.FooterSettingType == DtHeaderFooterSettingType.EveryChapter)
                    {
                        // As with headers, a null chapter collection is treated as having nothing
                        // to inspect.
                        if (i_headerFooter.EveryChapterFooters != null)
                        {
                            foreach (var headerFooterArea in i_headerFooter.EveryChapterFooters.Values)
                            {
                                if (headerFooterArea != null)
                                {
                                    // Each per-chapter footer area is checked in the collection's
                                    // enumeration order, stopping at the first one that contains a
                                    // macro.
                                    foundMacro = CDtHeaderFooterUtility.IsHeaderFooterMacro(headerFooterArea, i_headerFooterMacroFormatList);
                                    if (foundMacro)
                                    {
                                        // ループを抜ける
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", foundMacro);
            }
            return foundMacro;
        }

        /// <summary>
        /// 指定したヘッダフッタ領域に対して、マクロ文字列を含んでいるかどうかを判定する。
        /// </summary>
        /// <param name="i_headerFooterArea">(入力値)判定するヘッダフッタ領域</param>
        /// <param name="i_headerFooterMacroFormatList">(入力値)判定に使用するマクロ文字列リスト</param>
        /// <returns>true -> マクロ文字列を含む,false -> マクロ文字列を含まない</returns>
        public static bool IsHeaderFooterMacro(CDtHeaderFooterArea i_headerFooterArea, IList<DtHeaderFooterMacroFormat> i_headerFooterMacroFormatList)
        {
            bool foundMacro = false;
            try
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_headerFooterArea, i_headerFooterMacroFormatList);

                // 前提条件チェック
                if (i_headerFooterArea == null)
                {
                    // ログ出力
                    ArgumentNullException exceptionObj = new ArgumentNullException("i_headerFooterArea", "無効なヘッダ・フッタデータが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", exceptionObj.Message);
                    throw exceptionObj;
                }
                if (i_headerFooterMacroFormatList == null)
                {
                    // ログ出力
                    ArgumentNullException exceptionObj = new ArgumentNullException("i_headerFooterMacroFormatList", "無効なマクロ情報が指定されました");
                    CDtDefines.LOGGER.LogError("{0}", exceptionObj.Message);
                    throw exceptionObj;
                }
                if (i_headerFooterMacroFormatList.Count <= 0)
                {
                    // ログ出力
                    ArgumentException exceptionObj = new ArgumentException("無効なマクロ情報が指定されました", "i_headerFooterMacroFormatList");
                    CDtDefines.LOGGER.LogError("{0}", exceptionObj.Message);
                    throw exceptionObj;
                }

                // ヘッダ左側情報を検査
                if (i_headerFooterArea.Left != null)
                {
                    // Empty or null texts are skipped because the string overload throws
                    // ArgumentException on an empty string, and a part with no text cannot hold a
                    // macro anyway.
                    if (!string.IsNullOrEmpty(i_headerFooterArea.Left.Text))
                    {
                        // The left part is checked first. The center and right parts are only
                        // examined while nothing has been found yet.
                        foundMacro = CDtHeaderFooterUtility.IsHeaderFooterMacro(i_headerFooterArea.Left.Text, i_headerFooterMacroFormatList);
                    }
                }

                // ヘッダ中央情報を検査
                if (i_headerFooterArea.Center != null)
                {
                    // The center part is looked at only when the left part held no macro, so a
                    // found result is never overwritten with false.
                    if (!foundMacro)
                    {
                        // The center text gets the same empty-string guard as the left part before
                        // it is handed to the string overload.
                        if (!string.IsNullOrEmpty(i_headerFooterArea.Center.Text))
                        {
                            foundMacro = CDtHeaderFooterUtility.IsHeaderFooterMacro(i_headerFooterArea.Center.Text, i_headerFooterMacroFormatList);
                        }
                    }
                }

                // ヘッダ右側情報を検査
                if (i_headerFooterArea.Right != null)
                {
                    // The right part is checked last and under the same conditions as the center.
                    if (!foundMacro)
                    {
                        if (!string.IsNullOrEmpty(i_headerFooterArea.Right.Text))
                        {
                            foundMacro = CDtHeaderFooterUtility.IsHeaderFooterMacro(i_headerFooterArea.Right.Text, i_headerFooterMacroFormatList);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", foundMacro);
            }
            return foundMacro;
        }

        /// <summary>
        /// マクロ文字列を含んでいるかどうかを判定する。
        /// </summary>
        /// <param name="i_headerFooterText">(入力値)判定するヘッダ・フッタ文字列</param>
        /// <param name="i_headerFooterMacroFormatList">(入力値)判定に使用するマクロ文字列リスト</param>
        /// <returns>true -> マクロ文字列を含む,false -> マクロ文字列を含まない</returns>
        public static bool IsHeaderFooterMacro(string i_headerFooterText, IList<DtHeaderFooterMacroFormat> i_headerFooterMacroFormatList)
        {
            // Becomes true at the first format whose placeholder occurs anywhere in the text.
            bool foundMacro = false;
            try
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_headerFooterText, i_headerFooterMacroFormatList);

                // 前提条件チェック
                if (i_headerFooterText == null)
                {
                    // ログ出力
                    ArgumentNullException exceptionObj = new ArgumentNullException("i_headerFooterText", "無効なヘッダ・フッタ文字列が指定されました");
                    CDtDefines.LOGGER.LogError("{0}", exceptionObj.Message);
                    throw exceptionObj;
                }
                // Null has already been rejected above, so this check only catches the empty
                // string.
                if (string.IsNullOrEmpty(i_headerFooterText))
                {
                    // ログ出力
                    ArgumentException exceptionObj = new ArgumentException("無効なヘッダ・フッタ文字列が指定されました", "i_headerFooterText");
                    CDtDefines.LOGGER.LogError("{0}", exceptionObj.Message);
                    throw exceptionObj;
                }
                if (i_headerFooterMacroFormatList == null)
                {
                    // ログ出力
                    ArgumentNullException exceptionObj = new ArgumentNullException("i_headerFooterMacroFormatList", "無効なマクロ情報が指定されました");
                    CDtDefines.LOGGER.LogError("{0}", exceptionObj.Message);
                    throw exceptionObj;
                }
                // An empty format list is refused, since it could never produce a match.
                if (i_headerFooterMacroFormatList.Count <= 0)
                {
                    // ログ出力
                    ArgumentException exceptionObj = new ArgumentException("無効なマクロ情報が指定されました", "i_headerFooterMacroFormatList");
                    CDtDefines.LOGGER.LogError("{0}", exceptionObj.Message);
                    throw exceptionObj;
                }

                // Formats are tried in list order and the loop stops at the first hit, so the
                // result does not depend on which or how many placeholders the text contains.
                foreach (DtHeaderFooterMacroFormat i_headerFooterMacroFormat in i_headerFooterMacroFormatList)
                {
                    // The format is turned into its placeholder through the shared table, the same
                    // mapping that ToEnum reverses.
                    string macroStr = ToText(i_headerFooterMacroFormat);
                    // This is a substring search, unlike the single-argument overload, so "Page
                    // \t[PageNo] of doc" matches PageNo. The comparison uses the current culture's
                    // rules.
                    if (i_headerFooterText.IndexOf(macroStr, StringComparison.CurrentCulture) != -1)
                    {
                        foundMacro = true;
                        // Stops at the first match, because finding one placeholder settles the
                        // result.
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", foundMacro);
            }
            return foundMacro;
        }

        /// <summary>
        /// マクロ文字列から列挙体への変換を行う。
        /// </summary>
        /// <param name="i_text">(入力値)マクロ文字列</param>
        /// <returns>変換した列挙体</returns>
        public static DtHeaderFooterMacroFormat ToEnum(string i_text)
        {
            // PageNo is only an initial value. A string that passes the check below always matches
            // a table entry, and any other string throws.
            DtHeaderFooterMacroFormat headerFooterMacroFormat = DtHeaderFooterMacroFormat.PageNo;
            try
            {
                // ログ出力
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_text);

                // 前提条件チェック
                if (!CDtHeaderFooterUtility.IsHeaderFooterMacro(i_text))
                {
                    // 指定した文字列はマクロではない。

                    // ログ出力
                    ArgumentException exceptionObj = new ArgumentException("指定した文字列はマクロではない", "i_text");
                    // The error is logged before throwing, and the catch block below logs it again
                    // as an exception before rethrowing.
                    CDtDefines.LOGGER.LogError("{0}", new object[] { exceptionObj.Message });

                    throw exceptionObj;
                }

                // A linear reverse lookup over the format-to-string table. For example,
                // @"\t[ShortDate]" is found under the ShortDate key.
                foreach (var item in s_macroList)
                {
                    // The values in the table are distinct, so at most one entry can match and the
                    // first one found is the answer.
                    if (item.Value.Equals(i_text))
                    {
                        headerFooterMacroFormat = item.Key;
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", headerFooterMacroFormat);
            }
            return headerFooterMacroFormat;
        }

        /// <summary>
        /// 列挙体からマクロ文字列への変換を行う。
        /// </summary>
        /// <param name="i_macro">(入力値)変換する列挙体</param>
        /// <returns>マクロ文字列</returns>
        public static string ToText(DtHeaderFooterMacroFormat i_macro)
        {
            // Initialized so that the logging in the finally block never receives an unassigned
            // value.
            string strMacro = string.Empty;
            try
            {
                // ログ出力
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_macro);

                // TryGetValue leaves the out value null when the key is missing, so the next line
                // swaps that null for an empty string. An unmapped format therefore yields ""
                // rather than null.
                if (!s_macroList.TryGetValue(i_macro, out strMacro))
                {
                    strMacro = string.Empty;
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", strMacro);
            }
            return strMacro;
        }

        /// <summary>
        /// 1からローマ数字をパラメータとして受け、ローマ数字の文字列を返す。
        /// </summary>
        /// <param name="i_number">(入力値)ローマ数字に変換する数</param>
        /// <returns>ローマ数字の文字列</returns>
        public static string ToRoman(int i_number)
        {
            // Returns an empty string when the input is zero or negative, because no key in the
            // table is small enough to be subtracted.
            string result = string.Empty;
            try
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Unlike most methods here, this one has no catch block, so exceptions pass
                // straight through after the end-of-function log entry.
                StringBuilder builder = new StringBuilder();

                // A greedy conversion that relies on the keys being visited from largest to
                // smallest, the order in which getRomanStrings adds them. For example, 14 gets "X"
                // at 10 (leaving 4), skips 9 and 5, then gets "IV" at 4, giving "XIV".
                foreach (int value in s_romanStrings.Keys)
                {
                    // The subtractive pairs (900, 400, 90, 40, 9, 4) sit between their neighbours,
                    // so each one is used before the smaller single numerals. For example, 1994
                    // becomes M, CM, XC, IV, giving "MCMXCIV".
                    while (i_number >= value)
                    {
                        builder.Append(s_romanStrings[value]);
                        i_number -= value;
                    }
                }
                // There is no upper limit: values of 4000 or more just repeat "M".
                result = builder.ToString();
            }
            finally
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// ヘッダ・フッタに使用できるマクロフォーマットリストを取得する。
        /// </summary>
        /// <returns>ヘッダ・フッタに使用できるマクロフォーマットリスト</returns>
        public static IList<DtHeaderFooterMacroFormat> GetHeaderFooterMacroFormatList()
        {
            // Remains null only if an exception escapes before the list is built. There is no
            // catch block here, so in that case the exception propagates.
            IList<DtHeaderFooterMacroFormat> headerFooterMacroFormatList = null;
            try
            {
                // ログ出力
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterUtility.GetHeaderFooterMacroFormatList ");

                // A new list is built on every call, so callers may change it without affecting
                // each other.
                headerFooterMacroFormatList = new List<DtHeaderFooterMacroFormat>();
                // Enum.GetValues returns every defined member of the enum, sorted by their
                // underlying values. Passing the result to IsHeaderFooterMacro therefore searches
                // for every format.
                Array values = Enum.GetValues(typeof(DtHeaderFooterMacroFormat));
                foreach (object valueObj in values)
                {
                    headerFooterMacroFormatList.Add((DtHeaderFooterMacroFormat)valueObj);
                }
            }
            finally
            {
                // ログ出力
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterUtility.GetHeaderFooterMacroFormatList ");
            }
            return headerFooterMacroFormatList;
        }

        /// <summary>
        /// ヘッダ・フッタ中の画像タグにBase64出力指定を設定する。
        /// </summary>
        /// <param name="i_headerFooter">(入力値)ヘッダ・フッタ</param>
        /// <param name="i_outputBase64">(入力値)true -> Base64出力する,false -> 画像出力する</param>
        public static void SetHeaderFooterImageBase64(CDtHeaderFooter i_headerFooter, bool i_outputBase64)
        {
            // The method name is computed once and reused for both the start and end log calls.
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);

            try
            {
                // ログ出力
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_headerFooter, i_outputBase64);

                // A null header/footer object is silently ignored here, whereas the
                // IsHeaderFooterMacro overloads throw for null.
                if (i_headerFooter != null)
                {
                    // Each area gets the same flag for all of its parts. Chapter areas are visited
                    // through every key/value pair, with null areas filtered out by
                    // setHeaderFooterAreaBase64.
                    switch (i_headerFooter.HeaderSettingType)
                    {
                        // 全文書ヘッダ
                        case DtHeaderFooterSettingType.EntireDocument:
                            setHeaderFooterAreaBase64(i_headerFooter.EntireDocumentHeader, i_outputBase64);
                            break;
                        // 章毎ヘッダ
                        case DtHeaderFooterSettingType.EveryChapter:
                            // A null chapter collection is skipped. Setting types not named in the
                            // switch fall through with no action.
                            if (i_headerFooter.EveryChapterHeaders != null)
                            {
                                foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> headerItem in i_headerFooter.EveryChapterHeaders)
                                {
                                    setHeaderFooterAreaBase64(headerItem.Value, i_outputBase64);
                                }
                            }
                            break;
                        // 未設定
                        case DtHeaderFooterSettingType.None:
                            break;
                    }

                    // Footers are handled independently of headers, so a document can have, for
                    // example, document-wide headers and per-chapter footers, and both get the
                    // flag.
                    switch (i_headerFooter.FooterSettingType)
                    {
                        // 全文書フッタ
                        case DtHeaderFooterSettingType.EntireDocument:
                            setHeaderFooterAreaBase64(i_headerFooter.EntireDocumentFooter, i_outputBase64);
                            break;
                        // 章毎フッタ
                        case DtHeaderFooterSettingType.EveryChapter:
                            if (i_headerFooter.EveryChapterFooters != null)
                            {
                                foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> footerItem in i_headerFooter.EveryChapterFooters)
                                {
                                    setHeaderFooterAreaBase64(footerItem.Value, i_outputBase64);
                                }
                            }
                            break;
                        // 未設定
                        case DtHeaderFooterSettingType.None:
                            break;
                    }
                }
            }
            finally
            {
                // ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}");
            }
        }

        #endregion

        #region プライベート関数

        /// <summary>
        /// ローマ数字を表す文字列辞書を取得する
        /// </summary>
        /// <returns>ローマ数字を表す文字列辞書</returns>
        private static Dictionary<int, string> getRomanStrings()
        {
            // Insertion order matters: ToRoman walks these keys in the order they are added below.
            Dictionary<int, string> romanStrings = new Dictionary<int, string>();

            try
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Keys run from 1000 down to 1 and include the six subtractive forms, which is
                // what lets the greedy loop in ToRoman produce standard numerals.
                romanStrings.Add(1000, "M");
                romanStrings.Add(900, "CM");
                romanStrings.Add(500, "D");
                romanStrings.Add(400, "CD");
                romanStrings.Add(100, "C");
                romanStrings.Add(90, "XC");
                romanStrings.Add(50, "L");
                romanStrings.Add(40, "XL");
                romanStrings.Add(10, "X");
                romanStrings.Add(9, "IX");
                romanStrings.Add(5, "V");
                romanStrings.Add(4, "IV");
                romanStrings.Add(1, "I");
            }
            finally
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            return romanStrings;
        }

        /// <summary>
        /// ヘッダ・フッタマクロリストを取得する。
        /// </summary>
        /// <returns>ヘッダ・フッタマクロリスト</returns>
        private static SortedDictionary<DtHeaderFooterMacroFormat, string> getMacroList()
        {
            // SortedDictionary keeps entries ordered by enum value, so ToEnum scans them in that
            // order. Add throws if a format is added twice.
            SortedDictionary<DtHeaderFooterMacroFormat, string> macroList = new SortedDictionary<DtHeaderFooterMacroFormat, string>();
            try
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Each format maps to exactly one of the public placeholder constants, and every
                // constant is distinct. ToEnum's reverse lookup depends on that one-to-one
                // mapping.
                macroList.Add(DtHeaderFooterMacroFormat.PageNo, HEADER_FOOTER_PAGE_NO);
                macroList.Add(DtHeaderFooterMacroFormat.PageNoWithHyphen, HEADER_FOOTER_PAGE_NO_WITH_HYPHEN);
                macroList.Add(DtHeaderFooterMacroFormat.PageNoAndTotalPages, HEADER_FOOTER_PAGE_NO_TOTAL_PAGES);
                macroList.Add(DtHeaderFooterMacroFormat.ChapterNoAndPageNoInChapter, HEADER_FOOTER_CHAPTER_NO_PAGE_NO_IN_CHAPTER);
                macroList.Add(DtHeaderFooterMacroFormat.ChapterName, HEADER_FOOTER_CHAPTER_NAME);
                macroList.Add(DtHeaderFooterMacroFormat.ChapterNameAndPageNoInChapter, HEADER_FOOTER_CHAPTER_NAME_PAGE_NO_IN_CHAPTER);
                macroList.Add(DtHeaderFooterMacroFormat.DocumentName, HEADER_FOOTER_DOCUMENT_NAME);
                macroList.Add(DtHeaderFooterMacroFormat.ShortDate, HEADER_FOOTER_SHORT_DATE);
                macroList.Add(DtHeaderFooterMacroFormat.LongDate, HEADER_FOOTER_LONG_DATE);
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", macroList);
            }
            return macroList;
        }

        /// <summary>
        /// ヘッダ・フッタ中の画像タグにBase64出力指定を設定する。
        /// </summary>
        /// <param name="i_headerFooterArea">(入力値)ヘッダ・フッタ領域</param>
        /// <param name="i_outputBase64">(入力値)true -> Base64出力する,false -> 画像出力する</param>
        private static void setHeaderFooterAreaBase64(CDtHeaderFooterArea i_headerFooterArea, bool i_outputBase64)
        {
            // Shares the method-name construction pattern of SetHeaderFooterImageBase64.
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);

            try
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_headerFooterArea, i_outputBase64);

                // A null area is ignored, which lets callers pass the document-wide area without
                // checking it first.
                if (i_headerFooterArea != null)
                {
                    // Each non-null part receives the same flag. A missing part is left alone
                    // rather than created.
                    if (i_headerFooterArea.Left != null)
                    {
                        i_headerFooterArea.Left.Base64 = i_outputBase64;
                    }
                    if (i_headerFooterArea.Center != null)
                    {
                        i_headerFooterArea.Center.Base64 = i_outputBase64;
                    }
                    if (i_headerFooterArea.Right != null)
                    {
                        i_headerFooterArea.Right.Base64 = i_outputBase64;
                    }
                }
            }
            finally
            {
                // ログ出力
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}");
            }
        }

        #endregion
    }
}
