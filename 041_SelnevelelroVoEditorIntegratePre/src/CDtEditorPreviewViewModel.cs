/*
 * Holds the bindable state a WPF preview view uses to draw one page: the image, zoom, rotation,
 * clip regions, sticky-note pages and several layout offsets. Each property raises a change
 * notification through the base class. UpdateCurrentPreviewData fills the page index, zoom and
 * bounds from a rendered bitmap record, and builds clip rectangles only when that record reports
 * sticky notes outside the page. SetTemporaryCurrentPageData instead installs an imageless
 * placeholder sized from bounds and a zoom percentage, and marks it temporary. Both paths scale
 * rectangles through two private helpers that round page and sticky-note edges differently.
 */
using Selnevel.iW.Common.Library;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    /// プレビューViewModelクラス
    /// </summary>
    public class CDtEditorPreviewViewModel : CDtViewModelBase
    {
        // 以前の値を踏襲
        // 2018.06.21 付箋サイズの調整
        private const double PAGESIZE_ADJUDTMENT_VALUE = 0.5;

        // 2018.06.21 付箋サイズの調整
        private const double STICKYNOTESIZE_ADJUDTMENT_VALUE = 0.9;

        /// <summary>
        /// Zero-based index; UpdateCurrentPreviewData derives it from a one-based page number.
        /// </summary>
        private int _pageIndex;
        private ImageSource _pageImage;
        private Size _imageSize;
        private BitmapScalingMode _bitmapScalingMode;
        /// <summary>
        /// Null when the page has no outside sticky notes. Otherwise the first entry is the scaled
        /// page rectangle, followed by one rectangle per outside sticky note.
        /// </summary>
        private ObservableCollection<Rect> _clipBounds;
        private int _rotateAngle;
        /// <summary>
        /// Held as a scale factor where 1.0 means 100%, not as a percentage.
        /// </summary>
        private double _zoom;
        private bool _isOtherPageStickyNote;
        private ObservableCollection<CDtStickyNotePageData> _stickyNotePages;
        /// <summary>
        /// True only after SetTemporaryCurrentPageData and until the next UpdateCurrentPreviewData.
        /// </summary>
        private bool _temporaryPageData;
        private double _topPageOffset;
        private Size _contentSize;
        private Size _pageLayoutSize;
        private Point _layoutOffset;
        private Rect _pageBounds;
        private Point _imageOffset;
        private Point _pageOffset;
        /// <summary>
        /// Trimming offset already multiplied by the zoom, or a zero vector when there is no
        /// clipping.
        /// </summary>
        private Vector _trimmingOffset;
        private ICommand _stickyNoteJumpCommand;

        #region プロパティ

        /// <summary>
        /// ページIndex
        /// </summary>
        public int PageIndex { get { return _pageIndex; } private set { if (_pageIndex != value) { _pageIndex = value; NotifyPropertyChanged("PageIndex"); } } }

        /// <summary>
        /// ページ画像
        /// </summary>
        public ImageSource PageImage { get { return _pageImage; } set { _pageImage = value; NotifyPropertyChanged("PageImage"); } }

        /// <summary>
        /// ページ画像のサイズ
        /// </summary>
        public Size ImageSize { get { return _imageSize; } set { _imageSize = value; NotifyPropertyChanged("ImageSize"); } }

        /// <summary>
        /// ビットマップ拡大縮小アルゴリズム
        /// </summary>
        public BitmapScalingMode BitmapScalingMode { get { return _bitmapScalingMode; } set { if (_bitmapScalingMode != value) { _bitmapScalingMode = value; NotifyPropertyChanged("BitmapScalingMode"); } } }

        /// <summary>
        /// 背景クリップ領域のリスト
        /// </summary>
        public ObservableCollection<Rect> ClipBounds { get { return _clipBounds; } private set { _clipBounds = value; NotifyPropertyChanged("ClipBounds"); } }

        /// <summary>
        /// 回転角度
        /// </summary>
        public int RotateAngle { get { return _rotateAngle; } set { _rotateAngle = value; NotifyPropertyChanged("RotateAngle"); } }

        /// <summary>
        /// 拡大率
        /// </summary>
        public double Zoom { get { return _zoom; } private set { _zoom = value; NotifyPropertyChanged("Zoom"); } }

        /// <summary>
        /// 他のページの付箋かどうか
        /// </summary>
        public bool IsOtherPageStickyNote { get { return _isOtherPageStickyNote; } set { if (_isOtherPageStickyNote != value) { _isOtherPageStickyNote = value; NotifyPropertyChanged("IsOtherPageStickyNote"); } } }

        /// <summary>
        /// 付箋の描画情報
        /// </summary>
        public ObservableCollection<CDtStickyNotePageData> StickyNotePages
        {
            // The getter never returns null. The first read creates an empty collection without
            // raising a change notification.
            get
            {
                if (_stickyNotePages == null)
                {
                    _stickyNotePages = new ObservableCollection<CDtStickyNotePageData>();
                }
                return _stickyNotePages;
            }
            // Replacing the whole collection raises a notification, unlike the lazy creation in
            // the getter.
            private set
            {
                _stickyNotePages = value;
                NotifyPropertyChanged("StickyNotePages");
            }
        }

        /// <summary>
        /// 仮設ページ情報かどうかを取得します。
        /// </summary>
        public bool IsTemporaryPage { get { return _temporaryPageData; } private set { if (_temporaryPageData != value) { _temporaryPageData = value; NotifyPropertyChanged("IsTemporaryPage"); } } }

        /// <summary>
        /// ページの上端オフセットを取得する
        /// </summary>
        public double TopPageOffset { get { return _topPageOffset; } set { _topPageOffset = value; NotifyPropertyChanged("TopPageOffset"); } }
        /// <summary>
        /// ContentSizeを取得します。
        /// </summary>
        public Size ContentSize { get { return _contentSize; } set { _contentSize = value; NotifyPropertyChanged("ContentSize"); } }
        /// <summary>
        /// PageLayoutSizeを取得します。
        /// </summary>
        public Size PageLayoutSize { get { return _pageLayoutSize; } set { _pageLayoutSize = value; NotifyPropertyChanged("PageLayoutSize"); } }
        /// <summary>
        /// LayoutOffsetを取得します。
        /// </summary>
        public Point LayoutOffset { get { return _layoutOffset; } set { _layoutOffset = value; NotifyPropertyChanged("LayoutOffset"); } }
        /// <summary>
        /// PageBoundsを取得します。
        /// </summary>
        public Rect PageBounds { get { return _pageBounds; } private set { _pageBounds = value; NotifyPropertyChanged("PageBounds"); } }
        /// <summary>
        /// ImageOffsetを取得します。
        /// </summary>
        public Point ImageOffset { get { return _imageOffset; } set { _imageOffset = value; NotifyPropertyChanged("ImageOffset"); } }
        /// <summary>
        /// PageOffsetを取得します。
        /// </summary>
        public Point PageOffset { get { return _pageOffset; } set { _pageOffset = value; NotifyPropertyChanged("PageOffset"); } }
        /// <summary>
        /// TrimmingOffsetを取得します。
        /// </summary>
        public Vector TrimmingOffset { get { return _trimmingOffset; } set { _trimmingOffset = value; NotifyPropertyChanged("TrimmingOffset"); } }

        /// <summary>
        /// 付箋ジャンプ用コマンド
        /// </summary>
        public ICommand StickyNoteJumpCommand { get { return _stickyNoteJumpCommand; } set { _stickyNoteJumpCommand = value; NotifyPropertyChanged("StickyNoteJumpCommand"); } }

        #endregion プロパティ

        /// <summary>
        /// ViewModelクラスのコンストラクタ
        /// </summary>
        public CDtEditorPreviewViewModel()
        {
            // Goes through the property setter, which raises the notification only because the
            // value differs from the field's default.
            this.BitmapScalingMode = BitmapScalingMode.HighQuality;
        }

        /// <summary>
        /// 表示しているページデータを更新します
        /// </summary>
        /// <param name="i_bitmapData">表示したいページデータ</param>
        internal void UpdateCurrentPreviewData(Browser.View.CDtPreviewBitmapData i_bitmapData)
        {
            // Magnification is a percentage; for example, 150 becomes a factor of 1.5.
            var zoom = i_bitmapData.Magnification * 0.01;

            // PageNumber is one-based, so page 1 maps to index 0.
            this.PageIndex = i_bitmapData.PageNumber - 1;
            this.Zoom = zoom;
            // Clears the placeholder flag set by SetTemporaryCurrentPageData.
            this.IsTemporaryPage = false;

            // 外部付箋がある場合のみクリップ処理を行う
            if (i_bitmapData.ExistOutsideStickyNote)
            {
                // Order matters: the page rectangle goes first, then each sticky-note rectangle in
                // the order the record lists them.
                List<Rect> clipBoundsList = new List<Rect>();
                // The trimming offset is applied in unscaled page units before scaling. The same
                // offset is then scaled on its own and stored in TrimmingOffset.
                var pageBounds = Rect.Offset(i_bitmapData.PageBounds, i_bitmapData.TrimmingOffset);
                var outsidePageBounds = convertPageBounds(pageBounds, zoom);
                clipBoundsList.Add(outsidePageBounds);
                foreach (var item in i_bitmapData.OutsideStickyNoteBoundsList)
                {
                    var stickyNoteBounds = Rect.Offset(item, i_bitmapData.TrimmingOffset);
                    clipBoundsList.Add(convertStickyNoteBounds(stickyNoteBounds, zoom));
                }
                // A new collection is assigned on each call rather than editing the old one, so
                // the setter's notification fires.
                this.ClipBounds = new ObservableCollection<Rect>(clipBoundsList);
                this.PageBounds = outsidePageBounds;
                this.TrimmingOffset = new Vector(i_bitmapData.TrimmingOffset.X * zoom, i_bitmapData.TrimmingOffset.Y * zoom);
            }
            else
            {
                this.ClipBounds = null;
                // Without outside notes, the bounds are the bitmap's full pixel size at the origin
                // and are not passed through convertPageBounds.
                this.PageBounds = new Rect(0, 0, i_bitmapData.BitmapFrame.PixelWidth, i_bitmapData.BitmapFrame.PixelHeight);
                this.TrimmingOffset = new Vector();
            }
        }

        /// <summary>
        /// 現在のページ情報を一時情報を元に更新する(PDFオフセット値はゼロ付近なので仮保存しない）
        /// </summary>
        /// <param name="i_pageBounds">更新するページ情報の領域</param>
        /// <param name="i_zoom">更新する拡大率</param>
        internal void SetTemporaryCurrentPageData(Rect i_pageBounds, int i_zoom)
        {
            // The zoom is a percentage; for example, 200 becomes 2.0 before the bounds are scaled.
            var zoom = i_zoom * 0.01;
            var pageBounds = convertPageBounds(i_pageBounds, zoom);

            this.Zoom = zoom;
            // With no image, ImageSize is taken from the scaled bounds, so the placeholder still
            // occupies the page's size.
            this.PageImage = null;
            this.ImageSize = pageBounds.Size;
            this.ClipBounds = null;
            this.PageBounds = pageBounds;
            this.IsTemporaryPage = true;
        }

        #region Private Method

        /// <summary>
        /// 視認会領域のサイズをスケーリングして返す
        /// </summary>
        /// <param name="i_pageBounds">変換するページ領域</param>
        /// <param name="i_zoom">拡大率</param>
        /// <returns>拡大率を変更したページ領域</returns>
        private static Rect convertPageBounds(Rect i_pageBounds, double i_zoom)
        {
            // PDFの端数処理で右下が見切れないように適度な大きさを広げておく
            var bounds_left = Math.Round(i_pageBounds.Left * i_zoom);
            // Math.Round with no mode uses banker's rounding, so an exact .5 goes to the even
            // neighbour. For example, 2.5 rounds to 2 and 3.5 rounds to 4.
            var bounds_top = Math.Round(i_pageBounds.Top * i_zoom);
            // The half-unit margin is added before scaling. For example, Right 100.2 at zoom 1.5
            // gives (100.2 + 0.5) * 1.5 = 151.05, which rounds to 151.
            var bounds_right = Math.Round((i_pageBounds.Right + PAGESIZE_ADJUDTMENT_VALUE) * i_zoom);
            var bounds_bottom = Math.Round((i_pageBounds.Bottom + PAGESIZE_ADJUDTMENT_VALUE) * i_zoom);
            // Built from two corner points, so the width and height are the rounded right minus
            // left and bottom minus top.
            return new Rect(new Point(bounds_left, bounds_top), new Point(bounds_right, bounds_bottom));
        }

        /// <summary>
        /// 付箋領域のサイズをスケーリングして返す
        /// </summary>
        /// <param name="i_stickyNoteBounds">変換する付箋領域</param>
        /// <param name="i_zoom">拡大率</param>
        /// <returns>拡大率を変更した付箋領域</returns>
        private static Rect convertStickyNoteBounds(Rect i_stickyNoteBounds, double i_zoom)
        {
            // 左上は小数点以下の座標を切り詰める
            var bounds_left = Math.Floor(i_stickyNoteBounds.Left * i_zoom);
            // Flooring the top-left and ceiling the bottom-right means the result never starts
            // after or ends before the scaled note. For example, Left 10.3 at zoom 1.5 gives
            // 15.45, which floors to 15.
            var bounds_top = Math.Floor(i_stickyNoteBounds.Top * i_zoom);
            // 右下は小数点以下を切り捨てると領域の大きさが足りなくなるため、小数点以下の座標を切り上げる
            var bounds_right = Math.Ceiling((i_stickyNoteBounds.Right + STICKYNOTESIZE_ADJUDTMENT_VALUE) * i_zoom);
            // For example, Bottom 50.2 at zoom 1.5 gives (50.2 + 0.9) * 1.5 = 76.65, which is
            // raised to 77.
            var bounds_bottom = Math.Ceiling((i_stickyNoteBounds.Bottom + STICKYNOTESIZE_ADJUDTMENT_VALUE) * i_zoom);
            return new Rect(new Point(bounds_left, bounds_top), new Point(bounds_right, bounds_bottom));
        }

        #endregion Private Method
    }
}
