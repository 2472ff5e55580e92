namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// エディタの起動の種類
    /// </summary>
    public enum DtEditorStartUpType
    {
        /// <summary>
        /// アノテーションエディタ
        /// </summary>
        Annotation,

        /// <summary>
        /// バインダーエディタ
        /// </summary>
        Binder,
    }
}
