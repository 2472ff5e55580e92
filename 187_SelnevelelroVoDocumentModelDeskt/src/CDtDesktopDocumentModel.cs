/*
 * Wraps one CDtFileModel and exposes it as a desktop document model. It covers creating, opening,
 * converting, closing and saving documents, answering document and page queries, editing pages,
 * importing, printer handling, Bates numbers, previews and sticky notes. Almost every public
 * method follows one pattern: log the start, call CheckExceptionDisposed, check any state it
 * needs, forward to m_fileModel, log and rethrow failures, and log the end in a finally block.
 * Open state lives in three places that can disagree: m_isClosed (set by CreateDocument,
 * ConvertIwd, openDocument and closeDocument), _documentFilePath (behind IsOpen) and the file
 * model's PdfModel (behind IsValidDocument). Steps that have already closed or written something
 * report a later failure as CDtRestoreImpossibleException. The interface getters all return the
 * same m_fileModel object.
 */
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal;
using Selnevel.elroVo.DocumentModel.PDFModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    using CDtDefines = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.CDtDefines;

    #region CDtDesktopDocumentModelインタフェース実装クラス

    /// <summary>
    /// DesktopDocumentModel実装クラス.
    /// </summary>
    public class CDtDesktopDocumentModel : IDisposable
    {
        #region プライベートメンバ

        // メソッドのログクラス名
        private const string LOG_CLASS_NAME = "CDtDesktopDocumentModel";

        // Dispose済みかどうか
        private bool m_disposed = false;

        /// <summary>
        /// データモデルの閉状態フラグ（DocumetModel内部状態管理用）
        /// </summary>
        private bool m_isClosed = true;

        /// <summary>
        /// 開いたドキュメントファイルのパス
        /// </summary>
        private string _documentFilePath = string.Empty;

        // ファイル操作インタフェース
        private CDtFileModel m_fileModel = null;

        // コールバック受け皿変数
        private CreateTextExceptionHandler m_createTextExceptionHandler;
        /// <summary>
        /// Together with the text handler field above, holds the callbacks last passed to
        /// ConvertPieceInfoToPDFAnnotation. callTextExceptionHandler and callImageExceptionHandler
        /// read these fields, so the values stay in place after that conversion returns and are
        /// only replaced by the next conversion.
        /// </summary>
        private ExportImageExceptionHandler m_exportImageExceptionHandler;
        #endregion

        #region 公開イベント

        /// <summary>
        /// 編集属性情報変更通知イベント
        /// </summary>
        public event Action<DtCanEditSettings> NotifyChangedCanEditSettings;


        #endregion

        #region 公開プロパティ

        /// <summary>
        /// モデルID
        /// </summary>
        public string ModelId { get; private set; } = "";

        /// <summary>
        /// DocumentModelの変更通知コマンド
        /// </summary>
        public ICommand NotifyChangeCommand
        {
            // The command is not stored in this class; it is written straight to m_fileModel, so
            // the file model is the object that holds it and reads it back.
            set
            {
                m_fileModel.NotifyChangeCommand = value;
            }

            // Reads the command back from m_fileModel, so it reflects whatever was last set there,
            // through this property or directly on the file model.
            get
            {
                return m_fileModel.NotifyChangeCommand;
            }
        }

        /// <summary>
        /// 保持していたドキュメントクラスが有効かどうか
        /// Open成功などで有効
        /// 当クラス生成直後、Close直後などが無効
        /// </summary>
        public bool IsValidDocument
        {
            get
            {
                // Starts as false and becomes true only when the file model currently holds a PDF
                // model; nothing else in this class is consulted.
                bool isValid = false;

                // Validity depends only on whether the file model holds a PDF model, not on
                // m_isClosed or the stored path. GetPasswordSetting, ConfirmDeviceSettingsChange,
                // DeviceSettingsChange, CreateBatesNumberDocuments and RemoveBatesNumber use this
                // test as their precondition. It can therefore differ from IsOpen, for example
                // after CreateDocument, which never sets a path.
                if (null != m_fileModel.PdfModel)
                {
                    isValid = true;
                }

                return isValid;
            }
        }

        /// <summary>
        /// ドキュメントファイルがオープンされているかどうか.
        /// ドキュメントプロパティの表示切り替えで使用
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // Open here means only that a document path is stored. openDocument and SaveAs set
                // the path and closeDocument clears it. CreateDocument and ConvertIwd leave it
                // empty, so after either of them IsOpen stays false even though m_isClosed is
                // false. Save and PromoteAuthorityState would then reject the call.
                return !string.IsNullOrEmpty(_documentFilePath);
            }
        }

        /// <summary>
        /// オープンの状態を取得する
        /// </summary>
        public CDtOpenState OpenState
        {
            get
            {
                // Forwarded unchanged; this class keeps no open state of its own in this form.
                return m_fileModel.OpenState;
            }
        }

        /// <summary>
        /// 開いたドキュメントファイルのパスを取得する.
        /// Openで指定したファイルパスとは表記が異なる可能性あり.
        /// </summary>
        public string DocumentFilePath
        {
            get
            {
                // Returns the copy stored by openDocument or SaveAs. After closeDocument it is the
                // empty string, and after SaveAs it is the save-as path, not the path originally
                // opened.
                return _documentFilePath;
            }
        }

        /// <summary>
        /// 開いたドキュメントファイルの種別を取得する.
        /// </summary>
        public DtDocumentType DocumentType
        {
            get
            {
                // Read from the file model on every access. Save, GetFilePageCount,
                // GetAllFilePageSize, GetFilePageImage and GetPDFThumbnailSet switch on this
                // value.
                return m_fileModel.DocumentType;
            }
        }

        /// <summary>
        /// ドキュメントの名前を取得・設定する.
        /// ドキュメントプロパティに設定される.
        /// </summary>
        public string DocumentName
        {
            get
            {
                // The name is kept by the file model; this property neither stores nor validates
                // it.
                return m_fileModel.DocumentName;
            }

            set
            {
                // The value goes straight to the file model without a null or empty check here,
                // unlike the name argument of CreateDocument.
                m_fileModel.DocumentName = value;
            }
        }

        /// <summary>
        /// 開いたドキュメントが暗号化されているかどうか.
        /// </summary>
        public bool IsEncryptionDocument
        {
            get
            {
                // Reading this property runs isEncryptionDocument, so the getter throws
                // ObjectDisposedException after Dispose and InvalidOperationException while
                // m_isClosed is true, instead of returning false.
                return this.isEncryptionDocument();
            }
        }

        /// <summary>
        /// 暗号化状態変更実行ができるかどうか
        /// 開かれていないドキュメント、OpenForReferenceで開いたドキュメント、署名を実行したドキュメントに対しては暗号化の状態を変更できない
        /// </summary>
        public DtCanEncryptState CanEncryptOperation
        {
            get
            {
                // Runs canEncryptOperation, which throws InvalidOperationException while
                // m_isClosed is true. Callers must check the open state before reading it, for
                // example on a freshly constructed model.
                return this.canEncryptOperation();
            }
        }

        /// <summary>
        /// 編集可できるドキュメントかどうか
        /// 以下の状態は編集不可
        /// - 署名が付与されたドキュメント（暗号化されているかに依存しない）
        /// - Readerエクステンションが付与されているドキュメント（暗号化されているかに依存しない）
        /// - PDF/Aに準拠しているドキュメント
        /// </summary>
        public bool EditableDocument
        {
            // Each of the three checks below is a public method that logs its own start and end,
            // so one read of this property produces three logged calls.
            get
            {
                // 署名付与・Readerエクステンション付与による
                var IsCertifiedOrReaderExtention = this.IsPdfCertifiedDocument() | this.HasPdfReaderExtension();
                // The certified and Reader-extension checks above are combined with the
                // non-short-circuit | operator, so both are always evaluated, and PDF/A compliance
                // is queried as well.
                var IsNotCompliantWithPdfA = !this.IsCompliantWithPdfA();

                // Editable only when the document is neither certified nor Reader-extended and is
                // not PDF/A compliant. For example, certified=false, extension=false, PDF/A=false
                // gives true, while a PDF/A-compliant but unsigned document gives false.
                return !IsCertifiedOrReaderExtention && IsNotCompliantWithPdfA;
            }
        }

        /// <summary>
        /// Open時に渡されたファイルを、編集前文書ファイルとして設定しようとして失敗したかどうか
        /// </summary>
        public bool IsFailedToSetOpenedFileAsIwbOriginalDocument
        {
            get
            {
                // Forwarded; the flag is determined inside the file model, typically after
                // SetOpenedFileAsIwbOriginalDocument has tried to register the opened file.
                return m_fileModel.IsFailedToSetOpenedFileAsIwbOriginalDocument;
            }
        }

        /// <summary>
        /// モデル生成クラスが持つマルチスレッドタスクに処理を依頼するスケジューラ
        /// </summary>
        public CDtModelTaskScheduler TaskScheduler
        {
            get
            {
                // Created lazily on the first read and reused afterwards. Dispose waits on this
                // instance, disposes it and clears the field.
                if (null == _taskScheduler)
                {
                    _taskScheduler = new CDtModelTaskScheduler();
                }
                return _taskScheduler;
            }
        }
        /// <summary>
        /// Backing field for TaskScheduler. A null value tells Dispose that no scheduler was ever
        /// created, so nothing has to be waited for or disposed.
        /// </summary>
        private CDtModelTaskScheduler _taskScheduler = null;


        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDesktopDocumentModel()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtDesktopDocumentModel", null);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".CDtDesktopDocumentModel");

                // Every instance gets a fresh GUID string as its id, so two models never share an
                // id. The same id is handed to the file model on the next step.
                this.ModelId = Guid.NewGuid().ToString();

                this.m_disposed = false;
                // Starts closed: CreateDocument requires this flag to be true, and Open/ConvertIwd
                // only close an existing document when it is false.
                this.m_isClosed = true;
                // The file model is created once per instance and lives until Dispose. Every
                // public operation reaches it through this field.
                this.m_fileModel = new CDtFileModel(this.ModelId);
                // Subscribes the forwarding handler so that changes to edit settings raised by the
                // file model reach subscribers of NotifyChangedCanEditSettings on this object.
                // Dispose removes this subscription.
                this.m_fileModel.NotifyChangedCanEditSettings += this.changedCanEditSettingsEventHandler;
                this._documentFilePath = string.Empty;
            }
            catch (Exception ex)
            {
                // Construction errors are logged and then rethrown unchanged, so the caller sees
                // the original exception while the finally block still writes the end-of-function
                // logs.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".CDtDesktopDocumentModel");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtDesktopDocumentModel");
            }
        }
        /// <summary>
        /// マネージド・アンマネージリソースの破棄を行う
        /// マネージドリソースを持つ外部クラスは破棄しない
        /// </summary>
        /// <param name="i_disposing"></param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Repeated calls do nothing once disposal has completed, which makes Dispose
            // idempotent.
            if (!this.m_disposed)
            {
                // m_disposed is set only inside this branch, so Dispose(false) neither releases
                // anything nor marks the object as disposed.
                if (i_disposing)
                {
                    // マネージドメモリ開放

                    if (null != _taskScheduler)
                    {
                        // スケジューラ上のタスクを全て終了させる
                        using (var task = new Task(() => { }))
                        {
                            // RunSynchronously gives an empty task to the scheduler and blocks
                            // until that task has completed. The TaskScheduler property returns
                            // the existing instance here because the field was just found to be
                            // non-null, so no new scheduler is created during disposal.
                            task.RunSynchronously(this.TaskScheduler);
                        }

                        // スケジューラを破棄する
                        this._taskScheduler.Dispose();
                        // Clearing the field means a later Dispose call, or the null check above,
                        // no longer sees a disposed scheduler.
                        this._taskScheduler = null;
                    }

                    if (null != this.m_fileModel)
                    {
                        // The handler is removed before the file model is disposed, so no
                        // edit-settings change raised while the file model shuts down is forwarded
                        // to this object's subscribers.
                        this.m_fileModel.NotifyChangedCanEditSettings -= this.changedCanEditSettingsEventHandler;
                        // The file model is disposed only after its subscription has been removed.
                        // The field is cleared afterwards, so this block runs at most once.
                        this.m_fileModel.Dispose();
                        this.m_fileModel = null;
                    }

                    // Set last, after both resources are released. If releasing throws, the object
                    // is not marked disposed and a later Dispose retries the remaining steps.
                    this.m_disposed = true;
                }
            }
        }

        /// <summary>
        /// インスタンスの破棄処理
        /// </summary>
        /// <returns>なし</returns>
        /// <exception cref="なし">なし</exception>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Dispose");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".Dispose");

                // Runs the managed cleanup path; all actual release work happens in the virtual
                // overload, which subclasses may override.
                this.Dispose(true);

                // Tells the runtime not to run a finalizer for this object, because cleanup has
                // already been done explicitly.
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                // Exceptions from cleanup are logged and rethrown unchanged; the end logs are
                // still written in finally.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".Dispose");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }

        /// <summary>
        /// DocumentModelを初期化する
        /// </summary>
        public static void PrepareSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".PrepareSettings", null);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".PrepareSettings");

                // Static and instance-free; it only forwards to the file model's static
                // preparation, so it can run before any CDtDesktopDocumentModel exists. It has no
                // catch block, so failures propagate without an error log entry.
                CDtFileModel.PrepareSettings();
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".PrepareSettings");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".PrepareSettings", null);
            }
        }
        #endregion

        #region 公開インスタンスメソッド

        #region ドキュメント制御系

        /// <summary>
        /// 新規ドキュメントを作成する.
        /// </summary>
        /// <remarks>
        /// iwdファイルの作成時に使用する.
        /// 作成したインスタンスに対してTaskBarやPagePreviewCollecionの登録が可能.
        /// データモデルが生成したドキュメントファイルをOpenする前にファイル削除等で公開したデータモデルが保持しているファイルパスの
        /// 改変は行わないこと.
        /// Open中のファイルを生成しなおす場合は、CloseしてからCreateすること.
        /// </remarks>
        /// <param name="i_documentName">ドキュメント名</param>
        /// <exception cref="System.ArgumentException">i_documentNameにnullまたは空文字が指定された.</exception>
        /// <exception cref="System.InvalidOperationException">ドキュメントがクローズされていない状態で呼び出された.</exception>
        /// <exception cref="CDtRestoreImpossibleException">処理の途中で、実行前の状態に戻せないタイミングで、想定外の例外が発生した.</exception>
        public void CreateDocument(string i_documentName)
        {
            // Marks the point after which a failure can no longer be undone. Until it is set to
            // true, exceptions are rethrown as they are.
            var InCaseOfRestoreImpossibleException = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateDocument", "Argument1 = {0}", i_documentName);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".CreateDocument");

                // Throws ObjectDisposedException before any argument or state is checked, so a
                // disposed model always reports disposal first.
                this.CheckExceptionDisposed();

                // Both null and "" are rejected with ArgumentException before any state changes.
                if (string.IsNullOrEmpty(i_documentName))
                {
                    throw new System.ArgumentException("nullまたは空文字が指定された.", "i_documentName");
                }
                // Creation is allowed only from the closed state. An open document must be closed
                // first; unlike Open, this method never closes one implicitly.
                if (!m_isClosed)
                {
                    throw new System.InvalidOperationException("ドキュメントがクローズされていません.");
                }

                // From here on the file model may be partly changed, so any exception is turned
                // into CDtRestoreImpossibleException in the catch block.
                InCaseOfRestoreImpossibleException = true;

                // The file model builds the new document. No path is stored here, so
                // DocumentFilePath stays empty and IsOpen stays false after creation.
                this.m_fileModel.CreateDocument(i_documentName);

                // Only m_isClosed is updated. Methods that test m_isClosed (RemoveEncryption,
                // IsNeedPieceInfoConversion and others) now accept calls, while those that test
                // IsOpen still do not.
                this.m_isClosed = false;
            }
            catch (Exception ex)
            {
                // Every failure is logged first, whether it came from validation or from the file
                // model.
                CDtDefines.LOGGER.LogErrorException(ex);

                // このタイミングでの例外は、実行前の状態に戻せない想定外の例外
                if (InCaseOfRestoreImpossibleException)
                {
                    // closeDocument checks m_isClosed itself and calls the file model's Close only
                    // when the open flag is already set. Any failure inside it is raised as
                    // CDtRestoreImpossibleException, replacing the one built on the next step.
                    this.closeDocument();
                    // The original exception is kept as the inner exception. The remaining two
                    // arguments are fixed values passed to the exception's constructor.
                    throw new CDtRestoreImpossibleException("実行前の状態に戻せないタイミングで例外が発生しました.", ex, "DDM", 999);
                }
                // Validation failures (disposed, bad name, not closed) reach the caller unchanged
                // because the flag was still false.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".CreateDocument");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateDocument");
            }
        }


        /// <summary>
        /// 指定したファイルを読み込む.
        /// </summary>
        /// <remarks>
        /// 読み込みを行なったデータモデルは、他のデータモデルをOpenすると
        /// 読み込み中のファイルパスが変更されるので注意.
        /// データモデルが生成したドキュメントファイルをOpenする前にファイル削除等で公開したデータモデルが保持しているファイルパスの
        /// 改変は行わないこと.
        /// Open中のファイルを生成しなおす場合は、CloseしてからCreateすること.
        /// </remarks>
        /// <param name="i_openFilePath">読み込みを行うドキュメントのファイルパス</param>
        /// <param name="i_password">読み込むドキュメントのパスワード</param>
        /// <exception cref="FileNotFoundException">ドキュメントが存在しない.</exception> 
        /// <exception cref="System.ArgumentException">i_openFilePathにnullまたは空文字が指定された.</exception>
        /// <exception cref="System.ArgumentNullException">i_passwordにnullが指定された.</exception>
        /// <exception cref="CDtPasswordInvalidException">パスワードが間違っていたためドキュメントを開くことができなかった.</exception>
        /// <exception cref="iW.Wrapper.CPDFL.Common.PdflWrapperException">ライブラリの異常を検知した.</exception>
        /// <exception cref="CDtRestoreImpossibleException">処理の途中で、実行前の状態に戻せないタイミングで、想定外の例外が発生した.</exception>
        public void Open(string i_openFilePath, string i_password)
        {
            try
            {
                // The password argument is logged as an empty string, so the password itself never
                // appears in the log.
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".Open",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_openFilePath,
                    string.Empty);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".Open");

                // Passes false as the reference flag; OpenForPreview uses the same private method
                // with a null password and true. Opening a new file while one is open first closes
                // the current one inside openDocument.
                this.openDocument(i_openFilePath, i_password, false);

            }
            finally
            {
                // The performance and end logs run whether openDocument succeeded or threw; this
                // method adds no catch of its own because openDocument logs errors itself.
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".Open");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Open");
            }
        }

        /// <summary>
        /// オープン中のドキュメントの権限状態を上げる.
        /// 
        /// Openに指定した文書のパスワードが、
        /// PasswordSettingのUserPasswordであるとき、オーナー権限パスワードを入力する.
        /// </summary>
        /// <param name="i_password">オーナー権限パスワード</param>
        /// <exception cref="CDtPasswordInvalidException">パスワードが間違っていたため権限状態が遷移できない.</exception>
        /// <exception cref="System.InvalidOperationException">ドキュメントがオープンされていない.</exception>
        /// <exception cref="円PdflWrapperException">ライブラリの異常を検知した.</exception>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        public void PromoteAuthorityState(string i_password)
        {
            try
            {
                // The owner password is deliberately logged as an empty string.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".PromoteAuthorityState", "Argument1 = {0}", string.Empty);

                this.CheckExceptionDisposed();

                // Uses IsOpen, so it requires a stored path. A document produced by CreateDocument
                // or ConvertIwd is treated as not open here and gets InvalidOperationException.
                if (!this.IsOpen)
                {
                    throw new System.InvalidOperationException("ドキュメント未オープン.");
                }

                // Forwards the password to the file model, which decides whether it is accepted.
                // There is no catch block, so failures propagate without an error log entry from
                // this class.
                this.m_fileModel.PromoteAuthorityState(i_password);

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".PromoteAuthorityState");
            }
        }


        /// <summary>
        /// iwdファイルを変換して開く.
        /// すでにオープンしているファイルがあった場合は閉じてから変換する.
        /// </summary>
        /// <returns>Iwdファイルの変換結果や変換結果パスとキャンセルしたかどうかのフラグをまとめたクラスの結果を返す。</returns>
        /// <param name="i_openFilePath">変換を行うiwdファイルのファイルパス</param>
        /// <param name="i_openIwdEventHandler">iwdファイルを変換する過程で暗号化されている場合の通知を返す</param>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="FileNotFoundException">ドキュメントが存在しない.</exception>
        /// <exception cref="iW.Wrapper.CPDFL.Common.PdflWrapperException">ライブラリの異常を検知した.</exception>
        /// <exception cref="CDtRestoreImpossibleException">処理の途中で、実行前の状態に戻せないタイミングで、想定外の例外が発生した.</exception>
        public CDtIwdConvertResult ConvertIwd(string i_openFilePath, EventHandler<CDtOpenIwdEventArgs> i_openIwdEventHandler)
        {
            // Stays null if the conversion throws, which is the value the finally block then logs.
            var ret = null as CDtIwdConvertResult;
            // Becomes true only after an open document has actually been closed, because from that
            // point the previous state cannot be restored.
            var InCaseOfRestoreImpossibleException = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".ConvertIwd",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_openFilePath, i_openIwdEventHandler);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".ConvertIwd");

                this.CheckExceptionDisposed();

                // The existence check comes before any close, so a missing file leaves the
                // currently open document untouched and the FileNotFoundException is rethrown
                // unchanged.
                if (!File.Exists(i_openFilePath))
                {
                    throw new FileNotFoundException("指定されたファイルが存在しません.", i_openFilePath);
                }

                // すでにオープンしているファイルがあった場合は閉じてしてから呼び出す。
                if (!this.m_isClosed)
                {
                    // If this close fails, closeDocument already throws
                    // CDtRestoreImpossibleException. Because the flag is still false at that
                    // moment, the catch block rethrows that exception as it is.
                    this.closeDocument();
                    // Set only after the close succeeded. If the model was already closed, a later
                    // conversion failure is rethrown unchanged because nothing was lost.
                    InCaseOfRestoreImpossibleException = true;
                }

                // Iwdファイルの変換を行う。
                ret = this.m_fileModel.ConvertIwd(i_openFilePath, i_openIwdEventHandler);

                // Only these two results mark the model open. Any other result leaves m_isClosed
                // true, and _documentFilePath is never set by this method, so IsOpen stays false
                // after every conversion.
                if ((ret.Result == DtOpenIwdResult.Success) ||
                    (ret.Result == DtOpenIwdResult.ConvertAndOpened))
                {
                    this.m_isClosed = false;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                // このタイミングでの例外は、実行前の状態に戻せない想定外の例外
                if (InCaseOfRestoreImpossibleException)
                {
                    // Unlike CreateDocument and SaveAs, this path calls no closeDocument before
                    // wrapping, because the previous document has already been closed at this
                    // point.
                    throw new CDtRestoreImpossibleException("実行前の状態に戻せないタイミングで例外が発生しました.", ex, "DDM", 999);
                }
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".ConvertIwd");
                // Logs the result object, or null if the conversion threw, together with the end
                // marker.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertIwd", "Return = {0}", ret);
            }

            // The result is returned even when it reports a non-success outcome; callers must
            // inspect it, since only exceptions signal hard failure.
            return ret;
        }

        /// <summary>
        /// オープン中のドキュメントを閉じる.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="CDtRestoreImpossibleException">処理の途中で、実行前の状態に戻せないタイミングで、想定外の例外が発生した.</exception>
        public void Close()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Close");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".Close");

                // Only disposal is checked. Closing an already closed model is allowed and does
                // nothing further, because closeDocument tests m_isClosed.
                this.CheckExceptionDisposed();
                // Any failure inside closeDocument reaches the caller as
                // CDtRestoreImpossibleException and is logged again by the catch below.
                this.closeDocument();

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".Close");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Close");
            }
        }

        /// <summary>
        /// オープン中のドキュメントの上書き保存を行う.
        /// </summary>
        /// <remarks>
        /// 上書き保存できるドキュメント種別は以下.
        /// ・iwb
        /// ・pdf
        /// </remarks>
        /// <exception cref="FileNotFoundException">操作対象のドキュメントファイルが存在しない.</exception>
        /// <exception cref="CDtPasswordInvalidException">パスワードが間違っていたためドキュメントが書き出しできない.</exception>
        /// <exception cref="iW.Wrapper.CPDFL.Common.PdflWrapperException">ライブラリの異常を検知した.</exception>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        public void Save(DtSaveMode i_saveMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Save", "Argument1 = {0}", i_saveMode);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".Save");

                this.CheckExceptionDisposed();

                // Overwrite-save needs a stored path, so a model opened through CreateDocument or
                // ConvertIwd, which have no path, is rejected here.
                if (!this.IsOpen)
                {
                    throw new System.InvalidOperationException("ドキュメント未オープン.");
                }

                // Only PDF and IWB can be written back. The type check here runs before
                // saveDocument repeats the same restriction for the document type.
                if (this.DocumentType != DtDocumentType.Pdf
                    && this.DocumentType != DtDocumentType.Iwb)
                {
                    throw new System.InvalidOperationException("上書き保存サポート外のドキュメントタイプがオープン状態.");
                }

                // Writes back to the current path with no save settings (null). The stored path is
                // not changed, and the save mode is checked inside saveDocument.
                saveDocument(this._documentFilePath, this.DocumentType, null, i_saveMode);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".Save");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Save");
            }
        }

        /// <summary>
        /// オープン中のドキュメントの別名保存を行う.
        /// </summary>
        /// <param name="i_saveFilePath">保存を行うドキュメントのファイルパス</param>
        /// <param name="i_documentType">ドキュメントの種別を設定する.</param>
        /// <param name="i_saveSettings">保存を行う際の各設定を設定する.</param>
        /// <param name="i_saveMode">保存を行うモードを設定する.</param>
        /// <exception cref="FileNotFoundException">操作対象のドキュメントファイルが存在しない.</exception>
        /// <exception cref="System.ArgumentException">i_saveFilePathにnullまたは空文字が指定された.</exception>
        /// <exception cref="CDtPasswordInvalidException">パスワードが間違っていたためドキュメントが書き出しできない.</exception>
        /// <exception cref="iW.Wrapper.CPDFL.Common.PdflWrapperException">ライブラリの異常を検知した.</exception>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="CDtRestoreImpossibleException">処理の途中で、実行前の状態に戻せないタイミングで、想定外の例外が発生した.</exception>
        public void SaveAs(
            string i_saveFilePath,
            DtDocumentType i_documentType,
            CDtSaveSettings i_saveSettings,
            DtSaveMode i_saveMode)
        {
            var InCaseOfRestoreImpossibleException = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".SaveAs",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_saveFilePath, i_documentType, i_saveSettings, i_saveMode);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".SaveAs");

                this.CheckExceptionDisposed();

                // Null and "" are rejected before anything is written. There is no open-state
                // check here; that check is left to the file model.
                if (string.IsNullOrEmpty(i_saveFilePath))
                {
                    throw new System.ArgumentException("nullまたは空文字が指定された.", "i_saveFilePath");
                }

                // Validates the mode and type and writes the file. If this throws, the flag is
                // still false and the original exception is rethrown, leaving this object's state
                // unchanged.
                saveDocument(i_saveFilePath, i_documentType, i_saveSettings, i_saveMode);
                // Once the file has been written, the only remaining step is updating the stored
                // path. A failure after this point is treated as unrecoverable.
                InCaseOfRestoreImpossibleException = true;

                // The stored path now points to the new file, so a following Save overwrites the
                // save-as target rather than the originally opened file. It also makes IsOpen true
                // even if no path was set before.
                this._documentFilePath = string.Copy(i_saveFilePath);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                if (InCaseOfRestoreImpossibleException)
                {
                    // closeDocument runs before wrapping, so an unrecoverable SaveAs leaves the
                    // model closed with an empty path.
                    this.closeDocument();
                    throw new CDtRestoreImpossibleException("実行前の状態に戻せないタイミングで例外が発生しました.", ex, "DDM", 999);
                }
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".SaveAs");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SaveAs");
            }
        }

        /// <summary>
        /// オープン中のPDFのパスワードを解除して、暗号化解除した情報で文書を置き換える。
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Disposeされている場合.</exception>
        /// <exception cref="System.InvalidOperationException">ドキュメントを開いていない場合.</exception>
        /// <exception cref="円PdflWrapperException">ライブラリの異常を検知した.</exception>
        public void RemoveEncryption()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RemoveEncryption");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".RemoveEncryption");

                this.CheckExceptionDisposed();

                // Uses m_isClosed rather than IsOpen, so this also works on documents from
                // CreateDocument or ConvertIwd, which have no stored path.
                if (this.m_isClosed)
                {
                    throw new System.InvalidOperationException("ドキュメントを開いていない状態で暗号化情報を削除しようとしました.");
                }

                // Forwarded with no further checks; whether the document is actually encrypted is
                // left to the file model.
                this.m_fileModel.RemoveEncryption();

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".RemoveEncryption");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RemoveEncryption");
            }
        }

        /// <summary>
        /// パスワード設定を返す
        /// </summary>
        /// <returns>パスワード設定</returns>
        /// <exception cref="System.ObjectDisposedException">Disposeされている場合.</exception>
        /// <exception cref="System.InvalidOperationException">オープン中のドキュメントが無効な場合.</exception>
        public DtPasswordSetting GetPasswordSetting()
        {
            // Builds the log name at run time from the method name reported by CIwLogger, instead
            // of from a literal string like most methods here.
            var funcName = String.Concat(LOG_CLASS_NAME, ".", CIwLogger.GetMethodName());
            // Stays None if the call fails, and only shows up in the end log because the exception
            // propagates.
            var retVal = DtPasswordSetting.None;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(funcName);
                CDtDefines.LOGGER.LogPerformanceStart(funcName);

                this.CheckExceptionDisposed();

                // Requires a loaded PDF model, the same test as IsValidDocument, not a stored
                // path.
                if (!this.IsValidDocument)
                {
                    throw new System.InvalidOperationException("DocumentModelのドキュメントが無効な状態です.");
                }

                // There is no catch block, so failures from the file model propagate without an
                // error log from this method. The finally block still logs the default value.
                retVal = this.m_fileModel.GetPasswordSetting();

            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(funcName);
                CDtDefines.LOGGER.LogFunctionEnd(funcName, "Return = {0}", retVal);
            }
            return retVal;
        }

        /// <summary>
        /// Openを行なったファイルが保持すべき編集前文書（iwb形式のみ対応）
        /// であると、DocumentModelに教える。
        /// 
        /// <para>Close状態の場合は何もしない</para>
        /// </summary>
        public void SetOpenedFileAsIwbOriginalDocument()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetOpenedFileAsIwbOriginalDocument");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".SetOpenedFileAsIwbOriginalDocument");

                // When the model is closed the request is silently ignored instead of throwing.
                // Whether registration worked is reported later through
                // IsFailedToSetOpenedFileAsIwbOriginalDocument.
                if (!this.m_isClosed)
                {
                    this.m_fileModel.SetOpenedFileAsIwbOriginalDocument();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".SetOpenedFileAsIwbOriginalDocument");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetOpenedFileAsIwbOriginalDocument");
            }
        }

        /// <summary>
        /// オープン中のドキュメントからReaderExtension権限情報を削除する
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Disposeされている場合.</exception>
        /// <exception cref="System.InvalidOperationException">ドキュメントが開かれていない、またはReaderExtensionが付いてない場合.</exception>
        /// <exception cref="円PdflWrapperException">DocumentModelで処理を実行できないエラーが発生した場合.</exception>
        public void RemoveReaderExtension()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RemoveReaderExtension");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".RemoveReaderExtension");

                this.CheckExceptionDisposed();

                // Closed state is checked before the extension check, so a closed model reports
                // the closed-state message even if no extension exists.
                if (this.m_isClosed)
                {
                    throw new System.InvalidOperationException("ドキュメントを開いていない状態でReaderExtensionを削除しようとしました.");
                }
                // Asks the file model directly instead of calling HasPdfReaderExtension on this
                // class, so no extra start/end log entries are written for this check.
                if (!this.m_fileModel.HasPdfReaderExtension)
                {
                    throw new System.InvalidOperationException("ReaderExtensionが付いていないドキュメントに対して実行されました.");
                }

                // Runs only after both preconditions pass; both failures are logged in the catch
                // before being rethrown.
                this.m_fileModel.RemoveReaderExtension();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".RemoveReaderExtension");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RemoveReaderExtension");
            }
        }

        /// <summary>
        /// オープン中のドキュメントからPDF/A情報を削除します。
        /// </summary>       
        /// <exception cref="System.ObjectDisposedException">Disposeされている</exception>
        /// <exception cref="System.InvalidOperationException">ドキュメントが開かれていない場合。</exception>
        /// <exception cref="IwWrapper.CPDFLWrapperException">PdflWrapperで処理が失敗した場合。m_fileModel内で。</exception>        
        public void RemovePDFAInfo()
        {
            var retVal = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                this.CheckExceptionDisposed();
                // Uses the m_isClosed flag, so documents created or converted without a stored
                // path are still accepted here.
                if (m_isClosed)
                {
                    throw new System.InvalidOperationException("ドキュメントを開いていない状態でPDF/A情報を削除しようとしました.");
                }
                // The removal itself is done entirely in the file model; this method adds only the
                // disposal and closed-state checks.
                this.m_fileModel.RemovePDFAInfo();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", retVal);
            }
        }

        /// <summary>
        /// インスタンス毎の設定を行う
        /// </summary>
        /// <param name="i_settings"></param>
        public void SetDocumentModelSettings(CDtDocumentModelSettings i_settings)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetDocumentModelSettings", "Argument1 = {0}", i_settings);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".SetDocumentModelSettings");

                this.CheckExceptionDisposed();

                // The settings object goes to the file model without a null check here; it applies
                // only to this instance, unlike the static PrepareSettings.
                this.m_fileModel.SetDocumentModelSettings(i_settings);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".SetDocumentModelSettings");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetDocumentModelSettings");
            }
        }
        #endregion
        #region ドキュメント情報取得系
        /// <summary>
        /// オープン中のドキュメントのページ数を取得する.
        /// </summary>
        /// <returns>オープン中のドキュメントのページ数を返す.</returns>
        public int GetPageCount()
        {
            var retVal = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageCount");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetPageCount");

                this.CheckExceptionDisposed();

                // There is no open-state check here. As noted in PrepareImport, the file model's
                // GetPageCount throws when no PDF is loaded, and that exception is logged and
                // rethrown.
                retVal = this.m_fileModel.GetPageCount();

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetPageCount");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageCount", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 文書の1ページ画像を作成する.
        /// </summary>
        /// <param name="i_getPageImageArgs">ページプレビュー取得の情報</param>
        /// <param name="o_imageWaring">
        /// 描画中に画像読み込みが正常に行えなかった場合の警告
        /// </param>
        /// <returns>描画を行ったBitmapImageのオブジェクトを返却する。</returns>
        public BitmapImage GetPageImage(CDtGetPageImageArgs i_getPageImageArgs, ref DtPageImageWarning o_imageWaring)
        {
            // Stays null if rendering fails; the finally block logs this value together with the
            // warning.
            var retVal = null as BitmapImage;

            try
            {
                // The literal "o_iamgeWarning" is logged as the second argument instead of the
                // warning's value.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageImage", "Argument1 = {0} : Argument2 = {1}", i_getPageImageArgs, "o_iamgeWarning");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetPageImage");

                this.CheckExceptionDisposed();

                // The warning is passed by ref, so whatever the file model writes is visible to
                // the caller even when it is reported as a warning rather than an exception. The
                // cancellation catch must come before the general catch, because C# requires more
                // specific exception types to be caught first.
                retVal = this.m_fileModel.GetPageImage(i_getPageImageArgs, ref o_imageWaring);

            }
            catch (CDtCancelDrawToMemoryException)
            {
                // タスク中断例外はログ残し対象外なので、そのまま例外を投げる
                throw;
            }
            catch (Exception ex)
            {
                // Every other rendering failure is logged and rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetPageImage");
                // Logs the final warning value; with a cancellation this is whatever value the
                // caller passed in or the file model set before stopping.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageImage", "Return = {0} : Result1 = {1}", retVal, o_imageWaring);
            }

            return retVal;
        }

        /// <summary>
        /// PDFのCropBoxサイズを取得する.
        /// </summary>
        /// <param name="i_pageIndex">ページ番号</param>
        /// <returns>PDFのCropBoxサイズ、原点はページの左下</returns>
        public System.Windows.Rect GetCropBox(int i_pageIndex)
        {
            // Rect.Empty is only the default used for logging; on failure the exception propagates
            // and nothing is returned.
            var retVal = System.Windows.Rect.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetCropBox", "Argument1 = {0}", i_pageIndex);

                this.CheckExceptionDisposed();
                // The page index is passed through unchecked; range validation, if any, is done by
                // the file model. Only function logs are written here, without performance logs.
                retVal = this.m_fileModel.GetCropBox(i_pageIndex);

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetCropBox", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// ページサイズを取得する
        /// </summary>
        /// <param name="i_pageIndex">ページ番号</param>
        /// <returns>ページサイズ</returns>
        public System.Windows.Size GetPageSize(int i_pageIndex)
        {
            // Size.Empty is only the logging default; the real size always comes from the file
            // model.
            var retVal = System.Windows.Size.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageSize", "Argument1 = {0}", i_pageIndex);

                this.CheckExceptionDisposed();
                // Forwarded unchanged, with the page index unchecked at this level.
                retVal = this.m_fileModel.GetPageSize(i_pageIndex);

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageSize", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// PDFモデルを取得する.
        /// </summary>
        /// <returns>PDFモデルを返却する.</returns>
        [CLSCompliant(false)]
        public CDtPDFModel GetPDFModel()
        {
            var retVal = null as CDtPDFModel;

            try
            {

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPDFModel");

                this.CheckExceptionDisposed();

                // Returns the same object that IsValidDocument tests, so the result is null
                // exactly when IsValidDocument is false.
                retVal = this.m_fileModel.PdfModel;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {

                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPDFModel", "Return = {0}", retVal);
            }

            return retVal;
        }
        #endregion
        #region 各データアイテムIFの取得

        /// <summary>
        /// バインダーインタフェースを取得する.
        /// 返却値はBinderLibraryで定義しているIDtBinderDocument。
        /// </summary>
        [CLSCompliant(false)]
        public IDtBinderDocument GetBinderDocument()
        {
            var retVal = (null as IDtBinderDocument);

            try
            {
                this.CheckExceptionDisposed();

                // The file model itself implements the binder interface. Callers get a live
                // reference to it, not a snapshot. No start/end logs are written, only errors.
                retVal = this.m_fileModel;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// 画像系の操作インターフェースを返す
        /// </summary>
        /// <returns>画像系の操作インターフェース</returns>
        [CLSCompliant(false)]
        public IDtImageDocument GetImageDocument()
        {
            // Returns the file model cast to the image interface without any check or logging.
            return this.m_fileModel;
        }

        /// <summary>
        /// 変数設定系の操作インタフェースを返す
        /// </summary>
        /// <returns></returns>
        [CLSCompliant(false)]
        public IDtVariableSettings GetVariableSettings()
        {
            var retVal = null as IDtVariableSettings;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetVariableSettings");

                this.CheckExceptionDisposed();

                // Same file model instance again, seen through the variable-settings interface.
                retVal = this.m_fileModel;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetVariableSettings", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 複数ページ集約管理の制御・操作インタフェースを返す
        /// </summary>
        /// <returns></returns>
        public IDtMergeLayoutSettings GetMergeLayoutSettings()
        {
            var retVal = null as IDtMergeLayoutSettings;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetMergeLayoutSettings");

                this.CheckExceptionDisposed();

                // Same file model instance, seen through the merge-layout interface.
                retVal = this.m_fileModel;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetMergeLayoutSettings", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 「墨消し」機能のインターフェースを返す
        /// </summary>
        /// <returns></returns>
        public IDtBlackOut GetBlackOutInferface()
        {
            var retVal = null as IDtBlackOut;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetBlackOutInferface");

                this.CheckExceptionDisposed();

                // Same file model instance, seen through the black-out interface.
                retVal = this.m_fileModel;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetBlackOutInferface", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// ドキュメント出力の制御・操作インタフェースを返す
        /// </summary>
        /// <returns></returns>
        [CLSCompliant(false)]
        public IDtDocumentOutput GetDocumentOutputInterface()
        {
            var retVal = null as IDtDocumentOutput;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDocumentOutputInterface");

                this.CheckExceptionDisposed();

                // Same file model instance, seen through the document-output interface. All
                // interface getters share one object, so changes made through one are visible
                // through the others.
                retVal = this.m_fileModel;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDocumentOutputInterface", "Return = {0}", retVal);
            }

            return retVal;
        }
        #endregion
        #region プリンタ系
        /// <summary>
        /// 使用可能なプリンタリストを返す
        /// </summary>
        /// <returns></returns>
        public static ReadOnlyCollection<string> GetInstalledPrinters()
        {
            var retVal = null as ReadOnlyCollection<string>;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetInstalledPrinters");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetInstalledPrinters");

                // Static; the printer list comes from CDtDeviceUtility and does not depend on any
                // document. ClearInstalledPrintersInformation calls that utility's
                // ClearInstalledPrinters.
                retVal = CDtDeviceUtility.GetInstalledPrinters();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetInstalledPrinters");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetInstalledPrinters", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 使用可能なプリンタの情報を破棄する
        /// </summary>
        public static void ClearInstalledPrintersInformation()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ClearInstalledPrintersInformation");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".ClearInstalledPrintersInformation");

                // There is no catch here, so failures propagate without an error log; the finally
                // block still logs the end.
                CDtDeviceUtility.ClearInstalledPrinters();
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".ClearInstalledPrintersInformation");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ClearInstalledPrintersInformation");
            }
        }

        /// <summary>
        /// 現在指定されているプリンタ名を返す
        /// </summary>
        /// <returns>プリンタ名</returns>
        public string GetPrinterName()
        {
            var retVal = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPrinterName");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetPrinterName");

                this.CheckExceptionDisposed();

                // Forwarded to the file model, which holds the printer selection for this
                // instance.
                retVal = this.m_fileModel.GetPrinterName();

            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetPrinterName");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPrinterName");
            }

            return retVal;
        }

        /// <summary>
        /// プリンタ名を指定する
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public void SetPrinterName(string i_printerName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetPrinterName", "Argument1 = {0}", i_printerName);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".SetPrinterName");

                this.CheckExceptionDisposed();

                // The name goes to the file model without validation here; ConfirmPrinter and
                // PreparePrinter can be used to check a name against the current device state.
                this.m_fileModel.SetPrinterName(i_printerName);
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".SetPrinterName");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetPrinterName");
            }
        }

        /// <summary>
        /// ドライバ名を返す
        /// </summary>
        /// <returns>ドライバ名</returns>
        public string GetDriverName()
        {
            var retVal = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDriverName");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetDriverName");

                this.CheckExceptionDisposed();

                // Read from the file model; the empty-string default appears only in the log if
                // the call throws.
                retVal = this.m_fileModel.GetDriverName();
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetDriverName");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDriverName", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// プリンタドライバタイプを返す
        /// </summary>
        /// <returns>プリンタドライバタイプ</returns>
        public DtDeviceDriverType GetDriverType()
        {
            var retVal = DtDeviceDriverType.Generic;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDriverType");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetDriverType");

                this.CheckExceptionDisposed();

                // Generic is only the logging default; when the call fails the exception
                // propagates and no value is returned.
                retVal = this.m_fileModel.GetDriverType();
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetDriverType");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDriverType", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// プリンタの変更が必要であるかを確認する
        /// </summary>
        /// <param name="i_printerName">現在設定されているプリンタ名</param>
        /// <returns>変更確認結果</returns>
        public DtPrinterConfirmResult ConfirmPrinter(string i_printerName)
        {
            var retVal = DtPrinterConfirmResult.OK;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ConfirmPrinter", "Argument1 = {0}", i_printerName);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".ConfirmPrinter");

                this.CheckExceptionDisposed();

                // Forwarded with the caller's current printer name; the file model decides whether
                // a change is needed.
                retVal = this.m_fileModel.ConfirmPrinter(i_printerName);
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".ConfirmPrinter");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConfirmPrinter", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 印刷するプリンタデバイスの準備を実行する
        /// 関連キャッシュとDocumentModelの情報更新を行う
        /// </summary>
        /// <param name="i_closedPrinterInformation">保持しているプリンター情報</param>
        /// <param name="o_confirmResult">プリンター準備完了失敗時の成否結果</param>
        /// <returns>プリンター成否判定結果（成功：true , 失敗：false）</returns>
        public bool PreparePrinter(CDtClosedPrinterInformation i_closedPrinterInformation, out DtPrinterConfirmResult o_confirmResult)
        {
            var isSucceed = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".PreparePrinter", "Argument1 = {0}", i_closedPrinterInformation);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".PreparePrinter");

                this.CheckExceptionDisposed();

                // Both the boolean result and the out result come from the file model. If the call
                // throws, the caller receives no values and the log shows false.
                isSucceed = this.m_fileModel.PreparePrinter(i_closedPrinterInformation, out o_confirmResult);
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".PreparePrinter");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".PreparePrinter", "Return = {0}", isSucceed);
            }

            return isSucceed;
        }

        /// <summary>
        /// 終了前の準備としてキャッシュなどを解放する
        /// </summary>
        public static void PrepareTerminate()
        {
            var methodInfo = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodInfo);
                // Unlike the other static methods, every exception from the terminate step is
                // caught and only logged, so a shutdown sequence calling this never sees a
                // failure.
                CDtFileModel.PrepareTerminate();
            }
            catch (Exception ex)
            {
                // The exception is not rethrown. The caller cannot tell whether releasing the
                // caches succeeded.
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodInfo);
            }
        }

        /// <summary>
        /// DeviceCapabilitiesキャッシュ更新通知クラスを登録する
        /// </summary>
        /// <param name="i_notifyChangedDeviceCapabilities">差し変える通知クラス</param>
        public void RegistNotifyChangedDeviceCapabilities(NotifyChangedDeviceCapabilities i_notifyChangedDeviceCapabilities)
        {
            string methodInfo = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodInfo, "Argument1 = {0}", i_notifyChangedDeviceCapabilities);
                // Forwards the notifier to the file model; this method neither checks disposal nor
                // keeps a copy of the notifier.
                this.m_fileModel.RegistNotifyChangedDeviceCapabilities(i_notifyChangedDeviceCapabilities);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodInfo);
            }
        }

        /// <summary>
        /// キャッシュを破棄する
        /// </summary>
        /// <exception cref="IDtDriverException">ドライバ例外が発生した場合</exception>
        public static void ClearAllDeviceCapabilitiesCache()
        {
            string methodInfo = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodInfo);
                // Static; forwards to CDtFileModel, so the caches it clears are not tied to this
                // instance.
                CDtFileModel.ClearAllDeviceCapabilitiesCache();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodInfo);
            }
        }

        /// <summary>
        /// デバイスドライバーの変更が必要かどうかを確認する
        /// </summary>
        /// <returns>変更確認結果</returns>
        public DtPrinterConfirmResult ConfirmDeviceSettingsChange()
        {
            var retVal = DtPrinterConfirmResult.OK;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ConfirmDeviceSettingsChange");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".ConfirmDeviceSettingsChange");

                this.CheckExceptionDisposed();

                // Requires a loaded PDF model. The InvalidOperationException reaches the caller
                // without an error log, since this method has no catch block.
                if (!this.IsValidDocument)
                {
                    throw new System.InvalidOperationException("DocumentModelのドキュメントが無効な状態です.");
                }

                // OK is only the default for the log; the actual result comes from the file model.
                retVal = this.m_fileModel.ConfirmDeviceSettingsChange();
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".ConfirmDeviceSettingsChange");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConfirmDeviceSettingsChange", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// デバイス設定変更を実行する
        /// </summary>
        public void DeviceSettingsChange()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeviceSettingsChange");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".DeviceSettingsChange");

                this.CheckExceptionDisposed();

                // Same precondition as ConfirmDeviceSettingsChange. A typical sequence is to
                // confirm first and then run this change.
                if (!this.IsValidDocument)
                {
                    throw new System.InvalidOperationException("DocumentModelのドキュメントが無効な状態です.");
                }

                // Forwarded; any failure propagates to the caller without an error log from this
                // class.
                this.m_fileModel.DeviceSettingsChange();
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".DeviceSettingsChange");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeviceSettingsChange");
            }
        }

        /// <summary>
        /// 印刷部数制限数を返す
        /// </summary>
        /// <returns>印刷部数制限数</returns>
        public short GetMaxCopies()
        {
            var retVal = (short)0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetMaxCopies");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetMaxCopies");

                this.CheckExceptionDisposed();

                // The short return type is passed straight through; 0 only appears in the log when
                // the call throws.
                retVal = this.m_fileModel.GetMaxCopies();

            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetMaxCopies");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetMaxCopies", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 代表印刷組方名を取得する。
        /// </summary>
        /// <returns>代表印刷組方名</returns>
        public string GetRepresentativeCompositionName()
        {
            var retVal = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetRepresentativeCompositionName");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetRepresentativeCompositionName");

                this.CheckExceptionDisposed();

                // Forwarded; the empty-string default only appears in the log when the call
                // throws.
                retVal = this.m_fileModel.GetRepresentativeCompositionName();

            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetRepresentativeCompositionName");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetRepresentativeCompositionName", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// DocumentModelインスタンスが保持している情報と紐づくデバイスのキャッシュを
        /// 初回だけ更新
        /// </summary>
        /// <param name="i_notifyCompletionDelegate">処理が終わったらコールバックする処理</param>
        public void AddFirstCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate)
        {
            string methodInfo = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodInfo, "Argument1 = {0}", i_notifyCompletionDelegate);

                this.CheckExceptionDisposed();

                // The callback is passed to the file model, which decides when, and on which
                // thread, it is invoked with its bool result.
                this.m_fileModel.AddFirstCapabilityCacheCheckJob(i_notifyCompletionDelegate);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodInfo);
            }
        }

        /// <summary>
        /// DocumentModelインスタンスが保持している情報と紐づくデバイスのキャッシュを
        /// 更新
        /// </summary>
        /// <param name="i_notifyCompletionDelegate">処理が終わったらコールバックする処理</param>
        public void AddCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate)
        {
            string methodInfo = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodInfo, "Argument1 = {0}", i_notifyCompletionDelegate);

                this.CheckExceptionDisposed();

                // Same as the first-check variant, but passed to the file model's general
                // cache-check job.
                this.m_fileModel.AddCapabilityCacheCheckJob(i_notifyCompletionDelegate);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodInfo);
            }
        }

        /// <summary>
        /// プリンタが持っている資源を（プリンタ一時フォルダ、保持しているファイル一式）解放する
        /// </summary>
        public void ReleasePrinterResource()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                this.CheckExceptionDisposed();

                // Forwarded after the disposal check; the resources are owned and released by the
                // file model.
                this.m_fileModel.ReleasePrinterResource();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion
        #region ドキュメント切替系

        /// <summary>
        /// ドキュメントが署名済みドキュメントかどうかを返す
        /// </summary>
        /// <returns>署名済みならtrue, そうでなければfalse</returns>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="円PdflWrapperException">ライブラリの異常を検知した.</exception>
        public bool IsPdfCertifiedDocument()
        {
            var retVal = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsPdfCertifiedDocument");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".IsPdfCertifiedDocument");

                this.CheckExceptionDisposed();

                // Reads a property of the file model. EditableDocument combines this result with
                // the Reader-extension and PDF/A checks.
                retVal = this.m_fileModel.IsPdfCertifiedDocument;

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".IsPdfCertifiedDocument");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsPdfCertifiedDocument", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// ドキュメントがReaderエクステンション情報を持っているかどうか.
        /// </summary>
        /// <returns></returns>
        public bool HasPdfReaderExtension()
        {
            var retVal = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".HasPdfReaderExtension");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".HasPdfReaderExtension");

                this.CheckExceptionDisposed();

                // Reads the file model's flag. RemoveReaderExtension reads the same flag directly
                // to decide whether removal is allowed.
                retVal = this.m_fileModel.HasPdfReaderExtension;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".HasPdfReaderExtension");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".HasPdfReaderExtension", "Return = {0}", retVal);
            }

            return retVal;

        }

        /// <summary>
        /// ページサイズが,
        /// 設定されている[切り替え設定][原寸モード時の原寸の取扱い]の
        /// 用紙解像度指定でサポートしているサイズかどうかを判定する.
        /// 
        /// ・サポート外のサイズの場合は、falseを返却する.
        /// ・サポートしている場合はtrueを返却する.
        /// 
        /// 複数ページから検知する場合は、
        /// パラメータで複数ページのページ番号のインデックスのリストを渡して調べる
        /// </summary>
        /// <param name="i_pageIndexList">ページ番号を指定する</param>
        /// <returns>
        ///   サポートしているページサイズの場合は、True。
        ///   サポート外のサイズが含まれる場合は、False。
        /// </returns>
        public bool IsSupportablePageSize(IList<int> i_pageIndexList)
        {
            // Starts as true, but that value is only logged on failure; a successful call always
            // returns the file model's answer.
            var retVal = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsSupportablePageSize", "Argument1 = {0}", i_pageIndexList);

                this.CheckExceptionDisposed();

                // The list of page indices is passed as it is, so an empty or null list is
                // handled, or rejected, by the file model.
                retVal = this.m_fileModel.IsSupportablePageSize(i_pageIndexList);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsSupportablePageSize", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// データモデル内に未保存の編集情報を保持しているかどうか.
        /// 
        /// 編集前文書の内容を持つiwbは編集情報を持たない
        /// ので常にFalse。
        /// </summary>
        /// <param name="i_documentType"></param>
        /// <returns></returns>
        public bool HasUnsavedEditInfo(DtDocumentType i_documentType)
        {
            var retVal = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".HasUnsavedEditInfo", "Argument1 = {0}", i_documentType);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".HasUnsavedEditInfo");

                // The answer depends on the type passed in, not on the open document's type. For
                // example, HasUnsavedEditInfo(Pdf) returns the file model's IsBinderFileCreated
                // even while an IWB is open.
                switch (i_documentType)
                {
                    case DtDocumentType.Pdf:
                        // For PDF, unsaved edits are reported exactly when the file model has
                        // created its binder file.
                        retVal = this.m_fileModel.IsBinderFileCreated;
                        break;

                    case DtDocumentType.Iwb:
                        // IWB always yields false regardless of the file model's state, as stated
                        // in the summary.
                        retVal = false;
                        break;

                    default:
                        // Any type other than PDF or IWB is rejected. The catch below logs the
                        // ArgumentException before rethrowing it.
                        throw new System.ArgumentException("サポート外の保存形式が指定された", "i_documentType");
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".HasUnsavedEditInfo");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".HasUnsavedEditInfo", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// ドキュメントに対して文章情報からの変換が必要かどうかを判断する
        /// </summary>
        /// <returns></returns>
        public bool IsNeedPieceInfoConversion()
        {
            var retVal = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsNeedPieceInfoConversion");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".IsNeedPieceInfoConversion");

                this.CheckExceptionDisposed();

                // Closed state is tested with m_isClosed, so a document from CreateDocument or
                // ConvertIwd is accepted.
                if (this.m_isClosed)
                {
                    throw new System.InvalidOperationException("文書がClose状態です");
                }

                // The decision comes entirely from the file model; false is only the value logged
                // when the call fails.
                retVal = this.m_fileModel.IsNeedPieceInfoConversion();
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".IsNeedPieceInfoConversion");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsNeedPieceInfoConversion", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// ドキュメントに対して、文章情報のアノテーションを削除する。
        /// </summary>
        public void RemovePieceInfoAnnotation()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RemovePieceInfoAnnotation");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".RemovePieceInfoAnnotation");

                this.CheckExceptionDisposed();

                // The same closed-state guard as IsNeedPieceInfoConversion; the two are typically
                // used together before or after ConvertPieceInfoToPDFAnnotation.
                if (this.m_isClosed)
                {
                    throw new System.InvalidOperationException("文書がClose状態です");
                }

                this.m_fileModel.RemovePieceInfoAnnotation();
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".RemovePieceInfoAnnotation");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RemovePieceInfoAnnotation");
            }
        }

        /// <summary>
        /// 指定したページがドキュメントが編集可能かどうか判定する
        /// </summary>
        /// <param name="i_pageIndex">指定するページ</param>
        /// <returns></returns>
        public DtPagePossibleEdit GetPagePossibleEdit(int i_pageIndex)
        {
            // default(DtPagePossibleEdit) is the enum's zero value and is only logged if the call
            // throws.
            var retVal = default(DtPagePossibleEdit);
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPagePossibleEdit", "Argument1 = {0}", i_pageIndex);

                this.CheckExceptionDisposed();

                // Forwarded with the page index unchecked at this level.
                retVal = this.m_fileModel.GetPagePossibleEdit(i_pageIndex);

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPagePossibleEdit", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// ドキュメントの状態がPDFAに準拠しているかどうかを判定する.
        /// </summary>
        /// <returns>PDFAに準拠しているならtrue, 準拠していないならfalse</returns>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="IwWrapper.CPDFLWrapperException">PdflWrapperで処理が失敗した場合。m_fileModel内で。</exception>
        public bool IsCompliantWithPdfA()
        {
            var retVal = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                this.CheckExceptionDisposed();

                // Reads a property of the file model; EditableDocument negates this value.
                retVal = this.m_fileModel.IsCompliantWithPdfA;

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", retVal);
            }

            return retVal;
        }
        #endregion
        #region 複数ファイルからのインポート系

        /// <summary>
        /// 画像を取得する大きさの既定値を渡して、実際に取得した画像サイズを教えて貰う
        /// </summary>
        /// <param name="i_defaultImportImageSize">既定値の大きさ</param>
        /// <returns>実際の画像サイズ</returns>
        public Size GetImportImageSize(Size i_defaultImportImageSize)
        {
            // Size here is System.Drawing.Size with integer width and height, because
            // System.Drawing is the imported namespace that defines it.
            var retVal = Size.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetImportImageSize", "Argument1 = {0}", i_defaultImportImageSize);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetImportImageSize");

                this.CheckExceptionDisposed();

                // The file model receives the default size and returns the size it actually uses.
                // This method performs no comparison itself.
                retVal = this.m_fileModel.GetImportImageSize(i_defaultImportImageSize);

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetImportImageSize");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetImportImageSize");
            }

            return retVal;
        }

        /// <summary>
        /// インポート前の前処理を行い、インポートオプション設定を返す
        /// </summary>
        /// <param name="i_insertToTop">先頭挿入指示：Trueだと先頭に、Falseだと末尾に挿入する</param>
        /// <param name="i_isStopNotify">変更通知処理の停止指示(True：停止する, False：動かす)</param>
        /// <param name="i_updateViewCallback">ビュー更新処理</param>
        /// <param name="i_updateImportCompletedEventHandler">終了時イベント</param>
        /// <param name="i_viewUpdaterExceptionEventHandler">ビュー更新タスクの例外時イベント</param>
        /// <returns></returns>
        public CDtImportOptionSetting PrepareImport(bool i_insertToTop, bool i_isStopNotify, ImportUpdateViewCallback i_updateViewCallback, EventHandler i_updateImportCompletedEventHandler, EventHandler<CDtOccurredExceptionEventArgs> i_viewUpdaterExceptionEventHandler)
        {
            var retVal = null as CDtImportOptionSetting;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".PrepareImport", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_insertToTop, i_isStopNotify, i_updateViewCallback, i_updateImportCompletedEventHandler, i_viewUpdaterExceptionEventHandler);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".PrepareImport");

                this.CheckExceptionDisposed();

                // Defaults to 0, which inserts at the top when i_insertToTop is true.
                int insertPageIndex = 0;

                /*
                 * CDtFileModel.GetPageCount()は、PDFが無い場合に例外
                 * PDFが無い場合でもインポートができるので、
                 * 取得処理を変更
                 */
                if (false == i_insertToTop)
                {
                    // Appending uses the binder's chapter count as the insertion index. For
                    // example, with 3 chapters, i_insertToTop=false gives index 3 (after the last
                    // chapter), and true keeps 0. The call goes through GetBinderDocument, which
                    // performs its own disposal check.
                    insertPageIndex = this.GetBinderDocument().GetChapterCount();
                }

                // The file model receives the index and all callbacks and builds the option
                // settings. It also decides, from i_isStopNotify, whether change notifications are
                // paused.
                retVal = this.m_fileModel.PrepareImport(insertPageIndex, i_isStopNotify, i_updateViewCallback, i_updateImportCompletedEventHandler, i_viewUpdaterExceptionEventHandler);

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".PrepareImport");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".PrepareImport", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// インポートの後処理をして変更通知情報を返す
        /// </summary>
        /// <param name="i_success">インポートの成功失敗フラグ</param>
        /// <param name="o_args">変更通知情報</param>
        public void ClearupImport(bool i_success, out CDtChangeEventArgs o_args)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ClearupImport", "Argument1 = {0}", i_success);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".ClearupImport");

                this.CheckExceptionDisposed();

                // The success flag lets the file model finish or discard the import; the change
                // arguments come back through the out parameter.
                this.m_fileModel.ClearupImport(i_success, out o_args);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".ClearupImport");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ClearupImport");
            }
        }

        /// <summary>
        /// インポートファイルの前処理を行う。
        /// (リソースファイルの作成)
        /// </summary>
        /// <param name="i_importFile">変換対象ファイルの情報</param>
        /// <param name="i_fileTemporaryFolder">ファイル一時格納場所</param>
        /// <param name="i_cancelToken">キャンセルトークン</param>
        public void PreImportOriginalFile(CDtImportFile i_importFile, string i_fileTemporaryFolder, CancellationToken i_cancelToken)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".PreImportOriginalFile", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_importFile, i_fileTemporaryFolder, i_cancelToken);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".PreImportOriginalFile");

                this.CheckExceptionDisposed();

                // The temporary folder and cancellation token are passed through unchanged; this
                // method does not check the folder or the token.
                this.m_fileModel.PreImportOriginalFile(i_importFile, i_fileTemporaryFolder, i_cancelToken);

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".PreImportOriginalFile");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".PreImportOriginalFile");
            }
        }

        /// <summary>
        /// インポートファイルの取り込むデータを生成して返す
        /// </summary>
        /// <param name="i_importFile">取り込み対象のファイル情報</param>
        /// <param name="i_fileTemporaryFolder">取り込みに利用する一時ファイルを配置するフォルダ</param>
        /// <param name="i_isGroupStart">取り込んだファイルがグループの始まりかどうか</param>
        /// <param name="i_isForPrint">取り込みしたファイルが印刷に利用するかどうか</param>
        public CDtImportFile Import(CDtImportFile i_importFile, string i_fileTemporaryFolder, bool i_isGroupStart, bool i_isForPrint)
        {
            var retVal = null as CDtImportFile;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".Import",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_importFile, i_fileTemporaryFolder, i_isGroupStart, i_isForPrint);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".Import");

                this.CheckExceptionDisposed();

                // Returns the file model's resulting import-file object; null is only the logging
                // default when the call throws.
                retVal = this.m_fileModel.Import(i_importFile, i_fileTemporaryFolder, i_isGroupStart, i_isForPrint);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".Import");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Import", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 生成済のリソースをDocumentModelで利用する
        /// </summary>
        /// <param name="i_insertData">インポートするファイルのデータ</param>
        /// <param name="i_cancelToken">キャンセルトークン。</param>
        public void Import(CDtInsertPagesParam i_insertData, CancellationToken i_cancelToken)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".Import",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_insertData, i_cancelToken);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".Import");

                this.CheckExceptionDisposed();

                // Second stage of import: inserts resources already generated into the document,
                // with the token passed on for cancellation.
                this.m_fileModel.Import(i_insertData, i_cancelToken);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".Import");
                // Passes null as both the format and its argument, so only the end marker is
                // logged.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Import", null, null);
            }
        }
        #endregion

        #region ページ操作系

        /// <summary>
        /// 指定した範囲のページを削除する.
        /// </summary>
        /// <param name="i_deletePageIndexList">削除するページのインデックスリスト</param>
        /// <param name="o_changeResultSet">変更内容</param>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="System.InvalidOperationException">ドキュメントをオープンしていない状態にも関わらず操作が行われた.</exception>
        /// <exception cref="円PdflWrapperException">ライブラリの異常を検知した.</exception>
        public void DeletePages(IList<int> i_deletePageIndexList, out CDtChangeResultSet o_changeResultSet)
        {
            // Assigned first because the finally block reads the out parameter, and C# requires it
            // to be definitely assigned there even if the file model throws.
            o_changeResultSet = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeletePages", "Argument1 = {0}", i_deletePageIndexList);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".DeletePages");

                this.CheckExceptionDisposed();

                // No open-state check here; the file model rejects the call when no document is
                // open, as listed in the exceptions.
                this.m_fileModel.DeletePages(i_deletePageIndexList, out o_changeResultSet);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".DeletePages");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeletePages", "Result1 = {0}", o_changeResultSet);
            }
        }

        /// <summary>
        /// 指定した範囲のページを回転させる.
        /// </summary>
        /// <param name="i_rotatePageIndexList">回転するページのインデックスリスト</param>
        /// <param name="i_rotateAngle">回転する角度.</param>
        /// <param name="o_changeResultSet">変更内容</param>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="System.InvalidOperationException">ドキュメントをオープンしていない状態にも関わらず操作が行われた.</exception>
        /// <exception cref="円PdflWrapperException">ライブラリの異常を検知した.</exception>
        public void RotatePages(IList<int> i_rotatePageIndexList, DtRotateAngle i_rotateAngle, out CDtChangeResultSet o_changeResultSet)
        {
            // Initialized for the same reason as in DeletePages: the finally block logs it.
            o_changeResultSet = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RotatePages", "Argument1 = {0} : Argument2 = {1}", i_rotatePageIndexList, i_rotateAngle);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".RotatePages");

                this.CheckExceptionDisposed();

                // Both the index list and the angle go to the file model unchecked at this level.
                this.m_fileModel.RotatePages(i_rotatePageIndexList, i_rotateAngle, out o_changeResultSet);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".RotatePages");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RotatePages", "Result1 = {0}", o_changeResultSet);
            }
        }

        /// <summary>
        /// 指定した範囲のページを移動する.
        /// </summary>
        /// <param name="i_sorucePageIndexList">移動するページのインデックスを含んだコレクション</param>
        /// <param name="i_toPageIndex">指定したページの「前」に移動する場合はそのページのインデックスを指定
        /// 指定したページの「後」に移動する場合は、そのページのインデックスに1を足して指定</param>
        /// <param name="o_changeResultSet">変更内容</param>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="System.InvalidOperationException">ドキュメントをオープンしていない状態にも関わらず操作が行われた.</exception>
        /// <exception cref="円PdflWrapperException">ライブラリの異常を検知した.</exception>
        public void MovePages(IList<int> i_sorucePageIndexList, int i_toPageIndex, out CDtChangeResultSet o_changeResultSet)
        {
            // Initialized so that the finally log always reads an assigned value.
            o_changeResultSet = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".MovePages", "Argument1 = {0} : Argument2 = {1}", i_sorucePageIndexList, i_toPageIndex);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".MovePages");

                this.CheckExceptionDisposed();

                // The target index counts insertion positions. To move pages after page index 4,
                // pass 5; to move them before page index 4, pass 4.
                this.m_fileModel.MovePages(i_sorucePageIndexList, i_toPageIndex, out o_changeResultSet);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".MovePages");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".MovePages", "Result1 = {0}", o_changeResultSet);
            }
        }

        /// <summary>
        /// ブック全体の反転を行う
        /// </summary>
        /// <param name="o_changeResultSet"></param>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="System.InvalidOperationException">ドキュメントをオープンしていない状態にも関わらず操作が行われた.</exception>
        /// <exception cref="円PdflWrapperException">ライブラリの異常を検知した.</exception>
        public void ReversalPages(out CDtChangeResultSet o_changeResultSet)
        {
            // The log name is built once and reused for all four log calls.
            var funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            o_changeResultSet = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(funcName);
                CDtDefines.LOGGER.LogPerformanceStart(funcName);

                this.CheckExceptionDisposed();

                // Reverses the whole book; no page list is needed, so there are no arguments to
                // validate.
                this.m_fileModel.ReversalPages(out o_changeResultSet);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(funcName);
                CDtDefines.LOGGER.LogFunctionEnd(funcName, "Result1 = {0}", o_changeResultSet);
            }

        }
        /// <summary>
        /// 指定した範囲のページを複製する.
        /// </summary>
        /// <param name="i_sourcePageIndexList">複製するページのインデックスを含んだコレクション</param>
        /// <param name="i_toPageIndex">指定したページの「前」に複製する場合はそのページのインデックスを指定
        /// 指定したページの「後」に複製する場合は、そのページのインデックスに1を足して指定</param>
        /// <param name="o_changeResultSet">変更内容</param>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="System.InvalidOperationException">ドキュメントをオープンしていない状態にも関わらず操作が行われた.</exception>
        /// <exception cref="円PdflWrapperException">ライブラリの異常を検知した.</exception>
        public void ClonePages(IList<int> i_sourcePageIndexList, int i_toPageIndex, out CDtChangeResultSet o_changeResultSet)
        {
            // Initialized so that the finally log always reads an assigned value.
            o_changeResultSet = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ClonePages", "Argument1 = {0} : Argument2 = {1}", i_sourcePageIndexList, i_toPageIndex);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".ClonePages");

                this.CheckExceptionDisposed();

                // Uses the same before/after index rule as MovePages, but copies the pages instead
                // of moving them.
                this.m_fileModel.ClonePages(i_sourcePageIndexList, i_toPageIndex, out o_changeResultSet);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".ClonePages");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ClonePages", "Result1 = {0}", o_changeResultSet);
            }
        }

        /// <summary>
        /// 白紙ページを挿入する.
        /// </summary>
        /// <param name="i_insertPageIndex">挿入する位置のページインデックス</param>
        /// <param name="i_pageWidth">ページ幅</param>
        /// <param name="i_pageHeight">ページ高さ</param>
        /// <param name="o_changeResultSet">変更のリストを格納する</param>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="System.InvalidOperationException">ドキュメントをオープンしていない状態にも関わらず操作が行われた.</exception>
        /// <exception cref="円PdflWrapperException">ライブラリの異常を検知した.</exception>
        public void InsertBlankPage(int i_insertPageIndex, double i_pageWidth, double i_pageHeight, out CDtChangeResultSet o_changeResultSet)
        {
            // Initialized so that the finally log always reads an assigned value.
            o_changeResultSet = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InsertBlankPage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_insertPageIndex, i_pageWidth, i_pageHeight);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".InsertBlankPage");

                this.CheckExceptionDisposed();

                // Width and height are passed through as doubles without a range check here.
                this.m_fileModel.InsertBlankPage(i_insertPageIndex, i_pageWidth, i_pageHeight, out o_changeResultSet);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".InsertBlankPage");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InsertBlankPage", "Result1 = {0}", o_changeResultSet);
            }
        }

        /// <summary>
        /// データモデル上でページを一部のみ抜粋し、指定したディレクトリに出力する
        /// </summary>
        /// <param name="i_directory">出力先ディレクトリ</param>
        /// <param name="i_pageIndexList">ページインデックスのリスト</param>
        public void ExportPortionDocument(string i_directory, IList<int> i_pageIndexList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ExportPortionDocument", "Argument1 = {0} : Argument2 = {1}", i_directory, i_pageIndexList);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".ExportPortionDocument");

                this.CheckExceptionDisposed();

                // Writes the selected pages to the folder. ImportPortionDocument reads that folder
                // back, and DeletePortionDocument removes it.
                this.m_fileModel.ExportPortionDocument(i_directory, i_pageIndexList);

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".ExportPortionDocument");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ExportPortionDocument");
            }
        }

        /// <summary>
        /// 部分文書出力用のフォルダを指定して、その部分文書を
        /// 指定したページ位置へ挿入する。
        /// </summary>
        /// <param name="i_directory">部分文書出力用フォルダディレクトリ</param>
        /// <param name="i_toPageIndex">挿入位置のページインデックス</param>
        /// <param name="o_changeResultSet">変更内容</param>
        public void ImportPortionDocument(string i_directory, int i_toPageIndex, out CDtChangeResultSet o_changeResultSet)
        {
            o_changeResultSet = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ImportPortionDocument", "Argument1 = {0} : Argument2 = {1}", i_directory, i_toPageIndex);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".ImportPortionDocument");

                this.CheckExceptionDisposed();

                // Reads a folder produced by ExportPortionDocument and inserts its content at the
                // given index; the change set comes back through the out parameter.
                this.m_fileModel.ImportPortionDocument(i_directory, i_toPageIndex, out o_changeResultSet);

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".ImportPortionDocument");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ImportPortionDocument", "Result1 = {0}", o_changeResultSet);
            }
        }

        /// <summary>
        /// ページ部分文書出力操作のフォルダを指定して削除する
        /// </summary>
        /// <param name="i_directory">部分文書出力用フォルダディレクトリ</param>
        public void DeletePortionDocument(string i_directory)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeletePortionDocument", "Argument1 = {0}", i_directory);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".DeletePortionDocument");

                this.CheckExceptionDisposed();

                // The deletion itself is a static file model call, but disposal is still checked
                // first, so a disposed model refuses to delete the folder.
                CDtFileModel.DeletePortionDocument(i_directory);

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".DeletePortionDocument");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeletePortionDocument");
            }
        }
        #region 取り消し・やり直し

        /// <summary>
        /// 一つ前の状態に戻す.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="System.InvalidOperationException">オープン状態ではないのにも関わらず操作が行われた.</exception>
        /// <exception cref="CDtImpossibleOperationException">Undo出来る操作履歴が無い状態にも関わらずUndo操作を行った.</exception>
        /// <exception cref="円PdflWrapperException">ライブラリの異常を検知した.</exception>
        /// <exception cref="CDtRestoreImpossibleException">
        /// 1.実行前の状態に戻せないタイミングで、想定外の例外が発生した.
        /// 2.実行中にエラーが発生し、実行前の状態に戻すか、実行後状態に移行する事が出来なかった.
        /// </exception>
        public void UndoPage(out CDtChangeResultSet o_changeResultSet)
        {
            // Initialized so that the finally log always reads an assigned value.
            o_changeResultSet = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".UndoPage");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".UndoPage");

                this.CheckExceptionDisposed();

                // The public name says page, but the call is the file model's document-level undo,
                // so the step undone is whatever the file model recorded last.
                this.m_fileModel.UndoDocument(out o_changeResultSet);

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".UndoPage");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".UndoPage", "Result1 = {0}", o_changeResultSet);
            }
        }

        /// <summary>
        /// 取り消した操作をやり直す.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="System.InvalidOperationException">既にドキュメントがクローズされているにも関わらず操作が行われた.</exception>
        /// <exception cref="CDtImpossibleOperationException">Redo出来る操作履歴が無い状態にも関わらずRedo操作を行った.</exception>
        /// <exception cref="円PdflWrapperException">ライブラリの異常を検知した.</exception>
        /// <exception cref="CDtRestoreImpossibleException">
        /// 1.実行前の状態に戻せないタイミングで、想定外の例外が発生した.
        /// 2.実行中にエラーが発生し、実行前の状態に戻すか、実行後状態に移行する事が出来なかった.
        /// </exception>
        public void RedoPage(out CDtChangeResultSet o_changeResultSet)
        {
            // Initialized so that the finally log always reads an assigned value.
            o_changeResultSet = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RedoPage");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".RedoPage");

                this.CheckExceptionDisposed();

                // Forwards to the document-level redo; a missing redo history is reported by the
                // file model as listed in the exceptions.
                this.m_fileModel.RedoDocument(out o_changeResultSet);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".RedoPage");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RedoPage", "Result1 = {0}", o_changeResultSet);
            }



        }

        #endregion

        #endregion
        #region 文章情報利用系

        /// <summary>
        /// 文章情報からPDFアノテーションの変換を行う
        /// </summary>
        /// <param name="i_authorName">変換を行うデータ作成者名</param>
        /// <param name="i_convertTextExceptionHandler">テキスト変換の例外を処理するコールバック関数</param>
        /// <param name="i_convertImageExceptionHandler">画像変換の例外を処理するコールバック関数</param>
        /// <returns>変換結果</returns>
        public DtConvertPieceInfoResult ConvertPieceInfoToPDFAnnotation(string i_authorName, CreateTextExceptionHandler i_convertTextExceptionHandler, ExportImageExceptionHandler i_convertImageExceptionHandler)
        {
            // A value cast from -1 is used as the initial result and only appears in the end log
            // when the conversion throws.
            var ret = (DtConvertPieceInfoResult)(-1);

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ConvertPieceInfoToPDFAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_authorName, i_convertTextExceptionHandler, i_convertImageExceptionHandler);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".ConvertPieceInfoToPDFAnnotation");

                this.CheckExceptionDisposed();

                // The handlers are stored in fields instead of being passed directly, so the
                // private wrapper methods can substitute true when a handler is null.
                this.m_createTextExceptionHandler = i_convertTextExceptionHandler;
                this.m_exportImageExceptionHandler = i_convertImageExceptionHandler;
                // The file model receives the wrapper methods. Each reported exception goes to the
                // caller's handler if one was given. For example, with a null image handler every
                // image-conversion exception is answered with true.
                ret = this.m_fileModel.ConvertPieceInfoToPDFAnnotation(i_authorName,
                    this.callTextExceptionHandler, this.callImageExceptionHandler);

            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".ConvertPieceInfoToPDFAnnotation");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertPieceInfoToPDFAnnotation", "Return = {0}", ret);
            }

            return ret;
        }
        #endregion
        #region ベイツ番号系

        /// <summary>
        /// ベイツ番号付き文書のファイルを生成する
        /// </summary>
        /// <param name="i_creationSettings">生成設定</param>
        /// <returns>生成した結果</returns>
        /// <exception cref="CDtBatesNumberException">ベイツ番号設定が誤っているか、その他ベイツ番号で利用不可な状態の場合。</exception>
        /// <exception cref="IDtDriverException">IDtPrinterからドライバ例外が発生した場合。</exception>
        /// <exception cref="FileNotFoundException">一時出力用のPDFファイルが見つからない場合。</exception>
        /// <exception cref="System.InvalidOperationException">ドキュメントが無効な状態にも関わらず操作が行われた.</exception>
        /// <exception cref="IwWrapper.CPDFLWrapperException">PdflWrapperで処理が失敗した場合。m_fileModel内で。</exception>
        public CDtBatesNumberCreationResult CreateBatesNumberDocuments(CDtBatesNumberCreationSettings i_creationSettings)
        {
            var funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            var retVal = null as CDtBatesNumberCreationResult;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(funcName, "Argument1 = {0}", i_creationSettings);
                CDtDefines.LOGGER.LogPerformanceStart(funcName);

                // The null check comes before the disposal check, so a null argument is reported
                // as ArgumentNullException even on a disposed model.
                if (null == i_creationSettings)
                {
                    throw new ArgumentNullException("i_creationSettings");
                }

                this.CheckExceptionDisposed();

                // Requires a loaded PDF model; the check runs after the disposal check.
                if (!this.IsValidDocument)
                {
                    throw new System.InvalidOperationException("DocumentModelのドキュメントが無効な状態です.");
                }

                // Generation is entirely in the file model. There is no catch here, so its
                // exceptions, including those listed above, reach the caller without an error log.
                retVal = this.m_fileModel.CreateBatesNumberDocuments(i_creationSettings);

            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(funcName);
                CDtDefines.LOGGER.LogFunctionEnd(funcName, "Return = {0}", retVal);
            }

            return retVal;
        }
        
        /// <summary>
        /// ベイツ番号を削除する
        /// </summary>
        /// <returns>削除結果</returns>
        /// <exception cref="System.InvalidOperationException">ドキュメントが無効な状態にも関わらず操作が行われた.</exception>
        /// <exception cref="IwWrapper.CPDFLWrapperException">PdflWrapperで処理が失敗した場合。m_fileModel内で。</exception>
        public DtRemoveBatesNumberResult RemoveBatesNumber()
        {
            var funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            // NotExistsBatesNumber is only the value logged on failure; the real outcome always
            // comes from the file model.
            var retVal = DtRemoveBatesNumberResult.NotExistsBatesNumber;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(funcName);
                CDtDefines.LOGGER.LogPerformanceStart(funcName);

                this.CheckExceptionDisposed();

                // Requires a loaded PDF model, like CreateBatesNumberDocuments.
                if (!this.IsValidDocument)
                {
                    throw new System.InvalidOperationException("DocumentModelのドキュメントが無効な状態です.");
                }

                // The result type distinguishes outcomes such as no Bates number being present, so
                // callers should inspect it rather than expect an exception.
                retVal = this.m_fileModel.RemoveBatesNumber();

            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(funcName);
                CDtDefines.LOGGER.LogFunctionEnd(funcName, "Return = {0}", retVal);
            }
            return retVal;
        }
        #endregion
        #region プレビュー系

        /// <summary>
        /// 指定したファイルを読み込む.
        /// プレビュー向けに開く
        /// </summary>
        /// <param name="i_openFilePath">読み込みを行うドキュメントのファイルパス</param>
        public void OpenForPreview(string i_openFilePath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".OpenForPreview", "Argument1 = {0}", i_openFilePath);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".OpenForPreview");

                // No password is given and the reference flag is true. Otherwise it follows Open
                // exactly, including closing an already open document and storing the path.
                this.openDocument(i_openFilePath, null, true);
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".OpenForPreview");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".OpenForPreview");
            }

        }

        /// <summary>
        /// 指定したファイルとして、オープン中のドキュメントの、現在のタイプに沿ったファイル形式で別名保存を行う.
        /// </summary>
        /// <param name="i_destinationFileName">出力先パス</param>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="System.InvalidOperationException">オープン状態ではないのにも関わらず操作が行われた.</exception>
        /// <exception cref="iW.Common.Library.Exceptions.CIwFunctionFailedException">中間出力に失敗した.</exception>
        /// <exception cref="CDtOperationFailedException">変換に失敗した．</exception>
        public void ExportFile(string i_destinationFileName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ExportFile", "Argument1 = {0}", i_destinationFileName);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".ExportFile");

                this.CheckExceptionDisposed();

                // Forwarded; the file model writes the file in the current document's format.
                this.m_fileModel.ExportFile(i_destinationFileName);
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".ExportFile");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ExportFile");
            }
        }

        /// <summary>
        /// 指定したファイルとして、オープン中のドキュメントの、現在のタイプに沿ったファイル形式で別名保存を行う.
        /// </summary>
        /// <param name="i_destinationFileName">出力先パス</param>
        /// <param name="i_targetPageIndexList">切替状態をエクスポートするページのリスト</param>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="System.InvalidOperationException">オープン状態ではないのにも関わらず操作が行われた.</exception>
        /// <exception cref="iW.Common.Library.Exceptions.CIwFunctionFailedException">中間出力に失敗した.</exception>
        /// <exception cref="CDtOperationFailedException">変換に失敗した．</exception>
        public void ExportFile(string i_destinationFileName, IList<int> i_targetPageIndexList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ExportFile", "Argument1 = {0} : Argument2 = {1}", i_destinationFileName, i_targetPageIndexList);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".ExportFile");

                this.CheckExceptionDisposed();

                // Same export, limited to the listed pages' switching state; the list is passed
                // through unchecked.
                this.m_fileModel.ExportFile(i_destinationFileName, i_targetPageIndexList);
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".ExportFile");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ExportFile");
            }
        }

        /// <summary>
        /// オープン中のファイルが保持するページ数を返す。
        /// </summary>
        /// <returns>ページ数</returns>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="System.InvalidOperationException">処理できないドキュメント情報の状態</exception>
        public int GetFilePageCount()
        {
            var retVal = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetFilePageCount");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetFilePageCount");

                this.CheckExceptionDisposed();

                // PDF page count comes from the document itself. IWB page count comes from the
                // print-page previews, so the two types are counted from different sources.
                switch (this.DocumentType)
                {
                    case DtDocumentType.Pdf:
                        retVal = this.m_fileModel.GetPageCount();
                        break;
                    case DtDocumentType.Iwb:
                        retVal = this.m_fileModel.GetPrintPagePreviewCount();
                        break;
                    default:
                        // Any other document type, including the state reported before anything is
                        // open, is rejected with InvalidOperationException.
                        throw new System.InvalidOperationException("ページ数が取得できない状態です");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetFilePageCount");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetFilePageCount", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// オープン中のファイルが保持している全ページのサイズを取得する。
        /// </summary>
        /// <param name="i_zoom">表示倍率</param>
        /// <returns>ページサイズのリスト</returns>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        /// <exception cref="System.InvalidOperationException">処理できないドキュメント情報の状態</exception>
        public IList<System.Windows.Size> GetAllFilePageSize(int i_zoom)
        {
            var funcRetVal = null as IList<System.Windows.Size>;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetAllFilePageSize", "Argument1 = {0}", i_zoom);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetAllFilePageSize");

                this.CheckExceptionDisposed();

                // Same branching as GetFilePageCount: PDF pages come from the file, IWB pages from
                // print previews, both at the given zoom.
                switch (this.DocumentType)
                {
                    case DtDocumentType.Pdf:
                        funcRetVal = this.m_fileModel.GetAllFilePageSize(i_zoom);
                        break;
                    case DtDocumentType.Iwb:
                        funcRetVal = this.m_fileModel.GetAllPrintPagePreviewSize(i_zoom);
                        break;
                    default:
                        throw new System.InvalidOperationException("ページ数が取得できない状態です");
                }

                // Returning inside try still runs the finally block, which logs funcRetVal after
                // it has been assigned.
                return funcRetVal;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetAllFilePageSize");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetAllFilePageSize", "Return = {0}", funcRetVal);
            }
        }

        /// <summary>
        /// オープン中のドキュメントに対して表示倍率を指定して、ページイメージを返す
        /// 
        /// ページのインデックス番号は0始まり。
        /// </summary>
        /// <param name="i_pageIndex">プレビュー対象のページインデックス（ページ番号 - 1）</param>
        /// <param name="i_zoom">表示倍率</param>
        /// <param name="o_imageWarning">
        /// 描画中に画像読み込みが正常に行えなかった場合の警告
        /// </param>
        /// <returns>
        /// 指定したページのページイメージ。取得できなかった場合はnull
        /// </returns>
        public BitmapSource GetFilePageImage(int i_pageIndex, int i_zoom, ref DtPageImageWarning o_imageWarning)
        {
            var funcRetVal = null as BitmapSource;

            try
            {
                // The literal "o_iamgeWarning" is logged in place of the warning's value.
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".GetFilePageImage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_pageIndex, i_zoom, "o_iamgeWarning");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetFilePageImage");

                this.CheckExceptionDisposed();

                // Negative indices are rejected before the page count is fetched.
                if (0 > i_pageIndex)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }
                // The upper bound comes from GetFilePageCount, which uses the same PDF/IWB split
                // as the rendering below. For example, with 5 pages indices 0 to 4 are valid and 5
                // throws ArgumentOutOfRangeException.
                if (this.GetFilePageCount() <= i_pageIndex)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }


                switch (this.DocumentType)
                {
                    case DtDocumentType.Pdf:
                        // For PDF the file model renders the page image directly, filling the
                        // warning through ref.
                        funcRetVal = this.m_fileModel.GetFilePageImage(i_pageIndex, i_zoom, ref o_imageWarning);
                        break;
                    case DtDocumentType.Iwb:
                        // For IWB a print-page preview image is fetched first and then converted
                        // to a bitmap below.
                        var printPagePreview = this.m_fileModel.GetPrintPagePreview(i_pageIndex, i_zoom, true, ref o_imageWarning);
                        // When no preview is returned, funcRetVal stays null and the caller
                        // receives null, as the return description states.
                        if (null != printPagePreview)
                        {
                            // The preview is drawn into a DrawingVisual so that it can be rendered
                            // into a bitmap of its own size.
                            var drawingVisual = new DrawingVisual();
                            var drawingContext = drawingVisual.RenderOpen();
                            drawingContext.DrawImage(printPagePreview,
                                new System.Windows.Rect(
                                    0, 0,
                                    printPagePreview.Width, printPagePreview.Height));
                            // The drawing context must be closed before the visual is rendered,
                            // because WPF commits the drawing content only when the context is
                            // closed.
                            drawingContext.Close();
                            // Width and height are truncated to whole pixels at 96 DPI, so one
                            // device-independent unit maps to one pixel. For example, a preview
                            // width of 595.8 gives a bitmap 595 pixels wide.
                            var renderTargetBitmap = new RenderTargetBitmap(
                                ((int)printPagePreview.Width),
                                ((int)printPagePreview.Height),
                                96, 96, PixelFormats.Pbgra32);
                            // Renders the visual into the bitmap once. The bitmap keeps only the
                            // pixels, not the visual.
                            renderTargetBitmap.Render(drawingVisual);
                            // Freezing makes the bitmap read-only, which WPF requires for using it
                            // from a thread other than the one that created it.
                            renderTargetBitmap.Freeze();

                            funcRetVal = renderTargetBitmap;
                        }

                        break;
                    default:
                        throw new System.InvalidOperationException("ページイメージが取得できない状態です");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetFilePageImage");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetFilePageImage", "Return = {0} : Result1 = {1}", funcRetVal, o_imageWarning);
            }

            return funcRetVal;
        }

        /// <summary>
        /// オープン中のドキュメントの 指定したページの サムネイルを取得する。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_thumbnailSetType">サムネイルセットの種別</param>
        /// <returns>
        /// PDFの場合は指定したページのサムネイルセット、iwbの場合はnull
        /// </returns>
        public CDtPDFThumbnailSet GetPDFThumbnailSet(int i_pageIndex, DtThumbnailSetType i_thumbnailSetType)
        {
            var funcRetVal = null as CDtPDFThumbnailSet;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".GetPDFThumbnailSet",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_pageIndex, i_thumbnailSetType);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetPDFThumbnailSet");
                this.CheckExceptionDisposed();

                // Only PDF yields a thumbnail set; for IWB funcRetVal stays null, and any other
                // type throws.
                switch (this.DocumentType)
                {
                    case DtDocumentType.Pdf:
                        funcRetVal = this.m_fileModel.GetPDFThumbnailSet(i_pageIndex, i_thumbnailSetType);
                        break;
                    case DtDocumentType.Iwb:
                        break;
                    default:
                        throw new System.InvalidOperationException("サムネイルが取得できないドキュメントまたは状態です");
                }
                return funcRetVal;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetPDFThumbnailSet");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPDFThumbnailSet", "Return = {0}", funcRetVal);
            }
        }

        #endregion
        #region ページへの注釈・署名情報を取得系

        /// <summary>
        /// ドキュメント全体にアノテーションを持つか返す。
        /// </summary>
        /// <returns>ドキュメント全体にアノテーションを持つならTrue, そうでなければFalse。</returns>
        public bool HasAnnotations()
        {
            var retVal = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".HasAnnotations");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".HasAnnotations");

                this.CheckExceptionDisposed();

                // Passing null asks the file model about the whole document, as opposed to a list
                // of pages.
                retVal = this.m_fileModel.HasAnnotations(null);

            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".HasAnnotations");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".HasAnnotations", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 指定したページ番号にアノテーションを持つか返す。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス番号</param>
        /// <returns>指定したページ番号にアノテーションを持つならTrue, そうでなければFalse。</returns>
        public bool HasAnnotations(int i_pageIndex)
        {
            var retVal = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".HasAnnotations", "Argument1 = {0}", i_pageIndex);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".HasAnnotations");

                this.CheckExceptionDisposed();

                // Wraps the single index in a one-element array, so it goes through the same
                // list-based file model call as the whole-document overload.
                var pageIndexList = new int[] { i_pageIndex };
                retVal = this.m_fileModel.HasAnnotations(pageIndexList);

            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".HasAnnotations");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".HasAnnotations", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 指定したページ番号に署名情報を持つかどうかを返す
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス番号</param>
        /// <returns>指定したページ番号に署名情報を持つならTrue, そうでなければFalse。</returns>
        public bool HasSignatures(int i_pageIndex)
        {
            var retVal = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".HasSignatures", "Argument1 = {0}", i_pageIndex);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".HasSignatures");

                this.CheckExceptionDisposed();

                // Forwarded with the page index unchecked at this level.
                retVal = this.m_fileModel.HasSignatures(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".HasSignatures");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".HasSignatures", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 全ページに存在する注釈に含まれるテキストのリストを返す
        /// </summary>
        /// <returns>文字列コレクション</returns>
        public StringCollection GetTextList()
        {
            var retVal = null as StringCollection;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetTextList");
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetTextList");

                this.CheckExceptionDisposed();

                // Calls the file model overload without a page list, which collects text from all
                // pages.
                retVal = this.m_fileModel.GetTextList();
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetTextList");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetTextList", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 指定したページに存在する注釈に含まれるテキストのリストを返す
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>文字列コレクション</returns>
        public StringCollection GetTextList(int i_pageIndex)
        {
            var retVal = null as StringCollection;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetTextList(Int32)", "Argument1 = {0}", i_pageIndex);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + ".GetTextList(Int32)");

                this.CheckExceptionDisposed();

                // Wraps the index in a one-element list to reuse the file model's list-based
                // overload.
                var targetPageIdList = new List<int>() { i_pageIndex };

                retVal = this.m_fileModel.GetTextList(targetPageIdList);
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + ".GetTextList(Int32)");
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetTextList(Int32)", "Return = {0}", retVal);
            }

            return retVal;
        }
        #endregion
        #region 付箋機能系
        /// <summary>
        /// 指定したページについて範囲外付箋のページプレビューを作成可能かどうか
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス(ページ番号-1)</param>
        /// <returns>作成可能ならtrue, そうでなければfalse</returns>
        public bool IsPossibleOutsideStickyNotePagePreview(int i_pageIndex)
        {
            var methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            var ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_pageIndex);
                this.CheckExceptionDisposed();
                // Forwarded; this group of sticky-note methods logs only start and end, without
                // performance logs.
                ret = this.m_fileModel.IsPossibleOutsideStickyNotePagePreview(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 指定したページに範囲外付箋があるかどうか
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス(ページ番号-1)</param>
        /// <returns>指定したページに範囲外付箋がある場合Trueを返す</returns>
        public bool ExistOutsideStickyNote(int i_pageIndex)
        {
            var methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            var ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_pageIndex);
                this.CheckExceptionDisposed();
                // Forwarded with the page index unchecked at this level.
                ret = this.m_fileModel.ExistOutsideStickyNote(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// ドキュメント中に範囲外付箋が１つでもあるかどうか
        /// </summary>
        /// <returns>ドキュメント中に範囲外付箋が１つでもある場合Trueを返す</returns>
        public bool ExistOutsideStickyNoteInDocument()
        {
            var methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            var ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName);
                this.CheckExceptionDisposed();
                // Document-wide check; the file model decides how pages are scanned.
                ret = this.m_fileModel.ExistOutsideStickyNoteInDocument();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 付箋を付与したページプレビューを取得する
        /// </summary>
        /// <param name="i_getPageImageArgs">ページイメージ取得の情報</param>
        /// <returns>付箋付きページプレビューの情報</returns>
        /// <exception cref="CDtException">ドキュメントがまだ作成されていない場合</exception>
        /// <exception cref="CDtFileModelException">データモデル内に問題が発生した場合</exception>
        /// <exception cref="CDtInvalidParameterException">ページ番号が範囲外の場合</exception>
        /// <exception cref="CDtImpossibleOperationException">入力ページサイズがサポートページサイズにない場合</exception>
        /// <exception cref="CDtSeriousFailureException">プリンタ機能の例外が発生した場合</exception>
        /// <exception cref="IwWrapper.CPDFLWrapperException">PdflWrapperで処理が失敗した場合。m_fileModel内で。</exception>
        public CDtStickyNotePagePreviewImageData GetStickyNotePageImage(CDtGetPageImageArgs i_getPageImageArgs)
        {
            var methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            var ret = null as CDtStickyNotePagePreviewImageData;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_getPageImageArgs);
                this.CheckExceptionDisposed();
                // The only sticky-note method here that logs errors before rethrowing; the others
                // let failures propagate without an error log.
                ret = this.m_fileModel.GetStickyNotePageImage(i_getPageImageArgs);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 付箋情報を元にページ情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス(ページ番号-1)</param>
        /// <returns>付箋情報</returns>
        public CDtStickyNotePagePreviewImageData GetStickyNotePageData(int i_pageIndex)
        {
            var methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            var ret = null as CDtStickyNotePagePreviewImageData;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_pageIndex);
                this.CheckExceptionDisposed();
                // Returns the same data type as GetStickyNotePageImage, but it is built from a
                // page index instead of image arguments.
                ret = this.m_fileModel.GetStickyNotePageData(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 指定したページの範囲外付箋の画像と番号のリストを取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス(ページ番号-1)</param>
        /// <param name="i_imageScale">画像書き出しのスケール比</param>
        /// <returns>指定したページの範囲外付箋の画像と番号のリストが返る</returns>
        public IList<CDtStickyNoteImageData> GetOutsideStickyNoteImageInPage(int i_pageIndex, double i_imageScale)
        {
            var methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            var ret = null as IList<CDtStickyNoteImageData>;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_imageScale);
                this.CheckExceptionDisposed();
                // The scale is passed through unchecked; the list of images and numbers comes from
                // the file model.
                ret = this.m_fileModel.GetOutsideStickyNoteImageInPage(i_pageIndex, i_imageScale);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }
            return ret;
        }
        #endregion

        #endregion

        #region プライベートインスタンスメソッド

        /// <summary>
        /// このクラスがDisposeされているかどうか調べる.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Disposeされている.</exception>
        protected void CheckExceptionDisposed()
        {
            // Every public instance method except a few forwarding getters starts with this check,
            // so calls after Dispose fail fast before the file model is touched.
            if (this.m_disposed)
            {
                // The message is the runtime type name plus the name of the method that is
                // currently executing, which is this helper itself, so the message is the same
                // whichever public method failed.
                throw new ObjectDisposedException(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #region コードスニペット化
        /// <summary>
        /// ファイルモデルがEncryptionDocumentを持つかどうか。
        /// </summary>
        private bool isEncryptionDocument()
        {
            // Stays false only until the file model is read; failures propagate instead of
            // returning false.
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                this.CheckExceptionDisposed();

                // Closed state is tested with m_isClosed, so IsEncryptionDocument works on created
                // or converted documents without a path but throws on a closed model.
                if (m_isClosed)
                {
                    throw new System.InvalidOperationException("文書がClose状態です");
                }

                // Reads the file model's flag; errors are logged in the catch and rethrown
                // unchanged.
                result = this.m_fileModel.IsEncryptionDocument;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 暗号化状態の変更可否を取得する
        /// </summary>
        /// <returns></returns>
        private DtCanEncryptState canEncryptOperation()
        {
            // CANNOT_ENCRYPT is only the value logged when the check throws.
            var result = DtCanEncryptState.CANNOT_ENCRYPT;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                this.CheckExceptionDisposed();

                // Same closed-state rule as isEncryptionDocument. Unlike that method there is no
                // catch, so this failure is not logged as an error.
                if (m_isClosed)
                {
                    throw new System.InvalidOperationException("文書がClose状態です");
                }

                // The file model decides the state; the property summary names documents opened
                // for reference and signed documents as ones whose encryption cannot be changed.
                result = this.m_fileModel.CanEncryptOperation;

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", result);
            }

            return result;

        }
        #endregion

        #region ドキュメント操作
        /// <summary>
        /// ドキュメントを開く
        /// </summary>
        private void openDocument(string i_openFilePath, string i_password, bool i_isOpenForReference)
        {
            // Becomes true only after a previously open document has been closed, because from
            // then on the old document cannot be brought back.
            var InCaseOfRestoreImpossibleException = false;

            try
            {
                // Disposal is checked here rather than in Open and OpenForPreview, so both public
                // paths get the same check.
                this.CheckExceptionDisposed();

                // Checked before closing anything, so a wrong path leaves the current document
                // open and the FileNotFoundException is rethrown unchanged.
                if (!File.Exists(i_openFilePath))
                {
                    throw new FileNotFoundException("指定されたファイルが存在しません.", i_openFilePath);
                }

                // すでにオープンしているファイルがあった場合は閉じてしてから呼び出す。
                if (!this.m_isClosed)
                {
                    // Closes the current document before the new one is opened. For example, with
                    // A open, opening B closes A first; if opening B then fails, A is gone and the
                    // failure is wrapped as CDtRestoreImpossibleException.
                    this.closeDocument();
                    InCaseOfRestoreImpossibleException = true;
                }

                // The password and the reference flag go to the file model unchanged. A wrong
                // password surfaces here as the file model's exception.
                this.m_fileModel.Open(i_openFilePath, i_password, i_isOpenForReference);

                // The stored path is the string passed in, copied with string.Copy, so
                // DocumentFilePath returns exactly the caller's spelling until SaveAs or
                // closeDocument replace it.
                this._documentFilePath = string.Copy(i_openFilePath);

                // Set last, only after both the open and the path update succeeded. A failing open
                // therefore leaves m_isClosed true.
                this.m_isClosed = false;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                // When no document had to be closed, the original exception is rethrown as it is,
                // since the model is still in its earlier closed state.
                if (InCaseOfRestoreImpossibleException)
                {
                    throw new CDtRestoreImpossibleException("実行前の状態に戻せないタイミングで例外が発生しました.", ex, "DDM", 999);
                }
                throw;
            }
        }

        /// <summary>
        /// ファイルモデルがオープンしているドキュメントを閉じる
        /// </summary>
        private void closeDocument()
        {
            try
            {
                // Makes the method a no-op on an already closed model, which lets Close,
                // CreateDocument and SaveAs call it without checking first.
                if (false == this.m_isClosed)
                {
                    // The file model is closed first. The two fields below are updated only if
                    // this call returns normally.
                    this.m_fileModel.Close();
                    // From here on CreateDocument is allowed again and methods guarded by
                    // m_isClosed reject calls.
                    this.m_isClosed = true;
                    // Clearing the path makes IsOpen false and DocumentFilePath empty.
                    this._documentFilePath = string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Every failure, including one from the file model's Close, is wrapped with the
                // original as inner exception. Callers therefore always see
                // CDtRestoreImpossibleException from a failed close.
                throw new CDtRestoreImpossibleException("実行前の状態に戻せないタイミングで例外が発生しました.", ex, "DDM", 999);
            }
        }

        /// <summary>
        /// 指定したパスと種別でドキュメントの保存を行う.
        /// </summary>
        private void saveDocument(
            string i_saveFilePath,
            DtDocumentType i_documentType,
            CDtSaveSettings i_saveSettings,
            DtSaveMode i_saveMode)
        {
            var isExecSigning = false;

            // The mode is validated first, so when both mode and type are invalid, the mode error
            // is the one reported.
            switch (i_saveMode)
            {
                case DtSaveMode.Normal:
                    isExecSigning = false;
                    break;
                case DtSaveMode.ExcuteSigning:
                    // Signing mode only turns into a boolean passed to the file model's save; it
                    // is the file model that signs.
                    isExecSigning = true;
                    break;
                default:
                    throw new System.ArgumentException("無効な値が指定されました.", "i_saveMode");
            }

            // Only PDF and IWB are saved. Other types throw ArgumentException before anything is
            // written.
            switch (i_documentType)
            {
                case DtDocumentType.Pdf:
                    // The settings may be null, as Save passes them; the file model receives them
                    // as they are.
                    this.m_fileModel.SavePdf(i_saveFilePath, i_saveSettings, isExecSigning);
                    break;
                case DtDocumentType.Iwb:
                    // Same call shape as the PDF branch, using the file model's IWB writer.
                    this.m_fileModel.SaveIwb(i_saveFilePath, i_saveSettings, isExecSigning);
                    break;
                default:
                    throw new System.ArgumentException("サポート外の保存形式が指定された.", "i_documentType");
            }
        }

        #endregion

        #region 変換処理
        /// <summary>
        /// テキスト変換例外のコールバック呼び出し
        /// </summary>
        private bool callTextExceptionHandler(Exception ex)
        {
            // When no handler was given, true is returned for every exception. What true means is
            // decided by the file model that calls this.
            return this.m_createTextExceptionHandler == null ? true : this.m_createTextExceptionHandler(ex);
        }

        private bool callImageExceptionHandler(Exception ex)
        {
            // Same rule as the text wrapper, for image-conversion exceptions: a missing handler
            // answers true.
            return this.m_exportImageExceptionHandler == null ? true : this.m_exportImageExceptionHandler(ex);
        }
        #endregion

        #region 属性変更通知
        /// <summary>
        /// 編集属性が変更された際のイベントハンドラ
        /// </summary>
        /// <param name="i_canEditSettings">編集属性変更情報</param>
        private void changedCanEditSettingsEventHandler(DtCanEditSettings i_canEditSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + "changedCanEditSettingsEventHandler", "Argument1 = {0}", i_canEditSettings);

                // Subscribers are invoked only when at least one is attached; otherwise the change
                // from the file model is dropped after logging.
                if (null != this.NotifyChangedCanEditSettings)
                {
                    // Passes the file model's settings object on unchanged to this object's
                    // subscribers, synchronously on the thread that raised the event.
                    this.NotifyChangedCanEditSettings(i_canEditSettings);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + "changedCanEditSettingsEventHandler");
            }
        }
        #endregion

        #endregion
    }
    #endregion
}
