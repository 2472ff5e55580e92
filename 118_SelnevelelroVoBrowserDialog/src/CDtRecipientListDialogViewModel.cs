/*
 * Holds the state a recipient-list dialog binds to: the column configuration, list display type,
 * thumbnail data type, a page-display flag and the recipient items. Every setter raises a change
 * notification through the base class's NotifyPropertyChanged so bound views refresh. The
 * recipient collection is created lazily on first read and can be swapped wholesale through
 * SetListItems, which also notifies. A column configuration handed in has IsSetCommand switched
 * off on each of its columns before it is stored.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 送信先リストダイアログのビューモデル
    /// </summary>
    public class CDtRecipientListDialogViewModel : CDtViewModelBase
    {
        #region メンバー変数
        /// <summary>列情報</summary>
        private Selnevel.elroVo.Browser.ViewModel.Common.CDtColumnConfig m_columnConfig;

        /// <summary>表示するファイルリストの種類</summary>
        private DtFileListType m_displayfileListType = DtFileListType.Detail;

        /// <summary>サムネイルのデータタイプ</summary>
        private DtThumbnailDataType m_thumbnailDataType = DtThumbnailDataType.Mixed;

        /// <summary>ページを表示するかのフラグ</summary>
        private bool m_isShowPage;

        /// <summary>リスト</summary>
        private ObservableCollection<IDtViewItemInfo> m_listItems;
        #endregion

        #region プロパティ

        /// <summary>
        /// 列情報
        /// </summary>
        public Selnevel.elroVo.Browser.ViewModel.Common.CDtColumnConfig ColumnConfig
        {
            get { return this.m_columnConfig; }
            set
            {
                // A null configuration is stored as is; otherwise IsSetCommand is cleared on every
                // column in AllColumns before the object is kept.
                if (value != null)
                {
                    foreach (CDtColumnInfo columnInfo in value.AllColumns)
                    {
                        columnInfo.IsSetCommand = false;
                    }
                }
                this.m_columnConfig = value;
                NotifyPropertyChanged(nameof(this.ColumnConfig));
            }
        }

        /// <summary>
        /// ブラウザタイプ（常にキャビネット）
        /// </summary>
        public static DtBrowserType BrowserType
        {
            get
            {
                // Static and fixed, so it does not depend on any instance state.
                return DtBrowserType.Cabinet;
            }
        }

        /// <summary>
        /// 表示するファイルリストの種類
        /// </summary>
        public DtFileListType DisplayFileListType
        {
            get { return this.m_displayfileListType; }
            set
            {
                // A real change also raises the ColumnConfig notification, so bindings on the
                // column set re-evaluate; the DisplayFileListType notification below fires even
                // when the value is unchanged.
                if (this.m_displayfileListType != value)
                {
                    this.m_displayfileListType = value;
                    NotifyPropertyChanged(nameof(this.ColumnConfig));
                }
                NotifyPropertyChanged(nameof(this.DisplayFileListType));
            }
        }

        /// <summary>
        /// サムネイルのデータタイプ
        /// </summary>
        public DtThumbnailDataType ThumbnailDataType
        {
            get { return this.m_thumbnailDataType; }
            set
            {
                this.m_thumbnailDataType = value;
                NotifyPropertyChanged(nameof(this.ThumbnailDataType));
            }
        }

        /// <summary>
        /// ページを表示するかのフラグ
        /// </summary>
        public bool IsShowPage
        {
            get { return this.m_isShowPage; }
            set
            {
                this.m_isShowPage = value;
                this.NotifyPropertyChanged(nameof(this.IsShowPage));
            }
        }

        /// <summary>
        /// リストアイテム更新
        /// </summary>
        /// <param name="i_listItems">新しいリスト</param>
        public void SetListItems(ObservableCollection<IDtViewItemInfo> i_listItems)
        {
            // The passed collection itself becomes the list and is not copied; passing null leaves
            // the getter to create an empty collection on the next read.
            this.m_listItems = i_listItems;
            NotifyPropertyChanged(nameof(this.ListItems));
        }

        /// <summary>
        /// リストアイテム
        /// </summary>
        public ObservableCollection<IDtViewItemInfo> ListItems
        {
            get
            {
                // Created on first read so the getter never returns null to a binding.
                if (this.m_listItems == null)
                {
                    this.m_listItems = new ObservableCollection<IDtViewItemInfo>();
                }

                return this.m_listItems;
            }
        }
        #endregion
    }
}
