/*
 * Replaces restricted text in a value with "_" using rule lists that are read once from an
 * embedded XML resource. ReplaceRestrictData loads the rules lazily through RestrictData, then
 * passes the value through replaceString twice: first with the StringCheckData rules, then with
 * the CharCheckData rules. replaceString runs four stages in a fixed order, each fed the previous
 * stage's output: replacement of every substring occurrence, one leading match, one trailing
 * match, and a whole-value match, all compared ordinally with case ignored. The private stages use
 * only try/finally, so any exception rises to ReplaceRestrictData, which logs it and returns null.
 */
using Selnevel.iW.Common.Library.Log;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Selnevel.elroVo.Common.Utility
{
    /// <summary>
    /// WELQ文字置換の為のデータを提供するクラス
    /// </summary>
    public static class CDtReplaceStringUtility
    {
        #region メンバ変数
        /// <summary>
        /// Module ID passed to the log manager to obtain this class's logger.
        /// </summary>
        private const string COMMON_UTILITY_MODULE_ID = "MCU";
        /// <summary>
        /// Text that takes the place of every matched restricted string or character.
        /// </summary>
        private const string REPLACE_STRING = "_";
        private static CIwLogger s_logger = CIwLogManager.GetLogger(COMMON_UTILITY_MODULE_ID);
        /// <summary>
        /// Cached rule set, which stays null until RestrictData first loads it.
        /// </summary>
        private static CDtRestrictData s_restrictData = null;
        #endregion

        #region プロパティ
        private static CDtRestrictData RestrictData
        {
            get
            {
                if (s_restrictData == null)
                {
                    s_restrictData = getSummaryRestrictData();
                }
                return s_restrictData;
            }
        }
        #endregion

        #region 関連資源の管理(パブリック・メソッド)
        /// <summary>
        /// Every method here logs its start in the try and its end in the finally, so the end is
        /// logged even after an early return or an exception.
        /// </summary>
        public static string ReplaceRestrictData(string i_targetValue)
        {
            string resultValue = null;

            try
            {
                s_logger.LogFunctionStart("CDtReplaceStringUtility." + CIwLogger.GetMethodName("ReplaceRestrictData"), null, null);
                // 文字列のチェック
                if (string.IsNullOrWhiteSpace(i_targetValue) == true)
                {
                    // Null or whitespace-only input is returned as is, so null stays null and
                    // whitespace is never replaced.
                    return i_targetValue;
                }
                // 文字列の置換を行う
                resultValue = replaceString(RestrictData.FileNameRules.StringCheckData, i_targetValue, REPLACE_STRING);
                // The character rules run on the output of the string rules, so they also see any
                // "_" the first pass inserted.
                resultValue = replaceString(RestrictData.FileNameRules.CharCheckData, resultValue, REPLACE_STRING);
            }
            catch (Exception ex)
            {
                // 出力
                s_logger.LogErrorException(ex);

                // Any failure yields null rather than a partly replaced value. This includes the
                // NullReferenceException raised when RestrictData is null because the resource
                // could not be loaded.
                resultValue = null;
            }
            finally
            {
                s_logger.LogFunctionEnd("CDtReplaceStringUtility." + CIwLogger.GetMethodName("ReplaceRestrictData"), null, null);
            }
            return resultValue;
        }
        #endregion

        #region 関連資源の管理(プライベート・メソッド)
        private static CDtRestrictData getSummaryRestrictData()
        {
            CDtRestrictData restrictData = null;
            try
            {
                s_logger.LogFunctionStart("CDtReplaceStringUtility." + CIwLogger.GetMethodName("getSummaryRestrictData"), null, null);
                // Reads the rules from a resource embedded in this class's own assembly, under the
                // fixed manifest name shown.
                using (TextReader tr =
                    new StreamReader(
                        Assembly.GetAssembly(typeof(CDtReplaceStringUtility)).GetManifestResourceStream(
                            "Selnevel.elroVo.Common.Utility.Restrict.SummaryRestrict.xml")
                        )
                    )
                {
                    XDocument doc = XDocument.Load(tr, LoadOptions.PreserveWhitespace);
                    // XDocument.ToString omits the XML declaration, so the declaration is
                    // prepended to give the constructor the complete document text.
                    restrictData = new CDtRestrictData(doc.Declaration.ToString() + doc.ToString());
                }
            }
            catch (Exception ex)
            {
                // 出力
                s_logger.LogErrorException(ex);

                // Returning null leaves s_restrictData unset, so the next RestrictData access
                // tries the load again.
                restrictData = null;
            }
            finally
            {
                s_logger.LogFunctionEnd("CDtReplaceStringUtility." + CIwLogger.GetMethodName("getSummaryRestrictData"), null, null);
            }
            return restrictData;
        }


        private static string replaceString(CDtStringCheckData i_checkData, string i_targetValue, string i_replaceString)
        {
            try
            {
                s_logger.LogFunctionStart("CDtReplaceStringUtility." + CIwLogger.GetMethodName("replaceString"), null, null);
                // 1.部分一致かどうか（文字数が長い順、辞書順）
                List<string> partCheckStringsAll = i_checkData.PartCheckStringsAll.ToList().OrderByDescending(s => s.Length).ThenBy(s => s).ToList();
                // Each list is sorted longest first, then by the default string comparer, so a
                // longer pattern is consumed before a shorter one it contains. For example, with
                // "abc" and "ab", "xabcx" becomes "x_x", whereas running "ab" first would give
                // "x_cx".
                string replaceStringValueAll = replacePartMatch(i_targetValue, partCheckStringsAll, i_replaceString);

                // 2.前方一致かどうか
                List<string> preCheckStringsAll = i_checkData.PreCheckStringsAll.ToList().OrderByDescending(s => s.Length).ThenBy(s => s).ToList();
                // Prefixes are tested on the partly replaced text, after every substring rule has
                // already turned its matches into "_".
                string replacePreStringValueAll = replaceFirstMatch(replaceStringValueAll, preCheckStringsAll, i_replaceString);

                // 3.後方一致かどうか
                List<string> postCheckStringsAll = i_checkData.PostCheckStringsAll.ToList().OrderByDescending(s => s.Length).ThenBy(s => s).ToList();
                string replacePostStringValueAll = replaceLastMatch(replacePreStringValueAll, postCheckStringsAll, i_replaceString);

                // 4.完全一致かどうが
                List<string> perfCheckStringsAll = i_checkData.PerfCheckStringsAll.ToList().OrderByDescending(s => s.Length).ThenBy(s => s).ToList();
                // Exact-match rules see the value after the other three stages; a value matched
                // here ends as the single replacement string.
                return replacePerfectMatch(replacePostStringValueAll, perfCheckStringsAll, i_replaceString);
            }
            finally
            {
                s_logger.LogFunctionEnd("CDtReplaceStringUtility." + CIwLogger.GetMethodName("replaceString"), null, null);
            }
        }


        /// <summary>
        /// Applies each pattern in list order to the previous pattern's result, replacing all
        /// non-overlapping occurrences case-insensitively through stringReplace.
        /// </summary>
        internal static string replacePartMatch(string i_targetValue, List<string> i_partCheckStringsAll, string i_replaceString)
        {
            try
            {
                s_logger.LogFunctionStart("CDtReplaceStringUtility." + CIwLogger.GetMethodName("replacePartMatch"), null, null);
                string resultValue = i_targetValue;

                // 文字列の置換を行う
                foreach (string partCheck in i_partCheckStringsAll)
                {
                    resultValue = stringReplace(resultValue, partCheck, i_replaceString);
                }
                return resultValue;
            }
            finally
            {
                s_logger.LogFunctionEnd("CDtReplaceStringUtility." + CIwLogger.GetMethodName("replacePartMatch"), null, null);
            }
        }

        /// <summary>
        /// Replaces at most one leading pattern: the first list entry the value starts with, taken
        /// longest first. For example, prefix "con" turns "CONfile" into "_file".
        /// </summary>
        internal static string replaceFirstMatch(string i_targetValue, List<string> i_preCheckStringsAll, string i_replaceString)
        {
            try
            {
                s_logger.LogFunctionStart("CDtReplaceStringUtility." + CIwLogger.GetMethodName("replaceFirstMatch"), null, null);
                string resultValue = i_targetValue;

                foreach (string preCheck in i_preCheckStringsAll)
                {
                    if (resultValue.StartsWith(preCheck, StringComparison.OrdinalIgnoreCase) == true)
                    {
                        // Because StartsWith succeeded with the same comparison, IndexOf finds the
                        // match at position 0, so only the head of the string is replaced.
                        int targetIndex = resultValue.IndexOf(preCheck, StringComparison.OrdinalIgnoreCase);
                        if (targetIndex >= 0)
                        {
                            resultValue = resultValue.Substring(0, targetIndex) + i_replaceString + resultValue.Substring(targetIndex + preCheck.Length);
                            // Stops after one replacement, so the new leading "_" is not tested
                            // against the remaining shorter prefixes.
                            break;
                        }
                    }
                }
                return resultValue;
            }
            finally
            {
                s_logger.LogFunctionEnd("CDtReplaceStringUtility." + CIwLogger.GetMethodName("replaceFirstMatch"), null, null);
            }
        }

        /// <summary>
        /// Works like replaceFirstMatch but at the end of the value: at most one trailing pattern
        /// is replaced. For example, suffix "aux" turns "fileAUX" into "file_".
        /// </summary>
        internal static string replaceLastMatch(string i_targetValue, List<string> i_postCheckStringsAll, string i_replaceString)
        {
            try
            {
                s_logger.LogFunctionStart("CDtReplaceStringUtility." + CIwLogger.GetMethodName("replaceLastMatch"), null, null);
                string resultValue = i_targetValue;

                foreach (string postCheck in i_postCheckStringsAll)
                {
                    if (resultValue.EndsWith(postCheck, StringComparison.OrdinalIgnoreCase) == true)
                    {
                        // LastIndexOf locates the occurrence that EndsWith matched, at the length
                        // minus the pattern length, rather than an earlier copy of the pattern.
                        int targetIndex = resultValue.LastIndexOf(postCheck, StringComparison.OrdinalIgnoreCase);
                        if (targetIndex >= 0)
                        {
                            resultValue = resultValue.Substring(0, targetIndex) + i_replaceString + resultValue.Substring(targetIndex + postCheck.Length);
                            break;
                        }
                    }
                }
                return resultValue;
            }
            finally
            {
                s_logger.LogFunctionEnd("CDtReplaceStringUtility." + CIwLogger.GetMethodName("replaceLastMatch"), null, null);
            }
        }

        /// <summary>
        /// Replaces the whole value with the replacement when it equals any entry with case
        /// ignored; otherwise the value is returned unchanged.
        /// </summary>
        internal static string replacePerfectMatch(string i_targetValue, List<string> i_perfCheckStringsAll, string i_replaceString)
        {
            try
            {
                s_logger.LogFunctionStart("CDtReplaceStringUtility." + CIwLogger.GetMethodName("replacePerfectMatch"), null, null);
                string resultValue = i_targetValue;

                // 文字列の置換を行う
                foreach (string perfectCheck in i_perfCheckStringsAll)
                {
                    if (resultValue.Equals(perfectCheck, StringComparison.OrdinalIgnoreCase) == true)
                    {
                        resultValue = i_replaceString;
                        break;
                    }
                }
                return resultValue;
            }
            finally
            {
                s_logger.LogFunctionEnd("CDtReplaceStringUtility." + CIwLogger.GetMethodName("replacePerfectMatch"), null, null);
            }
        }

        // .NETの置換を大文字小文字を区別しない指定に対応(A,a はStringType.OrdinalIgnoreCa指定でもaが"_"となる)
        private static string stringReplace(string i_targetValue, string i_beforeValue, string i_afterValue)
        {
            try
            {
                s_logger.LogFunctionStart("CDtReplaceStringUtility." + CIwLogger.GetMethodName("stringReplace"), null, null);
                // The ordinal ignore-case option compares characters by code with case ignored,
                // not by culture-sensitive linguistic rules.
                CompareInfo compareInfo = CultureInfo.InvariantCulture.CompareInfo;
                CompareOptions compareOptions = CompareOptions.OrdinalIgnoreCase;

                // 置き換え処理
                int length = i_targetValue.Length;
                // afterLen holds the length of the text being searched for, which is how far the
                // scan skips past each match.
                int afterLen = i_beforeValue.Length;
                System.Text.StringBuilder sb = new System.Text.StringBuilder(length);

                int index = 0;
                int next = -1;
                do
                {
                    // The search starts at index, so matches never overlap and inserted
                    // replacement text is never rescanned.
                    next = compareInfo.IndexOf(i_targetValue, i_beforeValue, index, compareOptions);
                    if (next < 0)
                    {
                        // Copies the untouched tail after the last match, or the whole value when
                        // nothing matched.
                        sb.Append(i_targetValue.Substring(index));
                        // 単語が見つからないときはループを抜ける
                        break;
                    }
                    else
                    {
                        // next番目まで取り出し
                        sb.Append(i_targetValue.Substring(index, next - index));
                        // 指定した置換文字列を取り出し
                        sb.Append(i_afterValue);
                    }
                    // Example: replacing "x" in "aXbxc" finds 1, then 3, giving "a_b_" with index
                    // 4; the failed third search appends "c", for "a_b_c". When a match ends at
                    // the string's end, index equals length and the loop stops with nothing left
                    // to copy.
                    index = next + afterLen;
                } while (index < length);

                return sb.ToString();
            }
            finally
            {
                s_logger.LogFunctionEnd("CDtReplaceStringUtility." + CIwLogger.GetMethodName("stringReplace"), null, null);
            }
        }
        #endregion
    }
}
