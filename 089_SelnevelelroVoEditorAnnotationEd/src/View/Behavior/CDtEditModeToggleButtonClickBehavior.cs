/*
 * Attaches to a WPF ToggleButton and replaces the button's Command with a relay command that
 * forwards clicks to the bindable Command with CommandParameter. The button's enabled state
 * follows that command's CanExecute. When TargetEditMode already equals CurrentEditMode, the click
 * still runs the command, but IsChecked is then refreshed from its binding so the toggle's own
 * flip is undone. OnAttached installs the wrapper and OnDetaching removes it, with start and end
 * logging around each step.
 */
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Behavior
{
    /// <summary>
    /// 編集モードToggleButtonクリック時の動作を定義クライアントクラス
    /// </summary>
    public class CDtEditModeToggleButtonClickBehavior : System.Windows.Interactivity.Behavior<ToggleButton>
    {
        /// <summary>
        /// コマンドプロパティ
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CDtEditModeToggleButtonClickBehavior), new PropertyMetadata(null));

        /// <summary>
        /// コマンドパラメータのプロパティ
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(CDtEditModeToggleButtonClickBehavior), new PropertyMetadata(null));

        /// <summary>
        /// 現在の編集モードプロパティ
        /// </summary>
        public static readonly DependencyProperty CurrentEditModeProperty = DependencyProperty.Register("CurrentEditMode", typeof(DtEditMode), typeof(CDtEditModeToggleButtonClickBehavior), new PropertyMetadata(DtEditMode.None));

        /// <summary>
        /// 設定する編集モードのプロパティ
        /// </summary>
        public static readonly DependencyProperty TargetEditModeProperty = DependencyProperty.Register("TargetEditMode", typeof(DtEditMode), typeof(CDtEditModeToggleButtonClickBehavior), new PropertyMetadata(DtEditMode.None));


        #region プロパティ
        /// <summary>
        /// 実行するコマンド
        /// </summary>
        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        /// <summary>
        /// コマンドパラメータ
        /// </summary>
        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        /// <summary>
        /// 現在編集モード
        /// </summary>
        public DtEditMode CurrentEditMode
        {
            get
            {
                return (DtEditMode)GetValue(CurrentEditModeProperty);
            }
            set
            {
                SetValue(CurrentEditModeProperty, value);
            }
        }



        /// <summary>
        /// 設定する編集モード
        /// </summary>
        public DtEditMode TargetEditMode
        {
            get
            {
                return (DtEditMode)GetValue(TargetEditModeProperty);
            }
            set
            {
                SetValue(TargetEditModeProperty, value);
            }
        }
        #endregion


        #region メソッド
        /// <summary>
        /// ビヘイビアがリソースに適用さえたタイミングの
        /// 登録処理
        /// </summary>
        protected override void OnAttached()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + ".OnAttached", null, null);

                base.OnAttached();
                // Assigning the wrapper replaces any Command already set on the button. The relay
                // ignores its parameter, and both delegates read Command and CommandParameter only
                // when they run, so rebinding those properties takes effect without reattaching.
                AssociatedObject.Command = new CDtRelayCommand(param => toggleButtonClickExecute(), param => canToggleButtonClickExecute());
            }
            finally
            {
                // Runs in finally, so the end entry is logged even if attaching throws.
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + ".OnAttached", null, null);
            }
        }

        /// <summary>
        /// ビヘイビアのリソースからの切り離し処理
        /// </summary>
        protected override void OnDetaching()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + ".OnDetaching", null, null);

                // Clearing the wrapper here means the button no longer calls into this behavior
                // once it is detached.
                AssociatedObject.Command = null;
                base.OnDetaching();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + ".OnDetaching", null, null);
            }
        }

        /// <summary>
        /// toggleボタンクリック時の実行処理を行う
        /// </summary>
        private void toggleButtonClickExecute()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + ".toggleButtonClickExecute", null, null);

                // If Command is null or not executable, the click does nothing here, and the
                // ToggleButton keeps whatever IsChecked it toggled to.
                if (Command != null && Command.CanExecute(CommandParameter))
                {
                    // 編集モード["矩形_描画/移動"]のように同一編集モードが指定されている場合、
                    // ToggleButtonパネルのCheck状態はコマンド実行後も変更しないため、
                    // Check状態がコマンド実行後も変更されないことを示すbool
                    bool isNoChangeCheckedState = (TargetEditMode == CurrentEditMode);

                    // コマンド実行
                    Command.Execute(CommandParameter);

                    // Example: the button is bound checked for mode A and is clicked while A is
                    // current. The ToggleButton flips itself to unchecked, the command runs, and
                    // the steps below put it back to checked.
                    if (isNoChangeCheckedState)
                    {
                        // Check状態はコマンド実行後も変更しないため、
                        // コマンド実行後はControlで指定された変更前のChecked状態から変更されているので、
                        // 変更前のChecked状態に戻す。
                        BindingExpressionBase bindingExpressionBase = BindingOperations.GetBindingExpressionBase(
                            AssociatedObject, ToggleButton.IsCheckedProperty);
                        // If IsChecked has no binding, this is null, and the flipped state is left
                        // as it is.
                        if (bindingExpressionBase != null)
                        {
                            // UpdateTarget re-reads the source value into IsChecked, overwriting
                            // the state the click produced.
                            bindingExpressionBase.UpdateTarget();
                        }
                    }
                }
            }
            finally
            {
                // Logged in finally so the end entry appears even when Execute throws.
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + ".toggleButtonClickExecute", null, null);
            }
        }

        /// <summary>
        /// クリック可能状態の確認
        /// </summary>
        private bool canToggleButtonClickExecute()
        {
            // Starts as false, so a missing Command makes the wrapper report that it cannot
            // execute, which leaves the button disabled.
            bool result = false;
            if (Command != null)
            {
                // This is the same CanExecute check as the one in toggleButtonClickExecute, so the
                // enabled state and the execution guard agree for the same CommandParameter.
                result = Command.CanExecute(CommandParameter);
            }

            return result;
        }
        #endregion
    }
}
