/*
 * Carries everything one save or save-as needs, and what it reports back. This covers the target
 * path, the saving dialog that hosts messages, the handlers that perform the save, the upload
 * executor and the PDF settings, plus result fields filled in later. Every constructor runs
 * initialize first, so each starts from the same defaults and then sets only its own arguments.
 * DMSAccessData is not stored; it is read through the upload executor and is null whenever no
 * executor was given.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    #region using

    using Selnevel.elroVo.CommonUI.PdfSettingDialog;
    using Selnevel.elroVo.Browser.BrowserLib;
    using Selnevel.elroVo.Browser.Common;
    using Common;
    using DMS;
    using System.Windows;
    using CDtDefines = Selnevel.elroVo.Editor.Integrate.Editor.CDtDefines;

    #endregion

    /// <summary>
    /// テイクオーバー保存処理の引数クラス
    /// </summary>
    internal class CDtSaveArgs
    {
        #region Properties

        /// <summary>
        /// ファイルパス
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 保存ダイアログ
        /// </summary>
        public Window SavingDialog { get; set; }

        /// <summary>
        /// 保存完了時にメッセージ表示を行うかどうか
        /// </summary>
        public bool IsShowMessage { get; set; }

        /// <summary>
        /// ファイル保存ダイアログ
        /// </summary>
        public CDtSaveFileDialog SaveCabinetFileDialog { get; set; }

        /// <summary>
        /// 保存結果
        /// </summary>
        public DtBackgroundWorkerResult Result { get; set; }

        /// <summary>
        /// 発生した例外
        /// </summary>
        public System.Exception Exception { get; set; }

        /// <summary>
        /// キャビネットに保存した場合はT
        /// </summary>
        public bool IsSaveCabinet { get; set; }

        /// <summary>
        /// 名前を付けて保存の場合はT
        /// （バックグラウンドのWorker_Completedで保存処理と保存完了時の
        /// ツールバーボタンの有効/無効判定用に使用）
        /// </summary>
        public bool IsSaveAs { get; set; }

        /// <summary>
        /// アップロード失敗用フラグ
        /// </summary>
        internal bool FailureUpload { get; set; }

        /// <summary>
        /// 保存後終了の場合はT
        /// </summary>
        public bool NeedExit { get; set; }

        /// <summary>
        /// キャビネットファイルパス
        /// </summary>
        public string CabinetFilePath { get; set; }

        /// <summary>
        /// 保存処理実行イベントハンドラ
        /// </summary>
        public TakeOverSaveEventHandler TakeOverSaveEventHandler { get; set; }

        /// <summary>
        /// 名前を付けて保存処理実行イベントハンドラ
        /// </summary>
        public TakeOverSaveAsEventHandler TakeOverSaveAsEventHandler { get; set; }

        /// <summary>
        /// DMSアクセスデータ
        /// </summary>
        public CDtDMSAccessData DMSAccessData { get { return DMSFileUploadExecutor?.DMSAccessData; } }

        /// <summary>
        /// DMSファイルアップロードExecutor
        /// </summary>
        public CDtDMSFileUploadExecutor DMSFileUploadExecutor { get; set; }

        /// <summary>
        /// PDF設定画面の設定情報
        /// </summary>
        public CDtPdfSettingsData PDFSettingData { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSaveArgs()
        {
            // Leaves every property at the initialize defaults; the executor, both handlers and
            // the cabinet dialog stay null.
            this.initialize();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_savingDialog">保存ダイアログ</param>
        /// <param name="i_saveExecuteHandler">保存処理実行イベントハンドラ</param>
        /// <param name="i_saveAsExecuteHandler">名前を付けて保存処理実行イベントハンドラ</param>
        /// <param name="dmsFileUploadExecutor">DMSアクセスデータ</param>
        /// <param name="isSaveAs">保存かどうか</param>
        /// <param name="i_pdfSettingData">PDF設定情報</param>
        public CDtSaveArgs(string i_filePath, Window i_savingDialog, TakeOverSaveEventHandler i_saveExecuteHandler, 
            TakeOverSaveAsEventHandler i_saveAsExecuteHandler, CDtDMSFileUploadExecutor dmsFileUploadExecutor, bool isSaveAs, CDtPdfSettingsData i_pdfSettingData)
        {
            try {
                // Inside a constructor, GetCurrentMethod reports the constructor itself, so the
                // log entry names the runtime type together with its constructor.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_filePath, i_savingDialog);
                // initialize runs before the assignments, so the defaults never overwrite the
                // values set below.
                this.initialize();
                this.FilePath = i_filePath;
                this.SavingDialog = i_savingDialog;
                this.TakeOverSaveEventHandler = i_saveExecuteHandler;
                this.TakeOverSaveAsEventHandler = i_saveAsExecuteHandler;
                // Storing the executor is also what makes DMSAccessData available, because that
                // property reads through it.
                this.DMSFileUploadExecutor = dmsFileUploadExecutor;
                // In the library upload, a failed annotation-text read skips the library update
                // only when this is false.
                this.IsSaveAs = isSaveAs;
                this.PDFSettingData = i_pdfSettingData;
            }
            finally {
                // The end entry is logged even when an assignment throws.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_savingDialog">保存ダイアログ</param>
        /// <param name="i_saveExecuteHandler">保存処理実行イベントハンドラ</param>
        /// <param name="i_saveAsExecuteHandler">名前を付けて保存処理実行イベントハンドラ</param>
        /// <param name="dmsFileUploadExecutor">DMSアクセスデータ</param>
        /// <param name="isSaveAs">保存かどうか</param>
        /// <param name="i_pdfSettingData">PDF設定情報</param>
        /// <param name="i_isShowMessage">メッセージ表示</param>
        public CDtSaveArgs(string i_filePath, Window i_savingDialog, TakeOverSaveEventHandler i_saveExecuteHandler, TakeOverSaveAsEventHandler i_saveAsExecuteHandler,
            CDtDMSFileUploadExecutor dmsFileUploadExecutor, bool isSaveAs, CDtPdfSettingsData i_pdfSettingData, bool i_isShowMessage)
        {
            try {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_filePath, i_savingDialog);
                // Same sequence as the seven-argument constructor; IsShowMessage is the only extra
                // value, and without it the default of true remains.
                this.initialize();
                this.FilePath = i_filePath;
                this.SavingDialog = i_savingDialog;
                this.TakeOverSaveEventHandler = i_saveExecuteHandler;
                this.TakeOverSaveAsEventHandler = i_saveAsExecuteHandler;
                this.DMSFileUploadExecutor = dmsFileUploadExecutor;
                this.IsSaveAs = isSaveAs;
                this.PDFSettingData = i_pdfSettingData;
                this.IsShowMessage = i_isShowMessage;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_saveCabinetFileDialog">キャビネット用ファイル保存ダイアログ</param>
        /// <param name="i_savingDialog">保存ダイアログ</param>
        public CDtSaveArgs(CDtSaveFileDialog i_saveCabinetFileDialog, Window i_savingDialog)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_saveCabinetFileDialog, i_savingDialog);
                // This form sets no path, executor or handlers, so DMSAccessData stays null and
                // upload code reading it through these arguments finds nothing.
                this.initialize();
                this.SavingDialog = i_savingDialog;
                this.SaveCabinetFileDialog = i_saveCabinetFileDialog;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// フィールドの初期化
        /// </summary>
        private void initialize()
        {
            // Resets only the plain values; the executor, both handlers and the cabinet dialog are
            // not touched here, so on a new instance they keep their null defaults.
            this.FilePath = string.Empty;
            this.SavingDialog = null;
            // Messages on completion are on by default; only the eight-argument constructor can
            // turn them off.
            this.IsShowMessage = true;
            // None shows that no background save has reported a result yet.
            this.Result = DtBackgroundWorkerResult.None;
            this.Exception = null;
            this.IsSaveCabinet = false;
            this.IsSaveAs = false;
            this.NeedExit = false;
            // Both path properties start as empty strings rather than null.
            this.CabinetFilePath = string.Empty;
            this.PDFSettingData = null;
            this.FailureUpload = false;
        }
        #endregion
    }
}
