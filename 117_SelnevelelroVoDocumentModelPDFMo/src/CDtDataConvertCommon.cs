/*
 * Static helpers that translate values between WPF and the CPDFL wrapper side. They convert Win32
 * COLORREF integers to and from WPF colors and brushes, Transparency to and from Opacity (each is
 * one minus the other), and 96-dpi device pixels to and from 72-dpi points. They also adjust crop
 * boxes, measure text and text-stamp sizes through a TextBox and FormattedText, compute the square
 * size of round multi-line stamps from diagonals, collect annotation text, and create and remove
 * random temporary folders. Many methods log any exception through CDtDefines.LOGGER and then
 * rethrow it, so callers still see the failure. ClearTemporaryFolder removes the folder that
 * MakeTemporaryFolder returns, and then its parent if that is left empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon {

	/// <summary>
	/// 各種情報変換クラス
	/// </summary>
	public static class CDtDataConvertCommon {
		#region 定数定義.
		// ボーダーラインの最小長[pt].(1mm)
		/// <summary>
		/// minimum of the border line length
		/// </summary>
		public const double MIN_BORDER_LENGTH = 2.8346456692913384;

		// Transparency の下限値
		/// <summary>
		/// minimum of transparency
		/// </summary>
		public const double MIN_TRANSPARENCY = 0.0;
		// Transparency の上限値
		/// <summary>
		/// maximum of transparency
		/// </summary>
		public const double MAX_TRANSPARENCY = 1.0;

		// Opacity の下限値
		/// <summary>
		/// minimum of opacity
		/// </summary>
		public const double MIN_OPACITY = 0.0;

		// Opacity の上限値
		/// <summary>
		/// maximum of opacity
		/// </summary>
		public const double MAX_OPACITY = 1.0;

		/// <summary>
		/// 解像度依存の基準値
		/// </summary>
		internal const double DEVPIXEL_BASEVALUE = 96.0;

		/// <summary>
		/// ポイント解像度の基準値
		/// </summary>
		internal const double PT_BASEVALUE = 72.0;

		/// <summary>
		/// アプリケーションフォルダ名
		/// </summary>
		private const string APP_FOLDER_NAME = "Annotation";

		/// <summary>
		/// 一時フォルダ名
		/// </summary>
		private const string TEMP_FOLDER_NAME = "PDFModel";
		#endregion

		#region - ! PUBLIC !-
		#region - Cpdfl -
		#region - RGB -
		/// <summary>
		/// logical colorから RGB-Colorに変換する。
		/// </summary>
		/// <param name="i_color">logical color</param>
		/// <returns>int型の変換後のwin32カラーリファレンス値</returns>
		public static int ConvertToRGBColor(SolidColorBrush i_color) {
			// A null brush throws ArgumentNullException, which the catch logs and rethrows, so the
			// initial 0 is never returned for bad input.
			int rgbColor = 0x00;
			try {
				if (i_color == null) {
					throw new ArgumentNullException("i_color");
				}
				// The brush Opacity and the color alpha are dropped; only RGB is packed, e.g. pure
				// red (255,0,0) becomes 0x0000FF.
				rgbColor = ConvertToRGB(i_color.Color);
			}
			catch (Exception exception) {
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			return rgbColor;
		}

		/// <summary>
		/// 背景色から CPDFLの透明度（Transparency）に変換する。
		/// </summary>
		/// <param name="i_color">SolidColorBrush</param>
		/// <returns>変換された透明度</returns>
		public static double ConvertToTransparency(SolidColorBrush i_color) {
			double res = 0.0;
			try {
				if (i_color == null) {
					throw new ArgumentNullException("i_color");
				}
				// Colors.Transparent is #00FFFFFF, so only that exact value counts as fully
				// transparent; another color with zero alpha falls through to the Opacity path.
				if (i_color.Color == Colors.Transparent) {
					res = MAX_TRANSPARENCY;
				}
				else {
					// For any other color the transparency comes from the brush Opacity alone,
					// e.g. Opacity 0.25 gives 0.75; the color's own alpha is not used.
					res = ConvertToTransparency(i_color.Opacity);
				}
			}
			catch (Exception exception) {
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			return res;
		}

		/// <summary>
		/// WPFの Opacity値を CPDFLの Transparencyに変換する。
		/// </summary>
		/// <param name="i_opacity">WPFの Opacity値</param>
		/// <returns>CpdflのTransparancy値</returns>
		public static double ConvertToTransparency(double i_opacity) {
			// No clamping is done, so an opacity outside 0..1 gives a transparency outside it,
			// e.g. 1.2 gives -0.2.
			return MAX_OPACITY - i_opacity;
		}

		/// <summary>
		/// CPDFLの Transparencyを WPFの Opacity値に変換する。
		/// </summary>
		/// <param name="i_transparency">CpdflのTransparancy値</param>
		/// <returns>WPFの Opacity値</returns>
		public static double ConvertToOpacity(double i_transparency) {
			// This is the exact inverse of ConvertToTransparency(double), so a round trip returns
			// the input apart from floating-point rounding.
			return MAX_OPACITY - i_transparency;
		}

		/// <summary>
		/// win32形式カラーリファレンスを WPFのSolidColorBrushに変換する。
		/// </summary>
		/// <param name="i_rgbColor">win32形式のカラーリファレンス値</param>
		/// <param name="i_transparency">透過度</param>
		/// <returns>変換後SolidColorBrush</returns>
		public static SolidColorBrush ConvertToSolidColorBrush(int i_rgbColor, double i_transparency) {
			SolidColorBrush res = null;
			try {
				// A transparency of 1.0 or more gives a Transparent brush and ignores the color;
				// below that the brush is opaque, so 0.5 still yields a fully opaque brush.
				if (MAX_TRANSPARENCY <= i_transparency) {
					res = new SolidColorBrush(Colors.Transparent);
				}
				else {
					// No Opacity is set on this brush, so partial transparency is not carried over
					// here (compare ConvertToTextSolidColorBrush).
					res = new SolidColorBrush(ConvertToColor(i_rgbColor));
				}
			}
			catch (Exception exception) {
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			return res;
		}

		/// <summary>
		/// win32形式カラーリファレンスを WPFのSolidColorBrushに変換する。
		/// 透過度は Opacityとして設定します
		/// </summary>
		/// <param name="i_rgbColor">win32形式のカラーリファレンス値</param>
		/// <param name="i_transparency">透過度</param>
		/// <returns>変換後SolidColorBrush</returns>
		public static SolidColorBrush ConvertToTextSolidColorBrush(int i_rgbColor, double i_transparency) {
			// Here the color is always kept and the transparency becomes Opacity, e.g.
			// transparency 0.3 gives Opacity 0.7, and 1.0 gives an invisible brush that keeps its
			// color.
			return new SolidColorBrush(ConvertToColor(i_rgbColor)) { Opacity = ConvertToOpacity(i_transparency) };
		}

		/// <summary>
		/// win32形式カラーリファレンスを .netのSystem.Windows.Media.Colorに変換する。
		/// </summary>
		/// <param name="i_rgbColor">win32形式のカラーリファレンス値(ガンマ補正なし)</param>
		/// <returns>変換後のColor</returns>
		public static Color ConvertToColor(int i_rgbColor) {
			// The low byte is red, the next is green and the third is blue; bits above 24 are
			// ignored. For example, 0x00336699 gives R=0x99, G=0x66 and B=0x33.
			byte red = Convert.ToByte(0xFF & i_rgbColor, CultureInfo.InvariantCulture);
			// Shift binds tighter than &, so this is 0xFF & (i_rgbColor >> 8); the mask keeps each
			// value in 0..255, so Convert.ToByte cannot overflow.
			byte green = Convert.ToByte(0xFF & i_rgbColor >> 8, CultureInfo.InvariantCulture);
			byte blue = Convert.ToByte(0xFF & i_rgbColor >> 16, CultureInfo.InvariantCulture);
			return Color.FromRgb(red, green, blue);
		}

		/// <summary>
		/// System.Windows.Media.Colorから win32形式カラーリファレンスに変換する。
		/// </summary>
		/// <param name="i_color">WPFの色</param>
		/// <returns>int型の変換後のwin32カラーリファレンス</returns>
		public static int ConvertToRGB(Color i_color) {
			// This is the inverse of ConvertToColor: the result is always in 0..0xFFFFFF and alpha
			// is discarded.
			return ((i_color.B << 16) | (i_color.G << 8) | i_color.R);
		}
		#endregion
		#region Font
		/// <summary>
		/// WPFのFontFamilyからCpdflのFont名を取得する
		/// </summary>
		/// <param name="i_fontFamily">Font設定</param>
		/// <returns>Win32 フォント名</returns>
		public static string ConvertToWin32FontName(FontFamily i_fontFamily) {
			// A null family, or one with no typefaces, returns an empty string instead of
			// throwing.
			string fontName = string.Empty;
			try {
				if (i_fontFamily != null) {
					CDtTextPropertySettings otherSettings = new CDtTextPropertySettings();
					ICollection<Typeface> typefaces = i_fontFamily.GetTypefaces();
					if (typefaces != null && 0 < typefaces.Count) {
						// Only the first typeface in enumeration order is used;
						// CDtTextPropertySettings maps it to the name returned through
						// MatchingFontName.
						otherSettings.SetWpfTypeFace(typefaces.ElementAt(0));
						fontName = otherSettings.MatchingFontName;
					}
				}
			}
			catch (Exception exception) {
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			return fontName;
		}
		#endregion

		#region - CropBox -
		/// <summary>
		/// 表示上のCropBox左上座標移動を、PDF表示データ上で有効となるようにCropBoxの値を変換する
		/// </summary>
		/// <param name="i_yAxisOffset">表示上のCropBox左上Y座標移動量</param>
		/// <param name="i_cropBoxArea">PDFファイルから取得したCropBox領域情報</param>
		/// <returns>変換後のCropBox領域情報</returns>
		public static Rect GetModifiedPDFCropBoxArea(double i_yAxisOffset, Rect i_cropBoxArea) {
			// Left, Width and Height pass through and only Top moves, by twice the offset; e.g.
			// Top 100 with offset 10 gives 120. An empty Rect has negative-infinity size, which
			// the Rect constructor rejects, so that exception is logged and rethrown.
			Rect modifiedCropBoxArea = Rect.Empty;
			try {
				// setter変換処理でY座標移動すると、表示上のCropBoxは、
				// 左上 = (CropBox.Top + 2 * yAxisOffset,CropBox.Left)、サイズ=(CropBox.Height, CropBox.Width)
				// となるため、
				// このPDFCropBox値を登録して、Open時には、表示上の位置に戻るように再変換して
				// (CropBox.Left, CropBox.Top - 2*yAxisOffset)
				modifiedCropBoxArea = new Rect(
					i_cropBoxArea.Left,
					i_cropBoxArea.Top + (2 * i_yAxisOffset),
					i_cropBoxArea.Width,
					i_cropBoxArea.Height);
			}
			catch (Exception exception) {
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			return modifiedCropBoxArea;
		}
		#endregion
		#endregion

		#region - TextPos public -
		/// <summary>
		/// テキスト描画位置のオフセット値を取得する
		/// </summary>
		/// <param name="i_leftTop">Left Top位置</param>
		/// <param name="i_rightBottom">Right Bottom位置</param>
		/// <param name="i_viewportWidth">viewport幅</param>
		/// <param name="i_viewportHeight">viewport高さ</param>
		/// <returns>
		/// オフセット値
		/// <para>X,Yには  左上座標から移動したオフセット値が返る</para>
		/// </returns>
		public static Point GetTextWriteOffset(Point i_leftTop, Point i_rightBottom, double i_viewportWidth, double i_viewportHeight) {
			// Each offset stays 0 unless the text is larger than the viewport in that axis.
			Point offsetPoint = new Point(0, 0);
			double textWidth = i_rightBottom.X - i_leftTop.X;
			double textHeight = i_rightBottom.Y - i_leftTop.Y;
			// Half of the excess centres the text, e.g. text 120 wide in a 100-wide viewport gives
			// X = 10.
			if (i_viewportWidth < textWidth) {
				//幅調整
				// 左上の座標移動
				offsetPoint.X = (textWidth - i_viewportWidth) / 2;
			}
			// Height is handled the same way, e.g. text 50 high in a 40-high viewport gives Y = 5.
			if (i_viewportHeight < textHeight) {
				//テキストの高さ以下ならオフセット不要
				offsetPoint.Y = (textHeight - i_viewportHeight) / 2;
			}
			return offsetPoint;
		}

		/// <summary>
		/// スタンプ　縦書き描画位置取得
		/// </summary>
		/// <param name="i_textHeight">テキスト高さ</param>
		/// <param name="i_renderAreaTop">描画先Metafileの左上位置</param>
		/// <param name="i_renderAreaHeight">描画先Metafile高さ</param>
		/// <returns>描画先Top位置</returns>
		public static double GetStampVerticalWritePosition(double i_textHeight, double i_renderAreaTop, double i_renderAreaHeight) {
			double rectTop = 0;
			// Shorter text is centred, e.g. top 10, area 100 and text 40 give 40; text as tall as
			// the area or taller starts at the top and runs past the bottom.
			if (i_textHeight < i_renderAreaHeight) {
				//上下均等になるようにオフセット
				rectTop = i_renderAreaTop + ((i_renderAreaHeight - i_textHeight) / 2);
			}
			else {
				rectTop = i_renderAreaTop;
			}
			return rectTop;
		}
		#endregion

		#region - Convert unit -
		/// <summary>
		/// デバイス依存ピクセル（96 dpi）からポイントに変換する
		/// <para>point(x) = pixcel(x) * 72 / 96</para>
		/// </summary>
		/// <param name="i_pxValue">デバイス依存ピクセル（96 dpi）単位の値</param>
		/// <returns>ポイント単位の値</returns>
		public static double ConvertDevPixelToPoint(double i_pxValue) {
			// The factor is 72/96 = 0.75, so 96 px becomes 72 pt.
			return i_pxValue * PT_BASEVALUE / DEVPIXEL_BASEVALUE;
		}

		/// <summary>
		/// ポイントからデバイス依存ピクセル（96 dpi）に変換する
		/// <para>pixcel(x) = point(x) * 96 / 72</para>
		/// </summary>
		/// <param name="i_ptValue">ポイント単位の値</param>
		/// <returns>デバイス依存ピクセル（96 dpi）単位の値</returns>
		public static double ConvertPointToDevPixel(double i_ptValue) {
			// The factor is 96/72 (4/3), so 72 pt becomes 96 px.
			return i_ptValue * DEVPIXEL_BASEVALUE / PT_BASEVALUE;
		}
		#endregion

		/// <summary>
		/// 注釈文字列を抽出します
		/// </summary>
		/// <param name="i_annotationInfoList">抽出対象の注釈リスト</param>
		/// <returns>注釈文字列リスト</returns>
		public static StringCollection ExtractAnnotationText(IList<CDtAbstractAnnotationInfo> i_annotationInfoList) {
			// A null list throws; an empty list returns an empty collection.
			if (i_annotationInfoList == null) {
				throw new ArgumentNullException("i_annotationInfoList");
			}
			StringCollection messageList = new StringCollection();
			foreach (CDtAbstractAnnotationInfo info in i_annotationInfoList) {
				// Body text is chosen by AppAnnotationType, and the matching info subclass
				// supplies it.
				switch (info.AppAnnotationType) {
					case AnnotationTypes.TextBox:
					case AnnotationTypes.Text:
						//フリーテキスト（テキスト枠）
						CDtFreeTextAnnotationInfo textBox = info as CDtFreeTextAnnotationInfo;
						messageList.Add(textBox.RichTextData.Text);
						break;
					case AnnotationTypes.DateStamp:
					case AnnotationTypes.TextStampV310:
					case AnnotationTypes.HorizontalTextStampV410:
					case AnnotationTypes.VerticalTextStampV410:
					case AnnotationTypes.TextStamp:
						//スタンプ（文字、日付）
						CDtStampAnnotationInfo textStamp = info as CDtStampAnnotationInfo;
						// A stamp adds one entry for each text block, in list order, so one stamp
						// can add several strings.
						if (textStamp != null) {
							foreach (CDtPDFTextStampBlockInfo blockInfo in textStamp.PDFTextStampInfo.BlockTextInfoList) {
								messageList.Add(blockInfo.Text);
							}
						}
						break;
					case AnnotationTypes.TextMemo:
						//Memo
						CDtCalloutAnnotationInfo textMemo = info as CDtCalloutAnnotationInfo;
						messageList.Add(textMemo.RichTextData.Text);
						break;
					case AnnotationTypes.StickyNoteL:
					case AnnotationTypes.StickyNoteM:
					case AnnotationTypes.Ink:
					case AnnotationTypes.Polyline:
					case AnnotationTypes.Polygon:
					// These types, and any unlisted type, add nothing for their body, but their
					// popup text is still collected below.
					default:
						break;
				}
				// Popup text is added after the body text for every annotation type that has a
				// popup, so one annotation can produce more than one entry.
				if (info.PopupInfo != null) {
					messageList.Add(info.PopupInfo.RichTextData.Text);
				}
			}
			return messageList;
		}

		/// <summary>
		/// ポイント="{X=583.2 Y=825.6 Width=7920 Height=11232}" 解像度を
		/// デバイス依存ピクセル（96 dpi="{X=777.6 Y=1100.8 Width=10560 Height=14976}" に変換した Rectを取得する
		/// </summary>
		/// <param name="i_pageAreaPt">変換するRect</param>
		/// <returns>変換されたRect</returns>
		public static Rect GetPageAreaPx(Rect i_pageAreaPt) {
			// 拡大率を求める
			Rect areaPx = new Rect() {
				X = i_pageAreaPt.X * DEVPIXEL_BASEVALUE / PT_BASEVALUE,
				Y = i_pageAreaPt.Y * DEVPIXEL_BASEVALUE / PT_BASEVALUE,
				Width = i_pageAreaPt.Width * DEVPIXEL_BASEVALUE / PT_BASEVALUE,
				Height = i_pageAreaPt.Height * DEVPIXEL_BASEVALUE / PT_BASEVALUE
			};
			// X, Y, Width and Height are each scaled by 96/72, e.g. a width of 7920 pt becomes
			// 10560 px; nothing is logged here.
			return areaPx;
		}

		/// <summary>
		/// 一時ディレクトリを作成する
		/// </summary>
		/// <returns>作成したディレクトリのパス</returns>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
		public static string MakeTemporaryFolder() {
			//呼出しごとに異なるランダムな名前のTempフォルダを作成する。
			string appRootPath = CIwAppEnvironment.GetLocalTempPath(TEMP_FOLDER_NAME);
			// The root comes from the local temp path under the PDFModel name via
			// CDtTemporaryFolderCreater and is created if it does not exist yet.
			appRootPath = CDtTemporaryFolderCreater.Create(appRootPath, string.Empty);
			DirectoryInfo rootInfo = new DirectoryInfo(appRootPath);
			if (!rootInfo.Exists) {
				Directory.CreateDirectory(rootInfo.FullName);
			}
			string path;
			// Names are redrawn until one names no existing directory, so each call returns a
			// folder that did not exist before the call.
			using (RNGCryptoServiceProvider randomProvider = new RNGCryptoServiceProvider()) {
				byte[] randomBytes = new byte[3];	//3バイトの乱数を得る
				bool isContinue;
				do {
					isContinue = false;
					// Three non-zero random bytes are formatted by BitConverter.ToString as
					// hyphen-joined hex pairs, e.g. "1A-2B-3C", which gives 255^3 possible names.
					randomProvider.GetNonZeroBytes(randomBytes);
					string randomString = BitConverter.ToString(randomBytes);
					path = Path.Combine(appRootPath, randomString);
					DirectoryInfo directoryInfo = new DirectoryInfo(path);
					if (directoryInfo.Exists) {
						isContinue = true;
					}
				} while (isContinue);
			}
			// The chosen folder is created only after the loop ends, and its path is returned to
			// the caller.
			DirectoryInfo pathInfo = new DirectoryInfo(path);
			if (!pathInfo.Exists) {
				Directory.CreateDirectory(pathInfo.FullName);
			}
			return path;
		}

		/// <summary>
		/// 注釈データを描画用に変換する
		/// </summary>
		/// <param name="msAnnotation">入力 注釈データ</param>
		/// <param name="mediaBoxArea">PDFファイルから取得したMediaBox領域情報</param>
		/// <param name="cropBoxArea">PDFファイルから取得したCropBox領域情報</param>
		/// <param name="szTempFolder">一時フォルダ</param>
		/// <param name="cConvertData">注釈変換クラス</param>
		/// <returns>注釈データ</returns>
		public static string ConvertAnnotationDataToString(MemoryStream msAnnotation, Rect mediaBoxArea, Rect cropBoxArea, string szTempFolder, CDtConvertDrawData cConvertData) {
			// A null converter throws; a null stream then returns null without touching the
			// converter.
			if (cConvertData == null) {
				throw new ArgumentNullException("cConvertData");
			}
			if (msAnnotation == null) {
				return (null);
			}

			string str_Anno;
			// The image save path and input stream are set on the converter before Convert, so any
			// images it writes go into the given temporary folder.
			cConvertData.ImageSavePath = szTempFolder;
			cConvertData.DrawData = msAnnotation;
			str_Anno = cConvertData.Convert();

			// A second pass maps the converted string's positions using the page's MediaBox and
			// CropBox, and only that result is returned.
			string strPageDat = cConvertData.ConvertAnnotationPosition(
				str_Anno,
				mediaBoxArea,
				cropBoxArea);

			str_Anno = null;
			return strPageDat;
		}
		/// <summary>
		/// 注釈データをメモリストリームに変換
		/// </summary>
		/// <param name="szAnnotation">入力 注釈XML文字列</param>
		/// <returns>注釈データ</returns>
		public static MemoryStream ConvertAnnotationDataToMemoeyStream(string szAnnotation) {
			MemoryStream msAnnotation = null;
			// A null string returns null and no draw data is built.
			if (szAnnotation == null) {
				return (msAnnotation);
			}
			CDtSaveDrawData cSaveDrawData = new CDtSaveDrawData();
			// The arguments 0, null and null are passed unchanged to MakeDrawData.
			msAnnotation = cSaveDrawData.MakeDrawData(0, szAnnotation, null, null);
			return (msAnnotation);
		}

		/// <summary>
		/// テンポラリフォルダのクリーンナップを実行する
		/// </summary>
		/// <param name="szTempFolder">一時フォルダ</param>
		public static void ClearTemporaryFolder(string szTempFolder) {
			// A null or empty path does nothing.
			if (!string.IsNullOrEmpty(szTempFolder)) {
				//対象ディレクトリにファイルが無かったら削除。
				//さらにその親ディレクトリに何もなかったら削除。
				DirectoryInfo targetInfo = new DirectoryInfo(szTempFolder);
				// Only files are counted, so a folder that holds only subfolders passes this
				// check, and DirectoryInfo.Delete() then throws IOException because it does not
				// delete recursively.
				if (targetInfo.GetFiles().Length == 0) {
					targetInfo.Delete();	//自分を削除
					// The parent is removed only when it has no files or folders left, which
					// undoes the two-level layout built by MakeTemporaryFolder.
					if (targetInfo.Parent.GetFileSystemInfos().Length == 0) {
						targetInfo.Parent.Delete();	//自分の親を削除
					}
				}
			}
		}

		/// <summary>
		/// 文字スタンプの枠線の太さを取得する
		/// </summary>
		/// <param name="i_stampBoxType">枠のタイプ</param>
		/// <param name="i_ptFontSize">文字サイズ</param>
		/// <returns>文字スタンプの枠線の太さ (デバイス依存ピクセル値)</returns>
		public static double GetTextStampThickness(StampBoxTypes i_stampBoxType, double i_ptFontSize) {
			double thickness = 0.0;
			//枠なしの場合は、枠線の太さは0
			if (i_stampBoxType != StampBoxTypes.None) {
				// The thickness is the font size divided by 15, at least 1 pt, and is returned in
				// pixels; e.g. 30 pt gives 2 pt, about 2.67 px, and 9 pt gives 1 pt, about 1.33
				// px. StampBoxTypes.None gives 0.
				thickness = Math.Max((i_ptFontSize / 15.0), 1.0);
			}
			return ConvertPointToDevPixel(thickness);
		}

		/// <summary>
		/// 文字スタンプのサイズを取得する
		/// </summary>
		/// <param name="i_stampBoxType">枠のタイプ</param>
		/// <param name="i_cultureInfo">国際化対応情報 </param>
		/// <param name="i_ptFontSize">文字サイズ</param>
		/// <param name="i_fontFamily">フォント名</param>
		/// <param name="i_fontWeight">フォントの太さ</param>
		/// <param name="i_fontStyle">フォントの字体</param>
		/// <param name="i_fontStrech">フォントの書体</param>
		/// <param name="i_textDecorations">テキストの修飾</param>
		/// <param name="i_text">算出対象文字列</param>
		/// <param name="i_foregroundColor">描画属性</param>
		/// <param name="i_borderPattern">枠線の線種</param>
		/// <param name="i_borderThickness">枠線の太さ(デバイス依存px値)</param>
		/// <returns>文字スタンプのサイズ(デバイス依存ピクセル値)</returns>
		public static Size GetTextStampSize(StampBoxTypes i_stampBoxType, CultureInfo i_cultureInfo, double i_ptFontSize,
			 FontFamily i_fontFamily, FontWeight i_fontWeight, FontStyle i_fontStyle, FontStretch i_fontStrech, TextDecorationCollection i_textDecorations,
			 string i_text, Brush i_foregroundColor, DoubleCollection i_borderPattern, Thickness i_borderThickness) {
			Size textSize = Size.Empty;

			//テキスト枠線の太さを算出。枠なしの場合は0。枠ありは文字サイズの1/15（最小1pt）
			double thickness = i_borderThickness.Left;
			// The incoming border thickness does not affect the result; the thickness is
			// recomputed from the box type and font size with the same rule as
			// GetTextStampThickness.
			thickness = 0.0;
			if (i_stampBoxType != StampBoxTypes.None) {
				thickness = Math.Max((i_ptFontSize / 15.0), 1.0);
			}
			double thicknessDevPixel = ConvertPointToDevPixel(thickness);

			// The text is measured with that thickness applied evenly on all four sides.
			textSize = GetTextSize(i_cultureInfo, i_ptFontSize,
				i_fontFamily, i_fontWeight, i_fontStyle, i_fontStrech, i_textDecorations,
				i_text, i_foregroundColor, i_borderPattern, new Thickness(thicknessDevPixel));
			//枠が「Round」の場合、正方系では収まらないので、再計算(デバイス依存ピクセル値のまま)
			if (i_stampBoxType == StampBoxTypes.Round) {
				// A round frame needs a square whose side is the text diagonal so the box fits
				// inside the circle, e.g. 30×40 becomes 50×50.
				double length = Math.Sqrt(textSize.Width * textSize.Width + textSize.Height * textSize.Height);
				textSize.Height = length;
				textSize.Width = length;
			}
			return textSize;
		}

		/// <summary>
		/// 文字スタンプに表示される文字列のサイズを取得する
		/// </summary>
		/// <param name="i_cultureInfo">国際化対応情報 </param>
		/// <param name="i_ptFontSize">文字サイズ</param>
		/// <param name="i_fontFamily">フォント名</param>
		/// <param name="i_fontWeight">フォントの太さ</param>
		/// <param name="i_fontStyle">フォントの字体</param>
		/// <param name="i_fontStrech">フォントの書体</param>
		/// <param name="i_textDecorations">テキストの修飾</param>
		/// <param name="i_text">算出対象文字列</param>
		/// <param name="i_foregroundColor">描画属性</param>
		/// <param name="i_borderPattern">枠線の線種</param>
		/// <param name="i_borderThickness">枠線の太さ(デバイス依存px値)</param>
		/// <returns>文字列のサイズ(デバイス依存ピクセル値)</returns>
		public static Size GetTextSize(CultureInfo i_cultureInfo, double i_ptFontSize,
			 FontFamily i_fontFamily, FontWeight i_fontWeight, FontStyle i_fontStyle, FontStretch i_fontStrech, TextDecorationCollection i_textDecorations,
			 string i_text, Brush i_foregroundColor, DoubleCollection i_borderPattern, Thickness i_borderThickness) {
			Size size = Size.Empty;

			// A measuring TextBox is built from the font settings, and its size is read by
			// GetTextSize(TextBox).
			TextBox textBox = CDtPDFModelCommon.GetCalculateTextBox(i_cultureInfo, i_ptFontSize, i_fontFamily, i_fontWeight, i_fontStyle, i_fontStrech, i_textDecorations, i_text
				, i_foregroundColor, i_borderPattern, i_borderThickness.Left);

			size = GetTextSize(textBox);

			return size;
		}

		/// <summary>
		/// TextBoxからサイズを取得する（ストローク部分は含まない）
		/// </summary>
		/// <param name="i_textbox">測定対象のテキストボックス</param>
		/// <returns>サイズ</returns>
		public static Size GetTextSize(TextBox i_textbox) {
			Size res = Size.Empty;
			if (i_textbox == null) {
				throw new ArgumentNullException("i_textbox");
			}

			// 枠線の幅を確保
			double width = Math.Max(i_textbox.ActualWidth - i_textbox.ViewportWidth, i_textbox.BorderThickness.Left + i_textbox.BorderThickness.Right);
			double height = Math.Max(i_textbox.ActualHeight - i_textbox.ViewportHeight, i_textbox.BorderThickness.Top + i_textbox.BorderThickness.Bottom);
			res = new Size(width, height);

			// 空文字は中身サイズを乗せて終了
			if (string.IsNullOrEmpty(i_textbox.Text)) {
				// Empty text uses the TextBox's own extent instead of measuring a FormattedText.
				res.Width += i_textbox.ExtentWidth;
				res.Height += i_textbox.ExtentHeight;
			}
			else {
				// 描画パフォーマンス向上のため、WPFAnnotationModelRenderer.MeasureTextStamp、CDtPDFModelCommon.MeasureTextBox、移動文字列作成に使っているものをコピー
				double fontSize = i_textbox.FontSize;
				FlowDirection flowDirection = i_textbox.FlowDirection;
				Typeface typeface = new Typeface(i_textbox.FontFamily, i_textbox.FontStyle, i_textbox.FontWeight, i_textbox.FontStretch);
				// The text is remeasured with FormattedText using the box's font, language, flow
				// direction and decorations; the width includes trailing whitespace.
				FormattedText text = new FormattedText(i_textbox.Text, new CultureInfo(i_textbox.Language.IetfLanguageTag), flowDirection, typeface, fontSize, i_textbox.Foreground);
				text.SetTextDecorations(i_textbox.TextDecorations);

				// 一部文字はフォントサイズの大きさも画像で割り当てが必要
				// toimgで切れないように画像で余白を作る
				// 目に見えないオーバーハングの算出 Height、OverhangAfter、Extentから
				res.Width += text.WidthIncludingTrailingWhitespace;
				res.Height += text.Height;

				// The overhang is the larger of (Extent − Height − OverhangAfter) and
				// OverhangAfter, then doubled, e.g. Height 20, Extent 24 and OverhangAfter 1 give
				// 3, adding 6.
				double overHang = Math.Max(text.Extent - text.Height - text.OverhangAfter, text.OverhangAfter);
				if (0 < overHang) {
					res.Height += overHang * 2;	//前後どちらかにしか足りてない可能性があるため
				}

				// 左側にあるマイナス値を打ち消す
				if (text.OverhangLeading < 0) {
					// A negative leading overhang means ink reaches past the left edge; twice its
					// size is added, e.g. −1.5 adds 3.
					res.Width += (Math.Abs(text.OverhangLeading) * 2);
				}

				// 右にあるマイナス値を打ち消す
				if (text.OverhangTrailing < 0) {
					// A negative trailing overhang is handled the same way on the right side.
					res.Width += (Math.Abs(text.OverhangTrailing) * 2);
				}
			}
			return res;
		}

		#region MultiLine Text Stamp functions -

		/// <summary>
		/// 文字スタンプの計算結果を取得する
		/// </summary>
		/// <param name="i_sizing">文字スタンプのサイズ自動伸縮</param>
		/// <param name="i_textStampInfoArgs">文字スタンプの描画情報</param>
		/// <returns>文字スタンプの描画結果情報</returns>
		public static CDtTextStampInfo CalculationTextStampInfo(DtTextStampSizings i_sizing, CDtTextStampInfoArgs i_textStampInfoArgs) {
			// This delegates unchanged to CDtTextStampLayoutIF, which chooses the layout for the
			// given sizing mode.
			return CDtTextStampLayoutIF.CalculationTextStampInfo(i_sizing, i_textStampInfoArgs);

		}

		/// <summary>
		/// 文字認識部の　フォント設定によって縦書き文字スタンプで該当の文字列が表示できるかを判定します
		/// </summary>
		/// <param name="i_text">判定対象文字列</param>
		/// <param name="i_fontSize">判定対象文字列 文字サイズ</param>
		/// <param name="i_fontName">フォント名</param>
		/// <param name="i_isBold">Bold設定</param>
		/// <param name="i_isItalic">Italic設定</param>
		/// <param name="i_defaultFontName">認識できないフォント設定に使用するフォント名</param>
		/// <returns>判定結果（表示できる場合 True）</returns>
		public static bool CanCreateVerticalText(string i_text, double i_fontSize, string i_fontName, bool i_isBold, bool i_isItalic, string i_defaultFontName) {
			// This delegates unchanged to CDtTextStampLayoutIF; the default font name is used for
			// font settings that are not recognised.
			return CDtTextStampLayoutIF.CanCreateVerticalText(i_text, i_fontSize, i_fontName, i_isBold, i_isItalic, i_defaultFontName);
		}

		/// <summary>
		/// ラウンドのタイプで、最小サイズを満たすサイズを取得する
		/// </summary>
		/// <param name="i_upperTextSize">上部文字列のサイズ</param>
		/// <param name="i_middleTextSize">中部文字列のサイズ</param>
		/// <param name="i_lowerTextSize">下部文字列のサイズ</param>
		/// <param name="i_lineThickness">枠線の太さ</param>
		/// <param name="i_minimumSize">スタンプの最小サイズ</param>
		/// <returns>最小サイズを満たす縦横サイズ</returns>
		public static Size GetMultiTextRoundStampSize(Size i_upperTextSize, Size i_middleTextSize, Size i_lowerTextSize, double i_lineThickness, Size i_minimumSize) {
			Size output = Size.Empty;

			//引数のテキスト矩形のうち、対角線の最大値を算出
			//実際の描画では「枠線＋前後マージン＋左右マージン」の矩形を、
			//描画領域の対角に置くので、ここでそれぞれにマージン（枠線の太さ×２）を足す
			//なお、EMPTYの矩形は除外する
			Size minimumSize = i_minimumSize;
			// An empty minimum counts as 0×0, so it still contributes the diagonal of the frame
			// margins alone.
			if (i_minimumSize.IsEmpty) {
				minimumSize = new Size(0.0, 0.0);
			}

			double circleLength = 0.0;
			// Each non-empty size gets twice the line thickness on width and height, and
			// circleLength keeps the largest diagonal, e.g. 30×40 with thickness 5 gives 40×50,
			// about 64.03.
			foreach (Size size in new Size[] { minimumSize, i_upperTextSize, i_middleTextSize, i_lowerTextSize }) {
				if (!size.IsEmpty) {
					double diagonal = getDiagonal((size.Width + (i_lineThickness * 2.0)), (size.Height + (i_lineThickness * 2.0)));
					circleLength = Math.Max(circleLength, diagonal);
				}
			}
			//中部が存在する場合、前後の余白を含めない高さの和の分は確保する
			if (!i_middleTextSize.IsEmpty) {
				// With a middle line, the side is at least four times the middle line's height.
				circleLength = Math.Max(circleLength, (i_middleTextSize.Height * 4.0));
			}

			//円の最低ラインを元にした直径を求める
			//まずサイズの確認
			double baseLine = circleLength;
			bool caseDoubleLine = false;
			bool caseMiddleLine = false;
			Size targetSize = Size.Empty;
			// With both an upper and a lower line, the one with the longer diagonal is used as the
			// target (the upper line on a tie).
			if (!i_upperTextSize.IsEmpty && !i_lowerTextSize.IsEmpty) {
				//上下がテキストあり　直径を左右する対角線の長さが短い方（高さを勘案）をとる
				double upperDiagonal = getDiagonal(i_upperTextSize.Width, i_upperTextSize.Height);
				double lowerDiagonal = getDiagonal(i_lowerTextSize.Width, i_lowerTextSize.Height);
				if (lowerDiagonal <= upperDiagonal) {
					targetSize = i_upperTextSize;
				}
				else {
					targetSize = i_lowerTextSize;
				}
				// An empty middle line selects the two-line formula; otherwise the three-line
				// formula is used.
				if (i_middleTextSize.IsEmpty) {
					caseDoubleLine = true;
				}
				else {
					caseMiddleLine = true;
				}
			}
			else if (!i_upperTextSize.IsEmpty && !i_middleTextSize.IsEmpty && i_lowerTextSize.IsEmpty) {
				//上部と中部がある
				targetSize = i_upperTextSize;
				// With only an upper and a middle line, or only a middle and a lower line, the
				// three-line formula is also used.
				caseMiddleLine = true;
			}
			else if (i_upperTextSize.IsEmpty && !i_middleTextSize.IsEmpty && !i_lowerTextSize.IsEmpty) {
				targetSize = i_lowerTextSize;
				caseMiddleLine = true;
			}
			// If neither case applies (one line, only a middle line, or no text), diameter stays 0
			// and is raised to baseLine, which still equals circleLength, so the result side is
			// twice circleLength.
			double diameter = 0.0;
			double boxLength = 0.0;
			//１行もテキストがない場合は処理なしでそのままの値
			if (caseMiddleLine) {
				//上部＋中部＋下部(３行)				
				boxLength = targetSize.Width + (i_lineThickness * 2.0);
				double boxHeight = targetSize.Height + (i_lineThickness * 2.0);
				// With box width w and height h this is d = (h + √(4h² + 3w²)) / 3, e.g. w = 40
				// and h = 20 give (20 + 80) / 3 ≈ 33.33.
				diameter = (boxHeight + Math.Sqrt((4.0 * boxHeight * boxHeight) + (3 * boxLength * boxLength))) / 3.0;
				baseLine = i_middleTextSize.Height +	//中部のテキストの高さ
								Math.Max(i_upperTextSize.Height, i_lowerTextSize.Height) +	//上部と下部の高さを多い方に合わせた高さ
								(i_lineThickness * 4);	//枠線×中下上の枠線×「箱×３＊枠×２」
			}
			else if (caseDoubleLine) {
				//上下の２行
				boxLength = targetSize.Width + (i_lineThickness * 2.0);
				double boxHeight = targetSize.Height + (i_lineThickness * 2.0);
				// The two-line formula is d = (2h + √(64h² + 60w²)) / 15, e.g. h = 10 and w = 20
				// give (20 + √30400) / 15 ≈ 12.96.
				diameter = (boxHeight * 2.0 + Math.Sqrt((64.0 * boxHeight * boxHeight) + (60.0 * boxLength * boxLength))) / 15.0;
				baseLine = i_upperTextSize.Height + i_lowerTextSize.Height + (i_lineThickness * 4);// （(枠線＋文字に対する余白）＊２(文字による高さ)＋枠線(上下))
			}
			//中心を円周に含める必要がないパターンのために計算値を補正する
			if (diameter < baseLine) {
				diameter = baseLine;
			}
			// The side is twice the diameter, but never less than circleLength; the result is
			// always square.
			double length = diameter * 2; // 通常は半径だが２を直線にするため
			Size tmp = new Size { Height = Math.Max(length, circleLength), Width = Math.Max(length, circleLength) };
			output = tmp;

			return output;
		}
		#endregion

		/// <summary>
		/// フォント情報を取得する
		/// </summary>
		/// <param name="i_cpdflFontName">CPDFL フォント名</param>
		/// <param name="i_isBold">太さ</param>
		/// <param name="i_isItalic">斜体 </param>
		/// <returns>フォント情報</returns>
		public static Typeface GetTypeface(string i_cpdflFontName, bool i_isBold, bool i_isItalic) {
			// The font name, bold and italic are set on CDtTextPropertySettings, which supplies
			// the family, style, weight and stretch.
			CDtTextPropertySettings setting = new CDtTextPropertySettings();
			setting.FontName = i_cpdflFontName;
			setting.IsBold = i_isBold;
			setting.IsItalic = i_isItalic;
			return new Typeface(setting.FontFamily, setting.FontStyle, setting.FontWeight, setting.FontStretch);

		}
		#endregion

		#region - ! PRIVATE !-

		#region - Sub functions for stamp attribute editor-
		#region - Size for stamp attribute editor-
		/// <summary>
		/// 斜辺の長さ(diagonal)を求める
		/// <para>√(Width^2 + Height^2)</para>
		/// </summary>
		/// <param name="i_width">幅</param>
		/// <param name="i_height">高さ</param>
		/// <returns>diagonal(対角線)</returns>
		private static double getDiagonal(double i_width, double i_height) {
			// This is the Pythagorean length, e.g. 3 and 4 give 5.
			return Math.Sqrt(Math.Pow(i_width, 2.0) + Math.Pow(i_height, 2.0));
		}
		#endregion
		#endregion
		#endregion
	}
}
