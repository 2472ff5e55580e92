/*
 * Carries the outcome of a Bates stamping run: the updated pages and the first and last Bates
 * numbers. Values are set only through the constructors, so an instance is read-only to its users.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// Batesスタンプ押印結果を取得する情報クラス
    /// </summary>
    public class CDtPDFCreateBatesNumberResult
    {
        /// <summary>
        /// 対象ページ
        /// </summary>
        public IList<int> UpdatePageList { get; private set; }

        /// <summary>
        /// 開始Batesナンバー
        /// </summary>
        public long StartBatesNumber { get; private set; }

        /// <summary>
        /// 終了Batesナンバー
        /// </summary>
        public long EndBatesNumber { get; private set; }

        /// <summary>
        /// The no-argument state marks "no result": a null page list and -1 for both numbers, which
        /// callers can test for.
        /// </summary>
        public CDtPDFCreateBatesNumberResult()
        {
            UpdatePageList = null;
            StartBatesNumber = -1;
            EndBatesNumber = -1;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_updatePageList">対象ページ</param>
        /// <param name="i_startBatesNumber">開始Batesナンバー</param>
        /// <param name="i_endBatesNumber">終了Batesナンバー</param>
        public CDtPDFCreateBatesNumberResult(IList<int> i_updatePageList, long i_startBatesNumber, long i_endBatesNumber)
            : this()
        {
            // The list reference is stored as given, so later changes the caller makes to that
            // list show through UpdatePageList.
            UpdatePageList = i_updatePageList;
            StartBatesNumber = i_startBatesNumber;
            EndBatesNumber = i_endBatesNumber;
        }

        public override string ToString()
        {
            // base.ToString() yields the type name. The list is printed by its own ToString, which
            // for a List<int> or an array is also a type name, not the page numbers.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} UpdatePageList: {1}, StartBatesNumber: {2} EndBatesNumber: {3}",
                base.ToString(),
                UpdatePageList,
                StartBatesNumber,
                EndBatesNumber);
        }
    }
}
