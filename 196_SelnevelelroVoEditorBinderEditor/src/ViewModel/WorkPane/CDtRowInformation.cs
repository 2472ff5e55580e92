using System;
using Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    /// 行の情報を保持するクラスです。
    /// </summary>
    internal class CDtRowInformation : IDtArea
    {
        #region プロパティ

        /// <summary>
        /// 行の領域の矩形情報を取得または設定します。
        /// </summary>
        /// <value>
        /// 行の領域の矩形情報
        /// </value>
        public System.Windows.Rect Rect { get; set; }

        /// <summary>
        /// 行番号を取得または設定します。
        /// </summary>
        /// <value>
        /// 行番号
        /// </value>
        internal Int32 Index { get; set; }

        /// <summary>
        /// 行に含まれる項目数を取得または設定します。
        /// </summary>
        /// <value>
        /// 行に含まれる項目数
        /// </value>
        internal Int32 ItemCount { get; set; }

        /// <summary>
        /// 垂直方向に中央揃えで配置するかを取得または設定します。
        /// </summary>
        /// <value>
        /// 垂直方向に中央揃えで配置するかを表します。
        /// </value>
        internal Boolean IsVerticalCentering { get; set; }

        /// <summary>
        /// 水平方向に中央揃えで配置するかを取得または設定します。
        /// </summary>
        /// <value>
        /// 水平方向に中央揃えで配置するかを表します。
        /// </value>
        internal Boolean IsHorizontalCentering { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtRowInformation()
        {
        }

        #endregion

        /// <summary>
        /// 文字列に変換します
        /// </summary>
        /// <returns>文字列に変換した値</returns>
        public override string ToString()
        {
            // Lists every property on one line, so that rows with the same Rect can be told apart
            // by index, item count and centering flags.
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("Base: ").Append(base.ToString());
            // Rect is appended through its own ToString, so the row area appears in full next to
            // the index and centering flags of the row.
            builder.Append(" Rect: ").Append(this.Rect);
            builder.Append(" Index: ").Append(this.Index);
            builder.Append(" ItemCount: ").Append(this.ItemCount);
            builder.Append(" IsVerticalCentering: ").Append(this.IsVerticalCentering);
            builder.Append(" IsHorizontalCentering: ").Append(this.IsHorizontalCentering);
            return builder.ToString();
        }
    }
}
