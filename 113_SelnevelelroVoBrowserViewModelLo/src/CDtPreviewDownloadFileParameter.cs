/*
 * Holds the values needed to preview-download an item: the selected view item, the navigation pane
 * directory, the thumbnail flag and the item status. All four are set once by the constructor and
 * exposed through read-only properties. IsFaxPreview is not stored; it is worked out on each read
 * from the runtime type of the selected item.
 */
using System.Runtime.CompilerServices;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// プレビューダウンロードファイル用のパラメータ設定
    /// </summary>
    public class CDtPreviewDownloadFileParameter
    {
        #region メンバ定義

        // 選択されていた表示アイテム
        private IDtViewItemInfo m_selectedItem;

        // ナビゲーションペインのディレクトリアイテム
        private CDtTreeItemViewModel m_navigationPaneDirectoryItem;

        // サムネイル判定框
        private bool m_thumbnailFlag;

        // プレビュー対象ステータス
        private DtPreviewItemStatus m_itemStatus;

        #endregion

        #region プロパティ

        /// <summary>
        /// プレビュー対象ファイルアイテム情報
        /// </summary>
        public IDtViewItemInfo ViewItemInfo
        {
            get { return this.m_selectedItem; }
        }

        /// <summary>
        /// ナビゲーションペインのディレクトリアイテム
        /// </summary>
        public CDtTreeItemViewModel NavigationPaneDirectoryItem
        {
            get { return this.m_navigationPaneDirectoryItem; }
        }

        /// <summary>
        /// サムネイル判定サムネイル判定
        /// </summary>
        public bool ThumbnailFlg
        {
            get { return this.m_thumbnailFlag; }
        }

        /// <summary>
        /// プレビュー対象ファイル状態
        /// </summary>
        public DtPreviewItemStatus ItemStatus
        {
            get { return this.m_itemStatus; }
        }

        /// <summary>
        /// ファクスのプレビューかどうか
        /// </summary>
        public bool IsFaxPreview
        {
            get
            {
                bool l_IsFax = false;
                // True only when the stored item is a CDtFaxItemWrapper or a type derived from it;
                // a null item gives false.
                if (this.m_selectedItem is CDtFaxItemWrapper)
                {
                    l_IsFax = true;
                }
                return l_IsFax;
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_viewItemInfo">オープン表示アイテム</param>
        /// <param name="i_navigationPaneDirectoryItem">ナビゲーションペインのディレクトリアイテム情報</param>
        /// <param name="i_thumbnailFlg">サムネイル判定判定</param>
        /// <param name="i_itemStatus">プレビュー対象ファイル状態</param>
        public CDtPreviewDownloadFileParameter(IDtViewItemInfo i_viewItemInfo, CDtTreeItemViewModel i_navigationPaneDirectoryItem, bool i_thumbnailFlg, DtPreviewItemStatus i_itemStatus)
        {
            try
            {
                // The arguments are stored as given, without null checks, and the finally block
                // writes the end log entry on every exit from the constructor.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"), null, null);
                this.m_selectedItem = i_viewItemInfo;
                this.m_navigationPaneDirectoryItem = i_navigationPaneDirectoryItem;
                this.m_thumbnailFlag = i_thumbnailFlg;
                this.m_itemStatus = i_itemStatus;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"), null, null);
            }
        }
        #endregion
    }
}
