/*
 * A plain data holder for one macro choice: the text inserted by the insert button, the text shown
 * in the list, the macro text itself, and whether it is a page macro. The properties raise no
 * change notification and start null, because the constructor sets nothing.
 */
using System.Globalization;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>
    /// マクロ選択アイテムが持つデータオブジェクトクラス
    /// </summary>
    public class CDtHeaderFooterMacroItemData
    {
        /// <summary>
        /// 挿入ボタン選択時の挿入字句を取得もしくは設定する。
        /// </summary>
        public string InsertButtonSelectText { get; set; }

        /// <summary>
        /// 一覧に表示する文字列を取得もしくは設定する。
        /// </summary>
        public string DisplayText { get; set; }

        /// <summary>
        /// 挿入するマクロの字句を取得もしくは設定する。
        /// </summary>
        public string MacroText { get; set; }

        /// <summary>
        /// ページ種別のマクロかどうかを取得もしくは設定する。
        /// </summary>
        public bool IsPageMacro { get; set; }

        /// @name 生成と消滅
        /// @{

        /// <summary>
        /// クラスのデフォルトコンストラクタ。
        /// </summary>
        public CDtHeaderFooterMacroItemData()
        {
        }

        /// @}

        /// <summary>
        /// 表示文字列を取得する。
        /// </summary>
        /// <returns>表示文字列。</returns>
        public override string ToString()
        {
            // Null properties format as empty text, so a fresh instance prints
            // "InsertButtonSelectText:, DisplayText:, MacroText:, IsPageMacro:False".
            return string.Format(CultureInfo.CurrentCulture, "InsertButtonSelectText:{0}, DisplayText:{1}, MacroText:{2}, IsPageMacro:{3}", this.InsertButtonSelectText, this.DisplayText, this.MacroText, this.IsPageMacro);
        }
    }
}
