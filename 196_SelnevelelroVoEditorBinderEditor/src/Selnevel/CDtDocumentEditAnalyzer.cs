/*
 * Works out which binder items (the document, chapters or pages) should be selected again after an
 * edit command, a synchronised import or an undo/redo has changed the document. Each of the three
 * entry methods checks its arguments and takes the page change list from the event arguments. It
 * takes the chapter change list only when those arguments are CDtChangeIwbEventArgs, then picks a
 * strategy by command kind. The strategies turn change settings into CDtChangedData records with
 * DtChangeKinds flags. They then collect the new indexes of matching changes, remap the old
 * selection through the changes, strip deleted indexes from it, or clamp an index against counts
 * from the cache manager. A null result means nothing is reselected, and no state is kept between
 * calls.
 */
using System.Linq;

namespace Selnevel
{
	namespace elroVo
	{
		namespace Editor.Binder.Editor.ViewModel
		{
			using System;
			using System.Collections.Generic;
			using Selnevel.elroVo.DocumentModel.Common;
            using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;
            using CDtDefines = Selnevel.elroVo.Editor.Binder.Editor.CDtDefines;

			/// <summary>
			/// バインダー編集結果解析担当クラス
			/// </summary>
			internal static class CDtDocumentEditAnalyzer
			{
				/// <summary>
				/// Prefix for the function names written to the log, so every start and end entry
				/// of this class can be matched up.
				/// </summary>
				private const string LOG_CLASS_NAME = "CDtDocumentEditAnalyzer";
				#region <<定数,列挙型定義>>

				/// <summary>
				/// インデックスの探索オプション
				/// </summary>
				private enum DtIndexSearchOption
				{
					/// <summary>
					/// 指定なし
					/// </summary>
					None,
					/// <summary>
					/// 最小値
					/// </summary>
					Min,
					/// <summary>
					/// 最大値
					/// </summary>
					Max,
					/// <summary>
					/// 先頭
					/// </summary>
					First,
					/// <summary>
					/// 末尾
					/// </summary>
					Last
				}

				#endregion

				#region <<フィールド定義>>
				#endregion

				#region <<プロパティ定義>>
				#endregion

				#region <<コンストラクタ, デストラクタ, ファイナライザ定義>>
				#endregion

				#region <<パブリックメソッド定義>>
				#endregion

				#region <<制限付きパブリックメソッド定義>>

				/// <summary>
				/// 再選択情報作成
				/// </summary>
				/// <param name="i_selectionSet">選択情報</param>
				/// <param name="i_cacheDataManager">キャッシュ管理クラス</param>
				/// <param name="i_editCommandKind">編集コマンド種別</param>
				/// <param name="i_changeEventArgs">編集イベント引数</param>
				/// <returns>再選択情報</returns>
				internal static CDtSelectionSet GetReselectionData(CDtSelectionCompositionSet i_selectionSet, CDtBinderCacheDataManager i_cacheDataManager, DtBinderEditCommandKind i_editCommandKind
																			, CDtChangeEventArgs i_changeEventArgs)
				{
					// Starts as null so the finally block logs a null return if an argument check
					// throws. It also stays null for commands that pick no reselection, such as
					// RenameChapter, and for unknown command kinds.
					CDtSelectionSet returnSelectionData = null;
					try
					{
						// The start entry is written before the null checks, so even a call that
						// throws ArgumentNullException leaves a matching start and end pair in the
						// log.
						CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetReselectionData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_selectionSet, i_cacheDataManager, i_editCommandKind, i_changeEventArgs);
						// The command kind is an enum and is not checked; only the three reference
						// arguments are. The exception passes through the finally block, which
						// still logs a null return.
						if (null == i_selectionSet)
						{
							throw new ArgumentNullException("i_selectionSet");
						}
						else if (null == i_cacheDataManager)
						{
							throw new ArgumentNullException("i_cacheDataManager");
						}
						else if (null == i_changeEventArgs)
						{
							throw new ArgumentNullException("i_changeEventArgs");
						}

						//ここから、編集完了後のイベント引数を元に再選択情報を作成
						IList<CDtPageChangeSettings> pageChangeList = i_changeEventArgs.PageSettingsList;
						// Stays null unless the event arguments are CDtChangeIwbEventArgs. The
						// helpers that take both lists then fall back to page-based selection,
						// because they only use chapters when the chapter list is non-null and
						// non-empty.
						IList<CDtChapterChangeSettings> chapterChangeList = null;
						CDtChangeIwbEventArgs changeIwbEventArgs = i_changeEventArgs as CDtChangeIwbEventArgs;
						if (null != changeIwbEventArgs)
						{
							chapterChangeList = changeIwbEventArgs.ChapterSettingsList;
						}
						
						// Each case picks a strategy for the command that was just run; commands
						// without a case keep the null result.
						switch (i_editCommandKind)
						{
							case DtBinderEditCommandKind.InsertBlankPage:
								//差込みは、選択対象が増えるので、差込み位置から再選択すればよい
								returnSelectionData = createPageSelectionData(pageChangeList, DtChangeKinds.Add, DtIndexSearchOption.First);
								break;
							case DtBinderEditCommandKind.MergeObjectLayout:
                                // Remaps the current selection through the change lists, then uses
                                // the smallest remapped index as the range start. For example,
                                // indexes remapped to 7, 4 and 9 give a range start of 4.
                                returnSelectionData = createUpdatedSelectionData(i_selectionSet.ItemType, i_selectionSet.Indexes, DtIndexSearchOption.Min, chapterChangeList, pageChangeList);
								break;
							// The target kinds are Add together with Move, so entries of either
							// kind are collected. If chapter changes exist they win, and the range
							// start is the last matching entry in event order.
							case DtBinderEditCommandKind.MoveDragDrop:
								//DnDのみで考えると、選択アイテムは変更されないが(DnD時に選択アイテムを入れ替えている)、
								//「引き抜き」→「差し込み」を考慮してチャプター+ページで判定する
								//チャプターが差し込まれている場合は、最後の差し込み位置を選択対象とする
								//ページのみの差し込みの場合は、最後の差し込み位置を含む子チャプターを選択対象とする
								returnSelectionData = createSelectionData(chapterChangeList, pageChangeList, DtChangeKinds.Add | DtChangeKinds.Move, DtIndexSearchOption.Last);
								break;
							// Only Add entries are collected here, with the last one in event
							// order as the range start.
							case DtBinderEditCommandKind.CopyDragDrop:
								//チャプターが差し込まれている場合は、最後の差し込み位置を選択対象とする
								//ページのみの差し込みの場合は、最後の差し込み位置を含む子チャプターを選択対象とする
								returnSelectionData = createSelectionData(chapterChangeList, pageChangeList, DtChangeKinds.Add, DtIndexSearchOption.Last);
								break;
							case DtBinderEditCommandKind.Delete:
							case DtBinderEditCommandKind.Cut:	//カットは、再選択を待たずに削除されているので、切り取り後と同じになる
								// With an empty selection nothing is reselected and the result
								// stays null.
								if (0 < i_selectionSet.Indexes.Count)
								{
									//削除前にページのキャッシュデータは失われているので、選択したアイテム情報は使えない
									//選択したアイテム内から最小のインデックスのアイテムを対象として
									//削除対象アイテムと同種のアイテムで一番近いアイテムを探して再選択する
									int minIndex = int.MaxValue;
									// The loop uses <= so that, on a tie, the place of the later
									// duplicate wins. For indexes 5, 2, 2 the minimum is 2 and
									// minPos is CompositionPlaces[2]. CompositionPlaces is read at
									// the same position as Indexes, so the two lists must be
									// parallel and of equal length.
									CDtCompositionPlace minPos = null;
									for (int i = 0; i < i_selectionSet.Indexes.Count; i++)
									{
										int index = i_selectionSet.Indexes[i];
										if (index <= minIndex)
										{
											minIndex = index;
											minPos = i_selectionSet.CompositionPlaces[i];
										}
									}
									// Builds a one-item selection of the same type near the
									// smallest deleted index, clamped against the counts now held
									// in the cache.
									returnSelectionData = createRoundedSelectionData(i_selectionSet.ItemType, minIndex, minPos, i_cacheDataManager);
								}
								break;
							// Rotation keeps the item positions, so the previous type, indexes and
							// range start are copied into a new selection set.
							case DtBinderEditCommandKind.Rotate:
								//回転は、変更前の選択がそのまま適応される
								returnSelectionData = createSelectionData(i_selectionSet.ItemType, i_selectionSet.Indexes, i_selectionSet.RangeStartItem);
								break;
							// Same strategy as CopyDragDrop: only added items are collected, and
							// the last one in event order becomes the range start.
							case DtBinderEditCommandKind.Paste:
								//ドロップ箇所以降を再選択する
								returnSelectionData = createSelectionData(chapterChangeList, pageChangeList, DtChangeKinds.Add, DtIndexSearchOption.Last);
								break;
							case DtBinderEditCommandKind.Divide:
								// Only Document, Chapter and Page are handled; any other item type
								// leaves the result null.
								switch (i_selectionSet.ItemType)
								{
									case DtItemType.Document:
									case DtItemType.Chapter:
										//文書、チャプターの場合は、変更前の選択をそのまま再選択
                                        returnSelectionData = createSelectionData(i_selectionSet.ItemType, i_selectionSet.Indexes, i_selectionSet.RangeStartItem);
										break;
									case DtItemType.Page:
										//ベース座標が変更されているので、変更後のインデックスを取得する
                                        returnSelectionData = createUpdatedSelectionData(i_selectionSet.ItemType, i_selectionSet.Indexes, i_selectionSet.RangeStartItem, chapterChangeList, pageChangeList);
										break;
									default:
										break;
								}
								break;
							// Selects the single chapter that holds the first changed page, using
							// the new page index and the cache's position lookup.
							case DtBinderEditCommandKind.UpdateContents:
								//更新では、変更される親チャプターを再選択し、ページが含まれるチャプター配下を表示する
								//このため、チャプターキャッシュ情報を使用して、最初のページ位置からチャプターを作成する
								CDtPageChangeSettings firstPageChange = pageChangeList.FirstOrDefault();
								// An empty page change list gives null from FirstOrDefault, and
								// then nothing is reselected.
								if (null != firstPageChange)
								{
									// The cache must already reflect the edit, because the new
									// page index is looked up in it.
									CDtCompositionPlace position = i_cacheDataManager.GetPositionFromPageIndex(firstPageChange.NewPageIndex);
									// A null position means the cache cannot place the page, so
									// the result stays null.
									if (null != position)
									{
										// Builds a one-chapter selection whose range start is that
										// same chapter.
										returnSelectionData = createSelectionData(DtItemType.Chapter, new List<int> { position.ChapterIndex }, new CDtItemTypeIndexPair(DtItemType.Chapter, position.ChapterIndex));
									}
								}
								break;
							case DtBinderEditCommandKind.DivideChapter:
								//再選択はページと同じ
                                returnSelectionData = createUpdatedSelectionData(i_selectionSet.ItemType, i_selectionSet.Indexes, i_selectionSet.RangeStartItem, chapterChangeList, pageChangeList);
								break;
							case DtBinderEditCommandKind.CreateNewChapter:
								//チャプターの差込みは、挿入位置を選択する
								returnSelectionData = createChapterSelectionData(chapterChangeList, DtChangeKinds.Add, DtIndexSearchOption.First);
								break;
							case DtBinderEditCommandKind.RenameChapter:
								//エントリーのみの変更では選択を行わない
								break;
							default:
								break;
						}
					}
					finally
					{
						// Runs on both normal and exceptional exit, so the end entry is always
						// paired with the start entry.
						CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetReselectionData", "Return = {0}", returnSelectionData);
					}
					return returnSelectionData;
				}

