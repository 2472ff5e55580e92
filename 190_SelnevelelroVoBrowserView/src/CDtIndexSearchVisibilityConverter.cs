/*
 * Decides whether the index search field is shown from three nullable flags bound through a
 * MultiBinding: the search view state, whether a document is being edited on the MFP, and whether
 * the shown object is an MFP. Convert returns only Visible or Collapsed; ConvertBack always
 * throws.
 */
namespace Selnevel.elroVo.Browser.View
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// インデックス検索の表示制御コンバータ
    /// </summary>
    public class CDtIndexSearchVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter メンバ

        /// <summary>
        /// 条件情報を元に、インデックス検索欄の表示状態を返す。
        /// </summary>
        /// <param name="values">バインド先の値 0:DTの検索画面表示状態(Nullable), 1:MFPで文書編集しているか(Nullable),,2:表示しているオブジェクトはMFPか(Nullable)</param>
        /// <param name="targetType">ターゲットの型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャ情報</param>
        /// <returns>Visibility</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Exactly three values are required; a null array or any other count throws
            // NotSupportedException.
            if (values == null || values.Length != 3)
            {
                throw new NotSupportedException();
            }

            // The as cast yields null for anything that is not a bool, such as an unset binding
            // value, so such inputs count as unknown.
            System.Nullable<bool> isVisibleSearch = values[0] as Nullable<bool>;
            System.Nullable<bool> isEditing = values[1] as Nullable<bool>;
            System.Nullable<bool> isMFP = values[2] as Nullable<bool>;

            if (isVisibleSearch.HasValue && true == isVisibleSearch)
            {
                //インデックス検索文字列欄の表示条件は次の通り（いずれかを満たせばOK）。
                // 1) MFPの場合
                // 2) 文書編集中でない場合
                if (isMFP == true || isEditing == false)
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Convert の逆機能を提供する。
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetTypes">targetTypes</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>変換後の値</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
