namespace Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior
{
    /// <summary>
    /// コマンドを実行するトリガーアクション (XAML 用)
    /// </summary>
    /// <remarks>
    /// The action the views put under an event trigger (behavior:CDtTriggerActionCommand); it runs Command
    /// as CDtTriggerActionBase does.
    /// </remarks>
    public class CDtTriggerActionCommand : CDtTriggerActionBase
    {
    }
}
