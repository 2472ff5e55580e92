/*
 * Exposes device settings, eco-staple and Z-fold capability checks, and DEVMODE file and
 * copy-count helpers on the CDtDevice class, each as a thin wrapper over m_deviceCore, its
 * DeviceCapabilities cache and DevModeManager, or static CDtDeviceCore and CDtDevModeManager
 * members. Instance methods build their work as an Action delegate that writes a captured local
 * and hand it to lockAccess, then return that local. Capability queries check a dictionary or
 * nullable cache on DeviceCapabilities, call the matching Cache method on a miss, and then read
 * the cached entry. The static DEVMODE and copy helpers skip lockAccess and follow one logging and
 * exception pattern: log start, validate, delegate, log and rethrow or wrap, log end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    public partial class CDtDevice : IDisposable
    {
        /// <summary>
        /// Returns the device's current value for one attribute as an int, or null when the
        /// attribute is not handled, the device gives no value, or a lookup raises
        /// ArgumentException. ColorMode and Cover values are adjusted by a second device item
        /// before being returned.
        /// </summary>
        public int? GetDeviceSettins(DtAttribute i_attribute)
        {
            // Starts as null, so any attribute outside the switch cases, for example one not
            // listed below, comes back as null without touching the device.
            int? deviceSetting = null;
            // The delegate only writes deviceSetting; the caller reads it after lockAccess
            // returns, so the value returned is whatever the delegate last assigned.
            Action f = delegate {
                try
                {
                    switch (i_attribute)
                    {
                        // These three attributes are read straight through getDeviceSetting with
                        // no extra checks or value mapping.
                        case DtAttribute.PrintStyle:
                        case DtAttribute.PaperSource:
                        case DtAttribute.Stamp:
                            deviceSetting = getDeviceSetting(i_attribute);
                            break;
                        case DtAttribute.ColorMode:
                            // The raw colour mode is read first and then possibly replaced, so a
                            // null here skips the colorant check and null is returned.
                            deviceSetting = getDeviceSetting(i_attribute);
                            if (deviceSetting.HasValue)
                            {
                                // Only Color and Monochrome are refined; any other colour mode
                                // value is returned unchanged.
                                if ((deviceSetting.Value == Convert.ToInt32(DtColorMode.Color, CultureInfo.InvariantCulture)) ||
                                    (deviceSetting.Value == Convert.ToInt32(DtColorMode.Monochrome, CultureInfo.InvariantCulture)))
                                {
                                    // The colorant item is read from the core device. Example:
                                    // mode reads as Monochrome and colorant equals iwBlack, so the
                                    // result becomes the blackMonochrome value instead.
                                    uint? deviceSettingColorant = m_deviceCore.GetDeviceSetting(IwItemID.kIwColorant);
                                    if (deviceSettingColorant.HasValue)
                                    {
                                        // A missing colorant value or any colorant other than
                                        // black leaves the Color or Monochrome value from the
                                        // first read untouched.
                                        if (deviceSettingColorant.Value == ((uint)(IwColorant.iwBlack)))
                                        {
                                            deviceSetting = Convert.ToInt32(DtColorMode.blackMonochrome, CultureInfo.InvariantCulture);
                                        }
                                    }
                                }
                            }
                            break;
                        case DtAttribute.Cover:
                            {
                                // The list passed to getDeviceSetting holds the three cover values
                                // externalOfSheet, internalOfCopy and cover, in that order.
                                var attributeList = new List<int> { Convert.ToInt32(DtCover.externalOfSheet, CultureInfo.InvariantCulture),
                                                          Convert.ToInt32(DtCover.internalOfCopy, CultureInfo.InvariantCulture),
                                                          Convert.ToInt32(DtCover.cover, CultureInfo.InvariantCulture) };
                                deviceSetting = getDeviceSetting(i_attribute, attributeList);
                                // The comparison uses lifted int? equality, so a null
                                // deviceSetting matches neither value and skips the join-mode
                                // check.
                                if ((deviceSetting == Convert.ToInt32(DtCover.cover, CultureInfo.InvariantCulture)) ||
                                    (deviceSetting == Convert.ToInt32(DtCover.internalOfCopy, CultureInfo.InvariantCulture)))
                                {
                                    // When the cover value is cover or internalOfCopy, the
                                    // finisher join mode is read to decide whether to keep it.
                                    uint? joinMode = m_deviceCore.GetDeviceSetting(IwItemID.kIwFinisherJoinMode);
                                    if (joinMode.HasValue)
                                    {
                                        // Any non-zero join mode clears the result. Example: cover
                                        // value equals cover and join mode reads 2, so null is
                                        // returned; join mode 0 or no join mode value keeps the
                                        // cover value.
                                        if (joinMode.Value != 0u)
                                        {
                                            deviceSetting = null;
                                        }
                                    }
                                }
                            }
                            break;
                        case DtAttribute.HolePunch:
                            {
                                // Hole punch is read with a list made of the internalOfCopy and
                                // cover values of DtCover, passed in the same way as for Cover.
                                var attributeList = new List<int> { Convert.ToInt32(DtCover.internalOfCopy, CultureInfo.InvariantCulture),
                                                          Convert.ToInt32(DtCover.cover, CultureInfo.InvariantCulture)};
                                deviceSetting = getDeviceSetting(i_attribute, attributeList);
                            }
                            break;
                    }
                }
                catch (ArgumentException)
                {
                    deviceSetting = null;
                }
            };

            // lockAccess receives the delegate; the switch body above runs only through it.
            lockAccess(f);

            return deviceSetting;
        }

        /// <summary>
        /// Returns the staple positions the device offers for eco stapling under the given paper
        /// size, orientation, binding location and hole punch, as DtStaplePosition values cast to
        /// int. Returns null when the device lacks the EcoStaple capability.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public ReadOnlyCollection<int> GetEcoStaplePositionAlternative(int i_paperSize, int i_paperOrient, int i_bindingLocation, int i_holePunch)
        {
            // Stays null unless the EcoStaple capability is present, so callers must tell a null
            // result (no capability) from an empty collection (capability present, no convertible
            // positions).
            ReadOnlyCollection<int> readOnlyAlternativeList = null;
            Action f = delegate
                       {
                           try
                           {
                               // Logs the four raw arguments before any conversion, under the
                               // runtime type name plus method name.
                               CDtDefines.LOGGER.LogFunctionStart(string.Concat(this.GetType().Name, ".", MethodBase.GetCurrentMethod().Name),
                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                   i_paperSize, i_paperOrient, i_bindingLocation, i_holePunch);

                               CDtStaplePositionCondition condition = new CDtStaplePositionCondition();
                               // Marks the lookup key as an eco-staple query so its cache entry is
                               // kept apart from the entries for the other staple conditions.
                               condition.IsEcoStaple = true;

                               var attributeList = new List<int>();

                               if (m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.EcoStaple))
                               {
                                   // A mixed paper size is not sent as is; the small-paper fixed
                                   // size for the current output paper is used as the key's paper
                                   // size and MixedPaper is set to 1.
                                   if (CDtMixedPaperInformation.IsMixedPaper(i_paperSize))
                                   {
                                       condition.PaperSize = CDtMixedPaperInformation.GetFixedPaperSizeID(i_paperSize,
                                           DtComponentMixedPaper.SmallPaper, GetOutputPaperAlternative());
                                       condition.MixedPaper = 1;
                                   }
                                   else
                                   {
                                       // A single paper size is used directly with MixedPaper set
                                       // to 0.
                                       condition.PaperSize = i_paperSize;
                                       condition.MixedPaper = 0;
                                   }
                                   // Orientation is converted first because the binding location
                                   // conversion on the next line takes the converted orientation
                                   // as input, so these two lines must keep their order.
                                   condition.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);
                                   condition.BindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(
                                       i_bindingLocation, condition.PaperOrient);
                                   condition.HolePunch = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfHolePunch(i_holePunch);

                                   // The alternatives are fetched from the device only on a cache
                                   // miss; later calls with an equal condition read the stored
                                   // list without querying the device.
                                   if (!m_deviceCore.DeviceCapabilities.StaplePositionAlternative.ContainsKey(condition))
                                   {
                                       m_deviceCore.DeviceCapabilities.CacheStaplePositionAlternative(condition);
                                   }

                                   // Reading by key after the cache step relies on
                                   // CacheStaplePositionAlternative having added an entry for this
                                   // condition.
                                   List<uint> alternativeList = m_deviceCore.DeviceCapabilities.StaplePositionAlternative[condition];
                                   // Each device item value is converted to a staple position
                                   // attribute; values the converter rejects with
                                   // ArgumentException are dropped. Example: three values where
                                   // the second fails conversion give a two-item result.
                                   for (int i = 0; i < alternativeList.Count; i++)
                                   {
                                       // TopLeft is only an initial value for the variable; it is
                                       // never added because a failed conversion jumps to the next
                                       // item.
                                       DtStaplePosition attribute = DtStaplePosition.TopLeft;
                                       try
                                       {
                                           attribute = (DtStaplePosition)
                                               CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfStaplePosition(alternativeList[i]);
                                       }
                                       catch (ArgumentException)
                                       {
                                           continue;
                                       }

                                       attributeList.Add(Convert.ToInt32(attribute, CultureInfo.InvariantCulture));
                                   }
                                   // The list is wrapped read-only, so callers cannot change it.
                                   readOnlyAlternativeList = new ReadOnlyCollection<int>(attributeList);
                               }
                           }
                           catch (OutOfMemoryException oomE)
                           {
                               CDtDefines.LOGGER.LogErrorException(oomE);
                               throw;
                           }
                           catch (CIwException iWE)
                           {
                               // When the capability cache check for this device Name has not
                               // completed, a device error is treated as a stale cache: listeners
                               // are notified, then the error is logged and rethrown as
                               // CDtDeviceCapabilityCacheException.
                               if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                               {
                                   notifyChangedDeviceCapabilities();
                                   CDtDefines.LOGGER.LogErrorException(iWE);
                                   // An exception thrown inside a catch block is not caught by the
                                   // sibling catch clauses, so this wrapper reaches the caller as
                                   // is rather than being rewrapped below.
                                   throw new CDtDeviceCapabilityCacheException(iWE);
                               }

                               // Once the cache check has completed, the device error is only
                               // logged and rethrown in its original form.
                               CDtDefines.LOGGER.LogErrorException(iWE);
                               throw;
                           }
                           catch (Exception e)
                           {
                               // Any other exception is logged and wrapped in CDtDeviceException
                               // carrying the method name, the "BDV" tag and code 1.
                               CDtDefines.LOGGER.LogErrorException(e);
                               throw new CDtDeviceException(
                                   MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
                           }
                           finally
                           {
                               // The end log runs on every path, including thrown ones, and
                               // records whatever list was built, null if none.
                               CDtDefines.LOGGER.LogFunctionEnd(string.Concat(this.GetType().Name, ".", MethodBase.GetCurrentMethod().Name),
                                   "Return = {0}", readOnlyAlternativeList);
                           }
                       };

            lockAccess(f);

            return readOnlyAlternativeList;
        }

        /// <summary>
        /// 最大Eco製本部数を取得する.
        /// </summary>
        [CLSCompliant(false)]
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public uint GetMaxEcoStaple()
        {
            // Returns 0 when the device capability cache still holds no maximum after the cache
            // step.
            uint maxEcoStaple = 0;
            Action f = delegate
                       {
                           try
                           {
                               CDtDefines.LOGGER.LogFunctionStart(string.Concat(this.GetType().Name, ".", MethodBase.GetCurrentMethod().Name), null);

                               // The maximum is read from the device only while the nullable cache
                               // value is empty; once set, it is reused on later calls.
                               if (!m_deviceCore.DeviceCapabilities.MaxEcoStaple.HasValue)
                               {
                                   m_deviceCore.DeviceCapabilities.CacheMaxEcoStaple();
                               }

                               // The value is checked again because the cache call may leave it
                               // empty, in which case the 0 default is returned.
                               if (m_deviceCore.DeviceCapabilities.MaxEcoStaple.HasValue)
                               {
                                   maxEcoStaple = Convert.ToUInt32(m_deviceCore.DeviceCapabilities.MaxEcoStaple, CultureInfo.InvariantCulture);
                               }
                           }
                           catch (CIwException iWE)
                           {
                               // Same stale-cache handling as the staple alternative query: if the
                               // cache check for Name has not completed, listeners are notified
                               // and the error is wrapped; otherwise it is rethrown without
                               // logging here.
                               if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                               {
                                   notifyChangedDeviceCapabilities();
                                   CDtDefines.LOGGER.LogErrorException(iWE);
                                   throw new CDtDeviceCapabilityCacheException(iWE);
                               }

                               throw;
                           }
                           finally
                           {
                               // The end log uses the fixed class name "CDtDevice" rather than the
                               // runtime type name, and records the value that will be returned.
                               CDtDefines.LOGGER.LogFunctionEnd(string.Concat(
                                   "CDtDevice", ".", MethodBase.GetCurrentMethod().Name),
                                   "Return = {0}", maxEcoStaple);
                           }
                       };

            lockAccess(f);

            return maxEcoStaple;
        }

        /// <summary>
        /// Eco製本可能／Z折り不可判定.
        /// </summary>
        [CLSCompliant(false)]
        public bool IsEcoStapleAvailableWithZFold(int i_paperSize, int i_paperOrient, int i_bindingLocation,int i_staplePos)
        {
            // Returns false by default; it is set from the cached Z-fold entry for the built
            // condition.
            bool isStaple = false;
            Action f = delegate
                       {
                           try
                           {
                               CDtDefines.LOGGER.LogFunctionStart(string.Concat(this.GetType().Name, ".", MethodBase.GetCurrentMethod().Name),
                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                   i_paperSize, i_paperOrient, i_bindingLocation,i_staplePos);

                               // 親特性設定
                               CDtFoldingStaplePosCondition condition = new CDtFoldingStaplePosCondition();
                               // The key keeps the caller's paper size unconverted, including
                               // mixed sizes, unlike the staple alternative query which fixes
                               // mixed sizes to the small paper.
                               condition.PaperSize = i_paperSize;
                               condition.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);
                               // For mixed paper the binding location is taken as a raw unsigned
                               // number instead of being converted through the orientation.
                               // Example: a negative value makes Convert.ToUInt32 throw
                               // OverflowException, which the general catch wraps in
                               // CDtDeviceException.
                               if (CDtMixedPaperInformation.IsMixedPaper(i_paperSize))
                               {
                                   condition.BindingLocation = Convert.ToUInt32(i_bindingLocation, CultureInfo.InvariantCulture);
                               }
                               else
                               {
                                   condition.BindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(i_bindingLocation, condition.PaperOrient);
                               }
                               condition.IsEcoStaple = true;
                               // The staple position is converted to its device item value before
                               // lookup; a conversion failure ends in the general catch and is
                               // wrapped.
                               condition.StaplePos = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaplePosition(i_staplePos);

                               // A prior answer for an equal condition is reused without asking
                               // the device again.
                               if (m_deviceCore.DeviceCapabilities.FoldingStaplePosConditionAlternative.ContainsKey(condition))
                               {
                                   // すでに同じ条件で探していた場合
                                   isStaple = m_deviceCore.DeviceCapabilities.FoldingStaplePosConditionAlternative[condition];
                               }
                               else
                               {
                                   // On a cache miss, mixed paper is split into its smaller and
                                   // larger fixed sizes through getFixedPaperSizeID, and both are
                                   // passed to the mixed-paper cache routine.
                                   if (CDtMixedPaperInformation.IsMixedPaper(i_paperSize))
                                   {
                                       int outputSmallerPaperSize  =0;
                                       int outputLargerPaperSize  =0;
                                       this.getFixedPaperSizeID(i_paperSize,  out outputSmallerPaperSize,out outputLargerPaperSize);
                                       m_deviceCore.DeviceCapabilities.CacheStapleAvailableWithZFoldForMixedPaper(condition,outputSmallerPaperSize,outputLargerPaperSize);
                                   }
                                   else
                                   {
                                   // デバイス能力を探す
                                   m_deviceCore.DeviceCapabilities.CacheStapleAvailableWithZFold(condition);
                                   }
                                   // Reading by key after the cache call relies on the cache
                                   // routine having stored an entry for this condition.
                                   isStaple = m_deviceCore.DeviceCapabilities.FoldingStaplePosConditionAlternative[condition];
                               }
                               
                           }
                           catch (OutOfMemoryException oomE)
                           {
                               CDtDefines.LOGGER.LogErrorException(oomE);
                               throw;
                           }
                           catch (CIwException iWE)
                           {
                               // Same stale-cache handling as above: notify listeners and wrap in
                               // CDtDeviceCapabilityCacheException if the cache check for Name is
                               // incomplete, otherwise log and rethrow.
                               if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                               {
                                   notifyChangedDeviceCapabilities();
                                   CDtDefines.LOGGER.LogErrorException(iWE);
                                   throw new CDtDeviceCapabilityCacheException(iWE);
                               }

                               CDtDefines.LOGGER.LogErrorException(iWE);
                               throw;
                           }
                           catch (Exception e)
                           {
                               // Remaining exceptions, such as conversion errors, are logged and
                               // wrapped with the "BDV" tag and code 1.
                               CDtDefines.LOGGER.LogErrorException(e);
                               throw new CDtDeviceException(
                                   MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
                           }
                           finally
                           {
                               CDtDefines.LOGGER.LogFunctionEnd(string.Concat(this.GetType().Name, ".", MethodBase.GetCurrentMethod().Name),
                                   "Return = {0}", isStaple);
                           }
                       };

            lockAccess(f);

            return isStaple;

        }

        /// <summary>
        /// Z折り可能／Eco製本不可判定.
        /// </summary>
        [CLSCompliant(false)]
        public bool IsZFoldAvailableWithEcoStaple(int i_paperSize, int i_paperOrient, int i_bindingLocation, int i_staplePos)
        {
            // Returns false by default; it is set from the cached entry after the
            // Z-fold-with-staple cache routine runs on a miss.
            bool isZFold = false;

            Action f = delegate
                       {
                           try
                           {
                               // The start log records only the paper size and staple position out
                               // of the four arguments.
                               CDtDefines.LOGGER.LogFunctionStart(string.Concat(this.GetType().Name, ".", MethodBase.GetCurrentMethod().Name),
                                   "Argument1 = {0} : Argument2 = {1}",
                                   i_paperSize, i_staplePos);

                               // 親特性設定
                               CDtFoldingStaplePosCondition condition = new CDtFoldingStaplePosCondition();
                               // The key is built exactly as in the eco-staple check: paper size
                               // as given, converted orientation, raw or converted binding
                               // location depending on mixed paper, eco-staple flag set and
                               // converted staple position.
                               condition.PaperSize = i_paperSize;
                               condition.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);
                               if (CDtMixedPaperInformation.IsMixedPaper(i_paperSize))
                               {
                                   condition.BindingLocation = Convert.ToUInt32(i_bindingLocation, CultureInfo.InvariantCulture);
                               }
                               else
                               {
                                   condition.BindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(i_bindingLocation, condition.PaperOrient);
                               }
                               condition.IsEcoStaple = true;
                               condition.StaplePos = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaplePosition(i_staplePos);

                               // A prior answer for an equal condition is reused without a device
                               // query.
                               if (m_deviceCore.DeviceCapabilities.FoldingStaplePosConditionAlternative.ContainsKey(condition))
                               {
                                   // すでに同じ条件で探していた場合
                                   isZFold = m_deviceCore.DeviceCapabilities.FoldingStaplePosConditionAlternative[condition];
                               }
                               else
                               {
                                   // On a miss, mixed paper is split into smaller and larger fixed
                                   // sizes and both go to the mixed-paper Z-fold cache routine;
                                   // single sizes use the plain routine.
                                   if (CDtMixedPaperInformation.IsMixedPaper(i_paperSize))
                                   {
                                       int outputSmallerPaperSize = 0;
                                       int outputLargerPaperSize = 0;
                                       this.getFixedPaperSizeID(i_paperSize,  out outputSmallerPaperSize,out outputLargerPaperSize);
                                       m_deviceCore.DeviceCapabilities.CacheZFoldAvailableWithStapleForMixedPaper(condition,outputSmallerPaperSize,outputLargerPaperSize);
                                   }
                                   else
                                   {
                                   // デバイス能力を探す
                                   m_deviceCore.DeviceCapabilities.CacheZFoldAvailableWithStaple(condition);
                                   }
                                   // The entry is read only after the cache routine has run, which
                                   // must have stored a value for this condition.
                                   isZFold = m_deviceCore.DeviceCapabilities.FoldingStaplePosConditionAlternative[condition];
                               }

                           }
                           catch (OutOfMemoryException oomE)
                           {
                               CDtDefines.LOGGER.LogErrorException(oomE);
                               throw;
                           }
                           catch (CIwException iWE)
                           {
                               // Same stale-cache handling as the other capability checks: notify
                               // and wrap while the cache check for Name is incomplete, otherwise
                               // log and rethrow.
                               if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                               {
                                   notifyChangedDeviceCapabilities();
                                   CDtDefines.LOGGER.LogErrorException(iWE);
                                   throw new CDtDeviceCapabilityCacheException(iWE);
                               }

                               CDtDefines.LOGGER.LogErrorException(iWE);
                               throw;
                           }
                           catch (Exception e)
                           {
                               CDtDefines.LOGGER.LogErrorException(e);
                               throw new CDtDeviceException(
                                   MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
                           }
                           finally
                           {
                               CDtDefines.LOGGER.LogFunctionEnd(string.Concat(this.GetType().Name, ".", MethodBase.GetCurrentMethod().Name),
                                   "Return = {0}", isZFold);
                           }
                       };

            lockAccess(f);

            return isZFold;
        }

        /// <summary>
        /// Writes the job-copies-job-only flag into the DEVMODE memory the caller passes through
        /// io_devmode.
        /// </summary>
        public void SetJobCopiesJobOnly(bool i_jobOnly, IntPtr io_devmode)
        {
            Action f = delegate
                       {
                           // The method name for logging is resolved once and reused for the start
                           // and end log entries.
                           string methodName = "CDtDevice." + CIwLogger.GetMethodName("SetJobCopiesJobOnly");
                           try
                           {
                               CDtDefines.LOGGER.LogFunctionStart(methodName,
                                      "Argument1 = {0}",i_jobOnly);

                               // The flag is sent to the DEVMODE manager as 1 for true and 0 for
                               // false.
                               uint joobOnly = (i_jobOnly == true) ? (uint)1 : (uint)0;
                               // A CIwAPIException from this call is caught below with an empty
                               // handler, so it is neither logged nor rethrown and the caller sees
                               // a normal return.
                               m_deviceCore.DevModeManager.SetJobCopiesJobOnly(joobOnly, io_devmode);
                           }
                           catch (Selnevel.iW.Wrapper.CCDSDK.Common.CIwAPIException) { }
                           catch (OutOfMemoryException oomE)
                           {
                               CDtDefines.LOGGER.LogErrorException(oomE);
                               throw;
                           }
                           catch (Exception e)
                           {
                               // Other exceptions are logged and wrapped in CDtDeviceException,
                               // named through CIwLogger.GetMethodName rather than MethodBase.
                               CDtDefines.LOGGER.LogErrorException(e);
                               throw new CDtDeviceException(
                                   CIwLogger.GetMethodName("SetJobCopiesJobOnly"), e, "BDV", 1);
                           }
                           finally
                           {
                               CDtDefines.LOGGER.LogFunctionEnd(methodName);
                           }
                       };

            lockAccess(f);
        }

        public bool IsAvailableJobCopiesJobOnly()
        {
            // Stays false if the delegate never assigns it; otherwise it holds the DEVMODE
            // manager's answer.
            bool isAvailableFunction = false;

            Action f = delegate
                       {
                           string methodName = "CDtDevice." + CIwLogger.GetMethodName("IsAvailableJobCopiesJobOnly");
                           try
                           {
                               CDtDefines.LOGGER.LogFunctionStart(methodName);
                               // Availability is decided entirely by DevModeManager; this wrapper
                               // adds only locking, logging and exception wrapping.
                               isAvailableFunction = m_deviceCore.DevModeManager.IsAvailableJobCopiesJobOnly();
                           }
                           catch (OutOfMemoryException oomE)
                           {
                               CDtDefines.LOGGER.LogErrorException(oomE);
                               throw;
                           }
                           catch (Exception e)
                           {
                               // Any failure other than out-of-memory is logged and wrapped, so
                               // callers get CDtDeviceException, not a false result.
                               CDtDefines.LOGGER.LogErrorException(e);
                               throw new CDtDeviceException(
                                   CIwLogger.GetMethodName("IsAvailableJobCopiesJobOnly"), e, "BDV", 1);
                           }
                           finally
                           {
                               CDtDefines.LOGGER.LogFunctionEnd(methodName,"Return = {0}", isAvailableFunction);
                           }
                       };

            lockAccess(f);

            return isAvailableFunction;
        }

        /// <summary>
        /// Asks the core device to release its resources under lockAccess, with start and end
        /// logging.
        /// </summary>
        public void ReleaseResource()
        {
            Action f = delegate
                       {
                           // There is no catch here, so any exception from the core passes through
                           // unwrapped after the end log is written.
                           try
                           {
                               CDtDefines.LOGGER.LogFunctionStart("CDtDevice." + CIwLogger.GetMethodName("ReleaseResource"));

                               m_deviceCore.ReleaseResource();
                           }
                           finally
                           {
                               CDtDefines.LOGGER.LogFunctionEnd("CDtDevice." + CIwLogger.GetMethodName("ReleaseResource"));
                           }
                       };

            lockAccess(f);
        }

        /// <summary>
        /// Static: writes the given DEVMODE handle to a file for the named printer, after checking
        /// that the file path and printer name are non-empty and the handle is non-null.
        /// </summary>
        public static void WriteDevModeFile(
            string i_devModeFile, CDtDevModeHandle i_outputDevmode, string i_printerName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDevice." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_devModeFile);

                // Arguments are checked in order file path, handle, printer name, so with several
                // bad arguments only the first failure is reported.
                if (string.IsNullOrEmpty(i_devModeFile))
                {
                    string reason = "パラメータ(i_devModeFile)が不正です。";
                    throw new ArgumentException(reason);
                }

                if (i_outputDevmode == null)
                {
                    string reason = "パラメータ(i_outputDevmode)が不正です。";
                    // The reason text is passed as the single ArgumentNullException argument,
                    // which that constructor takes as the parameter name.
                    throw new ArgumentNullException(reason);
                }

                if (string.IsNullOrEmpty(i_printerName))
                {
                    string reason = "パラメータ(i_printerName)が不正です。";
                    throw new ArgumentException(reason);
                }

                // All writing is done by CDtDeviceCore; this method only checks arguments, logs
                // and classifies errors.
                CDtDeviceCore.WriteDevModeFile(i_devModeFile, i_outputDevmode, i_printerName);
            }
            catch (OutOfMemoryException oomE)
            {
                CDtDefines.LOGGER.LogErrorException(oomE);
                throw;
            }
            catch (ArgumentNullException argnullE)
            {
                CDtDefines.LOGGER.LogErrorException(argnullE);
                throw;
            }
            catch (ArgumentException argE)
            {
                CDtDefines.LOGGER.LogErrorException(argE);
                throw;
            }
            catch (CIwException iWE)
            {
                CDtDefines.LOGGER.LogErrorException(iWE);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw new CDtDeviceException(
                    MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDevice." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Static: reads a DEVMODE file and returns a handle to its contents, or lets the exception
        /// propagate; null is returned only if the core returns null.
        /// </summary>
        public static CDtDevModeHandle ConvertDevModeHandleFromDevModeFile(string i_fileDevmode)
        {
            CDtDevModeHandle handle = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDevice." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_fileDevmode);

                // Both null and empty paths raise ArgumentNullException named "i_fileDevmode",
                // which the matching catch below logs and rethrows.
                if (string.IsNullOrEmpty(i_fileDevmode))
                {
                    throw new ArgumentNullException("i_fileDevmode");
                }

                // The size reported by the core through the out parameter is not used by this
                // method.
                int outSize = 0;

                handle = CDtDeviceCore.ConvertDevModeHandleFromDevModeFile(i_fileDevmode, out outSize);
            }
            catch (OutOfMemoryException oomE)
            {
                CDtDefines.LOGGER.LogErrorException(oomE);
                throw;
            }
            catch (ArgumentNullException argNullE)
            {
                CDtDefines.LOGGER.LogErrorException(argNullE);
                throw;
            }
            catch (ArgumentException argE)
            {
                CDtDefines.LOGGER.LogErrorException(argE);
                throw;
            }
            catch (CIwException iWE)
            {
                CDtDefines.LOGGER.LogErrorException(iWE);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw new CDtDeviceException(
                    MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
            }
            finally
            {
                // The end log records the handle value that is about to be returned, null on a
                // failed path.
                CDtDefines.LOGGER.LogFunctionEnd(string.Concat(
                    "CDtDevice", ".", MethodBase.GetCurrentMethod().Name),
                    "Return = {0}", handle);
            }

            return handle;
        }

        /// <summary>
        /// Static: returns the core's answer on whether the DEVMODE file can be read for the named
        /// device, after both names are checked as non-empty.
        /// </summary>
        public static bool CanReadDevMode(string i_deviceName, string i_fileDevMode)
        {
            // The true initial value is replaced by the core result on success; every failure path
            // throws, so the initial value itself is never returned.
            bool retVal = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDevice." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_fileDevMode);

                // The device name is checked before the file path, so if both are empty the device
                // name error is the one raised.
                if (string.IsNullOrEmpty(i_deviceName))
                {
                    string reason = "パラメータ(i_deviceName)が不正です。";
                    throw new ArgumentException(reason);
                }

                if (string.IsNullOrEmpty(i_fileDevMode))
                {
                    string reason = "パラメータ(i_devModeFile)が不正です。";
                    throw new ArgumentException(reason);
                }

                // The readability decision is made entirely by CDtDeviceCore.
                retVal = CDtDeviceCore.CanReadDevMode(i_deviceName, i_fileDevMode);
            }
            catch (OutOfMemoryException oomE)
            {
                CDtDefines.LOGGER.LogErrorException(oomE);
                throw;
            }
            catch (ArgumentNullException argnullE)
            {
                CDtDefines.LOGGER.LogErrorException(argnullE);
                throw;
            }
            catch (ArgumentException argE)
            {
                CDtDefines.LOGGER.LogErrorException(argE);
                throw;
            }
            catch (CIwException iWE)
            {
                CDtDefines.LOGGER.LogErrorException(iWE);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw new CDtDeviceException(
                    MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDevice." + MethodBase.GetCurrentMethod().Name);
            }

            return retVal;
        }

        /// <summary>
        /// Static: returns whether the DEVMODE file is valid for the named device, with the same
        /// argument checks and error handling as CanReadDevMode.
        /// </summary>
        public static bool IsValidDevMode(string i_deviceName, string i_fileDevMode)
        {
            bool retVal = true;
            try
            {
                // Unlike CanReadDevMode, both arguments are logged at start and the result is
                // logged at end.
                CDtDefines.LOGGER.LogFunctionStart("CDtDevice." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_deviceName, i_fileDevMode);

                if (string.IsNullOrEmpty(i_deviceName))
                {
                    string reason = "パラメータ(i_deviceName)が不正です。";
                    throw new ArgumentException(reason);
                }

                if (string.IsNullOrEmpty(i_fileDevMode))
                {
                    string reason = "パラメータ(i_devModeFile)が不正です。";
                    throw new ArgumentException(reason);
                }

                // The validity decision is made entirely by CDtDeviceCore.
                retVal = CDtDeviceCore.IsValidDevMode(i_deviceName, i_fileDevMode);
            }
            catch (OutOfMemoryException oomE)
            {
                CDtDefines.LOGGER.LogErrorException(oomE);
                throw;
            }
            catch (ArgumentNullException argnullE)
            {
                CDtDefines.LOGGER.LogErrorException(argnullE);
                throw;
            }
            catch (ArgumentException argE)
            {
                CDtDefines.LOGGER.LogErrorException(argE);
                throw;
            }
            catch (CIwException iWE)
            {
                CDtDefines.LOGGER.LogErrorException(iWE);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw new CDtDeviceException(
                    MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDevice." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// Static: returns a new DEVMODE handle copied from the source by CDtDeviceCapabilities; no
        /// argument check is made here, so a null source is handled by the callee.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static CDtDevModeHandle CopyDevMode(CDtDevModeHandle i_sourceDevMode)
        {
            CDtDevModeHandle newDevMode = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDevice." + MethodBase.GetCurrentMethod().Name);

                // The copy is delegated as a whole; this method adds logging and the usual
                // out-of-memory, device-error and general-error handling.
                newDevMode = CDtDeviceCapabilities.CopyDevMode(i_sourceDevMode);
            }
            catch (OutOfMemoryException oomE)
            {
                CDtDefines.LOGGER.LogErrorException(oomE);
                throw;
            }
            catch (CIwException iWE)
            {
                CDtDefines.LOGGER.LogErrorException(iWE);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw new CDtDeviceException(
                    MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Concat(
                    "CDtDevice", ".", MethodBase.GetCurrentMethod().Name), "Return = {0}", newDevMode);
            }

            return newDevMode;
        }

        /// <summary>
        /// Static: reads the copy count from the DEVMODE memory at i_devMode through
        /// CDtDevModeManager, without lockAccess.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static short GetCopies(IntPtr i_devMode)
        {
            // The starting value 1 is replaced by the manager's result; on a failure the method
            // throws rather than returning 1.
            short copies = 1;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDevice." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_devMode);

                copies = CDtDevModeManager.GetCopies(i_devMode);
            }
            catch (OutOfMemoryException oomE)
            {
                CDtDefines.LOGGER.LogErrorException(oomE);
                throw;
            }
            catch (CIwException iWE)
            {
                CDtDefines.LOGGER.LogErrorException(iWE);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw new CDtDeviceException(
                    MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDevice." + MethodBase.GetCurrentMethod().Name, "Return = {0}", copies);
            }

            return copies;
        }

        /// <summary>
        /// Static: writes a positive copy count into the DEVMODE memory for the named printer.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static void SetCopies(short i_copies, IntPtr i_devMode, string i_printerName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDevice." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_copies, i_devMode);

                // Zero and negative counts are rejected before the manager is called. Example:
                // i_copies = 0 raises ArgumentException("SetCopies"), which the ArgumentException
                // catch logs and rethrows unchanged.
                if (!(i_copies > 0))
                {
                    throw new ArgumentException("SetCopies");
                }

                // Only counts of at least 1 reach the manager; the upper range for a short is not
                // checked here.
                CDtDevModeManager.SetCopies(i_copies, i_devMode, i_printerName);
            }
            catch (OutOfMemoryException oomE)
            {
                CDtDefines.LOGGER.LogErrorException(oomE);
                throw;
            }
            catch (CIwException iWE)
            {
                CDtDefines.LOGGER.LogErrorException(iWE);
                throw;
            }
            catch (ArgumentException argE)
            {
                CDtDefines.LOGGER.LogErrorException(argE);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw new CDtDeviceException(
                    MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDevice." + MethodBase.GetCurrentMethod().Name);
            }
        }
     }
}
