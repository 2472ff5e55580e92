/*
 * Manages an image view of a PDF document. The constructor creates a private temporary folder
 * along with the page manager and the command manager. AttachToPdf must then be called once to
 * link a PDF model, build the PDF image source and fill the page list; members that use the source
 * work only after that. Undo and Redo run through the command manager, and their change
 * information, plus that raised by the lazily created image-correction object, passes through a
 * lazily created notify controller to ChangeEventHandler. Cache begin/end and rotated-page events
 * are forwarded to subscribers. Dispose unhooks these subscriptions, terminates the page manager
 * and deletes the temporary folder.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.ImageModel;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.ImageModel.Internal;
using Selnevel.elroVo.DocumentModel.ImageModel.Internal.Command;
using Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImagePage;
using Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImageSource;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.DocumentModel.ImageModel
{
    /// <summary>
    /// 画像文書クラス
    /// </summary>
    public sealed class CDtImageModel : IDisposable, IDtImageDocumentCore
    {
        /// <summary>
        /// ログ用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImageModel";

        /// <summary>
        /// Disposeフラグ 
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// ルート一時フォルダ
        /// </summary>
        private readonly string m_rootTemporaryFolder;

        /// <summary>
        /// 画像ページ情報マネージャ
        /// </summary>
        private readonly CDtImagePageManager m_imagePageManager;

        /// <summary>
        /// コマンド管理クラス
        /// </summary>
        private readonly CDtImageCommandManager m_commandManager;

        /// <summary>
        /// PDF文書IF("アタッチ"時にインスタンスが作られる。)
        /// </summary>
        private CDtPdfImageIF m_pdfImageIF;

        /// <summary>
        /// PDF画像ソース("アタッチ"時にインスタンスが作られる。)
        /// </summary>
        private CDtPDFImageSource m_pdfImageSource;

        /// <summary>処理イベント通知クラスのインスタンス</summary>
        private CDtChangeEventArgsController _notifyController;

        /// <summary>画像補正のインスタンス</summary>
        private CDtImageCorrect _imageCorrect;

        /// <summary>
        /// 処理イベント通知クラスのインスタンスプロパティ
        /// </summary>
        private CDtChangeEventArgsController NotifyController
        {
            // The controller is created on first use, and creating it also subscribes
            // notifyChange. Once dispose has set it to null, a later read builds a new one.
            get
            {
                if (_notifyController == null)
                {
                    createNotifyController();
                }

                return _notifyController;
            }
        }

        /// <summary>
        /// 画像補正インスタンスプロパティ
        /// </summary>
        public IDtImageCorrectIF ImageCorrect
        {
            // The correction object is built on first read and shares this model's page manager
            // and command manager, so its edits enter the same history that Undo and Redo walk.
            get
            {
                if (_imageCorrect == null)
                {
                    createImageCorrectInstance();
                }

                return _imageCorrect;
            }
        }

        /// <summary>処理更新イベント</summary>
        public event EventHandler<CDtChangeEventArgs> ChangeEventHandler;

        /// <summary>回転済みページ変更イベント</summary>
        public event EventHandler<CDtRotatePageEventArgs> RotatedPageEvent;

        /// <summary>
        /// キャッシュの作りこみ開始イベント
        /// </summary>
        public event EventHandler BeginCacheEvent;

        /// <summary>
        /// キャッシュの作りこみ終了イベント
        /// </summary>
        public event EventHandler EndCacheEvent;

        #region コンストラクタ、デストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_modelId">モデルID</param>
        public CDtImageModel(string i_modelId)
        {
            // Any failure while creating the folder or the managers is logged and rethrown, so the
            // caller never receives a half-built model.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_modelId);
                // 1.一時フォルダの作成
                m_rootTemporaryFolder = CIwAppEnvironment.GetLocalTempPath(CDtDefines.MODULE_NAME);
                // Create is given the base path for the module name, and the path it returns is
                // kept; dispose deletes exactly this folder.
                m_rootTemporaryFolder = CDtTemporaryFolderCreater.Create(m_rootTemporaryFolder, "");
                // 2.管理クラス群の作成
                m_imagePageManager = new CDtImagePageManager();
                m_commandManager = new CDtImageCommandManager();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Dispose処理
        /// </summary>
        public void Dispose()
        {
            // 1.dispose処理
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                this.dispose(true);

                // 2.デストラクタの呼び出しを抑止する
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// アタッチ
        /// 
        /// (前提)PDF文書はメモリ上にすでにロードされていること
        /// (前提)アタッチはモデル初期化のフェーズで行われる。したがって排他制御を行わない。
        /// </summary>
        /// <param name="i_pdfModel">PDF文書</param>
        public void AttachToPdf(CDtPDFModel i_pdfModel)
        {
            try
            {
                // The model argument is logged before it is checked, so a null call still leaves a
                // start and end entry in the log.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_pdfModel);
                // 1.引数の調査
                if (i_pdfModel == null)
                {
                    throw new ArgumentNullException("i_pdfModel");
                }

                // Once an earlier call has set the image source, a second call throws here before
                // anything is changed.
                if (m_pdfImageSource != null)
                {
                    // すでにアタッチされているものを解除しないで
                    // 再度AttachToPdfを呼んだらエラーとなる。
                    throw new InvalidOperationException("アタッチされたままのデータがあります.");
                }

                // 2.アタッチ
                this.m_pdfImageIF = i_pdfModel.GetPdfImageIF();
                // Subscribing lets a page-data reset on the PDF side clear this model's image
                // pages; dispose removes this handler.
                this.m_pdfImageIF.ResetPageDataEvent += this.resetPDFPageDataEventHandler;
                // The source wraps the PDF interface. It is handed to the page manager on the next
                // step and is also used by SetImageCompressionFormat.
                this.m_pdfImageSource = new CDtPDFImageSource(this.m_pdfImageIF);

                // 3.画像ページ情報作成(ページリストの構築)
                this.m_imagePageManager.Initialze(this.m_pdfImageSource);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// コマンドマネージャのインスタンスを取得プロパティ
        /// </summary>
        /// <returns></returns>
        public IDtEditUndoRedoManagerChild GetEditUndoRedoManagerChild()
        {
            // This returns the same command manager that Undo, Redo and image correction use, so a
            // holder of it works on one shared history.
            return this.m_commandManager;
        }

        /// <summary>
        /// 画像ページであるかどうかを判定
        /// </summary>
        /// <param name="i_pageIndex">ページIndex</param>
        /// <returns>true:画像ページ、false;非画像ページ or 存在しないページ</returns>
        public bool IsImagePage(int i_pageIndex)
        {
            // The variable is declared outside the try block so the finally block can log it; if
            // the call throws, false is what gets logged.
            bool toReturn = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_pageIndex);
                toReturn = m_imagePageManager.IsImagePage(i_pageIndex);
                return toReturn;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", toReturn);
            }
        }

        /// <summary>
        /// 画像フォーマットをセットする
        /// </summary>
        /// <param name="i_format">出力フォーマット</param>
        public void SetImageCompressionFormat(DtImageCompressionFormat i_format)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_format);
                // The image source is null until AttachToPdf, so an earlier call fails here, and
                // that failure is logged and rethrown.
                this.m_pdfImageSource.SetImageCompressionFormat(i_format);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 戻す
        /// </summary>
        public void Undo()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                // The begin event is raised before the undo, and the matching end event is raised
                // in finally. Subscribers therefore always get an end event, even when Undo
                // throws.
                this.beginCacheEvent(this, null);
                CDtChangeEventArgs eventArgs = this.m_commandManager.Undo();
                // A null result means there is nothing to report, so no notification is sent.
                if (eventArgs != null)
                {
                    this.NotifyController.TryNotify(eventArgs);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                this.endCacheEvent(this, null);
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 進める
        /// </summary>
        public void Redo()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                // This pairs with the end event in finally, just as Undo does.
                this.beginCacheEvent(this, null);
                CDtChangeEventArgs eventArgs = this.m_commandManager.Redo();
                if (eventArgs != null)
                {
                    this.NotifyController.TryNotify(eventArgs);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                this.endCacheEvent(this, null);
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion
        #region 非公開メソッド
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="i_disposing">disposingフラグ</param>
        private void dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_disposing);
                // The flag makes a second Dispose a no-op: the folder is not deleted twice and
                // handlers are not removed twice.
                if (m_disposed == false)
                {
                    if (i_disposing)
                    {
                        // This removes the model's handlers from the correction object and drops
                        // it, so later correction events no longer reach this model.
                        this.deleteImageCorrectInstance();

                        if (this.m_pdfImageIF != null)
                        {
                            // Removing the handler stops the PDF interface from calling back into
                            // this model and from keeping a reference to it.
                            this.m_pdfImageIF.ResetPageDataEvent -= this.resetPDFPageDataEventHandler;
                        }

                        // 各管理クラスのTerminate
                        if (m_imagePageManager != null)
                        {
                            this.m_imagePageManager.Terminate();
                        }

                        // ルート一時フォルダの削除
                        CDtTemporaryFolderCreater.DeleteFolder(m_rootTemporaryFolder);

                        // The controller is released last. A later read of NotifyController would
                        // create a new one.
                        this.deleteNotifyController();
                    }

                    // コード上で呼び出された場合だけ破棄できるようにする。
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 引数のイベントが発火されたことを通知先に通知する<para/>
        /// nullの場合は何もしない
        /// </summary>
        /// <param name="io_changeEventArgs">画像モデル処理の結果情報</param>
        private void notifyChange(CDtChangeEventArgs io_changeEventArgs)
        {
            // 1.発火可能である場合は発火する(UIスレッド以外のスレッドで実行した際は、
            //  Invokeプロパティの変換を行う必要がある。)
            if (io_changeEventArgs != null && this.ChangeEventHandler != null)
            {
                this.ChangeEventHandler(this, io_changeEventArgs);
            }
        }

        /// <summary>
        /// 処理イベント通知クラスのインスタンスを生成する
        /// </summary>
        private void createNotifyController()
        {
            _notifyController = new CDtChangeEventArgsController();
            // Whatever the controller publishes through Notifly is passed on by notifyChange to
            // ChangeEventHandler, after both null checks there.
            _notifyController.Notifly += this.notifyChange;
        }

        /// <summary>
        /// 処理イベント通知クラスのインスタンスを削除する
        /// </summary>
        private void deleteNotifyController()
        {
            if (_notifyController != null)
            {
                _notifyController.Notifly -= this.notifyChange;
                _notifyController = null;
            }
        }

        /// <summary>
        /// 画像補正の生成と初期化
        /// </summary>
        private void createImageCorrectInstance()
        {
            // Passing both managers ties corrections to this model's page list and undo history.
            _imageCorrect = new CDtImageCorrect(m_imagePageManager, m_commandManager);
            _imageCorrect.ChangeEventHandler += this.imageCorrectChangeEventHandler;
            _imageCorrect.RotatedPageEventHandler += this.imageCorrectRotatedPageEventHandler;
            // The correction's cache events use the same forwarding methods as Undo and Redo, so
            // subscribers see one begin/end stream.
            _imageCorrect.BeginCacheEvent += this.beginCacheEvent;
            _imageCorrect.EndCacheEvent += this.endCacheEvent;
        }

        /// <summary>
        /// 画像補正の解除と削除
        /// </summary>
        private void deleteImageCorrectInstance()
        {
            if (_imageCorrect != null)
            {
                // All four subscriptions made at creation are removed, in reverse order, before
                // the reference is dropped.
                _imageCorrect.EndCacheEvent -= this.endCacheEvent;
                _imageCorrect.BeginCacheEvent -= this.beginCacheEvent;
                _imageCorrect.RotatedPageEventHandler -= this.imageCorrectRotatedPageEventHandler;
                _imageCorrect.ChangeEventHandler -= this.imageCorrectChangeEventHandler;
                _imageCorrect = null;
            }
        }

        /// <summary>
        /// 処理更新イベントハンドラ画像補正用
        /// </summary>
        /// <param name="i_eventArgs"></param>
        private void imageCorrectChangeEventHandler(CDtChangeEventArgs i_eventArgs)
        {
            // A null argument is dropped. Otherwise the change goes through the same controller as
            // Undo and Redo results.
            if (i_eventArgs != null)
            {
                this.NotifyController.TryNotify(i_eventArgs);
            }
        }

        /// <summary>
        /// 回転済みページ変更イベントハンドラ
        /// </summary>
        /// <param name="i_obj"></param>
        private void imageCorrectRotatedPageEventHandler(IList<int> i_obj)
        {
            // Event arguments are built only when someone is subscribed. The list is passed as
            // received; a null list reads back as empty through RotatePageIndexs.
            if (this.RotatedPageEvent != null)
            {
                var eventArgs = new CDtRotatePageEventArgs(i_obj);
                this.RotatedPageEvent(this, eventArgs);
            }
        }

        /// <summary>
        /// キャッシュの作りこみ開始イベント
        /// </summary>
        /// <param name="i_sender">送信側</param>
        /// <param name="i_e">イベント引数</param>
        private void beginCacheEvent(object i_sender, EventArgs i_e)
        {
            // The sender is forwarded unchanged: it is this model for Undo and Redo, and whatever
            // the correction object passes for its own events.
            if (this.BeginCacheEvent != null)
            {
                this.BeginCacheEvent(i_sender, i_e);
            }
        }

        /// <summary>
        /// キャッシュの作りこみ終了イベント
        /// </summary>
        /// <param name="i_sender">送信側</param>
        /// <param name="i_e">イベント引数</param>
        private void endCacheEvent(object i_sender, EventArgs i_e)
        {
            if (this.EndCacheEvent != null)
            {
                this.EndCacheEvent(i_sender, i_e);
            }
        }

        /// <summary>
        /// PDFページ情報初期化イベントのイベントハンドラ
        /// 
        /// （排他制御）アタッチされた時と同様に初期化フェーズのみで呼ばれるため排他制御を行わない 
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        private void resetPDFPageDataEventHandler(object i_sender, EventArgs i_e)
        {
            // The image page list is cleared whenever the PDF interface raises its reset event.
            if (m_imagePageManager != null)
            {
                this.m_imagePageManager.ClearImagePages();
            }
        }
        #endregion
    }
}
