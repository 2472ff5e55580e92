/*
 * Holds the left, right, top and bottom positions for header and footer text as whole numbers, so
 * fractions of a unit cannot be expressed; CDtBatesNumberHeaderFooterSettings refers to one
 * through its Margin property.
 */
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// ベイツ付加表示設定 ヘッダフッタ余白クラス
    /// </summary>
    public class CDtBatesNumberHeaderFooterMargin
    {
        /// <summary>
        /// ヘッダ、フッタ 左端位置を取得し、設定します。（単位：mm）
        /// </summary>
        public int Left { get; set; }

        /// <summary>
        /// ヘッダ、フッタ 右端位置を取得し、設定します。（単位：mm）
        /// </summary>
        public int Right { get; set; }

        /// <summary>
        /// ヘッダ、フッタ 上端位置を取得し、設定します。（単位：mm）
        /// </summary>
        public int Top { get; set; }

        /// <summary>
        /// ヘッダ、フッタ 下端位置を取得し、設定します。（単位：mm）
        /// </summary>
        public int Bottom { get; set; }

        /// <summary>
        /// 既定のコンストラクタ。
        /// CDtBatesNumberHeaderFooterMargin クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtBatesNumberHeaderFooterMargin()
        {
            // All four start at 0, and no setter checks for negative values, so any int may be
            // stored.
            this.Left = 0;
            this.Right = 0;
            this.Top = 0;
            this.Bottom = 0;
        }

        /// <summary>
        /// パラメータを文字列化したオブジェクトを返します。
        /// </summary>
        /// <returns>パラメータが設定された文字列オブジェクト</returns>
        public override string ToString()
        {
            // Being int, the values print without a decimal part, e.g. Left: 10, Right: 10, Top:
            // 5, Bottom: 5.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Left: {0}", this.Left);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Right: {0}", this.Right);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Top: {0}", this.Top);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Bottom: {0}", this.Bottom);

            return sb.ToString();
        }
    }
}
