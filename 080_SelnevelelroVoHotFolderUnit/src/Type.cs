namespace Selnevel.elroVo.HotFolder.Unit
{
    /// <summary>
    /// Where a step writes its output. None is 0, so an unset field means no destination was
    /// chosen.
    /// </summary>
    public enum DtDestinationTypes
    {
        // 初期
        None = 0,

        // カレントフォルダ
        CurrentFolder = 1,

        // 指定フォルダ
        SpecifiedFolder = 2,

        // 指定ファイル
        SpecifiedFile = 3,

        // すべて
        All = 4
    }

    /// <summary>
    /// Whether a failure is reported as a message string or written to a log file.
    /// </summary>
    public enum DtErrorType
    {
        // 初期
        None = 0,

        // Apは文字列出力
        Message = 1,

        // ログファイルを出力
        OutputLogFile =2,

        // 前処理のエラー
        PreProcessError = 3,

        // 実行処理のエラー
        ExecutorError = 4,
    }

    /// <summary>
    /// How the input is passed to a step, as a file path or as a stream.
    /// </summary>
    public enum DtTargetTypes
    {
        // 初期
        None = 0,

        // FilePath
        FILEPATH = 1,

        // Stream
        FILESTREAM =2,
    }

    // 処理タイプ
    public enum ExecuteTypes
    {
        // 初期
        None = 0,

        // MODE1
        MODE1 = 1,

        // MODE2
        MODE2 = 2,

        // MODE3
        MODE3 = 3,

        // MODE4
        MODE4 = 4,

        // MODE5
        MODE5 = 5,

        // 自動実行
        AUTOMATIC = 6
    }

    // ユニットの処理結果
    public enum ResultKinds
    {
        // 初期
        None = 0,

        // OK
        OK = 1,

        // NG
        NG = 2,

        // Skip
        Skip = 3,

        // 再試行
        Retry = 4,

        // 即時スキップ
        SKIPIMMEDIATELY = 5,
    }
}
