using System;

namespace Selnevel.elroVo.Editor.Binder.Editor
{
    /// <summary>
    /// バインダープラグインの初期化状態（フラグの組み合わせ）
    /// <para>
    /// モード切替の初期化で CalledModeChangedInitialize と ModeChanged、文書の生成/オープンで OpenedOrCreated、
    /// 起動完了イベントで OnLaunchFinished、印刷設定の競合初期化完了で InitializeConflictCompleted が立つ。
    /// Can～ は判定用の組み合わせで、HasFlag はその全ビットが立っている時だけ true になる。
    /// </para>
    /// </summary>
    [Flags]
    public enum DtBinderPluginInitializeStatus
    {
        /// <summary>未初期化</summary>
        None = 0,

        /// <summary>モード切替時の初期化が呼ばれた</summary>
        CalledModeChangedInitialize = 0x0001,

        /// <summary>バインダーモードへの切替（バインダーファイルの準備）が済んだ</summary>
        ModeChanged = 0x0002,

        /// <summary>文書が生成またはオープンされた</summary>
        OpenedOrCreated = 0x0004,

        /// <summary>起動完了（OnLaunchFinished）の処理が済んだ</summary>
        OnLaunchFinished = 0x0008,

        /// <summary>印刷設定の競合初期化が完了した</summary>
        InitializeConflictCompleted = 0x0010,

        /// <summary>テンプレートの適用中</summary>
        ApplyingTempalte = 0x0020,

        /// <summary>初期化可能（モード切替済み かつ 文書の生成/オープン済み）</summary>
        CanInitialize = ModeChanged | OpenedOrCreated,

        /// <summary>作業ペインの初期化が可能（初期化可能 かつ 起動完了済み）</summary>
        CanInitializeWorkPane = CanInitialize | OnLaunchFinished,

        /// <summary>ファイルの挿入が可能（初期化可能 かつ 起動完了済み）</summary>
        CanImport = CanInitialize | OnLaunchFinished,
    }
}
