/*
 * Holds one paper entry of the scan settings list: a display name, a PaperKind, and integer width
 * and height, compared by value. Equals requires all four properties to match, while GetHashCode
 * combines only the kind and the two sizes.
 */
namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common
{
    using System;
    using System.Drawing.Printing;

    /// <summary>
    /// インポート用紙
    /// </summary>
    public class CDtImportPaper
    {
        /// <summary>
        /// パラメータ指定なしコンストラクタ
        /// </summary>
        public CDtImportPaper()
        {
            // The parameterless form describes a Custom paper named "Custom" with zero width and
            // height.
            this.PaperID = PaperKind.Custom;
            this.PaperName = PaperKind.Custom.ToString();
            this.Width = 0;
            this.Height = 0;
        }

        /// <summary>
        /// 全パラメータ指定コンストラクタ
        /// </summary>
        /// <param name="i_paperName">用紙名</param>
        /// <param name="i_paperID">PageKind</param>
        /// <param name="i_width">幅</param>
        /// <param name="i_hight">高さ</param>
        public CDtImportPaper(string i_paperName, PaperKind i_paperID, int i_width, int i_hight)
        {
            this.PaperID = i_paperID;
            this.PaperName = i_paperName;
            this.Width = i_width;
            this.Height = i_hight;
        }

        /// <summary>
        /// 用紙のPaperKind
        /// </summary>
        public PaperKind PaperID { get; set; }

        /// <summary>
        /// 用紙名
        /// </summary>
        public string PaperName { get; set; }

        /// <summary>
        /// 幅
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 高さ
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 等値判定処理。
        /// </summary>
        /// <param name="obj">比較されるオブジェクト。</param>
        /// <returns>オブジェクトが等しいと判定した場合はtrue、それ以外はfalse。</returns>
        public override bool Equals(object obj)
        {
            bool isEquals = false;

            // オブジェクトがnullではないかつ同じ型の場合のみ判定
            CDtImportPaper comparisonObj = obj as CDtImportPaper;
            // Any object that is not a CDtImportPaper, including null, is unequal. Names are
            // compared ordinally and case-sensitively through string.Equals, and two null names
            // count as equal.
            if (comparisonObj != null)
            {
                isEquals = true;

                // メンバーを比較
                if (isEquals && this.PaperID != comparisonObj.PaperID)
                {
                    isEquals = false;
                }

                if (isEquals && !string.Equals(this.PaperName, comparisonObj.PaperName))
                {
                    isEquals = false;
                }

                if (isEquals && this.Height != comparisonObj.Height)
                {
                    isEquals = false;
                }

                if (isEquals && this.Width != comparisonObj.Width)
                {
                    isEquals = false;
                }
            }

            return isEquals;
        }

        /// <summary>
        /// ハッシュコードを生成して返却。
        /// </summary>
        /// <returns>ハッシュコード。</returns>
        public override int GetHashCode()
        {
            // PaperName is left out of the hash. Equal objects still get equal hashes, because
            // Equals also requires matching kind, width and height. XOR ignores the order of width
            // and height, so 210 by 297 and 297 by 210 of the same kind hash alike.
            int hash = 0;

            // 値型
            hash ^= this.PaperID.GetHashCode();
            hash ^= this.Width.GetHashCode();
            hash ^= this.Height.GetHashCode();

            return hash;
        }
    }
}
