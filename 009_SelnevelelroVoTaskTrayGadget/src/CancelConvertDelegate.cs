namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// 変換を取り消すかどうかを利用者に確認するデリゲート（UIスレッドで呼ばれる）
    /// </summary>
    /// <returns>変換を続ける場合 true、取り消す場合 false</returns>
    public delegate bool CancelConvertDelegate();
}
