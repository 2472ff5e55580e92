/*
 * Runs a rich text field of the variable editor: it binds the field's ContentUI control to a
 * CDtUITextFieldViewModel and takes over copy, paste, formatting commands and dragging. Copy walks
 * the current selection and stores XAML strings of paragraphs, runs and TextBlock containers in a
 * Collection<string> under a private clipboard format. Paste reads that same format back, or falls
 * back to Unicode text, hands either to the view model, and always cancels the control's own
 * paste. Bold, italic, underline and alignment commands change properties on the edit status view
 * model instead of the document, while size, list and script commands are swallowed. Handlers are
 * attached by the main constructor and removed by ClearEventHandler, and each handler that reads
 * DataContext expects the view model that constructor created.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// UITextField.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtUITextField : CDtUIField
    {
        /// <summary>
        /// CDtUITextFieldクラスのコンストラクタ
        /// </summary>
        /// <param name="i_editStatusViewModel">CDtEditStatusViewModelクラスのインスタンス</param>
        /// <param name="i_variableDB">CDtVariableDataBaseクラスのインスタンス</param>
        /// <param name="i_VariableEditIFManager">i_VariableEditIFManagerクラスのインスタンス</param>
        public CDtUITextField(CDtEditStatusViewModel i_editStatusViewModel, CDtVariableDataBase i_variableDB,
            CDtVariableEditIFManager i_VariableEditIFManager)
        {
            // The try/finally pairs every LogFunctionStart with a LogFunctionEnd even when a step
            // throws; all methods below follow the same pattern.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    i_editStatusViewModel);
                // InitializeComponent creates the named ContentUI control, so it has to run before
                // the view model is built from ContentUI and before handlers are attached to it.
                InitializeComponent();
                // The view model receives ContentUI itself along with the database and IF manager;
                // the paste and command handlers below reach it again only through DataContext.
                DataContext = new CDtUITextFieldViewModel(i_editStatusViewModel,
                    ContentUI, i_variableDB, i_VariableEditIFManager);

                // Only this constructor attaches the handlers and command bindings;
                // ClearEventHandler is the matching step that detaches them.
                AddEventHandler();
                // With AutoWordSelection off, dragging the mouse extends the selection character
                // by character instead of snapping to whole words.
                ContentUI.AutoWordSelection = false;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// CDtUITextFieldクラスのコンストラクタ(Xamlコンパイル用)
        /// </summary>
        public CDtUITextField()
        {
            // This constructor only builds the visual tree: it sets no DataContext and attaches no
            // handlers, so code that casts DataContext to the view model expects the other
            // constructor to have been used.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
                InitializeComponent();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// イベントハンドラーの削除
        /// </summary>
        internal void ClearEventHandler()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
                // Removing with a freshly created delegate works because delegates to the same
                // method on the same instance compare equal.
                ContentUI.RemoveHandler(DataObject.PastingEvent, new DataObjectPastingEventHandler(PasteEvent));
                ContentUI.RemoveHandler(DataObject.CopyingEvent, new DataObjectCopyingEventHandler(CopyEvent));
                // Clear drops every binding in ContentUI.CommandBindings, not only the ones
                // AddEventHandler added.
                ContentUI.CommandBindings.Clear();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// イベントハンドラーの追加
        /// </summary>
        private void AddEventHandler()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);

                // Passing true for handledEventsToo makes PasteEvent run even when an earlier
                // handler has already marked the pasting event handled.
                ContentUI.AddHandler(DataObject.PastingEvent, new DataObjectPastingEventHandler(PasteEvent), true);
                // The copy handler is registered the same way, so it still runs after another
                // handler has marked copying handled.
                ContentUI.AddHandler(DataObject.CopyingEvent, new DataObjectCopyingEventHandler(CopyEvent), true);

                // Each binding below routes one EditingCommands command, such as the one raised by
                // the Ctrl+B shortcut, to a handler in this class.
                CommandBinding toggleBold = new CommandBinding(EditingCommands.ToggleBold);
                toggleBold.Executed += ToggleBoldEvent;
                ContentUI.CommandBindings.Add(toggleBold);

                CommandBinding toggleItalic = new CommandBinding(EditingCommands.ToggleItalic);
                toggleItalic.Executed += ToggleItalicEvent;
                ContentUI.CommandBindings.Add(toggleItalic);

                CommandBinding toggleUnderline = new CommandBinding(EditingCommands.ToggleUnderline);
                toggleUnderline.Executed += ToggleUnderLineEvent;
                ContentUI.CommandBindings.Add(toggleUnderline);

                CommandBinding alignCenter = new CommandBinding(EditingCommands.AlignCenter);
                alignCenter.Executed += AlignCenterEvent;
                ContentUI.CommandBindings.Add(alignCenter);

                CommandBinding alignJustify = new CommandBinding(EditingCommands.AlignJustify);
                alignJustify.Executed += AlignJustifyEvent;
                ContentUI.CommandBindings.Add(alignJustify);

                CommandBinding alignLeft = new CommandBinding(EditingCommands.AlignLeft);
                alignLeft.Executed += AlignLeftEvent;
                ContentUI.CommandBindings.Add(alignLeft);

                CommandBinding alignRight = new CommandBinding(EditingCommands.AlignRight);
                alignRight.Executed += AlignRightEvent;
                ContentUI.CommandBindings.Add(alignRight);

                // The font size, bullet, numbering, subscript and superscript bindings all point
                // at IgnoreEvent, which only marks the command handled, so those commands do not
                // reach the view model.
                CommandBinding decreaseFontSize = new CommandBinding(EditingCommands.DecreaseFontSize);
                decreaseFontSize.Executed += IgnoreEvent;
                ContentUI.CommandBindings.Add(decreaseFontSize);

                CommandBinding increaseFontSize = new CommandBinding(EditingCommands.IncreaseFontSize);
                increaseFontSize.Executed += IgnoreEvent;
                ContentUI.CommandBindings.Add(increaseFontSize);

                CommandBinding toggleBullets = new CommandBinding(EditingCommands.ToggleBullets);
                toggleBullets.Executed += IgnoreEvent;
                ContentUI.CommandBindings.Add(toggleBullets);

                CommandBinding toggleNumbering = new CommandBinding(EditingCommands.ToggleNumbering);
                toggleNumbering.Executed += IgnoreEvent;
                ContentUI.CommandBindings.Add(toggleNumbering);

                CommandBinding toggleSubscript = new CommandBinding(EditingCommands.ToggleSubscript);
                toggleSubscript.Executed += IgnoreEvent;
                ContentUI.CommandBindings.Add(toggleSubscript);

                CommandBinding toggleSuperscript = new CommandBinding(EditingCommands.ToggleSuperscript);
                toggleSuperscript.Executed += IgnoreEvent;
                ContentUI.CommandBindings.Add(toggleSuperscript);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コピー処理時のイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void CopyEvent(object sender, DataObjectCopyingEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender, e);

                // The selection ends are read once here; the helper methods read
                // ContentUI.Selection again on their own.
                TextPointer startPointer = ContentUI.Selection.Start;
                TextPointer endPointer = ContentUI.Selection.End;
                // Entries are appended in document order as the walk reaches each element, and
                // this list becomes the clipboard payload.
                Collection<string> saveData = new Collection<string>();
                // Set only when the selection spans paragraphs; the Paragraph branch in the loop
                // below does nothing while it is false.
                bool isStartParagraphCopy = false;

                // Example: a selection inside one paragraph adds no paragraph entries, while one
                // spanning three paragraphs yields the start paragraph first, then the middle one,
                // then the end one, each interleaved with the run entries the walk finds.
                if (!startPointer.Paragraph.Equals(endPointer.Paragraph))
                {
                    isStartParagraphCopy = true;
                    // The whole start paragraph is serialized, not only its selected part.
                    string startParagraphString = XamlWriter.Save(startPointer.Paragraph);
                    // The marker is prepended straight onto the XAML text with no separator, so it
                    // is the first characters of the entry.
                    startParagraphString = startParagraphString.Insert(0, "Paragraph_Start");
                    saveData.Add(startParagraphString);
                }

                // GetNextContextPosition steps to the next element edge or text boundary; the walk
                // stops at the selection end, or when it returns null at the end of content.
                for (TextPointer runtimePointer = startPointer;
                    runtimePointer != null && runtimePointer.CompareTo(endPointer) < 0;
                    runtimePointer = runtimePointer.GetNextContextPosition(LogicalDirection.Forward))
                {
                    // A position is visited when it sits just after an element's opening tag, or
                    // when it is == to Selection.Start.
                    if (runtimePointer.GetPointerContext(LogicalDirection.Backward) ==
                            TextPointerContext.ElementStart
                        || runtimePointer == ContentUI.Selection.Start)
                    {
                        // A run is saved as the part of its text that lies inside the selection.
                        if (runtimePointer.Parent is Run)
                        {
                            Run run = runtimePointer.Parent as Run;
                            saveXamlStringInRun(run, ref saveData);
                        }
                        else if (runtimePointer.Parent is InlineUIContainer)
                        {
                            // An inline UI container contributes its TextBlock child, if it has
                            // one.
                            InlineUIContainer inline = runtimePointer.Parent as InlineUIContainer;
                            saveXamlStringInInlineUIContainer(inline, ref saveData);
                        }
                        else if (runtimePointer.Parent is Paragraph)
                        {
                            // The start paragraph is skipped here because its entry was already
                            // added before the loop.
                            Paragraph paragraph = runtimePointer.Parent as Paragraph;
                            if (isStartParagraphCopy && !paragraph.Equals(startPointer.Paragraph))
                            {
                                // The end paragraph is saved whole with the Paragraph_End marker;
                                // the walk still enters it afterwards, so its runs are also added
                                // one by one.
                                if (paragraph.Equals(endPointer.Paragraph))
                                {
                                    string paragraphString = XamlWriter.Save(paragraph);
                                    paragraphString = paragraphString.Insert(0, "Paragraph_End");
                                    saveData.Add(paragraphString);
                                }
                                else
                                {
                                    // A paragraph wholly between the start and end paragraphs is
                                    // saved through CloneParagraphProperty instead.
                                    saveXamlStringInParagraph(paragraph, ref saveData);
                                    if (paragraph.Inlines.Count > 0)
                                    {
                                        // Jumping to the last inline's ContentEnd lets the loop's
                                        // advance step past it, so this paragraph's runs and
                                        // containers get no separate entries; an empty paragraph
                                        // keeps the normal walk.
                                        runtimePointer = paragraph.Inlines.LastInline.ContentEnd;
                                    }
                                }
                            }
                        }
                    }
                }
                // With no entries the custom format is not set; the handler never cancels the
                // copy, so the control's own clipboard data is placed in either case.
                if (saveData.Count > 0)
                {
                    // PasteEvent reads this same format name, so the two strings have to stay
                    // identical.
                    e.DataObject.SetData("Selnevel-elroVo-Variable-V301", saveData);
                }
            }
            finally
            {
                // LogCommand sits in finally, so the copy is recorded as a user command even if
                // serialization throws.
                CDtVariableEditorDefines.Logger.LogCommand("CDtUITextField." + CIwLogger.GetMethodName("CopyEvent"),
                    null);
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Run用のコピー処理
        /// </summary>
        /// <param name="i_run">コピー予定のRunオブジェクト</param>
        /// <param name="io_saveList">コピーデータの参照リスト</param>
        private void saveXamlStringInRun(Run i_run,
            ref Collection<string> io_saveList)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_run, io_saveList);

                // The selection is read again so the run can be compared with both selection ends.
                TextPointer startPointer = ContentUI.Selection.Start;
                TextPointer endPointer = ContentUI.Selection.End;
                // This range covers exactly the run's text, and the branches below pick the slice
                // of it by which selection ends fall inside.
                TextRange runtimeRange = new TextRange(i_run.ContentStart, i_run.ContentEnd);

                string runString = null;
                // Example: for a run "Hello" with the selection starting after "He" and ending in
                // a later run, only the start is inside, so the slice is "llo".
                if (runtimeRange.Contains(startPointer) && runtimeRange.Contains(endPointer))
                {
                    runString = ContentUI.Selection.Text;
                    // When both ends are in the run the selection text is used, and everything
                    // from its last "\r\n" onward is removed: "ab\r\ncd" becomes "ab", while a
                    // "\r\n" found at index 0 is kept because lastIndex must be above zero.
                    int lastIndex = runString.LastIndexOf("\r\n", StringComparison.OrdinalIgnoreCase);
                    if (lastIndex > 0 && lastIndex < runString.Length)
                    {
                        runString = runString.Remove(lastIndex);
                    }
                }
                else if (runtimeRange.Contains(startPointer))
                {
                    // The selection starts in this run and ends later, so the slice runs from the
                    // start to the run's end.
                    runString = new TextRange(startPointer, i_run.ContentEnd).Text;
                }
                else if (runtimeRange.Contains(endPointer))
                {
                    // The selection began earlier and ends in this run, so the slice runs from the
                    // run's start to the end.
                    runString = new TextRange(i_run.ContentStart, endPointer).Text;
                }
                else
                {
                    // Neither end is inside, so the run lies wholly in the selection and all its
                    // text is taken.
                    runString = i_run.Text;
                }

                // Empty slices add nothing, so a run touched only at a boundary leaves no entries.
                if (!String.IsNullOrEmpty(runString))
                {
                    // The saved Run is built by CloneRunProperty from the sliced text and the
                    // original run.
                    Run saveRun = CDtTextUtility.CloneRunProperty(runString, i_run);
                    // Each saved run takes two consecutive entries, its XAML and then its plain
                    // text, in that order.
                    io_saveList.Add(XamlWriter.Save(saveRun));
                    io_saveList.Add(saveRun.Text);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Result1 = {0}",
                    io_saveList);
            }
        }

        /// <summary>
        /// InlineUIContainer用のコピー処理
        /// </summary>
        /// <param name="i_inline">InlineUIContainerオブジェクト</param>
        /// <param name="io_saveList">コピーデータの参照リスト</param>
        private void saveXamlStringInInlineUIContainer(InlineUIContainer i_inline,
            ref Collection<string> io_saveList)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_inline, io_saveList);

                // Only a TextBlock child is serialized; a container holding any other child adds
                // no entry.
                TextBlock control = i_inline.Child as TextBlock;
                if (control != null)
                {
                    io_saveList.Add(XamlWriter.Save(control));
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Result1 = {0}",
                    io_saveList);
            }
        }

        /// <summary>
        /// Paragraph用のコピー処理
        /// </summary>
        /// <param name="i_paragraph">コピー予定のParagraphオブジェクト</param>
        /// <param name="io_saveList">コピーデータの参照リスト</param>
        private void saveXamlStringInParagraph(Paragraph i_paragraph,
            ref Collection<string> io_saveList)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_paragraph, io_saveList);

                // A null clone adds no entry for this paragraph.
                Paragraph newParagraph = CDtTextUtility.CloneParagraphProperty(i_paragraph);
                if (newParagraph != null)
                {
                    io_saveList.Add(XamlWriter.Save(newParagraph));
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Result1 = {0}",
                    io_saveList);
            }
        }

        /// <summary>
        /// ペースト処理時のイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void PasteEvent(object sender, DataObjectPastingEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender, e);

                // The as-cast gives null both when the private format is absent and when its data
                // is not a Collection<string>.
                Collection<string> pasteList = e.DataObject.GetData("Selnevel-elroVo-Variable-V301") as Collection<string>;
                // Data copied from this control takes precedence, and any plain text that came
                // along with it is ignored.
                if (pasteList != null)
                {
                    (DataContext as CDtUITextFieldViewModel).PasteTextFieldStringList(pasteList);
                }
                else
                {
                    // Only the UnicodeText format is used; images, rich text and other formats
                    // contribute nothing to the paste.
                    string[] formats = e.DataObject.GetFormats();
                    foreach (string format in formats)
                    {
                        if (format == DataFormats.UnicodeText)
                        {
                            string pasteText = e.DataObject.GetData(format) as string;
                            // Empty text is skipped, so pasting an empty string changes nothing.
                            if (!String.IsNullOrEmpty(pasteText))
                            {
                                (DataContext as CDtUITextFieldViewModel).PasteTextFieldSystemString(pasteText);
                            }
                        }
                    }
                }

                // The built-in paste is always cancelled, so content enters the field only through
                // the view model; when neither custom data nor Unicode text is present, the paste
                // does nothing at all.
                e.CancelCommand();
                e.Handled = true;
            }
            finally
            {
                // Like the other command handlers, the paste is logged as a user command in
                // finally.
                CDtVariableEditorDefines.Logger.LogCommand("CDtUITextField." + CIwLogger.GetMethodName("PasteEvent"),
                    null);
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 太字処理時のイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ToggleBoldEvent(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender, e);

                // DataContext is cast without a check, so this relies on the view model the main
                // constructor set.
                CDtUITextFieldViewModel viewModel = DataContext as CDtUITextFieldViewModel;
                // Bold is flipped only when the property view model allows it, and the command is
                // marked handled either way, so the shortcut never falls through to the control.
                if (viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.IsBoldSelectable)
                {
                    viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.IsBold =
                        !viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.IsBold;
                }

                // Handled is set after the flag change, ending processing of this routed command
                // here.
                e.Handled = true;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogCommand("CDtUITextField." + CIwLogger.GetMethodName("ToggleBoldEvent"),
                    null);
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// イタリック処理時のイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ToggleItalicEvent(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender, e);

                CDtUITextFieldViewModel viewModel = DataContext as CDtUITextFieldViewModel;
                // Italic follows the same rule as bold: it is flipped only when IsItalicSelectable
                // is true.
                if (viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.IsItalicSelectable)
                {
                    viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.IsItalic =
                        !viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.IsItalic;
                }

                // The command is handled whether or not italic could be changed.
                e.Handled = true;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogCommand("CDtUITextField." + CIwLogger.GetMethodName("ToggleItalicEvent"),
                    null);
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 下線処理時のイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ToggleUnderLineEvent(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender, e);

                CDtUITextFieldViewModel viewModel = DataContext as CDtUITextFieldViewModel;
                // Unlike bold and italic, underline has no selectability check and is always
                // flipped.
                viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.IsUnderLine =
                    !viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyTextViewModel.IsUnderLine;

                // Marking the command handled keeps it from being processed further after the flag
                // flip.
                e.Handled = true;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogCommand("CDtUITextField." + CIwLogger.GetMethodName("ToggleUnderLineEvent"),
                    null);
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 中央揃え処理時のイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void AlignCenterEvent(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender, e);

                CDtUITextFieldViewModel viewModel = DataContext as CDtUITextFieldViewModel;
                // The alignment is assigned only when it differs, so pressing center on an already
                // centered field leaves the property untouched.
                if (viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.TextHorizontalAlignment !=
                    TextAlignment.Center)
                {
                    viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.TextHorizontalAlignment =
                        TextAlignment.Center;
                }

                // The command is handled even when nothing changed.
                e.Handled = true;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogCommand("CDtUITextField." + CIwLogger.GetMethodName("AlignCenterEvent"),
                    null);
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 両端揃え処理時のイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void AlignJustifyEvent(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender, e);

                CDtUITextFieldViewModel viewModel = DataContext as CDtUITextFieldViewModel;
                // Justify uses the same compare-then-assign rule as center.
                if (viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.TextHorizontalAlignment !=
                    TextAlignment.Justify)
                {
                    viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.TextHorizontalAlignment =
                        TextAlignment.Justify;
                }

                // Handled whether or not the alignment changed.
                e.Handled = true;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogCommand("CDtUITextField." + CIwLogger.GetMethodName("AlignJustifyEvent"),
                    null);
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 左寄せ処理時のイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void AlignLeftEvent(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender, e);

                CDtUITextFieldViewModel viewModel = DataContext as CDtUITextFieldViewModel;
                // Left alignment follows the same compare-then-assign rule.
                if (viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.TextHorizontalAlignment !=
                    TextAlignment.Left)
                {
                    viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.TextHorizontalAlignment =
                        TextAlignment.Left;
                }

                // Handled whether or not the alignment changed.
                e.Handled = true;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogCommand("CDtUITextField." + CIwLogger.GetMethodName("AlignLeftEvent"),
                    null);
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 右寄せ処理時のイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void AlignRightEvent(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender, e);

                CDtUITextFieldViewModel viewModel = DataContext as CDtUITextFieldViewModel;
                // Right alignment follows the same compare-then-assign rule.
                if (viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.TextHorizontalAlignment !=
                    TextAlignment.Right)
                {
                    viewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.TextHorizontalAlignment =
                        TextAlignment.Right;
                }

                // Handled whether or not the alignment changed.
                e.Handled = true;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogCommand("CDtUITextField." + CIwLogger.GetMethodName("AlignRightEvent"),
                    null);
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 未使用のコマンド処理時のイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void IgnoreEvent(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender, e);

                // Marking the command handled is the only action, and unlike the other command
                // handlers this one writes no LogCommand entry.
                e.Handled = true;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドラッグ対策
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ContentUI_PreviewQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            //
            // ドラッグアンドドロップによるフィールドの移動を行わないように
            //
            e.Action = DragAction.Cancel;
            // Handling the preview event together with the Cancel action aborts any drag that
            // starts in the field, so nothing dragged from it is moved or dropped.
            e.Handled = true;
        }
    }
}
