/*
 * Runs a text search on the model's task scheduler while a progress dialog is shown.
 * SearchWordArgs bundles the search delegate, two progress callbacks and the search parameters.
 * SearchProgressCallbackArgs pairs a page index with a page count for progress reports.
 * LE_SearchWordCommand.DoSearchOperation starts SearchWordArgs.RunSearch with the caller's
 * cancellation token and then shows the dialog. SearchText uses the same arguments to ask the
 * model for the quads that match the word list.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Layout.UI.Dialog;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public class SearchWordArgs
    {
        private SearchProgressCallBack m_notifyToCommand = null;
        private DelayProgressCallBack m_delayCommand = null;
        private SearchWordDelegate function = null;
        private int pageIndex;
        private IList<string> wordList;
        private DtSearchMode searchMode;
        private DtSearchOption searchOption;

        /// <summary>
        /// PageIndex is the only settable member, so one args object can be pointed at another page
        /// between calls; SearchText reads it anew each time.
        /// </summary>
        public int PageIndex { get { return this.pageIndex; } set { this.pageIndex = value; } }
        public IList<string> WordList { get { return this.wordList; } }
        public DtSearchMode SearchMode { get { return this.searchMode; } }
        public DtSearchOption SearchOption { get { return this.searchOption; } }

        public SearchWordArgs(SearchWordDelegate func, SearchProgressCallBack notifyToCommand, DelayProgressCallBack delayCommand, int pageIndex, IList<string> wordList, DtSearchMode searchMode, DtSearchOption searchOption)
        {
            function = func;
            m_delayCommand = delayCommand;
            m_notifyToCommand = notifyToCommand;
            this.pageIndex = pageIndex;
            this.wordList = wordList;
            this.searchMode = searchMode;
            this.searchOption = searchOption;
        }

        /// <summary>
        /// ダイアログが表示されているときに別スレッドで検索を行います
        /// </summary>
        public void RunSearch()
        {
            if (function != null)
            {
                // The delegate receives this object, which gives it the page, words, mode, option
                // and both callbacks. When no delegate was supplied, the call does nothing.
                function.Invoke(this);
            }
        }

        /// <summary>
        /// 検索キャンセルボタン押下後の表示遅延を行います
        /// </summary>
        /// <returns>検索キャンセルボタン押下後の表示遅延を行うデリゲート</returns>
        public DelayProgressCallBack DelayCallBack() { return m_delayCommand; }

        /// <summary>
        /// プログレスダイアログのUIを更新を行います
        /// </summary>
        /// <returns>進捗状況の表示を行うデリゲートを返します</returns>
        public SearchProgressCallBack UpdateProgressCallBack() { return m_notifyToCommand; }
    }

    public class SearchProgressCallbackArgs
    {
        private int m_pageIndex = 0;
        private int m_pageCount = 0;
        public SearchProgressCallbackArgs(int i_pageIndex, int i_pageCount)
        {
            this.m_pageIndex = i_pageIndex;
            this.m_pageCount = i_pageCount;
        }

        /// <summary>
        /// Both values are returned exactly as given; they default to zero only before the
        /// constructor assigns them.
        /// </summary>
        public int PageIndex { get { return this.m_pageIndex; } }
        public int PageCount { get { return this.m_pageCount; } }
    }

    public class LE_SearchWordCommand
    {
        private const int CLASS_ID = 49;

        private CDtPDFModel pdfModel;
        /// <summary>
        /// Static, so every LE_SearchWordCommand instance shares it, and each SearchText call
        /// overwrites it with its latest result.
        /// </summary>
        private static PdfQuad[][][] quadArray;
        private LE_SearchProgressDialog searchProgress;
        private CancellationTokenSource tokenSource;
        private CDtModelTaskScheduler taskScheduler;
        private SearchWordArgs searchArgs = null;

        enum Method_ID
        {
            LE_SearchWordCommand,
            SearchText,
            DoSearchOperation,
        }

        public LE_SearchWordCommand(CDtPDFModel pdfModel, CDtModelTaskScheduler taskScheduler, CancellationTokenSource tokenSource, SearchWordArgs args, LE_SearchProgressDialog searchProgress)
        {
            try
            {
                this.pdfModel = pdfModel;
                this.taskScheduler = taskScheduler;
                this.searchArgs = args;
                this.tokenSource = tokenSource;
                this.searchProgress = searchProgress;
            }
            catch (Exception e)
            {
                // Errors are wrapped in an LE_Exception here but, unlike in the edit commands, are
                // not logged before being thrown.
                throw new LE_Exception(CLASS_ID,
                    (int)Method_ID.LE_SearchWordCommand, e, true);
            }
        }

        /// <summary>
        /// 検索ワードリストにマッチする検索結果を取得
        /// </summary>
        /// <returns>検索結果QUAD</returns>
        public PdfQuad[][][] SearchText()
        {
            try
            {
                // The page, words, mode and option all come from the SearchWordArgs given at
                // construction, so a different search target is set through that object.
                quadArray = this.pdfModel.GetPdfCommonIF().GetSearchTextInfo(searchArgs.PageIndex, searchArgs.WordList, searchArgs.SearchMode, searchArgs.SearchOption);
                return quadArray;
            }
            catch (Exception e)
            {
                throw new LE_Exception(CLASS_ID,
                    (int)Method_ID.SearchText, e, true);
            }
        }

        internal void DoSearchOperation()
        {
            try
            {
                Action function = () => { this.searchArgs.RunSearch(); };
                // A new factory is built around the scheduler on each call, and the same scheduler
                // is passed again to StartNew for the task itself.
                CDtModelTaskFactory factory = new CDtModelTaskFactory(this.taskScheduler);
                // The search task is started before ShowDialog, so it is already queued while the
                // dialog is shown. The token comes from the CancellationTokenSource given at
                // construction.
                factory.StartNew(function, tokenSource.Token, TaskCreationOptions.None, this.taskScheduler);
                searchProgress.ShowDialog();
                // Logs the dialog's result after ShowDialog returns.
                LE_Defines.LogCommand(false, searchProgress.GetType().FullName, "Result[{0}]", searchProgress.DialogResult);
            }
            catch (Exception e)
            {
                throw new LE_Exception(CLASS_ID,
                    (int)Method_ID.DoSearchOperation, e, true);
            }
            finally
            {
                // Nothing
            }
        }
    }
}
