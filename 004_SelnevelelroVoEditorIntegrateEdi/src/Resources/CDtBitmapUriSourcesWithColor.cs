/*
 * Holds the pack URIs of the status-bar and ribbon button images in one shared instance, exposed
 * as string properties that views bind to. Each setter calls NotifyPropertyChanged with the
 * property's own name, so a bound image reloads when its path changes. SetBaseColor and
 * SetLightColor switch all ten properties together, either to the default images or to their
 * _light variants. The fields start with the same values SetBaseColor assigns, so the base images
 * show before either method runs. Both methods lock the shared instance, which keeps two switches
 * on different threads from interleaving; the setters themselves take no lock.
 */
using System.Windows.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Resources
{
    /// <summary>
    /// 各ボタンの色に関するViewModel
    /// </summary>
    public class CDtBitmapUriSourcesWithColor : CDtViewModelBase
    {
        #region リソースパス
        /// <summary>
        /// Paths built from this prefix resolve into this assembly's Resources/ImageFiles folder;
        /// the zoom in/out and ribbon images instead come from the elroVo.CommonUI.Style assembly.
        /// </summary>
        private const string RESOURCE_PATH = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/";
        /// <summary>
        /// Each pane, slideshow and zoom-fit image has a _BASE and _LIGHT constant pair whose file
        /// names differ only by the _light suffix before .png. SetBaseColor takes one value from
        /// each pair and SetLightColor takes the other.
        /// </summary>
        private const string SBAR_DISPLAY_LEFT_PANE_BASE = RESOURCE_PATH + "sbar_display_left_pane.png";
        private const string SBAR_DISPLAY_LEFT_PANE_LIGHT = RESOURCE_PATH + "sbar_display_left_pane_light.png";
        private const string SBAR_DISPLAY_RIGHT_PANE_BASE = RESOURCE_PATH + "sbar_display_right_pane.png";
        private const string SBAR_DISPLAY_RIGHT_PANE_LIGHT = RESOURCE_PATH + "sbar_display_right_pane_light.png";
        private const string SBAR_SLIDESHOW_BASE = RESOURCE_PATH + "sbar_slideshow_current.png";
        private const string SBAR_SLIDESHOW_LIGHT = RESOURCE_PATH + "sbar_slideshow_current_light.png";
        private const string SBAR_ZOOM_WHOLE_PAGE_BASE = RESOURCE_PATH + "sbar_zoom_whole_page.png";
        private const string SBAR_ZOOM_WHOLE_PAGE_LIGHT = RESOURCE_PATH + "sbar_zoom_whole_page_light.png";
        private const string SBAR_ZOOM_PAGE_WIDTH_BASE = RESOURCE_PATH + "sbar_zoom_page_width.png";
        private const string SBAR_ZOOM_PAGE_WIDTH_LIGHT = RESOURCE_PATH + "sbar_zoom_page_width_light.png";
        #endregion
        #region プロパティ(リソースパス)
        // View側では"Source", "Role"限定でBindingされるため注意する
        // そのためBindingしやすく分かる記法となっている
        private string _sbardisplayleftpane = CDtBitmapUriSourcesWithColor.SBAR_DISPLAY_LEFT_PANE_BASE;
        /// <summary>
        /// These starting values equal what SetBaseColor assigns, so a call to SetBaseColor before
        /// any SetLightColor leaves every path unchanged.
        /// </summary>
        private string _sbardisplayrightpane = CDtBitmapUriSourcesWithColor.SBAR_DISPLAY_RIGHT_PANE_BASE;
        private string _sbarslideshow = CDtBitmapUriSourcesWithColor.SBAR_SLIDESHOW_BASE;
        /// <summary>
        /// The zoom in/out and ribbon paths are literal URIs into another assembly rather than
        /// constants. A path change here must also be made in both SetBaseColor and SetLightColor,
        /// or switching colour would bring back the old path.
        /// </summary>
        private string _sbarzoomin = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/sbar_zoom_in.png";
        private string _sbarzoomout = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/sbar_zoom_out.png";
        private string _sbarzoomwholepage = CDtBitmapUriSourcesWithColor.SBAR_ZOOM_WHOLE_PAGE_BASE;
        private string _sbarzoompagewidth = CDtBitmapUriSourcesWithColor.SBAR_ZOOM_PAGE_WIDTH_BASE;
        private string _ribbonopen = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_open.png";
        private string _ribbonclose = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_close.png";
        private string _ribbonhelp = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_help.png";
        #endregion

        #region メソッド
        /// <summary>
        /// コンストラクタ(シングルトンパターン)
        /// </summary>
        private CDtBitmapUriSourcesWithColor()
        { }
        #endregion

        #region プロパティ
        /// <summary>
        /// インスタンス取得
        /// </summary>
        public static CDtBitmapUriSourcesWithColor Instance
        {
            // Returns the object that the static readonly field creates when the class
            // initialises. The private constructor keeps other code from making a second one, so
            // every binding and both switch methods share this instance.
            get { return instance; }
        }

        /// <summary>
        /// 左ペイン
        /// </summary>
        public string SBAR_DISPLAY_LEFT_PANE 
        {
            get
            {
                return _sbardisplayleftpane;
            }
            set
            {
                // The setter assigns and notifies even when the value has not changed. Calling
                // SetBaseColor twice therefore raises a notification for every property each time.
                _sbardisplayleftpane = value;
                // The string must match the property name exactly, because the view's binding
                // listens for that name. If the property is renamed without updating this string,
                // the bound image stops refreshing.
                this.NotifyPropertyChanged("SBAR_DISPLAY_LEFT_PANE");
            }
        }

        /// <summary>
        /// 右ペイン
        /// </summary>
        public string SBAR_DISPLAY_RIGHT_PANE 
        {
            get
            {
                return _sbardisplayrightpane;
            }
            set
            {
                _sbardisplayrightpane = value;
                this.NotifyPropertyChanged("SBAR_DISPLAY_RIGHT_PANE");
            }
        }

        /// <summary>
        /// スライドショー
        /// </summary>
        public string SBAR_SLIDESHOW
        {
            get
            {
                return _sbarslideshow;
            }
            set
            {
                _sbarslideshow = value;
                this.NotifyPropertyChanged("SBAR_SLIDESHOW");
            }
        }

        /// <summary>
        /// 拡大ボタン
        /// </summary>
        public string SBAR_ZOOM_IN
        {
            get 
            { 
                return _sbarzoomin; 
            }
            set
            {
                _sbarzoomin = value;
                this.NotifyPropertyChanged("SBAR_ZOOM_IN");
            }
        }

        /// <summary>
        /// 縮小ボタン
        /// </summary>
        public string SBAR_ZOOM_OUT 
        {
            get
            {
                return _sbarzoomout;
            }
            set
            {
                _sbarzoomout = value;
                this.NotifyPropertyChanged("SBAR_ZOOM_OUT");
            }
        }

        /// <summary>
        /// ページ全体表示
        /// </summary>
        public string SBAR_ZOOM_WHOLE_PAGE
        {
            get
            {
                return _sbarzoomwholepage;
            }
            set
            {
                _sbarzoomwholepage = value;
                this.NotifyPropertyChanged("SBAR_ZOOM_WHOLE_PAGE");
            }
        }

        /// <summary>
        /// 頁幅表示
        /// </summary>
        public string SBAR_ZOOM_PAGE_WIDTH 
        {
            get
            {
                return _sbarzoompagewidth;
            }
            set
            {
                _sbarzoompagewidth = value;
                this.NotifyPropertyChanged("SBAR_ZOOM_PAGE_WIDTH");
            }
        }

        /// <summary>
        /// Ribbonのトグルボタンのオープン
        /// </summary>
        public string RIBBON_OPEN 
        {
            get
            {
                return _ribbonopen;
            }
             set
            {
                _ribbonopen = value;
                this.NotifyPropertyChanged("RIBBON_OPEN");
            }
        }
        /// <summary>
        /// Ribbonのトグルボタンのクローズ
        /// </summary>
        public string RIBBON_CLOSE
        {
            get 
            { 
                return _ribbonclose; 
            }
            set
            {
                _ribbonclose = value;
                this.NotifyPropertyChanged("RIBBON_CLOSE");
            }
        }
        /// <summary>
        /// Ribbonのヘルプ
        /// </summary>
        public string RIBBON_HELP
        {
            get 
            {
                return _ribbonhelp; 
            }
            set
            {
                _ribbonhelp = value;
                this.NotifyPropertyChanged("RIBBON_HELP");
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 画像リソースの色をベースにする
        /// </summary>
        public static void SetBaseColor()
        {
            // シングルトンオブジェクトを排他
            lock (CDtBitmapUriSourcesWithColor.Instance)
            {
                // Each assignment raises its own notification, so one switch produces ten separate
                // updates in bound views: the ribbon images first, then the panes and slideshow,
                // then zoom.
                CDtBitmapUriSourcesWithColor.Instance.RIBBON_CLOSE = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_close.png";
                CDtBitmapUriSourcesWithColor.Instance.RIBBON_OPEN = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_open.png";
                CDtBitmapUriSourcesWithColor.Instance.RIBBON_HELP = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_help.png";
                
                // The _BASE constants used here are the same values the fields start with.
                CDtBitmapUriSourcesWithColor.Instance.SBAR_DISPLAY_LEFT_PANE = CDtBitmapUriSourcesWithColor.SBAR_DISPLAY_LEFT_PANE_BASE;
                CDtBitmapUriSourcesWithColor.Instance.SBAR_DISPLAY_RIGHT_PANE = CDtBitmapUriSourcesWithColor.SBAR_DISPLAY_RIGHT_PANE_BASE;
                CDtBitmapUriSourcesWithColor.Instance.SBAR_SLIDESHOW = CDtBitmapUriSourcesWithColor.SBAR_SLIDESHOW_BASE;

                // These literals must stay identical to the initial values of _sbarzoomin and
                // _sbarzoomout, so that switching back to base restores the start state.
                CDtBitmapUriSourcesWithColor.Instance.SBAR_ZOOM_IN = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/sbar_zoom_in.png";
                CDtBitmapUriSourcesWithColor.Instance.SBAR_ZOOM_OUT = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/sbar_zoom_out.png";
                CDtBitmapUriSourcesWithColor.Instance.SBAR_ZOOM_WHOLE_PAGE = CDtBitmapUriSourcesWithColor.SBAR_ZOOM_WHOLE_PAGE_BASE;
                CDtBitmapUriSourcesWithColor.Instance.SBAR_ZOOM_PAGE_WIDTH = CDtBitmapUriSourcesWithColor.SBAR_ZOOM_PAGE_WIDTH_BASE;
            }  
        }

        /// <summary>
        /// 明るい色(白)の画像リソースにする
        /// </summary>
        public static void SetLightColor()
        {
            // シングルトンオブジェクトを排他
            lock (CDtBitmapUriSourcesWithColor.Instance)
            {
                // Each light ribbon image uses the base file name with _light added before the
                // extension; for example, rbnbar_help.png becomes rbnbar_help_light.png.
                CDtBitmapUriSourcesWithColor.Instance.RIBBON_CLOSE = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_close_light.png";
                CDtBitmapUriSourcesWithColor.Instance.RIBBON_OPEN = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_open_light.png";
                CDtBitmapUriSourcesWithColor.Instance.RIBBON_HELP = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_help_light.png";

                // These are the _LIGHT halves of the constant pairs whose _BASE halves
                // SetBaseColor uses.
                CDtBitmapUriSourcesWithColor.Instance.SBAR_DISPLAY_LEFT_PANE = CDtBitmapUriSourcesWithColor.SBAR_DISPLAY_LEFT_PANE_LIGHT;
                CDtBitmapUriSourcesWithColor.Instance.SBAR_DISPLAY_RIGHT_PANE = CDtBitmapUriSourcesWithColor.SBAR_DISPLAY_RIGHT_PANE_LIGHT;
                CDtBitmapUriSourcesWithColor.Instance.SBAR_SLIDESHOW = CDtBitmapUriSourcesWithColor.SBAR_SLIDESHOW_LIGHT;

                // The light zoom literals mirror the base ones in SetBaseColor. A new image needs
                // a field initializer, a property and a line in both switch methods.
                CDtBitmapUriSourcesWithColor.Instance.SBAR_ZOOM_IN = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/sbar_zoom_in_light.png";
                CDtBitmapUriSourcesWithColor.Instance.SBAR_ZOOM_OUT = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/sbar_zoom_out_light.png";
                CDtBitmapUriSourcesWithColor.Instance.SBAR_ZOOM_WHOLE_PAGE = CDtBitmapUriSourcesWithColor.SBAR_ZOOM_WHOLE_PAGE_LIGHT;
                CDtBitmapUriSourcesWithColor.Instance.SBAR_ZOOM_PAGE_WIDTH = CDtBitmapUriSourcesWithColor.SBAR_ZOOM_PAGE_WIDTH_LIGHT;
            }
        }
        #endregion

        #region フィールド
        /// <summary>
        /// シングルトン
        /// </summary>
        private static readonly CDtBitmapUriSourcesWithColor instance = new CDtBitmapUriSourcesWithColor();
        #endregion
    }
}
