/*
 * Converts header and footer text for sequential (Bates) numbering in both directions. One form is
 * the user-facing display form, with "&[Name]" tokens and a sequence-option token
 * "&[Name#digits#start#prefix#suffix]". The other is either internal macro text
 * (ReplaceToMacroText) or plain text with the numbers and document name filled in
 * (ReplaceToSimpleText). A macro cache is built lazily on first use and shared by every
 * conversion; it holds localized names from WPF application resources, the regex patterns and a
 * date snapshot. Each conversion masks escape sequences and swaps each valid option token for a
 * sentinel character while queuing its replacement. It then restores the escapes, substitutes the
 * simple tokens, and finally fills the sentinels in queue order. Callers set DocumentName,
 * PageNumber and PageNumberFormat before ReplaceToSimpleText, and read IsSettingBatesNumberMacro
 * afterwards.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor.BatesNumberExecutor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Windows;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
    using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;
    using CDtDefines = Selnevel.elroVo.Editor.Integrate.Editor.CDtDefines;

    /// <summary>
    /// 連番挿入マクロを取り扱うクラスです。
    /// </summary>
    internal class CDtBatesNumberMacroParser
    {
        /// <summary>
        /// 桁数の最小値
        /// </summary>
        public const int BATESNUMBER_FIGURE_MINIMUM = 3;

        /// <summary>
        /// 桁数の最大値
        /// </summary>
        public const int BATESNUMBER_FIGURE_MAXIMUM = 15;

        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBatesNumberMacroParser.";

        /// <summary>
        /// 表示するマクロ文字列の先頭文字
        /// </summary>
        private const string MACROFORMAT_TEXT_PREFIX = "&[";

        /// <summary>
        /// 表示するマクロ文字列の末尾文字
        /// </summary>
        private const string MACROFORMAT_TEXT_SUFFIX = "]";

        /// <summary>
        /// 表示するエスケープ文字
        /// </summary>
        private const char BATESNUMBER_ESCAPE_CHAR = '\\';

        /// <summary>
        /// 表示する区切り文字
        /// </summary>
        private const char BATESNUMBER_SEPARATER_CHAR = '#';

        /// <summary>
        /// 表示するエスケープ文字列
        /// </summary>
        private readonly string BATESNUMBER_ESCAPE = new string(BATESNUMBER_ESCAPE_CHAR, 1);

        /// <summary>
        /// 表示する区切り文字列
        /// </summary>
        private readonly string BATESNUMBER_SEPARATER = new string(BATESNUMBER_SEPARATER_CHAR, 1);

        /// <summary>
        /// 置換予定の連番マクロの識別用文字列
        /// </summary>
        private readonly string BATESNUMBER_SUBSTITUTED_MACRO = "\a";

        /// <summary>
        /// Prefix、Suffixをエスケープ対象とする文字列一覧
        /// </summary>
        private readonly List<string> PREFIX_SUFFIX_ESCAPE_LIST = new List<string>() { "\\", "#", "]" };

        /// <summary>
        /// Filled once by createMacroListCache and never rebuilt. While it is null, neither the
        /// regex patterns nor the date snapshot exist yet, and ContainsPageNumber treats that state
        /// as "no page macro present".
        /// </summary>
        private List<CDtBatesNumberFormatMacroData> m_macroListCache = null;
        /// <summary>
        /// Matches an option token from "&amp;[" plus the regex-escaped localized name up to the
        /// first "]" (lazy), so "&amp;[N#5#10]x]" matches only "&amp;[N#5#10]". It is set only in
        /// createMacroListCache, so every Regex.Replace that uses it must come after that call.
        /// </summary>
        private string m_batesNumberRegexPattern = null;
        /// <summary>
        /// Finds the "#figure#start...]" tail inside one matched token and needs at least two "#"
        /// before the closing bracket. A token like "&amp;[N#5]" therefore gives no match and
        /// leaves the option data unfilled.
        /// </summary>
        private string m_batesNumberRegexSepareterPattern = null;

        /// <summary>
        /// FIFO queue of replacement strings. The match evaluators append one entry per valid
        /// option token in left-to-right order, and replaceBatesNumberText removes them in the same
        /// order as it fills sentinels, so queue and sentinels must stay in step. Each public
        /// conversion clears it first.
        /// </summary>
        private List<string> m_replaceBatesNumberTextList = null;

        /// <summary>
        /// 連番挿入マクロの種類
        /// </summary>
        enum DtBatesNumberInsertMacroKey
        {
            /// <summary>
            /// None is only the initial value of the macro entry's key field; every cached entry
            /// gets one of the other seven keys.
            /// </summary>
            None            = 0,
            Option,
            PageNumber,
            HyphenPageNumber,
            TotalPageNumber,
            DocumentName,
            ShortDate,
            LongDate,
        };

        /// <summary>
        /// ファイル名を取得または設定
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// ページ番号を取得または設定
        /// </summary>
        public int PageNumber { get; set; }

        /// <summary>
        /// ページ数書式を取得または設定
        /// </summary>
        public DtBatesNumberHeaderFooterNumberFormat PageNumberFormat { get; set; }

        /// <summary>
        /// Reset to false at the start of each ReplaceToSimpleText and ReplaceToMacroText call, and
        /// set to true by replaceBatesNumberText when at least one valid option token was queued.
        /// Null or empty input leaves it false.
        /// </summary>
        public bool IsSettingBatesNumberMacro { get; private set; }

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public CDtBatesNumberMacroParser()
        {
            string MethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodName);

                // These defaults let ReplaceToSimpleText run before anything is set: an empty
                // document name, page 1, and format None, which sends getFormatNumberText to its
                // default branch so it prints the plain number.
                this.DocumentName = string.Empty;
                this.PageNumber = 1;
                this.PageNumberFormat = DtBatesNumberHeaderFooterNumberFormat.None;
                // Created here and afterwards only cleared, so the evaluators and
                // replaceBatesNumberText can use it without a null check.
                this.m_replaceBatesNumberTextList = new List<string>();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodName);
            }
        }

        /// <summary>
        /// オーバーライドした文字列を返します。
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Wraps each cached macro entry in a list item for a selection list, in cache order:
        /// sequence option first, then page, hyphen page, total pages, document name, short date
        /// and long date. Data keeps the private entry so it can be handed back to the static
        /// helpers as object.
        /// </summary>
        public IList<CDtListItemData> GetMacroItemDataList()
        {
            string MethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("GetMacroItemDataList");

            IList<CDtListItemData> returnValue = new List<CDtListItemData>();
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodName);

                // Builds the cache on first call; later calls reuse it.
                this.createMacroListCache();

                foreach (CDtBatesNumberFormatMacroData item in this.m_macroListCache)
                {
                    CDtListItemData itemData = new CDtListItemData();
                    itemData.Key = item.MacroKey;
                    itemData.Name = item.MacroName;
                    itemData.Data = item;
                    returnValue.Add(itemData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodName, "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 連番挿入情報かどうか判定する
        /// </summary>
        /// <param name="i_macroSource">判定対象オブジェクト</param>
        /// <returns>連番マクロ判定結果（true：連番マクロオブジェクト、false：連番マクロ以外のオブジェクト）</returns>
        public static bool IsBatesNumberOption(object i_macroSource)
        {
            // Null or any object other than this class's private macro entry yields false; for an
            // entry, only the Option key yields true.
            CDtBatesNumberFormatMacroData macroData = i_macroSource as CDtBatesNumberFormatMacroData;
            if (macroData != null)
            {
                if (macroData.MacroKey != DtBatesNumberInsertMacroKey.Option)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 連番挿入に表示するマクロ文字列を取得する
        /// </summary>
        /// <param name="i_macroSource">対象オブジェクト</param>
        /// <returns>マクロ文字列</returns>
        public static string GetDisplayMacroText(object i_macroSource)
        {
            // The Option entry's display text still holds {0} {1} {2} composite placeholders, so
            // this returns empty for it. That token has to be built by the instance overload from
            // real option data.
            string returnValue = string.Empty;

            CDtBatesNumberFormatMacroData macroData = i_macroSource as CDtBatesNumberFormatMacroData;
            if ((macroData != null) && (macroData.MacroKey != DtBatesNumberInsertMacroKey.Option))
            {
                returnValue = macroData.DisplayMacroText;
            }

            return returnValue;
        }

        /// <summary>
        /// 連番挿入オプションからマクロ文字列を作成する
        /// </summary>
        /// <param name="i_optionData">連番挿入オプション</param>
        /// <returns>マクロ文字列</returns>
        public string GetDisplayMacroText(CDtBatesNumberOptionData i_optionData)
        {
            string displayMacroText = string.Empty;
            if (i_optionData != null)
            {
                // Needed because the Option template below exists only after the cache is built.
                this.createMacroListCache();

                IEnumerable<CDtBatesNumberFormatMacroData> items =
                    from item in this.m_macroListCache
                    where item.MacroKey == DtBatesNumberInsertMacroKey.Option
                    select item;
                // createMacroListCache adds exactly one Option entry, first in the list, so First
                // always finds it once the cache exists.
                CDtBatesNumberFormatMacroData optionMacroData = items.First() as CDtBatesNumberFormatMacroData;
                if (optionMacroData != null)
                {
                    string prefixSuffixText = string.Empty;
                    string prefixText = i_optionData.Prefix;
                    string suffixText = i_optionData.Suffix;

                    // prefixまたはsuffixにエスケープ対象文字を含む場合にはエスケープしておく
                    foreach (string escapeItemText in this.PREFIX_SUFFIX_ESCAPE_LIST)
                    {
                        // Backslash comes first in the escape list, so it is doubled before "#"
                        // and "]" get their own backslash; otherwise the backslashes just added
                        // would be doubled again. Example: prefix "A#" becomes "A\#", and "\"
                        // becomes "\\".
                        string convertEscapeText = this.BATESNUMBER_ESCAPE + escapeItemText;
                        prefixText = prefixText.Replace(escapeItemText, convertEscapeText);
                        suffixText = suffixText.Replace(escapeItemText, convertEscapeText);
                    }

                    // The separator layout lets the parser tell prefix from suffix: both give
                    // "#P#S", prefix only gives "#P", and suffix only keeps an empty prefix slot,
                    // "##S". With neither, {2} is empty.
                    if (!string.IsNullOrEmpty(prefixText) && !string.IsNullOrEmpty(suffixText))
                    {
                        prefixSuffixText = string.Format(
                            CultureInfo.CurrentCulture,
                            "{0}{1}{0}{2}",
                            this.BATESNUMBER_SEPARATER,
                            prefixText,
                            suffixText);
                    }
                    else if (!string.IsNullOrEmpty(prefixText))
                    {
                        prefixSuffixText = string.Format(
                            CultureInfo.CurrentCulture,
                            "{0}{1}",
                            this.BATESNUMBER_SEPARATER,
                            prefixText);
                    }
                    else if (!string.IsNullOrEmpty(suffixText))
                    {
                        prefixSuffixText = string.Format(
                            CultureInfo.CurrentCulture,
                            "{0}{0}{1}",
                            this.BATESNUMBER_SEPARATER,
                            suffixText);
                    }

                    // Fills the Option template "&[N#{0}#{1}{2}]" for localized name N. Figure 5,
                    // start 10, prefix "A#" and no suffix give "&[N#5#10#A\#]", which
                    // parseBatesNumberOptionData reads back as prefix "A#".
                    displayMacroText = string.Format(
                        CultureInfo.CurrentCulture,
                        optionMacroData.DisplayMacroText,
                        i_optionData.NumberFigure,
                        i_optionData.StartNumber,
                        prefixSuffixText);
                }
            }

            return displayMacroText;
        }

        /// <summary>
        /// 連番挿入に対する文字列に、挿入対象の連番文字列が含まれているか判定
        /// </summary>
        /// <param name="i_targetText">判定対象としているテキスト</param>
        /// <returns>挿入対象の連番文字列を含む場合はtrue</returns>
        public bool ContainsPageNumber(string i_targetText)
        {
            // This method never builds the cache, so it returns false until another method has. It
            // checks plain substring occurrence of the page, hyphen-page and total-page display
            // tokens only, with no escape handling.
            if ((this.m_macroListCache != null) && (!string.IsNullOrEmpty(i_targetText)))
            {
                IEnumerable<CDtBatesNumberFormatMacroData> items =
                    from item in this.m_macroListCache
                    where item.IsPageNumber
                    select item;

                foreach (CDtBatesNumberFormatMacroData item in items)
                {
                    if (i_targetText.Contains(item.DisplayMacroText))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 単純置換用文字列に置き換えます。
        /// </summary>
        /// <param name="i_targetText">単純置換する文字列</param>
        /// <returns>単純置換用文字列</returns>
        public string ReplaceToSimpleText(string i_targetText)
        {
            string returnSimpleText = string.Empty;

            try
            {
                this.IsSettingBatesNumberMacro = false;

                if (!string.IsNullOrEmpty(i_targetText))
                {
                    this.createMacroListCache();

                    returnSimpleText = i_targetText;
                    // Drops entries left over from an earlier call so sentinels map only to tokens
                    // of this text.
                    this.m_replaceBatesNumberTextList.Clear();

                    // Escaped "\\" and "\]" are masked before the regex so an escaped bracket
                    // cannot end the lazy match early. The evaluator swaps each valid option token
                    // for the sentinel and queues its number text, and restoring brings back the
                    // original escape sequences everywhere else.
                    returnSimpleText = this.replaceBatesNumberEscape(returnSimpleText);
                    returnSimpleText = Regex.Replace(returnSimpleText, this.m_batesNumberRegexPattern, new MatchEvaluator(this.batesNumberDisplayTextMatchEvaluator));
                    returnSimpleText = this.restoreBatesNumberEscape(returnSimpleText);

                    // Only page-number and document-name entries are substituted here. Option,
                    // ShortDate and LongDate have null MacroText and are skipped, and unknown
                    // "&[...]" text stays as written.
                    foreach (CDtBatesNumberFormatMacroData macroData in this.m_macroListCache)
                    {
                        if (!string.IsNullOrEmpty(macroData.MacroText))
                        {
                            switch (macroData.MacroKey)
                            {
                                case DtBatesNumberInsertMacroKey.PageNumber:
                                case DtBatesNumberInsertMacroKey.HyphenPageNumber:
                                case DtBatesNumberInsertMacroKey.TotalPageNumber:
                                {
                                    // ページ番号
                                    string formatNumberText = this.getFormatNumberText();
                                    // Example with PageNumber 7 and format None: PageNumber gives
                                    // "7", HyphenPageNumber gives "- 7 -", and TotalPageNumber
                                    // gives "7/7", since both placeholders of "{0}/{0}" receive
                                    // the same formatted number.
                                    string replaceNumberText = string.Format(
                                        CultureInfo.CurrentCulture,
                                        macroData.SimpleTextPageNumberFormat,
                                        formatNumberText);
                                    returnSimpleText = returnSimpleText.Replace(macroData.DisplayMacroText, replaceNumberText);
                                }
                                break;

                                case DtBatesNumberInsertMacroKey.DocumentName:
                                {
                                    // ドキュメントファイル名
                                    returnSimpleText = returnSimpleText.Replace(macroData.DisplayMacroText, this.DocumentName);
                                }
                                break;
                            }
                        }
                    }

                    // Runs last so prefix and suffix text from option tokens, which may itself
                    // contain "&[...]" display tokens, is not touched by the Replace calls above.
                    returnSimpleText = this.replaceBatesNumberText(returnSimpleText);
                }
            }
            catch (Exception)
            {
                // 単純置換に失敗した場合には置換されず文字列を返します。
                returnSimpleText = i_targetText;
            }

            return returnSimpleText;
        }

        /// <summary>
        /// マクロ表示文字列に置き換えます。
        /// </summary>
        /// <param name="i_targetText">マクロ表示文字列へ置き換える単純置換用文字列</param>
        /// <returns>マクロ表示文字列</returns>
        public string ReplaceToMacroText(string i_targetText)
        {
            string MethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("ReplaceToMacroText");

            string returnMacroText = string.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodName, "Argument1 = {0}", i_targetText);

                // Cleared so a failed or empty conversion never reports an option token left from
                // an earlier call.
                this.IsSettingBatesNumberMacro = false;

                if (!string.IsNullOrEmpty(i_targetText))
                {
                    this.createMacroListCache();

                    returnMacroText = i_targetText;
                    this.m_replaceBatesNumberTextList.Clear();

                    returnMacroText = this.replaceBatesNumberEscape(returnMacroText);
                    // Same masking as ReplaceToSimpleText, but the evaluator queues internal macro
                    // text from CDtBatesNumberMacroUtility instead of a formatted number.
                    returnMacroText = Regex.Replace(returnMacroText, this.m_batesNumberRegexPattern, new MatchEvaluator(this.batesNumberMacroMatchEvaluator));
                    returnMacroText = this.restoreBatesNumberEscape(returnMacroText);

                    foreach (CDtBatesNumberFormatMacroData macroData in this.m_macroListCache)
                    {
                        if (!string.IsNullOrEmpty(macroData.MacroText))
                        {
                            // Each simple display token becomes its internal macro text. Date
                            // entries have null MacroText, so dates stay literal, and the Option
                            // entry is skipped because valid option tokens are already sentinels.
                            returnMacroText = returnMacroText.Replace(macroData.DisplayMacroText, macroData.MacroText);
                        }
                    }

                    // Sentinels are filled after the simple-token loop, so generated option macro
                    // text is never passed through those Replace calls.
                    returnMacroText = this.replaceBatesNumberText(returnMacroText);
                }
            }
            catch (Exception)
            {
                // 置換に失敗した場合には置換されず文字列を返します。
                returnMacroText = i_targetText;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodName, "Return = {0}", returnMacroText);
            }

            return returnMacroText;
        }

        /// <summary>
        /// 各マクロのデータを作成します。
        /// </summary>
        public void createMacroListCache()
        {
            // The body runs once per instance; later calls return at once. Localized names, regex
            // patterns and both date strings are therefore fixed at first use, so a long-lived
            // instance keeps the first day's date.
            if (m_macroListCache == null)
            {
                this.m_macroListCache = new List<CDtBatesNumberFormatMacroData>();
                CDtBatesNumberFormatMacroData macroData = null;
                string batesMacroDisplayText = string.Empty;

                // A single DateTime.Now read is shared by both date entries so the short and long
                // forms always show the same day.
                DateTime nowDateTime = DateTime.Now;

                // ヘッダー/フッター挿入置換文字列フォーマット
                string replaceMacroFormat = MACROFORMAT_TEXT_PREFIX + "{0}" + MACROFORMAT_TEXT_SUFFIX;

                // 連番
                batesMacroDisplayText = System.Windows.Application.Current.FindResource("GL_ITE_1037_0016") as string;
                macroData = new CDtBatesNumberFormatMacroData();
                macroData.MacroKey = DtBatesNumberInsertMacroKey.Option;
                macroData.MacroName = batesMacroDisplayText;
                // The doubled braces survive this Format as literal {0}, {1}, {2}, giving
                // "&[N#{0}#{1}{2}]"; the instance GetDisplayMacroText fills them later.
                macroData.DisplayMacroText =
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "{0}{1}{2}{{0}}{2}{{1}}{{2}}{3}",
                        MACROFORMAT_TEXT_PREFIX,
                        batesMacroDisplayText,
                        BATESNUMBER_SEPARATER,
                        MACROFORMAT_TEXT_SUFFIX);
                // The name is regex-escaped so characters such as "." or "(" in a localized name
                // match literally.
                string escapeMacroOption = Regex.Escape(MACROFORMAT_TEXT_PREFIX + batesMacroDisplayText);
                string escapeMacroClose = Regex.Escape(MACROFORMAT_TEXT_SUFFIX);
                this.m_batesNumberRegexPattern = string.Format(
                    CultureInfo.CurrentCulture,
                    "{0}.*?{1}",
                    escapeMacroOption,
                    escapeMacroClose);
                // "#" is an ordinary character in .NET regex without IgnorePatternWhitespace, so
                // the separator is used unescaped.
                this.m_batesNumberRegexSepareterPattern = string.Format(
                    CultureInfo.CurrentCulture,
                    "{0}.*?{0}.*?{1}",
                    BATESNUMBER_SEPARATER,
                    escapeMacroClose);

                // Null MacroText keeps the Option entry out of the simple-token loops of both
                // conversions; its tokens are handled only through the regex.
                macroData.MacroText = null;
                macroData.IsPageNumber = false;
                macroData.SimpleTextPageNumberFormat = string.Empty;
                this.m_macroListCache.Add(macroData);

                // ページ
                batesMacroDisplayText = System.Windows.Application.Current.FindResource("GL_ITE_1037_0017") as string;
                macroData = new CDtBatesNumberFormatMacroData();
                macroData.MacroKey = DtBatesNumberInsertMacroKey.PageNumber;
                macroData.MacroName = batesMacroDisplayText;
                macroData.DisplayMacroText = string.Format(
                    CultureInfo.CurrentCulture,
                    replaceMacroFormat,
                    batesMacroDisplayText);
                macroData.MacroText = CDtBatesNumberMacroUtility.ToMacroText(DtBatesNumberMacroFormat.PageNo);
                macroData.IsPageNumber = true;
                // These formats are used by ReplaceToSimpleText with the result of
                // getFormatNumberText as {0}.
                macroData.SimpleTextPageNumberFormat = "{0}";
                this.m_macroListCache.Add(macroData);

                // - ページ番号 -
                batesMacroDisplayText = System.Windows.Application.Current.FindResource("GL_ITE_1037_0018") as string;
                macroData = new CDtBatesNumberFormatMacroData();
                macroData.MacroKey = DtBatesNumberInsertMacroKey.HyphenPageNumber;
                macroData.MacroName = batesMacroDisplayText;
                macroData.DisplayMacroText = string.Format(
                    CultureInfo.CurrentCulture,
                    replaceMacroFormat,
                    batesMacroDisplayText);
                macroData.MacroText = CDtBatesNumberMacroUtility.ToMacroText(DtBatesNumberMacroFormat.PageNoWithHyphen);
                macroData.IsPageNumber = true;
                // Wraps the page number in hyphens, so page 7 gives "- 7 -".
                macroData.SimpleTextPageNumberFormat = "- {0} -";
                this.m_macroListCache.Add(macroData);

                // 総ページ数
                batesMacroDisplayText = System.Windows.Application.Current.FindResource("GL_ITE_1037_0019") as string;
                macroData = new CDtBatesNumberFormatMacroData();
                macroData.MacroKey = DtBatesNumberInsertMacroKey.TotalPageNumber;
                macroData.MacroName = batesMacroDisplayText;
                macroData.DisplayMacroText = string.Format(
                    CultureInfo.CurrentCulture,
                    replaceMacroFormat,
                    batesMacroDisplayText);
                macroData.MacroText = CDtBatesNumberMacroUtility.ToMacroText(DtBatesNumberMacroFormat.PageNoAndTotalPages);
                macroData.IsPageNumber = true;
                // Both placeholders get the same number, so page 7 gives "7/7".
                macroData.SimpleTextPageNumberFormat = "{0}/{0}";
                this.m_macroListCache.Add(macroData);

                // 文書名
                batesMacroDisplayText = System.Windows.Application.Current.FindResource("GL_ITE_1037_0020") as string;
                macroData = new CDtBatesNumberFormatMacroData();
                macroData.MacroKey = DtBatesNumberInsertMacroKey.DocumentName;
                macroData.MacroName = batesMacroDisplayText;
                macroData.DisplayMacroText = string.Format(
                    CultureInfo.CurrentCulture,
                    replaceMacroFormat,
                    batesMacroDisplayText);
                // The document name is swapped for its internal macro text by ReplaceToMacroText,
                // and for DocumentName by ReplaceToSimpleText.
                macroData.MacroText = CDtBatesNumberMacroUtility.ToMacroText(DtBatesNumberMacroFormat.DocumentName);
                macroData.IsPageNumber = false;
                macroData.SimpleTextPageNumberFormat = string.Empty;
                this.m_macroListCache.Add(macroData);

                // 現在の日時(短)
                batesMacroDisplayText = nowDateTime.ToShortDateString();
                macroData = new CDtBatesNumberFormatMacroData();
                macroData.MacroKey = DtBatesNumberInsertMacroKey.ShortDate;
                macroData.MacroName = batesMacroDisplayText;
                macroData.DisplayMacroText = batesMacroDisplayText;
                macroData.MacroText = null;
                macroData.IsPageNumber = false;
                macroData.SimpleTextPageNumberFormat = string.Empty;
                this.m_macroListCache.Add(macroData);

                // 現在の日時(長)
                batesMacroDisplayText = nowDateTime.ToLongDateString();
                macroData = new CDtBatesNumberFormatMacroData();
                macroData.MacroKey = DtBatesNumberInsertMacroKey.LongDate;
                macroData.MacroName = batesMacroDisplayText;
                macroData.DisplayMacroText = batesMacroDisplayText;
                macroData.MacroText = null;
                macroData.IsPageNumber = false;
                macroData.SimpleTextPageNumberFormat = string.Empty;
                this.m_macroListCache.Add(macroData);
            }
        }

        /// <summary>
        /// 連番マクロ情報を解析し、連番挿入オプションオブジェクトへ変換
        /// </summary>
        /// <param name="i_targetText">連番挿入オプション情報</param>
        /// <returns>連番挿入オプションオブジェクト</returns>
        private CDtBatesNumberOptionData parseBatesNumberOptionData(string i_targetText)
        {
            // If no separator tail is found or fewer than three fields appear, this returns the
            // object unfilled, leaving the decision to isBatesNumberOptionMacro.
            CDtBatesNumberOptionData optionData = new CDtBatesNumberOptionData();

            string targetParseText = i_targetText;
            // Escaped separators "\#" become \b so the Split below does not cut a prefix or suffix
            // at them; they turn back into "#" after splitting. A preceding "\\" is already masked
            // as \v by the caller, so "\\#" still counts as a real separator.
            targetParseText = targetParseText.Replace(this.BATESNUMBER_ESCAPE + this.BATESNUMBER_SEPARATER, "\b");

            Match matchData = Regex.Match(targetParseText, this.m_batesNumberRegexSepareterPattern);
            if (!string.IsNullOrEmpty(matchData.Value))
            {
                // 終端文字"]"
                string batesNumberOption = matchData.Value.Substring(0, matchData.Length - MACROFORMAT_TEXT_SUFFIX.Length);

                // #_桁数_開始番号_prefix_suffix]
                string[] separetedData = batesNumberOption.Split(new char[] { BATESNUMBER_SEPARATER_CHAR });

                int figure = 0;
                long startNumber = 0;
                string prefix = string.Empty;
                string suffix = string.Empty;

                // prefixとsuffixは省略可能
                if (2 < separetedData.Length)
                {
                    // A non-numeric digit or start field falls back to 0, which fails the range
                    // check in isBatesNumberOptionMacro, so the token stays literal.
                    if (!int.TryParse(separetedData[1], out figure))
                    {
                        figure = 0;
                    }
                    if (!long.TryParse(separetedData[2], out startNumber))
                    {
                        startNumber = 0;
                    }
                    // Four fields give a prefix only and five give both. With six or more, for
                    // example from an unescaped "#" inside a value, both stay empty.
                    if (separetedData.Length == 4)
                    {
                        prefix = separetedData[3];
                    }

                    if (separetedData.Length == 5)
                    {
                        prefix = separetedData[3];
                        suffix = separetedData[4];
                    }
                    prefix = prefix ?? string.Empty;
                    // Inside option values the masks become bare characters: \v becomes "\" and \t
                    // becomes "]". So "\\" and "\]" written in the token yield "\" and "]" in the
                    // prefix or suffix.
                    prefix = this.restoreBatesNumberEscapeWithoutEscape(prefix);
                    prefix = prefix.Replace('\b', BATESNUMBER_SEPARATER_CHAR);
                    suffix = suffix ?? string.Empty;
                    suffix = this.restoreBatesNumberEscapeWithoutEscape(suffix);
                    suffix = suffix.Replace('\b', BATESNUMBER_SEPARATER_CHAR);

                    optionData.NumberFigure = figure;
                    optionData.StartNumber = startNumber;
                    optionData.Prefix = prefix;
                    optionData.Suffix = suffix;
                }
            }

            return optionData;
        }

        /// <summary>
        /// 単純置換するための置換文字列を作成する
        /// </summary>
        /// <param name="i_match">単純置換する文字列</param>
        /// <returns>単純置換用文字列</returns>
        private string batesNumberDisplayTextMatchEvaluator(Match i_match)
        {
            // Each match is parsed on its own. A token that fails validation is returned
            // unchanged, keeping its \v and \t masks for restoreBatesNumberEscape to undo.
            string displayText = i_match.ToString();

            // マクロ情報解析-->連番挿入オプション取得
            CDtBatesNumberOptionData optionData = this.parseBatesNumberOptionData(displayText);

            if (isBatesNumberOptionMacro(optionData))
            {
                // 連番挿入オプションが作成できた場合のみ、単純置換用文字列作成

                // {0:Dn}の"n"にあたる値を作る
                string formatCommand = string.Format(
                    CultureInfo.InvariantCulture,
                    "{{0:D{0}}}",
                    optionData.NumberFigure);

                // 単純置換用文字列用開始番号作成
                string number = string.Format(
                    CultureInfo.InvariantCulture,
                    formatCommand,
                    optionData.StartNumber);

                string replaceText = optionData.Prefix + number + optionData.Suffix;
                // The queue entry and the sentinel are produced together, so the Nth sentinel in
                // the result maps to the Nth queued string.
                this.m_replaceBatesNumberTextList.Add(replaceText);
                displayText = BATESNUMBER_SUBSTITUTED_MACRO;
            }

            return displayText;
        }

        /// <summary>
        /// マクロ表示文字列へ置き換えるための置換文字列を作成する
        /// </summary>
        /// <param name="i_match">マクロ表示文字列へ置き換える文字列</param>
        /// <returns>マクロ表示文字列</returns>
        private string batesNumberMacroMatchEvaluator(Match i_match)
        {
            // Follows the same parse, validate and queue steps as
            // batesNumberDisplayTextMatchEvaluator, differing only in the queued text.
            string displayText = i_match.ToString();

            // マクロ情報解析-->連番挿入オプション取得
            CDtBatesNumberOptionData optionData = this.parseBatesNumberOptionData(displayText);

            if (isBatesNumberOptionMacro(optionData))
            {
                // 連番挿入オプションが作成できた場合のみ、マクロ表示文字列作成

                string replaceText = CDtBatesNumberMacroUtility.ToBatesNumberMacroText(optionData.NumberFigure, optionData.StartNumber, optionData.Prefix, optionData.Suffix);
                this.m_replaceBatesNumberTextList.Add(replaceText);
                displayText = BATESNUMBER_SUBSTITUTED_MACRO;
            }

            return displayText;
        }

        /// <summary>
        /// 連番挿入オプションが作成できたか判定する
        /// </summary>
        /// <param name="i_optionData">判定対象オブジェクト</param>
        /// <returns>連番挿入オプションが作成できた場合はtrue</returns>
        private static bool isBatesNumberOptionMacro(CDtBatesNumberOptionData i_optionData)
        {
            // Accepts NumberFigure from 1 to 15 and StartNumber from 1 to int.MaxValue, so
            // "&[N#0#10]" or "&[N#5#0]" stays literal text.
            return (i_optionData != null)
                && ((0 < i_optionData.NumberFigure) && (i_optionData.NumberFigure <= BATESNUMBER_FIGURE_MAXIMUM))
                && ((0 < i_optionData.StartNumber) && (i_optionData.StartNumber <= int.MaxValue));
        }

        /// <summary>
        /// 単純置換用文字列の置換済み文字列を置き換える
        /// </summary>
        /// <param name="i_replaceTargetText">置き換え予定の文字列</param>
        /// <returns>置き換え後の文字列</returns>
        private string replaceBatesNumberText(string i_replaceTargetText)
        {
            string returnText = i_replaceTargetText;
            // Set from the queue size before draining, so it shows whether any valid option token
            // was seen in this conversion.
            if (m_replaceBatesNumberTextList.Count > 0)
            {
                this.IsSettingBatesNumberMacro = true;
            }

            // replaceText.Replaceだと、挿入された文字列が置換対象になったり、番号の前方一致で先に挿入された番号が置き換わったりする可能性があるので順に検索を行う
            int textStartPosition = i_replaceTargetText.IndexOf(BATESNUMBER_SUBSTITUTED_MACRO, StringComparison.Ordinal);
            if (textStartPosition != -1)
            {
                string replaceText = string.Empty;
                int copyStartPosition = 0;
                while (textStartPosition != -1)
                {
                    // Takes the oldest queued string. If the text holds more "\a" characters than
                    // queued entries, for example one already present in the input, First throws
                    // and the public caller's catch returns the input unchanged.
                    string insertText = this.m_replaceBatesNumberTextList.First();
                    this.m_replaceBatesNumberTextList.Remove(this.m_replaceBatesNumberTextList.First());

                    // [コピー開始位置]から[出現開始位置]までの文字列を置き換え対象文字列へコピー
                    replaceText += i_replaceTargetText.Substring(copyStartPosition, textStartPosition - copyStartPosition);

                    // 連番データを置き換え対象文字列へ置き換える
                    replaceText += insertText;

                    // 置き換えた文字列の直後をコピー開始位置とする。
                    copyStartPosition = textStartPosition + BATESNUMBER_SUBSTITUTED_MACRO.Length;

                    // 置き換え文字列の検索
                    textStartPosition = i_replaceTargetText.IndexOf(BATESNUMBER_SUBSTITUTED_MACRO, copyStartPosition, StringComparison.Ordinal);
                }

                // Appends the text after the last sentinel, e.g. "X\aY" with queue "00010" becomes
                // "X00010Y".
                if (copyStartPosition < i_replaceTargetText.Length)
                {
                    // 最後に見つかった置き換え文字列以降の文字列をコピーする
                    replaceText += i_replaceTargetText.Substring(copyStartPosition);
                }
                returnText = replaceText;
            }

            return returnText;
        }

        /// <summary>
        /// 連番マクロ文字列のエスケープ文字列と対象文字のエスケープ対象文字を一時的な文字列に置き換えます
        /// </summary>
        /// <param name="i_targetText">置き換え対象文字列</param>
        /// <returns>置き換え後の文字列</returns>
        private string replaceBatesNumberEscape(string i_targetText)
        {
            string replaceText = i_targetText;
            // The double backslash is masked before "\]", so in "\\]" the pair is read as an
            // escaped backslash and the "]" still closes a token.
            replaceText = replaceText.Replace(this.BATESNUMBER_ESCAPE + this.BATESNUMBER_ESCAPE, "\v");
            replaceText = replaceText.Replace(this.BATESNUMBER_ESCAPE + MACROFORMAT_TEXT_SUFFIX, "\t");
            return replaceText;
        }

        /// <summary>
        /// 一時的な文字列をエスケープ文字列と対象文字のエスケープ対象文字に戻します
        /// </summary>
        /// <param name="i_targetText">戻す文字列の含まれる文字列</param>
        /// <returns>戻した後の文字列</returns>
        private string restoreBatesNumberEscape(string i_targetText)
        {
            string restoreText = i_targetText;
            // Inverse of replaceBatesNumberEscape for everything outside valid tokens, giving back
            // "\\" and "\]" exactly as typed. Any \v or \t already in the input also comes out as
            // these sequences.
            restoreText = restoreText.Replace("\v", this.BATESNUMBER_ESCAPE + this.BATESNUMBER_ESCAPE);
            restoreText = restoreText.Replace("\t", this.BATESNUMBER_ESCAPE + MACROFORMAT_TEXT_SUFFIX);
            return restoreText;
        }

        /// <summary>
        /// 一時的な文字列を対象文字のエスケープ対象文字に戻します
        /// </summary>
        /// <param name="i_targetText">戻す文字列の含まれる文字列</param>
        /// <returns>戻した後の文字列</returns>
        private string restoreBatesNumberEscapeWithoutEscape(string i_targetText)
        {
            string restoreText = i_targetText;
            // Used only on parsed prefix and suffix values, where the escape itself is dropped and
            // just the literal character is kept.
            restoreText = restoreText.Replace("\v", this.BATESNUMBER_ESCAPE);
            restoreText = restoreText.Replace("\t", MACROFORMAT_TEXT_SUFFIX);
            return restoreText;
        }

        /// <summary>
        /// 設定されたページ番号をページ番号書式に従った文字列に変更する
        /// </summary>
        /// <returns>フォーマットされた文字列</returns>
        private string getFormatNumberText()
        {
            // The default branch, including None, keeps the plain current-culture number, e.g.
            // "7".
            string returnText = this.PageNumber.ToString(CultureInfo.CurrentCulture);

            switch (this.PageNumberFormat)
            {
                case DtBatesNumberHeaderFooterNumberFormat.NumberSlashTotalPages:
                case DtBatesNumberHeaderFooterNumberFormat.NumberSlashTotalPagesWithPage:
                case DtBatesNumberHeaderFooterNumberFormat.PageNumberSlashTotalPages:
                case DtBatesNumberHeaderFooterNumberFormat.PageNumberSlashTotalPagesWithPage:
                case DtBatesNumberHeaderFooterNumberFormat.NumberOnly:
                case DtBatesNumberHeaderFooterNumberFormat.NumberOnlyWithPage:
                case DtBatesNumberHeaderFooterNumberFormat.PageNumberOnly:
                case DtBatesNumberHeaderFooterNumberFormat.PageNumberOnlyWithPage:
                    {
                        // For the eight numeric formats, the enum's numeric value becomes the
                        // minimum digit count. A value of 3 gives "{0:D3}", turning page 7 into
                        // "007", while a value of 0 or 1 leaves "7".
                        string formatCommand = string.Format(
                                CultureInfo.InvariantCulture,
                                "{{0:D{0}}}",
                                (int)this.PageNumberFormat);
                        returnText = string.Format(
                            CultureInfo.InvariantCulture,
                            formatCommand,
                            this.PageNumber);
                    }
                    break;

                case DtBatesNumberHeaderFooterNumberFormat.RomanNumberLower:
                    {
                        // Roman forms come from CDtBatesNumberMacroUtility.ToRoman and are then
                        // forced to lower or upper case.
                        returnText = CDtBatesNumberMacroUtility.ToRoman(this.PageNumber);
                        returnText = returnText.ToLower(CultureInfo.CurrentCulture);
                    }
                    break;

                case DtBatesNumberHeaderFooterNumberFormat.RomanNumberUpper:
                    {
                        returnText = CDtBatesNumberMacroUtility.ToRoman(this.PageNumber);
                        returnText = returnText.ToUpper(CultureInfo.CurrentCulture);
                    }
                    break;

                default:
                    break;
            }

            return returnText;
        }

        /// <summary>
        /// 連番挿入オプション情報クラス
        /// </summary>
        private class CDtBatesNumberFormatMacroData : INotifyPropertyChanged
        {
            #region ## プロパティ ##

            /// <summary>
            /// Only MacroKey, MacroName and DisplayMacroText raise PropertyChanged, and only when
            /// the value actually changes; MacroText, IsPageNumber and SimpleTextPageNumberFormat
            /// are plain auto-properties.
            /// </summary>
            private DtBatesNumberInsertMacroKey _macroKey = DtBatesNumberInsertMacroKey.None;
            /// <summary>
            /// Key を取得または設定します。
            /// </summary>
            public DtBatesNumberInsertMacroKey MacroKey
            {
                get
                {
                    return this._macroKey;
                }

                set
                {
                    if (this._macroKey != value)
                    {
                        this._macroKey = value;
                        this.notifyPropertyChanged("MacroKey");
                    }
                }
            }

            private string _macroName = default(string);
            /// <summary>
            /// Name を取得または設定します。
            /// </summary>
            public string MacroName
            {
                get
                {
                    return this._macroName;
                }

                set
                {
                    if (this._macroName != value)
                    {
                        this._macroName = value;
                        this.notifyPropertyChanged("MacroName");
                    }
                }
            }

            private string _displayMacroText = default(string);
            /// <summary>
            /// DisplayMacroText を取得または設定します。
            /// </summary>
            public string DisplayMacroText
            {
                get
                {
                    return this._displayMacroText;
                }

                set
                {
                    if (this._displayMacroText != value)
                    {
                        this._displayMacroText = value;
                        this.notifyPropertyChanged("DisplayMacroText");
                    }
                }
            }

            /// <summary>
            /// MacroText を取得または設定します。
            /// </summary>
            public string MacroText { get; set; }

            /// <summary>
            /// IsPageNumber を取得または設定します。
            /// </summary>
            public bool IsPageNumber { get; set; }

            /// <summary>
            /// SimpleTextPageNumberFormat を取得または設定します。
            /// </summary>
            public string SimpleTextPageNumberFormat { get; set; }

            #endregion

            #region ## コンストラクタ ##

            /// <summary>
            /// インスタンスを初期化する。
            /// </summary>
            public CDtBatesNumberFormatMacroData()
            {
            }

            #endregion

            #region ## パブリックメソッド ##

            /// <summary>
            /// オーバーライドした文字列を返します。
            /// </summary>
            public override string ToString()
            {
                // Lists every property by name for diagnostic output.
                return CIwToStringFormatter.Format(
                       CultureInfo.CurrentCulture,
                       "Base", base.ToString(),
                       "MacroKey", this.MacroKey,
                       "MacroName", this.MacroName,
                       "DisplayMacroText", this.DisplayMacroText,
                       "MacroText", this.MacroText,
                       "IsPageNumber", this.IsPageNumber,
                       "SimpleTextPageNumberFormat", this.SimpleTextPageNumberFormat);
            }

            /// <summary>
            /// クローン オブジェクトを返します
            /// </summary>
            /// <returns>クローン オブジェクト</returns>
            public CDtBatesNumberFormatMacroData Clone()
            {
                // Copies the six values into a fresh instance. PropertyChanged subscribers are not
                // carried over, so the copy's setters raise events that nobody receives.
                CDtBatesNumberFormatMacroData returnValue = new CDtBatesNumberFormatMacroData();
                returnValue.MacroKey = this.MacroKey;
                returnValue.MacroName = this.MacroName;
                returnValue.DisplayMacroText = this.DisplayMacroText;
                returnValue.MacroText = this.MacroText;
                returnValue.IsPageNumber = this.IsPageNumber;
                returnValue.SimpleTextPageNumberFormat = this.SimpleTextPageNumberFormat;

                return returnValue;
            }

            #endregion

            #region ## プロパティ変更通知 ##

            /// <summary>
            /// プロパティが変更された時に発行されるイベント。
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// プロパティ変更通知処理を呼び出します。
            /// </summary>
            /// <param name="i_propertyName">プロパティ名</param>
            private void notifyPropertyChanged([CallerMemberName] string i_propertyName = "")
            {
                if (this.PropertyChanged != null)
                {
                    // The null check skips the call when there are no subscribers. Every setter
                    // here passes its property name explicitly instead of relying on
                    // CallerMemberName.
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(i_propertyName));
                }
            }

            #endregion
        }
    }
}
