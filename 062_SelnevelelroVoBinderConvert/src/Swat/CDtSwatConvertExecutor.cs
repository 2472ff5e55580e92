/*
 * Runs an external swat conversion job over page images and reports its progress. Convert calls
 * CreateFile on the page-to-image converter, writes a job ticket XML into the converter's
 * WorkFolder, starts swat from the swatresources folder under the install path, runs the job with
 * progressCallback and always ends swat afterwards. Each progress callback updates the percentage,
 * checks the cancellation token and, when going on, asks the converter for the next image, so
 * images are produced in step with swat's progress. ConfirmContinue is a separate check that lets
 * the progress handler cancel when non-image pages are present, and CDtSwatUtility maps OCR
 * language values to the swat language type.
 */
namespace Selnevel.elroVo.Binder.Convert.Swat
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Common.SWAT;

    // OCR言語のリスト
    using DtSwatOCRLanguageList = System.Collections.Generic.IList<Selnevel.elroVo.Common.SWAT.DtSwatOCRLanguage>;
    using DtOCRLanguage = Selnevel.elroVo.DocumentModel.Common.OutputSettings.DtOCRLanguage;
    using DtOCRLanguageList = System.Collections.Generic.IList<Selnevel.elroVo.DocumentModel.Common.OutputSettings.DtOCRLanguage>;

    #region DtSwatConvertExecutor内部クラス定義

    /// <summary>
    /// swat変換実行クラス
    /// </summary>
    internal class CDtSwatConvertExecutor
    {
        #region メンバー

        private const string LOG_CLASS_NAME = "CDtSwatConvertExecutor.";

        /// <summary>
        /// SWATリソースフォルダ名
        /// </summary>
        private const string SWAT_RESOURCE = "swatresources";

        /// <summary>
        /// swatコールバックのフェーズ：進捗更新
        /// </summary>
        private const int PHASE_UPDATE_PROGRESS = 1;

        /// <summary>
        /// swatコールバックのフェーズ：キャンセル確認
        /// </summary>
        private const int PHASE_CANCEL_CHECK = 2;

        #endregion

        #region Field

        /// <summary>
        /// 進捗率通知先(null可)
        /// </summary>
        EventHandler<DocumentModel.Common.OutputSettings.CDtProgressChangedArgs> m_progressChangedEventHandler;

        /// <summary>
        /// 中間ファイルデータを生成するクラス
        /// </summary>
        CDtPageToImageConverter m_imageConverter;
        #endregion

        #region 構築と終了

        /// <summary>
        /// Cancel対象
        /// </summary>
        public System.Threading.CancellationToken CancelToken { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtSwatConvertExecutor() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_imageConverter">中間ファイルデータを生成するクラス</param>
        /// <param name="i_progressChangedEventHandler">進捗通知先</param>
        public CDtSwatConvertExecutor(
            CDtPageToImageConverter i_imageConverter,
            EventHandler<DocumentModel.Common.OutputSettings.CDtProgressChangedArgs> i_progressChangedEventHandler)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_imageConverter,
                    nameof(i_progressChangedEventHandler));

                // Neither argument is checked for null; the converter is used by ConfirmContinue,
                // Convert and the callback, while a null progress handler just turns off
                // notifications and the continue prompt.
                m_imageConverter = i_imageConverter;
                m_progressChangedEventHandler = i_progressChangedEventHandler;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// インスタンス情報を文字列に変換する
        /// </summary>
        /// <returns>インスタンス情報を表す文字列</returns>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                nameof(CancelToken), this.CancelToken);
        }
        #endregion

        #region publicメソッド
        /// <summary>
        /// 処理実行前に対象に画像以外のページが含まれているかどうかを確認します。
        /// </summary>
        /// <returns>true：処理を続行する</returns>
        public bool ConfirmContinue()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            bool ret = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName);

                bool isNonImagePage = m_imageConverter.ContainsNonImagePage();
                // With no handler attached the answer is always to continue; otherwise the handler
                // is raised with IsCancel false and sets it to true to stop, which makes this
                // method return false.
                if (isNonImagePage)
                {
                    // 画像以外のページが含まれる場合、続行するかを確認する
                    if (m_progressChangedEventHandler != null)
                    {
                        var args = new DocumentModel.Common.OutputSettings.CDtProgressChangedArgs();
                        args.Reason = DocumentModel.Common.OutputSettings.DtProgressChangedReason.ConfirmContinueOutput;
                        args.IsCancel = false;
                        m_progressChangedEventHandler(this, args);
                        if (args.IsCancel)
                        {
                            ret = false;
                        }

                    }

                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// PDF変換
        /// </summary>
        /// <param name="i_ticketData">ジョブチケットデータ</param>
        /// <param name="i_outputFilePath">出力ファイルのパス</param>
        public void Convert(CDtJobTicketData i_ticketData, string i_outputFilePath)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName,
                   "Argument1 = {0} : Argument2 = {1}",
                   i_ticketData,
                   i_outputFilePath);

                // キャンセル確認
                CancelToken.ThrowIfCancellationRequested();

                // 進捗初期化
                this.updateProgress(0, 0);

                // 一時フォルダを作成し、画像を書き出す
                m_imageConverter.CreateFile();

                // キャンセル確認
                CancelToken.ThrowIfCancellationRequested();

                // ジョブチケットを作成する
                string jtPath = Path.Combine(m_imageConverter.WorkFolder, "convert_ticket.xml");
                // The ticket goes into the converter's WorkFolder, so CreateFile must run before
                // it; swat receives the ticket path, the output path and the callback.
                CDtJobTicketCreator.CreateJobTicket(i_ticketData, jtPath);

                // swatを開始する
                string swatFolder = Path.Combine(CIwAppEnvironment.GetInstallPath(), SWAT_RESOURCE);
                // EndSwat sits in a finally so swat is shut down even when starting it or running
                // the job throws.
                try
                {
                    CDtDefines.LOGGER.LogPerformanceStart("Swat:Initialize");
                    CDtSwatWrapper.StartSwat(swatFolder);
                    CDtDefines.LOGGER.LogPerformanceEnd("Swat:Initialize");

                    // While the job runs, cancellation works through progressCallback returning
                    // false rather than through ThrowIfCancellationRequested.
                    CDtDefines.LOGGER.LogPerformanceStart("Swat:Execute");
                    // swatジョブを実行する
                    CDtSwatWrapper.ExecuteSwatJob(
                        jtPath,
                        null,
                        i_outputFilePath,
                        this.progressCallback,
                        IntPtr.Zero);
                    CDtDefines.LOGGER.LogPerformanceEnd("Swat:Execute");

                }
                finally
                {
                    CDtDefines.LOGGER.LogPerformanceStart("Swat:Terminate");
                    CDtSwatWrapper.EndSwat();
                    CDtDefines.LOGGER.LogPerformanceEnd("Swat:Terminate");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }
        #endregion

        #region その他privateメソッド

        /// <summary>
        /// swatからのコールバック
        /// </summary>
        /// <param name="i_phase">フェーズ</param>
        /// <param name="i_step">ステップ</param>
        /// <param name="i_totalStep">全体ステップ</param>
        /// <param name="i_context">コンテキスト</param>
        /// <returns>swat中断要求(true：継続、false：中断)</returns>
        private bool progressCallback(int i_phase, int i_step, int i_totalStep, IntPtr i_context)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            bool isContinue = true;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_phase,
                    i_step,
                    i_totalStep,
                    i_context);
                // Phase 1 carries progress, phase 2 is accepted and ignored, and any other phase
                // is only logged; only a cancellation seen in phase 1 makes the method return
                // false to swat.
                switch (i_phase)
                {
                    case PHASE_UPDATE_PROGRESS:
                        // 進捗通知
                        this.updateProgress(i_step, i_totalStep);

                        // キャンセル要求
                        if (CancelToken.CanBeCanceled)
                        {
                            // A token that can never be canceled, such as the default, always
                            // continues; otherwise a requested cancellation is reported to swat as
                            // false instead of throwing from inside the callback.
                            isContinue = !CancelToken.IsCancellationRequested;
                        }

                        // The next image is produced only when continuing, so once cancellation is
                        // seen no further files are written.
                        if (isContinue)
                        {
                            // 次の画像を書き出す
                            m_imageConverter.CreateNextFile();
                        }

                        break;

                    case PHASE_CANCEL_CHECK:
                        // 未使用
                        break;

                    default:
                        // 未知のコールバック
                        CDtDefines.LOGGER.LogComment(
                            1,
                            "swatからのその他のcallback（phase:{0}, step:{1}, " +
                              "totalStep:{2}, context:{3}）",
                            i_phase,
                            i_step,
                            i_totalStep,
                            i_context);
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", isContinue);
            }
            return isContinue;
        }

        /// <summary>
        /// 進捗率を更新する
        /// </summary>
        /// <param name="i_step">ステップ</param>
        /// <param name="i_totalStep">全体ステップ</param>
        private void updateProgress(int i_step, int i_totalStep)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_step,
                    i_totalStep);

                // Without a handler nothing is computed or raised.
                if (m_progressChangedEventHandler != null)
                {
                    // The percentage is step divided by total times 100, and 0 when total is 0, as
                    // in the initial call from Convert; e.g. step 3 of 8 gives 37.5.
                    double per = (i_totalStep == 0) ? 0 : ((double)i_step / (double)i_totalStep) * 100.0;
                    var args = new DocumentModel.Common.OutputSettings.CDtProgressChangedArgs();
                    args.Reason = DocumentModel.Common.OutputSettings.DtProgressChangedReason.ProgressUpdated;
                    // The cast truncates, so 37.5 is reported as 37; being checked, it throws
                    // OverflowException instead of wrapping when the value does not fit in an int.
                    args.Progress = checked((int)per);
                    m_progressChangedEventHandler(this, args);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName);
            }
        }
        #endregion
    }

    #endregion

    /// <summary>
    /// swat関連共通処理
    /// </summary>
    internal static class CDtSwatUtility
    {
        #region OCR
        /// <summary>
        /// DtOCRLanguageからDtSwatOCRLanguageに組み替える
        /// </summary>
        /// <param name="i_ocrList">OCR言語のリスト</param>
        /// <returns>DtParameterXmlのOCR言語のリスト</returns>
        public static DtSwatOCRLanguageList ConvertOCRLanguage(DtOCRLanguageList i_ocrList)
        {
            // A null list yields an empty list, never null; each element is converted by an
            // explicit cast, keeping order and duplicates.
            var ret = new List<DtSwatOCRLanguage>();
            if (i_ocrList != null)
            {
                foreach (DtOCRLanguage ocrLanguage in i_ocrList)
                {
                    ret.Add((DtSwatOCRLanguage)ocrLanguage);
                }
            }
            return ret;
        }
        #endregion
    }
}
