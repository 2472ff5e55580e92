/*
 * Lets the user set a signature image path, either by typing it or by browsing, and raises
 * ImageChangedHandler when the path changes. The browse button, the focus-loss handler and the
 * Return-key handler all end the same way: they copy the box text into m_prevImagePath and then
 * invoke ImageChangedHandler. m_prevImagePath is the state they share. The two typed-input
 * handlers use it to skip a notification when the text equals the last value reported.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageSignatureDialog
{
    /// <summary>
    /// スタンプの追加/編集可能なコントロールを表すコントロールを表します。
    /// </summary>
    public sealed partial class CDtEditingSignatureDialog_Image : UserControl
    {
        /// <summary>
        /// ボックスのテキストが変更されたときに発生するイベントです。
        /// </summary>
        internal event EventHandler ImageChangedHandler;

        /// <summary>
        /// イメージパスが変更前の状態を保持しています。
        /// </summary>
        private string m_prevImagePath;

        /// <summary>
        /// このダイアログの親ウィンドウを取得/設定します
        /// </summary>
        public Window Owner { get; set; }

        /// <summary>
        /// 一時フォルダのパスを取得/設定します
        /// </summary>
        public string TemporaryPath { get; set; }

        /// <summary>
        /// CDtEditingSignatureDialog_Imageクラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtEditingSignatureDialog_Image()
        {
            this.InitializeComponent();

            // Subscribing the empty default handler keeps the event's invocation list non-empty
            // while it stays attached, so the handlers below can call Invoke without a null check.
            this.ImageChangedHandler += this.CDtEditingSignatureDialog_ImageChangedHandler;
        }

        #region イベントハンドラ

        /// <summary>
        /// ImageChangedHandlerイベントに対するデフォルトのハンドラです。
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト</param>
        /// <param name="e">イベントデータを格納している<see cref="System.EventArgs"/>オブジェクト</param>
        internal void CDtEditingSignatureDialog_ImageChangedHandler(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// filePathTextボックスのLostKeyboardFocusイベントに対するハンドラです。
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト</param>
        /// <param name="e">イベントデータを格納している<see cref="System.Windows.Input.KeyboardFocusChangedEventArgs"/>オブジェクト</param>
        private void filePathText_LostKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // テキストが変更されていない場合は、その後の処理を実行しない
            var currentText = string.IsNullOrEmpty(this.FilePathText.Text);
            var prevText = string.IsNullOrEmpty(this.m_prevImagePath);
            // The early return happens only when both values are non-empty and equal. If either is
            // null or empty the event is raised, so leaving an empty box raises it again each time
            // focus is lost.
            if (!currentText && !prevText && this.m_prevImagePath.Equals(this.FilePathText.Text))
            {
                return;
            }

            // Storing the text before notifying makes the next focus loss or Return press with the
            // same text return early.
            this.m_prevImagePath = this.FilePathText.Text;

            // テキストが変更された通知を行う
            this.ImageChangedHandler.Invoke(sender, e);
        }

        /// <summary>
        /// 参照ボタンのクリックハンドラです。
        /// </summary>
        /// <param name="i_sender">
        /// イベント発行元のオブジェクト
        /// </param>
        /// <param name="i_args">
        /// イベントデータを格納している<see cref="RoutedEventArgs"/>オブジェクト
        /// </param>
        private void referenceButton_ClickHandler(object i_sender, RoutedEventArgs i_args)
        {
            // Logs the command as the full type name followed by the current method name.
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName());

            // A null or empty result from the file selection leaves the box and the stored path
            // unchanged and raises nothing.
            string ImagePath = CDtSelectFileUtility.SelectImageFile(this.FindResource("ImageFileSelectDialogTitle") as string);
            if (!string.IsNullOrEmpty(ImagePath))
            {
                this.FilePathText.Text = ImagePath;
                // No comparison is made on this path, so a browsed file is reported even when it
                // equals the previous path.
                this.m_prevImagePath = this.FilePathText.Text;
                this.ImageChangedHandler.Invoke(i_sender, i_args);
            }
        }

        /// <summary>
        /// filePathTextボックスのKeyDownイベントハンドラです。
        /// </summary>
        /// <param name="sender">
        /// イベント発行元のオブジェクト
        /// </param>
        /// <param name="e">
        /// イベントデータを格納している<see cref="System.Windows.Input.KeyEventArgs"/>オブジェクト
        /// </param>
        private void filePathText_KeyDownHandler(object sender, KeyEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName());

            // Only Return commits typed text, using the same change check as focus loss; other
            // keys are logged and otherwise ignored.
            if (e.Key == Key.Return)
            {
                // テキストが変更されていない場合は、その後の処理を実行しない
                var currentText = string.IsNullOrEmpty(this.FilePathText.Text);
                var prevText = string.IsNullOrEmpty(this.m_prevImagePath);
                if (!currentText && !prevText && this.m_prevImagePath.Equals(this.FilePathText.Text))
                {
                    return;
                }

                this.m_prevImagePath = this.FilePathText.Text;

                // テキストが変更された通知を行う
                this.ImageChangedHandler.Invoke(sender, e);
            }
        }

        #endregion
    }
}
