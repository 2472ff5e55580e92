namespace Selnevel.elroVo.Editor.Integrate.Editor.Controls.Common
{
    /// <summary>
    /// バインディング用のコンボボックスで、選択の可否を持つアイテム
    /// </summary>
    public interface IDtBindingCustomizeEnabledComboBoxData
    {
        /// <summary>選択できるかどうか</summary>
        bool IsEnabled { get; }
    }
}
