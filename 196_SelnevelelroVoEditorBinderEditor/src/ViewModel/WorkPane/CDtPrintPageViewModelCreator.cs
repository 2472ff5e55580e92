/*
 * Builds the preview's print-page view models from layout image information and updates them when
 * that information changes. GetCreationResult works on a copy of the pages handed to the
 * constructor. It first drops every page from the cutoff image number onward. Then, for each
 * incoming image information, it builds a fresh page through createPrintPageViewModel and either
 * merges it over the old page, replaces the old page, or appends it. It returns the new collection
 * with the changed indexes and the indexes whose cached preview images should be cleared.
 * createPrintPageViewModel derives margin and size through determineLayoutMargin and builds
 * per-page and name view models, with texts taken from the resource manager.
 * ApplyZoomModeToPrintPages instead edits the constructor's page objects in place. The zoom mode,
 * scaling mode and resource manager are fixed for the instance's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    /// 印刷ページViewModel生成機能クラスです。
    /// </summary>
    /// <remarks>
    /// このクラスのインスタンスは使い回さないでください。
    /// </remarks>
    internal class CDtPrintPageViewModelCreator
    {
        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrintPageViewModelCreator";

        #region インスタンス変数
        /// <summary>
        /// 印刷ページのViewModelのコレクション
        /// </summary>
        private ObservableCollection<CDtPrintPageViewModel> m_printPages;

        /// <summary>
        /// 論理ズームモードか否か
        /// </summary>
        private bool m_isLogicalZoom;

        /// <summary>
        /// プレビュー画面につける伸縮モード
        /// </summary>
        private System.Windows.Media.BitmapScalingMode m_previewScalingMode;

        /// <summary>
        /// リソースマネージャー
        /// </summary>
        private CDtResourceManager m_resourceManager;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtPrintPageViewModelCreator()
        {

        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_currentPrintPages">現在の印刷ページのViewModel</param>
        /// <param name="i_isLogicalZoom">論理ズームモードか否か</param>
        /// <param name="i_previewScalingMode">プレビュー画面につける伸縮モード</param>
        /// <param name="i_resourceManager">リソースマネージャー</param>
        /// <remarks>
        /// 現在の印刷ページのViewModelは新しいコレクションに格納しますが、
        /// 要素そのものは再利用するのでディープコピーではありません。
        /// </remarks>
        internal CDtPrintPageViewModelCreator(
            IEnumerable<CDtPrintPageViewModel> i_currentPrintPages,
            bool i_isLogicalZoom,
            System.Windows.Media.BitmapScalingMode i_previewScalingMode,
            CDtResourceManager i_resourceManager)
        {
            // The try/finally pairs the start log with an end log even when building the
            // collection throws, for example when i_currentPrintPages is null.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + ".CDtPrintPageViewModelCreator",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_currentPrintPages, i_isLogicalZoom, i_previewScalingMode, i_resourceManager);

                // Only the collection is new; its items are the caller's page objects.
                // ApplyZoomModeToPrintPages therefore changes pages the caller still holds, while
                // GetCreationResult edits a further copy of this collection and leaves this one as
                // it was.
                this.m_printPages = new ObservableCollection<CDtPrintPageViewModel>(i_currentPrintPages);
                // This mode is read both when new pages get their margin in
                // createPrintPageViewModel and when existing pages are re-margined in
                // applyZoomModeToPrintPage, so both follow the same zoom setting.
                this.m_isLogicalZoom = i_isLogicalZoom;
                this.m_previewScalingMode = i_previewScalingMode;
                this.m_resourceManager = i_resourceManager;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtPrintPageViewModelCreator");
            }
        }

        /// <summary>
        /// 文字列に変換します
        /// </summary>
        /// <returns>文字列に変換した値</returns>
        public override string ToString()
        {
            // Only object.ToString's text, the type's full name, follows the prefix; none of the
            // fields appear in the output.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());
        }

        #region インスタンスメソッド
        /// <summary>
        /// 生成結果を取得します。
        /// </summary>
        /// <param name="i_information">生成対象レイアウト画像の情報</param>
        /// <param name="i_documentInformationWrapper">ドキュメント情報ラッパー</param>
        /// <param name="i_isRemakeImage">作成対象のドキュメント情報を無条件に再作成するか否か</param>
        /// <param name="i_forcedRemakeImageNoList">強制的に作り直す対象のレイアウト画像NOのリスト</param>
        /// <param name="i_layoutDirection">レイアウト方向</param>
        /// <param name="i_bookOpening">開き方</param>
        /// <returns>生成結果</returns>
        internal CDtPrintPageViewModelCreationResult GetCreationResult(
            CDtImageUpdateInformation i_information,
            CDtBinderDocumentInformationWrapper i_documentInformationWrapper,
            bool i_isRemakeImage,
            IList<int> i_forcedRemakeImageNoList,
            DtLayoutDirection i_layoutDirection,
            DtBookOpening? i_bookOpening)
        {
            // Stays null if validation or page building throws, so the end log in the finally
            // block then records a null result.
            CDtPrintPageViewModelCreationResult returns = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + ".GetCreationResult",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_information, i_documentInformationWrapper, i_isRemakeImage, i_forcedRemakeImageNoList,
                    i_layoutDirection, i_bookOpening);

                // Rejections are written to the log before being thrown, the pattern used by every
                // argument check in this class.
                if (i_information == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_information");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }
                // InformationList is indexed and counted by the main loop below, so a null list is
                // rejected up front rather than failing midway.
                if (i_information.InformationList == null)
                {
                    ArgumentException exception = new ArgumentException("i_informationが不正");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }

                // The result object is created only after validation passes; the three lists
                // assigned to it below are the ones filled during this call.
                returns = new CDtPrintPageViewModelCreationResult();

                // Collects 0-based page indexes whose existing cached preview image is to be
                // discarded, filled by the cutoff step and by replacements in the loop.
                var clearCacheImageIndexes = new List<int>();
                // Collects 0-based indexes in the new collection that were replaced or appended,
                // in the order the information list was processed.
                var changedIndexes = new List<int>();
                // Works on a copy so that m_printPages still holds the pages as they were before
                // this call. Old pages are looked up in this copy as it changes.
                var createdCollection = new ObservableCollection<CDtPrintPageViewModel>(this.m_printPages);

                #region 強制作り直し対象レイアウト画像NOのリスト作成
                // The caller's forced list is copied because matched numbers are removed from it
                // in the loop. When i_isRemakeImage is true, the list is left empty because every
                // existing page is replaced anyway.
                List<int> forcedCreateImageNoList = null;
                if (i_forcedRemakeImageNoList != null && !i_isRemakeImage)
                {
                    forcedCreateImageNoList = new List<int>(i_forcedRemakeImageNoList);
                }
                else
                {
                    forcedCreateImageNoList = new List<int>();
                }
                #endregion

                // 表紙差し替え指定の場合は、差し替え対象と差し替え後削除対象の既存プレビュー画像を削除します。
                int cutoffImageNo = i_information.CutoffImageNo;
                // Example: with 5 existing pages and CutoffImageNo 3, start is 2 and indexes 4, 3
                // and 2 are removed and queued for cache clearing. A cutoff of 0 or less, or one
                // larger than the page count (such as 6 here), leaves the copy untouched. A cutoff
                // of 1 removes every page.
                if (0 < cutoffImageNo  // 表紙差し替え指定
                    && cutoffImageNo <= createdCollection.Count)   // 指定したレイアウト画像NOが表紙差し替え前にあった場合
                {
                    // 印刷ページは0ベースです。レイアウト画像NOは1ベースです。0は0ベースでは-1のため、最小値は0とします。
                    int start = Math.Max(0, i_information.CutoffImageNo - 1);
                    // Removing from the end keeps the not-yet-visited lower indexes stable, so
                    // RemoveAt always hits the intended page.
                    for (int index = createdCollection.Count - 1; start <= index; --index)
                    {
                        createdCollection.RemoveAt(index);

                        // 既存プレビュー画像を削除対象のレイアウト画像NOのリストに追加します。
                        clearCacheImageIndexes.Add(index);
                    }
                }

                // The count is read once; the information list itself is never modified in this
                // loop.
                var informationList = i_information.InformationList;
                int informationCount = informationList.Count;
                for (int index = 0; index < informationCount; ++index)
                {
                    var information = informationList[index];

                    // 印刷ページは0ベースです。レイアウト画像NOは1ベースです。0は0ベースでは-1のため、最小値は0とします。
                    int imageNoIndex = Math.Max(0, information.ImageNo - 1);
                    // A new page is built for every information entry whichever branch follows.
                    // Image numbers 1 and 0 both map to index 0, so either one lands on the first
                    // page.
                    CDtPrintPageViewModel newPrintPage = this.createPrintPageViewModel(information,
                        i_documentInformationWrapper,
                        i_layoutDirection,
                        i_bookOpening);

                    // An index inside the copy updates an existing page. Any other index is
                    // appended at the end, not at imageNoIndex. For example, with 3 pages, ImageNo
                    // 7 becomes index 3.
                    if (imageNoIndex < createdCollection.Count)
                    {
                        // True selects the merge branch, which may carry over the old preview
                        // image. False selects plain replacement, with the old cached image always
                        // queued for clearing.
                        bool needsClearCache = true;

                        // プレビューの強制作り直し対象ではない場合は
                        // イメージの変更チェックを行います。(create_every_time=falseの場合)
                        // プレビューの強制作り直し対象の場合はキャッシュクリアを行います。
                        if (!i_isRemakeImage)
                        {
                            // The lookup runs only while forced numbers remain, so an empty list
                            // skips the search for every page.
                            if (forcedCreateImageNoList != null && 0 < forcedCreateImageNoList.Count)
                            {
                                // 強制作り直し対象にレイアウト画像NOが含まれているか判定します。
                                int foundIndex = forcedCreateImageNoList.IndexOf(imageNoIndex + 1);
                                // Example: with a forced list [2, 5] and imageNoIndex 1, number 2
                                // is found at position 0 and removed, leaving [5]. A second entry
                                // for image 2 in the same call would then take the merge branch.
                                if (0 <= foundIndex)
                                {
                                    // 強制作り直し対象の場合は既存プレビュー画像を削除
                                    needsClearCache = false;

                                    // 見つかったらリストから削除します。
                                    forcedCreateImageNoList.RemoveAt(foundIndex);
                                }
                            }
                        }
                        else
                        {
                            // プレビューの強制作り直しの場合は
                            // イメージの変更チェックを行いません。(create_every_time=trueの場合)
                            needsClearCache = false;
                        }

                        // The merge branch keeps the old page's image and state when its
                        // ImageInformation is equal, or unconditionally when the update effect is
                        // FadeIn.
                        if (needsClearCache)
                        {
                            // Effect belongs to the whole update information, so every merged page
                            // in this call gets the same FadeIn treatment.
                            bool isForceUpdatableImage = i_information.Effect.Equals(DtImageUpdateEffect.FadeIn);
                            // The old page is read from createdCollection before
                            // createdCollection[imageNoIndex] is overwritten just below, so pages
                            // removed by the cutoff step or appended earlier in this loop are
                            // taken into account.
                            var currentPrintPage = createdCollection[imageNoIndex];

                            // 既存の印刷ページに次回イメージ作成要求の情報をマージします。
                            CDtPrintPageViewModelCreator.mergePrintPageViewModel(currentPrintPage, isForceUpdatableImage, newPrintPage);
                            // Only the copy is updated; the old page object itself is not changed
                            // by the merge, which only writes into newPrintPage.
                            createdCollection[imageNoIndex] = newPrintPage;

                            // Every existing index touched by the loop is reported as changed,
                            // whether the old image was kept or dropped.
                            changedIndexes.Add(imageNoIndex);

                            // 既存プレビュー画像があり、新規プレビュー画像が引き継がれなかった場合は既存プレビュー画像を削除します。
                            if (currentPrintPage.PreviewImage != null
                                && newPrintPage.PreviewImage == null)
                            {
                                // Happens when the ImageInformation differed, so
                                // mergePrintPageViewModel copied nothing. Under FadeIn the image
                                // is always carried over, so this is never reached in that case.
                                clearCacheImageIndexes.Add(imageNoIndex);
                            }

                            // 強制的に差し替える対象のレイアウト画像NOの場合は、イメージを初期状態に戻します。
                            if (isForceUpdatableImage)
                            {
                                // These two writes override the state and flag that the merge just
                                // copied, while the carried-over PreviewImage stays on the page.
                                newPrintPage.ImageState = DtImageCreateState.Creating;
                                newPrintPage.IsUpdated = false;
                            }
                        }
                        else
                        {
                            // Forced or full remakes never compare image information; the fresh
                            // page keeps its own initial image state.
                            createdCollection[imageNoIndex] = newPrintPage;
                            // The index is queued for clearing even when the old page had no
                            // preview image, unlike the merge branch, which first checks for one.
                            changedIndexes.Add(imageNoIndex);

                            // キャッシュクリアの場合は既存のキャッシュは削除する。
                            clearCacheImageIndexes.Add(imageNoIndex);
                        }
                    }
                    else
                    {
                        // 新規のインデックス。
                        changedIndexes.Add(createdCollection.Count);
                        // The changed index was recorded before Add, so it equals the position the
                        // new page receives.
                        createdCollection.Add(newPrintPage);
                    }
                }

                #region 作る必要のない情報コレクションのクリア
                // The list may name indexes from both the cutoff step and the loop, in the order
                // they were found.
                returns.ClearCacheImageIndexList = clearCacheImageIndexes;
                #endregion

                #region 処理中の情報コレクションの作成
                returns.ChangedIndexList = changedIndexes;
                #endregion

                #region 生成した印刷ページViewModelのコレクションの作成
                // The new collection is only returned; m_printPages still holds the pre-call
                // pages, so the caller decides whether to adopt the result.
                returns.CreatedCollection = createdCollection;
                #endregion
            }
            finally
            {
                // Logged in the finally block, so a failed call logs a null result before the
                // exception propagates.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetCreationResult", "Return = {0}", returns);
            }
            return returns;
        }

        /// <summary>
        /// ズームモード（通常・論理）に応じて印刷ページViewModelのコレクションの情報を書き換えます。
        /// </summary>
        /// <param name="i_layoutDirection">レイアウト方向を表します。</param>
        internal void ApplyZoomModeToPrintPages(DtLayoutDirection i_layoutDirection)
        {
            // Only the pages given to the constructor are re-margined here, not a collection
            // produced by GetCreationResult unless it was passed into a new instance.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + ".ApplyZoomModeToPrintPages",
                    "Argument1 = {0}",
                    i_layoutDirection);

                // Each page is changed in place, so any view bound to these shared objects sees
                // the new margin and size.
                foreach (CDtPrintPageViewModel printPage in this.m_printPages)
                {
                    this.applyZoomModeToPrintPage(printPage, i_layoutDirection);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ApplyZoomModeToPrintPages");
            }
        }
        #endregion

        #region ユーティリティメソッド
        /// <summary>
        /// 対象レイアウト画像を元に余白を算出します。
        /// </summary>
        /// <param name="i_information">対象レイアウト画像の情報</param>
        /// <param name="i_direction">対象レイアウト画像の方向</param>
        /// <param name="i_isLogicalZoom">論理ズームモードか否か</param>
        /// <returns>余白</returns>
        internal static System.Windows.Thickness DetermineLayoutMargin(
            CDtImageInformation i_information,
            DtLayoutDirection i_direction,
            bool i_isLogicalZoom)
        {
            // Pre-set so that the end log has a value even if the null check throws.
            System.Windows.Thickness margin = CDtWorkPaneDefines.MARGIN_ONE_SIDE;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + ".DetermineLayoutMargin",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_information, i_direction, i_isLogicalZoom);

                // The public entry rejects a null information, whereas the private
                // determineLayoutMargin quietly returns the one-side margin for null.
                if (i_information == null)
                {
                    throw new ArgumentNullException("i_information");
                }

                // The result depends only on PrintStyle, PaperSide, the direction and the zoom
                // flag, so this static method can be called without an instance.
                margin = CDtPrintPageViewModelCreator.determineLayoutMargin(i_information, i_direction, i_isLogicalZoom);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".DetermineLayoutMargin", "Return = {0}", margin);
            }
            return margin;
        }

        /// <summary>
        /// ページ種別リソースキーを決めます。
        /// </summary>
        /// <param name="i_sideType">描画面種別</param>
        /// <param name="i_printStyle">印刷様式</param>
        /// <param name="i_paperSide">表裏面</param>
        /// <param name="i_imageType">画像種別</param>
        /// <returns>ページ種別リソースキー</returns>
        private static string getDecorationNameResourceKey(
            DtSideType i_sideType,
            DtPrintStyle i_printStyle,
            DtPaperSide i_paperSide,
            DtImageType i_imageType)
        {
            // Side types other than the four handled below give an empty key, which makes
            // createNameViewModel leave PaperName unset.
            string returns = string.Empty;
            switch (i_sideType)
            {
                case DtSideType.FrontCoverPrintableArea:
                    // Only the front cover looks at the image type, because only its Booklet case
                    // chooses the key by the image's left or right area.
                    returns = CDtPrintPageViewModelCreator.getFrontCoverResourceKey(i_printStyle, i_paperSide, i_imageType);
                    break;
                case DtSideType.BackCoverPrintableArea:
                    returns = CDtPrintPageViewModelCreator.getBackCoverResourceKey(i_printStyle, i_paperSide);
                    break;
                case DtSideType.TabPaper:
                    returns = CDtPrintPageViewModelCreator.getTabPaperResourceKey(i_printStyle, i_paperSide);
                    break;
                case DtSideType.InsertedSheetForCover:
                    returns = CDtPrintPageViewModelCreator.getInsertedSheetResourceKey(i_printStyle, i_paperSide);
                    break;
            }
            return returns;
        }

        /// <summary>
        /// 表紙表面印刷可能領域,表紙差し替え可能領域のページ種別リソースキーを決めます。
        /// </summary>
        /// <param name="i_printStyle">印刷様式</param>
        /// <param name="i_paperSide">表裏面</param>
        /// <param name="i_imageType">画像種別</param>
        /// <returns>表紙のページ種別リソースキー</returns>
        private static string getFrontCoverResourceKey(
            DtPrintStyle i_printStyle,
            DtPaperSide i_paperSide,
            DtImageType i_imageType)
        {
            // Any print style, paper side or image type not matched below yields an empty key and
            // so no paper name.
            string returns = string.Empty;
            switch (i_printStyle)
            {
                case DtPrintStyle.OneSide:
                    returns = "PREVIEW_FRAME_PAGE_NAME_FRONT_COVER";
                    break;
                case DtPrintStyle.BothSides:
                    // For BothSides a paper side other than Front or Back leaves the key empty.
                    if (i_paperSide.Equals(DtPaperSide.Front))
                    {
                        returns = "PREVIEW_FRAME_PAGE_NAME_FRONT_COVER_FRONT_SIDE";
                    }
                    else if (i_paperSide.Equals(DtPaperSide.Back))
                    {
                        returns = "PREVIEW_FRAME_PAGE_NAME_FRONT_COVER_BACK_SIDE";
                    }
                    break;
                case DtPrintStyle.Booklet:
                    // For Booklet the paper side is ignored: the left cover area or a normal image
                    // is treated as the front side, and the right area as the back side.
                    if (i_imageType.Equals(DtImageType.Normal)
                        || i_imageType.Equals(DtImageType.CoverPrintableAreaLeft))
                    {
                        returns = "PREVIEW_FRAME_PAGE_NAME_FRONT_COVER_FRONT_SIDE";
                    }
                    else if (i_imageType.Equals(DtImageType.CoverPrintableAreaRight))
                    {
                        returns = "PREVIEW_FRAME_PAGE_NAME_FRONT_COVER_BACK_SIDE";
                    }
                    break;
            }
            return returns;
        }

        /// <summary>
        /// 裏表紙表面印刷可能領域,裏表紙差し替え可能領域のページ種別リソースキーを決めます。
        /// </summary>
        /// <param name="i_printStyle">印刷様式</param>
        /// <param name="i_paperSide">表裏面</param>
        /// <returns>裏表紙のページ種別リソースキー</returns>
        private static string getBackCoverResourceKey(
            DtPrintStyle i_printStyle,
            DtPaperSide i_paperSide)
        {
            // Unlike the front cover, Booklet has no case here, so a booklet back cover gets an
            // empty key and no paper name.
            string returns = string.Empty;
            switch (i_printStyle)
            {
                case DtPrintStyle.OneSide:
                    returns = "PREVIEW_FRAME_PAGE_NAME_BACK_COVER";
                    break;
                case DtPrintStyle.BothSides:
                    if (i_paperSide.Equals(DtPaperSide.Front))
                    {
                        returns = "PREVIEW_FRAME_PAGE_NAME_BACK_COVER_FRONT_SIDE";
                    }
                    else if (i_paperSide.Equals(DtPaperSide.Back))
                    {
                        returns = "PREVIEW_FRAME_PAGE_NAME_BACK_COVER_BACK_SIDE";
                    }
                    break;
            }
            return returns;
        }

        /// <summary>
        /// 仕切紙の親展の文言のリソースキーを決めます。
        /// </summary>
        /// <param name="i_printStyle">印刷様式</param>
        /// <param name="i_paperSide">表裏面</param>
        /// <returns>仕切紙の親展の文言のリソースキー</returns>
        private static string getTabPaperResourceKey(
            DtPrintStyle i_printStyle,
            DtPaperSide i_paperSide)
        {
            // The text found for these tab-paper keys is later used by createNameViewModel as a
            // format string with the chapter number as its argument.
            string returns = string.Empty;
            switch (i_printStyle)
            {
                case DtPrintStyle.OneSide:
                    returns = "PREVIEW_FRAME_PAGE_NAME_TAB_PAPER";
                    break;
                case DtPrintStyle.BothSides:
                    if (i_paperSide.Equals(DtPaperSide.Front))
                    {
                        returns = "PREVIEW_FRAME_PAGE_NAME_TAB_PAPER_FRONT_SIDE";
                    }
                    else if (i_paperSide.Equals(DtPaperSide.Back))
                    {
                        returns = "PREVIEW_FRAME_PAGE_NAME_TAB_PAPER_BACK_SIDE";
                    }
                    break;
            }
            return returns;
        }

        /// <summary>
        /// 差し込み紙の親展の文言のリソースキーを決めます。
        /// </summary>
        /// <param name="i_printStyle">印刷様式</param>
        /// <param name="i_paperSide">表裏面</param>
        /// <returns>差し込み紙の親展の文言のリソースキー</returns>
        private static string getInsertedSheetResourceKey(
            DtPrintStyle i_printStyle,
            DtPaperSide i_paperSide)
        {
            // As with the back cover, Booklet and any other style fall through to an empty key.
            string returns = string.Empty;
            switch (i_printStyle)
            {
                case DtPrintStyle.OneSide:
                    returns = "PREVIEW_FRAME_PAGE_NAME_INSERTED_SHEET";
                    break;
                case DtPrintStyle.BothSides:
                    if (i_paperSide.Equals(DtPaperSide.Front))
                    {
                        returns = "PREVIEW_FRAME_PAGE_NAME_INSERTED_SHEET_FRONT_SIDE";
                    }
                    else if (i_paperSide.Equals(DtPaperSide.Back))
                    {
                        returns = "PREVIEW_FRAME_PAGE_NAME_INSERTED_SHEET_BACK_SIDE";
                    }
                    break;
            }
            return returns;
        }

        /// <summary>
        /// 余白を決めます。
        /// </summary>
        /// <param name="i_information">レイアウト画像の情報</param>
        /// <param name="i_direction">対象レイアウト画像の方向</param>
        /// <param name="i_isLogicalZoom">論理ズームモードか否か</param>
        /// <returns>余白</returns>
        private static System.Windows.Thickness determineLayoutMargin(
            CDtImageInformation i_information,
            DtLayoutDirection i_direction,
            bool i_isLogicalZoom)
        {
            // A null information or an unmatched print style keeps this one-side margin.
            System.Windows.Thickness returns = CDtWorkPaneDefines.MARGIN_ONE_SIDE;
            if (i_information != null)
            {
                // Callers add the returned margin to the image size to get the page size, so this
                // choice also decides page width and height.
                if (i_information.PrintStyle.Equals(DtPrintStyle.OneSide))
                {
                    returns = CDtWorkPaneDefines.MARGIN_ONE_SIDE;
                }
                else if (i_information.PrintStyle.Equals(DtPrintStyle.BothSides))
                {
                    if (i_information.PaperSide.Equals(DtPaperSide.Front))
                    {
                        returns = CDtWorkPaneDefines.MARGIN_BOTH_SIDES_FRONT;
                    }
                    else
                    {
                        // Front and back of a double-sided sheet then get the same margin, so both
                        // pages come out the same size.
                        if (i_isLogicalZoom) // 論理ズームは表面と同じ用紙にする
                        {
                            returns = CDtWorkPaneDefines.MARGIN_BOTH_SIDES_FRONT;
                        }
                        else // 物理ズーム
                        {
                            returns = CDtWorkPaneDefines.MARGIN_BOTH_SIDES_BACK;
                        }
                    }
                }
                else if (i_information.PrintStyle.Equals(DtPrintStyle.Booklet))
                {
                    // 綴じしろ箇所の余白が大きく、反対側が小さくなります。
                    returns = CDtWorkPaneDefines.MARGIN_BOOKLET;

                    // 右綴じの場合は左右入れ替えます。
                    if (DtLayoutDirection.RightToLeft.Equals(i_direction))
                    {
                        double temporary = returns.Left;
                        returns.Left = returns.Right;
                        returns.Right = temporary;
                    }
                }
                #region 余白を統一
                // Example with hypothetical values: Left 5, Right 20, Top 10 and Bottom 8 become
                // 20, 20, 10 and 10. In logical zoom, the booklet left-right swap above therefore
                // has no effect on the result.
                if (i_isLogicalZoom)
                {
                    double maxHorizontal = Math.Max(returns.Left, returns.Right);
                    returns.Left = maxHorizontal;
                    returns.Right = maxHorizontal;

                    double maxVertical = Math.Max(returns.Top, returns.Bottom);
                    returns.Top = maxVertical;
                    returns.Bottom = maxVertical;
                }
                #endregion
            }
            return returns;
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 印刷ページのViewModelを生成します。
        /// </summary>
        /// <param name="i_information">生成対象レイアウト画像の情報</param>
        /// <param name="i_documentInformationWrapper">ドキュメント情報ラッパー</param>
        /// <param name="i_layoutDirection">レイアウト方向</param>
        /// <param name="i_bookOpening">開き方</param>
        /// <returns>印刷ページのViewModel</returns>
        private CDtPrintPageViewModel createPrintPageViewModel(
            CDtImageInformation i_information,
            CDtBinderDocumentInformationWrapper i_documentInformationWrapper,
            DtLayoutDirection i_layoutDirection,
            DtBookOpening? i_bookOpening)
        {
            // Stays null if building throws, so the end log then records null.
            CDtPrintPageViewModel returns = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".createPrintPageViewModel",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_information, i_documentInformationWrapper, i_layoutDirection, i_bookOpening);

                #region 基本情報の設定
                // 配置画像情報
                returns = new CDtPrintPageViewModel();
                // The information is kept on the page so that mergePrintPageViewModel can compare
                // it later and applyZoomModeToPrintPage can recompute the margin from it.
                returns.ImageInformation = i_information;
                returns.ImageNo = i_information.ImageNo;

                // 余白
                returns.Margin = CDtPrintPageViewModelCreator.determineLayoutMargin(i_information, i_layoutDirection, this.m_isLogicalZoom);

                // 印刷ページの領域は、印刷ページViewModelが保持する領域。
                // 印刷ページの中には複数のページの集まり(レイアウト画像の領域)・親展の文言の領域・
                // ページ番号の文言の領域・ページごとの画像の切り出し領域がある。
                returns.Height = Math.Max(i_information.ImageSize.Height, 50d);
                // The 50 floor applies to the image part only, before margins. Example: image
                // height 30 with top and bottom margins of 10 gives 50 + 20 = 70.
                returns.Height += returns.Margin.Top + returns.Margin.Bottom;

                // The width follows the same rule, floor of 50 plus left and right margins.
                // applyZoomModeToPrintPage relies on this "content plus margin" shape when it
                // re-margins a page.
                returns.Width = Math.Max(i_information.ImageSize.Width, 50d);
                returns.Width += returns.Margin.Left + returns.Margin.Right;

                // 伸縮モード
                returns.PreviewImageScalingMode = this.m_previewScalingMode;
                #endregion

                // 分割領域ごとのViewModel
                IList<CDtLayoutInformation> informations = i_information.LayoutInformations;
                // A null or empty layout list gives a page with size and margin but no side areas,
                // pages, names or page number text.
                if (informations != null && 0 < informations.Count)
                {
                    // 分割領域ごとのViewModelの中の各ページに適用するインデックスです。
                    int offset = 0;

                    // Layouts are handled in list order; their pages are appended to one shared
                    // Pages list, which offset later slices per layout.
                    for (int index = 0; index < informations.Count; ++index)
                    {
                        CDtLayoutInformation layoutInformation = informations[index];
                        // Null layout entries are skipped entirely and don't advance offset.
                        if (layoutInformation != null)
                        {
                            // Each non-null layout adds exactly one side area, in the same order
                            // as the layouts.
                            returns.SideAreas.Add(layoutInformation.ImageDivisionArea);

                            int pageCount = layoutInformation.PageInformations.Count;
                            for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
                            {
                                // pageIndex is always in range here, so createPageViewModel's
                                // range check never fires from this loop.
                                CDtPageViewModel page = CDtPrintPageViewModelCreator.createPageViewModel(
                                    layoutInformation,
                                    pageIndex,
                                    i_documentInformationWrapper,
                                    returns.ImageNo);
                                // Pages from all layouts are added in layout order; they are not
                                // reordered by layout direction as the names are.
                                returns.Pages.Add(page);
                            }

                            // 装丁以外はページ番号を表示
                            if (!i_information.PrintStyle.Equals(DtPrintStyle.Booklet))
                            {
                                // 先頭のページ番号を文言として表示
                                if (0 < layoutInformation.LayoutablePageNo)
                                {
                                    // Each layout with a positive number overwrites the previous
                                    // text. Example: layouts numbered 3 and 4 leave "4".
                                    returns.PageNoText = layoutInformation.LayoutablePageNo.ToString(System.Globalization.CultureInfo.CurrentCulture);
                                }
                            }

                            // このイメージ向きのみのPageを抽出する
                            var pages = returns.Pages.Skip(offset).Take(pageCount).ToList();

                            #region 表示名(ページ名、用紙名)の作成
                            // A null i_bookOpening matches neither value, so the flag stays false.
                            bool isTopOrBottomOpening = false;
                            if (DtBookOpening.OPENING_TOP.Equals(i_bookOpening)
                                || DtBookOpening.OPENING_BOTTOM.Equals(i_bookOpening))
                            {
                                isTopOrBottomOpening = true;
                            }

                            // Only this layout's pages are passed, so the page name spans just the
                            // pages drawn in this layout.
                            var nameViewModel = this.createNameViewModel(pages, i_information, layoutInformation, isTopOrBottomOpening);
                            #endregion

                            // 表示名
                            if (DtLayoutDirection.LeftToRight.Equals(i_layoutDirection)) // 左綴じ
                            {
                                // Left-to-right keeps names in layout order.
                                returns.Names.Add(nameViewModel);
                            }
                            else // 右綴じ・上綴じ
                            {
                                // Every other direction inserts at the front, reversing the order.
                                // Example: layouts A, B and C give names C, B, A.
                                returns.Names.Insert(0, nameViewModel);
                            }

                            // Advances by this layout's page count so that the next layout's
                            // Skip(offset).Take(pageCount) selects only its own pages. Example:
                            // layouts of 2 and 3 pages take items 0–1 and then 2–4.
                            offset += pageCount;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createPrintPageViewModel", "Return = {0}", returns);
            }
            return returns;
        }

        /// <summary>
        /// ズームモード（通常・論理）に応じて印刷ページViewModelの情報を書き換えます。
        /// </summary>
        /// <param name="i_printPageViewModel">印刷ページViewModel</param>
        /// <param name="i_layoutDirection">レイアウト方向を表します。</param>
        private void applyZoomModeToPrintPage(CDtPrintPageViewModel i_printPageViewModel, DtLayoutDirection i_layoutDirection)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".applyZoomModeToPrintPage",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_printPageViewModel, i_layoutDirection);
                // Only a failed page gets its IsUpdated flag set; other states keep their flag.
                if (i_printPageViewModel.ImageState.Equals(DtImageCreateState.CreateFailure))
                {
                    i_printPageViewModel.IsUpdated = true;
                }
                // Retry counting restarts for every page on each zoom change, whatever its state.
                i_printPageViewModel.ResetRetryCount();
                System.Windows.Thickness beforeMargin = i_printPageViewModel.Margin;
                // The information stored when the page was created is reused, so only the zoom
                // mode and direction change the result.
                System.Windows.Thickness newMargin = CDtPrintPageViewModelCreator.determineLayoutMargin(
                    i_printPageViewModel.ImageInformation, i_layoutDirection, this.m_isLogicalZoom);
                // The difference in total horizontal margin, old minus new. Example: old 5 and 20
                // (sum 25), new 20 and 20 (sum 40) give -15, so the width grows by 15 below.
                double horizontalGap = beforeMargin.Left - newMargin.Left + (beforeMargin.Right - newMargin.Right);
                double verticalGap = beforeMargin.Top - newMargin.Top + (beforeMargin.Bottom - newMargin.Bottom);

                // Subtracting the gaps keeps the image part of the size, including its floor of
                // 50, unchanged, so only the margin share of the width and height changes.
                i_printPageViewModel.Margin = newMargin;
                i_printPageViewModel.Width -= horizontalGap;   // 余白の差分だけ幅を調整する
                i_printPageViewModel.Height -= verticalGap;  // 余白の差分だけ高さを調整する
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".applyZoomModeToPrintPage");
            }
        }

        /// <summary>
        /// 表示名を決めます。
        /// </summary>
        /// <param name="i_pages">1枚分のページ情報</param>
        /// <param name="i_imageInformation">対象レイアウト画像の情報</param>
        /// <param name="i_layoutInformation">画像1枚の各レイアウトの情報</param>
        /// <param name="i_isTopOrBottomOpening">上綴じ、下綴じなのか</param>
        /// <returns>表示名</returns>
        private CDtNameViewModel createNameViewModel(
            IList<CDtPageViewModel> i_pages,
            CDtImageInformation i_imageInformation,
            CDtLayoutInformation i_layoutInformation,
            bool i_isTopOrBottomOpening)
        {
            // Stays null if building throws, so the end log then records null.
            CDtNameViewModel returns = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".createNameViewModel",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_pages, i_imageInformation, i_layoutInformation, i_isTopOrBottomOpening);
                returns = new CDtNameViewModel();

                #region ページ名の作成
                // 上とじの場合は上面と下面に同じ内容が描画されるため
                // 内容の幅は用紙の幅をレイアウト数で等分したサイズとする。
                if (i_isTopOrBottomOpening)
                {
                    // Example: an image 600 wide with 2 layouts gives names 300 wide. The divisor
                    // counts every layout entry, including null ones; it is never zero because
                    // this is called from inside the loop over those layouts.
                    returns.Width = i_imageInformation.ImageSize.Width / i_imageInformation.LayoutInformations.Count;
                }
                else
                {
                    // Otherwise the name spans only this layout's own division area.
                    returns.Width = i_layoutInformation.ImageDivisionArea.Width;
                }

                CDtCompositionPlace firstPosition = i_layoutInformation.FirstPosition;
                CDtCompositionPlace lastPosition = i_layoutInformation.LastPosition;
                // Returns null unless the first place is a chapter position, in which case the
                // name has no page text.
                returns.PageName = this.createPageName(i_pages, firstPosition, lastPosition);
                #endregion

                #region 用紙名の作成
                // An empty key means this side type, style and side combination has no paper name.
                string resourceKey = CDtPrintPageViewModelCreator.getDecorationNameResourceKey(
                    i_layoutInformation.SideType,
                    i_imageInformation.PrintStyle,
                    i_imageInformation.PaperSide,
                    i_imageInformation.ImageType);
                // With an empty key, PaperName is not assigned and keeps whatever value the new
                // view model starts with.
                if (!string.IsNullOrEmpty(resourceKey))
                {
                    // 用紙名(resourceKeyが存在していないものもあるのでnull)
                    string text = this.m_resourceManager.FindResource(resourceKey) as string;
                    if (DtSideType.TabPaper.Equals(i_layoutInformation.SideType))
                    {
                        // Example: ChapterIndex 0 becomes 1 in the tab-paper text.
                        int targetPage = firstPosition.ChapterIndex + 1;
                        text = string.Format(CultureInfo.CurrentCulture, text, targetPage);
                    }
                    // Non-tab sides use the looked-up text as it is, without formatting.
                    returns.PaperName = text;
                }
                #endregion
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createNameViewModel", "Return = {0}", returns);
            }
            return returns;
        }

        /// <summary>
        /// ページ名を指定の描画面種別の印刷対象ページから取得します。
        /// </summary>
        /// <param name="i_pages">1枚分のページ情報</param>
        /// <param name="i_firstPlace">指定の描画面種別の先頭のページ情報</param>
        /// <param name="i_lastPlace">指定の描画面種別の最後のページ情報</param>
        /// <returns>ページ名</returns>
        private string createPageName(
            IList<CDtPageViewModel> i_pages,
            CDtCompositionPlace i_firstPlace,
            CDtCompositionPlace i_lastPlace)
        {
            // Stays null when the first place isn't a chapter position, so pages that don't start
            // a chapter get no page name.
            string returns = null;
            if (i_firstPlace.PositionType.Equals(CDtCompositionPlace.DtPositionType.Chapter))
            {
                // 先頭が目次なのか
                bool isFirstPageHeadContents = i_pages.First().IsContents;
                // i_pages must hold at least one page here, because First() throws on an empty
                // list.
                returns = this.createPageName(i_firstPlace, isFirstPageHeadContents);

                // ページが複数ある場合は、先頭と最後のページ名を連結します。
                if (1 < i_pages.Count)
                {
                    // 最後が目次なのか
                    bool isLastPageHeadContents = i_pages.Last().IsContents;
                    string last = this.createPageName(i_lastPlace, isLastPageHeadContents);
                    // This resource is used as a format string that takes the first and last page
                    // names as its two arguments.
                    string text = this.m_resourceManager.FindResource("GL_BND_0006_0003") as string;
                    returns = string.Format(CultureInfo.CurrentCulture, text, returns, last);

                    // 先頭と最後のどちらも目次でない場合は、途中の目次の有無を表記する
                    if (!isFirstPageHeadContents && !isLastPageHeadContents)
                    {
                        // Example: 4 pages give 2 middle pages (positions 1 and 2); 2 pages give 0
                        // and the check is skipped.
                        var middlePageCount = i_pages.Count - 2;
                        if (0 < middlePageCount)
                        {
                            // ページ一覧の先頭要素を除いて終端要素を除いた、途中の要素を対象にする
                            if (i_pages.Skip(1).Take(middlePageCount).Any(page => page.IsContents))
                            {
                                // The suffix marks a contents page somewhere inside the range.
                                // When either end is a contents page, that end's own name already
                                // carries the contents suffix instead.
                                string ka = this.m_resourceManager.FindResource("GL_BND_0006_0017") as string;
                                returns += ka;
                            }
                        }
                    }
                }
            }
            return returns;
        }

        /// <summary>
        /// ページ名を作ります。
        /// </summary>
        /// <param name="i_compositionPlace">ページの位置情報</param>
        /// <param name="i_isContents">目次ページか否か</param>
        /// <returns>ページ名</returns>
        private string createPageName(
            CDtCompositionPlace i_compositionPlace,
            bool i_isContents)
        {
            // Null for places that aren't chapters. A null last name given to string.Format above
            // is rendered as empty text.
            string returns = null;
            if (i_compositionPlace.PositionType.Equals(CDtCompositionPlace.DtPositionType.Chapter))
            {
                // This resource text takes the 1-based chapter number and page number as its two
                // arguments.
                string text = this.m_resourceManager.FindResource("GL_BND_0006_0002") as string;

                // Example: ChapterIndex 0 and PageIndex 4 are shown as 1 and 5.
                returns = string.Format(CultureInfo.CurrentCulture,
                    text,
                    i_compositionPlace.ChapterIndex + 1, // IndexベースからNo表示用に書き換えるのは表示直前でやるしかない
                    i_compositionPlace.PageIndex + 1);
                if (i_isContents)
                {
                    // The suffix is appended after formatting, so it follows the chapter and page
                    // numbers.
                    string ka = this.m_resourceManager.FindResource("GL_BND_0006_0016") as string;
                    returns += ka;
                }
            }
            return returns;
        }

        /// <summary>
        /// ページのViewModelを作ります。
        /// </summary>
        /// <param name="i_layoutInformation">各レイアウトの情報</param>
        /// <param name="i_pageIndex">各レイアウトの情報の中のページ情報のインデックス</param>
        /// <param name="i_documentInformationWrapper">ドキュメント情報ラッパー</param>
        /// <param name="i_imageNo">レイアウト画像No</param>
        /// <returns>ページのViewModel</returns>
        private static CDtPageViewModel createPageViewModel(
            CDtLayoutInformation i_layoutInformation,
            int i_pageIndex,
            CDtBinderDocumentInformationWrapper i_documentInformationWrapper,
            int i_imageNo)
        {
            // Stays null if a check throws, so the end log then records null.
            CDtPageViewModel returns = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".createPageViewModel",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_layoutInformation, i_pageIndex, i_documentInformationWrapper, i_imageNo);

                if (i_layoutInformation == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_layoutInformation");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }
                // A null page list is reported under the i_layoutInformation parameter name, since
                // it belongs to that argument.
                if (i_layoutInformation.PageInformations == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_layoutInformation");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }
                // Valid indexes run from 0 to PageInformations.Count - 1. Example: with 3 pages, 3
                // is rejected.
                if (i_pageIndex < 0 || i_layoutInformation.PageInformations.Count <= i_pageIndex)
                {
                    ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_pageIndex");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }
                // The wrapper is required because the contents flag is read from it at the end.
                if (i_documentInformationWrapper == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_documentInformationWrapper");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }

                // ページの座標はレイアウト位置の座標を加算して求めます。
                System.Windows.Rect rectangle = i_layoutInformation.Rectangle;

                // Visible and division areas are stored relative to their layout, so each one is
                // shifted by the layout rectangle's origin below.
                CDtPageInformation pageInformation = i_layoutInformation.PageInformations[i_pageIndex];
                returns = new CDtPageViewModel();
                returns.ImageNo = i_imageNo;
                returns.Width = pageInformation.VisibleArea.Width;
                returns.Height = pageInformation.VisibleArea.Height;
                // Example: a visible area at X 10 inside a layout at X 300 gives a page X of 310.
                returns.X = pageInformation.VisibleArea.X + rectangle.X;
                returns.Y = pageInformation.VisibleArea.Y + rectangle.Y;

                returns.Layout = i_layoutInformation.Layout;
                returns.LayoutOrder = i_layoutInformation.LayoutOrder;

                // 分割領域もレイアウト位置の分だけ移動させる。
                returns.DivisionArea = System.Windows.Rect.Offset(
                    pageInformation.DivisionArea, rectangle.X, rectangle.Y);
                returns.ImageDivisionArea = System.Windows.Rect.Offset(
                    pageInformation.ImageDivisionArea, rectangle.X, rectangle.Y);

                // The document page index comes from the page information, not from i_pageIndex,
                // which is only the position within this layout.
                returns.PageIndex = pageInformation.PageIndex;

                // This flag feeds createPageName's contents suffixes for the first, last and
                // middle pages.
                returns.IsContents = i_documentInformationWrapper.IsContentsPage(returns.PageIndex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createPageViewModel", "Return = {0}", returns);
            }
            return returns;
        }

        /// <summary>
        /// 印刷ページのViewModelをマージします。
        /// </summary>
        /// <param name="i_currentPrintPage">現印刷ページ</param>
        /// <param name="i_isWithoutImageInformationComparison">強制的にプレビュー画像を更新するか否か</param>
        /// <param name="io_newPrintPage">マージ後新印刷ページ</param>
        private static void mergePrintPageViewModel(CDtPrintPageViewModel i_currentPrintPage, bool i_isWithoutImageInformationComparison, CDtPrintPageViewModel io_newPrintPage)
        {
            try
            {
                // The first and third arguments are logged as fixed text here; the line after logs
                // the actual objects at information level.
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".mergePrintPageViewModel",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    "i_currentPrintPage", i_isWithoutImageInformationComparison, "CDtPrintPageViewModel");
                CDtDefines.Logger.LogInformation("CDtPrintPageViewModelCreator.mergePrintPageViewModel : Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_currentPrintPage, i_isWithoutImageInformationComparison, io_newPrintPage);

                // With forced updating the comparison is skipped and this stays false; the
                // condition below then succeeds through the flag alone.
                bool isImageInformationEquals = false;
                if (!i_isWithoutImageInformationComparison)
                {
                    // object.Equals is true when both are null; otherwise it uses the
                    // ImageInformation's own Equals.
                    isImageInformationEquals = object.Equals(i_currentPrintPage.ImageInformation, io_newPrintPage.ImageInformation);
                }
                // When neither holds, the new page keeps its initial image and state, and
                // GetCreationResult queues the old image for clearing if one existed.
                if (isImageInformationEquals || i_isWithoutImageInformationComparison)
                {
                    // 画像情報が同じ場合、または比較しない場合は、
                    // 現印刷ページのプレビュー画像と作成状態を引き継ぐ。
                    io_newPrintPage.PreviewImage = i_currentPrintPage.PreviewImage;
                    // Copying the state along with the image keeps an already-created preview from
                    // looking unfinished after the swap.
                    io_newPrintPage.ImageState = i_currentPrintPage.ImageState;
                    io_newPrintPage.IsUpdated = i_currentPrintPage.IsUpdated;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".mergePrintPageViewModel");
            }
        }

        #endregion
    }
}
