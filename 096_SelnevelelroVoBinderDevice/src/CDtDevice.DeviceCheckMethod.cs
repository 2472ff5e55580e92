/*
 * Answers finishing-capability questions for a printer device: how many holes a punch setting
 * drills, and whether output offset, output rotation, Z-fold combined with stapling or punching,
 * or Z-fold on mixed paper is supported. Most methods turn caller values into converted device
 * values inside a condition object, look that object up in a dictionary on
 * m_deviceCore.DeviceCapabilities, call the matching Cache method on a miss, then read the entry.
 * Each body runs as a delegate handed to lockAccess, which writes the result into a local that the
 * outer method returns. The Z-fold checks work in pairs: each pair reads and fills one shared
 * dictionary. CheckPrintStyleChanged instead writes paper size and duplex settings into the device
 * mode and reads the duplex value back.
 */
namespace Selnevel.elroVo.Binder.Device
{
    using System;
    using System.Collections.ObjectModel;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.Reflection;
    using System.Security.Permissions;
    using Selnevel.iW.Common.Exception;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.DocumentModel.Common.Exceptions;

    /// <summary>
    /// Device class. (Including methods for checling the device)
    /// </summary>
    public partial class CDtDevice : IDisposable
    {
        #region Device method

        /// <summary>Gets the number of holes to drill</summary>
        /// <param name="i_paperSize">Paper size</param>
        /// <param name="i_paperOrient">Paper direction</param>
        /// <param name="i_bindingLocation">Rotation/ holed orientation</param>
        /// <param name="i_staple">Staple position</param>
        /// <param name="i_staplePos">Staple poriton</param>
        /// <param name="i_holePunch">Target value for punched holes</param>
        /// <returns>Number of holes to drill</returns>
        [System.CLSCompliant(false)]
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public uint GetHolePunchNumber(int i_paperSize, int i_paperOrient, int i_bindingLocation, int i_staple, int i_staplePos, int i_holePunch)
        {
            // Stays 0 when the paper size is Custom, when punching is Off, or when the device
            // lacks the HolePunch capability, because each of those cases skips the lookup.
            uint holePunchNumber = 0;

            // The delegate captures the arguments and holePunchNumber, so whatever it stores is
            // what the method returns after lockAccess.
            Action action = new Action(
                delegate
                {
                    try
                    {
                        // All six arguments are logged before any of them is changed; the staple
                        // switch below reassigns i_staple, so the log shows the caller's original
                        // value.
                        CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", i_paperSize, i_paperOrient, i_bindingLocation, i_staple, i_staplePos, i_holePunch);

                        // Not require holepunch in custom paper size.
                        if (i_paperSize != Convert.ToInt32(PaperKind.Custom, CultureInfo.InvariantCulture) && i_holePunch != Convert.ToInt32(DtHolePunch.Off, CultureInfo.InvariantCulture))
                        {
                            // Check whether device support Get Hole Punch Number
                            bool available = this.m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.HolePunch);

                            // Reached only for a non-custom size with punching requested; the
                            // device-wide HolePunch capability decides whether the per-condition
                            // query is made at all.
                            if (available)
                            {
                                // This object becomes the cache key, so every field below is set
                                // before ContainsKey is called; a field left unset would produce a
                                // different key from one filled in.
                                CDtHolePunchCondition holePunchCondition = new CDtHolePunchCondition();

                                // Judge paper size
                                bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(i_paperSize);
                                // A mixed-paper size is not sent as-is: it is replaced by the
                                // fixed size ID of its large-paper part, chosen against the output
                                // paper alternatives, and flagged as mixed.
                                if (isMixedPaper)
                                {
                                    // GetOutputPaperAlternative supplies the sizes the large-paper
                                    // part may resolve to; the result is cast to int to fit
                                    // PaperSize.
                                    holePunchCondition.PaperSize = (int)CDtMixedPaperInformation.GetFixedPaperSizeID(i_paperSize, DtComponentMixedPaper.LargePaper, this.GetOutputPaperAlternative());
                                    // MixedPaper is 1 here and 0 in the other branch, so a mixed
                                    // request and a plain request that resolve to the same fixed
                                    // size still give different keys.
                                    holePunchCondition.MixedPaper = 1;
                                }
                                else
                                {
                                    // A plain size goes into the key unchanged.
                                    holePunchCondition.PaperSize = i_paperSize;
                                    holePunchCondition.MixedPaper = 0;
                                }

                                // Convert CS value to CCDSDK value
                                holePunchCondition.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);
                                // The binding location conversion takes the already converted
                                // PaperOrient, so PaperOrient has to be set on the condition
                                // before this line.
                                holePunchCondition.BindingLocation = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(i_bindingLocation, holePunchCondition.PaperOrient));

                                // Convert CS value to CCDSDK value
                                switch (i_staple)
                                {
                                    #region onepoint inclined <-- twopoint inclined
                                    // A two-point inclined staple is looked up as one-point
                                    // inclined, so both requests share one cache entry.
                                    case (int)DtStaple.TwoPointInclined:
                                        i_staple = (int)DtStaple.OnePointInclined;
                                        break;
                                    #endregion

                                    #region twopoint <-- twopoint parallel, twopoint supplimentary parallel
                                    // Both parallel two-point variants fall through to the same
                                    // assignment and are looked up as plain TwoPoint.
                                    case (int)DtStaple.TwoPointParallel:
                                    case (int)DtStaple.TwoPointSupplementaryParallel:
                                        i_staple = (int)DtStaple.TwoPoint;
                                        break;
                                    #endregion

                                    // Every other staple value is converted as given.
                                    default: // No action
                                        break;
                                }

                                // Staple and StapleValue both come from the normalized i_staple,
                                // so the remapping above changes both fields together.
                                holePunchCondition.Staple = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaple(i_staple));
                                holePunchCondition.StapleValue = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStapleValue(i_staple));
                                // The staple position is converted on its own and is not adjusted
                                // by the staple remapping.
                                holePunchCondition.StaplePosition = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaplePosition(i_staplePos));
                                // HolePunch carries the converted punch type, which is part of the
                                // key just like the other fields.
                                holePunchCondition.HolePunch = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfHolePunch(i_holePunch));

