/*
 * Orders view items by file leaf name, tree view models by their view item's leaf name, and copy
 * data by file path, always comparing with the current culture and ignoring case. Compare tries
 * these three type pairs in that order and uses the first pair where both arguments match. Mixed
 * or other types compare as equal (0), and within every pair a null name sorts after any non-null
 * name.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// [CDtDisplayNameComparer] 
    /// - このクラスは、表示名の比較処理を行うクラスです。
    /// </summary>
    public class CDtDisplayNameComparer : System.Collections.IComparer
    {
        /// <summary>
        /// [Compare]
        ///  - 表示名およびファイルパスの文字列比較を行います。
        /// </summary>
        /// <returns>
        ///  [負の数] : x が y より小さい。
        ///  [0] : x が y と等しい。
        ///  [正の数] : x が y より大きい。
        /// </returns>
        /// <param name="x">比較項目情報</param>
        /// <param name="y">比較項目情報</param>
        /// <remarks>
        /// @date 2012/11/05
        /// </remarks>
        public int Compare(object x, object y)
        {
            {
                IDtViewItemInfo i_viewItemLeft = x as IDtViewItemInfo;
                IDtViewItemInfo i_viewItemRight = y as IDtViewItemInfo;
                // Both arguments must be of the same kind; if only one is an IDtViewItemInfo, the
                // pair falls through to the later checks.
                if (i_viewItemLeft != null && i_viewItemRight != null)
                {
                    // A null name on the left returns 1 (0 when both are null) and a null name on the right returns -1,
                    // so items without a name sort after named ones.
                    if (i_viewItemLeft.FileLeafName == null)
                    {
                        return i_viewItemRight.FileLeafName == null ? 0 : 1;
                    }
                    else if (i_viewItemRight.FileLeafName == null)
                    {
                        return -1;
                    }

                    // For example, "apple" and "Apple" return 0, so their relative order is left
                    // to the sorting routine.
                    return String.Compare(i_viewItemLeft.FileLeafName, i_viewItemRight.FileLeafName, StringComparison.CurrentCultureIgnoreCase);
                }
            }
            {
                CDtTreeItemViewModel i_viewItemLeft = x as CDtTreeItemViewModel;
                CDtTreeItemViewModel i_viewItemRight = y as CDtTreeItemViewModel;
                if (i_viewItemLeft != null && i_viewItemRight != null)
                {
                    // ViewItem must be non-null on both nodes, since its FileLeafName is read
                    // directly.
                    IDtViewItemInfo i_leftData = i_viewItemLeft.ViewItem;
                    IDtViewItemInfo i_rightData = i_viewItemRight.ViewItem;

                    if (i_leftData.FileLeafName == null)
                    {
                        return i_rightData.FileLeafName == null ? 0 : 1;
                    }
                    else if (i_rightData.FileLeafName == null)
                    {
                        return -1;
                    }

                    return String.Compare(i_leftData.FileLeafName, i_rightData.FileLeafName, StringComparison.CurrentCultureIgnoreCase);
                }
            }
            {
                CDtCopyItemData i_viewItemLeft = x as CDtCopyItemData;
                CDtCopyItemData i_viewItemRight = y as CDtCopyItemData;
                if (i_viewItemLeft != null && i_viewItemRight != null)
                {
                    if (i_viewItemLeft.FilePath == null)
                    {
                        return i_viewItemRight.FilePath == null ? 0 : 1;
                    }
                    else if (i_viewItemRight.FilePath == null)
                    {
                        return -1;
                    }

                    // Copy data is ordered by its full FilePath rather than by a leaf name.
                    return String.Compare(i_viewItemLeft.FilePath, i_viewItemRight.FilePath, StringComparison.CurrentCultureIgnoreCase);
                }
            }

            // Any pair not matched above, including null arguments or two different kinds, is
            // treated as equal.
            return 0;
        }
    }
}
