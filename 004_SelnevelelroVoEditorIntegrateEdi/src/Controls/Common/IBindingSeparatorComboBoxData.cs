namespace Selnevel.elroVo.Editor.Integrate.Editor.Controls.Common
{
    /// <summary>
    /// バインディング用のコンボボックスで、セパレータとして表示できるアイテム
    /// </summary>
    public interface IBindingSeparatorComboBoxData
    {
        /// <summary>セパレータとして表示するかどうか</summary>
        bool IsSeparator { get; }
    }
}
