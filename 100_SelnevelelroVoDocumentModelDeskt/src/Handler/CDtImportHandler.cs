/*
 * Wraps a binder file so that other files can be merged into it. Static members check file types,
 * page sizes and image sizes, and run conversions through CDtConverter and CDtFileUtility.
 * Instance members pass import steps to a CDtImporter that is built on first use, and insert
 * chapters and pages into the binder's edit document directly. Every call into the binder library
 * copies a CDtImportFile into a DT_IMPORT_FILE, and copies the result back, with the two
 * convertFrom overloads. Change events from the binder file and from its PDF binder interface are
 * raised again through ChangeEventHandler. Import notifications and view-updater exceptions switch
 * whether the document can be edited while print settings change, and Dispose detaches the
 * subscriptions this class added.
 */
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
	using CDtDefines = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.CDtDefines;
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Globalization;
	using System.Reflection;
	using System.Text;
	using System.Threading;
	using System.Windows.Threading;

	using iW.Common.Exception;

	using Selnevel.elroVo.Binder;
	using Selnevel.elroVo.Binder.Common;
	using Selnevel.elroVo.Binder.Conflict;
	using Selnevel.elroVo.Binder.Contents;
	using Selnevel.elroVo.Binder.Device;
	using Selnevel.elroVo.Binder.Preview;
	using CBinder = Selnevel.elroVo.Binder;
	using Selnevel.elroVo.Binder.Import;
	using Selnevel.elroVo.Binder.Prepress;
	using Selnevel.elroVo.Binder.PrintTemplate;
	using Selnevel.elroVo.DocumentModel.Common;
	using Selnevel.elroVo.DocumentModel.Common.Import;
	using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;

	/// <summary>
	/// Ｄａｔａ：マージ処理のプロトコルを扱うクラスです。
	/// </summary>
	internal class CDtImportHandler : IDisposable
	{
		/// <summary>
		/// Class name used as the prefix of log method names. Methods that build the prefix from
		/// GetType().Name log the runtime type's name instead, which differs in a derived class.
		/// </summary>
		private static string CLASS_NAME = typeof(CDtImportHandler).Name;

		/// <summary>
		/// Set by the first run of Dispose(bool), so that later Dispose calls do nothing.
		/// </summary>
		private bool m_isDisposed;
		/// <summary>
		/// Binder file from the constructor. Its edit document receives inserted chapters and
		/// pages, and it is one of the two sources of change events.
		/// </summary>
		private CDtBinderFile m_binderFile;
		/// <summary>
		/// Null until the Importer property first builds it; from then on that same instance is
		/// reused.
		/// </summary>
		private CDtImporter m_importer;
		/// <summary>
		/// View-layer handler set by SetViewUpdater. While it is null,
		/// SetImportProcessNotifyToViewUpdater does nothing.
		/// </summary>
		private CDtViewDataHandler m_viewUpdater;
		/// <summary>
		/// Print settings passed along on every PrepareImport call to the importer.
		/// </summary>
		private CDtPrintSettings m_defaultPrintSettings;

		/// <summary>
		/// Raised for each non-null change reported by either subscribed source, always with a
		/// CDtChangeIwbEventArgs instance.
		/// </summary>
		public event Action<CDtChangeEventArgs> ChangeEventHandler;

		/// <summary>
		/// 既定のコンストラクタを使用不可とする。
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1804:RemoveUnusedLocals", MessageId = "dtBinderFile")]
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "既定のコンストラクタを使用不可とするため")]
		[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "使用されないため")]
		private CDtImportHandler()
		{
			// Because this constructor is private, callers outside the class must use the public
			// constructor with its null checks.
			m_binderFile = null;
			m_importer = null;
			m_viewUpdater = null;
			m_defaultPrintSettings = null;
			ChangeEventHandler = null;
			IsAutoPaperOrientPrintTemplate = null;
		}

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="i_binderFile">取込み処理で扱うバインダファイル</param>
		/// <param name="i_defaultPrintSettings">A4出力用の印刷先設定。A4サイズ、モノクロ出力設定でなければならない。</param>
		public CDtImportHandler(CDtBinderFile i_binderFile, CDtPrintSettings i_defaultPrintSettings)
		{
			string LOG_METHOD_NAME = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_METHOD_NAME, "Argument1 = {0} : Argument2 = {1}", "CDtBinderFile", "CDtPrintSettings");

				// Both arguments are checked before anything is stored or subscribed, so a null
				// argument leaves no event subscription behind. The catch below logs the exception
				// and rethrows it.
				if (i_binderFile == null)
				{
					throw new ArgumentNullException("i_binderFile");
				}
				if (i_defaultPrintSettings == null)
				{
					throw new ArgumentNullException("i_defaultPrintSettings");
				}

				m_binderFile = i_binderFile;
				m_defaultPrintSettings = i_defaultPrintSettings;

				// 変更通知の登録
				m_binderFile.Document.GetPDFModelData().PdfModel.GetPdfBinderIF().ChangeEventHandler += this.changeEventHandler;
				// Together with the subscription just above, this makes changeEventHandler receive
				// changes from both the PDF binder interface and the binder file. Dispose(bool)
				// detaches both through the same member paths.
				m_binderFile.ChangeEventHandler += this.changeEventHandler;

				// Starts undecided; ClearupImport sets it back to this same null.
				IsAutoPaperOrientPrintTemplate = null;
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_METHOD_NAME);
			}
		}

		/// <summary>
		/// Ｄａｔａ：マージ対象のファイルとして、変換可能なファイルか否かを取得する。
		/// </summary>
		/// <remarks>
		/// 受け渡し途中の仮フォルダ内の一時ファイルや、変換済みファイルであってはならない。
		/// 必ず、ユーザーによりダイアログで選択された入力ファイルもしくは、ＤＲ経由で指定されたファイルであること。
		/// </remarks>
		[SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible")]
		public static bool CanConvertFile(string i_filePath)
		{
			// Example: an IWB or Unknown file is rejected inside the switch. A PDF passes the
			// switch but is rejected by the final comparison. Any other recognised type returns
			// true.
			DtImportFileType fileType = CDtFileUtility.CheckFileType(i_filePath);

			switch (fileType)
			{
				case DtImportFileType.Unknown:
				case DtImportFileType.IWB:
					// 変換はサポートしない
					return false;
			}

			// ＰＤＦ以外→成功、ＰＤＦ
			return (fileType != DtImportFileType.PDF);
		}

		/// <summary>
		/// Ｄａｔａ：取込み前処理
		/// </summary>
		/// <param name="i_insertChapterIndex">取込み挿入先の章番号</param>
		public void PrepareImport(Int32 i_insertChapterIndex)
		{
			// Goes through Importer, so the first call on a new handler creates the CDtImporter.
			// The stored default print settings are passed on every call.
			Importer.PrepareImport(i_insertChapterIndex, m_defaultPrintSettings);
		}

		/// <summary>
		/// Ｄａｔａ：取込み完了後処理
		/// </summary>
		public void ClearupImport()
		{
			// Only resets IsAutoPaperOrientPrintTemplate; the importer and any view updater are
			// left as they are.
			IsAutoPaperOrientPrintTemplate = null;
		}

		/// <summary>
		/// Ｄａｔａ：取込みＰＤＦドキュメントの１ページあたりの推奨画像サイズを取得する。
		/// </summary>
		public static Size GetImportImageSize(CDtPrintSettings i_printSettings, Size i_defaultImportImageSize)
		{
			// Plain static forwarder, usable without a handler instance.
			return CDtFileUtility.GetImportImageSize(i_printSettings, i_defaultImportImageSize);
		}

		/// <summary>
		/// Ｄａｔａ：取り込みファイルのファイルが取り込めるかを判定し、必要に応じて変換する。
		/// </summary>
		public CDtImportFile Import(CDtImportFile i_importFile, String i_fileTemporaryFolder, bool i_isGroupStart, bool i_isForPrint)
		{
			// The caller's object is only copied into a DT_IMPORT_FILE and is not changed. The
			// import result comes back as a new CDtImportFile built by the other convertFrom.
			var importFile = convertFrom(i_importFile);
			// The group-start flag is passed inverted: true for i_isGroupStart reaches the
			// importer as false.
			return convertFrom(Importer.Import(importFile, i_fileTemporaryFolder, !i_isGroupStart, i_isForPrint));
		}

		/// <summary>
		/// 挿入データに従ってページを取り込む。
		/// </summary>
		public void Import(CDtInsertPagesParam i_insertData, CancellationToken i_cancelToken)
		{
			Importer.Import(i_insertData, i_cancelToken);
		}


		/// <summary>
		/// Ｄａｔａ：取り込み元ファイルの元ファイルを変換する。
		/// </summary>
		/// <param name="i_importFile">取り込みファイル</param>
		/// <param name="i_fileTemporaryFolder">ファイルの配置フォルダ</param>
		/// <param name="i_cancelToken">キャンセル処理で使用する中止要求トークン</param>
		[SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible")]
		public void PreImportOriginalFile(CDtImportFile i_importFile, String i_fileTemporaryFolder, CancellationToken i_cancelToken)
		{
			// Unlike the Import overload, this updates the caller's own CDtImportFile, but only
			// with Result and Exception. Any other field the importer changes is not copied back.
			elroVo.Binder.Import.DT_IMPORT_FILE importResult = Importer.PreImportOriginalFile(convertFrom(i_importFile), i_fileTemporaryFolder, i_cancelToken);
			i_importFile.Result = importResult.Result;
			i_importFile.Exception = importResult.Exception;
		}

		/// <summary>
		/// 取り込みファイルのファイルを内部文書モデルの構成部に描画可能な状態にコンバートする。
		/// </summary>
		public static CDtImportFile ConvertImportFile(
				CDtImportFile i_importFile,
				String i_fileTemporaryFolder,
				bool i_changeToStamp,
				CDtPrintSettings i_defaultPrintSettings,
				String i_authorName,
				Size? i_maxImageSize,
				bool i_convertToPdf,
                ImportTimeoutCallback i_timeoutCallback)
		{
            // Static, so it uses the i_defaultPrintSettings given here rather than the settings
            // held by an instance. Input and output are translated with the two convertFrom
            // overloads.
            return convertFrom(CDtConverter.ConvertImportFile(convertFrom(i_importFile), i_fileTemporaryFolder, i_changeToStamp, i_defaultPrintSettings, i_authorName, i_maxImageSize, i_convertToPdf, i_timeoutCallback));
		}

		/// <summary>
		/// 取り込みファイルを画像として変換する。
		/// </summary>
		/// <param name="i_importFile">取込みファイルの情報</param>
		/// <param name="i_fileTemporaryFolder">変換先の仮フォルダ</param>
		/// <param name="i_maxImageSize">OPT = null：変換後の画像の最大ピクセルサイズ</param>
		/// <param name="i_convertToPdf">PDFに変換するフラグ</param>
		public static CDtImportFile ConvertImportFileForImage(
				CDtImportFile i_importFile,
				String i_fileTemporaryFolder,
				Size? i_maxImageSize,
				bool i_convertToPdf,
			    DtPDFFilterType i_filterType,
			    int i_qFactor)
		{
			// Same translation pattern as ConvertImportFile, with the filter type and quality
			// factor passed straight to CDtConverter.
			return convertFrom(CDtConverter.ConvertImportFileForImage(convertFrom(i_importFile), i_fileTemporaryFolder, i_maxImageSize, i_convertToPdf, i_filterType, i_qFactor));
		}


		/// <summary>
		/// 取り込みファイルのページサイズ情報を取得する。
		/// </summary>
		/// <param name="i_importFile">取込みファイル</param>
		/// <param name="i_cancelToken">ページサイズ取得処理で使用する中止要求トークン</param>
		public static CDtImportablePageSizesResult GetImportablePageSizes(String i_importFile, CancellationToken i_cancelToken)
		{
			return CDtFileUtility.GetImportablePageSizes(i_importFile, i_cancelToken);
		}

		/// <summary>
		/// 挿入元ファイルのファイルタイプを取得する。
		/// </summary>
		/// <param name="i_filePath">挿入元ファイル</param>
		/// <returns>ファイルタイプ</returns>
		[SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible")]
		public static DtImportFileType GetImportFileType(String i_filePath)
		{
			return CDtFileUtility.GetFileType(i_filePath);
		}

		/// <summary>
		/// 非対象ページの挿入。
		/// </summary>
		public void InsertNoDocumentPage(int i_chapterIndex, int i_pageIndex, int i_pageNo, int i_pageWidth, int i_pageHeight)
		{
			// Uses GetType().Name, so a derived class logs under its own name rather than
			// CLASS_NAME.
			string LOG_METHOD_NAME = GetType().Name + "." + MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_METHOD_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
					i_chapterIndex, i_pageIndex, i_pageNo, i_pageWidth, i_pageHeight);

				// The page is inserted at the chapter and page position first, and then its paper
				// size is set at that same position. For example, chapter 0, page 3, width 210 and
				// height 297 gives a new page whose size is Size(210, 297). Both casts throw
				// InvalidCastException if EditDocument is another editor type.
				CDtCompositionPlace place = new CDtCompositionPlace(i_chapterIndex, i_pageIndex);
				((CDtDocumentCompositionEditor)m_binderFile.EditDocument).InsertNewPage(place);
				((CDtDocumentCompositionEditor)m_binderFile.EditDocument).UpdatePaperSize(place, new Size(i_pageWidth, i_pageHeight));
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_METHOD_NAME);
			}

		}

		/// <summary>
		/// 新規章の挿入。
		/// </summary>
		/// <param name="i_toChapterIndex">挿入先の章番号</param>
		/// <param name="i_chapterName">章名前</param>
		public void InsertNewChapterForImport(int i_toChapterIndex, string i_chapterName)
		{
			// Here the log name is a fixed string rather than one taken by reflection.
			string LOG_METHOD_NAME = CLASS_NAME + ".InsertNewChapterForImport";
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_METHOD_NAME, "Argument1 = {0} : Argument2 = {1}", i_toChapterIndex, i_chapterName);

				((CDtDocumentCompositionEditor)m_binderFile.EditDocument).InsertNewChapter(i_toChapterIndex, i_chapterName);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_METHOD_NAME);
			}

		}

		/// <summary>
		/// Viewレイヤ側が提供するインスタンスを設定する。
		/// </summary>
		/// <param name="i_viewUpdater">Viewレイヤ側の更新クラスのインスタンス</param>
		/// <param name="i_updateImportCompletedEventHandler">取込みPDFの変換完了通知ハンドラ</param>
		public void SetViewUpdater(CDtViewDataHandler i_viewUpdater, EventHandler i_updateImportCompletedEventHandler, EventHandler<CDtOccurredExceptionEventArgs> i_viewUpdaterExceptionEventHandler)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_viewUpdater);

				// Subscribing only when a different instance is passed means a repeated call with
				// the same updater does not add the handlers twice.
				if (m_viewUpdater != i_viewUpdater)
				{
					m_viewUpdater = i_viewUpdater;
					m_viewUpdater.UpdateImportCompleted += i_updateImportCompletedEventHandler;
					m_viewUpdater.OccurredException += i_viewUpdaterExceptionEventHandler;
					// Besides the caller's handler, this object's own handler is added so that any
					// view-updater exception clears CanEditDuringChangePrintSettings. Dispose
					// removes only this own handler.
					m_viewUpdater.OccurredException += occurredExceptionEventHandler;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// インポート処理開始時の通知を設定する。
		/// </summary>
		/// <param name="i_notify">フラグ</param>
		/// <param name="i_data">データ</param>
		public void SetImportProcessNotifyToViewUpdater(DtImportProcessNotify i_notify, object i_data)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_notify, i_data);

				// Without a view updater, the notification is dropped and the edit flag is left
				// unchanged.
				if (m_viewUpdater != null)
				{
					m_viewUpdater.SetImportProcessNotify(i_notify, i_data);

					// Only two notifications touch the edit flag: ImportStarted turns it on and
					// ErrorOccurred turns it off. Every other value is only forwarded.
					switch (i_notify)
					{
						case DtImportProcessNotify.ImportStarted:
							((CDtDocumentCompositionEditor)m_binderFile.EditDocument).CanEditDuringChangePrintSettings = true;
							break;
						case DtImportProcessNotify.ErrorOccurred:
							((CDtDocumentCompositionEditor)m_binderFile.EditDocument).CanEditDuringChangePrintSettings = false;
							break;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Nullable flag. This class only ever writes null to it (in the constructor and in
		/// ClearupImport), so true or false can come only from callers.
		/// </summary>
		public bool? IsAutoPaperOrientPrintTemplate { get; set; }

		/// <summary>
		/// Ｄａｔａ：バインダ ファイルのラッパーオブジェクト
		/// </summary>
		public CDtBinderFile BinderFile
		{
			get { return m_binderFile; }
		}


		[SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible")]
		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "m_converter", Justification = "抑止不可(Disposeする場所は、他に無い)")]
		#region IDisposable 実装

		/// <summary>
		/// オブジェクトによって使用中のリソースを解放する。
		/// </summary>
		#pragma warning disable SA1202 // ElementsMustBeOrderedByAccess
		public void Dispose()
		#pragma warning restore SA1202 // ElementsMustBeOrderedByAccess
		{
			// Managed cleanup runs at most once through the m_isDisposed guard. SuppressFinalize
			// tells the runtime that this object needs no finalization.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// [派生クラスでオーバライド可]
		/// インスタンスの文字列出力するためのメソッドです。
		/// </summary>
		/// <returns>インスタンスの文字列</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override string ToString()
		{
			StringBuilder buf = new StringBuilder();

			// The output starts with a separator, as in ", Base: <type name>, BinderFile: ...,
			// IsAutoPaperOrientPrintTemplate: ", where a null value formats as empty text.
			buf.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());

			buf.AppendFormat(CultureInfo.CurrentCulture, ", BinderFile: {0}", BinderFile);
			buf.AppendFormat(CultureInfo.CurrentCulture, ", IsAutoPaperOrientPrintTemplate: {0}", IsAutoPaperOrientPrintTemplate);

			return buf.ToString();
		}

		#endregion


		/// <summary>
		/// 管理対象のリソース (ネイティブ以外のリソース) の解放を実行する。
		/// </summary>
		/// <param name="i_disposing">アンマネージ リソースのみ解放する場合は false。マネージおよびアンマネージ リソースを共に解放する場合は、true。</param>
		[SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times") ]
		protected virtual void Dispose(bool i_disposing)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);

				// Second and later calls skip everything, so the unsubscribing and the
				// CDtConverter.Dispose call happen at most once per instance.
				if (!m_isDisposed)
				{
					if (i_disposing)
					{
						// マネージ オブジェクトの開放
						if (m_binderFile != null)
						{
							// Detaches through the same member path the constructor used, for both
							// change sources.
							m_binderFile.Document.GetPDFModelData().PdfModel.GetPdfBinderIF().ChangeEventHandler -= this.changeEventHandler;
							m_binderFile.ChangeEventHandler -= this.changeEventHandler;
						}
						if (m_viewUpdater != null)
						{
							// Only this class's own exception handler is removed; the handlers the
							// caller passed to SetViewUpdater stay attached to the updater.
							m_viewUpdater.OccurredException -= occurredExceptionEventHandler;
						}

						// A call on the CDtConverter type itself, not on an instance held by this
						// handler. It runs only on explicit disposal.
						CDtConverter.Dispose();
					}
					// Marked as disposed even when i_disposing is false, so a later explicit
					// Dispose skips the managed cleanup.
					m_isDisposed = true;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		private void occurredExceptionEventHandler(object i_sender, CDtOccurredExceptionEventArgs i_e)
		{
			// Clears the edit flag on any view-updater exception, with the same effect as an
			// ErrorOccurred notification. It skips the update when there is no binder file or no
			// edit document.
			if (m_binderFile != null && m_binderFile.EditDocument != null)
			{
				((CDtDocumentCompositionEditor)m_binderFile.EditDocument).CanEditDuringChangePrintSettings = false;
			}
		}

		private void changeEventHandler(object i_sender, CDtChangeEventArgs i_eventArgs)
		{
			string LOG_METHOD_NAME = CLASS_NAME + ".changeEventHandler";
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_METHOD_NAME, "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);

				// Null arguments, and changes with no subscribers, are ignored. Arguments that
				// already are CDtChangeIwbEventArgs are passed on as the same instance; any other
				// CDtChangeEventArgs is wrapped in a new one, so subscribers always receive the
				// Iwb type.
				if (i_eventArgs != null && ChangeEventHandler != null)
				{
					var eventArgs = i_eventArgs as CDtChangeIwbEventArgs;
					if (eventArgs == null)
					{
						eventArgs = new CDtChangeIwbEventArgs(i_eventArgs);
					}
					ChangeEventHandler.Invoke(eventArgs);
				}

			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_METHOD_NAME);
			}
		}


		/// <summary>
		/// 取込みインスタンスのファクトリ メソッド ( private )
		/// </summary>
		private CDtImporter Importer
		{
			get
			{
				// Built on first access by whichever caller comes first (PrepareImport, either
				// Import or PreImportOriginalFile), then reused.
				if (m_importer == null)
				{
					// 変換インスタンス生成
					m_importer = new CDtImporter(m_binderFile);
				}

				return m_importer;
			}
		}


		public static DT_IMPORT_FILE convertFrom(Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile i_fromObject)
		{
			// Throws for null. The reverse overload has no such check: it reads members of its
			// argument directly, so null raises NullReferenceException there.
			if (i_fromObject == null)
			{
				throw new ArgumentNullException("i_fromObject");
			}

			var result = new elroVo.Binder.Import.DT_IMPORT_FILE(i_fromObject.FilePath);
			result.FilePath = i_fromObject.FilePath;
			// Name maps to ChapterName here, and back to Name in the reverse overload.
			result.ChapterName = i_fromObject.Name; // 備考：←ファイル名/章名なので、フル パスでは駄目。
			result.Exception = i_fromObject.Exception;
			// Cleared before copying, so the result holds exactly the source's pages: for example,
			// a source with {2, 5} gives {2, 5} whatever the list held at first.
			result.ExcludedPages.Clear();
			foreach (int excludedPage in i_fromObject.ExcludedPages)
			{
				result.ExcludedPages.Add(excludedPage);
			}
			result.IsImportOriginalFile = i_fromObject.IsImportOriginalFile;// 元ファイルを取り込み済みとして見做す。元ファイル挿入の場合は改めてこれを引く。
			result.IsAttachedFile = i_fromObject.IsAttachedFile;// 初期挿入でFALSE、元ファイル挿入でTRUE
			result.IsRemovedPdfReaderExtension = i_fromObject.IsRemovedPdfReaderExtension;// 取り込みの過程で再度追加する場合がある。PreImportの時点ではFALSE。
			result.Password = i_fromObject.Password;// オンデマンド挿入みで使用するので、保持しておく。
			result.Result = i_fromObject.Result;
			result.ConvertData = i_fromObject.ConvertData;

			return result;
		}

		public static CDtImportFile convertFrom(elroVo.Binder.Import.DT_IMPORT_FILE i_fromObject)
		{
			// Mirrors the other overload field by field, so a round trip keeps the name, path,
			// flags, password, result and convert data.
			var result = new CDtImportFile
			{
				Name = i_fromObject.ChapterName, // 備考：←ファイル名/章名なので、フル パスでは駄目。
				Exception = i_fromObject.Exception,
				FilePath = i_fromObject.FilePath,
				IsImportOriginalFile = i_fromObject.IsImportOriginalFile,// 元ファイルを取り込み済みとして見做す。元ファイル挿入の場合は改めてこれを引く。
				IsAttachedFile = i_fromObject.IsAttachedFile,// 初期挿入でFALSE、元ファイル挿入でTRUE
				IsRemovedPdfReaderExtension = i_fromObject.IsRemovedPdfReaderExtension,// 取り込みの過程で再度追加する場合がある。PreImportの時点ではFALSE。
				Password = i_fromObject.Password,// オンデマンド挿入みで使用するので、保持しておく。
				Result = i_fromObject.Result,
				ConvertData = i_fromObject.ConvertData
			};
			// Excluded pages are set through SetExcludedPages after the initializer has assigned
			// the other properties.
			result.SetExcludedPages(i_fromObject.ExcludedPages);

			return result;
		}
	}
}
