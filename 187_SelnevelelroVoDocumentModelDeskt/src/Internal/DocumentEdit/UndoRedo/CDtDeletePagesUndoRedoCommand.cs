/*
 * Records a page deletion so that it can be reversed and re-applied on two layers: the PDF body
 * through the CDtPdfPageEditIF instance, and the page structure through the shared document
 * object. The constructor keeps sorted clones of the deleted positions and of the index/page
 * pairs. Undo reverts the PDF edit and then reinserts the pages; Redo re-applies the PDF edit and
 * then deletes them again. If either fails midway, it replays the opposite steps on what it
 * already changed, and if that replay also fails it throws CDtRestoreImpossibleException.
 */
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel;
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
	/// <summary>
	/// ページ削除の編集操作に対するUndo/Redoのロジック
	/// </summary>
	/// <remarks>
	/// CDtUndoRedoCommandBase クラスを継承する
	/// </remarks>
	internal class CDtDeletePagesUndoRedoCommand : CDtUndoRedoCommandBase
	{
		/// <summary>ログ出力に使用するクラス名</summary>
		private const string LOG_CLASS_NAME = "CDtDeletePagesUndoRedoCommand";

		/// <summary>削除したページ</summary>
		private List<CDtCompositionPlace> m_deletePagePositionList;
		/// <summary>削除したページ(透過PNG/AdobeAccess以外)</summary>
		private List<CDtIndexPagePair> m_deletePagePairList;
		/// <summary>PdfPageEdit操作領域</summary>
		private CDtPdfPageEditIF m_editIF;

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		private CDtDeletePagesUndoRedoCommand()
			: base(null)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_deletePagePositionList">削除したページ情報のリスト</param>
		/// <param name="i_deletePagePairList">削除したページIndexのリスト</param>
		/// <param name="i_documentObject">elroVo-DDMのドキュメント操作領域</param>
		/// <param name="i_editIF">PdfPageEdit操作領域</param>
		/// <exception cref="System.ArgumentNullException">
		/// i_deletePagePositionList がnullです
		/// or
		/// i_deletePagePairList がnullです
		/// or
		/// i_editIF がnullです
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// 削除したページ情報のリストと削除したページIndexのリストの持つ要素数が異なります
		/// </exception>
		internal CDtDeletePagesUndoRedoCommand(
			IList<CDtCompositionPlace> i_deletePagePositionList,
			IList<CDtIndexPagePair> i_deletePagePairList,
			CDtPdfPageEditIF i_editIF,
			IDtDocumentDataAccessObject i_documentObject
		)
			: base(i_documentObject)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtDeletePagesUndoRedoCommand.CDtDeletePagesUndoRedoCommand", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_deletePagePositionList, i_deletePagePairList, i_editIF, i_documentObject);

				if (i_deletePagePositionList == null)
				{
					throw new ArgumentNullException("i_deletePagePositionList");
				}
				if (i_deletePagePairList == null)
				{
					throw new ArgumentNullException("i_deletePagePairList");
				}
				// The counts must match because Undo and Redo read m_deletePagePairList[i]
				// alongside m_deletePagePositionList[i]; with fewer pairs, the indexer would throw
				// partway through an Undo.
				if (i_deletePagePositionList.Count != i_deletePagePairList.Count)
				{
					// 与えられたデータを比較し、どちらかノードを追加し忘れている
					throw new ArgumentException("削除したページ情報のリストと削除したページIndexのリストの持つ要素数が異なります", "i_deletePagePositionList");
				}
				if (i_editIF == null)
				{
					throw new ArgumentNullException("i_editIF");
				}

				// 要素位置情報をコピー
				m_deletePagePositionList = new List<CDtCompositionPlace>();
				foreach (CDtCompositionPlace place in i_deletePagePositionList)
				{
					m_deletePagePositionList.Add(place.Clone());
				}
				// 章位置→ページ位置の順でソート
				m_deletePagePositionList.Sort();

				// ページindexとページ実体の組をコピー
				m_deletePagePairList = new List<CDtIndexPagePair>();
				// The two lists are sorted by different comparers, so the pairing by index used in
				// Undo and Redo holds only when position order and page-index order agree for the
				// deleted pages.
				foreach (CDtIndexPagePair pair in i_deletePagePairList)
				{
					m_deletePagePairList.Add(pair.Clone());
				}
				// ページindexの小さい順でソート
				m_deletePagePairList.Sort(CDtIndexPagePair.Compare);

				// Undo and Redo both call this instance before touching the page structure, and
				// call its opposite method when rolling back.
				m_editIF = i_editIF;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDeletePagesUndoRedoCommand.CDtDeletePagesUndoRedoCommand");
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
			// Set only after m_editIF.Undo returns, so if that call itself throws, the failure
			// path does not call m_editIF.Redo.
			bool hasEditIFUndone = false;
			List<CDtCompositionPlace> deletePageCompositionrPositionList = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtDeletePagesUndoRedoCommand.Undo");

				// PDF本体の編集を元に戻す
				m_editIF.Undo();
				hasEditIFUndone = true;

				// IWBデータの編集を元に戻す
				CDtChangeIwbEventArgs e = new CDtChangeIwbEventArgs();
				e.PageSettingsList = new List<CDtPageChangeSettings>();

				// 保持しているページ情報を時系列の昇順で挿入
				var deleteCount = m_deletePagePositionList.Count;
				// 復帰用に退避する(PDF側の復元に時間がかかるため、PDF側で例外がでた際の動作は通常削除と同様にしておく必要があるため)
				deletePageCompositionrPositionList = new List<CDtCompositionPlace>();
				// Because the positions are sorted, pages go back lowest position first: for
				// deleted places (0,1) and (0,3), (0,1) is inserted before (0,3).
				for (var i = 0; i < deleteCount; i++)
				{
					// Each inserted position is pushed to the front of the rollback list, so that
					// list ends up descending and rollback deletes (0,3) before (0,1).
					var deletePagePosition = m_deletePagePositionList[i];
					// PDFと透過PNG/AcbobeAccessの復元
					m_documentObject.InsertPage(deletePagePosition, m_deletePagePairList[i].PageComposition);
					// 退避
					deletePageCompositionrPositionList.Insert(0, deletePagePosition);

					// 削除したページを戻したことを通知
					CDtPageChangeSettings settings = new CDtPageChangeSettings();
					settings.Kind = CDtPageChangeSettings.DtKind.Add;
					settings.NewPageIndex = m_deletePagePairList[i].PageIndex;
					settings.OldPageIndex = -1;
					// Add entries follow the ascending insertion order, and each one uses the page
					// index stored in its pair.
					e.PageSettingsList.Add(settings);
				}

				result = e;
			}
			catch (OutOfMemoryException)
			{
				// These two exception types are rethrown unchanged, without any rollback attempt.
				throw;
			}
			catch (CDtRestoreImpossibleException)
			{
				throw;
			}
			catch (Exception) // この条件でキャッチしたら、Redoの復帰処理を実行
			{
				// When some pages were already reinserted, the PDF edit is re-applied and those
				// pages are deleted again; when only the PDF edit was reverted, re-applying it is
				// enough. A failure here becomes CDtRestoreImpossibleException; otherwise the
				// original exception is rethrown.
				try
				{
					// 復元に失敗していた場合はRedoで元の状態に戻す
					if (deletePageCompositionrPositionList != null && 0 < deletePageCompositionrPositionList.Count)
					{
						// PDF編集を復帰（IWBの編集はそのままで大丈夫）
						m_editIF.Redo();

						// 復帰して挿入したページを削除する
						var deleteCount = deletePageCompositionrPositionList.Count;
						for (var i = 0; i < deleteCount; i++)
						{
							var deletePagePosition = deletePageCompositionrPositionList[i];
							m_documentObject.DeletePage(deletePagePosition);
						}
					}
					else if (hasEditIFUndone)
					{
						// PDF編集を復帰（IWBの編集はそのままで大丈夫）
						m_editIF.Redo();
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
				CDtDefines.LOGGER.LogFunctionEnd("CDtDeletePagesUndoRedoCommand.Undo", "Return = {0}", result);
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
			// Guards the rollback of m_editIF in the same way that hasEditIFUndone does in Undo.
			bool hasEditIFRedone = false;
			List<CDtCompositionPlace> deletePagePositionList = null;
			List<CDtPageComposition> deletePageCompositionList = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtDeletePagesUndoRedoCommand.Redo");

				// PDF本体の編集をやり直す
				m_editIF.Redo();
				hasEditIFRedone = true;

				// IWBデータの編集をやり直す
				CDtChangeIwbEventArgs e = new CDtChangeIwbEventArgs();
				e.PageSettingsList = new List<CDtPageChangeSettings>();

				// 復帰用に退避する
				deletePagePositionList = new List<CDtCompositionPlace>();
				deletePageCompositionList = new List<CDtPageComposition>();

				// 保持しているページ情報を時系列の逆順で削除
				for (var i = m_deletePagePositionList.Count - 1; 0 <= i; i--)
				{
					// The loop runs from the last sorted position down, the reverse of Undo's
					// insertion order, so (0,3) is deleted before (0,1).
					var deletePagePosition = m_deletePagePositionList[i];
					// PDFと透過PNG/AcbobeAccessの削除
					var page = m_documentObject.GetPage(deletePagePosition);
					// ページインデックスを再設定する（Redo時は元々のページインデックスが無くなっているため）
					m_deletePagePairList[i].UpdatePageComposition(page);
					// GetPage has to run before DeletePage: the page it returns is passed to the
					// pair through UpdatePageComposition and is also kept so that rollback can
					// insert it again.
					m_documentObject.DeletePage(deletePagePosition);

					// 退避
					deletePagePositionList.Insert(0, deletePagePosition);
					// Both rollback lists are filled at the front, so they end up ascending and
					// parallel: element k of one belongs to element k of the other.
					deletePageCompositionList.Insert(0, page);

					// 削除したページをもう一度削除したことを通知
					CDtPageChangeSettings settings = new CDtPageChangeSettings();
					settings.Kind = CDtPageChangeSettings.DtKind.Delete;
					settings.NewPageIndex = -1;
					settings.OldPageIndex = m_deletePagePairList[i].PageIndex;
					// Inserting at the front makes the list ascending despite the descending loop,
					// which matches the order in which Undo reports its Add entries.
					e.PageSettingsList.Insert(0, settings);
				}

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
				// Rollback reverts the PDF edit again and reinserts the removed pages lowest
				// position first, using the page objects read before deletion; if no page had been
				// removed yet, only the PDF edit is reverted.
				try
				{
					// やり直しに失敗していた場合はUndoで元の状態に戻す
					if (deletePagePositionList != null && 0 < deletePagePositionList.Count)
					{
						// PDF編集を復帰（IWBの編集はそのままで大丈夫）
						m_editIF.Undo();

						// 削除したページを挿入し直す
						var deleteCount = deletePagePositionList.Count;
						for (var i = 0; i < deleteCount; i++)
						{
							var deletePagePosition = deletePagePositionList[i];
							var deletePageComposition = deletePageCompositionList[i];
							m_documentObject.InsertPage(deletePagePosition, deletePageComposition);
						}
					}
					else if (hasEditIFRedone)
					{
						// PDF編集を復帰（IWBの編集はそのままで大丈夫）
						m_editIF.Undo();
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
				CDtDefines.LOGGER.LogFunctionEnd("CDtDeletePagesUndoRedoCommand.Redo", "Return = {0}", result);
			}

			return result;
		}
	}
}
