namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// アカウントを定義するインターフェースです。
    /// </summary>
    public interface IDtAccount
    {
        /// <summary>
        /// ユーザー名を取得します。
        /// </summary>
        string UserName
        {
            // All three members are read-only getters. Implementers decide where the values come
            // from.
            get;
        }

        /// <summary>
        /// アカウントのパスワードを取得します。
        /// </summary>
        string Password
        {
            get;
        }
        /// <summary>
        /// ドメインを取得します。
        /// </summary>
        string Domain
        {
            get;
        }
    }
}