                                // Only a condition not yet in the dictionary triggers a device
                                // query, so each distinct condition is queried once and later
                                // calls read the stored number.
                                if (!this.m_deviceCore.DeviceCapabilities.HolePunchNumber.ContainsKey(holePunchCondition))
                                {
                                    // CacheHolePunchNumber is expected to add an entry for this
                                    // key; the indexer read below relies on that.
                                    this.m_deviceCore.DeviceCapabilities.CacheHolePunchNumber(holePunchCondition);
                                }

                                // Reads the stored count for this exact condition, whether it was
                                // found there or just added.
                                holePunchNumber = this.m_deviceCore.DeviceCapabilities.HolePunchNumber[holePunchCondition];
                            }
                        }
                    }
                    catch (OutOfMemoryException exOutOfMemory)
                    {
                        // Out-of-memory is logged and rethrown unchanged rather than wrapped like
                        // other failures.
                        CDtDefines.LOGGER.LogErrorException(exOutOfMemory);
                        throw;
                    }
                    catch (CIwException ciwEx)
                    {
                        // Rethrow connect error
                        if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                        {
                            // If the capability cache check for this device name has not finished,
                            // listeners are told the capabilities changed and the error is
                            // re-raised as a cache exception.
                            this.notifyChangedDeviceCapabilities();
                            CDtDefines.LOGGER.LogErrorException(ciwEx);
                            throw new CDtDeviceCapabilityCacheException(ciwEx);
                        }

                        // Once the cache check is complete, the original CIwException is rethrown
                        // unchanged after logging.
                        CDtDefines.LOGGER.LogErrorException(ciwEx);
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged and wrapped in CDtDeviceException with the
                        // method name, the "BDV" code and 1, so callers see a single device
                        // exception type.
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                    }
                    finally
                    {
                        // Runs on every exit, so the end log shows 0 when an exception escaped
                        // before the lookup finished.
                        CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", holePunchNumber);
                    }
                });

            // The value returned is what the delegate stored by the time lockAccess returns.
            this.lockAccess(action);
            return holePunchNumber;
        }

        /// <summary>Acquire whether aindivisible function product</summary>
        /// <param name="i_paperSize">Paper size</param>
        /// <param name="i_printStyle">Paper type</param>
        /// <param name="i_staple">Staple</param>
        /// <returns>Determination result <c>true</c>: Device Support; <c>false</c>: Device do not Support</returns>
        [System.CLSCompliant(false)]
        public bool IsAvailableOutputOffset(int i_paperSize, int i_printStyle, int i_staple)
        {
            // Starts false, so a failure before the dictionary read leaves false in the end log.
            bool isAvailable = false;

            // The body runs as a delegate through lockAccess, like the other checks in this class.
            Action action = new Action(
                delegate
                {
                    try
                    {
                        // Logs the three arguments at entry; the matching end log is in finally.
                        CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_paperSize, i_printStyle, i_staple);

                        // Create IsAvailableDeviceCapability arg.
                        CDtOutputOffsetCondition offsetCondition = new CDtOutputOffsetCondition();
                        // The key keeps the caller's paper size even for mixed paper; the resolved
                        // fixed size is passed to the cache call separately and does not go into
                        // the key.
                        offsetCondition.PaperSize = i_paperSize;
                        // Unlike GetHolePunchNumber, there is no device-wide capability check
                        // first: every call reaches the offset dictionary.
                        bool isMixed = CDtMixedPaperInformation.IsMixedPaper(i_paperSize);
                        // Defaults to the caller's size, so a non-mixed request queries the device
                        // with its own size.
                        int deviceFixedPaperSize = i_paperSize;
                        // For mixed paper the large-paper part is resolved against the output
                        // paper alternatives to get the size the device is actually asked about.
                        if (isMixed)
                        {
                            // Marks the key as mixed, so the same raw size with and without the
                            // flag would be different entries.
                            offsetCondition.MixedPaper = 1;
                            System.Collections.ObjectModel.ReadOnlyCollection<DT_PAPERSIZE> outputPaperSizeAlternative = this.GetOutputPaperAlternative();
                            deviceFixedPaperSize = (int)CDtMixedPaperInformation.GetFixedPaperSizeID(i_paperSize, DtComponentMixedPaper.LargePaper, outputPaperSizeAlternative);
                        }
                        else
                        {
                            // Plain paper keeps MixedPaper at 0, and deviceFixedPaperSize stays
                            // equal to i_paperSize.
                            offsetCondition.MixedPaper = 0;
                        }

                        // Print style and staple are stored as given, with no conversion to device
                        // values.
                        offsetCondition.PrintStyle = i_printStyle;
                        offsetCondition.Staple = i_staple;

                        // Have not carried out a inquiry to right device function support, carries out the inquiry and acquires.
                        if (!this.m_deviceCore.DeviceCapabilities.OutputOffsetList.ContainsKey(offsetCondition))
                        {
                            // On a miss the device is asked using the resolved size while the
                            // entry is stored under the unresolved key, so later calls with the
                            // same raw size find it.
                            this.m_deviceCore.DeviceCapabilities.CacheOutputOffsetAvailable(offsetCondition, deviceFixedPaperSize);
                        }

                        // Acquire refreshed content.
                        isAvailable = this.m_deviceCore.DeviceCapabilities.OutputOffsetList[offsetCondition];
                    }
                    catch (OutOfMemoryException exOutOfMemory)
                    {
                        // Out-of-memory is logged and rethrown unchanged.
                        CDtDefines.LOGGER.LogErrorException(exOutOfMemory);
                        throw;
                    }
                    catch (CIwException ciwEx)
                    {
                        // Rethrow connect error
                        if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                        {
                            // If the capability cache check is not complete for this device,
                            // listeners are notified and the error becomes a cache exception.
                            this.notifyChangedDeviceCapabilities();
                            CDtDefines.LOGGER.LogErrorException(ciwEx);
                            throw new CDtDeviceCapabilityCacheException(ciwEx);
                        }

                        // After the cache check has completed, the CIwException is logged and
                        // passed on unchanged.
                        CDtDefines.LOGGER.LogErrorException(ciwEx);
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Other failures are wrapped in CDtDeviceException with the "BDV" code and
                        // 1.
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                    }
                    finally
                    {
                        // The end log runs on every exit and records isAvailable as it stands.
                        CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isAvailable);
                    }
                });

            // isAvailable is read only after lockAccess has run the delegate.
            this.lockAccess(action);
            return isAvailable;
        }

        /// <summary>Acquire whether sideway paper output function fitting possible</summary>
        /// <param name="i_paperSize">Paper size</param>
        /// <param name="i_outputMethod">Output method</param>
        /// <returns>Determination result <c>true</c>: Device Support; <c>false</c>: Device do not Support</returns>
        public bool IsAvailableOutputRotate(int i_paperSize, int i_outputMethod)
        {
            // Starts false; it is then overwritten in stages, and each stage can only keep or
            // clear the result.
            bool isAvailable = false;

            Action action = new Action(
                delegate
                {
                    try
                    {
                        // Logs both arguments before the capability checks.
                        CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_paperSize, i_outputMethod);

                        // First stage: if the device lacks OutputRotate at all, the method returns
                        // false without looking at paper or output method.
                        isAvailable = this.m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.OutputRotate);

                        // Second stage: checks the specific paper size, except when no size was
                        // given (Auto) or the size is mixed paper.
                        if (isAvailable)
                        {
                            // If include paper information in arg(0:Auto), do not require check.
                            if (i_paperSize != (int)DtPaperType.Auto)
                            {
                                // Judge whether is not digital fixed paper
                                bool isMixed = CDtMixedPaperInformation.IsMixedPaper(i_paperSize);

                                // Mixed sizes skip the per-size check and go straight to the
                                // condition lookup with isAvailable still true.
                                if (!isMixed)
                                {
                                    // For a plain size, support is asked again for this size. For
                                    // example, a size the device cannot rotate turns isAvailable
                                    // false here, and the dictionary lookup below is skipped.
                                    isAvailable = this.m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.OutputRotate, i_paperSize);
                                }
                            }
                        }

                        // Third stage runs only if both earlier checks left true; a false here is
                        // returned without touching OutputRotateList.
                        if (isAvailable)
                        {
                            // Create IsAvailableDeviceCapability arg.
                            CDtOutputRotateCondition rotateCondition = new CDtOutputRotateCondition();
                            // The raw paper size goes into the key, including Auto and mixed
                            // values, so those get their own entries.
                            rotateCondition.PaperSize = i_paperSize;
                            // Only the output method is converted to a device value before keying.
                            rotateCondition.OutputMethod = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfOutputMethod(i_outputMethod);

                            // Have not carried out a inquiry to right device function support, carries out the inquiry and acquires.
                            if (!this.m_deviceCore.DeviceCapabilities.OutputRotateList.ContainsKey(rotateCondition))
                            {
                                // On a miss the device is queried once for this condition; later
                                // calls with equal conditions read the cached answer.
                                this.m_deviceCore.DeviceCapabilities.CacheOutputRotateAvailable(rotateCondition);
                            }

                            // Acquire refreshed content.
                            isAvailable = this.m_deviceCore.DeviceCapabilities.OutputRotateList[rotateCondition];
                        }
                    }
                    catch (OutOfMemoryException exOutOfMemory)
                    {
                        // Out-of-memory is logged and rethrown unchanged.
                        CDtDefines.LOGGER.LogErrorException(exOutOfMemory);
                        throw;
                    }
                    catch (CIwException ciwEx)
                    {
                        // Rethrow connect error
                        if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                        {
                            // If the cache check is not complete, listeners are notified and the
                            // error becomes a cache exception.
                            this.notifyChangedDeviceCapabilities();
                            CDtDefines.LOGGER.LogErrorException(ciwEx);
                            throw new CDtDeviceCapabilityCacheException(ciwEx);
                        }

                        // A CIwException after cache completion is logged and rethrown unchanged.
                        CDtDefines.LOGGER.LogErrorException(ciwEx);
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions become CDtDeviceException with "BDV" and 1.
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                    }
                    finally
                    {
                        // Logs the final availability on every exit.
                        CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isAvailable);
                    }
                });

            // Returns whatever the delegate last stored in isAvailable.
            this.lockAccess(action);
            return isAvailable;
        }

        /// <summary>Refer to whether it is possible to perform hole puncher when zfolding</summary>
        /// <param name="i_paperSize"> Paper size</param>
        /// <param name="i_paperOrient">Paper direction</param>
        /// <param name="i_bindingLocation">Rotation/ holed orientation</param>
        /// <param name="i_holeType">Hole punch type</param>
        /// <returns>Determination result <c>true</c>: Device Support; <c>false</c>: Device do not Support</returns>
        [System.CLSCompliant(false)]
        public bool IsPunchAvailableWithZFold(int i_paperSize, int i_paperOrient, int i_bindingLocation, int i_holeType)
        {
            // Starts false and is set only from FoldingHolePunchConditionAlternative.
            bool isPunch = false;

            Action action = new Action(
                delegate
                {
                    try
                    {
                        // All four arguments are logged at entry.
                        CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_paperSize, i_paperOrient, i_bindingLocation, i_holeType);

                        // Create IsAvailableDeviceCapability arg.
                        CDtFoldingHolePunchCondition holePunchCondition = new CDtFoldingHolePunchCondition();
                        // The caller's paper size goes into the key as-is, mixed or not.
                        holePunchCondition.PaperSize = i_paperSize;
                        // Orientation is converted first, because the non-mixed binding conversion
                        // below takes it as input.
                        holePunchCondition.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);

                        // Mixed paper decides both how binding location is stored and which cache
                        // method fills a miss.
                        bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(i_paperSize);
                        if (isMixedPaper)
                        {
                            // For mixed paper the binding value is stored unconverted;
                            // Convert.ToUInt32 throws OverflowException for a negative value,
                            // which the general catch wraps as a device exception.
                            holePunchCondition.BindingLocation = Convert.ToUInt32(i_bindingLocation, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // For plain paper the binding location is converted using the already
                            // converted orientation.
                            holePunchCondition.BindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(i_bindingLocation, holePunchCondition.PaperOrient);
                        }
                        // The hole type is converted to the device punch value and stored as the
                        // last key field.
                        holePunchCondition.HolePunch = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfHolePunch(i_holeType);
                        // This dictionary is shared with IsZFoldAvailableWithPunch, which builds
                        // the same kind of key, so an entry cached by either method answers both
                        // without a new query.
                        if (this.m_deviceCore.DeviceCapabilities.FoldingHolePunchConditionAlternative.ContainsKey(holePunchCondition))
                        {
                            isPunch = this.m_deviceCore.DeviceCapabilities.FoldingHolePunchConditionAlternative[holePunchCondition];
                        }
                        else
                        {
                            if (isMixedPaper)
                            {
                                // Both out values are filled by getFixedPaperSizeID; the zero
                                // defaults only satisfy definite assignment.
                                int unitPaperSize = 0;
                                int intNValue = 0;
                                // Splits the mixed size into a unit paper size and an N value, and
                                // both go to the mixed-paper cache method.
                                this.getFixedPaperSizeID(i_paperSize, out unitPaperSize, out intNValue);
                                // Fills the shared dictionary for this key using the unit size and
                                // N value, not the raw mixed size.
                                this.m_deviceCore.DeviceCapabilities.CachePunchAvailableWithZFoldForMixedPaper(holePunchCondition, unitPaperSize, intNValue);
                            }
                            else
                            {
                                // Plain paper is queried using the condition alone.
                                this.m_deviceCore.DeviceCapabilities.CachePunchAvailableWithZFold(holePunchCondition);
                            }

                            // Reads the entry the cache call is expected to have added for this
                            // key.
                            isPunch = this.m_deviceCore.DeviceCapabilities.FoldingHolePunchConditionAlternative[holePunchCondition];
                        }
                    }
                    catch (OutOfMemoryException exOutOfMemory)
                    {
                        // Out-of-memory is logged and rethrown unchanged.
                        CDtDefines.LOGGER.LogErrorException(exOutOfMemory);
                        throw;
                    }
                    catch (CIwException ciwEx)
                    {
                        // Rethrow connect error
                        if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                        {
                            // If the cache check for this device is incomplete, listeners are
                            // notified and a cache exception replaces the original.
                            this.notifyChangedDeviceCapabilities();
                            CDtDefines.LOGGER.LogErrorException(ciwEx);
                            throw new CDtDeviceCapabilityCacheException(ciwEx);
                        }

                        // After cache completion the CIwException is logged and rethrown.
                        CDtDefines.LOGGER.LogErrorException(ciwEx);
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is wrapped as CDtDeviceException with "BDV" and 1.
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                    }
                    finally
                    {
                        // The end log records isPunch on every exit, including false after a
                        // failure.
                        CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isPunch);
                    }
                });

            // isPunch holds the delegate's result once lockAccess returns.
            this.lockAccess(action);
            return isPunch;
        }

        /// <summary>Refer to whether it is possible to perform stapling when zfolding</summary>
        /// <param name="i_paperSize"> Paper size</param>
        /// <param name="i_paperOrient">Paper direction</param>
        /// <param name="i_bindingLocation">Rotation/ holed orientation</param>
        /// <param name="i_staplePos">Staple position</param>
        /// <returns>Determination result <c>true</c>: Device Support; <c>false</c>: Device do not Support</returns>
        [System.CLSCompliant(false)]
        public bool IsStapleAvailableWithZFold(int i_paperSize, int i_paperOrient, int i_bindingLocation, int i_staplePos)
        {
            // Starts false and is set only from FoldingStaplePosConditionAlternative.
            bool isStaple = false;

            Action action = new Action(
                delegate
                {
                    try
                    {
                        // Logs the four arguments at entry.
                        CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_paperSize, i_paperOrient, i_bindingLocation, i_staplePos);

                        // This key type is also used by IsZFoldAvailableWithStaple against the
                        // same dictionary.
                        CDtFoldingStaplePosCondition staplePosCondition = new CDtFoldingStaplePosCondition();
                        // The raw paper size is part of the key for both mixed and plain paper.
                        staplePosCondition.PaperSize = i_paperSize;
                        // Orientation is converted before binding location because the plain-paper
                        // conversion depends on it.
                        staplePosCondition.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);

                        // Mixed paper chooses both the binding handling and the cache method used
                        // on a miss.
                        bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(i_paperSize);
                        if (isMixedPaper)
                        {
                            // For mixed paper the binding value is stored unconverted; a negative
                            // value makes Convert.ToUInt32 throw, and the general catch wraps it.
                            staplePosCondition.BindingLocation = Convert.ToUInt32(i_bindingLocation, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // For plain paper the binding location is converted with the converted
                            // orientation.
                            staplePosCondition.BindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(i_bindingLocation, staplePosCondition.PaperOrient);
                        }

                        // The staple position is converted and completes the key.
                        staplePosCondition.StaplePos = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaplePosition(i_staplePos);
                        // A hit may come from an entry cached by IsZFoldAvailableWithStaple, since
                        // both read this dictionary with equal keys.
                        if (this.m_deviceCore.DeviceCapabilities.FoldingStaplePosConditionAlternative.ContainsKey(staplePosCondition))
                        {
                            isStaple = this.m_deviceCore.DeviceCapabilities.FoldingStaplePosConditionAlternative[staplePosCondition];
                        }
                        else
                        {
                            if (isMixedPaper)
                            {
                                int unitPaperSize = 0;
                                int intNValue = 0;
                                // Splits the mixed size into a unit paper size and an N value for
                                // the mixed-paper cache call.
                                this.getFixedPaperSizeID(i_paperSize, out unitPaperSize, out intNValue);
                                // Fills the dictionary for this key using the unit size and N
                                // value.
                                this.m_deviceCore.DeviceCapabilities.CacheStapleAvailableWithZFoldForMixedPaper(staplePosCondition, unitPaperSize, intNValue);
                            }
                            else
                            {
                                // Plain paper is queried using the condition alone.
                                this.m_deviceCore.DeviceCapabilities.CacheStapleAvailableWithZFold(staplePosCondition);
                            }

                            // Reads the entry the cache call is expected to have added.
                            isStaple = this.m_deviceCore.DeviceCapabilities.FoldingStaplePosConditionAlternative[staplePosCondition];
                        }
                    }
                    catch (OutOfMemoryException exOutOfMemory)
                    {
                        // Out-of-memory is logged and rethrown unchanged.
                        CDtDefines.LOGGER.LogErrorException(exOutOfMemory);
                        throw;
                    }
                    catch (CIwException ciwEx)
                    {
                        // Rethrow connect error
                        if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                        {
                            // While the capability cache check is incomplete, listeners are
                            // notified and a cache exception is thrown.
                            this.notifyChangedDeviceCapabilities();
                            CDtDefines.LOGGER.LogErrorException(ciwEx);
                            throw new CDtDeviceCapabilityCacheException(ciwEx);
                        }

                        // After completion the CIwException is logged and rethrown.
                        CDtDefines.LOGGER.LogErrorException(ciwEx);
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions are wrapped with "BDV" and 1.
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                    }
                    finally
                    {
                        // Logs isStaple on every exit.
                        CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isStaple);
                    }
                });

            // Returns the value the delegate stored.
            this.lockAccess(action);
            return isStaple;
        }

        /// <summary>Refer to whether it is possible to zfolding when stapling</summary>
        /// <param name="i_paperSize">Paper size</param>
        /// <param name="i_paperOrient">Paper direction</param>
        /// <param name="i_bindingLocation">Rotation/ holed orientation</param>
        /// <param name="i_staplePos">Staple position</param>
        /// <returns>Determination result <c>true</c>: Device Support; <c>false</c>: Device do not Support</returns>
        [System.CLSCompliant(false)]
        public bool IsZFoldAvailableWithStaple(int i_paperSize, int i_paperOrient, int i_bindingLocation, int i_staplePos)
        {
            // Starts false and is set only from FoldingStaplePosConditionAlternative.
            bool isZFold = false;

            Action action = new Action(
                delegate
                {
                    try
                    {
                        // Only paper size and staple position are passed to the entry log;
                        // orientation and binding location do not appear in it.
                        CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_paperSize, i_staplePos);

                        // Create IsAvailableDeviceCapability arg.
                        CDtFoldingStaplePosCondition staplePosCondition = new CDtFoldingStaplePosCondition();
                        // Key fields are built exactly as in IsStapleAvailableWithZFold, so equal
                        // arguments give equal keys.
                        staplePosCondition.PaperSize = i_paperSize;
                        // Orientation is converted first because the plain-paper binding
                        // conversion uses it.
                        staplePosCondition.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);

                        // Mixed paper selects the binding handling and the mixed-paper cache
                        // method.
                        bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(i_paperSize);
                        if (isMixedPaper)
                        {
                            // The mixed-paper binding value is stored unconverted; negative input
                            // overflows Convert.ToUInt32 and is wrapped by the general catch.
                            staplePosCondition.BindingLocation = Convert.ToUInt32(i_bindingLocation, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // The plain-paper binding location is converted with the converted
                            // orientation.
                            staplePosCondition.BindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(i_bindingLocation, staplePosCondition.PaperOrient);
                        }

                        // Converted staple position completes the key.
                        staplePosCondition.StaplePos = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaplePosition(i_staplePos);
                        // This is the dictionary IsStapleAvailableWithZFold also reads, so
                        // whichever method caches a key first supplies the answer for both.
                        if (this.m_deviceCore.DeviceCapabilities.FoldingStaplePosConditionAlternative.ContainsKey(staplePosCondition))
                        {
                            isZFold = this.m_deviceCore.DeviceCapabilities.FoldingStaplePosConditionAlternative[staplePosCondition];
                        }
                        else
                        {
                            if (isMixedPaper)
                            {
                                int unitPaperSize = 0;
                                int intNValue = 0;
                                // Splits the mixed size into a unit paper size and an N value.
                                this.getFixedPaperSizeID(i_paperSize, out unitPaperSize, out intNValue);
                                // Fills the shared dictionary using the Z-fold-with-staple query
                                // for mixed paper.
                                this.m_deviceCore.DeviceCapabilities.CacheZFoldAvailableWithStapleForMixedPaper(staplePosCondition, unitPaperSize, intNValue);
                            }
                            else
                            {
                                // Plain paper is queried using the condition alone.
                                this.m_deviceCore.DeviceCapabilities.CacheZFoldAvailableWithStaple(staplePosCondition);
                            }
                            // Reads the entry the cache call is expected to have added.
                            isZFold = this.m_deviceCore.DeviceCapabilities.FoldingStaplePosConditionAlternative[staplePosCondition];
                        }
                    }
                    catch (OutOfMemoryException exOutOfMemory)
                    {
                        // Out-of-memory is logged and rethrown unchanged.
                        CDtDefines.LOGGER.LogErrorException(exOutOfMemory);
                        throw;
                    }
                    catch (CIwException ciwEx)
                    {
                        // Rethrow connect error
                        if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                        {
                            // If the cache check is incomplete, listeners are notified and a cache
                            // exception is raised.
                            this.notifyChangedDeviceCapabilities();
                            CDtDefines.LOGGER.LogErrorException(ciwEx);
                            throw new CDtDeviceCapabilityCacheException(ciwEx);
                        }

                        // After completion the CIwException is logged and rethrown.
                        CDtDefines.LOGGER.LogErrorException(ciwEx);
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions are wrapped with "BDV" and 1.
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                    }
                    finally
                    {
                        // Logs isZFold on every exit.
                        CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isZFold);
                    }
                });

            // Returns the stored result after lockAccess.
            this.lockAccess(action);
            return isZFold;
        }

        /// <summary>Refer to whether it is possible to zfolding when holepunch is executed</summary>
        /// <param name="i_paperSize">Paper size</param>
        /// <param name="i_paperOrient">Paper direction</param>
        /// <param name="i_bindingLocation">Rotation/ holed orientation</param>
        /// <param name="i_holeType">Holing hole type</param>
        /// <returns>Determination result <c>true</c>: Device Support; <c>false</c>: Device do not Support</returns>
        [System.CLSCompliant(false)]
        public bool IsZFoldAvailableWithPunch(int i_paperSize, int i_paperOrient, int i_bindingLocation, int i_holeType)
        {
            // Starts false and is set only from FoldingHolePunchConditionAlternative.
            bool isZFold = false;

            Action action = new Action(
                delegate
                {
                    try
                    {
                        // Logs all four arguments at entry.
                        CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_paperSize, i_paperOrient, i_bindingLocation, i_holeType);

                        // Create IsAvailableDeviceCapability arg.
                        CDtFoldingHolePunchCondition holePunchCondition = new CDtFoldingHolePunchCondition();
                        // Key fields are built exactly as in IsPunchAvailableWithZFold, and both
                        // methods share this dictionary.
                        holePunchCondition.PaperSize = i_paperSize;
                        // Orientation is converted first for use by the plain-paper binding
                        // conversion.
                        holePunchCondition.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);

                        // Mixed paper selects the binding handling and the cache method used on a
                        // miss.
                        bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(i_paperSize);
                        if (isMixedPaper)
                        {
                            // For mixed paper the binding value is stored unconverted; a negative
                            // value overflows Convert.ToUInt32 and is wrapped by the general
                            // catch.
                            holePunchCondition.BindingLocation = Convert.ToUInt32(i_bindingLocation, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // For plain paper the binding location is converted using the
                            // converted orientation.
                            holePunchCondition.BindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(i_bindingLocation, holePunchCondition.PaperOrient);
                        }

                        // The converted hole type completes the key.
                        holePunchCondition.HolePunch = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfHolePunch(i_holeType);

                        // A hit may be an entry cached by IsPunchAvailableWithZFold with an equal
                        // key.
                        if (this.m_deviceCore.DeviceCapabilities.FoldingHolePunchConditionAlternative.ContainsKey(holePunchCondition))
                        {
                            isZFold = this.m_deviceCore.DeviceCapabilities.FoldingHolePunchConditionAlternative[holePunchCondition];
                        }
                        else
                        {
                            if (isMixedPaper)
                            {
                                int unitPaperSize = 0;
                                int intNValue = 0;
                                // Splits the mixed size into a unit paper size and an N value.
                                this.getFixedPaperSizeID(i_paperSize, out unitPaperSize, out intNValue);
                                // Fills the shared dictionary using the Z-fold-with-punch query
                                // for mixed paper.
                                this.m_deviceCore.DeviceCapabilities.CacheZFoldAvailableWithPunchForMixedPaper(holePunchCondition, unitPaperSize, intNValue);
                            }
                            else
                            {
                                // Plain paper is queried using the condition alone.
                                this.m_deviceCore.DeviceCapabilities.CacheZFoldAvailableWithPunch(holePunchCondition);
                            }

                            // Reads the entry the cache call is expected to have added.
                            isZFold = this.m_deviceCore.DeviceCapabilities.FoldingHolePunchConditionAlternative[holePunchCondition];
                        }
                    }
                    catch (OutOfMemoryException exOutOfMemory)
                    {
                        // Out-of-memory is logged and rethrown unchanged.
                        CDtDefines.LOGGER.LogErrorException(exOutOfMemory);
                        throw;
                    }
                    catch (CIwException ciwEx)
                    {
                        // Rethrow connect error
                        if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                        {
                            // While the cache check is incomplete, listeners are notified and a
                            // cache exception is thrown.
                            this.notifyChangedDeviceCapabilities();
                            CDtDefines.LOGGER.LogErrorException(ciwEx);
                            throw new CDtDeviceCapabilityCacheException(ciwEx);
                        }

                        // After completion the CIwException is logged and rethrown.
                        CDtDefines.LOGGER.LogErrorException(ciwEx);
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions are wrapped with "BDV" and 1.
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                    }
                    finally
                    {
                        // Logs isZFold on every exit.
                        CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isZFold);
                    }
                });

            // Returns the value stored by the delegate.
            this.lockAccess(action);
            return isZFold;
        }

        /// <summary>Check whether print style changed</summary>
        /// <param name="i_paperSize">Paper size</param>
        /// <param name="i_printstyle">Print Style</param>
        /// <param name="i_paperOrient">Paper direction</param>
        /// <param name="i_bindDirect">Rotation/ holed orientation</param>
        /// <returns>Print style after the change</returns>
        [System.CLSCompliant(false)]
        public DtPrintStyle CheckPrintStyleChanged(int i_paperSize, DtPrintStyle i_printstyle, DtPaperOrient i_paperOrient, DtBindingLocation i_bindDirect)
        {
            // Starts as the caller's style, so that style is what the end log shows if a setter
            // throws before the read-back.
            DtPrintStyle checkedPrintstyle = i_printstyle;

            Action action = new Action(
                delegate
                {
                    try
                    {
                        // Only paper size and print style are logged at entry.
                        CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_paperSize, i_printstyle);
                        // Paper size is written into the device mode before duplex is set, so the
                        // duplex setting is applied for this size.
                        this.m_deviceCore.DevModeManager.SetPaperSize(i_paperSize, this.DevMode.GetDevMode(), this.Name);
                        // Writes orientation, print style and binding into the same device mode;
                        // nothing is cached, and every call rewrites these settings.
                        this.m_deviceCore.DevModeManager.Set2SidedPrint((int)i_paperOrient, (int)i_printstyle, (int)i_bindDirect, this.DevMode.GetDevMode(), this.Name, false);
                        // Reads the duplex value back from the device mode to see what it actually
                        // holds after the settings were applied.
                        uint sides = this.m_deviceCore.DevModeManager.Get2SidedPrint(this.DevMode.GetDevMode());
                        // A read-back of 1 maps to BothSides; any other value, 0 included, maps to
                        // OneSide. For example, asking for BothSides on a size the device mode
                        // reverts to simplex returns OneSide.
                        if (1u == sides)
                        {
                            checkedPrintstyle = DtPrintStyle.BothSides;
                        }
                        else
                        {
                            checkedPrintstyle = DtPrintStyle.OneSide;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only one catch is present here, so out-of-memory and CIwException are
                        // also wrapped as CDtDeviceException with "BDV" and 1 instead of being
                        // passed on.
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                    }
                    finally
                    {
                        // Logs the resulting style on every exit.
                        CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", checkedPrintstyle);
                    }
                });

            // The resulting style is read only after lockAccess has run the delegate.
            this.lockAccess(action);
            return checkedPrintstyle;
        }

        /// <summary>Refer to whether it is possible to perform fold of Z fold in digital fixed paper when inseting paper</summary>
        /// <param name="i_paperSize">Paper size</param>
        /// <param name="i_paperOrient">Paper direction</param>
        /// <param name="i_bindingLocation">Rotation/ holed orientation</param>
        /// <returns>Determination result <c>true</c>: Device Support; <c>false</c>: Device do not Support</returns>
        [System.CLSCompliant(false)]
        public bool IsZFoldAvailableWithMixedPaper(int i_paperSize, int i_paperOrient, int i_bindingLocation)
        {
            // Starts false and is set only from ZFoldMixedPaperConditionAlternative.
            bool isZFold = false;

            Action action = new Action(
                delegate
                {
                    try
                    {
                        // No entry log is written here, although the end log in finally still
                        // runs.
                        CDtZFoldMixedPaperCondition zFoldCondition = new CDtZFoldMixedPaperCondition();
                        // i_paperSize is treated as a mixed size without an IsMixedPaper check; it
                        // is keyed raw and resolved below only on a cache miss.
                        zFoldCondition.PaperSize = i_paperSize;
                        // Orientation is converted, but binding location is not converted at all.
                        zFoldCondition.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);
                        // A negative binding value overflows Convert.ToUInt32 and is wrapped by
                        // the general catch.
                        zFoldCondition.BindingLocation = Convert.ToUInt32(i_bindingLocation, CultureInfo.InvariantCulture);

                        // A hit returns the cached answer without resolving the paper size.
                        if (this.m_deviceCore.DeviceCapabilities.ZFoldMixedPaperConditionAlternative.ContainsKey(zFoldCondition))
                        {
                            isZFold = this.m_deviceCore.DeviceCapabilities.ZFoldMixedPaperConditionAlternative[zFoldCondition];
                        }
                        else
                        {
                            // On a miss the output paper alternatives are fetched so the
                            // large-paper part of the mixed size can be resolved.
                            ReadOnlyCollection<DT_PAPERSIZE> outputPaperSizeAlternative = this.GetOutputPaperAlternative();
                            // Resolves the large-paper part to a fixed size ID, the only size
                            // passed to the cache query.
                            int unitPaperSize = (int)CDtMixedPaperInformation.GetFixedPaperSizeID(i_paperSize, DtComponentMixedPaper.LargePaper, outputPaperSizeAlternative);

                            // Fills the dictionary for this key using the resolved unit size.
                            this.m_deviceCore.DeviceCapabilities.CacheZFoldAvailableWithMixedPaper(zFoldCondition, unitPaperSize);
                            // Reads the entry the cache call is expected to have added.
                            isZFold = this.m_deviceCore.DeviceCapabilities.ZFoldMixedPaperConditionAlternative[zFoldCondition];
                        }
                    }
                    catch (OutOfMemoryException exOutOfMemory)
                    {
                        // Out-of-memory is logged and rethrown unchanged.
                        CDtDefines.LOGGER.LogErrorException(exOutOfMemory);
                        throw;
                    }
                    catch (CIwException ciwEx)
                    {
                        // Rethrow connect error
                        if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                        {
                            // If the cache check for this device is incomplete, listeners are
                            // notified and a cache exception is raised.
                            this.notifyChangedDeviceCapabilities();
                            CDtDefines.LOGGER.LogErrorException(ciwEx);
                            throw new CDtDeviceCapabilityCacheException(ciwEx);
                        }

                        // After completion the CIwException is logged and rethrown.
                        CDtDefines.LOGGER.LogErrorException(ciwEx);
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions are wrapped with "BDV" and 1.
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                    }
                    finally
                    {
                        // Logs isZFold on every exit.
                        CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isZFold);
                    }
                });

            // Returns the delegate's result.
            this.lockAccess(action);
            return isZFold;
        }

        /// <summary>Refer to whether paper is supported</summary>
        /// <param name="i_deviceCapability">Device Support</param>
        /// <param name="i_paperSize">Paper size</param>
        /// <returns>True is supported; False is not supported</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public bool IsAvailableDeviceCapability(DtDeviceCapability i_deviceCapability, int i_paperSize)
        {
            // Forwards to the three-argument overload with true as the last argument; that
            // overload, not this one, does the check.
            return this.IsAvailableDeviceCapability(i_deviceCapability, i_paperSize, true);
        }
        #endregion
    }
}
