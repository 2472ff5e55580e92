/*
 * Builds the per-property editing rows of a property pane as a side effect of a one-way WPF
 * binding, instead of returning a converted value. Convert checks that the bound pane data and the
 * Grid passed as the converter parameter agree, then hands off to createPropertyControls. That
 * method creates one CDtPropertyItemControl per property on the first call and only refreshes the
 * row named by EditId on later calls. The m_isInitialized flag carries that state between calls.
 * Because of that flag, one converter instance serves one grid, and every control it creates
 * shares a single CDtPropertyItemsControlEventHandler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// 静止画検出結果の結果詳細画面のプロパティ変換クラス
    /// </summary>
    public class CDtCategoryPropertyDataConverter : IValueConverter
    {
        #region フィールド

        /// <summary>
        /// ItemsControlのイベントハンドラ
        /// </summary>
        private CDtPropertyItemsControlEventHandler m_controlEventHandler;

        /// <summary>
        /// 修正プロパティ表示
        /// </summary>
        private bool m_isEditProperty;

        /// <summary>
        /// OneTimeバインドのプロパティ用初期化フラグ
        /// </summary>
        private bool m_isInitialized;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_propertyCheckCommand">プロパティチェック時に実行するコマンド</param>
        /// <param name="i_isEditProperty">修正プロパティ表示</param>
        public CDtCategoryPropertyDataConverter(
            ICommand i_propertyCheckCommand, bool i_isEditProperty)
        {
            this.m_isEditProperty = i_isEditProperty;
            // One handler instance is shared by every item control this converter creates, so the
            // check command given here is the one all rows run.
            this.m_controlEventHandler = new CDtPropertyItemsControlEventHandler();
            this.m_controlEventHandler.PropertyCheckCommand = i_propertyCheckCommand;
        }

        #endregion

        #region privateメソッド

        /// <summary>
        /// Windows.Dataの要求に応じてソースオブジェクトの値を変更して Windows.Data の ターゲットオブジェクトに精製して渡します
        /// </summary>
        /// <param name="value">ソースの値</param>
        /// <param name="targetType">一致するターゲットの型</param>
        /// <param name="parameter">コンバートパラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>コンバートした値</returns>
        public object Convert(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or parameter is treated as a misuse of the converter and throws, unlike
            // a wrong type or mismatched grid below, which only skip the update.
            if (value == null || parameter == null)
            {
                throw new NotSupportedException();
            }

            // プロパティペイン画面のデータ
            CDtPropertyPaneData tmpPropertyPaneData = value as CDtPropertyPaneData;

            // プロパティペイン設定値のGrid
            Grid tmpIndexGrid = parameter as Grid;

            // プロパティをプロパティペイン設定値のGridの数が合わない時
            if (tmpPropertyPaneData == null ||
                tmpIndexGrid == null ||
                tmpIndexGrid.RowDefinitions.Count !=
                    tmpPropertyPaneData.ItemPropertyDataDictionary.Count)
            {
                // The grid must already have exactly one row definition per property. For example,
                // 4 rows against 5 dictionary entries leaves the target untouched.
                return Binding.DoNothing;
            }

            // プロパティペイン設定値コントローラのScroll
            ScrollViewer tmpScrollPropBaseControl = tmpIndexGrid.Parent as ScrollViewer;

            // コントローラが見つからない時
            if (tmpScrollPropBaseControl == null)
            {
                // The grid must sit directly inside a ScrollViewer, which is passed on to each
                // item control.
                return Binding.DoNothing;
            }

            // プロパティ設定値のコントロールを作成
            this.createPropertyControls(
                tmpScrollPropBaseControl, tmpPropertyPaneData, tmpIndexGrid);

            // The binding target receives null; the useful result is the controls added to the
            // grid.
            return null;
        }

        /// <summary>
        /// Places each property at grid row i, column 2, where i is its index in PropertyItemList,
        /// so list order decides row order. After the first full pass, only the row whose id equals
        /// EditId is updated, reusing its existing control.
        /// </summary>
        private void createPropertyControls(
            ScrollViewer i_baseControl,
            CDtPropertyPaneData i_propertyPaneData, 
            Grid i_indexGrid)
        {
            // プロパティ抽出設定データ一覧が拡張プロパティの確認用
            IList<CDtExtractSettingsData> tmpExtractSettingsList =
                CDtExtractManager.Instance.GetSameLibraryPathExtractData(
                    i_propertyPaneData.RootLibraryLocation);

            // The loop index doubles as the grid row number, so this list must line up with the
            // grid's RowDefinitions.
            for (int i = 0; i < i_propertyPaneData.PropertyItemList.Count; i++)
            {
                string tmpId = i_propertyPaneData.PropertyItemList[i];
                CDtItemPropertyInfo tmpItemPropertyInfo = 
                    i_propertyPaneData.ItemPropertyDataDictionary[tmpId];
                // A null entry skips the property, and its row stays empty.
                if (tmpItemPropertyInfo == null)
                {
                    // プロパティ情報なし
                    continue;
                }

                CDtPropertyItemControl tmpPropItemControl = null;

                // After the first pass, only the property being edited is rebuilt. An empty EditId
                // or a non-matching id skips every row.
                if (this.m_isInitialized)
                {
                    if (string.IsNullOrEmpty(i_propertyPaneData.EditId) ||
                        !i_propertyPaneData.EditId.Equals(tmpId))
                    {
                        continue;
                    }

                    // 個別更新処理
                    foreach (object tmpItemChild in i_indexGrid.Children)
                    {
                        CDtPropertyItemControl tmpPropControl = tmpItemChild as CDtPropertyItemControl;
                        // Finds the control already created for this id on the first pass, so an
                        // edit updates it in place instead of stacking a second control in the
                        // same cell.
                        if (tmpPropControl != null && tmpPropControl.PropertyId.Equals(tmpId))
                        {
                            tmpPropItemControl = tmpPropControl;
                            break;
                        }
                    }
                }

                // Reached on the first pass, or when no existing control for the edited id is
                // found in the grid. In either case, a new control is added at row i.
                if (tmpPropItemControl == null)
                {
                    tmpPropItemControl = new CDtPropertyItemControl(this.m_controlEventHandler);
                    tmpPropItemControl.HorizontalAlignment = HorizontalAlignment.Right;
                    tmpPropItemControl.Margin = new Thickness(0d, 5d, 0d, 5d);
                    tmpPropItemControl.SetValue(Grid.RowProperty, i);
                    tmpPropItemControl.SetValue(Grid.ColumnProperty, 2);
                    i_indexGrid.Children.Add(tmpPropItemControl);
                }

                bool tmpIsRegistedProperty = false;
                // A property with no ItemProperty counts as unregistered.
                if (tmpItemPropertyInfo.ItemProperty != null)
                {
                    tmpIsRegistedProperty =
                        CDtExtractManager.IsRegistedPropertyId(tmpExtractSettingsList, tmpItemPropertyInfo.ItemProperty.Item);
                }

                // ここでプロパティ情報による各コントロールの作成
                tmpPropItemControl.GetItemControl(
                    i_baseControl,
                    i_propertyPaneData, 
                    tmpItemPropertyInfo.ItemProperty,
                    "ItemPropertyDataDictionary[" + tmpId + "].ItemProperty", 
                    "ItemPropertyDataDictionary[" + tmpId + "]", 
                    this.m_isEditProperty,
                    tmpIsRegistedProperty);

                tmpPropItemControl.DataContext = i_propertyPaneData;

                // Only the first row of the first pass takes focus. Later edit refreshes leave
                // focus where the user put it.
                if (!this.m_isInitialized && i == 0)
                {
                    // 初回表示時の1個目のプロパティにフォーカスを設定する
                    CDtCustomDateTimePicker tmpDateTimePicker = tmpPropItemControl.ValueControl as CDtCustomDateTimePicker;
                    if (tmpDateTimePicker != null)
                    {
                        // A picker that is not yet loaded cannot focus its inner text box, so
                        // focus is deferred to its Loaded event.
                        if (tmpDateTimePicker.IsLoaded)
                        {
                            tmpDateTimePicker.DateTimeTextBox.Focus();
                        }
                        else
                        {
                            tmpDateTimePicker.Loaded += loadedFocusEventHandler;
                        }
                    }
                    else
                    {
                        tmpPropItemControl.ValueControl.Focus();
                    }
                }
            }

            // Set only after a full pass, so the early returns in Convert leave the converter
            // ready to build every row on its next call.
            this.m_isInitialized = true;
        }

        /// <summary>
        /// Runs when a date picker created on the first pass finishes loading, and moves focus into
        /// its text box.
        /// </summary>
        private void loadedFocusEventHandler(object sender, RoutedEventArgs e)
        {
            CDtCustomDateTimePicker tmpDateTimePicker = sender as CDtCustomDateTimePicker;
            if (tmpDateTimePicker != null && tmpDateTimePicker.DateTimeTextBox != null)
            {
                tmpDateTimePicker.DateTimeTextBox.Focus();
            }
        }

        /// <summary>
        /// Windows.Dataの変換に関する呼び出し
        /// </summary>
        /// <param name="value">ターゲットの値</param>
        /// <param name="targetType">戻りタイプの期待するソース</param>
        /// <param name="parameter">コンバートパラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>没</returns>
        public object ConvertBack(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion is one-way; nothing flows back from the grid to the pane data.
            throw new NotSupportedException();
        }

        #endregion
    }
}
