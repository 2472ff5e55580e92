/*
 * A ribbon drop-down button that lets the user pick a brush from a gallery of standard colors,
 * recently used custom colors and an optional transparent entry, or from a system color dialog.
 * The gallery is built lazily on the first read of ColorGalleryData and holds three categories
 * that later lookups find by fixed keys. Gallery clicks run ChangeColorCommand and the dialog runs
 * SelectMoreColorCommand; both end by setting SelectedColorBrush. Its change callback matches the
 * new brush against the transparent, standard and then user categories with the shared
 * BrushComparer, adds unknown non-standard colors to the user category through UserColorBrush and
 * selectUserColor, and raises ColorChanged for non-null brushes. UseTransparent shows or hides the
 * transparent category, and the small and large button images are coerced to resources looked up
 * by fixed keys.
 */
namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Ribbon {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Documents;
    using System.Windows.Threading;

    using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
    using Selnevel.elroVo.CommonUI;
    using System.Globalization;

    /// <summary>
    /// カラーコントール
    /// </summary>
    public partial class CDtRibbonColorControl : RibbonMenuButton, INotifyPropertyChanged {

        #region private constant
        /// <summary>
        /// 標準カラー区分キー
        /// </summary>
        private const string STANDARD_COLOR_CATEGORY_KEY = "StandardColorCategory";

        /// <summary>
        /// ユーザー色区分キー
        /// </summary>
        private const string USER_COLOR_CATEGORY_KEY = "UserColorCategory";

        /// <summary>
        /// 透過色区分キー
        /// </summary>
        private const string TRANSPARENT_CATEGORY_KEY = "TransparentColorCategory";

        /// <summary>
        /// デフォルトのユーザー色登録最大数
        /// </summary>
        private const int DEFAULT_USER_COLOR_MAX_COUNT = 1;
        #endregion

        #region static field
        /// <summary>
        /// デフォルト選択色
        /// </summary>
        private static readonly System.Windows.Media.Brush DEFAULT_SELECTED_COLOR_BRUSH = null;

        /// <summary>
        /// デフォルト選択ギャラリーアイテム
        /// </summary>
        private static readonly CDtColorGalleryItemData DEFAULT_SELECTED_GALLERY_ITEM = null;

        /// <summary>
        /// ToggleButton テンプレートパーツ名
        /// </summary>
        private const string TOGGLE_BUTTON_TEMPLATE_PART_NAME = "PART_ToggleButton";

        /// <summary>
        /// 小画像リソース名
        /// </summary>
        private const string SMALL_IMAGE_SOURCE_KEY = "SmallImage";

        /// <summary>
        /// 大画像リソース名
        /// </summary>
        private const string LARGE_IMAGE_SOURCE_KEY = "LargeImage";

        /// <summary>
        /// Shared by every instance; the constructor holds it around InitializeComponent, so only
        /// one instance loads its component content at a time.
        /// </summary>
        private static object s_lockObject = new object();
        #endregion

        #region protected field
        /// <summary>
        /// ToggleButton テンプレートパーツ
        /// </summary>
        private RibbonToggleButton m_partToggleButton;
        #endregion

        #region public dependency property

        #region SelectedColorBrushProperty
        /// <summary>
        /// <para>選択色プロパティ</para>
        /// </summary>
        public static readonly DependencyProperty SelectedColorBrushProperty = DependencyProperty.Register(
            "SelectedColorBrush",
            typeof(System.Windows.Media.Brush),
            typeof(CDtRibbonColorControl),
            new PropertyMetadata(DEFAULT_SELECTED_COLOR_BRUSH, new PropertyChangedCallback(OnSelectedColorBrushChanged)));
        #endregion

        #region UserColorBrushProperty
        /// <summary>
        /// <para>ユーザー色プロパティ</para>
        /// </summary>
        public static readonly DependencyProperty UserColorBrushProperty = DependencyProperty.Register(
            "UserColorBrush",
            typeof(System.Windows.Media.Brush),
            typeof(CDtRibbonColorControl),
            new PropertyMetadata(null, new PropertyChangedCallback(OnUserColorBrushChanged)));
        #endregion

        #region DefaultColorBrushProperty
        /// <summary>
        /// <para>デフォルト色プロパティ</para>
        /// </summary>
        public static readonly DependencyProperty DefaultColorBrushProperty = DependencyProperty.Register(
            "DefaultColorBrush",
            typeof(System.Windows.Media.Brush),
            typeof(CDtRibbonColorControl),
            new PropertyMetadata((PropertyChangedCallback)null));
        #endregion

        #region UseTransparentProperty
        /// <summary>
        /// <para>透過色使用プロパティ</para>
        /// </summary>
        public static readonly DependencyProperty UseTransparentProperty = DependencyProperty.Register(
            "UseTransparent",
            typeof(bool),
            typeof(CDtRibbonColorControl),
            new PropertyMetadata(
                false,
                new PropertyChangedCallback(OnUseTransparentChanged),
                new CoerceValueCallback(coerceUseTransparent)));
        #endregion

        #region DialogCustomColorsProperty
        /// <summary>
        /// <para>カスタム色定義「色の設定」ダイアログ表示項目プロパティ</para>
        /// </summary>
        public static readonly DependencyProperty DialogCustomColorsProperty = DependencyProperty.Register(
            "DialogCustomColors",
            typeof(List<Color>),
            typeof(CDtRibbonColorControl),
            new FrameworkPropertyMetadata(
                new List<Color>()));
        #endregion

        #region SmallUpperImageSourceProperty
        /// <summary>
        /// <para>小上画像ソースプロパティ</para>
        /// </summary>
        public static readonly DependencyProperty SmallUpperImageSourceProperty = DependencyProperty.Register(
            "SmallUpperImageSource",
            typeof(System.Windows.Media.ImageSource),
            typeof(CDtRibbonColorControl),
            new FrameworkPropertyMetadata(
                null,
                new PropertyChangedCallback(OnSmallUpperImageSourceChanged)));
        #endregion

        #region LargeUpperImageSourceProperty
        /// <summary>
        /// <para>大上画像ソースプロパティ</para>
        /// </summary>
        public static readonly DependencyProperty LargeUpperImageSourceProperty = DependencyProperty.Register(
            "LargeUpperImageSource",
            typeof(System.Windows.Media.ImageSource),
            typeof(CDtRibbonColorControl),
            new FrameworkPropertyMetadata(
                null,
                new PropertyChangedCallback(OnLargeUpperImageSourceChanged)));
        #endregion

        #endregion

        #region static function

        /// <summary>
        /// Overrides the inherited SmallImageSource and LargeImageSource metadata for this type
        /// with coerce callbacks that ignore any assigned value and return the SmallImage or
        /// LargeImage resource instead. It also creates the comparer used by every brush match in
        /// this class.
        /// </summary>
        static CDtRibbonColorControl() {
            /// SmallImageSourceプロパティオーバーライド
            RibbonMenuButton.SmallImageSourceProperty.OverrideMetadata(
                typeof(CDtRibbonColorControl),
                new FrameworkPropertyMetadata(
                    null/*staticなのでコールバックは指定しない*/,
                    new CoerceValueCallback(coerceSmallImageSource)));

            /// LargeImageSourceプロパティオーバーライド
            RibbonMenuButton.LargeImageSourceProperty.OverrideMetadata(
                typeof(CDtRibbonColorControl),
                new FrameworkPropertyMetadata(
                    null/*staticなのでコールバックは指定しない*/,
                    new CoerceValueCallback(coerceLargeImageSource)));

            // Set only here, so every gallery lookup, the comparer-free IsStandardColor overload
            // and the command guards compare brushes through this one shared instance.
            BrushComparer = new CDtBrushComparer();
        }
        #endregion

        #region instance functions

        /// <summary>
        /// Limit on entries kept in the user color category. It starts at 1, so by default only the
        /// most recently added custom color stays in the gallery.
        /// </summary>
        private int _maxUserColorCount = DEFAULT_USER_COLOR_MAX_COUNT;

        /// <summary>
        /// カラーギャラリーデータ
        /// </summary>
        private CDtGalleryData<CDtColorGalleryItemData> _colorGalleryData;

        /// <summary>
        /// カラー変更実行コマンド
        /// </summary>
        private CDtRelayCommand _changeColorCommand;

        /// <summary>
        /// その他の色実行コマンド
        /// </summary>
        private CDtRelayCommand _selectMoreColorCommand;

        /// <summary>
        /// Loads the component content under the shared lock, then attaches the drop-down close
        /// handler.
        /// </summary>
        public CDtRibbonColorControl() {
            lock (s_lockObject) {
                this.InitializeComponent();
            }
            // Removing the handler before adding it keeps it attached exactly once, so
            // onDropDownClosed runs a single time per close.
            this.DropDownClosed -= this.onDropDownClosed;
            this.DropDownClosed += this.onDropDownClosed;
        }

        /// <summary>
        /// The finalizer detaches the same handler from this instance's own event.
        /// </summary>
        ~CDtRibbonColorControl() {
            this.DropDownClosed -= this.onDropDownClosed;
        }

        #region EventHandler

        /// <summary>
        /// イベント通知リスナーメソッド
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// カラー変更イベントデリゲート定義(定義値：System.Windows.Media.Brushクラス)
        /// </summary>
        public event EventHandler<CDtValueChangedEventArgs<System.Windows.Media.Brush>> ColorChanged;

        #endregion

        #region SelectedColorBrushProperty

        /// <summary>
        /// <para>選択色</para>
        /// </summary>
        public System.Windows.Media.Brush SelectedColorBrush {
            get {
                return (System.Windows.Media.Brush)this.GetValue(SelectedColorBrushProperty);
            }
            set {
                this.SetValue(SelectedColorBrushProperty, value);
            }
        }

        /// <summary>
        /// <para>選択色プロパティ変更ハンドラ</para>
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        public static void OnSelectedColorBrushChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            // Runs on every change of SelectedColorBrush, including changes made by
            // changeColorExecute and selectMoreColorExecute. Senders that are not this control are
            // ignored.
            CDtRibbonColorControl colorControl = obj as CDtRibbonColorControl;
            if (colorControl == null) {
                return;
            }
            Brush newBrush = args.NewValue as Brush;
            // A null or non-Brush value only clears the gallery selection and returns before
            // ColorChanged is raised, so listeners get no event when the color is cleared.
            if (newBrush == null) {
                (colorControl.ColorGalleryData as CDtGalleryData<CDtColorGalleryItemData>).SelectedItem = null;
                return;
            }

            // The transparent category is searched first, even while it is hidden. Single throws
            // unless exactly one category has this key, which createGallaryCategoryDataCollection
            // provides. Reading ColorGalleryData here also builds the gallery on first use, so the
            // later direct reads of _colorGalleryData are non-null.
            CDtGalleryCategoryData<CDtColorGalleryItemData> transparentCategory = (colorControl.ColorGalleryData as CDtGalleryData<CDtColorGalleryItemData>).CategoryDataCollection.Single(
                (galleryCategory) =>
                    string.Equals(TRANSPARENT_CATEGORY_KEY, galleryCategory.DataKey, StringComparison.Ordinal));

            CDtColorGalleryItemData item = transparentCategory.GalleryItemDataCollection.FirstOrDefault(
                (galleryItem) =>
                    BrushComparer.Equals(galleryItem.ItemColorBrush, newBrush));
            // A match here (the Transparent brush) is selected directly, and no user color is
            // recorded for it.
            if (item != null) {
                colorControl._colorGalleryData.SelectedItem = item;
            } else {
                /// 変更後の色が透過色ではない場合
                /// ここのif節に入るのは「色選択項目」をクリックするか、
                /// 「その他の色」で色を変更した場合のみ
                CDtGalleryCategoryData<CDtColorGalleryItemData> standardColorCategory = colorControl._colorGalleryData.CategoryDataCollection.Single(
                (galleryCategory) =>
                    string.Equals(STANDARD_COLOR_CATEGORY_KEY, galleryCategory.DataKey, StringComparison.Ordinal));

                // Standard colors are matched next by BrushComparer. A matching standard item is
                // selected and is never added to the user category.
                item = standardColorCategory.GalleryItemDataCollection.FirstOrDefault(
                    (galleryItem) =>
                        BrushComparer.Equals(galleryItem.ItemColorBrush, newBrush));
                if (item != null) {
                    /// 変更後色が標準色の場合はユーザー色としては登録しない
                    colorControl._colorGalleryData.SelectedItem = item;

                } else {
                    // The color is neither transparent nor standard, so it belongs in the user
                    // category.
                    CDtGalleryCategoryData<CDtColorGalleryItemData> userColorCategory = colorControl._colorGalleryData.CategoryDataCollection.Single(
                        ( galleryCategory ) =>
                            string.Equals(USER_COLOR_CATEGORY_KEY, galleryCategory.DataKey, StringComparison.Ordinal));

                    item = userColorCategory.GalleryItemDataCollection.FirstOrDefault(
                        ( galleryItem ) =>
                            BrushComparer.Equals(galleryItem.ItemColorBrush, newBrush));
                    // Assigning a different UserColorBrush reaches selectUserColor through
                    // OnUserColorBrushChanged. When BrushComparer already sees them as equal,
                    // UserColorBrush is left as is and selectUserColor is called directly.
                    // Example: the user picks a custom red, then a standard blue, then red again;
                    // UserColorBrush is still red, so this else branch reselects the stored red
                    // item.
                    if ( !BrushComparer.Equals(colorControl.UserColorBrush, newBrush) ) {
                        /// ユーザー色プロパティ未一致時
                        colorControl.UserColorBrush = newBrush;
                    } else {
                        /// ユーザー色プロパティ一致時
                        colorControl.selectUserColor(newBrush);
                    }
                }
            }
            /// 色変更イベント通知
            colorControl.NotifyColorChanged(newBrush, args.OldValue as Brush);
        }
        #endregion

        #region UserColorBrushProperty
        /// <summary>
        /// <para>ユーザー色</para>
        /// </summary>
        public System.Windows.Media.Brush UserColorBrush {
            get {
                return (System.Windows.Media.Brush)this.GetValue(UserColorBrushProperty);
            }
            set {
                this.SetValue(UserColorBrushProperty, value);
            }
        }

        /// <summary>
        /// <para>ユーザー色プロパティ変更ハンドラ</para>
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        public static void OnUserColorBrushChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            // Any change of UserColorBrush, including one made by OnSelectedColorBrushChanged,
            // registers the new brush in the user category, or selects it when it is also the
            // selected color.
            CDtRibbonColorControl colorControl = obj as CDtRibbonColorControl;
            if (colorControl == null) {
                return;
            }
            Brush newBrush = args.NewValue as Brush;
            colorControl.selectUserColor(newBrush);
        }
        #endregion

        #region DefaultColorBrushProperty
        /// <summary>
        /// <para>デフォルト色</para>
        /// </summary>
        public System.Windows.Media.Brush DefaultColorBrush {
            get {
                return (System.Windows.Media.Brush)this.GetValue(DefaultColorBrushProperty);
            }
            set {
                this.SetValue(DefaultColorBrushProperty, value);
            }
        }
        #endregion

        #region UseTransparentProperty
        /// <summary>
        /// Shows the transparent category when true. coerceUseTransparent and
        /// OnUseTransparentChanged both push the value to the gallery.
        /// </summary>
        public bool UseTransparent {
            get {
                return (bool)this.GetValue(UseTransparentProperty);
            }
            set {
                this.SetValue(UseTransparentProperty, value);
            }
        }

        /// <summary>
        /// Runs after the coerced value has changed and repeats the visibility update that
        /// coerceUseTransparent already made.
        /// </summary>
        public static void OnUseTransparentChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            CDtRibbonColorControl colorControl = obj as CDtRibbonColorControl;
            if (colorControl == null) {
                return;
            }
            bool newValue = (bool)args.NewValue;
            CDtRibbonColorControl.setIsTransparentCategoryVisible(colorControl, newValue);
        }

        /// <summary>
        /// 色区分項目：透過色項目の表示・非表示を設定する。
        /// </summary>
        /// <param name="i_colorControl">ユーザー色機能提供カラーコントロール</param>
        /// <param name="i_useTransparent">透過色使用の場合はtrue、不使用の場合はfalse</param>
        private static void setIsTransparentCategoryVisible(CDtRibbonColorControl i_colorControl, bool i_useTransparent) {
            // Accepts a null control and, through SingleOrDefault, a gallery without a transparent
            // category. Reading ColorGalleryData builds the gallery if needed; its transparent
            // category starts hidden.
            if (i_colorControl != null) {
                CDtGalleryCategoryData<CDtColorGalleryItemData> transparentCategory = (i_colorControl.ColorGalleryData as CDtGalleryData<CDtColorGalleryItemData>).CategoryDataCollection.SingleOrDefault(
                (galleryCategory) =>
                    string.Equals(TRANSPARENT_CATEGORY_KEY, galleryCategory.DataKey, StringComparison.Ordinal));
                if (transparentCategory != null) {
                    transparentCategory.IsVisible = i_useTransparent;
                }
            }
        }

        /// <summary>
        /// This coerce callback never alters the value. It is used to apply the value to the
        /// transparent category's visibility on every set, including sets that leave the stored
        /// value unchanged and so do not reach OnUseTransparentChanged.
        /// </summary>
        private static object coerceUseTransparent(DependencyObject d, object value) {
            bool useTransparent = (bool)value;
            CDtRibbonColorControl colorControl = d as CDtRibbonColorControl;
            CDtRibbonColorControl.setIsTransparentCategoryVisible(colorControl, useTransparent);
            return useTransparent;
        }
        #endregion

        #region DialogCustomColorsProperty
        /// <summary>
        /// <para>カスタム色定義リスト参照</para>
        /// <para>※ユーザーによって「色の設定」画面上でカスタム色定義された色</para>
        /// </summary>
        public List<Color> DialogCustomColors {
            // A read-only wrapper with no setter, so selectMoreColorExecute can only change the
            // list's contents. The registered default is one List instance held in the property
            // metadata, so every control without a local value reads and mutates that same list.
            get {
                return (List<Color>)this.GetValue(DialogCustomColorsProperty);
            }
        }
        #endregion

        #region SmallUpperImageSourceProperty
        /// <summary>
        /// <para>小上画像ソースプロパティ</para>
        /// </summary>
        public System.Windows.Media.ImageSource SmallUpperImageSource {
            get {
                return (System.Windows.Media.ImageSource)this.GetValue(SmallUpperImageSourceProperty);
            }
            set {
                this.SetValue(SmallUpperImageSourceProperty, value);
            }
        }

        /// <summary>
        /// <para>小上画像ソースプロパティ変更ハンドラ</para>
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnSmallUpperImageSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            // Makes SmallImageSource re-run coerceSmallImageSource whenever SmallUpperImageSource
            // changes. The coerced result comes from the SmallImage resource, not from this
            // property's value.
            CDtRibbonColorControl colorControl = obj as CDtRibbonColorControl;
            if (colorControl == null) {
                return;
            }
            /// SmallImageSourceプロパティ再描画
            colorControl.CoerceValue(RibbonMenuButton.SmallImageSourceProperty);
        }
        #endregion

        #region LargeUpperImageSourceProperty
        /// <summary>
        /// <para>大上画像ソースプロパティ</para>
        /// </summary>
        public System.Windows.Media.ImageSource LargeUpperImageSource {
            get {
                return (System.Windows.Media.ImageSource)this.GetValue(LargeUpperImageSourceProperty);
            }
            set {
                this.SetValue(LargeUpperImageSourceProperty, value);
            }
        }

        /// <summary>
        /// <para>大上画像ソースプロパティ変更ハンドラ</para>
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnLargeUpperImageSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            // Makes LargeImageSource re-run coerceLargeImageSource whenever LargeUpperImageSource
            // changes. The result comes from the LargeImage resource.
            CDtRibbonColorControl colorControl = obj as CDtRibbonColorControl;
            if (colorControl == null) {
                return;
            }
            /// LargeImageSourceプロパティ再描画
            colorControl.CoerceValue(RibbonMenuButton.LargeImageSourceProperty);
        }
        #endregion

        #region public property
        /// <summary>
        /// <para>ブラシとして比較可能な項目の比較を提供する調整可能なクラス</para>
        /// </summary>
        public static CDtBrushComparer BrushComparer {
            // Assigned only in the static constructor.
            get;
            private set;
        }

        /// <summary>
        /// <para>ユーザー色登録数</para>
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        public int MaxUserColorCount {
            get {
                return this._maxUserColorCount;
            }
            // Negative values are clamped, so -3 becomes 0. PropertyChanged is raised only when
            // the stored value actually changes. Lowering the limit does not trim entries already
            // in the user category; selectUserColor checks the limit only after its next addition.
            set {
                /// 負数になる場合は0に上書き
                if (value < 0) {
                    value = 0;
                }
                if (this._maxUserColorCount != value) {
                    this._maxUserColorCount = value;
                    this.NotifyPropertyChanged( "MaxUserColorCount" );
                }
            }
        }

        /// <summary>
        /// Builds the gallery on the first read. It wires ChangeColorCommand as the gallery
        /// command, starts with no selection, adds the standard, user and transparent categories in
        /// that order, and raises PropertyChanged once. Later reads return the same instance.
        /// </summary>
        public CDtControlData ColorGalleryData {
            get {
                if (this._colorGalleryData == null) {
                    CDtGalleryData<CDtColorGalleryItemData> galleryData = new CDtGalleryData<CDtColorGalleryItemData>();
                    galleryData.Command = this.ChangeColorCommand;
                    galleryData.SelectedItem = DEFAULT_SELECTED_GALLERY_ITEM;
                    createGallaryCategoryDataCollection(ref galleryData);
                    this._colorGalleryData = galleryData;
                    this.NotifyPropertyChanged("ColorGalleryData");
                }
                return this._colorGalleryData;
            }
        }

        /// <summary>
        /// カラーギャラリー区分コレクション
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
        public ObservableCollection<CDtGalleryCategoryData<CDtColorGalleryItemData>> CategoryDataCollection {
            // Reads the backing field directly rather than ColorGalleryData, so the gallery must
            // already have been built by an earlier read of ColorGalleryData.
            get {
                return this._colorGalleryData.CategoryDataCollection;
            }
        }
        #endregion

        #region CommandExecute

        #region ChangeColorCommand
        /// <summary>
        /// <para>カラー変更実行コマンド</para>
        /// </summary>
        public ICommand ChangeColorCommand {
            // Created on the first read and reused afterwards, with changeColorExecute and
            // canChangeColorExecute as its handlers.
            get {
                if (this._changeColorCommand == null) {
                    this._changeColorCommand = new CDtRelayCommand(
                        this.changeColorExecute,
                        this.canChangeColorExecute);
                }
                return _changeColorCommand;
            }
        }

        /// <summary>
        /// Expects the clicked CDtColorGalleryItemData; any other parameter is ignored. Choosing
        /// the color already selected, as judged by BrushComparer, changes nothing, so neither the
        /// gallery update nor ColorChanged runs.
        /// </summary>
        internal void changeColorExecute(Object i_parameter) {
            CDtColorGalleryItemData data = i_parameter as CDtColorGalleryItemData;
            /// 「色の設定」ダイアログの[OK]ボタン処理時と処理が同じ
            if (data != null && !BrushComparer.Equals(this.SelectedColorBrush, data.ItemColorBrush)) {
                this.SelectedColorBrush = data.ItemColorBrush;
            }
        }

        /// <summary>
        /// Disables the command while the control is not visible.
        /// </summary>
        internal bool canChangeColorExecute(Object i_parameter) {
            bool ret = true;
            if (this.IsVisible == false) {
                ret = false;
            }
            return ret;
        }
        #endregion
        #endregion

        #region SelectMoreColorCommand
        /// <summary>
        /// <para>その他の色実行コマンド</para>
        /// </summary>
        public ICommand SelectMoreColorCommand {
            // Created on the first read and reused, like ChangeColorCommand.
            get {
                if (this._selectMoreColorCommand == null) {
                    this._selectMoreColorCommand = new CDtRelayCommand(
                        this.selectMoreColorExecute,
                        this.canSelectMoreColorExecute);
                }
                return _selectMoreColorCommand;
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)")]
        private void selectMoreColorExecute(Object i_parameter) {
            // Declared outside the try so the finally block can dispose the dialog after any
            // outcome once it exists.
            System.Windows.Forms.ColorDialog colorDialog = null;
            try {
                colorDialog = new System.Windows.Forms.ColorDialog();


                // カスタム色定義
                int[] customColors = null;
                // Seeds the dialog's custom color slots from DialogCustomColors, converting each
                // Media color to the Win32 integer form through CDtControlsInternalUtility.
                if (this.DialogCustomColors != null) {
                    customColors = this.DialogCustomColors.
                        Select<Color, int>(
                            x => CDtControlsInternalUtility.ToWin32FromMediaColor(x)).ToArray<int>();
                }
                if (customColors != null) {
                    colorDialog.CustomColors = customColors;
                }
                // Only a SolidColorBrush has a single color to preselect. Any other brush type
                // leaves the dialog's own initial color.
                SolidColorBrush solidColorBrush = this.SelectedColorBrush as SolidColorBrush;
                if (solidColorBrush != null) {
                    /// 現在の色で初期表示
                    System.Drawing.Color color = CDtControlsInternalUtility.ToDrawingColorFromMediaColor(solidColorBrush.Color);
                    colorDialog.Color = color;
                }

                // Blocks on the modal dialog. Any result other than OK leaves every property
                // untouched.
                System.Windows.Forms.DialogResult result = colorDialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK) {
                    // Rebuilds a WPF Color from the dialog's System.Drawing color, channel by
                    // channel.
                    Color newColor = Color.FromArgb(
                        colorDialog.Color.A, colorDialog.Color.R, colorDialog.Color.G, colorDialog.Color.B);

                    // カスタム色定義を上書き
                    customColors = colorDialog.CustomColors;
                    // The dialog's custom slots replace the list's contents in place. Because the
                    // property has no setter, the existing list object is the one changed, which
                    // may be the shared metadata default.
                    this.DialogCustomColors.Clear();
                    this.DialogCustomColors.AddRange(
                        customColors.Select<int, Color>(
                            x => CDtControlsInternalUtility.ToMediaColorFromWin32(x)));
                    // A new brush object is created, but the comparison below is by BrushComparer,
                    // so picking the color already selected does not trigger the selected-color
                    // change again.
                    solidColorBrush = new SolidColorBrush(newColor);

                    if (!BrushComparer.Equals(this.SelectedColorBrush, solidColorBrush)) {
                        this.SelectedColorBrush = solidColorBrush;
                    }
                }
            } finally {
                /// COMリソースの確実な破棄
                if (colorDialog != null) {
                    // The finally block runs on OK, cancel and exceptions alike. It disposes the
                    // dialog and then returns keyboard focus to the cached toggle button when
                    // there is one.
                    colorDialog.Dispose(); colorDialog = null;
                }
                /// リボンボタンの開放状態からのフォーカスを取りもどす
                if (this.m_partToggleButton != null) {
                    System.Windows.Input.Keyboard.Focus( this.m_partToggleButton );
                }
            }
        }

        /// <summary>
        /// Follows the same visibility rule as canChangeColorExecute.
        /// </summary>
        private bool canSelectMoreColorExecute(Object parameter) {
            bool ret = true;
            if (this.IsVisible == false) {
                ret = false;
            }
            return ret;
        }
        #endregion

        #region public method
        /// <summary>
        /// 引数の色が標準色かどうか返します
        /// </summary>
        /// <param name="i_targetBrush">判定する色</param>
        /// <param name="i_brushComparer">比較クラス(EqualityComparerクラスのBrush版)</param>
        /// <returns>標準色の場合はtrue</returns>
        public static bool IsStandardColor(System.Windows.Media.Brush i_targetBrush, IEqualityComparer<System.Windows.Media.Brush> i_brushComparer) {
            // Tests membership in CDtControlsDefine.StandardColors using the caller's comparer.
            return CDtControlsDefine.StandardColors.Contains(i_targetBrush, i_brushComparer);
        }

        /// <summary>
        /// 引数の色が標準色かどうか返します
        /// </summary>
        /// <param name="i_targetBrush">判定する色</param>
        /// <returns>標準色の場合はtrue</returns>
        public static bool IsStandardColor(System.Windows.Media.Brush i_targetBrush) {
            // Runs the same test with the shared BrushComparer. selectUserColor uses this overload
            // to keep standard colors out of the user category.
            return CDtControlsDefine.StandardColors.Contains(i_targetBrush, BrushComparer);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)")]
        public override string ToString() {
            // For two custom colors the last field reads like "[#FFFF0000, #FF0000FF]". An empty
            // list gives "(Count: 0)", and each null brush prints "(null)".
            return String.Format(CultureInfo.CurrentCulture,
                 "{0}, SelectedColorBrush:{1}, DefaultColorBrush:{2}, UserColorBrush:{3}, UseTransparent:{4}, DialogCustomColors:{5}",
                base.ToString(),
                this.SelectedColorBrush != null ? this.SelectedColorBrush.ToString() : "(null)",
                this.DefaultColorBrush != null ? this.DefaultColorBrush.ToString() : "(null)",
                this.UserColorBrush != null ? this.UserColorBrush.ToString() : "(null)",
                this.UseTransparent,
                this.DialogCustomColors == null ? "(null)" : 
                    this.DialogCustomColors.Count <= 0 ? "(Count: 0)" :
                    "[" + this.DialogCustomColors.Select<Color, string>( (c) => { return c.ToString(); } ).Aggregate( ( x, y ) => { return x + ", " + y; } ) + "]"
            );
        }

        /// <summary>
        /// After the template is applied, caches its PART_ToggleButton. The field stays null when
        /// that part is absent or is not a RibbonToggleButton, and both focus calls check for this.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            this.m_partToggleButton =
                (this.Template.FindName( TOGGLE_BUTTON_TEMPLATE_PART_NAME, this ) as RibbonToggleButton);
        }
        #endregion

        #region protected method
        /// <summary>
        /// <para>カラー変更イベント通知</para>
        /// </summary>
        /// <param name="i_newColor">変更後の色項目情報</param>
        /// <param name="i_previousColor">変更前の色項目情報</param>
        protected void NotifyColorChanged(System.Windows.Media.Brush i_newColor, System.Windows.Media.Brush i_previousColor) {
            // Called from OnSelectedColorBrushChanged after the gallery selection has been
            // updated, passing the new and the previous brush. Nothing happens when there are no
            // subscribers.
            if (this.ColorChanged != null) {
                this.ColorChanged.Invoke(this, new CDtValueChangedEventArgs<System.Windows.Media.Brush>(
                    i_newColor, i_previousColor));
            }
        }

        /// <summary>
        /// <para>プロパティ変更通知</para>
        /// </summary>
        /// <param name="propertyName">プロパティ名称</param>
        protected void NotifyPropertyChanged(string propertyName) {
            // The shown code raises this for the plain properties MaxUserColorCount and
            // ColorGalleryData. Dependency properties notify through WPF instead.
            if (null != this.PropertyChanged) {
                this.PropertyChanged.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
            }
        }
        #endregion

        #region private method
        /// <summary>
        /// ギャラリー区分情報・ギャラリー項目情報の階層データリスト作成
        /// </summary>
        /// <param name="io_galleryData">ギャラリー区分情報・ギャラリー項目情報の階層データクラス</param>
        private void createGallaryCategoryDataCollection(ref CDtGalleryData<CDtColorGalleryItemData> io_galleryData) {
            // Does nothing for a null argument. The categories are added in a fixed order with the
            // keys that the lookups elsewhere rely on: one standard item per
            // STANDARD_COLORS_KEYVALUEPAIRS entry, an initially empty user category, and a hidden
            // transparent category holding Brushes.Transparent.
            if (io_galleryData != null) {
                ///
                /// 標準色区分作成
                ///
                CDtGalleryCategoryData<CDtColorGalleryItemData> standardColorCategory = new CDtGalleryCategoryData<CDtColorGalleryItemData>();
                /// 表示区分文言リソース名: 定義なし
                standardColorCategory.Label = null;
                standardColorCategory.DataKey = STANDARD_COLOR_CATEGORY_KEY;
                // Each entry's key names a string resource, looked up from this control, that
                // becomes the item's label. A missing resource gives a null label.
                foreach (KeyValuePair<string, Brush> kvp in CDtControlsDefine.STANDARD_COLORS_KEYVALUEPAIRS) {
                    // Freezes each shared standard brush the first time through, after which it
                    // can no longer be modified. Later galleries find it already frozen and skip
                    // the call.
                    if (kvp.Value.IsFrozen == false) {
                        kvp.Value.Freeze();
                    }
                    // KeyValueが色→文言、Valueが色 -> 順序と合わせる必要がある
                    CDtColorGalleryItemData galleryItemData = new CDtColorGalleryItemData(
                        kvp.Value, this.TryFindResource(kvp.Key) as string);
                    standardColorCategory.GalleryItemDataCollection.Add(galleryItemData);
                }
                /// ギャラリー区分情報・ギャラリー項目情報の階層データリストに標準色区分情報を追加
                io_galleryData.CategoryDataCollection.Add(standardColorCategory);

                ///
                /// ユーザー色区分作成
                ///
                CDtGalleryCategoryData<CDtColorGalleryItemData> userColorCategory = new CDtGalleryCategoryData<CDtColorGalleryItemData>();
                /// 表示区分文言リソース名: GL_ITE_3000_0025
                userColorCategory.Label = this.TryFindResource("GL_ITE_3000_0025") as string;
                // Starts empty; selectUserColor fills it as non-standard colors are chosen.
                userColorCategory.DataKey = USER_COLOR_CATEGORY_KEY;
                /// ギャラリー区分情報・ギャラリー項目情報の階層データリストにユーザー色区分情報を追加
                io_galleryData.CategoryDataCollection.Add(userColorCategory);

                ///
                /// 透過色区分作成
                ///
                /// 表示区分文言リソース名: GL_ITE_3000_0027
                string transparentCategoryKey = this.TryFindResource("GL_ITE_3000_0027") as string;
                // The label is the looked-up resource string, or null when the resource is not
                // found.
                CDtGalleryCategoryData<CDtColorGalleryItemData> transparentCategory = new CDtGalleryCategoryData<CDtColorGalleryItemData>();
                transparentCategory.Label = transparentCategoryKey;
                transparentCategory.DataKey = TRANSPARENT_CATEGORY_KEY;
                /// 透過色ギャラリー項目作成
                transparentCategory.GalleryItemDataCollection.Add(new CDtColorGalleryItemData(System.Windows.Media.Brushes.Transparent, null));
                /// ギャラリー区分情報・ギャラリー項目情報の階層データリストに透過色区分情報を追加
                transparentCategory.IsVisible = false;
                // Hidden until UseTransparent is set to true.
                io_galleryData.CategoryDataCollection.Add(transparentCategory);
            }
        }

        /// <summary>
        /// SmallImageSourceプロパティ 強制値設定
        /// </summary>
        /// <param name="d"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static object coerceSmallImageSource(DependencyObject d, object value) {
            // Ignores the incoming value. Whatever is assigned to SmallImageSource, the effective
            // value is the SmallImage resource found from this control, or null when no such
            // resource exists.
            ImageSource smallImageSource = null;
            CDtRibbonColorControl colorControl = d as CDtRibbonColorControl;
            /// SmallImageリソースを利用する
            smallImageSource = colorControl.TryFindResource( SMALL_IMAGE_SOURCE_KEY ) as ImageSource;
            return smallImageSource;
        }
        /// <summary>
        /// LargeImageSourceプロパティ 強制値設定
        /// </summary>
        /// <param name="d"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static object coerceLargeImageSource(DependencyObject d, object value) {
            // Ignores the incoming value and returns the LargeImage resource found from this
            // control, or null when no such resource exists.
            ImageSource largeImageSource = null;
            CDtRibbonColorControl colorControl = d as CDtRibbonColorControl;
            /// LargeImageリソースを利用する
            largeImageSource = colorControl.TryFindResource( LARGE_IMAGE_SOURCE_KEY ) as ImageSource;
            return largeImageSource;
        }

        /// <summary>
        /// ギャラリー項目選択ユーザー色プロパティ設定
        /// </summary>
        /// <param name="i_selectBrush">選択色Brushクラス</param>
        private void selectUserColor(System.Windows.Media.Brush i_selectBrush) {
            // Standard colors never enter the user category, so this method does nothing for a
            // standard brush.
            bool isStandardColor = IsStandardColor(i_selectBrush);
            if (!isStandardColor) {
                /// 標準色でない場合
                CDtGalleryCategoryData<CDtColorGalleryItemData> userColorCategory = (this.ColorGalleryData as CDtGalleryData<CDtColorGalleryItemData>).CategoryDataCollection.Single(
                (galleryCategory) =>
                    string.Equals(USER_COLOR_CATEGORY_KEY, galleryCategory.DataKey, StringComparison.Ordinal));

                // A stored item is selected only when it is also the current SelectedColorBrush
                // and is not already the gallery's selected item, which avoids a redundant
                // selection change.
                CDtColorGalleryItemData item = userColorCategory.GalleryItemDataCollection.FirstOrDefault(
                    (galleryItem) =>
                        BrushComparer.Equals(galleryItem.ItemColorBrush, i_selectBrush));
                if (item != null) {
                    /// 変更後のユーザー色がユーザー色ギャラリーに登録されている場合
                    if (BrushComparer.Equals(this.SelectedColorBrush, i_selectBrush)
                        && !item.Equals(_colorGalleryData.SelectedItem)) {
                        /// 選択色プロパティと一致の場合
                        _colorGalleryData.SelectedItem = item;
                    }
                } else {
                    /// ユーザー色ギャラリー未登録の場合
                    int galleryIndex = userColorCategory.GalleryItemDataCollection.Count;
                    /// ユーザー色ギャラリー登録
                    item = new CDtColorGalleryItemData(i_selectBrush, null);
                    // New colors are appended at the end, and the item is selected only when it
                    // matches the current SelectedColorBrush.
                    userColorCategory.GalleryItemDataCollection.Add(item);

                    // galleryIndex holds the count from before the addition. With the default
                    // limit of 1 and one stored color: 1 <= 1, so index 0 is removed and only the
                    // new color remains. With a limit of 3 and two stored colors: 3 <= 2 is false,
                    // so all three stay.
                    if (BrushComparer.Equals(this.SelectedColorBrush, i_selectBrush)
                        && !item.Equals(_colorGalleryData.SelectedItem)) {
                        /// 選択色プロパティと一致の場合
                        _colorGalleryData.SelectedItem = item;
                    }
                    /// 規定数以上数の場合
                    if (this.MaxUserColorCount <= galleryIndex) {
                        /// 先頭の色を削除
                        userColorCategory.GalleryItemDataCollection.RemoveAt(0);
                    }
                }
            }
        }
        #endregion

        #region control's event
        private void onDropDownClosed(object sender, EventArgs e) {
            // Logs the close through CDtDefines.Logger, using this type's full name combined with
            // the method name.
            CDtDefines.Logger.LogCommand(
                this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName( "onDropDownClosed" ),
                string.Empty );

            /// リボンボタンの開放状態からのフォーカスを取りもどす
            if (this.m_partToggleButton != null) {
                System.Windows.Input.Keyboard.Focus( this.m_partToggleButton );
            }
        }
        #endregion

        #region CanExecuteRouterdEventHandler

        /// <summary>
        /// Load Command ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Reports false unconditionally, so any command routed through this binding stays
            // disabled.
            e.CanExecute = false;
        }
        #endregion
        #endregion
    }
}
