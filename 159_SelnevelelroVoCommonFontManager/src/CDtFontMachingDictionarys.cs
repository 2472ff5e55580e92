/*
 * Bundles two string-keyed dictionaries as settable properties: one maps keys to
 * CDtFontMatchingData objects and the other maps keys to integers.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.Common.FontManager
{
    /// <summary>
    /// マッチング結果格納[<see cref="CDtFontMatchingData"/>のコレクションへのインデックス]
    /// </summary>
    internal class CDtFontMachingDictionarys
    {
        /// <summary>
        /// マッチング情報
        /// </summary>
        public Dictionary<string, CDtFontMatchingData> FontMatchingList { get; set; }

        /// <summary>
        /// マッチング結果
        /// </summary>
        public Dictionary<string, int> FontMatchingIndexList { get; set; }

        /// <summary>
        /// コンストラクタ(デフォルトコンストラクタ)
        /// </summary>
        public CDtFontMachingDictionarys()
        {
            // Both dictionaries are null after construction, so a caller must assign them before
            // any lookup or enumeration.
            this.FontMatchingList = null;
            this.FontMatchingIndexList = null;
        }

        /// <summary>
        /// データ内容を文字列で返します。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            // The dictionaries are formatted by their type names, so this text does not show their
            // entries.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", nameof(FontMatchingList), this.FontMatchingList);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", nameof(FontMatchingIndexList), this.FontMatchingIndexList);
            return sb.ToString();
        }
    }
}
