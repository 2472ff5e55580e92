/*
 * Holds the output-limit, output-bin, folding, print-quality and account-setting operations of the
 * device wrapper. Each public method puts its work in a closure, passes it to lockAccess, and
 * returns a local that the closure sets. Most reads go through lazy caches on
 * m_deviceCore.DeviceCapabilities: test whether the value or key is present, call the matching
 * Cache method, then read it again. Exceptions follow a shared pattern: OutOfMemoryException is
 * rethrown as is. A CIwException raised before the cache check for Name has completed becomes
 * CDtDeviceCapabilityCacheException after listeners are told capabilities changed. Most other
 * exceptions are wrapped in CDtDeviceException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    /// <summary>
    /// IWDTから呼ばれるデバイスクラスのCoreクラスのラッパークラス
    /// </summary>
    public partial class CDtDevice : IDisposable
    {
        #region Public method

        /// <summary>
        /// 対象となるデバイスに対して、インデックス紙の印刷が制限対象かどうかを判定する。
        /// </summary>
        /// <returns></returns>
        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public bool IsIndexTabRestrict(DtStaple i_staple, DtHolePunch i_punchInfo)
        {
            // The closure captures this local, so whatever it assigns is what the method returns
            // after lockAccess comes back; if the closure never assigns, false is returned.
            bool isRestrict = false;

            // The body runs as a closure handed to lockAccess instead of running inline, and the
            // same shape is repeated in every method below.
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtDevice." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_staple, i_punchInfo);
                    // The staple and punch values go straight to the capability object; this
                    // wrapper adds only logging and the exception translation below.
                    isRestrict = m_deviceCore.DeviceCapabilities.IsIndexTabRestrict(i_staple, i_punchInfo);
                }
                catch (CIwException iwException)
                {
                    // A CIwException is translated only while the cache check for this device name
                    // has not completed. In that case listeners are first told capabilities
                    // changed, then the error is logged and rethrown as
                    // CDtDeviceCapabilityCacheException with the original inside. After the check
                    // has completed, the original exception goes up unchanged.
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        this.notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(iwException);
                        throw new CDtDeviceCapabilityCacheException(iwException);
                    }
                    else
                    {
                        // ここにきた場合は、キャッシュエラー処理が正しく実装されていない。
                        throw;
                    }
                }
                finally
                {
                    // The end log runs on success and failure alike, so after an exception it
                    // records whatever value isRestrict held at that point.
                    CDtDefines.LOGGER.LogFunctionEnd("CDtDevice." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isRestrict);
                }
            };
            this.lockAccess(action);

            return isRestrict;
        }

        /// <summary>
        /// 出力紙の物理サイズを取得する
        /// </summary>
        /// <returns></returns>
        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public Size? GetPhysicalPaperSize(int i_paperSize)
        {
            // Stays null when the device is not active, so callers get null rather than an
            // exception for an inactive device.
            Size? physicalPaperSize = null;
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtDevice." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_paperSize);

                    // When IsActive is false the whole lookup is skipped and nothing is cached.
                    if (this.IsActive)
                    {
                        System.Drawing.Printing.PaperSize paperSize = null;
                        // A linear search over the output paper sizes for the first entry whose
                        // RawKind equals the requested value; the break means that when RawKind
                        // values repeat, the first entry wins.
                        foreach (System.Drawing.Printing.PaperSize size in this.m_deviceCore.DeviceCapabilities.OutputPaperSizes)
                        {
                            if (size.RawKind == i_paperSize)
                            {
                                paperSize = size;
                                break;
                            }
                        }

                        // The matched PaperSize only proves the size is offered. The returned Size
                        // comes from the separate PhysicalPaperSizeList cache, not from this
                        // object's width and height.
                        if (paperSize != null)
                        {
                            CDtDeviceCapabilities deviceCapabilities = this.m_deviceCore.DeviceCapabilities;
                            // The physical size is cached per paper-size key. The first request
                            // for a key calls CachePhysicalPaperSize with the driver and device
                            // names, and later requests read the dictionary directly. The indexer
                            // on the next line needs the key to be present after that call, or a
                            // KeyNotFoundException is thrown.
                            if (!deviceCapabilities.PhysicalPaperSizeList.ContainsKey(i_paperSize))
                            {
                                deviceCapabilities.CachePhysicalPaperSize(i_paperSize, this.m_deviceCore.DriverName, this.m_deviceCore.Name);
                            }

                            physicalPaperSize = deviceCapabilities.PhysicalPaperSizeList[i_paperSize];
                        }
                        else
                        {
                            // An unsupported paper size is an error rather than a null result. The
                            // message uses the invariant culture, is logged, and the
                            // CDtDeviceCapabilityException is thrown with no catch in this method,
                            // so it leaves unchanged.
                            string errorMessage = string.Format(CultureInfo.InvariantCulture, "取得条件となる[用紙サイズ]利用不可 : i_paperSize = {0}", i_paperSize);
                            CDtDeviceCapabilityException e = new CDtDeviceCapabilityException(errorMessage);
                            CDtDefines.LOGGER.LogError("{0}", e.Message);
                            throw e;
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtDevice." + MethodBase.GetCurrentMethod().Name, "Return = {0}", physicalPaperSize);
                }
            };
            this.lockAccess(action);

            return physicalPaperSize;
        }

        /// <summary>
        /// プリンタ詳細状態情報を取得する
        /// </summary>
        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public CDtCurrentPrinterStatus GetCurrentPrinterStatus()
        {
            // There is no catch here, so any exception from the core status query reaches the
            // caller untranslated; the return is null if the closure never assigns.
            CDtCurrentPrinterStatus result = null;

            Action action = ()
                    =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                    // The status object comes straight from the core; this layer does not inspect
                    // or copy it.
                    result = this.m_deviceCore.GetCurrentPrinterStatus();
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtDevice." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
                }
            };

            this.lockAccess(action);

            return result;
        }

        /// <summary>
        /// 複数サイズ紙利用時の代替サイズを取得する。
        /// </summary>
        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public ReadOnlyCollection<DtPaperSize> GetMixedPaperAlternative()
        {
            // Remains null only if the closure does not run; on success the list may be empty but
            // is never null.
            ReadOnlyCollection<DtPaperSize> mixedPaperList = null;

            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                    // An empty list is treated as not cached yet. A device whose mixed-paper list
                    // really is empty therefore calls CacheMixedPaperList again on every request.
                    if (this.m_deviceCore.DeviceCapabilities.MixedPaperList.Count == 0)
                    {
                        this.m_deviceCore.DeviceCapabilities.CacheMixedPaperList();
                    }

                    // ReadOnlyCollection wraps the cached list without copying it, so the caller
                    // sees any later change the capability object makes to that list but cannot
                    // change it.
                    mixedPaperList = new ReadOnlyCollection<DtPaperSize>(this.m_deviceCore.DeviceCapabilities.MixedPaperList);
                }
                catch (CIwException iwException)
                {
                    // Same translation as above: before the cache check completes, a CIwException
                    // becomes CDtDeviceCapabilityCacheException after notification; afterwards it
                    // is rethrown unchanged.
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        this.notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(iwException);
                        throw new CDtDeviceCapabilityCacheException(iwException);
                    }
                    else
                    {
                        // ここにきた場合は、キャッシュエラー処理が正しく実装されていない。
                        throw;
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtDevice." + MethodBase.GetCurrentMethod().Name, "Return = {0}", mixedPaperList);
                }
            };
            this.lockAccess(action);
            return mixedPaperList;
        }

        /// <summary>
        /// 取得可能多列折の上限値を取得する。
        /// </summary>
        /// <param name="i_divideSetting">製本方法種別</param>
        /// <returns>取得可能多列折の上限値</returns>
        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public int GetMaxFoldingNumber(DtBookletDivideSetting i_divideSetting)
        {
            // Defaults to 0, and 0 is returned when the chosen cached limit is still null after
            // the cache call.
            int maxFoldingNunber = 0;
            Action action = () =>
            {
                try
                {
                    // The divide setting chooses which cached limit is read. Fole uses the
                    // saddle-fold limit; SaddleStech and None share the saddle-stitch limit; any
                    // other value throws.
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_divideSetting);

                    // 中綴じ製本方法 = "折り"の場合
                    if (i_divideSetting == DtBookletDivideSetting.Fole)
                    {
                        // 多列折り数生成上限値（折り機能搭載機）
                        if (!this.m_deviceCore.DeviceCapabilities.MaxSaddleFoldNumber.HasValue)
                        {
                            // Filled lazily: HasValue false triggers one cache call, and the null
                            // check on the next lines covers a cache call that still leaves no
                            // value.
                            this.m_deviceCore.DeviceCapabilities.CacheMaxSaddleFoldingNumber();
                        }

                        if (this.m_deviceCore.DeviceCapabilities.MaxSaddleFoldNumber != null)
                        {
                            // The nullable value is passed boxed to Convert.ToInt32 with the
                            // invariant culture to get a plain int.
                            maxFoldingNunber = Convert.ToInt32(this.m_deviceCore.DeviceCapabilities.MaxSaddleFoldNumber, CultureInfo.InvariantCulture);
                        }
                    }
                    // 中綴じ製本方法 = "ホッチキス" または「Off」の場合
                    else if (i_divideSetting == DtBookletDivideSetting.SaddleStech || i_divideSetting == DtBookletDivideSetting.None)
                    {
                        // 多列折り数生成上限値
                        if (!this.m_deviceCore.DeviceCapabilities.MaxSaddleStechNumber.HasValue)
                        {
                            // Same lazy fill as the fold branch, but for the limit that
                            // SaddleStech and None share. For example, i_divideSetting = None
                            // reads MaxSaddleStechNumber exactly as SaddleStech does.
                            this.m_deviceCore.DeviceCapabilities.CacheMaxSaddleStechFoldNumber();
                        }

                        if (this.m_deviceCore.DeviceCapabilities.MaxSaddleStechNumber != null)
                        {
                            maxFoldingNunber = Convert.ToInt32(this.m_deviceCore.DeviceCapabilities.MaxSaddleStechNumber, CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        // This InvalidOperationException is not a CIwException, so the catch below
                        // does not touch it and it leaves the method after the end log.
                        InvalidOperationException invalidOperationException = new InvalidOperationException("折り上限数取得用の製本方法種別i_divideSettingに不正な値が設定されています。");
                        CDtDefines.LOGGER.LogErrorException(invalidOperationException);
                        throw invalidOperationException;
                    }
                }
                catch (CIwException iwException)
                {
                    // Cache-phase CIwException from either Cache call is translated as in the
                    // other capability getters.
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        this.notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(iwException);
                        throw new CDtDeviceCapabilityCacheException(iwException);
                    }
                    else
                    {
                        // ここにきた場合は、キャッシュエラー処理が正しく実装されていない。
                        throw;
                    }
                }
                finally
                {
                    // Logs 0 when an exception ends the closure before the limit is assigned.
                    CDtDefines.LOGGER.LogFunctionEnd("CDtDevice." + MethodBase.GetCurrentMethod().Name, "Return = {0}", maxFoldingNunber);
                }
            };

            this.lockAccess(action);

            return maxFoldingNunber;
        }

        /// <summary>
        /// 指定したDevModeに多列折り設定値と多列折りOnかOffか（IwItemId_MultiBinder)を設定する。
        /// </summary>
        /// <param name="i_multiBinderSettings"></param>
        /// <param name="io_devMode"></param>
        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void SetMultiBinderSetting(DtMultiBinderSettings i_multiBinderSettings, IntPtr io_devMode)
        {
            // Writes into the caller's devmode at io_devMode, not into the core's own devmode.
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_multiBinderSettings, io_devMode);

                    //POD2-040：多列折り動作不正の対応
                    try
                    {
                        // The checked cast throws OverflowException for a negative enum value.
                        // That exception is not caught by the two inner catches; it reaches the
                        // outer catch (Exception) and becomes CDtDeviceException.
                        // ArgumentException and CIwAPIException from the write are swallowed, so
                        // the devmode keeps its earlier value and the method returns normally.
                        this.m_deviceCore.DevModeManager.SetCcdSdkItem(IwItemID.IwItemId_MultiBinder, io_devMode, checked((uint)i_multiBinderSettings));
                    }
                    catch (ArgumentException)
                    {
                        // ignore：機能有効の（OptionCap.IsSupported）のチェックをしているため、
                        // 本来はありえないが対処療法的に処理を継続する。(保守的作法とポリシー)
                    }
                    catch (CIwAPIException)
                    {
                        // ignore：機能未サポートの場合にはSetCcdSdkItemで例外が発生しており、
                        // 本デバイス制御では例外を発生させずに処理継続するため。(POD-3216)
                    }
                }
                catch (OutOfMemoryException oomException)
                {
                    // OutOfMemoryException must be caught before the general catch below so it
                    // leaves unwrapped.
                    CDtDefines.LOGGER.LogErrorException(oomException);
                    throw;
                }
                catch (CIwException iwException)
                {
                    // An exception thrown from this handler is not caught by the sibling catch
                    // (Exception) below, so CDtDeviceCapabilityCacheException reaches the caller
                    // as it is.
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        this.notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(iwException);
                        throw new CDtDeviceCapabilityCacheException(iwException);
                    }
                    else
                    {
                        // ここにきた場合は、キャッシュエラー処理が正しく実装されていない。
                        CDtDefines.LOGGER.LogErrorException(iwException);
                        throw;
                    }
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    // Any remaining exception is logged and wrapped in CDtDeviceException with the
                    // original as its inner exception.
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, exception, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        /// <summary>
        /// 取得可能多列折の上限部数を取得する
        /// </summary>
        /// <returns>取得可能多列折の上限値</returns>
        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public int GetMaxMultiBinder()
        {
            // Returns 0 when the cached limit is still null after the lazy fill.
            int maxMultiBinder = 0;
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    // 多列折り部数上限
                    if (!this.m_deviceCore.DeviceCapabilities.MaxMultiBinder.HasValue)
                    {
                        // Called only when MaxMultiBinder has no value yet; once set, later calls
                        // read the cached value without asking the device again.
                        this.m_deviceCore.DeviceCapabilities.CacheMaxMultiBinder();
                    }
                    if (this.m_deviceCore.DeviceCapabilities.MaxMultiBinder != null)
                    {
                        // Converted with the invariant culture from the boxed nullable, as the
                        // other limit getters do.
                        maxMultiBinder = Convert.ToInt32(this.m_deviceCore.DeviceCapabilities.MaxMultiBinder, CultureInfo.InvariantCulture);
                    }
                }
                catch (CIwException iwException)
                {
                    // Before the cache check completes, listeners are notified and the error
                    // becomes CDtDeviceCapabilityCacheException; otherwise it is logged and
                    // rethrown unchanged.
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        this.notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(iwException);
                        throw new CDtDeviceCapabilityCacheException(iwException);
                    }
                    else
                    {
                        // ここにきた場合は、キャッシュエラー処理が正しく実装されていない。
                        CDtDefines.LOGGER.LogErrorException(iwException);
                        throw;
                    }
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    // Non-Iw exceptions, such as a failure from Convert.ToInt32, end up here and
                    // are wrapped.
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, exception, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", maxMultiBinder);
                }
            };

            this.lockAccess(action);

            return maxMultiBinder;
        }

        /// <summary>
        /// 課金管理の認証情報を取得する。
        /// </summary>
        /// <returns>認証情報</returns>
        public CDtAccountInformation GetAccountInformation()
        {
            // Starts as a new empty instance, so the method returns that object rather than null
            // if the closure does not replace it.
            CDtAccountInformation accountInformation = new CDtAccountInformation();
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                    // The core's result replaces the placeholder. There is no cache-phase branch
                    // here: every exception except OutOfMemoryException is wrapped in
                    // CDtDeviceException.
                    accountInformation = m_deviceCore.DeviceCapabilities.GetAccountInformation();
                }
                catch (OutOfMemoryException oomException)
                {
                    CDtDefines.LOGGER.LogErrorException(oomException);
                    throw;
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, exception, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", accountInformation);
                }
            };

            this.lockAccess(action);

            return accountInformation;
        }

        /// <summary>
        /// 課金管理の認証が成功するかどうか確認して、失敗ならエラー内容を返す。
        /// </summary>
        /// <param name="i_accountID"></param>
        /// <param name="i_passWord"></param>
        /// <returns></returns>
        public bool VerifyAccountSetting(string i_accountID, string i_passWord)
        {
            bool isConfirmationSuccess = false;
            Action action = () =>
            {
                try
                {
                    // Both arguments are logged as empty strings, so the account ID and password
                    // never reach the log.
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", string.Empty, string.Empty);

                    // The core returns a numeric status, and only 0 counts as success.
                    uint result = m_deviceCore.VerifyAccountSetting(i_accountID, i_passWord);

                    // Result 9 returns false without throwing. Any other non-zero code throws
                    // CDtAccountSettingException, but that throw is inside this try, so catch
                    // (Exception) below wraps it in CDtDeviceException. For example, a result of 3
                    // reaches the caller as CDtDeviceException whose inner exception carries 3.
                    // The checked int cast would itself throw OverflowException for codes above
                    // int.MaxValue, which is wrapped the same way.
                    if (result != 0u)
                    {
                        // 課金管理の認証に失敗した場合
                        if (9u == result)
                        {
                            //非同期ジョブの場合にはメッセージに関して出し方を告知いただいていないため
                            //メッセージ表示しない。
                        }
                        else
                        {
                            throw new CDtAccountSettingException("部門管理の認証でエラーが発生", checked((int)result));
                        }
                    }
                    else
                    {
                        // 認証に成功した場合
                        isConfirmationSuccess = true;
                    }
                }
                catch (OutOfMemoryException oomException)
                {
                    CDtDefines.LOGGER.LogErrorException(oomException);
                    throw;
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, exception, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isConfirmationSuccess);
                }
            };

            this.lockAccess(action);

            return isConfirmationSuccess;
        }

        /// <summary>
        /// 課金管理の認証情報を設定する。
        /// </summary>
        /// <param name="i_accountID"></param>
        /// <param name="i_passWord"></param>
        public void SetAccountSetting(string i_accountID, string i_passWord)
        {
            Action action = () =>
            {
                try
                {
                    // Logs empty strings in place of the ID and password, as VerifyAccountSetting
                    // does.
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", string.Empty, string.Empty);
                    // Unlike the devmode setters that take an IntPtr, this writes the account
                    // setting into the core's own current devmode, obtained from
                    // m_deviceCore.DevMode.GetDevMode().
                    this.m_deviceCore.DevModeManager.SetAccountSetting(i_accountID, i_passWord, m_deviceCore.DevMode.GetDevMode());
                }
                catch (OutOfMemoryException oomException)
                {
                    CDtDefines.LOGGER.LogErrorException(oomException);
                    throw;
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    // Every failure except OutOfMemoryException is wrapped, including
                    // CIwException, because this method has no cache-phase branch.
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, exception, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };

            this.lockAccess(action);
        }

        /// <summary>
        /// 複数部単位の面付け数のタイル間の空きの数を設定する I / F
        /// </summary>
        /// <param name="i_isJobCopiesOn">タイル間の空きの数の有無</param>
        /// <param name="io_devmode">デバイスモード</param>
        public void SetJobCopies(bool i_isJobCopiesOn, IntPtr io_devmode)
        {
            // Writes into the caller-supplied devmode pointer.
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_isJobCopiesOn, io_devmode);

                    // The flag maps to 1 for on and 0 for off before it is written to the devmode.
                    uint value = i_isJobCopiesOn ? 1u : 0u;

                    // When this throws CIwAPIException, the catch below swallows it; the devmode
                    // is left as it was and the method returns normally.
                    this.m_deviceCore.DevModeManager.SetJobCopies(value, io_devmode);
                }
                //機能未サポートの場合にはSetCcdSdkItemで例外が発生しており、
                //本デバイス制御では例外を発生させずに処理継続する。
                catch (CIwAPIException)
                {
                    // Problem#POD-3216:機能未サポートの場合にはSetCcdSdkItemで例外が発生しているが、
                    // 本デバイス制御では例外を発生させずに処理継続する。
                }
                catch (OutOfMemoryException oomException)
                {
                    // Rethrown as is so it is not wrapped by the general handler.
                    CDtDefines.LOGGER.LogErrorException(oomException);
                    throw;
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, exception, "BDV", 1);
                }
                finally
                {
                    // Logs the pointer value, not the devmode contents after the write.
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_devmode);
                }
            };

            this.lockAccess(action);
        }

        /// <summary>
        /// ステープル位置の設定が一致するかどうか
        /// </summary>
        /// <returns>
        /// true : 一致する
        /// false : 一致しない
        /// </returns>
        public bool EqualsStaplePositionSetting(DtStaplePosition i_staplePosition, IntPtr io_devmode)
        {
            // Stays false on any path that does not reach an exact match.
            bool equals = false;
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_staplePosition, io_devmode);

                    // Attribute値からアイテムIDの値を取得
                    uint itemOfPostion = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValue(DtAttribute.StaplePosition, Convert.ToInt32(i_staplePosition, CultureInfo.InvariantCulture));

                    // Reads the staple position currently stored in the given devmode. The
                    // attribute-side value, converted above from the enum's numeric value, must
                    // equal it exactly for true to be returned.
                    uint itemOfPrinter = this.m_deviceCore.DevModeManager.GetCcdSdkItem(IwItemID._PF_STAPLE_POS, io_devmode);

                    if (itemOfPostion == itemOfPrinter)
                    {
                        // Only the raw item values are compared, so two attribute values that
                        // convert to the same item value count as equal.
                        equals = true;
                    }
                }
                catch (OutOfMemoryException oomException)
                {
                    CDtDefines.LOGGER.LogErrorException(oomException);
                    throw;
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    // A failure in the conversion or the devmode read is wrapped; the caller never
                    // receives false for an error.
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, exception, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", equals);
                }
            };

            this.lockAccess(action);
            return equals;
        }

        /// <summary>
        /// オフセット割紙における値指定で設定可能な最大部数を取得する。
        /// </summary>
        /// <returns>値指定で設定可能な最大部数</returns>
        public int GetMaxNumberOfCopiesForOffset()
        {
            // Returns 0 when the device leaves the cached maximum null.
            int maxNumber = 0;
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    // 最大部数
                    if (!this.m_deviceCore.DeviceCapabilities.MaxNumberOfCopiesForOffset.HasValue)
                    {
                        // Lazy fill: the device is asked only while MaxNumberOfCopiesForOffset has
                        // no value.
                        this.m_deviceCore.DeviceCapabilities.CacheMaxNumberOfCopiesForOffset();
                    }

                    if (this.m_deviceCore.DeviceCapabilities.MaxNumberOfCopiesForOffset != null)
                    {
                        maxNumber = Convert.ToInt32(this.m_deviceCore.DeviceCapabilities.MaxNumberOfCopiesForOffset, CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception exception)
                {
                    // This method has only a general catch, so OutOfMemoryException and
                    // CIwException are also wrapped in CDtDeviceException here, unlike in its
                    // neighbours.
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, exception, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", maxNumber);
                }
            };

            this.lockAccess(action);

            return maxNumber;
        }

        /// <summary>
        /// 対象デバイスの出力部一覧情報（DEVMODE割当値群の組み合わせ0~DmOutputBinConditionMax-1)を取得する
        /// </summary>
        /// <returns>指定組み合わせ時に使用可能な出力部一覧情報（DEVMODE割当値群の組み合わせ0～DmOutputBinConditionMax-1）</returns>
        public ReadOnlyCollection<DT_OUTPUTBININFO> GetOutputBinAlternative(
            int i_paperSize,
            int i_paperOrient,
            int i_bindingLocation,
            int i_staple,
            int i_staplePosition,
            int i_holePunch,
            int i_folding,
            int i_outputOffset
            )
        {
            // Null only if the closure does not run; a successful call always returns a list,
            // possibly empty.
            ReadOnlyCollection<DT_OUTPUTBININFO> readOnlyOutputBinList = null;

            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7}", i_paperSize, i_paperOrient, i_bindingLocation, i_staple, i_staplePosition, i_holePunch, i_folding, i_outputOffset);
                    // A new list is built on each call, so callers never share the returned
                    // collection with the cache.
                    List<DT_OUTPUTBININFO> outputBinList = new List<DT_OUTPUTBININFO>();

                    // 折り関連のAttribute値からCcdSdkItemIDに変換してキャッシュアイテム作成
                    CDtOutputBinConditionBase conditionBase = new CDtOutputBinConditionBase();

                    // 複数サイズ紙対応
                    // 出力部情報からの取得リストは、DT_MIXED_PAPER属性値以下の値で返す前提であるため
                    // IsMixPaper関数で取得したDT_MIXED_PAPER属性値以下かどうかで判定している
                    bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(i_paperSize);
                    // For a mixed-paper value the key uses the fixed paper size ID that
                    // GetFixedPaperSizeID resolves for the small component from the current output
                    // paper alternatives. Otherwise the raw paper size is used unchanged.
                    if (isMixedPaper)
                    {
                        // Attribute値から、対応するCcdSdkItemIDの値に変換
                        // DT_MIXED_PAPERとして渡された場合も考慮する必要がある
                        conditionBase.PaperSize = CDtMixedPaperInformation.GetFixedPaperSizeID(i_paperSize, DtComponentMixedPaper.SmallPaper, this.GetOutputPaperAlternative());
                    }
                    else
                    {
                        //GetOutputPaperAlternativeで取得したリストから設定したい用紙サイズを取得する
                        //値が不正であれば正しく選択できないため、
                        //SetOutputPaperで復帰できなくならないように確定した用紙サイズを渡す。
                        //GetOutputPaperAlternative内でキャッシュ生成を行い、
                        //SetOutputPaperで同リストからサイズを選択するため処理しないbindingLocationは
                        //SetOutputPaper中で不正な用紙ではじかれるので処理しない。
                        conditionBase.PaperSize = i_paperSize;
                    }

                    //片面時のみ「片-1」指定ができるため、強制的に片-1相当の指定になる
                    //ように送出する。
                    conditionBase.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(i_paperOrient);
                    // Depends on the converted PaperOrient, so orientation must be set before
                    // binding location.
                    conditionBase.BindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(i_bindingLocation, conditionBase.PaperOrient);

                    // Offset is converted here and shared by every condition type built from
                    // conditionBase.
                    conditionBase.OutputOffset = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfOutputOffset(i_outputOffset);

                    // Set only in the default branch; when true, no cache lookup is made and an
                    // empty list is returned.
                    bool doNothingFlg = false;
                    //折りコントロールの温度異常は出力部を取得できない仕様
                    switch ((DtFolding)i_folding)
                    {
                        // Saddle fold builds a fold condition from the common fields; the staple,
                        // staple position and punch arguments are not used on this path.
                        case DtFolding.SaddleFold:
                            //折りONデバイスキャッシュ作成
                            CDtOutputBinConditionForFold conditionFoldOn
                                = new CDtOutputBinConditionForFold(conditionBase);

                            // The fold item value is converted from the same folding attribute
                            // that chose this branch.
                            conditionFoldOn.Fold = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfFolding(i_folding);
                            conditionBase = conditionFoldOn;
                            break;
                        // FoldOn and TemperatureAbnormal share one path that builds a staple and
                        // punch condition.
                        case DtFolding.FoldOn:
                        case DtFolding.TemperatureAbnormal:
                            //折りOFFデバイスキャッシュ作成
                            CDtOutputBinConditionForStaplePunch conditionFoldOff
                                = new CDtOutputBinConditionForStaplePunch(conditionBase);

                            // CollectAllPages and CollectEveryChapter both map to StapleSort, so
                            // they produce the same key. A staple value not listed leaves Staple
                            // as the condition's constructor set it.
                            switch ((DtStaple)i_staple)
                            {
                                case DtStaple.Off:
                                    conditionFoldOff.Staple = DtStapleKind.Off;
                                    break;
                                case DtStaple.CollectAllPages:
                                    conditionFoldOff.Staple = DtStapleKind.StapleSort;
                                    break;
                                case DtStaple.CollectEveryChapter:
                                    conditionFoldOff.Staple = DtStapleKind.StapleSort;
                                    break;
                                case DtStaple.CollectSamePage:
                                    conditionFoldOff.Staple = DtStapleKind.StapleGroup;
                                    break;
                                case DtStaple.EcoCollectAllPages:
                                    conditionFoldOff.Staple = DtStapleKind.EcoStapleSort;
                                    break;
                                case DtStaple.EcoCollectSamePage:
                                    conditionFoldOff.Staple = DtStapleKind.EcoStapleGroup;
                                    break;
                            }

                            //ステープルがOffという条件が指定された場合には、ステープル位置は1を固定で渡さないと
                            //出力部取得ができない。
                            if (conditionFoldOff.Staple == DtStapleKind.Off)
                            {
                                // With staple off, the position is fixed at 1 whatever
                                // i_staplePosition says, so every staple-off request with the same
                                // other fields maps to one key.
                                conditionFoldOff.StaplePosition = 1;
                            }
                            else
                            {
                                // With staple on, the requested position is converted to its item
                                // value.
                                conditionFoldOff.StaplePosition = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaplePosition(i_staplePosition);
                            }

                            //パンチに関しては不都合（不正となる）なケースではないため
                            //シンプルにパンチ有無で指定する。
                            conditionFoldOff.HolePunch = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfHolePunch(i_holePunch);
                            // The more specific condition becomes the dictionary key used below.
                            conditionBase = conditionFoldOff;
                            break;
                        // Any folding value other than the three handled above yields an empty
                        // list rather than an error.
                        default:
                            // 上記以外（折り部有りではない条件）の場合は出力部データの追加は行わない。
                            doNothingFlg = true;
                            break;
                    }

                    //対象のデバイスに関して折り調整機能を持たない場合//
                    //（または、折り関連の出力部取得指定でない場合）は、ここの処理で何もしない
                    if (!doNothingFlg)
                    {
                        //要求された条件リストのキャッシュがない場合はキャッシュ作成を試みる(もしかしたら空になる可能性もある。)
                        if (!this.m_deviceCore.DeviceCapabilities.OutputBinAlternative.ContainsKey(conditionBase))
                        {
                            // Caches on first request for this condition. The lookup uses the
                            // condition object as the dictionary key, so whether a later request
                            // hits depends on how the condition types define equality. The indexer
                            // below needs the key to be present after this call.
                            this.m_deviceCore.DeviceCapabilities.CacheOutputBinAlternative(conditionBase);
                        }

                        Dictionary<UInt32/*outputBin*/, string/*outputBinName*/> outputBinPairs
                            = this.m_deviceCore.DeviceCapabilities.OutputBinAlternative[conditionBase];

                        // Each bin number and name pair from the cache becomes one
                        // DT_OUTPUTBININFO, in the dictionary's enumeration order.
                        foreach (KeyValuePair<UInt32 /*outputBin*/, string /*outputBinName*/> pair in outputBinPairs)
                        {
                            DT_OUTPUTBININFO outputBin = new DT_OUTPUTBININFO(pair.Key, pair.Value);

                            outputBinList.Add(outputBin);
                        }
                    }

                    // An empty dictionary or the default folding branch both give an empty
                    // read-only list.
                    readOnlyOutputBinList = new ReadOnlyCollection<DT_OUTPUTBININFO>(outputBinList);
                }
                catch (OutOfMemoryException oomException)
                {
                    CDtDefines.LOGGER.LogErrorException(oomException);
                    throw;
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    // Failures from the converters, the cache call or GetOutputPaperAlternative
                    // are all wrapped here.
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, exception, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", readOnlyOutputBinList);
                }
            };

            this.lockAccess(action);

            return readOnlyOutputBinList;
        }

        /// <summary>
        /// 指定したDevModeに印刷品質（IwItemId_PrintQuality）が設定されているか（値が指定されているか）を取得する。
        /// </summary>
        public short GetPrintQuality()
        {
            short printQuality = 0;
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    // Reads the quality from the core's current devmode through the static
                    // CDtDevModeManager helper, not from a caller-supplied devmode.
                    printQuality = CDtDevModeManager.GetPrintQuality(m_deviceCore.DevMode.GetDevMode());
                }
                catch (OutOfMemoryException oomException)
                {
                    CDtDefines.LOGGER.LogErrorException(oomException);
                    throw;
                }
                catch (CIwException iwException)
                {
                    // Before the cache check completes, a CIwException is translated after
                    // notifying listeners; afterwards it is logged and rethrown unchanged.
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        this.notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(iwException);
                        throw new CDtDeviceCapabilityCacheException(iwException);
                    }
                    else
                    {
                        // ここにきた場合は、キャッシュエラー処理が正しく実装されていない。
                        CDtDefines.LOGGER.LogErrorException(iwException);
                        throw;
                    }
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, exception, "BDV", 1);
                }
                finally
                {
                    // Logs 0 when the read failed before assignment.
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", printQuality);
                }
            };

            this.lockAccess(action);

            return printQuality;
        }

        /// <summary>
        /// 指定したDevModeのノビ量指定に対応するインサータ位置の上限値を取得する。
        /// </summary>
        /// <returns>指定したDevModeのノビ量指定に対応するインサータ位置の上限値</returns>
        [CLSCompliant(false)]
        public uint GetMaxInserterPositionCount()
        {
            // The return is uint, which is why the method is marked CLSCompliant(false).
            uint maxCount = 0;
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    // The limit is read from the core's current devmode on every call, with no
                    // lazy cache in this layer.
                    maxCount = m_deviceCore.DevModeManager.GetMaxInserterPositionCount(m_deviceCore.DevMode.GetDevMode());
                }
                catch (OutOfMemoryException oomException)
                {
                    CDtDefines.LOGGER.LogErrorException(oomException);
                    throw;
                }
                catch (CIwException iwException)
                {
                    // Cache-phase CIwException is translated to CDtDeviceCapabilityCacheException
                    // after listeners are notified of changed capabilities.
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        this.notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(iwException);
                        throw new CDtDeviceCapabilityCacheException(iwException);
                    }
                    else
                    {
                        // ここにきた場合は、キャッシュエラー処理が正しく実装されていない。
                        CDtDefines.LOGGER.LogErrorException(iwException);
                        throw;
                    }
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    // Other failures are wrapped in CDtDeviceException with the original as the
                    // inner exception.
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, exception, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", maxCount);
                }
            };

            this.lockAccess(action);

            return maxCount;
        }

        #endregion Public method
    }

}
