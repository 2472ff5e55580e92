/*
 * Holds the data for an output-bar icon that edits document properties from a library definition.
 * It adds a library name and path, an edit timing, an action type and a list of preset property
 * items to the base icon data. SettingText is built by
 * CDtOutputBarCommon.CreatePropertySettingsText from the library name and the presets.
 * IsChangeData and CopyTo follow the same pattern as the other icon types: compare against the
 * target's old values, copy the fields directly, then raise change notifications on the target.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プロパティ編集アイコンのデータを管理するクラス
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtOuterEditPropertyIconData : CDtOuterOutputIconData
    {
        #region フィールド
        /// <summary>
        /// ライブラリ名称
        /// </summary>
        private string m_libraryName = string.Empty;

        /// <summary>
        /// ライブラリ定義ファイルパス
        /// </summary>
        private string m_libraryPath = string.Empty;

        /// <summary>
        /// 編集タイミング
        /// </summary>
        private DtPropertyEditType m_editType = DtPropertyEditType.NotInputDialogAndUpdate;

        /// <summary>
        /// プロパティ項目リスト
        /// </summary>
        private IList<CDtItemProperty> m_presetProperties = new Collection<CDtItemProperty>();

        /// <summary>
        /// 動作定義
        /// </summary>
        private DtActionType m_actionType;
        #endregion // フィールド

        #region コンストラクタ
        /// <summary>
        /// 初期化を行わないデフォルトコンストラクタ
        /// </summary>
        public CDtOuterEditPropertyIconData()
            : base()
        {
        }

        /// <summary>
        /// プロパティ編集アイコンのデータを作成する。
        /// </summary>
        /// <param name="i_iconInfo">アイコン情報</param>
        /// <param name="i_libraryName">ライブラリ名称</param>
        /// <param name="i_libraryPath">ライブラリ定義ファイルパス</param>
        /// <param name="i_editType">編集タイミング</param>
        /// <param name="i_actionType">動作定義</param>
        /// <param name="i_presetProperties">プロパティ項目リスト</param>
        public CDtOuterEditPropertyIconData(
                                                CDtOutputIconInfo i_iconInfo,
                                                string i_libraryName,
                                                string i_libraryPath,
                                                DtPropertyEditType i_editType,
                                                DtActionType i_actionType,
                                                IList<CDtItemProperty> i_presetProperties)
            : base(i_iconInfo)
        {
            // The strings are stored without GetString and may be null. The preset list is kept by
            // reference.
            m_libraryName = i_libraryName;
            m_libraryPath = i_libraryPath;
            m_editType = i_editType;
            m_actionType = i_actionType;
            m_presetProperties = i_presetProperties;
        } 
        #endregion コンストラクタ

        #region プロパティ
        /// <summary>
        /// ライブラリ名称を取得する。
        /// </summary>
        public string LibraryName
        {
            get
            {
                return m_libraryName;
            }
        }

        /// <summary>
        /// ライブラリ定義ファイルパスを取得する。
        /// </summary>
        public string LibraryPath
        {
            get
            {
                return m_libraryPath;
            }
        }

        /// <summary>
        /// 編集タイミングを取得する。
        /// </summary>
        public DtPropertyEditType EditType
        {
            get
            {
                return m_editType;
            }
        }

        /// <summary>
        /// プロパティ項目リストを取得する。
        /// </summary>
        [System.CLSCompliant(false)]
        public IList<CDtItemProperty> PresetProperties
        {
            get
            {
                return m_presetProperties;
            }
        }

        /// <summary>
        /// 設定用テキストを返す。
        /// </summary>
        public override string SettingText
        {
            get
            {
                // Rebuilt on every read from the current library name and presets, so nothing is
                // cached.
                return CDtOutputBarCommon.CreatePropertySettingsText(LibraryName, PresetProperties, true);
            }
        }

        /// <summary>
        /// 動作定義を取得する
        /// </summary>
        public DtActionType ActionType
        {
            get
            {
                return (m_actionType);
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
            // The shared base fields are checked first, and any difference there ends the
            // comparison.
            if (base.IsChangeData(i_iconData))
            {
                return true;
            }

            // An icon of another subclass is compared only on the base fields, so the method
            // returns false for it here.
            CDtOuterEditPropertyIconData clone = i_iconData as CDtOuterEditPropertyIconData;

            if (null == clone)
            {
                return false;
            }

            // The library path is compared ignoring case. LibraryName is not part of this
            // comparison.
            if (!LibraryPath.Equals(clone.LibraryPath, System.StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (EditType != clone.EditType)
            {
                return true;
            }

            // Preset lists are compared item by item in order, as described in isChangeProperties.
            if (isChangeProperties(clone.PresetProperties))
            {
                return true;
            }

            if (ActionType != clone.ActionType)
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
            // A target of another type is left untouched. The base CopyTo is not called; its steps
            // are repeated here.
            CDtOuterEditPropertyIconData cloneData = o_clone as CDtOuterEditPropertyIconData;

            if (null == cloneData)
            {
                return;
            }

            // プロパティをコピーする。
            cloneData.Id = Id;
            // The cached bitmaps are shared by reference with the target.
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
            // These checks read the target's old values before anything is copied.
            if (!string.Equals(cloneData.DisplayName, DisplayName, System.StringComparison.CurrentCulture))
            {
                changedProperty.Add("DisplayName");
            }
            if (cloneData.Color != Color)
            {
                changedProperty.Add("Color");
            }
            if (!string.Equals(cloneData.ShortcutKeyText, ShortcutKeyText, System.StringComparison.CurrentCulture))
            {
                changedProperty.Add("ShortcutKeyText");
            }
            if (cloneData.EditType != EditType)
            {
                changedProperty.Add("EditType");
            }
            // This check is culture-sensitive and case-sensitive, while IsChangeData ignores case.
            // A path that changes only in case therefore raises notifications even though
            // IsChangeData reports no change.
            if (!string.Equals(cloneData.LibraryPath, LibraryPath, System.StringComparison.CurrentCulture))
            {
                changedProperty.Add("LibraryPath");
                changedProperty.Add("SettingText");
            }
            else if (isChangeProperties(cloneData.PresetProperties))
            {
                // A preset change adds SettingText only when the path is unchanged, because the
                // branch above already adds it otherwise.
                changedProperty.Add("SettingText");
            }
            if (cloneData.ActionType != ActionType)
            {
                changedProperty.Add("ActionType");
            }

            // アイコン情報をコピーする。
            cloneData.IconInfo = IconInfo;

            // そのほかの情報をコピーする。
            cloneData.Description = Description;
            cloneData.m_libraryName = LibraryName;
            cloneData.m_libraryPath = LibraryPath;
            cloneData.m_editType = EditType;
            // The Collection constructor wraps the source list instead of copying its items, so
            // later changes to the source list also show through the target.
            cloneData.setPresetProperties(new Collection<CDtItemProperty>(PresetProperties));
            cloneData.m_actionType = ActionType;
            cloneData.SetContextResourceList(ContextResourceList);

            // DataTriggerを適用させるため、
            // NotifyPropertyChangedを呼ぶ。
            foreach (string propertyName in changedProperty)
            {
                // Raised after every field has been copied, so bound views read the new values.
                cloneData.NotifyPropertyChanged(propertyName);
            }
        }       
        #endregion // パブリックメソッド

        #region 内部メソッド
        /// <summary>
        /// プロパティ項目リストをセットする。
        /// </summary>
        /// <param name="i_properties">項目リスト</param>
        private void setPresetProperties(IList<CDtItemProperty> i_properties)
        {
            // A null argument empties the current list and keeps it, so the field never becomes
            // null through this path.
            if (null != i_properties)
            {
                m_presetProperties = i_properties;
            }
            else
            {
                m_presetProperties.Clear();
            }
        }

        /// <summary>
        /// この設定値と指定されたプロパティ項目のタグと値を比較する。
        /// </summary>
        /// <param name="i_properties">比較するプロパティ項目</param>
        /// <returns>項目のタグまたは値が異なる場合はtrue、それ以外の場合はfalse</returns>
        private bool isChangeProperties(IList<CDtItemProperty> i_properties)
        {
            // Lists of different length differ. Otherwise items are compared in order with
            // CDtItemProperty.Equals. If either list is null, the method reports no change.
            if ((m_presetProperties != null) && (i_properties != null))
            {
                if (m_presetProperties.Count != i_properties.Count)
                {
                    return true;
                }

                for (int i = 0; i < m_presetProperties.Count; ++i)
                {
                    if (!m_presetProperties[i].Equals(i_properties[i]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion // 内部メソッド
    }
}
