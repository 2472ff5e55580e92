/*
 * Wraps the binder file's current device and the static device layer for the document model. The
 * constructor leaves both references null, so InitializeData must run first; only GetPrinterName,
 * DeleteDevMode and ReleasePrinterResource guard against a missing binder file, and SetPrinterName
 * throws InvalidOperationException instead. SetPrinterName reads the folding and offset-copy
 * limits before and after switching printers and records which ones changed in the returned event
 * data. The static members forward straight to CDtDevice, including the capability cache jobs that
 * the instance methods queue under the current printer name.
 */
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    using CDtDefines = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.CDtDefines;
    using Binder.Common;
    using Binder.Device;
    using Common;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using iW.Common.Library.Log;

    /// <summary>
    /// デバイス情報のハンドラー
    /// </summary>
    internal class CDtDeviceHandler
    {
        #region 定数

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDeviceHandler";

        #endregion

        #region メンバ変数
        /// <summary>
        /// BinderFileクラス
        /// </summary>
        private Binder.CDtBinderFile m_binderFile;

        /// <summary>
        /// 印刷設定のハンドラクラス
        /// </summary>
        private CDtPrintSettingsHandler m_printSettingsHandler;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtDeviceHandler()
        {
            // The method name is built once so the start and end log entries match, and the
            // finally block writes the end entry even when an exception leaves the method; every
            // logged method in this class follows this pattern.
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, null);

                // Both references stay null until InitializeData is called, so instance methods
                // that dereference m_binderFile without a check throw NullReferenceException if
                // they are called earlier.
                this.m_binderFile = null;
                this.m_printSettingsHandler = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// インスタンスの文字列表現を返す。
        /// </summary>
        /// <returns>
        /// インスタンスの文字列表現を返す。
        /// </returns>
        public override String ToString()
        {
            // Only the base representation is formatted; no device state appears in the string.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString()
                );
        }
        #endregion

        #region publicメソッド

        /// <summary>
        /// データの初期化
        /// </summary>
        /// <param name="i_binderFile">バインダーファイルハンドラ</param>
        /// <param name="i_printSettingsHandler">印刷設定ハンドラ</param>
        internal void InitializeData(Binder.CDtBinderFile i_binderFile, CDtPrintSettingsHandler i_printSettingsHandler)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_binderFile, i_printSettingsHandler);

                // The arguments are stored as given without null checks, so a null argument fails
                // only later, in the first method that dereferences it.
                this.m_binderFile = i_binderFile;
                this.m_printSettingsHandler = i_printSettingsHandler;

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }

        /// <summary>
        /// 利用する出力用紙サイズのリストを取得する
        /// </summary>
        /// <param name="i_binderLibrarySettings">Binder設定</param>
        internal void SetOutputPaperToSearch(CDtBinderLibrarySettings i_binderLibrarySettings)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_binderLibrarySettings);

                // Neither the settings argument nor m_binderFile is checked here, so a null value
                // throws NullReferenceException.
                this.m_binderFile.CurrentDevice.SetOutputPaperToSearch(i_binderLibrarySettings.PaperSizeListToSearch);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }

        /// <summary>
        /// プリンタ名を取得する。
        /// </summary>
        /// <returns>プリンタ名</returns>
        internal string GetPrinterName()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            // Starts as empty so that an uninitialized handler returns an empty name rather than
            // null.
            string printerName = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, null);

                if (this.m_binderFile != null)
                {
                    printerName = this.m_binderFile.CurrentDevice.Name;
                }
                // Normalises a null device name to empty, so the method never returns null.
                if (printerName == null)
                {
                    printerName = string.Empty;
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", printerName);
            }

            return printerName;
        }

        /// <summary>
        /// デバイス名の設定に失敗したかどうかを取得する関数
        /// </summary>
        /// <returns>
        /// デバイス名の設定に失敗した場合 true
        /// </returns>
        internal bool IsFailedSetCurrentDeviceName()
        {
            // There is no null guard and no logging, unlike most members; calling this before
            // InitializeData throws NullReferenceException.
            return this.m_binderFile.IsFailedSetCurrentDeviceName;
        }

        /// <summary>
        /// プリンタ名を設定する。
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_binderLibrarySettings">Binder設定</param>
        /// <returns>
        /// 設定変更通知に使用するイベントデータ
        /// </returns>
        internal Common.CDtChangeIwbEventArgs SetPrinterName(string i_printerName, CDtBinderLibrarySettings i_binderLibrarySettings)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            Common.CDtChangeIwbEventArgs eventArgs = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_binderLibrarySettings);

                if (this.m_binderFile == null)
                {
                    // Only m_binderFile is checked; m_printSettingsHandler is dereferenced later
                    // without a check and would throw NullReferenceException if it were null.
                    throw new InvalidOperationException("m_binderFileがnull");
                }

                // Created after the guard, so when the guard throws, the finally block logs a null
                // return value.
                eventArgs = new Common.CDtChangeIwbEventArgs();

                //プリンタの変更前にBindのPrintDeovModeの綴じ設定、部数が利用可能かチェック。利用可能の場合設定値も取得しておく
                bool oldResult = CDtDeviceUtility.SearchInstalledPrinter(this.m_binderFile.CurrentDevice.Name);

                int oldFoldingNumber = 0;

                if (oldResult == true)
                {
                    //綴じの設定値を取得。FetchCapabilityにてフェッチするtokenの値と合わせる
                    oldFoldingNumber = this.GetMaxFoldingNumber();
                }

                int oldNumberOfCopiesForOffset = 0;

                if (oldResult == true)
                {
                    //部数の設定値を取得。FetchCapabilityにてフェッチするtokenの値と合わせる
                    oldNumberOfCopiesForOffset = this.GetMaxNumberOfCopiesForOffset();
                }

                // The name is switched, the print mode is reset and the output devmode is cleared
                // before the new limits are read. As a result, GetMaxFoldingNumber evaluates the
                // reset print mode rather than the old one.
                this.m_binderFile.SetPrinterName(i_printerName);
                this.m_printSettingsHandler.ResetPrintMode();
                this.m_binderFile.OutputPrintDevmode = null;

                //プリンタの変更後にBindのPrintDevModeの綴じ設定、部数が利用可能かチェック
                bool result = CDtDeviceUtility.SearchInstalledPrinter(this.m_binderFile.CurrentDevice.Name);

                int foldingNumber = 0;

                if (result == true)
                {
                    //綴じの設定値を取得。FetchCapabilityにてフェッチするtokenの値と合わせる
                    foldingNumber = this.GetMaxFoldingNumber();
                }

                int numberOfCopiesForOffset = 0;

                if (result == true)
                {
                    //部数の設定値を取得。FetchCapabilityにてフェッチするtokenの値と合わせる
                    numberOfCopiesForOffset = this.GetMaxNumberOfCopiesForOffset();
                }

                // Change flags and the paper search list are updated only when setting the device
                // name succeeded; on failure the event data is returned without these additions.
                if (this.IsFailedSetCurrentDeviceName() == false)
                {
                    // Example: both printers are installed and the folding limit goes from 0 to 2,
                    // so MAX_FOLDING_NUMBER is added. If both devices report an offset limit of 0,
                    // GetMaxNumberOfCopiesForOffset turns both into 1 and no offset flag is added.
                    if (oldResult == false || oldFoldingNumber != foldingNumber)
                    {
                        eventArgs.DocumentPrintSettings.UpdateAlternativeList.Add(DtAlternativeKind.MAX_FOLDING_NUMBER);
                    }

                    if (oldResult == false || oldNumberOfCopiesForOffset != numberOfCopiesForOffset)
                    {
                        eventArgs.DocumentPrintSettings.UpdateAlternativeList.Add(DtAlternativeKind.MAX_NUM_OF_COPY_FOR_OFFSET);
                    }

                    // The paper sizes to search are refreshed against the newly selected device.
                    this.SetOutputPaperToSearch(i_binderLibrarySettings);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", eventArgs);
            }

            return eventArgs;
        }

        /// <summary>
        /// 指定したプリンタに対してdevmodeの読み込みが可能かどうか
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>判断結果</returns>
        internal bool CanReadDevMode(string i_printerName)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_printerName);

                // Only the name is validated; m_binderFile is dereferenced unchecked.
                if (i_printerName == null)
                {
                    throw new ArgumentNullException("i_printerName");
                }

                result = CDtDevice.CanReadDevMode(i_printerName, this.m_binderFile.DevmodeFilePath);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// devmodeファイルが存在しかつ、異常がないかどうか
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <remarks>
        /// 本来はCBinderLibraryIwbProxyクラスに記述すべき内容だが、
        /// DocumentModel.Common.DeviceUtilityクラスから呼び出したいので、本ハンドラに処理を実装
        /// </remarks>
        /// <returns>
        /// 判定結果
        /// </returns>
        internal bool IsValidDevMode(string i_printerName)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            // Defaults to true, so a missing devmode file counts as valid; only an existing file
            // is checked against the printer.
            bool result = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_printerName);

                if (i_printerName == null)
                {
                    throw new ArgumentNullException("i_printerName");
                }

                // WPSファイル読みみこんで、プリンタドライバステータス以外コードがあったらエラー返す。
                if (CDtDeviceUtility.IsExistDevmodeFile(this.m_binderFile.DevmodeFilePath))
                {
                    result = CDtDevice.IsValidDevMode(i_printerName, this.m_binderFile.DevmodeFilePath);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// OutputPrintDevmodeを削除
        /// </summary>
        internal void DeleteDevMode()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, null);

                // Does nothing before InitializeData, whereas SetPrinterName clears the same
                // property as part of a printer switch.
                if (this.m_binderFile != null)
                {
                    this.m_binderFile.OutputPrintDevmode = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }

        /// <summary>
        /// PC-Faxプリンタ判定
        /// </summary>
        /// <returns>
        /// 判定結果
        /// </returns>
        public bool IsFax()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            bool ret = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, null);

                // There is no null guard; this throws NullReferenceException before
                // InitializeData.
                ret = this.m_binderFile.CurrentDevice.IsFax();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 最大プリント部数を返す。
        /// </summary>
        /// <returns>
        /// 最大プリント部数を返す。
        /// </returns>
        public int GetMaxCopies()
        {
            // Reads the device value directly, with no logging and no null guard.
            return this.m_binderFile.CurrentDevice.MaxCopies;
        }

        /// <summary>
        /// プリンタリソースを解放する
        /// </summary>
        public void ReleasePrinterResource()
        {
            // Guarded, so it can be called safely before initialization or more than once without
            // a binder file.
            if (this.m_binderFile != null)
            {
                this.m_binderFile.CurrentDevice.ReleaseResource();
            }
        }

        /// <summary>
        /// 現在のプリンタがカラー印刷をサポートしているか確認する。
        /// </summary>
        /// <returns>
        /// カラー印刷なら true、そうでなければ false を返す。
        /// </returns>
        internal bool IsAvailableColorMode()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, null);

                // Asks about the ColorPrint capability itself, while
                // IsAvailableColorModeChangeResetDC asks about changing it via ResetDC.
                result = this.m_binderFile.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.ColorPrint);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 現在のプリンタがカラー印刷のリセットをサポートしているか確認する。
        /// </summary>
        /// <returns>
        /// カラー印刷のリセットなら true、そうでなければ false を返す。
        /// </returns>
        internal bool IsAvailableColorModeChangeResetDC()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, null);

                result = this.m_binderFile.CurrentDevice.IsAvailableChangeResetDC(DtDeviceCapability.ColorPrint);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ブックレット印刷のオフセットによるセンター寄せの印刷が利用できるかどうか
        /// </summary>
        /// <returns>ブックレットのオフセットを解決するかどうか</returns>
        internal bool IsAvailableApproachBookletCenter()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, null);

                // A plain capability query with no paper size, unlike IsAvailableBookletPrint.
                ret = this.m_binderFile.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.ApproachBookletCenter);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// ブックレット印刷が印刷可能かどうか
        /// </summary>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <returns>ブックレットが印刷可能かどうか</returns>
        internal bool IsAvailableBookletPrint(int i_paperSize)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            bool ret = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_paperSize);

                // Booklet support is checked for the given paper size, so the same printer can
                // answer differently per size.
                ret = this.m_binderFile.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.BookletPrint, i_paperSize);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// オフセット可能な最大部数を取得する。
        /// </summary>
        /// <returns>
        /// オフセット可能な最大部数
        /// </returns>
        internal int GetMaxNumberOfCopiesForOffset()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            int returnValue = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, null);

                int outputValue = this.m_binderFile.CurrentDevice.GetMaxNumberOfCopiesForOffset();
                // Clamps non-positive device values to 1: -1 and 0 become 1, and 5 stays 5. The
                // result is therefore never below 1, which SetPrinterName relies on when it
                // compares the old and new values.
                if (outputValue <= 0)
                {
                    returnValue = 1;
                }
                else
                {
                    returnValue = outputValue;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// フィードの種類がインサータかどうか
        /// </summary>
        /// <param name="i_feedID">フィードを識別するID</param>
        /// <returns>インサータかどうか</returns>
        internal static bool IsInserter(int i_feedID)
        {
            // Static methods use the constant class name because there is no instance.
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            bool ret = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_feedID);

                // Decides from the feed ID alone, with no reference to the current printer.
                ret = CDtDevice.IsInserter(i_feedID);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 終了時の準備を行う
        /// </summary>
        internal static void PrepareTerminate()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, null);

                // Forwards to the device layer; no instance state is involved.
                CDtDevice.PrepareTerminate();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }

        /// <summary>
        /// プリンタ機能に関する情報を取得する処理の通知を開始のハンドラを設定
        /// </summary>
        /// <param name="i_notifyChangedDeviceCapabilities">通知ハンドラ</param>
        internal static void ConnectNotifyChangedDeviceCapabilities(Common.NotifyChangedDeviceCapabilities i_notifyChangedDeviceCapabilities)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_notifyChangedDeviceCapabilities);

                // Registers the handler with the static device layer, so the handler applies
                // process-wide rather than per handler instance.
                CDtDevice.ConnectNotifyChangedDeviceCapabilities(i_notifyChangedDeviceCapabilities);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }

        /// <summary>
        /// プリンタの機能情報を更新するジョブを発行。通知を行わない
        /// </summary>
        internal static void ClearAllDeviceCapabilitiesCache()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, null);

                // Forwards to the device layer with no printer argument.
                CDtDevice.ClearAllDeviceCapabilitiesCache();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }

        /// <summary>
        /// 最大綴じ数を取得する。
        /// <para>
        /// PrintStyleがブックレットの場合は、BookletTypeから綴じ数の最大値を取得する
        /// </para>
        /// </summary>
        /// <returns>
        /// 取得したプリンタドライバのデフォルト値
        /// </returns>
        internal int GetMaxFoldingNumber()
        {
            // Returns 0 unless the print mode is ApplicationMode, the device supports booklets and
            // the print style is Booklet; only then does the booklet type choose the divide
            // setting passed to the device.
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            int returnValue = 0;

            try
            {
                // Uses the local variant of the function log, unlike the other methods here.
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, null);

                if (this.m_printSettingsHandler == null)
                {
                    // Thrown before any device access, so callers such as SetPrinterName see
                    // InvalidOperationException if InitializeData was not given a settings
                    // handler.
                    throw new InvalidOperationException("m_printSettingsHandlerがnull");
                }

                //PrintMode＝Bindかつ、ブックレットが利用可能
                if (this.m_printSettingsHandler.GetPrintMode() == DtPrintMode.ApplicationMode &&
                    this.m_binderFile.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.BookletPrint))
                {
                    //PrintStyleがブックレットの場合
                    if ((DtPrintStyle)(this.m_printSettingsHandler.GetDocumentValue(DtAttribute.PrintStyle)) == DtPrintStyle.Booklet)
                    {
                        // The stored document value is unboxed to the enum, so it must be boxed as
                        // DtBookletType or its underlying integral type. A null value throws
                        // NullReferenceException.
                        switch ((DtBookletType)(this.m_printSettingsHandler.GetDocumentValue(DtAttribute.BookletType)))
                        {
                            case DtBookletType.SaddleStitch:
                                returnValue = this.m_binderFile.CurrentDevice.GetMaxFoldingNumber(DtBookletDivideSetting.SaddleStech);
                                break;
                            case DtBookletType.Fold:
                                returnValue = this.m_binderFile.CurrentDevice.GetMaxFoldingNumber(DtBookletDivideSetting.Fole);
                                break;
                            case DtBookletType.None:
                                returnValue = this.m_binderFile.CurrentDevice.GetMaxFoldingNumber(DtBookletDivideSetting.None);
                                break;
                            // Any other booklet type leaves the result at 0.
                            default:
                                break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 指定した DocumentCapability.FetchDocumentCapability を一時停止する。
        /// </summary>
        /// <param name="i_id">ジョブを指定するID</param>
        internal static void SuspendCapabilityCacheCheck(uint i_id)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_id);

                // Pairs with ResumeCapabilityCacheCheck using the same ID.
                CDtDevice.SuspendCapabilityCacheCheck(i_id);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }

        /// <summary>
        /// 指定した DocumentCapability.FetchDocumentCapability を再開する。
        /// </summary>
        /// <param name="i_id">ジョブを指定するID</param>
        internal static void ResumeCapabilityCacheCheck(uint i_id)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_id);

                // Resumes the job suspended under this ID.
                CDtDevice.ResumeCapabilityCacheCheck(i_id);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }

        /// <summary>
        /// 通知を行わないCapabilityCacheCheckJobを追加発行する
        /// </summary>
        /// <param name="i_printSettings">印刷設定</param>
        /// <param name="i_notifyCompletionDelegate">通知ハンドラ</param>
        internal void AddFirstCapabilityCacheCheckJob(IDictionary<DtAttribute, object> i_printSettings, Action<bool> i_notifyCompletionDelegate)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_printSettings, i_notifyCompletionDelegate);

                // The settings are converted before the printer check, so conversion runs even
                // when no job is queued.
                IList<CDtDeviceCapabilityData> supportedFeatures = CDtAttributeToDeviceCapabilityConverter.Convert(i_printSettings);
                string printerName = this.GetPrinterName();

                // When there is no printer name, no job is queued and the delegate is called
                // immediately and synchronously with true; a null delegate is skipped.
                if (string.IsNullOrEmpty(printerName) == false)
                {
                    CDtDevice.AddFirstCapabilityCacheCheckJob(printerName, supportedFeatures, i_notifyCompletionDelegate);
                }
                else
                {
                    if (i_notifyCompletionDelegate != null)
                    {
                        i_notifyCompletionDelegate(true);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }

        /// <summary>
        /// CapabilityCacheCheckJobを追加発行する
        /// </summary>
        /// <param name="i_printSettings">印刷設定</param>
        /// <param name="i_notifyCompletionDelegate">通知ハンドラ</param>
        internal void AddCapabilityCacheCheckJob(IDictionary<DtAttribute, object> i_printSettings, Action<bool> i_notifyCompletionDelegate)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_printSettings, i_notifyCompletionDelegate);

                // Mirrors AddFirstCapabilityCacheCheckJob, but queues through
                // CDtDevice.AddCapabilityCacheCheckJob; the empty-name path likewise calls the
                // delegate with true at once.
                IList<CDtDeviceCapabilityData> supportedFeatures = CDtAttributeToDeviceCapabilityConverter.Convert(i_printSettings);
                string printerName = this.GetPrinterName();

                if (string.IsNullOrEmpty(printerName) == false)
                {
                    CDtDevice.AddCapabilityCacheCheckJob(printerName, supportedFeatures, i_notifyCompletionDelegate);
                }
                else
                {
                    if (i_notifyCompletionDelegate != null)
                    {
                        i_notifyCompletionDelegate(true);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }
        #endregion
    }
}
