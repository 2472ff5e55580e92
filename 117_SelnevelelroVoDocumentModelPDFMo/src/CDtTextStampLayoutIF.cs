/*
 * Chooses and runs the layout calculation for a text stamp, and answers whether vertical text can
 * be produced. CalculationTextStampInfo first decides between the legacy layouters and the newer
 * ones. The legacy path is taken only for horizontal stamps whose valid blocks hold no line
 * breaks, are centered and share one font setup, as checked by canTextStampOldFormat and
 * isEqualsFontSettings. The stamp box shape then picks the concrete layouter, which computes the
 * result from a clone of the arguments and is disposed afterwards. CanCreateVerticalText hands its
 * check to a short-lived trial PDF page.
 */
using Selnevel.iW.Common.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
	internal static class CDtTextStampLayoutIF
	{
		#region フィールド
		/// <summary>
		/// Prefix for the function names written to the start and end log entries.
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtTextStampLayoutIF";
		#endregion

		#region メソッド
		/// <summary>
		/// テキストスタンプDLLの位置情報を求める
		/// </summary>
		/// <param name="i_sizing">[I] テキストスタンプサイズ調整モード</param>
		/// <param name="i_textStampInfoArgs">[I] テキストスタンプ情報求めるための引数</param>
		/// <returns>テキストスタンプDLLの位置情報</returns>
		public static CDtTextStampInfo CalculationTextStampInfo(DtTextStampSizings i_sizing, CDtTextStampInfoArgs i_textStampInfoArgs)
		{
			CDtTextStampInfo output = null;
			CDtTextStampLayouterBase layouter = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CalculationTextStampInfo",
				                                  "Argument1 = {0} : Argument2 = {1}", i_sizing, i_textStampInfoArgs);

				// A null argument throws before any layouter is created; the finally block still
				// writes the end log entry, with a null result.
				if (i_textStampInfoArgs == null)
				{
					throw new ArgumentNullException("i_textStampInfoArgs");
				}

				// The chosen layouter receives this clone, while the old-format check below still
				// reads the caller's block list.
				var textStampInfoArgs = i_textStampInfoArgs.Clone();

				// Stays false for vertical stamps, so they always go to the newer layouters.
				var okFontInfoNotChanged = false;

				// テキストスタンプ情報の中で文字情報が存在している行の中の各フォントが変更していないことをチェック
				if (i_textStampInfoArgs.Direction == DtTextStampDirection.Horizontal)
				{
					okFontInfoNotChanged = canTextStampOldFormat(i_textStampInfoArgs.BlockInfoList);
				}
				if (okFontInfoNotChanged == true)
				{
					// Square and RoundSquare share one layouter in both branches, and None selects
					// a layouter without a frame.
					switch (textStampInfoArgs.StampBoxType)
					{
						case StampBoxTypes.None:
							layouter = new CDtTextStampOldFramelessLayouter();
							break;
						case StampBoxTypes.Square:
						case StampBoxTypes.RoundSquare:
							layouter = new CDtTextStampSquareOldFrameLayouter();
							break;
						case StampBoxTypes.Round:
							layouter = new CDtTextStampRoundOldFrameLayouter();
							break;
						case StampBoxTypes.Oval:
							layouter = new CDtTextStampOvalOldFrameLayouter();
							break;
					}
				}
				else
				{
					switch (textStampInfoArgs.StampBoxType)
					{
						case StampBoxTypes.None:
							layouter = new CDtTextStampFramelessLayouter();
							break;
						case StampBoxTypes.Square:
						case StampBoxTypes.RoundSquare:
							layouter = new CDtTextStampSquareFrameLayouter();
							break;
						case StampBoxTypes.Round:
							layouter = new CDtTextStampRoundFrameLayouter();
							break;
						case StampBoxTypes.Oval:
							layouter = new CDtTextStampOvalFrameLayouter();
							break;
					}
				}

				output = layouter.CalculationTextStampInfo(i_sizing, textStampInfoArgs);
			}
			finally
			{
				// Runs even when the layout throws: the layouter is still disposed, and the end
				// log then records a null result.
				if (layouter != null)
				{
					layouter.Dispose();
				}

				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CalculationTextStampInfo", "Return = {0}", output);
			}

			return output;
		}

		/// <summary>
		/// 縦書きのテキストが生成できるかを確認する
		/// </summary>
		public static bool CanCreateVerticalText(string i_text, double i_fontSize, string i_fontName, bool i_isBold, bool i_isItalic, string i_defaultFontName)
		{
			var result = false;
			// Null or empty text counts as creatable without measuring anything.
			if (string.IsNullOrEmpty(i_text) == true)
			{
				result = true;
			}
			else
			{
				// The trial page is initialized before the query, and the using block disposes it
				// afterwards.
				using (var pdfTrialPage = new CDtPDFTrialPage())
				{
					pdfTrialPage.Initialize();

					result = pdfTrialPage.CanCreateVerticalText(i_text, i_fontSize, i_fontName, i_isBold, i_isItalic, i_defaultFontName);
				}
			}

			return result;
		}
		/// <summary>
		/// Decides whether the legacy layout applies: no valid block may span more than one line,
		/// and isEqualsFontSettings must accept the blocks. Example: a valid block with text "A" +
		/// Environment.NewLine + "B" splits into two pieces, so the result is false without any
		/// font comparison.
		/// </summary>
		private static bool canTextStampOldFormat(IList<CDtTextStampBlockInfoArgs> i_blockInfoList)
		{
			var okFontInfoNotChanged = true;

			// The line-break check below runs only when this count is between zero and three; with
			// more valid blocks it is skipped and only the font comparison decides.
			int intvalidTextStampBlockCount = i_blockInfoList.Count(j => j.IsValid);

			bool okDoubleByteWhiteSpaceOld = true;

			if (intvalidTextStampBlockCount >= 0 && intvalidTextStampBlockCount <= 3)
			{
				// Splitting on the platform newline string yields more than one piece whenever the
				// text contains it.
				string[] separator = { Environment.NewLine };

				for (var i = 0; i < i_blockInfoList.Count; i++)
				{

					if (i_blockInfoList[i].IsValid)
					{

						string strTestString = i_blockInfoList[i].Text;

						if (!string.IsNullOrEmpty(strTestString))
						{
							string[] strSepCheck = strTestString.Split(separator, StringSplitOptions.None);

							int intRowCount = strSepCheck.Count();

							if (intRowCount > 1)
							{
								okDoubleByteWhiteSpaceOld = false;
							}
						}
					}
				}
			}


			if (okDoubleByteWhiteSpaceOld)
			{
				okFontInfoNotChanged = isEqualsFontSettings(i_blockInfoList);
			}
			else
			{
				okFontInfoNotChanged = false;
			}

			return okFontInfoNotChanged;
		}

		/// <summary>
		/// 全ブロックのフォント情報が同一であるかの確認
		/// </summary>
		/// <param name="i_blockInfoList"></param>
		/// <returns></returns>
		private static bool isEqualsFontSettings(IList<CDtTextStampBlockInfoArgs> i_blockInfoList)
		{
			var result = true;

			string strComparisonFontName = null;
			double dblComparisonFontSize = 0;
			var isComparisonBold = false;
			var isComparisonItalic = false;
			var isComparisonUnderline = false;
			var isComparisonStrikeThrough = false;

			for (var i = 0; i < i_blockInfoList.Count; i++)
			{
				// 対象となるブロックの情報がなかったら、次の繰り返しへ
				if (i_blockInfoList[i] == null || i_blockInfoList[i].IsValid == false)
				{
					continue;
				}

				var fontSettings = i_blockInfoList[i].FontSettings;
				if (fontSettings == null)
				{
					continue;
				}

				// Every remaining block must be center-aligned; any other alignment rules out the
				// legacy layout.
				if (i_blockInfoList[i].Alignment != DtTextStampAlignment.Center)
				{
					result = false;
					break;
				}

				// Once a font name has been recorded, each further block is compared field by
				// field, and any difference stops the loop with false.
				if (strComparisonFontName != null)
				{
					if (strComparisonFontName == fontSettings.FontName &&
						dblComparisonFontSize == fontSettings.FontSize &&
						isComparisonBold == fontSettings.IsBold &&
						isComparisonItalic == fontSettings.IsItalic &&
						isComparisonUnderline == fontSettings.IsUnderline &&
						isComparisonStrikeThrough == fontSettings.IsStrikethrough)
					{
						continue;
					}

					result = false;
					break;
				}

				// Records the reference settings from the current block; if its FontName is null,
				// the next block becomes the reference again.
				strComparisonFontName = fontSettings.FontName;
				dblComparisonFontSize = fontSettings.FontSize;
				isComparisonBold = fontSettings.IsBold;
				isComparisonItalic = fontSettings.IsItalic;
				isComparisonUnderline = fontSettings.IsUnderline;
				isComparisonStrikeThrough = fontSettings.IsStrikethrough;

			}

			return result;
		}
		#endregion
	}
}
