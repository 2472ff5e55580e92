/*
 * Applies an outside layout pass to chosen PDF pages and leaves the originals alone until the pass
 * has run. The target pages are copied to the end of the document, and a caller-supplied callback
 * works on those copies and reports which ones came back modified or blank. The handler then
 * discards the copies it does not need, moves each modified copy in front of its original, and
 * deletes the replaced originals and the blank originals. After that it notifies listeners and
 * registers an undo command. Execute runs these steps in a fixed order, because each step computes
 * page indices from the layout the previous one left. On failure it undoes deletions, then moves,
 * then copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF;
using Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelIF.MergeObjectLayout
{
    /// <summary>
    /// 余白詰め処理ハンドラ.
    /// </summary>
    internal class CDtMergeObjectLayoutHandler
    {
#region 定数

        /// <summary>出力ログファイル内クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtMergeObjectLayoutHandler";

#endregion        

#region 変数

        /// <summary>余白詰め実行データ</summary>
        private Common.CDtMergeObjectLayoutExecuteData m_executeData;

        /// <summary>
        /// ページ操作イベントハンドラ.
        /// </summary>
        private EventHandler<CDtChangeEventArgs> m_changeEventHandler;
        
        /// <summary>本文PDFアクセスクラス</summary>
        private CDtAccessPDF m_originalPDF;

        /// <summary>UndoRedo管理クラス</summary>
        private CDtEditUndoRedoManager m_pDFUndoRedoManager;

        /// <summary>総ページ数</summary>
        private int m_totalPageCount = -1;

#endregion

        /// <summary>コンストラクタ</summary>
        internal CDtMergeObjectLayoutHandler()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_executeData">余白詰め実行データ.</param>
        /// <param name="i_changeEventHandler">ページ操作イベントハンドラ.</param>
        /// <param name="i_originalPDF">PDFアクセスクラス.</param>
        /// <param name="i_pdfUndoRedoManager">PDFアプリケーション側のUndoRedo管理クラス</param>
        internal CDtMergeObjectLayoutHandler(Common.CDtMergeObjectLayoutExecuteData i_executeData
            , EventHandler<CDtChangeEventArgs> i_changeEventHandler
            , CDtAccessPDF i_originalPDF
            , CDtEditUndoRedoManager i_pdfUndoRedoManager)
        {
            // nullチェック
            if (null == i_executeData)
            {
                // 処理を終了します
                throw new ArgumentNullException("i_executeData");
            }

            // nullチェック
            if (null == i_originalPDF)
            {
                // 処理を終了します
                throw new ArgumentNullException("i_originalPDF");
            }

            // nullチェック
            if (null == i_pdfUndoRedoManager)
            {
                // 処理を終了します
                throw new ArgumentNullException("i_pdfUndoRedoManager");
            }

            // リストのnullチェック
            if (null == i_executeData.TargetPageIndexList)
            {
                // パラメーターが不正
                throw new ArgumentException("余白詰め指定ページリスト(※複製元)がnullです"
                    , "i_executeData");
            }

            // リストのnullチェック
            if (null == i_executeData.SkipPageIndexList)
            {
                // パラメーターが不正
                throw new ArgumentException("余白詰め指定から除外するページリスト(※複製元)がnullです"
                    , "i_executeData");
            }

            // 余白詰め本処理実行ハンドラのnullチェック
            if (null == i_executeData.ExecuteMergeLayoutCallback)
            {
                // パラメーターが不正
                throw new ArgumentException("余白詰め本処理実行ハンドラが登録されていません"
                    , "i_executeData");
            }

            // 余白詰め結果通知コールバックのnullチェック
            if (null == i_executeData.MergeLayoutResultCallback)
            {
                // パラメーターが不正
                throw new ArgumentException("余白詰め結果通知コールバックが登録されていません"
                    , "i_executeData");
            }
            
            // 総ページ数の取得
            m_totalPageCount = i_originalPDF.GetPageCount();

            // 与えられた全てのページがPDFのページ数に収まっているかの検証
            foreach (int sourcePageIndex in i_executeData.TargetPageIndexList)
            {
                // Target indices must name existing pages, 0 to m_totalPageCount - 1, so with 10
                // pages the index 10 is rejected. Execute later appends copies starting at
                // m_totalPageCount, so this count is also where the first copy lands.
                if ((0 > sourcePageIndex) 
                    || (m_totalPageCount <= sourcePageIndex))
                {
                    // パラメーターが不正
                    throw new ArgumentOutOfRangeException("i_executeData"
                        , "余白詰め指定ページリスト(※複製元)が範囲外の値を含んでいます");
                }
            }

            // 与えられた全てのページがPDFのページ数に収まっているかの検証
            foreach (int sourcePageIndex in i_executeData.SkipPageIndexList)
            {
                // Skip pages are checked against the same range, but only skip pages that are also
                // targets have any effect, because the skip list handed to the callback is built
                // from the copied targets.
                if ((0 > sourcePageIndex) 
                    || (m_totalPageCount <= sourcePageIndex))
                {
                    // パラメーターが不正
                    throw new ArgumentOutOfRangeException("i_executeData"
                        , "余白詰め指定から除外するページリスト(※複製元)が範囲外の値を含んでいます");
                }
            }

            // パラメータ設定
            m_executeData = i_executeData;
            // The change handler is not null-checked. When it is null, Execute neither raises the
            // change event nor calls MergeLayoutResultCallback.
            m_changeEventHandler = i_changeEventHandler;
            m_originalPDF = i_originalPDF;
            // Construction only validates and stores; the document itself is changed only by
            // Execute.
            m_pDFUndoRedoManager = i_pdfUndoRedoManager;
        }

        /// <summary>
        /// 余白詰め処理実行メソッド.
        /// </summary>
        internal void Execute()
        {

            // 任意指定ページは「複製元・本処理を行うページ」であり、「複製先・処理結果反映した対象ページ」ではない
            // 余白詰め処理が最後まで実行されたときは、移動等により複製先の対象ページが変化する
            // Undo/Redo処理を確実に行うために本処理で発生したPDFオブジェクトの変化情報は一時的に保持しておき、Undo/Redo情報を作成しておく必要がある
            // 特にページの移動は最後に行い、Redo情報はUndoの情報を基に作成する（Redoが必ず逆順で行われるため）

            // 対象ページの複製情報を一時保持
            IDictionary<int, int> copiedPagesInfo = new Dictionary<int, int>();

            // 余白詰め後のページ移動情報を一時保持
            IDictionary<int, int> movedPagesInfo = new Dictionary<int, int>();

            // 余白削除により削除されたページ情報を一時保持
            IList<CDtNumberIndexPair> deletedPagesInfo = new List<CDtNumberIndexPair>();
            
            // 余白詰めPDFの処理回転先対象ページと修正結果・白紙ページを再計算した情報
            CDtRevisedMergeInfo revisedResult = null;

            // 引数の範囲チェック、ページ処理で起こる可能性のある予期している例外はcatch文で処理して、
            // 処理中に予定されていない例外が発生した場合のロールバック処理は本catchで行う
            try
            {

                // 指定ページの複製
                copiedPagesInfo = duplicateTargetPages(m_executeData.TargetPageIndexList
                    , m_totalPageCount);

                // 指定ページに対して除外ページの指定がされていた場合
                List<int> destSkipPageIndexList = new List<int>(calculateDestinationSkipPageIndexList(copiedPagesInfo
                                                                    , m_executeData.SkipPageIndexList)); 

                // 並べ替えがされていない場合は、並べ替え
                List<int> destTargetPageIndexList = copiedPagesInfo.Values.ToList();
                // The callback receives copy indices in ascending order. Copies are made in
                // ascending source order, so the k-th entry here is the copy of the k-th smallest
                // target page.
                destTargetPageIndexList.Sort();
                destSkipPageIndexList.Sort();

                // 呼び出し元のコールバックを呼び出して余白詰めを行う
                Common.CDtMergeObjectLayoutResult result 
                        = m_executeData.ExecuteMergeLayoutCallback(destTargetPageIndexList, destSkipPageIndexList);

                // 余白詰めコールバックの結果が不正がないかチェック
                checkMergeLayoutResult(result);

                // UndoRedo用の削除ページ情報
                IList<CDtNumberIndexPair> deleteInvisiblePagesUndoRedoInfoWork 
                            = new List<CDtNumberIndexPair>(); // 削除ページのUndoRedo用情報

                // 結果に基づく白紙・修正ページの削除及び、ロールバック情報の生成
                revisedResult = controlTerminatePages(result
                                                    , m_executeData.CancellationToken
                                                    , copiedPagesInfo);
            
                // キャンセルされているかのチェック
                checkCancelReceived(m_executeData.CancellationToken);

                // 余白詰めされたページを移動
                movedPagesInfo = moveEditedPages(revisedResult);
            
                // ページ移動に特化した情報Undo・Redo用ロールバック情報の生成
                IList<CDtNumberIndexPair> movePageUndoRedoInfo = calculateMovePagesUndoRedoInfo(movedPagesInfo.Values.ToList());

                // キャンセルされているかのチェック
                checkCancelReceived(m_executeData.CancellationToken);
            
                // Undo操作時に一度に最後に複製したページから順に修正ページ，最初に複製したページ順に削除を行うとずれるので事前に逆順に補正している
                // 消去が必要なページの情報抽出
                deleteInvisiblePagesUndoRedoInfoWork = calculateDeletePagesUndoRedoInfo(revisedResult, movedPagesInfo);
                // Deletion runs only after the move record exists, because both the original-page
                // and leftover-copy deletion lists are derived from movedPagesInfo. If
                // deleteUnnecessaryPages fails, it reinserts its own deletions before rethrowing,
                // so deletedPagesInfo stays empty here and the catch below only has moves and
                // copies left to undo.
                deletedPagesInfo = deleteUnnecessaryPages(revisedResult, movedPagesInfo);

                // ページ操作処理完成通知
                if(null != m_changeEventHandler)
                {
                    // ページ操作完成通知用パラメーターの作成
                    CDtChangeEventArgs uiEventArgs = makeChangeEventArgs(m_executeData.CancellationToken, revisedResult);

                    // ページ操作を通知するハンドラを実行する
                    m_changeEventHandler(this, uiEventArgs);

                    // 余白詰め結果通知を実行
                    m_executeData.MergeLayoutResultCallback(uiEventArgs);
                }

                // キャンセルされているかのチェック
                checkCancelReceived(m_executeData.CancellationToken);

                // UndoRedo情報を作成しリストにいれる
                CDtMergeObjectLayoutPDFUndoRedoCommand pDFUndoRedoCommand
                                    = new CDtMergeObjectLayoutPDFUndoRedoCommand(movePageUndoRedoInfo
                                                                                , deleteInvisiblePagesUndoRedoInfoWork
                                                                                , m_originalPDF);

                // The undo command is registered only after every step, including the last
                // cancellation check, has passed. A cancellation at any earlier point leaves
                // nothing in the undo history.
                m_pDFUndoRedoManager.AddUndoCommand(pDFUndoRedoCommand);
            }
            catch (System.OutOfMemoryException ex)
            {
                // Out-of-memory errors are logged and rethrown with no rollback attempt, so the
                // document keeps whatever state it had reached.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                // The rollbacks in this class raise this exception when they fail, so no second
                // rollback is attempted.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                // A cancellation is expected and is logged as information, while any other
                // exception is logged as an error. Both then go through the same rollback.
                CDtCommandCanceledException canceledEx = ex as CDtCommandCanceledException;
                if(null != canceledEx)
                {
                    CDtDefines.LOGGER.LogInformation("CDtCommandCanceledException:{0}", canceledEx.Message);
                }
                else
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                }


                // 対象ページの削除
                try
                {
                    // 削除したページを復元
                    rollbackDeletePages(deletedPagesInfo);

                    // 移動したページを復元
                    rollbackMovePages(movedPagesInfo);

                    // 複製したページを削除
                    IDictionary<int, int> destPageIndexList;
                    // Once copies were terminated, the remaining copies have moved down and the
                    // terminated ones carry -1, so the recalculated table gives their current
                    // indices. Otherwise copiedPagesInfo holds the copies' current indices, since
                    // controlTerminatePages updates it when it fails after terminating copies.
                    // If duplication itself failed, copiedPagesInfo is still the empty dictionary,
                    // because that method removed its own copies.
                    if(null != revisedResult)
                    {
                        destPageIndexList = revisedResult.TargetPageIndexTable;
                    }
                    else
                    {
                        destPageIndexList = copiedPagesInfo;
                    }
                    // rollbackDuplicatePages skips -1 entries, so copies that were already
                    // terminated are not deleted a second time.
                    rollbackDuplicatePages(destPageIndexList.Values.ToList());
                }
                catch (System.OutOfMemoryException)
                {
                    throw;
                }
                catch(Exception)
                {
                    // Any rollback failure other than out-of-memory becomes
                    // CDtRestoreImpossibleException, which replaces the exception that started the
                    // rollback.
                    throw new CDtRestoreImpossibleException("DPM"
                        , 999);
                }

                // When the rollback succeeds, the original exception, cancellation included, is
                // rethrown with its stack trace intact.
                throw;

            }
        }

        /// <summary>
        /// 指定ページを複製する.
        /// </summary>
        /// <param name="i_sourceTargetPageIndexList">複製元ページリスト.</param>
        /// <param name="i_totalPageCount">総ページ数.</param>
        /// <returns>複製先ページリスト.</returns>
        private IDictionary<int, int> duplicateTargetPages(IList<int> i_sourceTargetPageIndexList
            , int i_totalPageCount)
        {
            // 余白詰めを行うページを複製する
            IDictionary<int, int> destPageIndexTable = new Dictionary<int, int>();

            // Copies are appended after the last original page, so the originals keep their
            // indices while copying is under way. With 10 pages and targets {7, 2}, page 2 is
            // copied to 10 and page 7 to 11, giving the table {2:10, 7:11}, with source indices as
            // keys and copy indices as values.
            try
            {
                // 余白詰め対象のページを小さい順にリストに取得
                List<int> sourcePageIndexList = new List<int>(i_sourceTargetPageIndexList);
                // Sorting a copy of the list leaves the caller's list unchanged and makes copy
                // indices rise with source indices, so ordering the table by key or by value gives
                // the same sequence.
                sourcePageIndexList.Sort();

                // 余白詰めを行なうページを優先して後ろにページを複製する
                int copyPageCount = 0;

                foreach (int sourcePageIndex in sourcePageIndexList)
                {
                    // 余白詰めを行なうページを後ろから追加する
                    // 一時ページを後ろに複製
                    m_originalPDF.CopyPage(sourcePageIndex, i_totalPageCount + copyPageCount);

                    // 処理対象ページ;複製ページリストを作成
                    destPageIndexTable.Add(sourcePageIndex, i_totalPageCount + copyPageCount);

                    // ページをコピーした分だけ対象ページのPDFにおけるごとのずれがでる
                    copyPageCount++;
                }
            }
            catch
            {
                // Only the copies already recorded in the table are removed, highest index first.
                try
                {
                    // 対象ページの削除
                    rollbackDuplicatePages(destPageIndexTable.Values.ToList());
                }
                catch (System.OutOfMemoryException)
                {
                    throw;
                }
                catch (CDtRestoreImpossibleException)
                {
                    throw;
                }
                catch (Exception)
                {
                    // A failed cleanup becomes CDtRestoreImpossibleException, while out-of-memory
                    // and an already raised restore-impossible error pass through unchanged; the
                    // move and delete steps below handle their cleanups the same way.
                    throw new CDtRestoreImpossibleException("DPM"
                        , 999);
                }

                // After a successful cleanup the original exception propagates. Execute's
                // copiedPagesInfo is then still the empty dictionary, so it has no copies to
                // delete.
                throw;
            }

            // This table is the basis for every later index calculation in Execute.
            return destPageIndexTable;
        }

        /// <summary>
        /// コピー先のページの除外ページの配列を取得する.
        /// </summary>
        /// <param name="i_targetPageIndexTable">指定ページのテーブル.</param>
        /// <param name="i_sourceSkipPageIndexList">コピー元の除外ページのインデックスリスト.</param>
        /// <returns>コピー先の総ページ数のうち、余白詰めの処理から除外されたページのリスト.</returns>
        private static IList<int> calculateDestinationSkipPageIndexList(IDictionary<int, int> i_targetPageIndexTable
                                                                    , IList<int> i_sourceSkipPageIndexList)
        {
            // コピー先のページの除外ページの配列を取得する
            IList<int> destSkipPageList = new List<int>();

            // コピー元の指定ページと除外ページ配列を評価
            foreach (int targetPageIndex in i_targetPageIndexTable.Keys)
            {
                // 処理対象ページ=除外ページ指定ありの場合はさらに追加指定を行う
                if(i_sourceSkipPageIndexList.Contains(targetPageIndex))
                {
                    // 指定除外ページリストに対応する複製したページ番号を変えす
                    destSkipPageList.Add(i_targetPageIndexTable[targetPageIndex]);
                }
            }

            // コピー元の除外ページ配列に対応する配列を戻す
            return destSkipPageList;
        }

        /// <summary>
        /// 余白詰め後修正対象・本削除対象のページのPDFオブジェクトを削除.
        /// </summary>
        /// <param name="i_result">余白詰め結果.</param>
        /// <param name="i_cancelToken">中断要求情報.</param>
        /// <param name="i_targetPageIndexTable">コピー前対象ページ（*1）と処理対象ページ、余白詰め本処理後の余白詰め結果により白紙ページ・修正ページと判定されているページが含まれる.</param>
        /// <returns>修正ページ-[余白詰め結果;顧客確認後の処理結果による修正ページ],白紙ページ-[余白詰め結果;顧客確認後の処理結果により白紙_本削除対象と変化する]の対応表.</returns>
        /// <remarked>(*1)余白詰めの本来の目的はあるページの修正(端寄せ・画面分割・シフト等)である. PDF本例外の処理フローは以下　※まだ稼動前仕様であり難易度-空白判定の緩和はおこらないものとする
        ///   ・空白ページに対して以下の処理を行うとき、再度・同処理を行うとき、余白詰めの本来の目的として対象問わずページの微修正がある
        ///   １．空白ページの削除
        ///   ２．余白詰め処理（空白ページの修正ですらない）
        ///   ３．インインク除去（画像化・再度空白判定）
        ///   ４．端寄せ・画面分割・シフト等、ページ修正（便宜上プログラム内空白ページが発生することが有る）
        ///   本処理の目的は最終的に「余白の詰められたページ」と「似非空白ページ」から→「空白のページ」を除去することを行いたいわけである
        ///   　従来しらみ潰し的に空白ページを検索・探索して削除⇒余白詰め処理⇒再度本処理を行うとその形状ごとで大量にキャッシュが発生して、
        ///     非効率であったためにすべて徒労した修正ページを作成しては捨てていたので重くなっていた.
        ///   そのため、空白化判定を改善し、不毛なページの修正・再クロス判定処理を最小限に抑えることで余白詰めの重さは解消する等の目的で行う
        /// </remarked>
        private CDtRevisedMergeInfo controlTerminatePages(CDtMergeObjectLayoutResult i_result
                , CancellationToken i_cancelToken
                , IDictionary<int, int> i_targetPageIndexTable)
        {
            // 1:余白詰め結果に基づいて削除ページリスト
            // 2:余白詰め結果から削除ページを除外したもの
            // 3:余白詰め結果から削除ページを除外して白紙ページから削除ページを除外
            // 4:余白詰め結果から削除ページを除外して修正ページから削除ページを除外

            // 余白詰め結果に基づいて削除ページリスト
            CDtRevisedMergeInfo revisedResult = null;
            // 本削除を行った処理対象ページ
            IList<int> terminatedPageIndexList = new List<int>();
            // 例外発生時にロールバック情報を作成済みか
            bool isCompleteSucceeded = false;

            // 非正常、又は致命的な例外が発生した場合は処理を終了して例外を投げる
            try
            {
                // Copies are checked from the highest index down. calculateRevisedMergeInfo treats
                // each terminated page as shifting later copies down by one, so working from the
                // end keeps the index of every copy still to be checked valid. Cancellation is
                // checked before any page is touched.
                checkCancelReceived(i_cancelToken);
                
                // 白紙ページと修正ページの再計算
                // 処理対象ページの複製先のページ番号順にソート(降順)
                foreach (KeyValuePair<int, int> targetPage in i_targetPageIndexTable.OrderByDescending(p => p.Value))
                {
                    // 本削除処理を行うか判定、行う場合はリストに追加する
                    if(terminateUnnecessaryPage(i_result, targetPage.Value))
                    {
                        // 本削除が行われたページは処理済み
                        terminatedPageIndexList.Add(targetPage.Value);
                    }
                }
            }
            catch
            {
                // 一部でも本削除を行った場合はロールバック情報を作成する
                revisedResult = calculateRevisedMergeInfo(i_result
                                                        , i_targetPageIndexTable
                                                        , terminatedPageIndexList);
                // On failure, the revised indices are written back into the caller's table.
                // Execute's rollback uses that table when revisedResult is null, so it deletes
                // copies at their current positions and skips the terminated ones, which are
                // marked -1.
                foreach (KeyValuePair<int, int> revisedPage in revisedResult.TargetPageIndexTable)
                {
                    i_targetPageIndexTable[revisedPage.Key] = revisedPage.Value;
                }
                // Setting the flag stops the finally block from computing the result again. On
                // this path revisedResult is never returned, because the exception propagates.
                isCompleteSucceeded = true;
                throw;
            }
            finally
            {
                // On the normal path the revised information is built here, after every
                // termination has been done.
                if(!isCompleteSucceeded)
                {
                    // 一部でも本削除を行った場合はロールバック情報を作成する
                    revisedResult = calculateRevisedMergeInfo(i_result
                                                            , i_targetPageIndexTable
                                                            , terminatedPageIndexList);
                }
            }

            return revisedResult;
        }
        
        /// <summary>
        /// 余白詰め後破棄対象のページのPDFオブジェクトを本削除するかどうか判定.
        /// </summary>
        /// <param name="i_result">余白詰め処理結果.</param>
        /// <param name="i_destTargetPageIndex">目的余白詰め対象 ※複製先のページ番号.</param>
        /// <returns>本削除処理を行った結果 true:実施した false:実施以外.</returns>
        private bool terminateUnnecessaryPage(CDtMergeObjectLayoutResult i_result, int i_destTargetPageIndex)
        {
            // A copy is terminated when the callback reports it blank, or when it is missing from
            // ModifiedPages, so a copy listed as both modified and blank is terminated too. After
            // a full pass, the only copies left are those that are modified and not blank.
            bool isTerminated = false;

            // 以下を本削除対象とする
            // ・白紙ページ
            // ・余白詰め結果のブロック情報に修正が加わっていないページ
            if(i_result.BlankPages.Contains(i_destTargetPageIndex)
                || (false == i_result.ModifiedPages.Contains(i_destTargetPageIndex)))
            {
                // 指定ページのPDFオブジェクトを削除
                m_originalPDF.TerminatePage(i_destTargetPageIndex);

                isTerminated = true;
            }

            return isTerminated;
        }

        /// <summary>
        /// 余白詰め本処理後、修正ページ、空白ページ等を再計算する, ロールバック情報を作成する.
        /// </summary>
        /// <param name="i_result">余白詰め結果/削除ページリスト.</param>
        /// <param name="i_targetPageIndexTable">コピー前対象ページ（*1）と処理対象ページ、余白詰め本処理後の余白詰め結果により白紙ページ・修正ページと判定されているページが含まれる.</param>
        /// <param name="i_terminatedPageIndexList">本削除を実施した処理対象ページリスト.</param>
        /// <returns>余白詰めPDFの処理回転先対象ページと修正結果・白紙ページを再計算した情報.</returns>
        private static CDtRevisedMergeInfo calculateRevisedMergeInfo(CDtMergeObjectLayoutResult i_result
                                            , IDictionary<int, int> i_targetPageIndexTable
                                            , IList<int> i_terminatedPageIndexList)
        {
            // 余白詰めPDFの処理回転先対象ページと余白詰め結果.削除ページ/修正ページリスト/白紙ページリストを再計算した情報
            // 1:本削除を行ったページを算出(本削除のロールバック用のページを求めるための参照用情報)
            //             A:本削除を行ったページのロールバック用のページを複製したテーブルを作成する
            // 2:本削除された処理対象ページをずらした後の対象ページ;修正ページ;白紙ページに差し替える
            //             A:ロールバック情報の作成
            //                 a3:修正ページ(ロールバック)
            //                 a4:白紙ページ(ロールバック)
            //             B:修正ページ情報の作成
            //             C:白紙ページ情報の作成 

            // 処理対象ページ;余白詰め後白紙修正ページ
            IDictionary<int, int> destAllPageIndexTable = new Dictionary<int, int>();
            // 処理対象ページ;余白詰め後修正ページ
            IDictionary<int, int> destModifiedPages = new Dictionary<int, int>();
            // 処理対象ページ;余白詰め後白紙ページ
            IDictionary<int, int> destBlankPages = new Dictionary<int, int>();
            
            // 本削除されインデックスがずれる前の対象ページの計算
            // 処理対象ページに関してインデックスがずれる前の処理;複製先の対象ページ番号と本来は対応していない
            // 　→余白詰め結果.[修正ページ,白紙ページ]の判定に基づくため
            // 1、本来の対象ページ番号の一覧（元はコピー前のページ番号だたので：いつもコピー前に戻せば矯正終了）
            // 2、本削除を行っているため、見かけ上のページ番号がずれる
            //   　→処理対象を本来の処理対象ページの配置に差し替える
            // 処理対象ページと差し替え後の配置を辞書化したテーブル
            IOrderedEnumerable<KeyValuePair<int, int>> targetPages = i_targetPageIndexTable.OrderBy(p => p.Value);
            // Walks the copies in ascending copy index and maps each source page to its copy's
            // index after terminations. A terminated copy gets -1, and each surviving copy moves
            // down by the number of terminated copies before it. With table {2:10, 5:11, 7:12},
            // ModifiedPages {10, 12} and copy 11 terminated, the results are all {2:10, 5:-1,
            // 7:11}, modified {2:10, 7:11} and blank {}.
            int deleteShiftCount = 0;
            // 差し替え後のページ番号(本削除済みは-1)
            int deleteTerminatePage = 0; 
            
            foreach(KeyValuePair<int, int> targetPage in targetPages)
            {
                // Membership is tested against copy indices as they were before any termination,
                // which is what terminatedPageIndexList holds.
                if(i_terminatedPageIndexList.Contains(targetPage.Value))
                {
                    // 処理が終わったのでリセット
                    deleteTerminatePage = -1;

                    deleteShiftCount++;
                }
                else
                {
                    deleteTerminatePage = targetPage.Value - deleteShiftCount;
                }

                // ModifiedPages and BlankPages from the callback hold copy indices from before
                // termination, so they are matched against targetPage.Value, and the stored value
                // is the revised index. Blank copies are terminated in controlTerminatePages, so
                // on the normal path every blank entry carries -1.
                if(i_result.ModifiedPages.Contains(targetPage.Value))
                {
                    destModifiedPages.Add(targetPage.Key, deleteTerminatePage);
                }

                if(i_result.BlankPages.Contains(targetPage.Value))
                {
                    destBlankPages.Add(targetPage.Key, deleteTerminatePage);
                }

                // Every target page appears in the full table, including pages that are neither
                // modified nor blank.
                destAllPageIndexTable.Add(targetPage.Key, deleteTerminatePage);
            }

            return new CDtRevisedMergeInfo(destAllPageIndexTable, destModifiedPages, destBlankPages);
        }

        /// <summary>
        /// 余白詰め後の編集結果のページを移動.
        /// </summary>
        /// <param name="i_revisedResult">余白詰めPDFの処理回転先対象ページと修正結果・白紙ページを再計算した情報.</param>
        /// <returns>複製したページ(Key)と移動後の移動後ページ(Value)の辞書.</returns>
        /// <remarks>
        ///     Key : 複製したページ
        ///     Value : 移動後ページ
        /// </remarks>
        private IDictionary<int, int> moveEditedPages(CDtRevisedMergeInfo i_revisedResult)
        {
            // Each surviving modified copy is moved to its source page's index, highest copy index
            // first. The map named blankPages actually holds the copies to move, as current copy
            // index to source index. A modified pair that is also present in BlankPages is left
            // out.
            IDictionary<int, int> movedPageIndexTable = new Dictionary<int, int>();

            try
            {
                IOrderedEnumerable<KeyValuePair<int, int>> modifiedPages = i_revisedResult.ModifiedPages.OrderByDescending(p => p.Value);
                IDictionary<int, int> blankPages = new Dictionary<int, int>();

                // 余白詰めを行なった処理対象ページ,対応するテーブルを降順で評価
                foreach (KeyValuePair<int, int> revisedPage in modifiedPages)
                {
                    // 処理対象ページ一覧から修正ページの本削除対象ページを除外して未処理の
                    // ※白紙ページ・処理対象ページを問わず本来であれば移動対象のはず < 処理のフローチャートを参照
                    if (!i_revisedResult.BlankPages.Contains(revisedPage))
                    {
                        // 移動先 = 白紙ページ以外
                        // 後ろから移動するため対象ページのベース存在番号を移動させる
                        blankPages.Add(revisedPage.Value, revisedPage.Key);
                    }
                }

                // 複製ページのページ移動を行う
                int pageShiftCount = 0;
                // The keys were added in descending copy order. Each move inserts a page below
                // every copy not yet moved and pushes those copies up by one, so pageShiftCount is
                // added to the stored index. With {2:10, 7:11}, copy 11 is moved to 7, which
                // pushes copy 10 to 11, and the next move then takes 10 + 1 = 11 to 2.
                foreach (int destTargetPageIndex in blankPages.Keys)
                {
                    // 複製ページを移動
                    IList<int> movePageInfo = m_originalPDF.MovePages(new List<int>(){destTargetPageIndex + pageShiftCount}
                                                                    , blankPages[destTargetPageIndex]);

                    // 途中で処理が終了しないため移動先の複製ページはあるはず
                    if(null != movePageInfo)
                    {
                        // The key is the copy's index before the move, and the value is what
                        // MovePages returned at that moment. Later moves to lower indices can push
                        // this page further up, which calculateMovePagesUndoRedoInfo and
                        // rollbackMovePages correct for by counting.
                        movedPageIndexTable.Add(destTargetPageIndex, movePageInfo[0]);

                        // Only moves that returned a result add to the shift.
                        pageShiftCount++;
                    }
                }
            }
            catch
            {
                // Moves already recorded are reversed before the error propagates. Execute then
                // still holds an empty movedPagesInfo, and only copies remain for it to remove.
                try
                {
                    // 移動したページの復元
                    rollbackMovePages(movedPageIndexTable);
                }
                catch (System.OutOfMemoryException)
                {
                    throw;
                }
                catch (CDtRestoreImpossibleException)
                {
                    throw;
                }
                catch(Exception)
                {
                    throw new CDtRestoreImpossibleException("DPM"
                        , 999);
                }

                // With the moves undone, the original exception propagates.
                throw;
            }

            return movedPageIndexTable;
        }
        
        /// <summary>
        /// ロールバック用の移動したページ情報の作成.
        /// </summary>
        /// <param name="i_movePageResult">ページの移動結果.</param>
        /// <returns>移動したページのロールバック用の移動情報.</returns>
        private IList<CDtNumberIndexPair> calculateMovePagesUndoRedoInfo(IList<int> i_movePageResult)
        {
            // 余白詰め結果によるページ移動

            // 戻り値
            IList<CDtNumberIndexPair> movePageUndoRedoInfoWork = new List<CDtNumberIndexPair>();

            // 余白詰め結果で移動したページ情報のソート
            List<int> movedPageList = new List<int>(i_movePageResult);

            // Recorded move results are sorted ascending, and the i-th one, counting from 0, is
            // raised by i, because each later move landed lower and pushed it up once. With
            // recorded {11:7, 10:2}, the pages actually sit at 2 and 8, which is what 2 + 0 and 7
            // + 1 give. Each entry pairs that index with its document number.
            movedPageList.Sort();

            // ドキュメント番号情報に戻す
            int revertCount = 0;

            foreach (int revisedPageIndex in movedPageList)
            {
                // 1.ロールバック用の移動ページ情報の作成
                movePageUndoRedoInfoWork.Add(new CDtNumberIndexPair(m_originalPDF.ConvertToDocumentNumber(revisedPageIndex + revertCount)
                                                             , revisedPageIndex + revertCount));
                revertCount++;
            }

            return movePageUndoRedoInfoWork;
        }

        /// <summary>
        /// UndoRedo用の削除情報を計算する.
        /// </summary>
        /// <param name="i_revisedResult">余白詰めPDFの処理回転先対象ページと修正結果・白紙ページを再計算した情報.</param>
        /// <param name="i_movePageIndexTable">移動したページ情報.</param>
        /// <returns>UndoRedo用の削除情報.</returns>
        /// <remarks>
        /// 失敗時の処理は、呼び出し側のとこで1ページずつページ削除処理をキャンセルを渡しながら行うのでこのメソッドではロールバック処理は行わない
        /// 戻り値
        ///     1. Element 1...n ; 作り終えて空になっているページの情報
        /// </remarks>
        private IList<CDtNumberIndexPair> calculateDeletePagesUndoRedoInfo(CDtRevisedMergeInfo i_revisedResult
                            , IDictionary<int, int> i_movePageIndexTable)
        {
            // 戻り値
            IList<CDtNumberIndexPair> deleteVisiblePagesUndoRedoInfoWork = new List<CDtNumberIndexPair>();

            // 削除情報の抽出
            IList<int> deletePageList = calculateDeleteVisiblePagesInfo(i_revisedResult
                                                                    , i_movePageIndexTable);

            // Execute calls this before deleteUnnecessaryPages, so each document number is read
            // while the page is still in place. The list covers the replaced and blank originals
            // but not leftover copies.
            if(null != deletePageList)
            {
                // ドキュメント番号情報に戻す
                foreach (int deletePageIndex in deletePageList)
                {
                    // 1.UndoRedo用の余白削除情報を作成
                    deleteVisiblePagesUndoRedoInfoWork.Add(new CDtNumberIndexPair(m_originalPDF.ConvertToDocumentNumber(deletePageIndex)
                                                                    , deletePageIndex));
                }
            }

            return deleteVisiblePagesUndoRedoInfoWork;
        }
        
        /// <summary>
        /// UndoRedo用の削除情報を計算する.
        /// </summary>
        /// <param name="i_revisedResult">余白詰めPDFの処理回転先対象ページと修正結果・白紙ページを再計算した情報.</param>
        /// <param name="i_movePageIndexTable">移動したページ情報.</param>
        /// <returns>UndoRedo用の削除情報.</returns>
        private static IList<int> calculateDeleteVisiblePagesInfo(CDtRevisedMergeInfo i_revisedResult
                            , IDictionary<int, int> i_movePageIndexTable)
        {
            // 戻り値
            IList<int> deletePageList = new List<int>();

            // Key, 処理対象ページ
            IOrderedEnumerable<KeyValuePair<int, int>> destAllPages = i_revisedResult.TargetPageIndexTable.OrderBy(p => p.Key);

            // 本削除を行っていないときの削除をごまかして、本来の余白詰めを行った修正ページを削除して最後に本来の削除を行うための配列
            int deletePageCount = 0;

            // Walks source pages in ascending order. Each recorded move result equal to a source
            // index up to the current one counts as a page inserted in front, so the original now
            // sits that many places higher. With {2:10, 7:11} both modified and recorded moves {7,
            // 2}, the originals are found at 3 and 9.
            foreach(KeyValuePair<int, int> destTargetPage in destAllPages)
            {
                if(i_movePageIndexTable.Values.Contains(destTargetPage.Key))
                {
                    // iWD2のロールバック情報に含まれる移動を一緒に取り消すことで、削除がごまかされる
                    deletePageCount++;
                }

                // 削除の対象が白紙ページか修正ページ
                if(i_revisedResult.BlankPages.Contains(destTargetPage)
                    || i_revisedResult.ModifiedPages.Contains(destTargetPage))
                {
                    // ごまかして移動したページに関しての位置をずらす
                    deletePageList.Add(destTargetPage.Key + deletePageCount);
                }
            }

            // Originals whose pair matches a modified or blank entry on both key and revised index
            // are listed. Blank originals match because their pair carries -1 in both tables.
            return deletePageList;
        }

        /// <summary>
        /// 移動したページ番号情報を元に、後ろから削除を行う.
        /// </summary>
        /// <param name="i_revisedResult">余白詰めPDFの処理回転先対象ページと修正結果・白紙ページを再計算した情報.</param>
        /// <param name="i_movePageIndexTable">移動したページ情報.</param>
        /// <returns>削除したページのPDF Model(ロールバック用の削除情報).</returns>
        private IList<CDtNumberIndexPair> deleteUnnecessaryPages(CDtRevisedMergeInfo i_revisedResult
                                                            , IDictionary<int, int> i_movePageIndexTable)
        {
            // 戻り値
            IList<CDtNumberIndexPair> deletePageInfo = new List<CDtNumberIndexPair>();

            // ページの削除
            // 1.削除情報の抽出
            // 1.1 目に見える削除情報
            IList<int> deleteVisiblePagesInfo = calculateDeleteVisiblePagesInfo(i_revisedResult
                                                                            , i_movePageIndexTable);
            
            // 1.2 見えない削除情報
            IList<int> deleteInvisiblePagesInfo = calculateDeleteInvisiblePagesInfo(i_revisedResult.TargetPageIndexTable
                                                                                , i_movePageIndexTable);

            // The two lists are merged and deleted from the highest index down, so a deletion
            // never shifts a page still waiting to be deleted. Each document number is read before
            // its page is deleted, and the pair is kept so rollbackDeletePages can reinsert it.
            try
            {
                //　余白詰め実行
                if((null != deleteVisiblePagesInfo)
                    && (null != deleteInvisiblePagesInfo))
                {
                    // 余白詰め結果で破棄したページは移動した際の対象ページがすでに１度削除されて後ろへ移動してきている
                    List<int> targetArray = new List<int>(deleteVisiblePagesInfo);

                    // 見えない削除情報を追加
                    targetArray.AddRange(deleteInvisiblePagesInfo);

                    // ページ位置が後ろに行くほど操作対象ページが変更になるため降順to消去対象が数を減らす原因分の後ろに名る
                    targetArray.Sort();
                    targetArray.Reverse();

                    foreach (int deletePageIndex in targetArray)
                    {
                        // 1.UndoRedo用の余白削除情報を作成
                        CDtNumberIndexPair deletePageNumberIndexPair
                            = new CDtNumberIndexPair(m_originalPDF.ConvertToDocumentNumber(deletePageIndex)
                                , deletePageIndex);
                    
                        // 2.対象ページの削除
                        m_originalPDF.DeletePage(deletePageIndex);

                        // 3.保存用リストに追加
                        deletePageInfo.Add(deletePageNumberIndexPair);
                    }
                }
            }
            catch
            {
                // Pages deleted so far are reinserted before the error propagates.
                try
                {
                    // 削除したページの復元
                    rollbackDeletePages(deletePageInfo);
                }
                catch (System.OutOfMemoryException)
                {
                    throw;
                }
                catch (CDtRestoreImpossibleException)
                {
                    throw;
                }
                catch(Exception)
                {
                    throw new CDtRestoreImpossibleException("DPM"
                        , 999);
                }

                throw;
            }

            // The pairs are in deletion order, highest index first; rollbackDeletePages walks them
            // in reverse.
            return deletePageInfo;
        }

        /// <summary>
        /// オリジナルページから余白詰めページへ変換した際に削除してしまったページを見えない削除情報として計算する.
        /// </summary>
        /// <param name="i_targetPageIndexTable">処理対象ページテーブル.</param>
        /// <param name="i_movePageIndexTable">移動したページ情報.</param>
        /// <returns>UndoRedo用の削除情報.</returns>
        private static IList<int> calculateDeleteInvisiblePagesInfo(IDictionary<int, int> i_targetPageIndexTable
                            , IDictionary<int, int> i_movePageIndexTable)
        {
            // 戻り値
            IList<int> destBlankPageIndexList = new List<int>();
            
            // 修正結果に従って余白判定
            // 戻り値を取得する
            // オリジナルページのページ番号で降順算
            // キーがオリジナルページのページかつ値が修正結果・白紙ページリストに含まれていない場合は削除対象とみなす
            IOrderedEnumerable<KeyValuePair<int, int>> sourceInvisibleDestPages 
                = i_targetPageIndexTable.Where(p => -1 != p.Value)
                                        .ToDictionary(p => p.Key, p => p.Value)
                                        .OrderByDescending(p => p.Value);

            // 移動する前のページが消えるのでずらしておく必要が行おる
            // 前までに移動した行く数分、本来の削除対象ページはシフトしていると判断できる
            // →iWD2でUndo情報が一緒に取り消された分だけ多くずれている事にできるのでそつ分だけかさ増してごまかすことで解決
            int deletePageShiftCount = 0;

            // Lists the copies that were neither terminated (the -1 entries are filtered out) nor
            // moved, so they can be deleted from the end of the document. They are visited from
            // the highest revised copy index down. Each moved copy met on the way is counted, and
            // that count is added to every unmoved copy that follows.
            foreach(KeyValuePair<int, int> destInvisiblePage in sourceInvisibleDestPages)
            {
                //  ・本削除を行っていないとき、移動したページはずれているために、
                //    　当情報ページ以前に削除がされていない対象ページ=ずれている分だけ先へ要ばして
                //     置く必要が有る.
                if(i_movePageIndexTable.Keys.Contains(destInvisiblePage.Value))
                {
                    // iWD2のロールバック情報に含まれる移動を一緒に取り消すことで、削除がごまかされる
                    deletePageShiftCount++;
                }
                else
                {
                    // 処理対象ページを逆算する
                    destBlankPageIndexList.Add(destInvisiblePage.Value + deletePageShiftCount);
                }
            }

            // On the normal path every surviving copy is modified and not blank, so it was moved,
            // and this list is empty unless a MovePages call returned null.
            return destBlankPageIndexList;
        }

        /// <summary>
        /// ページ操作用イベント引数の作成.
        /// </summary>
        /// <param name="i_cancelToken">中断要求情報.</param>
        /// <param name="i_revisedResult">余白詰めPDFの処理回転先対象ページと修正結果・白紙ページを再計算した情報.</param>
        /// <returns>ページ操作用イベント引数.</returns>
        private static CDtChangeEventArgs makeChangeEventArgs(CancellationToken i_cancelToken
                                                                , CDtRevisedMergeInfo i_revisedResult)
        {
            // ページ操作用イベント引数の作成

            // キャンセルされているかのチェック
            checkCancelReceived(i_cancelToken);
        
            // Builds one entry per source page that was blank or modified, keyed by its original
            // index. Blank pages become Delete with new index -1, and modified pages become Move.
            // Cancellation is checked before anything is built.
            CDtChangeEventArgs destUIPageInfoEventArgs = new CDtChangeEventArgs();
            destUIPageInfoEventArgs.PageSettingsList = new List<CDtPageChangeSettings>();

            // 削除ページ数
            int shiftCount = 0;
            
            // 余白詰め実行後のUI層に送る用の情報を作成する
            foreach(KeyValuePair<int, int> destTargetPage in i_revisedResult.TargetPageIndexTable)
            {
                // 情報作成対象の基盤になる設定情報
                CDtPageChangeSettings revisedSettings = new CDtPageChangeSettings();

                // 削除ページ
                if(i_revisedResult.BlankPages.Contains(destTargetPage))
                {
                    revisedSettings.OldPageIndex = destTargetPage.Key;
                    revisedSettings.NewPageIndex = -1;
                    revisedSettings.Kind = (CDtPageChangeSettings.DtKind.Delete);

                    shiftCount++;
                }
                else if(i_revisedResult.ModifiedPages.Contains(destTargetPage))
                {
                    // 移動ページ
                    revisedSettings.OldPageIndex = destTargetPage.Key;
                    // shiftCount counts the blank pages visited so far. Visited in ascending
                    // source order, source 2 blank and source 5 modified give Delete 2 and Move 5
                    // to 4.
                    revisedSettings.NewPageIndex = destTargetPage.Key - shiftCount;
                    revisedSettings.Kind = (CDtPageChangeSettings.DtKind.Move);
                }
                else
                {
                    // Pages that are neither blank nor modified are left out of the event, because
                    // their copies were terminated and their originals are not deleted.
                    continue;
                }
                
                // 余白詰め実行後のページ情報を格納
                destUIPageInfoEventArgs.PageSettingsList.Add(revisedSettings);
            }
            return destUIPageInfoEventArgs;
        }

        /// <summary>
        /// 余白詰め結果の整合チェック.
        /// </summary>
        /// <param name="i_result">余白詰め結果.</param>
        private void checkMergeLayoutResult(CDtMergeObjectLayoutResult i_result)
        {
            // Validates the callback's result before anything depends on it. The range check uses
            // the current page count, which includes the appended copies, so an index only has to
            // name an existing page, not necessarily a copy.
            if(null == i_result)
            {
                 throw new System.ArgumentNullException("i_result");
            }
            if(null == i_result.ModifiedPages)
            {
                throw new System.ArgumentException("余白詰め修正ページリストがnullです"
                    , "i_result");
            }
            if(null == i_result.BlankPages)
            {
                throw new System.ArgumentException("余白詰め白紙ページリストがnullです"
                    , "i_result");
            }

            // 総ページ数の取得
            int maxPageCount = m_originalPDF.GetPageCount();

            // 与えられた全てのページがPDFのページ数に収まっているかの検証
            foreach (int modifiedPageIndex in i_result.ModifiedPages)
            {
                // Blank indices are checked the same way below, and an empty list passes.
                if ((0 > modifiedPageIndex) 
                    || (maxPageCount <= modifiedPageIndex))
                {
                    // パラメーターが不正
                    throw new System.ArgumentOutOfRangeException("i_result"
                        , "余白詰め修正ページリストが範囲外の値を含んでいます");
                }
            }

            // 与えられた全てのページがPDFのページ数に収まっているかの検証
            foreach (int blankPageIndex in i_result.BlankPages)
            {
                if ((0 > blankPageIndex) 
                    || (maxPageCount <= blankPageIndex))
                {
                    // パラメーターが不正
                    throw new System.ArgumentOutOfRangeException("i_result"
                        , "余白詰め白紙ページリストが範囲外の値を含んでいます");
                }
            }
        }
        
        /// <summary>
        /// 中断要求チェック処理.
        /// </summary>
        /// <param name="i_cancellationToken">中断要求情報</param>
        private static void checkCancelReceived(CancellationToken i_cancellationToken)
        {

            // Throws CDtCommandCanceledException with the OperationCanceled code once cancellation
            // has been requested. Execute logs it as information and rolls back as it does for any
            // other failure.
            string message = "余白詰めが停止されました.";
            string componentName = "DPM";
            CDtDefines.DtErrorCode errorCode = CDtDefines.DtErrorCode.OperationCanceled;

            // 中断要求が指定されているならば、
            if ((CancellationToken.None != i_cancellationToken) // ダミー値
                && i_cancellationToken.IsCancellationRequested) // キャンセル要求
            {
                throw new CDtCommandCanceledException(message
                    , null
                    , componentName
                    , (int)errorCode);
            }
        }

        /// <summary>
        /// 複製ページのロールバック.
        /// </summary>
        /// <param name="i_targetPageIndexList">複製したページのインデックス.</param>
        private void rollbackDuplicatePages(IList<int> i_targetPageIndexList)
        {

            // Deletes from the highest index down, so earlier deletions do not move pages still to
            // be deleted. Entries of -1 mark copies already terminated and are skipped, and a null
            // list does nothing.
            if (null != i_targetPageIndexList)
            {
                List<int> targetPageIndexList = new List<int>(i_targetPageIndexList);
                targetPageIndexList.Sort();
                targetPageIndexList.Reverse();

                // 複製したページを削除
                foreach (int targetPageIndex in targetPageIndexList)
                {
                    if (-1 != targetPageIndex)
                    {
                        // PDFオブジェクトを削除のページ指定は後ろから消す
                        m_originalPDF.DeletePage(targetPageIndex);
                    }
                }
            }
        }

        /// <summary>
        /// 移動したページの復元.
        /// </summary>
        /// <param name="i_movePageIndexTable">移動したページ情報.</param>
        private void rollbackMovePages(IDictionary<int, int> i_movePageIndexTable)
        {
            // Undoes moves from the highest recorded index down. A page's current index is its
            // recorded index plus the number of recorded indices below it, the same correction
            // calculateMovePagesUndoRedoInfo makes. With {11:7, 10:2}, the first pass takes the
            // page at 7 + 1 = 8. The destination passed is one past the copy's index before the
            // move.
            if (null != i_movePageIndexTable)
            {
                // 処理対象ページの移動先(つまり本来処理対象ページとして複製しているページ)について
                // 処理対象ページの降順で処理する
                foreach (KeyValuePair<int, int> rollbackPageIndex in i_movePageIndexTable.OrderByDescending(p => p.Value))
                {
                    // 処理済みページの数
                    int lessThanPageCount = i_movePageIndexTable.Where(p => (p.Value < rollbackPageIndex.Value))
                                                                .Count();

                    // 移動先PDFにおける対象(複製したページ)を移動先で復元
                    m_originalPDF.MovePages(new List<int>(){rollbackPageIndex.Value + lessThanPageCount}
                                                , rollbackPageIndex.Key + 1);
                }
            }
        }

        /// <summary>
        /// 削除したページを復元.
        /// </summary>
        /// <param name="i_deletePageNumberIndexPairList">削除したページのインデックスのリスト.</param>
        private void rollbackDeletePages(IList<CDtNumberIndexPair> i_deletePageNumberIndexPairList)
        {

            // Reinserts pages in reverse deletion order, lowest index first, so each PageIndex is
            // correct when its page goes back. With deletions at 9 and then 3, page 3 is
            // reinserted before page 9.
            if (null != i_deletePageNumberIndexPairList)
            {
                foreach (CDtNumberIndexPair deletePageNumberIndexPair in i_deletePageNumberIndexPairList.Reverse())
                {
                    // 削除したページはPDFオブジェクトを削除した分は再挿入すればPDF状態はロールバック可能
                    // UndoRedo情報に詰めてあるページは余白詰め結果の余白削除で削除されてるページ

                    // 削除情報をそのまま破棄して挿入すれば良い
                    m_originalPDF.InsertPage(deletePageNumberIndexPair.PageIndex 
                                            , deletePageNumberIndexPair.DocumentNumber);
                }
            }
        }
    
        /// <summary>プライベートクラス; 余白詰め後の再処理結果.</summary>
        private class CDtRevisedMergeInfo
        {
            /// <summary>処理対象ページ - 余白詰め後.処理結果に従った処理対象ページ</summary>
            public IDictionary<int, int> TargetPageIndexTable{get; private set;}

            /// <summary>修正ページ - 余白詰め後.処理結果により修正ページと判定されたページ</summary>
            public IDictionary<int, int> ModifiedPages{get; private set;}
        
            /// <summary>白紙ページ - 余白詰め後.処理結果により白紙ページと判定されたページ</summary>
            public IDictionary<int, int> BlankPages{get; private set;}

            /// <summary>コンストラクタ</summary>
            private CDtRevisedMergeInfo()
            {
            }

            /// <summary>コンストラクタ</summary>
            public CDtRevisedMergeInfo(IDictionary<int, int> i_targetPageIndexTable, IDictionary<int, int> i_modifiedPages, IDictionary<int, int> i_blankPages)
            {
                // All three tables are keyed by source page index, and each value is the copy's
                // index after terminations, or -1 for a terminated copy. ModifiedPages and
                // BlankPages are subsets of TargetPageIndexTable with identical pairs, so pair
                // lookups against them match on both key and value.
                TargetPageIndexTable = i_targetPageIndexTable;
                ModifiedPages = i_modifiedPages;
                BlankPages = i_blankPages;
            }
        }
    }
}
