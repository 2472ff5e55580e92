namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 作業ペインのスクロール (MakeVisible) で表示範囲に入れるかどうかを自分で決めるビジュアル要素
    /// </summary>
    public interface IDtAgainstMakeVisibleVisual
    {
        /// <summary>
        /// 表示範囲に入るようにスクロールするかどうか (false のときスクロールしない)
        /// </summary>
        bool IsBringIntoView { get; }
    }
}
