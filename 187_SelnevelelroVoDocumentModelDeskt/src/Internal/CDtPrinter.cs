/*
 * Tracks the selected printer's name, driver name and driver type, and keeps that selection on an
 * installed printer by falling back to the default printer and then the first installed one.
 * PreparePrinter(), SetPrinterName and DeviceSettingsChange each follow the same steps. They save
 * the current selection, compute a new one and read the installed printer list. They then raise
 * ChangedPrinterInfo through a notify helper, and only after that store the list in m_printerList.
 * If any step throws, the saved name, driver and type are written back and the exception is
 * rethrown. m_printerList is therefore the list from the last successful change, and Notify uses
 * it as its comparison baseline.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;


namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
    internal class CDtPrinter
    {
        #region Constants
        /// <summary>
        /// Used as the key for the performance log in RoundPrinter, in place of the method name
        /// used by the other performance entries.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrinter";
        #endregion

        #region Properties
        public virtual string PrinterName
        {
            get { return _printerName; }
        }
        public virtual string DriverName
        {
            get { return _driverName; }
        }
        public virtual DtDeviceDriverType DriverType
        {
            get { return _driverType; }
        }
        /// <summary>
        /// A public delegate field rather than an event, so any holder can replace or invoke it.
        /// Both notify helpers skip it when it is null. The handler runs synchronously inside the
        /// callers' try blocks, so an exception it throws makes the caller restore the previous
        /// selection and rethrow.
        /// </summary>
        public System.Action<CDtChangeEventArgs> ChangedPrinterInfo;
        /// <summary>
        /// Created lazily, so it is never null when read. Assigning null makes the next read create
        /// a fresh instance. PreparePrinter() uses its printer, driver and type as the starting
        /// selection to round, not the current fields.
        /// </summary>
        public CDtClosedPrinterInformation ClosedPrinterInformation
        {
            get
            {
                if (_closedPrinterInformation == null)
                {
                    _closedPrinterInformation = new CDtClosedPrinterInformation();
                }

                return _closedPrinterInformation;
            }
            set { _closedPrinterInformation = value; }
        }
        #endregion

        #region Fields
        /// <summary>
        /// These three fields are written directly through RoundPrinter's out parameters. An empty
        /// name means no printer is selected, and PreparePrinter(string) relies on that.
        /// </summary>
        string _printerName = string.Empty;
        string _driverName = string.Empty;
        DtDeviceDriverType _driverType = DtDeviceDriverType.None;
        CDtClosedPrinterInformation _closedPrinterInformation = null;
        /// <summary>
        /// Holds the printer list that was current at the last successful change. Notify compares
        /// each new list against it.
        /// </summary>
        protected ReadOnlyCollection<string> m_printerList;
        #endregion
        
        #region Initialize
        public CDtPrinter()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodFullName(), null);

                // Starts as an empty list, so the first comparison in Notify has a baseline. Any
                // non-empty installed list then counts as changed.
                m_printerList = (ReadOnlyCollection<string>)((new System.Collections.Generic.List<string>()).AsReadOnly());
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodFullName());
            }
        }
        #endregion

        #region Public Visual Print
        public virtual DtPrinterConfirmResult ConfirmPrinter(string i_printerName)
        {
            // The argument is only logged. Result stays OK whatever name is passed, and no fields
            // change.
            DtPrinterConfirmResult result = DtPrinterConfirmResult.OK;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodFullName(), "Argument1 = {0}", i_printerName);

                // 何もしない
                result = DtPrinterConfirmResult.OK;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodFullName(), null);
            }

            return result;
        }
        /// <summary>
        /// Returns Error when no printer is installed and OK otherwise, but the rounding and the
        /// notification run in both cases. With no printers, the selection becomes empty and the
        /// event reports an empty name.
        /// </summary>
        public virtual DtPrinterConfirmResult PreparePrinter()
        {
            DtPrinterConfirmResult result = DtPrinterConfirmResult.OK;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodFullName(), null);
                CDtDefines.LOGGER.LogPerformanceStart(CIwLogger.GetMethodFullName());

                // Computed before rounding and does not gate the steps after it.
                result = getPrinterState();

                // These copies must be taken before RoundPrinter runs, because its out parameters
                // overwrite the fields as soon as it starts.
                string currPrinterName = string.Copy(PrinterName);
                string currDriverName = string.Copy(DriverName);
                DtDeviceDriverType currDriverType = DriverType;

                try
                {
                    // Rounds from ClosedPrinterInformation rather than the current selection. The
                    // fields are first cleared to empty and None by RoundPrinter's opening
                    // assignments, then set to the rounded values. canSelectPrint() below reads
                    // PrinterName, so it sees the new name.
                    bool isRound = RoundPrinter(ClosedPrinterInformation.PrinterName, 
                                                ClosedPrinterInformation.DriverName,
                                                ClosedPrinterInformation.DriverType, 
                                                out _printerName,
                                                out _driverName, 
                                                out _driverType);

                    // プリンタ一覧更新
                    ReadOnlyCollection<string> printerList = CDtDeviceUtility.GetInstalledPrinters();

                    // 通知
                    NotifyPreparePrinter(currPrinterName,
                                         _printerName,
                                         m_printerList,
                                         printerList,
                                         (DtDeviceDriverType.CcdFax == _driverType),
                                         false,
                                         canSelectPrint());

                    // Stored only after the handler returns. If notification throws, the old list
                    // stays as the baseline along with the restored selection.
                    m_printerList = printerList;
                }
                catch (System.Exception)
                {
                    // Restores all three fields together, so a failure in rounding, listing or the
                    // handler never leaves a half-changed selection. Plain throw keeps the
                    // original stack trace.
                    _printerName = string.Copy(currPrinterName);
                    _driverName = string.Copy(currDriverName);
                    _driverType = currDriverType;
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(CIwLogger.GetMethodFullName());
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodFullName(), "Return = {0}", result);
            }

            return result;
        }
        /// <summary>
        /// Chooses the requested printer if it is installed, else the default printer if installed,
        /// else the first entry of the installed list. If no printer is installed, the choice stays
        /// empty. SetPrinterName is called only when the current name is empty or differs ignoring
        /// case. Example: current "Office", requested "office" and installed gives "office", which
        /// compares equal, so nothing changes and no event is raised.
        /// </summary>
        public virtual void PreparePrinter(string i_printerName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodFullName(), "Argument1 = {0}", i_printerName);

                string roundPrinterName = string.Empty;

                // インストールプリンタ数取得
                ReadOnlyCollection<string> printerList = CDtDeviceUtility.GetInstalledPrinters();

                // プリンタが1つ以上インストールされている場合
                if (0 < printerList.Count)
                {
                    // 指定プリンタがインストール済みチェック
                    if (CDtDeviceUtility.SearchInstalledPrinter(i_printerName))
                    {
                        roundPrinterName = string.Copy(i_printerName);
                    }
                    else
                    {
                        // デフォルトプリンタがインストール済みチェック
                        string defaultPrinterName = CDtDeviceUtility.GetDefaultPrinterName();
                        if (CDtDeviceUtility.SearchInstalledPrinter(defaultPrinterName))
                        {
                            roundPrinterName = defaultPrinterName;
                        }
                        else
                        {
                            roundPrinterName = printerList.First();
                        }
                    }
                }

                // With an empty current name the call is made even when the choice is also empty.
                // It then sets an empty name and looks up driver data for it.
                if (string.IsNullOrEmpty(PrinterName))
                {
                    SetPrinterName(roundPrinterName);
                }
                else
                {
                    // If no printer is installed and the current name is "X", then "X" differs
                    // from the empty choice, and the selection is cleared to empty.
                    if (false == string.Equals(PrinterName, roundPrinterName, StringComparison.OrdinalIgnoreCase))
                    {
                        SetPrinterName(roundPrinterName);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodFullName(), null);
            }
        }
        /// <summary>
        /// Does not check that the name is installed. It takes the name as given, looks up its
        /// driver name and type, and notifies with the device-settings flag false and variable
        /// printing false.
        /// </summary>
        public virtual void SetPrinterName(string i_printerName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodFullName(), "Argument1 = {0}", i_printerName);

                string currPrinterName = string.Copy(PrinterName);
                string currDriverName = string.Copy(DriverName);
                DtDeviceDriverType currDriverType = DriverType;

                try
                {
                    // A null name makes string.Copy throw ArgumentNullException. The catch below
                    // turns that into a restore and rethrow.
                    _printerName = string.Copy(i_printerName);
                    _driverName = CDtDeviceUtility.GetDriverName(i_printerName);
                    _driverType = CDtDeviceUtility.GetDriverType(i_printerName);

                    // プリンタ一覧更新
                    ReadOnlyCollection<string> printerList = CDtDeviceUtility.GetInstalledPrinters();

                    // 通知
                    Notify(currPrinterName,
                           _printerName,
                           m_printerList,
                           printerList,
                           false,
                           (DtDeviceDriverType.CcdFax == _driverType),
                           false,
                           canSelectPrint());

                    // Reached only after Notify returns, so the baseline list moves forward only
                    // on success.
                    m_printerList = printerList;
                }
                catch (System.Exception)
                {
                    _printerName = string.Copy(currPrinterName);
                    _driverName = string.Copy(currDriverName);
                    _driverType = currDriverType;
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodFullName(), null);
            }
        }
        public virtual DtPrinterConfirmResult ConfirmDeviceSettingsChange()
        {
            // Uses the same test as PreparePrinter(): OK when at least one printer is installed,
            // Error otherwise. It changes no state.
            DtPrinterConfirmResult result = DtPrinterConfirmResult.OK;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodFullName(), null);

                result = getPrinterState();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodFullName(), "Return = {0}", result);
            }

            return result;
        }
        /// <summary>
        /// Rounds the current selection again. Example: selection "P1" with driver "D1", whose
        /// driver is now "D2". The printer-and-driver pair is not found, "P1" alone is found, so
        /// the driver name and type are refreshed from "P1". Passing true as the device-settings
        /// flag makes Notify raise the event even when the name and list are unchanged.
        /// </summary>
        public virtual void DeviceSettingsChange()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodFullName(), null);

                string currPrinterName = string.Copy(PrinterName);
                string currDriverName = string.Copy(DriverName);
                DtDeviceDriverType currDriverType = DriverType;

                try
                {
                    // The arguments are read from the fields before the call. RoundPrinter
                    // clearing its out parameters, which are those same fields, therefore does not
                    // affect the input values it compares.
                    bool isRound = RoundPrinter(PrinterName, DriverName, DriverType, out _printerName, out _driverName, out _driverType);

                    // プリンタ一覧更新
                    ReadOnlyCollection<string> printerList = CDtDeviceUtility.GetInstalledPrinters();

                    // 通知
                    Notify(currPrinterName,
                           _printerName,
                           m_printerList,
                           printerList,
                           true,
                           (DtDeviceDriverType.CcdFax == _driverType),
                           false,
                           canSelectPrint());

                    m_printerList = printerList;
                }
                catch (System.Exception)
                {
                    _printerName = string.Copy(currPrinterName);
                    _driverName = string.Copy(currDriverName);
                    _driverType = currDriverType;
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodFullName(), null);
            }
        }
        #endregion

        #region Public Method
        public virtual void AddFirstCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate)
        {
            // Built with nameof rather than GetMethodFullName, but it produces the same
            // class-and-method label for the log.
            string methodFullName = $"{CIwLogger.GetCurrentClassName()}.{CIwLogger.GetMethodName(nameof(AddFirstCapabilityCacheCheckJob))}";

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodFullName, "Argument1 = {0}", i_notifyCompletionDelegate);

                // Reports success synchronously, before this method returns. A null delegate is
                // ignored.
                i_notifyCompletionDelegate?.Invoke(true);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodFullName);
            }
        }

        public virtual void AddCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate)
        {
            string methodFullName = $"{CIwLogger.GetCurrentClassName()}.{CIwLogger.GetMethodName(nameof(AddCapabilityCacheCheckJob))}";

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodFullName, "Argument1 = {0}", i_notifyCompletionDelegate);

                // Behaves the same as AddFirstCapabilityCacheCheckJob: immediate success, and a
                // null delegate is skipped.
                i_notifyCompletionDelegate?.Invoke(true);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodFullName);
            }
        }

        /// <summary>
        /// プリンターリソースの解放
        /// </summary>
        public virtual void ReleasePrinterResource()
        {
            // Does nothing here. Being virtual, a derived class can supply the release.
            return;
        }
        #endregion

        #region Protected Method
        /// <summary>
        /// プリンタ情報の丸め
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_driverName">ドライバ名</param>
        /// <param name="i_driverType">ドライバ種類</param>
        /// <param name="o_roundPrinterName">丸めたプリンタ名</param>
        /// <param name="o_roundDriverName">丸めたドライバ名</param>
        /// <param name="o_roundDriverType">丸めたドライバ種類</param>
        /// <returns>プリンタ情報が丸め処理を実行したか</returns>
        protected bool RoundPrinter(string i_printerName, string i_driverName, DtDeviceDriverType i_driverType, 
                                    out string o_roundPrinterName, out string o_roundDriverName, out DtDeviceDriverType o_roundDriverType)
        {
            // With printers installed, the rules apply in this order. A name and driver pair that
            // is installed is kept and returns false. An installed name with a missing or
            // non-matching driver has its driver refreshed and returns true. Otherwise the default
            // printer is used if installed, and after that the first printer, both returning true.
            // If the first printer's name is empty too, the inputs are echoed back and false is
            // returned.
            bool isRoundPrinter = false;
            o_roundPrinterName = string.Empty;
            o_roundDriverName = string.Empty;
            o_roundDriverType = DtDeviceDriverType.None;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodFullName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, i_driverName, i_driverType);
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME);

                // The installed list is fetched again here, separately from the caller's own
                // fetch.
                if (0 < CDtDeviceUtility.GetInstalledPrinters().Count)
                {
                    if (false == string.IsNullOrEmpty(i_printerName))
                    {
                        if (false == string.IsNullOrEmpty(i_driverName))
                        {
                            if (CDtDeviceUtility.SearchInstalledPrinter(i_printerName, i_driverName))
                            {
                                o_roundPrinterName = string.Copy(i_printerName);
                                o_roundDriverName = string.Copy(i_driverName);
                                o_roundDriverType = i_driverType;
                                isRoundPrinter = false;
                            }
                            else
                            {
                                if (CDtDeviceUtility.SearchInstalledPrinter(i_printerName))
                                {
                                    o_roundPrinterName = string.Copy(i_printerName);
                                    o_roundDriverName = CDtDeviceUtility.GetDriverName(i_printerName);
                                    o_roundDriverType = CDtDeviceUtility.GetDriverType(i_printerName);
                                    isRoundPrinter = true;
                                }
                            }
                        }
                        else
                        {
                            if (CDtDeviceUtility.SearchInstalledPrinter(i_printerName))
                            {
                                o_roundPrinterName = string.Copy(i_printerName);
                                o_roundDriverName = CDtDeviceUtility.GetDriverName(i_printerName);
                                o_roundDriverType = CDtDeviceUtility.GetDriverType(i_printerName);
                                isRoundPrinter = true;
                            }
                        }
                    }

                    // Reached with an empty result when the input name was empty or is not
                    // installed.
                    if (string.IsNullOrEmpty(o_roundPrinterName))
                    {
                        string defaultPrinterName = CDtDeviceUtility.GetDefaultPrinterName();
                        if (CDtDeviceUtility.SearchInstalledPrinter(defaultPrinterName))
                        {
                            o_roundPrinterName = string.Copy(defaultPrinterName);
                            o_roundDriverName = CDtDeviceUtility.GetDriverName(defaultPrinterName);
                            o_roundDriverType = CDtDeviceUtility.GetDriverType(defaultPrinterName);
                            isRoundPrinter = true;
                        }

                        // Falls back to the first printer when the default one is not installed.
                        if (string.IsNullOrEmpty(o_roundPrinterName))
                        {
                            string firstPrinterName = CDtDeviceUtility.GetFirstPrinterName();
                            o_roundPrinterName = string.Copy(firstPrinterName);
                            o_roundDriverName = CDtDeviceUtility.GetDriverName(firstPrinterName);
                            o_roundDriverType = CDtDeviceUtility.GetDriverType(firstPrinterName);
                            isRoundPrinter = true;
                        }
                    }

                    // Only reachable when the first-printer lookup gave an empty name. The inputs
                    // are then returned unchanged, and false means no rounding took place.
                    if (string.IsNullOrEmpty(o_roundPrinterName))
                    {
                        o_roundPrinterName = string.Copy(i_printerName);
                        o_roundDriverName = string.Copy(i_driverName);
                        o_roundDriverType = i_driverType;
                        isRoundPrinter = false;
                    }
                }
                else
                {
                    // 一つも印刷可能なプリンタがインストールされていない場合、空の値を返す
                    o_roundPrinterName = string.Empty;
                    o_roundDriverName = string.Empty;
                    o_roundDriverType = DtDeviceDriverType.None;
                    // True here marks that the selection was reduced to empty, even though no
                    // printer was chosen.
                    isRoundPrinter = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME);
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodFullName(), "Return = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3}", isRoundPrinter, o_roundPrinterName, o_roundDriverName, o_roundDriverType);
            }

            return isRoundPrinter;
        }
        protected void NotifyPreparePrinter(string i_sourcePrinterName,
                                            string i_destPrinterName,
                                            ReadOnlyCollection<string> i_sourcePrinters,
                                            ReadOnlyCollection<string> i_destPrinters,
                                            bool i_isFax,
                                            bool i_canVariablePrint,
                                            bool i_canSelectPrint)
        {
            // Raises the event whenever a handler exists, without comparing anything. The source
            // name and source list are only logged. IsDeviceSettingsChange is left at the default
            // value of the args type.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodFullName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}",
                                                                                  i_sourcePrinterName, i_destPrinterName, i_sourcePrinters, i_destPrinters, i_isFax, i_canVariablePrint, i_canSelectPrint);

                if (null != ChangedPrinterInfo)
                {
                    CDtChangeIwbEventArgs eventArgs = new CDtChangeIwbEventArgs();

                    // プリンタ一覧を通知する
                    // 一覧が変わっていなくても選択されているプリンタが変更される場合あり
                    eventArgs.Printers = i_destPrinters;

                    // プリンタ名を通知する
                    eventArgs.PrinterName = string.Copy(i_destPrinterName);
                    // Set even when the destination name equals the source, so handlers treat
                    // every prepare as a printer change.
                    eventArgs.IsChangedPrinter = true;

                    // この関数は必ずイベントを通知する
                    eventArgs.IsFax = i_isFax;
                    eventArgs.CanVariablePrint = i_canVariablePrint;
                    eventArgs.CanSelectPrint = i_canSelectPrint;
                    // Runs synchronously. An exception from the handler propagates to
                    // PreparePrinter(), which restores the selection.
                    ChangedPrinterInfo(eventArgs);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodFullName());
            }
        }
        protected void Notify(string i_sourcePrinterName,
                              string i_destPrinterName,
                              ReadOnlyCollection<string> i_sourcePrinters,
                              ReadOnlyCollection<string> i_destPrinters,
                              bool i_isDeviceSettingsChange,
                              bool? i_isFax,
                              bool? i_canVariablePrint,
                              bool? i_canSelectPrint)
        {
            // Fills the args with only the parts that changed and raises the event only if
            // something was filled in. Example: baseline [A,B], new list [A,B,C], name A to A.
            // Printers is set, the name is not, and the event still fires.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodFullName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}",
                                                                                  i_sourcePrinterName, i_destPrinterName, i_sourcePrinters, i_destPrinters, i_isFax, i_canVariablePrint, i_canSelectPrint);

                if (null != ChangedPrinterInfo)
                {
                    CDtChangeIwbEventArgs eventArgs = new CDtChangeIwbEventArgs();

                    // プリンタ一覧が変わったら通知する
                    // 一覧が変わっていなくても選択されているプリンタが変更される場合あり
                    if (false == i_sourcePrinters.SequenceEqual(i_destPrinters))
                    {
                        eventArgs.Printers = i_destPrinters;
                    }

                    // プリンタ名が変わったら通知する
                    if (false == i_sourcePrinterName.Equals(i_destPrinterName))
                    {
                        eventArgs.IsChangedPrinter = true;
                        eventArgs.PrinterName = string.Copy(i_destPrinterName);
                    }

                    // デバイス設定変更は、true以外なら通知しない
                    if (i_isDeviceSettingsChange)
                    {
                        eventArgs.IsDeviceSettingsChange = i_isDeviceSettingsChange;
                    }

                    // 低機能印刷フラグは、nullなら通知しない
                    if (i_isFax.HasValue)
                    {
                        eventArgs.IsFax = i_isFax;
                    }
                    
                    // バリアブル印刷可能状態は、nullなら通知しない
                    if (i_canVariablePrint.HasValue)
                    {
                        eventArgs.CanVariablePrint = i_canVariablePrint;
                    }
                    
                    // パンフレット印刷状態は、nullなら通知しない
                    if (i_canSelectPrint.HasValue)
                    {
                        eventArgs.CanSelectPrint = i_canSelectPrint;
                    }

                    // Every caller passes non-null values for the fax and select-print flags. Once
                    // those are set on the args, this last clause lets the event through even when
                    // the name, list and device flag are unchanged. A CanVariablePrint value on
                    // its own is not part of this check.
                    if ((null != eventArgs.Printers) ||
                        (null != eventArgs.PrinterName) ||
                        (true == eventArgs.IsDeviceSettingsChange) ||
                        ((true == eventArgs.IsFax.HasValue) || (true == eventArgs.CanSelectPrint.HasValue)))
                    {
                        ChangedPrinterInfo(eventArgs);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodFullName());
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// プリンター状態の取得
        /// </summary>
        /// <returns>プリンター状態</returns>
        private DtPrinterConfirmResult getPrinterState()
        {
            // Depends only on whether the installed printer list is empty. The selected printer is
            // not consulted.
            DtPrinterConfirmResult result = DtPrinterConfirmResult.OK;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CIwLogger.GetMethodFullName(), null);

                // インストールされている印刷可能なプリンタ数で、プリンタ状態を判定
                if (0 < CDtDeviceUtility.GetInstalledPrinters().Count)
                {
                    result = DtPrinterConfirmResult.OK;
                }
                else
                {
                    result = DtPrinterConfirmResult.Error;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CIwLogger.GetMethodFullName(), "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// パンフレット印刷可否状態の取得
        /// </summary>
        /// <returns>true:パンフレット印刷可能、false:パンフレット印刷不可</returns>
        private bool canSelectPrint()
        {
            // プリンタドライバが小冊子印刷設定でないかを返す
            return !CDtDeviceUtility.IsBookletSetting(PrinterName);
        }
        #endregion
    }
}
