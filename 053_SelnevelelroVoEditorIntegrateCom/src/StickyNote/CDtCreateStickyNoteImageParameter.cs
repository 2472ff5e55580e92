/*
 * Carries the input for one image-cache update pass: which pages the UI asked for, the token that
 * can cancel the pass, and the view zoom. CDtStickyNoteImageCreator.UpdateImage reads the token
 * with no null check, so TokenSource must be set. PageScale defaults to 1.0, which gives 100%
 * images.
 */
using System.Collections.Generic;
using System.Threading;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote
{
    /// <summary>
    /// 付箋イメージ生成用パラメーター。
    /// </summary>
    public class CDtCreateStickyNoteImageParameter
    {
        /// <summary>
        /// 付箋イメージを作成する対象のページインデックス群。
        /// </summary>
        public IEnumerable<int> PageIndexes { get; private set; }

        /// <summary>
        /// キャンセルトークンソース。
        /// </summary>
        public CancellationTokenSource TokenSource { get; set; }

        /// <summary>
        /// ページの倍率（1の場合は 100%）。
        /// 補足：現状ページの倍率は100%と200%の２種類なので、付箋イメージは倍率に応じて１種類に絞れる。
        /// </summary>
        public double PageScale { get; set; } = 1.0;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtCreateStickyNoteImageParameter()
        {
        }

        /// <summary>
        /// 付箋イメージを作成するページインデックスを指定する。
        /// </summary>
        /// <param name="i_pageIndexes"></param>
        public void SetPageIndex(IEnumerable<int> i_pageIndexes)
        {
            // A null argument is ignored, so an earlier value stays. If it is never set,
            // PageIndexes stays null, and UpdateImage then only processes pages the cache itself
            // marks as missing or at the wrong scale.
            if (i_pageIndexes != null)
            {
                this.PageIndexes = i_pageIndexes;
            }
        }
    }

}
