/*
 * Settings for making image files from input files, on top of the make-file settings: a paper size
 * for reducing large pages, colour mode, resolution and an annotation flag. The parameterised
 * constructor runs the default constructor first. Colour mode, resolution and the annotation flag
 * therefore always start at their defaults, and only the paper size comes from the caller.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// 画像ファイル出力設定クラス
    /// </summary>
    public class CDtMakeImageFileSettings : CDtMakeFileSettings
    {
        /// <summary>
        /// 用紙サイズプロパティ
        /// </summary>
        public Size ReduceLargePaperSize { get; set; }

        /// <summary>
        /// カラーモードプロパティ
        /// </summary>
        public DtImageColorMode ColorMode { get; set; }

        /// <summary>
        /// 解像度プロパティ
        /// </summary>
        public double Resolution { get; set; }

        /// <summary>
        /// 注釈描画フラグプロパティ
        /// </summary>
        public bool IsDrawAnnotation { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtMakeImageFileSettings()
        {
            // Size.Empty has a width and height of 0.
            ReduceLargePaperSize = Size.Empty;
            ColorMode = DtImageColorMode.Color;
            // NaN equals nothing, itself included, so any test for this default must use
            // double.IsNaN.
            Resolution = Double.NaN;
            IsDrawAnnotation = false;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_outputFile">出力ファイルプロパティ</param>
        /// <param name="i_inputFileList">入力ファイルリストプロパティ</param>
        /// <param name="i_reduceLargePaperSize">用紙サイズ変更指定プロパティ</param>
        /// <param name="i_timeoutEventHandler">タイムアウトイベントハンドル</param>
        /// <param name="i_cancelToken">中止要求を通知するための情報</param>
        public CDtMakeImageFileSettings(string i_outputFile, string[] i_inputFileList, Size i_reduceLargePaperSize, 
            EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler, System.Threading.CancellationToken i_cancelToken)
            : this()
        {
            // Output file, inputs, paper size, timeout handler and cancel token come from the
            // caller; every other field stays at the value set by this().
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
            // Each field follows the base text after a comma. ReduceLargePaperSize prints through
            // Size.ToString, so Size.Empty appears as "{Width=0, Height=0}".
            StringBuilder s = new StringBuilder();
            s.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            s.AppendFormat(CultureInfo.CurrentCulture, ", ReduceLargePaperSize: {0}", ReduceLargePaperSize);
            s.AppendFormat(CultureInfo.CurrentCulture, ", ColorMode: {0}", ColorMode);
            s.AppendFormat(CultureInfo.CurrentCulture, ", Resolution: {0}", Resolution);
            s.AppendFormat(CultureInfo.CurrentCulture, ", IsDrawAnnotation: {0}", IsDrawAnnotation);
            return s.ToString();
        }
    }
}
