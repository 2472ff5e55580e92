/*
 * Filters duplicate fetch requests for the fax library view. Given a new request,
 * CheckRequestQueue searches the pending request queue, and then the item being fetched right now,
 * for work the new request overlaps. It cancels that work through the cancel delegate and removes
 * it from ReqQueue. Matching runs under a lock on this object, so it cannot interleave with other
 * code that locks the same instance. Header reloads match on directory item and view delegate, and
 * item reloads match on individual items. A rename match also carries the earlier file path over
 * to the new request.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic {

    using System;
    using System.Collections.Generic;

    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// 監視スレッドから呼ばれるデータを管理するクラスです。
    /// </summary>
    /// <typeparam name="T1">Request Queue 格納オブジェクト型</typeparam>
    /// <typeparam name="T2">Response Queue 格納オブジェクト型</typeparam>
    public class CDtFaxLibraryViewMonitorAcquire<T1, T2> : CDtViewMonitorAcquire<T1, T2> {

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="i_acquire">Request Queue 格納オブジェクトから Response Queue に格納するデータを作成するメソッド</param>
        /// <param name="i_setter">Response Queue から、データを取り出し、アイテムをビューに表示するメソッド</param>
        /// <param name="i_cancel">Request Queue 、取得中の格納オブジェクトに対して、キャンセル要求をして、ライブラリの取得を中断するメソッド</param>
        /// <param name="i_logicViewModel" >論理ビュー</param>
        internal CDtFaxLibraryViewMonitorAcquire(AcquireAction i_acquire, SetterAction i_setter, CancelAction i_cancel,CDtLogicViewModel i_logicViewModel)
            : base(i_acquire, i_setter, i_cancel, i_logicViewModel) {
        }

        /// <summary>
        ///     Request Queue 中に、アイテム取得の重複要求がないか確認します。
        /// </summary>
        /// <param name="fi">フォルダアイテム</param>
        public override void CheckRequestQueue(CDtViewMonitorAcquireData fi) {
            bool contains = false;
            bool isRenameInitName = false;

            try {
                if (this.IsDisposed) {
                    // Checked before the null test, so a disposed instance throws even for a null
                    // request, and the finally block still logs the end of the call.
                    throw new ObjectDisposedException(this.ToString());
                }

                if (fi == null) {
                    // A null request is ignored. Only the end log entry is written, because the
                    // start entry comes after this check.
                    return;
                }

                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckRequestQueue"),
                    "UpdateType={0} DataListCount={1}",
                    new object[] { fi.UpdateType, fi.DataList.Count });

                // contains, not findData, tells whether a match was found. findData is read only
                // when contains or the rename flag is set.
                T1 findData = default(T1);
                // The queue scan, the cancel and the removal happen as one step under this lock.
                // The OldFilePath copy and the clearing of CurrentAcquireData below run after the
                // lock is released.
                lock (this) {
                    DtUpdateType updateType = fi.UpdateType;

                    // ヘッダーの再取得の場合はファイル以外の情報であるため、ヘッダーの再取得の場合は、リネームか、ファイル取得かは判定しない
                    if (updateType.Equals(DtUpdateType.GetItemList)) {
                        foreach (T1 o1 in this.ReqQueue) {
                            // Every queued entry is cast to CDtViewMonitorAcquireData, so the
                            // queue is expected to hold only that type.
                            CDtViewMonitorAcquireData reqData = o1 as CDtViewMonitorAcquireData;
                            // This reuses updateType for the queued entry's type. The branch on
                            // the new request's type has already been taken, so overwriting it
                            // does not change which branch runs.
                            updateType = reqData.UpdateType;

                            // 同じアイテムであれば無視
                            if (updateType.Equals(DtUpdateType.GetItemList) &&
                                 fi.SelectedDirectoryItem.Equals(reqData.SelectedDirectoryItem) &&
                                 fi.UpdateViewDelegate.Equals(reqData.UpdateViewDelegate)) {
                                // A header request matches only when all three agree: the queued
                                // entry is also GetItemList, and it targets the same directory
                                // item and the same view delegate.
                                findData = o1;
                                contains = true;
                                break;
                            }
                        }

                        // 見つかった場合は、重複する、渡された値を取得する優先順位をあげる
                        if (contains) {
                            // The duplicate is cancelled first and then dropped from ReqQueue. At
                            // most one entry goes, because the scan stops at the first match.
                            this.m_cancel(findData);
                            this.ReqQueue.Remove(findData);
                        }
                    } else {
                        // For item-level requests, each queued entry is compared in one of four
                        // ways. The choice depends on whether the queued entry and the new request
                        // each carry a DataList of items or stand for a single item.
                        foreach (T1 o1 in this.ReqQueue) {
                            CDtViewMonitorAcquireData reqData = o1 as CDtViewMonitorAcquireData;
                            if (reqData.DataList.Count > 0) {
                                // Collects the queued entry's items that the new request also
                                // lists, so only those items leave the older request. For example,
                                // queued [A,B,C] and new [B,D] leave the queued entry with [A,C],
                                // and contains stays false.
                                IList<CDtViewMonitorAcquireSimpleData> sameSimpleDataList = new List<CDtViewMonitorAcquireSimpleData>();

                                // 再取得要求されているデータ一覧の要素が一つ以上ある場合
                                foreach (CDtViewMonitorAcquireSimpleData reqSimpleData in reqData.DataList) {
                                    // 再取得要求を行うデータ一覧の要素が一つ以上ある場合
                                    if (fi.DataList.Count > 0) {
                                        foreach (CDtViewMonitorAcquireSimpleData wkSimpleData in fi.DataList) {
                                            // 同じ要素の場合
                                            if (wkSimpleData.Equals(reqSimpleData)) {
                                                // 再取得要求されているデータは、後に実行するべき要素のリストに加える
                                                sameSimpleDataList.Add(reqSimpleData);
                                                break;
                                            }
                                        }

                                    // 再取得要求を行うデータ一覧の要素が存在しない場合
                                    } else {
                                        // 単独要素が重複する場合
                                        if (fi.Equals(reqSimpleData)) {
                                            // 渡された値を管理した後、そのデータに対して、先に取得を行うようする
                                            findData = o1;
                                            contains = true;
                                            // This break leaves only the loop over the queued
                                            // entry's items. The outer scan goes on, so a later
                                            // match can replace findData.
                                            break;
                                        }
                                    }
                                }

                                // 同じ要素があった場合、再取得要求を行うデータ一覧から、要素を除去する
                                foreach (CDtViewMonitorAcquireSimpleData removeData in sameSimpleDataList) {
                                    // Removing after the inner loops keeps DataList unchanged
                                    // while it is being enumerated.
                                    reqData.DataList.Remove(removeData);
                                }

                            // 再取得要求を行うデータ一覧の要素が存在しない場合
                            } else {
                                // 再取得要求を行うデータ一覧の要素が一つ以上ある場合
                                if (fi.DataList.Count > 0) {
                                    // A single-item queued entry that equals any item in the new
                                    // request's list counts as a duplicate of the whole entry.
                                    foreach (CDtViewMonitorAcquireSimpleData wkSimpleData in fi.DataList) {
                                        // 同じ要素の場合
                                        if (wkSimpleData.Equals(reqData)) {
                                            // 再取得要求されているデータは、後に実行するべき要素のリストに加える
                                            findData = o1;
                                            contains = true;
                                            // This break exits only the loop over the new
                                            // request's items. The continue that follows moves on
                                            // to the next queued entry, so a later match can again
                                            // replace findData.
                                            break;
                                        }
                                    }

                                    // 次の要求へ
                                    continue;

                                // 再取得要求を行うデータ一覧の要素が存在しない場合
                                } else {
                                    // 単独要素が重複する場合
                                    // 通常名称変更の場合、リネーム前の名前で登録されているものから探します。
                                    if (fi.Equals(reqData)) {
                                        // 渡された値を管理した後、そのデータに対して、先に取得を行うようする
                                        findData = o1;
                                        contains = true;
                                        break;
                                    }

                                    // 通常名称変更の場合、リネーム後の名前で登録されているものから探します。
                                    if (fi.EqualsRename(reqData)) {
                                        // 渡された値を管理した後、そのデータに対して、先に取得を行うようする
                                        findData = o1;
                                        contains = true;
                                        // A match on the renamed name sets the flag, so the
                                        // earlier OldFilePath is carried over once the lock is
                                        // released.
                                        isRenameInitName = true;
                                        break;
                                    }
                                }
                            }
                        }
                        // アイテム取得済キューになかったら、フォルダ位置・ファイル名変更の場合キューを確認します。
                        if (!contains && fi != null &&
                            fi.EqualsRename(this.CurrentAcquireData)) {
                            // 取得中アイテムあり：初期アイテム名持ちであることを確認
                            findData = this.CurrentAcquireData;
                            // Reached only when no queued entry matched. The item being fetched is
                            // then treated like a queued duplicate: it is cancelled, removed and
                            // counted as a rename.
                            contains = true;
                            isRenameInitName = true;
                            this.IsPermittedEnqueueToResQueue = false; // フォルダ変更時のレスポンスを入れない。
                        }

                        // 重複した場合は、渡された値を常に最新にして、要素は管理を終了させる
                        if (contains) {
                            this.m_cancel(findData);
                            this.ReqQueue.Remove(findData);
                        }
                    }
                }
                if (isRenameInitName) {
                    // The cast goes through object because T1 is an unconstrained type parameter
                    // and cannot be cast straight to a class type.
                    CDtViewMonitorAcquireData wkfindData = (CDtViewMonitorAcquireData)(object)findData;
                    // 前回の名前を引き継ぐ。
                    fi.OldFilePath = wkfindData.OldFilePath;
                    // The current acquire slot is cleared even when the rename match came from the
                    // queue rather than from CurrentAcquireData.
                    this.CurrentAcquireData = default(T1);
                }
            } finally {
                // Runs on every exit, including the disposed exception and the null return, and
                // logs whether a duplicate and a rename match were found.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckRequestQueue"),
                    "find={0} renameFind={1}",
                    new object[] { contains, isRenameInitName });
            }
        }

    }
}
