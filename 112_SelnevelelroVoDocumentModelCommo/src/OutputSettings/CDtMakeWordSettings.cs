/*
 * Settings for making a Word file, adding a multi-column flag and a background-image flag to the
 * Office make settings. Both parameterised constructors run the default constructor first, so both
 * flags always start false. No constructor takes the flags as arguments, so callers set them
 * through the properties.
 */
using System;
using System.Drawing;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Word出力設定クラス
    /// </summary>
    public class CDtMakeWordSettings : CDtMakeOfficeFileSettings
    {
        /// <summary>
        /// 複数段組で出力するか
        /// </summary>
        public bool IsUseColumns { get; set; }

        /// <summary>
        /// 画像が下にあるか
        /// </summary>
        public bool IsUseBackgroundImage { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtMakeWordSettings() : base()
        {
            // Runs after the base constructor, so these are the final defaults for a new instance.
            IsUseColumns = false;
            IsUseBackgroundImage = false;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_outputFile">出力ファイルプロパティ</param>
        /// <param name="i_inputFileList">入力ファイルリストプロパティ</param>
        /// <param name="i_reduceLargePaperSize">用紙サイズ変更指定プロパティ</param>
        /// <param name="i_timeoutEventHandler">タイムアウトイベントハンドル</param>
        public CDtMakeWordSettings(
            string i_outputFile,
            string[] i_inputFileList,
            Size i_reduceLargePaperSize,
            EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler)
            : this()
        {
            // Stores the values as passed, without checks; the progress handler and cancel token
            // keep their earlier values.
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
        /// <param name="i_progressChangedEventHandler">進捗状況通知</param>
        /// <param name="i_cancelToken">中止要求を通知するための情報</param>
        public CDtMakeWordSettings(
            string i_outputFile,
            string[] i_inputFileList,
            Size i_reduceLargePaperSize,
            EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler,
            EventHandler<CDtProgressChangedArgs> i_progressChangedEventHandler,
            System.Threading.CancellationToken i_cancelToken)
            : this()
        {
            // Unlike the Excel settings, this overload chains to this() rather than to the
            // four-argument constructor. Its first four assignments therefore repeat that
            // constructor's and must be kept in step with it.
            OutputFile = i_outputFile;
            InputFileList = i_inputFileList;
            ReduceLargePaperSize = i_reduceLargePaperSize;
            TimeoutEventHandler = i_timeoutEventHandler;
            ProgressChangedEventHandler = i_progressChangedEventHandler;
            CancelToken = i_cancelToken;
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // Name/value pairs with the base text first, in the same format as the Word export
            // settings.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "IsUseColumns", IsUseColumns,
                "IsUseBackgroundImage", IsUseBackgroundImage);
        }
    }
}
