/*
 * Keeps an ordered list in which each position is a current page index and each value is the
 * source-document page number shown there. Create or Reset fills it with the identity mapping 0 to
 * n-1. Insert, delete, replace, terminate and reverse operations then edit it as pages are
 * rearranged, and the convert methods translate between the two numberings in both directions. The
 * list is the only state. After Dispose it is null, so Create and Reset throw
 * InvalidOperationException while the other methods fail on the null reference.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>文書のページ管理クラス</summary>
    internal class CDtPageListManager : IDisposable
    {
        /// <summary>
        /// Position is the current page index and the value is the source page number. For example,
        /// [0, 2, 1] means current page 1 shows source page 2.
        /// </summary>
        private List<int> m_pdfPageNumberList = null;

        private bool m_disposed = false;

        /// <summary>コンストラクタ</summary>
        public CDtPageListManager()
        {
            this.m_pdfPageNumberList = new List<int>();
        }

        /// <summary>
        /// インスタンスを破棄します。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// アクティブなリソースをすべて解放します。
        /// </summary>
        /// <param name="i_disposing">managed メモリが解放される場合は true、解放されない場合は false</param>
        protected virtual void Dispose(bool i_disposing)
        {
            //** 二重呼び出し対応 **//
            if (this.m_disposed == false)
            {
                //** managedメモリ解放 **//
                if (i_disposing == true)
                {
                    this.m_pdfPageNumberList.Clear();
                    this.m_pdfPageNumberList = null;
                }

                this.m_disposed = true;
            }
        }

        public void Create(int i_pageCount)
        {
            if (i_pageCount < 0)
            {
                throw new ArgumentException("i_pageCountの大きさが負の値です", "i_pageCount");
            }

            if (this.m_pdfPageNumberList == null)
            {
                throw new InvalidOperationException("m_pdfPageNumberListがnull");
            }

            // Appends without clearing, so Create on a filled list extends it: Create(2) twice
            // gives [0, 1, 0, 1]. Reset clears first. A count of zero leaves the list unchanged.
            for (int i = 0; i < i_pageCount; i++)
            {
                this.m_pdfPageNumberList.Add(i);
            }
        }

        public void Reset(int i_pageCount)
        {
            if (i_pageCount < 0)
            {
                throw new ArgumentException("i_pageCountが負の値です", "i_pageCount");
            }

            if (this.m_pdfPageNumberList == null)
            {
                throw new InvalidOperationException("m_pdfPageNumberListがnull");
            }

            this.m_pdfPageNumberList.Clear();
            this.Create(i_pageCount);
        }

        /// <summary>ページ数の取得</summary>
        /// <returns>ページ数</returns>
        public int GetPageCount()
        {
            return this.m_pdfPageNumberList.Count;
        }

        public int ConvertToDocumentNumber(int i_pageIndex)
        {
            if (i_pageIndex < 0 || this.m_pdfPageNumberList.Count <= i_pageIndex)
            {
                throw new ArgumentException("i_pageIndexが存在しないページ番号を指しています", "i_pageIndex");
            }

            return this.m_pdfPageNumberList[i_pageIndex];
        }

        public IList<int> ConvertToDocumentNumberList(IList<int> i_pageIndexList)
        {
            IList<int> documentNumberList = null;

            if (i_pageIndexList == null)
            {
                throw new ArgumentNullException("i_pageIndexList");
            }

            documentNumberList = new List<int>();

            foreach (int pageIndex in i_pageIndexList)
            {
                // Each index goes through ConvertToDocumentNumber's range check, so one bad index
                // throws and no partial list is returned.
                int documentNumber = this.ConvertToDocumentNumber(pageIndex);
                documentNumberList.Add(documentNumber);
            }

            return documentNumberList;
        }

        public int ConvertToPageIndex(int i_pdfNumber)
        {
            int pageIndex = -1;  // CPDFLに合わせて-1を返します。

            // Linear search returning the first position that holds the number. With duplicates
            // only the earliest is found, e.g. [0, 2, 2] and 2 gives 1.
            for (int i = 0; i < this.m_pdfPageNumberList.Count; i++)
            {
                if (i_pdfNumber == this.m_pdfPageNumberList[i])
                {
                    pageIndex = i;
                    break;
                }
            }

            return pageIndex;
        }

        public IList<int> ConvertToPageIndexList(IList<int> i_pageNumberList)
        {
            IList<int> pageIndexList = new List<int>();

            foreach (int pageNumber in i_pageNumberList)
            {
                // An unknown number becomes -1 in the result rather than throwing, unlike
                // ConvertToDocumentNumberList.
                int pageIndex = this.ConvertToPageIndex(pageNumber);
                pageIndexList.Add(pageIndex);
            }

            return pageIndexList;
        }

        public void DeletePageNumber(int i_deletePageIndex)
        {
            if (i_deletePageIndex < 0)
            {
                throw new ArgumentException("i_deletePageIndexの値が存在しないページを指しています", "i_deletePageIndex");
            }

            if (this.m_pdfPageNumberList.Count <= i_deletePageIndex)
            {
                throw new ArgumentException("i_deletePageIndexの値が存在しないページを指しています", "i_deletePageIndex");
            }

            // Later entries move down one position, but the source numbers they hold are left
            // unchanged, unlike TerminatePageNumber.
            this.m_pdfPageNumberList.RemoveAt(i_deletePageIndex);
        }

        public void TerminatePageNumber(int i_pageIndex, int i_pdfPageIndex)
        {
            if (i_pageIndex < 0 || this.m_pdfPageNumberList.Count <= i_pageIndex)
            {
                throw new ArgumentOutOfRangeException("i_pageIndex");
            }

            if (i_pdfPageIndex < 0)
            {
                throw new ArgumentOutOfRangeException("i_pdfPageIndex");
            }

            // Example: [0, 2, 1, 3] with (1, 2) removes position 1 to give [0, 1, 3], and the
            // shift below turns 3 into 2, giving [0, 1, 2]. i_pdfPageIndex need not equal the
            // removed value.
            this.m_pdfPageNumberList.RemoveAt(i_pageIndex);

            //リスト内に残っている元文書番号をシフトする
            int pageNumberListCount = this.m_pdfPageNumberList.Count;
            for (int i = 0; i < pageNumberListCount; i++)
            {
                // Only values strictly greater drop by one, so a remaining entry equal to
                // i_pdfPageIndex keeps its value.
                if (i_pdfPageIndex < this.m_pdfPageNumberList[i])
                {
                    this.m_pdfPageNumberList[i]--;
                }
            }
        }

        public void InsertPageNumber(int i_insertPageIndex, int i_insertDocumentNumber)
        {
            // An index equal to Count is allowed and appends at the end. The document number is
            // not checked against existing entries, so duplicates can be inserted.
            if (i_insertPageIndex < 0 || this.m_pdfPageNumberList.Count < i_insertPageIndex)
            {
                throw new ArgumentException("i_insertPagenIndexの番号が挿入可能な位置にありません", "i_insertPageIndex");
            }

            if (i_insertDocumentNumber < 0)
            {
                throw new ArgumentException("i_insertDocumentNumberが負の値です", "i_insertDocumentNumber");
            }

            this.m_pdfPageNumberList.Insert(i_insertPageIndex, i_insertDocumentNumber);
        }

        public void ReplacePageNumber(int i_replacePageIndex, int i_replaceDocumentNumber)
        {
            if (i_replacePageIndex < 0 || this.m_pdfPageNumberList.Count <= i_replacePageIndex)
            {
                throw new ArgumentException("i_replacePageIndexの値が存在しないページを指しています", "i_replacePageIndex");
            }

            if (i_replaceDocumentNumber < 0)
            {
                throw new ArgumentException("i_replaceDocumentNumberが負の値です", "i_replaceDocumentNumber");
            }

            // Only this position changes. Other entries holding the same number are left as they
            // are.
            this.m_pdfPageNumberList[i_replacePageIndex] = i_replaceDocumentNumber;
        }

        /// <summary>
        /// ページの順番を逆順にする
        /// </summary>
        internal void ReversalPages()
        {
            // Reverses in place, e.g. [0, 1, 2] becomes [2, 1, 0], so page index 0 then maps to
            // the former last page.
            this.m_pdfPageNumberList.Reverse();
        }
    }
}
