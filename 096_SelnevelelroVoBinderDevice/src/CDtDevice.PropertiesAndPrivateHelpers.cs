namespace Selnevel.elroVo.Binder.Device
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.Reflection;
    using System.Security.Permissions;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Wrapper.CCDSDK.Common;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.DocumentModel.Common.Exceptions;

    /// <summary>
    /// Device wrapper class.
    /// </summary>
    public partial class CDtDevice : IDisposable
    {
        #region Public methods

        #region Public Properties

        /// <summary>
        /// Gets or set printer name selected.
        /// In set accessor, it calls SelectPrinter of device core class.
        /// </summary>
        public string Name
        {
            get
            {
                string name = string.Empty;
                // The delegate cannot return a value, so the result is captured in a local. The
                // read runs under the same lock as every other device access.
                Action action = delegate()
                {
                    name = this.m_deviceCore.Name;
                };
                lockAccess(action);
                return name;
            }

            [SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
            set
            {
                Action action = delegate()
                {
                    try
                    {
                        CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                        // Resources held for the previous printer are released before the new one
                        // is selected. If SelectPrinter then fails, the device is left with
                        // nothing held.
                        this.ReleaseResource();
                        this.m_deviceCore.SelectPrinter(value, null);
                    }
                    catch (OutOfMemoryException e)
                    {
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw;
                    }
                    catch (CIwException e)
                    {
                        // Check whether the Device Capability cache is completed, and judge whether the exception by a cache failure occurs.
                        if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                        {
                            // Destroy the Device Capability cache of all the Devices, and notify the information to the Manager.
                            this.notifyChangedDeviceCapabilities();
                            CDtDefines.LOGGER.LogErrorException(e);
                            throw new CDtDeviceCapabilityCacheException(e);
                        }

                        CDtDefines.LOGGER.LogErrorException(e);
                        throw;
                    }
                    catch (Exception e)
                    {
                        Type exceptionType = e.GetType();
                        CDtDefines.LOGGER.LogErrorException(e);

                        // CDtDevice throws the exception as it is since the exception in device core is an expected one.
                        if (exceptionType == typeof(InvalidPrinterException))
                        {
                            throw;
                        }

                        // Any other failure is wrapped with this method name and the code "BDV" 1.
                        throw new CDtDeviceException(System.Reflection.MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
                    }
                    finally
                    {
                        CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                    }
                };

                lockAccess(action);
            }
        }

        /// <summary>
        /// Gets whether it can print or not.
        /// </summary>
        public bool IsActive
        {
            get
            {
                bool isActive = false;
                Action action = delegate()
                {
                    // This reports whether a printer is currently selected, not whether it is
                    // online.
                    isActive = this.m_deviceCore.IsSelectedPrinter();
                };
                lockAccess(action);
                return isActive;
            }
        }

        /// <summary>
        /// Gets a upper limit value to be able to print per one time of device.
        /// </summary>
        public int MaxCopies
        {
            get
            {
                int maxCopies = 0;
                Action action = delegate()
                {
                    // This reads the capability cache, so the value reflects the printer selected
                    // at the time the cache was filled.
                    maxCopies = this.m_deviceCore.DeviceCapabilities.MaxCopies;
                };
                lockAccess(action);
                return maxCopies;
            }
        }

        /// <summary>
        /// Gets a device mode handle to device.
        /// </summary>
        public CDtDevModeHandle DevMode
        {
            get
            {
                CDtDevModeHandle devmode = null;
                Action action = delegate()
                {
                    // The handle belongs to the device core. Callers receive the same object the
                    // setters write into.
                    devmode = this.m_deviceCore.DevMode;
                };
                lockAccess(action);
                return devmode;
            }
        }

        /// <summary>
        /// Gets a driver name of device.
        /// </summary>
        public string DriverName
        {
            get
            {
                string driverName = string.Empty;
                Action action = delegate()
                {
                    driverName = this.m_deviceCore.DriverName;
                };
                lockAccess(action);
                return driverName;
            }
        }
        #endregion
        #endregion

        #region Private methods

        /// <summary>
        /// It calls the SetCcdSdkItem of CDtDevModeManager
        /// </summary>
        /// <param name="i_attributeID">Attribute ID of print condition.</param>
        /// <param name="i_printSettings">Set values of all print conditions.</param>
        private void setCcdSdkItem(DtAttribute i_attributeID, SortedList<DtAttribute, object> i_printSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_attributeID, i_printSettings });

                IwItemID printerFunctionItem = IwItemID.IwItemIdNone;
                uint value = 0;
                bool isSkipSetting = false;

                // The staple position is set only when staple is selected.
                if (i_attributeID == DtAttribute.WIN32DEVMODE_STAPLE_POSITION)
                {
                    DtStaple staple = (DtStaple)i_printSettings[DtAttribute.WIN32DEVMODE_STAPLE];
                    if (staple != DtStaple.DtStaple_Staple)
                    {
                        isSkipSetting = true;
                    }
                }
                if (!isSkipSetting)
                {
                    printerFunctionItem = CDtCcdSdkIDConverter.ConvertAttributeIDToItemID(i_attributeID);

                    // The ID for introducing paper for D-Finish need fix
                    if (printerFunctionItem == IwItemID.Staple)
                    {
                        DtStaple i_staple_setting = (DtStaple)i_printSettings[DtAttribute.WIN32DEVMODE_STAPLE];
                        if (i_staple_setting == DtStaple.DtStaple_NeedleFixDFNS)
                        {
                            printerFunctionItem = IwItemID.IwItemIdDFNSPaperOrientation;
                        }
                        else if (i_staple_setting == DtStaple.DtStaple_NeedleFixPFNA)
                        {
                            printerFunctionItem = IwItemID.IwItemIdPFNAPaperOrientation;
                        }
                        else if (i_staple_setting == DtStaple.DtStaple_NeedleFixPFNE)
                        {
                            printerFunctionItem = IwItemID.IwItemIdPFNEPaperOrientation;
                        }
                    }

                    // The setting values stored in DT IDs are not required to execute the conversion process.
                    bool isExistItem = m_deviceCore.DeviceCapabilities.AvailableItemList.ContainsKey(printerFunctionItem);
                    // An item the printer does not list in AvailableItemList raises
                    // ArgumentException. The apply loop treats that as "not supported" and moves
                    // on to the next attribute.
                    if (isExistItem)
                    {
                        // The list is built on first use and rebuilt if emptied. Items in it take
                        // the stored number as the raw driver value. Convert.ToUInt32 throws
                        // OverflowException for a negative value.
                        if (m_nonConvertValueItemList == null || m_nonConvertValueItemList.Count == 0)
                        {
                            m_nonConvertValueItemList = new List<IwItemID>();
                            m_nonConvertValueItemList.Add(IwItemID.IwItemIdWindowsDevModePermanentParameter);
                            m_nonConvertValueItemList.Add(IwItemID.IwItemIdNup);
                        }

                        if (m_nonConvertValueItemList.Contains(printerFunctionItem))
                        {
                            value = Convert.ToUInt32(i_printSettings[i_attributeID], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // All other items store attribute values that need converting to the
                            // driver's item value. The stored object must therefore convert to
                            // Int32.
                            value = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValue(i_attributeID, Convert.ToInt32(i_printSettings[i_attributeID], CultureInfo.InvariantCulture));
                        }

                        m_deviceCore.DevModeManager.SetCcdSdkItem(printerFunctionItem, m_deviceCore.DevMode.GetDevMode(), value);
                    }
                    else
                    {
                        // The message names the attribute that could not be set.
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, "この属性はDEVMODEに設定不可：{0}", i_attributeID);
                        throw new ArgumentException(errorMessage);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get a print area.
        /// </summary>
        /// <param name="i_paperSize">Paper size.</param>
        /// <param name="i_paperOrient">Paper orient.</param>
        /// <returns>Print area.</returns>
        [SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        private Rectangle? getPrintableArea(System.Drawing.Printing.PaperSize i_paperSize, int i_paperOrient)
        {
            Rectangle? printableArea = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_paperSize, i_paperOrient });
                CDtPrintableAreaCondition printableAreaCondition = new CDtPrintableAreaCondition();
                printableAreaCondition.PaperSize = i_paperSize;
                printableAreaCondition.Orientation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);

                CDtDeviceCapabilities device = m_deviceCore.DeviceCapabilities;
                // Printable areas are cached per paper size and orientation. The driver is queried
                // only the first time a combination is seen.
                if (!device.PrintableArea.ContainsKey(printableAreaCondition))
                {
                    // RawKind 0 is PaperKind.Custom. A custom size has no standard form for the
                    // driver to look up, so it is cached through a separate path.
                    if (i_paperSize.RawKind == 0)
                    {
                        device.CacheCustomPaperPrintableArea(printableAreaCondition, m_deviceCore.DriverName, m_deviceCore.Name);
                    }
                    else
                    {
                        device.CachePrintableArea(printableAreaCondition, m_deviceCore.DriverName, m_deviceCore.Name);
                    }
                }

                RectangleF printableAreaInfo = device.PrintableArea[printableAreaCondition];
                int topLeftX = 0;
                int topLeftY = 0;
                int areaWidth = 0;
                int areaLength = 0;

                // A device driver does not return print margin value.
                if (printableAreaInfo.IsEmpty == true)
                {
                    topLeftX = 0;
                    topLeftY = 0;
                    // Orientation 1 keeps width and height as given, and any other value swaps
                    // them. PaperSize dimensions are in hundredths of an inch, so 850 becomes 8.5
                    // inches before conversion to points.
                    if (i_paperOrient == 1)
                    {
                        areaWidth = CIwUnitConverter.InchToPt(i_paperSize.Width / 100.0);
                        areaLength = CIwUnitConverter.InchToPt(i_paperSize.Height / 100.0);
                    }
                    else
                    {
                        areaLength = CIwUnitConverter.InchToPt(i_paperSize.Width / 100.0);
                        areaWidth = CIwUnitConverter.InchToPt(i_paperSize.Height / 100.0);
                    }
                }
                else
                {
                    double left = Convert.ToDouble(printableAreaInfo.Left);
                    double top = Convert.ToDouble(printableAreaInfo.Top);
                    double width = Convert.ToDouble(printableAreaInfo.Width);
                    double height = Convert.ToDouble(printableAreaInfo.Height);

                    // Driver margins are in tenths of a millimetre. For example, 42 becomes 4.2 mm
                    // before conversion to points.
                    topLeftX = CIwUnitConverter.MmToPt(left / 10.0);
                    topLeftY = CIwUnitConverter.MmToPt(top / 10.0);
                    areaWidth = CIwUnitConverter.MmToPt(width / 10.0);
                    areaLength = CIwUnitConverter.MmToPt(height / 10.0);
                }

                printableArea = new Rectangle(topLeftX, topLeftY, areaWidth, areaLength);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { printableArea });
            }

            return printableArea;
        }

        /// <summary>
        /// get color mode.
        /// </summary>
        /// <returns>Color mode.</returns>
        private int getColorMode()
        {
            // If reading fails, the exception propagates. This default only shows in the
            // end-of-function log.
            int o_attributeColorMode = (int)DtColorMode.Monochrome;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                uint ccdSdkValue = m_deviceCore.DevModeManager.GetColorMode(m_deviceCore.DevMode.GetDevMode());
                o_attributeColorMode = CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfColorMode(ccdSdkValue);

                // Only X-Book GW 2 Color that can use "for Mono" has the function of "two tone color" "for Mono".
                // When "ECO/Mono" is specified about X-Book GW2 Mono, two tone color is set.
                if (o_attributeColorMode == Convert.ToInt32(DtColorMode.Monochrome, CultureInfo.InvariantCulture))
                {
                    bool isMonoEmpSupported = IsAvailableDeviceCapability(DtDeviceCapability.TwoTonePrint);
                    if (isMonoEmpSupported)
                    {
                        uint intMonoEmpCheckValue = m_deviceCore.DevModeManager.GetCcdSdkItem(IwItemID.IwItemIdMonoConversion, m_deviceCore.DevMode.GetDevMode());
                        if (intMonoEmpCheckValue == (UInt32)Parameter.DtParameter_MonoColor.DtParameter_MonoColor_TwoToneColor)
                        {
                            o_attributeColorMode = Convert.ToInt32(DtColorMode.DtColorMode_EcoMono, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (CIwAPIException)
            {
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { o_attributeColorMode });
            }

            return o_attributeColorMode;
        }

        /// <summary>
        /// Set color mode.
        /// </summary>
        /// <param name="i_color">Color Mode Type.</param>
        /// <param name="io_devMode">The pointer of DEVMODE.</param>
        /// <param name="i_printerName">Printer Name.</param>
        private void setColorMode(int i_color, IntPtr io_devMode, string i_printerName)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_color, io_devMode, i_printerName });
                int attributeColor = i_color;
                bool specialCase = false;
                uint ccdSdkValue;

                // A device without color printing is set to mono when it supports auto color.
                if (attributeColor == (int)DtColorMode.Color)
                {
                    if (!IsAvailableDeviceCapability(DtDeviceCapability.ColorPrint))
                    {
                        if (IsAvailableDeviceCapability(DtDeviceCapability.AutoColorPrint))
                        {
                            attributeColor = (int)DtColorMode.Monochrome;
                        }
                        else
                        {
                            ArgumentException e = new ArgumentException("setColorMode", "i_color");
                            throw e;
                        }
                    }
                }

                // ECO/Mono is set as mono with two tone color on a device that supports it.
                else if (attributeColor == (int)DtColorMode.DtColorMode_EcoMono)
                {
                    bool isAutoCEPSupported = IsAvailableDeviceCapability(DtDeviceCapability.AutoColorPrint);
                    if (isAutoCEPSupported)
                    {
                        bool isSpecial2TCSupported = IsAvailableDeviceCapability(DtDeviceCapability.TwoTonePrint);
                        if (isSpecial2TCSupported)
                        {
                            attributeColor = Convert.ToInt32(DtColorMode.Monochrome, CultureInfo.InvariantCulture);
                            specialCase = true;
                        }
                    }

                    if (specialCase == false)
                    {
                        ArgumentException e = new ArgumentException("setColorMode", "i_color");
                        throw e;
                    }
                }

                // After the remapping above, only plain color, mono and any other value passed in
                // unchanged reach the converter.
                ccdSdkValue = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfColorMode(attributeColor);

                m_deviceCore.DevModeManager.SetColorMode(ccdSdkValue, io_devMode, i_printerName);

                if (specialCase == true)
                {
                    m_deviceCore.DevModeManager.SetCcdSdkItem(IwItemID.IwItemIdMonoConversion, m_deviceCore.DevMode.GetDevMode(), (uint)Parameter.DtParameter_MonoColor.DtParameter_MonoColor_TwoToneColor);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get inserter information.
        /// </summary>
        /// <param name="i_paperSize">PaperSize.</param>
        /// <param name="i_printStyle">printStyle.</param>
        /// <param name="io_inserterInfo">The Inserter for use information.</param>
        private void getInserterInfo(int i_paperSize, DtPrintStyle i_printStyle, List<DT_PAPERBININFO> io_inserterInfo)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDevice." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_paperSize, i_printStyle, io_inserterInfo });

                // When inserter restrictions apply to this print style, the list is left exactly
                // as passed in.
                bool isSubstituteAlarmCheck = m_deviceCore.DeviceCapabilities.IsInserterRestrictions(i_printStyle);

                if (!isSubstituteAlarmCheck)
                {
                    // The inserter lists are cached lazily. An empty cache is treated as "not yet
                    // read" and is filled here.
                    if (m_deviceCore.DeviceCapabilities.InserterInfoList.Count == 0)
                    {
                        m_deviceCore.DeviceCapabilities.CacheInserterInfo();
                    }

                    if (m_deviceCore.DeviceCapabilities.InserterPaperInfo.Count == 0)
                    {
                        m_deviceCore.DeviceCapabilities.CacheInserterPaperInfo();
                    }

                    // Acquires a bit pattern of print paper.
                    uint paperBinPattern = 0;
                    foreach (uint paperInfo in m_deviceCore.DeviceCapabilities.InserterPaperInfo.Keys)
                    {
                        if (i_paperSize == paperInfo)
                        {
                            paperBinPattern = m_deviceCore.DeviceCapabilities.InserterPaperInfo[paperInfo].PaperInfo;
                            break;
                        }
                    }

                    // If the setting of a print paper is wrong, does not acquire inserter information.
                    if (paperBinPattern != 0)
                    {
                        // Inserters are appended to the caller's list, never cleared. An entry
                        // equal to one already present is skipped, so repeated calls do not add
                        // duplicates.
                        for (int i = 0; i < m_deviceCore.DeviceCapabilities.InserterInfoList.Count; i++)
                        {
                            bool isAvailable = CDtDeviceCapabilities.IsAvailableInserter(paperBinPattern, m_deviceCore.DeviceCapabilities.InserterInfoList[i].InserterId);
                            if (isAvailable)
                            {
                                // Only name and ID identify the inserter here. The other fields
                                // are zero.
                                DT_PAPERBININFO inserterInfo = new DT_PAPERBININFO(
                                    m_deviceCore.DeviceCapabilities.InserterInfoList[i].InserterName,
                                    Convert.ToInt32(m_deviceCore.DeviceCapabilities.InserterInfoList[i].InserterId),
                                    (short)0,
                                    (short)0,
                                    (short)0,
                                    0);

                                if (!io_inserterInfo.Contains(inserterInfo))
                                {
                                    io_inserterInfo.Add(inserterInfo);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", new object[] { io_inserterInfo });
            }
        }

        /// <summary>
        /// Sets 'Approach to booklet center'.
        /// </summary>
        private void setApproachBookletCenter()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDevice." + MethodBase.GetCurrentMethod().Name);

                bool isAvailable = IsAvailableDeviceCapability(DtDeviceCapability.ApproachBookletCenter);

                // The 'Approach to booklet center' function turns off if the storage device doesn't mount.
                if (isAvailable)
                {
                    m_deviceCore.DevModeManager.SetBookletMargin((uint)Parameter.DtParameter_BookletMarginAdjust.DtParameter_BookletMarginAdjust_ApproachBookletCenter, false, m_deviceCore.DevMode.GetDevMode());
                }
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (CIwAPIException)
            {
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///  Apply to a MS-DEVMODE structure for print execution for the acquisition setting value of each print attribute.
        /// </summary>
        /// <param name="i_printSettings">The key of each setting value is a print attribute identifier.</param>
        /// <param name="i_FirstPrintPageSize">The setting made to DEVMODE and it is char type size of a page defined by WIN32.</param>
        /// <param name="i_printMode">A print mode of the image data.</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        private void applyPrintSettingsToDevMode(SortedList<DtAttribute, object> i_printSettings, int? i_FirstPrintPageSize, DtPrintMode i_printMode)
        {
            // This check runs outside the lock. A null list therefore fails before any locking or
            // logging happens.
            if (i_printSettings == null)
            {
                throw new ArgumentNullException("i_printSettings");
            }

            Action action = delegate()
            {
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_printSettings });
                    DtAttribute[] setAttributes = null;

                    // The order of setting of DEVMODE is different between Normal print and Cover Page/Sheet print.
                    if ((DtPrintStyle)i_printSettings[DtAttribute.WIN32DEVMODE_PRINTSTYLE] == DtPrintStyle.DtPrintStyle_Special)
                    {
                        setAttributes = new DtAttribute[] 
                        { 
                            DtAttribute.WIN32DEVMODE_PAPERSIZE,
                            DtAttribute.WIN32DEVMODE_PAPERORIENT,
                            DtAttribute.WIN32DEVMODE_BINDING,
                            DtAttribute.WIN32DEVMODE_PRINTSTYLE,
                            DtAttribute.WIN32DEVMODE_INSERTER,
                            DtAttribute.WIN32DEVMODE_INSERTERSPLIT,
                            DtAttribute.WIN32DEVMODE_INSERTERPAGENUMBER,
                            DtAttribute.WIN32DEVMODE_COLORMODE, 
                            DtAttribute.WIN32DEVMODE_COLLATE,
                            DtAttribute.WIN32DEVMODE_SMOOTHING,
                            DtAttribute.WIN32DEVMODE_ENHANCECOLOR, 
                            DtAttribute.WIN32DEVMODE_ADVANCEDSETTING1,
                            DtAttribute.WIN32DEVMODE_COVERPAGE_PAPER_SOURCE,
                            DtAttribute.WIN32DEVMODE_COVERPAGE_DUPLEX,
                            DtAttribute.WIN32DEVMODE_COVERPAGE_INSERTER, 
                            DtAttribute.WIN32DEVMODE_COVERPAGE_INSERTERSPLIT,
                            DtAttribute.WIN32DEVMODE_COVERPAGE_CONTINUOUSMODE
                        };
                    }
                    else
                    {
                        setAttributes = new DtAttribute[] 
                        { 
                            DtAttribute.WIN32DEVMODE_PAPERSIZE,
                            DtAttribute.WIN32DEVMODE_PAPERORIENT,
                            DtAttribute.WIN32DEVMODE_BINDING,
                            DtAttribute.WIN32DEVMODE_PRINTSTYLE,
                            DtAttribute.WIN32DEVMODE_PAPERWEIGHT,
                            DtAttribute.WIN32DEVMODE_STAPLE,
                            DtAttribute.WIN32DEVMODE_DUPLEX,
                            DtAttribute.WIN32DEVMODE_STAPLE_POSITION,
                            DtAttribute.WIN32DEVMODE_PUNCH,
                            DtAttribute.WIN32DEVMODE_REFINEDETAILLEVEL,
                            DtAttribute.WIN32DEVMODE_COPIES,
                            DtAttribute.WIN32DEVMODE_COLLATE,
                            DtAttribute.WIN32DEVMODE_SMOOTHING,
                            DtAttribute.WIN32DEVMODE_ENHANCECOLOR,
                            DtAttribute.WIN32DEVMODE_ADVANCEDSETTING1,
                            DtAttribute.WIN32DEVMODE_ADVANCEDSETTING2,
                            DtAttribute.WIN32DEVMODE_ADVANCEDSETTING3,
                            DtAttribute.WIN32DEVMODE_ADVANCEDSETTING4,
                            DtAttribute.WIN32DEVMODE_ADVANCEDSETTING5,
                            DtAttribute.WIN32DEVMODE_COVERPAGE_PAPER_SOURCE,
                            DtAttribute.WIN32DEVMODE_COVERPAGE_DUPLEX,
                            DtAttribute.WIN32DEVMODE_COVERPAGE_PAPERTYPE,
                            DtAttribute.WIN32DEVMODE_COVERPAGE_INSERTER,
                            DtAttribute.WIN32DEVMODE_COVERPAGE_INSERTERSPLIT,
                            DtAttribute.WIN32DEVMODE_COVERPAGE_CONTINUOUSMODE
                        };
                    }

                    // Attributes are applied strictly in array order. Later drivers settings can
                    // depend on earlier ones, such as paper size and orientation before staple
                    // position.
                    foreach (DtAttribute attribute in setAttributes)
                    {
                        try
                        {
                            // The size of the front page in the mixed paper is set to DEVMODE by Mixed paper preceding setting.
                            if (attribute == DtAttribute.WIN32DEVMODE_PAPERSIZE && i_FirstPrintPageSize != null)
                            {
                                // The mixed-paper preceding setting replaces the ordinary paper
                                // size step. It reads WIN32DEVMODE_PAPERORIENT before the
                                // inversion below, so the mixed-paper pattern is always worked out
                                // from the orientation as supplied.
                                setDevModeSettingForMixedPaper(i_printSettings, i_FirstPrintPageSize.Value);

                                int mixedPaperID = Convert.ToInt32(i_printSettings[DtAttribute.WIN32DEVMODE_PAPERSIZE], CultureInfo.InvariantCulture);

                                // In case of mixed paper irrespective of the page direction, the page direction is inverted when the front page is not the small fixed paper.
                                if (!CDtMixedPaperInformation.IsSamePaperOrient(mixedPaperID))
                                {
                                    // Obtain the small fixed paper size in the mixed paper.
                                    int fixedPaperSmall = CDtMixedPaperInformation.GetFixedPaperSizeID(mixedPaperID, DtComponentMixedPaper.SmallPaper);

                                    if (fixedPaperSmall != i_FirstPrintPageSize.Value)
                                    {
                                        DtPaperOrient paperOrietnConfi = (DtPaperOrient)i_printSettings[DtAttribute.WIN32DEVMODE_PAPERORIENT];
                                        if (paperOrietnConfi == DtPaperOrient.Portrait)
                                        {
                                            // This overwrites the caller's orientation entry in
                                            // place. The flip works only because
                                            // WIN32DEVMODE_PAPERORIENT comes right after
                                            // WIN32DEVMODE_PAPERSIZE in both attribute lists, so
                                            // the next pass writes the inverted value. Moving
                                            // PAPERORIENT before PAPERSIZE would silently drop the
                                            // inversion.
                                            i_printSettings[DtAttribute.WIN32DEVMODE_PAPERORIENT] = DtPaperOrient.Landscape;
                                        }
                                        else
                                        {
                                            i_printSettings[DtAttribute.WIN32DEVMODE_PAPERORIENT] = DtPaperOrient.Portrait;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                setDevModeSetting(attribute, i_printSettings, i_printMode);
                            }
                        }
                        catch (Exception e)
                        {
                            // Exception occurs in the case that a printer cannot support a set printer function.
                            // A print execution process skips processing about this printer function, and a process is continued.
                            Type exceptionType = e.GetType();
                            // The type test is exact. ArgumentException and CIwAPIException skip
                            // only this one attribute and leave its earlier DEVMODE value in
                            // place. Derived types such as ArgumentNullException are not skipped.
                            // They reach the outer handlers and end the whole apply.
                            if (exceptionType == typeof(ArgumentException) || exceptionType == typeof(CIwAPIException))
                            {
                                continue;
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    // Check whether the Device Capability cache is completed, and judge whether the exception by a cache failure occurs.
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        // Destroy the Device Capability cache of all the Devices, and notify the information to the Manager.
                        this.notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }

                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw new CDtDeviceException(System.Reflection.MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };

            lockAccess(action);
        }

        /// <summary>
        /// Applied as print execution overriding the DEVMODE setting value regarding the mixable paper.
        /// </summary>
        /// <param name="i_printSettings">print settings.</param>
        /// <param name="i_firstPaperSize">first paper size.</param>
        private void setDevModeSettingForMixedPaper(SortedList<DtAttribute, object> i_printSettings, int i_firstPaperSize)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_printSettings, i_firstPaperSize });
                int mixedPaperID = Convert.ToInt32(i_printSettings[DtAttribute.WIN32DEVMODE_PAPERSIZE], CultureInfo.InvariantCulture);

                // Obtains the small Fixed Paper size of the mixed paper.
                int fixedPaperSize = CDtMixedPaperInformation.GetFixedPaperSizeID(mixedPaperID, DtComponentMixedPaper.SmallPaper);

                // If the front side paper size of a mixed paper is different from start page of a print document by the continuous print attribute, DEVMODE needs to be reflected the mixed paper size in the front page of a print document.
                // Therefore, it is necessary to acquire front paper size of mixed paper.
                int width = 0;
                int height = 0;

                // When the first printed page is the small fixed paper, the normal fine width and
                // height are used. Otherwise the cover-page fine width and height are used. Both
                // pairs must be present in the settings for the branch taken.
                if (fixedPaperSize == i_firstPaperSize)
                {
                    width = Convert.ToInt32(i_printSettings[DtAttribute.WIN32DEVMODE_FINE_PAPERWIDTH], CultureInfo.InvariantCulture);
                    height = Convert.ToInt32(i_printSettings[DtAttribute.WIN32DEVMODE_FINE_PAPERHEIGHT], CultureInfo.InvariantCulture);
                }
                else
                {
                    width = Convert.ToInt32(i_printSettings[DtAttribute.WIN32DEVMODE_COVERPAGE_FINE_PAPERWIDTH], CultureInfo.InvariantCulture);
                    height = Convert.ToInt32(i_printSettings[DtAttribute.WIN32DEVMODE_COVERPAGE_FINE_PAPERHEIGHT], CultureInfo.InvariantCulture);
                }

                // The physical size is written first. The mixed paper switch and its orientation
                // and range items are then written on top of it.
                SetPaperSize(i_firstPaperSize, width, height);

                // The mixable paper turns on, and it sets up.
                m_deviceCore.DevModeManager.SetCcdSdkItem(IwItemID.kMixedPaper_MixedPaper, m_deviceCore.DevMode.GetDevMode(), (uint)Parameter.DtParameter_SwitchMixedPaper.DtParameter_SwitchMixedPaper_On);

                // The paper orient setting value of designated paper size in the mixable paper Fixed Paper by the start page set in DEVMODE. 
                // When the paper orient of the start page by mixable paper is different from this paper orient, the adjustment process of a paper orient is performed.
                uint printPartsPattern = 0;
                uint printPartsPattenDir = 0;
                short paperOrient = Convert.ToInt16(i_printSettings[DtAttribute.WIN32DEVMODE_PAPERORIENT], CultureInfo.InvariantCulture);
                uint paperWeightPattern = Convert.ToUInt32(i_printSettings[DtAttribute.WIN32DEVMODE_PAPERWEIGHT], CultureInfo.InvariantCulture);

                // The pattern depends on the mixed paper ID, orientation and paper weight pattern.
                // It yields the small paper's orientation and the print range written below.
                CDtDeviceCapabilities.GetMixedPaperPattern(mixedPaperID, paperOrient, paperWeightPattern, out printPartsPattern, out printPartsPattenDir);

                // The setting of the paper orientation of S fixed paper.
                m_deviceCore.DevModeManager.SetCcdSdkItem(IwItemID.IwItemIdMixedPaperSmallPaperOrientation, m_deviceCore.DevMode.GetDevMode(), printPartsPattenDir);

                // Setting of the printing range at the time of the mixable paper
                m_deviceCore.DevModeManager.SetCcdSdkItem(IwItemID.IwItemIdMixedPaperPrintRange, m_deviceCore.DevMode.GetDevMode(), printPartsPattern);
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                // Check whether the Device Capability cache is completed, and judge whether the exception by a cache failure occurs.
                if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                {
                    // Destroy the Device Capability cache of all the Devices, and notify the information to the Manager.
                    this.notifyChangedDeviceCapabilities();
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw new CDtDeviceCapabilityCacheException(e);
                }

                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw new CDtDeviceException(System.Reflection.MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get device setting value of the specified print attribute in DEVMODE structure.
        /// </summary>
        /// <param name="i_attribute">Print attribute.</param>
        /// <returns>Setting value.</returns>
        private int? getDeviceSetting(DtAttribute i_attribute)
        {
            int? returnValue = null;

            IwItemID iwItemID = IwItemID.IwItemIdNone;

            // The setting value of stored binding edge is returned.
            if (i_attribute == DtAttribute.WIN32DEVMODE_BINDING)
            {
                iwItemID = IwItemID.IwItemIdStoredBindingEdge;
            }
            else
            {
                iwItemID = CDtCcdSdkIDConverter.ConvertAttributeIDToItemID(i_attribute);
            }

            uint? value = this.m_deviceCore.GetDeviceSetting(iwItemID);

            // The acquisition of device setting values succeeds.
            if (value.HasValue)
            {
                returnValue = CDtCcdSdkIDConverter.ConvertItemValueToAttributeValue(iwItemID, value.Value);
            }

            return returnValue;
        }

        /// <summary>
        /// Obtains the setting value made to DEVMODE of the specified print attribute. 
        /// </summary>
        /// <param name="i_attribute">The print attribute.</param>
        /// <param name="i_valueList">Single or more setting values that can correspond to i_attribute.</param>
        /// <returns>The setting value made to DEVMODE of i_attribute.</returns>
        private int? getDeviceSetting(DtAttribute i_attribute, List<int> i_valueList)
        {
            int? returnValue = null;

            // Candidates are tried in list order, and the first whose converted value matches the
            // DEVMODE value wins. An empty list, or no match, returns null.
            foreach (int value in i_valueList)
            {
                uint ccdSdkValue = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValue(i_attribute, value);
                IwItemID printerFunctionItem = CDtCcdSdkIDConverter.ConvertAttributeValueToItemID(i_attribute, value);

                // Setting value of DEVMODE is acquired.
                uint? ccdSdkSetting = m_deviceCore.GetDeviceSetting(printerFunctionItem);
                // Each candidate can map to a different item, so each one is read on its own.
                if (ccdSdkSetting.HasValue)
                {
                    if (ccdSdkValue == ccdSdkSetting.Value)
                    {
                        returnValue = value;
                        break;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Convert and Acquires S mode setting value and L mode setting value of specified mixable paper Fixed Paper.
        /// </summary>
        /// <param name="i_mixedPaperID">Mixable paper.</param>
        /// <param name="o_smallPaperID">S mode setting.</param>
        /// <param name="o_largePaperID">L mode setting.</param>
        private void getFixedPaperSizeID(int i_mixedPaperID, out int o_smallPaperID, out int o_largePaperID)
        {
            // Both outputs are cleared first, so they hold 0 if the output paper lookup throws.
            o_smallPaperID = 0;
            o_largePaperID = 0;

            // Paper size list made to Device cache is acquired.
            ReadOnlyCollection<DT_PAPERSIZE> outputPaperList = GetOutputPaperAlternative();

            o_smallPaperID = CDtMixedPaperInformation.GetFixedPaperSizeID(i_mixedPaperID, DtComponentMixedPaper.SmallPaper, outputPaperList);
            o_largePaperID = CDtMixedPaperInformation.GetFixedPaperSizeID(i_mixedPaperID, DtComponentMixedPaper.LargePaper, outputPaperList);
        }

        /// <summary>
        /// Nptifies that the Device Capability cache is destroyed.
        /// </summary>
        private void notifyChangedDeviceCapabilities()
        {
            // Notifies to all the job groups registering that a Device Capability cache is destroyed.
            CDtDeviceCapabilityCacheCheckController.InvalidJobs(this.Name);

            // Destroy the Device Capability cache of all the Devices registering to Manager.
            CDtDeviceManager.NotifyChangedDeviceCapabilities(this.Name);
        }
        #endregion
    }
}
