/*
 * Computes a bool for a multi-binding from three values: the current pane type, the file list's
 * selected items, and the navigation node's IsMonitorSettingFolder flag. When the file list pane
 * is current, the result is the IsMonitorSettingFolder of the single selected item, if that item
 * implements IDtMonitorTargetViewItem. Otherwise the flag at index 2 is read as a bool. Missing or
 * wrongly typed values collapse to false.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// フォルダモニタメニューのチェック状態を求めるコンバータ
    /// <para>値の順：現在のペイン、ファイルリストの選択アイテム、ナビゲーションの選択ノードの IsMonitorSettingFolder。ファイルリストペインでは選択したフォルダ一つの設定、それ以外ではナビゲーションの選択ノードの設定を返す。</para>
    /// </summary>
    public class CDtItemToMonitorFolderCheckedConverter : IMultiValueConverter
    {
        /// <summary>
        /// 現在のペイン、ファイルリストの選択アイテム、ナビゲーションの選択ノードのフラグから値を求める。
        /// </summary>
        /// <param name="i_values">バインディングの値</param>
        /// <param name="i_targetType">変換先の型</param>
        /// <param name="i_parameter">パラメータ（未使用）</param>
        /// <param name="i_culture">カルチャ（未使用）</param>
        /// <returns>変換結果</returns>
        public object Convert(object[] i_values, Type i_targetType, object i_parameter, CultureInfo i_culture)
        {
            // While the file list is current, the navigation flag at index 2 is ignored even when
            // it is true.
            if (isFileListPane(i_values))
            {
                IDtMonitorTargetViewItem target = getFileListTarget(i_values) as IDtMonitorTargetViewItem;
                // A selected item that does not implement IDtMonitorTargetViewItem gives false, as
                // does an empty or multiple selection.
                return target != null && target.IsMonitorSettingFolder;
            }
            // For example, {Navigation, null, true} gives true, while {Navigation, null} gives
            // false because index 2 is missing.
            return getFlag(i_values, 2);
        }

        /// <summary>
        /// 逆変換は行わない
        /// </summary>
        /// <param name="i_value">値</param>
        /// <param name="i_targetTypes">変換先の型</param>
        /// <param name="i_parameter">パラメータ</param>
        /// <param name="i_culture">カルチャ</param>
        /// <returns>常に null（バインディングは一方向）</returns>
        public object[] ConvertBack(object i_value, Type[] i_targetTypes, object i_parameter, CultureInfo i_culture)
        {
            // Returning null means nothing is written back to the sources.
            return null;
        }

        /// <summary>
        /// ファイルリストペインが現在のペインで、選択アイテムが一つの場合にそのアイテムを返す
        /// </summary>
        /// <param name="i_values">バインディングの値</param>
        /// <returns>対象のアイテム（ファイルリストペイン以外では null）</returns>
        private static object getFileListTarget(object[] i_values)
        {
            // The pane check is repeated so the helper holds on its own; fewer than two values
            // also gives null.
            if (i_values == null || i_values.Length < 2 || !(i_values[0] is DtPaneType) || !DtPaneType.FileList.Equals((DtPaneType)i_values[0]))
            {
                return null;
            }
            IList items = i_values[1] as IList;
            // Only a single selection counts; zero items, several items, or a value that is not an
            // IList all give null.
            return (items != null && items.Count == 1) ? items[0] : null;
        }

        /// <summary>
        /// ファイルリストペインが現在のペインか
        /// </summary>
        /// <param name="i_values">バインディングの値</param>
        /// <returns>真：ファイルリストペイン</returns>
        private static bool isFileListPane(object[] i_values)
        {
            // Index 0 must be a boxed DtPaneType; null or any other type gives false.
            return i_values != null && i_values.Length > 0 && (i_values[0] is DtPaneType) && DtPaneType.FileList.Equals((DtPaneType)i_values[0]);
        }

        /// <summary>
        /// バインディングの値を bool として取得する（取得できない値は偽）
        /// </summary>
        /// <param name="i_values">バインディングの値</param>
        /// <param name="i_index">位置</param>
        /// <returns>値</returns>
        private static bool getFlag(object[] i_values, int i_index)
        {
            // An index past the end, null, or a value that is not a bool gives false.
            return i_values != null && i_values.Length > i_index && (i_values[i_index] is bool) && (bool)i_values[i_index];
        }
    }
}
