/*
 * Prints an imposed document to a device through the PDF output object and reports the outcome
 * through ResultEventHandler instead of throwing. The constructor checks its inputs, builds a
 * CDtDevmodeOperator from the device and print settings, and opens a named manual-reset cancel
 * event. Print copies the operator's device mode, applies the first-page settings, fills a
 * printing-info record and hands it to PrintDocument, then decides between success, cancel,
 * invalid font and error. Cancel can set the flag and the event at any time, and Dispose closes
 * the event, so it belongs after the last Print.
 */
namespace Selnevel.elroVo.Binder.Output
{
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.elroVo.Binder.Device;
    using Selnevel.elroVo.Binder.Prepress;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.PDFModel;
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// 面付け後ドキュメントをデバイスへ印刷するクラス
    /// </summary>
    public class CDtPrintDocument : IDisposable
    {
        private const string LOG_CLASSNAME = "CDtPrintDocument.";

        /// <summary>印刷中止イベント名の書式(名前の指定が無い場合)</summary>
        private const string CANCEL_EVENT_NAME_FORMAT = "Selnevel.elroVo.Binder.Output.CDtPrintDocument[{0}]";

        #region フィールド

        /// <summary>印刷するPDF</summary>
        private CDtPdfOutputIF m_pdfOutputIF;

        /// <summary>印刷ジョブ名</summary>
        private string m_documentName;

        /// <summary>印刷中止イベント名(印刷エンジンが監視する)</summary>
        private string m_cancelEventName;

        /// <summary>印刷中止イベント</summary>
        private EventWaitHandle m_cancelEvent;

        /// <summary>版下リスト</summary>
        private ReadOnlyCollection<CDtPrepress> m_prepressList;

        /// <summary>原稿印刷オプション</summary>
        private CDtManuscriptPrintOption m_manuscriptPrintOption;

        /// <summary>ページ開始ごとのデバイスモード変更コールバック(印刷中は参照を保持する)</summary>
        private BeginPageCallBackHandler m_beginPageCallBack;

        /// <summary>中止されたかどうか</summary>
        private bool m_isCancel;

        /// <summary>Disposeメソッド呼出の有無</summary>
        private bool m_disposed;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 印刷するPDFと出力先を指定してインスタンスを初期化します。
        /// </summary>
        /// <param name="i_pdfOutputIF">面付け後ドキュメントを持つPDF出力クラス</param>
        /// <param name="i_cancelEventName">印刷中止イベント名。nullまたは空の場合は本クラスで作成</param>
        /// <param name="i_documentName">印刷ジョブ名</param>
        /// <param name="i_device">出力先デバイス</param>
        /// <param name="i_prepressList">版下リスト</param>
        /// <param name="i_printSettings">文書の印刷設定</param>
        /// <param name="i_manuscriptPrintOption">原稿印刷オプション</param>
        internal CDtPrintDocument(CDtPdfOutputIF i_pdfOutputIF, string i_cancelEventName, string i_documentName, CDtDevice i_device,
            ReadOnlyCollection<CDtPrepress> i_prepressList, CDtPrintSettings i_printSettings, CDtManuscriptPrintOption i_manuscriptPrintOption)
        {
            // Every failure leaves the constructor as a CIwException: one already of that type is
            // logged and rethrown unchanged, and any other exception is logged and wrapped with a
            // return code derived from it.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}",
                    i_pdfOutputIF, i_cancelEventName, i_documentName, i_device, i_prepressList, i_printSettings, i_manuscriptPrintOption);

                // The cancel event name and the job name may be null, but the other five arguments
                // are required; any one of them being null is reported as an argument error of the
                // print-document class.
                if ((i_pdfOutputIF == null) || (i_device == null) || (i_prepressList == null) || (i_printSettings == null) ||
                    (i_manuscriptPrintOption == null))
                {
                    throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, CDtDefines.MODULE_ID,
                        CDtDefines.ReturnCode(ResultCode.ArgumentError, ClassCode.PrintDocument));
                }

                this.m_pdfOutputIF = i_pdfOutputIF;
                this.m_documentName = i_documentName;
                this.m_prepressList = i_prepressList;
                this.m_manuscriptPrintOption = i_manuscriptPrintOption;
                // The operator is created here so imposition can register per-page settings on it
                // before Print runs; Print later reads its device, driver and port names and its
                // callback flag.
                this.DevmodeOperator = new CDtDevmodeOperator(i_device, i_printSettings);

