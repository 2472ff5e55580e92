namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// 拡張アクセス権管理IF
    /// DMS単体用 v4.3
    /// </summary>
    public interface IDtAccessInfoDMSV430 : IDtAccessInfoDMSV420
    {
        #region メソッド

        /// <summary>
        /// 接続先リポジトリから用語集の取得を行い共通資源内にキャッシュする
        /// </summary>
        void LoadGlossary();

        #endregion メソッド
    }

}
