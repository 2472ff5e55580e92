/*
 * Reads and writes a printer's print settings, either through the device core or directly in
 * DEVMODE memory, and also clones the device and lists its paper bins. Most public methods put
 * their work in an Action and run it through lockAccess. The Action writes its result into a local
 * that is declared outside the lambda, and the method returns that local once lockAccess has
 * finished. Those lambdas share one exception policy. OutOfMemoryException is logged and rethrown
 * as it is. A CIwException thrown before the device capability cache check is complete triggers
 * notifyChangedDeviceCapabilities and becomes a CDtDeviceCapabilityCacheException; after the check
 * it is rethrown unchanged. Any other exception is wrapped in a CDtDeviceException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using System.Globalization;
using System.Drawing.Printing;
using System.Security.Permissions;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
	public partial class CDtDevice : IDisposable
	{
        /// <summary>
        /// This method get the all print setting from the printer.
        /// </summary>
        /// <param name="i_printMode">Print Mode</param>
        /// <returns>All print setting of the printer(A base to lowwer).</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public SortedList<DtAttribute, object> GetDevModeSettingList( DtPrintMode i_printMode )
        {
            // Stays null until the Action runs. The lambda cannot return a value through
            // lockAccess, so the result is passed out through this captured local.
            SortedList<DtAttribute, object> printSettings = null;

            Action action = ( ) =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null );

                    // Initialize
                    printSettings = new SortedList<DtAttribute, object>();

                    // Get usable attribute list
                    ReadOnlyCollection<DtAttribute> usableAttribute = CDtAttributeInformation.GetUsableIDList( DtAttributeTarget.Print );


                    // Get print settings
                    foreach( DtAttribute attribute in usableAttribute )
                    {
                        // Starts at 0, so an attribute whose read fails with a masked exception is
                        // still added, with the value 0, instead of being left out of the list.
                        int printSetting = 0;

                        try
                        {
                            printSetting = GetDevModeSetting( attribute, i_printMode );
                        }
                        catch( Exception exp )
                        {
                            // The check compares exact types. Derived exceptions such as
                            // ArgumentNullException or ArgumentOutOfRangeException are not masked
                            // and fall through to the rethrow.
                            Type expType = exp.GetType();

                            // Exception mask
                            if( expType == typeof( ArgumentException ) || expType == typeof( CIwAPIException ) )
                            {
                                // nop
                            }
                            else
                            {
                                // A rethrown exception ends the whole loop. It reaches the outer
                                // handlers, so the caller gets no partial list.
                                throw;
                            }
                        }

                        // SortedList keeps its entries in DtAttribute order. Add throws
                        // ArgumentException on a duplicate key, and the outer catch-all would turn
                        // that into a CDtDeviceException.
                        printSettings.Add( attribute, printSetting );
                    }
                }
                catch( OutOfMemoryException exception )
                {
                    // Out-of-memory is logged but never wrapped, so callers can still catch it by
                    // its own type.
                    CDtDefines.LOGGER.LogErrorException( exception );

                    // pass through
                    throw;
                }
                catch( CIwException exception )
                {
                    // Check whether cache check has been completed.
                    if( CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name) == false )
                    {
                        // Cache check is incomplete, notify changed device capabilities
                        notifyChangedDeviceCapabilities();
                        // Before the cache check completes, a driver error is taken to mean the
                        // device capabilities changed. Listeners are notified first, then the
                        // error is logged and rethrown as a cache exception.
                        CDtDefines.LOGGER.LogErrorException( exception );

                        // Throw exception
                        throw new CDtDeviceCapabilityCacheException(exception);
                    }

                    // Once the cache check has completed, the CIwException is rethrown with its
                    // original type and stack.
                    CDtDefines.LOGGER.LogErrorException( exception );
                    throw;
                }
                catch( Exception exception )
                {
                    CDtDefines.LOGGER.LogErrorException( exception );
                    // Any other failure is logged and wrapped, with the original exception passed
                    // to the wrapper's constructor.
                    throw new CDtDeviceException( System.Reflection.MethodBase.GetCurrentMethod().Name, exception, "BDV", 1 );
                }
                finally
                {
                    // Runs on both success and failure. On failure the logged value is the list as
                    // far as it got, or null if the error came before it was created.
                    CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", printSettings );
                }
            };

            // printSettings is read only after lockAccess returns, so the value returned is
            // whatever the Action last assigned.
            lockAccess( action );
            return printSettings;
        }

        /// <summary>
        /// Reflect for the set of the printer print settings to the printer.
        /// </summary>
        /// <param name="printSettings">setting value to be set in the printer</param>
        /// <param name="firstPrintPageSize">First Print Paper Size</param>
        public void ApplyPrintSettingsToDevModeForMixedPaperSetting( SortedList<DtAttribute, object> i_printSettings, int i_FirstPrintPageSize, DtPrintMode i_printMode )
        {
            // Unlike the locked methods, this one has no exception translation. Failures from
            // applyPrintSettingsToDevMode reach the caller as they are, and the finally block only
            // logs the end.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, 
                                                                    "Argument1 = {0} : Argument2 = {1}", i_printSettings, i_FirstPrintPageSize );
                // The first page's paper size is passed along to the shared helper. The plain
                // overload passes null at this point instead.
                applyPrintSettingsToDevMode( i_printSettings, i_FirstPrintPageSize, i_printMode );
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null );
            }

        }

        /// <summary>
        /// Reflect for the set of the printer print settings to the printer.
        /// </summary>
        /// <param name="printSettings">setting value to be set in the printer</param>
        public void ApplyPrintSettingsToDevMode( SortedList<DtAttribute, object> i_printSettings, DtPrintMode i_printMode )
        {
            // Same shape as the mixed-paper overload: it logs the call, delegates, and does no
            // locking or exception translation of its own.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_printSettings );
                // Passing null for the first page size selects the helper's path without
                // mixed-paper handling.
                applyPrintSettingsToDevMode( i_printSettings, null, i_printMode );
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null );
            }
        }

        /// <summary>
        /// This method get the fax information is supported.
        /// </summary>
        /// <returns>true:supported,false:not supported</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public bool IsFax()
        {
            // Keeps false if the Action never assigns it. If the device core throws, the exception
            // leaves the method and this value is never returned.
            bool isFax = false;

            Action action = ( ) =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null );

                    // The answer comes straight from the device core, read under the device lock.
                    isFax = m_deviceCore.IsFax();
                }
                catch( OutOfMemoryException exception )
                {
                    CDtDefines.LOGGER.LogErrorException( exception );

                    // pass through
                    throw;
                }
                catch( CIwException exception )
                {
                    // Check whether cache check has been completed.
                    if( CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted( Name ) == false)
                    {
                        // Cache check is incomplete, notify changed device capabilities
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException( exception );

                        // Throw exception
                        throw new CDtDeviceCapabilityCacheException(exception);
                    }

                    CDtDefines.LOGGER.LogErrorException( exception );
                    throw;
                }
                catch( Exception exception )
                {
                    CDtDefines.LOGGER.LogErrorException( exception );
                    throw new CDtDeviceException( System.Reflection.MethodBase.GetCurrentMethod().Name, exception, "BDV", 1 );
                }
                finally
                {
                    // Logs the result on every exit, including failed ones, where it still shows
                    // the default false.
                    CDtDefines.LOGGER.LogFunctionEnd( 
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", isFax );
                }
            };


            lockAccess( action );
            return isFax;
        }

		/// <summary>
		/// Get this instance's full type name
		/// </summary>
		/// <returns>this instance's type name</returns>
		public override string ToString()
		{
			// Returns the type name, not the printer name. Wherever a CDtDevice is formatted into
			// a string, such as the Clone end-of-call logs, the output is the same for every
			// instance.
			return this.GetType().FullName;
		}

        /// <summary>
        /// This method start the printer's properties sheet.
        /// </summary>
        /// <param name="i_hWindow">H window</param>
        /// <param name="i_isNecessaryLimit">Is necessary limit.</param>
        /// <returns> 1:ok, -1:ng, 0:cancel</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public int ShowPrinterPropertyDialog(IntPtr i_hWindow, bool i_isNecessaryLimit)
        {
            // Defaults to -1 (the documented "ng" value). Of the three documented results, it is
            // kept only if the Action never assigns it.
            int retVal = -1;

            Action action = ( ) =>
            {
                try
                {
                    // Only the window handle is logged. The limit flag is passed on to the device
                    // core but is not recorded.
                    CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_hWindow );

                    // The device core shows the dialog and returns the 1 / -1 / 0 result. The call
                    // runs inside the lock, so other locked calls on this device wait while the
                    // dialog is open.
                    retVal = m_deviceCore.ShowPrinterPropertyDialog(i_hWindow, i_isNecessaryLimit);
                }
                catch (OutOfMemoryException exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);

                    // pass through
                    throw;
                }
                catch (CIwException exception)
                {
                    // Check whether cache check has been completed.
                    if ( CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name) == false )
                    {
                        // Cache check is incomplete, notify changed device capabilities
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException(exception);

                        // Throw exception
                        throw new CDtDeviceCapabilityCacheException(exception);
                    }

                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw;
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw new CDtDeviceException( System.Reflection.MethodBase.GetCurrentMethod().Name, exception, "BDV", 1 );
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", retVal );
                }
            };

            lockAccess( action );
            return retVal;
        }

        /// <summary>
        /// This method copy instance.
        /// </summary>
        /// <returns></returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public CDtDevice Clone()
        {
            // Stays null if construction or printer selection fails. In that case the exception
            // propagates and no clone is returned.
            CDtDevice clone = null;

            Action action = ( ) =>
            {
                // The start log is written before the try block, so an error in the logging call
                // itself would not pass through the exception translation below.
                CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null );

                try
                {

                    // A new device object is created first. It is bound to this device's printer
                    // only by the SelectPrinter call at the end of the try block.
                    clone = new CDtDevice( true );

                    CDtDevModeHandle devMode = null;
                    // The null-conditional means a missing DeviceCapabilities object takes the
                    // else branch, just like a missing wrapper. Only a present wrapper leads to
                    // copying this instance's current DevMode.
                    if( this.m_deviceCore.DeviceCapabilities?.CcdSdkWrapper != null )
                    {
                        // Copies the live DevMode, so the clone starts with the settings this
                        // device has now and not with the printer's stored defaults.
                        devMode = CDtDeviceCapabilities.CopyDevMode( DevMode );
                    }
                    else
                    {
                        // CCD SDKのDevModeを使って生成するのではなく、Deviceに渡されたDevModeハンドル（Win32 API）を変換する。
                        // この方法を取ったのは、現状CCDSDKのDevMode移行には更のリスクを伴うため。
                        devMode = CDtDevModeManager.GetDevmodeHandle(Name);
                    }

                    // The clone selects the same printer name with the DEVMODE chosen above. From
                    // then on its device core is separate from this one.
                    clone.m_deviceCore.SelectPrinter( Name, devMode );
                }
                catch( OutOfMemoryException exception )
                {
                    CDtDefines.LOGGER.LogErrorException( exception );

                    // pass through
                    throw;
                }
                catch( CIwException exception )
                {
                    // Check whether cache check has been completed.
                    if ( CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name) == false )
                    {
                        // Cache check is incomplete, notify changed device capabilities
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException( exception );

                        // Throw exception
                        throw new CDtDeviceCapabilityCacheException(exception);
                    }

                    CDtDefines.LOGGER.LogErrorException( exception );
                    throw;
                }
                catch( Exception exception )
                {
                    CDtDefines.LOGGER.LogErrorException( exception );
                    throw new CDtDeviceException( System.Reflection.MethodBase.GetCurrentMethod().Name, exception, "BDV", 1 );
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", clone );
                }
            };

            lockAccess( action );
            return clone;
        }

		/// <summary>
		/// This method copy instance.
		/// </summary>
		/// <returns></returns>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public CDtDevice CloneWithoutDevmode() 
		{
			// Stays null unless the clone is fully created and its printer selected.
			CDtDevice clone = null;

			Action action = ( ) =>
			{
				CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null );

				try
				{

					// Same construction as Clone. The two methods differ only in which DEVMODE
					// handle is passed to SelectPrinter.
					clone = new CDtDevice( true );


					// When the wrapper is present this stays null, so the clone selects the
					// printer without this device's current settings.
					CDtDevModeHandle devMode = null;
					// This condition is the reverse of Clone's. The else-style lookup by printer
					// name is the only case that supplies a handle here.
					if( this.m_deviceCore.DeviceCapabilities?.CcdSdkWrapper == null )
					{
						// CCD SDKのDevModeを使って生成するのではなく、Deviceに渡されたDevModeハンドル（Win32 API）を変換する。
						// この方法を取ったのは、現状CCDSDKのDevMode移行には更のリスクを伴うため。
						devMode = CDtDevModeManager.GetDevmodeHandle(Name);
					}

					// Binds the clone to the same printer. devMode is either null or the handle
					// looked up by name.
					clone.m_deviceCore.SelectPrinter( Name, devMode );
				}
				catch( OutOfMemoryException exception )
				{
					CDtDefines.LOGGER.LogErrorException( exception );

					// pass through
					throw;
				}
				catch( CIwException exception )
				{
					// Check whether cache check has been completed.
					if ( CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name) == false )
					{
						// Cache check is incomplete, notify changed device capabilities
						notifyChangedDeviceCapabilities();
						CDtDefines.LOGGER.LogErrorException( exception );

						// Throw exception
						throw new CDtDeviceCapabilityCacheException(exception);
					}

					CDtDefines.LOGGER.LogErrorException( exception );
					throw;
				}
				catch( Exception exception )
				{
					CDtDefines.LOGGER.LogErrorException( exception );
					throw new CDtDeviceException( System.Reflection.MethodBase.GetCurrentMethod().Name, exception, "BDV", 1 );
				}
				finally
				{
					CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", clone );
				}
			};

			lockAccess( action );
			return clone;
		}

        /// <summary>
        /// This method dose process for  9.4.19.
        /// </summary>
        public void Setup4CommandLinePrint()
        {
            Action action = () =>
            {
                // The method name for logging is built once and shared by the start and end log
                // calls.
                string methodName = typeof(CDtDevice).Name + "." + CIwLogger.GetMethodName("Setup4CommandLinePrint");
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(methodName, null);

                    // The device core does the actual setup. This wrapper only adds logging and
                    // the lock.
                    m_deviceCore.Setup4CommandLinePrint();
                }
                catch (Exception exception)
                {
                    // This method has only a catch-all. OutOfMemoryException and CIwException are
                    // also wrapped in CDtDeviceException here, and no cache-check notification is
                    // raised.
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw new CDtDeviceException(System.Reflection.MethodBase.GetCurrentMethod().Name, exception, "BDV", 1);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
                }
            };

            lockAccess(action);
        }

        /// <summary>
        /// This method change the content of the printer's DEVMODE.
        /// </summary>
        /// <param name="i_devmode">DEVMODE structure</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void ChangeDevMode(CDtDevModeHandle i_devmode)
        {
            // The DEVMODE replacement runs under the device lock, so it cannot overlap other
            // locked reads or writes on this device.
            Action action = ( ) =>
            {
                CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null );

                try
                {
                    // The device core takes the given handle as its new DEVMODE. Later reads such
                    // as GetDevModeSettingList see the replaced settings.
                    m_deviceCore.ReplaceDevmode(i_devmode);
                }
                catch( OutOfMemoryException exception )
                {
                    CDtDefines.LOGGER.LogErrorException( exception );

                    // pass through
                    throw;
                }
                catch( CIwException exception )
                {
                    // Check whether cache check has been completed.
                    if ( CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name) == false )
                    {
                        // Cache check is incomplete, notify changed device capabilities
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException( exception );

                        // Throw exception
                        throw new CDtDeviceCapabilityCacheException(exception);
                    }

                    CDtDefines.LOGGER.LogErrorException( exception );
                    throw;
                }
                catch( Exception exception )
                {
                    CDtDefines.LOGGER.LogErrorException( exception );
                    throw new CDtDeviceException( System.Reflection.MethodBase.GetCurrentMethod().Name, exception, "BDV", 1 );
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null );
                }
            };

            lockAccess( action );
        }

        /// <summary>
        /// This method change the content of the printer's DEVMODE.
        /// </summary>
        /// <param name="printerSetting">print settings to be set in the printer</param>
        /// <param name="devMode">A handle of the designated DEVMODE structure</param>
        /// <param name="printerName">printer name</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void ChangeDevModeSetting(DtAttribute i_attributeID, SortedList<DtAttribute, object> i_printSettings, IntPtr io_devMode, string i_printerName)
        {
            // The null check runs before the lock and outside all exception translation, so the
            // caller gets a bare ArgumentNullException.
            if( i_printSettings == null )
            {
                ArgumentNullException exception = new ArgumentNullException("i_printSettings");

                throw exception;
            }

            // To use an anonymous method, can not use ref  modifier
            Action action = ( ) =>
            {


                // The first two catches swallow ArgumentException, every type derived from it, and
                // CIwAPIException without logging. A setter that fails with one of these leaves
                // the DEVMODE without that change, and the caller sees success.
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, 
                                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_attributeID, i_printSettings, io_devMode, i_printerName );

                    // Null here means the conversion threw InvalidCastException. In that case the
                    // switch is skipped and nothing is written.
                    int? attributeValue = null;
                    try
                    {
                        // A missing key throws KeyNotFoundException, which this catch does not
                        // take, so it ends up wrapped in CDtDeviceException. A null value converts
                        // to 0, and for PaperSize 0 equals PaperKind.Custom, so it takes the
                        // custom-size path.
                        attributeValue = Convert.ToInt32(i_printSettings[i_attributeID], CultureInfo.InvariantCulture);
                    }
                    catch (System.InvalidCastException)
                    {
                        // 何もしない。l_attributeValueはnullのままなので、attributeValue.HasValueがfalseになる。
                    }

                    // With a converted value, only the case matching the attribute ID runs. Each
                    // case writes through io_devMode, which points at memory owned by the caller.
                    if (attributeValue.HasValue)
                    {
                        int attributeValueTmp = attributeValue.Value;

                        switch (i_attributeID)
                        {
                            case DtAttribute.PaperSize:
                                // PaperKind.Custom has the value 0, so a settings value of 0
                                // (including a null entry) also takes the custom-size path, as
                                // does PAPERSIZE_USER.
                                int CustomPageSize = Convert.ToInt32(PaperKind.Custom, CultureInfo.InvariantCulture);
                                if (attributeValueTmp == CustomPageSize || attributeValueTmp == PAPERSIZE_USER)
                                {
                                    // Custom paper needs PaperWidth and PaperHeight in the
                                    // same list, in points. If either key is missing, the call
                                    // fails with a wrapped exception.
                                    int customWidth = Convert.ToInt32(i_printSettings[DtAttribute.PaperWidth], CultureInfo.InvariantCulture);
                                    // Both dimensions are read before any check. A zero or
                                    // negative value in either one makes the whole custom size a
                                    // no-op rather than an error.
                                    int customHeight = Convert.ToInt32(i_printSettings[DtAttribute.PaperHeight], CultureInfo.InvariantCulture);

                                    // PaperWidthとPaperHeightは0より大きくなければ設定しない(アクセプトしない)
                                    if (0 < customWidth && 0 < customHeight)
                                    {
                                        // The point values become millimetres, then are scaled by
                                        // 10 below because DEVMODE paper dimensions are in tenths
                                        // of a millimetre.
                                        double CustomPaperWidth = CIwUnitConverter.PtToMm(customWidth);
                                        double CustomPaperHeight = CIwUnitConverter.PtToMm(customHeight);

                                        // Convert.ToInt16 rounds to the nearest whole number. For
                                        // example, 209.94 mm becomes 2099.4 and is stored as 2099.
                                        // Anything above 3276.7 mm overflows short, and the
                                        // resulting OverflowException is wrapped in
                                        // CDtDeviceException.
                                        short CustomePaperSizeWidth = System.Convert.ToInt16(CustomPaperWidth * 10);
                                        short CustomePaperSizeHeight = System.Convert.ToInt16(CustomPaperHeight * 10);
                                        // The width, height, DEVMODE pointer and printer name go
                                        // to the static manager, which writes the custom size.
                                        CDtDevModeManager.SetCustomPaperSize(CustomePaperSizeWidth, CustomePaperSizeHeight, io_devMode, i_printerName);
                                    }
                                    else
                                    {
                                        // 何もしない
                                    }
                                }
                                else
                                {
                                    // Standard sizes pass their settings value straight through as
                                    // a short paper-size code. A value outside the short range
                                    // throws OverflowException, which ends up wrapped.
                                    CDtDevModeManager.SetPaperSize(System.Convert.ToInt16(attributeValueTmp), io_devMode, i_printerName);
                                }
                                break;
                            case DtAttribute.PaperOrient:
                                // Orientation is first mapped from the attribute value to the item
                                // value the DEVMODE setter expects.
                                short paperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(attributeValueTmp);
                                // The orientation is written through the static manager, the same
                                // way as paper size and source.
                                CDtDevModeManager.SetOrientation(paperOrient, io_devMode, i_printerName);
                                break;
                            case DtAttribute.PaperSource:
                            case DtAttribute.USERDEFINESOURCE:
                            case DtAttribute.FrontCoverSource:
                            case DtAttribute.BackCoverSource:
                                // This line casts the boxed entry itself instead of using the
                                // converted value. The settings entry must hold a boxed int, or
                                // the cast throws InvalidCastException outside the inner catch,
                                // and it is wrapped.
                                CDtDevModeManager.SetPaperSource( (int)i_printSettings[i_attributeID], io_devMode, i_printerName);
                                break;
                            // OUTPUTSETTING is accepted but nothing is written for it.
                            case DtAttribute.OUTPUTSETTING:
                                break;
                            case DtAttribute.ColorMode:
                                // Color mode is delegated to setColorMode with the same DEVMODE
                                // pointer and printer name.
                                setColorMode(attributeValueTmp, io_devMode, i_printerName);
                                break;
                            case DtAttribute.PrintStyle:
                                // Both the item ID and its value come from the attribute value, so
                                // the print style chosen decides which item is written and not
                                // just the number stored in it.
                                IwItemID printStyleId = CDtCcdSdkIDConverter.ConvertAttributeValueToItemIDOfPrintStyle(attributeValueTmp);
                                uint printStyleValue = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValue(DtAttribute.PrintStyle, attributeValueTmp);
                                // This write goes through the device core's DevModeManager
                                // instance, unlike the static CDtDevModeManager calls used for
                                // paper fields.
                                m_deviceCore.DevModeManager.SetCcdSdkItem( printStyleId, io_devMode, printStyleValue );
                                break;
                            case DtAttribute.Staple:
                                // The item ID comes from one converter and is cast to IwItemID.
                                // The value comes from a second converter, so both depend on the
                                // same staple setting.
                                IwItemID stapleModeId = (IwItemID)CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaple(attributeValueTmp);
                                uint stapleModeValue = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStapleValue(attributeValueTmp);
                                m_deviceCore.DevModeManager.SetCcdSdkItem(stapleModeId, io_devMode, stapleModeValue);
                                break;
                            case DtAttribute.StaplePosition:
                                // Maps the position setting to the value stored in the staple
                                // position item.
                                uint stapleValue = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaplePosition(attributeValueTmp);
                                // Every staple position is written to the same
                                // staple position item (_PF_STAPLE_POS); only the value varies.
                                m_deviceCore.DevModeManager.SetCcdSdkItem(IwItemID._PF_STAPLE_POS, io_devMode, stapleValue );
                                break;
                            case DtAttribute.HolePunch:
                            case DtAttribute.MAKEBOOKLET:
                            case DtAttribute.USINGFAX:
                                //非対象項目(仕様変更の為、以下の項目が不要となったので対応外項目へ移行)
                                break;
                            // Any other attribute is silently ignored, so passing an unsupported
                            // ID leaves the DEVMODE unchanged.
                            default:
                                // nop

                                break;
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // nop
                }
                catch (CIwAPIException)
                {
                    // nop
                }
                catch (OutOfMemoryException exception)
                {
                    // As in the other methods, out-of-memory is logged and rethrown without
                    // wrapping.
                    CDtDefines.LOGGER.LogErrorException(exception);

                    // pass through
                    throw;
                }
                catch (CIwException exception)
                {
                	// Check whether cache check has been completed.
                    if (CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name) == false)
                    {
                        // Cache check is incomplete, notify changed device capabilities
                        notifyChangedDeviceCapabilities();
                        // Same cache-check handling as elsewhere: notify, log, then raise the
                        // cache exception.
                        CDtDefines.LOGGER.LogErrorException(exception);

                        // Throw exception
                        throw new CDtDeviceCapabilityCacheException(exception);
                    }

                	// After the cache check has completed, the original CIwException is rethrown
                	// unchanged.
                	CDtDefines.LOGGER.LogErrorException(exception);
                    throw;
                }
                catch (Exception exception)
                {
                    Type expType = exception.GetType();
                    // Reached by exceptions that the earlier catches did not take, such as
                    // KeyNotFoundException, OverflowException or a failed cast. They are logged,
                    // then wrapped by the else branch below.
                    CDtDefines.LOGGER.LogErrorException( exception );

                    // Used !system.in API's exception type
                    if ( expType == typeof( ArgumentException ) || expType == typeof( CIwAPIException ) )
                    {
                        throw;
                    }
                    else
                    {
				        throw new CDtDeviceException( System.Reflection.MethodBase.GetCurrentMethod().Name, exception, "BDV", 1 );
                    }
                }
                finally
                {
                    // The end log runs after success, swallowed errors and thrown errors alike.
                    CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null );
                }
            };

            // The IntPtr is captured by value, so all writes go through the memory it points to.
            // No copy of the DEVMODE is made.
            lockAccess( action );
        }

        /// <summary>
        /// This method change the content of the printer's DEVMODE.
        /// </summary>
        /// <param name="i_printSettings">print settings to be set in the printer</param>
        /// <param name="io_devmode">A handle of the designated DEVMODE structure</param>
        public void ChangeDevModeSettingForMixedPaper(SortedList<DtAttribute, object> i_printSettings, IntPtr io_devmode )
        {
            // As in ChangeDevModeSetting, a null list fails before the lock with an unwrapped
            // ArgumentNullException.
            if( i_printSettings == null )
            {
                ArgumentNullException exception = new ArgumentNullException("i_printSettings");
                throw exception;
            }

            Action action = ( ) =>
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                                        "Argument1 = {0} : Argument2 = {1}", i_printSettings, io_devmode );

                    uint cassetteAlternative;
                    uint cassettePattern;
                    // All three keys must be present. A missing one throws KeyNotFoundException,
                    // which is wrapped in CDtDeviceException. A null value converts to 0.
                    int paperSize = Convert.ToInt32( i_printSettings[DtAttribute.PaperSize], CultureInfo.InvariantCulture );
                    // The raw orientation value is used here, without the item-value mapping that
                    // ChangeDevModeSetting applies to orientation.
                    short paperOrientation = Convert.ToInt16( i_printSettings[DtAttribute.PaperOrient], CultureInfo.InvariantCulture );
                    // The PaperSource entry is read as the cassette used for the second sheet
                    // onward.
                    uint secondSheetCassette = Convert.ToUInt32( i_printSettings[DtAttribute.PaperSource], CultureInfo.InvariantCulture );
                    // Works out from the size, orientation and second-sheet cassette which
                    // cassette pattern and alternative-cassette value the driver should use.
                    CDtDeviceCapabilities.GetMixedPaperPattern(paperSize,
                                                                                                paperOrientation,
                                                                                                secondSheetCassette,
                                                                                                out cassettePattern,
                                                                                                out cassetteAlternative);
                    // The alternative is written first and the cassette pattern second. Each goes
                    // into its own mixed-paper item in the same DEVMODE.
                    m_deviceCore.DevModeManager.SetCcdSdkItem( IwItemID.MixedPaper_ALTERNATIVE, io_devmode, cassetteAlternative);
                    m_deviceCore.DevModeManager.SetCcdSdkItem( IwItemID.MixedPaper_CASSETTE, io_devmode, cassettePattern);
                }
                catch( OutOfMemoryException exception )
                {
                    CDtDefines.LOGGER.LogErrorException( exception );

                    // pass through
                    throw;
                }
                catch( CIwException exception )
                {
                    // Check whether cache check has been completed.
                    if ( CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name) == false )
                    {
                        // Cache check is incomplete, notify changed device capabilities
                        notifyChangedDeviceCapabilities();
                        CDtDefines.LOGGER.LogErrorException( exception );

                        // Throw exception
                        throw new CDtDeviceCapabilityCacheException(exception);
                    }

                    CDtDefines.LOGGER.LogErrorException( exception );
                    throw;
                }
                catch( Exception exception )
                {
                    CDtDefines.LOGGER.LogErrorException( exception );
                    throw new CDtDeviceException( System.Reflection.MethodBase.GetCurrentMethod().Name, exception, "BDV", 1 );
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null );
                }
            };

            lockAccess( action );
        }

		/// <summary>
		/// Get availabe Paper Bin information.
		/// </summary>
		/// <returns>Bin information.</returns>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public ReadOnlyCollection<DT_PAPERBININFO> GetPaperBinInfo()
		{
			// Stays null on failure. Callers only get a value when the whole Action succeeds.
			ReadOnlyCollection<DT_PAPERBININFO> paperBinInfoList = null;

			Action action = ( ) =>
			{
				try
				{
					CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null );

					// if there is not the info cache, get the info from the driver.
					if( m_deviceCore.DeviceCapabilities.PaperBinInfoList.Count == 0 )
					{
						m_deviceCore.DeviceCapabilities.CachePaperBinInfo( m_deviceCore.PortName );
					}

					// A new working list is used so that the cached list is never handed out or
					// changed.
					List<DT_PAPERBININFO> paperBinInfoWork = new List<DT_PAPERBININFO>();

					// The count is read once. The loop assumes the cache does not change while it
					// runs, which holding the lock supports.
					int binCount = m_deviceCore.DeviceCapabilities.PaperBinInfoList.Count;
					for( int i = 0; i < binCount; i++ )
					{
						DT_PAPERBININFO binInfo = m_deviceCore.DeviceCapabilities.PaperBinInfoList[ i ];

						// Duplicates are removed with Contains, which uses DT_PAPERBININFO's
						// equality. The first occurrence of each entry keeps its original
						// position.
						if( !paperBinInfoWork.Contains( binInfo ) )
						{
							paperBinInfoWork.Add( binInfo );
						}
					}

					// immutable
					paperBinInfoList = new ReadOnlyCollection<DT_PAPERBININFO>( paperBinInfoWork );
				}
				catch( OutOfMemoryException exception )
				{
					CDtDefines.LOGGER.LogErrorException( exception );

					// pass through
					throw;
				}
				catch( CIwException exception )
				{
					// Check whether cache check has been completed.
					if ( CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name) == false )
					{
						// Cache check is incomplete, notify changed device capabilities
						notifyChangedDeviceCapabilities();
						CDtDefines.LOGGER.LogErrorException( exception );

						// Throw exception
						throw new CDtDeviceCapabilityCacheException(exception);
					}

					CDtDefines.LOGGER.LogErrorException( exception );
					throw;
				}
				catch( Exception exception )
				{
					CDtDefines.LOGGER.LogErrorException( exception );
					throw new CDtDeviceException( System.Reflection.MethodBase.GetCurrentMethod().Name, exception, "BDV", 1 );
				}
				finally
				{
					CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						"Return = {0}", paperBinInfoList );
				}
			};

			lockAccess( action );
			return paperBinInfoList;
		}

		/// <summary>
		/// Get Front cover Paper Bin information.
		/// </summary>
		/// <param name="i_paperSize">Paper size.</param>
		/// <param name="i_printStyle">Print style.</param>
		/// <returns>Bin information.</returns>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public ReadOnlyCollection<DT_PAPERBININFO> GetFrontCoverInfo(int i_paperSize, DtPrintStyle i_printStyle )
		{
			// Stays null unless the Action finishes. On failure the exception propagates instead.
			ReadOnlyCollection<DT_PAPERBININFO> frontCoverInfoList = null;

			Action action = ( ) =>
			{
				try
				{
					CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, 
						"Argument1 = {0} : Argument2 = {1}", i_paperSize, i_printStyle );

					// if there is not the info cache, get the info from the driver.
					if( m_deviceCore.DeviceCapabilities.PaperBinInfoList.Count == 0 )
					{
						// Same lazy fill as GetPaperBinInfo, so either method can be the first to
						// load the cache.
						m_deviceCore.DeviceCapabilities.CachePaperBinInfo( m_deviceCore.PortName );
					}

					// The ordinary bins are deduplicated into a fresh list, as in GetPaperBinInfo,
					// before any inserter entries are considered.
					List<DT_PAPERBININFO> paperBinInfoWork = new List<DT_PAPERBININFO>();

					for( int i = 0; i < m_deviceCore.DeviceCapabilities.PaperBinInfoList.Count; i++ )
					{
						if( !paperBinInfoWork.Contains( m_deviceCore.DeviceCapabilities.PaperBinInfoList[ i ] ) )
						{
							paperBinInfoWork.Add( m_deviceCore.DeviceCapabilities.PaperBinInfoList[ i ] );
						}
					}

                    // Both capability checks run inside the lock, together with the bin reads.
                    bool singleFrontInsertable = IsAvailableDeviceCapability(DtDeviceCapability.SingleFrontInsertion);
                    // Either capability is enough to bring in the inserter handling below.
                    bool multiInserterable = IsAvailableDeviceCapability(DtDeviceCapability.MultiInserter);

					// Only when there is the functionality of the inserter
                    if ( singleFrontInsertable || multiInserterable)
					{
						// getInserterInfo receives the working list before it is wrapped. Anything
						// it adds or changes there becomes part of the returned collection.
						getInserterInfo( i_paperSize, i_printStyle, paperBinInfoWork );
					}

					// Wrapping happens only after inserter handling, so the result is fixed and
					// read-only from this point on.
					frontCoverInfoList = new ReadOnlyCollection<DT_PAPERBININFO>( paperBinInfoWork );
				}
				catch( OutOfMemoryException exception )
				{
					CDtDefines.LOGGER.LogErrorException( exception );

					// pass through
					throw;
				}
				catch( CIwException exception )
				{
					// Check whether cache check has been completed.
					if ( CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name) == false )
					{
						// Cache check is incomplete, notify changed device capabilities
						notifyChangedDeviceCapabilities();
						CDtDefines.LOGGER.LogErrorException( exception );

						// Throw exception
						throw new CDtDeviceCapabilityCacheException(exception);
					}

					CDtDefines.LOGGER.LogErrorException( exception );
					throw;
				}
				catch( Exception exception )
				{
					CDtDefines.LOGGER.LogErrorException( exception );
					throw new CDtDeviceException( System.Reflection.MethodBase.GetCurrentMethod().Name, exception, "BDV", 1 );
				}
				finally
				{
					CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						"Return = {0}",	frontCoverInfoList);
				}
			};

			// The front-cover list is read only after lockAccess returns, in the same way as every
			// other result in this class.
			lockAccess( action );
			return frontCoverInfoList;
		}
	}
}
