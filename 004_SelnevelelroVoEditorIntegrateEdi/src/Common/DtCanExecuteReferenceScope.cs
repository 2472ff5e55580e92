namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 編集コマンドの使用可状態参照範囲
    /// </summary>
    public enum DtCanExecuteReferenceScope
    {
        /// <summary>編集モードの状態を含むすべての状態を参照する</summary>
        All,

        /// <summary>編集モードの状態を参照しない</summary>
        WithoutModeStatus,
    }
}
