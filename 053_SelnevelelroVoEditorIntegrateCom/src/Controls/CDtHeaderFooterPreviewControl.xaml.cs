/*
 * Draws a fixed-size preview band for a page header or footer. The margins and texts are exposed
 * as dependency properties, while the pixel values the layout binds to live in a private view
 * model set as RootGrid's DataContext. Margin values are in millimetres or inches, as LengthUnit
 * says, and are converted to pixels at 96 per inch (25.4 mm per inch) before reaching the view
 * model. IsHeader switches which text row is visible and moves the jagged edge line to the band's
 * bottom (header) or top (footer). Changing LengthUnit rebuilds the band size, the jagged line and
 * all four pixel margins, because the stored margin numbers are simply read again in the new unit.
 */
namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;

    public partial class CDtHeaderFooterPreviewControl : UserControl
    {
        /// <summary>
        /// Pixel-space state bound by the layout. Each setter stores the value and raises
        /// NotifyPropertyChanged only when the new value differs, so assigning the same number
        /// again is silent. The sizes and margins held here are always pixels, never millimetres or
        /// inches.
        /// </summary>
        private class ViewModel : Selnevel.elroVo.CommonUI.MVVMToolKit.CDtViewModelBase
        {
            private System.Windows.Media.PointCollection _jaggedLine;
            private double _jaggedY;
            private double _width;
            private double _height;
            private System.Windows.Visibility _headerVisibility;
            private System.Windows.Visibility _footerVisibility;

            private double _leftMargin;
            private double _topMargin;
            private double _bottomMargin;
            private double _rightMargin;

            public ViewModel() : base()
            {
                // This collection instance is kept for the control's lifetime: updatePreviewSize
                // clears and refills it in place rather than assigning a new one.
                this.JaggedLine = new PointCollection();


                this.Width = 0;
                this.Height = 0;
                this.JaggedY = 0;
                // These defaults match IsHeader's default of false (footer shown, jagged line at Y
                // 0), because isHeaderChanged only runs once IsHeader actually changes away from
                // false.
                this.HeaderVisibility = Visibility.Collapsed;
                this.FooterVisibility = Visibility.Visible;
            }

            /// <summary> ジグザグ線を取得・設定します </summary>
            public System.Windows.Media.PointCollection JaggedLine
            {
                get
                {
                    return _jaggedLine;
                }
                set
                {
                    // Compared by reference, so edits made inside the same collection (Clear, Add)
                    // never pass through here and raise no JaggedLine notification from this
                    // setter.
                    if (object.ReferenceEquals(_jaggedLine, value) == false)
                    {
                        _jaggedLine = value;
                        NotifyPropertyChanged("JaggedLine");
                    }
                }
            }

            /// <summary> ジグザグ線(Y座標)を取得・設定します </summary>
            public double JaggedY
            {
                get
                {
                    return _jaggedY;
                }
                set
                {
                    if (_jaggedY != value)
                    {
                        _jaggedY = value;
                        NotifyPropertyChanged("JaggedY");
                    }
                }
            }

            /// <summary> 全体幅を取得・設定します </summary>
            public double Width
            {
                get
                {
                    return _width;
                }
                set
                {
                    if (_width != value)
                    {
                        _width = value;
                        NotifyPropertyChanged("Width");
                    }
                }
            }

            /// <summary> 全体高さを取得・設定します </summary>
            public double Height
            {
                get
                {
                    return _height;
                }
                set
                {
                    if (_height != value)
                    {
                        _height = value;
                        NotifyPropertyChanged("Height");
                    }
                }
            }

            /// <summary> ヘッダー要素の表示制御を取得・設定します </summary>
            public System.Windows.Visibility HeaderVisibility
            {
                get
                {
                    return _headerVisibility;
                }
                set
                {
                    if (_headerVisibility != value)
                    {
                        _headerVisibility = value;
                        NotifyPropertyChanged("HeaderVisibility");
                    }
                }
            }

            /// <summary> フッター要素の表示制御を取得・設定します </summary>
            public System.Windows.Visibility FooterVisibility
            {
                get
                {
                    return _footerVisibility;
                }
                set
                {
                    if (_footerVisibility != value)
                    {
                        _footerVisibility = value;
                        NotifyPropertyChanged("FooterVisibility");
                    }
                }
            }

            /// <summary> 左マージン(Pixcel)を取得・設定します </summary>
            public double LeftMargin
            {
                get
                {
                    return _leftMargin;
                }
                set
                {
                    if (_leftMargin != value)
                    {
                        _leftMargin = value;
                        NotifyPropertyChanged("LeftMargin");
                    }
                }
            }

            /// <summary> 上マージン(Pixcel)を取得・設定します </summary>
            public double TopMargin
            {
                get
                {
                    return _topMargin;
                }
                set
                {
                    if (_topMargin != value)
                    {
                        _topMargin = value;
                        NotifyPropertyChanged("TopMargin");
                    }
                }
            }

            /// <summary> 底マージン(Pixcel)を取得・設定します </summary>
            public double BottomMargin
            {
                get
                {
                    return _bottomMargin;
                }
                set
                {
                    if (_bottomMargin != value)
                    {
                        _bottomMargin = value;
                        NotifyPropertyChanged("BottomMargin");
                    }
                }
            }

            /// <summary> 右マージン(Pixcel)を取得・設定します </summary>
            public double RightMargin
            {
                get
                {
                    return _rightMargin;
                }
                set
                {
                    if (_rightMargin != value)
                    {
                        _rightMargin = value;
                        NotifyPropertyChanged("RightMargin");
                    }
                }
            }
        }

        /// <summary>
        /// Defaults to false, which is footer mode; isHeaderChanged copies the choice into the view
        /// model's visibilities and jagged line position.
        /// </summary>
        public static readonly System.Windows.DependencyProperty s_isHeaderProperty =
            System.Windows.DependencyProperty.Register(
                "IsHeader",
                typeof(bool),
                typeof(CDtHeaderFooterPreviewControl),
                new PropertyMetadata(false, new PropertyChangedCallback(isHeaderChanged)));

        /// <summary>
        /// The six text properties have no change callback, and none of this class's code reads
        /// them; they only hold the strings given to the control.
        /// </summary>
        public static readonly System.Windows.DependencyProperty s_leftHeaderTextProperty =
            System.Windows.DependencyProperty.Register(
                "LeftHeaderText",
                typeof(string),
                typeof(CDtHeaderFooterPreviewControl), 
                new PropertyMetadata(string.Empty));

        public static readonly System.Windows.DependencyProperty s_centerHeaderTextProperty =
            System.Windows.DependencyProperty.Register(
                "CenterHeaderText",
                typeof(string),
                typeof(CDtHeaderFooterPreviewControl),
                new PropertyMetadata(string.Empty));

        public static readonly System.Windows.DependencyProperty s_rightHeaderTextProperty =
            System.Windows.DependencyProperty.Register(
                "RightHeaderText",
                typeof(string),
                typeof(CDtHeaderFooterPreviewControl),
                new PropertyMetadata(string.Empty));

        public static readonly System.Windows.DependencyProperty s_leftFooterTextProperty =
            System.Windows.DependencyProperty.Register(
                "LeftFooterText",
                typeof(string),
                typeof(CDtHeaderFooterPreviewControl),
                new PropertyMetadata(string.Empty));

        public static readonly System.Windows.DependencyProperty s_centerFooterTextProperty =
            System.Windows.DependencyProperty.Register(
                "CenterFooterText",
                typeof(string),
                typeof(CDtHeaderFooterPreviewControl),
                new PropertyMetadata(string.Empty));

        public static readonly System.Windows.DependencyProperty s_rightFooterTextProperty =
            System.Windows.DependencyProperty.Register(
                "RightFooterText",
                typeof(string),
                typeof(CDtHeaderFooterPreviewControl),
                new PropertyMetadata(string.Empty));

        public bool IsHeader
        {
            get { return (bool) GetValue(s_isHeaderProperty); }
            set { SetValue(s_isHeaderProperty, value); }
        }

        public string LeftHeaderText
        {
            get { return (string) GetValue(s_leftHeaderTextProperty); }
            set { SetValue(s_leftHeaderTextProperty, value); }
        }

        public string CenterHeaderText
        {
            get { return (string) GetValue(s_centerHeaderTextProperty); }
            set { SetValue(s_centerHeaderTextProperty, value); }
        }

        public string RightHeaderText
        {
            get { return (string)GetValue(s_rightHeaderTextProperty); }
            set { SetValue(s_rightHeaderTextProperty, value); }
        }

        public string LeftFooterText
        {
            get { return (string)GetValue(s_leftFooterTextProperty); }
            set { SetValue(s_leftFooterTextProperty, value); }
        }

        public string CenterFooterText
        {
            get { return (string)GetValue(s_centerFooterTextProperty); }
            set { SetValue(s_centerFooterTextProperty, value); }
        }

        public string RightFooterText
        {
            get { return (string)GetValue(s_rightFooterTextProperty); }
            set { SetValue(s_rightFooterTextProperty, value); }
        }

        /// <summary>
        /// The four margins are in the unit given by LengthUnit and default to 0. They all share
        /// marginChanged, which tells them apart by property name.
        /// </summary>
        public static readonly System.Windows.DependencyProperty s_leftMarginProperty =
            System.Windows.DependencyProperty.Register(
                "LeftMargin",
                typeof(double),
                typeof(CDtHeaderFooterPreviewControl),
                new PropertyMetadata((double)0, new PropertyChangedCallback(marginChanged)));

        public static readonly System.Windows.DependencyProperty s_topMarginProperty =
            System.Windows.DependencyProperty.Register(
                "TopMargin",
                typeof(double),
                typeof(CDtHeaderFooterPreviewControl),
                new PropertyMetadata((double)0, new PropertyChangedCallback(marginChanged)));

        public static readonly System.Windows.DependencyProperty s_bottomMarginProperty =
            System.Windows.DependencyProperty.Register(
                "BottomMargin",
                typeof(double),
                typeof(CDtHeaderFooterPreviewControl),
                new PropertyMetadata((double)0, new PropertyChangedCallback(marginChanged)));

        public static readonly System.Windows.DependencyProperty s_rightMarginProperty =
            System.Windows.DependencyProperty.Register(
                "RightMargin",
                typeof(double),
                typeof(CDtHeaderFooterPreviewControl),
                new PropertyMetadata((double)0, new PropertyChangedCallback(marginChanged)));

        public double LeftMargin
        {
            get { return (double) GetValue(s_leftMarginProperty); }
            set { SetValue(s_leftMarginProperty, value); }
        }

        public double TopMargin
        {
            get { return (double)GetValue(s_topMarginProperty); }
            set { SetValue(s_topMarginProperty, value); }
        }

        public double BottomMargin
        {
            get { return (double)GetValue(s_bottomMarginProperty); }
            set { SetValue(s_bottomMarginProperty, value); }
        }

        public double RightMargin
        {
            get { return (double)GetValue(s_rightMarginProperty); }
            set { SetValue(s_rightMarginProperty, value); }
        }

        /// <summary>
        /// Defaults to Mm; a change makes lengthUnitChanged re-read the band size and all margins
        /// in the new unit.
        /// </summary>
        public static readonly System.Windows.DependencyProperty s_lengthUnitProperty =
            System.Windows.DependencyProperty.Register(
                "LengthUnit",
                typeof(DtLengthUnit),
                typeof(CDtHeaderFooterPreviewControl),
                new PropertyMetadata(DtLengthUnit.Mm, new PropertyChangedCallback(lengthUnitChanged)));

        public DtLengthUnit LengthUnit
        {
            get { return (DtLengthUnit) GetValue(s_lengthUnitProperty); }
            set { SetValue(s_lengthUnitProperty, value); }
        }

        #region 定数

        /// <summary>
        /// Band size in millimetres for Mm mode: 210 x 50 mm becomes about 793.7 x 189.0 pixels
        /// through mm2Px.
        /// </summary>
        private const double MM_WIDTH = 210;

        private const double MM_HEIGHT = 50;

        /// <summary>
        /// Band size in inches for the non-Mm unit: 8.5 x 1.97 in becomes 816 x 189.12 pixels
        /// through inch2Px.
        /// </summary>
        private const double INCH_WIDTH = 8.5;

        private const double INCH_HEIGHT = 1.97;

        /// <summary>
        /// Used both as the horizontal step between jagged-line points and as their vertical
        /// amplitude, so the points alternate between y = 3 and y = -3.
        /// </summary>
        private const double JAGGED_PITCH = 3;

        #endregion 定数

        public CDtHeaderFooterPreviewControl() : base()
        {
            // InitializeComponent must run first so RootGrid exists. The DataContext must be set
            // before updatePreviewSize, which uses the view model it finds there directly.
            this.InitializeComponent();

            ViewModel viewModel = new ViewModel();
            this.RootGrid.DataContext = viewModel;

            updatePreviewSize(this);
        }

        /// <summary> mmをpixcelに変換する </summary>
        /// <param name="i_mm">mm値</param>
        private static double mm2Px(double i_mm)
        {
            // Converts at 25.4 mm per inch and 96 pixels per inch: 25.4 mm gives 96 pixels, and 10
            // mm gives about 37.8.
            return ((i_mm / 25.4) * 96);
        }

        /// <summary> indchをpixcelに変換する </summary>
        /// <param name="i_inch">inch値</param>
        private static double inch2Px(double i_inch)
        {
            // Uses 96 pixels per inch, so 1.5 in gives 144 pixels.
            return i_inch * 96;
        }

        #region イベント

        /// <summary> isHeader変更通知時のイベント </summary>
        private static void isHeaderChanged(System.Windows.DependencyObject i_object, DependencyPropertyChangedEventArgs i_args)
        {
            // Null when the sender is not this control or its DataContext is not the private view
            // model; the change is then ignored.
            ViewModel viewModel = getViewModel(i_object);

            if (viewModel != null)
            {
                if ((bool)i_args.NewValue)
                {
                    // In header mode the jagged edge sits at the band's bottom, so its Y is the
                    // current pixel Height. In footer mode it sits at the top, at Y 0.
                    viewModel.JaggedY = viewModel.Height;
                    viewModel.HeaderVisibility = Visibility.Visible;
                    viewModel.FooterVisibility = Visibility.Collapsed;
                }
                else
                {
                    viewModel.JaggedY = 0;
                    viewModel.HeaderVisibility = Visibility.Collapsed;
                    viewModel.FooterVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary> 余白値変更時のイベント </summary>
        private static void marginChanged(System.Windows.DependencyObject i_object, DependencyPropertyChangedEventArgs i_args)
        {
            // Converts the new margin to pixels using the current LengthUnit and stores it in the
            // matching view model property.
            ViewModel viewModel = null;

            CDtHeaderFooterPreviewControl headerFooterPreview = i_object as CDtHeaderFooterPreviewControl;
            if (headerFooterPreview != null)
            {
                viewModel = headerFooterPreview.RootGrid.DataContext as ViewModel;
            }

            if (viewModel != null)
            {
                double value = 0;

                // The unit is read at call time. For example, LeftMargin 25.4 gives 96 pixels in
                // Mm mode, while the same 25.4 gives 2438.4 pixels in inch mode.
                if (headerFooterPreview.LengthUnit == DtLengthUnit.Mm)
                {
                    value = mm2Px((double)i_args.NewValue);
                }
                else
                {
                    value = inch2Px((double)i_args.NewValue);
                }

                // Matched on the registered property names; a name outside these four changes
                // nothing.
                switch (i_args.Property.Name)
                {
                    case "LeftMargin":
                        viewModel.LeftMargin = value;
                        break;
                    case "TopMargin":
                        viewModel.TopMargin = value;
                        break;
                    case "BottomMargin":
                        viewModel.BottomMargin = value;
                        break;
                    case "RightMargin":
                        viewModel.RightMargin = value;
                        break;
                }
            }
        }
        

        /// <summary> LengthUnit変更通知時のイベント </summary>
        private static void lengthUnitChanged(System.Windows.DependencyObject i_object, DependencyPropertyChangedEventArgs i_args)
        {
            CDtHeaderFooterPreviewControl headerFooterPreview = i_object as CDtHeaderFooterPreviewControl;

            if (headerFooterPreview != null)
            {
                // Size and jagged line are rebuilt first, then the margins are re-read. The stored
                // numbers are not converted, only reinterpreted: LeftMargin 1 gives about 3.78
                // pixels in Mm mode and 96 pixels in inch mode.
                updatePreviewSize(headerFooterPreview);

                ViewModel viewModel = headerFooterPreview.RootGrid.DataContext as ViewModel;
                if (viewModel != null)
                {
                    // Applies the same conversion marginChanged uses to all four margins at once,
                    // since none of their own callbacks fire on a unit change.
                    if (headerFooterPreview.LengthUnit == DtLengthUnit.Mm)
                    {
                        viewModel.LeftMargin = mm2Px(headerFooterPreview.LeftMargin);
                        viewModel.TopMargin = mm2Px(headerFooterPreview.TopMargin);
                        viewModel.BottomMargin = mm2Px(headerFooterPreview.BottomMargin);
                        viewModel.RightMargin = mm2Px(headerFooterPreview.RightMargin);
                    }
                    else
                    {
                        viewModel.LeftMargin = inch2Px(headerFooterPreview.LeftMargin);
                        viewModel.TopMargin = inch2Px(headerFooterPreview.TopMargin);
                        viewModel.BottomMargin = inch2Px(headerFooterPreview.BottomMargin);
                        viewModel.RightMargin = inch2Px(headerFooterPreview.RightMargin);
                    }
                }
            }
        }
        

        /// <summary> プレビューサイズを更新する </summary>
        private static void updatePreviewSize(CDtHeaderFooterPreviewControl i_preview)
        {
            if (i_preview != null)
            {
                // Width and Height are set before the loop below, which runs up to the new Width.
                ViewModel viewModel = i_preview.RootGrid.DataContext as ViewModel;
                if (i_preview.LengthUnit == DtLengthUnit.Mm)
                {
                    viewModel.Width = mm2Px(MM_WIDTH);
                    viewModel.Height = mm2Px(MM_HEIGHT);
                }
                else
                {
                    viewModel.Width = inch2Px(INCH_WIDTH);
                    viewModel.Height = inch2Px(INCH_HEIGHT);
                }

                // The old points are removed so that switching unit doesn't leave the previous
                // line's points behind.
                viewModel.JaggedLine.Clear();

                // pitch flips sign after each point, so the points run (0, 3), (3, -3), (6, 3) and
                // so on.
                double pitch = JAGGED_PITCH;
                for (double i = 0; i < viewModel.Width; i += JAGGED_PITCH)
                {
                    viewModel.JaggedLine.Add(new System.Windows.Point(i, pitch));
                    pitch *= -1;

                    // A closing point at exactly Width is added only when the current x lies
                    // within 2 pixels of Width. In Mm mode (Width ≈ 793.7) the last step is x =
                    // 792, where 793.7 <= 794 holds, so the end point is about (793.7, -3). In
                    // inch mode (Width 816) the last step is x = 813, where 816 <= 815 fails, so
                    // the line ends at x = 813.
                    if (viewModel.Width <= i + 2)
                    {
                        // Scales the already flipped amplitude by Width / (x + 2), which is at
                        // most 1 here because Width <= x + 2; for Width 793.7 and x 792 it is
                        // about 0.9996.
                        var offset = viewModel.Width / (i + 2);
                        viewModel.JaggedLine.Add(new System.Windows.Point(viewModel.Width, offset * pitch));
                    }
                }
            }

        }

        /// <summary>
        /// Shared lookup for the callbacks. It returns null unless the sender is this control type
        /// and its RootGrid carries the private view model.
        /// </summary>
        private static ViewModel getViewModel(DependencyObject i_object)
        {
            ViewModel viewModel = null;

            CDtHeaderFooterPreviewControl headerFooterPreview = i_object as CDtHeaderFooterPreviewControl;
            if (headerFooterPreview != null)
            {
                viewModel = headerFooterPreview.RootGrid.DataContext as ViewModel;
            }

            return viewModel;
        }

        #endregion イベント
    }
}
