/*
 * Turns print, quick-print, PDF, Word, image, Excel and command-line output requests into calls on
 * processor objects, each built from the window passed in and the desktop document model held
 * since construction. The device-settings change manager and progress delegate given to the
 * constructor are passed to every print and export call, so progress and device changes reach the
 * caller the same way for each kind of output. One print processor is created lazily by the first
 * NormalPrint or QuickPrint call and reused until Dispose releases it. Each export and
 * command-line call instead builds its own processor in a using block and disposes it before
 * returning. The export methods carry the last cabinet path in and out through a CDtExportOption,
 * so the caller can keep it between calls.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    /// <summary>
    /// ドキュメント出力指示クラス
    /// </summary>
    public class CDtDocumentOutputCommander : System.IDisposable
    {
        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDocumentOutputCommander";

        /// <summary>
        /// デスクトップドキュメントモデル
        /// </summary>
        private CDtDesktopDocumentModel m_desktopDocumentModel;

        /// <summary>
        /// デバイス設定変更マネージャ
        /// </summary>
        private IDtDeviceSettingsChangeManager m_deviceSettingsChangeManager;

        /// <summary>
        /// ドキュメント出力進行状況変化デリゲート
        /// </summary>
        private DocumentOutputProgressChangedHandler m_documentOutputProgressChangedDelegate;

        /// <summary>
        /// プリント操作ProcessorInstance
        /// </summary>
        private CDtPrintProcessor m_printProcessor;

        /// <summary>
        /// 廃棄フラグ
        /// </summary>
        private bool m_disposed;

        #region コンストラクタ/デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtDocumentOutputCommander()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_desktopDocumentModel">ドキュメントモデル</param>
        /// <param name="i_deviceSettingsChangeManager">デバイス設定変更マネージャー</param>
        /// <param name="i_documentOutputProgressChangedDelegate">ドキュメント出力進行状況デリゲート</param>
        public CDtDocumentOutputCommander(CDtDesktopDocumentModel i_desktopDocumentModel
            , IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager
            , DocumentOutputProgressChangedHandler i_documentOutputProgressChangedDelegate)
        {
            try {
                // The constructor only stores its three arguments and validates none of them, so a
                // null model or delegate is stored as is and later handed to the processors.
                CDtDefines.Logger.LogFunctionStart(@"CDtDocumentOutputCommander.CDtDocumentOutputCommander"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                    , i_desktopDocumentModel
                    , i_deviceSettingsChangeManager
                    , i_documentOutputProgressChangedDelegate
                    );

                this.m_desktopDocumentModel = i_desktopDocumentModel;
                this.m_deviceSettingsChangeManager = i_deviceSettingsChangeManager;
                this.m_documentOutputProgressChangedDelegate = i_documentOutputProgressChangedDelegate;
                // The print processor starts empty because it needs a main window, which the
                // constructor does not receive; it is built on the first print request.
                this.m_printProcessor = null;
                this.m_disposed = false;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputCommander.CDtDocumentOutputCommander");
            }
        }
        #endregion

        #region IDisposableメンバ

        /// <summary>
        /// 廃棄処理(IDisposable)
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) does the release work, and SuppressFinalize follows it so the object
            // is not queued for finalization afterwards.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// 廃棄処理
        /// </summary>
        /// <param name="i_disposing">廃棄フラグ</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(@"CDtDocumentOutputCommander.Dispose"
                    , "Argument1 = {0}"
                    , i_disposing
                    );

                // A second Dispose call returns here, so the print processor is never disposed
                // twice.
                if (this.m_disposed) {
                    return;
                }

                // Members are only released when called with true; with false the method just
                // marks the object as disposed.
                if (i_disposing) {
                    if (null != this.m_printProcessor) {
                        // The processor is disposed and its field cleared, so a later NormalPrint
                        // or QuickPrint call would build a new instance rather than reuse a
                        // disposed one.
                        this.m_printProcessor.Dispose();
                        this.m_printProcessor = null;
                    }
                    // Only the reference is dropped; the model came in through the constructor and
                    // is not disposed here.
                    this.m_desktopDocumentModel = null;
                }

                this.m_disposed = true;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentOutputCommander.Dispose");
            }
        }

        /// <summary>
        /// 印刷
        /// </summary>
        /// <param name="i_mainWindow">メインウィンドウ</param>
        /// <param name="i_targetPageNoList">印刷対象ページ番号リスト, 0-Origin</param>
        /// <param name="i_copies">部数</param>
        /// <param name="i_printOption">印刷オプション</param>
        /// <param name="i_defaultFaxAddressPath">ファックス先情報設定ファイルのデフォルトパス</param>
        /// <param name="i_faxAddressPath">ファックス先情報設定ファイル</param>
        /// <returns>ドキュメント出力結果</returns>
        public CDtDocumentOutputResult NormalPrint(
            Window i_mainWindow
            , IList<int> i_targetPageNoList
            , short i_copies
            , CDtPrintOption i_printOption
            , string i_defaultFaxAddressPath
            , string i_faxAddressPath
            )
        {
            CDtDocumentOutputResult result = null;
            try {
                CDtDefines.Logger.LogFunctionStart(@"CDtDocumentOutputCommander.NormalPrint"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}"
                    , i_mainWindow
                    , i_targetPageNoList
                    , i_copies
                    , i_printOption
                    , i_faxAddressPath
                    );

                // The processor is built only once, with the window of the first print call. Later
                // calls reuse it, so a different i_mainWindow passed afterwards does not reach the
                // processor, and QuickPrint shares the same instance.
                if (null == this.m_printProcessor) {
                    this.m_printProcessor = new CDtPrintProcessor(i_mainWindow, this.m_desktopDocumentModel);
                }

                // Page numbers are 0-origin, so the first and third pages are passed as {0, 2}.
                // The processor's result object is returned as is; if this call throws, result
                // stays null, and that null is what the finally block logs.
                result = this.m_printProcessor.NormalPrint(i_targetPageNoList
                    , i_copies
                    , i_printOption
                    , i_defaultFaxAddressPath
                    , i_faxAddressPath
                    , this.m_deviceSettingsChangeManager
                    , this.m_documentOutputProgressChangedDelegate
                    );
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputCommander.NormalPrint"
                    , @"Return = {0}"
                    , result
                    );
            }
            return result;
        }

        /// <summary>
        /// クイック印刷
        /// </summary>
        /// <param name="i_mainWindow">メインウィンドウ</param>
        /// <param name="i_selectedPageNo">印刷対象ページ番号, 0-Origin</param>
        /// <param name="i_copies">部数</param>
        /// <param name="i_printOption">印刷オプション</param>
        /// <param name="i_defaultFaxAddressPath">ファックス先情報設定ファイルのデフォルトパス</param>
        /// <param name="i_faxAddressPath">ファックス先情報設定ファイル</param>
        /// <returns>ドキュメント出力結果</returns>
        public CDtDocumentOutputResult QuickPrint(
            Window i_mainWindow
            , IList<int> i_selectedPageNo
            , short i_copies
            , CDtPrintOption i_printOption
            , string i_defaultFaxAddressPath
            , string i_faxAddressPath
            )
        {
            CDtDocumentOutputResult result = null;
            try {
                CDtDefines.Logger.LogFunctionStart(@"CDtDocumentOutputCommander.QuickPrint"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}"
                    , i_mainWindow
                    , i_selectedPageNo
                    , i_copies
                    , i_printOption
                    , i_defaultFaxAddressPath
                    , i_faxAddressPath
                    );

                // Same lazy creation as in NormalPrint: whichever of the two print methods runs
                // first decides the window that the shared processor keeps.
                if (null == this.m_printProcessor) {
                    this.m_printProcessor = new CDtPrintProcessor(i_mainWindow, this.m_desktopDocumentModel);
                }

                // The selected-page list is forwarded unchanged, together with the same manager
                // and progress delegate that NormalPrint uses.
                result = this.m_printProcessor.QuickPrint(i_selectedPageNo
                    , i_copies
                    , i_printOption
                    , i_defaultFaxAddressPath
                    , i_faxAddressPath
                    , this.m_deviceSettingsChangeManager
                    , this.m_documentOutputProgressChangedDelegate
                    );
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputCommander.QuickPrint"
                    , @"Return = {0}"
                    , result
                    );
            }
            return result;
        }

        /// <summary>
        /// PDF出力
        /// </summary>
        /// <param name="i_mainWindow">メインウィンドウ</param>
        /// <param name="i_saveDestination">保存先</param>
        /// <param name="io_lastExportedCabinetPath">最後にファイルをエクスポートしたキャビネット名</param>
        /// <param name="io_isConfirmExportPdfA">PDF-Aに出力しますか？</param>
        /// <param name="i_windowsFolderFilePath">windowsフォルダ出力時のファイルパス</param>
        public void ExportPdf(
            Window i_mainWindow
            , DtSaveDestination i_saveDestination
            , ref string io_lastExportedCabinetPath
            , ref bool io_isConfirmExportPdfA
            , string i_windowsFolderFilePath
            )
        {
            try {
                CDtDefines.Logger.LogFunctionStart(@"CDtDocumentOutputCommander.ExportPdf"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}"
                    , i_mainWindow
                    , i_saveDestination
                    , io_lastExportedCabinetPath
                    , io_isConfirmExportPdfA
                    );

                // A fresh PDF processor is created for this call and disposed when the using block
                // ends, even if Export throws.
                using (CDtExportPdfProcessor exportPdfProcessor = new CDtExportPdfProcessor(i_mainWindow, this.m_desktopDocumentModel)) {
                    CDtExportOption exportOption = new CDtExportOption();
                    // The ref values are copied into the option object because Export works on the
                    // option, not on the caller's variables.
                    exportOption.LastExportedCabinetPath = io_lastExportedCabinetPath;
                    exportOption.IsConfirmExportPdfA = io_isConfirmExportPdfA;
                    exportOption.WindowsFolderSaveFilePath = i_windowsFolderFilePath;

                    exportPdfProcessor.Export(this.m_deviceSettingsChangeManager, this.m_documentOutputProgressChangedDelegate, i_saveDestination, exportOption);
                    // Values are copied back only after Export returns normally. If it throws, the
                    // caller's ref variables keep their incoming values, and those are what the
                    // finally block logs. For example, a path A that Export changes to B becomes B
                    // for the caller only on success.
                    io_lastExportedCabinetPath = exportOption.LastExportedCabinetPath;
                    io_isConfirmExportPdfA = exportOption.IsConfirmExportPdfA;
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputCommander.ExportPdf"
                    , @"Result1 = {0} : Result2 = {1}"
                    , io_lastExportedCabinetPath
                    , io_isConfirmExportPdfA
                    );
            }
        }

        /// <summary>
        /// word出力
        /// </summary>
        /// <param name="i_mainWindow">メインウィンドウ</param>
        /// <param name="i_saveDestination">保存先</param>
        /// <param name="i_beforeExportedCabinetPath">最後にエクスポートしていたキャビネットパス</param>
        /// <param name="i_windowsFolderFilePath">windowsフォルダ出力時のファイルパス</param>
        /// <returns>最後に出力したキャビネットパス</returns>
        public string ExportWord(
            Window i_mainWindow
            , DtSaveDestination i_saveDestination
            , string i_beforeExportedCabinetPath
            , string i_windowsFolderFilePath
            )
        {
            // Starting from the incoming path means that if the processor throws, the finally
            // block logs the previous cabinet path rather than null.
            string result = i_beforeExportedCabinetPath;
            try {
                CDtDefines.Logger.LogFunctionStart(@"CDtDocumentOutputCommander.ExportWord"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                    , i_mainWindow
                    , i_saveDestination
                    , i_beforeExportedCabinetPath
                    );

                // Each Word export builds and disposes its own processor, unlike the print
                // processor, which the commander keeps.
                using (CDtExportWordProcessor exportWordProcessor = new CDtExportWordProcessor(i_mainWindow, this.m_desktopDocumentModel)) {
                    CDtExportOption exportOption = new CDtExportOption();
                    exportOption.LastExportedCabinetPath = i_beforeExportedCabinetPath;
                    exportOption.WindowsFolderSaveFilePath = i_windowsFolderFilePath;

                    exportWordProcessor.Export(this.m_deviceSettingsChangeManager, this.m_documentOutputProgressChangedDelegate, i_saveDestination, exportOption);
                    // The option's path after Export is returned; if Export leaves it untouched,
                    // the caller gets back the same path it passed in.
                    result = exportOption.LastExportedCabinetPath;
                }
                return result;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputCommander.ExportWord"
                    , @"Return = {0}"
                    , result
                    );
            }
        }

        /// <summary>
        /// 画像出力
        /// </summary>
        /// <param name="i_mainWindow">メインウィンドウ</param>
        /// <param name="i_isOutputAnnotation">アノテーション出力</param>
        /// <param name="i_saveDestination">保存先</param>
        /// <param name="i_beforeExportedCabinetPath">最後にエクスポートしていたキャビネットパス</param>
        /// <param name="i_windowsFolderFilePath">windowsフォルダ出力時のファイルパス</param>
        /// <returns>最後に出力したキャビネットパス</returns>
        public string ExportImage(
            Window i_mainWindow
            , bool i_isOutputAnnotation
            , DtSaveDestination i_saveDestination
            , string i_beforeExportedCabinetPath
            , string i_windowsFolderFilePath
            )
        {
            // The logged method name is assembled from the class-name constant and the logger
            // helper instead of a literal, the same way ExportExcel does it.
            string METHOD_FULL_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName( "ExportImage" );

            string result = i_beforeExportedCabinetPath;
            try {
                CDtDefines.Logger.LogFunctionStart( METHOD_FULL_NAME
                    , @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}"
                    , i_mainWindow
                    , i_isOutputAnnotation
                    , i_saveDestination
                    , i_beforeExportedCabinetPath
                    );

                using (CDtExportImageProcessor exportImageProcessor = new CDtExportImageProcessor(i_mainWindow, this.m_desktopDocumentModel)) {
                    CDtExportOption exportOption = new CDtExportOption();
                    // Only the image export sets IsOutputAnnotation; the other exports leave that
                    // option at its default.
                    exportOption.IsOutputAnnotation = i_isOutputAnnotation;
                    exportOption.LastExportedCabinetPath = i_beforeExportedCabinetPath;
                    exportOption.WindowsFolderSaveFilePath = i_windowsFolderFilePath;

                    exportImageProcessor.Export(this.m_deviceSettingsChangeManager, this.m_documentOutputProgressChangedDelegate, i_saveDestination, exportOption);
                    result = exportOption.LastExportedCabinetPath;

                    // Returning inside the using block still disposes the processor first, and the
                    // finally block then logs the same value.
                    return result;
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd( METHOD_FULL_NAME
                    , @"Return = {0}"
                    , result
                    );
            }
        }

        /// <summary>
        /// EXCEL出力
        /// </summary>
        /// <param name="i_mainWindow">メインウィンドウ</param>
        /// <param name="i_saveDestination">保存先</param>
        /// <param name="i_beforeExportedCabinetPath">最後にエクスポートしていたキャビネットパス</param>
        /// <param name="i_windowsFolderFilePath">windowsフォルダ出力時のファイルパス</param>
        /// <returns>最後に出力したキャビネットパス</returns>
        public string ExportExcel(
            Window i_mainWindow
            , DtSaveDestination i_saveDestination
            , string i_beforeExportedCabinetPath
            , string i_windowsFolderFilePath
        )
        {
            string METHOD_FULL_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName( "ExportExcel" );

            string result = i_beforeExportedCabinetPath;
            try {
                CDtDefines.Logger.LogFunctionStart( METHOD_FULL_NAME
                    , @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                    , i_mainWindow
                    , i_saveDestination
                    , i_beforeExportedCabinetPath
                    );

                // A separate Excel processor is created per call, following the same
                // window-and-model pattern as the other exports.
                using (CDtExportExcelProcessor exportImageProcessor = new CDtExportExcelProcessor(i_mainWindow, this.m_desktopDocumentModel)) {
                    CDtExportOption exportOption = new CDtExportOption();
                    exportOption.LastExportedCabinetPath = i_beforeExportedCabinetPath;
                    exportOption.WindowsFolderSaveFilePath = i_windowsFolderFilePath;

                    exportImageProcessor.Export(this.m_deviceSettingsChangeManager, this.m_documentOutputProgressChangedDelegate, i_saveDestination, exportOption);
                    // The cabinet path flows back through the option in the same way as for Word
                    // and image export.
                    result = exportOption.LastExportedCabinetPath;

                    return result;
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd( METHOD_FULL_NAME
                    , @"Return = {0}"
                    , result
                    );
            }
        }

        /// <summary>
        /// コマンドライン出力
        /// </summary>
        /// <param name="i_startupInformation">起動情報</param>
        /// <param name="i_importProcessor">インポートプロセッサ</param>
        /// <param name="i_documentNameCreator">ドキュメント名生成クラス</param>
        /// <param name="i_canLaunchEditor">エディタを起動できるか？</param>
        /// <param name="i_printOption">印刷オプション</param>
        /// <returns>コマンドライン出力結果</returns>
        [System.CLSCompliant(false)]
        public DtCommandLineOutputResult CommandLineOutput(
            CDtStartupInformation i_startupInformation
            , CDtBaseImportProcessor i_importProcessor
            , CDtDocumentNameCreator i_documentNameCreator
            , bool i_canLaunchEditor
            , CDtPrintOption i_printOption
            )
        {
            // If the processor throws, None is what the finally block logs, because result is only
            // replaced after CommandLineOutput returns.
            DtCommandLineOutputResult result = DtCommandLineOutputResult.None;
            try {
                CDtDefines.Logger.LogFunctionStart(@"CDtDocumentOutputCommander.CommandLineOutput"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}"
                    , i_startupInformation
                    , i_importProcessor
                    , i_documentNameCreator
                    , i_canLaunchEditor
                    , i_printOption
                    );

                // デフォルトメインウィンドウ作成抑止対応で0を指定しないとメインウィンドウが作成されてしまうため  memberにメインウィンドウを0で渡す

                using (CDtCommandLineOutputProcessor commandLineOutputProcessor = new CDtCommandLineOutputProcessor(null, this.m_desktopDocumentModel, i_documentNameCreator, i_canLaunchEditor)) {
                    // This call passes no device-settings manager or progress delegate; it passes
                    // the startup information, import processor and print option, and the
                    // processor is disposed when the using block ends.
                    result = commandLineOutputProcessor.CommandLineOutput(i_startupInformation, i_importProcessor, i_printOption);
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputCommander.CommandLineOutput"
                    , @"Return = {0}"
                    , result
                    );
            }
            return result;
        }

        #region Objectメンバー

        /// <summary>
        /// 文字列への変換
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            return result.ToString();
        }
        #endregion
    }
}
