using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CCDSDK.Common;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    /// <summary>
    /// Device Property accessor class.
    /// </summary>
    public partial class CDtDevice : IDisposable
    {
        #region Functions related to Specifying Output Paper Bin Paper Size

        /// <summary>
        /// Gets Back Cover Information.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// <exception cref="CDtDeviceCapabilityCacheException">
        /// Device capability cache initialization is not yet complete. Please wait a while.
        /// </exception>
        /// 
        /// <param name="i_paperSize">Document output paper size (DMPAPER_XXXX)</param>
        /// <param name="i_printStyle">Printing type (presets) for app</param>
        /// <returns>A list of back cover information that has been acquired.Do not specify a Bin number for the back cover.The device automatically allocated the Bin number, originally containing feed information that could not be allocated to a Bin number</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public ReadOnlyCollection<DT_PAPERBININFO> GetBackCoverInfo(int i_paperSize, DtPrintStyle i_printStyle)
        {
            ReadOnlyCollection<DT_PAPERBININFO> backCoverInfoList = null;
            // All work runs inside this delegate so that lockAccess can serialize it with the
            // other accessors on this device. The same pattern is repeated in every public method
            // below.
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                    // An empty bin list is read as "not cached yet" and triggers a re-read for
                    // this port. If the device really has no bins, the re-read happens on every
                    // call.
                    if (this.m_deviceCore.DeviceCapabilities.PaperBinInfoList.Count == 0)
                    {
                        // Retrieves the device capability again.
                        this.m_deviceCore.DeviceCapabilities.CachePaperBinInfo(this.m_deviceCore.PortName);
                    }

                    List<DT_PAPERBININFO> backCoverInfoLists = new List<DT_PAPERBININFO>();
                    for (int i = 0; i < this.m_deviceCore.DeviceCapabilities.PaperBinInfoList.Count; ++i)
                    {
                        // Contains uses the default equality of DT_PAPERBININFO, so a bin reported
                        // twice by the device appears only once. The first occurrence keeps its
                        // position, which preserves the device's order.
                        if (backCoverInfoLists.Contains(this.m_deviceCore.DeviceCapabilities.PaperBinInfoList[i]))
                        {
                            continue;
                        }
                        backCoverInfoLists.Add(this.m_deviceCore.DeviceCapabilities.PaperBinInfoList[i]);
                    }

                    bool isSingleBackInsertionAvailable = this.IsAvailableDeviceCapability(DtDeviceCapability.SingleBackInsertion);
                    bool isMultiInserterAvailable = this.IsAvailableDeviceCapability(DtDeviceCapability.MultiInserter);
                    // Inserter entries are looked up if either the single back insertion
                    // capability or the multi-inserter capability is available. Neither is
                    // required on its own.
                    if (isSingleBackInsertionAvailable || isMultiInserterAvailable)
                    {
                        // Entries that getInserterInfo adds to the list come after the
                        // deduplication loop, so they are not checked against the bins already
                        // collected.
                        this.getInserterInfo(i_paperSize, i_printStyle, backCoverInfoLists);
                    }

                    // The wrapped list is local to this call, so nothing else can change the
                    // returned collection's contents.
                    backCoverInfoList = new ReadOnlyCollection<DT_PAPERBININFO>(backCoverInfoLists);
                }
                catch (OutOfMemoryException outOfMemoryException)
                {
                    CDtDefines.LOGGER.LogErrorException(outOfMemoryException);
                    throw;
                }
                catch (CIwException ciwException)
                {
                    // A CIwException raised before the capability cache check for this device name
                    // has completed becomes CDtDeviceCapabilityCacheException, after listeners are
                    // notified. Callers can then tell "not ready yet, retry later" apart from a
                    // real failure. Once the check has completed, the original CIwException is
                    // rethrown unchanged.
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        this.notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ciwException);
                        throw new CDtDeviceCapabilityCacheException(ciwException);
                    }
                    CDtDefines.LOGGER.LogErrorException(ciwException);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BDV", 0x1);
                }
                finally
                {
                    // Runs on both success and failure. On failure, backCoverInfoList is still
                    // null and is logged as such.
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", backCoverInfoList);
                }
            };

            // The result is written by the delegate into the captured local and read only after
            // lockAccess returns. Returning a value therefore depends on lockAccess running the
            // action before it returns.
            this.lockAccess(action);
            // Stays null only if the action threw. In that case lockAccess propagates the
            // exception and this line is never reached.
            return backCoverInfoList;
        }

        /// <summary>
        /// Get the information on the index tab paper.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// <exception cref="CDtDeviceCapabilityCacheException">
        /// Device capability cache initialization is not yet complete. Please wait a while.
        /// </exception>
        /// 
        /// <param name="i_paperSize">Document output paper size (DMPAPER_XXXX). </param>
        /// <param name="i_printStyle">Printing type (presets) for an application.</param>
        /// <returns>A list of the acquired index tab paper information. For details on possible settings for insertTabPaper<br/>
        /// Do not specify a different Bin number for the index tab paper CassetteStackNo because the device sets a separate bin number staring from 17 to each feed source of index tabs that has been set for feedCassetStackNo.<br/>
        /// If the device allocation of Bin number is not yet complete, insertTabPaper will not be returned.</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public ReadOnlyCollection<DT_PAPERBININFO> GetIndexTabInfo(int i_paperSize, DtPrintStyle i_printStyle)
        {
            ReadOnlyCollection<DT_PAPERBININFO> indexTabInfoList = null;
            // Same structure as GetBackCoverInfo. The result is taken from the index tab bin list
            // instead of the general bin list, and the conditions for adding inserter entries
            // differ.
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_paperSize, i_printStyle);

                    // A re-cache happens only when both bin lists are empty. If PaperBinInfoList
                    // is filled but IndexTabPaperBinInfoList is empty, nothing is refreshed, and
                    // the method returns only inserter entries or an empty list.
                    if (this.m_deviceCore.DeviceCapabilities.PaperBinInfoList.Count == 0 && this.m_deviceCore.DeviceCapabilities.IndexTabPaperBinInfoList.Count == 0)
                    {
                        // Retrieves the device capability again.
                        this.m_deviceCore.DeviceCapabilities.CachePaperBinInfo(this.m_deviceCore.PortName);
                    }

                    List<DT_PAPERBININFO> insertTabInfoList = new List<DT_PAPERBININFO>();
                    for (int i = 0; i < this.m_deviceCore.DeviceCapabilities.IndexTabPaperBinInfoList.Count; ++i)
                    {
                        if (insertTabInfoList.Contains(this.m_deviceCore.DeviceCapabilities.IndexTabPaperBinInfoList[i]))
                        {
                            continue;
                        }
                        insertTabInfoList.Add(this.m_deviceCore.DeviceCapabilities.IndexTabPaperBinInfoList[i]);
                    }

                    // Null means the sheet insert information was never cached. After one retry, a
                    // still-null value skips the inserter lookup, and only the index tab bins are
                    // returned.
                    if (!this.m_deviceCore.DeviceCapabilities.SheetInsertDeviceInfo.HasValue)
                    {
                        // Retrieves the device capability again.
                        this.m_deviceCore.DeviceCapabilities.CacheSheetInsertDeviceInfo();
                    }
                    // Checked again because the re-cache above may still leave the value unset.
                    if (this.m_deviceCore.DeviceCapabilities.SheetInsertDeviceInfo.HasValue)
                    {
                        uint value = this.m_deviceCore.DeviceCapabilities.SheetInsertDeviceInfo.Value;
                        // Index tab inserter entries need both the 0x40 and 0x80 bits set.
                        // GetSheetInsertInfo checks only 0x40, so a device can report sheet-insert
                        // entries while reporting none here.
                        if ((value & 0x40) == 0x40 && (value & 0x80) == 0x80)
                        {
                            bool hasSheet2InserterUse1 = this.m_deviceCore.DeviceCapabilities.AvailableItemList.ContainsKey(IwItemID.Sheet2InserterUse1);
                            bool hasSheet2InserterUse2 = this.m_deviceCore.DeviceCapabilities.AvailableItemList.ContainsKey(IwItemID.Sheet2InserterUse2);
                            bool hasSheetInserterPos3 = this.m_deviceCore.DeviceCapabilities.AvailableItemList.ContainsKey(IwItemID.SheetInserterPos3);
                            // Operator precedence makes this hasSheet2InserterUse1 && (hasSheet2InserterUse2 |
                            // hasSheetInserterPos3), because | binds tighter than &&. The inserter must
                            // offer Sheet2InserterUse1 plus at least one of Sheet2InserterUse2 or
                            // SheetInserterPos3. Example: true, false, true passes; false with
                            // anything fails. The | does not short-circuit, so both of the
                            // right-hand lookups are always evaluated.
                            if (hasSheet2InserterUse1 && hasSheet2InserterUse2 | hasSheetInserterPos3)
                            {
                                // Even with the right bits and items, inserter entries are added
                                // only when the driver reports that inserting is available.
                                bool available = this.m_deviceCore.DeviceCapabilities.IsAvailableInsertingDriver();
                                if (available)
                                {
                                    this.getInserterInfo(i_paperSize, i_printStyle, insertTabInfoList);
                                }
                            }
                        }
                    }

                    // If none of the inserter conditions hold, the result is just the deduplicated
                    // index tab bins, which may be empty.
                    indexTabInfoList = new ReadOnlyCollection<DT_PAPERBININFO>(insertTabInfoList);
                }
                catch (OutOfMemoryException outOfMemoryException)
                {
                    CDtDefines.LOGGER.LogErrorException(outOfMemoryException);
                    throw;
                }
                catch (CIwException ciwException)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        this.notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ciwException);
                        throw new CDtDeviceCapabilityCacheException(ciwException);
                    }
                    CDtDefines.LOGGER.LogErrorException(ciwException);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BDV", 0x1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", indexTabInfoList);
                }
            };

            this.lockAccess(action);
            return indexTabInfoList;
        }

        /// <summary>
        /// Get the index tab type information.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// <exception cref="CDtDeviceCapabilityCacheException">
        /// Device capability cache initialization is not yet complete. Please wait a while.
        /// </exception>
        /// 
        /// <returns>A list of the acquired index tab type information.</returns>
        [CLSCompliant(false)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public SortedList<uint, string> GetIndexTabTypeInfo()
        {
            SortedList<uint, string> indexTabTypeInfoList = null;
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                    // An empty alternative list triggers a re-read of the tab types. A device with
                    // no tab types re-reads on every call.
                    if (this.m_deviceCore.DeviceCapabilities.IndexTabTypeAlternative.Count == 0)
                    {
                        // Retrieves the device capability again.
                        this.m_deviceCore.DeviceCapabilities.CacheIndexTabType();
                    }
                    // The result is a new SortedList, so callers can change it without touching
                    // the cached alternatives. It is ordered by key ascending.
                    indexTabTypeInfoList = new SortedList<uint, string>();
                    foreach (uint key in this.m_deviceCore.DeviceCapabilities.IndexTabTypeAlternative.Keys)
                    {
                        // SortedList.Add throws ArgumentException on a repeated key. That would
                        // reach the general catch and surface as CDtDeviceException.
                        indexTabTypeInfoList.Add(key, this.m_deviceCore.DeviceCapabilities.IndexTabTypeAlternative[key]);
                    }
                }
                catch (OutOfMemoryException outOfMemoryException)
                {
                    CDtDefines.LOGGER.LogErrorException(outOfMemoryException);
                    throw;
                }
                catch (CIwException ciwException)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        this.notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ciwException);
                        throw new CDtDeviceCapabilityCacheException(ciwException);
                    }
                    CDtDefines.LOGGER.LogErrorException(ciwException);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BDV", 0x1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", indexTabTypeInfoList);
                }
            };

            this.lockAccess(action);
            return indexTabTypeInfoList;
        }

        /// <summary>
        /// Get the information on sheet insert paper.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// <exception cref="CDtDeviceCapabilityCacheException">
        /// Device capability cache initialization is not yet complete. Please wait a while.
        /// </exception>
        /// 
        /// <param name="i_paperSize">Document output paper size (DMPAPER_XXXX). </param>
        /// <param name="i_printStyle">Printing type (presets) for an application. </param>
        /// <returns>A list of the acquired sheet insert paper information.</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public ReadOnlyCollection<DT_PAPERBININFO> GetSheetInsertInfo(int i_paperSize, DtPrintStyle i_printStyle)
        {
            ReadOnlyCollection<DT_PAPERBININFO> sheetInsertInfoList = null;
            // Same structure as GetIndexTabInfo, but the result is built from the general bin
            // list.
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_paperSize, i_printStyle);

                    // Like GetBackCoverInfo, a refresh happens only when the general bin list is
                    // empty. The sheet insert result starts from the same deduplicated bins.
                    if (this.m_deviceCore.DeviceCapabilities.PaperBinInfoList.Count == 0)
                    {
                        // Retrieves the device capability again.
                        this.m_deviceCore.DeviceCapabilities.CachePaperBinInfo(this.m_deviceCore.PortName);
                    }

                    List<DT_PAPERBININFO> insertSheetInfoList = new List<DT_PAPERBININFO>();
                    for (int i = 0; i < this.m_deviceCore.DeviceCapabilities.PaperBinInfoList.Count; ++i)
                    {
                        if (insertSheetInfoList.Contains(this.m_deviceCore.DeviceCapabilities.PaperBinInfoList[i]))
                        {
                            continue;
                        }
                        insertSheetInfoList.Add(this.m_deviceCore.DeviceCapabilities.PaperBinInfoList[i]);
                    }

                    // If the value is still missing after this retry, inserter entries are skipped
                    // and only the general bins are returned.
                    if (!this.m_deviceCore.DeviceCapabilities.SheetInsertDeviceInfo.HasValue)
                    {
                        // Retrieves the device capability again.
                        this.m_deviceCore.DeviceCapabilities.CacheSheetInsertDeviceInfo();
                    }

                    if (this.m_deviceCore.DeviceCapabilities.SheetInsertDeviceInfo.HasValue)
                    {
                        uint value = this.m_deviceCore.DeviceCapabilities.SheetInsertDeviceInfo.Value;
                        // Only the 0x40 bit is required here. GetIndexTabInfo additionally
                        // requires 0x80, so the same device can yield inserter entries for sheet
                        // inserts but not for index tabs.
                        if ((value & 0x40) == 0x40)
                        {
                            bool hasSheet2InserterUse1 = this.m_deviceCore.DeviceCapabilities.AvailableItemList.ContainsKey(IwItemID.Sheet2InserterUse1);
                            bool hasSheet2InserterUse2 = this.m_deviceCore.DeviceCapabilities.AvailableItemList.ContainsKey(IwItemID.Sheet2InserterUse2);
                            bool hasSheetInserterPos3 = this.m_deviceCore.DeviceCapabilities.AvailableItemList.ContainsKey(IwItemID.SheetInserterPos3);
                            // Same precedence as in GetIndexTabInfo: hasSheet2InserterUse1 && (hasSheet2InserterUse2
                            // | hasSheetInserterPos3). Sheet2InserterUse1 is mandatory, and either of the
                            // other two items is enough.
                            if (hasSheet2InserterUse1 && hasSheet2InserterUse2 | hasSheetInserterPos3)
                            {
                                bool available = this.m_deviceCore.DeviceCapabilities.IsAvailableInsertingDriver();
                                if (available)
                                {
                                    this.getInserterInfo(i_paperSize, i_printStyle, insertSheetInfoList);
                                }
                            }
                        }
                    }

                    // The result always contains the general bins. Inserter entries come after
                    // them only when every condition above holds.
                    sheetInsertInfoList = new ReadOnlyCollection<DT_PAPERBININFO>(insertSheetInfoList);
                }
                catch (OutOfMemoryException outOfMemoryException)
                {
                    CDtDefines.LOGGER.LogErrorException(outOfMemoryException);
                    throw;
                }
                catch (CIwException ciwException)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        this.notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ciwException);
                        throw new CDtDeviceCapabilityCacheException(ciwException);
                    }
                    CDtDefines.LOGGER.LogErrorException(ciwException);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BDV", 0x1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", sheetInsertInfoList);
                }
            };

            this.lockAccess(action);
            return sheetInsertInfoList;
        }

        #endregion
        #region "Properties of Functions related to Index Tab"

        /// <summary>
        /// Gets the maximum number of inserting positions for an index tab.
        /// </summary>
        /// 
        /// <returns>Maximum number of inserting position for an index tab.</returns>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// <exception cref="CDtDeviceCapabilityCacheException">
        /// Device capability cache initialization is not yet complete. Please wait a while.
        /// </exception>
        [CLSCompliant(false)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public uint GetMaxTabInsertPosCount()
        {
            // Reported only when the read succeeds. Every failure path throws, so a returned 0 is
            // the value the manager gave.
            uint count = 0;
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                    // The count is read from the DEVMODE returned by this.DevMode, not from
                    // m_deviceCore.DevMode, which the setters in this file write to.
                    count = this.m_deviceCore.DevModeManager.GetMaxInsertPosCount(this.DevMode.GetDevMode());
                }
                catch (OutOfMemoryException outOfMemoryException)
                {
                    CDtDefines.LOGGER.LogErrorException(outOfMemoryException);
                    throw;
                }
                catch (CIwException ciwException)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        this.notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ciwException);
                        throw new CDtDeviceCapabilityCacheException(ciwException);
                    }
                    CDtDefines.LOGGER.LogErrorException(ciwException);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BDV", 0x1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", count);
                }
            };

            this.lockAccess(action);
            return count;
        }

        #endregion

        #region Functions related to Paper used in Job

        /// <summary>
        /// Set Document paper size.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// 
        /// <param name="i_size">Document paper size (DMPAPER_XXXX) </param>
        /// <param name="i_width">Document Width ([pt]) </param>
        /// <param name="i_height">Document Height ([pt]) </param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void SetPaperSize(int i_size, int i_width, int i_height)
        {
            // Setter pattern: work runs under lockAccess, and only ArgumentException and
            // CIwAPIException are caught. Unlike the getters, nothing is wrapped in
            // CDtDeviceException.
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_size, i_width, i_height);
                    // Paper size codes 0 and 256 take the custom path, built from the point
                    // dimensions. Every other code is passed to the driver as is, and the width
                    // and height are ignored.
                    if (i_size == 0 || i_size == PAPERSIZE_USER)
                    {
                        // Custom size
                        short width = Convert.ToInt16(CIwUnitConverter.PtToMm(i_width) * 10d);
                        // Same conversion as the width. Example: 842 pt is about 297.0 mm, which
                        // becomes 2970.
                        short height = Convert.ToInt16(CIwUnitConverter.PtToMm(i_height) * 10d);
                        // The custom size is written into the device's own DEVMODE. The paper size
                        // code itself is not passed on this path.
                        CDtDevModeManager.SetCustomPaperSize(width, height, this.m_deviceCore.DevMode.GetDevMode(), this.m_deviceCore.Name);
                    }
                    else
                    {
                        // Specifying a document paper size
                        this.m_deviceCore.DevModeManager.SetPaperSize(i_size, this.m_deviceCore.DevMode.GetDevMode(), this.m_deviceCore.Name);
                    }
                }
                catch (ArgumentException)
                {
                }
                catch (CIwAPIException)
                {
                }
                finally
                {
                    // Logged on every path, including the swallowed failures, so the log does not
                    // show whether the size was applied.
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        /// <summary>
        /// Set Document paper orientation.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// 
        /// <param name="i_orient">Orientation type</param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void SetPaperOrient(DtPaperOrient i_orient)
        {
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_orient);
                    // The enum value is cast to int and mapped to the driver item value. A value
                    // the converter rejects with ArgumentException is swallowed by the catch
                    // below, and the orientation is not changed.
                    CDtDevModeManager.SetOrientation(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient((int)i_orient), this.m_deviceCore.DevMode.GetDevMode(), this.m_deviceCore.Name);
                }
                catch (ArgumentException)
                {
                }
                catch (CIwAPIException)
                {
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        /// <summary>
        /// Set standard duplex printing.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// 
        /// <param name="i_paperOrient">Paper orientation.Specify the value defined in the enumeration (DtPaperOrient) in the Binder.Common namespace. </param>
        /// <param name="i_printStyle">Duplex printing method.Specify the value defined in the enumeration (DtPrintStyle) in the Binder.Common namespace. </param>
        /// <param name="i_bindDirect">Specifying to bind direction.0:Bind to the short side, 4: Bind to the long side. </param>
        /// <param name="i_useCcdSdk">Whether should use CCDSDK technique or not. </param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void Set2SidedPrint(int i_paperOrient, int i_printStyle, int i_bindDirect, bool i_useCcdSdk)
        {
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_paperOrient, i_printStyle, i_bindDirect);

                    // i_useCcdSdk is passed through but not logged above, so log entries show only
                    // the first three arguments.
                    this.m_deviceCore.DevModeManager.Set2SidedPrint(i_paperOrient, i_printStyle, i_bindDirect, this.m_deviceCore.DevMode.GetDevMode(), this.m_deviceCore.Name, i_useCcdSdk);
                }
                catch (ArgumentException)
                {
                }
                catch (CIwAPIException)
                {
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        /// <summary>
        /// Set the position to insert Tab Paper.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// 
        /// <param name="i_insertPotision">List of index tab inserting positions.<br/>
        /// List of page insertion positions for index tab paper.<br/>
        /// 0-index is for set the 1st tab inserting position to the 1st page.<br/>
        /// Set both the original page numbers and the blank page numbers.<br/>
        /// However, the original page number of the 1st position is not specified.<br/>
        /// When unset "0", tab paper is inserted without printing.<br/>
        /// When 2 insertion positions have the same number, the condition is the same as no tab insertion.</param>
        [CLSCompliant(false)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void SetIndexTabInsertPosition(IList<uint> i_insertPotision)
        {
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_insertPotision);

                    // This overload writes to the device's own DEVMODE. The overload below writes
                    // to a DEVMODE handle supplied by the caller.
                    this.m_deviceCore.DevModeManager.SetIndexTabInsertPosition(i_insertPotision, this.m_deviceCore.DevMode.GetDevMode());
                }
                catch (ArgumentException)
                {
                }
                catch (CIwAPIException)
                {
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        /// <summary>
        /// Set the position to insert Tab Paper.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// 
        /// <param name="i_insertPotision">List of index tab inserting positions.<br/>
        /// List of page insertion positions for index tab paper.<br/>
        /// 0-index is for set the 1st tab inserting position to the 1st page.<br/>
        /// Set both the original page numbers and the blank page numbers.<br/>
        /// However, the original page number of the 1st position is not specified.<br/>
        /// When unset "0", tab paper is inserted without printing.<br/>
        /// When 2 insertion positions have the same number, the condition is the same as no tab insertion.</param>
        /// <param name="io_devmode">DEV MODE handle.</param>
        [CLSCompliant(false)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void SetIndexTabInsertPosition(IList<uint> i_insertPotision, IntPtr io_devmode)
        {
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_insertPotision, io_devmode);

                    // The caller's handle is written directly, so it must point to a valid DEVMODE
                    // for this device for the whole call. A bad handle surfaces only if the
                    // manager raises something other than ArgumentException or CIwAPIException.
                    this.m_deviceCore.DevModeManager.SetIndexTabInsertPosition(i_insertPotision, io_devmode);
                }
                catch (ArgumentException)
                {
                }
                catch (CIwAPIException)
                {
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        /// <summary>
        /// Set the information on Sheet paper to be inserted.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// 
        /// <param name="i_sheetInsertSettingsList">List of settings for Sheet paper insertion.<br/>
        /// Inserter number and inserter insertion position.<br/>
        /// Do not specify here both of the inserter insertion positions for the index tab paper and the back cover.<br/>
        /// If tab paper is inserted before feeding, specify the feed page number.<br/>
        /// If tab paper is inserted after output, specify the output page number.Selnevel.iW.Wrapper.CCDSDK.Common.IwValueID.Sheet2InserterUse1(Insert after feed page)<br/>
        /// <br/>
        /// Selnevel.iW.Wrapper.CCDSDK.Common.IwValueID.Sheet2InserterUse2(Insert after output page)<br/>
        /// <br/>
        /// Selnevel.iW.Wrapper.CCDSDK.Common.IwValueID.SheetInserterPos3(Fore back cover)<br/></param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void SetInsertedSheetInserterSettings(IList<CDtInserterPositionSetting> i_sheetInsertSettingsList)
        {
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_sheetInsertSettingsList);

                    // The settings go into the device's own DEVMODE. Use the overload with
                    // io_devmode to target a DEVMODE held by the caller.
                    this.m_deviceCore.DevModeManager.SetInsertedSheetInserterSettings(i_sheetInsertSettingsList, this.m_deviceCore.DevMode.GetDevMode());
                }
                catch (ArgumentException)
                {
                }
                catch (CIwAPIException)
                {
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        /// <summary>
        /// Set the information on Sheet paper to be inserted.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// 
        /// <param name="i_sheetInsertSettingsList">List of settings for Sheet paper insertion.<br/>
        /// Inserter number and inserter insertion position.<br/>
        /// Do not specify here both of the inserter insertion positions for the index tab paper and the back cover.<br/>
        /// If tab paper is inserted before feeding, specify the feed page number.<br/>
        /// If tab paper is inserted after output, specify the output page number.<br/>
        /// Selnevel.iW.Wrapper.CCDSDK.Common.IwValueID.Sheet2InserterUse1(Insert after feed page)<br/>
        /// <br/>
        /// Selnevel.iW.Wrapper.CCDSDK.Common.IwValueID.Sheet2InserterUse2(Insert after output page)<br/>
        /// <br/>
        /// Selnevel.iW.Wrapper.CCDSDK.Common.IwValueID.SheetInserterPos3(Fore back cover)<br/>
        /// </param>
        /// <param name="io_devmode">DEV MODE handle.</param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void SetInsertedSheetInserterSettings(IList<CDtInserterPositionSetting> i_sheetInsertSettingsList, IntPtr io_devmode)
        {
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sheetInsertSettingsList, io_devmode);

                    // Writes to the caller's DEVMODE handle. The same silent-failure rule applies
                    // as for the other setters.
                    this.m_deviceCore.DevModeManager.SetInsertedSheetInserterSettings(i_sheetInsertSettingsList, io_devmode);
                }
                catch (ArgumentException)
                {
                }
                catch (CIwAPIException)
                {
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        /// <summary>
        /// Set the Tab Paper to Inserter printing.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// 
        /// <param name="io_devmode">DEV MODE handle.</param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void SetIndexTabPrintingPosition(IntPtr io_devmode)
        {
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", io_devmode);

                    // Only the caller's DEVMODE is touched. This class has no overload that
                    // targets the device's own DEVMODE for this setting.
                    this.m_deviceCore.DevModeManager.SetIndexTabPrintingPosition(io_devmode);
                }
                catch (ArgumentException)
                {
                }
                catch (CIwAPIException)
                {
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        /// <summary>
        /// Set the width of Shifting Paper of the Index Tab.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// 
        /// <param name="i_shiftWidth">Width of Shifting Paper of the tab.</param>
        /// <param name="io_devmode">DEV MODE handle.</param>
        [CLSCompliant(false)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void SetIndexTabShiftWidth(uint i_shiftWidth, IntPtr io_devmode)
        {
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_shiftWidth, io_devmode);

                    // The width is passed unchanged. Any range check is left to the manager, and a
                    // rejection via ArgumentException is swallowed here.
                    this.m_deviceCore.DevModeManager.SetIndexTabShiftWidth(i_shiftWidth, io_devmode);
                }
                catch (ArgumentException)
                {
                }
                catch (CIwAPIException)
                {
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        #endregion

        #region Other setting Function

        /// <summary>
        /// Set Paper Save.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void SetPaperSave()
        {
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                    // No parameters. The manager decides the paper save values and writes them
                    // into the device's own DEVMODE.
                    this.m_deviceCore.DevModeManager.SetPaperSave(this.m_deviceCore.DevMode.GetDevMode());
                }
                catch (ArgumentException)
                {
                }
                catch (CIwAPIException)
                {
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        /// <summary>
        /// Set Printing App Info Setting.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void SetPrintingAppInfo()
        {
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                    // Writes the application info into the device's own DEVMODE. Failures of
                    // argument or API kind are silent.
                    this.m_deviceCore.DevModeManager.SetPrintingAppInfo(this.m_deviceCore.DevMode.GetDevMode());
                }
                catch (ArgumentException)
                {
                }
                catch (CIwAPIException)
                {
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        /// <summary>
        /// Set Layout.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        /// 
        /// <param name="i_pageLayout">Layout</param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void SetAppLayoutInfo(DtPageLayout i_pageLayout)
        {
            Action action = delegate ()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_pageLayout);

                    // The attribute is mapped to an item ID first, because availability is keyed
                    // by driver item ID, not by attribute.
                    IwItemID itemID = CDtCcdSdkIDConverter.ConvertAttributeIDToItemID(DtAttribute.PageLayout);
                    bool available = this.m_deviceCore.DeviceCapabilities.AvailableItemList.ContainsKey(itemID);
                    // If the driver does not list the page layout item, nothing is written and the
                    // caller is not told. A layout request on such a device is a no-op.
                    if (available)
                    {
                        // The enum is cast to int and converted to the driver's value. An unknown
                        // layout that the converter rejects with ArgumentException is swallowed
                        // below.
                        uint itemValue = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValue(DtAttribute.PageLayout, (int)i_pageLayout);
                        this.m_deviceCore.DevModeManager.SetCcdSdkItem(itemID, this.m_deviceCore.DevMode.GetDevMode(), itemValue);
                    }
                }
                catch (ArgumentException)
                {
                }
                catch (CIwAPIException)
                {
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        #endregion

        #region Other

        /// <summary>
        /// Sets the Output Paper Information to search.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Input parameter is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The object has already been disposed.
        /// </exception>
        /// <exception cref="CDtDeviceException">
        /// An error occurred while processing (by CDtDevice class). - or -
        /// An error occurred while executing API (CCDSDK). - or -
        /// An error occurred in other processing.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Access is not authorized.
        /// </exception>
        public void SetOutputPaperToSearch(IList<int> i_paperSizeListToSearch)
        {
            // Unlike the other methods here, this one has no logging and no exception handling.
            // Whatever CacheOutputPaperInfoToSearch throws, including on a null list, propagates
            // unwrapped. It still runs under lockAccess, so it does not overlap the other
            // cached-capability reads.
            Action action = delegate ()
            {
                this.m_deviceCore.DeviceCapabilities.CacheOutputPaperInfoToSearch(i_paperSizeListToSearch);
            };

            this.lockAccess(action);
        }

        #endregion Other
    }
}
