namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// DB種別を表す列挙子
    /// </summary>
    public enum DtDBType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None = 0,
        /// <summary>
        /// 接続情報保存用
        /// </summary>
        ConnectionInfoDB = 1,
        /// <summary>
        /// 接続情報キャッシュ用
        /// </summary>
        ConnectionCache = 2
    }
}
