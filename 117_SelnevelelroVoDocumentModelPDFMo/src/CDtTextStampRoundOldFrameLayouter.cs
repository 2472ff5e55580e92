/*
 * Lays out a legacy round stamp whose box size comes from
 * CDtDataConvertCommon.GetMultiTextRoundStampSize for the three measured rows. Rows are placed at
 * fixed fractions of the box height, depending on which rows are present, and each placed row adds
 * a point to EdgePointList. Only the three-row case, where the middle row exists, sets
 * m_hasSeparator. calculateSeparatorPoint then draws two lines across the circle at 3/8 and 5/8 of
 * the height, so it must run after calculateLayoutedTextCenterPoint. The oval layouter derives
 * from this class and adjusts its results.
 */
using System;
using System.Windows;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
	/// <summary>
	/// テキストスタンプの位置・サイズ計算（レガシー式丸枠用）
	/// </summary>
	internal class CDtTextStampRoundOldFrameLayouter : CDtTextStampOldLayouter
	{
		/// <summary>
		/// 中央に区切り線が描かれているか
		/// </summary>
		private bool m_hasSeparator = false;

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_stampBoxType">[I] スタンプボックス形状</param>
		public CDtTextStampRoundOldFrameLayouter(StampBoxTypes i_stampBoxType)
			: base(i_stampBoxType)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtTextStampRoundOldFrameLayouter()
			: base(StampBoxTypes.Round)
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
		/// スタンプサイズの計算
		/// </summary>
		protected override void calculateRectSize()
		{
			var rectSize = CDtDataConvertCommon.GetMultiTextRoundStampSize(m_upperTextSize, m_middleTextSize, m_lowerTextSize, TextStampInfo.LineThicknessPx, m_minimumTextSize);

			TextStampInfo.StampSize = rectSize;
			TextStampInfo.BorderRect = new Rect(TextStampInfo.StampSize);
		}

		/// <summary>
		/// テキストの中心点を求める
		/// </summary>
		protected override void calculateLayoutedTextCenterPoint()
		{
			// The row count is 3 whenever the middle row exists, 2 for upper and lower without a
			// middle row, and 1 when only the upper or only the lower row exists. It is 0 when all
			// rows are empty, and then nothing is placed.
			var textRowCount = 1;

			if (m_middleTextSize.IsEmpty == false)
			{
				textRowCount = 3;
			}
			else if (m_upperTextSize.IsEmpty == false && m_lowerTextSize.IsEmpty == false)
			{
				textRowCount = 2;
			}
			else if (m_upperTextSize.IsEmpty == true && m_lowerTextSize.IsEmpty == true)
			{
				textRowCount = 0;
			}

			var rectSize = CDtDataConvertCommon.GetMultiTextRoundStampSize(m_upperTextSize, m_middleTextSize, m_lowerTextSize, TextStampInfo.LineThicknessPx, m_minimumTextSize);
			// Box center, used by the single-row case and by the middle row.
			var centerPoint = new Point(rectSize.Width / 2, rectSize.Height / 2);

			switch (textRowCount)
			{
				case 1:
					var rect = Rect.Empty;
					if (m_upperTextSize.IsEmpty == false)
					{
						rect = getCenteringRect(m_upperTextSize, centerPoint);
						TextStampInfo.BlockInfoList[0].TextBoxInfo[0].TextRect = rect;
					}
					else if (m_lowerTextSize.IsEmpty == false)
					{
						rect = getCenteringRect(m_lowerTextSize, centerPoint);
						TextStampInfo.BlockInfoList[2].TextBoxInfo[0].TextRect = rect;
					}

					// Each edge point holds half the row width and the vertical distance from the
					// box center to the row's top. Rows below the center use their bottom instead,
					// which gives a negative distance.
					EdgePointList.Add(new Point(rect.Width / 2, rectSize.Height / 2 - rect.Top));
					break;
				case 2:
					// Example with box height 80: the upper row is centered at y 30 and the lower
					// row at y 50.
					var upperCenterPoint = new Point(rectSize.Width / 2, rectSize.Height / 8 * 3);
					var upperRect = getCenteringRect(m_upperTextSize, upperCenterPoint);
					TextStampInfo.BlockInfoList[0].TextBoxInfo[0].TextRect = upperRect;

					var lowerCenterPoint = new Point(rectSize.Width / 2, rectSize.Height / 8 * 5);
					var lowerRect = getCenteringRect(m_lowerTextSize, lowerCenterPoint);
					TextStampInfo.BlockInfoList[2].TextBoxInfo[0].TextRect = lowerRect;

					EdgePointList.Add(new Point(m_upperTextSize.Width / 2, rectSize.Height / 2 - upperRect.Top));
					EdgePointList.Add(new Point(m_lowerTextSize.Width / 2, rectSize.Height / 2 - lowerRect.Bottom));
					break;
				case 3:
					Point topCenterPoint;
					Rect topRect;
					if (m_upperTextSize.IsEmpty == false)
					{
						// Three rows: with box height 80 the centers are at 20, 40 and 60, and the
						// upper and lower rows are placed only when present.
						topCenterPoint = new Point(rectSize.Width / 2, rectSize.Height / 4);
						topRect = getCenteringRect(m_upperTextSize, topCenterPoint);
						TextStampInfo.BlockInfoList[0].TextBoxInfo[0].TextRect = topRect;

						EdgePointList.Add(new Point(m_upperTextSize.Width / 2, rectSize.Height / 2 - topRect.Top));
					}

					var middleCenterPoint = new Point(rectSize.Width / 2, rectSize.Height / 2);
					var middleRect = getCenteringRect(m_middleTextSize, middleCenterPoint);
					TextStampInfo.BlockInfoList[1].TextBoxInfo[0].TextRect = middleRect;

					EdgePointList.Add(new Point(m_middleTextSize.Width / 2, rectSize.Height / 2 - middleRect.Top));

					if (m_lowerTextSize.IsEmpty == false)
					{
						var bottomCenterPoint = new Point(rectSize.Width / 2, rectSize.Height / 4 * 3);
						var bottomRect = getCenteringRect(m_lowerTextSize, bottomCenterPoint);
						TextStampInfo.BlockInfoList[2].TextBoxInfo[0].TextRect = bottomRect;

						EdgePointList.Add(new Point(m_lowerTextSize.Width / 2, rectSize.Height / 2 - bottomRect.Bottom));
					}

					m_hasSeparator = true;
					break;
			}
		}

		/// <summary>
		/// 区切線の引き始めと引き終わりの位置の計算
		/// </summary>
		protected override void calculateSeparatorPoint()
		{
			if (m_hasSeparator == true)
			{
				var rectSize = CDtDataConvertCommon.GetMultiTextRoundStampSize(m_upperTextSize, m_middleTextSize, m_lowerTextSize, TextStampInfo.LineThicknessPx, m_minimumTextSize);
				var heightOfTextStamp = TextStampInfo.BorderRect.Size.Height;
				var topCenterPoint = new Point(rectSize.Width / 2, rectSize.Height / 2);
				// Half the chord of a circle whose radius is half the box width, at a distance of
				// one eighth of the border height from the center, where the 3/8 and 5/8 lines
				// lie. Example: width and height 80 give sqrt(1600 - 100) ≈ 38.73, so with
				// thickness 2 a line runs from about 2.27 to 77.73.
				var horizontalLength = Math.Sqrt(Math.Pow(rectSize.Width / 2, 2) - Math.Pow(heightOfTextStamp / 8, 2));
				var halfLineThickness = TextStampInfo.LineThicknessPx / 2;
				// Both lines are moved half a thickness toward the center, so with height 80 and
				// thickness 2 they sit at y 31 and 49.
				var separatorStart = new Point(topCenterPoint.X - horizontalLength + halfLineThickness, (rectSize.Height / 8 * 3) + halfLineThickness);
				var separatorEnd = new Point(topCenterPoint.X + horizontalLength - halfLineThickness, separatorStart.Y);

				TextStampInfo.SeparatorInfoList.Add(new CDtTextStampSeparatorInfo(separatorStart, separatorEnd));

				var secondSeparatorStart = new Point(separatorStart.X, (rectSize.Height / 8 * 5) - halfLineThickness);
				var secondSeparatorEnd = new Point(separatorEnd.X, secondSeparatorStart.Y);

				TextStampInfo.SeparatorInfoList.Add(new CDtTextStampSeparatorInfo(secondSeparatorStart, secondSeparatorEnd));
			}
		}
		#endregion
	}
}
