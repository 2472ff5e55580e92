/*
 * Picks a list column header's DataTemplate from three bound values: the descending flag, whether
 * this column is the sort column, and the header style. The templates are looked up by key on the
 * CDtCommonListView passed as the converter parameter. Each is cached in a field after its first
 * lookup, so later calls reuse it without searching resources again. Icon-style headers have
 * separate up, down and default templates. Normal-style headers have only up and down, and return
 * null when not sorted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// ソート情報に応じてヘッダーのテンプレートを決定する
    /// </summary>
    public class CDtColumnHeaderTemplateConverter : IMultiValueConverter
    {
        #region フィールド

        /// <summary>
        /// HeaderTemplateArrowUpTemplate
        /// </summary>
        private DataTemplate m_headerTemplateArrowUpTemplate;

        /// <summary>
        /// HeaderTemplateArrowDownTemplate
        /// </summary>
        private DataTemplate m_headerTemplateArrowDownTemplate;

        /// <summary>
        /// IconHeaderTemplateArrowUpTemplate
        /// </summary>
        private DataTemplate m_iconHeaderTemplateArrowUpTemplate;

        /// <summary>
        /// IconHeaderTemplateArrowDownTemplate
        /// </summary>
        private DataTemplate m_iconHeaderTemplateArrowDownTemplate;

        /// <summary>
        /// IconHeaderTemplateDefaultTemplate
        /// </summary>
        private DataTemplate m_iconHeaderTemplateDefaultTemplate;

        #endregion

        #region privateメソッド

        /// <summary>
        /// Windows.Dataの要求に応じてソースオブジェクトの値を変更して Windows.Data の ターゲットオブジェクトに精製して渡します
        /// </summary>
        /// <param name="values">MultiBinding によって作成された値の配列</param>
        /// <param name="targetType">一致するターゲットの型</param>
        /// <param name="parameter">コンバートパラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>コンバートした値</returns>
        public object Convert(
            object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Until all three bindings have produced real values, the header gets no template.
            // This avoids the unboxing casts below failing on UnsetValue.
            if (values == null || values.Length != 3 ||
                values[0] == DependencyProperty.UnsetValue ||
                values[1] == DependencyProperty.UnsetValue ||
                values[2] == DependencyProperty.UnsetValue)
            {
                return null;
            }

            // When the parameter is not a CDtCommonListView, no lookups run, and uncached
            // templates are returned as null.
            CDtCommonListView tmpView = parameter as CDtCommonListView;

            // ADescendingのフラグ
            bool tmpIsDescending = (bool)values[0];
            // ソートヘッダー情報
            bool tmpIsSortHeader = (bool)values[1];
            // ヘッダースタイル
            DtHeaderStyle tmpHeaderStyle = (DtHeaderStyle)values[2];

            if (DtHeaderStyle.Icon.Equals(tmpHeaderStyle))
            {
                // アイコンスタイルの場合
                if (this.m_iconHeaderTemplateArrowUpTemplate == null && tmpView != null)
                {
                    // FindResource throws if the key cannot be found from the view, so these keys
                    // must exist in its resource scope.
                    this.m_iconHeaderTemplateArrowUpTemplate = tmpView.FindResource("IconHeaderTemplateArrowUp") as DataTemplate;
                }
                if (this.m_iconHeaderTemplateArrowDownTemplate == null && tmpView != null)
                {
                    this.m_iconHeaderTemplateArrowDownTemplate = tmpView.FindResource("IconHeaderTemplateArrowDown") as DataTemplate;
                }
                if (this.m_iconHeaderTemplateDefaultTemplate == null && tmpView != null)
                {
                    this.m_iconHeaderTemplateDefaultTemplate = tmpView.FindResource("IconHeaderTemplateDefault") as DataTemplate;
                }

                if (tmpIsSortHeader)
                {
                    // ソートのヘッダーの場合のみ矢印を表示
                    if (tmpIsDescending == true)
                    {
                        // A descending sort shows the ArrowUp template and an ascending one the
                        // ArrowDown template. For example, values {true, true, Icon} return
                        // IconHeaderTemplateArrowUp.
                        return this.m_iconHeaderTemplateArrowUpTemplate;
                    }
                    else
                    {
                        return this.m_iconHeaderTemplateArrowDownTemplate;
                    }
                }
                else
                {
                    // In icon style, non-sorted columns still get a template, so the icon header
                    // keeps its layout.
                    return this.m_iconHeaderTemplateDefaultTemplate;
                }
            }
            else
            {
                // 通常スタイルの場合
                if (this.m_headerTemplateArrowUpTemplate == null && tmpView != null)
                {
                    this.m_headerTemplateArrowUpTemplate = tmpView.FindResource("HeaderTemplateArrowUp") as DataTemplate;
                }
                if (this.m_headerTemplateArrowDownTemplate == null && tmpView != null)
                {
                    this.m_headerTemplateArrowDownTemplate = tmpView.FindResource("HeaderTemplateArrowDown") as DataTemplate;
                }

                if (tmpIsSortHeader)
                {
                    // ソートのヘッダーの場合のみ矢印を表示
                    if (tmpIsDescending == true)
                    {
                        return this.m_headerTemplateArrowUpTemplate;
                    }
                    else
                    {
                        return this.m_headerTemplateArrowDownTemplate;
                    }
                }
                else
                {
                    // In normal style, a non-sorted column gets no template, and the header falls
                    // back to its default content.
                    return null;
                }
            }
        }

        /// <summary>
        /// Windows.Dataの変換に関する呼び出し
        /// </summary>
        /// <param name="value">ターゲットの値</param>
        /// <param name="targetTypes">戻りタイプの期待するソース</param>
        /// <param name="parameter">コンバートパラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>没</returns>
        public object[] ConvertBack(
            object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // A template cannot be mapped back to sort state, so reverse conversion is
            // unsupported.
            throw new NotSupportedException();
        }

        #endregion
    }
}
