/*
 * A progress window for laying out merged objects that owns a CDtMergeObjectProgressData and
 * listens to its PropertyChanged. A message change makes the label refresh its layout, and a
 * change of the cancel flag enables or disables the cancel button. On load the window is placed
 * relative to its owner and cancelling is turned off. When a close is requested while the assigned
 * BackgroundWorker is still busy, the close is refused, cancellation is requested on both the
 * worker and the token source, and the cursor shows a wait state. Once the worker is idle, the
 * next close goes through and clears the cursor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.MergeObjectLayout
{
    /// <summary>オブジェクト配置概要のプログレスバーダイアログ</summary>
    public partial class CDtMergeObjectProgressDialog : Window
    {

        #region private variable

        /// <summary>ログ出力用クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtMergeObjectProgressDialog";

        #endregion // private variable


        #region private property

        /// <summary>ダイアログのデータ</summary>
        /// <value> ダイアログのデータ </value>
        private CDtMergeObjectProgressData _data;

        #endregion // private variable

        #region public property

        /// <summary>ダイアログのデータ</summary>
        /// <value> ダイアログのデータ </value> 
        public CDtMergeObjectProgressData Data
        {
            get { return _data; }
        }

        #endregion // public property


        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMergeObjectProgressDialog()
        {
            try
            {
                // The data object is created here, and its handler is attached, before any code
                // outside the constructor can reach Data; the handler uses ProgressMessageLabel
                // and CancelButton, which exist only after InitializeComponent.
                _data = new CDtMergeObjectProgressData();

                _data.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.mergeObjectPropertyChangedEventHander);

                this.InitializeComponent();
                this.Icon = CDtUIUtility.GetIcon();
            }
            catch (Exception e)
            {
                // The exception is logged and then rethrown with a bare throw, so the caller
                // receives the original exception and stack trace.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
        }

        #endregion // Constructor


        #region EventHandler

        /// <summary>ダイアログのPropertyChanged時に発生するイベントのハンドラ</summary>
        /// <param name="i_sender">イベントの発生元</param>
        /// <param name="i_e">イベントデータ</param>
        private void mergeObjectPropertyChangedEventHander(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtMergeObjectProgressDialog.mergeObjectPropertyChangedEventHander", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                // Only the two named properties are handled; changes to any other name pass
                // through with just the start and end log entries.
                if (i_e.PropertyName == CDtMergeObjectProgressData.PROPERTY_NAME_PROGRESS_MESSAGE)
                {
                    if (this.ProgressMessageLabel.Content != null)
                    {
                        // UpdateLayout forces the label to measure and arrange at once, so the new
                        // text is laid out immediately and not on a later layout pass.
                        this.ProgressMessageLabel.UpdateLayout();
                    }
                }
                else if (i_e.PropertyName == CDtMergeObjectProgressData.PROPERTY_NAME_IS_CANCEL_POSSIBLE)
                {
                    // The button's enabled state follows IsCancelPossible exactly: false disables
                    // cancelling from the window.
                    this.CancelButton.IsEnabled = this.Data.IsCancelPossible;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtMergeObjectProgressDialog.mergeObjectPropertyChangedEventHander");
            }
        }
        #endregion // EventHandler


        #region public method

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>以下の形式の文字列を返します。
        ///Date : Data value</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Date : {0}", this.Data);
        }
        #endregion // public method


        #region private method

        /// <summary>
        /// ロード完了時の処理
        /// </summary>
        /// <param name="i_sender">イベントの発生元</param>
        /// <param name="i_e">イベントデータ</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch(Exception)で catchしてLogに記録し、throwで再スローしています。")]
        private void dialogLoadEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtMergeObjectProgressDialog.dialogLoadEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // The window is positioned against Owner on load, after the owner is known, and
                // not in the constructor.
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);

                // The flag starts as true, so this assignment raises PropertyChanged, and the
                // handler sets CancelButton.IsEnabled to false.
                this.Data.IsCancelPossible = false;

                // キャンセルボタンを無効のフォーカスに設定.
                Keyboard.Focus(this.CancelButton);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtMergeObjectProgressDialog.dialogLoadEventHandler");
            }
        }

        /// <summary>
        ///ダイアログのOnClosing<br />
        /// </summary>
        /// <param name="e">イベントデータ</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch(Exception)で catchしてLogに記録し、throwで再スローしています。")]
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtMergeObjectProgressDialog.OnClosing", "Argument1 = {0}", e);

                if (e == null)
                {
                    // A null argument is rejected before any worker state is touched; the catch
                    // logs it, clears the cursor and rethrows.
                    throw new ArgumentNullException("e");
                }

                // With no worker assigned, the close is never vetoed here and proceeds through
                // base.OnClosing.
                if (this._data.BackgroundWorker != null)
                {
                    // CancelAsync is called on every close attempt; it throws
                    // InvalidOperationException unless the worker has WorkerSupportsCancellation
                    // set, and in that case the catch below resets the cursor and rethrows.
                    this._data.BackgroundWorker.CancelAsync();

                    if (this._data.BackgroundWorker.IsBusy)
                    {
                        // While the worker is busy the window stays open, and
                        // CancellationTokenSource must be non-null here. On the first such attempt
                        // the token is cancelled and IsCanceled becomes true; later attempts find
                        // IsCancellationRequested already set and only keep the window open with
                        // the wait cursor.
                        e.Cancel = true;

                        // まだキャンセルが発行されていない場合。
                        if (!this._data.CancellationTokenSource.IsCancellationRequested)
                        {
                            // キャンセル要求.
                            this._data.CancellationTokenSource.Cancel();

                            // キャンセル済み.
                            this._data.IsCanceled = true;
                        }

                        // カーソルを待機状態にする.
                        Mouse.OverrideCursor = Cursors.Wait;
                    }
                    else
                    {
                        // カーソルの待機状態を解除する.
                        Mouse.OverrideCursor = null;
                    }
                }

                // The base call runs after e.Cancel is decided, so Closing subscribers see whether
                // the close was vetoed.
                base.OnClosing(e);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The override cursor is process-wide, so it is cleared on failure to keep a wait
                // cursor from staying after the exception.
                Mouse.OverrideCursor = null;
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtMergeObjectProgressDialog.OnClosing");
            }
        }
        #endregion // method
    }
}
