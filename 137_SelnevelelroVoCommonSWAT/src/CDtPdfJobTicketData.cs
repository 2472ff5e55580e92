/*
 * Holds the searchable-PDF ticket settings, skew and orientation correction, on top of the base
 * file and language lists; the factory passes it to the searchable-PDF XML maker.
 */
using System.Globalization;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// 文字付きPDFジョブに必要なチケットデータです。
    /// </summary>
    public class CDtPdfJobTicketData : CDtJobTicketData
    {
        /// <summary>
        /// 傾き補正を実行するかどうかの情報を取得、設定します。
        /// </summary>
        public bool IsSkewCorrection { get; set; }

        /// <summary>
        /// 向き補正を実行するかどうかの情報を取得、設定します。
        /// </summary>
        public bool IsOrientationCorrection { get; set; }

        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        public CDtPdfJobTicketData()
        {
        }

        /// <summary>
        /// 現在のオブジェクトの文字列表現を返します。
        /// </summary>
        /// <returns>文字列。</returns>
        public override string ToString()
        {
            // Adds the two correction flags after the base text with its file and language lists.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "IsSkewCorrection", this.IsSkewCorrection,
                "IsOrientationCorrection", this.IsOrientationCorrection);
        }

        /// <summary>
        /// 現在のオブジェクトの複製を返します。
        /// </summary>
        /// <returns>複製後のオブジェクト。</returns>
        public override object Clone()
        {
            // IsSkewCorrection isn't assigned here but still carries over, because the base Clone
            // starts from MemberwiseClone, which copies every field of the runtime type.
            var copyObj = base.Clone() as CDtPdfJobTicketData;
            copyObj.IsOrientationCorrection = this.IsOrientationCorrection;
            return copyObj;
        }
    }
}
