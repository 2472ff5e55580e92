namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// 管理対象処理の実行状況
    /// </summary>
    public enum DtProcStatus
    {
        /// <summary>なし</summary>
        None,

        /// <summary>登録済み (未完了)</summary>
        Ready,

        /// <summary>完了</summary>
        Finish,
    }
}
