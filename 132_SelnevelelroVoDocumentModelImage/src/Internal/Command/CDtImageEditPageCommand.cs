/*
 * Base for commands that replace page images, adding per-page undo and redo image IDs on top of
 * CDtImageCommand. The constructor creates one ID pair per listed page index, both starting at
 * NO_IMAGE_ID. BackupPageImage, called from a subclass, records the backup ID that the page
 * manager returns. Undo and redo swap each backed-up image page with its stored image through the
 * manager's ReplacePage, keep the returned ID for the opposite direction, and report the swapped
 * pages as change arguments. m_isUndone records which side is current, and Remove uses it to
 * delete only the stored image that is not on the page.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImagePage;

namespace Selnevel.elroVo.DocumentModel.ImageModel.Internal.Command
{
    /// <summary>
    /// ページ編集コマンドの基底クラス
    /// </summary>
    internal abstract class CDtImageEditPageCommand : CDtImageCommand
    {
        /// <summary>
        /// クラスの文字列
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImageEditPageCommand";

        /// <summary>
        /// UNDO, REDO用の画像IDは、画像編集ごとに管理するため、実体を作成しておく
        /// </summary>
        private IDictionary<int, CDtUndoRedoImageID> m_cachedImageIdList = null;

        /// <summary>
        /// アンドゥ済み(ページにアンドゥ用の画像が表示中)かどうか
        /// </summary>
        private bool m_isUndone = false;
        #region 内部クラス
        /// <summary>
        /// UNDO, REDO用の画像IDをページ単位で管理する内部クラス。
        /// </summary>
        private class CDtUndoRedoImageID
        {
            /// <summary>
            /// 画像なしのときのイメージID
            /// </summary>
            internal static int NO_IMAGE_ID = -1;

            /// <summary>
            /// アンドゥ用の画像ID
            /// </summary>
            internal int UndoImageID
            {
                get;
                set;
            }

            /// <summary>
            /// リドゥ用の画像ID
            /// </summary>
            internal int RedoImageID
            {
                get;
                set;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            internal CDtUndoRedoImageID()
            {
                // Both IDs start at NO_IMAGE_ID. Undo and redo skip any page whose undo ID still
                // has this value.
                UndoImageID = NO_IMAGE_ID;
                RedoImageID = NO_IMAGE_ID;
            }
        }
        #endregion

        #region 初期化処理
        /// <summary>
        /// 初期化しない方式
        /// 必要なプロパティを設定しなかった場合、例外発生させる
        /// </summary>
        private CDtImageEditPageCommand()
            : base(null)
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_imagePageManager">ページイメージ管理</param>
        /// <param name="i_pageIndexList">画像編集対象のページインデックスリスト</param>
        public CDtImageEditPageCommand(CDtImagePageManager i_imagePageManager, IList<int> i_pageIndexList)
            : base(i_imagePageManager)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", "i_imagePageManager", i_pageIndexList);

                // The keys are the page indexes from the constructor list. Only these pages can
                // ever be backed up, undone or redone.
                this.m_cachedImageIdList = new Dictionary<int, CDtUndoRedoImageID>();

                //画像編集ページ分のUNDO, REDO用のキャッシュを保持しておく。
                foreach (int pageIdx in i_pageIndexList)
                {
                    // Dictionary.Add throws ArgumentException for a repeated page index. The catch
                    // below logs and rethrows it, so the command is not built.
                    this.m_cachedImageIdList.Add(pageIdx, new CDtUndoRedoImageID());
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion

        /// <summary>
        /// アンドゥ処理
        /// </summary>
        protected override CDtChangeEventArgs UndoCore()
        {
            // Undo delegates to undoPageImage and redo to redoPageImage. DoCore stays abstract for
            // subclasses.
            return undoPageImage();
        }

        /// <summary>
        /// リドゥ処理
        /// </summary>
        protected override CDtChangeEventArgs RedoCore()
        {
            return redoPageImage();
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        protected sealed override void RemoveCore()
        {
            // Sealed, so subclasses cannot replace the release logic that depends on m_isUndone.
            removePageImage();
        }

        /// <summary>
        /// ページ画像のバックップを行う
        /// </summary>
        /// <param name="i_pageIndex">ページイメージバックアップ対象のページインデックス</param>
        protected void BackupPageImage(int i_pageIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_pageIndex);

                // A page that is not an image page, or is not in the constructor list, is skipped
                // silently. Its undo ID stays at NO_IMAGE_ID, so undo will not touch it.
                if (IsImagePage(i_pageIndex))
                {
                    CDtUndoRedoImageID undoRedoImageID = null;
                    if (this.m_cachedImageIdList.TryGetValue(i_pageIndex, out undoRedoImageID))
                    {
                        // The ID returned by the manager becomes the image that undo will put back
                        // on this page.
                        undoRedoImageID.UndoImageID = this.m_imagePageManager.BackupImage(i_pageIndex);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ページ画像のロールバック処理を実行する
        /// </summary>
        protected void RollbackPageImage()
        {
            // This reuses undo to put back any backed-up images. The change arguments are
            // discarded, and m_isUndone becomes true, so a later Remove releases redo IDs rather
            // than undo IDs.
            undoPageImage();
        }

        /// <summary>
        /// ページ画像を以前の状況へ戻す
        /// </summary>
        /// <returns>変更通知用の引数オブジェクト</returns>
        private CDtChangeEventArgs undoPageImage()
        {
            CDtChangeEventArgs retVal = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                List<int> changedIndexList = new List<int>();

                foreach (KeyValuePair<int, CDtUndoRedoImageID> cache in this.m_cachedImageIdList)
                {
                    // Pages without a backup ID are skipped. IsImagePage uses the per-call cache,
                    // so each page is checked with the manager at most once here.
                    if (IsImagePage(cache.Key) && (cache.Value.UndoImageID != CDtUndoRedoImageID.NO_IMAGE_ID))
                    {
                        // The manager puts the undo image on the page and returns an ID, which is
                        // kept as the redo image. For example, page 4 with undo ID 7 gets
                        // ReplacePage(4, 7), and the result becomes its RedoImageID.
                        cache.Value.RedoImageID = this.m_imagePageManager.ReplacePage(cache.Key, cache.Value.UndoImageID);
                        changedIndexList.Add(cache.Key);
                    }
                }
                // This is set even if no page was swapped, so the command counts as undone after
                // any call.
                this.m_isUndone = true;

                // Only swapped pages are reported. An empty list still yields non-null change
                // arguments.
                retVal = CreateChangeEventArgs(changedIndexList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", retVal);
            }
            return retVal;
        }

        /// <summary>
        /// ページ画像をアンドゥ前の状態へ戻す
        /// </summary>
        /// <returns>変更通知用の引数オブジェクト</returns>
        private CDtChangeEventArgs redoPageImage()
        {
            CDtChangeEventArgs retVal = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                List<int> changedIndexList = new List<int>();

                foreach (KeyValuePair<int, CDtUndoRedoImageID> cache in this.m_cachedImageIdList)
                {
                    // Redo tests the undo ID, not the redo ID. The undo ID stays set after an undo
                    // because undo only writes RedoImageID.
                    if (IsImagePage(cache.Key) && (cache.Value.UndoImageID != CDtUndoRedoImageID.NO_IMAGE_ID))
                    {
                        // This is the reverse swap. The redo image goes back on the page, and the
                        // returned ID replaces the undo ID, ready for the next undo.
                        cache.Value.UndoImageID = this.m_imagePageManager.ReplacePage(cache.Key, cache.Value.RedoImageID);
                        changedIndexList.Add(cache.Key);
                    }
                }
                // After redo the page shows the edited image again, so Remove will release undo
                // images.
                this.m_isUndone = false;

                retVal = CreateChangeEventArgs(changedIndexList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", retVal);
            }
            return retVal;
        }

        /// <summary>
        /// ページ画像をメモリ上から解放する
        /// </summary>
        private void removePageImage()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                foreach (KeyValuePair<int, CDtUndoRedoImageID> cache in this.m_cachedImageIdList)
                {
                    // After an undo the page shows the undo image, so only the redo image is
                    // released.
                    if (this.m_isUndone && cache.Value.RedoImageID != CDtUndoRedoImageID.NO_IMAGE_ID)
                    {
                        this.m_imagePageManager.DeleteImage(cache.Value.RedoImageID);
                        // Resetting the ID means a second Remove does not delete it again.
                        cache.Value.RedoImageID = CDtUndoRedoImageID.NO_IMAGE_ID;
                    }
                    else if (!this.m_isUndone && cache.Value.UndoImageID != CDtUndoRedoImageID.NO_IMAGE_ID)
                    {
                        // When not undone, the page shows the edited image, so only the stored
                        // undo image is released.
                        this.m_imagePageManager.DeleteImage(cache.Value.UndoImageID);
                        // Resetting the undo ID also makes any later undo or redo skip this page.
                        cache.Value.UndoImageID = CDtUndoRedoImageID.NO_IMAGE_ID;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }
    }
}
