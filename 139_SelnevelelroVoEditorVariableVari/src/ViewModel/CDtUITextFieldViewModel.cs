/*
 * Backs one text field on the variable editor's layout by keeping a WPF RichTextBox, the library
 * text field it edits, and per-field copies of the text and arrangement property view models in
 * step with each other. Commands bound to the view turn key, focus, load, drop and selection
 * events into focus moves, selection changes and property refreshes. Property-panel view models
 * report changes through handlers that SetFieldPropertyChanged attaches and
 * UnSetFieldPropertyChanged detaches. The library's XAML is loaded into the box by
 * DisplayPreviewText or DisplayEditingText, and edits go back as serialized box XAML through
 * AddUndoBuffer or setRtbXamlStringToLibrary. SetProperty reads the formatting at the caret or
 * selection back into the view models, with the panel's IsValidChange cleared so the handlers do
 * not write those values straight back.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Controls;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Editor.Variable.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using CDtVariableLib = Selnevel.elroVo.Editor.Variable.VariableLib;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using CDtDBField = Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data.CDtDBField;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// Text Field ViewModelクラス
    /// </summary>
    public class CDtUITextFieldViewModel : CDtUIFieldViewModel
    {
        #region フィールド
        /// <summary>
        /// DBfieldをドラッグ中かどうか
        /// </summary>
        private bool m_isDBFieldDragging;
        /// <summary>
        /// フィールドに設置しているテキストボックス
        /// </summary>
        private RichTextBox m_fieldTextBox;
        /// <summary>
        /// テキストフィールド
        /// </summary>
        private CDtVariableLib.Field.CDtTextField m_libTextField;
        /// <summary>
        /// TextのFieldプロパティViewModel
        /// </summary>
        private CDtFieldPropertyTextViewModel m_fieldPropertyTextViewModel;
        /// <summary>
        /// ArrangementのFieldプロパティViewModel
        /// </summary>
        private CDtFieldPropertyArrangementViewModel m_fieldPropertyArrangementViewModel;

        /// <summary>keyDownCommand</summary>
        private CDtIntegrateRelayCommand _keyDownCommand = null;

        /// <summary>loadedCommand</summary>
        private CDtIntegrateRelayCommand _loadedCommand = null;

        /// <summary>gotFocusCommand</summary>
        private CDtIntegrateRelayCommand _gotFocusCommand = null;

        /// <summary>lostFocusCommand</summary>
        private CDtIntegrateRelayCommand _lostFocusCommand = null;

        /// <summary>lostFocusRichTextBoxCommand</summary>
        private CDtIntegrateRelayCommand _lostFocusRichTextBoxCommand = null;

        /// <summary>dropCommand</summary>
        private CDtIntegrateRelayCommand _dropCommand = null;

        /// <summary>selectionChangedCommand</summary>
        private CDtIntegrateRelayCommand _selectionChangedCommand = null;
        #endregion

        #region プロパティ
        /// <summary>
        /// フィールドに設置しているテキストボックス
        /// </summary>
        public RichTextBox FieldTextBox
        {
            get
            {
                return m_fieldTextBox;
            }

            set
            {
                m_fieldTextBox = value;
                this.NotifyPropertyChanged("FieldTextBox");
            }
        }

        /// <summary>
        /// テキストフィールド
        /// </summary>
        public CDtVariableLib.Field.CDtTextField LibTextField
        {
            get
            {
                return m_libTextField;
            }

            set
            {
                m_libTextField = value;
                // The base-class LibField gets the same object, so code here that reads LibField
                // (preview, decoration, library writes) and code that reads LibTextField (undo,
                // position setting) act on one field.
                LibField = value;
                this.NotifyPropertyChanged("LibTextField");
            }
        }

        /// <summary>
        /// TextのFieldプロパティViewModel
        /// </summary>
        public CDtFieldPropertyTextViewModel FieldPropertyTextViewModel
        {
            get
            {
                return m_fieldPropertyTextViewModel;
            }
        }

        /// <summary>
        /// ArangementのFieldプロパティViewModel
        /// </summary>
        public CDtFieldPropertyArrangementViewModel FieldPropertyArrangementViewModel
        {
            get
            {
                return m_fieldPropertyArrangementViewModel;
            }
        }

        /// <summary>KeyDownCommand</summary>
        public ICommand KeyDownCommand
        {
            get
            {
                // Each command is created on first read and then reused, so every later read of
                // the property returns the same instance.
                if (_keyDownCommand == null)
                {
                    _keyDownCommand = new CDtIntegrateRelayCommand(
                        param => this.keyDownExecute(param));
                }
                return _keyDownCommand;
            }
        }

        /// <summary>
        /// KeyDownのExecute
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void keyDownExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // The live keyboard state is read with Keyboard.IsKeyDown rather than the event's
                // key. Escape is tested first, then Return/F2, then the arrows, so only the first
                // matching group acts when several keys are held.
                CDtUITextField ui = parameter as CDtUITextField;
                if (Keyboard.IsKeyDown(Key.Escape) == true)
                {
                    // Escape moves focus from the content box to the field border; when the
                    // content box is not focused, nothing happens.
                    if (ui.ContentUI.IsFocused == true)
                    {
                        ui.FieldBorder.Focus();
                    }
                }
                else if (Keyboard.IsKeyDown(Key.Return) == true || Keyboard.IsKeyDown(Key.F2) == true)
                {
                    // Return or F2 focus the content box only when exactly one field is selected
                    // and the box is not focused yet; with two or more selected fields the key
                    // does nothing here.
                    if (this.EditStatusViewModel.SelectedFieldCount == 1 && ui.ContentUI.IsFocused == false)
                    {
                        ui.ContentUI.Focus();
                    }
                }
                else if (Keyboard.IsKeyDown(Key.Up) == true || Keyboard.IsKeyDown(Key.Down) == true
                    || Keyboard.IsKeyDown(Key.Left) == true || Keyboard.IsKeyDown(Key.Right) == true)
                {
                    // Arrow keys change nothing here; the NOTIFY_KEY_MOVEMENT notification is
                    // raised so listeners of this view model's PropertyChanged can respond.
                    this.NotifyPropertyChanged(NOTIFY_KEY_MOVEMENT);
                }
            }
            finally
            {
                // Each method here logs its start inside the try and its end in finally, so the
                // end entry is written even when the body returns early or throws.
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>LoadedCommand</summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (_loadedCommand == null)
                {
                    _loadedCommand = new CDtIntegrateRelayCommand(
                        param => this.loadedExecute(param));
                }
                return _loadedCommand;
            }
        }

        /// <summary>
        /// LoadedCommandのExecute
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void loadedExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                CDtUITextField ui = parameter as CDtUITextField;
                // Only a Loaded event that arrives while LoadStatus is not yet Loaded selects the
                // field; a newly added field (Add status) also gets keyboard focus in its content
                // box.
                if ((ui != null && this.LoadStatus != DtLoadStatus.Loaded))
                {
                    // 読込処理中であれば、ContentUI にフォーカスを当てる
                    if (this.LoadStatus == DtLoadStatus.Add)
                    {
                        ui.ContentUI.Focus();
                    }
                    // LoadStatus is set to Loaded before SelectedUIField runs, so a repeated
                    // Loaded event does not select the field again.
                    this.LoadStatus = DtLoadStatus.Loaded;
                    this.SelectedUIField(ui);
                }

                // Runs on every Loaded event, because adjustmentTextBoxTurnDown does nothing until
                // the RichTextBox reports IsLoaded.
                this.adjustmentTextBoxTurnDown();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>GotFocusCommand</summary>
        public ICommand GotFocusCommand
        {
            get
            {
                if (_gotFocusCommand == null)
                {
                    _gotFocusCommand = new CDtIntegrateRelayCommand(
                        param => this.gotFocusExecute(param));
                }
                return _gotFocusCommand;
            }
        }

        /// <summary>
        /// GotFocusCommandのExecute
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void gotFocusExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                CDtUITextField ui = parameter as CDtUITextField;
                // Acts only when the content box itself holds focus.
                if (ui != null && ui.ContentUI.IsFocused == true)
                {
                    // Holding Ctrl pushes focus back to the border, so a Ctrl-click does not start
                    // text editing. While DragEnterAction runs, m_isDBFieldDragging is true, so a
                    // focus change raised during that call marks the field as the editing field
                    // even with Ctrl held.
                    if (m_isDBFieldDragging == false && CDtUIUtility.IsCtrlKeyDown() == true)
                    {
                        ui.FieldBorder.Focus();
                    }
                    else
                    {
                        // EditingField records which field is in text editing; lostFocusExecute
                        // clears it again.
                        this.EditStatusViewModel.EditingField = ui;
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>LostFocusCommand</summary>
        public ICommand LostFocusCommand
        {
            get
            {
                if (_lostFocusCommand == null)
                {
                    _lostFocusCommand = new CDtIntegrateRelayCommand(
                        param => this.lostFocusExecute(param));
                }
                return _lostFocusCommand;
            }
        }

        /// <summary>
        /// LostFocusCommandのExecute
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void lostFocusExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                CDtUITextField ui = parameter as CDtUITextField;
                // Only once the content box no longer has focus: the selection is collapsed at the
                // document end so no highlighted range remains, and the field stops being the
                // editing field.
                if (ui != null && ui.ContentUI.IsFocused == false)
                {
                    TextPointer tp = ui.ContentUI.Document.ContentEnd;
                    ui.ContentUI.Selection.Select(tp, tp);    // 選択範囲を末尾に
                    this.EditStatusViewModel.EditingField = null;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>LostFocusRichTextBoxCommand</summary>
        public ICommand LostFocusRichTextBoxCommand
        {
            get
            {
                if (_lostFocusRichTextBoxCommand == null)
                {
                    _lostFocusRichTextBoxCommand = new CDtIntegrateRelayCommand(
                        param => this.lostFocusRichTextBoxExecute());
                }
                return _lostFocusRichTextBoxCommand;
            }
        }

        /// <summary>
        /// LostFocusRichTextBoxCommandのExecute
        /// </summary>
        private void lostFocusRichTextBoxExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The "Decide" notification is only raised here; what it commits is left to
                // listeners of this view model's PropertyChanged.
                this.NotifyPropertyChanged("Decide");
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>DropCommand</summary>
        public ICommand DropCommand
        {
            get
            {
                if (_dropCommand == null)
                {
                    _dropCommand = new CDtIntegrateRelayCommand(
                        param => this.dropExecute(param));
                }
                return _dropCommand;
            }
        }
        /// <summary>
        /// DropCommandのExecute
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void dropExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // The command parameter is expected to be an object array whose first element is
                // the DragEventArgs. Any other parameter, an event without data, or a field that
                // is not selected ends the drop with nothing inserted and no command requery.
                object[] param = parameter as object[];
                if (param == null)
                {
                    return;
                }
                DragEventArgs e = param[0] as DragEventArgs;
                if (e == null || e.Data == null)
                {
                    return;
                }
                if (this.IsSelected == false)
                {
                    return;
                }
                // The drop point is taken relative to FieldTextBox so it can be turned into a text
                // position below.
                Point pos = e.GetPosition(FieldTextBox);

                // Only data stored under the "DragSource" format as a CDtDBField is inserted;
                // other dropped data goes straight to the requery.
                CDtDBField dbField = e.Data.GetData("DragSource") as CDtDBField;
                if (dbField != null)
                {
                    // 表示文字にDBフィールドを追加
                    try
                    {
                        // With snapToText set to true, GetPositionFromPoint returns the nearest
                        // text position even when the point is not over a character, so a drop
                        // beside the text still places the caret.
                        FieldTextBox.CaretPosition = FieldTextBox.GetPositionFromPoint(pos, true);

                    }
                    catch (InvalidOperationException)
                    {  // 拡張資料にて、ドラックドロップ時にテキストボックスのレイアウトが更新されず、InvalidOperationEceptionが発生するおかげで修正
                        // テキストボックスの更新
                        FieldTextBox.UpdateLayout();
                        // その後、再度、座標から位置を取得する
                        FieldTextBox.CaretPosition = FieldTextBox.GetPositionFromPoint(pos, true);
                    }

                    // The "<name>" token goes in at the caret set above. AddUndoBuffer then
                    // records it only if the serialized document now differs from the XAML stored
                    // in the library.
                    this.appendDBFieldToTextBox(dbField.Name);
                    this.AddUndoBuffer(new Collection<DtUndoBufferDataType>() { DtUndoBufferDataType.Text }, true);
                }
                // CanExecute of all commands is re-evaluated after any drop that passed the checks
                // above, whether or not a DB field was inserted.
                CommandManager.InvalidateRequerySuggested();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>SelectionChangedCommand</summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                if (_selectionChangedCommand == null)
                {
                    _selectionChangedCommand = new CDtIntegrateRelayCommand(
                        param => this.selectionChangedExecute());
                }
                return _selectionChangedCommand;
            }
        }

        /// <summary>
        /// SelectionChangedCommandのExecute
        /// </summary>
        private void selectionChangedExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Nothing is refreshed for an unselected field or when no property-panel view
                // model exists.
                if (this.IsSelected == false || this.EditStatusViewModel.FieldPropertyViewModel == null)
                {
                    return;
                }
                // IsValidChange stays false while SetProperty pushes the selection's formatting
                // into the panel. The panel change handlers return early on false, so the values
                // being shown are not applied back to the text and no undo entry is added; the
                // flag is set true again afterwards.
                this.EditStatusViewModel.FieldPropertyViewModel.IsValidChange = false;
                this.SetProperty();
                this.EditStatusViewModel.FieldPropertyViewModel.IsValidChange = true;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region 内部メソッド
        internal void PreviewFieldTextBoxMouseDown(CDtUIField i_uiField)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_uiField);

                // A Ctrl-press on the text area is handled as a press on the resize line, which in
                // this class focuses the border instead of the content box, so Ctrl-clicks do not
                // start text editing.
                if (CDtUIUtility.IsCtrlKeyDown() == true)
                {
                    this.PreviewFieldResizeLineMouseDown(i_uiField);
                    return;
                }

                CDtUITextField ui = i_uiField as CDtUITextField;
                // Outside SelectObject mode, or for a UI object that is not a text field, the
                // press is ignored.
                if (this.EditStatusViewModel.OperationMode != DtOperationModes.SelectObject || ui == null)
                {
                    return;
                }
                // The content box is focused before the selection logic runs, so the press can
                // start text editing.
                if (ui.ContentUI.IsKeyboardFocused == false)
                {
                    ui.ContentUI.Focus();
                }
                // When this field is already part of a multi-selection, only IsSelected is
                // re-raised, so the other selected fields stay selected. Otherwise SelectedUIField
                // makes this field the selection.
                if (this.IsSelected == true && this.EditStatusViewModel.SelectedFieldCount > 1)
                {
                    NotifyPropertyChanged("IsSelected");
                }
                else
                {
                    SelectedUIField(i_uiField);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドリサイズラインを掴んだ瞬間に発生する処理
        /// </summary>
        /// <param name="i_uiField">Ctrlを含む画面Fieldオブジェクト</param>
        internal override void PreviewFieldResizeLineMouseDown(CDtUIField i_uiField)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_uiField);

                CDtUITextField ui = i_uiField as CDtUITextField;
                // Outside SelectObject mode, or for a UI object that is not a text field, neither
                // the base handling nor the focus change runs.
                if (this.EditStatusViewModel.OperationMode != DtOperationModes.SelectObject || ui == null)
                {
                    return;
                }
                base.PreviewFieldResizeLineMouseDown(i_uiField);

                // After the base handling, the border takes keyboard focus unless IsReleaseField
                // is set or the border already has focus. Focusing the border rather than the
                // content box keeps the field out of text editing.
                if (this.IsReleaseField == false && ui.FieldBorder.IsKeyboardFocused == false)
                {
                    ui.FieldBorder.Focus();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// TextFieldにStringのリストをPasteする
        /// </summary>
        /// <param name="i_pasteList">ペーストするリスト</param>
        internal void PasteTextFieldStringList(Collection<string> i_pasteList)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_pasteList);

                // The insertion point is found the same way in all three insert paths (list paste,
                // string paste, DB field token). With an empty selection it is the inline at the
                // caret; otherwise the selected text is deleted first and the inline returned by
                // RemoveSelectionText is used.
                Inline afterInline = null;
                if (this.FieldTextBox.Selection.IsEmpty)
                {
                    afterInline = CDtTextUtility.GetCaretPositionInline(this.FieldTextBox);
                }
                else
                {// 選択されている場合は選択文字列削除
                    afterInline = CDtTextUtility.RemoveSelectionText(this.FieldTextBox);
                }

                // Moving the caret to the end of that inline makes CaretPosition.Paragraph the
                // paragraph that holds the insertion point, and both insert helpers receive that
                // paragraph.
                this.FieldTextBox.CaretPosition = afterInline.ContentEnd;

                Inline newInline = null;
                // i_pasteList must hold at least one entry, because its first entry picks the
                // path. IndexOf returning 0 means the entry starts with the "Paragraph_Start"
                // marker, so the list is inserted as paragraphs; a list whose first entry is plain
                // text is inserted as inlines into the current paragraph.
                if (i_pasteList[0].IndexOf("Paragraph_Start", StringComparison.Ordinal) != 0)
                {
                    // 行が無い場合
                    newInline = CDtTextUtility.InsertInlineInParagraph(this.FieldTextBox.CaretPosition.Paragraph, afterInline, i_pasteList); ;
                }
                else
                {
                    // 行がある場合
                    newInline = CDtTextUtility.InsertParagraphList(this.FieldTextBox.CaretPosition.Paragraph, afterInline, i_pasteList, this.FieldTextBox.Document);
                }

                // The caret ends after the inline returned by the insert helper, so further typing
                // continues after the pasted content.
                this.FieldTextBox.CaretPosition = newInline.ContentEnd;

                this.AddUndoBuffer(new Collection<DtUndoBufferDataType>() { DtUndoBufferDataType.Text }, true);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// System中のStringをPasteする
        /// </summary>
        /// <param name="i_pasteStr">ペースト文字列</param>
        public void PasteTextFieldSystemString(string i_pasteStr)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_pasteStr);

                Inline afterInline = null;
                if (this.FieldTextBox.Selection.IsEmpty)
                {
                    afterInline = CDtTextUtility.GetCaretPositionInline(this.FieldTextBox);
                }
                else
                {// 選択されている場合は選択文字列削除
                    afterInline = CDtTextUtility.RemoveSelectionText(this.FieldTextBox);
                }

                // 新規Runを作成し、Runのプロパティ変更時にエラーが発生しないようにする
                Inline newInline = CDtTextUtility.CreateRunProperty(i_pasteStr, afterInline);
                // The new inline goes directly after the insertion inline, inside that inline's
                // own paragraph, so the string joins the paragraph at the insertion point.
                afterInline.ContentStart.Paragraph.Inlines.InsertAfter(afterInline, newInline);

                this.FieldTextBox.CaretPosition = newInline.ContentEnd;

                this.AddUndoBuffer(new Collection<DtUndoBufferDataType>() { DtUndoBufferDataType.Text }, true);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プレビュー用テキストを削除する
        /// </summary>
        internal void ClearPreviewText()
        {
            try
            {
                // Only the PagePadding hook is detached from the current Document; the document's
                // text stays until a caller replaces Document. Both display methods call this
                // before loading a new FlowDocument, so the document being replaced does not keep
                // SetPadding attached.
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // PagePaddingの変更を監視するためのイベントを削除します。
                DependencyPropertyDescriptor.FromProperty(FlowDocument.PagePaddingProperty, typeof(FlowDocument))
                                            .RemoveValueChanged(FieldTextBox.Document, SetPadding);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プレビュー用テキストの表示を行う
        /// </summary>
        internal void DisplayPreviewText()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 実際に表示する文字列を取得する
                string xamlStr = (this.LibField as CDtVariableLib.Field.CDtTextField).GetStringFlowDocumentXamlPreview(this.VariableDataBase);
                // The preview XAML is requested with the VariableDataBase. The two indexes serve
                // only as a presence test: a string missing either FlowDocument tag leaves the
                // current document and its hook unchanged.
                int startIndex = xamlStr.IndexOf("<FlowDocument", StringComparison.Ordinal); // Flowdocumentの開始位置を取得する
                int endIndex = xamlStr.IndexOf("</FlowDocument>", StringComparison.Ordinal);   // </FlowDocument>の位置を取得する

                if (startIndex == -1 || endIndex == -1)
                {    // Flowdocumentのタグがなければ、以下の処理を行わない
                    return;
                }

                // xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml"をFlowDocument直後に追加する
                string sub = "<FlowDocument xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"";
                // Replace acts on every occurrence of "<FlowDocument", so each FlowDocument start
                // tag in the string gets the x namespace declaration that XamlReader needs to
                // resolve x: prefixed content.
                xamlStr = xamlStr.Replace("<FlowDocument", sub);    // 上記の文字列の置き換えを実行

                // The XAML is encoded as UTF-8 bytes so XamlReader.Load can read it from a stream.
                using (MemoryStream ms = new MemoryStream(new UTF8Encoding().GetBytes(xamlStr)))
                {
                    //Textfiled Previewの無作為レフレッシュ,View窓口のエラー処理 
                    this.ClearPreviewText();
                    // The loaded document replaces the box's document outright, so the caret,
                    // selection and formatting of the old one are dropped. Its PagePadding is then
                    // set from FieldPadding, and SetPadding, attached next, restores that value
                    // whenever something else changes it.
                    FieldTextBox.Document = XamlReader.Load(ms) as FlowDocument;

                    // PagePaddingの設定
                    FieldTextBox.Document.PagePadding = FieldPropertySizePositionViewModel.FieldPadding;

                    // PagePaddingの変更を監視するためのイベントを設定します。
                    DependencyPropertyDescriptor.FromProperty(FlowDocument.PagePaddingProperty, typeof(FlowDocument))
                                                .AddValueChanged(FieldTextBox.Document, SetPadding);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 編集可能な文字列の表示
        /// 編集可能な文字列はそのままDBFielが表示される感じになります
        /// </summary>
        public void DisplayEditingText()
        {
            // System.Windows.Markup.XamlReader を使用すると文字列の最後に、<FlowDocument/>のタグが付加される。
            // これを表示してしまうと駄目なのでその修正を行う。
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The library's XAML is parsed as XML first. XmlResolver is null so no external
                // resources, such as DTDs, are fetched while parsing.
                string str = this.LibTextField.GetStringRTBXaml();

                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.LoadXml(str);
                                
                string xamlstr = xdoc.DocumentElement.InnerXml; //OuterXmlだとエラーが発生し違うタグが認識されて出力される為、子要素だけを取得

                // Flowdocumentから始まるように文字列を取得する
                int findIndex = xamlstr.IndexOf("<FlowDocument", StringComparison.Ordinal);
                // If the root has no FlowDocument tag among its children, the method returns
                // before touching the box, so the caret is not moved either.
                if (findIndex == -1)
                {    // Flowdocumentのタグがなければ、以下の処理を行わない
                    return;
                }

                // Flowdocumentのタグより上の文字を削除する
                xamlstr = xamlstr.Substring(findIndex);

                // xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml"をFlowDocument直後に追加する
                string sub = "<FlowDocument xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"";
                // As in DisplayPreviewText, every FlowDocument start tag receives the x namespace
                // declaration.
                xamlstr = xamlstr.Replace("<FlowDocument", sub);    // 上記の文字列の置き換えを実行

                using (MemoryStream ms = new MemoryStream(new UTF8Encoding().GetBytes(xamlstr)))
                {
                    //Textfiled Previewの無作為レフレッシュ,View窓口のエラー処理 
                    this.ClearPreviewText();
                    // Unlike DisplayPreviewText, PagePadding is not assigned here; SetPadding is
                    // attached, and it only runs when PagePadding changes later.
                    FieldTextBox.Document = XamlReader.Load(ms) as FlowDocument;
                    //ビュー窓口内、窓口枠線サイズによって、選択されたテキストボックス内文章enter文サイズ変更 
                    DependencyPropertyDescriptor.FromProperty(FlowDocument.PagePaddingProperty, typeof(FlowDocument))
                                                .AddValueChanged(FieldTextBox.Document, SetPadding);
                }
                // The caret goes to the end of the newly loaded document, so editing continues
                // after the existing text.
                FieldTextBox.CaretPosition = FieldTextBox.Document.ContentEnd;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// プロパティの設定
        /// </summary>
        internal void SetProperty()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Text formatting is read first, then paragraph arrangement, and then the library
                // field's position setting is handed to the size-position view model. The last
                // step is skipped while no library text field is set, as during construction.
                this.SetTextProperty();
                this.SetArrangementProperty();
                if (this.LibTextField != null)
                {
                    this.FieldPropertySizePositionViewModel.SetFieldPositionSetting(this.LibTextField.GetProperty().FieldPositionSetting);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region 外部メソッド

        /// <summary>
        /// ViewModelクラスのコンストラクタ
        /// </summary>
        /// <param name="i_editStatusViewModel">エディット状態viewModel</param>
        /// <param name="i_richTextBox"> フィールドに設置しているテキストボックス</param>
        /// <param name="i_variableDB">VariableDB</param>
        internal CDtUITextFieldViewModel(CDtEditStatusViewModel i_editStatusViewModel,
            RichTextBox i_richTextBox, CDtVariableDataBase i_variableDB, CDtVariableEditIFManager i_VariableEditIFManager)
            : base(i_editStatusViewModel, i_richTextBox, i_variableDB, i_VariableEditIFManager)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_editStatusViewModel, i_richTextBox);

                // FieldTextBox is assigned before InitFieldTextBoxProperty because that method
                // reads and writes FieldTextBox.Document.
                FieldTextBox = i_richTextBox;
                InitFieldTextBoxProperty();
                // A PageWidth of NaN lets the document take its width from the box, so text wraps
                // at the box edge. adjustmentTextBoxTurnDown sets a fixed width only briefly and
                // then returns to NaN.
                FieldTextBox.Document.PageWidth = double.NaN;
                m_isDBFieldDragging = false;
                m_libTextField = null;
                this.FieldKind = Variable.VariableLib.Field.DtFieldKind.Text;
                // This subscription lasts as long as the view model and is removed in Dispose.
                this.EditStatusViewModel.PropertyChanged += this.editStatusViewModelPropertyChanged;
                // InitFieldTextBoxProperty may already have created these view models through
                // SetProperty. They are reset here and, only when a property panel exists, rebuilt
                // as copies of the panel's text and arrangement values.
                this.m_fieldPropertyTextViewModel = null;
                this.m_fieldPropertyArrangementViewModel = null;
                if (i_editStatusViewModel.FieldPropertyViewModel != null)
                {
                    this.m_fieldPropertyTextViewModel = new CDtFieldPropertyTextViewModel();
                    this.m_fieldPropertyArrangementViewModel = new CDtFieldPropertyArrangementViewModel();
                    this.m_fieldPropertyTextViewModel.SetFieldPropertyTextVMProperty(i_editStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel);
                    this.m_fieldPropertyArrangementViewModel.SetFieldPropertyArrangementVMProperty(i_editStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel);
                    // The panel's current text and arrangement values are then applied to the
                    // whole document, so a new field starts with the formatting shown in the
                    // panel.
                    CDtTextUtility.ApplyAllFlowDocumentTextProperty(i_editStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel, FieldTextBox.Document);
                    CDtTextUtility.ApplyAllFlowDocumentArrangementProperty(i_editStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel, FieldTextBox.Document);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// このフィールドビューモデルの変更イベントを設定
        /// </summary>
        internal override void SetFieldPropertyChanged()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // IsSetPropertyChangedEvent stops a second call from subscribing the five handlers
                // again, which would make each change run twice. With no panel view model, nothing
                // is attached.
                if (this.EditStatusViewModel.FieldPropertyViewModel == null || this.IsSetPropertyChangedEvent == true)
                {
                    return;
                }
                this.IsSetPropertyChangedEvent = true;
                this.EditStatusViewModel.FieldPropertyViewModel.PropertyChanged += this.fieldPropertyViewModelPropertyChanged;
                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.PropertyChanged += this.fieldPropertyTextViewModelPropertyChanged;
                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.PropertyChanged += this.fieldPropertyArrangementViewModelPropertyChanged;
                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyDecorationViewModel.PropertyChanged += this.fieldPropertyDecorationViewModelPropertyChanged;
                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertySizePositionViewModel.PropertyChanged += this.fieldPropertySizePositionViewModelPropertyChanged;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// このフィールドビューモデルの変更イベントを削除
        /// </summary>
        internal override void UnSetFieldPropertyChanged()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Mirrors SetFieldPropertyChanged: it detaches from the panel view model present
                // now, and only when the flag says the handlers were attached.
                if (this.EditStatusViewModel.FieldPropertyViewModel == null || this.IsSetPropertyChangedEvent == false)
                {
                    return;
                }
                this.IsSetPropertyChangedEvent = false;
                this.EditStatusViewModel.FieldPropertyViewModel.PropertyChanged -= this.fieldPropertyViewModelPropertyChanged;
                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.PropertyChanged -= this.fieldPropertyTextViewModelPropertyChanged;
                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.PropertyChanged -= this.fieldPropertyArrangementViewModelPropertyChanged;
                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyDecorationViewModel.PropertyChanged -= this.fieldPropertyDecorationViewModelPropertyChanged;
                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertySizePositionViewModel.PropertyChanged -= this.fieldPropertySizePositionViewModelPropertyChanged;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DBフィールドを追加
        /// </summary>
        /// <param name="i_dbField">追加するDBフィールド</param>
        internal override void AppendDBField(CDtDBField i_dbField)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_dbField);

                // フォーカスが当たってない場合、文字列追加前にフォーカスを当てておかないとDBフィールドが先頭に表示される（表示がおかしくなる）
                if (this.FieldTextBox.IsFocused == false)
                {
                    this.FieldTextBox.Focus();
                    this.FieldTextBox.CaretPosition = this.FieldTextBox.Document.ContentEnd;
                }
                // The token is inserted at the caret, or in place of a selected range. Unlike
                // dropExecute, the caret is not moved when the box already has focus, and a Text
                // undo entry follows.
                this.appendDBFieldToTextBox(i_dbField.Name);
                this.AddUndoBuffer(new Collection<DtUndoBufferDataType>() { DtUndoBufferDataType.Text }, true);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドラッグエンター時の処理
        /// </summary>
        /// <param name="i_uiField">画面Fieldオブジェクト</param>
        internal override void DragEnterAction(CDtUIField i_uiField)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_uiField);

                CDtUITextField ui = i_uiField as CDtUITextField;
                if (ui == null)
                {
                    return;
                }
                // The flag is true only while ContentUI.Focus and the base handling run, so
                // gotFocusExecute sees a drag in progress and keeps the content box focused even
                // with Ctrl held. It is reset right after.
                this.m_isDBFieldDragging = true;
                ui.ContentUI.Focus();
                base.DragEnterAction(i_uiField);
                this.m_isDBFieldDragging = false;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// このビューモデルの利用を終了する
        /// </summary>
        public override void Dispose()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The base cleanup runs first. Then the EditStatusViewModel subscription made in
                // the constructor is removed, so that view model no longer references this one.
                base.Dispose();
                this.EditStatusViewModel.PropertyChanged -= this.editStatusViewModelPropertyChanged;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドライブラリを設定する
        /// </summary>
        /// <param name="i_field">フィールドライブラリ</param>
        internal override void SetFieldLibrary(CDtVariableLib.Field.CDtField i_field)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_field);

                base.SetFieldLibrary(i_field);

                // DisplayPreviewText reads LibField as a CDtTextField, so i_field is expected to
                // be a text field; the as cast leaves LibTextField null for any other kind.
                this.LibTextField = i_field as CDtVariableLib.Field.CDtTextField;
                this.DisplayPreviewText();

                // 枠線を設定(初期値は通常文字)
                CDtXamlExtend.WriteAttribute(this.FieldTextBox, ExtendAttributes.LineStyle, this.FieldPropertyDecorationViewModel.LineStyle);
                CDtXamlExtend.WriteAttribute(this.FieldTextBox, ExtendAttributes.LineColor, this.FieldPropertyDecorationViewModel.LineColor);
                // DisplayPreviewText already sets this padding unless it returned early for a
                // missing FlowDocument tag; this line sets it in either case.
                FieldTextBox.Document.PagePadding = FieldPropertySizePositionViewModel.FieldPadding;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// UIフィールドを選択状態かの設定をする
        /// </summary>
        /// <param name="i_uiField">画面オブジェクト</param>
        internal override void SelectedUIField(CDtUIField i_uiField)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                base.SelectedUIField(i_uiField);

                CDtUITextField ui = i_uiField as CDtUITextField;
                if (ui == null)
                {
                    return;
                }
                // After the base selection, the border gets keyboard focus only if neither the
                // content box nor the border has it, so a field already in text editing keeps its
                // caret.
                if (ui.ContentUI.IsKeyboardFocused == false && ui.FieldBorder.IsKeyboardFocused == false)
                {
                    ui.FieldBorder.Focus();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region 固有メソッド
        /// <summary>
        /// Fieldの装飾関連のプロパティViewModelからのイベントプロパティ
        /// </summary>
        /// <param name="i_sender">イベント送信元</param>
        /// <param name="i_event">イベント情報</param>
        protected override void fieldPropertyDecorationViewModelPropertyChanged(object i_sender, PropertyChangedEventArgs i_event)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_event);

                // The panel handlers here share this guard. Changes are ignored while
                // IsValidChange is false (SetProperty is filling the panel), while a field is
                // loading, while NotifyUIFieldCount is nonzero, or for a null event.
                if (this.EditStatusViewModel.FieldPropertyViewModel.IsValidChange == false || this.EditStatusViewModel.IsLoadingField == true
                    || this.EditStatusViewModel.NotifyUIFieldCount != 0 || i_event == null)
                {
                    return;
                }
                double tempWidth = 0;
                double tempOpacity = 0;
                // The library's line width and opacity are read before the base handler runs, so
                // they hold the values from before this change. The second switch compares them
                // with the view model's new values.
                switch (i_event.PropertyName)
                {
                    case "DecideLineThickness":
                        tempWidth = this.LibField.GetProperty().FieldDecorationSetting.LinePoint;
                        break;
                    case "AllOpacity":
                        tempOpacity = this.LibField.GetProperty().FieldDecorationSetting.Opacity;
                        break;
                    default:
                        break;
                }
                base.fieldPropertyDecorationViewModelPropertyChanged(i_sender, i_event);

                bool isFieldReload = false;
                switch (i_event.PropertyName)
                {
                    case "LineStyle":
                        // A line style change writes the attribute onto the box, re-wraps the text
                        // for the new border, and then saves the box's XAML to the library.
                        CDtXamlExtend.WriteAttribute(this.FieldTextBox, ExtendAttributes.LineStyle, this.FieldPropertyDecorationViewModel.LineStyle);
                        this.adjustmentTextBoxTurnDown();
                        isFieldReload = true;
                        break;
                    case "LineColor":
                        CDtXamlExtend.WriteAttribute(this.FieldTextBox, ExtendAttributes.LineColor, this.FieldPropertyDecorationViewModel.LineColor);
                        isFieldReload = true;
                        break;
                    case "LineThickness":
                        // フィールドに設定されているBorderThicknessにフォーカスを置かないと線幅を認識していないため
                        // フィールドビューモデルにある線幅プロパティがBorderThicknessに設定され、線幅が反映されない。
                        // そのためTextFieldに線幅を反映させるために編集画面に表示している線を編集線に置いて置く対応をしております。
                        CDtFieldPropertyDecorationViewModel decorationvm = i_sender as CDtFieldPropertyDecorationViewModel;
                        // A zero or NaN thickness causes no re-wrap. For other values the text is
                        // re-wrapped, but the library is not written here; that happens when
                        // DecideLineThickness arrives.
                        if (decorationvm.LineThickness == 0 || double.IsNaN(decorationvm.LineThickness) == true)
                        {
                            break;
                        }
                        this.adjustmentTextBoxTurnDown();
                        break;
                    case "DecideLineThickness":
                        // For example, a LinePoint read as 1 and a LineThickness now 2 differ, so
                        // the box's XAML is written to the library; equal values write nothing.
                        if (tempWidth != this.FieldPropertyDecorationViewModel.LineThickness)
                        {
                            isFieldReload = true;
                        }
                        break;
                    case "AllOpacity":
                        if (tempOpacity != this.FieldPropertyDecorationViewModel.AllOpacity)
                        {
                            isFieldReload = true;
                        }
                        break;
                    default:
                        break;
                }
                if (isFieldReload == true)
                {
                    // Writes the box's XAML to the library directly, without the diff check or
                    // undo grouping of AddUndoBuffer.
                    this.setRtbXamlStringToLibrary();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドのサイズ位置関連のプロパティViewModelからのイベント
        /// </summary>
        /// <param name="i_sender">イベント送信元</param>
        /// <param name="i_event">イベント情報</param>
        protected override void fieldPropertySizePositionViewModelPropertyChanged(object i_sender, PropertyChangedEventArgs i_event)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_event);
                
                // [JIRA PF-4997]フィールドビューモデル、ライブラリ両方の更新が行われているため、
                //               改行ありのプロパティを再設定する様にprivate→protected に変更する
                base.fieldPropertySizePositionViewModelPropertyChanged(i_sender, i_event);

                // Unlike the other handlers, the base handler runs before the guard, so it sees
                // every change; only the padding update below is subject to the guard.
                if (this.EditStatusViewModel.FieldPropertyViewModel.IsValidChange == false || this.EditStatusViewModel.IsLoadingField == true
                    || this.EditStatusViewModel.NotifyUIFieldCount != 0 || i_event == null)
                {
                    return;
                }
                // Events whose sender is not the size-position view model are ignored.
                if ((i_sender is CDtFieldPropertySizePositionViewModel) == false)
                {
                    return;
                }

                switch (i_event.PropertyName)
                {
                    case "FieldPropertySizePosition":

                        // TextFiledの余白を調整する
                        FieldTextBox.Document.PagePadding = FieldPropertySizePositionViewModel.FieldPadding;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// PreviewFieldPropertyViewModelを備えた画面のイベント
        /// </summary>
        /// <param name="i_sender">イベント送信元</param>
        /// <param name="i_event">イベント情報</param>
        private void editStatusViewModelPropertyChanged(object i_sender, PropertyChangedEventArgs i_event)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_event);

                // A change of PreviewFieldPropertyViewModel detaches this field's panel handlers;
                // a FieldPropertyViewModel change is matched but does nothing here.
                switch (i_event.PropertyName)
                {
                    case "PreviewFieldPropertyViewModel":
                        this.UnSetFieldPropertyChanged();
                        break;
                    case "FieldPropertyViewModel":
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テキストボックスにDBフィールドを追加
        /// </summary>
        /// <param name="i_name">フィールド名</param>
        private void appendDBFieldToTextBox(string i_name)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_name);

                Inline afterInline = null;
                if (this.FieldTextBox.Selection.IsEmpty)
                {
                    afterInline = CDtTextUtility.GetCaretPositionInline(this.FieldTextBox);
                }
                else
                {// 選択されている場合は選択文字列削除
                    afterInline = CDtTextUtility.RemoveSelectionText(this.FieldTextBox);
                }
                // The name is wrapped in angle brackets, so "Price" becomes "<Price>". It is built
                // as an InlineUIContainer, which the text box treats as one element and whose
                // child SetTextProperty reads as a TextBlock. The token is inserted after the
                // insertion inline, and the caret is placed after it.
                InlineUIContainer newInline = CDtTextUtility.CreateTextBlockProperty("<" + i_name + ">", afterInline, this.FieldTextBox.Document);
                afterInline.ContentStart.Paragraph.Inlines.InsertAfter(afterInline, newInline);
                this.FieldTextBox.CaretPosition = newInline.ContentEnd;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テキストプロパティの設定
        /// </summary>
        private void SetTextProperty()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // ドキュメント全体のプロパティ取得
                CDtFieldPropertyTextViewModel contentPropertyVM = new CDtFieldPropertyTextViewModel();
                // contentPropertyVM holds the FlowDocument's own formatting. It is the starting
                // point for the caret path and is passed to the selected-area walk as the
                // document-level fallback.
                contentPropertyVM.SetFlowDocumentProperty(this.FieldTextBox.Document);

                // 選択範囲のプロパティ取得
                CDtFieldPropertyTextViewModel documentAllPropertyVM = new CDtFieldPropertyTextViewModel();

                // These flags are passed by reference to the per-element readers. Only HasSetBold
                // is read afterwards, to tell whether any element in the range was read.
                bool IsMixedFontName = false;
                bool IsMixedFontSize = false;
                bool IsMixedForeground = false;
                bool IsMixedBold = false;
                bool IsMixedItaric = false;
                bool IsMixedUnderLine = false;
                bool IsMixedStrikeThrough = false;
                bool HasSetBold = false;
                bool HasSetItaric = false;
                bool HasSetUnderLine = false;
                bool HasSetStrikeThrough = false;

                TextRange textrange = new TextRange(this.FieldTextBox.Document.ContentStart, this.FieldTextBox.Document.ContentEnd);
                // CR and LF are removed so that a document holding only empty paragraphs counts as
                // empty; for example, text consisting of "\r\n" becomes "" and the caret path
                // below is taken.
                string documentText = textrange.Text.Replace("\r", "").Replace("\n", "");

                // The selection replaces the whole-document range only when the box has focus, the
                // document has text and exactly one field is selected. An unfocused non-empty
                // document is therefore read over its full range by the selected-area path.
                if (this.FieldTextBox.IsFocused && !string.IsNullOrEmpty(documentText) && this.EditStatusViewModel.SelectedFieldCount == 1)
                {
                    textrange = this.FieldTextBox.Selection;
                }

                if (textrange.IsEmpty || string.IsNullOrEmpty(documentText))
                {   // 選択範囲している文字がなければ全文章でプロパティを設定する
                    // Caret path: start from the document-level values, then override them with
                    // the formatting of the element at the caret.
                    documentAllPropertyVM.SetFieldPropertyTextVMProperty(contentPropertyVM);

                    System.Windows.Documents.TextPointer caretPos = this.FieldTextBox.CaretPosition;

                    // At a caret inside a Run, that Run's font name, size, weight, colour, style
                    // and decorations are used. Inside an InlineUIContainer, the TextBlock it
                    // holds is used. Any other parent keeps the document values.
                    if (caretPos.Parent is System.Windows.Documents.Run)
                    {
                        Run run = caretPos.Parent as Run;
                        // キャレット直下のプロパティを設定する
                        documentAllPropertyVM.FontName = CDtTextUtility.GetWin32FontName(run, this.FieldTextBox.Document);
                        // FontSize is formatted with the current culture, so 10.5 becomes "10,5"
                        // in a culture that uses a decimal comma; InitFieldTextBoxProperty parses
                        // it back with the same culture.
                        documentAllPropertyVM.FontSize = run.FontSize.ToString((IFormatProvider)CultureInfo.CurrentCulture);
                        documentAllPropertyVM.IsBold = CDtTextUtility.GetIsBold(run, this.FieldTextBox.Document);
                        documentAllPropertyVM.Foreground = run.Foreground;
                        documentAllPropertyVM.IsItalic = CDtTextUtility.GetIsItalic(run, this.FieldTextBox.Document);
                        documentAllPropertyVM.IsUnderLine = CDtTextUtility.ContainsTextDecoration(run.TextDecorations, TextDecorations.Underline[0]);
                        documentAllPropertyVM.IsStrikeThrough = CDtTextUtility.ContainsTextDecoration(run.TextDecorations, TextDecorations.Strikethrough[0]);
                    }
                    else if (caretPos.Parent is System.Windows.Documents.InlineUIContainer)
                    {
                        InlineUIContainer inlineUIC = caretPos.Parent as InlineUIContainer;
                        if (inlineUIC != null)
                        {
                            TextBlock caretTextBlock = inlineUIC.Child as TextBlock;
                            if (caretTextBlock != null)
                            {
                                string win32Fontname = CDtTextUtility.GetWin32FontName(caretTextBlock);
                                documentAllPropertyVM.FontName = win32Fontname;
                                documentAllPropertyVM.FontSize = caretTextBlock.FontSize.ToString((IFormatProvider)CultureInfo.CurrentCulture);
                                documentAllPropertyVM.IsBold = CDtTextUtility.GetIsBold(caretTextBlock);
                                documentAllPropertyVM.Foreground = caretTextBlock.Foreground;
                                documentAllPropertyVM.IsItalic = CDtTextUtility.GetIsItalic(caretTextBlock);
                                documentAllPropertyVM.IsUnderLine = CDtTextUtility.ContainsTextDecoration(caretTextBlock.TextDecorations, TextDecorations.Underline[0]);
                                documentAllPropertyVM.IsStrikeThrough = CDtTextUtility.ContainsTextDecoration(caretTextBlock.TextDecorations, TextDecorations.Strikethrough[0]);
                            }
                        }
                    }

                    // ExistSelectText is false for a focused box showing only a caret, and true
                    // when the box is unfocused and the document values stand for the whole field.
                    // Text decorations are not editable in this path.
                    if (FieldTextBox.IsFocused == true)
                    {
                        documentAllPropertyVM.ExistSelectText = false;
                    }
                    else
                    {
                        documentAllPropertyVM.ExistSelectText = true;
                    }
                    documentAllPropertyVM.IsEditableTextDecoration = false;
                }
                else
                {   // 選択範囲がある場合
                    // Mind the argument order: contentPropertyVM fills the method's first
                    // parameter, and documentAllPropertyVM is passed by reference as the
                    // accumulator that collects the range's formatting.
                    this.SetTextPropertyForSelectedArea(contentPropertyVM, ref documentAllPropertyVM,
                                                        ref IsMixedFontName, ref IsMixedFontSize, ref IsMixedForeground, ref IsMixedBold, ref IsMixedItaric, ref IsMixedUnderLine, ref IsMixedStrikeThrough,
                                                        ref HasSetBold, ref HasSetItaric, ref HasSetUnderLine, ref HasSetStrikeThrough, textrange);
                    // HasSetBold being true means at least one Run or TextBlock in the range was
                    // read. Only then are selection and decoration editing enabled in the panel;
                    // otherwise those two flags are left as they are.
                    if (HasSetBold == true)
                    {   // 選択範囲の属性を取得できた場合
                        documentAllPropertyVM.ExistSelectText = true;
                        documentAllPropertyVM.IsEditableTextDecoration = true;
                    }
                }
                //プロパティパネルに入る要素がnullの場合、初期化する
                if (m_fieldPropertyTextViewModel == null)
                {
                    m_fieldPropertyTextViewModel = new CDtFieldPropertyTextViewModel();
                }
                // The result is copied into this field's own view model and, when a panel exists
                // and exactly one field is selected, into the panel too.
                m_fieldPropertyTextViewModel.SetFieldPropertyTextVMProperty(documentAllPropertyVM);
                this.NotifyPropertyChanged("FieldPropertyTextViewModel");
                if (this.EditStatusViewModel.FieldPropertyViewModel != null && this.EditStatusViewModel.SelectedFieldCount == 1)
                {   // PropertyPanelも表示されている場合
                    EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.SetFieldPropertyTextVMProperty(documentAllPropertyVM);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// テキスト選択の値をプロパティに設定する
        /// </summary>
        /// <param name="documentAllPropertyVM"> ドキュメント全体のプロパティ </param>
        /// <param name="contentPropertyVM">テキストが選択されているときの値を設定するプロパティ</param>
        /// <param name="IsMixedFontName">FontNameをミックスしているかどうか</param>
        /// <param name="IsMixedFontSize">FontSizeをミックスしているかどうか</param>
        /// <param name="IsMixedForeground">Foregroundをミックスしているかどうか</param>
        /// <param name="IsMixedBold">Boldをミックスしているかどうか</param>
        /// <param name="IsMixedItaric">Itaricをミックスしているかどうか</param>
        /// <param name="IsMixedUnderLine">UnderLineをミックスしているかどうか</param>
        /// <param name="IsMixedStrikeThrough">StrikeThroughをミックスしているかどうか</param>
        /// <param name="HasSetBold">Boldを設定したかどうか</param>
        /// <param name="HasSetItaric">Itaricを設定したかどうか</param>
        /// <param name="HasSetUnderLine">UnderLineを設定したかどうか</param>
        /// <param name="HasSetStrikeThrough">StrikeThroughを設定したかどうか</param>
        /// <param name="textrange">選択テキスト</param>
        private void SetTextPropertyForSelectedArea(
            CDtFieldPropertyTextViewModel documentAllPropertyVM, ref CDtFieldPropertyTextViewModel contentPropertyVM,
            ref bool IsMixedFontName, ref bool IsMixedFontSize, ref bool IsMixedForeground, ref bool IsMixedBold, ref bool IsMixedItaric, ref bool IsMixedUnderLine, ref bool IsMixedStrikeThrough,
            ref bool HasSetBold, ref bool HasSetItaric, ref bool HasSetUnderLine, ref bool HasSetStrikeThrough, TextRange textrange)
        {
            // TextPointerとは、インデックスみたいなもんです
            // それぞれの属性が終わる部分で区切って、属性ごとに設定したいのですが、ElementEndというのは今現在使われていないらしいので
            // 次のElementStartを変わり目としています。
            TextPointer tp = textrange.Start;
            // The range is walked one context position at a time, from start to end inclusive.
            // Formatting is read only at positions just after an element start, or at the range
            // start itself, so each element is read once as it is entered.
            while (tp != null && tp.CompareTo(textrange.End) <= 0)
            {
                if (tp.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.ElementStart || tp == textrange.Start)
                {
                    // Text属性もっているかどうかで切り替え
                    if (tp.Parent is Run)
                    {
                        Run run = tp.Parent as Run;
                        // A Run is read when the range has no text at all or when the Run has
                        // text, so empty Runs inside a non-empty range are skipped.
                        if (string.IsNullOrEmpty(textrange.Text) || !string.IsNullOrEmpty(run.Text))
                        {
                            bool isIgnoreRun = false;
                            IsIgnoreRunForSelectedTextProperty(textrange, ref tp, run, ref isIgnoreRun);
                            // When the Run is ignored, the helper has already moved tp forward, so
                            // continue skips the normal advance at the bottom of the loop.
                            if (isIgnoreRun)
                            {
                                continue;
                            }

                            CDtTextUtility.SetRunTextProperty(contentPropertyVM,
                                                       ref IsMixedFontName, ref IsMixedFontSize, ref IsMixedForeground, ref IsMixedBold, ref IsMixedItaric, ref IsMixedUnderLine, ref IsMixedStrikeThrough,
                                                       ref HasSetBold, ref HasSetItaric, ref HasSetUnderLine, ref HasSetStrikeThrough, run, this.FieldTextBox.Document);
                        }
                    }
                    else if (tp.Parent is InlineUIContainer)
                    {
                        InlineUIContainer inlineUIC = tp.Parent as InlineUIContainer;
                        if (inlineUIC != null)
                        {
                            TextBlock textBlock = inlineUIC.Child as TextBlock;
                            if (textBlock != null)
                            {
                                CDtTextUtility.SetTextBlockProperty(contentPropertyVM,
                                                             ref IsMixedFontName, ref IsMixedFontSize, ref IsMixedForeground, ref IsMixedBold, ref IsMixedItaric, ref IsMixedUnderLine, ref IsMixedStrikeThrough,
                                                             ref HasSetBold, ref HasSetItaric, ref HasSetUnderLine, ref HasSetStrikeThrough, textBlock);
                            }
                        }
                    }
                    else if (tp.Parent is Paragraph)
                    {   // 行頭のタブを除外する処理
                        // A position directly inside a Paragraph lies between inlines, so one step
                        // back finds the neighbouring element. If that step leaves into the
                        // FlowDocument, two forward steps return into the paragraph's first
                        // element; if both neighbours are InlineUIContainers, tp itself is used.
                        // If the result still lies in the FlowDocument, the caller's accumulator
                        // is replaced by the document-level view model from the first parameter.
                        TextPointer nextTp = tp.GetNextContextPosition(LogicalDirection.Backward);
                        if (nextTp.Parent is FlowDocument)
                        {
                            nextTp = nextTp.GetNextContextPosition(LogicalDirection.Forward);
                            nextTp = nextTp.GetNextContextPosition(LogicalDirection.Forward);
                        }
                        else if (nextTp.Parent is InlineUIContainer)
                        {
                            TextPointer fwTp = tp.GetNextContextPosition(LogicalDirection.Forward);
                            if (fwTp.Parent is InlineUIContainer)
                            {
                                nextTp = tp;
                            }
                        }
                        // A neighbouring container's TextBlock is read the same way as a container
                        // entered directly.
                        if (nextTp.Parent is InlineUIContainer)
                        {
                            InlineUIContainer inlineUIC = nextTp.Parent as InlineUIContainer;
                            if (inlineUIC != null)
                            {
                                TextBlock textBlock = inlineUIC.Child as TextBlock;
                                if (textBlock != null)
                                {
                                    CDtTextUtility.SetTextBlockProperty(contentPropertyVM,
                                                                ref IsMixedFontName, ref IsMixedFontSize, ref IsMixedForeground, ref IsMixedBold, ref IsMixedItaric, ref IsMixedUnderLine, ref IsMixedStrikeThrough,
                                                                ref HasSetBold, ref HasSetItaric, ref HasSetUnderLine, ref HasSetStrikeThrough, textBlock);
                                }
                            }
                        }
                        else if (nextTp.Parent is FlowDocument)
                        {   // 文章の中に追加したDBフィールドを表示して、フィールドを選択したときに起こる。
                            // 追加した文字の属性がIsMixedする。
                            contentPropertyVM = documentAllPropertyVM;
                        }
                    }
                }
                // GetNextContextPosition returns null past the end of the content, which ends the
                // loop along with the CompareTo test.
                tp = tp.GetNextContextPosition(LogicalDirection.Forward);
            }
        }

        /// <summary>
        /// 選択範囲の境界にあるRunをプロパティ取得の対象外とするかを判定する
        /// </summary>
        /// <param name="textrange">選択テキスト</param>
        /// <param name="position">現在位置（対象外の場合は次の位置へ進める）</param>
        /// <param name="run">判定するRun</param>
        /// <param name="isIgnoreRun">対象外とするかどうか</param>
        private static void IsIgnoreRunForSelectedTextProperty(TextRange textrange, ref TextPointer position, Run run, ref bool isIgnoreRun)
        {
            // First rule: if the selection is only whitespace, is not empty, and starts and ends
            // under different parents, any Run with text is ignored. A run of selected spaces
            // across elements therefore does not pull in neighbouring formatting.
            if (string.IsNullOrEmpty(textrange.Text.Trim()) && !string.IsNullOrEmpty(run.Text)
                && textrange.Start != textrange.End && textrange.Start.Parent != textrange.End.Parent)
            {
                position = position.GetNextContextPosition(LogicalDirection.Forward);
                isIgnoreRun = true;
            }
            // Second rule: a Run that only touches the selection (the selection starts at its
            // content end or ends at its content start) is ignored when the selection has visible
            // text. For example, if bold "AB" is followed by plain "CD" and "CD" is selected from
            // the very end of "AB", the bold Run is skipped and the result is not mixed. Both
            // rules can fire for one Run, moving position forward twice.
            if (textrange.Start.CompareTo(run.ContentEnd) == 0 || textrange.End.CompareTo(run.ContentStart) == 0)
            {
                if (!string.IsNullOrEmpty(textrange.Text.Trim()))
                {
                    position = position.GetNextContextPosition(LogicalDirection.Forward);
                    isIgnoreRun = true;
                }
            }
        }
        
        /// <summary>
        /// 配置属性の設定
        /// </summary>
        private void SetArrangementProperty()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                CDtFieldPropertyArrangementViewModel contentPropertyVM = new CDtFieldPropertyArrangementViewModel();
                bool IsMixedParagraphHorizontalAlignment = false;
                bool IsMixedLineHeight = false;
                bool HasSetParagraphHorizontalAlignment = false;
                bool HasSetLineHeight = false;
                // As in SetTextProperty, the whole document is the default range and CR/LF are
                // dropped to test for text. Here, though, the selection is used whenever the box
                // has focus and the document has text, regardless of how many fields are selected.
                TextRange textrange = new TextRange(this.FieldTextBox.Document.ContentStart, this.FieldTextBox.Document.ContentEnd);
                string documentText = textrange.Text.Replace("\r", "").Replace("\n", "");

                // The paragraph walk runs only when the range start lies inside a paragraph;
                // otherwise the document-level alignment and line height are read instead.
                if (textrange.Start.Paragraph != null)
                {
                    if (this.FieldTextBox.IsFocused && !string.IsNullOrEmpty(documentText))
                    {
                        textrange = this.FieldTextBox.Selection;
                    }
                    for (TextPointer tp = textrange.Start; tp != null && tp.CompareTo(textrange.End) <= 0; tp = tp.GetNextContextPosition(LogicalDirection.Forward))
                    {
                        // Each paragraph is entered once: after it is read, tp jumps to its
                        // content end and the loop step moves past it. A position outside any
                        // paragraph ends the walk.
                        if (tp.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.ElementStart || textrange.Start == tp)
                        {
                            Paragraph par = tp.Paragraph;
                            if (par == null)
                            {
                                break;
                            }
                            // The first paragraph sets the alignment; a later paragraph that
                            // differs marks it mixed and stops further comparison. Line height
                            // works the same way, but mixed is shown as NaN, so heights 12 and 18
                            // give NaN while 12 and 12 keep 12.
                            if (IsMixedParagraphHorizontalAlignment == false)
                            {
                                if (HasSetParagraphHorizontalAlignment == true)
                                {
                                    if (contentPropertyVM.TextHorizontalAlignment != par.TextAlignment)
                                    {
                                        contentPropertyVM.IsAlignmentMixed = true;
                                        IsMixedParagraphHorizontalAlignment = true;
                                    }
                                }
                                else
                                {
                                    contentPropertyVM.TextHorizontalAlignment = par.TextAlignment;
                                    HasSetParagraphHorizontalAlignment = true;
                                }
                            }
                            if (IsMixedLineHeight == false)
                            {
                                if (HasSetLineHeight == true)
                                {
                                    if (contentPropertyVM.LineHeight != par.LineHeight)
                                    {
                                        contentPropertyVM.LineHeight = double.NaN;
                                        IsMixedLineHeight = true;
                                    }
                                }
                                else
                                {
                                    contentPropertyVM.LineHeight = par.LineHeight;
                                    HasSetLineHeight = true;
                                }
                            }
                            tp = (par.ContentEnd);
                        }
                    }
                }
                else
                {
                    contentPropertyVM.SetFlowDocumentProperty(this.FieldTextBox.Document);
                }

                // TextFieldライブラリから「DB変数がない場合() に変換する」を取得しプロパティViewModelに突っ込む。
                if (this.LibField != null)
                {
                    // IsKerningEmptyDBField comes from the library's text position setting, not
                    // from the document; the library field's property is expected to be a
                    // CDtTextFieldProperty.
                    CDtVariableLib.Field.CDtTextFieldProperty textFieldProperty = this.LibField.GetProperty() as CDtVariableLib.Field.CDtTextFieldProperty;
                    contentPropertyVM.IsKerningEmptyDBField = textFieldProperty.TextPositionSetting.IsKerningEmptyDBField;
                }
                if (this.m_fieldPropertyArrangementViewModel == null)
                {
                    m_fieldPropertyArrangementViewModel = new CDtFieldPropertyArrangementViewModel();
                }
                // Copied into this field's own view model and, when a panel exists and exactly one
                // field is selected, into the panel as well.
                m_fieldPropertyArrangementViewModel.SetFieldPropertyArrangementVMProperty(contentPropertyVM);
                this.NotifyPropertyChanged("FieldPropertyArrangementViewModel");
                // プロパティパネルが表示されていた場合。
                if (this.EditStatusViewModel.FieldPropertyViewModel != null && this.EditStatusViewModel.SelectedFieldCount == 1)
                {   // PropertyPanelも表示されている場合
                    EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.SetFieldPropertyArrangementVMProperty(contentPropertyVM);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// フィールドPropertyViewModelからのイベントに対する実行処理
        /// </summary>
        /// <param name="i_sender">FieldPropertyViewModel</param>
        /// <param name="i_event">フィールドプロパティイベントパラメータ</param>
        private void fieldPropertyViewModelPropertyChanged(object i_sender, PropertyChangedEventArgs i_event)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_event);

                if (this.EditStatusViewModel.FieldPropertyViewModel.IsValidChange == false || this.EditStatusViewModel.IsLoadingField == true
                    || this.EditStatusViewModel.NotifyUIFieldCount != 0 || i_event == null)
                {
                    return;
                }
                switch (i_event.PropertyName)
                {
                    // An "AddUndoBuffer" notification from the panel is a request to record text
                    // and decoration state; each type is added only if it differs from what the
                    // library holds.
                    case "AddUndoBuffer":
                        this.AddUndoBuffer(new Collection<DtUndoBufferDataType>() { DtUndoBufferDataType.Text, DtUndoBufferDataType.Decoration }, true);
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドPropertyTextViewModelからのイベントに対する実行処理
        /// </summary>
        /// <param name="sender">FieldPropertyTextViewModel</param>
        /// <param name="e">フィールドプロパティイベントパラメータ</param>
        private void fieldPropertyTextViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", sender, e);

                if (this.EditStatusViewModel.FieldPropertyViewModel.IsValidChange == false || this.EditStatusViewModel.IsLoadingField == true
                    || this.EditStatusViewModel.NotifyUIFieldCount != 0 || e == null)
                {
                    return;
                }
                // Changes to whether bold or italic can be chosen alter no text, so they are
                // ignored.
                if (e.PropertyName == "IsBoldSelectable" || e.PropertyName == "IsItalicSelectable")
                {   // (IsStrikeThroughに変更なし)
                    return;
                }
                CDtFieldPropertyTextViewModel contentPropertyVM = sender as CDtFieldPropertyTextViewModel;

                TextRange textrange;
                // With focus, the change applies to the current selection only, and an empty
                // selection changes no text. Without focus, it becomes the document default, is
                // tagged on the document, and is then applied to every element of the whole
                // document.
                if (this.FieldTextBox.IsFocused)
                {
                    textrange = this.FieldTextBox.Selection;
                }
                else
                {
                    CDtTextUtility.ApplyFlowDocumentTextProperty(e.PropertyName, contentPropertyVM, this.FieldTextBox.Document);
                    CDtTextUtility.WriteTag(contentPropertyVM, this.FieldTextBox.Document, e.PropertyName);
                    textrange = new TextRange(this.FieldTextBox.Document.ContentStart, this.FieldTextBox.Document.ContentEnd);
                }
                if (!textrange.IsEmpty)
                {
                    // Runs and TextBlocks in the range are both updated, so ordinary text and DB
                    // field tokens change together. The change is then recorded with the diff
                    // check, so an edit that leaves the serialized document unchanged adds no
                    // entry.
                    CDtTextUtility.ApplyRunTextProperty(e.PropertyName, contentPropertyVM, textrange, this.FieldTextBox.Document);
                    CDtTextUtility.ApplyTextBlockTextProperty(e.PropertyName, contentPropertyVM, textrange);
                    CDtTextUtility.WriteTag(contentPropertyVM, textrange, e.PropertyName);
                }

                if (e.PropertyName == "FontName")
                {
                    // フォント名の変更によりIsBold等が変わるため
                    this.SetTextProperty();
                }
                else if (e.PropertyName == "FontSize")
                {
                    // FontSizeを直接指定で変更すると、フォントに応じた反映がされず、意図しない大きさにされてしまうため
                    this.FieldTextBox.UpdateLayout();
                }

                // Undo Redo
                this.AddUndoBuffer(new Collection<DtUndoBufferDataType>() { DtUndoBufferDataType.Text }, true);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドPropertyArrangementViewModelからのイベントに対する実行処理
        /// </summary>
        /// <param name="sender">FieldPropertyArrangement</param>
        /// <param name="e">フィールドプロパティイベントパラメータ</param>
        private void fieldPropertyArrangementViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", sender, e);

                if (this.EditStatusViewModel.FieldPropertyViewModel.IsValidChange == false || this.EditStatusViewModel.IsLoadingField == true
                    || this.EditStatusViewModel.NotifyUIFieldCount != 0 || e == null)
                {
                    return;
                }
                CDtFieldPropertyArrangementViewModel contentPropertyVM = sender as CDtFieldPropertyArrangementViewModel;

                TextRange textrange;
                // The selection is used only when the box has focus and the selection start lies
                // in a paragraph. Otherwise the value becomes the document default and is applied
                // to every paragraph of the whole document.
                if (this.FieldTextBox.IsFocused && this.FieldTextBox.Selection.Start.Paragraph != null)
                {
                    textrange = this.FieldTextBox.Selection;
                }
                else
                {
                    CDtTextUtility.ApplyFlowDocumentArrangementProperty(e.PropertyName, contentPropertyVM, this.FieldTextBox.Document);
                    textrange = new TextRange(this.FieldTextBox.Document.ContentStart, this.FieldTextBox.Document.ContentEnd);
                }
                // Paragraph settings are applied to the paragraphs in the range in both cases;
                // only a horizontal alignment change is recorded for undo.
                CDtTextUtility.ApplyParagraphArrangementProperty(e, contentPropertyVM, textrange);
                
                // 変更の特殊性からここのみ。
                if (e.PropertyName == "TextHorizontalAlignment")
                {
                    // Undo Redo
                    this.AddUndoBuffer(new Collection<DtUndoBufferDataType>() { DtUndoBufferDataType.Text }, true);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドの枠線や背景色の変更時にTextFieldの余白を調整する
        /// </summary>
        private void adjustmentTextBoxTurnDown()
        {
            if (this.FieldTextBox.IsLoaded == true)
            {   // RTBがロードされていないとTextBoxのActualHeightが正しく取得してくれないため
                // The usable text width is the box's ActualWidth minus the document's PagePadding,
                // the border thickness converted from points to device pixels, and the box's
                // Padding. For example, ActualWidth 200 with PagePadding 5 on each side and
                // Padding 2 on each side leaves 186 before the border widths are subtracted.
                double nowWidth = FieldTextBox.ActualWidth - FieldTextBox.Document.PagePadding.Left - FieldTextBox.Document.PagePadding.Right
                                          - CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(FieldTextBox.BorderThickness.Left)) - CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(FieldTextBox.BorderThickness.Right))
                                          - FieldTextBox.Padding.Left - FieldTextBox.Padding.Right;   // TextFiledのサイズ-TextFiledのPagePadding-TextFieldのBorderThickness
                // A width of zero or less, as for a box not yet measured, leaves the document
                // untouched.
                if (nowWidth > 0)
                {
                    // Setting a fixed PageWidth and laying out, then going back to NaN and laying
                    // out again, makes the document re-flow its lines to the current border and
                    // padding.
                    FieldTextBox.Document.PageWidth = nowWidth;
                    FieldTextBox.UpdateLayout();
                    FieldTextBox.Document.PageWidth = Double.NaN;
                    FieldTextBox.UpdateLayout();
                    
                }
            }
        }
        
        /// <summary>
        /// TextFieldのXamlをLibraryに反映する
        /// </summary>
        private void setRtbXamlStringToLibrary()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The whole RichTextBox is serialized, not only its document. This is the same
                // form that AddUndoBuffer loads back from RTBXamlString as a RichTextBox, and it
                // is handed to VariableEditIFManager without opening an undo group here.
                string xamlStr = System.Windows.Markup.XamlWriter.Save(this.FieldTextBox);
                CDtVariableLib.Field.CDtTextField libtextField = this.LibField as CDtVariableLib.Field.CDtTextField;
                this.VariableEditIFManager.SetStringRTBXaml(libtextField, xamlStr);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// TextFieldのプロパティを初期化する
        /// </summary>
        private void InitFieldTextBoxProperty()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Without a property-panel view model, the document keeps its own defaults and
                // SetProperty is not run.
                if (this.EditStatusViewModel.FieldPropertyViewModel == null)
                {
                    return;
                }
                // Each panel value is applied only when it is set: an empty font name or size, or
                // a null foreground, leaves the document's value as it is.
                if (!string.IsNullOrEmpty(this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.FontName))
                {
                    FieldTextBox.Document.FontFamily = new FontFamily(this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.FontName);
                }
                if (!string.IsNullOrEmpty(this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.FontSize))
                {
                    // The size string is parsed with the current culture, matching how
                    // SetTextProperty formats it.
                    FieldTextBox.Document.FontSize = Convert.ToDouble(this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.FontSize, CultureInfo.CurrentCulture);
                }
                if (this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.Foreground != null)
                {
                    FieldTextBox.Document.Foreground = this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.Foreground;
                }
                // Bold and italic are resolved through CDtFontUtility from the document's font
                // family and the panel's font name, not from fixed weight or style values.
                if (this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.IsBold == true)
                {
                    FieldTextBox.Document.FontWeight = CDtFontUtility.GetBoldWeight(FieldTextBox.Document.FontFamily, this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.FontName);
                }
                else
                {
                    FieldTextBox.Document.FontWeight = CDtFontUtility.GetNormalWeight(FieldTextBox.Document.FontFamily, this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.FontName);
                }
                if (this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.IsItalic == true)
                {
                    FieldTextBox.Document.FontStyle = CDtFontUtility.GetItalicStyle(FieldTextBox.Document.FontFamily, this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.FontName);
                }
                else
                {
                    FieldTextBox.Document.FontStyle = CDtFontUtility.GetNormalStyle(FieldTextBox.Document.FontFamily, this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.FontName);
                }
                FieldTextBox.Document.TextAlignment = this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.TextHorizontalAlignment;
                // A line height of zero or NaN (NaN is the mixed marker set by
                // SetArrangementProperty) is not applied.
                if (this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.LineHeight != 0 &&
                        !double.IsNaN(this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.LineHeight))
                {
                    FieldTextBox.Document.LineHeight = Convert.ToDouble(this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.LineHeight);
                }

                // FontName, IsBold and IsItalic are also written as tags onto the document through
                // WriteTag.
                CDtTextUtility.WriteTag(this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel, this.FieldTextBox.Document, "FontName");
                CDtTextUtility.WriteTag(this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel, this.FieldTextBox.Document, "IsBold");
                CDtTextUtility.WriteTag(this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel, this.FieldTextBox.Document, "IsItalic");

                // SetProperty then reads the resulting formatting back, so the view models match
                // the document.
                SetProperty();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Undoバッファーに追加する
        /// </summary>
        /// <param name="i_undoTypes">Undoバッファーのタイプ</param>
        /// <param name="i_isCheckDiff">変更されているかの確認をするかどうか</param>
        internal void AddUndoBuffer(Collection<DtUndoBufferDataType> i_undoTypes, bool i_isCheckDiff)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_undoTypes, i_isCheckDiff);

                // Nothing is recorded while a field is loading or while a detail dialog is
                // applying settings.
                if (this.EditStatusViewModel.IsLoadingField == true || this.EditStatusViewModel.IsSettingAtDetailDialog == true)
                {   //字句解析中、DetailDialogで設定中でないか
                    return;
                }
                Collection<DtUndoBufferDataType> undoBufferTypes = new Collection<DtUndoBufferDataType>();

                // RTBから取得した状態のXAMLから作られたRTBオブジェクト
                RichTextBox rtb = null;
                // With i_isCheckDiff set, each requested type is kept only if the box differs from
                // what the library stores; without it, every requested type is kept.
                foreach (DtUndoBufferDataType undoType in i_undoTypes)
                {
                    if (i_isCheckDiff == true)
                    {
                        // The library's stored XAML is loaded into a RichTextBox once, for the
                        // first type that needs it, and reused for the remaining types.
                        if (rtb == null)
                        {
                            string str = ((CDtVariableLib.Field.CDtTextFieldProperty)this.LibTextField.GetProperty()).RTBXamlString;
                            using (MemoryStream ms = new MemoryStream(new UTF8Encoding().GetBytes(str)))
                            {
                                rtb = System.Windows.Markup.XamlReader.Load(ms) as RichTextBox;
                            }
                        }
                        switch (undoType)
                        {
                            case DtUndoBufferDataType.Text:
                                // Text counts as unchanged when both documents serialize to the
                                // same XAML and the opacities are equal. The continue here moves
                                // on to the next requested type.
                                string rtbStr = System.Windows.Markup.XamlWriter.Save(rtb.Document);
                                string fieldStr = System.Windows.Markup.XamlWriter.Save(this.FieldTextBox.Document);
                                if (rtbStr == fieldStr && rtb.Opacity == this.FieldTextBox.Opacity)
                                {   // テキストボックスのTagを除いた状態、背景色が等しければ
                                    continue;
                                }
                                undoBufferTypes.Add(DtUndoBufferDataType.Text);
                                break;
                            case DtUndoBufferDataType.Decoration:
                                // The stored decoration setting is compared with the panel's
                                // current values, with AllOpacity taken from the stored box's
                                // Opacity rather than from the setting.
                                CDtFieldPropertyDecorationViewModel decorationVM = new CDtFieldPropertyDecorationViewModel();
                                decorationVM.SetFieldDecorationSetting(this.LibTextField.GetProperty().FieldDecorationSetting);

                                // 背景色のAllOpacityはRTBから取得する
                                decorationVM.AllOpacity = rtb.Opacity;
                                if (this.FieldPropertyDecorationViewModel.IsSameProperty(decorationVM))
                                {
                                    continue;
                                }
                                undoBufferTypes.Add(DtUndoBufferDataType.Decoration);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        undoBufferTypes.Add(undoType);
                    }
                }
                // For example, a request for {Text, Decoration} with unchanged text and a changed
                // line colour keeps only Decoration, and a single group holds both the XAML write
                // and the decoration write.
                if (undoBufferTypes.Count > 0)
                {
                    // A group is opened and closed here only when IsAddingUndoBuffer is false;
                    // when it is true, these writes join a group opened elsewhere.
                    if (this.EditStatusViewModel.IsAddingUndoBuffer == false)
                    {
                        this.VariableEditIFManager.StartUndoRedoGroup();
                    }
                    foreach (DtUndoBufferDataType undoType in undoBufferTypes)
                    {
                        // The box is serialized again for each kept type, so each write reflects
                        // the field's current state.
                        string xamlStr = System.Windows.Markup.XamlWriter.Save(this.FieldTextBox);

                        switch (undoType)
                        {
                            case DtUndoBufferDataType.Text:
                                // 実際に変更が掛かっているFieldの内容からXamlStringを生成して、LibraryへのSetを行うように変更しました。
                                this.VariableEditIFManager.SetStringRTBXaml(this.LibTextField, xamlStr);
                                break;
                            case DtUndoBufferDataType.Decoration:
                                // 実際に変更が掛かっているFieldの内容からXamlStringを生成して、LibraryへのSetを行うように変更しました。
                                this.VariableEditIFManager.SetStringRTBXaml(this.LibTextField, xamlStr);

                                // A decoration entry writes the XAML first and then the panel's
                                // decoration setting.
                                this.VariableEditIFManager.SetFieldDecorationSetting(this.LibTextField, this.FieldPropertyDecorationViewModel.GetFieldDecorationSetting());
                                break;
                            default:
                                break;
                        }
                    }
                    if (this.EditStatusViewModel.IsAddingUndoBuffer == false)
                    {
                        this.VariableEditIFManager.EndUndoRedoGroup();
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 枠線に上手く余白を調整する
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント情報</param>
        private void SetPadding(object sender, EventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", sender, e);

                // sender is the FlowDocument the hook was attached to by one of the display
                // methods.
                FlowDocument document = (FlowDocument)sender;
                // The value is written only when it differs, so the change raised by this write
                // calls SetPadding once more, finds the values equal and stops. Any other change
                // to PagePadding is reverted to FieldPadding.
                if (document.PagePadding != FieldPropertySizePositionViewModel.FieldPadding)
                {
                    document.PagePadding = FieldPropertySizePositionViewModel.FieldPadding;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
