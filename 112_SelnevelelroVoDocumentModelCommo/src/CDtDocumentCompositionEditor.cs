/*
 * Edits a chapter-and-page document held in a CDtDocumentComposition: callers insert, delete,
 * move, replace and query chapters and pages, and can write the whole document to a file with
 * BinaryFormatter. Every public operation takes m_lockObject, and C# locks are re-entrant, so
 * public methods can call one another while already holding it. Structural edits first call
 * CheckExceptionNotCanEdit, which lets CanEdit subscribers veto the change. CompositionPlaceList
 * caches a map from document-wide page index to chapter/page position; inserts at the very end
 * extend it, other changes clear it, and lookups rebuild it lazily when it is empty. Virtual
 * factories and hooks let derived editors supply their own chapters, pages and variable-field
 * handling.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
	/// <summary>
	/// The class CDtDocumentCompositionEditor.
	/// </summary>
	public class CDtDocumentCompositionEditor : IDtDocumentDataAccessObject
	{
		/// <summary>
		/// このクラス名
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtDocumentCompositionEditor";

		/// <summary>
		/// 編集されるドキュメントインスタンス.
		/// </summary>
		private CDtDocumentComposition m_documentComposition;

		/// <summary>
		/// The lock object.
		/// </summary>
		protected object m_lockObject = new object();

		/// <summary>
		/// 編集を制御するためのイベント
		/// </summary>
		public event Action<CDtCanEditEventArgs> CanEdit;

		/// <summary>
		/// Initializes a new instance of the CDtDocumentCompositionEditor class.
		/// </summary>
		public CDtDocumentCompositionEditor()
		{
			// Starts with a new empty document and an empty position cache; the cache is filled on
			// the first lookup, not here.
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.CDtDocumentCompositionEditor");

			try
			{
				this.m_documentComposition = new CDtDocumentComposition();
				this.CompositionPlaceList = new Dictionary<int, CDtCompositionPlace>();
				this.CanEditDuringChangePrintSettings = false;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.CDtDocumentCompositionEditor");
			}
		}

		/// <summary>
		/// Initializes a new instance for the given document composition.
		/// </summary>
		/// <param name="io_documentComposition">.</param>
		public CDtDocumentCompositionEditor(CDtDocumentComposition io_documentComposition)
		{
			// Stores the given composition as the document to edit; no null check is made on it
			// here.
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.CDtDocumentCompositionEditor", "Argument1 = {0}", io_documentComposition);

			try
			{
				this.m_documentComposition = io_documentComposition;
				this.CompositionPlaceList = new Dictionary<int, CDtCompositionPlace>();
				this.CanEditDuringChangePrintSettings = false;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.CDtDocumentCompositionEditor");
			}
		}

		/// <summary>
		/// The copy constructor.
		/// </summary>
		/// <param name="io_editDocument">The io_edit document.</param>
		public CDtDocumentCompositionEditor(CDtDocumentCompositionEditor io_editDocument)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.CDtDocumentCompositionEditor", "Argument1 = {0}", LOG_CLASS_NAME);

			try
			{
				// The new editor shares the source's document and the same CompositionPlaceList
				// dictionary, so a cache clear or append through either editor is seen by both.
				// The CanEdit invocation list is copied as it stands, so later subscriptions on
				// one editor do not reach the other. m_lockObject is not shared, so the two
				// editors do not lock against each other. EditDocument is read through the virtual
				// getter, so a derived source can hand over its own document.
				if (io_editDocument == null)
				{
					throw new ArgumentNullException("io_editDocument");
				}

				this.m_documentComposition = io_editDocument.EditDocument;
				this.CompositionPlaceList = io_editDocument.CompositionPlaceList;
				this.CanEditDuringChangePrintSettings = io_editDocument.CanEditDuringChangePrintSettings;
				this.CanEdit = io_editDocument.CanEdit;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.CDtDocumentCompositionEditor");
			}
		}

		/// <summary>
		/// Gets a value indicating whether Can Edit During Change Print Settings.
		/// </summary>
		public bool CanEditDuringChangePrintSettings
		{
			// When true, CheckExceptionNotCanEdit skips the CanEdit event entirely, so edits go
			// ahead even if a subscriber would refuse them. The two non-copy constructors start it
			// at false.
			get;
			set;
		}

		/// <summary>
		///  編集対象のドキュメント
		/// </summary>
		protected virtual CDtDocumentComposition EditDocument
		{
			get
			{
				// Every read and edit goes through this virtual getter instead of
				// m_documentComposition, so a derived editor can redirect all operations to
				// another document.
				return this.m_documentComposition;
			}
		}

		/// <summary>
		/// Gets or sets the composition place list.
		/// </summary>
		protected IDictionary<int, CDtCompositionPlace> CompositionPlaceList
		{
			// Maps a zero-based document-wide page index to its (chapter, page) position. An empty
			// dictionary means not built or invalidated: lookups rebuild it through
			// cacheCompositionPlaceList, inserts extend it only in the append case, and other
			// structural changes clear it.
			get;
			private set;
		}

		/// <summary>
		/// 指定位置の章が存在するかを取得する
		/// </summary>
		/// <param name="i_chapterIndex">チェックする章Index</param>
		/// <returns>true: 存在する false: 存在しない</returns>
		public bool IsExistChapter(int i_chapterIndex)
		{
			bool ret = false;
			CDtDefines.LOGGER.LogLocalFunctionStart("CDtDocumentCompositionEditor.IsExistChapter", "Argument1 = {0}", i_chapterIndex);

			try
			{
				lock (m_lockObject)
				{
					// Only the chapter count is compared, so any index equal to or above
					// GetChapterCount() reports false.
					ret = (EditDocument.GetChapterCount() > i_chapterIndex) ? true : false;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.IsExistChapter", "Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// 指定位置のページが存在するかを取得する
		/// </summary>
		/// <param name="i_pageIndex">チェックするページIndex。</param>
		/// <returns>true: 存在する false: 存在しない</returns>
		public bool IsExistPage(int i_pageIndex)
		{
			bool ret = false;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.IsExistPage", "Argument1 = {0}", i_pageIndex);

			try
			{
				lock (m_lockObject)
				{
					// i_pageIndex is a document-wide index compared with the sum of all chapters'
					// page counts; with chapters of 2 and 3 pages, index 4 exists and 5 does not.
					ret = (GetTotalPageCount() > i_pageIndex) ? true : false;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.IsExistPage", "Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// 指定位置のページが存在するかを取得する
		/// </summary>
		/// <param name="i_position">チェックするページ位置。</param>
		/// <returns>true: 存在する false: 存在しない</returns>
		/// <exception cref="System.ArgumentNullException">i_positionがnullです。</exception>
		public bool IsExistPage(CDtCompositionPlace i_position)
		{
			bool ret = false;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.IsExistPage", "Argument1 = {0}", i_position);

			try
			{
				if (i_position == null)
				{
					throw new ArgumentNullException("i_position");
				}

				lock (m_lockObject)
				{
					// The chapter is checked first so GetChapter is not asked for a chapter that
					// does not exist; in that case the result stays false.
					if (IsExistChapter(i_position.ChapterIndex))
					{
						ret = (GetChapter(i_position.ChapterIndex).GetPageCount() > i_position.PageIndex) ? true : false;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.IsExistPage", "Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// ページが存在するかを取得する
		/// </summary>
		/// <returns>true: 存在する</returns>
		public bool HasPages()
		{
			bool ret = false;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.IsExistPage");

			try
			{
				lock (m_lockObject)
				{
					int chapterCount = EditDocument.GetChapterCount();
					// Stops at the first chapter that has a page, so a document with no chapters,
					// or whose chapters are all empty, reports false.
					for (int i = 0; i < chapterCount; i ++)
					{
						if (EditDocument.GetChapterComposition(i).GetPageCount() > 0)
						{
							ret = true;
							break;
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.IsExistPage");
			}

			return ret;
		}

		/// <summary>
		/// 章を削除する
		/// </summary>
		/// <param name="i_deleteChapterIndex">削除する章Index</param>
		public void DeleteChapter(int i_deleteChapterIndex)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.DeleteChapter", "Argument1 = {0}", i_deleteChapterIndex);

			try
			{
				// A refused edit throws InvalidOperationException here, before anything is
				// removed.
				this.CheckExceptionNotCanEdit();

				lock (m_lockObject)
				{
					// Removing a chapter shifts the document-wide index of every later page, so
					// the position cache is cleared afterwards rather than patched.
					EditDocument.RemoveAtChapter(i_deleteChapterIndex);
					// キャッシュをクリアする
					this.CompositionPlaceList.Clear();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.DeleteChapter");
			}
		}

		/// <summary>
		/// ページを削除する
		/// </summary>
		/// <param name="i_deletePagePosition">削除するページの位置</param>
		public void DeletePage(CDtCompositionPlace i_deletePagePosition)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.DeletePage", "Argument1 = {0}", i_deletePagePosition);

			try
			{
				this.CheckExceptionNotCanEdit();

				if (i_deletePagePosition == null)
				{
					throw new ArgumentNullException("i_deletePagePosition");
				}

				lock (m_lockObject)
				{
					// Pages after this one in the same chapter and every page in later chapters
					// change their document-wide index, so the whole cache is dropped.
					EditDocument.GetChapterComposition(i_deletePagePosition.ChapterIndex).RemoveAtPage(i_deletePagePosition.PageIndex);
					// キャッシュをクリアする
					this.CompositionPlaceList.Clear();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.DeletePage");
			}
		}

		/// <summary>
		/// ドキュメント内のページを移動する（挿入位置指定）
		/// </summary>
		/// <remarks>
		/// i_srcPositionの指しているページをi_dstPositionの指している場所ページを挿入。
		/// i_srcPositionより前にページが挿入される。
		/// ※i_srcPosition, i_dstPositionは、移動処理前の状態にて指定。
		/// </remarks>
		/// <param name="i_newPagePosition">移動先の指示。</param>
		/// <param name="i_targetPagePosition">移動対象ページの位置</param>
		public void MovePage(CDtCompositionPlace i_newPagePosition, CDtCompositionPlace i_targetPagePosition)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.MovePage", "Argument1 = {0} : Argument2 = {1}", i_newPagePosition, i_targetPagePosition);

			try
			{
				this.CheckExceptionNotCanEdit();

				if (i_newPagePosition == null)
				{
					throw new ArgumentNullException("i_newPagePosition");
				}

				if (i_targetPagePosition == null)
				{
					throw new ArgumentNullException("i_targetPagePosition");
				}

				// The page object is read before the delete, because afterwards the old position
				// points at a different page or none. DeletePage runs inside this lock, repeats
				// the edit check and clears the cache; the re-entrant lock lets it proceed. The
				// page is reinserted with isCreateNewId false, so it keeps its ID and LastPageID
				// does not advance, and insertPage stores the result of createInsertPageInstance
				// rather than this object.
				lock (m_lockObject)
				{
					// 最初に移動対象ページの構成情報を取得
					CDtPageComposition pageComposition = EditDocument.GetChapterComposition(i_targetPagePosition.ChapterIndex).GetPageComposition(i_targetPagePosition.PageIndex);

					// 移動対象ページを削除
					this.DeletePage(i_targetPagePosition);

					//　新規挿入Index
					int pageIndex = i_newPagePosition.PageIndex;

					// 移動前の章移動後の章が一緒
					if (i_newPagePosition.ChapterIndex == i_targetPagePosition.ChapterIndex)
					{
						// 挿入Indexが、移動対象Indexより小さいならば
						if (i_targetPagePosition.PageIndex > i_newPagePosition.PageIndex)
						{
							// Both positions are given as they were before the move. Within one
							// chapter, moving page 5 to position 2 inserts at 2, since removing
							// page 5 shifts nothing before it. Moving page 1 to position 4 inserts
							// at 3, since the pages after 1 moved down by one, so the page still
							// lands just before the page that was at 4. Across chapters the target
							// index is used unchanged.
							pageIndex = i_newPagePosition.PageIndex;
						}
						else
						{
							// 前の場所にもう一度挿入させるため、（挿入Index- 1）にする
							pageIndex = i_newPagePosition.PageIndex - 1;
						}
					}

					// ページを新規追加
					CDtCompositionPlace newPagePosition = new CDtCompositionPlace(i_newPagePosition.ChapterIndex, pageIndex);

					//ページの挿入
					insertPage(newPagePosition, pageComposition, false);

					// キャッシュをクリアする
					this.CompositionPlaceList.Clear();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.MovePage");
			}
		}

		/// <summary>
		/// 指定位置のページに対して、用紙サイズを更新する
		/// </summary>
		/// <param name="i_postion">用紙サイズ指定のための位置。</param>
		/// <param name="i_pageSize">位置に適用される用紙サイズ。</param>
		public void UpdatePaperSize(CDtCompositionPlace i_postion, Size i_pageSize)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.UpdatePaperSize", "Argument1 = {0} : Argument2 = {1}", i_postion, i_pageSize);

			try
			{
				// Rejects positions with INVALID_INDEX in either part, the value GetFirstPosition
				// and GetLastPosition give for a missing chapter or page.
				if (i_postion == null)
				{
					throw new ArgumentNullException("i_postion");
				}
				else if (i_postion.ChapterIndex.Equals(CDtCompositionPlace.INVALID_INDEX))
				{
					throw new System.ArgumentException("無効な章Indexです。", "i_postion");
				}
				else if (i_postion.PageIndex.Equals(CDtCompositionPlace.INVALID_INDEX))
				{
					throw new System.ArgumentException("無効なページIndexです。", "i_postion");
				}

				lock (m_lockObject)
				{
					// Unlike the structural edits, this does not call CheckExceptionNotCanEdit,
					// and it leaves the position cache alone because changing a page's size moves
					// no page.
					GetPage(i_postion).Size = i_pageSize;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.UpdatePaperSize");
			}
		}

		/// <summary>
		/// Serializeする
		/// </summary>
		/// <param name="i_documentCompositionFilePath">シリアライズ先のパスを格納するファイルパス。</param>
		public void Serialize(string i_documentCompositionFilePath)
		{
			string filePath = string.Empty;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.Serialize", "Argument1 = {0}", i_documentCompositionFilePath);

			try
			{
				// Writing the document counts as an edit, so a CanEdit veto blocks serialization
				// as well.
				this.CheckExceptionNotCanEdit();

				if (string.IsNullOrEmpty(i_documentCompositionFilePath))
				{
					throw new System.ArgumentException("nullまたは空文字を指定できない。", "i_documentCompositionFilePath");
				}

				lock (m_lockObject)
				{
					filePath = i_documentCompositionFilePath;

					FileInfo info = new FileInfo(filePath);
					// The target folder must already exist; it is never created here.
					if (!Directory.Exists(info.DirectoryName))
					{
						throw new DirectoryNotFoundException("フォルダが存在しません。");
					}

					using (FileStream fs = new FileStream(filePath, System.IO.FileMode.OpenOrCreate))
					{
						// The whole object graph reachable from EditDocument is written with
						// BinaryFormatter, so every type in it must be serializable for the write
						// to succeed.
						BinaryFormatter form = new BinaryFormatter();
						form.Serialize(fs, EditDocument);
					}
				}
			}
			catch (Exception)
			{
				// If anything fails once the path is known, the file at that path is deleted and
				// the original exception is rethrown with its stack trace. A file that already
				// existed at that path before the call is deleted as well.
				if (File.Exists(filePath))
				{
					File.Delete(filePath);
				}
				
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.Serialize");
			}
		}

		/// <summary>
		/// 再構成処理
		/// </summary>
		public void Reconstruct()
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.Reconstruct");

			try
			{
				this.CheckExceptionNotCanEdit();

				lock (m_lockObject)
				{
					// Resets both counters and renumbers everything in document order. Example:
					// chapters with 2 and 1 pages get chapter IDs 1 and 2 and page IDs 1, 2 and 3,
					// leaving LastChapterID 2 and LastPageID 3. Page IDs run across chapters
					// rather than restarting in each one. The position cache is kept, since no
					// page moves.
					EditDocument.LastChapterID = 0;
					EditDocument.LastPageID = 0;

					int chapterCount = EditDocument.GetChapterCount();
					for (int chapterIndex = 0; chapterIndex < chapterCount; ++chapterIndex)
					{
						CDtChapterComposition chapter = EditDocument.GetChapterComposition(chapterIndex);
						chapter.ID = ++EditDocument.LastChapterID;

						int pageCount = chapter.GetPageCount();
						for (int pageIndex = 0; pageIndex < pageCount; ++pageIndex)
						{
							CDtPageComposition page = chapter.GetPageComposition(pageIndex);
							page.ID = ++EditDocument.LastPageID;
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.Reconstruct");
			}
		}

		/// <summary>
		/// Gets an total page count.
		/// </summary>
		/// <returns>.</returns>
		public int GetTotalPageCount()
		{
			int pageCount = 0;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.GetTotalPageCount");

			try
			{
				lock (m_lockObject)
				{
					// The total is recomputed from every chapter on each call, with no cached
					// value; a document with no chapters gives 0.
					int chapterCount = EditDocument.GetChapterCount();
					for (int chapterIndex = 0; chapterIndex < chapterCount; chapterIndex++)
					{
						int pageCountInChapter = EditDocument.GetChapterComposition(chapterIndex).GetPageCount();
						pageCount += pageCountInChapter;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.GetTotalPageCount", "Return = {0}", pageCount);
			}

			return pageCount;
		}

		/// <summary>
		/// 章の数を取得する
		/// </summary>
		/// <returns>指定ドキュメントに保有する章の数。</returns>
		public int GetChapterCount()
		{
			int chapterCount = 0;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.GetChapterCount");

			try
			{
				lock (m_lockObject)
				{
					chapterCount = EditDocument.GetChapterCount();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.GetChapterCount", "Return = {0}", chapterCount);
			}

			return chapterCount;
		}

		/// <summary>
		/// ドキュメントの指定の章のページ数を取得する
		/// </summary>
		/// <param name="i_chapterIndex">指定章のIndex。</param>
		/// <returns>指定章が保有するページの数。</returns>
		public int GetPageCountInChapter(int i_chapterIndex)
		{
			int pageCount = 0;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.GetPageCountInChapter", "Argument1 = {0}", i_chapterIndex);

			try
			{
				lock (m_lockObject)
				{
					// The index goes straight to GetChapterComposition with no range check here.
					pageCount = EditDocument.GetChapterComposition(i_chapterIndex).GetPageCount();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.GetPageCountInChapter", "Return = {0}", pageCount);
			}

			return pageCount;
		}

		/// <summary>
		/// 指定章を取得する
		/// </summary>
		/// <param name="i_chapterIndex">章の位置を表すインデックス</param>
		/// <returns>指定位置の章。</returns>
		public CDtChapterComposition GetChapter(int i_chapterIndex)
		{
			CDtChapterComposition ret = null;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.GetChapter", "Argument1 = {0}", i_chapterIndex);

			try
			{
				lock (m_lockObject)
				{
					// Returns whatever GetChapterComposition gives for the index, with no range
					// check of its own; the log records only the type name, not the chapter.
					ret = EditDocument.GetChapterComposition(i_chapterIndex);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.GetChapter", "Return = {0}", "CDtChapterComposition");
			}

			return ret;
		}

		/// <summary>
		/// 指定位置のページの情報を取得する。
		/// </summary>
		/// <param name="i_pagePosition">ページ位置を表すオブジェクト</param>
		/// <returns>指定位置のページの情報。</returns>
		public CDtPageComposition GetPage(CDtCompositionPlace i_pagePosition)
		{
			CDtPageComposition ret = null;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.GetPage", "Argument1 = {0}", i_pagePosition);

			try
			{
				// Both parts are checked against INVALID_INDEX, so the result of GetFirstPosition
				// or GetLastPosition on an empty document is rejected with ArgumentException.
				// Other out-of-range values are passed unchecked to the chapter and page
				// accessors.
				if (i_pagePosition == null)
				{
					throw new ArgumentNullException("i_pagePosition");
				}
				else if (i_pagePosition.ChapterIndex.Equals(CDtCompositionPlace.INVALID_INDEX))
				{
					throw new System.ArgumentException("指定されたページIndexが無効", "i_pagePosition");
				}
				else if (i_pagePosition.PageIndex.Equals(CDtCompositionPlace.INVALID_INDEX))
				{
					throw new System.ArgumentException("指定されたページIndexが無効", "i_pagePosition");
				}

				lock (m_lockObject)
				{
					ret = EditDocument.GetChapterComposition(i_pagePosition.ChapterIndex).GetPageComposition(i_pagePosition.PageIndex);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.GetPage", "Return = {0}", "CDtPageComposition");
			}

			return ret;
		}

		/// <summary>
		/// 1番目のページのサイズを取得する
		/// </summary>
		/// <remarks>
		/// ページが存在しない場合は、null
		/// </remarks>
		/// <returns>Size</returns>
		public Size? GetFirstPageSize()
		{
			Size? ret = null;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.GetFirstPageSize");

			try
			{
				lock (m_lockObject)
				{
					// Only the first chapter is examined: if it has no pages the result is null
					// even when a later chapter has pages. The calls made here take the same lock
					// again, which the re-entrant lock allows.
					if (this.GetChapterCount() > 0
				 && this.GetChapter(0).GetPageCount() > 0)
					{
						CDtPageComposition page = GetPage(new CDtCompositionPlace(0, 0));
						ret = page.Size;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.GetFirstPageSize", "Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// 最初ページのインデックスを取得する
		/// </summary>
		/// <returns>最初ページのインデックス</returns>
		public CDtCompositionPlace GetFirstPosition()
		{
			CDtCompositionPlace firstPosition = new CDtCompositionPlace(CDtCompositionPlace.INVALID_INDEX, CDtCompositionPlace.INVALID_INDEX);
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.GetFirstPosition");

			try
			{
				lock (m_lockObject)
				{
					int chapterCount = EditDocument.GetChapterCount();
					// Starts as (INVALID_INDEX, INVALID_INDEX) and fills in each part only if it
					// exists: no chapters keeps both invalid, and an empty first chapter gives (0,
					// INVALID_INDEX). Later chapters are not searched for a page.
					if (0 < chapterCount)
					{
						CDtChapterComposition chapterComposition = EditDocument.GetChapterComposition(0);
						firstPosition.ChapterIndex = 0;

						int pageCount = chapterComposition.GetPageCount();
						if (0 < pageCount)
						{
							firstPosition.PageIndex = 0;
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.GetFirstPosition", "Return = {0}", firstPosition);
			}

			return firstPosition;
		}

		/// <summary>
		/// 最終ページのインデックスを取得する
		/// </summary>
		/// <returns>最終ページのインデックス</returns>
		public CDtCompositionPlace GetLastPosition()
		{
			CDtCompositionPlace lastPosition = new CDtCompositionPlace(CDtCompositionPlace.INVALID_INDEX, CDtCompositionPlace.INVALID_INDEX);
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.GetLastPosition");

			try
			{
				lock (m_lockObject)
				{
					int chapterCount = EditDocument.GetChapterCount();
					// Same scheme from the end: chapters of 2 and 3 pages give (1, 2), and an
					// empty last chapter gives (chapterCount - 1, INVALID_INDEX).
					if (0 < chapterCount)
					{
						lastPosition.ChapterIndex = chapterCount - 1;
						int pageCount = EditDocument.GetChapterComposition(lastPosition.ChapterIndex).GetPageCount();
						if (0 < pageCount)
						{
							lastPosition.PageIndex = pageCount - 1;
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.GetLastPosition", "Return = {0}", lastPosition);
			}

			return lastPosition;
		}

		/// <summary>
		/// pageindexにより番号を取得する
		/// </summary>
		/// <param name="i_pageIndex">ページのindex</param>
		/// <returns>ページ番号</returns>
		public CDtCompositionPlace GetPositionFromPageIndex(int i_pageIndex)
		{
			CDtCompositionPlace position = null;
			lock (m_lockObject)
			{
				// The cache is built here when it is empty. Example: chapters of 2 and 3 pages map
				// index 3 to (1, 1). A missing key, including any index on a document with no
				// pages, raises ArgumentOutOfRangeException. This method writes no log entries.
				if (this.CompositionPlaceList.Count() == 0)
				{
					this.cacheCompositionPlaceList();
				}

				CDtCompositionPlace targetPosition = null;
				if (!this.CompositionPlaceList.TryGetValue(i_pageIndex, out targetPosition))
				{
					throw new ArgumentOutOfRangeException("i_pageIndex");
				}

				if (targetPosition != null)
				{
					// Hands back the result of Clone() rather than the dictionary's own entry.
					position = targetPosition.Clone();
				}
			}
			return position;
		}

		/// <summary>
		/// 指定位置のページインデックスを取得する
		/// </summary>
		/// <param name="i_position">ページ位置を表すオブジェクト</param>
		/// <returns>ページのインデックス</returns>
		public int GetPageIndex(CDtCompositionPlace i_position)
		{
			int pageIndex = -1;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.GetPageIndex", "Argument1 = {0}", i_position);

			try
			{
				if (i_position == null)
				{
					throw new ArgumentNullException("i_position");
				}
				else if (CDtCompositionPlace.INVALID_INDEX.Equals(i_position))
				{
					throw new System.ArgumentException("無効なパラメータ", "i_position");
				}

				lock (m_lockObject)
				{
					// The cache is searched entry by entry for a matching chapter and page. With
					// no match, such as a position past the end, the result stays -1 instead of an
					// exception.
					if (this.CompositionPlaceList.Count() == 0)
					{
						this.cacheCompositionPlaceList();
					}

					// 指定位置のページインデックスを探す
					foreach (KeyValuePair<int, CDtCompositionPlace> kvp in this.CompositionPlaceList)
					{
						if (kvp.Value.ChapterIndex == i_position.ChapterIndex
							&& kvp.Value.PageIndex == i_position.PageIndex)
						{
							pageIndex = kvp.Key;
							break;
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.GetPageIndex", "Return = {0}", pageIndex);
			}

			return pageIndex;
		}

		/// <summary>
		/// 指定章が保有するページ配列を取得する
		/// </summary>
		/// <param name="i_chapterIndex">指定章のIndex。</param>
		/// <returns>指定章が保有するページIndex配列。</returns>
		public IList<int> GetPageIndexListInChapter(int i_chapterIndex)
		{
			IList<int> ret = null;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.GetPageIndexListInChapter", "Argument1 = {0}", i_chapterIndex);

			try
			{
				// The chapter index is range-checked in both directions before the lock is taken.
				if (i_chapterIndex < 0
					 || this.GetChapterCount() <= i_chapterIndex)
				{
					throw new System.ArgumentException("i_chapterIndexの指す章は存在しません", "i_chapterIndex");
				}

				lock (m_lockObject)
				{
					ret = new List<int>();

					int pageCount = this.GetPageCountInChapter(i_chapterIndex);
					if (pageCount > 0)
					{
						int chapterCount = this.GetChapterCount();
						// startPageIndex starts at -1 and adds the page counts of all earlier
						// chapters, so startPageIndex + 1 is the chapter's first document-wide
						// index. Example: chapters of 2, 3 and 4 pages with i_chapterIndex 2 give
						// -1 + 2 + 3 = 4 and the list 5, 6, 7, 8. An empty chapter yields an empty
						// list, not null.
						int startPageIndex = -1;
						for (int chapterIndex = 0; chapterIndex < chapterCount; chapterIndex++)
						{
							if (i_chapterIndex == chapterIndex)
							{
								break;
							}
							else
							{
								startPageIndex += this.GetPageCountInChapter(chapterIndex);
							}
						}

						for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
						{
							int pageIndexInDocument = startPageIndex + (pageIndex + 1);
							ret.Add(pageIndexInDocument);
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.GetPageIndexListInChapter", "Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			string retString = string.Empty;

			try
			{
				StringBuilder stringBuilder = new StringBuilder();
				// Produces "Base: " followed by the default text of object.ToString(), formatted
				// with the current culture; the catch only resets the result and rethrows.
				stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
				retString = stringBuilder.ToString();
			}
			catch (Exception)
			{
				retString = string.Empty;

				throw;
			}

			return retString;
		}

		/// <summary>
		/// 章、ページ構成を初期化する
		/// </summary>
		public void InitializeDocumentComposition()
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.InitializeDocumentComposition");

			try
			{
				lock (m_lockObject)
				{
					int chapterCount = EditDocument.GetChapterCount();
					// Chapters and pages are removed from the highest index down, so each removal
					// leaves the lower indices still valid. This does not call
					// CheckExceptionNotCanEdit and does not reset LastChapterID or LastPageID, so
					// IDs issued afterwards continue from the old counters.
					for (int chapterIndex = chapterCount - 1; chapterIndex >= 0; chapterIndex--)
					{
						CDtChapterComposition chapter = EditDocument.GetChapterComposition(chapterIndex);
						int pageCount = chapter.GetPageCount();
						for (int pageIdx = pageCount - 1; pageIdx >= 0; pageIdx--)
						{
							chapter.RemoveAtPage(pageIdx);
						}
						EditDocument.RemoveAtChapter(chapterIndex);
					}
					// キャッシュをクリアする
					this.CompositionPlaceList.Clear();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.InitializeDocumentComposition");
			}
		}

		/// <summary>
		/// 個別設定をクリアする
		/// </summary>
		public virtual void ClearIndividualSettings()
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.ClearIndividualSettings");

			// Empty in this class: only the log entries run unless a derived editor overrides it.
			try
			{
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.ClearIndividualSettings");
			}
		}

		/// <summary>
		/// Gets the last page index in chapter.
		/// </summary>
		/// <param name="i_chapterIndex">Index of the chapter.</param>
		/// <returns>.</returns>
		public int GetLastPageIndexInChapter(int i_chapterIndex)
		{
			int pageIndex = -1;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.GetLastPageIndexInChapter", "Argument1 = {0}", i_chapterIndex);

			try
			{
				lock (m_lockObject)
				{
					int chapterCount = this.GetChapterCount();
					// The result is -1 plus the page counts of chapters 0 through i_chapterIndex.
					// Example: chapters of 2 and 3 pages give 1 for chapter 0 and 4 for chapter 1.
					// An index at or past the chapter count returns -1, and an empty chapter
					// returns the last index of the pages before it, or -1 if there are none.
					if (i_chapterIndex < chapterCount)
					{
						for (int chapterIndex = 0; chapterIndex <= i_chapterIndex; chapterIndex++)
						{
							pageIndex += this.GetPageCountInChapter(chapterIndex);
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.GetLastPageIndexInChapter", "Return = {0}", pageIndex);
			}

			return pageIndex;
		}

		/// <summary>
		/// Gets the first page index in chapter.
		/// </summary>
		/// <param name="i_chapterIndex">Index of the chapter.</param>
		/// <returns>.</returns>
		public int GetFirstPageIndexInChapter(int i_chapterIndex)
		{
			int pageIndex = -1;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.GetFirstPageIndexInChapter", "Argument1 = {0}", i_chapterIndex);

			try
			{
				int chapterCount = this.GetChapterCount();

				// The chapter count is read before the lock and only the upper bound is checked;
				// an index at or past it throws ArgumentException.
				if (i_chapterIndex >= chapterCount)
				{
					throw new ArgumentException("指定の章が見つかりません。", "i_chapterIndex");
				}

				lock (m_lockObject)
				{
					int pageCount = GetPageCountInChapter(i_chapterIndex);
					// The page counts of earlier chapters are added to -1, and the target chapter
					// then adds 1. Example: chapters of 2 and 3 pages give -1 + 2 + 1 = 2 for
					// chapter 1. An empty target chapter returns -1, unlike
					// GetLastPageIndexInChapter.
					if (pageCount > 0)
					{
						for (int chapterIndex = 0; chapterIndex <= i_chapterIndex; chapterIndex++)
						{
							pageCount = GetPageCountInChapter(chapterIndex);
							if (chapterIndex == i_chapterIndex)
							{
								pageIndex += 1;   // 最初のページインデックス取得なので、i_chapterIndexが0だとしても-1に0追加、恒常的には+1で良い。
							}
							else
							{
								pageIndex += pageCount;
							}
						}
					}
					else
					{
						pageIndex = -1;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.GetFirstPageIndexInChapter", "Return = {0}", pageIndex);
			}

			return pageIndex;
		}

		/// <summary>
		/// ページ番号から、ページ専用の可変情報を返却する
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <returns>可変情報</returns>
		public IList<string> GetVariableField(int i_pageIndex)
		{
			IList<string> variableFields = null;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.GetVariableField", "Argument1 = {0}", i_pageIndex);

			try
			{
				// The document-wide index is turned into a position through the cache, which
				// throws ArgumentOutOfRangeException for an unknown index before the hook runs.
				// The base getVariableFieldList returns a new empty list.
				lock (m_lockObject)
				{
					// ページ番号から、章番の取得
					CDtCompositionPlace positon = this.GetPositionFromPageIndex(i_pageIndex);

					variableFields = this.getVariableFieldList(positon);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.GetVariableField", "Return = {0}", variableFields);
			}

			return variableFields;
		}

		/// <summary>
		/// ページ専用の可変情報のクリア
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		public void ClearVariableField(int i_pageIndex)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.ClearVariableField", "Argument1 = {0}", i_pageIndex);

			try
			{
				// Resolves the index the same way, then defers to clearVariableFieldList, which
				// does nothing in this class.
				lock (m_lockObject)
				{
					// ページ番号から、章番の取得
					CDtCompositionPlace positon = this.GetPositionFromPageIndex(i_pageIndex);

					this.clearVariableFieldList(positon);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.ClearVariableField");
			}
		}

		/// <summary>
		/// ページ専用の可変情報の更新
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <param name="i_variableFields">可変情報</param>
		public void UpdateVariableField(int i_pageIndex, IList<string> i_variableFields)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.UpdateVariableField", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_variableFields);

			try
			{
				// The null check runs before the index is resolved, so a null list throws
				// ArgumentNullException even when the index is also invalid. The base update hook
				// ignores the values.
				if (i_variableFields == null)
				{
					throw new ArgumentNullException("i_variableFields", "null指定は不可です.");
				}

				lock (m_lockObject)
				{
					// ページ番号から、章番の取得
					CDtCompositionPlace positon = this.GetPositionFromPageIndex(i_pageIndex);

					this.updateVariableFieldList(positon, i_variableFields);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.UpdateVariableField");
			}
		}

		/// <summary>
		/// 編集操作可能かをチェックして、不可の場合に、例外をスローする
		/// </summary>
		protected void CheckExceptionNotCanEdit()
		{
			// イベントを実装されるか、またoverrideされる場合のみに、動作する。
			if (this.CanEdit != null && !this.CanEditDuringChangePrintSettings)
			{
				// Each call gets fresh arguments with CanExecute true, so a subscriber must set it
				// to false to block the edit. All subscribers share one arguments object, so with
				// several handlers the value left by the last one to write it decides. With no
				// subscribers, or with CanEditDuringChangePrintSettings true, this check never
				// throws.
				CDtCanEditEventArgs eventArgs = new CDtCanEditEventArgs();
				this.CanEdit(eventArgs);

				if (!eventArgs.CanExecute)
				{
					throw new InvalidOperationException("編集操作ができない状態です。");
				}
			}
		}

		/// <summary>
		/// 章の挿入
		/// </summary>
		/// <param name="i_insertChapterIndex">挿入する章Index</param>
		/// <param name="i_insertChapterName">章の名前</param>
		public void InsertNewChapter(int i_insertChapterIndex, string i_insertChapterName)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.InsertNewChapter", "Argument1 = {0} : Argument2 = {1}", i_insertChapterIndex, i_insertChapterName);

			try
			{
				this.CheckExceptionNotCanEdit();

				lock (m_lockObject)
				{
					// クラス生成
					CDtChapterComposition newChapter = createNewChapterInstance(i_insertChapterName);

					// The chapter comes from the virtual createNewChapterInstance and is inserted
					// as a copy with new chapter and page IDs. The cache is then extended or
					// cleared by updateCacheCompositionPlaceList.
					insertChapter(i_insertChapterIndex, newChapter, true);

					updateCacheCompositionPlaceList(i_insertChapterIndex, newChapter);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.InsertNewChapter");
			}
		}

		/// <summary>
		/// 章の挿入（第2引数指定）
		/// </summary>
		/// <param name="i_insertChapterIndex">挿入する章Index</param>
		/// <param name="i_chapter">挿入する章の情報</param>
		public virtual void InsertChapter(int i_insertChapterIndex, CDtChapterComposition i_chapter)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.InsertChapter", "Argument1 = {0} : Argument2 = {1}", i_insertChapterIndex, i_chapter);

			try
			{
				this.CheckExceptionNotCanEdit();

				if (i_chapter == null)
				{
					throw new System.ArgumentNullException("i_chapter");
				}

				lock (m_lockObject)
				{
					// isCreateNewId is false, so the inserted copy keeps the IDs carried by
					// i_chapter and LastChapterID and LastPageID are left as they are.
					insertChapter(i_insertChapterIndex, i_chapter, false);
					this.updateCacheCompositionPlaceList(i_insertChapterIndex, i_chapter);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.InsertChapter");
			}
		}

		/// <summary>
		/// 章のクローンを挿入する
		/// </summary>
		/// <param name="i_insertChapterIndex">挿入する章Index</param>
		/// <param name="i_originalChapter">コピー元の章の情報</param>
		/// <param name="i_useCopiedVariableField">章、及びページの可変情報を引き継ぐかどうか</param>
		public void InsertCloneChapter(
			int i_insertChapterIndex,
			CDtChapterComposition i_originalChapter,
			bool i_useCopiedVariableField)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.InsertCloneChapter", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_insertChapterIndex, i_originalChapter, i_useCopiedVariableField);

			try
			{
				this.CheckExceptionNotCanEdit();

				if (i_originalChapter == null)
				{
					throw new System.ArgumentNullException("i_originalChapter");
				}

				lock (m_lockObject)
				{
					// The copy gets new IDs. cloneVariableFieldOnChapter then walks the pages now
					// at i_insertChapterIndex so the per-page hook can keep or drop variable
					// fields. The cache update reads only the page count of i_originalChapter.
					this.insertChapter(i_insertChapterIndex, i_originalChapter, true);

					this.cloneVariableFieldOnChapter(i_insertChapterIndex, i_useCopiedVariableField);

					this.updateCacheCompositionPlaceList(i_insertChapterIndex, i_originalChapter);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.InsertCloneChapter");
			}
		}

		/// <summary>
		/// 章＿ページ番号のような継承対応を行った章を挿入する
		/// </summary>
		/// <param name="i_sourceChapterIndex">参照していく章Index</param>
		/// <param name="i_insertChapterIndex">挿入する章Index</param>
		/// <param name="i_insertChapterName">章の名前</param>
		public virtual void InsertInheritedChapter(int i_sourceChapterIndex, int i_insertChapterIndex, string i_insertChapterName)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.InsertInheritedChapter", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_sourceChapterIndex, i_insertChapterIndex, i_insertChapterName);

			try
			{
				this.CheckExceptionNotCanEdit();

				// createInheritedChapter throws ArgumentException before anything is inserted if
				// GetChapter gives null for the source index. In this class the source only has to
				// exist, and the inserted chapter is a plain new one named i_insertChapterName.
				lock (m_lockObject)
				{
					// クラス作成
					CDtChapterComposition inheritedChapter = createInheritedChapter(i_sourceChapterIndex, i_insertChapterName);

					// 挿入処理
					insertChapter(i_insertChapterIndex, inheritedChapter, true);

					updateCacheCompositionPlaceList(i_insertChapterIndex, inheritedChapter);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.InsertInheritedChapter");
			}
		}

		/// <summary>
		/// ページの挿入（新規）
		/// </summary>
		/// <param name="i_insertPosition">挿入の位置</param>
		public void InsertNewPage(CDtCompositionPlace i_insertPosition)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.InsertNewPage", "Argument1 = {0}", i_insertPosition);

			try
			{
				this.CheckExceptionNotCanEdit();

				lock (m_lockObject)
				{
					// i_insertPosition is not null-checked here. The new page gets the next page
					// ID, and the cache is extended only when the page lands at the end of the
					// last chapter.
					CDtPageComposition newPage = createNewPageInstance();

					insertPage(i_insertPosition, newPage, true);

					updateCacheCompositionPlaceList(i_insertPosition);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.InsertNewPage");
			}
		}

		/// <summary>
		/// ページの挿入（第2引数指定）
		/// </summary>
		/// <param name="i_insertPosition">挿入の位置</param>
		/// <param name="i_page">参照するページ構成情報</param>
		public virtual void InsertPage(CDtCompositionPlace i_insertPosition, CDtPageComposition i_page)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.InsertPage", "Argument1 = {0} : Argument2 = {1}", i_insertPosition, i_page);

			try
			{
				this.CheckExceptionNotCanEdit();

				if (i_insertPosition == null)
				{
					throw new System.ArgumentNullException("i_insertPosition");
				}

				if (i_page == null)
				{
					throw new System.ArgumentNullException("i_page");
				}

				lock (m_lockObject)
				{
					// Inserted with isCreateNewId false, so the copy keeps i_page's ID and
					// LastPageID stays unchanged.
					insertPage(i_insertPosition, i_page, false);

					updateCacheCompositionPlaceList(i_insertPosition);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.InsertPage");
			}
		}

		/// <summary>
		/// ページのクローンを挿入する
		/// </summary>
		/// <param name="i_insertPosition">挿入の位置</param>
		/// <param name="i_originalPage">参照するページ構成情報</param>
		/// <param name="i_useCopiedVariableField">使用する可変フィールドの情報</param>
		public void InsertClonePage(
			CDtCompositionPlace i_insertPosition,
			CDtPageComposition i_originalPage,
			bool i_useCopiedVariableField)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.InsertClonePage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_insertPosition, i_originalPage, i_useCopiedVariableField);

			try
			{
				this.CheckExceptionNotCanEdit();

				if (i_insertPosition == null)
				{
					throw new System.ArgumentNullException("i_insertPosition");
				}

				if (i_originalPage == null)
				{
					throw new System.ArgumentNullException("i_originalPage");
				}

				// The copy gets a new page ID. The variable-field hook then runs for
				// i_insertPosition, which after the insert addresses the new page.
				lock (m_lockObject)
				{
					// 挿入処理
					this.insertPage(i_insertPosition, i_originalPage, true);

					// 可変フィールドのコピー(不要の場合は削除)
					this.cloneVariableFieldOnPage(i_insertPosition, i_useCopiedVariableField);

					// ポジション情報
					this.updateCacheCompositionPlaceList(i_insertPosition);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.InsertClonePage");
			}
		}

		/// <summary>
		/// 番号挿入を行ったページを挿入する
		/// </summary>
		/// <param name="i_sourcePagePosition">参照もととなるページ位置</param>
		/// <param name="i_insertPosition">挿入の位置</param>
		public void InsertInheritedPage(CDtCompositionPlace i_sourcePagePosition, CDtCompositionPlace i_insertPosition)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.InsertInheritedPage", "Argument1 = {0} : Argument2 = {1}", i_sourcePagePosition, i_insertPosition);

			try
			{
				this.CheckExceptionNotCanEdit();

				// createInheritedPage reads the source through GetPage, so a null source position
				// or an INVALID_INDEX part throws there, before anything is inserted.
				lock (m_lockObject)
				{
					// ページ構成情報作成
					CDtPageComposition newPage = this.createInheritedPage(i_sourcePagePosition);

					// 挿入処理
					this.insertPage(i_insertPosition, newPage, true);

					// ポジション情報
					this.updateCacheCompositionPlaceList(i_insertPosition);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.InsertInheritedPage");
			}
		}

		/// <summary>
		/// 章が目次の章であるかを判定する
		/// </summary>
		/// <remarks>
		/// コメント：派生クラスでオーバーライドして使う
		/// </remarks>
		/// <param name="i_chapterIndex">章Index</param>
		/// <returns>true:指定の章は目次の章である</returns>
		public virtual bool IsContentsChapter(int i_chapterIndex)
		{
			// The base editor has no contents chapters, so this returns false; IsContentsPage
			// below returns false for every page in the same way.
			return false;
		}

		/// <summary>
		/// ページが目次のページであるかを判定する
		/// </summary>
		/// <remarks>
		/// コメント：派生クラスでオーバーライドして使う
		/// </remarks>
		/// <param name="i_pageIndex">ページIndex</param>
		/// <returns>true:指定のページは目次のページである</returns>
		public virtual bool IsContentsPage(int i_pageIndex)
		{
			return false;
		}

		/// <summary>
		/// 章の目次種別を更新する
		/// </summary>
		/// <remarks>
		/// コメント：派生クラスでオーバーライドして使う
		/// </remarks>
		/// <param name="i_chapterIndex">章Index</param>
		/// <param name="i_isContents">true:着脱対象の章を、目次章へ着脱 false:着脱対象の章を、目次章から着脱</param>
		public virtual void UpdateContentsType(int i_chapterIndex, bool i_isContents)
		{
			// The base editor has no contents types, so every call throws
			// InvalidOperationException; UpdateContentsVisibility below also throws on every call
			// until a derived editor overrides it.
			throw new InvalidOperationException("目次種別を設定できません.");
		}

		/// <summary>
		/// 目次に章を表示する/しない設定を更新する
		/// </summary>
		/// <remarks>
		/// コメント：派生クラスでオーバーライドして使う
		/// </remarks>
		/// <param name="i_chapterIndex">章Index</param>
		/// <param name="i_isVisibility">true:目次に表示する flase:目次から除外する</param>
		public virtual void UpdateContentsVisibility(int i_chapterIndex, bool i_isVisibility)
		{
			throw new InvalidOperationException("目次に章を表示する/しない設定ができません.");
		}

		/// <summary>
		/// 章を上書き処理
		/// </summary>
		/// <param name="i_replaceChapterIndex">挿入する章Index</param>
		/// <param name="i_chapter">挿入する章の情報</param>
		public virtual void ReplaceChapter(int i_replaceChapterIndex, CDtChapterComposition i_chapter)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.ReplaceChapter", "Argument1 = {0} : Argument2 = {1}", i_replaceChapterIndex, i_chapter);

			try
			{
				this.CheckExceptionNotCanEdit();

				if (i_chapter == null)
				{
					throw new System.ArgumentNullException("i_chapter");
				}

				lock (m_lockObject)
				{
					// The old chapter is removed before a copy of i_chapter goes in at the same
					// index, keeping i_chapter's IDs. Page counts at that spot can change, so the
					// cache is cleared rather than extended.
					EditDocument.RemoveAtChapter(i_replaceChapterIndex);
					// 日付差し込みについては、章挿入と同様に処理する
					insertChapter(i_replaceChapterIndex, i_chapter, false);
					// キャッシュをクリアする
					this.CompositionPlaceList.Clear();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.ReplaceChapter");
			}
		}

		/// <summary>
		/// ロードした文書に、存在している可変フィールドが、存在するかを判定する
		/// </summary>
		/// <returns>true:存在する</returns>
		public virtual bool IsExistVariableField()
		{
			// The base editor reports no variable fields; both overloads return false until a
			// derived editor overrides them.
			return false;
		}

		/// <summary>
		/// ロードした文書に、存在しているページ専用可変フィールドが、存在するかを判定する
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <returns>true:存在する</returns>
		public virtual bool IsExistVariableField(int i_pageIndex)
		{
			return false;
		}

		/// <summary>
		/// 指定位置からの、可変フィールドを、コピーして保持する
		/// </summary>
		/// <param name="i_kind">情報取得種別</param>
		/// <param name="i_compositionIndexList">章、もしくは、ページ位置の章Index</param>
		public virtual void CopyVariableFields(DtCompositionKind i_kind, IList<int> i_compositionIndexList)
		{
			CDtDefines.LOGGER.LogLocalFunctionStart("CDtDocumentCompositionEditor.CopyVariableFields", "Argument1 = {0} : Argument2 = {1}", i_kind, i_compositionIndexList);

			// Empty hook: in this class only the entry and exit are logged and nothing is copied
			// or kept.
			try
			{
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDocumentCompositionEditor.CopyVariableFields");
			}
		}
		#region protected

		/// <summary>
		/// 新規の章インスタンスを生成する
		/// </summary>
		/// <remarks>
		/// コメント：派生クラスでオーバーライドして使う<br />
		/// コメント：タイトル・目次の挿入判定のために継承させる<br />
		/// コメント：アクセス方法はprotected<br />
		/// </remarks>
		/// <param name="i_chapterName">挿入する章の章名</param>
		/// <returns>新規の章の構成情報を格納したインスタンス。</returns>
		[System.CLSCompliant(false)]
		protected virtual CDtChapterComposition createNewChapterInstance(string i_chapterName)
		{
			CDtChapterComposition newChapter = null;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.createNewChapterInstance", "Argument1 = {0}", i_chapterName);

			try
			{
				// Factory used by InsertNewChapter and, in this class, by createInheritedChapter;
				// a derived editor overrides it to return its own chapter type.
				newChapter = new CDtChapterComposition(i_chapterName);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.createNewChapterInstance", "Return = {0}", newChapter);
			}

			return newChapter;
		}

		/// <summary>
		/// 新規のページインスタンスを生成する
		/// </summary>
		/// <returns>新規のページの構成情報を格納したインスタンス。</returns>
		[System.CLSCompliant(false)]
		protected virtual CDtPageComposition createNewPageInstance()
		{
			CDtPageComposition newPage = null;
			CDtDefines.LOGGER.LogFunctionStart("CDtDocumentCompositionEditor.createNewPageInstance");

			try
			{
				// Factory used by InsertNewPage and, in this class, by createInheritedPage.
				newPage = new CDtPageComposition();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentCompositionEditor.createNewPageInstance", "Return = {0}", newPage);
			}

			return newPage;
		}

		/// <summary>
		/// クローンの可変フィールドの作成
		/// </summary>
		/// <param name="i_chapterIndex">章Index</param>
		/// <param name="i_useCopiedVariableField">章、及びページの可変情報を引き継ぐかどうか</param>
		protected void cloneVariableFieldOnChapter(
			int i_chapterIndex,
			bool i_useCopiedVariableField)
		{
			CDtDefines.LOGGER.LogLocalFunctionStart("CDtDocumentCompositionEditor.cloneVariableFieldOnChapter", "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_useCopiedVariableField);

			try
			{
				// ページ数の取得
				int pageIndex = EditDocument.GetChapterComposition(i_chapterIndex).GetPageCount();

				// 最初の位置
				CDtCompositionPlace position = new CDtCompositionPlace(i_chapterIndex, 0);
				// The page count is read after the insert, and each position from page 0 up to
				// that count is passed to cloneVariableFieldOnPage; an empty chapter makes no
				// calls.
				position.PageIndex = 0;

				// 各ページの可変フィールドのコピー
				while (position.PageIndex < pageIndex)
				{
					// １ページ処理
					this.cloneVariableFieldOnPage(position, i_useCopiedVariableField);

					// 移動
					position.PageIndex++;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDocumentCompositionEditor.cloneVariableFieldOnChapter");
			}
		}

		/// <summary>
		/// クローンの可変フィールドの作成
		/// </summary>
		/// <remarks>
		/// コメント：派生クラスでオーバーライドして使う
		/// </remarks>
		/// <param name="i_pagePosition">ページの位置</param>
		/// <param name="i_useCopiedVariableField">章、及びページの可変情報を引き継ぐかどうか</param>
		protected virtual void cloneVariableFieldOnPage(
			CDtCompositionPlace i_pagePosition,
			bool i_useCopiedVariableField)
		{
			CDtDefines.LOGGER.LogLocalFunctionStart("CDtDocumentCompositionEditor.cloneVariableFieldOnPage", "Argument1 = {0} : Argument2 = {1}", i_pagePosition, i_useCopiedVariableField);

			// Empty in this class; a derived editor overrides it to copy or discard the page's
			// variable fields according to i_useCopiedVariableField.
			try
			{
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDocumentCompositionEditor.cloneVariableFieldOnPage");
			}
		}

		/// <summary>
		/// 継承を行った章インスタンスを生成する
		/// </summary>
		/// <remarks>
		/// コメント：派生クラスでオーバーライドして使う
		/// </remarks>
		/// <param name="i_sourceChapterIndex">参照していく章Index</param>
		/// <param name="i_insertChapterName">章の名前</param>
		/// <returns>新規の章の構成情報を格納したインスタンス。</returns>
		/// <exception cref="System.ArgumentException">指定の章が見つからない</exception>
		protected virtual CDtChapterComposition createInheritedChapter(int i_sourceChapterIndex, string i_insertChapterName)
		{
			// 元の章が存在しない場合
			if (this.GetChapter(i_sourceChapterIndex) == null)
			{
				// Thrown when GetChapter gives null for the source index; otherwise the source is
				// not read and a new chapter comes from createNewChapterInstance.
				throw new ArgumentException("元になる章が存在しません.", "i_sourceChapterIndex");
			}

			// 編集しているドキュメントによって、適切な章を生成する
			return this.createNewChapterInstance(i_insertChapterName);
		}

		/// <summary>
		/// 継承を行ったページインスタンスを生成する
		/// </summary>
		/// <remarks>
		/// コメント：派生クラスでオーバーライドして使う
		/// </remarks>
		/// <param name="i_sourcePagePosition">参照もととなるページ位置</param>
		/// <returns>新規のページの構成情報を格納したインスタンス。</returns>
		protected virtual CDtPageComposition createInheritedPage(CDtCompositionPlace i_sourcePagePosition)
		{
			CDtPageComposition page = null;

			// Returns null when GetPage gives null for the source; otherwise a new page from
			// createNewPageInstance, with nothing taken from the source.
			if (this.GetPage(i_sourcePagePosition) != null)
			{
				page = this.createNewPageInstance();
			}

			return page;
		}

		/// <summary>
		/// ページ挿入用の新規インスタンスを作成する。
		/// </summary>
		/// <param name="i_basePage">基礎になるページ構成情報。</param>
		/// <returns>ページ挿入用の新規のページ構成情報。</returns>
		protected virtual CDtPageComposition createInsertPageInstance(CDtPageComposition i_basePage)
		{
			CDtPageComposition newPage = null;

			if (i_basePage != null)
			{
				// Every page insert goes through this method, so the document receives the result
				// of Copy() rather than the caller's page object; a null base page gives null.
				newPage = i_basePage.Copy();
			}

			return newPage;
		}

		/// <summary>
		/// ページ専用可変フィールドのリストをを取得する
		/// </summary>
		/// <remarks>
		/// 本クラスが本来対応しない処理をするための個別設計
		/// </remarks>
		/// <param name="i_pageCompositionPlace">ページの位置</param>
		/// <returns>可変情報のリスト</returns>
		protected virtual IList<string> getVariableFieldList(CDtCompositionPlace i_pageCompositionPlace)
		{
			// A new empty list is created on each call.
			return new List<String>();
		}

		/// <summary>
		/// ページ専用可変フィールドのリストをクリアする
		/// </summary>
		/// <remarks>
		/// 本クラスが本来対応しない処理をするための個別設計
		/// </remarks>
		/// <param name="i_pageCompositionPlace">ページの位置</param>
		protected virtual void clearVariableFieldList(CDtCompositionPlace i_pageCompositionPlace)
		{
			// 本クラスが本来対応しない処理をするための個別設計
		}

		/// <summary>
		/// ページ専用可変フィールドのリストをを更新する
		/// </summary>
		/// <remarks>
		/// 本クラスが本来対応しない処理をするための個別設計
		/// </remarks>
		/// <param name="i_pageCompositionPlace">ページの位置</param>
		/// <param name="i_variableFields">ページ専用の可変情報を介す</param>
		protected virtual void updateVariableFieldList(CDtCompositionPlace i_pageCompositionPlace, IList<String> i_variableFields)
		{
			// 本クラスが本来対応しない処理をするための個別設計
		}
		#endregion

		#region private
		/// <summary>
		/// Caches the composition place list.
		/// </summary>
		private void cacheCompositionPlaceList()
		{
			// Rebuilds from scratch, numbering pages in chapter order from 0. Example: chapters of
			// 2 and 3 pages give 0:(0,0), 1:(0,1), 2:(1,0), 3:(1,1), 4:(1,2). Empty chapters add
			// no keys, and a document with no pages leaves the cache empty, so the next lookup
			// rebuilds it again.
			this.CompositionPlaceList.Clear();

			int pageIndex = 0;
			CDtDocumentComposition documentComposition = this.EditDocument;

			int chapterCount = documentComposition.GetChapterCount();
			for (int chapterIndex = 0; chapterIndex < chapterCount; chapterIndex++)
			{
				CDtChapterComposition chapterComposition = documentComposition.GetChapterComposition(chapterIndex);
				int pageCount = chapterComposition.GetPageCount();
				for (int innerPageIndex = 0; innerPageIndex < pageCount; innerPageIndex++)
				{
					this.CompositionPlaceList.Add(pageIndex, new CDtCompositionPlace(chapterIndex, innerPageIndex));
					pageIndex++;
				}
			}
		}

		/// <summary>
		/// 章の挿入
		/// </summary>
		/// <param name="i_insertChapterIndex">挿入する章Index</param>
		/// <param name="i_chapter">挿入する章の情報</param>
		/// <param name="i_isCreateNewId">ID新規挿入の有無</param>
		private void insertChapter(int i_insertChapterIndex, CDtChapterComposition i_chapter, bool i_isCreateNewId)
		{
			// クローンの作成
			CDtChapterComposition insertChapter = i_chapter.Copy();
			// The document receives a copy of i_chapter. With new IDs, the chapter gets
			// LastChapterID + 1 and its pages get consecutive IDs after LastPageID; for example,
			// LastPageID 10 and three pages give 11, 12 and 13. The counters are written back only
			// after EditDocument.InsertChapter returns, so an insert that throws leaves them
			// unchanged, and a chapter with no pages leaves LastPageID as it was.
			uint lastPageIDTemp = EditDocument.LastPageID;

			if (i_isCreateNewId)
			{
				//章のID発行
				insertChapter.ID = EditDocument.LastChapterID + 1;

				//クローン配下のページのID発行
				int pageCount = insertChapter.GetPageCount();
				for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
				{
					CDtPageComposition page = insertChapter.GetPageComposition(pageIndex);
					lastPageIDTemp++;
					page.ID = lastPageIDTemp;
				}
			}

			// ドキュメントの章を挿入する
			EditDocument.InsertChapter(i_insertChapterIndex, insertChapter);

			if (i_isCreateNewId)
			{
				// ドキュメント内のLastIDを更新
				EditDocument.LastChapterID = insertChapter.ID;
				EditDocument.LastPageID = lastPageIDTemp;
			}
		}

		/// <summary>
		/// ページの挿入（第2引数指定）
		/// </summary>
		/// <param name="i_insertPosition">挿入の位置</param>
		/// <param name="i_page">参照するページ構成情報</param>
		/// <param name="i_isCreateNewId">ID新規挿入の有無</param>
		private void insertPage(CDtCompositionPlace i_insertPosition, CDtPageComposition i_page, bool i_isCreateNewId)
		{
			// コピー対象のページインスタンスの生成
			CDtPageComposition insertPage = createInsertPageInstance(i_page);

			// The new page gets LastPageID + 1, and LastPageID is advanced only after the
			// chapter's InsertPage returns. The position parts are not validated here; they go
			// straight to GetChapterComposition and InsertPage.
			if (i_isCreateNewId)
			{
				//ページのID発行
				insertPage.ID = EditDocument.LastPageID + 1;
			}

			// ドキュメントの章からページを挿入する
			EditDocument.GetChapterComposition(i_insertPosition.ChapterIndex).InsertPage(i_insertPosition.PageIndex, insertPage);

			if (i_isCreateNewId)
			{
				// ドキュメント内のLastIDを更新
				EditDocument.LastPageID = insertPage.ID;
			}
		}

		/// <summary>
		/// ポジションキャッシュの更新
		/// </summary>
		/// <param name="i_insertedChapterIndex">挿入された章のインデックス</param>
		/// <param name="i_chapter">挿入された章の情報</param>
		private void updateCacheCompositionPlaceList(int i_insertedChapterIndex, CDtChapterComposition i_chapter)
		{
			bool insertSucceeded = false;

			// The cache can be extended only when it is already built and the inserted chapter is
			// now the last one, because then no existing page changes its document-wide index.
			// Example: with keys 0 to 9 and a two-page chapter inserted last at index 3, keys
			// 10:(3,0) and 11:(3,1) are added. In every other case, including a chapter with no
			// pages, the cache is cleared for a lazy rebuild.
			if (this.CompositionPlaceList.Count > 0)
			{
				if (this.EditDocument.GetChapterCount() == i_insertedChapterIndex + 1)
				{
					int inseredPageCount = i_chapter.GetPageCount();

					if (inseredPageCount > 0)
					{
						int maxPageIndex = this.CompositionPlaceList.Keys.Max();

						for (int pageIndexInChapter = 0; pageIndexInChapter < inseredPageCount; pageIndexInChapter++)
						{
							// ページを新規追加
							CDtCompositionPlace position = new CDtCompositionPlace(i_insertedChapterIndex, pageIndexInChapter);

							this.CompositionPlaceList.Add(++maxPageIndex, position);
						}

						insertSucceeded = true;
					}
				}
			}
			else
			{
				insertSucceeded = false;
			}

			if (!insertSucceeded)
			{
				this.CompositionPlaceList.Clear();
			}
		}

		/// <summary>
		/// ポジションキャッシュの更新
		/// </summary>
		/// <param name="i_insertedPagePosition">挿入されたページの章インデックス</param>
		private void updateCacheCompositionPlaceList(CDtCompositionPlace i_insertedPagePosition)
		{
			bool insertSucceeded = false;

			int chapterCount = EditDocument.GetChapterCount();

			// Appending is valid only when the new page sits at the end of the last chapter, so no
			// other page's document-wide index moves; it gets the key one past the current
			// maximum. Any other insert, or a cache that is not built, clears the cache.
			if (this.CompositionPlaceList.Count > 0)
			{
				// 最後の章の最後のページが、挿入された場合
				if (i_insertedPagePosition.ChapterIndex == chapterCount - 1
					&& i_insertedPagePosition.PageIndex == EditDocument.GetChapterComposition(i_insertedPagePosition.ChapterIndex).GetPageCount() - 1)
				{
					//ページ数の最大値を取得
					int maxPageIndex = this.CompositionPlaceList.Keys.Max();

					// ページを新規追加
					CDtCompositionPlace position = new CDtCompositionPlace(i_insertedPagePosition.ChapterIndex, i_insertedPagePosition.PageIndex);

					this.CompositionPlaceList.Add(++maxPageIndex, position);
					insertSucceeded = true;
				}
			}
			else
			{
				insertSucceeded = false;
			}

			if (!insertSucceeded)
			{
				this.CompositionPlaceList.Clear();
			}
		}
		#endregion

		/// <summary>
		/// The cd can edit event args.
		/// </summary>
		public class CDtCanEditEventArgs : System.EventArgs
		{
			/// <summary>
			/// Initializes a new instance of the CDtCanEditEventArgs.
			/// </summary>
			public CDtCanEditEventArgs()
			{
				// Defaults to true, so an edit is allowed unless some CanEdit handler sets it to
				// false.
				this.CanExecute = true;
			}

			/// <summary>
			/// Gets or sets a value indicating whether Can Execute.
			/// </summary>
			public bool CanExecute { get; set; }
		}
	}
}
