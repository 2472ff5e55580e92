/*
 * Turns a TextBlock into an in-place editor: setting IsEditing to true shows a TextBox, held in an
 * adorner, over the hidden text, and setting it back to false applies or discards the edit and
 * shows the text again. The edit box's key, focus and visibility events end a session through
 * OnCompleteEdit or OnCancelEdit. Both record a CDtFixEditingData and then set IsEditing to false.
 * That change runs onIsEditingChanged, which calls fixEditing to read the recorded outcome, raise
 * CompleteEditHandler or CancelEditHandler, and clear the record. While editing, a set of command
 * bindings is moved onto the enclosing CDtDocumentTreeViewItem so that clipboard and undo commands
 * reach the edit box. Size and wheel events from an attached ScrollViewer cancel the session, and
 * so do scrollbar drags.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// A display element that owns one adorner for its whole lifetime and reuses its edit box for
    /// every edit session. The IsEditing dependency property is the single switch between display
    /// and edit mode.
    /// </summary>
    public class CDtEditableTextBlock : TextBlock
    {
        //=============================================================
        // 固定値の定義
        //=============================================================

        /// <summary>ログ用のクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtEditableTextBlock";

        //=============================================================
        // インスタンス変数の定義
        //=============================================================

        /// <summary>編集用オーナー要素</summary>
        private CDtEditableTextBlockAdorner m_adorner = null;

        /// <summary>文字編集の後始末情報</summary>
        private CDtFixEditingData m_fixEditingData = null;

        /// <summary>編集用の<see cref="CommandBinding"/>情報</summary>
        private ICollection m_commandBindings;



        //=============================================================
        // プロパティの定義
        //=============================================================

        /// <summary>IsEditing依存プロパティ</summary>
        public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register(
            "IsEditing",
            typeof(bool),
            typeof(CDtEditableTextBlock),
            new FrameworkPropertyMetadata(
                false,
                new PropertyChangedCallback(onIsEditingChanged)));

        /// <summary>MaxLength依存プロパティ</summary>
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register(
            "MaxLength",
            typeof(int),
            typeof(CDtEditableTextBlock),
            new FrameworkPropertyMetadata(
                0,
                new PropertyChangedCallback(onMaxLengthChanged)));

        /// <summary>ScrollViewer依存プロパティ</summary>
        public static readonly DependencyProperty ScrollViewerProperty = DependencyProperty.Register(
            "ScrollViewer",
            typeof(ScrollViewer),
            typeof(CDtEditableTextBlock),
            new FrameworkPropertyMetadata(
            null,
                new PropertyChangedCallback(onScrollViewerChanged)));

        /// <summary>EditBoxStyle依存プロパティ</summary>
        public static readonly DependencyProperty EditBoxStyleProperty = DependencyProperty.Register(
            "EditBoxStyle",
            typeof(Style),
            typeof(CDtEditableTextBlock),
            new FrameworkPropertyMetadata(
                null,
                new PropertyChangedCallback(onEditBoxStyleChanged)));

        /// <summary>編集確定のイベント</summary>
        public event EventHandler<CDtCompleteEditArgs> CompleteEditHandler;

        /// <summary>編集キャンセルのイベント</summary>
        public event EventHandler<CDtCompleteEditArgs> CancelEditHandler;

        /// <summary>編集状況</summary>
        public bool IsEditing
        {
            // Setting the value goes through the IsEditing property, and WPF calls
            // onIsEditingChanged only when the value actually changes, so setting false twice runs
            // the end-of-edit work once.
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }

        /// <summary>最大文字数</summary>
        public int MaxLength
        {
            // The value is forwarded to the edit box by onMaxLengthChanged, and a TextBox treats
            // 0, the default here, as no length limit.
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        /// <summary>スクローバー</summary>
        public ScrollViewer ScrollViewer
        {
            // Assigning a viewer makes onScrollViewerChanged subscribe this control to its size,
            // scroll and wheel events, which can cancel an edit in progress.
            get { return (ScrollViewer)GetValue(ScrollViewerProperty); }
            set { SetValue(ScrollViewerProperty, value); }
        }

        /// <summary>エディットボックススタイル</summary>
        public Style EditBoxStyle
        {
            // The style is copied onto the edit box only when it is non-null, so clearing the
            // property leaves the last applied style in place.
            get { return (Style)GetValue(EditBoxStyleProperty); }
            set { SetValue(EditBoxStyleProperty, value); }
        }



        //=============================================================
        // 初期処理
        //=============================================================

        /// <summary>クラスを初期化する</summary>
        static CDtEditableTextBlock()
        {
            // The static constructor runs once per type, before the first instance is created.
            try
            {
                // Start and end logging sit in try/finally throughout the class, so the end entry
                // is written even when the body throws.
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Overriding the default style key makes WPF look up a theme style keyed by this
                // type instead of the plain TextBlock style.
                FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                    typeof(CDtEditableTextBlock),
                    new FrameworkPropertyMetadata(typeof(CDtEditableTextBlock)));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>クラスのインスタンスを初期化する</summary>
        public CDtEditableTextBlock()
            : base()
        {
            // 編集用要素の作成
            m_adorner = new CDtEditableTextBlockAdorner(this);
            // Enter and Escape in the edit box end the session. Other keys are left to the
            // TextBox.
            m_adorner.EditBox.KeyDown += OnTextBoxKeyDown;
            // Both ordinary focus loss and keyboard focus loss are handled. Each checks IsEditing
            // first, so the second event after a completed session does nothing.
            m_adorner.EditBox.LostFocus += OnTextBoxLostFocus;
            m_adorner.EditBox.LostKeyboardFocus += OnTextBoxLostKeyboardFocus;
            // Showing the edit box triggers a text refresh, a full selection and focus, in
            // OnTextBoxIsVisibleChanged.
            m_adorner.EditBox.IsVisibleChanged += OnTextBoxIsVisibleChanged;
        }

        /// <summary>
        /// 入力ボックスのキー押下を処理する
        /// </summary>
        /// <param name="i_sender">動作のあったコントロールのオブジェクト</param>
        /// <param name="i_e">イベント情報</param>
        void OnTextBoxKeyDown(object i_sender, KeyEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                                          "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // These argument checks throw out of the handler. Only the finally block runs,
                // because this method has no catch.
                if (i_sender == null)
                {
                    throw new ArgumentNullException("i_sender");
                }
                if (i_e == null)
                {
                    throw new ArgumentNullException("i_e");
                }

                //Enter押されたら入力確定させる
                if (i_e.Key == Key.Enter)
                {
                    // Passing Key.Enter lets CompleteEditHandler subscribers tell a keyboard
                    // confirmation apart from a focus loss, which passes Key.None. Unlike cancel,
                    // this path does not check IsEditing.
                    OnCompleteEdit(i_e.Key);
                }
                //エスケープキーが押下されたら条件に応じて入力をキャンセルする
                else if (i_e.Key == Key.Escape)
                {
                    // OnCancelEdit ignores the call when no session is active, so Escape in
                    // display mode has no effect.
                    OnCancelEdit(i_e.Key);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 入力ボックスのフォーカスロストを処理する
        /// </summary>
        /// <param name="i_sender">動作のあったコントロールのオブジェクト</param>
        /// <param name="i_e">イベント情報</param>
        void OnTextBoxLostFocus(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                          "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                if (i_sender == null)
                {
                    throw new ArgumentNullException("i_sender");
                }
                if (i_e == null)
                {
                    throw new ArgumentNullException("i_e");
                }

                // Completion on plain focus loss happens only while a session is active, and
                // records Key.None as the ending key.
                if (IsEditing)
                {
                    OnCompleteEdit(Key.None);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 入力ボックスのキーボードフォーカスロストを処理する
        /// </summary>
        /// <param name="i_sender">動作のあったコントロールのオブジェクト</param>
        /// <param name="i_e">イベント情報</param>
        void OnTextBoxLostKeyboardFocus(object i_sender, KeyboardFocusChangedEventArgs i_e)
        {
            try
            {
                // Keyboard focus can move without logical focus changing, for example to a popup,
                // so this handler covers cases the LostFocus handler does not.
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                         "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                if (i_sender == null)
                {
                    throw new ArgumentNullException("i_sender");
                }
                if (i_e == null)
                {
                    throw new ArgumentNullException("i_e");
                }

                if (IsEditing)
                {
                    //遷移先がコンテキストメニューの場合、編集を確定しない
                    if (i_e.NewFocus != null && (i_e.NewFocus.GetType().Name.Equals("EditorContextMenu")))
                    {
                        // When focus moves to an element whose runtime type's simple name is
                        // EditorContextMenu, the session stays open. The match is on the type name
                        // only, so a subclass with a different name would still end the edit.
                        return;
                    }

                    // Any other destination, including a null NewFocus, completes the edit with
                    // Key.None.
                    OnCompleteEdit(Key.None);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 入力ボックスの表示状態切り替えを処理する
        /// </summary>
        /// <param name="i_sender">動作のあったコントロールのオブジェクト</param>
        /// <param name="i_e">イベント情報</param>
        void OnTextBoxIsVisibleChanged(object i_sender, DependencyPropertyChangedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                         "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                if (i_sender == null)
                {
                    throw new ArgumentNullException("i_sender");
                }

                // Only the transition to visible matters. The NewValue cast assumes
                // IsVisibleChanged always carries a bool.
                if ((bool)i_e.NewValue)
                {
                    // Re-reading the Text binding's source makes each session start from the
                    // current bound value, so text left over from a cancelled session is
                    // discarded. This expects the edit box Text to have a binding.
                    m_adorner.EditBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                    // Putting the caret at 0 before SelectAll starts every session with the whole
                    // text selected, so typing replaces it.
                    m_adorner.EditBox.CaretIndex = 0;
                    m_adorner.EditBox.SelectAll();
                    // Focus is needed so that the key handler and the focus-loss handlers above
                    // receive events from this edit box.
                    m_adorner.EditBox.Focus();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 入力確定処理
        /// </summary>
        /// <param name="i_key">確定キー</param>
        void OnCompleteEdit(Key i_key)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The outcome must be stored before IsEditing changes. Setting it to false runs
                // onIsEditingChanged and fixEditing synchronously, and fixEditing reads this
                // field. With the steps reversed, fixEditing would guess the outcome from the
                // parent's visibility instead.
                m_fixEditingData = new CDtFixEditingData(CDtFixEditingData.DtType.Complate, i_key);
                // If IsEditing is already false, no callback runs and the record stays in the
                // field until the next session ends.
                IsEditing = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 入力キャンセル処理
        /// </summary>
        /// <param name="i_key">キャンセルキー</param>
        void OnCancelEdit(Key i_key)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The guard keeps scroll, wheel and size events in display mode from storing a
                // cancel record that a later session would pick up.
                if (IsEditing)
                {
                    // Key.None is recorded when the cancel came from scrolling, resizing or the
                    // wheel, and Key.Escape when it came from the keyboard.
                    m_fixEditingData = new CDtFixEditingData(CDtFixEditingData.DtType.Cancel, i_key);
                    IsEditing = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        //=============================================================
        // プロパティ変更時イベント
        //=============================================================

        /// <summary>
        /// IsEditingプロパティ変更時イベント
        /// </summary>
        /// <param name="i_element">コントロールのオブジェクト</param>
        /// <param name="io_args">イベント情報</param>
        private static void onIsEditingChanged(
            DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                                              "Argument1 = {0} : Argument2 = {1}", i_element, io_args);

                if (i_element == null)
                {
                    throw new ArgumentNullException("i_element");
                }

                // A non-CDtEditableTextBlock here would throw InvalidCastException, which the
                // catch below logs and swallows.
                CDtEditableTextBlock l_control = (CDtEditableTextBlock)i_element;
                bool l_isEditing = (bool)io_args.NewValue;
                // GetAdornerLayer returns null when no adorner layer exists above the control. The
                // Add or Remove below then throws, and the exception is logged by the catch.
                AdornerLayer l_adornerLayer = AdornerLayer.GetAdornerLayer(l_control);

                // The bindings are built once, on the first change, and reused. Remove later has
                // to receive the very same instances that AddRange added.
                if (l_control.m_commandBindings == null)
                {
                    // Seven commands in all: Delete, Undo and Redo have their own handlers, while
                    // SelectAll, Copy, Cut and Paste are all forwarded unchanged to the edit box
                    // by applicationCommandExecute.
                    l_control.m_commandBindings = new System.Collections.Generic.List<CommandBinding>() 
                                                {
                                                    new CommandBinding(ApplicationCommands.Delete,
                                                        l_control.deleteExecute, l_control.canDeleteExecute),
                                                    new CommandBinding(ApplicationCommands.Undo,
                                                        l_control.undoExecute, l_control.canUndoExecute),
                                                    new CommandBinding(ApplicationCommands.Redo,
                                                        l_control.redoExecute, l_control.canRedoExecute),
                                                    new CommandBinding(ApplicationCommands.SelectAll,
                                                        l_control.applicationCommandExecute, l_control.applicationCommandCanExecute),
                                                    new CommandBinding(ApplicationCommands.Copy,
                                                        l_control.applicationCommandExecute, l_control.applicationCommandCanExecute),
                                                    new CommandBinding(ApplicationCommands.Cut,
                                                        l_control.applicationCommandExecute, l_control.applicationCommandCanExecute),
                                                    new CommandBinding(ApplicationCommands.Paste,
                                                        l_control.applicationCommandExecute, l_control.applicationCommandCanExecute)
                                                };
                }

                // The enclosing tree item may be absent, for example when the control is used
                // outside a document tree. In that case no bindings are moved in either direction.
                CDtDocumentTreeViewItem l_documentNode =
                            CDtCommonUIControlsUtility.FindDependencyObjectFromParent<CDtDocumentTreeViewItem>(l_control);

                if (l_isEditing)
                {
                    // While editing, the node carries these seven bindings, so the listed commands
                    // routed to it are answered by this control's handlers against the edit box.
                    if (l_documentNode != null)
                    {
                        //ノードのコマンドを停止
                        l_documentNode.CommandBindings.AddRange(l_control.m_commandBindings);
                    }

                    // Adding the adorner shows the edit box above the text. Hidden rather than
                    // Collapsed keeps the text block's layout slot, so surrounding elements do not
                    // shift.
                    l_adornerLayer.Add(l_control.m_adorner);
                    l_control.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Outcome handling runs before the adorner is removed and before the text is
                    // shown again. This way UpdateSource reads the edit box while it is still in
                    // the layer, and the visibility fallback in fixEditing sees the parent's
                    // state.
                    fixEditing(l_control);

                    // Removal undoes the Add in the editing branch, and the text block becomes
                    // visible again.
                    l_adornerLayer.Remove(l_control.m_adorner);
                    l_control.Visibility = Visibility.Visible;

                    if (l_documentNode != null)
                    {
                        //ノードのコマンドを開始
                        foreach (CommandBinding i_commandBinding in l_control.m_commandBindings)
                        {
                            // The same instances stored in m_commandBindings are removed, so
                            // bindings the node already owned are left untouched.
                            l_documentNode.CommandBindings.Remove(i_commandBinding);
                        }
                    }
                }

                // The adorner is told the new state only after the layer and visibility work above
                // has succeeded. An earlier exception skips this step.
                l_control.m_adorner.UpdateVisibilty(l_isEditing);
            }
            catch (Exception i_ex)
            {
                // Exceptions are logged and swallowed. IsEditing keeps its new value even when the
                // adorner or binding work above did not finish.
                CDtDefines.Logger.LogErrorException(i_ex);
                //何もしない
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 編集の後始末を行う
        /// </summary>
        /// <param name="i_control">コントロールのオブジェクト</param>
        private static void fixEditing(CDtEditableTextBlock i_control)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtEditableTextBlock.fixEditing", "Argument1 = {0}", i_control);

                if (i_control == null)
                {
                    throw new ArgumentNullException("i_control");
                }

                // A recorded outcome exists when the session was ended through OnCompleteEdit or
                // OnCancelEdit. It is null when IsEditing was set to false directly from outside.
                var l_fixEditingData = i_control.m_fixEditingData;
                //編集時の途中経過判定情報が確保されていたら、そちらを利用する
                if (l_fixEditingData == null)
                {
                    // Without a record, the parent's visibility decides the outcome. A visible
                    // parent applies the text, and a hidden one, for example a collapsed tree
                    // node, discards it. This expects Parent to be a UIElement.
                    CDtFixEditingData.DtType l_fixType = ((i_control.Parent as UIElement).IsVisible)
                                    ? CDtFixEditingData.DtType.Complate : CDtFixEditingData.DtType.Cancel;
                    l_fixEditingData = new CDtFixEditingData(l_fixType, Key.None);
                }


                //データの適用を行う
                if (l_fixEditingData.FixEditType == CDtFixEditingData.DtType.Complate)
                {
                    // Writing the edit box text back to its binding source is the step that
                    // actually applies the edit. Handlers therefore run after the source already
                    // holds the new value.
                    i_control.m_adorner.EditBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();

                    if (i_control.CompleteEditHandler != null)
                    {
                        // The event carries the text block's own Text and the key that ended the
                        // edit, which is Key.Enter or Key.None.
                        CDtCompleteEditArgs l_args = new CDtCompleteEditArgs(i_control.Text, l_fixEditingData.FixEditKey);
                        i_control.CompleteEditHandler(i_control, l_args);
                    }
                }
                else
                {
                    if (i_control.CancelEditHandler != null)
                    {
                        // Cancel handlers receive null text, because nothing was applied. The key
                        // is Key.Escape or Key.None.
                        CDtCompleteEditArgs l_args = new CDtCompleteEditArgs(null, l_fixEditingData.FixEditKey);
                        i_control.CancelEditHandler(i_control, l_args);
                    }
                }
            }
            finally
            {
                // The record is cleared in finally, so the next session starts without a stale
                // outcome even if a handler throws.
                i_control.m_fixEditingData = null;
                // The literal method name is used here instead of reflection, like the command
                // handlers below.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtEditableTextBlock.fixEditing");
            }
        }

        /// <summary>
        /// MaxLengthプロパティ変更時イベント
        /// </summary>
        /// <param name="i_element">コントロールのオブジェクト</param>
        /// <param name="io_args">イベント情報</param>
        private static void onMaxLengthChanged(
            DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                                              "Argument1 = {0} : Argument2 = {1}", i_element, io_args);

                if (i_element == null)
                {
                    throw new ArgumentNullException("i_element");
                }

                // This cast expects the property's owner type, and a mismatch is logged by the
                // catch.
                CDtEditableTextBlock l_control = (CDtEditableTextBlock)i_element;
                int l_maxLength = (int)io_args.NewValue;
                // This applies immediately, including during an active session, and limits only
                // typing into the edit box.
                l_control.m_adorner.EditBox.MaxLength = l_maxLength;
            }
            catch (Exception i_ex)
            {
                CDtDefines.Logger.LogErrorException(i_ex);
                //何もしない
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ScrollViewerプロパティ変更時イベント
        /// </summary>
        /// <param name="i_element">コントロールのオブジェクト</param>
        /// <param name="io_args">イベント情報</param>
        private static void onScrollViewerChanged(
            DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                                              "Argument1 = {0} : Argument2 = {1}", i_element, io_args);

                if (i_element == null)
                {
                    throw new ArgumentNullException("i_element");
                }

                CDtEditableTextBlock l_control = (CDtEditableTextBlock)i_element;
                // The new viewer is handed to the adorner first, and this control then subscribes
                // to its events.
                ScrollViewer l_scroll = (ScrollViewer)io_args.NewValue;

                l_control.m_adorner.Scrollviewer = l_scroll;
                // Size changes and wheel previews cancel unconditionally through
                // onCouldSwitchToNormalMode, while scroll changes cancel only under the conditions
                // in onScrollViewerChanged. The handler takes RoutedEventArgs, which fits both
                // event types through delegate contravariance.
                l_scroll.SizeChanged += l_control.onCouldSwitchToNormalMode;
                // Only subscriptions are added in this callback, and nothing here unsubscribes.
                l_scroll.ScrollChanged += l_control.onScrollViewerChanged;
                l_scroll.PreviewMouseWheel += l_control.onCouldSwitchToNormalMode;
            }
            catch (Exception i_ex)
            {
                CDtDefines.Logger.LogErrorException(i_ex);
                //何もしない
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スクロールビューの変更を処理する
        /// </summary>
        /// <param name="i_sender">動作のあったコントロールのオブジェクト</param>
        /// <param name="i_args">イベント情報</param>
        void onScrollViewerChanged(object i_sender, ScrollChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                         "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                if (i_sender == null)
                {
                    throw new ArgumentNullException("i_sender");
                }
                if (i_args == null)
                {
                    throw new ArgumentNullException("i_args");
                }

                //マウスの左ボタン押下時にスクロールバーが操作された場合、編集をキャンセルする
                if (IsEditing &&
                    (Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
                    && (i_args.Source == ScrollViewer))
                {
                    //水平移動であれ、垂直移動であれ、キャンセル
                    if (0 != i_args.HorizontalChange
                        || 0 != i_args.VerticalChange)
                    {
                        // Cancel requires an active session, the left mouse button held, the event
                        // raised by the configured viewer itself, and a non-zero offset change.
                        // For example, dragging the vertical thumb gives VerticalChange != 0 and
                        // cancels. A ScrollChanged caused only by an extent or viewport change has
                        // both offset changes at 0 and keeps the session.
                        OnCancelEdit(Key.None);
                    }
                }
            }
            catch (Exception i_ex)
            {
                // Exceptions from the handler, including the argument checks above, are logged and
                // not rethrown to the ScrollViewer.
                CDtDefines.Logger.LogErrorException(i_ex);
                //何もしない
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// EditBoxスタイルプロパティ変更時イベント
        /// </summary>
        /// <param name="i_element">コントロールのオブジェクト</param>
        /// <param name="io_args">イベント情報</param>
        private static void onEditBoxStyleChanged(
            DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                                              "Argument1 = {0} : Argument2 = {1}", i_element, io_args);

                if (i_element == null)
                {
                    throw new ArgumentNullException("i_element");
                }

                CDtEditableTextBlock l_control = (CDtEditableTextBlock)i_element;

                // A null style is ignored, so the edit box keeps whatever style it had.
                if (io_args.NewValue != null)
                {
                    // The cast is safe because the property is registered with type Style.
                    l_control.m_adorner.EditBox.Style = (Style)io_args.NewValue;
                }
            }
            catch (Exception i_ex)
            {
                CDtDefines.Logger.LogErrorException(i_ex);
                //何もしない
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 編集状態から閲覧状態への可能性がある場合の編集キャンセル全般を行う
        /// </summary>
        /// <param name="i_sender">動作のあったコントロールのオブジェクト</param>
        /// <param name="i_e">イベント情報</param>
        void onCouldSwitchToNormalMode(object i_sender, RoutedEventArgs i_e)
        {
            // Any viewer resize or wheel preview ends the session as a cancel with Key.None.
            // OnCancelEdit's own check makes this a no-op in display mode.
            OnCancelEdit(Key.None);
        }

        /// <summary>
        /// 一般的なアプリケーションコマンドのExecute
        /// </summary>
        /// <param name="i_sender">イベントの発生源</param>
        /// <param name="i_args">イベントコマンド群</param>
        void applicationCommandExecute(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            // When the adorner or its edit box is missing, nothing is executed and the command is
            // left unhandled.
            TextBox l_editBox = null;
            if (m_adorner != null)
            {
                l_editBox = m_adorner.EditBox;
            }

            if (l_editBox != null)
            { //エディットボックスが有効な場合、実行する
                // Only RoutedCommand instances can be re-targeted, so other command types are
                // ignored.
                RoutedCommand l_command = i_args.Command as RoutedCommand;
                if (l_command != null)
                {
                    // The same command is re-executed with the edit box as target, so the
                    // TextBox's built-in SelectAll, Copy, Cut or Paste handling does the work.
                    l_command.Execute(i_args.Parameter, l_editBox);
                }
            }
        }

        /// <summary>
        /// 一般的なアプリケーションコマンドのCanExecute
        /// </summary>
        /// <param name="i_sender">イベントの発生源</param>
        /// <param name="i_args">イベントコマンド群</param>
        void applicationCommandCanExecute(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            TextBox l_editBox = null;
            if (m_adorner != null)
            {
                l_editBox = m_adorner.EditBox;
            }

            // CanExecute defaults to false, so without an edit box the four forwarded commands
            // appear disabled.
            bool l_canExecute = false;
            if (l_editBox != null)
            { //エディットボックスが有効な場合、実行可能かを判断する
                RoutedCommand l_command = i_args.Command as RoutedCommand;
                if (l_command != null)
                {
                    // The result is whatever the edit box reports for the same command and
                    // parameter. For example, Copy reports false when no text is selected.
                    l_canExecute = l_command.CanExecute(i_args.Parameter, l_editBox);
                }
            }

            i_args.CanExecute = l_canExecute;
        }

        /// <summary>
        /// 削除コマンドのExecute
        /// </summary>
        /// <param name="i_sender">イベントの発生源</param>
        /// <param name="i_args">イベントコマンド群</param>
        void deleteExecute(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtEditableTextBlock.deleteExecute",
                                              "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                TextBox l_editBox = null;
                if (m_adorner != null)
                {
                    l_editBox = m_adorner.EditBox;
                }

                if (l_editBox != null)
                { //エディットボックスが有効な場合、実行する
                    // The application-level Delete is mapped to the editing Delete command on the
                    // edit box, and the command parameter is dropped.
                    EditingCommands.Delete.Execute(null, l_editBox);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtEditableTextBlock.deleteExecute");
            }
        }

        /// <summary>
        /// 削除コマンドのCanExecute
        /// </summary>
        /// <param name="i_sender">イベントの発生源</param>
        /// <param name="i_args">イベントコマンド群</param>
        void canDeleteExecute(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtEditableTextBlock.canDeleteExecute",
                                              "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                TextBox l_editBox = null;
                if (m_adorner != null)
                {
                    l_editBox = m_adorner.EditBox;
                }

                if (l_editBox != null)
                { //エディットボックスが有効な場合、実行可能かを判断する
                    // Delete is enabled only with a non-empty selection. With just a caret,
                    // SelectionLength 0, the route is marked handled while CanExecute stays false,
                    // so Delete appears disabled and routing stops at this binding.
                    if (l_editBox.SelectionLength > 0)
                    {
                        i_args.CanExecute = true;
                    }
                    else
                    {
                        i_args.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtEditableTextBlock.canDeleteExecute");
            }
        }

        /// <summary>
        /// 元に戻すコマンドのExecute
        /// </summary>
        /// <param name="i_sender">イベントの発生源</param>
        /// <param name="i_args">イベントコマンド群</param>
        void undoExecute(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtEditableTextBlock.undoExecute",
                                              "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                TextBox l_editBox = null;
                if (m_adorner != null)
                {
                    l_editBox = m_adorner.EditBox;
                }

                if (l_editBox != null)
                { //エディットボックスが有効な場合、実行する
                    // Undo works on the TextBox's own undo stack, so only changes typed in the
                    // current edit box are undone.
                    l_editBox.Undo();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtEditableTextBlock.undoExecute");
            }
        }

        /// <summary>
        /// 元に戻すコマンドのCanExecute
        /// </summary>
        /// <param name="i_sender">イベントの発生源</param>
        /// <param name="i_args">イベントコマンド群</param>
        void canUndoExecute(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtEditableTextBlock.canUndoExecute",
                                              "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                TextBox l_editBox = null;
                if (m_adorner != null)
                {
                    l_editBox = m_adorner.EditBox;
                }

                if (l_editBox != null)
                { //エディットボックスが有効な場合、実行可能かを判断する
                    // The same pattern as Delete: enabled when the edit box can undo, otherwise
                    // handled with CanExecute left false so routing stops here.
                    if (l_editBox.CanUndo)
                    {
                        i_args.CanExecute = true;
                    }
                    else
                    {
                        i_args.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtEditableTextBlock.canUndoExecute");
            }
        }

        /// <summary>
        /// やり直しコマンドのExecute
        /// </summary>
        /// <param name="i_sender">イベントの発生源</param>
        /// <param name="i_args">イベントコマンド群</param>
        void redoExecute(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtEditableTextBlock.redoExecute",
                                              "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                TextBox l_editBox = null;
                if (m_adorner != null)
                {
                    l_editBox = m_adorner.EditBox;
                }

                if (l_editBox != null)
                { //エディットボックスが有効な場合、実行する
                    // Redo replays what the edit box's own Undo reverted.
                    l_editBox.Redo();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtEditableTextBlock.redoExecute");
            }
        }

        /// <summary>
        /// やり直しコマンドのCanExecute
        /// </summary>
        /// <param name="i_sender">イベントの発生源</param>
        /// <param name="i_args">イベントコマンド群</param>
        void canRedoExecute(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtEditableTextBlock.canRedoExecute",
                                              "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                TextBox l_editBox = null;
                if (m_adorner != null)
                {
                    l_editBox = m_adorner.EditBox;
                }

                if (l_editBox != null)
                { //エディットボックスが有効な場合、実行可能かを判断する
                    // The same pattern as Undo, using the edit box's CanRedo.
                    if (l_editBox.CanRedo)
                    {
                        i_args.CanExecute = true;
                    }
                    else
                    {
                        i_args.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtEditableTextBlock.canRedoExecute");
            }
        }

        //=============================================================
        // 内部クラスの定義
        //=============================================================

        /// <summary>
        /// 編集終了後の処理を決める情報
        /// </summary>
        private class CDtFixEditingData
        {
            //=============================================================
            // 列挙の定義
            //=============================================================

            /// <summary>編集確定動作</summary>
            public enum DtType
            {
                /// <summary>編集を確定させる</summary>
                Complate,
                /// <summary>編集をキャンセルさせる</summary>
                Cancel,
            }

            /// <summary>編集状態の確定処理</summary>
            public DtType FixEditType { get; private set; }
            /// <summary>編集状態確定時に押されたキー情報</summary>
            public Key FixEditKey { get; private set; }

            //=============================================================
            // コンストラクタの定義
            //=============================================================

            /// <summary>デフォルトのコンストラクタは使用不許可</summary>
            private CDtFixEditingData()
            {
            }

            /// <summary>コンストラクタ</summary>
            public CDtFixEditingData(DtType i_fixType, Key i_fixKey)
            {
                // The record is created only through this constructor, because the parameterless
                // one is private. The key is Key.None when focus loss, scrolling or resizing ended
                // the session.
                FixEditType = i_fixType;
                FixEditKey = i_fixKey;
            }
        }
    }
}
