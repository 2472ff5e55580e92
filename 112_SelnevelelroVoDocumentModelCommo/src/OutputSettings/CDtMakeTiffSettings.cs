/*
 * Settings for making a TIFF file, adding a compression format to the image-file make settings.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// tiff出力設定クラス
    /// </summary>
    public class CDtMakeTiffSettings : CDtMakeImageFileSettings
    {
        /// <summary>
        /// 圧縮形式プロパティ
        /// </summary>
        public DtTiffCopmpressionFormat CompressionFormat { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtMakeTiffSettings() : base()
        {
            // Set to DtTiffCopmpressionFormat.None after the base defaults have been applied.
            CompressionFormat = DtTiffCopmpressionFormat.None;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_outputFile">出力ファイルプロパティ</param>
        /// <param name="i_inputFileList">入力ファイルリストプロパティ</param>
        /// <param name="i_reduceLargePaperSize">用紙サイズ変更指定プロパティ</param>
        /// <param name="i_timeoutEventHandler">タイムアウトイベントハンドル</param>
        /// <param name="i_cancelToken">中止要求を通知するための情報</param>
        public CDtMakeTiffSettings(string i_outputFile, string[] i_inputFileList, Size i_reduceLargePaperSize,
            EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler, System.Threading.CancellationToken i_cancelToken)
            : this()
        {
            // These are the same five assignments as the base class's parameterised constructor.
            // They run after this() instead of chaining to that constructor, so colour mode,
            // resolution and the annotation flag stay at their defaults.
            OutputFile = i_outputFile;
            InputFileList = i_inputFileList;
            ReduceLargePaperSize = i_reduceLargePaperSize;
            TimeoutEventHandler = i_timeoutEventHandler;
            CancelToken = i_cancelToken;
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // Appends the compression format after the base text, which already lists paper size,
            // colour mode, resolution and annotation flag.
            StringBuilder s = new StringBuilder();
            s.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            s.AppendFormat(CultureInfo.CurrentCulture, ", CompressionFormat: {0}", CompressionFormat);
            return s.ToString();
        }
    }
}
