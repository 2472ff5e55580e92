/*
 * Keeps one shared CPDFL document alive behind a lock-protected reference count, so callers
 * bracket their work with Init and a matching Term. GetSupportFontNames and CheckSupportImage each
 * take a reference for a single query and release it in finally, but only when their Init
 * returned. ReadAhead works differently: it builds its own throwaway document, renders one blank
 * page and tears it down without touching the shared instance or the count. makeGetImageParam
 * supplies the drawing settings for that render.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Common.PDF
{
	/// <summary>
	/// PDF アプリケーションの共通処理
	/// </summary>
	public static class CDtPDFDocument
	{
		//--------------------------変数--------------------------//
		private static CIwDALVINIADocument s_dalviniaDocument = null;
		/// <summary>
		/// Counts Init calls not yet matched by Term; the shared document is created when Init
		/// finds none and torn down when Term brings this to zero or below.
		/// </summary>
		private static int s_refCount = 0;
		/// <summary>
		/// Guards both fields, so creating or tearing down the document and changing the count
		/// happen as one step across threads.
		/// </summary>
		private static readonly object s_lockPdf = new object();

		//--------------------------メソッド--------------------------//
		/// <summary>
		/// PDF の初期化
		/// </summary>
		public static void Init()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtPDFDocument.Init");
				lock (s_lockPdf)
				{
					// Only an Init that finds no document creates one, calling CNPLPDFLInit before
					// CreateDALVINIADocument; later calls only raise the count.
					if (s_dalviniaDocument == null)
					{
						s_dalviniaDocument = new CIwDALVINIADocument();
						//CPDFL の初期化
						s_dalviniaDocument.CNPLPDFLInit();

						//Document の作成
						s_dalviniaDocument.CreateDALVINIADocument();
					}

					// Reached only after creation succeeded; if creation throws, the exception is
					// logged and rethrown without raising the count.
					s_refCount++;
				}
			}
			catch (Exception eErr)
			{
				CDtDefines.LOGGER.LogErrorException(eErr);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtPDFDocument.Init");
			}
		}

		/// <summary>
		/// PDF の終了
		/// </summary>
		public static void Term()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtPDFDocument.Term");
				lock (s_lockPdf)
				{
					s_refCount--;
					// Teardown runs in the reverse order of Init: delete the document, terminate
					// CPDFL, then dispose.
					if (s_refCount <= 0)
					{
						if (s_dalviniaDocument != null)
						{
							//Document の削除
							s_dalviniaDocument.DeleteDALVINIADocument();
							//CPDFL の終了
							s_dalviniaDocument.CNPLPDFLTerm();
							//薄いパックのメモリ解放
							s_dalviniaDocument.Dispose();
							// Clearing the field lets the next Init build a fresh instance.
							s_dalviniaDocument = null;
						}
					}
				}
			}
			catch (Exception eErr)
			{
				CDtDefines.LOGGER.LogErrorException(eErr);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtPDFDocument.Term");
			}
		}

		/// <summary>
		/// Get supported font names from CPDFL.
		/// </summary>
		/// <returns></returns>
		public static IList<string> GetSupportFontNames()
		{
			IList<string> fonts = null;
			bool isInitialized = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtPDFDocument.GetSupportFontNames");
				Init();
				isInitialized = true;
				// The names are copied into a new list, so the returned list still holds them
				// after Term below.
				fonts = new List<string>(s_dalviniaDocument.GetSupportFontNames());
			}
			catch (Exception ex)
			{
				// Errors are swallowed here, so a failure returns null instead of throwing, unlike
				// CheckSupportImage, which rethrows.
				CDtDefines.LOGGER.LogErrorException(ex);
			}
			finally
			{
				// Term only matches an Init that succeeded.
				if (isInitialized)
				{
					Term();
				}
				CDtDefines.LOGGER.LogFunctionEnd("CDtPDFDocument.GetSupportFontNames", "Return = {0}", fonts);
			}
			return fonts;
		}

		/// <summary>
		/// Check supported image(PNG/BMP/JPEG)
		/// </summary>
		/// <param name="i_imageFilePath"></param>
		/// <returns></returns>
		public static bool CheckSupportImage(string i_imageFilePath)
		{
			bool isSupport = false;
			bool isInitialized = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtPDFDocument.CheckSupportImage", "Argument1 = {0}", i_imageFilePath);
				Init();
				isInitialized = true;
				// The answer comes back through the ref argument and stays false if the call
				// throws.
				s_dalviniaDocument.CheckSupportImage(i_imageFilePath, ref isSupport);
			}
			catch (Exception eErr)
			{
				CDtDefines.LOGGER.LogErrorException(eErr);
				throw;
			}
			finally
			{
				if (isInitialized)
				{
					Term();
				}
				CDtDefines.LOGGER.LogFunctionEnd("CDtPDFDocument.CheckSupportImage", "Return = {0}", isSupport);
			}
			return isSupport;
		}

		/// <summary>
		/// プリンターダイアログ起動時の readahead
		/// </summary>
		public static void ReadAhead()
		{
			// A local instance, kept apart from s_dalviniaDocument and s_refCount, so readahead
			// neither reuses nor disturbs a document held by other callers.
			CIwDALVINIADocument pDALVINIADocument = null;

			try
			{
				CDtDefines.LOGGER.LogPerformanceStart("ReadAhead CPDFL");
				CDtDefines.LOGGER.LogFunctionStart("CDtPDFDocument." + CIwLogger.GetMethodName());

				// readahead様にオブジェクトを作成
				pDALVINIADocument = new CIwDALVINIADocument();
				// CPDFL の初期化
				pDALVINIADocument.CNPLPDFLInit();
				// Documentの作成
				pDALVINIADocument.CreateDALVINIADocument();
				// 読み込みモードで作成
				pDALVINIADocument.Create(IwPageAcquireMode.AcquireModePage);
				// サイズがA4 の白紙ページを1枚挿入する
				IW_DALVINIA_FIXED width = CIwTypeConverter.DoubleToFixed(595.32f);
				IW_DALVINIA_FIXED height = CIwTypeConverter.DoubleToFixed(841.92f);
				pDALVINIADocument.InsertWhitePage(-1, width, height);
				// 1ページ取得
				CIwDALVINIAPage pDALVINIAPage = pDALVINIADocument.AcquirePage(0);

				//リードアヘッドのためページの中身の描画情報
				CIwDrawingInfo complDrawingInfo = makeGetImageParam(0.34, true);
				// An empty buffer passed by ref for DrawToMemory to fill; the rendered bytes are
				// not used afterwards.
				byte[] pDocumentData = new byte[0];
				pDALVINIAPage.DrawToMemory(complDrawingInfo, null, ref pDocumentData);

				//ページの解放
				pDALVINIADocument.ReleasePage(0);
				//ドキュメントのクローズ
				pDALVINIADocument.Close();

				//Document の削除
				pDALVINIADocument.DeleteDALVINIADocument();
				//CPDFL の終了
				pDALVINIADocument.CNPLPDFLTerm();
			}
			catch (Exception eErr)
			{
				// Errors are logged but not rethrown, so a failed readahead does not reach the
				// caller.
				CDtDefines.LOGGER.LogErrorException(eErr);
			}
			finally
			{
				//薄いパックのメモリ解放
				if (pDALVINIADocument != null)
				{
					// Dispose runs in finally, so the wrapper's memory is released whether or not
					// the earlier steps completed.
					pDALVINIADocument.Dispose();
					pDALVINIADocument = null;
				}

				CDtDefines.LOGGER.LogFunctionEnd("CDtPDFDocument." + CIwLogger.GetMethodName());
				CDtDefines.LOGGER.LogPerformanceEnd("ReadAhead CPDFL");
			}
		}

		/// <summary>
		/// CPDFLの描画情報を作る
		/// </summary>
		/// <param name="dwZoom">ズーム倍率</param>
		/// <param name="i_isOutputAnnotation">アノテーションを出力するかをしない = false/ する = true</param>
		/// <returns>CPDFLの描画情報</returns>
		private static CIwDrawingInfo makeGetImageParam(double dwZoom, bool i_isOutputAnnotation)
		{
			CIwDrawingInfo cDrawingInfo = new CIwDrawingInfo();

			//-- 0 は指定なし
			cDrawingInfo.ControlFlags = 0x00000000;
			// The flag replaces the zero set above rather than being combined with it; with true,
			// as ReadAhead passes, ControlFlags stays 0 and annotations are drawn.
			if (!i_isOutputAnnotation)
			{
				//アノテーションを表示しない
				cDrawingInfo.ControlFlags = IwControlFlags.DalviniaCFDisableDrawAnnotation;
			}

			//描画領域 左 IW_DALVINIA_MAXINT を指定すると指定なしとなる
			cDrawingInfo.PageLeft = int.MaxValue;
			//描画領域 上 IW_DALVINIA_MAXINT を指定すると指定なしとなる
			cDrawingInfo.PageTop = int.MaxValue;
			//描画領域 右 IW_DALVINIA_MAXINT を指定すると指定なしとなる
			cDrawingInfo.Right = int.MaxValue;
			//描画領域 下 IW_DALVINIA_MAXINT を指定すると指定なしとなる
			cDrawingInfo.Bottom = int.MaxValue;
			//ズーム倍率
			cDrawingInfo.Zoom = CIwTypeConverter.DoubleToFixed(dwZoom);
			//表示解像度(Ｘ) IW_DALVINIA_MAXINT を指定するとデフォルト解像度
			cDrawingInfo.ResolutionX = CIwTypeConverter.DoubleToFixed(96d);
			//表示解像度(Ｙ) IW_DALVINIA_MAXINT を指定するとデフォルト解像度
			cDrawingInfo.ResolutionY = CIwTypeConverter.DoubleToFixed(96d);
			//描画エリア座標系 デフォルト値 = ページ座標系
			cDrawingInfo.DrawingAreaCoordinate = IwCoordinateType.PdfUserCoordinate;
			//コールバック情報
			cDrawingInfo.CallBackInfo = new CIwCallBackFuncInfo();
			//停止用のイベントオブジェクト名
			cDrawingInfo.CancelEvent = null;
			//カラー変換情報
			cDrawingInfo.ColorSettings = null;
			//画像の回転角
			cDrawingInfo.PageRotateAngle = 0;

			// The callback info is a new default instance and CancelEvent is null, so this render
			// has no named cancel event.
			return cDrawingInfo;
		}
	}
}
