/*
 * Lays out a text stamp with an oval frame. It reuses the round-frame layouter with the Oval box
 * type and replaces only the size step, which sets both StampSize and BorderRect from
 * getOvalRectSize plus half the line thickness.
 */
using System;
using System.Globalization;
using System.Windows;

using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon {

	/// <summary>
	/// 楕円タイプの枠の情報作成
	/// </summary>
	class CDtTextStampOvalFrameLayouter : CDtTextStampRoundFrameLayouter {
		/// <summary>
		/// ログクラス名称
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtTextStampOvalFrameLayouter";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtTextStampOvalFrameLayouter()
			: base(StampBoxTypes.Oval) {
		}

		/// <summary>
		/// インスタンスの文字列表現を返します。
		/// </summary>
		/// <returns>
		/// インスタンスの文字列表現。
		/// </returns>
		public override string ToString() {
			return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
		}

		/// <summary>
		/// スタンプ全体のサイズを計算する。 
		/// （文字列が引数から割り当てられたサイズより大きい場合はサイズを伸ばす）
		/// </summary>
		protected override void calculateRectSize() {
			try {
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".calculateRectSize");
				// Half the thickness is added once to each dimension, e.g. a 100×60 oval with
				// thickness 4 gives a 102×62 stamp and border rect.
				Size ovalSize = getOvalRectSize();
				// 描画時は枠線が四角形の中心に来るように描画するため、スケール計算時には枠線の半分を考慮しておく
				double halfThickness = TextStampInfo.LineThicknessPx / 2.0;

				// 楕円のサイズに枠線の半分を加えたサイズを採用
				TextStampInfo.StampSize = new Size { Width = ovalSize.Width + halfThickness, Height = ovalSize.Height + halfThickness };
				convertPointFromLeftTop();	// スケータリングを行う前の左上を０ポイントにしておく（頂点が変動しない位置に頂点を置く座標）

				//文字スタンプの大きさを確定する
				//境界線としている四角形の大きさも定義
				TextStampInfo.BorderRect = new Rect(TextStampInfo.StampSize);
			}
			finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".calculateRectSize");
			}
		}
	}
}
