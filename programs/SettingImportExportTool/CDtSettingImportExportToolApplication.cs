/*
 * Starts the settings import/export tool in a fixed order: CIwLib, the WPF Application, the
 * resources, and then the window with its view model. CIwLib.Shutdown sits in finally, so it runs
 * even when startup or the window throws.
 */
using System;
using System.Windows;
using Selnevel.iW.Common.Library.Control;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;

namespace Selnevel.elroVo.Common.SettingImportExportTool
{
    /// <summary>
    /// 設定インポート・エクスポートツールの起動クラス
    /// </summary>
    public static class CDtSettingImportExportToolApplication
    {
        /// <summary>
        /// 設定インポート・エクスポートウィンドウとViewModelを作成し、ウィンドウが閉じるまで実行する。
        /// </summary>
        [STAThread]
        public static void Main()
        {
            CIwLib.Initialize();
            try
            {
                Application application = new Application();

                // 用語集・メッセージの読み込み（Application作成後、ウィンドウ表示前）
                CDtSettingLibDefines.LoadResource();

                CDtImportExportWindow window = new CDtImportExportWindow();
                // The view model is given the window itself, so the window must be created first.
                window.DataContext = new CDtImportExportWindowViewModel(window);
                application.Run(window);
            }
            finally
            {
                CIwLib.Shutdown();
            }
        }
    }
}
