/*
 * User control that pairs a color combo box with a button that opens CDtColorSelectDialog. It
 * exposes the color list, the selected color and the custom palette as dependency properties. The
 * button handler seeds the dialog from SelectedItem and CustomColors, and after OK stores the
 * returned palette and looks up the chosen color in the combo box's list by ARGB value. A match is
 * selected; otherwise a custom color item is appended, replacing any custom item already at the
 * end, and selected. The width properties forward to the inner controls' MinWidth, and TabIndex
 * and access keys pass to those controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using System.Drawing;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// 色選択ペイン
    /// </summary>
    public partial class CDtColorSelectPane : UserControl
    {
        #region 依存プロパティの定義
        /// <summary>
        /// 色の一覧（<see cref="CDtColorItemData"/>のコレクション）を表す依存プロパティ
        /// </summary>
        internal static DependencyProperty ItemsSourceProperty
            = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(CDtColorSelectPane), new FrameworkPropertyMetadata(new ObservableCollection<object>()));

        /// <summary>
        /// 選択されている色を表す依存プロパティ
        /// </summary>
        internal static DependencyProperty SelectedItemProperty
            = DependencyProperty.Register("SelectedItem", typeof(CDtColorItemData), typeof(CDtColorSelectPane), new FrameworkPropertyMetadata());

        /// <summary>
        /// カスタム色情報を表す依存プロパティ
        /// </summary>
        internal static DependencyProperty CustomColorsProperty
            = DependencyProperty.Register("CustomColors", typeof(ReadOnlyCollection<System.Drawing.Color>), typeof(CDtColorSelectPane));
        #endregion 依存プロパティの定義

        #region プロパティ定義
        /// <summary>
        /// 色の一覧（<see cref="CDtColorItemData"/>のコレクション）
        /// </summary>
        /// <remarks>
        /// Initialized with empty collection.
        /// </remarks>
        public IEnumerable ItemsSource
        {
            get
            {
                // Without an assigned value this returns the empty ObservableCollection given as
                // the property's default metadata.
                return (IEnumerable)this.GetValue(ItemsSourceProperty);
            }
            internal set
            {
                this.SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// 選択されている色
        /// </summary>
        public CDtColorItemData SelectedItem
        {
            get
            {
                // Cast of the stored value; it is null when nothing is selected, which the button
                // handler checks before reading Color.
                return (CDtColorItemData)this.GetValue(SelectedItemProperty);
            }
            set
            {
                this.SetValue(SelectedItemProperty, value);
            }
        }

        /// <summary>
        /// カスタム色情報
        /// [ユーザー設定の色] ボックスにカスタム カラー セットを表示した順序で格納する、<see cref="System.Drawing.Color"/> 構造体の配列
        /// </summary>
        public ReadOnlyCollection<System.Drawing.Color> CustomColors
        {
            get
            {
                // No default is registered, so this is null until a palette is assigned, and the
                // dialog then keeps its own palette.
                return (ReadOnlyCollection<System.Drawing.Color>)this.GetValue(CustomColorsProperty);
            }
            internal set
            {
                this.SetValue(CustomColorsProperty, value);
            }
        }

        /// <summary>
        /// 色名コンボボックスの幅。
        /// </summary>
        public double ColorComboBoxWidth
        {
            // Maps to MinWidth rather than Width, so the combo box can still grow wider than this
            // value.
            get { return this.ColorComboBox.MinWidth; }
            set { this.ColorComboBox.MinWidth = value; }
        }
        /// <summary>
        /// カラー選択ボタンの幅。
        /// </summary>
        public double ColorSelectButtonWidth
        {
            // Like ColorComboBoxWidth, this sets a minimum, not a fixed width.
            get { return this.ColorSelectButton.MinWidth; }
            set { this.ColorSelectButton.MinWidth = value; }
        }
        #endregion プロパティ定義

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtColorSelectPane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// テンプレートが適用される時に呼ばれる
        /// </summary>
        public override void OnApplyTemplate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtColorSelectPane.OnApplyTemplate", null);
                base.OnApplyTemplate();
                // Both inner controls take the pane's TabIndex, so keyboard focus reaches them at
                // the pane's place in the tab order.
                this.ColorComboBox.TabIndex = this.TabIndex;
                this.ColorSelectButton.TabIndex = this.TabIndex;
            }
            catch
            {
                CDtDefines.Logger.LogFunctionEnd("CDtColorSelectPane.OnApplyTemplate", null);
            }
        }

        /// <summary>
        /// 文字列表現を返します。
        /// </summary>
        /// <returns>文字列表現を返します。</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ItemsSource: {1} SelectedItem: {2} CustomColors: {3}", base.ToString(), ItemsSource, SelectedItem, CustomColors);
        }

        /// <summary>
        /// アクセスキーが使われた時に呼び出される
        /// </summary>
        protected override void OnAccessKey(System.Windows.Input.AccessKeyEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtColorSelectPane.OnAccessKey", "Argument1 = {0}", e);
                // An access key aimed at the pane moves keyboard focus to the combo box rather
                // than to the button.
                Keyboard.Focus(ColorComboBox);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtColorSelectPane.OnAccessKey", null);
            }
        }

        #region ハンドラ

        /// <summary>
        /// [カスタマイズ...]ボタンのClickイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの送信元</param>
        /// <param name="i_args">イベント引数</param>
        private void colorSelectButtonClickEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("colorSelectButtonClickEventHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtColorSelectPane.colorSelectButtonClickEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                CDtColorSelectDialog dialog = new CDtColorSelectDialog();
                // Shares the pane's palette reference; on OK the dialog assigns a new collection
                // rather than changing this one.
                dialog.CustomColors = this.CustomColors;
                // With no selection, the dialog's Color stays at its default value.
                if (this.SelectedItem != null)
                    dialog.Color = this.SelectedItem.Color;

                var dialogResult = dialog.ShowDialog();
                // Only a true result continues; false leaves the pane unchanged.
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    this.CustomColors = dialog.CustomColors;

                    //色選択ダイアログの結果を設定
                    System.Drawing.Color selectedColor = dialog.Color;
                    // If the combo box's ItemsSource is not an
                    // ObservableCollection<CDtColorItemData>, the palette is still stored but the
                    // selection is not changed.
                    ObservableCollection<CDtColorItemData> colorObservableCollection = this.ColorComboBox.ItemsSource as ObservableCollection<CDtColorItemData>;
                    if (colorObservableCollection != null)
                    {
                        //色名コンボボックスのドロップダウンリストからの色の取得
                        int selectedIndex = -1;
                        // Colors are compared by ToArgb, so a named color and an unnamed one with
                        // the same channels match. For example, Color.Red and Color.FromArgb(255,
                        // 255, 0, 0) both give 0xFFFF0000.
                        int itemArgb = selectedColor.ToArgb();
                        for (int index = 0; index < colorObservableCollection.Count; index++)
                        {
                            if (itemArgb.Equals(colorObservableCollection[index].Color.ToArgb()))
                            {
                                selectedIndex = index;
                                // When the list holds duplicate colors, the first matching entry
                                // wins.
                                break;
                            }
                        }

                        //ドロップダウンリストに存在しない色の場合
                        if (selectedIndex < 0)
                        {
                            //追加：カスタム色アイテム
                            CDtColorItemData customColorItemData = CDtColorItemData.CreateCustomColorItem(dialog.Color);
                            //カスタム色が項目にあったら削除
                            int lastIndex = colorObservableCollection.Count - 1;
                            // Only the last entry is checked, so at most one custom item is kept
                            // at the end and a new custom color replaces it. The bounds check
                            // handles an empty list.
                            if ((0 <= lastIndex) && colorObservableCollection[lastIndex].IsCustom)
                                colorObservableCollection.RemoveAt(lastIndex);
                            //追加
                            colorObservableCollection.Add(customColorItemData);
                            // The appended custom item is now the last entry, so its index is
                            // Count - 1; for example 8 when the list ends with 9 items.
                            selectedIndex = colorObservableCollection.Count - 1;
                        }

                        //色名コンボボックスで選択されている項目を変更
                        this.ColorComboBox.SelectedIndex = selectedIndex;
                    }
                }
            }
            finally
            {
                // Logged from finally, so the end entry is written even if the dialog or the list
                // update throws.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtColorSelectPane.colorSelectButtonClickEventHandler", null);
            }
        }

        #endregion ハンドラ
    }
}
