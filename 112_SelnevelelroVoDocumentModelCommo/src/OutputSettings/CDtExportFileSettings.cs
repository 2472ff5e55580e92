/*
 * Abstract base for file-export settings: output file, output range, output and progress event
 * handlers, and a cancellation token. The constructor clears both handlers and sets the token to
 * CancellationToken.None, which never signals cancellation. A derived settings object therefore
 * works without a caller-supplied token.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// 出力設定クラス
    /// </summary>
    public abstract class CDtExportFileSettings
    {
        /// <summary>出力ファイルプロパティ</summary>
        public string OutputFile { get; set; }

        /// <summary>出力範囲プロパティ</summary>
        public CDtOutputRange OutputRange { get; set; }

        /// <summary>
        /// 出力イベント発生時の処理プロパティ
        /// </summary>
        public EventHandler<CDtOutputEventArgs> OutputEventHandler { get; set; }

        /// <summary>
        /// 進捗状況通知プロパティ
        /// </summary>
        public EventHandler<CDtProgressChangedArgs> ProgressChangedEventHandler { get; set; }

        /// <summary>
        /// 中止要求を通知するための情報を保持するプロパティ
        /// </summary>
        public CancellationToken CancelToken { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        protected CDtExportFileSettings()
        {
            //出力イベント発生時の処理はnullをセットする
            OutputEventHandler = null;
            //進捗状況通知情報はnullをセットする
            ProgressChangedEventHandler = null;
            //情報通知はNoneをセットする
            CancelToken = System.Threading.CancellationToken.None;
        }
        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // Only OutputFile and OutputRange appear in the text; the handlers and the token are
            // left out, and a null value prints as empty.
            return string.Format(
                CultureInfo.CurrentCulture,
                "OutputFile: {0} OutputRange: {1}",
                OutputFile, OutputRange);
        }
    }
}
