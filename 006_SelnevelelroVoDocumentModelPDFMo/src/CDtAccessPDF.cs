/*
 * Wraps one open PDF document behind a page-index facade: most methods map the caller's page index
 * to a document page number through CDtPageListManager, fetch a page accessor from
 * CDtDALVINIADocumentAccess, delegate to it, and stamp the page index back onto any annotation
 * info they return. Reordering, deleting and copying pages first change only the page list, and
 * ApplyDocumentAction later replays that list onto the real document; FileSave, ExportPDFA,
 * ExecuteSigning and RollbackSigning call it before they write. Multi-step page operations record
 * their partial progress and undo it on failure, raising CDtRestoreImpossibleException when the
 * undo itself fails. Signature fields are first registered as provisional data, and
 * ClearProvisionalSignatureData must empty that store before FileSave or ExportPDFA will write.
 * Each instance owns a temporary folder, which Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
    /// <summary>
    /// PDFモデル層に属するPDFの各種情報へのアクセスモジュールクラス
    /// </summary>
    public class CDtAccessPDF : IDisposable
    {
        /// <summary>
        /// Dispose取得判定フラグ
        /// </summary>
        private bool m_disposed;
        /// <summary>
        /// ドキュメントアクセスクラスのインスタンス
        /// </summary>
        private CDtDALVINIADocumentAccess m_dalviniaDocumentAccess;
        /// <summary>
        /// CPDFLの検索マネージャアクセスクラスのインスタンス
        /// </summary>
        private CDtDALVINIASearchManagerAccess m_dalviniaSearchManagerAccess;
        /// <summary>
        /// PDF挿入並び順を管理するクラスのインスタンス
        /// </summary>
        private CDtPageListManager m_pdfPageListManager;
        /// <summary>
        /// 編集に使用するUndoRedoを管理するクラスのインスタンス
        /// </summary>
        private CDtEditUndoRedoManager m_pdfUndoRedoManager;
        /// <summary>
        /// 電子署名の仮情報を管理するクラスのインスタンス
        /// </summary>
        private CDtProvisionalDataManager m_provisionalDataManager;
        /// <summary>
        /// 互換性バージョンキャッシュデータ
        /// </summary>
        private string[] m_compatibleVersionList;
        /// <summary>
        /// 最後にページオブジェクト編集でコピーまたはカットされたデータの種別を
        /// </summary>
        private DtPdfCopiedDataState m_pdfCopyDataState;
        /// <summary>
        /// 所有者権限の状態キャッシュ(null:未キャッシュ、True: 所有者権限を持っている、
        /// False: 所有者権限を持っていない)
        /// FALSE: 所有者権限がない(問合せ要),TRUE:所有者権限がある(問合せ不要)
        /// </summary>
        private bool? m_hasOwnerAuthorityCache;

        /// <summary>
        /// 電子証明書付きデータ状態を保持判定 FALSE: 電子証明書付きデータではない,TRUE: 電子証明書付きデータ(警告返却)
        /// </summary>
        private bool? m_isCertificatedDocumentCache;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_modelId">DPM処理モデルID</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        internal CDtAccessPDF(string i_modelId)
        {
            // Builds a temporary folder under the local temp path's "PDFModel" area and hands its
            // path, with the model ID, to the document access. The page list, the edit undo/redo
            // manager and the provisional signature store start empty. The search manager, the
            // compatible-version list and the two nullable caches (owner authority and
            // certificate) stay unset until a method first needs them. The copy-state field starts
            // at its default value.
            string secureCommmon =
            Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetLocalTempPath("PDFModel");
            secureCommmon = CDtTemporaryFolderCreater.Create(secureCommmon, string.Empty);
            m_dalviniaDocumentAccess = new CDtDALVINIADocumentAccess(i_modelId, secureCommmon);
            m_pdfPageListManager = new CDtPageListManager();
            this.m_pdfUndoRedoManager = new CDtEditUndoRedoManager();
            m_provisionalDataManager = new CDtProvisionalDataManager();
            m_disposed = false;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtAccessPDF()
        {
            // Finalizer path: Dispose(false) still tries to delete the temporary folder, but it
            // skips disposing the managed helpers.
            this.Dispose(false);
        }

        /// <summary>
        /// ページデータリセット時イベント
        /// </summary>
        public event EventHandler ResetPageDataEvent;

        /// <summary>
        /// 文字列表現を返す。
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            // Only wraps the base ToString output and shows no document state.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// IDisposable実装メソッド
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize runs after the full cleanup, so the finalizer does not later run a
            // second, partial Dispose.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// ファイル作成
        /// </summary>
        internal void FileCreate()
        {
            // Order matters here: the engine is started before a document is created, and the undo
            // manager is initialized only once a document exists. Unlike the open methods, this
            // does not rebuild the page list.
            m_dalviniaDocumentAccess.StartCPDFL();
            m_dalviniaDocumentAccess.FileCreate();
            m_dalviniaDocumentAccess.InitializeUndoManager();
        }

        /// <summary>
        /// CPDFLのオープンファイル情報取得
        /// </summary>
        /// <param name="szFilename">ファイル名</param>
        /// <param name="szPassword">パスワード</param>
        /// <returns>問題があった場合ファイルオープン情報のインスタンスが返却される</returns>
        internal OpenFileInfo GetFileOpenInfomation(
            string szFilename,
            string szPassword)
        {
            // CheckFileOpen is followed by a check on IsFileOpened. If the document access reports
            // a file open afterwards, the undo manager is initialized once, and the
            // IsInitUndoManagerFinished flag stops a second initialization. The page list is not
            // rebuilt here, unlike FileOpen and FileOpenSecure.
            OpenFileInfo info = m_dalviniaDocumentAccess.CheckFileOpen(szFilename, szPassword);
            if (m_dalviniaDocumentAccess.IsFileOpened && !m_dalviniaDocumentAccess.IsInitUndoManagerFinished)
            {
                m_dalviniaDocumentAccess.InitializeUndoManager();
            }

            return info;
        }

        /// <summary>
        /// 通常ファイルオープン
        /// </summary>
        /// <param name="szFileName">ファイル名</param>
        internal void FileOpen(string szFileName)
        {
            // The file is opened first, because the page list is then sized from the physical page
            // count the opened document reports. Any earlier page-list state is replaced.
            m_dalviniaDocumentAccess.FileOpen(szFileName);
            m_pdfPageListManager.Create(this.GetAllPageCount());

            // Undo initialization is guarded by IsInitUndoManagerFinished, so the different open
            // paths never initialize it twice.
            if (m_dalviniaDocumentAccess.IsFileOpened && !m_dalviniaDocumentAccess.IsInitUndoManagerFinished)
            {
                m_dalviniaDocumentAccess.InitializeUndoManager();
            }
        }

        /// <summary>
        /// セキュアファイルオープン
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_password">パスワード</param>
        internal void FileOpenSecure(string i_fileName, string i_password)
        {
            // Same sequence as FileOpen: open, rebuild the page list from the physical count, then
            // initialize the undo manager once. The password is forwarded to the document access.
            m_dalviniaDocumentAccess.FileOpenSecure(i_fileName, i_password);
            m_pdfPageListManager.Create(this.GetAllPageCount());

            if (m_dalviniaDocumentAccess.IsFileOpened && !m_dalviniaDocumentAccess.IsInitUndoManagerFinished)
            {
                m_dalviniaDocumentAccess.InitializeUndoManager();
            }
        }

        /// <summary>
        /// ファイルクローズ
        /// </summary>
        internal void FileClose()
        {
            // Teardown order: cached search results are dropped, the page list is emptied, the
            // edit undo/redo buffers and the compatible-version cache are cleared, and
            // ResetPageDataEvent is raised. All of this happens before the underlying document is
            // closed, so event handlers run while the document is still open.
            if (m_dalviniaSearchManagerAccess != null)
            {
                m_dalviniaSearchManagerAccess = null;
            }

            if (m_pdfPageListManager != null)
            {
                m_pdfPageListManager.Reset(0);
            }

            this.DeleteAllUndoRedoBuffer();

            if (m_compatibleVersionList != null)
            {
                m_compatibleVersionList = null;
            }

            if (this.ResetPageDataEvent != null)
            {
                this.ResetPageDataEvent.Invoke(this, EventArgs.Empty);
            }

            // Closing the engine document is the last step, after all cached state held in this
            // class has been reset.
            m_dalviniaDocumentAccess.FileClose();
        }

        /// <summary>
        /// PDF修正
        /// </summary>
        /// <returns>PDF修正、TRUE: 修正された、FALSE: 修正されなかった</returns>
        internal bool CorrectPdf()
        {
            // Delegates to CDtCorrectPdf with the raw engine document instance. The boolean it
            // returns tells whether a correction was made.
            return CDtCorrectPdf.DoCorrect(m_dalviniaDocumentAccess.GetDALVINIADocumentInstance() as CIwDALVINIADocument);
        }

        /// <summary>
        /// ピースインフォの有無判定
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>true：ピースインフォあり、false：ピースインフォなし</returns>
        internal bool IsPieceInfoAnnotationExists(int i_pageIndex)
        {
            // Like most page-level methods here, the caller's page index is first mapped through
            // the page list to the document page number the engine understands. Reordering that
            // exists only in the page list is therefore honoured without touching the file.
            int i_pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(i_pageNumber).IsPieceInfoAnnotationExists();
        }

        /// <summary>
        /// 初期フォント名取得
        /// </summary>
        /// <param name="i_isHorizontal">縦書き/横書き、TRUE: 横書き FALSE: 縦書き</param>
        /// <returns>フォント名</returns>
        internal string GetDefaultFont(bool i_isHorizontal)
        {
            // Returns the default font name kept by the document access, for horizontal (true) or
            // vertical (false) writing.
            return m_dalviniaDocumentAccess.GetDefaultFont(i_isHorizontal);
        }

        /// <summary>
        /// 初期フォント名設定
        /// </summary>
        /// <param name="i_isHorizontal">縦書き/横書き TRUE: 横書き FALSE: 縦書き</param>
        /// <param name="i_fontName">フォント名</param>
        internal void SetDefaultFont(bool i_isHorizontal, string i_fontName)
        {
            // Stores the default font name for horizontal or vertical writing in the document
            // access. GetDefaultFont reads it back.
            m_dalviniaDocumentAccess.SetDefaultFont(i_isHorizontal, i_fontName);
        }

        /// <summary>
        /// 実ページ枚数取得
        /// </summary>
        /// <returns>実ページの枚数が返却される</returns>
        internal int GetAllPageCount()
        {
            // This is the physical page count from the document. It still includes pages that were
            // removed, or that are waiting for reordering, in the page list until
            // ApplyDocumentAction runs. Callers index pages with GetPageCount instead.
            return m_dalviniaDocumentAccess.GetAllPageNumber();
        }

        /// <summary>
        /// ページ枚数取得
        /// </summary>
        /// <returns>ページ枚数</returns>
        internal int GetPageCount()
        {
            // This is the page-list count, the range that page indexes in this class refer to. It
            // can differ from GetAllPageCount until the page list is committed.
            return m_pdfPageListManager.GetPageCount();
        }

        /// <summary>
        /// ファイル保存
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        internal void FileSave(string i_fileName)
        {
            // Default save settings: collect garbage and compress, with no image compression
            // settings.
            FileSave(i_fileName, IwSaveFlags.SaveCollectGarbage | IwSaveFlags.SaveCompressed, null);
        }

        /// <summary>
        /// ファイル保存
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_saveSettings">出力形式の設定</param>
        internal void FileSave(
            string i_fileName,
            IwSaveFlags i_saveSettings)
        {
            // Uses the given save flags without image compression settings. All overloads end in
            // the three-argument FileSave.
            FileSave(i_fileName, i_saveSettings, null);
        }

        /// <summary>
        /// ファイル保存
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_saveSettings">出力形式の設定</param>
        /// <param name="i_imageCompressionSettings">イメージ圧縮情報</param>
        internal void FileSave(
            string i_fileName,
            IwSaveFlags i_saveSettings,
            CIwImageCompressionSettings i_imageCompressionSettings)
        {
            // ApplyDocumentAction commits the page list to the document first. That step also
            // clears the edit undo buffers and raises ResetPageDataEvent, even when the save is
            // later refused or fails.
            try
            {
                ApplyDocumentAction();

                // Saving is refused while provisional signature entries remain. The
                // InvalidOperationException is logged and thrown, and nothing is written.
                if (!m_provisionalDataManager.Exists())
                {
                    m_dalviniaDocumentAccess.FileSave(i_fileName, i_saveSettings, i_imageCompressionSettings);
                }
                else
                {
                    InvalidOperationException ex =
                        new InvalidOperationException("Provisional data are left in this document.");
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }
            }
            catch (CIwAPIException ex)
            {
                // CDtDALVINIAAccessCommon sorts engine errors three ways. A restorable error
                // reopens the document from i_fileName and ends the call without rethrowing. A
                // restore-impossible error closes the file and surfaces as
                // CDtRestoreImpossibleException. Any other engine error is rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(ex);
                if (CDtDALVINIAAccessCommon.CanRestoreReopen(ex))
                {
                    // The search manager is dropped before the reopen, because its results belong
                    // to the document instance that is being replaced.
                    m_dalviniaSearchManagerAccess = null;
                    m_dalviniaDocumentAccess.FileReopen(i_fileName, DtReopenType.None);
                }
                else
                {
                    if (CDtDALVINIAAccessCommon.IsRestoreImpossibleException(ex))
                    {
                        // FileClose runs the full teardown, including ResetPageDataEvent, before
                        // the wrapped exception is thrown.
                        FileClose();
                        throw new CDtRestoreImpossibleException(ex.Message, ex, "DPM", 999);
                    }

                    throw;
                }
            }
            finally
            {
                // Search results are discarded after every save attempt, whether it succeeds or
                // fails, because ApplyDocumentAction may have rewritten the page layout.
                m_dalviniaSearchManagerAccess = null;
            }
        }

        /// <summary>
        /// PDFAエクスポート
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_saveSettings">出力形式設定</param>
        /// <param name="i_imageCompressionSettings">イメージ圧縮設定</param>
        /// <param name="i_pdfAversion">PDF/Aバージョン情報</param>
        internal void ExportPDFA(
            string i_fileName,
            IwSaveFlags i_saveSettings,
            CIwImageCompressionSettings i_imageCompressionSettings,
            IwPdfAVersion i_pdfAversion)
        {
            // Same commit-then-write sequence as FileSave, and provisional signature data blocks
            // the export in the same way. Engine errors are not intercepted: they propagate
            // unchanged after the search manager is dropped.
            try
            {
                ApplyDocumentAction();

                if (!m_provisionalDataManager.Exists())
                {
                    m_dalviniaDocumentAccess.ExportPDFA(i_fileName, i_saveSettings, i_imageCompressionSettings, i_pdfAversion);
                }
                else
                {
                    InvalidOperationException ex =
                        new InvalidOperationException("Provisional data are left in this document.");
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }
            }
            finally
            {
                m_dalviniaSearchManagerAccess = null;
            }
        }

        /// <summary>
        /// 仮暗号化管理情報クリア
        /// </summary>
        /// <param name="i_forceClear">暗号化処理せずに破棄するか否か</param>
        /// <returns>署名欄付きページインデックスリスト</returns>
        internal IList<int> ClearProvisionalSignatureData(bool i_forceClear)
        {
            // Returns null when nothing was provisional. Otherwise it returns a list that is
            // filled only when i_forceClear is true, holding each distinct page index that carried
            // a provisional field.
            IList<int> sourcePageIndexList = null;
            try
            {
                if (m_provisionalDataManager.Exists())
                {
                    if (i_forceClear)
                    {
                        // Forced clearing first rolls back every field not yet rolled back, which
                        // deletes it whatever its signature state.
                        this.RollbackSigning();
                    }

                    sourcePageIndexList = new List<int>();
                    foreach (CDtProvisionalDataIdentifier identifier in m_provisionalDataManager.GetIdentifiers())
                    {
                        // The page index stored with each identifier is mapped through the current
                        // page list to find the page the field sits on.
                        int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(identifier.PageIndex);
                        CDtDALVINIAPageAccess pageAccessor = m_dalviniaDocumentAccess.GetPage(pageNumber);

                        // Contains keeps each page index once, even when several provisional
                        // fields sit on the same page.
                        if ((i_forceClear) && (!sourcePageIndexList.Contains(identifier.PageIndex)))
                        {
                            sourcePageIndexList.Add(identifier.PageIndex);
                        }

                        // Only fields still reporting Valid_NOSIGNATURE are deleted here.
                        // removeAcroField logs and swallows its own errors, so one bad entry does
                        // not stop the loop.
                        removeAcroField(pageAccessor, identifier.ID, SignatureValidState.Valid_NOSIGNATURE);
                    }
                }
            }
            finally
            {
                // The provisional store is emptied even if an exception escapes. After that,
                // FileSave and ExportPDFA are no longer blocked.
                m_provisionalDataManager.Clear();
            }

            return sourcePageIndexList;
        }

        /// <summary>
        /// ページ回転
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_rotate">回転角度</param>
        internal void SetRotatePage(int i_pageIndex, int i_rotate)
        {
            // Sets an absolute rotation on one page, with no modulo and no rollback, unlike
            // AddRotatePage.
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            m_dalviniaDocumentAccess.GetPage(pageNumber).SetRotatePage(i_rotate);
        }

        /// <summary>
        /// ページ回転を加算する。(Undo/Redoのために追加)
        /// </summary>
        /// <param name="i_pageIndexList">ページインデックスのリスト</param>
        /// <param name="i_angle">角度</param>
        internal void AddRotatePage(IList<int> i_pageIndexList, int i_angle)
        {
            // Adds i_angle to each page's current rotation, modulo 360; for example, 270 + 90
            // gives 0. Each page is recorded after it changes, so a failure partway through can be
            // reversed for exactly those pages.
            List<int> changedPageIndexList = null;
            try
            {
                // The null check sits inside the try, but changedPageIndexList is still null at
                // that point. The rollback branch therefore does nothing, and the
                // ArgumentNullException is rethrown.
                if (i_pageIndexList == null)
                {
                    throw new ArgumentNullException("i_pageIndexList");
                }

                // The list is created only after validation. Its count is what the rollback uses
                // to decide whether anything needs reversing.
                changedPageIndexList = new List<int>();
                foreach (int pageIndex in i_pageIndexList)
                {
                    int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(pageIndex);
                    CDtDALVINIAPageAccess pageAccessor = m_dalviniaDocumentAccess.GetPage(pageNumber);
                    // The new rotation is the current rotation plus the angle, reduced modulo 360;
                    // for example, 180 + 270 = 450 % 360 = 90.
                    int rotate = (pageAccessor.GetRotatePage() + i_angle) % 360;
                    pageAccessor.SetRotatePage(rotate);

                    changedPageIndexList.Add(pageIndex);
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown before the general handler, so no rollback is
                // attempted under memory pressure.
                throw;
            }
            catch (Exception)
            {
                try
                {
                    if ((changedPageIndexList != null) && (0 < changedPageIndexList.Count))
                    {
                        // The reversal adds the complementary angle through a recursive call on
                        // just the changed pages. With i_angle 90, a page turned from 0 to 90 gets
                        // 270 added: (90 + 270) % 360 = 0. If the reversal itself fails,
                        // CDtRestoreImpossibleException replaces the original error.
                        int restoreAngle = 360 - i_angle;
                        this.AddRotatePage(changedPageIndexList, restoreAngle);
                    }
                }
                catch (Exception)
                {
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }

                // After a successful reversal, the original exception is rethrown unchanged.
                throw;
            }
        }

        /// <summary>
        /// ページ回転取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>ページ回転角度</returns>
        internal int GetRotatePage(int i_pageIndex)
        {
            // Reads the rotation stored on the mapped page. AddRotatePage builds its new values
            // from this same value.
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetRotatePage();
        }

        /// <summary>
        /// 現ページ回転取得
        /// </summary>
        /// <returns>ページ回転角度</returns>
        internal int GetRotateCurrentPage()
        {
            // Uses the parameterless GetPage of the document access, so it reads the document
            // access's current page rather than a mapped page index. The GetNow... and
            // current-page methods below share this.
            return m_dalviniaDocumentAccess.GetPage().GetRotatePage();
        }

        /// <summary>
        /// 対象ページの互換性バージョン取得
        /// </summary>
        /// <remarks>
        /// 見えている状態を知るためのAPIであり、互換性バージョンの置き換えは行わない。
        /// </remarks>
        /// <returns>互換性バージョン</returns>
        internal string GetNowPageCompatibleVersion()
        {
            // Only reads the current page's version. SetCompatibleVersionToCurrentPage writes
            // CDtVersionDef.CurrentVersion to that same page.
            return m_dalviniaDocumentAccess.GetPage().GetCompatibleVersion();
        }

        /// <summary>
        /// ページサイズ取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>ページサイズ情報</returns>
        internal Size GetPageSize(int i_pageIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Page size from GetPageSizePt on the mapped page. EntryProvisionalSignatureData uses
            // GetPageSize instead when it builds signature fields.
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetPageSizePt();
        }

        /// <summary>
        /// ページサイズ取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>ページサイズ情報</returns>
        internal System.Drawing.Size GetPageSizeFixed(int i_pageIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Asks the document access directly with the page number instead of going through a
            // page accessor. The size is in the engine's fixed-point form; RemoveContents converts
            // the same value with FixedToDouble.
            return m_dalviniaDocumentAccess.GetPageSizeFixed(pageNumber);
        }

        /// <summary>
        /// DWORD型で座標情報取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>MediaBox情報</returns>
        internal Rect GetMediaBoxArea(int i_pageIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Media box of the mapped page as a Rect. GetMediaBoxBottomFixed and
            // GetMediaBoxLeftFixed return single edges in fixed form.
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetMediaBoxArea();
        }

        /// <summary>
        /// ページ下端の取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>IwPage座標系におけるページ下端の値</returns>
        internal IW_DALVINIA_FIXED GetMediaBoxBottomFixed(int i_pageIndex)
        {
            var pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Returns only the bottom edge in the engine's fixed type, taken from the page
            // accessor.
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetMediaBoxBottomFixed();
        }

        /// <summary>
        /// ページ左端の取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>IwPage座標系におけるページ左端の値</returns>
        internal IW_DALVINIA_FIXED GetMediaBoxLeftFixed(int i_pageIndex)
        {
            var pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Returns only the left edge in the engine's fixed type, taken from the page accessor.
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetMediaBoxLeftFixed();
        }

        /// <summary>
        /// DWORD型で座標情報取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>CropBox情報</returns>
        internal Rect GetCropBoxArea(int i_pageIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Crop box of the mapped page as a Rect. GetManuscriptText derives its page dimensions
            // from this same box.
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetCropBoxArea();
        }

        /// <summary>
        /// CropBox取得
        /// ※この処理は、座標系を固定少数S15.16で通知する。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>座標系固定少数S15.16のCropBox情報</returns>
        internal System.Drawing.Rectangle GetCropBoxFixed(int i_pageIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Integer Rectangle form of the crop box, for callers that work in the fixed
            // coordinate system.
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetCropBoxFixed();
        }

        /// <summary>
        /// 現ページサイズ取得
        /// </summary>
        /// <returns>現ページサイズ情報</returns>
        internal System.Windows.Size GetNowPageSize()
        {
            // Size of the document access's current page, not of a mapped index.
            return m_dalviniaDocumentAccess.GetPage().GetPageSizePt();
        }

        /// <summary>
        /// 現ページ情報取得
        /// </summary>
        /// <returns>現ページのMediaBox情報が戻り値として返却される</returns>
        internal Rect GetNowMediaBoxArea()
        {
            // Media box of the current page from the parameterless GetPage.
            return m_dalviniaDocumentAccess.GetPage().GetMediaBoxArea();
        }

        /// <summary>
        /// 現ページ情報取得
        /// </summary>
        /// <returns>現ページのCropBox情報が戻り値として返却される</returns>
        internal Rect GetNowCropBoxArea()
        {
            // Crop box of the current page from the parameterless GetPage.
            return m_dalviniaDocumentAccess.GetPage().GetCropBoxArea();
        }

        /// <summary>
        /// ページサイズの最大辺の長さ取得
        /// </summary>
        /// <returns>最大辺の長さ</returns>
        internal double GetMaxPageSideLength(IList<int> i_pageIndexList)
        {
            // A null list means every page in page-list order. Otherwise only the given indexes
            // are used, converted in one call. Either way, the document access measures the
            // converted page numbers.
            IList<int> pageNumberList = null;
            if (i_pageIndexList != null)
            {
                pageNumberList = m_pdfPageListManager.ConvertToDocumentNumberList(i_pageIndexList);
            }
            else
            {
                pageNumberList = new List<int>();
                int pageCount = GetPageCount();
                for (int index = 0; index < pageCount; index++)
                {
                    pageNumberList.Add(m_pdfPageListManager.ConvertToDocumentNumber(index));
                }
            }

            return m_dalviniaDocumentAccess.GetMaxPageSideLength(pageNumberList);
        }

        /// <summary>
        /// PDFアクセサが保持する互換性バージョンリスト取得
        /// </summary>
        /// <returns>互換性バージョンリスト</returns>
        internal string[] GetCompatibleVersionList()
        {
            // Fetched once with a null argument and then served from the cache until FileClose
            // resets it.
            if (m_compatibleVersionList == null)
            {
                m_compatibleVersionList = m_dalviniaDocumentAccess.GetCompatibleVersionList(null);
            }

            return m_compatibleVersionList;
        }

        /// <summary>
        /// ドキュメントの互換性バージョンを置き換える
        /// </summary>
        /// <param name="i_pageIndexList">ページ</param>
        /// <param name="i_compatibleVersion">バージョン</param>
        internal void SetCompatibleVersion(int[] i_pageIndexList, string i_compatibleVersion)
        {
            // An empty version string is rejected with ArgumentNullException, the same as null.
            // The page indexes are converted to document page numbers and copied into an array for
            // the engine call.
            if (string.IsNullOrEmpty(i_compatibleVersion))
            {
                throw new ArgumentNullException("i_compatibleVersion");
            }

            if (i_pageIndexList == null)
            {
                throw new ArgumentNullException("i_pageIndexList");
            }

            List<int> replacePageNumberList =
                new List<int>(m_pdfPageListManager.ConvertToDocumentNumberList(i_pageIndexList));

            m_dalviniaDocumentAccess.SetDocumentCompatibleVersion(replacePageNumberList.ToArray(),
                i_compatibleVersion);
        }

        /// <summary>
        /// 現ページの互換性バージョンを置き換える
        /// </summary>
        internal void SetCompatibleVersionToCurrentPage()
        {
            // Writes CDtVersionDef.CurrentVersion to the current page only. ExecuteSigning does
            // the same for the whole document by passing a null page list.
            m_dalviniaDocumentAccess.GetPage().SetPageCompatibleVersion(CDtVersionDef.CurrentVersion);
        }

        /// <summary>
        /// ドキュメントの構造化情報取得
        /// </summary>
        /// <returns>指定ページにアノテーションが存在する場合はTrue 存在しない場はFalse</returns>
        public bool HasAnnotations(IList<int> i_pageIndexList)
        {
            // A null list is expanded to every index below GetPageCount. Each index is then mapped
            // to its document page number before the annotation check.
            IList<int> pageIndexList = null;
            if (i_pageIndexList != null)
            {
                pageIndexList = i_pageIndexList;
            }
            else
            {
                pageIndexList = new List<int>();
                int pageCount = GetPageCount();
                for (int index = 0; index < pageCount; index++)
                {
                    pageIndexList.Add(index);
                }
            }

            IList<int> pageNumberList = new List<int>();

            foreach (int pageIndex in pageIndexList)
            {
                int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(pageIndex);
                pageNumberList.Add(pageNumber);
            }

            return m_dalviniaDocumentAccess.HasAnnotation(pageNumberList);
        }

        /// <summary>
        /// ドキュメントの構造情報取得
        /// </summary>
        /// <returns>ドキュメントの構造情報</returns>
        public StringCollection GetTextList()
        {
            // Collects every page in page-list order as document page numbers, so a page removed
            // only from the page list is left out of the text.
            List<int> pageIndexList = new List<int>();

            int pageCount = GetPageCount();
            for (int count = 0; count < pageCount; count++)
            {
                int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(count);
                pageIndexList.Add(pageNumber);
            }

            return m_dalviniaDocumentAccess.GetTextList(pageIndexList);
        }

        /// <summary>
        /// ドキュメントの構造情報取得
        /// </summary>
        /// <returns>指定されたドキュメントの構造情報</returns>
        public StringCollection GetTextList(IList<int> i_pageIndexList)
        {
            // Unlike the parameterless overload, a null list is forwarded as null to the document
            // access instead of being expanded here.
            IList<int> pageNumberList = null;
            if (i_pageIndexList != null)
            {
                pageNumberList = m_pdfPageListManager.ConvertToDocumentNumberList(i_pageIndexList);
            }

            return m_dalviniaDocumentAccess.GetTextList(pageNumberList);
        }

        /// <summary>
        /// 元PDF表示クラスページ画像取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_ratio">画像取得倍率</param>
        /// <param name="i_isOutputAnnotation">アノテーション出力、TRUE:出力する NO:出力しない</param>
        /// <param name="o_imageWarning">警告情報</param>
        /// <returns>画像情報</returns>
        internal MemoryStream GetPageImage(
            int i_pageIndex,
            double i_ratio,
            bool i_isOutputAnnotation,
            ref DtPdfPageImageWarning o_imageWarning)
        {
            // Owner authority is queried again on every render, which also refreshes the
            // owner-authority cache, and passed to the page accessor with the annotation flag. The
            // warning comes back through the ref argument.
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);

            var pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            var hasOwner = IsOwnerAuthorityDocument();
            return pageAccess.GetOriginalPDFData(
                i_ratio,
                i_isOutputAnnotation,
                hasOwner,
                ref o_imageWarning);
        }

        /// <summary>
        /// 元PDF表示クラスページ画像取得メソッドのオーバーロード
        /// </summary>
        /// <param name="i_pageIndex">対象ページ番号</param>
        /// <param name="i_pageDrawingInfo">ページ描画情報</param>
        /// <param name="o_imageWarning">警告情報</param>
        /// <returns>ページ画像</returns>
        internal MemoryStream GetPageImage(
            int i_pageIndex,
            CIwDrawingInfo i_pageDrawingInfo,
            ref DtPdfPageImageWarning o_imageWarning)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);

            var pageAccess = this.m_dalviniaDocumentAccess.GetPage(pageNumber);
            // When the user lacks owner authority and the drawing info forbids content copying,
            // the flag is forced on for this render. forceCopyAllow remembers the old value, and
            // its HasValue later tells whether a restore is needed.
            bool? forceCopyAllow = null;
            if (!this.IsOwnerAuthorityDocument() && !i_pageDrawingInfo.AllowContentCopyingRestriction)
            {
                forceCopyAllow = i_pageDrawingInfo.AllowContentCopyingRestriction;
                i_pageDrawingInfo.AllowContentCopyingRestriction = true;
            }

            // The render runs with the possibly modified drawing info. The caller's object is
            // shared, so it holds the forced value during this call.
            var img = pageAccess.GetOriginalPDFData(i_pageDrawingInfo, ref o_imageWarning);

            // 追加した場合は元に戻す
            if (forceCopyAllow.HasValue)
            {
                i_pageDrawingInfo.AllowContentCopyingRestriction = forceCopyAllow.Value;
            }

            return img;
        }

        /// <summary>
        /// ページ画像取得処理のキャンセル
        /// </summary>
        internal void CancelGettingPageImage()
        {
            // Forwards a request to cancel an in-progress render to memory. The null guard skips
            // the call when no document access exists.
            if (m_dalviniaDocumentAccess != null)
            {
                m_dalviniaDocumentAccess.CancelDrawToMemory();
            }
        }

        /// <summary>
        /// 元PDF表示クラス画像取得(指定範囲)
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_captureArea">画像取得領域</param>
        /// <param name="i_ratio">画像取得倍率</param>
        /// <param name="i_resolution">解像度</param>
        /// <param name="i_isOutputAnnotation">アノテーション出力、TRUE:出力する NO:出力しない</param>
        /// <returns>画像情報</returns>
        internal MemoryStream GetImageCapture(
            int i_pageIndex,
            Rect i_captureArea,
            double i_ratio,
            double i_resolution,
            bool i_isOutputAnnotation)
        {
            // Captures the given area of the mapped page at the requested ratio and resolution,
            // with or without annotations.
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);

            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetImageCapture(
                i_captureArea,
                i_ratio,
                i_resolution,
                i_isOutputAnnotation);
        }

        /// <summary>
        /// モノリス画像を張り付けているページ一覧取得
        /// </summary>
        /// <param name="i_pageIndexList">ページインデックスリスト</param>
        /// <returns>モノリス画像ページであればTrue</returns>
        public bool IsImagePage(IList<int> i_pageIndexList)
        {
            // Builds one engine query spanning the smallest to the largest requested value,
            // passing those values as given without ConvertToDocumentNumber. A null list returns
            // false, and an empty list makes Enumerable.Min throw InvalidOperationException.
            bool ret = false;
            if (i_pageIndexList != null)
            {
                CIwMonolithicImageOption opt = new CIwMonolithicImageOption();
                opt.StartPage = Enumerable.Min(i_pageIndexList);
                opt.EndPage = Enumerable.Max(i_pageIndexList);
                // Tolerance gaps 8 and 3, clip checking on and annotation checking off.
                // ExceptImageCheck is true here but false in GetMonolithicImagePageList, which is
                // the only difference between the two option sets.
                opt.InnerTolerantGap = 8;
                opt.OuterTolerantGap = 3;
                opt.ClipCheck = true;
                opt.AnnotsCheck = false;
                opt.ExceptImageCheck = true;
                int[] imagePageList = m_dalviniaDocumentAccess.GetMonolithicImagePage(opt);
                // The result starts true and turns false at the first requested value missing from
                // the engine's list, so true means every requested page is reported monolithic.
                ret = true;
                List<int> imagePageIndexList = new List<int>(imagePageList);
                foreach (int pageIndex in i_pageIndexList)
                {
                    if (imagePageIndexList.Contains(pageIndex) == false)
                    {
                        ret = false;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// PIECEINFO情報取得
        /// </summary>
        /// <returns>PIECEINFO情報が戻り値として返却される</returns>
        internal MemoryStream GetPagePieceInfoData()
        {
            // Reads the current page's piece-info rendering data and returns null when there is
            // none.
            byte[] infoData = m_dalviniaDocumentAccess.GetPage().GetAddRenderingDataFromPieceInfo();
            if (infoData == null)
            {
                return null;
            }

            MemoryStream result = new MemoryStream();
            result.Seek(0, SeekOrigin.Begin);
            // After Write, the stream position is at the end, so a reader must seek back to 0
            // before reading.
            result.Write(infoData, 0, infoData.Length);
            return result;
        }

        /// <summary>
        /// 座標DWORD型で注釈情報の設定を行う
        /// </summary>
        /// <param name="memAnnotation">注釈情報バイナリ</param>
        internal void SetNowPageData(MemoryStream memAnnotation)
        {
            // A null stream is an error. An empty stream instead clears the current page's
            // piece-info rendering data by passing null.
            if (memAnnotation == null)
            {
                throw new ArgumentNullException("memAnnotation");
            }

            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage();

            if (memAnnotation.Length != 0)
            {
                Byte[] bAnnoDiptionary = new Byte[memAnnotation.Length];

                // The whole stream is read from position 0 and then disposed here, so the caller's
                // stream cannot be used after this call.
                memAnnotation.Seek(0, SeekOrigin.Begin);
                memAnnotation.Read(bAnnoDiptionary, 0, (int)memAnnotation.Length);
                memAnnotation.Dispose();
                memAnnotation = null;

                // 注釈ページオブジェクトを復元するため
                pageAccess.SetAddRenderingDataToPieceInfo(bAnnoDiptionary);
            }
            else
            {
                pageAccess.SetAddRenderingDataToPieceInfo(null);
            }
        }

        /// <summary>
        /// PIECEINFO削除処理
        /// </summary>
        internal void DeleteAddData()
        {
            // Removes the current page's piece-info by passing null to DeletePagePieceInfo.
            m_dalviniaDocumentAccess.GetPage().DeletePagePieceInfo(null);
        }

        /// <summary>
        /// ページ読み込み
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        internal void LoadDrawingPage(int i_pageIndex)
        {
            // This is the only method in this class that calls LoadPage. It loads the mapped
            // document page through the document access.
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            m_dalviniaDocumentAccess.LoadPage(pageNumber);
        }

        /// <summary>
        /// PDFにドキュメント情報を設定する
        /// </summary>
        /// <param name="i_infoKey">設定するキー</param>
        /// <param name="i_infoValue">設定する値</param>
        internal void SetInfo(string i_infoKey, string i_infoValue)
        {
            // Writes one document information entry through the document access; GetInfo reads it
            // back by key.
            m_dalviniaDocumentAccess.SetInfo(i_infoKey, i_infoValue);
        }

        /// <summary>
        /// PDFのドキュメント情報を取得する
        /// </summary>
        /// <param name="i_infoKey">取得するキー</param>
        /// <returns>指定したキーに値がなければ空</returns>
        internal string GetInfo(string i_infoKey)
        {
            // Per the summary, a missing key gives an empty result rather than an exception.
            return m_dalviniaDocumentAccess.GetInfo(i_infoKey);
        }

        /// <summary>
        /// 現在のドキュメントオブジェクトが暗号化の設定可能かを判定する。
        /// </summary>
        /// <returns>暗号化設定の可否状態情報</returns>
        internal DtCanEncryptState CanEncryptOperation()
        {
            // Reports whether encryption can be set on the current document, as a state value from
            // the document access.
            return m_dalviniaDocumentAccess.CanEncryptOperation();
        }

       /// <summary>
        /// 暗号化を設定する
        /// </summary>
        /// <param name="i_encryptionLevel">暗号化レベル</param>
        /// <param name="i_userPassword">ユーザパスワード</param>
        /// <param name="i_ownerPassword">オーナーパスワード</param>
        /// <param name="i_permissionValue">動作コマンドの許可フラグ情報</param>
        internal void CreateEncryption(
            IwEncryptionLevel i_encryptionLevel,
            string i_userPassword,
            string i_ownerPassword,
            IwPermissionFlag i_permissionValue)
        {
            // Passes the encryption level, both passwords and the permission flags to the document
            // access unchanged.
            m_dalviniaDocumentAccess.CreateEncryption(
                i_encryptionLevel,
                i_userPassword,
                i_ownerPassword,
                i_permissionValue);
        }

        /// <summary>
        /// ロックを解除する
        /// </summary>
        internal void RemoveEncryption()
        {
            // Removes encryption from the document through the document access.
            m_dalviniaDocumentAccess.RemoveEncryption();
        }

        /// <summary>
        /// 暗号化情報があるかどうか
        /// </summary>
        /// <returns>暗号化情報があればtrueを返す。</returns>
        internal bool IsEncryptionDocument()
        {
            // Each encryption check calls GetEncryption again rather than keeping an accessor.
            return m_dalviniaDocumentAccess.GetEncryption().IsEncryptionExists();
        }

        /// <summary>
        /// オーナー権限がるかどうか
        /// </summary>
        /// <returns>オーナー権限があればtrueを返す。</returns>
        internal bool IsOwnerAuthorityDocument()
        {
            // Always queries the engine and overwrites m_hasOwnerAuthorityCache. Many rendering,
            // annotation and signature methods call this indirectly, which is how the cache read
            // by the sticky-note methods gets refreshed.
            var encryptionAccessor = m_dalviniaDocumentAccess.GetEncryption();
            m_hasOwnerAuthorityCache = encryptionAccessor.IsOwnerAuthority();
            return m_hasOwnerAuthorityCache.Value;
        }

        /// <summary>
        /// オーナー権限を得る
        /// </summary>
        /// <param name="i_ownerPassword">オーナパスワード</param>
        internal void ChangeToOwnerAuthorityDocument(string i_ownerPassword)
        {
            // Does not touch m_hasOwnerAuthorityCache; the next IsOwnerAuthorityDocument call
            // brings it up to date.
            m_dalviniaDocumentAccess.ChangeToOwnerAuthority(i_ownerPassword);
        }

        /// <summary>
        /// ユーザーパスワード設定の判定
        /// </summary>
        /// <returns>ユーザーパスワード設定あり:true、なし:false</returns>
        internal bool IsUserPasswordSetUpDocument()
        {
            // True when opening the document needs a user password, as reported by the encryption
            // accessor.
            return m_dalviniaDocumentAccess.GetEncryption().IsNeededUserPassword();
        }

        /// <summary>
        /// オーナーパスワード設定の判定
        /// </summary>
        /// <returns>オーナーパスワード設定あり:true、なし:false</returns>
        internal bool IsOwnerPasswordSetUpDocument()
        {
            // True when the document carries an owner password, as reported by the encryption
            // accessor.
            return m_dalviniaDocumentAccess.GetEncryption().IsNeededOwnerPassWord();
        }

        /// <summary>
        /// PDFページオブジェクトの編集コピーオブジェクト種別を取得
        /// </summary>
        /// <returns> コピーしたオブジェクト情報</returns>
        internal DtPdfCopiedDataState GetPdfCopiedDataState()
        {
            // Returns None when the document access holds no copied data, even if
            // m_pdfCopyDataState still names the last copy type.
            DtPdfCopiedDataState status = DtPdfCopiedDataState.None;
            if (m_dalviniaDocumentAccess.HasCopiedData() == true)
            {
                status = m_pdfCopyDataState;
            }

            return status;
        }

        /// <summary>
        /// 編集コピーオブジェクト種別をリセット
        /// </summary>
        internal void ResetPdfCopiedDataState()
        {
            // Clears only the remembered copy type. Whatever is in the document access's copy
            // buffer stays there.
            m_pdfCopyDataState = DtPdfCopiedDataState.None;
        }

        /// <summary>
        /// PDF文書印刷
        /// </summary>
        /// <param name="i_printingInfo">印刷情報</param>
        /// <param name="i_beginPageCallBackHandler">印刷開始コールバック関数</param>
        /// <param name="i_endPageCallBackHandler">印刷終了コールバック関数</param>
        internal void PrintDocument(
            CIwPrintingInfo i_printingInfo,
            BeginPageCallBackHandler i_beginPageCallBackHandler,
            EndPageCallBackHandler i_endPageCallBackHandler)
        {
            // Printing is delegated whole. The begin-page and end-page callbacks are invoked by
            // the document access, not here.
            m_dalviniaDocumentAccess.PrintDocument(
                i_printingInfo,
                i_beginPageCallBackHandler,
                i_endPageCallBackHandler);
        }

        /// <summary>
        /// PDF/Aバージョン情報を取得する。
        /// </summary>
        /// <returns>PDF/Aバージョン情報</returns>
        internal IwPdfAVersion GetPdfAVersion()
        {
            // Reads the PDF/A version information from the document access; RemovePDFAInfo clears
            // it.
            return this.m_dalviniaDocumentAccess.GetPdfAVersion();
        }

        /// <summary>
        /// PDF文書/Aビューアエクステンション削除
        /// </summary>
        internal void RemovePDFAInfo()
        {
            // Removes PDF/A information from the document through the document access.
            m_dalviniaDocumentAccess.RemovePDFAInfo();
        }

        /// <summary>
        /// 指定したページに電子署名が付与された署名欄が存在するか
        /// </summary>
        /// <param name="i_pageIndex">対象ページ番号</param>
        /// <returns>True:指定したページの有効な署名欄あり、False:なし</returns>
        internal bool HasSignatureData(int i_pageIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // True when the mapped page has a signature field carrying a signature.
            return m_dalviniaDocumentAccess.GetPage(pageNumber).HasSignatureData();
        }

        /// <summary>
        /// 指定したページの有効な署名欄(署名的情報のリスト)を返す
        /// </summary>
        /// <param name="i_sourcePageIndex">対象ページ番号</param>
        /// <param name="i_isVerify">署名検証実行の可否</param>
        /// <param name="i_isMakeLogo">署名付きロゴ画像生成の可否</param>
        /// <returns>署名欄の情報列</returns>
        internal IList<CDtSignatureData> GetPageSignatureData(
            int i_sourcePageIndex,
            bool i_isVerify,
            bool i_isMakeLogo)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_sourcePageIndex);
            var pageAccessor = m_dalviniaDocumentAccess.GetPage(pageNumber);

            // Logo generation is switched off when the user lacks owner authority; see
            // isMakeSignatureLogo.
            i_isMakeLogo = this.isMakeSignatureLogo(i_isMakeLogo);

            // Passes a new empty ID list where the other overload passes the caller's IDs. The
            // original page index is also handed over for the returned data.
            return pageAccessor.GetPageSignatureData(i_sourcePageIndex, new List<int>(), i_isVerify, i_isMakeLogo);
        }

        /// <summary>
        /// 指定したページの指定した電子署名IDのリストの署名欄情報を返す
        /// </summary>
        /// <param name="i_sourcePageIndex">対象ページ番号</param>
        /// <param name="i_signatureIDList">署名ID</param>
        /// <param name="i_isVerify">署名検証実行の可否</param>
        /// <param name="i_isMakeLogo">署名付きロゴ画像生成の可否</param>
        /// <returns>署名欄の情報列</returns>
        internal IList<CDtSignatureData> GetPageSignatureData(
            int i_sourcePageIndex,
            IList<int> i_signatureIDList,
            bool i_isVerify,
            bool i_isMakeLogo)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_sourcePageIndex);
            var pageAccessor = m_dalviniaDocumentAccess.GetPage(pageNumber);

            // Same owner-authority gate on logo generation as the first overload.
            i_isMakeLogo = this.isMakeSignatureLogo(i_isMakeLogo);

            return pageAccessor.GetPageSignatureData(i_sourcePageIndex, i_signatureIDList, i_isVerify, i_isMakeLogo);
        }

        /// <summary>
        /// 指定した署名情報のリストが有効な署名であるかを検証する。
        /// </summary>
        /// <param name="i_pageIndex">対象ページ番号</param>
        /// <param name="i_signatureIDList">署名の情報列</param>
        /// <returns>有効な署名か否か</returns>
        public bool IsValidSignatureList(int i_pageIndex, IList<int> i_signatureIDList)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // The signature IDs are checked on the mapped page by the page accessor.
            return m_dalviniaDocumentAccess.GetPage(pageNumber).IsValidSignatureList(i_signatureIDList);
        }

        /// <summary>
        /// 電子署名情報を仮登録する
        /// </summary>
        /// <param name="i_pageIndex">対象ページ番号</param>
        /// <param name="i_signatureData">電子署名の情報</param>
        /// <returns>CDtAccessPDFで管理するID</returns>
        /// <remarks>仮登録の状態をリセットするにはCDtAccessPDF.ClearProvisionalSignatureDataメソッドを呼びだす。
        /// ファイル保存処理の前に呼びだすこと。</remarks>
        internal int EntryProvisionalSignatureData(int i_pageIndex, CDtSignatureDataSet i_signatureData)
        {
            // provisionalID starts at int.MinValue and is replaced by the ID the page accessor
            // returns.
            int provisionalID = int.MinValue;

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            var pageAccessor = m_dalviniaDocumentAccess.GetPage(pageNumber);
            // The canvas size comes from GetPageSize, not GetPageSizePt, and the signature
            // rectangle is interpreted against it.
            System.Windows.Size canvasSize = pageAccessor.GetPageSize();

            var acroFieldAccessor =
                m_dalviniaDocumentAccess.CreateAcroField(i_signatureData.RectFieldArea, canvasSize);
            // The acro field is turned into a provisional signature on the page, and the returned
            // ID identifies it from then on.
            provisionalID = pageAccessor.CreateProvisionalSignature(acroFieldAccessor);

            // The entry is stored under the page index as given, together with the requested
            // signature data. ExecuteSigning and RollbackSigning later map that index through the
            // page list.
            m_provisionalDataManager.Add(new CDtProvisionalDataIdentifier(i_pageIndex, provisionalID), i_signatureData);

            return provisionalID;
        }

        /// <summary>
        /// 仮登録された電子署名情報を実際に電子署名する
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        internal void ExecuteSigning(string i_filePath)
        {
            // Signing needs at least one provisional entry; otherwise an InvalidOperationException
            // is logged and thrown.
            if (!m_provisionalDataManager.Exists())
            {
                InvalidOperationException ex = new InvalidOperationException("This document hasn't had provisional data yet.");
                CDtDefines.LOGGER.LogErrorException(ex);
                throw ex;
            }

            // Page-list changes are committed first. The whole document's compatible version is
            // then set to CDtVersionDef.CurrentVersion by passing a null page list.
            this.ApplyDocumentAction();

            m_dalviniaDocumentAccess.SetDocumentCompatibleVersion(null, CDtVersionDef.CurrentVersion);

            // Each provisional entry is signed in turn. Per entry, the logo is prepared, the
            // temporary stamp is removed, the field is signed into i_filePath, and the file is
            // reopened.
            foreach (CDtProvisionalDataIdentifier identifier in m_provisionalDataManager.GetIdentifiers())
            {
                bool isCpdflError = false;
                int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(identifier.PageIndex);
                var pageAccessor = m_dalviniaDocumentAccess.GetPage(pageNumber);
                int acroFieldID = int.MinValue;
                string convertedImageFile = string.Empty;

                try
                {
                    acroFieldID = identifier.ID;
                    // The provisional ID is used as the acro field ID when looking up the
                    // signature field.
                    var signatureAccessor = pageAccessor.GetAcroFieldAcccess(acroFieldID).GetSignatureFieldAccess();

                    // The stored signature data is changed in place below when the logo path is
                    // replaced.
                    CDtSignatureDataSet signatureData = m_provisionalDataManager.GetProvisionalData(identifier);

                    // TIFF等はロゴスタンプ画像に使用できないので変換処理
                    bool isUseLogoImage = this.IsImageCanBeUsed(signatureData.LogoImage);
                    if (!isUseLogoImage)
                    {
                        try
                        {
                            // Conversion errors are swallowed, so signing carries on with the
                            // original logo path unless a converted file is produced and accepted.
                            convertedImageFile =
                                CDtPDFModelCommon.GetConvertedImageFile(signatureData.LogoImage, pageAccessor.TemporaryImagePath);
                        }
                        catch
                        {
                        }

                        // Only a converted file that the engine reports as supported replaces
                        // LogoImage.
                        if (convertedImageFile != null)
                        {
                            isUseLogoImage = this.IsImageCanBeUsed(convertedImageFile);
                            if (isUseLogoImage)
                            {
                                signatureData.LogoImage = convertedImageFile;
                            }
                        }
                    }

                    // 署名欄への画像貼り込み制限対応
                    if (isUseLogoImage)
                    {
                        // The logo is run through GetSupportedSizeImageFile with the page size in
                        // points. When that returns a non-empty list, its first entry replaces
                        // LogoImage.
                        var pageSize = pageAccessor.GetPageSizePt();
                        var supported = CDtPDFModelCommon.GetSupportedSizeImageFile(signatureData.LogoImage, pageAccessor.TemporaryImagePath, false, false, pageSize);

                        if (supported != null && 0 < supported.Count)
                        {
                            signatureData.LogoImage = supported[0];
                        }
                    }

                    // 一時署名欄IDを無効化
                    pageAccessor.RemoveAnnotation(new List<uint> { signatureData.TemporaryStampID });

                    // The signing writes to i_filePath. On success the flag is set, so the finally
                    // block reopens that file with DtReopenType.Sign.
                    m_dalviniaDocumentAccess.ExecuteSigning(signatureAccessor, i_filePath, signatureData);

                    isCpdflError = true;
                }
                catch (CIwAPIException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);

                    // A restorable engine error does not stop the loop. The flag is set so that
                    // finally reopens the file, and the next entry is processed.
                    if (CDtDALVINIAAccessCommon.CanRestoreReopen(ex))
                    {
                        // リストアして処理を続ける
                        isCpdflError = true;
                    }
                    else
                    {
                        if (CDtDALVINIAAccessCommon.IsRestoreImpossibleException(ex))
                        {
                            // A restore-impossible error closes the document and escapes as
                            // CDtRestoreImpossibleException, ending the loop.
                            FileClose();
                            throw new CDtRestoreImpossibleException(ex.Message, ex, "DPM", 999);
                        }
                        else
                        {
                            // Any other engine error deletes the field and reinitializes the undo
                            // manager before rethrowing. A negative ID, including the int.MinValue
                            // starting value, skips the deletion.
                            if (0 <= acroFieldID)
                            {
                                pageAccessor.DeleteAcroField(acroFieldID);
                            }

                            m_dalviniaDocumentAccess.InitializeUndoManager();

                            throw;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from outside the engine are logged and rethrown, with no cleanup
                    // beyond the finally block.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    // TIFF等はロゴスタンプ画像に使用できないので変換したときはワークを消す
                    if (File.Exists(convertedImageFile))
                    {
                        // Any converted logo file is deleted after each entry, whatever the
                        // outcome.
                        File.Delete(convertedImageFile);
                    }

                    // 署名完了時またはCPDFL内でリストア可能なエラーが発生したときはファイルをリロードしてバグ露呈を抑える。
                    if (isCpdflError)
                    {
                        // 参照破壊防止のリセットかつCPDFLバグ露呈防止のリオープン
                        m_dalviniaSearchManagerAccess = null;
                        // The reopen happens once per entry, so the next entry works on the
                        // freshly reopened file.
                        m_dalviniaDocumentAccess.FileReopen(i_filePath, DtReopenType.Sign);
                    }
                }
            }
        }

        /// <summary>
        /// 電子署名処理の完了処理の巻戻し
        /// </summary>
        internal void RollbackSigning()
        {
            // Commits the page list first. Then it deletes each provisional field not yet marked
            // IsRollbacked, whatever its signature state. Only fields actually deleted are marked,
            // so a failed deletion is tried again on the next call.
            if (m_provisionalDataManager.Exists())
            {
                ApplyDocumentAction();
                foreach (CDtProvisionalDataIdentifier identifier in m_provisionalDataManager.GetIdentifiers())
                {
                    if (!identifier.IsRollbacked)
                    {
                        int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(identifier.PageIndex);
                        if (removeAcroField(
                            m_dalviniaDocumentAccess.GetPage(pageNumber),
                            identifier.ID,
                            null))
                        {
                            identifier.IsRollbacked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// PDF仕様の注釈情報の新規作成
        /// </summary>
        /// <param name="i_willCreateAnnotation">作成する注釈の情報</param>
        /// <param name="i_requestAnnotationData">結果の注釈の情報を要求するか否か</param>
        /// <returns>作成した注釈の情報(要求しない場合は未確定)</returns>
        internal CDtAbstractAnnotationInfo CreatePDFGenuineAnnotation(
            CDtAbstractAnnotationInfo i_willCreateAnnotation,
            bool i_requestAnnotationData)
        {
            // annoInfo stays null unless a result is requested and an annotation was created.
            CDtAbstractAnnotationInfo annoInfo = null;
            if (i_willCreateAnnotation == null)
            {
                throw new ArgumentNullException("i_willCreateAnnotation");
            }

            CDtDALVINIAAnnotationAccess annoAccess = null;

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_willCreateAnnotation.PageNumber);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
            // createPDFGenuineAnnotation picks the engine annotation kind. An AppAnnotationType it
            // does not handle yields null, and then no popup is made and no result is produced.
            annoAccess = createPDFGenuineAnnotation(pageAccess, i_willCreateAnnotation);

            // A popup is attached for every type except ManuscriptText when popup info is
            // supplied. An existing popup is reused, and only its rectangle and rich text are set.
            if (i_willCreateAnnotation.AppAnnotationType != AnnotationTypes.ManuscriptText &&
                annoAccess != null &&
                i_willCreateAnnotation.PopupInfo != null)
            {
                if (!annoAccess.HasPopup())
                {
                    CIwDALVINIAAnnotation cpdflAnno = annoAccess.GetDALVINIAAnnotationInstance();
                    pageAccess.CreatePopupAnnotation(null, cpdflAnno);
                }

                annoAccess.SetPopupAnnotationRect(i_willCreateAnnotation.PopupInfo.AnnotationRect);
                annoAccess.SetPopupProperty(i_willCreateAnnotation.PopupInfo.RichTextData);
            }

            if (annoAccess != null && i_requestAnnotationData)
            {
                // Result info is analyzed only on request; otherwise null is returned even though
                // the annotation was created.
                annoInfo = annoAccess.AnalyzeAnnotationInfo();
                if (i_willCreateAnnotation.AppAnnotationType == AnnotationTypes.ManuscriptText)
                {
                    // For ManuscriptText the popup visibility is copied from the request, so the
                    // request must carry PopupInfo for this type.
                    annoInfo.PopupInfo.IsVisible = i_willCreateAnnotation.PopupInfo.IsVisible;
                }

                // PageNumber is set back to the caller's page index, not the document page number
                // used for the engine.
                annoInfo.PageNumber = i_willCreateAnnotation.PageNumber;
            }

            return annoInfo;
        }

        /// <summary>
        /// PDF仕様の注釈情報の新規作成(注釈エクスポート専用)
        /// </summary>
        /// <param name="io_document">CPDFLドキュメントインスタンス</param>
        /// <param name="i_willCreateAnnotation">作成する注釈の情報</param>
        /// <param name="i_callbacCreateTextExceptionHandlerk">例外通知コールバックメソッド</param>
        /// <param name="i_callbackExportImageExceptionHandler">イメージエクスポート中に発生する例外通知コールバックメソッド</param>
        internal static void CreatePDFGenuineAnnotation(
            CIwDALVINIADocument io_document,
            CDtAbstractAnnotationInfo i_willCreateAnnotation,
            TellCreateTextExceptionHandler i_callbacCreateTextExceptionHandlerk,
            TellExportImageExceptionHandler i_callbackExportImageExceptionHandler)
        {
            // Export-only variant. The page is acquired directly from io_document, with PageNumber
            // used as the engine page index and no page list involved. A throwaway page accessor
            // carries the two exception callbacks.
            if (io_document == null)
            {
                throw new ArgumentNullException("io_document");
            }

            if (i_willCreateAnnotation == null)
            {
                throw new ArgumentNullException("i_willCreateAnnotation");
            }

            CIwDALVINIAPage dalviniaPageInstance = null;
            int pageIndex = i_willCreateAnnotation.PageNumber;

            try
            {
                dalviniaPageInstance = io_document.AcquirePage(pageIndex);

                CDtDALVINIAPageAccess pageAccess =
                    new CDtDALVINIAPageAccess(dalviniaPageInstance, pageIndex, new CDtPDFError(), null, null) { CallbackCreateTextException = i_callbacCreateTextExceptionHandlerk, CallbackImageException = i_callbackExportImageExceptionHandler };

                createPDFGenuineAnnotation(pageAccess, i_willCreateAnnotation);
            }
            finally
            {
                // The page is released in finally, and only if AcquirePage succeeded.
                if (dalviniaPageInstance != null)
                {
                    io_document.ReleasePage(pageIndex);
                }
            }
        }

        /// <summary>
        /// PDF仕様の注釈情報の新規作成
        /// </summary>
        /// <param name="i_pageAccess">指定されたページの情報</param>
        /// <param name="i_willCreateAnnotation">作成する注釈の情報</param>
        /// <returns>作成した注釈の情報(要求しない場合は未確定)</returns>
        private static CDtDALVINIAAnnotationAccess createPDFGenuineAnnotation(
            CDtDALVINIAPageAccess i_pageAccess,
            CDtAbstractAnnotationInfo i_willCreateAnnotation)
        {
            // Both annotation-creation paths come through here. The requested info is logged
            // before dispatch.
            CDtDALVINIAAnnotationAccess annoAccess = null;

            if (i_willCreateAnnotation == null)
            {
                throw new ArgumentNullException("i_willCreateAnnotation");
            }

            if (i_pageAccess == null)
            {
                throw new ArgumentNullException("i_pageAccess");
            }

            CDtDefines.LOGGER.LogInformation(
                "[CDtAccessPDF.createPDFGenuineAnnotation]Create Annotation Infomation : {0}",
                new object[] { i_willCreateAnnotation });

            // TextMemo, Underline and Strikethrough all become free-text annotations, Arrow
            // becomes a polyline, RectAngle/Square and Ellipse/Circle share one builder each, and
            // the stamp-like kinds share CreateStampAnnotation. Types not listed fall to default
            // and return null.
            switch (i_willCreateAnnotation.AppAnnotationType)
            {
                case AnnotationTypes.TextMemo:
                case AnnotationTypes.Underline:
                case AnnotationTypes.Strikethrough:
                    annoAccess = i_pageAccess.CreateFreeTextAnnotation(i_willCreateAnnotation);
                    break;
                case AnnotationTypes.Callout:
                    annoAccess = i_pageAccess.CreateCalloutAnnotation(i_willCreateAnnotation);
                    break;
                case AnnotationTypes.Line:
                    annoAccess = i_pageAccess.CreateLineAnnotation(i_willCreateAnnotation);
                    break;
                case AnnotationTypes.Arrow:
                    annoAccess = i_pageAccess.CreatePolylineAnnotation(i_willCreateAnnotation);
                    break;
                case AnnotationTypes.RectAngle:
                case AnnotationTypes.Square:
                    annoAccess = i_pageAccess.CreateSquareAnnotation(i_willCreateAnnotation);
                    break;
                case AnnotationTypes.Polygon:
                    annoAccess = i_pageAccess.CreatePolygonAnnotation(i_willCreateAnnotation);
                    break;
                case AnnotationTypes.Ellipse:
                case AnnotationTypes.Circle:
                    annoAccess = i_pageAccess.CreateCircleAnnotation(i_willCreateAnnotation);
                    break;
                case AnnotationTypes.StampApproval:
                case AnnotationTypes.TemporaryStamp:
                case AnnotationTypes.TemporaryLogoStamp:
                case AnnotationTypes.DateStamp:
                case AnnotationTypes.Defects:
                case AnnotationTypes.Image:
                case AnnotationTypes.MonolithicGraphics:
                case AnnotationTypes.ConfidentialityStamp:
                    annoAccess = i_pageAccess.CreateStampAnnotation(i_willCreateAnnotation);
                    break;
                case AnnotationTypes.ManuscriptText:
                    annoAccess = i_pageAccess.CreateManuscriptTextAnnotation(i_willCreateAnnotation);
                    break;
                case AnnotationTypes.Ink:
                    annoAccess = i_pageAccess.CreateInkAnnotation(i_willCreateAnnotation);
                    break;
                default:
                    break;
            }

            return annoAccess;
        }

        /// <summary>
        /// 指定したプロパティを更新するページ単位のプロパティ一括設定
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_propertyType">プロパティが更新されたタイプ</param>
        /// <param name="i_annotationInfoList">プロパティの対象の注釈個別の操作情報</param>
        /// <returns>プロパティ設定操作が反映された注釈情報</returns>
        internal IList<CDtAbstractAnnotationInfo> SetPropertyData(
            int i_pageIndex,
            AnnotationPropertyType i_propertyType,
            IList<CDtAbstractAnnotationInfo> i_annotationInfoList)
        {
            // For each annotation: load it by ID, reapply its stamp rotation from the request, run
            // the setter group chosen by i_propertyType, update its private data, and collect its
            // fresh info.
            IList<CDtAbstractAnnotationInfo> annotationInfoList = new List<CDtAbstractAnnotationInfo>();
            if (i_annotationInfoList == null)
            {
                throw new ArgumentNullException("i_annotationInfoList");
            }

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
            foreach (CDtAbstractAnnotationInfo willChangeInfo in i_annotationInfoList)
            {
                uint annotationID = willChangeInfo.AnnotationID;
                CDtDALVINIAAnnotationAccess annoAccess = pageAccess.LoadAnnotation(annotationID);

                // 回転角度情報設定
                annoAccess.SetStampRotate(willChangeInfo);

                // exceptionFlg marks a failed setter and ends the whole loop. Annotations after
                // the failing one are not touched, and only earlier ones appear in the result.
                bool exceptionFlg = false;
                switch (i_propertyType)
                {
                    case AnnotationPropertyType.LineColor:
                        annoAccess.SetStampColor(willChangeInfo);
                        break;
                    case AnnotationPropertyType.Transparent:   // 透明度
                        // A transparency change also rewrites the line info from the same request.
                        annoAccess.SetTransparent(willChangeInfo);
                        annoAccess.SetLineInfo(willChangeInfo);
                        break;
                    case AnnotationPropertyType.FontColor:
                    case AnnotationPropertyType.FillColor:
                    case AnnotationPropertyType.FontName:
                    case AnnotationPropertyType.FontSize:
                    case AnnotationPropertyType.TextAlignment:
                    case AnnotationPropertyType.Bold:
                    case AnnotationPropertyType.Italic:
                        // All text-related properties go through SetTextProperty; a false return
                        // counts as a failure.
                        if (!annoAccess.SetTextProperty(willChangeInfo))
                        {
                            exceptionFlg = true;
                        }

                        break;
                    case AnnotationPropertyType.LineWidth:
                    case AnnotationPropertyType.LineStartType:
                    case AnnotationPropertyType.LineEndType:
                    case AnnotationPropertyType.LineStyle:
                        // Only LineWidth adjusts the rectangle first. If that adjustment fails,
                        // the line info is left unchanged.
                        if (i_propertyType == AnnotationPropertyType.LineWidth)
                        {
                            exceptionFlg = adjustAnnotationRect(i_pageIndex, annoAccess, willChangeInfo);
                        }

                        if (exceptionFlg == false)
                        {
                            annoAccess.SetLineInfo(willChangeInfo);
                        }

                        break;
                    case AnnotationPropertyType.Underline:
                    case AnnotationPropertyType.Strikethrough:
                        if (!annoAccess.SetTextProperty(willChangeInfo))
                        {
                            exceptionFlg = true;
                        }

                        break;
                    case AnnotationPropertyType.AuthorName:
                        // Setting the author can fail as well, and a failure ends the loop like
                        // the other setters.
                        if (!annoAccess.SetAnnotationAuthor(willChangeInfo.Author))
                        {
                            exceptionFlg = true;
                        }

                        break;
                    case AnnotationPropertyType.MoveVerticesPosition:
                        annoAccess.SetVerticesPositions(willChangeInfo);
                        break;
                    default:
                        break;
                }

                if (exceptionFlg)
                {
                    break;
                }

                // Private data is updated only for annotations whose setter succeeded, because a
                // failure has already left the loop.
                annoAccess.UpdatePrivateData(willChangeInfo);

                CDtAbstractAnnotationInfo annoInfo = annoAccess.AnalyzeAnnotationInfo();
                if (annoInfo != null)
                {
                    annoInfo.PageNumber = i_pageIndex;
                    annotationInfoList.Add(annoInfo);
                }
            }

            // Group info is attached once for the whole result list.
            updateGroupInfo(pageAccess, annotationInfoList);

            return annotationInfoList;
        }

        /// <summary>
        /// Returns true on failure, matching exceptionFlg.
        /// </summary>
        private bool adjustAnnotationRect(int i_pageIndex, CDtDALVINIAAnnotationAccess i_annotationAccess, CDtAbstractAnnotationInfo i_newAnnotationInfo)
        {
            bool exceptionFlg = false;

            // Ink annotations are shifted instead of resized. The offset is the new left/top minus
            // the current left/top; for example, a new left of 120 against a current 100 gives dx
            // 20. If MoveAnnotation moves nothing, that counts as a failure. Other types use
            // AdjustAnnotationRect.
            if (i_newAnnotationInfo.AppAnnotationType == AnnotationTypes.Ink)
            {
                var annotationInfo = i_annotationAccess.AnalyzeAnnotationInfo();
                var offset = new Point(
                    i_newAnnotationInfo.ExternalRect.Left - annotationInfo.ExternalRect.Left,
                    i_newAnnotationInfo.ExternalRect.Top - annotationInfo.ExternalRect.Top);
                var moved = this.MoveAnnotation(i_pageIndex, new uint[] { i_newAnnotationInfo.AnnotationID }, offset);

                if (moved.Count == 0)
                {
                    exceptionFlg = true;
                }
            }
            else if (!i_annotationAccess.AdjustAnnotationRect(i_newAnnotationInfo))
            {
                exceptionFlg = true;
            }

            return exceptionFlg;
        }

        /// <summary>
        /// 指定位置テキスト編集情報設定
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_annotationID">対象とするテキスト編集の注釈ID</param>
        /// <param name="i_abstractAnnotationInfo">テキスト編集の内容</param>
        /// <returns>注釈編集情報</returns>
        internal CDtAbstractAnnotationInfo SetTextEditData(
            int i_pageIndex,
            uint i_annotationID,
            CDtAbstractAnnotationInfo i_abstractAnnotationInfo)
        {
            // Non-handwritten annotations are resized to the request; a failed resize returns null
            // and changes nothing else. ManuscriptText skips resizing and only rewrites the popup
            // rich text, so the request must then be a CDtManuscriptTextAnnotationInfo.
            CDtAbstractAnnotationInfo annoInfo = null;

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
            CDtDALVINIAAnnotationAccess annoAccess = pageAccess.LoadAnnotation(i_annotationID);
            AnnotationTypes annoType = annoAccess.AnalyzeAnnotationTypes();

            bool annoFlg = false;
            if (annoType != AnnotationTypes.ManuscriptText)
            {
                if (!annoAccess.SetResize(i_abstractAnnotationInfo))
                {
                    annoFlg = true;
                }
            }
            else
            {
                CDtManuscriptTextAnnotationInfo manuscriptInfo =
                    i_abstractAnnotationInfo as CDtManuscriptTextAnnotationInfo;
                annoAccess.SetPopupProperty(manuscriptInfo.PopupInfo.RichTextData);
            }

            if (!annoFlg)
            {
                // Private data, fresh info and group info are produced only after a successful
                // resize or popup update.
                annoAccess.UpdatePrivateData(i_abstractAnnotationInfo);

                annoInfo = annoAccess.AnalyzeAnnotationInfo();
                if (annoInfo != null)
                {
                    annoInfo.PageNumber = i_pageIndex;
                }

                updateGroupInfo(pageAccess, annoInfo);
            }

            return annoInfo;
        }

        /// <summary>
        /// 一つの注釈を移動する
        /// </summary>
        /// <param name="i_pageIndex">移動対象の注釈がのっているページ番号</param>
        /// <param name="i_annotationIDs">対象とする注釈情報ID</param>
        /// <param name="i_ptPosition">移動量</param>
        /// <returns>一つの注釈を移動したことにより情報が変化した注釈のID</returns>
        internal IList<CDtAbstractAnnotationInfo> MoveAnnotation(
            int i_pageIndex,
            IList<uint> i_annotationIDs,
            Point i_ptPosition)
        {
            // Returns fresh info for every requested ID, whether or not it moved.
            IList<CDtAbstractAnnotationInfo> changetAnnotations = new List<CDtAbstractAnnotationInfo>();
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            List<uint> cpdflIDList = new List<uint>();

            if (i_annotationIDs != null)
            {
                foreach (uint annotationID in i_annotationIDs)
                {
                    CDtDALVINIAAnnotationAccess annoAccess = pageAccess.LoadAnnotation(annotationID);

                    // ManuscriptText moves only its popup. Other annotations are queued by engine
                    // index when the page accessor allows a Move edit, and the rest are left where
                    // they are.
                    if (annoAccess.AnalyzeAnnotationTypes() == AnnotationTypes.ManuscriptText)
                    {
                        annoAccess.MovePopupAnnotation(i_ptPosition);
                    }
                    else if (pageAccess.CanEditUnknownAnnotation(annoAccess, IwEditAnnotationCommand.Move))
                    {
                        uint cpdflID = annoAccess.GetIndexDALVINIAAnnotationAccess();
                        cpdflIDList.Add(cpdflID);
                    }
                }
            }
            else
            {
                // The null check sits in the else branch, so the throw happens before anything
                // moves.
                throw new ArgumentNullException("i_annotationIDs");
            }

            if (0 < cpdflIDList.Count)
            {
                // All queued annotations move in one engine call. Each moved annotation of a known
                // type then gets its stamp rotation reapplied and its update time refreshed.
                pageAccess.MoveAnnotation(cpdflIDList, i_ptPosition);

                foreach (uint cpdflID in cpdflIDList)
                {
                    CDtDALVINIAAnnotationAccess cpdflAccess = pageAccess.LoadAnnotationIndex(cpdflID);
                    AnnotationTypes type = cpdflAccess.AnalyzeAnnotationTypes();
                    if (type != AnnotationTypes.Unknown)
                    {
                        cpdflAccess.SetStampRotate();
                        cpdflAccess.UpdateUpdateTimeOfDay(type);
                    }
                }
            }

            // Info is gathered for each requested ID by reloading it, so it reflects the positions
            // after the move.
            foreach (uint annotationID in i_annotationIDs)
            {
                CDtAbstractAnnotationInfo annoInfo = pageAccess.LoadAnnotation(annotationID).AnalyzeAnnotationInfo();
                if (annoInfo != null)
                {
                    annoInfo.PageNumber = i_pageIndex;
                    changetAnnotations.Add(annoInfo);
                }
            }

            updateGroupInfo(pageAccess, changetAnnotations);

            return changetAnnotations;
        }

        /// <summary>
        /// 一つの注釈をリサイズする
        /// </summary>
        /// <param name="i_pageIndex">リサイズ対象の注釈がのっているページ番号</param>
        /// <param name="i_annotationInfo">対象とする注釈情報</param>
        /// <returns>変更対象後の注釈情報</returns>
        internal CDtAbstractAnnotationInfo ResizeAnnotation(int i_pageIndex, CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // The caller's info object is used and changed in place until it is replaced by
            // freshly analyzed info.
            CDtAbstractAnnotationInfo changedAnnoInfo = null;

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
            CDtDALVINIAAnnotationAccess annoAccess = pageAccess.LoadAnnotation(i_annotationInfo.AnnotationID);

            AnnotationTypes annoType = annoAccess.AnalyzeAnnotationTypes();
            changedAnnoInfo = i_annotationInfo;

            // The stamp rotation is reapplied before resizing. Even when the resize fails, the
            // caller's own object is returned.
            annoAccess.SetStampRotate(changedAnnoInfo);

            bool annoFlg = false;
            if (!annoAccess.SetResize(changedAnnoInfo))
            {
                annoFlg = true;
            }

            if (!annoFlg)
            {
                // Private data is not rewritten for ManuscriptText.
                if (annoType != AnnotationTypes.ManuscriptText)
                {
                    annoAccess.UpdatePrivateData(changedAnnoInfo);
                }

                changedAnnoInfo = annoAccess.AnalyzeAnnotationInfo();
                if (changedAnnoInfo != null)
                {
                    changedAnnoInfo.PageNumber = i_pageIndex;
                }

                updateGroupInfo(pageAccess, changedAnnoInfo);

                // If the resized annotation no longer lies on the page, a
                // CDtOperateOutOfPageException is logged and thrown. The resize has already been
                // applied at that point.
                if (!CDtDALVINIAAccessCommon.IsExistsOnThePage(pageAccess, changedAnnoInfo))
                {
                    CDtOperateOutOfPageException ex =
                        new CDtOperateOutOfPageException("cause resize annotation");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { ex.Message });
                    throw ex;
                }
            }

            return changedAnnoInfo;
        }

        /// <summary>
        /// 指定した注釈を削除する
        /// </summary>
        /// <param name="i_pageIndex">削除対象の注釈の乗っているページ番号</param>
        /// <param name="i_annoIDs">対象とする注釈情報ID</param>
        /// <returns>削除に伴い、情報に変更があった注釈情報</returns>
        internal IList<CDtAbstractAnnotationInfo> DeleteAnnotation(int i_pageIndex, IList<uint> i_annoIDs)
        {
            // Iterates over the IDs that RemoveAnnotation returns rather than the request, and
            // analyzes each one after removal. IDs that no longer analyze are left out of the
            // result.
            IList<CDtAbstractAnnotationInfo> deleteTargetAnnotations = new List<CDtAbstractAnnotationInfo>();
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            foreach (uint annoID in pageAccess.RemoveAnnotation(i_annoIDs))
            {
                CDtAbstractAnnotationInfo annoInfo = pageAccess.AnalyzeAllAnnotationInfo(annoID);
                if (annoInfo != null)
                {
                    annoInfo.PageNumber = i_pageIndex;
                    deleteTargetAnnotations.Add(annoInfo);
                }
            }

            updateGroupInfo(pageAccess, deleteTargetAnnotations);

            return deleteTargetAnnotations;
        }

        /// <summary>
        /// 注釈の重なり順変更
        /// </summary>
        /// <param name="i_pageIndex">注釈が乗っているページのインデックス</param>
        /// <param name="i_annotationIDs">対象とする注釈IDのリスト </param>
        /// <param name="i_groupInfoList">対象とする注釈とグループの情報</param>
        /// <param name="i_orderType">順の種類</param>
        /// <returns>注釈情報</returns>
        internal IList<CDtAbstractAnnotationInfo> SetAnnotationOrder(
                                                        int i_pageIndex,
                                                        IList<uint> i_annotationIDs,
                                                        IList<CDtPDFGroupInfo> i_groupInfoList,
                                                        OrderType i_orderType)
        {
            // Reorders annotations and also works out every engine index whose position shifts.
            // Those annotations have their rotation and update time refreshed, while only the
            // indexes the engine reports as changed are returned as info.
            IList<CDtAbstractAnnotationInfo> changedAnnotations = new List<CDtAbstractAnnotationInfo>();
            if (i_annotationIDs == null)
            {
                throw new ArgumentNullException("i_annotationIDs");
            }

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            IList<uint> changedCpdflIndexList = null;

            // maxIndex is the highest engine index. With zero annotations the unsigned subtraction
            // wraps, which is why the range logic that uses it runs only behind the 0 <
            // objectCount check.
            uint objectCount = pageAccess.GetAnnotationObjectNumber();
            uint maxIndex = objectCount - 1;

            SortedSet<uint> cpdflIndexSet = new SortedSet<uint>();
            IList<uint> targetGroupIDList = null;

            // グループ情報取得(ローカルで行う)
            if (i_groupInfoList == null || i_groupInfoList.Count == 0)
            {
                // Group IDs are gathered here only when the caller supplied no group info. An ID
                // already gathered is not looked up again, but IDs from overlapping groups may
                // repeat in the list.
                targetGroupIDList = new List<uint>();
                foreach (uint annotationID in i_annotationIDs)
                {
                    if (!targetGroupIDList.Contains(annotationID))
                    {
                        IList<uint> groupIDList = pageAccess.GetGroupIDList(annotationID);
                        if (groupIDList != null)
                        {
                            foreach (uint groupID in groupIDList)
                            {
                                targetGroupIDList.Add(groupID);
                            }
                        }
                    }
                }
            }

            // 操作前のCPDFL Index取得
            IList<uint> cpdflIndexListOnOperates = new List<uint>();
            // Engine indexes from before the operation, in request order, are kept so the code can
            // find which indexes shift.
            foreach (uint annotationID in i_annotationIDs)
            {
                CDtDALVINIAAnnotationAccess annotAccess = pageAccess.LoadAnnotation(annotationID);
                uint cpdflIndex = annotAccess.GetIndexDALVINIAAnnotationAccess();
                cpdflIndexListOnOperates.Add(cpdflIndex);
            }

            if (targetGroupIDList != null && 0 < targetGroupIDList.Count)    // グループ操作
            {
                // Group path: the engine reorders within groups and returns new indexes, compared
                // pair by pair with the old ones. Every index between an old and a new position is
                // marked as affected; for example, moving from 2 to 5 marks 2, 3, 4 and 5.
                changedCpdflIndexList = pageAccess.ChangeAnnotationOrderInGroup(i_annotationIDs, targetGroupIDList, i_orderType);

                for (int i = 0; i < changedCpdflIndexList.Count && i < cpdflIndexListOnOperates.Count; i++)
                {
                    uint startIndex = 0;
                    uint endIndex = 0;

                    if (changedCpdflIndexList[i] != cpdflIndexListOnOperates[i])
                    {
                        if (changedCpdflIndexList[i] > cpdflIndexListOnOperates[i])
                        {
                            startIndex = cpdflIndexListOnOperates[i];
                            endIndex = changedCpdflIndexList[i];
                        }
                        else
                        {
                            startIndex = changedCpdflIndexList[i];
                            endIndex = cpdflIndexListOnOperates[i];
                        }

                        for (uint newindex = startIndex; newindex <= endIndex; newindex++)
                        {
                            cpdflIndexSet.Add(newindex);
                        }
                    }
                }

                // If no pair differed, the returned indexes themselves are marked.
                if (cpdflIndexSet.Count == 0)
                {
                    foreach (uint cpdflIndex in changedCpdflIndexList)
                    {
                        cpdflIndexSet.Add(cpdflIndex);
                    }
                }
            }
            else
            {
                // Non-group path: the targets start as the pre-operation indexes and may be
                // replaced by the group-aware list below.
                IList<uint> changeTargetIndexList = new List<uint>(cpdflIndexListOnOperates);

                // グループ状態の考慮
                if (i_groupInfoList != null && i_groupInfoList.Count > 0)
                {
                    foreach (CDtPDFGroupInfo groupInfo in i_groupInfoList)
                    {
                        // For Back and Front, each supplied group's whole index span is marked;
                        // for example, members at 4, 1 and 3 mark 1 through 4.
                        if (i_orderType == OrderType.Back || i_orderType == OrderType.Front)
                        {
                            List<uint> groupIndexList = new List<uint>();
                            foreach (uint annoID in groupInfo.IDList)
                            {
                                CDtDALVINIAAnnotationAccess annoAccess = pageAccess.LoadAnnotation(annoID);
                                uint cpdflIndex = annoAccess.GetIndexDALVINIAAnnotationAccess();
                                groupIndexList.Add(cpdflIndex);
                            }

                            groupIndexList.Sort();

                            uint end = groupIndexList[groupIndexList.Count - 1];
                            for (uint start = groupIndexList[0]; start <= end; start++)
                            {
                                cpdflIndexSet.Add(start);
                            }
                        }
                    }

                    // APIに投げるのは実際に選択された物のみ - グループ参照して連れてくる
                    changeTargetIndexList = pageAccess.ChangeAnnotationOrderGroupList(
                                                                                        i_annotationIDs,
                                                                                        i_groupInfoList,
                                                                                        i_orderType);
                }

                // Besides the targets, each order type marks the neighbours it displaces. With
                // five annotations (maxIndex 4) and a target at 2, Back marks 2 and 3, MostBack
                // marks 2 to 4, Front marks 1 and 2, and MostFront marks 0 to 2.
                if (0 < objectCount)
                {
                    switch (i_orderType)
                    {
                        case OrderType.Back:
                            foreach (uint index in changeTargetIndexList)
                            {
                                if (!cpdflIndexSet.Contains(index))
                                {
                                    cpdflIndexSet.Add(index);
                                }

                                // The bound check keeps index + 1 within the page's annotations.
                                if ((index + 1) <= maxIndex && !cpdflIndexSet.Contains(index + 1))
                                {
                                    cpdflIndexSet.Add(index + 1);
                                }
                            }

                            break;

                        case OrderType.MostBack:
                            // MostBack finds the smallest target index and marks everything from
                            // there up to maxIndex.
                            int minIndex = 0;
                            int beforeMinIndex = -1;
                            for (int count = 0; count < changeTargetIndexList.Count; count++)
                            {
                                if (count == 0)
                                {
                                    beforeMinIndex = (int)changeTargetIndexList[count];
                                }
                                else
                                {
                                    beforeMinIndex = Math.Min(beforeMinIndex, (int)changeTargetIndexList[count]);
                                }
                            }

                            minIndex = beforeMinIndex;

                            for (int index = minIndex; index <= maxIndex; index++)
                            {
                                cpdflIndexSet.Add((uint)index);
                            }

                            break;

                        case OrderType.Front:
                            foreach (uint index in changeTargetIndexList)
                            {
                                if (!cpdflIndexSet.Contains(index))
                                {
                                    cpdflIndexSet.Add(index);
                                }

                                // The signed cast lets index 0 produce -1, which the check then
                                // skips.
                                int objIndex = (int)index - 1;
                                if (0 <= objIndex && !cpdflIndexSet.Contains((uint)objIndex))
                                {
                                    cpdflIndexSet.Add((uint)objIndex);
                                }
                            }

                            break;

                        case OrderType.MostFront:
                            // MostFront finds the largest target index and marks everything from
                            // there down to 0.
                            int frontMostIndex = 0;
                            int beforeMaxIndex = -1;
                            for (int count = 0; count < changeTargetIndexList.Count; count++)
                            {
                                if (count == 0)
                                {
                                    beforeMaxIndex = (int)changeTargetIndexList[count];
                                }
                                else
                                {
                                    beforeMaxIndex = Math.Max(beforeMaxIndex, (int)changeTargetIndexList[count]);
                                }
                            }

                            frontMostIndex = beforeMaxIndex;

                            for (int index = frontMostIndex; 0 <= index; index--)
                            {
                                cpdflIndexSet.Add((uint)index);
                            }

                            break;
                    }
                }

                // The actual reorder runs only after the affected set has been computed, because
                // the set is based on pre-operation indexes.
                changedCpdflIndexList = pageAccess.ChangeAnnotationOrder(changeTargetIndexList, i_orderType);
            }

            // 操作したオブジェクトのIndexの変更の通知
            foreach (uint cpdflIndex in cpdflIndexSet)
            {
                // Every affected annotation of a known type gets its rotation and update time
                // refreshed, including neighbours the caller did not select.
                CDtDALVINIAAnnotationAccess cpdflAccess = pageAccess.LoadAnnotationIndex(cpdflIndex);
                AnnotationTypes type = cpdflAccess.AnalyzeAnnotationTypes();
                if (type != AnnotationTypes.Unknown)
                {
                    cpdflAccess.SetStampRotate();
                    cpdflAccess.UpdateUpdateTimeOfDay(type);
                }
            }

            // The return value covers only the indexes the engine reports as changed, not the
            // whole affected set.
            foreach (uint cpdflIndex in changedCpdflIndexList)
            {
                CDtDALVINIAAnnotationAccess annoAccess = pageAccess.LoadAnnotationIndex(cpdflIndex);
                CDtAbstractAnnotationInfo annoInfo = annoAccess.AnalyzeAnnotationInfo();

                if (annoInfo != null)
                {
                    annoInfo.PageNumber = i_pageIndex;
                    changedAnnotations.Add(annoInfo);
                }
            }

            updateGroupInfo(pageAccess, changedAnnotations);

            // When group IDs were looked up locally, returned members of a group are flagged
            // Selected.
            if (targetGroupIDList != null)
            {
                foreach (CDtAbstractAnnotationInfo annoInfo in changedAnnotations)
                {
                    if (annoInfo.GroupInfo != null)
                    {
                        annoInfo.GroupInfo.Selected = true;
                    }
                }
            }

            return changedAnnotations;
        }

        /// <summary>
        /// 選択データを注釈領域用のコピー用バッファに格納
        /// </summary>
        /// <param name="i_pageIndex">コピーするページインデックス</param>
        /// <param name="i_annotationIDs">対象とする注釈IDリスト</param>
        /// <param name="i_externFileName">ドキュメントが管理する所以外のコピー領域に退避する場合のファイル名(不要の場合はnullを指定</param>
        internal void CopyAnnotation(int i_pageIndex, IList<uint> i_annotationIDs, string i_externFileName)
        {
            // Copies into the document's annotation buffer and records Annotation as the copy
            // type. When an external file name is given, the page accessor is handed to
            // CDtExternalObjectCopier.PasteTo with DtMakeMethod.Annotation, and the copier is
            // disposed afterwards.
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
            pageAccess.CopyAnnotation(i_annotationIDs);

            m_pdfCopyDataState = DtPdfCopiedDataState.Annotation;

            if (!string.IsNullOrEmpty(i_externFileName))
            {
                using (CDtExternalObjectCopier copier = CDtExternalObjectCopier.CreateNew(m_dalviniaDocumentAccess, i_externFileName))
                {
                    copier.PasteTo(pageAccess, DtMakeMethod.Annotation);
                }
            }
        }

        /// <summary>
        /// 選択データを注釈領域用のコピー用バッファに格納後、注釈を削除
        /// </summary>
        /// <param name="i_pageIndex">切り取るページのインデックス</param>
        /// <param name="i_annotationIDs">対象とする注釈IDリスト</param>
        /// <param name="i_externFileName">ドキュメントが管理する所以外のコピー領域に退避する場合のファイル名(不要の場合はnullを指定する)</param>
        /// <returns>注釈情報の集合</returns>
        internal IList<CDtAbstractAnnotationInfo> CutAnnotation(
            int i_pageIndex,
            IList<uint> i_annotationIDs,
            string i_externFileName)
        {
            // The cut returns the removed IDs. Only those that still analyze afterwards appear in
            // the result, and the copy type becomes Annotation.
            IList<CDtAbstractAnnotationInfo> changedAnnotations = new List<CDtAbstractAnnotationInfo>();

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            IList<uint> removedIDs = pageAccess.CutAnnotation(i_annotationIDs);

            m_pdfCopyDataState = DtPdfCopiedDataState.Annotation;

            foreach (uint annotationId in removedIDs)
            {
                CDtAbstractAnnotationInfo annoInfo = pageAccess.AnalyzeAllAnnotationInfo(annotationId);
                if (annoInfo != null)
                {
                    annoInfo.PageNumber = i_pageIndex;
                    changedAnnotations.Add(annoInfo);
                }
            }

            updateGroupInfo(pageAccess, changedAnnotations);

            // Same external-file handling as CopyAnnotation, run after the cut and its result have
            // been gathered.
            if (!string.IsNullOrEmpty(i_externFileName))
            {
                using (CDtExternalObjectCopier copier = CDtExternalObjectCopier.CreateNew(m_dalviniaDocumentAccess, i_externFileName))
                {
                    copier.PasteTo(pageAccess, DtMakeMethod.Annotation);
                }
            }

            return changedAnnotations;
        }

        /// <summary>
        /// 注釈用コピーバッファに格納した注釈を指定して位置に貼り付内容の注釈情報を返す
        /// </summary>
        /// <param name="i_pageIndex">ページ番号</param>
        /// <param name="i_copyPageHeight">ページ領域の高さ</param>
        /// <param name="i_dislocate">貼り付け差し位置</param>
        /// <param name="i_dislocationFactor">貼り付け差し位置を調整するときの係数</param>
        /// <param name="i_adjustInPage">貼り付け調整の判定</param>
        /// <returns>貼り付けた注釈の情報</returns>
        internal IList<CDtAbstractAnnotationInfo> PasteAnnotation(
            int i_pageIndex,
            double i_copyPageHeight,
            Point i_dislocate,
            int i_dislocationFactor,
            bool i_adjustInPage)
        {
            // Pastes from the document's annotation buffer at the given dislocation and factor.
            IList<CDtAbstractAnnotationInfo> pasteAnnotations = new List<CDtAbstractAnnotationInfo>();

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
            IList<CDtDALVINIAAnnotationAccess> pasteCpdflAnnotationAccessors =
                pageAccess.PasteAnnotation(
                    i_copyPageHeight,
                    i_dislocate,
                    i_dislocationFactor,
                    i_adjustInPage,
                    true,
                    null);

            // Pasted annotations of known type first get their rotation and update time refreshed,
            // then all of them are analyzed in a second pass.
            foreach (CDtDALVINIAAnnotationAccess cpdflAnnotationAccess in pasteCpdflAnnotationAccessors)
            {
                AnnotationTypes type = cpdflAnnotationAccess.AnalyzeAnnotationTypes();
                if (type != AnnotationTypes.Unknown)
                {
                    cpdflAnnotationAccess.SetStampRotate();
                    cpdflAnnotationAccess.UpdateUpdateTimeOfDay(type);
                }
            }

            foreach (CDtDALVINIAAnnotationAccess cpdflAnnotationAccess in pasteCpdflAnnotationAccessors)
            {
                CDtAbstractAnnotationInfo annoInfo = cpdflAnnotationAccess.AnalyzeAnnotationInfo();
                if (annoInfo != null)
                {
                    // With i_adjustInPage, a pasted annotation found outside the page raises
                    // CDtOperateOutOfPageException after logging. The paste itself has already
                    // happened by then.
                    if (i_adjustInPage && !CDtDALVINIAAccessCommon.IsExistsOnThePage(pageAccess, annoInfo))
                    {
                        CDtOperateOutOfPageException ex =
                            new CDtOperateOutOfPageException("cause paste annotation");
                        CDtDefines.LOGGER.LogError("{0}", new object[] { ex.Message });
                        throw ex;
                    }

                    annoInfo.PageNumber = i_pageIndex;
                    pasteAnnotations.Add(annoInfo);
                }
            }

            updateGroupInfo(pageAccess, pasteAnnotations);

            return pasteAnnotations;
        }

        /// <summary>
        /// 1ページ以上貼り付けがされたときに通知するメソッド
        /// </summary>
        /// <param name="i_pageIndex">仮にペーストされたページを通知</param>
        /// <param name="i_copyPageHeight">ページ領域の高さ</param>
        /// <param name="i_dislocate">貼り付け差し位置</param>
        /// <param name="i_dislocationFactor">貼り付け差し位置を調整するときの係数</param>
        /// <param name="i_adjustInPage">貼り付け調整の判定</param>
        /// <returns>貼り付けた注釈の情報</returns>
        internal IList<CDtAbstractAnnotationInfo> SubsequentPagesPaste(
            int i_pageIndex,
            double i_copyPageHeight,
            Point i_dislocate,
            int i_dislocationFactor,
            bool i_adjustInPage)
        {
            // Same paste sequence as PasteAnnotation, but with no off-page check, even when
            // i_adjustInPage is true.
            IList<CDtAbstractAnnotationInfo> pasteAnnotations = new List<CDtAbstractAnnotationInfo>();

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
            IList<CDtDALVINIAAnnotationAccess> pasteCpdflAnnotationAccessors =
                pageAccess.PasteAnnotation(
                i_copyPageHeight,
                i_dislocate,
                i_dislocationFactor,
                i_adjustInPage,
                true,
                null);

            foreach (CDtDALVINIAAnnotationAccess cpdflAnnotationAccess in pasteCpdflAnnotationAccessors)
            {
                AnnotationTypes type = cpdflAnnotationAccess.AnalyzeAnnotationTypes();
                if (type != AnnotationTypes.Unknown)
                {
                    cpdflAnnotationAccess.SetStampRotate();
                    cpdflAnnotationAccess.UpdateUpdateTimeOfDay(type);
                }
            }

            foreach (CDtDALVINIAAnnotationAccess cpdflAnnotationAccess2 in pasteCpdflAnnotationAccessors)
            {
                CDtAbstractAnnotationInfo annoInfo = cpdflAnnotationAccess2.AnalyzeAnnotationInfo();
                if (annoInfo != null)
                {
                    annoInfo.PageNumber = i_pageIndex;
                    pasteAnnotations.Add(annoInfo);
                }
            }

            updateGroupInfo(pageAccess, pasteAnnotations);

            return pasteAnnotations;
        }

        /// <summary>
        /// 他PDFから注釈をコピーして、注釈を貼り付ける
        /// </summary>
        /// <param name="i_sourceFileName">情報を知りたいファイルのパス</param>
        /// <param name="i_pageIndex">貼り付けるページ番号</param>
        /// <param name="i_dislocate">貼り付け差位置</param>
        /// <param name="i_dislocationFactor">貼り付け差位置を係数</param>
        /// <returns>貼り付けた注釈情報</returns>
        internal IList<CDtAbstractAnnotationInfo> CopyFromOtherDocumentAndPaste(
            string i_sourceFileName,
            int i_pageIndex,
            Point i_dislocate,
            int i_dislocationFactor)
        {
            // The copier reads annotations from i_sourceFileName onto the target page and returns
            // their info. A null result is tolerated by the PageNumber loop and by
            // updateGroupInfo, and is returned as it is.
            IList<CDtAbstractAnnotationInfo> pasteAnnotations = new List<CDtAbstractAnnotationInfo>();
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);

            using (CDtExternalObjectCopier copier = CDtExternalObjectCopier.CreateNew(m_dalviniaDocumentAccess, i_sourceFileName))
            {
                var targetPage = this.m_dalviniaDocumentAccess.GetPage(pageNumber);
                pasteAnnotations = copier.CopyFrom<CDtAbstractAnnotationInfo>(targetPage, i_dislocate, i_dislocationFactor, DtMakeMethod.Annotation);
            }

            if (pasteAnnotations != null)
            {
                foreach (var annoInfo in pasteAnnotations)
                {
                    annoInfo.PageNumber = i_pageIndex;
                }
            }

            updateGroupInfo(m_dalviniaDocumentAccess.GetPage(pageNumber), pasteAnnotations);

            return pasteAnnotations;
        }

        /// <summary>
        /// 注釈編集のアブソーバを破棄する
        /// </summary>
        internal void ClearEditObject()
        {
            // Resets the engine undo manager. Each edit-bracket method here does nothing when no
            // undo manager exists.
            CDtDALVINIAUndoManagerAccess undoManagerAccess = m_dalviniaDocumentAccess.GetUndoManager();
            if (undoManagerAccess != null)
            {
                undoManagerAccess.ResetUndo();
            }
        }

        /// <summary>
        /// 注釈編集開始
        /// </summary>
        internal void BeginEditObject()
        {
            // Opens an engine edit bracket. EndEditObject or CancelEditObject closes it.
            CDtDALVINIAUndoManagerAccess undoManagerAccess = m_dalviniaDocumentAccess.GetUndoManager();
            if (undoManagerAccess != null)
            {
                undoManagerAccess.BeginEditObject();
            }
        }

        /// <summary>
        /// 注釈編集キャンセル
        /// </summary>
        internal void CancelEditObject()
        {
            // Cancels the open edit bracket in the engine undo manager.
            CDtDALVINIAUndoManagerAccess undoManagerAccess = m_dalviniaDocumentAccess.GetUndoManager();
            if (undoManagerAccess != null)
            {
                undoManagerAccess.CancelEditObject();
            }
        }

        /// <summary>
        /// 注釈編集終了
        /// </summary>
        internal void EndEditObject()
        {
            // Ends the open edit bracket in the engine undo manager.
            CDtDALVINIAUndoManagerAccess undoManagerAccess = m_dalviniaDocumentAccess.GetUndoManager();
            if (undoManagerAccess != null)
            {
                undoManagerAccess.EndEditObject();
            }
        }

        /// <summary>
        /// Undo(アンドゥ)を行う
        /// </summary>
        internal void Undo()
        {
            try
            {
                // The pages the undo affects are switched to manual update before undoing. The
                // finally block rebuilds their contents and restores automatic update even if Undo
                // throws.
                CDtDALVINIAUndoManagerAccess undoAccess = m_dalviniaDocumentAccess.GetUndoManager();

                if (undoAccess != null)
                {
                    IList<int> pageNumberList = undoAccess.GetUndoPageList();
                    this.m_dalviniaDocumentAccess.SetManualUpdate(pageNumberList, true);

                    try
                    {
                        undoAccess.Undo();
                    }
                    finally
                    {
                        this.m_dalviniaDocumentAccess.UpdatePageContents(pageNumberList);
                        this.m_dalviniaDocumentAccess.SetManualUpdate(pageNumberList, false);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// Redo(リドゥ)を行う
        /// </summary>
        internal void Redo()
        {
            try
            {
                // Mirror of Undo, using the redo page list.
                CDtDALVINIAUndoManagerAccess redoAccess = m_dalviniaDocumentAccess.GetUndoManager();

                if (redoAccess != null)
                {
                    var pageNumberList = redoAccess.GetRedoPageList();
                    this.m_dalviniaDocumentAccess.SetManualUpdate(pageNumberList, true);

                    try
                    {
                        redoAccess.Redo();
                    }
                    finally
                    {
                        this.m_dalviniaDocumentAccess.UpdatePageContents(pageNumberList);
                        this.m_dalviniaDocumentAccess.SetManualUpdate(pageNumberList, false);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 元に戻すの更新項目を取得
        /// </summary>
        /// <returns>元に戻す処理の更新対象一覧</returns>
        internal IList<CDtPDFUndoRedoUpdateItem> GetUndoUpdateItems()
        {
            IList<CDtPDFUndoRedoUpdateItem> result = null;
            try
            {
                // The raw engine history is reduced by getUndoRedoUpdateItems to one item per
                // annotation. Errors are logged and rethrown.
                CIwHistoryInfo[] undoHis = m_dalviniaDocumentAccess.GetUndoManager().GetUndoInfo();
                result = getUndoRedoUpdateItems(undoHis);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// やり直すの更新項目を取得
        /// </summary>
        /// <returns>やり直す処理の更新対象一覧</returns>
        internal IList<CDtPDFUndoRedoUpdateItem> GetRedoUpdateItems()
        {
            IList<CDtPDFUndoRedoUpdateItem> result = null;
            try
            {
                // Same reduction as GetUndoUpdateItems, applied to the redo history.
                CIwHistoryInfo[] redoHis = m_dalviniaDocumentAccess.GetUndoManager().GetRedoInfo();
                result = getUndoRedoUpdateItems(redoHis);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// ページリストマネージャのインデクス番号と実ページ位置に存在する注釈情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_dataExclusion">除外を行うデータの種類(Noneで注釈全データ通知)</param>
        /// <returns>注釈情報</returns>
        internal IList<CDtAbstractAnnotationInfo> GetPageAnnotationData(
            int i_pageIndex,
            DtDataExclusion i_dataExclusion)
        {
            // Walks every annotation by engine index in order. The exclusion gains
            // NeedOwnerAuthority when the user lacks owner rights, and annotations filtered out
            // analyze to null and are skipped.
            IList<CDtAbstractAnnotationInfo> annotations = new List<CDtAbstractAnnotationInfo>();
            try
            {
                int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
                CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

                uint objectCount = pageAccess.GetAnnotationObjectNumber();
                i_dataExclusion = getDataExclusionReflectedAuthorityStatus(i_dataExclusion);

                for (uint count = 0; count < objectCount; count++)
                {
                    CDtDALVINIAAnnotationAccess annotationAccess = pageAccess.LoadAnnotationIndex(count);
                    CDtAbstractAnnotationInfo annotationInfo =
                        pageAccess.AnalyzeAllAnnotationInfo(annotationAccess, i_dataExclusion);
                    if (annotationInfo != null)
                    {
                        annotationInfo.PageNumber = i_pageIndex;
                        annotations.Add(annotationInfo);
                    }
                }

                updateGroupInfo(pageAccess, annotations);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return annotations;
        }

        /// <summary>
        /// ページリストマネージャのインデクス番号と実ページ位置に存在する注釈情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_dataExclusion">除外を行うデータの種類(Noneで注釈全データ通知)</param>
        /// <returns>署名欄情報</returns>
        internal IList<CDtAbstractAnnotationInfo> GetPageSignatureData(
            int i_pageIndex,
            DtDataExclusion i_dataExclusion)
        {
            // Returns only StampAccept annotations, and attaches no group info, unlike
            // GetPageAnnotationData.
            IList<CDtAbstractAnnotationInfo> annotations = new List<CDtAbstractAnnotationInfo>();

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            uint objectCount = pageAccess.GetAnnotationObjectNumber();
            i_dataExclusion = getDataExclusionReflectedAuthorityStatus(i_dataExclusion);

            for (uint count = 0; count < objectCount; count++)
            {
                CDtDALVINIAAnnotationAccess annotationAccess = pageAccess.LoadAnnotationIndex(count);
                if (pageAccess.AnalyzeAllAnnotationTypes(annotationAccess, i_dataExclusion) == AnnotationTypes.StampAccept)
                {
                    CDtAbstractAnnotationInfo annotationInfo = pageAccess.AnalyzeAllAnnotationInfo(annotationAccess, i_dataExclusion);
                    if (annotationInfo != null)
                    {
                        annotationInfo.PageNumber = i_pageIndex;
                        annotations.Add(annotationInfo);
                    }
                }
            }

            return annotations;
        }

        /// <summary>
        /// ページリストマネージャのインデクス番号と実ページ位置に存在する注釈情報を要求されたID版で取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_annotationIDs">注釈ID</param>
        /// <param name="i_dataExclusion">除外を行うデータの種類(Noneで注釈全データ通知)</param>
        /// <returns>注釈情報</returns>
        internal IList<CDtAbstractAnnotationInfo> GetPageAnnotationData(
            int i_pageIndex,
            IList<uint> i_annotationIDs,
            DtDataExclusion i_dataExclusion)
        {
            // Looks up only the requested IDs, with the same owner-authority exclusion. Each
            // result is logged before it is added.
            IList<CDtAbstractAnnotationInfo> annotations = new List<CDtAbstractAnnotationInfo>();
            try
            {
                if (i_annotationIDs == null)
                {
                    throw new ArgumentNullException("i_annotationIDs");
                }

                int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
                CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
                i_dataExclusion = getDataExclusionReflectedAuthorityStatus(i_dataExclusion);

                foreach (uint annotationID in i_annotationIDs)
                {
                    CDtAbstractAnnotationInfo annotationInfo =
                        pageAccess.AnalyzeAllAnnotationInfo(annotationID, i_dataExclusion);
                    if (annotationInfo != null)
                    {
                        annotationInfo.PageNumber = i_pageIndex;
                        CDtDefines.LOGGER.LogInformation(
                            "[CDtAccessPDF.GetPageAnnotationData] annotationInfo : {0}",
                            new object[] { annotationInfo });

                        annotations.Add(annotationInfo);
                    }
                }

                updateGroupInfo(pageAccess, annotations);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return annotations;
        }

        /// <summary>
        /// ページリストマネージャのインデクス番号と実ページ位置に存在する署名欄情報を要求されたID版で取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_signatureIDs">署名欄ID</param>
        /// <returns>署名欄情報</returns>
        internal IList<CDtAbstractAnnotationInfo> GetPageAnnotationData(int i_pageIndex, IList<int> i_signatureIDs)
        {
            // Signature IDs are ints resolved through AnalyzeSignatureInfo, unlike the uint
            // annotation IDs of the other overload. The exclusion starts from None.
            IList<CDtAbstractAnnotationInfo> annotations = new List<CDtAbstractAnnotationInfo>();
            try
            {
                if (i_signatureIDs == null)
                {
                    throw new ArgumentNullException("i_signatureIDs");
                }

                int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
                CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
                DtDataExclusion exclusion = getDataExclusionReflectedAuthorityStatus(DtDataExclusion.None);

                foreach (int signatureID in i_signatureIDs)
                {
                    CDtAbstractAnnotationInfo annotationInfo = null;
                    annotationInfo = pageAccess.AnalyzeSignatureInfo(signatureID, exclusion);
                    if (annotationInfo != null)
                    {
                        annotationInfo.PageNumber = i_pageIndex;
                        annotations.Add(annotationInfo);
                    }
                }

                updateGroupInfo(pageAccess, annotations);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return annotations;
        }

        /// <summary>
        /// グループで取得した際に、グループを構成する各要素について、その情報を返す
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_annotationIndexList">注釈のCPDFL index</param>
        /// <param name="i_dataExclusion">除外を行うデータの種類(Noneで注釈全データ通知)</param>
        /// <returns>注釈情報のリスト</returns>
        internal IList<CDtAbstractAnnotationInfo> GetAnnotationOnWholeGroupByIndexList(
            int i_pageIndex,
            IList<uint> i_annotationIndexList,
            DtDataExclusion i_dataExclusion)
        {
            // The entries are engine indexes resolved with LoadAnnotationIndex. A null list is
            // logged and thrown.
            IList<CDtAbstractAnnotationInfo> result = new List<CDtAbstractAnnotationInfo>();
            try
            {
                if (i_annotationIndexList == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_annotationIndexList");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { ex.Message });
                    throw ex;
                }

                int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
                CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
                i_dataExclusion = getDataExclusionReflectedAuthorityStatus(i_dataExclusion);
                foreach (uint annoID in i_annotationIndexList)
                {
                    CDtDALVINIAAnnotationAccess annoAccess = pageAccess.LoadAnnotationIndex(annoID);
                    CDtAbstractAnnotationInfo annotationInfo =
                        pageAccess.AnalyzeAllAnnotationInfo(annoAccess, i_dataExclusion);
                    if (annotationInfo != null)
                    {
                        annotationInfo.PageNumber = i_pageIndex;
                        result.Add(annotationInfo);
                    }
                }

                updateGroupInfo(pageAccess, result);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// 指定した注釈IDリストから、グループを構成するすべてのIDを返す
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_annotationIDs">対象のすべての注釈ID</param>
        /// <returns>グループを構成するすべてのIDリスト</returns>
        internal IList<uint> GetAnnotationIDsOnWholeGroup(int i_pageIndex, IList<uint> i_annotationIDs)
        {
            // Starts from the request (a null list makes the List constructor throw) and appends
            // group members not yet present. Duplicates already in the request stay. For example,
            // [3] with group [2,3,4] gives [3,2,4].
            List<uint> result = new List<uint>(i_annotationIDs);
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
            foreach (uint annoID in i_annotationIDs)
            {
                IList<uint> groupIDs = pageAccess.GetGroupIDList(annoID);
                if (groupIDs != null)
                {
                    foreach (uint groupID in groupIDs)
                    {
                        if (!result.Contains(groupID))
                        {
                            result.Add(groupID);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 指定した点位置からPDF上に存在する注釈情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_ptPosition">指定位置</param>
        /// <returns>ヒットした注釈情報</returns>
        internal CDtAbstractAnnotationInfo GetHitAnnotationData(int i_pageIndex, Point i_ptPosition)
        {
            // Scans from the highest engine index down, so the topmost hit wins. A hit that
            // analyzes to null is skipped, and the scan continues.
            CDtAbstractAnnotationInfo annotationInfo = null;

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            uint objectCount = pageAccess.GetAnnotationObjectNumber();
            DtDataExclusion exclusion = getDataExclusionReflectedAuthorityStatus(DtDataExclusion.None);

            for (int count = (int)objectCount - 1; count >= 0; count--)
            {
                CDtDALVINIAAnnotationAccess annotationAccess = pageAccess.LoadAnnotationIndex((uint)count);
                if (annotationAccess.IsHit(i_ptPosition))
                {
                    annotationInfo = pageAccess.AnalyzeAllAnnotationInfo(annotationAccess, exclusion);
                    if (annotationInfo != null)
                    {
                        annotationInfo.PageNumber = i_pageIndex;
                        // The hit annotation's group is attached and flagged Selected.
                        updateGroupInfo(pageAccess, annotationInfo);
                        if (annotationInfo.GroupInfo != null)
                        {
                            annotationInfo.GroupInfo.Selected = true;
                        }

                        switch (annotationInfo.AppAnnotationType)
                        {
                            // Free-text kinds also report whether the point lies in the text-edit
                            // area and the character-hit result. Callouts additionally report
                            // whether the text box or the leader line was hit.
                            case AnnotationTypes.TextMemo:
                            case AnnotationTypes.Underline:
                            case AnnotationTypes.Strikethrough:
                                (annotationInfo as CDtFreeTextAnnotationInfo).IsHitTextEditArea = annotationAccess.IsHitTextEditRect(i_ptPosition);
                                (annotationInfo as CDtFreeTextAnnotationInfo).IsHitCaretIndex = annotationAccess.IsHitChar(i_ptPosition);
                                break;
                            case AnnotationTypes.Callout:
                                CDtCalloutAnnotationInfo calloutInfo = annotationInfo as CDtCalloutAnnotationInfo;
                                calloutInfo.IsHitTextEditArea = annotationAccess.IsHitTextEditRect(i_ptPosition);
                                calloutInfo.IsHitCaretIndex = annotationAccess.IsHitChar(i_ptPosition);
                                if (annotationAccess.IsHitTextbox(i_ptPosition))
                                {
                                    calloutInfo.IsHitType = TextMemoType.TextBox;
                                }
                                else
                                {
                                    calloutInfo.IsHitType = TextMemoType.Line;
                                }

                                break;
                            default:
                                break;
                        }

                        // Leaves the scan after the first annotation that produced info.
                        break;
                    }
                }
            }

            return annotationInfo;
        }

        /// <summary>
        /// 指定した点位置からPDF上に存在する署名欄情報を捜し、ある場合にその情報を通知する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_ptPosition">マウスの入力位置</param>
        /// <returns>ヒットした署名欄情報(該当なければnull)</returns>
        internal CDtAbstractAnnotationInfo GetHitSignatureData(int i_pageIndex, Point i_ptPosition)
        {
            // Same top-down scan, restricted to StampAccept and StampApproval, and with no group
            // info attached.
            CDtAbstractAnnotationInfo annotationInfo = null;

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            uint objectCount = pageAccess.GetAnnotationObjectNumber();
            DtDataExclusion exclusion = getDataExclusionReflectedAuthorityStatus(DtDataExclusion.None);

            for (int count = (int)objectCount - 1; count >= 0; count--)
            {
                CDtDALVINIAAnnotationAccess annotationAccess = pageAccess.LoadAnnotationIndex((uint)count);
                AnnotationTypes annoType = pageAccess.AnalyzeAllAnnotationTypes(annotationAccess, exclusion);

                if (annoType == AnnotationTypes.StampAccept || annoType == AnnotationTypes.StampApproval)
                {
                    if (annotationAccess.IsHit(i_ptPosition))
                    {
                        annotationInfo = pageAccess.AnalyzeAllAnnotationInfo(annotationAccess, exclusion);
                        if (annotationInfo != null)
                        {
                            annotationInfo.PageNumber = i_pageIndex;
                            break;
                        }
                    }
                }
            }

            return annotationInfo;
        }

        /// <summary>
        /// 指定した矩形領域からPDF上に存在する注釈情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_rtPosition">指定位置</param>
        /// <returns>ヒットした注釈情報(該当なければnull)</returns>
        internal IList<CDtAbstractAnnotationInfo> GetHitAnnotationData(int i_pageIndex, Rect i_rtPosition)
        {
            // A grouped annotation counts as hit only if every member of its group is inside the
            // rectangle. The members are then remembered in leftTargets and added later without
            // re-testing; if any member misses, all group IDs are skipped. For example, group
            // [1,2] with only 1 inside returns neither.
            IList<CDtAbstractAnnotationInfo> annotations = new List<CDtAbstractAnnotationInfo>();

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            uint objectCount = pageAccess.GetAnnotationObjectNumber();

            List<uint> equvalentAnnotationIDList = new List<uint>();
            IList<CDtDALVINIAAnnotationAccess> annotationAccessors = new List<CDtDALVINIAAnnotationAccess>();
            IDictionary<uint, CDtDALVINIAAnnotationAccess> leftTargets = new Dictionary<uint, CDtDALVINIAAnnotationAccess>();

            for (uint cpdflIndex = 0; cpdflIndex < objectCount; cpdflIndex++)
            {
                CDtDALVINIAAnnotationAccess annotationAccess = pageAccess.LoadAnnotationIndex(cpdflIndex);
                uint annotationID = annotationAccess.GetAnnotationID();
                // IDs already ruled out by a failed group test are skipped.
                if (equvalentAnnotationIDList.Contains(annotationID))
                {
                    continue;
                }

                CDtDALVINIAAnnotationAccess leftTarget = null;

                // 指定した範囲で取得したリストに入っていれば、すでにデータ取得済みなので、
                // 再度分析せずに格納しなおす
                if (leftTargets.TryGetValue(annotationID, out leftTarget))
                {
                    annotationAccessors.Add(leftTarget);
                }
                else if (annotationAccess.IsHit(i_rtPosition))
                {
                    // グループリスト毎取る、見つかったインデクス番号, 注釈IDが違うので
                    // ここではgroupの情報がない
                    IList<uint> groupIDs = pageAccess.GetGroupIDList(annotationAccess);
                    if (groupIDs != null)
                    {
                        // グループとして見るべきか否か判定する
                        IList<CDtDALVINIAAnnotationAccess> hitAnnotationAccessors = new List<CDtDALVINIAAnnotationAccess>();
                        foreach (uint groupID in groupIDs)
                        {
                            leftTarget = pageAccess.LoadAnnotation(groupID);

                            if (leftTarget.IsHit(i_rtPosition))
                            {
                                hitAnnotationAccessors.Add(leftTarget);
                            }
                            else
                            {
                                hitAnnotationAccessors.Clear();
                                break;
                            }
                        }

                        // All members hit: they are registered for reuse, and the annotation that
                        // triggered the test is collected now.
                        if (0 < hitAnnotationAccessors.Count)
                        {
                            foreach (var hitAnnotationAccess in hitAnnotationAccessors)
                            {
                                leftTargets.Add(hitAnnotationAccess.GetAnnotationID(), hitAnnotationAccess);
                            }

                            annotationAccessors.Add(annotationAccess);
                        }
                        else
                        {
                            foreach (uint groupID in groupIDs)
                            {
                                equvalentAnnotationIDList.Add(groupID);
                            }
                        }
                    }
                    else
                    {
                        annotationAccessors.Add(annotationAccess);
                    }
                }
            }

            // The exclusion is computed once, and analysis happens after the scan, once per
            // collected accessor.
            DtDataExclusion exclusion = getDataExclusionReflectedAuthorityStatus(DtDataExclusion.None);
            foreach (CDtDALVINIAAnnotationAccess annotationAccess in annotationAccessors)
            {
                CDtAbstractAnnotationInfo annotationInfo =
                    pageAccess.AnalyzeAllAnnotationInfo(annotationAccess, exclusion);
                if (annotationInfo != null)
                {
                    annotationInfo.PageNumber = i_pageIndex;
                    annotations.Add(annotationInfo);
                }
            }

            updateGroupInfo(pageAccess, annotations);

            return annotations;
        }

        /// <summary>
        /// 指定した矩形領域からPDF上に存在する署名欄情報を捜し、ある場合にその情報を通知する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_rtPosition">指定領域</param>
        /// <returns>ヒットした署名欄情報(該当なければnull)</returns>
        internal IList<CDtAbstractAnnotationInfo> GetHitSignatureData(int i_pageIndex, Rect i_rtPosition)
        {
            // Only StampAccept annotations hit by the rectangle, in index order.
            IList<CDtAbstractAnnotationInfo> annotations = new List<CDtAbstractAnnotationInfo>();
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            uint objectCount = pageAccess.GetAnnotationObjectNumber();
            DtDataExclusion exclusion = getDataExclusionReflectedAuthorityStatus(DtDataExclusion.None);
            for (uint cpdflIndex = 0; cpdflIndex < objectCount; cpdflIndex++)
            {
                CDtDALVINIAAnnotationAccess annotationAccess = pageAccess.LoadAnnotationIndex(cpdflIndex);
                AnnotationTypes annoType = pageAccess.AnalyzeAllAnnotationTypes(annotationAccess, exclusion);

                if (annoType == AnnotationTypes.StampAccept && annotationAccess.IsHit(i_rtPosition))
                {
                    CDtAbstractAnnotationInfo annotationInfo =
                        pageAccess.AnalyzeAllAnnotationInfo(annotationAccess, exclusion);

                    if (annotationInfo != null)
                    {
                        annotationInfo.PageNumber = i_pageIndex;
                        annotations.Add(annotationInfo);
                    }
                }
            }

            return annotations;
        }

        /// <summary>
        /// 指定した注釈インデックスのBezier点を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_annotationID">注釈ID</param>
        /// <returns>Bezier点</returns>
        [CLSCompliant(false)]
        public IList<Point> GetCloudBezierPoints(int i_pageIndex, uint i_annotationID)
        {
            // Loads the annotation by ID on the mapped page and returns its cloud Bezier points.
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).LoadAnnotation(i_annotationID).GetCloudBezierPoints();
        }

        /// <summary>
        /// 指定した点位置から注釈情報より実行可能カーソル情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_ptPosition">指定位置</param>
        /// <param name="i_canHitAnnotation">注釈がヒットしない場合のみTRUE、注釈がヒットした場合はFALSE</param>
        /// <returns>実行可能な注釈情報</returns>
        internal CDtOperatableCursorInfo GetOperatableCursorInfo(
            int i_pageIndex,
            Point i_ptPosition,
            bool i_canHitAnnotation)
        {
            // The topmost hit of a known type wins. When i_canHitAnnotation is false, only
            // StampAccept and StampApproval count. StampAccept and ManuscriptText map to CanMove;
            // StampReject maps to CanSelect when a Move edit is allowed and to CanMove otherwise.
            // Everything else maps to CanTextEdit inside its text-edit rectangle and CanSelect
            // elsewhere. Returns null when nothing qualifies.
            var operationType = AnnotationOperationType.None;
            CDtOperatableCursorInfo operationCursorInfo = null;
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            uint objectCount = pageAccess.GetAnnotationObjectNumber();
            DtDataExclusion exclusion = getDataExclusionReflectedAuthorityStatus(DtDataExclusion.None);

            for (int count = (int)objectCount - 1; count >= 0; count--)
            {
                CDtDALVINIAAnnotationAccess annotationAccess = pageAccess.LoadAnnotationIndex((uint)count);

                if (annotationAccess.IsHit(i_ptPosition))
                {
                    AnnotationTypes annoType = pageAccess.AnalyzeAllAnnotationTypes(annotationAccess, exclusion);
                    if (annoType != AnnotationTypes.Unknown)
                    {
                        if (i_canHitAnnotation ||
                            annoType == AnnotationTypes.StampAccept ||
                            annoType == AnnotationTypes.StampApproval)
                        {
                            if (annoType == AnnotationTypes.StampAccept ||
                                annoType == AnnotationTypes.ManuscriptText)
                            {
                                operationType = AnnotationOperationType.CanMove;
                            }
                            else if (annoType == AnnotationTypes.StampReject)
                            {
                                if (annotationAccess.CanEdit(IwEditAnnotationCommand.Move))
                                {
                                    operationType = AnnotationOperationType.CanSelect;
                                }
                                else
                                {
                                    operationType = AnnotationOperationType.CanMove;
                                }
                            }
                            else
                            {
                                if (annotationAccess.IsHitTextEditRect(i_ptPosition))
                                {
                                    operationType = AnnotationOperationType.CanTextEdit;
                                }
                                else
                                {
                                    operationType = AnnotationOperationType.CanSelect;
                                }
                            }

                            operationCursorInfo = new CDtOperatableCursorInfo();
                            operationCursorInfo.HitX = i_ptPosition.X;
                            operationCursorInfo.HitY = i_ptPosition.Y;
                            operationCursorInfo.ID = annotationAccess.GetAnnotationID();
                            operationCursorInfo.AnnotationType = annoType;
                            operationCursorInfo.OperationType = operationType;
                            break;
                        }
                    }
                }
            }

            return operationCursorInfo;
        }

        /// <summary>
        /// フォント埋め込み共有開始
        /// </summary>
        internal void StartFontReuse()
        {
            // Font reuse is a bracket: start it here, then end or cancel it. All three methods
            // forward to the document access.
            m_dalviniaDocumentAccess.StartFontReuse();
        }

        /// <summary>
        /// フォント埋め込み共有終了
        /// </summary>
        internal void EndFontReuse()
        {
            m_dalviniaDocumentAccess.EndFontReuse();
        }

        /// <summary>
        /// フォント埋め込み共有キャンセル
        /// </summary>
        internal void CancelFontReuse()
        {
            m_dalviniaDocumentAccess.CancelFontReuse();
        }

        /// <summary>
        /// ドキュメント再利用
        /// </summary>
        internal void ResetDocument()
        {
            // Forwards to the document access's ResetDocument. No page list or cache state in this
            // class is touched.
            m_dalviniaDocumentAccess.ResetDocument();
        }

        /// <summary>
        /// テキスト編集時の例外処理を行うコールバックを登録する
        /// </summary>
        /// <param name="hCallback">coallbackメソッド</param>
        internal void SetExportCreateTextExceptionCallback(TellCreateTextExceptionHandler hCallback)
        {
            // Installs the callback on the current page accessor only, via the parameterless
            // GetPage.
            m_dalviniaDocumentAccess.GetPage().CallbackCreateTextException = hCallback;
        }

        /// <summary>
        /// コールバックを登録
        /// </summary>
        /// <param name="hCallback">コールバックメソッド</param>
        internal void SetExportImageExceptionCallback(TellExportImageExceptionHandler hCallback)
        {
            // Also targets only the current page accessor.
            m_dalviniaDocumentAccess.GetPage().CallbackImageException = hCallback;
        }

        /// <summary>
        /// PDFへ貼り付ける画像の可否をサポートする対象か判定する
        /// </summary>
        /// <param name="szImageFile">画像ファイル</param>
        /// <returns>対象になるか否か的何否か</returns>
        internal bool IsImageCanBeUsed(string szImageFile)
        {
            // CheckSupportImage decides whether the engine can use the file. ExecuteSigning relies
            // on this to decide on logo conversion.
            return m_dalviniaDocumentAccess.CheckSupportImage(szImageFile);
        }

        /// <summary>
        /// 操作中のドキュメントのCPDFL参照を取得する
        /// </summary>
        /// <returns>操作中のドキュメントのCPDFL参照</returns>
        internal object GetPDFDocumentInstance()
        {
            // Returns the engine document as an untyped object; callers cast it.
            return m_dalviniaDocumentAccess.GetDALVINIADocumentInstance();
        }

        /// <summary>
        /// 操作中のドキュメントのファイル名を取得する
        /// </summary>
        /// <returns>操作中のドキュメントのファイル名</returns>
        internal string GetUsingPDFFileName()
        {
            // File name of the document currently open in the document access.
            return m_dalviniaDocumentAccess.OpenedPDFFileName;
        }

        /// <summary>
        /// 手書き文字取得(座標はdouble)
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>ページのテキスト情報</returns>
        internal CDtManuscriptTextCache GetManuscriptText(int i_pageIndex)
        {
            CDtManuscriptTextCache textCache = null;

            try
            {
                // Page width and height are the crop box converted from points to 96-per-inch
                // units (x 96 / 72). At 0 or 180 degrees the sides are kept; any other rotation
                // swaps them. For example, a 612 x 792 crop box at 90 degrees gives width 1056 and
                // height 816.
                textCache = new CDtManuscriptTextCache();
                int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
                var pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

                textCache.PageNumber = i_pageIndex;
                textCache.PageAngle = pageAccess.GetRotatePage();

                var cropBoxArea = pageAccess.GetCropBoxArea();
                if (textCache.PageAngle == 0 || textCache.PageAngle == 180)
                {
                    textCache.PageWidth = cropBoxArea.Width * 96d / 72d;
                    textCache.PageHeight = cropBoxArea.Height * 96d / 72d;
                }
                else
                {
                    textCache.PageWidth = cropBoxArea.Height * 96d / 72d;
                    textCache.PageHeight = cropBoxArea.Width * 96d / 72d;
                }

                IList<CDtManuscriptCharInfoList> manuscriptChars = pageAccess.GetManuscriptText();
                foreach (var charList in manuscriptChars)
                {
                    textCache.AddManuscriptCharList(charList);
                }
            }
            catch (Exception ex)
            {
                // Any error is logged and rethrown, so no partly filled cache is returned.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return textCache;
        }

        /// <summary>
        /// PDF仕様の注釈情報の新規作成
        /// </summary>
        /// <param name="i_willCreateAnnotation">作成する注釈の情報</param>
        /// <param name="i_requestContentsData">結果の注釈の情報を要求するか否か</param>
        /// <returns>作成した注釈の情報(要求しない場合は未確定)</returns>
        internal CDtAbstractAnnotationInfo CreateContents(
            CDtAbstractAnnotationInfo i_willCreateAnnotation,
            bool i_requestContentsData)
        {
            // The instance path always builds stamp contents, whatever the type. Only the static
            // export variant sends line, arrow and polygon to their own builders.
            CDtAbstractAnnotationInfo contentsInfo = null;
            if (i_willCreateAnnotation == null)
            {
                throw new ArgumentNullException("i_willCreateAnnotation");
            }

            CDtDALVINIAAnnotationAccess contentsInfoAccess = null;

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_willCreateAnnotation.PageNumber);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            try
            {
                contentsInfoAccess = pageAccess.CreateStampContents(i_willCreateAnnotation);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            // Result info is analyzed only on request, and its page is set back to the caller's
            // index.
            if (contentsInfoAccess != null && i_requestContentsData)
            {
                contentsInfo = contentsInfoAccess.AnalyzeAnnotationInfo();
                if (contentsInfo != null)
                {
                    contentsInfo.PageNumber = i_willCreateAnnotation.PageNumber;
                }
            }

            return contentsInfo;
        }

        /// <summary>
        /// PDF仕様の注釈内容の新規作成(エクスポート専用)
        /// </summary>
        /// <param name="io_document">CPDFLドキュメントインスタンス</param>
        /// <param name="i_willCreateAnnotation">作成する注釈の情報</param>
        /// <param name="i_callbacCreateTextExceptionHandlerk">例外通知コールバックメソッド</param>
        /// <param name="i_callbackExportImageExceptionHandler">イメージエクスポート中に発生する例外通知コールバックメソッド</param>
        internal static void CreateContents(
            CIwDALVINIADocument io_document,
            CDtAbstractAnnotationInfo i_willCreateAnnotation,
            TellCreateTextExceptionHandler i_callbacCreateTextExceptionHandlerk,
            TellExportImageExceptionHandler i_callbackExportImageExceptionHandler)
        {
            // Same acquire-and-release pattern as the static CreatePDFGenuineAnnotation. Arrows
            // are built as polyline contents.
            if (io_document == null)
            {
                throw new ArgumentNullException("io_document");
            }

            if (i_willCreateAnnotation == null)
            {
                throw new ArgumentNullException("i_willCreateAnnotation");
            }

            CIwDALVINIAPage dalviniaPageInstance = null;
            int pageIndex = i_willCreateAnnotation.PageNumber;

            try
            {
                dalviniaPageInstance = io_document.AcquirePage(pageIndex);
                CDtDALVINIAPageAccess pageAccess =
                    new CDtDALVINIAPageAccess(dalviniaPageInstance, pageIndex, new CDtPDFError(), null, null);
                pageAccess.CallbackCreateTextException = i_callbacCreateTextExceptionHandlerk;
                pageAccess.CallbackImageException = i_callbackExportImageExceptionHandler;

                if (i_willCreateAnnotation.AppAnnotationType == AnnotationTypes.Line)
                {
                    pageAccess.CreateLineContents(i_willCreateAnnotation);
                }
                else if (i_willCreateAnnotation.AppAnnotationType == AnnotationTypes.Arrow)
                {
                    pageAccess.CreatePolylineContents(i_willCreateAnnotation);
                }
                else if (i_willCreateAnnotation.AppAnnotationType == AnnotationTypes.Polygon)
                {
                    pageAccess.CreatePolygonContents(i_willCreateAnnotation);
                }
                else
                {
                    pageAccess.CreateStampContents(i_willCreateAnnotation);
                }
            }
            finally
            {
                if (dalviniaPageInstance != null)
                {
                    io_document.ReleasePage(pageIndex);
                }
            }
        }

        /// <summary>
        /// 注釈のグループ作成
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_annotationIDs">注釈ID</param>
        /// <returns>注釈情報の集合</returns>
        internal IList<CDtAbstractAnnotationInfo> CreateAnnotationGroup(int i_pageIndex, IList<uint> i_annotationIDs)
        {
            // The page accessor returns the IDs it grouped. Each one of known type gets its
            // rotation and update time refreshed and its info returned with group info attached.
            IList<CDtAbstractAnnotationInfo> changedAnnotations = null;
            try
            {
                if (i_annotationIDs == null)
                {
                    throw new ArgumentNullException("i_annotationIDs");
                }

                int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
                CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
                IList<uint> targetCpdfIDList = pageAccess.CreateAnnotationGroup(i_annotationIDs);

                changedAnnotations = new List<CDtAbstractAnnotationInfo>();
                foreach (uint cpdflID in targetCpdfIDList)
                {
                    CDtDALVINIAAnnotationAccess annoAccess = pageAccess.LoadAnnotation(cpdflID);
                    AnnotationTypes type = annoAccess.AnalyzeAnnotationTypes();
                    if (type != AnnotationTypes.Unknown)
                    {
                        annoAccess.SetStampRotate();
                        annoAccess.UpdateUpdateTimeOfDay(type);
                        CDtAbstractAnnotationInfo annoInfo = annoAccess.AnalyzeAnnotationInfo();
                        if (annoInfo != null)
                        {
                            annoInfo.PageNumber = i_pageIndex;
                            changedAnnotations.Add(annoInfo);
                        }
                    }
                }

                updateGroupInfo(pageAccess, changedAnnotations);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return changedAnnotations;
        }

        /// <summary>
        /// 注釈のグループキャンセル
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_annotationIDs">注釈ID</param>
        /// <returns>注釈情報の集合</returns>
        internal IList<CDtAbstractAnnotationInfo> CancelAnnotationGroup(int i_pageIndex, IList<uint> i_annotationIDs)
        {
            // Same as CreateAnnotationGroup except that updateGroupInfo is not called, so the
            // returned info carries no group.
            IList<CDtAbstractAnnotationInfo> changedAnnotations = null;
            try
            {
                if (i_annotationIDs == null)
                {
                    throw new ArgumentNullException("i_annotationIDs");
                }

                int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
                CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
                IList<uint> targetCpdfIDList = pageAccess.CancelAnnotationGroup(i_annotationIDs);

                changedAnnotations = new List<CDtAbstractAnnotationInfo>();
                foreach (uint cpdflID in targetCpdfIDList)
                {
                    CDtDALVINIAAnnotationAccess annoAccess = pageAccess.LoadAnnotation(cpdflID);
                    AnnotationTypes type = annoAccess.AnalyzeAnnotationTypes();
                    if (type != AnnotationTypes.Unknown)
                    {
                        annoAccess.SetStampRotate();
                        annoAccess.UpdateUpdateTimeOfDay(type);
                        CDtAbstractAnnotationInfo annoInfo = annoAccess.AnalyzeAnnotationInfo();
                        if (annoInfo != null)
                        {
                            annoInfo.PageNumber = i_pageIndex;
                            changedAnnotations.Add(annoInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return changedAnnotations;
        }

        /// <summary>
        /// 検索結果の数を返す
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_wordList">検索ワード</param>
        /// <param name="i_mode">検索モード</param>
        /// <param name="i_option">検索オプション</param>
        /// <returns>引数で受け取った条件での検索結果の数</returns>
        internal int GetSearchCount(
            int i_pageIndex,
            IList<string> i_wordList,
            DtSearchMode i_mode,
            DtSearchOption i_option)
        {
            // The search manager is created lazily and reused. Close, save, export and signing set
            // it back to null, after which GetSearchInfo returns null until the next search.
            if (m_dalviniaSearchManagerAccess == null)
            {
                m_dalviniaSearchManagerAccess = m_dalviniaDocumentAccess.GetSearchManagerAccess();
            }

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);

            return m_dalviniaSearchManagerAccess.GetSearchCount(pageNumber, i_wordList, i_mode, i_option);
        }

        /// <summary>
        /// GetSearchCountで実行した検索結果の詳細情報をインデックスで指定して取得する
        /// </summary>
        /// <param name="i_wordIndex">取得するフレーズのインデックス</param>
        /// <returns>フレーズの詳細情報</returns>
        internal CDtManuscriptTextSearchInfo GetSearchInfo(int i_wordIndex)
        {
            CDtManuscriptTextSearchInfo searchInfo = null;
            if (m_dalviniaSearchManagerAccess != null)
            {
                // Uses the page remembered by the search manager as SearchPageNumber, converting
                // the result quad against that page's canvas size.
                var pageAccess = m_dalviniaDocumentAccess.GetPage(m_dalviniaSearchManagerAccess.SearchPageNumber);
                searchInfo = m_dalviniaSearchManagerAccess.GetSearchQuadInfo(i_wordIndex, pageAccess.GetPageSize());
            }

            return searchInfo;
        }

        /// <summary>
        /// PDFThumbnailSetを受け取る
        /// </summary>
        /// <param name="i_pageIndex">サムネイル取得ページインデックス</param>
        /// <param name="i_thumbnailSetType">必要とする画像指定</param>
        /// <returns>PDFThumbnailSet</returns>
        public CDtPDFThumbnailSet GetPDFThumbnailSet(int i_pageIndex, DtThumbnailSetType i_thumbnailSetType)
        {
            CDtPDFThumbnailSet thumbnailSet = null;

            // A password-protected open only logs a warning; the thumbnail is still produced.
            if (this.m_dalviniaDocumentAccess.IsOpenedSecure)
            {
                CDtDefines.LOGGER.LogWarning("パスワード設定されたドキュメントのサムネイル取得が要求された");
            }

            int pageNumber = this.m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);

            CDtDALVINIAPageAccess pageAccess = this.m_dalviniaDocumentAccess.GetPage(pageNumber);
            if (pageAccess != null)
            {
                var pageInstance = pageAccess.GetDALVINIAPageInstance() as CIwDALVINIAPage;

                // The creator is disposed after producing the set. Owner authority is queried
                // again here and passed in.
                using (CDtPDFThumbnailCreator c = new CDtPDFThumbnailCreator())
                {
                    var isOwner = this.IsOwnerAuthorityDocument();
                    thumbnailSet = c.GetPDFThumbnailSet(pageInstance, i_thumbnailSetType, isOwner);
                }
            }

            return thumbnailSet;
        }

        /// <summary>
        /// 読み取り専用拡張情報の有無判定
        /// </summary>
        /// <returns>存在する場合はtrue</returns>
        internal bool HasReaderExtension()
        {
            return m_dalviniaDocumentAccess.HasReaderExtension();
        }

        /// <summary>
        /// 読み取り専用拡張情報削除
        /// </summary>
        internal void RemoveReaderExtension()
        {
            m_dalviniaDocumentAccess.RemoveReaderExtension();
        }

        /// <summary>
        /// 電子証明書付きデータか判定し、結果をキャッシュする
        /// </summary>
        /// <returns>電子証明書付きデータであればtrue</returns>
        internal bool IsCertificatedDocument()
        {
            // Always queries again and stores the result in m_isCertificatedDocumentCache.
            m_isCertificatedDocumentCache = m_dalviniaDocumentAccess.IsCertificateFile();
            return m_isCertificatedDocumentCache.Value;
        }

        #region ドキュメントアクション処理

        /// <summary>
        /// ドキュメントへの処理結果の反映
        /// </summary>
        private void ApplyDocumentAction()
        {
            // Replays the page list onto the document. A bookkeeping list starts as
            // 0..allPageCount-1, and each page-list position is brought to the document page it
            // names. For example, with three pages and order [2,0,1], position 0 needs page 2,
            // which is moved and recorded, leaving [2,0,1]; positions 1 and 2 then already match.
            int allPageCount = GetAllPageCount();
            int pageCount = GetPageCount();

            List<int> changedIndexList = new List<int>();
            for (int i = 0; i < allPageCount; i++)
            {
                changedIndexList.Add(i);
            }

            for (int i = 0; i < pageCount; i++)
            {
                int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i);
                if (pageNumber != changedIndexList[i])
                {
                    int changeFrom = changedIndexList.IndexOf(pageNumber);
                    // The engine move is given i - 1 as its target, and the bookkeeping list is
                    // updated to show the page now at position i.
                    m_dalviniaDocumentAccess.MovePage(changeFrom, i - 1);
                    changedIndexList.RemoveAt(changeFrom);
                    changedIndexList.Insert(i, pageNumber);
                }
            }

            // Positions at or beyond the page-list count are deleted from the end, so lower
            // positions do not shift during deletion.
            for (int removeIndex = allPageCount - 1; pageCount <= removeIndex; removeIndex--)
            {
                m_dalviniaDocumentAccess.DeletePage(removeIndex);
            }

            // すべてのページの削除操作が完了したら、どのページが表示対象で済むか伝え直す
            m_pdfPageListManager.Reset(GetAllPageCount());

            DeleteAllUndoRedoBuffer();

            if (this.ResetPageDataEvent != null)
            {
                this.ResetPageDataEvent.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion

        #region ページ/文書 操作処理

        /// <summary>
        /// 他のページの前に複数ページの移動
        /// </summary>
        /// <param name="i_movePageIndexList">動かすページインデックス</param>
        /// <param name="i_toPageIndex">動かし先の場所(その場合、動かし先のページインデックスの後ろにページは入る)</param>
        /// <returns>移動後のページインデックスを戻す</returns>
        internal IList<int> MovePages(IList<int> i_movePageIndexList, int i_toPageIndex)
        {
            List<int> movePageIndexList = null;
            List<int> movedPageIndexList = null;
            List<int> movedDocumentPageNumberList = null;
            List<int> movePageNumberList = null;

            try
            {
                // All validation is inside the try, but the tracking lists are still null then, so
                // the rollback does nothing and the exception is rethrown.
                if (i_movePageIndexList == null)
                {
                    throw new ArgumentNullException("i_movePageIndexList");
                }

                int pageCount = GetPageCount();
                // i_toPageIndex may equal the page count, meaning after the last page.
                if (i_toPageIndex < 0 || pageCount < i_toPageIndex)
                {
                    throw new ArgumentOutOfRangeException("i_toPageIndex");
                }

                movePageIndexList = new List<int>(i_movePageIndexList);
                movePageIndexList.Sort();

                // subValue counts moved pages that sit before the target, because removing them
                // shifts the target left. For example, moving [1,3] to 5 in six pages gives
                // subValue 2.
                int subValue = 0;
                List<int> toDocumentPageNumberList = new List<int>();

                // 動くページの個数を勘案して、挿入先のページを最小化
                foreach (int pageIndex in movePageIndexList)
                {
                    int documentPageNumber = m_pdfPageListManager.ConvertToDocumentNumber(pageIndex);
                    toDocumentPageNumberList.Add(documentPageNumber);

                    if (pageIndex < i_toPageIndex)
                    {
                        subValue++;
                    }
                }

                movedDocumentPageNumberList = new List<int>();
                movePageNumberList = new List<int>();

                // ページ削除に関しては、挿入順の影響を加味すると逆順で行った方がページインデックスのずれを考慮する
                // 必要がないので、リストを逆順にして挿入する
                for (int index = movePageIndexList.Count - 1; 0 <= index; index--)
                {
                    int moveTargetIndex = movePageIndexList[index];
                    int moveTargetDocumentPageNumber = m_pdfPageListManager.ConvertToDocumentNumber(moveTargetIndex);

                    DeletePage(moveTargetIndex);

                    movedDocumentPageNumberList.Insert(0, moveTargetDocumentPageNumber);
                    movePageNumberList.Insert(0, moveTargetIndex);
                }

                // Continuing the example: the remaining list is 0,2,4,5. Pages 1 and 3 are
                // inserted at 3 and 4, giving 0,2,4,1,3,5, and [3,4] is returned.
                int toPageIndex = i_toPageIndex - subValue;
                movedPageIndexList = new List<int>();
                int insertedCount = toDocumentPageNumberList.Count;
                for (int index = 0; index < insertedCount; index++)
                {
                    int insertPageNumber = toDocumentPageNumberList[index];
                    int currentPageIndex = toPageIndex + index;

                    this.InsertPage(currentPageIndex, insertPageNumber);
                    movedPageIndexList.Add(currentPageIndex);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                try
                {
                    // Rollback removes inserted positions from the last one back, then reinserts
                    // the deleted document pages at their original indexes in ascending order. If
                    // this fails, CDtRestoreImpossibleException replaces the error.
                    if ((movedPageIndexList != null) && (0 < movedPageIndexList.Count))
                    {
                        // 挿入操作を撤回する
                        for (int loop = movedPageIndexList.Count - 1; 0 <= loop; loop--)
                        {
                            int loop2Index = movedPageIndexList[loop];
                            DeletePage(loop2Index);
                        }
                    }

                    if ((movedDocumentPageNumberList != null) && (0 < movedDocumentPageNumberList.Count))
                    {
                        int movedPageInsertCount = movedDocumentPageNumberList.Count;
                        for (int loop = 0; loop < movedPageInsertCount; loop++)
                        {
                            int restoreDocumentPageNumber = movedDocumentPageNumberList[loop];
                            int restorePageNumber = movePageNumberList[loop];
                            InsertPage(restorePageNumber, restoreDocumentPageNumber);
                        }
                    }
                }
                catch (Exception)
                {
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }

                throw;
            }

            return movedPageIndexList;
        }

        /// <summary>
        /// 全ページの順序を逆転
        /// </summary>
        internal void ReversalPages()
        {
            // Only the page list is reversed; the file changes at the next ApplyDocumentAction.
            m_pdfPageListManager.ReversalPages();
        }

        /// <summary>
        /// ページの挿入
        /// </summary>
        /// <param name="i_insertPageIndex">挿入するページインデックス(挿入の手順が、挿入位置の<b>前に</b>ページが挿入されるのがおおもとの設計なので、挿入位置のページの後ろに来る点に注意すること)</param>
        /// <param name="i_pageWidth">挿入する白紙ページの幅</param>
        /// <param name="i_pageHeight">挿入する白紙ページの高さ</param>
        /// <returns>挿入されたページインデックス</returns>
        internal int InsertBlankPage(int i_insertPageIndex, double i_pageWidth, double i_pageHeight)
        {
            int insertedPageNumber = -1;

            // Width and height must be positive, and the index may equal the page count. The
            // return value is the new document page number from InsertWhitePage, not the page
            // index.
            if (i_pageWidth <= 0)
            {
                throw new ArgumentException("i_pageWidthの値が不適切", "i_pageWidth");
            }

            if (i_pageHeight <= 0)
            {
                throw new ArgumentException("i_pageHeightの値が不適切", "i_pageHeight");
            }

            int pageCount = GetPageCount();
            if ((i_insertPageIndex < 0) || (pageCount < i_insertPageIndex))
            {
                throw new ArgumentException("i_insertPageIndexの値がページの挿入可能範囲にありません", "i_insertPageIndex");
            }

            insertedPageNumber = m_dalviniaDocumentAccess.InsertWhitePage(i_pageWidth, i_pageHeight);
            InsertPage(i_insertPageIndex, insertedPageNumber);

            return insertedPageNumber;
        }

        /// <summary>
        /// ページの削除
        /// </summary>
        /// <param name="i_pageIndex">削除するページインデックス</param>
        internal void DeletePage(int i_pageIndex)
        {
            // Removes the index from the page list only. The physical page stays in the document
            // until ApplyDocumentAction deletes pages beyond the list's count.
            m_pdfPageListManager.DeletePageNumber(i_pageIndex);
        }

        /// <summary>
        /// 複数のページの削除
        /// </summary>
        /// <param name="i_pageIndexList">削除するページインデックスリスト</param>
        /// <returns>削除されたPDFページインデックス列</returns>
        internal IList<int> DeletePages(IList<int> i_pageIndexList)
        {
            List<int> removedPDFPageIndex = null;
            List<int> removedPageIndex = null;
            List<int> removedPageNumberList = null;

            try
            {
                if (i_pageIndexList == null)
                {
                    throw new ArgumentNullException("i_pageIndexList");
                }

                List<int> targetPageIndexList = new List<int>(i_pageIndexList);

                removedPDFPageIndex = new List<int>();
                removedPageIndex = new List<int>();
                removedPageNumberList = new List<int>();

                // Deletes from the highest index down, so lower indexes stay valid, while
                // Insert(0) keeps the recorded lists ascending. For example, [3,1] deletes 3 and
                // then 1 and records indexes [1,3]; rollback reinserts in that order, restoring
                // both positions.
                targetPageIndexList.Sort();
                targetPageIndexList.Reverse();

                foreach (int targetRemovePageIndex in targetPageIndexList)
                {
                    int targetRemovePageNumber = m_pdfPageListManager.ConvertToDocumentNumber(targetRemovePageIndex);

                    DeletePage(targetRemovePageIndex);

                    removedPageNumberList.Insert(0, targetRemovePageNumber);
                    removedPDFPageIndex.Insert(0, targetRemovePageNumber);
                    removedPageIndex.Insert(0, targetRemovePageIndex);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                try
                {
                    if ((removedPDFPageIndex != null) && (0 < removedPDFPageIndex.Count))
                    {
                        int removedPageCount = removedPDFPageIndex.Count;
                        for (int loop = 0; loop < removedPageCount; loop++)
                        {
                            int restoreRemovedPDFIndex = removedPDFPageIndex[loop];
                            int restoreRemovedPageIndex = removedPageIndex[loop];
                            InsertPage(restoreRemovedPageIndex, restoreRemovedPDFIndex);
                        }
                    }
                }
                catch (Exception)
                {
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }

                throw;
            }

            // Returns the document page numbers of the removed pages, in ascending order of their
            // former index.
            return removedPageNumberList;
        }

        /// <summary>
        /// 注釈情報を対象ページから削除する
        /// </summary>
        /// <param name="i_pageNumber">注釈情報を削除するページ番号</param>
        internal void RemoveContents(int i_pageNumber)
        {
            // Works on document page numbers directly and bypasses the page list, so the range
            // check uses the physical count. A white page of the same size (fixed values converted
            // with FixedToDouble) is created and moved to i_pageNumber, and then the page at
            // i_pageNumber is deleted.
            int pageCount = GetAllPageCount();
            if (i_pageNumber < 0 || pageCount <= i_pageNumber)
            {
                throw new ArgumentOutOfRangeException("i_pageNumber");
            }

            System.Drawing.Size sizeFixed = m_dalviniaDocumentAccess.GetPageSizeFixed(i_pageNumber);
            double pageWidth = CIwTypeConverter.FixedToDouble(sizeFixed.Width);
            double pageHeight = CIwTypeConverter.FixedToDouble(sizeFixed.Height);

            int insertPageNumber = m_dalviniaDocumentAccess.InsertWhitePage(pageWidth, pageHeight);
            m_dalviniaDocumentAccess.MovePage(insertPageNumber, i_pageNumber);
            m_dalviniaDocumentAccess.DeletePage(i_pageNumber);
        }

        /// <summary>
        /// ページ情報を削除する
        /// </summary>
        /// <param name="i_pageIndex">ページ番号</param>
        internal void TerminatePage(int i_pageIndex)
        {
            // Unlike DeletePage, this deletes the physical page at once. It then tells the page
            // list which index and document number went away.
            int pageCount = GetPageCount();
            if (i_pageIndex < 0 || pageCount <= i_pageIndex)
            {
                throw new ArgumentOutOfRangeException("i_pageIndex");
            }

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            m_dalviniaDocumentAccess.DeletePage(pageNumber);

            m_pdfPageListManager.TerminatePageNumber(i_pageIndex, pageNumber);
        }

        /// <summary>
        /// 挿入の際に行って欲しくない
        /// ※CDtPageListManager.InsertPageNumberを参照してください
        /// </summary>
        /// <param name="i_toInsertIndex">挿入先ページインデックス</param>
        /// <param name="i_insertPDFPageIndex">挿入するPDFページインデックス</param>
        internal void InsertPage(int i_toInsertIndex, int i_insertPDFPageIndex)
        {
            // Places a document page number at a page-list position; see
            // CDtPageListManager.InsertPageNumber for the shifting rules.
            m_pdfPageListManager.InsertPageNumber(i_toInsertIndex, i_insertPDFPageIndex);
        }

        /// <summary>
        /// ページインデックスの元であるページ番号に変換する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>PDF上でのページ番号が返却される</returns>
        internal int ConvertToDocumentNumber(int i_pageIndex)
        {
            // Single-index form of the page-list mapping used throughout this class.
            return m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
        }

        /// <summary>
        /// ページインデックスの元であるページ番号に変換する
        /// </summary>
        /// <param name="i_pageIndexList">ページインデックスの元であるページ番号のリスト</param>
        /// <returns>PDF上でのページ番号列</returns>
        internal IList<int> ConvertToDocumentNumberList(IList<int> i_pageIndexList)
        {
            return m_pdfPageListManager.ConvertToDocumentNumberList(i_pageIndexList);
        }

        /// <summary>
        /// D&DでDrag状態の時、表示位置のページのIndexを再取得するときに使用するメソッド
        /// </summary>
        /// <param name="i_pageNumber">ページの抜きだしたページ位置</param>
        /// <returns>D&Dでの新しいページインデックス</returns>
        internal int ConvertToPageIndex(int i_pageNumber)
        {
            // The reverse mapping. ApplyRedactions and ClearRedactions treat -1 as a page that is
            // not in the page list.
            return m_pdfPageListManager.ConvertToPageIndex(i_pageNumber);
        }

        /// <summary>
        /// PDF操作モデルで操作したUndoデータを取得する
        /// </summary>
        /// <returns>undoManager</returns>
        internal CDtEditUndoRedoManager GetPDFUndoRedoManager()
        {
            // Returns this instance's edit undo/redo manager. DeleteAllUndoRedoBuffer clears it on
            // close, on commit and after redactions.
            return m_pdfUndoRedoManager;
        }

        /// <summary>
        /// ページコピーして複数貼り付け
        /// </summary>
        /// <param name="i_copyPageIndexList">コピーするページインデックスリスト</param>
        /// <param name="i_toPageIndex">コピーして挿入したPDFインデックスの戻り(インデックスの後ろに挿入されるので注意)</param>
        /// <returns>挿入されたページインデックスのリストを返す</returns>
        internal IList<int> CopyPages(IList<int> i_copyPageIndexList, int i_toPageIndex)
        {
            List<int> copiedPageNumberList = null;
            try
            {
                if (i_copyPageIndexList == null)
                {
                    throw new ArgumentNullException("i_copyPageIndexList");
                }

                int pageCount = GetPageCount();
                if (i_toPageIndex < 0 || pageCount < i_toPageIndex)
                {
                    throw new ArgumentOutOfRangeException("i_toPageIndex");
                }

                // Source indexes are sorted and converted once. Each copy is a new document page
                // inserted at i_toPageIndex + n, so the copies appear in ascending source order.
                // The new document page numbers are returned.
                List<int> copyPageIndexList = new List<int>(i_copyPageIndexList);
                copyPageIndexList.Sort();
                IList<int> copyPageNumberList = m_pdfPageListManager.ConvertToDocumentNumberList(copyPageIndexList);

                copiedPageNumberList = new List<int>();
                // The loop count comes from the caller's list and indexes the sorted list, which
                // has the same length.
                for (int loop = i_copyPageIndexList.Count, index = 0; index < loop; index++)
                {
                    int toInsertIndex = i_toPageIndex + index;

                    int insertPageNumber = m_dalviniaDocumentAccess.CopyPage(copyPageNumberList[index]);
                    InsertPage(toInsertIndex, insertPageNumber);
                    copiedPageNumberList.Add(insertPageNumber);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                try
                {
                    // Rollback walks the copies backward, removing each from the page list and
                    // deleting its physical page.
                    if (copiedPageNumberList != null)
                    {
                        for (int index = copiedPageNumberList.Count - 1; 0 <= index; index--)
                        {
                            int toInsertIndex = i_toPageIndex + index;
                            DeletePage(toInsertIndex);
                            int copyPageNuber = copiedPageNumberList[index];
                            m_dalviniaDocumentAccess.DeletePage(copyPageNuber);
                        }
                    }
                }
                catch (Exception)
                {
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }

                throw;
            }

            return copiedPageNumberList;
        }

        /// <summary>
        /// ページコピーして貼り付け
        /// </summary>
        /// <param name="i_fromPageIndex">コピー先元のインデックス</param>
        /// <param name="i_toPageIndex">コピーして挿入したPDFインデックスの戻り(インデックスの後ろに挿入されるので注意)</param>
        internal void CopyPage(int i_fromPageIndex, int i_toPageIndex)
        {
            // The source must be an existing index, and the target may equal the count to append.
            // The copy is placed through the page list manager directly.
            int pageCount = GetPageCount();
            if (i_fromPageIndex < 0 || pageCount <= i_fromPageIndex)
            {
                throw new ArgumentOutOfRangeException("i_fromPageIndex", "i_fromPageIndexの値が範囲外です");
            }

            if (i_toPageIndex < 0 || pageCount < i_toPageIndex)
            {
                throw new ArgumentOutOfRangeException("i_toPageIndex", "i_toPageIndexの値が範囲外です");
            }

            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_fromPageIndex);
            int insertPageNumber = m_dalviniaDocumentAccess.CopyPage(pageNumber);
            m_pdfPageListManager.InsertPageNumber(i_toPageIndex, insertPageNumber);
        }

        /// <summary>
        /// ページの複数挿入
        /// </summary>
        /// <param name="i_insertPageIndex">挿入するされる元ページのインデックス</param>
        /// <param name="i_insertPdfPath">挿入するPDFファイルパス</param>
        /// <returns>挿入したページ番号リスト</returns>
        internal IList<int> InsertPages(int i_insertPageIndex, string i_insertPdfPath)
        {
            IList<int> insertedPageNumberList = null;
            // revertIndex counts pages already placed in the page list, so rollback removes
            // exactly those positions before deleting every physical page the insert created.
            int revertIndex = 0;
            try
            {
                int pageCount = GetPageCount();
                if (i_insertPageIndex < 0 || pageCount < i_insertPageIndex)
                {
                    throw new ArgumentOutOfRangeException("i_insertPageIndex");
                }

                if (string.IsNullOrEmpty(i_insertPdfPath))
                {
                    throw new ArgumentNullException("i_insertPdfPath", "NullOrEmpty");
                }

                // The document access inserts the file's pages and returns their document numbers,
                // which are placed one after another from i_insertPageIndex.
                insertedPageNumberList = m_dalviniaDocumentAccess.InsertPage(i_insertPdfPath);
                int pageNumberListCount = insertedPageNumberList.Count;
                revertIndex = 0;
                for (; revertIndex < pageNumberListCount; revertIndex++)
                {
                    int insertPageIndex = i_insertPageIndex + revertIndex;
                    InsertPage(insertPageIndex, insertedPageNumberList[revertIndex]);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                try
                {
                    for (int index = revertIndex - 1; 0 <= index; index--)
                    {
                        int insertPageIndex = i_insertPageIndex + index;
                        DeletePage(insertPageIndex);
                    }

                    if (insertedPageNumberList != null)
                    {
                        for (int index = insertedPageNumberList.Count - 1; 0 <= index; index--)
                        {
                            m_dalviniaDocumentAccess.DeletePage(insertedPageNumberList[index]);
                        }
                    }
                }
                catch (Exception)
                {
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }

                throw;
            }

            return insertedPageNumberList;
        }

        /// <summary>
        /// 画像データの挿入処理
        /// </summary>
        /// <param name="i_insertPageIndex">挿入ページインデックス</param>
        /// <param name="i_insertImagePath">入力画像ファイルパス</param>
        /// <param name="i_filterType">フィルタ種別指定XPDLファイル </param>
        /// <param name="i_factor">補間率。アスペクト比が変更となる場合は、補間率は無視されます</param>
        /// <returns>挿入したページ番号リスト</returns>
        internal IList<int> InsertImage(
            int i_insertPageIndex,
            string i_insertImagePath,
            IwFilterType i_filterType,
            int i_factor)
        {
            IList<int> insertedPageNumberList = null;
            // Same insert-and-rollback scheme as InsertPages. The document access turns the image
            // into pages using the filter type and factor.
            int revertIndex = 0;
            try
            {
                if (i_insertPageIndex < 0 || GetPageCount() < i_insertPageIndex)
                {
                    throw new ArgumentOutOfRangeException("i_insertPageIndex");
                }

                if (string.IsNullOrEmpty(i_insertImagePath))
                {
                    throw new ArgumentNullException("i_insertImagePath", "NullOrEmpty");
                }

                insertedPageNumberList = m_dalviniaDocumentAccess.InsertImage(i_insertImagePath, i_filterType, i_factor);

                int configurationCount = insertedPageNumberList.Count;
                revertIndex = 0;
                for (; revertIndex < configurationCount; revertIndex++)
                {
                    int insertPageIndex = i_insertPageIndex + revertIndex;
                    InsertPage(insertPageIndex, insertedPageNumberList[revertIndex]);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                try
                {
                    for (int index = revertIndex - 1; 0 <= index; index--)
                    {
                        int insertPageIndex = i_insertPageIndex + index;
                        DeletePage(insertPageIndex);
                    }

                    if (insertedPageNumberList != null)
                    {
                        for (int index = insertedPageNumberList.Count - 1; 0 <= index; index--)
                        {
                            m_dalviniaDocumentAccess.DeletePage(insertedPageNumberList[index]);
                        }
                    }
                }
                catch (Exception)
                {
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }

                throw;
            }

            return insertedPageNumberList;
        }

        /// <summary>
        /// ページインポート(ページ挿入)
        /// </summary>
        /// <param name="i_importPageIndex">挿入するされる元ページのインデックス</param>
        /// <param name="i_importDocument">インポート元のPDFドキュメント</param>
        /// <param name="i_startImportPageNumber">インポートするページの起点</param>
        /// <param name="i_importPageNum">インポートするページ枚数</param>
        /// <param name="i_importMode">挿入モード</param>
        /// <param name="isChangeToStamp">ページ情報スタンプに変換するならtrue、その以外は false</param>
        /// <returns>挿入したページ番号リスト</returns>
        internal IList<int> ImportPages(
            int i_importPageIndex,
            CIwDALVINIADocument i_importDocument,
            int i_startImportPageNumber,
            int i_importPageNum,
            IwInsertPagesMode i_importMode,
            bool isChangeToStamp)
        {
            List<int> result = null;

            // The source range must fit within the source document. For example, a 10-page source
            // with start 8 and count 3 passes the single checks, but 8 + 3 = 11 is more than 10
            // and throws InvalidOperationException.
            int pageCount = this.GetPageCount();
            if (i_importPageIndex < 0 || pageCount < i_importPageIndex)
            {
                throw new ArgumentOutOfRangeException("i_importPageIndex", "i_importPageIndexの値が挿入可能位置にありません");
            }

            if (i_importDocument == null)
            {
                throw new ArgumentNullException("i_importDocument");
            }

            if (i_startImportPageNumber < 0 || i_importDocument.GetNumPages() <= i_startImportPageNumber)
            {
                throw new ArgumentOutOfRangeException("i_startImportPageNumber", "i_startImportPageNumberの値が負か、挿入枚数の総数以上になっています");
            }

            if (i_importPageNum <= 0 || i_importDocument.GetNumPages() < i_importPageNum)
            {
                throw new ArgumentOutOfRangeException("i_importPageNum", "i_importPageNumの値が0以下か、挿入枚数の総数を超えています");
            }

            if (i_importDocument.GetNumPages() < (i_startImportPageNumber + i_importPageNum))
            {
                throw new System.InvalidOperationException("ページ挿入の終了地点が、ドキュメントの総数を超えています");
            }

            result = new List<int>(this.m_dalviniaDocumentAccess.InsertPage(
                i_importDocument,
                i_startImportPageNumber,
                i_importPageNum,
                i_importMode,
                isChangeToStamp));

            // Returned numbers are sorted before being placed from i_importPageIndex onward. There
            // is no rollback if placement fails.
            result.Sort();
            for (int index = result.Count, i = 0; i < index; i++)
            {
                int importPageNumber = result[i];
                int importPageIndex = i_importPageIndex + i;
                this.InsertPage(importPageIndex, importPageNumber);
            }

            return result;
        }

        /// <summary>
        /// ページエクスポート
        /// </summary>
        /// <param name="i_filePath">出力先のファイルパス</param>
        /// <param name="i_pageIndexList">エクスポートするﾍﾟｰｼﾞのリスト</param>
        /// <param name="i_saveSettings">エクスポート情報</param>
        /// <param name="i_pdfMetaDataList">PDFメタ情報</param>
        public void ExportPages(string i_filePath, IList<int> i_pageIndexList, IwSaveFlags i_saveSettings, IDictionary<string, string> i_pdfMetaDataList)
        {
            // 事前条件判定
            if (i_filePath == null)
            {
                throw new ArgumentNullException("i_filePath");
            }

            if (i_filePath.Length == 0)
            {
                throw new ArgumentException("i_filePath is empty.");
            }

            if (i_pageIndexList == null)
            {
                throw new ArgumentNullException("i_pageIndexList");
            }

            // Every index must be an existing page index. Duplicates are allowed and export that
            // page again.
            int pageCount = this.GetPageCount();

            foreach (int i in i_pageIndexList)
            {
                if (i < 0 || i >= pageCount)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndexList", "[" + i.ToString(CultureInfo.CurrentCulture) + "]");
                }
            }

            // PDF文書の出力
            using (CDtDALVINIADocumentAccess exportDocument = new CDtDALVINIADocumentAccess())
            {
                // A separate document is started on the source document's engine thread, filled
                // page by page in the caller's order, given the metadata, and saved with the
                // requested flags. It is closed in finally and disposed by the using block.
                CIwDALVINIADocument source = this.m_dalviniaDocumentAccess.GetDALVINIADocumentInstance() as CIwDALVINIADocument;

                exportDocument.StartCPDFL(source.Thread);

                exportDocument.FileCreate();

                try
                {
                    foreach (int copyPageIndex in i_pageIndexList)
                    {
                        int copyPageNumber = this.m_pdfPageListManager.ConvertToDocumentNumber(copyPageIndex);
                        exportDocument.InsertPage(source, copyPageNumber, 1, IwInsertPagesMode.InsertInternalize, true);
                    }

                    if (i_pdfMetaDataList != null)
                    {
                        foreach (var keyValue in i_pdfMetaDataList)
                        {
                            exportDocument.SetInfo(keyValue.Key, keyValue.Value);
                        }
                    }

                    exportDocument.FileSave(i_filePath, i_saveSettings, null);
                }
                finally
                {
                    exportDocument.FileClose();
                }
            }
        }

        /// <summary>
        /// ページ分割
        /// </summary>
        /// <param name="i_dividePageIndexList">分割するインデックス</param>
        /// <returns>PDFの分割して必要な情報を返す</returns>
        internal CDtDividePagesData DividePages(IList<int> i_dividePageIndexList)
        {
            CDtDividePagesData result = null;

            List<int> targetPageIndexList = null;
            List<int> insertedPageIndexList = null;
            List<int> insertedPageNumberList = null;
            List<List<CDtBoundaryBox>> targetClipList = null;
            List<List<CDtBoundaryBox>> doClipList = null;
            bool isError = false;

            try
            {
                if (i_dividePageIndexList == null)
                {
                    throw new ArgumentNullException("i_dividePageIndexList");
                }

                // Splits each listed page into two halves: the original keeps one half and a copy
                // placed right after it gets the other. The lists record enough to undo the
                // clipping and to report the result.
                List<int> divideIndexList = new List<int>(i_dividePageIndexList);

                insertedPageIndexList = new List<int>();
                insertedPageNumberList = new List<int>();
                targetClipList = new List<List<CDtBoundaryBox>>();
                doClipList = new List<List<CDtBoundaryBox>>();
                targetPageIndexList = new List<int>();

                divideIndexList.Sort();

                for (int divideCount = divideIndexList.Count, index = 0; index < divideCount; index++)
                {
                    int targetPageIndex = divideIndexList[index];
                    // Each earlier divide adds a page, so the n-th sorted target has moved n
                    // places. Dividing [1,3] handles index 1 (copied to 2), then index 4 (copied
                    // to 5).
                    int copiedPageInsertIndex = targetPageIndex + index;
                    int targetPageNumber = m_pdfPageListManager.ConvertToDocumentNumber(copiedPageInsertIndex);
                    int insertPageIndex = (targetPageIndex + index) + 1;
                    CopyPage(copiedPageInsertIndex, insertPageIndex);

                    int insertPageNumber = m_pdfPageListManager.ConvertToDocumentNumber(insertPageIndex);

                    int targetPdfIndex = targetPageNumber;

                    // Boxes are read from the original page. clipList keeps copies of the crop,
                    // art and bleed boxes for rollback and for the result.
                    CDtBoundaryBox cropBox = getClip(targetPageNumber, IwPdfBoxType.CropBox);
                    CDtBoundaryBox artBox = getClip(targetPageNumber, IwPdfBoxType.ArtBox);
                    CDtBoundaryBox bleedBox = getClip(targetPageNumber, IwPdfBoxType.BleedBox);

                    List<CDtBoundaryBox> clipList = new List<CDtBoundaryBox>();
                    clipList.Add(new CDtBoundaryBox(cropBox));
                    clipList.Add(artBox);
                    clipList.Add(bleedBox);

                    List<CDtBoundaryBox> targetClip = new List<CDtBoundaryBox>();
                    List<CDtBoundaryBox> doClip = new List<CDtBoundaryBox>();

                    CDtBoundaryBox targetBox = new CDtBoundaryBox(cropBox);
                    CDtBoundaryBox doBox = new CDtBoundaryBox(cropBox);
                    // Portrait or square pages split horizontally: a crop box from 0,0 to 600,800
                    // gives targetBox y 400 to 800 and doBox y 0 to 399. Landscape pages split
                    // vertically: a crop of 800 x 600 gives targetBox x 0 to 400 and doBox x 401
                    // to 800.
                    if (cropBox.Width <= cropBox.Height)
                    {
                        targetBox.Bottom = cropBox.Top / 2;
                        doBox.Top = targetBox.Bottom - 1;

                        cropBox.Top -= targetBox.Bottom;
                        cropBox.Bottom -= targetBox.Bottom;
                    }
                    else
                    {
                        targetBox.Right = cropBox.Right / 2;
                        doBox.Left = targetBox.Right + 1;
                    }

                    targetClip.Add(targetBox);
                    doClip.Add(doBox);

                    CDtBoundaryBox artBoxWork = new CDtBoundaryBox(artBox);
                    CDtBoundaryBox doArtBoxWork = new CDtBoundaryBox(artBox);

                    // Art and bleed boxes are clipped to each half and, when they overlap it,
                    // placed before the crop box. ClipPage then sets them first, so the crop box
                    // union sees the new values.
                    if (artBoxWork.Intersect(targetBox))
                    {
                        targetClip.Insert(0, artBoxWork);
                    }

                    if (doArtBoxWork.Intersect(doBox))
                    {
                        doClip.Insert(0, doArtBoxWork);
                    }

                    CDtBoundaryBox bleedBoxWork = new CDtBoundaryBox(bleedBox);
                    CDtBoundaryBox doBleedBoxWork = new CDtBoundaryBox(bleedBox);

                    if (bleedBoxWork.Intersect(targetBox))
                    {
                        targetClip.Insert(0, bleedBoxWork);
                    }

                    if (doBleedBoxWork.Intersect(doBox))
                    {
                        doClip.Insert(0, doBleedBoxWork);
                    }

                    targetPageIndexList.Add(targetPageIndex);
                    insertedPageIndexList.Add(insertPageIndex);
                    insertedPageNumberList.Add(insertPageNumber);
                    targetClipList.Add(clipList);
                    doClipList.Add(targetClip);

                    // The flag is set just before clipping begins, so rollback runs only once
                    // clipping has started.
                    isError = true;

                    ClipPage(targetPdfIndex, targetClip);
                    ClipPage(insertPageNumber, doClip);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                try
                {
                    if (isError)
                    {
                        // Rollback restores each original page's saved boxes (the original sits
                        // one index before its inserted copy), then removes the copies from the
                        // page list, last first.
                        for (int loop = targetClipList.Count - 1; 0 <= loop; loop--)
                        {
                            int revertPageIndex = (insertedPageIndexList[loop] - 1);
                            int revertPageNumber = m_pdfPageListManager.ConvertToDocumentNumber(revertPageIndex);
                            List<CDtBoundaryBox> revertClipList = targetClipList[loop];
                            ClipPage(revertPageNumber, revertClipList);
                        }

                        for (int loop = insertedPageIndexList.Count - 1; 0 <= loop; loop--)
                        {
                            int deleteIndex = insertedPageIndexList[loop];
                            DeletePage(deleteIndex);
                        }
                    }
                }
                catch (Exception)
                {
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }

                throw;
            }

            result = new CDtDividePagesData(targetPageIndexList, insertedPageIndexList, insertedPageNumberList, targetClipList, doClipList);

            return result;
        }

        /// <summary>
        /// ページクリップ
        /// </summary>
        /// <param name="i_pdfPageIndex">対象ページインデックス</param>
        /// <param name="i_boundaryBoxList">矩形情報リスト</param>
        internal void ClipPage(int i_pdfPageIndex, IList<CDtBoundaryBox> i_boundaryBoxList)
        {
            // Takes a document page number, not a page index. A negative value is rejected, and so
            // is a page for which the document access returns no accessor.
            if (i_pdfPageIndex < 0)
            {
                throw new ArgumentException("i_pdfPageIndexの値が0より小さい", "i_pdfPageIndex");
            }

            CDtDALVINIAPageAccess pageAccessor = m_dalviniaDocumentAccess.GetPage(i_pdfPageIndex);
            if (pageAccessor == null)
            {
                throw new ArgumentException("ページが存在しない。", "i_pdfPageIndex");
            }

            if (i_boundaryBoxList == null)
            {
                throw new ArgumentNullException("i_boundaryBoxList", "nullが指定された。");
            }

            if (i_boundaryBoxList.Count <= 0)
            {
                throw new ArgumentException("リストの数が0。", "i_boundaryBoxList");
            }

            // Boxes are applied in list order, and the caller's objects are changed in place. Each
            // step re-reads all five boxes, so it sees earlier changes. A crop box is cut to the
            // media box and widened to hold the art and bleed boxes; art and bleed boxes are cut
            // to the crop and trim boxes. Other types reach SetBoundaryBox unchanged with the
            // initial control value.
            foreach (CDtBoundaryBox boundaryBox in i_boundaryBoxList)
            {
                var controlValue = (IwPdfBoxType)(-2);

                CDtBoundaryBox mediaBox = getClip(i_pdfPageIndex, IwPdfBoxType.MediaBox);
                CDtBoundaryBox cropBox = getClip(i_pdfPageIndex, IwPdfBoxType.CropBox);
                CDtBoundaryBox trimBox = getClip(i_pdfPageIndex, IwPdfBoxType.TrimBox);
                CDtBoundaryBox artBox = getClip(i_pdfPageIndex, IwPdfBoxType.ArtBox);
                CDtBoundaryBox bleedBox = getClip(i_pdfPageIndex, IwPdfBoxType.BleedBox);

                switch (boundaryBox.BoxType)
                {
                    case IwPdfBoxType.CropBox:
                        controlValue = IwPdfBoxType.CropBox;
                        boundaryBox.Intersect(mediaBox);
                        boundaryBox.Union(artBox);
                        boundaryBox.Union(bleedBox);
                        break;
                    case IwPdfBoxType.ArtBox:
                        controlValue = IwPdfBoxType.ArtBox;
                        boundaryBox.Intersect(cropBox);
                        boundaryBox.Intersect(trimBox);
                        break;
                    case IwPdfBoxType.BleedBox:
                        controlValue = IwPdfBoxType.BleedBox;
                        boundaryBox.Intersect(cropBox);
                        boundaryBox.Intersect(trimBox);
                        break;
                }

                pageAccessor.SetBoundaryBox(
                    controlValue,
                    IwCoordinateType.PdfUserCoordinate,
                    boundaryBox.Left,
                    boundaryBox.Top,
                    boundaryBox.Right,
                    boundaryBox.Bottom);
            }
        }

        /// <summary>
        /// 領域を取得
        /// </summary>
        /// <param name="i_pdfPageIndex">取得するページインデックス</param>
        /// <param name="i_pdfBoxType">取得する領域の種類の指定</param>
        /// <returns>指定したページの指定した領域</returns>
        private CDtBoundaryBox getClip(int i_pdfPageIndex, IwPdfBoxType i_pdfBoxType)
        {
            // Reads a box of a document page in PDF user coordinates. The fixed values are
            // cast to int for CDtBoundaryBox.
            if (i_pdfPageIndex < 0)
            {
                throw new ArgumentException("i_pdfPageIndexの値が0より小さい", "i_pdfPageIndex");
            }

            // Locals start at 0 because they are passed by ref.
            IW_DALVINIA_FIXED left = 0;
            IW_DALVINIA_FIXED bottom = 0;
            IW_DALVINIA_FIXED right = 0;
            IW_DALVINIA_FIXED top = 0;

            CDtDALVINIAPageAccess pageAccessor = m_dalviniaDocumentAccess.GetPage(i_pdfPageIndex);

            pageAccessor.GetBoundaryBox(
                i_pdfBoxType,
                IwCoordinateType.PdfUserCoordinate,
                ref left,
                ref bottom,
                ref right,
                ref top);

            return new CDtBoundaryBox((int)left, (int)bottom, (int)right, (int)top, i_pdfBoxType);
        }
        #endregion

        #region テキスト編集処理

        /// <summary>
        /// 注釈情報から手描きテキスト情報を
        /// </summary>
        /// <param name="i_pageIndex">注釈のページインデックス</param>
        /// <param name="i_textInfoList">注釈情報から作られた手描きテキスト情報</param>
        /// <returns>ページコンテンツ情報</returns>
        internal string GetSerializedContentsText(int i_pageIndex, IList<CDtManuscriptTextInfo> i_textInfoList)
        {
            // Serializes the given handwritten text info against the mapped page.
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetSerializedContentsText(i_textInfoList);
        }

        /// <summary>
        /// ページを入れ替える
        /// </summary>
        /// <param name="i_pageIndex">入れ替え(前)用のページインデックス</param>
        /// <param name="i_replacePageNumber">入れ替え(後)用のPDFのページインデックス</param>
        internal void ReplacePage(int i_pageIndex, int i_replacePageNumber)
        {
            // Swaps the document page number behind one page index, in the page list only.
            m_pdfPageListManager.ReplacePageNumber(i_pageIndex, i_replacePageNumber);
        }

        /// <summary>
        /// オブジェクトの情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>オブジェクトの情報</returns>
        internal IList<int> GetObjectInfos(int i_pageIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // IDs of the mapped page's edit objects, as the page accessor reports them.
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetObjectIDs();
        }

        /// <summary>
        /// オブジェクトの情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_objectIndex">編集情報の要素インデックス</param>
        /// <returns>オブジェクトの情報</returns>
        internal IList<Tuple<EditObjectType, Rect>> GetObjectInfos(int i_pageIndex, IList<int> i_objectIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetObjectInfos(i_objectIndex);
        }

        /// <summary>
        /// 編集オブジェクトの編集結果データの取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_objectIndexes">情報が欲しいオブジェクトのインデックス</param>
        /// <returns>編集結果データ(編集オブジェクトのインデックス番号, 編集後の外接矩形(Pixel単位), 編集の可否)</returns>
        internal IList<CDtEditObjectInfo> GetEditObjectData(int i_pageIndex, IList<int> i_objectIndexes)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetEditObjectData(i_objectIndexes);
        }

        /// <summary>
        /// 編集オブジェクトの移動処理
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_objectIndexList">編集オブジェクトのインデックス番号（単一）</param>
        /// <param name="i_xPixel">移動先の位置を示す座標のX座標(画面表示のピクセル座標系PixelIntのInch単位)</param>
        /// <param name="i_yPixel">移動先の位置を示す座標のY座標(画面表示のピクセル座標系PixelIntのInch単位)</param>
        internal void MoveObjects(int i_pageIndex, int[] i_objectIndexList, double i_xPixel, double i_yPixel)
        {
            int pageNumber = this.m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // The pixel coordinates are passed through unchanged. The page accessor handles the
            // unit conversion described in the parameters.
            this.m_dalviniaDocumentAccess.GetPage(pageNumber).MoveObjects(i_objectIndexList, i_xPixel, i_yPixel);
        }

        /// <summary>
        /// 編集オブジェクトの移動処理
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_movementInfoDictionary">編集オブジェクトのインデックス番号と移動量の辞書（単一）</param>
        public void MoveObjects(int i_pageIndex, IDictionary<int, Vector> i_movementInfoDictionary)
        {
            int pageNumber = this.m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // The dictionary form moves each listed object by its own vector.
            this.m_dalviniaDocumentAccess.GetPage(pageNumber).MoveObjects(i_movementInfoDictionary);
        }

        /// <summary>
        /// 編集オブジェクトの削除処理
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_objectIndexList">編集オブジェクトのインデックス番号（単一）</param>
        internal void DeleteObjects(int i_pageIndex, int[] i_objectIndexList)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Removes the listed edit objects from the mapped page.
            m_dalviniaDocumentAccess.GetPage(pageNumber).RemoveObjects(i_objectIndexList);
        }

        /// <summary>
        /// テキストの文字列を変更する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_objectIndexes">編集オブジェクトのインデックス番号（単一）</param>
        /// <param name="i_textInfo">テキスト編集情報</param>
        internal void SetEditTextFontSettings(int i_pageIndex, int[] i_objectIndexes, CDtPDFTextInfo i_textInfo)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            m_dalviniaDocumentAccess.GetPage(pageNumber).SetEditTextFontSettings(i_objectIndexes, i_textInfo);
        }

        /// <summary>
        /// 重なり順を変更する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_Index">編集オブジェクトのインデックス番号（単一）</param>
        /// <param name="i_overlapOrder">重なり順</param>
        internal void SetEditObjectZOrder(int i_pageIndex, int[] i_Index, OrderType i_overlapOrder)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            m_dalviniaDocumentAccess.GetPage(pageNumber).SetEditObjectZOrder(i_Index, i_overlapOrder);
        }

        /// <summary>
        /// テキストを作成する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_textInfo">テキストの情報</param>
        /// <returns>編集オブジェクトのインデックス番号</returns>
        internal int CreateEditText(int i_pageIndex, CDtPDFTextInfo  i_textInfo)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            // Installs createEditTextExceptionHandler on the page accessor before creating the
            // text, so a failure reported through that callback is thrown out of this call. The
            // handler stays installed on that accessor afterwards.
            pageAccess.CallbackCreateTextException = new TellCreateTextExceptionHandler(createEditTextExceptionHandler);
            return pageAccess.CreateEditText(i_textInfo);
        }

        /// <summary>
        /// オブジェクトをグループ化する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_paramElementIndexes">編集オブジェクトのインデックス番号</param>
        internal void GroupObjects(int i_pageIndex, int[] i_paramElementIndexes)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Groups the listed edit objects on the mapped page; UngroupObjects reverses it for
            // one element.
            m_dalviniaDocumentAccess.GetPage(pageNumber).GroupObjects(i_paramElementIndexes);
        }

        /// <summary>
        /// オブジェクトのグループ解除
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        internal void UngroupObjects(int i_pageIndex, int i_elementIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            m_dalviniaDocumentAccess.GetPage(pageNumber).UngroupObjects(i_elementIndex);
        }

        /// <summary>
        /// 編集オブジェクトの矩形を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <returns>編集オブジェクトのインデックス番号の矩形</returns>
        internal Rect GetEditObjectDBox(int i_pageIndex, int i_elementIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetEditObjectDBox(i_elementIndex);
        }

        /// <summary>
        /// 編集オブジェクトの種別を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <returns>オブジェクト種別</returns>
        internal EditObjectType GetEditObjectType(int i_pageIndex, int i_elementIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetEditObjectType(i_elementIndex);
        }

        /// <summary>
        /// 選択オブジェクトの文字列を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <returns>テキストの文字列</returns>
        internal string GetEditTextString(int i_pageIndex, int i_elementIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetEditTextString(i_elementIndex);
        }

        /// <summary>
        /// 選択オブジェクトの文字列を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <param name="o_status">読み込み状態</param>
        /// <returns>テキストの文字列</returns>
        internal string GetEditTextString(int i_pageIndex, int i_elementIndex, ref IwGetString o_status)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetEditTextString(i_elementIndex, ref o_status);
        }

        /// <summary>
        /// テキストの文字列を変更する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <param name="i_text">テキスト</param>
        /// <param name="i_textInfo">テキストの編集情報</param>
        internal void SetEditTextString(int i_pageIndex, int i_elementIndex, string i_text, CDtPDFTextInfo i_textInfo)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            m_dalviniaDocumentAccess.GetPage(pageNumber).SetEditTextString(i_elementIndex, i_text, i_textInfo);
        }

        /// <summary>
        /// テキストの文字列を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <returns>PDFライブラリで設定しているフォント名</returns>
        internal string GetEditTextFontName(int i_pageIndex, int i_elementIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetEditTextFontName(i_elementIndex);
        }

        /// <summary>
        /// テキストのフォント名称を変更する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <param name="i_fontName">文字列単位で設定するフォント名</param>
        internal void SetEditTextFontName(int i_pageIndex, int i_elementIndex, string i_fontName)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            m_dalviniaDocumentAccess.GetPage(pageNumber).SetEditTextFontName(i_elementIndex, i_fontName);
        }

        /// <summary>
        /// テキストのフォントサイズを取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <returns>文字列単位で設定するフォントサイズ</returns>
        internal double GetEditTextFontSize(int i_pageIndex, int i_elementIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetEditTextFontSize(i_elementIndex);
        }

        /// <summary>
        /// テキストのフォントサイズを変更する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <param name="i_fontSize">文字列単の変更時に変更対象のフォントサイズ</param>
        internal void SetEditTextFontSize(int i_pageIndex, int i_elementIndex, double i_fontSize)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            m_dalviniaDocumentAccess.GetPage(pageNumber).SetEditTextFontSize(i_elementIndex, i_fontSize);
        }

        /// <summary>
        /// 選択オブジェクトのフォント形状を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <returns>文字単位で設定する太字や斜体</returns>
        internal DtPdfFontStyle GetEditTextFontStyle(int i_pageIndex, int i_elementIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetEditTextFontStyle(i_elementIndex);
        }

        /// <summary>
        /// テキストのフォント設定を変更する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <param name="i_fontStyle">文字単位で設定するフォント形状</param>
        internal void SetEditTextFontStyle(int i_pageIndex, int i_elementIndex, DtPdfFontStyle i_fontStyle)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            m_dalviniaDocumentAccess.GetPage(pageNumber).SetEditTextFontStyle(i_elementIndex, i_fontStyle);
        }

        /// <summary>
        /// テキストの色を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <returns>文字単位で設定するフォント色</returns>
        internal uint GetEditTextFontColor(int i_pageIndex, int i_elementIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetEditTextFontColor(i_elementIndex);
        }

        /// <summary>
        /// テキストの色を設定する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <param name="i_fontColor">フォント色</param>
        internal void SetEditTextFontColor(int i_pageIndex, int i_elementIndex, uint i_fontColor)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            m_dalviniaDocumentAccess.GetPage(pageNumber).SetEditTextFontColor(i_elementIndex, i_fontColor);
        }

        /// <summary>
        /// 編集オプジェクトのローテートを取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        /// <returns>適用している回転角度</returns>
        internal double GetEditObjectRotate(int i_pageIndex, int i_elementIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetEditObjectRotate(i_elementIndex);
        }

        /// <summary>
        /// テキスト編集情報を取得する
        /// </summary>
        /// <param name="i_x">テキストの表示位置</param>
        /// <param name="i_y">テキストの表示位置</param>
        /// <param name="i_text">テキスト</param>
        /// <param name="i_fontName">フォント名</param>
        /// <param name="i_fontSize">フォントサイズ</param>
        /// <param name="i_isBold">太字か</param>
        /// <param name="i_isItalic">斜体か</param>
        /// <param name="i_color">編集情報</param>
        /// <param name="i_fontEmbed">埋め込み済みフォントかの判定</param>
        /// <returns>テキスト編集情報</returns>
        internal static CDtPDFTextInfo ConvertToPdfTextInfo(
            double i_x,
            double i_y,
            string i_text,
            string i_fontName,
            double i_fontSize,
            bool i_isBold,
            bool i_isItalic,
            int i_color,
            bool i_fontEmbed)
        {
            // Builds a text info for a new string at the baseline point, marked as being edited,
            // with the font, style, color and embedding flags copied from the arguments.
            CDtPDFTextInfo textInfo = new CDtPDFTextInfo()
            {
                BaselineStart = new Point(i_x, i_y),
                Text = i_text,
                FontName = i_fontName,
                FontSize = i_fontSize,
                IsBold = i_isBold,
                IsItalic = i_isItalic,
                StartIndex = 0,
                EndIndex = -1,
                FontColor = i_color,
                EditObjectEditing = true,
                FontEmbed = i_fontEmbed
            };

            return textInfo;
        }

        /// <summary>
        /// ExportFontStyle型に変換する
        /// </summary>
        /// <param name="i_isBold">太字か</param>
        /// <param name="i_isItalic">斜体か</param>
        /// <returns>文字単位で設定するフォントスタイル</returns>
        internal static DtPdfFontStyle ConvertToPdfFontStyle(bool i_isBold, bool i_isItalic)
        {
            // The flags combine: both true gives Bold | Italic, and both false gives None.
            DtPdfFontStyle result = DtPdfFontStyle.None;
            if (i_isBold)
            {
                result |= DtPdfFontStyle.Bold;
            }

            if (i_isItalic)
            {
                result |= DtPdfFontStyle.Italic;
            }

            return result;
        }

        /// <summary>
        /// 編集オブジェクトのグループが持つオブジェクトインデックスを取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_groupObjectID">取得するグループ 構成要素のID</param>
        /// <returns>インデックスリスト</returns>
        internal IList<int> GetEditGroupObjectInfos(int i_pageIndex, int i_groupObjectID)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetEditGroupObjectIDs(i_groupObjectID);
        }

        /// <summary>
        /// 編集グループオブジェクトが持つ情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_groupObjectID">グループ用のオブジェクトID</param>
        /// <param name="i_objectIndexes">対象とするオブジェクトインデックス</param>
        /// <returns>オブジェクトの情報列</returns>
        internal IList<Tuple<EditObjectType, Rect>> GetEditGroupObjectInfos(
            int i_pageIndex,
            int i_groupObjectID,
            IList<int> i_objectIndexes)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetEditGroupObjectInfos(i_groupObjectID, i_objectIndexes);
        }

        /// <summary>
        /// 編集グループオブジェクトが持つ情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_groupObjectID">グループのオブジェクトID</param>
        /// <param name="i_objectIndexes">対象とするオブジェクトインデックスのリスト</param>
        /// <returns>オブジェクトの情報列</returns>
        internal IList<CDtEditObjectInfo> GetEditGroupObjectData(
            int i_pageIndex,
            int i_groupObjectID,
            IList<int> i_objectIndexes)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetEditGroupObjectData(i_groupObjectID, i_objectIndexes);
        }

        /// <summary>
        /// 指定したページの注釈の有無を判断する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>True:注釈情報が存在する、False:存在しない</returns>
        internal bool HasAnnotation(int i_pageIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);

            // Counts all annotation objects on the page, without the owner-authority exclusion
            // used by the analysis methods.
            return 0 < pageAccess.GetAnnotationObjectNumber();
        }

        /// <summary>
        /// 編集オブジェクトとの当たり判定を行う
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_objectIndex">編集しているオブジェクトインデックス</param>
        /// <param name="i_hitPosition">オブジェクトがヒットしたかを調べる位置</param>
        /// <returns>True:ヒットした、False:ヒットしていない</returns>
        internal bool IsEditObjectHit(int i_pageIndex, int i_objectIndex, Point i_hitPosition)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).IsEditObjectHit(i_objectIndex, i_hitPosition);
        }

        /// <summary>
        /// ページ内容の手動更新調整
        /// </summary>
        /// <param name="i_pageIndex">対象とするページインデックス。</param>
        /// <param name="i_updatePageContentsByManual">ページ内容を手動更新にするか。</param>
        internal void SetManualUpdate(int i_pageIndex, bool i_updatePageContentsByManual)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Switches manual content updates on or off for one mapped page. Undo and Redo do the
            // same for their page lists.
            m_dalviniaDocumentAccess.GetPage(pageNumber).SetManualUpdate(i_updatePageContentsByManual);
        }

        /// <summary>
        /// Aroボタンで表示するページの内容を更新し復元する
        /// </summary>
        /// <param name="i_pageIndex">対象とするページインデックス</param>
        internal void UpdatePageContents(int i_pageIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Rebuilds the mapped page's contents. Undo and Redo call the list form of this after
            // toggling manual update.
            m_dalviniaDocumentAccess.GetPage(pageNumber).UpdatePageContents();
        }

        /// <summary>
        /// 注釈情報から手描きテキスト情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">注釈のページインデックス</param>
        /// <param name="i_elementIndexList">指定する合の編集オブジェクトの情報(指定なしの場合nullで指定</param>
        /// <returns>ページコンテンツ情報</returns>
        internal string GetSerializedContentsText(int i_pageIndex, IList<int> i_elementIndexList)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetSerializedContentsText(i_elementIndexList);
        }

        /// <summary>
        /// カラーモードの取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_controlValue">カラータイプを取得する操作対象の表示エリアの表示関連</param>
        /// <returns>カラーモードの種別</returns>
        internal IwColorType GetColorType(int i_pageIndex, IwControlFlags i_controlValue)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Color type of the mapped page for the given control flags.
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetColorType(i_controlValue);
        }
        #endregion

        #region 黒塗り削除
        /// <summary>
        /// 黒塗り削除用APIが利用出来るかを通知する
        /// </summary>
        /// <returns>可能であればTrue</returns>
        internal bool CanApplyBlottingOut()
        {
            // Tells whether the document access offers the redaction API.
            return m_dalviniaDocumentAccess.CanApplyBlottingOut();
        }

        /// <summary>
        /// 黒塗り対象を示す注釈オブジェクトを追加
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_quadArray">四角形の頂点情報</param>
        /// <param name="i_redactColor">黒塗り対象を塗りつぶす際の画素値(RGB、アルファがある場合最上位バイトはアルファ値)</param>
        internal void CreateRedactAnnotation(int i_pageIndex, CDtQuad[] i_quadArray, int i_redactColor)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Adds a redaction annotation covering the quads on the mapped page, with the fill
            // color given as the summary describes.
            m_dalviniaDocumentAccess.GetPage(pageNumber).CreateRedactAnnotation(i_quadArray, i_redactColor);
        }

        /// <summary>
        /// 黒塗り対象を示す注説オブジェクトをファイル内容に反映
        /// </summary>
        /// <returns>処理が反映されたページについて、提示可能なページ番号(ページ削除が発生した場合のみ)を戻す</returns>
        internal IList<int> ApplyRedactions()
        {
            IList<int> result = null;

            try
            {
                // Changed document page numbers are mapped back to page indexes, and pages not in
                // the page list (-1) are dropped. A null from the engine gives null. The edit undo
                // buffers are cleared in finally, even if applying fails.
                IList<int> changedPageList = m_dalviniaDocumentAccess.ApplyRedactions();
                if (changedPageList != null)
                {
                    result = new List<int>();
                    foreach (int changedPageNumber in changedPageList)
                    {
                        int changedPageIndex = ConvertToPageIndex(changedPageNumber);
                        if (-1 < changedPageIndex)
                        {
                            result.Add(changedPageIndex);
                        }
                    }
                }
            }
            finally
            {
                DeleteAllUndoRedoBuffer();
            }

            return result;
        }

        /// <summary>
        /// 黒塗り対象を示す注説オブジェクトを消去
        /// </summary>
        /// <returns>処理が反映されたページについて、提示可能なページ番号を戻す</returns>
        internal IList<int> ClearRedactions()
        {
            IList<int> result = null;

            // Same mapping as ApplyRedactions, but the undo buffers are left as they are.
            IList<int> changedPageList = m_dalviniaDocumentAccess.ClearRedactions();
            if (changedPageList != null)
            {
                result = new List<int>();

                foreach (int changedPageNumber in changedPageList)
                {
                    int changedPageIndex = ConvertToPageIndex(changedPageNumber);
                    if (-1 < changedPageIndex)
                    {
                        result.Add(changedPageIndex);
                    }
                }
            }

            return result;
        }
        #endregion

        #region 編集オブジェクトコピーアンドペースト関連処理

        /// <summary>
        /// 編集オブジェクトをバッファにコピー
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_targetObjects">対象とするオブジェクト</param>
        /// <param name="i_externalFilePath">あらかじめ用意したバッファファイル名(無い場合nullを指定)</param>
        internal void CopyObjects(int i_pageIndex, int[] i_targetObjects, string i_externalFilePath)
        {
            // Records Object as the copy type, so GetPdfCopiedDataState can tell content copies
            // from annotation copies. An external path also hands the page to the copier with
            // DtMakeMethod.Contents.
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
            pageAccess.CopyObjects(i_targetObjects);
            m_pdfCopyDataState = DtPdfCopiedDataState.Object;

            // 外部ファイルが指定された場合
            if (!string.IsNullOrEmpty(i_externalFilePath))
            {
                using (CDtExternalObjectCopier copier = CDtExternalObjectCopier.CreateNew(m_dalviniaDocumentAccess, i_externalFilePath))
                {
                    copier.PasteTo(pageAccess, DtMakeMethod.Contents);
                }
            }
        }

        /// <summary>
        /// 編集オブジェクトをバッファにカットする
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_targetObjects">カットする対象のオブジェクト</param>
        /// <param name="i_externalFilePath">あらかじめ用意したバッファファイル名(無い場合nullを指定)</param>
        internal void CutObjects(int i_pageIndex, int[] i_targetObjects, string i_externalFilePath)
        {
            // Same as CopyObjects, except the objects are cut from the page before the copy type
            // is recorded.
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(pageNumber);
            pageAccess.CutObjects(i_targetObjects);
            m_pdfCopyDataState = DtPdfCopiedDataState.Object;

            // 外部ファイルが指定された場合
            if (!string.IsNullOrEmpty(i_externalFilePath))
            {
                using (CDtExternalObjectCopier copier = CDtExternalObjectCopier.CreateNew(m_dalviniaDocumentAccess, i_externalFilePath))
                {
                    copier.PasteTo(pageAccess, DtMakeMethod.Contents);
                }
            }
        }

        /// <summary>
        /// 編集オブジェクトをバッファから貼り付けする
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_dx">位置のX座標(Pixel系で通知 Inchで360Reso保有)</param>
        /// <param name="i_dy">位置のY座標(Pixel系で通知 Inchで360Reso保有)</param>
        /// <returns>貼り付けた編集オブジェクトのインデックスを戻す</returns>
        internal int PasteObjects(int i_pageIndex, double i_dx, double i_dy)
        {
            // Pastes from the document's object buffer onto the mapped page and returns the new
            // edit object's index.
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return m_dalviniaDocumentAccess.GetPage(pageNumber).PasteObjects(i_dx, i_dy);
        }

        /// <summary>
        /// 全貼り付け機能で編集オブジェクトを取得し表示する
        /// </summary>
        /// <param name="i_sourceFilePath">情報を知りたいファイルのパス</param>
        /// <param name="i_pageIndex">貼り付けるページインデックス</param>
        /// <param name="i_dx">位置のX座標(Pixel系で通知 Inchで360Reso保有)</param>
        /// <param name="i_dy">位置のY座標(Pixel系で通知 Inchで360Reso保有)</param>
        /// <returns>貼り付けた編集オブジェクト情報の列</returns>
        internal IList<Tuple<EditObjectType, Rect>> PasteObjects(string i_sourceFilePath, int i_pageIndex, double i_dx, double i_dy)
        {
            // The copier pastes from the external file at the given position with dislocation
            // factor 1, and returns the pasted objects' types and rectangles.
            IList<Tuple<EditObjectType, Rect>> result = new List<Tuple<EditObjectType, Rect>>();
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);

            using (CDtExternalObjectCopier copier = CDtExternalObjectCopier.CreateNew(m_dalviniaDocumentAccess, i_sourceFilePath))
            {
                var targetPage = this.m_dalviniaDocumentAccess.GetPage(pageNumber);
                result = copier.CopyFrom<Tuple<EditObjectType, Rect>>(targetPage, new Point(i_dx, i_dy), 1, DtMakeMethod.Contents);
            }

            return result;
        }
        #endregion

        #region コンテンツ描画
        /// <summary>
        /// コンテントにテキスト情報を描画する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_textList">テキスト描画情報</param>
        /// <returns>True:テキスト描画完了、False:描画に失敗</returns>
        internal bool DrawContentsTexts(int i_pageIndex, IList<CDtDrawContentsTextInfo> i_textList)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Draws the texts through the page's contents editor and returns whether drawing
            // succeeded.
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetPageContentsEditorAccess().DrawContentsTexts(i_textList);
        }
        #endregion

        #region モノリス画像

        /// <summary>
        /// モノリス画像確認
        /// </summary>
        /// <param name="i_startPage">検索開始ページ（0オリジン）</param>
        /// <param name="i_endPage">検索終了ページ（0オリジン）</param>
        /// <returns>モノリス画像情報</returns>
        internal IList<int> GetMonolithicImagePageList(int i_startPage, int i_endPage)
        {
            // An empty page list returns an empty result without calling the engine. Start and end
            // are passed as given, zero-based.
            IList<int> monolithicPage = null;
            if (GetPageCount() > 0)
            {
                CIwMonolithicImageOption opt = new CIwMonolithicImageOption();
                opt.StartPage = i_startPage;
                opt.EndPage = i_endPage;
                opt.InnerTolerantGap = 8;
                opt.OuterTolerantGap = 3;
                opt.ClipCheck = true;
                opt.AnnotsCheck = false;
                opt.ExceptImageCheck = false;
                monolithicPage = new List<int>(m_dalviniaDocumentAccess.GetMonolithicImagePage(opt));
            }
            else
            {
                monolithicPage = new List<int>();
            }

            return monolithicPage;
        }

        /// <summary>
        /// ページ埋め込みイメージ情報の取得
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_maxLimit">要求する最大個数（イメージタグ数指定なしならヌル)</param>
        /// <returns>指定したページの埋め込みイメージ情報</returns>
        internal CIwDALVINIAImageInfo[] GetImageInfo(int i_pageNumber, int i_maxLimit)
        {
            // Start and end page are both i_pageNumber, so only one page's images are read.
            // ReleaseImageInfo releases the same single-page range.
            return m_dalviniaDocumentAccess.GetImageInfo(i_pageNumber, i_pageNumber, i_maxLimit);
        }

        /// <summary>
        /// ロックした情報を解除
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        internal void ReleaseImageInfo(int i_pageNumber)
        {
            m_dalviniaDocumentAccess.ReleaseImageInfo(i_pageNumber, i_pageNumber);
        }

        /// <summary>
        /// イメージリソースの取得
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_resourceName">イメージリソース名</param>
        /// <param name="o_imageFormat">イメージフォーマット</param>
        /// <param name="o_outputData">Rawイメージ </param>
        internal void GetImageResource(
            int i_pageNumber,
            string i_resourceName,
            ref IwImageFormat o_imageFormat,
            ref Byte[] o_outputData)
        {
            // Raw image bytes and their format come back through the ref arguments.
            m_dalviniaDocumentAccess.GetImageResource(i_pageNumber, i_resourceName, ref o_imageFormat, ref o_outputData);
        }

        /// <summary>
        /// イメージリソースの差換え
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_resourceName">イメージリソース名</param>
        /// <param name="i_imageFormat">イメージフォーマット</param>
        /// <param name="i_inputData">Rawイメージへのポインタ</param>
        /// <param name="i_inputDataLength">Rawイメージバイトサイズ</param>
        internal void ReplaceImage(
            int i_pageNumber,
            string i_resourceName,
            IwImageFormat i_imageFormat,
            IntPtr i_inputData,
            int i_inputDataLength)
        {
            // Replaces the named image resource from the unmanaged buffer, with the trailing flag
            // fixed to false.
            m_dalviniaDocumentAccess.ReplaceImage(i_pageNumber, i_resourceName, i_imageFormat, i_inputData, i_inputDataLength, false);
        }
        #endregion

        /// <summary>
        /// UndoRedoバッファのクリア
        /// </summary>
        internal void DeleteAllUndoRedoBuffer()
        {
            // Called on close, on every ApplyDocumentAction and after ApplyRedactions.
            if (m_pdfUndoRedoManager != null)
            {
                m_pdfUndoRedoManager.DeleteAllBuffer();
            }
        }

        #region Batesナンバー在管理

        /// <summary>
        /// Batesナンバー新規作成
        /// </summary>
        /// <param name="i_headerFooterSettings">ヘッダー/フッター設定</param>
        /// <param name="i_baseStartNumber">開始番号</param>
        /// <param name="i_documentName">文書名</param>
        /// <returns>Batesナンバー新規作成結果</returns>
        internal CDtPDFCreateBatesNumberResult CreateBatesNumber(CDtBatesNumberHeaderFooterSettings i_headerFooterSettings, long i_baseStartNumber, string i_documentName)
        {
            // 追加したページ一覧
            IList<int> addedPageIndexList = new List<int>();

            // firstNumber and lastNumber stay -1 until a page yields a real number. For example,
            // created pages producing 100 and 102 at indexes 0 and 2 give first 100, last 102 and
            // indexes [0,2].
            long firstNumber = -1;
            long lastNumber = -1;

            // OptionalContentを作成
            CIwOptionalContentData opt = new CIwOptionalContentData();
            opt.Usage = IwOptionalContentUsage.HeaderFooter;
            // All Bates numbers share one optional content object with HeaderFooter usage.
            CIwDALVINIAOptionalContent optionalContent = this.m_dalviniaDocumentAccess.CreateOptionalContent(opt);

            // 在生成器を作る
            CDtPDFBatesNumberCreator creator = new CDtPDFBatesNumberCreator(i_headerFooterSettings, optionalContent, i_baseStartNumber, this.GetPageCount(), i_documentName);

            int pageCount = GetPageCount();
            for (int index = 0; index < pageCount; index++)
            {
                int number = m_pdfPageListManager.ConvertToDocumentNumber(index);

                CDtDALVINIAPageAccess pageAccess = m_dalviniaDocumentAccess.GetPage(number);
                // Pages are numbered from 1 for the creator, in page-list order. The creator also
                // knows the total page count.
                CDtPDFBatesNumberCreator.CDtResult result = creator.CreateBatesNumber(pageAccess, index + 1);
                if (result.IsCreated)
                {
                    if ((firstNumber == -1) && (result.BatesNumber != -1))
                    {
                        firstNumber = result.BatesNumber;
                    }

                    if (result.BatesNumber != -1)
                    {
                        lastNumber = result.BatesNumber;
                    }

                    addedPageIndexList.Add(index);
                }
            }

            return new CDtPDFCreateBatesNumberResult(addedPageIndexList, firstNumber, lastNumber);
        }

        /// <summary>
        /// Batesナンバー撤去
        /// </summary>
        /// <returns>撤去したページ一覧</returns>
        internal IList<int> RemoveBatesNumber()
        {
            // 撤去ページ一インデックス一覧
            IList<int> removePageIndexList = new List<int>();

            // Returns the page indexes whose page reported removing Bates objects.
            int pageCount = GetPageCount();
            for (int index = 0; index < pageCount; index++)
            {
                int number = m_pdfPageListManager.ConvertToDocumentNumber(index);

                if (m_dalviniaDocumentAccess.GetPage(number).RemoveAllBatesNumberObjects())
                {
                    // インデックス
                    removePageIndexList.Add(index);
                }
            }

            return removePageIndexList;
        }

        /// <summary>
        /// Batesナンバー取り消し
        /// </summary>
        /// <param name="i_pageIndex">処理対象のページインデックス</param>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス番号</param>
        internal void CancelBatesNumber(int i_pageIndex, int i_elementIndex)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Cancels the Bates number held by one edit object on the mapped page.
            m_dalviniaDocumentAccess.GetPage(pageNumber).CancelBatesNumber(i_elementIndex);
        }

        /// <summary>
        /// Batesオブジェクトの情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_batesObjectID">グループ用のオブジェクトID</param>
        /// <returns>オブジェクトの情報列</returns>
        internal IList<Tuple<EditObjectType, Rect>> GetEditBatesObjectInfos(int i_pageIndex, int i_batesObjectID)
        {
            int pageNumber = m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            // Returns the types and rectangles of the objects in the given Bates object on the
            // mapped page.
            return m_dalviniaDocumentAccess.GetPage(pageNumber).GetBatesEditObjectInfos(i_batesObjectID);
        }
        #endregion

        #region 署名欄の貼り付け関連処理

        /// <summary>
        /// 署名欄の貼り付け後の注釈があるか取得するメソッドのキャッシュ値を取得する
        /// </summary>
        /// <param name="i_pageIndex">署名欄の貼り付け後の注釈を取得するページのインデックス</param>
        /// <returns>署名欄の貼り付け後の注釈があれば True、無ければ False、貼り付け不可能ならNone</returns>
        public DtAnnotationExist GetExistOutsideStickyNoteCache(int i_pageIndex)
        {
            // Passes the nullable owner-authority cache as it stands; it is null until something
            // queries owner authority.
            int pageNumber = this.m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            return this.m_dalviniaDocumentAccess.GetPage(pageNumber).GetExistOutsideStickyNoteCache(this.m_hasOwnerAuthorityCache);
        }

        /// <summary>
        /// 署名欄の貼り付け後の注釈があるか取得する
        /// </summary>
        /// <remarks>
        /// 再検証した場合はキャッシュを更新する
        /// </remarks>
        /// <param name="i_pageIndex">署名欄の貼り付け後の注釈を取得するページのインデックス</param>
        /// <returns>配置済み署名欄上に重なる非署名欄注釈があれば True、無ければ False</returns>
        public bool ExistOutsideStickyNote(int i_pageIndex)
        {
            bool result = false;
            int pageNumber = this.m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess page = this.m_dalviniaDocumentAccess.GetPage(pageNumber);

            // An Unknown cache triggers a full check, whose result is stored as Exist or NotExist;
            // otherwise the cached value answers.
            var cacheValue = page.GetExistOutsideStickyNoteCache(this.m_hasOwnerAuthorityCache);
            if (cacheValue == DtAnnotationExist.Unknown)
            {
                result = page.GetExistOutsideStickyNoteAnnotation(this.m_hasOwnerAuthorityCache);

                var cacheSetValue = result ? DtAnnotationExist.Exist : DtAnnotationExist.NotExist;
                page.SetExistOutsideStickyNoteCache(cacheSetValue);
            }
            else
            {
                result = cacheValue == DtAnnotationExist.Exist;
            }

            return result;
        }

        /// <summary>
        /// 署名欄の貼り付け後の注釈があるか取得するメソッドのキャッシュを更新する
        /// </summary>
        /// <param name="i_pageIndex">署名欄の貼り付け後の注釈があるか取得するページのインデックス</param>
        public void UpdateExistOutsideStickyNoteCache(int i_pageIndex)
        {
            int pageNumber = this.m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess page = this.m_dalviniaDocumentAccess.GetPage(pageNumber);

            // Forces a fresh check whatever the cached value is.
            var cacheSetValue = page.GetExistOutsideStickyNoteAnnotation(this.m_hasOwnerAuthorityCache) ? DtAnnotationExist.Exist : DtAnnotationExist.NotExist;
            page.SetExistOutsideStickyNoteCache(cacheSetValue);
        }

        /// <summary>
        /// 署名欄の貼り付け後の注釈があるか取得するメソッドのキャッシュを更新する
        /// </summary>
        /// <param name="i_pageIndex">署名欄の貼り付け後の注釈があるか取得するページのインデックス</param>
        /// <param name="i_stickyNoteAnnotationIDs">署名欄に相当する注釈のIDの一覧</param>
        [CLSCompliant(false)]
        public void UpdateExistOutsideStickyNoteCache(int i_pageIndex, IList<uint> i_stickyNoteAnnotationIDs)
        {
            int pageNumber = this.m_pdfPageListManager.ConvertToDocumentNumber(i_pageIndex);
            CDtDALVINIAPageAccess page = this.m_dalviniaDocumentAccess.GetPage(pageNumber);

            // This overload limits the check to the given signature-field annotation IDs.
            var cacheSetValue = page.GetExistOutsideStickyNoteAnnotation(i_stickyNoteAnnotationIDs, this.m_hasOwnerAuthorityCache) ? DtAnnotationExist.Exist : DtAnnotationExist.NotExist;
            page.SetExistOutsideStickyNoteCache(cacheSetValue);
        }
        #endregion

        #region 画像使用可能判定
        /// <summary>
        /// 署名欄へのロゴ画像貼込切換え可否判定
        /// </summary>
        /// <returns>可否判定結果</returns>
        public bool IsStickyNoteImageOperationPossible()
        {
            // Fills either cache only when it is empty, so an earlier answer is reused. The result
            // is true only with owner authority on a document that does not carry a certificate.
            if (!this.m_hasOwnerAuthorityCache.HasValue)
            {
                this.IsOwnerAuthorityDocument();
            }

            if (!this.m_isCertificatedDocumentCache.HasValue)
            {
                this.IsCertificatedDocument();
            }

            bool result;
            if (this.m_hasOwnerAuthorityCache == true && this.m_isCertificatedDocumentCache == false)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }
        #endregion

        #region プライベートメソッド

        /// <summary>
        /// 各注釈情報にグループ情報を設定する
        /// </summary>
        /// <param name="i_pageAccess">指定されたページの情報</param>
        /// <param name="io_annotationInfoList">注釈の情報列</param>
        private static void updateGroupInfo(
            CDtDALVINIAPageAccess i_pageAccess,
            IList<CDtAbstractAnnotationInfo> io_annotationInfoList)
        {
            // Members of a group share one page query. The first member found calls the
            // single-item overload, and its remaining IDs become a key. For example, group
            // [3,4,5]: 3 queries the page and leaves key [4,5]; 4 is found there, leaving [5]; 5
            // empties the key, which is then removed.
            if (i_pageAccess != null && io_annotationInfoList != null)
            {
                IDictionary<IList<uint>, CDtPDFGroupInfo> updated = new Dictionary<IList<uint>, CDtPDFGroupInfo>();
                foreach (CDtAbstractAnnotationInfo annotationInfo in io_annotationInfoList)
                {
                    CDtPDFGroupInfo target = null;
                    foreach (KeyValuePair<IList<uint>, CDtPDFGroupInfo> pair in updated)
                    {
                        uint annotationID = annotationInfo.AnnotationID;
                        if (pair.Key.Contains(annotationID))
                        {
                            target = pair.Value;
                            pair.Key.Remove(annotationID);
                            if (pair.Key.Count == 0)
                            {
                                // The foreach over the dictionary is left immediately after the
                                // removal, so enumeration does not continue after the change.
                                updated.Remove(pair);
                            }

                            break;
                        }
                    }

                    if (target != null)
                    {
                        // Later members get their own CDtPDFGroupInfo with the same ID and member
                        // list.
                        annotationInfo.GroupInfo = new CDtPDFGroupInfo(target.ID, target.IDList);
                    }
                    else
                    {
                        updateGroupInfo(i_pageAccess, annotationInfo);
                        if (annotationInfo.GroupInfo != null)
                        {
                            IList<uint> keys = new List<uint>(annotationInfo.GroupInfo.IDList);
                            keys.Remove(annotationInfo.AnnotationID);
                            updated.Add(keys, annotationInfo.GroupInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 注釈情報にグループ情報を設定する
        /// </summary>
        /// <param name="i_pageAccess">指定されたページの情報</param>
        /// <param name="io_annotationInfo">注釈の情報</param>
        private static void updateGroupInfo(CDtDALVINIAPageAccess i_pageAccess, CDtAbstractAnnotationInfo io_annotationInfo)
        {
            if (i_pageAccess != null && io_annotationInfo != null)
            {
                // The group's first member ID serves as the group ID. With no group, GroupInfo is
                // left as it is.
                IList<uint> groupInfoList = i_pageAccess.GetGroupIDList(io_annotationInfo.AnnotationID);
                if (groupInfoList != null)
                {
                    io_annotationInfo.GroupInfo = new CDtPDFGroupInfo(groupInfoList[0], groupInfoList);
                }
            }
        }

        /// <summary>
        /// 打ち込んだ電子署名(欄)を削除する
        /// </summary>
        /// <param name="i_pageAccess">削除対象が乗っているページのアクセサ</param>
        /// <param name="i_acroFieldID">指定した署名欄IDを削除するID</param>
        /// <param name="i_limitedState">状態の限定をかける値</param>
        /// <returns>削除されたら True、消されなかったら False を返す</returns>
        private static bool removeAcroField(
            CDtDALVINIAPageAccess i_pageAccess,
            int i_acroFieldID,
            SignatureValidState? i_limitedState)
        {
            // Deletes the field when no state limit is given or the current state equals the
            // limit. Any error is logged and swallowed, and the method returns false.
            bool hasRemoved = false;
            try
            {
                var signatureState = i_pageAccess.GetAcroFieldAcccess(i_acroFieldID).GetSignatureFieldAccess().GetSignatureValidState();
                if (!i_limitedState.HasValue || i_limitedState.Value.Equals(signatureState))
                {
                    i_pageAccess.DeleteAcroField(i_acroFieldID);
                    hasRemoved = true;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
            }

            return hasRemoved;
        }

        /// <summary>
        /// APIの主力結果からPDFModelで通知する必要な情報以外をカットした一覧を取得する
        /// </summary>
        /// <param name="i_historyInfoList">CPDFLからの生情報</param>
        /// <returns>PDFModelで通知する必要な情報集約した物</returns>
        private IList<CDtPDFUndoRedoUpdateItem> getUndoRedoUpdateItems(CIwHistoryInfo[] i_historyInfoList)
        {
            // cloneIDSet holds the IDs as read from the history before UpdateAnnotationID runs.
            List<CDtPDFUndoRedoUpdateItem> result = null;
            HashSet<uint> cloneIDSet = new HashSet<uint>();
            foreach (var historyInfo in i_historyInfoList)
            {
                cloneIDSet.Add(historyInfo.AnnotationID);
            }

            result = new List<CDtPDFUndoRedoUpdateItem>();
            HashSet<uint> duplicationIDSet = new HashSet<uint>();
            // Walks from the newest entry back and keeps the first one seen per annotation ID.
            // Insert(0) restores the original order. For example, IDs [5,7,5] give the items from
            // positions 1 and 2, that is [7,5].
            for (int index = i_historyInfoList.Length - 1; 0 <= index; index--)
            {
                CDtPDFUndoRedoUpdateItem updateItem = new CDtPDFUndoRedoUpdateItem(i_historyInfoList[index], ConvertToPageIndex);
                bool isClone = updateItem.UpdateAnnotationID(this);
                if (!duplicationIDSet.Contains(updateItem.AnnotationID))
                {
                    // An item whose UpdateAnnotationID reports a clone and whose ID appears in the
                    // history is skipped, but not marked as seen.
                    if (isClone && cloneIDSet.Contains(updateItem.AnnotationID))
                    {
                        // 複製用として発生した物はスルー
                    }
                    else
                    {
                        duplicationIDSet.Add(updateItem.AnnotationID);
                        result.Insert(0, updateItem);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 所有者権限状態に応じて取得しないデータの種別判定情報を再設定する
        /// ※ここで使うデータは、ストーリーの特性上判定キャッシュからの利用
        /// </summary>
        /// <param name="i_dtDataExclusion">除外を行うデータの種類(Noneで注釈全データ通知)</param>
        /// <returns>所有者権限に応じて反映した、取得しない設定を含んだ取得しないデータの種別判定情報</returns>
        private DtDataExclusion getDataExclusionReflectedAuthorityStatus(DtDataExclusion i_dtDataExclusion)
        {
            // Calls IsOwnerAuthorityDocument, which queries the engine on every call and refreshes
            // m_hasOwnerAuthorityCache.
            DtDataExclusion result = i_dtDataExclusion;

            // オーナパスが無ければ除外データ条件で印刷禁止情報は除外できるように設定
            if (!this.IsOwnerAuthorityDocument())
            {
                result |= DtDataExclusion.NeedOwnerAuthority;
            }

            return result;
        }

        /// <summary>
        /// 署名欄用のロゴ画像を作る必要があるかを判定して、すべき場合と作成不可能な条件の場合、Falseを戻す
        /// </summary>
        /// <param name="i_isMakeLogo">ロゴ画像を作りたいか否かの条件</param>
        /// <returns>実際に画像を作成して欲しい場合はTrue</returns>
        private bool isMakeSignatureLogo(bool i_isMakeLogo)
        {
            // Also refreshes the owner-authority cache as a side effect.
            bool result = i_isMakeLogo;

            // ロゴ画像作成要求になっている場合
            // オーナパスがない場合はロゴ画像の作成をさせず、結果的に参照可能な検証結果情報作成を作らせないようにする
            if (result == true && this.IsOwnerAuthorityDocument() == false)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 文字編集操作に失敗した場合はコールバックが
        /// </summary>
        /// <param name="i_ex">CPDFLからの通知例外</param>
        /// <returns>trueを戻すようになる(現在はコールバックで例外を通知する必要がある)</returns>
        private bool createEditTextExceptionHandler(Exception i_ex)
        {
            // Rethrows the reported exception from inside the callback, so no bool is ever
            // returned.
            throw i_ex;
        }
        #endregion

        #region SerializableセマンティクスのStandard Disposeパターン

        /// <summary>
        /// Dispose処理
        /// </summary>
        /// <param name="bDispose">アンマネージドリソースを解放するかどうかを表す値。アンマネージドリソースを解放する場合 true。アンマネージドリソースを解放しない場合 false。</param>
        protected virtual void Dispose(bool bDispose)
        {
            // Locks on the instance and returns early if already disposed, so repeated calls do
            // nothing.
            lock (this)
            {
                if (m_disposed)
                {
                    return;
                }

                try
                {
                    // Deleting the temporary folder is tried on both paths and any error is
                    // ignored, so cleanup continues.
                    CDtTemporaryFolderCreater.DeleteFolder(this.m_dalviniaDocumentAccess.TemporaryImagePath);
                }
                catch
                {
                }

                // Managed helpers are disposed only from Dispose(), not from the finalizer.
                if (bDispose)
                {
                    // オブジェクトの後始末(解放)
                    // 管理しているManagedObject解放
                    m_dalviniaDocumentAccess.Dispose();
                    m_pdfPageListManager.Dispose();
                    m_pdfUndoRedoManager.Dispose();
                }

                m_disposed = true;
            }
        }
        #endregion
    }
}
