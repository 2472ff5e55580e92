////////////////////////////////////////////////////////////////////////////////
/// <summary>
/// 検索詳細条件のダイアログの ViewModel のクラス
/// </summary>
////////////////////////////////////////////////////////////////////////////////
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Dialog
{

    ////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 検索詳細条件のダイアログの ViewModel のクラス
    /// </summary>
    ////////////////////////////////////////////////////////////////////////////
    public sealed class CDtCategorySearchDetailDialogViewModel : CDtCategorySearchDialogViewModelBase
    {
        /// <summary> 関連付けられた各索引情報コレクション </summary>
        public IList<CDtCategoryIndexItemViewModelBase> IndexItemViewModelList { get; private set; }

        /// <summary> ダイアログ表示時点の検索条件情報 </summary>
        [System.CLSCompliant(false)]
        public CDtCategorySearchCondition OldSearchCondition { get; private set; }

        /// <summary> コンテンツ読み込み完了時イベントユーザコマンド </summary>
        private ICommand m_contentRenderedCommand;

        /// <summary> コンテンツ読み込み完了時イベントユーザコマンドアクセサ </summary>
        public ICommand ContentRenderedCommand
        {
            // The command is created on first read and cached, so every binding that reads this
            // property gets the same instance.
            get
            {
                if (this.m_contentRenderedCommand == null) this.m_contentRenderedCommand = new CDtRelayCommand(executeContentRendered);
                return this.m_contentRenderedCommand;
            }
        }

        /// <summary>
        /// ダイアログ表示時の先頭の索引項目へフォーカス移行処理
        /// </summary>
        /// <param name="i_param">ユーザパラメータ</param>
        private void executeContentRendered(object i_param)
        {
            // Only the first index item receives focus; the list must hold at least one entry,
            // because indexing an empty list throws before the null check runs.
            CDtCategoryIndexItemViewModelBase ini_VM = this.IndexItemViewModelList[0];
            if (ini_VM != null)
            {
                // A date-time picker is not focused as a whole; its inner text box is focused
                // instead so typing goes straight into the date text.
                CDtEditableDateTimePicker edtDatePicker = ini_VM.SearchWordInputControl as CDtEditableDateTimePicker;
                if (edtDatePicker != null)
                {
                    edtDatePicker.DateTimeTextBox.Focus();
                }
                else
                {
                    // Any other input control is focused directly.
                    ini_VM.SearchWordInputControl.Focus();
                }
            }
        }

        /// <summary> 検索条件内容クリアメニュークリア</summary>
        private ICommand m_searchConditionClearCommand;

        /// <summary> 検索条件内容クリアメニューアクセサ </summary>
        public ICommand SearchConditionClearCommand
        {
            get
            {
                // Cached like the content-rendered command; the can-execute delegate always
                // returns true, so the clear menu is always enabled.
                if (this.m_searchConditionClearCommand == null) this.m_searchConditionClearCommand = new CDtRelayCommand(executeSearchConditionClear, canExecuteSearchConditionClear);
                return this.m_searchConditionClearCommand;
            }
        }

        /// <summary>
        /// 検索条件内容クリア処理
        /// </summary>
        /// <param name="i_param">ユーザパラメータ</param>
        private void executeSearchConditionClear(object i_param)
        {
            // Every index item is cleared, whether or not it has focus.
            foreach (CDtCategoryIndexItemViewModelBase indexItemViewModel in this.IndexItemViewModelList)
            {
                indexItemViewModel.clearValue();
            }
        }

        /// <summary>
        /// 検索条件内容クリアメニューの可否判定処理
        /// </summary>
        /// <param name="i_param">ユーザパラメータ</param>
        /// <returns>実行可否フラグ</returns>
        private bool canExecuteSearchConditionClear(object i_param)
        {
            return true;
        }

        /// <summary> 演算子挿入メニュー </summary>
        private ICommand m_insertOperationCommand;

        /// <summary> 演算子挿入メニューアクセサ </summary>
        public ICommand InsertOperationCommand
        {
            get
            {
                // Lazily created and cached; this command is what getToolBarButtonInfoCommand
                // hands out for toolbar id 20.
                if (this.m_insertOperationCommand == null) this.m_insertOperationCommand = new CDtRelayCommand(executeInsertOperation, canExecuteInsertOperation);
                return this.m_insertOperationCommand;
            }
        }

        /// <summary>
        /// 演算子挿入処理
        /// </summary>
        /// <param name="i_param">ユーザパラメータ</param>
        private void executeInsertOperation(object i_param)
        {
            //演算子が渡ってこない為、処理を抜ける
            string opeator = i_param as string;

            // A parameter that is not a string, including null, leaves every item unchanged.
            if (opeator == null) return;

            // Only an item whose keyboard focus is inside it and whose value is a string is
            // edited, so the operator goes into the field the user is typing in.
            foreach (CDtCategoryIndexItemViewModelBase indexItemViewModel in this.IndexItemViewModelList)
            {
                //フォーカスあり、且つ項目が文字列の場合
                if (indexItemViewModel.IsKeyboardFocusWithin &&
                    indexItemViewModel.Value.GetType().Equals(typeof(string)))
                {
                    // The caret position and the new value are both taken from this text box.
                    TextBox textBox = indexItemViewModel.SearchWordInputTextBox;

                    // TextBox が null の場合は何も行われません.
                    if (textBox == null) continue;

                    // The insert point is placed after the selected text, and the selection is
                    // kept rather than replaced. For example, with caret 3 and selection "de" in
                    // "abcdefg", the point is 5 and the operator "AND" gives "abcdeANDfg".
                    int insertPosition = textBox.CaretIndex + textBox.SelectedText.Length;
                    string str = indexItemViewModel.Value;
                    string insertSt = opeator;
                    // The caret moves to just past the inserted operator: 5 + 3 = 8 in the
                    // example.
                    int newPosition = insertPosition + insertSt.Length;
                    string Value = str.Insert(insertPosition, insertSt);
                    // The new string is written to the view model before the caret is moved on the
                    // text box.
                    indexItemViewModel.Value = Value;
                    textBox.CaretIndex = newPosition;
                    // The exact type is compared, so a subclass of CDtEditableComboBox does not
                    // match; the combo box also gets the new caret position through its own
                    // SetCaretIndex.
                    if (indexItemViewModel.SearchWordInputControl.GetType().Equals(typeof(CDtEditableComboBox)))
                    {
                        (indexItemViewModel.SearchWordInputControl as CDtEditableComboBox).SetCaretIndex(newPosition);
                    }
                }
            }
        }

        /// <summary>
        /// 演算子挿入の可否判定処理
        /// </summary>
        /// <param name="i_param">ユーザパラメータ</param>
        /// <returns>実行可否フラグ</returns>
        private bool canExecuteInsertOperation(object i_param)
        {
            return true;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_indexItemViewModelList">関連付けられた各索引情報コレクション</param>
        /// <param name="i_contextStyle">呼び出し元データ識別コンテキストのスタイル</param>
        /// <param name="i_validOperations">利用可能演算子</param>
        [System.CLSCompliant(false)]
        public CDtCategorySearchDetailDialogViewModel(IList<CDtCategoryIndexItemViewModelBase> i_indexItemViewModelList,
                                                      Style i_contextStyle,
                                                      IList<string> i_validOperations)
        {
            // The valid operations are stored first, because createToolBarSplitButton reads
            // ValidOperations to build the operator menu entries during CreateToolBarItem.
            this.SetValidOperations(i_validOperations);

            this.IndexItemViewModelList = i_indexItemViewModelList;

            // This is a snapshot of the keywords the items hold when the dialog is built; items
            // whose GetSearchKeywordItem returns null are not added. ResetIndexItemViewModeValue
            // later restores from it.
            CDtCategorySearchCondition searchCondition = new CDtCategorySearchCondition();
            foreach (CDtCategoryIndexItemViewModelBase indexItemViewModel in this.IndexItemViewModelList)
            {
                CDtItemProperty searchKeyword = indexItemViewModel.GetSearchKeywordItem();
                if (searchKeyword != null)
                {
                    searchCondition.Add(searchKeyword);
                }
            }
            this.OldSearchCondition = searchCondition;
            // The context style is assigned before the toolbar is created, and setContextStyle is
            // then called for each split button.
            this.ContextStyle = i_contextStyle;

            //ツールバー生成ロジックの呼び出し
            this.CreateToolBarItem();

        }

        /// <summary>
        /// 索引項目情報へ保持値を再設定
        /// </summary>
        public void ResetIndexItemViewModeValue()
        {
            // Every item is cleared first, so an item with no matching saved property stays empty
            // after the reset.
            foreach (CDtCategoryIndexItemViewModelBase viewModel in this.IndexItemViewModelList)
            {
                viewModel.clearValue();

                if (OldSearchCondition != null && OldSearchCondition.SearchItemPropertyList != null)
                {
                    foreach (CDtItemProperty property in OldSearchCondition.SearchItemPropertyList)
                    {
                        // Item names are matched ignoring case, and only the first matching
                        // property is applied because of the break.
                        if (property.Item.Equals(viewModel.ItemProperty.Item, StringComparison.OrdinalIgnoreCase))
                        {
                            viewModel.setItemPropertyValue(property);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 索引項目情報へ保持値を設定
        /// </summary>
        /// <param name="i_searchCondition">検索条件情報リスト</param>
        [System.CLSCompliant(false)]
        public void setIndexItemViewModeValue(CDtCategorySearchCondition i_searchCondition)
        {
            // Works the same way as ResetIndexItemViewModeValue, but takes the condition passed
            // in; a null condition or a null property list leaves every item cleared.
            foreach (CDtCategoryIndexItemViewModelBase viewModel in this.IndexItemViewModelList)
            {
                viewModel.clearValue();

                if (i_searchCondition != null && i_searchCondition.SearchItemPropertyList != null)
                {
                    foreach (CDtItemProperty property in i_searchCondition.SearchItemPropertyList)
                    {
                        // Item names are matched ignoring case; later properties with the same
                        // item name are ignored.
                        if (property.Item.Equals(viewModel.ItemProperty.Item, StringComparison.OrdinalIgnoreCase))
                        {
                            viewModel.setItemPropertyValue(property);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ツールバー要素テンプレート情報取得
        /// </summary>
        /// <returns>ツールバー要素テンプレート情報</returns>
        protected override XDocument loadTemplate()
        {
            // The toolbar layout is read from an XML file embedded in this assembly under this
            // exact resource name.
            string resName = "Selnevel.elroVo.Browser.Dialog.Cabinet.CategorySearchDetailDialogToolBarInfo.xml";

            // GetManifestResourceStream returns null when no resource has this name, and the
            // StreamReader constructor then throws.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resName))
            using (TextReader reader = new StreamReader(stream))
            {
                // Whitespace in the XML is kept as written.
                return XDocument.Load(reader, LoadOptions.PreserveWhitespace);
            }
        }

        /// <summary>
        ///  分割ボタンの生成処理
        /// </summary>
        /// <param name="io_toolBarButtonInfo">ツールバー・メニュー項目情報</param>
        protected override void createToolBarSplitButton(CDtToolBarButtonInfo io_toolBarButtonInfo)
        {
            //ツールバー・メニュー項目情報が null の場合は設定せずに処理を抜ける
            if (io_toolBarButtonInfo == null)
                return;

            //繰返し選択用の分割ボタン生成
            io_toolBarButtonInfo.ContextMenu = new ContextMenu();
            // Child menu items taken from the template element are added first, so the operator
            // entries come after them in the context menu.
            setSplitButtonMenuItemChildren(io_toolBarButtonInfo.ContextMenu, io_toolBarButtonInfo.ToolBarElement);

            //演算子挿入メニューの場合、有効演算子文を繰返しコレクションへ含める
            if (io_toolBarButtonInfo.Id.Equals(20))
            {
                // One menu item is added for each valid operation, in list order, and its text is
                // shown in a horizontal panel.
                foreach (string opeator in this.ValidOperations)
                {
                    MenuItem menuItem = new MenuItem();

                    StackPanel textContent = new StackPanel();
                    textContent.Orientation = Orientation.Horizontal;

                    TextBlock textBlock = new TextBlock();
                    textBlock.Text = opeator;
                    textBlock.VerticalAlignment = VerticalAlignment.Center;
                    textContent.Children.Add(textBlock);

                    menuItem.Header = textContent;
                    io_toolBarButtonInfo.ContextMenu.Items.Add(menuItem);
                }
            }

            // The context style is applied to every split button, whether or not it is the
            // operator menu.
            this.setContextStyle(io_toolBarButtonInfo);
        }

        /// <summary>
        /// ツールバー・メニュー項目情報の各コマンドを返却
        /// </summary>
        /// <param name="i_toolBarInfoId">ツールバー情報ID</param>
        /// <returns>対象のコマンド</returns>
        protected override ICommand getToolBarButtonInfoCommand(int i_toolBarInfoId)
        {
            ICommand ret = null;

            // The ids 10 and 20 here must match the ids in the toolbar template; id 20 is also the
            // one createToolBarSplitButton checks before adding operator entries.
            switch (i_toolBarInfoId)
            {
                // 検索条件内容クリア
                case 10:
                    ret = this.SearchConditionClearCommand;
                    break;

                //演算子挿入
                case 20:
                    ret = this.InsertOperationCommand;
                    break;

                default:
                    // Any other id gets no command.
                    ret = null;
                    break;
            }

            return ret;
        }
    }
}
