/*
 * Fills and clears this object's cached device capabilities: paper extents, printable areas,
 * booklet and binder limits, output method and bin choices, and whether output offset or rotation
 * is allowed, and answers capability queries from those caches. Each cache method builds its work
 * as an Action and passes it to m_dataAccessor.WriteAccess, while IsAvailableDeviceCapability goes
 * through ReadAccess. Most branches first check _availableItemList, so that list must be filled
 * before these caches mean anything. _devMode is only read here, through the SDK or through a
 * clone. Several methods write settings into the shared _copyDevMode, so each one starts by
 * setting OutputEnable to 1 on it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Device {
	using Convert = System.Convert;
	/// <summary>
	/// デバイスcapabilityサーバクラス
	/// </summary>
	internal partial class CDtDeviceCapabilities : IDisposable, ISerializable {
		#region CDtDeviceCapability

		/// <summary>
		/// 最小／最大用紙幅／高さのキャッシュに値を格納します。
		/// </summary>
		/// <remarks>
		///		2012.12.04 新規作成
		/// </remarks>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public void CacheMaxMinPaperWidthHeight(string i_portName) {
			try {
				// The query runs through m_dataAccessor.WriteAccess, the same path every cache
				// writer in this class uses, so the max and min extents are stored within one
				// action.
				Action action = () => {
					bool maxExtentAvailable = _availableItemList.ContainsKey(IwItemID.MaxExtent);
					bool minExtentAvailable = _availableItemList.ContainsKey(IwItemID.MinExtent);
					// Both SDK items must be listed for the SDK path to be used; if only one is
					// present, both extents come from the Win32 fallback instead.
					if (maxExtentAvailable && minExtentAvailable) {
						CIwCCD_POINTL maxSizePointL = new CIwCCD_POINTL();
						CIwCCD_POINTL minSizePointL = new CIwCCD_POINTL();
						// The SDK fills the POINTL objects it is given; X becomes the width and Y
						// the height of each extent.
						_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.MaxExtent, _devMode, maxSizePointL);
						_maxPaperWidthHeight.Width = maxSizePointL.X;
						_maxPaperWidthHeight.Height = maxSizePointL.Y;
						_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.MinExtent, _devMode, minSizePointL);
						_minPaperWidthHeight.Width = minSizePointL.X;
						_minPaperWidthHeight.Height = minSizePointL.Y;
					} else {
						uint ret = 0;
						uint retMin = 0;
						IntPtr output = IntPtr.Zero;
						IntPtr outputMin = IntPtr.Zero;
						// Capability index 5 is passed with a zero output pointer, so the call
						// returns its answer as one packed DWORD instead of filling a buffer.
						ret = NativeMethods.DeviceCapabilities(_printerSettings.PrinterName, i_portName, 5, output, _devMode);
						// uint.MaxValue is the DWORD form of the -1 error return. If
						// getWin32ApiException returns null, nothing is thrown, and the unpacking
						// below gives 65535 for both width and height.
						if (ret == uint.MaxValue) {
							int win32Error = Marshal.GetLastWin32Error();
							Exception ex = getWin32ApiException(win32Error, "DC_MAXEXTENTのDeviceCapabilities", true);
							if (ex != null) {
								CDtDefines.LOGGER.LogError(ex.Message);
								throw ex;
							}
						}
						// The minimum extent is queried only after the maximum has come back
						// without an exception, so a failure on the max query leaves both extents
						// unchanged.
						retMin = NativeMethods.DeviceCapabilities(_printerSettings.PrinterName, i_portName, /* DC_MINEXTENT */4, outputMin, _devMode);
						if (retMin == uint.MaxValue) {
							int win32Error = Marshal.GetLastWin32Error();
							Exception ex = getWin32ApiException(win32Error, "DC_MINEXTENTのDeviceCapabilities", true);
							if (ex != null) {
								CDtDefines.LOGGER.LogError(ex.Message);
								throw ex;
							}
						}
						// The low word is the width and the high word is the height. For example,
						// ret 0x0CE40834 gives width 0x0834 = 2100 and height 0x0CE4 = 3300.
						_maxPaperWidthHeight.Width = Convert.ToInt32(ret & 0xFFFF);
						_maxPaperWidthHeight.Height = Convert.ToInt32((ret >> 16) & 0xFFFF);
						_minPaperWidthHeight.Width = Convert.ToInt32(retMin & 0xFFFF);
						_minPaperWidthHeight.Height = Convert.ToInt32((retMin >> 16) & 0xFFFF);
					}
				};

				m_dataAccessor.WriteAccess(action);
			} finally {
			}
		}

		/// <summary>
		/// 印刷可能領域のキャッシュに値を格納します。
		/// </summary>
		/// <param name="i_printableAreaCondition">印刷可能領域の条件</param>
		/// <param name="i_driverName">ドライバ名</param>
		/// <param name="i_deviceName">デバイス名</param>
		/// <exception cref="CIwAPIException">CCD-SDKがエラーを返した時にスローされます。</exception>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtDeviceStatusException"/>
		/// <remarks>
		///		2012.10.29 新規作成
		/// </remarks>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public void CachePrintableArea(CDtPrintableAreaCondition i_printableAreaCondition, string i_driverName, string i_deviceName) {
			// Both handles are declared outside the lambda so the finally block can still reach
			// them after WriteAccess returns or throws.
			CDtDevModeHandle originalDevModeHandle = null;
			CDtDevModeHandle cloneDevModeHandle = null;
			try {
				Action action = () => {
					originalDevModeHandle = new CDtDevModeHandle();
					// The live _devMode is only wrapped so that CopyDevMode can clone it. Paper
					// size and orientation are then written to the clone, so _devMode keeps its
					// own settings.
					originalDevModeHandle.HDevMode = _devMode;
					cloneDevModeHandle = CDtDeviceCapabilities.CopyDevMode(originalDevModeHandle);
					IntPtr cloneDevMode = cloneDevModeHandle.GetDevMode();

					// The checked cast throws OverflowException when RawKind is outside the short
					// range, and in that case nothing is added to _printableArea.
					CDtDevModeManager.SetPaperSize(checked((short)i_printableAreaCondition.PaperSize.RawKind), cloneDevMode, i_deviceName);
					CDtDevModeManager.SetOrientation(i_printableAreaCondition.Orientation, cloneDevMode, i_deviceName);

					// The printable area is computed for the clone's settings and stored under the
					// condition object as its key.
					RectangleF area = getPrintableAreaByWin32(i_driverName, i_deviceName, cloneDevMode);
					_printableArea.Add(i_printableAreaCondition, area);
				};

				m_dataAccessor.WriteAccess(action);
			} finally {
				// The original handle only wraps _devMode, which this method does not own. It is
				// detached by zeroing HDevMode and never disposed; only the clone is disposed.
				if (originalDevModeHandle != null) {
					var oldHandle = originalDevModeHandle.HDevMode;
					originalDevModeHandle.HDevMode = IntPtr.Zero;
				}
				if (cloneDevModeHandle != null) {
					cloneDevModeHandle.Dispose();
				}
			}
		}

		/// <summary>
		/// Works like CachePrintableArea, but sets a custom paper size from the condition's width
		/// and height in place of a paper kind, logs the result, and logs and rethrows any failure.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		/// <exception cref="AccessViolationException">_devModeの読み取りに失敗したときスローされます。</exception>
		public void CacheCustomPaperPrintableArea(CDtPrintableAreaCondition i_printableAreaCondition, string i_driverName, string i_deviceName) {
			CDtDevModeHandle originalDevModeHandle = null;
			CDtDevModeHandle cloneDevModeHandle = null;
			try {
				Action action = () => {
					// 印刷可能領域取得を実施
					originalDevModeHandle = new CDtDevModeHandle();
					originalDevModeHandle.HDevMode = _devMode;
					cloneDevModeHandle = CDtDeviceCapabilities.CopyDevMode(originalDevModeHandle);
					IntPtr cloneDevMode = cloneDevModeHandle.GetDevMode();

					// 物理単位（1/100インチ）から物理単位（1/10mm）に変換
					short paperWidth = Convert.ToInt16(convertInchToMM((double)i_printableAreaCondition.PaperSize.Width / 100d) * 10d); // 1/10mm
					short paperHeight = Convert.ToInt16(convertInchToMM((double)i_printableAreaCondition.PaperSize.Height / 100d) * 10d); // 1/10mm

					// PaperSizeを設定
					CDtDevModeManager.SetCustomPaperSize(paperWidth, paperHeight, cloneDevMode, i_deviceName);
					CDtDevModeManager.SetOrientation(i_printableAreaCondition.Orientation, cloneDevMode, i_deviceName);

					RectangleF area = getPrintableAreaByWin32(i_driverName, i_deviceName, cloneDevMode);
					// Each cached condition and its area are logged at level 1, so the values
					// actually stored can be traced.
					CDtDefines.LOGGER.LogComment(1, "printableAreaCondition={0}, printableArea={1}", i_printableAreaCondition, area);
					_printableArea.Add(i_printableAreaCondition, area);
				};

				m_dataAccessor.WriteAccess(action);
			} catch (Exception e) {
				// The error is logged and rethrown, and the finally block below still detaches the
				// original handle and disposes the clone.
				CDtDefines.LOGGER.LogError(e.Message);
				throw;
			} finally {
				if (originalDevModeHandle != null) {
					var oldHandle = originalDevModeHandle.HDevMode;
					originalDevModeHandle.HDevMode = IntPtr.Zero;
				}
				if (cloneDevModeHandle != null) {
					cloneDevModeHandle.Dispose();
				}
			}
		}

		/// <summary>
		/// 冊子最小マージンのキャッシュに値を格納します。
		/// </summary>
		/// <exception cref="CDtGettingItemException">ItemIDの取得に失敗した時にスローされます。</exception>
		/// <exception cref="System.ArgumentNullException">_devModeがnullの時にスローされます。</exception>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtDeviceStatusException"/>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public void CacheMinBookletMargin() {
			// The margin defaults to 0 when the SDK item is not listed, so a cached 0 means the
			// value is unavailable, while null means it is not cached or the read failed.
			try {
				Action action = () => {
					uint margin = 0;
					bool available = _availableItemList.ContainsKey(IwItemID.MinSizeSewingMargin);
					if (available) {
						_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.MinSizeSewingMargin, _devMode, ref margin);
					}
					this._minBookletMargin = margin;
				};

				m_dataAccessor.WriteAccess(action);
			} catch (Exception e) {
				// The cache is set back to null before rethrowing, so a failed read is never taken
				// for a real margin of 0.
				this._minBookletMargin = null;
				CDtDefines.LOGGER.LogError(e.Message);
				throw;
			}finally {
			}
		}

		/// <summary>
		/// 多丁フィニッシャの綴じ部設置可能台数のキャッシュに値を格納します。
		/// </summary>
		/// <exception cref="CDtGettingItemException">ItemIDの取得に失敗した時にスローされます。</exception>
		/// <exception cref="System.ArgumentNullException">_devModeがnullの時にスローされます。</exception>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtDeviceStatusException"/>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public void CacheMaxMultiBinder() {
			try {
				Action action = () => {
					uint maxMultiBinder = 0;
					// _maxMultiBinder is assigned only when both Staple and BindAvailable are
					// listed. Otherwise it keeps its earlier value, which is null after
					// ClearDeviceCapabilities.
					bool stapleAvailable = _availableItemList.ContainsKey(IwItemID.Staple);
					if (stapleAvailable) {
						bool bindAvailable = _availableItemList.ContainsKey(IwItemID.BindAvailable);
						if (bindAvailable) {
							bool maxMultiBinderAvailable = _availableItemList.ContainsKey(IwItemID.MaxMultiBinder);
							if (maxMultiBinderAvailable) {
								// If MaxMultiBinder is not listed but binding is, the cached value
								// is 0.
								_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.MaxMultiBinder, _devMode, ref maxMultiBinder);
							}
							this._maxMultiBinder = maxMultiBinder;
						}
					}
				};
				m_dataAccessor.WriteAccess(action);
			} catch (Exception e) {
				this._maxMultiBinder = null;
				CDtDefines.LOGGER.LogError(e.Message);
				throw;
			}finally {
			}
		}

		/// <summary>
		/// 中折フィニッシャの中折り製本設置可能台数のキャッシュに値を格納します。
		/// </summary>
		/// <exception cref="CDtGettingItemException">ItemIDの取得に失敗した時にスローされます。</exception>
		/// <exception cref="System.ArgumentNullException">_devModeがnullの時にスローされます。</exception>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtDeviceStatusException"/>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public void CacheMaxSaddleFoldingNumber() {
			try {
				Action action = () => {
					// The value stays 0 when MaxSaddleFoldNumber is not listed, and 0 is cached in
					// that case.
					uint maxSaddleFoldNumber = 0;
					bool available = _availableItemList.ContainsKey(IwItemID.MaxSaddleFoldNumber);
					if (available) {
						_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.MaxSaddleFoldNumber, _devMode, ref maxSaddleFoldNumber);
					}
					this._maxSaddleFoldNumber = maxSaddleFoldNumber;
				};

				m_dataAccessor.WriteAccess(action);
			} catch (Exception e) {
				this._maxSaddleFoldNumber = null;
				CDtDefines.LOGGER.LogError(e.Message);
				throw;
			}finally {
			}
		}

		/// <summary>
		/// 中折フィニッシャにおいて、折りと針綴じの機能を使った製本可能台数のキャッシュに値を格納します。
		/// </summary>
		/// <exception cref="CDtGettingItemException">ItemIDの取得に失敗した時にスローされます。</exception>
		/// <exception cref="System.ArgumentNullException">_devModeがnullの時にスローされます。</exception>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtDeviceStatusException"/>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public void CacheMaxSaddleStechFoldNumber() {
			try {
				Action action = () => {
					uint maxSaddleStechNumber = 0;
					// Without the SDK item, the limit is worked out by asking the driver to accept
					// a saddle booklet at the maximum divide count.
					bool available = _availableItemList.ContainsKey(IwItemID.MaxSaddleStechFoldNumber);
					if (available) {
						_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.MaxSaddleStechFoldNumber, _devMode, ref maxSaddleStechNumber);
					} else {
						// OutputPaperInfo is filled here only when it is still empty, so its keys
						// are available for the search below.
						if (this.OutputPaperInfo.Count == 0) {
							CacheOutputPaperInfo();
						}

						// index becomes the first OutputPaperInfo key for which BookletPrint is
						// available. If no key matches, index stays 0 and is still passed to
						// SetPaperSize.
						int index = 0;
						foreach (int value in OutputPaperInfo.Keys) {
							bool selectable = IsAvailableDeviceCapability(DtDeviceCapability.BookletPrint, value);
							if (selectable) {
								index = value;
								break;
							}
						}

						// The probe writes OutputEnable, paper size, landscape orientation,
						// booklet print, and saddle method with MAX_BOOKLET_MATHOD_DIVIDE_COUNT
						// into _copyDevMode. It then reads the method back; only if the driver
						// kept method 1 and that count is the constant cached, otherwise 0.
						try {
							CDtDevModeManager dtDevModeManager = new CDtDevModeManager(_ccdSdkWrapper, _availableItemList);
							_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.OutputEnable, _copyDevMode, 1);
							dtDevModeManager.SetPaperSize(index, _copyDevMode, _printerSettings.PrinterName);
							CDtDevModeManager.SetOrientation(Convert.ToInt16(DtDmPaperOrient.Landscape, CultureInfo.InvariantCulture), _copyDevMode, _printerSettings.PrinterName);
							dtDevModeManager.SetCcdSdkItem(IwItemID.ITEM_ID_BOOKLET_PRINT, _copyDevMode, 1);
							dtDevModeManager.SetBookletPrintingMethod(1, MAX_BOOKLET_MATHOD_DIVIDE_COUNT, _copyDevMode); // methodはSaddle
							CIwCCDSt_BOOKLETPRINTINGMETHOD bookletPrintingMethod = dtDevModeManager.GetBookletPrintingMethod(_copyDevMode);
							if (bookletPrintingMethod != null && bookletPrintingMethod.Method == 1 && bookletPrintingMethod.Num == MAX_BOOKLET_MATHOD_DIVIDE_COUNT) {
								maxSaddleStechNumber = MAX_BOOKLET_MATHOD_DIVIDE_COUNT;
							}
						} catch (CIwAPIException) { // <- 対応していないサイズだと[InvalidParam]
						}
					}

					this._maxSaddleStechNumber = maxSaddleStechNumber;
				};

				m_dataAccessor.WriteAccess(action);
			} catch (Exception e) {
				// A failure sets the cache to null before rethrowing, so callers can tell
				// "unknown" apart from 0.
				this._maxSaddleStechNumber = null;
				CDtDefines.LOGGER.LogError(e.Message);
				throw;
			}finally {
			}
		}

		/// <summary>
		/// Replaces _outputMethodAlternative with the output methods the SDK lists for _devMode. A
		/// failure is logged and leaves the list empty, and unlike the other cache methods here it
		/// is not rethrown.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public void CacheOutputMethodAlternative() {
			try {
				Action action = () => {
					// The list is cleared first, so repeated calls replace its contents instead of
					// adding to them.
					_outputMethodAlternative.Clear();
					bool outputMethodAvailable = _availableItemList.ContainsKey(IwItemID.OutputMethod);
					if (outputMethodAvailable) {
						uint count = 0;
						// This is the count-then-enumerate pattern: each array slot gets an object
						// before EnumItems is called, and EnumItems is handed that array to fill.
						_ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.OutputMethod, _devMode, ref count);
						if (count != 0) {
							CIwCCD_UInt32[] output = new CIwCCD_UInt32[count];
							for (int i = 0; i < count; i++) {
								output[i] = new CIwCCD_UInt32();
							}
							_ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.OutputMethod, _devMode, output);
							foreach (CIwCCD_UInt32 method in output) {
								_outputMethodAlternative.Add(method.Value);
							}
						}
					}
				};
				m_dataAccessor.WriteAccess(action);
			} catch (Exception e) {
				_outputMethodAlternative.Clear();
				CDtDefines.LOGGER.LogError(e.Message);
			}finally {
			}
		}

		/// <summary>
		/// Caches, for one output bin condition, the map of enabled output bin IDs to bin names
		/// that the driver reports after the condition's settings are written into _copyDevMode.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		/// <exception cref="System.ArgumentNullException">i_outputBinParametersがnullの時にスローされます。</exception>
		public void CacheOutputBinAlternative(CDtOutputBinConditionBase i_outputBinConditionBase) {
			try {
				// The null check sits inside the try, so the ArgumentNullException is also logged
				// by the catch below before it propagates.
				if (i_outputBinConditionBase == null)
					throw new ArgumentNullException("i_outputBinConditionBase");

				Action action = () => {
					// If either SDK item is missing, this empty map is what gets cached for the
					// condition.
					Dictionary<UInt32, String> outputBinIdList = new Dictionary<UInt32, String>();
					bool outputDestinationEnable = _availableItemList.ContainsKey(IwItemID.OutputDestinationEnable);
					bool outputBinInfo = _availableItemList.ContainsKey(IwItemID.OutputBinInfo);
					if (outputDestinationEnable && outputBinInfo) {
						CDtDevModeManager dtDevModeManager = new CDtDevModeManager(_ccdSdkWrapper, _availableItemList);
						// As in the offset and rotate checks, OutputEnable is set to 1 on the
						// shared _copyDevMode before any setting from the condition is written.
						_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.OutputEnable, _copyDevMode, 1);
						dtDevModeManager.SetPaperSize(i_outputBinConditionBase.PaperSize, this._copyDevMode, _printerSettings.PrinterName);
						CDtDevModeManager.SetOrientation(i_outputBinConditionBase.PaperOrient, this._copyDevMode, _printerSettings.PrinterName);
						// 注意：これをしないと下記のエラーが発生。「私、後でセットされらら、ポイント選んでくれと思う。今セットしちゃったら、ダメー」
						// ERROR 4/10/128/0/ -> VxD	mapError CBooklet.m(1642) : SetCcdSdkItem(65643)...
						dtDevModeManager.SetBindDirect(i_outputBinConditionBase.BindingLocation, this._copyDevMode, _printerSettings.PrinterName);

						// Only fold and staple/punch conditions are handled. Any other subclass
						// reaches the ArgumentException below, and nothing is cached for it.
						if (i_outputBinConditionBase is CDtOutputBinConditionForFold) {
							CDtOutputBinConditionForFold foldParameter = i_outputBinConditionBase as CDtOutputBinConditionForFold;
							dtDevModeManager.SetCcdSdkItem(IwItemID.CiwcsetFolding, _copyDevMode, foldParameter.Fold);
						} else if (i_outputBinConditionBase is CDtOutputBinConditionForStaplePunch) {
							CDtOutputBinConditionForStaplePunch outputBinConditionForStaplePunch = i_outputBinConditionBase as CDtOutputBinConditionForStaplePunch;
							try {
								bool isSetStaplePosition = false;
								bool isAvailableStaple = _availableItemList.ContainsKey(IwItemID.Staple);
								if (isAvailableStaple) {
									// Off writes Staple 0 and sets no position. Each of the four
									// stapling kinds sets its own item and then the staple
									// position. Any other enum value writes nothing.
									switch (outputBinConditionForStaplePunch.Staple) {
										case DtStapleKind.Off:
											dtDevModeManager.SetCcdSdkItem(IwItemID.Staple, _copyDevMode, 0);
											break;
										case DtStapleKind.StapleGroup:
											dtDevModeManager.SetCcdSdkItem(IwItemID.ITEM_ID_STAPLE_GROUPING, _copyDevMode, 1);
											isSetStaplePosition = true;
											break;
										case DtStapleKind.StapleSort:
											dtDevModeManager.SetCcdSdkItem(IwItemID.Staple, _copyDevMode, 1);
											isSetStaplePosition = true;
											break;
										case DtStapleKind.EcoStapleSort:
											dtDevModeManager.SetCcdSdkItem(IwItemID.EcoStapleSortEnable, _copyDevMode, 1);
											isSetStaplePosition = true;
											break;
										case DtStapleKind.EcoStapleGroup:
											dtDevModeManager.SetCcdSdkItem(IwItemID.ITEM_ID_ECO_STAPLE_GROUP, _copyDevMode, 1);
											isSetStaplePosition = true;
											break;
									}
								}
								if (isSetStaplePosition) {
									dtDevModeManager.SetCcdSdkItem(IwItemID._PF_STAPLE_POS, _copyDevMode, outputBinConditionForStaplePunch.StaplePosition);
								}
							} catch (CIwAPIException ex) {
								if (ex.ErrorCode != IwReturnCode.InvalidParam) {
									throw;
								}
							}

							// Hole punch is written only if _PF_PUNCH is listed, and it follows
							// the same rule: InvalidParam is ignored and other codes are rethrown.
							try {
								bool isAvailableHolePunch = _availableItemList.ContainsKey(IwItemID._PF_PUNCH);
								if (isAvailableHolePunch) {
									dtDevModeManager.SetCcdSdkItem(IwItemID._PF_PUNCH, _copyDevMode, outputBinConditionForStaplePunch.HolePunch);
								}
							} catch (CIwAPIException ex) {
								if (ex.ErrorCode != IwReturnCode.InvalidParam) {
									throw;
								}
							}
						} else {
							throw new ArgumentException("i_outputBinConditionBaseが不正な参照となっています");
						}

						// The output offset follows the same rule, so a refused offset does not
						// stop the bin lookup.
						try {
							bool isAvailableOutputOffset = _availableItemList.ContainsKey(IwItemID.OutputOffset);
							if (isAvailableOutputOffset) {
								dtDevModeManager.SetCcdSdkItem(IwItemID.OutputOffset, _copyDevMode, i_outputBinConditionBase.OutputOffset);
							}
						} catch (CIwAPIException ex) {
							if (ex.ErrorCode != IwReturnCode.InvalidParam) {
								throw;
							}
						}

						// The ID-to-name table is built only while it is empty, using the
						// _copyDevMode settings of the first call. Later calls reuse it until
						// ClearDeviceCapabilities empties it. StackTray is left out, and for a
						// repeated BinId the first name is kept.
						if (m_outputBinInfoList.Count == 0) {
							uint countBinInfo = 0;
							_ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.OutputBinInfo, _copyDevMode, ref countBinInfo);
							if (countBinInfo != 0) {
								CIwCCDSt_OUTPUTBININFO[] outputBinInfoArray = new CIwCCDSt_OUTPUTBININFO[countBinInfo];
								for (int i = 0; i < outputBinInfoArray.Length; i++) {
									outputBinInfoArray[i] = new CIwCCDSt_OUTPUTBININFO();
								}
								_ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.OutputBinInfo, _copyDevMode, outputBinInfoArray);
								foreach (CIwCCDSt_OUTPUTBININFO bin in outputBinInfoArray) {
									if (bin.BinId == (uint)DtOutputBinExtID.StackTray) {
										continue;
									}
									if (!m_outputBinInfoList.ContainsKey(bin.BinId)) {
										this.m_outputBinInfoList.Add(bin.BinId, bin.BinName);
									}
								}
							}
						}
						// The enabled destinations depend on the settings just written. Only IDs
						// also present in m_outputBinInfoList are kept, together with their names.
						// A repeated enabled ID would make Dictionary.Add throw ArgumentException.
						uint count = 0;
						_ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.OutputDestinationEnable, this._copyDevMode, ref count);
						if (count != 0) {
							CIwCCD_UInt32[] enabledOutputDestinations = new CIwCCD_UInt32[count];
							for (int i = 0; i < enabledOutputDestinations.Length; i++) {
								enabledOutputDestinations[i] = new CIwCCD_UInt32();
							}
							_ccdSdkWrapper.SelnevelDeviceModeExEnumItems(IwItemID.OutputDestinationEnable, this._copyDevMode, enabledOutputDestinations);
							foreach (CIwCCD_UInt32 outputBin in enabledOutputDestinations) {
								if (outputBin.Value == (uint)DtOutputBinExtID.StackTray) {
									continue;
								}
								bool exist = m_outputBinInfoList.ContainsKey(outputBin.Value);
								if (exist) {
									outputBinIdList.Add(outputBin.Value, m_outputBinInfoList[outputBin.Value]);
								}
							}
						}
					}
					// The condition object is the cache key, and the map is stored even when it is
					// empty.
					_outputBinAlternative.Add(i_outputBinConditionBase, outputBinIdList);
				};
				m_dataAccessor.WriteAccess(action);
			} catch (Exception e) {
				CDtDefines.LOGGER.LogError(e.Message);
				throw;
			}finally {
			}
		}

		/// <summary>
		/// Caches whether output offset can be turned on for a condition. i_smallPaper is used as
		/// the paper size written into _copyDevMode.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public void CacheOutputOffsetAvailable(CDtOutputOffsetCondition i_outputOffsetCondition, int i_smallPaper) {
			try {
				if (i_outputOffsetCondition == null) {
					throw new ArgumentNullException("i_outputOffsetCondition");
				}

				Action action = () => {
					bool available = false;

					// ジョブ設定をデフォルトに設定
					_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.OutputEnable, this._copyDevMode, 1);

					// 出力用紙サイズ
					CDtDevModeManager dtDevModeManager = new CDtDevModeManager(this._ccdSdkWrapper, this._availableItemList);
					dtDevModeManager.SetPaperSize(i_smallPaper, this._copyDevMode, _printerSettings.PrinterName);

					// The offset is available when the driver takes it with the condition's print
					// style, staple and mixed paper set; a refused item caches false.
					try {
						dtDevModeManager.SetCcdSdkItem(IwItemID.DtDuplexPrintID, _copyDevMode, CDtCcdSdkIDConverter.ConvertAttributeValueToItemValue(DtAttribute.PrintStyle, i_outputOffsetCondition.PrintStyle));
						dtDevModeManager.SetCcdSdkItem(IwItemID.Staple, _copyDevMode, CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaple(i_outputOffsetCondition.Staple));
						// Mixed paper is written only when its item is listed. The other settings
						// are written unconditionally, and a refusal of any of them caches false.
						if (_availableItemList.ContainsKey(IwItemID.kMixedPaper_MixedPaper)) {
							dtDevModeManager.SetCcdSdkItem(IwItemID.kMixedPaper_MixedPaper, _copyDevMode, i_outputOffsetCondition.MixedPaper);
						}
						// The offset item is written last, so the driver judges it against the
						// print style, staple and mixed paper already set.
						dtDevModeManager.SetCcdSdkItem(IwItemID.OutputOffset, _copyDevMode, 1);
						available = true;
					} catch (CIwAPIException) {
						// Only CIwAPIException is turned into false. Any other exception skips the
						// Add and is logged and rethrown by the outer catch.
						available = false;
					}

					_outputOffsetList.Add(i_outputOffsetCondition, available);
				};

				m_dataAccessor.WriteAccess(action);
			} catch (Exception e) {
				CDtDefines.LOGGER.LogError(e.Message);
				throw;
			}finally {
			}
		}

		/// <summary>
		/// Caches whether page rotation is accepted after the condition's paper size and output
		/// method are set. If the rotate item is not listed, false is cached without touching
		/// _copyDevMode.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public void CacheOutputRotateAvailable(CDtOutputRotateCondition i_outputRotateCondition) {
			try {
				if (i_outputRotateCondition == null) {
					throw new ArgumentNullException("i_outputRotateCondition");
				}

				Action action = () => {
					bool available = false;
					if (_availableItemList.ContainsKey(IwItemID.ITEM_ID_OUTPUT_PAGE_ROTATE)) {
						// ジョブ設定をデフォルトに設定
						_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.OutputEnable, this._copyDevMode, 1);

						CDtDevModeManager dtDevModeManager = new CDtDevModeManager(this._ccdSdkWrapper, this._availableItemList);
						dtDevModeManager.SetPaperSize(i_outputRotateCondition.PaperSize, this._copyDevMode, _printerSettings.PrinterName);

						// The rotation is available when the driver takes it after the condition's
						// output method; a refused item caches false.
						try {
							// The output method is set before rotation, so the rotate item is
							// checked against it; a refusal of either one caches false.
							dtDevModeManager.SetCcdSdkItem(IwItemID.OutputMethod, this._copyDevMode, i_outputRotateCondition.OutputMethod);
							dtDevModeManager.SetCcdSdkItem(IwItemID.ITEM_ID_OUTPUT_PAGE_ROTATE, this._copyDevMode, 1);
							available = true;
						} catch (CIwAPIException) {
							available = false;
						}
					}
					_outputRotateList.Add(i_outputRotateCondition, available);
				};

				m_dataAccessor.WriteAccess(action);
			} catch (Exception e) {
				CDtDefines.LOGGER.LogError(e.Message);
				throw;
			}finally {
			}
		}

		/// <summary>
		/// デバイスcapabilityのキャッシュを全てクリアします。
		/// </summary>
		/// <remarks>
		///		2012.12.12 新規作成
		/// </remarks>
		public void ClearDeviceCapabilities() {
			// Resets every cache in this class in one write action, so later Cache calls and
			// queries start from the not-cached state.
			try {
				Action action = () => {
					this._availableItemList.Clear();
					this._outputPaperInfo.Clear();
					this._outputPaperInfoToSearch.Clear();
					// The inner lists are emptied before the dictionary is cleared, so any caller
					// still holding one of these list references sees it empty as well.
					foreach (List<UInt32> clear in this._bindingLocationAlternative.Values) {
						clear.Clear();
					}
					this._bindingLocationAlternative.Clear();
					this._bookletBindingLocationAlternative.Clear();
					foreach (List<UInt32> clear in this._staplePositionAlternative.Values) {
						clear.Clear();
					}
					this._staplePositionAlternative.Clear();
					this._foldingAlternative.Clear();
					this._foldingAlternativeForPaperSize.Clear();
					this._foldingString.Clear();
					foreach (List<UInt32> clear in this._foldPatternAlternative.Values) {
						clear.Clear();
					}
					this._foldPatternAlternative.Clear();
					this._foldingHolePunchConditionAlternative.Clear();
					this._foldingStaplePosConditionAlternative.Clear();
					this._zFoldMixedPaperConditionAlternative.Clear();
					foreach (List<UInt32> clear in this._holePunchAlternative.Values) {
						clear.Clear();
					}
					this._holePunchAlternative.Clear();
					this._holePunchString.Clear();
					this._colorModeAlternative.Clear();
					this._twoToneColorCombinationsAlternative.Clear();
					// Nullable caches go back to null, which the cache methods and queries treat
					// as not yet cached.
					this.m_isAvailableTrustPrint = null;
					// The extents are reset to the NOT_CACHED sentinel until
					// CacheMaxMinPaperWidthHeight runs again.
					this._maxPaperWidthHeight.Width = CDtDeviceCapabilities.NOT_CACHED;
					this._maxPaperWidthHeight.Height = CDtDeviceCapabilities.NOT_CACHED;
					this._minPaperWidthHeight.Width = CDtDeviceCapabilities.NOT_CACHED;
					this._minPaperWidthHeight.Height = CDtDeviceCapabilities.NOT_CACHED;
					this._holePunchNumber.Clear();
					this._printableArea.Clear();
					this._paperBinInfoList.Clear();
					this._indexTabPaperBinInfoList.Clear();
					this._indexTabTypeAlternative.Clear();
					this._inserterInfoList.Clear();
					this._inserterRestrictions = null;
					this._finishingRestrictMediaInfo = null;
					this._inserterPaperInfo.Clear();
					this.OutputPaperSizes.Clear();
					this.PhysicalPaperSizeList.Clear();
					this.IsAvailableCustomPaper = false;
					this.MixedPaperList.Clear();
					this._maxMultiBinder = null;
					this._minBookletMargin = null;
					this._maxSaddleFoldNumber = null;
					this._maxSaddleStechNumber = null;
					this._maxEcoStaple = null;
					this._outputMethodAlternative.Clear();
					this._outputBinAlternative.Clear();
					this._maxNumberOfCopiesForOffset = null;
					this.m_outputBinInfoList.Clear();
					this._outputOffsetList.Clear();
					this._outputRotateList.Clear();
					this._sheetInsertDeviceInfo = null;
					this.m_isAvailableInsertingDriver = null;
					this.m_isAvailableTwoToneColor = null;
					// uint.MaxValue is the reset value used for _outputDestinationSetting.
					this._outputDestinationSetting = uint.MaxValue;
					this.m_maximumCpoies = null;
					this.m_deviceSettingsList.Clear();
				};

				m_dataAccessor.WriteAccess(action);
			} finally {
			}
		}

		#endregion

		#region デバイスケーパビリティのキャッシュ値取得
		#region キャッシュ値取得公開メソッド
		#region IsAvailableDeviceCapability

		/// <summary>
		/// 公開用。指定されたデバイスケーパビリティが使用可能であるかの結果を返します。
		/// </summary>
		/// <param name="i_capability">デバイスケーパビリティ</param>
		/// <returns>true：使用可能、false：使用不可能</returns>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtDeviceStatusException"/>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public bool IsAvailableDeviceCapability(DtDeviceCapability i_capability) {
			// Delegates with i_useCcdSdk set to true, so TwoSidedPrint is decided from the SDK
			// item list when one is available.
			return IsAvailableDeviceCapability(i_capability, true);
		}

		/// <summary>
		/// 公開用。指定されたデバイスケーパビリティが使用可能であるかの結果を返します。
		/// </summary>
		/// <param name="i_capability">デバイスケーパビリティ</param>
		/// <param name="i_useCcdSdk">コンストラクタから3つのパラメータで呼び出されたか否か</param>
		/// <returns>true：使用可能、false：使用不可能</returns>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtDeviceStatusException"/>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public bool IsAvailableDeviceCapability(DtDeviceCapability i_capability, bool i_useCcdSdk) {
			bool result = false;
			try {
				// The start is logged here and the end in the finally block, so the returned value
				// is logged even when the read action throws.
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_capability);

				Action action = () => {
					// Color, two-tone, mixed paper, booklet center, subset staple and trust print
					// each have their own helper. TwoSidedPrint has its own rule, and every other
					// capability is checked by its mapped SDK item.
					switch (i_capability) {
						case DtDeviceCapability.AutoColorPrint:
						case DtDeviceCapability.ColorPrint:
							result = this.isAvailableColorMode(i_capability);
							break;
						case DtDeviceCapability.TwoTonePrint:
							result = this.isAvailableTwoToneColor();
							break;
						case DtDeviceCapability.MixedPaper:
							result = this.isAvailableMixedPaper();
							break;
						case DtDeviceCapability.ApproachBookletCenter:
							result = this.isAvailableApproachBookletCenter();
							break;
						case DtDeviceCapability.SubsetStaple:
							result = this.isAvailableSubsetStaple();
							break;
						case DtDeviceCapability.TrustPrint:
							result = this.isAvailableTrustPrint();
							break;
						case DtDeviceCapability.TwoSidedPrint:
							// With i_useCcdSdk, the result is true if the mapped item is listed.
							// If the item is missing, _printerSettings.CanDuplex is used only when
							// _ccdSdkWrapper is null; with a wrapper present, the result is false.
							if (i_useCcdSdk) {
								IwItemID iwItemID = CDtCcdSdkIDConverter.ConvertCapabilityIDToItemID(i_capability);
								if (_availableItemList.ContainsKey(iwItemID)) {
									result = true;
								} else {
									if (_ccdSdkWrapper == null) {
										result = _printerSettings.CanDuplex;
									}
								}
							} else {
								result = _printerSettings.CanDuplex;
							}
							break;
						default:
							// The capability is mapped to an SDK item ID and reported as available
							// only if that ID is in _availableItemList.
							IwItemID availableItem = CDtCcdSdkIDConverter.ConvertCapabilityIDToItemID(i_capability);
							if (_availableItemList.ContainsKey(availableItem)) {
								result = true;
							}
							break;
					}
				};

				// Queries go through ReadAccess, while every cache writer in this class goes
				// through WriteAccess.
				m_dataAccessor.ReadAccess(action);
			} finally {
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// 公開用。指定されたデバイスケーパビリティが使用可能であるかの結果を返します。
		/// </summary>
		/// <param name="i_capability">デバイスケーパビリティ</param>
		/// <param name="i_paperSize">用紙サイズ</param>
		/// <returns>true：使用可能、false：使用不可能</returns>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtDeviceStatusException"/>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public bool IsAvailableDeviceCapability(DtDeviceCapability i_capability, int i_paperSize) {
			// Delegates to the three-argument overload with the SDK enabled;
			// CacheMaxSaddleStechFoldNumber uses this overload to test paper sizes for
			// BookletPrint.
			return IsAvailableDeviceCapability(i_capability, i_paperSize, true);
		}

		#endregion
		#endregion
		#endregion
	}
}
