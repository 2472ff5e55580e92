/*
 * Builds and stores capability caches for paper sizes, binding locations, booklet binding, fold
 * types, fold patterns and Z-fold combined with punch or staple. Every public method packs its
 * work into an Action and runs it through m_dataAccessor.WriteAccess, filling fields of this class
 * from PrinterSettings and from device-mode items read through _ccdSdkWrapper. Lists are read in
 * two steps: SelnevelDeviceModeExGetCount gives a count, an array of that size is filled with
 * fresh elements, and SelnevelDeviceModeExEnumItems writes the values into it. Plain lists are
 * read from _devMode, while probes that test combinations write their settings into _copyDevMode,
 * where the settings remain after the call. Some caches read others: the search map reads
 * _outputPaperInfo, the booklet fallback reads _bindingLocationAlternative, and the per-paper fold
 * list reads FoldingAlternative.
 */
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;
using Selnevel.elroVo.Binder.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    internal partial class CDtDeviceCapabilities : IDisposable, ISerializable
    {
        #region #Public Methods

        /// <summary>
        /// Rebuilds the paper-size cache from scratch. _outputPaperInfo is emptied and
        /// IsAvailableCustomPaper reset before anything is read, so when PrinterSettings is not
        /// valid both stay empty and false. CacheOutputPaperInfoToSearch reads _outputPaperInfo, so
        /// this has to run first for the search map to see any sizes.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheOutputPaperInfo()
        {
            try
            {
                Action action = () =>
                {
                    this._outputPaperInfo.Clear();
                    this.IsAvailableCustomPaper = false;
                    if (this._printerSettings.IsValid)
                    {
                        var supportPaperSize = new List<PaperSize>();
                        // The PaperSizes collection is copied into a new ArrayList. The list
                        // OutputPaperSizes held until now is cleared, and then the property is
                        // replaced by this copy.
                        ArrayList nonGeneric_list = new ArrayList((System.Collections.ICollection)this._printerSettings.PaperSizes);
                        OutputPaperSizes.Clear();
                        OutputPaperSizes = nonGeneric_list;

                        foreach (PaperSize currentPaperSize in nonGeneric_list)
                        {
                            // Only non-custom sizes whose width does not exceed their height are
                            // kept. A size with Width 827 and Height 1169 passes, one with Width
                            // 1169 and Height 827 is dropped, and a square size passes because the
                            // test is strictly greater-than. The custom kind is never added to
                            // supportPaperSize; instead it sets the flag below.
                            if (currentPaperSize.RawKind != CDtDevice.PAPERSIZE_USER && !(currentPaperSize.Width > currentPaperSize.Height))
                            {
                                supportPaperSize.Add(currentPaperSize);
                            }
                            // Any single custom entry is enough to set IsAvailableCustomPaper, and
                            // the flag is never cleared again inside the loop.
                            if (currentPaperSize.RawKind == CDtDevice.PAPERSIZE_USER)
                            {
                                this.IsAvailableCustomPaper = true;
                            }
                        }

                        // When the device exposes the target-media item, the cached sizes are
                        // limited to those the device reports, and each carries the device's
                        // PaperInfo. Otherwise every kept size is cached with a PaperInfo of 0.
                        var isListPaperType = this._availableItemList.ContainsKey(IwItemID.CiwcsetPrnTargetmedia);
                        if (isListPaperType)
                        {
                            var nativeSize = 0u;

                            CIwCCDSt_CDMOUTPUTPAPERINFO[] outputPaperInfoList = null;
                            // nativeSize receives the item count. A count of 0 leaves the cache
                            // empty on this branch; it does not fall back to the PaperInfo-0 path.
                            this._ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.CiwcsetPrnTargetmedia, this._devMode, ref nativeSize);
                            if (nativeSize != 0)
                            {
                                outputPaperInfoList = new CIwCCDSt_CDMOUTPUTPAPERINFO[nativeSize];
                                // Each slot gets its own instance before EnumItems writes into the
                                // array.
                                for (int i = 0; i < outputPaperInfoList.Length; i++)
                                {
                                    outputPaperInfoList[i] = new CIwCCDSt_CDMOUTPUTPAPERINFO();
                                }
                                this._ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.CiwcsetPrnTargetmedia, this._devMode, outputPaperInfoList);

                                // Device entries are paired with kept sizes where PaperType equals
                                // RawKind. The break adds each device entry at most once, against
                                // the first matching size. A device entry with no matching kept
                                // size, such as a landscape-shaped or custom kind, is not cached.
                                foreach (var outputPaperInfo in outputPaperInfoList)
                                {
                                    foreach (var paperSize in supportPaperSize)
                                    {
                                        if (outputPaperInfo.PaperType == paperSize.RawKind)
                                        {
                                            this.addOutputPaperInfo(outputPaperInfo.PaperInfo, paperSize);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            foreach (var paperSize in supportPaperSize)
                            {
                                this.addOutputPaperInfo(0u, paperSize);
                            }
                        }
                    }
                };
                // The lambda's work runs only when WriteAccess invokes it. All cache fields
                // touched above are read and written inside it, and every method in this file uses
                // the same pattern.
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Builds _outputPaperInfoToSearch from the requested paper kinds, keeping each kind once
        /// and only kinds already present in _outputPaperInfo. Example: with kind 9 cached and 999
        /// not, a request of [9, 9, 999] yields just 9. A request of [999], or an empty list,
        /// matches nothing, so the fallback below copies the whole cache instead. An empty
        /// _outputPaperInfo gives an empty search map either way.
        /// </summary>
        public void CacheOutputPaperInfoToSearch(IList<int> i_paperSizeListToSearch)
        {
            try
            {
                Action action = () =>
                {
                    this._outputPaperInfoToSearch.Clear();

                    if (i_paperSizeListToSearch.Count > 0)
                    {
                        foreach (int paperSize in i_paperSizeListToSearch)
                        {
                            // Repeated kinds in the request are skipped here, so each kind is
                            // added once.
                            if (!this._outputPaperInfoToSearch.ContainsKey(paperSize))
                            {
                                if (this._outputPaperInfo.ContainsKey(paperSize))
                                {
                                    this._outputPaperInfoToSearch.Add(paperSize, this._outputPaperInfo[paperSize]);
                                }
                            }
                        }
                    }

                    // No match, or no request, means the search covers every cached size. The map
                    // is replaced by a new SortedList holding the entries of _outputPaperInfo,
                    // rather than by the same object.
                    if (this._outputPaperInfoToSearch.Count == 0)
                    {
                        this._outputPaperInfoToSearch = new SortedList<int, DT_OUTPUT_PAPER_INFO>(this._outputPaperInfo);
                    }
                };
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Stores, under i_orientation, the raw binding-location item values the device offers for
        /// that orientation, probing on _copyDevMode. The stored list is empty when the binding
        /// item is not available or its count is 0. The entry is added with Add rather than
        /// overwritten, and the booklet method checks ContainsKey before calling here.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheBindingLocationAlternative(short i_orientation)
        {
            try
            {
                Action action = () =>
                {
                    List<uint> alternativeList = new List<uint>();

                    var isBindingLocationAvailable = this._availableItemList.ContainsKey(IwItemID.CiwcsetBinding);
                    if (isBindingLocationAvailable)
                    {
                        // Orientation is first set to Landscape and only then to i_orientation.
                        // Every probe in this file makes the same Landscape write before its own
                        // settings, and both writes stay on _copyDevMode after the method ends.
                        this._ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.CiwcsetPrnOrient, this._copyDevMode, (uint)DtDmPaperOrient.Landscape);
                        CDtDevModeManager.SetOrientation(i_orientation, this._copyDevMode, this._printerSettings.PrinterName);

                        var nativeSize = 0u;
                        CIwCCD_UInt32[] bindingLocationList = null;
                        this._ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.CiwcsetBinding, this._copyDevMode, ref nativeSize);
                        if (nativeSize != 0)
                        {
                            bindingLocationList = new CIwCCD_UInt32[nativeSize];
                            for (int i = 0; i < bindingLocationList.Length; i++)
                            {
                                bindingLocationList[i] = new CIwCCD_UInt32();
                            }

                            this._ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.CiwcsetBinding, this._copyDevMode, bindingLocationList);
                            // Only the Value of each element is kept, so the stored list holds
                            // plain uint item values in the order the device enumerated them.
                            for (var i = 0; i < bindingLocationList.Length; i++)
                            {
                                alternativeList.Add(bindingLocationList[i].Value);
                            }
                        }
                    }

                    // An entry is stored even when binding is unavailable, so a later ContainsKey
                    // check for this orientation succeeds with an empty list.
                    this._bindingLocationAlternative.Add(i_orientation, alternativeList);
                };
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Fills _bookletBindingLocationAlternative with booklet binding choices. While probing, it
        /// makes sure the paper on _copyDevMode is one the device allows booklet printing on. The
        /// list is not cleared here, so values are appended to whatever it already holds, and if it
        /// is still empty at the end it receives a single Off entry. Booklet print stays set to 1
        /// on _copyDevMode unless the paper had to be switched and is then switched back.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheBookletBindingLocationAlternative(short i_orientation)
        {
            try
            {
                Action action = () =>
                {
                    var isBindingLocationAvailable = this._availableItemList.ContainsKey(IwItemID.CiwcsetImpositionMode);
                    if (isBindingLocationAvailable)
                    {
                        this._ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.CiwcsetPrnOrient, this._copyDevMode, (uint)DtDmPaperOrient.Landscape);
                        var dm = new CDtDevModeManager(this._ccdSdkWrapper, this._availableItemList);

                        var currPaperSize = (int)0;
                        // getCurrPaperSize holds the paper that was on _copyDevMode before the
                        // probe, so it can be restored. currPaperSize stays 0 unless a substitute
                        // paper is chosen.
                        var getCurrPaperSize = (int)CDtDevModeManager.GetPaperSize(this._copyDevMode);
                        
                        // Example: with paper 9 on _copyDevMode and booklet not allowed on 9,
                        // getAvailablePaper may return 8, which is then written as the paper. A
                        // return of 0 leaves paper 9 in place, and no restore happens later.
                        if (!this.IsAvailableDeviceCapability(DtDeviceCapability.BookletPrint, getCurrPaperSize))
                        {
                            currPaperSize = this.getAvailablePaper(DtDeviceCapability.BookletPrint);
                            
                            if (currPaperSize != 0)
                            {
                                dm.SetPaperSize(currPaperSize, this._copyDevMode, this._printerSettings.PrinterName);
                            }
                        }

                        // Booklet print is switched on before the imposition-mode values are
                        // counted and read, so those values come from a device mode with booklet
                        // active.
                        this._ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.ITEM_ID_BOOKLET_PRINT, this._copyDevMode, 1);
                        var nativeSize = 0u;
                        CIwCCD_UInt32[] bindingLocationList = null;
                        try
                        {
                            this._ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.CiwcsetImpositionMode, this._copyDevMode, ref nativeSize);
                            if (nativeSize != 0)
                            {
                                bindingLocationList = new CIwCCD_UInt32[nativeSize];
                                for (int i = 0; i < bindingLocationList.Length; i++)
                                {
                                    bindingLocationList[i] = new CIwCCD_UInt32();
                                }

                                this._ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.CiwcsetImpositionMode, this._copyDevMode, bindingLocationList);

                                for (var i = 0; i < bindingLocationList.Length; i++)
                                {
                                    // Raw imposition-mode values are appended unchanged here; only
                                    // the fallback path below maps locations to Off and On.
                                    this._bookletBindingLocationAlternative.Add(bindingLocationList[i].Value);
                                }
                            }
                        }
                        catch (CIwAPIException ex) when (ex.ErrorCode == IwReturnCode.CiwRcWRONGOBJECTSTATE)
                        {
                            // Only a CiwRcWRONGOBJECTSTATE error from the imposition-mode queries
                            // reaches this path; any other API error leaves the action. Here the
                            // booklet choices are derived from the plain binding locations for
                            // i_orientation, which are cached first if missing. That call runs its
                            // own WriteAccess from within this one and also rewrites the
                            // orientation on _copyDevMode.
                            if (!this._bindingLocationAlternative.ContainsKey(i_orientation))
                            {
                                this.CacheBindingLocationAlternative(i_orientation);
                            }

                            // The indexer is safe to use at this point, because the branch above
                            // has just ensured an entry exists for i_orientation.
                            var alternativeBindingLocationList = this._bindingLocationAlternative[i_orientation];
                            IList<DtBindingLocation> bindingLocationAttributeValueList = new List<DtBindingLocation>();
                            for (var i = 0; i < alternativeBindingLocationList.Count; i++)
                            {
                                var bindingLocation = DtBindingLocation.Left;
                                try
                                {
                                    // Each raw value is converted for i_orientation. A value the
                                    // converter rejects with ArgumentException is skipped rather
                                    // than ending the loop.
                                    bindingLocation = (DtBindingLocation)CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfBindingLocation(alternativeBindingLocationList[i], i_orientation);
                                }
                                catch (ArgumentException)
                                {
                                    continue;
                                }
                                bindingLocationAttributeValueList.Add(bindingLocation);
                            }

                            if (bindingLocationAttributeValueList.Count > 0)
                            {
                                // Left or LeftRight adds Off, and TopBottom or Up adds On; both
                                // can be added. For example, [Left, Up] gives [Off, On], while a
                                // list holding only other locations adds nothing, and the Off
                                // default below then applies.
                                if (bindingLocationAttributeValueList.Contains(DtBindingLocation.LeftRight) || bindingLocationAttributeValueList.Contains(DtBindingLocation.Left))
                                {
                                    this._bookletBindingLocationAlternative.Add((uint)DtBookletBinding.Off);
                                }
                                if (bindingLocationAttributeValueList.Contains(DtBindingLocation.TopBottom) || bindingLocationAttributeValueList.Contains(DtBindingLocation.Up))
                                {
                                    this._bookletBindingLocationAlternative.Add((uint)DtBookletBinding.On);
                                }
                            }
                        }

                        // The restore runs only when a substitute paper was written and it differs
                        // from the saved one. Booklet print is turned off first, and then the
                        // saved paper is written back.
                        if (currPaperSize != 0 && currPaperSize != getCurrPaperSize)
                        {
                            try
                            {
                                this._ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.ITEM_ID_BOOKLET_PRINT, this._copyDevMode, 0);
                                dm.SetPaperSize(getCurrPaperSize, this._copyDevMode, this._printerSettings.PrinterName);
                            }
                            catch (CIwAPIException)
                            {
                                // If the first restore raises a CIwAPIException, orientation is
                                // reset to Landscape and the paper is set again. A failure at this
                                // second attempt is not caught.
                                this._ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.CiwcsetPrnOrient, this._copyDevMode, (uint)DtDmPaperOrient.Landscape);
                                dm.SetPaperSize(getCurrPaperSize, this._copyDevMode, this._printerSettings.PrinterName);
                            }
                        }
                    }

                    // Ensures at least one choice. An empty list, whether because the imposition
                    // item is unavailable or because nothing mapped, ends as [Off].
                    if (this._bookletBindingLocationAlternative.Count == 0)
                    {
                        this._bookletBindingLocationAlternative.Add((uint)DtBookletBinding.Off);
                    }
                };
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Rebuilds _foldingAlternative from _devMode. It holds the device's fold type values when
        /// the folding item exists, and only None otherwise. With folding available but a count of
        /// 0, the list stays empty.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheFoldingAlternative()
        {
            try
            {
                Action action = () =>
                {
                    this._foldingAlternative.Clear();

                    var isFoldingAvailable = this._availableItemList.ContainsKey(IwItemID.CiwcsetFolding);
                    if (isFoldingAvailable)
                    {
                        var nativeSize = 0u;
                        CIwCCD_UInt32[] foldingList = null;
                        this._ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.CiwcsetFolding, this._devMode, ref nativeSize);
                        if (nativeSize != 0)
                        {
                            foldingList = new CIwCCD_UInt32[nativeSize];
                            for (int i = 0; i < foldingList.Length; i++)
                            {
                                foldingList[i] = new CIwCCD_UInt32();
                            }

                            this._ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.CiwcsetFolding, this._devMode, foldingList);
                            for (var i = 0; i < foldingList.Length; i++)
                            {
                                // Values are appended in device order after the clear above, so
                                // the list reflects only this enumeration.
                                this._foldingAlternative.Add(foldingList[i].Value);
                            }
                        }
                    }
                    else
                    {
                        this._foldingAlternative.Add((uint)DtFoldType.None);
                    }
                };
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Caches the fold types usable on i_paperSize. The whole _foldingAlternativeForPaperSize
        /// map is cleared first, so after the call it holds only the entry for this paper size. The
        /// candidates come from FoldingAlternative; the result is [None] when the folding item is
        /// unavailable.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheFoldingAlternativeWithPaperSize(int i_paperSize)
        {
            List<uint> foldingAlternativeList = new List<uint>();

            try
            {
                Action action = () =>
                {
                    this._foldingAlternativeForPaperSize.Clear();
                    var isFoldingAvailable = this._availableItemList.ContainsKey(IwItemID.CiwcsetFolding);
                    if (isFoldingAvailable)
                    {
                        // The per-paper filter needs the general fold list, so an empty
                        // FoldingAlternative triggers CacheFoldingAlternative. That method runs
                        // its own WriteAccess inside this one.
                        if (this.FoldingAlternative.Count == 0)
                        {
                            this.CacheFoldingAlternative();
                        }

                        foreach (var foldType in this.FoldingAlternative)
                        {
                            // 折りがある場合、折り可能用紙であるかを折りタイプによって確認
                            DtDeviceCapability capability = DtDeviceCapability.None;
                            // 折りタイプによって、コピー装置機能が変わる
                            switch (foldType)
                            {
                                case (uint)DtFoldType.None:
                                    capability = DtDeviceCapability.None;
                                    break;
                                case (uint)DtFoldType.HalfCentreFold:
                                    capability = DtDeviceCapability.CFold;
                                    break;
                                case (uint)DtFoldType.ZFold:
                                    capability = DtDeviceCapability.ZFold;
                                    break;
                                case (uint)DtFoldType.TwoFold:
                                    capability = DtDeviceCapability.TwoFold;
                                    break;
                                case (uint)DtFoldType.OuterThreeFold:
                                    capability = DtDeviceCapability.OuterThreeFold;
                                    break;
                                case (uint)DtFoldType.FourFold:
                                    capability = DtDeviceCapability.FourFold;
                                    break;
                                default:
                                    break;
                            }

                            // None, and any fold value the switch does not list, leave capability
                            // at None, skip the paper check and are kept. Example: for [None,
                            // ZFold] on a paper where the ZFold capability is false, the list
                            // becomes [None].
                            bool isAvailableFoldingNImposition = true;
                            if (capability != DtDeviceCapability.None)
                            {
                                isAvailableFoldingNImposition = this.IsAvailableDeviceCapability(capability, i_paperSize);
                            }
                            
                            if (isAvailableFoldingNImposition)
                            {
                                foldingAlternativeList.Add(foldType);
                            }
                        }
                    }
                    else
                    {
                        // Without a folding item the paper size still gets an entry, holding just
                        // None.
                        foldingAlternativeList.Add((uint)DtFoldType.None);
                    }

                    // 折りタイプの利用可能リストを追加
                    this._foldingAlternativeForPaperSize.Add(i_paperSize, foldingAlternativeList);
                };
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Adds display names for fold type ids, read from _devMode, to _foldingString. The map is
        /// not cleared, and an id already present keeps its earlier name. A warning is logged when
        /// the folding-string item is missing or its count is 0; when folding itself is
        /// unavailable, nothing is added and nothing is logged.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheFoldingString()
        {
            try
            {
                Action action = () =>
                {

                    var isFoldingAvailable = this._availableItemList.ContainsKey(IwItemID.CiwcsetFolding);
                    if (isFoldingAvailable)
                    {
                        var isFoldingStringAvailable = this._availableItemList.ContainsKey(IwItemID.CiwcsetFoldingString);
                        if (isFoldingStringAvailable)
                        {
                            var nativeSize = 0u;
                            CIwCCDSt_FOLDING_STRING_INFO[] foldingStringInfoList = null;
                            this._ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.CiwcsetFoldingString, this._devMode, ref nativeSize);
                            if (nativeSize != 0)
                            {
                                foldingStringInfoList = new CIwCCDSt_FOLDING_STRING_INFO[nativeSize];
                                for (int i = 0; i < foldingStringInfoList.Length; i++)
                                {
                                    foldingStringInfoList[i] = new CIwCCDSt_FOLDING_STRING_INFO();
                                }

                                this._ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.CiwcsetFoldingString, this._devMode, foldingStringInfoList);
                                for (uint i = 0; i < foldingStringInfoList.Length; i++)
                                {
                                    // The first name read for an id wins. Later duplicates, in
                                    // this call or in later calls, are ignored.
                                    if (!this._foldingString.ContainsKey(foldingStringInfoList[i].FoldingTypeId))
                                    {
                                        this._foldingString.Add(foldingStringInfoList[i].FoldingTypeId, foldingStringInfoList[i].FoldingTypeName);
                                    }
                                }
                            }
                            else
                            {
                                CDtDefines.LOGGER.LogWarning("利用可能な折り文字列が０個だったため、キャッシュ情報が作成されませんでした。");
                            }
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogWarning("折り文字列利用不可のため、折り文字列キャッシュ情報作成に失敗しました。");
                        }
                    }
                };
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Stores, keyed by the condition object, the fold pattern values offered for the
        /// condition's paper size and fold type. An empty list is stored when the fold-pattern item
        /// is missing or the paper does not allow folding. The probe settings are written to
        /// _copyDevMode and remain there.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheFoldPatternAlternative(CDtFoldPatternCondition i_foldPatternCondition)
        {
            try
            {
                Action action = () =>
                {
                    List<uint> alternativeList = new List<uint>();

                    var isFoldPatternAvailable = this._availableItemList.ContainsKey(IwItemID.ITEM_ID_FOLD_PATTERN);
                    var isFoldingPaper = this.IsAvailableDeviceCapability(DtDeviceCapability.Folding, i_foldPatternCondition.PaperSize);
                    if (isFoldPatternAvailable && isFoldingPaper)
                    {
                        var dm = new CDtDevModeManager(this._ccdSdkWrapper, this._availableItemList);

                        // 対象用紙サイズを設定
                        this._ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.CiwcsetPrnOrient, this._copyDevMode, (uint)DtDmPaperOrient.Landscape);
                        // The paper size is written before the fold type, so the pattern count and
                        // values below are read with both settings in place.
                        dm.SetPaperSize(i_foldPatternCondition.PaperSize, this._copyDevMode, this._printerSettings.PrinterName);

                        // This folding check repeats the one above with the same arguments. The
                        // fold type is written only when it is not None, so a None condition reads
                        // patterns with whatever folding value _copyDevMode already holds.
                        if (this.IsAvailableDeviceCapability(DtDeviceCapability.Folding, i_foldPatternCondition.PaperSize) && i_foldPatternCondition.Folding != (uint)DtFoldType.None)
                        {
                            dm.SetCcdSdkItem(IwItemID.CiwcsetFolding, this._copyDevMode, Convert.ToUInt32(i_foldPatternCondition.Folding));
                        }

                        var nativeSize = 0u;
                        CIwCCD_UInt32[] foldPatternList = null;
                        this._ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.ITEM_ID_FOLD_PATTERN, this._copyDevMode, ref nativeSize);
                        if (nativeSize != 0)
                        {
                            foldPatternList = new CIwCCD_UInt32[nativeSize];
                            for (int i = 0; i < foldPatternList.Length; i++)
                            {
                                foldPatternList[i] = new CIwCCD_UInt32();
                            }

                            this._ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.ITEM_ID_FOLD_PATTERN, this._copyDevMode, foldPatternList);
                            for (var i = 0; i < foldPatternList.Length; i++)
                            {
                                alternativeList.Add(foldPatternList[i].Value);
                            }
                        }
                    }

                    // The result is added under the condition key even when the list is empty.
                    this._foldPatternAlternative.Add(i_foldPatternCondition, alternativeList);
                };
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Records whether Z-fold can be set together with the given paper, orientation, binding
        /// location and punch count. The result is false when the paper does not allow hole
        /// punching or the device has no folding item. The settings are written to _copyDevMode in
        /// order, with the Z-fold write last, so its success reflects every earlier setting. Only
        /// that last write is guarded; an exception from an earlier write leaves the action.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheZFoldAvailableWithPunch(CDtFoldingHolePunchCondition i_foldingHolePunchCondition)
        {
            try
            {
                Action action = () =>
                {
                    var isAvailable = false;

                    var isHolePunch = this.IsAvailableDeviceCapability(DtDeviceCapability.HolePunch, i_foldingHolePunchCondition.PaperSize);
                    if (isHolePunch)
                    {
                        var customDm = new CDtDevModeManager(this._ccdSdkWrapper, this._availableItemList);

                        // 折り設定可能かチェック
                        this._ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.CiwcsetPrnOrient, this._copyDevMode, (uint)DtDmPaperOrient.Landscape);
                        // The paper comes before orientation and binding direction, matching the
                        // order used by the other Z-fold probes here.
                        customDm.SetPaperSize(i_foldingHolePunchCondition.PaperSize, this._copyDevMode, this._printerSettings.PrinterName);
                        CDtDevModeManager.SetOrientation(i_foldingHolePunchCondition.PaperOrient, this._copyDevMode, this._printerSettings.PrinterName);
                        customDm.SetBindDirect(i_foldingHolePunchCondition.BindingLocation, this._copyDevMode, this._printerSettings.PrinterName);
                        // 穴数の設定
                        customDm.SetCcdSdkItem(IwItemID._PF_PUNCH, this._copyDevMode, i_foldingHolePunchCondition.HolePunch);

                        // 折りの設定が必要な複合機の場合
                        var isFoldingAvailable = this._availableItemList.ContainsKey(IwItemID.CiwcsetFolding);
                        if (isFoldingAvailable)
                        {
                            try
                            {
                                customDm.SetCcdSdkItem(IwItemID.CiwcsetFolding, this._copyDevMode, (uint)DtFoldType.ZFold);
                                // isAvailable becomes true only when the Z-fold write returns
                                // without a CIwAPIException. The written value stays on
                                // _copyDevMode.
                                isAvailable = true;
                            }
                            catch (CIwAPIException)
                            {
                                // Zfold開始条件のWランチファン搭載機への対応
                                isAvailable = false;
                            }
                        }
                    }

                    // The boolean is added under the condition key, shared with the mixed-paper
                    // punch form.
                    this._foldingHolePunchConditionAlternative.Add(i_foldingHolePunchCondition, isAvailable);
                };
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }

        /// <summary>
        /// The same Z-fold test as the punch version, but with staple settings. It requires both
        /// the staple position item and a paper that allows stapling. IsEcoStaple chooses which
        /// staple item is switched on with 1. The staple position is written after that, and the
        /// Z-fold write comes last.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheZFoldAvailableWithStaple(CDtFoldingStaplePosCondition i_foldingStaplePosCondition)
        {
            try
            {
                Action action = () =>
                {
                    bool isAvailable = false;

                    var isStaplePos = this._availableItemList.ContainsKey(IwItemID._PF_STAPLE_POS);
                    var isStaple = this.IsAvailableDeviceCapability(DtDeviceCapability.Staple, i_foldingStaplePosCondition.PaperSize);

                    if (isStaplePos && isStaple)
                    {
                        var customDm = new CDtDevModeManager(this._ccdSdkWrapper, this._availableItemList);

                        this._ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.CiwcsetPrnOrient, this._copyDevMode, (uint)DtDmPaperOrient.Landscape);
                        customDm.SetPaperSize(i_foldingStaplePosCondition.PaperSize, this._copyDevMode, this._printerSettings.PrinterName);
                        CDtDevModeManager.SetOrientation(i_foldingStaplePosCondition.PaperOrient, this._copyDevMode, this._printerSettings.PrinterName);
                        customDm.SetBindDirect(i_foldingStaplePosCondition.BindingLocation, this._copyDevMode, this._printerSettings.PrinterName);

                        // 通常のホチキスかエコホチキスか
                        if (i_foldingStaplePosCondition.IsEcoStaple)
                        {
                            customDm.SetCcdSdkItem(IwItemID.CiwcsetEcoStapleMode, this._copyDevMode, Convert.ToUInt32(1));
                        }
                        else
                        {
                            customDm.SetCcdSdkItem(IwItemID.Staple, this._copyDevMode, Convert.ToUInt32(1));
                        }

                        // The staple position is written only after a staple mode is on, so the
                        // position is set against an active staple setting.
                        customDm.SetCcdSdkItem(IwItemID._PF_STAPLE_POS, this._copyDevMode, i_foldingStaplePosCondition.StaplePos);

                        // 折りの設定が必要な複合機の場合
                        var isFoldingAvailable = this._availableItemList.ContainsKey(IwItemID.CiwcsetFolding);
                        if (isFoldingAvailable)
                        {
                            try
                            {
                                customDm.SetCcdSdkItem(IwItemID.CiwcsetFolding, this._copyDevMode, (uint)DtFoldType.ZFold);
                                isAvailable = true;
                            }
                            catch (CIwAPIException)
                            {
                                // Zfold開始条件のWランチファン搭載機への対応
                                isAvailable = false;
                            }
                        }
                    }
                    // The result is added under the condition key, shared with the mixed-paper
                    // staple form.
                    this._foldingStaplePosConditionAlternative.Add(i_foldingStaplePosCondition, isAvailable);
                };
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }
        /// <summary>
        /// Mixed-paper form of the staple Z-fold test. Stapling must be allowed on both
        /// i_smallPaperID and i_largePaperID, and the second is checked only when the first passes.
        /// The small paper is written to _copyDevMode. i_largePaperID is used only in the
        /// capability check.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheZFoldAvailableWithStapleForMixedPaper(CDtFoldingStaplePosCondition i_foldingStaplePosCondition, int i_smallPaperID, int i_largePaperID)
        {
            try
            {
                Action action = () =>
                {
                    bool isAvailable = false;

                    var isStaplePos = this._availableItemList.ContainsKey(IwItemID._PF_STAPLE_POS);
                    var isStaple = this.IsAvailableDeviceCapability(DtDeviceCapability.Staple, i_smallPaperID);

                    // Short-circuit: the large paper is checked only when the small one allows
                    // stapling, so isStaple is true only when both do.
                    if (isStaple)
                    {
                        isStaple = this.IsAvailableDeviceCapability(DtDeviceCapability.Staple, i_largePaperID);
                    }

                    if (isStaplePos && isStaple)
                    {
                        var customDm = new CDtDevModeManager(this._ccdSdkWrapper, this._availableItemList);

                        // 小サイズ用紙の設定
                        this._ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.CiwcsetPrnOrient, this._copyDevMode, (uint)DtDmPaperOrient.Landscape);
                        // In place of the SetBindDirect call of the single-paper form,
                        // setMixedPaperRelatedSetting then receives the condition's PaperSize,
                        // orientation and binding location after the small paper and orientation
                        // are written.
                        customDm.SetPaperSize(i_smallPaperID, this._copyDevMode, this._printerSettings.PrinterName);
                        CDtDevModeManager.SetOrientation(i_foldingStaplePosCondition.PaperOrient, this._copyDevMode, this._printerSettings.PrinterName);

                        // 大サイズ用紙に合わせた特殊設定
                        this.setMixedPaperRelatedSetting(customDm, i_foldingStaplePosCondition.PaperSize, i_foldingStaplePosCondition.PaperOrient, i_foldingStaplePosCondition.BindingLocation);

                        // 通常のホチキスかエコホチキスか
                        if (i_foldingStaplePosCondition.IsEcoStaple)
                        {
                            customDm.SetCcdSdkItem(IwItemID.CiwcsetEcoStapleMode, this._copyDevMode, Convert.ToUInt32(1));
                        }
                        else
                        {
                            customDm.SetCcdSdkItem(IwItemID.Staple, this._copyDevMode, Convert.ToUInt32(1));
                        }

                        customDm.SetCcdSdkItem(IwItemID._PF_STAPLE_POS, this._copyDevMode, i_foldingStaplePosCondition.StaplePos);

                        // 折りの設定が必要な複合機の場合
                        var isFoldingAvailable = this._availableItemList.ContainsKey(IwItemID.CiwcsetFolding);
                        if (isFoldingAvailable)
                        {
                            try
                            {
                                customDm.SetCcdSdkItem(IwItemID.CiwcsetFolding, this._copyDevMode, (uint)DtFoldType.ZFold);
                                isAvailable = true;
                            }
                            catch (CIwAPIException)
                            {
                                // A rejected Z-fold write gives false, and the staple settings
                                // written above stay on _copyDevMode.
                                isAvailable = false;
                            }
                        }
                    }

                    this._foldingStaplePosConditionAlternative.Add(i_foldingStaplePosCondition, isAvailable);
                };
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }
        /// <summary>
        /// Mixed-paper form of the punch Z-fold test. Hole punching must be allowed on both paper
        /// ids, with the small paper checked first, and only this paper capability gates the probe.
        /// The small paper is written, setMixedPaperRelatedSetting gets the condition's PaperSize,
        /// orientation and binding location, and the hole count and Z-fold follow.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheZFoldAvailableWithPunchForMixedPaper(CDtFoldingHolePunchCondition i_foldingHolePunchCondition, int i_smallPaperID, int i_largePaperID)
        {
            try
            {
                Action action = () =>
                {
                    var isAvailable = false;

                    // The large paper is checked only when the small paper allows punching, so
                    // isHolePunch ends true only when both allow it.
                    var isHolePunch = this.IsAvailableDeviceCapability(DtDeviceCapability.HolePunch, i_smallPaperID);
                    if (isHolePunch)
                    {
                        isHolePunch = this.IsAvailableDeviceCapability(DtDeviceCapability.HolePunch, i_largePaperID);
                    }

                    if (isHolePunch)
                    {
                        var customDm = new CDtDevModeManager(this._ccdSdkWrapper, this._availableItemList);

                        // 小サイズ用紙の設定
                        this._ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.CiwcsetPrnOrient, this._copyDevMode, (uint)DtDmPaperOrient.Landscape);
                        customDm.SetPaperSize(i_smallPaperID, this._copyDevMode, this._printerSettings.PrinterName);
                        CDtDevModeManager.SetOrientation(i_foldingHolePunchCondition.PaperOrient, this._copyDevMode, this._printerSettings.PrinterName);

                        // 大サイズ用紙に合わせた特殊設定
                        this.setMixedPaperRelatedSetting(customDm, i_foldingHolePunchCondition.PaperSize, i_foldingHolePunchCondition.PaperOrient, i_foldingHolePunchCondition.BindingLocation);

                        // 穴数の設定
                        customDm.SetCcdSdkItem(IwItemID._PF_PUNCH, this._copyDevMode, i_foldingHolePunchCondition.HolePunch);

                        // 折りの設定が必要な複合機の場合
                        var isFoldingAvailable = this._availableItemList.ContainsKey(IwItemID.CiwcsetFolding);
                        if (isFoldingAvailable)
                        {
                            try
                            {
                                customDm.SetCcdSdkItem(IwItemID.CiwcsetFolding, this._copyDevMode, (uint)DtFoldType.ZFold);
                                isAvailable = true;
                            }
                            catch (CIwAPIException)
                            {
                                isAvailable = false;
                            }
                        }
                    }

                    // The result shares _foldingHolePunchConditionAlternative with
                    // CacheZFoldAvailableWithPunch and is stored under the condition, not under
                    // the two paper ids.
                    this._foldingHolePunchConditionAlternative.Add(i_foldingHolePunchCondition, isAvailable);
                };
                this.m_dataAccessor.WriteAccess(action);
            }
            finally
            {
            }
        }

        #endregion
    }
}
