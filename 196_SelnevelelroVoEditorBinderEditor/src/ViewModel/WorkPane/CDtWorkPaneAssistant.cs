/*
 * Static helpers that the work pane view model calls for several jobs: fetching preview image
 * information through the facade access agent, pushing smoothing settings, and classifying binder
 * change, selection and import update events. They also convert page indexes to image numbers,
 * rescale image information, show preview error messages, and decide whether keyboard focus may
 * move between page tiles. No state is shared beyond the constant log class name. Many methods
 * follow one pattern: set a default result, log the start inside try, and log the end in finally,
 * so the end entry is written even when an exception escapes. PredictFocus relies on isNearby,
 * which in turn relies on GetRowInformation to map print page indexes onto rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    ///   ワークペインのアシスタントクラスです。
    /// </summary>
    internal static class CDtWorkPaneAssistant
    {
        #region Fields

        /// <summary>
        ///   ログ出力で使用するクラス名です。
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtWorkPaneAssistant";

        #endregion

        #region Methods

        /// <summary>
        ///   イメージ情報を取得します。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーステータスViewModelです。</param>
        /// <param name="i_prepressForcedRemake">再確認を強制するかどうかです。</param>
        /// <returns>イメージ情報のリストです。</returns>
        internal static CDtImageInformationData GetImageInformation(CDtBinderStatusViewModel i_binderStatusViewModel, Boolean i_prepressForcedRemake)
        {
            // Stays null if anything below throws, so the finally block then logs a null return.
            CDtImageInformationData result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetImageInformation", "Argument1 = {0} : Argument2 = {1}", i_binderStatusViewModel, i_prepressForcedRemake);

                // The check sits inside try so the end log in finally still runs before the
                // ArgumentNullException propagates.
                if (i_binderStatusViewModel == null)
                {
                    throw new ArgumentNullException("i_binderStatusViewModel");
                }

                // プレビュー画像情報を取得する。
                result = i_binderStatusViewModel.GetFacadeAccessAgent().GetImageInformation(i_binderStatusViewModel.Zoom, i_prepressForcedRemake, i_binderStatusViewModel.CommonStatusViewModel.DisplayedAnnotation);
            }
            finally
            {
                // Runs on both normal return and exception.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetImageInformation", "Return = {0}", result);
            }

            // The result comes from the facade agent using the view model's current Zoom and the
            // DisplayedAnnotation state, together with the forced remake flag.
            return result;
        }

        /// <summary>
        ///   プレビューの滑らかさを更新します。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー状態ViewModelです。</param>
        internal static void UpdatePreviewSmoothing(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".UpdatePreviewSmoothing", "Argument1 = {0}", i_binderStatusViewModel);

                // A null view model does nothing here, unlike GetImageInformation, which throws
                // for the same input.
                if (i_binderStatusViewModel != null)
                {
                    // Combines the three smoothing settings into one flags value before it is sent
                    // to the facade agent.
                    DtImageSmoothing smoothing = getImageSmoothing(i_binderStatusViewModel);
                    i_binderStatusViewModel.GetFacadeAccessAgent().SetPreviewSmoothing(smoothing);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".UpdatePreviewSmoothing");
            }
        }

        /// <summary>
        ///   編集ができるかの変更時の処理を行います。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー状態ViewModelです。</param>
        internal static void OnCanEditHandler(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            // ドキュメントの解放で子ビューモデルが解放後にプロパティ設定が来るケースがあるので条件を追加する。
            if (!i_binderStatusViewModel.CommonStatusViewModel.CanEdit)
            {
                // Runs only when CanEdit is false. The handler is queued on the current thread's
                // dispatcher at ContextIdle priority rather than called directly, so it runs after
                // higher priority dispatcher work has been processed. The caller must pass a
                // non-null view model, because the argument is dereferenced without a check.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(i_binderStatusViewModel.CommonStatusViewModel.OnCanEditHandler), System.Windows.Threading.DispatcherPriority.ContextIdle);
            }
        }

        /// <summary>
        ///   指定した要素に対して相対的なマウスカーソルの位置を取得します。
        /// </summary>
        /// <param name="i_element">位置の基準を示す要素です。</param>
        /// <returns>マウスの位置を示す座標です。</returns>
        internal static Point GetMousePosition(IInputElement i_element)
        {
            // The point is in the coordinate space of i_element.
            return Mouse.GetPosition(i_element);
        }

        /// <summary>
        ///   マウスイベントから位置を取得します。
        /// </summary>
        /// <param name="i_mouseEventArgs">マウスイベント引数です。</param>
        /// <param name="i_element">位置の基準となる要素です。</param>
        /// <returns>マウスの位置を示す座標です。</returns>
        internal static Point? GetMousePositionFromMouseEventArgs(EventArgs i_mouseEventArgs, IInputElement i_element)
        {
            Point? result = null;

            // Any argument that is not a MouseEventArgs, including null, leaves the result null
            // instead of throwing.
            MouseEventArgs mouseEventArgs = i_mouseEventArgs as MouseEventArgs;
            if (mouseEventArgs != null)
            {
                result = mouseEventArgs.GetPosition(i_element);
            }

            return result;
        }

        /// <summary>
        ///   レイアウト方向を取得します。
        /// </summary>
        /// <param name="i_printSettings">ワークペインのドキュメント印刷設定です。</param>
        /// <returns>レイアウト方向です。</returns>
        internal static DtLayoutDirection GetLayoutDirection(CDtWorkPaneDocumentPrintSettings i_printSettings)
        {
            // The default of LeftToRight applies when the settings are null, when BookOpening is
            // null, or when it holds any value other than OPENING_RIGHT.
            DtLayoutDirection result = DtLayoutDirection.LeftToRight;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetLayoutDirection", "Argument1 = {0}", i_printSettings);

                // Kept nullable so that the Equals call below compares against a boxed null and
                // returns false instead of failing when no opening is known.
                DtBookOpening? bookOpening = null;
                if (i_printSettings != null)
                {
                    bookOpening = i_printSettings.BookOpening;
                }

                // 右開き
                if (DtBookOpening.OPENING_RIGHT.Equals(bookOpening))
                {
                    // Only a right opening book reverses the page layout.
                    result = DtLayoutDirection.RightToLeft;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetLayoutDirection", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///   ページ変更イベント引数から更新対象のページインデックス一覧を取得します。
        /// </summary>
        /// <param name="i_args">バインダー変更イベント引数です。</param>
        /// <returns>更新対象のページインデックス一覧です。</returns>
        internal static IList<Int32> GetUpdatedPageIndexList(CDtBinderChangeEventArgs i_args)
        {
            // Returns null rather than an empty list when the arguments or their PageSettingsList
            // are null, so callers must handle null.
            List<Int32> result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetUpdatedPageIndexList", "Argument1 = {0}", i_args);

                if (i_args != null && i_args.PageSettingsList != null)
                {
                    CDtPageChangeSettings.DtKind targetKind = CDtPageChangeSettings.DtKind.Update;
                    // Keeps only Update entries and projects each one's NewPageIndex, preserving
                    // list order and duplicates. For example, entries (Update to 3, another kind
                    // to 5, Update to 1) yield [3, 1].
                    result = i_args.PageSettingsList.Where(pageSettings => pageSettings.Kind.Equals(targetKind)).Select(pageSettings => pageSettings.NewPageIndex).ToList();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetUpdatedPageIndexList", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///   差し替えイメージパターン生成後の画面更新イベント引数から、イメージ履歴を取得します。
        /// </summary>
        /// <param name="i_args">画面更新データです。</param>
        /// <returns>イメージ履歴です。</returns>
        internal static CDtHistory GetImageHistory(CDtImportUpdateViewEventArgs i_args)
        {
            CDtHistory result = null;
            if (i_args != null && i_args.UpdateViewInformation != null)
            {
                // The as cast yields null for any other information type, which leaves the result
                // null.
                CDtViewUpdateInformation updateViewInformation = i_args.UpdateViewInformation.Information as CDtViewUpdateInformation;
                if (updateViewInformation != null && updateViewInformation.ImageUpdateInformation != null)
                {
                    result = updateViewInformation.ImageUpdateInformation.ImageHistory;
                }
            }

            return result;
        }

        /// <summary>
        ///   イベント引数がページ更新一に起因するイベントかを判定します
        /// </summary>
        /// <param name="i_eventArgs">差し替えイメージパターン生成後画面更新イベント引数です。</param>
        /// <returns>イベント引数がページ更新一に起因する場合は真、その他の場合は偽です。</returns>
        internal static bool IsUpdatePageEvent(CDtImportUpdateViewEventArgs i_eventArgs)
        {
            bool result = false;
            // Only the Delayed event kind counts as a page update event. Null arguments, or null
            // update information, return false.
            if (i_eventArgs != null
                && i_eventArgs.UpdateViewInformation != null
                && i_eventArgs.UpdateViewInformation.EventKind == DtImportUpdateViewEventKind.Delayed)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// イベント引数が非同期画面更新かを判定します。
        /// </summary>
        /// <param name="i_eventArgs">バインダー変更イベント引数です。</param>
        /// <returns>非同期画面更新であれば真、同期画面更新であれば偽です。</returns>
        internal static bool IsAsyncImport(CDtBinderChangeEventArgs i_eventArgs)
        {
            bool result = false;
            // Import mode Execute is treated as asynchronous. Null arguments and every other mode
            // return false.
            if (i_eventArgs != null && i_eventArgs.ImportMode == DtImportMode.Execute)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// バインダー変更イベント引数から画面の更新が必要かを判定します。
        /// </summary>
        /// <param name="i_args">バインダー変更イベント引数です。</param>
        /// <param name="i_agent">ファサードアクセスエージェントです。</param>
        /// <returns>画面の更新が必要であれば真、必要でなければ偽です。</returns>
        internal static bool IsUpdateNecessary(CDtBinderChangeEventArgs i_args, CDtFacadeAccessAgent i_agent)
        {
            // Null arguments return false, meaning no update is needed.
            bool result = false;

            if (i_args != null)
            {
                // import中に重大な例外が発生している場合は問答無用で更新
                if (!result && i_args.IsImportSeriousErrorOccurred)
                {
                    // A serious import error forces an update without consulting the analyzer.
                    result = true;
                }

                // 非同期インポートは更新不要 (完了時に更新される)
                if (!result && (!IsAsyncImport(i_args)))
                {
                    // Reached only for synchronous imports without a serious error. Asynchronous
                    // imports return false here and never call the analyzer.
                    result = CDtWorkPaneUpdateNeedsAnalyzer.IsUpdateNecessary(i_args, i_agent);
                }
            }

            return result;
        }

        /// <summary>
        /// バインダー選択変更イベント引数からワークペインの選択状態が変更されたかを確認します。
        /// </summary>
        /// <param name="i_args">バインダー選択変更イベント引数です。</param>
        /// <returns>ワークペインの選択が変更された場合は真、されていない場合は偽です。</returns>
        internal static bool IsWorkPaneSelectionChanged(CDtSelectionChangedEventArgs i_args)
        {
            bool result = false;
            if (i_args != null)
            {
                // WorkPaneChangedData is dereferenced without a null check, so it must be present
                // whenever the arguments are non-null.
                if (0 < i_args.WorkPaneChangedData.AddedIndexes.Count || 0 < i_args.WorkPaneChangedData.RemovedIndexes.Count)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 選択インデックスがワークペインからの選択かを判定します
        /// </summary>
        /// <param name="i_args">バインダー選択変更イベント引数です。</param>
        /// <returns>ワークペインからの選択であれば真、ワークペインからの選択でなければ偽です。</returns>
        internal static bool IsWorkPaneTrigger(CDtSelectionChangedEventArgs i_args)
        {
            bool result = false;
            if (i_args != null)
            {
                // True only for selections triggered by the work pane itself.
                result = i_args.Trigger.Equals(DtSelectionTrigger.WorkPane);
            }
            return result;
        }

        /// <summary>
        /// 選択インデックスがユーザー操作かを判定します
        /// </summary>
        /// <param name="i_args">バインダー選択変更イベント引数です。</param>
        /// <returns>ユーザー操作による選択であれば真です。</returns>
        internal static bool IsUserOperationTrigger(CDtSelectionChangedEventArgs i_args)
        {
            bool result = false;
            if (i_args != null)
            {
                // Every trigger other than Edit, including WorkPane, counts as a user operation.
                // Null arguments return false.
                result = !i_args.Trigger.Equals(DtSelectionTrigger.Edit);
            }
            return result;
        }

        /// <summary>
        /// ドキュメントツリーでドキュメントが選択されていることを請求します。
        /// </summary>
        /// <param name="i_args">バインダー選択変更イベント引数です。</param>
        /// <returns>ドキュメントツリーでドキュメントが選択されていれば真、されていなければ偽です。</returns>
        internal static bool IsDocumentSelected(CDtSelectionChangedEventArgs i_args)
        {
            bool result = false;
            if (i_args != null && i_args.DocumentTreeChangedData != null)
            {
                // Looks only at the newly selected item's type. Null tree change data returns
                // false.
                result = i_args.DocumentTreeChangedData.NewItemType.Equals(DtItemType.Document);
            }

            return result;
        }

        /// <summary>
        /// ドキュメントツリーでチャプターが選択されていることを請求します。
        /// </summary>
        /// <param name="i_args">バインダー選択変更イベント引数です。</param>
        /// <returns>ドキュメントツリーでチャプターが選択されていれば真、されていなければ偽です。</returns>
        internal static bool IsChapterSelected(CDtSelectionChangedEventArgs i_args)
        {
            bool result = false;
            if (i_args != null && i_args.DocumentTreeChangedData != null)
            {
                result = i_args.DocumentTreeChangedData.NewItemType.Equals(DtItemType.Chapter);
            }

            return result;
        }

        /// <summary>
        ///   選択状態を反映します。
        /// </summary>
        /// <param name="i_pageViewModelList">更新対象のページViewModelのリストです。</param>
        /// <param name="i_args">バインダー選択変更イベント引数です。</param>
        internal static void ApplySelection(IList<CDtPageViewModel> i_pageViewModelList, CDtSelectionChangedEventArgs i_args)
        {
            // Nothing is applied if either argument is null.
            if (i_pageViewModelList == null || i_args == null)
            {
                return;
            }

            // Each added index is applied only when it is below the list count, so indexes past
            // the end are skipped silently. Added indexes are processed before removed ones, so an
            // index that appears in both lists ends up deselected.
            foreach (int addedIndex in i_args.WorkPaneChangedData.AddedIndexes)
            {
                if (addedIndex < i_pageViewModelList.Count)
                {
                    i_pageViewModelList[addedIndex].IsSelected = true;
                }
            }

            foreach (int removedIndex in i_args.WorkPaneChangedData.RemovedIndexes)
            {
                if (removedIndex < i_pageViewModelList.Count)
                {
                    i_pageViewModelList[removedIndex].IsSelected = false;
                }
            }
        }

        /// <summary>
        ///   ページインデックスリストからイメージ番号リストに変換します。
        /// </summary>
        /// <param name="i_pageIndexes">ページインデックスリストです。</param>
        /// <param name="i_informations">イメージ情報のリストです。</param>
        /// <returns>イメージ番号リストです。</returns>
        internal static IList<Int32> ConvertPageIndexToImageNo(IList<Int32> i_pageIndexes, IList<CDtImageInformation> i_informations)
        {
            List<Int32> result = null;

            try
            {
                // i_pageIndexes and i_informations are dereferenced without null checks, so both
                // must be non-null.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ConvertPageIndexToImageNo", "Argument1 = {0} : Argument2 = {1}", i_pageIndexes, i_informations);

                // Initialised to an empty list, so an empty index list returns empty rather than
                // null.
                result = new List<Int32>();

                if (0 < i_pageIndexes.Count)
                {
                    // Sorting puts the largest index last, and pageIndexes.Last() sets how many
                    // entries are taken. The flattening query emits one entry per page in every
                    // layout of every image, each entry being the owning image's ImageNo, so
                    // position i holds the image number of the i-th page. For example, image 1
                    // with two pages and image 2 with one page give [1, 1, 2]. Indexes {2, 0, 5}
                    // sort to 0, 2, 5, take up to 6 entries, look up 1, 2 and 0, and return [1,
                    // 2].
                    IOrderedEnumerable<int> pageIndexes = from pageIndex in i_pageIndexes
                                                          orderby pageIndex ascending
                                                          select pageIndex;

                    // ページインデックスとイメージ番号リストを結合して、イメージ番号リストを作成します。
                    var targetImageNoList = (from imageInformation in i_informations
                                             from layoutInformation in imageInformation.LayoutInformations
                                             from pageInformation in layoutInformation.PageInformations
                                             select imageInformation.ImageNo)
                                             .Take(pageIndexes.Last() + 1).ToList();

                    // 最大ページインデックスに該当するイメージ番号が含まれているものだけを出力対象とします。
                    result = (from tuple in
                                  (from index in pageIndexes
                                   select new
                                   {
                                       // ElementAtOrDefault yields 0 for an index past the
                                       // flattened list. The where clause below then drops it,
                                       // along with any non-positive image number, and Distinct
                                       // collapses pages that share an image.
                                       index
                                       , imageNo = targetImageNoList.ElementAtOrDefault(index)
                                   })
                              where 0 < tuple.imageNo
                              select tuple.imageNo).Distinct().ToList();
                }
            }
            finally
            {
                // The end log in finally also covers failures caused by null inputs.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertPageIndexToImageNo", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///   ワークペインの画面更新情報を作成します。
        /// </summary>
        /// <param name="i_zoom">倍率です。</param>
        /// <param name="io_eventArgs">差し替えイメージパターン生成後画面更新イベント引数です。</param>
        /// <returns>ワークペインの画面更新情報です。</returns>
        internal static CDtWorkPaneUpdateInformation CreateWorkPaneUpdateInformation(Double i_zoom, CDtImportUpdateViewEventArgs io_eventArgs)
        {
            CDtWorkPaneUpdateInformation result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CreateWorkPaneUpdateInformation", "Argument1 = {0} : Argument2 = {1}", i_zoom, io_eventArgs);
                // Returns null when the arguments, their UpdateViewInformation, or an Information
                // that is not a CDtViewUpdateInformation is missing.
                if (io_eventArgs != null && io_eventArgs.UpdateViewInformation != null)
                {
                    CDtViewUpdateInformation viewUpdateInformation = io_eventArgs.UpdateViewInformation.Information as CDtViewUpdateInformation;
                    if (viewUpdateInformation != null)
                    {
                        CDtImageUpdateInformation imageUpdateInformation = viewUpdateInformation.ImageUpdateInformation;
                        // The false flag rescales the image information objects in place, so the
                        // objects held by the event arguments themselves are changed.
                        // SetInformationList then stores a new list that holds those same objects.
                        IList<CDtImageInformation> zoomedImageInformationList = CDtWorkPaneAssistant.ChangeImageInformationZoom(imageUpdateInformation.InformationList, i_zoom, false);
                        imageUpdateInformation.SetInformationList(zoomedImageInformationList);

                        // Built from the image update information that was just rescaled, not from
                        // a copy.
                        result = createWorkPaneUpdateInformation(viewUpdateInformation.ImageUpdateInformation);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CreateWorkPaneUpdateInformation", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///   ビュー更新ドキュメント情報を作成します。
        /// </summary>
        /// <param name="i_eventArgs">はめ込み号画面更新イベント引数です。</param>
        /// <returns>ワークペインの画面更新情報です。</returns>
        internal static CDtViewUpdateDocumentInformation CreateViewUpdateDocumentInformation(CDtImportUpdateViewEventArgs i_eventArgs)
        {
            CDtViewUpdateDocumentInformation result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CreateViewUpdateDocumentInformation", "Argument1 = {0}", i_eventArgs);
                if (i_eventArgs != null && i_eventArgs.UpdateViewInformation != null)
                {
                    CDtViewUpdateInformation viewUpdateInformation = i_eventArgs.UpdateViewInformation.Information as CDtViewUpdateInformation;
                    if (viewUpdateInformation != null)
                    {
                        // Null arguments, or information of another type, return null instead of
                        // throwing.
                        result = new CDtViewUpdateDocumentInformation(viewUpdateInformation);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CreateViewUpdateDocumentInformation", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///   倍率を変更したイメージ情報のリストを生成します。
        /// </summary>
        /// <param name="i_informationList">イメージ情報のリストです。</param>
        /// <param name="i_zoom">倍率です。</param>
        /// <param name="i_isCloneReturn">新規に生成して返すかどうかです。</param>
        /// <returns>倍率を変更したイメージ情報のリストです。</returns>
        internal static List<CDtImageInformation> ChangeImageInformationZoom(IList<CDtImageInformation> i_informationList, Double i_zoom, Boolean i_isCloneReturn)
        {
            List<CDtImageInformation> result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ChangeImageInformationZoom", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_informationList, i_zoom, i_isCloneReturn);

                // A null list is logged as an error and thrown. The end log in finally still runs.
                if (i_informationList == null)
                {
                    var ex = new ArgumentNullException("i_informationList");
                    CDtDefines.Logger.LogError("{0}", ex.Message);
                    throw ex;
                }

                // クローンして返す場合は、空のリストを生成する。
                if (i_isCloneReturn)
                {
                    // In clone mode the list starts empty and is filled with the results of the
                    // static ChangeScale.
                    result = new List<CDtImageInformation>();
                }
                else
                {
                    // クローンして返さない場合は、引数の要素からリストを生成する。
                    result = new List<CDtImageInformation>(i_informationList);
                }

                // In both modes the loop walks the input by index. In the in-place branch it also
                // indexes result, which is valid because result was copied from the input and has
                // the same count.
                for (Int32 index = 0; index < i_informationList.Count; index++)
                {
                    if (i_isCloneReturn)
                    {
                        result.Add(CDtImageInformation.ChangeScale(i_informationList[index], i_zoom));
                    }
                    else
                    {
                        // Rescales the element itself, and that element is the same object the
                        // caller's list holds.
                        result[index].ChangeScale(i_zoom);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeImageInformationZoom", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 例外がプレビュー生成の例外かを確認します。
        /// </summary>
        /// <param name="i_exception">例外です。</param>
        /// <returns>プレビュー生成の例外であれば真そうでなければ偽です。</returns>
        internal static bool IsPreviewCreationException(Exception i_exception)
        {
            bool result = false;
            // The is test also matches types derived from CDtPreviewCreationException.
            if (i_exception is CDtPreviewCreationException)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// プレビュー生成の例外のメッセージを表示します。
        /// </summary>
        /// <param name="i_exception">プレビュー生成の例外です。</param>
        internal static void ShowCreateImageExceptionMessage(Exception i_exception)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ShowCreateImageExceptionMessage", "Argument1 = {0}", i_exception);
                // Tracks whether a message was already shown, so only one message box appears per
                // call.
                bool isShown = false;

                // OutOfMemoryException
                if (i_exception != null && i_exception.GetType().Equals(typeof(OutOfMemoryException)))
                {
                    // Matches the exact OutOfMemoryException type only, not subclasses, and shows
                    // a fixed message ID with a fixed module and code pair.
                    showMessage("MG_BND_0015", "BND", 19);
                    isShown = true;
                }

                if (!isShown)
                {
                    // CDtPreviewCreationException
                    string messageId = "MG_BND_0051";
                    // For any other exception the same message ID is used. The error code comes
                    // from the exception's module ID and return code when it is a preview creation
                    // exception. Any other exception, including null, gets the same fixed module
                    // and code pair used above.
                    CDtPreviewCreationException previewCreationException = i_exception as CDtPreviewCreationException;
                    if (previewCreationException != null)
                    {
                        showMessage(messageId, previewCreationException._ModuleId, previewCreationException._ReturnCode);
                    }
                    else
                    {
                        showMessage(messageId, "BND", 19);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ShowCreateImageExceptionMessage");
            }
        }

        /// <summary>
        ///   行情報を取得します。
        /// </summary>
        /// <param name="i_printPageIndex">指定した印刷ページインデックスに対応した行情報を取得します。</param>
        /// <param name="i_rows">行リストです。</param>
        /// <returns>行情報です。</returns>
        internal static CDtRowInformation GetRowInformation(Int32 i_printPageIndex, ReadOnlyCollection<CDtRowInformation> i_rows)
        {
            // Returns null when the rows are null or no row covers the index.
            CDtRowInformation result = null;

            if (i_rows != null)
            {
                foreach (CDtRowInformation rowInformation in i_rows)
                {
                    // Each row covers the half-open range [Index, Index + ItemCount). For example,
                    // Index 4 with ItemCount 3 covers 4, 5 and 6. The first matching row wins.
                    if (rowInformation.Index <= i_printPageIndex
                        && i_printPageIndex < rowInformation.Index + rowInformation.ItemCount)
                    {
                        result = rowInformation;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// フォーカスの移動先と現在のフォーカス持ち要素の親要素が一致するか&lt;br/&gt;
        /// もしくは、行を跨いでの移動であるがフォーカスが極端に離れていないかを
        /// 判定する
        /// </summary>
        /// <param name="i_direction">フォーカス移動の方向です。</param>
        /// <param name="i_rows">行情報一覧です。</param>
        /// <returns>ViewModelです。有効な移動先が見つからない場合はnullです。</returns>
        internal static CDtPageViewModel PredictFocus(FocusNavigationDirection i_direction, ReadOnlyCollection<CDtRowInformation> i_rows)
        {
            // 親要素に相当するUIElement
            CDtPageViewModel result = null;

            // Works from WPF's current keyboard focus. If nothing is focused, or the focused
            // object is not a UIElement, the result is null.
            UIElement currentElement = System.Windows.Input.Keyboard.FocusedElement as UIElement;
            if (currentElement != null)
            {
                // フォーカスの移動先要素を求める
                FrameworkElement predictElement = currentElement.PredictFocus(i_direction) as FrameworkElement;

                // 移動先要素のViewModelを取得する
                CDtPageViewModel predictFocusViewModel = null;
                // PredictFocus can return null or a non-FrameworkElement, and either case leaves
                // the view model null.
                if (predictElement != null)
                {
                    predictFocusViewModel = predictElement.DataContext as CDtPageViewModel;
                }

                // 移動先が無い場合またはViewModel取得失敗した場合は中止する
                if (predictFocusViewModel == null)
                {
                    // Without a page view model at the target there is nothing to move focus to.
                    return null;
                }

                // 現在のフォーカス持ち要素のViewModelを取得する場合は持つ
                CDtPageViewModel currentFocusViewModel = null;
                FrameworkElement currentFocusElement = currentElement as FrameworkElement;
                if (currentFocusElement != null)
                {
                    currentFocusViewModel = currentFocusElement.DataContext as CDtPageViewModel;
                }

                // 現在のFocus持ち要素が存在しない場合は移動可能である
                if (currentFocusViewModel == null)
                {
                    // A focused element that is not bound to a page view model allows the move
                    // without any nearness check.
                    result = predictFocusViewModel;
                    return result;
                }

                // 互いの印刷ページインデックスが近傍か&lt;br/&gt;
                // もしくは、行を跨いでの移動であるがフォーカスが極端に離れていないかを判定する
                if (isNearby(currentFocusViewModel.ImageNo - 1, predictFocusViewModel.ImageNo - 1, i_rows))
                {
                    // ImageNo minus 1 is passed as the print page index, treating image numbers as
                    // 1-based. For example, ImageNo 5 and 6 become indexes 4 and 5.
                    result = predictFocusViewModel;
                }
            }

            return result;
        }

        /// <summary>
        /// Mainのフォーカスを取得します。
        /// </summary>
        internal static void ResetForegroundWindow()
        {
            // Calls the Win32 SetForegroundWindow on the top-level window handle derived from the
            // current thread's window.
            CDtWin32Api.SetForegroundWindow(CDtCommonUIControlsUtility.GetTopWindowHandle(CDtUIUtility.GetCurrentThreadWindow()));
        }

        /// <summary>
        ///   フォーカスリクエストに対して、自クラスで処理できるかを判定します。
        /// </summary>
        /// <param name="i_args">フォーカスリクエストのイベント引数です。</param>
        /// <returns>自クラスで処理できる場合は真そうでない場合は偽です。</returns>
        internal static bool CanHandle(CDtFocusRequestedEventArgs i_args)
        {
            bool result = false;

            if (i_args != null)
            {
                // Only requests aimed at the WorkPane view type are accepted. Null arguments
                // return false.
                if (i_args.ViewType.Equals(DtViewType.WorkPane))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// コンテキストメニューの表示コマンドを実行します。
        /// </summary>
        /// <param name="i_binderStatusViewModel">ViewModelです。</param>
        /// <param name="i_parameter">マウスイベント引数です。</param>
        internal static void ContextMenuOpeningCommandExecute(CDtBinderStatusViewModel i_binderStatusViewModel, object i_parameter)
        {
            // Passes straight through to CDtWorkPaneSubAssistant.
            CDtWorkPaneSubAssistant.ContextMenuOpeningCommandExecute(i_binderStatusViewModel, i_parameter);
        }

        /// <summary>
        ///   行を跨いでの移動である場合、
        ///   フォーカスが極端に離れていないことを確認する
        ///   <para>
        ///     現在のフォーカスと、フォーカス移動先の印刷ページインデックスが存在する行において
        ///     当該行の先中代目および、その前後のページのみがフォーカス移動可能
        ///   </para>
        /// </summary>
        /// <param name="i_firstPrintPageIndex">印刷ページインデックス(フォーカス移動方向)です。</param>
        /// <param name="i_secondPrintPageIndex">印刷ページインデックス(処理対象ページ)です。</param>
        /// <param name="i_rows">行情報一覧です。</param>
        /// <returns>フォーカスが極端に離れていない場合は真、離れている等、特異的なケースの場合は偽です。</returns>
        private static bool isNearby(int i_firstPrintPageIndex, int i_secondPrintPageIndex, ReadOnlyCollection<CDtRowInformation> i_rows)
        {
            // 印刷ページインデックスが同じ場合は行跨ぎにならない
            // 行跨ぎはゼロイチページで発生するため、用法的には安全であると思われる
            bool result = i_firstPrintPageIndex.Equals(i_secondPrintPageIndex);

            // 中代目で近似しただけのため、完全な行わたり判定を行う。
            if (result == false)
            {
                // Equal indexes already returned true above, even when the rows are null.
                // Different indexes with no rows are rejected.
                if (i_rows == null)
                {
                    return false;
                }

                // 各指定ページの行情報を取得する
                CDtRowInformation rowInformationA = GetRowInformation(i_firstPrintPageIndex, i_rows);

                // nullはありえない
                if (rowInformationA == null)
                {
                    // An index that falls outside every row cannot be judged, so the move is
                    // refused.
                    return false;
                }

                CDtRowInformation rowInformationB = GetRowInformation(i_secondPrintPageIndex, i_rows);

                // 上記同様
                if (rowInformationB == null)
                {
                    // The same rule applies to the target index.
                    return false;
                }

                // 同一行に存在する=>n-1～n+1に存在するか判定
                if (rowInformationA == rowInformationB && Math.Abs(i_firstPrintPageIndex - i_secondPrintPageIndex) <= 1)
                {
                    // Same row and at most one page apart counts as near.
                    result = true;
                }
                else
                {
                    // Reached when the indexes are in different rows, or in the same row but more
                    // than one apart. In the second case both positions are equal, so the
                    // difference is 0 and the result stays false. For rows 0..3, 4..7 and 8..11:
                    // pages 2 and 3 are near, 1 and 3 are not, 3 and 6 are near because the rows
                    // are adjacent, and 1 and 9 are not.
                    int aIndex = i_rows.IndexOf(rowInformationA);
                    int bIndex = i_rows.IndexOf(rowInformationB);
                    if (Math.Abs(aIndex - bIndex) == 1)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// メッセージを表示します。
        /// </summary>
        /// <param name="i_messageID">メッセージIDです。</param>
        /// <param name="i_moduleID">モジュールIDです。</param>
        /// <param name="i_returnCode">リターンコードです。</param>
        private static void showMessage(String i_messageID, String i_moduleID, int i_returnCode)
        {
            // The message box is owned by the current thread's window, and the error code text is
            // formatted from the module ID and return code.
            CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), i_messageID, CDtMessageBox.FormatErrorCode(i_moduleID, i_returnCode));
        }

        /// <summary>
        /// ワークペインの画面更新情報を作成します。
        /// </summary>
        /// <param name="i_imageUpdateInformation">イメージ更新情報です。</param>
        /// <returns>ワークペインの画面更新情報です。</returns>
        private static CDtWorkPaneUpdateInformation createWorkPaneUpdateInformation(CDtImageUpdateInformation i_imageUpdateInformation)
        {
            CDtWorkPaneUpdateInformation result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkPaneAssistant.createWorkPaneUpdateInformation", "Argument1 = {0}", i_imageUpdateInformation);

                // Both change flags are set unconditionally for every update information built
                // here.
                result = new CDtWorkPaneUpdateInformation(i_imageUpdateInformation, true);
                result.IsCompositionChanged = true;
                result.IsDocumentPrintSettingsChanged = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkPaneAssistant.createWorkPaneUpdateInformation", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///   プレビューの滑らかさを取得します。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー状態ViewModelです。</param>
        /// <returns>プレビューの滑らかさです。</returns>
        private static DtImageSmoothing getImageSmoothing(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            // Starts from None and ORs in one flag per enabled setting. For example, graphics and
            // text enabled give Graphic | Text. SettingsManager is dereferenced without a check,
            // and the only caller here invokes this only after its own null test of the view
            // model.
            DtImageSmoothing imageSmoothing = DtImageSmoothing.None;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkPaneAssistant.getImageSmoothing", "Argument1 = {0}", i_binderStatusViewModel);

                if (i_binderStatusViewModel.SettingsManager.IsSmoothOfGraphics)
                {
                    imageSmoothing |= DtImageSmoothing.Graphic;
                }

                if (i_binderStatusViewModel.SettingsManager.IsSmoothOfImage)
                {
                    imageSmoothing |= DtImageSmoothing.Image;
                }

                if (i_binderStatusViewModel.SettingsManager.IsSmoothOfText)
                {
                    imageSmoothing |= DtImageSmoothing.Text;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkPaneAssistant.getImageSmoothing", "Return = {0}", imageSmoothing);
            }

            return imageSmoothing;
        }
        #endregion
    }
}
