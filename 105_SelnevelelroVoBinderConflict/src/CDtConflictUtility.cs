/*
 * Static helpers for checking and resolving print settings against a device during conflict
 * handling. They turn an attribute value name into its int form, decide whether a paper ID is a
 * long sheet, resolve a mixed paper ID, and lay one set of print settings over another. They also
 * find a device paper matching given dimensions, pick the right device check for Z-fold with
 * stapling, and look up row and column counts for an n-up layout. Devices are passed in and
 * queried; the only state kept between calls is the page layout table, built on first use under a
 * lock. Most methods log entry and exit, the exit in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.Conflict
{
    using Convert = System.Convert;
    /// <summary>
    /// その他のユーティリティクラス
    /// </summary>
    public static class CDtConflictUtility
    {
        /// <summary>
        /// ログ出力のクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtConflictUtility";

        #region Friend Static Function

        /// <summary>
        /// 文字列(Enum名称)を属性値(int)へ変換処理を行う
        /// </summary>
        /// <param name="i_attribute">変換対象属性</param>
        /// <param name="i_value">変換データ</param>
        /// <returns>変換した結果データ</returns>
        internal static int ConvertToAttributeValueInt32(DtAttribute i_attribute, string i_value)
        {
            // int.MinValue is returned as is when CDtAttributeInformation has no value type for
            // the attribute; that case throws nothing.
            int returnValue = int.MinValue;

            try
            {
                // Both null and empty strings throw ArgumentNullException.
                if (string.IsNullOrEmpty(i_value))
                {
                    throw new ArgumentNullException("i_value");
                }

                Type type;
                if (CDtAttributeInformation.TryGetAttributeValueType(i_attribute, out type))
                {
                    object valueObj = null;
                    if (type.IsEnum)
                    {
                        try
                        {
                            // Parsing ignores case and, as Enum.Parse does, also accepts a numeric
                            // string. An unknown name throws Enum.Parse's own ArgumentException,
                            // which is not caught here.
                            valueObj = Enum.Parse(type, i_value, true);
                        }
                        catch (OverflowException)
                        {
                            // OverflowException comes from a numeric string too large for the
                            // enum's underlying type and is reported as ArgumentException on
                            // i_value.
                            throw new ArgumentException("指定の設定値をInt32型にできません。", "i_value");
                        }
                    }
                    else if (type.IsValueType)
                    {
                        // Among value types only bool is handled; int, double and similar types
                        // leave valueObj null and end in the ArgumentException below.
                        if (type.Equals(typeof(bool)))
                        {
                            bool value;
                            // bool.TryParse accepts True or False in any letter case, and
                            // Convert.ToInt32 then turns them into 1 or 0.
                            if (bool.TryParse(i_value, out value))
                            {
                                valueObj = value;
                            }
                            else
                            {
                                throw new ArgumentException("指定の設定値をInt32型にできません。", "i_value");
                            }
                        }
                    }
                    if (valueObj != null)
                    {
                        // Enums convert to their underlying value, so a member declared as 2
                        // yields 2. An underlying value outside the Int32 range makes Convert
                        // throw OverflowException, which is not caught.
                        returnValue = Convert.ToInt32(valueObj, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Reached for reference types and for value types other than enums and
                        // bool, with the attribute named as the cause.
                        throw new ArgumentException("指定の属性に対する変換ができません。", "i_attribute");
                    }
                }
            }
            finally
            {
            }

            return returnValue;
        }

        #endregion

        #region Public Static Function

        #region PaperSize

        /// <summary>
        /// 指定の用紙はロングサイズであるかを判定を行う
        /// </summary>
        /// <param name="i_device">チェック対象デバイス</param>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <returns><c>true</c> 指定パラメータがロングサイズの用紙のIDだったら。それ以外は<c>false</c></returns>
        public static bool IsLongPaperSize(CDtDevice i_device, int i_paperSize)
        {
            bool returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictUtility.IsLongPaperSize", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", i_paperSize);

                // デバイスのNullチェック
                if (i_device == null)
                {
                    throw new ArgumentNullException("i_device", "nullが指定された");
                }

                bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(i_paperSize);
                // Paper ID 0 and mixed paper IDs are never long, so the result stays false without
                // querying the device.
                if ((i_paperSize != 0) && (!isMixedPaper))
                {
                    // 用紙サイズ取得で取得できないときはロングサイズ
                    Size? paperSize = i_device.GetPhysicalPaperSize(i_paperSize);
                    // When the device reports no size for the ID, the result is true.
                    returnValue = !paperSize.HasValue;
                    // A size the device reports counts as long only when its height is more than
                    // twice its width. Width 100 with height 250 is long, while height 200 is not,
                    // because the test is strict. The checked multiplication throws
                    // OverflowException for a width above half of int.MaxValue instead of
                    // wrapping.
                    if (paperSize.HasValue)
                    {
                        // 横幅の縦比で判定を行う
                        if (paperSize.Value.Height > checked(paperSize.Value.Width * 2))
                        {
                            returnValue = true;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictUtility.IsLongPaperSize", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        #endregion

        #region その他

        /// <summary>
        /// パラメータの混載IDと片方の用紙情報から、最終的な用紙IDを返却する
        /// </summary>
        /// <param name="i_deveice">デバイス情報</param>
        /// <param name="i_paperID">指定された用紙IDもしくは混載ID</param>
        /// <param name="i_componentMixedPaper">混載の片方の用紙情報</param>
        /// <returns>最終的に印刷に用いられる用紙のID</returns>
        public static int GetFixedPaperSizeID(CDtDevice i_deveice, int i_paperID, DtComponentMixedPaper i_componentMixedPaper)
        {
            // The initial value only appears in the exit log when an exception is thrown; every
            // path that returns normally assigns the helper's result.
            int returnValue = 9;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictUtility.GetFixedPaperSizeID", "Argument1 = {0} : Argument2 = {1}", i_paperID, i_componentMixedPaper);

                if (i_deveice == null)
                {
                    throw new ArgumentNullException("i_deveice");
                }

                // The device's output paper alternatives are handed to CDtMixedPaperInformation
                // together with the ID and the chosen side of the mix.
                ReadOnlyCollection<DT_PAPERSIZE> outputPaperAlternative = i_deveice.GetOutputPaperAlternative();
                returnValue = CDtMixedPaperInformation.GetFixedPaperSizeID(i_paperID, i_componentMixedPaper, outputPaperAlternative);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictUtility.GetFixedPaperSizeID", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 印刷設定属性を合成する
        /// </summary>
        /// <param name="i_source">入力ソースInterface</param>
        /// <param name="i_target">出力先Interface</param>
        /// <returns>結果</returns>
        internal static IDtPrintSettings MergePrintSettings(IDtPrintSettings i_source, IDtPrintSettings i_target)
        {
            IDtPrintSettings returnValue = null;

            try
            {
                // Only the target is required; a null source is allowed and yields just the clone.
                if (i_target == null)
                {
                    throw new ArgumentNullException("i_target");
                }

                // SetValue below is called on the object Clone returned, never on i_target
                // directly, and the source values are applied after it so they take precedence.
                returnValue = i_target.Clone();

                // An empty list stands in for a null source, so the loop runs zero times and
                // i_source is never dereferenced when it is null.
                IList<DtAttribute> itrSource = new List<DtAttribute>();
                if (i_source != null)
                {
                    itrSource = i_source.GetAttributeList();
                }

                foreach (DtAttribute attribute in itrSource)
                {
                    object value = i_source.GetValue(attribute);
                    // Each attribute the source lists overwrites whatever the clone held for that
                    // attribute; attributes the source does not list keep the target's values.
                    returnValue.SetValue(attribute, value);
                }
            }
            finally
            {
            }

            return returnValue;
        }

        /// <summary>
        /// 用紙サイズを取得する
        /// </summary>
        /// <param name="i_device">デバイス情報</param>
        /// <param name="io_paperSizeID">用紙サイズパラメータ。tryに成功すると用紙サイズパラメータが返る</param>
        /// <param name="i_paperWidth">用紙幅</param>
        /// <param name="i_paperHeight">用紙高さ</param>
        /// <returns>取得結果のパラメータ。<c>true</c> 取得に成功。 <c>false</c> 取得に失敗</returns>
        internal static bool TryGetMatchingPaperSize(CDtDevice i_device, ref int io_paperSizeID, int i_paperWidth, int i_paperHeight)
        {
            // Starts as true, so ID 0 and an ID whose registered size already matches both return
            // true with the ID unchanged.
            bool returnValue = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictUtility.TryGetMatchingPaperSize", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", "CDtDevice", io_paperSizeID, i_paperWidth, i_paperHeight);

                // Zero width or height returns false before the mixed paper check, so a mixed ID
                // with a zero dimension does not throw.
                if ((i_paperWidth == 0) ||
                    (i_paperHeight == 0))
                {
                    returnValue = false;
                }
                else
                {
                    bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(io_paperSizeID);
                    if (isMixedPaper)
                    {
                        // Mixed paper IDs are rejected outright: the exception is logged here and
                        // then thrown to the caller.
                        ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("io_paperSizeID");
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw ex;
                    }
                    else if (io_paperSizeID != 0)
                    {
                        // The ID is looked up first. Only a missing entry, or a size that differs
                        // in width or height, leads to the search by dimensions.
                        DT_PAPERSIZE? paperSize = i_device.GetMatchingPaperSize(io_paperSizeID);

                        bool isMatched = true;
                        if (paperSize.HasValue)
                        {
                            if ((i_paperHeight != paperSize.Value.Height) || (i_paperWidth != paperSize.Value.Width))
                            {
                                isMatched = false;
                            }
                        }

                        if (!paperSize.HasValue || !isMatched)
                        {
                            // For example, ID 5 registered as 210 by 297 but asked for as 297 by
                            // 210 fails the exact comparison, so the device is searched for a 297
                            // by 210 paper. If one is found its ID replaces 5; otherwise the
                            // result is false and 5 is kept.
                            paperSize = i_device.GetMatchingPaperSize(new Size(i_paperWidth, i_paperHeight));
                            if (!paperSize.HasValue)
                            {
                                returnValue = false;
                            }
                            else
                            {
                                io_paperSizeID = paperSize.Value.PaperSizeID;
                            }
                        }
                    }
                    else
                    {
                        // 属性値はそのままにしておく
                    }
                }
            }
            finally
            {
                // The final ID is logged beside the result, so the log shows whether
                // io_paperSizeID was replaced.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictUtility.TryGetMatchingPaperSize", "Return = {0} : Result1 = {1}", returnValue, io_paperSizeID);
            }

            return returnValue;
        }

        /// <summary>
        /// 指定の用紙サイズ、用紙の向き、綴じ位置とステープルと位置情報を元に、Z折りが可能であるかを判定を行う
        /// </summary>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_paperSize">用紙サイズID</param>
        /// <param name="i_paperOrient">用紙方向</param>
        /// <param name="i_bindingLocation">綴じ位置</param>
        /// <param name="i_staple">ステープルモード</param>
        /// <param name="i_staplePosition">ステープル位置</param>
        /// <returns>判定結果。<c>true</c> Z折り可。 <c>false</c> Z折り不可</returns>
        internal static bool IsZFoldAvailableWithStaple(
            CDtDevice i_device,
            int i_paperSize,
            DtPaperOrient i_paperOrient,
            DtBindingLocation i_bindingLocation,
            DtStaple i_staple,
            DtStaplePosition i_staplePosition)
        {
            bool returnValue = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtConflictUtility.IsZFoldAvailableWithStaple",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    "CDtDevice",
                    i_paperSize,
                    i_paperOrient,
                    i_bindingLocation,
                    i_staple,
                    i_staplePosition);

                // BindingWithStaple and BindingWithMend use the device's eco staple check, and
                // every other staple mode uses the general check. Orientation, binding location
                // and staple position are passed as their int values.
                switch (i_staple)
                {
                    // 封筒綴じ＋Z折の場合
                    case DtStaple.BindingWithStaple:
                    case DtStaple.BindingWithMend:
                        returnValue = i_device.IsZFoldAvailableWithEcoStaple(i_paperSize, (int)i_paperOrient, (int)i_bindingLocation, (int)i_staplePosition);
                        break;
                    default:
                        returnValue = i_device.IsZFoldAvailableWithStaple(i_paperSize, (int)i_paperOrient, (int)i_bindingLocation, (int)i_staplePosition);
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictUtility.IsZFoldAvailableWithStaple", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 指定の用紙サイズ、用紙の向き、綴じ位置とZ折り情報を元に、ステープルが可能であるかを判定を行う
        /// </summary>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_paperSize">用紙サイズID</param>
        /// <param name="i_paperOrient">用紙方向</param>
        /// <param name="i_bindingLocation">綴じ位置</param>
        /// <param name="i_staple">ステープルモード</param>
        /// <param name="i_staplePosition">ステープル位置</param>
        /// <returns>判定結果。<c>true</c> ステープル可。 <c>false</c> ステープル不可</returns>
        internal static bool IsStapleAvailableWithZFold(
            CDtDevice i_device,
            int i_paperSize,
            DtPaperOrient i_paperOrient,
            DtBindingLocation i_bindingLocation,
            DtStaple i_staple,
            DtStaplePosition i_staplePosition)
        {
            bool returnValue = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtConflictUtility.IsStapleAvailableWithZFold",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    "CDtDevice",
                    i_paperSize,
                    i_paperOrient,
                    i_bindingLocation,
                    i_staple,
                    i_staplePosition);

                // Same split by staple mode as IsZFoldAvailableWithStaple, but it calls the device
                // checks that ask the question the other way round, with Z-fold taken as given.
                switch (i_staple)
                {
                    // 封筒綴じ＋Z折の場合
                    case DtStaple.BindingWithStaple:
                    case DtStaple.BindingWithMend:
                        returnValue = i_device.IsEcoStapleAvailableWithZFold(i_paperSize, (int)i_paperOrient, (int)i_bindingLocation, (int)i_staplePosition);
                        break;
                    default:
                        returnValue = i_device.IsStapleAvailableWithZFold(i_paperSize, (int)i_paperOrient, (int)i_bindingLocation, (int)i_staplePosition);
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictUtility.IsStapleAvailableWithZFold", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        #region ページレイアウト

        /// <summary>ページレイアウト辞書</summary>
        private static SortedList<CDtPageLayoutKey, DT_PAGE_LAYOUT> s_pageLayoutList = null;
        /// <summary>ロックオブジェクト</summary>
        private static object s_lockObject = new object();
        /// <summary>ページレイアウト辞書</summary>
        private static SortedList<CDtPageLayoutKey, DT_PAGE_LAYOUT> PageLayoutList
        {
            get
            {
                // The whole check-and-build runs under the lock. A second caller therefore waits
                // until the table is complete and never sees a half-filled list, even though the
                // field is assigned before the entries are added.
                lock (s_lockObject)
                {
                    try
                    {
                        // Built once on first use; later calls find the field set and return the
                        // same list.
                        if (s_pageLayoutList == null)
                        {
                            // SortedList orders keys with the default comparer of
                            // CDtPageLayoutKey, so that key type must be comparable, and a
                            // repeated key makes Add throw.
                            s_pageLayoutList = new SortedList<CDtPageLayoutKey, DT_PAGE_LAYOUT>();
                            DT_PAGE_LAYOUT pageLayout = new DT_PAGE_LAYOUT();
                            // 1in1
                            pageLayout.Row = 1; pageLayout.Column = 1;
                            // The table has 14 entries, one per orientation for 1, 2, 4, 6, 8, 9
                            // and 16 pages per sheet. Square counts use the same rows and columns
                            // for both orientations and the others swap them, so 6-up is 3 rows by
                            // 2 columns in portrait and 2 by 3 in landscape.
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.OneUp, DtPaperOrient.Portrait), pageLayout);
                            pageLayout.Row = 1; pageLayout.Column = 1;
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.OneUp, DtPaperOrient.Landscape), pageLayout);
                            // 2in1
                            pageLayout.Row = 2; pageLayout.Column = 1;
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.TwoUp, DtPaperOrient.Portrait), pageLayout);
                            pageLayout.Row = 1; pageLayout.Column = 2;
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.TwoUp, DtPaperOrient.Landscape), pageLayout);
                            // 4in1
                            pageLayout.Row = 2; pageLayout.Column = 2;
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.FourUp, DtPaperOrient.Portrait), pageLayout);
                            pageLayout.Row = 2; pageLayout.Column = 2;
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.FourUp, DtPaperOrient.Landscape), pageLayout);
                            // 6in1
                            pageLayout.Row = 3; pageLayout.Column = 2;
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.SixUp, DtPaperOrient.Portrait), pageLayout);
                            pageLayout.Row = 2; pageLayout.Column = 3;
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.SixUp, DtPaperOrient.Landscape), pageLayout);
                            // 8in1
                            pageLayout.Row = 4; pageLayout.Column = 2;
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.EightUp, DtPaperOrient.Portrait), pageLayout);
                            pageLayout.Row = 2; pageLayout.Column = 4;
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.EightUp, DtPaperOrient.Landscape), pageLayout);
                            // 9in1
                            pageLayout.Row = 3; pageLayout.Column = 3;
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.NineUp, DtPaperOrient.Portrait), pageLayout);
                            pageLayout.Row = 3; pageLayout.Column = 3;
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.NineUp, DtPaperOrient.Landscape), pageLayout);
                            // 16in1
                            pageLayout.Row = 4; pageLayout.Column = 4;
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.SixteenUp, DtPaperOrient.Portrait), pageLayout);
                            pageLayout.Row = 4; pageLayout.Column = 4;
                            s_pageLayoutList.Add(new CDtPageLayoutKey(DtPageLayout.SixteenUp, DtPaperOrient.Landscape), pageLayout);
                        }
                    }
                    catch (Exception)
                    {
                        // Clearing the field on failure means the next call rebuilds the table
                        // from scratch instead of using a partial one.
                        s_pageLayoutList = null;
                        throw;
                    }
                }
                // Read after the lock is released; the field is only ever assigned inside the
                // lock.
                return s_pageLayoutList;
            }
        }

        /// <summary>
        /// 紙面の行列数を取得
        /// </summary>
        /// <param name="i_printMode">原稿面印刷方式</param>
        /// <param name="i_printStyle">ページ割付印刷方式</param>
        /// <param name="i_pageLayout">レイアウト</param>
        /// <param name="i_paperOrient">用紙向 1:縦 2:横</param>
        /// <returns>行列情報</returns>
        public static DT_PAGE_LAYOUT GetPageLayoutRowColumn(DtPrintMode i_printMode, DtPrintStyle i_printStyle, DtPageLayout i_pageLayout, DtPaperOrient i_paperOrient)
        {
            // The empty layout is what the exit log shows if the lookup throws. A layout and
            // orientation pair missing from the table makes the indexer throw
            // KeyNotFoundException.
            DT_PAGE_LAYOUT returnValue = new DT_PAGE_LAYOUT();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictUtility.GetPageLayoutRowColumn", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_printMode, i_printStyle, i_pageLayout, i_paperOrient);
                // Working copy of the orientation, changed only by the booklet swap below.
                DtPaperOrient paperOrient = i_paperOrient;

                // 向きが入れ替わることだけ行のレイアウトを取得する
                if (i_printMode == DtPrintMode.ApplicationMode && i_printStyle == DtPrintStyle.Booklet)
                {
                    // Only application mode with booklet style swaps the orientation before
                    // lookup: Portrait becomes Landscape and any other value becomes Portrait. For
                    // example, 8-up portrait in that mode is looked up as landscape and returns 2
                    // rows by 4 columns.
                    if (paperOrient == DtPaperOrient.Portrait)
                    {
                        paperOrient = DtPaperOrient.Landscape;
                    }
                    else
                    {
                        paperOrient = DtPaperOrient.Portrait;
                    }
                }

                //辞書検索
                returnValue = PageLayoutList[new CDtPageLayoutKey(i_pageLayout, paperOrient)];
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictUtility.GetPageLayoutRowColumn", "Return = {0}", returnValue);
            }

            return returnValue;
        }
        #endregion
        #endregion

        #endregion
    }
}
