/*
 * Builds the category search form at construction. For each extension index item of the view model
 * passed in the dialog data, it adds one grid row holding a right-aligned required mark, the
 * item's display name with a separator, and an input control chosen by the item's index type. Each
 * input control gets the item as its DataContext, so the control's "Value" binding reads and
 * writes that item, and the control is then handed back to the item. Styles are fetched from the
 * owner window's resources, so Owner must be set before the rows are built. Disposing the dialog
 * disposes the view model once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Library.UI;
using System.Windows.Data;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// インデックス検索ダイアログ
    /// </summary>
    public sealed partial class CDtCategorySearchDialog : CDtDialogBase, IDisposable
    {
        /// <summary>カテゴリ検索ダイアログビューモデル</summary>
        private CDtCategorySearchDialogViewModel m_categorySearchDialogViewModel;

        #region <<IDisposable 実装>>
        /// <summary>
        /// Dispose制御変数
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Disposeメソッド呼び出し
        /// </summary>
        public void Dispose()
        {
            // Calls the shared cleanup with disposing set to true, which is the only path that
            // disposes the view model.
            Dispose(true);
        }

        /// <summary>
        /// Dispose処理
        /// </summary>
        /// <param name="disposing">Disposeメソッド</param>
        void Dispose(bool disposing)
        {
            // The flag makes every call after the first a no-op, so the view model is disposed at
            // most once even if Dispose is called repeatedly.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The view model stays null when the dialog data did not carry exactly one
                    // argument, so there may be nothing to dispose.
                    if (null != m_categorySearchDialogViewModel)
                    {
                        m_categorySearchDialogViewModel.Dispose();
                    }
                }

                disposedValue = true;
            }
        }
        #endregion <<IDisposable 実装>>

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログデータ</param>
        public CDtCategorySearchDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // リソースを自ダイアログのリソースディクショナリに加える
            Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

            // InitializeComponent must run before the loop because it connects m_indexGrid, which
            // the rows are added to.
            this.InitializeComponent();

            object[] argList = null;

            if (i_dialogData != null)
            {
                argList = i_dialogData.IndividualData as object[];
            }

            // Only a one-element object array is accepted. Null dialog data, another payload type
            // or any other length leaves the grid empty and the DataContext unset.
            if (argList != null && argList.Length == 1)
            {

                // The single argument is taken as the view model. It gets this window as its owner
                // and becomes the DataContext for the dialog's own XAML bindings.
                this.m_categorySearchDialogViewModel = argList[0] as CDtCategorySearchDialogViewModel;
                this.m_categorySearchDialogViewModel.OwnerWindow = this;
                this.DataContext = this.m_categorySearchDialogViewModel;

                // Loop index i is both the item position and the grid row, so item 0 sits in row
                // 0, item 1 in row 1, and so on.
                for (int i = 0; i < this.m_categorySearchDialogViewModel.ExtensionIndexItemViewModelList.Count; i++)
                {
                    CDtCategoryIndexItemViewModelBase indexItemViewModel = this.m_categorySearchDialogViewModel.ExtensionIndexItemViewModelList[i];

                    // With GridUnitType.Auto the value 1 is ignored, and the row height follows
                    // its tallest child.
                    this.m_indexGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

                    TextBlock optionalTextBlock = new TextBlock();
                    optionalTextBlock.TextAlignment = TextAlignment.Right;
                    optionalTextBlock.TextTrimming = TextTrimming.None;
                    optionalTextBlock.VerticalAlignment = VerticalAlignment.Center;
                    // FindResource throws if the style key is not found, unlike the
                    // TryFindResource used for the separator below.
                    optionalTextBlock.Style = (Style)this.Owner.FindResource("TextBlockStyle_Property_Label");

                    // Column 0 holds the item's required mark text, with an explicit zero margin.
                    optionalTextBlock.Text = indexItemViewModel.RequiredPropertyMark;
                    optionalTextBlock.Margin = new Thickness(0, 0, 0, 0);

                    optionalTextBlock.SetValue(Grid.RowProperty, i);
                    optionalTextBlock.SetValue(Grid.ColumnProperty, 0);
                    m_indexGrid.Children.Add(optionalTextBlock);

                    TextBlock indexNameTextBlock = new TextBlock();
                    indexNameTextBlock.TextAlignment = TextAlignment.Left;
                    indexNameTextBlock.TextTrimming = TextTrimming.None;
                    indexNameTextBlock.VerticalAlignment = VerticalAlignment.Center;
                    indexNameTextBlock.Style = (Style)this.Owner.FindResource("TextBlockStyle_Property_Label");
                    // TryFindResource returns null for a missing key, and concatenating null adds
                    // nothing, so the label then shows the display name alone. The lookup is
                    // repeated for every row.
                    string seperatorChar = Application.Current.TryFindResource("GL_FLV_0059_0015") as string;
                    indexNameTextBlock.Text = indexItemViewModel.DisplayName + seperatorChar;

                    indexNameTextBlock.SetValue(Grid.RowProperty, i);
                    indexNameTextBlock.SetValue(Grid.ColumnProperty, 1);
                    this.m_indexGrid.Children.Add(indexNameTextBlock);

                    Control indexInputControl = null;

                    // Text, note and the three numeric index types all share a plain text box.
                    if (indexItemViewModel.IndexType.Equals(DtIndexType.Text)
                        || indexItemViewModel.IndexType.Equals(DtIndexType.Note)
                        || indexItemViewModel.IndexType.Equals(DtIndexType.Double)
                        || indexItemViewModel.IndexType.Equals(DtIndexType.Int)
                        || indexItemViewModel.IndexType.Equals(DtIndexType.Decimal))
                    {
                        indexInputControl = createTextBox(i, indexItemViewModel);
                    }
                    else if (indexItemViewModel.IndexType.Equals(DtIndexType.Choice))
                    {
                        // Choice items get an editable combo box, so users can pick from the list
                        // or type their own value.
                        indexInputControl = createEditableComboBox(i, indexItemViewModel);
                    }
                    else if (indexItemViewModel.IndexType.Equals(DtIndexType.DateOnly))
                    {
                        // DateOnly and DateTime items use the same picker and differ only in the
                        // IsDateOnly flag passed here: true for DateOnly, false for DateTime.
                        indexInputControl = createEditableDateTime(i, true);
                    }
                    else if (indexItemViewModel.IndexType.Equals(DtIndexType.DateTime))
                    {
                        indexInputControl = createEditableDateTime(i, false);
                    }
                    else if (indexItemViewModel.IndexType.Equals(DtIndexType.Boolean))
                    {
                        // Boolean items get a three-state check box.
                        indexInputControl = createCheckBox(i, indexItemViewModel);
                    }
                    else if (indexItemViewModel.IndexType.Equals(DtIndexType.MemoColor))
                    {
                        indexInputControl = createMemoColorComboBox(i, indexItemViewModel);
                    }
                    else
                    {
                        // このルートに到達した場合はおそらく不具合
                        indexInputControl = createTextBox(i, indexItemViewModel);
                    }

                    // Margin, row, column and DataContext are set here for every control kind, so
                    // the create methods only build and bind the control.
                    indexInputControl.Margin = new Thickness(5, 5, 0, 5);
                    indexInputControl.SetValue(Grid.RowProperty, i);
                    indexInputControl.SetValue(Grid.ColumnProperty, 2);
                    // Setting the item as DataContext gives the "Value" bindings made in the
                    // create methods their source. Without it, they would inherit the dialog's
                    // view model instead.
                    indexInputControl.DataContext = indexItemViewModel;
                    m_indexGrid.Children.Add(indexInputControl);

                    // Hands the created control back to the item view model, so code holding the
                    // item can reach its input control.
                    indexItemViewModel.SearchWordInputControl = indexInputControl;

                }
            }
        }

        /// <summary>
        /// TextBox生成メソッド
        /// </summary>
        /// <param name="index">インデックス番号</param>
        /// <param name="itemViewModel">カテゴリ内検索アイテムビューモデル</param>
        /// <returns>テキストボックス</returns>
        private TextBox createTextBox(int index, CDtCategoryIndexItemViewModelBase itemViewModel)
        {
            // Builds an editable text box whose Text is bound two-way to "Value" with the
            // PropertyChanged trigger. Every keystroke is therefore pushed to the item, rather
            // than only when focus leaves.
            TextBox textBox = new TextBox();

            textBox.HorizontalAlignment = HorizontalAlignment.Stretch;
            textBox.VerticalAlignment = VerticalAlignment.Center;
            textBox.Style = (Style)this.Owner.FindResource("TextBoxStyle_common");
            textBox.IsReadOnly = false;//ReadOnly解除

            Binding textBinding = CDtBindingUtility.CreateBindingObject("Value");
            textBinding.Mode = BindingMode.TwoWay;
            textBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            textBox.SetBinding(TextBox.TextProperty, textBinding);

            return textBox;
        }

        /// <summary>
        /// EditableComboBox生成メソッド
        /// </summary>
        /// <param name="index">インデックス番号</param>
        /// <param name="itemViewModel">カテゴリ内検索アイテムビューモデル</param>
        /// <returns>エディタブルコンボボックス</returns>
        private CDtEditableComboBox createEditableComboBox(int index, CDtCategoryIndexItemViewModelBase itemViewModel)
        {
            // The binding is passed to the combo box constructor instead of being applied with
            // SetBinding. It uses the same two-way, per-change settings as the text box.
            Binding textBinding = CDtBindingUtility.CreateBindingObject("Value");
            textBinding.Mode = BindingMode.TwoWay;
            textBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            CDtEditableComboBox editableComboBox 
                = new CDtEditableComboBox(textBinding);

            editableComboBox.HorizontalAlignment = HorizontalAlignment.Stretch;
            editableComboBox.Height = 28;
            editableComboBox.VerticalAlignment = VerticalAlignment.Center;
            editableComboBox.Style = (Style)this.Owner.FindResource("ComboBoxStyle_common");
            editableComboBox.IsReadOnly = false;//ReadOnly解除
            editableComboBox.IsEditable = true;

            // The cast expects a choice view model. This holds because the method is only called
            // for the Choice index type; any other item type would throw InvalidCastException.
            editableComboBox.ItemsSource = ((CDtCategoryIndexItemChoiceViewModel)itemViewModel).ChoiceItemList;

            return editableComboBox;
        }

        /// <summary>
        /// EditableDateTimePicker作成メソッド
        /// </summary>
        /// <param name="index">インデックス番号</param>
        /// <param name="i_isDateOnly">日付のみ</param>
        /// <returns>エディタブルデイトタイムピッカー</returns>
        private static CDtEditableDateTimePicker createEditableDateTime(int index, bool i_isDateOnly)
        {
            // Static because it touches no instance state, so unlike the other builders it applies
            // no style from the owner window.
            Binding textBinding = CDtBindingUtility.CreateBindingObject("Value");
            textBinding.Mode = BindingMode.TwoWay;
            textBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            CDtEditableDateTimePicker editableDatetTimePicker 
                = new CDtEditableDateTimePicker(textBinding);

            editableDatetTimePicker.HorizontalAlignment = HorizontalAlignment.Stretch;
            editableDatetTimePicker.Height = 28;
            editableDatetTimePicker.VerticalAlignment = VerticalAlignment.Center;
            editableDatetTimePicker.IsDateOnly = i_isDateOnly;


            return editableDatetTimePicker;
        }

        /// <summary>
        /// CheckBox生成メソッド
        /// </summary>
        /// <param name="index">インデックス番号</param>
        /// <param name="itemViewModel">カテゴリ内検索アイテムビューモデル</param>
        /// <returns>チェックボックス</returns>
        private CheckBox createCheckBox(int index, CDtCategoryIndexItemViewModelBase itemViewModel)
        {
            CheckBox checkBox = new CheckBox();

            // Three-state lets IsChecked cycle through true, false and null. Because IsChecked is
            // bound two-way, the null state is written to Value too.
            checkBox.IsThreeState = true;
            checkBox.HorizontalAlignment = HorizontalAlignment.Stretch;
            checkBox.VerticalAlignment = VerticalAlignment.Center;
            checkBox.Style = (Style)this.Owner.FindResource("CheckBoxStyle_common");

            Binding textBinding = CDtBindingUtility.CreateBindingObject("Value");
            textBinding.Mode = BindingMode.TwoWay;
            textBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            checkBox.SetBinding(CheckBox.IsCheckedProperty, textBinding);


            return checkBox;
        }

        /// <summary>
        /// MemoColorComboBox生成メソッド
        /// </summary>
        /// <param name="index">インデックス番号</param>
        /// <param name="itemViewModel">カテゴリ内検索アイテムビューモデル</param>
        /// <returns>メモカラーコンボボックス</returns>
        private CDtMemoColorComboBox createMemoColorComboBox(int index, CDtCategoryIndexItemViewModelBase itemViewModel)
        {
            // The memo color combo box gets layout, the memo style and IsReadOnly set to true,
            // which makes it selection-only: items can be chosen but its text cannot be edited.
            CDtMemoColorComboBox colorComboBox = new CDtMemoColorComboBox();

            colorComboBox.HorizontalAlignment = HorizontalAlignment.Stretch;
            colorComboBox.VerticalAlignment = VerticalAlignment.Center;
            colorComboBox.Style = (Style)this.Owner.FindResource("ComboBoxStyle_Memo");
            colorComboBox.IsReadOnly = true;


            return colorComboBox;
        }
    }
}
