/*
 * Keeps one manuscript PDF for a binder in two places: a per-instance temporary file, and a fixed
 * entry inside the binder store. The temporary path must be set with MakeTemporaryFolderName, and
 * an accessor must exist through InitializeDocument, Initialize or CreateDocument, before
 * OpenDocument or Load can open the file; otherwise they throw InvalidOperationException.
 * InsertDocument picks a handler by file extension. It either makes the incoming PDF the
 * manuscript itself (insertDocumentByReplace) or copies its pages into m_document
 * (insertDocumentByImport and importDocument), and in both cases adds matching pages to the
 * editor's chapter structure. Save writes m_document to the temporary file, and setManuscriptPDF
 * then pushes that file into the binder or removes the stored copy. The image extension list and
 * two locks are static and shared by every instance.
 */
namespace Selnevel.elroVo.Binder
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics.Contracts;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Security;
	using System.Threading;
	using Selnevel.iW.Common.Exception;
	using Selnevel.iW.Common.Library;
	using Selnevel.iW.Common.Library.Image;
	using Selnevel.iW.Common.Library.Log;
	using Selnevel.iW.Wrapper.CPDFL.Common;
	using Selnevel.elroVo.Binder.Common;
	using Selnevel.elroVo.Binder.Device;
	using Selnevel.elroVo.Common;
	using Selnevel.elroVo.Common.BinderTK;
	using Selnevel.elroVo.DocumentModel.Common;
	using Selnevel.elroVo.DocumentModel.Common.Exceptions;
	using Selnevel.elroVo.DocumentModel.Common.Import;
	using Selnevel.elroVo.DocumentModel.PDFModel;

	/// <summary>
	/// Binderにおける原稿ファイルクラスです。<br/>
	/// 原稿PDFの生成と管理を行います。
	/// </summary>
	internal class CDtBinderManuscriptFile : CDtBinderTargetFile
	{
		/// <summary>
		/// 原稿PDFのファイル名。
		/// </summary>
		private const string DOCUMENT_FILENAME = "Manuscript.pdf";
		/// <summary>
		/// 原稿PDFのBinder内でのパス名。
		/// </summary>
		private const string DOCUMENT_IDENTIFIER = "root/PDF/";

		/// <summary>
		/// 章名の最大文字数。
		/// </summary>
		internal const int CHAPTER_NAME_MAX_LEN = 128;

		/// <summary>
		/// Binder格納エリアにおけるファイル名称(パス)。
		/// </summary>
		private readonly string m_storedDocumentFilePath;

		#region メンバ・Attributes

		/// <summary>
		/// Binder内で扱われる原稿PDFオブジェクトです。
		/// </summary>
		internal Selnevel.elroVo.Binder.Common.CDtPDFModelAccessor Document
		{
			// Null until InitializeDocument, Initialize or CreateDocument runs, and null again
			// after Close or Dispose; unlike IsDocumentCreated, this getter takes no lock.
			get
			{
				return this.m_document;
			}
		}

		/// <summary>
		/// 原稿ファイルを一時的に保持しているファイルパスです。
		/// </summary>
		internal string FilePath
		{
			// Empty until MakeTemporaryFolderName runs and after ClearTemporaryFolderName;
			// OpenDocument and saveDocument refuse to work while it is empty.
			get
			{
				return this.m_documentFilePath;
			}
		}

		/// <summary>
		/// Binder格納エリアにおけるファイル名称(パス)を格納します。
		/// </summary>
		internal string StoredFilePath
		{
			get
			{
				// Always "root/PDF/Manuscript.pdf", set once in the constructor and used as the
				// key for GetStoredFileInfo, GetFile and DeleteStoredFile.
				return this.m_storedDocumentFilePath;
			}
		}

		/// <summary>
		/// PDFの作成後原稿PDFが作成済みかどうかを取得。
		/// </summary>
		internal bool IsDocumentCreated
		{
			get
			{
				// Takes the same static lock as CreateDocument, so the check waits for a
				// CreateDocument in progress on any instance, including its failure cleanup that
				// resets m_document to null.
				lock (s_syncObject)
				{
					return this.m_document != null;
				}	
			}
		}

		/// <summary>
		/// 保存時に署名を実行するかのフラグ。
		/// </summary>
		internal bool IsExcuteSigning { get; set; }
		#endregion

		/// <summary>
		/// 原稿ファイルの実体。
		/// </summary>
		private Selnevel.elroVo.Binder.Common.CDtPDFModelAccessor m_document = null;

		/// <summary>
		/// 一時的に保持するファイルのパス。
		/// </summary>
		/// <remarks>
		/// instance保存先ディレクトリ＋DOCUMENT_FILENAME。<br/>
		/// LoadでBinderオブジェクトから取得したファイルを保持し、Saveで保持してるファイルを設定。
		/// </remarks>
		private string m_documentFilePath = string.Empty;

		/// <summary>
		/// Binderから取得する原稿名(<c>GetDocumentName</c>)の情報が渡されるデリゲート。
		/// </summary>
		private GetDocumentName m_getDocumentName = null;

		/// <summary>
		/// Binder文書から読み込んだファイルの保存情報です。
		/// </summary>
		private CDtStoredFileInfo m_storedFileInfo = null;
		#region 定数
		/// <summary>
		/// PDFの拡張子。
		/// </summary>
		private static readonly string[] PDF_EXTENSION = new string[] { ".PDF" };

		/// <summary>
		/// Binder文書に格納されたファイルの扱いを時直列に保証するためのロックオブジェクトです。
		/// </summary>
		private static readonly object s_syncObject = new object();

		/// <summary>
		/// 静的メンバのIImageEncoderのポインタ取得のためのロック用オブジェクトです。
		/// </summary>
		private static ReaderWriterLock s_rwLockObject = new ReaderWriterLock();

		/// <summary>
		/// 挿入可能な画像の拡張子。
		/// </summary>
		private static ReadOnlyCollection<string> s_imageExtensionList = null;
		#endregion

		#region デリゲート

		/// <summary>
		/// 原稿名称(章名)を取得するデリゲートです。
		/// </summary>
		/// <returns>原稿名称(章名)。</returns>
		internal delegate string GetDocumentName();
		#endregion

		#region enum

		/// <summary>
		/// オブジェクトファイルの種類です。
		/// </summary>
		private enum DtFileType
		{
			/// <summary>
			/// Returned for a null or empty path and for any extension that is neither PDF nor a
			/// codec image extension; InsertDocument rejects it with ArgumentException.
			/// </summary>
			NotSupported,
			/// <summary>
			/// Chosen when the upper-cased extension equals ".PDF", so "a.pdf" and "a.Pdf" both
			/// match.
			/// </summary>
			Pdf,
			/// <summary>
			/// Chosen when the extension is in s_imageExtensionList, which the constructor fills
			/// from the codec list.
			/// </summary>
			Image,
		}
		#endregion

		/// <summary>
		/// インスタンスを新規作成することは、認めない。
		/// </summary>
		private CDtBinderManuscriptFile()
		{
		}

		/// <summary>
		/// インスタンス生成。
		/// </summary>
		/// <param name="i_getDocumentName">文書名取得デリゲート。</param>
		/// <remarks>
		/// Binder格納エリアにおけるファイル名称(パス)には固定値 root/PDF/Manuscript.pdf を設定します。
		/// </remarks>
		internal CDtBinderManuscriptFile(GetDocumentName i_getDocumentName)
		{
			// May be null; Complement then uses an empty chapter name.
			this.m_getDocumentName = i_getDocumentName;
			this.m_storedDocumentFilePath = DOCUMENT_IDENTIFIER + DOCUMENT_FILENAME;

			try
			{
				// A timeout of -1 waits without limit. Every construction replaces the static
				// extension list for all instances, and the writer lock keeps
				// getFileTypeFromFilePath, which reads under a reader lock, from seeing the list
				// mid-replacement.
				s_rwLockObject.AcquireWriterLock(-1);
				s_imageExtensionList = new ReadOnlyCollection<string>(Selnevel.iW.Common.Library.Image.CDtCodecInfo.GetExtentions());
			}
			finally
			{
				s_rwLockObject.ReleaseWriterLock();
			}
		}
		/// <summary>
		/// instance保存先ディレクトリを渡し、一時的に作るファイル名を作る。
		/// </summary>
		/// <param name="i_instanceTemporaryFolder">instance保存先ディレクトリ</param>
		internal override void MakeTemporaryFolderName(string i_instanceTemporaryFolder)
		{
			// For example, folder "work\inst1" gives "work\inst1\Manuscript.pdf"; Load copies the
			// stored file here, and Save writes here.
			this.m_documentFilePath = Path.Combine(i_instanceTemporaryFolder, DOCUMENT_FILENAME);
		} // MakeTemporaryFolderName(string)

		/// <summary>
		/// 同クラスが保持する一時ファイルパスを初期化します。
		/// </summary>
		internal override void ClearTemporaryFolderName()
		{
			// After this, OpenDocument and saveDocument throw InvalidOperationException until
			// MakeTemporaryFolderName runs again.
			this.m_documentFilePath = string.Empty;
		} // ClearTemporaryFolderName()


		/// <summary>
		/// Binderファイルから読み込み。
		/// </summary>
		/// <param name="i_binder">設定情報ストア。</param>
		/// <param name="i_pdf">PDFモデルアクセサ。</param>
		internal override void Load(CDtBinder i_binder, CDtPDFModelAccessor i_pdf)
		{
			// Same disposal guard as the other entry points: the exception is logged before it is
			// thrown, because Dispose(true) has already released the document and stored file
			// info.
			if (m_disposed)
			{
				var ex = new System.ObjectDisposedException(this.GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
				throw ex;
			}

			// Kept in the field because AsNecessaryCorrectPdf uses its presence to decide whether
			// to correct the PDF, and Dispose releases it.
			this.m_storedFileInfo = i_binder.GetStoredFileInfo(this.m_storedDocumentFilePath);
			if (this.m_storedFileInfo != null)
			{
				// Only runs when the binder holds a manuscript; with nothing stored, OpenDocument
				// creates an empty document unless a file already sits at the temporary path.
				i_binder.GetFile(this.m_storedDocumentFilePath, this.m_documentFilePath);
			}
			OpenDocument();
		} // Load(CDtBinder, CDtPDFModelAccessor)

		/// <summary>
		/// 原稿PDFを一時ファイルに保存する。
		/// </summary>
		/// <param name="io_binder">設定情報ストア。</param>
		/// <param name="i_editor">ドキュメント編集オブジェクト。</param>
		/// <param name="i_device">Binderのイベント通知を受けているデバイスオブジェクト。</param>
		internal override void Save(CDtBinder io_binder, CDtDocumentStructureEditor i_editor, CDtDevice i_device)
		{
			if (m_disposed)
			{
				var ex = new System.ObjectDisposedException(this.GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
				throw ex;
			}


			// Writes only to the temporary file; setManuscriptPDF is what copies that file into
			// the binder store.
			saveDocument(i_editor, this.IsExcuteSigning);
		} // Save(CDtBinder, CDtDocumentStructureEditor, CDtDevice)

		/// <summary>
		/// Decides by the editor's total page count, which importDocument and
		/// insertDocumentByReplace keep in step with the pages of m_document.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		internal void setManuscriptPDF(CDtBinder io_binder, CDtDocumentStructureEditor i_editor)
		{
			// binderに格納される原稿PDFの更新
			if (0 < i_editor.GetTotalPageCount())
			{
				// Hands the temporary file that saveDocument wrote to the binder as the stored
				// manuscript.
				io_binder.SetManuscriptPDF(this.m_documentFilePath);
			}
			else
			{
				// ページがなく、格納済みの原稿PDFがある場合は削除
				if (io_binder.GetStoredFileInfo(this.m_storedDocumentFilePath) != null)
				{
					// saveDocument writes nothing for an empty document, so the stored copy is
					// removed instead of being left with the earlier pages.
					io_binder.DeleteStoredFile(this.m_storedDocumentFilePath);
				}
			}
		} // setManuscriptPDF(CDtBinder, CDtDocumentStructureEditor)
		/// <summary>
		/// 原稿PDFを作り直し、ページがあった場合は保存済みの原稿PDFを章として取り込み直します。
		/// </summary>
		/// <param name="i_binder">設定情報ストア。</param>
		/// <param name="io_editor">ドキュメント編集オブジェクト。</param>
		internal override void Complement(CDtBinder i_binder, CDtDocumentStructureEditor io_editor)
		{
			if (m_disposed)
			{
				var ex = new ObjectDisposedException(this.GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
				throw ex;
			}
			// The page count is read before Close and Create, because afterwards the document is
			// empty.
			var isExistsPage = this.m_document.GetPageCount() > 0;

			// Close and Create leave an empty document, while the file at m_documentFilePath still
			// holds the earlier pages, which are imported again below. This relies on a previous
			// save having written that file.
			this.m_document.Close();
			this.m_document.Create();

			if (isExistsPage)
			{
				string chapterName = string.Empty;
				if (this.m_getDocumentName != null)
				{
					chapterName = this.m_getDocumentName.Invoke();
				}
				
				// Names longer than 128 characters are cut; for example, a 130-character name
				// keeps its first 128.
				if (CHAPTER_NAME_MAX_LEN < chapterName.Length)
				{
					chapterName = chapterName.Substring(0, CHAPTER_NAME_MAX_LEN);
				}
				
				// The chapter has to exist first, because importDocument rejects any index not
				// below the chapter count.
				io_editor.InsertNewChapter(0, chapterName);

				// The worker document reads the saved file and is disposed by the using block once
				// its pages have been copied into m_document.
				using (Selnevel.elroVo.DocumentModel.PDFModel.CDtPdfWorkerDocument pdfObj = this.m_document.CreatePdfWorkerDocument())
				{
					pdfObj.Open(this.m_documentFilePath);
					// All pages go into chapter 0 in InsertInternalize mode, with blank pages
					// turned into stamps.
					importDocument(0, pdfObj, IwInsertPagesMode.InsertInternalize, true, io_editor);
				}
			}
		} // Complement(CDtBinder, CDtDocumentStructureEditor)

		/// <summary>
		/// 原稿PDFを解放します。
		/// </summary>
		internal override void Close()
		{
			// Unlike Dispose, m_disposed stays false here, so the object stays usable and a later
			// InitializeDocument or CreateDocument can attach a new document.
			if (this.m_document != null)
			{
				this.m_document.Dispose();
				this.m_document = null;
			}
		} // Close()

		/// <summary>
		/// プロパティ・メソッドに定義したインスタンスを解放する。
		/// </summary>
		/// <param name="i_disposing">マネージドコードの解放の有無。</param>
		/// <Overrides name="Dispose(bool)">
		///		<item><description>
		///		m_storedFlieInfoのDispose呼び出しを追加しました。
		///		</description></item>
		/// </Overrides>
		internal override void Dispose(bool i_disposing)
		{
			// When i_disposing is false nothing is released and m_disposed is not set, so the
			// guards keep letting calls through.
			if (!m_disposed)
			{
				if (i_disposing)
				{
					this.m_getDocumentName = null;
					if (this.m_storedFileInfo != null)
					{
						this.m_storedFileInfo.Dispose();
						this.m_storedFileInfo = null;
					}

					// 原稿PDFを解放。
					if (this.m_document != null)
					{
						this.m_document.Dispose();
						this.m_document = null;
					}

					// From here on every guarded method throws ObjectDisposedException.
					this.m_disposed = true;
				}
			}
		} // Dispose(bool)

		/// <summary>
		/// デバッグ用。
		/// </summary>
		/// <returns>メンバーの文字列表現。</returns>
		public override string ToString()
		{
			// IsDocumentCreated takes the static lock, so formatting this instance can wait on a
			// CreateDocument running on any instance.
			return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
				"Base", base.ToString(),
				"Document", m_document,
				"FilePath", m_documentFilePath,
				"StoredFilePath", m_storedDocumentFilePath,
				"IsDocumentCreated", IsDocumentCreated,
				"IsExcuteSigning", IsExcuteSigning);
		} // ToString()

		/// <summary>
		/// 中身を作らないで「原稿PDFモデルデータID」をもたせたPDFModelAccessorを作る。
		/// </summary>
		/// <param name="i_modelId">原稿PDFモデルデータID。</param>
		internal void InitializeDocument(string i_modelId)
		{
			if (m_disposed)
			{
				var ex = new System.ObjectDisposedException(this.GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
				throw ex;
			}

			// The accessor carries only the model ID; OpenDocument later fills it by opening the
			// temporary file or creating an empty document.
			this.m_document = new CDtPDFModelAccessor(i_modelId);
		} // InitializeDocument(string)

		/// <summary>
		/// 指定したPdfModelを自分のドキュメントとして想定し、初期化する。
		/// </summary>
		/// <param name="i_pdfModel">PDFモデルオブジェクト。</param>
		internal void Initialize(CDtPDFModel i_pdfModel)
		{
			if (m_disposed)
			{
				var ex = new ObjectDisposedException(this.GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
				throw ex;
			}
			// A null model is ignored, and any existing document is kept.
			if (i_pdfModel == null)
			{
				return;
			}

			// 古い情報を廃棄する
			if (this.m_document != null)
			{
				// The previous accessor is disposed before the new model takes its place.
				this.m_document.Dispose();
				this.m_document = null;
			}

			// The given model is wrapped in a new data object, which becomes the accessor's
			// content.
			var newdata = new CDtPDFModelData();
			newdata.PdfModel = i_pdfModel;
			this.m_document = new CDtPDFModelAccessor(newdata);
		} // Initialize(CDtPDFModel)

		/// <summary>
		/// 一からPDF作る。
		/// </summary>
		/// <param name="i_modelId">PDFモデルID。</param>
		internal void CreateDocument(string i_modelId)
		{
			if (m_disposed)
			{
				var ex = new ObjectDisposedException(this.GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
				throw ex;
			}

			// The static lock serializes document creation across all instances and matches the
			// lock in IsDocumentCreated.
			lock (s_syncObject)
			{
				try
				{
					// Does nothing when a document already exists; i_modelId is then ignored.
					if (this.m_document == null)
					{
						// If the constructor or Create throws, the partly built accessor is
						// disposed and the field is reset to null, so a later call can try again.
						// The exception is then rethrown.
						bool canClose = false;
						try
						{
							this.m_document = new CDtPDFModelAccessor(i_modelId);
							this.m_document.Create();
							canClose = true;
						}
						catch (Exception ex)
						{
							CDtDefines.LOGGER.LogErrorException(ex);
							if (this.m_document != null)
							{
								if (canClose)
								{
									this.m_document.Close();
								}
								this.m_document.Dispose();
								this.m_document = null;
							}

							throw;
						}
					}
				}
				catch (Exception ex)
				{
					// Logs once more and rethrows the same exception unchanged to the caller.
					CDtDefines.LOGGER.LogErrorException(ex);
					throw;
				}
			}
		} // CreateDocument(string)

		/// <summary>
		/// 原稿PDFを開く。ファイルが存在しない場合は新規作成する。
		/// </summary>
		internal void OpenDocument()
		{
			if (m_disposed)
			{
				var ex = new ObjectDisposedException(this.GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
				throw ex;
			}

			// Both an accessor and a temporary path are required; Load reaches this check, so
			// those must be set before Load is called.
			if ((this.m_document == null) || string.IsNullOrEmpty(this.m_documentFilePath))
			{
				var ex = new InvalidOperationException("Binderファイルがオープンまはた作成されていません");
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
				throw ex;
			}

			try
			{
				// An existing temporary file is opened and has its reader extension and PDF/A
				// information cleared; otherwise an empty document is created.
				if (System.IO.File.Exists(this.m_documentFilePath))
				{
					this.m_document.Open(this.m_documentFilePath);

					// 読取拡張情報を削除
					this.m_document.ClearReaderExtension();
					// PDF/A情報を削除
					this.m_document.ClearPdfAInfo();
				}
				else
				{
					// This is the case for a binder with no stored manuscript when no temporary
					// file is left over.
					this.m_document.Create();
				}
			}
			catch (CIwAPIException ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				// Out-of-memory errors from the wrapper become OutOfMemoryException, so callers
				// see one type for that case.
				if (CDtPdflUtility.IsOutOfMemoryException(ex))
				{
					throw new OutOfMemoryException("CPDFLラッパーでメモリ不足が発生しました", ex);
				}

				var new_ex = default(Exception);
				// DocumentNotOpened becomes InvalidOperationException; every other wrapper error
				// code becomes IOException.
				switch (ex.ErrorCode)
				{
					case IwErrorCode.DalviniaErrorDocumentNotOpened:
						new_ex = new InvalidOperationException(ex.Message, ex);
						break;

					default:
						new_ex = new IOException(ex.Message, ex);
						break;
				}

				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new_ex.Message, new_ex.InnerException);
				throw new_ex;
			}
			catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException ex)
			{
				// Errors from the thread-managed wrapper are always reported as IOException.
				CDtDefines.LOGGER.LogErrorException(ex);
				var new_ex = new IOException(ex.Message, ex);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new_ex.Message, new_ex.InnerException);
				throw new_ex;
			}
			catch (OutOfMemoryException)
			{
				// This must come before the general catch, or an OutOfMemoryException would be
				// wrapped in IOException.
				throw;
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				var new_ex = new IOException("原稿PDFのオープンに失敗しました", ex);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new_ex.Message, new_ex.InnerException);
				throw new_ex;
			}
		}

		/// <summary>
		/// 原稿PDFドキュメントを指定したドキュメントに置きかえます。
		/// </summary>
		/// <param name="i_documentFilePath">新しい原稿PDFのパス</param>
		/// <param name="i_canMoveImportFile">イメージインポートファイルをソースにリネームすることにより編集領域ファイルを置き換えて良いかどうか</param>
		/// <param name="i_isExcludeOverMaxPageSizePages">インポートファイルに最大ページサイズを超えたページがあった場合に、そのページを除外するフラグ。</param>
		/// <returns>引数i_documentFilePathに指定したパスのファイルに除外されたページがあった場合、そのインデックスリストを返す。</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		internal ReadOnlyCollection<int> ReplaceDocument(string i_documentFilePath, bool i_canMoveImportFile, bool i_isExcludeOverMaxPageSizePages)
		{
			if (m_disposed)
			{
				var ex = new System.ObjectDisposedException(this.GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
				throw ex;
			}

			var excludedPageIndexList = default(ReadOnlyCollection<int>);

			// 原稿PDF置き換え後にCloseするか
			var isOpenFlag = false;

			try
			{
				// The path is checked before Close; isOpenFlag is still false, so the current
				// document stays open and the finally block does not recreate it.
				if (string.IsNullOrEmpty(i_documentFilePath))
				{
					var ex = new ArgumentException("パスが不正", "i_documentFilePath");
					CDtDefines.LOGGER.LogError(ex.Message);
					throw ex;
				}

				this.m_document.Close();
				// From here until OpenForImport succeeds, a failure in the delete, move or open
				// leads the finally block to create an empty document, so m_document is never left
				// closed. The earlier file is already gone by then.
				isOpenFlag = true;

				// もともと有ったファイルを削除する
				if (File.Exists(this.m_documentFilePath))
				{
					// The old file is deleted first because File.Move throws when the destination
					// already exists.
					File.Delete(this.m_documentFilePath);
				}

				// 原稿ファイル・パス(m_documentFilePath)に移動する
				string openFilePath = string.Empty;
				// When moving is allowed, the source file becomes the manuscript at the temporary
				// path. Otherwise the document is opened from the caller's path, and the temporary
				// path stays empty until the next save.
				if (i_canMoveImportFile)
				{
					// Move
					File.Move(i_documentFilePath, this.m_documentFilePath);

					// Move, SetAttribute
					openFilePath = this.m_documentFilePath;

					// ファイルに読み取り専用属性がついてた場合があったので、属性を変更する。
					File.SetAttributes(openFilePath, FileAttributes.Normal);
				}
				else
				{
					// The source file stays where it is and is opened in place.
					openFilePath = i_documentFilePath;
				}

				// 差し替えた原稿PDFを開く
				excludedPageIndexList = this.m_document.OpenForImport(openFilePath, i_isExcludeOverMaxPageSizePages);
				// The flag is cleared once the open succeeds; a failure in the two clearing calls
				// below leaves the opened document as it is.
				isOpenFlag = false;

				// 読取拡張情報とPDF/A情報を削除
				this.m_document.ClearReaderExtension();
				this.m_document.ClearPdfAInfo();
			}
			catch (System.Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				// 原稿PDF置き換え後にCloseした場合には新規作成する
				if (isOpenFlag)
				{
					// Falls back to an empty document after a failed replacement, so later page
					// counts and saves still have an open document to work on.
					this.m_document.Create();
				}
			}

			return excludedPageIndexList;
		} // ReplaceDocument(string, bool, bool)

		/// <summary>
		/// 原稿PDFドキュメントを指定した情報のドキュメントで挿入する。
		/// </summary>
		/// <param name="i_insertDocumentArgs">ドキュメント挿入パラメータ。</param>
		/// <param name="i_changeToStamp">白紙を捨印に変更するか。</param>
		/// <param name="io_editor">ドキュメント編集オブジェクト。</param>
		/// <returns>除外されたページのインデックスリスト。</returns>
		internal ReadOnlyCollection<int> InsertDocument(CDtInsertDocumentArgs i_insertDocumentArgs, bool i_changeToStamp, CDtDocumentStructureEditor io_editor)
		{
			if (m_disposed)
			{
				var ex = new ObjectDisposedException(this.GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
				throw ex;
			}

			var excludedPageIndexList = default(ReadOnlyCollection<int>);
			try
			{
				// The type is taken from the extension alone; the file content is not inspected
				// here.
				DtFileType target_type = getFileTypeFromFilePath(i_insertDocumentArgs.FilePath);
				if (target_type == DtFileType.NotSupported)
				{
					// This throw is outside the inner try, so it is not mapped; the outer catch
					// logs it and rethrows it unchanged.
					throw new ArgumentException("非サポートのファイル形式です", "i_insertDocumentArgs");
				}

				// 戦略パターン化。
				try
				{
					var canReplace = false;
					if (target_type == DtFileType.Pdf)
					{
						var chapterCount = io_editor.GetChapterCount();

						// 以下の条件を満たすかどうか
						// 1.章がまだ存在しない
						// 2.挿入ファイルがPDFファイルである
						// 3.署名PDFではない
						// 4.挿入モードがSignTransmissionBlankではない
						// 5.置き換えが許可されている
						if (chapterCount == 0 && !i_insertDocumentArgs.IsSignaturePdf
							&& i_insertDocumentArgs.InsertPagesMode != IwInsertPagesMode.InsertAsIs
							&& i_insertDocumentArgs.CanReplace)
						{
							// The mode test is against InsertAsIs. Images never take this branch;
							// they are always imported.
							canReplace = true;
						}
					}

					// 新規に作成する時にPDF原稿の置き換えで対応させる場合
					if (canReplace)
					{
						// The incoming PDF becomes the whole manuscript, so no page copying into
						// m_document is needed.
						excludedPageIndexList = this.insertDocumentByReplace(i_insertDocumentArgs, io_editor);
					}
					else
					{
						// Pages are copied into m_document at the chapter position instead.
						excludedPageIndexList = this.insertDocumentByImport(i_insertDocumentArgs, i_changeToStamp, target_type, io_editor);
					}
				}
				catch (CIwAPIException ex)
				{
					CDtDefines.LOGGER.LogErrorException(ex);

					// As in OpenDocument, out-of-memory wrapper errors surface as
					// OutOfMemoryException.
					if (CDtPdflUtility.IsOutOfMemoryException(ex))
					{
						throw new OutOfMemoryException("CPDFLラッパーでメモリ不足が発生しました", ex);
					}

					var new_ex = default(Exception);
					// Maps wrapper error codes to standard types: missing file gives
					// FileNotFoundException, missing authority or password gives
					// SecurityException, an illegal PDF gives FileFormatException, no access gives
					// UnauthorizedAccessException, an unsupported security handler gives
					// CDtUnsupportedSecurityPdfException, and anything else gives IOException.
					switch (ex.ErrorCode)
					{
						case IwErrorCode.DalviniaErrorNoFileOrDirectory:
							new_ex = new FileNotFoundException(ex.Message, ex);
							break;

						case IwErrorCode.DalviniaErrorNoAuthority:
						case IwErrorCode.DalviniaErrorPasswordNeeded:
							new_ex = new SecurityException(ex.Message, ex);
							break;

						case IwErrorCode.DalviniaErrorIllegalPdfFile:
							new_ex = new FileFormatException(ex.Message, ex);
							break;

						case IwErrorCode.DalviniaErrorNoAccess:
							new_ex = new UnauthorizedAccessException(ex.Message, ex);
							break;

						case IwErrorCode.DalviniaErrorUnsupportedSecurityHandler:
							new_ex = new CDtUnsupportedSecurityPdfException(ex.Message, ex);
							break;

						default:
							new_ex = new IOException(ex.Message, ex);
							break;
					}

					throw new_ex;
				}
				catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException ex)
				{
					CDtDefines.LOGGER.LogErrorException(ex);
					var new_ex = new IOException(ex.Message, ex);
					throw new_ex;
				}
			}
			catch (Exception ex)
			{
				// Every exception, mapped or not, is logged here and rethrown unchanged.
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}

			return excludedPageIndexList;
		} // InsertDocument(CDtInsertDocumentArgs, bool, CDtDocumentStructureEditor)

		/// <summary>
		/// 必要な場合にPDF内部構造を正規化する。
		/// </summary>
		internal void AsNecessaryCorrectPdf()
		{
			// m_storedFileInfo is set only by Load, so only a manuscript read from the binder
			// store is corrected.
			if (this.m_storedFileInfo != null)
			{
				m_document.CorrectPdf();
			}
		}

		#region Private Methods
		/// <summary>
		/// 原稿PDFファイルを保存
		/// </summary>
		/// <param name="i_editor">ドキュメント編集オブジェクト。</param>
		/// <param name="i_isExcuteSigning">署名実行を行うか。</param>
		private void saveDocument(CDtDocumentStructureEditor i_editor, bool i_isExcuteSigning)
		{
			try
			{
				// saveDocument needs an editor, an accessor and a temporary path; otherwise
				// InvalidOperationException is logged and thrown.
				if ((i_editor == null) || (this.m_document == null) || string.IsNullOrEmpty(this.m_documentFilePath))
				{
					var ex = new InvalidOperationException("Binderファイルがオープンまはた作成されていません");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}

				try
				{
					// A document with no pages is not written and no error is raised; any file
					// already at the temporary path is left untouched.
					if (0 < this.m_document.GetPageCount())
					{
						// Encryption is removed before the document is written in either branch.
						this.m_document.RemoveEncryption();

						if (i_isExcuteSigning)
						{
							// The signing call writes the signed document to the temporary path
							// itself.
							this.m_document.ExecuteSigning(this.m_documentFilePath);
						}
						else
						{
							// Writes a full save with garbage collection rather than an
							// incremental one.
							this.m_document.Save(this.m_documentFilePath, IwSaveFlags.SaveFull | IwSaveFlags.SaveCollectGarbage);
						}
					}
				}
				catch (CIwAPIException ex)
				{
					CDtDefines.LOGGER.LogErrorException(ex);

					if (CDtPdflUtility.IsOutOfMemoryException(ex))
					{
						throw new OutOfMemoryException("CPDFLラッパーでメモリ不足が発生しました", ex);
					}

					var new_ex = default(Exception);
					switch (ex.ErrorCode)
					{
						// Beyond the OpenDocument mapping, a full disk becomes
						// CDtDiskNoSpaceException and an encryption failure becomes
						// CDtCannotEncryptOperationException; both carry the wrapper's module ID
						// and return code.
						case IwErrorCode.DalviniaErrorDocumentNotOpened:
							new_ex = new InvalidOperationException(ex.Message, ex);
							break;

						case IwErrorCode.DalviniaErrorNoSpaceLeftOnDisk:
							new_ex = new CDtDiskNoSpaceException(ex.Message, ex, ex._ModuleId, ex._ReturnCode);
							break;

						case IwErrorCode.DalviniaErrorPdfEncryptionFailed:
							new_ex = new CDtCannotEncryptOperationException(ex.Message, ex, ex._ModuleId, ex._ReturnCode);
							break;

						default:
							new_ex = new IOException(ex.Message, ex);
							break;
					}
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new_ex.Message, new_ex.InnerException);
					throw new_ex;
				}
				catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException ex)
				{
					CDtDefines.LOGGER.LogErrorException(ex);
					var new_ex = new IOException(ex.Message, ex);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new_ex.Message, new_ex.InnerException);
					throw new_ex;
				}
				catch (OutOfMemoryException ex)
				{
					// This catch and the three below only log and rethrow, so these types reach
					// the caller unchanged instead of being wrapped in IOException by the last
					// catch.
					CDtDefines.LOGGER.LogErrorException(ex);
					throw;
				}
				catch (UnauthorizedAccessException ex)
				{
					CDtDefines.LOGGER.LogErrorException(ex);
					throw;
				}
				catch (CDtLackDiskCapacityException ex)
				{
					CDtDefines.LOGGER.LogErrorException(ex);
					throw;
				}
				catch (CDtRestoreImpossibleException ex)
				{
					CDtDefines.LOGGER.LogErrorException(ex);
					throw;
				}
				catch (Exception ex)
				{
					CDtDefines.LOGGER.LogErrorException(ex);
					var new_ex = new IOException("原稿PDFの保存に失敗しました", ex);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new_ex.Message, new_ex.InnerException);
					throw new_ex;
				}
			}
			catch (Exception ex)
			{
				// Also catches the precondition InvalidOperationException and every mapped
				// exception, logging them once more before rethrowing.
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
		} // saveDocument(CDtDocumentStructureEditor, bool)

		/// <summary>
		/// ドキュメントの取込をimportで行う
		/// </summary>
		/// <param name="i_insertDocumentArgs">ドキュメント挿入パラメータクラス</param>
		/// <param name="i_changeToStamp">白紙を捨印に変更するか</param>
		/// <param name="i_fileType">挿入ファイルの種類</param>
		/// <param name="io_editor">ドキュメント編集オブジェクト。</param>
		/// <exception cref="ArgumentException">
		/// <para>i_fileTypeに対応しない値。</para>
		/// </exception>
		/// <exception cref="CIwAPIException">CPDFLラッパーでのエラー。</exception>
		/// <exception cref="CDtOverMaxPageSizeException">全てのページが最大ページサイズを超えている。</exception>
		private ReadOnlyCollection<int> insertDocumentByImport(CDtInsertDocumentArgs i_insertDocumentArgs, bool i_changeToStamp, DtFileType i_fileType, CDtDocumentStructureEditor io_editor)
		{
			var excludedPageIndexList = default(ReadOnlyCollection<int>);
			var importDoc = default(CDtPdfWorkerDocument);
			try
			{
				// The worker document holds the incoming pages until they are copied, and the
				// finally block disposes it on every path.
				importDoc = this.m_document.CreatePdfWorkerDocument();
				if (i_fileType == DtFileType.Pdf)
				{
					importDoc.Open(i_insertDocumentArgs.FilePath);
				}
				else if (i_fileType == DtFileType.Image)
				{
					// イメージから直接挿入する
					importDoc.Create();
					// Default filter and quality 90 apply when the arguments are not
					// image-specific.
					var type = IwFilterType.FilterNotSpecified;
					var qFactor = 90;
					var argImage = i_insertDocumentArgs as CDtInsertImageDocumentArgs;
					// After a failed as-cast, argImage is null and IsInstanceOfType returns false,
					// so the defaults stay in place.
					if (typeof(CDtInsertImageDocumentArgs).IsInstanceOfType(argImage))
					{
						type = argImage.FilterType;
						qFactor = argImage.QFactor;
					}
					// The image becomes page 0 of the new, empty worker document.
					importDoc.InsertImagePage(0, i_insertDocumentArgs.FilePath, type, qFactor);
				}
				else
				{
					throw new ArgumentException("ファイルタイプが無効", "i_fileType");
				}

				// 各ページの用紙サイズを取出して最大サイズチェックを行う
				var excludes = new List<int>();
				// Walking from the last page back to the first keeps the indexes still to be
				// checked valid after a delete. For example, with 5 pages where pages 1 and 3 are
				// too large, page 3 is deleted first, then page 1, and excludes is [3, 1].
				for (var page = importDoc.GetPageCount() - 1; 0 <= page; page--)
				{
					Size paperSize = importDoc.GetPageSize(page);
					bool isOver = CDtImportHelper.IsOverMaxPageSize(paperSize.Width, paperSize.Height);

					if (isOver)
					{
						importDoc.DeletePage(page);
						excludes.Add(page);
					}
				}

				excludedPageIndexList = excludes.AsReadOnly();
				// If every page was too large, the exception carries the excluded indexes and is
				// thrown before any chapter is created.
				if (!(importDoc.GetPageCount() > 0))
				{
					var ex = new CDtOverMaxPageSizeException("全てのページが最大ページサイズを超えていました", excludedPageIndexList);
					throw ex;
				}

				// PDFムーバの起動オプションに従ってPDFの内部形式を修復する
				// 画像の場合は変換時に補正を実施している為
				if (i_fileType == DtFileType.Pdf && i_insertDocumentArgs.IsCorrectPdf)
				{
					importDoc.CorrectPdf();
				}

				// 取り込んだドキュメントを取りこむ
				try
				{
					// int.MinValue means append: with 3 chapters the index is 3, and
					// InsertNewChapter makes that index valid. For a page import no chapter is
					// created, so the index has to name an existing chapter.
					var chapterIndex = int.MinValue == i_insertDocumentArgs.InsertChapterIndex
						? io_editor.GetChapterCount()
						: i_insertDocumentArgs.InsertChapterIndex;
					var chapterName = getInsertionChapterName(i_insertDocumentArgs);

					if (!i_insertDocumentArgs.IsPageImport)
					{
						io_editor.InsertNewChapter(chapterIndex, chapterName);
					}

					try
					{
						// Pages go after the existing pages of that chapter in both m_document and
						// the editor.
						importDocument(chapterIndex, importDoc, i_insertDocumentArgs.InsertPagesMode, i_changeToStamp, io_editor);
					}
					catch (Exception ex)
					{
						CDtDefines.LOGGER.LogErrorException(ex);
						// For a chapter insert, deleting the chapter at chapterIndex undoes the
						// structure change made for this insert before the error is passed on.
						if (!i_insertDocumentArgs.IsPageImport)
						{
							io_editor.DeleteChapter(chapterIndex);
						}
						throw;
					}
				}
				catch (OutOfMemoryException)
				{
					// Out-of-memory errors pass through unwrapped; everything else, including an
					// out-of-range chapter index, is reported as IOException.
					throw;
				}
				catch (Exception ex)
				{
					CDtDefines.LOGGER.LogErrorException(ex);
					var new_ex = new IOException("ドキュメントの追加に失敗しました", ex);
					throw new_ex;
				}
			}
			finally
			{
				if (importDoc != null)
				{
					// Released whether the import succeeded or failed.
					importDoc.Dispose();
					importDoc = null;
				}
			}

			return excludedPageIndexList;
		} // insertDocumentByImport(CDtInsertDocumentArgs, bool, CDtBinderManuscriptFile.DtFileType, CDtDocumentStructureEditor)

		/// <summary>
		/// 文書挿入。
		/// </summary>
		/// <param name="i_chapterIndex">挿入先の章インデックス。</param>
		/// <param name="i_document">挿入文書。</param>
		/// <param name="i_insertPagesMode">ページ挿入モード。</param>
		/// <param name="i_changeToStamp">白紙を捨印に変更するか</param>
		/// <param name="io_editor">ドキュメント編集オブジェクト。</param>
		private void importDocument(int i_chapterIndex,
			CDtPdfWorkerDocument i_document, IwInsertPagesMode i_insertPagesMode, bool i_changeToStamp, CDtDocumentStructureEditor io_editor)
		{
			try
			{
				var chapterCount = io_editor.GetChapterCount();
				// Valid indexes run from 0 to the chapter count minus 1.
				if ((i_chapterIndex < 0) || !(i_chapterIndex < chapterCount))
				{
					var ex = new ArgumentOutOfRangeException("i_chapterIndex", "位置が不正。");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}

				if (i_document == null)
				{
					var ex = new ArgumentNullException("i_document", "nullを指定できない。");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}

				var pagesCount = i_document.GetPageCount();
				if (!(pagesCount > 0))
				{
					var ex = new ArgumentException("原稿にページが存在しない。", "i_document");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}

				var importStartPageNo = 0;
				// Sums the pages of chapters 0 through the target chapter, inclusive, to find the
				// first free page in the flat PDF. For example, with chapters of 2, 3 and 4 pages
				// and index 1, the start is 2 + 3 = 5; for a new empty chapter at index 1, it is 2
				// + 0 = 2.
				for (var i = 0; i <= i_chapterIndex; i++)
				{
					importStartPageNo += io_editor.GetChapter(i).GetPageCount();
				}

				// All pages of the source, starting at its page 0, are copied into the manuscript.
				this.m_document.ImportPages(importStartPageNo, i_document, 0, pagesCount, i_insertPagesMode, i_changeToStamp);

				var targetChapter = io_editor.GetChapter(i_chapterIndex) as CDtChapter;
				// New editor pages are appended after the pages the chapter already has.
				var pageIndexInChapter = targetChapter.Pages.Count;

				// Each copied page gets a matching editor page, with its paper size read back from
				// m_document, so the editor structure stays in step with the flat PDF.
				for (var pageNo = importStartPageNo; pageNo < (importStartPageNo + pagesCount); pageNo++)
				{
					Size pageSize = getPageSize(pageNo);

					var place = new CDtCompositionPlace(i_chapterIndex, pageIndexInChapter);
					io_editor.InsertNewPage(place);
					io_editor.UpdatePaperSize(place, pageSize);
					pageIndexInChapter++;
				}
			}
			catch (CIwException ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				// Out-of-memory errors become OutOfMemoryException; other wrapper errors are
				// rethrown as they are.
				if (CDtPdflUtility.IsOutOfMemoryException(ex))
				{
					throw new OutOfMemoryException("CPDFLでメモリ不足", ex);
				}

				throw;
			}
		} // importDocument(int, CDtPdfWorkerDocument, IwInsertPagesMode, bool, CDtDocumentStructureEditor)

		/// <summary>
		/// ファイルパスからファイル形式を取得するメソッド。
		/// </summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <returns>
		/// ファイルの形式情報。
		/// 無効な場合は、NotSupported。
		/// </returns>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
		private static DtFileType getFileTypeFromFilePath(string i_filePath)
		{
			var fileType = DtFileType.NotSupported;
			if (!string.IsNullOrEmpty(i_filePath))
			{
				try
				{
					// The reader lock pairs with the constructor's writer lock around the shared
					// extension list.
					s_rwLockObject.AcquireReaderLock(-1);

					// For example, "scan.pdf" gives ".PDF". A name without an extension gives an
					// empty string, which matches neither list.
					var ext = Path.GetExtension(i_filePath).ToUpperInvariant();
					if (Array.IndexOf<string>(PDF_EXTENSION, ext) > -1)
					{
						fileType = DtFileType.Pdf;
					}
					else if (s_imageExtensionList.Contains(ext, StringComparer.OrdinalIgnoreCase) == true)
					{
						fileType = DtFileType.Image;
					}
					else
					{
						fileType = DtFileType.NotSupported;
					}
				}
				finally
				{
					s_rwLockObject.ReleaseReaderLock();
				}
			}

			return fileType;
		} // getFileTypeFromFilePath(string)

		/// <summary>
		/// 挿入する章ファイル名称の取得。
		/// </summary>
		/// <param name="i_insertDocumentArgs">章名称指定がない場合に原稿ファイル名の取得に使用する。</param>
		/// <returns>
		/// 取得した文字列。
		/// </returns>
		private static string getInsertionChapterName(CDtInsertDocumentArgs i_insertDocumentArgs)
		{
			var chapterName = string.Empty;
			if (i_insertDocumentArgs != null)
			{
				// Only null falls back to the file name, so "report.pdf" gives "report"; an empty
				// ChapterName stays empty.
				if (i_insertDocumentArgs.ChapterName == null)
				{
					chapterName = Path.GetFileNameWithoutExtension(i_insertDocumentArgs.FilePath);
				}
				else
				{
					chapterName = i_insertDocumentArgs.ChapterName;
				}

				// Cut to 128 characters, the same limit Complement applies.
				if (CHAPTER_NAME_MAX_LEN < chapterName.Length)
				{
					chapterName = chapterName.Substring(0, CHAPTER_NAME_MAX_LEN);
				}
			}

			// Null arguments give an empty name.
			return chapterName;
		} // getInsertionChapterName(CDtInsertDocumentArgs)

		/// <summary>
		/// 指定したページの用紙サイズを取出す
		/// </summary>
		/// <param name="i_documentNo">ページ番号</param>
		/// <returns>指定したページの用紙サイズ</returns>
		private Size getPageSize(int i_documentNo)
		{
			var pageSize = default(Size?);
			try
			{
				//指定したページの用紙サイズを取出す
				pageSize = this.m_document.GetPageSize(i_documentNo);
			}
			catch (CIwException ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				if (CDtPdflUtility.IsOutOfMemoryException(ex))
				{
					throw new OutOfMemoryException("CPDFLでメモリ不足", ex);
				}

				throw;
			}

			// The value is set whenever the call returns without an exception.
			return pageSize.Value;
		}

		/// <summary>
		/// 原稿PDFドキュメントを指定した情報のドキュメントで置き換える。
		/// </summary>
		/// <param name="i_insertDocumentArgs">ドキュメント挿入パラメータ。</param>
		/// <param name="io_editor">ドキュメント編集オブジェクト。</param>
		/// <returns>最大ページサイズを超えている情報。</returns>
		private ReadOnlyCollection<int> insertDocumentByReplace(CDtInsertDocumentArgs i_insertDocumentArgs, CDtDocumentStructureEditor io_editor)
		{
			ReadOnlyCollection<int> excludedPageIndexList = null;
			// Over-size pages are always excluded here; CanMove decides whether the source file is
			// moved to the temporary path.
			excludedPageIndexList = ReplaceDocument(i_insertDocumentArgs.FilePath, i_insertDocumentArgs.CanMove, true);

			var importPageCount = this.m_document.GetPageCount();
			// When every page was excluded, the exception is thrown before any chapter is added to
			// the editor.
			if (!(importPageCount > 0))
			{
				var ex = new CDtOverMaxPageSizeException("全てのページが最大ページサイズを超えていました", excludedPageIndexList);
				throw ex;
			}

			// PDFムーバの起動オプションに従ってPDFの内部形式を修復する
			if (i_insertDocumentArgs.IsCorrectPdf)
			{
				// The correction is applied to the manuscript directly, because it is now the
				// imported file.
				this.m_document.CorrectPdf();
			}

			// 取り込んだドキュメントを取りこむ
			try
			{
				// 新規なので、0章目に挿入する
				var chapterIndex = 0;
				var chapterName = getInsertionChapterName(i_insertDocumentArgs);
				// The replace path runs only when no chapter exists, so the new chapter is always
				// chapter 0.
				io_editor.InsertNewChapter(chapterIndex, chapterName);

				try
				{
					var pageIndexInChapter = io_editor.GetPageCountInChapter(chapterIndex);
					// Page numbers in m_document match the loop index directly, because the
					// manuscript consists only of the imported pages.
					for (var page = 0; page < importPageCount; page++)
					{
						var pageSize = getPageSize(page);
						var place = new CDtCompositionPlace(chapterIndex, pageIndexInChapter);
						io_editor.InsertNewPage(place);
						io_editor.UpdatePaperSize(place, pageSize);
						pageIndexInChapter++;
					}
				}
				catch (Exception ex)
				{
					CDtDefines.LOGGER.LogErrorException(ex);
					// Only the editor's chapter is rolled back; the replacement done by
					// ReplaceDocument stays in place.
					io_editor.DeleteChapter(chapterIndex);
					throw;
				}
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception ex)
			{
				// Any failure other than running out of memory reaches the caller as IOException.
				CDtDefines.LOGGER.LogErrorException(ex);
				var new_ex = new IOException("ドキュメントの追加に失敗しました", ex);
				throw new_ex;
			}

			return excludedPageIndexList;
		} // insertDocumentByReplace(CDtInsertDocumentArgs, CDtDocumentStructureEditor)
		#endregion Private Methods
	}
}
