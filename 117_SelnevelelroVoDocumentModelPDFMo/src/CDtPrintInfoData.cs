/*
 * Holds the settings for one print or export job, the set of pages to print, and a named cancel
 * event. Pages are added one by one into a set and read back as sorted runs of consecutive
 * numbers. Cancelling works through a manual-reset event named by the fixed base plus a
 * caller-given suffix. InitializePrintCancelEvent must run first; after it, PrintCancel signals
 * the event and CheckCancelEvent polls it. Before that call, or after UnInitializePrintCancelEvent
 * or Dispose, both do nothing and polling reports false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading;
using Selnevel.elroVo.Common.PaperUtility;
using System.Collections;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    public class CDtPrintInfoData : IDisposable
    {
        /// <summary>
        /// Every cancel event name starts with this text; InitializePrintCancelEvent appends the
        /// caller's suffix.
        /// </summary>
        private const string PRINT_CANCEL_EVENT_NAME_BASE = "PrintDocumentCancelEvent_ARL";

        private EventWaitHandle m_cancelEvent = null;
        private bool m_disposed;

        /// <summary>
        /// 印刷制御対象の情報
        /// </summary>
        public string PrintCancelEventName { get; private set; }

        /// <summary>
        /// 印刷指定ページ
        /// </summary>
        private HashSet<int> _listPrintTargetPage;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtPrintInfoData()
        {
            PrintCancelEventName = PRINT_CANCEL_EVENT_NAME_BASE;
        }

        #region [IDisposableメンバ]

        /// <summary>
        /// オブジェクトの破棄を行います。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// オブジェクトの破棄を行います。
        /// </summary>
        /// <param name="bDispose">.NETから途中判定した場合Trueが設定される。CoreモジュールからとFALSEが設定される。</param>
        protected virtual void Dispose(bool bDispose)
        {
            // The lock makes a second or concurrent Dispose return at the m_disposed check instead
            // of closing the event twice.
            lock (this)
            {
                if (m_disposed)
                {
                    return;
                }

                // The event is closed only on a Dispose(true) call; with false, the disposed flag
                // is still set.
                if (bDispose && m_cancelEvent != null)
                {
                    this.m_cancelEvent.Close();
                    this.m_cancelEvent = null;
                }

                this.m_disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// ファイル名
        /// </summary>
        public string PrintDocumentName { get; set; }

        /// <summary>
        /// プリンタ名
        /// </summary>
        public string TargetDeviceName { get; set; }

        /// <summary>
        /// プリンタドライバの設定内容
        /// </summary>
        public IntPtr TargetDevmode { get; set; }

        /// <summary>
        /// 印刷モード
        /// </summary>
        public DtPrintingMode PrintingMode { get; set; }

        /// <summary>
        /// 出力形式
        /// </summary>
        public DtExportType ExportType { get; set; }

        /// <summary>
        /// 注釈非印刷フラグ
        /// (PDFという仕様としては注釈は必ず印刷される、という仕組みしか提供していないが、iWDTの仕様として、それを制御します。)
        /// </summary>
        public bool UnPrintAnnotation { get; set; }

        /// <summary>
        /// カスタム用紙種類
        /// </summary>
        [CLSCompliant(false)]
        public DtCustomPaperMode CustomPaperMode { get; set; }

        /// <summary>
        /// 出力用紙のリスト
        /// </summary>
        public IList<int> OutputPaperItems { get; set; }

        /// <summary>
        /// 印刷対象部分
        /// </summary>
        public bool IsPrintAreaAll { get; set; }

        /// <summary>
        /// 用紙種類指定印刷OFF時の印刷倍率
        /// </summary>
        public string PrintArea { get; set; }

        /// <summary>
        /// ラスタライズ解像度
        /// </summary>
        public int ImageResolution { get; set; }

        /// <summary>
        /// 印刷指定ページの取得
        /// </summary>
        /// <returns>印刷指定ページのページ番号の集合</returns>
        public ICollection<CDtPrintTargetPageInfo> GetPrintTargetPageList()
        {
            // Needs at least one SetPrintTargetPage call beforehand, because the page set is
            // created only there and a null set cannot be enumerated.
            return analyzePrintTargetPage(_listPrintTargetPage);
        }

        /// <summary>
        /// 印刷指定ページの設定
        /// </summary>
        /// <param name="i_pageNumber">印刷指定ページ</param>
        public void SetPrintTargetPage(int i_pageNumber)
        {
            if (this._listPrintTargetPage == null)
            {
                this._listPrintTargetPage = new HashSet<int>();
            }

            // HashSet ignores a page number that is already present, so adding the same page twice
            // changes nothing.
            this._listPrintTargetPage.Add(i_pageNumber);
        }

        /// <summary>
        /// 印刷をキャンセルします。
        /// </summary>
        public void PrintCancel()
        {
            if (this.m_cancelEvent != null)
            {
                this.m_cancelEvent.Set();
            }

        }

        /// <summary>
        /// 印刷のキャンセルを確認します。
        /// </summary>
        /// <returns>キャンセルか[true]通常か[false]</returns>
        public bool CheckCancelEvent()
        {
            bool cancel = false;

            if (this.m_cancelEvent != null)
            {
                // A zero timeout tests the signal without blocking. Because the event is
                // manual-reset, once PrintCancel has set it every later check also returns true.
                cancel = this.m_cancelEvent.WaitOne(0);
            }

            return cancel;
        }


        /// <summary>
        /// 印刷キャンセルイベント初期化
        /// </summary>
        public void InitializePrintCancelEvent(string i_discrimination)
        {
            this.PrintCancelEventName = PRINT_CANCEL_EVENT_NAME_BASE + i_discrimination;
            // Being named, the event can be opened by other code or processes that use the same
            // name; if it already exists, that event is opened and its current state is kept.
            this.m_cancelEvent = new EventWaitHandle(false, EventResetMode.ManualReset, PrintCancelEventName);
            // Reset clears any signal left on an existing event of the same name, so a new job
            // does not start out cancelled.
            this.m_cancelEvent.Reset();
        }

        public void UnInitializePrintCancelEvent()
        {
            if (this.m_cancelEvent != null)
            {
                this.m_cancelEvent.Close();
                this.m_cancelEvent = null;
                this.PrintCancelEventName = string.Empty;
            }
        }

        /// <summary>
        /// 印刷ページ情報の解析を行います。
        /// </summary>
        /// <param name="i_listPrintTargetPage">ページ情報リスト</param>
        /// <returns>解析結果</returns>
        private static ICollection<CDtPrintTargetPageInfo> analyzePrintTargetPage(HashSet<int> i_listPrintTargetPage)
        {
            ICollection<CDtPrintTargetPageInfo> finalList = new Collection<CDtPrintTargetPageInfo>();
            List<int> checkList = new List<int>();

            foreach (int page in i_listPrintTargetPage)
            {
                checkList.Add(page);
            }

            // Sorting puts consecutive page numbers next to each other, so the runs can be found
            // in one pass.
            checkList.Sort();

            CDtPrintTargetPageInfo pageInfo = null;
            // int.MinValue keeps the first page from looking like the next page of a run.
            int lastPageNumber = int.MinValue;

            for (int checkListIndex = 0; checkListIndex < checkList.Count; checkListIndex++)
            {
                bool isContinuousPage = false;

                // 連続したページ番号の終了ページとして設定
                if (lastPageNumber + 1 == checkList[checkListIndex])
                {
                    isContinuousPage = true;
                }

                // Example: pages {5, 1, 2, 3, 7, 8} sort to 1, 2, 3, 5, 7, 8. Page 1 opens a run
                // and 2 and 3 extend its end. Page 5 closes 1-3 and opens 5, then 7 closes 5-5 and
                // opens 7. Page 8 extends that run and, as the largest page, also adds 7-8, giving
                // 1-3, 5-5 and 7-8.
                if (isContinuousPage == true)
                {
                    lastPageNumber = checkList[checkListIndex];
                    pageInfo.PrintEndPage = lastPageNumber;
                }
                else
                {
                    // 登録済みページの場合はリストに設定後クリアしておく
                    if (pageInfo != null)
                    {
                        finalList.Add(pageInfo);
                        pageInfo = null;
                    }

                    lastPageNumber = checkList[checkListIndex];
                    pageInfo = new CDtPrintTargetPageInfo();
                    pageInfo.PrintStartPage = lastPageNumber;
                    pageInfo.PrintEndPage = lastPageNumber;
                }

                // 最終ページの場合はリストに設定待避
                if (checkList.Max() == checkList[checkListIndex])
                {
                    // After sorting, the largest page is the last item, so the open run is added
                    // here; without this step the final run would never reach the list.
                    finalList.Add(pageInfo);
                    pageInfo = null;
                }
            }

            return finalList;
        }
    }
}
