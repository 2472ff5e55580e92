/*
 * Holds one shared set of five image pack URIs, exposed as bindable properties: the ribbon open
 * and close toggles, the ribbon help button, and the status bar zoom in and zoom out buttons.
 * SetBaseColor and SetLightColor replace all five with either the normal images or the
 * light-suffixed ones. Each property setter raises a change notification only when its value
 * actually changes, so bound images refresh only on a real switch.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit;
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ビットマップ用データ管理クラス
    /// </summary>
    public class CDtBitmapUriSourceViewModel : CDtViewModelBase
    {
        #region メンバ変数
        /// <summary>
        /// The initial values are the same URIs SetBaseColor assigns, so the instance starts with
        /// the normal image set.
        /// </summary>
        private string m_ribbonOpen = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_open.png";
        private string m_ribbonClose = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_close.png";
        private string m_ribbonHelp = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_help.png";

        private string m_sbar_zoom_in = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/sbar_zoom_in.png";
        private string m_sbar_zoom_out = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/sbar_zoom_out.png";
        #endregion

        #region コンストラクタ
        /// <summary>
        /// The private constructor leaves s_instance as the only instance.
        /// </summary>
        private CDtBitmapUriSourceViewModel()
        {
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// インスタンス
        /// </summary>
        public static CDtBitmapUriSourceViewModel Instance
        {
            get
            {
                // s_instance is created by its static initializer before the first access, so this
                // never returns null.
                return s_instance;
            }
        }

        /// <summary>
        /// ビットマップパス：折りたたみ（展開）
        /// </summary>
        public string RIBBON_OPEN
        {
            get
            { return m_ribbonOpen; }
            set
            {
                // Equal values are skipped, so a second SetBaseColor call in a row raises no
                // notifications at all.
                if (m_ribbonOpen != value)
                {
                    m_ribbonOpen = value;
                    // The name passed must match the property name exactly, or bindings on
                    // RIBBON_OPEN will not refresh.
                    NotifyPropertyChanged("RIBBON_OPEN");
                }
            }
        }

        /// <summary>
        /// ビットマップパス：折りたたみ（折りたたみ）
        /// </summary>
        public string RIBBON_CLOSE
        {
            get
            { return m_ribbonClose; }
            set
            {
                if (m_ribbonClose != value)
                {
                    m_ribbonClose = value;
                    NotifyPropertyChanged("RIBBON_CLOSE");
                }
            }
        }

        /// <summary>
        /// ビットマップパス：ヘルプ
        /// </summary>
        public string RIBBON_HELP
        {
            get
            { return m_ribbonHelp; }
            set
            {
                if (m_ribbonHelp != value)
                {
                    m_ribbonHelp = value;
                    NotifyPropertyChanged("RIBBON_HELP");
                }
            }
        }

        /// <summary>
        /// ビットマップパス：拡大ボタン
        /// </summary>
        public string SBAR_ZOOM_IN
        {
            get
            { return m_sbar_zoom_in; }
            set
            {
                if (m_sbar_zoom_in != value)
                {
                    m_sbar_zoom_in = value;
                    NotifyPropertyChanged("SBAR_ZOOM_IN");
                }
            }
        }

        /// <summary>
        /// ビットマップパス：縮小ボタン
        /// </summary>
        public string SBAR_ZOOM_OUT
        {
            get
            { return m_sbar_zoom_out; }
            set
            {
                if (m_sbar_zoom_out != value)
                {
                    m_sbar_zoom_out = value;
                    NotifyPropertyChanged("SBAR_ZOOM_OUT");
                }
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 通常配色を設定する
        /// </summary>
        public static void SetBaseColor()
        {
            // Locking the shared instance keeps SetBaseColor and SetLightColor from interleaving
            // their five assignments. Direct property setters do not take this lock.
            lock (Instance)
            {
                // Each assignment notifies on its own, so a listener may briefly see a mix of
                // normal and light images between these lines.
                Instance.RIBBON_CLOSE = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_close.png";
                Instance.RIBBON_OPEN = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_open.png";
                Instance.RIBBON_HELP = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_help.png";
                Instance.SBAR_ZOOM_IN = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/sbar_zoom_in.png";
                Instance.SBAR_ZOOM_OUT = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/sbar_zoom_out.png";
            }
        }

        /// <summary>
        /// 淡色配色を設定する
        /// </summary>
        public static void SetLightColor()
        {
            lock (Instance)
            {
                // The light set differs from the normal set only by the _light suffix on each
                // image file name.
                Instance.RIBBON_CLOSE = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_close_light.png";
                Instance.RIBBON_OPEN = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_open_light.png";
                Instance.RIBBON_HELP = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_help_light.png";
                Instance.SBAR_ZOOM_IN = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/sbar_zoom_in_light.png";
                Instance.SBAR_ZOOM_OUT = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/sbar_zoom_out_light.png";
            }
        }

        #endregion

        #region staticフィールド
        /// <summary>
        /// Created once, when the type is initialized.
        /// </summary>
        private static readonly CDtBitmapUriSourceViewModel s_instance = new CDtBitmapUriSourceViewModel();
        #endregion

    }
}
