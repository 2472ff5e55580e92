/*
 * A window the user cannot close while files are being imported: its Closing handler cancels every
 * attempt unless the code closed the window through its own Close method or DialogResult is true.
 * Close sets a one-shot flag before calling the base Close, and the handler clears the flag after
 * letting that close through. The constructor loads the XAML under a static lock, and Loaded
 * positions the window relative to Owner.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
    /// <summary>
    /// ImportingFilesDialog
    /// </summary>
    public partial class CDtImportingFilesDialog : Window
    {
        /// <summary>
        /// Isモードレス終了フラグを取得または設定する。
        /// </summary>
        private bool m_isModelessClose;

        private void window_Closing(object sender, CancelEventArgs e)
        {
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", sender, e);

            // The flag is reset after use, so it allows only the one close started by Close.
            if (m_isModelessClose)
            {
                e.Cancel = false;
                m_isModelessClose = false;
            }
            else
            {
                // ファイル追加ダイアログの結果がＯＫならクローズ可能とする
                if (true == DialogResult)
                {
                    e.Cancel = false;
                }
                else
                {
                    // A null or false DialogResult, as after the title bar close button or Alt+F4,
                    // keeps the window open.
                    e.Cancel = true;
                }
            }

            CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", e);
            // Logged on every Closing attempt, including the ones that were cancelled.
            CDtDefines.Logger.LogPerformance("#MeasuringPoint_CloseImportingDialog");
        }

        private void loadedEventHandler(object i_sender, RoutedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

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
        /// Initializes a new instance of the <see cref="CDtImportingFilesDialog"/> class.
        /// </summary>
        public CDtImportingFilesDialog()
        {
            // Each instance waits on the class's static lock, so only one InitializeComponent of
            // this dialog type runs at a time.
            lock (s_lockObject)
            {
                InitializeComponent();
            }
        }

        /// <summary>
        /// クローズ処理
        /// </summary>
        public new void Close()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Must be set before base.Close, because base.Close raises Closing synchronously
                // and window_Closing reads the flag there.
                m_isModelessClose = true;

                base.Close();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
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

        private static object s_lockObject = new object();
    }
}
