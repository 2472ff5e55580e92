/*
 * Builds a regular-expression string that splits a file name into up to three parts at a separator
 * and names the part at the chosen position with the fax send key. It fills one template per part
 * and then substitutes the separator placeholders.
 */
using System;
using System.Globalization;
using System.Text;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Configuration.SystemSettingsCommon
{
    /// <summary>
    /// Create RegularExpression
    /// 区切り文字の指定した位置のデータを抽出する正規表現を作る
    /// </summary>
    public static class CDtRegularExpression
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("SCL");

        /// <summary>
        /// 区切り文字の指定した位置のデータを抽出する正規表現を作る
        /// </summary>
        /// <param name="i_documentNamePosition">The i_document name position.</param>
        /// <param name="i_splitCharacter">The i_split character.</param>
        /// <param name="i_faxSendKey">The i_fax send key.</param>
        /// <returns>
        /// 正規表現
        /// </returns>
        public static string CreateRegularExpression(int i_documentNamePosition, string i_splitCharacter, string i_faxSendKey)
        {
            try
            {
                StringBuilder stb = new StringBuilder();

                // For position 2, separator "_" and key "Key" the result is
                // ^((?<splitName1>[^_]+)|)(_(?<Key>[^_]+)|_|)(_(?<splitName3>[^$]+)|). A position
                // outside 1 to 3 names no group with the key.
                for (int splitnum = 1; splitnum <= 3; splitnum++)
                {
                    string description = "(ReplaceSplitCharacter1(?<ReplaceName>[^ReplaceSplitCharacter2]+)OrMatch)";

                    if (splitnum == 1)
                    {
                        stb.Append("^");
                        description = description.Replace("OrMatch", "|");
                        description = description.Replace("ReplaceSplitCharacter1", "");
                    }

                    if (splitnum == 3)
                    {
                        description = description.Replace("OrMatch", "|");
                        // The last part matches any characters but '$', so it takes the rest of
                        // the name, further separators included.
                        description = description.Replace("ReplaceSplitCharacter2", "$");
                    }
                    else
                    {
                        // Only part 2 still holds OrMatch here, because part 1 replaced it above.
                        // The extra alternative lets a bare separator stand for an empty middle
                        // part.
                        description = description.Replace("OrMatch", "|ReplaceSplitCharacter3|");
                    }

                    if (splitnum == i_documentNamePosition)
                    {
                        stb.Append(description.Replace("ReplaceName", i_faxSendKey));
                    }
                    else
                    {
                        stb.Append(description.Replace("ReplaceName", "splitName" + splitnum.ToString(CultureInfo.InvariantCulture)));
                    }
                }

                // The separator is inserted unescaped, both outside and inside character classes.
                stb.Replace("ReplaceSplitCharacter1", i_splitCharacter);
                stb.Replace("ReplaceSplitCharacter2", i_splitCharacter);
                stb.Replace("ReplaceSplitCharacter3", i_splitCharacter);

                return stb.ToString();
            }
            catch (ArgumentException ae)
            {
                s_logger.LogError("DocumentNamePosition：{0} SplitCharacter：{1} FaxSendKey：{2} 詳細エラー内容：{3}", i_documentNamePosition, i_splitCharacter, i_faxSendKey, ae.Message);

                // On ArgumentException the inputs are logged and an empty string is returned
                // instead of a pattern.
                return string.Empty;
            }
        }
    }
}
