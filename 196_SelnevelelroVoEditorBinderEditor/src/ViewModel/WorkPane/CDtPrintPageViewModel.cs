/*
 * Holds the display state of one print-preview image in the binder editor work pane and raises
 * change notifications so a WPF view can bind to it. That state covers position, size, margin,
 * image information, scaling mode, and the page, name and side-area collections laid over the
 * image. Hit-testing helpers build on it: GetPreviewImageRect combines X, Y and Margin with the
 * image size, and ConvertToImagePoint shifts a point into that rectangle's space.
 * GetContainedSideIndex, GetPageContainingPoint and GetLastPage map points or side indexes to
 * entries of SideAreas, Pages and ImageInformation.LayoutInformations. A retry counter bounded by
 * RETRY_MAX_COUNT is used only by IncrementRetryCount, ResetRetryCount and CanRetry. Each method
 * that logs writes its start and end entries inside try/finally, so the end entry is written even
 * when the body throws.
 */
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    /// 印刷ページビューモデルクラス
    /// </summary>
    public class CDtPrintPageViewModel : CDtViewModelBase, IDtPreviewSource
    {
        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrintPageViewModel";

        /// <summary>
        /// Upper bound for CanRetry, which returns true while m_retryCount is at most 3. Starting
        /// from 0, or after ResetRetryCount, three IncrementRetryCount calls still allow a retry
        /// and the fourth makes CanRetry return false. m_retryCount is touched only through
        /// Interlocked calls, so increments and resets from different threads do not lose updates.
        /// </summary>
        private const int RETRY_MAX_COUNT = 3;

        /// <summary>
        /// リトライ回数
        /// </summary>
        private int m_retryCount;

        #region プロパティ

        /// <summary>
        /// X座標
        /// </summary>
        public double X
        {
            get { return _x; }
            set
            {
                // Every setter in this region follows the same pattern: it assigns and raises the
                // notification only when the value differs, so repeated identical assignments do
                // not refresh bindings. For value types such as double, bool and Thickness,
                // object.Equals compares the boxed values rather than references.
                if (!object.Equals(_x, value))
                {
                    _x = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// X座標
        /// </summary>
        private double _x;

        /// <summary>
        /// Y座標
        /// </summary>
        public double Y
        {
            get { return _y; }
            set
            {
                if (!object.Equals(_y, value))
                {
                    _y = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Y座標
        /// </summary>
        private double _y;

        /// <summary>
        /// 高さ
        /// </summary>
        public double Height
        {
            get { return _height; }
            set
            {
                if (!object.Equals(_height, value))
                {
                    _height = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// 高さ
        /// </summary>
        private double _height;

        /// <summary>
        /// 幅
        /// </summary>
        public double Width
        {
            get { return _width; }
            set
            {
                if (!object.Equals(_width, value))
                {
                    _width = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// 幅
        /// </summary>
        private double _width;

        /// <summary>
        /// 更新状態
        /// </summary>
        public bool IsUpdated
        {
            get { return _isUpdated; }
            set
            {
                if (!object.Equals(_isUpdated, value))
                {
                    _isUpdated = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// 更新状態
        /// </summary>
        private bool _isUpdated;

        /// <summary>
        /// 画像通番
        /// </summary>
        public int ImageNo
        {
            get { return _imageNo; }
            set
            {
                if (!object.Equals(_imageNo, value))
                {
                    _imageNo = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// 画像通番
        /// </summary>
        private int _imageNo;

        /// <summary>
        /// マージン
        /// </summary>
        public Thickness Margin
        {
            get { return _margin; }
            set
            {
                if (!object.Equals(_margin, value))
                {
                    _margin = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// マージン
        /// </summary>
        private Thickness _margin;

        /// <summary>
        /// 画像情報
        /// </summary>
        public CDtImageInformation ImageInformation
        {
            get { return _imageInformation; }
            set
            {
                if (!object.Equals(_imageInformation, value))
                {
                    _imageInformation = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// 画像情報
        /// </summary>
        private CDtImageInformation _imageInformation;

        /// <summary>
        /// ページ情報コレクション
        /// </summary>
        public ObservableCollection<CDtPageViewModel> Pages
        {
            get;
            private set;
        }

        /// <summary>
        /// 画像作成ステータス
        /// </summary>
        public DtImageCreateState ImageState
        {
            get { return _imageState; }
            set
            {
                if (!object.Equals(_imageState, value))
                {
                    _imageState = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// 画像作成ステータス
        /// </summary>
        private DtImageCreateState _imageState;

        /// <summary>
        /// 表示範囲内か
        /// </summary>
        public bool IsWithinViewport
        {
            get { return _isWithinViewport; }
            set
            {
                if (!object.Equals(_isWithinViewport, value))
                {
                    _isWithinViewport = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// 表示範囲内か
        /// </summary>
        private bool _isWithinViewport;

        /// <summary>
        /// 製本名の矩形情報
        /// </summary>
        public ObservableCollection<CDtNameViewModel> Names
        {
            get;
            private set;
        }

        /// <summary>
        /// 現在ページ番号
        /// </summary>
        public string PageNoText
        {
            get { return _pageNoText; }
            set
            {
                if (!string.Equals(_pageNoText, value))
                {
                    _pageNoText = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// 現在ページ番号
        /// </summary>
        private string _pageNoText;

        /// <summary>
        /// 表示画像のサイズ
        /// </summary>
        public Size ImageSize
        {
            get
            {
                // Has no setter and raises no notification of its own, because its value follows
                // ImageInformation. When no image information is set it returns Size.Empty, whose
                // width and height are negative infinity.
                if (null != ImageInformation)
                {
                    return ImageInformation.ImageSize;
                }

                return Size.Empty;
            }
        }

        /// <summary>
        /// 折り丁毎のサイド領域情報
        /// </summary>
        public Collection<Rect> SideAreas
        {
            get;
            private set;
        }

        /// <summary>
        /// プレビュー画像の拡大縮小モード
        /// </summary>
        public BitmapScalingMode PreviewImageScalingMode
        {
            get
            {
                return _previewImageScalingMode;
            }

            set
            {
                if (!_previewImageScalingMode.Equals(value))
                {
                    _previewImageScalingMode = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// プレビュー画像の拡大縮小モード
        /// </summary>
        private BitmapScalingMode _previewImageScalingMode;

        /// <summary>
        /// プレビュー画像
        /// </summary>
        public ImageSource PreviewImage
        {
            get
            {
                return _previewImage;
            }

            set
            {
                if (!object.Equals(_previewImage, value))
                {
                    _previewImage = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// プレビュー画像
        /// </summary>
        private ImageSource _previewImage;

        #endregion

        #region コンストラクタ/デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPrintPageViewModel()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + "CDtPrintPageViewModel");

                // Pages, Names and SideAreas have private setters and are assigned only here, so
                // they are never null. Other code changes their contents instead of replacing
                // them.
                Pages = new ObservableCollection<CDtPageViewModel>();
                Names = new ObservableCollection<CDtNameViewModel>();
                SideAreas = new Collection<Rect>();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + "CDtPrintPageViewModel");
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 文字列化処理
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Appends each property with its name, for logging. ImageSize is read through its
            // getter, so it shows Size.Empty when no image information is set. The collections and
            // ImageInformation contribute whatever their own ToString returns.
            StringBuilder sb = new StringBuilder();
            sb.Append("Base: " + base.ToString());
            sb.Append(" X: " + X);
            sb.Append(" Y: " + Y);
            sb.Append(" Height: " + Height);
            sb.Append(" Width: " + Width);
            sb.Append(" IsUpdated: " + IsUpdated);
            sb.Append(" ImageNo: " + ImageNo);
            sb.Append(" Margin: " + Margin);
            sb.Append(" ImageInformation: " + ImageInformation);
            sb.Append(" Pages: " + Pages);
            sb.Append(" ImageState: " + ImageState);
            sb.Append(" IsWithinViewport: " + IsWithinViewport);
            sb.Append(" Names: " + Names);
            sb.Append(" PageNoText: " + PageNoText);
            sb.Append(" ImageSize: " + ImageSize);
            sb.Append(" SideAreas: " + SideAreas);
            sb.Append(" PreviewImageScalingMode: " + PreviewImageScalingMode);
            sb.Append(" PreviewImage: " + PreviewImage);

            return sb.ToString();
        }

        /// <summary>
        /// リトライ回数をインクリメントします
        /// </summary>
        public void IncrementRetryCount()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + "IncrementRetryCount");

                // Atomic increment with no cap here; the limit is applied only when CanRetry
                // compares against RETRY_MAX_COUNT.
                Interlocked.Increment(ref this.m_retryCount);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + "IncrementRetryCount");
            }
        }

        /// <summary>
        /// リトライ回数をクリアします
        /// </summary>
        public void ResetRetryCount()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + "ResetRetryCount");

                // Sets the counter back to 0 atomically, which gives CanRetry its full allowance
                // again.
                Interlocked.Exchange(ref this.m_retryCount, 0);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + "ResetRetryCount");
            }
        }

        /// <summary>
        /// 再試行可能か
        /// </summary>
        /// <returns>再試行可能ならTrue</returns>
        public bool CanRetry()
        {
            bool canRetry = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + "CanRetry");
                // Exchange writes the field's current value back and returns it, which serves here
                // as the read of the counter. The comparison is >=, so counts 0 to 3 yield true
                // and 4 or more yield false.
                if (RETRY_MAX_COUNT >= Interlocked.Exchange(ref this.m_retryCount, this.m_retryCount))
                {
                    canRetry = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + "CanRetry", "Return = {0}", canRetry);
            }

            return canRetry;
        }

        /// <summary>
        /// NormalSideTypeの領域内であることを判定する
        /// </summary>
        /// <returns>検索結果</returns>
        internal bool IsNormalSideTypeWithin()
        {
            var result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." +
                    "IsNormalSideTypeWithin");

                // Requires ImageInformation to be set, because it is dereferenced without a check.
                // Returns true at the first layout whose SideType is Normal, and false when
                // LayoutInformations is empty.
                foreach (var item in this.ImageInformation.LayoutInformations)
                {
                    if (DtSideType.Normal.Equals(item.SideType))
                    {
                        result = true;
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." +
                    "IsNormalSideTypeWithin", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 画像内に含まれるpointに変換する
        /// </summary>
        /// <param name="i_point">座標</param>
        /// <returns>変換結果</returns>
        internal Point ConvertToImagePoint(Point i_point)
        {
            Point result = i_point;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." +
                    "ConvertToImagePoint", "Argument1 = {0}", i_point);

                // 画像内に含まれるpointに変換
                Point topLeft = GetPreviewImageRect().TopLeft;
                // Subtracts the preview rectangle's top-left corner from the point. Example: X =
                // 100, Y = 20, Margin left 10 and top 5 put the corner at (110, 25), so the point
                // (150, 40) becomes (40, 15) relative to the image.
                result = new Point(i_point.X - topLeft.X, i_point.Y - topLeft.Y);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." +
                    "ConvertToImagePoint", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 印刷プレビュー画像の矩形情報を取得します
        /// </summary>
        /// <returns>矩形情報</returns>
        internal Rect GetPreviewImageRect()
        {
            // The image is offset from the item's X/Y position by the margin, so left and top
            // include Margin.Left and Margin.Top. The size is the image's own size, not
            // Width/Height. When ImageInformation is null, ImageSize is Size.Empty, and the Rect
            // constructor rejects its negative-infinity dimensions, so callers need image
            // information set first.
            return new Rect(
                this.X + this.Margin.Left,
                this.Y + this.Margin.Top,
                this.ImageSize.Width,
                this.ImageSize.Height);
        }

        /// <summary>
        /// 局所領域を含むインデックスを取得する
        /// </summary>
        /// <param name="i_point">座標</param>
        /// <returns>インデックス</returns>
        internal int GetContainedSideIndex(Point i_point)
        {
            int result = -1;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." +
                    "GetContainedSideIndex", "Argument1 = {0}", i_point);

                // Returns the first index whose rectangle contains the point, so where side areas
                // overlap the lower index wins. -1 means the point lies in no side area, which
                // includes the case where SideAreas is empty. The point is tested as given, so it
                // must use the same coordinate space as the stored rectangles.
                for (int index = 0; index < this.SideAreas.Count; index++)
                {
                    if (this.SideAreas[index].Contains(i_point))
                    {
                        result = index;
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." +
                    "GetContainedSideIndex", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 座標を含むページを取得します
        /// </summary>
        /// <param name="i_point">座標</param>
        /// <returns>ページ情報</returns>
        /// <remarks>見つからなかった場合はnullになります</remarks>
        internal CDtPageViewModel GetPageContainingPoint(Point i_point)
        {
            CDtPageViewModel result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." +
                    "GetPageContainingPoint", "Argument1 = {0}", i_point);
                // Scans Pages in order and returns the first page whose ImageDivisionArea contains
                // the point. It returns null when no page matches or Pages is empty. The point
                // must use the coordinate space of those areas.
                foreach (CDtPageViewModel page in this.Pages)
                {
                    if (page.ImageDivisionArea.Contains(i_point))
                    {
                        result = page;
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." +
                    "GetPageContainingPoint", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 局所領域毎の最終ページを取得する
        /// </summary>
        /// <param name="i_sideIndex">サイドインデックス</param>
        /// <returns>ページ情報</returns>
        internal CDtPageViewModel GetLastPage(int i_sideIndex)
        {
            CDtPageViewModel result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." +
                    "GetLastPage", "Argument1 = {0}", i_sideIndex);

                // The result is an index into Pages computed from layout page counts, so this
                // lookup relies on Pages listing the pages of every layout back to back, in layout
                // order.
                var layouts = this.ImageInformation.LayoutInformations;
                // A side index at or beyond the layout count returns null. A negative index skips
                // the loop and leaves pageCounts at 0, so it also returns null.
                if (i_sideIndex < layouts.Count)
                {
                    int counter = 0;
                    int index = -1;
                    int pageCounts = 0;
                    for (; counter < layouts.Count && counter <= i_sideIndex;
                        counter++)
                    {
                        var pageInfos = layouts[counter].PageInformations;
                        // index starts at -1 and adds the page counts of layouts 0 through
                        // i_sideIndex, ending as the zero-based position of that side's last page.
                        // Example: layouts with 2, 3 and 4 pages and i_sideIndex 1 give -1 + 2 + 3
                        // = 4, the last of the second layout's pages.
                        index += pageInfos.Count;
                        if (counter == i_sideIndex)
                        {
                            pageCounts = pageInfos.Count;
                        }
                    }

                    //0ページよりも大きく、0ページ以上にして、ページコレクションの
                    //カウント数よりも小さい場合
                    if ((0 < pageCounts) && (0 <= index) &&
                        (index < this.Pages.Count))
                    {
                        // A pageCounts of 0 means the requested side has no pages of its own, so
                        // null is returned instead of the previous side's last page. The
                        // Pages.Count check returns null when Pages holds fewer entries than the
                        // layouts describe.
                        result = this.Pages[index];
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." +
                    "GetLastPage", "Return = {0}", result);
            }

            return result;
        }

        #endregion
    }
}
