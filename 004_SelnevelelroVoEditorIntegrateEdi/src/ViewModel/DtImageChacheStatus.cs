namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// イメージのキャッシュ状態
    /// </summary>
    public enum DtImageChacheStatus
    {
        /// <summary>キャッシュなし</summary>
        None,

        /// <summary>キャッシュ作成中</summary>
        Chacheing,

        /// <summary>キャッシュ済み</summary>
        Chached,
    }
}
