namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// 接続情報キャッシュを行うためのインターフェイスです。
    /// </summary>
    public interface IDtDBAccess
    {
        /// <summary>
        /// キャビネットIDとアドインのファイル名からアカウント情報を特定しキャッシュに保存します。
        /// </summary>
        /// <param name="i_cabinetId">キャビネットID</param>
        /// <param name="i_connectorAddinTokenName">アドインのファイル名</param>
        /// <param name="i_account">アカウント情報</param>
        void AddCache(string i_cabinetId, string i_connectorAddinTokenName, IDtAccount i_account);

        /// <summary>
        /// キャビネットIDとアドインのファイル名から該当するアカウント情報をキャッシュから抽出して返します。
        /// </summary>
        /// <param name="i_cabinetId">キャビネットID</param>
        /// <param name="i_connectorAddinTokenName">アドインのファイル名</param>
        /// <returns>該当するアカウント情報</returns>
        IDtAccount GetCache(string i_cabinetId, string i_connectorAddinTokenName);

        /// <summary>
        /// キャビネットIDとアドインのファイル名から該当するアカウント情報をキャッシュから削除します。
        /// </summary>
        /// <param name="i_cabinetId">キャビネットID</param>
        /// <param name="i_connectorAddinTokenName">アドインのファイル名</param>
        void RemoveCache(string i_cabinetId, string i_connectorAddinTokenName);

        /// <summary>
        /// キャッシュに保存されているアカウント情報をすべて削除します。
        /// </summary>
        void RemoveAllCache();
    }
}
