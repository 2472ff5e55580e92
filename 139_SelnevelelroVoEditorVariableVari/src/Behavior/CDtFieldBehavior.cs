/*
 * Defines WPF trigger actions (System.Windows.Interactivity) that the variable editor's XAML
 * attaches to field controls, resize handles, list views and text boxes. Each Invoke writes a
 * start log, works on its AssociatedObject and the event args it receives, and writes the end log
 * in a finally block, so the end entry appears even on early returns. The mouse actions find the
 * CDtUIField behind the clicked element, either directly or from an adorner resize thumb, and pass
 * the press or release to the field's view model. The key-down action runs its bound Command
 * first. It then cancels an active move or resize on Escape, and blocks arrow, Tab and some
 * text-field keys while no drag is active. The remaining actions auto-size grid columns, select
 * all text, fix an element's size on drag leave, and forward image path text box events to bound
 * commands.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Behavior
{
    /// <summary>
    /// フィールドのマウスアップ時の挙動を定義します。
    /// </summary>
    public class CDtFieldMouseUpAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        #region <<オーバーライド>>

        /// <summary>
        /// Invoke(引数有）をオーバーライドします。
        /// 対象となるフィールドをマウスアップした時の挙動を定義機能を追加し、内容はViewModelを呼び出す。
        /// </summary>
        /// <param name="parameter">イベント引数</param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // Only MouseButtonEventArgs are processed; any other parameter type, or a detached
                // action, ends the call without reaching the view model.
                MouseButtonEventArgs MouseButtonEventArgs = parameter as MouseButtonEventArgs;
                if (AssociatedObject == null || MouseButtonEventArgs == null)
                {
                    return;
                }

                // This check comes before the field lookup, so Ctrl plus a held right button is
                // swallowed for every associated element, even one whose name matches no case
                // below.
                if (CDtUIUtility.IsCtrlKeyDown() && Mouse.RightButton == MouseButtonState.Pressed)
                {
                    // 「Ctrlキー押下」かつ「マウスの「右ボタン」押下」
                    // 右クリックメニューイベント処理をしないように、イベント処理を中止する。
                    MouseButtonEventArgs.Handled = true;
                    return;
                }

                CDtUIField targetField = null;
                // The element's XAML name chooses how the field is found. The two body names use
                // the element itself, and the eight handle names walk from the adorner thumb back
                // to its field. Any other name leaves targetField null, which ends the action.
                switch (AssociatedObject.Name)
                {
                    case "Field":
                    case "ImageField":
                        // フィールドがクリックされた場合、従来通りのフィールド
                        targetField = AssociatedObject as CDtUIField;
                        break;
                    case "TopLeft":
                    case "Top":
                    case "TopRight":
                    case "BottomLeft":
                    case "Bottom":
                    case "BottomRight":
                    case "Left":
                    case "Right":
                        // リサイズハンドルがクリックされた場合、
                        // フィールドの編集ビューを取得する。
                        targetField = UIUtility.GetUIFieldFromAdornerThumbControl(AssociatedObject);
                        break;
                    default:
                        break;
                }

                if (targetField == null)
                {
                    return;
                }

                // A field whose DataContext is not a CDtUIFieldViewModel is ignored silently. Both
                // the body and the handle clicks reach the same resize-line mouse-up handler.
                CDtUIFieldViewModel uiFieldViewModel = targetField.DataContext as CDtUIFieldViewModel;
                if (uiFieldViewModel != null)
                {
                    // フィールドにマウスアップした時の処理をViewModelに通知・実施する。

                    uiFieldViewModel.PreviewFieldResizeLineMouseUp(targetField);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion <<オーバーライド>>
    }

    /// <summary>
    /// フィールドのマウス左ボタンダウン時のアクション定義を提供するクラスです。
    /// </summary>
    public class CDtFieldMouseDownAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// マウス左ボタンダウン時を呼び出します。
        /// </summary>
        /// <param name="parameter"></param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // Same guard as the mouse-up action: the parameter must be MouseButtonEventArgs
                // and the action must be attached.
                MouseButtonEventArgs MouseButtonEventArgs = parameter as MouseButtonEventArgs;
                if (AssociatedObject == null || MouseButtonEventArgs == null)
                {
                    return;
                }

                if (CDtUIUtility.IsCtrlKeyDown() && Mouse.RightButton == MouseButtonState.Pressed)
                {
                    // 「Ctrlキー押下」かつ「マウスの「右ボタン」押下」
                    // 右クリックメニューイベント処理をしないように、イベント処理を中止する。
                    MouseButtonEventArgs.Handled = true;
                    return;
                }

                CDtUIField targetField = null;
                string AssociatedObjectName = AssociatedObject.Name;
                // Unlike mouse-up, the body names here are ContentUI and BorderLine, parts inside
                // the field's template. The field is therefore found by searching up the parent
                // chain for the nearest CDtUIField.
                switch (AssociatedObjectName)
                {
                    case "ContentUI":
                    case "BorderLine":
                        targetField = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(AssociatedObject, typeof(CDtUIField)) as CDtUIField;
                        break;
                    case "TopLeft":
                    case "Top":
                    case "TopRight":
                    case "BottomLeft":
                    case "Bottom":
                    case "BottomRight":
                    case "Left":
                    case "Right":
                        targetField = UIUtility.GetUIFieldFromAdornerThumbControl(AssociatedObject);
                        break;
                    default:
                        break;
                }

                if (targetField == null)
                {
                    return;
                }

                // ContentUI presses go to the text-field view model. BorderLine and handle presses
                // go to the resize-line mouse-down handler. A ContentUI press on a field whose
                // view model is not a CDtUITextFieldViewModel does nothing.
                if (AssociatedObject.Name == "ContentUI")
                {
                    var uiTextField = targetField.DataContext as CDtUITextFieldViewModel;
                    if (uiTextField != null)
                    {
                        // The view model is notified before the mode check, so in AddTextField
                        // mode a right-button press still reaches the view model and only the
                        // context menu is suppressed.
                        uiTextField.PreviewFieldTextBoxMouseDown(targetField);

                        if (uiTextField.EditStatusViewModel.OperationMode == DtOperationModes.AddTextField && Mouse.RightButton == MouseButtonState.Pressed)
                        {
                            // 右クリックメニューイベント処理をしないように、イベント処理を中止する。
                            MouseButtonEventArgs.Handled = true;
                            return;
                        }
                    }
                }
                else
                {
                    CDtUIFieldViewModel uiFieldViewModel = targetField.DataContext as CDtUIFieldViewModel;
                    if (uiFieldViewModel != null)
                    {
                        uiFieldViewModel.PreviewFieldResizeLineMouseDown(targetField);
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    /// <summary>
    /// フィールドキーダウン時のアクション定義を提供するクラスです。
    /// </summary>
    public class CDtFieldKeyDownAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Command属性
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CDtFieldKeyDownAction), new UIPropertyMetadata(null));

        /// <summary>
        /// コマンドプロパティです。
        /// </summary>
        public ICommand Command
        {
            // The property is backed by a dependency property so the command can be bound in XAML;
            // its default is null.
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// キーダウン時を呼び出します。
        /// </summary>
        /// <param name="parameter"></param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // With no bound command the action stops here, so none of the drag cancelling or
                // key blocking below runs either.
                if (Command == null)
                {
                    return;
                }

                // The command runs before any key inspection and receives the element rather than
                // the key args. It therefore sees every key, including keys that are marked
                // handled below.
                Command.Execute(AssociatedObject);

                // The key handling below applies only when the element itself is a CDtUIField and
                // the parameter is KeyEventArgs.
                KeyEventArgs eventArgs = parameter as KeyEventArgs;
                CDtUIField targetField = AssociatedObject as CDtUIField;
                if (eventArgs == null || targetField == null)
                {
                    return;
                }

                // Collects the move thumb named BorderLine, found inside the field, and the eight
                // resize thumbs, found in the field's adorner. A lookup that finds nothing adds
                // null, and the loop skips that entry.
                Collection<Thumb> thumbs = new Collection<Thumb>();
                thumbs.Add(CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(targetField, "BorderLine"));

                // When the field has no adorner, the method returns before any thumb is checked,
                // so neither drag cancelling nor key blocking happens.
                FrameworkElement fieldAdorner = UIUtility.GetFieldAdornerControl(targetField);
                if (fieldAdorner == null)
                {
                    return;
                }

                thumbs.Add(CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(fieldAdorner, "TopLeft"));
                thumbs.Add(CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(fieldAdorner, "Top"));
                thumbs.Add(CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(fieldAdorner, "TopRight"));
                thumbs.Add(CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(fieldAdorner, "BottomLeft"));
                thumbs.Add(CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(fieldAdorner, "Bottom"));
                thumbs.Add(CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(fieldAdorner, "BottomRight"));
                thumbs.Add(CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(fieldAdorner, "Left"));
                thumbs.Add(CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(fieldAdorner, "Right"));

                bool isDragging = false;
                CDtUIFieldViewModel viewModel = targetField.DataContext as CDtUIFieldViewModel;

                // Only the first thumb found dragging is acted on, because the break stops the
                // scan.
                foreach (Thumb item in thumbs)
                {
                    if (item == null)
                    {
                        continue;
                    }

                    // While any thumb drags, every key event is marked handled. Arrows, Tab and
                    // other keys therefore cannot reach other handlers during a move or resize.
                    if (item.IsDragging)
                    {
                        // Keyboard.IsKeyDown reads the current key state rather than the key in
                        // eventArgs, so Escape counts whenever it is held at the moment any key
                        // event arrives.
                        if (Keyboard.IsKeyDown(Key.Escape))
                        {
                            // Escキー押下時、フィールドの移動中止操作に対するアクションを実装する。
                            if (item.Name == "BorderLine")
                            {
                                // フィールド移動中のアクションを実施する。
                                viewModel.NofifyFieldMoveChancel();
                            }
                            else
                            {
                                // フィールドの位置とサイズを元に戻す

                                // 移動前のプロパティの設定に戻す。
                                targetField.SetPosition(viewModel.FieldPropertySizePositionViewModel.GetFieldPositionRect());
                            }

                            // リサイズ・移動の中止を実施する。
                            item.CancelDrag();
                        }

                        eventArgs.Handled = true;
                        isDragging = true;
                        break;
                    }
                }

                // Reached only when no collected thumb is dragging.
                if (!isDragging)
                {
                    // フィールドがドラッグ中の場合、以下のアクションを出来ないようにする為の処理
                    // ・方向キーによる１ドット更新処理の禁止
                    // ・Tabキーによる、フィールド切り替えの禁止
                    // ・フォーカスのあたったコントロールがTextBoxの場合、Returnキー・Escキー・F２キーの使用を禁止

                    // フィールドのドラッグ中でない場合、以下の処理を実行する。
                    if (Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Down) || Keyboard.IsKeyDown(Key.Left) || Keyboard.IsKeyDown(Key.Right))
                    {
                        // 方向キーによる１ドット更新処理を無効にする。
                        eventArgs.Handled = true;
                        return;
                    }

                    // Ctrl+Tab is excluded, so it passes through unhandled while plain Tab is
                    // blocked.
                    if (Keyboard.IsKeyDown(Key.Tab) && !CDtUIUtility.IsCtrlKeyDown())
                    {
                        // Tabキーによる、フィールド切り替えの禁止
                        eventArgs.Handled = true;
                        return;
                    }

                    // Escape, Return and F2 are blocked only for text fields; for other field
                    // kinds these keys pass through.
                    if (viewModel.FieldKind == DtFieldKind.Text)
                    {
                        if (Keyboard.IsKeyDown(Key.Escape) || Keyboard.IsKeyDown(Key.Return) || Keyboard.IsKeyDown(Key.F2))
                        {
                            // Escキー、Returnキー、F２キー押下時、フォーカスが当たったコントロールがText（TextBox）の為、
                            // 編集モードからうまく入れない、文字が編集できないなど誤った操作環境になるので、
                            // EscキーとReturnキーの使用を禁止する。

                            eventArgs.Handled = true;
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    /// <summary>
    /// メニュー「プロパティ」のキーダウン時のアクション定義を提供するクラスです。
    /// </summary>
    public class CDtPropertyTextBoxAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Command属性
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CDtPropertyTextBoxAction), new UIPropertyMetadata(null));

        /// <summary>
        /// コマンドプロパティです。
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// キーダウン時を呼び出します。
        /// CommandのEventArgsには以下の値を格納して渡します。
        /// EventArgs[0]・・・Events・・・キーイベント
        /// EventArgs[1]・・・AssociatedObject・・・TextBoxオブジェクト
        /// </summary>
        /// <param name="parameter"></param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // With no command the Return key is left unhandled and routes on as usual.
                if (Command != null)
                {
                    // KeyboardEventArgsを獲得する。
                    KeyboardEventArgs keyboardEventArgs = parameter as KeyboardEventArgs;

                    // Only Return triggers the command. The command gets a two-element object
                    // array, the keyboard args first and the associated element second, matching
                    // the order stated in the summary.
                    if (Keyboard.IsKeyDown(Key.Return))
                    {
                        object[] Events = new object[] { keyboardEventArgs, AssociatedObject };
                        Command.Execute((Events));
                        // Marking the event handled after the command keeps Return from continuing
                        // along the event route to other handlers.
                        keyboardEventArgs.Handled = true;
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    /// <summary>
    /// 列の幅を自動で変更する機能を提供します。
    /// </summary>
    public class CDtAutoAdjustColumnWidthAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        #region <<オーバーライド>>

        /// <summary>
        /// Invoke(引数有）をオーバーライドします。
        /// 引数として渡ってきたパラメータを基に、アクションを実行します。
        /// </summary>
        /// <param name="parameter">イベント引数</param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // Only a ListView whose View is a GridView is resized; any other element or view
                // makes the action a no-op.
                ListView listView = AssociatedObject as ListView;
                if (listView != null)
                {
                    GridView gridView = listView.View as GridView;
                    if (gridView != null)
                    {
                        foreach (GridViewColumn column in gridView.Columns)
                        {
                            // Assigning NaN alone would not register as a change when the width is
                            // already NaN, because double.Equals treats NaN as equal to NaN.
                            // Passing through 0 forces a real change, and NaN then makes each
                            // column auto-size to its current content again.
                            column.Width = 0;
                            column.Width = double.NaN;
                        }

                        // The return still passes through finally, so the end log is written.
                        return;
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion <<オーバーライド>>
    }

    /// <summary>
    /// テキスト編集時のすべてのテキストを選択を制御します。
    /// </summary>
    public class CDtSelectAllTextAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Invoke(引数有）をオーバーライドします。
        /// 引数として渡ってきたパラメータを基に、アクションを実行します。
        /// </summary>
        /// <param name="parameter">イベント引数</param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // Only TextBox elements are handled; any other associated element is ignored.
                TextBox textBox = AssociatedObject as TextBox;
                if (textBox != null)
                {
                    // すべてのテキストを選択状態にする。
                    // 初回ダブルクリック時に選択できない場合がある為
                    // テキストの読み込みが終わるまで待機後に「すべてを選択」を実行する
                    textBox.Select(0, 0);
                    this.Dispatcher.BeginInvoke(new Action(textBox.SelectAll));
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    /// <summary>
    /// 範囲調整用ハンドルコントロール「リサイズライン」のドラッグ離脱アクションを定義します。
    /// </summary>
    public class CDtFieldDragLeaveAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Invoke(引数有）をオーバーライドします。
        /// リサイズハンドルのドラッグ離脱時の挙動を定義機能を追加し、内容はViewModelを呼び出す。
        /// </summary>
        /// <param name="parameter">イベント引数</param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // The drag-leave logic needs both an attached element and DragEventArgs; either
                // missing ends the call.
                if (AssociatedObject == null)
                {
                    return;
                }

                DragEventArgs dragEventArgs = parameter as DragEventArgs;
                if (dragEventArgs == null)
                {
                    return;
                }

                // The size is fixed before the CDtUIField check, so any associated element with an
                // unset width or height gets a fixed size, whether or not it is a field.
                EnforceSize(AssociatedObject);

                CDtUIField targetField = AssociatedObject as CDtUIField;
                if (targetField == null)
                {
                    return;
                }

                // Only a selected field reports leaving; unselected fields just keep the fixed
                // size.
                CDtUIFieldViewModel viewModel = targetField.DataContext as CDtUIFieldViewModel;
                if (viewModel != null && viewModel.IsSelected)
                {
                    // The rectangle is shrunk by one unit in each direction. For a 100 x 40 field
                    // it spans 0..99 by 0..39, and Rect.Contains includes its edges. A point at x
                    // = 99 counts as inside, while x = 99.5 counts as outside and triggers
                    // DragLeaveAction.
                    Rect targetRect = new Rect(0, 0, targetField.ActualWidth - 1, targetField.ActualHeight - 1);
                    // The position is taken relative to the field, so the rectangle can start at
                    // 0,0.
                    Point dragPoint = dragEventArgs.GetPosition(targetField);

                    if (!targetRect.Contains(dragPoint))
                    {
                        viewModel.DragLeaveAction();
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// サイズ調整処理を実施します。
        /// </summary>
        /// <param name="adornedElement">優先先のコントロールです。</param>
        private static void EnforceSize(FrameworkElement adornedElement)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", adornedElement);

                // サイズ未設定（NaN）判定
                if (adornedElement.Width.Equals(double.NaN))
                {
                    // DesiredSize comes from the last measure pass. The element's current desired
                    // size becomes its fixed width, so later layout no longer follows its content.
                    adornedElement.Width = adornedElement.DesiredSize.Width;
                }

                if (adornedElement.Height.Equals(double.NaN))
                {
                    adornedElement.Height = adornedElement.DesiredSize.Height;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    /// <summary>
    /// 画像の場合の、ユーザ指定のイメージファイルパスのテキスト入力でフォーカスが外れた場合に
    /// 呼び出されるコマンドです。
    /// </summary>
    public class CDtImageFolderTextBoxLostFocusAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Command属性
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CDtImageFolderTextBoxLostFocusAction), new UIPropertyMetadata(null));

        /// <summary>
        /// Command属性のプロパティです。
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// アクションを処理します。
        /// </summary>
        /// <param name="parameter"></param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // The command receives the associated element (the path text box), not the focus
                // event args; with no command nothing happens.
                if (Command != null)
                {
                    Command.Execute(AssociatedObject);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    /// <summary>
    /// 画像の場合の、ユーザ指定のイメージファイルパスのテキスト入力でキーダウン時に
    /// 呼び出されるコマンドです。
    /// </summary>
    public class CDtImageFolderTextBoxKeyDownAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Command属性
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CDtImageFolderTextBoxKeyDownAction), new UIPropertyMetadata(null));

        /// <summary>
        /// IsDetailSettingDialog属性
        /// </summary>
        public static readonly DependencyProperty IsDetailSettingDialogProperty = DependencyProperty.Register("IsDetailSettingDialog", typeof(bool), typeof(CDtImageFolderTextBoxKeyDownAction), new UIPropertyMetadata(null));

        /// <summary>
        /// コマンドプロパティです。
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// 画像詳細設定ダイアログか。
        /// </summary>
        public bool IsDetailSettingDialog
        {
            // The getter casts the stored value straight to bool and relies on the property
            // holding a bool.
            get { return (bool)GetValue(IsDetailSettingDialogProperty); }
            set { SetValue(IsDetailSettingDialogProperty, value); }
        }

        /// <summary>
        /// アクションを処理します。
        /// </summary>
        /// <param name="parameter"></param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // Only Return, read from the current keyboard state, triggers the command, which
                // receives the text box element.
                if (Keyboard.IsKeyDown(Key.Return) && Command != null)
                {
                    Command.Execute(AssociatedObject);
                    // Only inside the image detail settings dialog is Return marked handled;
                    // elsewhere the same key keeps routing to other handlers after the command
                    // runs.
                    if (IsDetailSettingDialog)
                    {
                        (parameter as KeyboardEventArgs).Handled = true;
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
