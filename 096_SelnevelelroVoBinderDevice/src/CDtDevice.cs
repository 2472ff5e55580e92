/*
 * Exposes one print device to callers by passing each request to an owned CDtDeviceCore and to
 * that core's DeviceCapabilities cache. Every public operation builds its work as a lambda and
 * runs it through lockAccess; values are handed back through a captured local that is returned
 * once lockAccess finishes. The alternative-list getters fill the capability cache lazily on first
 * use, then convert the raw device item values into the caller's enum values, dropping any value
 * the converter rejects. All operations handle errors the same way: they log every exception and
 * rethrow OutOfMemoryException as is. A CIwException becomes CDtDeviceCapabilityCacheException
 * after a change notice when the capability cache check for this device's Name has not completed;
 * other failures are wrapped in CDtDeviceException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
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
        /// Created in the constructor and owned by this object; Dispose(true) disposes it and sets
        /// it to null. Every operation in this class forwards to it or to its DeviceCapabilities.
        /// </summary>
        private CDtDeviceCore m_deviceCore;
        /// <summary>
        /// Guards Dispose(bool) so the core is released at most once, whether Dispose is called
        /// several times or the finalizer runs later.
        /// </summary>
        private bool m_disposed;
        /// <summary>
        /// Fixed class name used in the log names of the bool constructor and
        /// GetBookletBindLocationAlternative, in place of GetType().Name, so those entries keep
        /// this name even for a derived type.
        /// </summary>
        private const string STRING_CLASSNAME = "CDtDevice";

        /// <summary>
        /// Output paper key that GetOutputPaperAlternative drops from its list of candidates.
        /// </summary>
        [System.CLSCompliant(false)]
        public const short PAPERSIZE_USER = (short)256;
        [System.CLSCompliant(false)]
        public const uint  SINGLE_INSERTER_ID = 0x00010000;
        [System.CLSCompliant(false)]
        public const int   DMBIN_AUTO = 7;
        [System.CLSCompliant(false)]
        public const uint TAB1               = 0;

        private List<IwItemID> m_nonConvertValueItemList = null;
        private List<uint> m_useOutputMethodAlternativeList = null;

        /// -------------------------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// -------------------------------------------------------------------------------------
        public CDtDevice()
        {
            // Exception handling used throughout the class: out-of-memory and CIwException are
            // logged and rethrown unchanged, and any other exception is logged and wrapped in
            // CDtDeviceException with this method's name.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // If the core cannot be built, the exception leaves the constructor and no usable
                // instance exists.
                m_deviceCore = new CDtDeviceCore();
                m_disposed = false;
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (System.Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw (new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1));
            }
            finally
            {
                // Runs on success and on failure, so every start entry in the log has a matching
                // end entry.
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }


        /// -------------------------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_isUsePrinterCache"> PrinterCacheManagerの利用の有無</param>
        /// 
        /// -------------------------------------------------------------------------------------
        public CDtDevice(bool i_isUsePrinterCache)
            : this()
        {
            // The chained parameterless constructor runs before this body, so m_deviceCore already
            // exists here. Its failures are logged and wrapped there and do not pass through this
            // try block.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(STRING_CLASSNAME + "." + CIwLogger.GetMethodName(".ctor"), "Argument1 = {0}", i_isUsePrinterCache);

                // Copies the caller's choice onto the core.
                m_deviceCore.IsUsePrinterCache = i_isUsePrinterCache;
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (System.Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw (new CDtDeviceException(STRING_CLASSNAME + "." + CIwLogger.GetMethodName(".ctor"), e, "BDV", 1));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(STRING_CLASSNAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// -------------------------------------------------------------------------------------
        /// <summary>
        /// Dispose
        /// </summary>
        /// -------------------------------------------------------------------------------------
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void Dispose()
        {
            CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

            // Releases the core through the shared path with disposing set to true.
            Dispose(true);
            // Stops the finalizer from running Dispose(false) and logging again for an object that
            // has already been released.
            GC.SuppressFinalize(this);

            CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// -------------------------------------------------------------------------------------
        /// <summary>
        /// デストラクタ
        /// </summary>
        /// -------------------------------------------------------------------------------------
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        ~CDtDevice()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Passes false so the finalizer does not touch m_deviceCore; Dispose(false) only
                // marks the object as disposed.
                Dispose(false);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// -------------------------------------------------------------------------------------
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="i_disposing">マネージリソースを破棄する時はtrue、ファイナライザ時はfalse</param>
        /// -------------------------------------------------------------------------------------
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected virtual void Dispose(Boolean i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // A second call, from Dispose or the finalizer, falls through and does nothing.
                if (!m_disposed)
                {
                    if (i_disposing)
                    {
                        // Only the explicit Dispose path releases the core. After it is set to
                        // null, any operation that reaches m_deviceCore would dereference null,
                        // and the catch-all handler would report that as CDtDeviceException.
                        m_deviceCore.Dispose();
                        m_deviceCore = null;
                    }
                    // Set on both paths, so a finalizer run after Dispose finds nothing left to
                    // do.
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void ResetDevMode()
        {
            // The whole body, logging included, runs inside the lambda given to lockAccess, so it
            // only runs when lockAccess invokes it.
            System.Action action = () => {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                    this.m_deviceCore.ResetDevMode();
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    // If the capability cache check for this device's Name is not complete,
                    // listeners are notified first and the caller gets
                    // CDtDeviceCapabilityCacheException wrapping the original. Otherwise the
                    // CIwException is rethrown unchanged. Every operation below uses the same
                    // branch.
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (System.Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw (new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1));
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };
            // Nothing happens until lockAccess runs the action; exceptions from the action come
            // back to the caller through this call.
            this.lockAccess(action);
        }

        public void ResetLayout()
        {
            System.Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                    // Follows the same lambda and error pattern as ResetDevMode.
                    this.m_deviceCore.ResetLayout();
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (System.Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw (new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1));
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };
            this.lockAccess(action);
        }

        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void ReadDevModeFile(string i_devModeFile)
        {
            System.Action action = () => {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_devModeFile);

                    // Only null and "" are rejected. A whitespace-only path reaches the core.
                    if (string.IsNullOrEmpty(i_devModeFile))
                    {
                        string message = "パラメータ(i_devModeFile)が不正です。";
                        throw (new System.ArgumentException(message));
                    }

                    this.m_deviceCore.ReadDevModeFile(i_devModeFile);
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (ArgumentException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (System.Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw (new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1));
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };
            this.lockAccess(action);
        }

        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void WriteDevModeFile(string i_devModeFile)
        {
            System.Action action = () => {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_devModeFile);

                    // Same check as ReadDevModeFile: null or "" raises ArgumentException before
                    // the core is called.
                    if (string.IsNullOrEmpty(i_devModeFile))
                    {
                        string message = "パラメータ(i_devModeFile)が不正です。";
                        throw (new System.ArgumentException(message));
                    }

                    this.m_deviceCore.WriteDevModeFile(i_devModeFile);
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (ArgumentException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (System.Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw (new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1));
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };
            this.lockAccess(action);
        }

        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public ReadOnlyCollection<DT_PAPERSIZE> GetOutputPaperAlternative()
        {
            // Captured by the lambda and assigned inside it; it is returned after lockAccess, and
            // any exception propagates before the return.
            ReadOnlyCollection<DT_PAPERSIZE> readOnlyAlternativeList = null;
            System.Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    List<DT_PAPERSIZE> outputPaperSizeAlternative = new List<DT_PAPERSIZE>();

                    // The paper info is fetched only while the cache is empty and the device has a
                    // Name. An empty device list is fetched again on every call, and with an empty
                    // Name the result holds only the Custom entry added below.
                    if (m_deviceCore.DeviceCapabilities.OutputPaperInfo.Count == 0
                        && !string.IsNullOrEmpty(this.Name))
                    {
                        m_deviceCore.DeviceCapabilities.CacheOutputPaperInfo();
                    }

                    // The first candidate is always Custom with zero width, zero height and an
                    // empty name, whatever the device reports.
                    DT_PAPERSIZE paperSize = new DT_PAPERSIZE(Convert.ToInt32(PaperKind.Custom, CultureInfo.InvariantCulture), 0, 0, "");
                    outputPaperSizeAlternative.Add(paperSize);

                    for (int i = 0; i < m_deviceCore.DeviceCapabilities.OutputPaperInfo.Count; ++i)
                    {
                        // Entries are read by position through Keys[i], and each key is then used
                        // to look up that entry's width, height and name.
                        var outputPaperMap = m_deviceCore.DeviceCapabilities.OutputPaperInfo;

                        // ユーザー定義用紙と、幅が高さより大きい用紙は候補から除外する
                        if ((outputPaperMap.Keys[i] == PAPERSIZE_USER)
                         || (outputPaperMap[outputPaperMap.Keys[i]].paperWidth > outputPaperMap[outputPaperMap.Keys[i]].paperHeight))
                        {
                            continue;
                        }

                        paperSize.PaperSizeID = outputPaperMap.Keys[i];
                        double width = Convert.ToDouble(outputPaperMap[paperSize.PaperSizeID].paperWidth);
                        double height = Convert.ToDouble(outputPaperMap[paperSize.PaperSizeID].paperHeight);
                        // Stored sizes are divided by 10 before MmToPt, so they are treated as
                        // tenths of a millimetre. For example, a stored width of 2100 becomes 210
                        // mm and is then converted to points.
                        paperSize.Width = CIwUnitConverter.MmToPt(width / 10);
                        paperSize.Height = CIwUnitConverter.MmToPt(height / 10);
                        paperSize.Name = outputPaperMap[paperSize.PaperSizeID].paperName;
                        outputPaperSizeAlternative.Add(paperSize);
                    }

                    // Read-only view handed to the caller; the list it wraps is built fresh on
                    // each call.
                    readOnlyAlternativeList = outputPaperSizeAlternative.AsReadOnly();
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
              catch (System.Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw (new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1));
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", readOnlyAlternativeList);
                }
            };
            this.lockAccess(action);

            return readOnlyAlternativeList;
        }

        /// -------------------------------------------------------------------------------------
        /// <summary>
        /// 針位置の出力候補を取得する。
        /// </summary>
        /// <param name="i_paperOrient">DtPaperOrient</param>
        /// <returns>出力候補の針位置</returns>
        /// -------------------------------------------------------------------------------------
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public ReadOnlyCollection<int> GetBindingLocationAlternative(int i_paperOrient)
        {
            ReadOnlyCollection<int> readOnlyAlternativeList = null;
            System.Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_paperOrient);

                    List<int> result = new List<int>();
                    // The caller's orientation is converted to the device item value, which is
                    // both the cache key and the input for converting each binding value.
                    short converteOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);
                    // Binding candidates are cached per orientation, so the device is queried once
                    // for each new orientation value.
                    bool isContainsKey = m_deviceCore.DeviceCapabilities.BindingLocationAlternative.ContainsKey(converteOrient);
                    if (!isContainsKey)
                    {
                        m_deviceCore.DeviceCapabilities.CacheBindingLocationAlternative(converteOrient);
                    }
                    List<uint> items = m_deviceCore.DeviceCapabilities.BindingLocationAlternative[converteOrient];
                    for (int i = 0; i < items.Count; ++i)
                    {
                        // Placeholder only: the variable is either overwritten by the conversion
                        // or skipped by continue.
                        DtBindingLocation bindingLocation = DtBindingLocation.Up;

                        // 値変換できない物はスキップ対象とする
                        try
                        {
                            bindingLocation = (DtBindingLocation)CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfBindingLocation(items[i], converteOrient);
                        }
                        catch (ArgumentException)
                        {
                            // CDtCcdSdkIDConverterが対象値を未サポートのため、候補に加えない
                            continue;
                        }

                        // Stored as the int value of DtBindingLocation, not the raw device value.
                        result.Add(Convert.ToInt32(bindingLocation, CultureInfo.InvariantCulture));
                    }

                    // When no value converted, including when the device listed none, the four
                    // positions Up, Left, Down and Right are returned instead of an empty list.
                    if (result.Count == 0)
                    {
                        result.Add(Convert.ToInt32(DtBindingLocation.Up,              CultureInfo.InvariantCulture));
                        result.Add(Convert.ToInt32(DtBindingLocation.Left,             CultureInfo.InvariantCulture));
                        result.Add(Convert.ToInt32(DtBindingLocation.Down,           CultureInfo.InvariantCulture));
                        result.Add(Convert.ToInt32(DtBindingLocation.Right,            CultureInfo.InvariantCulture));
                    }

                    readOnlyAlternativeList = result.AsReadOnly();
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (System.Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw (new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1));
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", readOnlyAlternativeList);
                }
            };
            this.lockAccess(action);

            return readOnlyAlternativeList;
        }

        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public ReadOnlyCollection<int> GetBookletBindLocationAlternative(int i_paperOrient)
        {
            ReadOnlyCollection<int> readOnlyAlternativeList = null;
            System.Action action = () =>
            {
                try
                {
                    // Logged under STRING_CLASSNAME and nameof, unlike the other getters, which
                    // use GetType().Name.
                    CDtDefines.LOGGER.LogFunctionStart(STRING_CLASSNAME + "." + CIwLogger.GetMethodName(nameof(GetBookletBindLocationAlternative)), "Argument1 = {0}", i_paperOrient);

                    List<int> result = new List<int>();
                    short converteOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);

                    // This cache is a single list, not keyed by orientation. It is fetched with
                    // the orientation of whichever call finds it empty, and later calls reuse it
                    // for any i_paperOrient, though each call converts the values with its own
                    // orientation.
                    if (m_deviceCore.DeviceCapabilities.BookletBindingLocationAlternative.Count == 0)
                    {
                        m_deviceCore.DeviceCapabilities.CacheBookletBindingLocationAlternative(converteOrient);
                    }
                    List<uint> items = m_deviceCore.DeviceCapabilities.BookletBindingLocationAlternative;
                    for (int i = 0; i < items.Count; ++i)
                    {
                        // Placeholder only: the variable is overwritten by the conversion or the
                        // item is skipped.
                        DtBookOpening bookOpening = DtBookOpening.OPENING_LEFT;

                        // 値変換できない物はスキップ対象とする
                        try
                        {
                            bookOpening = (DtBookOpening)CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfBookOpening(items[i], converteOrient);
                        }
                        catch (ArgumentException)
                        {
                            // CDtCcdSdkIDConverterが対象値を未サポートのため、候補に加えない
                            continue;
                        }

                        result.Add(Convert.ToInt32(bookOpening, CultureInfo.InvariantCulture));
                    }

                    // There is no fallback here, so the list is empty when nothing converts.
                    readOnlyAlternativeList = result.AsReadOnly();
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (System.Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw (new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1));
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(STRING_CLASSNAME + "." + CIwLogger.GetMethodName(nameof(GetBookletBindLocationAlternative)), "Return = {0}", readOnlyAlternativeList);
                }
            };
            this.lockAccess(action);

            return readOnlyAlternativeList;
        }

        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public ReadOnlyCollection<int> GetStaplePositionAlternative(int i_paperSize, int i_paperOrient, int i_bindingLocation, int i_holePunch)
        {
            ReadOnlyCollection<int> readOnlyAlternativeList = null;
            System.Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, 
                                                       "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                                       i_paperSize, i_paperOrient, i_bindingLocation, i_holePunch);

                    // Filled only when stapling is available; it is then the key for the
                    // per-condition staple cache.
                    CDtStaplePositionCondition condition = new CDtStaplePositionCondition();
                    List<int> staplePositionAlternativeList = new List<int>();

                    // If the device does not offer stapling, the method returns an empty list
                    // without querying the cache.
                    bool isStapleAvailable = m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.Staple);
                    if (isStapleAvailable)
                    {
                        // A mixed-paper size is resolved to the fixed size of its large-paper
                        // component, chosen from the output paper candidates. The call to
                        // GetOutputPaperAlternative makes its own lockAccess call while this
                        // action is still running.
                        bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(i_paperSize);
                        if (isMixedPaper)
                        {
                            condition.PaperSize = CDtMixedPaperInformation.GetFixedPaperSizeID(i_paperSize, DtComponentMixedPaper.LargePaper, GetOutputPaperAlternative());
                            // Tells the device query whether the size came from a mixed-paper
                            // setting (1) or was passed in directly (0).
                            condition.MixedPaper = 1u;
                        }
                        else
                        {
                            condition.PaperSize = i_paperSize;
                            condition.MixedPaper = 0u;
                        }
                        // Orientation is converted first because the binding location conversion
                        // on the next line needs the converted orientation.
                        condition.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);
                        condition.BindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(i_bindingLocation, condition.PaperOrient);
                        condition.HolePunch = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfHolePunch(i_holePunch);

                        // Each distinct combination of size, mixed flag, orientation, binding
                        // location and hole punch is fetched from the device once and then reused.
                        bool isContainsKey = m_deviceCore.DeviceCapabilities.StaplePositionAlternative.ContainsKey(condition);
                        if (!isContainsKey)
                        {
                            m_deviceCore.DeviceCapabilities.CacheStaplePositionAlternative(condition);
                        }
                        List<uint> apiStaplePositionAlternativeList = m_deviceCore.DeviceCapabilities.StaplePositionAlternative[condition];
                        for (int i = 0; i < apiStaplePositionAlternativeList.Count; ++i)
                        {
                            DtStaplePosition staplePosition = DtStaplePosition.None;

                            // 値変換できない物はスキップ対象とする
                            try
                            {
                                // Unlike binding and booklet values, staple values are converted
                                // without the orientation.
                                staplePosition = (DtStaplePosition)CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfStaplePosition(apiStaplePositionAlternativeList[i]);
                            }
                            catch (ArgumentException)
                            {
                                // CDtCcdSdkIDConverterが対象値を未サポートのため、候補に加えない
                                continue;
                            }

                            staplePositionAlternativeList.Add(Convert.ToInt32(staplePosition, CultureInfo.InvariantCulture));
                        }
                    }
                    // Empty when stapling is unavailable or when no reported value could be
                    // converted.
                    readOnlyAlternativeList = staplePositionAlternativeList.AsReadOnly();
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (System.Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw (new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1));
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", readOnlyAlternativeList);
                }
            };
            this.lockAccess(action);

            return readOnlyAlternativeList;
        }

        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public ReadOnlyCollection<DT_FOLDING> GetFoldingAlternative()
        {
            ReadOnlyCollection<DT_FOLDING> readOnlyAlternativeList = null;
            System.Action actionTask = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    List<DT_FOLDING> foldingAlternativeList = new List<DT_FOLDING>();
                    // If the device does not offer folding, the method returns an empty list and
                    // the folding cache is not touched.
                    bool isFoldingAvailable = m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.Folding);
                    if (isFoldingAvailable)
                    {
                        // Filled only while empty, so a device that reports no folding options is
                        // queried again on every call.
                        if (m_deviceCore.DeviceCapabilities.FoldingAlternative.Count == 0)
                        {
                            m_deviceCore.DeviceCapabilities.CacheFoldingAlternative();
                        }
                        List<uint> items = m_deviceCore.DeviceCapabilities.FoldingAlternative;
                        // The raw device values are turned into DT_FOLDING entries by
                        // createFoldingAlternative, which replaces the empty list created above.
                        foldingAlternativeList = createFoldingAlternative(items);
                    }
                    readOnlyAlternativeList = foldingAlternativeList.AsReadOnly();
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (CIwException e)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(this.Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(e);
                        throw new CDtDeviceCapabilityCacheException(e);
                    }
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                catch (System.Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw (new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1));
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", readOnlyAlternativeList);
                }
            };
            // Runs the action through lockAccess like every other operation; the result is set
            // only if the action completes.
            this.lockAccess(actionTask);

            return readOnlyAlternativeList;
        }
    }
}
