/*
 * Builds an electronic seal stamp from seal settings, either written to an image file at a given
 * path or returned as a DrawingVisual. Both entry points take the same path:
 * setSignatureTextPattern decides which of the upper text, date and body text appear and in which
 * slot, getCalcSignatureSize resolves the font and measures each string to get the whole stamp
 * size, and the filled pattern info goes to CDtMakeSignaturePattern for drawing. Font sizes in the
 * seal settings are points, while measuring and drawing use 96-per-inch device-independent pixels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
	/// <summary>
	/// 電子印影をTiff形式のイメージファイルで生成する
	/// </summary>
	internal static class CDtSignatureLogoCreator
	{
		#region メソッド

		#region 定数/列挙
		/// <summary>
		/// クラス名
		/// </summary>
		private const string CLASS_NAME = "CDtSignatureLogoCreator";
		#endregion 定数/列挙
		#region 公開メソッド
		/// <summary>
		/// イメジファイルを生成する
		/// </summary>
		/// <param name="i_szLogoSetFileName">生成するイメジファイル名</param>
		/// <param name="i_esealData">使用する電子印影情報</param>
		/// <param name="i_callerMethod">呼出し元メソッド</param>
		internal static void MakeSignatureLogoImage(string i_szLogoSetFileName, CDtESealData i_esealData, MethodBase i_callerMethod)
		{
			// The end log entry sits in finally, so it is written even when building the stamp
			// throws.
			try {
				// Only the file name part of the target path is logged; i_callerMethod and
				// i_esealData are dereferenced here, so both must be non-null.
				CDtDefines.LOGGER.LogFunctionStart("CDtSignatureLogoCreator.MakeSignatureLogoImage", "caller " + i_callerMethod.Name + "(***\\{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9})"
				                                   , Path.GetFileName(i_szLogoSetFileName)
				                                   , i_esealData.FontFamilyString
				                                   , i_esealData.Win32FontFamilyString
				                                   , i_esealData.FontStyle
				                                   , i_esealData.FontWeight
				                                   , i_esealData.FontStretch
				                                   , i_esealData.FontSize
				                                   , i_esealData.Foreground
				                                   , i_esealData.Text
				                                   , i_esealData.DateData
				                                  );
				// This instance is replaced through the out parameter on the next call; the
				// strings start empty so a part that is switched off stays empty for the size
				// calculation.
				CDtSignaturePatternInfo signatureData = new CDtSignaturePatternInfo();
				string szUpperText = string.Empty;
				string szDate = string.Empty;
				string szText = string.Empty;
				setSignatureTextPattern(i_esealData, out signatureData, ref szUpperText, ref szDate, ref szText);

				double ptFontSize;
				FontStretch Stretch;
				FontWeight Weight;
				FontStyle Style;
				Size calcESealSize;
				getCalcSignatureSize(i_esealData, szUpperText, szDate, szText, out Stretch, out Weight, out Style, out ptFontSize, out calcESealSize);
				// Points to pixels: 72 pt is one inch is 96 px, so a 12 pt seal font becomes 16
				// px.
				double pxFontSize = ptFontSize / 72.0 * 96;
				signatureData.StampTextSize = pxFontSize;
				signatureData.StampBrush = i_esealData.Foreground;
				signatureData.Weight = Weight;
				signatureData.Style = Style;
				signatureData.Stretch = Stretch;
				// The measured outer stamp size; unlike the visual path, this path also sets the
				// target file name.
				signatureData.PutternSize = calcESealSize;
				signatureData.LogoTiffFileName = i_szLogoSetFileName;
				signatureData.TextCultureInfo = CultureInfo.CurrentCulture.Name;
				signatureData.TextFontFamily = i_esealData.FontFamily;
				CDtMakeSignaturePattern.MakeSignatureLogoImage(signatureData);
			} finally {
				CDtDefines.LOGGER.LogFunctionEnd("CDtSignatureLogoCreator.MakeSignatureLogoImage", null);
			}
		}
		/// <summary>
		/// 視覚情報を生成する
		/// </summary>
		/// <param name="i_esealData">使用する電子印影情報</param>
		/// <param name="i_callerMethod">呼出し元メソッド</param>
		/// <returns>描画視覚情報</returns>
		internal static DrawingVisual MakeSignatureLogoVisual(CDtESealData i_esealData, MethodBase i_callerMethod)
		{
			// Stays null if anything throws, and the end log records whatever value was assigned.
			DrawingVisual retLogoVisual = null;
			try {
				CDtDefines.LOGGER.LogFunctionStart("CDtSignatureLogoCreator.MakeSignatureLogoVisual", "caller " + i_callerMethod.Name + "(***\\{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})"
				                                   , i_esealData.FontFamilyString
				                                   , i_esealData.Win32FontFamilyString
				                                   , i_esealData.FontStyle
				                                   , i_esealData.FontWeight
				                                   , i_esealData.FontStretch
				                                   , i_esealData.FontSize
				                                   , i_esealData.Foreground
				                                   , i_esealData.Text
				                                   , i_esealData.DateData
				                                  );

				CDtSignaturePatternInfo signatureData = new CDtSignaturePatternInfo();
				string szUpperText = string.Empty;
				string szDate = string.Empty;
				string szText = string.Empty;
				setSignatureTextPattern(i_esealData, out signatureData, ref szUpperText, ref szDate, ref szText);

				double ptFontSize;
				FontStretch Stretch;
				FontWeight Weight;
				FontStyle Style;
				Size calcESealSize;
				getCalcSignatureSize(i_esealData, szUpperText, szDate, szText, out Stretch, out Weight, out Style, out ptFontSize, out calcESealSize);
				double pxFontSize = ptFontSize / 72.0 * 96;
				signatureData.StampTextSize = pxFontSize;
				signatureData.TextCultureInfo = CultureInfo.CurrentCulture.Name;
				signatureData.StampBrush = i_esealData.Foreground;
				signatureData.TextFontFamily = i_esealData.FontFamily;
				signatureData.PutternSize = calcESealSize;
				signatureData.Weight = Weight;
				signatureData.Style = Style;
				signatureData.Stretch = Stretch;

				retLogoVisual = CDtMakeSignaturePattern.MakeSignatureLogoVisual(signatureData);
			} finally {
				CDtDefines.LOGGER.LogFunctionEnd("CDtSignatureLogoCreator.MakeSignatureLogoVisual", "Return = {0}", retLogoVisual);
			}
			return retLogoVisual;
		}
		#endregion 公開メソッド

		#region 非公開メソッド
		/// <summary>
		/// 電子印影の文字列化
		/// </summary>
		/// <param name="i_esealData">使用する電子印影情報</param>
		/// <param name="o_signatureData">生成する解析の結果考察結果</param>
		/// <param name="io_upperText">出力上部文字列/上部文字列wp/入力値有無</param>
		/// <param name="io_dateText">出力日付文字列/日付文字列wp/入力値有無</param>
		/// <param name="io_text">出力本文文字列/本文文字列wp/入力値有無</param>
		private static void setSignatureTextPattern(CDtESealData i_esealData, out CDtSignaturePatternInfo o_signatureData, ref string io_upperText, ref string io_dateText, ref string io_text)
		{
			// A part counts only when its flag is on and its string is non-empty; an empty string
			// switches the flag off here, and the string keeps its prior value when the flag is
			// off.
			o_signatureData = new CDtSignaturePatternInfo();
			bool isAddUpperText = i_esealData.IsAddUpperText;
			if (isAddUpperText) {
				io_upperText = i_esealData.UpperText;
				if (string.IsNullOrEmpty(io_upperText)) {
					isAddUpperText = false;
				}
			}
			bool isAddDate = i_esealData.IsAddDate;
			if (isAddDate) {
				io_dateText = i_esealData.DateData.GetDateString();
				if (string.IsNullOrEmpty(io_dateText)) {
					isAddDate = false;
				}
			}
			bool isAddText = i_esealData.IsAddText;
			if (isAddText) {
				io_text = i_esealData.Text;
				if (string.IsNullOrEmpty(io_text)) {
					isAddText = false;
				}
			}
			// With a date, the date takes the middle slot on separate lines and the other two fill
			// top and bottom when present; without a date, upper and body text together use the
			// top-middle and bottom-middle slots, and a lone one takes the middle. Example: upper
			// "A", no date, body "B" gives TopMiddle "A" and BottomMiddle "B"; with nothing
			// present no string is set.
			if (isAddDate) {
				o_signatureData.MiddleString = io_dateText;
				o_signatureData.UseSeparateLine = true;

				if (isAddUpperText) {
					o_signatureData.TopString = io_upperText;
				}
				if (isAddText) {
					o_signatureData.BottomString = io_text;
				}
			} else if (isAddUpperText && isAddText) {
				o_signatureData.TopMiddleString = io_upperText;
				o_signatureData.BottomMiddleString = io_text;
			} else if (isAddUpperText) {
				o_signatureData.MiddleString = io_upperText;
			} else if (isAddText) {
				o_signatureData.MiddleString = io_text;
			}
		}
		/// <summary>
		/// 印影全体の必要サイズの取得
		/// </summary>
		/// <param name="i_esealData">使用する電子印影情報</param>
		/// <param name="i_upperText">上部文字列</param>
		/// <param name="i_dateText">日付文字列</param>
		/// <param name="i_text">本文文字列</param>
		/// <param name="io_fontStrech">印影文字フォントストレッチ</param>
		/// <param name="io_fontWeight">印影文字フォントの太さ</param>
		/// <param name="io_fontStyle">印影文字フォントの形</param>
		/// <param name="io_fontSize72">印影文字フォントの72dpi面でのフォントサイズ</param>
		/// <param name="io_calcESealSize">計算済み領域サイズ</param>
		private static void getCalcSignatureSize(CDtESealData i_esealData, string i_upperText, string i_dateText, string i_text,
		                                         out FontStretch io_fontStrech, out FontWeight io_fontWeight, out FontStyle io_fontStyle, out double io_fontSize72, out Size io_calcESealSize)
		{
			// A set Win32 family name is passed on directly; otherwise the name is matched from
			// the first typeface of the WPF family, and a family with no typefaces leaves it
			// unmatched.
			string fontFamilyName = i_esealData.Win32FontFamilyString;
			io_fontStrech = i_esealData.FontStretch;
			CDtTextPropertySettings wpfTextPropaty = new CDtTextPropertySettings();
			if (string.IsNullOrEmpty(fontFamilyName)) {
				ICollection<Typeface> typeFaces = i_esealData.FontFamily.GetTypefaces();
				if (typeFaces != null) {
					if (0 < typeFaces.Count) {
						wpfTextPropaty.SetWpfTypeFace(typeFaces.ElementAt(0));
						fontFamilyName = wpfTextPropaty.MatchingFontName;
					}
				}
			} else {
				wpfTextPropaty.FontName = fontFamilyName;
			}
			// Style and weight are read back through the settings object's getters, and those
			// returned values are the ones used for measuring.
			wpfTextPropaty.FontStyle = i_esealData.FontStyle;
			io_fontStyle = wpfTextPropaty.FontStyle;
			wpfTextPropaty.FontWeight = i_esealData.FontWeight;
			io_fontWeight = wpfTextPropaty.FontWeight;
			io_fontStrech = i_esealData.FontStretch;

			// The font size is converted with the invariant culture; a value Convert cannot turn
			// into a double throws here.
			io_fontSize72 = Convert.ToDouble(i_esealData.FontSize, CultureInfo.InvariantCulture);

			io_calcESealSize = getCalcSignatureSize(io_fontSize72, i_esealData.FontFamily, io_fontWeight, io_fontStyle, io_fontStrech
			                          , i_esealData.ESealTextDecoration
			                          , i_upperText, i_dateText, i_text, i_esealData.Foreground
			                         );
		}
		/// <summary>
		/// 印影全体のフォントサイズとDate,Textの必要サイズの取得
		/// </summary>
		/// <param name="i_ptFontSize">印影文字の72dpi面でのフォントサイズ</param>
		/// <param name="i_fontFamily">使用するフォントのフォントファミリ情報</param>
		/// <param name="i_fontWeight">印影文字フォントの太さ登録Index</param>
		/// <param name="i_fontStyle">印影文字フォントの形登録Index</param>
		/// <param name="i_fontStrech">印影文字の横方向への拡大縮小率</param>
		/// <param name="i_stampTextDecoration">印影文字の表示形態に関する値</param>
		/// <param name="i_upperText">上部文字</param>
		/// <param name="i_date">Date</param>
		/// <param name="i_text">Text</param>
		/// <param name="i_foregroundColor">文字色</param>
		/// <returns>概算の値を算出した印影全体サイズを返します</returns>
		private static Size getCalcSignatureSize(double i_ptFontSize, FontFamily i_fontFamily, FontWeight i_fontWeight, FontStyle i_fontStyle, FontStretch i_fontStrech
		                                        , ESealTextDecorations i_stampTextDecoration, string i_upperText, string i_date, string i_text, Brush i_foregroundColor)
		{
			// The frame line width is one fifteenth of the pixel size and never under 1 px: 12 pt
			// gives 16 px and about 1.07 px, 9 pt gives 12 px and exactly 1 px.
			double pxFontSize = getPXFontSizeForRate(i_ptFontSize);
			double lineWidth = getLineWidth(pxFontSize);

			// フォントファミリー & 太さ & 飾り を作成
			Typeface typeface = new Typeface(i_fontFamily, i_fontStyle, i_fontWeight, i_fontStrech);

			// These flags are true when the string is empty, so each part is measured only when it
			// has text and otherwise stays Size.Empty.
			bool hugeTextExist = string.IsNullOrEmpty(i_upperText);
			bool dateExist = string.IsNullOrEmpty(i_date);
			bool textExist = string.IsNullOrEmpty(i_text);

			// Measuring an empty string yields the one-em square, font size by font size, which is
			// passed as a reference size for the layout.
			Size tempTextSize = getTextCalcSize(i_stampTextDecoration, string.Empty, i_foregroundColor, pxFontSize, typeface);
			Size upperSize = Size.Empty;
			Size dateSize = Size.Empty;
			Size textSize = Size.Empty;
			if (!hugeTextExist) {
				upperSize = getTextCalcSize(i_stampTextDecoration, i_upperText, i_foregroundColor, pxFontSize, typeface);
			}
			if (!dateExist) {
				dateSize = getTextCalcSize(i_stampTextDecoration, i_date, i_foregroundColor, pxFontSize, typeface);
			}
			if (!textExist) {
				textSize = getTextCalcSize(i_stampTextDecoration, i_text, i_foregroundColor, pxFontSize, typeface);
			}
			// GetMultiTextRoundStampSize combines the three part sizes, the frame line width and
			// the reference size into the stamp size.
			return CDtDataConvertCommon.GetMultiTextRoundStampSize(upperSize, dateSize, textSize, lineWidth, tempTextSize);
		}
		/// <summary>
		/// ポイント換算でのフォントサイズの算定
		/// </summary>
		/// <param name="i_ptFontSize">元のポイント指定フォントサイズ</param>
		/// <returns>96dpi面でのフォントサイズ</returns>
		private static double getPXFontSizeForRate(double i_ptFontSize)
		{
			return i_ptFontSize * 96.0 / 72.0;
		}
		/// <summary>
		/// 枠の線の太さ
		/// </summary>
		/// <param name="i_pxFontSize">DIP 96DPIのフォントサイズ</param>
		/// <returns>印の枠線の線幅をフォントサイズから安っぽい計算で踏襲した</returns>
		private static double getLineWidth(double i_pxFontSize)
		{
			return Math.Max(i_pxFontSize / 15, 1);
		}
		/// <summary>
		/// 文字列の横幅取得
		/// </summary>
		/// <param name="i_stampTextDecoration">装飾線</param>
		/// <param name="i_text">文字列原文</param>
		/// <param name="i_foregroundColor">文字色</param>
		/// <param name="i_pxFontSize">フォントサイズ</param>
		/// <param name="i_typeface">フォントに対する fontFamily, FontStyle, FontWeight, FontStretch のセット</param>
		/// <returns>概算計算のサイズ</returns>
		private static Size getTextCalcSize(ESealTextDecorations i_stampTextDecoration, string i_text, Brush i_foregroundColor, double i_pxFontSize, Typeface i_typeface)
		{
			// The one-em square is the result for null or empty text, returned without building
			// FormattedText.
			Size textSize = new Size(i_pxFontSize, i_pxFontSize);

			if (string.IsNullOrEmpty(i_text)) {
				return textSize;
			}

			FormattedText displayText;
			// Flow direction follows the current culture, so right-to-left cultures are measured
			// as they are laid out.
			if (CultureInfo.CurrentCulture.TextInfo.IsRightToLeft) {
				displayText = new FormattedText(i_text, CultureInfo.CurrentCulture, FlowDirection.RightToLeft, i_typeface, i_pxFontSize, i_foregroundColor);
			} else {
				displayText = new FormattedText(i_text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, i_typeface, i_pxFontSize, i_foregroundColor);
			}

			TextDecorationCollection textDecorationCollection = new TextDecorationCollection();
			setTextDecorationCollectionFromESealTextDecorations(textDecorationCollection, i_stampTextDecoration, MethodBase.GetCurrentMethod());
			displayText.SetTextDecorations(textDecorationCollection);

			// 描画領域の大きさを取得
			textSize.Width = displayText.WidthIncludingTrailingWhitespace;
			// A positive OverhangAfter means ink below the line box, so it is added to the height.
			textSize.Height = displayText.Height;
			if (0 < displayText.OverhangAfter) {
				textSize.Height += displayText.OverhangAfter;
			}
			// A negative leading or trailing overhang means ink past the box edge; twice its size
			// is added to the width, giving room on both sides.
			if (displayText.OverhangLeading < 0) {
				textSize.Width -= displayText.OverhangLeading * 2;
			}
			if (displayText.OverhangTrailing < 0) {
				textSize.Width -= displayText.OverhangTrailing * 2;
			}

			return textSize;
		}
		/// <summary>
		/// 公開用装飾指定に対応する描画種別クラスを設定する
		/// </summary>
		/// <param name="i_textDecoration">書込み先の描画種別情報</param>
		/// <param name="i_textDecorationsType">公開用装飾</param>
		/// <param name="i_callerMethod">呼出し元メソッド</param>
		private static void setTextDecorationCollectionFromESealTextDecorations(TextDecorationCollection i_textDecoration, ESealTextDecorations i_textDecorationsType, MethodBase i_callerMethod)
		{
			if (i_textDecoration == null) {
				i_textDecoration = new TextDecorationCollection();
			}
			// An unfrozen collection, such as the new one built in getTextCalcSize, is cleared and
			// refilled in place.
			if (!i_textDecoration.IsFrozen) {
				i_textDecoration.Clear();
				setTextDecorationCollection(i_textDecoration, i_textDecorationsType);
			} else {
				// A frozen collection cannot be modified, so this branch fills a separate
				// collection and logs entry and exit under the caller's method name; an
				// InvalidOperationException is logged, not rethrown.
				try {
                    CDtDefines.LOGGER.LogLocalFunctionStart(i_callerMethod.Name, "call SetTextDecorationCollectionFromESealTextDecorations(IsFrozen = {0})", i_textDecoration.IsFrozen);
					TextDecorationCollection TextDecoration = new TextDecorationCollection();
					setTextDecorationCollection(TextDecoration, i_textDecorationsType);
					i_textDecoration = null;
					i_textDecoration = TextDecoration;
				} catch (InvalidOperationException ex) {
					CDtDefines.LOGGER.LogErrorException(ex);
				} finally {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(i_callerMethod.Name, "");
				}
			}
		}
		/// <summary>
		/// 公開用装飾指定に対応する描画種別クラスを見るTextDecorationCollectionの参照変数に設定する
		/// </summary>
		/// <param name="i_textDecorarion">書込み先の描画種別情報</param>
		/// <param name="i_textDecorationsType">公開用装飾</param>
		private static void setTextDecorationCollection(TextDecorationCollection i_textDecorarion, ESealTextDecorations i_textDecorationsType)
		{
			// The combined value adds both underline and strikethrough; any other value, including
			// no decoration, adds nothing.
			switch (i_textDecorationsType) {
				case ESealTextDecorations.Strikethrough :
					i_textDecorarion.Add(TextDecorations.Strikethrough);
					break;
				case ESealTextDecorations.Underline :
					i_textDecorarion.Add(TextDecorations.Underline);
					break;
				case ESealTextDecorations.UnderlineStrikethrough :
					i_textDecorarion.Add(TextDecorations.Underline);
					i_textDecorarion.Add(TextDecorations.Strikethrough);
					break;
				default :
					break;
			}
		}
		#endregion 非公開メソッド
		#endregion メソッド
	}
}
