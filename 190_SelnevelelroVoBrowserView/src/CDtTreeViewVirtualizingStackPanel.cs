/*
 * Makes the virtualizing stack panel's protected BringIndexIntoView callable from outside, so a
 * tree level can scroll to an item by index and generate its container.
 */
using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// ナビゲーションツリーの項目パネル。コンテナが生成されていない項目を、その位置までスクロールして生成させる。
    /// </summary>
    public class CDtTreeViewVirtualizingStackPanel : VirtualizingStackPanel
    {
        /// <summary>
        /// 指定した位置の項目を表示する (コンテナが生成される)。
        /// </summary>
        /// <param name="i_index">項目の位置</param>
        public void BringIntoView(int i_index)
        {
            // An index outside the panel's item range makes BringIndexIntoView throw
            // ArgumentOutOfRangeException.
            this.BringIndexIntoView(i_index);
        }
    }
}
