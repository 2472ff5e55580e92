/*
 * Multi-value converter that decides whether a ribbon menu item shows as checked by comparing the
 * current print setting item with the item data in the menu item's Header. Stamp items and
 * header/footer items are compared with their own Equals, and any other item is matched by ID. A
 * missing or mistyped input yields null instead of a Boolean.
 */
using System;
using System.Globalization;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
namespace Selnevel.elroVo.Editor.Binder.Editor.Converter
{
    /// <summary>
    /// 選択アイテムが設定されたアイテムか判定するコンバータ
    /// </summary>
    public class CDtSelectedItemIscheckedConverter : IMultiValueConverter
    {
        /// <summary>
        /// 値を変換する。
        /// </summary>
        /// <param name="values">ソース値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">コンバータパラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>変換後の値</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two inputs returns null, and inputs after the second are ignored.
            if ((values == null) || (values.Length < 2))
            {
                return null;
            }

            CDtPrintSettingsBasicItemData targetData = values[0] as CDtPrintSettingsBasicItemData;
            // The first input is the item data to test, and the second must be the RibbonMenuItem
            // itself. If either cast fails, the result is null.
            RibbonMenuItem launchData = values[1] as RibbonMenuItem;
            if ((targetData == null) || (launchData == null))
            {
                return null;
            }

            // The menu item's Header holds its own item data. A header of another type also yields
            // null.
            CDtPrintSettingsBasicItemData settingsData = launchData.Header as CDtPrintSettingsBasicItemData;
            if (settingsData == null)
            {
                return null;
            }

            // スタンプ項目
            CDtStampItemData launchStampData = targetData as CDtStampItemData;
            // The type of the first input decides the branch. Once it is a stamp item, the result
            // is settled here, even when the header is not a stamp item and the cast passes null
            // to Equals.
            if (launchStampData != null)
            {
                if (launchStampData.Equals(settingsData as CDtStampItemData))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // ヘッダー・フッター項目
            CDtHeaderFooterCustomSettingsItemData launchHeaderFooterData = targetData as CDtHeaderFooterCustomSettingsItemData;
            // Same rule for header/footer items, checked only when the first input is not a stamp
            // item.
            if (launchHeaderFooterData != null)
            {
                if (launchHeaderFooterData.Equals(settingsData as CDtHeaderFooterCustomSettingsItemData))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // その他の印刷設定項目
            if (settingsData.ID == targetData.ID)
            {
                // For any other item type, equal IDs compared with == are enough to mark the item
                // checked, whatever its other fields hold.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 値を逆変換する。
        /// </summary>
        /// <param name="value">変換先の型</param>
        /// <param name="targetTypes">変換元の型(未使用)</param>
        /// <param name="parameter">コンバータパラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>変換先値</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Returns null, so clicking the item pushes no value back to the sources.
            return null;
        }
    }
}
