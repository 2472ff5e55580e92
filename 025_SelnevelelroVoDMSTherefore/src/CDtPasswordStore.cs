using Selnevel.elroVo.DMS.Exception;
using System.Net;

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// ユーザー認証情報をキャッシュ・管理するクラス
    /// </summary>
    public static class CDtPasswordStore
    {
        /// <summary>
        /// Creates the credential.
        /// </summary>
        /// <param name="i_cabinetPath">The i_cabinet path.</param>
        /// <param name="i_cache">DtAccount.</param>
        /// <returns>ICredentials.</returns>
        internal static ICredentials GetCredential(string i_cabinetPath,
            IDtAccount i_cache)
        {
            // Only a null or empty path is rejected. The path plays no further part in building
            // the credential.
            validateCabinetID(i_cabinetPath);

            return createCredential(i_cache);
        }

        /// <summary>
        /// Creates the credential.
        /// </summary>
        /// <param name="account">The account.</param>
        /// <returns>ICredentials.</returns>
        private static ICredentials createCredential(IDtAccount account)
        {
            ICredentials ret = null;
            // A null account, or one whose user name, password and domain are all empty, falls
            // back to the current Windows login. If any one of them is set, all three are passed
            // on as they are. For example, a saved user name alone gives an explicit credential,
            // not the Windows login.
            if (account == null
                || (string.IsNullOrEmpty(account.UserName)
                && string.IsNullOrEmpty(account.Password)
                && string.IsNullOrEmpty(account.Domain)))
            {
                // UserName,Password,Domain3つ共に空の場合は
                // 暗黙的な認証を行うのでDefaultを渡す
                ret = CredentialCache.DefaultCredentials;
            }
            else
            {
                // 上記以外の場合はキャッシュに登録されているものを渡す。
                ret = new NetworkCredential(account.UserName, account.Password, account.Domain);
            }
            return ret;
        }

        /// <summary>
        /// Validates the cabinet identifier.
        /// </summary>
        /// <param name="i_cabinetId">The i_cabinet id.</param>
        /// <exception cref="Selnevel.elroVo.DMS.Exception.CDtArgumentException"></exception>
        private static void validateCabinetID(string i_cabinetId)
        {
            if (string.IsNullOrEmpty(i_cabinetId))
            {
                throw CDtArgumentException.NewInstance(
                  "Expected cabinetID isn't null or empty,but not.");
            }
        }
    }
}
