/*
 * Pushes each edit of a TextBox's Text to its binding source, except while an input-method
 * composition is open. A composition start sets a private flag, and the final text input of that
 * composition clears it. The TextChanged handler calls UpdateSource only while the flag is clear.
 * As a result, intermediate, unconfirmed composition text does not reach the source, and pushing
 * resumes for text changes after the composition ends.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Behavior
{
    /// <summary>
    /// 全角入力中に特殊な対応を行うビヘイビアクラス
    /// </summary>
    /// <remarks>
    /// ビヘイビアクラスはデータテンプレートでいう全部入り（データテンプレートは使用しない）を実現している。
    /// </remarks>
    public class CDtTextBoxCompositionBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// 変換中フラグ
        /// </summary>
        private bool m_isConverting;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtTextBoxCompositionBehavior()
        {
        }

        /// <summary>
        /// ビヘイビアをオブジェクトに付与したときに呼び出される
        /// </summary>
        /// <remarks>
        /// ビヘイビアが付与されため、ビヘイビアのプロパティからビヘイビアを付与する対象のオブジェクトへのイベント登録を行う
        /// </remarks>
        protected override void OnAttached()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                base.OnAttached();

                // Reset on each attach, so a composition left open before an earlier detach does
                // not keep pushes blocked.
                this.m_isConverting = false;

                // Both handlers are registered on the attached TextBox itself through
                // TextCompositionManager, so they see the preview composition events routed to it.
                TextCompositionManager.AddPreviewTextInputStartHandler(this.AssociatedObject, this.previewTextInputStartHandler);
                TextCompositionManager.AddPreviewTextInputHandler(this.AssociatedObject, this.previewTextInputHandler);
                this.AssociatedObject.TextChanged += this.associatedObjectTextChanged;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// オブジェクトからビヘイビアを外したときに呼び出される
        /// </summary>
        /// <remarks>
        /// ビヘイビアのプロパティからビヘイビアを付与する対象のオブジェクトへのイベント解除を行う
        /// </remarks>
        protected override void OnDetaching()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                // Removes the same three handlers OnAttached added, so a detached TextBox no
                // longer changes the flag or pushes to the source.
                this.AssociatedObject.TextChanged -= this.associatedObjectTextChanged;
                TextCompositionManager.RemovePreviewTextInputStartHandler(this.AssociatedObject, this.previewTextInputStartHandler);
                TextCompositionManager.RemovePreviewTextInputHandler(this.AssociatedObject, this.previewTextInputHandler);

                base.OnDetaching();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// テキストが変更されたときに呼び出される
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクト</param>
        /// <param name="i_args">イベントパラメータ</param>
        private void associatedObjectTextChanged(object i_sender, TextChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // While a composition is open the change is ignored. For example, a reading still
                // being converted in an IME leaves the source value unchanged until the
                // composition's final input arrives.
                if (!this.m_isConverting)
                {
                    // Null when Text has no binding, in which case nothing is pushed.
                    BindingExpression bindingExpression = this.AssociatedObject.GetBindingExpression(TextBox.TextProperty);
                    if (bindingExpression != null)
                    {
                        try
                        {
                            // Pushes the current Text to the bound source immediately, on every
                            // confirmed change.
                            bindingExpression.UpdateSource();
                        }
                        catch (System.InvalidOperationException)
                        {
                            // Behaviorでここまで発達するのかは分かりませんが、TextBoxのデータがバインドで動的に変更された場合に
                            // BindingExpressionオブジェクトがデタッチされる場合があるように見えるので、その場合に
                            // UpdateSourceを呼び出すと、System.InvalidOperationEceptionがスローされるケースがあります。
                            CDtDefines.LOGGER.LogWarning("The binding has been detached from its target.");
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// PreviewTextInput入力開始時に呼び出される
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクト</param>
        /// <param name="i_args">イベントパラメータ</param>
        private void previewTextInputStartHandler(object i_sender, TextCompositionEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // From here until previewTextInputHandler runs, TextChanged pushes nothing.
                this.m_isConverting = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// PreviewTextInput入力時に呼び出される
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクト</param>
        /// <param name="i_args">イベントパラメータ</param>
        private void previewTextInputHandler(object i_sender, TextCompositionEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // Clears the flag for the composition's final input. Text changes after this point
                // are pushed to the source again.
                this.m_isConverting = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }
    }
}
