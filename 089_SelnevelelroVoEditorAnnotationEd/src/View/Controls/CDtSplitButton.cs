namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Controls
{
    using System.Windows.Controls.Ribbon;

    /// <summary>
    /// コンボボックスつきの「追加」ボタン。<br/>
    /// The object pallet's add button with a drop-down list of the kinds it adds: the button part
    /// is checked while its annotation is being added (CDtObjectPalletViewModel reads IsChecked on
    /// a double click to switch to continuous insertion), the drop-down part chooses the kind.
    /// </summary>
    public class CDtSplitButton : RibbonSplitButton
    {
        /// <summary>
        /// コンストラクタ。ボタン部分をチェック可能にする。
        /// </summary>
        public CDtSplitButton()
        {
            this.IsCheckable = true;
        }
    }
}
