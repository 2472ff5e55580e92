/*
 * Names one file inside a multi-file update request. Its Location is read the same way as the full
 * request's. Its Equals accepts either a full request or another entry, and treats them as equal
 * when both carry CDtItem items with the same location, ignoring case, and the same file type.
 * This is the same test as the single-entry branch of CDtViewMonitorAcquireData.Equals, so the
 * comparison gives the same answer in either direction.
 */
using System;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic {
    /// <summary>
    /// 再取得するファイルを指定するクラス
    /// </summary>
    public class CDtViewMonitorAcquireSimpleData {
        /// <summary>
        /// 対象データ
        /// </summary>
        private object m_item = null;

        /// <summary>
        /// ファイルパス
        /// </summary>
        public string Location {
            // Returns the CDtItem location or the working folder address. For a null item or any
            // other item type it returns an empty string.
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

        public object Item {
            get {
                return m_item;
            }
            set {
                m_item = value;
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

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtViewMonitorAcquireSimpleData() {
            // nop
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_item">対象データ</param>
        [System.CLSCompliant(false)]
        public CDtViewMonitorAcquireSimpleData(object i_item) {
            m_item = i_item;
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">判定するオブジェクト。</param>
        /// <returns>等しい場合はtrue、それ以外の場合はfalse。</returns>
        public override bool Equals(object obj) {
            bool equal = false;

            var aq = obj as CDtViewMonitorAcquireData;
            var saq = obj as CDtViewMonitorAcquireSimpleData;

            // The directory item, update type and old path are never compared. Null items and
            // working folder items never match, because both branches need a CDtItem on each side.
            if (aq != null) {
                CDtItem item = this.Item as CDtItem;
                CDtItem target = aq.Item as CDtItem;

                if (item != null && target != null && item.Location.Equals(target.Location, StringComparison.OrdinalIgnoreCase)) {
                    if (item.FileType.Equals(target.FileType)) {
                        equal = true;
                    }
                }
            }
            else if (saq != null) {
                CDtItem item = this.Item as CDtItem;
                CDtItem target = saq.Item as CDtItem;

                if (item != null && target != null && item.Location.Equals(target.Location, StringComparison.OrdinalIgnoreCase)) {
                    if (item.FileType.Equals(target.FileType)) {
                        equal = true;
                    }
                }
            }

            return equal;
        }

        /// <summary>
        /// ハッシュコードを返す
        /// </summary>
        /// <returns>ハッシュコード</returns>
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