				/// <summary>
				/// 同期取込み後の再選択処理
				/// </summary>
				/// <param name="i_previousSelectionSet">変更前の選択情報</param>
				/// <param name="i_cacheDataManager">キャッシュ管理クラス</param>
				/// <param name="i_changeEventArgs">編集イベント引数</param>
				/// <returns>再選択情報</returns>
				internal static CDtSelectionSet GetSyncImportReselectionData(CDtSelectionSet i_previousSelectionSet, CDtBinderCacheDataManager i_cacheDataManager, CDtChangeEventArgs i_changeEventArgs)
				{
					// Stays null for any import mode other than INSERT and when the page change
					// list is null.
					CDtSelectionSet returnSelectionData = null;
					try
					{
						CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetSyncImportReselectionData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_previousSelectionSet, i_cacheDataManager, i_changeEventArgs);
						// Same argument checks as the other entry points; the exception passes
						// through finally, which logs a null return.
						if (null == i_previousSelectionSet)
						{
							throw new ArgumentNullException("i_previousSelectionSet");
						}
						else if (null == i_cacheDataManager)
						{
							throw new ArgumentNullException("i_cacheDataManager");
						}
						else if (null == i_changeEventArgs)
						{
							throw new ArgumentNullException("i_changeEventArgs");
						}
                        
						// Only insertion imports produce a reselection; every other mode returns
						// null.
						if (i_changeEventArgs.ImportMode.Equals(DtImportMode.INSERT))
						{
							//同期取り込みを再選択する
							//取込み時点では取り込んだページの判定は出来ないので、まとめて再処理する
							IList<CDtPageChangeSettings> ltPageChangeSettings = i_changeEventArgs.PageSettingsList;
							// Without a page change list there is nothing to remap from, so
							// nothing is reselected.
							if (null != ltPageChangeSettings)
							{
								// Chapter change settings are built here from the added pages,
								// because the import event does not supply its own.
								// ltNewChapterIndex holds the chapter indexes already recorded, so
								// each chapter is added once.
								List<CDtChapterChangeSettings> ltChapterChangeSettings = new List<CDtChapterChangeSettings>();
								List<int> ltNewChapterIndex = new List<int>();
								foreach (CDtPageChangeSettings pageChangeSetting in ltPageChangeSettings)
								{
									CDtCompositionPlace pos = null;
									//再選択では表示されているチャプターを更新するだけなので、ページのキャッシュは取らなくても状態を変更できる
									if (pageChangeSetting.Kind.Equals(CDtPageChangeSettings.DtKind.Add))
									{
										//NewPageIndexを使って、新規追加ページのチャプターを調べる
										pos = i_cacheDataManager.GetPositionFromPageIndex(pageChangeSetting.NewPageIndex);
									}
									// Pages whose position is null or invalid are skipped, and so
									// are pages in a chapter already recorded. Only Add page
									// entries produce a position, since pos stays null for every
									// other kind. For example, added pages in chapters 2, 2 and 4
									// give two settings, one for chapter 2 and one for chapter 4.
									if ((null != pos) && !pos.IsInvalid && !ltNewChapterIndex.Contains(pos.ChapterIndex))
									{
										//おおざっぱ取り込みなので、追加ならキャッシュないのチャプター数の最後に挿入
										CDtChapterChangeSettings chapterChangeSettings = new CDtChapterChangeSettings();
										chapterChangeSettings.Kind = CDtChapterChangeSettings.DtKind.Add;
										chapterChangeSettings.NewChapterIndex = pos.ChapterIndex;
										// -1 marks that the chapter did not exist before the
										// import; convertToIndexAfterEdit reads only NewIndex for
										// Add entries.
										chapterChangeSettings.OldChapterIndex = -1;
										ltChapterChangeSettings.Add(chapterChangeSettings);
										ltNewChapterIndex.Add(pos.ChapterIndex);
									}
								}
								// Remaps the previous selection. A Chapter selection uses the
								// built Add entries, sorted by new index: a chapter at old index
								// 3, with adds at 2 and 4, becomes 4 after the first add and 5
								// after the second. A Page selection uses the page changes as
								// given.
								returnSelectionData = createUpdatedSelectionData(i_previousSelectionSet.ItemType, i_previousSelectionSet.Indexes, i_previousSelectionSet.RangeStartItem, ltChapterChangeSettings, ltPageChangeSettings);
							}
						}
					}
					finally
					{
						CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetSyncImportReselectionData", "Return = {0}", returnSelectionData);
					}
					return returnSelectionData;
				}

