/*
 * A modal window shown while files are opened, which the user cannot close: its Closing handler
 * cancels every close unless DialogResult is already true. The constructor loads the XAML under a
 * static lock and logs and rethrows any failure, and Loaded positions the window relative to
 * Owner.
 */
using System;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
    /// <summary>
    /// 開くダイアログを定義します。
    /// </summary>
    public partial class CDtOpenningDialog : Window
    {
        /// <summary>
        /// Static so that all instances of this dialog share one lock for the InitializeComponent
        /// call below.
        /// </summary>
        private static object s_LockObject = new object();

        private void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", sender, e);

            // On a window shown with ShowDialog, setting DialogResult to true triggers Close, and
            // this handler then sees true and lets it finish; the close button and plain Close
            // calls are cancelled.
            if (true == DialogResult)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }

            CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", e);
        }

        private void loadedEventHandler(object i_sender, RoutedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);
                // Owner is read at Loaded, after the caller has had the chance to assign it.
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, Owner);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初期化情報でインスタンスを初期化します。
        /// </summary>
        public CDtOpenningDialog()
        {
            try
            {
                // MultiThreadedApartmentの為、複数画面が同時に開始された時に
                // Webブラウザーの初期化に失敗するライブラリ内のロジックが動作するため排他します。
                lock (s_LockObject)
                {
                    this.InitializeComponent();
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// オブジェクト情報を文字列として返す。
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
