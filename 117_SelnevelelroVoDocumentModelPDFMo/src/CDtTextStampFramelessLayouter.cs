/*
 * Lays out a text stamp without a frame by overriding three steps of CDtTextStampLayouter, all of
 * which work on the shared TextStampInfo. calculateRectSize sizes the stamp from the text sizes
 * and line thickness, and sets BorderRect to that same size. calculateTextAlignmentPoint moves
 * each text box horizontally according to its block alignment and leaves its Y position as it is.
 * calculateSeparatorPoint stretches each separator across BorderRect, so it depends on the value
 * that calculateRectSize stores.
 */
using System;
using System.Linq;
using System.Windows;

using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon {
	/// <summary>
	/// 枠線がないサイズの計算
	/// </summary>
	class CDtTextStampFramelessLayouter : CDtTextStampLayouter {
		/// <summary>
		/// ログクラス名称
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtTextStampFramelessLayouter";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtTextStampFramelessLayouter()
			: base(StampBoxTypes.None) {
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_stampBoxType">枠線のタイプ</param>
		public CDtTextStampFramelessLayouter(StampBoxTypes i_stampBoxType)
			: base(i_stampBoxType) {
		}

		/// <summary>
		/// スタンプ全体のサイズを計算する。 
		/// （文字列が引数から割り当てられたサイズより大きい場合はサイズを伸ばす）
		/// </summary>
		protected override void calculateRectSize() {
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".calculateRectSize");
				//枠線の太さを取得（デバイス依存ピクセル値）
				double realHeight = 0.0 + TextStampInfo.LineThicknessPx * 2;
				double realWidth = 0.0 + TextStampInfo.LineThicknessPx * 2;

				//上半分と下半分の文字列の高さの最高値を取得
				realHeight += Math.Max(UpperHalfMaxHeight, LowerHalfMaxHeight) * 2;

				//幅は文字列の幅の最大値
				if (TextSizeList.Count > 0) {
					// With no text sizes the width stays at twice the line thickness.
					realWidth += TextSizeList.Max(p => p.TextSize.Width);
				}

				//枠なしのため、計算したサイズをそのまま使用
				TextStampInfo.StampSize = new Size(realWidth, realHeight);
				// The origin is normalised before BorderRect is taken from StampSize.
				convertPointFromLeftTop();	// スケータリングを行う前の左上を０ポイントにしておく（頂点が変動しない位置に頂点を置く座標）

				//文字スタンプの大きさを確定する
				//境界線としている四角形の大きさも定義（枠なしのケースの場合はStampSizeと同じ値）
				TextStampInfo.BorderRect = new Rect(TextStampInfo.StampSize);
			}
			finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".calculateRectSize");
			}
		}

		/// <summary>
		/// 文字の表示位置を求め、TextStampInfo.BlockInfoListに設定する
		/// </summary>
		protected override void calculateTextAlignmentPoint() {
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".calculateTextAlignmentPoint");
				Rect textOffsetStampSize = getTextOffsetAdjustmentRect();

				//各文字の左上の座標を算出
				for (int i = 0; i < this.TextStampBlockInfo.Count; i++) {
					//同一行に表示される文字列ごとに算出（改行した場合は次の行とする）
					CDtTextStampBlockInfoArgs inforArgs = this.TextStampBlockInfo[i];
					foreach (CDtTextStampTextBoxInfo textboxInfo in TextStampInfo.BlockInfoList[i].TextBoxInfo) {
						//テキスト描画(Y座標)
						Point point = new Point();
						point.Y = textboxInfo.TextRect.Top;

						//テキスト描画(X座標)
						switch (inforArgs.Alignment) {	//左詰、中央寄せ、右詰
							case DtTextStampAlignment.Left:
							case DtTextStampAlignment.Top:
								point.X = textOffsetStampSize.Left;
								break;

							case DtTextStampAlignment.Center:
								// The box centre is placed at the rect centre, e.g. rect X 0 and
								// width 100 with text width 40 give X = 30.
								point.X = (textOffsetStampSize.X + (textOffsetStampSize.Width / 2.0)) - (textboxInfo.TextRect.Size.Width / 2.0);
								break;

							case DtTextStampAlignment.Right:
							case DtTextStampAlignment.Bottom:
								point.X = textOffsetStampSize.Right - textboxInfo.TextRect.Width;
								break;
						}
						textboxInfo.TextRect = new Rect(point, textboxInfo.TextRect.Size);
					}
				}
			}
			finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".calculateTextAlignmentPoint");
			}
		}

		/// <summary>
		/// セパレータの座標を計算する
		/// </summary>
		protected override void calculateSeparatorPoint() {
			// 線の太さ
			double halfThickness = TextStampInfo.LineThicknessPx / 2.0;

			//Left 位置を強制的に境界線の左端からスタートになるように修正
			foreach (CDtTextStampSeparatorInfo separator in TextStampInfo.SeparatorInfoList) {
				// Both ends are inset by half the line thickness so the stroke stays inside
				// BorderRect, and each end keeps its own Y.
				separator.Start = new Point(TextStampInfo.BorderRect.Left + halfThickness, separator.Start.Y);
				separator.End = new Point((TextStampInfo.BorderRect.Right - halfThickness), separator.End.Y);
			}
		}
	}
}
