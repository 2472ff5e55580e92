/*
 * Finds annotations stored as draw data in a page's PieceInfo, then either converts them into real
 * PDF annotations or deletes them. All three entry points walk pages 0 to count minus one through
 * the model's page-data interface. Every PieceInfo read or delete acts on the page last loaded
 * with LoadDrawingPage, so each step reloads the page it means. Conversion expands the stored XML
 * into annotation XAML, moves it to page coordinates and creates each annotation. The PieceInfo is
 * deleted only after the whole page succeeds. The optional exception handlers are wrapped, so a
 * handler asking to stop is recorded in m_isStopRequested and reported as AddAnnotationFailed
 * instead of as an exception.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
	/// <summary>
	/// ページのPieceInfoに残っている独自注釈（描画データ付き注釈）をPDF注釈に変換するクラス
	/// </summary>
	internal class CDtPieceInfoConverter
	{
		#region private members

		/// <summary>変換対象のPDFモデル</summary>
		private CDtPDFModel m_pdfModel;

		/// <summary>テキスト変換中の例外を通知するハンドラー</summary>
		private TellCreateTextExceptionHandler m_createTextExceptionHandler;

		/// <summary>イメージ変換中の例外を通知するハンドラー</summary>
		private TellExportImageExceptionHandler m_exportImageExceptionHandler;

		/// <summary>ハンドラーが変換の中止を指示したか</summary>
		private bool m_isStopRequested;

		#endregion

		#region constructors

		/// <summary>
		/// コンストラクタ（変換要否の判定、削除用）
		/// </summary>
		/// <param name="i_pdfModel">PDFモデル</param>
		internal CDtPieceInfoConverter(CDtPDFModel i_pdfModel)
			: this(i_pdfModel, null, null)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_pdfModel">PDFモデル</param>
		/// <param name="i_createTextExceptionHandler">テキスト変換中に発生した例外を取得するハンドラー</param>
		/// <param name="i_exportImageExceptionHandler">イメージ変換中に発生した例外を取得するハンドラー</param>
		internal CDtPieceInfoConverter(CDtPDFModel i_pdfModel, TellCreateTextExceptionHandler i_createTextExceptionHandler, TellExportImageExceptionHandler i_exportImageExceptionHandler)
		{
			if (null == i_pdfModel)
			{
				throw new ArgumentNullException("i_pdfModel");
			}

			m_pdfModel = i_pdfModel;
			// Only the model is required; either handler may be null, which the wrapper methods
			// treat as continue.
			m_createTextExceptionHandler = i_createTextExceptionHandler;
			m_exportImageExceptionHandler = i_exportImageExceptionHandler;
		}

		#endregion

		#region internal methods

		/// <summary>
		/// 独自注釈情報をPDF化する必要があるか否かを判定する
		/// </summary>
		/// <returns>true：いずれかのページにPieceInfoの注釈がある</returns>
		internal bool IsNeedPieceInfoConversion()
		{
			bool retVal = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtPieceInfoConverter.IsNeedPieceInfoConversion");

				CDtPdfPageDataIF pageDataIF = m_pdfModel.GetPdfPageDataIF();
				int pageCount = m_pdfModel.GetPdfBasicIF().GetPageCount();
				// The loop ends at the first page that has PieceInfo annotations, so the result is
				// true as soon as one page has them; with zero pages it stays false.
				for (int pageIndex = 0; pageIndex < pageCount && !retVal; pageIndex++)
				{
					retVal = pageDataIF.IsPieceInfoAnnotationExists(pageIndex);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtPieceInfoConverter.IsNeedPieceInfoConversion", "Return = {0}", retVal);
			}
			return retVal;
		}

		/// <summary>
		/// 独自注釈情報を変換せずに削除する
		/// </summary>
		internal void RemovePieceInfoAnnotation()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtPieceInfoConverter.RemovePieceInfoAnnotation");

				CDtPdfPageDataIF pageDataIF = m_pdfModel.GetPdfPageDataIF();
				int pageCount = m_pdfModel.GetPdfBasicIF().GetPageCount();
				for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
				{
					if (pageDataIF.IsPieceInfoAnnotationExists(pageIndex))
					{
						// PieceInfoの削除は読み込み中のページに対して行われる
						pageDataIF.LoadDrawingPage(pageIndex);
						pageDataIF.DeletePagePieceInfoData();
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtPieceInfoConverter.RemovePieceInfoAnnotation");
			}
		}

		/// <summary>
		/// 独自注釈情報をPDFアノテーションに変換する
		/// </summary>
		/// <param name="i_authorName">作成者名（作成者を持たない注釈に設定する）</param>
		/// <returns>変換結果</returns>
		internal DtConvertPieceInfoResult ConvertPieceInfoToPDFAnnotation(string i_authorName)
		{
			DtConvertPieceInfoResult retVal = DtConvertPieceInfoResult.Success;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtPieceInfoConverter.ConvertPieceInfoToPDFAnnotation", "Argument1 = {0}", i_authorName);

				// Reset on each call, so a stop from an earlier conversion does not turn this
				// call's exceptions into AddAnnotationFailed.
				m_isStopRequested = false;
				CDtPdfPageDataIF pageDataIF = m_pdfModel.GetPdfPageDataIF();
				int pageCount = m_pdfModel.GetPdfBasicIF().GetPageCount();

				// 最初に失敗したページで変換を止める（呼出し元は成功時のみ保存する）
				for (int pageIndex = 0; pageIndex < pageCount && DtConvertPieceInfoResult.Success == retVal; pageIndex++)
				{
					if (pageDataIF.IsPieceInfoAnnotationExists(pageIndex))
					{
						// Pages without PieceInfo are skipped and keep the Success result.
						retVal = convertPage(pageDataIF, pageIndex, i_authorName);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtPieceInfoConverter.ConvertPieceInfoToPDFAnnotation", "Return = {0}", retVal);
			}
			return retVal;
		}

		#endregion

		#region private methods

		/// <summary>
		/// 1ページ分のPieceInfoの注釈をPDF注釈に変換し、変換できたページのPieceInfoを削除する
		/// </summary>
		/// <param name="i_pageDataIF">ページデータIF</param>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <param name="i_authorName">作成者名</param>
		/// <returns>変換結果</returns>
		private DtConvertPieceInfoResult convertPage(CDtPdfPageDataIF i_pageDataIF, int i_pageIndex, string i_authorName)
		{
			DtConvertPieceInfoResult retVal = DtConvertPieceInfoResult.Success;
			// Created before the try, so the finally block can always check its temporary image
			// folder.
			CDtSavedDrawDataAnalyzer savedDrawData = new CDtSavedDrawDataAnalyzer();
			// Stays null until the XAML is ready, so the finally block only ends a search that was
			// actually started.
			CDtDrawDataAnalyzer drawDataAnalyzer = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPieceInfoConverter.convertPage", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_authorName);

				i_pageDataIF.LoadDrawingPage(i_pageIndex);
				Rect mediaBox = i_pageDataIF.GetNowMediaBoxArea();
				Rect cropBox = i_pageDataIF.GetNowCropBoxArea();
				savedDrawData.CompatibleVersion = i_pageDataIF.GetNowPageCompatibleVersion();

				// 描画データ（保存描画データのXML）を注釈XAMLに展開し、ページ座標に合わせる
				string xaml = null;
				// The stream is needed only until the XML string is taken out; it is disposed
				// before the position conversion.
				using (MemoryStream drawData = i_pageDataIF.GetPagePieceInfoData())
				{
					if (null != drawData)
					{
						savedDrawData.DrawData = drawData;
						try
						{
							xaml = savedDrawData.GetDrawDataString();
						}
						catch (XmlException ex)
						{
							CDtDefines.LOGGER.LogWarning("PieceInfoの描画データを読み込めない : " + ex.ToString());
						}
					}
				}
				// A missing stream, unreadable XML and an empty string all end as IllegalData; the
				// page's PieceInfo is kept, and the finally block still cleans up and logs the
				// result.
				if (string.IsNullOrEmpty(xaml))
				{
					retVal = DtConvertPieceInfoResult.IllegalData;
					return retVal;
				}
				xaml = savedDrawData.ConvertAnnotationPosition(xaml, mediaBox, cropBox);

				// 注釈を1つずつ取り出してPDF注釈として作成する（PDF座標なので倍率1、オフセットなし）
				drawDataAnalyzer = new CDtDrawDataAnalyzer(i_pageIndex, xaml, mediaBox, cropBox, 1.0, new Point(0, 0));
				// FindPieceInfoAnnotationsData must run before NextSinglePieceInfoData, which
				// returns null once no annotation is left; FindDataTerminate in the finally block
				// ends this search.
				drawDataAnalyzer.FindPieceInfoAnnotationsData();
				CDtPdfAnnotationIF annotationIF = m_pdfModel.GetPdfAnnotationIF();
				for (CDtAbstractAnnotationInfo annotationInfo = drawDataAnalyzer.NextSinglePieceInfoData();
					null != annotationInfo;
					annotationInfo = drawDataAnalyzer.NextSinglePieceInfoData())
				{
					// 付箋はデータ上の作成者を持つので、それ以外に作成者名を設定する
					if (string.IsNullOrEmpty(annotationInfo.Author))
					{
						annotationInfo.Author = i_authorName;
					}
					try
					{
						// The wrapper methods are passed instead of the caller's handlers, so a
						// handler returning false also sets m_isStopRequested.
						annotationIF.CreateWithoutUndoCache(annotationInfo, this.createTextExceptionHandler, this.exportImageExceptionHandler);
					}
					catch (Exception ex)
					{
						// ハンドラーが中止を指示した場合のみ結果として返し、それ以外の例外は呼出し元に任せる
						if (!m_isStopRequested)
						{
							throw;
						}
						CDtDefines.LOGGER.LogWarning("PieceInfoの注釈をPDF注釈に追加できない : " + ex.ToString());
						// Nothing created earlier on this page is undone here, and the PieceInfo
						// stays because the delete below is never reached.
						retVal = DtConvertPieceInfoResult.AddAnnotationFailed;
						return retVal;
					}
				}

				// 変換したページのPieceInfoを削除する（注釈の作成で別ページが読み込まれていても対象ページに戻す）
				i_pageDataIF.LoadDrawingPage(i_pageIndex);
				i_pageDataIF.DeletePagePieceInfoData();
			}
			finally
			{
				if (null != drawDataAnalyzer)
				{
					drawDataAnalyzer.FindDataTerminate();
				}
				// 展開した画像の一時フォルダを削除する
				if (null != savedDrawData.TemporaryImagePath)
				{
					// Reset runs only when a temporary image path was set.
					savedDrawData.Reset();
				}
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPieceInfoConverter.convertPage", "Return = {0}", retVal);
			}
			return retVal;
		}

		/// <summary>
		/// テキスト変換中の例外を呼出し元のハンドラーに渡し、中止の指示を記録する
		/// </summary>
		/// <param name="i_ex">発生した例外</param>
		/// <returns>true：変換を続行する</returns>
		private bool createTextExceptionHandler(Exception i_ex)
		{
			// A null handler counts as continue, so without handlers no exception is ever marked
			// as a stop. If the caller's handler returns false, the flag is set and false is
			// passed back.
			bool isContinue = (null == m_createTextExceptionHandler) || m_createTextExceptionHandler(i_ex);
			if (!isContinue)
			{
				m_isStopRequested = true;
			}
			return isContinue;
		}

		/// <summary>
		/// イメージ変換中の例外を呼出し元のハンドラーに渡し、中止の指示を記録する
		/// </summary>
		/// <param name="i_ex">発生した例外</param>
		/// <returns>true：変換を続行する</returns>
		private bool exportImageExceptionHandler(Exception i_ex)
		{
			bool isContinue = (null == m_exportImageExceptionHandler) || m_exportImageExceptionHandler(i_ex);
			if (!isContinue)
			{
				m_isStopRequested = true;
			}
			return isContinue;
		}

		#endregion
	}
}
