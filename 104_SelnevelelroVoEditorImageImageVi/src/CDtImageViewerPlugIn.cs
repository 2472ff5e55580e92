/*
 * Adapts a CDtImageViewer to the IDtPreviewPlugIn preview interface, forwarding page-count, frame
 * and page-size requests for one file. InitializeOperation stores the path in m_path so that any
 * later call that finds the viewer missing can rebuild it and initialize it with the same path
 * before forwarding. GetFilePageNum, GetFrame and GetAllPageSize each log entry and exit. Each
 * also turns a fixed set of I/O, format and memory exceptions into its own preview exception,
 * which carries the module ID looked up from this class's namespace. Exceptions outside those sets
 * pass through unwrapped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.ImageLib;

namespace Selnevel.elroVo.Editor.Image.ImageViewer
{
    /// [!UMLComment: classification::FromPD]
    /// <summary>
    /// イメージビューアプラグインクラスです。</summary>
    public class CDtImageViewerPlugIn : IDtPreviewPlugIn
    {
        public const string MODULE_ID_IMAGE_VIEWER = "MIVImageViewer";

        /// <summary>
        /// Used as the logger name.
        /// </summary>
        public const string MODULE_ID_S = "IVP";

        /// <summary>
        /// Stays null until InitializeOperation runs. The lazy re-creation in the other methods
        /// passes this value as it is, so before initialization the rebuilt viewer receives null.
        /// </summary>
        private string m_path;
        /// <summary>
        /// ロガーを初期化する。</summary>
        /// [!UMLComment: classification::FromPD]
        private CIwLogger m_logger = CIwLogManager.GetLogger(MODULE_ID_S);

        /// <summary>
        /// Every public method checks this field and creates a viewer when it is null, so
        /// forwarding never happens on a null reference.
        /// </summary>
        private CDtImageViewer m_imageViewer;

        /// <summary>
        /// コンストラクタです。</summary>
        public CDtImageViewerPlugIn()
        {
            // Field initializers run before the constructor body, and this field has none, so at
            // this point it still holds null and a viewer is always created here.
            if (m_imageViewer == null)
            {
                m_imageViewer = new CDtImageViewer();
            }
        }
        
        /// <summary>
        /// イメージビューア初期化
        /// 以下の情報を設定する。
        ///   ・ファイルパス
        /// </summary>
        /// <param name="i_path"></param>
        public void InitializeOperation(string i_path)
        {
            //ファイルパス保持
            m_path = i_path;

            if (m_imageViewer == null)
            {
                m_imageViewer = new CDtImageViewer();
            }

            // The path is forwarded without any check. Validation, if any, is left to the viewer.
            m_imageViewer.InitializeOperation(i_path);

        }

        /// <summary>
        /// イメージビューア終了
        /// </summary>
        public void FinalizeOperation()
        {
            if (m_imageViewer == null)
            {
                // A viewer rebuilt here is initialized with the stored path first, so
                // FinalizeOperation is always called on an initialized instance.
                m_imageViewer = new CDtImageViewer();
                m_imageViewer.InitializeOperation(m_path);
            }

            // There is no try/catch or start/end logging here, so any exception from finalization
            // reaches the caller unwrapped.
            m_imageViewer.FinalizeOperation();

        }

        /// <summary>
        /// ファイルの総ページ数を返却します。
        /// 以下の情報を返却する。
        ///  ・画像ファイルのフレーム数
        /// </summary>
        /// <returns></returns>
        public int GetFilePageNum()
        {
            try
            {
                // Builds the log name by reflection, giving "CDtImageViewerPlugIn.GetFilePageNum";
                // the same pattern is repeated in the finally block.
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_imageViewer == null)
                {
                    m_imageViewer = new CDtImageViewer();
                    m_imageViewer.InitializeOperation(m_path);
                }
                // The count comes entirely from the viewer. Per the doc comment, it is the number
                // of frames in the image file.
                return m_imageViewer.GetFilePageNum();
            }
            catch (NotSupportedException e)
            {
                // Each catch logs the full exception text and then throws the wrapper with the
                // original as its inner exception, so the stack trace survives. Only the five
                // listed exception types are converted; anything else propagates as thrown.
                m_logger.LogComment(15u, "GetFilePageNum Failed : {0}", e.ToString());
                // The module ID is looked up by this class's namespace string,
                // "Selnevel.elroVo.Editor.Image.ImageViewer", so moving the class to another
                // namespace changes the lookup key.
                throw new CDtPreviewGetFilePageNumException("プレビュープラグインのファイル総ページ数返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            catch (UnauthorizedAccessException e)
            {
                m_logger.LogComment(15u, "GetFilePageNum Failed : {0}", e.ToString());
                throw new CDtPreviewGetFilePageNumException("プレビュープラグインのファイル総ページ数返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            catch (OutOfMemoryException e)
            {
                m_logger.LogComment(15u, "GetFilePageNum Failed : {0}", e.ToString());
                throw new CDtPreviewGetFilePageNumException("プレビュープラグインのファイル総ページ数返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            catch (FileNotFoundException e)
            {
                m_logger.LogComment(15u, "GetFilePageNum Failed : {0}", e.ToString());
                throw new CDtPreviewGetFilePageNumException("プレビュープラグインのファイル総ページ数返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            catch (DirectoryNotFoundException e)
            {
                m_logger.LogComment(15u, "GetFilePageNum Failed : {0}", e.ToString());
                throw new CDtPreviewGetFilePageNumException("プレビュープラグインのファイル総ページ数返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            finally
            {
                // The finally block runs on both a normal return and a rethrow, so every start log
                // has a matching end log.
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ビットマップイメージを返却します。
        /// 以下の情報を返却する。
        ///   ・生成済みビットマップイメージ
        /// </summary> 
        /// <param name="i_pageNum"></param>
        /// <param name="i_value"></param>
        /// <returns></returns>
        public BitmapSource GetFrame(int i_pageNum, int i_value)
        {
            try
            {
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Only int.MinValue is rejected here; zero and other negative values are passed on
                // to the viewer. The exception thrown here is caught by the
                // ArgumentOutOfRangeException handler below. For example, GetFrame(int.MinValue,
                // 0) logs the failure and then surfaces as CDtPreviewGetFrameException, never as
                // ArgumentOutOfRangeException.
                if (i_pageNum == int.MinValue)
                {
                    //引数エラー
                    throw new ArgumentOutOfRangeException("i_pageNum", "i_pageNum must be less or equal 0");
                }

                // The viewer is rebuilt only after the argument check, so an invalid page number
                // never triggers re-creation.
                if (m_imageViewer == null)
                {
                    m_imageViewer = new CDtImageViewer();
                    m_imageViewer.InitializeOperation(m_path);
                }

                // i_value is not interpreted by the plugin; it goes straight to the viewer
                // together with the page number.
                return m_imageViewer.GetFrame(i_pageNum, i_value);

            }
            catch (ArgumentOutOfRangeException e)
            {
                m_logger.LogComment(15u, "GetFrame Failed : {0}", e.ToString());
                throw new CDtPreviewGetFrameException("プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            catch (NotSupportedException e)
            {
                m_logger.LogComment(15u, "GetFrame Failed : {0}", e.ToString());
                throw new CDtPreviewGetFrameException("プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            catch (UnauthorizedAccessException e)
            {
                m_logger.LogComment(15u, "GetFrame Failed : {0}", e.ToString());
                throw new CDtPreviewGetFrameException("プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            catch (OutOfMemoryException e)
            {
                m_logger.LogComment(15u, "GetFrame Failed : {0}", e.ToString());
                throw new CDtPreviewGetFrameException("プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            catch (FileNotFoundException e)
            {
                m_logger.LogComment(15u, "GetFrame Failed : {0}", e.ToString());
                throw new CDtPreviewGetFrameException("プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            catch (DirectoryNotFoundException e)
            {
                m_logger.LogComment(15u, "GetFrame Failed : {0}", e.ToString());
                throw new CDtPreviewGetFrameException("プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            finally
            {
                // As in GetFilePageNum, the end log is written whether a frame is returned or an
                // exception is wrapped.
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            }
        }

        /// <summary>
        /// 全ページのビットマップイメージのサイズ(大きさ)を返却します
        /// 以下の情報を返却する。
        ///   ・ビットマップイメージの幅と高さを持たせたオブジェクト
        /// </summary>
        /// <param name="i_value"></param>
        /// <returns></returns>
        public IList<Size> GetAllPageSize(int i_value)
        {
            try
            {
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Unlike GetFrame, i_value gets no argument check here.
                if (m_imageViewer == null)
                {
                    m_imageViewer = new CDtImageViewer();
                    m_imageViewer.InitializeOperation(m_path);
                }

                // Whatever list the viewer builds is returned as is. An
                // ArgumentOutOfRangeException from the viewer is not in this method's catch list,
                // so it reaches the caller unwrapped.
                return m_imageViewer.GetAllPageSize(i_value);
            }
            catch (NotSupportedException e)
            {
                // The message text names GetAllPageSize, so log entries from the three methods can
                // be told apart even though they share the same log level.
                m_logger.LogComment(15u, "GetAllPageSize Failed : {0}", e.ToString());
                throw new CDtPreviewGetAllPageSizeException("プレビュープラグインの全ページサイズ返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            catch (UnauthorizedAccessException e)
            {
                m_logger.LogComment(15u, "GetAllPageSize Failed : {0}", e.ToString());
                throw new CDtPreviewGetAllPageSizeException("プレビュープラグインの全ページサイズ返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            catch (OutOfMemoryException e)
            {
                m_logger.LogComment(15u, "GetAllPageSize Failed : {0}", e.ToString());
                throw new CDtPreviewGetAllPageSizeException("プレビュープラグインの全ページサイズ返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            catch (FileNotFoundException e)
            {
                m_logger.LogComment(15u, "GetAllPageSize Failed : {0}", e.ToString());
                throw new CDtPreviewGetAllPageSizeException("プレビュープラグインの全ページサイズ返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            catch (DirectoryNotFoundException e)
            {
                m_logger.LogComment(15u, "GetAllPageSize Failed : {0}", e.ToString());
                throw new CDtPreviewGetAllPageSizeException("プレビュープラグインの全ページサイズ返却時にエラーが発生しました。", e, CDtBrowserModuleIDManager.Instance.GetProperty(typeof(CDtImageViewerPlugIn).Namespace));
            }
            finally
            {
                // Closes the log pair opened at method entry, including when a wrapped
                // CDtPreviewGetAllPageSizeException is being thrown.
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            }
        }
    }
}
