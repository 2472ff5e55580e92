/*
 * Turns a list of imposed prepress data into pages of a PDF output manager and, when a devmode
 * operator is set, records printer settings page by page alongside them. Export, Print and FaxSend
 * all call layout, which brackets the run with font reuse and hands each prepress to imposition.
 * imposition places every layout of each printable page with ImposePage, exports a Variable field
 * page first when the layout lists field ids, then adds the page's decorations through
 * drawDecorations. Decorations become addition data built by createAdditionData and the
 * create...AnnotationData helpers, and decoration images are cached per decoration id in a nested
 * manager. The running devmode page counter, the cancel flag and the ask-once error flags live on
 * the instance and are reset only by the two-argument constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Variable;
using DtPrepress = Selnevel.elroVo.Binder.Prepress.CDtPrepress;
using PDFModelCommon = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using TypeConvert = Selnevel.iW.Common.Library.Data.CIwTypeConverter;
using Point = System.Windows.Point;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.elroVo.Binder.Output
{
	/// <summary>
	/// 面付け後ドキュメントモデルの作成クラス
	/// </summary>
	internal class CDtLayoutedDocumentMaker
	{
		#region == インナークラス ==

		/// <summary>
		/// フィールドデータ出力設定クラス
		/// </summary>
		internal class CDtVariablePrintOption
		{
			/// <summary>
			/// フィールドデータを含むPDFマネジャを取得／設定します。
			/// </summary>
			/// <value>フィールドデータを含むPDFマネジャ</value>
			public CDtPDFVariableIF VariablePDFManager { get; set; }

			/// <summary>
			/// Variableライブラリを取得／設定します。
			/// </summary>
			/// <value>Variableライブラリ</value>
			public CDtVDPManager VariableLibrary { get; set; }

			/// <summary>
			/// Variableライブラリに渡すレコード番号を取得／設定します。
			/// </summary>
			/// <value>レコード番号</value>
			public int VariableRecordIndex { get; set; }

		}

		/// <summary>
		/// 装飾イメージ管理クラス
		/// </summary>
		private class CDtDecorationImageManager
		{
			/// <summary>
			/// 装飾IDごとの画像データ
			/// </summary>
			private System.Collections.Hashtable m_imageDataList;
			/// <summary>
			/// 装飾IDごとの画像形式
			/// </summary>
			private System.Collections.Hashtable m_imageFormatList;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			public CDtDecorationImageManager()
			{
				// Both tables start empty and are filled together in GetDecorationImageData, so a
				// decoration id is either in both or in neither.
				try
				{
					CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "."
						+ MethodBase.GetCurrentMethod().Name);

					m_imageDataList = new System.Collections.Hashtable();
					m_imageFormatList = new System.Collections.Hashtable();
				}
				catch (System.Exception e)
				{
					CDtDefines.LOGGER.LogErrorException(e);
					// Construction failures are logged and rewrapped as CIwException, with the
					// return code that CDtDefines.ReturnCode picks for the Layouted class code.
					throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, e, "BOT",
						CDtDefines.ReturnCode(e, ClassCode.Layouted));
				}
				finally
				{
					CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "."
						+ MethodBase.GetCurrentMethod().Name);
				}
			}

			/// <summary>
			/// 装飾項目の画像データを取得します
			/// </summary>
			/// <param name="i_decorationItemImage">画像情報を保持している装飾情報</param>
			/// <param name="i_decorationId">装飾ID</param>
			/// <returns>画像データの配列</returns>
			public Byte[] GetDecorationImageData(CDtDecorationItemImage i_decorationItemImage, string i_decorationId)
			{
				Byte[] decorationImageData = null;

				try
				{
					CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "."
						+ MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}",
						i_decorationItemImage, i_decorationId);

					// Hashtable returns null for a missing key, so null here means this id has not
					// been converted yet. Once an id is cached, later calls return the stored
					// bytes even if a different image item is passed, so the first image seen for
					// an id wins.
					decorationImageData = (Byte[])m_imageDataList[i_decorationId];
					if (null == decorationImageData)
					{
						// The bitmap is disposed when this block ends; only the byte array and the
						// detected format are kept.
						using (Bitmap decorateBitmap = new Bitmap(i_decorationItemImage.DecorationImage))
						{
							ImageConverter converter = new ImageConverter();
							// ImageConverter turns the bitmap into a byte array, which
							// createImageAnnotationData later hands to
							// CDtImageData.SetImageMemory.
							decorationImageData = (Byte[])converter.ConvertTo(decorateBitmap, typeof(Byte[]));

							DtImageKind format = default(DtImageKind);
							// The format is chosen by comparing the RawFormat GUID with the GDI+
							// Bmp, Jpeg and Tiff formats. Anything else is rejected.
							if (decorateBitmap.RawFormat.Guid == ImageFormat.Bmp.Guid)
							{
								format = DtImageKind.Bmp;
							}
							else if (decorateBitmap.RawFormat.Guid == ImageFormat.Jpeg.Guid)
							{
								format = DtImageKind.Jpeg;
							}
							else if (decorateBitmap.RawFormat.Guid == ImageFormat.Tiff.Guid)
							{
								format = DtImageKind.Tiff;
							}
							else
							{
								// The exception is thrown before either table is touched. An
								// unsupported image therefore leaves no cache entry and is
								// converted and rejected again on every later call with the same
								// id.
								ArgumentException ex = new ArgumentException("非サポートのイメージ形式のデータが指定されました");
								CDtDefines.LOGGER.LogError("{0}", ex.Message);
								throw ex;
							}
							// Data and format are added as a pair. Add cannot meet a duplicate key
							// here, because the lookup above found no entry for this id.
							m_imageDataList.Add(i_decorationId, decorationImageData);
							m_imageFormatList.Add(i_decorationId, format);
						}
					}
				}
				catch (System.Exception e)
				{
					CDtDefines.LOGGER.LogErrorException(e);
					// Errors are logged and rethrown unchanged; createImageAnnotationData and
					// addDrawingAdditionData log them again, and drawDecorations turns them into
					// CIwException.
					throw;
				}
				finally
				{
					CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "."
						+ MethodBase.GetCurrentMethod().Name, "Return = {0}", decorationImageData);
				}

				return (decorationImageData);
			}

			/// <summary>
			/// 装飾項目の画像形式を取得します
			/// </summary>
			/// <param name="i_decorationItemImage">画像情報を保持している装飾情報</param>
			/// <param name="i_decorationId">装飾ID</param>
			/// <returns>装飾画像形式</returns>
			public DtImageKind GetDecorationImageFormat(CDtDecorationItemImage i_decorationItemImage, string i_decorationId)
			{
				DtImageKind imageFormat = default(DtImageKind);

				try
				{
					CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "."
						+ MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}",
						i_decorationItemImage, i_decorationId);

					// A null format entry means the id is not cached yet, so
					// GetDecorationImageData fills both tables. It throws for unsupported formats,
					// so the cast below only ever reads a stored value.
					if (null == m_imageFormatList[i_decorationId])
					{
						GetDecorationImageData(i_decorationItemImage, i_decorationId);
					}
					// The Hashtable holds the enum boxed, so it is unboxed back to DtImageKind.
					imageFormat = (DtImageKind)m_imageFormatList[i_decorationId];
				}
				catch (System.Exception e)
				{
					CDtDefines.LOGGER.LogErrorException(e);
					throw;
				}
				finally
				{
					CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "."
						+ MethodBase.GetCurrentMethod().Name, "Return = {0}", imageFormat);
				}

				return (imageFormat);
			}
		}

		#endregion


		#region == メンバーフィールド ==

		/// <summary>
		/// クラス名
		/// </summary>
		private const string LOG_CLASSNAME = "CDtLayoutedDocumentMaker";
		/// <summary>
		/// 面付けデータ
		/// </summary>
		private ReadOnlyCollection<CDtPrepress> m_prepressList;
		/// <summary>
		/// ページ番号(プリンタ出力用のページ番号としても使います)
		/// </summary>
		private int m_pageNumber = 0;
		/// <summary>
		/// 装飾データのイメージ 複数部数印刷をした際の装飾イメージデータ格納用
		/// </summary>
		private CDtDecorationImageManager m_decorationImageManager = null;
		/// <summary>
		/// 出力モード
		/// </summary>
		private DtPrintMode m_printMode = DtPrintMode.DriverMode;
		/// <summary>
		/// Variable描画エラーのキャンセルフラグ
		/// </summary>
		private bool m_isVariableDrawingErrorCancel = false;
		#endregion


		#region == イベント ==

		/// <summary>
		/// エラー時に継続するかを確認するためのイベントハンドラです。
		/// </summary>
		public event System.EventHandler<CDtOutputEventArgs> CheckContinueEventHandler;

		#endregion


		#region == 外部プロパティ ==


		/// <summary>
		/// 注釈リスト付きで出力するか
		/// </summary>
		internal bool AnnotationOption { get; set; }

		/// <summary>
		/// Variableフィールド印刷オプションを取得／設定します。
		/// </summary>
		/// <value>Variableフィールド印刷オプション</value>
		internal CDtVariablePrintOption VariablePrintOption { get; set; }

		/// <summary>
		/// キャンセルする
		/// </summary>
		/// <value>キャンセルする場合true、それ以外はfalse</value>
		internal bool IsCancel { get; set; }

		/// <summary>
		/// 注釈の継続有無の確認フラグを取得／設定します。
		/// </summary>
		/// <value>注釈の継続有無の確認済みを示すfalse、それ以外はtrue</value>
		internal bool IsCheckAnnotationErrorContinue { get; set; }

		/// <summary>
		/// 装飾の継続有無の確認フラグを取得／設定します。
		/// </summary>
		/// <value>装飾の継続有無の確認済みを示すfalse、それ以外はtrue</value>
		internal bool IsCheckDecorationErrorContinue { get; set; }

		/// <summary>
		/// テキストフィールドの継続有無の確認フラグを取得／設定します。
		/// </summary>
		/// <value>テキストフィールドの継続有無の確認済みを示すfalse、それ以外はtrue</value>
		internal bool IsCheckVariableTextErrorContinue { get; set; }

		/// <summary>
		/// イメージフィールドの継続有無の確認フラグを取得／設定します。
		/// </summary>
		/// <value>イメージフィールドの継続有無の確認済みを示すfalse、それ以外はtrue</value>
		internal bool IsCheckVariableImageErrorContinue { get; set; }

		/// <summary>
		/// Devmode操作クラスを取得／設定します
		/// </summary>
		/// <value>Devmode操作クラス</value>
		internal CDtDevmodeOperator DevmodeOperator { get; set; }

		/// <summary>
		/// 手差し面の印刷設定情報リストを取得／設定します
		/// </summary>
		/// <value>手差し面の印刷設定リスト</value>
		internal Dictionary<int,CDtManuscriptPrintSettings> ManuscriptPrintSettingsList { get; set; }

		/// <summary>
		/// 裁ち落としの外側の注釈出力の有無。
		/// 見当色&見当線の出力ON時のみ設定。
		/// </summary>
		/// <value>裁ち落としの外側を出力する場合true</value>
		internal bool IsOutputOutsidePageAnnoation { get; set; }


		#endregion

		#region == コンストラクタ ==

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtLayoutedDocumentMaker()
		{

		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_prepressList">出力対象のプリプレス情報のリスト</param>
		/// <param name="i_printMode">出力モード</param>
		public CDtLayoutedDocumentMaker(ReadOnlyCollection<DtPrepress> i_prepressList, DtPrintMode i_printMode)
		{
			// Every option is reset to its default. AnnotationOption, VariablePrintOption,
			// DevmodeOperator, ManuscriptPrintSettingsList and the other properties must therefore
			// be set after construction and before Export, Print or FaxSend.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
						"Argument1 = {0} : Argument2 = {1}", i_prepressList, i_printMode);

				m_prepressList = i_prepressList;
				AnnotationOption = false;
				VariablePrintOption = null;
				IsCancel = false;
				IsCheckAnnotationErrorContinue = false;
				IsCheckDecorationErrorContinue = false;
				IsCheckVariableTextErrorContinue = false;
				IsCheckVariableImageErrorContinue = false;
				DevmodeOperator = null;
				// The devmode page index is reset only here. It advances once per printable page
				// across every prepress in the list.
				m_pageNumber = 0;
				m_printMode = i_printMode;
				m_isVariableDrawingErrorCancel = false;
				// One image cache per instance, so an image converted once is reused for every
				// later page that carries the same decoration id.
				m_decorationImageManager = new CDtDecorationImageManager();
			}
			catch (System.Exception e)
			{
				CDtDefines.LOGGER.LogErrorException(e);
				throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, e, "BOT",
					CDtDefines.ReturnCode(e, ClassCode.Layouted));
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion

		#region == パブリックメソッド(外部メソッド) ==

		/// <summary>
		/// 指定したPDF IO管理者に面付け後のドキュメントモデルを出力します。
		/// </summary>
		/// <param name="i_outputPDFManager">PDF出力クラス</param>
		/// <exception cref="System.ArgumentNullException">i_outputPDFManagerにnullを指定した場合</exception>
		/// <exception cref="Selnevel.iW.Common.Exception.CIwException">処理に失敗した場合</exception>
		public void Export(CDtPdfOutputIF i_outputPDFManager)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtLayoutedDocumentMaker.Export",
					"Argument1 = {0}", i_outputPDFManager);

				// Export is the only entry point that checks the manager for null. It passes
				// i_export true, so decorations are always made as annotations and inserter
				// information reaches ImposePage.
				if (null == i_outputPDFManager)
				{
					throw new ArgumentNullException("i_outputPDFManager");
				}

				// Export never prints onto a manuscript side, so font reuse is always started and
				// every printable page is inserted into the manager.
				layout(i_outputPDFManager, true, false);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtLayoutedDocumentMaker.Export");
			}
		}

        /// <summary>
		/// 指定したPDF IO管理者を使用して面付け後のドキュメントモデルを印刷(又はFAX送信)します。
        /// </summary>
        /// <param name="io_outputPDFManager">PDF出力クラス</param>
        /// <param name="i_isManuscriptPrint">手差し面への印刷がある場合はon</param>
        /// <exception cref="Selnevel.iW.Common.Exception.CIwException">処理に失敗した場合</exception>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public void Print(CDtPdfOutputIF io_outputPDFManager, bool i_isManuscriptPrint)
		{
            try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0} : Argument2 = {1}", io_outputPDFManager, i_isManuscriptPrint);
				CDtDefines.LOGGER.LogPerformanceStart("#PrintPerformance : LayoutedDocument");

				// Print passes i_export false. With AnnotationOption set, decorations are
				// therefore written into page contents instead of as annotations.
				layout(io_outputPDFManager, false, i_isManuscriptPrint);
			}
			catch (CIwException)
			{
				// CIwException from layout passes through unchanged, including the code-10000
				// cancel. Any other exception is logged and wrapped with the Layouted return code.
				throw;
			}
			catch (System.Exception e)
			{
				CDtDefines.LOGGER.LogErrorException(e);
				throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, e, "BOT",
					CDtDefines.ReturnCode(e, ClassCode.Layouted));

			}
			finally
			{
				// The performance markers bracket the whole layout, and the finally keeps them
				// paired even when the run is cancelled or fails.
				CDtDefines.LOGGER.LogPerformanceEnd("#PrintPerformance : LayoutedDocument");
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Result1 = {0}", io_outputPDFManager);
			}
		}

        /// <summary>
        /// 指定したPDF IO管理者を使用して面付け後のドキュメントモデルをFAX出力にて、FAX送信を行います。
        /// </summary>
        /// <param name="io_outputPDFManager">PDF出力マネジャ</param>
        /// <param name="i_isManuscriptPrint">手差し面への印刷がある場合はon</param>
        /// <exception cref="Selnevel.iW.Common.Exception.CIwException">処理に失敗した場合</exception>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public void FaxSend(CDtPdfOutputIF io_outputPDFManager, bool i_isManuscriptPrint)
        {
            try
            {
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0} : Argument2 = {1}", io_outputPDFManager, i_isManuscriptPrint);
				CDtDefines.LOGGER.LogPerformanceStart("#PrintPerformance : LayoutedDocument");

				// Makes the same layout call as Print with i_export false. The two differ only in
				// the method name written to logs and exceptions.
				layout(io_outputPDFManager, false, i_isManuscriptPrint);
            }
			catch (CIwException)
			{
				throw;
			}
			catch (System.Exception e)
			{
				CDtDefines.LOGGER.LogErrorException(e);
				throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, e, "BOT",
					CDtDefines.ReturnCode(e, ClassCode.Layouted));
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("#PrintPerformance : LayoutedDocument");
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Result1 = {0}", io_outputPDFManager);
			}
		}

		#endregion

		#region == sealedメソッド ==

		/// <summary>
		/// 面付けデータから注釈の情報を生成し、
		/// 指定したPDF IO管理者に面付け後のドキュメントモデルを出力します。
		/// </summary>
		/// <param name="io_outputPDFManager">PDF出力クラス</param>
		/// <param name="i_isManuscriptPrint">手差し面への印刷がある場合はon</param>
		/// <param name="i_export">印刷(または面付けデータ出力・ファックス送信)か</param>
		/// <exception cref="Selnevel.iW.Common.Exception.CIwException">処理に失敗した場合</exception>
		private void layout(CDtPdfOutputIF io_outputPDFManager, bool i_export, bool i_isManuscriptPrint)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtLayoutedDocumentMaker.layout",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					io_outputPDFManager, i_export, i_isManuscriptPrint);

				// 出力開始
                if (!i_isManuscriptPrint)
				{
					// フォント再利用開始
					io_outputPDFManager.StartFontReuse();
				}
                // Every prepress receives this same author name value, and drawDecorations
                // forwards it to DrawObject.
                string authorName = string.Empty;
				// The inner finally ends font reuse even if a prepress throws or the run is
				// cancelled, pairing the StartFontReuse call above. In manuscript printing neither
				// call is made.
				try
				{
					foreach (DtPrepress prepress in m_prepressList)
					{
						// Prepresses are processed in list order and share m_pageNumber, so the
						// second prepress's devmode entries continue the numbering after the first
						// one's printable pages.
						imposition(prepress, io_outputPDFManager, i_export, authorName, i_isManuscriptPrint);
						// cancelCheck throws the code-10000 CIwException when IsCancel is set. The
						// catch below rethrows it as it is, which skips the remaining prepresses.
						cancelCheck();
					}
				}
				finally
				{
                    // 出力終了
					if (!i_isManuscriptPrint)
					{
						// フォント再利用終了
						io_outputPDFManager.EndFontReuse();
					}
				}
			}
			catch (CIwException)
			{
				throw;
			}
			catch (System.Exception e)
			{
				CDtDefines.LOGGER.LogErrorException(e);
				// Export has no catch of its own, so its failures inside layout arrive as
				// CIwException from here, while its null check surfaces as ArgumentNullException.
				throw new CIwException("CDtLayoutedDocumentMaker.layout", e, "BOT",
					CDtDefines.ReturnCode(e, ClassCode.Layouted));
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLayoutedDocumentMaker.layout",
					"Result1 = {0}", io_outputPDFManager);
			}
		}

		/// <summary>
		/// プリプレスデータの面付けを行います
		/// </summary>
		/// <param name="i_prepress">プリプレス情報</param>
		/// <param name="io_outputPDFManager">PDF出力クラス</param>
		/// <param name="i_export">印刷(または面付けデータ出力・ファックス送信)か</param>
		/// <param name="i_authorName">装飾に使用するアプリケーション名</param>
		/// <param name="i_isManuscriptPrint">手差し面への印刷がある場合はon</param>
		/// <exception cref="Selnevel.iW.Common.Exception.CIwException">処理に失敗した場合</exception>
		private void imposition(DtPrepress i_prepress, CDtPdfOutputIF io_outputPDFManager, bool i_export,
			string i_authorName, bool i_isManuscriptPrint)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
					i_prepress, io_outputPDFManager, i_export, i_authorName, i_isManuscriptPrint);

				// 面付け差し込み
				int pageCnt = 0;
				// This is local to one prepress, so the first page of each prepress gets that
				// prepress's SubsetStapleState and later pages get None.
				bool isFaceUpMailerOn = false;
                bool isExportPageInserter = i_export;	// 面付けデータ保存の場合にインサータ設置位置の情報があれば出力する
                bool isAddedMailerPosition = false;	// 既に面付けMailer設置位置をCDevmodeに追加済みかどうかのフラグ

				// Variableフィールドのテキスト描画用ユーザエラーイベント
				if (null != VariablePrintOption
					&& null != VariablePrintOption.VariablePDFManager)
				{
					// The Variable manager's error callbacks are bound again at each prepress, so
					// text and image errors raised inside ExportPage reach this instance's
					// ask-once handlers.
					VariablePrintOption.VariablePDFManager.CreateTextExceptionHandler
                        = new TellCreateTextExceptionHandler(createVariableTextExceptionHandler);
					// Variableフィールドのイメージ描画用ユーザエラーイベント
					VariablePrintOption.VariablePDFManager.ExportImageExceptionHandler
                        = new TellExportImageExceptionHandler(createVariableImageExceptionHandler);
				}

				// Non-printable pages get no placement, no paper entries and no advance of
				// m_pageNumber, but the binder and inserter block after this if still runs for
				// them.
				foreach (CDtLayoutedPage layoutedPage in i_prepress.LayoutedPageList)
				{
					//低解像度のBPC対応のためのBlankページを出力しない
					if (layoutedPage.IsPrintable)
					{
						if (!i_isManuscriptPrint)
						{
							// In manuscript printing no page is inserted and no layout is placed;
							// only devmode information is written for the page.
							int pageNo = io_outputPDFManager.InsertLastPage(layoutedPage.Width, layoutedPage.Height);
							// レイアウト配置ループ
							foreach (CDtLayout layout in layoutedPage.LayoutList)
							{
								// A layout with zero width or height gets no ImposePage call, no
								// Variable page and no cancel check.
								if (layout.Width.Equals(0) || layout.Height.Equals(0))
								{
									// レイアウト矩形サイズの幅または高さが0の場合はNUPは行わない
									continue;
								}

								// These defaults go to ImposePage unchanged when the layout lies
								// wholly inside its clip area.
								IW_DALVINIA_FIXED clipAreaLeft = (IW_DALVINIA_FIXED)(-65536);
								IW_DALVINIA_FIXED clipAreaBottom = (IW_DALVINIA_FIXED)(-65536);
								IW_DALVINIA_FIXED clipAreaRight = (IW_DALVINIA_FIXED)(-65536);
								IW_DALVINIA_FIXED clipAreaTop = (IW_DALVINIA_FIXED)(-65536);
								bool isClipping = false;

								// Clipping is needed when the layout starts left of or below the
								// clip area, or when its Right or Top passes the clip area's far
								// edges. For example, X 100 with ClipAreaX 120 sets clipping
								// without testing the far edges.
								if ((layout.X < layout.ClipAreaX) ||
									(layout.Y < layout.ClipAreaY))
								{
									isClipping = true;
								}
								else
								{
									int clipAreaRightValue = layout.ClipAreaX + layout.ClipAreaWidth;
									int clipAreaTopValue = layout.ClipAreaY + layout.ClipAreaHeight;

									if ((layout.Right > clipAreaRightValue) ||
										(layout.Top > clipAreaTopValue))
									{
										isClipping = true;
									}
								}

								if (isClipping)
								{
									// クリップ矩形をレイアウトの配置位置基準の座標へ変換し、倍率で補正する
									clipAreaLeft = (IW_DALVINIA_FIXED)(layout.ClipAreaX - layout.X);
									// The edges are made relative to the layout origin. With X
									// 100, Y 100, ClipAreaX 120, ClipAreaY 90 and ClipAreaHeight
									// 500, left is 20, this bottom value is 490, and top, taken
									// from ClipAreaY alone, is -10.
									clipAreaBottom = (IW_DALVINIA_FIXED)((layout.ClipAreaY + layout.ClipAreaHeight)
										- layout.Y);
									clipAreaRight = (IW_DALVINIA_FIXED)((layout.ClipAreaX + layout.ClipAreaWidth)
										- layout.X);
									clipAreaTop = (IW_DALVINIA_FIXED)(layout.ClipAreaY - layout.Y);

									// A Zoom of exactly 65536 skips rescaling. Any other value is
									// converted to a double, and each relative edge is divided by
									// it and truncated to int; for example, 20 with a zoom of 2.0
									// becomes 10.
									if (layout.Zoom != 65536)
									{
										double zoom = TypeConvert.FixedToDouble(layout.Zoom);

										clipAreaLeft = (IW_DALVINIA_FIXED)(int)((int)clipAreaLeft / zoom);
										clipAreaBottom = (IW_DALVINIA_FIXED)(int)((int)clipAreaBottom / zoom);
										clipAreaRight = (IW_DALVINIA_FIXED)(int)((int)clipAreaRight / zoom);
										clipAreaTop = (IW_DALVINIA_FIXED)(int)((int)clipAreaTop / zoom);
									}
								}


								// Variableフィールドデータを含んだページを作成
								bool isVariableData = false;
								// A layout counts as Variable only when VariablePrintOption is set
								// and the layout lists at least one field id. VariablePDFManager
								// and VariableLibrary are then used without a null check.
								if ((null != VariablePrintOption) &&
									(null != layout.VariableFieldIdList) &&
									(layout.VariableFieldIdList.Count > 0))
								{
									isVariableData = true;
								}
								if (isVariableData)
								{
									CDtPDFVariableIF variablePDFManager = VariablePrintOption.VariablePDFManager;
									// The field id list is copied into a new Collection before
									// ExportPage receives it.
									Collection<string> variableFieldIdList = new Collection<string>(layout.VariableFieldIdList);
									// Variableライブラリからページを作成
									try
									{
										// The cancel flag is cleared before each ExportPage call.
										// Only a Cancel answer given while drawing this page turns
										// its failure into the code-10000 cancel.
										m_isVariableDrawingErrorCancel = false;
										VariablePrintOption.VariableLibrary.ExportPage(variablePDFManager, layout.PageNumber,
											variableFieldIdList, VariablePrintOption.VariableRecordIndex);
									}
									catch (System.Exception err)
									{
										// キャンセルが選択された場合は中断として通知する
										if (m_isVariableDrawingErrorCancel)
										{
											// Uses the same module and code 10000 as cancelCheck,
											// so callers see a user cancel rather than a drawing
											// failure. The original exception is not attached.
											throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
												"BOT", 10000);
										}
										else
										{
											CDtDefines.LOGGER.LogErrorException(err);
											throw;
										}
									}
									// Polled again after a Variable page export, which can take
									// long.
									cancelCheck();
								}


								// 注釈出力の場合は、裁ち落としの外側を出力
								bool isOutputPageOutsideAnnoation = IsOutputOutsidePageAnnoation;
								// These are the values ImposePage gets when outside-page
								// annotation is off, or when no manuscript settings exist for the
								// page.
								DtScaleAccordingPrintArea scaleAccordingPrintArea = DtScaleAccordingPrintArea.FitPrintArea;
								DtManuscriptPosition manuscriptPosition = DtManuscriptPosition.CenterBottom;
								bool isExsitPageLayoutSettings = false;
								// The manuscript settings are looked up only when outside-page
								// annotation is requested. Otherwise the FitPrintArea and
								// CenterBottom defaults above go to ImposePage unchanged.
								if (isOutputPageOutsideAnnoation)
								{
                                    // ManuscriptPrintSettingsList is read here without a null
                                    // check, so it must be assigned whenever
                                    // IsOutputOutsidePageAnnoation is true.
                                    getManuscriptPageSettings(layout.PageNumber, ref scaleAccordingPrintArea, ref manuscriptPosition, ref isExsitPageLayoutSettings);
									// For example, a listed page whose ScaleAccordingPrintArea is
									// not FitPrintArea and which has no page layout keeps outside
									// output on.
									if (DtScaleAccordingPrintArea.FitPrintArea == scaleAccordingPrintArea
										|| isExsitPageLayoutSettings)
									{
										// 印刷エリアに合わせてスケールする場合
										// または、ページレイアウトが設定されている場合は
										// 裁ち落としの外側を出力しない。
										isOutputPageOutsideAnnoation = false;
									}
								}


								// 1ページを作成
								io_outputPDFManager.ImposePage(layout.PageNumber, isVariableData, layout.Left,
									layout.Bottom, layout.Zoom, pageCnt, (int)clipAreaLeft, (int)clipAreaBottom,
									(int)clipAreaRight, (int)clipAreaTop, isExportPageInserter, layout.DivisionArea,
									isOutputPageOutsideAnnoation, manuscriptPosition);

								//Variableフィールドデータを含んだページをリリース
								if (isVariableData)
								{
									// Released after ImposePage has used the Variable page, one
									// release for each ExportPage made for the layout.
									VariablePrintOption.VariablePDFManager.ReleasePage(layout.PageNumber);
								}

								// Polled after each placed layout, so a cancel stops the page
								// part-way through its layouts.
								cancelCheck();
							}

							// DecorationListから、装飾を書き出してページを作成
							drawDecorations(io_outputPDFManager, pageNo, layoutedPage, i_export, i_authorName);
						}
						// Polled once per printable page, including in manuscript printing, where
						// nothing else in the page loop checks for cancel.
						cancelCheck();

						// Devmode data is written only when an operator is set, and every call is
						// keyed by m_pageNumber, the running index of printable pages.
						if (null != DevmodeOperator)
						{
							// 丁合パート配置装置がNo.1でない場合は用紙情報だけを追加する
							if (true != isFaceUpMailerOn)
							{
								// Until this prepress has recorded its staple state, paper size
								// and orientation carry SubsetStapleState; after that they carry
								// None.
								DevmodeOperator.AddPaperInfo(m_pageNumber, i_prepress.PaperSize, i_prepress.PaperWidth, i_prepress.PaperHeight
									, i_prepress.SubsetStapleState);
								DevmodeOperator.AddOrientation(m_pageNumber, i_prepress.PaperOrient, i_prepress.SubsetStapleState);
							}
							else
							{
								DevmodeOperator.AddPaperInfo(m_pageNumber, i_prepress.PaperSize, i_prepress.PaperWidth, i_prepress.PaperHeight
									, DtSubsetStapleState.None);
								DevmodeOperator.AddOrientation(m_pageNumber, i_prepress.PaperOrient, DtSubsetStapleState.None);
							}

							// Colour, print style, paper source, blank paper, index paper and
							// binder info are written only in DriverMode. In other modes this
							// block writes only paper size and orientation.
							if (m_printMode == DtPrintMode.DriverMode)
							{
								DevmodeOperator.AddColorMode(m_pageNumber, i_prepress.ColorMode);

								// A CoverFirstPage prepress gets no print style entry. For other
								// styles, the flag tells the operator whether tab paper is in use.
								if (i_prepress.PrintStyle != DtPrintStyle.CoverFirstPage)
								{
									bool isUseIndexPaper = i_prepress.PrintedPaperType == DtPrintedPaperType.TabPaper;
									DevmodeOperator.AddPrintStyle(m_pageNumber, i_prepress.PrintStyle, isUseIndexPaper);
								}
								
								// インデックス紙の時、表紙1p目を手差しで印刷する時は給紙方法をセットしない
								bool isSetPaperSource = false;
								// The paper source is skipped for tab paper and for a manually fed
								// cover first page. Every other case, such as a Normal cover or
								// inserted sheets, sets it from PaperSource.
								if ((i_prepress.PrintedPaperType == DtPrintedPaperType.TabPaper) ||
									((i_prepress.PrintStyle == DtPrintStyle.CoverFirstPage) &&
										(i_prepress.PrintedPaperType == DtPrintedPaperType.ManualFeed)))
								{
									isSetPaperSource = false;
								}
								else
								{
									isSetPaperSource = true;
								}
								if (isSetPaperSource)
								{
									DevmodeOperator.AddPaperSource(m_pageNumber, i_prepress.PaperSource);
								}

								// 表紙1p目の紙面は紙無しにしない
                                bool isSetBlankPaper = false;
								// A cover first page on Normal paper is never marked blank,
								// whatever IsBlank says. Every other page copies IsBlank.
								if ((i_prepress.PrintStyle == DtPrintStyle.CoverFirstPage) &&
									(i_prepress.PrintedPaperType == DtPrintedPaperType.Normal))
								{
									isSetBlankPaper = false;
								}
								else
								{
									isSetBlankPaper = layoutedPage.IsBlank;
								}
								DevmodeOperator.AddBlankPaper(m_pageNumber, isSetBlankPaper);

								// 紙種がインデックス紙の場合はインデックス紙位置情報を設定する
								if (DtPrintedPaperType.TabPaper == i_prepress.PrintedPaperType)
								{
									// Tab paper pages also get an index paper position entry at
									// the same page index.
									DevmodeOperator.AddIndexPaperPosition(m_pageNumber);
								}

								// The first page of this prepress records its real staple state.
								// Later pages record None because multiple copies need
								// the same collation.
								if (true != isFaceUpMailerOn)
								{
									// 1回目は常に行う
									DevmodeOperator.AddMultiBinderInfo(m_pageNumber, i_prepress.SubsetStapleState);
									// Setting the flag here also keeps the block after this page
									// from adding a second binder entry for the prepress.
									isFaceUpMailerOn = true;
								}
								else
								{
                                    // 複数部印刷では丁合は同一にしないとfsを作成できない
									DevmodeOperator.AddMultiBinderInfo(m_pageNumber, DtSubsetStapleState.None);
								}
							}
						}
						// Advanced for every printable page, also in manuscript printing. Devmode
						// indices therefore follow this counter, not the pageNo returned by
						// InsertLastPage.
						m_pageNumber++;
					}

					// 空のページが存在する可能性があるため丁合部情報はここで設定してやる必要がある
					if (null != DevmodeOperator)
					{
						// Runs for every layouted page, printable or not. The flag is still false
						// here outside DriverMode or when no printable page has set it yet, and
						// then the real staple state is recorded at the current m_pageNumber.
						if (true != isFaceUpMailerOn)
						{
							DevmodeOperator.AddMultiBinderInfo(m_pageNumber, i_prepress.SubsetStapleState);
							isFaceUpMailerOn = true;
						}

                        // 挿紙情報の追加
                        if (((i_prepress.PrintedPaperType == DtPrintedPaperType.InsertedSheet) || (i_prepress.PrintedPaperType == DtPrintedPaperType.TabPaper))
                            && (true == layoutedPage.IsInserter) && (false == isAddedMailerPosition))
                        {
							// Only the first inserter page of a prepress on inserted-sheet or tab
							// paper adds a position, with m_pageNumber and PaperSource cast to
							// uint. The index used is the one after this page's own increment, so
							// a printable first page counted as 0 passes 1.
							DevmodeOperator.AddInsertedSheetInserterPosition((uint)m_pageNumber, (uint)i_prepress.PaperSource);
                            isAddedMailerPosition = true;
                        }
					}
				}
			}
			catch (CIwException)
			{
				throw;
			}
			catch (System.Exception e)
			{
				CDtDefines.LOGGER.LogErrorException(e);
				throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, e, "BOT",
					CDtDefines.ReturnCode(e, ClassCode.Layouted));
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Result1 = {0}", io_outputPDFManager);
			}
		}

        /// <summary>
        /// 手差しページ設定情報を取得
        /// </summary>
        /// <param name="i_pageNumber">取得ページ</param>
        /// <param name="io_scaleAccordingPrintArea">縮尺自動選択設定情報</param>
        /// <param name="io_manuscriptPosition">手差し設定情報</param>
        /// <param name="io_isExsitPageLayoutSettings">ページレイアウト情報有無</param>
        private void getManuscriptPageSettings(int i_pageNumber, ref DtScaleAccordingPrintArea io_scaleAccordingPrintArea, ref PDFModelCommon.DtManuscriptPosition io_manuscriptPosition, ref bool io_isExsitPageLayoutSettings)
        {
            // A missing key or a null entry leaves all three ref arguments as the caller set them,
            // so imposition's FitPrintArea, CenterBottom and false stay in force.
            CDtManuscriptPrintSettings manuscriptPrintSettings = null;
            // 手差しページ情報取得
            if (!ManuscriptPrintSettingsList.TryGetValue(i_pageNumber, out manuscriptPrintSettings))
            {
                // 取得出来ない場合は初期化値を使用
            }
            else
            {
				if (null == manuscriptPrintSettings)
				{
					// 取得できた場合でもnullの場合は初期化値を使用
				}
				else
				{
					// PDFModelオブジェクトに渡すパラメータを取得
					io_scaleAccordingPrintArea = manuscriptPrintSettings.ScaleAccordingPrintArea;

					// Each arrange value maps to the PDF model position with the same name. A
					// value outside these nine cases leaves the position unchanged.
					switch (manuscriptPrintSettings.ManuscriptArrange)
					{
						case DtManuscriptArrange.LeftTop:
							{
								io_manuscriptPosition = PDFModelCommon.DtManuscriptPosition.LeftTop;
							}
							break;

						case DtManuscriptArrange.CenterTop:
							{
								io_manuscriptPosition = PDFModelCommon.DtManuscriptPosition.CenterTop;
							}
							break;

						case DtManuscriptArrange.RightTop:
							{
								io_manuscriptPosition = PDFModelCommon.DtManuscriptPosition.RightTop;
							}
							break;

						case DtManuscriptArrange.LeftCenter:
							{
								io_manuscriptPosition = PDFModelCommon.DtManuscriptPosition.LeftCenter;
							}
							break;

						case DtManuscriptArrange.Center:
							{
								io_manuscriptPosition = PDFModelCommon.DtManuscriptPosition.Center;
							}
							break;

						case DtManuscriptArrange.RightCenter:
							{
								io_manuscriptPosition = PDFModelCommon.DtManuscriptPosition.RightCenter;
							}
							break;

						case DtManuscriptArrange.LeftBottom:
							{
								io_manuscriptPosition = PDFModelCommon.DtManuscriptPosition.LeftBottom;
							}
							break;

						case DtManuscriptArrange.CenterBottom:
							{
								io_manuscriptPosition = PDFModelCommon.DtManuscriptPosition.CenterBottom;
							}
							break;

						case DtManuscriptArrange.RightBottom:
							{
								io_manuscriptPosition = PDFModelCommon.DtManuscriptPosition.RightBottom;
							}
							break;
					}

					// Read whenever an entry exists; true makes imposition turn outside-page
					// annotation off for this page.
					io_isExsitPageLayoutSettings = manuscriptPrintSettings.IsExistPageLayoutSettings;
				}
            }
        }

		/// <summary>
		/// 印刷キャンセルのチェックを行います。
		/// </summary>
		/// <exception cref="Selnevel.iW.Common.Exception.CIwException">処理に失敗した場合</exception>
		private void cancelCheck()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);

				// Throws instead of returning a flag, so every caller stops at once. Code 10000
				// under module BOT is also used for a Variable drawing cancel and for a false
				// DrawObject result.
				if (IsCancel)
				{
					throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
						"BOT", 10000);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);

				}
		}

		/// <summary>
		/// 装飾テキスト例外処理デリゲートメソッドです。
		/// </summary>
		/// <param name="i_ex">PDF出力マネジャ例外オブジェクト</param>
		/// <returns>描画を継続する場合はtrue、それ以外はfalse</returns>
		private bool createDecorationTextExceptionHandler(Exception i_ex)
		{
			// Returns false when no CheckContinueEventHandler is attached.
			bool ret = false;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0}", i_ex);

				if (null != CheckContinueEventHandler)
				{
					// Only the first error asks. The flag then makes every later decoration text
					// error return true without raising the event, for as long as the instance
					// lives, since only the constructor clears it.
					if (!IsCheckDecorationErrorContinue)
					{
						// 装飾テキストエラー通知
						CDtOutputEventArgs cancelInfo
							= new CDtOutputEventArgs("BOT",
							DtOutputResultCode.OutputDecorationContinue);
						CheckContinueEventHandler(this, cancelInfo);

						// Only a Success result counts as going on; any other Result leaves ret
						// false. No cancel flag is set by this handler.
						if (cancelInfo.Result == DtOutputResultCode.Success)
						{
							ret = true;
						}
						IsCheckDecorationErrorContinue = true;
					}
					else
					{
						ret = true;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// フィールドテキスト例外処理デリゲートメソッドです。
		/// </summary>
		/// <param name="i_exception">例外オブジェクト</param>
		/// <returns>描画を継続する場合はtrue、それ以外はfalse</returns>
		private bool createVariableTextExceptionHandler(Exception i_exception)
		{
			bool ret = false;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0}", i_exception);

				// With no subscriber this returns false and leaves the cancel flag clear, so a
				// failing ExportPage is rethrown with its own error rather than as a cancel.
				if (null != CheckContinueEventHandler)
				{
					if (!IsCheckVariableTextErrorContinue)
					{
						// Variableテキストエラー通知
						CDtOutputEventArgs cancelInfo
							= new CDtOutputEventArgs("BOT",
							DtOutputResultCode.OutputVariableTextContinue);
						CheckContinueEventHandler(this, cancelInfo);
						if (cancelInfo.Result == DtOutputResultCode.Success)
						{
							ret = true;
						}
						else
						{
							// Records the refusal, so the ExportPage catch in imposition reports a
							// cancel (code 10000) instead of rethrowing the drawing error.
							m_isVariableDrawingErrorCancel = true;
						}
						IsCheckVariableTextErrorContinue = true;
					}
					else
					{
						ret = true;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Return = {0}", ret);

			}

			return ret;
		}

		/// <summary>
		/// フィールドイメージ例外処理デリゲートメソッドです。
		/// </summary>
		/// <param name="i_exception">例外オブジェクト</param>
		/// <returns>描画を継続する場合はtrue、それ以外はfalse</returns>
		private bool createVariableImageExceptionHandler(Exception i_exception)
		{
			bool ret = false;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0}", i_exception);

				// As with text errors, no subscriber means false with the cancel flag left clear.
				if (null != CheckContinueEventHandler)
				{
					if (!IsCheckVariableImageErrorContinue)
					{
						// Variableイメージエラー通知
						CDtOutputEventArgs cancelInfo
							= new CDtOutputEventArgs("BOT",
							DtOutputResultCode.OutputVariableImageContinue);
						CheckContinueEventHandler(this, cancelInfo);
						if (cancelInfo.Result == DtOutputResultCode.Success)
						{
							ret = true;
						}
						else
						{
							// Shares m_isVariableDrawingErrorCancel with the text handler, so
							// refusing either kind turns the current ExportPage failure into a
							// cancel.
							m_isVariableDrawingErrorCancel = true;
						}
						IsCheckVariableImageErrorContinue = true;
					}
					else
					{
						ret = true;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Return = {0}", ret);

			}

			return ret;
		}

		/// <summary>
		/// 装飾項目を作成し、ページに追加します。
		/// </summary>
		/// <param name="io_outputPDFManager">PDF出力マネジャ</param>
		/// <param name="i_pageNo">装飾項目を描画するページの番号</param>
		/// <param name="i_layoutedPage">レイアウト済みページ</param>
		/// <param name="i_export">印刷(または面付けデータ出力・ファックス送信)か</param>
		/// <param name="i_authorName">装飾に使用するアプリケーション名</param>
		/// <exception cref="Selnevel.iW.Common.Exception.CIwException">処理に失敗した場合</exception>
		private void drawDecorations(CDtPdfOutputIF io_outputPDFManager, int i_pageNo,
			CDtLayoutedPage i_layoutedPage, bool i_export, string i_authorName)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
					io_outputPDFManager, i_pageNo, i_layoutedPage, i_export, i_authorName);

				List<CDtAdditionData> additionDataList = new List<CDtAdditionData>();

				// 装飾リストの要素数、つまり各ページの装飾項目数が0の場合、
				// 加筆データには何も転送されない。
				foreach (CDtDecoration decoration in i_layoutedPage.DecorationList)
				{
					// Each decoration gets one addition data whose frame, clip and rotation come
					// from the decoration itself. Its items then fill in the drawable parts.
					PDFModelCommon.CDtAdditionData additionData
						= createAdditionData(decoration, i_layoutedPage.Height, i_pageNo, i_export);

					// 加筆で描画は可能なのは1つだけなので、復数ある場合は最後の項目で上書きされてしまう。
					foreach (CDtDecorationItem decorationItem in decoration.DecorationItems)
					{
						addDrawingAdditionData(additionData, decoration, decorationItem, i_layoutedPage.Height);
					}

					// 有るか無いかだけであり、内容までは見ないので、
					// 今回作成したAdditionDataが空でない事を確認してから追加する。
					if ((null != additionData.TextBoxData) ||
						(null != additionData.CircumFigureData) ||
						(null != additionData.ImageData) ||
						((null != additionData.LineDataList) && (0 < additionData.LineDataList.Count)))
					{
						additionDataList.Add(additionData);
					}
				}

				Exception exception = null;
				bool isResult = true;
				// DrawObject is called once per page with all non-empty additions. It is not
				// called at all when there are none, and isResult then stays true.
				if (0 < additionDataList.Count)
				{
					try
					{
						// A false result is turned into the code-10000 exception below. An
						// exception is held and handled after that check.
						isResult = io_outputPDFManager.DrawObject(additionDataList, i_authorName,
							new TellCreateTextExceptionHandler(createDecorationTextExceptionHandler));
					}
					catch (System.Exception err)
					{
						// Held instead of thrown so the false-result check runs first. isResult
						// keeps its true value in this case, so the exception branch decides.
						exception = err;
					}
				}
				if (false == isResult)
				{
					throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
						"BOT", 10000);
				}

				if (null != exception)
				{
					CDtDefines.LOGGER.LogErrorException(exception);

					// This is an exact type match. A plain CIwException keeps its module id and
					// return code after passing through VerifyOutOfMemoryException, while
					// subclasses and all other types are reported as BOT code 1100.
					if (exception.GetType().Equals(typeof(CIwException)))
					{
						CIwException e = exception as CIwException;
						CDtDefines.VerifyOutOfMemoryException(e);
						throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, exception,
							e._ModuleId, e._ReturnCode);
					}
					else
					{
						throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
							exception, "BOT", 1100);
					}
				}
			}
			catch (CIwException)
			{
				throw;
			}
			catch (System.Exception e)
			{
				CDtDefines.LOGGER.LogErrorException(e);
				// Failures while building additions, such as an unsupported image format, are
				// converted here with the Layouted return code.
				throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "BOT",
					CDtDefines.ReturnCode(e, ClassCode.Layouted));
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Result1 = {0}", io_outputPDFManager);
			}
		}

		/// <summary>
		/// 装飾項目から加筆の入力データを作成します
		/// </summary>
		/// <param name="i_decoration">装飾情報</param>
		/// <param name="i_pageHeight">ページの高さ</param>
		/// <param name="i_pageNo">ページ番号</param>
		/// <param name="i_export">印刷(または面付けデータ出力・ファックス送信)か</param>
		/// <returns>生成したAdditionDataを返します。</returns>
		/// <exception cref="Selnevel.iW.Common.Exception.CIwException">処理に失敗した場合</exception>
		private PDFModelCommon.CDtAdditionData createAdditionData(CDtDecoration i_decoration,
			int i_pageHeight, int i_pageNo, bool i_export)
		{
			PDFModelCommon.CDtAdditionData ret = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					i_decoration, i_pageHeight, i_pageNo, i_export);


				//出力方法に合わせて作成方法を設定する
				PDFModelCommon.DtMakeMethod makeMethod = PDFModelCommon.DtMakeMethod.None;
				// Contents is chosen only for Print or FaxSend with AnnotationOption on. Export
				// always gets Annotation, and so does printing with the option off.
				if (AnnotationOption && !i_export)
				{
					makeMethod = PDFModelCommon.DtMakeMethod.Contents;
				}
				else
				{
					makeMethod = PDFModelCommon.DtMakeMethod.Annotation;
				}

				//装飾種別のビットからオブジェクトタイプを判定する
				PDFModelCommon.DtObjectType objectType = PDFModelCommon.DtObjectType.None;
				// The Kind bits are tested in this order, so a kind with bits in both of the two
				// lowest nibbles is Text. For example, 0x11 gives Text and 0x20 gives Line, and a
				// kind with none of the tested bits throws ArgumentException.
				if ((((int)i_decoration.Kind) & 0x0F) != 0)
				{
					objectType = PDFModelCommon.DtObjectType.Text;
				}
				else if ((((int)i_decoration.Kind) & 0xF0) != 0)
				{
					objectType = PDFModelCommon.DtObjectType.Line;
				}
				else if ((((int)i_decoration.Kind) & 0x02080000) != 0)
				{
					objectType = PDFModelCommon.DtObjectType.Image;
				}
				else
				{
					ArgumentException ex = new ArgumentException("不明な装飾データが指定されました");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}

				//描画矩形の設定
				Rect externalRect = new Rect(
					TypeConvert.FixedToDouble(i_decoration.DrawingPoint.X),
					TypeConvert.FixedToDouble(i_pageHeight - (i_decoration.DrawingPoint.Y + i_decoration.DrawingSize.Height)),
					TypeConvert.FixedToDouble(i_decoration.DrawingSize.Width),
					TypeConvert.FixedToDouble(i_decoration.DrawingSize.Height));


				//クリッピング矩形の設定
				Rect clipRect = new Rect(
					TypeConvert.FixedToDouble(i_decoration.ClippingPoint.X),
					TypeConvert.FixedToDouble(i_pageHeight - (i_decoration.ClippingPoint.Y + i_decoration.ClippingSize.Height)),
					TypeConvert.FixedToDouble(i_decoration.ClippingSize.Width),
					TypeConvert.FixedToDouble(i_decoration.ClippingSize.Height));


				//回転中心点の取得（中心）
				Point rotatePoint = new Point((externalRect.Left + externalRect.Right) / 2,
													(externalRect.Top + externalRect.Bottom) / 2);
				//回転角度を0~360の間に補正
				double angle = i_decoration.Angle;
				// Normalises the angle into [0, 360). -450 becomes -90 and then 270 by repeated
				// addition, 725 becomes 5 by remainder, and 360 becomes 0.
				if (angle < 0)
				{
					while (angle < 0)
					{
						angle += 360;
					}
				}
				else
				{
					if (angle >= 360)
					{
						angle %= 360;
					}
				}

				// 装飾、加筆データを作成
				ret = new PDFModelCommon.CDtAdditionData();
				// PageNo is the manager's page number returned by InsertLastPage, not the devmode
				// index m_pageNumber.
				ret.PageNo = i_pageNo;
				ret.MakeMethod = makeMethod;
				ret.ObjectType = objectType;
				// ExternalRect and ClipRect use a bottom-up Y. With page height 1000,
				// DrawingPoint.Y 100 and height 50, the rect's Y is FixedToDouble(850), and
				// RotatePoint is the rect's centre.
				ret.ExternalRect = externalRect;
				ret.ClipRect = clipRect;
				ret.RotateAngle = angle;
				ret.RotatePoint = rotatePoint;
				//装飾、加筆データ用のデータはnull
				ret.TextBoxData = null;
				// All three payloads start null, so the emptiness check in drawDecorations passes
				// only once addDrawingAdditionData fills one of them or adds a line.
				ret.ImageData = null;
				ret.CircumFigureData = null;
			}
			catch (System.Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// 装飾項目から加筆の入力データを作成し追加します
		/// </summary>
		/// <param name="io_annotationAdditionData">生成済みの加筆情報</param>
		/// <param name="i_decoration">装飾情報</param>
		/// <param name="i_decorationItem">装飾項目</param>
		/// <param name="i_pageHieght">ページの高さ</param>
		/// <exception cref="Selnevel.iW.Common.Exception.CIwException">処理に失敗した場合</exception>
		private void addDrawingAdditionData(PDFModelCommon.CDtAdditionData io_annotationAdditionData,
			CDtDecoration i_decoration, CDtDecorationItem i_decorationItem, int i_pageHieght)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					io_annotationAdditionData, i_decoration, i_decorationItem, i_pageHieght);

				// Text items build up in one TextBoxData, circle, rectangle and image items
				// replace whatever an earlier item set, and line items are appended to
				// LineDataList. Item kinds not handled here add nothing.
				if (i_decorationItem.Kind == DtDecorationItemKind.Text)
				{
					CDtDecorationItemText decorationItemText = i_decorationItem as CDtDecorationItemText;
					// Kind must match the item's runtime type, because the as-cast gives null
					// otherwise and reading Text then throws. Items with empty text add nothing.
					if (0 < decorationItemText.Text.Length)
					{
						PDFModelCommon.CDtTextData textData = createTextAnnotationData(decorationItemText,
							i_decoration.DrawingPoint, i_pageHieght);
						if (null != textData)
						{
							if (null == io_annotationAdditionData.TextBoxData)
							{
								// Created only when the first text item arrives, so a decoration
								// without text keeps TextBoxData null.
								io_annotationAdditionData.TextBoxData = new PDFModelCommon.CDtTextBoxData();
								io_annotationAdditionData.TextBoxData.Decoration = PDFModelCommon.DtDecoration.None;
							}

							io_annotationAdditionData.TextBoxData.AddTextDataList(textData);
						}
					}
				}
				else if (i_decorationItem.Kind == DtDecorationItemKind.Circle)
				{
					// The as-cast selects the circle overload. An item that is not a
					// CDtDecorationItemCircle arrives there as null and raises
					// InvalidOperationException.
					PDFModelCommon.CDtCircumFigureData circumFigureData = createCircumFigureAnnotationData(
						i_decorationItem as CDtDecorationItemCircle);
					if (null != circumFigureData)
					{
						io_annotationAdditionData.CircumFigureData = circumFigureData;
					}
				}
				else if (i_decorationItem.Kind == DtDecorationItemKind.Rectangle)
				{
					PDFModelCommon.CDtCircumFigureData circumFigureData =
						createCircumFigureAnnotationData(i_decorationItem as CDtDecorationItemRectangle);
					if (null != circumFigureData)
					{
						io_annotationAdditionData.CircumFigureData = circumFigureData;
					}
				}
				else if (i_decorationItem.Kind == DtDecorationItemKind.Image)
				{
					PDFModelCommon.CDtImageData imageData = createImageAnnotationData(
						i_decorationItem as CDtDecorationItemImage, i_decoration.Id);
					if (null != imageData)
					{
						io_annotationAdditionData.ImageData = imageData;
					}
				}
				else if (i_decorationItem.Kind == DtDecorationItemKind.Line)
				{
					PDFModelCommon.CDtLineData lineData = createLineAnnotationData(i_decorationItem as CDtDecorationItemLine);

					if (null != lineData)
					{
						// LineDataList is appended to without a null check here.
						io_annotationAdditionData.LineDataList.Add(lineData);
					}
				}
			}
			catch (System.Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 装飾項目からテキストの加筆データを作成します
		/// </summary>
		/// <param name="i_decorationItemText">装飾項目</param>
		/// <param name="i_decorationPoint">装飾の配置位置(位置始点)</param>
		/// <param name="i_pageHeight">ページの高さ</param>
		/// <returns>生成した<see cref="CDtTextData"/>を返します。
		/// 引数が不正な場合などは<see cref="System.InvalidOperationException" />が
		/// スローされます。</returns>
		/// <exception cref="Selnevel.iW.Common.Exception.CIwException">処理に失敗した場合</exception>
		private static PDFModelCommon.CDtTextData createTextAnnotationData(
			CDtDecorationItemText i_decorationItemText, System.Drawing.Point i_decorationPoint, int i_pageHeight)
		{
			PDFModelCommon.CDtTextData ret = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					i_decorationItemText, i_decorationPoint, i_pageHeight);

				// Null arrives when a Text kind item is not a CDtDecorationItemText; it is
				// reported as InvalidOperationException.
				if (null == i_decorationItemText)
				{
					InvalidOperationException ex = new InvalidOperationException("不正なテキスト装飾データが存在します");
					CDtDefines.LOGGER.LogErrorException(ex);
					throw ex;
				}

				//描画矩形の設定
				Rect boundingBox = new Rect(
					TypeConvert.FixedToDouble(i_decorationPoint.X + i_decorationItemText.ItemPoint.X),
					TypeConvert.FixedToDouble(i_pageHeight - (i_decorationPoint.Y + i_decorationItemText.ItemPoint.Y +
														i_decorationItemText.ItemSize.Height)),
					TypeConvert.FixedToDouble(i_decorationItemText.ItemSize.Width),
					TypeConvert.FixedToDouble(i_decorationItemText.ItemSize.Height));

				//Baseline基点位置
				Point textBaselineStart = new Point(boundingBox.Left,
													boundingBox.Top + TypeConvert.FixedToDouble(i_decorationItemText.Baseline));

				//文字間横オフセット
				List<Rect> textWriteOffset = new List<Rect>();
				// Each character gets a cell of its own pitch width, starting where the previous
				// cell ended. Converted pitches 10, 12 and 8 give cells starting at Left, Left+10
				// and Left+22, all spanning the full box height.
				double X = boundingBox.Left;
				for (int i = 0; i < i_decorationItemText.CharacterPitches.Count; i++)
				{
					Rect rect = new Rect(
						X,
						boundingBox.Top,
						TypeConvert.FixedToDouble(i_decorationItemText.CharacterPitches[i]),
						boundingBox.Height);
					textWriteOffset.Add(rect);
					X = rect.Right;
				}


				// 装飾データ
				ret = new PDFModelCommon.CDtTextData();
				ret.Text = i_decorationItemText.Text;
				ret.FontName = CDtFontManager.GetCurentCultureFontName(i_decorationItemText.FontSettings.Font);
				ret.FontColor = convertColor(i_decorationItemText.FontSettings.Color);
				ret.FontSize = i_decorationItemText.FontSettings.Size;
				ret.BaselineStart = textBaselineStart;
				ret.TextWriteOffset = textWriteOffset;
				ret.IsBold =
					((i_decorationItemText.FontSettings.Style & DtFontStyle.Bold) != 0) ? true : false;
				ret.IsItalic =
					((i_decorationItemText.FontSettings.Style & DtFontStyle.Italic) != 0) ? true : false;
				// Transparent is taken as a percentage: 30 gives opacity 0.7, and 0 gives 1.0.
				ret.Opacity = (100 - i_decorationItemText.Transparent) / 100.0;
				
				//入力値デフォルト
				ret.LineCount = 0;
				// No underline or strikethrough geometry is supplied; their points and widths are
				// all set to zero.
				ret.UnderlineStart = new Point();
				ret.UnderlineEnd = new Point();
				ret.UnderlineWidth = 0.0;
				ret.StrikethroughStart = new Point();
				ret.StrikethroughEnd = new Point();
				ret.StrikethroughWidth = 0.0;
			}
			catch (System.Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// 装飾項目から丸囲みの加筆データを作成します
		/// </summary>
		/// <param name="i_decorationItemCircle">装飾項目</param>
		/// <returns>生成した<see cref="CDtCircumFigureData"/>を返します。
		/// 引数が不正な場合などは<see cref="System.InvalidOperationException" />が
		/// スローされます。</returns>
		private static PDFModelCommon.CDtCircumFigureData createCircumFigureAnnotationData(
			CDtDecorationItemCircle i_decorationItemCircle)
		{
			PDFModelCommon.CDtCircumFigureData ret = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0}", i_decorationItemCircle);

				if (null == i_decorationItemCircle)
				{
					InvalidOperationException ex = new InvalidOperationException("不正な丸囲み装飾データが存在します");
					CDtDefines.LOGGER.LogErrorException(ex);
					throw ex;
				}

				// 装飾データ
				ret = new PDFModelCommon.CDtCircumFigureData();
				// Circle and rectangle items differ only in CircumFigureType. Both are drawn with
				// a solid stroke whose width and colour come from the item.
				ret.CircumFigureType = PDFModelCommon.DtCircumFigureType.Circle;
				ret.LineType = PDFModelCommon.DtLineType.Solid;
				ret.LineWidth = TypeConvert.FixedToDouble(i_decorationItemCircle.LineWidth);

				ret.LineColor = convertColor(i_decorationItemCircle.LineColor);
				ret.OpactiyStroke = (100 - i_decorationItemCircle.Transparent) / 100.0;

				//入力値デフォルト
				ret.FillColor24Bit = int.MinValue;
				// Every circle or rectangle gets fill opacity 0, paired with FillColor24Bit
				// int.MinValue.
				ret.OpactiyFill = 0;
			}
			catch (System.Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// 装飾項目から四角囲みの加筆データを作成します
		/// </summary>
		/// <param name="i_decorationItemRectangle">装飾項目</param>
		/// <returns>生成した<see cref="CDtCircumFigureData"/>を返します。
		/// 引数が不正な場合などは<see cref="System.InvalidOperationException" />が
		/// スローされます。</returns>
		private static PDFModelCommon.CDtCircumFigureData createCircumFigureAnnotationData(
			CDtDecorationItemRectangle i_decorationItemRectangle)
		{
			PDFModelCommon.CDtCircumFigureData ret = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0}", i_decorationItemRectangle);

				if (null == i_decorationItemRectangle)
				{
					InvalidOperationException ex = new InvalidOperationException("不正な四角囲み装飾データが存在します");
					CDtDefines.LOGGER.LogErrorException(ex);
					throw ex;
				}

				// 装飾データ
				ret = new PDFModelCommon.CDtCircumFigureData();
				// Rectangle items use the Square figure type; every other value matches the circle
				// overload.
				ret.CircumFigureType = PDFModelCommon.DtCircumFigureType.Square;
				ret.LineType = PDFModelCommon.DtLineType.Solid;
				ret.LineWidth = TypeConvert.FixedToDouble(i_decorationItemRectangle.LineWidth);

				ret.LineColor = convertColor(i_decorationItemRectangle.LineColor);
				ret.OpactiyStroke = (100 - i_decorationItemRectangle.Transparent) / 100.0;

				//入力値デフォルト
				ret.FillColor24Bit = int.MinValue;
				ret.OpactiyFill = 0;
			}
			catch (System.Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// 装飾項目から付箋の加筆データを作成します
		/// </summary>
		/// <param name="i_decorationItemImage">装飾項目</param>
		/// <param name="i_decorationId">装飾ID</param>
		/// <returns>生成した<see cref="CDtImageData"/>を返します。
		/// 引数が不正な場合などは<see cref="System.InvalidOperationException" />が
		/// スローされます。</returns>
		/// <exception cref="Selnevel.iW.Common.Exception.CIwException">処理に失敗した場合</exception>
		private PDFModelCommon.CDtImageData createImageAnnotationData(CDtDecorationItemImage i_decorationItemImage, string i_decorationId)
		{
			PDFModelCommon.CDtImageData ret = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0} : Argument2 = {1}", i_decorationItemImage, i_decorationId);

				// Image decorations need a non-empty id, because the image cache is keyed by it.
				if ((null == i_decorationItemImage) || string.IsNullOrEmpty(i_decorationId))
				{
					InvalidOperationException ex = new InvalidOperationException("不正なイメージ装飾データが存在します");
					CDtDefines.LOGGER.LogErrorException(ex);
					throw ex;
				}

				// 装飾データ
				ret = new PDFModelCommon.CDtImageData();
				// The data call fills the cache before the format call, so the format lookup finds
				// its entry without converting the image again.
				ret.SetImageMemory(m_decorationImageManager.GetDecorationImageData(i_decorationItemImage, i_decorationId));
				ret.ImageKind = m_decorationImageManager.GetDecorationImageFormat(i_decorationItemImage, i_decorationId);
				ret.ImageOpacity = (100 - i_decorationItemImage.Transparent) / 100.0;

				//入力値デフォルト
				ret.ImageFilePath = null;
			}
			catch (System.Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// 装飾項目から線の加筆データを作成します
		/// </summary>
		/// <param name="i_decorationItemLine">装飾項目</param>
		/// <returns>生成した<see cref="CDtLineData"/>を返します。</returns>
		private static PDFModelCommon.CDtLineData createLineAnnotationData(
			CDtDecorationItemLine i_decorationItemLine)
		{
			PDFModelCommon.CDtLineData ret = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0}", i_decorationItemLine);

				// 装飾データ
				ret = new PDFModelCommon.CDtLineData();
				// Points are copied in order and converted from fixed to double. An empty Points
				// list gives a line with no points, which addDrawingAdditionData still adds.
				for (int i = 0; i <= i_decorationItemLine.Points.Count - 1; i++)
				{
					ret.Points.Add(new Point(TypeConvert.FixedToDouble(i_decorationItemLine.Points[i].X),
						TypeConvert.FixedToDouble(i_decorationItemLine.Points[i].Y)));
				}
				ret.LineThickness = TypeConvert.FixedToDouble(i_decorationItemLine.LineThickness);
				ret.LineType = i_decorationItemLine.LineKind;
				ret.LineColor = convertColor(i_decorationItemLine.LineColor);
			}
			catch (System.Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// .NET FWのColor構造体をマスタカラーに変換します。
		/// </summary>
		/// <param name="i_color">.NET のColorオブジェクト</param>
		/// <returns>マスタカラー値</returns>
		/// <remarks>
		/// 24bitBGR順 0x00BBGGRRに変換して返します。
		/// </remarks>
		private static int convertColor(Color i_color)
		{
			int color = 0;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0}", i_color);

				// Packs the bytes as 0x00BBGGRR. For example, R 0x12, G 0x34 and B 0x56 give
				// 0x563412, and alpha is ignored.
				color = (int)(i_color.B << 16 | i_color.G << 8 | i_color.R);
			}
			catch (System.Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
					"Return = {0}", color);

			}
			return (color);
		}

		#endregion
	}
}
