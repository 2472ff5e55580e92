/*
 * Wraps one image model, created from a model ID, and relays its notifications to the accessor's
 * own subscribers. The change event is connected in the constructor. The rotated-page and cache
 * begin/end events are connected only once AttachToPdf has run. Other calls pass straight through
 * to the model. Dispose disconnects all four handlers and then disposes the model, so the accessor
 * owns the model for its whole lifetime.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.ImageModel;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
    /// <summary>
    /// 画像ドキュメント参照
    /// </summary>
    internal class CDtImageAccessor : IDisposable, IDtImageInterfaceGetter
    {
        #region Fields

        /// <summary>ログ出力に使用するクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtImageAccessor";

        /// <summary>
        /// リソース解放の必要があるかどうか(true:解放不要、false:要解放)
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// 画像モデル
        /// </summary>
        private CDtImageModel m_imageModel;
        #endregion

        #region EventHandler

        /// <summary>
        /// 変更イベント
        /// </summary>
        public event Action<CDtChangeEventArgs> ChangeEventHandler;

        /// <summary>
        /// 回転でページ入れ替えが発生したときに発行する
        /// </summary>
        public event Action<IList<int>> RotatedPageEvent;

        /// <summary>
        /// 重ね合わせキャッシュ開始イベント
        /// </summary>
        public event EventHandler BeginCacheEvent;

        /// <summary>
        /// 重ね合わせキャッシュ終了イベント
        /// </summary>
        public event EventHandler EndCacheEvent;

        #endregion
        /// <summary>引数無しのコンストラクタ</summary>
        /// <remarks>staticコンストラクタ以外でprivateを使用してはいけないため.</remarks>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Common Design.")]
        private CDtImageAccessor()
        {

        }

        #region Method

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_modelId">モデルのID</param>
        public CDtImageAccessor(string i_modelId)
        {
            // The accessor creates this model and is its only disposer; the model is released in
            // Dispose(bool) together with its event subscriptions.
            m_imageModel = new CDtImageModel(i_modelId);
            // Subscribed here rather than in AttachToPdf, so change notifications are relayed even
            // before a PDF is attached.
            m_imageModel.ChangeEventHandler += imageModelChangedEventHandler;
        }

        /// <summary>
        /// 画像ドキュメントのコアプロバイダ取得
        /// </summary>
        /// <returns>イメージドキュメントのコアプロバイダ</returns>
        public IDtImageDocumentCore GetImageDocumentCore()
        {
            // Returns the owned model itself as the core interface, so callers share the instance
            // whose lifetime ends when this accessor is disposed.
            return m_imageModel;
        }

        /// <summary>
        /// 画像ページかの判定
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>判定結果</returns>
        public bool IsImagePage(int i_pageIndex)
        {
            return m_imageModel.IsImagePage(i_pageIndex);
        }

        /// <summary>
        /// 画像をPDF上に保持する
        /// </summary>
        /// <param name="i_pdfModel">PDFモデル</param>
        public void AttachToPdf(CDtPDFModel i_pdfModel)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_pdfModel);
                // Attaching happens before the three subscriptions. If the model's AttachToPdf
                // throws, the rotate and cache events stay unconnected, and the finally block
                // still logs the end of the call.
                m_imageModel.AttachToPdf(i_pdfModel);
                m_imageModel.RotatedPageEvent += imageModelRotatedPageEventHandler;
                m_imageModel.BeginCacheEvent += imageModelBeginCacheEvent;
                m_imageModel.EndCacheEvent += imageModelEndCacheEvent;
            }
            finally
            {
                // Runs on both normal return and exception, so the start/end log entries always
                // pair up.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// アンドゥ・リドゥ管理インスタンス取得
        /// </summary>
        /// <returns>画像のアンドゥ・リドゥ管理インスタンス</returns>
        public IDtEditUndoRedoManagerChild GetEditUndoRedoManagerChild()
        {
            return m_imageModel.GetEditUndoRedoManagerChild();
        }

        #region リソース解放
        /// <summary>
        /// リソースの解放
        /// </summary>
        public void Dispose()
        {
            // Passing true frees the managed model; finalization is then suppressed because
            // nothing is left for a finalizer to do.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ///<summary>
        ///リソースの解放
        ///</summary>
        protected virtual void Dispose(bool i_disposing)
        {
            // Makes repeated Dispose calls no-ops once the first one has completed.
            if (!m_disposed)
            {
                // マネージリソースの解放
                if (i_disposing)
                {
                    if (m_imageModel != null)
                    {
                        // All four handlers are removed before the model is disposed. This stops
                        // the model's event lists from keeping a reference to this accessor.
                        m_imageModel.EndCacheEvent -= imageModelEndCacheEvent;
                        m_imageModel.BeginCacheEvent -= imageModelBeginCacheEvent;
                        m_imageModel.RotatedPageEvent -= imageModelRotatedPageEventHandler;
                        m_imageModel.ChangeEventHandler -= imageModelChangedEventHandler;
                        m_imageModel.Dispose();
                        m_imageModel = null;
                    }
                }
                // Set on both the managed (true) and the finalizer (false) path; on the false path
                // the model is left untouched.
                m_disposed = true;
            }
        }
        #endregion

        /// <summary>
        /// 画像モデルからの通知により変更イベントを発生させる
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_changeEventArgs"></param>
        private void imageModelChangedEventHandler(object i_sender, CDtChangeEventArgs i_changeEventArgs)
        {
            // With no subscribers the notification is dropped. Only the event args are forwarded,
            // and the model's sender argument is discarded.
            if (ChangeEventHandler != null)
            {
                ChangeEventHandler(i_changeEventArgs);
            }
        }
        /// <summary>
        /// 画像モデルからの通知によりキャッシュ開始イベントを発生させる
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        private void imageModelBeginCacheEvent(object i_sender, EventArgs i_e)
        {
            if (this.BeginCacheEvent != null)
            {
                // Forwards the model's original sender and args unchanged, so subscribers see the
                // model, not this accessor, as sender.
                this.BeginCacheEvent(i_sender, i_e);
            }
        }

        /// <summary>
        /// 画像モデルからの通知によりキャッシュ終了イベントを発生させる
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        private void imageModelEndCacheEvent(object i_sender, EventArgs i_e)
        {
            if (this.EndCacheEvent != null)
            {
                this.EndCacheEvent(i_sender, i_e);
            }
        }
        /// <summary>
        /// 画像モデルからの通知によりページ入れ替えイベントを発生させる
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        private void imageModelRotatedPageEventHandler(object i_sender, CDtRotatePageEventArgs i_e)
        {
            if (RotatedPageEvent != null)
            {
                // Unpacks the page index list from the model's args and forwards only that list.
                RotatedPageEvent(i_e.RotatePageIndexs);
            }
        }
        #endregion
    }
}
