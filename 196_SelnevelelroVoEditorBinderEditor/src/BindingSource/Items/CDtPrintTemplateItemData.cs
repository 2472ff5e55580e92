/*
 * Item data for the print-pattern panes. It links to a CDtPrintTemplate, tracks whether there are
 * unapplied settings, and carries a tooltip icon and a list of tooltip rows. Static properties
 * look up shared WPF resources by key from Application.Current and cache each one per thread,
 * repeating the lookup on each access until it is found. Notifying setters go through the
 * inherited OnPropertyChanged, using private name constants.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;

using Selnevel.elroVo.Binder.PrintTemplate;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>
    /// 印刷パターンの各ペインで使用するアイテムデータが持つデータオブジェクトクラス
    /// </summary>
    public class CDtPrintTemplateItemData : CDtItemData
    {
        #region constants

        /// @name プロパティ名
        /// @{

        /// <summary>
        /// HasUnapplySettingsプロパティのプロパティ名を表す定数。
        /// </summary>
        private const string PROPERTY_NAME_HAS_UNAPPLY_SETTINGS = "HasUnapplySettings";

        /// <summary>
        /// ToolTipsIconプロパティのプロパティ名を表す定数。
        /// </summary>
        private const string PROPERTY_NAME_TOOL_TIPS_ICON = "ToolTipsIcon";

        /// @}

        #endregion

        #region private field

        private bool _hasUnapplySettings;
        /// <summary>
        /// _hasUnapplySettings starts false and _toolTipsIcon starts null. Neither takes part in
        /// the inherited equality or hash.
        /// </summary>
        private ImageSource _toolTipsIcon;

        #region リソースキャッシュ

        /// <summary>
        /// ThreadStatic gives each thread its own copy of these caches, starting null on that
        /// thread. A resource found on one thread is therefore looked up again on any other thread.
        /// </summary>
        [ThreadStatic]
        private static object s_galleryTemplateItemContextMenu;

        [ThreadStatic]
        private static object s_propertyTemplateItemContextMenu;

        [ThreadStatic]
        private static object s_settingsViewResources;

        [ThreadStatic]
        private static object s_toolTipTemplate;

        #endregion

        #endregion

        #region public property

        /// <summary>
        /// 対応する印刷パターンを取得・設定する。
        /// </summary>
        public CDtPrintTemplate PrintTemplate { get; internal set; }

        /// <summary>
        /// 未反映の設定があるか否かを取得・設定する。
        /// </summary>
        public bool HasUnapplySettings
        {
            get
            {
                return this._hasUnapplySettings;
            }
            set
            {
                // Only a real change raises PropertyChanged, so reassigning the same flag is
                // silent.
                if (this._hasUnapplySettings != value)
                {
                    this._hasUnapplySettings = value;
                    OnPropertyChanged(PROPERTY_NAME_HAS_UNAPPLY_SETTINGS);
                }
            }
        }

        /// <summary>
        /// ツールチップアイコンを取得・設定する。
        /// </summary>
        public ImageSource ToolTipsIcon
        {
            get
            {
                return this._toolTipsIcon;
            }
            set
            {
                // This uses the != operator on ImageSource, whereas the inherited IconSource
                // setter uses Object.Equals.
                if (this._toolTipsIcon != value)
                {
                    this._toolTipsIcon = value;
                    OnPropertyChanged(PROPERTY_NAME_TOOL_TIPS_ICON);
                }
            }
        }

        /// <summary>
        /// ツールチップ要素のデータを取得する
        /// </summary>
        public ObservableCollection<CDtPrintTemplateToolTipData> ToolTipsData { get; private set; }

        /// <summary>
        /// ギャラリー ペインのアイテム用コンテキスト メニューを取得する。
        /// </summary>
        public static object GalleryTemplateItemContextMenu
        {
            get
            {

                // 前回アクセス時に見つからなかった場合に、再検索を行う。
                if (s_galleryTemplateItemContextMenu == null)
                {
                    // TryFindResource returns null instead of throwing when the key is not found.
                    // That leaves the cache null, so the next access searches again. Once found,
                    // the value is kept for this thread, and the three properties below follow the
                    // same pattern with their own keys.
                    s_galleryTemplateItemContextMenu = (object)Application.Current.TryFindResource("BE_GalleryTemplateItemContextMenu");
                }

                return s_galleryTemplateItemContextMenu;
            }
        }

        /// <summary>
        /// プロパティ ペインのアイテム用コンテキスト メニューを取得する。
        /// </summary>
        public static object PropertyTemplateItemContextMenu
        {
            get
            {
                // 前回アクセス時に見つからなかった場合に、再検索を行う。
                if (s_propertyTemplateItemContextMenu == null)
                {
                    s_propertyTemplateItemContextMenu = (object)Application.Current.TryFindResource("BE_PropertyTemplateItemContextMenu");
                }

                return s_propertyTemplateItemContextMenu;
            }
        }

        /// <summary>
        /// 設定値ビューに必要なリソースを取得する。
        /// </summary>
        public static object SettingsViewResources
        {
            get
            {
                // 前回アクセス時に見つからなかった場合に、再検索を行う。
                if (s_settingsViewResources == null)
                {
                    s_settingsViewResources = (object)Application.Current.TryFindResource("BE_SettingsViewResources");
                }

                return s_settingsViewResources;
            }
        }

        /// <summary>
        /// ツールチップのテンプレートを取得する。
        /// </summary>
        public static object ToolTipTemplate
        {
            get
            {
                // 前回アクセス時に見つからなかった場合に、再検索を行う。
                if (s_toolTipTemplate == null)
                {
                    s_toolTipTemplate = (object)Application.Current.TryFindResource("BE_ToolTipTemplate");
                }

                return s_toolTipTemplate;
            }
        }
        #endregion

        #region ctr/dtr

        /// <summary>
        /// CDtPrintTemplateItemDataのデフォルトコンストラクタ。
        /// </summary>
        public CDtPrintTemplateItemData() : base()
        {
            // ToolTipsData is created once here and has a private setter, so callers can fill or
            // clear this collection but cannot replace it. PrintTemplate stays null until it is
            // set from inside the assembly.
            ToolTipsData = new ObservableCollection<CDtPrintTemplateToolTipData>();
        }
        #endregion

    }

}
