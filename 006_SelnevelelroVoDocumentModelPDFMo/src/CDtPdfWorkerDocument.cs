/*
 * Wraps a CDtDALVINIADocumentAccess bound to the Thread of a ThreadManaged CIwDALVINIADocument and
 * offers document operations on it: create or open, close, correct, page count, image-page
 * insertion, page deletion, page size, and encryption and certification queries. The parameterless
 * constructor creates and owns its engine document. The other constructor borrows a caller's
 * document and never disposes it. m_hasDocument records whether a document is open: Create and
 * Open close any open one first, and the query and edit methods throw InvalidOperationException
 * until one is open. After Dispose, each of these methods throws ObjectDisposedException.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using System;
    using System.Collections.Generic;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;

    /// <summary>
    /// 別スレッドで動作するPDFL管理クラス。
    /// </summary>
    public class CDtPdfWorkerDocument : IDisposable
    {
        /// <summary>
        /// ログの出力クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPdfWorkerDocument";

        /// <summary>
        /// ディスポーズ済かどうか。
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// PDFL操作の管理オブジェクト。
        /// </summary>
        private CDtDALVINIADocumentAccess m_document = null;

        /// <summary>
        /// PDFLドキュメントを開いているかどうか。
        /// </summary>
        private bool m_hasDocument = false;

        /// <summary>
        /// CNPLドキュメント。
        /// </summary>
        private CIwDALVINIADocument m_temporaryDalviniaDocument = null;

        /// <summary>
        /// 原紙のオブジェクトを取得します。
        /// このオブジェクトにアクセスするには、
        /// WorkerDocumentオブジェクトを利用している同じスレッドから
        /// アクセスしなければなりません。
        /// </summary>
        public object DocumentObject
        {
            // Returns the CDtDALVINIADocumentAccess, not the engine document, and null after Dispose.
            get { return this.m_document; }
        }

        /// <summary>
        /// コンストラクタ。
        /// かならずDisposeを実行してください(using系を使用した場合は自動で実行されます)。
        /// </summary>
        internal CDtPdfWorkerDocument()
        {
            // メソッド名取得
            string funcName = "CDtPdfWorkerDocument." + CIwLogger.GetMethodName(".ctor");

            // This constructor owns m_temporaryDalviniaDocument. It must exist before StartCPDFL
            // because its Thread is handed over, and Dispose releases it after m_document.
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(funcName);

                // スレッド単位でPdflをスタートさせ、それをスレッドに紐づける。
                this.m_temporaryDalviniaDocument = new CIwDALVINIADocument();
                // m_document is created only after the engine document exists, because StartCPDFL
                // needs that document's Thread.
                this.m_document = new CDtDALVINIADocumentAccess();
                // Binds m_document to the Thread of the document just created. The borrowing
                // constructor does the same with a caller's document.
                this.m_document.StartCPDFL(this.m_temporaryDalviniaDocument.Thread);
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// このクラスは、スレッド対応型エンジンの原紙を受け取ります。
        /// </summary>
        /// <param name="i_baseDocument">スレッド対応型エンジンの原紙</param>
        internal CDtPdfWorkerDocument(object i_baseDocument)
        {
            // Unlike the parameterless constructor, this one catches, logs and rethrows failures
            // from the cast and from StartCPDFL.
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtPdfWorkerDocument.CDtPdfWorkerDocument",
                    "Argument1 = {0}",
                    i_baseDocument);

                // The base document must be the ThreadManaged CIwDALVINIADocument. It is only
                // borrowed: m_temporaryDalviniaDocument stays null, so Dispose never disposes it and
                // the caller keeps ownership.
                CIwDALVINIADocument dalviniaDocument = i_baseDocument as CIwDALVINIADocument;
                // A null argument fails the cast, and so does any other type, including the
                // Managed CIwDALVINIADocument from the other wrapper namespace.
                if (dalviniaDocument == null)
                {
                    var exception = new ArgumentException(
                        "cast error: i_baseDocument as CIwDALVINIADocument");
                    // This exception is logged here and again by the catch below, because it is
                    // thrown inside the try.
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw exception;
                }

                // m_temporaryDalviniaDocument is not set on this path, so Dispose leaves the
                // borrowed document alone.
                this.m_document = new CDtDALVINIADocumentAccess();

                // 引数で受け取った原紙のPDFLを利用するよう、管理クラスに使用スレッドを指定する
                this.m_document.StartCPDFL(dalviniaDocument.Thread);
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfWorkerDocument.CDtPdfWorkerDocument");
            }
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // A second Dispose call does nothing, because Dispose(true) finds m_disposed already
            // set.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        /// <param name="i_disposing">このメソッドの呼び出し元がDisposeメソッドかどうか。</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // 状態に変化ありの時だけリソース解放を行う。
            if (this.m_disposed == false)
            {
                // m_disposed is set in the finally block, so even if closing or disposing throws,
                // the object counts as disposed and later calls throw ObjectDisposedException.
                try
                {
                    // Disposeメソッドから呼ばれたのでマネージド及びアンマネージドのリソースを解放してよい。
                    if (i_disposing)
                    {
                        // PDFLを開放する。
                        if (this.m_document != null)
                        {
                            // 未開放なら解放する。
                            if (this.m_hasDocument)
                            {
                                // fileClose runs before m_disposed is set, so its own disposed
                                // check still passes here.
                                this.fileClose();
                            }

                            // m_document is disposed before m_temporaryDalviniaDocument, whose
                            // Thread it was started on.
                            this.m_document.Dispose();
                            this.m_document = null;
                        }

                        if (this.m_temporaryDalviniaDocument != null)
                        {
                            // Only the parameterless constructor sets this field, so only a
                            // document created by this class is disposed here.
                            this.m_temporaryDalviniaDocument.Dispose();
                            this.m_temporaryDalviniaDocument = null;
                        }
                    }
                }
                finally
                {
                    // Marking disposed inside finally means a throwing release step is not retried
                    // by a later Dispose call.
                    this.m_disposed = true;
                }
            }
        }

        /// <summary>
        /// オブジェクトがディスポーズ済なら例外を投げます。
        /// </summary>
        protected void checkExceptionDisposed()
        {
            if (this.m_disposed)
            {
                // The public callers' catch blocks log this exception a second time before
                // rethrowing it.
                ObjectDisposedException exception = new ObjectDisposedException("CDtPdfWorkerDocument.checkExceptionDisposed");
                CDtDefines.LOGGER.LogErrorException(exception);
                throw exception;
            }
        }

        /// <summary>
        /// このクラスのインスタンスを作る新しいスレッドを開始します。
        /// </summary>
        /// <returns>開始したスレッドのPDFL管理クラス</returns>
        public static CDtPdfWorkerDocument CreateInstance()
        {
            // The returned object owns its engine document, and the caller must dispose it.
            return new CDtPdfWorkerDocument();
        }

        /// <summary>
        /// 原紙を作成します。
        /// 以前に開いたPDFファイルは、このメソッドを呼ぶことで上書きされます。
        /// </summary>
        public void Create()
        {
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfWorkerDocument.Create");

                // ディスポーズ済のエラーチェック
                this.checkExceptionDisposed();

                // 開いているなら閉じる
                if (this.m_hasDocument)
                {
                    // Closing first keeps one open document per instance. If FileCreate then
                    // throws, the previous document is already closed.
                    this.fileClose();
                }

                this.m_document.FileCreate();
                // The flag is set only after FileCreate returns, so a failed create leaves the
                // object in the no-document state and later queries throw
                // InvalidOperationException.
                this.m_hasDocument = true;
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfWorkerDocument.Create");
            }
        }

        /// <summary>
        /// PDFファイルを開きます。
        /// 以前に別のPDFファイルを開いていたら、このメソッドを呼ぶことで閉じられます。
        /// </summary>
        /// <param name="i_filePath">PDFファイルのパス。</param>
        public void Open(string i_filePath)
        {
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtPdfWorkerDocument.Open",
                    "Argument1 = {0}",
                    i_filePath);

                // ディスポーズ済のエラーチェック
                this.checkExceptionDisposed();

                // 開いているなら閉じる
                if (this.m_hasDocument)
                {
                    // As in Create, a previously open document is closed before the new file is
                    // opened, even if the open then fails.
                    this.fileClose();
                }

                this.m_document.FileOpen(i_filePath);
                // m_hasDocument becomes true only once FileOpen has returned.
                this.m_hasDocument = true;
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfWorkerDocument.Open");
            }
        }

        /// <summary>
        /// PDFファイルを閉じます。
        /// </summary>
        public void Close()
        {
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfWorkerDocument.Close");

                // ディスポーズ済のエラーチェック
                this.checkExceptionDisposed();

                // With no document open, fileClose does nothing, so calling Close repeatedly is
                // harmless.
                this.fileClose();
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfWorkerDocument.Close");
            }
        }

        /// <summary>
        /// PDFファイルを手入れします。
        /// </summary>
        /// <returns>修正したPDF文書ならTrueを返す。</returns>
        public bool CorrectPdf()
        {
            bool isCorrect = false;
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfWorkerDocument.CorrectPdf");

                // ディスポーズ済のエラーチェック
                this.checkExceptionDisposed();

                // 原紙が作成済みかチェック
                this.checkExceptionDocumentNotReady();

                // The instance is cast to the ThreadManaged type, which selects that DoCorrect
                // overload. An instance of another type becomes null, and DoCorrect then throws
                // ArgumentNullException. Changes stay in the open document; nothing is saved by
                // this call.
                isCorrect = CDtCorrectPdf.DoCorrect(
                    this.m_document.GetDALVINIADocumentInstance() as CIwDALVINIADocument);
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfWorkerDocument.CorrectPdf");
            }

            // True means a problem was detected and the repair ran on the in-memory document.
            return isCorrect;
        }

        /// <summary>
        /// PDFのページ数を取得します。
        /// </summary>
        /// <returns>ページ数を返す。</returns>
        public int GetPageCount()
        {
            int pageCnt = 0;
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfWorkerDocument.GetPageCount");

                // ディスポーズ済のエラーチェック
                this.checkExceptionDisposed();

                // 原紙が作成済みかチェック
                this.checkExceptionDocumentNotReady();

                // The result comes straight from GetAllPageNumber; pageCnt keeps 0 only for the
                // end log when this call throws.
                pageCnt = this.m_document.GetAllPageNumber();
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtPdfWorkerDocument.GetPageCount",
                    "Return = {0}",
                    pageCnt);
            }

            return pageCnt;
        }

        /// <summary>
        /// ページに画像を挿入します。
        /// </summary>
        /// <param name="i_insertPageAfter">何ページ後に画像を挿入するか</param>
        /// <param name="i_imageFilePath">画像ファイルパス</param>
        /// <param name="i_compress">圧縮形式</param>
        /// <param name="i_dctQFactor">JPEG画質(1-100)</param>
        /// <returns>画像の挿入したページ番号</returns>
        public IList<int> InsertImagePage(int i_insertPageAfter, string i_imageFilePath, IwFilterType i_compress, int i_dctQFactor)
        {
            IList<int> inserted_page_nos = null;
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtPdfWorkerDocument.InsertImagePage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_insertPageAfter,
                    i_imageFilePath,
                    i_compress,
                    i_dctQFactor);

                // ディスポーズ済のエラーチェック
                this.checkExceptionDisposed();

                // 原紙が作成済みかチェック
                this.checkExceptionDocumentNotReady();

                // The arguments pass to InsertImage unchanged. If it throws, the end log records a
                // null list.
                inserted_page_nos = this.m_document.InsertImage(i_insertPageAfter, i_imageFilePath, i_compress, i_dctQFactor);
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtPdfWorkerDocument.InsertImagePage",
                    "Return = {0}",
                    inserted_page_nos);
            }

            return inserted_page_nos;
        }

        /// <summary>
        /// ページを削除します。
        /// </summary>
        /// <param name="i_deletePageIndex">削除ページ</param>
        public void DeletePage(int i_deletePageIndex)
        {
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtPdfWorkerDocument.DeletePage",
                    "Argument1 = {0}",
                    i_deletePageIndex);

                // ディスポーズ済のエラーチェック
                this.checkExceptionDisposed();

                // 原紙が作成済みかチェック
                this.checkExceptionDocumentNotReady();

                // The index passes to DeletePage unchanged; it is not range-checked here.
                this.m_document.DeletePage(i_deletePageIndex);
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfWorkerDocument.DeletePage");
            }
        }

        /// <summary>
        /// 指定したページのサイズを取得します。
        /// </summary>
        /// <param name="i_pageIndex">ページ</param>
        /// <returns>ページサイズ</returns>
        public System.Drawing.Size GetPageSize(int i_pageIndex)
        {
            // Size.Empty stays only when GetPageSizeFixed throws; in that case it appears in the
            // end log and the exception is rethrown.
            System.Drawing.Size size = System.Drawing.Size.Empty;
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtPdfWorkerDocument.GetPageSize",
                    "Argument1 = {0}",
                    i_pageIndex);

                // ディスポーズ済のエラーチェック
                this.checkExceptionDisposed();

                // 原紙が作成済みかチェック
                this.checkExceptionDocumentNotReady();

                size = this.m_document.GetPageSizeFixed(i_pageIndex);
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtPdfWorkerDocument.GetPageSize",
                    "Return = {0}",
                    size);
            }

            return size;
        }

        /// <summary>
        /// ドキュメントにパスワードが設定されているかを取得します。
        /// </summary>
        /// <returns>パスワードが設定されていればTrueを返します。</returns>
        public bool IsEncryption()
        {
            // メソッド名取得
            string funcName = "CDtPdfWorkerDocument." + CIwLogger.GetMethodName("IsEncryption");

            // Stays false when there is no encryption object or neither password is set.
            bool hasPassword = false;
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(funcName);

                // ディスポーズ済のエラーチェック
                this.checkExceptionDisposed();

                // 原紙が作成済みかチェック
                this.checkExceptionDocumentNotReady();

                // The engine instance is cast to the ThreadManaged document to reach
                // GetEncryption, which m_document does not expose here.
                CIwDALVINIAEncryption encryption = (this.m_document.GetDALVINIADocumentInstance()
                    as CIwDALVINIADocument).GetEncryption();
                // A null encryption object is treated as no password.
                if (encryption != null)
                {
                    // The owner password is checked first, and the user password only when no
                    // owner password is set. Either one is enough for true: owner set with no user
                    // gives true, no owner but user set gives true, neither gives false.
                    if (encryption.IsOwnerPasswordSetUp())
                    {
                        hasPassword = true;
                    }
                    else if (encryption.IsUserPasswordSetUp())
                    {
                        hasPassword = true;
                    }
                }
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(
                    funcName,
                    "Return = {0}",
                    hasPassword);
            }

            return hasPassword;
        }

        /// <summary>
        /// ドキュメントが署名されたファイル(Certificateファイル)かを取得します。
        /// </summary>
        /// <returns>署名されていればTrueを返します。</returns>
        public bool IsCertificated()
        {
            // メソッド名取得
            string funcName = "CDtPdfWorkerDocument." + CIwLogger.GetMethodName("IsCertificated");

            bool isCertificate = false;
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(funcName);

                // ディスポーズ済のエラーチェック
                this.checkExceptionDisposed();

                // 原紙が作成済みかチェック
                this.checkExceptionDocumentNotReady();

                // Uses the access object's IsCertificateFile, while the correction path checks
                // certification through IsCertifiedDocument on the engine document.
                isCertificate = this.m_document.IsCertificateFile();
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(
                    funcName,
                    "Return = {0}",
                    isCertificate);
            }

            return isCertificate;
        }

        /// <summary>
        /// ドキュメントが開いていないならInvalidOperationExceptionをthrowする。
        /// </summary>
        private void checkExceptionDocumentNotReady()
        {
            // Used by every operation that needs an open document; after Close, or before Create
            // or Open, they throw here.
            if (!this.m_hasDocument)
            {
                InvalidOperationException exception = new InvalidOperationException("CDtPdfWorkerDocument.checkExceptionDocumentNotReady");
                CDtDefines.LOGGER.LogErrorException(exception);
                throw exception;
            }
        }

        /// <summary>
        /// PDFファイルを閉じます。
        /// </summary>
        private void fileClose()
        {
            // ディスポーズ済のエラーチェック
            this.checkExceptionDisposed();

            // The guard makes closing idempotent: with nothing open, FileClose is not called.
            if (this.m_hasDocument)
            {
                this.m_document.FileClose();
                // The flag is cleared only after FileClose returns. If FileClose throws, the flag
                // stays true and Dispose will try to close again.
                this.m_hasDocument = false;
            }
        }
    }
}
