/*
 * Lays out a legacy oval stamp by first computing the parent's round-stamp layout and then mapping
 * it into an oval box. Text rects are recentered horizontally in the oval width and moved up by
 * half the height difference between the round and oval boxes. Separator lines get the same
 * vertical shift and are then trimmed to a length from getPointOfTangencyLineAndCurve for their
 * height.
 */
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
	/// <summary>
	/// テキストスタンプの位置・サイズ計算（レガシー式楕円枠用）
	/// </summary>
	internal class CDtTextStampOvalOldFrameLayouter : CDtTextStampRoundOldFrameLayouter
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtTextStampOvalOldFrameLayouter()
				: base(StampBoxTypes.Oval)
		{
		}
		#endregion

		#region メソッド
		/// <summary>
		/// 文字列を返す処理
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			var stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append(string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString()));
			return stringBuilder.ToString();
		}

		/// <summary>
		/// テキストの中心点の計算（丸枠に合わせて各座標の補正込）
		/// </summary>
		protected override void calculateLayoutedTextCenterPoint()
		{
			// The round box size is needed to translate the parent's coordinates into the oval.
			var roundBoxSize = CDtDataConvertCommon.GetMultiTextRoundStampSize(m_upperTextSize, m_middleTextSize, m_lowerTextSize, TextStampInfo.LineThicknessPx, m_minimumTextSize);
			base.calculateLayoutedTextCenterPoint();

			var ovalStampSize = getOvalRectSize();

			foreach (var blockInfo in TextStampInfo.BlockInfoList)
			{
				foreach (var textBoxInfo in blockInfo.TextBoxInfo)
				{
					var targetRect = textBoxInfo.TextRect;
					// Example: a round height of 100 and an oval height of 60 shift every rect up
					// by 20, and x becomes half the oval width minus half the rect width.
					textBoxInfo.TextRect = new Rect(new Point() { X = (ovalStampSize.Width / 2) - (targetRect.Width / 2), Y = targetRect.Y - ((roundBoxSize.Height - ovalStampSize.Height) / 2) }, targetRect.Size);
				}
			}
		}

		/// <summary>
		/// スタンプサイズの計算（丸枠に合わせてサイズ補正）
		/// </summary>
		protected override void calculateRectSize()
		{
			var ovalStampSize = getOvalRectSize();
			var halfLineThickness = TextStampInfo.LineThicknessPx / 2;
			var stampSize = new Size() { Width = ovalStampSize.Width + halfLineThickness, Height = ovalStampSize.Height + halfLineThickness };
			TextStampInfo.StampSize = stampSize;
			TextStampInfo.BorderRect = new Rect(TextStampInfo.StampSize);
		}

		/// <summary>
		/// 区切線の引き始めと引き終わりの位置の計算
		/// </summary>
		protected override void calculateSeparatorPoint()
		{
			var roundBoxSize = CDtDataConvertCommon.GetMultiTextRoundStampSize(m_upperTextSize, m_middleTextSize, m_lowerTextSize, TextStampInfo.LineThicknessPx, m_minimumTextSize);
			base.calculateSeparatorPoint();

			var stampSize = TextStampInfo.BorderRect.Size;
			var halfLineThickness = TextStampInfo.LineThicknessPx / 2;
			var imageHalfWidth = TextStampInfo.StampSize.Width / 2;
			foreach (var separatorLine in TextStampInfo.SeparatorInfoList)
			{
				// The distance from the oval's vertical center to the shifted line goes into the
				// half-length calculation, and the ends are then pulled in by half a thickness on
				// each side of the image center.
				var adjustYPoint = separatorLine.Start.Y - ((roundBoxSize.Height - stampSize.Height) / 2);
				var horizontalLength = getPointOfTangencyLineAndCurve(stampSize.Height / 2 - adjustYPoint, stampSize);
				separatorLine.Start = new Point(imageHalfWidth - horizontalLength + halfLineThickness, adjustYPoint);
				separatorLine.End = new Point(imageHalfWidth + horizontalLength - halfLineThickness, adjustYPoint);
			}
		}
		#endregion
	}
}
