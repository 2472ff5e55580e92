/*
 * Splits selected document pages in two, in both the PDF and the document model, and keeps enough
 * state to undo the change. The constructor validates and copies the requested indices.
 * InitializeEdit sorts them and drops pages below the size limits. EditPdf hands the remaining
 * list to the PDF interface, and EditDocument inserts an inherited page after each source page,
 * sets paper sizes and moves the source's variable fields aside. CreateUndoRedoCommand and
 * RestoreException both build a CDtDividePageUndoRedoCommand from the lists EditDocument fills,
 * and CanDividePages is a static check callable without an editor instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
	public class CDtDividePagesEditor : CDtEditor
	{
		#region private field constant

		/// <summary>ログ出力用クラス名</summary>
		private const String LOG_CLASS_NAME = "CDtDividePagesEditor";

		/// <summary>分割できるページの幅（1405mm:A1縦）</summary>
		private const int CAN_DIVIDE_PAGE_WIDTH = 18022400;

		/// <summary>分割できるページの高さ（2115mm:A0横）</summary>
		private const int CAN_DIVIDE_PAGE_HEIGHT = 27066368;

		#endregion

		#region private Field value
        /// <summary>分割するページのインデックスのコレクション</summary>
        private List<Int32> m_dividePageIndexList;

		/// <summary>挿入フラグ</summary>
		private bool m_isInsert;

		/// <summary>PDF編集成功したか</summary>
		private bool m_isPdfEditSuccess;

		/// <summary>分割後のページを置く場所の位置のコレクション</summary>
		private List<CDtCompositionPlace> m_destinationPagePositionList;

		/// <summary>分割後の作成されるページのインデックスとページのコレクション</summary>
		private List<CDtIndexPagePair> m_destinationPageList;

		/// <summary>分割前のページを置く場所の位置のコレクション</summary>
		private List<CDtCompositionPlace> m_sourcePagePositionList;

		/// <summary>分割前の作成されていたインデックスとページのコレクション</summary>
		private List<CDtIndexPagePair> m_sourcePageList;

		/// <summary>分割前の作成されていた可変領域情報</summary>
		private Dictionary<Int32, IList<String>> m_sourcePageVariableFieldsList;
		#endregion

		#region Constructor

		// コンストラクタ外から使用できないように隠蔽
		private CDtDividePagesEditor() { }

		/// <summary>コンストラクター</summary>
		/// <param name="i_dividePageIndexList">分割するページのコレクション</param>
		/// <param name="i_documentDataAccessObject">ドキュメントデータアクセスオブジェクト</param>
		/// <param name="i_pdfEditIF">PDF操作用のpdfRender</param>
		/// <remarks>このコンストラクタで、ドキュメントの編集はできない。実際に編集を行うには「<see cref="Edit"/>」メソッドを使用する必要がある。</remarks>
		internal CDtDividePagesEditor(IList<Int32> i_dividePageIndexList, IDtDocumentDataAccessObject i_documentDataAccessObject, CDtPdfPageEditIF i_pdfEditIF)
			: base(i_documentDataAccessObject, i_pdfEditIF)
		{
			// The range and contents-page checks run before the null check on i_pdfEditIF, so a
			// bad index list is reported even when the PDF interface is also null.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtDividePagesEditor", "Argument1 = {0}", i_dividePageIndexList);

				if (i_dividePageIndexList == null)
				{
					throw new ArgumentNullException("i_dividePageIndexList");
				}

				// 分割するページの指定が正しいか確認
				CheckPageIndexRange(i_dividePageIndexList);

				// 分割するページが目次でないか確認
				CheckContentsPage(i_dividePageIndexList);

				if (i_pdfEditIF == null)
				{
					throw new ArgumentNullException("i_pdfEditIF");
				}

				// 引数を退避
				m_dividePageIndexList = new List<int>(i_dividePageIndexList);

				// 初期化
				m_isInsert = false;
				// Both flags start false, so RestoreException does nothing if a failure comes
				// before any PDF or document edit.
				m_isPdfEditSuccess = false;

				// The variable-field map stays null until EditDocument creates it.
				m_sourcePageVariableFieldsList = null;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtDividePagesEditor");
			}
		}

		#endregion

		#region Method on CDtEditor

		protected override void InitializeEdit()
		{
			try
			{
				// Sorting matters for EditDocument, whose index shift assumes ascending order. The
				// list is then walked backwards so that RemoveAt never moves an entry not yet
				// visited.
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InitializeEdit");

				// 事前にソートしておく
				m_dividePageIndexList.Sort();

				// 末尾から 0 に向かって順次確認
				for (int idx = m_dividePageIndexList.Count - 1; 0 <= idx; idx--)
				{
					// ページの幅高さから分割できるか判定
					if (!canDividePage(m_dividePageIndexList[idx], PdfEditIF))
					{
						// 分割できないページをリストから除去する
						m_dividePageIndexList.RemoveAt(idx);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InitializeEdit");
			}
		}

		protected override void EditPdf()
		{
			try
			{
				// The flag is set only after DividePages returns, so if DividePages throws, the
				// flag stays false and the PDF-only rollback branch is not taken.
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditPdf");

				// PDF編集
				PdfEditIF.DividePages(m_dividePageIndexList);

				// PDF編集成功
				m_isPdfEditSuccess = true;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EditPdf");
			}
		}

		protected override void EditDocument()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditDocument");

				// The record lists are recreated on each call. Each pass appends one entry to
				// every list in the same order, so entries at the same position describe the same
				// divided page.
				m_destinationPagePositionList = new List<CDtCompositionPlace>();
				m_destinationPageList = new List<CDtIndexPagePair>();
				m_sourcePagePositionList = new List<CDtCompositionPlace>();
				m_sourcePageList = new List<CDtIndexPagePair>();

				m_sourcePageVariableFieldsList = new Dictionary<int, IList<string>>();

				// Each earlier split has inserted one page, so the k-th index in the sorted list
				// has moved down by k. For {2, 5}: the first pass has source 2 and new page 3, and
				// the second has source 5 + 1 = 6 and new page 7.
				int pageCount = m_dividePageIndexList.Count;

				// 先頭から分割ページ着目
				for (int idx = 0; idx < pageCount; idx++)
				{
					// 分割対象のページインデックス(挿入と分割ページ分のインデックスが増加しているので、増加分を考慮する)
					int sourceitemIndex = m_dividePageIndexList[idx] + idx;

					// 挿入後のindex
					int destinationItemIndex = sourceitemIndex + 1;

					CDtCompositionPlace sourceCompositionPlace = DocumentDataAccessObject.GetPositionFromPageIndex(sourceitemIndex);
					// The new page takes the next slot in the same chapter, so its chapter-local
					// index is one past the source's while its document-wide index is
					// sourceitemIndex + 1.
					CDtCompositionPlace destinationCompositionPlace = new CDtCompositionPlace(sourceCompositionPlace.ChapterIndex, sourceCompositionPlace.PageIndex + 1);

					CDtPageComposition sourcePage = DocumentDataAccessObject.GetPage(sourceCompositionPlace);
					// The pair starts with an empty composition and is filled at the end of the
					// pass with the page the document holds after the insert.
					CDtIndexPagePair destinationpageItem = new CDtIndexPagePair(destinationItemIndex, new CDtPageComposition());

					// ページの挿入
					DocumentDataAccessObject.InsertInheritedPage(sourceCompositionPlace, destinationCompositionPlace);

					// This is set after the first insert, so a later failure makes
					// RestoreException undo through the recorded lists instead of only rolling
					// back the PDF.
					m_isInsert = true;

					// 分割前のページの位置を取得
					m_sourcePagePositionList.Add(sourceCompositionPlace);

					// 分割前のページ情報を取得
					m_sourcePageList.Add(new CDtIndexPagePair(sourceitemIndex, sourcePage));

					// 分割後のページの位置を取得
					m_destinationPagePositionList.Add(destinationCompositionPlace);

					// 分割後のページ情報を取得
					m_destinationPageList.Add(destinationpageItem);

					// 分割されたページの用紙サイズ
					Size destinationsPageSize = PdfEditIF.GetPageSizeFixed(destinationItemIndex);

					// 分割対象ページの用紙サイズに分割後のページの用紙サイズを設定する
					DocumentDataAccessObject.UpdatePaperSize(sourceCompositionPlace, destinationsPageSize);
					// The source and the new page both get the size read from the PDF page at the
					// new page's index, so both halves share one paper size.
					DocumentDataAccessObject.UpdatePaperSize(destinationCompositionPlace, destinationsPageSize);

					IList<string> lstVariableField = DocumentDataAccessObject.GetVariableField(sourceitemIndex);

					IList<string> lstTmp = null;
					// A missing variable-field list is stored as an empty one, so the undo map
					// holds a list for every source index. Either way a separate copy is kept,
					// because the document's own fields are cleared next.
					if (lstVariableField == null)
					{
						lstTmp = new List<string>();
					}
					else
					{
						lstTmp = new List<string>(lstVariableField);
					}

					// The key is the shifted source index. With sorted input, index plus pass
					// number grows on every pass, so Add never meets an existing key.
					m_sourcePageVariableFieldsList.Add(sourceitemIndex, lstTmp);

					// 現ドキュメント側の分割元ページの可変領域情報を削除する
					DocumentDataAccessObject.ClearVariableField(sourceitemIndex);

					// 分割後ページの情報を更新
					CDtPageComposition destinationPage = DocumentDataAccessObject.GetPage(destinationCompositionPlace);
					// Fills the placeholder made before the insert with the page now stored at the
					// destination place.
					destinationpageItem.UpdatePageComposition(destinationPage);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EditDocument");
			}
		}

		protected override IDtEditUndoRedoCommand CreateUndoRedoCommand()
		{
			// The command receives the same list and dictionary instances that EditDocument
			// filled, together with both access objects.
			IDtEditUndoRedoCommand command = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateUndoRedoCommand");

				// Undo Redoコマンドを生成
				command = new CDtDividePageUndoRedoCommand(m_sourcePagePositionList, m_sourcePageList, m_sourcePageVariableFieldsList, m_destinationPagePositionList, m_destinationPageList, PdfEditIF, DocumentDataAccessObject);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateUndoRedoCommand", "Return = {0}", command);
			}

			return command;
		}

		protected override CDtChangeEventArgs GetChangeEventArgs()
		{
			CDtChangeEventArgs eventArgs = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetChangeEventArgs");

				// A new CDtChangeIwbEventArgs is returned without any page data attached.
				eventArgs = new CDtChangeIwbEventArgs();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetChangeEventArgs", "Return = {0}", eventArgs);
			}

			return eventArgs;
		}

		/// <summary>エラー発生を通知。ロールバック処理を行う。</summary>
		public override void RestoreException()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RestoreException");

				// ドキュメント編集後の場合はundo
				if (m_isInsert)
				{
					// The undo command is built from whatever the lists hold at the moment of
					// failure, so only pages recorded so far are reverted. This branch wins even
					// when the PDF edit also succeeded, and Rollback is then not called.
					new CDtDividePageUndoRedoCommand(m_sourcePagePositionList, m_sourcePageList, m_sourcePageVariableFieldsList, m_destinationPagePositionList, m_destinationPageList, PdfEditIF, DocumentDataAccessObject).Undo();
					PdfEditIF.DeleteForwardAllBuffer();
				}
				// PDF編集後の場合はPDFのみロールバック
				else if (m_isPdfEditSuccess)
				{
					// Reached only when the PDF was divided but no page had been inserted into the
					// document.
					PdfEditIF.Rollback();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RestoreException");
			}
		}

		#endregion

		#region internal method

		/// <summary>渡されたページが分割できるか</summary>
		/// <param name="i_dividePageIndexList">分割するページのインデックスのコレクション</param>
		/// <param name="i_documentDataAccessObject">文書アクセスオブジェクト</param>
		/// <param name="i_editIF">PDF操作用のインターフェース</param>
		/// <returns>true：分割できる、false：分割できない</returns>
		public static Boolean CanDividePages(IList<Int32> i_dividePageIndexList, IDtDocumentDataAccessObject i_documentDataAccessObject, CDtPdfPageEditIF i_editIF)
		{
			// The result starts false, so an empty index list yields false.
			bool dividepages = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CanDividePage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_dividePageIndexList, i_documentDataAccessObject, i_editIF);

				if (i_documentDataAccessObject == null)
				{
					throw new ArgumentNullException("i_documentDataAccessObject");
				}
				if (i_editIF == null)
				{
					throw new ArgumentNullException("i_editIF");
				}
				if (i_dividePageIndexList == null)
				{
					throw new ArgumentNullException("i_dividePageIndexList");
				}

				// Any contents page forces false and stops the loop, even after an earlier page
				// was divisible. Otherwise the result becomes true at the first divisible page and
				// stays true, and later pages are only tested for being contents pages. With {3,
				// 7}, where 3 is divisible, the result is false if 7 is a contents page and true
				// if 7 is an ordinary small page.
				foreach (int item in i_dividePageIndexList)
				{
					// 目次分割禁止
					if (i_documentDataAccessObject.IsContentsPage(item))
					{
						dividepages = false;
						break;
					}

					if (dividepages == false)
					{
						// 分割できるページか
						dividepages = canDividePage(item, i_editIF);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CanDividePage", "Return = {0}", dividepages);
			}
			return dividepages;
		}

		/// <summary>ページが分割可能かどうか判定</summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <param name="i_editIF">PDF操作用のインターフェース</param>
		/// <returns>true：分割できる、false：分割できない</returns>
		private static Boolean canDividePage(Int32 i_pageIndex, CDtPdfPageEditIF i_editIF)
		{
			bool flg = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".canDividePage", "Argument1 = {0}", i_pageIndex);

				if (i_editIF == null)
				{
					throw new ArgumentNullException("i_editIF");
				}
				// ページ数が0の場合は通常ありえない
				Int32 pageCount = i_editIF.GetPageCount();

				// Valid indexes run from 0 to pageCount - 1. Anything else throws
				// ArgumentException, which the catch below logs and rethrows.
				if (i_pageIndex < 0 || pageCount <= i_pageIndex)
				{
					throw new ArgumentException("ページが存在しない", "i_pageIndex");
				}

				Size pageSize = i_editIF.GetPageSizeFixed(i_pageIndex);

				// ページサイズ取得
				int width = pageSize.Width;
				int height = pageSize.Height;

				// 縦横判定
				if (height < width)
				{
					// 短辺を幅、長辺を高さとする
					width = pageSize.Height;
					height = pageSize.Width;
				}

				// After the swap, width is the short side and height the long side, so portrait
				// and landscape are judged alike. A page of 27066368 by 18022400 becomes width
				// 18022400 and height 27066368, and it passes because both limits are inclusive.
				if (width >= CAN_DIVIDE_PAGE_WIDTH
					&& height >= CAN_DIVIDE_PAGE_HEIGHT)
				{
					flg = true;
				}
			}
			catch (System.Exception err)
			{
				// The exception is logged and rethrown unchanged, so callers still receive the
				// original exception.
				CDtDefines.LOGGER.LogErrorException(err);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".canDividePage", "Return = {0}", flg);
			}
			return flg;
		}

		#endregion
	}
}
