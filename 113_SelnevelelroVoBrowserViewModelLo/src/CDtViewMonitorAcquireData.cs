/*
 * Carries one display-update request for the view monitor queue. It holds the directory tree item
 * the request belongs to, the item to fetch, its update type, an optional old path for renames and
 * an optional list of further files for multi-file updates. Its equality rules decide which queued
 * requests CheckRequestQueue treats as the same work. Equals covers same-file requests that are
 * not renames and matches against single file entries. EqualsRename links a new rename to the
 * queued request whose file it renames.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic {

    /// <summary>
    /// 更新受け渡し用データクラスです。
    /// </summary>
    public class CDtViewMonitorAcquireData {

        private CDtTreeItemViewModel m_selectedDirectoryItem = null;

        private GetItemDataDelegete m_getItemDataDelegete = null;

        private UpdateViewDelegate m_updateViewDelegate = null;

        private object m_item = null;

        /// <summary>
        /// Returns the CDtItem location or the working folder address. For a null item or any other
        /// item type it returns an empty string.
        /// </summary>
        public string Location {
            get {
                string retString = String.Empty;

                if (Item != null) {
                    CDtItem cdtItem = Item as CDtItem;
                    if (cdtItem != null) {
                        retString = cdtItem.Location;
                    }
                    else {
                        CDtWorkingFolderItem iPgWorkingFolderItem = Item as CDtWorkingFolderItem;
                        if (iPgWorkingFolderItem != null) {
                            retString = iPgWorkingFolderItem.Address;
                        }
                    }
                }

                return retString;
            }
        }

        public CDtTreeItemViewModel SelectedDirectoryItem {
            get {
                return m_selectedDirectoryItem;
            }
            set {
                m_selectedDirectoryItem = value;
            }
        }


        public GetItemDataDelegete GetItemDataDelegete {
            get {
                return m_getItemDataDelegete;
            }
            set {
                m_getItemDataDelegete = value;
            }
        }


        public UpdateViewDelegate UpdateViewDelegate {
            get {
                return m_updateViewDelegate;
            }
            set {
                m_updateViewDelegate = value;
            }
        }


        public object Item {
            get {
                return m_item;
            }
            set {
                m_item = value;
            }
        }

        /// <summary>
        /// Set only by the constructor, so a request built with the parameterless constructor keeps
        /// the enum's default value.
        /// </summary>
        private DtUpdateType m_updateType;
        public DtUpdateType UpdateType {
            get {
                return m_updateType;
            }
        }

        private String m_oldFilePath = String.Empty;
        public String OldFilePath {
            get {
                return m_oldFilePath;
            }
            set {
                m_oldFilePath = value;
            }
        }

        private bool m_isGotItem = false;
        public bool IsGotItem {
            get {
                return m_isGotItem;
            }
            set {
                m_isGotItem = value;
            }
        }

        [System.CLSCompliant(false)]
        public CDtThumbnailsRequest ThumbnailsRequest { get; set; }

        /// <summary>
        /// 再描画用プロパティ(複数選択更新用)
        /// </summary>
        private IList<CDtViewMonitorAcquireSimpleData> m_dataList = new List<CDtViewMonitorAcquireSimpleData>();
        /// <summary>
        /// The list object never changes, but CheckRequestQueue removes entries from it while the
        /// request is still queued. An empty list marks a single-file request.
        /// </summary>
        public IList<CDtViewMonitorAcquireSimpleData> DataList {
            get {
                return m_dataList;
            }
        }

        private bool m_forcePreview = false;
        public bool ForcePreview {
            get {
                return m_forcePreview;
            }
            set {
                m_forcePreview = value;
            }
        }

        private bool m_forceUpdate = false;
        public bool ForceUpdate {
            get {
                return m_forceUpdate;
            }
            set {
                m_forceUpdate = value;
            }
        }

        private bool m_forceRename = false;
        public bool ForceRename {
            get {
                return m_forceRename;
            }
            set {
                m_forceRename = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtViewMonitorAcquireData() {
            // nop
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_selectedDirectoryItem"></param>
        /// <param name="i_getItemDelegate"></param>
        /// <param name="i_updateDelegate"></param>
        /// <param name="i_item"></param>
        /// <param name="i_thumbnailsRequest"></param>
        [System.CLSCompliant(false)]
        public CDtViewMonitorAcquireData(CDtTreeItemViewModel i_selectedDirectoryItem, GetItemDataDelegete i_getItemDelegate, UpdateViewDelegate i_updateDelegate, object i_item, CDtThumbnailsRequest i_thumbnailsRequest, DtUpdateType i_updateType) {
            m_selectedDirectoryItem = i_selectedDirectoryItem;
            m_getItemDataDelegete = i_getItemDelegate;
            m_updateViewDelegate = i_updateDelegate;
            m_item = i_item;
            this.ThumbnailsRequest = i_thumbnailsRequest;
            m_updateType = i_updateType;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_selectedDirectoryItem"></param>
        /// <param name="i_getItemDelegate"></param>
        /// <param name="i_updateDelegate"></param>
        /// <param name="i_item"></param>
        /// <param name="i_thumbnailsRequest"></param>
        /// <param name="i_oldFilePath"></param>
        [System.CLSCompliant(false)]
        public CDtViewMonitorAcquireData(CDtTreeItemViewModel i_selectedDirectoryItem, GetItemDataDelegete i_getItemDelegate, UpdateViewDelegate i_updateDelegate, object i_item, CDtThumbnailsRequest i_thumbnailsRequest, DtUpdateType i_updateType, String i_oldFilePath)
            : this(i_selectedDirectoryItem, i_getItemDelegate, i_updateDelegate, i_item, i_thumbnailsRequest, i_updateType) {
            // The path before a rename. EqualsRename compares it with the location of the other
            // request's item.
            m_oldFilePath = i_oldFilePath;
        }

        /// <summary>
        /// Equals
        /// 「objをデリゲートの型に変更する」と警告が出るが処理に影響がある場合もありますと案内されるので警告としている
        /// 不要な型変換によっては正しい判定ができないことがあるので使ったデリゲートによって処理を変えるのは避ける
        /// </summary>
        /// <param name="obj">判定するオブジェクト。</param>
        /// <returns>等しい場合はtrue、それ以外の場合はfalse。</returns>
        public override bool Equals(object obj) {
            bool equal = false;
            CDtViewMonitorAcquireData aq = obj as CDtViewMonitorAcquireData;
            CDtViewMonitorAcquireSimpleData saq = obj as CDtViewMonitorAcquireSimpleData;

            // For another request, both must first have equal directory items. Two CDtItem items
            // then match when their locations are equal ignoring case, their file types are equal
            // and neither request is a rename. For example, a\x.jpg and A\X.JPG of the same type
            // in the same directory are equal.
            if (aq != null) {
                //コントロールによってデリゲートは異なる場合があるが、元からある判定方法なので特に触らない。
                if (this.SelectedDirectoryItem.Equals(aq.SelectedDirectoryItem)) {
                    CDtItem item = this.Item as CDtItem;
                    CDtItem target = aq.Item as CDtItem;

                    if (item != null && target != null && item.Location.Equals(target.Location, StringComparison.OrdinalIgnoreCase) &&
                        (item.FileType.Equals(target.FileType) && !aq.UpdateType.Equals(DtUpdateType.Renamed) && !this.UpdateType.Equals(DtUpdateType.Renamed))) {
                        equal = true;
                        return equal;
                    }

                    CDtWorkingFolderItem wItem = this.Item as CDtWorkingFolderItem;
                    CDtWorkingFolderItem wTarget = aq.Item as CDtWorkingFolderItem;

                    // This working folder branch uses EqualsLocation on the address and does not
                    // check the update type, so renamed working folder requests can still match
                    // here.
                    if (wItem != null && wTarget != null && wItem.EqualsLocation(wTarget.Address, StringComparison.OrdinalIgnoreCase) && wItem.FileType.Equals(wTarget.FileType)) {
                        equal = true;
                    }
                }
            }
            else if (saq != null) {
                //複数のファイルをまとめて取得するため、その中に含まれるか否かで判定。
                CDtItem item = this.Item as CDtItem;
                // For a single file entry, only the CDtItem location (ignoring case) and the file
                // type are compared. The directory item and the update type are not checked, and
                // working folder items never match.
                CDtItem target = saq.Item as CDtItem;
                if (item != null && target != null && item.Location.Equals(target.Location, StringComparison.OrdinalIgnoreCase) && item.FileType.Equals(target.FileType)) {
                    equal = true;
                }
            }

            return equal;
        }

        /// <summary>
        /// 一覧でフォルダ名が同じ場合のみ真にするようにしてチェックを外しているときに現在アクワイア中のデータを消すのを防止するために使用
        /// 改名用Equalsメソッド
        /// 「objをデリゲートの型に変更する」と警告が出るが処理に影響がある場合もありますと案内されるので警告としている
        /// 不要な型変換によっては正しい判定ができないことがあるので使ったデリゲートによって処理を変えるのは避ける
        /// </summary>
        /// <param name="value">判定するオブジェクト。</param>
        /// <returns>等しい場合はtrue、それ以外の場合はfalse。</returns>
        public bool EqualsRename(object value) {
            // Every condition must hold: the same directory item, both items CDtItem with the same
            // file type, both requests renames, and this request's old path equal, ignoring case,
            // to the other request's current location. The test is one-way: calling it on the
            // queued request instead of the new one compares a different path.
            bool equal = false;
            CDtViewMonitorAcquireData aq = value as CDtViewMonitorAcquireData;

            if (aq != null) {
                if (this.SelectedDirectoryItem.Equals(aq.SelectedDirectoryItem)) {
                    CDtItem item = this.Item as CDtItem;
                    CDtItem target = aq.Item as CDtItem;
                    if (item != null && target != null) {
                        if (item.FileType.Equals(target.FileType)) {
                            if (aq.UpdateType.Equals(DtUpdateType.Renamed)) {
                                if (this.UpdateType.Equals(DtUpdateType.Renamed)) {
                                    if (this.OldFilePath.Equals(target.Location, StringComparison.OrdinalIgnoreCase)) {
                                        equal = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return equal;
        }

        /// <summary>
        /// Simple/V3からの移植
        /// </summary>
        /// <returns>ハッシュコード</returns>
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
