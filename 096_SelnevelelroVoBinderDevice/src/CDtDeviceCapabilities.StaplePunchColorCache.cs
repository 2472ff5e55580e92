/*
 * Probes the printer driver's device mode to decide which finishing and color options can be used
 * under given conditions, and stores each answer in per-condition caches. Each method runs its
 * work inside m_dataAccessor.WriteAccess. Most methods build a CDtDevModeManager over
 * _ccdSdkWrapper and _availableItemList, then write trial settings into _copyDevMode in a fixed
 * order: layout, paper size, orientation, binding or mixed-paper settings, and last the option
 * under test. An option counts as available when the capability checks pass and the trial write
 * raises no CIwAPIException; list caches are filled by asking the SDK for the count of a setting
 * and then enumerating its items. CacheHolePunchString and CacheColorModeAlternative read _devMode
 * instead, and CacheHolePunchAlternative keeps only values already named in _holePunchString, so
 * CacheHolePunchString has to run before it.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.PrinterCacheManager;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    internal partial class CDtDeviceCapabilities : IDisposable, ISerializable
    {
        #region public functions

        /// <param name="i_smallPaperID">is_smallPaperIDは、スモール側の用紙の用紙サイズ設定値</param>
        /// <param name="i_largePaperID">is_largePaperIDは、ラージ側の用紙の用紙サイズ設定値</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CachePunchAvailableWithZFoldForMixedPaper(CDtFoldingHolePunchCondition i_foldingHolePunchCondition, int i_smallPaperID, int i_largePaperID)
        {
             try
             {
                 // All reads and writes of _copyDevMode and of the cache happen inside the
                 // delegate given to WriteAccess. The answer is added to
                 // _foldingHolePunchConditionAlternative on every path that does not throw, and it
                 // is false unless each step below succeeds.
                 m_dataAccessor.WriteAccess(() =>
                 {
                     // Starts as false, so a missing delivery item, a failed capability check or a
                     // rejected punch value all still leave a cached false entry.
                     var available = false;

                     // The presence of _PF_EMS_MPAPER_DELIVPOS in _availableItemList gates the
                     // whole probe. When it is absent, nothing is written to _copyDevMode and
                     // false is cached.
                     var IsMixedPaper = _availableItemList.ContainsKey(IwItemID._PF_EMS_MPAPER_DELIVPOS);
                     if (IsMixedPaper)
                     {
                         // A new manager is made on each call, but it wraps the same SDK wrapper
                         // and item list, and every setting it makes lands on the shared
                         // _copyDevMode. That device mode is not restored afterwards, so values
                         // from earlier probes stay in place unless a later probe overwrites them.
                         var dataManager = new CDtDevModeManager(_ccdSdkWrapper, _availableItemList);

                         // Layout is forced to 1 before any other item, as in every probe here.
                         // The paper, orientation and finishing values that follow are then
                         // applied on top of the same base layout. This call goes straight to the
                         // wrapper and has no guard, so a CIwAPIException here stops the delegate
                         // before the cache Add is reached.
                         _ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID._PF_LAYOUT, _copyDevMode, 1);

                         // The device mode gets the small-side paper ID, not the condition's
                         // PaperSize; the condition's PaperSize goes to
                         // setMixedPaperRelatedSetting instead.
                         dataManager.SetPaperSize(i_smallPaperID, _copyDevMode, _printerSettings.PrinterName);
                         CDtDevModeManager.SetOrientation(i_foldingHolePunchCondition.PaperOrient, _copyDevMode,_printerSettings.PrinterName);
                         
                         // The mixed-paper settings use the condition's size, orientation and
                         // binding location, and they are applied before mixed-paper delivery is
                         // switched on.
                         setMixedPaperRelatedSetting(dataManager, 
                                                     i_foldingHolePunchCondition.PaperSize, 
                                                     i_foldingHolePunchCondition.PaperOrient,
                                                     i_foldingHolePunchCondition.BindingLocation);
                         // Mixed-paper delivery is switched on only after paper, orientation and
                         // mixed-paper settings are in place. Unlike in
                         // CacheZFoldAvailableWithMixedPaper, a rejection here is not caught, so
                         // nothing is cached for this condition.
                         dataManager.SetCcdSdkItem(IwItemID._PF_EMS_MPAPER_DELIVPOS, _copyDevMode, 1);

                         // Both paper sizes must support hole punching. The large side is checked
                         // only if the small side passed: for example, if the small side passes
                         // and the large side fails, the result is false and _PF_PUNCH is never
                         // attempted.
                         var isFoldingpunch = IsAvailableDeviceCapability(DtDeviceCapability.HolePunch, i_smallPaperID);

                         if (isFoldingpunch)
                         {
                             isFoldingpunch = IsAvailableDeviceCapability(DtDeviceCapability.HolePunch, i_largePaperID);
                         }

                         if (isFoldingpunch)
                         {
                             try
                             {
                                 // This write is the final test. The condition's HolePunch value
                                 // is written to _copyDevMode, and only a successful write marks
                                 // the combination available.
                                 dataManager.SetCcdSdkItem(IwItemID._PF_PUNCH, _copyDevMode, i_foldingHolePunchCondition.HolePunch);
                                 available = true;
                             }
                             catch (CIwAPIException)
                             {
                                 // A rejected punch value is recorded as unavailable and does not
                                 // propagate.
                                 available = false;
                                 
                             }
                         }
                     }

                     // The condition object is the key and the bool is the answer read back later
                     // from _foldingHolePunchConditionAlternative.
                     _foldingHolePunchConditionAlternative.Add(i_foldingHolePunchCondition, available);
                 });
             }
            finally
             {
                 
             }
        }

       /// <param name="i_smallPaperID">is_smallPaperIDは、スモール側の用紙の用紙サイズ設定値</param>
       /// <param name="i_largePaperID">is_largePaperIDは、ラージ側の用紙の用紙サイズ設定値</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheStapleAvailableWithZFoldForMixedPaper(CDtFoldingStaplePosCondition i_foldingStaplePosCondition, int i_smallPaperID, int i_largePaperID)
        {
             try
             {
                 // Uses the same probe sequence as the punch variant above. The answer goes to
                 // _foldingStaplePosConditionAlternative, and the final test writes a staple mode
                 // and a staple position.
                 m_dataAccessor.WriteAccess(() =>
                 {
                     var available = false;

                     // Without the _PF_EMS_MPAPER_DELIVPOS item, no trial settings are written and
                     // false is cached.
                     var IsMixedPaper = _availableItemList.ContainsKey(IwItemID._PF_EMS_MPAPER_DELIVPOS);
                     if (IsMixedPaper)
                     {
                         var dataManager = new CDtDevModeManager(_ccdSdkWrapper, _availableItemList);

                         _ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID._PF_LAYOUT, _copyDevMode, 1);

                         // As in the punch variant, the device mode takes the small-side paper ID
                         // while setMixedPaperRelatedSetting receives the condition's PaperSize.
                         dataManager.SetPaperSize(i_smallPaperID, _copyDevMode, _printerSettings.PrinterName);
                         CDtDevModeManager.SetOrientation(i_foldingStaplePosCondition.PaperOrient, _copyDevMode, _printerSettings.PrinterName);

                         setMixedPaperRelatedSetting(dataManager, 
                                                     i_foldingStaplePosCondition.PaperSize, 
                                                     i_foldingStaplePosCondition.PaperOrient,
                                                     i_foldingStaplePosCondition.BindingLocation);
                         // This delivery write has no guard, so a rejection aborts the call before
                         // anything is cached.
                         dataManager.SetCcdSdkItem(IwItemID._PF_EMS_MPAPER_DELIVPOS , _copyDevMode, 1);
                         
                         // Checks whether the driver exposes a staple position item at all.
                         // Without it, the staple branch below is skipped and false is cached even
                         // when both capability checks pass.
                         var isStaple = _availableItemList.ContainsKey(IwItemID._PF_STAPLE_POS);

                         // EcoStaple conditions are checked against the EcoStaple capability and
                         // all others against Staple. The same capability is then used for both
                         // paper sizes.
                         var typeOfDeviceCapability =
                             (DtDeviceCapability)(i_foldingStaplePosCondition.IsEcoStaple
                                                      ? DtDeviceCapability.EcoStaple
                                                      : DtDeviceCapability.Staple);
                         // The small paper is checked first and the large paper only on success,
                         // so both must allow the chosen kind of stapling.
                         var isAvaible = IsAvailableDeviceCapability(typeOfDeviceCapability, i_smallPaperID);

                         if (isAvaible)
                         {
                             isAvaible = IsAvailableDeviceCapability(typeOfDeviceCapability, i_largePaperID);
                         }

                         if (isStaple && isAvaible)
                         {
                             try
                             {
                                 // An eco staple is enabled through _PF_DEVICE_FINISHINGTYPE and a
                                 // normal one through the Staple item. Either write comes before
                                 // _PF_STAPLE_POS, so the position is written after stapling is
                                 // turned on.
                                 if (i_foldingStaplePosCondition.IsEcoStaple)
                                 {
                                     dataManager.SetCcdSdkItem(IwItemID._PF_DEVICE_FINISHINGTYPE, _copyDevMode, 1);
                                 }
                                 else
                                 {
                                     dataManager.SetCcdSdkItem(IwItemID.Staple, _copyDevMode, 1);
                                 }

                                 // The requested position is the actual test. If the driver
                                 // rejects it, or rejects the stapling write before it, the catch
                                 // below records false.
                                 dataManager.SetCcdSdkItem(IwItemID._PF_STAPLE_POS, _copyDevMode, i_foldingStaplePosCondition.StaplePos);
                                 available = true;
                             }
                             catch (CIwAPIException)
                             {
                                 available = false;
                                 
                             }
                         }
                     }

                     // Cached against the condition on every non-throwing path, true only when the
                     // position write succeeded.
                     _foldingStaplePosConditionAlternative.Add(i_foldingStaplePosCondition, available);
                 });
             }
             finally
             {
             }
        }

        /// <summary>
        /// Single-paper counterpart of CachePunchAvailableWithZFoldForMixedPaper. The condition's
        /// own PaperSize serves both the device mode and the capability check, and binding comes
        /// from SetBindDirect rather than from setMixedPaperRelatedSetting.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CachePunchAvailableWithZFold(CDtFoldingHolePunchCondition i_foldingHolePunchCondition)
        {
             try
             {
                 m_dataAccessor.WriteAccess(() =>
                 {
                     var available = false;

                     // As in the mixed-paper variants, the probe runs only when
                     // _PF_EMS_MPAPER_DELIVPOS is an available item.
                     var IsMixedPaper = _availableItemList.ContainsKey(IwItemID._PF_EMS_MPAPER_DELIVPOS);
                     if (IsMixedPaper)
                     {
                         var dataManager = new CDtDevModeManager(_ccdSdkWrapper, _availableItemList);

                         _ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID._PF_LAYOUT, _copyDevMode, 1);

                         dataManager.SetPaperSize(i_foldingHolePunchCondition.PaperSize, _copyDevMode, _printerSettings.PrinterName);
                         CDtDevModeManager.SetOrientation(i_foldingHolePunchCondition.PaperOrient, _copyDevMode, _printerSettings.PrinterName);
                         // The binding location is passed to SetBindDirect as it is, with none of
                         // the attribute-to-item conversion used in CacheHolePunchAlternative.
                         dataManager.SetBindDirect(i_foldingHolePunchCondition.BindingLocation, _copyDevMode, _printerSettings.PrinterName);
                         // The delivery item is set to 1 last among the base settings. It has no
                         // guard, so a rejection aborts the call before anything is cached.
                         dataManager.SetCcdSdkItem(IwItemID._PF_EMS_MPAPER_DELIVPOS, _copyDevMode, 1);
                         
                         // With only one paper size, a single capability test decides whether the
                         // punch value is tried.
                         var holepunchAvailable = IsAvailableDeviceCapability(DtDeviceCapability.HolePunch, i_foldingHolePunchCondition.PaperSize);

                         if (holepunchAvailable)
                         {
                             try
                             {
                                 // Success of this write is the whole availability answer for the
                                 // condition.
                                 dataManager.SetCcdSdkItem(IwItemID._PF_PUNCH, _copyDevMode, i_foldingHolePunchCondition.HolePunch);
                                 available = true;
                             }
                             catch (CIwAPIException)
                             {
                                 // A rejected punch value is cached as false and not rethrown.
                                 available = false;
                             }
                         }
                     }

                     _foldingHolePunchConditionAlternative.Add(i_foldingHolePunchCondition, available);
                 });
             }
             finally
             {
             }
        }

       /// <summary>
       /// Single-paper counterpart of CacheStapleAvailableWithZFoldForMixedPaper, storing its
       /// answer in _foldingStaplePosConditionAlternative.
       /// </summary>
       [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
       public void CacheStapleAvailableWithZFold(CDtFoldingStaplePosCondition i_foldingStaplePosCondition)
       {
             try
             {
                 m_dataAccessor.WriteAccess(() =>
                 {
                     var available = false;

                     // The probe runs only when the _PF_EMS_MPAPER_DELIVPOS item is present;
                     // otherwise false is cached with no writes to _copyDevMode.
                     var IsMixedPaper = _availableItemList.ContainsKey(IwItemID._PF_EMS_MPAPER_DELIVPOS);
                     if (IsMixedPaper)
                     {
                         var dataManager = new CDtDevModeManager(_ccdSdkWrapper, _availableItemList);

                         _ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID._PF_LAYOUT, _copyDevMode, 1);

                         dataManager.SetPaperSize(i_foldingStaplePosCondition.PaperSize, _copyDevMode, _printerSettings.PrinterName);
                         CDtDevModeManager.SetOrientation(i_foldingStaplePosCondition.PaperOrient, _copyDevMode, _printerSettings.PrinterName);
                         // Binding is set directly from the condition, after paper and orientation
                         // and before delivery, matching the order of the punch probe.
                         dataManager.SetBindDirect(i_foldingStaplePosCondition.BindingLocation, _copyDevMode, _printerSettings.PrinterName);
                         dataManager.SetCcdSdkItem(IwItemID._PF_EMS_MPAPER_DELIVPOS, _copyDevMode, 1);
                         
                         // Without a _PF_STAPLE_POS item there is nothing to test, and the result
                         // stays false.
                         var isStaple = _availableItemList.ContainsKey(IwItemID._PF_STAPLE_POS);

                         var typeOfDeviceCapability =
                             (DtDeviceCapability)(i_foldingStaplePosCondition.IsEcoStaple
                                                      ? DtDeviceCapability.EcoStaple
                                                      : DtDeviceCapability.Staple);
                         // One capability check on the condition's PaperSize, for EcoStaple or
                         // Staple depending on the condition.
                         var isAvaible = IsAvailableDeviceCapability(typeOfDeviceCapability, i_foldingStaplePosCondition.PaperSize);

                         if (isStaple && isAvaible)
                         {
                             try
                             {
                                 // Stapling is enabled first, eco through _PF_DEVICE_FINISHINGTYPE
                                 // and normal through Staple, so the position below is written
                                 // with stapling on.
                                 if (i_foldingStaplePosCondition.IsEcoStaple)
                                 {
                                     dataManager.SetCcdSdkItem(IwItemID._PF_DEVICE_FINISHINGTYPE, _copyDevMode, 1);
                                 }
                                 else
                                 {
                                     dataManager.SetCcdSdkItem(IwItemID.Staple, _copyDevMode, 1);
                                 }

                                 // Only an accepted position marks the combination available; any
                                 // CIwAPIException in this block yields false.
                                 dataManager.SetCcdSdkItem(IwItemID._PF_STAPLE_POS, _copyDevMode, i_foldingStaplePosCondition.StaplePos);
                                 available = true;
                             }
                             catch (CIwAPIException)
                             {
                                 available = false;
                             }
                         }
                     }

                     _foldingStaplePosConditionAlternative.Add(i_foldingStaplePosCondition, available);
                 });
             }
             finally
             {
             }
       }

        /// <param name="i_smallPaper">Z折り2面の時指定するため、値域は大とスモールが逆(印刷対象の大きい用紙ではなくドキュメントの小さい方を指定のこと)</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheZFoldAvailableWithMixedPaper(CDtZFoldMixedPaperCondition i_zFoldingMixedPaperCondition, int i_smallPaper)
        {
            try
            {
                // There is no item-presence gate here, so the probe itself decides. The result
                // goes to _zFoldMixedPaperConditionAlternative.
                m_dataAccessor.WriteAccess(() =>
                                           {
                                               var available = false;

                                               CDtDevModeManager dataManager = new CDtDevModeManager(_ccdSdkWrapper, _availableItemList);
                                               _ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID._PF_LAYOUT, _copyDevMode, 1);

                                               // i_smallPaper sets the device-mode paper size,
                                               // while the condition's PaperSize is what
                                               // setMixedPaperRelatedSetting receives.
                                               dataManager.SetPaperSize(i_smallPaper, _copyDevMode, _printerSettings.PrinterName);
                                               CDtDevModeManager.SetOrientation(i_zFoldingMixedPaperCondition.PaperOrient, _copyDevMode, _printerSettings.PrinterName);
                                               
                                               // This call sits outside the try, so an exception
                                               // from it escapes and nothing is cached for this
                                               // condition.
                                               setMixedPaperRelatedSetting(dataManager, 
                                                                           i_zFoldingMixedPaperCondition.PaperSize,
                                                                           i_zFoldingMixedPaperCondition.PaperOrient,
                                                                           i_zFoldingMixedPaperCondition.BindingLocation);

                                               // Availability is simply whether the driver accepts
                                               // turning on _PF_EMS_MPAPER_DELIVPOS on top of the
                                               // paper, orientation and mixed-paper settings just
                                               // written.
                                               try
                                               {
                                                   dataManager.SetCcdSdkItem(IwItemID._PF_EMS_MPAPER_DELIVPOS, _copyDevMode, 1);
                                                   available = true;
                                               }
                                               catch (CIwAPIException)
                                               {
                                                   available = false;
                                               }
                                               
                                               // Cached as true only when the delivery write was
                                               // accepted.
                                               _zFoldMixedPaperConditionAlternative.Add(i_zFoldingMixedPaperCondition, available);
                                           });
            }
            finally
            {
            }
        }

     

        /// <summary>
        /// Caches the staple position alternative.
        /// </summary>
        /// <param name="i_staplePositionCondition">The i_staple position condition.</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheStaplePositionAlternative(CDtStaplePositionCondition i_staplePositionCondition)
        {
            try
            {
                m_dataAccessor.WriteAccess(() =>
                                           {
                                               // Stays empty when stapling cannot be used, so an
                                               // empty list in the cache means there is no
                                               // selectable position for this condition.
                                               var alternatives = new List<uint>();

                                               var isStaplePos = _availableItemList.ContainsKey(IwItemID._PF_STAPLE_POS);

                                               // The negated test picks Staple for normal
                                               // conditions and EcoStaple for eco ones, the same
                                               // choice made by the ZFold probes.
                                               var typeOfDeviceCapability =
                                                   (DtDeviceCapability) (!(i_staplePositionCondition.IsEcoStaple)
                                                                             ? DtDeviceCapability.Staple
                                                                             : DtDeviceCapability.EcoStaple);
                                               var isStaple = IsAvailableDeviceCapability(typeOfDeviceCapability,
                                                                                          i_staplePositionCondition
                                                                                              .PaperSize);
                                               // Both the _PF_STAPLE_POS item and the capability
                                               // for the condition's PaperSize are required before
                                               // _copyDevMode is touched.
                                               if (isStaplePos && isStaple)
                                               {
                                                   var dataManager = new CDtDevModeManager(_ccdSdkWrapper, _availableItemList);

                                                   _ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID._PF_LAYOUT, _copyDevMode, 1);

                                                   dataManager.SetPaperSize(i_staplePositionCondition.PaperSize,
                                                                            _copyDevMode, _printerSettings.PrinterName);

                                                   CDtDevModeManager.SetOrientation(i_staplePositionCondition.PaperOrient,
                                                                              _copyDevMode, _printerSettings.PrinterName);

                                                   // The MixedPaper capability is checked without a
                                                   // paper size. When it is present, _PF_DELIVPOS is
                                                   // set to 0 before binding and stapling; a rejection
                                                   // of that value is ignored and the probe continues.
                                                   var isMixedPaper =
                                                       IsAvailableDeviceCapability(DtDeviceCapability.MixedPaper);

                                                   if (isMixedPaper)
                                                   {
                                                       try
                                                       {
                                                           dataManager.SetCcdSdkItem(IwItemID._PF_DELIVPOS, _copyDevMode,
                                                                                     0);
                                                       }
                                                       catch (CIwAPIException)
                                                       {
                                                       }
                                                   }


                                                   dataManager.SetBindDirect(i_staplePositionCondition.BindingLocation,
                                                                             _copyDevMode, _printerSettings.PrinterName);

                                                   // Hole punch support is read here, but the punch
                                                   // value is only written after stapling has been
                                                   // switched on.
                                                   bool isHolePunch =
                                                       IsAvailableDeviceCapability(DtDeviceCapability.HolePunch,
                                                                                   i_staplePositionCondition.PaperSize);

                                                   // This write has no guard. If the driver rejects
                                                   // enabling staple or eco staple, the exception
                                                   // leaves the delegate and no list is cached.
                                                   if (!i_staplePositionCondition.IsEcoStaple)
                                                   {
                                                       dataManager.SetCcdSdkItem(IwItemID.Staple, _copyDevMode, 1);
                                                   }
                                                   else
                                                   {
                                                       dataManager.SetCcdSdkItem(IwItemID._PF_DEVICE_FINISHINGTYPE,
                                                                                 _copyDevMode, 1);
                                                   }

                                                   // A punch is applied only when it is supported and
                                                   // the condition actually asks for one; a None
                                                   // condition skips it. A rejected punch value is
                                                   // ignored, and the position list is still read.
                                                   if (isHolePunch &&
                                                       i_staplePositionCondition.HolePunch !=
                                                       (uint) eHolePunchSetting.None)
                                                   {
                                                       try
                                                       {
                                                           dataManager.SetCcdSdkItem(IwItemID._PF_PUNCH, _copyDevMode,
                                                                                     Convert.ToUInt32(
                                                                                         i_staplePositionCondition
                                                                                             .HolePunch));
                                                       }
                                                       catch (CIwAPIException)
                                                       {
                                                       }
                                                   }

                                                   {
                                                       // The positions are read in two SDK steps. GetCount
                                                       // reports how many values _PF_STAPLE_POS allows in
                                                       // the current _copyDevMode, then EnumItems fills a
                                                       // pre-allocated array of that length. Neither call
                                                       // has a guard here.
                                                       uint size = 0;
                                                       CIwCCD_UInt32[] items = null;

                                                       _ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID._PF_STAPLE_POS, _copyDevMode,
                                                                                                   ref size);
                                                       // A count of 0 skips enumeration and leaves the list
                                                       // empty.
                                                       if (size != 0)
                                                       {
                                                           items = new CIwCCD_UInt32[size];

                                                           // Each slot gets its own new CIwCCD_UInt32 before
                                                           // EnumItems is called with the array.
                                                           for (var i = 0; i < items.Length; i++)
                                                           {
                                                               items[i] = new CIwCCD_UInt32();
                                                           }

                                                           _ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID._PF_STAPLE_POS, _copyDevMode, items);

                                                           // Values are copied in the order the driver returned
                                                           // them, with no filtering.
                                                           for (var i = 0; i < items.Length; i++)
                                                           {
                                                               alternatives.Add(items[i].Value);
                                                           }
                                                       }
                                                   }
                                               }

                                               // The list, possibly empty, is stored against the
                                               // condition.
                                               _staplePositionAlternative.Add(i_staplePositionCondition, alternatives);
                                           });
            }
            finally
            {
            }
        }

        /// <summary>
        /// Caches the hole punch alternative.
        /// </summary>
        /// <param name="i_holePunchCondition">The i_hole punch condition.</param>
        /// <param name="i_smallPaper">is_smallPaperは、スモール側の用紙の用紙サイズ設定値</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheHolePunchAlternative(CDtHolePunchCondition i_holePunchCondition, int i_smallPaper)
        {
            try
            {
                m_dataAccessor.WriteAccess(() =>
                                           {
                                               // Ends up empty if the small paper cannot be
                                               // punched, holds only None if the driver reports no
                                               // punch values, and otherwise holds only reported
                                               // values that have a name in _holePunchString.
                                               var alternatives = new List<uint>();

                                               // Unlike the other probes, support is judged by the
                                               // small-side paper ID alone.
                                               var isHolePunch = IsAvailableDeviceCapability(DtDeviceCapability.HolePunch,
                                                                                             i_smallPaper);

                                               if (isHolePunch)
                                               {
                                                   CDtDevModeManager dataManager = new CDtDevModeManager(_ccdSdkWrapper, _availableItemList);

                                                   _ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID._PF_LAYOUT, _copyDevMode, 1);

                                                   // The device mode uses i_smallPaper, and the
                                                   // condition's PaperSize only feeds the mixed-paper
                                                   // settings and the staple check.
                                                   dataManager.SetPaperSize(i_smallPaper, _copyDevMode, _printerSettings.PrinterName);

                                                   CDtDevModeManager.SetOrientation(i_holePunchCondition.PaperOrient, _copyDevMode, _printerSettings.PrinterName);

                                                   var isMixedPaper =
                                                       IsAvailableDeviceCapability(
                                                                                   DtDeviceCapability.MixedPaper);

                                                   if (isMixedPaper)
                                                   {
                                                       // MixedPaper == 1 applies the condition's
                                                       // mixed-paper settings. Any other value resets
                                                       // _PF_DELIVPOS to 0 and ignores a rejection.
                                                       if (i_holePunchCondition.MixedPaper == 1)
                                                       {
                                                           setMixedPaperRelatedSetting(dataManager,
                                                                                       i_holePunchCondition.PaperSize,
                                                                                       i_holePunchCondition.PaperOrient,
                                                                                       i_holePunchCondition.BindingLocation);
                                                       }
                                                       else
                                                       {
                                                           try
                                                           {
                                                               dataManager.SetCcdSdkItem(IwItemID._PF_DELIVPOS,
                                                                                         _copyDevMode, 0);
                                                           }
                                                           catch (CIwAPIException)
                                                           {
                                                           }
                                                       }
                                                   }

                                                   // Binding is set directly only for MixedPaper == 0.
                                                   // The attribute value is first parsed as an int with
                                                   // the invariant culture, then converted to an item
                                                   // value together with the orientation. A value such
                                                   // as 2 reaches neither binding step, so no binding
                                                   // is written.
                                                   if (i_holePunchCondition.MixedPaper == 0)
                                                   {
                                                       var bindDirect = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(
                                                           Convert.ToInt32(i_holePunchCondition.BindingLocation,
                                                                           CultureInfo.InvariantCulture),
                                                           i_holePunchCondition.PaperOrient);
                                                       dataManager.SetBindDirect(bindDirect, _copyDevMode, _printerSettings.PrinterName);
                                                   }

                                                   // Stapling is checked against the condition's
                                                   // PaperSize, not against the small paper used for
                                                   // the punch check.
                                                   var isStaple = IsAvailableDeviceCapability(DtDeviceCapability.Staple,
                                                                                              i_holePunchCondition.
                                                                                                  PaperSize);

                                                   if (isStaple)
                                                   {
                                                       // The condition carries both the item ID to set and
                                                       // its value. This write has no guard, so a rejection
                                                       // aborts the call with nothing cached.
                                                       dataManager.SetCcdSdkItem((IwItemID)i_holePunchCondition.Staple, _copyDevMode,
                                                                      i_holePunchCondition.StapleValue);

                                                       // isStapleSet decides from that item and value
                                                       // whether a staple position should follow. Only then
                                                       // is a position written, and a rejected position is
                                                       // ignored.
                                                       if (isStapleSet((IwItemID)i_holePunchCondition.Staple, i_holePunchCondition.StapleValue))
                                                       {
                                                           try
                                                           {
                                                               dataManager.SetCcdSdkItem(IwItemID._PF_STAPLE_POS,
                                                                                         _copyDevMode,
                                                                                         Convert.ToUInt32(
                                                                                             i_holePunchCondition.
                                                                                                 StaplePosition));
                                                           }
                                                           catch (CIwAPIException)
                                                           {
                                                           }
                                                       }
                                                   }

                                                   uint size = 0;
                                                   CIwCCD_UInt32[] items = null;

                                                   // Here a failing GetCount is turned into a count of
                                                   // 0, which leads to the None fallback below rather
                                                   // than to an error.
                                                   try
                                                   {
                                                       _ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID._PF_PUNCH, _copyDevMode,
                                                                                                   ref size);
                                                   }
                                                   catch (CIwAPIException)
                                                   {
                                                       size = 0;
                                                   }

                                                   if (size != 0)
                                                   {
                                                       items = new CIwCCD_UInt32[size];

                                                       for (var i = 0; i < items.Length; i++)
                                                       {
                                                           items[i] = new CIwCCD_UInt32();
                                                       }

                                                       // Enumeration itself has no guard, so a failure
                                                       // after a nonzero count aborts the call.
                                                       _ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID._PF_PUNCH, _copyDevMode, items);

                                                       for (uint i = 0; i < items.Length; i++)
                                                       {
                                                           // Values with no entry in _holePunchString are
                                                           // dropped. For example, if the driver reports 3
                                                           // values and only two have names, the cached list
                                                           // holds those two; if none have names, the list is
                                                           // empty and does not fall back to None.
                                                           if (_holePunchString.ContainsKey(items[i].Value))
                                                           {
                                                               alternatives.Add(items[i].Value);
                                                           }
                                                           else
                                                           {
                                                               continue;
                                                           }
                                                       }
                                                   }
                                                   else
                                                   {
                                                        // When no punch values are reported, the list falls
                                                        // back to None alone.
                                                        alternatives.Add((uint)eHolePunchSetting.None);
                                                   }
                                               }

                                               // Stored against the condition whether the list is
                                               // empty, None only, or filtered values.
                                               _holePunchAlternative.Add(i_holePunchCondition, alternatives);
                                           });
            }
            finally
            {
            }
        }

        /// <summary>
        /// Caches the hole punch string.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheHolePunchString()
        {
            try
            {
                m_dataAccessor.WriteAccess(() =>
                                           {
                                               // Names are collected only when the driver exposes
                                               // the _PF_PUNCH item; otherwise _holePunchString is
                                               // left unchanged.
                                               var isHolePunchID = _availableItemList.ContainsKey(IwItemID._PF_PUNCH);

                                               if (isHolePunchID)
                                               {
                                                   var isHolePunchStringID =
                                                       _availableItemList.ContainsKey(IwItemID._PF_PUNCH_STRING);

                                                   if (isHolePunchStringID)
                                                   {
                                                       uint size = 0;
                                                       CIwCCDSt_HOLEPUNCH_STRING_INFO[] items = null;

                                                       // Read from _devMode, not from the _copyDevMode that
                                                       // the probes write to.
                                                       _ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID._PF_PUNCH_STRING,
                                                                                                   _devMode, ref size);

                                                       if (size != 0)
                                                       {
                                                           items = new CIwCCDSt_HOLEPUNCH_STRING_INFO[size];

                                                           for (var i = 0; i < items.Length; i++)
                                                           {
                                                               items[i] = new CIwCCDSt_HOLEPUNCH_STRING_INFO();
                                                           }

                                                           _ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID._PF_PUNCH_STRING,
                                                                                                       _devMode, items);

                                                           for (var i = 0; i < items.Length; i++)
                                                           {
                                                               // The first name seen for each type ID is kept.
                                                               // Later repeats in the same list, or IDs cached by
                                                               // an earlier call, are skipped.
                                                               if (
                                                                   !_holePunchString.ContainsKey(
                                                                                                 items[i].HolePunchTypeId))
                                                               {
                                                                   _holePunchString.Add(items[i].HolePunchTypeId,
                                                                                        items[i].HolePunchTypeName);
                                                               }
                                                           }
                                                       }
                                                       else
                                                       {
                                                           // When the driver lists no names, IDs 1 and None are
                                                           // registered with empty names, so
                                                           // CacheHolePunchAlternative still keeps those two
                                                           // values.
                                                           _holePunchString.Add(1u, string.Empty);
                                                           _holePunchString.Add((uint)eHolePunchSetting.None, string.Empty);
                                                       }
                                                   }
                                                   else
                                                   {
                                                       // Same fallback as an empty list, used when the name
                                                       // item itself is missing.
                                                       _holePunchString.Add(1u, string.Empty);
                                                       _holePunchString.Add((uint)eHolePunchSetting.None, string.Empty);
                                                   }
                                               }
                                           });
            }
            finally
            {
            }
        }

        /// <summary>
        /// Caches the hole punch number.
        /// </summary>
        /// <param name="i_holePunchCondition">The i_hole punch condition.</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheHolePunchNumber(CDtHolePunchCondition i_holePunchCondition)
        {
            try
            {
                m_dataAccessor.WriteAccess(() =>
                                           {
                                               // Stays 0 when punching is unsupported, when the
                                               // _PF_PUNCH_NO item is missing, or when the punch
                                               // write or the number read fails.
                                               uint holePunchNumber = 0;

                                               var isHolePunch = IsAvailableDeviceCapability(DtDeviceCapability.HolePunch,
                                                                                             i_holePunchCondition.
                                                                                                 PaperSize);

                                               var isHolePunchNumberID = _availableItemList.ContainsKey(IwItemID._PF_PUNCH_NO);

                                               // Both the capability for the condition's PaperSize
                                               // and the _PF_PUNCH_NO item are needed before any
                                               // trial setting is written.
                                               if (isHolePunch && isHolePunchNumberID)
                                               {
                                                   CDtDevModeManager dataManager = new CDtDevModeManager(_ccdSdkWrapper, _availableItemList);

                                                   _ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID._PF_LAYOUT, _copyDevMode, 1);

                                                   dataManager.SetPaperSize(i_holePunchCondition.PaperSize, _copyDevMode, _printerSettings.PrinterName);

                                                   CDtDevModeManager.SetOrientation(i_holePunchCondition.PaperOrient, _copyDevMode, _printerSettings.PrinterName);

                                                   var isMixedPaper =
                                                       IsAvailableDeviceCapability(DtDeviceCapability.MixedPaper);

                                                   // When the MixedPaper capability is present,
                                                   // _PF_DELIVPOS is reset to 0 before binding, and a
                                                   // rejection is ignored.
                                                   if (isMixedPaper)
                                                   {
                                                       try
                                                       {
                                                           dataManager.SetCcdSdkItem(IwItemID._PF_DELIVPOS, _copyDevMode,
                                                                                     0);
                                                       }
                                                       catch (CIwAPIException)
                                                       {
                                                       }
                                                   }


                                                   // BindingLocation is converted with Convert.ToUInt32
                                                   // and passed straight to SetBindDirect, without the
                                                   // attribute-to-item conversion used in
                                                   // CacheHolePunchAlternative.
                                                   dataManager.SetBindDirect(Convert.ToUInt32(i_holePunchCondition.BindingLocation),
                                                                             _copyDevMode, _printerSettings.PrinterName);

                                                   var isStaple = IsAvailableDeviceCapability(DtDeviceCapability.Staple,
                                                                                              i_holePunchCondition.
                                                                                                  PaperSize);

                                                   if (isStaple)
                                                   {
                                                       // Unlike in CacheHolePunchAlternative, neither this
                                                       // write nor the staple position below has a guard. A
                                                       // rejection aborts the call and nothing is cached.
                                                       dataManager.SetCcdSdkItem((IwItemID)i_holePunchCondition.Staple,
                                                                      _copyDevMode, i_holePunchCondition.StapleValue);

                                                       if (isStapleSet((IwItemID)i_holePunchCondition.Staple, i_holePunchCondition.StapleValue))
                                                       {
                                                           dataManager.SetCcdSdkItem(IwItemID._PF_STAPLE_POS,
                                                                                     _copyDevMode,
                                                                                     Convert.ToUInt32(
                                                                                         i_holePunchCondition.
                                                                                             StaplePosition));
                                                       }
                                                   }

                                                   try
                                                   {
                                                       // The punch value is set first so that _PF_PUNCH_NO
                                                       // is read for that punch choice; if either step
                                                       // fails, the result is 0.
                                                       dataManager.SetCcdSdkItem(IwItemID._PF_PUNCH, _copyDevMode,
                                                                                 Convert.ToUInt32(
                                                                                     i_holePunchCondition.HolePunch));
                                                       _ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID._PF_PUNCH_NO, _copyDevMode, ref holePunchNumber);
                                                   }
                                                   catch (CIwAPIException)
                                                   {
                                                       holePunchNumber = 0;
                                                   }
                                               }

                                               // The number, possibly 0, is stored against the
                                               // condition.
                                               _holePunchNumber.Add(i_holePunchCondition, holePunchNumber);
                                           });
            }
            finally
            {
            }
        }

        /// <summary>
        /// Caches the color mode alternative.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheColorModeAlternative()
        {
            try
            {
                m_dataAccessor.WriteAccess(() =>
                                           {
                                               // The list is rebuilt from scratch on each call,
                                               // unlike the per-condition caches, which only grow.
                                               _colorModeAlternative.Clear();

                                               var isColorModeID = _availableItemList.ContainsKey(IwItemID._PF_COLOR);

                                               if (isColorModeID)
                                               {
                                                   uint size = 0;
                                                   CIwCCD_UInt32[] items = null;

                                                   // Read from _devMode. A count of 0 leaves the list
                                                   // empty, which differs from the missing-item case
                                                   // below.
                                                   _ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID._PF_COLOR, _devMode, ref size);
                                                   if (size != 0)
                                                   {
                                                       items = new CIwCCD_UInt32[size];

                                                       for (var i = 0; i < items.Length; i++)
                                                       {
                                                           items[i] = new CIwCCD_UInt32();
                                                       }

                                                       _ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID._PF_COLOR, _devMode, items);

                                                       for (var i = 0; i < items.Length; i++)
                                                       {
                                                           _colorModeAlternative.Add(items[i].Value);
                                                       }
                                                   }
                                               }
                                               else
                                               {
                                                   // Without a _PF_COLOR item, 1 is the only
                                                   // alternative cached.
                                                   _colorModeAlternative.Add(1);
                                               }
                                           });
            }
            finally
            {
            }
        }

        /// <summary>
        /// Caches the two tone color combinations alternative.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheTwoToneColorCombinationsAlternative()
        {
            try
            {
                m_dataAccessor.WriteAccess(() =>
                                           {
                                               // Cleared first, so if any condition below fails,
                                               // the cache is left empty rather than keeping older
                                               // values.
                                               _twoToneColorCombinationsAlternative.Clear();

                                               // All three conditions must hold: the AutoColorPrint
                                               // color mode check, the black balance item and the
                                               // color combination item. Otherwise the cleared list
                                               // stays empty.
                                               bool isColorModeEnable = isAvailableColorMode(DtDeviceCapability.AutoColorPrint);

                                               bool isColorModeID =
                                                   _availableItemList.ContainsKey(IwItemID._PF_COLORADJUST_BLACK_BALANCE);
                                               bool isTwoToneColorCombinationID =
                                                   _availableItemList.ContainsKey(IwItemID._PF_COLORADJUST_COLORCOMBINATION);

                                               if (isColorModeEnable && isColorModeID && isTwoToneColorCombinationID)
                                               {
                                                   var dataManager = new CDtDevModeManager(_ccdSdkWrapper, _availableItemList);

                                                   _ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID._PF_LAYOUT, _copyDevMode, 1);

                                                   // _PF_COLOR is set to 0 and black balance to 2
                                                   // before the combinations are counted, so the list
                                                   // reflects what the driver allows under those two
                                                   // settings. None of these calls has a guard.
                                                   dataManager.SetCcdSdkItem(IwItemID._PF_COLOR, _copyDevMode,
                                                                  0);

                                                   dataManager.SetCcdSdkItem(IwItemID._PF_COLORADJUST_BLACK_BALANCE,
                                                                  _copyDevMode, 2);

                                                   uint size = 0;
                                                   CIwCCD_UInt32[] items = null;

                                                   _ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID._PF_COLORADJUST_COLORCOMBINATION,
                                                                               _copyDevMode, ref size);
                                                   // For an unsigned count, this test matches the size
                                                   // != 0 checks used elsewhere; at 0 the list stays
                                                   // empty.
                                                   if (0 < size)
                                                   {
                                                       items = new CIwCCD_UInt32[size];

                                                       for (var i = 0; i < items.Length; i++)
                                                       {
                                                           items[i] = new CIwCCD_UInt32();
                                                       }

                                                       _ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID._PF_COLORADJUST_COLORCOMBINATION,
                                                                                   _copyDevMode, items);

                                                       for (var i = 0; i < items.Length; i++)
                                                       {
                                                           // Values are added in the order the driver
                                                           // enumerated them.
                                                           _twoToneColorCombinationsAlternative.Add(items[i].Value);
                                                       }
                                                   }
                                               }
                                           });
            }
            finally
            {
            }
        }
        #endregion
    }
}
