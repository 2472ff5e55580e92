/*
 * Builds the lists of finishing options a device offers and picks device paper sizes for a
 * requested size. Each public method puts its work in a lambda and runs it through lockAccess,
 * then returns the value the lambda left in a captured local. The option lists are read from
 * caches on m_deviceCore.DeviceCapabilities; a missing entry is filled on demand, and each raw
 * device item value is converted to an attribute value. All the lambdas except the two Size-based
 * paper lookups share the same error handling, which wraps failures in
 * CDtDeviceCapabilityCacheException or CDtDeviceException. The Size-based lookups convert points
 * to tenths of a millimetre and match them against device sizes, then resolve the chosen ID
 * through GetMatchingPaperSize(int).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    public partial class CDtDevice : IDisposable
    {
        #region PublicMethod

        /// <summary>
        /// 折り加工のWrapperのメソッドを取得する
        /// </summary>
        /// <param name="i_paperSize">用紙サイズを指定する</param>
        /// <returns>折り加工のWrapperのメソッドを返す</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public ReadOnlyCollection<DT_FOLDING> GetFoldingAlternative(int i_paperSize)
        {
            // Set by the lambda below and returned once lockAccess has run it; it stays null if
            // the body fails before the assignment.
            ReadOnlyCollection<DT_FOLDING> readOnlyAlternativeList = null;

            // Start and end logging sit inside the lambda, so the finally block logs the outcome
            // on every exit path, including the rethrows.
            Action method = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_paperSize);

                    List<DT_FOLDING> alternativeForFolding = new List<DT_FOLDING>();

                    // Without the Folding capability the list stays empty, so the caller gets an
                    // empty collection, not null.
                    if (true == m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.Folding))
                    {
                        List<uint> foldingAlternativeForPaperSize = new List<uint>();
                        // Per-paper-size cache: the first request for a size asks the capability
                        // object to fill its entry, and later requests read the stored list
                        // directly.
                        if (false == m_deviceCore.DeviceCapabilities.FoldingAlternativeForPaperSize.ContainsKey(i_paperSize))
                        {
                            m_deviceCore.DeviceCapabilities.CacheFoldingAlternativeWithPaperSize(i_paperSize);
                        }
                        foldingAlternativeForPaperSize = m_deviceCore.DeviceCapabilities.FoldingAlternativeForPaperSize[i_paperSize];
                        // createFoldingAlternative turns the raw uint item values for this size
                        // into DT_FOLDING entries.
                        alternativeForFolding = createFoldingAlternative(foldingAlternativeForPaperSize);
                    }
                    readOnlyAlternativeList = new ReadOnlyCollection<DT_FOLDING>(alternativeForFolding);
                }
                catch (OutOfMemoryException e)
                {
                    // OutOfMemoryException is logged and rethrown unchanged, ahead of the wrapping
                    // catches below.
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    // While the capability cache check for this device name is not complete, a
                    // CIwException is reported as a cache problem: listeners are told the
                    // capabilities changed and the error is wrapped in
                    // CDtDeviceCapabilityCacheException. Once the check is complete, the original
                    // exception is rethrown as is.
                    if (false == CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw;
                    }
                }
                catch (Exception e)
                {
                    // Any other failure is logged and wrapped in CDtDeviceException with the tag
                    // "BDV" and code 1.
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", readOnlyAlternativeList);
                }
            };

            // After lockAccess returns, the collection built by the lambda is handed back.
            lockAccess(method);
            
            return readOnlyAlternativeList;
        }

        /// <summary>
        /// 折り方法のWrapperのメソッドを取得する
        /// </summary>
        /// <param name="i_paperSize">用紙サイズを指定する</param>
        /// <param name="i_folding">折り処理ができるかをDtFoldingで指定する</param>
        /// <returns>折り加工のWrapperのメソッドを返す</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public ReadOnlyCollection<int> GetFoldPatternAlternative(int i_paperSize, int i_folding)
        {
            // Stays null only if the body fails; a device without folding yields an empty
            // collection.
            ReadOnlyCollection<int> readOnlyAlternativeList = null;

            Action method = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_paperSize, i_folding);

                    // The condition is the cache key for fold patterns, so paper size and the
                    // converted folding value must both be set before the lookup.
                    CDtFoldPatternCondition condition = new CDtFoldPatternCondition();
                    List<int> alternativeForFoldPattern = new List<int>();

                    if (true == m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.Folding))
                    {
                        condition.PaperSize = i_paperSize;
                        // The caller passes an attribute value, and the key stores the device item
                        // value produced from it.
                        condition.Folding = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfFolding(i_folding);

                        // Fills the cache entry for this size and folding pair the first time the
                        // pair is requested.
                        if (false == m_deviceCore.DeviceCapabilities.FoldPatternAlternative.ContainsKey(condition))
                        {
                            m_deviceCore.DeviceCapabilities.CacheFoldPatternAlternative(condition);
                        }
                        List<uint> alternativeOfName = m_deviceCore.DeviceCapabilities.FoldPatternAlternative[condition];
                        for (int i = 0; i < alternativeOfName.Count; i++)
                        {
                            DtFoldPattern item = DtFoldPattern.None;
                            // Item values the converter rejects with ArgumentException are
                            // dropped, so the result can be shorter than the device list; other
                            // exceptions still end the call.
                            try
                            {
                                item = (DtFoldPattern)CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfFoldPattern(alternativeOfName[i]);
                            }
                            catch (ArgumentException)
                            {
                                continue;
                            }
                            // The cast to DtFoldPattern followed by Convert.ToInt32 gives back the
                            // integer the converter produced, so the list holds plain ints in
                            // device order.
                            alternativeForFoldPattern.Add((int)Convert.ToInt32(item, CultureInfo.InvariantCulture));
                        }
                    }
                    readOnlyAlternativeList = new ReadOnlyCollection<int>(alternativeForFoldPattern);
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    // Same cache-check rule as the other option lists: an incomplete check turns
                    // the CIwException into CDtDeviceCapabilityCacheException after listeners are
                    // notified.
                    if (false == CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw;
                    }
                }
                catch (Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", readOnlyAlternativeList);
                }
            };
            
            lockAccess(method);
            
            return readOnlyAlternativeList;
        }

        /// <summary>
        /// パンチのWrapperのメソッドを取得する
        /// </summary>
        /// <param name="i_paperSize">用紙サイズを指定する</param>
        /// <param name="i_paperOrient">用紙の向きを指定する</param>
        /// <param name="i_bindingLocation">製本位置を指定する</param>
        /// <param name="i_staple">とじかたを指定する</param>
        /// <param name="i_staplePos">とじ位置を指定する</param>
        /// <returns>パンチのWrapperのメソッドを返す</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public ReadOnlyCollection<DT_HOLEPUNCH> GetHolePunchAlternative(int i_paperSize, int i_paperOrient, int i_bindingLocation, int i_staple, int i_staplePos)
        {
            // Holds the punch options built inside the lambda, with each option's ID and its
            // display name from the device.
            ReadOnlyCollection<DT_HOLEPUNCH> readOnlyAlternativeList = null;

            Action method = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(
                        this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                        i_paperSize,
                        i_paperOrient,
                        i_bindingLocation,
                        i_staple,
                        i_staplePos);

                    List<DT_HOLEPUNCH> alternativeForHolePunch = new List<DT_HOLEPUNCH>();
                    // Without the HolePunch capability an empty collection is returned.
                    if (true == m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.HolePunch))
                    {
                        // The table from item value to display name is loaded once. An empty table
                        // counts as not loaded, so it is requested again on every call while the
                        // device reports no names.
                        if (0 == m_deviceCore.DeviceCapabilities.HolePunchString.Count)
                        {
                            m_deviceCore.DeviceCapabilities.CacheHolePunchString();
                        }
                        CDtHolePunchCondition condition = new CDtHolePunchCondition();

                        // Mixed-paper sizes need a separate output paper ID for the cache fill,
                        // while the condition key always keeps the requested size.
                        bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(i_paperSize);
                        int outputPaperID = 0;

                        if (isMixedPaper)
                        {
                            condition.PaperSize = i_paperSize;
                            condition.MixedPaper = 1u;

                            // The current output paper options are fetched so that
                            // GetFixedPaperSizeID can resolve the large paper of the mixed set.
                            // That ID is later passed to CacheHolePunchAlternative.
                            var o_paper = this.GetOutputPaperAlternative();

                            outputPaperID = CDtMixedPaperInformation.GetFixedPaperSizeID(i_paperSize, DtComponentMixedPaper.LargePaper, o_paper);
                        }
                        else
                        {
                            // For a single size, the key and the fill ID are both the requested
                            // size.
                            condition.PaperSize = i_paperSize;
                            condition.MixedPaper = 0u;
                            outputPaperID = i_paperSize;
                        }

                        condition.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);
                        // Convert.ToUInt32 throws OverflowException for a negative binding
                        // location, and the general catch then turns it into CDtDeviceException.
                        condition.BindingLocation = Convert.ToUInt32((Int32)i_bindingLocation, CultureInfo.InvariantCulture);

                        // Staple variants are mapped onto their base kind before conversion:
                        // AddonStaple is queried as EdgeStaple, and both double corner variants as
                        // CornerStaple. Any other value passes through unchanged, so
                        // CornerStapleDoubleRight gives the same Staple and StapleValue as
                        // CornerStaple.
                        switch (i_staple)
                        {
                            case (int)DtStaple.AddonStaple:
                                i_staple = (int)DtStaple.EdgeStaple;
                                break;
                            case (int)DtStaple.CornerStapleDoubleLeft:
                            case (int)DtStaple.CornerStapleDoubleRight:
                                i_staple = (int)DtStaple.CornerStaple;
                                break;
                        }

                        // Staple and StapleValue both come from the mapped staple value, and
                        // StaplePosition comes from i_staplePos.
                        condition.Staple = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaple(i_staple));
                        condition.StapleValue = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStapleValue(i_staple));
                        condition.StaplePosition = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaplePosition(i_staplePos));

                        // The lookup is keyed by the condition; outputPaperID is used only when
                        // the entry has to be filled.
                        if (false == m_deviceCore.DeviceCapabilities.HolePunchAlternative.ContainsKey(condition))
                        {
                            m_deviceCore.DeviceCapabilities.CacheHolePunchAlternative(condition, outputPaperID);
                        }
                        List<uint> alternativeOfName = m_deviceCore.DeviceCapabilities.HolePunchAlternative[condition];

                        for (int i = 0; i < alternativeOfName.Count; ++i)
                        {
                            uint itemValue = alternativeOfName[i];
                            // Only item values that also have an entry in the name table are
                            // returned; the rest are skipped without error.
                            if (m_deviceCore.DeviceCapabilities.HolePunchString.ContainsKey(itemValue))
                            {
                                // Placeholder values, overwritten below before the entry is added.
                                DT_HOLEPUNCH hp = new DT_HOLEPUNCH(DtHolePunch.Off, "");

                                try
                                {
                                    hp.HolePunchID = (DtHolePunch)CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfHolePunch(itemValue);
                                }
                                catch (ArgumentException)
                                {
                                    // An item value the converter rejects is skipped, the same way
                                    // as in the other option lists.
                                    continue;
                                }

                                // The display name comes from the device table for the same item
                                // value, not from the converted ID.
                                hp.Name = m_deviceCore.DeviceCapabilities.HolePunchString[itemValue];
                                alternativeForHolePunch.Add(hp);
                            }
                        }
                    }

                    readOnlyAlternativeList = new ReadOnlyCollection<DT_HOLEPUNCH>(alternativeForHolePunch);
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    if (false == CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw;
                    }
                }
                catch (Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", readOnlyAlternativeList);
                }
            };

            lockAccess(method);
            
            return readOnlyAlternativeList;
        }

        /// <summary>
        /// だけ版印刷配色のWrapperのメソッドを取得する
        /// </summary>
        /// <returns>だけ版印刷配色のWrapperのメソッドを返す</returns>
        public ReadOnlyCollection<int> GetTwoToneColorCombinationsAlternative()
        {
            // Filled by the lambda with the two-tone color combinations as attribute values.
            ReadOnlyCollection<int> readOnlyAlternativeList = null;

            Action method = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                    List<int> alternativeForTwoToneColorCombinations = new List<int>();

                    // There is no capability check here, so the cache is always consulted. An
                    // empty cache is treated as unfilled, and the fill is retried on each call
                    // while the device reports nothing.
                    if (0 == m_deviceCore.DeviceCapabilities.TwoToneColorAlternative.Count)
                    {
                        m_deviceCore.DeviceCapabilities.CacheTwoToneColorCombinationsAlternative();
                    }

                    for (int i = 0; i < m_deviceCore.DeviceCapabilities.TwoToneColorAlternative.Count; i++)
                    {
                        DtTwoToneColorCombinations item = DtTwoToneColorCombinations.None;
                        // Rejected item values are skipped, so the result keeps device order
                        // without them.
                        try
                        {
                            item = (DtTwoToneColorCombinations)CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfTwoToneColorCombinations(m_deviceCore.DeviceCapabilities.TwoToneColorAlternative[i]);
                        }
                        catch (ArgumentException)
                        {
                            continue;
                        }

                        // Boxing the enum through Convert.ToInt32 gives the converter's integer
                        // value back.
                        alternativeForTwoToneColorCombinations.Add((int)Convert.ToInt32(item, CultureInfo.InvariantCulture));
                    }
                    readOnlyAlternativeList = new ReadOnlyCollection<int>(alternativeForTwoToneColorCombinations);
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    // Cache problems are reported the same way as in the other option lists.
                    if (false == CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw;
                    }
                }
                catch (Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", readOnlyAlternativeList);
                }
            };

            lockAccess(method);

            return readOnlyAlternativeList;
        }

        /// <summary>
        /// 出力先のWrapperのメソッドを取得する
        /// </summary>
        /// <returns>出力先のWrapperのメソッドを返す</returns>
        public ReadOnlyCollection<int> GetOutputMethodAlternative()
        {
            // Filled by the lambda; stays empty when the OutputMethod capability is absent.
            ReadOnlyCollection<int> readOnlyAlternativeList = null;

            Action method = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                    List<int> alternativeForOutputDestination = new List<int>();

                    if (true == m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.OutputMethod))
                    {
                        // An empty cache is treated as unfilled and fetched again.
                        if (0 == m_deviceCore.DeviceCapabilities.OutputMethodAlternative.Count)
                        {
                            m_deviceCore.DeviceCapabilities.CacheOutputMethodAlternative();
                        }

                        List<uint> alternative = m_deviceCore.DeviceCapabilities.OutputMethodAlternative;

                        // m_useOutputMethodAlternativeList decides which item values may appear
                        // and in what order. When it is null or empty, it is replaced by the
                        // default 0, 1, 2 and kept in the field for later calls.
                        if (null == m_useOutputMethodAlternativeList || (0 == m_useOutputMethodAlternativeList.Count))
                        {
                            m_useOutputMethodAlternativeList = new List<uint>()
                            {
                                0u
                                , 1u
                                , 2u
                            };
                        }

                        // The destination setting is compared with 3u; when it matches, item value
                        // 0 is left out, as the comment below notes.
                        bool IsOutputDestinationPrinter = m_deviceCore.OutPutDestinationSetting == 3u;

                        // Output order follows the allow-list, not the device list, and a value is
                        // kept only if the device list contains it. For example, a device list {2,
                        // 0} with the default allow-list and a destination other than 3 gives the
                        // attribute values for 0 and then 2.
                        foreach (uint alt in m_useOutputMethodAlternativeList)
                        {
                            if ((alt == 0u) && (IsOutputDestinationPrinter))
                            {
                                //出力先がプリンタで出力方法がトレイの場合、出力方法は無し。
                                continue;
                            }

                            if (alternative.Contains(alt))
                            {
                                // Unlike the other lists, no ArgumentException is caught here, so
                                // if this conversion throws, the call ends with CDtDeviceException
                                // from the general catch.
                                int attributeValue = CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfOutputMethod(alt);
                                alternativeForOutputDestination.Add(attributeValue);
                            }
                        }
                    }

                    readOnlyAlternativeList = new ReadOnlyCollection<int>(alternativeForOutputDestination);
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    if (false == CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw;
                    }
                }
                catch (Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", readOnlyAlternativeList);
                }
            };

            lockAccess(method);

            return readOnlyAlternativeList;
        }

        /// <summary>
        /// 指定されたサイズに適切な用紙を取得する
        /// </summary>
        /// <param name="i_paperSize">取得対象サイズ</param>
        /// <returns>指定サイズに適切な用紙サイズ情報</returns>
        public DT_PAPERSIZE? GetMatchingPaperSize(int i_paperSize)
        {
            // Null means the device could not give a width and height for the ID.
            DT_PAPERSIZE? result = null;

            Action method = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_paperSize);

                    short width = 0;
                    short height = 0;

                    // Convert.ToInt16 throws OverflowException for IDs outside the short range,
                    // and that error is wrapped in CDtDeviceException. On success, width and
                    // height come back in tenths of a millimetre.
                    if (m_deviceCore.DeviceCapabilities.GetMatchingPaperWidthHeight(Convert.ToInt16(i_paperSize), out width, out height))
                    {
                        double dw = Convert.ToDouble(width);
                        double dh = Convert.ToDouble(height);
                        // Dividing by 10 gives millimetres before the conversion to points; for
                        // example, 2970 becomes 297.0 mm.
                        Int32 w = CIwUnitConverter.MmToPt(dw / 10);
                        Int32 h = CIwUnitConverter.MmToPt(dh / 10);

                        // The display name is read from OutputPaperInfo, indexed by the same paper
                        // ID.
                        string paperName = m_deviceCore.DeviceCapabilities.OutputPaperInfo[i_paperSize].paperName;

                        result = new DT_PAPERSIZE(i_paperSize, w, h, paperName);
                    }
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    // A CIwException from the size lookup follows the same cache-check rule as the
                    // option lists.
                    if (false == CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw;
                    }
                }
                catch (Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
                }
                finally
                {
                    // Logs the nullable result, which is null when no match was found.
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, GetType().Name + ".Return = {0}", result);
                }
            };

            lockAccess(method);

            return result;
        }

        /// <summary>
        /// サイズに一致、もしくはそれに一番近い用紙サイズを取得する
        /// </summary>
        /// <param name="i_paperSize">取得対象サイズ(巨大紙情報 : 単位Pt)</param>
        /// <returns>最適な用紙サイズ、もしくは巨大紙情報(Normal)</returns>
        public DT_PAPERSIZE? GetMatchingPaperSize(Size i_paperSize)
        {
            // Null both when nothing matches and when any step fails, because the catch below
            // swallows every exception except OutOfMemoryException.
            DT_PAPERSIZE? result = null;

            Action method = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_paperSize);

                    // The input is in points. It is converted to millimetres here and to tenths of
                    // a millimetre below, the unit the capability matcher works in.
                    double width = CIwUnitConverter.PtToMm(i_paperSize.Width);
                    double height = CIwUnitConverter.PtToMm(i_paperSize.Height);
                    double belowValue1st = CIwUnitConverter.PtToMm(CDtOutputPaperMatchingManager.PaperSizeBelowValue1st);
                    double aboveValue1st = CIwUnitConverter.PtToMm(CDtOutputPaperMatchingManager.PaperSizeAboveValue1st);

                    // Adding 0.5 before the cast rounds non-negative sizes to the nearest tenth:
                    // 150.04 mm gives 1500.9, cast to 1500, while 150.05 mm gives 1501.0, cast to
                    // 1501. The checked cast throws OverflowException above 3276.7 mm, and that
                    // error becomes a null result.
                    short paperWidth = checked((short)((width * 10) + 0.5));
                    short paperHeight = checked((short)((height * 10) + 0.5));

                    // The first-pass tolerances below and above the requested size, converted to
                    // tenths of a millimetre with the same rounding.
                    short belowToMatch = checked((short)((belowValue1st * 10) + 0.5));
                    short aboveToMatch = checked((short)((aboveValue1st * 10) + 0.5));

                    short outPaper = -1;

                    // Every known size is a candidate, and only the first tolerance pass is tried;
                    // there is no fallback to a nearest size.
                    if (true == m_deviceCore.DeviceCapabilities.GetMatchingPaperSize(DtPaperSizeFilter.NonFilter, paperWidth, paperHeight, belowToMatch, aboveToMatch, out outPaper))
                    {
                        // Calls the integer overload to build the DT_PAPERSIZE. That overload may
                        // return null, and its CDtDeviceException is absorbed by the catch here.
                        result = this.GetMatchingPaperSize((int)outPaper);
                    }
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogWarning(ex.ToString());
                    result = null;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
                }
            };

            lockAccess(method);

            return result;
        }

        /// <summary>
        /// サイズに一致、もしくはそれに一番近い用紙サイズを取得する(巨大紙モードにあったマッチング)
        /// </summary>
        /// <param name="i_paperSize">取得対象サイズ</param>
        /// <param name="i_customPaperMode">巨大紙モード</param>
        /// <returns>最適な用紙サイズ、もしくは巨大紙情報(Normal or Custom) </returns>
        [CLSCompliant(false)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public DT_PAPERSIZE? GetNearestPaperSize(Size i_paperSize, DtCustomPaperMode i_customPaperMode)
        {
            // Null when none of the three matching steps finds a size, or when any step fails.
            DT_PAPERSIZE? result = null;

            Action method = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_paperSize, i_customPaperMode);

                    // Same unit handling as the Size overload of GetMatchingPaperSize: points,
                    // then millimetres, then tenths of a millimetre.
                    double width = CIwUnitConverter.PtToMm(i_paperSize.Width);
                    double height = CIwUnitConverter.PtToMm(i_paperSize.Height);
                    double belowValue1st = CIwUnitConverter.PtToMm(CDtOutputPaperMatchingManager.PaperSizeBelowValue1st);
                    double aboveValue1st = CIwUnitConverter.PtToMm(CDtOutputPaperMatchingManager.PaperSizeAboveValue1st);

                    // The second tolerance pair, used only when the first pass misses and no
                    // custom size is chosen.
                    double belowValue2nd = CIwUnitConverter.PtToMm(CDtOutputPaperMatchingManager.PaperSizeBelowValue2nd);
                    double aboveValue2nd = CIwUnitConverter.PtToMm(CDtOutputPaperMatchingManager.PaperSizeAboveValue2nd);



                    short paperWidth = checked((short)((width * 10) + 0.5));
                    short paperHeight = checked((short)((height * 10) + 0.5));

                    short belowToMatch = checked((short)((belowValue1st * 10) + 0.5));
                    short aboveToMatch = checked((short)((aboveValue1st * 10) + 0.5));

                    // Rounded and range-checked like the sizes above, so an oversized tolerance
                    // also ends in a null result.
                    short belowToNearest = checked((short)((belowValue2nd * 10) + 0.5));
                    short aboveToNearest = checked((short)((aboveValue2nd * 10) + 0.5));

                    short outPaper = -1;

                    bool found = false;

                    // In custom paper mode Use, every known size is a candidate; otherwise
                    // MatchOriginalSizeFilter applies to every matching step below.
                    DtPaperSizeFilter filter = (DtCustomPaperMode.Use == i_customPaperMode) ? DtPaperSizeFilter.NonFilter : DtPaperSizeFilter.MatchOriginalSizeFilter;

                    // ラベル紙指定だけど当たらない時もあるので２回呼び出す
                    bool matched1st = m_deviceCore.DeviceCapabilities.GetMatchingPaperSize(filter, paperWidth, paperHeight, belowToMatch, aboveToMatch, out outPaper);
                    // Each step's outcome is logged, which shows which step finally chose the
                    // paper.
                    CDtDefines.LOGGER.LogComment(1, "1st Matching : {0}", matched1st);
                    if (true == matched1st)
                    {
                        found = true;
                    }
                    else
                    {
                        // After a first-pass miss, Use mode on a device with custom paper chooses
                        // ID 0, a custom size, and skips the wider searches. Such a caller never
                        // reaches the second tolerance or the nearest-size step.
                        if ((DtCustomPaperMode.Use == i_customPaperMode) && m_deviceCore.DeviceCapabilities.IsAvailableCustomPaper)
                        {
                            outPaper = 0;
                            found = true;
                        }
                        else
                        {
                            // The wider second tolerance is tried with the same filter before
                            // falling back to the nearest size.
                            bool matched2nd = m_deviceCore.DeviceCapabilities.GetMatchingPaperSize(filter, paperWidth, paperHeight, belowToNearest, aboveToNearest, out outPaper);
                            CDtDefines.LOGGER.LogComment(1, "2nd Matching : {0}", matched2nd);
                            if (true == matched2nd)
                            {
                                found = true;
                            }
                            else
                            {
                                // Last resort: the nearest size with no tolerance bounds. If this
                                // also fails, found stays false and the result is null.
                                bool matched3rd = m_deviceCore.DeviceCapabilities.GetNearestPaperSize(filter, paperWidth, paperHeight, out outPaper);
                                CDtDefines.LOGGER.LogComment(1, "3rd Matching : {0}", matched3rd);
                                if (true == matched3rd)
                                {
                                    found = true;
                                }
                            }
                        }
                    }

                    if (true == found)
                    {
                        // ID 0 is handled as a custom size whichever step produced it. The
                        // requested point size is kept, but each dimension is clamped to the range
                        // from GetMinPaperSize and GetMaxPaperSize. For example, with a minimum
                        // width of 200 and a maximum of 900, a requested width of 1000 becomes
                        // 900, while an in-range height is unchanged.
                        if (outPaper == 0)
                        {
                            int paperSizeWidth = i_paperSize.Width;
                            int paperSizeHeight = i_paperSize.Height;

                            Size paperSizeMax = this.GetMaxPaperSize();
                            Size paperSizeMin = this.GetMinPaperSize();

                            if (i_paperSize.Width < paperSizeMin.Width)
                            {
                                paperSizeWidth = paperSizeMin.Width;
                            }
                            else if (paperSizeMax.Width < i_paperSize.Width)
                            {
                                paperSizeWidth = paperSizeMax.Width;
                            }

                            if (i_paperSize.Height < paperSizeMin.Height)
                            {
                                paperSizeHeight = paperSizeMin.Height;
                            }
                            else if (paperSizeMax.Height < i_paperSize.Height)
                            {
                                paperSizeHeight = paperSizeMax.Height;
                            }

                            // A custom size carries ID 0, the clamped point size and an empty
                            // name.
                            result = new DT_PAPERSIZE((int)outPaper, paperSizeWidth, paperSizeHeight, "");
                        }
                        else
                        {
                            // A standard size is resolved by the integer overload, which can still
                            // return null.
                            result = this.GetMatchingPaperSize((int)outPaper);
                        }
                    }
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogWarning(ex.ToString());
                    result = null;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
                }
            };

            // The result is read back after the lambda has run, as in the other methods.
            lockAccess(method);

            return result;
        }
        #endregion
    }
}
