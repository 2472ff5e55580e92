/*
 * Wraps one binder library handler per document model and exposes its operations to the rest of
 * the desktop model. The constructor creates the handler for a model id and subscribes to two
 * handler events: document changes and print-settings edit restrictions. Both are re-raised
 * through this object's own events, the second translated into a UI-level enum. Most instance
 * methods forward to the handler; many wrap the call in start/end logging inside try/finally, and
 * skip it with a fixed default once the handler field is null. Static members forward to handler
 * statics and need no instance. Dispose detaches the events, disposes the handler and clears the
 * field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
    /// <summary>
    ///  バインダAPI操作のラッパクラス
    /// </summary>
    internal class CDtBinderAccessor: IDisposable, IDtBinderInterfaceGetter, IDtVariableInterfaceGetter
    {
        /// <summary>
        /// Prefix for log labels; joined with a dot and a method name, for example
        /// "CDtBinderAccessor.Open", it names the start and end records written by most methods
        /// below.
        /// </summary>
        const string LOG_CLASS_NAME = "CDtBinderAccessor";

        /// <summary>
        /// ドキュメントの変更を通知するイベント
        /// </summary>
        public event Action<CDtChangeEventArgs> ChangeEventHandler;

        /// <summary>
        /// 編集制限状態をUIに通知するイベント
        /// </summary>
        public event Action<DtCanEditSettings> NotifyChangedCanEditSettings;

        /// <summary>
        /// Private copy of the model id, taken in the constructor and handed to the handler; no
        /// other member of this class reads it afterwards.
        /// </summary>
        private String m_modelId;
        /// <summary>
        /// Set once Dispose(bool) has run, so repeated Dispose calls do not detach events or
        /// dispose the handler a second time.
        /// </summary>
        private Boolean m_disposed;
        /// <summary>
        /// The single handler that does the real work. It is assigned in the constructor and
        /// cleared only by Dispose(bool), so a null value means this accessor has been disposed;
        /// methods that check it then return defaults instead of calling through.
        /// </summary>
        private CDtBinderLibraryHandler m_binderHandler;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_modelId">ドキュメントモデルの識別情報</param>
        /// <param name="i_extraDataAccessObject">追加情報アクセッサ</param>
        public CDtBinderAccessor(String i_modelId, CDtExtraDataAccessObject i_extraDataAccessObject, CDtChangeHistoryManager i_changeHistoryManager)
        {
            // String.Copy throws ArgumentNullException for a null argument, so a model id is
            // required; the copy gives this object its own string instance.
            m_modelId = String.Copy(i_modelId);
            m_disposed = false;
            // The extra data accessor and change history manager are passed straight to the
            // handler; this class keeps no field for either of them.
            m_binderHandler = new CDtBinderLibraryHandler(m_modelId, i_extraDataAccessObject, i_changeHistoryManager);
            // Both subscriptions are removed in Dispose(bool) before the handler is disposed; any
            // further handler event subscribed here needs a matching removal there.
            m_binderHandler.ChangeEventHandler += notiflyChangedBinderDocumentEventHandler;
            m_binderHandler.NotifyChangedCanEditPrintSettings += changedCanEditPrintSettingsEventHandler;
        }

        /// <summary>
        /// 管理するリソースを破棄する
        /// </summary>
        public void Dispose()
        {
            // Runs the shared cleanup with managed disposal enabled; the m_disposed flag makes a
            // second call a no-op.
            Dispose(true);
            // Tells the runtime that finalization is not needed for this object, since cleanup has
            // already been done.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// .Net Printingの事前処理
        /// </summary>
        public static void PrepareSettings()
        {
            try
            {
                // Static entry point used without an instance; because the end record sits in
                // finally, it is written even when the handler's preparation throws, and the
                // exception then reaches the caller unchanged.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "PrepareSettings", null);

                CDtBinderLibraryHandler.PrepareSettings();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "PrepareSettings", null);
            }
        }

        /// <summary>
        /// .Net Printingの終了処理
        /// </summary>
        public static void PrepareTerminate()
        {
            // The label is computed once so that the start and end records carry the same text.
            string functionName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, null);

                // Works on handler statics, so it does not depend on any accessor instance or on
                // whether one has been disposed.
                CDtBinderLibraryHandler.PrepareTerminate();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName, null);
            }
        }

        /// <summary>
        /// プリンターケーパビィティキャッシュを削除する
        /// </summary>
        public static void ClearAllDeviceCapabilitiesCache()
        {
            string functionName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, null);

                // Static and reaching no instance state, so the cache it clears is not limited to
                // this document.
                CDtBinderLibraryHandler.ClearAllDeviceCapabilitiesCache();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName, null);
            }
        }

        /// <summary>
        /// IWBファイルを開く.
        /// </summary>
        /// <param name="i_openFilePath">開くファイルの絶対パス</param>
        /// <param name="i_isReadOnlyOpen">読み取り専用で開く場合はTrue</param>
        /// <returns>ドキュメント読み込の状態を取得する</returns>
        public CDtOpenState Open(String i_openFilePath, Boolean i_isReadOnlyOpen)
        {
            // Stays null unless OpenIwb and the mapping below both complete; the finally block
            // logs this value, so a failed open is logged with a null return.
            CDtOpenState returnOpenState = null;
            // Records whether OpenIwb returned normally, so the catch block closes only a file
            // that was actually opened.
            Boolean isOpened = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + "Open",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_openFilePath,
                    i_isReadOnlyOpen);

                CDtOpenResult binderOpenResult
                    = m_binderHandler.OpenIwb(i_openFilePath, i_isReadOnlyOpen);
                // Set only after OpenIwb returns; if OpenIwb itself throws, the catch block issues
                // no Close.
                isOpened = true;

                // A new state object is returned for every successful open; when the result is
                // null or carries no warning, its version state is left as constructed.
                returnOpenState = new CDtOpenState();
                // A null result is treated like one without warnings. With a warning, the
                // lower-version flag is tested first, so a result with both flags set maps to
                // LowerIwb, and a warning with neither flag maps to Current.
                if(binderOpenResult != null && binderOpenResult.HasWarning)
                {
                    if(binderOpenResult.IsLowerVersion) 
                    {
                        returnOpenState.FileVersionState = DtFileVersionState.LowerIwb;
                    }
                    else if(binderOpenResult.IsUpperVersion)
                    {
                        returnOpenState.FileVersionState = DtFileVersionState.UpperIwb;
                    }
                    else
                    {
                        returnOpenState.FileVersionState = DtFileVersionState.Current;
                    }
                }

                return returnOpenState;
            }
            catch (Exception)
            {
                // Any exception after a successful OpenIwb, including one raised while building
                // the return state, closes the handler's file before rethrowing, so a failed open
                // does not keep the file locked.
                if (isOpened)
                {
                    m_binderHandler.Close(); // 失敗時ファイルロックを開放する.
                }

                // Rethrows the original exception with its stack trace; nothing is wrapped or
                // translated here.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                LOG_CLASS_NAME + "." + "Open",
                "Return = {0}",
                returnOpenState);
            }
        }

        /// <summary>
        /// IWDファイルを変換しIWDファイルをOPENする.
        /// </summary>
        /// <param name="i_openFilePath">開くファイルの絶対パス</param>
        /// <returns>IWDファイルの変換結果</returns>
        public CDtIwdConvertResult ConvertIwd(String i_openFilePath, EventHandler<CDtOpenIwdEventArgs> i_openIwdEventHandler)
        {
            // Forwarded without logging or a null check, so it needs an undisposed accessor; the
            // event handler argument reaches the handler unchanged.
            return m_binderHandler.ConvertIwd(i_openFilePath, i_openIwdEventHandler);
        }

        /// <summary>
        /// 原稿ファイルからIWBファイルを作る.
        /// </summary>
        /// <param name="i_isAvailableVariable">可変印刷を使う場合Trueを設定します.
        /// Trueの場合i_documentDataAccessObjectを可変印刷条件として利用します</param>
        /// <param name="i_documentName">ドキュメント名</param>
        /// <param name="i_pdfModel">PDFモデル</param>
        /// <param name="i_documentDataAccessObject">構成情報</param>
        /// <paramref name="i_chapterName">ドキュメントの章名</paramref>
        public void CreateBinderFile(Boolean i_isAvailableVariable,
                                     String i_documentName,
                                     CDtPDFModel i_pdfModel,
                                     IDtDocumentDataAccessObject i_documentDataAccessObject,
                                     String i_chapterName)
        {
            // All five arguments are forwarded in the same order without checks; like the other
            // unguarded forwards, this needs a live handler.
            m_binderHandler.CreateBinderFile(i_isAvailableVariable,
                                             i_documentName,
                                             i_pdfModel,
                                             i_documentDataAccessObject,
                                             i_chapterName);
        }

        /// <summary>
        /// ドキュメントを保存する.
        /// </summary>
        /// <param name="i_saveFilePath">保存パス</param>
        /// <param name="i_saveSettings">ドキュメント保存設定</param>
        /// <param name="i_isExcuteSigning">署名を実行する場合はTrue、それ以外はfalse</param>
        public void Save(String i_saveFilePath, CDtSaveSettings i_saveSettings, Boolean i_isExcuteSigning)
        {
            // The try covers the argument check as well, so an invalid path is logged as an error
            // by the catch block before it propagates.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + "Save",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_saveFilePath,
                    i_saveSettings,
                    i_isExcuteSigning);

                // Null and the empty string are both rejected with an ArgumentException that names
                // the parameter; a whitespace-only path passes this check and goes to the handler.
                if (String.IsNullOrEmpty(i_saveFilePath)) {
                    throw new ArgumentException(
                        "nullまたは空文字が指定された.",
                        "i_saveFilePath");
                }

                // Reached only with a non-empty path; the handler field is not checked here, so
                // saving requires an undisposed accessor.
                m_binderHandler.Save(i_saveFilePath, i_saveSettings, i_isExcuteSigning);
            }
            catch (Exception ex)
            {
                // Every failure, whether from the argument check or from the handler, is logged
                // with its exception and then rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + "Save");
            }
        }

        /// <summary>
        /// 現在のモデルが持つPDFモデルを取得する           
        /// </summary>
        /// <returns>モデルにあるPDFモデル</returns>
        public CDtPDFModel GetPdfModel()
        {
            // Null means either that the accessor has been disposed or that the handler has no PDF
            // model; GetDocumentName uses this to decide whether a name can be read.
            CDtPDFModel returnPdfModel = null;

            if (m_binderHandler != null) {
                returnPdfModel = m_binderHandler.GetPdfModel();
            }

            return returnPdfModel;
        }

        /// <summary>
        /// 現在のモデルに存在する構成情報を取得する
        /// </summary>
        public IDtDocumentDataAccessObject GetDocumentStructureEditor() {
            // Local constant so that the start and end records use the same label.
            const String LOG_METHOD_NAME = "GetDocumentStructureEditor";

            IDtDocumentDataAccessObject returnDocumentAccessor = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + LOG_METHOD_NAME, null);

                // Returns null without error once the handler has been cleared.
                if (m_binderHandler != null) {
                    returnDocumentAccessor = m_binderHandler.GetDocumentStructureEditor();
                }
            }
            finally
            {
                // The end record logs a fixed type name string rather than the returned object, so
                // the log does not show whether null was returned.
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + LOG_METHOD_NAME,
                    "Return = {0}", "CDtDocumentCompositionEditor");
            }

            return returnDocumentAccessor;
        }


        /// <summary>
        /// ドキュメント構成情報を作成する
        /// </summary>
        /// <param name="i_documentCompositionFilePath">ドキュメント構成編集ファイルパス</param>
        /// <returns>Xml通信データを管理するドキュメントデータ</returns>
        public static IDtDocumentDataAccessObject CreateDocumentStructureEditor(String i_documentCompositionFilePath) {
            // Static factory that needs no accessor instance; DeleteDocumentStructureEditor takes
            // the same interface type and hands it to the handler's matching static call.
            const String LOG_METHOD_NAME = "CreateDocumentStructureEditor";


            IDtDocumentDataAccessObject returnDocuemnt = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + LOG_METHOD_NAME,
                    "Argument1 = {0}", i_documentCompositionFilePath);

                // The created object comes straight from the handler static; this method adds only
                // the start and end records around it.
                returnDocuemnt = CDtBinderLibraryHandler
                    .CreateDocumentStructureEditor(i_documentCompositionFilePath);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + LOG_METHOD_NAME,
                    "Return = {0}", "IDtDocumentDataAccessObject");
            }

            return returnDocuemnt;
        }


        /// <summary>
        /// ドキュメント構成情報オブジェクトを削除する
        /// </summary>
        /// <param name="i_documentDataAccessObject">ドキュメント構成編集ファイル</param>
        public static void DeleteDocumentStructureEditor(IDtDocumentDataAccessObject i_documentDataAccessObject) {
            // Static counterpart of CreateDocumentStructureEditor; the argument is logged as
            // given, including null, and then passed to the handler.
            const String LOG_METHOD_NAME = "DeleteDocumentStructureEditor";

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + LOG_METHOD_NAME,
                    "Argument1 = {0}", i_documentDataAccessObject);

                CDtBinderLibraryHandler
                    .DeleteDocumentStructureEditor(i_documentDataAccessObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + LOG_METHOD_NAME, null);
            }
        }

        /// <summary>
        /// 履歴を登録する
        /// </summary>
        public void IncrementHistory()
        {
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                       LOG_CLASS_NAME + "." + "IncrementHistory", null);
                // After Dispose nothing is recorded and no exception is raised; only the two log
                // records are written.
                if (m_binderHandler != null)
                {
                    m_binderHandler.IncrementHistory();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                       LOG_CLASS_NAME + "." + "IncrementHistory", null);
            }
        }

        /// <summary>
        /// 変更情報を管理するクラスを取得する.
        /// </summary>
        /// <returns>変更情報を管理するクラス</returns>
        public CDtChangeHistoryManager GetChangeHistoryManager()
        {
            // Null after Dispose; otherwise whatever manager the handler returns.
            CDtChangeHistoryManager returnValue = null;
            if (m_binderHandler != null)
            {
                returnValue = m_binderHandler.GetChangeHistoryManager();
            }

            return returnValue;
        }

        /// <summary>
        /// プリンタのドライバの種別を取得する.
        /// </summary>
        public DtDeviceDriverType GetDriverType()
        {
            // None doubles as the disposed result, so callers cannot tell a missing driver type
            // from a disposed accessor through this value.
            DtDeviceDriverType returnValue = DtDeviceDriverType.None;

            if (m_binderHandler != null)
            {
                returnValue = m_binderHandler.GetDriverType();
            }

            return returnValue;
        }

        /// <summary>
        /// 選択しているプリンター名を取得する
        /// </summary>
        /// <returns>プリンター名</returns>
        public String GetPrinterName()
        {
            // Falls back to an empty string, not null, once disposed.
            String returnPrinterNameSource = String.Empty;
            if (m_binderHandler != null)
            {
                returnPrinterNameSource = m_binderHandler.GetPrinterName();
            }

            return returnPrinterNameSource;
        }

        /// <summary>
        /// 配布ファイルでのSetCurrentDeviceNameに失敗したか
        /// </summary>
        /// <returns>配布ファイルでのSetCurrentDeviceNameに失敗したか</returns>
        public Boolean IsFailedSetCurrentDeviceName()
        {
            // False after Dispose, the same value a successful device-name set would give.
            Boolean returnValue = false;

            if (m_binderHandler != null)
            {
                returnValue = m_binderHandler.IsFailedSetCurrentDeviceName();
            }

            return returnValue;
        }

        /// <summary> プリンター名を設定する
        ///  </summary>
        /// <param name="i_printerName">プリンター名</param>
        public void SetPrinterName(String i_printerName)
        {
            // The name is logged as given, including null or empty, before being forwarded.
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                       LOG_CLASS_NAME + "." + "SetPrinterName",
                       "Argument1 = {0}", i_printerName);

                if (m_binderHandler != null)
                {
                    m_binderHandler.SetPrinterName(i_printerName);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                       LOG_CLASS_NAME + "." + "SetPrinterName", null);
            }
        }

        /// <summary>
        /// プリンター情報のドライバ名を取得する
        /// </summary>
        /// <returns>プリンター情報のドライバ名</returns>
        public String GetDriverName() {
            // Empty string after Dispose, matching GetPrinterName.
            String returnDriverName = String.Empty;
            if(m_binderHandler != null)
            {
                returnDriverName = m_binderHandler.GetDriverName();
            }
            return returnDriverName;
        }

        /// <summary>
        /// プリンター情報を更新する
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_driverName">ドライバ名</param>
        public void DeviceSettingsChange(String i_printerName, String i_driverName)
        {
            // Silent no-op after Dispose; this method writes no log records.
            if (m_binderHandler != null)
            {
                m_binderHandler.DeviceSettingsChange(i_printerName, i_driverName);
            }
        }

        /// <summary>
        /// プリンタードライバの設定を反映する
        /// </summary>
        public void ReflectDeviceSettings()
        {
            if (m_binderHandler != null)
            {
                // The driver type is read from the handler on every call; only Pdl leads to the
                // reflect call, and any other type, None included, makes this method do nothing.
                if (m_binderHandler.GetDriverType() == DtDeviceDriverType.Pdl)
                {
                    m_binderHandler.ReflectDeviceSettings();
                }
            }
        }

        /// <summary>
        /// プリントシステムから現在のプリンターのDevModeを読み取れるかどうかを取得する
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>プリントシステムから現在のプリンターのDevModeを読み取れるか</returns>
        public Boolean CanReadDevMode(string i_printerName) {
            // False serves both as the disposed result and as the "cannot read" answer; if the
            // handler throws, the end record logs this initial false.
            Boolean returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                       LOG_CLASS_NAME + "." + "CanReadDevMode",
                       "Argument1 = {0}", i_printerName);

                // The printer name is passed through; the check happens in the handler for that
                // printer.
                if (m_binderHandler != null)
                {
                    returnValue = m_binderHandler.CanReadDevMode(i_printerName);
                }
            }
            finally
            {
                // The end record includes the returned flag so the outcome of the check can be
                // seen in the log.
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + "CanReadDevMode",
                    "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// ドキュメントに記憶されている印刷設定が有効か調査する
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>印刷設定が有効か</returns>
        public Boolean IsValidDevMode(String i_printerName) {
            // Same shape as CanReadDevMode: false when disposed, and false is what gets logged if
            // the handler throws.
            Boolean returnValue = false;
            try
            {
                // Labels use the runtime type name instead of LOG_CLASS_NAME, so a derived type
                // would log under its own name.
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName(),
                     "Argument1 = {0}", i_printerName);
                if (m_binderHandler != null)
                {
                    returnValue = m_binderHandler.IsValidDevMode(i_printerName);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName(),
                     "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// ドキュメントからプリンター情報を削除する
        /// </summary>
        public void DeleteDevMode() {
            // After Dispose only the log records are written and nothing is deleted.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName(),
                    null);
                if (m_binderHandler != null)
                {
                    m_binderHandler.DeleteDevMode();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName(),
                     null);
            }
        }

        /// <summary>
        /// プリンター情報の復元が必要であるか調査する
        /// </summary>
        /// <returns>プリンター情報の復元が必要であるか</returns>
        public Boolean IsNeedRestorePrinterInfo() {
            // False after Dispose, meaning no restore is requested.
            Boolean returnValue = false;

            if (m_binderHandler != null)
            {
                returnValue = m_binderHandler.IsNeedRestorePrinterInfo();
            }

            return returnValue;
        }

        /// <summary>
        /// 用紙サイズの情報をクリアする。
        /// </summary>
        public static void ClearPaperSizeInformation() {
            // Static and reaching no instance state, so it applies regardless of which document is
            // open.
            CDtBinderLibraryHandler.ClearPaperSizeInformation();
        }

        /// <summary>
        /// 発生した競合を確認、競合に対応した処理を行ったかを判定する.
        /// </summary>
        /// <returns>どちらかの競合が発生しており、かつ競合を解消する処理を呼び出した場合true.
        /// 上記以外の場合false.</returns>
        /// 解消を行わないままディクテータ終了した場合はデフォルトに戻す処理がディクテータ内で行われるため
        /// 結果的に競合は解消される。
        public Boolean IsExecutedResolveConflict()
        {
            // False when disposed, which the return contract reads as "no conflict resolution was
            // invoked".
            Boolean returnValue = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "IsExecutedResolveConflict", null);

                if (m_binderHandler != null)
                {
                    // The handler decides both whether a conflict exists and whether its
                    // resolution was called; this method only relays the answer.
                    returnValue = m_binderHandler.IsExecutedResolveConflict();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + "IsExecutedResolveConflict",
                    "Return = {0}", returnValue
                );
            }

            return returnValue;
        }

        /// <summary>
        /// 変換中の設定を破棄する.
        /// </summary>
        public void CancelAllPrintSettings()
        {
            // The field is not checked here, so this must be called while the accessor is
            // undisposed.
            m_binderHandler.CancelAllPrintSettings();
        }

        /// <summary>
        /// ドキュメントが持つ全ての設定情報とプリンタードライバの設定の
        /// 競合状態を解消する.
        /// </summary>
        /// <returns>競合状態を解消しなかった場合はfalseを返す</returns>
        public Boolean ResolveConflictAllSettings()
        {
            // False when disposed, which the return contract treats the same as "conflict not
            // resolved".
            Boolean returnValue = false;

            try
            {
                // Start and end records use the label "ResolveConflictAllAttibutes" rather than
                // the method name, so search the log by that label.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "ResolveConflictAllAttibutes", null);

                if (m_binderHandler != null)
                {
                    returnValue = m_binderHandler.ResolveConflictAllSettings();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + "ResolveConflictAllAttibutes",
                    "Return = {0}", returnValue
                );
            }

            return returnValue;
        }

        /// <summary>
        /// IWD印刷で利用する設定に対して設定情報とプリンタードライバの設定の競合状態を解消する.
        /// </summary>
        /// <returns>競合状態を解消しなかった場合はfalseを返す</returns>
        public Boolean ResolveConflictIwdAllSettings()
        {
            // Same shape as ResolveConflictAllSettings but for the IWD-print settings; false is
            // the disposed fallback and is logged if the handler throws.
            Boolean returnValue = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "ResolveConflictIwdAllSettings", null);

                if (m_binderHandler != null)
                {
                    returnValue = m_binderHandler.ResolveConflictIwdAllSettings();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + "ResolveConflictIwdAllSettings",
                    "Return = {0}", returnValue
                );
            }

            return returnValue;
        }

        /// <summary>
        /// 設定ファイル取り込みによって発生する印刷設定の競合を解消する.
        /// </summary>
        /// <returns>印刷設定の競合を解消したかどうか</returns>
        public Boolean ResolveConflictPrintTemplateByImport()
        {
            // False when disposed; unlike the other conflict methods, the end record here carries
            // no return value.
            Boolean returnValue = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "ResolveConflictPrintTemplateByImport", null);

                if (m_binderHandler != null)
                {
                    returnValue = m_binderHandler.ResolveConflictPrintTemplateByImport();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + "ResolveConflictPrintTemplateByImport"
                );
            }

            return returnValue;
        }

        /// <summary>
        /// 競合解消の結果をドキュメントに設定する
        /// </summary>
        public void ApplyConflictResolutionResult()
        {
            // After Dispose only the log records are written and no result is applied.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "ApplyConflictResolutionResult", null);

                if (m_binderHandler != null)
                {
                    m_binderHandler.ApplyConflictResolutionResult();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "ApplyConflictResolutionResult", null);
            }
        }

        /// <summary>
        /// ドキュメント名を取得する
        /// </summary>
        /// <returns>ドキュメント名</returns>
        public String GetDocumentName()
        {
            String name = String.Empty;

            // GetPdfModel returns null both when disposed and when no PDF model exists, so this
            // check also guarantees the handler is present before it is used; in either null case
            // the name is an empty string.
            if (GetPdfModel() != null)
            {
                name = m_binderHandler.GetDocumentName();
            }

            return name;
        }

        /// <summary>
        /// ドキュメント名を設定する
        /// </summary>
        /// <param name="i_documentName">ドキュメント名</param>
        public void SetDocumentName(String i_documentName)
        {
            // The name is logged as given and forwarded; after Dispose nothing is set.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "SetDocumentName", "Argument1 = {0}", i_documentName);

                if (m_binderHandler != null)
                {
                    m_binderHandler.SetDocumentName(i_documentName);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "SetDocumentName");
            }
        }

        /// <summary>
        /// 代表文章ドキュメント名の取得
        /// </summary>
        /// <returns>代表文章ドキュメント名</returns>
        public String GetRepresentativeDocumentName()
        {
            // Empty string when disposed.
            String name = String.Empty;

            if (m_binderHandler != null)
            {
                name = m_binderHandler.GetRepresentativeDocumentName();
            }

            return name;
        }

        /// <summary>
        /// 新規書類（印刷設定未変更）かどうか
        /// </summary>
        /// <returns>新規書類（印刷設定未変更）かどうか</returns>
        public Boolean IsNewDocument()
        {
            // Starts as true, so a disposed accessor reports a new document; if the handler
            // throws, the end record logs true and the exception propagates.
            Boolean isNew = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "IsNewDocument", null);

                if (m_binderHandler != null)
                {
                    isNew = m_binderHandler.IsNewDocument();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "IsNewDocument",
                    "Return = {0}", isNew);
            }

            return isNew;
        }

        /// <summary>
        /// プリンタに対応した紙の数を取得する
        /// </summary>
        /// <returns>プリンタに対応した紙の数</returns>
        public Int32 GetOutputPaperCount()
        {
            // Unguarded; the count comes straight from the handler and needs an undisposed
            // accessor.
            return m_binderHandler.GetOutputPaperCount();
        }

        /// <summary>
        /// 書類に設定してもらう出力先用紙一覧を取得する
        /// </summary>
        /// <returns>書類に設定してもらう出力先用紙一覧</returns>
        public ReadOnlyCollection<int> GetDocumentOutputPaperIDList()
        {
            // The handler's read-only list is returned as received; callers cannot add or remove
            // items through this interface.
            return m_binderHandler.GetDocumentOutputPaperIDList();
        }

        /// <summary>
        /// 読みとれる場合印刷可能領域に限定する
        /// </summary>
        /// <param name="i_clippingPrintableArea">印刷可能領域に限定するか</param>
        public void SetClippingPrintableArea(Boolean i_clippingPrintableArea)
        {
            // The flag is forwarded unchanged and the field is not checked, so this needs a live
            // handler.
            m_binderHandler.SetClippingPrintableArea(i_clippingPrintableArea);
        }


        /// <summary>
        /// 中央に印刷するかを切り替える
        /// </summary>
        /// <param name="i_isCenterImpose">中央に印刷するか</param>
        public void SetCenterImpose(Boolean i_isCenterImpose)
        {
            // Unguarded forward of the flag; whether it has an effect is decided in the handler.
            m_binderHandler.SetCenterImpose(i_isCenterImpose);
        }

        /// <summary>
        /// ユーザー定義用紙を使用するかを切り替える
        /// </summary>
        /// <param name="i_isUseCustomPaper">ユーザー定義用紙を使用するか</param>
        /// ユーザー定義用紙（0x00000000):使用する
        /// ユーザー定義用紙（0xffffffff):使用しない
        public void SetUseCustomPaper(Boolean i_isUseCustomPaper)
        {
            // The flag is forwarded unchanged; how it relates to the two values in the notes above
            // is decided in the handler.
            m_binderHandler.SetUseCustomPaper(i_isUseCustomPaper);
        }

        /// <summary>
        /// 検索対象の用紙リストを設定する
        /// </summary>
        /// <param name="i_paperSizeListToSearch">検索対象の用紙リスト</param>
        public void SetPaperSizeListToSearch(IList<Int32> i_paperSizeListToSearch)
        {
            // The list reference is passed straight through; this method makes no copy of it.
            m_binderHandler.SetPaperSizeListToSearch(i_paperSizeListToSearch);
        }

        /// <summary>
        /// 開いているバインダファイルのパスを変更する.
        /// </summary>
        /// <param name="i_filePath">変更後パス</param>
        public void ChangeOpenFilePath(String i_filePath)
        {
            // Only the handler's notion of the open path changes; this class stores no path of its
            // own.
            m_binderHandler.ChangeOpenFilePath(i_filePath);
        }

        /// <summary>
        /// PDFファイルに置換する前のPDFモデルを取得する.
        /// </summary>
        /// <returns>置換前のPDFモデル</returns>
        public CDtPDFModel ReferencedReplacementOfPDFModel()
        {
            // Unguarded; returns whatever PDF model the handler kept from before replacement.
            return m_binderHandler.ReferencedReplacementOfPDFModel();
        }

        /// <summary>
        /// プリンターケーパビィティキャッシュチェックを中断する。
        /// </summary>
        /// <param name="i_id">要求者に割り振られたID</param>
        public void SuspendCapabilityCacheCheck(UInt32 i_id)
        {
            // This method and ResumeCapabilityCacheCheck both log the requester ID, so matching
            // suspend and resume calls can be paired in the log.
            string functionName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_id);
                if (m_binderHandler != null)
                {
                    // After Dispose the suspend request is dropped without error.
                    m_binderHandler.SuspendCapabilityCacheCheck(i_id);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName, null);
            }
        }

        /// <summary>
        /// プリンターケーパビィティキャッシュチェックを再開する。
        /// </summary>
        /// <param name="i_id">要求者に割り振られたID</param>
        public void ResumeCapabilityCacheCheck(UInt32 i_id)
        {
            string functionName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_id);
                if (m_binderHandler != null)
                {
                    // After Dispose the resume request is dropped without error.
                    m_binderHandler.ResumeCapabilityCacheCheck(i_id);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName, null);
            }
        }

        /// <summary>
        /// プリンターケーパビィティキャッシュチェック処理を追加する。
        /// </summary>
        /// <param name="i_notifyCompletionDelegate">完了通知用デリゲート</param>
        public void AddFirstCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate)
        {
            string functionName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_notifyCompletionDelegate);
                if (m_binderHandler != null)
                {
                    // The completion delegate goes to the handler; after Dispose it is dropped,
                    // and this class itself never invokes it.
                    m_binderHandler.AddFirstCapabilityCacheCheckJob(i_notifyCompletionDelegate);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName, null);
            }
        }

        /// <summary>
        /// プリンターケーパビリティキャッシュチェック処理を追加する。
        /// </summary>
        /// <param name="i_notifyCompletionDelegate">完了通知用デリゲート</param>
        public void AddCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate)
        {
            string functionName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_notifyCompletionDelegate);
                if (m_binderHandler != null)
                {
                    // Same as AddFirstCapabilityCacheCheckJob but through the handler's non-first
                    // variant; the delegate appears in the log in its default string form.
                    m_binderHandler.AddCapabilityCacheCheckJob(i_notifyCompletionDelegate);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName, null);
            }
        }

        /// <summary>
        /// 原稿のパスの一覧を返す
        /// </summary>
        /// <returns>元の原稿</returns>
        public ReadOnlyCollection<String> GetOriginalDocumentList()
        {
            // Unguarded; the handler's read-only list of original document paths is returned as
            // received.
            return m_binderHandler.GetOriginalDocumentList();
        }

        /// <summary>
        /// 1つの原稿を指定したパスにコピーする
        /// </summary>
        /// <param name="i_exportPath">ファイルコピー先のパス</param>
        /// <param name="i_originalDocument">出力対象の原稿名</param>
        public void ExportOriginalDocument(String i_exportPath, String i_originalDocument)
        {
            // Both strings are passed through unchecked; validating the target path and the
            // document name is left to the handler.
            m_binderHandler.ExportOriginalDocument(i_exportPath, i_originalDocument);
        }

        /// <summary>
        /// 1つの原稿の参照を削除する
        /// </summary>
        /// <param name="i_originalDocument">削除対象の原稿名</param>
        public void RemoveOriginalDocument(String i_originalDocument)
        {
            // Unguarded forward of the document name to remove.
            m_binderHandler.RemoveOriginalDocument(i_originalDocument);
        }

        /// <summary> 印刷する原稿を設定する </summary>
        /// <param name="i_originalDocumentPath">原稿のパス</param>
        public void SetOriginalDocument(String i_originalDocumentPath)
        {
            // Unguarded forward of the original document path.
            m_binderHandler.SetOriginalDocument(i_originalDocumentPath);
        }

        /// <summary>
        /// 目次の用紙サイズを取得する
        /// </summary>
        /// <returns>用紙サイズ</returns>
        public Size GetContentsPaperSize()
        {
            // Size here is System.Drawing.Size; the initial value is 0 by 0 and is returned when
            // disposed, and it is also what the end record logs if the handler throws.
            Size contentsPaperSize = new Size();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + "GetContentsPaperSize",
                    null);

                if (m_binderHandler != null)
                {
                    // Replaces the 0 by 0 default only when the handler is present.
                    contentsPaperSize = m_binderHandler.GetContentsPaperSize();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + "GetContentsPaperSize",
                    "Return = {0}", contentsPaperSize);
            }

            return contentsPaperSize;
        }

        /// <summary>
        /// 目次情報を設定する
        /// </summary>
        /// <param name="i_contentsInformation">目次情報</param>
        public void CacheContentsInformation(IDtContentsInformation i_contentsInformation)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + "CacheContentsInformation", null);

                // Nothing is kept in this class; the information object is handed to the handler,
                // and after Dispose it is dropped.
                if (m_binderHandler != null)
                {
                    m_binderHandler.CacheContentsInformation(i_contentsInformation);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + "CacheContentsInformation", null);
            }
        }

        /// <summary>
        /// 目次情報を取得する
        /// </summary>
        /// <returns>目次情報</returns>
        public IDtContentsInformation GetContentsInformation()
        {
            IDtContentsInformation contentsInformation = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + "GetContentsInformation", null);

                if (m_binderHandler != null)
                {
                    // Null when disposed; otherwise the object the handler returns.
                    contentsInformation = m_binderHandler.GetContensInformation();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + "GetContentsInformation",
                    "Return = {0}", contentsInformation);
            }

            return contentsInformation;
        }

        /// <summary>
        /// 目次設定を適用する
        /// </summary>
        public void ApplyContentsSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + "ApplyContentsSettings", null);

                if (m_binderHandler != null)
                {
                    // No-op after Dispose apart from the log records.
                    m_binderHandler.ApplyContentsSettings();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + "ApplyContentsSettings", null);
            }
        }

        /// <summary>
        /// 目次のレイアウトを行う
        /// </summary>
        /// <returns>レイアウト結果</returns>
        public Int32 LayoutContents()
        {
            // Zero when disposed; the end record logs zero if the handler throws before assigning
            // a result.
            Int32 returnValue = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + "LayoutContents", null);

                if (m_binderHandler != null)
                {
                    returnValue = m_binderHandler.LayoutContents();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + "LayoutContents",
                    "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// 目次文字列を生成する
        /// </summary>
        /// <returns>実行結果</returns>
        public Boolean DrawContetns()
        {
            // Starts as true, so a disposed accessor reports success; the end record passes the
            // value in an object array with no format string.
            Boolean returnValue = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + "DrawContetns", null);

                if (m_binderHandler != null)
                {
                    returnValue = m_binderHandler.DrawContetns();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + "DrawContetns", null, new Object[] { returnValue });
            }
            return returnValue;
        }

        /// <summary>
        /// バインダドキュメントコア取得
        /// </summary>
        /// <returns>バインダドキュメントコア</returns>
        public IDtBinderDocumentCore GetBinderDocumentCore()
        {
            // Returns the handler itself through its core interface; after Dispose this is null.
            // GetVariableDocumentCore returns the same object under another interface.
            return m_binderHandler;
        }

        #region Import

        /// <summary>
        /// データを取り込むことができるファイルかを判定する
        /// </summary>
        public static bool CanConvertFile(string i_filePath)
        {
            // Static; the check is done by the handler class without any accessor instance.
            return CDtBinderLibraryHandler.CanConvertFile(i_filePath);
        }

        /// <summary>
        /// プロパティから、画像の追加サイズを定義を取得
        /// </summary>
        /// <param name="i_defaultImportImageSize">デフォルトの追加サイズ</param>
        /// <returns>プロパティから読み込んだ追加サイズ</returns>
        public Size GetImportImageSize(Size i_defaultImportImageSize)
        {
            // The caller's default is returned unchanged when the accessor has been disposed.
            Size returnSize = i_defaultImportImageSize;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + "GetImportImageSize",
                    "Argument1 = {0}", i_defaultImportImageSize);

                if (m_binderHandler != null)
                {
                    // Otherwise the handler decides the size, starting from the same default.
                    returnSize = m_binderHandler.GetImportImageSize(i_defaultImportImageSize);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "GetImportImageSize",
                    null);
            }
            return returnSize;
        }

        /// <summary>
        /// 取り込みの事前準備
        /// </summary>
        /// <param name="i_insertChapterIndex">ファイルを取り込む章</param>
        /// <param name="i_isStopNotify">通知を止める場合True</param>
        public void PrepareImport(int i_insertChapterIndex, bool i_isStopNotify,
                                  ImportUpdateViewCallback i_updateViewCallback,
                                  EventHandler i_updateImportCompletedEventHandler,
                                  EventHandler<CDtOccurredExceptionEventArgs> i_viewUpdaterExceptionEventHandler)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "PrepareImport",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_insertChapterIndex, i_isStopNotify, i_updateViewCallback, i_updateImportCompletedEventHandler, i_viewUpdaterExceptionEventHandler);

                if (m_binderHandler != null)
                {
                    // All five arguments, including both callbacks and the exception handler, go
                    // to the handler; after Dispose none of them are registered.
                    m_binderHandler.PrepareImport(i_insertChapterIndex, i_isStopNotify, i_updateViewCallback, 
                                                  i_updateImportCompletedEventHandler, i_viewUpdaterExceptionEventHandler);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "PrepareImport", null);
            }
        }

        /// <summary>
        /// 取り込みの後処理
        /// </summary>
        public void ClearupImport()
        {
            // Silent no-op after Dispose; unlike PrepareImport, nothing is logged here.
            if (m_binderHandler != null)
            {
                m_binderHandler.ClearupImport();
            }
        }

        /// <summary>
        /// 新規インポートファイルを生成する.
        /// </summary>
        /// <param name="i_importFile">元ファイル情報</param>
        /// <param name="i_changeToStamp">Trueなら取り込み後スタンプに変換する.
        /// (グループスタートの場合のみ).</param>
        /// <param name="i_authorName">スタンプの作成者名</param>
        /// <returns>作成したドキュメントの情報</returns>
        public static CDtImportFile ConvertImportFile(CDtImportFile i_importFile, string i_fileTemporaryFolder,
                                                      bool i_changeToStamp, string i_authorName, Size? i_maxImageSize,
                                                      bool i_convertToPdf, ImportTimeoutCallback i_timeoutCallback)
        {
            // Static; all seven arguments pass through unchanged, including the nullable maximum
            // image size and the timeout callback.
            return CDtBinderLibraryHandler.ConvertImportFile(i_importFile, i_fileTemporaryFolder, i_changeToStamp, i_authorName, i_maxImageSize, i_convertToPdf, i_timeoutCallback);
        }

        /// <summary>
        /// 新規インポートファイルを生成する.
        /// </summary>
        /// <param name="i_importFile">元ファイル情報</param>
        /// <returns>作成したドキュメントの情報</returns>
        public static CDtImportFile ConvertImportFileForImage(CDtImportFile i_importFile, string i_fileTemporaryFolder,
                                                      Size? i_maxImageSize,
                                                      bool i_convertToPdf,DtPDFFilterType i_filterType,
                                                      int i_qFactor)
        {
            // Static image variant; the filter type and the integer factor are passed through
            // without range checks here.
            return CDtBinderLibraryHandler.ConvertImportFileForImage(i_importFile, i_fileTemporaryFolder, i_maxImageSize, i_convertToPdf, i_filterType, i_qFactor);
        }

        /// <summary>
        /// インポートファイルの各ページのサイズを取得する 
        /// </summary>
        /// <param name="i_importFile">インポート対象</param>
        /// <param name="i_cancelToken">キャンセル時に通知される</param>
        /// <returns>各ページのサイズ、取得できなかった場合は空の配列、キャンセルされた場合はnull</returns>
        public static CDtImportablePageSizesResult GetImportablePageSizes(string i_importFile, CancellationToken i_cancelToken)
        {
            // Static; the cancellation token goes to the handler, which produces the result
            // described above.
            return CDtBinderLibraryHandler.GetImportablePageSizes(i_importFile,i_cancelToken);
        }
        /// <summary>
        /// インポートファイルのタイプを取得する
        /// </summary>
        /// <param name="i_filePath">インポート対象パス</param>
        /// <returns>取得したインポートファイルのタイプ</returns>
        public static DtImportFileType GetImportFileType(string i_filePath)
        {
            // Static; the file type is decided by the handler from the path.
            return CDtBinderLibraryHandler.GetImportFileType(i_filePath);
        }

        /// <summary>
        /// ファイルを取り込みファイル情報を取得する.
        /// </summary>
        /// <param name="i_importFile">ファイル情報</param>
        /// <param name="i_fileTemporaryFolder">インポート対象ファイルを格納するテンポラリ</param>
        /// <param name="i_isGroupStart">グループスタートであるならばtrue</param>
        /// <param name="i_isForPrint">印刷時with取り込みではtrue</param>
        /// <returns>取り込みファイル情報</returns>
        public CDtImportFile Import(CDtImportFile i_importFile,
            String i_fileTemporaryFolder, Boolean i_isGroupStart, Boolean i_isForPrint)
        {
            // Null is returned when the accessor has been disposed.
            CDtImportFile returnFile = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "Import",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_importFile, i_fileTemporaryFolder, i_isGroupStart, i_isForPrint);

                if (m_binderHandler != null)
                {
                    // All four arguments are forwarded; the returned file information comes from
                    // the handler.
                    returnFile = m_binderHandler.Import(i_importFile, i_fileTemporaryFolder, i_isGroupStart, i_isForPrint);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "Import",
                    null);
            }

            return returnFile;
        }

        /// <summary>
        /// ファイルを取り込みモデルを更新する.
        /// </summary>
        /// <param name="i_insertData">取り込みデータ</param>
        /// <param name="i_cancelToken">キャンセルトークン</param>
        public void Import(CDtInsertPagesParam i_insertData, CancellationToken i_cancelToken)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "Import",
                    "Argument1 = {0} : Argument2 = {1}", i_insertData, i_cancelToken);

                if (m_binderHandler != null)
                {
                    // This overload updates the model and returns nothing; after Dispose nothing
                    // happens and the token is never observed here.
                    m_binderHandler.Import(i_insertData, i_cancelToken);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "Import",
                    null);
            }
        }

        /// <summary>
        /// 取り込みファイルの挿入（空白ページ専用）.
        /// </summary>
        /// <param name="i_chapterIndex">挿入章</param>
        /// <param name="i_pageIndex">挿入ページ</param>
        /// <param name="i_pageNo">ページ番号</param>
        /// <param name="i_pageWidth">ページ幅</param>
        /// <param name="i_pageHeight">ページ高さ</param>
        public void InsertNoDocumentPage(int i_chapterIndex, int i_pageIndex,
            int i_pageNo, int i_pageWidth, int i_pageHeight)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "InsertNoDocumentPage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_chapterIndex, i_pageIndex, i_pageNo, i_pageWidth, i_pageHeight);

                if (m_binderHandler != null)
                {
                    // The five integers pass through without range checks in this method.
                    m_binderHandler.InsertNoDocumentPage(i_chapterIndex, i_pageIndex, i_pageNo, i_pageWidth, i_pageHeight);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "InsertNoDocumentPage");
            }
        }

        /// <summary>
        /// Importのためにオリジナルドキュメントを差し替える
        /// </summary>
        /// <param name="i_importFile">取り込み前のファイル</param>
        /// <param name="i_fileTemporaryFolder">取り込んだインポートファイルと、取り込みに使ったテンポラリを保存するフォルダパス</param>
        public void PreImportOriginalFile(CDtImportFile i_importFile, String i_fileTemporaryFolder, CancellationToken i_cancelToken)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "PreImportOriginalFile",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_importFile, i_fileTemporaryFolder, i_cancelToken);

                if (m_binderHandler != null)
                {
                    // After Dispose nothing is replaced; the token is forwarded for the handler to
                    // observe.
                    m_binderHandler.PreImportOriginalFile(i_importFile, i_fileTemporaryFolder, i_cancelToken);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "PreImportOriginalFile");
            }
        }

        /// <summary>
        /// 外部変換時のプログレスの通知処理登録
        /// </summary>
        /// <param name="i_notify">コールバック</param>
        /// <param name="i_data">データ</param>
        public void SetImportProcessNotify(DtImportProcessNotify i_notify, Object i_data)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "SetImportProcessNotify",
                  "Argument1 = {0} : Argument2 = {1}", i_notify, i_data);

                if (m_binderHandler != null)
                {
                    // The callback and its data object are forwarded together; after Dispose the
                    // callback is not registered.
                    m_binderHandler.SetImportProcessNotify(i_notify, i_data);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "SetImportProcessNotify");
            }
        }

        /// <summary>
        /// インポートファイルの印刷テンプレート変更
        /// </summary>
        /// <param name="i_printTemplateFileName">印刷テンプレートファイル名</param>
        /// <returns>印刷テンプレート適用の成否</returns>
        public bool SetPrintTemplateForImport(string i_printTemplateFileName)
        {
            // Unguarded; the success flag comes straight from the handler.
            return m_binderHandler.SetPrintTemplateForImport(i_printTemplateFileName);
        }

        /// <summary>
        /// インポート用章作成
        /// </summary>
        /// <param name="i_toChapterIndex">取り込んだページを挿入する章の位置</param>
        /// <param name="i_chapterName">章名</param>
        public void InsertNewChapterForImport(int i_toChapterIndex, string i_chapterName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "InsertNewChapterForImport",
                  "Argument1 = {0} : Argument2 = {1}", i_toChapterIndex, i_chapterName);

                if (m_binderHandler != null)
                {
                    // Index and name pass through unchecked; GetMaxChapterNameLength exposes the
                    // handler's length limit for chapter names.
                    m_binderHandler.InsertNewChapterForImport(i_toChapterIndex, i_chapterName);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "InsertNewChapterForImport");
            }
        }

        /// <summary>
        /// 取り込みバックグランド処理完了を通知する
        /// </summary>
        public void NotifyViewUpdateCompletedForBackgroundImport()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "NotifyViewUpdateCompletedForBackgroundImport");

                if (m_binderHandler != null)
                {
                    // No-op after Dispose apart from the log records.
                    m_binderHandler.NotifyViewUpdateCompletedForBackgroundImport();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "NotifyViewUpdateCompletedForBackgroundImport");
            }
        }

        #endregion

        /// <summary>
        /// 可変印刷インターフェース取得
        /// </summary>
        /// <returns>可変印刷コア</returns>
        public IDtVariableDocumentCore GetVariableDocumentCore()
        {
            // Same object that GetBinderDocumentCore returns, seen through the variable-print
            // interface; null after Dispose.
            return m_binderHandler;
        }

        /// <summary>
        /// 可変印刷領域画像生成
        /// </summary>
        /// <param name="i_pageIndex">プレビューページのページ位置</param>
        /// <param name="i_zoom">倍率</param>
        /// <param name="i_width">四角形の横幅（ピクセル指定）</param>
        /// <param name="i_height">四角形の縦幅（ピクセル指定）</param>
        /// <returns>描画用画像</returns>
        public ImageSource CreateVariableRectangleImage(int i_pageIndex, double i_zoom, double i_width, double i_height)
        {
            // Unguarded; page index, zoom and pixel size pass straight to the handler.
            return m_binderHandler.CreateVariableRectangleImage(i_pageIndex, i_zoom, i_width, i_height);
        }

        /// <summary>
        /// 印刷を実行する
        /// </summary>
        /// <param name="i_printProcessInfo">プリントプロセス情報</param>
        /// <param name="i_cancellationToken">印刷処理のキャンセルを通知するトークン</param>
        /// <returns>印刷実行結果： 成功＋警告（不整合の記憶なし）等</returns>
        public CDtOutputResult Print(CDtPrintProcessInfo i_printProcessInfo, CancellationToken i_cancellationToken)
        {
            // Unguarded; the cancellation token is handed to the handler, and the result object is
            // returned as received.
            return m_binderHandler.Print(i_printProcessInfo, i_cancellationToken);
        }

        #region Export

        /// <summary>
        /// PDF出力を行う
        /// </summary>
        /// <param name="i_exportSettings">PDF出力実行設定</param>
        /// <returns>書き出し結果 成功 失敗</returns>
        public CDtExportPdfResult ExportPdf(CDtExportPdfSettings i_exportSettings)
        {
            // Each export method in this region forwards its settings object to the matching
            // handler method and returns the handler's result unchanged, without logging or a null
            // check, so all of them need an undisposed accessor.
            return m_binderHandler.ExportPdf(i_exportSettings);
        }

        /// <summary>
        /// Word形式で書き出し実行する
        /// </summary>
        /// <param name="i_exportSettings">Word出力実行設定</param>
        /// <returns>書き出し結果 成功 失敗</returns>
        public CDtExportWordResult ExportWord(CDtExportWordSettings i_exportSettings)
        {
            // Word export follows the same pass-through pattern as ExportPdf.
            return m_binderHandler.ExportWord(i_exportSettings);
        }

        /// <summary>
        /// Excel形式で書き出し実行する
        /// </summary>
        /// <param name="i_exportSettings">Excel出力実行設定</param>
        /// <returns>書き出し結果 成功 失敗</returns>
        public CDtExportExcelResult ExportExcel(CDtExportExcelSettings i_exportSettings)
        {
            // Excel export follows the same pass-through pattern as ExportPdf.
            return m_binderHandler.ExportExcel(i_exportSettings);
        }

        /// <summary>
        /// TIFF形式で書き出し実行する
        /// </summary>
        /// <param name="i_exportSettings">TIFF出力実行設定</param>
        /// <returns>書き出し結果 成功 失敗</returns>
        public CDtExportTiffResult ExportTiff(CDtExportTiffSettings i_exportSettings)
        {
            // TIFF export follows the same pass-through pattern as ExportPdf.
            return m_binderHandler.ExportTiff(i_exportSettings);
        }

        /// <summary>
        /// JPEG形式で書き出し実行する
        /// </summary>
        /// <param name="i_exportSettings">JPEG出力実行設定</param>
        /// <returns>書き出し結果 成功 失敗</returns>
        public CDtExportJpegResult ExportJpeg(CDtExportJpegSettings i_exportSettings)
        {
            // JPEG export follows the same pass-through pattern as ExportPdf.
            return m_binderHandler.ExportJpeg(i_exportSettings);
        }

        #endregion

        /// <summary>
        /// プリンタプロパティアダプタを取得する
        /// </summary>
        /// <param name="i_taskScheduler">タスク実行スケジューラー</param>
        /// <returns>プリンタプロパティアダプタ</returns>
        public CDtPrinterPropertyAdaptor GetPrinterPropertyAdaptor(CDtModelTaskScheduler i_taskScheduler)
        {
            // The scheduler is passed through; the adaptor is created or supplied by the handler.
            return m_binderHandler.GetPrinterPropertyAdaptor(i_taskScheduler);
        }

        /// <summary>
        /// ダイアログを表示した際に既存の印刷設定情報の変更を破棄する処理を行うかを判定する
        /// CDtOutputAccessor.CancelAllPrintSettingsを呼び出す場合は既存の印刷設定情報の情報は破棄される。
        /// プリントドライバで設定したままドキュメントに保存したい場合にこれを呼び出す。
        /// </summary>
        /// <returns>テンポラリ変更情報を破棄する場合 KEEP
        /// プリントドライバで変更したいが保持した情報はドキュメントに保存したい場合：CHANGE</returns>
        public DtChangeDevModeStatus IsChangeDevmodeNecessary()
        {
            // Unguarded; the status value is decided by the handler and returned unchanged.
            return m_binderHandler.IsChangeDevmodeNecessary();
        }

        /// <summary>
        /// プリンタプロパティで保存した情報を基に書類情報を変更する
        /// </summary>
        public void ChangeDevModeFromPrinterProperty()
        {
            // Unguarded; applies what the handler recorded from the printer property dialog.
            m_binderHandler.ChangeDevModeFromPrinterProperty();
        }

        /// <summary>
        /// 部門IDとPINコードを認証する
        /// </summary>
        /// <param name="i_accountID">部門ID</param>
        /// <param name="i_passWord">PINコード</param>
        /// <returns>認証結果</returns>
        public Boolean VerifyDepartmentAccount(String i_accountID, String i_passWord)
        {
            // Unlike most logged methods here, the ID and PIN are not written to the log by this
            // method; both are forwarded unchanged.
            return m_binderHandler.VerifyDepartmentAccount(i_accountID, i_passWord);
        }

        /// <summary>
        /// 部門IDとPINコードを設定する
        /// </summary>
        /// <param name="i_accountID">部門ID</param>
        /// <param name="i_passWord">PINコード</param>
        public void SetDepartmentAccount(String i_accountID, String i_passWord)
        {
            // Also forwards the credentials without logging them.
            m_binderHandler.SetDepartmentAccount(i_accountID, i_passWord);
        }

        /// <summary>
        /// 印刷テンプレートで競合が起こっている場合に、ユーザーの指示した設定を適用する.
        /// ただし、以下の各設定に関しては対象外とする
        /// 部門IDをプリンタの設定とする、プリンタ変更時はプリンタ設定を適用する、プリンタの標準設定に戻す.
        /// </summary>
        /// <param name="i_printTemplateName">現在指定されている印刷テンプレート名</param>
        /// <returns>設定を適用したかどうか</returns>
        public Boolean ApplyOutputPrintConflict(String i_printTemplateName)
        {
            // The template name is forwarded; whether anything was applied is the handler's
            // answer.
            return m_binderHandler.ApplyOutputPrintConflict(i_printTemplateName);
        }

        /// <summary>
        /// 出力実行に必要な条件を書類に設定する
        /// </summary>
        /// <param name="i_resetLayout">レイアウトをリセットするのか</param>
        /// <param name="i_isCheckVariablePrint">可変印刷できるかのチェックを行うか</param>
        /// <returns>出力初期化結果</returns>
        public CDtOutputInitializeResult InitializePrint(Boolean i_resetLayout, Boolean i_isCheckVariablePrint, Boolean i_isCommandLinePrint)
        {
            // All three flags are forwarded in the same order; the result object comes from the
            // handler.
            return m_binderHandler.InitializePrint(i_resetLayout, i_isCheckVariablePrint, i_isCommandLinePrint);
        }

        /// <summary>
        /// 出力実行処理の後処理を行う
        /// </summary>
        public void FinalizePrint()
        {
            // Unguarded; the handler performs the post-output work.
            m_binderHandler.FinalizePrint();
        }

        #region 非同期処理
        /// <summary>
        /// 1章に設定できる最大の文字数を取得
        /// </summary>
        /// <returns>1章に設定できる最大の文字数</returns>
        public static Int32 GetMaxChapterNameLength()
        {
            // Static; the limit comes from the handler class and does not depend on any instance.
            return CDtBinderLibraryHandler.GetMaxChapterNameLength();

        }
        #endregion

        /// <summary>
        /// Faxかどうかを判定する.
        /// </summary>
        /// <returns>Faxの場合：Ture それ以外：False</returns>
        public Boolean IsFax()
        {
            Boolean returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    LOG_CLASS_NAME + "." + "IsFax", null);

                // The field is not checked here, so this needs an undisposed accessor; if the
                // handler throws, the end record logs false.
                returnValue = this.m_binderHandler.IsFax();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + "." + "IsFax",
                    "Return = {0}", returnValue);
            }

            return returnValue;
        }
        /// <summary>
        /// 可変印刷が有効かを取得する.
        /// </summary>
        /// <returns>可変印刷が有効かを示すフラグ</returns>
        public Boolean CanVariablePrint()
        {
            Boolean returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    LOG_CLASS_NAME + "." + "CanVariablePrint", null);

                // Same pattern as IsFax: no null check, and false is logged if the handler throws.
                returnValue = this.m_binderHandler.CanVariablePrint();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + "CanVariablePrint",
                    "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 出力先用紙でページ範囲指定ができるかをチェックする
        /// </summary>
        /// <param name="i_outputMode">出力先用紙別モードかどうか</param>
        /// <returns>ページ範囲指定ができるかどうか</returns>
        public Boolean CanSetOutputPageRange(DtOutputMode i_outputMode)
        {
            // Unguarded; the output mode is passed through and the answer comes from the handler.
            return this.m_binderHandler.CanSetOutputPageRange(i_outputMode);
        }

        /// <summary>
        /// 出力先用紙で章範囲指定ができるかをチェックする
        /// </summary>
        /// <param name="i_outputMode">出力先用紙別モードかどうか</param>
        /// <returns>章範囲指定ができるかどうか</returns>
        public Boolean CanSetOutputChapterRange(DtOutputMode i_outputMode)
        {
            // Chapter-range counterpart of CanSetOutputPageRange, with the same pass-through
            // behaviour.
            return this.m_binderHandler.CanSetOutputChapterRange(i_outputMode);
        }

        /// <summary>
        /// 印刷品質のチェックをする
        /// </summary>
        /// <returns>印刷品質：0～3、異常値：-1</returns>
        public Int32 GetPrintQuality()
        {
            // The number is passed through unchanged; this method neither checks nor clamps it to
            // the documented range.
            return this.m_binderHandler.GetPrintQuality();
        }

        /// <summary>
        /// 可変印刷ファイルに可変印刷情報があるかを確認する。
        /// </summary>
        /// <param name="i_filePath">可変印刷ファイルパス</param>
        /// <returns>可変印刷情報："含む":Ture、"含まない":false</returns>
        public static Boolean HasVariableDBFeild(String i_filePath)
        {
            // Static; the file is examined by the handler class without any accessor instance.
            return CDtBinderLibraryHandler.HasVariableDBFeild(i_filePath);
        }

        /// <summary>
        /// ドキュメントページから印刷ページに変換する
        /// </summary>
        /// <param name="i_documentPageIndexList">ドキュメントのページのインデックス番号リスト</param>
        /// <returns>印刷ページのページインデックス番号</returns>
        public IList<Int32> ConvertDocumentPageToPrintPage(IList<Int32> i_documentPageIndexList)
        {
            // The index list goes in and the converted list comes back from the handler unchanged.
            return this.m_binderHandler.ConvertDocumentPageToPrintPage(i_documentPageIndexList);
        }

        /// <summary>
        /// CSVファイルやExcelなどから取り込んだ可変印刷条件を取得する
        /// </summary>
        /// <returns>可変印刷条件を格納したデータテーブル</returns>
        public DataTable GetVariableDataTable()
        {
            // The DataTable is returned exactly as the handler supplies it.
            return this.m_binderHandler.GetVariableDataTable();
        }

        /// <summary>
        /// 現在のプリンターの状態を取得する
        /// </summary>
        /// <returns>現在のプリンターの状態</returns>
        public CDtCurrentPrinterStatus GetCurrentPrinterStatus()
        {
            // Unguarded; the status object is the handler's.
            return this.m_binderHandler.GetCurrentPrinterStatus();
        }

        /// <summary>
        /// ユーザ設定の部数を取得する
        /// </summary>
        /// <returns>ユーザ設定の部数</returns>
        public Int16 GetCopies()
        {
            // Unguarded; the Int16 copy count is returned as supplied.
            return this.m_binderHandler.GetCopies();
        }

        /// <summary>
        /// 設定できる最大の部数を取得する 
        /// </summary>
        /// <returns>設定できる最大の部数</returns>
        public Int32 GetMaxCopies()
        {
            // Unguarded; note that the maximum is an Int32 while GetCopies returns an Int16.
            return this.m_binderHandler.GetMaxCopies();
        }

        /// <summary>
        /// 印刷可能領域内に印刷しているかを判定する
        /// </summary>
        /// <returns>印刷可能領域内に印刷している場合:True、印刷可能領域内に印刷できていない場合:false、
        /// 判定できない場合:false</returns>
        public Boolean IsFitPrintableArea()
        {
            // Unguarded; per the contract above, false covers both the "not fitting" and "cannot
            // determine" cases.
            return this.m_binderHandler.IsFitPrintableArea();
        }

        /// <summary>
        /// ページ指定に可変印刷フィールドを含むか
        /// </summary>
        /// <returns>ページ指定に可変印刷フィールドを含むか</returns>
        public Boolean IsExistVariableDBFieldInPrintRange()
        {
            // Unguarded; the check against the print range is done by the handler.
            return this.m_binderHandler.IsExistVariableDBFieldInPrintRange();
        }

        /// <summary>
        /// 部門コード、PINコードを確認する
        /// </summary>
        /// <remarks>認証エラーの場合はWDT内で認証エラー通知する</remarks>
        /// <returns>確認結果</returns>
        public CDtConfirmDepartmentIDInfo IsConfirmDepartmentIDandPIN()
        {
            // Unguarded; the confirmation object comes from the handler.
            return this.m_binderHandler.IsConfirmDepartmentIDandPIN();
        }

       /// <summary>
       /// オフセット値を入力した原稿がプリンターの印刷可能エリアを
       /// 外れて入力されているかを判断する
       /// </summary>
       /// <returns>True：印刷可能エリア外含む / False：印刷可能エリア内のみ</returns>
        public bool IsManuscriptOutOfAreaForExport()
        {
            // Unguarded; the export-area check is done by the handler.
            return this.m_binderHandler.IsManuscriptOutOfAreaForExport();
        }

        /// <summary>
        /// 出力範囲を設定する
        /// </summary>
        /// <param name="i_outputRange">出力範囲</param>
        /// <param name="i_outputMode">出力先用紙別モードかどうか</param>
        /// <param name="i_forced">強制設定かどうか</param>
        public void SetOutputRange(CDtOutputRange i_outputRange, DtOutputMode i_outputMode, Boolean i_forced)
        {
            // All three arguments are forwarded unchanged; the forced flag is interpreted by the
            // handler.
            this.m_binderHandler.SetOutputRange(i_outputRange, i_outputMode, i_forced);
        }

        /// <summary>
        /// ページの出力範囲のチェックを行う
        /// </summary>
        /// <param name="i_outputRange">出力範囲</param>
        public void CheckOutputPageRange(CDtOutputRange i_outputRange)
        {
            // Unguarded; any failure of the range check surfaces from the handler.
            this.m_binderHandler.CheckOutputPageRange(i_outputRange);
        }

        /// <summary>
        /// 印刷可能領域内に印刷するかどうかを設定する
        /// </summary>
        /// <param name="i_isFitPrintableArea">印刷可能領域内に印刷するかどうか</param>
        /// <param name="i_printRange">印刷範囲</param>
        public void SetFitPrintableArea(Boolean i_isFitPrintableArea, CDtOutputRange i_printRange)
        {
            // The flag and the range are forwarded together to the handler.
            this.m_binderHandler.SetFitPrintableArea(i_isFitPrintableArea, i_printRange);
        }
        /// <summary>
        /// デバイス印刷用部数を初期化する
        /// </summary>
        public void InitializeDeviceCopies()
        {
            // Unguarded; the handler initializes its own copy count.
            this.m_binderHandler.InitializeDeviceCopies();
        }

        /// <summary>
        /// ドキュメント内のプリンター情報を更新する。
        /// </summary>
        public void ComplementPrinterRelatedInformation()
        {
            // Unguarded; the printer-related data in the document is updated by the handler.
            this.m_binderHandler.ComplementPrinterRelatedInformation();
        }

        /// <summary>
        /// DevModeを解放する
        /// </summary>
        public void ReleasePrinterResource()
        {
            // Unguarded; after this call the handler's DevMode resources are released while the
            // accessor itself stays usable.
            this.m_binderHandler.ReleasePrinterResource();
        }

        /// <summary>
        /// 変換部クラスにプリンターケーパビリティ変更通知を設定する
        /// </summary>
        /// <param name="i_notifyChangedDeviceCapabilities">ケーパビリティ変更通知クラス</param>
        internal void ConnectNotifyChangedDeviceCapabilities(NotifyChangedDeviceCapabilities i_notifyChangedDeviceCapabilities)
        {
            // Label computed once for both log records.
            string functionName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName,
                    "Argument1 = {0}", i_notifyChangedDeviceCapabilities);
                if (m_binderHandler != null)
                {
                    // Connects through a static handler member, so the connection is not tied to
                    // this instance; the instance check only decides whether the call is made, and
                    // after Dispose it is skipped.
                    CDtBinderLibraryHandler.ConnectNotifyChangedDeviceCapabilities(i_notifyChangedDeviceCapabilities);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName, null);
            }
        }

        /// <summary>
        /// 印刷プレビューページ数を取得する
        /// </summary>
        /// <returns>文書のプレビューページ数</returns>
        internal Int32 GetPrintPagePreviewCount()
        {
            // Zero pages are reported once the accessor is disposed.
            Int32 count = 0;
            if (m_binderHandler != null)
            {
                count = m_binderHandler.GetPrintPagePreviewCount();
            }
            return count;
        }

        /// <summary>
        /// 印刷プレビューページサイズを一括取得する
        /// </summary>
        /// <param name="i_zoom">倍率（PDF描画の場合）</param>
        /// <returns>サイズ</returns>
        internal IList<System.Windows.Size> GetAllPrintPagePreviewSize(Int32 i_zoom)
        {
            // These sizes are System.Windows.Size with double components, unlike the
            // System.Drawing.Size used elsewhere in this class; null when disposed.
            IList<System.Windows.Size> returnCount = null;
            if (m_binderHandler != null)
            {
                returnCount = m_binderHandler.GetAllPrintPagePreviewSize(i_zoom);
            }
            return returnCount;
        }

        /// <summary>
        /// 印刷プレビューページ画像を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_zoom">倍率（PDF描画の場合）</param>
        /// <param name="i_isOutputAnnotation">義務注釈/補足情報を画像に含めるか</param>
        /// <returns>画像</returns>
        internal ImageSource GetPrintPagePreview(Int32 i_pageIndex, Int32 i_zoom, bool i_isOutputAnnotation, out DtPageImageWarning o_imageWarning)
        {
            ImageSource source = null;
            // The out parameter must be assigned on every path, so it gets the enum default first;
            // a disposed accessor returns a null image with that default warning.
            o_imageWarning = default(DtPageImageWarning);
            if (m_binderHandler != null)
            {
                // Null is passed as the fourth handler argument, and the warning by reference so
                // the handler can overwrite the default.
                source = m_binderHandler.GetPrintPagePreview(i_pageIndex, i_zoom, i_isOutputAnnotation, null, ref o_imageWarning);
            }
            return source;
        }

        /// <summary>
        /// PDF Author（作成者）を取得する
        /// </summary>
        /// <returns>PDF Author（作成者）</returns>
        public static string GetPdfAuthor()
        {
            // Static; the author string comes from the handler class.
            return CDtBinderLibraryHandler.GetPdfAuthor();
        }

        /// <summary>
        /// PDF Creator（作成アプリケーション）を取得する
        /// </summary>
        /// <returns>PDF Creator（作成アプリケーション）</returns>
        public static string GetPdfCreator()
        {
            // Static; the creator string comes from the handler class.
            return CDtBinderLibraryHandler.GetPdfCreator();
        }

        /// <summary>
        /// 管理するリソースを開放する
        /// </summary>
        /// <param name="i_disposing">マネージドリソースを管理しているか</param>
        protected virtual void Dispose(Boolean i_disposing)
        {
            // Second and later calls skip everything, so the handler is disposed at most once.
            if (!m_disposed)
            {
                // In this class only the public Dispose passes true; a call with false just marks
                // the object disposed.
                if (i_disposing)
                {
                    // (マネージドリソースを必要に応じて破棄)
                    if (m_binderHandler != null)
                    {
                        // Events are detached first, so nothing the handler raises while disposing
                        // reaches this object's subscribers.
                        m_binderHandler.ChangeEventHandler -= notiflyChangedBinderDocumentEventHandler;
                        m_binderHandler.NotifyChangedCanEditPrintSettings -= changedCanEditPrintSettingsEventHandler;
                        m_binderHandler.Dispose();
                        // Clearing the field is what makes the guarded methods return their
                        // defaults from now on.
                        m_binderHandler = null;
                    }
                }

                // Set on both paths, including when i_disposing is false.
                m_disposed = true;
            }
        }

        /// <summary>
        /// ドキュメントの変更を通知する
        /// </summary>
        /// <param name="io_changeEventArgs">ドキュメント変更通知用イベント</param>
        private void notiflyChangedBinderDocumentEventHandler(CDtChangeEventArgs io_changeEventArgs)
        {
            // With no subscribers the notification is dropped; otherwise subscribers receive the
            // same argument object the handler raised.
            if (ChangeEventHandler != null)
            {
                ChangeEventHandler(io_changeEventArgs);
            }
        }

        /// <summary>
        /// ドキュメントの編集制限状態を通知する
        /// </summary>
        /// <param name="i_canEditPrintSettings">印刷設定の編集制限状態</param>
        private void changedCanEditPrintSettingsEventHandler(DtCanEditPrintSettings i_canEditPrintSettings)
        {
            // Start and end use the local-function log variants, and the end record is written
            // even if a subscriber throws.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    LOG_CLASS_NAME + "." + "changedCanEditPrintSettingsEventHandler",
                    "Argument1 = {0}", i_canEditPrintSettings);

                // The conversion and notification are done only when at least one subscriber
                // exists.
                if (NotifyChangedCanEditSettings != null)
                {
                    // Only CanEdit maps to CanEdit; every other print-settings value becomes
                    // CannotEdit.
                    DtCanEditSettings canEditSettigns = (i_canEditPrintSettings == DtCanEditPrintSettings.CanEdit)
                        ? DtCanEditSettings.CanEdit
                        : DtCanEditSettings.CannotEdit;
                    NotifyChangedCanEditSettings(canEditSettigns);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + "." + "changedCanEditPrintSettingsEventHandler");
            }
        }
    }
}
