/*
 * Sorts browser list items for one display column, choosing the comparison strategy by the kind of
 * container held in m_parent: category, site, cabinet or folder, recycle bin, checkout folder or
 * working folder. Compare dispatches on that parent, and each strategy first fixes structural
 * placements such as the recycle bin last, folders before files or IsIwlf files first. It then
 * compares the value named by m_sortKey and breaks ties with name, location or ID. Keys a strategy
 * does not recognise fall through to compareExtensionProperty, which finds the item's extension
 * property of that name and compares it by its declared Format type. Key, direction and parent are
 * mutable fields read afresh on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CDtListItemComparerクラス
    /// </summary>
    public class CDtListItemComparer : IDtFileListComparer, IComparer
    {
        #region フィールド

        /// <summary>
        /// ソートのキー
        /// </summary>
        private string m_sortKey;

        /// <summary>
        /// 親アイテム
        /// </summary>
        private IDtViewItemInfo m_parent;

        #endregion

        #region プロパティ
        /// <summary>
        /// 検索アイテムが親か取得する
        /// </summary>
        public bool IsSearchItemWrapperParent
        {
            // Uses an `as` cast, so a subtype of CDtSearchItemWrapper also counts, and a null
            // parent gives false.
            get { return null != (m_parent as CDtSearchItemWrapper); }
        }

        /// <summary>
        /// ソート可能かを取得する
        /// </summary>
        public bool CanSort
        {
            get
            {
                // Mirrors the early exit in Compare: when this is false, Compare returns 0 for
                // every pair, so a sort using this comparer imposes no order.
                if (string.IsNullOrEmpty(m_sortKey))
                {
                    // 未指定の場合
                    return false;
                }
                else
                {
                    // 指定がある場合
                    return true;
                }
            }
        }

        /// <summary>
        /// Defaults to ascending, so the parameterless constructor sorts ascending. When false,
        /// only the final value of Compare is negated; the strategies themselves always compute
        /// ascending order.
        /// </summary>
        private bool m_asc = true;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// CDtListItemComparerコンストラクタ
        /// </summary>
        public CDtListItemComparer()
        {
        }

        /// <summary>
        /// CDtListItemComparerコンストラクタ
        /// </summary>
        /// <param name="i_asc">昇順ならtrue</param>
        /// <param name="i_sortKey">ソートのキー</param>
        /// <param name="i_parent">親アイテム</param>
        public CDtListItemComparer(bool i_asc, string i_sortKey, IDtViewItemInfo i_parent)
            : this()
        {
            // No validation is done here. A null key makes every pair compare equal, and a null
            // parent matches none of the type checks in Compare, which then also returns 0.
            this.m_asc = i_asc;
            this.m_sortKey = i_sortKey;
            this.m_parent = i_parent;
        }

        #endregion

        #region IDtFileListComparer メンバー

        /// <summary>
        /// 2つのオブジェクト間の比較を実行し、1 番目のオブジェクトが 2 番目のオブジェクトより小さいか、等しいか、
        /// または大きいかを示す値を返します。
        /// </summary>
        /// <param name="x">比較する最初のオブジェクト</param>
        /// <param name="y">比較する 2 番目のオブジェクト</param>
        /// <returns>x が y より小さい場合は負の値、x が y と等しい場合はゼロ、x が y より
        /// 大きい場合は正の値</returns>
        public int Compare(object x, object y)
        {

            // Starts at 0 so that a parent of an unrecognised type leaves the pair equal.
            int result = 0;

            // Checked before any parent dispatch, so even a recognised parent produces no ordering
            // without a key.
            if (string.IsNullOrEmpty(m_sortKey))
            {
                return result;
            }

            //カテゴリ or カテゴリ検索
            if ((m_parent as CDtCategory != null) || (m_parent as CDtCategorySearchItemWrapper != null))
            {
                // The type checks run in this order and the first match wins, so a parent matching
                // two branches through inheritance takes the earlier one. Category and
                // category-search parents share one strategy.
                result = this.compareInCategory(x, y);
            }
            //サイト
            else if (m_parent as CDtSite != null)
            {
                result = this.compareInSite(x, y);
            }
            // キャビネット or フォルダ検索
            else if ((m_parent as CDtCabinet != null) || (m_parent as CDtFolderItemWrapper != null))
            {
                // Cabinets and folder wrappers share the folder strategy.
                // GetNavigationPaneComparer relies on this by supplying a fresh cabinet when no
                // parent is set.
                result = this.compareInFolder(x, y);
            }
            // ごみ箱
            else if (m_parent as CDtRecycleBin != null)
            {
                result = this.compareInRecycleBin(x, y);
            }
            // チェックアウトフォルダ
            else if (m_parent as CDtCheckoutFolder != null)
            {
                result = this.compareInCheckoutFolder(x, y);
            }
            // ワーキングフォルダ
            else if (m_parent as CDtWorkingFolder != null)
            {
                result = this.compareInWorkingFolder(x, y);
            }
            else
            {
                // Covers a null parent and any container type not listed above; every pair then
                // compares equal.
                result = 0;
            }

            // Negating here also flips the fixed placements the strategies return. For example,
            // compareInFolder gives -1 for a folder against a file; with m_asc false Compare
            // returns 1, so files come first and the recycle bin comes first instead of last.
            if (!this.m_asc)
            {
                // 降順
                return -1 * result;
            }
            return result;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 　ASC（昇順）ならtrue、DESC（降順）ならfalseを格納する
        /// </summary>
        /// <param name="i_asc">昇順ならtrue</param>
        public void SetAscSort(bool i_asc)
        {
            // Takes effect on the next Compare call. Change it between sorts, not during one,
            // since each comparison reads the field directly.
            this.m_asc = i_asc;
        }

        /// <summary>
        /// ソートキーをプロパティにセット
        /// </summary>
        /// <param name="i_sortKey">ソートキー</param>
        public void SetSortKey(string i_sortKey)
        {
            // Any key the strategies do not name is treated as an extension property name by
            // compareExtensionProperty and getExtensionProperty. Null or empty disables sorting
            // (see CanSort).
            this.m_sortKey = i_sortKey;
        }

        /// <summary>
        /// 親アイテムをプロパティにセット
        /// </summary>
        /// <param name="i_parent">親アイテム</param>
        public void SetParent(IDtViewItemInfo i_parent)
        {
            // The parent's runtime type alone selects the strategy in Compare; its contents are
            // not read here.
            this.m_parent = i_parent;
        }

        /// <summary>
        /// 原稿一覧から選択時のソートを返す
        /// </summary>
        /// <returns>IDtFileListComparer</returns>
        public IDtFileListComparer GetNavigationPaneComparer()
        {
            // Builds a new comparer instead of reconfiguring this one, so this instance's key and
            // direction stay unchanged.
            CDtListItemComparer comparer = null;

            // The result always sorts ascending by FileLeafName. Only the parent is carried over.
            if (m_parent != null)
            {
                // 親アイテムが指定ありの場合
                comparer = new CDtListItemComparer(true, "Selnevel.elroVo.FileLeafName", m_parent);
            }
            else
            {
                // 親アイテム指定なしの場合
                comparer = new CDtListItemComparer(true, "Selnevel.elroVo.FileLeafName", CDtCabinet.CreateInstance());
            }
            // The return type is the interface, so callers get a comparer configured independently
            // of this one.
            return comparer;
        }

        #endregion

        /// <summary>
        /// サイトフォルダの比較を実行する
        /// </summary>
        /// <param name="x">比較する最初のオブジェクト</param>
        /// <param name="y">比較する 2 番目のオブジェクト</param>
        /// <returns>x が y より小さい場合は負の値、x が y と等しい場合はゼロ、x が y より
        /// 大きい場合は正の値</returns>
        private int compareInSite(object x, object y)
        {

            // Site contents mix sites and cabinets. Sites are placed first, then the key is
            // compared, and names break ties.
            int result = 0;

            var itemX = x as IDtViewItemInfo;
            var itemY = y as IDtViewItemInfo;

            // Unwraps tree view models to their ViewItem when neither argument is an
            // IDtViewItemInfo. The locals are passed by ref and replaced.
            compareInitialSetting(x, y, ref itemX, ref itemY);

            // Equal items return 0 before the type rules, so an item is never ordered against
            // itself.
            if (itemX.Equals(itemY))
            {
                return 0;
            }

            //サイト & キャビネット
            if ((itemX as CDtSite != null) && (itemY as CDtCabinet != null))
            {
                // A site sorts before a cabinet regardless of the sort key; two items of the same
                // kind go on to the key comparison.
                return -1;
            }
            //キャビネット & サイト
            else if ((itemX as CDtCabinet != null) && (itemY as CDtSite != null))
            {
                return 1;
            }

            // In this container only the name key is handled directly; any other key, including
            // built-in ones, goes to the extension property lookup.
            if (this.m_sortKey.Equals("Selnevel.elroVo.FileLeafName", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetName(itemX), CDtListItemComparerCore.GetName(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else
            {
                // Receives the original arguments, not the unwrapped items.
                result = this.compareExtensionProperty(x, y);
            }

            // Name is the tie-breaker, so items equal on the key still get a deterministic order.
            if (result == 0)
            {
                result = string.Compare(CDtListItemComparerCore.GetName(itemX), CDtListItemComparerCore.GetName(itemY), StringComparison.CurrentCultureIgnoreCase);
            }

            return result;
        }

        /// <summary>
        /// フォルダ内の比較を実行する
        /// </summary>
        /// <param name="x">比較する最初のオブジェクト</param>
        /// <param name="y">比較する 2 番目のオブジェクト</param>
        /// <returns>x が y より小さい場合は負の値、x が y と等しい場合はゼロ、x が y より
        /// 大きい場合は正の値</returns>
        private int compareInFolder(object x, object y)
        {

            // The folder strategy orders the recycle bin last, then folders before files, then
            // IsIwlf files before other files, then the key, name and search location.
            var itemX = x as IDtViewItemInfo;
            var itemY = y as IDtViewItemInfo;

            // Same unwrapping as compareInitialSetting, written inline. It only happens when
            // neither argument is an IDtViewItemInfo.
            if ((itemX == null) && (itemY == null))
            {
                var xMotherChildInfo = x as CDtTreeItemViewModel;
                var yMotherChildInfo = y as CDtTreeItemViewModel;
                itemX = xMotherChildInfo.ViewItem;
                itemY = yMotherChildInfo.ViewItem;
            }

            if (itemX.Equals(itemY))
            {
                return 0;
            }

            // The recycle bin is pinned after everything else in a folder listing, before the key
            // is considered.
            if (itemX as CDtRecycleBin != null)
            {
                return 1;
            }
            else if (itemY as CDtRecycleBin != null)
            {
                return -1;
            }

            // An item that is neither a folder wrapper nor a file wrapper sets no flag and skips
            // these type rules, going straight to the property comparison.
            bool xFolder = itemX as CDtFolderItemWrapper != null;
            bool xFile = itemX as CDtFileItemWrapper != null;
            bool yFolder = itemY as CDtFolderItemWrapper != null;
            bool yFile = itemY as CDtFileItemWrapper != null;
            //フォルダ(X) & ファイル
            if (xFolder & yFile)
            {
                return -1;
            }
            //ファイル(X) & フォルダ
            else if (xFile & yFolder)
            {
                return 1;
            }
            //ファイル & ファイル
            else if (xFile & yFile)
            {
                // Only pairs of files reach this step. A file whose FileLeafName passes IsIwlf
                // sorts before one that does not; if both or neither pass, the key decides.
                bool xExistIwlf = false;
                bool yExistIwlf = false;

                if (CDtBrowserCheckUtility.IsIwlf(itemX.FileLeafName))
                {
                    xExistIwlf = true;
                }

                if (CDtBrowserCheckUtility.IsIwlf(itemY.FileLeafName))
                {
                    yExistIwlf = true;
                }

                if (!xExistIwlf && yExistIwlf)
                {
                    return 1;
                }
                else if (xExistIwlf && !yExistIwlf)
                {
                    return -1;
                }
            }

            // Passes the raw arguments; compareItemProperty does its own unwrapping, so tree view
            // models work here too.
            int result = this.compareItemProperty(x, y);

            if (result == 0)
            {
                // Same-valued items are ordered by display name, compared case-insensitively in
                // the current culture.
                result = string.Compare(CDtListItemComparerCore.GetName(itemX), CDtListItemComparerCore.GetName(itemY), StringComparison.CurrentCultureIgnoreCase);
            }

            // Only when both items are search results is location used as a final tie-breaker, so
            // equally named hits from different places get a stable order.
            if (result == 0 && itemX.IsSearchResult && itemY.IsSearchResult)
            {
                result = string.Compare(CDtListItemComparerCore.GetLocation(itemX), CDtListItemComparerCore.GetLocation(itemY), StringComparison.CurrentCultureIgnoreCase);
            }

            return result;
        }

        /// <summary>
        /// ごみ箱内の比較を実行する
        /// </summary>
        /// <param name="x">比較する最初のオブジェクト</param>
        /// <param name="y">比較する 2 番目のオブジェクト</param>
        /// <returns>x が y より小さい場合は負の値、x が y と等しい場合はゼロ、x が y より
        /// 大きい場合は正の値</returns>
        private int compareInRecycleBin(object x, object y)
        {

            // Unlike the folder and category strategies, no unwrapping is done here, so both
            // arguments must be IDtViewItemInfo.
            int result = 0;

            var itemX = x as IDtViewItemInfo;
            var itemY = y as IDtViewItemInfo;

            if (this.m_sortKey.Equals("Selnevel.elroVo.FileLeafName", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetName(itemX), CDtListItemComparerCore.GetName(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Location", StringComparison.OrdinalIgnoreCase))
            {
                // The Location key compares the original location recorded for the deleted item,
                // not its current place.
                result = string.Compare(CDtListItemComparerCore.GetOriginalLocation(itemX), CDtListItemComparerCore.GetOriginalLocation(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.FileSize", StringComparison.OrdinalIgnoreCase))
            {
                // Sizes come from GetRecycleFileSize and are compared as longs, giving -1, 0 or 1.
                long sizeX = CDtListItemComparerCore.GetRecycleFileSize(itemX);
                long sizeY = CDtListItemComparerCore.GetRecycleFileSize(itemY);
                if (sizeX < sizeY)
                {
                    result = -1;
                }
                else if (sizeX > sizeY)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Modified", StringComparison.OrdinalIgnoreCase))
            {
                // In the recycle bin the Modified key compares the deletion date returned by
                // GetDeleted.
                result = DateTime.Compare(CDtListItemComparerCore.GetDeleted(itemX), CDtListItemComparerCore.GetDeleted(itemY));
            }
            else
            {
                result = this.compareExtensionProperty(x, y);
            }

            if (result == 0)
            {
                result = string.Compare(CDtListItemComparerCore.GetName(itemX), CDtListItemComparerCore.GetName(itemY), StringComparison.CurrentCultureIgnoreCase);
            }

            // After the name, the recycle bin item ID separates deleted items that share a name.
            if (result == 0)
            {
                result = string.Compare(CDtListItemComparerCore.GetRecycleBinItemId(itemX), CDtListItemComparerCore.GetRecycleBinItemId(itemY), StringComparison.CurrentCultureIgnoreCase);
            }

            return result;
        }

        /// <summary>
        /// チェックアウトフォルダ内の比較を実行する
        /// </summary>
        /// <param name="x">比較する最初のオブジェクト</param>
        /// <param name="y">比較する 2 番目のオブジェクト</param>
        /// <returns>x が y より小さい場合は負の値、x が y と等しい場合はゼロ、x が y より
        /// 大きい場合は正の値</returns>
        private int compareInCheckoutFolder(object x, object y)
        {

            // The checkout folder supports four built-in keys. Other keys go to the extension
            // property lookup, and name then location break ties.
            int result = 0;

            var itemX = x as IDtViewItemInfo;
            var itemY = y as IDtViewItemInfo;

            if (this.m_sortKey.Equals("Selnevel.elroVo.FileLeafName", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetName(itemX), CDtListItemComparerCore.GetName(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Modified", StringComparison.OrdinalIgnoreCase))
            {
                // Modified and FileSize here use the file-system values from GetFSModified and
                // GetFSFileSize.
                result = DateTime.Compare(CDtListItemComparerCore.GetFSModified(itemX), CDtListItemComparerCore.GetFSModified(itemY));
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.FileSize", StringComparison.OrdinalIgnoreCase))
            {
                long sizeX = CDtListItemComparerCore.GetFSFileSize(itemX);
                long sizeY = CDtListItemComparerCore.GetFSFileSize(itemY);
                if (sizeX < sizeY)
                {
                    result = -1;
                }
                else if (sizeX > sizeY)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Location", StringComparison.OrdinalIgnoreCase))
            {
                // The Location key compares the original location, while the final tie-breaker
                // uses GetLocation.
                result = string.Compare(CDtListItemComparerCore.GetOriginalLocation(itemX), CDtListItemComparerCore.GetOriginalLocation(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else
            {
                result = this.compareExtensionProperty(x, y);
            }

            if (result == 0)
            {
                result = string.Compare(CDtListItemComparerCore.GetName(itemX), CDtListItemComparerCore.GetName(itemY), StringComparison.CurrentCultureIgnoreCase);
            }

            if (result == 0)
            {
                result = string.Compare(CDtListItemComparerCore.GetLocation(itemX), CDtListItemComparerCore.GetLocation(itemY), StringComparison.CurrentCultureIgnoreCase);
            }

            return result;
        }


        /// <summary>
        /// ワーキングフォルダ内の比較を実行する
        /// IWLF⇒原稿ファイルの優先順位で並び変える
        /// </summary>
        /// <param name="x">最初のオブジェクト</param>
        /// <param name="y">2 番目のオブジェクト</param>
        /// <returns>xがyより前ならマイナス、等しければ0、後ならプラス</returns>
        private int compareInWorkingFolder(object x, object y)
        {

            // Two structural rules precede the key: items whose name passes IsIwlf always come
            // first. Only items on the same side of that test are compared by key, then name, then
            // location.
            int result = 0;

            var itemX = x as IDtViewItemInfo;
            var itemY = y as IDtViewItemInfo;

            // Uses GetName rather than FileLeafName, which is what compareInFolder uses for the
            // same test.
            bool xExistIwlf = CDtBrowserCheckUtility.IsIwlf(CDtListItemComparerCore.GetName(itemX));
            bool yExistIwlf = CDtBrowserCheckUtility.IsIwlf(CDtListItemComparerCore.GetName(itemY));
            if (xExistIwlf && !yExistIwlf)
            {
                return -1;
            }

            if (!xExistIwlf && yExistIwlf)
            {
                return 1;
            }

            if (this.m_sortKey.Equals("Selnevel.elroVo.FileLeafName", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetName(itemX), CDtListItemComparerCore.GetName(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.FileExtension", StringComparison.OrdinalIgnoreCase))
            {
                // FileExtension compares the value returned by GetFileType, while Extension
                // compares GetFileExtension.
                result = string.Compare(CDtListItemComparerCore.GetFileType(itemX), CDtListItemComparerCore.GetFileType(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Extension", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetFileExtension(itemX), CDtListItemComparerCore.GetFileExtension(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Created", StringComparison.OrdinalIgnoreCase))
            {
                result = DateTime.Compare(CDtListItemComparerCore.GetCreated(itemX), CDtListItemComparerCore.GetCreated(itemY));
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Modified", StringComparison.OrdinalIgnoreCase))
            {
                result = DateTime.Compare(CDtListItemComparerCore.GetModified(itemX), CDtListItemComparerCore.GetModified(itemY));
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.FileSize", StringComparison.OrdinalIgnoreCase))
            {
                long sizeX = CDtListItemComparerCore.GetFileSize(itemX);
                long sizeY = CDtListItemComparerCore.GetFileSize(itemY);
                // The long sizes convert implicitly to double for getCompare. For example, 2048
                // against 1024 gives 1. The conversion is exact up to 2^53.
                result = getCompare(sizeX, sizeY);
            }
            else if (this.m_sortKey.Equals(CDtWorkingFolderConstants.ITEM_PROPERTY_IMPORTED, StringComparison.OrdinalIgnoreCase))
            {
                // Working-folder-only keys come from CDtWorkingFolderConstants rather than
                // literals.
                result = DateTime.Compare(CDtListItemComparerCore.GetImported(itemX), CDtListItemComparerCore.GetImported(itemY));
            }
            else if (this.m_sortKey.Equals(CDtWorkingFolderConstants.ITEM_PROPERTY_TRANSFERTYPE, StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetTransferType(itemX), CDtListItemComparerCore.GetTransferType(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else
            {
                result = this.compareExtensionProperty(x, y);
            }


            // Name, then location, breaks ties so that equal entries from different places still
            // order deterministically.
            if (result == 0)
            {
                result = string.Compare(CDtListItemComparerCore.GetName(itemX), CDtListItemComparerCore.GetName(itemY), StringComparison.CurrentCultureIgnoreCase);
            }

            if (result == 0)
            {
                result = string.Compare(CDtListItemComparerCore.GetLocation(itemX), CDtListItemComparerCore.GetLocation(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            return result;
        }

        /// <summary>
        /// カテゴリ内の比較を実行する
        /// </summary>
        /// <param name="x">比較する最初のオブジェクト</param>
        /// <param name="y">比較する 2 番目のオブジェクト</param>
        /// <returns>x が y より小さい場合は負の値、x が y と等しい場合はゼロ、x が y より
        /// 大きい場合は正の値</returns>
        private int compareInCategory(object x, object y)
        {

            // Category contents mix category search entries and files. The recycle bin goes last,
            // search entries before files, new-search entries first, then condition order, then
            // name. Files are compared by key, then by ID.
            int result = 0;
            var itemX = x as IDtViewItemInfo;
            var itemY = y as IDtViewItemInfo;
            var xMotherChildInfo = x as CDtTreeItemViewModel;
            var yMotherChildInfo = y as CDtTreeItemViewModel;

            // Unwraps tree view models only when neither argument is an IDtViewItemInfo, the same
            // rule as compareInitialSetting.
            if ((itemX == null) && (itemY == null))
            {
                itemX = xMotherChildInfo.ViewItem;
                itemY = yMotherChildInfo.ViewItem;
            }

            if (itemX.Equals(itemY))
            {
                return 0;
            }

            // The recycle bin is pinned last, as in compareInFolder.
            if (itemX as CDtRecycleBin != null)
            {
                return 1;
            }
            else if (itemY as CDtRecycleBin != null)
            {
                return -1;
            }

            //カテゴリ地名(X) & ファイル
            var xCategorySearch = itemX as CDtCategorySearchItemWrapper;
            // Both casts are kept because the type mix decides which rule applies. Pairs matching
            // none of the branches below leave result at 0.
            var xFile = itemX as CDtFileItemWrapper;
            var yCategorySearch = itemY as CDtCategorySearchItemWrapper;
            var yFile = itemY as CDtFileItemWrapper;
            if ((xCategorySearch != null) && (yFile != null))
            {
                return -1;
            }
            //ファイル(X) & カテゴリ地名
            else if ((xFile != null) && (yCategorySearch != null))
            {
                return 1;
            }
            //カテゴリ地名 & カテゴリ地名
            else if ((xCategorySearch != null) && (yCategorySearch != null))
            {

                // カテゴリ地名の追加ボタン
                // 一番左に表示させる
                if (itemX.ViewItemInfoType.Equals(DtViewItemInfoType.CategoryNewSearchItem))
                {
                    // Checked on x first: if x is the new-search entry it goes first; otherwise y
                    // being one puts y first.
                    return -1;
                }
                else if (yCategorySearch.ViewItemInfoType.Equals(DtViewItemInfoType.CategoryNewSearchItem))
                {
                    return 1;
                }
                else
                {
                    // 通常の比較ロジック

                    // カテゴリアドレスが一致しているか確認。不一致の場合は0を返却する。
                    string xCategoryAddress = xCategorySearch.CategoryAddress;
                    // Both addresses are used in the check below; a null X address would fail on
                    // Equals.
                    string yCategoryAddress = yCategorySearch.CategoryAddress;

                    if (!xCategoryAddress.Equals(yCategoryAddress, StringComparison.OrdinalIgnoreCase))
                    {
                        // Entries under different addresses are not ordered against each other by
                        // this comparer.
                        return 0;
                    }

                    // カテゴリ地名検索文字条件に従って、比較を行う
                    result = categorySearchConditionSort(xCategorySearch, yCategorySearch, xCategoryAddress);

                    // カテゴリ地名検索条件のソートで一致しない場合は地名をチェックする
                    if (result != 0)
                    {
                        // A non-zero result from the configured condition order is final; the name
                        // is only consulted when the condition order gives 0.
                        return result;
                    }

                    // A null Item yields a null name, and string.Compare places null before any
                    // non-null string.
                    result = string.Compare(xCategorySearch.Item != null ? xCategorySearch.Item.Name : null, yCategorySearch.Item != null ? yCategorySearch.Item.Name : null, StringComparison.CurrentCultureIgnoreCase);
                    return result;
                }
            }
            // ファイル & ファイル
            else if ((xFile != null) && (yFile != null))
            {
                // Files in a category use the shared key comparison. ID, not name, is the
                // tie-breaker here.
                result = this.compareItemProperty(x, y);
                if (result == 0)
                {
                    result = string.Compare(CDtListItemComparerCore.GetID(itemX), CDtListItemComparerCore.GetID(itemY), StringComparison.CurrentCultureIgnoreCase);
                }

                return result;
            }

            // Reached for pairs such as two items that are neither search entries nor files; they
            // compare equal.
            return result;
        }

        /// <summary>
        /// カテゴリ地名検索条件によるカテゴリファイルの並び制御
        /// </summary>
        /// <remarks>ドキュメントID,カテゴリアドレス,カテゴリエントリID,更新日,条件,ソート順</remarks>
        /// <remarks>00000001,"製品情報記述書",00000001,2013-05-09 15:00:34,K,1</remarks>
        /// <param name="i_searchItemX">カテゴリ地名のリスト</param>
        /// <param name="i_searchItemY">カテゴリ地名のリスト</param>
        /// <param name="i_categoryAddressX">カテゴリアドレス</param>
        /// <returns>xがyより前ならマイナス、等しければ0、後ならプラス</returns>
        private static int categorySearchConditionSort(CDtCategorySearchItemWrapper i_searchItemX, CDtCategorySearchItemWrapper i_searchItemY, string i_categoryAddressX)
        {
            // Orders two entries under the same address by their position in that address's
            // condition list. Entries with a known position come first; two unknown entries tie at
            // 0.
            int result = 0;

            // 対象カテゴリアドレスでの検索文字と検索条件一覧を取得する
            CDtCategorySearchConditionData cdtCategorySearchConditionData = CDtCategorySearchConditionContainer.GetInstance().GetCategorySearchConditionData(i_categoryAddressX);

            // カテゴリ地名の名称が取得でき、かつ、検索条件が取得できる場合のみ比較する（例外的な動作が起きなければnullになることはない）
            int indexX = -1;
            // -1 marks "no position", both when Item is null and when GetIndex finds no match.
            int indexY = -1;

            //X,Yないしは片方のみ値が存在しない場合に一番下に並ぶように比較処理をする
            if (i_searchItemX.Item != null)
            {
                indexX = cdtCategorySearchConditionData.GetIndex(i_searchItemX.Item.Name, i_searchItemX.Item.ID);
            }

            if (i_searchItemY.Item != null)
            {
                indexY = cdtCategorySearchConditionData.GetIndex(i_searchItemY.Item.Name, i_searchItemY.Item.ID);
            }

            // When both are found, the later position sorts later: indices 3 and 1 give 1, and
            // indices 1 and 3 give -1.
            if (indexX != -1 && indexY != -1)
            {
                //X,Yともに存在する場合
                if (indexX > indexY)
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
            }
            else if (indexX == -1 && indexY != -1)
            {
                //Xが空の場合
                result = 1;
            }
            else if (indexX != -1 && indexY == -1)
            {
                //Yが空の場合
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// アイテムのプロパティの比較を実行する
        /// </summary>
        /// <param name="x">比較する最初のオブジェクト</param>
        /// <param name="y">比較する 2 番目のオブジェクト</param>
        /// <returns>x が y より小さい場合は負の値、x が y と等しい場合はゼロ、x が y より
        /// 大きい場合は正の値</returns>
        private int compareItemProperty(object x, object y)
        {
            // Maps each built-in key to one accessor on CDtListItemComparerCore. Any other key is
            // treated as an extension property name.
            int result = 0;
            var itemX = x as IDtViewItemInfo;
            var itemY = y as IDtViewItemInfo;
            // Unwraps tree view models so that this method accepts the same arguments as
            // compareInFolder and compareInCategory.
            compareInitialSetting(x, y, ref itemX, ref itemY);

            if (this.m_sortKey.Equals("Selnevel.elroVo.IsCheckout", StringComparison.OrdinalIgnoreCase))
            {
                bool boolX = CDtListItemComparerCore.GetCheckoutStatus(itemX);
                bool boolY = CDtListItemComparerCore.GetCheckoutStatus(itemY);
                // bool.CompareTo places false before true, so items that are not checked out come
                // first when ascending.
                result = boolX.CompareTo(boolY);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.FileLeafName", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetName(itemX), CDtListItemComparerCore.GetName(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Location", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetLocation(itemX), CDtListItemComparerCore.GetLocation(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.FileExtension", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetFileType(itemX), CDtListItemComparerCore.GetFileType(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Extension", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetFileExtension(itemX), CDtListItemComparerCore.GetFileExtension(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Created", StringComparison.OrdinalIgnoreCase))
            {
                result = DateTime.Compare(CDtListItemComparerCore.GetCreated(itemX), CDtListItemComparerCore.GetCreated(itemY));
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Modified", StringComparison.OrdinalIgnoreCase))
            {
                result = DateTime.Compare(CDtListItemComparerCore.GetModified(itemX), CDtListItemComparerCore.GetModified(itemY));
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.FileSize", StringComparison.OrdinalIgnoreCase))
            {
                // File size is compared as long here, rather than through the double-based
                // getCompare.
                result = compareFileSizeProperty(itemX, itemY);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Author", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetCreatedAuthor(itemX), CDtListItemComparerCore.GetCreatedAuthor(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Editor", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetModifiedAuthor(itemX), CDtListItemComparerCore.GetModifiedAuthor(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.CheckoutUser", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetCheckoutDest(itemX), CDtListItemComparerCore.GetCheckoutDest(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.CurrentVersion", StringComparison.OrdinalIgnoreCase))
            {
                double xVer = 0.0;
                double yVer = 0.0;
                // Parses with the invariant culture, allowing exponents and thousands separators,
                // so "1,000" reads as 1000.
                var isXDou = double.TryParse(CDtListItemComparerCore.GetVersion(itemX), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out xVer);
                var isYDou = double.TryParse(CDtListItemComparerCore.GetVersion(itemY), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out yVer);

                // Numeric comparison applies only when both versions parse. "10.0" against "9.5"
                // then gives 1, whereas the string comparison would give -1.
                if (isXDou.Equals(true) && isYDou.Equals(true))
                {
                    result = getCompare(xVer, yVer);
                }
                else
                {
                    // If either version fails to parse, both are compared as strings, so mixed
                    // numeric and text versions order by text.
                    result = string.Compare(CDtListItemComparerCore.GetVersion(itemX), CDtListItemComparerCore.GetVersion(itemY), StringComparison.CurrentCultureIgnoreCase);
                }
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.UnreadStatus", StringComparison.OrdinalIgnoreCase))
            {
                // Only the presence of an unread image is compared: items with one sort after
                // items without, and two of the same kind tie.
                if (itemX.UnreadStatusImageSource != null)
                {
                    if (itemY.UnreadStatusImageSource != null)
                    {
                        result = 0;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else
                {
                    if (itemY.UnreadStatusImageSource != null)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.AutoExecutionStatus", StringComparison.OrdinalIgnoreCase))
            {
                // The sign of the difference sets the order, for example 3 - 1 = 2 puts x after y.
                result = itemX.AutoExecutionStatus - itemY.AutoExecutionStatus;
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Summary", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetSummary(itemX), CDtListItemComparerCore.GetSummary(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.Id", StringComparison.OrdinalIgnoreCase))
            {
                result = string.Compare(CDtListItemComparerCore.GetID(itemX), CDtListItemComparerCore.GetID(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.CheckoutDateTime", StringComparison.OrdinalIgnoreCase))
            {
                result = DateTime.Compare(CDtListItemComparerCore.GetCheckoutDateTime(itemX), CDtListItemComparerCore.GetCheckoutDateTime(itemY));
            }
            else if (this.m_sortKey.Equals("Selnevel.elroVo.CategoryDocumentIcon", StringComparison.OrdinalIgnoreCase))
            {
                // 文書ファイルのファイル種類であるファイル拡張子でソート
                result = string.Compare(CDtListItemComparerCore.GetFileExtension(itemX), CDtListItemComparerCore.GetFileExtension(itemY), StringComparison.CurrentCultureIgnoreCase);
            }
            else
            {
                // Passes the raw arguments, which compareExtensionProperty casts again itself.
                result = this.compareExtensionProperty(x, y);
            }

            return result;
        }

        /// <summary>
        /// Compares GetFileSize values as longs, giving -1, 0 or 1 without converting to double.
        /// </summary>
        private static int compareFileSizeProperty(IDtViewItemInfo i_itemX, IDtViewItemInfo i_itemY)
        {
            int result = 0;
            long sizeX = CDtListItemComparerCore.GetFileSize(i_itemX);
            long sizeY = CDtListItemComparerCore.GetFileSize(i_itemY);
            if (sizeX < sizeY)
            {
                result = -1;
            }
            else if (sizeY < sizeX)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Replaces both locals with the ViewItem of each tree view model, and only when both are
        /// null. If just one argument is an IDtViewItemInfo, nothing is changed.
        /// </summary>
        private static void compareInitialSetting(object x, object y, ref IDtViewItemInfo itemX, ref IDtViewItemInfo itemY)
        {
            if ((itemX == null) && (itemY == null))
            {
                var xMotherChildInfo = x as CDtTreeItemViewModel;
                var yMotherChildInfo = y as CDtTreeItemViewModel;
                itemX = xMotherChildInfo.ViewItem;
                itemY = yMotherChildInfo.ViewItem;
            }
        }

        /// <summary>
        /// 拡張プロパティの比較を実行する
        /// </summary>
        /// <param name="x">比較する最初のオブジェクト</param>
        /// <param name="y">比較する 2 番目のオブジェクト</param>
        /// <returns>x が y より小さい場合は負の値、x が y と等しい場合はゼロ、x が y より
        /// 大きい場合は正の値</returns>
        private int compareExtensionProperty(object x, object y)
        {

            // Finds the property named by m_sortKey on each item and compares it according to its
            // Format type. Missing properties on both sides give 0.
            int result = 0;

            var itemX = x as IDtViewItemInfo;
            var itemY = y as IDtViewItemInfo;

            CDtItemProperty propertyX = this.getExtensionProperty(itemX);
            CDtItemProperty propertyY = this.getExtensionProperty(itemY);
            try
            {

                // The type comes from X's property when present, otherwise from Y's, so a pair
                // where only one side has the property is still compared by that type.
                Type valueType = null;
                if (propertyX != null)
                {
                    valueType = propertyX.Format;
                }
                else if (propertyY != null)
                {
                    valueType = propertyY.Format;
                }
                else
                {
                    return result;
                }

                // Type checks use Equals on System.Type, so a format that is only assignable to
                // one of these types falls through to the object-string comparison.
                if (valueType.Equals(typeof(double)))
                {
                    double valueX = CDtListItemComparerCore.GetExtensionDouble(propertyX);
                    double valueY = CDtListItemComparerCore.GetExtensionDouble(propertyY);
                    result = getCompare(valueX, valueY);
                }
                else if (valueType.Equals(typeof(long)))
                {
                    long valueX = CDtListItemComparerCore.GetExtensionInt64(propertyX);
                    long valueY = CDtListItemComparerCore.GetExtensionInt64(propertyY);
                    if (valueX < valueY)
                    {
                        result = -1;
                    }
                    else if (valueX > valueY)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else if (valueType.Equals(typeof(int)))
                {
                    int valueX = CDtListItemComparerCore.GetExtensionInt32(propertyX);
                    int valueY = CDtListItemComparerCore.GetExtensionInt32(propertyY);
                    // The ints convert implicitly to double for getCompare; every int converts
                    // exactly.
                    result = getCompare(valueX, valueY);
                }
                else if (valueType.Equals(typeof(decimal)))
                {
                    decimal valueX = CDtListItemComparerCore.GetExtensionDecimal(propertyX);
                    decimal valueY = CDtListItemComparerCore.GetExtensionDecimal(propertyY);
                    result = decimalCompare(valueX, valueY);
                }
                else if (valueType.Equals(typeof(DateTime)))
                {
                    result = DateTime.Compare(CDtListItemComparerCore.GetExtensionDateTime(propertyX), CDtListItemComparerCore.GetExtensionDateTime(propertyY));
                }
                else if (valueType.Equals(typeof(string)))
                {
                    result = string.Compare(CDtListItemComparerCore.GetExtensionString(propertyX), CDtListItemComparerCore.GetExtensionString(propertyY), StringComparison.CurrentCultureIgnoreCase);
                }
                else if (valueType.Equals(typeof(bool)) || valueType.Equals(typeof(bool?)))
                {
                    // bool and bool? share one comparison, which also decides the HasMemo case.
                    result = booleanCompare(itemX, itemY, propertyX, propertyY);
                }
                else if (valueType.Equals(typeof(CDtItemExtensionProperty)))
                {
                    // Extension properties of this type carry their own PropertyType. Types other
                    // than CCabDecimal and CCabChoice leave result at 0.
                    CDtItemExtensionProperty itemExtensionPropertyX = CDtListItemComparerCore.GetExtensionItemExtensionProperty(propertyX);
                    CDtItemExtensionProperty itemExtensionPropertyY = CDtListItemComparerCore.GetExtensionItemExtensionProperty(propertyY);
                    // CCabDecimal is chosen when either side reports it, so a pair where only one
                    // side has the property is still compared numerically.
                    if ((itemExtensionPropertyX != null && itemExtensionPropertyX.PropertyType.Equals(DtExtensionPropertyType.CCabDecimal))
                        || (itemExtensionPropertyY != null && itemExtensionPropertyY.PropertyType.Equals(DtExtensionPropertyType.CCabDecimal)))
                    {
                        result = cCabDecimalCompare(itemExtensionPropertyX, itemExtensionPropertyY);
                    }
                    else if ((itemExtensionPropertyX != null && itemExtensionPropertyX.PropertyType.Equals(DtExtensionPropertyType.CCabChoice))
                        || (itemExtensionPropertyY != null && itemExtensionPropertyY.PropertyType.Equals(DtExtensionPropertyType.CCabChoice)))
                    {
                        // A missing side stays an empty string, and a Value that is not a string
                        // becomes null through `as`. string.Compare orders null before "".
                        string valueX = string.Empty;
                        string valueY = string.Empty;
                        if (itemExtensionPropertyX != null)
                        {
                            valueX = itemExtensionPropertyX.Value as string;
                        }

                        if (itemExtensionPropertyY != null)
                        {
                            valueY = itemExtensionPropertyY.Value as string;
                        }

                        result = string.Compare(valueX, valueY, StringComparison.CurrentCultureIgnoreCase);
                    }
                }
                else
                {
                    // Any other format is compared through its string form.
                    result = string.Compare(CDtListItemComparerCore.GetExtensionObjectString(propertyX), CDtListItemComparerCore.GetExtensionObjectString(propertyY), StringComparison.CurrentCultureIgnoreCase);
                }
            }
            catch (InvalidCastException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            return result;
        }

        /// <summary>
        /// CAB Decimal Compare
        /// </summary>
        /// <param name="extensionPropertyX">extension Property X</param>
        /// <param name="extensionPropertyY">extension Property Y</param>
        /// <returns>int</returns>
        private static int cCabDecimalCompare(CDtItemExtensionProperty extensionPropertyX, CDtItemExtensionProperty extensionPropertyY)
        {
            // Missing properties and null, empty or non-string values all count as 0.0. A negative
            // value therefore sorts before a missing one.
            int result = 0;
            double valueX = 0.0;
            double valueY = 0.0;

            // Reused for both sides; each side assigns it before reading.
            string cabValue = string.Empty;

            if (extensionPropertyX != null)
            {
                cabValue = extensionPropertyX.Value as string;
                if (!string.IsNullOrEmpty(cabValue))
                {
                    valueX = CDtBrowserConvertUtility.ParseToDouble(cabValue);
                }
            }

            if (extensionPropertyY != null)
            {
                cabValue = extensionPropertyY.Value as string;
                if (!string.IsNullOrEmpty(cabValue))
                {
                    valueY = CDtBrowserConvertUtility.ParseToDouble(cabValue);
                }
            }

            // Explicit three-way comparison yields exactly -1, 0 or 1.
            if (valueX < valueY)
            {
                result = -1;
            }
            else if (valueX > valueY)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// boolean Compare
        /// </summary>
        /// <param name="itemX">itemX</param>
        /// <param name="itemY">itemY</param>
        /// <param name="propertyX">propertyX</param>
        /// <param name="propertyY">propertyY</param>
        /// <returns>int</returns>
        private static int booleanCompare(IDtViewItemInfo itemX, IDtViewItemInfo itemY, CDtItemProperty propertyX, CDtItemProperty propertyY)
        {
            // The HasMemo property is sorted by memo colour number rather than by its boolean
            // value. Other booleans order null first, then false, then true.
            int result;
            // メモ付原本の並び替えはBrowserのみの判断条件にする
            // プロパティがnullの場合を加味し、プロパティ名のみで比較する
            if (propertyX != null && "Selnevel.elroVo.HasMemo".Equals(propertyX.Item, StringComparison.OrdinalIgnoreCase) ||
              propertyY != null && "Selnevel.elroVo.HasMemo".Equals(propertyY.Item, StringComparison.OrdinalIgnoreCase))
            {
                int memoColorNumX = CDtListItemComparerCore.GetExtensionMemoColorNum(itemX);
                int memoColorNumY = CDtListItemComparerCore.GetExtensionMemoColorNum(itemY);
                // The int colour numbers go through the double-based getCompare, which is exact
                // for every int.
                result = getCompare(memoColorNumX, memoColorNumY);
            }
            else
            {
                bool? valueX = CDtListItemComparerCore.GetExtensionBoolean(propertyX);
                bool? valueY = CDtListItemComparerCore.GetExtensionBoolean(propertyY);
                // A null X sorts before any non-null Y, and two nulls tie.
                if (valueX == null)
                {
                    if (valueY == null)
                    {
                        result = 0;
                    }
                    else
                    {
                        result = -1;
                    }
                }
                else
                {
                    // valueY is boxed, and a null bool? boxes to null. Boolean.CompareTo returns a
                    // positive value against null, so a non-null X sorts after a null Y.
                    result = valueX.Value.CompareTo(valueY);
                }
            }
            return result;
        }

        /// <summary>
        /// アイテムのプロパティの比較を実行する
        /// </summary>
        /// <param name="valueX">ValueX</param>
        /// <param name="valueY">ValueY</param>
        /// <returns>int</returns>
        private static int getCompare(double valueX, double valueY)
        {
            // Returns exactly -1, 0 or 1. If either value is NaN, both comparisons are false and
            // the result is 0. The method also serves int and long callers through implicit
            // conversion.
            int result;
            if (valueX < valueY)
            {
                result = -1;
            }
            else if (valueX > valueY)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Decimal比較
        /// </summary>
        /// <param name="valueX">ValueX</param>
        /// <param name="valueY">ValueY</param>
        /// <returns>int</returns>
        private static int decimalCompare(decimal valueX, decimal valueY)
        {
            // Compares decimals exactly, without converting to double, returning -1, 0 or 1.
            int result;
            if (valueX < valueY)
            {
                result = -1;
            }
            else if (valueX > valueY)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// 拡張プロパティのプロパティを取得する
        /// </summary>
        /// <param name="item">アイテム</param>
        /// <returns>CDtItemProperty</returns>
        private CDtItemProperty getExtensionProperty(IDtViewItemInfo item)
        {
            // Without a key there is nothing to look up, so null is returned.
            if (!string.IsNullOrEmpty(this.m_sortKey))
            {
                if (item == null)
                {
                    return null;
                }

                // Only file wrappers, folder wrappers and working folder items carry extension
                // properties here; any other item type yields null.
                IList<CDtItemProperty> itemProperties = null;
                var fileDataItem = item as CDtFileItemWrapper;
                if (fileDataItem == null)
                {
                    var folderDataItem = item as CDtFolderItemWrapper;
                    if (folderDataItem == null)
                    {
                        var workingFolderItem = item as CDtWorkingFolderItem;
                        if (workingFolderItem == null)
                        {
                            return null;
                        }

                        itemProperties = workingFolderItem.ExtendProperties;
                    }
                    else
                    {
                        itemProperties = folderDataItem.ExtendProperties;
                    }
                }
                else
                {
                    itemProperties = fileDataItem.ExtendProperties;
                }

                // Items are matched by name, ordinal and ignoring case. If several match, the
                // first in list order is returned.
                foreach (CDtItemProperty itemExtensionProperty in itemProperties)
                {
                    if (this.m_sortKey.Equals(itemExtensionProperty.Item, StringComparison.OrdinalIgnoreCase))
                    {
                        return itemExtensionProperty;
                    }
                }
            }

            // Reached when no property has the key's name; compareExtensionProperty then falls
            // back to the other side's type or returns 0.
            return null;
        }
    }
}
