/*
 * A print option set that holds annotation output flags, image-printing settings, a default import
 * size, an author name and a message flag. Most properties cannot be set from outside the
 * assembly, and the image-printing fields are private, so they are only read through
 * GetImageResolution. The copy constructor duplicates every field, private ones included, so a
 * caller can take a separate copy before changing the internal setters.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
	/// <summary>
	/// Public print option
	/// </summary>
	public class CDtPrintOption
	{
		/// <summary>
		/// ログ出力のクラス名
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtPrintOption";




		/// <summary>
		/// アノテーションを印刷するかどうか
		/// TRUE: 印刷する　FALSE: 印刷しない
		/// </summary>
		public bool IsOutputAnnotation { get; internal set; }

		/// <summary>
		/// イメージ化印刷をするかどうか
		/// TRUE: イメージ化印刷をする　FALSE: しない
		/// </summary>
		private bool m_isPrintAsImage;

		/// <summary>
		/// イメージ化印刷で利用する画像解像度
		/// </summary>
		private int m_resolutionOfPrintingAsImage;

        /// <summary>
        /// 用紙外のアノテーションを印刷するかどうか
        /// TRUE: 印刷する　FALSE: 印刷しない
        /// </summary>
        public bool IsPrintOutsidePageAnnotation { get; internal set; }

		/// <summary>
		/// 既定の取込みサイズ。
		/// mmについては整数を取る。
		/// </summary>
		public Size DefaultImportImageSize { get; private set; }

		/// <summary>
		/// 作者名
		/// </summary>
		public string AuthorName { get; private set; }

		/// <summary>
		/// 最大重送数超過時のエラーをチェックする
		/// </summary>
		public bool IsShowEcoStapleMaximumOverSideMessage { get; private set; }


		/// <summary>
		/// private constructor
		/// </summary>
		private CDtPrintOption()
		{
		}

		/// <summary>
		/// Constructor for create instance.
		/// </summary>
		/// <param name="i_isOutputAnnotation">True if print annotation</param>
		/// <param name="i_isPrintAsImage">印刷to印刷イメージ化出力</param>
		/// <param name="i_resolutionOfPrintingAsImage">画像解像度</param>
		/// <param name="i_defaultImportImageSize">既定の取込みサイズ</param>
		/// <param name="i_authorName">作者名</param>
		/// <param name="i_isShowEcoStapleMaximumOverSideMessage">最大重送数超過時のエラーをチェックする</param>
		public CDtPrintOption(bool i_isOutputAnnotation, bool i_isPrintAsImage, int i_resolutionOfPrintingAsImage, 
                              Size i_defaultImportImageSize, string i_authorName, bool i_isShowEcoStapleMaximumOverSideMessage)
		{
			// The public constructor takes every setting except outside-page annotation printing.
			this.IsOutputAnnotation = i_isOutputAnnotation;
			this.m_isPrintAsImage = i_isPrintAsImage;
			this.m_resolutionOfPrintingAsImage = i_resolutionOfPrintingAsImage;
			this.DefaultImportImageSize = i_defaultImportImageSize;
			this.AuthorName = i_authorName;
            this.IsShowEcoStapleMaximumOverSideMessage = i_isShowEcoStapleMaximumOverSideMessage;
            // This flag always starts false here; it can only change through its internal setter
            // or by being copied from another instance.
            this.IsPrintOutsidePageAnnotation = false;
		}

		/// <summary>
		/// コピーコンストラクタ
		/// </summary>
		/// <param name="i_printOption">印刷オプション</param>
		internal CDtPrintOption(CDtPrintOption i_printOption)
		{
			// A null source throws before anything is copied, so a copy never comes out
			// half-filled.
			if (i_printOption == null) {
				throw new ArgumentNullException("i_printOption");
			}

			this.IsOutputAnnotation             				= i_printOption.IsOutputAnnotation;
			this.m_isPrintAsImage               				= i_printOption.m_isPrintAsImage;
			this.m_resolutionOfPrintingAsImage  				= i_printOption.m_resolutionOfPrintingAsImage;
			// Size is a struct, so the copy gets its own value; AuthorName shares the same
			// immutable string.
			this.DefaultImportImageSize 						= i_printOption.DefaultImportImageSize;
			this.AuthorName                     				= i_printOption.AuthorName;
			this.IsShowEcoStapleMaximumOverSideMessage      	= i_printOption.IsShowEcoStapleMaximumOverSideMessage;
			this.IsPrintOutsidePageAnnotation					= i_printOption.IsPrintOutsidePageAnnotation;
		}

		/// <summary>
		/// イメージ化印刷時の解像度の取得
		/// </summary>
		/// <param name="i_documentOutputFacade">ドキュメント出力ファサード</param>
		/// <returns>解像度</returns>
		internal int GetImageResolution(CDtDocumentOutputFacade i_documentOutputFacade)
		{
			int retval = 0;

			try {
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetImageResolution", "Argument1 = {0}", i_documentOutputFacade);

				// The null check comes before the image-printing test, so a null facade throws
				// even when image printing is off. The finally block then logs a return of 0.
				if (i_documentOutputFacade == null) {
					throw new ArgumentNullException("i_documentOutputFacade");
				}

				// When image printing is off, the result stays 0, and callers receive 0 in that
				// case.
				if (this.m_isPrintAsImage) {

					// Faxの場合はDocumentに記録されている解像度を採用する
					if (i_documentOutputFacade.IsFax()) {
						// For a fax, the document's print quality is tried first. If it reports
						// 200, then 200 is returned and the configured value is ignored.
						retval = i_documentOutputFacade.GetPrintQuality();
					}

					// 何らかの理由で上のif文で解像度が求められなかった場合は
					// m_resolutionOfPrintingAsImageを利用する
					if (retval <= 0) {
						// A non-fax device, or a fax quality of 0 or less, falls back to the
						// configured value. For example, a fax quality of 0 with a configured 300
						// returns 300; a configured 0 would still return 0.
						retval = this.m_resolutionOfPrintingAsImage;
					}
				}
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetImageResolution", "Return = {0}", retval);
			}

			return retval;
		}

		/// <summary>
		/// デバッグ用文字列を取得する関数
		/// </summary>
		/// <returns>デバッグ用文字列</returns>
		public override String ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			
			// The two private image-printing fields are not included in this debug string.
			stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
			stringBuilder.AppendFormat(CultureInfo.CurrentCulture, ", IsOutputAnnotation: {0}", this.IsOutputAnnotation);
			stringBuilder.AppendFormat(CultureInfo.CurrentCulture, ", DefaultImportImageSize: {0}", this.DefaultImportImageSize);
			stringBuilder.AppendFormat(CultureInfo.CurrentCulture, ", AuthorName: {0}", this.AuthorName);
            stringBuilder.AppendFormat(CultureInfo.CurrentCulture, ", IsShowEcoStapleMaximumOverSideMessage: {0}", this.IsShowEcoStapleMaximumOverSideMessage);
            stringBuilder.AppendFormat(CultureInfo.CurrentCulture, ", IsPrintOutsidePageAnnotation: {0}", this.IsPrintOutsidePageAnnotation);
            return stringBuilder.ToString();
		}
	}
}
