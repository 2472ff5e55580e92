/*
 * Describes an edit-property output icon: the library folder it targets, the edit mode, an action
 * type and a list of preset item properties to apply. SetPresetProperties refills that list with
 * new objects made by cloneItemProperty and drops entries that have no value. CopyTo uses the same
 * method, so a cloned icon gets its own filtered list instead of sharing the source's items.
 * CloneInstance supplies the empty instance of this type that CopyTo fills.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using System.Collections.Generic;

namespace Selnevel.elroVo.Browser.Output.EditProperty
{
    /// <summary>
    /// 属性編集アイコン情報クラス
    /// </summary>
    public class CDtEditPropertyIconInfo : CDtOutputIconInfo
    {
        public CDtEditPropertyIconInfo()
            : base()
        {
            // A new icon targets no library because LibraryPath starts empty rather than null, and
            // it uses the NotInputDialogAndUpdate edit mode until a caller sets another.
            FunctionName = "EditProperty";
            LibraryPath = string.Empty;
            EditType = DtPropertyEditType.NotInputDialogAndUpdate;
        }

        /// <summary>
        ///ライブラリのフォルダパス
        /// </summary>
        public string LibraryPath { get; set; }

        /// <summary>
        /// 編集種別
        /// </summary>
        public DtPropertyEditType EditType { get; set; }

        /// <summary>
        /// 登録済みプロパティのリスト
        /// </summary>
        [System.CLSCompliant(false)]
        public IList<CDtItemProperty> PresetProperties
        {
            get { return m_presetProperties; }
        }
        /// <summary>
        /// The list object is created once and never replaced; SetPresetProperties clears and
        /// refills it in place, and callers of PresetProperties may add to it directly.
        /// </summary>
        private IList<CDtItemProperty> m_presetProperties = new System.Collections.ObjectModel.Collection<CDtItemProperty>();//AddすることがあるのでCollection

        /// <summary>
        /// ActionTypeの値
        /// </summary>
        public DtActionType ActionType { get; set; }

        /// <summary>
        /// 登録済みプロパティのリストをセット
        /// </summary>
        internal void SetPresetProperties(IList<CDtItemProperty> i_properties)
        {
            // The call replaces rather than appends: earlier presets are removed first, and a null
            // argument leaves the list empty.
            m_presetProperties.Clear();

            if (i_properties != null)
            {
                foreach (CDtItemProperty item in i_properties)
                {
                    if (item.Value != null)
                    {
                        // Items whose Value is null are skipped outright. A string-format property
                        // with String text type is kept only when HasItemPropertyValue accepts it,
                        // and every other item with a value is copied without further checks.
                        if (typeof(string).Equals(item.Format) && DtTextType.String.Equals(item.TextType))
                        {
                            if (!Dialog.CDtCategoryPropertyInputDialogViewModel.HasItemPropertyValue(item))
                            {
                                continue;
                            }

                            m_presetProperties.Add(cloneItemProperty(item));
                        }
                        else
                        {
                            m_presetProperties.Add(cloneItemProperty(item));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// CDtEditPropertyIconInfo返却用
        /// </summary>
        protected override CDtOutputIconInfo CloneInstance
        {
            get { return new CDtEditPropertyIconInfo(); }
        }

        protected override void CopyTo(CDtOutputIconInfo o_clone)
        {
            base.CopyTo(o_clone);

            CDtEditPropertyIconInfo cloneInfo = o_clone as CDtEditPropertyIconInfo;
            if (cloneInfo != null)
            {
                cloneInfo.LibraryPath = this.LibraryPath;
                cloneInfo.EditType = this.EditType;
                // Because this goes through SetPresetProperties, the clone gets new
                // CDtItemProperty objects and loses any source entries the filter rejects, such as
                // one added directly with a null Value.
                cloneInfo.SetPresetProperties(this.PresetProperties);
                cloneInfo.ActionType = this.ActionType;
            }
        }

        /// <summary>
        /// Itemプロパティーリストアイテムをコピー
        /// </summary>
        private static CDtItemProperty cloneItemProperty(CDtItemProperty i_baseItemProperty)
        {
            // Ten members are copied into a new CDtItemProperty, so the two lists hold distinct
            // objects. Any member not listed here keeps its default value in the copy.
            CDtItemProperty prop = new CDtItemProperty()
            {
                Item = i_baseItemProperty.Item,
                Format = i_baseItemProperty.Format,
                DateOnly = i_baseItemProperty.DateOnly,
                TextType = i_baseItemProperty.TextType,
                Value = i_baseItemProperty.Value,
                DisplayName = i_baseItemProperty.DisplayName,
                IsVisible = i_baseItemProperty.IsVisible,
                IsUserEditable = i_baseItemProperty.IsUserEditable,
                IsSystemEditable = i_baseItemProperty.IsSystemEditable,
                IsRequired = i_baseItemProperty.IsRequired
            };

            return prop;
        }
    }
}
