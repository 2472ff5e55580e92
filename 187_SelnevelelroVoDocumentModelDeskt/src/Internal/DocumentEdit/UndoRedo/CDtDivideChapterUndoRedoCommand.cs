/*
 * Reverses and re-applies the split of one chapter into two. Undo moves every page of the created
 * chapter, one at a time, to the end of the divided chapter, saves a copy of the emptied created
 * chapter in m_newChapterComposition and deletes that chapter. Redo inserts the saved copy again
 * and moves the pages from the division point onward into it, so it relies on a value that only
 * Undo assigns. Both report a chapter change plus one Update entry per moved page through
 * createPageChangeSettingList. Both also roll back their own partial work on failure, escalating
 * to CDtRestoreImpossibleException if that rollback fails.
 */
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
	/// <summary>
	/// 章分割操作に対するUndo/Redoのロジック
	/// </summary>
	/// <remarks>
	/// CDtUndoRedoCommandBase クラスを継承する
	/// </remarks>
	internal class CDtDivideChapterUndoRedoCommand : CDtUndoRedoCommandBase
	{
		/// <summary>ログ出力に使用するクラス名</summary>
		private const string LOG_CLASS_NAME = "CDtDivideChapterUndoRedoCommand";

		/// <summary>分割される章(操作前)のインデックス</summary>
		private int m_divideChapterIndex;
		/// <summary>分割によって生成される章のインデックス</summary>
		private int m_createChapterIndex;
		/// <summary>分割後に章の最初のページとなるページのインデックス</summary>
		private int m_dividePageIndex;

		/// <summary>分割後に生成される章を構成する情報</summary>
		private CDtChapterComposition m_newChapterComposition;

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		private CDtDivideChapterUndoRedoCommand()
			: base(null)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_divideChapterIndex">元の章のインデックス</param>
		/// <param name="i_createChapterIndex">分割によって生成された章のインデックス</param>
		/// <param name="i_dividePageIndex">分割された結果生成された章の先頭ページのインデックス</param>
		/// <param name="i_documentObject">elroVo-DDMのドキュメント操作領域</param>
		/// <exception cref="System.ArgumentException">
		/// i_divideChapterIndexの値が負です
		/// or
		/// i_createChapterIndexの値が負です
		/// or
		/// i_createChapterIndexの値がi_divideChapterIndexより大きくなくてはなりません
		/// or
		/// i_dividePageIndexの値が負です
		/// </exception>
		public CDtDivideChapterUndoRedoCommand(
			int i_divideChapterIndex,
			int i_createChapterIndex,
			int i_dividePageIndex,
			IDtDocumentDataAccessObject i_documentObject
		)
			: base(i_documentObject)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtDivideChapterUndoRedoCommand.CDtDivideChapterUndoRedoCommand", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_divideChapterIndex, i_createChapterIndex, i_dividePageIndex, i_documentObject);

				if (i_divideChapterIndex < 0)
				{
					throw new ArgumentException("i_divideChapterIndexの値が負です", "i_divideChapterIndex");
				}
				if (i_createChapterIndex < 0)
				{
					throw new ArgumentException("i_createChapterIndexの値が負です", "i_createChapterIndex");
				}
				// Only a strictly greater index is required, not exactly one more; for example,
				// divide 2 with create 2 throws, while divide 2 with create 5 passes.
				if (i_createChapterIndex <= i_divideChapterIndex)
				{
					throw new ArgumentException("i_createChapterIndexの値がi_divideChapterIndexより大きくなくてはなりません", "i_createChapterIndex");
				}
				if (i_dividePageIndex < 0)
				{
					throw new ArgumentException("i_dividePageIndexの値が負です", "i_dividePageIndex");
				}

				m_divideChapterIndex = i_divideChapterIndex;
				m_createChapterIndex = i_createChapterIndex;
				// m_dividePageIndex is later resolved through GetPositionFromPageIndex, so it
				// counts pages across the whole document rather than within one chapter.
				m_dividePageIndex = i_dividePageIndex;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDivideChapterUndoRedoCommand.CDtDivideChapterUndoRedoCommand");
			}
		}

		/// <summary>
		/// Undoコマンドを実行する
		/// </summary>
		/// <returns>データの変更情報</returns>
		/// <exception cref="Selnevel.elroVo.DocumentModel.Common.Exceptions.CDtRestoreImpossibleException">この操作を復元できない</exception>
		public override CDtChangeEventArgs Undo()
		{
			CDtChangeEventArgs result = null;

			// In Undo this turns true only after DeleteChapter returns, so it marks that the
			// created chapter is gone and must be reinserted on failure.
			bool hasCreateChapterMade = false;
			// Counts completed moves, so the failure path moves back exactly that many pages.
			int movePageCount = 0;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtDivideChapterUndoRedoCommand.Undo");

				// ドキュメントデータを編集を元に戻す
				// 新規作成された章から削除する
				var sourceChapterPageCount = m_documentObject.GetPageCountInChapter(m_createChapterIndex);
				var divideChapterPageCount = m_documentObject.GetPageCountInChapter(m_divideChapterIndex);
				var toPageIndex = divideChapterPageCount + sourceChapterPageCount - 1;
				// The index range shows that MovePage takes the target first and the source
				// second: each pass takes page 0 of the created chapter and places it after the
				// last page of the divided chapter. For example, with 3 and 2 pages, the targets
				// are indices 3 and 4, and the created chapter ends up empty.
				for (var pageIndex = divideChapterPageCount; pageIndex <= toPageIndex; pageIndex++)
				{
					var fromPosition = new CDtCompositionPlace(m_divideChapterIndex, pageIndex);
					var toPosition = new CDtCompositionPlace(m_createChapterIndex, 0);
					m_documentObject.MovePage(fromPosition, toPosition);
					movePageCount++;
				}

				// The copy is taken after the moves, so it reflects the emptied chapter; Redo
				// reinserts this copy and then moves the pages into it.
				var chapter = m_documentObject.GetChapter(m_createChapterIndex);
				m_newChapterComposition = chapter.Copy();
				m_documentObject.DeleteChapter(m_createChapterIndex);
				hasCreateChapterMade = true;

				// IWBデータの編集を元に戻す
				CDtChangeIwbEventArgs e = new CDtChangeIwbEventArgs();
				e.ChapterSettingsList = new List<CDtChapterChangeSettings>();
				CDtChapterChangeSettings settings = new CDtChapterChangeSettings();
				settings.Kind = CDtChapterChangeSettings.DtKind.Delete;
				settings.NewChapterIndex = -1;
				settings.OldChapterIndex = m_createChapterIndex;
				e.ChapterSettingsList.Add(settings);
				// The page entries use the count read before the moves, because the created
				// chapter is empty by now.
				e.PageSettingsList = createPageChangeSettingList(sourceChapterPageCount);

				result = e;
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (CDtRestoreImpossibleException)
			{
				throw;
			}
			catch (Exception) // この条件でキャッチしたら、Redoの復帰処理を実行
			{
				try
				{
					// 復元に失敗していた場合はRedoで元の状態に戻す
					if (hasCreateChapterMade)
					{
						// The chapter is reinserted first, because the page moves below target it.
						m_documentObject.InsertChapter(m_createChapterIndex, m_newChapterComposition);
					}

					if (0 < movePageCount)
					{
						// The last page of the divided chapter goes back to position 0 of the
						// created chapter, repeated with a falling index, which restores the
						// original order. For example, after 2 moves into a chapter that now has 5
						// pages, indices 4 and then 3 are moved back.
						var toPageIndex = m_documentObject.GetPageCountInChapter(m_divideChapterIndex) - 1;
						for (int i = 0; i < movePageCount; i++)
						{
							var fromPosition = new CDtCompositionPlace(m_createChapterIndex, 0);
							var toPosition = new CDtCompositionPlace(m_divideChapterIndex, toPageIndex);
							m_documentObject.MovePage(fromPosition, toPosition);
							toPageIndex -= 1;
						}
					}
				}
				catch (Exception)
				{
					// ここで例外が出たら、そもそも元に戻す事ができない
					throw new CDtRestoreImpossibleException("DDM", 999);
				}

				// その他のインスタンスで現れる可能性のあるその他の例外
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDivideChapterUndoRedoCommand.Undo", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// Redoコマンドを実行する
		/// </summary>
		/// <returns>データの変更情報</returns>
		/// <exception cref="Selnevel.elroVo.DocumentModel.Common.Exceptions.CDtRestoreImpossibleException">この操作を復元できない</exception>
		public override CDtChangeEventArgs Redo()
		{
			CDtChangeEventArgs result = null;

			bool hasCreateChapterMade = false;
			int movePageCount = 0;
			// This stays null if GetPositionFromPageIndex throws; the failure path reads it only
			// when movePageCount is above zero, which cannot happen before it is set.
			CDtCompositionPlace sourcePosition = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtDivideChapterUndoRedoCommand.Redo");

				// ドキュメントデータの編集をやり直す

				// 章を作る
				m_documentObject.InsertChapter(m_createChapterIndex, m_newChapterComposition);
				// Set after InsertChapter returns; if the insert itself throws, the failure path
				// neither moves pages nor deletes a chapter.
				hasCreateChapterMade = true;

				// 分割後、元の章に残るページを、新規作成した章に移す
				sourcePosition = m_documentObject.GetPositionFromPageIndex(m_dividePageIndex);	
				var toPosition = new CDtCompositionPlace(m_createChapterIndex, 0);
				// This is the tail of the chapter from the division point on; for example, a
				// 5-page chapter divided at its page 2 moves 3 pages.
				var moveCount = m_documentObject.GetPageCountInChapter(sourcePosition.ChapterIndex) - sourcePosition.PageIndex;
				for (int i = 0; i < moveCount; i++)
				{
					toPosition.PageIndex = i;
					// sourcePosition is never advanced, so every pass takes whatever page occupies
					// that slot, while the target index rises from 0 and keeps the moved pages in
					// their order.
					m_documentObject.MovePage(toPosition, sourcePosition);
					movePageCount++;
				}

				// IWBデータの編集をやり直す
				CDtChangeIwbEventArgs e = new CDtChangeIwbEventArgs();
				e.ChapterSettingsList = new List<CDtChapterChangeSettings>();
				CDtChapterChangeSettings settings = new CDtChapterChangeSettings();
				settings.Kind = CDtChapterChangeSettings.DtKind.Add;
				settings.NewChapterIndex = m_createChapterIndex;
				settings.OldChapterIndex = -1;
				e.ChapterSettingsList.Add(settings);
				// The page entries use the created chapter's count after the moves, not the
				// moveCount computed above.
				moveCount = m_documentObject.GetPageCountInChapter(m_createChapterIndex);
				e.PageSettingsList = createPageChangeSettingList(moveCount);

				result = e;
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (CDtRestoreImpossibleException)
			{
				throw;
			}
			catch (Exception) // この条件でキャッチしたら、Undoの復帰処理を実行
			{
				try
				{
					// やり直しに失敗していた場合はUndoで元の状態に戻す
					if (0 < movePageCount)
					{
						// The moved pages go back to where they were taken from, before any page not yet moved.
						var fromPageIndex = sourcePosition.PageIndex;
						for (int i = 0; i < movePageCount; i++)
						{
							// Target first and source second: with 2 moves from division index 2,
							// the created chapter's first page goes to the divided chapter at
							// index 2 and then at index 3.
							var fromPosition = new CDtCompositionPlace(m_divideChapterIndex, fromPageIndex);
							var toPosition = new CDtCompositionPlace(m_createChapterIndex, 0);
							m_documentObject.MovePage(fromPosition, toPosition);
							fromPageIndex += 1;
						}
					}

					// The chapter is deleted only after its pages have left it, the reverse of the
					// forward order.
					if (hasCreateChapterMade)
					{
						m_documentObject.DeleteChapter(m_createChapterIndex);
					}
				}
				catch (Exception)
				{
					// ここで例外が出たら、そもそも元に戻す事ができない
					throw new CDtRestoreImpossibleException("DDM", 999);
				}

				// その他のインスタンスで現れる可能性のあるその他の例外
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDivideChapterUndoRedoCommand.Redo", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// ページ変更情報を作成する
		/// </summary>
		/// <param name="i_movePageCount">分割によって新しく作られた章に含まれるページの数</param>
		/// <returns>分割によって新しく作られた章に含まれるすべてのページの情報</returns>
		private List<CDtPageChangeSettings> createPageChangeSettingList(int i_movePageCount)
		{
			List<CDtPageChangeSettings> result = null;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtDivideChapterUndoRedoCommand.createPageChangeSettingList", "Argument1 = {0}", i_movePageCount);

				result = new List<CDtPageChangeSettings>();

				// Each entry is an Update with equal old and new indices, covering the
				// document-wide range that starts at the division page. For example, a division
				// page of 7 with a count of 3 gives 7, 8 and 9, and a count of 0 gives an empty
				// list.
				var toPageIndex = m_dividePageIndex + i_movePageCount - 1;
				for (int i = m_dividePageIndex; i <= toPageIndex; i++)
				{
					CDtPageChangeSettings settings = new CDtPageChangeSettings();
					settings.Kind = CDtPageChangeSettings.DtKind.Update;
					settings.OldPageIndex = i;
					settings.NewPageIndex = i;
					result.Add(settings);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDivideChapterUndoRedoCommand.createPageChangeSettingList");
			}

			return result;
		}
	}
}