                // 印刷エンジンは名前付きイベントで中止を知るため、名前の指定が無い場合も自前のイベントを用意する。
                this.m_cancelEventName = string.IsNullOrEmpty(i_cancelEventName)
                    ? string.Format(CultureInfo.InvariantCulture, CANCEL_EVENT_NAME_FORMAT, Guid.NewGuid())
                    : i_cancelEventName;
                // Because the event is named, the EventWaitHandle constructor opens an existing
                // event of that name if there is one, so a caller-supplied name lets the caller
                // and the print engine share one event. It starts unsignaled, and manual reset
                // keeps it signaled once set, so later checks still see the cancel.
                this.m_cancelEvent = new EventWaitHandle(false, EventResetMode.ManualReset, this.m_cancelEventName);
                this.m_isCancel = false;
                this.m_disposed = false;
                this.VariableOption = false;
            }
            catch (CIwException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, ex, CDtDefines.MODULE_ID,
                    CDtDefines.ReturnCode(ex, ClassCode.PrintDocument));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region プロパティ・イベント

        /// <summary>
        /// ページごとのデバイスモードを管理するクラス(面付け時に設定を登録する)
        /// </summary>
        internal CDtDevmodeOperator DevmodeOperator { get; private set; }

        /// <summary>
        /// 可変印刷の1ジョブかどうか
        /// </summary>
        public bool VariableOption { get; set; }

        /// <summary>
        /// 結果を返却する際に呼び出されるイベント
        /// </summary>
        public event EventHandler<CDtOutputEventArgs> ResultEventHandler;

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 印刷を行い、結果をResultEventHandlerで返却します。
        /// </summary>
        /// <param name="i_printingOption">プリンティングオプション</param>
        public void Print(CDtPrintingOption i_printingOption)
        {
            CDtOutputEventArgs e = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_printingOption);

                // A null option becomes a CIwException and, like every other failure, ends in the
                // catch blocks below, reaching subscribers as a result.
                if (i_printingOption == null)
                {
                    throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, CDtDefines.MODULE_ID,
                        CDtDefines.ReturnCode(ResultCode.ArgumentError, ClassCode.PrintDocument));
                }

                // The operator hands out a copy, so the start-of-job changes below touch only this
                // copy; the using block releases it once PrintDocument has returned.
                using (CDtDevModeHandle devMode = this.DevmodeOperator.GetCopyDevMode())
                {
                    IntPtr devModePointer = devMode.GetDevMode();
                    // 先頭ページの設定と差込紙・インデックス紙の位置を印刷開始前のデバイスモードに反映する。
                    this.DevmodeOperator.ChangeStartDevmode(devModePointer);

                    // The record starts empty, and each field the engine needs is then set from
                    // this instance, the operator or the option; only ImageResolution is taken
                    // from the option.
                    CIwPrintingInfo printingInfo = createPrintingInfo();
                    printingInfo.PrintDocumentName = this.m_documentName;
                    printingInfo.DeviceName = this.DevmodeOperator.DeviceName;
                    printingInfo.DriverName = this.DevmodeOperator.DriverName;
                    printingInfo.PortName = this.DevmodeOperator.PortName;
                    printingInfo.DEVMODE = devModePointer;
                    printingInfo.CancelEvent = this.m_cancelEventName;
                    printingInfo.ImageResolution = i_printingOption.ImageResolution;
                    // 2ページ目以降で設定が変わる場合だけ、ページ開始ごとにデバイスモードを変更する。
                    this.m_beginPageCallBack = this.DevmodeOperator.IsCallback ? new BeginPageCallBackHandler(this.beginPageCallBack) : null;
                    printingInfo.BeginPageCallBack = this.m_beginPageCallBack;

                    // The same callback goes both into the record and in as an argument; when it
                    // is null, the engine has no per-page device mode changes to apply.
                    this.m_pdfOutputIF.PrintDocument(printingInfo, this.m_beginPageCallBack, null,
                        this.m_manuscriptPrintOption.IsManuscriptPrint);
                }

                // WaitOne(0) tests the event without blocking and, since the event is manual
                // reset, without clearing it. The result is Cancel if Cancel was called on this
                // instance or anything else set the named event, and Success otherwise.
                e = new CDtOutputEventArgs(CDtDefines.MODULE_ID,
                    (this.m_isCancel || this.m_cancelEvent.WaitOne(0)) ? DtOutputResultCode.Cancel : DtOutputResultCode.Success);
            }
            catch (CIwException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // スレッド管理ラッパーの例外はライブラリの例外を内部例外に持つ。
                Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException pdflTMException = ex as Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
                CIwAPIException pdflException = (pdflTMException != null)
                    ? pdflTMException.InnerException as CIwAPIException
                    : ex as CIwAPIException;
                // 可変印刷では、印刷できないフォントを含むレコードも継続可否の確認対象として返却する。
                e = (this.VariableOption && (pdflException != null) && (pdflException.ErrorCode == IwErrorCode.DalviniaErrorContainsInvalidFont))
                    ? new CDtOutputEventArgs(CDtDefines.MODULE_ID, DtOutputResultCode.ContainsInvalidFont)
                    : new CDtOutputEventArgs(CDtDefines.MODULE_ID, ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                e = new CDtOutputEventArgs(CDtDefines.MODULE_ID, ex, CDtDefines.ReturnCode(ex, ClassCode.PrintDocument));
            }
            finally
            {
                // The callback reference is dropped only after PrintDocument has returned, so it
                // stays held for the whole print call.
                this.m_beginPageCallBack = null;
                // Raising the event in finally sends success, cancel and failure to subscribers
                // the same way; with no subscriber, the outcome is only logged.
                if (this.ResultEventHandler != null)
                {
                    this.ResultEventHandler(this, e);
                }
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 印刷を中止します。
        /// </summary>
        public void Cancel()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);

                // The flag is set before the event, so a cancel is still recorded after Dispose
                // has closed and cleared the event.
                this.m_isCancel = true;
                if (this.m_cancelEvent != null)
                {
                    this.m_cancelEvent.Set();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// クラスが使用する全てのリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// インスタンスの情報を文字列型で返します。
        /// </summary>
        /// <returns>インスタンス情報の文字列</returns>
        public override string ToString()
        {
            // Lists the fields useful for diagnosis; the PDF object, the operator and the event
            // handle are left out.
            StringBuilder result = new StringBuilder();
            result.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            result.AppendFormat(CultureInfo.CurrentCulture, ", m_documentName: {0}", this.m_documentName);
            result.AppendFormat(CultureInfo.CurrentCulture, ", m_cancelEventName: {0}", this.m_cancelEventName);
            result.AppendFormat(CultureInfo.CurrentCulture, ", m_prepressList: {0}", this.m_prepressList);
            result.AppendFormat(CultureInfo.CurrentCulture, ", VariableOption: {0}", this.VariableOption);
            result.AppendFormat(CultureInfo.CurrentCulture, ", m_isCancel: {0}", this.m_isCancel);
            return result.ToString();
        }

        #endregion

        #region 非公開メソッド

        /// <summary>
        /// クラスが使用する全てのリソースを解放します。
        /// </summary>
        /// <param name="i_disposing">マネージリソースも解放する場合はtrue</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // The m_disposed flag makes every Dispose call after the first do nothing.
            if (!this.m_disposed)
            {
                // The event is closed only on the managed path; clearing the field makes Cancel
                // skip the Set call afterwards.
                if (i_disposing && (this.m_cancelEvent != null))
                {
                    this.m_cancelEvent.Close();
                    this.m_cancelEvent = null;
                }
                this.m_disposed = true;
            }
        }

        /// <summary>
        /// 空の印刷情報を作成します(全ページ、既定の制御フラグ)。
        /// </summary>
        /// <returns>印刷情報</returns>
        private static unsafe CIwPrintingInfo createPrintingInfo()
        {
            IW_PRINTING_INFO emptyInfo = new IW_PRINTING_INFO();
            return new CIwPrintingInfo(&emptyInfo);
        }

        /// <summary>
        /// ページ開始時に、そのページのデバイスモード設定を反映します。
        /// </summary>
        /// <param name="io_devmode">デバイスモード</param>
        /// <param name="i_clientData">クライアントデータ(未使用)</param>
        /// <param name="o_modified">デバイスモードを変更した場合は1</param>
        private void beginPageCallBack(IntPtr io_devmode, IntPtr i_clientData, ref byte o_modified)
        {
            // Tells the engine whether this page's device mode was changed: 1 when the operator
            // changed it, 0 otherwise. The client data pointer is not used.
            o_modified = this.DevmodeOperator.ChangeCallbakDevmode(io_devmode) ? (byte)1 : (byte)0;
        }

        #endregion
    }
}
