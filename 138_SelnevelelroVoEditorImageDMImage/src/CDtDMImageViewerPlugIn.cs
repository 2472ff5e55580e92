/*
 * Adapts a CDtDMImageLib instance to the IDtPreviewPlugIn contract so the browser can page through
 * a file's images. InitializeOperation must run first: it builds the library for the given path,
 * and every other method reads that shared instance, so calling them before it or after
 * FinalizeOperation reaches a null field. GetFilePageNum and GetAllPageSize report the page count
 * and the page sizes scaled by a percentage, while GetFrame renders one page from a 1-based page
 * number. Each query logs its entry and exit and rewraps a fixed set of failures into its own
 * preview exception type.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.DMImageLib;
using Selnevel.iW.Common.Library;
using System.Reflection;
using System.Windows.Media.Imaging;
using System.Windows;
using System.IO;

namespace Selnevel.elroVo.Editor.Image.DMImageViewer
{
    /// <summary>
    /// プレビュープラグイン実装クラス。
    /// </summary>
    public class CDtDMImageViewerPlugIn : IDtPreviewPlugIn
    {
        public const string MODULE_ID_IMAGE_VIEWER = "MIVDMImageViewer";
        /// <summary>
        /// Key passed to CIwLogManager.GetLogger to obtain the logger field below.
        /// </summary>
        public const string MODULE_ID_S = "DVP";

        #region メンバ変数

        /// <summary>
        /// プレビュー対象ファイルパス。
        /// </summary>
        private String m_path = null;

        /// <summary>
        /// DMImageLibインスタンス。
        /// </summary>
        private CDtDMImageLib m_dmImageLib = null;

        /// <summary>
        /// ロガー。
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger(MODULE_ID_S);

        /// <summary>
        /// iniファイル名
        /// </summary>
        private const string INI_FILE_NAME = "Common.ini";
        /// <summary>
        /// 45グリッド表示用の原寸サイズのしきい値。
        /// 500万画素
        /// </summary>
        private const int MAX_RESIZE_THRETHOLD = 5000000;

        /// <summary>
        /// WPF DPI = 96
        /// </summary>
        private const double WPFDPI = 96;

        #endregion 

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtDMImageViewerPlugIn()
        {
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 初期化処理を行います。プレビュー用プラグイン呼び出し時には必ずこのメソッドが実行されます。
        /// </summary>
        /// <param name="i_path">プレビュー対象ファイルパス。</param>
        public void InitializeOperation(String i_path)
        {
            // The path is kept as given; it is not checked here, so a bad path surfaces when the
            // library is built or first queried.
            m_path = i_path;

            // Every query method reads this instance, so it must exist before any of them run;
            // FinalizeOperation is what disposes it.
            m_dmImageLib = new CDtDMImageLib(m_path);
        }

        /// <summary>
        /// 終了処理を行います。プレビュー用プラグイン呼び出しの終了時には必ずこのメソッドが実行されます。
        /// </summary>
        public void FinalizeOperation()
        {
            // The null check makes a second call, or a call made before InitializeOperation, do
            // nothing.
            if (m_dmImageLib != null)
            {
                m_dmImageLib.Dispose();
                // Clearing the field means any later query throws NullReferenceException, which
                // none of the catch clauses below handle.
                m_dmImageLib = null;
            }
        }

        /// <summary>
        /// プレビュー対象ファイルの合計ページ数を取得します。
        /// </summary>
        /// <returns>プレビュー対象ファイルの合計ページ数。</returns>
        /// <exception cref="CDtPreviewGetFilePageNumException">
        /// ファイル総ページ数返却処理時にエラーが発生した場合。
        /// </exception>
        public int GetFilePageNum()
        {
            // Only the five exception types caught below are wrapped; any other exception, such as
            // a general IOException, propagates unchanged, and the finally block still logs the
            // method end.
            try
            {
                // 関数開始ログ出力
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The count comes straight from the library; GetAllPageSize loops over 0-based
                // indexes from 0 up to this value minus one.
                return m_dmImageLib.GetFilePageCount();
            }
            catch (NotSupportedException nse)
            {
                // Each handler logs the full exception text, then rethrows it as the inner
                // exception of a CDtPreviewGetFilePageNumException tagged with the module ID
                // looked up from this type's namespace.
                m_logger.LogComment(15u, "GetFilePageNum Failed : {0}", nse.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetFilePageNumException("プレビュープラグインのファイル総ページ数返却時にエラーが発生しました。", nse, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            catch (UnauthorizedAccessException uae)
            {
                // Access failures on the file are wrapped the same way as the other caught types.
                m_logger.LogComment(15u, "GetFilePageNum Failed : {0}", uae.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetFilePageNumException("プレビュープラグインのファイル総ページ数返却時にエラーが発生しました。", uae, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            catch (OutOfMemoryException oo)
            {
                // Memory exhaustion while the library reads the file is also wrapped rather than
                // left to propagate.
                m_logger.LogComment(15u, "GetFilePageNum Failed : {0}", oo.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetFilePageNumException("プレビュープラグインのファイル総ページ数返却時にエラーが発生しました。", oo, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            catch (FileNotFoundException fnfe)
            {
                // Same wrapping as above for a file that no longer exists at m_path.
                m_logger.LogComment(15u, "GetFilePageNum Failed : {0}", fnfe.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetFilePageNumException("プレビュープラグインのファイル総ページ数返却時にエラーが発生しました。", fnfe, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            catch (DirectoryNotFoundException dnfe)
            {
                // A missing directory in m_path is reported the same way as a missing file.
                m_logger.LogComment(15u, "GetFilePageNum Failed : {0}", dnfe.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetFilePageNumException("プレビュープラグインのファイル総ページ数返却時にエラーが発生しました。", dnfe, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            finally
            {
                // 関数終了ログ出力
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プレビュー対象ファイルの指定されたページの指定されたサイズのビットマップイメージを取得します。
        /// </summary>
        /// <param name="i_pageNum">指定ページ番号。</param>        
        /// <param name="i_value">指定ファイルサイズ。</param>
        /// <returns>指定されたページの指定されたサイズのビットマップイメージ。</returns>
        /// <exception cref="CDtPreviewGetFrameException">
        /// ビットマップイメージ生成返却処理時にエラーが発生した場合。
        /// </exception>
        public BitmapSource GetFrame(int i_pageNum, int i_value)
        {
            // The ArgumentOutOfRangeException raised below is caught by this method's own first
            // handler, so callers receive it wrapped in CDtPreviewGetFrameException.
            try
            {
                // 関数開始ログ出力
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // int.MinValue is the one value whose subtraction below overflows: in unchecked
                // arithmetic int.MinValue - 1 wraps to int.MaxValue, which would pass a huge
                // positive index to the library.
                if (i_pageNum == int.MinValue)
                {
                    // Thrown inside the try, so the first catch clause below logs and wraps it
                    // like any failure raised by the library.
                    throw new ArgumentOutOfRangeException("i_pageNum", "i_pageNum must be less or equal 0");
                }

                // The scale is a property on the shared library instance, so it is reset before
                // every render and the page always comes back at scale 1 whatever was set before.
                m_dmImageLib.ImageScale = 1;

                // The caller's page number is 1-based and the library's index is 0-based: page 1
                // becomes index 0, and page 0 becomes index -1.
                return m_dmImageLib.GetPageImage(i_pageNum - 1, true, true);

            }
            catch (ArgumentOutOfRangeException ae)
            {
                // Catches both the range check above and any ArgumentOutOfRangeException raised
                // inside GetPageImage.
                m_logger.LogComment(15u, "GetFrame Failed : {0}", ae.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetFrameException("プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。", ae, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            catch (NotSupportedException nse)
            {
                // Handlers from here on mirror those in GetFilePageNum but wrap into
                // CDtPreviewGetFrameException.
                m_logger.LogComment(15u, "GetFrame Failed : {0}", nse.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetFrameException("プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。", nse, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            catch (UnauthorizedAccessException uae)
            {
                m_logger.LogComment(15u, "GetFrame Failed : {0}", uae.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetFrameException("プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。", uae, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            catch (OutOfMemoryException oo)
            {
                m_logger.LogComment(15u, "GetFrame Failed : {0}", oo.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetFrameException("プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。", oo, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            catch (FileNotFoundException fnfe)
            {
                m_logger.LogComment(15u, "GetFrame Failed : {0}", fnfe.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetFrameException("プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。", fnfe, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            catch (DirectoryNotFoundException dnfe)
            {
                m_logger.LogComment(15u, "GetFrame Failed : {0}", dnfe.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetFrameException("プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。", dnfe, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            finally
            {
                // 関数終了ログ出力
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プレビュー対象ファイルの全ページサイズ一覧を取得します。
        /// </summary>
        /// <returns>プレビュー対象ファイルの全ページサイズ一覧。</returns>
        /// <exception cref="CDtPreviewGetAllPageSizeException">
        /// 全ページサイズ返却処理時にエラーが発生した場合。
        /// </exception>
        public IList<Size> GetAllPageSize(int i_value)
        {
            // Failures from GetFilePageNum in the loop condition arrive already wrapped as
            // CDtPreviewGetFilePageNumException rather than as the raw types caught here.
            try
            {

                // 関数開始ログ出力
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // One entry per page, in page order, so the index of an entry matches the 0-based
                // page index.
                List<Size> arrayPageSize = new List<Size>();

                // i_value is a percentage: 100 gives 1.0 and 50 gives 0.5, so a 2000 by 1000 page
                // is reported as 1000 by 500. A value of 0 yields zero-size entries.
                double dscale = i_value / 100d;
                // The page count is fetched again on every pass, so each iteration also logs
                // GetFilePageNum's start and end. An empty file gives an empty list.
                for (int i = 0; i < GetFilePageNum(); i++)
                {
                    Size pageSize = m_dmImageLib.GetPageSize(i);

                    // A multiplier of 1 leaves the sizes unchanged; only dscale affects the
                    // result.
                    double scale = 1;
                    arrayPageSize.Add(new Size((pageSize.Width * dscale) * scale, (pageSize.Height * dscale) * scale));
                    // Forces a collection, waits for pending finalizers, then collects again so
                    // objects released by those finalizers are reclaimed before the next page is
                    // measured.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
                // The list is newly built on each call, so callers may keep or change it without
                // affecting later calls.
                return arrayPageSize;
            }
            catch (NotSupportedException nse)
            {
                // Handlers here mirror those in GetFilePageNum but wrap into
                // CDtPreviewGetAllPageSizeException.
                m_logger.LogComment(15u, "GetAllPageSize Failed : {0}", nse.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetAllPageSizeException("プレビュープラグインの全ページサイズ返却時にエラーが発生しました。", nse, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            catch (UnauthorizedAccessException uae)
            {
                m_logger.LogComment(15u, "GetAllPageSize Failed : {0}", uae.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetAllPageSizeException("プレビュープラグインの全ページサイズ返却時にエラーが発生しました。", uae, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            catch (OutOfMemoryException oo)
            {
                // Also covers memory exhaustion during the per-page size queries in the loop.
                m_logger.LogComment(15u, "GetAllPageSize Failed : {0}", oo.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetAllPageSizeException("プレビュープラグインの全ページサイズ返却時にエラーが発生しました。", oo, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            catch (FileNotFoundException fnfe)
            {
                m_logger.LogComment(15u, "GetAllPageSize Failed : {0}", fnfe.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetAllPageSizeException("プレビュープラグインの全ページサイズ返却時にエラーが発生しました。", fnfe, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            catch (DirectoryNotFoundException dnfe)
            {
                // As in the other methods, the finally block below logs the end of the method
                // whether the call returns or throws.
                m_logger.LogComment(15u, "GetAllPageSize Failed : {0}", dnfe.ToString());

                // 戻り値なし例外を投げる
                throw new CDtPreviewGetAllPageSizeException("プレビュープラグインの全ページサイズ返却時にエラーが発生しました。", dnfe, CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace));
            }
            finally
            {
                // 関数終了ログ出力
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
