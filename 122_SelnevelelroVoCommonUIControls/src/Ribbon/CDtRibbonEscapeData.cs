/*
 * Holds one app-wide set of tab, group and control IDs in three mutable string collections. The
 * single instance is created when the type is initialized, and callers read and fill the
 * collections through Instance. The properties can't be reassigned from outside, so every caller
 * works on the same collection objects.
 */
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// リボンのカスタマイズ・クイックアクセスツールバーの対象外（エスケープ）とするタブ・グループ・コントロールのIDを保持するクラス。
    /// アプリケーションで一つのインスタンスを共有します。
    /// </summary>
    public sealed class CDtRibbonEscapeData
    {
        #region メンバ変数
        /// <summary>
        /// 唯一のインスタンス
        /// </summary>
        private static readonly CDtRibbonEscapeData s_instance = new CDtRibbonEscapeData();
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ（インスタンスは <see cref="Instance"/> からのみ取得）
        /// </summary>
        private CDtRibbonEscapeData()
        {
            // The collections start empty, never null, so callers can Add or test Contains right
            // away.
            this.EscapeTabIds = new Collection<string>();
            this.EscapeGroupIds = new Collection<string>();
            this.EscapeControlIds = new Collection<string>();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 共有インスタンス
        /// </summary>
        public static CDtRibbonEscapeData Instance
        {
            // Always returns the same object, built by the static field initializer.
            get { return s_instance; }
        }

        /// <summary>
        /// 対象外とするタブのIDリスト
        /// </summary>
        public Collection<string> EscapeTabIds { get; private set; }

        /// <summary>
        /// 対象外とするグループのIDリスト
        /// </summary>
        public Collection<string> EscapeGroupIds { get; private set; }

        /// <summary>
        /// 対象外とするコントロールのIDリスト
        /// </summary>
        public Collection<string> EscapeControlIds { get; private set; }
        #endregion
    }
}