				/// <summary>
				/// Undo/Redo後の再選択処理
				/// </summary>
				/// <param name="i_previousSelectionSet">変更前の選択情報</param>
				/// <param name="i_cacheDataManager">キャッシュ管理クラス</param>
				/// <param name="i_commandKind">実行されたコマンド</param>
				/// <param name="i_changeEventArgs">編集イベント引数</param>
				/// <returns>再選択情報</returns>
				internal static CDtSelectionSet GetUndoRedoReselectionData(CDtSelectionSet i_previousSelectionSet, CDtBinderCacheDataManager i_cacheDataManager, 
																					DtBinderEditCommandKind i_commandKind, CDtChangeEventArgs i_changeEventArgs)
				{
					// Stays null for commands not listed below and when argument checking throws.
					CDtSelectionSet returnSelectionData = null;
					try
					{
						CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetUndoRedoReselectionData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_previousSelectionSet, i_cacheDataManager, i_commandKind, i_changeEventArgs);
						// Same argument checks as GetReselectionData, with the same logging on
						// failure.
						if (null == i_previousSelectionSet)
						{
							throw new ArgumentNullException("i_previousSelectionSet");
						}
						else if (null == i_cacheDataManager)
						{
							throw new ArgumentNullException("i_cacheDataManager");
						}
						else if (null == i_changeEventArgs)
						{
							throw new ArgumentNullException("i_changeEventArgs");
						}

						//ここから、編集完了後のイベント引数を元に再選択情報を作成
						IList<CDtPageChangeSettings> pageChangeList = i_changeEventArgs.PageSettingsList;
						// Filled only for CDtChangeIwbEventArgs; otherwise the chapter-first
						// helpers fall through to the page list.
						IList<CDtChapterChangeSettings> chapterChangeList = null;
						CDtChangeIwbEventArgs changeIwbEventArgs = i_changeEventArgs as CDtChangeIwbEventArgs;
						if (null != changeIwbEventArgs)
						{
							chapterChangeList = changeIwbEventArgs.ChapterSettingsList;
						}

						// Where a command can be undone or redone, isUndoChangeData looks at the
						// first change entries to tell which direction happened. The branch then
						// picks either the deletion path or the path that collects added items.
						switch (i_commandKind)
						{
							case DtBinderEditCommandKind.InsertBlankPage:
								// For a blank-page insert this is true when the first page change
								// is a Delete, meaning the inserted page was taken out again.
								if (isUndoChangeData(i_commandKind, chapterChangeList, pageChangeList))
								{
									//削除のUndo/Redo時は、変更前のページ選択位置から最寄りのページを探して再選択する
									returnSelectionData = createUndoRedoSelectionDataOfDeletion(i_previousSelectionSet, chapterChangeList, pageChangeList, i_cacheDataManager);
								}
								else
								{
									//差込みは、選択対象が増えるので、差込み位置から再選択すればよい
									returnSelectionData = createPageSelectionData(pageChangeList, DtChangeKinds.Add, DtIndexSearchOption.First);
								}
								break;
							case DtBinderEditCommandKind.MergeObjectLayout:
                                // Collects the pages that were added or updated and uses the
                                // smallest new index as the range start.
                                returnSelectionData = createPageSelectionData(pageChangeList, DtChangeKinds.Add | DtChangeKinds.Update, DtIndexSearchOption.Min);
								break;
							case DtBinderEditCommandKind.Delete:
							case DtBinderEditCommandKind.Cut:
								// For Delete and Cut this is true when the first chapter change,
								// or else the first page change, is an Add, meaning the deleted
								// items came back.
								if (isUndoChangeData(i_commandKind, chapterChangeList, pageChangeList))
								{
									//削除もUndo関係は、編集前の位置まで戻せばよい
									//不定値の場合は変更後のインデックスで選択して、末尾で再判定を行う
									returnSelectionData = createSelectionData(chapterChangeList, pageChangeList, DtChangeKinds.Add, DtIndexSearchOption.Max);
								}
								else
								{
									//削除のUndo/Redo時は、変更前のページn選択位置から最寄りのページを探して再選択する
									returnSelectionData = createUndoRedoSelectionDataOfDeletion(i_previousSelectionSet, chapterChangeList, pageChangeList, i_cacheDataManager);
								}
								break;
							// Collects the updated pages and uses the largest new index as the
							// range start.
							case DtBinderEditCommandKind.Rotate:
							// Image correction shares the rotation strategy, since both report
							// their pages as Update entries.
							case DtBinderEditCommandKind.ImageCorrect:
								//回転は変更前に戻す
								returnSelectionData = createPageSelectionData(pageChangeList, DtChangeKinds.Update, DtIndexSearchOption.Max);
								break;
							case DtBinderEditCommandKind.Paste:
							case DtBinderEditCommandKind.CopyDragDrop:
								// For paste and copy this is true when the first chapter change,
								// or else the first page change, is a Delete, meaning the pasted
								// items were taken out again.
								if (isUndoChangeData(i_commandKind, chapterChangeList, pageChangeList))
								{
									//貼り付けのUndo/Redo時は、リドゥはそのまま変更前に戻すUndo関係が強いので削除と同じになる
									returnSelectionData = createUndoRedoSelectionDataOfDeletion(i_previousSelectionSet, chapterChangeList, pageChangeList, i_cacheDataManager);
								}
								else
								{
									//不定値の場合は変更後のインデックスで選択して、末尾で再判定を行う
									returnSelectionData = createSelectionData(chapterChangeList, pageChangeList, DtChangeKinds.Add, DtIndexSearchOption.Max);
								}
								break;
							// Collects updated pages, with the largest new index as the range
							// start; the divide check in isUndoChangeData is not consulted here.
							case DtBinderEditCommandKind.Divide:
								//分割は、追加されたベース座標以降が再選択される
								returnSelectionData = createPageSelectionData(pageChangeList, DtChangeKinds.Update, DtIndexSearchOption.Max);
								break;
							case DtBinderEditCommandKind.UpdateContents:
								// Chapter changes decide the branch when there are any. With none,
								// the same chapter-of-first-page rule as GetReselectionData is
								// used.
								if (null != chapterChangeList && 0 < chapterChangeList.Count)
								{
									// True when the first chapter change is a Delete. The deleted
									// chapters are then removed from the previous selection, and
									// the rest are shifted.
									if (isUndoChangeData(i_commandKind, chapterChangeList, pageChangeList))
									{
										//削除系のUndo/Redo時は、変更前の選択から削除分を除いて再選択する
										returnSelectionData = createUndoRedoSelectionDataOfDeletion(i_previousSelectionSet, chapterChangeList, pageChangeList, i_cacheDataManager);
									}
									else
									{
										//追加の場合は、挿入位置のチャプターを選択する
										returnSelectionData = createChapterSelectionData(chapterChangeList, DtChangeKinds.Add, DtIndexSearchOption.First);
									}
								}
								else
								{
									//更新では、変更される親チャプターを再選択し、ページが含まれるチャプター配下を表示する
									//このため、チャプターキャッシュ情報を使用して、最初のページ位置からチャプターを作成する
									CDtPageChangeSettings firstPageChange = pageChangeList.FirstOrDefault();
									// An empty page list gives null from FirstOrDefault, and
									// nothing is reselected.
									if (null != firstPageChange)
									{
										// Reads the chapter of the first changed page from the
										// cache at its new page index.
										CDtCompositionPlace position = i_cacheDataManager.GetPositionFromPageIndex(firstPageChange.NewPageIndex);
										if (null != position)
										{
											// One-chapter selection whose range start is the same
											// chapter.
											returnSelectionData = createSelectionData(DtItemType.Chapter, new List<int> { position.ChapterIndex }, new CDtItemTypeIndexPair(DtItemType.Chapter, position.ChapterIndex));
										}
									}
								}
								break;
							case DtBinderEditCommandKind.CreateNewChapter:
							case DtBinderEditCommandKind.DivideChapter:
								// True when the first chapter change is a Delete; otherwise the
								// first chapter that was added is selected.
								if (isUndoChangeData(i_commandKind, chapterChangeList, pageChangeList))
								{
									//削除もUndo関係は、編集前の位置まで戻せばよい
									returnSelectionData = createUndoRedoSelectionDataOfDeletion(i_previousSelectionSet, chapterChangeList, pageChangeList, i_cacheDataManager);
								}
								else
								{
									//Undo/Reodoで追加する場合は共通処理になる
									returnSelectionData = createChapterSelectionData(chapterChangeList, DtChangeKinds.Add, DtIndexSearchOption.First);
								}
								break;
							case DtBinderEditCommandKind.RenameChapter:
								//チャプタ名変更の場合、変更前のチャプタを選択する
								returnSelectionData = createChapterSelectionData(chapterChangeList, DtChangeKinds.Update, DtIndexSearchOption.First);
								break;
							case DtBinderEditCommandKind.MoveDragDrop:
								//DnDのみで考えると、選択アイテムは変更されないが(DnD時に選択アイテムを入れ替えている)、
								//「引き抜き」→「差し込み」を考慮してチャプター+ページで判定する
								returnSelectionData = createSelectionData(chapterChangeList, pageChangeList, DtChangeKinds.Move, DtIndexSearchOption.Max);
								break;
							default:
								//特に再選択しないコマンド(背景の変更など)のために、これ以外は何もしない
								break;
						}
					}
					finally
					{
						// Written on every exit, so the log always pairs start and end.
						CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetUndoRedoReselectionData", "Return = {0}", returnSelectionData);
					}
					return returnSelectionData;
				}

				#endregion

				#region <<内部メソッド定義>>

