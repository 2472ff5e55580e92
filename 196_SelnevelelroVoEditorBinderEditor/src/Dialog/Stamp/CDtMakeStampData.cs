/*
 * Holds the bindable state of a stamp-creation dialog. That state covers preview images,
 * text-versus-image mode, position, transparency, zoom, rotation and font settings, plus the
 * control-data objects behind its combo boxes, text boxes and toggle buttons. Most scalar and
 * image properties store into a private field and raise PropertyChanged through OnPropertyChanged
 * only when the new value differs from the stored one, so a bound view sees one notification per
 * real change. The constructor builds each control-data object with its own DtBindingSourceKey.
 * Min and Max properties sit beside several values, but nothing here clamps a value to its range.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.Stamp {
	using Selnevel.elroVo.Binder.Common;
	using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
	using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.Windows.Media.Effects;
	using CDtDefines = Selnevel.elroVo.Editor.Binder.Editor.CDtDefines;

	/// <summary>
	/// Each notifying setter follows one pattern: compare with object.Equals, store, then raise a
	/// name constant. The PROPERTY_NAME_ constants are public, so a PropertyChanged handler can
	/// compare e.PropertyName against them instead of a literal.
	/// </summary>
	public class CDtMakeStampData : INotifyPropertyChanged {
		#region フィールド

		//プレビュー用スタンプ画像
		public static readonly string PROPERTY_NAME_PREVIEW_IMAGE = "PreviewImage";
		/// <summary>
		/// Backs PreviewImage and stays null until a caller assigns it, because the constructor
		/// leaves it untouched.
		/// </summary>
		private System.Windows.Media.ImageSource _previewImage;

		//プレビュー用スタンプ画像
		public static readonly string PROPERTY_NAME_PREVIEW_STAMP_IMAGE = "PreviewStampImage";
		private System.Windows.Media.ImageSource _previewStampImage;

		//テキスト・画像切り替えフラグ
		public static readonly string PROPERTY_NAME_IS_VISIBILITY_TEXT = "IsVisibilityText";
		/// <summary>
		/// Backs IsVisibilityText and starts false, since the constructor does not set it.
		/// </summary>
		private bool _isText;

		//画像スケール倍率
		public static readonly string PROPERTY_NAME_IMAGE_SCALE_VALUE = "ImageScaleValue";
		private double _imageScaleValue;

		//スタンプ左位置
		public static readonly string PROPERTY_NAME_STAMPLEFT_VALUE = "StampLeftValue";
		private int _stampLeftValue;

		//スタンプ上位置
		public static readonly string PROPERTY_NAME_STAMPTOP_VALUE = "StampTopValue";
		private int _stampTopValue;

		//X位置の最大値
		public static readonly string PROPERTY_NAME_POSITIONX_MAX = "PositionXMax";
		private int _positionXMax;

		//X位置の最小値
		public static readonly string PROPERTY_NAME_POSITIONX_MIN = "PositionXMin";
		private int _positionXMin;

		//X位置
		public static readonly string PROPERTY_NAME_POSITIONX_VALUE = "PositionXValue";
		/// <summary>
		/// Shared X value exposed through PositionXValue; _positionXTextValue and
		/// _positionXImageValue below are separate stores that this class never copies to or from
		/// it.
		/// </summary>
		private double _positionXValue;
		//文字列用座標
		private double _positionXTextValue;
		//画像用座標
		private double _positionXImageValue;

		//Y位置の最大値
		public static readonly string PROPERTY_NAME_POSITIONY_MAX = "PositionYMax";
		private int _positionYMax;

		//Y位置の最小値
		public static readonly string PROPERTY_NAME_POSITIONY_MIN = "PositionYMin";
		private int _positionYMin;

		//Y位置
		public static readonly string PROPERTY_NAME_POSITIONY_VALUE = "PositionYValue";
		/// <summary>
		/// Same split as the X fields: one notifying shared value plus two silent per-kind stores,
		/// with no copying between them inside this class.
		/// </summary>
		private double _positionYValue;
		//文字列座標
		private double _positionYTextValue;
		//画像座標
		private double _positionYImageValue;

		//透明度の最大値
		public static readonly string PROPERTY_NAME_TRANSPARENCY_TEXT_MAX = "TransparencyTextMax";
		/// <summary>
		/// The text and image transparency ranges start at 0 to 100. These are the only range
		/// fields given initial values, so the position, zoom, angle and font-size ranges start at
		/// 0 to 0 until a caller sets them.
		/// </summary>
		private int _transparencyTextMax = 100;

		//透明度の最小値
		public static readonly string PROPERTY_NAME_TRANSPARENCY_TEXT_MIN = "TransparencyTextMin";
		private int _transparencyTextMin = 0;

		//文字透明度
		public static readonly string PROPERTY_NAME_TRANSPARENCY_TEXT_VALUE = "TransparencyTextValue";
		private int _transparencyTextValue;

		//透明度の最大値
		public static readonly string PROPERTY_NAME_TRANSPARENCY_IMAGE_MAX = "TransparencyImageMax";
		private int _transparencyImageMax = 100;

		//透明度の最小値
		public static readonly string PROPERTY_NAME_TRANSPARENCY_IMAGE_MIN = "TransparencyImageMin";
		private int _transparencyImageMin = 0;

		public static readonly string PROPERTY_NAME_TRANSPARENCY_IMAGE_VALUE = "TransparencyImageValue";
		private int _transparencyImageValue;

		public static readonly string PROPERTY_NAME_OPACITY_VALUE = "OpacityValue";
		/// <summary>
		/// A double, unlike the int transparency values; nothing in this class derives it from
		/// TransparencyTextValue or TransparencyImageValue.
		/// </summary>
		private double _opacityValue;

		//ファイル名
		public static readonly string PROPERTY_NAME_FILE_NAME = "FileName";
		/// <summary>
		/// Holds the file-name text box data, which the constructor builds with the
		/// MakeStampDialog_ImageFileName key.
		/// </summary>
		private CDtTextControlData _fileName;

		//ズームの最大値
		public static readonly string PROPERTY_NAME_ZOOM_MAX = "ZoomMax";
		private int _zoomMax;

		//ズームの最小値
		public static readonly string PROPERTY_NAME_ZOOM_MIN = "ZoomMin";
		private int _zoomMin;

		//ズーム
		public static readonly string PROPERTY_NAME_ZOOM_VALUE = "ZoomValue";
		private int _zoomValue;

		//回転の最大値
		public static readonly string PROPERTY_NAME_ANGLE_MAX = "AngleMax";
		private int _angleMax;

		//回転の最小値
		public static readonly string PROPERTY_NAME_ANGLE_MIN = "AngleMin";
		private int _angleMin;

		//回転
		public static readonly string PROPERTY_NAME_ANGLE_VALUE = "AngleValue";
		private int _angleValue;

		public static readonly string PROPERTY_NAME_ANGLE_TYPE = "AngleType";

		//フォントAll
		public static readonly string PROPERTY_NAME_FONT = "Font";
		/// <summary>
		/// Read and written by the FontName property, which raises the FontName name when this
		/// reference changes.
		/// </summary>
		private CDtSelectableControlData<CDtFontNameItemData> _font;
		public static readonly string PROPERTY_NAME_FONTSIZE = "FontSize";
		private double _fontSize;
		public static readonly string PROPERTY_NAME_FONTNAME = "FontName";
		public static readonly string PROPERTY_NAME_FONTSTYLE = "FontStyle";
		/// <summary>
		/// Backs FontStyle, which the constructor sets to DtFontStyle.Normal; the bold and italic
		/// toggle objects are separate and nothing here changes this field from them.
		/// </summary>
		private DtFontStyle _fontStyle;
		public static readonly string PROPERTY_NAME_FONTSTYLE_BOLD = "FontStyleBold";
		private CDtToggleButtonControlData _fontStyleBold;
		public static readonly string PROPERTY_NAME_FONTSTYLE_ITALIC = "FontStyleItalic";
		private CDtToggleButtonControlData _fontStyleItalic;
		public static readonly string PROPERTY_NAME_FONTSIZE_MIN = "FontSizeMin";
		private double _fontSizeMin;
		public static readonly string PROPERTY_NAME_FONTSIZE_MAX = "FontSizeMax";
		private double _fontSizeMax;

		//丸囲み
		public static readonly string PROPERTY_NAME_ENCIRCLE = "EnCircle";

		#endregion

		#region プロパティ

		/// <summary>
		/// スタンプ文字列、スタンプ画像の切り替えコンボボックス
		/// </summary>
		public CDtSelectableControlData<DtStampDataType> StampType { get; set; }

		/// <summary>
		/// プレビュー用スタンプ画像
		/// </summary>
		public System.Windows.Media.ImageSource PreviewImage {
			get {
				return this._previewImage;
			}

			set {
				// object.Equals returns true for the same instance or for two nulls, so
				// reassigning the current image, or null over null, raises nothing.
				if (!object.Equals(this._previewImage, value)) { // 前回値と値が異なっている場合
					this._previewImage = value;
					this.OnPropertyChanged(PROPERTY_NAME_PREVIEW_IMAGE);
				}
			}
		}

		/// <summary>
		/// プレビュー用スタンプ画像
		/// </summary>
		public System.Windows.Media.ImageSource PreviewStampImage {
			get {
				return this._previewStampImage;
			}

			set {
				// Same change-only rule as PreviewImage, applied to the separate stamp preview
				// image with its own property name.
				if (!object.Equals(this._previewStampImage, value)) { // 前回値と値が異なっている場合
					this._previewStampImage = value;
					this.OnPropertyChanged(PROPERTY_NAME_PREVIEW_STAMP_IMAGE);
				}
			}
		}

		/// <summary>
		/// 画像スケール変倍率
		/// </summary>
		public double ImageScaleValue {
			get {
				return this._imageScaleValue;
			}

			set {
				// For doubles, object.Equals ends in Double.Equals, so NaN over NaN counts as no
				// change, and 0.0 over -0.0 is also equal and raises nothing.
				if (!object.Equals(this._imageScaleValue, value)) { // 前回値と値が異なっている場合
					this._imageScaleValue = value;
					this.OnPropertyChanged(PROPERTY_NAME_IMAGE_SCALE_VALUE);
				}
			}
		}

		/// <summary>
		/// スタンプ設定情報
		/// </summary>
		public IList<CDtStampData> StampData { get; set; }

		/// <summary>
		/// スタンプ名称設定情報
		/// </summary>
		public CDtTextControlData StampName { get; set; }

		/// <summary>
		/// スタンプ文字設定情報
		/// </summary>
		public CDtTextControlData StampText { get; set; }

		/// <summary>
		/// カレントサムネール画像取得/設定プロパティ
		/// </summary>
		public System.Windows.Media.Imaging.BitmapImage Icon { get; internal set; }

		/// <summary>
		/// 文字スタンプ選択フラグ
		/// </summary>
		public bool IsVisibilityText {
			get {
				return this._isText;
			}

			set {
				// Only a flip raises an event: setting true twice in a row notifies once.
				if (!object.Equals(this._isText, value)) { // 前回値と値が異なっている場合
					this._isText = value;
					this.OnPropertyChanged(PROPERTY_NAME_IS_VISIBILITY_TEXT);
				}
			}
		}

		/// <summary>
		/// スタンプ左選択座標
		/// </summary>
		public int StampLeftValue {
			// An integer coordinate that this class stores and notifies independently of
			// PositionXValue; neither updates the other here.
			get {
				return this._stampLeftValue;
			}

			set {
				if (!object.Equals(this._stampLeftValue, value)) { // 前回値と値が異なっている場合
					this._stampLeftValue = value;
					this.OnPropertyChanged(PROPERTY_NAME_STAMPLEFT_VALUE);
				}
			}
		}

		/// <summary>
		/// スタンプ上選択座標
		/// </summary>
		public int StampTopValue {
			get {
				return this._stampTopValue;
			}

			set {
				if (!object.Equals(this._stampTopValue, value)) { // 前回値と値が異なっている場合
					this._stampTopValue = value;
					this.OnPropertyChanged(PROPERTY_NAME_STAMPTOP_VALUE);
				}
			}
		}

		/// <summary>
		/// X座標
		/// </summary>
		public double PositionXValue {
			get {
				return this._positionXValue;
			}

			set {
				// The boxed doubles are compared by value: 10.0 followed by 10.0 raises nothing,
				// while 10.0 followed by 10.5 raises PositionXValue once.
				if (!object.Equals(this._positionXValue, value)) { // 前回値と値が異なっている場合
					this._positionXValue = value;
					this.OnPropertyChanged(PROPERTY_NAME_POSITIONX_VALUE);
				}
			}
		}

		/// <summary>
		///  X 座標 最大値
		/// </summary>
		public int PositionXMax {
			get {
				return this._positionXMax;
			}

			set {
				// Changing the bound does not move PositionXValue. A value of 50 stays 50 after
				// PositionXMax becomes 40, unless the view or a caller adjusts it.
				if (!object.Equals(this._positionXMax, value)) { // 前回値と値が異なっている場合
					this._positionXMax = value;
					this.OnPropertyChanged(PROPERTY_NAME_POSITIONX_MAX);
				}
			}
		}

		/// <summary>
		///  X 座標 最小値
		/// </summary>
		public int PositionXMin {
			get {
				return this._positionXMin;
			}

			set {
				// Min and Max may be set in either order, because neither setter checks that Min
				// stays at or below Max.
				if (!object.Equals(this._positionXMin, value)) { // 前回値と値が異なっている場合
					this._positionXMin = value;
					this.OnPropertyChanged(PROPERTY_NAME_POSITIONX_MIN);
				}
			}
		}

		/// <summary>
		/// Y座標
		/// </summary>
		public double PositionYValue {
			get {
				return this._positionYValue;
			}

			set {
				if (!object.Equals(this._positionYValue, value)) { // 前回値と値が異なっている場合
					this._positionYValue = value;
					this.OnPropertyChanged(PROPERTY_NAME_POSITIONY_VALUE);
				}
			}
		}

		/// <summary>
		///  Y 座標 最大値
		/// </summary>
		public int PositionYMax {
			get {
				return this._positionYMax;
			}

			set {
				if (!object.Equals(this._positionYMax, value)) { // 前回値と値が異なっている場合
					this._positionYMax = value;
					this.OnPropertyChanged(PROPERTY_NAME_POSITIONY_MAX);
				}
			}
		}

		/// <summary>
		///  Y 座標 最小値
		/// </summary>
		public int PositionYMin {
			get {
				return this._positionYMin;
			}

			set {
				if (!object.Equals(this._positionYMin, value)) { // 前回値と値が異なっている場合
					this._positionYMin = value;
					this.OnPropertyChanged(PROPERTY_NAME_POSITIONY_MIN);
				}
			}
		}

		public double PositionXTextValue {
			get {
				return this._positionXTextValue;
			}

			// A plain store with no change check and no PropertyChanged, so a bound view does not
			// refresh when this is written.
			set {
				this._positionXTextValue = value;
			}
		}

		public double PositionYTextValue {
			get {
				return this._positionYTextValue;
			}

			set {
				this._positionYTextValue = value;
			}
		}

		public double PositionXImageValue {
			get {
				return this._positionXImageValue;
			}

			// Silent in the same way as the text coordinates, and kept apart from them and from
			// PositionXValue.
			set {
				this._positionXImageValue = value;
			}
		}

		public double PositionYImageValue {
			get {
				return this._positionYImageValue;
			}
			set {
				this._positionYImageValue = value;
			}
		}

		/// <summary>
		/// 文字透明度
		/// </summary>
		public int TransparencyTextValue {
			get {
				return this._transparencyTextValue;
			}

			set {
				// No clamping here: 150 is stored as-is even though TransparencyTextMax starts at
				// 100.
				if (!object.Equals(this._transparencyTextValue, value)) { // 前回値と値が異なっている場合
					this._transparencyTextValue = value;
					this.OnPropertyChanged(PROPERTY_NAME_TRANSPARENCY_TEXT_VALUE);
				}
			}
		}

		/// <summary>
		///  透明度 最大値
		/// </summary>
		public int TransparencyTextMax {
			get {
				return this._transparencyTextMax;
			}

			set {
				if (!object.Equals(this._transparencyTextMax, value)) { // 前回値と値が異なっている場合
					this._transparencyTextMax = value;
					this.OnPropertyChanged(PROPERTY_NAME_TRANSPARENCY_TEXT_MAX);
				}
			}
		}

		/// <summary>
		///  透明度 最小値
		/// </summary>
		public int TransparencyTextMin {
			get {
				return this._transparencyTextMin;
			}

			set {
				if (!object.Equals(this._transparencyTextMin, value)) { // 前回値と値が異なっている場合
					this._transparencyTextMin = value;
					this.OnPropertyChanged(PROPERTY_NAME_TRANSPARENCY_TEXT_MIN);
				}
			}
		}

		/// <summary>
		/// 画像透明度
		/// </summary>
		public int TransparencyImageValue {
			get {
				return this._transparencyImageValue;
			}

			set {
				// Kept apart from TransparencyTextValue; changing one never raises a notification
				// for the other.
				if (!object.Equals(this._transparencyImageValue, value)) { // 前回値と値が異なっている場合
					this._transparencyImageValue = value;
					this.OnPropertyChanged(PROPERTY_NAME_TRANSPARENCY_IMAGE_VALUE);
				}
			}
		}

		/// <summary>
		///  透明度 最大値
		/// </summary>
		public int TransparencyImageMax {
			get {
				return this._transparencyImageMax;
			}

			set {
				if (!object.Equals(this._transparencyImageMax, value)) { // 前回値と値が異なっている場合
					this._transparencyImageMax = value;
					this.OnPropertyChanged(PROPERTY_NAME_TRANSPARENCY_IMAGE_MAX);
				}
			}
		}

		/// <summary>
		///  透明度 最小値
		/// </summary>
		public int TransparencyImageMin {
			get {
				return this._transparencyImageMin;
			}

			set {
				if (!object.Equals(this._transparencyImageMin, value)) { // 前回値と値が異なっている場合
					this._transparencyImageMin = value;
					this.OnPropertyChanged(PROPERTY_NAME_TRANSPARENCY_IMAGE_MIN);
				}
			}
		}

		/// <summary>
		/// 透明度
		/// </summary>
		public double OpacityValue {
			get {
				return this._opacityValue;
			}

			set {
				// Stored and notified on its own; no transparency setter in this class writes to
				// it.
				if (!object.Equals(this._opacityValue, value)) { // 前回値と値が異なっている場合
					this._opacityValue = value;
					this.OnPropertyChanged(PROPERTY_NAME_OPACITY_VALUE);
				}
			}
		}

		/// <summary>
		/// ファイル名(画像スタンプ)
		/// </summary>
		public CDtTextControlData FileName {
			get {
				return this._fileName;
			}
			set {
				// Replacing the whole CDtTextControlData raises FileName, but edits made inside
				// the existing object never pass through this setter.
				if (!object.Equals(this._fileName, value)) { // 前回値と値が異なっている場合
					this._fileName = value;
					this.OnPropertyChanged(PROPERTY_NAME_FILE_NAME);
				}
			}
		}

		/// <summary>
		/// 画像スケール選択(仮コンボボックス)
		/// </summary>
		public CDtSelectableControlData<DtStampImageScaling> ImageScaling { get; set; }

		/// <summary>
		/// ズーム
		/// </summary>
		public int ZoomValue {
			get {
				return this._zoomValue;
			}

			set {
				// Same change-only rule. ZoomMin and ZoomMax both start at 0, so a caller must set
				// them to give the value a usable range.
				if (!object.Equals(this._zoomValue, value)) { // 前回値と値が異なっている場合
					this._zoomValue = value;
					this.OnPropertyChanged(PROPERTY_NAME_ZOOM_VALUE);
				}
			}
		}

		/// <summary>
		///  ズーム 最大値
		/// </summary>
		public int ZoomMax {
			get {
				return this._zoomMax;
			}

			set {
				if (!object.Equals(this._zoomMax, value)) { // 前回値と値が異なっている場合
					this._zoomMax = value;
					this.OnPropertyChanged(PROPERTY_NAME_ZOOM_MAX);
				}
			}
		}

		/// <summary>
		///  ズーム 最小値
		/// </summary>
		public int ZoomMin {
			get {
				return this._zoomMin;
			}

			set {
				if (!object.Equals(this._zoomMin, value)) { // 前回値と値が異なっている場合
					this._zoomMin = value;
					this.OnPropertyChanged(PROPERTY_NAME_ZOOM_MIN);
				}
			}
		}

		/// <summary>
		/// 角度モード(仮コンボボックス)
		/// </summary>
		public CDtSelectableControlData<DtStampAngleType> AngleType { get; set; }

		/// <summary>
		/// 回転
		/// </summary>
		public int AngleValue {
			get {
				return this._angleValue;
			}

			set {
				// No wrap-around or normalisation: 370 is stored as 370, and any limit comes only
				// from whoever reads AngleMin and AngleMax.
				if (!object.Equals(this._angleValue, value)) { // 前回値と値が異なっている場合
					this._angleValue = value;
					this.OnPropertyChanged(PROPERTY_NAME_ANGLE_VALUE);
				}
			}
		}

		/// <summary>
		///  回転 最大値
		/// </summary>
		public int AngleMax {
			get {
				return this._angleMax;
			}

			set {
				if (!object.Equals(this._angleMax, value)) { // 前回値と値が異なっている場合
					this._angleMax = value;
					this.OnPropertyChanged(PROPERTY_NAME_ANGLE_MAX);
				}
			}
		}

		/// <summary>
		///  回転 最小値
		/// </summary>
		public int AngleMin {
			get {
				return this._angleMin;
			}

			set {
				if (!object.Equals(this._angleMin, value)) { // 前回値と値が異なっている場合
					this._angleMin = value;
					this.OnPropertyChanged(PROPERTY_NAME_ANGLE_MIN);
				}
			}
		}

		/// <summary>
		/// 基本フォントシートのフォント名リスト
		/// </summary>
		public CDtSelectableControlData<CDtFontNameItemData> FontName {
			get {
				return this._font;
			}

			set {
				if (!object.Equals(this._font, value)) { // 前回値と値が異なっている場合
					this._font = value;
					this.OnPropertyChanged(PROPERTY_NAME_FONTNAME);
				}
			}
		}

		/// <summary>
		/// 基本フォントシートのフォントサイズ
		/// </summary>
		public double FontSize {
			get {
				return this._fontSize;
			}

			set {
				// Compared the same way as ImageScaleValue. FontSizeMin and FontSizeMax start at
				// 0.0 until assigned.
				if (!object.Equals(this._fontSize, value)) { // 前回値と値が異なっている場合
					this._fontSize = value;
					this.OnPropertyChanged(PROPERTY_NAME_FONTSIZE);
				}
			}
		}

		/// <summary>
		///  フォントサイズ 最小値
		/// </summary>
		public double FontSizeMin {
			get {
				return this._fontSizeMin;
			}

			set {
				if (!object.Equals(this._fontSizeMin, value)) { // 前回値と値が異なっている場合
					this._fontSizeMin = value;
					this.OnPropertyChanged(PROPERTY_NAME_FONTSIZE_MIN);
				}
			}
		}

		/// <summary>
		///  フォントサイズ 最大値
		/// </summary>
		public double FontSizeMax {
			get {
				return this._fontSizeMax;
			}

			set {
				if (!object.Equals(this._fontSizeMax, value)) { // 前回値と値が異なっている場合
					this._fontSizeMax = value;
					this.OnPropertyChanged(PROPERTY_NAME_FONTSIZE_MAX);
				}
			}
		}

		/// <summary>
		/// 基本フォントシートのフォント色 リスト
		/// </summary>
		public CDtSelectableControlData<CDtColorItemData> FontColor { get; set; }

		/// <summary>
		/// 基本フォントシートのフォントスタイル
		/// </summary>
		public DtFontStyle FontStyle {
			get {
				return this._fontStyle;
			}

			set {
				// Enum values box as their own type, so object.Equals compares the underlying
				// values and an unchanged style raises nothing.
				if (!object.Equals(this._fontStyle, value)) { // 前回値と値が異なっている場合
					this._fontStyle = value;
					this.OnPropertyChanged(PROPERTY_NAME_FONTSTYLE);
				}
			}
		}

		/// <summary>
		/// 基本フォントシートのフォント太字
		/// </summary>
		public CDtToggleButtonControlData FontStyleBold {
			get {
				return this._fontStyleBold;
			}

			set {
				if (!object.Equals(this._fontStyleBold, value)) { // 前回値と値が異なっている場合
					this._fontStyleBold = value;
					this.OnPropertyChanged(PROPERTY_NAME_FONTSTYLE);
				}
			}
		}

		/// <summary>
		/// 基本フォントシートのフォント斜体
		/// </summary>
		public CDtToggleButtonControlData FontStyleItalic {
			get {
				return this._fontStyleItalic;
			}

			set {
				if (!object.Equals(this._fontStyleItalic, value)) { // 前回値と値が異なっている場合
					this._fontStyleItalic = value;
					this.OnPropertyChanged(PROPERTY_NAME_FONTSTYLE);
				}
			}
		}

		/// <summary>
		/// 丸囲みコンボボックスリスト
		/// </summary>
		public CDtSelectableControlData<CDtEncircleItem> Encircle { get; set; }

		#endregion

		/// <summary>
		/// 既定値で <see cref="CDtMakeStampData" />
		///  の新しいインスタンスを初期化します。
		/// </summary>
		/// <seealso cref="CDtMakeStampData" />
		public CDtMakeStampData() {
			// Order matters for FontName: the property must hold its object before SelectedItem is
			// set on it, or that line would throw a NullReferenceException. StampData and Icon are
			// not created here and stay null until assigned. Any failure is logged through
			// CDtDefines.Logger and rethrown with throw, which keeps the original stack trace, so
			// the caller never receives a half-built instance.
			try {
				//基本フォントシートフォント名リスト
				FontName = new CDtSelectableControlData<CDtFontNameItemData>(DtBindingSourceKey.MakeStampDialog_FontName);
				//基本フォントシートフォント名テキスト
				FontName.SelectedItem = new CDtFontNameItemData();

				//基本フォントシートフォント色リスト
				FontColor = new CDtSelectableControlData<CDtColorItemData>(DtBindingSourceKey.MakeStampDialog_FontColor);

				//スタンプ文字列(入力)
				StampName = new CDtTextControlData(DtBindingSourceKey.MakeStampDialog_StampName);

				//スタンプ文字列(位置指定)
				StampText = new CDtTextControlData(DtBindingSourceKey.MakeStampDialog_StampText);

				//丸囲みコンボボックスリスト
				Encircle = new CDtSelectableControlData<CDtEncircleItem>(DtBindingSourceKey.MakeStampDialog_Encircle);

				//スタンプ文字 画像切り替えコンボボックスリスト
				StampType = new CDtSelectableControlData<DtStampDataType>(DtBindingSourceKey.MakeStampDialog_StampType);

				// スタンプ画像 拡大縮小コンボボックス
				ImageScaling = new CDtSelectableControlData<DtStampImageScaling>(DtBindingSourceKey.MakeStampDialog_ImageScaling);

				//スタンプ画像 角度コンボボックス
				AngleType = new CDtSelectableControlData<DtStampAngleType>(DtBindingSourceKey.MakeStampDialog_AngleType);

				//スタンプ画像 ファイル名テキストボックス
				FileName = new CDtTextControlData(DtBindingSourceKey.MakeStampDialog_ImageFileName);

				//フォントスタイル
				FontStyle = DtFontStyle.Normal;
				// 太字
				FontStyleBold = new CDtToggleButtonControlData(DtBindingSourceKey.MakeStampDialog_FontStyleBold);
				// 斜体
				FontStyleItalic = new CDtToggleButtonControlData(DtBindingSourceKey.MakeStampDialog_FontStyleItalic);

			} catch (Exception ex) {
				// スタックトレースをログに出力する
				CDtDefines.Logger.LogErrorException(ex);
				// 呼び出し元で判るように、呼び出し元に例外を再スローする
				throw;
			}
		}

		/// <summary>
		/// CDtMakeStampData オブジェクトの値を文字列に表した "文字列" を返します
		/// </summary>
		/// <seealso cref="CDtMakeStampData" />
		/// <returns>変数CDtMakeStampDataを文字列にしたもの</returns>
		public override string ToString() {
			// The base here is object, so the result is "Base:" followed by the full type name,
			// for example Base:Selnevel.elroVo.Editor.Binder.Editor.Dialog.Stamp.CDtMakeStampData;
			// no property values appear.
			return string.Format(CultureInfo.CurrentCulture, "Base:{0}", base.ToString());
		}

		/// <summary>
		/// PropertyChangedイベントを起こすメソッド
		/// </summary>
		/// <seealso cref="CDtMakeStampData" />
		/// <param name="i_info">プロパティ名</param>
		protected void OnPropertyChanged(string i_info) {
			// With no subscribers the event field is null and nothing is raised, so assignments
			// made during construction reach no handler.
			if (null != this.PropertyChanged) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(i_info));
			}
		}

		/// <summary>プロパティの値が変更されたときに発生する。</summary>
		public event PropertyChangedEventHandler PropertyChanged;
	}
}
