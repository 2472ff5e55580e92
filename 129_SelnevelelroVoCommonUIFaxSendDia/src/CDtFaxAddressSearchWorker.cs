/*
 * Runs an address search on a BackgroundWorker thread. The constructor attaches exactly one DoWork
 * handler: either a local keyword match over the list passed as the work argument, or a call into
 * the cooperation manager's search. Callers set SearchWord, and for cooperation mode also
 * FaxCooperationManager, before starting the worker. Both handlers always put a CDtFaxResultData
 * into e.Result: Cancel when cancellation was requested, otherwise Success with the list of hits.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    #region classCDtFaxAddressSearchWorker
    /// <summary>
    /// アドレス検索用のスレッド
    /// </summary>
    internal class CDtFaxAddressSearchWorker : BackgroundWorker
    {
        /// <summary>連携管理クラス</summary>
        private CDtFaxCooperationManager m_faxCooperationManager;

        /// <summary>検索情報</summary>
        private string m_searchWord = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_isFaxCooperation">ファックス連携フラグ</param>
        public CDtFaxAddressSearchWorker(bool i_isFaxCooperation)
        {
            // Without this, CancelAsync throws InvalidOperationException and CancellationPending
            // never becomes true.
            this.WorkerSupportsCancellation = true;

            // The handler is chosen once here, so a single instance cannot switch between modes.
            if (i_isFaxCooperation)
            {
                this.DoWork += this.faxCooperationSearchDoWorkHandler;
             }
             else
             {
                this.DoWork += this.addressSearchDoWorkHandler;
             }
        }

        /// <summary>
        /// 検索キーワード
        /// </summary>
        internal string SearchWord
        {
            // Write-only. It must be set to a non-null value before the worker starts, because
            // both handlers read its Length on the worker thread.
            set { this.m_searchWord = value; }
        }

        /// <summary>
        /// 連携管理
        /// </summary>
        internal CDtFaxCooperationManager FaxCooperationManager
        {
            // Used only by the cooperation handler, which calls it without a null check. It must
            // be set before the worker starts in that mode.
            set { this.m_faxCooperationManager = value; }
        }

        #region EventHandler

        /// <summary>
        /// アドレス帳の検索実行イベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void addressSearchDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            CDtFaxResultData faxResultData = new CDtFaxResultData();
            // If the argument is null or not an IList of addresses, faxAddress is null and the
            // result is Success with no hits.
            IList<CDtFaxAddress> faxAddress = e.Argument as IList<CDtFaxAddress>;
            IList<CDtFaxAddress> resultValue = new System.Collections.ObjectModel.Collection<CDtFaxAddress>();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." 
                            + MethodBase.GetCurrentMethod().Name, "ListCount={0} SearchWordLength={1}", null != faxAddress ? faxAddress.Count : 0, this.m_searchWord.Length);
                if (faxAddress != null)
                {
                    // Splits on ASCII spaces only and drops empty pieces, so "  abc  def " gives
                    // two words. An empty or all-space search word gives none, the inner loop
                    // never runs, and no address is returned.
                    string[] searchStringList = this.m_searchWord.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // Index of the last word. An address is a hit only when the inner loop reaches
                    // this index without breaking, which means every word matched.
                    int loopMaxCount = searchStringList.Length - 1;
                    foreach (CDtFaxAddress value in faxAddress)
                    {
                        if (CancellationPending)
                        {
                            // Returning here still runs the finally block, which reports Cancel.
                            return;
                        }

                        for (int loopCount = 0; loopCount < searchStringList.Length; loopCount++)
                        {
                            if (CancellationPending)
                            {
                                break;
                            }

                            if (!string.IsNullOrEmpty(searchStringList[loopCount]))
                            {
                                string searchWord = searchStringList[loopCount].ToUpperInvariant();
                                // A word matches when any display field contains it, compared
                                // case-insensitively by upper-casing both sides. For the words
                                // "sales" and "03", an address named "Sales Dept" with number
                                // "03-1234" is a hit. One with number "06-1234" is not, because
                                // "03" misses every field.
                                if (!value.DisplaySendToName.ToUpperInvariant().Contains(searchWord)
                                   && !value.DisplayFaxNumber.ToUpperInvariant().Contains(searchWord)
                                   && !value.DisplayCompanyName.ToUpperInvariant().Contains(searchWord)
                                   && !value.DisplayDepartmentName.ToUpperInvariant().Contains(searchWord)
                                   && !value.DisplayCommunicationMode.ToUpperInvariant().Contains(searchWord)
                                   && !value.DisplayNameRead.ToUpperInvariant().Contains(searchWord))
                                {
                                    break;
                                }
                                if (loopCount == loopMaxCount)
                                {
                                    // Added once, then the loop breaks so the same address is not
                                    // checked again.
                                    resultValue.Add(value);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Checked again here, so a cancel requested after the last address still reports
                // Cancel and discards the hits.
                if (CancellationPending)
                {
                    faxResultData.Result = CDtFaxResultData.DtResultType.Cancel;
                }
                else
                {
                    faxResultData.Result = CDtFaxResultData.DtResultType.Success;
                    faxResultData.DetailData = resultValue;
                }
                e.Result = faxResultData;
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result={0} HitCount={1}", faxResultData.Result, resultValue.Count);
            }
        }

        /// <summary>
        /// アドレス帳の検索実行イベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void faxCooperationSearchDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            CDtFaxResultData faxResultData = new CDtFaxResultData();
            IList<CDtFaxAddress> faxAddress = e.Argument as IList<CDtFaxAddress>;
            IList<CDtFaxAddress> resultValue = new System.Collections.ObjectModel.Collection<CDtFaxAddress>();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                            + MethodBase.GetCurrentMethod().Name, "ListCount={0} SearchWordLength={1}", null != faxAddress ? faxAddress.Count : 0, this.m_searchWord.Length);
                if (faxAddress != null)
                {
                    // The manager's result replaces the empty list. This handler never checks
                    // CancellationPending itself, so a cancel is seen only in the finally block.
                    resultValue = this.m_faxCooperationManager.FaxCooperationSearch(faxAddress, this.m_searchWord);
                }
            }
            finally
            {
                if (CancellationPending)
                {
                    faxResultData.Result = CDtFaxResultData.DtResultType.Cancel;
                }
                else
                {
                    faxResultData.Result = CDtFaxResultData.DtResultType.Success;
                    faxResultData.DetailData = resultValue;
                }
                e.Result = faxResultData;
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result={0} HitCount={1}", faxResultData.Result, resultValue.Count);
            }
        }
        #endregion
    }
    #endregion
}
