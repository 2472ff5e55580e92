/*
 * Holds the data for an output-bar icon that either sends documents to a folder or renames them.
 * It extends the base icon data with a folder path, an action type and a file-name pattern. The
 * item list holds indexes into a fixed four-entry table: 0 and 1 are localized labels, 2 is the
 * preset value and 3 is the current user name. getCustomizeFileName joins these items with the
 * separator chosen by ConnectValueIndex. SettingText and the default-image overrides choose the
 * rename variants only for Rename actions. IsChangeData and CopyTo extend the base comparison and
 * copy, and CopyTo then raises change notifications on the target so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// アクションフォルダアイコンのデータを管理するクラス
    /// </summary>
    [CLSCompliant(false)]
    public class CDtOuterActionFolderIconData : CDtOuterOutputIconData
    {
        #region フィールド
        /// <summary>
        /// フォルダパス
        /// </summary>
        private string m_folderPath = string.Empty;

        /// <summary>
        /// 動作定義
        /// </summary>
        private DtActionType m_actionType;

        /// <summary>
        /// ドキュメト名称を変更するか
        /// </summary>
        private bool m_isNameChange;

        /// <summary>
        /// 連結値
        /// </summary>
        private int m_connectValueIndex;

        /// <summary>
        /// プリセット値
        /// </summary>
        private string m_presetValue = string.Empty;

        /// <summary>
        /// 利用可能項目リスト
        /// </summary>
        private Dictionary<int, string> m_availableItemList;

        /// <summary>
        /// 現在使用している項目リスト
        /// </summary>
        private IList<int> m_currentItemList;

        /// <summary>
        /// ファイル命名規則
        /// </summary>
        private string m_fileNameFormat = string.Empty;

        /// <summary>
        /// 初期リネーム画像(32×32)
        /// </summary>
        private string m_defaultSmallRenameImageFile = string.Empty;

        /// <summary>
        /// 初期リネーム画像(64×64)
        /// </summary>
        private string m_defaultRenameImageFile = string.Empty;

        /// <summary>
        /// 初期リネーム画像(tooltip)
        /// </summary>
        private string m_defaultToolTipRenameImageFile = string.Empty;
        #endregion // フィールド

        #region コンストラクタ
        /// <summary>
        /// 初期化を行わないデフォルトコンストラクタ
        /// </summary>
        public CDtOuterActionFolderIconData()
        {
            // Starts with an empty item list, so getCustomizeFileName returns null until a list
            // arrives through CopyTo.
            m_currentItemList = new List<int>();

            // Keys 0 to 3 match the cases in getCustomizeFileName, but only the labels for 0 and 1
            // are read from this table. Items 2 and 3 are replaced by PresetValue and the user
            // name. The labels are looked up once, when the object is constructed.
            m_availableItemList = new Dictionary<int, string>();
            m_availableItemList.Add(0, CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0014"));
            m_availableItemList.Add(1, CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0015"));
            m_availableItemList.Add(2, CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0016"));
            m_availableItemList.Add(3, CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0017"));
        }

        /// <summary>
        /// アクションフォルダのデータを作成する。
        /// </summary>
        /// <param name="i_iconInfo">アイコン情報</param>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <param name="i_actionType">動作定義</param>
        /// <param name="i_isNameChange">ドキュメト名称を変更するか</param>
        /// <param name="i_connectValueIndex">連結値</param>
        /// <param name="i_presetValue">プリセット値</param>
        /// <param name="i_itemList">利用可能項目リスト</param>
        /// <param name="i_fileNameFormat">ファイル命名規則</param>
        /// <param name="i_defaultSmallRenameImageFile">初期リネーム画像(32×32)</param>
        /// <param name="i_defaultRenameImageFile">初期リネーム画像(64×64)</param>
        /// <param name="i_defaultToolTipRenameImageFile">初期リネーム画像(tooltip)</param>
        public CDtOuterActionFolderIconData(
                                                CDtOutputIconInfo i_iconInfo,
                                                string i_folderPath,
                                                DtActionType i_actionType,
                                                bool i_isNameChange,
                                                int i_connectValueIndex,
                                                string i_presetValue,
                                                IList<int> i_itemList,
                                                string i_fileNameFormat,
                                                string i_defaultSmallRenameImageFile,
                                                string i_defaultRenameImageFile,
                                                string i_defaultToolTipRenameImageFile)
            : base(i_iconInfo)
        {
            // GetString turns a null path or format into an empty string. The preset value and the
            // image file names are stored as given and may stay null.
            m_folderPath = GetString(i_folderPath);
            m_actionType = i_actionType;
            m_isNameChange = i_isNameChange;
            m_connectValueIndex = i_connectValueIndex;
            m_presetValue = i_presetValue;
            // The caller's list is stored by reference, so later changes to it change the composed
            // name and the comparison results of this icon.
            m_currentItemList = i_itemList;
            m_fileNameFormat = GetString(i_fileNameFormat);
            m_defaultSmallRenameImageFile = i_defaultSmallRenameImageFile;
            m_defaultRenameImageFile = i_defaultRenameImageFile;
            m_defaultToolTipRenameImageFile = i_defaultToolTipRenameImageFile;

            // Builds the same label table as the parameterless constructor, because this
            // constructor does not chain to it.
            m_availableItemList = new Dictionary<int, string>();
            m_availableItemList.Add(0, CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0014"));
            m_availableItemList.Add(1, CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0015"));
            m_availableItemList.Add(2, CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0016"));
            m_availableItemList.Add(3, CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0017"));
        }
        #endregion コンストラクタ

        #region プロパティ
        /// <summary>
        /// フォルダパスを取得する。
        /// </summary>
        public string FolderPath
        {
            get
            {
                return m_folderPath;
            }
        }

        /// <summary>
        /// 動作定義を取得する。
        /// </summary>
        public DtActionType ActionType
        {
            get
            {
                return m_actionType;
            }
        }

        /// <summary>
        /// ドキュメト名称を変更するかを取得する。
        /// </summary>
        public bool IsNameChange
        {
            get
            {
                return m_isNameChange;
            }
        }

        /// <summary>
        /// 連結値を取得する。
        /// </summary>
        public int ConnectValueIndex
        {
            get
            {
                return m_connectValueIndex;
            }
        }

        /// <summary>
        /// プリセット値を取得する。
        /// </summary>
        public string PresetValue
        {
            get
            {
                return m_presetValue;
            }
        }

        /// <summary>
        /// 使用項目リストを取得する。
        /// </summary>
        public IList<int> ItemList
        {
            get
            {
                return m_currentItemList;
            }
        }

        /// <summary>
        /// ファイル命名規則を取得する。
        /// </summary>
        public string FileNameFormat
        {
            get
            {
                return m_fileNameFormat;
            }
        }

        /// <summary>
        /// 元ファイル名を使用するかを取得する。
        /// </summary>
        public bool IsUseBaseFileName
        {
            get
            {
                // True when any entry in the item list is index 0. A null or empty list gives
                // false.
                if (null != m_currentItemList)
                {
                    foreach (int itemIndex in m_currentItemList)
                    {
                        if (0 == itemIndex)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// ユーザー入力値を使用するかを取得する。
        /// </summary>
        public bool IsUseUserInput
        {
            get
            {
                // True when any entry is index 1, with the same handling of a null or empty list
                // as IsUseBaseFileName.
                if (null != m_currentItemList)
                {
                    foreach (int itemIndex in m_currentItemList)
                    {
                        if (1 == itemIndex)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// 設定用テキストを返す。
        /// </summary>
        public override string SettingText
        {
            get
            {
                // For Rename, items [0, 2] with ConnectValueIndex 1 and preset "A" produce the
                // index-0 label, then "_", then "A". Any other action shows FolderPath.
                if (DtActionType.Rename.Equals(m_actionType))
                {
                    return getCustomizeFileName();
                }
                else
                {
                    return FolderPath;
                }
            }
        }

        /// <summary>
        /// 初期リネーム画像(32×32)を取得する。
        /// </summary>
        public string DefaultSmallRenameImageFile
        {
            get
            {
                return m_defaultSmallRenameImageFile;
            }
        }

        /// <summary>
        /// 初期リネーム画像(64×64)を取得する。
        /// </summary>
        public string DefaultRenameImageFile
        {
            get
            {
                return m_defaultRenameImageFile;
            }
        }

        /// <summary>
        /// 初期リネーム画像(tooltip)を取得する。
        /// </summary>
        public string DefaultToolTipRenameImageFile
        {
            get
            {
                return m_defaultToolTipRenameImageFile;
            }
        }
        #endregion // プロパティ

        #region パブリックメソッド
        /// <summary>
        /// 設定情報が、この設定値と異なるかを取得する。<br />
        /// this – I_IconData
        /// </summary>
        /// <param name="i_iconData">比較するアイコン設定値</param>
        /// <returns>設定が異なる場合はtrue、それ以外はfalse</returns>
        public override bool IsChangeData(CDtOuterOutputIconData i_iconData)
        {
            // The shared fields (id, function, colour, display name, user image and shortcut) are
            // checked first, and any difference there ends the comparison.
            if (base.IsChangeData(i_iconData))
            {
                return true;
            }

            // An icon of another subclass is compared only on the base fields, so the method
            // returns false for it here.
            CDtOuterActionFolderIconData clone = i_iconData as CDtOuterActionFolderIconData;

            if (null == clone)
            {
                return false;
            }

            // The string checks use ordinal, case-sensitive equality.
            if (FolderPath != clone.FolderPath)
            {
                return true;
            }

            if (ActionType != clone.ActionType)
            {
                return true;
            }

            if (IsNameChange != clone.IsNameChange)
            {
                return true;
            }

            if (ConnectValueIndex != clone.ConnectValueIndex)
            {
                return true;
            }

            if (PresetValue != clone.PresetValue)
            {
                return true;
            }

            // The item lists are compared element by element in order, so [0, 2] and [2, 0] count
            // as different. When either list is null, this check is skipped rather than counted as
            // a change.
            if ((m_currentItemList != null)
                && (clone.m_currentItemList != null))
            {
                if (m_currentItemList.Count != clone.m_currentItemList.Count)
                {
                    return true;
                }
                for (int index = 0; index < m_currentItemList.Count; index++)
                {
                    if (m_currentItemList[index] != clone.m_currentItemList[index])
                    {
                        return true;
                    }
                }
            }

            if (FileNameFormat != clone.FileNameFormat)
            {
                return true;
            }

            // These two flags are derived from the item lists. They can only add a result when one
            // list was null and the element check above was skipped.
            if (IsUseBaseFileName != clone.IsUseBaseFileName)
            {
                return true;
            }

            if (IsUseUserInput != clone.IsUseUserInput)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// この設定値を指定されたアイコンに設定値をコピーする。
        /// </summary>
        /// <param name="o_clone">設定値を受け取るアイコン</param>
        public override void CopyTo(CDtOuterOutputIconData o_clone)
        {
            // A target of another type is left untouched. This override does not call the base
            // CopyTo; it repeats the base steps itself.
            CDtOuterActionFolderIconData cloneData = o_clone as CDtOuterActionFolderIconData;

            if (null == cloneData)
            {
                return;
            }

            // プロパティをコピーする。
            cloneData.Id = Id;
            // The cached bitmaps are shared by reference, so the target shows the same images
            // without loading them again.
            cloneData.CachedImageSource = CachedImageSource;
            cloneData.CachedSmallImageSource = CachedSmallImageSource;
            cloneData.ToolTipImageSource = ToolTipImageSource;

            // NotifyPropertyChanged用に変更
            IList<string> changedProperty = new System.Collections.ObjectModel.Collection<string>
            {
                "IconImageSource",
                "IconSmallImageSource",
                "ToolTipImageSource"
            };
            // Each check runs before any field is copied, so it compares the target's old values
            // against this icon's values.
            if (!string.Equals(cloneData.DisplayName, DisplayName, StringComparison.CurrentCulture))
            {
                changedProperty.Add("DisplayName");
            }
            if (cloneData.Color != Color)
            {
                changedProperty.Add("Color");
            }
            if (!string.Equals(cloneData.ShortcutKeyText, ShortcutKeyText, StringComparison.CurrentCulture))
            {
                changedProperty.Add("ShortcutKeyText");
            }
            if (!string.Equals(cloneData.FolderPath, FolderPath, StringComparison.CurrentCulture))
            {
                changedProperty.Add("FolderPath");
                changedProperty.Add("SettingText");
            }
            // This compares the composed names before the item list and separator are copied.
            // SettingText can end up listed more than once, and each entry raises the notification.
            if (!string.Equals(cloneData.getCustomizeFileName(), getCustomizeFileName(), StringComparison.CurrentCulture))
            {
                changedProperty.Add("SettingText");
            }
            // Comparing the full SettingText also catches a switch between Rename and folder
            // actions, which the two checks above cannot see.
            if (!string.Equals(cloneData.SettingText, SettingText, StringComparison.CurrentCulture))
            {
                changedProperty.Add("SettingText");
            }

            // アイコン情報フィールドをコピーする。
            cloneData.IconInfo = IconInfo;
            cloneData.Description = Description;
            // Fields are written directly instead of through setters, so no notification fires
            // until the loop below.
            cloneData.m_folderPath = FolderPath;
            cloneData.m_actionType = ActionType;
            cloneData.m_isNameChange = IsNameChange;
            cloneData.m_connectValueIndex = ConnectValueIndex;
            cloneData.m_presetValue = PresetValue;
            // The item list and the context resource list are shared by reference with the source,
            // not copied.
            cloneData.setCurrentItemList(ItemList);
            cloneData.m_fileNameFormat = FileNameFormat;
            cloneData.SetContextResourceList(ContextResourceList);
            cloneData.m_defaultSmallRenameImageFile = DefaultSmallRenameImageFile;
            cloneData.m_defaultRenameImageFile = DefaultRenameImageFile;
            cloneData.m_defaultToolTipRenameImageFile = DefaultToolTipRenameImageFile;

            // DataTriggerを適用させるため、
            // NotifyPropertyChangedを呼ぶ。
            foreach (string propertyName in changedProperty)
            {
                // Raised after all fields are copied, so handlers that read the target see the new
                // values. The three image properties are always raised.
                cloneData.NotifyPropertyChanged(propertyName);
            }
        }
        #endregion // パブリックメソッド

        #region プロテクトメソッド
        /// <summary>
        /// デフォルト画像データを取得する。
        /// </summary>
        /// <returns>画像</returns>
        protected override BitmapSource getDefaultImageFile()
        {
            // Rename actions use their own 64×64 image file. Other actions use the icon info's
            // default, built from the same image folder.
            if (DtActionType.Rename.Equals(ActionType))
            {
                return CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DefaultRenameImageFile);
            }

            return CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + IconInfo.DefaultImageFile);
        }

        /// <summary>
        /// デフォルト画像データを取得する。
        /// </summary>
        /// <returns>画像</returns>
        protected override BitmapSource getDefaultSmallImageFile()
        {
            // Chooses between the 32×32 rename image and the icon info's small default in the same
            // way.
            if (DtActionType.Rename.Equals(ActionType))
            {
                return CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DefaultSmallRenameImageFile);
            }

            return CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + IconInfo.DefaultSmallImageFile);
        }

        /// <summary>
        /// デフォルト画像データを取得する。
        /// </summary>
        /// <returns>画像</returns>
        protected override BitmapSource getDefaultToolTipImageFile()
        {
            // Chooses the tooltip image by action type in the same way as the other two image
            // getters.
            if (DtActionType.Rename.Equals(ActionType))
            {
                return CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DefaultToolTipRenameImageFile);
            }

            return CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + IconInfo.DefaultToolTipImageFile);
        }
        #endregion プロテクトメソッド

        #region 内部メソッド
        /// <summary>
        /// 使用項目をセットする。
        /// </summary>
        /// <param name="i_list">リスト</param>
        private void setCurrentItemList(IList<int> i_list)
        {
            // Stores the list reference as given. Only CopyTo calls this method.
            m_currentItemList = i_list;
        }

        /// <summary>
        /// カスタマイズファイル名を作成する。
        /// </summary>
        /// <returns>カスタマイズファイル名</returns>
        private string getCustomizeFileName()
        {
            // isAdd stays false until after the first item, so separators go only between items.
            bool isAdd = false;
            string name = null;
            string connectKey = null;

            // Values 0, 1 and 2 select "-", "_" and " ". Any other value leaves connectKey null,
            // and appending null adds nothing, so the items are joined with no separator.
            switch (ConnectValueIndex)
            {
                case 0:
                    connectKey = "-";
                    break;

                case 1:
                    connectKey = "_";
                    break;

                case 2:
                    connectKey = " ";
                    break;
            }

            // Example: items [0, 3] with ConnectValueIndex 0 give the index-0 label, then "-",
            // then the user name. An empty list returns null.
            foreach (int index in m_currentItemList)
            {
                if (isAdd)
                {
                    name += connectKey;
                }

                // An unknown index adds nothing but still sets isAdd. For example, [5, 2] with "-"
                // gives "-" followed by the preset value.
                switch (index)
                {
                    case 0:
                    case 1:
                        name += m_availableItemList[index];
                        break;

                    case 2:
                        name += PresetValue;
                        break;

                    case 3:
                        // Environment.UserName is read on each call, so the name follows the
                        // account the process is running under.
                        name += Environment.UserName;
                        break;
                }

                isAdd = true;
            }

            return name;
        }
        #endregion // 内部メソッド
    }
}
