/*
 * Wraps a CDtHeaderFooterMacroItemData in a pane item. The constructor supplies a fresh, empty
 * macro data object, so MacroInfomation starts non-null. The macro data takes no part in the
 * inherited equality or hash.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>
    /// バインディングソースのマクロアイテムが持つデータオブジェクトクラス
    /// </summary>
    public class CDtMacroDataItem : CDtItemData
    {
        /// @name プロパティ
        /// @{

        /// <summary>
        /// マクロ情報を取得する。
        /// </summary>
        public CDtHeaderFooterMacroItemData MacroInfomation { get; set; }

        /// @}

        /// @name 生成と消滅
        /// @{

        /// <summary>
        /// クラスのデフォルトコンストラクタ。
        /// </summary>
        public CDtMacroDataItem()
        {
            // 初期化。
            this.MacroInfomation = new CDtHeaderFooterMacroItemData();
        }

        /// @}

        /// <summary>
        /// 表示文字列を取得する。
        /// </summary>
        /// <returns>表示文字列。</returns>
        public override string ToString()
        {
            // Only the macro data is printed, through its own ToString. The inherited name, ID and
            // key are left out.
            return String.Format(CultureInfo.CurrentCulture, "MacroInfomation:{0}", this.MacroInfomation);
        }
    }
}
