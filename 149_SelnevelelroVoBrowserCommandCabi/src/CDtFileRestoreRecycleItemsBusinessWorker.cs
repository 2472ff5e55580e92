/*
 * Runs as a background worker that restores the selected recycle bin entries through the cabinet,
 * then refreshes the navigation tree for the original locations of restored folders. The
 * constructor attaches the handler to DoWork. The handler expects its argument to be an object
 * array holding the item list, a CancellationTokenSource and an IProgress<string>. A CDtResultData
 * always ends up in e.Result, and RecycleBinItemWrapperList is filled only when the restore was
 * not cancelled.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ごみ箱内アイテム復元のビジネスロジック
    /// </summary>
    public class CDtFileRestoreRecycleItemsBusinessWorker : CDtCabinetBusinessWorkerBase
    {
        #region プロパティ

        /// <summary>
        /// ナビゲーションツリー更新処理 (UI スレッドで呼び出す)
        /// </summary>
        public UpdateNaviObservableCollectionDelegate UpdateNaviObservableCollection { get; set; }

        /// <summary>
        /// サムネイル取得要求
        /// </summary>
        public CDtThumbnailsRequest ThumbnailsRequest { get; set; }

        /// <summary>
        /// 復元したごみ箱アイテムの一覧 (復元が最後まで終わった場合のみ設定する)
        /// </summary>
        public IList<CDtRecycleBinItemWrapper> RecycleBinItemWrapperList { get; private set; }

        #endregion プロパティ

        /// <summary>
        /// DoWork処理の設定
        /// </summary>
        public CDtFileRestoreRecycleItemsBusinessWorker()
            : base()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                this.DoWork += new DoWorkEventHandler(this.doCabinetFileRestoreRecycleItemsWorkEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 業務ロジック
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">引数 { 復元対象リスト, CancellationTokenSource, Progress&lt;string&gt; }</param>
        private void doCabinetFileRestoreRecycleItemsWorkEventHandler(Object sender, DoWorkEventArgs e)
        {
            CDtResultData result = new CDtResultData();
            // The list is cleared at the start of each run, so a value from an earlier run is
            // never left behind after a cancel or an error.
            this.RecycleBinItemWrapperList = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Each element is cast with as. A null array, list or token source leads to a
                // NullReferenceException, which the general catch reports through SetErrorMessage.
                object[] arguments = e.Argument as object[];
                IList list = arguments[0] as IList;
                CancellationTokenSource cancellationTokenSource = arguments[1] as CancellationTokenSource;
                IProgress<string> progress = arguments[2] as IProgress<string>;

                IList<CDtRecycleBinItemWrapper> wrappers = new List<CDtRecycleBinItemWrapper>();
                IList<CDtRecycleBinItem> items = new List<CDtRecycleBinItem>();
                foreach (object entry in list)
                {
                    // Entries that are not CDtRecycleBinItemWrapper are skipped. Wrappers and
                    // items are added in pairs, so the two lists stay in the same order.
                    CDtRecycleBinItemWrapper wrapper = entry as CDtRecycleBinItemWrapper;
                    if (wrapper != null)
                    {
                        wrappers.Add(wrapper);
                        items.Add(wrapper.RecycleBinItem);
                    }
                }

                // ごみ箱から復元
                this.Cabinet.RestoreRecycleBinItems(items, progress, cancellationTokenSource.Token);

                // キャンセルされた場合、どこまで復元されたか分からないため一覧からは削除しない
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    // This returns early, but the finally block still stores the Cancel result,
                    // and RecycleBinItemWrapperList stays null.
                    result.Result = DtResultType.Cancel;
                    return;
                }

                // The list is set before the tree refresh. If the refresh then throws, the list
                // stays set while the result carries the error.
                this.RecycleBinItemWrapperList = wrappers;

                // 復元したフォルダの元の格納先をナビゲーションツリーに反映する
                List<string> updatedLocations = new List<string>();
                foreach (CDtRecycleBinItem item in items)
                {
                    CDtDefines.Logger.LogComment(15, "FileRestoreRecycleItems:{0}{1}{2} at {3}", item.OriginalLocation, "/", item.FileLeafName, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                    // Only folders trigger a refresh, and updatedLocations makes sure each
                    // original location is refreshed once. For example, three folders restored to
                    // the same location invoke the delegate a single time. No refresh happens when
                    // no delegate is set.
                    if (DtItemType.FOLDER.Equals(item.ItemType) && this.UpdateNaviObservableCollection != null
                        && !updatedLocations.Contains(item.OriginalLocation))
                    {
                        updatedLocations.Add(item.OriginalLocation);
                        CDtTreeItemViewModel parentTreeItem = this.LogicViewModel.Agent.AddressHelper.GetNodeFromAddress(item.OriginalLocation);
                        if (parentTreeItem != null)
                        {
                            // The delegate goes through Agent.Invoke instead of being called
                            // directly, because it is meant to run on the UI thread. Locations
                            // with no matching tree node are skipped.
                            this.LogicViewModel.Agent.Invoke(this.UpdateNaviObservableCollection, parentTreeItem);
                        }
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // A cancellation exception thrown inside the try is logged and recorded as Cancel,
                // the same result the token check above produces.
                result.Result = DtResultType.Cancel;
            }
            catch (Exception ex)
            {
                this.SetErrorMessage(ex, ref result);
            }
            finally
            {
                e.Result = result;
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", result.Result);
            }
        }
    }
}
