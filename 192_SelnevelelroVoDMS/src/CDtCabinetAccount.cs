namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// Holds one cabinet's credentials. During storage the fields carry Base64 DPAPI text; GetCache
    /// replaces them with plain text on the same instance.
    /// </summary>
    public class CDtCabinetAccount : IDtAccount
    {
        /// <summary>
        /// キャビネットＩＤのプロパティです。
        /// </summary>
        public string CabinetId { get; set; } = null;

        /// <summary>
        /// ユーザー名のプロパティです。
        /// </summary>
        public string UserName { get; set; } = null;

        /// <summary>
        /// パスワードのプロパティです。
        /// </summary>
        public string Password { get; set; } = null;

        /// <summary>
        /// ドメイン名のプロパティです。
        /// </summary>
        public string Domain { get; set; } = null;

        /// <summary>
        /// CabinetAccountクラスを初期化する。
        /// </summary>
        public CDtCabinetAccount()
        {
        }

        /// <summary>
        /// 指定した値で、CabinetAccountクラスを初期化する。
        /// </summary>
        /// <param name="i_cabinetID">キャビネットID</param>
        /// <param name="i_userName">ユーザー名</param>
        /// <param name="i_password">パスワード</param>
        /// <param name="i_domain">ドメイン</param>
        public CDtCabinetAccount(string i_cabinetID, string i_userName, string i_password, string i_domain)
        {
            CabinetId = i_cabinetID;
            UserName = i_userName;
            Password = i_password;
            Domain = i_domain;
        }
    }
}
