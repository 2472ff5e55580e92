/*
 * Reads printer capability items from the SDK wrapper into cache fields and manages the
 * global-memory DEVMODE buffers those reads use. It also answers yes/no questions about optional
 * features such as trust print, two-tone color, mixed paper sizes, booklet centre binding and
 * subset staples. Most methods place their work in a delegate passed to m_dataAccessor.ReadAccess
 * or WriteAccess, and most item reads first check _availableItemList, so an item the printer does
 * not list keeps a default and causes no SDK call. The availability checks fill their caches on
 * demand: a null or empty cache triggers the matching Cache method, and the probing checks write
 * trial settings into _copyDevMode rather than _devMode. CopyDevMode duplicates a DEVMODE block
 * for CloneInitialDevmodeHandle and for ResetDevMode when the current buffer is too small, and
 * Dispose releases the wrapper and the three handles.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.Common.PrinterCacheManager;
using Selnevel.elroVo.DocumentModel.Common;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
	internal partial class CDtDeviceCapabilities : IDisposable, ISerializable
    {
        #region Method

        #region DeviceCapability

        /// <summary>
        /// Caches the sheet-insert device info item as a nullable value. The field is reset to null
        /// first, so a printer that does not list the item leaves it null instead of keeping a
        /// value from an earlier call. Any exception sets the field to null, is logged and is not
        /// rethrown, so callers never see a failure here; CacheMaxEcoStaple uses the same pattern
        /// but rethrows.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void CacheSheetInsertDeviceInfo()
        {
            try
            {
                try
                {
                    Action WriteAccess = delegate
                    {
                        _sheetInsertDeviceInfo = null;
                        bool isAvailableSheetInsertDeviceInfo = _availableItemList.ContainsKey(IwItemID.IW_KEY_OPT_SHEETINSER_DEVICEINFO);
                        if (isAvailableSheetInsertDeviceInfo)
                        {
                            // The local is passed by ref to receive the item value read from
                            // _devMode; the field is assigned only after the SDK call returns.
                            uint sheetInsertDeviceInfo = 0;
                            _ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.IW_KEY_OPT_SHEETINSER_DEVICEINFO, _devMode, ref sheetInsertDeviceInfo);
                            _sheetInsertDeviceInfo = sheetInsertDeviceInfo;
                        }
                    };
                    m_dataAccessor.WriteAccess(WriteAccess);
                }
                catch (Exception e)
                {
                    // Resetting here means a failed read leaves null rather than a value from an
                    // earlier successful call, including when WriteAccess fails before the
                    // delegate runs.
                    _sheetInsertDeviceInfo = null;
                    CDtDefines.LOGGER.LogError(e.Message);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Caches the eco maximum staple count the same way as CacheSheetInsertDeviceInfo: null
        /// when the item is unlisted or the read fails. After logging and nulling the field, the
        /// exception is rethrown, so the caller must handle SDK failures.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void CacheMaxEcoStaple()
        {
            try
            {
                try
                {
                    Action WriteAccess = delegate
                    {
                        _maxEcoStaple = null;
                        bool isAvailableMaxEcoStaple = _availableItemList.ContainsKey(IwItemID.IW_KEY_OPT_ECO_MAX_STAPLE_NUM);
                        if (isAvailableMaxEcoStaple)
                        {
                            uint maxEcoStaple = 0;
                            _ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.IW_KEY_OPT_ECO_MAX_STAPLE_NUM, _devMode, ref maxEcoStaple);
                            _maxEcoStaple = maxEcoStaple;
                        }
                    };
                    m_dataAccessor.WriteAccess(WriteAccess);
                }
                catch (Exception e)
                {
                    _maxEcoStaple = null;
                    CDtDefines.LOGGER.LogError(e.Message);
                    // The bare throw keeps the original exception and its stack trace for the
                    // caller.
                    throw;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Unlike the nullable caches above, an unlisted item stores 0 rather than null, so a
        /// caller cannot tell an unsupported item from a device value of 0. There is no catch:
        /// exceptions reach the caller after the finally block writes the end-of-function log.
        /// </summary>
        public void CacheInserterRestrictions()
        {
            try
            {
                Action WriteAccess = delegate
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    bool isAvailableInserterRestrictions = _availableItemList.ContainsKey(IwItemID.IW_KEY_OPT_INSERTER_RESTRICTIONS);
                    uint inserterRestrictions = 0;
                    if (isAvailableInserterRestrictions)
                    {
                        _ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.IW_KEY_OPT_INSERTER_RESTRICTIONS, _devMode, ref inserterRestrictions);
                    }
                    // Assigned outside the if, so every call overwrites the field, with 0 when the
                    // item is not listed.
                    _inserterRestrictions = inserterRestrictions;
                };

                m_dataAccessor.WriteAccess(WriteAccess);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Same shape as CacheInserterRestrictions, but for the finishing media restriction item: 0
        /// when unlisted, and exceptions propagate to the caller. Here the start log is written
        /// before write access is requested, outside the delegate.
        /// </summary>
        public void CacheFinishingRestrictMediaInfo()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                Action WriteAccess = delegate
                {
                    bool isAvailableFinishingRestrictMediaInfo = _availableItemList.ContainsKey(IwItemID.IW_KEY_OPT_FINISHING_RESTRICT_MEDIA_INFO);
                    uint finishingRestrictMediaInfo = 0;
                    if (isAvailableFinishingRestrictMediaInfo)
                    {
                        _ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.IW_KEY_OPT_FINISHING_RESTRICT_MEDIA_INFO, _devMode, ref finishingRestrictMediaInfo);
                    }
                    _finishingRestrictMediaInfo = finishingRestrictMediaInfo;
                };

                m_dataAccessor.WriteAccess(WriteAccess);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

		/// <summary>
		/// デバイス設定値を取得する
		/// </summary>
		/// <param name="i_itemID">項目ID</param>
		/// <returns>デバイス設定値</returns>
		public uint? GetDeviceSetting(IwItemID i_itemID)
		{
			// Returns null when the printer name is empty, when the item is neither stored in
			// m_deviceSettingsList nor listed in _availableItemList, when the clone yields no
			// DEVMODE pointer, or when any exception occurs, which is logged and swallowed. A
			// value already in m_deviceSettingsList takes priority over a live read. A live read
			// uses a disposable copy of the initial DEVMODE and never _devMode, so the current
			// print settings cannot change the result.
			uint? deviceSetting = null;
			IntPtr pDevmode = IntPtr.Zero;
			try
			{
				Action ReadAccess = delegate
				{
					// An empty printer name skips both the stored-settings lookup and the SDK
					// read.
					if (!String.IsNullOrEmpty(this._printerSettings.PrinterName))
					{
						if (m_deviceSettingsList.ContainsKey(i_itemID))
						{
							deviceSetting = m_deviceSettingsList[i_itemID];
						}
						else
						{
							// pDevmode points into the clone's memory and is used only inside this
							// using block, before the clone is disposed.
							using (CDtDevModeHandle deviceModeHandle = this.CloneInitialDevmodeHandle())
							{
								pDevmode = deviceModeHandle.GetDevMode();
								if (pDevmode != IntPtr.Zero)
								{
									if (_availableItemList.ContainsKey(i_itemID))
									{
										// uint.MaxValue is the value the ref variable holds until
										// the SDK call writes to it.
										uint iValue = uint.MaxValue;
										_ccdSdkWrapper.SelnevelDeviceModeExGetItem(i_itemID, pDevmode, ref iValue);
										deviceSetting = iValue;
									}
								}
							}
						}
					}
				};

				m_dataAccessor.ReadAccess(ReadAccess);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogError(ex.Message);
			}
			finally
			{
			}

			return deviceSetting;
		}

		/// <summary>
		/// DevModeリセット
		/// </summary>
		/// <param name="i_printerName">プリンター名称</param>
		/// <returns>DEVMODEのリセット結果</returns>
		public bool ResetDevMode(string i_printerName)
		{
			// Restores _devModeHandle from the initial DEVMODE bytes that
			// CDtPrinterCacheFileManager saved for i_printerName. Returns true only when cached
			// bytes exist and a copy completes. With no cached bytes it returns false and leaves
			// _devModeHandle untouched, and any exception is logged and also reported as false.
			bool result = false;
			try
			{
				Action WriteAccess = delegate
				{
					// A null result skips the whole restore, so result stays false.
					byte[] tmpDevMode = CDtPrinterCacheFileManager.LoadDevMode(i_printerName, CDtPrinterCacheFileManager.DevModeType.InitialDevMode);
					if (tmpDevMode != null)
					{
						using (CDtDevModeHandle SrcDevHandle = new CDtDevModeHandle())
						{
							// GHND asks GlobalAlloc for movable, zero-initialised memory of
							// exactly the cached length; this temporary source is released when
							// the using block ends.
							SrcDevHandle.HDevMode = NativeMethods.GlobalAlloc(NativeApiDefines.GHND, (UIntPtr)(ulong)tmpDevMode.Length);
							IntPtr SrcDevMode = SrcDevHandle.GetDevMode();
							Marshal.Copy(tmpDevMode, 0, SrcDevMode, tmpDevMode.Length);

							IntPtr DstDevMode = _devModeHandle.GetDevMode();
							// Example: 220 cached bytes and an existing buffer whose GlobalSize is
							// 256 take the in-place branch; an existing buffer of 200 bytes, or a
							// zero pointer, takes the else branch.
							if (DstDevMode != IntPtr.Zero && NativeMethods.GlobalSize(_devModeHandle.HDevMode).ToUInt64() >= (ulong)tmpDevMode.Length)
							{
								// The copy length comes from the cached bytes, so the buffer
								// behind _devModeHandle is checked to be at least that large. It is
								// overwritten in place, and the handle object itself is kept.
								NativeMethods.CopyMemory(DstDevMode, SrcDevMode, Convert.ToUInt32(tmpDevMode.Length));
							}
							else 
							{
								// CopyDevMode allocates its own block sized from the temporary
								// source, so the new handle stays usable after SrcDevHandle is
								// disposed at the end of the using block.
								_devModeHandle = CopyDevMode(SrcDevHandle);
							}

							// Reached only after one of the two copy paths has finished without
							// throwing.
							result = true;
						}
					}
				};

				m_dataAccessor.WriteAccess(WriteAccess);
			}
			catch (Exception e)
			{
				CDtDefines.LOGGER.LogError(e.Message);
			}

			return result;
		}

		/// <summary>
		/// DevMode初期Handle置き換え
		/// </summary>
		/// <param name="i_printerName">プリンター名称</param>
		public void ReplaceInitialDevmode(string i_printerName)
		{
			Action WriteAccess = delegate
			{
				// The old initial handle is disposed and the field nulled before the new one is
				// fetched, so if GetDevmodeHandle throws, the field is left null and does not
				// refer to disposed memory.
				if (_initialDevmodeHandle != null)
				{
					_initialDevmodeHandle.Dispose();
					_initialDevmodeHandle = null;
				}
				_initialDevmodeHandle = CDtDevModeManager.GetDevmodeHandle(i_printerName);

				// The output destination setting is refreshed only after the new initial handle is
				// stored.
				updateOutputDestinationSetting();
			};

			m_dataAccessor.WriteAccess(WriteAccess);
		}
        /// <summary>
        /// 印刷設定DevModeの複製
        /// </summary>
        /// <returns>複製DevModeHandle</returns>
        public CDtDevModeHandle CloneInitialDevmodeHandle()
        {
            // Returns a new handle backed by its own memory. The caller owns it and must dispose
            // it, as GetDeviceSetting does with using; _initialDevmodeHandle is only read.
            CDtDevModeHandle clone = null;
            Action ReadAccess = delegate
            {
                clone = CopyDevMode(_initialDevmodeHandle);
            };
            m_dataAccessor.ReadAccess(ReadAccess);

            return clone;
        }
		#endregion DeviceCapability

		#region Common

		public override string ToString()
        {
            // Returns only the namespace-qualified class name, with no instance state.
            return (this.GetType().FullName);
        }

        #endregion

        #region Utility

        /// <summary>
        /// DevModeをメモリ内で複製する
        /// </summary>
        /// <param name="i_sourceDevMode">複製元DevModeHandle</param>
        /// <returns>複製DevModeHandle</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static CDtDevModeHandle CopyDevMode(CDtDevModeHandle i_sourceDevMode)
        {
            // Allocates a global-memory block the size of the source, copies the source bytes into
            // it and returns it in a new CDtDevModeHandle for the caller to own. i_sourceDevMode
            // must not be null because it is dereferenced at once. Errors surface as
            // OutOfMemoryException when GlobalSize fails with an out-of-memory error or the
            // allocation fails, and as CDtDevModeException when the new block gives no pointer.
            CDtDevModeHandle devModeHandleDest = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDeviceCapabilities." + MethodBase.GetCurrentMethod().Name,
                                                                   "Argument1 = {0}",
                                                                       i_sourceDevMode);

                devModeHandleDest = new CDtDevModeHandle();

                #region DevModeコピー

				IntPtr pdevmodeSrc = i_sourceDevMode.GetDevMode();

				// Because the size comes from GlobalSize, the whole allocation is copied,
				// including any driver-private data stored after the public DEVMODE fields.
				// Example: a 1,024-byte source gives a 1,024-byte destination and a 1,024-byte
				// copy.
				UIntPtr size = NativeMethods.GlobalSize(pdevmodeSrc);
				// Read immediately after GlobalSize so that the error code belongs to that call.
				int lastError = Marshal.GetLastWin32Error();
				if (size.ToUInt64() == 0)
				{
					// A zero size throws only when the last error is an out-of-memory code; any
					// other zero-size result goes on to request a zero-length allocation.
					if (CDtWin32ApiUtility.IsOutOfMemoryError(lastError))
					{
						string msg = string.Format(CultureInfo.InvariantCulture, "GlobalSize()でメモリ不足発生 : LastError={0}", lastError);
						throw new OutOfMemoryException(msg);
					}
				}

                // GHND requests movable, zero-initialised memory of the same size. A zero handle
                // means the allocation failed and is reported as OutOfMemoryException after
                // logging.
                devModeHandleDest.HDevMode = NativeMethods.GlobalAlloc(NativeApiDefines.GHND, size);
                if (devModeHandleDest.HDevMode == IntPtr.Zero)
                {
                    String message = "DEVMODE取得失敗";
                    CDtDefines.LOGGER.LogError(message);
                    throw new OutOfMemoryException(message);
                }

                IntPtr pdevmodeDst = devModeHandleDest.GetDevMode();

                if (pdevmodeDst != IntPtr.Zero)
                {
					// Copies exactly the GlobalSize byte count, so the source and destination
					// blocks end up the same length with identical contents.
					NativeMethods.CopyMemory(pdevmodeDst, pdevmodeSrc, size.ToUInt32());
                }
                else
                {
                    string message = "DEVMODE取得失敗";
                    CDtDefines.LOGGER.LogError(message);
                    throw new CDtDevModeException(message);
                }

                #endregion
            }
            finally
            {
                // The end log runs both on a normal return and when an exception is propagating.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDeviceCapabilities." + MethodBase.GetCurrentMethod().Name,
                                                                     "Return = {0}",
                                                                         devModeHandleDest);
            }

            return devModeHandleDest;
        }

        #region IDisposable メンバ

        #region protected メソッド
        /// <summary>
        /// Disposeメソッドから呼ばれた時やFinalizerから呼ばれた時の後処理を行います
        /// </summary>
        /// <param name="i_disposing">Disposeメソッドからの呼び出しの場合は <see langword="true"/>
        /// Finalizerからの呼び出しの場合は <see langword="false"/></param>
        /// <remarks>
        /// CDtDeviceCapabilitiesの監視対象フィールドを開放します。
        /// </remarks>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // m_disposed makes repeated calls do nothing. It is set even when i_disposing is
                // false, so a finalizer pass marks the object disposed without releasing anything
                // in this method.
                if (!m_disposed)
                {
                    // マネージ、アンマネージリソースの解放
                    if (i_disposing)
                    {

                        #region デバイスキャパビリティ
                        
                        // セッションの終了
                        this.ClearDeviceCapabilities();
                        
                        // ClearDeviceCapabilities runs first, while the wrapper and the handles
                        // still exist; the wrapper is disposed next, and the DEVMODE handles after
                        // it.
                        if (_ccdSdkWrapper != null)
                        {
                            _ccdSdkWrapper.Dispose();
                            _ccdSdkWrapper = null;
                        }

						// A handle that already reports IsInvalid is skipped and keeps its
						// reference. A valid handle is disposed and its field nulled, so later
						// code finds no handle.
						if (_initialDevmodeHandle != null && !_initialDevmodeHandle.IsInvalid)
						{
							_initialDevmodeHandle.Dispose();
							_initialDevmodeHandle = null;
						}

                        if (_devModeHandle != null && !_devModeHandle.IsInvalid )
                        {
                            _devModeHandle.Dispose();
                            _devModeHandle = null;
                        }
                        if (_copyDevModeHandle != null && !_copyDevModeHandle.IsInvalid)
                        {
                            _copyDevModeHandle.Dispose();
                            _copyDevModeHandle = null;
                        }

                        #endregion
                        if (m_dataAccessor != default(CDtReadWriteAccess))
                        {
                            m_dataAccessor = default(CDtReadWriteAccess);
                        }
                    }
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #endregion IDisposable メンバ
        /// <summary>
        /// 出力用紙サイズ情報リストに追加する
        /// </summary>
        /// <param name="i_paperInfo">用紙情報</param>
        /// <param name="i_paperSize">用紙サイズ</param>
        private void addOutputPaperInfo(uint i_paperInfo, PaperSize i_paperSize)
        {

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_paperInfo, i_paperSize);

                // Converts one PaperSize to a DT_OUTPUT_PAPER_INFO in tenths of a millimetre and
                // stores it in _outputPaperInfo, keyed by RawKind. The paper is skipped without
                // error when checkIncorrectOutputPaperInfo rejects it, when either side in points
                // exceeds the value derived from MAX_PRINT_OUT_LENGTH, or when a dimension
                // overflows short. If the RawKind is already present, the first entry is kept and
                // a warning is logged.
                DT_OUTPUT_PAPER_INFO outputPaperInfo = new DT_OUTPUT_PAPER_INFO(0, 0, string.Empty, 1);
                Action WriteAccess = delegate
                        {
                            if (checkIncorrectOutputPaperInfo(i_paperSize))
                            {
                                 return;
                            }

                            try
                            {
                                // PaperSize Width and Height are in hundredths of an inch, so they
                                // are divided by 100 before conversion; for example, 850 becomes
                                // 8.5 inches.
                                int width = CIwUnitConverter.InchToPt((Convert.ToDouble(i_paperSize.Width) / 100));
                                int height = CIwUnitConverter.InchToPt((Convert.ToDouble(i_paperSize.Height) / 100));
                                int max = CIwTypeConverter.Int32ToFixed(MAX_PRINT_OUT_LENGTH);

                            // 用紙最大届けれる長さより大きい場合リストに追加しない
                            if ((max < width) || (max < height))
                                {
                                    return;
                            }

								// ミリ単位への変換値
								double paperWidth = convertInchToMM(Convert.ToDouble(i_paperSize.Width) / 100);
								double paperHeight = convertInchToMM(Convert.ToDouble(i_paperSize.Height) / 100);

								// 小数点第二位で繰り上げる
								outputPaperInfo.paperWidth = checked((short)((paperWidth * 10) + 0.5));
								// Both sides are scaled to tenths of a millimetre and rounded half
								// up by adding 0.5 before the truncating cast: 210.058 mm gives
								// 2100.58 + 0.5 = 2101.08, which is stored as 2101. The checked
								// context makes any result above short.MaxValue, that is over
								// 3276.7 mm, throw OverflowException instead of wrapping.
								outputPaperInfo.paperHeight = checked((short)((paperHeight * 10) + 0.5));

							}
							catch (OverflowException)
							{
                                // An overflow drops only this paper: the warning names it, and the
                                // method returns without changing _outputPaperInfo.
                                CDtDefines.LOGGER.LogWarning("Do not add outputPaperInfo [{0}]", i_paperSize.PaperName);
                                return;
							}

                            outputPaperInfo.paperName = i_paperSize.PaperName;
                            outputPaperInfo.paperInfo = i_paperInfo;

                            //PaperKind値をキーにディクショナリへ格納していく
                            if (!_outputPaperInfo.ContainsKey(i_paperSize.RawKind))
                            {
                                // The first PaperSize seen for a RawKind wins; later papers with
                                // the same RawKind are logged, not merged or replaced.
                                _outputPaperInfo.Add(i_paperSize.RawKind, outputPaperInfo);
                            }
                            else
                            {
                                CDtDefines.LOGGER.LogWarning("用紙ID：{0} が複数取得されました。", i_paperSize.RawKind);
                            }
                        };

                m_dataAccessor.WriteAccess(WriteAccess);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 不正出力用紙サイズの確認
        /// </summary>
        /// <param name="i_paperSize">PaperSize</param>
        /// <returns>true:不正出力用紙サイズ</returns>
        private static bool checkIncorrectOutputPaperInfo(PaperSize i_paperSize)
        {
            // User/Raw Kindの用紙情報を排除する
            if ((i_paperSize.Kind == PaperKind.Custom) && (i_paperSize.RawKind == 0))
            {
                // Three checks run in order, and the first match returns true: a Custom kind with
                // RawKind 0, either side equal to zero, or an empty or null paper name.
                return true;
            }
            else if ((i_paperSize.Width == 0) || (i_paperSize.Height == 0))
            {
                return true;
            }
            else if (string.IsNullOrEmpty(i_paperSize.PaperName))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 複数の後処理装置の情報を取得する。
        /// </summary>
        private void getMultipleInserterInfo()
        {
            // Gets the number of inserter info entries in _devMode from the SDK, enumerates that
            // many into a pre-filled array and appends each one to _inserterInfoList. The list is
            // not cleared first, so each call adds another full set; a count of 0 enumerates and
            // adds nothing. There is no catch, so SDK exceptions propagate to the caller.
            try 
            {
                Action WriteAccess = delegate
                {
                    // 後処理装置情報数を取得します。
                    uint count = 0;
                    _ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.IW_KEY_OPT_INSERTER_INFO, _devMode, ref count);

                    if (count != 0)
                    {
                        // 後処理装置情報数分のCIwCCDSt_INSERTERINFO構造体配列を作成する。
                        CIwCCDSt_INSERTERINFO[] inserterInfo = new CIwCCDSt_INSERTERINFO[count];
                        // Every slot gets an instance before the array is passed to
                        // SelnevelDeviceModeExEnumItems, so no element is null when the results
                        // are read back.
                        for (int loopCounter = 0; loopCounter < inserterInfo.Length; ++loopCounter)
                        {
                            inserterInfo[loopCounter] = new CIwCCDSt_INSERTERINFO();
                        }

                        // 取得した数分のCIwCCDSt_INSERTERINFO構造体を取り出し、
                        // キャパビリティリストに登録する。
                        _ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.IW_KEY_OPT_INSERTER_INFO, _devMode, inserterInfo);
                        for (int loopCounter = 0; loopCounter < inserterInfo.Length; ++loopCounter)
                        {
                            _inserterInfoList.Add(inserterInfo[loopCounter]);
                        }
                    }
                };
                m_dataAccessor.WriteAccess(WriteAccess);
            }
            finally
            {
            }
        }


        /// <summary>
        /// 複数の後処理装置用紙情報を取得する。
        /// </summary>
        /// <remarks>
        /// 後処理装置用紙情報は全ての機種が対応しているわけでは無いため
        /// 例外CIwAPIExceptionが発生した場合は
        /// この例外をキャッチして後処理装置用紙情報リストをクリアする。
        /// </remarks>
        private void getMultipleInserterPaperInfo()
        {
            // Uses the same count-then-enumerate sequence as getMultipleInserterInfo, but adds
            // each entry to _inserterPaperInfo keyed by its PaperSizeId. A CIwAPIException
            // anywhere in the sequence empties the whole collection, including entries added by
            // earlier calls. Other exception types propagate to the caller.
            try
            {
                try
                {
                    Action WriteAccess = delegate
                    {
                        // 後処理装置用紙情報数を取得します。
                        uint count = 0;
                        _ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.IW_KEY_OPT_INSERTER_PAPER_INFO, _devMode, ref count);

                        if (count != 0)
                        {
                            // 後処理装置用紙情報数分のCIwCCDSt_INSERTERPAPERINFO構造体配列を作成する。
                            CIwCCDSt_INSERTERPAPERINFO[] inserterPaperInfo = new CIwCCDSt_INSERTERPAPERINFO[count];
                            for (int loopCounter = 0; loopCounter < inserterPaperInfo.Length; ++loopCounter) { inserterPaperInfo[loopCounter] = new CIwCCDSt_INSERTERPAPERINFO(); }

                            // 取得した数分のCIwCCDSt_INSERTERPAPERINFO構造体を取り出し、
                            // キャパビリティリストに登録する。
                            _ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.IW_KEY_OPT_INSERTER_PAPER_INFO, _devMode, inserterPaperInfo);

                            for (int loopCounter = 0; loopCounter < inserterPaperInfo.Length; ++loopCounter)
                            {
                                _inserterPaperInfo.Add(inserterPaperInfo[loopCounter].PaperSizeId,
                                                                                inserterPaperInfo[loopCounter]);
                            }
                        }
                    };
                    m_dataAccessor.WriteAccess(WriteAccess);
                }
                catch (CIwAPIException)
                {
                    _inserterPaperInfo.Clear();
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 区切り紙挿入のみ対応の後処理装置用紙情報を取得する。
        /// </summary>
        /// <remarks>
        /// 出力用紙サイズ情報のうち区切り紙挿入フラグが有効な用紙を
        /// 後処理装置用紙情報リストに追加する。
        /// </remarks>
        private void getSingleInserterPaperInfo()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Builds inserter paper entries from _outputPaperInfo instead of the SDK. Each
                // output paper whose paperInfo has bit 256 (0x100) set gets an entry keyed by its
                // size ID with PaperInfo 1; for example, 0x0104 qualifies and 0x0004 does not.
                // Nothing is added while _outputPaperInfo is empty, so it must be filled first.
                Action WriteAccess = delegate
                {
                    if (_outputPaperInfo.Count != 0)
                    {
                        // 出力用紙サイズ情報リストのキー(用紙サイズID)をチェックする
                        foreach (int key in _outputPaperInfo.Keys)
                        {
                            // 用紙サイズに対して区切り紙挿入の設定がある場合は、
                            // 区切り紙挿入用紙情報リストに追加する
                            if ((_outputPaperInfo[key].paperInfo & 256u) == 256u)
                            {
                                CIwCCDSt_INSERTERPAPERINFO inserterInfo = new CIwCCDSt_INSERTERPAPERINFO();
                                inserterInfo.PaperSizeId = (uint)key;
                                inserterInfo.PaperInfo = 1;
                                _inserterPaperInfo.Add(inserterInfo.PaperSizeId, inserterInfo);
                            }
                        }
                    }
                };
                m_dataAccessor.WriteAccess(WriteAccess);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// トラップ印刷利用可否の取得
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private void cacheAvailableTrustPrint()
        {
            // Sets m_isAvailableTrustPrint by trial on the first output paper whose paperInfo has
            // bit 16384 (0x4000) set. If no paper carries that bit, the cache is left unchanged
            // and may stay null, which isAvailableTrustPrint reports as false. The trial writes
            // MULTIPLE_DOCS, the paper size and the trust print item into _copyDevMode and leaves
            // them there. Exceptions other than CIwException are logged and rethrown.
            try
            {
                try
                {
                    Action WriteAccess = delegate
                    {
                        // The OutputPaperInfo property is checked for emptiness, and
                        // CacheOutputPaperInfo fills the list before the loop reads
                        // _outputPaperInfo.
                        if (OutputPaperInfo.Count == 0)
                        {
                            CacheOutputPaperInfo();
                        }

                        // 出力用紙サイズ情報リストのキー(用紙サイズID)をチェックする
                        foreach (Int32 key in _outputPaperInfo.Keys)
                        {
                            // 用紙サイズの後処理情報にトラップ印刷が含まれる場合に
                            // トラップ印刷を利用可能とする
                            if ((_outputPaperInfo[key].paperInfo & 16384u) == 16384u)
                            {
                                // Both outcomes break, so only one flagged paper decides the
                                // result. Example: if keys 9 and 11 are both flagged, success on 9
                                // gives true without trying 11, and failure on 9 gives false even
                                // if 11 would succeed.
                                try
                                {
                                    // 出力用紙サイズが組合わせ可能かを確認する
                                    CDtDevModeManager devModeManager = new CDtDevModeManager(_ccdSdkWrapper, _availableItemList);

                                    _ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.IW_KEY_MULTIPLE_DOCS, _copyDevMode, 1);

                                    // DevModeに出力用紙に対する項目を設定する
                                    devModeManager.SetPaperSize(key, _copyDevMode, _printerSettings.PrinterName);
                                    devModeManager.SetCcdSdkItem(IwItemID.IW_KEY_JOB_OFFSET_TRUST_PRINT, _copyDevMode, 1u);

                                }
                                catch (CIwException)
                                {
                                    // 用紙情報設定が例外となった場合は、利用不可とする
                                    m_isAvailableTrustPrint = false;
                                    break;
                                }

                                m_isAvailableTrustPrint = true;
                                break;
                            }
                        }

                    };
                    m_dataAccessor.WriteAccess(WriteAccess);
                }
                catch (Exception e)
                {
                    CDtDefines.LOGGER.LogError(e.Message);
                    throw;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 2色カラー印刷利用可否の取得
        /// </summary>
        private void cacheAvailableTwoToneColor()
        {
            try
            {
                try
                {
                    Action WriteAccess = delegate
                    {
                        // Two-tone color needs auto color in ColorModeAlternative and a listed
                        // COLOR_TYPE item. When _outputDestinationSetting is 3, duplex code 3 and
                        // color type 2 are also tried on _copyDevMode, and a CIwException makes
                        // the feature unavailable. For any other destination the first two checks
                        // alone decide; for example, auto color present, COLOR_TYPE listed and
                        // destination 1 give true with no trial. Other exceptions are logged and
                        // rethrown.
                        bool isAvailable = false;
                        // 自動カラーがサポートしていることチェック
                        bool result = isAvailableColorMode(DtDeviceCapability.AutoColorPrint);
                        if (result)
                        {
                            // 2色カラー設定がWindowsドライバ上に出てくる場合
                            if (_availableItemList.ContainsKey(IwItemID.IW_KEY_COLOR_TYPE))
                            {
                                isAvailable = true;
                                // 両面印刷がコードがサポートしていることチェック
                                // 本機能を利用するためには「自動カラー」「両面」「2色カラー（カラートナー）」が利用可能であることが条件
                                if (_outputDestinationSetting == 3u)
                                {
                                    try
                                    {
                                        CDtDevModeManager devModeManager = new CDtDevModeManager(_ccdSdkWrapper, _availableItemList);

                                        // MULTIPLE_DOCS is set before the two trial items, as in
                                        // cacheAvailableTrustPrint, and the trial values stay in
                                        // _copyDevMode afterwards.
                                        _ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.IW_KEY_MULTIPLE_DOCS, _copyDevMode, 1);

                                        //---ItemIDの設定順序に依存があるため順番の変更禁止
                                        devModeManager.SetCcdSdkItem(IwItemID.DtDuplexPrintID, _copyDevMode, 3u);

                                        // 2色カラーがcode値がサポートされていることチェック
                                        devModeManager.SetCcdSdkItem(IwItemID.IW_KEY_COLOR_TYPE, _copyDevMode, 2u);
                                    }
                                    catch (CIwException)
                                    {
                                        // 両面印刷設定が例外となった場合は、利用不可とする
                                        isAvailable = false;
                                    }
                                }
                            }
                        }

                        // 利用可否を設定する
                        m_isAvailableTwoToneColor = isAvailable;
                    };

                    m_dataAccessor.WriteAccess(WriteAccess);
                }
                catch (Exception e)
                {
                    CDtDefines.LOGGER.LogError(e.Message);
                    throw;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// カラーモードの取得
        /// </summary>
        /// <param name="i_colorMode">取得したいカラーモード</param>
        /// <returns>取得したカラーモードが取得できるならtrue</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private bool isAvailableColorMode(DtDeviceCapability i_colorMode)
        {
            // Returns false when the ColorMode capability is unavailable. Only AutoColorPrint
            // (code 0) and ColorPrint (code 2) are mapped; any other value leaves colorModeCode
            // null and also gives false. ColorModeAlternative is filled through
            // CacheColorModeAlternative only while it is empty, so if it is still empty after
            // caching, caching is tried again on the next call.
            bool isAvailable = false;

            try
            {
                Action ReadAccess = delegate
                {
                    if (IsAvailableDeviceCapability(DtDeviceCapability.ColorMode))
                    {
                        if (this.ColorModeAlternative.Count == 0)
                        {
                            this.CacheColorModeAlternative();
                        }

                        uint? colorModeCode = null;

                        if (i_colorMode == DtDeviceCapability.AutoColorPrint)
                        {
                            colorModeCode = 0u;
                        }
                        else if (i_colorMode == DtDeviceCapability.ColorPrint)
                        {
                            colorModeCode = 2u;
                        }

                        if (colorModeCode.HasValue)
                        {
                            isAvailable = this.ColorModeAlternative.Contains((uint)colorModeCode);
                        }
                    }
                };

                m_dataAccessor.ReadAccess(ReadAccess);
            }
            finally
            {
            }
                return isAvailable;
        }

        /// <summary>
        /// i_printerDriverから"Win32 api","GetDeviceCaps()"を使用して、印刷可能領域を取得
        /// </summary>
        /// <param name="i_driverName">ドライバ名</param>
        /// <param name="i_deviceName">プリンタ名</param>
        /// <param name="i_devmode">印刷設定情報</param>
        /// <returns>取得した印刷可能領域を返す</returns>
        /// <remarks>
        /// 印刷可能領域はmm単位の10倍の値で返す。
        /// 取得できない場合は0の領域を返す。
        /// </remarks>
        private RectangleF getPrintableAreaByWin32(string i_driverName, string i_deviceName, IntPtr i_devmode)
        {
            // Creates an information context for the driver, device and DEVMODE and reads DPI,
            // physical offset and printable size in device pixels. Each value is divided by DPI to
            // get inches, converted to millimetres and multiplied by 10; for example, a
            // PHYSICALOFFSETX of 100 at 600 dpi is 1/6 inch before the millimetre step. A zero or
            // negative DPI or resolution, or an overflow during conversion, leaves an all-zero
            // rectangle.
            RectangleF printableArea = RectangleF.Empty;
            IntPtr hDC = IntPtr.Zero;

            try
            {

                // デバイスコンテキストを取得
                hDC = NativeMethods.CreateIC(i_driverName, i_deviceName, null, i_devmode);

                // 機器固有情報を取得
                int dpiWidth = NativeMethods.GetDeviceCaps(hDC, NativeApiDefines.LOGPIXELSX);
                int dpiHeight = NativeMethods.GetDeviceCaps(hDC, NativeApiDefines.LOGPIXELSY);

                int offsetX = NativeMethods.GetDeviceCaps(hDC, NativeApiDefines.PHYSICALOFFSETX);
                int offsetY = NativeMethods.GetDeviceCaps(hDC, NativeApiDefines.PHYSICALOFFSETY);

                int horzRes = NativeMethods.GetDeviceCaps(hDC, NativeApiDefines.HORZRES);
                int vertRes = NativeMethods.GetDeviceCaps(hDC, NativeApiDefines.VERTRES);


                if ((dpiWidth > 0) && (dpiHeight > 0) && (horzRes > 0) && (vertRes > 0))
                {
                    try
                    {
                        // 物理オフセットと印刷可能幅・高さをDPIで割り、mm単位の10倍に換算する
                        float xOffset = (float)(convertInchToMM((double)offsetX / dpiWidth) * 10.0);
                        float yOffset = (float)(convertInchToMM((double)offsetY / dpiHeight) * 10.0);
                        float width = (float)(convertInchToMM((double)horzRes / dpiWidth) * 10.0);
                        float height = (float)(convertInchToMM((double)vertRes / dpiHeight) * 10.0);

                        printableArea = new RectangleF(
                                                                      Convert.ToSingle(xOffset),
                                                                      Convert.ToSingle(yOffset),
                                                                      Convert.ToSingle(width),
                                                                      Convert.ToSingle(height));
                    }
                    catch (OverflowException e)
                    {
                        CDtDefines.LOGGER.LogErrorException(e);
                        printableArea = RectangleF.Empty;
                    }
                }

                // 印刷可能領域が取得できなかった場合は0の領域を設定する
                if (printableArea.Equals(RectangleF.Empty))
                {
                        
                    printableArea = new RectangleF(0f, 0f, 0f, 0f);
                }

            }
            finally
            {
                // The context is deleted whether or not a conversion throws; a zero handle from
                // CreateIC is not passed to DeleteDC.
                if (hDC != IntPtr.Zero) NativeMethods.DeleteDC(hDC);
            }

            return printableArea;
        }

        /// <summary>
        /// 複数サイズの印刷可否
        /// </summary>
        /// <returns></returns>
        private bool isAvailableMixedPaper()
        {
            // True only when all three multi-size items are listed in _availableItemList; no SDK
            // call or trial setting is made.
            bool isAvailable = false;

            try
            {
                Action ReadAccess = delegate
                {
                    bool isAvailableMultiSizeAdjust = _availableItemList.ContainsKey(IwItemID.IW_KEY_MULTI_SIZE_ADJUST);
                    bool isAvailableMultiSizeAdjustExec = _availableItemList.ContainsKey(IwItemID.IW_KEY_MULTI_SIZE_ADJUST_EXEC);
                    bool isAvailableCompositePageSizes = _availableItemList.ContainsKey(IwItemID.IW_KEY_COMPOSITE_PAGE_SIZES);
                    // キャパの設定があるならtrue
                    if (isAvailableMultiSizeAdjust && isAvailableMultiSizeAdjustExec && isAvailableCompositePageSizes)
                    {
                        isAvailable = true;
                    }
                };

                m_dataAccessor.ReadAccess(ReadAccess);
            }
            finally
            {
            }

            return isAvailable;
        }

        /// <summary>
        /// 製本中綴じ可否
        /// </summary>
        /// <returns></returns>
        private bool isAvailableApproachBookletCenter()
        {
            // Needs both the booklet gutter and back cover items, then a minimum booklet margin of
            // exactly 0; the margin is cached on first use through CacheMinBookletMargin. If it is
            // still null after caching, the lifted comparison with 0 is false. Example: a margin
            // of 0 gives true and a margin of 5 gives false.
            bool isAvailable = false;

            try
            {
                Action ReadAccess = delegate
                {
                    bool isAvailableBookletBinderGutter = _availableItemList.ContainsKey(IwItemID.IW_KEY_OPT_BOOKLET_BINDER_GUTTER);
                    bool isAvailableBackCover = _availableItemList.ContainsKey(IwItemID.IW_KEY_BACKCOVER);
                    if (isAvailableBookletBinderGutter && isAvailableBackCover)
                    {
                        if (!_minBookletMargin.HasValue)
                        {
                            CacheMinBookletMargin();
                        }

                        if (_minBookletMargin == 0)
                        {
                            isAvailable = true;
                        }
                    }
                };
                m_dataAccessor.ReadAccess(ReadAccess);
            }
            finally
            {
            }

            return isAvailable;
        }

        /// <summary>
        /// Subset毎にステープルの可否
        /// </summary>
        private bool isAvailableSubsetStaple()
        {
            // Needs all three option items, then a maximum multi-binder count of at least 2,
            // cached on first use through CacheMaxMultiBinder. A count still null after caching
            // compares as false. Example: 1 gives false, while 2 or more gives true.
            bool isAvailable = false;

            try
            {
                Action ReadAccess = delegate
                {
                    bool isAvailableOptInfo = _availableItemList.ContainsKey(IwItemID.IW_KEY_OPT_INFO);
                    bool isAvailableOptSubsetStaple = _availableItemList.ContainsKey(IwItemID.IW_KEY_OPT_SUBSETSTAPLE);
                    bool isAvailableOptMultiBinder = _availableItemList.ContainsKey(IwItemID.IW_KEY_OPT_MULTI_BINDER);
                    if (isAvailableOptInfo && isAvailableOptSubsetStaple && isAvailableOptMultiBinder)
                    {
                        if (!_maxMultiBinder.HasValue)
                        {
                            CacheMaxMultiBinder();
                        }

                        if (_maxMultiBinder >= 2)
                        {
                            isAvailable = true;
                        }
                    }
                };

                m_dataAccessor.ReadAccess(ReadAccess);
            }
            finally
            {
            }

            return isAvailable;
        }

        /// <summary>
        /// トラップ印刷利用可否の確認
        /// </summary>
        /// <returns>トラップ印刷が利用できる場合はTrue</returns>
        private bool isAvailableTrustPrint()
        {
            // The trust print item must be listed, and then the nullable cache is filled on first
            // use by cacheAvailableTrustPrint.
            bool isAvailable = false;

            try
            {
                Action ReadAccess = delegate
                {
                    // トラップ印刷がキャパビリティリストにあるかチェックする
                    bool available = _availableItemList.ContainsKey(IwItemID.IW_KEY_JOB_OFFSET_TRUST_PRINT);

                    if (available)
                    {
                        // キャッシュされているかチェックする
                        if (!m_isAvailableTrustPrint.HasValue)
                        {
                            // キャッシュされていないので、キャッシュ情報を取得する
                            cacheAvailableTrustPrint();
                        }

                        // Checked again because cacheAvailableTrustPrint can return without
                        // setting the cache when no output paper is flagged. In that case the
                        // result is false and the trial is repeated on the next call.
                        if (m_isAvailableTrustPrint.HasValue)
                        {
                            isAvailable = (bool)m_isAvailableTrustPrint;
                        }

                    }
                };

                m_dataAccessor.ReadAccess(ReadAccess);
            }
            finally
            {
            }

            return isAvailable;
        }

        /// <summary>
        /// アカウント情報取得
        /// </summary>
        /// <returns>アカウント情報</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private CIwCCDSt_ACCOUNTSETTINGW getAccountSetting()
        {
            // Always returns the object constructed here. It holds device values when the item is
            // listed and the read succeeds. It holds free type, unregistered and empty credentials
            // when the SDK raises CIwAPIException, and its constructor defaults when the item is
            // not listed. Other exception types propagate after the end log.
            CIwCCDSt_ACCOUNTSETTINGW accountSetting = new CIwCCDSt_ACCOUNTSETTINGW();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                Action ReadAccess = delegate
                {
                    // アカウント情報がキャパビリティリストにあるかチェックする
                    bool available = _availableItemList.ContainsKey(IwItemID.IW_KEY_ACCOUNTSETTING);
                    if (available)
                    {
                        // アカウント情報の取得
                        try
                        {
                            _ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.IW_KEY_ACCOUNTSETTING, _devMode, accountSetting);
                        }
                        catch (CIwAPIException)
                        {
                            accountSetting.Type = (short)CIwCCDSt_ACCOUNTSETTINGW.EnType.FREE;
                            accountSetting.RegistPassWord = (short)CIwCCDSt_ACCOUNTSETTINGW.EnRegist.UNREGISTED;
                            accountSetting.AccountId = string.Empty;
                            accountSetting.PassWord = string.Empty;
                        }
                    }
                };
                m_dataAccessor.ReadAccess(ReadAccess);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", accountSetting);
            }
            return accountSetting;
        }

        /// <summary>
        /// 課金時白紙片面印刷設定状態取得
        /// </summary>
        /// <returns>課金時白紙片面印刷設定状態</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private uint getAccountBwPrintSetting()
        {
            // 1 is the result both when the item is not listed and when the SDK read fails. The
            // catch assigns 1 again so the returned value does not depend on anything the failed
            // call wrote to the ref variable.
            uint accountBwPrintSetting = 1u;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                Action ReadAccess = delegate
                {
                    // 課金時白紙片面印刷設定状態がキャパビリティリストにあるかチェックする
                    bool available = _availableItemList.ContainsKey(IwItemID.IW_KEY_OPT_ACCOUNT_BW_PRINT_SETTING);
                    if (available)
                    {
                        // 課金時白紙片面印刷設定状態の取得
                        try
                        {
                            _ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.IW_KEY_OPT_ACCOUNT_BW_PRINT_SETTING
                                                                                          , _devMode
                                                                                          , ref accountBwPrintSetting);
                        }
                        catch (CIwAPIException)
                        {
                            accountBwPrintSetting = 1u;
                        }
                    }
                };

                // 課金時白紙片面印刷設定状態の取得
                m_dataAccessor.ReadAccess(ReadAccess);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                    "Return = {0}",
                                                                    accountBwPrintSetting);
            }
            return accountBwPrintSetting;
        }

        #endregion

        #endregion

    }
}