				/// <summary>
				/// 選択情報を作成する
				/// </summary>
				/// <param name="i_selectedItemType">アイテムタイプ(文書、章、ページ、レイヤ)</param>
				/// <param name="i_selectedIndexList">値の詰められたインデックスのリスト</param>
				/// <param name="i_rangeStartItem">シフトを含む選択時の起点アイテム</param>
				/// <returns>作成された選択情報</returns>
				private static CDtSelectionSet createSelectionData(DtItemType i_selectedItemType, IList<int> i_selectedIndexList, CDtItemTypeIndexPair i_rangeStartItem)
				{
					// Stays null for item types other than Document, Chapter and Page.
					CDtSelectionSet returnSelectionData = null;
					try
					{
						// Logged as a local function to keep internal helpers apart from the entry
						// points in the log.
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createSelectionData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_selectedItemType, i_selectedIndexList, i_rangeStartItem);
						// Only the three listed types give a selection; any other type returns
						// null.
						switch (i_selectedItemType)
						{
							case DtItemType.Document:
							case DtItemType.Chapter:
							case DtItemType.Page:
								// A new index list and a new range start object are built from the
								// inputs, so later changes to the result do not reach the previous
								// selection.
								returnSelectionData = new CDtSelectionSet(i_selectedItemType, new List<int>(i_selectedIndexList), new CDtItemTypeIndexPair(i_rangeStartItem));
								break;
							default:
								break;
						}
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createSelectionData", "Return = {0}", returnSelectionData);
					}
					return returnSelectionData;
				}

				/// <summary>
				/// 選択情報を作成する
				/// </summary>
				/// <param name="i_selectedItemType">アイテムタイプ(文書、章、ページ、レイヤ)</param>
				/// <param name="i_selectedIndexList">値の詰められたインデックスのリスト</param>
				/// <param name="i_rangeStartItem">シフトを含む選択時の起点アイテム</param>
				/// <param name="i_chapterChangeSettings">チャプター更新イベント引数</param>
				/// <param name="i_pageChangeSettings">ページ更新イベント引数</param>
				/// <returns>作成された選択情報</returns>
                private static CDtSelectionSet createUpdatedSelectionData(DtItemType i_selectedItemType, IList<int> i_selectedIndexList, CDtItemTypeIndexPair i_rangeStartItem, 
																							 IList<CDtChapterChangeSettings> i_chapterChangeSettings, IList<CDtPageChangeSettings> i_pageChangeSettings)
				{
					// Stays null when the item type falls to the default case of the switch.
					CDtSelectionSet returnSelectionData = null;
					try
					{
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createUpdatedSelectionData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_selectedItemType, i_selectedIndexList, i_rangeStartItem, i_chapterChangeSettings, i_pageChangeSettings);
						// Records whether the switch already settled the result. When it did not
						// (a null change list for the selected type, or a Document selection), the
						// previous selection is copied unchanged below. Other item types set it to
						// true and so leave the result null.
						bool isExecuted = false;
						switch (i_selectedItemType)
						{
							// A Chapter selection is remapped only through the chapter changes;
							// page changes are ignored here.
							case DtItemType.Chapter:
								if (null != i_chapterChangeSettings)
								{
									//選択中のアイテム種別のイベント引数を使って、選択状態を更新
									IList<CDtChangedData> sortedChangeListData = convertToSortedList(i_chapterChangeSettings);
                                    // Indexes of deleted items drop out of the selection, and the
                                    // range start becomes null if its item was deleted.
                                    returnSelectionData = convertToSelectionSet(i_selectedItemType, i_selectedIndexList, i_rangeStartItem, sortedChangeListData);
									isExecuted = true;
								}
								break;
							// A Page selection is remapped only through the page changes.
							case DtItemType.Page:
								if (null != i_pageChangeSettings)
								{
									//選択中のアイテム種別のイベント引数を使って、選択状態を更新
									IList<CDtChangedData> sortedChangeListData = convertToSortedList(i_pageChangeSettings);
                                    returnSelectionData = convertToSelectionSet(i_selectedItemType, i_selectedIndexList, i_rangeStartItem, sortedChangeListData);
									isExecuted = true;
								}
								break;
							// A Document selection has nothing to remap and is copied below.
							case DtItemType.Document:
								break;
							default:
								isExecuted = true;
								break;
						}
						// Runs for Document and for a Chapter or Page selection whose change list
						// is null, so the previous selection survives unchanged.
						if (false == isExecuted)
						{
                            returnSelectionData = createSelectionData(i_selectedItemType, i_selectedIndexList, i_rangeStartItem);
						}
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createUpdatedSelectionData", "Return = {0}", returnSelectionData);
					}
					return returnSelectionData;
				}

                /// <summary>
                /// 選択情報を作成する
                /// </summary>
                /// <param name="i_selectedItemType">アイテムタイプ(文書、章、ページ、レイヤ)</param>
                /// <param name="i_selectedIndexList">値の詰められたインデックスのリスト</param>
                /// <param name="i_rangeStartItemOption">選択開始アイテムのインデックスの探索オプション</param>
                /// <param name="i_chapterChangeSettings">チャプター更新イベント引数</param>
                /// <param name="i_pageChangeSettings">ページ更新イベント引数</param>
                /// <returns>作成された選択情報</returns>
                private static CDtSelectionSet createUpdatedSelectionData(DtItemType i_selectedItemType, IList<int> i_selectedIndexList, DtIndexSearchOption i_rangeStartItemOption,
                                                                                              IList<CDtChapterChangeSettings> i_chapterChangeSettings, IList<CDtPageChangeSettings> i_pageChangeSettings)
                {
                    // Stays null when the remapping overload gives no selection.
                    CDtSelectionSet returnSelectionData = null;
                    try
                    {
                        CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createUpdatedSelectionData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_selectedItemType, i_selectedIndexList, i_rangeStartItemOption, i_chapterChangeSettings, i_pageChangeSettings);
                        // Passes a null range start so the remapped selection starts without one,
                        // and the range start is chosen below from the remapped indexes. The cast
                        // makes the overload that takes a CDtItemTypeIndexPair the one called.
                        returnSelectionData = createUpdatedSelectionData(i_selectedItemType, i_selectedIndexList, (CDtItemTypeIndexPair)null, i_chapterChangeSettings, i_pageChangeSettings);
                        // A null here, for example from an unsupported item type, is returned
                        // unchanged.
                        if (null != returnSelectionData)
                        {
                            int rangeStartIndex = -1;
                            // An empty remapped list, where every selected item was deleted,
                            // leaves the index at -1 and keeps the selection as remapped.
                            if ((null != returnSelectionData.Indexes) && (0 < returnSelectionData.Indexes.Count))
                            {
                                // Applies the search option to the remapped indexes. With Min and
                                // indexes 7, 4, 9 the range start is 4.
                                rangeStartIndex = searchRangeStartIndex(returnSelectionData.Indexes, i_rangeStartItemOption);
                            }
                            // A negative value, from an empty list or the None option, keeps the
                            // selection without a new range start.
                            if (0 <= rangeStartIndex)
                            {
                                CDtItemTypeIndexPair rangeStartItem = new CDtItemTypeIndexPair(returnSelectionData.ItemType, rangeStartIndex);
                                // The new set reuses the same Indexes list object; only the range
                                // start is replaced.
                                returnSelectionData = new CDtSelectionSet(returnSelectionData.ItemType, returnSelectionData.Indexes, rangeStartItem);
                            }
                        }
                    }
                    finally
                    {
                        CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createUpdatedSelectionData", "Return = {0}", returnSelectionData);
                    }
                    return returnSelectionData;
                }

				/// <summary>
				/// 不定値になった場合でも最適な選択情報を作成する
				/// </summary>
				/// <param name="i_selectedItemType">アイテムタイプ(文書、章、ページ、レイヤ)</param>
				/// <param name="i_selectedItemIndex">アイテムのインデックス値</param>
				/// <param name="i_selectedItemPosition">アイテムの座標(章、ページ、レイヤの場合のみ)</param>
				/// <param name="i_cacheDataManager">キャッシュ管理クラス</param>
				/// <returns>作成された選択情報</returns>
				private static CDtSelectionSet createRoundedSelectionData(DtItemType i_selectedItemType, int i_selectedItemIndex, CDtCompositionPlace i_selectedItemPosition, CDtBinderCacheDataManager i_cacheDataManager)
				{
					// Stays null for unsupported types, for a Document index other than 0, and for
					// a Page with no usable position.
					CDtSelectionSet returnSelectionData = null;
					try
					{
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createRoundedSelectionData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_selectedItemType, i_selectedItemIndex, i_selectedItemPosition, i_cacheDataManager);
						// When set, a one-item selection is built at the end from roundedIndex.
						// Each branch that can give a selection sets it, even when the index is
						// already in range.
						bool isInvalid = false;
						// Starts as the given index; only an out-of-range chapter or page index is
						// replaced with a clamped value.
						int roundedIndex = i_selectedItemIndex;
						switch (i_selectedItemType)
						{
							case DtItemType.Document:
								// Only document index 0 can be selected; any other index leaves
								// the result null.
								if (0 == i_selectedItemIndex)
								{
									isInvalid = true;
								}
								break;
							case DtItemType.Chapter:
								// The chapter count is read from the cache after the edit, so the
								// index is clamped against the document as it is now.
								int chapterCount = i_cacheDataManager.GetChapterCount();
								if (0 == chapterCount)
								{
									// With no chapters left, falls back to selecting the document
									// at index 0. Setting isInvalid too is harmless, because the
									// check below only builds a set when none exists yet.
									returnSelectionData = createRoundedSelectionData(DtItemType.Document, 0, null, i_cacheDataManager);
									isInvalid = true;
								}
								else if (chapterCount <= i_selectedItemIndex)
								{
									// An index past the end is clamped to the last chapter; for
									// example, 5 chapters and index 7 give index 4.
									roundedIndex = chapterCount - 1;
									isInvalid = true;
								}
								else
								{
									// An index still in range is kept as is and still gets a
									// selection.
									isInvalid = true;
								}
								break;
							case DtItemType.Page:
								// A page is placed by its composition position, so without a valid
								// position nothing is reselected.
								if ((null != i_selectedItemPosition) && (false == i_selectedItemPosition.IsInvalid))
								{
									// The page count is read for the chapter that held the
									// selected page.
									int pageCount = i_cacheDataManager.GetChapterPageCount(i_selectedItemPosition.ChapterIndex);
									if (0 == pageCount)
									{
										// When that chapter now has no pages, the chapter itself
										// is selected through the Chapter branch, which also
										// clamps the chapter index.
										returnSelectionData = createRoundedSelectionData(DtItemType.Chapter, i_selectedItemPosition.ChapterIndex, null, i_cacheDataManager);
										isInvalid = true;
									}
									else if (pageCount <= i_selectedItemPosition.PageIndex)
									{
										// PageIndex is compared with the chapter's page count, so
										// it counts within the chapter. The rounded value is
										// document-wide: the first page of the chapter plus the
										// last offset. A chapter starting at page 20 with 3 pages
										// gives 22.
										roundedIndex = i_cacheDataManager.GetFirstPageIndexInChapter(i_selectedItemPosition.ChapterIndex) + (pageCount - 1);
										isInvalid = true;
									}
									else
									{
										// A page still in range keeps the given document-wide
										// index.
										isInvalid = true;
									}
								}
								break;
							default:
								break;
						}
						// Skipped when a recursive call has already produced the result.
						if (isInvalid && (null == returnSelectionData))
						{
							// The single selected index is also the range start.
							returnSelectionData = new CDtSelectionSet(i_selectedItemType, new List<int> { roundedIndex }, new CDtItemTypeIndexPair(i_selectedItemType, roundedIndex));
						}
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createRoundedSelectionData", "Return = {0}", returnSelectionData);
					}
					return returnSelectionData;
				}

				/// <summary>
				/// 不定値の場合でも最適な選択情報を作成する
				/// </summary>
				/// <param name="i_chapterChangeSettings">チャプター更新イベント引数</param>
				/// <param name="i_pageChangeSettings">ページ更新イベント引数</param>
				/// <param name="i_targetKinds">対象の編集種別</param>
				/// <param name="i_rangeStartItemOption">選択開始アイテムのインデックスの探索オプション</param>
				/// <returns>作成された選択情報</returns>
				private static CDtSelectionSet createSelectionData(IList<CDtChapterChangeSettings> i_chapterChangeSettings, IList<CDtPageChangeSettings> i_pageChangeSettings, 
																					DtChangeKinds i_targetKinds, DtIndexSearchOption i_rangeStartItemOption)
				{
					// Chapter changes take priority whenever there is at least one. A null or
					// empty chapter list, as for plain page edits, falls back to the page list,
					// which may itself be null and then give null.
					if ((null != i_chapterChangeSettings) && (0 < i_chapterChangeSettings.Count))
					{
						//チャプターの編集イベント引数がある場合(文書編集) = チャプター単位の再選択データを作成
						return createChapterSelectionData(i_chapterChangeSettings, i_targetKinds, i_rangeStartItemOption);
					}
					//チャプターの編集イベント引数がない場合(章編集) = ページ単位の再選択データを作成
					return createPageSelectionData(i_pageChangeSettings, i_targetKinds, i_rangeStartItemOption);
				}

				/// <summary>
				/// 編集後の選択開始インデックスと編集内容をもとにインデックスを算出して選択情報を作成する
				/// </summary>
				/// <param name="i_changedDataType">編集対象のアイテム種別(=選択対象のアイテム種別)</param>
				/// <param name="i_changedData">アイテム編集シミュレーション結果</param>
				/// <param name="i_targetKinds">対象の編集種別</param>
				/// <param name="i_rangeStartItemOption">選択開始アイテムのインデックスの探索オプション</param>
				/// <returns>作成された再選択データ</returns>
				private static CDtSelectionSet createSelectionData(DtItemType i_changedDataType, IEnumerable<CDtChangedData> i_changedData, DtChangeKinds i_targetKinds, DtIndexSearchOption i_rangeStartItemOption)
				{
					// Stays null when the type is not Chapter or Page, when the changes are null,
					// and when no change matches the target kinds.
					CDtSelectionSet returnSelectionData = null;
					try
					{
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createSelectionData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_changedDataType, i_changedData, i_targetKinds, i_rangeStartItemOption);
						// The early returns below still pass through the finally block, so they
						// are logged with a null return.
						if (false == i_changedDataType.Equals(DtItemType.Chapter) && false == i_changedDataType.Equals(DtItemType.Page))
						{
							//チャプタかページ以外
							return returnSelectionData;
						}
						else if (null == i_changedData)
						{
							// A null sequence cannot be enumerated, so nothing is selected.
							return returnSelectionData;
						}

						bool isFind = false;
						List<int> newIndexes = new List<int>();
						// The sequences passed in by the two wrappers are LINQ queries, so the
						// conversion of change settings runs during this loop.
						foreach (CDtChangedData data in i_changedData)
						{
							//対象種別に指定された種別を含むエントリを追加
							if (i_targetKinds.HasFlag(data.Kinds) && (0 <= data.NewIndex))
							{
								newIndexes.Add(data.NewIndex);
								isFind = true;
							}
						}

						// With no matching entry the result stays null instead of being an empty
						// selection.
						if (isFind)
						{
                            //指定された探索オプションで起点となるアイテムのインデックスを検索
                            CDtItemTypeIndexPair rangeStartItem = null;
                            // First and Last follow the order of the change events, and Min and
                            // Max follow the values. New indexes 8, 3, 5 give 8 for First, 5 for
                            // Last, 3 for Min and 8 for Max.
                            int startIndex = searchRangeStartIndex(newIndexes, i_rangeStartItemOption);
                            // The None option returns -1, and then the selection is built without
                            // a range start.
                            if (0 <= startIndex)
                            {
                                rangeStartItem = new CDtItemTypeIndexPair(i_changedDataType, startIndex);
                            }

							//再選択情報を作成
							returnSelectionData = new CDtSelectionSet(i_changedDataType, newIndexes, rangeStartItem);
						}
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createSelectionData", "Return = {0}", returnSelectionData);
					}
					return returnSelectionData;
				}
				
				/// <summary>
				/// 編集後の選択開始インデックスと編集内容をもとにチャプターの再選択データを作成する
				/// </summary>
				/// <param name="i_chapterChangeSettings">チャプター更新イベント引数</param>
				/// <param name="i_targetKinds">対象の編集種別</param>
				/// <param name="i_rangeStartItemOption">選択開始アイテムのインデックスの探索オプション</param>
				/// <returns>作成されたチャプター選択情報</returns>
				private static CDtSelectionSet createChapterSelectionData(IList<CDtChapterChangeSettings> i_chapterChangeSettings, DtChangeKinds i_targetKinds, DtIndexSearchOption i_rangeStartItemOption)
				{
					// Stays null when the chapter change list is null or nothing in it matches.
					CDtSelectionSet returnSelectionData = null;
					try
					{
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createChapterSelectionData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_chapterChangeSettings, i_targetKinds, i_rangeStartItemOption);
						// A null list gives a null result; an empty list gives null too, because
						// no entry can match.
						if (null != i_chapterChangeSettings)
						{
							//チャプターの編集イベント引数を使って、編集情報に変換
							IEnumerable<CDtChangedData> chapterChangeListData = from chapterSettings in i_chapterChangeSettings
																select new CDtChangedData(convertToChangeKinds(chapterSettings.Kind), chapterSettings.OldChapterIndex, chapterSettings.NewChapterIndex);
							//編集対象のアイテム種別を指定してチャプタの再選択情報を作成
							returnSelectionData = createSelectionData(DtItemType.Chapter, chapterChangeListData, i_targetKinds, i_rangeStartItemOption);
						}
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createChapterSelectionData", "Return = {0}", returnSelectionData);
					}
					return returnSelectionData;
				}

				/// <summary>
				/// 編集後の選択開始インデックスと編集内容をもとにページの再選択データを作成する
				/// </summary>
				/// <param name="i_pageChangeSettings">ページ更新イベント引数</param>
				/// <param name="i_targetKinds">対象の編集種別</param>
				/// <param name="i_rangeStartItemOption">選択開始アイテムのインデックスの探索オプション</param>
				/// <returns>ページ選択情報</returns>
				private static CDtSelectionSet createPageSelectionData(IList<CDtPageChangeSettings> i_pageChangeSettings, DtChangeKinds i_targetKinds, DtIndexSearchOption i_rangeStartItemOption)
				{
					// Stays null when the page change list is null or nothing in it matches.
					CDtSelectionSet returnSelectionData = null;
					try
					{
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createPageSelectionData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageChangeSettings, i_targetKinds, i_rangeStartItemOption);
						// A null list gives a null result; an empty list gives null too, because
						// no entry can match.
						if (null != i_pageChangeSettings)
						{
							//ページの編集イベント引数を使って、編集情報に変換
							IEnumerable<CDtChangedData> pageChangeListData = from pageSettings in i_pageChangeSettings
																select new CDtChangedData(convertToChangeKinds(pageSettings.Kind), pageSettings.OldPageIndex, pageSettings.NewPageIndex);
							//編集対象のアイテム種別を指定してページの再選択情報を作成
							returnSelectionData = createSelectionData(DtItemType.Page, pageChangeListData, i_targetKinds, i_rangeStartItemOption);
						}
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createPageSelectionData", "Return = {0}", returnSelectionData);
					}
					return returnSelectionData;
				}

                /// <summary>
                /// 指定されたオプションに従ってインデックスリストから起点となるアイテムのインデックスを返す
                /// </summary>
                /// <param name="i_indexList">値の詰められたインデックスのリスト</param>
                /// <param name="i_searchOption">探索オプション</param>
                /// <returns>0以上:インデックスあり / 0未満:該当なし</returns>
                private static int searchRangeStartIndex(IList<int> i_indexList, DtIndexSearchOption i_searchOption)
                {
                    // -1 means no range start: the list was null or empty, or the option was None.
                    int rangeStartIndex = -1;
                    try
                    {
                        CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".searchRangeStartIndex", "Argument1 = {0} : Argument2 = {1}", i_indexList, i_searchOption);
                        // Min, Max, First and Last would throw on an empty sequence, so the list
                        // is checked first.
                        if ((null != i_indexList) && (0 < i_indexList.Count))
                        {
                            switch (i_searchOption)
                            {
                                case DtIndexSearchOption.None:
                                    //何もしない
                                    break;
                                case DtIndexSearchOption.Min:
                                    // Min and Max compare index values; First and Last go by list
                                    // position.
                                    rangeStartIndex = i_indexList.Min();
                                    break;
                                case DtIndexSearchOption.Max:
                                    rangeStartIndex = i_indexList.Max();
                                    break;
                                case DtIndexSearchOption.First:
                                    rangeStartIndex = i_indexList.First();
                                    break;
                                case DtIndexSearchOption.Last:
                                    rangeStartIndex = i_indexList.Last();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    finally
                    {
                        CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".searchRangeStartIndex", "Return = {0}", rangeStartIndex);
                    }
                    return rangeStartIndex;
                }
				
				/// <summary>
				/// 編集コマンドと編集イベント引数をもとに、編集対象が削除かどうかを判定する
				/// </summary>
				/// <param name="i_commandKind">実行されたコマンド</param>
				/// <param name="i_chapterChangeSettings">チャプター更新イベント引数</param>
				/// <param name="i_pageChangeSettings">ページ更新イベント引数</param>
				/// <returns>true:削除 / false:その他</returns>
				private static bool isUndoChangeData(DtBinderEditCommandKind i_commandKind, IList<CDtChapterChangeSettings> i_chapterChangeSettings, IList<CDtPageChangeSettings> i_pageChangeSettings)
				{
					// Stays false for commands with no case below; those also write a warning to
					// the log.
					bool isRemove = false;
					try
					{
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".isUndoChangeData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_commandKind, i_chapterChangeSettings, i_pageChangeSettings);
						// A list counts as present only when it is non-null and non-empty, which
						// keeps First() below from throwing.
						bool isExistChapter = ((null != i_chapterChangeSettings) && (0 < i_chapterChangeSettings.Count));
						bool isExistPage = ((null != i_pageChangeSettings) && (0 < i_pageChangeSettings.Count));
						switch (i_commandKind)
						{
							// An inserted blank page has been taken out again when the first page
							// change is a Delete.
							case DtBinderEditCommandKind.InsertBlankPage:
								if (isExistPage)
								{
									isRemove = (CDtPageChangeSettings.DtKind.Delete == i_pageChangeSettings.First().Kind);
								}
								break;
							// Here the result is true when the first chapter change is an Add.
							// Failing that, the first page change is checked for Add, meaning the
							// deleted items were restored.
							case DtBinderEditCommandKind.Delete:
							case DtBinderEditCommandKind.Cut:
								if (isExistChapter)
								{
									// Only the first entry is looked at; the kinds of the later
									// entries are not checked.
									isRemove = (CDtChapterChangeSettings.DtKind.Add == i_chapterChangeSettings.First().Kind);
								}
								if (false == isRemove)
								{
									if (isExistPage)
									{
										isRemove = (CDtPageChangeSettings.DtKind.Add == i_pageChangeSettings.First().Kind);
									}
								}
								break;
							// Here the result is true when the first chapter change, or else the
							// first page change, is a Delete, meaning pasted items were taken out.
							case DtBinderEditCommandKind.Paste:
							case DtBinderEditCommandKind.CopyDragDrop:
								if (isExistChapter)
								{
									isRemove = (CDtChapterChangeSettings.DtKind.Delete == i_chapterChangeSettings.First().Kind);
								}
								if (false == isRemove)
								{
									if (isExistPage)
									{
										isRemove = (CDtPageChangeSettings.DtKind.Delete == i_pageChangeSettings.First().Kind);
									}
								}
								break;
							// Unlike the other cases, any Delete among the page changes counts,
							// not just the first entry.
							case DtBinderEditCommandKind.Divide:
								if (isExistPage)
								{
									foreach (CDtPageChangeSettings setting in i_pageChangeSettings)
									{
										if (CDtPageChangeSettings.DtKind.Delete == setting.Kind)
										{
											isRemove = true;
											break;
										}
									}
								}
								break;
							// Chapter-level commands look only at the first chapter change; page
							// changes are ignored.
							case DtBinderEditCommandKind.CreateNewChapter:
							case DtBinderEditCommandKind.DivideChapter:
							case DtBinderEditCommandKind.UpdateContents:
								if (isExistChapter)
								{
									isRemove = (CDtChapterChangeSettings.DtKind.Delete == i_chapterChangeSettings.First().Kind);
								}
								break;
							// GetUndoRedoReselectionData calls this only for commands with a case
							// above, so the warning appears only if this helper is called from
							// somewhere new.
							default:
								CDtDefines.Logger.LogWarning("判定不可のコマンド({0})が指定された", i_commandKind);
								break;
						}
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".isUndoChangeData", "Return = {0}", isRemove);
					}
					return isRemove;
				}

				/// <summary>
				/// 削除系のUndo/Redoの再選択情報を作成する
				/// </summary>
				/// <param name="i_previousSelectionSet">変更前の選択情報</param>
				/// <param name="i_chapterChangeSettings">チャプター更新イベント引数</param>
				/// <param name="i_pageChangeSettings">ページ更新イベント引数</param>
				/// <param name="i_cacheDataManager">キャッシュ管理クラス</param>
				/// <returns>再選択情報</returns>
				private static CDtSelectionSet createUndoRedoSelectionDataOfDeletion(CDtSelectionSet i_previousSelectionSet, IList<CDtChapterChangeSettings> i_chapterChangeSettings, 
																										IList<CDtPageChangeSettings> i_pageChangeSettings, CDtBinderCacheDataManager i_cacheDataManager)
				{
					// Stays null when the previous selection is null or of an unsupported type,
					// and when every selected item was deleted.
					CDtSelectionSet returnSelectionData = null;
					try
					{
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createUndoRedoSelectionDataOfDeletion", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_previousSelectionSet, i_chapterChangeSettings, i_pageChangeSettings, i_cacheDataManager);
						if (null != i_previousSelectionSet)
						{
							switch (i_previousSelectionSet.ItemType)
							{
								// A document selection cannot be affected by chapter or page
								// deletions, so the same instance is returned.
								case DtItemType.Document:
									//文書は何もしない
									returnSelectionData = i_previousSelectionSet;
									break;
								case DtItemType.Chapter:
									// Collects the old indexes of deleted chapters. Old indexes
									// are used because the previous selection refers to the state
									// before the change.
									List<int> removeChapterIndex = new List<int>();
									if (null != i_chapterChangeSettings)
									{
										foreach (CDtChapterChangeSettings chapterSetting in i_chapterChangeSettings)
										{
											if (CDtChapterChangeSettings.DtKind.Delete == chapterSetting.Kind)
											{
												removeChapterIndex.Add(chapterSetting.OldChapterIndex);
											}
										}
									}
									// With no deleted chapters, removeIndexesFromSelectionSet
									// returns the previous selection instance as it is.
									returnSelectionData = removeIndexesFromSelectionSet(i_previousSelectionSet, removeChapterIndex);
									break;
								case DtItemType.Page:
									// Collects the old indexes of deleted pages, matching the
									// index space of the previous selection.
									List<int> removePageIndex = new List<int>();
									if (null != i_pageChangeSettings)
									{
										foreach (CDtPageChangeSettings pageSetting in i_pageChangeSettings)
										{
											if (CDtPageChangeSettings.DtKind.Delete == pageSetting.Kind)
											{
												removePageIndex.Add(pageSetting.OldPageIndex);
											}
										}
									}
									// Deleted pages drop out of the selection, and the remaining
									// pages are shifted down by the number of deletions before
									// them.
									returnSelectionData = removeIndexesFromSelectionSet(i_previousSelectionSet, removePageIndex);
									break; 
								default:
									break;
							}
						}
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createUndoRedoSelectionDataOfDeletion", "Return = {0}", returnSelectionData);
					}
					return returnSelectionData;
				}

				/// <summary>
				/// 選択情報からインデックスを削除した再選択情報を作成する
				/// </summary>
				/// <param name="i_selectionSet">変更前の選択情報</param>
				/// <param name="i_removeIndexes">削除対象のインデックス</param>
				/// <returns>再選択情報</returns>
				private static CDtSelectionSet removeIndexesFromSelectionSet(CDtSelectionSet i_selectionSet, IList<int> i_removeIndexes)
				{
					// Stays null when the input selection is null or when every selected index is
					// removed.
					CDtSelectionSet returnSelectionData = null;
					try
					{
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".removeIndexesFromSelectionSet", "Argument1 = {0} : Argument2 = {1}", i_selectionSet, i_removeIndexes);
						if (null != i_selectionSet)
						{
							// With nothing to remove, the same instance is returned instead of a
							// copy.
							if ((null != i_removeIndexes) && (0 < i_removeIndexes.Count))
							{
								DtItemType selectionItemType = i_selectionSet.ItemType;
								// The index list is copied because it is sorted and edited in
								// place below.
								List<int> currentIndexes = new List<int>(i_selectionSet.Indexes);
								// The range start is copied too, because its index may be moved
								// below.
								CDtItemTypeIndexPair currentRangeStartItem = new CDtItemTypeIndexPair(i_selectionSet.RangeStartItem);
								// Decided once, before any index changes. When the range start is
								// not among the selection, it is set to the largest remaining
								// index at the end.
								bool isContainRoundStart = i_selectionSet.Indexes.Contains(currentRangeStartItem.Index);

								//リスト内の値が削除対象のインデックスを含んでいた場合は、削除値を除く

								//ソートした方が除去や現在値の調整の時に楽なのでソートする
								currentIndexes.Sort();

								//Deleteがindexesを変更していくので、逆順で処理する
								for (int currentIndexCounter = currentIndexes.Count - 1; 0 <= currentIndexCounter; currentIndexCounter--)
								{
									//削除開始アイテム
									bool isRoundStart = false;
									// The comparison uses the range start's current value, which
									// earlier steps may have moved. A range start that moved to a
									// lower element is therefore still recognised when that
									// element is processed.
									if (isContainRoundStart)
									{
										// Only the element equal to the range start's index at
										// this moment counts as the range start.
										isRoundStart = (currentIndexes[currentIndexCounter] == currentRangeStartItem.Index);
									}

									// Removal matching uses the old, unshifted value. Elements are
									// visited from the highest down, so the lower elements still
									// hold their original values.
									if (i_removeIndexes.Contains(currentIndexes[currentIndexCounter]))
									{
										// Removing at the current position does not disturb the
										// lower positions that are still to be visited.
										currentIndexes.RemoveAt(currentIndexCounter);
										// When the range start is removed and items remain, it
										// moves to a neighbour instead of being lost.
										if (isRoundStart && (0 < currentIndexes.Count))
										{
											//選択アイテム削除時は、前または、先頭のアイテム
											if (0 < currentIndexCounter)
											{
												// The lower neighbour has not been shifted yet; when
												// it is visited, the range start is moved along with
												// it.
												currentRangeStartItem.Index = currentIndexes[currentIndexCounter - 1];
											}
											else
											{
												// At position 0 the next element, already shifted,
												// now sits first and becomes the range start.
												currentRangeStartItem.Index = currentIndexes[0];
											}
										}
									}
									else
									{
										//選択アイテムは分割アイテム配下なので、ツリー上のポジションは後ろに移動する
										int subtractpos = 0;
										// Counts the removed indexes below this element; each one
										// moves it down by one place.
										foreach (int index in i_removeIndexes)
										{
											if (index < currentIndexes[currentIndexCounter])
											{
												subtractpos++;
											}
										}
										if (0 < subtractpos)
										{
											// For example, selection 2, 5, 8 with removals 5 and
											// 6: 8 has two removals below and becomes 6. 5 is
											// removed, and 2 stays, giving 2 and 6.
											currentIndexes[currentIndexCounter] = currentIndexes[currentIndexCounter] - subtractpos;
											// Keeps the range start pointing at the same item
											// after the shift.
											if (isRoundStart)
											{
												currentRangeStartItem.Index = currentIndexes[currentIndexCounter];
											}
										}
										//Divideで何も起こらなければ、currentPosは変わらないので問題ない
									}
								}
								// An empty list means every selected item was deleted.
								if (0 < currentIndexes.Count)
								{
									if (false == isContainRoundStart)
									{
										// A range start that was not part of the selection is
										// replaced with the largest remaining index.
										currentRangeStartItem.Index = currentIndexes.Max();
									}
									returnSelectionData = new CDtSelectionSet(selectionItemType, currentIndexes, currentRangeStartItem);
								}
								else
								{
									//全て削除した場合
									//CAS08は、再選択しない。文書のみの場合も再選択しない（Beforeと同じくnullを返す）
									returnSelectionData = null;
								}
							}
							else
							{
								//削除対象が存在しなければ、現状のまま
								returnSelectionData = i_selectionSet;
							}
						}
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".removeIndexesFromSelectionSet", "Return = {0}", returnSelectionData);
					}
					return returnSelectionData;
				}

				/// <summary>
				/// チャプター更新イベント情報のアイテムアクションを編集内容種別に変換する
				/// </summary>
				/// <param name="i_kind">チャプター編集種別</param>
				/// <returns>内部編集種別</returns>
				private static DtChangeKinds convertToChangeKinds(CDtChapterChangeSettings.DtKind i_kind)
				{
					// Starts as None, so any chapter kind without a case here maps to None.
					DtChangeKinds changeKind = DtChangeKinds.None;
					try
					{
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".convertToChangeKinds", "Argument1 = {0}", i_kind);
						// Chapter kinds have no case for Update; only None, Add, Delete and Move
						// are mapped.
						switch (i_kind)
						{
							case CDtChapterChangeSettings.DtKind.None:
								changeKind = DtChangeKinds.None;
								break;
							case CDtChapterChangeSettings.DtKind.Add:
								changeKind = DtChangeKinds.Add;
								break;
							case CDtChapterChangeSettings.DtKind.Delete:
								changeKind = DtChangeKinds.Delete;
								break;
							case CDtChapterChangeSettings.DtKind.Move:
								//引き抜きされたChapterの中にPageが存在しない場合は、動きではなく削除として判定する
								changeKind = DtChangeKinds.Move;
								break;
							default:
								break;
						}
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".convertToChangeKinds", "Return = {0}", changeKind);
					}
					return changeKind;
				}

				/// <summary>
				/// ページ更新イベント情報のアイテムアクションを編集内容種別に変換する
				/// </summary>
				/// <param name="i_kind">ページ編集種別</param>
				/// <returns>内部編集種別</returns>
				private static DtChangeKinds convertToChangeKinds(CDtPageChangeSettings.DtKind i_kind)
				{
					// Starts as None, so any page kind without a case here maps to None.
					DtChangeKinds changeKind = DtChangeKinds.None;
					try
					{
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".convertToChangeKinds", "Argument1 = {0}", i_kind);
						// Page kinds also map Update, which rotate, image-correct, divide and
						// merge reselection depend on.
						switch (i_kind)
						{
							case CDtPageChangeSettings.DtKind.None:
								changeKind = DtChangeKinds.None;
								break;
							case CDtPageChangeSettings.DtKind.Add:
								changeKind = DtChangeKinds.Add;
								break;
							case CDtPageChangeSettings.DtKind.Delete:
								changeKind = DtChangeKinds.Delete;
								break;
							case CDtPageChangeSettings.DtKind.Update:
								changeKind = DtChangeKinds.Update;
								break;
							case CDtPageChangeSettings.DtKind.Move:
								changeKind = DtChangeKinds.Move;
								break;
							default:
								break;
						}
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".convertToChangeKinds", "Return = {0}", changeKind);
					}
					return changeKind;
				}

				/// <summary>
				/// チャプター更新イベント情報を変更後位置で昇順にソートしたリストを返す
				/// </summary>
				/// <param name="i_chapterChangeList">チャプター更新イベント引数</param>
				/// <returns>ソート済みの編集情報</returns>
				private static IList<CDtChangedData> convertToSortedList(IList<CDtChapterChangeSettings> i_chapterChangeList)
				{
					// Never returned as null; a null or empty input gives an empty list.
					List<CDtChangedData> sortedList = null;
					try
					{
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".convertToSortedList", "Argument1 = {0}", i_chapterChangeList);
						if ((null != i_chapterChangeList) && (0 < i_chapterChangeList.Count))
						{
							// Sorts ascending by new chapter index. LINQ orderby is stable, so
							// entries with equal new indexes keep their event order.
							sortedList = (
								from chapterSettings in i_chapterChangeList
								orderby chapterSettings.NewChapterIndex
								select new CDtChangedData(convertToChangeKinds(chapterSettings.Kind), chapterSettings.OldChapterIndex, chapterSettings.NewChapterIndex)
							).ToList();
						}
						else
						{
							// An empty list makes convertToIndexAfterEdit return every index
							// unchanged.
							sortedList = new List<CDtChangedData>();
						}
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".convertToSortedList", "Return = {0}", sortedList);
					}
					return sortedList;
				}
				
				/// <summary>
				/// ページ更新イベント情報を変更後位置で昇順にソートしたリストを返す
				/// </summary>
				/// <param name="i_pageChangeList">ページ更新イベント引数</param>
				/// <returns>ソート済みの編集情報</returns>
				private static IList<CDtChangedData> convertToSortedList(IList<CDtPageChangeSettings> i_pageChangeList)
				{
					// Never returned as null; a null or empty input gives an empty list.
					List<CDtChangedData> sortedList = null;
					try
					{
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".convertToSortedList", "Argument1 = {0}", i_pageChangeList);
						if ((null != i_pageChangeList) && (0 < i_pageChangeList.Count))
						{
							// Sorts ascending by new page index, keeping event order between equal
							// indexes.
							sortedList = (
								from pageSettings in i_pageChangeList
								orderby pageSettings.NewPageIndex
								select new CDtChangedData(convertToChangeKinds(pageSettings.Kind), pageSettings.OldPageIndex, pageSettings.NewPageIndex)
							).ToList();
						}
						else
						{
							// An empty list makes convertToIndexAfterEdit return every index
							// unchanged.
							sortedList = new List<CDtChangedData>();
						}
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".convertToSortedList", "Return = {0}", sortedList);
					}
					return sortedList;
				}

				/// <summary>
				/// 編集内容種別を再選択情報に変換する
				/// </summary>
				/// <param name="i_selectedItemType">選択種別</param>
				/// <param name="i_selectedIndexList">値の詰められたインデックスのリスト</param>
				/// <param name="i_rangeStartItem">シフトを含む選択時の起点アイテム</param>
				/// <param name="i_changedDataList">ソート済みの編集情報</param>
				/// <returns>再選択情報</returns>
                private static CDtSelectionSet convertToSelectionSet(DtItemType i_selectedItemType, IList<int> i_selectedIndexList, CDtItemTypeIndexPair i_rangeStartItem, IList<CDtChangedData> i_changedDataList)
				{
					// Stays null only if the type check throws.
					CDtSelectionSet convertedSelectionData = null;
					try
					{
						CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".convertToSelectionSet", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_selectedItemType, i_selectedIndexList, i_rangeStartItem, i_changedDataList);
						// Only Chapter and Page can be remapped. Both callers reach this only from
						// those cases, so the exception guards later callers.
						if (false == i_selectedItemType.Equals(DtItemType.Chapter) && false == i_selectedItemType.Equals(DtItemType.Page))
						{
							//チャプターとページ以外の編集イベント引数の対応は必要ない
							throw new ArgumentException("アイテムのタイプが不正です", "i_selectedItemType");
						}

                        //選択チャプターもしくはページのインデックスを置き換え
						List<int> convertedSelectedIndexesList = new List<int>();
                        // Each selected index is remapped independently against the full sorted
                        // change list.
                        foreach (int selectedIndex in i_selectedIndexList)
                        {
                            int convertedIndex = convertToIndexAfterEdit(selectedIndex, i_changedDataList);
                            // A negative result means the item was deleted, and it is left out of
                            // the new selection.
                            if (0 <= convertedIndex)
                            {
                                convertedSelectedIndexesList.Add(convertedIndex);
                            }
                        }

                        //存在すれば起点アイテムのインデックスを置き換え
                        CDtItemTypeIndexPair convertedRangeStartItem = null;
                        if (null != i_rangeStartItem)
                        {
                            // The range start is remapped the same way; if its item was deleted,
                            // the new selection has no range start.
                            int convertedIndex = convertToIndexAfterEdit(i_rangeStartItem.Index, i_changedDataList);
                            if (0 <= convertedIndex)
                            {
                                convertedRangeStartItem = new CDtItemTypeIndexPair(i_rangeStartItem.ItemType, convertedIndex);
                            }
                        }
                        
                        // The item type is kept, and the list may be empty when every selected
                        // item was deleted.
                        convertedSelectionData = new CDtSelectionSet(i_selectedItemType, convertedSelectedIndexesList, convertedRangeStartItem);
					}
					finally
					{
						CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".convertToSelectionSet", "Return = {0}", convertedSelectionData);
					}
					return convertedSelectionData;
				}
				
				/// <summary>
				/// ソートされた編集結果をもとに、編集前のインデックスに対応する編集後のインデックスを返す
				/// </summary>
				/// <param name="i_targetIndex">編集前のインデックス</param>
				/// <param name="i_changedDataList">ソート済みの編集情報</param>
				/// <returns>編集後のインデックス</returns>
				private static int convertToIndexAfterEdit(int i_targetIndex, IList<CDtChangedData> i_changedDataList)
				{
					//削除されていたらtrueになる
					bool isEndLoop = false;
					//編集前インデックスを変更していく
					int currentChapterIndex = i_targetIndex;
					// The entries must be sorted by new index. Add and Move steps compare against
					// the index already shifted by the earlier entries, while Delete, Move and
					// Update match their old index against the original target.
					foreach (CDtChangedData changedData in i_changedDataList)
					{
						switch (changedData.Kinds)
						{
							// An item added at or before the current position pushes it up by one.
							// For target 4, an Add at new index 1 gives 5.
							case DtChangeKinds.Add:
								//追加された位置が今のインデックスより前であればインクリメントしていく
								if (changedData.NewIndex <= currentChapterIndex)
								{
									currentChapterIndex++;
								}
								break;
							// Deletes compare the old index with the original target, not the
							// shifted one. Continuing the example, a Delete at old index 2 brings
							// 5 back to 4.
							case DtChangeKinds.Delete:
								if (changedData.OldIndex < i_targetIndex)
								{
									//削除された位置が今のインデックスより前であればデクリメントしていく
									currentChapterIndex--;
								}
								else if (changedData.OldIndex == i_targetIndex)
								{
									//削除された位置が今のインデックスで一致していればデクリメントする
									currentChapterIndex = -1;
									// -1 marks the target as deleted; the caller drops negative
									// results, and the loop stops so no later entry can change it.
									isEndLoop = true;
								}
								break;
							case DtChangeKinds.Move:
								// An item moved from before the target to a new position at or
								// after the current index moves the target down. For example,
								// target 5 with a Move from 2 to 7 gives 4.
								if (changedData.OldIndex < i_targetIndex)
								{
									//移動の場合は、変更前の位置が指定位置より前にあったものが 次の位置が移動先の位置より後ろの場合はデクリメント
									if (currentChapterIndex <= changedData.NewIndex)
									{
										currentChapterIndex--;
									}
								}
								else if (i_targetIndex < changedData.OldIndex)
								{
									//移動の場合は、変更前の位置が指定位置より後ろにあったものが 次の位置が移動元の位置より前の場合はインクリメント
									if (changedData.NewIndex <= currentChapterIndex)
									{
										// An item moved from after the target to a new position at
										// or before the current index moves the target up by one.
										currentChapterIndex++;
									}
								}
								else
								{
									//移動の場合は、対象位置が移動先が更新
									currentChapterIndex = changedData.NewIndex;
									// When the target itself moved, its new index is final, and
									// later entries are not applied.
									isEndLoop = true;
								}
								break;
							// Updates shift nothing; only the entry whose old index equals the
							// target replaces it, and the loop stops.
							case DtChangeKinds.Update:
								//更新の場合は、変更前のインデックスが一致していれば更新
								if (changedData.OldIndex == i_targetIndex)
								{
									currentChapterIndex = changedData.NewIndex;
									isEndLoop = true;
								}
								break;
							default:
								break;
						}
						if (isEndLoop)
						{
							//削除か更新されたらループを抜ける
							break;
						}
					}
					// Returns the shifted index, or -1 when the target was deleted.
					return currentChapterIndex;
				}
				#endregion

				#region <<プライベートメソッド定義>>
				#endregion

				#region <<プロパティイベント定義>>
				#endregion

				#region <<[クラス定義]編集内容保持(構造体のように使用する)>>

				/// <summary>
				/// チャプター、ページの編集内容情報
				/// </summary>
				private class CDtChangedData
				{
					#region <<コンストラクタ定義>>

					/// <summary>
					/// コンストラクタ
					/// </summary>
					internal CDtChangedData()
					{
						// The default constructor sets the kind to None and both indexes to -1.
						this.Kinds = DtChangeKinds.None;
						this.OldIndex = -1;
						this.NewIndex = -1;
					}

					/// <summary>
					/// コンストラクタ
					/// </summary>
					/// <param name="i_kinds">編集内容種別</param>
					/// <param name="i_oldIndex">変更前のインデックス</param>
					/// <param name="i_newIndex">変更後のインデックス</param>
					internal CDtChangedData(DtChangeKinds i_kinds, int i_oldIndex, int i_newIndex)
					{
						// Stores the mapped change kind together with the index before and after
						// the change, as read from a chapter or page change setting.
						this.Kinds = i_kinds;
						this.OldIndex = i_oldIndex;
						this.NewIndex = i_newIndex;
					}

					#endregion

					#region <<プロパティ定義>>

					/// <summary>
					/// 編集内容種別
					/// </summary>
					internal DtChangeKinds Kinds
					{
						// The mapped kind is tested with HasFlag against the target kinds and
						// switched on in convertToIndexAfterEdit, so it is expected to hold a
						// single flag.
						get;
						set;
					}

					/// <summary>
					/// 変更前のインデックス
					/// </summary>
					internal int OldIndex
					{
						// The index before the change, matched against the original target index
						// for Delete, Move and Update entries.
						get;
						set;
					}

					/// <summary>
					/// 変更後のインデックス
					/// </summary>
					internal int NewIndex
					{
						// The index after the change; it is what gets collected for reselection,
						// and entries with a negative value are skipped there.
						get;
						set;
					}
					#endregion
				}

				/// <summary>
				/// 編集内容種別
				/// </summary>
				/// <remarks>
				/// Flagsで、組み合わせを指定できる
				/// </remarks>
				[Flags]
				private enum DtChangeKinds
				{
					/// <summary>
					/// 不定
					/// </summary>
					None = 0,

					/// <summary>
					/// 追加
					/// </summary>
					Add = 0x01,

					/// <summary>
					/// 削除
					/// </summary>
					Delete = 0x02,

					/// <summary>
					/// 更新
					/// </summary>
					Update = 0x04,

					/// <summary>
					/// 移動
					/// </summary>
					Move = 0x08
				}

				#endregion
			}
		}
	}
}
