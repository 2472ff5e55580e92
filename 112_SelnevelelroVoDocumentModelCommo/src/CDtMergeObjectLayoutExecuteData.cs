/*
 * Carries the inputs for a merged object-layout run: two page-index lists, a cancellation token
 * and two callbacks. The constructor only stores these references, checking nothing, and the
 * private setters keep them fixed after construction. ToString concatenates them for logging.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// オブジェクト配置情報取得処理実行データ
    /// </summary>
    public class CDtMergeObjectLayoutExecuteData
    {
        #region プロパティ

        /// <summary>
        /// 抜取り対象ページインデックスリスト
        /// </summary>
        public IList<int> TargetPageIndexList { get; private set; }

        /// <summary>
        /// 色モード割り当てを抜く場合のページインデックスリスト
        /// </summary>
        public IList<int> SkipPageIndexList { get; private set; }

        /// <summary>
        /// 中止命令
        /// </summary>
        public CancellationToken CancellationToken { get; private set; }

        /// <summary>
        /// 結合単一オブジェクト配置情報取得実行デリゲート
        /// </summary>
        public ExecuteMergeLayoutCallback ExecuteMergeLayoutCallback { get; private set; }

        /// <summary>
        /// 結合オブジェクト配置情報結果デリゲート
        /// </summary>
        public MergeLayoutResultCallback MergeLayoutResultCallback { get; private set; }

        #endregion

        #region コンストラクタ

        /// <summary> デフォルトコンストラクタ(非公開) </summary>
        private CDtMergeObjectLayoutExecuteData()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_sourceTargetPageIndexList">抜取り対象ページインデックスリスト</param>
        /// <param name="i_sourceSkipPageIndexList">色モード割り当てを抜く場合のページインデックスリスト</param>
        /// <param name="i_cancellationToken">中止命令</param>
        /// <param name="i_executeMergeLayoutCallback">結合単一オブジェクト配置情報取得実行デリゲート</param>
        /// <param name="i_mergeLayoutResultCallback">結合オブジェクト配置情報結果デリゲート</param>
        public CDtMergeObjectLayoutExecuteData(
            IList<int> i_sourceTargetPageIndexList,
            IList<int> i_sourceSkipPageIndexList,
            CancellationToken i_cancellationToken,
            ExecuteMergeLayoutCallback i_executeMergeLayoutCallback,
            MergeLayoutResultCallback i_mergeLayoutResultCallback)
        {
            // Listはシャローコピー
            TargetPageIndexList = i_sourceTargetPageIndexList;
            // The lists are stored by reference, so later changes the caller makes to them are
            // visible through this object, and the reverse also holds.
            SkipPageIndexList = i_sourceSkipPageIndexList;
            // CancellationToken is a struct; the stored copy still observes cancellation of the
            // source it came from.
            CancellationToken = i_cancellationToken;
            // Both callbacks are stored as given, and null is accepted.
            ExecuteMergeLayoutCallback = i_executeMergeLayoutCallback;
            MergeLayoutResultCallback = i_mergeLayoutResultCallback;
        }

        #endregion

        #region ログ用

        /// <summary> ToString </summary>
        /// <returns> ログ文字列 </returns>
        public override string ToString()
        {
            // Append(object) writes each value's ToString, so lists, the token and delegates
            // usually appear as type names rather than contents. The labels follow one another
            // with no separator.
            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("TargetPageIndexList : ").Append(TargetPageIndexList);
            strBuilder.Append("SkipPageIndexList : ").Append(SkipPageIndexList);
            strBuilder.Append("CancellationToken : ").Append(CancellationToken);
            strBuilder.Append("ExecuteMergeLayoutCallback : ").Append(ExecuteMergeLayoutCallback);
            strBuilder.Append("MergeLayoutResultCallback : ").Append(MergeLayoutResultCallback);

            return strBuilder.ToString();
        }

        #endregion
    }
}
