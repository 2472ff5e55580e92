/*
 * Wraps a file item for display in a list, supplying its icon, type name, formatted size text,
 * shortcut flag and an info-type value chosen from three option flags. Instances are built only
 * through the static CreateInstance overloads, which pick a private constructor according to
 * whether a cabinet and a local path are given and then call initialize. initialize stores the
 * file item, either substituting an empty one or rebuilding it from an earlier wrapper, and then
 * refreshes the size text and shortcut flag. UpdateData later copies state from a newer wrapper of
 * the same class and raises a change notification for all properties.
 */
using System;
using System.IO;
using System.Security;
using System.Windows;
using System.Windows.Media;
using System.Threading;

using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;


using RM = Selnevel.elroVo.Browser.Common.CDtBrowserLocalizeData;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    public class CDtCheckoutFolderItem : CDtAbstractItemWrapper
    {
        #region Member Field

        /// <summary>
        /// Filesystem timestamp; initialize resets it to DateTime.MinValue, and UpdateData reads
        /// MinValue as "no timestamp supplied" and then skips copying both this and the size.
        /// </summary>
        private DateTime m_FSModified;
        private long     m_FSFileSize;
        private String   m_originalLocation;
        /// <summary>
        /// Set to true by updateThumbnailInformation when the leaf name is a shortcut path; only
        /// UpdateData can set it back to false, by copying another wrapper's value.
        /// </summary>
        private bool     m_shortcutFile;
        //2019/10/01 Release4.0 #663 Start
        private Boolean    m_fileDirectReference = false;
        //2019/10/01 Release4.0 #663 End
        //2019/11/01 Release4.0 #712 Start
        private Boolean    m_checkinManagement = false;
        /// <summary>
        /// Read together with the two flags above by ViewItemInfoType to choose the item's info
        /// type.
        /// </summary>
        private Boolean    m_UndoCheckoutManagement = false;
        //2019/11/01 Release4.0 #712 End

        #endregion

        #region Property

        public override ImageSource IconImageSource
        {
            get
            {
                // The icon manager receives this callback; invoking it raises a change for
                // IconImageSource so bound views read this getter again.
                Action a = delegate()
                {
                    base.onNotifyPropertyChanged("IconImageSource");
                };

                try
                {
                    ImageSource img;
                    // The icon is taken from the file on disk only when a local path is set and
                    // IsIconCacheExtension is false for the leaf name; otherwise it is looked up
                    // from the leaf name's file type.
                    if (!String.IsNullOrEmpty(LocalLocation) && !CDtIconManager.Instance.IsIconCacheExtension(FileLeafName))
                    {
                        img = CDtIconManager.Instance.GetSmallIconFromFilePath(LocalLocation, a);
                    }
                    else
                    {
                        img = CDtIconManager.Instance.GetSmallIconFromFileType(FileLeafName, a);
                    }
                    return img;
                }
                catch (UnauthorizedAccessException ex)
                {
                    Logger.LogErrorException(ex);
                    return null;
                }
                catch (IOException ex)
                {
                    Logger.LogErrorException(ex);
                    return null;
                }
            }
        }

        [CLSCompliant(false)]
        public CDtFileItem FileItem
        {
            get
            {
                // Null when the wrapped item is not a CDtFileItem; initialize always stores one,
                // but UpdateData copies whatever Item the other wrapper holds.
                return this.m_item as CDtFileItem;
            }
        }

        public override DtFileType ViewItemType
        {
            get
            {
                return DtFileType.File;
            }
        }

        public override Boolean CanOutput
        {
            get { return false; }
        }

        public override Boolean CanMultiOutput
        {
            get { return false; }
        }
        
        public override String TypeName
        {
            get 
            {
                // An empty or null extension gives a fixed localized label; any other extension is
                // resolved to a type name by the file type manager. A null FileItem throws here.
                if (String.IsNullOrEmpty(this.FileItem.FileExtension)){
                    return RM.Instance.GetProperty("GL_FLV_0012_0014", new object[] { });
                }
                return CDtFileTypeManager.Instance.GetFileTypeName(this.FileItem.FileExtension);
            }
        }

        public override FontWeight TextFontWeight
        {
            get
            {
                return FontWeights.Normal;
            }
        }

        public override DtViewItemInfoType ViewItemInfoType
        {
            //2019/10/01 Release4.0 #663 Start
            //2019/11/01 Release4.0 #712 Start
            //2019/12/16 Release4.0 #752 Start
            get
            {
                //「ファイル直接参照」OFF ＆ 「チェックアウトを伴うチェックイン」OFFの場合
                if (m_fileDirectReference == false && m_checkinManagement == false)
                    return DtViewItemInfoType.CheckoutFolderCheckinManagementFileDefault;
                //「ファイル直接参照」OFF ＆ 「チェックアウトを伴うチェックイン」ONの場合
                if (m_fileDirectReference == false && m_checkinManagement == true && m_UndoCheckoutManagement == false)
                    return DtViewItemInfoType.CheckoutFolderCheckinManagementFileCheckout;
                // Reached when direct reference is on, whatever the other flags are, or when
                // direct reference is off and both the check-in and undo-checkout flags are on.
                return DtViewItemInfoType.CheckoutFolderFileWithImportNoLib;
            }
            //2019/12/16 Release4.0 #752 End
            //2019/11/01 Release4.0 #712 End
            //2019/10/01 Release4.0 #663 End
        }

        public bool IsShortcutFile
        {
            get
            {
                return m_shortcutFile;
            }
        }

        public DateTime FSModified
        {
            get
            {
                return m_FSModified;
            }

            set
            {
                m_FSModified = value;
            }
        }

        public long FSFileSize
        {
            get
            {
                return m_FSFileSize;
            }
            // Assigning the size also rebuilds the displayed size text, so the two stay in step;
            // the FSModified setter has no such side effect.
            set
            {
                m_FSFileSize = value;
                setFileSize();
            }
        }

        /// <summary>
        /// File参照有無
        /// </summary>
        public Boolean FileDirectReference
        {
            get
            {
                return m_fileDirectReference;
            }
            set
            {
                m_fileDirectReference = value;
            }
        }

        /// <summary>
        /// CheckInを伴うチェックアウト 有無
        /// </summary>
        public Boolean CheckinManagement
        {
            get
            {
                return m_checkinManagement;
            }
            set
            {
                m_checkinManagement = value;
            }
        }

        /// <summary>
        /// 取消チェックアウトを伴うチェックイン 有無
        /// </summary>
        public Boolean UndoCheckoutManagement
        {
            get
            {
                return m_UndoCheckoutManagement;
            }
            set
            {
                m_UndoCheckoutManagement = value;
            }
        }

        public String DisplayOriginalLocation
        {
            get
            {
                // With a non-empty ID, query parameters are stripped from the location before
                // display; without an ID the raw location is shown.
                if (!String.IsNullOrEmpty(base.ID))
                {
                    return CDtCommonDataUtility.GetLocationWithoutQueryParameter(OriginalLocation, false);
                }
                else
                {
                    return OriginalLocation;
                }
            }
        }

        public String OriginalLocation
        {
            get
            {
                // Only null falls back to the file item's Location; an empty string that has been
                // set is returned as is.
                if (m_originalLocation == null)
                    return this.FileItem.Location;
                return m_originalLocation;
            }
            set
            {
                m_originalLocation = value;
            }
        }

        public String LocalLocation
        {
            get
            {
                return m_localLocation;
            }
        }

        #endregion

        #region メンバ変数

        /// <summary>
        /// ローカルロケーション
        /// </summary>
        private String m_localLocation = String.Empty;

        #endregion メンバ変数

        #region Constructor

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtCheckoutFolderItem() : base() { }
        /// <summary>
        /// 引数付コンストラクタ
        /// ローカルパス
        /// </summary>
        /// <param name="i_localLocation">ローカルパス</param>
        private CDtCheckoutFolderItem(String i_localLocation)
            : this()
        {
            // Only the local path is stored; the cabinet field keeps its default.
            m_localLocation = i_localLocation;
        }

        /// <summary>
        /// 引数付コンストラクタ
        /// キャビネット
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        private CDtCheckoutFolderItem(CDtCabinet i_cabinet)
            : this()
        {
            m_cabinet = i_cabinet;
        }

        /// <summary>
        /// 引数付コンストラクタ
        /// キャビネット、ローカルパス
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_localLocation">ローカルパス</param>
        private CDtCheckoutFolderItem(CDtCabinet i_cabinet, String i_localLocation)
            : this()
        {
            // Both the local path and the cabinet are stored; initialize fills in the item
            // afterwards.
            m_localLocation = i_localLocation;
            m_cabinet = i_cabinet;
        }

        #endregion コンストラクタ

        /// <summary>
        /// 静的ファクトリメソッド - CDtFileItem
        /// </summary>
        /// <param name="i_fileItem">CDtFileItem</param>
        /// <returns>CDtCheckoutFolderItemオブジェクト</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtCheckoutFolderItem CreateInstance(CDtFileItem i_fileItem)
        {
            // No local path is given, so LocalLocation stays String.Empty and IconImageSource
            // falls back to the type-based icon.
            CDtCheckoutFolderItem info = new CDtCheckoutFolderItem();
            info.initialize(i_fileItem, null);
            info.IsExtensionPropertyCompletedAcquisition = true;
            return info;
        }

        /// <summary>
        /// 静的ファクトリメソッド - CDtFileItem
        /// </summary>
        /// <param name="i_fileItem">CDtFileItem</param>
        /// <param name="i_localLocation">ローカルパス</param>
        /// <returns>CDtCheckoutFolderItemオブジェクト</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtCheckoutFolderItem CreateInstance(CDtFileItem i_fileItem, String i_localLocation)
        {
            CDtCheckoutFolderItem info = new CDtCheckoutFolderItem(i_localLocation);
            info.initialize(i_fileItem, null);
            info.IsExtensionPropertyCompletedAcquisition = true;
            return info;
        }

        /// <summary>
        /// 静的ファクトリメソッド - CDtFileItem
        /// </summary>
        /// <param name="i_fileItem">CDtFileItem</param>
        /// <param name="i_cabinet">キャビネット</param>
        /// <returns>CDtCheckoutFolderItemオブジェクト</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtCheckoutFolderItem CreateInstance(CDtFileItem i_fileItem, CDtCabinet i_cabinet)
        {
            // The direct-reference path is looked up only when the cabinet has direct reference
            // enabled. A CIwException leaves it null, so the four-argument overload then uses the
            // cabinet-only constructor and LocalLocation stays empty.
            string directReferencePath = null;
            if (i_cabinet != null && i_cabinet.FileDirectReference)
            {
                try
                {
                    directReferencePath = i_cabinet.GetDirectReferencePath(i_fileItem);
                }
                catch (CIwException)
                {
                }
            }
            return CreateInstance(i_fileItem, i_cabinet, directReferencePath);
        }

        /// <summary>
        /// 静的ファクトリメソッド - CDtFileItem
        /// </summary>
        /// <param name="i_fileItem">CDtFileItem</param>
        /// <param name="i_cabinet">CDtCabinet</param>
        /// <param name="i_localLocation">ローカルパス</param>
        /// <returns>CDtCheckoutFolderItemオブジェクト</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtCheckoutFolderItem CreateInstance(CDtFileItem i_fileItem, CDtCabinet i_cabinet, String i_localLocation)
        {
            // With a null cabinet, the local path is ignored and a bare instance is built.
            if (i_cabinet != null)
            {
                if (i_localLocation != null)
                {
                    CDtCheckoutFolderItem info = new CDtCheckoutFolderItem(i_cabinet, i_localLocation);
                    info.initialize(i_fileItem, null);
                    info.IsExtensionPropertyCompletedAcquisition = true;
                    return info;
                }
                else
                {
                    CDtCheckoutFolderItem info = new CDtCheckoutFolderItem(i_cabinet);
                    info.initialize(i_fileItem, null);
                    info.IsExtensionPropertyCompletedAcquisition = true;
                    return info;
                }
            }
            CDtCheckoutFolderItem itemInfo = new CDtCheckoutFolderItem();
            itemInfo.initialize(i_fileItem, null);
            itemInfo.IsExtensionPropertyCompletedAcquisition = true;
            return itemInfo;
        }

        /// <summary>
        /// 静的ファクトリメソッド - CDtFileItem
        /// </summary>
        /// <param name="i_fileItem">CDtFileItem</param>
        /// <param name="i_cabinet">CDtCabinet</param>
        /// <param name="i_localLocation">ローカルパス</param>
        /// <param name="i_originalItemInfo">元オブジェクト</param>
        /// <returns>CDtCheckoutFolderItemオブジェクト</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtCheckoutFolderItem CreateInstance(CDtFileItem i_fileItem, CDtCabinet i_cabinet, String i_localLocation, IDtViewItemInfo i_originalItemInfo)
        {
            // Unlike the other overloads, the cabinet branches pass the original item info to
            // initialize and leave IsExtensionPropertyCompletedAcquisition unset. The null-cabinet
            // branch drops both the original info and the local path, and sets the flag.
            if (i_cabinet != null)
            {
                if (i_localLocation != null)
                {
                    CDtCheckoutFolderItem info = new CDtCheckoutFolderItem(i_cabinet, i_localLocation);
                    info.initialize(i_fileItem, i_originalItemInfo);
                    return info;
                }
                else
                {
                    CDtCheckoutFolderItem info = new CDtCheckoutFolderItem(i_cabinet);
                    info.initialize(i_fileItem, i_originalItemInfo);
                    return info;
                }
            }
            CDtCheckoutFolderItem itemInfo = new CDtCheckoutFolderItem();
            itemInfo.initialize(i_fileItem, null);
            itemInfo.IsExtensionPropertyCompletedAcquisition = true;
            return itemInfo;
        }

        /// <summary>
        /// 情報更新メソッド
        /// </summary>
        /// <param name="i_data">更新データ</param>
        [SecurityCritical]
        public override void UpdateData(IDtViewItemInfo i_data)
        {
            // Input that is not a CDtCheckoutFolderItem, including null, is silently ignored.
            CDtCheckoutFolderItem obj = i_data as CDtCheckoutFolderItem;
            if (obj != null)
            {
                this.m_item        = obj.Item;
                this.m_localLocation = obj.LocalLocation;
                // The size is copied only together with a real timestamp. It is written to the
                // field directly, and its display text is rebuilt later by updateMemberVariable.
                if (obj.FSModified != DateTime.MinValue)
                {
                    this.m_FSModified  = obj.FSModified;
                    this.m_FSFileSize  = obj.FSFileSize;
                }
                if(this.IsExtensionPropertyCompletedAcquisition == false)
                {
                    this.IsExtensionPropertyCompletedAcquisition = true;
                }
                // Assigning only on a difference has the same effect as copying the value
                // unconditionally.
                if (IsShortcutFile != obj.IsShortcutFile)
                {
                    this.m_shortcutFile = obj.m_shortcutFile;
                }
                // Size text and shortcut flag are recomputed from the copied state first. A null
                // property name then tells bindings that every property may have changed.
                this.updateMemberVariable();
                this.onNotifyPropertyChanged(null);
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_fileItem">CDtFileItem</param>
        /// <param name="i_originalItemInfo">CDtFileViewItemInfo</param>
        private void initialize(CDtFileItem i_fileItem, IDtViewItemInfo i_originalItemInfo)
        {
            // The timestamp is reset on every initialize; only the FSModified setter or UpdateData
            // give it a real value.
            this.m_FSModified = DateTime.MinValue;
            if (i_fileItem == null)
            {
                // A null item is replaced by a file item with an empty location, typed as FILE;
                // any original item info is then ignored.
                CDtFileItem fileItem = CDtCommonDataUtility.CreateFileItem("");
                fileItem.FileType = DtItemType.FILE;
                i_fileItem = fileItem;
            }
            else if (i_originalItemInfo != null)
            {
                // When the earlier wrapper is of this class, the rebuilt item takes location and
                // basic properties from the new item, but extended properties and the three
                // timestamps from the earlier one.
                CDtCheckoutFolderItem obj = i_originalItemInfo as CDtCheckoutFolderItem;
                if (obj != null)
                {
                    CDtFileItem fileItem = CDtCommonDataUtility.CreateFileItem(i_fileItem.Location, i_fileItem.BasicProperties, obj.ExtendProperties);
                    fileItem.LastModified = obj.FileItem.LastModified;
                    fileItem.Modified = obj.FileItem.Modified;
                    fileItem.Created = obj.FileItem.Created;

                    i_fileItem = fileItem;
                }
                else
                {
                    // Any other kind of original info yields a copy of the new item with an empty
                    // extended-property list.
                    i_fileItem = CDtCommonDataUtility.CreateFileItem(i_fileItem.Location, i_fileItem.BasicProperties, new System.Collections.Generic.List<CDtItemProperty>());
                }
            }

            // The item is stored before updateMemberVariable runs, so the size and shortcut
            // refresh see the final item.
            m_item = i_fileItem;

            this.updateMemberVariable();
        }

        /// <summary>
        /// 関連メンバ変数更新
        /// </summary>
        private void updateMemberVariable()
        {
            setFileSize();
            updateThumbnailInformation();
        }

        #endregion Constructor

        /// <summary>
        /// ファイルサイズの設定
        /// </summary>
        private void setFileSize()
        {
            // FSFileSize is formatted with the "N" specifier and the browser's NumberFormatInfo,
            // for example 1234567 becomes 1,234,567 with group separators and decimals from that
            // format info. The result is put into the localized template, and the outer
            // String.Format then runs with no arguments under the current culture.
            m_fileSizeB = String.Format(Thread.CurrentThread.CurrentCulture, RM.Instance.GetProperty("GL_PTY_0001_0029", new object[] { FSFileSize.ToString("N", CDtBrowserUtility.GetNumberFormatInfo()) }), new object[] { });
        }

        [SecurityCritical]
        private void updateThumbnailInformation()
        {
            // An empty leaf name skips the check, and a non-shortcut name leaves the flag
            // unchanged rather than clearing it.
            if (!String.IsNullOrEmpty(FileLeafName) && CDtShortcutManager.IsShortcutFilePath(FileLeafName))
            {
                m_shortcutFile = true;
            }
        }
    }
}
