/*
 * Lays out a frameless legacy stamp as a stack of equal slots, each as wide and as tall as the
 * largest measured text row. calculateLayoutedTextCenterPoint computes those maxima from the sizes
 * measured by the base class and centers each non-empty row in its slot. calculateRectSize and
 * calculateSeparatorPoint reuse the maxima, so they give meaningful results only after that method
 * has run. When any block is a separator and the line thickness is positive, three slots are
 * always reserved and two horizontal lines are added between them. The square framed layouter
 * derives from this class and only changes the box type.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
	/// <summary>
	/// テキストスタンプの位置・サイズ計算（レガシー式枠なし用）
	/// </summary>
	internal class CDtTextStampOldFramelessLayouter : CDtTextStampOldLayouter
	{
		/// <summary>
		/// テキストブロック種類の最大幅
		/// </summary>
		private double m_maximumWidth;

		/// <summary>
		/// テキストブロック種類の最大高さ
		/// </summary>
		private double m_maximumHeight;

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_stampBoxType">[I] スタンプボックス形状</param>
		protected CDtTextStampOldFramelessLayouter(StampBoxTypes i_stampBoxType)
			: base(i_stampBoxType)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtTextStampOldFramelessLayouter()
			: base(StampBoxTypes.None)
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
			// Counts the non-empty rows, with a minimum of one; a drawable separator raises the
			// count to three slots whatever the number of rows.
			var textBlockCount = 0;

			if (m_upperTextSize.IsEmpty == false)
			{
				textBlockCount++;
			}
			if (m_middleTextSize.IsEmpty == false)
			{
				textBlockCount++;
			}
			if (m_lowerTextSize.IsEmpty == false)
			{
				textBlockCount++;
			}

			var existSeparator = TextStampBlockInfo.Any(p => p.IsSeparator) && 0 < TextStampInfo.LineThicknessPx;

			if (textBlockCount <= 0)
			{
				textBlockCount = 1;
			}

			if (existSeparator == true)
			{
				textBlockCount = 3;
			}

			var separatorHeight = 0;
			if (existSeparator == true)
			{
				separatorHeight = 2;
			}

			// Example with LineThicknessPx 2, a widest row of 40, a tallest row of 12 and a
			// separator: height is 12 * 3 + 4 + 4 = 44 and width is 40 + 4 = 44. Without a
			// separator and with two rows, height is 24 + 4 = 28.
			var addHeight = (TextStampInfo.LineThicknessPx * 2) + (TextStampInfo.LineThicknessPx * separatorHeight);

			var stampSize = new Size(m_maximumWidth + (TextStampInfo.LineThicknessPx * 2), (m_maximumHeight * textBlockCount) + addHeight);
			TextStampInfo.StampSize = stampSize;
			TextStampInfo.BorderRect = new Rect(TextStampInfo.StampSize);
		}

		/// <summary>
		/// テキストの中心点を求める
		/// </summary>
		protected override void calculateLayoutedTextCenterPoint()
		{
			// Starting from the measured size of an empty string makes every slot at least one
			// font line high.
			m_maximumWidth = m_minimumTextSize.Width;
			m_maximumHeight = m_minimumTextSize.Height;

			if (m_upperTextSize.IsEmpty == false)
			{
				m_maximumWidth = Math.Max(m_upperTextSize.Width, m_maximumWidth);
				m_maximumHeight = Math.Max(m_upperTextSize.Height, m_maximumHeight);
			}
			if (m_middleTextSize.IsEmpty == false)
			{
				m_maximumWidth = Math.Max(m_middleTextSize.Width, m_maximumWidth);
				m_maximumHeight = Math.Max(m_middleTextSize.Height, m_maximumHeight);
			}
			if (m_lowerTextSize.IsEmpty == false)
			{
				m_maximumWidth = Math.Max(m_lowerTextSize.Width, m_maximumWidth);
				m_maximumHeight = Math.Max(m_lowerTextSize.Height, m_maximumHeight);
			}

			// Slot centers are offset from the top-left corner by one line thickness.
			var centerPointX = m_maximumWidth / 2;
			var centerPointY = m_maximumHeight / 2;
			// When separators are drawn, each slot after the first is pushed down by this extra
			// thickness so that it clears the lines.
			var separatorThickness = (TextStampBlockInfo.Any(p => p.IsSeparator) && 0 < TextStampInfo.LineThicknessPx) ? TextStampInfo.LineThicknessPx : 0;

			var textBlockCount = 0;

			if (m_upperTextSize.IsEmpty == false)
			{
				var textCenterPoint = new Point(TextStampInfo.LineThicknessPx + centerPointX, TextStampInfo.LineThicknessPx + centerPointY);

				TextStampInfo.BlockInfoList[0].TextBoxInfo[0].TextRect = getCenteringRect(m_upperTextSize, textCenterPoint);
				textBlockCount++;
			}
			if (m_middleTextSize.IsEmpty == false)
			{
				Point textCenterPoint;
				// When the first block is a separator, the middle row takes the second slot. With
				// thickness 2 and row height 12, y = 4 + 12 + 6 = 22, so its slot spans 16 to 28.
				if (TextStampBlockInfo[0].IsSeparator)
				{
					textCenterPoint = new Point(TextStampInfo.LineThicknessPx + centerPointX, (TextStampInfo.LineThicknessPx * 2) + (m_maximumHeight * 1) + centerPointY);
				}
				else
				{
					// Otherwise it takes the next free slot; with an empty upper row,
					// textBlockCount is 0 and the middle row moves up into the first slot.
					textCenterPoint = new Point(TextStampInfo.LineThicknessPx + centerPointX, TextStampInfo.LineThicknessPx + ((m_maximumHeight + separatorThickness) * textBlockCount) + centerPointY);
				}

				TextStampInfo.BlockInfoList[1].TextBoxInfo[0].TextRect = getCenteringRect(m_middleTextSize, textCenterPoint);
				textBlockCount++;
			}
			if (m_lowerTextSize.IsEmpty == false)
			{
				Point textCenterPoint;
				if (TextStampBlockInfo[1].IsSeparator)
				{
					// Third slot: with thickness 2 and row height 12, y = 6 + 24 + 6 = 36, so the
					// slot spans 30 to 42, just above the bottom border.
					textCenterPoint = new Point(TextStampInfo.LineThicknessPx + centerPointX, (TextStampInfo.LineThicknessPx * 3) + (m_maximumHeight * 2) + centerPointY);
				}
				else
				{
					textCenterPoint = new Point(TextStampInfo.LineThicknessPx + centerPointX, TextStampInfo.LineThicknessPx + ((m_maximumHeight + separatorThickness) * textBlockCount) + centerPointY);
				}
				TextStampInfo.BlockInfoList[2].TextBoxInfo[0].TextRect = getCenteringRect(m_lowerTextSize, textCenterPoint);
			}
		}

		/// <summary>
		/// 区切線の引き始めと引き終わりの位置の計算
		/// </summary>
		protected override void calculateSeparatorPoint()
		{
			// Uses the same separator condition as the size and center calculations, so the lines
			// are added exactly when three slots were reserved.
			if (TextStampBlockInfo.Any(p => p.IsSeparator) && 0 < TextStampInfo.LineThicknessPx)
			{
				var halfLineThickness = TextStampInfo.LineThicknessPx / 2;

				// Each line lies on the gap between two slots. With thickness 2 and row height 12,
				// the first is at y = 2 + 12 + 1 = 15 and the second at (2 + 12) * 2 + 1 = 29,
				// each running from half a thickness inside the left edge to half a thickness
				// inside the right edge.
				var firstSeparatorStartPoint = new Point(halfLineThickness, TextStampInfo.LineThicknessPx + m_maximumHeight + halfLineThickness);
				var firstSeparatorEndPoint = new Point(TextStampInfo.StampSize.Width - halfLineThickness, firstSeparatorStartPoint.Y);

				TextStampInfo.SeparatorInfoList.Add(new CDtTextStampSeparatorInfo(firstSeparatorStartPoint, firstSeparatorEndPoint));

				var secondSeparatorStartPoint = new Point(firstSeparatorStartPoint.X, ((TextStampInfo.LineThicknessPx + m_maximumHeight) * 2) + halfLineThickness);
				var secondSeparatorEndPoint = new Point(firstSeparatorEndPoint.X, secondSeparatorStartPoint.Y);

				TextStampInfo.SeparatorInfoList.Add(new CDtTextStampSeparatorInfo(secondSeparatorStartPoint, secondSeparatorEndPoint));
			}
		}
		#endregion
	}
}
