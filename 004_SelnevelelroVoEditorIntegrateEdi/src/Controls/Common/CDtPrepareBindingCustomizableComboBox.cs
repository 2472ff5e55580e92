/*
 * A ComboBox subclass that routes its container preparation through a static helper. For each
 * item, the helper swaps in a new Separator when the data reports IsSeparator, and then calls the
 * base preparation with the swapped item. After that, it clears the container's content template
 * for separators. It also copies IsEnabled onto the ComboBoxItem from data that implements the
 * enable interface.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Controls.Common
{
    /// <summary>
    /// バインディング用のコンボボックスの共通処理。
    /// </summary>
    public static class CDtPrepareBindingCustomizableComboBox
    {
        #region 公開メンバ関数

        /// <summary>
        /// PrepareContainerForItemOverrideメソッド呼び出し前の処理。
        /// </summary>
        /// <param name="i_element">コンテナ対象になる要素。</param>
        /// <param name="i_item">コンテナにアイテム。</param>
        /// <param name="i_prepareContainerForItem">PrepareContainerForItemOverrideメソッド呼び出しデリゲート。</param>
        internal static void PrepareContainerForItem(DependencyObject i_element, object i_item, PrepareContainerForItemOverrideDelegate i_prepareContainerForItem)
        {
            object addItem = i_item;

            bool isSeparator = false;
            Separator separator = null;

            if (null != i_item)
            {
                IBindingSeparatorComboBoxData bindingSeparatorComboBoxData = i_item as IBindingSeparatorComboBoxData;

                // Both checks are needed: data that does not implement the interface, or that
                // reports false, stays a normal item.
                if (null != bindingSeparatorComboBoxData && bindingSeparatorComboBoxData.IsSeparator)
                {
                    isSeparator = true;
                }

                if (isSeparator)
                {
                    separator = new Separator();
                    // The Separator replaces the data as the item passed to the base preparation,
                    // so the container shows the separator and not the data.
                    addItem = separator;
                }
            }

            //コンテナへの追加をベースクラスの実行に任せる
            i_prepareContainerForItem(i_element, addItem);

            //セパレータアイテムの場合は、テキストを表示しない。
            ComboBoxItem comboBoxItem = i_element as ComboBoxItem;

            if (isSeparator && null != comboBoxItem)
            {
                // This is cleared after the base call, since the base preparation would otherwise
                // set the template again.
                comboBoxItem.ContentTemplate = null;
            }

            // The original item is checked here, not the Separator, so a separator's data can also
            // carry the enabled state.
            IDtBindingCustomizeEnabledComboBoxData isEnabledData = i_item as IDtBindingCustomizeEnabledComboBoxData;

            if (null != isEnabledData && null != comboBoxItem)
            {
                // This is applied only to ComboBoxItem containers; other container types keep
                // their own state.
                comboBoxItem.IsEnabled = isEnabledData.IsEnabled;
            }
        }
        #endregion
    }

    /// <summary>
    /// バインディング用のコンボボックス。
    /// </summary>
    public class CDtBindingCustomizableComboBox : ComboBox
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtBindingCustomizableComboBox()
        {
        }

        #endregion

        #region 公開メンバ関数

        /// <summary>
        /// インスタンス文字列情報を取得します。
        /// </summary>
        /// <returns>インスタンス情報を含んだ文字列。</returns>
        public override string ToString()
        {
            return string.Format(null, "Base: {0}", base.ToString());
        }
        #endregion
        #region 非公開メンバ関数

        /// <summary>
        /// 項目のコンテナとしてコントロールをカスタマイズするためのコードを前もって実行します。
        /// </summary>
        /// <param name="element">コンテナとして使用するように指定されたコントロール。</param>
        /// <param name="item">コントロールに追加するアイテム。</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // The base method is passed as a delegate so the helper can run its own steps before
            // and after it.
            CDtPrepareBindingCustomizableComboBox.PrepareContainerForItem(element, item, base.PrepareContainerForItemOverride);
        }
        #endregion

    }


}
