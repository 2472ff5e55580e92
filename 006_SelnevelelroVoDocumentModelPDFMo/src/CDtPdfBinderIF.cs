/*
 * Wraps a CDtAccessPDF object for building documents: creating, opening and closing files,
 * inserting image pages, rotating pages, removing oversize pages, exporting chosen pages and
 * cloning the whole document to a file. Most methods log their start, log and rethrow errors, and
 * log their end. OpenForImport runs Open, then DeleteOverMaxSizePages, then raises
 * ChangeEventHandler with one Add entry per remaining page, and closes the file if any step after
 * opening fails. ExportPagesToFile and ClonePdfDocumentToFile each build a second document on the
 * source document's Thread, copy pages into it and save it. Dispose only drops the reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// PDF製本IFクラス
    /// </summary>
    public class CDtPdfBinderIF : IDisposable
    {
        #region フィールド

        /// <summary>
        /// Prefix for every log entry written by this class.
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtPdfBinderIF";

        /// <summary>元PDFオブジェクト</summary>
        private CDtAccessPDF m_orignalPdf;
        /// <summary>disposedフラグ</summary>
        private Boolean m_disposed;

        #endregion フィールド

        #region イベント

        /// <summary>
        /// 編集ページ変更通知イベント
        /// </summary>
        public event EventHandler<CDtChangeEventArgs> ChangeEventHandler;

        #endregion イベント

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPdfBinderIF(CDtAccessPDF i_orignalPdf)
        {
            this.m_orignalPdf = i_orignalPdf;
            this.m_disposed = false;
            // The event starts with no subscribers. OpenForImport checks for null before raising
            // it.
            this.ChangeEventHandler = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtPdfBinderIF()
        {
            this.Dispose(false);
        }

        #endregion コンストラクタ

        #region パブリックメソッド群

        /// <summary>
        /// 開放処理を行います。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 新規にPDFドキュメントを作成します。
        /// </summary>
        public void Create()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Create");

                this.m_orignalPdf.FileCreate();
            }
            catch (Exception l_Exception)
            {
                CDtDefines.LOGGER.LogErrorException(l_Exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Create");
            }
        }

        /// <summary>
        /// i_filePathで指定されたPDFファイルを現在のドキュメントにオープンします。
        /// </summary>
        /// <param name="i_filePath">オープンするファイルのパス</param>
        public void Open(String i_filePath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Open", "Argument1 = {0}", i_filePath);

                if (String.IsNullOrEmpty(i_filePath))
                {
                    // The path is rejected before the wrapped document is touched, so a bad
                    // argument leaves the current state unchanged.
                    throw new ArgumentException("i_filePath is null or empty.", "i_filePath");
                }

                //管理情報へ設定
                this.m_orignalPdf.FileOpen(i_filePath);
            }
            catch (Exception l_Exception)
            {
                CDtDefines.LOGGER.LogErrorException(l_Exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Open");
            }
        }

        /// <summary>
        /// インポートモードでPDFファイルをOpenします。
        /// ※Access_PDFのFileOpenメソッドも合わせて参照してください。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_isExcludeOverMaxPageSizePages">サイズオーバーのページを除外するか</param>
        /// <returns>サイズオーバーののページ</returns>
        public ReadOnlyCollection<int> OpenForImport(String i_filePath, Boolean i_isExcludeOverMaxPageSizePages)
        {
            ReadOnlyCollection<int> l_ReturnValue = null;
            Boolean l_fileOpened = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".OpenForImport", "Argument1 = {0} : Argument2 = {1}", i_filePath, i_isExcludeOverMaxPageSizePages);

                // If Open throws, l_fileOpened stays false, so the catch block does not close a
                // document this call never opened.
                Open(i_filePath);
                l_fileOpened = true;

                // Oversize pages are removed before the notification, so the event lists only the
                // pages that remain.
                l_ReturnValue = this.DeleteOverMaxSizePages();

                #region リストを更新
                // With no subscribers, no change list is built and only the deletion result is
                // returned.
                if (this.ChangeEventHandler != null)
                {
                    CDtChangeEventArgs l_ChangeEventArgs = new CDtChangeEventArgs();
                    l_ChangeEventArgs.ImportMode = DtImportMode.ADD_MOVE_EXECUTION;
                    l_ChangeEventArgs.PageSettingsList = new List<CDtPageChangeSettings>();

                    // The count is taken after the oversize pages are deleted.
                    Int32 l_addpageCount = this.getPageCount();

                    // If every page was removed or the file was empty, the event is not raised at
                    // all.
                    if (0 < l_addpageCount)
                    {
                        CDtPageChangeSettings l_changeSettings = null;
                        for (Int32 l_pageIndex = 0; l_pageIndex < l_addpageCount; l_pageIndex++)
                        {
                            l_changeSettings = new CDtPageChangeSettings();
                            l_changeSettings.Kind = CDtPageChangeSettings.DtKind.Add;
                            // OldPageIndex -1 marks the page as newly added. For example, 3
                            // remaining pages produce Add(-1→0), Add(-1→1) and Add(-1→2).
                            l_changeSettings.OldPageIndex = -1;
                            l_changeSettings.NewPageIndex = l_pageIndex;
                            l_ChangeEventArgs.PageSettingsList.Add(l_changeSettings);
                        }

                        // An exception from a handler also reaches the catch block, which closes
                        // the just-opened document and rethrows.
                        this.ChangeEventHandler(this, l_ChangeEventArgs);
                    }
                }
                #endregion リストを更新
            }
            catch (Exception l_Exception)
            {
                CDtDefines.LOGGER.LogErrorException(l_Exception);

                // OpenでPDFを開いた後で例外が発生した場合はクローズする
                if (l_fileOpened)
                {
                    // Closes the file so a failed import does not leave the document open.
                    this.Close();
                    l_fileOpened = false;
                }

                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".OpenForImport", "Return = {0}", l_ReturnValue);
            }

            return l_ReturnValue;
        }

        /// <summary>
        /// 現在オープンされているPDFファイルをクローズします。
        /// </summary>
        public void Close()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Close");

                this.m_orignalPdf.FileClose();
            }
            catch (Exception l_Exception)
            {
                CDtDefines.LOGGER.LogErrorException(l_Exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Close");
            }
        }

        /// <summary>
        /// 画像ファイルを挿入します。
        /// </summary>
        /// <param name="i_insertPageAfter">挿入ページ位置</param>
        /// <param name="i_imageFilePath">挿入画像ファイルパス</param>
        /// <param name="i_compress">画像圧縮形式</param>
        /// <param name="i_dctQFactor">JPEG圧縮パラメータ</param>
        /// <returns>挿入したページの件数</returns>
        public Int32 InsertImagePage(Int32 i_insertPageAfter, String i_imageFilePath, IwFilterType i_compress, Int32 i_dctQFactor)
        {
            // Stays 0 if validation or insertion fails, and that is the value the finally block
            // logs.
            Int32 l_insertCount = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InsertImagePage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_insertPageAfter, i_imageFilePath, i_compress, i_dctQFactor);

                if (String.IsNullOrEmpty(i_imageFilePath))
                {
                    throw new ArgumentException("i_imageFilePath is null or empty.", "i_imageFilePath");
                }

                // The return value is the number of items in the collection that InsertImage
                // returns.
                l_insertCount = this.m_orignalPdf.InsertImage(i_insertPageAfter, i_imageFilePath, i_compress, i_dctQFactor).Count;
            }
            catch (Exception l_Exception)
            {
                CDtDefines.LOGGER.LogErrorException(l_Exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InsertImagePage", "Return = {0}", l_insertCount);
            }

            return l_insertCount;
        }

        /// <summary>
        /// 指定ページを回転させます。
        /// </summary>
        /// <param name="i_pageIndex">対象ページのページインデックス</param>
        /// <param name="i_rotateAngle">回転角</param>
        /// <param name="i_isAbsoluteAngle">絶対角度かどうか</param>
        public void SetRotatePage(Int32 i_pageIndex, Int32 i_rotateAngle, Boolean i_isAbsoluteAngle)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetRotatePage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", 
                                                   i_pageIndex, i_rotateAngle, i_isAbsoluteAngle);

                // In absolute mode the requested angle is used unchanged.
                Int32 l_rotateAngle = i_rotateAngle;
                if (!(i_isAbsoluteAngle))
                {
                    // In relative mode the angle is added to the current rotation and wrapped by
                    // 360. Example: current 270 plus 180 gives 450 % 360 = 90. The C# remainder
                    // keeps the dividend's sign, so 0 plus -90 gives -90.
                    l_rotateAngle = (this.m_orignalPdf.GetRotatePage(i_pageIndex) + l_rotateAngle) % (360);
                }

                m_orignalPdf.SetRotatePage(i_pageIndex, l_rotateAngle);
            }
            catch (Exception l_Exception)
            {
                CDtDefines.LOGGER.LogErrorException(l_Exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetRotatePage");
            }
        }

        /// <summary>
        /// PDF文書から最大サイズページの削除を行います。
        /// </summary>
        /// <returns>最大サイズページの情報</returns>
        public ReadOnlyCollection<Int32> DeleteOverMaxSizePages()
        {
            List<Int32> l_deletePageList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeleteOverMaxSizePages");

                l_deletePageList = new List<Int32>();

                Int32 l_pageCount = this.getPageCount();
                // Walks from the last page to the first, so deleting a page never shifts the index
                // of a page not yet checked. Example: with 5 pages and pages 1 and 3 oversize,
                // page 3 is deleted first and then page 1, and both numbers still refer to the
                // original positions.
                for (Int32 l_pageIndex = (l_pageCount - 1); 0 <= l_pageIndex; l_pageIndex--)
                {
                    System.Drawing.Size l_pageSize = this.m_orignalPdf.GetPageSizeFixed(l_pageIndex);
                    if (CDtImportHelper.IsOverMaxPageSize(l_pageSize.Width, l_pageSize.Height))
                    {
                        this.m_orignalPdf.DeletePage(l_pageIndex);
                        l_deletePageList.Add(l_pageIndex);
                    }
                }

                // Indices were collected in descending order. Sorting makes them ascending, e.g.
                // [3,1] becomes [1,3]. They are positions from before the deletion.
                l_deletePageList.Sort();
            }
            catch (Exception l_Exception)
            {
                CDtDefines.LOGGER.LogErrorException(l_Exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeleteOverMaxSizePages", "Return = {0}", l_deletePageList);
            }

            // A read-only view, so callers cannot change the list of deleted positions.
            return l_deletePageList.AsReadOnly();
        }

        /// <summary>
        /// PDFファイルを作成し、指定されたページのみを切り出します。
        /// </summary>
        /// <param name="i_exportFilePath">ファイルパス</param>
        /// <param name="i_pageIndexList">対象ページリスト</param>
        public void ExportPagesToFile(String i_exportFilePath, IList<Int32> i_pageIndexList)
        {
            Boolean l_dalviniaDocumentCreated = false;
            CIwDALVINIADocument l_ExportPdf = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ExportPagesToFile",
                                                   "Argument1 = {0} : Argument2 = {1}",
                                                   i_exportFilePath, i_pageIndexList);

                if (String.IsNullOrEmpty(i_exportFilePath))
                {
                    throw new ArgumentException("i_exportFilePath is null or empty.", "i_exportFilePath");
                }

                // A null list is an error, but an empty list is accepted.
                if (i_pageIndexList == null)
                {
                    throw new ArgumentNullException("i_pageIndexList");
                }

                // An empty list creates no document and writes no file. The method then returns
                // normally.
                if (i_pageIndexList.Count > 0)
                {
                    //ドキュメントページ番号へ変換し、ソートする
                    List<Int32> cpyPageNumList = this.m_orignalPdf.ConvertToDocumentNumberList(i_pageIndexList).ToList();
                    // The page indices are converted to document page numbers and sorted
                    // ascending, so consecutive numbers sit side by side and can be grouped into
                    // runs.
                    cpyPageNumList.Sort();

                    //<挿入先のページ位置>-<最大コピーするページ位置>
                    IDictionary<Int32, Int32> insertDocMap = new Dictionary<Int32, Int32>();

                    //挿入されるページ位置をペアにする
                    Int32 oldPageNum = cpyPageNumList[0];
                    // newPageNum is the key of the current run: the first source page number of
                    // that run.
                    Int32 newPageNum = oldPageNum; //新規ドキュメントに挿入されるページ番号を算出
                    Int32 cpyCount = cpyPageNumList.Count;
                    // maxCopy counts the length of the current run. It is stored as that run's
                    // value.
                    Int32 maxCopy = 1; //<最大コピーするページ位置> ページ番号が直列で連続しているので1が望ましい。1以上の数値でも可。
                    for (Int32 i = 0; i < cpyCount; ++i)
                    {
                        Int32 curPage = cpyPageNumList[i];
                        // A page that is not the expected next number starts a new run. Example:
                        // sorted [2,3,4,7,8] gives the map {2:3, 7:2}.
                        if (curPage != oldPageNum)
                        {
                            //Diffがある場合は挿入先にMaxコピーから開始する。
                            newPageNum = curPage;
                            maxCopy = 1;
                        }

                        // Each page in a run overwrites the run's length with the larger count. A
                        // duplicate number also starts a new run at the same key and resets it, so
                        // [2,2,3] collapses to {2:2}.
                        if (insertDocMap.ContainsKey(newPageNum))
                        {
                            insertDocMap[newPageNum] = maxCopy;
                        }
                        else
                        {
                            insertDocMap.Add(newPageNum, maxCopy);
                        }

                        maxCopy++;
                        // The next page continues the run only if it equals the current page plus
                        // one.
                        oldPageNum = curPage + 1; // 挿入元の現在のページがNewとなるので、+1した次のページ番号を設定
                    }

                    //コピー元ドキュメントを取得する
                    CIwDALVINIADocument sourceDoc = this.m_orignalPdf.GetPDFDocumentInstance() as CIwDALVINIADocument;

                    //書き換え後ドキュメントを生成
                    l_ExportPdf = new CIwDALVINIADocument(sourceDoc.Thread); //スレッド内でインスタンスを生成しない。
                    l_ExportPdf.CreateDALVINIADocument();
                    l_ExportPdf.Create(IwPageAcquireMode.AcquireModeOnDemand); //ページの開放
                    // Set only after Create succeeds, so the finally block closes only a document
                    // that was actually created.
                    l_dalviniaDocumentCreated = true;

                    // The first run goes after the last page position of the new document. Each
                    // later run is placed after the pages already inserted.
                    Int32 insertPointNum = l_ExportPdf.GetNumPages() - 1; // 空ドキュメントの最終ページの位置を指定
                    foreach (Int32 oldPageKey in insertDocMap.Keys)
                    {
                        // The run length is the number of consecutive source pages copied in one
                        // InsertPages call, starting at the key.
                        Int32 maxCopyCount = insertDocMap[oldPageKey]; // 連続してコピーするページ数
                        //コピー先のページはコピー方式(縮小版)で設定する。
                        l_ExportPdf.InsertPages(insertPointNum, sourceDoc, oldPageKey, maxCopyCount, false, IwInsertPagesMode.InsertInternalize, null);

                        //次の挿入位置を決定(PD改の挿入式は<挿入先>-<挿入元Max>-<挿入元min>)
                        insertPointNum += maxCopyCount;
                    }

                    //ページ数が0でない場合
                    if (0 < l_ExportPdf.GetNumPages())
                    {
                        l_ExportPdf.Save(i_exportFilePath, IwSaveFlags.SaveFull);
                    }
                }
            }
            catch (Exception l_Exception)
            {
                CDtDefines.LOGGER.LogErrorException(l_Exception);
                throw;
            }
            finally
            {
                // The nested finally makes Dispose run even when Close or DeleteDALVINIADocument
                // throws. DeleteDALVINIADocument is called whenever the object was constructed, even
                // if Create failed.
                try
                {
                    // Close runs only after a successful Create. DeleteDALVINIADocument runs
                    // whenever the object exists.
                    if (l_dalviniaDocumentCreated)
                    {
                        l_ExportPdf.Close();
                    }

                    if(l_ExportPdf != null)
                    {
                        l_ExportPdf.DeleteDALVINIADocument();
                    }
                }
                finally
                {
                    if (l_ExportPdf != null)
                    {
                        l_ExportPdf.Dispose();
                        l_ExportPdf = null;
                    }
                }

                // The end entry is logged only after all cleanup of the export document has run.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ExportPagesToFile");
            }
        }

        /// <summary>
        /// 現在開いているドキュメントを複製し、ファイル出力する。
        /// </summary>
        /// <param name="i_cloneDocumentFilePath">出力先のファイルパス</param>
        /// <param name="i_changeToStamp">スタンプに変更するか</param>
        public void ClonePdfDocumentToFile(String i_cloneDocumentFilePath, Boolean i_changeToStamp)
        {
            // This method has no catch block, so its exceptions propagate without the error log
            // entry that the other methods write.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ClonePdfDocumentToFile", "Argument1 = {0} : Argument2 = {1}",
                                                   i_cloneDocumentFilePath, i_changeToStamp);

                #region 入力チェック

                if (String.IsNullOrEmpty(i_cloneDocumentFilePath))
                {
                    throw new ArgumentException("出力先のファイルパスが空です.", "i_cloneDocumentFilePath");
                }

                // The count comes from GetAllPageCount, and this same value is the number of pages
                // copied below.
                Int32 l_currentPageCount = this.m_orignalPdf.GetAllPageCount();
                if (l_currentPageCount <= 0)
                {
                    // A document with no pages cannot be cloned. The check runs before any new
                    // document is created.
                    throw new InvalidOperationException("PDFページが存在しない状態で複製しようとしました.");
                }

                #endregion 入力チェック

                //複製元ドキュメントを取得し、新規ドキュメントへ全ページを挿入する
                using (CDtDALVINIADocumentAccess l_newDocument = new CDtDALVINIADocumentAccess())
                {
                    CIwDALVINIADocument l_orignalDocument = this.m_orignalPdf.GetPDFDocumentInstance() as CIwDALVINIADocument;
                    // The new document is started on the source document's Thread before
                    // FileCreate.
                    l_newDocument.StartCPDFL(l_orignalDocument.Thread);
                    l_newDocument.FileCreate();

                    try
                    {
                        // Copies every page from index 0. i_changeToStamp is passed through to
                        // control how the pages are inserted.
                        l_newDocument.InsertPage(l_orignalDocument, 0, l_currentPageCount, IwInsertPagesMode.InsertInternalize, i_changeToStamp);
                        l_newDocument.FileSave(i_cloneDocumentFilePath, IwSaveFlags.SaveOptimizeAll, null);
                    }
                    finally
                    {
                        // The clone is closed even if the insert or save throws. The using block
                        // then disposes it.
                        l_newDocument.FileClose();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ClonePdfDocumentToFile");
            }
        }

        /// <summary>
        /// ページインデックスリストをドキュメントページ番号リストに変換します。
        /// </summary>
        /// <param name="i_pageIndexList">ページインデックスリスト</param>
        public IList<Int32> ConvertToDocumentNumberList(IList<Int32> i_pageIndexList)
        {
            IList<Int32> l_ReturnValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ConvertToDocumentNumberList", "Argument1 = {0}", i_pageIndexList);

                if (i_pageIndexList == null)
                {
                    // Unlike ExportPagesToFile, an empty list is passed on to the conversion
                    // unchanged.
                    throw new ArgumentNullException("i_pageIndexList");
                }

                l_ReturnValue = this.m_orignalPdf.ConvertToDocumentNumberList(i_pageIndexList);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertToDocumentNumberList", "Return = {0}", l_ReturnValue);
            }

            return l_ReturnValue;
        }

        #endregion パブリックメソッド群

        #region プライベートメソッド群

        /// <summary>
        /// 開放処理を行います。
        /// </summary>
        /// <param name="bDispose">開放を行うか</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "bDispose")]
        protected virtual void Dispose(Boolean bDispose)
        {
            // The flag is ignored, and a second call does nothing.
            if (!m_disposed)
            {
                m_orignalPdf = null;
                m_disposed = true;
            }
        }

        /// <summary>
        /// 編集ページ数を取得します。
        /// </summary>
        /// <returns>編集ページ数</returns>
        private Int32 getPageCount()
        {
            // Uses GetPageCount, the count that OpenForImport and DeleteOverMaxSizePages work
            // from.
            return this.m_orignalPdf.GetPageCount();
        }

        #endregion プライベートメソッド群
    }
}
