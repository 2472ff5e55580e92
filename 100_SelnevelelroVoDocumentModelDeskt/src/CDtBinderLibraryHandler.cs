/*
 * Acts as the single entry point for one binder document. It keeps one lazily built handler for
 * each concern: data, device, document structure, import, view data, print settings, conflicts,
 * output, variables and contents. Most public calls are forwarded to one of these handlers. Each
 * private initialize helper builds its handler on first use, and all but the data and import
 * helpers throw InvalidOperationException while the data handler exposes no binder file. Edits
 * touching orientation or templates take the conflict handler's ResolveConflictLockObject, and
 * change notices pass through one controller into ChangeEventHandler. Static members forward to
 * handler statics and need no open document.
 */
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Data;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Common.PaperUtility;
    using Selnevel.elroVo.Binder;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Binder.Common.PrintSettings;
    using Selnevel.elroVo.Binder.PrintTemplate;
    using Selnevel.elroVo.Binder.Preview;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.Common.Exceptions;
    using Selnevel.elroVo.DocumentModel.Common.Import;
    using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
    using Selnevel.elroVo.DocumentModel.Common.Tasks;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.Conflict;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.ViewData;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility;
    using Selnevel.elroVo.DocumentModel.PDFModel;
    using Selnevel.elroVo.Editor.Variable.VariableLib;

    /// <summary>
    /// Iwbライブラリのハンドラクラス
    /// </summary>
    public class CDtBinderLibraryHandler : IDisposable, IDtBinderDocumentCore, IDtVariableDocumentCore
    {
        #region メンバ変数

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBinderLibraryHandler";

        /// <summary>
        /// モデルID
        /// </summary>
        private string m_modelId = null;

        /// <summary>
        /// Dispose状態
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// 印刷設定編集可否
        /// </summary>
        private DtCanEditPrintSettings m_canEdtiPrintSettings = DtCanEditPrintSettings.CanEdit;

        /// <summary>
        /// IWBデータハンドラ
        /// </summary>
        private CDtBinderDataHandler m_binderDataHandler = null;
        
        /// <summary>
        /// Deviceハンドラ
        /// </summary>
        private CDtDeviceHandler m_deviceHandler = null;
        
        /// <summary>
        /// 構造ハンドラ
        /// </summary>
        private CDtDocumentHandler m_documentHandler = null;

        /// <summary>
        /// 挿入ハンドラ
        /// </summary>
        private CDtImportHandler m_importHandler = null;

        /// <summary>
        /// ビューデータハンドラ
        /// </summary>
        private CDtViewDataHandler m_viewDataHandler = null;

        /// <summary>
        /// インポートの最初のページ追加される時に発生するイベント
        /// </summary>
        private ManualResetEvent m_importFirstPageAddEvent = null;

        /// <summary>
        /// 部印刷設定ハンドラ
        /// </summary>
        private CDtPrintSettingsHandler m_printSettingsHandler = null;

        /// <summary>
        /// 追加競合解決ハンドラ
        /// </summary>
        private CDtConflictHandler m_conflictHandler = null;

        /// <summary>
        /// 変更競合解決状態ハンドラ
        /// </summary>
        private CDtAlternativeHandler m_alternativeHandler = null;

        /// <summary>
        /// 出力ハンドラ
        /// </summary>
        private CDtOutputHandler m_outputHandler = null;

        /// <summary>
        /// 印刷出力ハンドラ
        /// </summary>
        private CDtOutputPrintHandler m_outputPrintHandler = null;

        /// <summary>
        /// Office形式出力ハンドラ
        /// </summary>
        private CDtOutputOfficeHandler m_outputOfficeHandler = null;

        /// <summary>
        /// 画像形式出力ハンドラ
        /// </summary>
        private CDtOutputImageHandler m_outputImageHandler = null;

        /// <summary>
        /// PDF形式出力ハンドラ
        /// </summary>
        private CDtOutputPdfHandler m_outputPdfHandler = null;

        /// <summary>
        /// 差し込みハンドラ
        /// </summary>
        private CDtVariableHandler m_variableHandler = null;

        /// <summary>
        /// 目次ハンドラ
        /// </summary>
        private CDtContentsHandler m_contentsHandler = null;
        
        /// <summary>
        /// 追加データアクセスオブジェクト
        /// </summary>
        private CDtExtraDataAccessObject m_extraDataAccessObject = null;

        /// <summary>
        /// ビュー更新コールバック
        /// </summary>
        private ImportUpdateViewCallback m_updateViewCallback = null;

        /// <summary>
        /// 変更通知コントローラ
        /// </summary>
        private CDtChangeEventArgsController _notifyController = null;

        /// <summary>
        /// Iwb変更履歴マネージャ
        /// </summary>
        private CDtChangeIwbHistoryManager m_changeIwbHistoryManager = null;
        
        // ライブラリの設定を集約
        /// <summary>
        /// 作業ページ数、作業ページのサイズと余白等のプレビュー用設定
        /// </summary>
        private CDtBinderLibrarySettings m_binderLibrarySettings = null;

        #endregion

        #region イベント

        /// <summary>
        /// 変更イベント
        /// </summary>
        public event Action<CDtChangeEventArgs> ChangeEventHandler;

        /// <summary>
        /// 印刷設定編集可否変更通知
        /// </summary>
        public event Action<DtCanEditPrintSettings> NotifyChangedCanEditPrintSettings;

        #endregion

        #region プロパティ

        /// <summary>
        /// Iwb構造
        /// </summary>
        private CDtBinderFile BinderFile
        {
            get
            {
                CDtBinderFile value = null;
                // The value is read through the data handler. It is null until
                // initializeBinderDataHandler has created that handler, and also whenever the
                // handler itself holds no file. Every initialize helper that guards against a
                // missing document tests this value to decide whether to throw
                // InvalidOperationException.
                if (m_binderDataHandler != null)
                {
                    value = m_binderDataHandler.BinderFile;
                }

                return value;
            }
        }

        /// <summary>
        /// 変更通知コントローラ
        /// </summary>
        private CDtChangeEventArgsController NotifyController
        {
            get
            {
                // The controller is built on first read, and building it subscribes notifyChange
                // once. Every notification path in this class goes through this property rather
                // than the field, so none of them needs its own null check. Only Dispose reads the
                // field directly, to avoid creating a controller just to remove it.
                if (_notifyController == null)
                {
                    createNotifyController();
                }

                return _notifyController;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Iwb操作クラスを初期化する
        /// 
        /// 静的なメソッドを利用する前に、
        /// PrepareSettingsメソッドを介して、
        /// 一度初期化を行ってください。
        /// </summary>
        /// <param name="i_modelId">モデルID</param>
        /// <param name="i_extraDataAccessObject">設定データアクセスオブジェクト</param>
        /// <param name="i_changeHistoryManager">変更履歴マネージャ</param>
        public CDtBinderLibraryHandler(string i_modelId, CDtExtraDataAccessObject i_extraDataAccessObject, CDtChangeHistoryManager i_changeHistoryManager)
        {
            try
            {
                // The arguments are logged before validation, so a null data access object still
                // appears in the start log before the ArgumentNullException. The finally block
                // writes the end log on every path, including the throwing ones.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtBinderLibraryHandler", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_modelId, i_extraDataAccessObject, i_changeHistoryManager);

                if (i_extraDataAccessObject == null)
                {
                    throw new ArgumentNullException("i_extraDataAccessObject");
                }
                
                // string.Copy throws ArgumentNullException when the model ID is null, so a null ID
                // also stops construction here. The stored copy is what OpenIwb, ConvertIwd,
                // CreateBinderFile and the view data handler later receive.
                this.m_modelId = string.Copy(i_modelId);
                this.m_disposed = false;
                this.m_canEdtiPrintSettings = DtCanEditPrintSettings.CanEdit;
                // Each handler starts as null and is built on demand by its initialize helper.
                // Assigning null again here only restates the field initializers.
                this.m_binderDataHandler = null;
                this.m_deviceHandler = null;
                this.m_documentHandler = null;
                this.m_viewDataHandler = null;
                // The event starts unsignaled. Import, InsertNoDocumentPage and
                // SetImportProcessNotify set it once the first page or chapter is in place.
                // InitializeResolveConflictAsync hands it to the conflict handler, and Dispose
                // releases it. No method in this class resets it, so after the first signal it
                // stays set.
                this.m_importFirstPageAddEvent = new ManualResetEvent(false);
                this.m_printSettingsHandler = null;
                this.m_conflictHandler = null;
                this.m_alternativeHandler = null;
                this.m_extraDataAccessObject = i_extraDataAccessObject;
                this.m_outputHandler = null;
                this.m_outputPrintHandler = null;
                this.m_outputOfficeHandler = null;
                this.m_outputImageHandler = null;
                this.m_outputPdfHandler = null;
                this.m_variableHandler = null;
                this.m_updateViewCallback = null;
                // The settings object receives notifyChangedBinderLibrarySettings as its callback.
                // That method maps the property names PreviewClippingMode, IsCenterImpose,
                // CustomPaperMode, PaperSizeListToSearch and IsPreviewWithColorMode to change
                // flags on a CDtChangeIwbEventArgs.
                this.m_binderLibrarySettings = new CDtBinderLibrarySettings(notifyChangedBinderLibrarySettings);
                
                // The supplied history manager is wrapped here, before any handler exists. The
                // wrapper is what GetChangeHistoryManager and the three change-count getters use.
                // Dispose drops the reference, after which those getters return null or 0.
                createChangeIwbHistoryManager(i_changeHistoryManager);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtBinderLibraryHandler");
            }
        }

        #endregion

        #region メソッド

        #region ToString
        /// <summary>
        /// この値の文字列表現を返します。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Formats with the current culture and reports only the base object's text, so no
            // document or handler state appears in the string.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion
        
        #region Dispose
        /// <summary>
        /// 管理されたアンマネージド リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Dispose");

                // Dispose(true) releases the handlers in a fixed order and marks the object
                // disposed. SuppressFinalize then keeps the runtime from finalizing it. A second
                // Dispose call reaches Dispose(true) again but returns at the m_disposed check.
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }
        #endregion

        #region PrepareSettings
        /// <summary>
        /// 初期化処理を行う
        /// 
        /// BinderLibraryHandlerクラスの静的メソッドを利用する前に
        /// 最初に必ず１度呼び出してください
        /// </summary>
        public static void PrepareSettings()
        {
            try
            {
                // Only forwards to CDtExtraDataAccessObject.PrepareSettings. The try/finally keeps
                // the end log even when reading the settings throws, and the exception still
                // reaches the caller.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".PrepareSettings");

                // 設定取得
                CDtExtraDataAccessObject.PrepareSettings();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".PrepareSettings");
            }
        }
        #endregion

        #region PrepareTerminate
        /// <summary>
        /// 終了処理を行う
        /// </summary>
        public static void PrepareTerminate()
        {
            // The log name is built once through CIwLogger.GetMethodName, so the start and end
            // entries carry exactly the same text.
            string TERMINATE_FUNCTION_LOG = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("PrepareTerminate");
            try
            {
                // Shutdown runs in a fixed order: first the device handler statics, then the print
                // template manager, then the conflict handler statics. An exception from one step
                // skips the later steps; only the end log is still written.
                CDtDefines.LOGGER.LogFunctionStart(TERMINATE_FUNCTION_LOG);

                // デバイスハンドラの終了処理
                CDtDeviceHandler.PrepareTerminate();

                // 印刷物テンプレートマネージャの終了する
                CDtPrintTemplateManager.Terminate();

                // 競合ハンドラの終了処理
                CDtConflictHandler.PrepareTerminate();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TERMINATE_FUNCTION_LOG);
            }
        }
        #endregion

        #region ConnectNotifyChangedDeviceCapabilities
        /// <summary>
        /// NotifyChangedDeviceCapabilitiesイベントを接続する
        /// </summary>
        /// <param name="i_notifyChangedDeviceCapabilities">NotifyChangedDeviceCapabilitiesイベント</param>
        public static void ConnectNotifyChangedDeviceCapabilities(NotifyChangedDeviceCapabilities i_notifyChangedDeviceCapabilities)
        {
            string LOG_FUNC_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ConnectNotifyChangedDeviceCapabilities");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_FUNC_NAME, "Argument1 = {0}", i_notifyChangedDeviceCapabilities);

                // Registration is static and tied to no document, so no instance state or open
                // binder file is needed for it.
                CDtDeviceHandler.ConnectNotifyChangedDeviceCapabilities(i_notifyChangedDeviceCapabilities);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_FUNC_NAME);
            }
        }
        #endregion

        #region ClearAllDeviceCapabilitiesCache
        /// <summary>
        /// すべてのデバイス性能のキャッシュをクリアする
        /// </summary>
        public static void ClearAllDeviceCapabilitiesCache()
        {
            string LOG_FUNC_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ClearAllDeviceCapabilitiesCache");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_FUNC_NAME);

                // Clears the device handler's static capability cache. Like the other static
                // members, it needs no open document and touches no instance field.
                CDtDeviceHandler.ClearAllDeviceCapabilitiesCache();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_FUNC_NAME);
            }
        }
        #endregion

        #region GetPdfModel
        /// <summary>
        /// 全体のPDFモデルを返します
        /// </summary>
        /// <returns>全体のPDFモデル</returns>
        public CDtPDFModel GetPdfModel()
        {
            // Stays null in the end log when the data handler throws; the exception itself reaches
            // the caller.
            CDtPDFModel result = null;

            // -------------------------------------------------------------
            // 開始ログ
            // -------------------------------------------------------------
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPdfModel");

                // Creates the data handler when it is missing, so this works before any file is
                // opened. Once a binder file exists, the same call also builds the print settings
                // handler if it is still missing.
                initializeBinderDataHandler();
                
                result = m_binderDataHandler.GetPdfModel();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPdfModel", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region ReferencedReplacementOfPDFModel
        /// <summary>
        /// 参照中のPDFモデルの入れ替え
        /// </summary>
        /// <returns>入れ替え前のPDFモデル</returns>
        public CDtPDFModel ReferencedReplacementOfPDFModel()
        {
            CDtPDFModel result = null;

            // -------------------------------------------------------------
            // 開始ログ
            // -------------------------------------------------------------
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ReferencedReplacementOfPDFModel");

                // Unlike GetPdfModel, this does not call initializeBinderDataHandler. The data
                // handler must therefore already exist from an earlier call such as OpenIwb,
                // CreateBinderFile or any other method that initializes it.
                result = m_binderDataHandler.ReferencedReplacementOfPDFModel();
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ReferencedReplacementOfPDFModel", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetDocumentStructureEditor
        /// <summary>
        /// 全体の構造エディタを返します
        /// </summary>
        /// <returns>全体の構造エディタ</returns>
        public IDtDocumentDataAccessObject GetDocumentStructureEditor()
        {
            IDtDocumentDataAccessObject result = null;

            try
            {
                // Throws InvalidOperationException when no binder file is loaded. Otherwise the
                // document handler is built once and rebound to the current print settings handler
                // through InitializeData on every call, before the editor is fetched.
                initializeDocumentHandler();
                
                result = m_documentHandler.GetDocumentStructureEditor();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDocumentStructureEditor", "Return = {0}", "CDtDocumentCompositionEditor");
            }

            return result;
        }
        #endregion
        #region CreateDocumentStructureEditor
        /// <summary>
        /// 構造エディタを生成一度ファイルに出力して削除(Delete)するまで
        /// 操作可能な、構造エディタを返します。
        /// </summary>
        /// <param name="i_documentStructureFilePath">構造xml保存パス</param>
        /// <returns>構造エディタ</returns>
        public static IDtDocumentDataAccessObject CreateDocumentStructureEditor( string i_documentStructureFilePath)
        {
            IDtDocumentDataAccessObject result = null;

            
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateDocumentStructureEditor", "Argument1 = {0}", i_documentStructureFilePath);
                // The editor is created by the document handler's static side from the given
                // structure path. Each editor made here should later be passed to
                // DeleteDocumentStructureEditor. Both calls are independent of any binder this
                // instance has open.
                result = CDtDocumentHandler.CreateDocumentStructureEditor(i_documentStructureFilePath);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateDocumentStructureEditor", "Return = {0}", "IDtDocumentDataAccessObject");
            }

            return result;
        }
        #endregion
        #region DeleteDocumentStructureEditor
        /// <summary>
        /// 構造エディタを（Delete）削除します
        /// </summary>
        /// <param name="i_documentDataAccessObject">IDtDocumentDataAccessObject</param>
        public static void DeleteDocumentStructureEditor(IDtDocumentDataAccessObject i_documentDataAccessObject)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeleteDocumentStructureEditor", "Argument1 = {0}", i_documentDataAccessObject);
                // Forwards to the document handler's static delete. The object passed in should be
                // one that CreateDocumentStructureEditor returned.
                CDtDocumentHandler.DeleteDocumentStructureEditor(i_documentDataAccessObject);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeleteDocumentStructureEditor");
            }
        }
        #endregion

        #region GetChangeHistoryManager
        /// <summary>
        /// 変更履歴マネージャを取得する
        /// </summary>
        /// <returns>変更履歴マネージャ</returns>
        public CDtChangeHistoryManager GetChangeHistoryManager()
        {
            // Returns the wrapper made in the constructor, without logging. After Dispose it
            // returns null.
            return m_changeIwbHistoryManager;
        }
        #endregion
        
        #region GetDocumentName
        /// <summary>
        /// 文書名を返す
        /// </summary>
        /// <returns>文書名</returns>
        public string GetDocumentName()
        {
            // Starts as an empty string, so the end log has a value even when the handler call
            // throws. The exception still reaches the caller.
            string result = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDocumentName");

                // Throws InvalidOperationException when no binder file is loaded. Otherwise the
                // document handler is built once and rebound to the print settings handler on
                // every call.
                initializeDocumentHandler();

                result = m_documentHandler.GetDocumentName();
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDocumentName",
                                    "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region SetDocumentName
        /// <summary>
        /// 文書名を設定する
        /// </summary>
        /// <param name="i_documentName">文書名</param>
        public void SetDocumentName(string i_documentName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetDocumentName", "Argument1 = {0}", i_documentName);

                initializeDocumentHandler();

                // The name goes straight to the document handler. No history step and no change
                // notice are produced by this method.
                m_documentHandler.SetDocumentName(i_documentName);
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetDocumentName");
            }

            return;
        }
        #endregion

        #region GetRepresentativeDocumentName
        /// <summary>
        /// 代表文書名を返す
        /// </summary>
        /// <returns>代表文書名</returns>
        public string GetRepresentativeDocumentName()
        {
            string result = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetRepresentativeDocumentName");

                // Uses the same lazy setup and rebinding as GetDocumentName; only the handler
                // method differs.
                initializeDocumentHandler();

                result = m_documentHandler.GetRepresentativeDocumentName();
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetRepresentativeDocumentName",
                                    "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region IsNewDocument
        /// <summary>
        /// 白紙から作成された文書ならばtrueを返す
        /// </summary>
        /// <returns>白紙から作成された文書ならばtrue</returns>
        public bool IsNewDocument()
        {
            // Defaults to true, but that value shows only in the end log when IsNewDocument
            // throws. In that case the exception propagates before the return is reached.
            bool isNewDocument = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsNewDocument");

                initializeBinderDataHandler();

                isNewDocument = m_binderDataHandler.IsNewDocument();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsNewDocument",
                                                    "Return = {0}", isNewDocument);
            }

            return isNewDocument;
        }
        #endregion
        
        #region GetOutputPaperCount
        /// <summary>
        /// 印刷用紙数を返す
        /// </summary>
        /// <returns>印刷用紙数</returns>
        public int GetOutputPaperCount()
        {
            int result = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetOutputPaperCount");

                // Builds the view data handler if it is missing, then runs Formalize with the
                // default binder settings and the conflict handler's
                // PrintSettingsOptimizedCompletedEvent. So this one call can also create the print
                // settings, alternative and conflict handlers.
                initializeAndFormalizeViewDataHandler();

                result = m_viewDataHandler.GetOutputPaperCount();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetOutputPaperCount", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetDocumentOutputPaperIDList
        /// <summary>
        /// 文書の印刷用IDを返す
        /// </summary>
        /// <returns>印刷用用紙IDリスト</returns>
        public ReadOnlyCollection<int> GetDocumentOutputPaperIDList()
        {
            ReadOnlyCollection<int> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDocumentOutputPaperIDList");

                // Runs the same formalize step as GetOutputPaperCount before reading the ID list.
                // Formalize runs on every call, not only on the first.
                initializeAndFormalizeViewDataHandler();

                result = m_viewDataHandler.GetDocumentOutputPaperIDList();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDocumentOutputPaperIDList", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region OpenIwb
        /// <summary>
        /// Iwbを開く
        /// </summary>
        /// <param name="i_openBinderFilePath">開く文書のファイルパス</param>
        /// <param name="i_isReadOnlyOpen">読み込みのみ開く場合True</param>
        /// <returns>読込結果</returns>
        public CDtOpenResult OpenIwb(string i_openBinderFilePath, bool i_isReadOnlyOpen)
        {
            CDtOpenResult result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".OpenIwb", "Argument1 = {0} : Argument2 = {1}", i_openBinderFilePath, i_isReadOnlyOpen);

                // The data handler must exist before the open call. If no file had been loaded,
                // the print settings handler is not created here; the next initialize call after
                // the open creates it.
                initializeBinderDataHandler();
                
                // Besides the path and read-only flag, the open call receives this instance's
                // model ID and the default print and binder settings read from the extra data
                // access object.
                result = m_binderDataHandler.OpenIwb(
                                                i_openBinderFilePath,
                                                i_isReadOnlyOpen,
                                                m_modelId,
                                                getDefaultPrintSettings(),
                                                getDefaultBinderSettings());
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".OpenIwb", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region ConvertIwd


        /// <summary>
        /// IWDファイルをIWBファイルに変換して開く
        /// </summary>
        /// <param name="i_openFilePath">開くIWDファイルのパス</param>
        /// <param name="i_openIwdEventHandler">IWDを開く時の確認メッセージ処理用のイベントハンドラ</param>
        /// <returns>開いた結果</returns>
        public CDtIwdConvertResult ConvertIwd(string i_openFilePath, EventHandler<CDtOpenIwdEventArgs> i_openIwdEventHandler)
        {
            CDtIwdConvertResult result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ConvertIwd", "Argument1 = {0} : Argument2 = {1}", i_openFilePath, i_openIwdEventHandler);

                initializeBinderDataHandler();

                // The conversion receives the model ID and the default print settings. The
                // caller's event handler is passed through unchanged.
                result = m_binderDataHandler.ConvertIwd(m_modelId, getDefaultPrintSettings(), i_openFilePath, i_openIwdEventHandler);

                // プリンタの切り替えがあるならSetPrinterNameを呼ぶ。
                if ((result.Result == DtOpenIwdResult.ChangedPrinter)
                    || (result.Result == DtOpenIwdResult.ChangedPrinterAndFailedSetSecurityInfo))
                {
                    // Only the ChangedPrinter and ChangedPrinterAndFailedSetSecurityInfo results
                    // switch the device to result.SelectPrinterName. The change arguments that the
                    // device handler returns are discarded here. The public SetPrinterName also
                    // brackets notifications and takes the conflict lock.
                    initializeDeviceHandler();
                    m_deviceHandler.SetPrinterName(result.SelectPrinterName, m_binderLibrarySettings);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertIwd", "Return = {0}", result);
            }

            return result;
        }
        #endregion 

        #region CreateBinderFile
        /// <summary>
        /// Iwb文書ファイルの生成
        /// </summary>
        /// <param name="i_isAvailableVariable">差し込み印刷文書ならばtrue</param>
        /// <param name="i_documentName">文書名</param>
        /// <param name="i_pdfModel">PDFModel</param>
        /// <param name="i_documentDataAccessObject">文書全体構造（スケルトン）データ</param>
        /// <param name="i_chapterName">章名</param>
        public void CreateBinderFile(
            bool i_isAvailableVariable,
            string i_documentName,
            CDtPDFModel i_pdfModel,
            IDtDocumentDataAccessObject i_documentDataAccessObject,
            string i_chapterName)
        {
            try
            {
                // The PDF model and the structure editor are logged as fixed type names, not as
                // their values.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateBinderFile", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_isAvailableVariable, i_documentName, "CDtPDFModel", "CDtDocumentCompositionEditor", i_chapterName);

                initializeBinderDataHandler();
                
                // The model ID and the default print settings are appended to the caller's five
                // arguments before the data handler builds the file.
                m_binderDataHandler.CreateBinderFile(i_isAvailableVariable, i_documentName, i_pdfModel, i_documentDataAccessObject, m_modelId, getDefaultPrintSettings(), i_chapterName);

                // Orientation optimization is requested only when a PDF model was supplied; a file
                // created with a null model skips it. initializeConflictHandler throws
                // InvalidOperationException if the data handler still exposes no binder file at
                // this point.
                if (i_pdfModel != null)
                {
                    // 印刷の向き最適化を指示する
                    initializeConflictHandler();
                    m_conflictHandler.RequestPaperOrientOptimization();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateBinderFile");
            }
        }
        #endregion

        #region Close
        /// <summary>
        /// Iwbを閉じる
        /// </summary>
        public void Close()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Close");

                // ViewData関連のオブジェクトのDispose
                if (m_viewDataHandler != null)
                {
                    // Only the view data handler is disposed and cleared. The next view call
                    // rebuilds it against whatever file is loaded then. The other cached handlers
                    // keep their current references.
                    m_viewDataHandler.Dispose();
                    m_viewDataHandler = null;
                }

                if (m_binderDataHandler != null)
                {
                    // The data handler is closed but kept, so later calls reuse the same instance
                    // instead of building a new one.
                    m_binderDataHandler.Close();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Close");
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// 上書き保存
        /// </summary>
        /// <param name="i_saveFilePath">保存ファイルパス</param>
        /// <param name="i_saveSettings">保存設定</param>
        /// <param name="i_isExcuteSigning">署名付PDFの設定を反映するか</param>
        public void Save(string i_saveFilePath,
                         CDtSaveSettings i_saveSettings,
                         bool i_isExcuteSigning)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Save", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_saveFilePath, i_saveSettings, i_isExcuteSigning);

                initializeBinderDataHandler();

                // The library settings travel with the save request, together with the path, the
                // save settings and the signing flag.
                m_binderDataHandler.Save(i_saveFilePath, i_saveSettings, i_isExcuteSigning, m_binderLibrarySettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Save");
            }
        }
        #endregion

        #region ChangeOpenFilePath
        /// <summary>
        /// ファイルパス変更
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        public void ChangeOpenFilePath(string i_filePath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ChangeOpenFilePath", "Argument1 = {0}", i_filePath);

                initializeBinderDataHandler();
                
                // Forwards to the data handler after making sure it exists. No other handler is
                // updated and no notice is sent.
                m_binderDataHandler.ChangeOpenFilePath(i_filePath);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeOpenFilePath");
            }
        }
        #endregion

        #region Set & Get

        #region SetClippingPrintableArea
        /// <summary>
        /// プレビュー時の印刷可能領域外＆禁則領域を隠す
        /// </summary>
        /// <param name="i_clippingPrintableArea">印刷可能領域外を隠すならtrue</param>
        public void SetClippingPrintableArea(bool i_clippingPrintableArea)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetClippingPrintableArea", "Argument1 = {0}", i_clippingPrintableArea);

                // true maps to DtClippingMode.PrintableArea and false to DtClippingMode.None.
                // notifyChangedBinderLibrarySettings has a PreviewClippingMode case that sets
                // IsChangedClippingPrintableArea.
                m_binderLibrarySettings.PreviewClippingMode = i_clippingPrintableArea ? DtClippingMode.PrintableArea : DtClippingMode.None;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetClippingPrintableArea");
            }
        }
        #endregion

        #region SetCenterImpose
        /// <summary>
        /// 中綴じ等の位置調整を行うかどうかを設定する
        /// </summary>
        /// <param name="i_isCenterImpose">中綴じ等の位置調整を行うならtrue</param>
        public void SetCenterImpose(bool i_isCenterImpose)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetCenterImpose", "Argument1 = {0}", i_isCenterImpose);

                // Stored on the shared library settings object. The IsCenterImpose case in
                // notifyChangedBinderLibrarySettings maps this property to IsChangedCenterImpose.
                m_binderLibrarySettings.IsCenterImpose = i_isCenterImpose;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetCenterImpose");
            }
        }
        #endregion

        #region SetUseCustomPaper
        /// <summary>
        /// 判型、版面比の設定を変更する場合使用する判型を決定するのに、
        /// 判型プロパティで指定した判型、または特定の判型(A判またはコクヨA判)を使用するかどうかを設定する
        /// </summary>
        /// <param name="i_isUseCustomPaper">判型プロパティで指定した判型、または特定の判型(A判またはコクヨA判)を使用するならtrue</param>
        public void SetUseCustomPaper(bool i_isUseCustomPaper)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetUseCustomPaper", "Argument1 = {0}", i_isUseCustomPaper);

                // true maps to DtCustomPaperMode.Use and false to NotUse. The printer property
                // adaptor reads this value through the lambda set in GetPrinterPropertyAdaptor, so
                // a change made here later is still seen there.
                m_binderLibrarySettings.CustomPaperMode = i_isUseCustomPaper ? DtCustomPaperMode.Use : DtCustomPaperMode.NotUse;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetUseCustomPaper");
            }
        }
        #endregion

        #region SetPaperSizeListToSearch
        /// <summary>
        /// 探索対象の出力用紙サイズIDのリストを、設定する
        /// </summary>
        /// <param name="i_paperSizeListToSearch">探索対象の出力用紙サイズIDのリスト</param>
        public void SetPaperSizeListToSearch(IList<int> i_paperSizeListToSearch)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetPaperSizeListToSearch", "Argument1 = {0}", i_paperSizeListToSearch);

                // The list goes into the library settings. The PaperSizeListToSearch case in
                // notifyChangedBinderLibrarySettings pushes the settings to the device handler
                // through SetOutputPaperToSearch. Because that case calls initializeDeviceHandler,
                // it throws InvalidOperationException when no binder file is loaded.
                m_binderLibrarySettings.SetPaperSizeListToSearch(i_paperSizeListToSearch);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetPaperSizeListToSearch");
            }
        }
        #endregion

        #region GetOriginalDocumentList
        /// <summary>
        /// 原稿ドキュメントのリストを返す
        /// </summary>
        /// <returns>原稿ドキュメントリスト</returns>
        public ReadOnlyCollection<string> GetOriginalDocumentList()
        {
            ReadOnlyCollection<string> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetOriginalDocumentList");

                // Creates the data handler when it is missing; the read-only list comes straight
                // from it.
                initializeBinderDataHandler();

                result = m_binderDataHandler.GetOriginalDocumentList();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetOriginalDocumentList", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region ExportOriginalDocument
        /// <summary>
        /// 原稿ドキュメントファイルを書き出す
        /// </summary>
        /// <param name="i_exportPath">書き出し先</param>
        /// <param name="i_originalDocument">原稿ドキュメント</param>
        public void ExportOriginalDocument(string i_exportPath, string i_originalDocument)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ExportOriginalDocument", "Argument1 = {0} : Argument2 = {1}", i_exportPath, i_originalDocument);
                // Writes the named original document to the export path through the data handler.
                // No history step and no notice follow.
                initializeBinderDataHandler();

                m_binderDataHandler.ExportOriginalDocument(i_exportPath, i_originalDocument);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ExportOriginalDocument");
            }
        }
        #endregion

        #region RemoveOriginalDocument
        /// <summary>
        /// 原稿ドキュメントを削除する
        /// </summary>
        /// <param name="i_originalDocument">原稿ドキュメント</param>
        public void RemoveOriginalDocument(string i_originalDocument)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RemoveOriginalDocument", "Argument1 = {0}", i_originalDocument);

                initializeBinderDataHandler();

                // Removal goes through the data handler only. No history step or change event is
                // produced by this method.
                m_binderDataHandler.RemoveOriginalDocument(i_originalDocument);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RemoveOriginalDocument");
            }
        }
        #endregion

        #region SetOriginalDocument
        /// <summary>
        /// 原稿ドキュメントを格納する
        /// </summary>
        /// <param name="i_originalDocumentPath">原稿ドキュメントパス</param>
        public void SetOriginalDocument(string i_originalDocumentPath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetOriginalDocument", "Argument1 = {0}", i_originalDocumentPath);

                initializeBinderDataHandler();

                // The file at the given path is stored through the data handler. As with removal,
                // no history step or change event is produced here.
                m_binderDataHandler.SetOriginalDocument(i_originalDocumentPath);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetOriginalDocument");
            }
        }
        #endregion
        #endregion

        #region プリンタ切替

        #region GetPrinterName
        /// <summary>
        /// プリンタ名を返す
        /// </summary>
        /// <returns>プリンタ名</returns>
        public string GetPrinterName()
        {
            // Not logged. The device handler is built once, then rebound to the binder file and
            // print settings handler on each call. It throws InvalidOperationException when no
            // binder file is loaded.
            initializeDeviceHandler();

            return m_deviceHandler.GetPrinterName();
        }
        #endregion

        #region IsFailedSetCurrentDeviceName
        /// <summary>
        /// 現在のプリンタデバイスの取得に失敗したか
        /// </summary>
        /// <returns>現在のプリンタデバイスの取得に失敗したか</returns>
        public bool IsFailedSetCurrentDeviceName()
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsFailedSetCurrentDeviceName"));

                initializeDeviceHandler();
                // Read right after the rebinding that initializeDeviceHandler performs. The same
                // check gates the notification in SetPrinterName.
                result = m_deviceHandler.IsFailedSetCurrentDeviceName();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsFailedSetCurrentDeviceName"), "Return = {0}", result);
            }

            return result;
        }
        #endregion
        
        #region SetPrinterName
        /// <summary>
        /// プリンタ名を設定する
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public void SetPrinterName(string i_printerName)
        {
            // Records whether BeginCache ran, so the finally block only closes a bracket that was
            // actually opened.
            bool beginChenge = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetPrinterName", "Argument1 = {0}", i_printerName);

                initializeConflictHandler();

                // The conflict lock serializes printer changes with other callers that take the
                // same lock object: Import, InsertNoDocumentPage, InsertNewChapterForImport,
                // SetPrintTemplate and SetPrintTemplateForImport.
                lock (m_conflictHandler.ResolveConflictLockObject)
                {
                    try
                    {
                        initializeDeviceHandler();
                        // BeginCache opens a notification bracket on the controller. The flag is
                        // set only afterwards, so an exception inside BeginCache leaves EndCache
                        // uncalled.
                        NotifyController.BeginCache();
                        beginChenge = true;

                        // The device handler switches printers using the shared library settings
                        // and returns the change arguments that describe the switch.
                        var changableIwbEventArg = m_deviceHandler.SetPrinterName(i_printerName, m_binderLibrarySettings);

                        // A notice goes out only when the new current device name was set
                        // successfully. On failure the change arguments are dropped and
                        // subscribers hear nothing.
                        if (!m_deviceHandler.IsFailedSetCurrentDeviceName())
                        {
                            NotifyController.TryNotify(changableIwbEventArg);
                        }

                        // The return inside the lock runs the inner finally first, which closes
                        // the bracket. The lock is then released, and the outer finally writes the
                        // end log.
                        return;
                    }
                    finally
                    {
                        if (beginChenge)
                        {
                            NotifyController.EndCache();
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetPrinterName");
            }
        }
        #endregion

        #region GetDriverName
        /// <summary>
        /// 設定ドライバ名が、変更されていればドライバ名を返す
        /// </summary>
        /// <returns>ドライバ名</returns>
        public string GetDriverName()
        {
            // Returns the data handler's driver name without logging. The data handler is created
            // first if it is missing.
            initializeBinderDataHandler();

            return m_binderDataHandler.GetDriverName();
        }
        #endregion

        #region DeviceSettingsChange
        /// <summary>
        /// Iwb側でデバイスとして使用しているもの、をデバイスの設定(Windows既定等)につける処理 
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_driverName">ドライバ名</param>
        public void DeviceSettingsChange(string i_printerName, string i_driverName)
        {
            try
            {
                // Only the printer name is logged; the driver name is not.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeviceSettingsChange", "Argument1 = {0}", i_printerName);

                // Reads the current device directly from BinderFile, with no initialize helper
                // first, so a loaded binder file is required before this call.
                var oldPrinterName = BinderFile.CurrentDevice.Name;
                var oldDriverName = BinderFile.CurrentDevice.DriverName;

                // When either name is null, nothing happens. Example: the stored device is printer
                // P1 with driver D1. A call with P1 and D2 goes to SetPrinterName, and so does p1
                // with D1, because string.Equals compares ordinally and case-sensitively. A call
                // with P1 and D1 only writes the same name back, with no lock and no notice.
                if (i_printerName != null
                     && i_driverName != null)
                {
                    // プリンタ名やドライバ名が異なれば
                    if ( !i_printerName.Equals(oldPrinterName)
                        || !i_driverName.Equals(oldDriverName) )
                    {
                        // 変更があるはずなので、SetPrinterNameを呼び出す
                        SetPrinterName(i_printerName);
                    }
                    else
                    {
                        // PrimterNameを設定
                        BinderFile.CurrentDevice.Name = i_printerName;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeviceSettingsChange");
            }
        }
        #endregion

        #region CanReadDevMode
        /// <summary>
        /// 保存されているデバイスドライバ情報で、印刷が可能かを返す
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>印刷が可能ならばTrue</returns>
        public bool CanReadDevMode(string i_printerName)
        {
            var result = false;
            
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CanReadDevMode", "Argument1 = {0}", i_printerName);
                
                // The device handler is initialized even in application mode, so this still throws
                // InvalidOperationException when no binder file is loaded. GetPrintMode also
                // builds the print settings handler.
                initializeDeviceHandler();

                // Only driver mode checks the stored DevMode against the printer. Application mode
                // reports true without asking the device handler.
                if (GetPrintMode() == DtPrintMode.DriverMode)
                {
                    result = m_deviceHandler.CanReadDevMode(i_printerName);
                }
                else
                {
                    // 汎用モードの場合、チェックしない
                    result = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CanReadDevMode", "Return = {0}", result);
            }

            return result;
        }
        #endregion


        #region IsValidDevMode

        /// <summary>
        /// 保存されているデバイスドライバ情報が正しいかを返す
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>印刷が可能ならばTrue</returns>
        public bool IsValidDevMode(string i_printerName)
        {
            bool result = false;

            try
            {
                // Logs with GetType().Name, so a derived class shows its own name in the start and
                // end entries.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("IsValidDevMode"), "Argument1 = {0}", i_printerName);

                initializeDeviceHandler();

                // There is no print mode check here, unlike CanReadDevMode; the device handler
                // decides for the given printer in every mode.
                result = m_deviceHandler.IsValidDevMode(i_printerName);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("IsValidDevMode"), "Return = {0}", result);
            }

            return result;
        }

        #endregion

        #region DeleteDevMode
        /// <summary>
        /// DevModeを削除する(未登録状態にして保存する準備)
        /// </summary>
        public void DeleteDevMode()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("DeleteDevMode"));

                initializeDeviceHandler();

                // Forwards to the device handler only. No notice or history step follows in this
                // method.
                m_deviceHandler.DeleteDevMode();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("DeleteDevMode"), "Return = {0}");
            }
        }
        #endregion

        #region IsNeedRestorePrinterInfo
        /// <summary>
        /// 変更のあるプロパティがあり、かつ印刷可能なDevModeである
        /// </summary>
        /// <returns>プリンタ情報から印刷情報を取得する必要があるか</returns>
        public bool IsNeedRestorePrinterInfo()
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsNeedRestorePrinterInfo");
                
                // In application mode a restore is needed unless both the document's stored driver and
                // the currently named printer's driver are XPS. For example, document XPS and
                // printer XPS gives false, document XPS and printer non-XPS gives true, and any
                // non-XPS document gives true.
                if (GetPrintMode() == DtPrintMode.ApplicationMode)
                {
                    if (GetDriverType() == DtDeviceDriverType.Xps)
                    {
                        if (CDtDeviceUtility.GetDriverType(GetPrinterName()) != DtDeviceDriverType.Xps)
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        result = true;
                    }
                }
                else 
                {
                    // In driver mode a restore is needed when the stored DevMode cannot be read
                    // for the current printer. A CDtDeviceException from that check is logged and
                    // treated as "no restore needed" instead of being passed to the caller.
                    try
                    {
                        // CanReadDevMode reads the print mode again and, in driver mode, asks the
                        // device handler about the printer that GetPrinterName reports. Exceptions
                        // of any type other than CDtDeviceException still reach the caller.
                        if (!CanReadDevMode(GetPrinterName()))
                        {
                            result = true;
                        }
                    }
                    catch (CDtDeviceException e)
                    {
                        CDtDefines.LOGGER.LogErrorException(e);
                        result = false;
                    }
                } 
            }
            finally 
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsNeedRestorePrinterInfo", "Return = {0}", result);
            }

            return result;
        }
        #endregion
        #endregion

        #region ClearPaperSizeInformation
        /// <summary>
        /// 作成印刷物の情報から用紙サイズに関する情報だけを削除する
        /// </summary>
        public static void ClearPaperSizeInformation()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ClearPaperSizeInformation");
                
                // Static forward that touches no instance state of this class.
                CDtBinderDataHandler.ClearPaperSizeInformation();
            }
            finally 
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ClearPaperSizeInformation");
            }
        }
        #endregion

        #region ComplementPrinterRelatedInformation
        /// <summary>
        /// 作成印刷物(ドキュメント)の出力用紙を算出する（初回印刷物生成直後の用紙表示のため）
        /// </summary>
        public void ComplementPrinterRelatedInformation()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ComplementPrinterRelatedInformation");

                initializeBinderDataHandler();
                
                // Forwards to the data handler after making sure it exists. No notice is sent from
                // here.
                m_binderDataHandler.ComplementPrinterRelatedInformation();
            }
            finally 
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ComplementPrinterRelatedInformation");
            }
        }
        #endregion

        #region ReleasePrinterResource
        /// <summary>
        /// プリンタリソースを解放する
        /// </summary>
        public void ReleasePrinterResource()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ReleasePrinterResource"));

                initializeDeviceHandler();
                // Print makes the same call after each print run.
                m_deviceHandler.ReleasePrinterResource();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ReleasePrinterResource"), "Return = {0}");
            }

            return;
        }
        #endregion

        #region CanConvertFile
        /// <summary>
        /// ファイルが挿入可能かをチェックする
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>挿入可能な場合はtrue</returns>
        public static bool CanConvertFile(string i_filePath)
        {
            // Static and not logged. The import handler decides from the file path, which is the
            // only input.
            return CDtImportHandler.CanConvertFile(i_filePath);
        }
        #endregion

        #region PrepareImport
        /// <summary>
        /// ファイルの挿入処理の準備をする
        /// </summary>
        /// <param name="i_insertChapterIndex">挿入位置を示したChapter</param>
        /// <param name="i_isStopNotify">表示更新通知を止めるかどうか</param>
        /// <param name="i_updateViewCallback">ビュー更新用のコールバック</param>
        /// <param name="i_updateImportCompletedEventHandler">インポート完了通知を受け取るイベントハンドラ</param>
        /// <param name="i_viewUpdaterExceptionEventHandler">ビュー更新時に発生した例外を受け取るイベントハンドラ</param>
        public void PrepareImport(int i_insertChapterIndex,
                                    bool i_isStopNotify, 
                                    ImportUpdateViewCallback i_updateViewCallback,
                                    EventHandler i_updateImportCompletedEventHandler,
                                    EventHandler<CDtOccurredExceptionEventArgs> i_viewUpdaterExceptionEventHandler)
        {
            // The import handler is created on first use with the current binder file and the
            // default print settings. Its change event is routed into NotifyController.
            initializeImportHandler();

            // When notifications are stopped, no callback is stored and no view updater is
            // attached. A callback stored by an earlier PrepareImport stays in place. The import
            // itself is still prepared below.
            if (!i_isStopNotify)
            {
                // ビュー更新用コールバックを設定
                m_updateViewCallback = i_updateViewCallback;

                // ビューデータハンドラを取得
                if (m_viewDataHandler == null)
                {
                    // An existing view data handler is reused without a new formalize step; only a
                    // missing one is created and formalized.
                    initializeAndFormalizeViewDataHandler();
                }

                // The view updater receives the view data handler together with the caller's
                // completion and exception handlers.
                m_importHandler.SetViewUpdater(m_viewDataHandler, i_updateImportCompletedEventHandler, i_viewUpdaterExceptionEventHandler);
            }

            // Runs in both cases, with the insert chapter index as given.
            m_importHandler.PrepareImport(i_insertChapterIndex);
        }
        #endregion

        #region ClearupImport
        /// <summary>
        /// ファイルの挿入処理のクリーンアップをする
        /// </summary>
        public void ClearupImport()
        {
            if (m_importHandler != null)
            {
                // A no-op when the import handler has not been created, so calling it without a
                // prepared import is harmless.
                m_importHandler.ClearupImport();
            }
        }
        #endregion

        #region GetImportImageSize
        /// <summary>
        /// 取り込み画像サイズを返す
        /// </summary>
        /// <param name="i_defaultImportImageSize">取り込み画像サイズ（既定値）</param>
        /// <returns>取り込み画像サイズ</returns>
        public Size GetImportImageSize(Size i_defaultImportImageSize)
        {

            // 判型、ページを印刷用紙に合わせるで
            // 取り込み画像サイズを取得する
            initializePrintSettingsHandler();

            // The size is computed from the document print settings and the caller's default. The
            // print settings handler is needed, so this throws InvalidOperationException without a
            // binder file.
            return CDtImportHandler.GetImportImageSize(
                m_printSettingsHandler.GetDocumentPrintSettings(),
                i_defaultImportImageSize);
        }
        #endregion

        #region Import
        /// <summary>
        /// ファイルを挿入する
        /// </summary>
        /// <param name="i_importFile">取込ファイル情報</param>
        /// <param name="i_fileTemporaryFolder">生成ファイルの保出し先（フォルダ）</param>
        /// <param name="i_isGroupStart">グルーピングの開始</param>
        /// <param name="i_isForPrint">印刷用ならtrue</param>
        /// <returns>取込ファイル情報</returns>
        public CDtImportFile Import(CDtImportFile i_importFile, string i_fileTemporaryFolder, bool i_isGroupStart, bool i_isForPrint)
        {
            initializeImportHandler();

            // The file is imported before the lock is taken. Only the orientation step below is
            // serialized with the other holders of the conflict lock.
            CDtImportFile result = m_importHandler.Import(i_importFile, i_fileTemporaryFolder, i_isGroupStart, i_isForPrint);

            initializeConflictHandler();
            lock (m_conflictHandler.ResolveConflictLockObject)
            {
                // The nullable flag selects the case. null means no import template was chosen.
                // true means a preset or auto-orient template. false means a template that is
                // neither. Example: after SetPrintTemplateForImport with IsPreset false and
                // IsAutoPaperOrient true, the flag is true, so orientation is optimized after
                // every import.
                if (m_importHandler.IsAutoPaperOrientPrintTemplate == null)
                {
                    // 競合解決をしていない場合、デバイスの取得状態を反映してから、印刷の向きを最適化する
                    if (!m_conflictHandler.IsExecutedResolveConflict)
                    {
                        // Before the first conflict resolution, the device settings are reflected
                        // into the conflict handler, so the optimization runs only after that
                        // step.
                        m_conflictHandler.ReflectDeviceSettings();
                    }

                    optimizePaperOrientForImport();
                }
                else if (m_importHandler.IsAutoPaperOrientPrintTemplate == true)
                {
                    optimizePaperOrientForImport();
                }
                else if (m_importHandler.IsAutoPaperOrientPrintTemplate == false)
                {
                    initializePrintSettingsHandler();

                    // With a template that is neither preset nor auto-orient, orientation is
                    // optimized only when the document's PaperOrient value is 0 (None). Any other
                    // value keeps the current orientation. The value is unboxed with an int cast,
                    // which a boxed DtPaperOrient allows; any other boxed type makes the cast
                    // throw InvalidCastException.
                    if ((int)m_printSettingsHandler.GetDocumentValue(DtAttribute.PaperOrient) == 0)
                    {
                        optimizePaperOrientForImport();
                    }
                }

                // WaitOne(0) tests the event without blocking. The event is set only while still
                // unsignaled, and once set it stays set for all later imports.
                if (!m_importFirstPageAddEvent.WaitOne(0))
                {
                    m_importFirstPageAddEvent.Set();
                }
            }

            return result;
        }
        #endregion

        #region Import(複数ファイル)
        /// <summary>
        /// ファイルを挿入する
        /// </summary>
        /// <param name="i_insertData">挿入情報</param>
        /// <param name="i_cancelToken">処理キャンセル</param>
        public void Import(CDtInsertPagesParam i_insertData, CancellationToken i_cancelToken)
        {
            initializeImportHandler();
            // The multi-file import goes straight to the import handler with the cancellation
            // token. It takes no conflict lock, runs no orientation step and does not set the
            // first-page event.
            m_importHandler.Import(i_insertData, i_cancelToken);
        }
        #endregion

        #region PreImportOriginalFile
        /// <summary>
        /// ファイルを全ページ数の取得のために読み込む
        /// </summary>
        /// <param name="i_importFile">取込ファイル情報</param>
        /// <param name="i_fileTemporaryFolder">生成ファイルの保出し先（フォルダ）</param>
        /// <param name="i_cancelToken">処理キャンセル</param>
        public void PreImportOriginalFile(CDtImportFile i_importFile, string i_fileTemporaryFolder, CancellationToken i_cancelToken)
        {
            initializeImportHandler();
            // Forwards with the cancellation token. No conflict lock, orientation step or
            // first-page event is involved.
            m_importHandler.PreImportOriginalFile(i_importFile, i_fileTemporaryFolder, i_cancelToken);
        }
        #endregion

        #region InsertNoDocumentPage
        /// <summary>
        /// 白紙ページを挿入する
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_pageNo">ページ番号</param>
        /// <param name="i_pageWidth">ページ幅</param>
        /// <param name="i_pageHeight">ページ高さ</param>
        public void InsertNoDocumentPage(int i_chapterIndex, int i_pageIndex, int i_pageNo, int i_pageWidth, int i_pageHeight)
        {
            initializeConflictHandler();
            // The whole insert runs under the conflict lock, so the optimization and the event
            // signal happen in the same critical section as the insert.
            lock (m_conflictHandler.ResolveConflictLockObject)
            {
                initializeImportHandler();
                m_importHandler.InsertNoDocumentPage(i_chapterIndex, i_pageIndex, i_pageNo, i_pageWidth, i_pageHeight);

                // Only a blank page at chapter 0, page 0 can trigger optimization, and only after
                // conflicts have been resolved. Example: (0, 0) after resolution optimizes. (0, 3)
                // or (1, 0) never does, and neither does (0, 0) before resolution.
                if (i_chapterIndex == 0 && i_pageIndex == 0)
                {
                    // 先頭への白紙挿入時、競合解決済みならば印刷の向き最適化を行う
                    initializeConflictHandler();
                    if (m_conflictHandler.IsExecutedResolveConflict)
                    {
                        optimizePaperOrientForImport();
                    }
                }

                // As in Import, the first-page event is set once and left signaled.
                if (!m_importFirstPageAddEvent.WaitOne(0))
                {
                    m_importFirstPageAddEvent.Set();
                }
            }
        }
        #endregion

        #region InsertNewChapterForImport
        /// <summary>
        /// 挿入対象の章の後に新規章を挿入する
        /// </summary>
        /// <param name="i_toChapterIndex">挿入対象の章のインデックス</param>
        /// <param name="i_chapterName">章名</param>
        public void InsertNewChapterForImport(int i_toChapterIndex, string i_chapterName)
        {
            initializeConflictHandler();
            // Chapter insertion takes the conflict lock but runs no orientation step and does not
            // set the first-page event. SetImportProcessNotify with INSERT_NEW_CHAPTER is what
            // sets it.
            lock (m_conflictHandler.ResolveConflictLockObject)
            {
                initializeImportHandler();

                m_importHandler.InsertNewChapterForImport(i_toChapterIndex, i_chapterName);
            }
        }
        #endregion

        #region SetImportProcessNotify
        /// <summary>
        /// インポート処理到達位置通知設定
        /// </summary>
        /// <param name="i_notify">到達位置通知</param>
        /// <param name="i_data">データ</param>
        public void SetImportProcessNotify(DtImportProcessNotify i_notify, object i_data)
        {
            initializeImportHandler();
            // Every notice reaches the view updater before the event check below.
            m_importHandler.SetImportProcessNotifyToViewUpdater(i_notify, i_data);

            // Only INSERT_NEW_CHAPTER and INSERT_TO_CHAPTER set the first-page event. Any other
            // notice leaves the event as it is.
            if ((i_notify == DtImportProcessNotify.INSERT_NEW_CHAPTER)
                || (i_notify == DtImportProcessNotify.INSERT_TO_CHAPTER))
            {
                if (!m_importFirstPageAddEvent.WaitOne(0))
                {
                    m_importFirstPageAddEvent.Set();
                }
            }
        }
        #endregion

        #region SetPrintTemplateForImport
        /// <summary>
        /// 挿入ファイル用の設定として、印刷テンプレートを設定する
        /// 
        /// 指定したファイル名で、印刷テンプレートファイルを取得し、挿入用印刷の向き最適化の
        /// 挿入用印刷物テンプレート（プレセットか自動設定）判断をするための値をセットする
        /// </summary>
        /// <param name="i_printTemplateFileName">印刷物テンプレートのファイル名</param>
        /// <returns>
        /// TRUE = 印刷物テンプレ読み込み成功
        /// FALSE = 印刷物テンプレ読み込み失敗
        /// </returns>
        public bool SetPrintTemplateForImport(string i_printTemplateFileName)
        {
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetPrintTemplateForImport", "Argument1 = {0}", i_printTemplateFileName);

                // Because IsNullOrEmpty is used, an empty name also throws ArgumentNullException
                // rather than ArgumentException.
                if (string.IsNullOrEmpty(i_printTemplateFileName))
                {
                    throw new ArgumentNullException("i_printTemplateFileName");
                }

                CDtPrintTemplate printTemplate = null;
                
                // 印刷物テンプレを読み込む、失敗した場合は例外が発生しているはずなので、それを受ける
                try
                {
                    // getPrintTemplate turns any failure other than OutOfMemoryException into
                    // CDtCannotReadTemplateException. Catching it here leaves printTemplate null,
                    // so the method returns false and changes no setting. OutOfMemoryException
                    // still propagates.
                    printTemplate = getPrintTemplate(i_printTemplateFileName, DtGetTemplateItemMode.Print);
                }
                catch (CDtCannotReadTemplateException)
                {
                   // 読み込み失敗    
                }
                    
                if (printTemplate != null)
                {
                    result = true;

                    // 読み込んだ印刷物テンプレから設定を取得
                    initializePrintSettingsHandler();

                    // The template's settings are wrapped in a new CDtPrintSettings before they
                    // are handed to the print settings handler.
                    var printTemplatePrintSettings = new CDtPrintSettings(printTemplate.PrintSettings);
                    initializeConflictHandler();

                    // Only the print settings update runs under the conflict lock. The import and
                    // conflict flags below are set after the lock is released.
                    lock (m_conflictHandler.ResolveConflictLockObject)
                    {
                        m_printSettingsHandler.SetPrintTemplate(
                            printTemplatePrintSettings, 
                            printTemplate.IsPreset,
                            printTemplate.IsAutoPaperOrient);
                    }

                    initializeImportHandler();
                    var isPreset = false;

                    // Either flag is enough. Example: IsPreset false and IsAutoPaperOrient true
                    // gives true, so Import optimizes orientation unconditionally. Both false
                    // gives false, and Import then optimizes only while the document's PaperOrient
                    // value is 0.
                    if (printTemplate.IsPreset
                        || printTemplate.IsAutoPaperOrient)
                    {
                        isPreset = true;
                    }

                    // The import handler and the conflict handler receive the same value.
                    // CancelAllPrintSettings clears both back to null.
                    m_importHandler.IsAutoPaperOrientPrintTemplate = isPreset;
                    m_conflictHandler.SetIsAutoPaperOrintPrintTemplateByImport(isPreset);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetPrintTemplateForImport", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region ConvertImportFile
        /// <summary>
        /// 取込ファイルを変換する
        /// </summary>
        /// <param name="i_importFile">取込ファイル情報</param>
        /// <param name="i_fileTemporaryFolder">生成ファイルの保出し先（フォルダ）</param>
        /// <param name="i_changeToStamp">画像をスタンプに変換する</param>
        /// <param name="i_authorName">作者名</param>
        /// <param name="i_maxImageSize">取り込み最大サイズ</param>
        /// <param name="i_convertToPdf">PDF画像に変換する場合はTrue</param>
        /// <param name="i_timeoutCallback">タイムアウトコールバック</param>
        /// <returns>変換後取込ファイル情報</returns>
        public static CDtImportFile ConvertImportFile(
            CDtImportFile i_importFile,
            string i_fileTemporaryFolder,
            bool i_changeToStamp,
            string i_authorName,
            Size? i_maxImageSize,
            bool i_convertToPdf,
            ImportTimeoutCallback i_timeoutCallback)
        {
            // The default print settings are read through CDtPrintSettingsUtility on every call,
            // not from an instance's extra data access object. That is why this static works
            // without an open document.
            var printSettings = CDtPrintSettingsUtility.ReadDefaultPrintSettings();

            return CDtImportHandler.ConvertImportFile(
                i_importFile,
                i_fileTemporaryFolder,
                i_changeToStamp,
                printSettings,
                i_authorName,
                i_maxImageSize,
                i_convertToPdf,
                i_timeoutCallback);
        }
        #endregion

        #region ConvertImportFileForImage
        /// <summary>
        /// 画像ファイルをPDFファイルに変換を行う
        /// </summary>
        /// <param name="i_importFile">画像ファイル</param>
        /// <param name="i_fileTemporaryFolder">テンポラリフォルダ</param>
        /// <param name="i_maxImageSize">画像の最大サイズ</param>
        /// <param name="i_convertToPdf">画像のPDF化の可否</param>
        /// <param name="i_filterType">フィルタータイプ</param>
        /// <param name="i_qFactor">品質係数</param>
        /// <returns>PDFファイルのインポートファイル</returns>
        public static CDtImportFile ConvertImportFileForImage(
            CDtImportFile i_importFile,
            string i_fileTemporaryFolder,
            Size? i_maxImageSize,
            bool i_convertToPdf,
            DtPDFFilterType i_filterType,
            int i_qFactor)
        {
            // Static forward. No print settings are read, unlike ConvertImportFile.
            return CDtImportHandler.ConvertImportFileForImage(i_importFile, i_fileTemporaryFolder, i_maxImageSize, i_convertToPdf, i_filterType, i_qFactor);

        }
        #endregion

        #region GetImportablePageSizes
        /// <summary>
        /// 挿入可能なページサイズのリストを取得する
        /// </summary>
        /// <param name="i_importFile">取込ファイル情報</param>
        /// <param name="i_cancelToken">処理キャンセル</param>
        /// <returns>挿入可能なページサイズの判定結果</returns>
        public static CDtImportablePageSizesResult GetImportablePageSizes(string i_importFile, CancellationToken i_cancelToken)
        {
            // Static forward. The token lets the caller cancel the page size check.
            return CDtImportHandler.GetImportablePageSizes(i_importFile, i_cancelToken);
        }
        #endregion

        #region GetImportFileType
        /// <summary>
        /// ファイルの種類を取得する
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>ファイルの種類</returns>
        public static DtImportFileType GetImportFileType(string i_filePath)
        {
            // Static forward keyed only by the file path.
            return CDtImportHandler.GetImportFileType(i_filePath);
        }
        #endregion

        #region NotifyViewUpdateCompletedForBackgroundImport
        /// <summary>
        /// 挿入途中で作成したビューの更新完了通知
        /// </summary>
        public void NotifyViewUpdateCompletedForBackgroundImport()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".NotifyViewUpdateCompletedForBackgroundImport");

                // A no-op when no view data handler exists, for example after Close has released
                // it.
                if (m_viewDataHandler != null)
                {
                    m_viewDataHandler.NotifyViewUpdateCompletedForBackgroundImport();
                }
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".NotifyViewUpdateCompletedForBackgroundImport");
            }

            return;
        }
        #endregion

        #region Print
        /// <summary>
        /// 印刷を実行する
        /// </summary>
        /// <param name="i_printProcessInfo">印刷実施情報</param>
        /// <param name="i_cancellationToken">処理を継続するかどうかの判別に使用するトークン</param>
        /// <returns>印刷結果</returns>
        public CDtOutputResult Print(CDtPrintProcessInfo i_printProcessInfo, CancellationToken i_cancellationToken)
        {
            // Builds the conflict, variable, print settings and output handlers first if any is
            // missing, then the print handler over them.
            initializeOutputPrintHandler();

            CDtOutputResult result = m_outputPrintHandler.Print(i_printProcessInfo, i_cancellationToken);
            // 印刷終了時がDC解放タイミング
            initializeDeviceHandler();
            // The printer resource is released once the print call has returned.
            m_deviceHandler.ReleasePrinterResource();

            return result;
        }
        #endregion

        #region ExportPdf
        /// <summary>
        /// PDF形式で文書を出力する
        /// </summary>
        /// <param name="i_exportSettings">PDF出力設定</param>
        /// <returns>印刷結果</returns>
        public CDtExportPdfResult ExportPdf(CDtExportPdfSettings i_exportSettings)
        {
            initializeOutputPrintHandler();
            initializeOutputPdfHandler();

            // The PDF export needs the print handler's PrintDevice. So the whole print handler
            // chain, including the conflict and variable handlers, is built even though nothing is
            // printed.
            return m_outputPdfHandler.ExportPdf(i_exportSettings, m_outputPrintHandler.PrintDevice);
        }
        #endregion

        #region ExportWord
        /// <summary>
        /// Word形式で文書を出力する
        /// </summary>
        /// <param name="i_exportSettings">Word出力設定</param>
        /// <returns>印刷結果</returns>
        public CDtExportWordResult ExportWord(CDtExportWordSettings i_exportSettings)
        {
            initializeOutputOfficeHandler();

            // Shares m_outputHandler with the other output handlers. FinalizePrint disposes this
            // handler and clears the field.
            return m_outputOfficeHandler.ExportWord(i_exportSettings);
        }
        #endregion

        #region ExportExcel
        /// <summary>
        /// Excel形式で文書を出力する
        /// </summary>
        /// <param name="i_exportSettings">Excel出力設定</param>
        /// <returns>印刷結果</returns>
        public CDtExportExcelResult ExportExcel(CDtExportExcelSettings i_exportSettings)
        {
            initializeOutputOfficeHandler();

            // Uses the same office handler instance as ExportWord.
            return m_outputOfficeHandler.ExportExcel(i_exportSettings);
        }
        #endregion

        #region ExportTiff
        /// <summary>
        /// TIFF形式で文書を出力する
        /// </summary>
        /// <param name="i_exportSettings">TIFF出力設定</param>
        /// <returns>印刷結果</returns>
        public CDtExportTiffResult ExportTiff(CDtExportTiffSettings i_exportSettings)
        {
            initializeOutputImageHandler();

            // One image handler serves both TIFF and JPEG export. FinalizePrint releases it.
            return m_outputImageHandler.ExportTiff(i_exportSettings);
        }
        #endregion

        #region ExportJpeg
        /// <summary>
        /// JPEG形式で文書を出力する
        /// </summary>
        /// <param name="i_exportSettings">JPEG出力設定</param>
        /// <returns>印刷結果</returns>
        public CDtExportJpegResult ExportJpeg(CDtExportJpegSettings i_exportSettings)
        {
            initializeOutputImageHandler();

            // Uses the same image handler instance as ExportTiff.
            return m_outputImageHandler.ExportJpeg(i_exportSettings);
        }
        #endregion

        #region GetPrinterPropertyAdaptor
        /// <summary>
        /// 印刷部数、用紙サイズ等の設定を行うCDtPrinterPropertyAdaptorを返す。
        /// </summary>
        /// <param name="i_taskScheduler">モデル用タスクスケジューラ</param>
        /// <returns>CDtPrinterPropertyAdaptor</returns>
        public CDtPrinterPropertyAdaptor GetPrinterPropertyAdaptor(CDtModelTaskScheduler i_taskScheduler)
        {
            CDtPrinterPropertyAdaptor result = null;

            initializeOutputPrintHandler();
            
            // initializeOutputPrintHandler either creates the handler or throws, so this branch is
            // taken whenever the call gets this far.
            if (m_outputPrintHandler != null)
            {
                result = m_outputPrintHandler.GetPrinterPropertyAdaptor(i_taskScheduler);
                // The lambda captures this instance and reads CustomPaperMode each time it runs.
                // Changes made through SetUseCustomPaper after this call are therefore still seen
                // by the adaptor.
                result.GetCustomPaperModeHandler = () => { return m_binderLibrarySettings.CustomPaperMode; };
            }

            return result;
        }
        #endregion

        #region IsChangeDevmodeNecessary
        /// <summary>
        /// 変更したDevModeを書き戻す必要があるかどうか
        /// </summary>
        /// <returns>変更したDevModeの状態</returns>
        public DtChangeDevModeStatus IsChangeDevmodeNecessary()
        {
            initializeOutputPrintHandler();

            // Answered by the print handler, which is built with its dependencies if it is
            // missing.
            return m_outputPrintHandler.IsChangeDevmodeNecessary();
        }
        #endregion

        #region ChangeDevModeFromPrinterProperty
        /// <summary>
        /// プリンタプロパティコントロールから呼びだして変更したDevModeをDevmodeのポインタに書戻す
        /// </summary>
        public void ChangeDevModeFromPrinterProperty()
        {
            initializeOutputPrintHandler();

            // Writes back through the print handler. No history step or notice is produced here;
            // FinalizePrint handles the print run's change arguments.
            m_outputPrintHandler.ChangeDevModeFromPrinterProperty();
        }
        #endregion

        #region verifyDepartmentAccount
        /// <summary>
        /// 部門情報（部門管理ID、PIN）の照合をする
        /// </summary>
        /// <param name="i_accountID">部門管理ID</param>
        /// <param name="i_passWord">PIN</param>
        /// <returns>照合の結果</returns>
        public bool VerifyDepartmentAccount(string i_accountID, string i_passWord)
        {
            initializeOutputPrintHandler();

            // Forwards both values to the print handler for checking. SetDepartmentAccount is the
            // separate call that sets them.
            return m_outputPrintHandler.VerifyDepartmentAccount(i_accountID, i_passWord);
        }
        #endregion

        #region SetDepartmentAccount
        /// <summary>
        /// 部門情報（部門管理ID、PIN）をセットする
        /// </summary>
        /// <param name="i_accountID">部門管理ID</param>
        /// <param name="i_passWord">PIN</param>
        public void SetDepartmentAccount(string i_accountID, string i_passWord)
        {
            initializeOutputPrintHandler();

            m_outputPrintHandler.SetDepartmentAccount(i_accountID, i_passWord);
        }
        #endregion

        #region ApplyOutputPrintConflict

        /// <summary>
        /// 出力印刷に特有のConflictソースを反映する
        /// </summary>
        /// <param name="i_printTemplateName">適用する印刷テンプレート名(nullまたは空の場合、印刷テンプレートは適用しない)</param>
        /// <returns>印刷テンプレート競合を解決したか</returns>
        public bool ApplyOutputPrintConflict(string i_printTemplateName)
        {
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ApplyOutputPrintConflict", "Argument1 = {0}", i_printTemplateName);

                initializeOutputPrintHandler();
                initializeImportHandler();

                // The flag is cleared before anything else. A null or empty name, or a template
                // that fails to load, therefore leaves Import without a template choice.
                m_importHandler.IsAutoPaperOrientPrintTemplate = null;
                CDtPrintTemplate printTemplate = null;

                // 印刷物テンプレ名が指定されている場合、印刷物テンプレを取得する
                if (!string.IsNullOrEmpty(i_printTemplateName))
                {
                    // getPrintTemplate throws CDtCannotReadTemplateException when the template
                    // cannot be read. Unlike in SetPrintTemplateForImport, it is not caught here
                    // and reaches the caller after the end log.
                    printTemplate = getPrintTemplate(i_printTemplateName, DtGetTemplateItemMode.Print);
                }

                result = m_outputPrintHandler.ApplyOutputPrintConflict(printTemplate);
                if (printTemplate != null)
                {
                    // The import flag is set only after the conflict has been applied. The
                    // conflict handler's own import flag is not updated here, while
                    // SetPrintTemplateForImport sets both.
                    m_importHandler.IsAutoPaperOrientPrintTemplate = (printTemplate.IsPreset || printTemplate.IsAutoPaperOrient);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ApplyOutputPrintConflict", "Return = {0}", result);
            }

            return result;
        }
        
        #endregion

        #region InitializePrint
        /// <summary>
        /// 印刷初期化
        /// </summary>
        /// <param name="i_resetLayout">全ページのレイアウト再生成フラグ</param>
        /// <param name="i_isCheckVariablePrint">差し込み印刷の可否をチェックするならtrue</param>
        /// <param name="i_isCommandLinePrint">コマンドライン印刷ならtrue</param>
        /// <returns>印刷初期化結果</returns>
        public CDtOutputInitializeResult InitializePrint(bool i_resetLayout, bool i_isCheckVariablePrint, bool i_isCommandLinePrint)
        {
            initializeOutputPrintHandler();

            // The three flags go to the print handler unchanged.
            return m_outputPrintHandler.InitializePrint(i_resetLayout, i_isCheckVariablePrint, i_isCommandLinePrint);
        }
        #endregion

        #region FinalizePrint
        /// <summary>
        /// 文書更新後処理
        /// </summary>
        public void FinalizePrint()
        {
            // When the print handler was never created, this block is skipped, but the other
            // output handlers below are still released.
            if (m_outputPrintHandler != null)
            {
                // A pending driver mode change is applied before the change arguments are
                // examined.
                if (m_outputPrintHandler.IsChangedDriverMode)
                {
                    m_outputPrintHandler.ChangeDriverMode();
                }

                // When the print run produced change arguments, the history goes up one step and
                // the arguments go out through NotifyController. No BeginCache bracket surrounds
                // this notice.
                if (m_outputPrintHandler.PrintChangeEventArgs != null)
                {
                    // 変更履歴の増加
                    IncrementHistory();

                    // 変更イベント発行
                    NotifyController.TryNotify(m_outputPrintHandler.PrintChangeEventArgs);
                }

                // FinalizePrint runs before Dispose, and the field is cleared afterwards, so the
                // next print or export call builds a new print handler.
                m_outputPrintHandler.FinalizePrint();
                m_outputPrintHandler.Dispose();
                m_outputPrintHandler = null;
            }

            // The office, image, PDF and shared output handlers are released next. After each
            // finalize, every output handler is rebuilt on its next use.
            if (m_outputOfficeHandler != null)
            {
                m_outputOfficeHandler.Dispose();
                m_outputOfficeHandler = null;
            }

            if (m_outputImageHandler != null)
            {
                m_outputImageHandler.Dispose();
                m_outputImageHandler = null;
            }

            if (m_outputPdfHandler != null)
            {
                m_outputPdfHandler.Dispose();
                m_outputPdfHandler = null;
            }

            if (m_outputHandler != null)
            {
                m_outputHandler.Dispose();
                m_outputHandler = null;
            }
        }
        #endregion

        #region IsFax
        /// <summary>
        /// 印刷先が複合機のファクス機能として登録されているならtrue
        /// </summary>
        /// <returns>複合機のファクス機能として登録されているならtrue</returns>
        public bool IsFax()
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsFax");

                // The device handler is rebound to the current binder file before the check.
                initializeDeviceHandler();

                result = m_deviceHandler.IsFax();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsFax", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region CanSetOutputPageRange
        /// <summary>
        /// 印刷・PDF出力の出力対象ページ範囲全体を設定可能かどうか判定する
        /// </summary>
        /// <param name="i_outputMode">印刷、PDFの判断</param>
        /// <returns>出力対象範囲全体を設定可能ならばtrue</returns>
        public bool CanSetOutputPageRange(DtOutputMode i_outputMode)
        {
            // Page range questions use only the shared output handler, without the print handler
            // chain.
            initializeOutputHandler();

            return m_outputHandler.CanSetOutputPageRange(i_outputMode);
        }
        #endregion

        #region CanSetOutputChapterRange
        /// <summary>
        /// 出力範囲ダイアログで章全体を出力範囲に指定できるかどうか
        /// </summary>
        /// <param name="i_outputMode">印刷、PDFの判断</param>
        /// <returns>章全体を出力範囲に指定できる場合にtrue</returns>
        public bool CanSetOutputChapterRange(DtOutputMode i_outputMode)
        {
            initializeOutputHandler();

            return m_outputHandler.CanSetOutputChapterRange(i_outputMode);
        }
        #endregion

        #region GetPrintQuality
        /// <summary>
        /// デバイス印刷品質（DPI）を返す
        /// </summary>
        /// <returns>デバイス印刷品質（DPI）</returns>
        public int GetPrintQuality()
        {
            initializeOutputPrintHandler();

            // The quality comes from the print handler, which is built with its dependencies if it
            // is missing.
            return m_outputPrintHandler.GetPrintQuality();
        }
        #endregion

        #region ConvertDocumentPageToPrintPage
        /// <summary>
        /// 文書ページ番号から印刷用ページ番号に変換する
        /// </summary>
        /// <param name="i_documentPageIndexList">文書ページ番号リスト</param>
        /// <returns>印刷用ページ番号リスト</returns>
        public IList<int> ConvertDocumentPageToPrintPage(IList<int> i_documentPageIndexList)
        {
            initializeOutputPrintHandler();

            // The indexes are converted by the print handler; no range check is made here.
            return m_outputPrintHandler.ConvertDocumentPageToPrintPage(i_documentPageIndexList);
        }
        #endregion

        #region GetCurrentPrinterStatus
        /// <summary>
        /// プリンタの状態を返す
        /// </summary>
        /// <returns>プリンタ状態</returns>
        public CDtCurrentPrinterStatus GetCurrentPrinterStatus()
        {
            initializeOutputPrintHandler();

            return m_outputPrintHandler.GetCurrentPrinterStatus();
        }
        #endregion

        #region GetCopies
        /// <summary>
        /// 部数を取得する
        /// </summary>
        /// <returns>設定部数</returns>
        public short GetCopies()
        {
            initializeOutputPrintHandler();

            // The copies value comes from the print handler, while GetMaxCopies below asks the
            // device handler.
            return m_outputPrintHandler.GetCopies();
        }
        #endregion

        #region GetMaxCopies
        /// <summary>
        /// 最大部数を返す
        /// </summary>
        /// <returns>最大部数</returns>
        public int GetMaxCopies()
        {
            initializeDeviceHandler();

            // Answered by the device handler after rebinding it to the current binder file.
            return m_deviceHandler.GetMaxCopies();
        }
        #endregion

        #region IsFitPrintableArea
        /// <summary>
        /// 印刷範囲内にデータのはみ出しがないかどうか
        /// </summary>
        /// <returns>印刷範囲内にデータのはみ出しがないならtrue</returns>
        public bool IsFitPrintableArea()
        {
            initializeOutputPrintHandler();

            return m_outputPrintHandler.IsFitPrintableArea();
        }
        #endregion

        #region IsExistVariableDBFieldInPrintRange
        /// <summary>
        /// 印刷範囲内に差し込みフィールドが存在するか
        /// </summary>
        /// <returns>印刷範囲内に差し込みフィールドが存在するならTrue</returns>
        public bool IsExistVariableDBFieldInPrintRange()
        {
            initializeOutputPrintHandler();

            // Answered by the print handler, which is built with the variable handler among its
            // dependencies.
            return m_outputPrintHandler.IsExistVariableDBFieldInPrintRange();
        }
        #endregion

        #region IsConfirmDepartmentIDandPIN
        /// <summary>
        /// 部門管理IDとPINを確認する必要があるかどうかを返す
        /// </summary>
        /// <returns>画面入力が必要か</returns>
        public CDtConfirmDepartmentIDInfo IsConfirmDepartmentIDandPIN()
        {
            initializeOutputPrintHandler();

            return m_outputPrintHandler.IsConfirmDepartmentIDandPIN();
        }
        #endregion

        #region IsManuscriptOutOfAreaForExport
        /// <summary>
        /// 用紙外への原稿はみ出しがあるかを返す
        /// </summary>
        /// <returns>原稿外画出しがあるか</returns>
        public bool IsManuscriptOutOfAreaForExport()
        {
            // Only the output and PDF handlers are built for this check.
            initializeOutputPdfHandler();

            return m_outputPdfHandler.IsManuscriptOutOfAreaForExport();
        }
        #endregion

        #region CanVariablePrint
        /// <summary>
        /// 差し込み印刷可能かどうかを返します
        /// </summary>
        /// <returns>差し込み印刷可能ならtrue</returns>
        public bool CanVariablePrint()
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".CanVariablePrint");

                // Builds the full print handler chain before asking about variable printing.
                initializeOutputPrintHandler();

                result = m_outputPrintHandler.CanVariablePrint();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CanVariablePrint", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetDocumentPrintSettingsChangedCount
        /// <summary>
        /// 文書印刷設定の変更回数を返す
        /// </summary>
        /// <returns>文書印刷設定の変更回数</returns>
        [CLSCompliant(false)]
        public ulong GetDocumentPrintSettingsChangedCount()
        {
            ulong result = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDocumentPrintSettingsChangedCount");

                // Returns 0 when the history manager is gone, as after Dispose.
                if (m_changeIwbHistoryManager != null)
                {
                    result = m_changeIwbHistoryManager.GetDocumentPrintSettingsChangedCount();
                }
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDocumentPrintSettingsChangedCount", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetPrinterChangedCount
        /// <summary>
        /// プリンタ設定の変更回数を返す
        /// </summary>
        /// <returns>プリンタ設定の変更回数</returns>
        [CLSCompliant(false)]
        public ulong GetPrinterChangedCount()
        {
            ulong result = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPrinterChangedCount");

                if (m_changeIwbHistoryManager != null)
                {
                    // Same rule as GetDocumentPrintSettingsChangedCount: the value is 0 once the
                    // history manager has been dropped.
                    result = m_changeIwbHistoryManager.GetPrinterChangedCount();
                }
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPrinterChangedCount", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetDeviceSettingChangedCount
        /// <summary>
        /// デバイス設定の変更回数を返す
        /// </summary>
        /// <returns>デバイス設定の変更回数</returns>
        [CLSCompliant(false)]
        public ulong GetDeviceSettingChangedCount()
        {
            ulong result = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDeviceSettingChangedCount");

                if (m_changeIwbHistoryManager != null)
                {
                    // Same rule as the other two counters.
                    result = m_changeIwbHistoryManager.GetDeviceSettingChangedCount();
                }
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDeviceSettingChangedCount", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region SetOutputRange

        #region SetOutputRange
        /// <summary>
        /// 処理対象ページ範囲を設定する
        /// </summary>
        /// <param name="i_outputRange">出力対象ページ範囲</param>
        /// <param name="i_outputMode">印刷、PDFの判断</param>
        /// <param name="i_forced">強制版更新</param>
        public void SetOutputRange(CDtOutputRange i_outputRange, DtOutputMode i_outputMode, bool i_forced)
        {
            // DtOutputMode.Print goes to the print handler with true as the second argument.
            // Every other mode goes to the PDF handler with false.
            if (i_outputMode == DtOutputMode.Print)
            {
                initializeOutputPrintHandler();
               
                m_outputPrintHandler.CreatePrepressList(i_outputRange, true, i_forced);
            }
            else
            {
                initializeOutputPdfHandler();
                // The PDF branch builds only the output and PDF handlers, so a non-print range
                // never creates the print handler chain.
                m_outputPdfHandler.CreatePrepressList(i_outputRange, false, i_forced);
            }
        }
        #endregion

        #region CheckOutputPageRange
        /// <summary>
        /// 出力範囲ページ範囲チェック
        /// </summary>
        /// <param name="i_outputRange">出力範囲</param>
        public void CheckOutputPageRange(CDtOutputRange i_outputRange)
        {
            initializeOutputHandler();
            // The range is checked by the shared output handler alone.
            m_outputHandler.CheckOutputPageRange(i_outputRange);
        }
        #endregion

        #region SetFitPrintableArea
        /// <summary>
        /// 印刷で、印刷可能領域に合わせるかどうか
        /// </summary>
        /// <param name="i_isFitPrintableArea">印刷可能領域に合わせる場合にTrue</param>
        /// <param name="i_printRange">印刷対象ページ範囲</param>
        public void SetFitPrintableArea(bool i_isFitPrintableArea, CDtOutputRange i_printRange)
        {
            initializeOutputPrintHandler();

            // Forwards the flag and range to the print handler.
            m_outputPrintHandler.SetFitPrintableArea(i_isFitPrintableArea, i_printRange);
        }
        #endregion

        #region InitializeDeviceCopies
        /// <summary>
        /// デバイスの部数を初期化する
        /// </summary>
        public void InitializeDeviceCopies()
        {
            initializeOutputPrintHandler();

            // Forwards to the print handler, which is built with its dependencies if it is
            // missing.
            m_outputPrintHandler.InitializeDeviceCopies();
        }
        #endregion
        
        #endregion

        #region Variableハンドラ

        #region GetVariableDataTable
        /// <summary>
        /// ライブラリが保持する差し込みデータを返す
        /// </summary>
        /// <returns>差し込みデータ</returns>
        public DataTable GetVariableDataTable()
        {
            initializeVariableHandler();

            // The variable handler is built once against the binder file and throws
            // InvalidOperationException without one.
            return m_variableHandler.GetVariableDataTable();
        }
        #endregion

        #region HasVariableDBFeild
        /// <summary>
        /// 差し込みフィールドが存在するか
        /// </summary>
        /// <param name="i_filePath">Iwbファイルパス</param>
        /// <returns>差し込みフィールドが存在する場合true</returns>
        public static bool HasVariableDBFeild(string i_filePath)
        {
            // Static; decided from the file path, independent of any binder this instance has
            // loaded.
            return CDtVariableHandler.HasVariableDBFeild(i_filePath);
        }
        #endregion

        #region HasVariableDBFeild
        /// <summary>
        /// 指定したページに差し込みフィールドが存在するか
        /// </summary>
        /// <param name="i_pageIndex">差し込みフィールドの存在を確認するページインデックス</param>
        /// <returns>差し込みフィールドが存在する場合True</returns>
        public bool HasVariableDBFeild(int i_pageIndex)
        {
            initializeVariableHandler();
            // The instance overload checks a page of the loaded binder through the variable
            // handler.
            return m_variableHandler.HasVariableDBFeild(i_pageIndex);
        }
        #endregion

        #region CreateVariableRectangleImage
        /// <summary>
        /// 差し込みプレビューに表示するための短形情報が書かれた画像を返す
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_zoom">拡大率</param>
        /// <param name="i_width">プレビューサイズ幅</param>
        /// <param name="i_height">プレビューサイズ高さ</param>
        /// <returns>差し込みプレビューに表示するための画像</returns>
        public ImageSource CreateVariableRectangleImage(int i_pageIndex, double i_zoom, double i_width, double i_height)
        {
            initializeVariableHandler();
            // The page index, zoom and preview size go to the variable handler unchanged.
            return m_variableHandler.CreateVariableRectangleImage(i_pageIndex, i_zoom, i_width, i_height);
        }
        #endregion
        #endregion

        #region Chapter Handler

        #region GetMaxChapterNameLength
        /// <summary>
        /// 章名の最大長を取得する
        /// </summary>
        /// <returns>章名の最大長</returns>
        public static int GetMaxChapterNameLength()
        {
            // A constant of CDtBinderFile, so no document is needed.
            return CDtBinderFile.CHAPTER_NAME_MAX_LEN;
        }
        #endregion

        #endregion

        #region Conflict Handler

        #region GetPrinterDirectoryPath
        /// <summary>
        /// プリンタ名からキャッシュ格納先パスを取得する
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>キャッシュ格納先パス</returns>
        public string GetPrinterDirectoryPath(string i_printerName)
        {
            // Static; the printer name is the only input.
            return CDtConflictHandler.GetPrinterDirectoryPath(i_printerName);
        }
        #endregion

        #region IsLoadedDeviceCache
        /// <summary>
        /// 印刷設定状態をキャッシュに格納しているかどうか
        /// </summary>
        /// <param name="i_printerName">対象印刷設定のプリンタパス</param>
        /// <returns>キャッシュに格納している場合はtrue</returns>
        public bool IsLoadedDeviceCache(string i_printerName)
        {
            // Static query with the printer name as the only input.
            return CDtConflictHandler.IsLoadedDeviceCache(i_printerName);
        }
        #endregion

        #region LoadPrintSettingsConflictCache
        /// <summary>
        /// 印刷設定状態をキャッシュから読み込む
        /// </summary>
        /// <param name="i_printerName">対象印刷設定のプリンタパス</param>
        /// <returns>キャッシュあり？</returns>
        public bool LoadPrintSettingsConflictCache(string i_printerName)
        {
            // Uses the conflict handler and data handler fields directly, without initializing
            // them, so both must already exist. The history goes up one step only when a cache was
            // actually loaded.
            bool isLoaded = m_conflictHandler.LoadPrintSettingsConflictCache(i_printerName);
            if (isLoaded)
            {
                m_binderDataHandler.IncrementHistory();
            }

            return isLoaded;
        }
        #endregion

        #region GetPrintSettingsControlDataCreationResult
        /// <summary>
        /// PrintSettingsControlのデータを作成したか取得する
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>PrintSettingsControlのデータを作成したかの結果</returns>
        public string GetPrintSettingsControlDataCreationResult(string i_printerName)
        {
            // Static read. SetPrintSettingsControlDataCreationResult below writes through this
            // instance's conflict handler instead.
            return CDtConflictHandler.GetPrintSettingsControlDataCreationResult(i_printerName);
        }
        #endregion

        #region SetPrintSettingsControlDataCreationResult
        /// <summary>
        /// PrintSettingsControlのデータを作成したかを設定する
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_printSettingsControlDataCreationResult">PrintSettingsControlのデータを作成したかの結果</param>
        public void SetPrintSettingsControlDataCreationResult(string i_printerName, string i_printSettingsControlDataCreationResult)
        {
            // Uses the existing conflict handler without initializing it, so it must have been
            // created by an earlier call.
            m_conflictHandler.SetPrintSettingsControlDataCreationResult(i_printerName, i_printSettingsControlDataCreationResult);
        }
        #endregion

        #region SetPrintSettingsConflictResult
        /// <summary>
        /// 印刷設定状態を設定する
        /// </summary>
        public void SetPrintSettingsConflictResult()
        {
            // Like the setter above, this relies on a conflict handler created by an earlier call.
            m_conflictHandler.SetPrintSettingsConflictResult();
        }
        #endregion

        #region SuspendCapabilityCacheCheck
        /// <summary>
        /// キャッシュチェック処理を一時停止する
        /// </summary>
        /// <param name="i_id">キャッシュチェック識別ID</param>
        [CLSCompliant(false)]
        public void SuspendCapabilityCacheCheck(uint i_id)
        {
            string LOG_FUNC_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("SuspendCapabilityCacheCheck");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_FUNC_NAME, "Argument1 = {0}", i_id);

                // Static. A suspension is identified by its ID, and ResumeCapabilityCacheCheck
                // takes the same ID to end it.
                CDtDeviceHandler.SuspendCapabilityCacheCheck(i_id);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_FUNC_NAME);
            }

        }
        #endregion

        #region ResumeCapabilityCacheCheck
        /// <summary>
        /// キャッシュチェック処理を再開する
        /// </summary>
        /// <param name="i_id">キャッシュチェック識別ID</param>
        [CLSCompliant(false)]
        public void ResumeCapabilityCacheCheck(uint i_id)
        {
            string LOG_FUNC_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ResumeCapabilityCacheCheck");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_FUNC_NAME, "Argument1 = {0}", i_id);

                // Pairs with SuspendCapabilityCacheCheck through the same ID.
                CDtDeviceHandler.ResumeCapabilityCacheCheck(i_id);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_FUNC_NAME);
            }
        }
        #endregion

        #region AddFirstCapabilityCacheCheckJob
        /// <summary>
        ///最初の性能チェック用のキャッシュチェック処理登録
        /// </summary>
        /// <param name="i_notifyCompletionDelegate">処理終了時に呼び出すdelegateメソッド(引数にはキャンセルフラグが渡される）</param>
        public void AddFirstCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate)
        {
            string LOG_FUNC_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("AddFirstCapabilityCacheCheckJob");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_FUNC_NAME, "Argument1 = {0}", i_notifyCompletionDelegate);

                // Takes a snapshot of the document print settings, leaving out null values.
                // getDocumentPrintSettings reads m_printSettingsHandler directly, and the job is
                // queued on m_deviceHandler directly, so both handlers must exist from earlier
                // calls.
                Dictionary<DtAttribute, object> documentPrintSettings = getDocumentPrintSettings();
                m_deviceHandler.AddFirstCapabilityCacheCheckJob(documentPrintSettings,i_notifyCompletionDelegate);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_FUNC_NAME);
            }
        }
        #endregion

        #region AddCapabilityCacheCheckJob
        /// <summary>
        /// 以降の性能チェック用登録しているキャッシュチェック処理を登録する
        /// </summary>
        /// <param name="i_notifyCompletionDelegate">処理終了時に呼び出すdelegateメソッド(引数にはキャンセルフラグが渡される）</param>
        public void AddCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate)
        {
            string LOG_FUNC_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("AddCapabilityCacheCheckJob");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_FUNC_NAME, "Argument1 = {0}", i_notifyCompletionDelegate);

                Dictionary<DtAttribute, object> docPrintSettings = getDocumentPrintSettings();
                // Uses the same snapshot and has the same preconditions as
                // AddFirstCapabilityCacheCheckJob; only the device handler method differs.
                m_deviceHandler.AddCapabilityCacheCheckJob(docPrintSettings,i_notifyCompletionDelegate);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_FUNC_NAME);
            }
        }
        #endregion
        #endregion

        #region ViewData Handler

        #region SetPreviewSmoothing
        /// <summary>
        /// 文書、章、1ページの画像表力を 品質重視とスピード重視に切り替える
        /// </summary>
        /// <param name="i_imageSmoothing">文書、章、1ページの画像表力を表す値</param>
        /// <returns>True,データを再作成する、False 再作成しない</returns>
        public bool SetPreviewSmoothing(DtImageSmoothing i_imageSmoothing)
        {
            // Formalizes first, so the conflict handler chain exists before the smoothing setting
            // is changed.
            initializeAndFormalizeViewDataHandler();
            return m_viewDataHandler.SetPreviewSmoothing(i_imageSmoothing);
        }
        #endregion

        #region GetPrintPagePreview
        /// <summary>
        /// プレビュー画像を取得する
        /// </summary>
        /// <param name="i_imageInformation">印刷ページのイメージ生成情報</param>
        /// <param name="i_cancellationToken">処理を継続するかどうかの判別に使用するトークン</param>
        /// <param name="o_imageWarning">ページ警告</param>
        /// <returns>プレビュー画像</returns>
        public ImageSource GetPrintPagePreview(CDtImageInformation i_imageInformation, CancellationToken i_cancellationToken, ref DtPageImageWarning o_imageWarning)
        {
            // This overload formalizes the view data first. The page-index overload of
            // GetPrintPagePreview only creates the view handler.
            initializeAndFormalizeViewDataHandler();

            return m_viewDataHandler.GetPrintPagePreview(
                                i_imageInformation,
                                i_cancellationToken,
                                ref o_imageWarning);
        }
        #endregion

        #region GetImageInformation
        /// <summary>
        /// 選択中のプレビュー画像を生成するために必要とする情報
        /// （拡大率・用紙・用部サイズ・余白）を返す
        /// </summary>
        /// <param name="i_zoom">拡大率</param>
        /// <param name="i_prepressForcedRemake">事前処理を強制的に再処理するかどうか</param>
        /// <param name="i_isOutputAnnotation">印刷用フラグ</param>
        /// <returns>プレビュー画像を生成するために必要とする情報</returns>
        public CDtImageInformationData GetImageInformation(double i_zoom, bool i_prepressForcedRemake, bool i_isOutputAnnotation)
        {
            initializeAndFormalizeViewDataHandler();

            // Formalizes before the information is computed. The zoom, forced-remake and
            // annotation flags are passed through unchanged.
            return m_viewDataHandler.GetImageInformation(i_zoom, i_prepressForcedRemake, i_isOutputAnnotation);
        }
        #endregion

        /// <summary>
        /// 履歴を一段階上げる
        /// </summary>
        public void IncrementHistory()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IncrementHistory");

                initializeBinderDataHandler();

                // The history itself lives in the data handler, which is created first if it is
                // missing.
                m_binderDataHandler.IncrementHistory();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IncrementHistory");
            }

            return;
        }
        #endregion

        #region Converter Handler

        #region ConvertToChapterIDFromChapterIndex
        /// <summary>
        /// 章インデックスから章IDに変換する
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>章ID</returns>
        [CLSCompliant(false)]
        public uint ConvertToChapterIDFromChapterIndex(int i_chapterIndex)
        {
            uint result = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ConvertToChapterIDFromChapterIndex", "Argument1 = {0}", i_chapterIndex);

                initializeDocumentHandler();

                // The end log shows 0 if the conversion throws; the exception still reaches the
                // caller.
                result = m_documentHandler.ConvertToChapterIDFromChapterIndex(i_chapterIndex);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertToChapterIDFromChapterIndex",
                                        "Return = {0}", result);
            }

            return result;
        }
        #endregion
        #endregion

        #region Contents Handler

        #region GetContensInformation
        /// <summary>
        /// 目次生成位置を返す
        /// </summary>
        /// <returns>目次生成位置</returns>
        public CDtContentsInformation GetContensInformation()
        {
            CDtContentsInformation result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetContensInformation");

                initializeContentsHandler();

                // The contents handler is built once with the print settings handler, which is
                // created first if it is missing.
                result = m_contentsHandler.GetContentsInformation();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetContensInformation",
                                    "Return = {0}", result);
            }
        
            return result;
        }
        #endregion

        #region GetContentsPaperSize
        /// <summary>
        /// 目次の用紙サイズを返す
        /// </summary>
        /// <returns>目次の用紙サイズ</returns>
        public Size GetContentsPaperSize()
        {
            Size result = new Size();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetContentsPaperSize");

                initializeContentsHandler();

                // The default empty Size is seen only in the log when the handler throws.
                result = m_contentsHandler.GetContentsPaperSize();
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetContentsPaperSize",
                                    "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region CacheContentsInformation
        /// <summary>
        /// 目次生成位置の入力内容をキャッシュする
        /// </summary>
        /// <param name="i_contentsInformation">目次生成位置</param>
        public void CacheContentsInformation(IDtContentsInformation i_contentsInformation)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CacheContentsInformation");

                initializeContentsHandler();

                // The cast accepts only CDtContentsInformation instances. Any other implementation
                // of the interface throws InvalidCastException, while null passes through the cast
                // as null.
                m_contentsHandler.CacheContentsInformation((CDtContentsInformation)i_contentsInformation);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CacheContentsInformation");
            }
        }
        #endregion
        #region ApplyContentsSettings
        /// <summary>
        /// キャッシュされている目次生成位置の入力内容をIWBに反映する
        /// </summary>
        public void ApplyContentsSettings()
        {
            bool beginChenge = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ApplyContentsSettings");

                 initializeContentsHandler();
                
                // The order matters. The notice bracket opens first. Then the cached contents
                // settings are applied, conflicts are resolved for changed settings only, and the
                // resolution is applied. The history goes up one step, and the resulting change
                // arguments go out before EndCache.
                NotifyController.BeginCache();
                beginChenge = true;
                
                m_contentsHandler.ApplySettings();

                initializeConflictHandler();
                m_conflictHandler.ResolveConflictOnlyChangedSettings();
                CDtChangeIwbEventArgs e = m_conflictHandler.ApplyConflictResolutionResult();

                IncrementHistory();
                NotifyController.TryNotify(e);
            }
            finally 
            {
                // EndCache runs only if BeginCache was reached, even when a later step threw.
                if (beginChenge)
                {
                    NotifyController.EndCache();
                }

                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ApplyContentsSettings");
            }
        }
        #endregion

        #region LayoutContents
        /// <summary>
        /// 目次文書をレイアウトする
        /// </summary>
        /// <returns>生成した目次のページ数</returns>
        public int LayoutContents()
        {
            int count = 0;
            
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".LayoutContents");

                initializeContentsHandler();
                // The contents handler lays out the contents and returns the page count.
                count = m_contentsHandler.LayoutContents();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".LayoutContents",
                                    "Return = {0}", count);
            }

            return count;
        }
        #endregion

        #region GetDefaultPageSizeOfChapter
        /// <summary>
        /// 指定した章のページサイズを取得する。
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>指定した章のページサイズ</returns>
        public System.Windows.Size GetDefaultPageSizeOfChapter(int i_chapterIndex)
        {
            var result = System.Windows.Size.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDefaultPageSizeOfChapter", "Argument1 = {0}", i_chapterIndex);

                initializeDocumentHandler();
                // The default binder settings read from the extra data access object are passed
                // along with the chapter index.
                result = m_documentHandler.GetDefaultPageSizeOfChapter(i_chapterIndex, getDefaultBinderSettings());
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDefaultPageSizeOfChapter", "Return = {0}", result);
            }
            return result;
        }
        #endregion

        #region DrawContetns
        /// <summary>
        /// 目次文書を配置する
        /// </summary>
        /// <returns>目次生成かどうか（trueで処理成功・ｆａｌｓｅで失敗）</returns>
        public bool DrawContetns()
        {
            // Starts true. Only a thrown exception keeps that value, and then it appears only in
            // the log.
            var result = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DrawContetns");

                initializeContentsHandler();
                result = m_contentsHandler.DrawContetns();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DrawContetns",
                                        "Return = {0}", result);
            }

            return result;
        }
        #endregion
        #endregion

        #region PrintSetting Handler

        #region GetDriverType
        /// <summary>
        /// Iwbプロジェクトが持つドライバの状態を返す
        /// </summary>
        /// <returns>Iwb持つドライバの状態</returns>
        public DtDeviceDriverType GetDriverType()
        {
            initializeBinderDataHandler();

            // This is the driver type stored with the document. IsNeedRestorePrinterInfo compares
            // it with CDtDeviceUtility.GetDriverType for the current printer name.
            return m_binderDataHandler.GetDriverType();
        }
        #endregion

        #region GetPrintMode
        /// <summary>
        /// 印刷設定の汎用／業務モードを返す
        /// </summary>
        /// <returns>汎用／業務モード</returns>
        public DtPrintMode GetPrintMode()
        {
            initializePrintSettingsHandler();

            // Not logged. The print settings handler is built once and throws
            // InvalidOperationException without a binder file.
            return m_printSettingsHandler.GetPrintMode();
        }
        #endregion

        #region ResetPrintMode
        /// <summary>
        /// 印刷設定の汎用／業務モードをデバイスの性能をもとにリセットする
        /// </summary>
        /// <returns>リセットされたかどうか</returns>
        public bool ResetPrintMode()
        {
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResetPrintMode");

                initializePrintSettingsHandler(); 

                // Forwards to the print settings handler; no notice or history step is produced
                // here.
                m_printSettingsHandler.ResetPrintMode();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResetPrintMode", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region SetPrintMode
        /// <summary>
        /// 印刷設定の汎用／業務モードを設定する
        /// </summary>
        /// <param name="i_printMode">汎用／業務モード</param>
        public void SetPrintMode(DtPrintMode i_printMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetPrintMode", "Argument1 = {0}", i_printMode);

                initializePrintSettingsHandler();

                // Setting the mode already in effect is a no-op, so the handler is called only for
                // a real change.
                if (m_printSettingsHandler.GetPrintMode() != i_printMode)
                {
                    m_printSettingsHandler.SetPrintMode(i_printMode);
                }
            }
            finally 
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetPrintMode");
            }
        }
        #endregion

        #region IsExistPageSettings
        /// <summary>
        /// 部印刷フラグのどれか一つが立っているかの判別
        /// Binderの部印刷フラグを利用する箇所にて使用する
        /// </summary>
        /// <param name="i_pageIndex">0<=i_index文書の全ページ数のインデックス</param>
        /// <returns>どれか一つでも部印刷フラグが立っていれば　true</returns>
        public bool IsExistPageSettings(int i_pageIndex)
        {
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsExistPageSettings", "Argument1 = {0}", i_pageIndex);

                // Only negative indexes are rejected here. An index past the last page is left to
                // the print settings handler.
                if (0 > i_pageIndex)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                initializePrintSettingsHandler();

                // True when the page has at least one page-level attribute. Example: a list
                // holding one attribute gives true; an empty list gives false.
                result = (m_printSettingsHandler.GetPageAttributeList(i_pageIndex).Count > 0) ? true : false;
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsExistPageSettings", "Return = {0}", result);
            }

            return result;
        }
        #endregion
        
        #region IsExistChapterSettings
        /// <summary>
        /// 章印刷フラグのどれか一つが立っているかの判別
        /// Binderの章印刷フラグを利用する箇所にて使用する
        /// </summary>
        /// <param name="i_chapterIndex">章数</param>
        /// <returns>どれか一つでも章印刷フラグが立っていれば　true</returns>
        public bool IsExistChapterSettings(int i_chapterIndex)
        {
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsExistChapterSettings", "Argument1 = {0}", i_chapterIndex);

                // i_indexのバリデーション

                if (0 > i_chapterIndex)
                {
                    // Follows the same lower-bound rule as IsExistPageSettings, applied to
                    // chapters.
                    throw new ArgumentOutOfRangeException("i_chapterIndex");
                }

                initializePrintSettingsHandler();

                // True when the chapter has at least one chapter-level attribute.
                result = (m_printSettingsHandler.GetChapterAttributeList(i_chapterIndex).Count > 0) ? true : false;
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsExistChapterSettings", "Return = {0}", result);
            }
        
            return result;
        }
        #endregion

        #region IsExistChapterPageColorMode
        /// <summary>
        /// 章印刷で、ページカラーフラグが立ったページが存在するかどうか
        /// </summary>
        /// <returns>存在する場合にTrue</returns>
        public bool IsExistChapterPageColorMode()
        {
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsExistChapterPageColorMode");

                initializePrintSettingsHandler();

                // Answered by the print settings handler without any index.
                result = m_printSettingsHandler.IsExistChapterPageColorMode();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsExistChapterPageColorMode", "Return = {0}", result);
            }
        
            return result;
        }
        #endregion

        #region ClearAllChapterPrintSettings
        /// <summary>
        /// 全章印刷設定クリア
        /// </summary>
        public void ClearAllChapterPrintSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ClearAllChapterPrintSettings");

                initializePrintSettingsHandler();

                // Removes chapter-level settings only; document and page settings stay as they
                // are.
                m_printSettingsHandler.RemoveAllChapterPrintSettings();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ClearAllChapterPrintSettings");
            }
        }
        #endregion

        #region ClearAllPagePrintSettings
        /// <summary>
        /// 全ページ印刷設定クリア
        /// </summary>
        public void ClearAllPagePrintSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ClearAllPagePrintSettings");

                initializePrintSettingsHandler();

                // Removes page-level settings only; document and chapter settings are kept.
                m_printSettingsHandler.RemoveAllPagePrintSettings();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ClearAllPagePrintSettings");
            }

            return;
        }
        #endregion

        #region SetDocumentValue
        /// <summary>
        /// 文書印刷設定の値設定
        /// </summary>
        /// <param name="i_attributeKey">アトリビュート</param>
        /// <param name="i_value">設定値</param>
        public void SetDocumentValue(DtAttribute i_attributeKey, object i_value)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetDocumentValue", "Argument1 = {0} : Argument2 = {1}", i_attributeKey, i_value);

                // Only the value is validated; the attribute key is passed on as given.
                if (i_value == null)
                {
                    throw new ArgumentNullException("i_value");
                }

                initializePrintSettingsHandler();

                m_printSettingsHandler.SetDocumentValue(i_attributeKey, i_value);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetDocumentValue");
            }

            return;
        }
        #endregion

        #region SetChapterValue
        /// <summary>
        /// 章印刷設定の値設定
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_attributeKey">アトリビュート</param>
        /// <param name="i_value">設定値</param>
        public void SetChapterValue(int i_chapterIndex, DtAttribute i_attributeKey, object i_value)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetChapterValue", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_chapterIndex, i_attributeKey, i_value);
                
                // i_chapterIndexのバリデーション
                if (0 > i_chapterIndex)
                {
                    // The index is checked before the value, so (-1, null) raises
                    // ArgumentOutOfRangeException, not ArgumentNullException.
                    throw new ArgumentOutOfRangeException("i_chapterIndex");
                }

                // i_valueのバリデーション
                if (i_value == null)
                {
                    throw new ArgumentNullException("i_value");
                }

                initializePrintSettingsHandler();

                m_printSettingsHandler.SetChapterValue(i_chapterIndex, i_attributeKey, i_value);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetChapterValue");
            }

            return;
        }
        #endregion

        #region SetPageValue
        /// <summary>
        /// ページ印刷設定の値設定
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_attributeKey">アトリビュート</param>
        /// <param name="i_value">設定値</param>
        public void SetPageValue(int i_pageIndex, DtAttribute i_attributeKey, object i_value)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetPageValue", 
                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", 
                                    i_pageIndex, i_attributeKey, i_value);

                // i_pageindexのバリデーション
                if (0 > i_pageIndex)
                {
                    // Uses the same order of checks as SetChapterValue: index first, then value.
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                // i_valueのバリデーション
                if (i_value == null)
                {
                    throw new ArgumentNullException("i_value");
                }

                initializePrintSettingsHandler();

                m_printSettingsHandler.SetPageValue(i_pageIndex, i_attributeKey, i_value);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetPageValue");
            }

            return;
        }
        #endregion

        #region RemoveChapterValue
        /// <summary>
        /// 章印刷設定の値の削除
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_attributeKey">アトリビュート</param>
        public void RemoveChapterValue(int i_chapterIndex, DtAttribute i_attributeKey)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RemoveChapterValue", "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_attributeKey);

                // i_chapterIndexのバリデーション
                if (0 > i_chapterIndex)
                {
                    // Only the index is checked. Removing an attribute that is not set is left to
                    // the handler.
                    throw new ArgumentOutOfRangeException("i_chapterIndex");
                }

                initializePrintSettingsHandler();

                m_printSettingsHandler.RemoveChapterValue(i_chapterIndex, i_attributeKey);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RemoveChapterValue");
            }

            return;
        }
        #endregion
        
        #region RemovePageValue
        /// <summary>
        /// ページ印刷設定の値の削除
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_attributeKey">アトリビュート</param>
        public void RemovePageValue(int i_pageIndex, DtAttribute i_attributeKey)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RemovePageValue", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_attributeKey);

                // i_pageindexのバリデーション
                if (0 > i_pageIndex)
                {
                    // Same single index check as RemoveChapterValue, applied to pages.
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                initializePrintSettingsHandler();

                m_printSettingsHandler.RemovePageValue(i_pageIndex, i_attributeKey);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RemovePageValue");
            }

            return;
        }
        #endregion
        
        #region SetPrintTemplate
        /// <summary>
        /// 印刷物テンプレート
        /// </summary>
        /// <param name="i_printSettings">印刷設定</param>
        /// <param name="i_isPreset">プレセットかどうか</param>
        /// <param name="i_isAutoPaperOrient">印刷の向き自動設定フラグ</param>
        public void SetPrintTemplate(IDtPrintSettings i_printSettings, bool i_isPreset, bool i_isAutoPaperOrient)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetPrintTemplate", 
                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", 
                                    i_printSettings, i_isPreset, i_isAutoPaperOrient);

                if (i_printSettings == null)
                {
                    throw new ArgumentNullException("i_printSettings");
                }

                // The conflict lock is taken before the handler update, as in
                // SetPrintTemplateForImport.
                initializeConflictHandler();
                lock (m_conflictHandler.ResolveConflictLockObject)
                {
                    initializePrintSettingsHandler();
                    // The as cast turns any IDtPrintSettings that is not a CDtPrintSettings into
                    // null before it reaches the handler. Only the null check above rejects a null
                    // argument outright.
                    m_printSettingsHandler.SetPrintTemplate(i_printSettings as CDtPrintSettings, i_isPreset, i_isAutoPaperOrient);
                }
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetPrintTemplate");
            }

            return;
        }
        #endregion

        #region DeleteHeaderFooterImageFile
        /// <summary>
        /// ヘッダ・フッター配置の削除
        /// </summary>
        /// <param name="i_useHeaderFooterImageFilePathList">利用しているヘッダフッター画像のファイルパスリスト</param>
        public void DeleteHeaderFooterImageFile(IList<string> i_useHeaderFooterImageFilePathList)
        {
            string LOG_FUNC_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("DeleteHeaderFooterImageFile");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_FUNC_NAME, "Argument1 = {0}", i_useHeaderFooterImageFilePathList);

                // An empty list is accepted; only null is rejected.
                if (i_useHeaderFooterImageFilePathList == null)
                {
                    throw new ArgumentNullException("i_useHeaderFooterImageFilePathList");
                }

                initializePrintSettingsHandler();

                m_printSettingsHandler.DeleteHeaderFooterImageFile(i_useHeaderFooterImageFilePathList);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_FUNC_NAME);
            }

            return;
        }
        #endregion

        #region CopyChapterPrintSetting
        /// <summary>
        /// 章印刷設定のコピー
        /// </summary>
        /// <param name="i_sourceChapterIndex">コピー対象章インデックス</param>
        /// <param name="i_toChapterIndex">挿入章インデックス</param>
        public void CopyChapterPrintSetting(int i_sourceChapterIndex, int i_toChapterIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CopyChapterPrintSetting", "Argument1 = {0} : Argument2 = {1}", i_sourceChapterIndex, i_toChapterIndex);
                
                // i_sourceChapterIndexのバリデーション
                if (0 > i_sourceChapterIndex)
                {
                    // The source index is checked before the target, so two negative indexes
                    // report the source.
                    throw new ArgumentOutOfRangeException("i_sourceChapterIndex");
                }

                // i_toChapterIndexのバリデーション
                if (0 > i_toChapterIndex)
                {
                    throw new ArgumentOutOfRangeException("i_toChapterIndex");
                }

                initializePrintSettingsHandler();
                m_printSettingsHandler.CopyChapterPrintSetting(i_sourceChapterIndex, i_toChapterIndex);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CopyChapterPrintSetting");
            }

            return;
        }
        #endregion

        #region CopyPagePrintSetting
        /// <summary>
        /// ページ印刷設定のコピー
        /// </summary>
        /// <param name="i_sourcePageIndex">コピー対象ページインデックス</param>
        /// <param name="i_toPageIndex">挿入ページインデックス</param>
        public void CopyPagePrintSetting(int i_sourcePageIndex, int i_toPageIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CopyChapterPrintSetting", 
                                                    "Argument1 = {0} : Argument2 = {1}", 
                                                    i_sourcePageIndex, i_toPageIndex);

                // i_pageindexのバリデーション
                if (0 > i_sourcePageIndex)
                {
                    // The source index is checked before the target, as in
                    // CopyChapterPrintSetting.
                    throw new ArgumentOutOfRangeException("i_sourcePageIndex");
                }

                // i_toPageIndexのバリデーション
                if (0 > i_toPageIndex)
                {
                    throw new ArgumentOutOfRangeException("i_toPageIndex");
                }

                initializePrintSettingsHandler();

                m_printSettingsHandler.CopyPagePrintSetting(i_sourcePageIndex, i_toPageIndex);

            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CopyChapterPrintSetting");
            }

            return;
        }
        #endregion

        #region GetDocumentPrintSettings
        /// <summary>
        /// 文書印刷設定取得
        /// </summary>
        /// <returns>文書印刷設定</returns>
        public IDtPrintSettings GetDocumentPrintSettings()
        {
            IDtPrintSettings result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDocumentPrintSettings");

                initializePrintSettingsHandler();

                result = m_printSettingsHandler.GetDocumentPrintSettings();
            }
            finally 
            {
                // The settings object is written to the information log, while the end log records
                // only a type name.
                CDtDefines.LOGGER.LogInformation(LOG_CLASS_NAME + ".GetDocumentPrintSettings : Return = {0}", result);
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDocumentPrintSettings", "Return = {0}", "IDtPrintSettings");
            }

            return result;
        }
        #endregion

        #region GetChapterPrintSettings
        /// <summary>
        /// 章印刷設定取得
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>章印刷設定</returns>
        public IDtPrintSettings GetChapterPrintSettings(int i_chapterIndex)
        {
            IDtPrintSettings result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetChapterPrintSettings");

                initializePrintSettingsHandler();

                // The chapter index is passed on without the negative check that GetChapterValue
                // applies.
                result = m_printSettingsHandler.GetChapterPrintSettings(i_chapterIndex);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetChapterPrintSettings",
                                                     "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetPagePrintSettings
        /// <summary>
        /// ページ印刷設定取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>ページ印刷設定</returns>        
        public IDtPrintSettings GetPagePrintSettings(int i_pageIndex)
        {
            IDtPrintSettings result = null;
            
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPagePrintSettings");

                initializePrintSettingsHandler();

                // The page index is likewise passed on without a negative check.
                result = m_printSettingsHandler.GetPagePrintSettings(i_pageIndex);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPagePrintSettings",
                                                     "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetDocumentValue
        /// <summary>
        /// 文書印刷設定の値取得
        /// </summary>
        /// <param name="i_attributeKey">アトリビュート</param>
        /// <returns>文書印刷設定の値</returns>
        public object GetDocumentValue(DtAttribute i_attributeKey)
        {
            initializePrintSettingsHandler();

            // Returned as object; callers cast it, as Import does with the PaperOrient value.
            return m_printSettingsHandler.GetDocumentValue(i_attributeKey);
        }
        #endregion

        #region GetChapterValue
        /// <summary>
        /// 章印刷設定の値取得
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_attributeKey">アトリビュート</param>
        /// <returns>章印刷設定の値</returns>
        public object GetChapterValue(int i_chapterIndex, DtAttribute i_attributeKey)
        {
            // i_chapterIndexのバリデーション
            if (0 > i_chapterIndex)
            {
                // A negative index is rejected before any handler is built.
                throw new ArgumentOutOfRangeException("i_chapterIndex");
            }

            initializePrintSettingsHandler();

            return m_printSettingsHandler.GetChapterValue(i_chapterIndex, i_attributeKey);
        }
        #endregion

        #region GetPageValue
        /// <summary>
        /// ページ印刷設定の値取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_attributeKey">アトリビュート</param>
        /// <returns>ページ印刷設定の値</returns>        
        public object GetPageValue(int i_pageIndex, DtAttribute i_attributeKey)
        {
            // i_pageIndexのバリデーション
            if (0 > i_pageIndex)
            {
                // Same early rejection of negative indexes as GetChapterValue.
                throw new ArgumentOutOfRangeException("i_pageIndex");
            }

            initializePrintSettingsHandler();

            return m_printSettingsHandler.GetPageValue(i_pageIndex, i_attributeKey);
        }
        #endregion

        #region GetDocumentAttributeList
        /// <summary>
        /// 文書印刷設定のアトリビュートリスト取得
        /// </summary>
        /// <returns>文書印刷設定のアトリビュートリスト</returns>
        public IList<DtAttribute> GetDocumentAttributeList()
        {
            IList<DtAttribute> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDocumentAttributeList");

                initializePrintSettingsHandler();

                // The list comes from the print settings handler and is logged before it is
                // returned.
                result = m_printSettingsHandler.GetDocumentAttributeList();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDocumentAttributeList",
                                        "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetChapterAttributeList
        /// <summary>
        /// 章印刷設定のアトリビュートリスト取得
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>章印刷設定のアトリビュートリスト</returns>
        public IList<DtAttribute> GetChapterAttributeList(int i_chapterIndex)
        {
            IList<DtAttribute> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetChapterAttributeList", "Argument1 = {0}", i_chapterIndex);

                if (0 > i_chapterIndex)
                {
                    // Negative indexes are rejected inside the try, so the end log still records a
                    // null result.
                    throw new ArgumentOutOfRangeException("i_chapterIndex");
                }

                initializePrintSettingsHandler();

                result = m_printSettingsHandler.GetChapterAttributeList(i_chapterIndex);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetChapterAttributeList", 
                                        "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetPageAttributeList
        /// <summary>
        /// ページ印刷設定のアトリビュートリスト取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>ページ印刷設定のアトリビュート</returns>
        public IList<DtAttribute> GetPageAttributeList(int i_pageIndex)
        {
            IList<DtAttribute> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageAttributeList", "Argument1 = {0}", i_pageIndex);

                if (0 > i_pageIndex)
                {
                    // Same negative check inside the try as the chapter version.
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                initializePrintSettingsHandler();

                result = m_printSettingsHandler.GetPageAttributeList(i_pageIndex);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageAttributeList", 
                                            "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetDocumentAlternative
        /// <summary>
        /// 文書別設定の変更状態を返す
        /// </summary>
        /// <param name="i_key">原典属性、変更属性</param>
        /// <returns>変更状態</returns>
        public IList<CDtAlternativeItem> GetDocumentAlternative(DtAlternativeKind i_key)
        {
            IList<CDtAlternativeItem> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDocumentAlternative", "Argument1 = {0}", i_key);

                // The alternative handler is built once with the default binder settings, the
                // print settings handler and the stamp manager.
                initializeAlternativeHandler();

                var printMode =  GetPrintMode();

                // The lookup receives the current device from BinderFile and the print mode read
                // just before, so the answer follows both.
                result = m_alternativeHandler.GetDocumentAlternative(i_key, BinderFile.CurrentDevice, printMode);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDocumentAlternative",
                                                 "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetChapterAlternative
        /// <summary>
        /// 章別設定の変更状態を返す
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_key">原典属性、変更属性</param>
        /// <returns>変更状態</returns>
        public IList<CDtAlternativeItem> GetChapterAlternative(int i_chapterIndex, DtAlternativeKind i_key)
        {
            IList<CDtAlternativeItem> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetChapterAlternative", "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_key);

                // i_chapterIndexのバリデーション
                if (0 > i_chapterIndex)
                {
                    throw new ArgumentOutOfRangeException("i_chapterIndex");
                }

                initializeAlternativeHandler();

                var printMode = GetPrintMode();

                // Same device and print mode inputs as GetDocumentAlternative, with the chapter
                // index added.
                result = m_alternativeHandler.GetChapterAlternative(i_chapterIndex, i_key, BinderFile.CurrentDevice, printMode);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetChapterAlternative",
                                                "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetPageAlternative
        /// <summary>
        /// ページ別設定の変更状態を返す
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_key">原典属性、変更属性</param>
        /// <returns>変更状態</returns>
        public IList<CDtAlternativeItem> GetPageAlternative(int i_pageIndex, DtAlternativeKind i_key)
        {
            IList<CDtAlternativeItem> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageAlternative", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_key);

                // i_pageIndexのバリデーション
                if (0 > i_pageIndex)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                initializeAlternativeHandler();

                var printMode = GetPrintMode();

                // Same device and print mode inputs as GetDocumentAlternative, with the page index
                // added.
                result = m_alternativeHandler.GetPageAlternative(i_pageIndex, i_key, BinderFile.CurrentDevice, printMode);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageAlternative",
                                                "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region IsExecutedResolveConflict
        /// <summary>
        /// 競合解決したかどうか
        /// </summary>
        /// <returns>競合解決かのフラグ</returns>
        public bool IsExecutedResolveConflict()
        {
            var isExec = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsExecutedResolveConflict");

                initializeConflictHandler();
                // Import and InsertNoDocumentPage read the same flag to decide whether orientation
                // steps run.
                isExec = m_conflictHandler.IsExecutedResolveConflict;
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsExecutedResolveConflict",
                                        "Return = {0}", isExec);
            }

            return isExec;
        }
        #endregion

        #region ReflectDeviceSettings
        /// <summary>
        /// デバイスの取得状態を反映し、オプティマイズをかける
        /// （デバイスの情報の収集ができていること）
        /// </summary>
        public void ReflectDeviceSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ReflectDeviceSettings");

                initializeConflictHandler();
                // The device settings are reflected before the orientation pass. No lock is taken,
                // and nothing is pushed to the view or the history here.
                m_conflictHandler.ReflectDeviceSettings();

                m_conflictHandler.ResolveConflictPaperOrientOptimization();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ReflectDeviceSettings");
            }
        }
        #endregion

        #region InitializeResolveConflictAsync
        /// <summary>
        /// 追加競合を非同期解決する準備をする
        /// </summary>
        /// <param name="i_conflictAsyncArgs">競合解決オプションパラメタ</param>
        public void InitializeResolveConflictAsync(CDtConflictAsyncArgs i_conflictAsyncArgs)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InitializeResolveConflictAsync", "Argument1 = {0}", i_conflictAsyncArgs);

                if (i_conflictAsyncArgs == null)
                {
                    throw new ArgumentNullException("i_conflictAsyncArgs");
                }

                initializeConflictHandler();

                // Editing is switched off before the async setup, and
                // ApplyConflictResolutionResult switches it back on in its finally block.
                // Subscribers of NotifyChangedCanEditPrintSettings hear only real transitions.
                changedCanEditPrintSettings(DtCanEditPrintSettings.CannotEdit);

                // The arguments carry this instance's first-page event, the one that Import,
                // InsertNoDocumentPage and SetImportProcessNotify set.
                i_conflictAsyncArgs.ImportFirstPageAddEvent = m_importFirstPageAddEvent;

                m_conflictHandler.InitializeResolveConflictAsync(i_conflictAsyncArgs);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InitializeResolveConflictAsync");
            }
        }
        #endregion

        #region ResolveConflictAllSettings
        /// <summary>
        /// 追加競合すべてを解決する
        /// </summary>
        /// <returns>原典変更があったかどうか</returns>
        public bool ResolveConflictAllSettings()
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictAllAttibutes");

                initializeConflictHandler();
                
                // Nothing is pushed to the view or the history here; ApplyConflictResolutionResult
                // does that.
                result = m_conflictHandler.ResolveConflictAllSettings();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictAllAttibutes",
                                                    "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region ResolveConflictIwdAllSettings
        /// <summary>
        /// IWD変換時（OpenIwd完了時）競合地点でIWDでの印刷設定状態を設定する
        /// </summary>
        /// <returns>競合発生状態：Trueで発生した、Falseで発生していない</returns>
        public bool ResolveConflictIwdAllSettings()
        {
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictIwdAllSettings");

                initializeConflictHandler();
                initializeAlternativeHandler();

                // The alternative handler is built first and handed to the conflict handler with
                // this call.
                result = m_conflictHandler.ResolveConflictIwdAllSettings(m_alternativeHandler);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictIwdAllSettings",
                                                    "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region ResolveConflictOnlyChangedSettings
        /// <summary>
        /// 追加競合で変更のあった解決する
        /// </summary>
        /// <returns>原典変更があったかどうか</returns>
        public bool ResolveConflictOnlyChangedSettings()
        {
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictOnlyChangedSettings");

                initializeConflictHandler();
                // Only changed settings are resolved. ApplyContentsSettings makes the same call
                // before applying its result.
                result = m_conflictHandler.ResolveConflictOnlyChangedSettings();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictOnlyChangedSettings",
                                                     "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region ResolveConflictInChapterOnlyChangedSettings
        /// <summary>
        /// 指定した章インデックスの追加競合で変更のあった章設定を解決する
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>変更があったかどうか</returns>
        public CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictInChapterOnlyChangedSettings(int i_chapterIndex)
        {
            CDtConflictResultSet.CDtPrintSettingsConflictResult result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictInChapterOnlyChangedSettings", "Argument1 = {0}", i_chapterIndex);

                if (0 > i_chapterIndex)
                {
                    throw new ArgumentOutOfRangeException("i_chapterIndex");
                }

                initializeConflictHandler();

                // The chapter-level result object comes straight from the conflict handler.
                result = m_conflictHandler.ResolveConflictInChapterOnlyChangedSettings(i_chapterIndex);
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictInChapterOnlyChangedSettings",
                                                        "Return = {0}", "CDtConflictResultSet.CDtPrintSettingsConflictResult");
            }

            return result;
        }
        #endregion

        #region ResolveConflictInPageOnlyChangedSettings
        /// <summary>
        /// 指定したページインデックスの追加競合で変更のあったページ設定を解決する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>変更があったかどうか</returns>
        public CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictInPageOnlyChangedSettings(int i_pageIndex)
        {
            CDtConflictResultSet.CDtPrintSettingsConflictResult result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictInPageOnlyChangedSettings", "Argument1 = {0}", i_pageIndex);

                if (0 > i_pageIndex)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                initializeConflictHandler();

                // The page-level result object comes straight from the conflict handler.
                result = m_conflictHandler.ResolveConflictInPageOnlyChangedSettings(i_pageIndex);
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictInPageOnlyChangedSettings",
                                                    "Return = {0}", "CDtConflictResultSet.CDtPrintSettingsConflictResult");
            }

            return result;
        }
        #endregion

        #region ResolveConflictPrintTemplateAsync
        /// <summary>
        /// 印刷物テンプレートを適用した状態で競合を非同期解決するための準備をする
        /// </summary>
        /// <param name="i_conflictAsyncArgs">非同期解決時に必要なオプションパラメタ</param>
        public void ResolveConflictPrintTemplateAsync(CDtConflictAsyncPrintTemplateArgs i_conflictAsyncArgs)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictPrintTemplateAsync", "Argument1 = {0}", "CDtConflictAsyncPrintTemplateArgs");

                if (i_conflictAsyncArgs == null)
                {
                    throw new ArgumentNullException("i_conflictAsyncArgs");
                }

                initializeConflictHandler();
                
                // The argument is checked before the conflict handler is built, so a null argument
                // creates no handler.
                m_conflictHandler.ResolveConflictPrintTemplateAsync(i_conflictAsyncArgs);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictPrintTemplateAsync");
            }
        }
        #endregion
        
        #region ResolveConflictPrintTemplateByImport
        /// <summary>
        /// インポートの印刷物テンプレート設定による、印刷競合を解決する。
        /// </summary>
        /// <returns>競合の有無</returns>
        public bool ResolveConflictPrintTemplateByImport()
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictPrintTemplateByImport");

                initializeConflictHandler();

                // The cast needs IsAutoPaperOrientPrintTemplate to hold a value, as
                // SetPrintTemplateForImport or ApplyOutputPrintConflict with a template leave it;
                // while it is null the cast throws InvalidOperationException. The import handler
                // is read without initialization, so it must exist.
                result = m_conflictHandler.ResolveConflictPrintTemplateByImport((bool)m_importHandler.IsAutoPaperOrientPrintTemplate).IsConflict;
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictPrintTemplateByImport",
                                        "Return = {0}", result);
            }
            return result;
        }
        #endregion

        #region ApplyConflictResolutionResult
        /// <summary>
        /// 追加競合解決後の結果をライブラリに反映させる
        /// </summary>
        public void ApplyConflictResolutionResult()
        {
            // Both flags record which setup steps completed, so the finally block undoes only
            // those.
            bool resumeBackgroundProcess = false;
            bool beginChenge = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ApplyConflictResolutionResult");

                initializeBinderDataHandler();
                initializeDeviceHandler();
                // The binder data, device and formalized view handlers are all prepared first.
                // initializeDeviceHandler also guarantees that the print settings handler read
                // below exists.
                initializeAndFormalizeViewDataHandler();

                // Background view work is suspended before any change is applied and resumed in
                // the finally block.
                m_viewDataHandler.SuspendBackgroundProcess();
                resumeBackgroundProcess = true;

                var changeEventArgs = new CDtChangeIwbEventArgs();
                
                NotifyController.BeginCache();
                beginChenge = true;

                // A print mode change makes the device handler search output paper again with the
                // library settings, and the flag is carried in the change arguments.
                if (m_printSettingsHandler.HistoryPrintSettings.IsChanedPrintMode)
                {
                    m_deviceHandler.SetOutputPaperToSearch(m_binderLibrarySettings);
                    changeEventArgs.IsChangedPrintMode = true;
                }

                initializeConflictHandler();
                var cnChangeEventArgs
                    = m_conflictHandler.ApplyConflictResolutionResult();
                // The conflict handler's changes are merged into the same arguments, so one notice
                // covers both the mode change and the resolution.
                changeEventArgs.Merge(cnChangeEventArgs);

                initializeOutputHandler();
                // CanSelectPrint is computed from the print page range check after the resolution
                // has been applied.
                changeEventArgs.CanSelectPrint = m_outputHandler.CanSetOutputPageRange(DtOutputMode.Print);

                // The history goes up before the notice goes out.
                m_binderDataHandler.IncrementHistory();
                NotifyController.TryNotify(changeEventArgs);
            }
            finally 
            {
                if (beginChenge)
                {
                    NotifyController.EndCache();
                }

                // 印刷設定反映後は編集可能にする
                changedCanEditPrintSettings(DtCanEditPrintSettings.CanEdit);

                // Resuming comes last, after the bracket is closed and editing is switched back
                // on. Both of those happen even when applying failed.
                if (resumeBackgroundProcess)
                {
                    m_viewDataHandler.ResumeBackgroundProcess();
                }

                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ApplyConflictResolutionResult");
            }
        }
        #endregion

        #region CancelAllPrintSettings
        /// <summary>
        /// 印刷設定の変更をキャンセルし、最後に保存した状態にする
        /// </summary>
        public void CancelAllPrintSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CancelAllPrintSettings");

                initializeConflictHandler();
                // The conflict handler restores the saved state. The template flags are cleared
                // only when an import handler exists.
                m_conflictHandler.CancelAllPrintSettings();

                if (m_importHandler != null)
                {
                    m_importHandler.IsAutoPaperOrientPrintTemplate = null;
                    m_conflictHandler.SetIsAutoPaperOrintPrintTemplateByImport(null);
                }
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CancelAllPrintSettings");
            }
        }
        #endregion

        #region ResetPrintSetting
        /// <summary>
        /// 印刷設定を初期化
        /// </summary>
        public void ResetPrintSetting()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResetPrintSetting");

                // Uses the conflict handler directly without initializing it, so it must already
                // exist.
                m_conflictHandler.ResolveConflictResetAllSettings();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResetPrintSetting");
            }
        }
        #endregion

        #region GetUsableDocumentAttributes
        /// <summary>
        /// 文書印刷設定アトリビュート利用可否リストを返す
        /// </summary>
        /// <returns>文書印刷設定アトリビュート利用可否リスト</returns>
        public IDictionary<DtAttribute, bool> GetUsableDocumentAttributes()
        {
            IDictionary<DtAttribute, bool> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetUsableDocumentAttributes");

                initializeConflictHandler();

                // The map of usable document attributes comes from the conflict handler, which is
                // built first if it is missing.
                result = m_conflictHandler.GetUsableDocumentAttributes();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetUsableDocumentAttributes",
                                    "Return = {0}", "Dictionary<DtAttribute, Boolean>");
            }

            return result;
        }
        #endregion

        #region GetUsableChapterAttributes
        /// <summary>
        /// 章印刷設定アトリビュート利用可否リストを返す
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>章印刷設定アトリビュート利用可否リスト</returns>
        public IDictionary<DtAttribute, bool> GetUsableChapterAttributes(int i_chapterIndex)
        {
            IDictionary<DtAttribute, bool> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetUsableChapterAttributes", "Argument1 = {0}", i_chapterIndex);

                if (0 > i_chapterIndex)
                {
                    throw new ArgumentOutOfRangeException("i_chapterIndex");
                }

                initializeConflictHandler();

                // The chapter map is fetched only after the index has passed the negative check.
                result = m_conflictHandler.GetUsableChapterAttributes(i_chapterIndex);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetUsableChapterAttributes", 
                                        "Return = {0}", "Dictionary<DtAttribute, Boolean>");
            }

            return result;
        }
        #endregion

        #region GetUsablePageAttributes
        /// <summary>
        /// ページ印刷設定アトリビュート利用可否リストを返す
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>ページ印刷設定アトリビュート利用可否リスト</returns>        
        public IDictionary<DtAttribute, bool> GetUsablePageAttributes(int i_pageIndex)
        {
            IDictionary<DtAttribute, bool> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetUsablePageAttributes", "Argument1 = {0}", i_pageIndex);

                if (0 > i_pageIndex)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                initializeConflictHandler();

                // The page map is fetched only after the index has passed the negative check.
                result = m_conflictHandler.GetUsablePageAttributes(i_pageIndex);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetUsablePageAttributes",
                                    "Return = {0}", "Dictionary<DtAttribute, Boolean>");
            }

            return result;
        }
        #endregion

        #region IsLongPaperSize
        /// <summary>
        /// 指定したサイズの用紙が長尺紙かどうかを判定する
        /// </summary>
        /// <param name="i_paperSize">TPaperCode型の判別したいサイズ値</param>
        /// <returns>i_paperParamのサイズの用紙が長尺紙の場合 そうでない場合False</returns>
        public bool IsLongPaperSize(int i_paperSize)
        {
            // Starts as true; that value appears only in the log when the check throws.
            bool result = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsLongPaperSize", "Argument1 = {0}", i_paperSize);

                initializeConflictHandler();

                result = m_conflictHandler.IsLongPaperSize(i_paperSize);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsLongPaperSize",
                                        "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region IsAvailableColorMode
        /// <summary>
        /// プリンタがカラーモードを選択可能か
        /// </summary>
        /// <returns>選択可能か</returns>
        public bool IsAvailableColorMode()
        {
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsAvailableColorMode");

                initializeDeviceHandler();

                // The device handler is rebound to the current binder file before the query.
                result = m_deviceHandler.IsAvailableColorMode();
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsAvailableColorMode", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region IsAvailableColorModeChangeResetDC
        /// <summary>
        /// プリンタがカラーモードを選択が可能かどうか(変更でDCをリセット設定を含む)
        /// </summary>
        /// <returns>カラーモードを選択が可能かどうか(変更でDCをリセット設定を含む)</returns>
        public bool IsAvailableColorModeChangeResetDC()
        {
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsAvailableColorModeChangeResetDC");

                initializeDeviceHandler();

                // Same rebinding as IsAvailableColorMode before the query.
                result = m_deviceHandler.IsAvailableColorModeChangeResetDC();
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + ".IsAvailableColorModeChangeResetDC",
                    "Return = {0}", 
                    result);
            }

            return result;
        }
        #endregion

        #region IsAvailableApproachBookletCenter
        /// <summary>
        /// ブックレット製本で紙寄せが設定可能かどうか
        /// </summary>
        /// <returns>設定可能ならTrue</returns>
        public bool IsAvailableApproachBookletCenter()
        {
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsAvailableApproachBookletCenter");

                initializeDeviceHandler();

                result = m_deviceHandler.IsAvailableApproachBookletCenter();
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsAvailableApproachBookletCenter", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region IsAvailableBookletPrint
        /// <summary>
        /// 小冊子印刷が可能かどうか
        /// </summary>
        /// <param name="i_paperSize">TPaperCode</param>
        /// <returns>可能ならTrue</returns>
        public bool IsAvailableBookletPrint(int i_paperSize)
        {
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsAvailableBookletPrint", "Argument1 = {0}", i_paperSize);

                initializeDeviceHandler();

                // The paper size code goes unchanged to the device handler after rebinding.
                result = m_deviceHandler.IsAvailableBookletPrint(i_paperSize);
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsAvailableBookletPrint", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetMaxNumberOfCopiesForOffset
        /// <summary>
        /// プリンタがサポートできる区分けの最大部数を取得します。
        /// </summary>
        /// <returns>加工後区分けできる最大部数</returns>
        public int GetMaxNumberOfCopiesForOffset()
        {
            var result = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetMaxNumberOfCopiesForOffset");

                initializeDeviceHandler();

                // Answered by the device handler after rebinding.
                result = m_deviceHandler.GetMaxNumberOfCopiesForOffset();
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetMaxNumberOfCopiesForOffset", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region IsInserter
        /// <summary>
        /// フィーダがインサータかどうか
        /// </summary>
        /// <param name="i_feedID">フィーダID</param>
        /// <returns>インサータならはTrue</returns>
        public bool IsInserter(int i_feedID)
        {
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsInserter", "Argument1 = {0}", i_feedID);

                // A static device-handler call, so unlike the other device queries here it needs
                // no binder file.
                result = CDtDeviceHandler.IsInserter(i_feedID);
            }
            finally
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsInserter", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetMaxFoldingNumber
        /// <summary>
        /// デバイスの最大折数を返す
        /// </summary>
        /// <returns>デバイスの最大折数</returns>
        public int GetMaxFoldingNumber()
        {
            int result = 0;

            try
            {
                // This method uses the local variants of the start and end logs.
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".GetMaxFoldingNumber");

                initializeDeviceHandler();
                result = m_deviceHandler.GetMaxFoldingNumber();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".GetMaxFoldingNumber", "Return = {0}", result);
            }

            return result;
        }
        #endregion
        #endregion

        #region PreviewWithColorMode
        /// <summary>
        /// プレビューでカラーモードとして表示するか
        /// </summary>
        /// <param name="i_previewWithColorMode">カラープレビューのフラグ</param>
        public void SetPreviewWithColorMode(bool i_previewWithColorMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetPreviewWithColorMode", "Argument1 = {0}", i_previewWithColorMode);

                // Work happens only when the value changes. The view handler is updated before the
                // library setting, and the IsPreviewWithColorMode case in
                // notifyChangedBinderLibrarySettings then sets IsChangedPreviewWithColorMode.
                if (i_previewWithColorMode != m_binderLibrarySettings.IsPreviewWithColorMode)
                {
                    initializeAndFormalizeViewDataHandler();
                    m_viewDataHandler.SetPreviewWithColorMode(i_previewWithColorMode);
                    m_binderLibrarySettings.IsPreviewWithColorMode = i_previewWithColorMode;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetPreviewWithColorMode");
            }
        }
        #endregion

        #region Edit

        #region PrepareEditVariableLibrary
        /// <summary>
        /// 差し込みライブラリを編集モードに設定する
        /// </summary>
        /// <returns>差し込みライブラリ</returns>
        public CDtVariableLib PrepareEditVariableLibrary()
        {
            initializeVariableHandler();
            // Pair with EndEditVariableLibrary; both build the variable handler if it is missing.
            return m_variableHandler.PrepareEditVariableLibrary();
        }
        #endregion

        #region EndEditVariableLibrary
        /// <summary>
        /// 差し込みライブラリの編集モードを終了する
        /// </summary>
        public void EndEditVariableLibrary()
        {
            initializeVariableHandler();
            // Closes the edit started by PrepareEditVariableLibrary on the same variable handler.
            m_variableHandler.EndEditVariableLibrary();
        }
        #endregion

        #region GetPrintPagePreviewCount
        /// <summary>
        /// プレビュー生成用文書ページ数を取得する
        /// </summary>
        /// <returns>プレビュー生成用文書ページ数</returns>
        public int GetPrintPagePreviewCount()
        {
            int result = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPrintPagePreviewCount");

                // Only creates the view data handler. No formalize step runs and no conflict
                // handler is built, unlike GetOutputPaperCount.
                initializeViewDataHandler();

                result = m_viewDataHandler.GetPrintPagePreviewCount();
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPrintPagePreviewCount",
                                        "Return = {0}", result);
            }
        
            return  result;
        }
        #endregion

        #region GetAllPrintPagePreviewSize
        /// <summary>
        /// プレビュー生成用文書の全ページのサイズを取得する
        /// </summary>
        /// <param name="i_zoom">拡大率</param>
        /// <returns>プレビュー生成用文書の全ページのサイズ</returns>
        public IList<System.Windows.Size> GetAllPrintPagePreviewSize(int i_zoom)
        {
            IList<System.Windows.Size> result = null;
            
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetAllPrintPagePreviewSize", "Argument1 = {0}", i_zoom);

                initializeViewDataHandler();

                // Uses the same unformalized handler; here the zoom is an int.
                result = m_viewDataHandler.GetAllPrintPagePreviewSize(i_zoom);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetAllPrintPagePreviewSize",
                                        "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetPrintPagePreview
        /// <summary>
        /// プレビュー生成用文書のプレビュー画像を取得する
        /// </summary>
        /// <param name="i_pageIndex">文書ページインデックス</param>
        /// <param name="i_zoom">拡大率</param>
        /// <param name="i_isOutputAnnotation">印刷用フラグ</param>
        /// <param name="i_cancellationToken">処理を継続するかどうかの判別に使用するトークン</param>
        /// <param name="o_imageWarning">ページ警告</param>
        /// <returns>プレビュー生成用文書のプレビュー画像</returns>
        public ImageSource GetPrintPagePreview(
                                    int i_pageIndex,
                                    int i_zoom,
                                    bool i_isOutputAnnotation,
                                    CancellationToken? i_cancellationToken,
                                    ref DtPageImageWarning o_imageWarning)
        {
            ImageSource result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPrintPagePreview", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_pageIndex, i_zoom, i_isOutputAnnotation, i_cancellationToken, "o_imageWarning");

                initializeViewDataHandler();

                // A missing token becomes CancellationToken.None, which never signals
                // cancellation.
                CancellationToken cancellationToken = CancellationToken.None;
                if (i_cancellationToken.HasValue)
                {
                    cancellationToken = i_cancellationToken.Value;
                }

                result = m_viewDataHandler.GetPrintPagePreview(i_pageIndex,
                                                       i_zoom,
                                                       i_isOutputAnnotation,
                                                       cancellationToken,
                                                       ref o_imageWarning);
            }
            finally 
            {
                // -------------------------------------------------------------
                // 終了ログ
                // -------------------------------------------------------------
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPrintPagePreview",
                                    "Return = {0} : Result1 = {1}", result, o_imageWarning);
            }

            return result;
        }
        #endregion

        #region MakeBinder
        /// <summary>
        /// Iwbファイルを生成する
        /// </summary>
        /// <param name="i_outputBinderFilePath">出力先Iwbファイルパス</param>
        /// <param name="i_importFileList">取込ファイルリスト</param>
        /// <param name="i_reduceLargePaperSize">長尺紙を変換する場合の用紙</param>
        /// <param name="i_timeoutEventHandler">タイムアウトイベントハンドラ</param>
        /// <param name="i_authorName">作者名</param>
        /// <param name="o_errorImportFileList">エラー取込ファイルリスト</param>
        /// <returns>Iwbファイルが生成できたらtrue</returns>
        public static bool MakeBinder(string i_outputBinderFilePath,
                                    CDtReadOnlyImportFileList i_importFileList,
                                    Size i_reduceLargePaperSize,
                                    EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler,
                                    string i_authorName,
                                    Collection<CDtImportFile> o_errorImportFileList)
        {
            // The default print settings are read once and given both to the convert handler's
            // constructor and to MakeBinder. Each call builds a new convert handler.
            var printSettings = CDtPrintSettingsUtility.ReadDefaultPrintSettings();
            var binderConvertHandler = new CDtBinderConvertHandler(printSettings);
        
            return binderConvertHandler.MakeBinder(
                i_outputBinderFilePath,
                i_importFileList,
                i_reduceLargePaperSize,
                printSettings,
                i_timeoutEventHandler,
                i_authorName,
                o_errorImportFileList);
        }
        #endregion

        #region MakePdf
        /// <summary>
        /// PDFファイルを生成する
        /// </summary>
        /// <param name="i_makePdfSettings">PDF生成設定</param>
        /// <returns>PDF生成結果</returns>
        public static CDtMakePdfResult MakePdf(CDtMakePdfSettings i_makePdfSettings)
        {
            // A new convert handler with the default print settings is built per call; no instance
            // state is used.
            var printSettings = CDtPrintSettingsUtility.ReadDefaultPrintSettings();
            var binderConvertHandler = new CDtBinderConvertHandler(printSettings);
            
            return binderConvertHandler.MakePdf(i_makePdfSettings);
        }
        #endregion

        #region MakePdf(Bates number)
        /// <summary>
        /// PDFファイルを生成する
        /// </summary>
        /// <param name="i_makePdfSettings">PDF生成設定</param>
        /// <param name="i_batesNumberSettings">Batesスタンプを追加生成したPDF出力設定</param>
        /// <returns>PDF生成結果</returns>
        public static CDtMakeBatesNumberPdfResult MakePdf(CDtMakePdfSettings i_makePdfSettings,
                                                            CDtMakeBatesNumberPdfSettings i_batesNumberSettings)
        {
            // Same setup as the single-argument MakePdf, with the Bates settings passed on as
            // well.
            var printSettings = CDtPrintSettingsUtility.ReadDefaultPrintSettings();
            var binderConvertHandler = new CDtBinderConvertHandler(printSettings);
            
            return binderConvertHandler.MakePdf(i_makePdfSettings, i_batesNumberSettings);
        }
        #endregion

        #region MakeWord
        /// <summary>
        /// Wordファイルを生成する
        /// </summary>
        /// <param name="i_makeWordSettings">Word生成設定</param>
        /// <returns>Word生成結果</returns>
        public static CDtMakeWordResult MakeWord(CDtMakeWordSettings i_makeWordSettings)
        {
            // Each call reads the default print settings and builds its own convert handler.
            var printSettings = CDtPrintSettingsUtility.ReadDefaultPrintSettings();
            var binderConvertHandler = new CDtBinderConvertHandler(printSettings);
            
            return binderConvertHandler.MakeWord(i_makeWordSettings);
        }
        #endregion

        #region MakeExcel
        /// <summary>
        /// Excelファイルを生成する
        /// </summary>
        /// <param name="i_makeExcelSettings">Excel生成設定</param>
        /// <returns>Excel生成結果</returns>
        public static CDtMakeExcelResult MakeExcel(CDtMakeExcelSettings i_makeExcelSettings)
        {
            // Same per-call setup as MakeWord.
            var printSettings = CDtPrintSettingsUtility.ReadDefaultPrintSettings();
            var binderConvertHandler = new CDtBinderConvertHandler(printSettings);
            
            return binderConvertHandler.MakeExcel(i_makeExcelSettings);
        }
        #endregion

        #region ConvertMultiPageTiffToPdf
        /// <summary>
        /// Multi-page TIFFファイルをPDFファイルに変換する
        /// </summary>
        /// <param name="i_pdfPath">変換先PDFファイルパス</param>
        /// <param name="i_tiffPath">TIFFファイルパス</param>
        /// <param name="i_excludePageList">除外ページリスト</param>
        public static void ConvertMultiPageTiffToPdf(string i_pdfPath, string i_tiffPath, IList<int> i_excludePageList)
        {
            var printSettings = CDtPrintSettingsUtility.ReadDefaultPrintSettings();
            var handler = new CDtBinderConvertHandler(printSettings);

            // The exclude list and both paths go to a convert handler built for this call only.
            handler.ConvertMultiPageTiffToPdf(i_pdfPath, i_tiffPath, i_excludePageList);
        }
        #endregion

        #region MakeTiff
        /// <summary>
        /// TIFFファイルを生成する
        /// </summary>
        /// <param name="i_makeTiffSettings">TIFF生成設定</param>
        /// <returns>TIFF生成結果</returns>
        public static CDtMakeTiffResult MakeTiff(CDtMakeTiffSettings i_makeTiffSettings)
        {
            var printSettings = CDtPrintSettingsUtility.ReadDefaultPrintSettings();
            var binderConvertHandler = new CDtBinderConvertHandler(printSettings);
            
            // Same per-call setup as the other Make methods.
            return binderConvertHandler.MakeTiff(i_makeTiffSettings);
        }
        #endregion

        #region MakeJpeg
        /// <summary>
        /// JPEGファイルを生成する
        /// </summary>
        /// <param name="i_makeJpegSettings">JPEG生成設定</param>
        /// <returns>JPEG生成結果</returns>
        public static CDtMakeJpegResult MakeJpeg(CDtMakeJpegSettings i_makeJpegSettings)
        {
            var printSettings = CDtPrintSettingsUtility.ReadDefaultPrintSettings();
            var binderConvertHandler = new CDtBinderConvertHandler(printSettings);
            
            // Same per-call setup as MakeTiff.
            return binderConvertHandler.MakeJpeg(i_makeJpegSettings);
        }
        #endregion

        #region EnumSupportTiffColorModes
        /// <summary>
        /// サポートしているTIFF出力形式の色モード一覧取得
        /// </summary>
        /// <returns>サポートしているTIFF出力形式の色モード一覧</returns>
        public static IList<DtImageColorMode> EnumSupportTiffColorModes()
        {
            // Static query; unlike the Make methods, it reads no print settings.
            return CDtBinderConvertHandler.EnumSupportTiffColorModes();
        }
        #endregion

        #region EnumSupportTiffCopmpressionFormats
        /// <summary>
        /// サポートしているTIFF出力形式の圧縮フォーマット一覧取得
        /// </summary>
        /// <param name="i_colorMode">色モード</param>
        /// <returns>サポートしているTIFF出力形式の圧縮フォーマット一覧</returns>
        public static IList<DtTiffCopmpressionFormat> EnumSupportTiffCopmpressionFormats(DtImageColorMode i_colorMode)
        {
            return CDtBinderConvertHandler.EnumSupportTiffCopmpressionFormats(i_colorMode);
        }
        #endregion

        #region GetPdfAuthor
        /// <summary>
        /// Pdfファイルの作成者を返却
        /// </summary>
        /// <returns>PDFファイルの作成者文字列</returns>
        public static string GetPdfAuthor()
        {
            // Both PDF metadata strings come from CDtPdfMetaData, not from any document.
            return CDtPdfMetaData.Author;
        }
        #endregion

        #region GetPdfCreator
        /// <summary>
        /// Pdfファイルの作成アプリケーションを返却
        /// </summary>
        /// <returns>PDFファイルの作成アプリケーション文字列</returns>
        public static string GetPdfCreator()
        {
            return CDtPdfMetaData.Creator;
        }
        #endregion

        #endregion

        #endregion

        #region プロテクト メソッド

        #region Disposeパターンの実装
        /// <summary>
        /// マネージドおよびアンマネージド リソースを解放します。
        /// </summary>
        /// <param name="i_disposing">マネージドとアンマネージス両方のリソースを解放する場合はtrue。アンマネージリソースだけを解放する場合はfalse。</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // 早期終了
            if (m_disposed)
            {
                // A second call returns at once, so each handler is released at most once.
                return;
            }

            // マネージドリソースを開放
            if (i_disposing)
            {
                // Output handlers go first, and the shared output handler follows the print,
                // office, image and PDF handlers built on it. Then come view data, import, binder
                // data, the first-page event, print settings, conflict, the notify controller and
                // the history wrapper. Device, document, alternative, variable and contents
                // handlers are not touched.
                if (m_outputPdfHandler != null)
                {
                    m_outputPdfHandler.Dispose();
                    m_outputPdfHandler = null;
                }
                    
                if (m_outputImageHandler != null)
                {
                    m_outputImageHandler.Dispose();
                    m_outputImageHandler = null;
                }

                if (m_outputOfficeHandler != null)
                {
                    m_outputOfficeHandler.Dispose();
                    m_outputOfficeHandler = null;
                }

                if (m_outputPrintHandler != null)
                {
                    m_outputPrintHandler.Dispose();
                    m_outputPrintHandler = null;
                }

                if (m_outputHandler != null)
                {
                    m_outputHandler.Dispose();
                    m_outputHandler = null;
                }

                if (m_viewDataHandler != null)
                {
                    m_viewDataHandler.Dispose();
                    m_viewDataHandler = null;
                }
                
                if (m_importHandler != null)
                {
                    // The change event is unsubscribed before the import handler is disposed.
                    m_importHandler.ChangeEventHandler -= notiflyChangedBinderDocumentEventHandler;

                    m_importHandler.Dispose();
                    m_importHandler = null;
                }
                
                if (m_binderDataHandler != null)
                {
                    m_binderDataHandler.Dispose();
                    m_binderDataHandler = null;
                }

                if (m_importFirstPageAddEvent != null)
                {
                    m_importFirstPageAddEvent.Dispose();
                    m_importFirstPageAddEvent = null;
                }
                
                if (m_printSettingsHandler != null)
                {
                    m_printSettingsHandler.Dispose();
                    m_printSettingsHandler = null;
                }

                if (m_conflictHandler != null)
                {
                    m_conflictHandler.Dispose();
                    m_conflictHandler = null;
                }

                if (_notifyController != null)
                {
                    deleteNotifyController();
                }

                if (m_changeIwbHistoryManager != null)
                {
                    deleteChangeIwbHistoryManager();
                }
            }

            // The flag is set on both paths, including i_disposing false, where nothing is
            // released.
            m_disposed = true;
        }
        #endregion

        #endregion

        #region プライベートメソッド

        #region 挿入ハンドラの初期化を行う
        /// <summary>
        /// 挿入ハンドラの初期化を行う
        /// </summary>
        private void initializeImportHandler()
        {
            if (m_importHandler == null)
            {
                // The binder file and default print settings are taken as they are at first use;
                // later calls reuse this instance.
                m_importHandler = new CDtImportHandler(BinderFile, getDefaultPrintSettings());
                
                // Import changes reach NotifyController through
                // notiflyChangedBinderDocumentEventHandler. Dispose removes this subscription.
                m_importHandler.ChangeEventHandler += notiflyChangedBinderDocumentEventHandler;
            }
        }
        #endregion
        
        #region 追加印刷設定を返す
        /// <summary>
        /// 追加印刷設定を返す
        /// </summary>
        /// <remarks>
        ///  追加印刷設定　汎用スキャン印刷・印刷用スペシャルアクション可否情報
        /// </remarks>
        /// <returns>追加印刷設定</returns>
        private CDtPrintSettings getDefaultPrintSettings()
        {
            CDtPrintSettings result = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".getDefaultPrintSettings");

                // The as cast yields null when the extra data object returns settings of another
                // type.
                result = m_extraDataAccessObject.GetDefaultPrintSettings() as CDtPrintSettings;
            }
            finally 
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getDefaultPrintSettings", "Return = {0}", "CDtPrintSettings");
            }

            return result;
        }
        #endregion

        #region デフォルト設定を返す
        /// <summary>
        /// デフォルト設定を返す
        /// </summary>
        /// <returns>デフォルト設定</returns>
        private CDtDefaultSettings getDefaultBinderSettings()
        {
            CDtDefaultSettings result = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".getDefaultBinderSettings");

                // Read from the extra data access object on every call, with no caching here.
                result = m_extraDataAccessObject.GetDefaultBinderSettings();
            }
            finally 
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getDefaultBinderSettings", "Return = {0}", "CDtDefaultSettings");
            }

            return result;
        }
        #endregion

        #region BinderDataを初期化する
        /// <summary>
        /// BinderDataを初期化する
        /// </summary>
        private void initializeBinderDataHandler()
        {
            if (m_binderDataHandler == null)
            {
                // The data handler reports variable data updates to notifyUpdateVariableData.
                m_binderDataHandler = new CDtBinderDataHandler(notifyUpdateVariableData);
            }

            // The print settings handler is built only once a binder file exists. Before the first
            // open it stays null here.
            if ((BinderFile != null) && (m_printSettingsHandler == null))
            {
                initializePrintSettingsHandler();
            }
        }
        #endregion

        #region デバイスの初期化を行う
        /// <summary>
        /// デバイスの初期化を行う
        /// </summary>
        private void initializeDeviceHandler()
        {
            if(BinderFile == null)
            {
                // Thrown before any handler is built, so a failed call leaves no partly built
                // state.
                throw new InvalidOperationException("BinderFileがnull");
            }

            if (m_deviceHandler == null)
            {
                m_deviceHandler = new CDtDeviceHandler();
            }

            if (m_printSettingsHandler == null)
            {
                initializePrintSettingsHandler();
            }

            // Runs on every call, so the device handler is rebound to the current binder file and
            // print settings handler each time.
            m_deviceHandler.InitializeData(BinderFile, m_printSettingsHandler);
        }
        #endregion

        #region 構造の初期化を行う
        /// <summary>
        /// 構造の初期化を行う
        /// </summary>
        private void initializeDocumentHandler()
        {
            if(BinderFile == null)
            {
                throw new InvalidOperationException("BinderFileがnull");
            }

            if (m_documentHandler == null)
            {
                m_documentHandler = new CDtDocumentHandler(BinderFile);
            }

            if(m_printSettingsHandler == null)
            {
                initializePrintSettingsHandler();
            }

            // Runs on every call, rebinding the document handler in the same way.
            m_documentHandler.InitializeData(m_printSettingsHandler);
        }
        #endregion

        #region ビューデータ初期化
        /// <summary>
        /// ビューデータ初期化
        /// </summary>
        private void initializeViewDataHandler()
        {
            if(BinderFile == null)
            {
                throw new InvalidOperationException("BinderFileがnull");
            }

            if (m_viewDataHandler == null)
            {
                // Built with the model ID, the binder file and the shared library settings.
                m_viewDataHandler = new CDtViewDataHandler(m_modelId, BinderFile, m_binderLibrarySettings);
                m_viewDataHandler.UpdateViewData += updateViewDataHandler;
                // Dispatcher.CurrentDispatcher is the dispatcher of the thread that first creates
                // the handler. A dispatcher is created for that thread if it had none.
                m_viewDataHandler.ModelDispatcher = Dispatcher.CurrentDispatcher;
            }
        }
        #endregion

        #region ビューデータ初期化 + 整形
        /// <summary>
        /// ビューデータ初期化 + 整形
        /// </summary>
        private void initializeAndFormalizeViewDataHandler()
        {
            initializeViewDataHandler();

            initializeConflictHandler();
            // Formalize runs on every call, with the default binder settings and the conflict
            // handler's PrintSettingsOptimizedCompletedEvent.
            m_viewDataHandler.Formalize(getDefaultBinderSettings(), m_conflictHandler.PrintSettingsOptimizedCompletedEvent);
        }
        #endregion

        #region ビューデータ更新イベントハンドラ
        /// <summary>
        /// ビューデータ更新イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベントデータ</param>
        private void updateViewDataHandler(object i_sender, CDtUpdateViewDataEventArgs i_e)
        {
            // ImageUpdate passes its data on. FinishOfAllPages becomes AllPageAdded with no data.
            // Other kinds are dropped.
            if (i_e.EventKind == DtUpdateViewDataEventKind.ImageUpdate)
            {
                notifyUpdateViewDataEvent(DtImportUpdateViewEventKind.ImageUpdate, i_e.EventData);
            }
            else if (i_e.EventKind == DtUpdateViewDataEventKind.FinishOfAllPages)
            {
                notifyUpdateViewDataEvent(DtImportUpdateViewEventKind.AllPageAdded, null);
            }
        }
        #endregion

        #region 印刷の向き最適化
        /// <summary>
        /// 印刷の向き最適化を行います。
        /// </summary>
        private void optimizePaperOrientForImport()
        {
            // The callers build the conflict handler first, and Import and InsertNoDocumentPage
            // hold its lock. The steps are: resolve orientation, formalize the view data, suspend
            // background work, apply the result, raise the history, resume, then notify.
            m_conflictHandler.ResolveConflictPaperOrientOptimization();

            CDtChangeIwbEventArgs cnChangeEventArgs = null;
            bool resumeBackgroundProcess = false;
            try
            {
                initializeAndFormalizeViewDataHandler();
                m_viewDataHandler.SuspendBackgroundProcess();
                resumeBackgroundProcess = true;

                // Applying and raising the history happen while background work is suspended.
                cnChangeEventArgs = m_conflictHandler.ApplyConflictResolutionResult();
                IncrementHistory();
            }
            finally
            {
                if (resumeBackgroundProcess)
                {
                    m_viewDataHandler.ResumeBackgroundProcess();
                }
            }

            // The notice is sent after resuming. If applying throws, the finally block still
            // resumes, but no notice is sent.
            NotifyController.TryNotify(cnChangeEventArgs);
        }
        #endregion

        #region ビュー更新イベント通知
        /// <summary>
        /// ビュー更新イベント通知
        /// </summary>
        /// <param name="i_eventKind">イベント種別</param>
        /// <param name="i_eventData">イベントデータ</param>
        private void notifyUpdateViewDataEvent(DtImportUpdateViewEventKind i_eventKind, object i_eventData)
        {
            // Only PrepareImport with notifications enabled stores a callback. Until then, view
            // events are dropped.
            if (m_updateViewCallback != null)
            {
                CDtImportUpdateViewInformation updateViewInformation = new CDtImportUpdateViewInformation();
                updateViewInformation.EventKind = i_eventKind;
                updateViewInformation.Information = i_eventData;
                m_updateViewCallback(updateViewInformation);
            }
        }
        #endregion

        #region 印刷設定ハンドラの初期化を行う
        /// <summary>
        /// 印刷設定ハンドラの初期化を行う
        /// </summary>
        private void initializePrintSettingsHandler()
        {
            if (BinderFile == null)
            {
                throw new InvalidOperationException("BinderFileがnull");
            }

            if (m_printSettingsHandler == null)
            {
                // Built once against the binder file at first use.
                m_printSettingsHandler = new CDtPrintSettingsHandler(BinderFile);
            }
        }
        #endregion

        #region 追加競合ハンドラの初期化を行う
        /// <summary>
        /// 追加競合ハンドラの初期化を行う
        /// </summary>
        private void initializeConflictHandler()
        {
            if(BinderFile == null)
            {
                throw new InvalidOperationException("BinderFileがnull");
            }

            // Built in dependency order: print settings, then alternative, then the conflict
            // handler, which receives both together with the library and default settings.
            if (m_printSettingsHandler == null)
            {
                initializePrintSettingsHandler();
            }

            if (m_alternativeHandler == null)
            {
                initializeAlternativeHandler();
            }

            if (m_conflictHandler == null)
            {
                var binderSettings = getDefaultBinderSettings();
                var printSettings = getDefaultPrintSettings();

                m_conflictHandler = new CDtConflictHandler(BinderFile, m_binderLibrarySettings, printSettings, binderSettings, m_alternativeHandler, m_printSettingsHandler);
            }
        }
        #endregion

        #region 変更競合状態ハンドラの初期化を行う
        /// <summary>
        /// 変更競合状態ハンドラの初期化を行う
        /// </summary>
        private void initializeAlternativeHandler()
        {
            if(BinderFile == null)
            {
                throw new InvalidOperationException("BinderFileがnull");
            }

            if(m_printSettingsHandler == null)
            {
                initializePrintSettingsHandler();
            }

            if (m_alternativeHandler == null)
            {
                var defaultPrintSettings = getDefaultBinderSettings();
                // The stamp manager comes from the extra data object's stamp data access object.
                var registerStampManager = m_extraDataAccessObject.StampDataAccessObject.GetRegisterStampManager();
                m_alternativeHandler = new CDtAlternativeHandler(defaultPrintSettings, m_printSettingsHandler, registerStampManager);
            }
        }
        #endregion

        #region 出力ハンドラの初期化を行う
        /// <summary>
        /// 出力ハンドラの初期化を行う
        /// </summary>
        private void initializeOutputHandler()
        {
            if (BinderFile == null)
            {
                throw new InvalidOperationException("BinderFileがnull");
            }

            if (m_outputHandler == null)
            {
                var defaultPrintSettings = getDefaultBinderSettings();
                // The shared output handler gets the binder file, the library settings and the
                // default binder settings.
                m_outputHandler = new CDtOutputHandler(BinderFile, m_binderLibrarySettings, defaultPrintSettings);
            }
        }
        #endregion

        #region 印刷ハンドラの初期化を行う
        /// <summary>
        /// 印刷ハンドラの初期化を行う
        /// </summary>
        private void initializeOutputPrintHandler()
        {
            if (BinderFile == null)
            {
                throw new InvalidOperationException("BinderFileがnull");
            }

            // The print handler depends on the conflict, variable, print settings and output
            // handlers, which are built in that order.
            if(m_conflictHandler == null)
            {
                initializeConflictHandler();
            }

            if (m_variableHandler == null)
            {
                initializeVariableHandler();
            }
            
            if (m_printSettingsHandler == null)
            {
                initializePrintSettingsHandler();
            }
            
            if (m_outputHandler == null)
            {
                initializeOutputHandler();
            }
            
            if (m_outputPrintHandler == null)
            {
                m_outputPrintHandler = new CDtOutputPrintHandler(m_outputHandler, m_conflictHandler, m_variableHandler, m_printSettingsHandler);
            }
        }
        #endregion

        #region Office形式出力ハンドラの初期化を行う
        /// <summary>
        /// Office形式出力ハンドラの初期化を行う
        /// </summary>
        private void initializeOutputOfficeHandler()
        {
            if (BinderFile == null)
            {
                throw new InvalidOperationException("BinderFileがnull");
            }
            
            if (m_outputHandler == null)
            {
                initializeOutputHandler();
            }
            
            if (m_outputOfficeHandler == null)
            {
                // Built over the shared output handler, which is created first if it is missing.
                m_outputOfficeHandler = new CDtOutputOfficeHandler(m_outputHandler);
            }
        }
        #endregion

        #region 画像形式出力ハンドラの初期化を行う
        /// <summary>
        /// 画像形式出力ハンドラの初期化を行う
        /// </summary>
        private void initializeOutputImageHandler()
        {
            if (BinderFile == null)
            {
                throw new InvalidOperationException("BinderFileがnull");
            }
            
            if (m_outputHandler == null)
            {
                initializeOutputHandler();
            }
            
            if (m_outputImageHandler == null)
            {
                // Also built over the shared output handler.
                m_outputImageHandler = new CDtOutputImageHandler(m_outputHandler);
            }
        }
        #endregion

        #region PDF形式出力ハンドラの初期化を行う
        /// <summary>
        /// PDF形式出力ハンドラの初期化を行う
        /// </summary>
        private void initializeOutputPdfHandler()
        {
            if (BinderFile == null)
            {
                throw new InvalidOperationException("BinderFileがnull");
            }
            
            if (m_outputHandler == null)
            {
                initializeOutputHandler();
            }
            
            if (m_outputPdfHandler == null)
            {
                // Also built over the shared output handler.
                m_outputPdfHandler = new CDtOutputPdfHandler(m_outputHandler);
            }
        }
        #endregion

        #region 差し込みハンドラの初期化を行う
        /// <summary>
        /// 差し込みハンドラの初期化を行う
        /// </summary>
        private void initializeVariableHandler()
        {
            if (BinderFile == null)
            {
                throw new InvalidOperationException("BinderFileがnull");
            }

            if (m_variableHandler == null)
            {
                // Built once against the binder file at first use.
                m_variableHandler = new CDtVariableHandler(BinderFile);
            }
        }
        #endregion

        #region 目次ハンドラの初期化を行う
        /// <summary>
        /// 目次ハンドラの初期化を行う
        /// </summary>
        private void initializeContentsHandler()
        {
            if (BinderFile == null)
            {
                throw new InvalidOperationException("BinderFileがnull");
            }
            
            if (m_printSettingsHandler == null)
            {
                initializePrintSettingsHandler();
            }

            if (m_contentsHandler == null)
            {
                // Receives the binder file, the library settings, the default binder settings and
                // the print settings handler.
                m_contentsHandler = new CDtContentsHandler(BinderFile, m_binderLibrarySettings, getDefaultBinderSettings(), m_printSettingsHandler);
            }
        }
        #endregion

        #region NotifyController生成
        /// <summary>
        /// NotifyController生成
        /// </summary>
        private void createNotifyController()
        {
            _notifyController = new CDtChangeEventArgsController();
            // The subscription made here is removed only by deleteNotifyController.
            _notifyController.Notifly += notifyChange;
        }
        #endregion

        #region NotifyController削除
        /// <summary>
        /// NotifyController削除
        /// </summary>
        private void deleteNotifyController()
        {
            if (_notifyController != null)
            {
                // Unsubscribes before clearing the field, so the dropped controller no longer
                // calls notifyChange.
                _notifyController.Notifly -= notifyChange;
                _notifyController = null;
            }
        }
        #endregion

        #region CDtChangeIwbHistoryManager生成
        /// <summary>
        /// CDtChangeIwbHistoryManager生成
        /// </summary>
        private void createChangeIwbHistoryManager(CDtChangeHistoryManager i_changeHistoryManager)
        {
            // Wraps the manager that the constructor received.
            m_changeIwbHistoryManager = new CDtChangeIwbHistoryManager(i_changeHistoryManager);
        }
        #endregion

        #region CDtChangeIwbHistoryManager削除
        /// <summary>
        /// CDtChangeIwbHistoryManager削除
        /// </summary>
        private void deleteChangeIwbHistoryManager()
        {
            if (m_changeIwbHistoryManager != null)
            {
                // Only the reference is dropped; this method makes no other release call.
                m_changeIwbHistoryManager = null;
            }
        }
        #endregion

        #region 文書変更イベントハンドラ
        /// <summary>
        /// 文書変更イベントハンドラ
        /// </summary>
        /// <param name="io_changeEventArgs">変更イベント内容</param>
        private void notiflyChangedBinderDocumentEventHandler(CDtChangeEventArgs io_changeEventArgs)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".notiflyChangedBinderDocumentEventHandler", "Argument1 = {0}", io_changeEventArgs);

                // Routing import changes through the controller puts them under any BeginCache
                // bracket that is currently open.
                NotifyController.TryNotify(io_changeEventArgs);
            }
            finally 
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".notiflyChangedBinderDocumentEventHandler",
                                    "Result1 = {0}", io_changeEventArgs);
            }
        }
        #endregion

        #region 変更イベントを通知する
        /// <summary>
        /// 変更イベントを通知する
        /// </summary>
        /// <param name="io_changeEventArgs">変更イベント内容</param>
        private void notifyChange(CDtChangeEventArgs io_changeEventArgs)
        {
            // Null arguments are dropped here before ChangeEventHandler is invoked.
            if (io_changeEventArgs != null)
            {
                ChangeEventHandler(io_changeEventArgs);
            }
        }
        #endregion
        
        #region 差し込みデータ変更イベントハンドラ
        /// <summary>
        /// 差し込みデータイベントハンドラ
        /// </summary>
        /// <param name="i_updateVariableData">差し込みデータ情報</param>
        private void notifyUpdateVariableData(CDtUpdateVariableData i_updateVariableData)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".notifyUpdateVariableData", "Argument1 = {0}", i_updateVariableData);

                if (i_updateVariableData != null)
                {
                    // 差し込みフィールドIDリストを更新する
                    if ((i_updateVariableData.UpdateVariableField != null)
                        && (i_updateVariableData.UpdateVariableField.Count > 0))
                    {
                        foreach (var info in i_updateVariableData.UpdateVariableField)
                        {
                            // Each entry rewrites the variable field ID list of its page in the
                            // edit document.
                            m_binderDataHandler.BinderFile.EditDocument.UpdateVariableFieldIDList(info.PageIndex, info.VariableFieldList);
                        }
                    }

                    // 差込印刷用変数初期化
                    bool? variable = default(bool?);
                    List<int> editPage = new List<int>();
                    // CanVariablePrint is ignored when the device is a fax. IsFax goes through the
                    // device handler, so it needs a loaded binder file.
                    if (i_updateVariableData.CanVariablePrint != null && !IsFax())
                    {
                        variable = i_updateVariableData.CanVariablePrint;
                    }

                    if (i_updateVariableData.EditPage != null
                        && i_updateVariableData.EditPage.Count > 0)
                    {
                        // Duplicates are dropped and the first order is kept. Example: [3, 1, 3]
                        // becomes [3, 1].
                        foreach (var pageID in i_updateVariableData.EditPage)
                        {
                            if (!editPage.Contains(pageID))
                            {
                                editPage.Add(pageID);
                            }
                        }
                    }

                    CDtChangeEventArgs changeEventArgs = null;
                    // A notice is built only when a variable flag or at least one page remains;
                    // otherwise nothing is sent.
                    if ((variable != null) || (editPage.Count > 0))
                    {
                        changeEventArgs = new CDtChangeEventArgs();
                        changeEventArgs.CanVariablePrint = variable;
                        if (editPage.Count > 0)
                        {
                            changeEventArgs.PageSettingsList = new List<CDtPageChangeSettings>();
                            foreach (var pageIndex in editPage)
                            {
                                var setting = new CDtPageChangeSettings();
                                // Each page is an in-place update, with old and new index equal,
                                // marked as variable field editing.
                                setting.Kind = CDtPageChangeSettings.DtKind.Update;
                                setting.IsVariableFieldEditing = true;
                                setting.NewPageIndex = pageIndex;
                                setting.OldPageIndex = pageIndex;
                                changeEventArgs.PageSettingsList.Add(setting);
                            }
                        }
                    }

                    if (changeEventArgs != null)
                    {
                        // NotifyController経由で変更通知を送る
                        NotifyController.TryNotify(changeEventArgs);
                    }
                }
            }
            finally 
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".notifyUpdateVariableData");
            }
        }
        #endregion

        #region 印刷設定編集可否フラグ変更
        /// <summary>
        /// 印刷設定編集可否フラグ変更
        /// </summary>
        /// <param name="i_canEditPrintSettings">印刷設定編集可能状態フラグ</param>
        private void changedCanEditPrintSettings(DtCanEditPrintSettings i_canEditPrintSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".changedCanEditPrintSettings", "Argument1 = {0}", i_canEditPrintSettings);

                // Repeated calls with the same state raise nothing.
                if (m_canEdtiPrintSettings != i_canEditPrintSettings)
                {
                    m_canEdtiPrintSettings = i_canEditPrintSettings;

                    if (NotifyChangedCanEditPrintSettings != null)
                    {
                        NotifyChangedCanEditPrintSettings(i_canEditPrintSettings);
                    }
                }
            }
            finally 
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".changedCanEditPrintSettings");
            }
        }
        #endregion

        #region 印刷物テンプレートを取得する
        /// <summary>
        /// 印刷物テンプレートを取得する
        /// </summary>
        /// <param name="i_printTemplateName">印刷物テンプレート</param>
        /// <param name="i_mode">印刷物テンプレート読込ファイル書込み可能モード</param>
        /// <returns>印刷物テンプレート</returns>
        private CDtPrintTemplate getPrintTemplate(string i_printTemplateName, DtGetTemplateItemMode i_mode)
        {
            CDtPrintTemplate result = null;

            try
            {
                // Any failure of the data access object is handled below instead of reaching the
                // caller directly.
                result = m_extraDataAccessObject.TemplateDataAccessObject.GetItemFromFileName(i_printTemplateName, i_mode);
            }
            catch (OutOfMemoryException oe)
            {
                CDtDefines.LOGGER.LogErrorException(oe);
                // OutOfMemoryException is logged and rethrown unchanged.
                throw;
            }
            catch (Exception e)
            {
                // Other exceptions are logged and swallowed, which leaves the result null.
                CDtDefines.LOGGER.LogErrorException(e);
            }

            if (result == null)
            {
                // Callers therefore receive either a template, this exception, or
                // OutOfMemoryException.
                throw new CDtCannotReadTemplateException("テンプレートが読み込めませんでした", "MBL", 5);
            }
            
            return result;
        }
        #endregion
        
        #region Library設定が変更された際のフロー
        /// <summary>
        /// Library設定が変更された際のフロー
        /// </summary>
        /// <param name="i_propertyName">変更のあったProperty名</param>
        private void notifyChangedBinderLibrarySettings(string i_propertyName)
        {
            // A new argument object is made for every change. An unknown property name still sends
            // it, with no flag set.
            var changeEventArgs = new CDtChangeIwbEventArgs();
            switch (i_propertyName)
            {
                case "PreviewClippingMode":
                    changeEventArgs.IsChangedClippingPrintableArea = true;
                    break;
                case "IsCenterImpose":
                    changeEventArgs.IsChangedCenterImpose = true;
                    break;
                case "CustomPaperMode":
                    changeEventArgs.IsChangedUseCustomPaper = true;
                    break;
                case "PaperSizeListToSearch":
                    // This case needs a loaded binder file, because initializeDeviceHandler throws
                    // without one.
                    initializeDeviceHandler();
                    m_deviceHandler.SetOutputPaperToSearch(m_binderLibrarySettings);
                    changeEventArgs.IsChangedPaperSizeListToSearch = true;
                    break;
                case "IsPreviewWithColorMode":
                    changeEventArgs.IsChangedPreviewWithColorMode = true;
                    break;
            }

            NotifyController.TryNotify(changeEventArgs);
        }
        #endregion
        
        #region HistoryManagerに持たせる文書印刷設定リストを取得する
        /// <summary>
        /// HistoryManagerに持たせる文書印刷設定リストを取得する
        /// </summary>
        /// <returns>文書印刷設定リスト</returns>
        private Dictionary<DtAttribute, object> getDocumentPrintSettings()
        {
            var result = new Dictionary<DtAttribute, object>();
            
            // Attributes whose value is null are skipped. The document print settings are fetched
            // again for each attribute, and m_printSettingsHandler must already exist.
            var attributeList =  m_printSettingsHandler.GetDocumentPrintSettings().GetAttributeList();
            foreach (var attribute in attributeList)
            {
                var value = m_printSettingsHandler.GetDocumentPrintSettings().GetValue(attribute);
                if (value != null)
                {
                    result.Add(attribute, value);
                }
            }

            return result;
        }
        #endregion
        #endregion
    }
}
