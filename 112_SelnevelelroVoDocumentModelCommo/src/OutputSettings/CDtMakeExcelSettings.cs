/*
 * Settings for making an Excel file from a list of input files. The constructors chain: the
 * six-argument one runs the four-argument one, which runs the default one, which runs the base
 * constructor. Each step then writes its own parameters. OutputFile, InputFileList,
 * ReduceLargePaperSize, TimeoutEventHandler, ProgressChangedEventHandler and CancelToken are all
 * assigned here, though none of them is declared in this class.
 */
using System;
using System.Drawing;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Excel出力設定クラス
    /// </summary>
    public class CDtMakeExcelSettings : CDtMakeOfficeFileSettings
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtMakeExcelSettings()
            : base()
        {
            //処理なし
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_outputFile">出力ファイルプロパティ</param>
        /// <param name="i_inputFileList">入力ファイルリストプロパティ</param>
        /// <param name="i_reduceLargePaperSize">用紙サイズ変更指定プロパティ</param>
        /// <param name="i_timeoutEventHandler">タイムアウトイベントハンドル</param>
        public CDtMakeExcelSettings(
            string i_outputFile,
            string[] i_inputFileList,
            Size i_reduceLargePaperSize,
            EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler)
            : this()
        {
            // Values are stored as passed, with no null or empty check on the output path, the
            // input list or the handler.
            OutputFile = i_outputFile;
            InputFileList = i_inputFileList;
            ReduceLargePaperSize = i_reduceLargePaperSize;
            TimeoutEventHandler = i_timeoutEventHandler;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_outputFile">出力ファイルプロパティ</param>
        /// <param name="i_inputFileList">入力ファイルリストプロパティ</param>
        /// <param name="i_reduceLargePaperSize">用紙サイズ変更指定プロパティ</param>
        /// <param name="i_timeoutEventHandler">タイムアウトイベントハンドル</param>
        /// <param name="i_progressChangedEventHandler">進捗状況通知イベントハンドル</param>
        /// <param name="i_cancelToken">中止要求を通知するための情報</param>
        public CDtMakeExcelSettings(
            string i_outputFile,
            string[] i_inputFileList,
            Size i_reduceLargePaperSize,
            EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler,
            EventHandler<CDtProgressChangedArgs> i_progressChangedEventHandler,
            System.Threading.CancellationToken i_cancelToken)
            : this(i_outputFile, i_inputFileList, i_reduceLargePaperSize, i_timeoutEventHandler)
        {
            // The four-argument constructor has already set the output file, inputs, paper size
            // and timeout handler, so only progress reporting and cancellation are added here.
            ProgressChangedEventHandler = i_progressChangedEventHandler;
            CancelToken = i_cancelToken;
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
