/*
 * Zoom-setting dialog window whose data and commands come from a CDtZoomSettingDialogViewModel
 * created in the constructor and released by Dispose. Its code-behind handles only focus: it sets
 * the first radio button of PercentagePanel as the initial focus. It also makes the Up and Down
 * arrow keys wrap between PercentagePanel and AdjustmentPanel, so keyboard users can move through
 * both radio groups as one list.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// 倍率設定ダイアログ。
    /// </summary>
    public partial class CDtZoomSettingDialog : System.IDisposable
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_editorParameter">エディタ共通のパラメータ。</param>
        public CDtZoomSettingDialog(CDtEditorParameter i_editorParameter)
        {
            try
            {
                // The type name comes from DeclaringType because this is a constructor, whose own
                // method name is ".ctor".
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_editorParameter);

                // XAMLの初期化を行う。
                InitializeComponent();

                // アイコンの設定
                Icon = CDtUIUtility.GetIcon();

                // DataContextの設定
                DataContext = new CDtZoomSettingDialogViewModel(i_editorParameter);
            }
            finally
            {
                // finally writes the end log entry even when InitializeComponent or the view model
                // constructor throws.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// オブジェクトの破棄要求通知を受けます。
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Disposal only clears DataContext, which detaches the XAML bindings from the view
                // model and drops the window's reference to it.
                this.Dispose(true);
                // This tells the runtime not to run a finalizer for this object after it has been
                // disposed explicitly.
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// オブジェクトの破棄要求通知を受けます。
        /// </summary>
        /// <param name="i_disposing">破棄要求があったかどうか。</param>
        private void Dispose(Boolean i_disposing)
        {
            // ビューモデルの破棄
            this.DataContext = null;
        }

        /// <summary>
        /// RegisterWindow_Loaded
        /// </summary>
        /// <param name="i_sender">i_sender</param>
        /// <param name="i_eventArgs">i_eventArgs</param>
        private void registerWindowLoadedHandler(
            object i_sender,
            RoutedEventArgs i_eventArgs)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);

                // The check guards Children[0] against an empty panel, which would otherwise throw
                // ArgumentOutOfRangeException.
                if (this.PercentagePanel.Children.Count > 0)
                {
                    //  初期のフォーカスを「0ページ全体」に設定するとフォーカスのハイライトが表示されないため、
                    //  ラジオボタンのコレクションの先頭を「0ページ全体」にフォーカスする。
                    this.PercentagePanel.Children[0].Focus();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// RadioButton_KeyDown
        /// </summary>
        /// <param name="i_sender">i_sender</param>
        /// <param name="i_eventArgs">i_eventArgs</param>
        private void radioKeyDownHandler(
            object i_sender,
            KeyEventArgs i_eventArgs)
        {
            // The handler can be attached to any element; a sender that is not a RadioButton, or
            // one not inside a Panel, leaves the key event unhandled.
            var radioButton = i_sender as RadioButton;
            if (radioButton == null)
            {
                return;
            }

            var panel = radioButton.Parent as Panel;
            if (panel == null)
            {
                return;
            }

            // The sender's own panel always contains the sender, so this sequence is never empty
            // and First() and Last() below cannot throw.
            var radioButtons = panel.Children.OfType<RadioButton>();
            Panel focusPanel = this.PercentagePanel;
            // Focus jumps to the other group: a button in PercentagePanel targets AdjustmentPanel,
            // and a button in any other panel targets PercentagePanel.
            if (this.PercentagePanel.Equals(panel))
            {
                focusPanel = this.AdjustmentPanel;
            }

            var focusRadioButtons = focusPanel.Children.OfType<RadioButton>();
            RadioButton focusElement = null;

            // Only the edges wrap: Down on the last button of a group moves to the first button of
            // the other group. Down on any other button is left to WPF's normal navigation.
            if (i_eventArgs.Key == Key.Down
                && radioButton.Equals(radioButtons.Last()))
            {
                // FirstOrDefault gives null when the target panel has no radio buttons, and then
                // the key is left for default handling.
                focusElement = focusRadioButtons.FirstOrDefault();
            }
            else if (i_eventArgs.Key == Key.Up
                && radioButton.Equals(radioButtons.First()))
            {
                // Up on the first button of a group moves to the last button of the other group,
                // which closes the loop in both directions.
                focusElement = focusRadioButtons.LastOrDefault();
            }

            if (focusElement != null)
            {
                focusElement.Focus();
                // Marking the event handled stops the default arrow-key movement, so focus does
                // not also move inside the original group.
                i_eventArgs.Handled = true;
            }
        }
    }
}
