/*
 * Queues thumbnail requests for view items and fills the Large, Middle or Small thumbnail image
 * source of each item's view info from a synchronous business-worker call. The constructor hands
 * three static callbacks (fetch, apply, cancel) to a CDtFileItemAcquire, which owns the queue. The
 * public methods push an item, drop one item's entry or clear the queue. Each of them logs and
 * returns once Dispose has nulled the acquirer. The fetch step returns a two-element list (image,
 * request) from which the apply step picks a single size slot, and every other outcome clears all
 * three slots. Cancel clears the slots and sets IsCancel, which makes fetch and apply return early
 * for that item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// サムネイル素材管理クラス
    /// </summary>
    public class CDtThumbnailManager : IDisposable
    {
        #region メンバ変数

        /// <summary>
        /// 破棄フラグ
        /// </summary>
        private bool m_isDisposed = false;

        /// <summary>
        /// サムネイル取得クラス
        /// </summary>
        private CDtFileItemAcquire<CDtThumbnailInfo, IList<object>> m_thumbAquire;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// サムネイル素材管理クラス
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        public CDtThumbnailManager(CDtLogicViewModel i_logicViewModel)
        {
            // getBitmap, setBitmap and cancelBitmap are passed as the acquirer's callbacks; their
            // signatures match its type arguments, so the IList<object> returned by getBitmap is
            // the value setBitmap receives for the same CDtThumbnailInfo.
            this.m_thumbAquire =
                new CDtFileItemAcquire<CDtThumbnailInfo, IList<object>>(
                    getBitmap,
                    setBitmap,
                    cancelBitmap,
                    i_logicViewModel);
        }

        #endregion

        #region 素材取得

        /// <summary>
        /// サムネイル取得
        /// </summary>
        /// <param name="i_item">アイテム情報</param>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <returns>サムネイル一式</returns>
        private static IList<object> getBitmap(CDtThumbnailInfo i_item, CDtLogicViewModel i_logicViewModel)
        {
            // A null or cancelled item returns before any worker lookup, so no business-worker
            // call is made for items already cancelled.
            if (i_item == null || i_item.IsCancel) return null;

            BackgroundWorker worker = null;
            // The four slots are filled only when a worker is found, and the worker receives them
            // in this order: view model, view item info, file list type, tree item.
            object[] parameters = new object[4];

            //ビジネスワーカーマネジャーを取得する。
            CDtNavigationPanePlugInPointManager plugInManager =
                i_logicViewModel.PlugInManager.GetNavigationPanePlugInPointManager();

            //親プラグインの名称
            string plugInName = i_item.ViewItemInfo.PlugInName;

            //インスタンス
            int typeIndex = 0;
            // This is an exact type comparison, so a CDtWorkingFolder selects TypeD while any
            // other type, including a subclass of CDtWorkingFolder, selects TypeC.
            if (typeof(CDtWorkingFolder).Equals(i_item.NavigationTreeItem.ViewItem.GetType()))
            {
                typeIndex = Convert.ToInt32(DtBusinessWorkerType.TypeD, Thread.CurrentThread.CurrentCulture);
            }
            else
            {
                typeIndex = Convert.ToInt32(DtBusinessWorkerType.TypeC, Thread.CurrentThread.CurrentCulture);
            }

            // The worker is looked up by the parent plug-in name plus the numeric enum value; when
            // none is found the method skips the call and returns null.
            worker = plugInManager.GetBusinessWorker(plugInName, typeIndex);
            if (worker != null)
            {
                //IDtViewItemInfo
                parameters[0] = i_logicViewModel;
                parameters[1] = i_item.ViewItemInfo;
                parameters[2] = i_item.FileListType;
                parameters[3] = i_item.NavigationTreeItem;
            }

            //戻り値用のインスタンス
            List<object> returnData = null;

            if (worker != null)
            {
                // RunWorkerSync blocks until the worker finishes; only Failure and Success are
                // handled, and any other result leaves returnData null.
                CDtResultData rData = (worker as IDtSynchronizableBusinessWorker).RunWorkerSync(parameters) as CDtResultData;
                if (rData.Result.Equals(DtResultType.Failure))
                {
                    // On failure the item's file name is logged and null is returned, which makes
                    // setBitmap clear all three thumbnails.
                    CDtDefines.Logger.LogError("GetThumbnail Error");
                    CDtDefines.Logger.LogComment(
                        15,
                        "File Name = {0}",
                        new object[] { i_item.ViewItemInfo.FileLeafName });
                }
                else if (rData.Result.Equals(DtResultType.Success))
                {
                    // The detail data must be a List<object>; any other type becomes null through
                    // the as cast.
                    returnData = rData.DetailData as List<object>;
                }
            }



            return returnData;
        }

        /// <summary>
        /// プロパティにサムネイルを設定する
        /// </summary>
        /// <param name="item">アイテム情報</param>
        /// <param name="i_acquireResult">サムネイル一式</param>
        private static void setBitmap(CDtThumbnailInfo item, IList<object> i_acquireResult)
        {
            // A cancelled item is left untouched, so a result arriving after cancelBitmap does not
            // restore a thumbnail it cleared.
            if (item == null || item.IsCancel) return;

            if (i_acquireResult != null)
            {
                // The expected shape is [0] an ImageSource and [1] a CDtThumbnailsRequest; a list
                // of any other length clears every slot.
                if (i_acquireResult.Count == 2)
                {
                    ImageSource imageSource = i_acquireResult[0] as ImageSource;
                    CDtThumbnailsRequest thumbnailsRequest = i_acquireResult[1] as CDtThumbnailsRequest;

                    if (thumbnailsRequest != null)
                    {
                        // The flags are checked in the order L, M, S, so if both Thumbnails_L and
                        // Thumbnails_S are set only LargeThumbnailImageSource receives the image
                        // and the other two are nulled.
                        if (thumbnailsRequest.Thumbnails_L)
                        {
                            item.ViewItemInfo.LargeThumbnailImageSource = imageSource;
                            item.ViewItemInfo.MiddleThumbnailImageSource = null;
                            item.ViewItemInfo.SmallThumbnailImageSource = null;
                        }
                        else if (thumbnailsRequest.Thumbnails_M)
                        {
                            item.ViewItemInfo.LargeThumbnailImageSource = null;
                            item.ViewItemInfo.MiddleThumbnailImageSource = imageSource;
                            item.ViewItemInfo.SmallThumbnailImageSource = null;
                        }
                        else if (thumbnailsRequest.Thumbnails_S)
                        {
                            item.ViewItemInfo.LargeThumbnailImageSource = null;
                            item.ViewItemInfo.MiddleThumbnailImageSource = null;
                            item.ViewItemInfo.SmallThumbnailImageSource = imageSource;
                        }
                        else
                        {
                            // No size flag set means no slot is chosen, so all three are cleared.
                            item.ViewItemInfo.LargeThumbnailImageSource = null;
                            item.ViewItemInfo.MiddleThumbnailImageSource = null;
                            item.ViewItemInfo.SmallThumbnailImageSource = null;
                        }
                    }
                    else
                    {
                        item.ViewItemInfo.LargeThumbnailImageSource = null;
                        item.ViewItemInfo.MiddleThumbnailImageSource = null;
                        item.ViewItemInfo.SmallThumbnailImageSource = null;
                    }
                }
                else
                {
                    item.ViewItemInfo.LargeThumbnailImageSource = null;
                    item.ViewItemInfo.MiddleThumbnailImageSource = null;
                    item.ViewItemInfo.SmallThumbnailImageSource = null;
                }
            }
            else
            {
                item.ViewItemInfo.LargeThumbnailImageSource = null;
                item.ViewItemInfo.MiddleThumbnailImageSource = null;
                item.ViewItemInfo.SmallThumbnailImageSource = null;
            }
            
            //Viewへの通知
            item.ViewItemInfo.UpdateData(item.ViewItemInfo);
        }

        /// <summary>
        /// プロパティにサムネイル情報を使用不許可とする
        /// </summary>
        /// <param name="item">アイテムのサムネイル情報</param>
        private static void cancelBitmap(CDtThumbnailInfo item)
        {
            // ViewItemInfo is null-checked here, unlike in setBitmap, so cancelling an item
            // without view info still reaches the IsCancel step below.
            if (item != null && item.ViewItemInfo != null)
            {
                item.ViewItemInfo.LargeThumbnailImageSource = null;
                item.ViewItemInfo.MiddleThumbnailImageSource = null;
                item.ViewItemInfo.SmallThumbnailImageSource = null;
            }

            if (item != null)
            {
                // The flag is stored on this CDtThumbnailInfo instance, and getBitmap and
                // setBitmap check it on that same instance.
                item.IsCancel = true;
            }
        }

        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// リソースの開放
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Disposeの実装 継承されているクラスとの共通処理は必ず最初に処理させること
        /// </summary>
        /// <param name="i_disposing">
        ///     実際Disposeをしているか、GC経由でDisposeをしているか。
        ///     C#の場合はfalse、C++/CLIの場合true
        /// </param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                // Start and end entries bracket the disposal, with the end entry written in the
                // finally block even if disposal throws.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Dispose"), null, null);

                // The m_isDisposed check makes a second Dispose skip the acquirer, and nulling the
                // field is what the public methods test before using it.
                if (i_disposing && !this.m_isDisposed && this.m_thumbAquire != null)
                {
                    this.m_thumbAquire.Dispose();
                    this.m_thumbAquire = null;
                }
            }
            finally
            {
                // Set in finally so the object counts as disposed even if the acquirer's Dispose
                // throws.
                this.m_isDisposed = true;

                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Dispose"), null, null);
            }
        }

        #region 外部アクセスメソッド

        /// <summary>
        /// 表示前
        /// </summary>
        /// <param name="i_createThumbnail">生成サムネイル用情報</param>
        /// <param name="i_treeItem">ツリー情報</param>
        /// <param name="i_fileListType">ファイルリストのタイプ</param>
        public void AddCreateThumbnailQueue(IDtViewItemInfo i_createThumbnail, CDtTreeItemViewModel i_treeItem, DtFileListType i_fileListType)
        {
            //Nullチェック。
            if (i_createThumbnail == null)
            {
                // The validator is reached only with a null argument, and whatever it returns
                // replaces i_createThumbnail.
                i_createThumbnail = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_createThumbnail, "i_createThumbnail");
            }

            if (m_thumbAquire == null)
            {
                CDtDefines.Logger.LogComment(15, "m_thumbAquire is null. at {0}", new object[] { (this.GetType().Name + "." + CIwLogger.GetMethodName("AddCreateThumbnailQueue")) });
                return;
            }

            // Only files and the Folder, WorkingFolder and ProcessFolder info types are queued;
            // this mixes ViewItemType and ViewItemInfoType, and all other items are ignored
            // without logging.
            if(i_createThumbnail.ViewItemType.Equals(DtFileType.File) ||
                i_createThumbnail.ViewItemInfoType.Equals(DtViewItemInfoType.Folder) ||
                i_createThumbnail.ViewItemInfoType.Equals(DtViewItemInfoType.WorkingFolder) ||
                i_createThumbnail.ViewItemInfoType.Equals(DtViewItemInfoType.ProcessFolder)
                )
            {
                // Each call wraps the request in a new CDtThumbnailInfo, so repeated calls for one
                // view item push separate entries.
                CDtThumbnailInfo thumbnail = new CDtThumbnailInfo(i_createThumbnail, i_treeItem, i_fileListType);
                m_thumbAquire.PushQ(thumbnail);
            }
        }

        /// <summary>
        /// 非表示
        /// </summary>
        /// <param name="i_viewItemInfo">表示情報</param>
        /// <param name="i_treeItem">ツリー情報</param>
        /// <param name="i_fileListType">ファイルリストのタイプ</param>
        public void HideItem(IDtViewItemInfo i_viewItemInfo, CDtTreeItemViewModel i_treeItem, DtFileListType i_fileListType)
        {
            if (m_thumbAquire == null)
            {
                CDtDefines.Logger.LogComment(15, "m_thumbAquire is null. at {0}", new object[] { (this.GetType().Name + "." + CIwLogger.GetMethodName("HideItem")) });
                return;
            }

            // In the list view the method returns before touching the queue, so pending and
            // finished thumbnails stay in place.
            if (i_fileListType.Equals(DtFileListType.LIST_FILE))
            {
                //リストは見た目を変更するためにサムネイルを保持させておく。
                return;
            }

            // A fresh CDtThumbnailInfo is built only to identify the entry for ClearQ; how it is
            // matched against queued entries is up to the acquirer.
            CDtThumbnailInfo viewItemThumbnailInfo = new CDtThumbnailInfo(i_viewItemInfo, i_treeItem, i_fileListType);
            m_thumbAquire.ClearQ(viewItemThumbnailInfo);
        }

        /// <summary>
        /// キューをクリアする。
        /// </summary>
        public void ClearThumbQ()
        {
            if (m_thumbAquire == null)
            {
                CDtDefines.Logger.LogComment(15, "m_thumbAquire is null. at {0}", new object[] { (this.GetType().Name + "." + CIwLogger.GetMethodName("ClearThumbQ")) });
                return;
            }

            // This overload clears without a filter, while the overload below passes a browser
            // type.
            m_thumbAquire.ClearQ();
        }

        /// <summary>
        /// キューをクリアする。
        /// </summary>
        /// <param name="i_operationBrowserType">ブラウザタイプ</param>
        public void ClearThumbQ(DtBrowserType i_operationBrowserType)
        {
            if (m_thumbAquire == null)
            {
                CDtDefines.Logger.LogComment(15, "m_thumbAquire is null. at {0}", new object[] { (this.GetType().Name + "." + CIwLogger.GetMethodName("ClearThumbQ")) });
                return;
            }

            // Only the clearing for the given browser type is requested here; the filtering is
            // done by the acquirer.
            m_thumbAquire.ClearQ(i_operationBrowserType);
        }

        #endregion

    }
}
