/*
 * Builds the preview description of each output image (CDtImageInformation) from a list of
 * prepress entries, each holding layouted pages. Create builds a single image by index and
 * CreateList builds every image, optionally starting from a given prepress position. Both first
 * count the images with getInformationCount. They then walk a cursor made of a prepress index and
 * a layouted page index, advancing one page per image or two for a booklet spread. At each step
 * getImageType picks cover, spread, tab or normal, and createNormal or createBooklet builds the
 * image. Each built image then passes through SetFrameOffset, SetFrameAreaInformation and
 * SetImageDivisionArea, in that order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Preview.DrawFrame;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// Static helper with no instance state. Every method works only on the arguments it receives
    /// and on the color and count constants below.
    /// </summary>
    internal static class CDtImageInformationCreator
    {
        #region フィールド

        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImageInformationCreator";

        /// <summary>
        /// Preview：見開き時の配置数
        /// </summary>
        private const int COUNT_OF_LAYOUTED_PAGE_ON_BOOKLET_OPEN = 2;

        /// <summary>
        /// 用紙色(デフォルト)
        /// </summary>
        private static Color PAPER_COLOR_DEFAULT = Colors.White;

        /// <summary>
        /// レイアウト印刷面の色(デフォルト)
        /// </summary>
        private static Color SIDE_COLOR_DEFAULT = Colors.Transparent;

        /// <summary>
        /// インサータ用紙の色
        /// </summary>
        private static Color SIDE_COLOR_INSERTER = Colors.Silver;

        /// <summary>
        /// イメージ情報を作成する
        /// </summary>
        /// <param name="i_index">処理対象インデックス</param>
        /// <param name="i_prepressList">読み込んだ Prepress(.iwp) ファイル一覧</param>
        /// <param name="i_prepressAnalyzer">Prepress解析クラスインスタンス</param>
        /// <param name="i_printSettings">印刷情報</param>
        /// <param name="i_scale">拡大率[%]</param>
        /// <param name="i_isOutputAnnotation">被写体注釈出力対象かどうか</param>
        /// <returns>CDtImageInformation 情報</returns>
        public static CDtImageInformation Create(int i_index,
                                                 IList<CDtPrepress> i_prepressList,
                                                 CDtPrepressAnalyzer i_prepressAnalyzer,
                                                 CDtPreviewPrintSettings i_printSettings, double i_scale,
                                                 bool i_isOutputAnnotation)
        {
            // Stays null when the target prepress has print style None, in which case Create
            // returns null instead of throwing.
            CDtImageInformation information = null;
            // The finally block writes the end-of-function log even when validation throws; in
            // that case the logged return value is null.
            try
            {
                #region 引数確認

                // The analyzer is logged as a fixed string rather than formatted as an object.
                CDtDefines.LOGGER.LogFunctionStart("CDtImageInformationCreator.Create",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_index, i_prepressList, "CDtPrepressAnalyzer", i_printSettings, i_scale, i_isOutputAnnotation);

                // Each failed check logs the exception message before throwing it, so every
                // argument error also appears in the log.
                if (null == i_prepressList)
                {
                    // Prepressリストが null
                    ArgumentNullException exception = new ArgumentNullException("i_prepressList");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }
                if (null == i_prepressAnalyzer)
                {
                    // Prepress解析クラスインスタンスが null
                    ArgumentNullException exception = new ArgumentNullException("i_prepressAnalyzer");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }
                if (null == i_printSettings)
                {
                    // 印刷情報が null
                    ArgumentNullException exception = new ArgumentNullException("i_printSettings");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }

                // 作成対象総数を取得する
                int targetCount = getInformationCount(i_prepressList, i_prepressAnalyzer);

                // Only the upper bound is checked here. A negative index stops the walk below on
                // its first pass, and the later getImageType call then throws
                // ArgumentOutOfRangeException for it.
                if (targetCount <= i_index)
                {
                    // パラメーターが不正
                    ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_index");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }

                #endregion

                #region 対象インデックスに応じたPrepressインデックス、レイアウトIDを取得する

                // Walks images from the start until image i_index is reached. checkedCount counts
                // the images already stepped over, and when the loop breaks, (prepressIndex,
                // layoutedPageId) is the first layouted page of image i_index. For example, with
                // non-booklet prepresses of 3 and 2 pages and i_index 4, the cursor ends at
                // prepress 1, page 1, which is the fifth page overall.
                int prepressIndex = 0;
                int layoutedPageId = 0;
                int checkedCount = 0;
                // Stays true only if the cursor runs past the last prepress before reaching
                // i_index, meaning the image count and the page lists disagree.
                bool is_target_not_found = true;

                while (prepressIndex < i_prepressList.Count)
                {
                    // Counts the image about to be stepped over before the test, so the loop
                    // breaks as soon as i_index images have already been passed.
                    checkedCount++;
                    if (i_index < checkedCount)
                    {
                        is_target_not_found = false;
                        break;
                    }

                    CDtPrepress prepress = i_prepressList[prepressIndex];
                    switch (prepress.PrintStyle)
                    {
                        // A cover image uses one page; a spread moves two pages.
                        case DtPrintStyle.Booklet:
                            // The type of the image just counted (checkedCount - 1) decides the
                            // step. A front or back cover consumes one layouted page and a spread
                            // consumes two. The prepress list is treated as complete, so the last
                            // image is a back cover.
                            if (!DtImageType.BookletOpen.Equals(getImageType(checkedCount - 1, targetCount, i_prepressList, prepressIndex, i_printSettings, true, i_prepressAnalyzer)))
                            {
                                // 表紙のため、+1
                                layoutedPageId++;
                            }
                            else
                            {
                                // 見開きのため、+2
                                layoutedPageId += COUNT_OF_LAYOUTED_PAGE_ON_BOOKLET_OPEN;
                            }
                            break;

                        case DtPrintStyle.OneSide:
                        case DtPrintStyle.BothSides:
                        default:
                            // ノーマル、ダブルのため、+1
                            layoutedPageId++;
                            break;
                    }

                    // Carries an overflowing page index into the following prepresses by
                    // subtracting each page count. If every prepress is exhausted, prepressIndex
                    // reaches Count and the outer loop ends with the target not found.
                    while (prepressIndex < i_prepressList.Count)
                    {
                        CDtPrepress currprepress = i_prepressList[prepressIndex];
                        if (currprepress.LayoutedPageList.Count > layoutedPageId)
                        {
                            break;
                        }
                        prepressIndex++;
                        layoutedPageId -= currprepress.LayoutedPageList.Count;
                    }
                }

                // Raised when the walk ends without reaching i_index, which cannot happen for a
                // consistent list because i_index was already checked against the image count.
                if (is_target_not_found)
                {
                    // レイアウト済みじゃないため、想定外
                    InvalidOperationException exception = new InvalidOperationException("Prepress情報が不正です");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }

                #endregion

                // 作成対象のPrepressからイメージタイプを取得する
                DtImageType imageType = getImageType(i_index, targetCount, i_prepressList, prepressIndex, i_printSettings, true, i_prepressAnalyzer);

                // The print style of the prepress under the cursor, not the image type, chooses
                // the builder.
                CDtPrepress addresspre = i_prepressList[prepressIndex];
                switch (addresspre.PrintStyle)
                {
                    case DtPrintStyle.OneSide:
                    case DtPrintStyle.BothSides:
                        // Fresh layoutable page counter, so an image built alone numbers its
                        // layoutable page as 1 regardless of where it sits in the document. Only
                        // CreateList carries the number across images.
                        int cnt = 1;
                        // Image numbers are one-based, so image index 0 becomes image number 1.
                        information = createNormal(i_prepressList, prepressIndex, layoutedPageId,
                            i_prepressAnalyzer, i_printSettings, i_index + 1, imageType, i_scale, i_isOutputAnnotation,
                            ref cnt);
                        break;

                    case DtPrintStyle.Booklet:
                        // A single booklet image is always built in Full mode. A final spread that
                        // lacks its second page therefore throws instead of being padded with a
                        // dummy.
                        information = createBooklet(i_prepressList, prepressIndex, layoutedPageId,
                            i_prepressAnalyzer, i_printSettings, i_index + 1, imageType, i_scale, DtCreationMode.Full, i_isOutputAnnotation);
                        break;

                    // No builder runs for None or unknown styles, so null is returned.
                    case DtPrintStyle.None:
                    default:
                        break;
                }
            }
            finally
            {
                // Logs the result, or null if validation threw.
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageInformationCreator.Create", "Return = {0}", information);
            }

            return information;
        }

        /// <summary>
        /// 初期化した情報リストを作成する
        /// </summary>
        /// <param name="i_prepressList">読み込んだ Prepress(.iwp) ファイル一覧</param>
        /// <param name="i_prepressPosition">変換開始PrepressIndex、変換開始レイアウトID情報</param>
        /// <param name="i_prepressAnalyzer">Prepress解析クラスインスタンス</param>
        /// <param name="i_printSettings">印刷情報</param>
        /// <param name="i_scale">拡大率[%]</param>
        /// <param name="i_creationMode">作成モード</param>
        /// <param name="i_isOutputAnnotation">被写体注釈出力対象かどうか</param>
        /// <param name="i_callback">リストに作成したCDtImageInformationオブジェクトを登録してから実行されるコールバック</param>
        /// <param name="i_callbackUserData">i_callbackにユーザデータで指定された引数が渡される。</param>
        /// <returns>CDtImageInformation リスト</returns>
        public static List<CDtImageInformation> CreateList(IList<CDtPrepress> i_prepressList,
                                                            CDtPrepressPosition i_prepressPosition,
                                                            CDtPrepressAnalyzer i_prepressAnalyzer,
                                                            CDtPreviewPrintSettings i_printSettings,
                                                            double i_scale,
                                                            DtCreationMode i_creationMode,
                                                            bool i_isOutputAnnotation,
                                                            CreatedInformationCallback i_callback,
                                                            Object i_callbackUserData)
        {
            // Remains null if validation throws, which is what the finally block then logs.
            List<CDtImageInformation> informations = null;
            try
            {
                #region 引数確認

                CDtDefines.LOGGER.LogFunctionStart("CDtImageInformationCreator.CreateList",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}",
                    i_prepressList, i_prepressPosition, "CDtPrepressAnalyzer", i_printSettings, i_scale, i_creationMode, i_isOutputAnnotation, i_callback, i_callbackUserData);

                if (null == i_prepressList)
                {
                    // Prepressリストが null
                    ArgumentNullException exception = new ArgumentNullException("i_prepressList");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }

                // The start position is validated only when one is given and not marked invalid.
                // It must name an existing prepress that is not null and an existing layouted page
                // inside it.
                if (null != i_prepressPosition && !i_prepressPosition.IsInvalid)
                {
                    int targetPrepressIndex = i_prepressPosition.PrepressIndex;
                    if (targetPrepressIndex < 0 || i_prepressList.Count <= targetPrepressIndex)
                    {
                        ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_prepressPosition");
                        CDtDefines.LOGGER.LogError(exception.Message);
                        throw exception;
                    }

                    CDtPrepress targetPrepress = i_prepressList[targetPrepressIndex];
                    if (null == targetPrepress)
                    {
                        ArgumentException exception = new ArgumentException("Prepress情報が不正です");
                        CDtDefines.LOGGER.LogError(exception.Message);
                        throw exception;
                    }

                    int layoutedPageIndex = i_prepressPosition.LayoutedPageIndex;
                    if (layoutedPageIndex < 0 || targetPrepress.LayoutedPageList.Count <= layoutedPageIndex)
                    {
                        ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_prepressPosition");
                        CDtDefines.LOGGER.LogError(exception.Message);
                        throw exception;
                    }
                }

                if (null == i_prepressAnalyzer)
                {
                    // Prepress解析クラスインスタンスが null
                    ArgumentNullException exception = new ArgumentNullException("i_prepressAnalyzer");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }

                if (null == i_printSettings)
                {
                    // 印刷情報が null
                    ArgumentNullException exception = new ArgumentNullException("i_printSettings");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }

                #endregion

                // Created only after validation, so a failed call never returns a partial list.
                informations = new List<CDtImageInformation>();

                // 作成対象総数を取得する
                int targetCount = getInformationCount(i_prepressList, i_prepressAnalyzer);

                // Cursor over the prepress list, advanced by one or two layouted pages per image
                // at the end of each loop pass, exactly as in Create.
                int prepressIndex = 0;
                int layoutedPageId = 0;

                // Running number for layoutable pages. It is advanced for skipped and for created
                // images alike, so the numbering of a partial run matches that of a full run.
                int layoutablePageNo = 1;

                // Once set, this stays true and every following image is built. It starts true
                // when there is no usable start position.
                bool isCreateTargetPrepress = false;
                if (null == i_prepressPosition || i_prepressPosition.IsInvalid)
                {
                    isCreateTargetPrepress = true;
                }

                // One pass per image. The layouted pages consumed by each pass depend on the image
                // type computed inside.
                for (int i = 0; i < targetCount; i++)
                {
                    // Guards against the cursor running off the list before targetCount images
                    // have been produced, which would mean the count and the page lists disagree.
                    if (i_prepressList.Count <= prepressIndex)
                    {
                        // 想定外
                        InvalidOperationException exception = new InvalidOperationException("Prepress情報が不正です");
                        CDtDefines.LOGGER.LogError(exception.Message);
                        throw exception;
                    }

                    // 全て作成する場合のみPrepress情報が揃っているものとしてイメージタイプを取得する
                    bool isPrepressCompleted = false;
                    // Only in Full mode may the last image of a booklet be typed BackCover. In the
                    // other modes the last index is typed as a spread.
                    if (i_creationMode.Equals(DtCreationMode.Full))
                    {
                        isPrepressCompleted = true;
                    }
                    DtImageType imageType = getImageType(i, targetCount, i_prepressList, prepressIndex, i_printSettings, isPrepressCompleted, i_prepressAnalyzer);

                    #region 作成対象の開始位置に達したかを確認する

                    // Building starts once the cursor's prepress index and layouted page index are
                    // each at least those of the requested position. For example, a start of (0,
                    // 3) is reached when the cursor arrives at (0, 3).
                    if (false == isCreateTargetPrepress)
                    {
                        //================================
                        // 作成対象確認
                        //================================
                        // 作成対象に存在するか
                        if (i_prepressPosition.PrepressIndex <= prepressIndex &&
                            i_prepressPosition.LayoutedPageIndex <= layoutedPageId)
                        {
                            isCreateTargetPrepress = true;
                        }

                        if (false == isCreateTargetPrepress)
                        {
                            // A spread covers the cursor's page and the page after it. If the
                            // requested start is that second page, the spread that contains it
                            // must still be built.
                            if (DtImageType.BookletOpen.Equals(imageType))
                            {
                                //================================
                                // 見開きの場合処理
                                //================================
                                int nextPrepressIndex = prepressIndex;
                                // Finds the spread's second page with the same carry loop used to
                                // advance the cursor. For example, cursor (0, 3) with a requested
                                // start of (0, 4) gives (0, 4), so building starts at this spread.
                                int nextLayoutedPageId = layoutedPageId + 1;
                                while (nextPrepressIndex < i_prepressList.Count)
                                {
                                    CDtPrepress nextPrepress = i_prepressList[nextPrepressIndex];
                                    if (nextPrepress.LayoutedPageList.Count > nextLayoutedPageId)
                                    {
                                        break;
                                    }
                                    nextPrepressIndex++;
                                    nextLayoutedPageId -= nextPrepress.LayoutedPageList.Count;
                                }

                                // The second page is compared with the same component-wise rule as
                                // the cursor itself.
                                if (i_prepressPosition.PrepressIndex <= nextPrepressIndex &&
                                    i_prepressPosition.LayoutedPageIndex <= nextLayoutedPageId)
                                {
                                    isCreateTargetPrepress = true;
                                }
                            }
                        }
                    }

                    #endregion

                    // Read after the start check because the skipped branch also needs this
                    // prepress's current page.
                    CDtPrepress prepress = i_prepressList[prepressIndex];

                    if (isCreateTargetPrepress)
                    {
                        CDtImageInformation createdInfomation = null;
                        // The prepress's print style chooses the builder. createNormal advances
                        // layoutablePageNo through its ref argument when the page is layoutable.
                        switch (prepress.PrintStyle)
                        {
                            case DtPrintStyle.OneSide:
                            case DtPrintStyle.BothSides:
                                {
                                    // ノーマル印刷
                                    createdInfomation = createNormal(i_prepressList, prepressIndex, layoutedPageId, i_prepressAnalyzer, i_printSettings, i + 1, imageType, i_scale, i_isOutputAnnotation,
                                        ref layoutablePageNo);
                                }
                                break;

                            case DtPrintStyle.Booklet:
                                {
                                    // 製本印刷
                                    createdInfomation = createBooklet(i_prepressList, prepressIndex, layoutedPageId, i_prepressAnalyzer, i_printSettings,
                                        i + 1, imageType, i_scale, i_creationMode, i_isOutputAnnotation);
                                }
                                break;

                            case DtPrintStyle.None:
                            default:
                                break;
                        }

                        // createBooklet returns null when a spread cannot be completed outside
                        // Full mode. Such an image is neither reported nor added, so the list can
                        // be shorter than targetCount.
                        if (null != createdInfomation)
                        {
                            if (null != i_callback)
                            {
                                // The callback receives each image before it is appended to the
                                // list, together with the caller's user data.
                                i_callback(createdInfomation, i_callbackUserData);
                            }
                            informations.Add(createdInfomation);
                        }
                    }
                    else
                    {
                        // 次のページのためインクリメント
                        if (prepress.LayoutedPageList[layoutedPageId].IsLayoutablePage)
                        {
                            // A skipped image still advances the layoutable number so later images
                            // keep their place in the numbering. Only the cursor's current
                            // layouted page is examined.
                            layoutablePageNo++;
                        }
                    }

                    // The cursor advances two pages only for a booklet spread and one page for
                    // everything else, mirroring the step in Create.
                    if (prepress.PrintStyle.Equals(DtPrintStyle.Booklet) &&
                        imageType.Equals(DtImageType.BookletOpen))
                    {
                        layoutedPageId += COUNT_OF_LAYOUTED_PAGE_ON_BOOKLET_OPEN;
                    }
                    else
                    {
                        layoutedPageId++;
                    }
                    // Carries the advanced index into the next prepress when the current one is
                    // exhausted. A spread can therefore start in one prepress and end in the next.
                    while (prepressIndex < i_prepressList.Count)
                    {
                        CDtPrepress currprepress = i_prepressList[prepressIndex];
                        if (currprepress.LayoutedPageList.Count > layoutedPageId)
                        {
                            break;
                        }
                        prepressIndex++;
                        layoutedPageId -= currprepress.LayoutedPageList.Count;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageInformationCreator.CreateList", "Return = {0}", informations);
            }

            return informations;
        }

        /// <summary>
        /// フレーム描画行オフセット値の設定
        /// </summary>
        /// <param name="i_information">CDtImageInformation情報</param>
        /// <param name="i_scale">拡大率[%]</param>
        public static void SetFrameOffset(CDtImageInformation i_information, double i_scale)
        {
            // Grows the image by the frame's thickness on all four sides and moves each layout
            // rectangle right and down by the left and top thickness. For example, a 100 x 200
            // image with a thickness of 5 everywhere becomes 110 x 210, and a rectangle at (0, 0)
            // moves to (5, 5). Each call adds the thickness again.
            try
            {
                #region 引数確認

                CDtDefines.LOGGER.LogFunctionStart("CDtImageInformationCreator.SetFrameOffset", "Argument1 = {0} : Argument2 = {1}", i_information, i_scale);

                if (null == i_information)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_information");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }

                #endregion

                // フレーム描画行オブジェクトの作成
                IDtFrameDrawer frameDrawer = CDtFrameDrawerInstanceFactory.Create(i_information, i_scale);
                // The frame drawer is created from the image information and scale, so its
                // thickness can depend on both.
                Thickness frameThickness = frameDrawer.GetFrameThickness();

                // Size is a struct, so a new Size is built and assigned back.
                i_information.ImageSize =
                    new Size(
                        i_information.ImageSize.Width + frameThickness.Left + frameThickness.Right,
                        i_information.ImageSize.Height + frameThickness.Top + frameThickness.Bottom);

                // レイアウト情報群を一通り見直して、CDtImageInformation上のRect情報をフレームの領域分ずらす。
                for (int i = 0; i < i_information.LayoutInformations.Count; i++)
                {
                    // Rect.Offset returns a moved copy, which must be stored back because Rect is
                    // a value type.
                    i_information.LayoutInformations[i].Rectangle =
                        Rect.Offset(i_information.LayoutInformations[i].Rectangle,
                            new Vector(frameThickness.Left, frameThickness.Top));
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageInformationCreator.SetFrameOffset");
            }
        }

        /// <summary>
        /// 装飾情報の作成
        /// </summary>
        /// <param name="i_decoration">CDtDecoration情報</param>
        /// <param name="i_height">オリジナル画像（拡大前）の高さ</param>
        /// <param name="i_scale">拡大率[%]</param>
        /// <param name="i_sideScale">片面の縮小率</param>
        /// <param name="i_offset">オフセット</param>
        /// <returns>CDtAdorner情報</returns>
        internal static CDtAdorner CreateAdornerInformation(
           CDtDecoration i_decoration,
           int i_height,
           double i_scale,
           double i_sideScale,
           Point i_offset)
        {
            // Created before the try so the finally log always has an object to report.
            var information = new CDtAdorner();

            try
            {
                #region 引数確認

                CDtDefines.LOGGER.LogLocalFunctionStart("CDtImageInformationCreator.CreateAdornerInformation",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_decoration,
                    i_height, i_scale, i_sideScale, i_offset);

                if (null == i_decoration)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_decoration");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }

                #endregion

                // 描画領域の作成
                information.OriginalDrawingArea =
                    CDtAdornerItemCreator.GetAdornerRect(i_decoration.DrawingPoint, i_decoration.DrawingSize, i_height, i_sideScale);

                // クリッピング領域の作成
                information.OriginalClippingArea = 
                    CDtAdornerItemCreator.GetAdornerRect(i_decoration.ClippingPoint, i_decoration.ClippingSize, i_height, i_sideScale);

                // The offset is stored as given. It is the position of this page within the whole
                // image, such as the centering offset of a booklet half.
                information.OriginalOffset = i_offset;

                information.Angle = i_decoration.Angle;

                // 装飾アイテム情報群の作成
                foreach (var decorationItem in i_decoration.DecorationItems)
                {
                    CDtAdornerItem adornerItem = null;

                    // Each decoration item kind has its own builder. All of them receive the
                    // scale, the side scale and the decoration's drawing height.
                    switch (decorationItem.Kind)
                    {
                        case DtDecorationItemKind.Text:
                            adornerItem =
                                CDtAdornerItemCreator.CreateText(
                                    decorationItem, 
                                    i_scale, 
                                    i_sideScale, 
                                    i_decoration.DrawingSize.Height);
                            break;

                        case DtDecorationItemKind.Circle:
                            adornerItem =
                                CDtAdornerItemCreator.CreateCircle(
                                    decorationItem, 
                                    i_scale, 
                                    i_sideScale, 
                                    i_decoration.DrawingSize.Height);
                            break;

                        case DtDecorationItemKind.Rectangle:
                            adornerItem =
                                CDtAdornerItemCreator.CreateRectangle(
                                    decorationItem, 
                                    i_scale, 
                                    i_sideScale, 
                                    i_decoration.DrawingSize.Height);
                            break;

                        case DtDecorationItemKind.Image:
                            adornerItem =
                                CDtAdornerItemCreator.CreateImage(
                                    decorationItem, 
                                    i_scale, 
                                    i_sideScale, 
                                    i_decoration.DrawingSize.Height);
                            break;

                        case DtDecorationItemKind.Line:
                            adornerItem =
                                CDtAdornerItemCreator.CreateLine(
                                    decorationItem, 
                                    i_scale, 
                                    i_sideScale, 
                                    i_decoration.DrawingSize.Height);
                            break;

                        // Any kind outside the five handled here stops the whole conversion with
                        // an InvalidOperationException that names the kind.
                        default:
                            {
                                // 仕様外
                                throw new InvalidOperationException(String.Concat("Invalid 'CDtDecorationItem.Kind'. --> ", decorationItem.Kind.ToString()));
                            }
                    }

                    //テキスト系が取得できない時の対応
                    if (adornerItem != null) information.AddAdornerItem(adornerItem);
                }

                // Scaling is applied once, after every item has been added, so it covers all of
                // them.
                information.ChangeScale(i_scale);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtImageInformationCreator.CreateAdornerInformation",
                    "Return = {0}", information);
            }

            return information;
        }

        /// <summary>
        /// 画像分割領域の設定
        /// </summary>
        /// <param name="io_information">CDtImageInformation</param>
        internal static void SetImageDivisionArea(CDtImageInformation io_information)
        {
            // For each layout, this works out the part of the image that layout's page should
            // cover. It then stretches the division area of each page on the outer edge of the
            // division grid out to that part's edges. It reads the final Rectangle and ImageSize
            // values, so it must run after the frame and fold adjustments.
            try
            {
                #region 引数確認

                CDtDefines.LOGGER.LogFunctionStart("CDtImageInformationCreator.SetImageDivisionArea",
                    "Return = {0}", io_information);

                if (null == io_information)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_information");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }

                #endregion

                // checked arithmetic makes an overflowing index throw instead of wrapping.
                for (int i = 0; i < io_information.LayoutInformations.Count; i = checked(i + 1))
                {
                    var imageUnitArea = new Rect();
                    var currLayoutInfo = io_information.LayoutInformations[i];
                    // For a spread, each half gets only its own side of the image, and the first
                    // layout in the list is treated as the first half. Otherwise the unit area is
                    // the whole image in the layout's own coordinates. For example, a layout at
                    // (5, 5) in a 110 x 210 image gives (-5, -5, 110, 210), and the
                    // ImageDivisionArea set below becomes (0, 0, 110, 210).
                    if (io_information.ImageType.Equals(DtImageType.BookletOpen))
                    {
                        //見開きの場合
                        bool isSidePriority = (i == 0);
                        imageUnitArea = getBookletOpenLayoutInformationUnitImageArea(currLayoutInfo, io_information.ImageSize, io_information.PrintSettings.BookOpening, isSidePriority);
                    }
                    else
                    {
                        //見開き以外
                        imageUnitArea = new Rect(new Point(currLayoutInfo.Rectangle.X * -1, currLayoutInfo.Rectangle.Y * -1),
                                                 io_information.ImageSize);
                    }

                    //画像分割領域を見開き上の領域とレイアウト情報上の配置領域を組み合わせた領域にする
                    currLayoutInfo.ImageDivisionArea = new Rect(imageUnitArea.X + currLayoutInfo.Rectangle.X, imageUnitArea.Y + currLayoutInfo.Rectangle.Y, imageUnitArea.Width, imageUnitArea.Height);

                    // Index of the last column and row in the division grid. With DivisionX 1 the
                    // value is 0, so the single column is both the first and the last and is
                    // stretched on both sides.
                    int divisionCountX = checked(currLayoutInfo.DivisionX - 1);
                    int divisionCountY = checked(currLayoutInfo.DivisionY - 1);

                    foreach (var pageInfo in currLayoutInfo.PageInformations)
                    {
                        //画像分割処理を行うためページ情報の大きさを取得
                        var bufArea = pageInfo.DivisionArea;
                        //情報が初期値だった場合は拡張しないようにする
                        bool existArea = 0 < bufArea.Width && 0 < bufArea.Height;
                        // A zero-sized division area, such as the one createPageInformation
                        // produces when there is no overlap, is stored unchanged.
                        if (existArea)
                        {
                            // A page in the first column has its left edge moved to the unit
                            // area's left while its right edge stays fixed. For example, with a
                            // left of 10 and a unit-area left of -5, the correction is -15, X
                            // becomes -5 and the width grows by 15.
                            if (0 == pageInfo.DivisionPosition.X)
                            {
                                //ページの幅を見開きの情報が持つ左の位置の差分を補正として見開きの情報を利用する
                                var correctLeft = imageUnitArea.Left - pageInfo.DivisionArea.Left;
                                bufArea.X += correctLeft;
                                bufArea.Width -= correctLeft;
                            }
                            // The right edge is measured against the original division area. This
                            // still holds after the left correction because that correction keeps
                            // the right edge in place.
                            if (divisionCountX == pageInfo.DivisionPosition.X)
                            {
                                //ページの幅を見開きの情報が持つ右の位置の差分を補正として見開きの情報を利用する
                                var correctRight = imageUnitArea.Right - pageInfo.DivisionArea.Right;
                                bufArea.Width += correctRight;
                            }

                            // Same adjustment vertically: a page in the first row has its top
                            // moved to the unit area's top while its bottom stays fixed.
                            if (0 == pageInfo.DivisionPosition.Y)
                            {
                                //ページの高さを見開きの情報が持つ上の位置の差分を補正として見開きの情報を利用する
                                var correctTop = imageUnitArea.Top - pageInfo.DivisionArea.Top;
                                bufArea.Y += correctTop;
                                bufArea.Height -= correctTop;
                            }
                            // A page in the last row has its bottom extended to the unit area's
                            // bottom. With a single row, both the top and the bottom are extended.
                            if (divisionCountY == pageInfo.DivisionPosition.Y)
                            {
                                //ページの高さを見開きの情報が持つ下の位置の差分を補正として見開きの情報を利用する
                                var correctBottom = imageUnitArea.Bottom - pageInfo.DivisionArea.Bottom;
                                bufArea.Height += correctBottom;
                            }
                        }

                        //作成した値を入力
                        pageInfo.ImageDivisionArea = bufArea;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageInformationCreator.SetImageDivisionArea", "Result1 = {0}", io_information);
            }
        }


        /// <summary>
        /// イメージ情報のフレーム領域を設定する
        /// </summary>
        /// <param name="io_imageInformation">イメージ情報</param>
        internal static void SetFrameAreaInformation(CDtImageInformation io_imageInformation)
        {
            // Sets FrameArea, the region the frame is drawn in. When fold lines are shown, it also
            // reserves room for the fold line by shifting the layouts and growing the image. It
            // runs after SetFrameOffset, so the sizes it reads already include the frame.
            try
            {
                #region 引数チェック

                CDtDefines.LOGGER.LogFunctionStart("CDtImageInformationCreator.SetFrameAreaInformation",
                    "Argument1 = {0}", io_imageInformation);

                if (null == io_imageInformation)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_imageInformation");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }

                #endregion

                // Booklets, prints with folding off and images without fold information use the
                // whole image as the frame area with no extra margin.
                if (io_imageInformation.PrintSettings.FoldType == DtFolding.Off ||
                    io_imageInformation.PrintStyle == DtPrintStyle.Booklet ||
                    io_imageInformation.FoldInformation == null)
                {
                    //折り情報が存在しない場合はFrameAreaにサイズ情報を直接入力
                    io_imageInformation.FrameArea = new Rect(0, 0, io_imageInformation.ImageSize.Width,
                        io_imageInformation.ImageSize.Height);
                }
                else
                {
                    //折り用の領域の値を取得
                    double foldFirstLineWidth = 0;
                    double foldFirstLineHeight = 0;
                    // A vertical fold line direction reserves height and any other direction
                    // reserves width. Only one of the two margins is non-zero.
                    if (io_imageInformation.FoldInformation.FoldLineDirection == CDtFoldInformation.DtFoldLineDirection.Vertical)
                    {
                        foldFirstLineHeight = CDtFoldDrawer.GetFoldAreaHeight();
                    }
                    else
                    {
                        foldFirstLineWidth = CDtFoldDrawer.GetFoldAreaWidth();
                    }
                    //折り線の表示領域分の影響を受けたレイアウト領域にする。
                    for (int i = 0; i < io_imageInformation.LayoutInformations.Count; i++)
                    {
                        // Layouts move by the margin on the leading side only. The image below
                        // grows by twice the margin, which leaves the same margin after the
                        // content.
                        io_imageInformation.LayoutInformations[i].Rectangle =
                            Rect.Offset(io_imageInformation.LayoutInformations[i].Rectangle,
                                new Vector((foldFirstLineWidth), (foldFirstLineHeight)));
                    }
                    //領域に折り線を描画する位置情報を入力する
                    io_imageInformation.FrameArea = new Rect(foldFirstLineWidth, foldFirstLineHeight,
                        io_imageInformation.ImageSize.Width, io_imageInformation.ImageSize.Height);
                    //折り線の表示領域分を影響を受けたイメージ情報サイズにする
                    io_imageInformation.ImageSize =
                        new Size(io_imageInformation.ImageSize.Width + (foldFirstLineWidth * 2),
                            io_imageInformation.ImageSize.Height + (foldFirstLineHeight * 2));
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageInformationCreator.SetFrameAreaInformation", "Result1 = {0}", io_imageInformation);
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// イメージ情報を作成する(取りまとめ：ノーマル、ダブル)
        /// </summary>
        /// <param name="i_prepressList">読み込んだ Prepress(.iwp) ファイル一覧</param>
        /// <param name="i_prepressIndex">Prepress(.iwp) ファイルのインデックス</param>
        /// <param name="i_layoutedPageIndex">レイアウト済みのページのインデックス</param>
        /// <param name="i_prepressAnalyzer">Prepress解析クラスインスタンス</param>
        /// <param name="i_printSettings">印刷情報</param>
        /// <param name="i_imageNo">イメージ番号</param>
        /// <param name="i_imageType">イメージタイプ</param>
        /// <param name="i_scale">拡大率[%]</param>
        /// <param name="i_isOutputAnnotation">被写体注釈出力対象かどうか</param>
        /// <param name="io_layoutablePageNo">レイアウトページNo</param>
        /// <returns>CDtImageInformation 情報</returns>
        private static CDtImageInformation createNormal(IList<CDtPrepress> i_prepressList,
                                                        int i_prepressIndex,
                                                        int i_layoutedPageIndex,
                                                        CDtPrepressAnalyzer i_prepressAnalyzer,
                                                        CDtPreviewPrintSettings i_printSettings,
                                                        int i_imageNo,
                                                        DtImageType i_imageType,
                                                        double i_scale,
                                                        bool i_isOutputAnnotation,
                                                        ref int io_layoutablePageNo)
        {
            // Builds a one-page image for one-sided or two-sided printing from the layouted page
            // at the given cursor. It validates, fills in the image and layout data, converts
            // pages and decorations, and then applies frame, fold and division processing. It
            // raises io_layoutablePageNo by one when the page is layoutable.
            CDtImageInformation information = null;

            #region 引数確認

            if (null == i_prepressList)
            {
                // Prepressリストが null
                ArgumentNullException exception = new ArgumentNullException("i_prepressList");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (0 > i_prepressIndex || i_prepressList.Count <= i_prepressIndex)
            {
                // パラメーターが不正
                ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_prepressIndex");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (null == i_prepressAnalyzer)
            {
                // Prepress解析クラスインスタンスが null
                ArgumentNullException exception = new ArgumentNullException("i_prepressAnalyzer");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            CDtPrepress prepress = i_prepressList[i_prepressIndex];
            if (null == prepress)
            {
                // インデックスのオブジェクトがnull(想定外)
                InvalidOperationException exception = new InvalidOperationException("Prepress情報が不正です");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            // For two-sided printing, the paper side is later computed by reading every earlier
            // prepress, so none of them may be null.
            if (prepress.PrintStyle.Equals(DtPrintStyle.BothSides))
            {
                // dummyが含まれているとnullの可能性があるのでチェック 
                for (int i = 0; i < i_prepressIndex; i++)
                {
                    if (null == i_prepressList[i])
                    {
                        // 想定外
                        InvalidOperationException exception = new InvalidOperationException("Prepress情報が不正です");
                        CDtDefines.LOGGER.LogError(exception.Message);
                        throw exception;
                    }
                }
            }

            // The page index must lie inside the current prepress's page list.
            if (0 > i_layoutedPageIndex || prepress.LayoutedPageList.Count <= i_layoutedPageIndex)
            {
                ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_layoutedPageIndex");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            // Only normal and tab-paper image types are accepted here. Cover and spread types
            // belong to createBooklet.
            if (!i_imageType.Equals(DtImageType.Normal) &&
                !CDtTabPaperUtility.IsTabPaper(i_imageType))
            {
                InvalidOperationException exception = new InvalidOperationException("イメージタイプが不正です");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            // Create and CreateList send only OneSide and BothSides prepresses here, so a booklet
            // prepress means the method was called with the wrong input.
            if (prepress.PrintStyle.Equals(DtPrintStyle.Booklet))
            {
                InvalidOperationException exception = new InvalidOperationException("製本印刷のPrepress情報です");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (null == prepress.LayoutedPageList[i_layoutedPageIndex])
            {
                // インデックスのオブジェクトがnull(想定外)
                InvalidOperationException exception = new InvalidOperationException("Prepress情報が不正です");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (null == i_printSettings)
            {
                // 印刷情報が null
                ArgumentNullException exception = new ArgumentNullException("i_printSettings");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            #endregion

            information = new CDtImageInformation();

            information.PrintStyle = prepress.PrintStyle;
            information.PaperOrient = prepress.PaperOrient;
            information.PaperSize = prepress.PaperSize;
            information.PrintSettings = i_printSettings;
            information.ImageType = i_imageType;

            information.Scale = i_scale;

            information.ImageNo = i_imageNo;
            // Subset staple state sets both the flag and the staple index. The index is used only
            // when stapling is on and is -1 otherwise.
            switch (prepress.SubsetStapleState)
            {
                case DtSubsetStapleState.Staple:
                case DtSubsetStapleState.Continue:
                    // 組特開始offsetを算出
                    int? _stapleCnt = null;
                    // The staple index is the number of Staple prepresses up to and including this
                    // one, minus one. With Staple at 0 and 2 and None at 1, prepress 2 gets
                    // index 1. A Continue prepress with no Staple before it gets 0.
                    for (int i = 0; i <= i_prepressIndex; i++)
                    {
                        if (DtSubsetStapleState.Staple == i_prepressList[i].SubsetStapleState)
                        {
                            if (_stapleCnt == null)
                            {
                                _stapleCnt = 0;
                            }
                            else
                            {
                                _stapleCnt = _stapleCnt + 1;
                            }
                        }
                    }
                    // A Continue prepress with no Staple prepress before it still counts as the
                    // first staple group.
                    if (_stapleCnt == null)
                    {
                        _stapleCnt = 0;
                    }

                    information.IsSubsetStaple = true;
                    information.SubsetStapleIndex = (int)_stapleCnt;
                    break;
                // None and any unknown state turn stapling off.
                case DtSubsetStapleState.None:
                default:
                    information.IsSubsetStaple = false;
                    information.SubsetStapleIndex = -1;
                    break;
            }

            // One-sided images are always the front. For two-sided images, the side follows the
            // parity of the pages already printed two-sided.
            switch (information.PrintStyle)
            {
                case DtPrintStyle.OneSide:
                    information.PaperSide = DtPaperSide.Front;
                    break;

                case DtPrintStyle.BothSides:
                    int total = 0;
                    CDtPrepress bufPrepress;
                    for (int bufIndex = 0; bufIndex < i_prepressIndex; bufIndex = checked(bufIndex + 1))
                    {
                        bufPrepress = i_prepressList[bufIndex];
                        if (bufPrepress.PrintStyle == DtPrintStyle.BothSides)
                        {
                            total = checked(total + bufPrepress.LayoutedPageList.Count);
                        }
                    }
                    total = checked(total + i_layoutedPageIndex);

                    // Pages of earlier two-sided prepresses plus this page's index give its
                    // position in the two-sided sequence. An even position is a front side. For
                    // example, an earlier two-sided prepress of 3 pages followed by page 0 here
                    // gives 3, which is a back side. Pages of one-sided prepresses do not shift
                    // the parity.
                    if ((total % 2) == 0)
                    {
                        information.PaperSide = DtPaperSide.Front;
                    }
                    else
                    {
                        information.PaperSide = DtPaperSide.Back;
                    }

                    break;

                // Booklet never reaches this method, so no side is set for it.
                case DtPrintStyle.Booklet:
                default:
                    break;
            }

            CDtLayoutInformation layoutInformation = new CDtLayoutInformation();

            CDtLayoutedPage layoutedPage = prepress.LayoutedPageList[i_layoutedPageIndex];
            // Must follow the side calculation because the back side of a tab paper is colored
            // differently.
            information.PaperColor = getPaperColor(i_imageType, information.PaperSide, layoutedPage.IsInserter);

            // The layout enum is cast from the page count of the grid. For example, 2 x 2
            // divisions give the value 4.
            layoutInformation.Layout = (DtPageLayout)(checked(layoutedPage.DivisionX * layoutedPage.DivisionY));
            layoutInformation.LayoutOrder = layoutedPage.LayoutOrder;
            layoutInformation.DivisionX = layoutedPage.DivisionX;
            layoutInformation.DivisionY = layoutedPage.DivisionY;

            // Page size in points is converted to device pixels. The rectangle starts at the
            // origin because a normal image holds exactly one page.
            double rectWidht = CIwUnitConverter.PtToDevPixel(layoutedPage.Width);
            double rectHeight = CIwUnitConverter.PtToDevPixel(layoutedPage.Height);
            Rect rectDefault = new Rect(0, 0, rectWidht, rectHeight);

            layoutInformation.OriginalRectangle = rectDefault;

            // The side type comes from the prepress, but the side color comes from the individual
            // page.
            layoutInformation.SideType = convertToSideType(prepress.PrintedPaperType);
            layoutInformation.SideColor = getSideColor(layoutedPage);

            layoutInformation.ColorMode = layoutedPage.ColorMode;

            // レイアウト対象ページ番号算出
            if (layoutedPage.IsLayoutablePage)
            {
                // The page takes the current number and the caller's counter moves on, so the next
                // layoutable page gets the next number.
                layoutInformation.LayoutablePageNo = io_layoutablePageNo;
                io_layoutablePageNo++;
            }
            else
            {
                // Pages that are not layoutable get 0 and do not consume a number.
                layoutInformation.LayoutablePageNo = 0;
            }

            // オリジナルサイズの配置情報領域を作成
            layoutInformation.OriginalLayoutedArea = rectDefault;

            // CDtLayout → CDtPageInformation
            IList<CDtLayout> layouts = layoutedPage.LayoutList;
            IList<CDtPageInformation> pageInformations = layoutInformation.PageInformations;
            // A normal image uses no offset and a side scale of 1, so pages and decorations keep
            // their own size and position.
            Point pagePointDefault = new Point(0, 0);

            foreach (CDtLayout layout in layouts)
            {
                CDtPageInformation page =
                    createPageInformation(layout, layoutedPage.Width, layoutedPage.Height, i_scale, 1, pagePointDefault,
                        i_isOutputAnnotation);

                if (null != page)
                {
                    pageInformations.Add(page);
                }
            }

            // CDtDecoration → CDtAdorner
            foreach (var decoration in layoutedPage.DecorationList)
            {
                // Decorations are positioned with the same zero offset and side scale of 1 as the
                // pages.
                var adornerInformation = CreateAdornerInformation(decoration, layoutedPage.Height, i_scale, 1, pagePointDefault);
                layoutInformation.AdornerInformations.Add(adornerInformation);
            }

            // The ImageSize below is read from Rectangle after this scaling, so the call must come
            // first.
            layoutInformation.ChangeScale(i_scale, false);

            // The analyzer supplies the first and last composition positions on this page. They
            // are stored on the layout and merged into the image by setCompositionPlace.
            CDtPrepressPosition prepressPosition = new CDtPrepressPosition(i_prepressIndex, i_layoutedPageIndex);

            CDtCompositionPlace firstPosition = i_prepressAnalyzer.GetFirstTreePosition(prepressPosition);
            CDtCompositionPlace lastPosition = i_prepressAnalyzer.GetLastTreePosition(prepressPosition);
            layoutInformation.FirstPosition = firstPosition;
            layoutInformation.LastPosition = lastPosition;

            // The layout is added before setCompositionPlace runs, although the merge itself reads
            // only the image's own first and last positions.
            information.LayoutInformations.Add(layoutInformation);
            setCompositionPlace(firstPosition, lastPosition, information);

            // The unscaled size without frame is kept separately, because ImageSize is grown by
            // the frame and fold steps that follow.
            information.OriginalImageSizeWithoutFrame = layoutInformation.OriginalRectangle.Size;
            information.ImageSize = new Size(layoutInformation.Rectangle.Right, layoutInformation.Rectangle.Bottom);

            // Frame thickness is applied before the fold margin, so FrameArea later covers the
            // framed image.
            SetFrameOffset(information, i_scale);

            //折り設定があり、インサータ用紙でないか判定
            if (information.PrintSettings.FoldType != DtFolding.Off &&
                !layoutedPage.IsInserter)
            {
                //折り情報が存在する場合は折り情報を作成
                information.FoldInformation = CDtFoldInformation.CreateFoldInformation(
                    information.PrintSettings.FoldType,
                    information.PrintSettings.FoldParttern,
                    information.PrintSettings.BindingLocation,
                    information.PaperOrient,
                    information.PaperSide,
                    information.PrintSettings.PaperSize,
                    information.PaperSize);
            }
            // Without fold information, which is the case for inserter pages or when folding is
            // off, SetFrameAreaInformation takes its no-fold branch.
            SetFrameAreaInformation(information);
            SetImageDivisionArea(information);

            return information;
        }

        /// <summary>
        /// イメージ情報を作成する(取りまとめ：製本)
        /// </summary>
        /// <param name="i_prepressList">読み込んだ Prepress(.iwp) ファイル一覧</param>
        /// <param name="i_prepressIndex">Prepress(.iwp) ファイルのインデックス</param>
        /// <param name="i_layoutedPageIndex">レイアウト済みのページのインデックス</param>
        /// <param name="i_prepressAnalyzer">Prepress解析クラスインスタンス</param>
        /// <param name="i_printSettings">印刷情報</param>
        /// <param name="i_imageNo">イメージ番号</param>
        /// <param name="i_imageType">イメージタイプ</param>
        /// <param name="i_scale">拡大率[%]</param>
        /// <param name="i_creationMode">作成モード</param>
        /// <param name="i_isOutputAnnotation">被写体注釈出力対象かどうか</param>
        /// <returns>CDtImageInformation 情報</returns>
        private static CDtImageInformation createBooklet(IList<CDtPrepress> i_prepressList,
                                                         int i_prepressIndex,
                                                         int i_layoutedPageIndex,
                                                         CDtPrepressAnalyzer i_prepressAnalyzer,
                                                         CDtPreviewPrintSettings i_printSettings,
                                                         int i_imageNo,
                                                         DtImageType i_imageType,
                                                         double i_scale,
                                                         DtCreationMode i_creationMode,
                                                         bool i_isOutputAnnotation

            )
        {
            // Builds a booklet cover or spread. A cover holds one half and a spread holds two
            // halves placed side by side or stacked according to the book opening. Each half is
            // scaled by one common side scale and centered in its slot. In modes other than Full,
            // a spread whose second page is missing is either padded with a dummy copy or not
            // built at all.
            CDtImageInformation information = null;

            #region 引数確認

            if (null == i_prepressList)
            {
                ArgumentNullException exception = new ArgumentNullException("i_prepressList");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (0 > i_prepressIndex || i_prepressList.Count <= i_prepressIndex)
            {
                ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_prepressIndex");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            // The page index is checked against the prepress the cursor is on, before any other
            // argument is examined.
            if (0 > i_layoutedPageIndex || i_prepressList[i_prepressIndex].LayoutedPageList.Count <= i_layoutedPageIndex)
            {
                ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_layoutedPageIndex");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (null == i_prepressAnalyzer)
            {
                ArgumentNullException exception = new ArgumentNullException("i_prepressAnalyzer");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            // Only cover and spread image types are accepted. Normal and tab-paper images belong
            // to createNormal.
            if (i_imageType.Equals(DtImageType.Normal) || CDtTabPaperUtility.IsTabPaper(i_imageType))
            {
                InvalidOperationException exception = new InvalidOperationException("イメージタイプが不正です");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            CDtPrepress prepress = i_prepressList[i_prepressIndex];
            if (!prepress.PrintStyle.Equals(DtPrintStyle.Booklet))
            {
                InvalidOperationException exception = new InvalidOperationException("製本印刷のPrepress情報ではありません");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (null == i_printSettings)
            {
                ArgumentNullException exception = new ArgumentNullException("i_printSettings");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            // Decides whether the image can be built with real pages, must be padded with a dummy
            // second half, or cannot be built.
            DtBookletCreationPossibility creationPossibility = getBookletCreationPossibility(i_prepressList,
                new CDtPrepressPosition(i_prepressIndex, i_layoutedPageIndex), i_imageType, i_creationMode);

            // In Full mode every image must be complete, so an incomplete spread is an error.
            if (i_creationMode.Equals(DtCreationMode.Full) && DtBookletCreationPossibility.Impossible.Equals(creationPossibility))
            {
                InvalidOperationException exception = new InvalidOperationException("Prepress情報が不正です");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            #endregion

            // In the other modes an incomplete image is silently skipped and the caller receives
            // null.
            if (DtBookletCreationPossibility.Impossible.Equals(creationPossibility))
            {
                // 作成不可の場合は生成しない                
                return information;
            }

            #region 基本項目作成

            information = new CDtImageInformation();

            information.PrintStyle = prepress.PrintStyle;
            information.PaperOrient = prepress.PaperOrient;

            // Booklet images have no front or back side.
            information.PaperSide = DtPaperSide.None;

            information.PaperSize = prepress.PaperSize;
            information.PrintSettings = i_printSettings;
            information.ImageType = i_imageType;

            information.Scale = i_scale;

            information.ImageNo = i_imageNo;

            // 製本印刷の場合は非表示
            information.IsSubsetStaple = false;
            information.SubsetStapleIndex = -1;
            #endregion

            #region レイアウト情報のを作成

            // A cover holds one layouted page and a spread holds two.
            int layoutedPageCount = 1;
            if (i_imageType.Equals(DtImageType.BookletOpen))
            {
                layoutedPageCount = COUNT_OF_LAYOUTED_PAGE_ON_BOOKLET_OPEN;
            }

            // Local cursor for the halves. It starts at the given position and is advanced after
            // each half without changing the caller's cursor.
            int prepressIndex = i_prepressIndex;
            int layoutedPageId = i_layoutedPageIndex;

            // Top-left corner of the next half's slot. After the first half it moves by one slot
            // width or height, depending on the opening.
            Point offsetPoint = new Point(0, 0);          

            //片面の縮小倍率を算出
            CDtLayoutedPage firstPage = prepress.LayoutedPageList[0];
            // The side scale is taken from the prepress's first page and used for every half, so
            // all halves shrink by the same factor.
            if (firstPage == null)
            {
                //想定外
                InvalidOperationException exception = new InvalidOperationException("Prepress情報が不正です");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }
            // The scale that fits a layouted page into half of the output paper. See
            // getBookletSideScale.
            double sideScale = 
                getBookletSideScale(
                    i_printSettings.PaperWidth, i_printSettings.PaperHeight,
                    firstPage.Width, firstPage.Height);

            // ダミー作成時に参照するため、直前に作成した情報を保持しておく
            CDtPrepress firstPrepress = null;
            // Remembers the half just built so that a dummy second half can reuse its prepress and
            // page.
            CDtLayoutedPage firstLayoutedPage = null;

            // One pass for a cover and two for a spread. Each pass adds one layout to the image.
            for (int i = 0; i < layoutedPageCount; i++)
            {
                CDtPrepress targetPrepress = null;
                CDtLayoutedPage layoutedPage = null;

                // 作成パターンが可能(Possible)時は全て同じ情報で作成
                // 作成パターンがダミー作成時(PossibleWithDummy)は一つだけを記載
                if (1 <= i &&
                    DtBookletCreationPossibility.PossibleWithDummy.Equals(creationPossibility))
                {
                    // ダミーの場合は前情報を参照
                    targetPrepress = firstPrepress;
                    // The dummy half copies the first half's page, so its size and colors match,
                    // but its page information and decorations are skipped below.
                    layoutedPage = firstLayoutedPage;
                }
                else
                {
                    // A real half reads the page under the local cursor. For a spread,
                    // getBookletCreationPossibility has already confirmed that the second page
                    // exists when the result is Possible.
                    targetPrepress = i_prepressList[prepressIndex];
                    layoutedPage = targetPrepress.LayoutedPageList[layoutedPageId];
                    firstPrepress = i_prepressList[prepressIndex];
                    firstLayoutedPage = targetPrepress.LayoutedPageList[layoutedPageId];
                }

                // A missing page means the prepress data cannot be used.
                if (null == layoutedPage)
                {
                    InvalidOperationException exception = new InvalidOperationException("Prepress情報が不正です");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }

                #region レイアウト情報での配置情報領域、オリジナルサイズの配置情報領域、見開き配置情報領域を作成

                CDtLayoutInformation layoutInformation = new CDtLayoutInformation();

                layoutInformation.Layout = (DtPageLayout)(checked(layoutedPage.DivisionX * layoutedPage.DivisionY));
                layoutInformation.LayoutOrder = layoutedPage.LayoutOrder;
                layoutInformation.DivisionX = layoutedPage.DivisionX;
                layoutInformation.DivisionY = layoutedPage.DivisionY;

                // 元サイズでの配置情報領域を作成
                int width = i_printSettings.PaperWidth;
                int height = i_printSettings.PaperHeight;
                //入力がランドスケープでも長辺・短辺から算出するための処理
                double longerSide = Math.Max(width, height);
                // The paper's long and short sides are used regardless of how width and height
                // were given, so landscape input gives the same slot.
                double shorterSide = Math.Min(width, height);
                double calculatableDefultWidth = 0;
                double calculatableDefultHeight = 0;

                // Left or right openings split the long side into two slots next to each other,
                // while top or bottom openings split it into two stacked slots. For example, 842 x
                // 595 pt paper opening left gives a 421 x 595 pt slot.
                if (i_printSettings.BookOpening.Equals(DtBookOpening.OPENING_LEFT) ||
                    i_printSettings.BookOpening.Equals(DtBookOpening.OPENING_RIGHT))
                {
                    // 開きが右左、左右の場合
                    calculatableDefultWidth = longerSide / 2;
                    calculatableDefultHeight = shorterSide;
                }
                else
                {
                    // 開きが上下、下上の場合
                    calculatableDefultWidth = shorterSide;
                    calculatableDefultHeight = longerSide / 2;
                }

                // The slot size is truncated to whole points before conversion, so 421.5 becomes
                // 421.
                double pWidthPx = CIwUnitConverter.PtToDevPixel((int)calculatableDefultWidth);
                double pHeightPx = CIwUnitConverter.PtToDevPixel((int)calculatableDefultHeight);

                // The page is scaled to fit the slot, and half the leftover space on each axis
                // centers it. For example, a 600 px slot holding a 560 px page leaves 20 px on
                // each side.
                double Width = CIwUnitConverter.PtToDevPixel(layoutedPage.Width)*sideScale;
                double Height = CIwUnitConverter.PtToDevPixel(layoutedPage.Height)*sideScale;

                // 差分を半分に(中央配置とするため)
                double tmpWidth = (pWidthPx - Width) / 2;
                double tmpHeight = (pHeightPx - Height) / 2;
                var point = new Point(tmpWidth, tmpHeight);

                // The slot rectangle sits at the running offset, while the centering point and the
                // laid-out area are relative to the slot itself.
                Rect originalRectangle = new Rect(offsetPoint.X, offsetPoint.Y, pWidthPx, pHeightPx);

                layoutInformation.OriginalRectangle = originalRectangle;

                layoutInformation.SideType = convertToSideType(targetPrepress.PrintedPaperType);
                layoutInformation.SideColor = getSideColor(layoutedPage);

                layoutInformation.ColorMode = layoutedPage.ColorMode;

                // PaperSide is None and tab types were rejected above, so each half sets the
                // default paper color. The last half's value remains.
                information.PaperColor = getPaperColor(i_imageType, information.PaperSide, layoutedPage.IsInserter);

                // Booklet pages take no layoutable page number.
                layoutInformation.LayoutablePageNo = 0;

                // オリジナルサイズの配置情報領域を作成
                layoutInformation.OriginalLayoutedArea = new Rect(tmpWidth, tmpHeight, Width, Height);

                #endregion

                #region 3段目のCDtPageInformation内の配置情報領域、見開き配置情報領域、割り込み矩形を作成

                // ダミー側には3段目を作成しない。
                if (DtBookletCreationPossibility.Possible.Equals(creationPossibility) ||
                    (DtBookletCreationPossibility.PossibleWithDummy.Equals(creationPossibility) && i == 0))
                {

                    // CDtLayout → CDtPageInformation
                    IList<CDtLayout> layouts = layoutedPage.LayoutList;
                    IList<CDtPageInformation> pageInformations = layoutInformation.PageInformations;

                    foreach (CDtLayout layout in layouts)
                    {
                        CDtPageInformation page = createPageInformation
                            (layout, layoutedPage.Width, layoutedPage.Height, i_scale, sideScale, point,i_isOutputAnnotation);

                        if (null != page)
                        {
                            pageInformations.Add(page);
                        }
                    }

                    // CDtDecoration → CDtAdorner
                    foreach (var decoration in layoutedPage.DecorationList)
                    {
                        var adornerInformation =
                            CreateAdornerInformation(decoration, layoutedPage.Height, i_scale, sideScale, point);

                        layoutInformation.AdornerInformations.Add(adornerInformation);
                    }

                    // Composition positions come from the local cursor, so each half reports its
                    // own page. The dummy half never reaches this.
                    CDtPrepressPosition prepressPosition = new CDtPrepressPosition(prepressIndex, layoutedPageId);
                    CDtCompositionPlace firstPosition = i_prepressAnalyzer.GetFirstTreePosition(prepressPosition);
                    CDtCompositionPlace lastPosition = i_prepressAnalyzer.GetLastTreePosition(prepressPosition);
                    layoutInformation.FirstPosition = firstPosition;
                    layoutInformation.LastPosition = lastPosition;
                    setCompositionPlace(firstPosition, lastPosition, information);
                }

                // Scales the rectangles, including the dummy half, which has no pages or
                // decorations.
                layoutInformation.ChangeScale(i_scale, false);

                #endregion

                information.LayoutInformations.Add(layoutInformation);

                #region 次の配置情報領域のオフセット設定、位置算出

                // 見開きで2枚分の場合は、1段目の画像の配置領域を
                // 2段目の領域のオフセット位置にする。
                var bookOpening = i_printSettings.BookOpening;
                // The second half starts where the first slot ends: to its right for left or right
                // openings and below it for top or bottom openings.
                if (bookOpening.Equals(DtBookOpening.OPENING_LEFT) ||
                    bookOpening.Equals(DtBookOpening.OPENING_RIGHT))
                {
                    // 開きが右左、左右の場合
                    offsetPoint.X = pWidthPx;
                }
                else
                {
                    // 開きが上下、下上の場合
                    offsetPoint.Y = pHeightPx;
                }

                // Moves one page forward. Only one step is ever needed because each half uses a
                // single page.
                layoutedPageId++;

                // At the end of a prepress the cursor moves to the first page of the next one,
                // which lets a spread cross from one prepress into the next.
                if (!(targetPrepress.LayoutedPageList.Count > layoutedPageId))
                {
                    prepressIndex++;
                    layoutedPageId = 0;
                }

                #endregion

                // Overwritten on each pass. After a spread it holds the second slot's right and
                // bottom, which is the full spread size. For example, two 421 px slots side by
                // side give 842.
                information.OriginalImageSizeWithoutFrame =
                    new Size(
                        layoutInformation.OriginalRectangle.Right,
                        layoutInformation.OriginalRectangle.Bottom);

                information.ImageSize = new Size(layoutInformation.Rectangle.Right, layoutInformation.Rectangle.Bottom);
            }

            #region イメージ単位での配置情報の場所を移動

            // Spreads whose opening is right or bottom reverse the order of the halves, so the
            // first half takes the far slot. Other openings keep the order in which the halves
            // were built.
            if (i_imageType.Equals(DtImageType.BookletOpen))
            {
                // 見開きの場合は画像を左右入れ替える
                switch (i_printSettings.BookOpening)
                {
                    // Halves are laid out from the right edge towards the left. For example, with
                    // a total width of 842 and two halves of 421, the first half moves to x 421
                    // and the second to x 0. The other coordinate is reset to 0.
                    case DtBookOpening.OPENING_RIGHT:
                        // 左開き（右左）
                        double loplacementX = information.ImageSize.Width;
                        double loOriginalPlacementX = information.OriginalImageSizeWithoutFrame.Width;
                        foreach (var layoutInfomraiton in information.LayoutInformations)
                        {
                            // 配置情報領域
                            loplacementX -= layoutInfomraiton.Rectangle.Width;
                            var loRectangle = layoutInfomraiton.Rectangle;
                            loRectangle.Location = new Point(loplacementX, 0);
                            layoutInfomraiton.Rectangle = loRectangle;

                            // オリジナル配置情報領域
                            loOriginalPlacementX -= layoutInfomraiton.OriginalRectangle.Width;
                            var loOriginalRectangle = layoutInfomraiton.OriginalRectangle;
                            loOriginalRectangle.Location = new Point(loOriginalPlacementX, 0);
                            layoutInfomraiton.OriginalRectangle = loOriginalRectangle;

                        }
                        break;

                    // The same reversal applied vertically: the first half moves to the bottom
                    // slot and the second to the top, with x reset to 0.
                    case DtBookOpening.OPENING_BOTTOM:
                        // 上開き （下上）
                        double upPlacementX = information.ImageSize.Height;
                        double upOriginalPlacementX = information.OriginalImageSizeWithoutFrame.Height;
                        foreach (var layoutInfomraiton in information.LayoutInformations)
                        {
                            // 配置情報領域
                            upPlacementX -= layoutInfomraiton.Rectangle.Height;
                            var upRectangle = layoutInfomraiton.Rectangle;
                            upRectangle.Location = new Point(0, upPlacementX);
                            layoutInfomraiton.Rectangle = upRectangle;

                            // オリジナル配置情報領域
                            upOriginalPlacementX -= layoutInfomraiton.OriginalRectangle.Height;
                            var upOriginalRectangle = layoutInfomraiton.OriginalRectangle;
                            upOriginalRectangle.Location = new Point(0, upOriginalPlacementX);
                            layoutInfomraiton.OriginalRectangle = upOriginalRectangle;

                        }
                        break;
                }
            }
       
            #endregion

            // Booklet images always take the no-fold branch of SetFrameAreaInformation, so only
            // the frame adds margin here.
            SetFrameOffset(information, i_scale);
            SetFrameAreaInformation(information);
            SetImageDivisionArea(information);
            #endregion

            return information;
        }

        /// <summary>
        /// 製本可能かどうか返却
        /// </summary>
        /// <param name="i_prepressList">読み込んだ Prepress(.iwp) ファイル一覧</param>
        /// <param name="i_position">製本可能かを判定する情報ポジション</param>
        /// <param name="i_imageType">イメージタイプ</param>
        /// <param name="i_creationMode">作成モード</param>
        /// <returns>製本作成の可否</returns>
        private static DtBookletCreationPossibility getBookletCreationPossibility(IList<CDtPrepress> i_prepressList,
                                                                                   CDtPrepressPosition i_position,
                                                                                   DtImageType i_imageType,
                                                                                   DtCreationMode i_creationMode)
        {
            // デフォルトは作成不可
            DtBookletCreationPossibility isPossibility = DtBookletCreationPossibility.Impossible;

            // Returns Possible, PossibleWithDummy or Impossible. Only a spread whose second page
            // does not exist can produce anything other than Possible, and then the creation mode
            // decides the result.
            if (null == i_prepressList)
            {
                ArgumentNullException exception = new ArgumentNullException("i_prepressList");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }
            if (null == i_position)
            {
                ArgumentNullException exception = new ArgumentNullException("i_position");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }
            if (0 > i_position.PrepressIndex || i_prepressList.Count <= i_position.PrepressIndex)
            {
                ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_position");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            CDtPrepress currentPrepress = i_prepressList[i_position.PrepressIndex];
            if (0 > i_position.LayoutedPageIndex || currentPrepress.LayoutedPageList.Count <= i_position.LayoutedPageIndex)
            {
                ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_position");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            // isEmptyForLastPage is set only for a spread whose second page is missing. Covers and
            // complete spreads leave it false.
            bool isCreatedNow = false;
            bool isEmptyForLastPage = false;

            // イメージタイプが見開きの場合、次のイメージ情報である見開きに現在のインデックスで作成できる情報があるか確かめる必要がある
            if (DtImageType.BookletOpen.Equals(i_imageType))
            {
                // 現在のデータの次調査用インデックスを取得する
                int nextPrepressIndex = i_position.PrepressIndex;
                // The spread's second page is the next index in the same prepress. checked makes
                // an overflow throw.
                int nextLayoutedPageIndex = checked(i_position.LayoutedPageIndex + 1);

                // When the current prepress is exhausted, the second page would be the first page
                // of the next prepress. If there is no next prepress or it has no pages, the
                // spread is incomplete.
                if (currentPrepress.LayoutedPageList.Count <= nextLayoutedPageIndex)
                {
                    // 次のインデックスが利用できない
                    // 次のPrepressデータを参照しなければならないため、INDEXを更新する
                    nextPrepressIndex = checked(nextPrepressIndex + 1);
                    nextLayoutedPageIndex = 0;

                    if (i_prepressList.Count <= nextPrepressIndex ||
                        i_prepressList[nextPrepressIndex].LayoutedPageList.Count <= nextLayoutedPageIndex)
                    {
                        // 見開きの片側が存在しない最終ページの情報になっている
                        isEmptyForLastPage = true;
                    }
                }
            }

            //ダミーで補って作成するか
            bool possibilityOfAll = false;
            // For an incomplete spread, Complement allows padding with a dummy half. Full,
            // PossibleRange and unknown modes refuse it, which makes createBooklet throw in Full
            // mode and return null otherwise.
            if (isEmptyForLastPage)
            {
                switch (i_creationMode)
                {
                    //全て作成する
                    case DtCreationMode.Full:
                        isCreatedNow = false;
                        break;

                    // 一部作成を可能にする
                    case DtCreationMode.Complement:
                        isCreatedNow = true;
                        possibilityOfAll = true;
                        break;

                    // 可能であれば作成   
                    case DtCreationMode.PossibleRange:
                        isCreatedNow = false;
                        break;
                    default:
                        isCreatedNow = false;
                        break;
                }
            }
            else
            {
                isCreatedNow = true;
            }

            // Maps the two flags onto the result: built with a dummy, built normally, or not
            // built.
            if (isCreatedNow)
            {
                if (possibilityOfAll)
                {
                    isPossibility = DtBookletCreationPossibility.PossibleWithDummy;
                }
                else
                {
                    isPossibility = DtBookletCreationPossibility.Possible;
                }
            }
            else
            {
                isPossibility = DtBookletCreationPossibility.Impossible;
            }

            return isPossibility;
        }

        /// <summary>
        /// イメージタイプを取得
        /// </summary>
        /// <param name="i_index">現在の処理対象インデックス</param>
        /// <param name="i_imageTotalCount">イメージ総数</param>
        /// <param name="i_prepressList">読み込んだ Prepress(.iwp) ファイル一覧</param>
        /// <param name="i_prepressIndex">Prepress(.iwp) ファイルのインデックス</param>
        /// <param name="i_printSettings">印刷情報</param>
        /// <param name="i_isPrepressCompleted">Prepress情報が全て揃っているかどうか</param>
        /// <param name="i_prepressAnalyzer">Prepress解析クラスインスタンス</param>
        /// <returns>イメージタイプ</returns>
        private static DtImageType getImageType(int i_index, int i_imageTotalCount,
                                                IList<CDtPrepress> i_prepressList, int i_prepressIndex,
                                                CDtPreviewPrintSettings i_printSettings,
                                                bool i_isPrepressCompleted,
                                                CDtPrepressAnalyzer i_prepressAnalyzer)
        {
            // Normal is also the result for one-sided, two-sided and unknown print styles.
            DtImageType result = DtImageType.Normal;

            // The index is checked before the total, so a total of zero already fails on the index
            // test.
            if (0 > i_index || i_imageTotalCount <= i_index)
            {
                ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_index");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (0 >= i_imageTotalCount)
            {
                ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_imageTotalCount");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (null == i_prepressList)
            {
                ArgumentNullException exception = new ArgumentNullException("i_prepressList");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (0 > i_prepressIndex || i_prepressList.Count <= i_prepressIndex)
            {
                ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_prepressIndex");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (null == i_printSettings)
            {
                ArgumentNullException exception = new ArgumentNullException("i_printSettings");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (null == i_prepressAnalyzer)
            {
                ArgumentNullException exception = new ArgumentNullException("i_prepressAnalyzer");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            // The type depends only on the prepress under the cursor and on the image index, never
            // on the page index.
            CDtPrepress currPrepress = i_prepressList[i_prepressIndex];

            // Tab paper is checked before the print style, so a tab-paper prepress is typed as tab
            // paper even inside a booklet. The ordinal counts tab-paper prepresses up to and
            // including this one. For example, tab paper at prepress 0 and 2 gives prepress 2 the
            // value 2.
            if (DtPrintedPaperType.TabPaper.Equals(currPrepress.PrintedPaperType))
            {
                // 現在のPrepressインデックスまで見てタブ紙の出現回数をカウントする
                int count = 0;
                for (int index = 0; index <= i_prepressIndex; index++)
                {
                    if (DtPrintedPaperType.TabPaper.Equals(i_prepressList[index].PrintedPaperType))
                    {
                        count++;
                    }
                }

                result = CDtTabPaperUtility.GetImageType(count, currPrepress.PaperSize,
                    i_printSettings.TabPaperFormat, i_printSettings.TabCustomData);
            }
            else
            {
                switch (currPrepress.PrintStyle)
                {
                    case DtPrintStyle.Booklet:
                        // With DivideIntoSets every set has its own front and back cover.
                        // Otherwise the whole booklet has one pair.
                        bool isMono = false;
                        if (DtBookletPrintMethod.DivideIntoSets.Equals(i_printSettings.BookletPrintMethod))
                        {
                            isMono = true;
                        }

                        // One pair of covers: index 0 is the front cover, the last index is the
                        // back cover only when the data is complete, and everything else is a
                        // spread. For example, with 6 images, index 0 is the front, 1 to 4 are
                        // spreads and 5 is the back.
                        if (!isMono)
                        {
                            // 1つのPrepressの設定が製本設定で最初は必ず表紙になる
                            if (0 == i_index)
                            {
                                // 表紙
                                result = DtImageType.FrontCover;
                            }
                            else if (((i_imageTotalCount - 1) == i_index) && i_isPrepressCompleted)
                            {
                                // 裏表紙
                                result = DtImageType.BackCover;
                            }
                            else
                            {
                                // 見開き
                                result = DtImageType.BookletOpen;
                            }
                        }
                        else
                        {
                            // 1セットの画像数を取得して単位設定用途に利用する
                            int setImageCount = checked(i_printSettings.BookletSheetsPerSet * 2 + 1);
                            // A set of N sheets gives N * 2 + 1 images: a front cover, the spreads
                            // and a back cover. For example, with 2 sheets a set is 5 images, so
                            // indexes where i % 5 is 0 are front covers and indexes where it is 4
                            // are back covers.
                            if (i_index % setImageCount == 0)
                            {
                                // 設定上の1つ目は表紙とする
                                result = DtImageType.FrontCover;
                            }
                            else if ((setImageCount - 1) == i_index % setImageCount)
                            {
                                // 設定上の最後の画像は裏表紙とする
                                result = DtImageType.BackCover;
                            }
                            else
                            {
                                // The last image of a short final set becomes a back cover when
                                // the data is complete. For example, with 5 images per set and 8
                                // in total, index 7 gives 7 % 5 = 2, but it is the last image, so
                                // it is a back cover.
                                if (((i_imageTotalCount - 1) == i_index) && i_isPrepressCompleted)
                                {
                                    // 裏表紙
                                    result = DtImageType.BackCover;
                                }
                                else
                                {
                                    // 1セットの中で表紙と設定されていない場合は見開きであるとする
                                    result = DtImageType.BookletOpen;
                                }
                            }
                        }
                        break;

                    case DtPrintStyle.OneSide:
                    case DtPrintStyle.BothSides:
                    default:
                        result = DtImageType.Normal;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// 作成対象ページ総数(作成対象となるイメージ数)を取得する(設定情報から算出)
        /// </summary>
        /// <param name="i_prepressList">読み込んだ Prepress(.iwp) ファイル一覧</param>
        /// <param name="i_prepressAnalyzer">印刷設定を取得するためのPrepress解析クラスインスタンス</param>
        /// <returns>作成対象ページ総数</returns>
        private static int getInformationCount(IList<CDtPrepress> i_prepressList, CDtPrepressAnalyzer i_prepressAnalyzer)
        {
            // Counts the images to create. Without booklet, each layouted page is one image. A
            // booklet needs half the pages plus one for each set, because each set's two covers
            // take one page each and every spread takes two.
            int totalPages = 0;

            if (null == i_prepressList)
            {
                ArgumentNullException exception = new ArgumentNullException("i_prepressList");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (null == i_prepressAnalyzer)
            {
                ArgumentNullException exception = new ArgumentNullException("i_prepressAnalyzer");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            // A booklet must start at the first prepress and continue through every later one. A
            // booklet prepress anywhere else, or a non-booklet one after it, is rejected.
            bool found_booklet = false;

            for (int i = 0; i < i_prepressList.Count; i++)
            {
                CDtPrepress prepress = i_prepressList[i];

                // Each prepress must have at least one layouted page. The cursor walks elsewhere
                // rely on this to make progress.
                int count = prepress.LayoutedPageList.Count;
                if (0 == count)
                {
                    InvalidOperationException exception = new InvalidOperationException("情報が不正です");
                    CDtDefines.LOGGER.LogError(exception.Message);
                    throw exception;
                }

                // Only the first booklet prepress is checked for position. Later booklet
                // prepresses pass once the flag is set.
                if (DtPrintStyle.Booklet.Equals(prepress.PrintStyle))
                {
                    // 製本の場合
                    // ⇒先頭のprepressIndex(=0)のみ製本設定が入っているため、それ以外で製本設定が始まる場合は異常 
                    if (!found_booklet)
                    {
                        if (0 == i)
                        {
                            // 製本印刷の場合
                            found_booklet = true;
                        }
                        else
                        {
                            InvalidOperationException exception = new InvalidOperationException("情報が不正です");
                            CDtDefines.LOGGER.LogError(exception.Message);
                            throw exception;
                        }
                    }
                }
                else
                {
                    // 製本以外の場合               
                    if (found_booklet)
                    {
                        InvalidOperationException exception = new InvalidOperationException("情報が不正です");
                        CDtDefines.LOGGER.LogError(exception.Message);
                        throw exception;
                    }
                }

                // checked makes an oversized total throw instead of wrapping.
                totalPages = checked(totalPages + count);
            }

            // Booklet counts use the document's print settings read through the analyzer, not the
            // preview settings the other methods receive.
            if (found_booklet)
            {
                // Default of one pair of covers when the booklet is not divided into sets.
                int lastCreateMaxPagePosition = 1;

                CDtPrintSettings printSettings = i_prepressAnalyzer.EditDocument.GetDocumentPrintSettings();
                if (printSettings.IsExistAttribute(DtAttribute.BookletPrintMethod))
                {
                    if (DtBookletPrintMethod.DivideIntoSets.Equals(printSettings.GetValue(DtAttribute.BookletPrintMethod)))
                    {
                        // Each set holds sheets-per-set times 2 sheet sides times 2 pages. For
                        // example, 2 sheets per set give 8 layouted pages per set.
                        int pagePerUnits = checked((int)(printSettings.GetValue(DtAttribute.BookletSheetsPerSet) as int?) * 2 * 2);
                        // A partial last set still counts as a set. For example, 20 pages with 8
                        // per set gives 3 sets, and the image count becomes 20 / 2 + 3 = 13.
                        if ((totalPages % pagePerUnits) == 0)
                        {
                            lastCreateMaxPagePosition = totalPages/pagePerUnits;
                        }
                        else
                        {
                            lastCreateMaxPagePosition = checked((totalPages/pagePerUnits) + 1);
                        }
                    }
                }
                // 製本の場合はページ数÷2 + 表紙分
                totalPages = checked((totalPages/2) + lastCreateMaxPagePosition);
            }

            // For a non-set booklet of 10 pages this is 10 / 2 + 1 = 6: a front cover, four
            // spreads and a back cover.
            return totalPages;
        }

        /// <summary>
        /// ページ情報を作成する
        /// </summary>
        /// <param name="i_layout">CDtLayout 情報</param>
        /// <param name="i_width">CDtLayoutedPage情報の幅</param>
        /// <param name="i_height">CDtLayoutedPage情報の高さ</param>
        /// <param name="i_scale">拡大率[%]</param>
        /// <param name="i_sideScale">片面の縮小率</param>
        /// <param name="i_offset">表示する位置画像に対してのオフセット</param>
        /// <param name="i_isOutputAnnotation">被写体注釈出力対象かどうか</param>
        /// <returns>CDtPageInformation 情報</returns>
        private static CDtPageInformation createPageInformation(CDtLayout i_layout, int i_width, int i_height, double i_scale,
                                                                 double i_sideScale, Point i_offset, bool i_isOutputAnnotation)
        {
            // Converts one placed page from points in the layouted page into device-pixel
            // rectangles. Each rectangle is scaled by the side scale and then shifted by the
            // offset. The vertical position is flipped because the input Y runs from the bottom
            // while the output runs from the top.
            CDtPageInformation information = null;

            #region 引数確認

            if (null == i_layout)
            {
                // CDtLayout null
                ArgumentNullException exception = new ArgumentNullException("i_layout");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            #endregion

            information = new CDtPageInformation();

            // LayoutedPageに配置されている各ページの配置情報領域
            double rectX = CIwUnitConverter.PtToDevPixel(i_layout.X) * i_sideScale + i_offset.X;
            // Top edge in points is the page height minus the bottom Y minus the height. For
            // example, a page 800 tall with Y 100 and height 200 gives 500. The difference is
            // truncated to an int before conversion.
            double rectY = CIwUnitConverter.PtToDevPixel((int)(i_height - i_layout.Y - i_layout.Height)) * i_sideScale +
                           i_offset.Y;
            double rectWidht = CIwUnitConverter.PtToDevPixel(i_layout.Width) * i_sideScale;
            double rectHeight = CIwUnitConverter.PtToDevPixel(i_layout.Height) * i_sideScale;

            Rect rect = new Rect(rectX, rectY, rectWidht, rectHeight);
            information.OriginalRectangle = rect;

            // LayoutedPage内のクリッピング領域
            int clipAreaTop = (int)(i_height - i_layout.ClipAreaY - i_layout.ClipAreaHeight);
            // The clip area uses the same bottom-to-top flip as the placement rectangle.
            Rect visibleArea = new Rect(CIwUnitConverter.PtToDevPixel(i_layout.ClipAreaX) * i_sideScale + i_offset.X,
                CIwUnitConverter.PtToDevPixel(clipAreaTop) * i_sideScale + i_offset.Y,
                CIwUnitConverter.PtToDevPixel(i_layout.ClipAreaWidth) * i_sideScale,
                CIwUnitConverter.PtToDevPixel(i_layout.ClipAreaHeight) * i_sideScale);
            information.OriginalVisibleArea = visibleArea;

            // 分割の位置情報
            information.DivisionPosition = i_layout.DivisionPosition;

            // 分割領域をレイアウト情報からの取得情報から算出
            Rect divisonArea = new Rect(CIwUnitConverter.PtToDevPixel(i_layout.DivisionArea.X) * i_sideScale + i_offset.X,
                CIwUnitConverter.PtToDevPixel(i_layout.DivisionArea.Y) * i_sideScale + i_offset.Y,
                CIwUnitConverter.PtToDevPixel(i_layout.DivisionArea.Width) * i_sideScale,
                CIwUnitConverter.PtToDevPixel(i_layout.DivisionArea.Height) * i_sideScale);

            // 画像サイズの矩形内に情報が収まるように補正をかける。
            divisonArea.Intersect(new Rect(0, 0, CIwUnitConverter.PtToDevPixel(i_width) * i_sideScale, CIwUnitConverter.PtToDevPixel(i_height) * i_sideScale));

            // divisonArea.Intersectを実行すると
            // 画像のサイズと全く関係のない位置になる場合がある
            // この場合は幅高さに0を放り込んだ形での
            // 造形が必要になるため以下の処理を追加
            if (divisonArea.IsEmpty)
            {
                // Rect.Intersect leaves Rect.Empty, which has infinite position and negative
                // infinite size, when there is no overlap. A zero rectangle keeps the value
                // usable, and SetImageDivisionArea leaves it unextended.
                divisonArea = new Rect(0, 0, 0, 0);
            }

            // Stored after the clamp so later division processing never sees an area larger than
            // the page.
            information.OriginalDivisionArea = divisonArea;

            // Zoomの値＋縮小率を設定            
            double originalZoom = CIwTypeConverter.FixedToDouble(i_layout.Zoom);
            // The layout's zoom is a fixed-point value. Multiplying it by the side scale keeps the
            // page's zoom consistent with the scaled booklet half.
            information.OriginalZoom = originalZoom * i_sideScale;

            information.PageIndex = i_layout.PageNumber;
            information.StructurePageID = i_layout.StructurePageID;

            // CDtPageInformation上での拡大変更を行う            
            information.ChangeScale(i_scale);

            // Variable field IDs are copied after scaling, since they do not depend on geometry.
            information.UpdateVariableFieldIDList(i_layout.VariableFieldIdList);

            information.IsOutputAnnotation = i_isOutputAnnotation;

            return information;
        }

        /// <summary>
        /// DtPrintedPaperTypeからBinder.Preview.CDtImageInformationのDtSideTypeに変換する
        /// </summary>
        /// <param name="i_printedPaperType">印刷済用紙種別</param>
        /// <returns>片面種別</returns>
        private static DtSideType convertToSideType(DtPrintedPaperType i_printedPaperType)
        {
            // Maps each printed paper type to the side type of the same name. Unknown values fall
            // back to Normal.
            DtSideType result = DtSideType.Normal;
            switch (i_printedPaperType)
            {
                case DtPrintedPaperType.Normal:
                    result = DtSideType.Normal;
                    break;

                case DtPrintedPaperType.FrontCover:
                    result = DtSideType.FrontCover;
                    break;

                case DtPrintedPaperType.BackCover:
                    result = DtSideType.BackCover;
                    break;

                case DtPrintedPaperType.TabPaper:
                    result = DtSideType.TabPaper;
                    break;

                case DtPrintedPaperType.InsertedSheet:
                    result = DtSideType.InsertedSheet;
                    break;

                default:
                    result = DtSideType.Normal;
                    break;
            }

            return result;
        }

        /// <summary>
        /// 印刷用紙の色を返す
        /// </summary>
        /// <param name="i_imageType">イメージタイプ</param>
        /// <param name="i_paperSide">用紙の面</param>
        /// <param name="i_isInserter">インサータ用紙かどうか</param>
        /// <returns>指定した情報から生成されるイメージ情報の用紙色</returns>
        private static Color getPaperColor(
            DtImageType i_imageType,
            DtPaperSide i_paperSide,
            bool i_isInserter)
        {

            // Paper is silver only for a tab-paper image that is on the back side or on an
            // inserter. Every other case, including all booklet images, gets the default.
            Color colorResult = PAPER_COLOR_DEFAULT;

            // The side test relies on the paper side being set before this call, which
            // createNormal does.
            if (CDtTabPaperUtility.IsTabPaper(i_imageType) &&
                (DtPaperSide.Back.Equals(i_paperSide) ||
                i_isInserter))
            {
                colorResult = SIDE_COLOR_INSERTER;
            }

            return colorResult;
        }

        /// <summary>
        /// レイアウト印刷面の色を返す
        /// </summary>
        /// <param name="i_layoutedPage">CDtLayoutedPage</param>
        /// <returns>レイアウト印刷面の色</returns>
        private static Color getSideColor(CDtLayoutedPage i_layoutedPage)
        {
            // The side color depends only on whether the page is an inserter, never on the image
            // type.
            Color colorResult = SIDE_COLOR_DEFAULT;

            if (null == i_layoutedPage)
            {
                ArgumentNullException exception = new ArgumentNullException("i_layoutedPage");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            // Inserter pages get the same silver used for tab-paper backs.
            if(i_layoutedPage.IsInserter)
            {
                colorResult = SIDE_COLOR_INSERTER;
            }

            return colorResult;
        }

        /// <summary>
        /// 片面のプレビュー用の縮小倍率を算出する
        /// </summary>
        /// <param name="i_paperWidth">プレビュー側で利用する用紙の幅</param>
        /// <param name="i_paperHeight">プレビュー側で利用する用紙の高さ</param>
        /// <param name="i_layoutedPageWidth">レイアウト済みページの幅</param>
        /// <param name="i_layoutedPageHeight">レイアウト済みページの高さ</param>
        /// <returns>片面の縮小倍率</returns>
        private static double getBookletSideScale(
            int i_paperWidth,
            int i_paperHeight,
            int i_layoutedPageWidth,
            int i_layoutedPageHeight)
        {
            // Returns the factor that fits a layouted page into half of the paper, given that half
            // a sheet is the long side halved by the short side. Rejecting non-positive sizes also
            // prevents division by zero below.
            double result = 0;
            if (0 >= i_paperWidth)
            {
                ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_paperWidth");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (0 >= i_paperHeight)
            {
                ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_paperHeight");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (0 >= i_layoutedPageWidth)
            {
                ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_layoutedPageWidth");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            if (0 >= i_layoutedPageHeight)
            {
                ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_layoutedPageHeight");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }

            //ランドスケープで渡される場合もあるため、ポートレートとして解釈する
            double longerSidePaper = Math.Max(i_paperWidth, i_paperHeight);
            // Sides are taken as long and short so that landscape and portrait input give the same
            // scale.
            double shorterSidePaper = Math.Min(i_paperWidth, i_paperHeight);
            double longerSideLaySize = Math.Max(i_layoutedPageWidth, i_layoutedPageHeight);
            double shorterSideLaySize = Math.Min(i_layoutedPageWidth, i_layoutedPageHeight);

            //用紙の長辺の半分をレイアウトの短辺で割った場合
            double widthMag = (longerSidePaper/2)/shorterSideLaySize;
            //用紙の短辺をレイアウトの長辺で割った場合
            double heightMag = shorterSidePaper/longerSideLaySize;

            // The smaller ratio makes the page fit on both axes. For example, 842 x 595 paper and
            // a 595 x 842 page give 421 / 595 ≈ 0.708 and 595 / 842 ≈ 0.707, so 0.707 is used.
            result = Math.Min(widthMag, heightMag);

            return result;
        }

        /// <summary>
        /// 引数のCDtCompositionPlace情報をCDtImageInformation情報の開始・終了ポジションに反映する
        /// </summary>
        /// <param name="i_firstPosition">開始ポジション情報</param>
        /// <param name="i_lastPosition">終了ポジション情報</param>
        /// <param name="io_imageInformation">対象のイメージ情報。開始ポジションが無効な場合は開始ポジション情報を入力し、終了ポジションは条件に応じて終了ポジション情報を入力する。</param>
        private static void setCompositionPlace(CDtCompositionPlace i_firstPosition, CDtCompositionPlace i_lastPosition, CDtImageInformation io_imageInformation)
        {
            // Merges one layout's composition positions into the image. The first valid first
            // position is kept, and the last position is replaced by the latest valid one. Across
            // the halves of a spread, the image therefore spans from the first half's start to the
            // last half's end.
            if (i_firstPosition == null)
            {
                ArgumentNullException exception = new ArgumentNullException("i_firstPosition");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }
            if (i_lastPosition == null)
            {
                ArgumentNullException exception = new ArgumentNullException("i_lastPosition");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }
            if (io_imageInformation == null)
            {
                ArgumentNullException exception = new ArgumentNullException("io_imageInformation");
                CDtDefines.LOGGER.LogError(exception.Message);
                throw exception;
            }
            // A first position is replaced only while the current one is missing its chapter or
            // page index, and only by a position that is not invalid.
            CDtCompositionPlace currFirstPosition = io_imageInformation.FirstPosition;
            if (currFirstPosition.ChapterIndex == CDtCompositionPlace.INVALID_INDEX ||
                currFirstPosition.PageIndex == CDtCompositionPlace.INVALID_INDEX)
            {
                if (!i_firstPosition.IsInvalid)
                {
                    io_imageInformation.FirstPosition = i_firstPosition;
                }
            }

            CDtCompositionPlace currLastPosition = io_imageInformation.LastPosition;
            // An invalid last position is replaced by whatever arrives, even another invalid one.
            if (currLastPosition.IsInvalid)
            {
                io_imageInformation.LastPosition = i_lastPosition;
            }
            else
            {
                // A fully indexed last position gives way only to another fully indexed one. A
                // partly indexed last position gives way to any position that is not invalid.
                if (currLastPosition.ChapterIndex != CDtCompositionPlace.INVALID_INDEX &&
                    currLastPosition.PageIndex != CDtCompositionPlace.INVALID_INDEX)
                {
                    if (i_lastPosition.ChapterIndex != CDtCompositionPlace.INVALID_INDEX &&
                        i_lastPosition.PageIndex != CDtCompositionPlace.INVALID_INDEX)
                    {
                        io_imageInformation.LastPosition = i_lastPosition;
                    }
                }
                else if (!i_lastPosition.IsInvalid)
                {
                    // A partly indexed last position is upgraded by any position that is not
                    // marked invalid.
                    io_imageInformation.LastPosition = i_lastPosition;
                }
            }
        }

        /// <summary>
        /// 見開きの情報内のレイアウトなどの配置情報から、指定した開き方向の中で単位画像が占める領域を算出して返却する
        /// </summary>
        /// <param name="i_layoutInformation">見開きのレイアウト情報</param>
        /// <param name="i_imageSize">イメージ全体のサイズ</param>
        /// <param name="i_opening">開き方向</param>
        /// <param name="i_isFirstSide">最初に作成しているイメージだったらtrue</param>
        /// <returns>単位画像の領域</returns>
        private static Rect getBookletOpenLayoutInformationUnitImageArea(CDtLayoutInformation i_layoutInformation,
            Size i_imageSize, DtBookOpening i_opening, bool i_isFirstSide)
        {
            // Returns the part of a spread image that belongs to one half, in that half's own
            // coordinates. A half spans from the image edge on its side to the edge of its own
            // rectangle nearest the other half. SetImageDivisionArea adds the rectangle's position
            // back, which splits the image at the boundary between the halves. An unknown opening
            // returns Rect.Empty.
            Rect result = Rect.Empty;
            switch (i_opening)
            {
                // For a 852 x 605 image with the first half at (5, 5, 421, 595), the first half
                // gets (-5, -5, 426, 605), or (0, 0, 426, 605) in image coordinates. A second half
                // at (426, 5) gets (0, -5, 426, 605), or (426, 0, 426, 605) in image coordinates.
                case DtBookOpening.OPENING_LEFT:
                    if (i_isFirstSide)
                    {
                        //一段目
                        result = new Rect(
                            new Point(i_layoutInformation.Rectangle.X * -1, i_layoutInformation.Rectangle.Y * -1)
                            ,
                            new Size(i_layoutInformation.Rectangle.Right,
                                      i_imageSize.Height)
                            );
                    }
                    else
                    {
                        //二段目
                        result = new Rect(
                            new Point(0, i_layoutInformation.Rectangle.Y * -1)
                            ,
                            new Size(i_imageSize.Width - i_layoutInformation.Rectangle.X,
                                      i_imageSize.Height)
                            );
                    }
                    break;
                // Stacked halves: the first half runs from the image top down to its own bottom
                // edge, and the second from its own top down to the image bottom.
                case DtBookOpening.OPENING_TOP:
                    if (i_isFirstSide)
                    {
                        //一段目
                        result = new Rect(
                            new Point(i_layoutInformation.Rectangle.X * -1, i_layoutInformation.Rectangle.Y * -1)
                            ,
                            new Size(i_imageSize.Width,
                                      i_layoutInformation.Rectangle.Bottom)
                            );
                    }
                    else
                    {
                        //二段目
                        result = new Rect(
                            new Point(i_layoutInformation.Rectangle.X * -1, 0)
                            ,
                            new Size(i_imageSize.Width,
                                      i_imageSize.Height - i_layoutInformation.Rectangle.Y)
                            );
                    }
                    break;
                // Halves were swapped for this opening, so the first half is on the right and runs
                // from its own left edge to the image's right edge.
                case DtBookOpening.OPENING_RIGHT:
                    if (i_isFirstSide)
                    {
                        //一段目
                        result = new Rect(
                            new Point(0, i_layoutInformation.Rectangle.Y * -1)
                            ,
                            new Size(i_imageSize.Width - i_layoutInformation.Rectangle.X,
                                      i_imageSize.Height)
                            );
                    }
                    else
                    {
                        //二段目
                        result = new Rect(
                            new Point(i_layoutInformation.Rectangle.X * -1, i_layoutInformation.Rectangle.Y * -1)
                            ,
                            new Size(i_layoutInformation.Rectangle.Right,
                                      i_imageSize.Height)
                            );
                    }
                    break;
                // Halves were swapped for this opening, so the first half is at the bottom and
                // runs from its own top edge to the image bottom.
                case DtBookOpening.OPENING_BOTTOM:
                    if (i_isFirstSide)
                    {
                        //一段目
                        result = new Rect(
                            new Point(i_layoutInformation.Rectangle.X * -1, 0)
                            ,
                            new Size(i_imageSize.Width,
                                      i_imageSize.Height - i_layoutInformation.Rectangle.Y)
                            );
                    }
                    else
                    {
                        //二段目
                        result = new Rect(
                            new Point(i_layoutInformation.Rectangle.X * -1, i_layoutInformation.Rectangle.Y * -1)
                            ,
                            new Size(i_imageSize.Width,
                                      i_layoutInformation.Rectangle.Bottom)
                            );
                    }
                    break;
            }
            // Rect.Empty reaches the caller unchanged for any opening value not handled above.
            return result;
        }

        #endregion
    }
}
