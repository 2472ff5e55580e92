/*
 * Carries the inputs and outcome of an asynchronous conflict-resolution operation between its
 * caller and the code that runs it. The caller supplies an exit handle, a cancellation token and
 * whether to wait for an imported page. Code in this assembly records an exception, an import-page
 * event and, for the print-template variant, a conflict result, since those setters are internal.
 * The print-template subclass also requires print settings and passes false for waiting on
 * imports. Both ToString overrides list each field after a leading ", " separator.
 */
using Selnevel.elroVo.Binder.Common;
using static Selnevel.elroVo.Binder.Common.CDtConflictResultSet;
using System;
using System.Globalization;
using System.Text;
using System.Threading;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.Conflict
{
    /// <summary>
    /// コンフリクト解消処理引数基底クラス
    /// </summary>
    public class CDtConflictAsyncArgs
    {
        /// <summary>
        /// 終了通知用イベント
        /// </summary>
        public EventWaitHandle ExitWaitHandle { get; private set; }

        /// <summary>
        /// キャンセル要求フラグ
        /// </summary>
        public CancellationToken CancelToken { get; private set; }

        /// <summary>
        /// エラー有無
        /// </summary>
        public Exception Exception { get; internal set; }

        /// <summary>
        /// インポートの完了を待つか（レイアウト-->面付時にインポートが必要）
        /// trueの場合は、Importが完了するまでコンフリクト解消処理が終了しない。これに伴い、Importの完了まで、
        /// コンフリクトダイアログがモーダル表示になる。
        /// </summary>
        public bool IsWaitAddedImportPage { get; set; }

        /// <summary>
        /// インポートページの追加が完了（成功・失敗を問わず）したら設定するイベント
        /// </summary>
        internal ManualResetEvent ImportFirstPageAddEvent { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtConflictAsyncArgs()
        {
            // Created unsignalled and manual-reset, so once set it stays signalled until reset and
            // releases every thread waiting on it.
            ExitWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
            // A token built with false can never be cancelled, so instances from this constructor
            // have no cancellation path.
            CancelToken = new CancellationToken(false);
            Exception = null;
            IsWaitAddedImportPage = false;
            // Both constructors leave this null, and both its getter and setter are internal, so
            // only code in this assembly can read or assign it.
            ImportFirstPageAddEvent = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_exitHandle">終了通知用イベント</param>
        /// <param name="i_cancelToken">キャンセル要求フラグ</param>
        /// <param name="i_isWaitAddedImportPage">インポートの完了を待つか（レイアウト-->面付時はImportが必要）</param>
        public CDtConflictAsyncArgs(EventWaitHandle i_exitHandle, CancellationToken i_cancelToken, bool i_isWaitAddedImportPage)
        {
            // Only the handle is checked, because CancellationToken is a struct and cannot be
            // null.
            if (i_exitHandle == null)
            {
                throw new ArgumentNullException("i_exitHandle");
            }

            ExitWaitHandle = i_exitHandle;
            CancelToken = i_cancelToken;
            // Starts null and has an internal setter, so code outside the assembly can only read
            // what code in this assembly records.
            Exception = null;
            IsWaitAddedImportPage = i_isWaitAddedImportPage;
            ImportFirstPageAddEvent = null;
        }

        /// <summary>
        /// ToString関数
        /// </summary>
        /// <returns>Stringデータ</returns>
        public override string ToString()
        {
            string ret = string.Empty;

            try
            {
                StringBuilder result = new StringBuilder();
                // Each entry begins with ", ", so the text starts with a separator, and a null
                // value formats as empty; a fresh instance yields ", ExitWaitHandle:
                // System.Threading.EventWaitHandle, CancelToken:
                // System.Threading.CancellationToken, Exception: , IsWaitAddedImportPage: False,
                // ImportFirstPageAddEvent: ".
                result.AppendFormat(CultureInfo.CurrentCulture, ", ExitWaitHandle: {0}", ExitWaitHandle);
                result.AppendFormat(CultureInfo.CurrentCulture, ", CancelToken: {0}", CancelToken);
                result.AppendFormat(CultureInfo.CurrentCulture, ", Exception: {0}", Exception);
                result.AppendFormat(CultureInfo.CurrentCulture, ", IsWaitAddedImportPage: {0}", IsWaitAddedImportPage);
                result.AppendFormat(CultureInfo.CurrentCulture, ", ImportFirstPageAddEvent: {0}", ImportFirstPageAddEvent);

                ret = result.ToString();
            }
            catch (System.Exception)
            {
                ret = string.Empty;
                // The bare throw keeps the original stack trace, so a formatting failure reaches
                // the caller rather than yielding an empty string.
                throw;
            }

            return ret;
        }
    }

    /// <summary>
    /// コンフリクト解消処理引数特定基底クラス
    /// </summary>
    public class CDtConflictAsyncPrintTemplateArgs : CDtConflictAsyncArgs
    {
        /// <summary>
        /// コンフリクト結果
        /// </summary>
        public CDtPrintSettingsConflictResult ConflictResult { get; internal set; }

        /// <summary>
        /// 印刷設定情報
        /// </summary>
        public IDtPrintSettings PrintSettings { get; private set; }

        /// <summary>
        /// プリテンプレート一時作成
        /// </summary>
        public bool IsPresetTemplate { get; private set; }

        /// <summary>
        /// 面名
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtConflictAsyncPrintTemplateArgs()
            : base()
        {
            // This constructor is private, so only this class can call it, and it leaves
            // PrintSettings and Name null and IsPresetTemplate false.
            ConflictResult = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_exitHandle">終了通知用イベント</param>
        /// <param name="i_cancelToken">キャンセル要求フラグ</param>
        /// <param name="i_printSettings">印刷設定情報</param>
        /// <param name="i_isPrestTemplate">プリテンプレート一時作成</param>
        /// <param name="i_Name">面名</param>
        public CDtConflictAsyncPrintTemplateArgs(EventWaitHandle i_exitHandle, CancellationToken i_cancelToken,
                                                IDtPrintSettings i_printSettings, bool i_isPrestTemplate, string i_Name)
            : base(i_exitHandle, i_cancelToken, false)
        {
            // Print settings are required, while i_Name is not checked and may be null.
            if (i_printSettings == null)
            {
                throw new ArgumentNullException("i_printSettings");
            }

            // Stays null until code in this assembly sets it through the internal setter.
            ConflictResult = null;
            PrintSettings = i_printSettings;
            IsPresetTemplate = i_isPrestTemplate;
            Name = i_Name;
        }

        /// <summary>
        /// ToString関数
        /// </summary>
        /// <returns>Stringデータ</returns>
        public override string ToString()
        {
            string ret = string.Empty;

            try
            {
                StringBuilder result = new StringBuilder();
                // The base text already starts with ", ", so the output reads ", base: ,
                // ExitWaitHandle: ..." with two separators in a row.
                result.AppendFormat(CultureInfo.CurrentCulture, ", base: {0}", base.ToString());
                result.AppendFormat(CultureInfo.CurrentCulture, ", ConflictResult: {0}", ConflictResult);
                result.AppendFormat(CultureInfo.CurrentCulture, ", PrintSettings: {0}", PrintSettings);
                result.AppendFormat(CultureInfo.CurrentCulture, ", IsPresetTemplate: {0}", IsPresetTemplate);

                ret = result.ToString();
            }
            catch (System.Exception)
            {
                ret = string.Empty;
                throw;
            }

            return ret;
        }
    }
}
