/*
 * Answers capability queries, reads and writes DEVMODE settings, and reports paper-size limits and
 * printable areas for a device. It does this by forwarding to m_deviceCore, its DeviceCapabilities
 * cache, its DevMode buffer and its DevModeManager. Apart from PortName and the one-argument
 * overload, each method places its work in a lambda and passes it to lockAccess. The lambda writes
 * to a captured local, and the method returns that local once lockAccess returns. The lambdas
 * share one error scheme: OutOfMemoryException is logged and rethrown, CIwException is either
 * rethrown or turned into a cache exception, and any other exception is wrapped in
 * CDtDeviceException with "BDV" and 1. Paper sizes held in tenths of a millimetre are divided by
 * 10 and passed through CIwUnitConverter.MmToPt to give points.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Security.Permissions;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    /// <summary>
    ///  デバイスの設定持つクラス
    /// </summary>
    public partial class CDtDevice : IDisposable
    {
        /// <summary>
        /// ポート名
        /// </summary>
        public string PortName
        {
            get
            {
                // Read straight from m_deviceCore, without going through lockAccess as the methods
                // below do.
                return m_deviceCore.PortName;
            }
        }

        /// <summary>
        /// [取得性能向上]処理名は選択しているデバイスケーパビリティーをサポートするかどうかを確認します
        /// </summary>
        /// <param name="i_deviceCapability">確認するデバイスケーパビリティー</param>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <param name="i_useCcdSdk">[CCDSDK適用]ccdsdk利用するかどうか</param>
        /// <returns>true：利用可能, false：利用不可能</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public bool IsAvailableDeviceCapability(DtDeviceCapability i_deviceCapability, int i_paperSize, bool i_useCcdSdk)
        {
            // Captured by the lambda below. The lambda sets it, and the method reads it after
            // lockAccess returns. If the lambda throws before assigning it, the finally clause
            // logs false.
            var bReturn = false;
            // The whole check, including its exception handling, runs as this delegate so that
            // lockAccess can control when it executes.
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_deviceCapability, i_paperSize);

                    // Whether i_paperSize is a mixed-paper ID decides which of the two lookup
                    // paths below is used.
                    bool bIsMixedPaper = CDtMixedPaperInformation.IsMixedPaper(i_paperSize);

                    // Z折りと用紙混載の同時設定チェック
                    if (DtDeviceCapability.ZFold == i_deviceCapability && true == bIsMixedPaper)
                    {
                        // ArgumentException is not one of the earlier catch types, so it reaches
                        // the general catch and the caller receives it wrapped in
                        // CDtDeviceException, not as ArgumentException.
                        throw new ArgumentException("Z折り且つ用紙混載が指定されました。");
                    }

                    // A single paper size is passed straight to the cache together with
                    // i_useCcdSdk.
                    if (false == bIsMixedPaper)
                    {
                        // 非用紙混載
                        bReturn = m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(i_deviceCapability, i_paperSize, i_useCcdSdk);
                    }
                    else
                    {
                        // 混載用紙
                        if (DtDeviceCapability.EcoStaple == i_deviceCapability || DtDeviceCapability.EcoStapleGroup == i_deviceCapability)
                        {
                            // For a mixed-paper ID, EcoStaple and EcoStapleGroup are reported as
                            // unavailable without asking the device.
                            bReturn = false;
                        }
                        else
                        {
                            bool bIsDeviceZip = false;

                            // The printer's alternative paper list is given to GetFixedPaperSizeID
                            // so it can resolve each component of the mixed ID to a concrete paper
                            // size ID.
                            var lstAlternatePaperSize = GetOutputPaperAlternative();
                            // The mixed path uses the two-argument cache overload, so i_useCcdSdk
                            // has no effect here. The large-paper component is checked first.
                            int iCompID = CDtMixedPaperInformation.GetFixedPaperSizeID(i_paperSize, DtComponentMixedPaper.LargePaper, lstAlternatePaperSize);
                            bIsDeviceZip = m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(i_deviceCapability, iCompID);

                            // The small-paper component is queried only when the large one passed.
                            // If large is false, the result is false and the second lookup is
                            // skipped.
                            if (bIsDeviceZip == true)
                            {
                                iCompID = CDtMixedPaperInformation.GetFixedPaperSizeID(i_paperSize, DtComponentMixedPaper.SmallPaper, lstAlternatePaperSize);
                                bIsDeviceZip = m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(i_deviceCapability, iCompID);
                            }

                            // True only when both components support the capability. For example,
                            // large true and small false gives false.
                            bReturn = bIsDeviceZip;
                        }
                    }
                }
                catch (OutOfMemoryException ex)
                {
                    // Out-of-memory is logged and rethrown unchanged, so it never reaches the
                    // general Exception clause below.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (CIwException ex)
                {
                    // On a CIwException, the code checks whether the capability-cache check for
                    // this device Name is complete. If it is not, the change notification is
                    // raised first and the error is rethrown as CDtDeviceCapabilityCacheException.
                    // If it is complete, the original exception is logged and rethrown.
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceCapabilityCacheException(ex);
                    }

                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    // Every remaining exception, including the ArgumentException thrown above, is
                    // logged and wrapped so that callers see CDtDeviceException.
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                }
                finally
                {
                    // Runs on success and on failure alike, so the logged return value can be the
                    // initial false when an exception escaped.
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", bReturn);
                }
            };
            // The result is read from the captured local only after this call completes.
            lockAccess(action);
            return bReturn;
        }

        /// <summary>
        /// 処理名は選択しているデバイスケーパビリティーをサポートするかどうかを確認します
        /// </summary>
        /// <param name="i_deviceCapability">確認するデバイスケーパビリティー</param>
        /// <returns>true：利用可能, false：利用不可能</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public bool IsAvailableDeviceCapability(DtDeviceCapability i_deviceCapability)
        {
            // Defaults i_useCcdSdk to true. The locking and error handling come from the overload
            // it calls, not from this method.
            return IsAvailableDeviceCapability(i_deviceCapability, true);
        }

        /// <summary>
        /// [CCDSDK適用]処理名は明示でCCDSDKまたは従来の取得設定方法でDevcie Capabilityの確認を行う
        /// </summary>
        /// <param name="i_deviceCapability">確認するデバイスケーパビリティー</param>
        /// <param name="i_useCcdSdk">ccdsdk利用するかどうか</param>
        /// <returns>true：利用可能, false：利用不可能</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public bool IsAvailableDeviceCapability(DtDeviceCapability i_deviceCapability, bool i_useCcdSdk)
        {
            var bReturn = false;
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_deviceCapability);

                    // No mixed-paper handling here: the capability is checked against the device
                    // without a paper size.
                    bReturn = m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(i_deviceCapability, i_useCcdSdk);
                }
                catch (OutOfMemoryException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (CIwException ex)
                {
                    // Same cache-check handling as in the paper-size overload.
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceCapabilityCacheException(ex);
                    }

                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", bReturn);
                }
            };
            lockAccess(action);
            return bReturn;
        }

        /// <summary>
        /// 処理名は指定したDevice Capabilityの設定値がResetDevModeによって変更されるかどうかを取得します
        /// </summary>
        /// <param name="i_deviceCapability">確認するデバイスケーパビリティー</param>
        /// <returns>true：変更する可能性がある, false：変更しない</returns>
        public bool IsAvailableChangeResetDC(DtDeviceCapability i_deviceCapability)
        {
            // Stays false if the lambda throws.
            var bReturn = false;
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_deviceCapability);
                    // Asks the cache whether resetting DEVMODE may change the setting of this
                    // capability. No check is made against the current DEVMODE value.
                    bReturn = m_deviceCore.DeviceCapabilities.IsAvailableChangeResetDC(i_deviceCapability);
                }
                catch (OutOfMemoryException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (CIwException ex)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceCapabilityCacheException(ex);
                    }

                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", bReturn);
                }
            };
            lockAccess(action);
            return bReturn;
        }

        /// <summary>
        /// 処理名はDEVMODEの設定項目の取得
        /// </summary>
        /// <param name="i_attributeID">DEVMODEの設定項目</param>
        /// <param name="i_printMode">印刷モード</param>
        /// <returns>DEVMODEの設定項目</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public int GetDevModeSetting(DtAttribute i_attributeID, DtPrintMode i_printMode)
        {
            // Stays 0 when the lambda throws before a case assigns it.
            int value = 0;
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_attributeID);

                    // Holds the raw DEVMODE or CCDSDK item value for the cases that convert it
                    // through CDtCcdSdkIDConverter.
                    uint itemValue = 0;

                    // Each case reads the current DEVMODE buffer again through
                    // m_deviceCore.DevMode.GetDevMode(). Attributes not listed fall to
                    // getCcdSdkItem.
                    switch (i_attributeID)
                    {
                        case DtAttribute.PaperSize:
                            // The paper size ID read from DEVMODE is returned unchanged, only
                            // widened from short to int.
                            short paperSize = CDtDevModeManager.GetPaperSize(m_deviceCore.DevMode.GetDevMode());
                            value = Convert.ToInt32(paperSize, System.Globalization.CultureInfo.InvariantCulture);
                            break;

                        case DtAttribute.PaperWidth:
                            DT_PAPERSIZE customPaper = new DT_PAPERSIZE(-1, 0, 0, ""); // dummy
                            // Only the value from GetCustomPaperSize is used; the object built on
                            // the line above is replaced.
                            customPaper = CDtDevModeManager.GetCustomPaperSize(m_deviceCore.DevMode.GetDevMode());
                            // The width is taken to be in tenths of a millimetre. For example,
                            // 2100 becomes 210 mm after division by 10, and MmToPt then converts
                            // that to points.
                            double dWidth = Convert.ToDouble(customPaper.Width);
                            value = CIwUnitConverter.MmToPt(dWidth / 10);
                            break;

                        case DtAttribute.PaperHeight:
                            DT_PAPERSIZE customPaper2 = new DT_PAPERSIZE(-1, 0, 0, ""); // dummy
                            customPaper2 = CDtDevModeManager.GetCustomPaperSize(m_deviceCore.DevMode.GetDevMode());
                            // Same conversion as the width case. For example, 2970 becomes 297 mm
                            // before MmToPt.
                            double dHeight = Convert.ToDouble(customPaper2.Height);
                            value = CIwUnitConverter.MmToPt(dHeight / 10);
                            break;

                        case DtAttribute.PaperOrient:
                            // The orientation is passed through UInt16 and back to Int16 before
                            // conversion. A negative orientation would raise OverflowException in
                            // Convert.ToUInt16, and the general catch would wrap it in
                            // CDtDeviceException.
                            itemValue = Convert.ToUInt16(CDtDevModeManager.GetOrientation(m_deviceCore.DevMode.GetDevMode()), System.Globalization.CultureInfo.InvariantCulture);
                            value = CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfPaperOrient(Convert.ToInt16(itemValue));
                            break;

                        case DtAttribute.PrintStyle:
                            // The duplex item is read through DevModeManager as a uint and mapped
                            // to the PrintStyle attribute value.
                            itemValue = m_deviceCore.DevModeManager.Get2SidedPrint(m_deviceCore.DevMode.GetDevMode());
                            value = CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfPrintStyle(itemValue);
                            break;

                        case DtAttribute.BindingLocation:
                            // The binding item is read differently for booklet printing, so the
                            // caller's print mode matters only for this attribute.
                            bool bIsBookletPrint = DtPrintMode.Booklet == i_printMode;
                            itemValue = m_deviceCore.DevModeManager.GetBindDirect(m_deviceCore.DevMode.GetDevMode(), bIsBookletPrint);
                            // Orientation is read as well because the binding-location mapping
                            // depends on both the binding item and the page orientation.
                            short iOrientation = CDtDevModeManager.GetOrientation(m_deviceCore.DevMode.GetDevMode());
                            value = CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfBindingLocation(itemValue, iOrientation);
                            break;

                        case DtAttribute.ColorMode:
                            // Colour mode has its own helper and does not go through
                            // CDtCcdSdkIDConverter here.
                            value = getColorMode();
                            break;

                        default:
                            // Any other attribute is read as a CCDSDK item by the helper.
                            value = getCcdSdkItem(i_attributeID);
                            break;
                    }
                }
                catch (OutOfMemoryException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (CIwException ex)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceCapabilityCacheException(ex);
                    }

                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    // Comparison is by exact runtime type, so subclasses such as
                    // ArgumentNullException do not match and end up wrapped.
                    Type eType = ex.GetType();

                    // An exact ArgumentException is rethrown as is, and unlike other paths it is
                    // not logged first.
                    if (eType == typeof(ArgumentException))
                    {
                        throw;
                    }

                    // An exact CIwAPIException is wrapped without logging. Other exceptions are
                    // logged before being wrapped.
                    if (eType == typeof(CIwAPIException))
                    {
                        throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                    }

                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                }
                finally
                {
                    // Logs value, which is 0 when no case completed.
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", value);
                }
            };
            lockAccess(action);
            return value;
        }

        /// <summary>
        /// DEVMODEでの指定した部数を取得
        /// </summary>
        /// <returns>DEVMODEでの指定した部数</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public short GetCopies()
        {
            // Captured by the lambda; the value read from DEVMODE replaces it.
            short copies = 1; // 取得できない場合は、プリンタドライバデフォルトとして 1 部を返す

            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    // Reads the copy count from the device's current DEVMODE buffer.
                    copies = CDtDevModeManager.GetCopies(m_deviceCore.DevMode.GetDevMode());
                }
                catch (OutOfMemoryException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (CIwException ex)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceCapabilityCacheException(ex);
                    }

                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", copies);
                }
            };
            lockAccess(action);
            return copies;
        }

        /// <summary>
        /// 複数部数を設定
        /// </summary>
        /// <param name="i_copies">指定部数</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetCopies(short i_copies)
        {
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_copies);
                    // Zero and negative counts are rejected. For example, 0 throws and 1 passes.
                    if (!(0 < i_copies))
                    {
                        throw new ArgumentException("SetCopies");
                    }

                    // Writes into the device's own DEVMODE buffer; the device name is passed along
                    // with it.
                    CDtDevModeManager.SetCopies(i_copies, m_deviceCore.DevMode.GetDevMode(), m_deviceCore.Name);
                }
                catch (OutOfMemoryException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (CIwException ex)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceCapabilityCacheException(ex);
                    }

                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (ArgumentException ex)
                {
                    // This clause comes before the general Exception clause, so an invalid count
                    // reaches the caller as ArgumentException after logging, not wrapped in
                    // CDtDeviceException.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };
            lockAccess(action);
        }

        /// <summary>
        /// 処理名は白紙課金による課金値の切替
        /// </summary>
        /// <param name="i_blankPaperSetting">白紙課金設定値</param>
        /// <param name="io_devMode">DevMode</param>
        [CLSCompliant(false)]
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetBlankPaperSetting(uint i_blankPaperSetting, IntPtr io_devMode)
        {
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_blankPaperSetting, io_devMode);

                    // Only 0 and 1 are accepted. For example, 2 throws.
                    if ((1u != i_blankPaperSetting) && (0u != i_blankPaperSetting))
                    {
                        string strErrMsg = "白紙課金設定値不正";
                        throw new ArgumentException(strErrMsg);
                    }

                    // Writes into the DEVMODE pointer the caller supplies, not the device's own
                    // buffer. An ArgumentException or CIwAPIException from this write is
                    // swallowed, and the method then returns normally.
                    try
                    {
                        // 白紙の課金値を制御する。
                        m_deviceCore.DevModeManager.SetCcdSdkItem(IwItemID.BlankPaperChargeSetting, io_devMode, i_blankPaperSetting);
                    }
                    catch (ArgumentException)
                    {
                        // 何もしない
                    }
                    catch (CIwAPIException)
                    {
                        // 何もしない
                    }
                }
                catch (OutOfMemoryException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (CIwException ex)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceCapabilityCacheException(ex);
                    }

                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);

                    // Exact-type check: the ArgumentException thrown by the validation above is
                    // rethrown unchanged after logging, while derived argument exceptions are
                    // wrapped.
                    Type eType = ex.GetType();
                    if (eType == typeof(ArgumentException))
                    {
                        throw;
                    }
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };
            lockAccess(action);
        }

        /// <summary>
        /// プリンタ代替用紙の収集
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void UpdateOutputPaperAlternative()
        {
            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    // Refreshes the output-paper information in the DeviceCapabilities cache. The
                    // method returns nothing.
                    m_deviceCore.DeviceCapabilities.CacheOutputPaperInfo();
                }
                catch (OutOfMemoryException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (CIwException ex)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceCapabilityCacheException(ex);
                    }

                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };
            lockAccess(action);
        }

        /// <summary>
        /// プリンタの最大出力用紙サイズ取得
        /// </summary>
        /// <returns>プリンタの最大出力用紙サイズ</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public Size GetMaxPaperSize()
        {
            // Captured and filled by the lambda. Stays (0, 0) only if the lambda throws first.
            var maxPaperPointSize = new Size(0, 0);

            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    // A width or height of -100 marks the maximum size as not yet cached, so the
                    // cache is filled from the port on first use. If either dimension is missing,
                    // the lookup is triggered.
                    if ((-100 == m_deviceCore.DeviceCapabilities.MaxPaperWidthHeight.Width) ||
                        (-100 == m_deviceCore.DeviceCapabilities.MaxPaperWidthHeight.Height))
                    {
                        // This call fills both the maximum and the minimum sizes, so a later
                        // GetMinPaperSize may find its values already cached.
                        m_deviceCore.DeviceCapabilities.CacheMaxMinPaperWidthHeight(m_deviceCore.PortName);
                    }

                    // The cached values are in tenths of a millimetre. For example, a width of
                    // 4320 becomes 432 mm, which MmToPt converts to points.
                    double dWidth = Convert.ToDouble(m_deviceCore.DeviceCapabilities.MaxPaperWidthHeight.Width);
                    double dHeight = Convert.ToDouble(m_deviceCore.DeviceCapabilities.MaxPaperWidthHeight.Height);
                    maxPaperPointSize.Width = CIwUnitConverter.MmToPt(dWidth / 10);
                    maxPaperPointSize.Height = CIwUnitConverter.MmToPt(dHeight / 10);
                }
                catch (OutOfMemoryException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (CIwException ex)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceCapabilityCacheException(ex);
                    }

                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };
            lockAccess(action);
            return maxPaperPointSize;
        }

        /// <summary>
        /// プリンタの最小出力用紙サイズ取得
        /// </summary>
        /// <returns>プリンタの最小出力用紙サイズ</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public Size GetMinPaperSize()
        {
            var minPaperPointSize = new Size(0, 0);

            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    // Uses the same -100 marker and the same refresh call as GetMaxPaperSize,
                    // against the minimum-size cache.
                    if ((-100 == m_deviceCore.DeviceCapabilities.MinPaperWidthHeight.Width) ||
                        (-100 == m_deviceCore.DeviceCapabilities.MinPaperWidthHeight.Height))
                    {
                        m_deviceCore.DeviceCapabilities.CacheMaxMinPaperWidthHeight(m_deviceCore.PortName);
                    }

                    double dWidth = Convert.ToDouble(m_deviceCore.DeviceCapabilities.MinPaperWidthHeight.Width);
                    double dHeight = Convert.ToDouble(m_deviceCore.DeviceCapabilities.MinPaperWidthHeight.Height);
                    // Same conversion as the maximum: for example, 900 tenths becomes 90 mm before
                    // MmToPt.
                    minPaperPointSize.Width = CIwUnitConverter.MmToPt(dWidth / 10);
                    minPaperPointSize.Height = CIwUnitConverter.MmToPt(dHeight / 10);
                }
                catch (OutOfMemoryException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (CIwException ex)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceCapabilityCacheException(ex);
                    }

                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };
            lockAccess(action);
            return minPaperPointSize;
        }

        /// <summary>
        /// 処理名はデバイスケーパビリティーから印刷可能領域を取得
        /// </summary>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <param name="i_paperOrient">用紙の向き</param>
        /// <returns>印刷可能領域のサイズ(不正の時NULL)</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public Rectangle? GetPrintableArea(int i_paperSize, int i_paperOrient)
        {
            Rectangle? result = null;

            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_paperSize, i_paperOrient);

                    // An inactive device is rejected before the paper list is read.
                    // GetCustomPaperPrintableArea has no such check.
                    if (!IsActive)
                    {
                        throw new CDtDeviceCapabilityException("プリンタ名の設定が不正 : Name = " + Name);
                    }

                    PaperSize getTargetPaperSize = null;
                    // A linear search over the cached output paper sizes. The first entry whose
                    // RawKind equals the requested ID is used.
                    foreach (PaperSize paperSize in m_deviceCore.DeviceCapabilities.OutputPaperSizes)
                    {
                        if (paperSize.RawKind == i_paperSize)
                        {
                            getTargetPaperSize = paperSize;
                            break;
                        }
                    }

                    // An ID the printer does not offer raises an exception, which the catch
                    // clauses below then handle.
                    if (getTargetPaperSize == null)
                    {
                        string strMsg = string.Format(System.Globalization.CultureInfo.InvariantCulture, "取得条件となる[用紙サイズ]利用不可 : i_paperSize = {0}", i_paperSize);
                        throw new CDtDeviceCapabilityException(strMsg);
                    }

                    // The helper receives the matched PaperSize entry from the printer's list, not
                    // a new one.
                    result = getPrintableArea(getTargetPaperSize, i_paperOrient);
                }
                catch (OutOfMemoryException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (CIwException ex)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceCapabilityCacheException(ex);
                    }

                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
                }
            };
            lockAccess(action);
            return result;
        }

        /// <summary>
        /// 処理名はカスタムページサイズの印刷可能領域を取得
        /// </summary>
        /// <param name="i_width">カスタムページサイズの幅</param>
        /// <param name="i_height">カスタムページサイズの高さ</param>
        /// <param name="i_orient">カスタムページサイズの向き</param>
        /// <returns>印刷可能領域のサイズ(不正の時NULL)</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public Rectangle? GetCustomPaperPrintableArea(int i_width, int i_height, int i_orient)
        {
            Rectangle? result = null;

            Action action = () =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_width, i_height, i_orient);

                    // Points are converted to hundredths of an inch, the unit PaperSize uses. For
                    // example, 612 pt is 8.5 in, giving 850. Convert.ToInt32 rounds a .5 fraction
                    // to the nearest even integer.
                    int iWidth = Convert.ToInt32(CIwUnitConverter.PtToInch(i_width) * 100);
                    int iHeight = Convert.ToInt32(CIwUnitConverter.PtToInch(i_height) * 100);

                    // A nameless PaperSize built from the given dimensions, so the same helper can
                    // serve a custom paper size as well as a listed one.
                    var getTargetPaperSize = new PaperSize("", iWidth, iHeight);
                    // The orientation is passed on unchecked, and the result comes straight from
                    // the helper.
                    result = getPrintableArea(getTargetPaperSize, i_orient);
                }
                catch (OutOfMemoryException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (CIwException ex)
                {
                    if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                    {
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw new CDtDeviceCapabilityCacheException(ex);
                    }

                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, ex, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
                }
            };
            lockAccess(action);
            return result;
        }
    }
}
