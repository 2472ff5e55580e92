/*
 * Handles printer operations for a binder document. The three printer properties and the
 * binder-side changes in this class go through the CDtBinderAccessor passed at construction, while
 * rounding, notification and the cached printer list come from the CDtPrinter base. The Confirm
 * methods only compute a DtPrinterConfirmResult from names and driver types. PreparePrinter,
 * SetPrinterName and DeviceSettingsChange actually write a printer to the binder and then check
 * the accessor's IsFailedSetCurrentDeviceName flag: PreparePrinter retries with substitute
 * printers, while the other two restore the previous name and throw. After a write, listeners are
 * notified with the old and new printer lists, and the new list then replaces m_printerList.
 */
using System;
using System.Collections.ObjectModel;

using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
    /// <summary>
    /// バインダー側プリンタクラス
    /// </summary>
    internal class CDtBinderPrinter : CDtPrinter
    {
        //----------------------------------------------------
        /// <summary>現在のクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtBinderPrinter";

        //----------------------------------------------------
        #region プライベート変数

        /// <summary>バインダー側情報アクセッサ</summary>
        private CDtBinderAccessor m_binderAccessor;

        #endregion

        //----------------------------------------------------
        #region プロパティ

        /// <summary>
        /// プリンタの表示名
        /// </summary>
        public override string PrinterName
        {
            // Each read asks the accessor anew and nothing is cached here, so the value follows
            // the binder as soon as its printer changes.
            get { return m_binderAccessor.GetPrinterName(); }
        }

        /// <summary>
        /// ドライバー識別子
        /// </summary>
        public override String DriverName
        {
            get { return m_binderAccessor.GetDriverName(); }
        }

        /// <summary>
        /// デバイスドライバ種別
        /// </summary>
        public override DtDeviceDriverType DriverType
        {
            get { return m_binderAccessor.GetDriverType(); }
        }

        #endregion

        //----------------------------------------------------
        #region コンストラクタ
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtBinderPrinter()
        {
            // Only logs and leaves m_binderAccessor null; being private, it cannot be used to
            // build instances from other classes.
            CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + '.' + nameof(CDtBinderPrinter));

            CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + '.' + nameof(CDtBinderPrinter));
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderAccessor">バインダー側情報アクセッサ</param>
        public CDtBinderPrinter(CDtBinderAccessor i_binderAccessor)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + '.' + nameof(CDtBinderPrinter),
                    "Argument1 = {0}", "CDtBinderAccessor");

                // Rejecting null here is what lets every other member dereference m_binderAccessor
                // without a check.
                if (i_binderAccessor == null)
                {
                    throw new ArgumentNullException("i_binderAccessor");
                }
                m_binderAccessor = i_binderAccessor;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + '.' + nameof(CDtBinderPrinter));
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderAccessor">バインダー側情報アクセッサ</param>
        /// <param name="i_printer">プリンタ</param>
        public CDtBinderPrinter(CDtBinderAccessor i_binderAccessor, CDtPrinter i_printer)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + '.' + nameof(CDtBinderPrinter),
                    "Argument1 = {0}", "CDtBinderAccessor", "CDtPrinter");

                if (i_binderAccessor == null)
                {
                    throw new ArgumentNullException("i_binderAccessor");
                }
                if (i_printer == null)
                {
                    throw new ArgumentNullException("i_printer");
                }
                m_binderAccessor = i_binderAccessor;
                // Only the changed-printer information is carried over from the other printer.
                // Name, driver and type are not copied, because they are read live from the new
                // accessor.
                ChangedPrinterInfo = i_printer.ChangedPrinterInfo;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + '.' + nameof(CDtBinderPrinter));
            }
        }
        #endregion

        //----------------------------------------------------
        #region パブリック関数

        /// <summary>
        /// プリンタ関連操作前チェック処理
        /// </summary>
        /// <param name="i_printerName">選択プリンタ名</param>
        /// <returns>DtPrinterConfirmResult クラス</returns>
        public override DtPrinterConfirmResult ConfirmPrinter(string i_printerName)
        {
            // Starts at zero, so the OR below yields exactly the driver-type grading. No name
            // comparison or DevMode check is made here, unlike confirmPrinter.
            DtPrinterConfirmResult confirmResult = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + '.' +
                    nameof(ConfirmPrinter), "Argument1 = {0}", i_printerName);

                confirmResult |= getChangeDriverTypeResult(i_printerName);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + '.' + nameof(ConfirmPrinter),
                    "Return = {0}", confirmResult);
            }

            return confirmResult;
        }
        
        /// <summary>
        /// プリンタ情報解決
        /// </summary>
        /// <returns>DtPrinterConfirmResult クラス</returns>
        public override DtPrinterConfirmResult PreparePrinter()
        {
            DtPrinterConfirmResult confirmResult = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + '.' + nameof(PreparePrinter));
                CDtDefines.LOGGER.LogPerformanceStart(
                    LOG_CLASS_NAME + '.' + nameof(PreparePrinter));

                //プリンタ情報解決処理前のプリンタ
                string beforeName = string.Copy(PrinterName);

                // These seeds matter on failure. If an exception is thrown before RoundPrinter
                // assigns its outputs, the retry loop in the general catch starts from whatever
                // values are held here at that moment.
                string selectPrinterName = string.Empty;
                string selectDriverName = string.Empty;
                DtDeviceDriverType selectDriverType = 0;

                try
                {
                    // A new document with no printer name yet takes the printer kept from the last
                    // closed document. Otherwise the accessor first fills in its stored printer
                    // data, and the properties are read back only after that.
                    if (m_binderAccessor.IsNewDocument() &&
                        string.IsNullOrEmpty(beforeName))
                    {
                        //新規文書が要因
                        selectPrinterName = ClosedPrinterInformation.PrinterName;
                        selectDriverName = ClosedPrinterInformation.DriverName;
                        selectDriverType = ClosedPrinterInformation.DriverType;
                    }
                    else
                    {
                        //設定の世代から補完
                        m_binderAccessor.ComplementPrinterRelatedInformation();

                        selectPrinterName = PrinterName;
                        selectDriverName = DriverName;
                        selectDriverType = DriverType;
                    }

                    // RoundPrinter overwrites the selection through its out arguments. Its bool
                    // result, together with beforeName, decides below whether the selected name is
                    // written to the binder or only its DevMode is checked.
                    bool isRounded = RoundPrinter(
                        selectPrinterName,
                        selectDriverName,
                        selectDriverType,
                        out selectPrinterName,
                        out selectDriverName,
                        out selectDriverType);

                    // The result is taken here, before any retry. A substitute printer chosen by
                    // the loops below is therefore not reflected in the returned value.
                    confirmResult = confirmPrinter(beforeName, selectPrinterName);

                    // If there was a previous name and isRounded is false, the binder keeps its
                    // current printer, and a DevMode the accessor reports as invalid for the
                    // selection is deleted. In every other case (no previous name, or isRounded
                    // true) the selection is written.
                    if (!string.IsNullOrEmpty(beforeName) && !isRounded)
                    {
                        //プリンタの表示名が選択プリンタと異なる場合
                        if (!m_binderAccessor.IsValidDevMode(selectPrinterName))
                        {
                            //DevModeがレジストリから読み取れない場合はレジストリから削除する
                            m_binderAccessor.DeleteDevMode();
                        }
                    }
                    else
                    {
                        m_binderAccessor.SetPrinterName(selectPrinterName);
                    }

                    // This is checked after either branch. The do-while marks the failing name
                    // invalid, asks for a replacement and writes it, stopping once a write
                    // succeeds or no name is left. Example: if P1 fails and rounding then yields
                    // P2, which succeeds, the binder ends on P2.
                    if (m_binderAccessor.IsFailedSetCurrentDeviceName())
                    {
                        //設定失敗時は成功するまでリトライ
                        do
                        {
                            changeInvalidPrinterToValidPrinter(
                                selectPrinterName,
                                out selectPrinterName,
                                out selectDriverName,
                                out selectDriverType);
                            m_binderAccessor.SetPrinterName(selectPrinterName);
                        }
                        while (!string.IsNullOrEmpty(selectPrinterName) &&
                            m_binderAccessor.IsFailedSetCurrentDeviceName());
                    }
                }
                catch (CDtInvalidPrinterException ex)
                {
                    // Invalid-printer errors are logged and propagated with no retry, unlike any
                    // other exception.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                    when (ex.GetType() != typeof(OutOfMemoryException))
                {
                    //設定失敗時は成功するまでリトライ
                    do
                    {
                        // Any exception other than OutOfMemoryException starts this loop from the
                        // name selected when the failure happened, so that name is the first one
                        // marked invalid.
                        changeInvalidPrinterToValidPrinter(
                            selectPrinterName,
                            out selectPrinterName,
                            out selectDriverName,
                            out selectDriverType);

                        try
                        {
                            m_binderAccessor.SetPrinterName(selectPrinterName);
                        }
                        catch (Exception ex2)
                            when (ex2.GetType() != typeof(OutOfMemoryException))
                        {
                            // Unless the name is empty, continue in a do-while(true) re-enters the
                            // loop. A SetPrinterName that throws is therefore treated like a failed
                            // set, and that name is marked invalid on the next pass.
                            if (string.IsNullOrEmpty(selectPrinterName))
                            {
                                break;
                            }
                            continue;
                        }

                        // The loop ends once a write succeeds, or once rounding yields an empty
                        // name. In the empty case SetPrinterName has already been called with that
                        // empty name.
                        if (string.IsNullOrEmpty(selectPrinterName) ||
                            !m_binderAccessor.IsFailedSetCurrentDeviceName())
                        {
                            break;
                        }
                    }
                    while (true);
                }

                //最新のプリンタ一覧
                ReadOnlyCollection<string> installedPrinterList =
                    CDtDeviceUtility.GetInstalledPrinters();

                // Reached after success and after an exhausted retry alike. Listeners get the
                // previous name, the final selection, the cached and the fresh printer lists,
                // whether the final driver type is CcdFax, and two capability flags from the
                // accessor.
                NotifyPreparePrinter(
                    beforeName,
                    selectPrinterName,
                    m_printerList,
                    installedPrinterList,
                    DtDeviceDriverType.CcdFax.Equals(selectDriverType),
                    m_binderAccessor.CanVariablePrint(),
                    m_binderAccessor.CanSetOutputPageRange(DtOutputMode.Visibility));

                // The cache is replaced only after notification, so NotifyPreparePrinter still
                // receives the old list.
                m_printerList = installedPrinterList;
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(
                    LOG_CLASS_NAME + '.' + nameof(PreparePrinter));
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + '.' + nameof(PreparePrinter),
                    "Return = {0}", confirmResult);
            }

            return confirmResult;
        }
        
        /// <summary>
        /// プリンタ情報解決
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public override void PreparePrinter(string i_printerName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + '.' +
                    nameof(PreparePrinter), "Argument1 = {0}", i_printerName);

                // Base handling runs first. If the requested name then matches the current printer
                // ignoring case and the accessor says its information must be restored, the name
                // is rewritten through SetPrinterName, which also notifies and recovers on
                // failure.
                base.PreparePrinter(i_printerName);

                if (String.Equals(i_printerName, PrinterName, StringComparison.OrdinalIgnoreCase) &&
                    m_binderAccessor.IsNeedRestorePrinterInfo())
                {
                    // バインダーの情報設定
                    SetPrinterName(PrinterName);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + '.' +
                    nameof(PreparePrinter));
            }
        }

        /// <summary>
        /// プリンタ名設定
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public override void SetPrinterName(string i_printerName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + '.' +
                    nameof(SetPrinterName), "Argument1 = {0}", i_printerName);

                //プリンタ情報解決処理前のプリンタ
                String beforeName = string.Copy(PrinterName);

                try
                {
                    m_binderAccessor.SetPrinterName(i_printerName);

                    // A failed set does not throw by itself. The flag is turned into a
                    // CDtDeviceException (code 3), which the general catch below handles like any
                    // other failure.
                    if (m_binderAccessor.IsFailedSetCurrentDeviceName())
                    {
                        throw new CDtDeviceException(
                            "プリンタの設定に失敗 printerName = " + i_printerName,
                            "DDM",
                            3);
                    }

                    //最新のプリンタ一覧
                    ReadOnlyCollection<string> installedPrinterList =
                        CDtDeviceUtility.GetInstalledPrinters();

                    // The fifth argument is false here and true in DeviceSettingsChange. The fax
                    // flag comes from the accessor rather than from a driver type.
                    Notify(
                      beforeName,
                      i_printerName,
                      m_printerList,
                      installedPrinterList,
                      false,
                      m_binderAccessor.IsFax(),
                      m_binderAccessor.CanVariablePrint(),
                      m_binderAccessor.CanSetOutputPageRange(DtOutputMode.Visibility));

                    m_printerList = installedPrinterList;
                }
                catch (CDtInvalidPrinterException ex)
                {
                    // Invalid-printer errors bypass the restore of beforeName below.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    //エラー処理
                    CDtDefines.LOGGER.LogErrorException(ex);
                    // Recovery writes beforeName back. If that write reports failure, a
                    // CDtRestoreImpossibleException (999) replaces the original error. If the
                    // write throws, that exception is wrapped instead. The original exception is
                    // rethrown unchanged only when the restore works.
                    CDtRestoreImpossibleException rmrEx = null;
                    try
                    {
                        //リカバリー
                        m_binderAccessor.SetPrinterName(beforeName);
                        if (m_binderAccessor.IsFailedSetCurrentDeviceName())
                        {
                            rmrEx = new CDtRestoreImpossibleException(
                            "プリンタ設定に失敗し、リカバリーにも失敗しました.",
                            "DDM",
                            999);
                        }
                    }
                    catch (Exception ex2)
                    {
                        //2重エラー処理
                        throw new CDtRestoreImpossibleException(
                            "プリンタ設定に失敗し、リカバリーにも失敗しました.",
                              ex2,
                              "DDM",
                              999);
                    }

                    if (rmrEx != null)
                    {
                        throw rmrEx;
                    }

                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + '.' +
                    nameof(SetPrinterName));
            }
        }

        /// <summary>
        /// 構成情報変更通知確認
        /// </summary>
        /// <returns>
        /// DtPrinterConfirmResult クラス
        /// </returns>
        public override DtPrinterConfirmResult ConfirmDeviceSettingsChange()
        {
            DtPrinterConfirmResult confirmResult = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + '.' + nameof(ConfirmDeviceSettingsChange));

                // With no installed printers the answer is PrinterQueueNone, and no other check
                // runs.
                if (CDtDeviceUtility.GetInstalledPrinters().Count > 0)
                {
                    String changePrinterName = string.Empty;
                    // If the current name and driver are both still installed, the result stays 0.
                    // Otherwise a candidate is chosen: the current name when only its driver
                    // differs, else the default printer if it is installed, else the first
                    // installed printer. The candidate is then graded by
                    // getChangeDriverTypeResult, and nothing is written to the binder here.
                    if (!CDtDeviceUtility.SearchInstalledPrinter(PrinterName, DriverName))
                    {
                        //プリンタが存在しないか
                        if (!CDtDeviceUtility.SearchInstalledPrinter(PrinterName))
                        {
                            string defaultPrinterName =
                                CDtDeviceUtility.GetDefaultPrinterName();

                            if (CDtDeviceUtility.SearchInstalledPrinter(
                                defaultPrinterName))
                            {
                                //デフォルトプリンタが存在したら、そのプリンタに設定する
                                changePrinterName = string.Copy(defaultPrinterName);
                            }
                            else
                            {
                                //デフォルトプリンタが存在しなければ先頭のプリンタに設定する
                                changePrinterName = string.Copy(
                                    CDtDeviceUtility.GetFirstPrinterName());
                            }
                        }
                        else
                        {
                            //ドライバ種別が異なる場合は設定されているプリンタを使用
                            changePrinterName = string.Copy(PrinterName);
                        }

                        //プリンタチェック
                        confirmResult |= getChangeDriverTypeResult(changePrinterName);
                    }
                    else
                    {
                        confirmResult = 0;
                    }
                }
                else
                {
                    //プリンタキューなし
                    confirmResult = DtPrinterConfirmResult.PrinterQueueNone;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + '.' +
                    nameof(ConfirmDeviceSettingsChange));
            }

            return confirmResult;
        }

        /// <summary>
        /// 構成情報変更通知時のプリンタ情報解決
        /// </summary>
        public override void DeviceSettingsChange()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + '.' + nameof(DeviceSettingsChange));

                //プリンタ情報解決処理前のプリンタ
                String beforeName = string.Copy(PrinterName);

                try
                {
                    // RoundPrinter's return value is ignored. The rounded name and driver are
                    // always handed to the accessor, even when they equal the current ones.
                    string roundPrinterName = string.Empty;
                    string roundDriverName = string.Empty;
                    DtDeviceDriverType roundDriverType = 0;

                    RoundPrinter(
                        PrinterName,
                        DriverName,
                        DriverType,
                        out roundPrinterName,
                        out roundDriverName,
                        out roundDriverType);

                    // The accessor applies the rounded printer and driver together. Failure is
                    // detected through the same flag as in SetPrinterName.
                    m_binderAccessor.DeviceSettingsChange(
                        roundPrinterName,
                        roundDriverName);

                    if (m_binderAccessor.IsFailedSetCurrentDeviceName())
                    {
                        throw new CDtDeviceException(
                            "プリンタの設定に失敗 printerName = " + roundPrinterName,
                            "DDM",
                            3);
                    }

                    //最新のプリンタ一覧
                    ReadOnlyCollection<string> installedPrinterList =
                        CDtDeviceUtility.GetInstalledPrinters();

                    // Here the fax flag comes from the rounded driver type being CcdFax, not from
                    // the accessor.
                    Notify(
                      beforeName,
                      roundPrinterName,
                      m_printerList,
                      installedPrinterList,
                      true,
                      DtDeviceDriverType.CcdFax.Equals(roundDriverType),
                      m_binderAccessor.CanVariablePrint(),
                      m_binderAccessor.CanSetOutputPageRange(DtOutputMode.Visibility));

                    m_printerList = installedPrinterList;
                }
                catch (CDtInvalidPrinterException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    //エラー処理
                    CDtDefines.LOGGER.LogErrorException(ex);
                    // Same recovery as SetPrinterName: restore beforeName, and escalate to
                    // CDtRestoreImpossibleException (999) if that restore fails or throws.
                    CDtRestoreImpossibleException rmrEx = null;
                    try
                    {
                        //リカバリー
                        m_binderAccessor.SetPrinterName(beforeName);
                        if (m_binderAccessor.IsFailedSetCurrentDeviceName())
                        {
                            rmrEx = new CDtRestoreImpossibleException(
                                "構成情報変更通知に伴うプリンタ設定に失敗し、リカバリーにも失敗しました."
                            ,
                            "DDM",
                            999);
                        }
                    }
                    catch (Exception ex2)
                    {
                        //2重エラー処理
                        throw new CDtRestoreImpossibleException(
                            "構成情報変更通知に伴うプリンタ設定に失敗し、リカバリーにも失敗しました.",
                            ex2,
                            "DDM",
                            999);
                    }

                    if (rmrEx != null)
                    {
                        throw rmrEx;
                    }
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + '.' + nameof(DeviceSettingsChange));
            }
        }

        /// <summary>
        /// 設定キャッシュチェックジョブの登録
        /// ※ 主に外部公開ツールからの呼び出しを使用。
        /// ※ Binder / Viewer 共に使用。
        /// ※ Viewer の場合は読み取り専用。保存要求に対しては表示モードとして動作。
        /// </summary>
        /// <param name="i_notifyCompletionDelegate">キャッシュチェック結果通知用デリゲート</param>
        public override void AddFirstCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate)
        {
            string methodName = LOG_CLASS_NAME + '.' + CIwLogger.GetMethodName("AddFirstCapabilityCacheCheckJob");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    methodName,
                    "Argument1 = {0}",
                    i_notifyCompletionDelegate);

                // Pure delegation: the completion callback goes to the accessor unchanged, and
                // this class never invokes it itself.
                m_binderAccessor.AddFirstCapabilityCacheCheckJob(i_notifyCompletionDelegate);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    methodName);
            }
        }

        /// <summary>
        /// 設定キャッシュチェックジョブの登録
        /// </summary>
        /// <param name="i_notifyCompletionDelegate">キャッシュチェック結果通知用デリゲート</param>
        public override void AddCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate)
        {
            string methodName = LOG_CLASS_NAME + '.' + CIwLogger.GetMethodName("AddCapabilityCacheCheckJob");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    methodName,
                    "Argument1 = {0}",
                    i_notifyCompletionDelegate);

                // Same delegation as the first-check variant, but to the accessor's general
                // cache-check registration.
                m_binderAccessor.AddCapabilityCacheCheckJob(i_notifyCompletionDelegate);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    methodName);
            }
        }

        /// <summary>
        /// プリンタリソース解放要求
        /// </summary>
        public override void ReleasePrinterResource()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + '.' + CIwLogger.GetMethodName());
                // Release is delegated entirely to the accessor.
                m_binderAccessor.ReleasePrinterResource();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + '.' + CIwLogger.GetMethodName());
            }
        }
        #endregion
        //----------------------------------------------------
        #region プライベート関数

        /// <summary>
        /// ドライバ種別を元にプリンタをチェック
        /// </summary>
        /// <param name="i_changePrinterName">プリンタ名</param>
        /// <returns>DtPrinterConfirmResult クラス</returns>
        private DtPrinterConfirmResult getChangeDriverTypeResult(String i_changePrinterName)
        {
            DtPrinterConfirmResult result = 0;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    LOG_CLASS_NAME + '.' + nameof(getChangeDriverTypeResult),
                    "Argument1 = {0}", i_changePrinterName);

                // The "before" type is whatever driver type the accessor holds at call time, not
                // the type of any name passed in by the caller.
                DtDeviceDriverType beforeType = m_binderAccessor.GetDriverType();
                DtDeviceDriverType changeType = 0;

                // A printer that is not installed leaves changeType at the enum's zero value, and
                // the branches below grade it as that value.
                if (CDtDeviceUtility.SearchInstalledPrinter(i_changePrinterName))
                {
                    changeType = CDtDeviceUtility.GetDriverType(i_changePrinterName);
                }

                // The grading table is: Sigma to Sigma gives OK, Sigma to any other type gives
                // ToSpooler, other to Sigma gives ToSigma, and other to other gives
                // DifferenceName. No names are compared, so a non-Sigma printer graded against
                // itself still yields DifferenceName.
                if (beforeType == DtDeviceDriverType.Sigma)
                {
                    //シグマ → シグマ
                    if (changeType == DtDeviceDriverType.Sigma)
                    {
                        result = DtPrinterConfirmResult.OK;
                    }
                    else
                    {
                        //シグマ → ドライバ
                        result = DtPrinterConfirmResult.ToSpooler;
                    }
                }
                else
                {
                    if (changeType == DtDeviceDriverType.Sigma)
                    {
                        //ドライバ → シグマ
                        result = DtPrinterConfirmResult.ToSigma;
                    }
                    else
                    {
                        //ドライバ → ドライバ
                        result = DtPrinterConfirmResult.DifferenceName;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + '.' + nameof(getChangeDriverTypeResult),
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///無いプリンタ名が指定された時に有効なプリンタ名に変更する
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="o_selectPrinterName">選択プリンタ名</param>
        /// <param name="o_selectDriverName">選択ドライバ識別子</param>
        /// <param name="o_selectDriverType">選択デバイスドライバ種別</param>
        private void changeInvalidPrinterToValidPrinter(
            string i_printerName,
            out string o_selectPrinterName,
            out string o_selectDriverName,
            out DtDeviceDriverType o_selectDriverType)
        {
            //有効なプリンタ名を取得するために、エラーが起きたプリンタ名のリストを渡す
            o_selectPrinterName = string.Empty;
            o_selectDriverName = string.Empty;
            o_selectDriverType = 0;

            // The name is added to the utility's invalid-printer list before RoundPrinter runs,
            // and rounding gets only that name with an empty driver and the default driver type.
            // The retry loops in PreparePrinter call this once per failed write, so the list grows
            // by one name on each pass.
            CDtDeviceUtility.AddInvalidPrinterFriendlyName(i_printerName);

            RoundPrinter(
                i_printerName,
                string.Empty,
                default(DtDeviceDriverType),
                out o_selectPrinterName,
                out o_selectDriverName,
                out o_selectDriverType);
        }

        /// <summary>
        /// プリンタ確認
        /// </summary>
        /// <param name="i_beforePrinterName">変更前プリンタ名</param>
        /// <param name="i_afterPrinterName">変更後プリンタ名</param>
        /// <returns>DtPrinterConfirmResult クラス</returns>
        private DtPrinterConfirmResult confirmPrinter(
            string i_beforePrinterName,
            string i_afterPrinterName)
        {
            DtPrinterConfirmResult result = 0;

            // An empty selected name yields PrinterQueueNone on its own, replacing any other flag.
            if (!String.IsNullOrEmpty(i_afterPrinterName))
            {
                // This is an ordinal, case-sensitive comparison, unlike the ignore-case check in
                // PreparePrinter(string). For the same printer only DevMode readability matters:
                // an unreadable DevMode sets DevModeSandboxError, and a CIwException from the
                // check leaves the result at 0.
                if (String.Equals(i_beforePrinterName, i_afterPrinterName))
                {
                    //プリンタドライバが変更されない
                    try
                    {
                        if (!m_binderAccessor.CanReadDevMode(i_beforePrinterName))
                        {
                            result |= DtPrinterConfirmResult.DevModeSandboxError;
                        }
                    }
                    catch (Selnevel.iW.Common.Exception.CIwException)
                    {
                        // エラーの場合は何もしない
                    }
                }
                else
                {
                    //プリンタドライバが変更
                    result |= DtPrinterConfirmResult.ChangeDriver;
                    // Example: with a Sigma type in the accessor, before "A" and after "B", where
                    // B is installed with a non-Sigma driver, the result is ChangeDriver |
                    // ToSpooler.
                    result |= getChangeDriverTypeResult(i_afterPrinterName);
                }
            }
            else
            {
                //プリンタキューなし
                result = DtPrinterConfirmResult.PrinterQueueNone;
            }

            return result;
        }

        #endregion
    }
}
