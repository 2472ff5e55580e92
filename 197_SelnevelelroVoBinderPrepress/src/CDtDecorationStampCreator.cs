/*
 * Turns text and image stamp settings into positioned page decorations. Initialize converts each
 * stamp entry into a private base record and keeps these records in the instance list. A text
 * record holds glyph items, plus an optional circle or rectangle frame, and the data needed to lay
 * the text out again. An image record holds one image item. Create then places every stored record
 * inside the bound area, first rebuilding the records at a uniform scale when the stamp area and
 * scale area differ in size. It emits one CDtDecoration per record that has items, so Initialize
 * has to run before Create has anything to return.
 */
namespace Selnevel.elroVo.Binder.Prepress
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Drawing;
	using Selnevel.iW.Common.Library.Data;
	using Selnevel.elroVo.Binder.Common;
	using Selnevel.elroVo.Binder.Text;
	using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

	/// <summary>
	/// スタンプ演出の生成機能クラス
	/// </summary>
	internal class CDtDecorationStampCreator
	{
		#region 共通定数

		/// <summary>
		/// クラス名
		/// </summary>
		private const string CLASS_NAME = "CDtDecorationStampCreator";

		/// <summary>
		/// 扇動線の太さの算出に使用する比率
		/// </summary>
		private const double ENCIRCLE_LINE_WIDTH_RATIO = 15.0;

		/// <summary>
		/// 扇動線の最小太さ
		/// </summary>
		private const int ENCIRCLE_LINE_WIDTH_MIN = 0x10000;

		#endregion

		#region フィールド

		/// <summary>
		/// スタンプ演出データ
		/// </summary>
		private List<CDtStampDecorationBaseData> m_documentStampDecorationBaseList;

		#endregion

		#region 初期化処理

		/// <summary>
		/// インスタンスの生成
		/// </summary>
		public CDtDecorationStampCreator()
		{
			// LogFunctionStart is paired with LogFunctionEnd in the finally block, so the end
			// entry is written even if construction throws.
			try {
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".CDtDecorationStampCreator");

				// The list starts empty, so a Create call made before Initialize finds no records
				// and returns null.
				this.m_documentStampDecorationBaseList = new List<CDtStampDecorationBaseData>();
			} finally {
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".CDtDecorationStampCreator");
			}
		}

		#endregion

		#region ToString()メソッドのオーバーライド

		/// <summary>
		/// 文字列への変換
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			// Only the base object's text is formatted; the stored decoration records are not part
			// of the string.
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
		}

		#endregion

		#region 初期化メソッド

		/// <summary>
		/// スタンプ演出情報生成エンジンの初期化
		/// </summary>
		/// <param name="i_stampDataList">スタンプデータリスト</param>
		/// <param name="i_decorationScale">演出の倍率</param>
		public void Initialize(IList<CDtStampData> i_stampDataList, double i_decorationScale)
		{
			const string CURRENT_FUNCTION_NAME = CLASS_NAME + ".Initialize";

			// Any failure is logged and rethrown unchanged. Because the list is cleared before the
			// loop, an entry that throws leaves only the records built before it.
			try {
				CDtDefines.LOGGER.LogFunctionStart(CURRENT_FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1}", i_stampDataList, i_decorationScale);

				// 引数の確認
				if (i_stampDataList == null) {
					// A null list is rejected before the stored records are cleared, so the
					// previous records survive this error.
					var exception = new ArgumentNullException("i_stampDataList", "無効なスタンプデータが指定されました");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// スタンプ演出情報の消去
				this.m_documentStampDecorationBaseList.Clear();

				// スタンプ演出情報の構築
				foreach (var stampData in i_stampDataList) {
					// Stays null if the text builder returns no record; such an entry is skipped
					// at the add below instead of failing.
					CDtStampDecorationBaseData documentStampDecorationBase = null;

					// スタンプの種類によって処理を分ける
					if (stampData.StampType == DtStampDataType.Text) {
						// テキストスタンプの場合

						// スタンプデータ取得
						var textStampData = stampData as CDtStampDataText;

						// 型チェック
						if (textStampData == null) {
							// StampType said Text, but the object is not a CDtStampDataText, so
							// the type tag and the runtime class disagree.
							var exception = new ArgumentException("インスタンスが不正なテキストスタンプデータが指定されました");
							CDtDefines.LOGGER.LogError("{0}", exception.Message);
							throw exception;
						}

						// スタンプ演出情報の作成
						documentStampDecorationBase = createTextStampDecorationBase(textStampData, i_decorationScale);
					} else if (stampData.StampType == DtStampDataType.Image) {
						// 画像スタンプの場合

						// スタンプデータ取得
						var imageStampData = stampData as CDtStampDataImage;

						// 型チェック
						if (imageStampData == null) {
							var exception = new ArgumentException("インスタンスが不正な画像スタンプデータが指定されました");
							CDtDefines.LOGGER.LogError("{0}", exception.Message);
							throw exception;
						}

						// スタンプ演出情報の作成
						documentStampDecorationBase = createImageStampDecorationBase(imageStampData, i_decorationScale);
					} else {
						// Any StampType other than Text or Image stops initialization here.
						var exception = new ArgumentException("種類が不明なスタンプデータが指定されました");
						CDtDefines.LOGGER.LogError("{0}", exception.Message);
						throw exception;
					}

					// スタンプ演出情報の追加
					if (documentStampDecorationBase != null) {
						// Records are added in input order, and Create emits decorations in that
						// same order.
						this.m_documentStampDecorationBaseList.Add(documentStampDecorationBase);
					}
				}

			} catch (Exception e) {
				CDtDefines.LOGGER.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.LOGGER.LogFunctionEnd(CURRENT_FUNCTION_NAME);
			}
		}

		#endregion

		#region スタンプ演出情報出力メソッド

		/// <summary>
		/// スタンプ演出情報リストの生成
		/// </summary>
		/// <param name="i_stampArea">スタンプ領域</param>
		/// <param name="i_scaleArea">演出の拡縮領域</param>
		/// <param name="i_boundArea">演出の境界領域</param>
		/// <param name="i_clippingArea">演出のクリッピング領域</param>
		/// <returns>ドキュメントスタンプ演出</returns>
		public IList<CDtDecoration> Create(CDtPdfRectangle i_stampArea, CDtPdfRectangle i_scaleArea, CDtPdfRectangle i_boundArea, CDtPdfRectangle i_clippingArea)
		{
			const string CURRENT_FUNCTION_NAME = CLASS_NAME + ".Create";
			var paramCreate = default(List<CDtDecoration>);

			try {
				CDtDefines.LOGGER.LogFunctionStart(CURRENT_FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_stampArea, i_scaleArea, i_boundArea, i_clippingArea);

				// 引数の確認
				if (i_stampArea == null) {
					var exception = new ArgumentNullException("i_stampArea", "nullが指定されました");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (i_boundArea == null) {
					var exception = new ArgumentNullException("i_boundArea", "nullが指定されました");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (i_clippingArea == null) {
					var exception = new ArgumentNullException("i_clippingArea", "nullが指定されました");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// With no stored records, paramCreate stays null, so the caller gets null rather
				// than an empty list.
				if (this.m_documentStampDecorationBaseList.Count > 0) {
					// 拡縮情報の作成
					var documentDecorationBaseList = this.m_documentStampDecorationBaseList;

					// When the width and height both match, the stored records are used as they
					// are and no rebuild happens.
					if (i_stampArea.Width != i_scaleArea.Width || i_stampArea.Height != i_scaleArea.Height) {
						// スタンプの作成情報が拡縮領域の寸法と異なる場合

						// 拡縮領域とスタンプの作成情報の寸法から拡縮比を算出する
						var horizontalScaling = (double)i_scaleArea.Width / i_stampArea.Width;
						var verticalScaling = (double)i_scaleArea.Height / i_stampArea.Height;
						// Using the smaller ratio for both axes keeps the aspect ratio and fits
						// the scale area: stamp 200×100 and scale area 100×80 give 0.5 and 0.8, so
						// 0.5 is used. The rebuild makes new records and leaves the stored ones
						// untouched, so a later Create starts again from the initialized size.
						var scaling = Math.Min(horizontalScaling, verticalScaling);

						// 演出情報をスタンプの拡縮比に合わせて作成しなおす
						documentDecorationBaseList = rebuildStampDecorationBaseData(this.m_documentStampDecorationBaseList, scaling);
					}

					// 前処理情報の設定
					paramCreate = new List<CDtDecoration>();

					// Iterates the rebuilt records when a rebuild happened, otherwise the stored
					// ones.
					foreach (var documentDecorationBase in documentDecorationBaseList) {
						// Records with no items produce no decoration. For the others, the drawing
						// area is computed in bound-area coordinates and then shifted by the bound
						// area's bottom-left corner minus the stamp area's. For example, a bound
						// left of 500 and a stamp left of 100 move the area right by 400.
						if (documentDecorationBase.DecorationItems.Count > 0) {
							// 演出配置領域の作成
							var decorationDrawingArea = getDecorationDrawingArea(documentDecorationBase, i_boundArea);

							// 描画基点の作成
							var drawingOrigin = checked(new Point(i_boundArea.Left - i_stampArea.Left, i_boundArea.Bottom - i_stampArea.Bottom));

							// スタンプ演出の作成
							var decoration = new CDtDecoration();
							// Text maps to the text stamp kind and Image to the image stamp kind.
							decoration.Kind = getDecorationKind(documentDecorationBase.StampDataType);
							// For the diagonal angle types the angle comes from the stamp area's
							// size, not from the scale or bound area.
							decoration.Angle = getStampAngle(documentDecorationBase, i_stampArea.Width, i_stampArea.Height);

							// checked で OverflowException にならないことをチェック済み。
							decoration.DrawingPoint = checked(new Point(decorationDrawingArea.Left + drawingOrigin.X, decorationDrawingArea.Bottom + drawingOrigin.Y));
							// This is the drawing area's size, which for fit-to-area images has
							// already been stretched or shrunk to the bound area.
							decoration.DrawingSize = new Size(decorationDrawingArea.Width, decorationDrawingArea.Height);
							// The same clipping rectangle is copied into every decoration built by
							// this call.
							decoration.ClippingPoint = new Point(i_clippingArea.Left, i_clippingArea.Bottom);
							decoration.ClippingSize = new Size(i_clippingArea.Width, i_clippingArea.Height);
							// The identifier is carried over from the stamp data through the base
							// record.
							decoration.Id = documentDecorationBase.Id;

							// 装飾アイテム追加
							foreach (var lpDocumentDecorationItem in documentDecorationBase.DecorationItems) {
								// Item positions were built from a (0,0) origin, so they are local
								// to the drawing area set above.
								decoration.AddDecorationItem(lpDocumentDecorationItem);
							}

							// スタンプ演出の追加
							paramCreate.Add(decoration);
						}
					}
				}
			} catch (Exception e) {
				// Clearing the result before rethrowing makes the finally block log null instead
				// of a half-built list.
				paramCreate = null;
				CDtDefines.LOGGER.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.LOGGER.LogFunctionEnd(CURRENT_FUNCTION_NAME, "Return = {0}", paramCreate);
			}

			return paramCreate;
		}

		#region スタンプ土台データ作成メソッド

		/// <summary>
		/// テキストスタンプ演出情報の作成
		/// </summary>
		/// <param name="i_textStampData">テキストスタンプデータ</param>
		/// <param name="i_decorationScale">演出の倍率</param>
		/// <returns>演出情報</returns>
		private static CDtStampDecorationBaseData createTextStampDecorationBase(CDtStampDataText i_textStampData, double i_decorationScale)
		{
			// The font size is multiplied by the decoration scale first: 20 × 1.5 = 30. That
			// scaled font is used both for the items and for the rebuild data, so a later rebuild
			// multiplies from 30, not 20.
			const string CURRENT_FUNCTION_NAME = CLASS_NAME + ".createTextStampDecorationBase";
			var paramCreate = default(CDtStampDecorationBaseData);

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(CURRENT_FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1}", i_textStampData, i_decorationScale);

				// フォント情報の作成
				var fontSettings = new CDtFontSettings(
					i_textStampData.FontName,
					i_textStampData.FontSize * i_decorationScale,
					i_textStampData.FontColor,
					i_textStampData.FontStyle);

				// スタンプ情報の作成
				var stampDecorationItems = createTextStampDecorationItems(i_textStampData.Text, fontSettings, i_textStampData.EncircleType, i_textStampData.Transparent);

				// スタンプ情報の取得成功チェック
				if (stampDecorationItems != null) {
					// 返却用スタンプ演出情報の作成
					paramCreate = new CDtStampDecorationBaseData();
					// A record is made only when the item builder returned a list; otherwise null
					// is returned and Initialize skips the stamp.
					paramCreate.StampDataType = DtStampDataType.Text;
					paramCreate.MoveX = i_textStampData.PositionX;
					paramCreate.MoveY = i_textStampData.PositionY;
					paramCreate.AngleType = i_textStampData.AngleType;
					paramCreate.Angle = i_textStampData.Angle;
					paramCreate.Id = i_textStampData.Id;
					// RebuildData keeps the text, frame type, transparency and scaled font. This
					// lets rebuildStampDecorationBaseData lay the text out again at another size
					// instead of stretching the existing items.
					paramCreate.RebuildData = new CDtStampDecorationBaseData.CDtRebuildData(i_textStampData.Transparent, i_textStampData.Text, fontSettings, i_textStampData.EncircleType);
					paramCreate.DecorationItems = new List<CDtDecorationItem>();

					// Items are copied into a new list, so the record does not share the builder's
					// list instance.
					foreach (var lpStampDecorationItem in stampDecorationItems) {
						paramCreate.DecorationItems.Add(lpStampDecorationItem);
					}
				}

			} catch (Exception e) {
				CDtDefines.LOGGER.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(CURRENT_FUNCTION_NAME, "Return = {0}", paramCreate);
			}

			return paramCreate;
		}

		/// <summary>
		/// テキストスタンプ演出アイテム情報リストの作成
		/// </summary>
		/// <param name="i_text">スタンプ文字列</param>
		/// <param name="i_fontSettings">フォント情報</param>
		/// <param name="i_encircleType">扇動線の種類</param>
		/// <param name="i_transparent">透明度</param>
		/// <returns>演出情報</returns>
		private static IList<CDtDecorationItem> createTextStampDecorationItems(string i_text, CDtFontSettings i_fontSettings, DtStampEncircleType i_encircleType, int i_transparent)
		{
			// Lays out the glyphs, sizes a circle or rectangle frame around their bounding box,
			// and moves the glyphs so they sit inside that frame. The result lists the text items
			// first, followed by at most one frame item.
			const string CURRENT_FUNCTION_NAME = CLASS_NAME + ".createTextStampDecorationItems";
			var paramCreate = default(List<CDtDecorationItem>);

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(CURRENT_FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_text, i_fontSettings, i_encircleType, i_transparent);

				// テキスト情報リストの作成
				var createTextItemDecoration = createDecorationItemText(i_text, i_fontSettings, i_transparent);

				// 文字列矩形の取得
				var textOuterArea = CDtDecorationItemText.AlignmentTextItems(createTextItemDecoration, false);

				// 演出位置調整情報の作成
				var adjustingTargetRectangle = textOuterArea;

				// スタンプ作成演出情報リスト作成成功チェック
				if (createTextItemDecoration != null) {
					// 扇動線と演出位置調整情報の作成
					CDtDecorationItemCircle encircle = null;
					CDtDecorationItemRectangle rectangle = null;
					var adjustingPoint = new Point(0, 0);

					if (i_encircleType == DtStampEncircleType.Circle) {
						// The line width scales with font size: size 30 gives 30 / 15 = 2.0 before
						// DoubleToFixed, and the result is never below ENCIRCLE_LINE_WIDTH_MIN.
						var lineWidth = Math.Max(ENCIRCLE_LINE_WIDTH_MIN, CIwTypeConverter.DoubleToFixed(i_fontSettings.Size / ENCIRCLE_LINE_WIDTH_RATIO));
						encircle = createDecorationItemCircle(adjustingTargetRectangle, lineWidth, i_fontSettings.Color, i_transparent);
						// Centers the text in the circle by splitting the spare width and height
						// evenly: a circle of size 70 and text of width 30 give an offset of 20.
						adjustingPoint.X = checked(encircle.ItemSize.Width - adjustingTargetRectangle.Width) / 2;
						adjustingPoint.Y = checked(encircle.ItemSize.Height - adjustingTargetRectangle.Height) / 2;
					} else if (i_encircleType == DtStampEncircleType.Rectangle) {
						var lineWidth = Math.Max(ENCIRCLE_LINE_WIDTH_MIN, CIwTypeConverter.DoubleToFixed(i_fontSettings.Size / ENCIRCLE_LINE_WIDTH_RATIO));
						rectangle = createDecorationItemRectangle(adjustingTargetRectangle, lineWidth, i_fontSettings.Color, i_transparent);
						// The text is moved in by one line width on each axis, matching the line
						// width that createDecorationItemRectangle adds on each side.
						adjustingPoint.X = rectangle.LineWidth;
						adjustingPoint.Y = rectangle.LineWidth;
					}

					// With no frame, the offset stays (0,0) and the glyph positions are left as
					// laid out.
					if (adjustingPoint.X != 0 || adjustingPoint.Y != 0) {
						// 演出位置調整情報が0でない場合は文字列情報を調整して扇動線の中に表示されるようにする
						// checked で OverflowException にならないことをチェック済み。
						foreach (CDtDecorationItemText lpText in createTextItemDecoration) {
							// Each glyph item is moved in place, so the item objects from
							// createDecorationItemText now carry the shifted positions.
							lpText.ItemPoint = new Point(checked(lpText.ItemPoint.X + adjustingPoint.X), checked(lpText.ItemPoint.Y + adjustingPoint.Y));
						}
					}

					// 前処理情報の設定
					paramCreate = new List<CDtDecorationItem>();

					// 文字列アイテム追加
					foreach (CDtDecorationItem lpDecorationText in createTextItemDecoration) {
						// Text items go in first, and the circle or rectangle frame follows.
						paramCreate.Add(lpDecorationText);
					}

					// 扇動線アイテム追加
					if (encircle != null) {
						paramCreate.Add(encircle);
					}

					// 四角形アイテム追加
					if (rectangle != null) {
						paramCreate.Add(rectangle);
					}
				}
			} catch (Exception e) {
				CDtDefines.LOGGER.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(CURRENT_FUNCTION_NAME, "Return = {0}", paramCreate);
			}

			return paramCreate;
		}

		/// <summary>
		/// 画像スタンプ演出情報の作成
		/// </summary>
		/// <param name="i_imageStampData">画像スタンプデータ</param>
		/// <param name="i_decorationScale">演出の倍率</param>
		/// <returns>演出情報</returns>
		private static CDtStampDecorationBaseData createImageStampDecorationBase(CDtStampDataImage i_imageStampData, double i_decorationScale)
		{
			// Chooses a scaling mode and factor from ImageScaling, converts the pixel size to
			// points, and builds a record holding one image item at (0,0).
			const string CURRENT_FUNCTION_NAME = CLASS_NAME + ".createImageStampDecorationBase";
			var paramCreate = default(CDtStampDecorationBaseData);

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(CURRENT_FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1}", i_imageStampData, i_decorationScale);

				// 画像のスケーリングタイプの作成
				var scalingMode = DtDecorationItemImageScaling.None;

				// 演出サイズの倍率
				double scaling = 0;

				// スケーリングタイプと倍率の作成
				if (i_imageStampData.ImageScaling == DtStampImageScaling.FitPaper) {
					// FitPaper ignores the decoration scale: the factor is 1 and the mode is
					// FitInternal, and getDecorationDrawingArea later fits the item to the bound
					// area.
					scalingMode = DtDecorationItemImageScaling.FitInternal;
					scaling = 1;
				} else if (i_imageStampData.ImageScaling == DtStampImageScaling.Original) {
					// Original keeps the natural size times the decoration scale, with the scaling
					// mode left at None.
					scaling = 1 * i_decorationScale;
				} else if (i_imageStampData.ImageScaling == DtStampImageScaling.Free) {
					// Free is a percentage: 150 with a decoration scale of 2 gives 3.0.
					scaling = (i_imageStampData.Zoom / 100.0) * i_decorationScale;
				} else {
					// Any other ImageScaling value is rejected.
					var exception = new ArgumentException("イメージの拡縮設定が不正なスタンプデータが指定されました");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// 画像の読み込み
				i_imageStampData.LoadImage();

				// 画像の物理サイズの算出
				var imageWidth = i_imageStampData.ImageWidth / i_imageStampData.ImageHorizontalResolution * 72.0;
				var imageHeight = i_imageStampData.ImageHeight / i_imageStampData.ImageVerticalResolution * 72.0;

				// 描画用画像サイズの作成
				var drawingImageSize = new Size(
					CIwTypeConverter.DoubleToFixed(imageWidth * scaling),
					CIwTypeConverter.DoubleToFixed(imageHeight * scaling));

				// スタンプ情報の作成
				var decorationItemImage = new CDtDecorationItemImage();
				// The item sits at the local origin; its page position comes from the drawing area
				// computed in Create.
				decorationItemImage.ItemPoint = new Point(0, 0);
				decorationItemImage.ItemSize = new Size(drawingImageSize.Width, drawingImageSize.Height);
				decorationItemImage.Transparent = i_imageStampData.Transparent;
				decorationItemImage.DecorationImage = i_imageStampData.ImageData;
				// The mode travels with the item, and getDecorationDrawingArea and
				// rebuildStampDecorationBaseData both read it back from here.
				decorationItemImage.ScalingMode = scalingMode;

				// 返却用スタンプ演出情報の作成
				paramCreate = new CDtStampDecorationBaseData();
				paramCreate.DecorationItems = new List<CDtDecorationItem>();
				paramCreate.MoveX = i_imageStampData.PositionX;
				paramCreate.MoveY = i_imageStampData.PositionY;
				// Images get a fixed Angle of 0, and AngleType and RebuildData are left unset.
				// getDecorationDrawingArea checks the stamp type before it reads RebuildData.
				paramCreate.Angle = 0;
				paramCreate.StampDataType = DtStampDataType.Image;
				paramCreate.Id = i_imageStampData.Id;

				// スタンプ演出情報を返却用スタンプ演出情報に追加
				paramCreate.DecorationItems.Add(decorationItemImage);
			} catch (Exception e) {
				CDtDefines.LOGGER.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(CURRENT_FUNCTION_NAME, "Return = {0}", paramCreate);
			}

			return paramCreate;
		}

		#endregion

		/// <summary>
		/// 扇動線と文字列領域の外接円の直径を算出する
		/// </summary>
		/// <param name="i_insideRectangleSize">扇動線と文字列領域</param>
		/// <returns>輪の直径</returns>
		private static int getOuterCircleDiameter(Size i_insideRectangleSize)
		{
			// Returns the rectangle's diagonal, which is the diameter of the circle through its
			// four corners. A width of 3 and a height of 4 in FixedToDouble units give 5 before
			// conversion back.
			const string CURRENT_FUNCTION_NAME = CLASS_NAME + ".getOuterCircleDiameter";
			var paramCreate = 0;

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(CURRENT_FUNCTION_NAME, "Argument1 = {0}", i_insideRectangleSize);

				// 矩形の外接円を求める
				var wrded = CIwTypeConverter.FixedToDouble(i_insideRectangleSize.Width);
				var hrded = CIwTypeConverter.FixedToDouble(i_insideRectangleSize.Height);
				var frdr = Math.Sqrt((wrded * wrded) + (hrded * hrded));

				// 返却パラメータに代入
				paramCreate = CIwTypeConverter.DoubleToFixed(frdr);
			} catch (Exception e) {
				CDtDefines.LOGGER.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(CURRENT_FUNCTION_NAME, "Return = {0}", paramCreate);
			}

			return paramCreate;
		}

		/// <summary>
		/// 演出アイテム用テキスト情報を作成する
		/// </summary>
		/// <param name="i_text">文字列</param>
		/// <param name="i_fontSettings">フォント情報</param>
		/// <param name="i_transparent">透明度</param>
		/// <returns>演出アイテム用テキスト情報リスト</returns>
		private static List<CDtDecorationItem> createDecorationItemText(string i_text, CDtFontSettings i_fontSettings, int i_transparent)
		{
			// Lays the text out from origin (0,0), left and top aligned, at angle 0 with
			// int.MaxValue as the width limit. It then wraps each glyph run in a text decoration
			// item.
			const string CURRENT_FUNCTION_NAME = CLASS_NAME + ".createDecorationItemText";
			var paramCreate = default(List<CDtDecorationItem>);

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(CURRENT_FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_text, i_fontSettings, i_transparent);

				// 文字列情報を作成
				var textGlyphes = default(ReadOnlyCollection<CDtGlyphData>);
				// A CDtNotAlignWidthException is logged and swallowed, which leaves the glyphs
				// null and gives an empty item list. Any other exception propagates.
				try {
					var drawingOrigin = new Point(0, 0);
					var widthLimit = int.MaxValue;
					textGlyphes = CDtTextFormatter.AlignGlyphs(i_text, i_fontSettings, drawingOrigin, widthLimit, DtHorizontalAlignment.Left, DtVerticalAlignment.Top, 1, DtAngle.Angle0);
				} catch (CDtNotAlignWidthException e) {
					CDtDefines.LOGGER.LogErrorException(e);
					textGlyphes = null;
				}

				// 前処理情報の設定
				paramCreate = new List<CDtDecorationItem>();

				// The list exists even when layout failed, so this method returns an empty list
				// rather than null in that case.
				if (textGlyphes != null) {
					// 文字列アイテム追加
					foreach (var lpTextGlyphData in textGlyphes) {
						// スタンプ演出情報の作成
						var decorationItem = new CDtDecorationItemText();
						decorationItem.ItemPoint = new Point(lpTextGlyphData.Point.X, lpTextGlyphData.Point.Y);
						decorationItem.ItemSize = new Size(lpTextGlyphData.Size.Width, lpTextGlyphData.Size.Height);
						decorationItem.Transparent = i_transparent;
						decorationItem.Text = lpTextGlyphData.Text;
						decorationItem.FontSettings = lpTextGlyphData.FontData;
						decorationItem.Baseline = lpTextGlyphData.Baseline;
						decorationItem.CharacterPitches = lpTextGlyphData.CharacterPitches;
						// Negative bearings mean the glyph reaches outside its box, so they are
						// stored as positive runover amounts. A left bearing of -120 gives 120,
						// and a bearing of zero or more gives 0.
						decorationItem.RunoverLeftSide = lpTextGlyphData.LeftSideBearing < 0 ? checked(0 - lpTextGlyphData.LeftSideBearing) : 0;
						decorationItem.RunoverRightSide = lpTextGlyphData.RightSideBearing < 0 ? checked(0 - lpTextGlyphData.RightSideBearing) : 0;

						// 演出リストへ演出を追加
						paramCreate.Add(decorationItem);
					}
				}
			} catch (Exception e) {
				CDtDefines.LOGGER.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(CURRENT_FUNCTION_NAME, "Return = {0}", paramCreate);
			}

			return paramCreate;
		}

		/// <summary>
		/// 演出アイテム用円情報を作成する
		/// </summary>
		/// <param name="i_textOuterArea">文字列外接矩形</param>
		/// <param name="i_lineWidth">線の太さ</param>
		/// <param name="i_lineColor">線の色のみを指定、塗り潰し無し</param>
		/// <param name="i_transparent">透明度</param>
		/// <returns>演出アイテム用円情報</returns>
		private static CDtDecorationItemCircle createDecorationItemCircle(CDtPdfRectangle i_textOuterArea, int i_lineWidth, Color i_lineColor, int i_transparent)
		{
			// The circle is sized from the diagonal of the text box, so the text rectangle's
			// corners touch the circle before the line width is added.
			const string CURRENT_FUNCTION_NAME = CLASS_NAME + ".createDecorationItemCircle";
			var paramCreate = default(CDtDecorationItemCircle);

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(CURRENT_FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_textOuterArea, i_lineWidth, i_lineColor, i_transparent);

				// 円の直径を求める
				var outerCircleDiameter = getOuterCircleDiameter(new Size(i_textOuterArea.Width, i_textOuterArea.Height));

				// 返却パラメータに代入
				paramCreate = new CDtDecorationItemCircle();
				paramCreate.LineWidth = i_lineWidth; // 線の太さ
				paramCreate.LineColor = i_lineColor; // 線の色
				paramCreate.Transparent = i_transparent; // 透明度

				// checked で OverflowException にならないことをチェック済み。
				paramCreate.ItemPoint = new Point(0, 0); // 指定の座標
				// Both sides use the same expression, so the item is square: a diagonal of 50 and
				// a line width of 2 give 54 × 54.
				paramCreate.ItemSize = checked(new Size(outerCircleDiameter + (paramCreate.LineWidth * 2), outerCircleDiameter + (paramCreate.LineWidth * 2))); // 配置領域の範囲
			} catch (Exception e) {
				CDtDefines.LOGGER.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(CURRENT_FUNCTION_NAME, "Return = {0}", paramCreate);
			}

			return paramCreate;
		}

		/// <summary>
		/// 演出アイテム用四角形情報を作成する
		/// </summary>
		/// <param name="i_textOuterArea">文字列外接矩形</param>
		/// <param name="i_lineWidth">線の太さ</param>
		/// <param name="i_lineColor">線の色のみを指定、塗り潰し無し</param>
		/// <param name="i_transparent">透明度</param>
		/// <returns>演出アイテム用四角形情報</returns>
		private static CDtDecorationItemRectangle createDecorationItemRectangle(CDtPdfRectangle i_textOuterArea, int i_lineWidth, Color i_lineColor, int i_transparent)
		{
			// The rectangle keeps the text box's shape and grows by one line width on every side.
			const string CURRENT_FUNCTION_NAME = CLASS_NAME + ".createDecorationItemRectangle";
			var paramCreate = default(CDtDecorationItemRectangle);

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(CURRENT_FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_textOuterArea, i_lineWidth, i_lineColor, i_transparent);

				// 返却パラメータに代入
				paramCreate = new CDtDecorationItemRectangle();
				paramCreate.LineWidth = i_lineWidth; // 線の太さ
				paramCreate.LineColor = i_lineColor; // 線の色
				paramCreate.Transparent = i_transparent; // 透明度

				// checked で OverflowException にならないことをチェック済み。
				paramCreate.ItemPoint = new Point(0, 0); // 指定の座標
				// For example, a 100 × 40 text box with a line width of 3 gives 106 × 46.
				paramCreate.ItemSize = checked(new Size(i_textOuterArea.Width + (paramCreate.LineWidth * 2), i_textOuterArea.Height + (paramCreate.LineWidth * 2))); // 配置領域の範囲
			} catch (Exception e) {
				CDtDefines.LOGGER.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(CURRENT_FUNCTION_NAME, "Return = {0}", paramCreate);
			}

			return paramCreate;
		}

		/// <summary>
		/// スタンプの種類から演出の種類へ変換する
		/// </summary>
		/// <param name="i_stampDataType">スタンプ種類</param>
		/// <returns>演出の種類</returns>
		private static DtDecorationKind getDecorationKind(DtStampDataType i_stampDataType)
		{
			// Any stamp type other than Text or Image maps to None.
			const string CURRENT_FUNCTION_NAME = CLASS_NAME + ".getDecorationKind";
			var paramCreate = DtDecorationKind.None;

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(CURRENT_FUNCTION_NAME, "Argument1 = {0}", i_stampDataType);

				// スタンプの種類によって演出の種類を決める
				if (i_stampDataType == DtStampDataType.Text) {
					paramCreate = DtDecorationKind.LayoutedPageStampText;
				} else if (i_stampDataType == DtStampDataType.Image) {
					paramCreate = DtDecorationKind.LayoutedPageStampImage;
				}
			} catch (Exception e) {
				CDtDefines.LOGGER.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(CURRENT_FUNCTION_NAME, "Return = {0}", paramCreate);
			}

			return paramCreate;
		}

		/// <summary>
		/// スタンプの角度を求める
		/// </summary>
		/// <param name="i_stampDecorationBase">スタンプ土台データ</param>
		/// <param name="i_areaWidth">演出を描画する領域の幅</param>
		/// <param name="i_areaHeight">演出を描画する領域の高さ</param>
		/// <returns>描画角度</returns>
		private static double getStampAngle(CDtStampDecorationBaseData i_stampDecorationBase, int i_areaWidth, int i_areaHeight)
		{
			const string CURRENT_FUNCTION_NAME = CLASS_NAME + ".getStampAngle";
			var paramCreate = 0.0;

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(CURRENT_FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_stampDecorationBase, i_areaWidth, i_areaHeight);

				// Free returns the stored angle as given; for the other types the stored angle is
				// not used.
				if (i_stampDecorationBase.AngleType ==  DtStampAngleType.Free) {
					// 角度種類がオリジナル角度の場合、指定された角度を返す
					paramCreate = i_stampDecorationBase.Angle;
				} else {
					// 描画領域の縦と横の比から角度を求める
					var wrded = CIwTypeConverter.FixedToDouble(i_areaWidth);
					var hrded = CIwTypeConverter.FixedToDouble(i_areaHeight);
					// The angle is the slope of the area's diagonal: a 200 × 100 area gives
					// atan(0.5), about 26.57 degrees.
					var stampAngle = Math.Atan(hrded / wrded);

					// 回転の方向によって描画角度が変化する
					var stampAngleDegrees = stampAngle * (180 / Math.PI);
					// RightUp negates the angle and RightDown keeps it positive; any other angle
					// type leaves 0.
					if (i_stampDecorationBase.AngleType == DtStampAngleType.RightUp) {
						paramCreate = -stampAngleDegrees;
					} else if (i_stampDecorationBase.AngleType == DtStampAngleType.RightDown) {
						paramCreate = stampAngleDegrees;
					}
				}
			} catch (Exception e) {
				CDtDefines.LOGGER.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(CURRENT_FUNCTION_NAME, "Return = {0}", paramCreate);
			}

			return paramCreate;
		}

		/// <summary>
		/// 拡縮演出情報作成
		/// </summary>
		/// <param name="i_originalStampDecorationBaseList">現状のスタンプ土台データリスト</param>
		/// <param name="i_decorationScaling">演出の倍率</param>
		/// <returns>拡縮されたスタンプ演出リスト</returns>
		private static List<CDtStampDecorationBaseData> rebuildStampDecorationBaseData(List<CDtStampDecorationBaseData> i_originalStampDecorationBaseList, double i_decorationScaling)
		{
			// Builds new records and leaves the originals as they are. Text records are laid out
			// again with a scaled font, and image records keep a clone of their item with a scaled
			// size.
			const string CURRENT_FUNCTION_NAME = CLASS_NAME + ".rebuildStampDecorationBaseData";
			var paramCreate = default(List<CDtStampDecorationBaseData>);

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(CURRENT_FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1}", i_originalStampDecorationBaseList, i_decorationScaling);

				// 本メソッド特有の前処理
				paramCreate = new List<CDtStampDecorationBaseData>();

				// 演出情報を作り直していく
				foreach (var lpDocumentDecorationBase in i_originalStampDecorationBaseList) {
					// 演出情報の作成
					var newDocumentDecorationBase = new CDtStampDecorationBaseData();
					newDocumentDecorationBase.StampDataType = lpDocumentDecorationBase.StampDataType;
					newDocumentDecorationBase.MoveX = lpDocumentDecorationBase.MoveX;
					newDocumentDecorationBase.MoveY = lpDocumentDecorationBase.MoveY;
					newDocumentDecorationBase.AngleType = lpDocumentDecorationBase.AngleType;
					newDocumentDecorationBase.Angle = lpDocumentDecorationBase.Angle;
					newDocumentDecorationBase.Id = lpDocumentDecorationBase.Id;
					// The rebuild data is shared by reference with the source record, so its font
					// is cloned below before being changed.
					newDocumentDecorationBase.RebuildData = lpDocumentDecorationBase.RebuildData;

					if (lpDocumentDecorationBase.StampDataType == DtStampDataType.Text) {
						// テキストスタンプの場合

						// テキストスタンプの再作成条件の拡大
						var rebuildFontSettings = newDocumentDecorationBase.RebuildData.FontSettings.Clone();
						// This compounds with the decoration scale applied in Initialize: font 20
						// at decoration scale 1.5 is stored as 30, and a scaling of 0.5 lays the
						// text out at 15.
						rebuildFontSettings.Size *= i_decorationScaling;

						// テキストスタンプ演出アイテム情報リストの再作成
						var rebuildStampDecorationItem = createTextStampDecorationItems(newDocumentDecorationBase.RebuildData.Text, rebuildFontSettings, newDocumentDecorationBase.RebuildData.EncircleType, newDocumentDecorationBase.RebuildData.Transparent);

						// 演出情報の作成
						if (rebuildStampDecorationItem != null) {
							// 情報取得成功の場合

							// 演出情報アイテム情報を拡縮前の情報から再作成
							newDocumentDecorationBase.DecorationItems = new List<CDtDecorationItem>();

							foreach (var lpTextItem in rebuildStampDecorationItem) {
								newDocumentDecorationBase.DecorationItems.Add(lpTextItem);
							}
						} else {
							// A null item list throws here, whereas Initialize skips such a stamp.
							var exception = new InvalidOperationException("テキストスタンプの文字列情報が不正です");
							CDtDefines.LOGGER.LogError("{0}", exception.Message);
							throw exception;
						}
					} else if (lpDocumentDecorationBase.StampDataType == DtStampDataType.Image) {
						// 画像スタンプの場合

						// 演出アイテムのチェック
						foreach (var lpItem in lpDocumentDecorationBase.DecorationItems) {
							// Only image items are accepted in an image record; anything else
							// throws below.
							var lpItemImage = lpItem as CDtDecorationItemImage;
							if (lpItem.Kind == DtDecorationItemKind.Image && lpItemImage != null) {
								// 画像演出アイテムの場合

								// 再作成用画像演出アイテム
								var lpNewItemImage = (CDtDecorationItemImage)lpItemImage.Clone();

								// スケーリングタイプが InternalFit でない場合に限り、演出用サイズは本演出アイテムのサイズから拡縮する
								if (lpNewItemImage.ScalingMode != DtDecorationItemImageScaling.FitInternal) {
									// The cast truncates toward zero: a width of 1000 × 0.333
									// gives 333. FitInternal items are left at their size because
									// getDecorationDrawingArea fits them to the bound area.
									lpNewItemImage.ItemSize = new Size(checked((int)(lpNewItemImage.ItemSize.Width * i_decorationScaling)), checked((int)(lpNewItemImage.ItemSize.Height * i_decorationScaling)));
								}

								// 再作成用演出アイテムを追加
								newDocumentDecorationBase.DecorationItems = new List<CDtDecorationItem>();
								// createImageStampDecorationBase puts exactly one image item in
								// each record, and getDecorationDrawingArea requires that count.
								newDocumentDecorationBase.DecorationItems.Add(lpNewItemImage);
							} else {
								var exception = new InvalidOperationException("不明な種類の装飾アイテムが存在しています");
								CDtDefines.LOGGER.LogError("{0}", exception.Message);
								throw exception;
							}
						}
					} else {
						// Any stamp type other than Text or Image throws.
						var exception = new InvalidOperationException("不明な種類のスタンプデータが存在しています");
						CDtDefines.LOGGER.LogError("{0}", exception.Message);
						throw exception;
					}

					// 再作成したスタンプ演出情報を追加
					paramCreate.Add(newDocumentDecorationBase);
				}
			} catch (Exception exception) {
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(CURRENT_FUNCTION_NAME, "Return = {0}", paramCreate);
			}

			return paramCreate;
		}

		/// <summary>
		/// 演出アイテムの表示領域を取得する
		/// </summary>
		/// <param name="i_stampDecorationBase">演出アイテム</param>
		/// <param name="i_boundArea">単位矩形</param>
		/// <returns>スタンプ演出で使用する領域</returns>
		private static CDtPdfRectangle getDecorationDrawingArea(CDtStampDecorationBaseData i_stampDecorationBase, CDtPdfRectangle i_boundArea)
		{
			// Places a record's items in bound-area coordinates: centered first, then shifted by
			// MoveX and MoveY as percentages of the bound width and height.
			const string CURRENT_FUNCTION_NAME = CLASS_NAME + ".getDecorationDrawingArea";
			var paramCreate = default(CDtPdfRectangle);

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(CURRENT_FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1}", i_stampDecorationBase, i_boundArea);

				// スタンプが画像の場合は画像演出アイテムのスケーリングタイプを取得する
				var imageScalingType = DtDecorationItemImageScaling.None;
				if (i_stampDecorationBase.StampDataType == DtStampDataType.Image) {
					// An image record must hold exactly one item, as
					// createImageStampDecorationBase produces it.
					if (i_stampDecorationBase.DecorationItems.Count != 1) {
						var exception = new InvalidOperationException("Initialize()メソッドの処理が期待通りに動作していません");
						CDtDefines.LOGGER.LogError("{0}", exception.Message);
						throw exception;
					}

					var imageItem = i_stampDecorationBase.DecorationItems[0] as CDtDecorationItemImage;
					if (imageItem == null) {
						var exception = new InvalidOperationException("画像スタンプクラスのインスタンスが不正です");
						CDtDefines.LOGGER.LogError("{0}", exception.Message);
						throw exception;
					}

					imageScalingType = imageItem.ScalingMode;
				}

				// 演出の外接矩形を計算
				var documentItemOuter = default(CDtPdfRectangle);

				// Unframed text is measured by the outer area from GetTextItemAreas. Framed text
				// and images use the outer area of all their items, which includes any frame.
				if (i_stampDecorationBase.StampDataType == DtStampDataType.Text && i_stampDecorationBase.RebuildData.EncircleType == DtStampEncircleType.None) {
					// 文字部分の外接情報を取得
					var innerCharactorSize = default(CDtPdfRectangle);
					var outerCharactorSize = default(CDtPdfRectangle);

					CDtDecorationItemText.GetTextItemAreas(i_stampDecorationBase.DecorationItems, false, out innerCharactorSize, out outerCharactorSize);
					documentItemOuter = outerCharactorSize;
				} else {
					// 演出アイテム全体の外接矩形を取得
					documentItemOuter = CDtDecorationItem.GetDecorationItemOuterArea(i_stampDecorationBase.DecorationItems);
				}

				// 外接矩形から演出の配置領域を作成する
				paramCreate = new CDtPdfRectangle();

				// Text stamps also take this branch, because imageScalingType stays None for them.
				if (imageScalingType == DtDecorationItemImageScaling.None) {
					// イメージの拡大率によらずイメージをそのまま配置する
					paramCreate.Left = checked((i_boundArea.Width / 2) - (documentItemOuter.Width / 2));
					paramCreate.Bottom = checked((i_boundArea.Height / 2) - (documentItemOuter.Height / 2));
					// Width / 100 is integer division done before the double multiply: a width of
					// 1050 gives 10. With a width of 1000 and MoveX 10, 100 is added, moving the
					// left from 300 to 400.
					paramCreate.Left = checked(paramCreate.Left + (int)(i_boundArea.Width / 100 * i_stampDecorationBase.MoveX));
					paramCreate.Bottom = checked(paramCreate.Bottom + (int)(i_boundArea.Height / 100 * i_stampDecorationBase.MoveY));

					paramCreate.Width = documentItemOuter.Width;
					paramCreate.Height = documentItemOuter.Height;
				} else if (imageScalingType == DtDecorationItemImageScaling.FitInternal) {
					// イメージの拡大率によらず単位矩形に合うように拡大して配置する
					var wRatio = ((double)i_boundArea.Width / documentItemOuter.Width);
					var hRatio = ((double)i_boundArea.Height / documentItemOuter.Height);
					// A bound area of 1000 × 500 and an item of 200 × 200 give ratios 5 and 2.5.
					// The smaller, 2.5, yields a 500 × 500 area at left 250, bottom 0 before the
					// MoveX and MoveY shift.
					var ratio = Math.Min(wRatio, hRatio);

					paramCreate.Left = checked((i_boundArea.Width / 2) - (int)((documentItemOuter.Width * ratio) / 2));
					paramCreate.Bottom = checked((i_boundArea.Height / 2) - (int)((documentItemOuter.Height * ratio) / 2));
					paramCreate.Left = checked(paramCreate.Left + (int)(i_boundArea.Width / 100 * i_stampDecorationBase.MoveX));
					paramCreate.Bottom = checked(paramCreate.Bottom + (int)(i_boundArea.Height / 100 * i_stampDecorationBase.MoveY));

					paramCreate.Width = checked((int)(documentItemOuter.Width * ratio));
					paramCreate.Height = checked((int)(documentItemOuter.Height * ratio));
				}
			} catch (Exception exception) {
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(CURRENT_FUNCTION_NAME, "Return = {0}", paramCreate);
			}

			return paramCreate;
		}

		#endregion

		#region 内部クラス

		/// <summary>
		/// スタンプ土台データ
		/// </summary>
		private class CDtStampDecorationBaseData
		{
			/// <summary>
			/// 演出アイテムリスト
			/// </summary>
			public List<CDtDecorationItem> DecorationItems { get; set; }

			/// <summary>
			/// スタンプの種類
			/// </summary>
			public DtStampDataType StampDataType { get; set; }

			/// <summary>
			/// 横方向の移動量
			/// </summary>
			public double MoveX { get; set; }

			/// <summary>
			/// 縦方向の移動量
			/// </summary>
			public double MoveY { get; set; }

			/// <summary>
			/// 角度の種類
			/// </summary>
			public DtStampAngleType AngleType { get; set; }

			/// <summary>
			/// 角度
			/// </summary>
			public double Angle { get; set; }

			/// <summary>
			/// 再作成用データ
			/// </summary>
			public CDtRebuildData RebuildData { get; set; }

			/// <summary>
			/// 識別子
			/// </summary>
			public string Id { get; internal set; }

			/// <summary>
			/// 演出再作成用データ
			/// </summary>
			public class CDtRebuildData
			{
				/// <summary>
				/// 透明度
				/// </summary>
				public int Transparent { get; set; }

				/// <summary>
				/// スタンプ文字列
				/// </summary>
				public string Text { get; set; }

				/// <summary>
				/// フォント情報
				/// </summary>
				public CDtFontSettings FontSettings { get; set; }

				/// <summary>
				/// 扇動線の種類
				/// </summary>
				public DtStampEncircleType EncircleType { get; set; }

				/// <summary>
				/// インスタンスの生成
				/// </summary>
				/// <param name="i_transparent">透明度</param>
				/// <param name="i_text">スタンプ文字列</param>
				/// <param name="i_fontSettings">フォント情報</param>
				/// <param name="i_encircleType">扇動線の種類</param>
				public CDtRebuildData(int i_transparent, string i_text, CDtFontSettings i_fontSettings, DtStampEncircleType i_encircleType)
				{
					// Stores the four values as given. FontSettings is kept by reference, which is
					// why the rebuild clones it before scaling.
					this.Transparent = i_transparent;
					this.Text = i_text;
					this.FontSettings = i_fontSettings;
					this.EncircleType = i_encircleType;
				}
			}
		}

		#endregion
	}
}
