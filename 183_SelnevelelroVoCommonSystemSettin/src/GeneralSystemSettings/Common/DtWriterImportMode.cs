namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common
{
    /// <summary>
    /// 「作成情報入力」自動表示の動作モードを表す列挙型
    /// </summary>
    public enum DtWriterImportMode
    {
        /// <summary>
        /// Binder起点（読み込み情報非表示）
        /// </summary>
        Binder,

        /// <summary>
        /// Browser起点（読み込み情報非表示）
        /// </summary>
        Browser,

        /// <summary>
        /// ユーザー選択（読み込み情報表示）
        /// </summary>
        Select,
    }
}
