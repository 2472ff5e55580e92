/*
 * Bundles a progress-update delegate with the target and skip page-index lists for a merged
 * object-layout run. The public constructor stores all three by reference without checks, and the
 * private setters keep them fixed afterwards. ToString joins them into a single log line.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary> オブジェクト配置情報取得情報 </summary>
    public class CDtMergeObjectLayoutInfo
    {
        #region コンストラクタ

        /// <summary> デフォルトコンストラクタ(非公開) </summary>
        private CDtMergeObjectLayoutInfo()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_updateProgressMethod">進捗度数更新実行メソッド</param>
        /// <param name="i_targetPageIndexList">抜取り対象ページインデックスリスト</param>
        /// <param name="i_skipPageIndexList">色モード割り当てを抜く場合のページインデックスリスト</param>
        public CDtMergeObjectLayoutInfo(
            Action<int, bool> i_updateProgressMethod,
            IList<int> i_targetPageIndexList,
            IList<int> i_skipPageIndexList)
        {
            // Listはシャローコピー
            UpdateProgressMethod = i_updateProgressMethod;
            // The lists are shared with the caller, not copied, and null is accepted.
            TargetPageIndexList = i_targetPageIndexList;
            SkipPageIndexList = i_skipPageIndexList;
        }

        #endregion

        #region プロパティ

        /// <summary> 進捗度数更新実行メソッド </summary>
        public Action<int, bool> UpdateProgressMethod { get; private set; }

        /// <summary> 抜取り対象ページインデックスリスト </summary>
        public IList<int> TargetPageIndexList { get; private set; }

        /// <summary> 色モード割り当てを抜く場合のページインデックスリスト </summary>
        public IList<int> SkipPageIndexList { get; private set; }

        #endregion

        #region ログ用

        /// <summary> ToString </summary>
        /// <returns> ログ文字列 </returns>
        public override string ToString()
        {
            // Each value goes through its own ToString, so the delegate and the lists usually show
            // as type names; every label after the first starts with a space.
            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("UpdateProgressMethod : ").Append(UpdateProgressMethod);
            strBuilder.Append(" TargetPageIndexList : ").Append(TargetPageIndexList);
            strBuilder.Append(" SkipPageIndexList : ").Append(SkipPageIndexList);

            return strBuilder.ToString();
        }

        #endregion
    }
}
