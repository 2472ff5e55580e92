/*
 * Answers printer capability questions and fills device caches for CDtDeviceCapabilities. Every
 * instance method wraps its work in a lambda passed to m_dataAccessor, using ReadAccess for
 * queries and WriteAccess for most Cache methods, and copies values out through captured locals
 * after that call returns. Queries read tables such as _availableItemList, _outputPaperInfo and
 * _outputPaperInfoToSearch, so they give false or 0 when those tables hold nothing that matches.
 * The Cache methods read the printer through _devMode, DeviceCapabilities, CreateIC and the
 * _ccdSdkWrapper count-then-enumerate calls. They store the results in the bin, index tab,
 * inserter, physical size, mixed paper and offset-copy fields. The restriction flags and the
 * inserting-driver probe are fetched lazily on the first query and then reused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Dynamic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    /// <summary>
    /// デバイス情報クラス
    /// </summary>
    internal partial class CDtDeviceCapabilities : IDisposable, ISerializable
    {
        /// <summary>
        /// IsAvailableDeviceCapabilityメソッド
        /// </summary>
        /// <param name="i_capability">指定する機能</param>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <param name="i_useCcdSdk">使用ドライバーフラグ</param>
        /// <returns>使用可否</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public bool IsAvailableDeviceCapability(DtDeviceCapability i_capability, int i_paperSize, bool i_useCcdSdk)
        {
            // Starts false, so a capability that the two-argument overload rejects, or a paper
            // size missing from _outputPaperInfo, gives false without any further checks.
            bool result = false;

            try
            {
                // C# does not let a lambda capture a ref or out parameter, so results are written
                // to captured locals inside the lambda and copied out after ReadAccess returns.
                // The same pattern appears in the other methods.
                Action action = () =>
                {
                    // 使用可能判定が機能ごとに定義されているものを使用する
                    if (this.IsAvailableDeviceCapability(i_capability, i_useCcdSdk))
                    {
                        // DC_PAPERSIZEがあっても指定した用紙サイズが存在するとは限らない
                        if (this._outputPaperInfo.ContainsKey(i_paperSize))
                        {
                            // Despite its name, this flag records whether the capability maps to a
                            // paper-info flag. The catch below clears it so the bit test is
                            // skipped.
                            bool isAvailablePaperSize = true;
                            uint paperInfoFlg = 0;

                            try
                            {
                                // A capability with no paper-info flag throws ArgumentException
                                // here. It then counts as available whenever the paper size itself
                                // is present.
                                paperInfoFlg = CDtCcdSdkIDConverter.ConvertCapabilityIDToPaperInfoFlg(i_capability);
                            }
                            catch (ArgumentException)
                            {
                                isAvailablePaperSize = false;
                                result = true;
                            }

                            if (isAvailablePaperSize)
                            {
                                // 使用ドライバーがCCDの場合は、PAPERINFOがあればOK
                                if (i_useCcdSdk && this._availableItemList.ContainsKey(IwItemID.PAPERINFO))
                                {
                                    // Every bit of the flag must be set for this paper size, not
                                    // just any one of them.
                                    if ((this._outputPaperInfo[i_paperSize].paperInfo & paperInfoFlg) == paperInfoFlg)
                                    {
                                        result = true;
                                    }
                                }
                                else
                                {
                                    // Without CCD use, or when PAPERINFO is not an available item,
                                    // the presence of the paper size alone is enough.
                                    result = true;
                                }
                            }
                        }
                    }
                };
                
                // The method returns whatever the action left in result. If the action throws, the
                // exception leaves the method and nothing is returned.
                this.m_dataAccessor.ReadAccess(action);
            }
            finally
            {
            }

            return result;
        }

        /// <summary>
        /// IsAvailableChangeResetDCメソッド
        /// </summary>
        /// <param name="i_capability">指定する機能</param>
        /// <returns>可否</returns>
        public bool IsAvailableChangeResetDC(DtDeviceCapability i_capability)
        {
            // Stays false when the capability's item is not in _availableItemList or when its
            // ChangeUnit is any value other than -2.
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_capability);

                // Unlike IsAvailableDeviceCapability, no conversion failure is caught here, so an
                // exception from ConvertCapabilityIDToItemID leaves the method after the end log.
                Action action = () =>
                {
                    // CCDドライバの機能IDを取得
                    IwItemID itemId = CDtCcdSdkIDConverter.ConvertCapabilityIDToItemID(i_capability);

                    // 使用可能判定
                    // Selnevel Driver情報操作Wrapperから使用可能アイテム情報取得
                    if (this._availableItemList.ContainsKey(itemId))
                    {
                        // チェンジユニットがリセットDC可能かを確認
                        if (this._availableItemList[itemId].ChangeUnit == -2)
                        {
                            result = true;
                        }
                    }
                };

                this.m_dataAccessor.ReadAccess(action);
            }
            finally
            {
                // Logging in finally records the result even when the conversion or the lookup
                // throws.
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// GetMatchingPaperWidthHeightメソッド
        /// </summary>
        /// <param name="i_paperSize">用紙サイズIDのフィルター</param>
        /// <param name="o_paperWidth">用紙息</param>
        /// <param name="o_paperHeight">用紙高さ</param>
        /// <returns>取得/未取得</returns>
        public bool GetMatchingPaperWidthHeight(short i_paperSize, out short o_paperWidth, out short o_paperHeight)
        {
            // Both outputs are assigned before any work, so a not-found result reports 0 by 0
            // instead of leaving them unset.
            o_paperWidth = 0;
            o_paperHeight = 0;

            bool find = false;

            try
            {
                short paperWidthTemp = 0;
                short paperHeightTemp = 0;

                Action action = () =>
                {
                    // 該当する用紙サイズを取得
                    bool result = _outputPaperInfo.ContainsKey(i_paperSize);

                    // The short i_paperSize widens to int to match the table's key type. Both
                    // dimensions are read from the same entry.
                    if (result)
                    {
                        // Convert.ToInt16 throws OverflowException if a stored width or height is
                        // outside the short range. That exception propagates and the outputs stay
                        // 0.
                        paperWidthTemp = Convert.ToInt16(this._outputPaperInfo[i_paperSize].paperWidth);
                        paperHeightTemp = Convert.ToInt16(this._outputPaperInfo[i_paperSize].paperHeight);

                        find = true;
                    }
                };

                this.m_dataAccessor.ReadAccess(action);

                // The outputs are copied only on a normal return. An exception from the action
                // skips these lines, so the zeros set at the top remain.
                o_paperWidth = paperWidthTemp;
                o_paperHeight = paperHeightTemp;
            }
            finally
            {
            }

            // When the size is not cached, this returns false with both outputs set to 0.
            return find;
        }

        /// <summary>
        /// GetMatchingPaperSizeメソッド
        /// </summary>
        /// <param name="i_paperSeizefilter">用紙サイズフィルター</param>
        /// <param name="i_paperWidth">用紙幅</param>
        /// <param name="i_paperHeight">用紙高さ</param>
        /// <param name="i_belowValue">公差の範囲 下限</param>
        /// <param name="i_aboveValue">公差の範囲 上限</param>
        /// <param name="o_paperSize">用紙サイズ</param>
        /// <returns>成否</returns>
        public bool GetMatchingPaperSize(DtPaperSizeFilter i_paperSeizefilter, short i_paperWidth, short i_paperHeight, short i_belowValue, short i_aboveValue, out short o_paperSize)
        {
            o_paperSize = 0;

            bool find = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_paperSeizefilter, i_paperWidth, i_paperHeight, i_belowValue, i_aboveValue);

                short paperSizeTemp = 0;

                Action action = () =>
                {
                    // 実用紙情報テーブル取得
                    SortedList<int, DT_OUTPUT_PAPER_INFO> targetList = null;

                    // The match-original filter searches the separate _outputPaperInfoToSearch
                    // table. Every other filter value searches _outputPaperInfo.
                    switch (i_paperSeizefilter)
                    {
                        case DtPaperSizeFilter.MatchOriginalSizeFilter:
                            targetList = this._outputPaperInfoToSearch;
                            break;
                        default:
                            targetList = this._outputPaperInfo;
                            break;
                    }

                    // 該当する用紙サイズを取得
                    for (int listCount = 0; listCount < targetList.Count; listCount++)
                    {
                        // SortedList keys come back in ascending order, so candidates are tried
                        // from the smallest size ID upward.
                        int paperSize = targetList.Keys[listCount];

                        // Both dimensions use the same tolerance window and width is never
                        // compared against height, so a rotated match is not found. For a stored
                        // width of 2100, a below value of 5 and an above value of 5, widths 2095
                        // through 2105 are accepted.
                        if (targetList[paperSize].paperWidth - i_belowValue <= i_paperWidth &&
                            i_paperWidth <= targetList[paperSize].paperWidth + i_aboveValue)
                        {
                            // Height is tested only after the width passes, and both must fall in
                            // the window for a match. A tolerance of 0 on both sides requires
                            // exact equality in both dimensions.
                            if (targetList[paperSize].paperHeight - i_belowValue <= i_paperHeight &&
                                i_paperHeight <= targetList[paperSize].paperHeight + i_aboveValue)
                            {
                                // The int key is narrowed to short. A key outside the short range
                                // makes Convert.ToInt16 throw OverflowException, which leaves the
                                // method.
                                paperSizeTemp = Convert.ToInt16(paperSize);

                                find = true;

                                // This return leaves only the lambda, not the method, so the first
                                // match in ascending key order wins and the code after ReadAccess
                                // still runs.
                                return;
                            }
                        }
                    }
                };
                
                this.m_dataAccessor.ReadAccess(action);

                // When nothing matched, 0 is copied out and find stays false.
                o_paperSize = paperSizeTemp;
            }
            finally
            {
                // This end log names the class that declares the method, while the start log uses
                // the runtime type. The two entries can therefore differ for a derived instance.
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", find, o_paperSize);
            }

            return find;
        }

        /// <summary>
        ///  GetNearestPaperSizeメソッド
        /// </summary>
        /// <param name="i_paperSeizefilter">用紙サイズフィルター</param>
        /// <param name="i_paperWidth">用紙幅</param>
        /// <param name="i_paperHeight">用紙高さ</param>
        /// <param name="o_paperSize">用紙サイズ</param>
        /// <returns>成否</returns>
        public bool GetNearestPaperSize(DtPaperSizeFilter i_paperSeizefilter, short i_paperWidth, short i_paperHeight, out short o_paperSize)
        {
            bool find = false;
            o_paperSize = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_paperSeizefilter, i_paperWidth, i_paperHeight);

                short paperSizeTemp = 0;

                Action action = () =>
                {
                    // Starting at 0 means a candidate whose factor is exactly 0 is never chosen
                    // from the fitting side. A request with a zero dimension gives an infinite or
                    // NaN ratio under double division, and that ratio never beats Double.MaxValue.
                    double maxRate = 0;
                    // Holds the smallest scale factor seen among candidates larger than the
                    // request in both directions, that is, those whose smaller ratio exceeds 1.
                    double minRate = Double.MaxValue;

                    // Null until a candidate qualifies on that side. The final choice tests these,
                    // not the rates.
                    short? maxPaperSize = null;
                    short? minPaperSize = null;

                    SortedList<int, DT_OUTPUT_PAPER_INFO> targetList = null;

                    // Same table choice as GetMatchingPaperSize: only the match-original filter
                    // searches _outputPaperInfoToSearch.
                    if (i_paperSeizefilter == DtPaperSizeFilter.MatchOriginalSizeFilter)
                    {
                        targetList = this._outputPaperInfoToSearch;
                    }
                    else
                    {
                        targetList = this._outputPaperInfo;
                    }

                    // Every entry is scored. An empty table leaves both candidates null, and the
                    // method returns false with an output of 0.
                    for (int listCount = 0; listCount < targetList.Count; listCount++)
                    {
                        // 処理対象の用紙サイズを取得
                        double tempRate = 0;
                        // A negative requested dimension gives a negative ratio. That ratio falls
                        // on the fitting side but never exceeds maxRate's starting 0, so such a
                        // candidate is never chosen.
                        double rate = 0;
                        double maxPaperRate = 0;
                        // The key is narrowed to short for the output and widened back to int when
                        // it indexes targetList. A key outside the short range throws
                        // OverflowException here.
                        short tempPaperSize = Convert.ToInt16(targetList.Keys[listCount]);

                        // 倍率算出
                        // 幅
                        tempRate = Convert.ToDouble(targetList[tempPaperSize].paperWidth) / Convert.ToDouble(i_paperWidth);
                        // 高さ
                        rate = Convert.ToDouble(targetList[tempPaperSize].paperHeight) / Convert.ToDouble(i_paperHeight);

                        // The smaller of the two ratios is kept, whatever the comments below say.
                        // It is the single scale factor at which the candidate still fits inside
                        // the requested size in both directions. For a candidate of 210x297 and a
                        // request of 420x500, the ratios are 0.5 and 0.594, so 0.5 is kept.
                        if (tempRate < rate)
                        {
                            // 幅の方が高さより小さいのでその値が最大の値
                            maxPaperRate = tempRate;
                        }
                        else
                        {
                            // 高さの方が大きい場合はその値が最大の値
                            maxPaperRate = rate;
                        }

                        // Candidates that fit inside the request (factor at most 1) compete for
                        // the largest factor. Larger candidates compete for the smallest factor.
                        // Because both comparisons are strict, ties go to the earlier key.
                        if (maxPaperRate <= 1)
                        {
                            // 処理対象の用紙サイズが指定した値以下の場合
                            // 最大値を更新していたら
                            if (maxRate < maxPaperRate)
                            {
                                // 最小用紙サイズと最大値を更新
                                maxRate = maxPaperRate;
                                // Example with a 420 by 500 request: a 210 by 297 candidate gives
                                // 0.5, and a later 297 by 420 candidate gives min(0.707, 0.84) =
                                // 0.707. The later candidate therefore replaces the earlier one as
                                // the closest fitting size.
                                maxPaperSize = tempPaperSize;
                            }
                        }
                        else
                        {
                            // 処理対象の用紙サイズが指定した値以上の場合
                            // 最小値を更新していたら
                            if (maxPaperRate < minRate)
                            {
                                // 最小用紙サイズと最小値を更新
                                minRate = maxPaperRate;
                                // A 500 by 600 candidate against the same 420 by 500 request gives
                                // min(1.19, 1.2) = 1.19. Among such larger sizes, the one with the
                                // smallest factor is kept.
                                minPaperSize = tempPaperSize;
                            }
                        }
                    }

                    // A candidate that fits always wins over one that must be enlarged. The next
                    // larger size is used only when nothing fits.
                    if (maxPaperSize != null)
                    {
                        // Because fitting candidates are chosen first, a 297 by 420 size wins over
                        // a 500 by 600 size for a 420 by 500 request.
                        paperSizeTemp = maxPaperSize.Value;

                        find = true;
                    }
                    else if (minPaperSize != null)
                    {
                        paperSizeTemp = minPaperSize.Value;

                        find = true;
                    }
                    else
                    {
                        // Reached when the table is empty or every factor is 0, negative, NaN or
                        // not below Double.MaxValue. Both the comparison against 1 and the
                        // comparison against minRate are false for NaN.
                        find = false;
                    }
                };
                
                this.m_dataAccessor.ReadAccess(action);

                o_paperSize = paperSizeTemp;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", find, o_paperSize);
            }

            return find;
        }

        /// <summary>
        /// CachePaperBinInfoメソッド
        /// </summary>
        /// <param name="i_portName">プリンタポート名</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CachePaperBinInfo(string i_portName)
        {
            // The buffers are declared outside the lambda so that the finally block can free them
            // even when the lambda throws or returns early.
            IntPtr binIdBuffer = IntPtr.Zero;
            IntPtr binNameBuffer = IntPtr.Zero;

            try
            {
                Action action = () =>
                    {
                        // リストを初期化
                        _paperBinInfoList.Clear();
                        // Both lists are cleared first, so any early return or exception below
                        // leaves them empty instead of holding earlier contents. When
                        // _printerSettings is not valid, nothing else runs and both lists stay
                        // empty.
                        _indexTabPaperBinInfoList.Clear();

                        // デバイスをオープンしたか
                        if (_printerSettings.IsValid)
                        {
                            // buffが必要な数を取得(ファイル名は無視するとのこと)
                            uint lCount = NativeMethods.DeviceCapabilities(
                                                _printerSettings.PrinterName,
                                                i_portName,
                                                (ushort)DeviceCaps.DC_BINS,
                                                System.IntPtr.Zero,
                                                this._devMode);

                            // buffに必要なサイズの領域を作る
                            binIdBuffer = Marshal.AllocHGlobal((int)lCount * 2);  // bin配列は short 型

                            // buffに値を入れる
                            lCount = NativeMethods.DeviceCapabilities(
                                                _printerSettings.PrinterName,
                                                i_portName,
                                                (ushort)DeviceCaps.DC_BINS,
                                                binIdBuffer,
                                                this._devMode);

                            // A DC_BINS failure throws and aborts the whole cache. A DC_BINNAMES
                            // failure below is only logged and returns, leaving both lists empty.
                            if (lCount == uint.MaxValue)
                            {
                                // 取得時にエラー発生
                                int errorCode = Marshal.GetLastWin32Error();

                                // エラー発生の場合、例外を作成
                                Exception ex = getWin32ApiException(
                                    errorCode,
                                    "DC_BINSのDeviceCapabilities",
                                    true);

                                // 発生している場合は強制的に終了
                                if (ex != null)
                                {
                                    // The error is logged before it is thrown, so the message is
                                    // recorded whatever the caller then does with the exception.
                                    CDtDefines.LOGGER.LogError(ex.Message);

                                    throw ex;
                                }
                            }

                            // ポインターBinIDをリストに保存
                            List<Int16> binIdList = new List<Int16>();
                            // Each bin ID takes 2 bytes, so entry n is read at the buffer address
                            // plus 2n. The count from the second call bounds the loop.
                            Int64 pBufferBinId = binIdBuffer.ToInt64();

                            for (int index = 0; index < lCount; index++)
                            {
                                // ポインター変数に格納された構造体を取得
                                short dcBinId = Marshal.ReadInt16(new IntPtr(pBufferBinId + index * 2));

                                binIdList.Add(dcBinId);
                            }

                            // 後半はDC_BINNAMESでの用紙トレイ名の取得処理
                            // buffが必要な数を取得(ファイル名は無視するとのこと)
                            lCount = NativeMethods.DeviceCapabilities(
                                                _printerSettings.PrinterName,
                                                i_portName,
                                                (ushort)DeviceCaps.DC_BINNAMES,
                                                System.IntPtr.Zero,
                                                this._devMode);

                            // buffに必要なサイズの領域を作る
                            binNameBuffer = Marshal.AllocHGlobal((int)lCount * 48);  // 用紙トレイ名配列は 48 * char 型

                            // buffに値を入れる
                            lCount = NativeMethods.DeviceCapabilities(
                                                    _printerSettings.PrinterName,
                                                    i_portName,
                                                    (ushort)DeviceCaps.DC_BINNAMES,
                                                    binNameBuffer,
                                                    this._devMode);

                            if (lCount == uint.MaxValue)
                            {
                                // 取得時にエラー発生
                                int errorCode = Marshal.GetLastWin32Error();

                                // エラー発生の場合、例外を作成
                                Exception ex = getWin32ApiException(
                                    errorCode,
                                    "DC_BINNAMESのDeviceCapabilities",
                                    true);

                                // 発生している場合は処理を終了
                                if (ex != null)
                                {
                                    CDtDefines.LOGGER.LogError(ex.Message);

                                    // This return leaves only the lambda. WriteAccess returns
                                    // normally, the finally block still frees both buffers, and no
                                    // exception reaches the caller.
                                    return;
                                }
                            }

                            // ポインターBinNameをリストに保存する
                            List<string> binNameList = new List<string>();
                            // pBufferBinId is reused for the name buffer address. Names are read
                            // at a 48-byte stride, each as a UTF-16 string that ends at its first
                            // null.
                            pBufferBinId = binNameBuffer.ToInt64();

                            for (int index = 0; index < lCount; index++)
                            {
                                // ポインター変数に格納された構造体を取得
                                string dcBinName = Marshal.PtrToStringUni(new IntPtr(pBufferBinId + index * 48));

                                binNameList.Add(dcBinName);
                            }

                            // BinId->BinNameの辞書を作成
                            SortedList<int, string> binNameDictionary = new SortedList<int, string>();

                            // IDs and names are paired by position, with the name count as the
                            // bound.
                            for (int index = 0; index < lCount; index++)
                            {
                                // Keyが存在しない場合に追加
                                if (!binNameDictionary.ContainsKey(binIdList[index]))
                                {
                                    // If the driver reports the same bin ID twice, the first name
                                    // is kept and the later ones are dropped.
                                    binNameDictionary.Add(binIdList[index], binNameList[index]);
                                }
                            }

                            // CCDドライバがセットアップされた場合は、人工紙テーブル情報が取得できる
                            if (this._availableItemList.ContainsKey(IwItemID.CDM_PAPERBIN_INFO))
                            {
                                // 人工紙テーブル件数を取得(lpAbstractCCDData:NULL)
                                uint paperBinCount = 0;

                                // The count is filled by reference and sizes the array that is
                                // passed to the enumerate call.
                                this._ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.CDM_PAPERBIN_INFO, this._devMode, ref paperBinCount);

                                // A zero count adds no bins, although the lists have already been
                                // cleared.
                                if (paperBinCount != 0)
                                {
                                    // 人工紙テーブル情報の格納領域を確保
                                    CIwCCDSt_CDMPAPERBININFO[] paperBinInfoArray = new CIwCCDSt_CDMPAPERBININFO[paperBinCount];

                                    // Every element is created before EnumItems, so the wrapper
                                    // receives non-null objects to fill.
                                    for (int index = 0; index < paperBinInfoArray.Length; index++)
                                    {
                                        paperBinInfoArray[index] = new CIwCCDSt_CDMPAPERBININFO();
                                    }

                                    // 人工紙テーブル情報取得
                                    this._ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.CDM_PAPERBIN_INFO, this._devMode, (CIwAbstractCCDData[])paperBinInfoArray);

                                    // 用紙トレイ用情報リスト作成
                                    for (int index = 0; index < paperBinInfoArray.Length; index++)
                                    {
                                        // TK端末Binを使用不可とした用紙トレイは使用不可
                                        if ((paperBinInfoArray[index].BinInfo & 2048u) == 0u)
                                        {
                                            // DMBIN_PAPERTYPE(500)の場合
                                            if (paperBinInfoArray[index].ID == CDtDeviceCapabilities.DMBIN_PAPERTYPE)
                                            {
                                                // Entries with the DMBIN_PAPERTYPE ID are skipped
                                                // and appear in neither list.
                                                continue;
                                            }

                                            // A bin that DC_BINNAMES did not name is still listed,
                                            // with an empty name.
                                            string binName = string.Empty;

                                            // トレイ名が取得できない場合は空文字のまま
                                            if (binNameDictionary.ContainsKey((int)paperBinInfoArray[index].ID))
                                            {
                                                binName = binNameDictionary[(int)paperBinInfoArray[index].ID];
                                            }

                                            // トレイ情報保持クラス作成
                                            DT_PAPERBININFO paperBinInfo = new DT_PAPERBININFO(
                                                                                                binName,
                                                                                                (int)paperBinInfoArray[index].ID,
                                                                                                paperBinInfoArray[index].PaperType,
                                                                                                paperBinInfoArray[index].PaperSupply,
                                                                                                paperBinInfoArray[index].MediaType,
                                                                                                paperBinInfoArray[index].BinInfo);

                                            // 人工紙用トレイ情報追加
                                            this._paperBinInfoList.Add(paperBinInfo);

                                            // インデックスタブ用
                                            if ((paperBinInfoArray[index].BinInfo & 1u) != 0u)
                                            {
                                                // When BinInfo has its 1 bit set, the same
                                                // DT_PAPERBININFO object goes into both lists. For
                                                // example, BinInfo 1 lands in both lists, while
                                                // 0x801 is excluded earlier by the 2048 check.
                                                this._indexTabPaperBinInfoList.Add(paperBinInfo);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    };

                // WriteAccess is used because the lambda replaces the contents of both bin lists.
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
                // MarshalAlloc で確保したメモリを Free する (これをしてないとメモリリーク)
                if (binIdBuffer != IntPtr.Zero)
                {
                    // The lambda assigns the captured buffer variables, so addresses allocated
                    // inside it are visible here and freed. A buffer that was never allocated
                    // stays IntPtr.Zero and is skipped.
                    Marshal.FreeHGlobal(binIdBuffer);
                }

                if (binNameBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(binNameBuffer);
                }
            }
        }

        /// <summary>
        /// CacheIndexTabTypeメソッド
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheIndexTabType()
        {
            try
            {
                Action action = () =>
                {
                    // 必須アイテムがデバイス情報にあるか確認
                    bool isExistIndexTabID = this._availableItemList.ContainsKey(IwItemID.CDM_INDEXTABID);
                    // Both items are required: IDs come from CDM_INDEXTABID and their names from
                    // CDM_INDEXTABTYPE_ALTERNATIVE.
                    bool isExistIndexTabType = this._availableItemList.ContainsKey(IwItemID.CDM_INDEXTABTYPE_ALTERNATIVE);

                    if (isExistIndexTabID && isExistIndexTabType)
                    {
                        uint count = 0;

                        // Indextab数を取得
                        this._ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.CDM_INDEXTABID, this._devMode, ref count);

                        // A count of 0 skips the name query, so nothing is added.
                        if (count != 0)
                        {
                            // IndextabID取得
                            CIwCCD_UInt32[] indexTabIdList = new CIwCCD_UInt32[count];

                            for (int index = 0; index < indexTabIdList.Length; index++)
                            {
                                // Each element is created before EnumItems, so the wrapper
                                // receives non-null CIwCCD_UInt32 objects. The name array below is
                                // passed with null elements.
                                indexTabIdList[index] = new CIwCCD_UInt32();
                            }

                            // IndextabID取得
                            this._ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.CDM_INDEXTABID, this._devMode, indexTabIdList);

                            // Indextab名取得
                            count = 0;

                            // indextab名数取得
                            this._ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.CDM_INDEXTABTYPE_ALTERNATIVE, this._devMode, ref count);

                            if (count != 0)
                            {
                                // Sized from the second count, which can differ from the ID count.
                                string[] indexTabNameList = new string[count];

                                // indextab名取得
                                this._ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.CDM_INDEXTABTYPE_ALTERNATIVE, this._devMode, indexTabNameList);

                                // IDs and names are paired by position. If one list is longer, its
                                // extra entries are dropped.
                                for (int index = 0; index < indexTabIdList.Length && index < indexTabNameList.Length; index++)
                                {
                                    // Indextab ID, 名称を保持
                                    this._indexTabTypeAlternative.Add(indexTabIdList[index].Value, indexTabNameList[index]);
                                }
                            }
                        }
                    }
                };

                // _indexTabTypeAlternative is not cleared in this method. Entries are only added
                // to it.
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }

        /// <summary>
        /// CacheInserterInfoメソッド
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheInserterInfo()
        {
            try
            {
                // Multiple inserter support takes precedence. When CDM_MULTIPLE_INSERTERINFO is
                // present, CDM_DOCINSERT is not consulted.
                Action action = () =>
                {
                    // ドキュメントインサータ(複数)出力をサポートしているかを判定
                    bool isSupportMulitpleInseter = this._availableItemList.ContainsKey(IwItemID.CDM_MULTIPLE_INSERTERINFO);

                    // ドキュメントインサータ(複数)出力をサポートしている場合
                    if (isSupportMulitpleInseter)
                    {
                        // ドキュメントインサータ(複数)情報取得
                        this.getMultipleInserterInfo();
                    }
                    else
                    {
                        // ドキュメントインサート可能かを判定
                        bool isSupportInserter = this._availableItemList.ContainsKey(IwItemID.CDM_DOCINSERT);

                        // ドキュメントインサート可能の場合
                        if (isSupportInserter)
                        {
                            // This object is built here instead of being read from the driver.
                            // Only its ID and name are set.
                            CIwCCDSt_INSERTERINFO retInserterInfo = new CIwCCDSt_INSERTERINFO();

                            // This is the ID that IsAvailableInserter pairs with flag 0x001. A
                            // driver with single document insert gets exactly one default inserter
                            // entry with no name.
                            retInserterInfo.InserterId = CDtDevice.SINGLE_INSERTER_ID;
                            retInserterInfo.InserterName = string.Empty;

                            // デフォルト挿入表紙(後付け)を登録
                            this._inserterInfoList.Add(retInserterInfo);
                        }
                    }
                };

                // In the single-insert path the default entry is appended, and this method does
                // not clear _inserterInfoList.
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }

        /// <summary>
        /// CacheInserterPaperInfoメソッド
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheInserterPaperInfo()
        {
            try
            {
                // The multiple path needs both CDM_MULTIPLE_INSERTERINFO and INSERTER_PAPERINFO. A
                // driver with only the first falls back to the single path, which needs
                // CDM_DOCINSERT and PAPERINFO. With neither pair present, nothing is fetched.
                Action action = () =>
                {
                    // ドキュメントインサータ(複数)出力をサポートしているかを判定
                    bool isSupportMulitpleInseter = this._availableItemList.ContainsKey(IwItemID.CDM_MULTIPLE_INSERTERINFO);
                    // インサータ親紙使用可否を取得
                    bool isExistInserterPaperInfo = this._availableItemList.ContainsKey(IwItemID.INSERTER_PAPERINFO);

                    // ドキュメントインサータ(複数)出力がサポートされていて、
                    // インサータ親紙使用可否がある場合
                    if (isSupportMulitpleInseter && isExistInserterPaperInfo)
                    {
                        // ドキュメントインサータ(複数)情報取得
                        this.getMultipleInserterPaperInfo();
                    }
                    else
                    {
                        // ドキュメントインサート可能かを判定
                        bool isSupportInserter = this._availableItemList.ContainsKey(IwItemID.CDM_DOCINSERT);
                        bool isSupportPaperInfo = this._availableItemList.ContainsKey(IwItemID.PAPERINFO);

                        // ドキュメントインサート可能、PAPERINFOがサポートされている場合
                        if (isSupportInserter && isSupportPaperInfo)
                        {
                            // ドキュメントインサータ(単数)情報取得
                            this.getSingleInserterPaperInfo();
                        }
                    }               
                };

                this.m_dataAccessor.ReadAccess(action);
            }
            finally
            {
            }
        }

        /// <summary>
        /// IsIndexTabRestrictメソッド
        /// </summary>
        /// <param name="i_staple">ステープル</param>
        /// <param name="i_punchInfo">パンチ情報</param>
        /// <returns>制限中/未制限</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public bool IsIndexTabRestrict(DtStaple i_staple, DtHolePunch i_punchInfo)
        {
            // Stays false when the restriction value is null or zero, or when its 1 bit is clear.
            bool isRestrict = false;

            try
            {
                Action action = () =>
                {
                    // 仕上げ制限情報が未取得の場合は取得する
                    if (!this._finishingRestrictMediaInfo.HasValue)
                    {
                        // The fetch runs inside the read lambda, so the value is filled on the
                        // first query and reused afterwards. If the fetch leaves it null, the
                        // result is false.
                        this.CacheFinishingRestrictMediaInfo();
                    }

                    // Only bit 1 is examined. With it set, any staple or any punch setting
                    // restricts index tabs.
                    if (this._finishingRestrictMediaInfo.HasValue && this._finishingRestrictMediaInfo.Value != 0)
                    {
                        // 区切紙制限対象処理判定
                        // ステープル処理
                        if ((this._finishingRestrictMediaInfo.Value & 1u) == 1u)
                        {
                            // ステープル処理指定時
                            if (i_staple != DtStaple.Off || 
                                i_punchInfo != DtHolePunch.Off)
                            {
                                // Example: with a restriction value of 3, staple Off and punch set
                                // gives true. With a value of 2, the same settings give false
                                // because the 1 bit is clear.
                                isRestrict = true;
                            }
                        }
                    }
                };

                this.m_dataAccessor.ReadAccess(action);
            }
            finally
            {
            }

            return isRestrict;
        }

        /// <summary>
        /// IsInserterRestrictionsメソッド
        /// </summary>
        /// <param name="i_printStyle">印刷面指定</param>
        /// <returns>制限中/未制限</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public bool IsInserterRestrictions(DtPrintStyle i_printStyle)
        {
            bool isRestrict = false;

            try
            {
                Action action = () =>
                {
                    // 挿入表紙制限情報が未取得の場合は取得する
                    if (!this._inserterRestrictions.HasValue)
                    {
                        // Same lazy fetch as the index tab check. Later calls reuse the cached
                        // value.
                        this.CacheInserterRestrictions();
                    }

                    // A value of 0 after the lazy fetch, or a value that is still null, means no
                    // restriction.
                    if (this._inserterRestrictions.HasValue && this._inserterRestrictions.Value != 0)
                    {
                        // 挿入表紙制限対象処理判定
                        var targetList = new[]
                        {
                            new { RestrictionsFlag = 1u, PrintStyle = DtPrintStyle.BothSides },
                            new { RestrictionsFlag = 2u, PrintStyle = DtPrintStyle.Booklet },
                            new { RestrictionsFlag = 4u, PrintStyle = DtPrintStyle.PerfectBinding }
                        };

                        // Each print style is tied to one bit. For a restriction value of 5,
                        // BothSides and PerfectBinding give true, while Booklet and any unlisted
                        // style give false.
                        foreach (var target in targetList)
                        {
                            if ((this._inserterRestrictions.Value & target.RestrictionsFlag) == target.RestrictionsFlag &&
                                i_printStyle == target.PrintStyle)
                            {
                                isRestrict = true;
                                break;
                            }
                        }
                    }
                };

                this.m_dataAccessor.ReadAccess(action);
            }
            finally
            {
            }

            return isRestrict;
        }

        /// <summary>
        /// IsAvailableInserterメソッド
        /// </summary>
        /// <param name="i_paperInfo">挿入表紙に対応しているか</param>
        /// <param name="i_inseterID">InserterID</param>
        /// <returns>使用可/使用不可</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static bool IsAvailableInserter(uint i_paperInfo, uint i_inseterID)
        {
            // Static and independent of instance state, so no data accessor is involved. Callers
            // pass the paper-info bits and the inserter ID themselves.
            bool isAvailable = false;

            try
            {
                // 挿入表紙ごとの対応フラグ
                var targetList = new[]
                {
                    new { InserterFlag = 0x001u, InserterID = 0x00010000u },
                    new { InserterFlag = 0x002u, InserterID = 0x00010001u },
                    new { InserterFlag = 0x004u, InserterID = 0x00010002u },
                    new { InserterFlag = 0x008u, InserterID = 0x00010003u },
                    new { InserterFlag = 0x010u, InserterID = 0x00010004u },
                    new { InserterFlag = 0x020u, InserterID = 0x00010005u },
                    new { InserterFlag = 0x040u, InserterID = 0x00010006u },
                    new { InserterFlag = 0x080u, InserterID = 0x00010007u },
                    new { InserterFlag = 0x100u, InserterID = 0x00010008u },
                    new { InserterFlag = 0x200u, InserterID = 0x00010009u }
                };

                // Each inserter ID is tied to one bit of i_paperInfo. For a paperInfo of 0x005, ID
                // 0x00010002 gives true (bit 0x004 is set) and ID 0x00010001 gives false. IDs
                // outside the ten listed always give false.
                foreach (var target in targetList)
                {
                    // 挿入表紙に対応しているか
                    if ((i_paperInfo & target.InserterFlag) == target.InserterFlag &&
                        i_inseterID == target.InserterID)
                    {
                        isAvailable = true;
                        break;
                    }
                }
            }
            finally
            {
            }

            return isAvailable;
        }

        /// <summary>
        /// IsAvailableInsertingDriverメソッド
        /// </summary>
        /// <returns>使用可/使用不可</returns>
        public bool IsAvailableInsertingDriver()
        {
            bool isAvailable = false;

            try
            {
                // The probe writes to _copyDevMode, not _devMode, so the settings it makes leave
                // the held device mode unchanged.
                Action action = () =>
                {
                    // まだ使用可否が設定されていない場合は取得処理を行う
                    if (!this.m_isAvailableInsertingDriver.HasValue)
                    {
                        // The outcome is cached in m_isAvailableInsertingDriver. The probe runs
                        // once, and any exception from either SetItem call fixes the answer at
                        // false for all later calls.
                        try
                        {
                            // 排紙方法設定
                            this._ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.CDM_FEEDDIRECTION, this._copyDevMode, 1u);

                            // 用紙選択設定用構造体
                            CIwCCDSt_PAPERSELECTION paperSelection = new CIwCCDSt_PAPERSELECTION();

                            paperSelection.PSType = 5u;
                            paperSelection.PSOthers = (ushort)7;

                            // 挿入表紙に対応していないドライバの場合はエラーとなる
                            this._ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.CDM_PUNCH_PARAM, this._copyDevMode, (CIwAbstractCCDData)paperSelection);

                            this.m_isAvailableInsertingDriver = true;
                        }
                        catch (Exception)
                        {
                            // エラーが発生した場合は使用不可として保持する
                            this.m_isAvailableInsertingDriver = false;
                        }
                    }

                    // After the block above, the value is always set, so this line copies the
                    // cached answer.
                    if (this.m_isAvailableInsertingDriver.HasValue)
                    {
                        isAvailable = this.m_isAvailableInsertingDriver.Value;
                    }
                };

                this.m_dataAccessor.ReadAccess(action);
            }
            finally
            {
            }

            return isAvailable;
        }

        /// <summary>
        /// CachePhysicalPaperSizeメソッド
        /// </summary>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <param name="i_driverName">ドライバー名称</param>
        /// <param name="i_deviceName">デバイス名称</param>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void CachePhysicalPaperSize(int i_paperSize, string i_driverName, string i_deviceName)
        {
            // Declared outside the lambda so the finally block can release what the lambda
            // created, even when a later step throws.
            IntPtr deviceContextHandle = IntPtr.Zero;

            CDtDevModeHandle handle = null;
            CDtDevModeHandle clonedHandle = null;

            try
            {
                Action action = () =>
                {
                    // devModeを取得
                    handle = new CDtDevModeHandle();
                    // handle only borrows this._devMode. Its pointer is cleared in the finally
                    // block and it is not disposed, while clonedHandle owns the copy and is
                    // disposed.
                    handle.HDevMode = this._devMode;

                    // 保持しているdevModeを変更しないよう、クローンを作成して使用する
                    clonedHandle = CDtDeviceCapabilities.CopyDevMode(handle);

                    // Paper size and orientation are applied to the clone only.
                    IntPtr clonedDevMode = clonedHandle.GetDevMode();

                    // 用紙サイズ設定
                    CDtDevModeManager.SetPaperSize(
                        Convert.ToInt16(i_paperSize),
                        clonedDevMode,
                        i_deviceName);

                    // Orientation is forced to portrait, so the cached width and height are always
                    // reported in portrait order.
                    int attributeValueOfPaperOrient = Convert.ToInt32(DtPaperOrient.Portrait, CultureInfo.InvariantCulture);
                    short paperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(attributeValueOfPaperOrient);

                    CDtDevModeManager.SetOrientation(
                        paperOrient,
                        clonedDevMode,
                        i_deviceName);

                    // 情報コンテキストを作成
                    deviceContextHandle = NativeMethods.CreateIC(i_driverName, i_deviceName, null, clonedDevMode);

                    // 物理用紙幅(PHYSICALWIDTH)を取得
                    int physicalPaperWidth = NativeMethods.GetDeviceCaps(
                            deviceContextHandle,
                            110);

                    // 物理用紙高さ(PHYSICALHEIGHT)を取得
                    int physicalPaperHeight = NativeMethods.GetDeviceCaps(
                            deviceContextHandle,
                            111);

                    // GetDeviceCaps returns the width and height in the device's own units for the
                    // size and orientation set on the clone.
                    Size physicalPaperSize = new Size(physicalPaperWidth, physicalPaperHeight);

                    // 物理用紙サイズをキャッシュ
                    this.PhysicalPaperSizeList.Add(i_paperSize, physicalPaperSize);
                };

                // WriteAccess is used because the lambda adds an entry to PhysicalPaperSizeList.
                this.m_dataAccessor.WriteAccess(action);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogError(ex.Message);

                // The error is logged and rethrown with its original stack, and the finally block
                // still runs the cleanup.
                throw;
            }
            finally
            {
                // The information context is deleted in finally so it is released even when
                // GetDeviceCaps or the cache insert throws.
                if (deviceContextHandle != IntPtr.Zero)
                {
                    NativeMethods.DeleteDC(deviceContextHandle);
                }

                // 変数が取得できていたらホルダーを開放する
                if (handle != null)
                {
                    handle.HDevMode = IntPtr.Zero;
                }

                if (clonedHandle != null)
                {
                    // クローンしたdevModeを開放する
                    clonedHandle.Dispose();
                }
            }
        }

        /// <summary>
        /// 混載紙リスト取得
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void CacheMixedPaperList()
        {
            try
            {
                Action action = () =>
                {
                    uint count = 0;

                    // With no ADD_PAGESEPARATOR item, or a count of 0, MixedPaperList is left
                    // unchanged.
                    bool isExist = this._availableItemList.ContainsKey(IwItemID.ADD_PAGESEPARATOR);

                    // 混載用紙をサポートするしているか確認
                    if (isExist)
                    {
                        // 混載用紙数を取得
                        this._ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.ADD_PAGESEPARATOR, this._devMode, ref count);

                        if (count != 0)
                        {
                            CIwCCD_UInt32[] addPageSeparatorlist = new CIwCCD_UInt32[count];
                            for (int index = 0; index < addPageSeparatorlist.Length; index++)
                            {
                                addPageSeparatorlist[index] = new CIwCCD_UInt32();
                            }
                            // 混載用紙リストを取得し、混載用紙格納用リストを設定
                            this._ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.ADD_PAGESEPARATOR, this._devMode, addPageSeparatorlist);

                            foreach (var addPageSeparator in addPageSeparatorlist)
                            {
                                // 対象用紙サイズを取得
                                DtPaperSize? sizePageSeparator = CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfMixedPaper(addPageSeparator.Value);

                                // Separator values that do not convert to a DtPaperSize are
                                // skipped. Of those that convert, only sizes that IsMixedPaper
                                // accepts are kept.
                                if (sizePageSeparator.HasValue)
                                {
                                    // 対象用紙が混載紙に該当するか確認
                                    bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(
                                        Convert.ToInt32(sizePageSeparator, CultureInfo.InvariantCulture));
                                    
                                    if (isMixedPaper)
                                    {
                                        // MixedPaperList is not cleared here, so accepted sizes
                                        // are appended to whatever the list already holds.
                                        this.MixedPaperList.Add(sizePageSeparator.Value);
                                    }
                                }
                            }
                        }
                    }
                };

                // WriteAccess is used because the lambda may add to MixedPaperList.
                this.m_dataAccessor.WriteAccess(action);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogError(ex.Message);

                // Any exception from the wrapper or a conversion is logged and rethrown. Entries
                // added before the failure remain in the list.
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// アカウント情報初期取得
        /// </summary>
        /// <returns>アカウント情報</returns>
        public CDtAccountInformation GetAccountInformation()
        {
            // Created before the try, so the end log and the return always have an object. Fields
            // that the lambda does not reach keep the defaults of CDtAccountInformation.
            CDtAccountInformation accountInformation = new CDtAccountInformation();

            try
            {
                Action action = () =>
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                    // アカウント認証一式情報取得
                    CIwCCDSt_ACCOUNTSETTINGW accountSetting = this.getAccountSetting();

                    // アカウント認証
                    accountInformation.IsAccountSetting = accountSetting.Type == 1;

                    // パスワード登録
                    accountInformation.IsRegistPassword = accountSetting.RegistPassWord == 1;

                    accountInformation.AccountID = accountSetting.AccountId;

                    // パスワード
                    accountInformation.PassWord = accountSetting.PassWord;

                    // アカウント認証が「利用する」の場合
                    if (accountInformation.IsAccountSetting)
                    {
                        // 処理前パスワード入力確認
                        uint confirmPassWordValue = this.getConfirmAccountSetting();

                        // The confirm and black-and-white settings are read only when account
                        // setting is on. Otherwise they keep their defaults.
                        accountInformation.IsConfirmAccountSetting = confirmPassWordValue == 1;

                        // カラー印刷/オートカラー印刷が可能な場合
                        if (this.isAvailableColorMode(DtDeviceCapability.ColorPrint) || this.isAvailableColorMode(DtDeviceCapability.AutoColorPrint))
                        {
                            // BW印刷
                            uint accountBwPrintValue = this.getAccountBwPrintSetting();

                            // Example: on a device offering ColorPrint, a stored value of 1 gives
                            // true and 0 gives false. A device offering neither color mode always
                            // gets true.
                            accountInformation.IsAccountBwPrint = accountBwPrintValue == 1;
                        }
                        else
                        {
                            // 上記処理以外は印刷可
                            accountInformation.IsAccountBwPrint = true;
                        }
                    }
                };

                this.m_dataAccessor.ReadAccess(action);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogError(ex.Message);

                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", accountInformation);
            }

            // Returned even when account setting is off. Callers tell the two cases apart by
            // IsAccountSetting.
            return accountInformation;
        }

        /// <summary>
        /// 混載用紙の余白方向を取得する
        /// </summary>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <param name="i_paperOrient">給紙方向</param>
        /// <param name="i_bindingLocation">綴じ方向</param>
        /// <param name="o_paperAlignmentPattern">余白向き</param>
        /// <param name="o_ccdMixedPaperKind">用紙種類（CCDドライバの値）</param>
        public static void GetMixedPaperPattern(int i_paperSize, short i_paperOrient, uint i_bindingLocation, out uint o_paperAlignmentPattern, out uint o_ccdMixedPaperKind)
        {
            // uint.MaxValue stays in o_ccdMixedPaperKind when the size is not one of the four
            // mixed sizes. o_paperAlignmentPattern is always overwritten with 0 or 3 below.
            o_paperAlignmentPattern = uint.MaxValue;
            o_ccdMixedPaperKind = uint.MaxValue;

            // Set only for the A3 Nobi size, and it selects which alignment rule applies below.
            bool isA3Nobi = false;

            try
            {
                // CCDドライバ用の用紙種類の設定
                // 余白方向は、下： 0, 右： 3
                // 混載用紙_A3ノビ 	： 4
                // 混載用紙_A4 	： 3
                // 混載用紙_B4 	： 2
                // 混載用紙_A3     ： 0
                switch (i_paperSize)
                {
                    case (int)DtPaperSize.PaperSizeMixedA3Nori:
                        o_ccdMixedPaperKind = 4;
                        isA3Nobi = true;
                        break;
                    case (int)DtPaperSize.PaperSizeMixedA4:
                        o_ccdMixedPaperKind = 3;
                        break;

                    case (int)DtPaperSize.PaperSizeMixedB4:
                        o_ccdMixedPaperKind = 2;
                        break;

                    case (int)DtPaperSize.PaperSizeMixedA3:
                        o_ccdMixedPaperKind = 0;
                        break;
                }

                // Alignment rules: for A3 Nobi, portrait gives bottom (0) and landscape gives
                // bottom only with right binding, otherwise right (3). For the other sizes,
                // portrait gives bottom only with right binding, otherwise right, and landscape
                // always gives bottom.
                if (isA3Nobi)
                {
                    // Example: mixed A3 Nobi in landscape with right binding gives kind 4 and
                    // pattern 0. In landscape with any other binding, it gives pattern 3.
                    if (i_paperOrient == (int)DtPaperOrient.Portrait)
                    {
                        // 縦の場合には下
                        o_paperAlignmentPattern = 0;
                    }
                    else
                    {
                        if ((int)i_bindingLocation == (int)DtOriginalBindingLocation.RightBinding)
                        {
                            // 横でも右綴じの場合には余白方向を下にする
                            o_paperAlignmentPattern = 0;
                        }
                        else
                        {
                            // 前述の条件に該当しない横の場合
                            // 余白方向を右にしておく
                            o_paperAlignmentPattern = 3;
                        }
                    }
                }
                else
                {
                    // Example: mixed A4 in portrait with right binding gives kind 3 and pattern 0.
                    // The same paper with any other binding gives pattern 3. A size outside the
                    // four mixed sizes still gets a pattern from this rule.
                    if (i_paperOrient == (int)DtPaperOrient.Portrait)
                    {
                        if ((int)i_bindingLocation == (int)DtOriginalBindingLocation.RightBinding)
                        {
                            // 縦で右綴じの場合は余白方向を下にする
                            o_paperAlignmentPattern = 0;
                        }
                        else
                        {
                            // 縦でそれ以外の綴じ方向の場合は余白方向を右にする
                            o_paperAlignmentPattern = 3;
                        }
                    }
                    else
                    {
                        o_paperAlignmentPattern = 0;
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// CacheMaxNumberOfCopiesForOffsetメソッド
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void CacheMaxNumberOfCopiesForOffset()
        {
            try
            {
                Action action = () =>
                {
                    // 最大部数(ずらし付き)を取得する前の初期化処理
                    this._maxNumberOfCopiesForOffset = null;

                    // ずらしあり処理対応かを判定
                    bool isSupported = this._availableItemList.ContainsKey(IwItemID.CDM_OFFSET_MAXCOPIES);

                    // Null after this method means the driver lacks CDM_OFFSET_MAXCOPIES or the
                    // fetch failed. A fetched 0 is stored as 0, not null.
                    if (isSupported)
                    {
                        // CCDドライバ情報を取得
                        uint value = 0;
                        this._ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.CDM_OFFSET_MAXCOPIES, this._devMode, ref value);
                        // The field is written only after GetItem returns, so a throwing GetItem
                        // leaves it at the null set above.
                        this._maxNumberOfCopiesForOffset = value;
                    }
                };

                // WriteAccess is used because the lambda resets and then sets
                // _maxNumberOfCopiesForOffset.
                this.m_dataAccessor.WriteAccess(action);
            }
            catch (Exception ex)
            {
                // エラー時は必ずnullにする
                this._maxNumberOfCopiesForOffset = null;

                CDtDefines.LOGGER.LogError(ex.Message);

                throw;
            }
            finally
            {
            }
        }
    }
}
