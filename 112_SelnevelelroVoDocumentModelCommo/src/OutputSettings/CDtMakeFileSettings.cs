using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// ファイル生成時の設定基本クラス
    /// </summary>
    public abstract class CDtMakeFileSettings
    {
        #region プロパティ

        /// <summary>
        /// 出力ファイルを取得 or 設定します
        /// </summary>
        public string OutputFile { get; set; }

        /// <summary>
        /// 入力ファイルリストを取得 or 設定します
        /// </summary>
        public IList<string> InputFileList { get; internal set; }

        /// <summary>
        /// タイムアウトイベントハンドラを取得 or 設定します
        /// </summary>
        public EventHandler<CDtTimeoutEventArgs> TimeoutEventHandler { get; set; }

        /// <summary>
        /// 進捗状況変更イベントハンドラを取得 or 設定します
        /// </summary>
        public EventHandler<CDtProgressChangedArgs> ProgressChangedEventHandler { get; set; }

        /// <summary>
        /// キャンセルトークンを取得 or 設定します
        /// </summary>
        public CancellationToken CancelToken { get; set; }

        #endregion // プロパティ

        #region protectedメソッド

        /// <summary>
        /// PDFからファイル生成の設定クラスのインスタンスを初期化します
        /// </summary>
        protected CDtMakeFileSettings()
        {
            // OutputFile stays null until set; ToString then prints "OutputFile: " with nothing
            // after it.
            OutputFile = null;
            // Starts as an empty, growable list; a derived constructor may replace it with a
            // fixed-size array.
            InputFileList = new List<string>();
            // Both handlers start null. Invoking a null delegate throws NullReferenceException, so
            // whatever raises them has to check for null first.
            TimeoutEventHandler = null;
            ProgressChangedEventHandler = null;
            // CancellationToken.None can never be canceled, so cancellation has no effect unless a
            // real token is supplied.
            CancelToken = CancellationToken.None;
        }

        #endregion // protectedメソッド

        #region オーバーライドメソッド
        /// <summary>
        /// 固有の書式設定を実行します
        /// </summary>
        /// <returns>固有の書式設定</returns>
        public override string ToString()
        {
            // Only OutputFile is shown; the input list, handlers and token stay out of the text.
            return string.Format(CultureInfo.CurrentCulture, "OutputFile: {0}", OutputFile);
        }
        #endregion // オーバーライドメソッド
    }

    /// <summary>
    /// 進捗状況変更イベントデータクラス
    /// </summary>
    public class CDtProgressChangedArgs : System.EventArgs
    {
        /// <summary>
        /// 進捗率を取得 or 設定します
        /// </summary>
        public int Progress { get; set; }

        /// <summary>
        /// 進捗状況変更理由を取得 or 設定します
        /// </summary>
        public DtProgressChangedReason Reason { get; set; }

        /// <summary>
        /// キャンセルの有無を取得 or 設定します
        /// </summary>
        public bool IsCancel { get; set; }

        /// <summary>
        /// 進捗状況変更イベントデータクラスのインスタンスを初期化します
        /// </summary>
        public CDtProgressChangedArgs()
        {
            // -1 is the value before any progress has been set, kept apart from a real 0.
            Progress = -1;
            Reason = DtProgressChangedReason.None;
            IsCancel = false;
        }

        /// <summary>
        /// 固有の書式設定を実行します
        /// </summary>
        /// <returns>固有の書式設定</returns>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                                               "Base",base.ToString(),
                                               "Progress",Progress,
                                               "Reason",Reason,
                                               "IsCancel", IsCancel);
        }
    }
}
