/*
 * Carries zoom settings into and out of the zoom dialog. The ViewModel reads it at construction
 * and, on an accepted OK, writes SettingZoom and SettingZoomMode back into this same instance.
 */
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 拡大率設定ダイアログModelクラス(Dialog間でやり取りするデータ用)
    /// </summary>
    public class CDtZoomSettingDialogModel
    {
        #region Constants

        /// <summary>拡大率初期値</summary>
        private const int INITIAL_SETTING_ZOOM_VALUE = 100;

        #endregion Constants

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtZoomSettingDialogModel()
        {
            // The defaults give 100 percent with mode None and both standard view options
            // disabled, so a dialog built from them starts with the 100% radio checked.
            SettingZoom = INITIAL_SETTING_ZOOM_VALUE;
            SettingZoomMode = DtZoomSettingType.None;
            StandardViewProspectZoom = INITIAL_SETTING_ZOOM_VALUE;
            StandardViewWidthZoom = INITIAL_SETTING_ZOOM_VALUE;
            IsEnabledStandardView = false;
            IsEnabledStandardViewWidth = false;
        }

        /// <summary>拡大率</summary>
        public int SettingZoom
        {
            get;
            set;
        }

        /// <summary>拡大種別</summary>
        public DtZoomSettingType SettingZoomMode
        {
            get;
            set;
        }

        /// <summary>標準(１枚表示)拡大率 (標準ビューの選択時に使用する)</summary>
        public int StandardViewProspectZoom
        {
            // This value is read only when the standard view radio is checked, and it then
            // replaces SettingZoom.
            get;
            set;
        }

        /// <summary>標準(見開き表示)拡大率 (標準ビュー(見開き表示)の選択時に使用する </summary>
        public int StandardViewWidthZoom
        {
            get;
            set;
        }

        /// <summary>標準ビューの活性フラグ</summary>
        public bool IsEnabledStandardView
        {
            get;
            set;
        }

        /// <summary>標準ビュー(見開き表示)の活性フラグ</summary>
        public bool IsEnabledStandardViewWidth
        {
            get;
            set;
        }

    }
}
