/*
 * Opens an XPS file read-only, loads its fixed document sequence, counts its pages, and renders
 * single pages to frozen bitmaps or reports zoomed sizes for every page to a preview host. Each
 * access to the sequence, its paginator or its pages runs on the current WPF application's
 * dispatcher through a synchronous Invoke. An exception raised inside the delegate is stored and
 * rethrown on the calling thread, wrapped in a plugin-specific exception. Calls must come in
 * order: InitializeOperation, then GetFilePageNum, which sets the page count that GetFrame checks
 * against and GetAllPageSize loops over, then the page calls; FinalizeOperation releases the page
 * and the document.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.IO;

namespace Selnevel.elroVo.Editor.XPS.XPSViewer
{
    /// <summary>
    /// State lives in fields shared across calls; m_allPageNumber stays 0 until GetFilePageNum
    /// runs, so until then GetFrame rejects every page number and GetAllPageSize returns an empty
    /// list.
    /// </summary>
    public class CDtXPSViewerPlugIn : IDtPreviewPlugIn, IDisposable
    {
        #region 定数

        /// <summary>
        /// モジュールID
        /// </summary>
        public const string MODULE_ID_XPS_VIEWER = "MIVXPSViewer";

        /// <summary>
        /// ロギング用モジュールID
        /// </summary>
        private const string MODULE_ID_S = "XVP";

        /// <summary>
        /// getXPSDataでの解像度
        /// </summary>
        private const double s_getXPSDataResolution = 96;

        #endregion 定数

        #region フィールド

        /// <summary>
        /// ロガー
        /// </summary>
        private CIwLogger m_logger;

        /// <summary>
        /// 対象データのファイルパス
        /// </summary>
        private string m_path;

        /// <summary>
        /// 対象XPSファイルのXPSドキュメント情報
        /// </summary>
        private XpsDocument m_xpsDocument;

        /// <summary>
        /// 固定ドキュメント情報
        /// </summary>
        private FixedDocumentSequence m_fds;

        /// <summary>
        /// 表示用のドキュメントページ情報
        /// </summary>
        private DocumentPage m_docPage;

        /// <summary>
        /// 総ページ数
        /// </summary>
        private int m_allPageNumber;

        #endregion


        #region コンストラクタ

        /// <summary>
        /// 初期化
        /// </summary>
        public CDtXPSViewerPlugIn()
        {
            // ロガーを作成する
            m_logger = CIwLogManager.GetLogger(MODULE_ID_S);
        }
        #endregion


        #region パブリックメソッド

        /// <summary>
        /// リソースの解放
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) closes the XPS document at most once, guarded by m_disposed; it does
            // not touch m_docPage, which only FinalizeOperation and GetFrame dispose.
            Dispose(true);
            //GetFinalizeを再呼び出ししないようにする
            GC.SuppressFinalize(this);
        }
        

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="i_path">対象データのファイルパス</param>
        public void InitializeOperation(string i_path)
        {
            // The finally block writes the end log even when opening the file throws; such errors
            // propagate unwrapped, since only failures inside the dispatcher delegate are wrapped.
            try
            {
                // メソッド開始ログを出力する
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // 各変数を初期化する
                m_path = i_path;
                // A missing or unreadable file throws here, on the caller's thread, before any
                // dispatcher work.
                m_xpsDocument = new XpsDocument(m_path, FileAccess.Read);
                // Requires a running WPF Application; Invoke blocks the caller until the delegate
                // has finished on that dispatcher's thread.
                Dispatcher xpsPaginatorDispatcher = System.Windows.Application.Current.Dispatcher;

                // Captured by the delegate so that a failure on the dispatcher thread can be
                // rethrown here after Invoke returns.
                Exception innerException = null;
                xpsPaginatorDispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        try
                        {
                            // The sequence is created on the dispatcher thread; WPF objects have
                            // thread affinity, so every later use of m_fds is also marshalled
                            // through the same dispatcher.
                            m_fds = m_xpsDocument.GetFixedDocumentSequence();
                        }
                        catch (Exception exception)
                        {
                            innerException = exception;
                        }
                    }));
                // Wraps the stored failure with the original as inner exception, so callers see
                // one plugin-specific type for initialization errors.
                if (innerException != null)
                {
                    // プレビュー初期化エラー
                    throw new CDtPreviewInitializeException(
                        "プレビュープラグインの初期化時にエラーが発生しました。",
                        innerException,
                        MODULE_ID_S);
                }
            }
            finally
            {
                // メソッド終了ログを出力する
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public void FinalizeOperation()
        {
            // There is no catch; a failure in Close propagates after the end log is written.
            try
            {
                // メソッド開始ログを出力する
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // 作成したドキュメントページを破棄する
                if (m_docPage != null)
                {
                    // Releases the page kept from the last GetFrame call.
                    m_docPage.Dispose();
                }
                // Fields are nulled so a repeated call skips both releases, and a later Dispose
                // finds no document to close.
                m_docPage = null;
                // 固定ドキュメント情報を破棄する
                m_fds = null;
                // XPSドキュメント情報を破棄する
                if (m_xpsDocument != null)
                {
                    m_xpsDocument.Close();
                }
                // With this null, Dispose only sets m_disposed and closes nothing.
                m_xpsDocument = null;
                // 総ページ数及びファイルパスをクリアする
                m_allPageNumber = 0;
                // The path is reset to an empty string rather than null.
                m_path = string.Empty;
            }
            finally
            {
                // メソッド終了ログを出力する
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プレビュープラグインの取得ページ総数取得
        /// </summary>
        /// <return>
        /// ファイルの総ページ数
        /// </return>
        public int GetFilePageNum()
        {
            try
            {
                // メソッド開始ログを出力する
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                // 総ページ数を取得する
                Dispatcher xpsPaginatorDispatcher = System.Windows.Application.Current.Dispatcher;
                // Same capture-and-rethrow pattern as in InitializeOperation.
                Exception innerException = null;
                xpsPaginatorDispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        try
                        {
                            // If InitializeOperation was not called, m_fds is null; the resulting
                            // exception is captured and rethrown as
                            // CDtPreviewGetFilePageNumException.
                            m_allPageNumber = m_fds.DocumentPaginator.PageCount;
                        }
                        catch (Exception exception)
                        {
                            innerException = exception;
                        }
                    }));

                if (innerException != null)
                {
                    // プレビュー総ページ数取得エラー
                    throw new CDtPreviewGetFilePageNumException(
                        "プレビュープラグインのファイル総ページ数返却時にエラーが発生しました。",
                        innerException,
                        MODULE_ID_S);
                }

            }
            finally
            {
                // メソッド終了ログを出力する
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "AllPageCount : {0}", m_allPageNumber);
            }

            // Reached only when no exception was thrown; the stored count also bounds GetFrame and
            // GetAllPageSize.
            return m_allPageNumber;
        }

        /// <summary>
        /// プレビュープラグインのビットマップイメージ生成
        /// </summary>
        /// <param name="i_pageNum">表示したい位置</param>
        /// <param name="i_value">ズーム倍率</param>
        /// <return>
        /// 表示対象ページのビットマップイメージ
        /// </return>
        public BitmapSource GetFrame(int i_pageNum, int i_value)
        {
            try
            {
                // メソッド開始ログを出力する
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // ページ指定番号のエラーをチェックする
                if (i_pageNum < 1)
                {
                    // Page numbers are 1-based: for a 5-page file the valid range is 1 to 5, and
                    // GetPage receives indexes 0 to 4. These range errors are thrown unwrapped.
                    throw new ArgumentOutOfRangeException("i_pageNum", "i_pageNum must be more than 1 ");
                }
                // Uses the count stored by GetFilePageNum, not a fresh count from the paginator.
                if (i_pageNum > m_allPageNumber)
                {
                    throw new ArgumentOutOfRangeException("i_pageNum", "i_pageNum must be less or equal AllPageNumber");
                }

                // Assigned inside the delegate; if rendering fails it stays null, but the wrapped
                // exception is thrown before it could be returned.
                RenderTargetBitmap renderTarget = null;

                Dispatcher xpsPaginatorDispatcher = System.Windows.Application.Current.Dispatcher;
                Exception innerException = null;
                xpsPaginatorDispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        try
                        {
                            // ドキュメントページを新規に作成する

                            // 作成しているドキュメントページを削除する
                            if (m_docPage != null)
                            {
                                // Only one DocumentPage is held at a time; the previous one is
                                // disposed before the next is fetched, and renderVisual reads the
                                // new one through m_docPage.
                                m_docPage.Dispose();
                            }
                            // Converts the 1-based page number to the paginator's 0-based index.
                            m_docPage = m_fds.DocumentPaginator.GetPage(i_pageNum - 1);
                            // Rendering runs in the same dispatcher call because the page visual
                            // belongs to the dispatcher thread.
                            renderTarget = renderVisual(i_value);
                        }
                        catch (Exception exception)
                        {
                            innerException = exception;
                        }
                    }));

                if (innerException != null)
                {
                    // プレビュー表示ビットマップイメージ作成エラー
                    throw new CDtPreviewGetFrameException(
                        "プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。",
                        innerException,
                        MODULE_ID_S);
                }

                // The bitmap was frozen in renderVisual, so the calling thread can use it even
                // though it was created on the dispatcher thread.
                return renderTarget;
            }
            finally
            {
                // メソッド終了ログを出力する
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// プレビュープラグインの全ページの大きさを取得
        /// </summary>
        /// <param name="i_value">ズーム倍率</param>
        /// <return>
        /// 全ページの大きさ
        /// </return>
        public IList<Size> GetAllPageSize(int i_value)
        {

            // This method does not itself invoke the dispatcher; getPageSize marshals each page
            // lookup separately, so n pages cost n Invoke calls.
            try
            {
                // メソッド開始ログを出力する
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 返却用の全ページのサイズを取得する
                IList<Size> returnAllPageSize = new List<Size>();
                // Converts a percentage to a factor with floating-point division, so 150 becomes
                // 1.5 and 33 becomes 0.33 rather than 0.
                double zoomValue = i_value / 100.0;

                // 総ページ数分だけループさせてページサイズを取得する
                for (int i = 0; i < m_allPageNumber; i++)
                {
                    // ドキュメントページ情報を作成してページサイズを取得する
                    Size pageSize = new Size();
                    // getPageSize returns a 0 x 0 size for a page it fails to read, so that entry
                    // stays 0 x 0 after scaling and no exception reaches the caller.
                    pageSize = getPageSize(i);
                    // Sizes stay as doubles here: an 816 x 1056 page at zoom 150 gives 1224 x
                    // 1584, while renderVisual truncates to whole pixels.
                    pageSize.Height *= zoomValue;
                    pageSize.Width *= zoomValue;
                    returnAllPageSize.Add(pageSize);
                }

                // Holds one entry per counted page, in page order.
                return returnAllPageSize;
            }
            finally
            {
                // メソッド終了ログを出力する
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 表示用のドキュメントページをビットマップイメージに描画する
        /// </summary>
        /// <param name="zoomValue">ズーム倍率</param>
        /// <return>
        /// 描画したビットマップイメージ
        /// </return>
        private RenderTargetBitmap renderVisual(int zoomValue)
        {

            // The presenter hosts the page visual so that it can be placed inside a Viewbox and
            // laid out.
            ContentPresenter docPagePresenter = new ContentPresenter();
            // ドキュメントページの情報を設定
            docPagePresenter.Content = m_docPage.Visual;

            // サイズを設定
            int docPageSizeWidth = (int)m_docPage.Size.Width * zoomValue / 100;
            // The cast applies to the size before the multiplication, and the rest is integer
            // arithmetic: width 793.7 at zoom 33 gives 793 * 33 / 100 = 261.
            int docPageSizeHeight = (int)m_docPage.Size.Height * zoomValue / 100;

            // ビューの作成
            Viewbox view = new Viewbox();
            // The Viewbox is capped at the target pixel size so that the page is scaled to the
            // zoomed dimensions.
            view.MaxWidth = docPageSizeWidth;
            view.MaxHeight = docPageSizeHeight;
            // Uniform stretch keeps the page's aspect ratio while fitting it into the capped box.
            view.Stretch = Stretch.Uniform;
            view.Child = docPagePresenter;

            // The Viewbox is not part of any window, so it gets a manual measure and arrange pass;
            // without one it would have no size when rendered.
            Size drawingsize = new Size(view.MaxWidth, view.MaxHeight);
            view.Measure(drawingsize);
            view.Arrange(new Rect(drawingsize));
            view.UpdateLayout();

            // At 96 DPI one device-independent unit equals one pixel, so the bitmap's pixel size
            // matches the computed width and height.
            RenderTargetBitmap rtb = new RenderTargetBitmap(docPageSizeWidth, docPageSizeHeight, s_getXPSDataResolution, s_getXPSDataResolution, PixelFormats.Pbgra32);
            rtb.Render(view);
            // Freezing makes the bitmap immutable and usable from threads other than the
            // dispatcher thread.
            rtb.Freeze();
            return rtb;
        }

        /// <summary>
        /// ページサイズ取得
        /// </summary>
        /// <param name="i_pageIndex">ページ位置</param>
        /// <return>
        /// 要求された位置にあるページの縦横のサイズ
        /// </return>
        private Size getPageSize(int i_pageIndex)
        {
            DocumentPage documentPage = null;
            // Each call fetches the page through the paginator on the dispatcher thread, because
            // m_fds belongs to that thread.
            Dispatcher xpsDispatcher = System.Windows.Application.Current.Dispatcher;
            Size pageSize = new Size();
            xpsDispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate()
                {
                    // Any failure is swallowed, and pageSize keeps its default 0 x 0 value for
                    // that index.
                    try
                    {
                        documentPage = m_fds.DocumentPaginator.GetPage(i_pageIndex);
                        pageSize = documentPage.Size;
                    }
                    catch (Exception)
                    {
                    }

                }));
            return pageSize;
        }
        #endregion パブリックメソッド

        #region protected定義

        /// <summary>
        /// 破棄済フラグ
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// XPSドキュメント情報を破棄する
        /// </summary>
        /// <param name="bDispose">trueがDispose()から呼び出す、falseがFinalizeから呼び出す</param>
        protected virtual void Dispose(bool bDispose)
        {

            // The flag makes a second call do nothing. bDispose is not read, so both paths close
            // the document in the same way.
            if (!m_disposed)
            {
                if (m_xpsDocument != null)
                {
                    m_xpsDocument.Close();
                }
                m_xpsDocument = null;
                m_disposed = true;
            }
        }
        #endregion

        #region デリゲート

        /// <summary>
        /// トランザクションに定義したデリゲートのプロトタイプ宣言
        /// </summary>
        /// <param name="pageNumber"> 出力するページ番号 </param>
        /// <return>
        /// ページの大きさがMAXPAGESIZEのエラーがあるかどうか
        /// </return>
        private delegate bool IsOverPageSizeDel(int pageNumber);

        /// <summary>
        /// 大きさを取得するデリゲート
        /// </summary>
        /// <return>
        /// DocumentId内で取得した大きさ
        /// </return>
        private delegate Size GetCurrentPageSizeDel();

        /// <summary>
        /// ビットマップイメージを取得するデリゲート
        /// </summary>
        /// <param name="zoomValue">ズーム倍率のパーセンテージ</param>
        /// <return>
        /// ビットマップイメージ
        /// </return>
        private delegate RenderTargetBitmap GetRederTargetDel(int zoomValue);
        #endregion
    }

    /// <summary>
    /// XPS ViewerのErrorコード
    /// </summary>
    public enum XVPErrorCode
    {
        /// <summary>
        /// 終了
        /// </summary>
        Success = 0,

        /// <summary>
        /// 取得したアイテムがマスタに記載されている値より大きい
        /// </summary>
        OverMaxPageSize = 1
    }
}
