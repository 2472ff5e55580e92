/*
 * Maps between tab sheet numbers, tab image types and tab positions for the preview. A fixed
 * twelve-entry table of image types ties table index i to tab i + 1: GetImageType reads the table
 * by index, while GetTabNumber and IsTabPaper search it for a type. GetImageType and
 * CreateTabInformation both choose the tab shape the same way, taking it from the custom tab data
 * for the CustomTab format and from the preset shape for the paper size and format otherwise.
 * CreateTabInformation then turns that shape into pixel rectangles for one tab. Every public
 * method logs its start and end, and the end entry is written in a finally block so it appears
 * even when an exception escapes.
 */
using Selnevel.elroVo.Binder.Common;
using System;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// タブ紙情報を扱うユーティリティクラスです。
    /// </summary>
    internal static class CDtTabPaperUtility
    {
        #region ロガー用の定数定義

        /// <summary>
        /// Prefix used in each method's start and end log entries.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtTabPaperUtility";

        #endregion

        #region フィールド
        /// <summary>
        /// 画像種別の一覧
        /// </summary>
        private static DtImageType[] s_imageTypes = new DtImageType[]
        {
            DtImageType.OneTab,
            DtImageType.TwoTab,
            DtImageType.ThreeTab,
            DtImageType.FourTab,
            DtImageType.FiveTab,
            DtImageType.SixTab,
            DtImageType.SevenTab,
            DtImageType.EightTab,
            DtImageType.NineTab,
            DtImageType.TenTab,
            DtImageType.ElevenTab,
            DtImageType.TwelveTab,
        };
        #endregion

        #region 静的メソッド

        /// <summary>
        /// タブ紙番号から画像の種別を取得します。
        /// </summary>
        /// <param name="i_tabPaperNumber">タブ紙番号</param>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <param name="i_tabPaperFormat">タブ紙フォーマット</param>
        /// <param name="i_tabCustomData">カスタムタブ情報</param>
        /// <returns>画像の種別</returns>
        public static DtImageType GetImageType(int i_tabPaperNumber,
                                               int i_paperSize,
                                               DtTabPaperFormat i_tabPaperFormat,
                                               CDtTabCustomData i_tabCustomData)
        {
            // The result stays Normal only when an exception escapes; in that case the finally
            // block logs Normal as the return value while the caller receives the exception.
            DtImageType l_result = DtImageType.Normal;

            try
            {
                //// ロガーMETHOD開始通知
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetImageType",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_tabPaperNumber, i_paperSize, i_tabPaperFormat, i_tabCustomData);

                // 引数の事前条件を確認します。
                if (0 >= i_tabPaperNumber)
                {
                    // ロガー異常値出力(ArgumentOutOfRangeException)
                    ArgumentOutOfRangeException eArgOutOfRange =
                        new ArgumentOutOfRangeException("i_tabPaperNumber");
                    // Tab paper numbers start at 1, so zero and negative numbers are logged and
                    // rejected here before any shape is looked up.
                    CDtDefines.LOGGER.LogError("{0}", eArgOutOfRange);
                    throw eArgOutOfRange;
                }

                // タブ情報を設定します。
                CDtTabShape l_tabShape = null;
                // Only the CustomTab format needs custom data. For that format a null argument
                // throws ArgumentNullException without the error log entry that the range check
                // writes. For every other format i_tabCustomData is ignored and the preset shape
                // is used.
                if (DtTabPaperFormat.CustomTab == i_tabPaperFormat)
                {
                    // 引数の事前条件を確認します。
                    if (null == i_tabCustomData)
                    {
                        throw new ArgumentNullException("i_tabCustomData");
                    }

                    l_tabShape = i_tabCustomData.Shape;
                }
                else
                {
                    // Once the shape is chosen, the tab paper number wraps around the shape's tab
                    // count, so the numbering repeats from one set to the next. With 5 tabs, paper
                    // 1 gives index 0 (OneTab), paper 5 gives index 4 (FiveTab), and paper 7 gives
                    // (7 - 1) % 5 = 1 (TwoTab). That index then selects the entry in the image
                    // type table.
                    l_tabShape = CDtTabDataManager.GetPresetTabShape(i_paperSize, i_tabPaperFormat);
                }

                // タブ番号を取得します。
                // Index = (タブ紙番号 - 1) % タブ数
                int l_tabNumber = (i_tabPaperNumber - 1) % l_tabShape.TabCount;

                // 取得したタブ番号に対応するDtImageTypeを画像種別として返します。
                l_result = CDtTabPaperUtility.s_imageTypes[l_tabNumber];
            }
            finally
            {
                // ロガーMETHOD終了通知
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetImageType", "Return = {0}", l_result);
            }

            return l_result;
        }

        /// <summary>
        /// 指定された画像種別のタブ番号を取得します。
        /// </summary>
        /// <param name="i_imageType">画像種別</param>
        /// <returns>タブ番号</returns>
        public static int GetTabNumber(DtImageType i_imageType)
        {
            int l_result = 0;

            try
            {
                //// ロガーMETHOD開始通知
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetTabNumber",
                    "Argument1 = {0}", i_imageType);

                // 画像種別を一覧から探します。
                int l_index = Array.IndexOf(CDtTabPaperUtility.s_imageTypes, i_imageType);

                // IndexOf returns -1 for any image type not in the table, such as Normal; that
                // case is logged and thrown as an ArgumentException, and the finally block then
                // logs a return value of 0.
                if (0 > l_index)
                {
                    //// ロガー異常値出力(ArgumentException)
                    ArgumentException l_eArg =
                        new ArgumentException("i_imageTypeが不正です。");
                    CDtDefines.LOGGER.LogError("{0}", l_eArg);
                    throw l_eArg;
                }
                // Converts the 0-based table index to a 1-based tab number, so ThreeTab at index 2
                // gives 3, matching the numbering that GetImageType starts from.
                l_result = l_index + 1;
            }
            finally
            {
                // ロガーMETHOD終了通知
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetTabNumber", "Return = {0}", l_result);
            }

            return l_result;
        }

        /// <summary>
        /// タブ情報を作成します。
        /// </summary>
        /// <param name="i_tabNumber">タブ番号</param>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <param name="i_tabPaperFormat">タブ紙フォーマット</param>
        /// <param name="i_tabPaperOrder">指定順</param>
        /// <param name="i_tabCustomData">カスタムタブ情報</param>
        public static CDtTabInformation CreateTabInformation(int i_tabNumber,
                                                             int i_paperSize,
                                                             DtTabPaperFormat i_tabPaperFormat,
                                                             DtTabPaperOrder i_tabPaperOrder,
                                                             CDtTabCustomData i_tabCustomData)
        {
            CDtTabInformation l_result = null;

            try
            {
                //// ロガーMETHOD開始通知
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateTabInformation",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_tabNumber, i_paperSize, i_tabPaperFormat, i_tabPaperOrder, i_tabCustomData);

                // タブ情報を設定します。
                CDtTabShape l_tabShape = null;
                // The shape is chosen here as in GetImageType, and it must be chosen before the
                // range check below because the highest valid tab number is the shape's TabCount.
                if (DtTabPaperFormat.CustomTab == i_tabPaperFormat)
                {
                    // 引数の事前条件を確認します。
                    if (null == i_tabCustomData)
                    {
                        throw new ArgumentNullException("i_tabCustomData");
                    }

                    l_tabShape = i_tabCustomData.Shape;
                }
                else
                {
                    l_tabShape = CDtTabDataManager.GetPresetTabShape(i_paperSize, i_tabPaperFormat);
                }

                // 引数の事前条件を確認します。
                if (0 >= i_tabNumber || l_tabShape.TabCount < i_tabNumber)
                {
                    // ロガー異常値出力(ArgumentOutOfRangeException)
                    ArgumentOutOfRangeException eArgNumberOfRange =
                        new ArgumentOutOfRangeException("i_tabNumber");
                    // Unlike GetImageType, which wraps larger numbers around, this method accepts
                    // only tab numbers from 1 to TabCount and logs and throws for anything else.
                    CDtDefines.LOGGER.LogError("{0}", eArgNumberOfRange);
                    throw eArgNumberOfRange;
                }

                // タブ番号を取得します。
                // Index = (タブ番号 - 1) % タブ数
                int l_tabNumber = (i_tabNumber - 1) % l_tabShape.TabCount;
                // 用紙から開く場合は反転させます。
                if (DtTabPaperOrder.UpperFromLower == i_tabPaperOrder)
                {
                    // The number has already been checked to lie between 1 and TabCount, so the
                    // modulo above leaves n - 1 unchanged. For the UpperFromLower order the index
                    // is mirrored: with 5 tabs, tab 2 has index 1 and becomes 5 - 1 - 1 = 3, and
                    // tab 1 becomes 4.
                    l_tabNumber = l_tabShape.TabCount - l_tabNumber - 1;
                }

                // 次のタブの描画開始位置までの距離
                int l_distance = l_tabShape.NextTabDistance;
                // 描画開始位置の移動量
                int l_offetTop = l_distance * l_tabNumber;

                // 長方形座標
                int l_x1 = l_tabShape.FirstTabRectangularCoordinate.Left;
                int l_y1 = l_tabShape.FirstTabRectangularCoordinate.Top;
                int l_x2 = l_tabShape.FirstTabRectangularCoordinate.Right;
                int l_y2 = l_tabShape.FirstTabRectangularCoordinate.Bottom;

                // ピクセル単位に変換します。
                double l_rectLeftTopX = iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel(l_x1);
                // The offset is added in the shape's own units before conversion, and only to the
                // Y coordinates. Each index moves the first tab's rectangle by NextTabDistance
                // along Y, so a distance of 50 at index 3 adds 150 to Top and Bottom while Left
                // and Right keep the first tab's values.
                double l_rectLeftTopY = iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel(l_y1 + l_offetTop);
                double l_rectRightBottomX = iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel(l_x2);
                double l_rectRightBottomY = iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel(l_y2 + l_offetTop);

                // タブ文字描画領域座標
                int l_drawingX1 = l_tabShape.FirstTabStringDrawingArea.Left;
                int l_drawingY1 = l_tabShape.FirstTabStringDrawingArea.Top;
                int l_drawingX2 = l_tabShape.FirstTabStringDrawingArea.Right;
                int l_drawingY2 = l_tabShape.FirstTabStringDrawingArea.Bottom;

                // ピクセル単位に変換します。
                double l_drawingLeftTopX = iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel(l_drawingX1);
                // The label area is shifted by the same offset as the outline, so the text keeps
                // the same place relative to its tab.
                double l_drawingLeftTopY = iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel(l_drawingY1 + l_offetTop);
                double l_drawingRightBottomX = iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel(l_drawingX2);
                // Both corner pairs become WPF Rects built from two points. That constructor forms
                // the smallest rectangle containing both points, so the size is non-negative even
                // when the corners come in the other order.
                double l_drawingRightBottomY = iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel(l_drawingY2 + l_offetTop);

                // 結果を作成します。
                l_result = new CDtTabInformation();
                // 長方形を設定します。
                l_result.Rectangle = new System.Windows.Rect(
                    new System.Windows.Point(l_rectLeftTopX, l_rectLeftTopY),
                    new System.Windows.Point(l_rectRightBottomX, l_rectRightBottomY));
                // タブ文字描画領域を設定します。
                l_result.DrawingArea = new System.Windows.Rect(
                    new System.Windows.Point(l_drawingLeftTopX, l_drawingLeftTopY),
                    new System.Windows.Point(l_drawingRightBottomX, l_drawingRightBottomY));
            }
            finally
            {
                //// ロガーMETHOD終了通知
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateTabInformation", "Return = {0}", l_result);
            }

            return l_result;
        }

        /// <summary>
        /// 画像種別がタブ紙であるかを判定します
        /// </summary>
        /// <param name="i_imageType">画像種別</param>
        /// <returns>
        /// true  :タブ紙
        /// false :タブ紙以外
        /// </returns>
        public static bool IsTabPaper(DtImageType i_imageType)
        {
            // Returns true for exactly the twelve image types in the table, the same set
            // GetTabNumber accepts. Any other type, such as Normal, gives false rather than an
            // exception.
            bool l_result = false;

            try
            {
                // ロガーMETHOD開始通知
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsTabPaper",
                    "Argument1 = {0}", i_imageType);

                // タブ紙であるかを判定します
                int l_cnt = Array.IndexOf(CDtTabPaperUtility.s_imageTypes, i_imageType);

                // 見つかった場合
                if (!(0 > l_cnt))
                {
                    l_result = true;
                }
            }
            finally
            {
                // ロガーMETHOD終了通知
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsTabPaper", "Return = {0}", l_result);
            }

            return l_result;
        }
        #endregion
    }
}
