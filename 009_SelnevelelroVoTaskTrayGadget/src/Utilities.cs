using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットの共通処理（フォルダ、メッセージ、文字列の比較、出力プロセスの起動）
    /// </summary>
    /// <remarks>
    /// Print, Fax and Binder start the editor process with the command line its start-up parser reads
    /// (CDtStartUpInformation): "/pt" prints an import data file on a printer, "/fax" sends one through a fax
    /// driver with its DEVMODE file, and "/ni" opens one in the editor for preview.
    /// </remarks>
    public static class Utilities
    {
        #region 定数

        /// <summary>モジュールID</summary>
        private const string s_moduleId = "GDT";

        /// <summary>出力に使うエディタの実行ファイル名</summary>
        private const string EDITOR_PROCESS_FILE_NAME = "elroVo.Editor.Integrate.EditorProcess.exe";

        /// <summary>監視設定プリンタ一覧のファイル名</summary>
        private const string MONITOR_SETUP_PRINTER_LIST_FILE_NAME = "MonitorSetupPrinterList.ini";

        /// <summary>
        /// 利用者ごとのガジェット設定フォルダ（末尾に区切り文字あり）
        /// </summary>
        public static readonly string USER_DATA_GADGET_DIRECTORY_PATH = CIwAppEnvironment.GetLocalAppDataPath("Gadget", LocaleType.Neutral) + "\\";

        /// <summary>
        /// 共通のガジェット機器画像フォルダ（末尾に区切り文字あり）
        /// </summary>
        public static readonly string COMMON_APPDATA_DEVICEIMAGE_DIRECTORY_PATH = CIwAppEnvironment.GetCommonAppDataPath("Gadget", LocaleType.Neutral) + "\\DeviceImages\\";

        /// <summary>
        /// 監視設定プリンタ一覧（旧バージョンの共通ファイル）
        /// </summary>
        public static readonly string MONITOR_SETUP_PRINTER_LIST_APP_FILE_PATH = CIwAppEnvironment.GetCommonAppDataPath("TaskTray", LocaleType.Neutral) + "\\" + MONITOR_SETUP_PRINTER_LIST_FILE_NAME;

        /// <summary>
        /// 監視設定プリンタ一覧（利用者の写し）
        /// </summary>
        public static readonly string MONITOR_SETUP_PRINTER_LIST_USER_FILE_PATH = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Neutral) + "\\" + MONITOR_SETUP_PRINTER_LIST_FILE_NAME;

        #endregion

        /// <summary>ロガー</summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        #region メッセージ

        /// <summary>
        /// メッセージを表示する
        /// </summary>
        /// <param name="i_owner">所有者ウィンドウ（なしは null）</param>
        /// <param name="i_messageId">メッセージID</param>
        /// <param name="i_args">メッセージに埋め込む値（なしは null）</param>
        /// <returns>「はい」または「OK」で閉じられた場合 true</returns>
        public static bool ShowMessageBox(Window i_owner, string i_messageId, params string[] i_args)
        {
            object[] args = (i_args != null) ? (object[])i_args : new object[0];
            CDtMessageBoxResultData result = (i_owner != null)
                ? CDtMessageBoxHelper.ShowMessageBox(i_owner, false, i_messageId, args)
                : CDtMessageBoxHelper.ShowMessageBox(false, i_messageId, args);
            return isAccepted(result);
        }

        /// <summary>
        /// メッセージを表示する（所有者なし）
        /// </summary>
        /// <param name="i_messageId">メッセージID</param>
        /// <param name="i_args">メッセージに埋め込む値（なしは null）</param>
        /// <returns>「はい」または「OK」で閉じられた場合 true</returns>
        public static bool ShowMessageBox(string i_messageId, params string[] i_args)
        {
            return ShowMessageBox(null, i_messageId, i_args);
        }

        /// <summary>
        /// 表示結果が肯定か
        /// </summary>
        private static bool isAccepted(CDtMessageBoxResultData i_result)
        {
            return i_result != null
                && (i_result.MessageResult == DtMessageResult.Yes || i_result.MessageResult == DtMessageResult.OK);
        }

        #endregion

        #region 文字列・ファイル

        /// <summary>
        /// 大文字小文字を区別せずに比べる（null と空文字列は同じとみなす）
        /// </summary>
        /// <param name="i_left">文字列</param>
        /// <param name="i_right">文字列</param>
        /// <returns>同じなら true</returns>
        public static bool IsEqualString(string i_left, string i_right)
        {
            if (string.IsNullOrEmpty(i_left) || string.IsNullOrEmpty(i_right))
            {
                return string.IsNullOrEmpty(i_left) && string.IsNullOrEmpty(i_right);
            }
            return string.Equals(i_left, i_right, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>バインダーファイル（.iwb）か</summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>そうなら true</returns>
        public static bool IsIwbFile(string i_filePath)
        {
            return hasExtension(i_filePath, ".iwb");
        }

        /// <summary>文書ファイル（.iwd）か</summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>そうなら true</returns>
        public static bool IsIwdFile(string i_filePath)
        {
            return hasExtension(i_filePath, ".iwd");
        }

        /// <summary>PDFファイルか</summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>そうなら true</returns>
        public static bool IsPdfFile(string i_filePath)
        {
            return hasExtension(i_filePath, ".pdf");
        }

        /// <summary>
        /// 拡張子が一致するか（大文字小文字は区別しない）
        /// </summary>
        private static bool hasExtension(string i_filePath, string i_extension)
        {
            if (string.IsNullOrEmpty(i_filePath))
            {
                return false;
            }
            return string.Equals(Path.GetExtension(i_filePath), i_extension, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// ファイルから画像を読み込む（読み込んだ画像は固定する）
        /// </summary>
        /// <param name="i_filePath">画像ファイルのパス</param>
        /// <param name="io_bitmapImage">読み込み先</param>
        public static void CreateImage(string i_filePath, BitmapImage io_bitmapImage)
        {
            if (io_bitmapImage == null)
            {
                return;
            }
            io_bitmapImage.BeginInit();
            io_bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            io_bitmapImage.UriSource = new Uri(i_filePath, UriKind.RelativeOrAbsolute);
            io_bitmapImage.EndInit();
            io_bitmapImage.Freeze();
        }

        #endregion

        #region 出力プロセス

        /// <summary>
        /// 取り込みデータを印刷する
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_jobName">ジョブ名（なしは null）</param>
        /// <param name="i_importDataPath">取り込みデータ（ファイル情報XML）のパス</param>
        /// <param name="i_copies">部数</param>
        /// <param name="i_faxAddressXmlPath">宛先XMLのパス（なしは空）</param>
        /// <param name="i_templateName">印刷テンプレートのファイル名（なしは null）</param>
        /// <param name="i_isWaitExit">プロセスの終了を待つか</param>
        /// <param name="i_isPrintAnnotation">注釈を印刷するか</param>
        /// <param name="io_process">起動するプロセス</param>
        public static void Print(string i_printerName, string i_jobName, string i_importDataPath, int i_copies, string i_faxAddressXmlPath, string i_templateName, bool i_isWaitExit, bool i_isPrintAnnotation, Process io_process)
        {
            string arguments = "/pt " + quote(i_importDataPath) + " " + quote(i_printerName);
            if (i_copies > 1)
            {
                arguments += " /printnum " + i_copies.ToString(CultureInfo.InvariantCulture);
            }
            if (!string.IsNullOrEmpty(i_templateName))
            {
                arguments += " /template " + quote(i_templateName);
            }
            arguments += optionArguments(i_jobName, i_faxAddressXmlPath, i_isPrintAnnotation);

            startEditorProcess(arguments, i_isWaitExit, io_process);
        }

        /// <summary>
        /// 取り込みデータをファクス送信する
        /// </summary>
        /// <param name="i_devModeFilePath">ファクスドライバーのDEVMODEファイルのパス</param>
        /// <param name="i_faxName">ファクス（プリンタ）名</param>
        /// <param name="i_jobName">ジョブ名（なしは null）</param>
        /// <param name="i_importDataPath">取り込みデータ（ファイル情報XML）のパス</param>
        /// <param name="i_isWaitExit">プロセスの終了を待つか</param>
        /// <param name="i_isPrintAnnotation">注釈を送信するか</param>
        /// <param name="io_process">起動するプロセス</param>
        public static void Fax(string i_devModeFilePath, string i_faxName, string i_jobName, string i_importDataPath, bool i_isWaitExit, bool i_isPrintAnnotation, Process io_process)
        {
            string arguments = "/fax " + quote(i_importDataPath) + " " + quote(i_faxName) + " " + quote(i_devModeFilePath)
                + optionArguments(i_jobName, null, i_isPrintAnnotation);

            startEditorProcess(arguments, i_isWaitExit, io_process);
        }

        /// <summary>
        /// 取り込みデータをエディタで開く（プレビュー）
        /// </summary>
        /// <param name="i_printerName">出力先にするプリンタ名（なしは null）</param>
        /// <param name="i_importDataPath">取り込みデータ（ファイル情報XML）のパス</param>
        /// <param name="i_faxAddressXmlPath">宛先XMLのパス（なしは空）</param>
        /// <param name="i_isWaitExit">プロセスの終了を待つか</param>
        /// <param name="io_process">起動するプロセス</param>
        public static void Binder(string i_printerName, string i_importDataPath, string i_faxAddressXmlPath, bool i_isWaitExit, Process io_process)
        {
            string arguments = "/ni " + quote(i_importDataPath);
            if (!string.IsNullOrEmpty(i_printerName))
            {
                arguments += " /printer " + quote(i_printerName);
            }
            arguments += optionArguments(null, i_faxAddressXmlPath, true);

            startEditorProcess(arguments, i_isWaitExit, io_process);
        }

        /// <summary>
        /// 共通の任意引数
        /// </summary>
        private static string optionArguments(string i_jobName, string i_faxAddressXmlPath, bool i_isPrintAnnotation)
        {
            string arguments = string.Empty;
            if (!string.IsNullOrEmpty(i_jobName))
            {
                arguments += " /jobname " + quote(i_jobName);
            }
            if (!string.IsNullOrEmpty(i_faxAddressXmlPath))
            {
                arguments += " /faxaddress " + quote(i_faxAddressXmlPath);
            }
            if (!i_isPrintAnnotation)
            {
                arguments += " /unprintannotation";
            }
            return arguments;
        }

        /// <summary>
        /// 引数を引用符で囲む
        /// </summary>
        private static string quote(string i_value)
        {
            return "\"" + (i_value ?? string.Empty) + "\"";
        }

        /// <summary>
        /// エディタのプロセスを起動する
        /// </summary>
        /// <exception cref="FileNotFoundException">エディタがインストールされていない</exception>
        private static void startEditorProcess(string i_arguments, bool i_isWaitExit, Process io_process)
        {
            if (io_process == null)
            {
                throw new ArgumentNullException("io_process");
            }

            string fileName = CDtBrowserApplicationPathManager.InstallPath + EDITOR_PROCESS_FILE_NAME;
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("The editor process is not installed.", fileName);
            }

            io_process.StartInfo.FileName = fileName;
            io_process.StartInfo.Arguments = i_arguments;
            io_process.StartInfo.UseShellExecute = false;
            io_process.StartInfo.CreateNoWindow = true;

            s_logger.LogComment(15u, "StartProcess:{0} {1} at {2}", fileName, i_arguments, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            io_process.Start();

            if (i_isWaitExit)
            {
                io_process.WaitForExit();
            }
        }

        #endregion
    }
}
