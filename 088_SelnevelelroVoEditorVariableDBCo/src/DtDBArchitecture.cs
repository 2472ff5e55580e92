namespace Selnevel.elroVo.Editor.Variable.DBConnector
{
    /// <summary>
    /// DBアーキテクチャ列挙体
    /// </summary>
    public enum DtDBArchitecture
    {
        // 通常
        Normal,
        // Wow64
        Wow64,
        // どちらか
        NormalOrWow64,
        // 変更を行わない
        None,
        // チェックを行わない
        NoCheck
    };
}
