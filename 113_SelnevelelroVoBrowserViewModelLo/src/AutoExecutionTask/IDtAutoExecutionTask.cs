using System;
using System.Threading;

namespace Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask
{
    /// <summary>
    /// 自動実行ファイルの処理結果
    /// </summary>
    public enum DtReadyResult
    {
        /// <summary>
        /// None is listed first, so it is the enum's zero and default value; an unassigned result
        /// never reads as Executable.
        /// </summary>
        None,           // 以下のいずれでもない（取得このキャビネットの情報が無効だった場合など）
        Executable,     // 実行提供が行える
        Cancel,         // 実行提供が行なえないので処理をキャンセルする
        RetryCheck      // 実行提供が行なえないので、少し待ってからチェック処理を最初からやり直す
    };

    /// <summary>
    /// デリゲート：キャビネットの設定を取得
    /// </summary>
    public delegate System.Collections.Generic.IReadOnlyDictionary<String, Object> GetSystemSettingsDelegate();

    /// <summary>
    /// デリゲート：処理終了イベント
    /// </summary>
    public delegate void NewArrivalAutoExecutionTaskEventHandler(CDtNewArrivalAutoExecutionTaskArgs i_args);

    /// <summary>
    /// 自動実行ファイルの処理を行なうインターフェースです
    /// </summary>
    public interface IDtAutoExecutionTask : IDisposable, ICloneable
    {
        /// <summary>
        /// 実行処理終了通知
        /// </summary>
        AutoResetEvent FinishEventHandle
        {
            // An AutoResetEvent resets after releasing one waiting thread, so each Set wakes a
            // single waiter, and any other waiter blocks until the next Set.
            get;
        }

        /// <summary>
        /// 自動実行の監視対象フォルダを取得します
        /// </summary>
        string AutoExecutionFolderLocation
        {
            get;
        }

        /// <summary>
        /// 自動実行のファイル名を取得します
        /// </summary>
        string FileName
        {
            get;
        }

        /// <summary>
        /// 実行対象のキャビネットを取得します
        /// </summary>
        CDtCabinet Cabinet
        {
            get;
        }

        #region デリゲート

        /// <summary>
        /// デリゲート：キャビネットの設定を取得
        /// </summary>
        GetSystemSettingsDelegate GetSystemSettingsDelegate { get; set; }

        /// <summary>
        /// デリゲート：ファイルの実行状態を設定する
        /// </summary>
        Action<object[]> SetFileExecutionStatusDelegate { get; set; }

        #endregion

        /// <summary>
        /// タイムアウト判定
        /// </summary>
        bool IsTimeout { get; }

        /// <summary>
        /// 実行可能状態になるまで待機
        /// </summary>
        /// <param name="i_fileCreationTimeout">ファイル作成処理が終わるまで最大で待つ秒数</param>
        /// <returns>判定結果</returns>
        DtReadyResult Ready(int i_fileCreationTimeout);

        /// <summary>
        /// 自動実行ファイルの実行を行なう
        /// </summary>
        void Execute();

        /// <summary>
        /// キャンセル
        /// </summary>
        void Cancel();

        /// <summary>
        /// タイムアウト
        /// </summary>
        void Timeout();

        /// <summary>
        /// このキャビネットのタイムアウト情報を設定する
        /// </summary>
        void SetTimeoutStatus();
    }
}
