/*
 * Settings for making a PDF from input files, on top of the make-file settings: PDF and image-PDF
 * creation settings, an annotation author name, and a paper size for reducing large pages. The
 * three parameterised constructors each run the default constructor and then assign their own
 * arguments. They do not chain to one another, so a change to the shared assignments must be made
 * in each. No constructor takes a paper size, so ReduceLargePaperSize stays Size.Empty unless it
 * is set through the property.
 */
using System;
using System.Drawing;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// PDF出力設定クラス
    /// </summary>
    public class CDtMakePdfSettings : CDtMakeFileSettings
    {
        /// <summary>
        /// PDF生成情報プロパティ
        /// </summary>
        public CDtPdfCreationSettings PdfCreationSettings { get; set; }

        /// <summary>
        /// 画像PDF生成情報プロパティ
        /// </summary>
        public CDtImagePdfCreationSettings ImagePdfCreationSettings { get; set; }

        /// <summary>
        /// アノテーションで使用する作成者情報プロパティ
        /// </summary>
        public string AnnotaionAuthorName { get; set; }

        /// <summary>
        /// 用紙サイズ変更指定プロパティ
        /// </summary>
        public Size ReduceLargePaperSize { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtMakePdfSettings()
        {
            // Both creation settings start null, and nothing in this class creates default objects
            // for them.
            PdfCreationSettings = null;
            ImagePdfCreationSettings = null;
            AnnotaionAuthorName = null;
            ReduceLargePaperSize = Size.Empty;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_outputFile">出力ファイルプロパティ</param>
        /// <param name="i_inputFileList">入力ファイルリストプロパティ</param>
        /// <param name="i_timeoutEventHandler">タイムアウトイベントハンドル</param>
        public CDtMakePdfSettings(string i_outputFile, string[] i_inputFileList, EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler)
            : this()
        {
            // This overload does not set the progress handler or the cancel token, so they keep
            // whatever the base constructor gave them.
            OutputFile = i_outputFile;
            InputFileList = i_inputFileList;
            TimeoutEventHandler = i_timeoutEventHandler;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_outputFile">出力ファイルプロパティ</param>
        /// <param name="i_inputFileList">入力ファイルリストプロパティ</param>
        /// <param name="i_timeoutEventHandler">タイムアウトイベントハンドル</param>
        /// <param name="i_progressChangedEventHandler">進捗状況通知</param>
        /// <param name="i_cancelToken">中止要求を通知するための情報</param>
        public CDtMakePdfSettings(string i_outputFile, string[] i_inputFileList, EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler,
            EventHandler<CDtProgressChangedArgs> i_progressChangedEventHandler, System.Threading.CancellationToken i_cancelToken)
            : this()
        {
            // The fullest overload, which also sets progress reporting and cancellation.
            OutputFile = i_outputFile;
            InputFileList = i_inputFileList;
            TimeoutEventHandler = i_timeoutEventHandler;
            ProgressChangedEventHandler = i_progressChangedEventHandler;
            CancelToken = i_cancelToken;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_outputFile">出力ファイルプロパティ</param>
        /// <param name="i_inputFileList">入力ファイルリストプロパティ</param>
        /// <param name="i_timeoutEventHandler">タイムアウトイベントハンドル</param>
        /// <param name="i_cancelToken">中止要求を通知するための情報</param>
        public CDtMakePdfSettings(string i_outputFile, string[] i_inputFileList, EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler,
            System.Threading.CancellationToken i_cancelToken)
            : this()
        {
            // Same as the three-argument overload plus a cancel token; the progress handler is
            // left unset.
            OutputFile = i_outputFile;
            InputFileList = i_inputFileList;
            TimeoutEventHandler = i_timeoutEventHandler;
            CancelToken = i_cancelToken;
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // The literal XXXX takes the place of AnnotaionAuthorName, so the author name never
            // reaches the output; a null creation settings object prints as empty.
            return string.Format(
                CultureInfo.CurrentCulture,
                "{0} PdfCreationSettings: {1} ImagePdfCreationSettings: {2} AnnotaionAuthorName: XXXX ReduceLargePaperSize: {3}",
                base.ToString(), PdfCreationSettings, ImagePdfCreationSettings, ReduceLargePaperSize);
        }
    }
}
