/*
 * Builds and reads the macro strings that stand in header and footer text for Bates numbers, page
 * numbers and the document name, and converts numbers to Roman numerals. Every macro is a tab, an
 * opening bracket, a name and a closing bracket; the Bates macro adds four #-separated fields for
 * zero-padding width, start number, prefix and suffix. ToMacroText and ToBatesNumberMacroText
 * write these strings, GetBatesNumberMacroTextList and HasMacro find them, and
 * GetBatesNumberOptionFromMacroText turns one back into a CDtBatesNumberOption. Writing and
 * reading agree through the shared key constants, the escape table and the private
 * isBatesNumberMacroText check. Public methods log entry and exit, and log then rethrow any
 * exception.
 */
using Selnevel.iW.Common.Library.Log;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// ベイツ付加表示設定で使用するマクロユーティリティクラス
    /// </summary>
    public static class CDtBatesNumberMacroUtility
    {
        /// <summary>
        /// ログで出力するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBatesNumberMacroUtility";

        /// <summary>
        /// マクロタグの開始キー
        /// </summary>
        private const string MACRO_KEY_OPENING = "\t" + "[";

        /// <summary>
        /// マクロタグの終了キー
        /// </summary>
        private const string MACRO_KEY_CLOSING = "]";

        /// <summary>
        /// ベイツ番号のマクロキー
        /// </summary>
        private const string MACRO_KEY_BATES_NO = "BatesNumber";

        /// <summary>
        /// ベイツ番号のマクロ文字列
        /// </summary>
        private const string MACRO_TEXT_BATES_NO = "BatesNumber#{0}#{1}#{2}#{3}";

        /// <summary>
        /// ページ番号のマクロ文字列
        /// </summary>
        private const string MACRO_TEXT_PAGE_NO = "PageNo";

        /// <summary>
        /// ページ番号(-)のマクロ文字列
        /// </summary>
        private const string MACRO_TEXT_PAGE_NO_WITH_HYPHEN = "-PageNo-";

        /// <summary>
        /// ページ番号とページ数のマクロ文字列
        /// </summary>
        private const string MACRO_TEXT_PAGE_NO_AND_TOTAL_PAGES = "PageNo/TotalPages";

        /// <summary>
        /// ファイル名のマクロ文字列
        /// </summary>
        private const string MACRO_TEXT_DOCUMENT_NAME = "DocumentName";

        /// <summary>
        /// ベイツ付加表示設定で使用するマクロ一覧を保持する
        /// </summary>
        private static SortedDictionary<DtBatesNumberMacroFormat, string> s_macroList = getMacroList();

        /// <summary>
        /// ローマ数字の生成に使用する対応リスト
        /// </summary>
        private static Dictionary<int, string> s_romanStrings = getRomanStrings();

        /// <summary>
        /// エスケープ文字変換に使用する対応リスト
        /// </summary>
        private static Dictionary<string, string> s_escapeStrings = getEscapeStrings();

        /// <summary>
        /// ベイツ付加表示設定で使用するマクロ一覧を取得する
        /// </summary>
        /// <returns>ベイツ付加表示設定で使用するマクロ一覧</returns>
        private static SortedDictionary<DtBatesNumberMacroFormat, string> getMacroList()
        {
            // Maps each format to the text placed between the brackets; ToMacroText adds the tab,
            // the opening bracket and the closing bracket around it.
            return
                new SortedDictionary<DtBatesNumberMacroFormat, string>()
                {
                    { DtBatesNumberMacroFormat.BatesNo, MACRO_TEXT_BATES_NO },
                    { DtBatesNumberMacroFormat.PageNo, MACRO_TEXT_PAGE_NO },
                    { DtBatesNumberMacroFormat.PageNoWithHyphen, MACRO_TEXT_PAGE_NO_WITH_HYPHEN },
                    { DtBatesNumberMacroFormat.PageNoAndTotalPages, MACRO_TEXT_PAGE_NO_AND_TOTAL_PAGES },
                    { DtBatesNumberMacroFormat.DocumentName, MACRO_TEXT_DOCUMENT_NAME }
                };
        }

        /// <summary>
        /// ローマ数字の生成に使用する対応リストを取得する
        /// </summary>
        /// <returns>ローマ数字の生成に使用する対応リスト</returns>
        private static Dictionary<int, string> getRomanStrings()
        {
            // Listed from largest to smallest, including subtractive pairs such as 900 and 4;
            // ToRoman's greedy loop gives correct numerals only when it visits the keys in this
            // order, so new entries must keep it.
            return
                new Dictionary<int, string>()
                {
                    { 1000, "M" },
                    { 900, "CM" },
                    { 500, "D" },
                    { 400, "CD" },
                    { 100, "C" },
                    { 90, "XC" },
                    { 50, "L" },
                    { 40, "XL" },
                    { 10, "X" },
                    { 9, "IX" },
                    { 5, "V" },
                    { 4, "IV" },
                    { 1, "I" }
                };
        }

        /// <summary>
        /// エスケープ文字変換に使用する対応リストを取得する
        /// </summary>
        /// <returns>エスケープ文字変換に使用する対応リスト</returns>
        /// <remarks>
        /// エスケープ文字は、各文字コードの制御文字に割当て
        /// ひとつのベイツ番号マクロ用
        ///     ]：[区切り用文字]チェック対応でエスケープする文字列
        ///     #：[#を#区切りと認識する問題]チェック対応でエスケープする文字列
        ///     \：[日本語→EUC文字列変換→Unicode文字列に戻す際の文字化け]チェック対応でエスケープする文字列
        /// </remarks>
        private static Dictionary<string, string> getEscapeStrings()
        {
            // Each character that would break parsing of a Bates macro is swapped for a single
            // control character: ] would end the macro early and # would add a field to the
            // #-split.
            return
                new Dictionary<string, string>()
                {
                    { @"]", "\x07" },
                    { @"#", "\x08" },
                    { @"\", "\x0b" }
                };
        }

        /// <summary>
        /// ベイツ付加表示設定で使用するマクロ文字列を取得します。
        /// </summary>
        /// <param name="i_macroFormat">ベイツ番号付加 マクロ書式</param>
        /// <returns>ベイツ付加表示設定で使用するマクロ文字列</returns>
        public static string ToMacroText(DtBatesNumberMacroFormat i_macroFormat)
        {
            // Stays empty if the format is not in s_macroList, e.g. an integer cast to the enum
            // that matches no member; the caller then gets an empty string, not an exception.
            string macroText = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                            "Argument1 = {0}", i_macroFormat);

                // ベイツ番号マクロに関しては初期値で出力テキストを作成
                if (i_macroFormat == DtBatesNumberMacroFormat.BatesNo)
                {
                    // ToBatesNumberMacroTextメソッドの引数に入れるためパラメータ作成
                    int digitNumber = 6;
                    // Width 6, start 1 and no prefix or suffix are the values used for the default
                    // Bates macro.
                    long startNumber = 1;
                    string prefixText = string.Empty;
                    string suffixText = string.Empty;

                    // Produces a tab followed by [BatesNumber#6#1##], the same text a caller gets
                    // from ToBatesNumberMacroText with these arguments.
                    macroText = ToBatesNumberMacroText(digitNumber, startNumber, prefixText, suffixText);
                }
                else
                {
                    string text = string.Empty;
                    if (s_macroList.TryGetValue(i_macroFormat, out text))
                    {
                        // For PageNo this gives a tab then [PageNo]; the closing bracket stops it
                        // from matching inside [PageNo/TotalPages], and the bracket before it
                        // stops it from matching inside [-PageNo-].
                        macroText = MACRO_KEY_OPENING + text + MACRO_KEY_CLOSING;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Runs on success and on failure alike, so every start log has a matching end log;
                // on failure it logs whatever macroText held at that point.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                            "Return = {0}", macroText);
            }

            return macroText;
        }

        /// <summary>
        /// ベイツ番号のマクロ文字列を取得します。
        /// </summary>
        /// <param name="i_digitNumber">ベイツ番号によるゼロ埋めの桁設定</param>
        /// <param name="i_startNumber">ベイツ番号の開始数</param>
        /// <param name="i_prefix">ベイツ番号に付与する接頭語</param>
        /// <param name="i_suffix">ベイツ番号に付与する接尾語</param>
        /// <returns>ベイツ番号のマクロ文字列</returns>
        public static string ToBatesNumberMacroText(int i_digitNumber,
                                long i_startNumber, string i_prefix, string i_suffix)
        {
            // Prefix and suffix must not be null: toEscapeText calls Replace on them, so null
            // throws before any text is built.
            string macroText = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                            "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                            i_digitNumber, i_startNumber, i_prefix, i_suffix);

                // Escaping keeps a ] or # in the prefix or suffix from ending the macro or adding
                // a field; e.g. width 4, start 100, prefix ABC and an empty suffix give a tab then
                // [BatesNumber#4#100#ABC#].
                string text = string.Format(CultureInfo.CurrentCulture, MACRO_TEXT_BATES_NO,
                                                i_digitNumber, i_startNumber,
                                                toEscapeText(i_prefix), toEscapeText(i_suffix));

                macroText = MACRO_KEY_OPENING + text + MACRO_KEY_CLOSING;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                            "Return = {0}", macroText);
            }

            return macroText;
        }

        /// <summary>
        /// ローマ数字の文字列を取得します。
        /// </summary>
        /// <param name="i_number">変換する数値。</param>
        /// <returns>ローマ数字の文字列。</returns>
        public static string ToRoman(int i_number)
        {
            // Stays empty for 0 and negative numbers, since no key is then small enough for the
            // loop to append anything.
            string romanText = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}", i_number);

                StringBuilder sb = new StringBuilder();

                // For each value from the largest down, the loop appends its symbol as often as it
                // fits and subtracts it; e.g. 1994 gives M, CM, XC and IV, i.e. MCMXCIV, and 4000
                // gives MMMM.
                foreach (int value in s_romanStrings.Keys)
                {
                    while (i_number >= value)
                    {
                        sb.Append(s_romanStrings[value]);
                        i_number -= value;
                    }
                }

                romanText = sb.ToString();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}", romanText);
            }

            return romanText;
        }

        /// <summary>
        /// ベイツ付加表示設定に設定できる マクロ書式の種別一覧を取得します。
        /// </summary>
        /// <returns>ベイツ付加表示設定に設定できる マクロ書式の種別一覧</returns>
        public static IList<DtBatesNumberMacroFormat> GetMacroFormatList()
        {
            IList<DtBatesNumberMacroFormat> macroFormatList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // Enum.GetValues returns members in order of their underlying values: BatesNo,
                // PageNo, PageNoWithHyphen, PageNoAndTotalPages, DocumentName. A member added to
                // the enum appears here automatically, but ToMacroText returns an empty string for
                // it until it also has an entry in s_macroList.
                macroFormatList = new List<DtBatesNumberMacroFormat>();

                foreach (DtBatesNumberMacroFormat value in Enum.GetValues(typeof(DtBatesNumberMacroFormat)))
                {
                    macroFormatList.Add(value);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}", macroFormatList);
            }

            return macroFormatList;
        }

        /// <summary>
        /// 表示文字列に 指定したマクロ書式 の文字列が含まれるかどうかを取得します。
        /// </summary>
        /// <param name="i_text">表示文字列</param>
        /// <param name="i_macro">ベイツ付加 マクロ書式</param>
        /// <returns>
        /// 含まれる場合は True、含まれない場合は False。
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// 引数i_textにnullが渡された場合は、ArgumentNullException例外を発行します。
        /// </exception>
        public static bool HasMacro(string i_text, DtBatesNumberMacroFormat i_macro)
        {
            bool isExist = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}", i_text, i_macro);

                // Null is rejected up front; an empty string gives false for every defined format.
                if (i_text == null)
                {
                    throw new ArgumentNullException("i_text");
                }

                // Any Bates macro counts, whatever its width, start, prefix or suffix, but it must
                // still pass the full shape check in isBatesNumberMacroText; other formats have
                // fixed text and are matched exactly.
                if (i_macro == DtBatesNumberMacroFormat.BatesNo)
                {
                    // ベイツ番号マクロについては中身のチェックまでしない
                    IList<string> batesNumberMacroTextList = GetBatesNumberMacroTextList(i_text);
                    if (batesNumberMacroTextList.Count > 0)
                    {
                        isExist = true;
                    }
                }
                else
                {
                    string macroText = ToMacroText(i_macro);
                    // The search looks for the full tagged text including the leading tab, so a
                    // bare [PageNo] typed without the tab is not found.
                    if (i_text.IndexOf(macroText, StringComparison.CurrentCulture) != -1)
                    {
                        isExist = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}", isExist);
            }

            return isExist;
        }

        /// <summary>
        /// 表示文字列に含まれるベイツ番号マクロ文字列の一覧を取得します。
        /// </summary>
        /// <param name="i_macroText">表示文字列</param>
        /// <returns>ベイツ付加 マクロ書式の文字列一覧</returns>
        /// <exception cref="System.ArgumentNullException">
        /// 引数i_macroTextにnullが渡された場合は、ArgumentNullException例外を発行します。
        /// </exception>
        public static IList<string> GetBatesNumberMacroTextList(string i_macroText)
        {
            IList<string> macroTextList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}", i_macroText);

                if (i_macroText == null)
                {
                    throw new ArgumentNullException("i_macroText");
                }

                // A fresh list is returned even when nothing is found, so HasMacro can test Count
                // without a null check.
                macroTextList = new List<string>();

                string batesNumberMacroText = i_macroText;
                // Each pass cuts the text to start at the next opening key, takes everything up to
                // the first closing key after it as one candidate, and resumes after that key.
                int startPosition = batesNumberMacroText.IndexOf(MACRO_KEY_OPENING, StringComparison.CurrentCulture);
                while (startPosition != -1)
                {
                    batesNumberMacroText = batesNumberMacroText.Substring(startPosition);
                    int endPosition = batesNumberMacroText.IndexOf(MACRO_KEY_CLOSING, StringComparison.CurrentCulture);
                    if (endPosition == -1)
                    {
                        // An opening key with no closing key after it ends the scan, so a trailing
                        // unclosed tag adds nothing.
                        break;
                    }

                    // The candidate includes both keys; for a tab then [BatesNumber#6#1##]
                    // followed by more text, endPosition is 19 and the candidate is its first 20
                    // characters.
                    string text = batesNumberMacroText.Substring(0, endPosition + MACRO_KEY_CLOSING.Length);

                    // Only candidates that pass the Bates check are kept, so a tab then [PageNo]
                    // is skipped; kept macros come back in the order they appear.
                    if (isBatesNumberMacroText(text))
                    {
                        macroTextList.Add(text);
                    }

                    // Resuming after this closing key keeps one macro from being found twice; a
                    // macro written by ToBatesNumberMacroText holds no raw ] in its prefix or
                    // suffix, because both are escaped.
                    batesNumberMacroText = batesNumberMacroText.Substring(endPosition + MACRO_KEY_CLOSING.Length);
                    startPosition = batesNumberMacroText.IndexOf(MACRO_KEY_OPENING, StringComparison.CurrentCulture);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}", macroTextList);
            }

            return macroTextList;
        }

        /// <summary>
        /// 表示文字列からベイツ付加のマクロ設定パラメーターを取得します。
        /// </summary>
        /// <param name="i_macroText">表示文字列</param>
        /// <returns>ベイツ付加のマクロ設定パラメーター</returns>
        /// <exception cref="System.ArgumentNullException">
        /// 引数i_macroTextにnullが渡された場合は、ArgumentNullException例外を発行します。
        /// </exception>
        public static CDtBatesNumberOption GetBatesNumberOptionFromMacroText(string i_macroText)
        {
            CDtBatesNumberOption batesNumberOption = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}", i_macroText);

                if (i_macroText == null)
                {
                    throw new ArgumentNullException("i_macroText");
                }

                // The whole string must be one macro with nothing before or after it; anything
                // else, including text that merely contains a macro, returns null rather than
                // throwing.
                if (isBatesNumberMacroText(i_macroText))
                {
                    // start is a tab, a bracket and BatesNumber, 13 characters; for a tab then
                    // [BatesNumber#6#1#A#] (21 characters), length is 21 - 13 - 1 = 7, the slice
                    // #6#1#A# loses its leading # and splits into 6, 1, A and an empty suffix.
                    string start = MACRO_KEY_OPENING + MACRO_KEY_BATES_NO;
                    int length = i_macroText.Length - start.Length - MACRO_KEY_CLOSING.Length;
                    string[] parms = i_macroText.Substring(start.Length, length).Substring(1).Split('#');

                    batesNumberOption = new CDtBatesNumberOption();
                    // Both fields have already passed int.TryParse in isBatesNumberMacroText;
                    // StartNumber is long but is read through int, and a start outside the int
                    // range fails that check, so such a macro gives null.
                    batesNumberOption.DigitNumber = int.Parse(parms[0], CultureInfo.InvariantCulture);
                    batesNumberOption.StartNumber = int.Parse(parms[1], CultureInfo.InvariantCulture);
                    // Prefix and suffix are turned back into their original ], # and \ characters,
                    // undoing the escaping done by ToBatesNumberMacroText.
                    batesNumberOption.PrefixText = toNormalText(parms[2]);
                    batesNumberOption.SuffixText = toNormalText(parms[3]);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}", batesNumberOption);
            }

            return batesNumberOption;
        }

        /// <summary>
        /// エスケープ文字に変換する。
        /// </summary>
        /// <param name="i_text">通常文字</param>
        /// <returns>エスケープ文字</returns>
        /// <remarks>
        /// ベイツ番号マクロ時に使用する
        /// </remarks>
        private static string toEscapeText(string i_text)
        {
            // Each key is replaced by its control character in turn; no replacement is itself a
            // key, so the order of passes does not change the result.
            string rtnText = i_text;

            foreach (string key in s_escapeStrings.Keys)
            {
                rtnText = rtnText.Replace(key, s_escapeStrings[key]);
            }

            return rtnText;
        }

        /// <summary>
        /// 通常文字に変換する。
        /// </summary>
        /// <param name="i_escapeText">エスケープ文字</param>
        /// <returns>通常文字</returns>
        /// <remarks>
        /// ベイツ番号マクロ時に使用する
        /// </remarks>
        private static string toNormalText(string i_escapeText)
        {
            string rtnText = i_escapeText;

            foreach (string key in s_escapeStrings.Keys)
            {
                // This is the reverse mapping, so toNormalText(toEscapeText(s)) gives back s for
                // text that held none of these control characters to begin with.
                rtnText = rtnText.Replace(s_escapeStrings[key], key);
            }

            return rtnText;
        }

        /// <summary>
        /// ベイツ番号マクロ文字列かどうかを取得する
        /// </summary>
        /// <param name="i_text">表示文字列</param>
        /// <returns>
        /// ベイツ番号マクロ文字列である場合は True、異なる場合は False。
        /// </returns>
        private static bool isBatesNumberMacroText(string i_text)
        {
            bool isBatesNumberMacroText = false;

            string batesNumberMacroCheckStartText = MACRO_KEY_OPENING + MACRO_KEY_BATES_NO;

            // チェック 1. ベイツ番号マクロの開始キー・終了キー
            if (i_text.StartsWith(batesNumberMacroCheckStartText, StringComparison.CurrentCulture) &&
                i_text.IndexOf(MACRO_KEY_CLOSING, StringComparison.CurrentCulture) ==
                    (i_text.Length - MACRO_KEY_CLOSING.Length))
            {
                // Requiring the first ] to be the last character means the candidate holds exactly
                // one closing key, at its end; the slice keeps only the text between BatesNumber
                // and that key.
                string batesNumberMacroText =
                    i_text.Substring(batesNumberMacroCheckStartText.Length,
                        (i_text.Length - batesNumberMacroCheckStartText.Length - MACRO_KEY_CLOSING.Length));

                // A name such as BatesNumberX that is not followed directly by # is rejected here.
                if (batesNumberMacroText.StartsWith("#", StringComparison.CurrentCulture))
                {
                    batesNumberMacroText = batesNumberMacroText.Substring(1);

                    string[] parmList = batesNumberMacroText.Split('#');
                    // Exactly four fields are required, so an unescaped # in a prefix or suffix,
                    // which would add a fifth field, makes the text fail; empty fields still
                    // count, e.g. 6#1## splits into 6, 1, empty, empty.
                    if (parmList.GetLength(0) == 4)
                    {
                        // チェック 2. ベイツ番号マクロのパラメーターのチェック
                        // ベイツ番号によるゼロ埋めの桁設定・ベイツ番号の開始数
                        int value = 0;
                        // Only width and start are checked, and only that they parse as int in the
                        // current culture; sign and size are not limited, so a width of 0 or -3
                        // passes.
                        if (int.TryParse(parmList[0], out value) && int.TryParse(parmList[1], out value))
                        {
                            isBatesNumberMacroText = true;
                        }
                    }
                }
            }

            return isBatesNumberMacroText;
        }
    }
}
