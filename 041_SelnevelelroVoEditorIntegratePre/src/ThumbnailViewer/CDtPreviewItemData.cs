/*
 * Holds the observable state of one preview thumbnail item, from its layout size and margin to its
 * image information, image-creation state and remaining retry count. Each settable property stores
 * into a private field and calls the inherited OnPropertyChanged with its matching PROPERTY_NAME_
 * constant. It does so only when object.Equals reports a different value, so assigning the same
 * value again raises nothing. SelectablePageList is a collection created once in the constructor
 * and exposed read-only. ImageSize is computed on each read from ImageInformation rather than
 * stored.
 */
using System.Windows;
using System.Windows.Media;
namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    using DtImageCreateState = Selnevel.elroVo.Editor.Binder.Editor.DtImageCreateState;
    /// <summary>
    /// Derives from CDtItemControlData, which supplies the OnPropertyChanged method that every
    /// setter below calls.
    /// </summary>
    public class CDtPreviewItemData : CDtItemControlData
    {
        /// <summary>
        /// 項目の高さを表すプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_HEIGHT = "Height";

        /// <summary>
        /// 項目の幅を表すプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_WIDTH = "Width";

        /// <summary>
        /// 項目が更新されたかを表すプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_IS_UPDATED = "IsUpdated";

        /// <summary>
        /// 画像番号を表すプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_IMAGE_NO = "ImageNo";

        /// <summary>
        /// 項目の表示位置を表すプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_MARGIN = "Margin";

        /// <summary>
        /// 画像情報を表すプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_IMAGE_INFORMATION = "ImageInformation";

        /// <summary>
        /// ページの選択結果を表すプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_SELECTABLE_PAGE_LIST = "SelectablePageList";

        /// <summary>
        /// 画像取得状態を表すプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_IMAGE_STATE = "ImageState";

        /// <summary>
        /// プレビュー表示をするかどうかを表すプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_IS_WITHIN_PREVIEW_AREA = "IsWithinPreviewArea";

        /// <summary>
        /// 画像作成リトライ残存数を表すプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_RETRY_COUNT = "RetryCount";

        /// <summary>
        /// 回転角を表すプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_ANGLE = "Angle";

        /// <summary>
        /// 拡大縮小モードを表すプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_SCALINGMODE = "ScalingMode";

        #region 項目・フィールド
        /// <summary>
        /// 項目の高さの保持領域
        /// </summary>
        private double _height;

        /// <summary>
        /// 項目の幅の保持領域
        /// </summary>
        private double _width;

        /// <summary>
        /// 項目が更新されたかを表す保持領域
        /// </summary>
        private bool _isUpdated;

        /// <summary>
        /// サムネイルイメージ番号の保持領域
        /// </summary>
        private int _imageNo;

        /// <summary>
        /// 挿入マークの表示位置の保持領域
        /// </summary>
        private Thickness _margin;

        /// <summary>
        /// 画像情報の保持領域
        /// </summary>
        private CDtImageInformation _imageInformation;

        /// <summary>
        /// ページの選択結果の保持領域
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<CDtSelectablePageData> _selectablePageList;

        /// <summary>
        /// 画像取得状態の保持領域
        /// </summary>
        private DtImageCreateState _imageState;

        /// <summary>
        /// プレビュー表示領域外フラグ
        /// </summary>
        private bool _isWithinPreviewArea;

        /// <summary>
        /// 残りリトライカウント値
        /// </summary>
        private int _retryCount;

        /// <summary>
        /// 回転角
        /// </summary>
        private double _angle;

        /// <summary>
        /// 拡大縮小アルゴリズムの効率と品質レベル
        /// </summary>
        private BitmapScalingMode _scalingMode;
        #endregion

        #region パブリック メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPreviewItemData()
        {
            // The list is created here and cannot be reassigned, since SelectablePageList has no
            // setter; callers change its contents, and the collection itself reports those changes
            // rather than this class.
            _selectablePageList = new System.Collections.ObjectModel.ObservableCollection<CDtSelectablePageData>();
        }

        #endregion

        #region オーバーライドメソッド

        /// <summary>
        /// オブジェクトを表す 参照型の System.String。
        /// </summary>
        /// <returns>オブジェクトを表す 参照型の System.String</returns>
        public override string ToString()
        {
            // Builds the format string from the PROPERTY_NAME_ constants, so the labels match the
            // names used in change notifications; it prints twelve values, ending with the
            // computed ImageSize.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                PROPERTY_NAME_HEIGHT + ": {0} " +
                PROPERTY_NAME_WIDTH + ": {1} " +
                PROPERTY_NAME_IS_UPDATED + ": {2} " +
                PROPERTY_NAME_IMAGE_NO + ": {3} " +
                PROPERTY_NAME_MARGIN + ": {4} " +
                PROPERTY_NAME_IMAGE_INFORMATION + ": {5} " +
                PROPERTY_NAME_SELECTABLE_PAGE_LIST + ": {6} " +
                PROPERTY_NAME_IMAGE_STATE + ": {7} " +
                PROPERTY_NAME_IS_WITHIN_PREVIEW_AREA + ": {8} " +
                PROPERTY_NAME_RETRY_COUNT + ": {9} " +
                PROPERTY_NAME_ANGLE + ": {10} ImageSize: {11} ",
                _height, _width, _isUpdated, _imageNo, _margin, _imageInformation, _selectablePageList, _imageState,
                _isWithinPreviewArea, _retryCount, _angle, this.ImageSize);
        }

        /// <summary>
        /// ハッシュ関数
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            // Returns the base class's hash, so none of the fields declared here affect it.
            return base.GetHashCode();
        }

        #endregion

        #region 公開プロパティ
        /// <summary>
        /// 項目の高さを取得、または設定します
        /// </summary>
        public double Height
        {
            get
            {
                return _height;
            }

            set
            {
                // object.Equals boxes both doubles and compares them with Double.Equals, which
                // treats NaN as equal to NaN, so setting NaN twice raises only one notification.
                if (!object.Equals(_height, value))
                {
                    _height = value;

                    // PropertyChangedイベント発生
                    this.OnPropertyChanged(PROPERTY_NAME_HEIGHT);
                }
            }
        }

        /// <summary>
        /// 項目の幅を取得、または設定します
        /// </summary>
        public double Width
        {
            get
            {
                return _width;
            }

            set
            {
                // Uses the same change test as Height; width and height are stored independently
                // and no aspect ratio is kept between them.
                if (!object.Equals(_width, value))
                {
                    _width = value;

                    // PropertyChangedイベント発生
                    this.OnPropertyChanged(PROPERTY_NAME_WIDTH);
                }
            }
        }

        /// <summary>
        /// 項目が更新されたことを取得、または設定します
        /// </summary>
        public bool IsUpdated
        {
            get
            {
                return _isUpdated;
            }

            set
            {
                // Repeating the current flag value raises no notification, so only real
                // transitions reach listeners.
                if (!object.Equals(_isUpdated, value))
                {
                    _isUpdated = value;
                    // PropertyChangedイベント発生
                    this.OnPropertyChanged(PROPERTY_NAME_IS_UPDATED);
                }
            }
        }

        /// <summary>
        /// サムネイルイメージ番号を取得、または設定します
        /// </summary>
        public int ImageNo
        {
            get
            {
                return _imageNo;
            }

            set
            {
                // No range check is made; any integer, including a negative one, is stored and
                // announced.
                if (!object.Equals(_imageNo, value))
                {
                    _imageNo = value;

                    // PropertyChangedイベント発生
                    this.OnPropertyChanged(PROPERTY_NAME_IMAGE_NO);
                }
            }
        }

        /// <summary>
        /// 挿入マークの表示位置を取得、または設定します
        /// </summary>
        public Thickness Margin
        {
            get
            {
                return _margin;
            }

            set
            {
                // Thickness is a struct compared by its four side values, so assigning a new
                // Thickness with identical sides raises no event.
                if (!object.Equals(_margin, value))
                {
                    _margin = value;

                    // PropertyChangedイベント発生
                    this.OnPropertyChanged(PROPERTY_NAME_MARGIN);
                }
            }
        }

        /// <summary>
        /// 画像情報を取得、または設定します
        /// </summary>
        public CDtImageInformation ImageInformation
        {
            get
            {
                return _imageInformation;
            }

            set
            {
                // object.Equals treats two nulls or the same instance as equal and otherwise
                // defers to CDtImageInformation's own Equals, so the outcome for a distinct object
                // depends on that class.
                if (!object.Equals(_imageInformation, value))
                {
                    // ImageSize is derived from this field, but only the ImageInformation name is
                    // raised here; no separate notification is raised under the ImageSize name.
                    _imageInformation = value;

                    // PropertyChangedイベント発生
                    this.OnPropertyChanged(PROPERTY_NAME_IMAGE_INFORMATION);
                }
            }
        }

        /// <summary>
        /// ページの選択結果を取得します
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CDtSelectablePageData> SelectablePageList
        {
            get
            {
                // Always returns the instance created in the constructor, so it is never null.
                return _selectablePageList;
            }
        }

        /// <summary>
        /// 画像取得状態を設定、取得します
        /// </summary>
        public DtImageCreateState ImageState
        {
            get
            {
                return _imageState;
            }

            set
            {
                // Enum values are compared by value after boxing, so only a different state raises
                // a notification.
                if (!object.Equals(_imageState, value))
                {
                    _imageState = value;
                    // PropertyChangedイベント発生
                    this.OnPropertyChanged(PROPERTY_NAME_IMAGE_STATE);
                }
            }
        }

        /// <summary>
        /// プレビュー領域内での表示フラグを設定、取得します
        /// </summary>
        public bool IsWithinPreviewArea
        {
            get
            {
                return _isWithinPreviewArea;
            }

            set
            {
                // Only a real change of the flag raises a notification, so repeated assignments of
                // the same value stay silent.
                if (!object.Equals(_isWithinPreviewArea, value))
                {
                    _isWithinPreviewArea = value;

                    // PropertyChangedイベント発生
                    this.OnPropertyChanged(PROPERTY_NAME_IS_WITHIN_PREVIEW_AREA);
                }
            }
        }

        /// <summary>
        /// 画像作成リトライ残存数を設定、取得します
        /// </summary>
        public int RetryCount
        {
            get
            {
                return _retryCount;
            }

            set
            {
                // The count is stored as given; this class never decrements it and never checks
                // that it stays non-negative.
                if (!object.Equals(_retryCount, value))
                {
                    _retryCount = value;

                    // PropertyChangedイベント発生
                    this.OnPropertyChanged(PROPERTY_NAME_RETRY_COUNT);
                }
            }
        }

        /// <summary>
        /// 回転角
        /// </summary>
        public double Angle
        {
            get
            {
                return _angle;
            }

            set
            {
                // The angle is stored without normalization, so 0 and 360 count as different
                // values and switching between them raises a notification.
                if (!object.Equals(_angle, value))
                {
                    _angle = value;

                    // PropertyChangedイベント発生
                    this.OnPropertyChanged(PROPERTY_NAME_ANGLE);
                }
            }
        }

        /// <summary>
        /// 拡大縮小アルゴリズムの効率と品質レベル
        /// </summary>
        public BitmapScalingMode ScalingMode
        {
            get
            {
                return _scalingMode;
            }

            set
            {
                // Until a caller assigns a value, the field holds BitmapScalingMode's default,
                // Unspecified.
                if (!object.Equals(_scalingMode, value))
                {
                    _scalingMode = value;

                    // PropertyChangedイベント発生
                    this.OnPropertyChanged(PROPERTY_NAME_SCALINGMODE);
                }
            }
        }

        /// <summary>
        /// 画像サイズを取得します
        /// </summary>
        public Size ImageSize
        {
            get
            {
                // With no image information the result is Size.Empty, whose width and height are
                // negative infinity rather than 0x0, so callers must test IsEmpty rather than
                // compare with zero.
                if (this.ImageInformation != null)
                {
                    // Read again on every access, so the value always follows whatever
                    // ImageInformation currently holds.
                    return this.ImageInformation.ImageSize;
                }

                return Size.Empty;
            }
        }

        #endregion
    }
}
