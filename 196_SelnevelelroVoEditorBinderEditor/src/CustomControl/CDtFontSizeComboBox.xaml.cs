/*
 * Editable combo box for font sizes whose bound Value is a CDtPrintSettingsBasicItemData, matched
 * against Items by its Name string. Typed text is committed on focus loss, on Enter in the text
 * box, or on Enter closing the drop-down. A list item with the same Name is selected; otherwise a
 * new item holding the text is created with the selection cleared, and either one becomes Value.
 * Picking a list item updates Value through SelectionChanged. When Value is set from outside, the
 * property-changed callback shows the matching item or the raw name, and watches the new value for
 * later edits.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// フォントサイズ選択コンボボックス
    /// </summary>
    internal class CDtFontSizeComboBox : ComboBox
    {
    #region 依存プロパティの定義
        /// <summary>
        /// 選択されている値を表す依存プロパティ
        /// </summary>
        public static DependencyProperty ValueProperty
            = DependencyProperty.Register("Value", typeof(CDtPrintSettingsBasicItemData), typeof(CDtFontSizeComboBox), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(valuePropertyChangedCallback)));
        #endregion 依存プロパティの定義

    /// <summary>
    /// 入力可能な文字数の上限
    /// </summary>
        private const int INPUT_TEXT_MAX_LENGTH = 1024;

        #region プロパティの定義

        /// <summary>
        /// 選択されている値
        /// </summary>
        public CDtPrintSettingsBasicItemData Value
        {
            get
            {
                return (CDtPrintSettingsBasicItemData)this.GetValue(ValueProperty);
            }
            set
            {
                this.SetValue(ValueProperty, value);
            }
        }

        #endregion プロパティ定義

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFontSizeComboBox()
        {
            // Editing lets the user type sizes that are not in the list. Text search is off, so
            // typing a prefix such as 1 does not auto-complete to an item such as 10.
            this.IsEditable = true;
            this.IsReadOnly = false;
            this.IsTextSearchEnabled = false;
        }
        /// <summary>
        /// 文字列表現を返します。
        /// </summary>
        /// <returns>文字列表現を返します。</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} Value: {1}", base.ToString(), Value);
        }

        /// <summary>
        /// テンプレートが適用される時に呼ばれる
        /// </summary>
        public override void OnApplyTemplate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtFontSizeComboBox.OnApplyTemplate", null);
                base.OnApplyTemplate();

                // The template must contain a TextBox named PART_EditableTextBox; otherwise
                // FindName yields null and the next line throws.
                TextBox textBox = this.Template.FindName("PART_EditableTextBox", this) as TextBox;
                textBox.MaxLength = INPUT_TEXT_MAX_LENGTH;
                // Focus loss and Enter in the text box are the two points where typed text is
                // committed to Value.
                textBox.LostFocus += new RoutedEventHandler(textBoxLostFocusEventHandler);
                textBox.KeyDown += new KeyEventHandler(textBoxKeyDownEventHandler);
                this.SelectionChanged += new SelectionChangedEventHandler(comboBoxSelectionChangedEventHandler);
                this.DropDownClosed += new EventHandler(comboBoxDropDownClosedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtFontSizeComboBox.OnApplyTemplate", null);
            }
        }

        #region 依存プロパティのコールバック

        /// <summary>
        /// 依存プロパティ Value が変更されたときの動作を定義します。
        /// </summary>
        /// <param name="i_object">依存プロパティ Value を所有する オブジェクト。（CDtFontSizeComboBox）</param>
        /// <param name="i_args">依存プロパティ Value の変更に関する情報。</param>
        private static void valuePropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFontSizeComboBox.valuePropertyChangedCallback" + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_object, i_args);
                CDtFontSizeComboBox comboBox = i_object as CDtFontSizeComboBox;
                CDtPrintSettingsBasicItemData oldValue = i_args.OldValue as CDtPrintSettingsBasicItemData;
                if (oldValue != null)
                    oldValue.PropertyChanged -= comboBox.valuePropertyChangedEventHandler;
                CDtPrintSettingsBasicItemData newValue = i_args.NewValue as CDtPrintSettingsBasicItemData;
                if (newValue != null && comboBox != null)
                {
                    // The lookup is by Name, so an equally named list item is found even when
                    // newValue is a different instance.
                    CDtPrintSettingsBasicItemData item = comboBox.getItemFromName(newValue.Name);
                    if (item == null)
                    {
                        item = newValue;
                        // No list entry has this name, so the selection is cleared first and then
                        // the name is written as text. The box then shows the value with no list
                        // item selected.
                        comboBox.SelectedIndex = -1;
                        comboBox.Text = item.Name;
                    }
                    else
                    {
                        comboBox.SelectedItem = item;
                        // Replaces Value with the list's own instance, which re-enters this
                        // callback. In that nested call the lookup finds the same item, so
                        // assigning it again is no change and the recursion stops.
                        comboBox.Value = item;
                    }
                }
                if (newValue != null)
                    newValue.PropertyChanged += comboBox.valuePropertyChangedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFontSizeComboBox.valuePropertyChangedCallback" + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion 依存プロパティのコールバック

        #region 依存プロパティの定義と初期化

        /// <summary>
        /// 依存プロパティ Value の内容が変更されたときの動作を定義する。
        /// </summary>
        /// <param name="i_sender">変更された値。</param>
        /// <param name="i_args">変更に関する情報。</param>
        private void valuePropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFontSizeComboBox.valuePropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // Reacts to any property change without checking its name, and reads this.Value
                // rather than the sender. The lookup and display rules match those of the
                // property-changed callback.
                CDtPrintSettingsBasicItemData item = this.getItemFromName(this.Value.Name);
                if (item == null)
                {
                    this.SelectedIndex = -1;
                    this.Text = this.Value.Name;
                }
                else
                {
                    // Selecting the item raises SelectionChanged, whose handler may set Value to
                    // this list instance.
                    this.SelectedItem = item;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFontSizeComboBox.valuePropertyChangedEventHandler", null);
            }
        }

        #endregion   依存プロパティの定義と初期化

        #region ハンドラ

        /// <summary>
        /// テキストボックスがフォーカスを失った時に呼ばれるイベントハンドラ
        /// </summary>
        private void textBoxLostFocusEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFontSizeComboBox.textBoxLostFocusEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // string.Equals is ordinal and case-sensitive, so 10 and 10.0 are different names
                // and only an exact text match selects an item.
                CDtPrintSettingsBasicItemData item = this.getItemFromName(this.Text);
                if (item == null)
                {
                    // Unmatched text becomes a fresh item each time, so Value changes to a new
                    // instance even when the text is unchanged. For example, typing 11 into a list
                    // of 10 and 12 gives a new item named 11 with no selection.
                    item = new CDtPrintSettingsBasicItemData();
                    item.Name = this.Text;
                    this.SelectedIndex = -1;
                    this.Text = item.Name;
                }
                else
                {
                    this.SelectedItem = item;
                }
                // Assigning Value runs valuePropertyChangedCallback, which repeats the lookup and
                // moves the change subscription to this item.
                this.Value = item;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFontSizeComboBox.textBoxLostFocusEventHandler", null);
            }
        }
        /// <summary>
        /// テキストボックスの上でキーを押された時に呼ばれるイベントハンドラ
        /// </summary>
        private void textBoxKeyDownEventHandler(object i_sender, KeyEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFontSizeComboBox.textBoxKeyDownEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // SystemKey is checked too, because Enter pressed with Alt held is reported as
                // Key.System with the real key in SystemKey.
                if ((i_args.Key == Key.Return) || (i_args.SystemKey == Key.Return))
                {
                    // Same commit rules as focus loss, so Enter confirms the typed size without
                    // leaving the field.
                    CDtPrintSettingsBasicItemData item = this.getItemFromName(this.Text);
                    if (item == null)
                    {
                        item = new CDtPrintSettingsBasicItemData();
                        item.Name = this.Text;
                        this.SelectedIndex = -1;
                        this.Text = item.Name;
                    }
                    else
                    {
                        this.SelectedItem = item;
                    }
                    this.Value = item;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFontSizeComboBox.textBoxKeyDownEventHandler", null);
            }
        }
        /// <summary>
        /// DropDownが閉じられた時に呼ばれるイベントハンドラ
        /// </summary>
        private void comboBoxDropDownClosedEventHandler(object i_sender, EventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFontSizeComboBox.comboBoxDropDownClosedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                //DropDown内の項目が確定された場合
                if ((Keyboard.GetKeyStates(Key.Return) & KeyStates.Down) == KeyStates.Down)
                {
                    CDtPrintSettingsBasicItemData item = this.SelectedItem as CDtPrintSettingsBasicItemData;
                    if (item != null)
                    {
                        //項目が確定された場合は項目値設定
                        if ((this.Value == null) || !this.Value.Name.Equals(item.Name))
                            this.Value = item;
                        // Resets the text box to the confirmed item's name.
                        this.Text = item.Name;
                    }
                    else
                    {
                        // With no item selected, the typed text is committed by the same rules as
                        // focus loss.
                        CDtPrintSettingsBasicItemData newValue = this.getItemFromName(this.Text);
                        if (newValue == null)
                        {
                            newValue = new CDtPrintSettingsBasicItemData();
                            newValue.Name = this.Text;
                            this.SelectedIndex = -1;
                            this.Text = newValue.Name;
                        }
                        else
                        {
                            this.SelectedItem = newValue;
                        }
                        this.Value = newValue;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFontSizeComboBox.comboBoxDropDownClosedEventHandler", null);
            }
        }
        /// <summary>
        /// コンボボックスの選択が変更された時に呼ばれるイベントハンドラ
        /// </summary>
        private void comboBoxSelectionChangedEventHandler(object i_sender, SelectionChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFontSizeComboBox.comboBoxSelectionChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                //項目が正常に選択された場合
                if (0 <= this.SelectedIndex)
                {
                    // A negative SelectedIndex, as set when typed text has no match, never reaches
                    // this line, so clearing the selection does not touch Value. The exact type
                    // check also skips items of derived types.
                    if ((this.SelectedItem != null) && this.SelectedItem.GetType().Equals(typeof(CDtPrintSettingsBasicItemData)))
                        this.Value = this.SelectedItem as CDtPrintSettingsBasicItemData;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFontSizeComboBox.comboBoxSelectionChangedEventHandler", null);
            }
        }

        #endregion ハンドラ

        #region ユーティリティメソッド

        /// <summary>
        /// Nameプロパティが指定フォント名と一致するアイテムを取得する
        /// </summary>
        /// <param name="i_name">取得するアイテムのフォント名</param>
        /// <returns>アイテム</returns>
        /// <remarks>アイテムが見つからなかった場合はnullを返す</remarks>
        private CDtPrintSettingsBasicItemData getItemFromName(string i_name)
        {
            CDtPrintSettingsBasicItemData item = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFontSizeComboBox.getItemFromName", "Argument1 = {0}", i_name);
                //Nameプロパティが指定フォント名と一致するアイテムを取得
                for (int i = 0; i < this.Items.Count; i++)
                {
                    // Every entry in Items must be a CDtPrintSettingsBasicItemData; any other
                    // entry makes comItem null, and reading its Name then throws.
                    CDtPrintSettingsBasicItemData comItem = this.Items[i] as CDtPrintSettingsBasicItemData;
                    // Returns the first item whose Name equals the text; a null i_name matches
                    // only an item whose Name is null.
                    if (string.Equals(i_name, comItem.Name))
                    {
                        item = comItem;
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFontSizeComboBox.getItemFromName", "Return = {0}", item);
            }
            return item;
        }
        #endregion ユーティリティメソッド
    }
}
