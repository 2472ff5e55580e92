/*
 * Base for the legacy stamp layouters, holding the measured sizes of the upper, middle and lower
 * text rows that subclasses use to place text, size the stamp and draw separators.
 * calculateTextSize maps the first three blocks to those rows and adds one text box for each valid
 * block. It measures each valid row with the font settings of the first valid block that has any.
 * Each measurement includes one line thickness of padding on every side, which is then subtracted,
 * leaving the bare text size. Invalid rows keep Size.Empty, which subclasses test with IsEmpty to
 * skip them.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
	/// <summary>
	/// テキストスタンプの位置・サイズ計算（レガシー式枠付き用）
	/// </summary>
	internal abstract class CDtTextStampOldLayouter : CDtTextStampLayouterBase
	{
		/// <summary>
		/// 文字フォント情報
		/// </summary>
		protected CDtPDFFontSettings FontSettings
		{
			get
			{
				// Evaluated on each access, it returns the settings of the first valid block that
				// has any, or null when none does. One font serves every row because the legacy
				// path is chosen only when all such blocks share one font.
				CDtPDFFontSettings result = null;

				foreach (CDtTextStampBlockInfoArgs textStampBlockInfoArg in TextStampBlockInfo)
				{
					if (textStampBlockInfoArg.IsValid == true && textStampBlockInfoArg != null && textStampBlockInfoArg.FontSettings != null)
					{
						result = textStampBlockInfoArg.FontSettings;
						break;
					}
				}

				return result;
			}
		}

		/// <summary>
		/// テキストブロックの最小テキストサイズ
		/// </summary>
		protected Size m_minimumTextSize = Size.Empty;

		/// <summary>
		/// 上段テキストブロックのテキストサイズ
		/// </summary>
		protected Size m_upperTextSize = Size.Empty;

		/// <summary>
		/// 中段テキストブロックのテキストサイズ
		/// </summary>
		protected Size m_middleTextSize = Size.Empty;

		/// <summary>
		/// 下段テキストブロックのテキストサイズ
		/// </summary>
		protected Size m_lowerTextSize = Size.Empty;

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_stampBoxType">[I] スタンプボックス形状</param>
		public CDtTextStampOldLayouter(StampBoxTypes i_stampBoxType)
			: base(i_stampBoxType)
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
		/// テキストサイズを求める
		/// </summary>
		protected override void calculateTextSize()
		{
			var upperText = string.Empty;
			var middleText = string.Empty;
			var lowerText = string.Empty;

			var isValidUpper = false;
			var isValidMiddle = false;
			var isValidLower = false;

			// Blocks beyond the third still receive a text box but get no row size.
			for (var textBlockIndex = 0; textBlockIndex < TextStampBlockInfo.Count; textBlockIndex++)
			{
				CDtTextStampBlockInfoArgs textStampBlockInfoArgs = TextStampBlockInfo[textBlockIndex];
				var text = textStampBlockInfoArgs.Text;

				switch (textBlockIndex)
				{
					case 0:
						upperText = text;
						isValidUpper = textStampBlockInfoArgs.IsValid;
						break;
					case 1:
						middleText = text;
						isValidMiddle = textStampBlockInfoArgs.IsValid;
						break;
					case 2:
						lowerText = text;
						isValidLower = textStampBlockInfoArgs.IsValid;
						break;
				}

				if (textStampBlockInfoArgs.IsValid == true)
				{
					// Subclasses later write TextBoxInfo[0] of blocks 0 to 2, which exists only
					// because one box is added here for each valid block.
					var textBoxInfo = new CDtTextStampTextBoxInfo();
					textBoxInfo.Text = text;
					TextStampInfo.BlockInfoList[textBlockIndex].TextBoxInfo.Add(textBoxInfo);
				}
			}

			if (FontSettings != null)
			{
				// Only the name, size, bold and italic settings are copied into the measuring
				// settings.
				var textSettings = new CDtTextPropertySettings();

				if (FontSettings != null)
				{
					textSettings.FontName = FontSettings.FontName;
					textSettings.FontSize = FontSettings.FontSize;
					textSettings.IsBold = FontSettings.IsBold;
					textSettings.IsItalic = FontSettings.IsItalic;
				}

				Size textSize = Size.Empty;

				// Measuring an empty string gives the minimum row size, one font line high, which
				// subclasses use as a floor.
				textSize = CDtDataConvertCommon.GetTextSize(textSettings.CultureInfo, textSettings.FontSize, textSettings.FontFamily, textSettings.FontWeight
				, textSettings.FontStyle, textSettings.FontStretch, textSettings.TextDecoration, string.Empty, Brushes.Black, null, new Thickness(TextStampInfo.LineThicknessPx));
				// Example: with LineThicknessPx 2, a measured 44 by 16 becomes 40 by 12.
				m_minimumTextSize = new Size(textSize.Width - (TextStampInfo.LineThicknessPx * 2), textSize.Height - (TextStampInfo.LineThicknessPx * 2));

				Size upperSize = Size.Empty;
				// Only valid rows are measured; an invalid row keeps Size.Empty even if it has
				// text.
				if (isValidUpper == true)
				{
					upperSize = CDtDataConvertCommon.GetTextSize(textSettings.CultureInfo, textSettings.FontSize, textSettings.FontFamily, textSettings.FontWeight
					, textSettings.FontStyle, textSettings.FontStretch, textSettings.TextDecoration, upperText, Brushes.Black, null, new Thickness(TextStampInfo.LineThicknessPx));
					m_upperTextSize = new Size(upperSize.Width - (TextStampInfo.LineThicknessPx * 2), upperSize.Height - (TextStampInfo.LineThicknessPx * 2));
				}

				Size middleSize = Size.Empty;
				if (isValidMiddle == true)
				{

					middleSize = CDtDataConvertCommon.GetTextSize(textSettings.CultureInfo, textSettings.FontSize, textSettings.FontFamily, textSettings.FontWeight
					, textSettings.FontStyle, textSettings.FontStretch, textSettings.TextDecoration, middleText, Brushes.Black, null, new Thickness(TextStampInfo.LineThicknessPx));
					m_middleTextSize = new Size(middleSize.Width - (TextStampInfo.LineThicknessPx * 2), middleSize.Height - (TextStampInfo.LineThicknessPx * 2));
				}

				Size lowerSize = Size.Empty;
				if (isValidLower == true)
				{
					lowerSize = CDtDataConvertCommon.GetTextSize(textSettings.CultureInfo, textSettings.FontSize, textSettings.FontFamily, textSettings.FontWeight
					, textSettings.FontStyle, textSettings.FontStretch, textSettings.TextDecoration, lowerText, Brushes.Black, null, new Thickness(TextStampInfo.LineThicknessPx));
					m_lowerTextSize = new Size(lowerSize.Width - (TextStampInfo.LineThicknessPx * 2), lowerSize.Height - (TextStampInfo.LineThicknessPx * 2));
				}
			}
		}

		/// <summary>
		/// 文字の揃え位置を求める
		/// </summary>
		protected override void calculateTextAlignmentPoint()
		{
			//度揃えと右揃え未サポート
		}

		/// <summary>
		/// 文字のセンタリングした矩形を求める
		/// </summary>
		/// <param name="i_targetSize">[I] 対象のサイズ</param>
		/// <param name="i_center">[I] 対象部分の中心</param>
		/// <returns>文字のセンタリングした矩形</returns>
		protected static Rect getCenteringRect(Size i_targetSize, Point i_center)
		{
			// Example: a size of 40 by 12 centered on (22, 8) gives a rect at (2, 2) with that
			// size.
			var outputRect = Rect.Empty;

			outputRect = new Rect(i_center.X - (i_targetSize.Width / 2), i_center.Y - (i_targetSize.Height / 2), i_targetSize.Width, i_targetSize.Height);

			return outputRect;
		}
		#endregion
	}
}
