#region File Information
/**
 * @file   CDtAnnotationTextEditExecutor.cs
 * @brief  アノテーション編集状態のコマンド実行クラスの実装
 */
#endregion

using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// テキスト編集状態のコマンド実行クラスの実装
    /// </summary>
    internal class CDtAnnotaionTextEditExecutor : CDtAnnotationOperatingExecutorBase
    {
        //
        // フィールド
        //

        /// <summary>
        /// ロクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtAnnotaionTextEditExecutor";

        //
        // メソッド
        //

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_anntoationStatusViewModel">メインのViewModel</param>
        internal CDtAnnotaionTextEditExecutor(CDtAnnotationStatusViewModel i_anntoationStatusViewModel)
            : base(i_anntoationStatusViewModel, null, null, null)
        {
        }

        /// <summary>
        /// コマンドに対応するコマンドバインディングを取得する
        /// </summary>
        /// <param name="i_command">コマンド</param>
        /// <returns>コマンドバインディング</returns>
        internal override CommandBinding GetCommandBinding(ICommand i_command)
        {
            // Stays null for any command this executor does not handle, so the caller gets null
            // back rather than a binding.
            CommandBinding _cb = null;

            // Each branch compares against a shared command instance with Equals, so only the four
            // commands tested here produce a binding, and only the first match is used.
            if (CDtPageObjectCommands.TextEditCompletedCommand.Equals(i_command))
            {
                // No CanExecute handler is attached here, so WPF treats this command as executable
                // whenever it reaches this binding.
                _cb = new CommandBinding(
                    i_command,
                    textEditCompletedCmdExecuted);
            }
            else if (CDtPageObjectCommands.SelectionTextPropertyChangedCommand.Equals(i_command))
            {
                // Like the completion command, this binding has no CanExecute handler, so it is
                // never disabled by this executor.
                _cb = new CommandBinding(
                    i_command,
                    selectionTextPropertyChangedExecute);
            }
            else if (CDtPageObjectCommands.TextFontPropertyChangeCommand.Equals(i_command))
            {
                // This is the only binding with a CanExecute handler; the bold, italic, underline
                // and alignment commands are enabled or disabled through
                // canTextFontPropertyChangeExecute.
                _cb = new CommandBinding(
                    i_command,
                    textFontPropertyChangeExecute,
                    canTextFontPropertyChangeExecute);
            }
            else if (CDtPageObjectCommands.EnableFunctionFontSettingCommnad.Equals(i_command))
            {
                // Recomputes the IsFunctionFontSetting flag that canTextFontPropertyChangeExecute
                // later reads for the bold, italic and underline commands.
                _cb = new CommandBinding(
                    i_command,
                    enableFunctionFontSettingExecute);
            }

            // The returned binding is bound to this executor's private handlers, which all work
            // through m_annotationStatusViewModel.
            return _cb;
        }
        #region テキスト編集関連コマンド

        /// <summary>
        /// テキスト入力完了コマンド実行処理
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">引数</param>
        private void textEditCompletedCmdExecuted(object i_sender,
            ExecutedRoutedEventArgs io_args)
        {
            // There is no catch block, so an exception from the view models still propagates, but
            // the end-of-function log entry is always written.
            try
            {
                // Logs entry with both arguments before any work, matching the end entry written
                // in the finally block.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtAnnotaionTextEditExecutor.textEditCompletedCmdExecuted",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    io_args);

                // Unlike the other handlers, this one takes the thumb from io_args.Source rather
                // than the sender, so it relies on the routed event source being the annotation
                // thumb.
                CDtAbstractAnnotationThumb _ein = io_args.Source as
                    CDtAbstractAnnotationThumb;

                // When the source is not an annotation thumb, nothing is done and only the entry
                // and exit logs are written.
                if (null != _ein)
                {
                    // Looks up the selected annotation's view model by the thumb's ID; the result
                    // can be null if nothing with that ID is selected.
                    CDtAbstractAnnotationViewModel _avm =
                        m_annotationStatusViewModel.Selection
                        .GetSelectedAnnotationViewModelFromID(_ein.ID);

                    // Only view models that implement the text-editable interface can finish a
                    // text edit; any other annotation type is ignored.
                    IDtTextEditableAnnotationViewModel _tavm =
                        _avm as IDtTextEditableAnnotationViewModel;

                    // CompleteTextEdit runs for every text-editable annotation, before the thumb
                    // type and the command parameter are checked.
                    if (null != _tavm)
                    {
                        // テキスト編集終了処理
                        _tavm.CompleteTextEdit();

                        // Only a text annotation thumb goes on to record the edit or refresh the
                        // property pane; other text-editable thumbs stop after CompleteTextEdit.
                        if (_ein is CDtTextAnnotationThumb)
                        {
                            // The parameter carries whether the text changed, whether the
                            // annotation stays active, and an undo flag; a missing or wrongly
                            // typed parameter skips the rest.
                            CDtTextEditCompletedCommandData _ecd =
                                io_args.Parameter as
                                CDtTextEditCompletedCommandData;

                            // A null parameter leaves the edit completed but neither recorded nor
                            // reflected in the property pane.
                            if (null != _ecd)
                            {
                                // Changed text is handed to AnnotationEdit together with the
                                // active and undo flags; unchanged text only triggers a property
                                // pane refresh, and only when the annotation is active.
                                if (_ecd.IsTextChanged)
                                {
                                    // Passes the thumb's ID, so the edit is recorded for that
                                    // annotation using the two flags from the command data.
                                    m_annotationStatusViewModel
                                        .AnnotationEdit.SetAnnotationTextEdit(
                                        _ein.ID,
                                        _ecd.IsActive,
                                        _ecd.IsUndo);
                                }
                                else
                                {
                                    // When the text is unchanged and the annotation is no longer
                                    // active, no further work is done.
                                    if (_ecd.IsActive)
                                    {
                                        // テキスト編集前の若干の編集後、
                                        // テキスト編集完了した場合、
                                        // ここでプロパティペインを更新する
                                        m_annotationStatusViewModel
                                            .SetCurrentAnnotationSettings(
                                            _ein.AnnotationType);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Closes the log pair opened at the start of the handler, whether it returned
                // normally or threw.
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtAnnotaionTextEditExecutor.textEditCompletedCmdExecuted",
                    null);
            }
        }

        #endregion テキスト編集関連コマンド

        #region RichTextBox関連コマンド

        /// <summary>
        /// 選択テキストのプロパティ変更コマンド実行処理
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">引数</param>
        private void selectionTextPropertyChangedExecute(object i_sender,
            ExecutedRoutedEventArgs io_args)
        {
            // The finally block guarantees the end log entry even when the lookup or the settings
            // refresh throws.
            try
            {
                // Logs the sender and arguments; the arguments themselves are not otherwise used
                // by this handler.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtAnnotaionTextEditExecutor.selectionTextPropertyChangedExecute",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    io_args);

                // This handler takes the thumb from the sender, not from the event source.
                CDtAbstractThumb _ein = i_sender as CDtAbstractThumb;

                // A sender that is not a thumb is ignored without any error being logged.
                if (null != _ein)
                {
                    // The same lookup, by thumb ID with false, is used by the font property and
                    // flag handlers below.
                    CDtAbstractAnnotationViewModel _avm =
                        m_annotationStatusViewModel.Selection
                        .GetSelectedAnnotationViewModel(_ein.ID, false);

                    // Only a found view model can supply the annotation type needed to refresh the
                    // property pane.
                    if (null != _avm)
                    {
                        // Refreshes the property pane settings for the selected annotation's type
                        // so they follow the changed selection in the rich text.
                        m_annotationStatusViewModel
                            .SetCurrentAnnotationSettings(_avm.AnnotationType);
                    }
                    else
                    {
                        // A thumb without a matching selected view model is logged as an error and
                        // the property pane keeps its previous state.
                        CDtDefines.LOGGER.LogError("ViewModelが取れないため、プロパティペインの更新に失敗");
                    }
                }
            }
            finally
            {
                // Ends the log pair for the selection change handler on every exit path.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotaionTextEditExecutor.selectionTextPropertyChangedExecute", null);
            }

        }

        /// <summary>
        /// テキスト装飾変更コマンド実行処理
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="i_args">引数</param>
        private void textFontPropertyChangeExecute(object i_sender,
            ExecutedRoutedEventArgs i_args)
        {
            // The early returns inside the switch still pass through this finally block, so the
            // end log is always written.
            try
            {
                // Logs entry with the sender and the routed arguments.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtAnnotaionTextEditExecutor.textFontPropertyChangeExecute",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    i_args);

                // Both the thumb and a typed parameter are required; if either cast fails, the
                // request is dropped silently.
                CDtAbstractThumb _ein = i_sender as CDtAbstractThumb;
                // The parameter names which text property to change and, for alignment, the value
                // to apply.
                CDtRichTextPropertyChangeEventArgs _args = i_args.Parameter as
                    CDtRichTextPropertyChangeEventArgs;

                // Both values must be non-null because the thumb's ID selects the view model and
                // the parameter selects the switch case.
                if ((null != _ein) &&
                    (null != _args))
                {
                    // Looks up the view model of the selected annotation behind the sender thumb.
                    CDtAbstractAnnotationViewModel _avm =
                        m_annotationStatusViewModel.Selection
                        .GetSelectedAnnotationViewModel(_ein.ID, false);

                    // A missing view model ends the handler without changing anything.
                    if (null != _avm)
                    {
                        // Only text annotation view models expose the RichTextBoxViewModel and
                        // SetTextProperty used below.
                        CDtTextAnnotationViewModelBase _tavm =
                            _avm as CDtTextAnnotationViewModelBase;

                        // Bold, italic and underline are toggles: each reads the current setting
                        // from the rich text box and applies its opposite, so the parameter's
                        // value is ignored for them.
                        if (null != _tavm)
                        {
                            // 要求プロパティ取得。所持しているプロパティと
                            // 比較して操作を行う
                            switch (_args.AnnotationPropertyType)
                            {
                                // イタリック
                                case DtAnnotationPropertyTypes.IsItalic:
                                    {
                                        // Toggle example: if the current settings report IsItalic
                                        // as true, _isFunc is false and italic is switched off; if
                                        // false, it is switched on.
                                        bool _isFunc = !_tavm.RichTextBoxViewModel.
                                            GetTextPropertySettings().IsItalic;

                                        // The property type from the parameter tells
                                        // SetTextProperty which style the boolean applies to.
                                        _tavm.SetTextProperty(_isFunc, _args.
                                            AnnotationPropertyType);
                                    }
                                    // Toggle cases return straight away and do not refresh the
                                    // property pane, unlike the alignment case.
                                    return;

                                // 太字
                                case DtAnnotationPropertyTypes.IsBold:
                                    {
                                        // Bold is inverted from the current setting in the same
                                        // way as italic.
                                        bool _isFunc = !_tavm.RichTextBoxViewModel.
                                            GetTextPropertySettings().IsBold;

                                        // Applies the inverted bold value for the property type
                                        // named in the parameter.
                                        _tavm.SetTextProperty(_isFunc, _args.
                                            AnnotationPropertyType);
                                    }
                                    // Leaves through the finally block without refreshing the
                                    // property pane.
                                    return;

                                // 下線
                                case DtAnnotationPropertyTypes.IsUnderline:
                                    {
                                        // Underline is inverted from the current setting in the
                                        // same way as italic and bold.
                                        bool _isFunc = !_tavm.RichTextBoxViewModel.
                                            GetTextPropertySettings().IsUnderline;

                                        // Applies the inverted underline value for the property
                                        // type named in the parameter.
                                        _tavm.SetTextProperty(_isFunc, _args.
                                            AnnotationPropertyType);
                                    }
                                    // Returns without a property pane refresh, like the other
                                    // toggle cases.
                                    return;

                                // テキスト寄せ
                                case DtAnnotationPropertyTypes.TextAlignment:
                                    // Alignment is not a toggle: the value carried in the
                                    // parameter is applied as given.
                                    _tavm.SetTextProperty(_args.
                                        AnnotationPropertyValue, _args.
                                        AnnotationPropertyType);

                                    // プロパティペインを更新
                                    m_annotationStatusViewModel.
                                        SetCurrentAnnotationSettings(_avm.AnnotationType);
                                    // Any property type other than the four cases above matches no
                                    // case, so nothing is changed.
                                    break;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Writes the end log entry for the font property change handler.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotaionTextEditExecutor.textFontPropertyChangeExecute", null);
            }
        }

        /// <summary>
        /// テキスト装飾変更可能かどうか
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">引数</param>
        private void canTextFontPropertyChangeExecute(object i_sender,
            CanExecuteRoutedEventArgs io_args)
        {
            // Whatever the result, the finally block closes the log pair.
            try
            {
                // Logs entry; the result is always written to io_args before leaving.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtAnnotaionTextEditExecutor.canTextFontPropertyChangeExecute",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    io_args);

                //
                // 実行可能かどうか
                //
                bool _isCanExecute = false;

                // テキスト系アノテーションだった場合
                if ((AnnotationTypes.Text == m_annotationStatusViewModel.CurrentAnnotationType) ||
                    (AnnotationTypes.TextBox == m_annotationStatusViewModel.CurrentAnnotationType) ||
                    (AnnotationTypes.TextMemo == m_annotationStatusViewModel.CurrentAnnotationType) ||
                    (AnnotationTypes.StickyNoteM == m_annotationStatusViewModel.CurrentAnnotationType) ||
                    (AnnotationTypes.StickyNoteL == m_annotationStatusViewModel.CurrentAnnotationType))
                {
                    // 変更対象プロパティがテキスト寄せ以外の場合は、他の装飾プロパティ変更フラグの状態を参照
                    if (DtAnnotationPropertyTypes.TextAlignment ==
                        (io_args.Parameter as
                        CDtRichTextPropertyChangeEventArgs)?.AnnotationPropertyType)
                    {
                        // For text-type annotations, alignment stays available regardless of
                        // IsFunctionFontSetting; a null or wrongly typed parameter gives a null
                        // comparison and falls through to the flag.
                        _isCanExecute = true;
                    }
                    else
                    {
                        // 他の装飾プロパティ変更フラグをもとに判断
                        _isCanExecute = m_annotationStatusViewModel.IsFunctionFontSetting;
                    }
                }

                // 装飾文字変更フラグ
                io_args.CanExecute = _isCanExecute;
                // Marking the event handled stops the CanExecute query from routing further, so
                // this result is final; annotation types outside the five text types always get
                // false.
                io_args.Handled = true;
            }
            finally
            {
                // Ends the log pair for the CanExecute handler.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotaionTextEditExecutor.canTextFontPropertyChangeExecute", null);
            }

        }

        /// <summary>
        /// テキストの装飾要素情報を変更するフラグを変更
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="i_args">引数</param>
        private void enableFunctionFontSettingExecute(object i_sender,
            ExecutedRoutedEventArgs i_args)
        {
            // The handler changes only IsFunctionFontSetting on the status view model, which
            // canTextFontPropertyChangeExecute then reads.
            try
            {
                // Logs entry with the sender and arguments.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtAnnotaionTextEditExecutor.enableFunctionFontSettingExecute",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    i_args);

                // Again the thumb comes from the sender; a non-thumb sender leaves the flag
                // unchanged.
                CDtAbstractThumb _ein = i_sender as CDtAbstractThumb;

                // Without a thumb there is no ID to look up, so the flag keeps its last value.
                if (null != _ein)
                {
                    // Same selected view model lookup by thumb ID as the other handlers.
                    CDtAbstractAnnotationViewModel _avm =
                        m_annotationStatusViewModel.Selection
                        .GetSelectedAnnotationViewModel(_ein.ID, false);

                    // If no selected view model is found, IsFunctionFontSetting is not touched.
                    if (null != _avm)
                    {
                        // A non-text view model gives null here, and the flag is then left as it
                        // was.
                        CDtTextAnnotationViewModelBase _tavm =
                            _avm as CDtTextAnnotationViewModelBase;
                        //判定用の編集フラグがFlaseから始まる
                        bool _isEditFlag = false;

                        // Text view models of a type outside both groups below keep _isEditFlag
                        // false and therefore set the flag to true.
                        if (null != _tavm)
                        {
                            // テキスト系を以下で分ける
                            // テキスト、右下基準テキスト、TODOアノテ、右下基準TODOアノテ
                            if ((AnnotationTypes.Text == _tavm.AnnotationType) ||
                                (AnnotationTypes.TextBox == _tavm.AnnotationType) ||
                                (AnnotationTypes.StickyNoteM == _tavm.AnnotationType) ||
                                (AnnotationTypes.StickyNoteL == _tavm.AnnotationType))
                            {
                                // The four text types read IsEditing through the text annotation
                                // view model, while text memos read it through their own view
                                // model type.
                                _isEditFlag = (_tavm as CDtTextAnnotationViewModel).IsEditing;
                            }
                            else if (AnnotationTypes.TextMemo == _avm.AnnotationType)
                            {
                                // テキストメモアノテの場合
                                _isEditFlag = (_tavm as CDtTextMemoAnnotationViewModel).IsEditing;
                            }

                            //判定用の編集フラグがTrueの場合
                            if (_isEditFlag)
                            {
                                // While editing, styling is enabled only when the text is empty or
                                // some text is selected; for example, non-empty text with an empty
                                // selection disables it.
                                if (true == _tavm.IsTextEmpty ||
                                    false == _tavm.IsSelectionEmpty)
                                {
                                    //テキスト全体が選択されている場合またはテキストが編集中かつ未入力状態
                                    m_annotationStatusViewModel.
                                        IsFunctionFontSetting = true;
                                }
                                else
                                {
                                    // Non-empty text with no selection during editing turns the
                                    // flag off, so canTextFontPropertyChangeExecute disables bold,
                                    // italic and underline while alignment stays available.
                                    m_annotationStatusViewModel.
                                        IsFunctionFontSetting = false;
                                }
                            }
                            else
                            {
                                //判定用の編集フラグがFalseの場合
                                m_annotationStatusViewModel.
                                    IsFunctionFontSetting = true;

                            }
                        }
                    }
                }
            }
            finally
            {
                // Ends the log pair for the flag handler on every exit path.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotaionTextEditExecutor.enableFunctionFontSettingExecute", null);
            }
        }

        #endregion RichTextBox関連コマンド
    }
}
