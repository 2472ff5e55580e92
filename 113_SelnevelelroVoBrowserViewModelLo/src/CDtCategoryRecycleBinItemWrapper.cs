/*
 * Wraps a category recycle bin item for the browser view. It reports its fixed item and info
 * types, exposes the file leaf name as the sortable Summary, and clones itself by building a new
 * CDtCategoryRecycleBinItem from the wrapped item's fields and wrapping that new item.
 */
using System;
using System.Windows.Threading;
using System.Security;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// キャビネットのごみ箱を管理するファイルに必要な情報を保持します。
    /// </summary>
    public class CDtCategoryRecycleBinItemWrapper : CDtRecycleBinItemWrapper
    {
        #region IDtViewItem メンバ

        /// <summary>
        /// ビューアイテムのタイプを取得します。
        /// </summary>
        public override DtFileType ViewItemType
        {
            get
            {
                // The same value for every item; the category-specific distinction is carried by
                // ViewItemInfoType below.
                return DtFileType.RecycleBinItem;
            }
        }

        /// <summary>
        /// ビューアイテムの情報タイプを取得します。
        /// </summary>
        public override DtViewItemInfoType ViewItemInfoType
        {
            get
            {
                return DtViewItemInfoType.CategoryRecycleBinItem;
            }
        }

        #endregion

        #region IDtSortableViewItem メンバ
        /// <summary>
        /// 概要を取得します。
        /// </summary>
        public string Summary
        {
            get
            {
                // Returns the leaf name unchanged, so sorting by Summary orders items by file
                // name.
                return FileLeafName;
            }
        }

        #endregion

        /// <summary>
        /// オブジェクトの初期化を行います。
        /// </summary>
        public CDtCategoryRecycleBinItemWrapper()
        {
        }

        /// <summary>
        /// オブジェクトの初期化を行います。
        /// </summary>
        [CLSCompliant(false)]
        [SecurityCritical]
        public CDtCategoryRecycleBinItemWrapper(CDtRecycleBinItem i_recycleBinItem)
            : base(i_recycleBinItem)
        {
        }
        /// <summary>
        /// 自己型で ICloneable を実装します。
        /// (CDtBrowserData で必要)
        /// </summary>
        /// <returns>コピーしたオブジェクト。</returns>
        public override System.Object Clone()
        {
            // Copies ID, delete time, original location, leaf name, size and author into a new
            // data item. DeleteTime is rebuilt from its parts down to milliseconds with its Kind,
            // so finer ticks are dropped: 10:00:00.1234567 becomes 10:00:00.123.
            CDtCategoryRecycleBinItem item = new CDtCategoryRecycleBinItem()
            {
                ID = this.RecycleBinItem.ID,
                DeleteTime = new DateTime(this.RecycleBinItem.DeleteTime.Year, this.RecycleBinItem.DeleteTime.Month, this.RecycleBinItem.DeleteTime.Day, this.RecycleBinItem.DeleteTime.Hour, this.RecycleBinItem.DeleteTime.Minute, this.RecycleBinItem.DeleteTime.Second, this.RecycleBinItem.DeleteTime.Millisecond, this.RecycleBinItem.DeleteTime.Kind),
                OriginalLocation = this.RecycleBinItem.OriginalLocation,
                FileLeafName = this.RecycleBinItem.FileLeafName,
                FileSize = this.RecycleBinItem.FileSize,
                Author = this.RecycleBinItem.Author,
            };

            // The clone wraps the new data item rather than the original one.
            CDtCategoryRecycleBinItemWrapper newItem = new CDtCategoryRecycleBinItemWrapper(item);
            newItem.UpdateData(newItem);

            // Returned as object to satisfy the Clone signature; callers cast it back to this
            // wrapper type.
            return newItem;
        }
    }

}
