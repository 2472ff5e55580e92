/*
 * Container for each row of the new-arrival tree. It makes nested rows use the same container type
 * and prefixes the base ToString text with "Base : ".
 */
using System;
using System.Globalization;
using System.Windows;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 新着情報一覧用のマルチセレクトツリービューアイテムです。
    /// </summary>
    internal class CDtNewArrivalMultiSelectTreeViewItem : CDtMultiSelectTreeViewItem
    {
        /// <summary>
        /// 文字列表現を返す
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }

        /// <summary>
        /// GetContainerForItemOverride
        /// </summary>
        /// <returns>DependencyObject</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Children of a row get this same container type, so every nesting level behaves
            // alike.
            return new CDtNewArrivalMultiSelectTreeViewItem();
        }

        /// <summary>
        /// IsItemItsOwnContainerOverride
        /// </summary>
        /// <param name="item">item</param>
        /// <returns>アイテム自身がコンテナかどうか</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Only an existing container of this type is used as is; any data item gets a
            // generated container, and null throws ArgumentNullException.
            return item is CDtNewArrivalMultiSelectTreeViewItem;
        }
    }
}
