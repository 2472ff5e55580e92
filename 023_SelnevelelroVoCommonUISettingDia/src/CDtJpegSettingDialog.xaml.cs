/*
 * Shows the JPEG output settings as a WPF window bound to a CDtJpegSettingsData object passed in
 * by the caller. The two shorter constructors forward to the three-argument one, passing either no
 * owner handle or no owner window. That constructor stores the data as DataContext, lets
 * CDtSettingCommon.InitializeDialog set owner, taskbar visibility and start position, builds the
 * XAML elements and focuses the color list. The OK handler sets DialogResult to true and closes
 * the window. JpegSettingsData hands back the same object that was passed in, not a copy.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    /// <summary>
    /// Jpegファイル出力設定ダイアログ
    /// </summary>
    public partial class CDtJpegSettingDialog : Window
    {
        /// <summary>
        /// Same reference as the constructor's data argument and the DataContext; it is null if
        /// null was passed.
        /// </summary>
        private CDtJpegSettingsData _jpegSettingsData;

        #region [property]

        /// <summary>
        /// Jpeg用の各種設定データの取得
        /// </summary>
        public CDtJpegSettingsData JpegSettingsData
        {
            get
            {
                return this._jpegSettingsData;
            }
        }

        #endregion

        #region [constructor]
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindow">親ウインドウ</param>
        /// <param name="i_jpegSettingsData">Jpeg用設定データ</param>
        /// <exception cref="CDtJpegSettingException">Windowsエクセプションが発生した場合</exception>
        public CDtJpegSettingDialog(Window i_ownerWindow, CDtJpegSettingsData i_jpegSettingsData)
            : this(i_ownerWindow, IntPtr.Zero, i_jpegSettingsData)
        {
            // nop
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindowHandle">親ウインドウハンドル</param>
        /// <param name="i_jpegSettingsData">Jpeg用設定データ</param>
        /// <exception cref="CDtJpegSettingException">Windowsエクセプションが発生した場合</exception>
        public CDtJpegSettingDialog(IntPtr i_ownerWindowHandle, CDtJpegSettingsData i_jpegSettingsData)
            : this(null, i_ownerWindowHandle, i_jpegSettingsData)
        {
            // nop
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindow">親ウインドウ</param>
        /// <param name="i_ownerWindowHandle">親ウインドウハンドル</param>
        /// <param name="i_jpegSettingsData">Jpeg用設定データ</param>
        /// <exception cref="CDtJpegSettingException">Windowsエクセプションが発生した場合</exception>
        public CDtJpegSettingDialog(Window i_ownerWindow, IntPtr i_ownerWindowHandle, CDtJpegSettingsData i_jpegSettingsData)
        {
            // Any exception from logging, owner setup or component creation is logged and rethrown
            // as CDtJpegSettingException with the original as inner exception; the finally block
            // still logs the function end on that path.
            try
            {
                // 関数開始
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_ownerWindow, i_ownerWindowHandle, i_jpegSettingsData);

                // Assigned before InitializeComponent, so the data context is already in place
                // when the XAML-defined elements are created.
                this.DataContext = i_jpegSettingsData;
                this._jpegSettingsData = i_jpegSettingsData;

                // コントロール初期化
                CDtSettingCommon.InitializeDialog(this, i_ownerWindow, i_ownerWindowHandle);

                // UI構成要素の初期化
                this.InitializeComponent();

                // Colorリストにフォーカス
                this.ColorSettingsComboBox.Focus();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtJpegSettingException("Failed to initialize CDtJpegSettingDialog", e);
            }
            finally
            {
                // 関数終了
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null);
            }
        }
        #endregion

        #region [event-handler]
        /// <summary>
        /// OKボタンのクリック処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void clickOkButtonEventHandler(object sender, RoutedEventArgs e)
        {
            // WPF throws InvalidOperationException when DialogResult is set on a window not opened
            // with ShowDialog; that exception type is only logged here, and the finally block logs
            // whatever DialogResult holds afterwards.
            try
            {
                // ローカル関数開始
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("clickOkButtonEventHandler"), null);

                // ダイアログ結果としてYesを設定し、ダイアログを閉じる
                this.DialogResult = true;
                this.Close();
            }
            catch (InvalidOperationException e2)
            {
                CDtDefines.Logger.LogErrorException(e2);
            }
            finally
            {
                // ローカル関数終了
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("clickOkButtonEventHandler"),
                    "Result1 = {0}", this.DialogResult);
            }
        }
        #endregion
    }
}
