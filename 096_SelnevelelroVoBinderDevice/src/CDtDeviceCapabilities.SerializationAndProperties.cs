/*
 * Reads single items from the native SDK, writes the mixed-paper items into a device-mode copy,
 * serializes the cached capability data, and exposes that data as properties. Helpers that touch
 * shared state put their body in an Action and run it through m_dataAccessor.ReadAccess. The
 * lambda writes a captured local, and the method returns that local after the call. Each SDK
 * lookup first checks _availableItemList, so an item the driver does not report keeps its default.
 * GetObjectData writes the cached fields under fixed keys. The properties return those same field
 * references rather than copies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Drawing;
using System.Security.Permissions;
using System.Runtime.Serialization;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Device
{
    internal partial class CDtDeviceCapabilities : IDisposable, ISerializable
    {
        /// <summary>
        /// The attribute makes callers hold unmanaged-code permission, because the value is read
        /// through the native SDK wrapper.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private uint getConfirmAccountSetting()
        {
            // Starts at 1 and stays 1 when the item is unavailable; the catch resets it to 1 when
            // the SDK read raises an API error.
            uint confirmAccountSetting = 1;
            try
            {
                // Start and end entries share the type-qualified method name, so a log reader can
                // pair them.
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
                // The lambda assigns the captured local, so the value set inside ReadAccess is the
                // one returned below.
                Action action = new Action(() =>
                {
                    // The SDK is queried only when the driver lists this item; otherwise the
                    // default of 1 is kept.
                    bool isAvailableAccountSetting = this._availableItemList.ContainsKey(IwItemID.kDeviceInformation_DisplayingAccountSetting);
                    if (isAvailableAccountSetting)
                    {
                        try
                        {
                            // Reads from _devMode, whereas updateOutputDestinationSetting reads a
                            // fresh copy of _initialDevmodeHandle.
                            this._ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.kDeviceInformation_DisplayingAccountSetting, this._devMode, ref confirmAccountSetting);
                        }
                        catch (CIwAPIException)
                        {
                            // Only CIwAPIException falls back to 1; any other exception type still
                            // leaves the method, after the finally has logged.
                            confirmAccountSetting = 1;
                        }
                    }
                });
                this.m_dataAccessor.ReadAccess(action);
            }
            finally
            {
                // Logged in the finally, so the end entry and current value are written even when
                // an exception escapes.
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", confirmAccountSetting);
            }
            return confirmAccountSetting;
        }

        /// <summary>
        /// Returns true only when the DoubleOut item is available and the cached two-tone flag is
        /// true; in every other case it returns false.
        /// </summary>
        private bool isAvailableTwoToneColor()
        {
            bool isAvailable = false;
            try
            {
                Action action = new Action(() =>
                {
                    bool isAvailableTwoToneColor = this._availableItemList.ContainsKey(IwItemID.kOutputAttributes_DoubleOut);
                    if (isAvailableTwoToneColor)
                    {
                        // m_isAvailableTwoToneColor is a nullable cache, where null means not
                        // computed yet. cacheAvailableTwoToneColor therefore runs only while the
                        // cache is still empty and the item is available.
                        if (this.m_isAvailableTwoToneColor == null)
                        {
                            this.cacheAvailableTwoToneColor();
                        }
                        // Checked again because the cache fill can leave the field null; false is
                        // then returned, and the next call tries the fill again.
                        if (this.m_isAvailableTwoToneColor != null)
                        {
                            isAvailable = (bool)this.m_isAvailableTwoToneColor;
                        }
                    }
                });
                // The availability test, the cache fill and the read all happen in one action
                // passed to m_dataAccessor.
                this.m_dataAccessor.ReadAccess(action);
            }
            finally
            {
            }
            return isAvailable;
        }

        /// <summary>
        /// Turns on mixed paper in _copyDevMode and derives the book binding location and
        /// orientation with GetMixedPaperPattern. It then writes both items, always to the copy,
        /// never to _devMode.
        /// </summary>
        private void setMixedPaperRelatedSetting(CDtDevModeManager i_devModeManager, int i_paperSize, short i_paperOrient, uint i_bindingLocation)
        {
            Action action = new Action(() =>
            {
                // 混載を設定

                i_devModeManager.SetCcdSdkItem(IwItemID.kMixedPaper_MixedPaper, this._copyDevMode, 1u);

                uint bookBindingLocation;
                uint bookBindingOrient;
                // The out arguments go orientation first, then location, the reverse of the
                // declaration order above. The writes below go location first, then orientation.
                CDtDeviceCapabilities.GetMixedPaperPattern(i_paperSize, i_paperOrient, i_bindingLocation, out bookBindingOrient, out bookBindingLocation);

                // 本と表紙の束位置
                i_devModeManager.SetCcdSdkItem(IwItemID.kMixedPaper_BookBindingLocation, this._copyDevMode, bookBindingLocation);

                // 本と表紙の束方向
                i_devModeManager.SetCcdSdkItem(IwItemID.kMixedPaper_BookBindingOrient, this._copyDevMode, bookBindingOrient);
            });
            // All three SetCcdSdkItem calls run inside one ReadAccess action.
            this.m_dataAccessor.ReadAccess(action);
        }
        /// <summary>
        /// Refreshes _outputDestinationSetting from a copy of the initial device mode. The field is
        /// left at uint.MaxValue when the OutputDestination item is unavailable or the lock returns
        /// no pointer.
        /// </summary>
        private void updateOutputDestinationSetting()
        {
            CDtDevModeHandle devModeHandle = null;

            try
            {
                // Reset first so an earlier value never survives. uint.MaxValue marks the setting
                // as not obtained, and OutputDestinationSetting reports it as is.
                this._outputDestinationSetting = uint.MaxValue;

                // The device-mode copy is made only when the driver lists OutputDestination.
                if (this._availableItemList.ContainsKey(IwItemID.OutputDestination))
                {
                    // 現在の設定が更新されている可能性もあるので最新値を取得
                    devModeHandle = CDtDeviceCapabilities.CopyDevMode(this._initialDevmodeHandle);

                    try
                    {
                        // GlobalLock turns the memory handle into a pointer the SDK can read;
                        // IntPtr.Zero means the lock failed, and the read is skipped.
                        IntPtr pDevMode = NativeMethods.GlobalLock(devModeHandle.HDevMode);

                        if (pDevMode != IntPtr.Zero)
                        {
                            // Passed by ref, so the SDK writes straight into the field.
                            this._ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.OutputDestination, pDevMode, ref this._outputDestinationSetting);
                        }
                    }
                    finally
                    {
                        // Unlocked in a finally so the lock taken above is released even if the
                        // SDK read throws.
                        NativeMethods.GlobalUnlock(devModeHandle.HDevMode);
                    }
                }
            }
            finally
            {
                // This method owns the copied handle and disposes it on every path;
                // _initialDevmodeHandle itself is never locked or changed.
                if (devModeHandle != null)
                {
                    devModeHandle.Dispose();
                    devModeHandle = null;
                }
            }
        }

        /// <summary>
        /// 出力可能な用紙の取得
        /// </summary>
        /// <param name="i_capability">取得した機能の用紙を検索する機能</param>
        /// <returns>出力可能な用紙</returns>
        private int getAvailablePaper(DtDeviceCapability i_capability)
        {
            // 0 means no paper found, both for the fallback test below and for the caller.
            int availablePaper = 0;

            // First pass: the device default paper sizes, in list order, so the earliest default
            // that supports the capability wins.
            IList<int> paperSize = CDtDefines.GetDeviceDefaultPaperSize();

            // 使用する用紙
            foreach (var outputPape in paperSize)
            {
                // Checks the requested capability against this paper ID; the first success ends
                // the pass.
                bool isAvailableCapability = this.IsAvailableDeviceCapability(i_capability, outputPape);

                if (isAvailableCapability)
                {
                    availablePaper = outputPape;

                    break;
                }
            }

            // The second pass runs only when no default matched. It scans OutputPaperInfo keys in
            // ascending order, since it is a SortedList. For example, if no default qualifies and
            // keys 5 and 9 both do, 5 is returned.
            if (availablePaper == 0)
            {
                // 見つからなかった場合は最初の用紙を返す
                foreach (int paperID in this.OutputPaperInfo.Keys)
                {
                    bool isAvailableCapability = this.IsAvailableDeviceCapability(i_capability, paperID);

                    if (isAvailableCapability)
                    {
                        availablePaper = paperID;

                        break;
                    }
                }
            }

            // Still 0 when neither pass found a paper that supports the capability.
            return availablePaper;
        }

        /// <summary>
        /// Writes the capability state under fixed string keys. Those keys form the serialized
        /// layout, so renaming one changes what a reader of this data will look up.
        /// </summary>
        public void GetObjectData(SerializationInfo i_serializationInfo, StreamingContext i_streamingContext)
        {
            // Every AddValue call runs in a single ReadAccess action, so all fields are read
            // within one access to the shared state.
            try
            {
                // コピーで設定情報の個別の子プロパティの参照が発生し得るのでクラスから
                m_dataAccessor.ReadAccess(() =>
                {
                    // A null info writes nothing and returns normally, unlike the exception
                    // class's GetObjectData, which throws for null.
                    if (i_serializationInfo != null)
                    {
                        // DriverName and the later OutputPaperSizes, PhysicalPaperSizeList,
                        // IsAvailableCustomPaper and MixedPaperList entries are read through
                        // auto-properties, so they store the backing values directly.
                        i_serializationInfo.AddValue("DriverName", this.DriverName);
                        // 情報
                        i_serializationInfo.AddValue("AvailableItemList", this._availableItemList);
                        // 用紙サイズ
                        i_serializationInfo.AddValue("OutputPaperInfo", this._outputPaperInfo);
                        // 用紙サイズ出力設定可能属性
                        i_serializationInfo.AddValue("OutputPaperInfoToSearch", this._outputPaperInfoToSearch);
                        // 綴じりしろ設定可能属性
                        i_serializationInfo.AddValue("BindingLocationAlternative", this._bindingLocationAlternative);
                        // ステープルをつける位置
                        i_serializationInfo.AddValue("StaplePositionAlternative", this._staplePositionAlternative);
                        // 製本折りなし他
                        i_serializationInfo.AddValue("FoldingAlternative", this._foldingAlternative);
                        // 製本折り有り他（用紙サイズ考慮）
                        i_serializationInfo.AddValue("FoldingAlternativeForPaperSize", this._foldingAlternativeForPaperSize);
                        // 製本折りありの組み合わせ
                        i_serializationInfo.AddValue("FoldingString", this._foldingString);
                        // 折りパターン
                        i_serializationInfo.AddValue("FoldPatternAlternative", this._foldPatternAlternative);
                        // ノンズレ製本設定可能条件
                        i_serializationInfo.AddValue("FoldingHolePunchConditionAlternative", this._foldingHolePunchConditionAlternative);
                        i_serializationInfo.AddValue("FoldingStaplePosConditionAlternative", this._foldingStaplePosConditionAlternative);
                        // Z折時冊子混載設定可能条件
                        i_serializationInfo.AddValue("ZFoldMixedPaperConditionAlternative", this._zFoldMixedPaperConditionAlternative);
                        // パンチ穴あけ位置
                        i_serializationInfo.AddValue("HolePunchAlternative", this._holePunchAlternative);
                        // 穴あけの組み合わせ
                        i_serializationInfo.AddValue("HolePunchString", this._holePunchString);
                        // カラーモード
                        i_serializationInfo.AddValue("ColorModeAlternative", this._colorModeAlternative);
                        // 二版多色の組み合わせ
                        i_serializationInfo.AddValue("TwoToneColorCombinationsAlternative", this._twoToneColorCombinationsAlternative);
                        // アプリケーション公開情報
                        i_serializationInfo.AddValue("MaxPaperWidthHeight", this._maxPaperWidthHeight);
                        i_serializationInfo.AddValue("MinPaperWidthHeight", this._minPaperWidthHeight);
                        i_serializationInfo.AddValue("HolePunchNumber", this._holePunchNumber);
                        i_serializationInfo.AddValue("PrintableArea", this._printableArea);
                        i_serializationInfo.AddValue("MinBookletMargin", this._minBookletMargin);
                        i_serializationInfo.AddValue("MaxMultiBinder", this._maxMultiBinder);
                        i_serializationInfo.AddValue("MaxSaddleFoldNumber", this._maxSaddleFoldNumber);
                        i_serializationInfo.AddValue("MaxSaddleStechNumber", this._maxSaddleStechNumber);
                        i_serializationInfo.AddValue("MaxEcoStaple", this._maxEcoStaple);
                        i_serializationInfo.AddValue("PaperBinInfoList", this._paperBinInfoList);
                        i_serializationInfo.AddValue("IndexTabPaperBinInfoList", this._indexTabPaperBinInfoList);
                        i_serializationInfo.AddValue("IndexTabTypeAlternative", this._indexTabTypeAlternative);
                        i_serializationInfo.AddValue("InserterInfoList", this._inserterInfoList);
                        i_serializationInfo.AddValue("IinserterRestrictions", this._inserterRestrictions);
                        i_serializationInfo.AddValue("FinishingRestrictMediaInfo", this._finishingRestrictMediaInfo);
                        i_serializationInfo.AddValue("InserterPaperInfo", this._inserterPaperInfo);
                        i_serializationInfo.AddValue("IsAvailableInsertingDriver", this.m_isAvailableInsertingDriver);
                        i_serializationInfo.AddValue("OutputMethodAlternative", this._outputMethodAlternative);
                        i_serializationInfo.AddValue("MaxNumberOfCopiesForOffset", this._maxNumberOfCopiesForOffset);
                        i_serializationInfo.AddValue("OutputBinAlternative", this._outputBinAlternative);
                        i_serializationInfo.AddValue("OutputBinInfoList", this.m_outputBinInfoList);
                        i_serializationInfo.AddValue("OutputOffsetList", this._outputOffsetList);
                        i_serializationInfo.AddValue("IsAvailableTrustPrint", this.m_isAvailableTrustPrint);
                        i_serializationInfo.AddValue("OutputRotateList", this._outputRotateList);
                        i_serializationInfo.AddValue("SheetInsertDeviceInfo", this._sheetInsertDeviceInfo);
                        // Stored as held: null until isAvailableTwoToneColor has filled the cache.
                        i_serializationInfo.AddValue("IsAvailableTwoToneColor", this.m_isAvailableTwoToneColor);
                        i_serializationInfo.AddValue("OutputPaperSizes", this.OutputPaperSizes);
                        i_serializationInfo.AddValue("BookletBindingLocationAlternative", this._bookletBindingLocationAlternative);
                        i_serializationInfo.AddValue("PhysicalPaperSizeList", this.PhysicalPaperSizeList);

                        i_serializationInfo.AddValue("IsAvailableCustomPaper", this.IsAvailableCustomPaper);
                        i_serializationInfo.AddValue("MixedPaperList", this.MixedPaperList);
                        // m_maximumCpoies stays null until MaxCopies has been read once, and is
                        // serialized as null in that case.
                        i_serializationInfo.AddValue("MaxCopies", this.m_maximumCpoies);
                        i_serializationInfo.AddValue("DeviceSettingsList", this.m_deviceSettingsList);
                    }
                });
            }
            catch (Exception ex)
            {
                // Any exception, including one raised inside ReadAccess, is logged and not
                // rethrown. The caller keeps whatever entries were added before the failure.
                CDtDefines.LOGGER.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Unitで取得した単位，長さをmmに変換
        /// </summary>
        /// <param name="i_inchValue">inch（1/1000インチ）単位の値</param>
        /// <returns>mm単位の値</returns>
        private static double convertInchToMM(double i_inchValue)
        {
            double mmValue = 0;

            // The conversion goes through points. InchToPt returns an int, so the value is held to
            // whole points before the millimetre step.
            int pt = CIwUnitConverter.InchToPt(i_inchValue);

            mmValue = CIwUnitConverter.PtToMm(pt);

            return mmValue;
        }

        /// <summary>
        /// Delegates to CDtWin32ApiUtility.GetWin32ApiException with i_throw passed unchanged. It
        /// adds start and end log entries showing the three arguments and the returned exception.
        /// </summary>
        private static Exception getWin32ApiException(int i_lastError, string i_apiName, bool i_throw)
        {
            Exception exception = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDeviceCapabilities." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_lastError, i_apiName, i_throw);

                exception = CDtWin32ApiUtility.GetWin32ApiException(i_lastError, i_apiName, i_throw);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDeviceCapabilities." + MethodBase.GetCurrentMethod().Name, "Return = {0}", exception);
            }

            return exception;
        }

        /// <summary>
        /// ステープルされているか
        /// </summary>
        /// <param name="i_itemID">設定のアイテムID</param>
        /// <param name="i_stalpeValue">ステープルの値</param>
        /// <returns>ステープルされているか</returns>
        private static bool isStapleSet(IwItemID i_itemID, uint i_stalpeValue)
        {
            // Each of the four listed items counts as stapled only when its value is exactly 1.
            // Any other value, or an unlisted item ID, gives false; for example, Staple with 2
            // returns false.
            bool isStaple = false;

            switch (i_itemID)
            {
                case IwItemID.Staple:
                    isStaple = i_stalpeValue == 1u;
                    break;
                case IwItemID.kFinishings_StapleAndSaddleStitch_Staple:
                    isStaple = i_stalpeValue == 1u;
                    break;
                case IwItemID.CiwcsetEcoStapleMode:
                    isStaple = i_stalpeValue == 1u;
                    break;
                case IwItemID.kFinishings_StapleMixedPaper:
                    isStaple = i_stalpeValue == 1u;
                    break;
            }

            return isStaple;
        }

        #region プロパティ

        /// <summary>
        /// Returns the wrapper instance this object uses, so callers share it.
        /// </summary>
        public CDtCcdSdkWrapper CcdSdkWrapper
        {
            get { return this._ccdSdkWrapper; }
        }

        /// <summary>
        /// Returns the held handle reference, not a copy of the device mode.
        /// </summary>
        public CDtDevModeHandle DevModeHandle
        {
            get { return this._devModeHandle; }
        }

        /// <summary>
        /// 使用する機能情報一覧
        /// </summary>
        public SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO> AvailableItemList
        {
            get
            {
                // Like the other collection properties here, this returns the internal collection
                // itself. Changes made through it alter this object's state and what GetObjectData
                // writes.
                return this._availableItemList;
            }
        }

        /// <summary>
        /// 出力用紙サイズ
        /// </summary>
        public SortedList<int, DT_OUTPUT_PAPER_INFO> OutputPaperInfo
        {
            get
            {
                return this._outputPaperInfo;
            }
        }

        /// <summary>
        /// 出力用紙サイズ(検索用)
        /// </summary>
        public SortedList<int, DT_OUTPUT_PAPER_INFO> OutputPaperInfoToSearch
        {
            get
            {
                return this._outputPaperInfoToSearch;
            }
        }

        /// <summary>
        /// 綴じりしろ設定可能一覧
        /// </summary>
        public SortedList<short, List<uint>> BindingLocationAlternative
        {
            get
            {
                return this._bindingLocationAlternative;
            }
        }

        /// <summary>
        /// 冊子の綴じりしろ設定可能一覧
        /// </summary>
        public List<uint> BookletBindingLocationAlternative
        {
            get
            {
                return this._bookletBindingLocationAlternative;
            }
        }

        /// <summary>
        /// ステープルをつける位置一覧
        /// </summary>
        public SortedList<CDtStaplePositionCondition, List<uint>> StaplePositionAlternative
        {
            get
            {
                return this._staplePositionAlternative;
            }
        }

        /// <summary>
        /// 製本折りなし他
        /// </summary>
        public List<uint> FoldingAlternative
        {
            get
            {
                return this._foldingAlternative;
            }
        }

        /// <summary>
        /// 製本折りの組み合わせ一覧（用紙サイズ考慮）
        /// </summary>
        public SortedList<int, List<uint>> FoldingAlternativeForPaperSize
        {
            get
            {
                return this._foldingAlternativeForPaperSize;
            }
        }

        /// <summary>
        /// 製本折りありの場合の組み合わせ
        /// </summary>
        public SortedList<uint, string> FoldingString
        {
            get
            {
                return this._foldingString;
            }
        }

        /// <summary>
        /// 折りパターン一覧
        /// </summary>
        public SortedList<CDtFoldPatternCondition, List<uint>> FoldPatternAlternative
        {
            get
            {
                return this._foldPatternAlternative;
            }
        }

        /// <summary>
        /// ノンズレ製本設定可能一覧
        /// </summary>
        public SortedList<CDtFoldingHolePunchCondition, bool> FoldingHolePunchConditionAlternative
        {
            get
            {
                return this._foldingHolePunchConditionAlternative;
            }
        }

        /// <summary>
        /// 折り製本-ステープル位置設定可能情報
        /// </summary>
        public SortedList<CDtFoldingStaplePosCondition, bool> FoldingStaplePosConditionAlternative
        {
            get
            {
                return this._foldingStaplePosConditionAlternative;
            }
        }

        /// <summary>
        /// Z折時冊子混載設定可能条件
        /// </summary>
        public SortedList<CDtZFoldMixedPaperCondition, bool> ZFoldMixedPaperConditionAlternative
        {
            get
            {
                return this._zFoldMixedPaperConditionAlternative;
            }
        }

        /// <summary>
        /// パンチ穴あけ位置一覧
        /// </summary>
        public SortedList<CDtHolePunchCondition, List<uint>> HolePunchAlternative
        {
            get
            {
                return this._holePunchAlternative;
            }
        }

        /// <summary>
        /// 穴あけの組み合わせ一覧
        /// </summary>
        public SortedList<uint, string> HolePunchString
        {
            get
            {
                return this._holePunchString;
            }
        }

        /// <summary>
        /// カラーモード設定可能一覧
        /// </summary>
        public List<uint> ColorModeAlternative
        {
            get
            {
                return this._colorModeAlternative;
            }
        }

        /// <summary>
        /// 二版多色の組み合わせ設定可能情報
        /// </summary>
        public List<uint> TwoToneColorAlternative
        {
            get
            {
                // Backed by _twoToneColorCombinationsAlternative, which is serialized under the
                // key TwoToneColorCombinationsAlternative rather than this property's name.
                return this._twoToneColorCombinationsAlternative;
            }
        }

        /// <summary>
        /// 設定部数最大値
        /// </summary>
        public int MaxCopies
        {
            get
            {
                // Filled from _printerSettings on the first read only; later reads reuse the
                // cached number even if the printer settings change.
                if (this.m_maximumCpoies == null)
                {
                    this.m_maximumCpoies = this._printerSettings.MaximumCopies;
                }
                return (int)this.m_maximumCpoies;
            }
        }

        /// <summary>
        /// 最大設定用紙サイズ
        /// </summary>
        public Size MaxPaperWidthHeight
        {
            get
            {
                return this._maxPaperWidthHeight;
            }
        }

        /// <summary>
        /// 最小設定用紙サイズ
        /// </summary>
        public Size MinPaperWidthHeight
        {
            get
            {
                return this._minPaperWidthHeight;
            }
        }

        /// <summary>
        /// 穴あけの数
        /// </summary>
        public SortedList<CDtHolePunchCondition, uint> HolePunchNumber
        {
            get
            {
                return this._holePunchNumber;
            }
        }

        /// <summary>
        /// マージン最小値
        /// </summary>
        public SortedList<CDtPrintableAreaCondition, RectangleF> PrintableArea
        {
            get
            {
                return this._printableArea;
            }
        }

        /// <summary>
        /// 排紙先構成
        /// </summary>
        public List<DT_PAPERBININFO> PaperBinInfoList
        {
            get
            {
                return this._paperBinInfoList;
            }
        }

        /// <summary>
        /// しおり排紙先構成
        /// </summary>
        public List<DT_PAPERBININFO> IndexTabPaperBinInfoList
        {
            get
            {
                return this._indexTabPaperBinInfoList;
            }
        }

        /// <summary>
        /// しおりタブのおもて種別
        /// </summary>
        public SortedList<uint, string> IndexTabTypeAlternative
        {
            get
            {
                return this._indexTabTypeAlternative;
            }
        }

        /// <summary>
        /// インサータ一覧
        /// </summary>
        public List<CIwCCDSt_INSERTERINFO> InserterInfoList
        {
            get
            {
                return this._inserterInfoList;
            }
        }

        /// <summary>
        /// インサータのトレイに置ける用紙一覧
        /// </summary>
        public SortedList<uint, CIwCCDSt_INSERTERPAPERINFO> InserterPaperInfo
        {
            get
            {
                return this._inserterPaperInfo;
            }
        }

        /// <summary>
        /// Only code in this class can replace the list through the private setter, but the
        /// ArrayList itself is returned by reference.
        /// </summary>
        public ArrayList OutputPaperSizes { get; private set; }

        /// <summary>
        /// 物理トレイ用紙情報
        /// </summary>
        public SortedList<int, Size> PhysicalPaperSizeList { get; private set; }

        public bool IsAvailableCustomPaper { get; private set; }

        /// <summary>
        /// 混載用紙情報
        /// </summary>
        public List<DtPaperSize> MixedPaperList { get; private set; }

        /// <summary>
        /// 中綴じ折り部数
        /// </summary>
        public uint? MaxSaddleFoldNumber
        {
            get
            {
                return this._maxSaddleFoldNumber;
            }
        }

        /// <summary>
        /// 中綴じ折り時°綴じ部数
        /// </summary>
        public uint? MaxSaddleStechNumber
        {
            get
            {
                return this._maxSaddleStechNumber;
            }
        }

        /// <summary>
        /// 冊子製本の東本数
        /// </summary>
        public uint? MaxMultiBinder
        {
            get
            {
                return this._maxMultiBinder;
            }
        }

        public uint? MaxEcoStaple
        {
            get
            {
                return this._maxEcoStaple;
            }
        }

        /// <summary>
        /// ドライバ名
        /// </summary>
        public string DriverName { get; private set; }

        /// <summary>
        /// 出力方法一覧
        /// </summary>
        public List<uint> OutputMethodAlternative
        {
            get
            {
                return this._outputMethodAlternative;
            }
        }

        /// <summary>
        /// オフセット出力の最大部数
        /// </summary>
        public uint? MaxNumberOfCopiesForOffset
        {
            get
            {
                return this._maxNumberOfCopiesForOffset;
            }
        }

        /// <summary>
        /// 排出先一覧
        /// </summary>
        public Dictionary<CDtOutputBinConditionBase, Dictionary<uint, string>> OutputBinAlternative
        {
            get
            {
                return this._outputBinAlternative;
            }
        }

        /// <summary>
        /// オフセットの有無
        /// </summary>
        public Dictionary<CDtOutputOffsetCondition, bool> OutputOffsetList
        {
            get
            {
                return this._outputOffsetList;
            }
        }

        /// <summary>
        /// 回転の有無
        /// </summary>
        public Dictionary<CDtOutputRotateCondition, bool> OutputRotateList
        {
            get
            {
                return this._outputRotateList;
            }
        }

        public uint? SheetInsertDeviceInfo
        {
            get
            {
                return this._sheetInsertDeviceInfo;
            }
        }

        public uint OutputDestinationSetting
        {
            get
            {
                // uint.MaxValue until updateOutputDestinationSetting has read a value, and again
                // after a run where the item was unavailable.
                return this._outputDestinationSetting;
            }
        }

        /// <summary>
        /// インサータ並列動作条件
        /// </summary>
        public uint? InserterRestrictions
        {
            get
            {
                return this._inserterRestrictions;
            }
        }

        /// <summary>
        /// 後処理の制限設定された出力用紙 TypeList
        /// </summary>
        public uint? FinishingRestrictMediaInfo
        {
            get
            {
                return this._finishingRestrictMediaInfo;
            }
        }

        public uint? MinBookletMargin
        {
            get
            {
                return this._minBookletMargin;
            }
        }

        /// <summary>
        /// キャッシュの削除を行うか否か
        /// true：キャッシュの削除を行う
        /// false：キャッシュの削除を行わない
        /// </summary>
        internal bool IsDeletionCache { get; set; }
        #endregion
    }
}
