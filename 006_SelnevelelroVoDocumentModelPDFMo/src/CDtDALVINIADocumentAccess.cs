/*
 * Wraps one engine document object, m_dalviniaDocument, and carries out document-level work on it:
 * create, open, save, PDF/A export, close and reopen, page insertion and deletion, encryption,
 * redaction, document info and image resources. StartCPDFL must create and initialize the engine
 * document before anything else runs; FileOpen, FileOpenSecure and CheckFileOpen call it
 * themselves, but FileCreate does not. After a file is open, InitializeUndoManager is expected,
 * and FileSave and ApplyRedactions rebuild the undo manager themselves. Pages are reached through
 * a cache of page wrappers keyed by page index, plus a current page that LoadPage sets. The stored
 * password is kept in step by the open, encryption and owner-promotion methods, and FileSave and
 * FileReopen read it. Most methods pass engine exceptions to SupportCPDFLAPIException from the
 * base class, and log and rethrow any other exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;


namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// CPDFLのICIwDALVINIADocumentラッパークラスについて、PDFModel独自の機能を行うクラスです。
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class CDtDALVINIADocumentAccess : CDtPDFError, IDisposable
    {
        #region 【フィールド】
        /// <summary>
        /// ドキュメント自体の操作を行うCPDFLのクラスです。
        /// </summary>
        private CIwDALVINIADocument m_dalviniaDocument = null;

        /// <summary>
        /// Used only by InsertPage(string) and CopyPage; the InsertPage overload that takes a
        /// document instance uses the mode its caller gives instead.
        /// </summary>
        private const IwInsertPagesMode INSERT_PAGE_MODE = IwInsertPagesMode.InsertAsIs;
        /// <summary>
        /// Passed to every Create, Open and OpenSecure call in this class, so the standalone
        /// document that InsertPage(string) opens uses the same acquire mode as the main document.
        /// </summary>
        private const IwPageAcquireMode ACQUIRE_MODE = IwPageAcquireMode.AcquireModePage;

        /// <summary>
        /// PageAccessCache管理クラスです。
        /// </summary>
        private CDtPageCacheManager m_dalviniaPageAccessCache = new CDtPageCacheManager();

        /// <summary>
        /// PageAccessクラスです。
        /// </summary>
        private CDtDALVINIAPageAccess m_dalviniaPageAccess = null;

        /// <summary>
        /// UndoManagerAccessクラスです。
        /// </summary>
        private CDtDALVINIAUndoManagerAccess m_dalviniaUndoManagerAccess = null;

        /// <summary>
        /// IDisposableのためのフィールドです。
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// 現在開いているファイルのパスです。
        /// </summary>
        private string _openedFilePath = string.Empty;

        /// <summary>
        /// パスワード付きファイルならパスワードが設定されます。それ以外はnullです。
        /// </summary>
        private string m_password;

        /// <summary>
        /// ドロー処理中断用イベント名
        /// </summary>
        private string m_drawToMemoryCancelEventName = string.Empty;

        /// <summary>
        /// ドロー処理中断用イベントのインスタンス
        /// </summary>
        private EventWaitHandle m_drawToMemoryCancelEvent;

        /// <summary>
        /// PDF/A変換中に作成したファイルのリスト
        /// </summary>
        private List<string> m_temporaryExportPdfAFileList = new List<string>();
        #endregion

        /// <summary>
        /// ファイルが開かれているかどうか
        /// </summary>
        internal bool IsFileOpened { get; private set; }

        /// <summary>
        /// Undo/Redoが初期化できているか
        /// </summary>
        internal bool IsInitUndoManagerFinished
        {
            // Only checks whether an undo manager wrapper is held. FileClose sets the field back
            // to null, and FileReopen reads this to decide whether it must build a new undo
            // manager after reopening.
            get
            {
                bool result = false;

                if (this.m_dalviniaUndoManagerAccess != null)
                {
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// 現在開いているファイルのパスです。
        /// </summary>
        internal string OpenedPDFFileName
        {
            get
            {
                return this._openedFilePath;
            }

            // Setting this changes the path FileSave writes to when it is given a null or empty
            // path; nothing here checks the value against the file that is actually open.
            set
            {
                this._openedFilePath = value;
            }
        }

        /// <summary>
        /// 暗号化されているかどうか
        /// </summary>
        internal bool IsOpenedSecure
        {
            // m_password is set by FileOpenSecure, CreateEncryption and ChangeToOwnerAuthority,
            // and set back to null by FileClose and RemoveEncryption, so this follows those calls
            // and not the file's own encryption state.
            get { return this.m_password != null; }
        }
        #region 【コンストラクタ・デストラクタ】
        /// <summary>
        /// DtDALVINIADocumentの新しいインスタンスを初期化します。
        /// </summary>
        internal CDtDALVINIADocumentAccess(string i_modelId, string i_temporaryImagePath)
            : base(i_modelId, i_temporaryImagePath)
        {
            // These assignments repeat the field defaults; the parameterless constructor relies on
            // the defaults alone, so both constructors start with no password and no cancel event
            // name.
            this.m_drawToMemoryCancelEventName = string.Empty;
            this.m_password = null;
        }

        /// <summary>
        /// DtDALVINIADocumentの新しいインスタンスを初期化します。
        /// </summary>
        internal CDtDALVINIADocumentAccess()
            : base()
        {
        }

        /// <summary>
        /// CPDFLのリソースを開放する。
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup once, then tells the garbage collector that no finalization
            // is needed for this instance.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 実際にDispose作業を行うメソッドです。
        /// </summary>
        /// <param name="bDispose"></param>
        protected virtual void Dispose(bool bDispose)
        {
            // Takes the same lock on this instance that StartCPDFL and LoadPage take, so disposal
            // cannot run at the same time as engine start-up or a page lookup.
            lock (this)
            {
                // A second Dispose call returns here, so the engine is never torn down twice
                // through this path.
                if (this._disposed)
                {
                    return;
                }

                if (bDispose)
                {
                    // The engine document is torn down first; the undo manager wrapper and the
                    // cancel event are handled after it.
                    this.DisposeCPDFL();

                    // The cancel event handle is closed only when an undo manager exists;
                    // otherwise only the reference and its name are dropped, without Close being
                    // called.
                    if (this.m_dalviniaUndoManagerAccess != null)
                    {
                        this.m_dalviniaUndoManagerAccess.Dispose();
                        this.UninitializeDrawToMemoryCancelEvent(true);
                    }
                    else
                    {
                        this.UninitializeDrawToMemoryCancelEvent(false);
                    }
                }
                // Marked as disposed even when called with false, so a later Dispose(true) does
                // nothing.
                this._disposed = true;
            }
        }
        #endregion
        #region 【CPDFL操作メソッド】
        /// <summary>
        /// CPDFLを起動する。
        /// </summary>
        internal void StartCPDFL()
        {
            // Passes no synchronous thread, so the parameterless CIwDALVINIADocument constructor
            // is used for the engine document.
            this.StartCPDFL(null);
        }

        /// <summary>
        /// CPDFLを起動する。
        /// </summary>
        internal void StartCPDFL(CIwSynchronousThread i_synchronousThread)
        {
            // The check and the creation run under the lock, so two callers cannot both create an
            // engine document.
            lock (this)
            {
                // Does nothing when a document already exists, even if a different synchronous
                // thread is passed; DisposeCPDFL must run first to start again on another thread.
                if (this.m_dalviniaDocument == null)
                {
                    try
                    {
                        // A given synchronous thread becomes the engine's thread. InsertPage later
                        // requires inserted documents to share m_dalviniaDocument.Thread.
                        if (i_synchronousThread != null)
                        {
                            this.m_dalviniaDocument = new CIwDALVINIADocument(i_synchronousThread);
                        }
                        else
                        {
                            this.m_dalviniaDocument = new CIwDALVINIADocument();
                        }

                        // Initialization must come before CreateDALVINIADocument. If either call
                        // throws, the field keeps the instance already assigned, so a later
                        // StartCPDFL skips creation until DisposeCPDFL sets the field back to
                        // null.
                        this.m_dalviniaDocument.CNPLPDFLInit();

                        this.m_dalviniaDocument.CreateDALVINIADocument();
                    }
                    catch (CIwInitializationException e)
                    {
                        // All three catch blocks do the same thing: log and rethrow with throw,
                        // which keeps the original stack trace. They differ only in the exception
                        // type they match.
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw;
                    }
                    catch (CIwMarshalException e)
                    {
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw;
                    }
                    catch (Exception e)
                    {
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// 新規ファイルを作成する。
        /// </summary>
        internal void FileCreate()
        {
            // Uses m_dalviniaDocument directly, so StartCPDFL must already have run. Unlike
            // FileOpen, this sets neither IsFileOpened nor the opened file path.
            try
            {
                this.m_dalviniaDocument.Create(ACQUIRE_MODE);
                // Creates the named draw-cancel event from the base class's Discrimination value.
                // LoadPage hands this event to every page wrapper it creates from now on.
                this.InitializeDrawToMemoryCancelEvent(this.Discrimination);
            }
            catch (CIwAPIException e)
            {
                // The caller gets the wrapped inner exception when there is one, or else the
                // wrapper itself; this path is not logged.
                throw (e.InnerException != null ? e.InnerException : e);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// PDFファイルを開く。
        /// </summary>
        /// <param name="szFilePath">開くファイルのパス</param>
        internal void FileOpen(string szFilePath)
        {
            // Steps run in a fixed order: start the engine, open, check authority, fix the
            // version, reset the cache, create the event, and then record the path and the flag.
            try
            {
                // A call made while a file is already open does nothing, and its path is ignored;
                // FileClose or FileReopen must run first.
                if (!this.IsFileOpened)
                {
                    this.StartCPDFL();

                    this.m_dalviniaDocument.Open(szFilePath, ACQUIRE_MODE);
                    // The returned state is not used here. The call matters for its side effect:
                    // an encrypted file that needs no password is promoted to owner authority
                    // inside it.
                    this.checkOpenAuthority();
                    // The PDF version is corrected only under owner authority, since setting the
                    // version changes the document.
                    if (new CDtDALVINIAEncryptionAccess(
                            this.m_dalviniaDocument.GetEncryption(), this).IsOwnerAuthority())
                    {
                        this.correctPDFVersion();
                    }
                    // The cache is emptied without calling ReleasePage, because any pages it still
                    // holds came from before this Open.
                    this.clearPageAccessCache(false);
                    this.InitializeDrawToMemoryCancelEvent(this.Discrimination);
                    // The path and the flag are set last, so an exception in any earlier step
                    // leaves IsFileOpened false.
                    this._openedFilePath = szFilePath;
                    this.IsFileOpened = true;
                }
            }
            catch (CIwAPIException ex)
            {
                // On any engine error the whole engine is torn down, so the next open starts again
                // from StartCPDFL.
                this.DisposeCPDFL();

                // With return code 160 the inner exception, or the wrapper itself, is rethrown
                // without logging; any other code goes to SupportCPDFLAPIException.
                if (ex._ReturnCode != 160)
                {
                    SupportCPDFLAPIException(ex);
                }
                else
                {
                    throw (ex.InnerException != null ? ex.InnerException : ex);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// PDFファイルをパスワードを指定してオープンする。
        /// </summary>
        /// <param name="szFilePath">開くファイルのパス</param>
        /// <param name="szPassword">パスワード</param>
        internal void FileOpenSecure(string szFilePath, string szPassword)
        {
            try
            {
                // Only the open itself is guarded. Promotion, the password and the flag below run
                // even when a file is already open, so a second call re-promotes with the new
                // password and overwrites m_password.
                if (!this.IsFileOpened)
                {
                    this.StartCPDFL();
                    this.m_dalviniaDocument.OpenSecure(szFilePath, szPassword, ACQUIRE_MODE);
                    this.clearPageAccessCache(false);
                    this.InitializeDrawToMemoryCancelEvent(this.Discrimination);
                }

                // Becomes true only when promotedToOwnerAuthority returns without throwing; only
                // then is the PDF version corrected.
                bool isConvertError = false;
                try
                {
                    this.promotedToOwnerAuthority(szPassword);
                    isConvertError = true;
                }
                catch (Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException ex2)
                {
                    // Three error codes are accepted, and opening still succeeds without owner
                    // authority: password needed, no authority (the file was opened with a user
                    // password) and an unsupported security handler. Any other code is rethrown to
                    // the outer handlers.
                    IwErrorCode errorCode = ex2.ErrorCode;

                    if (errorCode != IwErrorCode.DalviniaErrorPasswordNeeded &&           // (-160)証明書のないファイル, 署名の無いファイル.
                        errorCode != IwErrorCode.DalviniaErrorNoAuthority &&                // (-161)オーナーパスワードでのオープンではない.　ユーザーパスワードでオープンした場合
                        errorCode != IwErrorCode.DalviniaErrorUnsupportedSecurityHandler) // (-171)無効な暗号化　※セキュリティハンドラなし
                    {
                        throw;
                    }
                }

                // The version is corrected only after promotion, because the change needs owner
                // authority.
                if (isConvertError)
                {
                    this.correctPDFVersion();
                }

                // The password is stored whether or not promotion succeeded. FileSave,
                // RemoveEncryption and FileReopen later use it to promote again or to reopen.
                this._openedFilePath = szFilePath;
                this.m_password = szPassword;
                this.IsFileOpened = true;
            }
            catch (CIwAPIException ex)
            {
                // Handled the same way as in FileOpen: the engine is disposed, then the error is
                // either unwrapped and rethrown or passed to SupportCPDFLAPIException according to
                // its return code.
                this.DisposeCPDFL();

                if (ex._ReturnCode != 160)
                {
                    SupportCPDFLAPIException(ex);
                }
                else
                {
                    throw (ex.InnerException != null ? ex.InnerException : ex);
                }
            }
            catch (Exception ex)
            {
                // Unlike FileOpen, non-engine exceptions here also dispose the engine before they
                // are logged and rethrown.
                this.DisposeCPDFL();
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// Undoマネージャを初期化します。
        /// </summary>
        internal void InitializeUndoManager()
        {
            try
            {
                // The previous wrapper is disposed before it is replaced, so only one undo manager
                // wrapper is held at a time.
                if (this.m_dalviniaUndoManagerAccess != null)
                {
                    this.m_dalviniaUndoManagerAccess.Dispose();
                }

                // Undoの上限回数を指定して_dalviniaAccessDocumentから生成。
                CIwDALVINIAUndoManager undoManager = this.m_dalviniaDocument.InitializeUndoManager(CDtDALVINIAAccessCommon.NUM_UNDO_OPERATIONS);

                // The wrapper is given this instance along with the engine undo manager;
                // IsInitUndoManagerFinished becomes true from this point.
                this.m_dalviniaUndoManagerAccess = new CDtDALVINIAUndoManagerAccess(undoManager, this);
            }
            catch (CIwAPIException ex)
            {
                // An engine failure while building the undo manager disposes the whole engine.
                // FileSave and ApplyRedactions call this from finally blocks, so a failure here
                // can end the engine after those operations.
                this.DisposeCPDFL();
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                this.DisposeCPDFL();
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// CPDFLのUndoマネージャの内部クラスを返します。
        /// </summary>
        /// <returns>Undoマネージャの操作クラス</returns>
        internal CDtDALVINIAUndoManagerAccess GetUndoManager()
        {
            CDtDALVINIAUndoManagerAccess returnValue = null;
            try
            {
                // Only returns the field, which is null before InitializeUndoManager and after
                // FileClose, so callers must check the result.
                returnValue = this.m_dalviniaUndoManagerAccess;
            }
            catch (CIwAPIException ex)
            {
                this.DisposeCPDFL();
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                this.DisposeCPDFL();
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return returnValue;
        }

        /// <summary>
        /// ドキュメントを保存する。
        /// </summary>
        /// <param name="i_saveFilePath">保存ファイルパス</param>
        /// <param name="i_saveSettings">保存時の設定</param>
        /// <param name="i_imageCompressionSettings">画像圧縮設定</param>
        internal void FileSave(string i_saveFilePath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings)
        {
            try
            {
                string filePath = i_saveFilePath;
                // A null or empty path means the file is saved over the currently opened path, and
                // the opened path is left as it is.
                bool isSaveToOpened = String.IsNullOrEmpty(i_saveFilePath);
                if (isSaveToOpened)
                {
                    filePath = this._openedFilePath;
                }

                // 全ページを最新バージョンに合わせる。
                this.SetDocumentCompatibleVersion(null, CDtVersionDef.CurrentVersion);
                // Sticky-note existence flags are recomputed and written into every page before
                // saving. This loads every page into the cache, and the next step releases them
                // again.
                this.RefreshExistOutsideStickyNote();
                bool isSaveNotWrittenContents = false;
                try
                {
                    // All acquired pages are released and the cache is emptied before the engine
                    // writes the file; page wrappers are acquired again on the next GetPage.
                    this.clearPageAccessCache(true);
                    if (i_imageCompressionSettings != null)
                    {
                        // The image compression overload is used only when settings are given;
                        // otherwise the engine's own defaults apply.
                        this.m_dalviniaDocument.Save(filePath, i_saveSettings, i_imageCompressionSettings);
                    }
                    else
                    {
                        this.m_dalviniaDocument.Save(filePath, i_saveSettings);
                    }
                }
                catch (CIwAPIException ex2)
                {
                    // Checks whether the inner error is the file-access error (the save file could
                    // not be created). Only then does the finally block skip rebuilding the undo
                    // manager, so undo history survives a save that wrote nothing.
                    if ((ex2 != null) && (ex2.InnerException != null))
                    {
                        Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException innerException = ex2.InnerException as Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
                        if (innerException != null)
                        {
                            isSaveNotWrittenContents = (innerException.ErrorCode == IwErrorCode.DalviniaErrorFileAccess);           // (-48)セーブファイルの作成が失敗した
                        }
                    }
                    // The rethrow reaches the outer catch below and goes to
                    // SupportCPDFLAPIException after the finally block has run.
                    throw;
                }
                finally
                {
                    if (!isSaveNotWrittenContents)
                    {
                        // Runs after a successful save and after any failed save other than the
                        // file-access case, so the undo history is reset each time the file may
                        // have been written.
                        this.InitializeUndoManager();
                    }
                }

                // After saving, owner authority is regained on the saved document. The stored
                // password is used when the file needs an owner password or encrypts only file
                // attachments; otherwise null is passed.
                CDtDALVINIAEncryptionAccess encryptionAccess = new CDtDALVINIAEncryptionAccess(this.m_dalviniaDocument.GetEncryption(), this);
                if (encryptionAccess.IsEncryptionExists())
                {
                    string convertPassword = null;
                    if (encryptionAccess.IsNeededOwnerPassWord())
                    {
                        // ユーザー・オーナーパスワードあるファイルについては、オーナーパスワードでのセーブ。
                        convertPassword = this.m_password;
                    }
                    else if(encryptionAccess.IsEncryptionContentsOnlyFileAttachments())
                    {
                        convertPassword = this.m_password;
                    }

                    encryptionAccess.ChangeToOwnerAuthority(convertPassword);
                }

                // Only an explicit path moves the opened path, so a save-as makes later plain
                // saves and reopens target the new file.
                if (!isSaveToOpened)
                {
                    this._openedFilePath = filePath;
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// PDF/A形式ファイルを出力する
        /// </summary>
        /// <param name="i_saveFilePath">保存ファイルパス</param>
        /// <param name="i_saveSettings">保存時の設定</param>
        /// <param name="i_imageCompressionSettings">画像圧縮設定</param>
        /// <param name="i_pdfAVersion">pdfAのバージョン</param>
        internal void ExportPDFA(string i_saveFilePath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings, IwPdfAVersion i_pdfAVersion)
        {
            try
            {
                // The temporary copy takes the output's file name in a fresh temporary folder; for
                // example, an output of C:\out\a.pdf gives <temp folder>\a.pdf.
                string temporarySavePath = Path.Combine(CDtDataConvertCommon.MakeTemporaryFolder(), Path.GetFileName(i_saveFilePath));
                // A full FileSave runs first, with its version update, page release and undo
                // reset. Because a path is given, the opened path then points at this temporary
                // copy.
                this.FileSave(temporarySavePath, i_saveSettings, i_imageCompressionSettings);
                // The temporary file is recorded so that FileClose can delete it and its folder.
                this.m_temporaryExportPdfAFileList.Add(temporarySavePath);

                // The conversion uses RGB as the colour space, no extra options, and the caller's
                // PDF/A version.
                var dalviniaPDFAConversionSettings = new CIwPDFAConversionSettings
                {
                    Option = IwPDFAConversionOption.None,
                    ColorSpace = IwPDFAConversionColorSpace.PDFAConvertRGB,
                    Version = i_pdfAVersion
                };

                // The engine writes the converted file to the caller's path and returns one entry
                // for each conversion problem it found.
                CIwCNPLPDFAConversionInfo[] pdfAConversionInfos = this.m_dalviniaDocument.ExportPDFA(i_saveFilePath, dalviniaPDFAConversionSettings);

                // A null or empty result means the conversion reported no problems, so the method
                // returns normally.
                if (pdfAConversionInfos == null || pdfAConversionInfos.Length == 0)
                {
                    return;
                }

                // Each engine entry becomes a CDtPdfAError holding its error code as an int and a
                // copy of its page numbers. For example, two entries give an exception that
                // carries two errors.
                List<CDtPdfAError> errorList = new List<CDtPdfAError>();
                foreach (var pdfAConversionInfo in pdfAConversionInfos)
                {
                    int errorId = (int)pdfAConversionInfo.GetPDFAError();
                    int[] pageNumbers = pdfAConversionInfo.GetErrorPageNumber();
                    CDtPdfAError error = new CDtPdfAError(errorId, new List<int>(pageNumbers));
                    errorList.Add(error);
                }

                var errorInfo = new CDtPdfAErrorInfo(errorList);
                // Conversion problems are reported only by this throw; the method never returns
                // the error list.
                throw new CDtPdfAException("DPM", errorInfo);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// ファイルを閉じる。
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void FileClose()
        {
            try
            {
                // Pages are released before the document is closed; clearPageAccessCache skips the
                // release when there is no engine document.
                this.clearPageAccessCache(true);
                if (this.m_dalviniaDocument != null)
                {
                    // Closing, clearing the flag, disposing the undo manager and closing the event
                    // all need an engine document. The engine itself stays started, and
                    // DisposeCPDFL ends it.
                    this.m_dalviniaDocument.Close();
                    this.IsFileOpened = false;
                    if (this.m_dalviniaUndoManagerAccess != null)
                    {
                        this.m_dalviniaUndoManagerAccess.Dispose();
                        this.m_dalviniaUndoManagerAccess = null;
                    }

                    this.UninitializeDrawToMemoryCancelEvent(true);
                }

                // The password is cleared even when no engine document exists, so IsOpenedSecure
                // is false after any FileClose that gets this far.
                this.m_password = null;
            }
            catch (CIwAPIException ex)
            {
                // ファイルクローズ時エラー
                List<IwErrorCode> exceptIwErrorCodeList = new List<IwErrorCode>();
                // The critical-section error code is passed as the exception list in Except mode
                // to the base-class helper, which decides how the error is reported.
                exceptIwErrorCodeList.Add(IwErrorCode.DalviniaErrorCriticalSectionExcept);

                ThrowExceptionSpecificCPDFLError(ex, exceptIwErrorCodeList.ToArray(), DtThrowErrorType.Except);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Runs whether or not closing succeeded, so temporary PDF/A copies are removed on
                // each close that has any to remove.
                if (this.m_temporaryExportPdfAFileList != null && this.m_temporaryExportPdfAFileList.Count > 0)
                {
                    foreach (var temporaryFile in this.m_temporaryExportPdfAFileList)
                    {
                        if (File.Exists(temporaryFile))
                        {
                            try
                            {
                                File.Delete(temporaryFile);
                                // The temporary folder is cleared after each file is deleted. A
                                // failure of either step is ignored and the loop moves to the next
                                // file.
                                CDtDataConvertCommon.ClearTemporaryFolder(Path.GetDirectoryName(temporaryFile));
                            }
                            catch (Exception)
                            {
                                // 失敗してもなにもしない
                            }
                        }
                    }

                    // The list is emptied even when some deletions failed, so those files are not
                    // tried again on a later close.
                    this.m_temporaryExportPdfAFileList.Clear();
                }
            }
        }

        /// <summary>
        /// ドキュメントの再オープンを行います。
        /// </summary>
        /// <param name="i_filePath">再オープンするファイルパス</param>
        /// <param name="i_reopenType">再オープンを行う作業を指定。</param>
        internal void FileReopen(string i_filePath, DtReopenType i_reopenType)
        {
            try
            {
                // The password is read before FileClose sets it to null; it decides whether the
                // file is reopened plainly or with OpenFileSecure.
                string password = this.m_password;
                this.FileClose();
                if (password == null)
                {
                    this.FileOpen(i_filePath);
                }
                else
                {
                    this.FileOpenSecure(i_filePath, password);
                }

                // Undoが初期化されていないときは、Undoを初期化する。
                if (this.IsFileOpened && !this.IsInitUndoManagerFinished)
                {
                    this.InitializeUndoManager();
                }
            }
            catch (Exception ex)
            {
                // Every failure, including one already wrapped by the open methods, is logged and
                // rethrown as a CDtReopenException whose message and code depend on the reopen
                // type.
                CDtDefines.LOGGER.LogErrorException(ex);

                // エラーメッセージ
                string errorMessage = string.Empty;
                CDtDefines.DtErrorCode errorCode = CDtDefines.DtErrorCode.None;

                // Reopen types other than Save and Sign leave the message empty and the code None;
                // for example, Save gives the save-reopen message with SaveReopenError.
                switch (i_reopenType)
                {
                    case DtReopenType.Save:

                        errorMessage = "保存時の再オープン処理に失敗しました.";
                        errorCode = CDtDefines.DtErrorCode.SaveReopenError;
                        break;

                    case DtReopenType.Sign:

                        errorMessage = "署名時の再オープン処理に失敗しました.";
                        errorCode = CDtDefines.DtErrorCode.SignReopenError;
                        break;
                }

                throw new CDtReopenException(errorMessage, ex, "DPM", (int)errorCode);
            }
        }

        /// <summary>
        /// ドキュメントのデフォルトフォントを取得する。
        /// </summary>
        /// <param name="i_isHorizontal">横書きならtrue,縦書きならfalse</param>
        internal string GetDefaultFont(bool i_isHorizontal)
        {
            string fontFaceName = null;
            try
            {
                // Asks across all font sets. Null is returned if SupportCPDFLAPIException returns
                // instead of throwing.
                fontFaceName = this.m_dalviniaDocument.GetDefaultFont(i_isHorizontal, IwFontSetTarget.FontSet_ALL);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return fontFaceName;
        }

        /// <summary>
        /// ドキュメントのデフォルトフォントを設定する。
        /// </summary>
        /// <param name="i_isHorizontal">横書きならtrue,縦書きならfalse</param>
        /// <param name="i_fontName">
        /// デフォルトフォント名を指定する。
        /// NullもしくはEmptyを指定した場合は、選択中と逆のフォントをNull設定(=フォントを変更しない）。
        /// </param>
        internal void SetDefaultFont(bool i_isHorizontal, string i_fontName)
        {
            try
            {
                // With no name, the default font for the opposite writing direction is read first;
                // for example, true reads the vertical default. The default is then cleared with
                // an empty name and set again to that font.
                if (String.IsNullOrEmpty(i_fontName))
                {
                    string defaultConvertFont = this.m_dalviniaDocument.GetDefaultFont(!i_isHorizontal, IwFontSetTarget.FontSet_ALL);
                    this.m_dalviniaDocument.SetDefaultFont(string.Empty, IwFontSetTarget.FontSet_ALL);
                    this.m_dalviniaDocument.SetDefaultFont(defaultConvertFont, IwFontSetTarget.FontSet_ALL);
                }
                else
                {
                    // SetDefaultFont takes no direction argument, so i_isHorizontal is used only
                    // on the empty-name path above.
                    this.m_dalviniaDocument.SetDefaultFont(i_fontName, IwFontSetTarget.FontSet_ALL);
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// このドキュメントの暗号を取得する。
        /// </summary>
        internal CDtDALVINIAEncryptionAccess GetEncryption()
        {
            CDtDALVINIAEncryptionAccess returnEncryption = null;
            try
            {
                // Each call builds a new encryption wrapper around the engine's current encryption
                // object; nothing is cached.
                returnEncryption = new CDtDALVINIAEncryptionAccess(this.m_dalviniaDocument.GetEncryption(), this);
            }
            catch (CIwAPIException ex)
            {
                // The critical-section error is passed in Except mode, as in FileClose; null is
                // returned if the helper does not throw.
                var except = new List<IwErrorCode>();
                except.Add(IwErrorCode.DalviniaErrorCriticalSectionExcept);
                ThrowExceptionSpecificCPDFLError(ex, except.ToArray(), DtThrowErrorType.Except);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return returnEncryption;
        }

        /// <summary>
        /// ファイルが開けるかチェックする
        /// </summary>
        /// <param name="szFilePath">開くファイルのパス</param>
        /// <param name="szPassword">パスワード</param>
        /// <returns>ファイルの開き状態（暗号化状態）の情報</returns>
        internal OpenFileInfo CheckFileOpen(string szFilePath, string szPassword)
        {
            // Starts as CannotChecking, which is also the result for engine errors other than the
            // two password cases below.
            OpenFileInfo returnValue = OpenFileInfo.CannotChecking;

            // The flag is cleared before anything else, so a failed check leaves IsFileOpened
            // false even if a file was open before.
            this.IsFileOpened = false;
            try
            {
                this.StartCPDFL();
                // A null password opens the file plainly; any other value, including an empty one,
                // goes through OpenSecure.
                if (szPassword == null)
                {
                    this.m_dalviniaDocument.Open(szFilePath, ACQUIRE_MODE);
                }
                else
                {
                    this.m_dalviniaDocument.OpenSecure(szFilePath, szPassword, ACQUIRE_MODE);
                }
                // On success the file stays open and the result describes which passwords the file
                // requires, as checkOpenAuthority works it out.
                returnValue = this.checkOpenAuthority();
                this.InitializeDrawToMemoryCancelEvent(this.Discrimination);
                this.IsFileOpened = true;
            }
            catch (CIwAPIException ex)
            {
                // Password needed maps to NeedUserPassword, no authority maps to
                // NeedOwnerPassword, and other readable codes map to CannotChecking. In those
                // cases the engine stays started and nothing is thrown. An error without a
                // readable code goes to SupportCPDFLAPIException.
                IwErrorCode errorCode = 0;
                if (GetCPDFLErrorCode(ex, ref errorCode))
                {
                    if (errorCode == IwErrorCode.DalviniaErrorPasswordNeeded)          // (-160)証明書のないファイル, 署名の無いファイル.
                    {
                        returnValue = OpenFileInfo.NeedUserPassword;
                    }
                    else if (errorCode == IwErrorCode.DalviniaErrorNoAuthority)    // (-161)オーナーパスワードでのオープンではない.  ユーザーパスワードでオープンした場合
                    {
                        returnValue = OpenFileInfo.NeedOwnerPassword;
                    }
                    else
                    {
                        returnValue = OpenFileInfo.CannotChecking;
                    }
                }
                else
                {
                    SupportCPDFLAPIException(ex);
                }
            }
            catch (Exception ex)
            {
                // Only non-engine exceptions dispose the engine here; engine errors keep it
                // running for the next attempt.
                this.DisposeCPDFL();
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return returnValue;
        }

        /// <summary>
        /// ファイルが証明書付きか確認する
        /// </summary>
        /// <returns>true の場合、証明書</returns>
        internal bool IsCertificateFile()
        {
            bool returnValue = false;
            try
            {
                bool isCertified = false;
                IwPermissionFlag permission = IwPermissionFlag.NotCertified;

                // The permission value the engine returns is not used; only the certified flag
                // becomes the result.
                this.m_dalviniaDocument.IsCertifiedDocument(ref isCertified, ref permission);
                returnValue = isCertified;
            }
            catch (CIwAPIException ex)
            {
                // DalviniaErrorBlankSignature (the signature is blank) is taken as not certified and
                // returns false without being reported. Any other engine error, or an error without a
                // readable code, goes to SupportCPDFLAPIException.
                bool isSupported = true;

                IwErrorCode errorCode = 0;
                if (GetCPDFLErrorCode(ex, ref errorCode))
                {
                    if (errorCode == IwErrorCode.DalviniaErrorBlankSignature)
                    {
                        returnValue = false;
                        isSupported = false;
                    }
                }

                if (isSupported)
                {
                    SupportCPDFLAPIException(ex);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return returnValue;
        }

        /// <summary>
        /// CPDFLを終了する。
        /// </summary>
        internal void DisposeCPDFL()
        {
            try
            {
                // Does nothing when no engine document exists. The steps run in order: delete the
                // document, terminate the engine, dispose the wrapper, and clear the field last.
                if (this.m_dalviniaDocument != null)
                {
                    this.m_dalviniaDocument.DeleteDALVINIADocument();
                    // CPDFLとのOpenMutexを開放する。
                    this.m_dalviniaDocument.CNPLPDFLTerm();
                    this.m_dalviniaDocument.Dispose();
                    // The field is set to null only after all three calls succeed; an exception
                    // above leaves the old instance in place. IsFileOpened, the page cache and the
                    // undo manager are not touched.
                    this.m_dalviniaDocument = null;
                }
            }
            catch (CIwTerminationException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (CIwMarshalException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// Ｅｄｉｔｅｄ　ｆｌａｇをリセットする。
        /// </summary>
        internal void ResetEditedFlag()
        {
            try
            {
                // Clears the engine's edited state, so IsEdited reports false until the next
                // change.
                this.m_dalviniaDocument.ResetEditedFlag();
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// ページを設定する。
        /// </summary>
        /// <param name="i_pageNumber"></param>
        internal CDtDALVINIAPageAccess GetPage(int i_pageNumber)
        {
            // A negative number skips loading and returns whatever page is current, which may be
            // null; for example, GetPage(-1) right after a save returns null.
            if (i_pageNumber >= 0)
            {
                this.LoadPage(i_pageNumber);
            }
            return this.GetPage();
        }

        /// <summary>
        /// ページを指定してCurrentPageの値を設定する。
        /// </summary>
        /// <param name="i_pageID">読み込むページ番号</param>
        internal void LoadPage(int i_pageID)
        {
            try
            {
                // The lock guards the cache lookup and insertion, so the same page is never
                // acquired twice by two threads at once.
                lock (this)
                {
                    // A cached wrapper is reused and the engine is not asked again; either way the
                    // page becomes the current page.
                    if (this.m_dalviniaPageAccessCache.ContainsKey(i_pageID))
                    {
                        this.m_dalviniaPageAccess = this.m_dalviniaPageAccessCache[i_pageID];
                    }
                    else
                    {
                        // A new wrapper receives the draw-cancel event and its name as they are
                        // now. Pages cached before the event is re-created keep the earlier handle
                        // until the cache is cleared.
                        CDtDALVINIAPageAccess dalviniaPageAccess = new CDtDALVINIAPageAccess(this.m_dalviniaDocument.AcquirePage(i_pageID), i_pageID, this, m_drawToMemoryCancelEvent, m_drawToMemoryCancelEventName);
                        this.m_dalviniaPageAccess = dalviniaPageAccess;
                        this.m_dalviniaPageAccessCache[i_pageID] = dalviniaPageAccess;
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
            }
        }

        /// <summary>
        /// PDFページサイズを取得する
        /// </summary>
        /// <param name="iPageNumber">ページ番号</param>
        /// <returns>ページサイズ(pixel)</returns>
        internal System.Drawing.Size GetPageSizeFixed(int iPageNumber)
        {
            System.Drawing.Size pageSize = new System.Drawing.Size();

            try
            {
                IW_DALVINIA_FIXED width = default(IW_DALVINIA_FIXED);
                IW_DALVINIA_FIXED height = default(IW_DALVINIA_FIXED);
                // The size comes straight from the engine by page index, without loading the page
                // into the cache.
                m_dalviniaDocument.GetPageSize(iPageNumber, ref width, ref height);

                // The fixed-point values are turned into whole numbers with the type's explicit
                // conversion, not with CIwTypeConverter.FixedToDouble as in GetMaxPageSideLength.
                pageSize.Width = (Int32)width;
                pageSize.Height = (Int32)height;

            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return pageSize;
        }

        /// <summary>
        /// 現在のページアクセスを取得する。
        /// </summary>
        internal CDtDALVINIAPageAccess GetPage()
        {
            // Returns the page last set by LoadPage. After clearPageAccessCache this is null until
            // another page is loaded.
            return this.m_dalviniaPageAccess;
        }

        /// <summary>
        /// ドキュメントのページ数を取得する。
        /// </summary>
        public int GetAllPageNumber()
        {
            int pageNumber = 0;
            try
            {
                // Zero is returned if SupportCPDFLAPIException returns instead of throwing, and
                // callers that build page lists from this then process no pages.
                pageNumber = this.m_dalviniaDocument.GetNumPages();
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return pageNumber;
        }

        /// <summary>
        /// ページリストのバージョンを取得する。
        /// </summary>
        /// <param name="i_pageList">バージョンを取得するページの一覧</param>
        public string[] GetCompatibleVersionList(int[] i_pageList)
        {
            string[] result = null;
            try
            {
                int[] pageNumberList = i_pageList;
                // A null list means every page; for example, with three pages the list becomes 0,
                // 1, 2.
                if (pageNumberList == null)
                {
                    pageNumberList = new int[this.GetAllPageNumber()];
                    for (int pageNumber = 0; pageNumber < pageNumberList.Length; pageNumber++)
                    {
                        pageNumberList[pageNumber] = pageNumber;
                    }
                }

                result = new string [pageNumberList.Length];
                for (int pageIndex = 0; pageIndex < pageNumberList.Length; pageIndex++)
                {
                    // Each lookup loads the page into the cache and makes it current, so after the
                    // loop the last page in the list is the current page.
                    CDtDALVINIAPageAccess dalviniaPageAccess = this.GetPage(pageNumberList[pageIndex]);
                    result[pageIndex] = dalviniaPageAccess.GetCompatibleVersion();
                }
            }
            catch (CIwAPIException ex)
            {
                // Unsupported-operation and illegal-PDF errors are passed in Except mode to the
                // base-class helper; null is returned if it does not throw.
                var except = new List<IwErrorCode>();
                except.Add(IwErrorCode.DalviniaErrorUnsupportedOperation);
                except.Add(IwErrorCode.DalviniaErrorIllegalPdfFile);

                ThrowExceptionSpecificCPDFLError(ex, except.ToArray(), DtThrowErrorType.Except);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return result;
        }

        /// <summary>
        /// ドキュメントの指定ページのバージョンを設定します。
        /// </summary>
        /// <param name="i_pageList">設定を行うページのリスト。</param>
        /// <param name="i_compatibleVersion">設定を行うバージョン。</param>
        internal void SetDocumentCompatibleVersion(int[] i_pageList, string i_compatibleVersion)
        {
            try
            {
                string compatibleVersion = i_compatibleVersion;
                // A null or empty version falls back to CDtVersionDef.CurrentVersion, the same
                // value FileSave passes.
                if (string.IsNullOrEmpty(i_compatibleVersion))
                {
                    compatibleVersion = CDtVersionDef.CurrentVersion;
                }

                int[] pageNumberList = i_pageList;
                if (pageNumberList == null)
                {
                    pageNumberList = new int[this.GetAllPageNumber()];
                    for (int pageNumber = 0; pageNumber < pageNumberList.Length; pageNumber++)
                    {
                        pageNumberList[pageNumber] = pageNumber;
                    }
                }

                // Every listed page is loaded into the cache and set to the version, so a null
                // list touches every page of the document.
                for (int pageIndex = 0; pageIndex < pageNumberList.Length; pageIndex++)
                {
                    CDtDALVINIAPageAccess dalviniaPageAccess = this.GetPage(pageNumberList[pageIndex]);
                    dalviniaPageAccess.SetPageCompatibleVersion(compatibleVersion);
                }
            }
            catch (CIwAPIException ex)
            {
                var except = new List<IwErrorCode>();
                except.Add(IwErrorCode.DalviniaErrorUnsupportedOperation);
                except.Add(IwErrorCode.DalviniaErrorIllegalPdfFile);

                ThrowExceptionSpecificCPDFLError(ex, except.ToArray(), DtThrowErrorType.Except);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// PDFページの最大サイズ取得
        /// </summary>
        /// <param name="i_pdfPageIndexList">最大サイズ格納先のページIndexリスト</param>
        internal double GetMaxPageSideLength(IList<int> i_pdfPageIndexList)
        {
            double returnMaxSize = 0;
            IW_DALVINIA_FIXED maxFixedValue = (IW_DALVINIA_FIXED)0;
            try
            {
                IW_DALVINIA_FIXED tempMaxSize = (IW_DALVINIA_FIXED)0;
                // A null list throws ArgumentNullException, which the general handler below logs
                // and rethrows.
                if (i_pdfPageIndexList == null)
                {
                    throw new ArgumentNullException("i_pdfPageIndexList");
                }
                IW_DALVINIA_FIXED width = (IW_DALVINIA_FIXED)0;
                IW_DALVINIA_FIXED height = (IW_DALVINIA_FIXED)0;
                foreach (int pdfPageIndex in i_pdfPageIndexList)
                {
                    // For each page the longer side becomes the candidate, and the largest
                    // candidate over all pages is kept; for example, a page whose height exceeds
                    // its width offers its height.
                    this.m_dalviniaDocument.GetPageSize(pdfPageIndex, ref width, ref height);
                    if ((int)width > (int)height)
                    {
                        tempMaxSize = width;
                    }
                    else
                    {
                        tempMaxSize = height;
                    }

                    if ((int)tempMaxSize > (int)maxFixedValue)
                    {
                        maxFixedValue = tempMaxSize;
                    }
                }
                // The largest fixed value is turned into a double. An empty list returns 0,
                // because the maximum starts at 0.
                returnMaxSize = CIwTypeConverter.FixedToDouble((int)maxFixedValue);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return returnMaxSize;
        }

        /// <summary>
        /// ドキュメントにおけるフォント取得の促進処理を開始する.
        /// 促進処理でない通常のフォント取得処理に戻ったときは#EndFontReuseを呼び出すこと。
        /// </summary>
        internal void StartFontReuse()
        {
            try
            {
                // Starts the engine's font reuse mode; EndFontReuse must follow, as the summary
                // says.
                this.m_dalviniaDocument.StartFontReuse();
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// ドキュメントにおけるフォント取得の促進処理を終了させる.
        /// フォント再利用のためのフォント情報を契機にドキュメントを編集した場合は、必ず
        /// CancelFontReuseをコールし終了すること。
        /// </summary>
        internal void EndFontReuse()
        {
            try
            {
                // Ends the font reuse mode begun by StartFontReuse.
                this.m_dalviniaDocument.EndFontReuse();
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 直前に取得したフォントを再利用したことに
        /// より編集されたデータをすべてアンドゥ状態に戻す.
        /// </summary>
        internal void CancelFontReuse()
        {
            try
            {
                // Rolls back edits made through reused fonts; after such edits this is the
                // required way to end the reuse mode.
                this.m_dalviniaDocument.CancelFontReuse();
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 現在のドキュメントの情報をすべて削除し、再度ドキュメントを生成する。
        /// </summary>
        internal void ResetDocument()
        {
            try
            {
                // Deletes and re-creates only the engine's internal document. The cached page
                // wrappers, IsFileOpened, the opened path and the undo manager are not touched.
                this.m_dalviniaDocument.DeleteDALVINIADocument();
                this.m_dalviniaDocument.CreateDALVINIADocument();
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 指定した画像が挿入可能かどうか
        /// CPDFL内のCIwDALVINIADocument.CheckSupportImageを呼び出す
        /// </summary>
        /// <param name="szImageFileName">画像ファイルパス</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:スコープを失う前にオブジェクトを破棄")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal bool CheckSupportImage(string szImageFileName)
        {
            bool boolResult = false;
            // Without a started engine, a temporary document instance is created only for this
            // check and disposed in finally; a started instance is never disposed here. The
            // finally test relies on m_dalviniaDocument still being null.
            CIwDALVINIADocument iwNPLDocument = m_dalviniaDocument;
            try
            {
                if (iwNPLDocument == null)
                {
                    iwNPLDocument = new CIwDALVINIADocument();
                }

                // The engine writes the result into boolResult; false is returned if
                // SupportCPDFLAPIException returns instead of throwing.
                iwNPLDocument.CheckSupportImage(szImageFileName, ref boolResult);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception)
            {
                // Unlike most methods here, this rethrows without logging.
                throw;
            }
            finally
            {
                if ((m_dalviniaDocument == null) && (iwNPLDocument != null))
                {
                    iwNPLDocument.Dispose();
                }
            }
            return boolResult;
        }

        /// <summary>
        /// ドキュメントを操作するインスタンスを取得する。
        /// </summary>
        /// <returns>ドキュメントを操作するインスタンス</returns>
        internal object GetDALVINIADocumentInstance()
        {
            // Returned as object; it is null before StartCPDFL and after DisposeCPDFL.
            return m_dalviniaDocument;
        }

        /// <summary>
        /// 指定した範囲にフィールドを作成し、そのフィールドを操作するインスタンスを取得する。
        /// </summary>
        /// <param name="dbLeft">作成領域：左辺</param>
        /// <param name="dbTop">作成領域：上辺</param>
        /// <param name="dbRight">作成領域：右辺</param>
        /// <param name="dbBottom">作成領域：下辺</param>
        /// <param name="szFieldName">作成フィールド名</param>
        /// <returns>フィールドを操作するインスタンス</returns>
        internal CDtDALVINIAAcroFieldAccess CreateAcroField(double dbLeft, double dbTop, double dbRight, double dbBottom, string szFieldName)
        {
            CDtDALVINIAAcroFieldAccess dalviniaAcroField = null;
            try
            {
                // Top and bottom are put in order so that top is the larger value; for example,
                // top 100 and bottom 700 become top 700 and bottom 100. Left and right are passed
                // as given.
                double top = dbTop;    // 上辺
                double bottom = dbBottom;   // 下辺

                // 上辺、下辺が逆の場合、逆転させる。
                if (dbTop < dbBottom)
                {
                    top = dbBottom;
                    bottom = dbTop;
                }

                IW_DALVINIA_FIXED left = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(dbLeft);
                IW_DALVINIA_FIXED dalviniaTop = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(top);
                IW_DALVINIA_FIXED dalviniaRight = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(dbRight);
                IW_DALVINIA_FIXED dalviniaBottom = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(bottom);
                // The field is always created as a button field with the given name, and it is
                // wrapped together with this instance.
                dalviniaAcroField = new CDtDALVINIAAcroFieldAccess(this.m_dalviniaDocument.CreateAcroField(IwAcroFieldType.AcroFieldButton, left, dalviniaTop, dalviniaRight, dalviniaBottom, szFieldName), this);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return dalviniaAcroField;
        }

        /// <summary>
        /// 指定した範囲にフィールドを作成し、そのフィールドを操作するインスタンスを取得する。
        /// </summary>
        /// <param name="i_rectFieldArea">作成するフィールドの領域指定</param>
        /// <param name="i_basicSize">基準サイズ</param>
        /// <returns>フィールドを操作するインスタンス</returns>
        internal CDtDALVINIAAcroFieldAccess CreateAcroField(Rect i_rectFieldArea, System.Windows.Size i_basicSize)
        {
            CDtDALVINIAAcroFieldAccess dalviniaAcroField = null;
            try
            {
                // The rectangle is converted against the basic size by the shared helper; this
                // overload creates a button field with no name.
                CIwDALVINIAFixedRect dalviniaAcroFieldArea = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(i_rectFieldArea, i_basicSize);
                dalviniaAcroField = new CDtDALVINIAAcroFieldAccess(this.m_dalviniaDocument.CreateAcroField(IwAcroFieldType.AcroFieldButton, dalviniaAcroFieldArea.Left, dalviniaAcroFieldArea.Top, dalviniaAcroFieldArea.Right, dalviniaAcroFieldArea.Bottom, null), this);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return dalviniaAcroField;
        }

        /// <summary>
        /// 署名追加処理を行います。
        /// </summary>
        /// <param name="i_signatureFieldAccess">署名フィールド</param>
        /// <param name="i_filePath">署名画像パス</param>
        /// <param name="i_signData">署名データ</param>
        internal void ExecuteSigning(CDtDALVINIASignatureFieldAccess i_signatureFieldAccess, string i_filePath, CDtSignatureDataSet i_signData)
        {
            try
            {
                // A null field throws ArgumentNullException, which the general handler logs and
                // rethrows; the finally block still clears the cache.
                if (i_signatureFieldAccess == null)
                {
                    throw new ArgumentNullException("i_signatureFieldAccess");
                }

                // Sticky-note flags are written into every page before the signature is added, so
                // the signed content already holds them.
                this.RefreshExistOutsideStickyNote();
                i_signatureFieldAccess.AddSign(i_filePath, i_signData);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Runs even when signing fails. The cache is cleared without releasing pages, so
                // the next GetPage builds a fresh wrapper for the signed document.
                this.clearPageAccessCache(false);
            }
        }

        /// <summary>
        /// ドキュメントを印刷する
        /// </summary>
        /// <param name="i_PrintingInfo">印刷情報。</param>
        /// <param name="i_devModeCallback">印刷設定UIを表示するコールバック関数。</param>
        /// <param name="i_endPageCallback">ページ終了時に呼ばれるコールバック関数。</param>
        internal void PrintDocument(CIwPrintingInfo i_PrintingInfo, BeginPageCallBackHandler i_devModeCallback, EndPageCallBackHandler i_endPageCallback)
        {
            try
            {
                // The print settings callback and the page-end callback are handed to the engine
                // as given.
                this.m_dalviniaDocument.PrintDocument(i_PrintingInfo, i_devModeCallback, i_endPageCallback);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// ドキュメントが編集された状態になっているかどうかを取得します。
        /// </summary>
        /// <returns>ドキュメントが編集された状態になっていればTrueが返る。</returns>
        internal bool IsEdited()
        {
            bool isEdited = false;
            try
            {
                // The engine writes the state through the ref argument; false is returned if the
                // error handler does not throw.
                this.m_dalviniaDocument.IsEdited(ref isEdited);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return isEdited;
        }

        /// <summary>
        /// PDFの検索・検索置換を行うクラスのアクセスを取得します。
        /// </summary>
        /// <returns>検索置換クラスのアクセスを返します。</returns>
        internal CDtDALVINIASearchManagerAccess GetSearchManagerAccess()
        {
            CDtDALVINIASearchManagerAccess dalviniaSearchManagerAccess = null;

            try
            {
                // Each call builds a new search manager wrapper around the engine's search
                // manager, tied to this instance.
                dalviniaSearchManagerAccess = new CDtDALVINIASearchManagerAccess(this.m_dalviniaDocument.GetSearchManager(), this);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return dalviniaSearchManagerAccess;
        }

        /// <summary>
        /// ドキュメント内にリーダー拡張機能付加情報が存在するかを確認します。
        /// </summary>
        /// <returns>存在する場合はTrue、存在しない場合はFalseが返る</returns>
        internal bool HasReaderExtension()
        {
            bool hasReaderExtension = false;
            try
            {
                // Any non-null reader extension object counts as present.
                if (this.m_dalviniaDocument.GetReaderExtension() != null)
                {
                    hasReaderExtension = true;
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return hasReaderExtension;
        }

        /// <summary>
        /// ドキュメント内に存在するリーダー拡張機能を削除する
        /// </summary>
        internal void RemoveReaderExtension()
        {
            try
            {
                // Removes the reader extension data from the open document.
                m_dalviniaDocument.RemoveReaderExtension();
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// ドキュメントの暗号化操作が可能かどうかを確認します。
        /// </summary>
        internal DtCanEncryptState CanEncryptOperation()
        {
            // None is returned if SupportCPDFLAPIException returns instead of throwing.
            DtCanEncryptState returnValue = DtCanEncryptState.None;
            try
            {
                // The state starts as OKCreate and is passed by ref, and the engine's
                // result is converted to the model's own enum.
                IwCanEncryptState permission = IwCanEncryptState.OKCreate;
                this.m_dalviniaDocument.CanEncryptOperation(ref permission);
                returnValue = CDtDALVINIAAccessCommon.ConvertToDtCanEncryptState(permission);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return returnValue;
        }
        #endregion

        /// <summary>
        /// 墨消し適用が可能かを確認します。
        /// </summary>
        /// <returns>適用が可能な場合true</returns>
        internal bool CanApplyBlottingOut()
        {
            bool returnValue = false;
            bool canRedact = false;
            bool canModify = false;

            try
            {
                this.m_dalviniaDocument.CanRedactOperation(ref canRedact, ref canModify);
                // Redaction can be applied only when the engine allows both redaction and
                // modification.
                returnValue = canRedact && canModify;
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return returnValue;
        }

        /// <summary>
        /// 墨消しを適用します。
        /// </summary>
        /// <returns>処理したページ一覧を返します。</returns>
        internal IList<int> ApplyRedactions()
        {
            List<int> processedPageList = null;
            int[] receivedProcessedPageList = null;

            try
            {
                try
                {
                    try
                    {
                        // Flags are written and all pages released before redaction, so no cached
                        // page wrapper refers to content the engine is about to change.
                        this.RefreshExistOutsideStickyNote();
                        this.clearPageAccessCache(true);

                        // The engine receives the range arguments 0 and -1 and fills
                        // receivedProcessedPageList through the ref argument.
                        this.m_dalviniaDocument.ApplyRedactions(0, -1, ref receivedProcessedPageList);
                    }
                    catch
                    {
                        // 失敗した場合は墨消し注釈を取り除く
                        this.clearRedactAnnotations();
                        throw;
                    }
                }
                finally
                {
                    // The undo manager is rebuilt after every attempt, whether or not it
                    // succeeded, so undo history ends at a redaction.
                    this.InitializeUndoManager();
                }
            }
            catch (CIwAPIException ex)
            {
                // With return code 21 the error is not reported, and the pages the engine listed
                // are returned, or null if it listed none. processedPageList is filled only in
                // this branch, so a call that ends with no exception returns null.
                if (ex._ReturnCode == 21)
                {
                    if (receivedProcessedPageList != null && receivedProcessedPageList.Length > 0)
                    {
                        processedPageList = new List<int>(receivedProcessedPageList);
                    }
                }
                else
                {
                    SupportCPDFLAPIException(ex);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return processedPageList;
        }

        /// <summary>
        /// 墨消しを解除します。
        /// </summary>
        /// <returns>解除しページ一覧を返します。</returns>
        internal IList<int> ClearRedactions()
        {
            IList<int> returnValue = null;
            try
            {
                // Delegates to clearRedactAnnotations, which removes every redaction annotation in
                // the document; engine errors from it go to SupportCPDFLAPIException.
                returnValue = this.clearRedactAnnotations();
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return returnValue;
        }

        /// <summary>
        /// ドロー処理中断用イベントを作成します。
        /// </summary>
        internal void InitializeDrawToMemoryCancelEvent(string i_discrimination)
        {
            // Any earlier event is dropped without calling Close before a new one is made.
            this.UninitializeDrawToMemoryCancelEvent(false);

            // The name joins a fixed prefix with the given discrimination value, so each document
            // instance gets its own named event that draw code can reach by name.
            this.m_drawToMemoryCancelEventName = "DrawToMemoryCancelEvent_ARL" + i_discrimination;

            // A named EventWaitHandle opens the existing event if one with this name already
            // exists, and the initial state argument does not reset an existing event; the Reset
            // that follows makes it unsignaled in both cases.
            this.m_drawToMemoryCancelEvent = new EventWaitHandle(false, EventResetMode.ManualReset, this.m_drawToMemoryCancelEventName);
            this.m_drawToMemoryCancelEvent.Reset();
        }

        /// <summary>
        /// ドロー処理中断用イベントを破棄します。
        /// </summary>
        internal void UninitializeDrawToMemoryCancelEvent(bool i_isClose)
        {
            if (this.m_drawToMemoryCancelEvent != null)
            {
                // The handle is closed only when asked. The reference and the name are cleared
                // whenever an event exists; with no event, the name is left as it is.
                if (i_isClose)
                {
                    this.m_drawToMemoryCancelEvent.Close();
                }
                this.m_drawToMemoryCancelEvent = null;
                this.m_drawToMemoryCancelEventName = string.Empty;
            }
        }
        /// <summary>
        /// Signals the named manual-reset event so that draws waiting on it can stop, gives other
        /// threads the interval set in CDtDALVINIAAccessCommon to see the signal, and then resets
        /// the event. The reset is in finally, so later draws are not cancelled by a signal left
        /// on.
        /// </summary>
        internal void CancelDrawToMemory()
        {
            if (this.m_drawToMemoryCancelEvent != null)
            {
                try
                {
                    this.m_drawToMemoryCancelEvent.Set();
                    Thread.Yield();
                    Thread.Sleep(CDtDALVINIAAccessCommon.INTERVAL_WAIT_CANCEL_DRAWING);
                }
                finally
                {
                    this.m_drawToMemoryCancelEvent.Reset();
                }
            }
        }

        /// <summary>
        /// 指定ページを指定した位置に移動させます。
        /// </summary>
        /// <param name="i_fromPageNumber">移動させるページ番号</param>
        /// <param name="i_toPageNumber">指定する後ページ番号</param>
        internal void MovePage(int i_fromPageNumber, int i_toPageNumber)
        {
            try
            {
                // The engine call takes the target page, the source page and a count of 1, in that
                // order. The cache is then moved from the source index to the target index so
                // cached wrappers match the new order.
                this.m_dalviniaDocument.MovePages(i_toPageNumber, i_fromPageNumber, 1);
                this.m_dalviniaPageAccessCache.MoveCache(i_fromPageNumber, i_toPageNumber);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// ドキュメントから指定ページを削除する。
        /// </summary>
        /// <param name="i_pageNumber">削除するページ番号</param>
        internal void DeletePage(int i_pageNumber)
        {
            try
            {
                // Only a page that is in the cache is released and dropped from it before
                // deletion; pages never acquired go straight to DeletePages.
                if (this.m_dalviniaPageAccessCache.ContainsKey(i_pageNumber))
                {
                    this.m_dalviniaDocument.ReleasePage(i_pageNumber);
                    this.m_dalviniaPageAccessCache.DeleteCache(i_pageNumber);
                }
                // The same index is passed as both range ends to delete a single page.
                this.m_dalviniaDocument.DeletePages(i_pageNumber, i_pageNumber);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// ドキュメントから指定範囲のページを削除する。
        /// </summary>
        /// <param name="i_startIndex">削除範囲の開始ページ。</param>
        /// <param name="i_endIndex">削除範囲の終了ページ。</param>
        internal void DeletePages(int i_startIndex, int i_endIndex)
        {
            try
            {
                // Walks the range from the end back to the start and releases each cached page in
                // it; for example, start 2 and end 4 checks pages 4, 3 and 2.
                for (int pageCntBuf = i_endIndex; i_startIndex <= pageCntBuf; pageCntBuf--)
                {
                    if (this.m_dalviniaPageAccessCache.ContainsKey(pageCntBuf))
                    {
                        this.m_dalviniaDocument.ReleasePage(pageCntBuf);
                        this.m_dalviniaPageAccessCache.DeleteCache(pageCntBuf);
                    }
                }
                // Both range ends are passed as given; DeletePage uses the same call with equal
                // ends for one page.
                this.m_dalviniaDocument.DeletePages(i_startIndex, i_endIndex);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 白紙ページをドキュメントの最後に挿入する。
        /// </summary>
        /// <param name="i_pageWidth">生成する白紙ページ幅。</param>
        /// <param name="i_pageHeight">生成する白紙ページ高さ。</param>
        /// <return>
        /// 生成したIndexが返る。挿入できないときは-1。
        /// </return>
        internal int InsertWhitePage(double i_pageWidth, double i_pageHeight)
        {
            int insertPage = -1;
            try
            {
                IW_DALVINIA_FIXED width = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_pageWidth);
                IW_DALVINIA_FIXED height = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_pageHeight);

                // The page count taken before insertion is both the position and the result; for
                // example, with five pages the white page is inserted after index 4 and 5 is
                // returned.
                insertPage = this.m_dalviniaDocument.GetNumPages();

                // Sizes are turned into fixed-point values first. An empty document passes -1 as
                // the page to insert after.
                this.m_dalviniaDocument.InsertWhitePage(insertPage - 1, width, height);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return insertPage;
        }

        /// <summary>
        /// ドキュメントの最後にページを挿入します。
        /// </summary>
        /// <param name="i_documentPath">挿入するPDFのファイルパス</param>
        [SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes")]
        internal IList<int> InsertPage(string i_documentPath)
        {
            List<int> returnPageList = null;

            try
            {
                // These flags record how far set-up got, so the finally block closes and deletes
                // only what was really opened or created.
                bool isFileOpened = false;
                bool isFileCreated = false;
                CIwDALVINIADocument insertDocument = null;

                try
                {
                    // The source document is created on the same engine thread as m_dalviniaDocument.
                    insertDocument = new CIwDALVINIADocument(this.m_dalviniaDocument.Thread);
                    insertDocument.CreateDALVINIADocument();
                    isFileCreated = true;

                    // The source file is opened plainly, with no password.
                    insertDocument.Open(i_documentPath, ACQUIRE_MODE);
                    isFileOpened = true;

                    int insertPageNumber = insertDocument.GetNumPages();
                    int allPageNumber = this.GetAllPageNumber();

                    // All source pages are inserted after the last page of this document; for
                    // example, ten existing pages and three source pages give new indexes 10, 11
                    // and 12.
                    this.m_dalviniaDocument.InsertPages(allPageNumber - 1, insertDocument, 0, insertPageNumber, false, INSERT_PAGE_MODE, null);

                    returnPageList = new List<int>();
                    for (int pageIndex = 0; pageIndex < insertPageNumber; pageIndex++)
                    {
                        int insertPage = allPageNumber + pageIndex;
                        returnPageList.Add(insertPage);
                    }
                }
                finally
                {
                    // Clean-up runs in order: close, then delete, then dispose. Dispose sits in an
                    // inner finally, so the instance is disposed even if close or delete throws.
                    try
                    {
                        if (isFileOpened)
                        {
                            insertDocument.Close();
                        }

                        if (isFileCreated)
                        {
                            insertDocument.DeleteDALVINIADocument();
                        }
                    }
                    finally
                    {
                        if (insertDocument != null)
                        {
                            insertDocument.Dispose();
                            insertDocument = null;
                        }
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return returnPageList;
        }

        /// <summary>
        /// ドキュメントの最後にページを挿入します。
        /// </summary>
        /// <param name="i_pageNumber">コピーするページ番号</param>
        public int CopyPage(int i_pageNumber)
        {
            int returnPage = -1;

            try
            {
                // コピーする前の枚数を取得し、末尾のページ番号を取得する。
                returnPage = this.GetAllPageNumber();

                // The document is its own source, so one copy of the page is appended. With five
                // pages, copying page 2 adds a page at index 5, and 5 is returned.
                this.m_dalviniaDocument.InsertPages(returnPage - 1, this.m_dalviniaDocument, i_pageNumber, 1, false, INSERT_PAGE_MODE, null);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return returnPage;
        }

        /// <summary>
        /// ドキュメントの最後にページを挿入します。
        /// </summary>
        /// <param name="i_insertDocument">挿入するドキュメントのインスタンス。</param>
        /// <param name="i_startInsertPageNumber">挿入するページを取得する際の挿入ページ開始番号。</param>
        /// <param name="i_insertPageNum">挿入するページ数。</param>
        /// <param name="i_insertMode">挿入モード。</param>
        /// <param name="i_isChangeToStamp">スタンプへ変換するかどうか</param>
        internal IList<int> InsertPage(CIwDALVINIADocument i_insertDocument, int i_startInsertPageNumber, int i_insertPageNum, IwInsertPagesMode i_insertMode, bool i_isChangeToStamp)
        {
            IList<int> returnPageList = null;

            CIwDALVINIADocument insertDocument = null;
            try
            {
                insertDocument = i_insertDocument;

                // 同一スレッドかどうかのチェック
                if (!Object.ReferenceEquals(this.m_dalviniaDocument.Thread, insertDocument.Thread))
                {
                    // The engine needs both documents to share one synchronous thread; passing a
                    // document created on another thread ends here with ArgumentException, which
                    // the general handler logs and rethrows.
                    throw new ArgumentException("i_insertDocumentインスタンスがm_dalviniaDocumentインスタンスと同スレッドで作成されていません");
                }

                if (i_insertDocument == null)
                {
                    throw new ArgumentNullException("i_insertDocument");
                }

                // The start must lie in 0 to n-1, the count in 1 to n, and start plus count must
                // not pass n. For example, with n = 5, start 3 and count 3 give 6 > 5 and fail the
                // last check.
                if (i_startInsertPageNumber < 0 || i_insertDocument.GetNumPages() <= i_startInsertPageNumber)
                {
                    throw new ArgumentOutOfRangeException("i_startInsertPageNumber", "i_startInsertPageNumberの値が負か、挿入枚数の総数以上になっています");
                }

                if (i_insertPageNum <= 0 || i_insertDocument.GetNumPages() < i_insertPageNum)
                {
                    throw new ArgumentOutOfRangeException("i_insertPageNum", "i_insertPageNumの値が0以下か、挿入枚数の総数を超えています");
                }

                if (i_insertDocument.GetNumPages() < i_startInsertPageNumber + i_insertPageNum)
                {
                    throw new InvalidOperationException("ページ挿入の終了地点が、ドキュメントの総数を超えています");
                }

                // コピーする前の枚数を取得し、末尾のページ番号を取得する。
                int insertPage = this.GetAllPageNumber();

                // This overload passes the caller's insert mode and the stamp conversion flag
                // through to the engine.
                this.m_dalviniaDocument.InsertPages(insertPage - 1, insertDocument, i_startInsertPageNumber, i_insertPageNum, false, i_insertMode, null, i_isChangeToStamp);

                returnPageList = new List<int>();
                // The returned indexes follow the old page count; for example, eight existing
                // pages and count 2 give 8 and 9.
                for (int pageIndex = 0; pageIndex < i_insertPageNum; pageIndex++)
                {
                    int travelPage = insertPage + pageIndex;
                    returnPageList.Add(travelPage);
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return returnPageList;
        }

        /// <summary>
        /// ドキュメントの最後に画像ページを挿入します。
        /// </summary>
        /// <param name="i_imageFilePath">挿入する画像名を含むフルパス</param>
        /// <param name="i_filterType">画像の補間方法</param>
        /// <param name="i_factor">ページの大きさに対する、画像の大きさの倍率(%単位)</param>
        internal IList<int> InsertImage(string i_imageFilePath, IwFilterType i_filterType, int i_factor)
        {
            // Using the current page count as the position appends the image pages at the end.
            int insertPageAfter = this.GetAllPageNumber();
            return this.InsertImage(insertPageAfter, i_imageFilePath, i_filterType, i_factor);
        }

        /// <summary>
        /// ドキュメントの指定位置に画像ページを挿入します。
        /// </summary>
        /// <param name="i_insertPageAfter">挿入するページ番号</param>
        /// <param name="i_imageFilePath">挿入する画像名を含むフルパス</param>
        /// <param name="i_filterType">画像の補間方法</param>
        /// <param name="i_factor">ページの大きさに対する、画像の大きさの倍率(%単位)</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal IList<int> InsertImage(int i_insertPageAfter, string i_imageFilePath, IwFilterType i_filterType, int i_factor)
        {
            IList<int> returnPageList = null;

            try
            {
                // A null or empty path is rejected with ArgumentNullException before the file is
                // looked at.
                if (String.IsNullOrEmpty(i_imageFilePath))
                {
                    throw new ArgumentNullException("i_imageFilePath");
                }

                // 倍率が1～100以外のとき
                if (100 < i_factor || i_factor < 1)
                {
                    throw new InvalidOperationException("i_factorの値が、適切な範囲を超えています");
                }

                // 画像指定できないファイル形式のとき
                string imageFilePathExtension = Path.GetExtension(i_imageFilePath);
                // The extension check ignores case, so photo.JPG and scan.Tif pass, while .png or
                // a path without an extension is rejected.
                if (String.Compare(imageFilePathExtension, ".jpg", StringComparison.CurrentCultureIgnoreCase) != 0 &&
                    String.Compare(imageFilePathExtension, ".jpeg", StringComparison.CurrentCultureIgnoreCase) != 0 &&
                    String.Compare(imageFilePathExtension, ".bmp", StringComparison.CurrentCultureIgnoreCase) != 0 &&
                    String.Compare(imageFilePathExtension, ".tiff", StringComparison.CurrentCultureIgnoreCase) != 0 &&
                    String.Compare(imageFilePathExtension, ".tif", StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    throw new InvalidOperationException("対応したファイル形式ではありません");
                }

                int insertPage = i_insertPageAfter;

                int insertPageCount = 0;

                // The engine inserts after index i_insertPageAfter - 1 and reports through
                // insertPageCount how many pages it created, which may be more than one for a
                // single image file.
                this.m_dalviniaDocument.InsertImagePage(insertPage - 1, i_imageFilePath, i_filterType, i_factor, false, ref insertPageCount);

                returnPageList = new List<int>();
                // The list counts up from the insert position; for example, position 4 with two
                // created pages gives 4 and 5.
                for (int pageIndex = 0; pageIndex < insertPageCount; pageIndex++)
                {
                    int travelPage = insertPage + pageIndex;
                    returnPageList.Add(travelPage);
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return returnPageList;
        }

        /// <summary>
        /// 文書情報のタイトル、著者、キーワード等を追加する
        /// </summary>
        /// <param name="i_infoKey">情報設定キー</param>
        /// <param name="i_infoValue">情報値</param>
        internal void SetInfo(string i_infoKey, string i_infoValue)
        {
            try
            {
                // The value is always written with Unicode encoding.
                this.m_dalviniaDocument.SetInfo(i_infoKey, i_infoValue, IwEncodingType.Unicode);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 文書情報のタイトル、著者、キーワード等を取得する
        /// </summary>
        /// <param name="i_infoKey">情報設定キー</param>
        /// <returns>情報値</returns>
        internal string GetInfo(string i_infoKey)
        {
            string infoValue = null;

            try
            {
                // Null is returned if SupportCPDFLAPIException returns instead of throwing.
                infoValue = this.m_dalviniaDocument.GetInfo(i_infoKey);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return infoValue;
        }

        /// <summary>
        /// 暗号化・権限を設定を実行する
        /// </summary>
        /// <param name="i_encryptionLevel">暗号化強度</param>
        /// <param name="i_userPassword">ユーザーパスワード</param>
        /// <param name="i_ownerPassword">オーナーパスワード</param>
        /// <param name="i_permissionValue">ユーザー権限</param>
        internal void CreateEncryption(IwEncryptionLevel i_encryptionLevel, string i_userPassword, string i_ownerPassword, IwPermissionFlag i_permissionValue)
        {
            try
            {
                // Any existing encryption is removed first, which needs owner authority through
                // the stored password; new encryption then covers all contents.
                this.RemoveEncryption();
                this.m_dalviniaDocument.CreateEncryption(i_encryptionLevel, i_userPassword, i_ownerPassword, i_permissionValue, IwEncryptionContentsFlag.EncryptionContentsAll);
                // The owner password is kept when one is given, otherwise the user password, so
                // later saves and reopens use the password that gives the highest authority
                // available.
                if (i_ownerPassword != null)
                {
                    this.m_password = i_ownerPassword;
                }
                else
                {
                    this.m_password = i_userPassword;
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 既に設定されている暗号化・権限を削除する
        /// </summary>
        internal void RemoveEncryption()
        {
            try
            {
                CDtDALVINIAEncryptionAccess dalviniaEncryptionAccess = new CDtDALVINIAEncryptionAccess(this.m_dalviniaDocument.GetEncryption(), this);
                // Does nothing when there is no encryption. Otherwise it promotes with the stored
                // password only when the file needs an owner password, and with null otherwise.
                if (dalviniaEncryptionAccess.IsEncryptionExists())
                {
                    string convertPassword = null;
                    if (dalviniaEncryptionAccess.IsNeededOwnerPassWord())
                    {
                        // ユーザー・オーナーパスワードあるファイルについては、オーナーパスワードで昇格する。
                        convertPassword = this.m_password;
                    }

                    dalviniaEncryptionAccess.ChangeToOwnerAuthority(convertPassword);
                    this.m_dalviniaDocument.RemoveEncryption();
                    // The stored password is cleared once encryption is gone, so IsOpenedSecure
                    // reports false.
                    this.m_password = null;
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// オーナー権限に昇格を行います。
        /// </summary>
        /// <param name="i_ownerPassword">security_removeを行うオーナーパスワード</param>
        internal void ChangeToOwnerAuthority(string i_ownerPassword)
        {
            try
            {
                CDtDALVINIAEncryptionAccess dalviniaEncryptionAccess = new CDtDALVINIAEncryptionAccess(this.m_dalviniaDocument.GetEncryption(), this);
                // Does nothing under owner authority already, so neither the version nor the
                // stored password changes in that case.
                if (!dalviniaEncryptionAccess.IsOwnerAuthority())
                {
                    dalviniaEncryptionAccess.ChangeToOwnerAuthority(i_ownerPassword);
                    // 古いバージョンのままだと編集できないため補正する
                    this.correctPDFVersion();
                    // The password is stored only after promotion and the version correction
                    // succeed.
                    this.m_password = i_ownerPassword;
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 指定したページに注釈が存在しているかを確認します。
        /// </summary>
        /// <param name="i_pageNumberList">処理を行うページ番号一覧</param>
        /// <returns>存在していればTrue、していなければFalseを返す。</returns>
        internal bool HasAnnotation(IList<int> i_pageNumberList)
        {
            bool hasAnnotation = false;
            try
            {
                // Pages are visited in list order, and each is loaded into the cache; the search
                // stops at the first page holding an annotation of a type the page wrapper
                // accepts.
                foreach (int i_pageNumber in i_pageNumberList)
                {
                    CDtDALVINIAPageAccess dalviniaPageAccess = this.GetPage(i_pageNumber);
                    uint objectNumber = dalviniaPageAccess.GetAnnotationObjectNumber();
                    for (uint objectIndex = 0; objectIndex < objectNumber; objectIndex++)
                    {
                        if (dalviniaPageAccess.IsValidAnnotationType(objectIndex))
                        {
                            hasAnnotation = true;
                            break;
                        }
                    }
                    // 1ページでも存在していたら、ループをやめる
                    if (hasAnnotation)
                    {
                        break;
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return hasAnnotation;
        }

        /// <summary>
        /// 指定したページからテキスト情報を取得します。
        /// </summary>
        /// <param name="i_pageNumberList">テキスト情報を探すページ番号</param>
        /// <returns>指定したページのテキスト情報リストを返します。</returns>
        internal StringCollection GetTextList(IList<int> i_pageNumberList)
        {
            StringCollection returnData = new StringCollection();
            try
            {
                DtDataExclusion exclusionFlag = DtDataExclusion.None;
                // Without owner authority, the flag asks annotation analysis to leave out data
                // that needs owner authority.
                if (!this.GetEncryption().IsOwnerAuthority())
                {
                    exclusionFlag |= DtDataExclusion.NeedOwnerAuthority;
                }

                foreach (int i_pageNumber in i_pageNumberList)
                {
                    CDtDALVINIAPageAccess dalviniaPageAccess = this.GetPage(i_pageNumber);
                    IList<CDtAbstractAnnotationInfo> annotationInfoList = new List<CDtAbstractAnnotationInfo>();
                    // Each annotation of the page is loaded by index and analyzed; those that give
                    // no info are skipped.
                    for (uint objectNumber = dalviniaPageAccess.GetAnnotationObjectNumber(), objectIndex = 0; objectIndex < objectNumber; objectIndex++)
                    {
                        CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = dalviniaPageAccess.LoadAnnotationIndex(objectIndex);
                        CDtAbstractAnnotationInfo annotationInfo = dalviniaPageAccess.AnalyzeAllAnnotationInfo(dalviniaAnnotationAccess, exclusionFlag);
                        if (annotationInfo != null)
                        {
                            annotationInfoList.Add(annotationInfo);
                        }
                    }
                    // Text from each page is appended in the order of the page list.
                    foreach (string i_text in CDtDataConvertCommon.ExtractAnnotationText(annotationInfoList))
                    {
                        returnData.Add(i_text);
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return returnData;
        }

        /// <summary>
        /// ページの手動更新設定を切り替えます。
        /// </summary>
        /// <param name="i_pageNumberList">処理を行うページ一覧</param>
        /// <param name="i_updatePageContentsByManual">trueの場合、手動更新を設定する</param>
        internal void SetManualUpdate(IList<int> i_pageNumberList, bool i_updatePageContentsByManual)
        {
            try
            {
                if (i_pageNumberList == null)
                {
                    throw new ArgumentNullException("i_pageNumberList");
                }

                foreach (int i_pageNumber in i_pageNumberList)
                {
                    CDtDALVINIAPageAccess dalviniaPageAccess = this.GetPage(i_pageNumber);
                    // A null page wrapper is skipped; this can happen for a negative page number
                    // when no page is current.
                    if (dalviniaPageAccess != null)
                    {
                        dalviniaPageAccess.SetManualUpdate(i_updatePageContentsByManual);
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// ページのコンテンツ更新を行います。
        /// </summary>
        /// <param name="i_pageNumberList">処理を行うページ一覧</param>
        internal void UpdatePageContents(IList<int> i_pageNumberList)
        {
            try
            {
                if (i_pageNumberList == null)
                {
                    throw new ArgumentNullException("i_pageNumberList");
                }

                foreach (int i_pageNumber in i_pageNumberList)
                {
                    CDtDALVINIAPageAccess dalviniaPageAccess = this.GetPage(i_pageNumber);
                    // Pages with no wrapper are skipped, as in SetManualUpdate.
                    if (dalviniaPageAccess != null)
                    {
                        dalviniaPageAccess.UpdatePageContents();
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the undo manager has not been initialized, rather
        /// than returning false, and it is not wrapped in the usual engine error handling.
        /// </summary>
        internal bool HasCopiedData()
        {
            if (this.m_dalviniaUndoManagerAccess == null)
            {
                throw new InvalidOperationException("UndoManagerが初期化されていません.");
            }

            return this.m_dalviniaUndoManagerAccess.HasCopiedData();
        }

        /// <summary>
        /// PDF/Aのバージョンを取得する
        /// </summary>
        internal IwPdfAVersion GetPdfAVersion()
        {
            var returnValue = default(IwPdfAVersion);
            try
            {
                // The nullable starts with the enum's default value; if the engine sets it to
                // null, that default is returned.
                IwPdfAVersion? pdfaVersion = new IwPdfAVersion?(default(IwPdfAVersion));
                string identifier = String.Empty;

                this.m_dalviniaDocument.GetPdfAVersion(ref pdfaVersion, ref identifier);

                if (pdfaVersion != null)
                {
                    returnValue = pdfaVersion.Value;
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return returnValue;
        }

        /// <summary>
        /// PDF/Aの情報を削除する
        /// </summary>
        internal void RemovePDFAInfo()
        {
            try
            {
                // Removes the PDF/A identification data from the document.
                this.m_dalviniaDocument.RemovePDFAInfo();
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 画像一枚で画面いっぱいに表示されることを検出し、そのページを返す
        /// </summary>
        internal int[] GetMonolithicImagePage(CIwMonolithicImageOption i_option)
        {
            int[] returnValue = null;

            try
            {
                // Null is returned if SupportCPDFLAPIException returns instead of throwing.
                returnValue = this.m_dalviniaDocument.GetMonolithicImagePage(i_option);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return returnValue;
        }

        /// <summary>
        /// 指定ページの指定個数の画像情報を取得する
        /// </summary>
        /// <param name="i_startPage">取得するページ</param>
        /// <param name="i_endPage">取得するページ範囲</param>
        /// <param name="i_maxLimit">取得する上限数</param>
        internal CIwDALVINIAImageInfo[] GetImageInfo(int i_startPage, int i_endPage, int i_maxLimit)
        {
            CIwDALVINIAImageInfo[] imageInfo = null;

            try
            {
                // The information is held by the engine for the given page range; ReleaseImageInfo
                // with the same range frees it.
                imageInfo = this.m_dalviniaDocument.GetImageInfo(i_startPage, i_endPage, i_maxLimit);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return imageInfo;
        }

        /// <summary>
        /// GetImageInfoで取得した情報を解放する
        /// </summary>
        /// <param name="i_startPage">解放するページ</param>
        /// <param name="i_endPage">解放するページ範囲</param>
        internal void ReleaseImageInfo(int i_startPage, int i_endPage)
        {
            try
            {
                // Frees the engine-side image information for a range that GetImageInfo requested
                // before.
                this.m_dalviniaDocument.ReleaseImageInfo(i_startPage, i_endPage);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 指定したページ・リソース（画像）のデータを取得します
        /// </summary>
        /// <param name="i_pageNumber">ページインデックス</param>
        /// <param name="i_resourceName">リソースの名称</param>
        /// <param name="o_imageFormat">出力先の画像フォーマット</param>
        /// <param name="o_outputData">出力画像データ</param>
        internal void GetImageResource(int i_pageNumber, string i_resourceName, ref IwImageFormat o_imageFormat, ref byte[] o_outputData)
        {
            try
            {
                // The engine fills in both the format and the data through the ref arguments.
                this.m_dalviniaDocument.GetImageResource(i_pageNumber, i_resourceName, ref o_imageFormat, ref o_outputData);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 指定ページの指定リソース（画像）の圧縮方式を変更する
        /// </summary>
        /// <param name="i_pageNumber">ページインデックス</param>
        /// <param name="i_resourceName">リソースの名称</param>
        /// <param name="i_imageFormat">入力する画像データの画像フォーマット</param>
        /// <param name="i_inputData">入力画像データ</param>
        /// <param name="i_inputDataLength">入力データ 配列長</param>
        /// <param name="i_replaceShared">共有画像要素の更新を行うかどうかの指定</param>
        internal void ReplaceImage(int i_pageNumber, string i_resourceName, IwImageFormat i_imageFormat, IntPtr i_inputData, int i_inputDataLength, bool i_replaceShared)
        {
            try
            {
                // The pointer and its length go straight to the engine, so the caller's memory
                // must stay valid for this call.
                this.m_dalviniaDocument.ReplaceImage(i_pageNumber, i_resourceName, i_imageFormat, i_inputData, i_inputDataLength, i_replaceShared);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// レイヤー実体を作成する
        /// </summary>
        /// <param name="i_optionalContentData">オプショナルコンテンツの作成更新のための情報</param>
        /// <returns>作成したレイヤの情報が返る。</returns>
        internal CIwDALVINIAOptionalContent CreateOptionalContent(CIwOptionalContentData i_optionalContentData)
        {
            CIwDALVINIAOptionalContent returnValue = null;
            try
            {
                // Null is returned if SupportCPDFLAPIException returns instead of throwing.
                returnValue = this.m_dalviniaDocument.CreateOptionalContent(i_optionalContentData);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return returnValue;
        }

        /// <summary>
        /// オプション付箋の存在フラグを更新する
        /// </summary>
        internal void RefreshExistOutsideStickyNote()
        {
            try
            {
                // Every page from 0 to the page count is loaded into the cache, and its outside
                // sticky note flag is recomputed and written.
                int pageCount = this.GetAllPageNumber();
                for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
                {
                    CDtDALVINIAPageAccess pageAccess = this.GetPage(pageIndex);
                    // The page's existence check is called with true, and the result is turned
                    // into Exist or NotExist before it is cached and written into the page.
                    DtAnnotationExist isExist = (pageAccess.GetExistOutsideStickyNoteAnnotation(true) == true) ? DtAnnotationExist.Exist : DtAnnotationExist.NotExist;
                    pageAccess.SetExistOutsideStickyNoteCache(isExist);
                    pageAccess.WriteExistOutsideStickyNoteCache();
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// PDFのバージョンを取得する
        /// </summary>
        /// <returns>PDFのバージョン</returns>
        private IwPdfVersion getPDFVersion()
        {
            // Starts from -1 cast to IwPdfVersion; that value is returned unchanged if the engine
            // error is passed on without throwing.
            IwPdfVersion pdfVersion = (IwPdfVersion)(-1);
            try
            {
                IwPdfVersion? cpdflVersion = new IwPdfVersion?((IwPdfVersion)(-1));
                string identifer = null;
                this.m_dalviniaDocument.GetPdfVersion(ref cpdflVersion, ref identifer);
                // If the engine sets the nullable to null, reading Value throws
                // InvalidOperationException, which the general handler logs and rethrows.
                pdfVersion = cpdflVersion.Value;
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return pdfVersion;
        }

        /// <summary>
        /// PDFバージョンを設定する
        /// </summary>
        /// <param name="i_pdfVersion">指定するPDFのバージョン</param>
        private void setPDFVersion(IwPdfVersion i_pdfVersion)
        {
            try
            {
                // Writes the version without clearing the edited flag; correctPDFVersion does that
                // right after.
                this.m_dalviniaDocument.SetPdfVersion(i_pdfVersion);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 古いPDFバージョンを1.6に補正する。
        /// </summary>
        private void correctPDFVersion()
        {
            try
            {
                IwPdfVersion tmpCpdflPdfVersion = this.getPDFVersion();
                // The bounds are compared as integers on the enum values, so versions from
                // Version1_0 up to but not including Version1_6 are raised; for example, 1.4
                // becomes 1.6, while 1.6 and later stay as they are.
                if ((int)tmpCpdflPdfVersion >= (int)IwPdfVersion.Version1_0 &&
                    (int)tmpCpdflPdfVersion < (int)IwPdfVersion.Version1_6)
                {
                    this.setPDFVersion(IwPdfVersion.Version1_6);
                    // Clears the edited flag so that the version change alone does not mark the
                    // document as edited.
                    this.m_dalviniaDocument.ResetEditedFlag();
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 対象ドキュメントの暗号化状態を確認する。
        /// </summary>
        /// <returns>ファイルの開き状態（暗号化状態）の情報を返す。</returns>
        private OpenFileInfo checkOpenAuthority()
        {
            // Stays TypeNormal for files without encryption.
            OpenFileInfo returnValue = OpenFileInfo.TypeNormal;   // デフォルトはパスワード不要で開いたファイルにしておく

            try
            {
                CDtDALVINIAEncryptionAccess encryptionAccess = new CDtDALVINIAEncryptionAccess(this.m_dalviniaDocument.GetEncryption(), this);
                if (encryptionAccess.IsEncryptionExists())
                {
                    bool needsOwnerPassWord = encryptionAccess.IsNeededOwnerPassWord();
                    bool needsUserPassword = encryptionAccess.IsNeededUserPassword();
                    // An owner password need combined with a user password need gives
                    // NeedUserAndOwnerPassword; owner only gives NeedOwnerPassword; user only
                    // gives NeedUserPassword.
                    if (needsOwnerPassWord)
                    {
                        if (needsUserPassword)
                        {
                            returnValue = OpenFileInfo.NeedUserAndOwnerPassword;
                        }
                        else
                        {
                            returnValue = OpenFileInfo.NeedOwnerPassword;
                        }
                    }
                    else if (needsUserPassword)
                    {
                        returnValue = OpenFileInfo.NeedUserPassword;
                    }
                    else
                    {
                        // Encryption with no password needed is promoted to owner authority with a
                        // null password, so FileOpen gets owner authority for such files without a
                        // password.
                        encryptionAccess.ChangeToOwnerAuthority(null);
                        returnValue = OpenFileInfo.TypeNormal;
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return returnValue;
        }

        /// <summary>
        /// ドキュメントのパスワードをオーナー権限へと昇格を行います。
        /// </summary>
        /// <param name="i_password">オーナー権限に昇格するためのパスワード。</param>
        private void promotedToOwnerAuthority(string i_password)
        {
            try
            {
                // The no-password case is already promoted inside checkOpenAuthority and returns
                // TypeNormal, so only the three password states go on to promotion.
                OpenFileInfo openResult = this.checkOpenAuthority();

                if (OpenFileInfo.NeedUserPassword == openResult ||    // ユーザーパスワードのみ
                    OpenFileInfo.NeedOwnerPassword == openResult ||   // オーナーパスワードのみ
                    OpenFileInfo.NeedUserAndOwnerPassword == openResult)       // 両方のパスワードがかかっている場合
                {

                    // A fresh wrapper reads the encryption state again after checkOpenAuthority.
                    CDtDALVINIAEncryptionAccess dalviniaEncryptionAccess = new CDtDALVINIAEncryptionAccess(this.m_dalviniaDocument.GetEncryption(), this);

                    string convertPassword = null;
                    // The caller's password is used when an owner password is needed or only file
                    // attachments are encrypted; in every other case null is passed to the
                    // promotion.
                    if (dalviniaEncryptionAccess.IsNeededOwnerPassWord())
                    {
                        // ユーザー権限、ドキュメントオープン権限てある場合、オーナーは共に上書きされないため対応する
                        convertPassword = i_password;
                    }
                    else if (dalviniaEncryptionAccess.IsEncryptionContentsOnlyFileAttachments())
                    {
                        // ドキュメントオープン権限だけしかない場合、オーナーしか上記の操作ができないため対応する
                        convertPassword = i_password;
                    }

                    dalviniaEncryptionAccess.ChangeToOwnerAuthority(convertPassword);
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// page_releaseしページキャッシュをクリアします。
        /// </summary>
        private void clearPageAccessCache(bool i_releasePage)
        {
            try
            {
                // Pages are released only when asked and an engine document exists. Open and
                // signing pass false; save, close and redaction pass true.
                if (i_releasePage && this.m_dalviniaDocument != null)
                {
                    foreach (int key in this.m_dalviniaPageAccessCache.Keys)
                    {
                        this.m_dalviniaDocument.ReleasePage(key);
                    }
                }

                // The current page and the cache are cleared whether or not pages were released.
                this.m_dalviniaPageAccess = null;
                this.m_dalviniaPageAccessCache.Clear();
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 墨消しを解除します。
        /// 解除したページ番号を返します。
        /// </summary>
        private IList<int> clearRedactAnnotations()
        {
            IList<int> returnValue = new List<int>();
            // Has no error handling of its own, so exceptions reach the caller: ApplyRedactions,
            // or ClearRedactions, which passes engine errors to SupportCPDFLAPIException.
            int docCnt = this.m_dalviniaDocument.GetNumPages();
            for (int pageCnt = 0; pageCnt < docCnt; pageCnt++)
            {
                // Each page is loaded through the cache and becomes current, so after the loop the
                // last page of the document is the current page.
                this.LoadPage(pageCnt);
                uint numAnnot = this.m_dalviniaPageAccess.GetAnnotationObjectNumber();
                List<uint> objIdList = new List<uint>();
                for (uint objIndex = 0; objIndex < numAnnot; objIndex++)
                {
                    CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = this.m_dalviniaPageAccess.LoadAnnotationIndex(objIndex);
                    // Only redaction annotations are collected, by ID, so that each page needs
                    // just one remove call.
                    if (dalviniaAnnotationAccess.GetAnnotationType() == IwAnnotationType.AnnotationRedact)
                    {
                        objIdList.Add(dalviniaAnnotationAccess.GetAnnotationID());
                    }
                }
                // Pages with no redaction annotations are skipped; for example, redactions on
                // pages 1 and 3 return 1 and 3.
                if (objIdList.Count > 0)
                {
                    this.m_dalviniaPageAccess.RemoveAnnotation(objIdList);
                    returnValue.Add(pageCnt);
                }
            }

            return returnValue;
        }
    }
}
